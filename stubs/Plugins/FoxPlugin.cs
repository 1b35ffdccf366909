// Stand-in for the F.O.X ad-tracking plug-in (FoxPlugin): accepts the conversion and session reports and sends nothing.
public static class FoxPlugin
{
	public static void sendConversion(string returnUrl) { }
	public static void sendStartSession() { }
}
