using UnityEngine;


/*
使い方:

  LuaObject.create( "test1", "test/test1.lua" );

引数
 string: オブジェクト名
 string: luaの配置しているパス

LuaObject.create関数でGameObject、LuaObjectを生成して、Luaのコードを走らせる
LuaからLuaを生成してはいけません
*/
public class LuaObject : MonoBehaviour
{
	public string _luaFileName = null;

	KopiLuaControllerResource _lua = null;


	enum PHASE
	{
		LOADING,
		UPDATE
	};
	PHASE _phase;

	public virtual void Awake()
	{
		_lua = new KopiLuaControllerResource();
		// The Lua path is read in Start, after create has assigned it.
		_phase = PHASE.LOADING;
	}

	private void Start()
	{
		_lua.Init (_luaFileName, _luaFileName);
		_lua.Load();
	}
	
	protected virtual void Update()
	{
		switch (_phase) {
		case PHASE.LOADING:
			// DoCode runs once, on the first frame loading has finished. After that the object
			// stays in UPDATE and does nothing more.
			if (_lua.IsLoadEnd ()) {
				_phase = PHASE.UPDATE;
				_lua.DoCode ();
			}
			break;
		case PHASE.UPDATE:
			break;
		}
	}


	public static LuaObject create( string objName, string luaFileName )
	{
		GameObject go = new GameObject (objName);
		LuaObject lobj = go.AddComponent<LuaObject>();
		lobj._luaFileName = luaFileName;
		return lobj;
	}


	private void OnDestroy()
	{
		// The Lua controller is released together with the GameObject.
		_lua.Destroy();
		_lua = null;
	}

};
