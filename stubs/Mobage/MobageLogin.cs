// Stand-in for the Mobage SDK's sign-in (MobagePlatform, MobageManager, MobageAuth, MobagePeople): one local user
// is signed in on this device. Listeners hear the login state on the next frame after they are added and after
// each status check; the login dialog signs the user in again; token authorisation answers a verifier.
using System;
using System.Collections.Generic;

public static class MobagePlatform
{
	public const string LocalUserId = "10001";
	// Market code handed to the game server with purchases (0: the platform's own coin market).
	public const int MarketCode = 0;

	internal static bool s_loggedIn = true;
	static AddLoginCallBackLib.onLoginComplete s_onComplete;
	static AddLoginCallBackLib.onLoginRequired s_onRequired;
	static AddLoginCallBackLib.onCancel s_onCancel;
	static AddLoginCallBackLib.onError s_onError;

	public static void addLoginListener(AddLoginCallBackLib.onLoginComplete onComplete, AddLoginCallBackLib.onLoginRequired onRequired,
		AddLoginCallBackLib.onCancel onCancel, AddLoginCallBackLib.onError onError)
	{
		s_onComplete = onComplete; s_onRequired = onRequired; s_onCancel = onCancel; s_onError = onError;
		NotifyStatus();
	}

	public static void showLoginDialog(bool cancelable)
	{
		s_loggedIn = true;
		NotifyStatus();
	}

	public static int getMarketCode() { return MarketCode; }

	internal static void NotifyStatus()
	{
		SdkCallbacks.Post(() =>
		{
			if (s_loggedIn) { if (s_onComplete != null) s_onComplete(LocalUserId); }
			else if (s_onRequired != null) s_onRequired();
		});
	}
}

public static class MobageManager
{
	public static void checkLoginStatus() { MobagePlatform.NotifyStatus(); }

	public static void Logout(Action onComplete, Action onCancel)
	{
		MobagePlatform.s_loggedIn = false;
		SdkCallbacks.Post(onComplete);
	}
}

public static class MobageAuth
{
	// The verifier for a temporary credential: "verifier-" followed by the oauth token.
	public static void authorizeToken(string oauthToken, Action<string> onSuccess, Action<MobageError> onError)
	{
		if (MobagePlatform.s_loggedIn && !string.IsNullOrEmpty(oauthToken)) SdkCallbacks.Post(() => onSuccess("verifier-" + oauthToken));
		else SdkCallbacks.Post(() => onError(new MobageError(401, "not authorized")));
	}
}

public static class MobagePeople
{
	public static void getCurrentUser(List<string> fields, Action<MobageUser> onSuccess, Action<MobageError> onError)
	{
		if (MobagePlatform.s_loggedIn) SdkCallbacks.Post(() => onSuccess(new MobageUser { id = MobagePlatform.LocalUserId, thumbnailUrl = string.Empty }));
		else SdkCallbacks.Post(() => onError(new MobageError(401, "not logged in")));
	}
}
