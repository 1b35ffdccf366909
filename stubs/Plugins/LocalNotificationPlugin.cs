// Stand-in for the local-notification plug-in (LocalNotificationPlugin): accepts notifications to schedule and to
// cancel, and shows none.
public class LocalNotificationPlugin
{
	public void sendNotification(int id, string ticker, string title, string text, int seconds) { }
	public void cancelNotification(int id) { }
}
