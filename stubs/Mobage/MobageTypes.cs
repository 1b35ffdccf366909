// Stand-in for the Mobage SDK's data and callback types (errors, users, transactions, notification payloads and
// the delegate holders the SDK's calls take).
using System.Collections.Generic;

public class MobageError
{
	public int code;
	public string description;
	public MobageError(int code, string description) { this.code = code; this.description = description; }
	public override string ToString() { return code + " " + description; }
}

public class MobageUser
{
	public string id;
	public string thumbnailUrl;
}

public class MobageTransaction
{
	public string id;
}

public class MobageRemoteNotificationPayload
{
	public string message, collapseKey, style, iconUrl;
	public Dictionary<string, string> extras;
}

public class MobageRemoteNotificationResponse
{
}

public class AddLoginCallBackLib
{
	public delegate void onLoginComplete(string userId);
	public delegate void onLoginRequired();
	public delegate void onCancel();
	public delegate void onError(MobageError error);
}

public class BankTranDlgCmpCallBackLib
{
	public delegate void OnSuccess(MobageTransaction transaction);
	public delegate void OnError(MobageError error);
	public delegate void OnCancel();
}

public static class DialogCompleteCallBackLib
{
	public delegate void onDismiss();
	public enum mobageSDKOpenMode { FAQ }
}
