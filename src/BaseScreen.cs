/*
 * Manages a screen's lifetime and the game objects it owns. Objects added through addObject get a
 * unique ID and wait in a pending list until the end of the next updateObject call. That call
 * first walks each registered object through Init, Update, Die, Release and Final, removes the
 * released ones and draws the rest, then merges the pending objects into the main list, sorted by
 * descending priority. The underscore-prefixed public methods wrap virtual hooks that subclasses
 * override, and add shared work such as scene load checks, indicator display and object teardown.
 * _initialize must run before any object method, since it creates the lists they use, and _release
 * sets them to null again. Static helpers find screens by unique ID through SystemManager and call
 * their methods by reflection or send them messages.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;

// --------------------------------------------------------------------------------------
// class: 画面基底クラス
// dateutm: 2013/10/29(TUE)
// note: none
// --------------------------------------------------------------------------------------
public class BaseScreen 
{
	#region --ゲーム画面 : 画面基底クラス--

	//--field------------------------------------
	private List<ObjectListParam>				listObjectParam_;										// リストオブジェクト：オブジェクトに登録されているオブジェクトを保持
	/// <summary>
	/// Drained into listObjectParam_ only at the end of updateObject, so an object added while
	/// another object updates is first processed on the next call.
	/// </summary>
	private List<ObjectListParam>				listReqObjectParam_;									// リストオブジェクト：オブジェクトに追加要求のあるオブジェクトを保持. 更新処理のタイミング的に登録すると他オブジェクトに影響が出るため、登録を待機させる.
	/// <summary>
	/// Maps every object ID, pending or registered, to its shared entry, so lookups by ID don't
	/// scan the lists; updateObject removes the entry when the object is released.
	/// </summary>
	private Dictionary<uint, ObjectListParam>	objectDictionary_;
	private uint								iScreenUniqueId_;			// 画面ユニークID
	private bool								bReqDead_;			// 画面が死んでいるかどうか
	/// <summary>
	/// When false, _sendButtonMessage drops all input; _initialize sets it to true.
	/// </summary>
	private bool								bEnableButton_;

	/// <summary>
	/// Only scenes loaded with bUsed true are recorded here; _loadwait waits on them, _readywait
	/// enables their UI cameras and _release releases them.
	/// </summary>
	protected List<uint>			listUsedSceneId_;			// 画面のロードで使用したSceneIDのリスト
	/// <summary>
	/// The first such scene ID. addObject falls back to this scene's root when given neither a
	/// scene name nor a root name. Zero means none has been recorded yet.
	/// </summary>
	protected uint					iUsedSceneId_;				// 画面のロードで使用したSceneIDの先頭情報

	/// <summary>
	/// When true, _load shows the shared indicator and _start hides it again.
	/// </summary>
	private bool bReqIndicator_ = true;// インジケータを明示的に指定。windowは必ずtrue
	// --private--
	enum eObjectState
	{
		/// <summary>
		/// Per-object lifecycle driven by updateObject. Init runs _initialize, Update runs _update
		/// each call until it reports death, Die waits for children, Release calls _release and
		/// queues removal, and Final does nothing. None and Error never advance.
		/// </summary>
		None	= 0,
		Error	,
		Release	,
		Init	,
		Update	,
		Die		,
		Final	,

		_Max
	}
	/// <summary>
	/// Pairs an object with its sort priority and lifecycle state; the same instance sits in a list
	/// and in objectDictionary_, so a state change is seen through either.
	/// </summary>
	class ObjectListParam
	{
		public BaseObject					pObj_;			// オブジェクト
		public int							iPriority_;		// 描画優先度
		public eObjectState					iStateNo_;		// 状態管理ステートＩＤ
	}

	// delList を毎回 new すると new のコストがそこそこ使用されていたため member に変更
	List<ObjectListParam> delList = new List<ObjectListParam> (); 



	// reflection cache
	private Dictionary<string, MethodInfo> methodCache_;

	#endregion


	//--public-----------------------------------
	public BaseScreen() : this( true )
	{
	}
	/// <summary>
	/// bIndicator decides whether _load and _start toggle the indicator; the parameterless
	/// constructor passes true.
	/// </summary>
	public BaseScreen( bool bIndicator )
	{
		bReqIndicator_ = bIndicator;
	}

	#region --ゲーム画面 : 画面基底クラス : "BaseScreen.cs"--

	//--リスト機能の処理：[start]---------------------------
	//------------------------------------------------------
	private static uint							iListObjectUniqueId_ = 0;					// ユニークＩＤの作成
	//------------------------------------------------------
	//

	//--リストに登録されているオブジェクトの数を取得-----------
	//------------------------------------------------------
	public int getObjectCount()
	{
		// Returns zero before _initialize and after _release, when the list is null. Pending
		// objects are not counted.
		if ( listObjectParam_ == null )	return 0;
		return listObjectParam_.Count;
	}
	//------------------------------------------------------

	//--リストにオブジェクトの登録---------------------------
	//------------------------------------------------------
	public uint addObject( BaseObject pObj, string pSceneName, string pRootObjName, int iPriority )
	{
		// Picks the root in this order: a root name wins and is looked up globally; otherwise the
		// named scene's loaded root is used, or, with no scene name, the root of the scene in
		// iUsedSceneId_.
		GameObject root = null;
		if ( string.IsNullOrEmpty( pRootObjName ) )
		{
			if (string.IsNullOrEmpty(pSceneName))
			{
				root = ResourceManager.getLoadedGameObject(iUsedSceneId_);
			}
			else
			{
				root = ResourceManager.getLoadedGameObject(pSceneName);
			}
		}
		else
		{
			root = Utility.getGameObject( null, pRootObjName );
		}

		return addObject( pObj, root, iPriority );
	}
	//------------------------------------------------------
	public uint addObject( BaseObject pObj, string pSceneName, string pRootObjName )
	{
		return addObject( pObj, pSceneName, pRootObjName, 0 );
	}
	//------------------------------------------------------
	public uint addObject( BaseObject pObj, string pSceneName )
	{
		return addObject( pObj, pSceneName, string.Empty, 0 );
	}
	//------------------------------------------------------
	public uint addObject( BaseObject pObj, GameObject pRootObject, int iPriority )
	{
		// The counter is static, so IDs are unique across all screens. When it wraps from
		// uint.MaxValue to 0 it is bumped to 1, so 0 is never issued.
		iListObjectUniqueId_++;
		if ( iListObjectUniqueId_ == 0 ) iListObjectUniqueId_++;
		// Unity's bool conversion treats a null or destroyed GameObject as false, so in that case
		// the object keeps whatever root it already had.
		if ( pRootObject )
		{
			pObj.setRootGameObject( pRootObject );
		}
		pObj.setObjectId( iListObjectUniqueId_ );
		pObj.setScreenId( iScreenUniqueId_ );
		ObjectListParam newParam = new ObjectListParam();
		newParam.pObj_ = pObj;
		newParam.iPriority_ = iPriority;
		newParam.iStateNo_ = eObjectState.Init;
		// Goes to the pending list, so updateObject won't process it until its merge step; the
		// dictionary entry makes it reachable by ID at once.
		listReqObjectParam_.Add( newParam );
		objectDictionary_.Add(iListObjectUniqueId_, newParam);
		return iListObjectUniqueId_;
	}
	//------------------------------------------------------
	public uint addObject( BaseObject pObj, GameObject pRootObject = null )
	{
		return addObject( pObj, pRootObject, 0 );
	}
	//------------------------------------------------------
	public uint addObjectInChild( BaseObject pObj, string pRootObjectParentName, string pRootObjName , int iPriority )
	{
		// If the parent can't be found, the root name is looked up globally instead, through the
		// string overload with no scene name.
		GameObject rootParent = Utility.getGameObject( null, pRootObjectParentName );
		if ( rootParent == null )
		{
			return addObject( pObj, null, pRootObjName, iPriority );
		}
		GameObject root = Utility.getGameObject( rootParent, pRootObjName );
		return addObject( pObj, root, iPriority );
	}
	//------------------------------------------------------
	public uint addObjectInChild( BaseObject pObj, string pRootObjectParentName, string pRootObjName )
	{
		return addObjectInChild( pObj, pRootObjectParentName, pRootObjName , 0 );
	}
	//------------------------------------------------------
	
	//--指定したIDのオブジェクトの情報を取得------------------
	//------------------------------------------------------
	private ObjectListParam getObjectParam( uint iId )
	{
		// Returns null before _initialize or after _release. A found entry may be pending or in
		// any state, including Die or Release, until updateObject removes it.
		if ( listObjectParam_ == null || listReqObjectParam_ == null )	return null;

		ObjectListParam objectParam = null;
		if ( objectDictionary_.TryGetValue( iId, out objectParam ) )
		{
			return objectParam;
		}
		return null;
	}
	//------------------------------------------------------
	
	//--指定したIDのオブジェクトが生きているか確認を取得-------
	//------------------------------------------------------
	public bool isObjectAlive( uint iId )
	{
		// Stays true while the ID is in the dictionary, which includes objects that are already
		// dying but not yet removed.
		ObjectListParam pParam = getObjectParam( iId );
		if( pParam != null ){ return true; }
		return false;
	}
	//------------------------------------------------------
	
	//--オブジェクトが生存しているか確認を取得---------------
	//------------------------------------------------------
	public bool isObjectAlive()
	{
		if ( listObjectParam_ == null || listReqObjectParam_ == null )	return false;

		// Pending objects count too, so a screen with only queued additions still reports objects
		// alive.
		if (  listObjectParam_.Count != 0 || listReqObjectParam_.Count != 0 )
		{
			return true;
		}
		return false;
	}
	//------------------------------------------------------
	
	//--処理を行うか確認を取得-------------------------------
	//------------------------------------------------------
	public bool isDead()
	{
		return bReqDead_;
	}
	//------------------------------------------------------
	public bool isAlive()
	{
		return ( isDead() ) ? false : true;
	}
	//------------------------------------------------------
	public void requestDead()
	{
		// Only sets the flag: _update then returns true and _after skips its hook. Owned objects
		// are not touched here.
		bReqDead_ = true;
	}
	//------------------------------------------------------
	public void setButtonEnable()
	{
		bEnableButton_ = true;
	}
	//------------------------------------------------------
	public void setButtonDisable()
	{
		bEnableButton_ = false;
	}
	//------------------------------------------------------
	//

	//--次の画面を登録---------------------------------------
	//------------------------------------------------------
	public void requestNextScreen( ref BaseScreen pScreen, string szName )
	{
		SystemManager.addScreen( ref pScreen, szName );
	}
	//------------------------------------------------------
	public void requestNextScreen( ref BaseScreen pScreen )
	{
		requestNextScreen( ref pScreen, string.Empty );
	}
	//------------------------------------------------------
	//
	//--リストの処理：[end]---------------------------------
	//------------------------------------------------------
	//

	//------------------------------------------------------
	//--シーンの操作：[start]-------------------------------

	//--シーンがロード済みか確認-----------------------------
	//-----------------------------------------------------
	public bool isLoadedScene(string	szSceneName,
								string	szObjName)
	{
		return ResourceManager.isLoadedScene(szSceneName, szObjName);
	}
	//------------------------------------------------------
	public bool isLoadedScene(string	szSceneName)
	{
		return isLoadedScene(szSceneName, string.Empty);
	}
	//------------------------------------------------------
	public bool isLoadedScene(uint		iSceneId,
								string	szObjName)
	{
		return ResourceManager.isLoadedScene(iSceneId, szObjName);
	}
	//------------------------------------------------------
	public bool isLoadedScene(uint	iSceneId)
	{
		return isLoadedScene(iSceneId, string.Empty);
	}
	//------------------------------------------------------
	
	//--シーンをロードを要求-----------------------------
	//-----------------------------------------------------
	public uint requestLoadScene(	string	szSceneName,
										string	szObjName,
										uint	iValue,
										bool	bUsed)
	{
		// With bUsed, the ID is recorded for this screen's load wait and release, and the first
		// recorded ID also becomes iUsedSceneId_. Example: loading scene A and then scene B with
		// bUsed leaves iUsedSceneId_ at A's ID and both IDs in the list.
		uint iSceneId = ResourceManager.requestLoadScene(szSceneName, szObjName, iValue);
		if (true == bUsed)
		{
			if (0 == iUsedSceneId_)
			{
				iUsedSceneId_ = iSceneId;
			}
			listUsedSceneId_.Add(iSceneId);
		}
		return iSceneId;
	}
	//------------------------------------------------------
	public uint requestLoadScene(	string	szSceneName,
										string	szObjName,
										bool	bUsed)
	{
		return requestLoadScene(szSceneName, szObjName, 0, bUsed);
	}
	//------------------------------------------------------
	public uint requestLoadScene(	string	szSceneName,
										string	szObjName,
										uint	iValue)
	{
		return requestLoadScene(szSceneName, szObjName, iValue, false);
	}
	//------------------------------------------------------
	public uint requestLoadScene(	string	szSceneName)
	{
		return requestLoadScene(szSceneName, string.Empty, 0, false);
	}
	//------------------------------------------------------
	public uint requestLoadScene(string szSceneName, string szRootObjName, string[] szManageObjNames, bool bUsed)
	{
		uint id = requestLoadScene(szSceneName, szRootObjName, 0, bUsed);
		// A zero ID is treated as a failed request, so manage objects are set only for a scene
		// that got a valid ID.
		if (id != 0)
		{
			ResourceManager.setSceneManageObjects(id, szManageObjNames);
		}

		return id;
	}
	//--シーンを開放を要求-----------------------------
	//-----------------------------------------------------
	public void requestReleaseScene(uint iSceneId, bool bList)
	{
		ResourceManager.requestReleaseScene( iSceneId );
		// With bList false the ID stays in listUsedSceneId_.
		if ( bList && listUsedSceneId_ != null && listUsedSceneId_.Count != 0 )
		{
			listUsedSceneId_.Remove( iSceneId );
		}
	}
	//--------------------------------------------------------
	public void requestReleaseScene(uint iSceneId)
	{
		requestReleaseScene( iSceneId, true );
	}
	//--------------------------------------------------------
	public void requestReleaseScene(	string	szSceneName,
										string	szObjName)
	{
		// The name-based overloads never touch listUsedSceneId_.
		ResourceManager.requestReleaseScene(szSceneName, szObjName);
	}
	//--------------------------------------------------------
	public void requestReleaseScene(string	szSceneName)
	{
		requestReleaseScene(szSceneName, string.Empty);
	}
	//-----------------------------------------------------
	//

	// ----------------------------------------------------
	// 子どもをリリースさせる
	// ----------------------------------------------------
	bool reqReleseChildObject( uint iObjectId )
	{
		// Returns true only when every registered child of iObjectId is in Release or Final and no
		// child is still pending. A child in Update is told to die and moved to Die, so later
		// calls see it move on; a child in any other state keeps the parent waiting.
		bool bRet = true;
		foreach ( var param in listObjectParam_ )
		{
			if ( iObjectId == param.pObj_.getParentObjectId() )
			{
				switch ( param.iStateNo_ )
				{
				case eObjectState.None:
				case eObjectState.Error:
				default:
					bRet = false;
					break;
				case eObjectState.Update:
					param.pObj_.dead();
					param.iStateNo_ = eObjectState.Die;
					bRet = false;
					break;
				case eObjectState.Die:
					bRet = false;
					break;
				case eObjectState.Release:
				case eObjectState.Final:
					break;
				}
			}
		}
		// A pending child has not been initialized yet, so the parent keeps waiting until the
		// child is merged and processed.
		foreach ( var param in listReqObjectParam_ )
		{
			if ( iObjectId == param.pObj_.getParentObjectId() )
			{
				bRet = false;
			}
		}

		return bRet;
	}

	// ----------------------------------------------------
	// オブジェクトを Dead 状態にする
	// ----------------------------------------------------
	protected void sendObjectDead()
	{
		// Moves every registered object straight to Release, skipping Die and its wait for
		// children; pending objects are left as they are.
		foreach ( var param in listObjectParam_ )
		{
			param.pObj_.dead();
			param.iStateNo_ = eObjectState.Release;
		}
	}
	// ----------------------------------------------------
	protected void sendObjectDead( uint objectUniqueId )
	{
		// Targets one object and puts it in Die, so, unlike the parameterless version, it still
		// waits for its children. Only the first match is changed.
		foreach ( var param in listObjectParam_ )
		{
			if ( param.pObj_.getObjectId() == objectUniqueId )
			{
				param.pObj_.dead();
				param.iStateNo_ = eObjectState.Die;
				break;
			}
		}
	}

	//--全てのオブジェクトが有効かどうか確認------------------
	//------------------------------------------------------
	public bool isWasReadyObjects()
	{
        // True when there are no objects or every registered object has reached Update. Pending
        // objects are not checked, so a screen whose objects are all still queued reports ready.
        if (isObjectAlive())
        {
            foreach (var param in listObjectParam_)
            {
                if (param.iStateNo_ != eObjectState.Update)
                {
                    return false;
                }
            }
        }

		return true;
	}
	//------------------------------------------------------
	public void updateObject()
	{
		if ( !isObjectAlive() )
		{
			return;
		}

		eObjectState iStateNo = eObjectState._Max;

		for ( int i=0; i<listObjectParam_.Count; i++ )
		{
			ObjectListParam param = listObjectParam_[i];
			// Repeats while a step changed the state, so one call can carry an object through
			// several states. Example: a new object runs _initialize, moves to Update and runs
			// _update in the same call; if _update reports death, it goes on to Die and, with no
			// live children, on to Release, _release and Final.
			do
			{
				iStateNo = param.iStateNo_;
				switch ( param.iStateNo_ )
				{
				case eObjectState.None:
				case eObjectState.Error:
				default:
					break;
					
				case eObjectState.Init:
					param.pObj_._initialize();
					param.iStateNo_ = eObjectState.Update;
					break;

				case eObjectState.Update:
					if ( param.pObj_._update() )
					{
						param.iStateNo_ = eObjectState.Die;	// dead が立っているので Die に遷移させる
					}
					break;

				case eObjectState.Die:
					// 開放に遷移するにはある程度オブジェクトにくっついている子どもリソースを開放させる
					if ( reqReleseChildObject( param.pObj_.getObjectId() ) )
					{
						param.iStateNo_ = eObjectState.Release;
					}
					break;
				case eObjectState.Release:
					{
						// Queued for removal before _release runs, so the entry is dropped even if
						// _release throws; the exception is logged and the state still moves to
						// Final.
						delList.Add( param );
						try
						{
						param.pObj_._release();
						}
						catch( System.Exception ex )
						{
							DebugLog.CrittercismLogHandledException(ex);
						}
						param.iStateNo_ = eObjectState.Final;
					}
					break;

				case eObjectState.Final:
					break;
				}
			}
			while ( iStateNo != param.iStateNo_ );
		}

		// 解放リストにあるので削除
		for ( int i=0; i<delList.Count; i++ )
		{
			// Removal waits until after the state loop, because removing inside that index loop
			// would skip the entry that follows. The dictionary entry goes too, so the ID stops
			// resolving.
			var remParam = delList[i];
			listObjectParam_.Remove( remParam );
			objectDictionary_.Remove( remParam.pObj_.getObjectId() );
		}
		// delList is a reused member, so it must be emptied for the next call.
		delList.Clear() ;

		// 登録されているオブジェクトの処理
		for ( int i=0; i<listObjectParam_.Count; i++ )
		{
			ObjectListParam param = listObjectParam_[i];
			// Each remaining registered object is drawn in list order, which is descending
			// priority. Objects merged below have not been initialized yet and are not drawn in
			// this call.
			param.pObj_._draw();
		}

		// 登録待ちオブジェクトをリストに登録
		for ( int i=0; i<listReqObjectParam_.Count; i++ )
		{
			ObjectListParam param = listReqObjectParam_[i];
			// Keeps listObjectParam_ sorted by descending priority. A priority no higher than the
			// last entry's is appended; otherwise the entry is inserted before the first entry
			// with a lower priority, so equal priorities keep their arrival order. Example: adding
			// 3 to [5,3,1] inserts at index 2, giving [5,3,3,1], and adding 7 inserts at index 0.
			// With an empty list the loop ends at once and the entry goes to index 0.
			if ( 0 < listObjectParam_.Count && param.iPriority_ <= listObjectParam_[ listObjectParam_.Count-1 ].iPriority_ )
			{
				listObjectParam_.Add( param );
			}
			else
			{
				int iIndex;
				for ( iIndex=0; iIndex<listObjectParam_.Count; iIndex++ )
				{
					if ( param.iPriority_ > listObjectParam_[iIndex].iPriority_ )
					{
						break;
					}
				}
				listObjectParam_.Insert(iIndex, param);
			}
		}
		listReqObjectParam_.Clear();
	}
	//------------------------------------------------------
	//--リストの処理：[end]---------------------------------

	#endregion

	//--public-----------------------------------

	#region -メッセージ受信-

	// ボタンリリースを受信したときに呼ばれる
	public virtual bool sendButtonMessage(InputReceiveParam pParam)
	{
		return false;
	}

	public bool _sendButtonMessage( InputReceiveParam pParam )
	{
		// Disabled input returns false before any object or the screen sees it.
		if ( !bEnableButton_ )
		{
			return false;
		}
		if ( listObjectParam_ != null )
		{
			// Objects get the message in list order, highest priority first, and the first one to
			// return true consumes it. The screen's own handler runs only if none does, and
			// pending objects are not asked.
			foreach ( var param in listObjectParam_ )
			{
				if ( param.pObj_ != null )
				{
					if ( param.pObj_.sendButtonMessage( pParam ) )
					{
						return true;
					}
				}
			}
		}
		if ( sendButtonMessage( pParam ) )
		{
			return true;
		}

		return false;
	}

	// --------------------------------------------------------------------------------------------
	// 派生クラスで終了待ちを求められる要素の引数
	// return true		: サブクラスで終了演出を待つ 
	// return false		: サブクラスでは終了演出なし
	// --------------------------------------------------------------------------------------------
	public virtual bool endwait(){ return false; }

	// ！画面遷移中に派生させない！
	// オブジェクトの破棄を求めるかを求めさせる
	// return true		: オブジェクトを待つ 
	// return false		: オブジェクトを終了
	public bool _endobjwait()
	{
		// Keeps returning true while any registered or pending object remains, so a caller that
		// waits on it waits until updateObject has removed them all.
		return isObjectAlive();
	}

	// --------------------------------------------------------------------------------------------
	// 終了を求める要素の引数
	// return true		: 画面の終了待ち
	// return false		: 画面はすぐに終了する
	// --------------------------------------------------------------------------------------------
	public bool _endwait()
	{
		// Waits while a fade runs or the subclass asks to wait. Only once both are clear does it
		// send every registered object to Release, so teardown starts after the end effect.
		if ( GameManager.isFadeBusy() ) return true;
		if ( endwait() ) return true;

		sendObjectDead();

		return false;
	}
	//---------------------------------------------------------------------------------------------

	// 終場処理
	public virtual void end(){}


	// 画面の終了前処理
	public virtual void after(){}
	//---------------------------------------------------------------------------------------------
	public void _after()
	{
		// A dead screen skips the after hook.
		if ( isDead() )
		{
			return;
		}

		after();
	}
	//---------------------------------------------------------------------------------------------
	// 画面の毎フレーム処理
	public virtual void update(){}
	//---------------------------------------------------------------------------------------------
	public bool _update()
	{
		// Returns true for a dead screen instead of running update, so requestDead shows up here
		// as a true result.
		bool bRet = false;
		if( isDead() )
		{
			bRet = true;
		}
		else
		{
			update();
		}
		return bRet;
	}
	//---------------------------------------------------------------------------------------------

	// --------------------------------------------------------------------------------------------
	// ! _readywait とか派生させない！
	// 派生クラスで準備待ちを求められる要素の引数
	// return true		: サブクラスで準備を待つ
	// return false		: サブクラスでは準備なし
	// --------------------------------------------------------------------------------------------
	public virtual bool readywait(){ return false; }
	//---------------------------------------------------------------------------------------------
	// 開始を求める要素の引数
	// return true		: 画面の開始待ち
	// return false	: 画面はすぐに開始する
	public bool _readywait()
	{
		// Checks run in order: the fade, then object readiness, then the subclass hook. Only when
		// all three pass are the UI cameras under every used scene root enabled and false
		// returned, meaning the screen starts now.
		if ( GameManager.isFadeBusy() ) return true;
		if ( isWasReadyObjects() == false ) return true;
		if ( readywait() ) return true;

		GameObject root = null;
		foreach (uint id in listUsedSceneId_)
		{
			root = ResourceManager.getLoadedGameObject(id);
			Utility.setUICameraEnableChild( root, true );
		}

		return false;
	}
	//---------------------------------------------------------------------------------------------
	// 画面の開始処理
	public virtual void start(){}
	public void _start()
	{
		start();

		if ( bReqIndicator_ )
		{
			// The indicator is looked up through the resident screen on every call; if either one
			// is missing, nothing happens.
			screenResident res = GameManager.getScreenResident();
			if ( res != null )
			{
				objectIndicator ind = res.getIndicator();
				if ( ind != null )
				{
					ind.setDisp( false );
				}
			}
		}
	}
	//---------------------------------------------------------------------------------------------
	// 読み込みを終了させること、ユーザーに情報の表示を行って戻り値を誘導させ
	// trueなら、ロードが終了されるのを待つ処理
	public virtual bool loadwait(){ return false; }
	public bool _loadwait()
	{
		// Waits first on every scene recorded with bUsed, then on global loading while the game
		// manager is ready, and only after that defers to the subclass loadwait.
		foreach (uint id in listUsedSceneId_)
		{
			if (!isLoadedScene(id))
			{
				return true;
			}
		}
		if ( GameManager.isWasReady() && GameManager.isLoadingBusy() ) return true;
		return loadwait();
	}

	// シーンを読み込みを開始
	public virtual void load(){}
	public void _load()
	{
		load();

		if ( bReqIndicator_ )
		{
			screenResident res = GameManager.getScreenResident();
			if ( res != null )
			{
				objectIndicator ind = res.getIndicator();
				if ( ind != null )
				{
					ind.setDisp( true );
				}
			}
		}
	}
	//---------------------------------------------------------------------------------------------
	// ユーザー部分の初期化
	public virtual void initialize(){}
	//---------------------------------------------------------------------------------------------
	public void _initialize()
	{
		// Resets state and creates fresh lists before the subclass initialize runs, so a subclass
		// can add objects and load scenes inside initialize.
		bReqDead_ = false;
		bEnableButton_ = true;
		iUsedSceneId_ = 0;

		listUsedSceneId_	= new List<uint>();

		listObjectParam_	= new List<ObjectListParam>();
		listReqObjectParam_	= new List<ObjectListParam>();
		objectDictionary_	= new Dictionary<uint,ObjectListParam>();

		// 使っているリソースそのものの初期化
		initialize();
	}
	//---------------------------------------------------------------------------------------------
	// ユーザー部分の開放
	public virtual void release(){}
	//---------------------------------------------------------------------------------------------
	public void _release()
	{
		// 使っているリソースそのものの開放
		release();
		// Released with bList false because listUsedSceneId_ is being enumerated here, and
		// removing from it inside foreach would throw; the list is cleared in one step afterwards.
		foreach (uint sceneId in listUsedSceneId_)
		{
			requestReleaseScene(sceneId, false);
		}
		listUsedSceneId_.Clear();

		if ( listReqObjectParam_ != null )
		{
			listReqObjectParam_.Clear();
		}
		// With the lists set to null, getObjectCount and isObjectAlive report nothing until
		// _initialize runs again. Objects still in the lists do not get _release called here.
		listReqObjectParam_ = null;
		if ( listObjectParam_ != null )
		{
			listObjectParam_.Clear();
		}
		listObjectParam_ = null;
		if ( objectDictionary_ != null )
		{
			objectDictionary_.Clear();
		}
		objectDictionary_ = null;
	}
	//---------------------------------------------------------------------------------------------
	// このスクリーンに割り当たっているユニークIDを設定
	public void setUniqueId( uint iUniqueId )
	{
		// addObject copies this value into each object as its screen ID, so it should be set
		// before objects are added.
		iScreenUniqueId_ = iUniqueId;
	}
	//---------------------------------------------------------------------------------------------
	// このスクリーンに割り当たっているユニークIDを取得
	public uint getUniqueId()
	{
		return iScreenUniqueId_;
	}
	//---------------------------------------------------------------------------------------------
	// リストの初期化を行わせる
	public void initializeImmediate( uint iId )
	{
		// Runs an object's _initialize at once instead of waiting for updateObject. Only an object
		// still in Init is touched, so neither a second call nor a later updateObject initializes
		// it twice.
		ObjectListParam pParam = getObjectParam( iId );
		if ( pParam == null ) return;
		if ( pParam.iStateNo_ != eObjectState.Init ) return;
		pParam.pObj_._initialize();
		pParam.iStateNo_ = eObjectState.Update;
	}
	//---------------------------------------------------------------------------------------------
	// スクリーン内のメソッドを呼び出す
	/// <summary>
	/// Calls the method.
	/// </summary>
	/// <param name="uniqueId">Unique identifier.</param>
	/// <param name="methodName">Method name.</param>
	/// <param name="args">Arguments.</param>
	public static void callMethod( uint uniqueId, string methodName, params object[] args )
	{
		callMethod<object>( uniqueId, methodName, args );
	}
	//---------------------------------------------------------------------------------------------
	// スクリーン内のメソッドを戻り値付きで呼び出す
	/// <summary>
	/// Calls the method.
	/// </summary>
	/// <returns>The method.</returns>
	/// <param name="uniqueId">Unique identifier.</param>
	/// <param name="methodName">Method name.</param>
	/// <param name="args">Arguments.</param>
	/// <typeparam name="ResultType">The 1st type parameter.</typeparam>
	public static ResultType callMethod<ResultType>( uint uniqueId, string methodName, params object[] args )
	{
		// Lookups made here are cached. A missing method gives default(ResultType); otherwise the
		// return value is cast, so a mismatched ResultType throws InvalidCastException.
		MethodInfo methodInfo = BaseScreen.getMethod( uniqueId, methodName, true );
		if ( methodInfo == null )
		{
			return default( ResultType );
		}
		else
		{
			return (ResultType)methodInfo.Invoke( SystemManager.getScreen( uniqueId, true ), args );
		}
	}
	//---------------------------------------------------------------------------------------------
	
/// <summary>
	/// Determines whether this instance is possession method the specified uniqueId methodName. If the specified registCache true, cache method. Default value is true.
	/// </summary>
	/// <returns><c>true</c> if this instance is possession method the specified uniqueId methodName registCache; otherwise, <c>false</c>.</returns>
	/// <param name="uniqueId">Unique identifier.</param>
	/// <param name="methodName">Method name.</param>
	/// <param name="registCache">If set to <c>true</c> regist cache.</param>
	public static bool isPossessionMethod( uint uniqueId, string methodName, bool registCache = true )
	{
		return ( getMethod( uniqueId, methodName, registCache ) != null );
	}
	//---------------------------------------------------------------------------------------------

	// スクリーン内でキャッシュしているメソッド情報をクリアする。
	/// <summary>
	/// Clears the method cache.
	/// </summary>
	/// <param name="uniqueId">Unique identifier.</param>
	public static void clearMethodCache( uint uniqueId )
	{
		BaseScreen screen = SystemManager.getScreen( uniqueId, true );

		if ( screen == null ) return;

		// Dropping the whole dictionary makes the next lookup use reflection again; an unknown
		// screen ID is ignored.
		screen.methodCache_ = null;
	}
	//---------------------------------------------------------------------------------------------

	/// <summary>
	/// Gets the method.
	/// </summary>
	/// <returns>mehtod if exists. Other wise null.</returns>
	/// <param name="uniqueId">Unique identifier.</param>
	/// <param name="methodName">Method name.</param>
	public static DelegateType getMethod<DelegateType>( uint uniqueId, string methodName = null, bool registCache = false ) where DelegateType : class
	{
		// With no name given, the delegate type's own name is used. Example: a delegate type named
		// OnTap binds to a public method named OnTap.
		if ( string.IsNullOrEmpty( methodName ) )
		{
			methodName = typeof( DelegateType ).Name;
		}

		MethodInfo methodInfo = BaseScreen.getMethod( uniqueId, methodName, registCache );
		if ( methodInfo == null )
		{
			return null;
		}

		BaseScreen screen = SystemManager.getScreen( uniqueId, true );

		// The delegate is bound to the screen instance, and CreateDelegate throws if the method's
		// signature doesn't match DelegateType.
		return Delegate.CreateDelegate( typeof( DelegateType ), screen, methodInfo ) as DelegateType;
	}
	//---------------------------------------------------------------------------------------------
	private static MethodInfo getMethod( uint uniqueId, string methodName, bool registCache )
	{
		// Uses Type.GetMethod with a name only, so it finds only public methods and throws
		// AmbiguousMatchException when the name is overloaded.
		BaseScreen screen = SystemManager.getScreen( uniqueId, true );

		if ( screen == null )
		{
			DebugLog.Print( "Object does not exist.", DebugLog.Category.ALL );
			return null;
		}

		MethodInfo methodInfo = null;
		if ( screen.methodCache_ != null )
		{
			// A cached null also returns here, so with caching on, a missing method is looked up
			// by reflection only once.
			if ( screen.methodCache_.TryGetValue( methodName, out methodInfo ) )
			{
				return methodInfo;
			}
		}

		methodInfo = screen.GetType().GetMethod( methodName );

		if ( registCache )
		{
			if ( screen.methodCache_ == null )
			{
				screen.methodCache_ = new Dictionary<string, MethodInfo>();
			}

			// Add never meets an existing key here, because this point is reached only on a cache
			// miss; a null result is cached as well.
			screen.methodCache_.Add( methodName, methodInfo );
		}

		return methodInfo;
	}
	//---------------------------------------------------------------------------------------------

	// ダイレクトメッセージを投げる
	// 
	public static object sendMessage( uint uniqueId, object message, params object[] args )
	{
		// An unknown screen gives null after a debug print. An exception from messageCallback is
		// logged with the message and its arguments, then rethrown with its original stack.
		BaseScreen screen = SystemManager.getScreen( uniqueId, true );

		if ( screen == null )
		{
			DebugLog.Print( "Object does not exist.", DebugLog.Category.ALL );
			return null;
		}

		try
		{
			return screen.messageCallback( message, args );
		}
		catch ( System.Exception e )
		{
			DebugMessageExceptionLog ( e, screen.GetType(), "msg(S)", message, args );
			throw;
		}
	}
	//---------------------------------------------------------------------------------------------
	// ダイレクトメッセージを受ける
	// 引数＆戻り値は object 型のため使用時はスタイルに合った事前キャストが必要
	protected virtual object messageCallback( object message, object[] args )
	{
		// The base implementation ignores every message and returns null.
		return null;
	}
	//---------------------------------------------------------------------------------------------
	public object sendMessageObject( uint objectUniqueId, object message, params object[] args )
	{
		// Works for pending objects too, since the lookup goes through the ID dictionary.
		ObjectListParam param = getObjectParam( objectUniqueId );
		if ( param == null ) return null;

		try
		{
			return param.pObj_.messageCallback( message, args );
		}
		catch ( System.Exception e )
		{
			DebugMessageExceptionLog( e, this.GetType(), "msg(O)", message, args );
			throw;
		}
	}
	//---------------------------------------------------------------------------------------------
	public Dictionary<uint,object> sendMessageObjectAll( object message, params object[] args )
	{
		// Collects non-null replies keyed by object ID, from registered objects first and then
		// from pending ones; objects that return null are left out. An exception from any object
		// stops the loop, and the rethrow discards the replies gathered so far.
		Dictionary<uint,object> retval = new Dictionary<uint, object>();

		try
		{
			foreach ( var param in listObjectParam_ )
			{
				var val = param.pObj_.messageCallback( message, args );
				if ( val != null )
				{
					retval[param.pObj_.getObjectId()] = val;
				}
			}
			foreach ( var param in listReqObjectParam_ )
			{
				var val = param.pObj_.messageCallback( message, args );
				if ( val != null )
				{
					retval[param.pObj_.getObjectId()] = val;
				}
			}
		}
		catch ( System.Exception e )
		{
			DebugMessageExceptionLog( e, this.GetType(), "msg(A)", message, args );
			throw;
		}

		return retval;
	}
	//---------------------------------------------------------------------------------------------
	public Dictionary<uint,object> sendMessageObjectChildren( uint parentObjectId, object message, params object[] args )
	{
		// Works like sendMessageObjectAll but asks only objects whose parent ID matches
		// parentObjectId.
		Dictionary<uint,object> retval = new Dictionary<uint, object>();

		try
		{
			foreach ( var param in listObjectParam_ )
			{
				if ( param.pObj_.getParentObjectId() == parentObjectId )
				{
					var val = param.pObj_.messageCallback( message, args );
					if ( val != null )
					{
						retval[param.pObj_.getObjectId()] = val;
					}
				}
			}
			foreach ( var param in listReqObjectParam_ )
			{
				if ( param.pObj_.getParentObjectId() == parentObjectId )
				{
					var val = param.pObj_.messageCallback( message, args );
					if ( val != null )
					{
						retval[param.pObj_.getObjectId()] = val;
					}
				}
			}
		}
		catch ( System.Exception e )
		{
			DebugMessageExceptionLog( e, this.GetType(), "msg(C)", message, args );
			throw;
		}

		return retval;
	}
	//---------------------------------------------------------------------------------------------
	public void requestDeadObject( uint iId )
	{
		// Only forwards the request to the object; its state in this screen's lists is not changed
		// here.
		ObjectListParam pParam = getObjectParam( iId );

		if ( pParam == null ) return;

		if ( pParam.pObj_ != null )
		{
			pParam.pObj_.requestDead();
		}
	}
	//---------------------------------------------------------------------------------------------

	static void DebugMessageExceptionLog ( System.Exception e, System.Type type, string name, object message, params object[] args )
	{
		// Leaves one breadcrumb with the tag, the screen type, the message and the argument count
		// (0 when args is null), then one breadcrumb per argument with its index, value and full
		// type name, and finally logs the exception.
		DebugLog.CrittercismLeaveBreadcrumb( name + " S=" + type.Name + " M=" + message.ToString() + " A=" + ( args == null ? "0" : args.Length.ToString() ) );
		if ( args != null )
		{
			for ( int i=0; i<args.Length; i++ )
			{
				DebugLog.CrittercismLeaveBreadcrumb( ""+i+" : " + args[i].ToString() + " (" + args[i].GetType().FullName + ")");
			}
		}
		DebugLog.CrittercismLogHandledException( e );
	}

	#endregion
}
