// Stand-in for the Mobage SDK's platform screens and social calls (MobageService: bank, documents, community,
// inviter; MobageSocialRemoteNotification): the screens close on the next frame without doing anything (the inviter
// reports the players a test named, then closes), and remote notifications are accepted and go nowhere (one sent to
// the local user arrives back as received).
using System;
using System.Collections.Generic;

public static class MobageService
{
	public static void showBankUI(DialogCompleteCallBackLib.onDismiss onDismiss) { SdkCallbacks.Post(() => onDismiss()); }
	public static void openDocument(int documentType, DialogCompleteCallBackLib.onDismiss onDismiss) { SdkCallbacks.Post(() => onDismiss()); }
	public static void openCommunityUI(DialogCompleteCallBackLib.onDismiss onDismiss) { SdkCallbacks.Post(() => onDismiss()); }

	// The players picked in the inviter: none (the user leaves it) unless a test's own call names them.
	static List<string> s_testInvitees;
	public static void TestSetInvitees(params string[] userIds) { s_testInvitees = new List<string>(userIds); }

	public static void openPlayerInviter(string message, string title, Action<List<string>> onInvitationSent, Action onCancel)
	{
		List<string> picked = s_testInvitees;
		SdkCallbacks.Post(() => { if (picked != null) onInvitationSent(picked); onCancel(); });
	}
}

public class MobageSocialRemoteNotification
{
	public static readonly MobageSocialRemoteNotification Instance = new MobageSocialRemoteNotification();

	public event Action<object, MobageRemoteNotificationPayload> Receive;

	public static void setRemoteNotificationsEnabled(bool enabled, Action onSuccess, Action<MobageError> onError)
	{
		SdkCallbacks.Post(onSuccess);
	}

	public static void send(string recipientId, MobageRemoteNotificationPayload payload,
		Action<MobageRemoteNotificationResponse> onSuccess, Action<MobageError> onError)
	{
		SdkCallbacks.Post(() =>
		{
			onSuccess(new MobageRemoteNotificationResponse());
			var r = Instance.Receive;
			if (recipientId == MobagePlatform.LocalUserId && r != null) r(Instance, payload);
		});
	}
}
