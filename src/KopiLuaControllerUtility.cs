/// <summary>
/// イベントスクリプトから "util" として使う共通の道具. 1つだけ作って全ての KopiLuaController で共有する.
/// </summary>
public class KopiLuaControllerUtility
{
	// Lua スクリプトのリソースの置き場所
	public static readonly string LUA_DIR = "Lua/";

	private static KopiLuaControllerUtility s_instance = null;

	public static KopiLuaControllerUtility Instance
	{
		get { return s_instance; }
	}

	public static void Create()
	{
		s_instance = new KopiLuaControllerUtility();
	}

	private KopiLuaControllerUtility()
	{
	}
}
