/*
 * Wraps a Lua controller that lives on its own GameObject and drives its lifecycle. Init creates
 * the object and controller, Load requests the script through ResourceManager, IsLoadEnd polls the
 * loader, DoCode runs the loaded bytes once, and Destroy tears everything down and releases the
 * load. The remaining methods forward calls to the controller.
 */
using UnityEngine;

public class KopiLuaControllerResource
{
	private GameObject 			m_object;
	private KopiLuaController 	m_lua_controller;
	private string 				m_res_path;	//!< res file path
	private bool				m_is_docode;
	private uint				m_loadID;

	public	KopiLuaControllerResource()
	{
	}

	public KopiLuaController lua
	{
		get { return m_lua_controller; }
	}
	//! @brief	初期化
	public void Init( string obj_bame, string res_path, GameObject parentObject = null )
	{
		// Init only acts once, so later calls while the object exists keep the first name, path
		// and parent.
		if( this.m_object == null )
		{
			m_res_path = res_path;

			m_object			= new GameObject( obj_bame );
			m_lua_controller	= m_object.AddComponent<KopiLuaController>();
			m_lua_controller.resourcePath = m_res_path;

			if ( parentObject != null )
			{
				m_object.transform.parent = parentObject.transform;
			}
		}
	}

	//! @brief	load
	public void Load()
	{
		// Init must run first, because m_res_path is null before it. An empty path skips the
		// request and leaves m_loadID at its previous value.
		if( m_res_path.Length > 0 )
		{
			m_loadID = ResourceManager.requestLoad( KopiLuaControllerUtility.LUA_DIR + m_res_path,
			                                         EResourceDataType.LUA, EResourceLocation.OVER_RIDE, false );
		}
	}

	//! @brief	endチェック
	public bool IsLoadEnd()
	{
		// No load ID is passed, so this reflects ResourceManager's overall loading state rather
		// than only this request.
		return !ResourceManager.isLoading();
	}

	public void DoCode()
	{
		if( !m_is_docode )
		{
			byte[] code = KopiLuaInterface.GetLuaCode( m_loadID );
			// A null result leaves m_is_docode false, so a later DoCode call retries.
			if( code != null )
			{
				m_lua_controller.DoCodeByte( code );
				m_is_docode = true;
			}
		}
	}

	//! @brief	消去
	public void Destroy()
	{
		// An empty path means nothing is held, so a second call after a full Destroy does nothing.
		if( m_res_path.Length > 0 )
		{
			m_lua_controller.Destroy();
			GameObject.Destroy( m_object );
			m_object		 = null;
			
			m_is_docode		 = false;

			ResourceManager.release( m_loadID, true );
			m_res_path		= string.Empty;
		}
	}

	//! @brief	変数追加
	public void AddVariable<Type>( string name,	Type val )
	{
		m_lua_controller.AddVariable<Type>( name, val );
	}

	public GameObject GetGameObject()
	{
		return this.m_object;
	}

	public KopiLuaController GetKopiLuaController()
	{
		return this.m_lua_controller;
	}

	public bool IsEnd()
	{
		return m_lua_controller.IsEnd();
	}

	#region Lua Function Call
	public void CallFunction( string funcName, object[] args, object[] results )
	{
		m_lua_controller.CallFunction( funcName, args, results );
	}

	public object[] Call( string funcName, params object[] args )
	{
		return m_lua_controller.Call( funcName, args );
	}
	#endregion
	// メッセージを伝達する
	public bool sendButtonMessage( InputReceiveParam in_pParam )
	{
		// The controller is null until Init runs, so these helpers return defaults then instead of
		// throwing.
		if( null != this.GetKopiLuaController() )
		{
			return this.GetKopiLuaController().sendButtonMessage( in_pParam );
		}
		return false;
	}
	// 全てのwigetをinactive
	public void clearAllActive()
	{
		if( null != this.GetKopiLuaController() )
		{
			this.GetKopiLuaController().clearAllActive();
		}
	}

	public string getNextLuaName()
	{
		string ret_name = string.Empty;
		if( null != this.GetKopiLuaController() )
		{
			ret_name = this.GetKopiLuaController().GetNextLuaFile();
		}
		return ret_name;
	}

	public bool getFadeForce()
	{
		bool ret_is = false;
		if( null != this.GetKopiLuaController() )
		{
			ret_is = this.GetKopiLuaController().GetFadeForce();
		}
		return ret_is;
	}
	
	public void SetScreenId( uint id )
	{
		if( null != this.GetKopiLuaController() )
		{
			this.GetKopiLuaController().SetScreenId( id );
		}
	}
}
