// Stand-in for the SNS posting plug-in (PostMessageSNS): every share sheet "posts" and reports success on the next
// frame; nothing leaves the device.
using System;

public static class PostMessageSNS
{
	static bool Post(Action onSuccess) { SdkCallbacks.Post(onSuccess); return true; }

	public static bool PostMessage2ActionSheet(string title, string message, string url, string facebookAppId, Action onSuccess) { return Post(onSuccess); }
	public static bool PostMessage2ActionSheetWithMobage(string title, string message, string url, string facebookAppId, string mobageAppId,
		string imagePath, string imageUrl, Action onSuccess) { return Post(onSuccess); }
	public static bool PostMessage2Facebook(string title, string message, string url, string appId, Action onSuccess) { return Post(onSuccess); }
	public static bool PostMessage2FacebookWithImageURL(string title, string message, string url, string appId, string imageUrl, Action onSuccess) { return Post(onSuccess); }
	public static bool PostMessage2LINE(string message, string url, Action onSuccess) { return Post(onSuccess); }
	public static bool PostMessage2Mail(string title, string message, string url, Action onSuccess) { return Post(onSuccess); }
	public static bool PostMessage2MailWithImage(string title, string message, string imagePath, string url, Action onSuccess) { return Post(onSuccess); }
	public static bool PostMessage2Twitter(string message, string url, Action onSuccess) { return Post(onSuccess); }
	public static bool PostMessage2TwitterWithImage(string message, string url, string imagePath, Action onSuccess) { return Post(onSuccess); }
}
