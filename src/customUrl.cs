/*
 * Reads custom URL launch data from the Android activity class through static Java calls, creating
 * a fresh AndroidJavaClass on every call. getKey, getHost and getPath each store what they read in
 * the shared static m_key, so it holds whichever value was read last; setKey writes the same
 * field.
 */
using UnityEngine;

public class customUrl : MonoBehaviour
{
	static string m_key = string.Empty;

	void Start()
	{
	}

	//カスタムURLを開いたかどうか
	public static bool IsCustomUrlChange()
	{
		bool sw = false ;
		AndroidJavaClass jc;
		jc = new AndroidJavaClass("com.mobage.android.unity3d.MobageUnitySDKActivity");

		if(jc == null)
			return false;
		sw = jc.CallStatic<bool>("isCustomUrlChange");
		return sw;
	}

	//カスタムURLを開いたフラグを初期化
	public static void ClearCustomUrlChange()
	{
		AndroidJavaClass jc;
		jc = new AndroidJavaClass("com.mobage.android.unity3d.MobageUnitySDKActivity");

		if(jc == null)
			return;

		jc.CallStatic("clearCustomUrlChange");
	}

	//マンガボックスから遷移したかどうか
	public static bool IsStartUpMangabox()
	{
		// Compares the host from getHost to a fixed string; each call makes a new Java call and,
		// as a side effect, overwrites m_key.
		if(getHost() == "openfrommangabox") { return true; }
		return false;
	}

	//CustomKey
	public void setKey(string key)
	{
		m_key = key;
	}

	public static string getKey()
	{
		AndroidJavaClass jc;
		jc = new AndroidJavaClass("com.mobage.android.unity3d.MobageUnitySDKActivity");
		if(jc == null)
			return string.Empty;
		m_key = jc.CallStatic<string>("getCustomUrlKey");

		return m_key;
	}
	
	public static string getHost()
	{
		AndroidJavaClass jc;
		jc = new AndroidJavaClass("com.mobage.android.unity3d.MobageUnitySDKActivity");
		if(jc == null)
			return string.Empty;
		m_key = jc.CallStatic<string>("getCustomUrlHost");
		return m_key;
	}
	//CustomPath
	public static string getPath()
	{
		AndroidJavaClass jc;
		jc = new AndroidJavaClass("com.mobage.android.unity3d.MobageUnitySDKActivity");
		if(jc == null)
			return string.Empty;
		m_key = jc.CallStatic<string>("getCustomUrlPath");
		return m_key;
	}
}
