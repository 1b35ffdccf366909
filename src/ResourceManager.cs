/*
 * Tracks every resource file and prefab scene the game loads, using shared static state that
 * initialize must set up first. Resource requests are registered by path in two dictionaries (by
 * path and by uid), queued in g_RequestList, and turned into FileLoadWork jobs by createLoadWork.
 * checkLoadWorkEnd moves finished jobs into the resident or non-resident list, or puts failed ones
 * back on the queue. Reference counts and an LRU list of uids decide when release frees data.
 * Prefab scenes follow a separate name-keyed loading-to-loaded queue driven by pollingLoadScene. A
 * third part builds download lists from ResourcePath.updateList and keeps the byte counters and
 * error flags that a dialog flow clears.
 */
using System.IO;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Class to manage all the loaded resources
/// </summary>
public static class ResourceManager {

	/// <summary>
	/// Load request and load complete data
	/// </summary>
	private class LoadingSceneParam
    {
        /// <summary>
        /// Holds one scene request waiting in the loading queue. szManageObjects_ stays as names
        /// until pollingLoadScene turns them into GameObjects. iReferenceCount_ counts
        /// requestLoadScene calls for the same name minus releases. iUniqueId_ comes from the same
        /// counter as resource uids.
        /// </summary>
        public string szSceneName_;
        public string szObjName_;
        public string[] szManageObjects_;
        public uint iUniqueId_;
        public int iReferenceCount_;
        public uint iValue_;
    };
	
	/// <summary>
	/// Registration record for one resource path. uid is never 0. path is the key in g_LoadObjList.
	/// bResident decides which list holds the entry once it is OPEN, and whether
	/// releaseAllNoResident keeps it.
	/// </summary>
	public class FileInfo {
		public uint		uid;					/// <summary>取得識別値	</summary>
		public string	path;					/// <summary>パス		</summary>
		public EResourceDataType type;			/// <summary>データ種	</summary>
		public EResourceLocation location;		/// <summary>データ場所	</summary>
		public bool		bResident;				/// <summary>常駐		</summary>
	}

	/// <summary>
	/// getRequestPhase reports NOT_REGIST only for an unknown uid; registered entries start at
	/// NOT_OPEN. requestLoad moves an entry to REQUEST_LOAD and queues it, resourceLoadStart sets
	/// LOADING, and resourceLoadDone sets OPEN. releaseData sets NOT_OPEN again, so the same entry
	/// can be requested again.
	/// </summary>
	public enum ERequestPhase {
		NOT_REGIST,
		NOT_OPEN,
		REQUEST_LOAD,
		LOADING,
		CHILD_LOAD,
		OPEN,
	};

	/// <summary>
	/// One record per registered path, shared by g_LoadObjList, g_LoadObjUidList and, while OPEN,
	/// one of the two resource lists. refCnt goes up on each appendFileInfo call for the path and
	/// down on each release(uint). The data is freed only when refCnt reaches exactly 0.
	/// resourceLoadDone fills binary, loadObject or bindId depending on fileInfo.type.
	/// </summary>
	private class LoadObj {
		public int				refCnt;			// 参照カウンタ
		public FileInfo			fileInfo;		// パス情報
		public ERequestPhase	phase;			// 取得フェイズ
		public byte[]			binary;			// テキスト
		public uint				bindId;			// bind ID
		public bool				bKillReq;		// キャンセルリクエスト
		public Object			loadObject;		// ファイルデータ
		public bool				bAssetBundle;	// AssetBundle読み込みフラグ
		public GameObject		instanceObject;	// 生成済みオブジェクト
	};

	/// <summary>
	/// One load in progress. It stays in g_ResourceLoadWorkList from createLoadWork until
	/// checkLoadWorkEnd sees reqWork.isDone. end marks it for the RemoveAll after that loop,
	/// because the list cannot be changed inside the foreach.
	/// </summary>
	private class ResourceLoadWork {
		public LoadObj			obj				= null;		// 情報
		public FileLoadWork		reqWork			= null;		// ワーカワーク
		public bool				end				= false;	// 終了フラグ
	};

	/// <summary>
	/// Initial capacity of both resource dictionaries built in initializeLoadScene; they still grow
	/// past it.
	/// </summary>
	private const int DEFAULT_CAPACITY_SIZE	= 1000;			// 管理リストの初期サイズ
	/// <summary>
	/// Both id counters skip 0 when they wrap, so 0 can serve as the failure result of requestLoad,
	/// requestLoadScene and getUid.
	/// </summary>
	public const uint INVALID_UID = 0;
	/// <summary>
	/// Once g_cacheList holds more uids than this, requestLoadCache releases the oldest ones; for
	/// example, the 513th distinct uid releases the first.
	/// </summary>
	private const int DEFAULT_CACHE_SIZE	= 512;			// キャッシュ数
	/// <summary>
	/// Created in initializeLoadScene, handed to every FileLoadWork, and disposed and set to null
	/// by release(). The OVER_RIDE check in requestLoad calls it directly, so that path needs
	/// initialize to have run.
	/// </summary>
	public static CriFsBinder		g_binder	= null;		// バインダ

	/// <summary>
	/// increaseErrorLoadCount returns true only once the counter is above this, which is the sixth
	/// call after resetErrorLoadCount.
	/// </summary>
	private const int ERROR_LOAD_RETRY_COUNT = 5;					// リトライ回数

	/// <summary>
	/// Created by initializeDownload; every download accessor below reads these lists without a
	/// null check.
	/// </summary>
	private static List<SDownLoadObj>	g_DownLoadList	= null;		// ダウンロードリスト
	private static List<SDownLoadObj>	g_DownLoadRetryList	= null;		// ダウンロードリトライリスト
	/// <summary>
	/// Reset by requestDownLoad, releaseDownload and ClearDownLoadFileCount; only
	/// AddDownLoadFileCount increases it.
	/// </summary>
	private static int					g_iDownLoadFileCount = 0;		// ダウンロードファイル数
	/// <summary>
	/// While set, isLoading and RequestExist report work in progress even when both queues are
	/// empty; ClearErrorLoad and errorDialogCheck reset it.
	/// </summary>
	private static bool					g_bErrorLoad 	= false;
	private static bool					g_bRetryLoad 	= false;
	/// <summary>
	/// The two download error flags keep DownLoadRequestExist true after the download list has
	/// emptied.
	/// </summary>
	private static bool					g_bErrorDownload 		= false;
	private static bool					g_bErrorDownloadWrite 	= false;
	private static bool					g_bRetryDownLoad 		= false;
	/// <summary>
	/// Apart from the setters below, only releaseDownload resets these byte counters in this class;
	/// requestDownLoad also zeroes g_lDownLoadByte.
	/// </summary>
	private static long					g_lDownLoadByte = 0;		// ダウンロードデータサイズ
	private static long					g_lNowDownLoadByte = 0;		// 現在ダウンロードしているデータサイズ
	private static long					g_lDownLoadRequestByte = 0;			// ダウンロード要求データサイズ
	private static long					g_lRetryDownLoadRequestByte = 0;	// ダウンロードリトライ要求データサイズ
	/// <summary>
	/// Counts retries and is shared: resourceLoadStart raises it when a path cannot be built, and
	/// increaseErrorLoadCount raises it and compares it with ERROR_LOAD_RETRY_COUNT.
	/// </summary>
	private static int					g_errorLoadCount	= 0;	// エラークリエイトリトライカウント

    /// <summary>読込済シーンデータ管理</summary>
    private static List<LoadedSceneParam>   g_listLoadedSceneDatas  = null;
    /// <summary>読込中データ管理</summary>
    private static List<LoadingSceneParam>  g_listLoadingSceneDatas = null;

    /// <summary>Loaderの同時実行上限</summary>
    private static int g_numberOfLoaders = 16;
    /// <summary>リソースファイル管理テーブル</summary>
	private static Dictionary<string, LoadObj> 			g_LoadObjList		= null;
    /// <summary>リソースファイル管理テーブル(UID逆引き)</summary>
	private static Dictionary<uint, LoadObj>			g_LoadObjUidList	= null;
    /// <summary>未オープン状態のリソースファイルリクエスト順序管理リスト</summary>
	private static List<LoadObj>						g_RequestList		= null;
    /// <summary>オープン処理管理リスト</summary>
    private static List<ResourceLoadWork>				g_ResourceLoadWorkList = null;
    /// <summary>再取得不可能リソースデータ情報</summary>
	private static List<LoadObj> 						g_ResourceList		= null;
    /// <summary>再取得不可能オフラインリソースデータ情報</summary>
	private static List<LoadObj> 						g_ResidentResourceList = null;

	// リソースファイルも一旦ユニークID持たせておく。
	private static uint g_iUniqueId	= 0;

	/// <summary>LRUキャッシュ</summary>
	private static List<uint> g_cacheList = new List<uint>();

	// デバッグ専用
	/// <summary>ロードされたキャッシュ要素数</summary>
	static int g_debugCacheLoadedCount = 0;

    /// <summary>
    /// バインダにバインドされたUIDのリスト
    /// </summary>
    private static List<uint> g_bindIDList = new List<uint>();

	/// <summary>
	/// In this class the download state is stored only through the eDownloadState property and
	/// starts as NONE.
	/// </summary>
	public enum EDownloadState {
		COUNT_WAIT,
		READY,
		DOWNLOADING,
		NONE,
	};

	/// <summary>
	/// Describes one file to download. It is a struct, so the lists hold copies; AddDownLoadList
	/// uses downLoadPath to detect duplicates, and fileSize is summed into the request byte totals.
	/// </summary>
	public struct SDownLoadObj {
		/// <summary>
		/// パス
		/// </summary>
		public string downLoadPath;
		/// <summary>
		/// セーブパス
		/// </summary>
		public string savePath;
		/// <summary>
		/// チェックID
		/// </summary>
		public long checkId;
		/// <summary>
		/// ファイルスココド
		/// </summary>
		public long fileSize;
		/// <summary>
		/// アセットバンドルか
		/// </summary>
		public bool bAssetBundle;
	};

	private static EDownloadState					g_DownloadState   = EDownloadState.NONE;

	/// <summary>
	/// Gets the binder.
	/// </summary>
	/// <value>The binder.</value>
	public static CriFsBinder binder
	{
		// Null before initialize and after release().
		get{ return g_binder;}
	}

	/// <summary>
	/// Plain accessors over the static flags. Setting bErrorLoad to true makes isLoading and
	/// RequestExist report busy until something clears it.
	/// </summary>
	public static bool bErrorLoad
	{
		get{ return g_bErrorLoad;}
		set{ g_bErrorLoad = value;}
	}

	public static bool bRetryLoad
	{
		get{ return g_bRetryLoad;}
		set{ g_bRetryLoad = value;}
	}

	public static bool bErrorDownload
	{
		get{ return g_bErrorDownload;}
		set{ g_bErrorDownload = value;}
	}

	public static bool bErrorDownloadWrite
	{
		get{ return g_bErrorDownloadWrite;}
		set{ g_bErrorDownloadWrite = value;}
	}

	public static bool bRetryDownLoad
	{
		get{ return g_bRetryDownLoad;}
		set{ g_bRetryDownLoad = value;}
	}

	/// <summary>
	/// Byte counters are passed through unchanged; nothing here checks that the current value stays
	/// within the total.
	/// </summary>
	public static long lDownLoadByte
	{
		get{ return g_lDownLoadByte;}
		set{ g_lDownLoadByte = value;}
	}

	public static long lNowDownLoadByte
	{
		get{ return g_lNowDownLoadByte;}
		set{ g_lNowDownLoadByte = value;}
	}

	public static long lDownLoadRequestByte
	{
		get{ return g_lDownLoadRequestByte;}
		set{ g_lDownLoadRequestByte = value;}
	}

	public static long lRetryDownLoadRequestByte
	{
		get{ return g_lRetryDownLoadRequestByte;}
		set{ g_lRetryDownLoadRequestByte = value;}
	}

	/// <summary>
	/// Plain accessor over g_DownloadState; no method in this class changes it otherwise.
	/// </summary>
	public static EDownloadState eDownloadState
	{
		get{ return g_DownloadState;}
		set{ g_DownloadState = value;}
	}

	//=========================================================================
	/// <summary>
	/// 読込済シーンデータ数取得.
	/// </summary>
	//-------------------------------------------------------------------------
	public static int getLoadedSceneCount()
	{
		// Returns 0 before initializeLoadScene has created the list.
		if (g_listLoadedSceneDatas != null)
		{
			return g_listLoadedSceneDatas.Count;
		}
		return 0;
	}
	
	//=========================================================================
	/// <summary>
	/// 読込済シーンオブジェクト取得.
	/// </summary>
	//-------------------------------------------------------------------------
	public static int getLoadObject()
	{
		// Returns the number of registered resource entries in g_LoadObjList, not an object, and 0
		// before initialization.
		if (g_LoadObjList != null)
		{
			return g_LoadObjList.Count;
		}
		return 0;
	}

	//=========================================================================
	/// <summary>
	/// 読込済シーンデータ取得(シーン名).
	/// </summary>
	//-------------------------------------------------------------------------
	public static LoadedSceneParam getLoadedSceneParam(string szSceneName)
	{
		// Linear search that returns the first match. Names are unique in the list because
		// requestLoadScene reuses an existing entry with the same name instead of adding another.
		if (g_listLoadedSceneDatas != null)
		{
			foreach(LoadedSceneParam pParam in g_listLoadedSceneDatas)
			{
				if(szSceneName == pParam.szSceneName_)
				{
					return pParam;
				}
			}
		}
		return(null);
	}
	
	//=========================================================================
	/// <summary>
	/// 読込済シーンデータ取得(シーンID).
	/// </summary>
	//-------------------------------------------------------------------------
	public static LoadedSceneParam getLoadedSceneParam(uint iSceneId)
	{
		// Ids are unique because each new scene takes a fresh value from the shared counter.
		if (g_listLoadedSceneDatas != null)
		{
			foreach(LoadedSceneParam pParam in g_listLoadedSceneDatas)
			{
				if(iSceneId == pParam.iUniqueId_)
				{
					return pParam;
				}
			}
		}
		return(null);
	}

	//=========================================================================
	/// <summary>
	/// 読込中シーンデータ取得(シーン名).
	/// </summary>
	//-------------------------------------------------------------------------
	private static LoadingSceneParam getLoadingSceneParam(string szSceneName)
	{
		// Searches only scenes that pollingLoadScene has not finished yet.
		if (g_listLoadingSceneDatas != null)
		{
			foreach(LoadingSceneParam pParam in g_listLoadingSceneDatas)
			{
				if(szSceneName == pParam.szSceneName_)
				{
					return pParam;
				}
			}
		}
		return(null);
	}
	
	//=========================================================================
	/// <summary>
	/// 読込中シーンデータ取得(シーンID).
	/// </summary>
	//-------------------------------------------------------------------------
	private static LoadingSceneParam getLoadingSceneParam(uint iSceneId)
	{
		if (g_listLoadingSceneDatas != null)
		{
			foreach(LoadingSceneParam pParam in g_listLoadingSceneDatas)
			{
				if(iSceneId == pParam.iUniqueId_)
				{
					return pParam;
				}
			}
		}
		return(null);
	}
	
	//=========================================================================
	/// <summary>
	/// 読込済シーンGameObject取得(シーン名).
	/// </summary>
	//-------------------------------------------------------------------------
	public static GameObject getLoadedGameObject(string szSceneName)
	{
		// Null for an empty name, for an unknown scene, and for a scene loaded without an object
		// name. pRootObj_ is looked up only once, at completion, so it also stays null if no
		// object had that name then.
		GameObject pObject = null;
		if (!string.IsNullOrEmpty(szSceneName))
		{
			LoadedSceneParam	pParam	= getLoadedSceneParam(szSceneName);
			if (pParam!=null)
			{
				return pParam.pRootObj_;
			}
		}
		return(pObject);
	}
	
	//=========================================================================
	/// <summary>
	/// 読込済シーンGameObject取得(シーンID).
	/// </summary>
	//-------------------------------------------------------------------------
	public static GameObject getLoadedGameObject(uint iSceneId)
	{
		GameObject pObject = null;
		
		// No scene is ever given id 0, so the search is skipped.
		if (iSceneId!=0)
		{
			LoadedSceneParam	pParam	= getLoadedSceneParam(iSceneId);
			if (pParam!=null)
			{
				return pParam.pRootObj_;
			}
		}
		return(pObject);
	}

	//=========================================================================
	/// <summary>
	/// 読込済シーン検索(シーン名).
	/// </summary>
	//-------------------------------------------------------------------------
	public static bool isLoadedScene(string szSceneName, string szObjName)
	{
		// szObjName is not used. Only the loaded list is searched, so a scene still waiting in the
		// loading queue gives false.
		bool bFlag	= false;

		LoadedSceneParam	pParam	= getLoadedSceneParam(szSceneName);
		if (pParam!=null)
		{
			bFlag = true;
		}

		return(bFlag);
	}
	
	//=========================================================================
	/// <summary>
	/// 読込済シーン検索(シーンID).
	/// </summary>
	//-------------------------------------------------------------------------
	public static bool isLoadedScene(uint iSceneId, string szObjName)
	{
		bool bFlag	= false;
		
		// Same rules as the name overload, with id 0 always giving false.
		if (iSceneId!=0)
		{
			LoadedSceneParam	pParam	= getLoadedSceneParam(iSceneId);
			if (pParam!=null)
			{
				bFlag = true;
			}
		}
		
		return(bFlag);
	}

    //=========================================================================
    /// <summary>
    /// ロード中チェック.
    /// </summary>
    /// <returns>true  ロード中</returns>
    /// <returns>false 非ロード中</returns>
    //-------------------------------------------------------------------------
    public static bool isLoading()
    {
        // Reports busy if any of four things holds: a scene is still loading, a load error is
        // pending, a resource is queued, or a FileLoadWork is in flight. For example, a set
        // g_bErrorLoad alone returns true even when every list is empty.
        if (g_listLoadingSceneDatas != null && 0 < g_listLoadingSceneDatas.Count)
        {
            return true;
        }
        if (g_bErrorLoad)
        {
            return true;
        }
        if (g_RequestList != null && 0 < g_RequestList.Count)
        {
            return true;
        }
        if (g_ResourceLoadWorkList != null && 0 < g_ResourceLoadWorkList.Count)
        {
            return true;
        }
        return false;
    }

    //=========================================================================
    /// <summary>
    /// シーンロード中チェック.
    /// </summary>
    /// <returns>true  シーンロード中</returns>
    /// <returns>false 非シーンロード中</returns>
    //-------------------------------------------------------------------------
    public static bool isLoadingSceneDatas()
    {
        // Covers only the scene queue, not resource requests.
        if (g_listLoadingSceneDatas != null && 0 < g_listLoadingSceneDatas.Count)
        {
            return true;
        }
        return false;
    }

    //=========================================================================
    /// <summary>
    /// リソースロードリクエスト中チェック.
    /// </summary>
    /// <returns>true  リソースロードリクエスト中</returns>
    /// <returns>false 非リソースロードリクエスト中</returns>
    //-------------------------------------------------------------------------
    public static bool isLoadingRequestList()
    {
        // True while resource requests wait for a free loader slot, including ones marked bKillReq
        // that resourceLoadStart has not dropped yet.
        if (g_RequestList != null && 0 < g_RequestList.Count)
        {
            return true;
        }
        return false;
    }

    //=========================================================================
    /// <summary>
    /// リソースロード中チェック.
    /// </summary>
    /// <returns>true  リソースロード中</returns>
    /// <returns>false 非リソースロード中</returns>
    //-------------------------------------------------------------------------
    public static bool isLoadingWorkList()
    {
        // True while at least one FileLoadWork has not yet been collected by checkLoadWorkEnd.
        if (g_ResourceLoadWorkList!=null && 0<g_ResourceLoadWorkList.Count)
        {
            return true;
        }
        return false;
    }
	
	//=========================================================================
	/// <summary>
	/// ロード要求(prefabシーン用).
	/// </summary>
	/// <param name='szSceneName'>シーン名</param>
	/// <param name='szObjName'>作成するオブジェクト名</param>
	/// <param name='iValue'>シーンに渡す汎用パラメータ</param>
	/// <returns>ロード管理ID</returns>
	//-------------------------------------------------------------------------
	public static uint requestLoadScene(string szSceneName, string szObjName, uint iValue)
	{
        // 追加済判定
        LoadedSceneParam pLoadedParam = getLoadedSceneParam(szSceneName);
        // A scene that is already loaded is shared instead of loaded again: its count goes up and
        // its existing id is returned.
        if (pLoadedParam != null)
        {
            // 参照カウンタを増やす
            pLoadedParam.iReferenceCount_++;
            return pLoadedParam.iUniqueId_;
        }

		// 追加済判定
		LoadingSceneParam pLoadingParam = getLoadingSceneParam(szSceneName);
		// A scene still in the loading queue is shared the same way, so two requests before
		// completion give one queue entry with a count of 2.
		if (pLoadingParam != null)
		{
			// 参照カウンタを増やす
			pLoadingParam.iReferenceCount_++;
			return pLoadingParam.iUniqueId_;
		}
		
		// Before initializeLoadScene the queue does not exist, and 0 signals that nothing was
		// queued.
		if (g_listLoadingSceneDatas == null)
        {
			return 0;
        }

		// 初期化

		// IDをインクリメント
		g_iUniqueId++;
		// The counter is shared with createLoadObj, and skipping 0 on wrap keeps INVALID_UID free.
		if (g_iUniqueId==0)
		{
			g_iUniqueId++;
		}

		// 追加
		pLoadingParam = new LoadingSceneParam();
		pLoadingParam.szSceneName_     = szSceneName;
		pLoadingParam.szObjName_       = szObjName;
		pLoadingParam.iReferenceCount_ = 1;
		pLoadingParam.iUniqueId_       = g_iUniqueId;
		pLoadingParam.iValue_          = iValue;
		// New scenes join the back of the queue, and pollingLoadScene only ever looks at index 0,
		// so scenes finish in request order.
		g_listLoadingSceneDatas.Add(pLoadingParam);
		// Called for every newly queued scene, while pollingLoadScene calls requestLoadingOut only
		// when the queue empties.
		GameManager.requestLoadingIn();

		return pLoadingParam.iUniqueId_;
	}
    
	//=========================================================================
	/// <summary>
	/// シーン管理オブジェクトを設定.
	/// </summary>
    /// <param name="iSceneId">シーンID</param>
    /// <param name="szObjNames">＊メモリ解放時に自動で削除するオブジェクト</param>
    //-------------------------------------------------------------------------
    public static void setSceneManageObjects(uint iSceneId, params string[] szObjNames)
    {
        // Id 0 is never assigned, so nothing is changed.
        if (iSceneId == 0)
        {
            return;
        }
        LoadedSceneParam pLoadedParam = getLoadedSceneParam(iSceneId);
        if (pLoadedParam != null)
        {
            // For a loaded scene the names are resolved at once and replace any earlier array. A
            // name with no matching object leaves a null slot, which the release code skips.
            pLoadedParam.pManageObjects_ = new GameObject[szObjNames.Length];
            for (int i = 0; i < szObjNames.Length; ++i)
            {
                pLoadedParam.pManageObjects_[i] = Utility.getGameObject(null, szObjNames[i]);
            }
            return;
        }

		// For a pending scene only the names are kept; pollingLoadScene resolves them when the
		// scene completes.
		LoadingSceneParam pLoadingParam = getLoadingSceneParam(iSceneId);
		if (pLoadingParam != null)
        {
            pLoadingParam.szManageObjects_ = szObjNames;
            return;
        }
    }

	//=========================================================================
	/// <summary>
	/// シーン管理オブジェクトを設定.
	/// </summary>
    /// <param name="szSceneName">シーン名</param>
    /// <param name="szObjNames">＊メモリ解放時に自動で削除するオブジェクト</param>
    //-------------------------------------------------------------------------
    public static void setSceneManageObjects(string szSceneName, params string[] szObjNames)
    {
        LoadedSceneParam pLoadedParam = getLoadedSceneParam(szSceneName);
        if (pLoadedParam != null)
        {
            pLoadedParam.pManageObjects_ = new GameObject[szObjNames.Length];
            for (int i = 0; i < szObjNames.Length; ++i)
            {
                pLoadedParam.pManageObjects_[i] = Utility.getGameObject(null, szObjNames[i]);
            }
            return;
        }

        LoadingSceneParam pLoadingParam = getLoadingSceneParam(szSceneName);
        if (pLoadingParam != null)
        {
            pLoadingParam.szManageObjects_ = szObjNames;
            return;
        }
    }

	//=========================================================================
	/// <summary>
	/// ロード解除要求(prefabシーン用).
	/// </summary>
	/// <param name='iSceneId'>シーンID</param>
	//-------------------------------------------------------------------------
	public static void requestReleaseScene(uint iSceneId)
	{
		// Sums the references still held after this release so one warning can report them.
		int iFlag = 0;

		if (iSceneId == 0)
		{
			return;
		}

		// 検索
		LoadedSceneParam pParam = getLoadedSceneParam(iSceneId);
		if (pParam != null)
		{
			// 参照カウンタを減らす
			pParam.iReferenceCount_--;
			// At zero or below, the root object and every managed object still alive are
			// destroyed, and the entry leaves the loaded list.
			if (0 >= pParam.iReferenceCount_)
			{
				// 解除
				if (null != pParam.pRootObj_)
				{
	            	Utility.DestroyImmediate(pParam.pRootObj_);
				}
	            pParam.pRootObj_ = null;

	            if (pParam.pManageObjects_ != null)
	            {
	                foreach (GameObject obj in pParam.pManageObjects_)
	                {
	                    if(obj)
	                    {
	                        Utility.DestroyImmediate(obj);
	                    }
	                }
	                pParam.pManageObjects_ = null;
	            }
				// The count is reset to 0 in case earlier over-release left it negative.
				pParam.iReferenceCount_ = 0;

				// 削除
				g_listLoadedSceneDatas.Remove(pParam);
			}
			else
			{
				iFlag += pParam.iReferenceCount_;
			}
		}
		// A pending scene has no resolved objects, so its objects are looked up by name before the
		// entry is dropped from the queue.
		LoadingSceneParam pLoadingParam = getLoadingSceneParam(iSceneId);
		if (pLoadingParam != null)
		{
			// 参照カウンタを減らす
			pLoadingParam.iReferenceCount_--;
			if (0 >= pLoadingParam.iReferenceCount_)
			{
				// 解除
				if (!string.IsNullOrEmpty(pLoadingParam.szObjName_))
				{
					GameObject pObject = Utility.getGameObject(null, pLoadingParam.szObjName_);
					if (null != pObject)
					{
						Utility.DestroyImmediate(pObject);
					}
				}
				if (pLoadingParam.szManageObjects_ != null)
				{
					foreach (string szObjectName in pLoadingParam.szManageObjects_)
					{
						GameObject obj = Utility.getGameObject(null, szObjectName);
						if (null != obj)
						{
							Utility.DestroyImmediate(obj);
						}
					}
                    pLoadingParam.szManageObjects_ = null;
				}
				pLoadingParam.iReferenceCount_ = 0;

				// 削除
				g_listLoadingSceneDatas.Remove(pLoadingParam);
			}
			else
			{
				iFlag += pLoadingParam.iReferenceCount_;
			}
		}

		// Logged when the id is in neither list, for example after the last reference was already
		// released.
		if(pParam == null && pLoadingParam == null)
		{
			DebugLog.PrintError("ReleaseScene Error : id = " + iSceneId, DebugLog.Category.ALL);
		}
		// For example, a scene requested twice and released once still has a count of 1, so this
		// warning logs ReferenceCount = 1 and nothing is destroyed.
		if(0 < iFlag)
		{
			DebugLog.PrintError("ReleaseScene Warning : id = " + iSceneId + " : ReferenceCount = " + iFlag, DebugLog.Category.ALL);
		}
		
		return;
	}

	//=========================================================================
	/// <summary>
	/// ロード解除要求(prefabシーン用).(名前指定) *** 非推奨 ***
	/// </summary>
	/// <param name='szSceneName'>シーン名</param>
	/// <param name='szObjName'>ロード時指定オブジェクト名</param>
	//-------------------------------------------------------------------------
	public static void requestReleaseScene(string szSceneName, string szObjName)
	{
		// Works like the id overload but searches by scene name; szObjName is not used.
		int iFlag = 0;

		if (string.IsNullOrEmpty(szSceneName))
		{
			return;
		}

		// 検索
		LoadedSceneParam pParam = getLoadedSceneParam(szSceneName);
		if (pParam != null)
		{
			// 参照カウンタを減らす
			pParam.iReferenceCount_--;
			if (0 >= pParam.iReferenceCount_)
			{
				// 解除
				if (null != pParam.pRootObj_)
				{
	            	Utility.DestroyImmediate(pParam.pRootObj_);
				}
	            pParam.pRootObj_ = null;

	            if (pParam.pManageObjects_ != null)
	            {
	                foreach (GameObject obj in pParam.pManageObjects_)
	                {
	                    if(obj)
	                    {
	                        Utility.DestroyImmediate(obj);
	                    }
	                }
	                pParam.pManageObjects_ = null;
	            }
				pParam.iReferenceCount_ = 0;

				// 削除
				g_listLoadedSceneDatas.Remove(pParam);
			}
			else
			{
				iFlag += pParam.iReferenceCount_;
			}
		}
		LoadingSceneParam pLoadingParam = getLoadingSceneParam(szSceneName);
		if (pLoadingParam != null)
		{
			// 参照カウンタを減らす
			pLoadingParam.iReferenceCount_--;
			if (0 >= pLoadingParam.iReferenceCount_)
			{
				// 解除
				if (!string.IsNullOrEmpty(pLoadingParam.szObjName_))
				{
					GameObject pObject = Utility.getGameObject(null, pLoadingParam.szObjName_);
					if (null != pObject)
					{
						Utility.DestroyImmediate(pObject);
					}
				}
				if (pLoadingParam.szManageObjects_ != null)
				{
					foreach (string szObjectName in pLoadingParam.szManageObjects_)
					{
						GameObject obj = Utility.getGameObject(null, szObjectName);
						if (null != obj)
						{
							Utility.DestroyImmediate(obj);
						}
					}
                    pLoadingParam.szManageObjects_ = null;
				}
				pLoadingParam.iReferenceCount_ = 0;

				// 削除
				g_listLoadingSceneDatas.Remove(pLoadingParam);
			}
			else
			{
				iFlag += pLoadingParam.iReferenceCount_;
			}
		}

		if(pParam == null && pLoadingParam == null)
		{
			DebugLog.PrintError("ReleaseScene Error : name = " + szSceneName, DebugLog.Category.ALL);
		}
		if(0 < iFlag)
		{
			DebugLog.PrintError("ReleaseScene Warning : name = " + szSceneName + " : ReferenceCount = " + iFlag, DebugLog.Category.ALL);
		}
		
		return;
	}
	
	//=========================================================================
	/// <summary>
	/// ロードポーリング(prefabシーン用).
	/// </summary>
	/// <param name='bEnd'>false : ロード中にコードを返す true : 変換完了</param>
	/// <returns>複写判定用コード</returns>
	//-------------------------------------------------------------------------
	public static string pollingLoadScene(bool bEnd)
	{
		// Only the oldest pending scene is handled on each call. Passing false returns its name
		// while it is still loading; passing true finishes it. Null means the queue is empty or a
		// scene was just finished.
		if (g_listLoadingSceneDatas != null && g_listLoadingSceneDatas.Count > 0)
		{
			LoadingSceneParam sParam = g_listLoadingSceneDatas[0];
			// Completing copies the pending entry into a new LoadedSceneParam, keeping its id and
			// reference count, so ids returned earlier stay valid.
			if (bEnd)
			{
				// 読込済に移動
				LoadedSceneParam pParam = new LoadedSceneParam();
				pParam.szSceneName_		= sParam.szSceneName_;
				pParam.szObjName_		= sParam.szObjName_;
				pParam.iReferenceCount_	= sParam.iReferenceCount_;
				pParam.iUniqueId_		= sParam.iUniqueId_;
				pParam.iValue_			= sParam.iValue_;
				if (!string.IsNullOrEmpty(pParam.szObjName_))
				{
					// The root object is found by name at this point, and the UI cameras under it
					// are switched off through setUICameraEnableChild.
					pParam.pRootObj_       = Utility.getGameObject(null, pParam.szObjName_);
                    Utility.setUICameraEnableChild(pParam.pRootObj_, false);
				}
				else
				{
					pParam.pRootObj_	= null;
				}
                // Managed object names stored while the scene was pending are resolved only here.
                if (sParam.szManageObjects_ != null)
                {
                    pParam.pManageObjects_ = new GameObject[sParam.szManageObjects_.Length];
                    for (int i = 0; i < sParam.szManageObjects_.Length; ++i)
                    {
                        pParam.pManageObjects_[i] = Utility.getGameObject(null, sParam.szManageObjects_[i]);
                    }
                }
                else
                {
                    pParam.pManageObjects_ = null;
                }

				// 追加
				g_listLoadedSceneDatas.Add(pParam);
				// 削除
				g_listLoadingSceneDatas.Remove(sParam);
				// requestLoadingOut pairs with the requestLoadingIn calls only once every queued
				// scene has completed.
				if (g_listLoadingSceneDatas.Count == 0)
				{
					GameManager.requestLoadingOut();
				}
			}
			else
			{
				// Returning the name lets the caller tell which scene is still in progress;
				// nothing changes on this path.
				return sParam.szSceneName_;
			}
		}

		return null;
	}


	//=========================================================================
	/// <summary>
	/// ロード要求(リソースに追加して取得)
	/// </summary>
	/// <param name='path'>パス</param>
	/// <param name='type'>データタイプ</param>
	/// <param name='location'>ロケーション</param>
	/// <param name='bResident'>常駐フラグ</param>
	/// <returns>取得識別値</returns>
	//-------------------------------------------------------------------------
	public static uint requestLoad(string path, EResourceDataType type, EResourceLocation location, bool bResident = false)
	{
		// An empty path is only logged; registration still goes ahead.
		if( path == string.Empty)
		{
			Debug.LogError(path);
		}

		// OVER_RIDE is resolved once, at request time. If the binder reports a size of zero or
		// more for path plus extension, the file is served from ASSET_LIST; a negative result
		// falls back to LOCAL.
		if(location == EResourceLocation.OVER_RIDE)
		{
			if( g_binder.GetFileSize(path + GetFileTypeExtension(type)) >=0)
			{
				location = EResourceLocation.ASSET_LIST;
			}
			else
			{
				location = EResourceLocation.LOCAL;
			}
		}
		//リソースデータの追加 or 既存情報の取得
		uint uid = appendFileInfo(path, type, location, bResident);
		// appendFileInfo returns 0 when the path is already registered with a different data type;
		// no reference is added in that case.
		if(uid == 0)
		{
			return 0;
		}

        //UIDでリクエスト
        if (!requestLoad(uid))
        {
            return 0;
        }

        return uid;
	}

	//=========================================================================
	/// <summary>
	/// ロード要求(UIDで取得)
	/// </summary>
	/// <param name='uid'>識別値</param>
	/// <returns>true 成功 : false 失敗</returns>
	//-------------------------------------------------------------------------
	public static bool requestLoad(uint uid)
	{
		// Unknown uids fail; this overload never registers anything.
		LoadObj obj = getLoadObj(uid);
		if(obj == null)
		{
			return false;
		}		
		
        // Only an entry in NOT_OPEN is queued. Entries already queued, loading or open return true
        // without a second queue entry, so repeated requests for one path load it once.
        if (obj.phase != ERequestPhase.NOT_OPEN)
        {
            return true;
        }

		obj.phase = ERequestPhase.REQUEST_LOAD;
		g_RequestList.Add(obj);
		return true;
	}

	//=========================================================================
	/// <summary>
	/// ロード要求(リソースに追加して取得(キャッシュ使用))
	/// </summary>
	/// <param name='path'>パス</param>
	/// <param name='type'>データタイプ</param>
	/// <param name='location'>ロケーション</param>
	/// <param name='bResident'>常駐フラグ</param>
	/// <returns>取得識別値</returns>
	//-------------------------------------------------------------------------
	public static uint requestLoadCache(string path, EResourceDataType type, EResourceLocation location, bool bResident = false)
	{
		// 読み込みリクエスト
		uint uid = requestLoad(path, type, location, bResident);
		// Wraps requestLoad and keeps g_cacheList in least-recently-used order, oldest first and
		// newest last.
		if (uid!=INVALID_UID)
		{
			// キャッシュリストからUIDの要素番号を検索
			int num = (g_cacheList.Count == 0) ? (-1) : g_cacheList.LastIndexOf(uid);
            if (num < 0)
            {
                // キャッシュリストに追加
                g_cacheList.Add(uid);

                // キャッシュ数を越えてるかチェックして、越えてたら古いものから解放
                int releaseNum = g_cacheList.Count - DEFAULT_CACHE_SIZE;
                // A new uid is appended first, and any overflow releases entries from the front.
                // For example, at 513 entries releaseNum is 1, index 0 is released with
                // removeFileInfo true, and RemoveRange drops it. The new uid is then requested a
                // second time, so a fresh cache entry holds two references.
                if (releaseNum > 0)
                {
                    for (int i = 0; i < releaseNum; i++)
                    {
                        // 強制解放
                        release(g_cacheList[i]);
                    }
                    // リストから削除しておく
                    g_cacheList.RemoveRange(0, releaseNum);
                }

                // 強制解放した場合再取得する
                if (requestLoad(path, type, location, bResident)!=uid)
                {
                    // ここに到達するようだと、不具合は解消していない。
                    DebugLog.PrintError("Cache registration error", DebugLog.Category.ALL);
                }
            }
            else if (num != (g_cacheList.Count - 1))
            {
                // リストの末尾へ移動
                g_cacheList.RemoveAt(num);
                // A hit moves the uid to the end, so it becomes the last candidate for eviction.
                g_cacheList.Add(uid);
            }

            // キャッシュロード済カウントアップ
            countDebugCacheLoadedCount();
		}

		return uid;
	}

	//=========================================================================
	/// <summary>
	/// キャッシュの参照解除
	/// </summary>
	/// <returns>なし</returns>
	//-------------------------------------------------------------------------
	public static void clearCache()
	{
		// 要素数直接参照だと、解放したときに減るので注意
		for (int i=0; i<g_cacheList.Count; ++i)
		{
			// 強制解放しない
			release(g_cacheList[i],true);
		}
		// Each cached uid gives up one reference with release(uid, true); entries that reach zero
		// are also removed from both dictionaries.
		g_cacheList.Clear();

        // キャッシュロード済カウントアップ
        countDebugCacheLoadedCount();
	}

	//=========================================================================
	/// <summary>
	/// キャッシュ数を取得
	/// </summary>
	/// <returns>キャッシュ数</returns>
	//-------------------------------------------------------------------------
	public static int getCacheCount()
	{
		return g_cacheList.Count;
	}

	//=========================================================================
	/// <summary>
	/// [デバック用]キャッシュロード済カウントアップ.
	/// </summary>
	/// <returns>なし</returns>
	//-------------------------------------------------------------------------
    private static void countDebugCacheLoadedCount()
    {
        // カウントアップ現状重いので、デバッグの時だけ動作する方法にしておく
        if (Debug.isDebugBuild)
        {
            // Rebuilt from scratch only in debug builds; otherwise the count keeps its last value,
            // 0 from the start. An entry counts only while it holds more than one reference.
            g_debugCacheLoadedCount = 0;
            foreach (uint uid in g_cacheList)
            {
                LoadObj obj = getLoadObj(uid);
                if (obj != null && 1 < obj.refCnt)
                {
                    g_debugCacheLoadedCount++;
                }
            }
        }
    }

	//=========================================================================
	/// <summary>
	/// [デバック用]キャッシュロード済カウント取得.
	/// </summary>
	/// <returns>キャッシュロード済カウント</returns>
	//-------------------------------------------------------------------------
	public static int getDebugCacheLoadedCount()
	{
		return g_debugCacheLoadedCount;
	}

	//=========================================================================
	/// <summary>
	/// フェイズ取得
	/// </summary>
	/// <param name='uid'>識別値</param>
	/// <returns>フェイズ</returns>
	//-------------------------------------------------------------------------
	public static ERequestPhase getRequestPhase(uint uid)
	{
		// Unknown or already unregistered uids report NOT_REGIST rather than failing.
		LoadObj obj = getLoadObj(uid);
		if(obj == null)
		{
			return ERequestPhase.NOT_REGIST;
		}
		return obj.phase;
	}

	//=========================================================================
	/// <summary>
	/// ロードが完了するか調べる
	/// </summary>
	/// <param name='uid'>識別値</param>
	/// <returns>ロード状態</returns>
	//-------------------------------------------------------------------------
	public static bool isLoaded(uint uid)
	{
		// True only in OPEN, so a queued, loading or released entry gives false.
		return getRequestPhase(uid) == ERequestPhase.OPEN ? true : false;
	}

	//=========================================================================
	/// <summary>
	/// バイナリ取得（EResourceDataType.DATAで取得したもの用）
	/// </summary>
	/// <param name='uid'>識別値</param>
	/// <returns>データ</returns>
	//-------------------------------------------------------------------------
	public static byte[] getBinary(uint uid)
	{
		// If loadObject is set it must be a TextAsset; another object type returns null without
		// falling back to binary. binary is used only when loadObject is null.
		LoadObj obj = getLoadObj(uid);
		if(obj == null)
		{
			return null;
		}

		if (obj.loadObject != null)
		{
			TextAsset textAsset = obj.loadObject as TextAsset;
			if (textAsset != null)
			{
				return textAsset.bytes;
			}
		}
		else if (obj.binary != null)
		{
			return obj.binary;
		}
		return null;	
	}
	
	//=========================================================================
	/// <summary>
	/// テキスト取得
	/// </summary>
	/// <param name='uid'>識別値</param>
	/// <returns>テキスト</returns>
	//-------------------------------------------------------------------------
	public static string getText(uint uid)
	{
		// Same choice as getBinary: TEXT entries give the TextAsset text, while binary-backed
		// types such as TEXT_NORMAL are decoded as UTF-8.
		LoadObj obj = getLoadObj(uid);
		if(obj == null)
		{
			return null;
		}

		if (obj.loadObject != null)
		{
			TextAsset textAsset = obj.loadObject as TextAsset;
			if (textAsset != null)
			{
				return textAsset.text;
			}
		}
		else if (obj.binary != null)
		{
			return System.Text.Encoding.UTF8.GetString(obj.binary);
		}
		return null;
	}
	
	//=========================================================================
	/// <summary>
	/// LUA取得
	/// </summary>
	/// <param name='uid'>識別値</param>
	/// <returns>LUA</returns>
	//-------------------------------------------------------------------------
	public static byte[] getLua(uint uid)
	{
		// Reads only binary, which resourceLoadDone fills for LUA entries.
		LoadObj obj = getLoadObj(uid);
		if(obj == null)
		{
			return null;
		}

		if (obj.binary != null)
		{
			return obj.binary;
		}
		return null;
	}
	
	//=========================================================================
	/// <summary>
	/// プレハブ(オリジナル)取得
	/// </summary>
	/// <param name='uid'>識別値</param>
	/// <returns>プレハブ</returns>
	//-------------------------------------------------------------------------
	public static Object getPrefab(uint uid)
	{
		// Returns the shared loaded asset itself, not a copy.
		LoadObj obj = getLoadObj(uid);
		if(obj == null)
		{
			return null;
		}
		
		if(obj.loadObject != null)
		{
			return obj.loadObject;
		}
		return null;
	}

	//=========================================================================
	/// <summary>
	/// プレハブ(インスタンス)取得.
	/// </summary>
	/// <param name='uid'>識別値</param>
    /// <param name='bHide'>非表示フラグ(Hide時はリソースマネージャの管理パレントに投げる)</param>
	/// <returns>プレハブインスタンス</returns>
	//-------------------------------------------------------------------------
	public static GameObject getPrefabInstance(uint uid, bool bHide=false)
	{
		// The first call instantiates the asset and stores the result in instanceObject, and later
		// calls return that same instance. bHide therefore takes effect only on the call that
		// creates it, through DontDestroyOnLoad. releaseData destroys the instance.
		LoadObj obj = getLoadObj(uid);
		if(obj == null)
		{
			return null;
		}
		
		if(obj.loadObject != null)
		{
			if(obj.instanceObject == null)
			{
				obj.instanceObject = GameObject.Instantiate(obj.loadObject) as GameObject;
                if(bHide)
                {
                    GameObject.DontDestroyOnLoad(obj.instanceObject);
                }
			}
			return obj.instanceObject;
		}
		return null;
	}
    //=========================================================================
    /// <summary>
    /// プレハブ(インスタンス)取得(HideParentに投げる)
    /// </summary>
    /// <param name='uid'>識別値</param>
    /// <returns>プレハブインスタンス</returns>
    //-------------------------------------------------------------------------
    public static GameObject getPrefabHideInstance(uint uid)
    {
        // Same as getPrefabInstance with bHide true, with the same single-instance rule.
        return getPrefabInstance(uid, true);
    }

    //=========================================================================
    /// <summary>
    /// 取得テクスチャ情報から UITexture を設定
    /// </summary>
    /// <param name='uid'>識別値</param>
    /// <param name='texObject'>UITextureメンバーをもったオブジェクト</param>
    /// <returns>成否</returns>
    //-------------------------------------------------------------------------
    public static bool getTexture(uint uid, GameObject texObject)
	{		
		// Each call makes a fresh copy of the texture through getTextureInstantiate.
		Texture tex = getTextureInstantiate(uid);
        
		if (tex)
		{
            UITexture ut = texObject.GetComponent<UITexture>();
			if(ut)
			{
				// The UITexture material is copied before the texture is set, so other users of
				// the original material are unaffected.
				ut.material = new Material( ut.material);
				ut.material.mainTexture = tex;
				return true;
			}
		}
		return false;
	}

	//=========================================================================
	/// <summary>
	/// 取得テクスチャ情報を取得
	/// </summary>
	/// <param name='uid'>識別値</param>
	/// <returns>テクスチャ</returns>
	//-------------------------------------------------------------------------
	public static Texture getTextureInstantiate(uint uid)
	{		
		// Instantiate gives a new copy on every call, separate from the shared asset; a loaded
		// object that is not a Texture2D gives null.
		LoadObj obj = getLoadObj(uid);
		if(obj == null)
		{
			return null;
		}
		if( obj.loadObject)
		{
			return GameObject.Instantiate(obj.loadObject) as Texture2D;
		}
		return null;
	}

	//=========================================================================
	/// <summary>
	/// 取得テクスチャ情報を取得
	/// </summary>
	/// <param name='uid'>識別値</param>
	/// <returns>テクスチャ</returns>
	//-------------------------------------------------------------------------
	public static Texture getTexture(uint uid)
	{		
		// Returns the shared texture without copying it.
		LoadObj obj = getLoadObj(uid);
		if(obj == null)
		{
			return null;
		}
		if( obj.loadObject)
		{
			return obj.loadObject as Texture2D;
		}
		return null;
	}	
	
	//=========================================================================
	/// <summary>
	/// AnimationClip取得
	/// </summary>
	/// <param name='uid'>識別値</param>
	/// <returns>AnimationClip</returns>
	//-------------------------------------------------------------------------
	public static AnimationClip getAnimationClip(uint uid)
	{
		// Returns null when the entry holds an object of another type, because of the as-cast.
		LoadObj obj = getLoadObj(uid);
		if(obj == null)
		{
			return null;
		}
		if (obj.loadObject != null)
		{
			return obj.loadObject as AnimationClip;
		}
		return null;
	}
	
	//=========================================================================
	/// <summary>
	/// AudioClip取得
	/// </summary>
	/// <param name='uid'>識別値</param>
	/// <returns>AudioClip</returns>
	//-------------------------------------------------------------------------
	public static AudioClip getAudioClip(uint uid)
	{
		LoadObj obj = getLoadObj(uid);
		if(obj == null)
		{
			return null;
		}
		if (obj.loadObject != null)
		{
			return obj.loadObject as AudioClip;
		}
		return null;
	}

	//=========================================================================
	/// <summary>
	/// バインド番号取得
	/// </summary>
	/// <param name='uid'>識別値</param>
	/// <returns>バインド番号</returns>
	//-------------------------------------------------------------------------
	public static uint getBindId(uint uid)
	{
		// uint.MaxValue means an unknown uid, and also an entry not yet bound, because
		// createLoadObj starts bindId at that value.
		LoadObj obj = getLoadObj(uid);
		if(obj == null)
		{
			return uint.MaxValue;
		}
		return obj.bindId;
	}
	
	//=========================================================================
	/// <summary>
	/// バインド優先度を設定
	/// </summary>
	/// <param name='bindId'>バインド番号</param>
	/// <param name='priority'>バインド優先度(値が大きいほど優先される): 負数も可</param>
	/// <returns>なし</returns>
	//-------------------------------------------------------------------------
	public static void setBindPriority(uint bindId, int priority)
	{
		// uint.MaxValue is skipped, so getBindId's "none" result can be passed in directly.
		if( bindId != uint.MaxValue)
		{
			CriFsBinder.SetPriority(bindId, priority);
		}
	}
	
	//=========================================================================
	/// <summary>
	/// ファイルパス情報追加
	/// </summary>
	/// <param name='path'>パス</param>
	/// <param name='type'>データタイプ</param>
	/// <param name='location'>ロケーション</param>
	/// <param name='bResident'>常駐フラグ</param>
	/// <returns>取得識別値</returns>
	//-------------------------------------------------------------------------
	private static uint appendFileInfo(string path, EResourceDataType type, EResourceLocation location, bool bResident)
	{
        // Registering a path that already exists adds a reference instead of a second entry. For
        // example, three requests for one path with the same type give one uid with refCnt 3.
        LoadObj obj = getLoadObj(path);
        if (obj != null)
        {
            //データタイプが違う場合はNGとして扱う
            if (type != obj.fileInfo.type)
            {
                return 0;
            }
            obj.refCnt++;
        }
        else
        {
            //UIDを作成して登録する
            obj = createLoadObj(path, type, location, bResident);
            // Both dictionaries must hold the same object, since lookups by path and by uid have
            // to agree.
            g_LoadObjList[obj.fileInfo.path] = obj;
            g_LoadObjUidList[obj.fileInfo.uid] = obj;
        }
		return obj.fileInfo.uid;
	}

	//=========================================================================
	/// <summary>
	/// ファイルパス情報削除
	/// </summary>
	/// <param name='uid'>識別値</param>
	/// <returns>終了状態</returns>
	//-------------------------------------------------------------------------
	public static bool removeFileInfo(uint uid)
	{
		// An unknown uid counts as already removed. Only a NOT_OPEN entry is unregistered, and its
		// refCnt is not checked.
		LoadObj obj = getLoadObj(uid);
		if(obj == null)
		{
			return true;
		}

		if(obj.phase == ERequestPhase.NOT_OPEN)
		{
			g_LoadObjList.Remove(obj.fileInfo.path);
			g_LoadObjUidList.Remove(obj.fileInfo.uid);
			return true;
		}
		return false;//ロード中及び、ロード後の場合は無理
	}

	//=========================================================================
	/// <summary>
	/// パスからUIDの取得
	/// </summary>
	/// <param name='path'>パス</param>
	//-------------------------------------------------------------------------
	public static uint getUid(string path)
	{
		// 0 when the path is not registered.
		FileInfo fileInfo = getFileInfo(path);

		if(fileInfo == null)
		{
			return 0;
		}
		return fileInfo.uid;
	}

	//=========================================================================
	/// <summary>
	/// FileInfo 取得
	/// </summary>
	/// <param name='uid'>識別値</param>
	/// <returns>FileInfo</returns>
	//-------------------------------------------------------------------------
	public static FileInfo getFileInfo(uint uid)
	{
		LoadObj obj = getLoadObj(uid);
		if(obj == null)
		{
			return null;
		}
		return obj.fileInfo;
	}

	//=========================================================================
	/// <summary>
	/// FileInfo 取得
	/// </summary>
	/// <param name='path'>パス</param>
	/// <returns>FileInfo</returns>
	//-------------------------------------------------------------------------
	public static FileInfo getFileInfo(string path)
	{
		LoadObj obj = getLoadObj(path);
		if(obj == null)
		{
			return null;
		}
		return obj.fileInfo;
	}

	//=========================================================================
	/// <summary>
	/// オブジェクト取得
	/// </summary>
	/// <param name='uid'>識別値</param>
	/// <returns>オブジェクト</returns>
	//-------------------------------------------------------------------------
	private static LoadObj getLoadObj(uint uid)
	{
		// Relies on initializeLoadScene having created the dictionary.
		LoadObj obj = null;
		if(g_LoadObjUidList.TryGetValue( uid , out obj))
		{
			return obj;
		}
		return null;
	}

	//=========================================================================
	/// <summary>
	/// オブジェクト取得
	/// </summary>
	/// <param name='path'>パス</param>
	/// <returns>オブジェクト</returns>
	//-------------------------------------------------------------------------
	private static LoadObj getLoadObj(string path)
	{
		LoadObj obj = null;
		if(g_LoadObjList.TryGetValue( path , out obj))
		{
			return obj;
		}
		return null;
	}

	//=========================================================================
	/// <summary>
	/// オブジェクト生成
	/// </summary>
	/// <param name='path'>パス</param>
	/// <param name='type'>データタイプ</param>
	/// <param name='location'>データ場所</param>
	/// <param name='bResident'>常駐フラグ</param>
	/// <returns>オブジェクト</returns>
	//-------------------------------------------------------------------------
	private static LoadObj createLoadObj(string path, EResourceDataType type, EResourceLocation location, bool bResident)
	{
		//UID管理
		g_iUniqueId++;
		// The counter is shared with scene ids, so resource uids and scene ids do not collide
		// until the counter wraps; 0 is skipped.
		if(g_iUniqueId == 0)
		{
			g_iUniqueId++;
		}

		//FileInfo登録
		FileInfo info = new FileInfo();
		info.uid		= g_iUniqueId;
		info.path		= path;
		info.type		= type;
		info.location	= location;
		info.bResident	= bResident;
		
		//管理obj作成
		LoadObj obj			= new LoadObj();
		obj.fileInfo		= info;
		obj.phase			= ERequestPhase.NOT_OPEN;
		obj.binary			= null;
		// Starts as uint.MaxValue, which getBindId and setBindPriority treat as "not bound".
		obj.bindId			= uint.MaxValue;
		obj.bKillReq		= false;
		obj.loadObject		= null;
		obj.bAssetBundle	= false;
		obj.instanceObject	= null;
		
		//参照カウンタ初期化
		obj.refCnt = 1;

		return obj;
	}

	//=========================================================================
	/// <summary>
	/// ロード管理処理
	/// </summary>
	/// <returns>ロード管理処理リクエスト</returns>
	//-------------------------------------------------------------------------
	private static ResourceLoadWork resourceLoadStart()
	{
		// Entries cancelled by release while queued are dropped from the front here, without
		// loading.
		while(g_RequestList.Count > 0 && g_RequestList[0].bKillReq)
		{
			g_RequestList.RemoveAt(0);
		}

		// Nothing starts when the queue is empty or when g_numberOfLoaders jobs are already in
		// flight; the request stays queued for a later call.
		if(g_RequestList.Count <= 0)
		{
			return null;
		}

		//ロード数最大数以内か?
		if(g_ResourceLoadWorkList.Count >= g_numberOfLoaders)
		{
			//専用ワーカー満杯
			if(Debug.isDebugBuild){ Debug.LogWarning("resourceLoadStart:over_loader_req" );}
			return null;
		}

		// ロード開始
		ResourceLoadWork work = new ResourceLoadWork();
		// The entry is taken off the queue before its path is checked.
		work.obj = g_RequestList[0];
		g_RequestList.RemoveAt(0);
		work.reqWork = new FileLoadWork();
		work.reqWork.binder = g_binder;

		LoadObj obj = work.obj;

		//ロード準備
		obj.phase = ERequestPhase.LOADING;

		//拡張子付きのロケーションを取得
		
		string locationPath = null;
		// Every load started here passes false for this flag.
		bool bUseCrc = false;
        // LOCAL uses the path unchanged, and ASSET_LIST adds the extension for the type. Any other
        // location leaves locationPath null.
        switch (obj.fileInfo.location)
        {
		case EResourceLocation.LOCAL:		locationPath = obj.fileInfo.path;	break;
		case EResourceLocation.ASSET_LIST:
                string ext = FileLoadWork.GetFileTypeExtension(obj.fileInfo.type);
				locationPath = obj.fileInfo.path + ext;
            break;
		}


		// The entry has already left the queue and stays in LOADING, and only g_errorLoadCount
		// records the failure.
		if(locationPath == null)
		{
			//パスが不正
			DebugLog.CrittercismLeaveBreadcrumb("createLoadObj Load Error ("+ obj.fileInfo.path+")" + obj.fileInfo.location);
			g_errorLoadCount ++;
			return null;
		}
		//ロードのスレッド開始


		//名前空間で分岐

		switch (obj.fileInfo.type)
		{
		// The loader call depends on type and location. ASSET_LIST assets use LoadAssetBundle,
		// text and Lua from ASSET_LIST use LoadFile, and local files use LoadLocalFile with the
		// matching Unity type. CPK and DIRECTORY bind through the binder instead of loading.
		case EResourceDataType.ASSET_BUNDLE:
			work.reqWork.LoadAssetBundle(locationPath, bUseCrc);
			break;
		case EResourceDataType.PREFAB:
				switch (obj.fileInfo.location)
				{
				case EResourceLocation.ASSET_LIST:	work.reqWork.LoadAssetBundle( locationPath, bUseCrc);break;
				default:							work.reqWork.LoadLocalFile( locationPath, typeof(GameObject));break;
				}
			break;
		case EResourceDataType.LUA:
				switch (obj.fileInfo.location)
				{
				case EResourceLocation.ASSET_LIST:	work.reqWork.LoadFile( locationPath, bUseCrc);break;
				default: 							work.reqWork.LoadLocalFile( locationPath, typeof(TextAsset));break;
				}
			break;
		case EResourceDataType.TEXTURE:
				switch (obj.fileInfo.location)
				{
				case EResourceLocation.ASSET_LIST:	work.reqWork.LoadAssetBundle( locationPath, bUseCrc);break;
				default: 							work.reqWork.LoadLocalFile( locationPath, typeof(Texture2D));break;
				}
			break;
		case EResourceDataType.TEXT:
		case EResourceDataType.TEXT_NORMAL:
				switch (obj.fileInfo.location)
				{
				case EResourceLocation.ASSET_LIST:	work.reqWork.LoadFile( locationPath, bUseCrc);break;
				default:							work.reqWork.LoadLocalFile( locationPath, typeof(TextAsset));break;
				}
			break;
		case EResourceDataType.ANIMATION_CLIP:
				switch (obj.fileInfo.location)
				{
				case EResourceLocation.ASSET_LIST:	work.reqWork.LoadAssetBundle( locationPath, bUseCrc);break;
				default:							work.reqWork.LoadLocalFile( locationPath, typeof(AnimationClip));break;
				}
			break;
		case EResourceDataType.SOUND:
				switch (obj.fileInfo.location)
				{
				case EResourceLocation.ASSET_LIST:	work.reqWork.LoadAssetBundle( locationPath, bUseCrc);break;
				default:							work.reqWork.LoadLocalFile( locationPath, typeof(AudioClip));break;
				}
			break;
		case EResourceDataType.CPK:
			work.reqWork.BindCpk( locationPath);
			break;
		case EResourceDataType.DIRECTORY:
			work.reqWork.BindDirectory( locationPath);
			break;
		// BINARY always uses LoadCacheFile, and both WEBVIEW types always load locally as
		// TextAsset, whatever the location.
		case EResourceDataType.BINARY:
			work.reqWork.LoadCacheFile( locationPath, bUseCrc);
			break;
		case EResourceDataType.WEBVIEW_BINARY:
		case EResourceDataType.WEBVIEW_TEXT:
			work.reqWork.LoadLocalFile( locationPath, typeof(TextAsset));
			break;
		}

		// In debug builds the request is logged.
		if (Debug.isDebugBuild)
		{
			Debug.Log(obj.fileInfo.path + " Load Request");
		}
		return work;
	}

	//=========================================================================
	/// <summary>
	/// ロード完了処理
	/// </summary>
	/// <returns>false ロードエラー</returns>
	//-------------------------------------------------------------------------
	private static bool resourceLoadDone(ResourceLoadWork work)
	{
		// Takes the result out of the finished FileLoadWork and stores it by type: TEXT, prefabs,
		// textures, clips and sounds go to loadObject; LUA, TEXT_NORMAL, BINARY and WEBVIEW go to
		// binary; CPK and DIRECTORY keep only a bind id.
		LoadObj obj = work.obj;
		obj.bAssetBundle = work.reqWork.IsAssetBundle();

		//バインド
		bool bCpkFlag = false;

		switch (obj.fileInfo.type)
		{
		case EResourceDataType.ASSET_BUNDLE:	obj.loadObject	=  work.reqWork.GetLoadObject();break;
		case EResourceDataType.PREFAB:			obj.loadObject	=  work.reqWork.GetLoadObject();break;
		case EResourceDataType.LUA:				obj.binary		=  work.reqWork.GetLoadBytes();break;
		case EResourceDataType.TEXTURE:			obj.loadObject	=  work.reqWork.GetLoadObject();break;
		case EResourceDataType.TEXT:			obj.loadObject	=  work.reqWork.GetLoadObject();break;
		case EResourceDataType.TEXT_NORMAL:		obj.binary		=  work.reqWork.GetLoadBytes();break;
		case EResourceDataType.ANIMATION_CLIP:	obj.loadObject	=  work.reqWork.GetLoadObject();break;
		case EResourceDataType.SOUND:			obj.loadObject	=  work.reqWork.GetLoadObject();break;
		case EResourceDataType.CPK:
		case EResourceDataType.DIRECTORY:
			obj.bindId	= work.reqWork.GetBindId();
			bCpkFlag = true;
			break;
		case EResourceDataType.BINARY:			obj.binary		=  work.reqWork.GetLoadBytes();break;
		case EResourceDataType.WEBVIEW_TEXT: obj.binary = work.reqWork.GetLoadBytes(); break;
		case EResourceDataType.WEBVIEW_BINARY: obj.binary = work.reqWork.GetLoadBytes(); break;
		}

		//取得したデータを吐く
		if( bCpkFlag || obj.binary != null || obj.loadObject != null)
		{
			// Any stored result, or a bind, counts as success and marks the entry OPEN.
			obj.phase = ERequestPhase.OPEN;
			// A release during loading only set bKillReq, so the fresh data is freed at once and
			// the entry goes into neither resource list. Because it was just set OPEN, releaseData
			// runs and the phase returns to NOT_OPEN.
			if( obj.bKillReq)
			{
				//キャンセルリクエストがあるので取得データを解放する
				release(obj,false);
			}else{
				//キャンセルされなかった場合は管理する
				if(obj.fileInfo.bResident)
				{
					// Open entries go into one of the two lists, chosen by bResident;
					// release(uint) later removes them from the same list.
					g_ResidentResourceList.Add(obj);	
				}else{
					g_ResourceList.Add(obj);	
				}
				if (Debug.isDebugBuild)
				{
					Debug.Log(obj.fileInfo.path + " Load Done");
				}
			}
			//FileLoadWorkの解放
			work.reqWork.Dispose();
		}else{
			//エラー
			DebugLog.CrittercismLeaveBreadcrumb("resourceLoadDone Couldn't Load Resource " + obj.fileInfo.path + ":" + work.reqWork.error);
			// The job is disposed on failure too. The false result makes checkLoadWorkEnd put the
			// entry back on the queue.
			work.reqWork.Dispose();
			return false;
		}

		return true;
	}

	//=========================================================================
	/// <summary>
	/// assetListからロードエラーのcpkを探します.
	/// データ更新後のゲーム起動で発生する、データ欠けが前提.
	/// </summary>
	/// <returns>なし</returns>
	//-------------------------------------------------------------------------
	public static IEnumerator deleteCpkFromErrorFile(string filePath)
	{
		// Coroutine, so it runs only when iterated. It checks the asset list of each BINDER
		// resource for filePath and deletes that binder's version file and cached package when the
		// path is found or the list cannot be read. It ends by logging a handled exception for
		// filePath.
		if(!string.IsNullOrEmpty(filePath))
		{
			int binderNum = ResourcePath.GetNumResources(EResourceID.BINDER);
			for( int i=0; i < binderNum; i++)
			{
				SResourceData data = ResourcePath.Get(EResourceID.BINDER,(uint)i);

				AssetList list = new AssetList();
				// The list file is named after the binder path without its extension, under list
				// in the data folder.
				list.Load(FileLoadWork.GetDataFolder() + "/list/" + Path.GetFileNameWithoutExtension(data.path) + ".txt",0);
				while(!list.isDone)
				{
					yield return null;
				}
				if(string.IsNullOrEmpty(list.error))
				{
					// SetUp is stepped one frame at a time, so a long list does not block a single
					// frame.
					IEnumerator itr = list.SetUp(0L);
					while(itr.MoveNext()) 
					{
						yield return null;
					}

					// Only binders whose list contains the failing path are deleted; the others
					// are left alone.
					if(list.isData(filePath))
					{
						deleteVersionFile(data.path);
						DebugLog.CrittercismLeaveBreadcrumb("deleteVersionFile : " + data.path);
					}
				}else{
					//中身不正　削除　
					deleteVersionFile(data.path);
					DebugLog.CrittercismLeaveBreadcrumb("delete error AssetList: " + data.path);
					DebugLog.CrittercismLeaveBreadcrumb("AssetList error : " + list.error);
				}

			}
			// Logged once, after every binder has been checked.
			DebugLog.CrittercismLogHandledException(new System.Exception("DataLoadError : " + filePath));
		}
	}

	//=========================================================================
	/// <summary>
	/// ロードエラーのファイルを削除.
	/// データ更新後のゲーム起動で発生する、データ欠けが前提.
	/// </summary>
	/// <returns>なし</returns>
	//-------------------------------------------------------------------------
	private static void deleteVersionFile(string filePath)
	{

		// Deletes the version file and the cached package for one binder path. Each deletion has
		// its own try block, so a failure on the first still lets the second run. A missing file
		// is only logged.
		if(!string.IsNullOrEmpty(filePath))
		{
			//バージョンファイル削除
			string getFileName = Path.GetDirectoryName(filePath);
			// For example, the path a/b.cpk gives the cache folder followed by /a/b.v.
			string versionFilePath = FileLoadWork.GetCacheFolder() + "/" + getFileName + "/" + Path.GetFileNameWithoutExtension(filePath);
			versionFilePath += ".v";
			DebugLog.CrittercismLeaveBreadcrumb("version file name : " + versionFilePath);
			try
			{
				if(File.Exists(versionFilePath))
				{
					File.Delete(versionFilePath);
				}
				else
				{
					DebugLog.CrittercismLeaveBreadcrumb("version file is none : " + versionFilePath);
				}
			}
			catch(System.Exception ex)
			{
				DebugLog.CrittercismLeaveBreadcrumb(ex.Message);
			}
			
			//cpkのファイルを削除
			try
			{
				// The package location comes from GetCachePath, which is also where bindAllCpk
				// binds from.
				string cacheFilePath = FileLoadWork.GetCachePath(filePath);
				if(File.Exists(cacheFilePath))
				{
					File.Delete(cacheFilePath);
				}
				else
				{
					DebugLog.CrittercismLeaveBreadcrumb("cpk is none : " + cacheFilePath);
				}
			}
			catch(System.Exception ex)
			{
				DebugLog.CrittercismLeaveBreadcrumb(ex.Message);
			}

		}
	}

	//=========================================================================
	/// <summary>
	/// ロード管理開放条件
	/// </summary>
	/// <param name='work'>各ロードのリクエスト</param>
	/// <returns>true　解放 : false　保留</returns>
	//-------------------------------------------------------------------------
	private static bool deleteResourceLoadWork(ResourceLoadWork work)
	{
		// Predicate for RemoveAll in checkLoadWorkEnd.
		return work.end;
	}

	//=========================================================================
	/// <summary>
	/// ロード管理処理を開始してワークリストに登録
	/// </summary>
	/// <returns>true : 登録あり false : 登録なし</returns>
	//-------------------------------------------------------------------------
	public static bool createLoadWork()
	{
		// Starts at most one queued request per call, subject to the loader limit in
		// resourceLoadStart. Repeated calls are needed to fill every free slot.
		ResourceLoadWork work = resourceLoadStart();
		if (work != null)
		{
			g_ResourceLoadWorkList.Add(work);
			return true;
		}
		return false;
	}

	//=========================================================================
	/// <summary>
	/// ロード管理の終了を確認、あれば取得リストに追加。
	/// </summary>
	/// <param name='bLoadError'>false エラーなし true エラー有り</param>
	/// <returns>true : ロード終了有り : false : ロード終了まだ</returns>
	//-------------------------------------------------------------------------
	public static bool checkLoadWorkEnd(ref bool bLoadError, ref string errorFilePath)
	{
		// Collects every finished job. Both the error paths and the success path set work.end, and
		// RemoveAll after the loop removes those jobs. The ref flags only ever become true here,
		// so the caller must reset them between calls.
		bool bEnd = false;
		foreach(ResourceLoadWork work in g_ResourceLoadWorkList)
		{
			if(work.reqWork.isDone)
			{
				bEnd=true;
				// A job that finished with an error goes back on the queue still in LOADING. Its
				// errorFilePath is the last one seen in this pass.
				if(work.reqWork.error != null)
				{
					//完了してエラーが吐かれた
					DebugLog.CrittercismLeaveBreadcrumb("checkLoadWorkEnd Load Error : " + work.reqWork.error + "(" + work.obj.fileInfo.path + ")");
					errorFilePath = work.obj.fileInfo.path;
					g_RequestList.Add(work.obj);
					work.reqWork.Dispose();
					bLoadError = true;
				}else
				{
					//リソース追加
					if(!resourceLoadDone(work))
					{
						// A job that finished but gave no data is also queued again;
						// resourceLoadDone has already disposed it.
						errorFilePath = work.obj.fileInfo.path;
						g_RequestList.Add(work.obj);
						bLoadError = true;
					}
				}
				// The job leaves the work list after the loop, whatever the outcome.
				work.end=true;
			}
		}
		// Removing after the foreach avoids changing the list while it is being enumerated.
		g_ResourceLoadWorkList.RemoveAll(deleteResourceLoadWork);
		return bEnd;
	}

	//=========================================================================
	/// <summary>
	/// ロードエラー時のリトライカウンターをリセット
	/// </summary>
	//-------------------------------------------------------------------------
	public static void resetErrorLoadCount()
	{
		// Also clears any counts added by resourceLoadStart for bad locations.
		g_errorLoadCount = 0;
	}

	//=========================================================================
	/// <summary>
	/// ロードエラー時のリトライカウンターをインクリメント
	/// </summary>
	/// <returns>リトライを止める場合true</returns>
	//-------------------------------------------------------------------------
	public static bool increaseErrorLoadCount()
	{
		// For example, after a reset, calls one to five return false and the sixth returns true,
		// because the check is strictly greater than 5.
		g_errorLoadCount ++;

		if( g_errorLoadCount > ERROR_LOAD_RETRY_COUNT)
		{
			return true;
		}

		return false;
	}

	//=========================================================================
	/// <summary>
	/// ロードリクエストリストをすべて削除
	/// </summary>
	//-------------------------------------------------------------------------
	public static void clearRequestList()
	{
		// Cleared entries keep their REQUEST_LOAD or LOADING phase, so requestLoad(uid) will not
		// queue them again.
		g_RequestList.Clear ();
	}

	//=========================================================================
	/// <summary>
	/// ダウンロードリクエスト
	/// </summary>
	//-------------------------------------------------------------------------
	public static void requestDownLoad()
	{
		// Resets the total and the file count, then appends one entry per update resource without
		// clearing entries already in g_DownLoadList.
		g_lDownLoadByte = 0;
		g_iDownLoadFileCount = 0;

		List<SResourceData> updateList = ResourcePath.updateList;
		if(updateList == null)
		{
			return;
		}

		foreach (SResourceData resource in updateList)
		{
			SDownLoadObj downLoadObj = new SDownLoadObj();

			switch (resource.type)
			{
			case EResourceDataType.ASSET_BUNDLE:
			case EResourceDataType.PREFAB:
			case EResourceDataType.LUA:
			case EResourceDataType.TEXTURE:
			case EResourceDataType.TEXT:
			case EResourceDataType.ANIMATION_CLIP:
			case EResourceDataType.SOUND:
				string resourceAssetBundlePath = resource.path + GetFileTypeExtension(resource.type);
				// The URL is the asset bundle base, a slash, the path with its extension, and a c
				// query parameter from UnityEngine.Random.value. That parameter differs on each
				// call, and the file is saved under the matching cache path.
				downLoadObj.downLoadPath 	= FileLoadWork.GetAssetBundleURL() + "/" + resourceAssetBundlePath + "?c=" + UnityEngine.Random.value;
				downLoadObj.savePath 		= FileLoadWork.GetCachePath(resourceAssetBundlePath);
				downLoadObj.checkId 		= resource.checkId;
				downLoadObj.fileSize 		= resource.fileSize;
				downLoadObj.bAssetBundle 	= true;

				g_DownLoadList.Add(downLoadObj);
				break;
				
			// Other types get the extension from GetFileTypeExtension, which is empty for them, so
			// the path is used as is; such entries are flagged as not being asset bundles.
			default:
				string resourcePath 		= resource.path + GetFileTypeExtension(resource.type) ;
				downLoadObj.downLoadPath 	= FileLoadWork.GetAssetBundleURL() + "/" + resourcePath + "?c=" + UnityEngine.Random.value;
				downLoadObj.savePath 		= FileLoadWork.GetCachePath(resourcePath);
				downLoadObj.checkId 		= resource.checkId;
				downLoadObj.fileSize 		= resource.fileSize;
				downLoadObj.bAssetBundle 	= false;

				g_DownLoadList.Add(downLoadObj);
				break;
			}
		}
	}

	//=========================================================================
	/// <summary>
	/// 名前空間で分岐してファイル拡張子取得
	/// </summary> 
	//-------------------------------------------------------------------------
	public static string GetFileTypeExtension( EResourceDataType type )
	{
			// Types not listed, such as CPK, BINARY or the WEBVIEW types, get an empty extension.
			string ext = string.Empty;
			switch(type)
			{
				case EResourceDataType.ASSET_BUNDLE:	ext = ".assetbundle";	break;
				case EResourceDataType.PREFAB:			ext = ".assetbundle";	break;
				case EResourceDataType.LUA:				ext = ".bytes";			break;
				case EResourceDataType.TEXTURE:			ext = ".assetbundle";	break;
				case EResourceDataType.TEXT:			ext = ".assetbundle";	break;
				case EResourceDataType.ANIMATION_CLIP:	ext = ".assetbundle";	break;
				case EResourceDataType.SOUND:			ext = ".assetbundle";	break;
			}
			return ext;
	}

	//=========================================================================
	/// <summary>
	/// 要求中が存在するか
	/// </summary>
	/// <returns>true : 存在する false : 存在しない</returns>
	//-------------------------------------------------------------------------
	public static bool RequestExist()
	{
		// ロードエラー中なら取得中とする
		if (g_bErrorLoad) 
        {
			// Unlike isLoading, this ignores the scene queue; a pending load error counts as a
			// request in progress.
			return true;
		}

		// ロード要求存在チェック
		if (g_RequestList.Count > 0) 
        {
			return true;
		}

		// ロードワークが存在チェック
		if (g_ResourceLoadWorkList.Count > 0) 
        {
			return true;
		}

		// 何もなし
		return false;
	}

	//=========================================================================
	/// <summary>
	/// エラー中以外での要求中が存在するか
	/// </summary>
	/// <returns>true : 存在する false : 存在しない</returns>
	//-------------------------------------------------------------------------
	public static bool RequestExistNoError()
	{
		// ロード要求存在チェック
		if(g_RequestList.Count > 0)
		{
			// Same as RequestExist without the load error flag.
			return true;
		}
		
		// ロードワークが存在チェック
		if( g_ResourceLoadWorkList.Count > 0)
		{
			return true;
		}
		
		// 何もなし
		return false;
	}
	
	//=========================================================================
	/// <summary>
	/// ダウンロード要求中が存在するか
	/// </summary>
	/// <returns>true : 存在する false : 存在しない</returns>
	//-------------------------------------------------------------------------
	public static bool DownLoadRequestExist()
	{
		//ダウンロード要求を検索
		if(g_DownLoadList.Count > 0)
		{
			// The download error flags keep this true even when the list is empty, until they are
			// cleared.
			return true;
		}
	
		//ダウンロードエラー中
		if(g_bErrorDownload)
		{
			return true;
		}

		//ダウンロード書き込みエラー中
		if(g_bErrorDownloadWrite)
		{
			return true;
		}
		//何もなし
		return false;
	}

	//=========================================================================
	/// <summary>
	/// ダウンロードリクエスト数取得
	/// </summary>
	//-------------------------------------------------------------------------
	public static int GetNumDownLoadRequest()
	{
		return g_DownLoadList.Count;
	}

	//=========================================================================
	/// <summary>
	/// ダウンロードリクエスト総バイト数取得
	/// </summary>
	//-------------------------------------------------------------------------
	public static long GetDownLoadRequestByte()
	{
		// Sums the sizes declared in each entry, not bytes actually fetched.
		long lSize = 0 ;

		foreach (SDownLoadObj obj in g_DownLoadList)
		{
			lSize += obj.fileSize;
		}
		return lSize;
	}

	//=========================================================================
	/// <summary>
	/// ダウンロードリトライリクエスト数取得
	/// </summary>
	//-------------------------------------------------------------------------
	public static int GetNumRetryDownLoadRequest()
	{
		return g_DownLoadRetryList.Count;
	}

	//=========================================================================
	/// <summary>
	/// ダウンロードリトライリクエスト総バイト数取得
	/// </summary>
	//-------------------------------------------------------------------------
	public static long GetRetryDownLoadRequestByte()
	{
		long lSize = 0 ;
		
		foreach (SDownLoadObj obj in g_DownLoadRetryList)
		{
			lSize += obj.fileSize;
		}
		return lSize;
	}

	//=========================================================================
	/// <summary>
	/// ダウンロード総バイト数取得
	/// </summary>
	//-------------------------------------------------------------------------
	public static long GetDownLoadByte()
	{
		return g_lDownLoadByte;
	}

	//=========================================================================
	/// <summary>
	/// 現在ダウンロードしているデータサイズを取得
	/// </summary>
	//-------------------------------------------------------------------------
	public static long GetNowDownLoadByte()
	{
		return g_lNowDownLoadByte;
	}

	//=========================================================================
	/// <summary>
	/// ダウンロードリストを取得
	/// </summary>
	//-------------------------------------------------------------------------
	public static List<SDownLoadObj> GetDownLoadList()
	{
		return g_DownLoadList;
	}

	//=========================================================================
	/// <summary>
	/// ダウンロードリスト数を取得
	/// </summary>
	//-------------------------------------------------------------------------
	public static int GetDownLoadListCount()
	{
		return g_DownLoadList.Count;
	}

	//=========================================================================
	/// <summary>
	/// ダウンロードリストに追加
	/// </summary>
	//-------------------------------------------------------------------------
	public static void AddDownLoadList(SDownLoadObj obj)
	{
		// An entry whose downLoadPath is already listed is ignored. URLs built by requestDownLoad
		// carry a random query value, so they rarely match one another.
		foreach (SDownLoadObj addList in g_DownLoadList)
		{
			if (addList.downLoadPath == obj.downLoadPath)
			{
				return;
			}
		}
		  
		g_DownLoadList.Add(obj);
	}

	//=========================================================================
	/// <summary>
	/// ダウンロードリストをクリア
	/// </summary>
	//-------------------------------------------------------------------------
	public static void ClearDownLoadList()
	{
		g_DownLoadList.Clear();
	}

	//=========================================================================
	/// <summary>
	/// ダウンロードリトライリストを取得
	/// </summary>
	//-------------------------------------------------------------------------
	public static List<SDownLoadObj> GetDownLoadRetryList()
	{
		return g_DownLoadRetryList;
	}

	//=========================================================================
	/// <summary>
	/// ダウンロードリトライリスト数を取得
	/// </summary>
	//-------------------------------------------------------------------------
	public static int GetDownLoadRetryListCount()
	{
		return g_DownLoadRetryList.Count;
	}

	//=========================================================================
	/// <summary>
	/// ダウンロードリトライリストに追加
	/// </summary>
	//-------------------------------------------------------------------------
	public static void AddDownLoadRetryList(SDownLoadObj obj)
	{
		// No duplicate check, unlike AddDownLoadList.
		g_DownLoadRetryList.Add(obj);
	}

	//=========================================================================
	/// <summary>
	/// ダウンロードリトライリストをクリア
	/// </summary>
	//-------------------------------------------------------------------------
	public static void ClearDownRetryLoadList()
	{
		g_DownLoadRetryList.Clear();
	}

	//=========================================================================
	/// <summary>
	/// ダウンロードしたファイル数を取得
	/// </summary>
	//-------------------------------------------------------------------------
	public static int GetDownLoadFileCount()
	{
		return g_iDownLoadFileCount;
	}

	//=========================================================================
	/// <summary>
	/// ダウンロードしたファイル数をインクリメント
	/// </summary>
	//-------------------------------------------------------------------------
	public static void AddDownLoadFileCount()
	{
		g_iDownLoadFileCount++;
	}

	//=========================================================================
	/// <summary>
	/// ダウンロードしたファイル数をクリア
	/// </summary>
	//-------------------------------------------------------------------------
	public static void ClearDownLoadFileCount()
	{
		g_iDownLoadFileCount = 0;
	}
	
	//=========================================================================
	/// <summary>
	/// ダウンロードに必要なデータサイズを計算して単位合わせの為、
	/// 整数値MByteに直し、ダウンロード容量の余裕を取っておく
	/// </summary>
	/// <param name="byteSize">byte単位のサイズ</param>
	/// <returns>余裕も加味した整数値のMByteを返す</returns>
	//-------------------------------------------------------------------------
	public static long getUseMegaByteDownloadSize(long byteSize)
	{
		// Rounds up to whole MiB and adds 100 MB of headroom. For example, 0 bytes gives 100, 1
		// byte gives 101, and 3 MiB plus 1 byte gives 4 + 100 = 104.
		long oneMByte = 1024 * 1024;
		long mByte = (byteSize + oneMByte - 1) / oneMByte + 100; // byteからMByteの計算したのち切り上げ取得
		return mByte;
	}
	
	//=========================================================================
	/// <summary>
	/// 現在生きているストレージの空き容量が
	/// ダウンロードサイズを確保できるか
	/// </summary>
	/// <param name="byteSize">byte単位のサイズ</param>
	/// <returns>空きサイズの判定</returns>
	//-------------------------------------------------------------------------
	public static bool isAliveDownloadSpace(long byteSize)
	{
		// True when the rounded size, including the 100 MB headroom, fits in the free space
		// reported by FreeStoragePlugin in MB.
		return getUseMegaByteDownloadSize(byteSize) <= (FreeStoragePlugin.getMByte());
	}
	
	//=========================================================================
	/// <summary>
	/// 解放
	/// </summary>
	/// <param name='uid'>識別値</param>
	/// <param name='removeFileInfo'>リストからの削除フラグ</param>
	//-------------------------------------------------------------------------
	public static void release(uint uid, bool removeFileInfo=true)
	{
		// An unknown uid is ignored. Each call gives up one reference, and data is freed only on
		// the call that brings refCnt to exactly 0.
		LoadObj obj = getLoadObj(uid);
		if (obj == null)
		{
			return;
		}

		//参照カウンタから除く
		obj.refCnt--;

		// At zero the entry leaves the list chosen by bResident, and the private overload then
		// frees it or marks it cancelled. With removeFileInfo true, a later request for the same
		// path gets a new uid.
		if (obj.refCnt == 0)
		{
			if (obj.fileInfo.bResident)
			{
				g_ResidentResourceList.Remove(obj);
			}else
			{
				g_ResourceList.Remove(obj);
			}

			//解放
			release(obj, removeFileInfo);
		}

        // キャッシュロード済カウントダウン
        countDebugCacheLoadedCount();

	}

	//=========================================================================
	/// <summary>
	/// 強制解放
	/// </summary>
	/// <param name='uid'>識別値</param>
	//-------------------------------------------------------------------------
	public static void releaseForce(uint uid, bool removeFileInfo=true)
	{
		// Sets refCnt to 1 so the next release reaches zero whatever count was held before.
		LoadObj obj = getLoadObj(uid);
		if (obj == null)
		{
			return;
		}
		
		//参照カウンタから除く
		obj.refCnt = 1;
		
		//解放
		release(uid, removeFileInfo);
	}
	
	//=========================================================================
	/// <summary>
	/// すべて解放
	/// </summary>
	//-------------------------------------------------------------------------
	public static void releaseAll()
	{
		//各データの解放
		foreach (KeyValuePair<string, LoadObj> pair in g_LoadObjList)
		{
			// removeFileInfo is false inside the loop because removing dictionary entries while
			// enumerating g_LoadObjList would throw; the tables are cleared after the loop
			// instead.
			pair.Value.refCnt = 1;
			release (pair.Value, false);
		}

		// オフライン管理リストを削除
		g_ResidentResourceList.Clear();
		// Entries still queued or loading are only marked bKillReq, so resourceLoadStart and
		// resourceLoadDone dispose of them later.
		g_ResourceList.Clear();
		g_LoadObjList.Clear();
		g_LoadObjUidList.Clear();
		g_cacheList.Clear();

        // キャッシュロード済カウントダウン
        countDebugCacheLoadedCount();
	}

	//=========================================================================
	/// <summary>
	/// オフライン以外すべて解放
	/// </summary>
	//-------------------------------------------------------------------------
	public static void releaseAllNoResident()		// 全解放(メンテ等で使う)
	{
		// Keys and uids are gathered first and removed after the loop, for the same enumeration
		// reason as in releaseAll.
		List<string> listKey = new List<string>();
		List<uint> listUid = new List<uint>();

		//オフラインリソース以外の取り出し
		foreach (KeyValuePair<string, LoadObj> pair in g_LoadObjList)
		{
			if(!pair.Value.fileInfo.bResident)
			{
				listKey.Add(pair.Key);
				listUid.Add(pair.Value.fileInfo.uid);
				
				pair.Value.refCnt = 1;
				release (pair.Value, false);

				// Evicted uids also leave the LRU list, so the cache never points at an
				// unregistered entry.
				g_cacheList.Remove(pair.Value.fileInfo.uid);
			}
		}

		// Resident entries stay registered and keep their place in g_ResidentResourceList.
		g_ResourceList.Clear ();

		foreach(string key in listKey)
		{
			g_LoadObjList.Remove(key);
		}
		foreach(uint uid in listUid)
		{
			g_LoadObjUidList.Remove(uid);
		}

        // キャッシュロード済カウントダウン
        countDebugCacheLoadedCount();
	}

    //=========================================================================
    /// <summary>
    /// シーン管理初期化.
    /// </summary>
    /// <returns>なし</returns>
    //-------------------------------------------------------------------------
    public static void initializeLoadScene()
	{
		// Frees any earlier state first, then builds empty tables and a new binder. The loader
		// limit is taken from the CriWare initializer object when one is found; otherwise it keeps
		// its current value, 16 at first.
		releaseLoadScene();
		g_listLoadedSceneDatas	    = new List<LoadedSceneParam>();
		g_listLoadingSceneDatas     = new List<LoadingSceneParam>();
        g_LoadObjList               = new Dictionary<string, LoadObj>(DEFAULT_CAPACITY_SIZE);
        g_LoadObjUidList            = new Dictionary<uint, LoadObj>(DEFAULT_CAPACITY_SIZE);
		g_RequestList               = new List<LoadObj>();
		g_ResourceLoadWorkList      = new List<ResourceLoadWork>();
		g_ResourceList              = new List<LoadObj>();
        g_ResidentResourceList      = new List<LoadObj>();
		g_binder                    = new CriFsBinder();

        // Loader数検索
        GameObject cwli = GameObject.Find("CriWare/CriWareLibraryInitializer");
        if (cwli != null)
        {
            CriWareInitializer cwi = cwli.GetComponent<CriWareInitializer>();
            if (cwi != null)
            {
                // For example, a config of 8 loaders gives 4. A config of 1 gives 0 after integer
                // division, and the clamp below raises it to 1.
                g_numberOfLoaders = cwi.fileSystemConfig.numberOfLoaders / 2;   // ファイル読み込みとパース+伸長で倍数としているため、半数分を設定する
                if (g_numberOfLoaders < 1)
                {
                    g_numberOfLoaders = 1;
                }
            }
        }
	}

    //=========================================================================
    /// <summary>
    /// ダウンロード管理初期化.
    /// </summary>
    /// <returns>なし</returns>
    //-------------------------------------------------------------------------
    public static void initializeDownload()
	{	
		// Clears the old lists and error state before replacing them with new empty lists.
		releaseDownload();
		g_DownLoadList = new List<SDownLoadObj>();
		g_DownLoadRetryList = new List<SDownLoadObj>();
	}

    //=========================================================================
    /// <summary>
    /// シーン管理開放.
    /// </summary>
    /// <returns>なし</returns>
    //-------------------------------------------------------------------------
    private static void releaseLoadScene()
	{
        // Null checks allow this to run before the first initialization. Like releaseAll, it frees
        // entries without removing them during enumeration, and clears the tables afterwards.
        if (g_LoadObjList != null)
        {
            // 各データの解放
            foreach (KeyValuePair<string, LoadObj> pair in g_LoadObjList)
            {
                pair.Value.refCnt = 1;
                release(pair.Value, false);
            }
        }

		// オフライン管理リストを削除
        if (g_ResidentResourceList != null)
        {
		    g_ResidentResourceList.Clear();
        }

        // 管理リストをクリア
        if (g_ResourceList != null)
        {
            g_ResourceList.Clear();
        }

        // リソースファイル管理テーブルクリア
        if (g_LoadObjList != null)
        {
            g_LoadObjList.Clear();
        }
        if (g_LoadObjUidList != null)
        {
            g_LoadObjUidList.Clear();
        }

        // シーン管理リスト削除
        if (g_listLoadingSceneDatas != null)
        {
            g_listLoadingSceneDatas.Clear();
        }
        if (g_listLoadedSceneDatas != null)
        {
            g_listLoadedSceneDatas.Clear();
        }
    }

    //=========================================================================
    /// <summary>
    /// ダウンロード管理開放.
    /// </summary>
    /// <returns>なし</returns>
    //-------------------------------------------------------------------------
    private static void releaseDownload()
	{
        // ダウンロードリスト削除
        if (g_DownLoadList != null)
        {
            // Also resets the error flags and counters. g_lNowDownLoadByte is not reset here.
            g_DownLoadList.Clear();
        }
        if (g_DownLoadRetryList != null)
        {
            g_DownLoadRetryList.Clear();
        }

		//エラー管理もリセットする
		g_bErrorDownload = false;
		g_bRetryDownLoad = false;
		g_bErrorDownloadWrite = false;

		g_lDownLoadByte = 0;
		g_lDownLoadRequestByte = 0;
		g_lRetryDownLoadRequestByte = 0;
		g_iDownLoadFileCount = 0;
	}

    //=========================================================================
    /// <summary>
    /// データ解放.
    /// </summary>
    /// <returns>なし</returns>
    //-------------------------------------------------------------------------
    private static void releaseData(LoadObj obj)
	{
		// Frees the loaded data for an OPEN entry. The instance from getPrefabInstance is
		// destroyed, and the loaded asset reference is dropped.
		if (obj.instanceObject != null)
		{
			GameObject.Destroy(obj.instanceObject);
			obj.instanceObject = null;
		}

		// Only the reference is cleared; the asset object itself is not destroyed here.
		if (obj.loadObject)
		{
			obj.loadObject = null;
		}

		// Bound packages and directories are unbound by their stored bind id.
		if (obj.fileInfo.type == EResourceDataType.CPK || obj.fileInfo.type == EResourceDataType.DIRECTORY)
		{
			// Unload
			CriFsBinder.Unbind(obj.bindId);
			DebugLog.CrittercismLeaveBreadcrumb("CriFsBinder.Unbind=" + obj.bindId);
		}
		// Returning to NOT_OPEN lets requestLoad queue the entry again if it is still registered.
		obj.phase = ERequestPhase.NOT_OPEN;
	}

	//=========================================================================
	/// <summary>
	/// 解放
	/// </summary>
	/// <param name='obj'>オブジェクト</param>
	/// <param name='removeFileInfo'>ファイル情報を削除するならtrue</param>
	//-------------------------------------------------------------------------
	private static void release(LoadObj obj, bool removeFileInfo)
	{
		// An OPEN entry frees its data, and a queued or LOADING entry is only marked as cancelled;
		// resourceLoadDone later checks bKillReq.
		switch( obj.phase )
		{
		case ERequestPhase.OPEN:
			{
				//read終わってる
				releaseData( obj );
			}
			break;
		case ERequestPhase.LOADING:
		case ERequestPhase.REQUEST_LOAD:
			{
				//まだread待ち
				obj.bKillReq = true;
			}
			break;
		}
		//ファイル情報を削除
		if( removeFileInfo)
		{
			// With removeFileInfo false the entry stays registered in NOT_OPEN, so callers that
			// are enumerating the dictionaries can remove it themselves later.
			g_LoadObjList.Remove(obj.fileInfo.path);
			g_LoadObjUidList.Remove(obj.fileInfo.uid);
		}
	}

	//=========================================================================
	/// <summary>
	/// ダイアログメディエータの取得.
	/// </summary>
	/// <returns>メディエータ</returns>
	//-------------------------------------------------------------------------
	public static CommonDialog.Mediator dialogMediator
	{
		// Non-null while a load error dialog is open; errorDialogCheck clears it once the dialog
		// closes.
		get { return m_dialogMediator; }
	}
	private static CommonDialog.Mediator m_dialogMediator = null;

    //=========================================================================
    /// <summary>
    /// 記入漏れ系リソース作成エラーダイアログ エラー生成
    /// </summary>
    //-------------------------------------------------------------------------
	public static bool createLoadErrorDialog()
	{
		// Only one dialog exists at a time; a second call returns false and changes nothing.
		if (m_dialogMediator != null)
		{
			return false;
		}
		
		string title = SystemManager.getMessageManager ().getMessage (EResourceMessage.SYSTEM, (int)systemMessage.ELabels.RESOURCE_ERROR_UNKNOWN_00);
		string button = SystemManager.getMessageManager ().getMessage(EResourceMessage.SYSTEM, (int)systemMessage.ELabels.RESOURCE_ERROR_UNKNOWN_01);
		CommonDialog cd = new CommonDialog();
		m_dialogMediator = cd.getMediator ();
		m_dialogMediator.setToneDown (true);
		m_dialogMediator.setupDialog (CommonDialog.Small, title, false, false, new string[]{button});
		m_dialogMediator.setButtonType (0, CommonDialog.ButtonType.ColorRed);
		m_dialogMediator.setBackButton (0);
		
		// The dialog is added to the resident screen layer UI_00.
		GameManager.getScreenResident().addObject(cd, "UI_00");

		return true;
	}

    //=========================================================================
    /// <summary>
    /// エラーダイアログチェック
    /// </summary>
    //-------------------------------------------------------------------------
    public static bool errorDialogCheck()
	{
		// Returns true once, on the check that finds the dialog closed. It then clears all three
		// error flags, asks the game to return to the title, and triggers the reboot action.
		if( m_dialogMediator != null && m_dialogMediator.close)
		{
			m_dialogMediator = null;
			ClearErrorLoad();
			ClearErrorDownload();
			ClearErrorDownloadWrite ();
			DebugLog.CrittercismLeaveBreadcrumb("ResourceManager setReturnTitle --- errorDialogCheck");
			GameManager.setReturnTitleOn ();

			// リセット
			communicatingScreenManager.errorActionReboot();

			return true;
		}
		return false;
	}

    //=========================================================================
    /// <summary>
    /// すべてのCPK Bind/Unbind . ゲーム中
    /// </summary>
    //-------------------------------------------------------------------------
    public static void bindAllCpk()
    {
        // Requests one resident CPK bind per BINDER resource from its cache path and records each
        // uid in binder order. A failed request adds 0 to the list.
        int num = ResourcePath.GetNumResources(EResourceID.BINDER);

        for (int i = 0; i < num; ++i)
        {
            SResourceData cData = ResourcePath.Get(EResourceID.BINDER, (uint)i);
            string savePath = FileLoadWork.GetCachePath(cData.path);
			uint uid = ResourceManager.requestLoad(savePath, EResourceDataType.CPK, EResourceLocation.LOCAL, true);
            g_bindIDList.Add(uid);
        }
    }

    //=========================================================================
    /// <summary>
    /// バインドリストの優先度を設定
    /// </summary>
    //-------------------------------------------------------------------------
    public static void setBindListPriority()
    {
        // Priorities follow list order: the first bind gets 0 and each later one gets one more.
        // Entries not yet bound are skipped through the uint.MaxValue check.
        int priority = 0;
        foreach (uint uid in g_bindIDList)
        {
			setBindPriority(getBindId(uid), priority);
            priority += 1;
        }
    }

    //=========================================================================
    /// <summary>
    /// バインドデータを解放する
    /// </summary>
    //-------------------------------------------------------------------------
    public static void releaseBindData()
    {
        // Each recorded uid gives up one reference, and the list is emptied so bindAllCpk can
        // start again.
        foreach (uint uid in g_bindIDList)
        {
            ResourceManager.release(uid);
        }
        g_bindIDList.Clear();
    }


    #region リソースマネージャ関数

	//=========================================================================
	/// <summary>
	/// 初期化
	/// </summary>
	//-------------------------------------------------------------------------
	public static void initialize()
	{
		// Scene and resource tables first, then download lists; both steps discard earlier state.
		initializeLoadScene ();
		initializeDownload ();
	}
	
	//=========================================================================
	/// <summary>
	/// 解放
	/// </summary>
	//-------------------------------------------------------------------------
	public static void release()
	{
		//各データの解放
		releaseAll ();
		
		// After this the binder is null, so requestLoad with OVER_RIDE and new load jobs need
		// initialize again.
		g_binder.Dispose();
		g_binder = null;
	}
	
	//=========================================================================
	/// <summary>
	/// ロードエラーをクリアする
	/// </summary>
	//-------------------------------------------------------------------------
	public static void ClearErrorLoad()
	{
		// The other ways to clear this flag are the bErrorLoad setter and errorDialogCheck.
		g_bErrorLoad = false;
	}
	
	//=========================================================================
	/// <summary>
	/// ダウンロードエラーをクリアする
	/// </summary>
	//-------------------------------------------------------------------------
	public static void ClearErrorDownload()
	{
		g_bErrorDownload = false;
	}
	
	//=========================================================================
	/// <summary>
	/// ダウンロード書き込みエラーをクリアする
	/// </summary>
	//-------------------------------------------------------------------------
	public static void ClearErrorDownloadWrite()
	{
		g_bErrorDownloadWrite = false;
	}
	
	#endregion
}
