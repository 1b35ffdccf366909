/***
 * 非同期ダウンロード処理のクラス
 * ロード処理
 * バインド処理
 */

using UnityEngine;
using System.IO;
using System;


/// <summary>
/// Wraps one asynchronous load or bind. It can be a CRI request, a WWW download or a synchronous
/// Resources.Load result. The error and isDone properties check them in that fixed order, and
/// m_loadType decides which getter returns a result.
/// </summary>
public class FileLoadWork : IDisposable
{
	/// <summary>
	/// Returned by GetBindId whenever the work does not hold a finished CRI bind request.
	/// </summary>
	public const uint ERROR_BIND_ID = 0xffffffff;

    /// <summary>
    /// Set by every Load and Bind method; the getters switch on it to pick which request to read
    /// from.
    /// </summary>
    public enum LOAD_TYPE
    {
        NOTHING,                // 何もしない
        FILE,                   // 通常のファイルをWWWクラスを使ってcacheにダウンロード
        ASSET_BUNDLE,           // AssetBundleをcacheにダウンロード
    }

    // 変数定義
	//************************************************
	private CriFsRequest m_reqCri;
    private CriFsBinder m_binder;
	private WWW m_reqWWW;
    /// <summary>
    /// Filled only by LoadLocalFile, which has no async request, so its error and completion are
    /// kept in the two fields below.
    /// </summary>
    private object m_reqObj;
    private string m_reqObjError;
    private LOAD_TYPE m_loadType;
    private bool m_reqObjDone;

	//================================================
	// パス取得
    //------------------------------------------------
	static public string GetCacheFolder()
	{
		return Application.persistentDataPath;
	}
	static public string GetDataFolder()
	{
        return "https://assets-cdn.example/DownloadData/Android/v13010";
	}

	static public string GetAssetBundleURL()
	{
		return GetDataFolder ();

	}

	static public string GetTitleBgImagePath(){
		return GetDataFolder () + "/TitleBg";
	
	}
	static public string GetTitleBgCacheFolder(){

		return GetCacheFolder () + "/TitleBg";
	}

    static public string GetCachePath(string filePath)
    {
        return GetCacheFolder() + "/" + filePath;
    }

    public static string ConvWWWPath(string path)
    {
        // Strings that already start with http or file: pass through unchanged; an empty path
        // throws at path[0].
        if (path[0] == 'h' && path.IndexOf("http") == 0)
        {
            return path;
        }
        if (path[0] == 'f' && path.IndexOf("file:") == 0)
        {
            return path;
        }
		if (Path.IsPathRooted (path)) {
			return "file://" + path;
		}
		else
		{
			return "file://" + GetCacheFolder() + "/" + path;
		}
    }

    public static WWW LoadFileWWW(string path , bool isCache = false)
    {
        // The Unity cache is used only when isCache is set and the path is an http URL; every
        // other path is converted by ConvWWWPath and downloaded without caching.
        if (isCache && path[0] == 'h' && path.IndexOf("http") == 0) {
			return WWW.LoadFromCacheOrDownload( path , 1 );		// 1以上を指定しないとエラーになる
		}

        return new WWW(ConvWWWPath(path));
    }

    /// <summary>
    /// Maps a resource type to the file suffix it is stored under: ".bytes" for LUA, ".assetbundle"
    /// for bundle-packed types, and an empty string for raw types and unlisted values.
    /// </summary>
    public static string GetFileTypeExtension(EResourceDataType type)
    {
        string outString = string.Empty;

        switch (type)
        {
            case EResourceDataType.ASSET_BUNDLE:
                outString = ".assetbundle";
                break;
            
            case EResourceDataType.PREFAB:
                outString = ".assetbundle";
                break;

            case EResourceDataType.LUA:
                outString = ".bytes";
                break;

            case EResourceDataType.TEXTURE:
                outString = ".assetbundle";
                break;

            case EResourceDataType.TEXT:
                outString = ".assetbundle";
                break;

            case EResourceDataType.TEXT_NORMAL:
                break;

            case EResourceDataType.ANIMATION_CLIP:
		        outString=".assetbundle";
		        break;
	
	        case EResourceDataType.SOUND:
		        outString=".assetbundle";
		        break;

            case EResourceDataType.BINARY:
                break;

            case EResourceDataType.WEBVIEW_TEXT:
                break;

            case EResourceDataType.WEBVIEW_BINARY:
                break;

            default:
                break;
        }
        return outString;
    }
	//------------------------------------------------
	public CriFsBinder binder{ set{ m_binder = value; } }


    //================================================
    // Reqeustの取得
    //-----------------------------------------------
    public string error {
        get{
            // A CRI error wins over a WWW error, which wins over a local Resources.Load error;
            // null means no error was recorded or nothing has started.
            if (m_reqCri != null)
			{
                return m_reqCri.error;
			}
			else if (m_reqWWW != null)
			{
				return m_reqWWW.error;
			}
			else if (m_reqObjError != null)
			{
				return m_reqObjError;
			}
			else
			{
				return null;   
			}
        }
    }
    public bool isDone
    {
        get
        {
            if( m_reqCri != null )
            {
                return m_reqCri.isDone;
            }
            else if( m_reqWWW != null )
            {
                return m_reqWWW.isDone;
            }
            
            // Reached for local loads and when nothing has started, so a fresh instance reports
            // false until LoadLocalFile runs.
            return m_reqObjDone;
        }
    }


	//================================================
	// 解放処理
	//------------------------------------------------
    public void Dispose()
	{
		// Only the two async requests are released; m_reqObj, m_loadType and the local error stay,
		// so the object getters still see a Resources.Load result afterwards.
		if (m_reqCri != null)
		{
			m_reqCri.Dispose();
			m_reqCri = null;
		}
		
		if (m_reqWWW != null)
		{
			m_reqWWW.Dispose();
			m_reqWWW = null;
		}
	}
    public void ClearLoadLocalErrr()
    {
        // Resets only the local error and completion state; m_reqObj stays, so a later
        // LoadLocalFile overwrites it.
        m_reqObjError = null;
        m_reqObjDone = false;
    }

    //================================================
    // リクエストクラスの作成
    //------------------------------------------------
    public void LoadFileWWW(string path , LOAD_TYPE loadType , bool isCache = false )
	{
		m_reqWWW = LoadFileWWW (path , isCache );
        // Recorded after the request is created so the getters know whether to read WWW bytes and
        // text or the bundle's main asset.
        m_loadType = loadType;
    }
    public void LoadLocalFile(string path, System.Type type)
    {
        // Resources.Load is synchronous, so the work is marked done immediately, even when it
        // fails and the error string is set.
        m_reqObj = Resources.Load(path, type);
        if (m_reqObj == null)
        {
            m_reqObjError = "Resources.Load() error";
        }
        m_loadType = LOAD_TYPE.FILE;
        m_reqObjDone = true;
    }
    public void LoadFile(string path , bool isWWWCache )
    {
		// Passes m_binder, so the binder property must be assigned before this call.
		m_reqCri = CriFsUtility.LoadFile( m_binder , path , 1024  * 1024 );
		m_loadType = LOAD_TYPE.FILE;
    }
    public void LoadCacheFile(string path, bool isWWWCache)
    {
        this.LoadFileWWW( GetCachePath(path) , FileLoadWork.LOAD_TYPE.FILE, isWWWCache);
        m_loadType = LOAD_TYPE.FILE;
    }

    public void LoadAssetBundle(string path , bool isWWWCache )
    {
		// The flag picks the route: a Unity WWW download, or a CRI load through m_binder.
		if( isWWWCache )
		{
			this.LoadFileWWW(path , FileLoadWork.LOAD_TYPE.ASSET_BUNDLE , isWWWCache);
		}
		else
		{
			m_reqCri = CriFsUtility.LoadAssetBundle( m_binder , path , 1024  * 1024 );
			m_loadType = LOAD_TYPE.ASSET_BUNDLE;
		}
    }

    public void BindCpk(string path) {
		// Leaves a breadcrumb with the CPK path before binding.
		DebugLog.CrittercismLeaveBreadcrumb("CriFsBinder.BindCpk="+path);
		
        m_reqCri = CriFsUtility.BindCpk(m_binder, path);
        // Bind work is typed NOTHING, so the object, byte and string getters return null and only
        // GetBindId yields a result.
        m_loadType = LOAD_TYPE.NOTHING;
    }

    public void BindDirectory(string path)
    {
        m_reqCri = CriFsUtility.BindDirectory(m_binder, path);
        m_loadType = LOAD_TYPE.NOTHING;
    }

    //------------------------------------------------
    // 返り値を取る処理
    //-----------------------------------------------
    public UnityEngine.Object GetLoadObject()
    {
        switch (m_loadType)
        {

            case LOAD_TYPE.NOTHING:
                break;
            // Only a Resources.Load result is returned here; WWW and CRI file loads give their
            // data through GetLoadBytes instead.
            case LOAD_TYPE.FILE:
                if (m_reqObj != null)
                {
                    return m_reqObj as UnityEngine.Object;
                }
                break;

            case LOAD_TYPE.ASSET_BUNDLE:
                return GetAssetBundleObject();
        }
        return null;
    }


    public byte[] GetLoadBytes()
    {
        switch (m_loadType)
        {

            case LOAD_TYPE.NOTHING:
                break;
            case LOAD_TYPE.FILE:
				// For FILE work, bytes come first from a CRI file request, then from WWW, then
				// from a TextAsset loaded by Resources.Load.
				if( m_reqCri != null )
				{
					CriFsLoadFileRequest reqCriFile = m_reqCri as CriFsLoadFileRequest;
					if( reqCriFile != null )
					{
						return reqCriFile.bytes;
					}
				}
				
                if (m_reqWWW != null)
                {
                    return m_reqWWW.bytes;
                }
                else if (m_reqObj != null)
                {
                    TextAsset reqAsset = m_reqObj as TextAsset;
                    if (reqAsset != null)
                    {
                        return reqAsset.bytes;
                    }
                }
                break;

            case LOAD_TYPE.ASSET_BUNDLE:
                // The bundle's main asset gives bytes only if it is a TextAsset; other asset types
                // fall through to the m_reqObj check.
                UnityEngine.Object outObject = GetAssetBundleObject();
                if (outObject != null)
                {
                    TextAsset outAsset = outObject as TextAsset;
					
                    if (outAsset != null)
                    {
                        return outAsset.bytes;
                    }
                }
                if (m_reqObj != null)
                {
                    TextAsset outAsset = m_reqObj as TextAsset;
                    if (outAsset != null)
                    {
                        return outAsset.bytes;
                    }
                }
                break;
        }
        return null;
    }


    public string GetLoadStrings()
    {
        switch (m_loadType)
        {

            case LOAD_TYPE.NOTHING:
                break;
            case LOAD_TYPE.FILE:
                // Text is available only from a WWW download; CRI and Resources.Load results give
                // null here.
                if (m_reqWWW != null)
                {
                    return m_reqWWW.text;
                }
                break;

            case LOAD_TYPE.ASSET_BUNDLE:
                break;
        }
        return null; 
    }

    public uint GetBindId()
    {
        switch (m_loadType)
        {

            case LOAD_TYPE.NOTHING:
                if (m_reqCri != null)
                {
                    
                    // A CRI request that is not a bind request, such as a file load, yields
                    // ERROR_BIND_ID.
                    CriFsBindRequest reqCriBind = m_reqCri as CriFsBindRequest;
                    if (reqCriBind != null)
                    {
						return reqCriBind.bindId;
                    }
                }
                break;
            case LOAD_TYPE.FILE:
                break;

            case LOAD_TYPE.ASSET_BUNDLE:
                break;
        }
		return ERROR_BIND_ID;
    }

	public bool IsAssetBundle(){
		return m_loadType == LOAD_TYPE.ASSET_BUNDLE;
	}

    //アセットバンドルのメインアセットを取り出す処理
    private UnityEngine.Object GetAssetBundleObject()
    {
        AssetBundle bundle = null;
        // If both requests exist, the WWW bundle replaces the CRI one because it is read second.
        if (m_loadType == LOAD_TYPE.ASSET_BUNDLE)
        {
            if (m_reqCri != null)
            {
                CriFsLoadAssetBundleRequest reqCriAB = m_reqCri as CriFsLoadAssetBundleRequest;
                if (reqCriAB != null)
                {
                    bundle = reqCriAB.assetBundle;
                }
            }
            if (m_reqWWW != null)
            {
                bundle = m_reqWWW.assetBundle;
            }
        }
        if (bundle == null)
        {
            return null;
        }

        UnityEngine.Object outObject = bundle.mainAsset;
        if (outObject != null)
        {
            // Marks the extracted asset NotEditable before it is handed out.
            outObject.hideFlags=HideFlags.NotEditable;
        }

        // Unload(false) frees the bundle itself but keeps assets already loaded from it, so
        // outObject stays valid for the caller.
        bundle.Unload( false );


        return outObject;
    }
}
