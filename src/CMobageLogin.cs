/*
 * Static wrappers that pass login listener registration, status checks and the login dialog on to
 * the platform SDK, plus a process-wide flag that callers set and clear to keep track of login
 * state.
 */
using UnityEngine;


public class CMobageLogin
{
	public CMobageLogin()
	{
	}

	/// <summary>
	/// Static, so every caller shares it; this class only stores the flag and never changes it by
	/// itself.
	/// </summary>
	private static bool _loginFlag = false;

	// ログインのCallbackを登録する
	public static void addLoginListener( AddLoginCallBackLib.onLoginComplete onComp,
	                                   AddLoginCallBackLib.onLoginRequired onRequired,
	                                   AddLoginCallBackLib.onCancel onCancel,
	                                   AddLoginCallBackLib.onError onError)
	{
		MobagePlatform.addLoginListener(onComp, onRequired, onCancel, onError);
	}

	// 現在のログイン状態を取得する
	public static void checkLoginStatus()
	{
		MobageManager.checkLoginStatus();
	}

	// ログインダイアログの表示
	public static void showLoginDialog( bool cancelable = false )
	{
		MobagePlatform.showLoginDialog( cancelable );
	}

	public static void SetLoginFlag() { _loginFlag = true; }
	public static void ClrLoginFlag() { _loginFlag = false; }
	public static bool GetLoginFlag() { return _loginFlag; }
}
