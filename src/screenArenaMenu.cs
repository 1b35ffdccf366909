/*
 * Runs the arena menu screen inside my page. Load requests the UI_16 scene and the stage and sky
 * prefabs, and loadwait polls until they are ready. Initialize pulls event flags, arena data and
 * ranking state from my page, and start builds the 3D stage, the persistent menu object and a
 * hidden background copy. Update runs a step machine: it launches a check_arena event screen,
 * waits for it to close, then swaps one category object (Top, EnemyList, Confirm) whenever
 * iNextCategory_ changes, and finishes through EndWait/End. messageCallback routes messages
 * between my page, the menu object and the current category. End and endwait send the party deck
 * to the server only if it changed since start.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// マイページ 闘技大会MENU.
/// </summary>
public class screenArenaMenu : BaseScreen
{
	/// <summary>
	/// Start runs once to open the event, Ready and Idle alternate while categories change, and
	/// EndWait leads to End.
	/// </summary>
	public enum eStep : int
	{
		None = 0,
		Start,
		Ready,
		Idle,
		
		EndWait,
		End,

		_Max
	}

	/// <summary>
	/// _Max is used as the "no category yet" value for iCurrentCategory_; Ready copies
	/// iNextCategory_ over it.
	/// </summary>
	public enum eCategory : int
	{
		Top = 0,
		EnemyList,
		Confirm,
		
		_Max
	}

	public enum eReceiveMessage : int
	{
		ChangeCategory = 0,
		NextCategory,
		PrevCategory,
		IsEvent,
		SetEnemyInfo,
		GetEnemyInfo,
		SetEnemyList,
		GetEnemyList,
		UpdatePlayerBattleData,
		GetUpdatePlayerBattleData,
		GameStart,
		IsRankingStart,
	}

	public enum eSendMessage : int
	{
		Close = 0,
		IsClose,
	}

	public const float BG_COLOR_TIMER = 0.5f;		// 背景ALPHA変化時間

	/// <summary>
	/// The default stage number; initialize replaces it with the ranking event's bg_image_no in
	/// ranking mode.
	/// </summary>
	private const int STAGE_NO = 10;				// ステージ番号

	/// <summary>
	/// 選択しているプレイヤーデータ
	/// </summary>
	public class PlayerBattleData
	{
		public int deck_no;
		public List<INetReqMypages_getSyncMypageData.SPartyDeck> partyDeckList;
	}

	/// <summary>
	/// Set by the screenMyPage ScreenId message; every message sent to my page goes through this
	/// id.
	/// </summary>
	private uint iMyPageScreenId_;				// マイページID.
	private uint objectMenuId_;					// マイページオブジェクト.
	/// <summary>
	/// The object of the current category; each category change replaces it, while objectMenuId_
	/// stays for the screen's life.
	/// </summary>
	private uint objectId_;						// 表示オブジェクト.
	private eCategory iCurrentCategory_;		// 現在のカテゴリ.
	private eCategory iNextCategory_;			// 次のカテゴリ.
	private eStep iStep_;						// ステップ.
	private List<uint> listResourceUniqueId_;	// リソースのユニークID.

	private GameObject[] pStage_;				// ステージ.
	private GameObject[] pSky_;					// 空.
	private GameObject objectBg_ = null;		// 背景.
	private bool bBgEnableFlag_;				// 背景フラグ.
	/// <summary>
	/// bgDelta_ is the fade length in seconds and bgTimer_ the time elapsed; a bgDelta_ above zero
	/// means a fade is running.
	/// </summary>
	private float bgTimer_;						// 背景タイマー.
	private float bgDelta_;						// 背景デルタ.
	private Color bgColor_ = new Color( 1.0f, 1.0f, 1.0f, 0.0f );			// 背景Color( ON )
	private Color bgColorDestination_ = new Color( 0.0f, 0.0f, 0.0f, 0.0f );	// 背景目標Color( OFF )
	private Color bgColorStart_ = new Color( 0.0f, 0.0f, 0.0f, 0.0f );		// 背景開始Color( OFF )
	private int stageNo_ = STAGE_NO;		// ステージNo

	private INetReqKenkas_getOpponentData.SOpponent	m_EnemyInfo = null;		// 対戦相手
	private List<INetReqKenkas_getOpponentData.SOpponent> m_EnemyList = null;// 対戦相手リスト

	/// <summary>
	/// The baseline deck data taken in start and on the UpdatePlayerBattleData message;
	/// GetUpdatePlayerBattleData compares against it.
	/// </summary>
	private PlayerBattleData partyBattleData_ = null;			// 選択しているプレイヤーデータ
	private INetReqQuests_setPlayerBattleData netReqSetPlayerBattleData_;

	/// <summary>
	/// Set by GameStart; when true, EndWait does not send my page back to Home.
	/// </summary>
	private bool gameFlg_ = false;

	/// <summary>
	/// Set by the last Next, Prev or ChangeCategory message; createCategory reads it to choose the
	/// EnemyList constructor argument.
	/// </summary>
	private eChangeCategoryType m_ChangeCategoryType = eChangeCategoryType.Next;
	private enum eChangeCategoryType
	{
		Next,		// 次へ
		Prev,		// 戻る
		Other,		// その他
	}

	private INetReqEventScripts_setEventFlags.SEventScriptFlags	eventFlags_;		// 新イベント
	private INetReqKenkas_getMyScore.SArenaRef arenaData_;							// 闘技大会情報
	/// <summary>
	/// Nonzero while the check_arena event screen exists; Idle waits for it to die before building
	/// the first category.
	/// </summary>
	private uint iScriptScreenId_ = 0;												// スクリプトのスクリーンID

	private bool	rankingFlag_ = false;		// ランキングイベントフラグ
	private bool	rankingStartFlag_ = false;	// ランキングイベント開始フラグ
	private INetReqHomes_getHomeData.SArenaEvent	arenaEvent_;				// ランキングイベント

	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public screenArenaMenu()
	{
		// Starting at Top with current set to _Max, the first category is built only after the
		// event screen closes.
		listResourceUniqueId_ = new List<uint>();
		iNextCategory_ = eCategory.Top;
		iCurrentCategory_ = eCategory._Max;
		iStep_ = eStep.Start;
	}
	
	/// <summary>
	/// ボタンメッセージの送信
	/// </summary>
	/// <param name="pParam"></param>
	/// <returns></returns>
	public override bool sendButtonMessage( InputReceiveParam pParam )
	{
		return base.sendButtonMessage( pParam );
	}

	/// <summary>
	/// カテゴリー作成
	/// </summary>
	private void createCategory()
	{
		// Each branch asks the menu object for its UI root by EUi16Object, adds the new object
		// under it and stores its id; ranking mode uses the event variant of the top page.
		switch (iNextCategory_)
		{
		case eCategory.Top:
			BaseObject homeObject;
			if (rankingFlag_)
			{
			    homeObject = new objectArenaMenuTopEvent();
			    objectId_ = addObject( homeObject, sendMessageObject( objectMenuId_, objectArenaMenu.eReceiveMessage.GetManageGameObject, new object[]{EUi16Object.EventTop} ) as GameObject );
			}
			else
			{
				homeObject = new objectArenaMenuTop();
				objectId_ = addObject( homeObject, sendMessageObject( objectMenuId_, objectArenaMenu.eReceiveMessage.GetManageGameObject, new object[]{EUi16Object.Top} ) as GameObject );
			}
			break;

		case eCategory.EnemyList:
			// EnemyList gets true only when reached through Prev (back from Confirm); Next and
			// Other both take the default false.
			switch (m_ChangeCategoryType)
			{
			case eChangeCategoryType.Next:
			default:
				homeObject = new objectArenaMenuEnemyList( false );
				break;
			case eChangeCategoryType.Prev:
				homeObject = new objectArenaMenuEnemyList( true );
				break;
			}
			objectId_ = addObject( homeObject, sendMessageObject( objectMenuId_, objectArenaMenu.eReceiveMessage.GetManageGameObject, new object[]{EUi16Object.EnemyList} ) as GameObject );
			break;
		
		case eCategory.Confirm:
			homeObject = new objectArenaMenuConfirm();
			objectId_ = addObject(  homeObject, sendMessageObject( objectMenuId_, objectArenaMenu.eReceiveMessage.GetManageGameObject, new object[]{EUi16Object.Confirm} ) as GameObject );
			break;
		}
		// If iNextCategory_ matches no case, no object is added and objectId_ keeps the previous
		// id.
		initializeImmediate( objectId_ );
	}

	/// <summary>
	/// カテゴリー破棄
	/// </summary>
	private void releaseCategory()
	{
		// Marks the current category object dead, then warns if a network error callback is still
		// registered and clears it before the next category is created.
		sendObjectDead( objectId_ );
		if (!NetBaseObject.isReleasedErrorCallback())
		{		/* エラー発生検出 */
			Debug.LogWarning("warning : Network error callback is not release!!");
		}
		NetBaseObject.releaseErrorCallBack();
	}

	/// <summary>
	/// 背景ON/OFF.
	/// </summary>
	/// <param name="bFlag"></param>
	private void setBgEnable( bool bFlag, Color color, float timer )
	{
		// Starts a fade from the current color to color over timer seconds. Enabling shows the
		// object at once; disabling leaves it visible until updateBg finishes the fade.
		bBgEnableFlag_ = bFlag;

		bgTimer_ = 0.0f;
		bgDelta_ = timer;
		bgColorStart_ = bgColor_;
		bgColorDestination_ = color;

		if( bBgEnableFlag_ )
		{
			Utility.setActiveFlagGameObject( objectBg_, true );
		}
	}
	
	/// <summary>
	/// 背景取得.
	/// </summary>
	/// <returns></returns>
	private bool isBgBusy()
	{
		// Ready waits on this, so a running fade delays the category switch.
		if( 0.0f < bgDelta_ )
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// 背景更新.
	/// </summary>
	private void updateBg()
	{
		// Blends linearly from start to destination. Example: with timer 0.5 and alpha going from
		// 0 to 1, after 0.2 s alpha is 0.4. At the end the color snaps to the destination, both
		// timers reset to 0, and a disabled background is hidden.
		if( 0.0f < bgDelta_ )
		{
			bgTimer_ += Iphys.getDelta();
			if( bgDelta_ <= bgTimer_ )
			{
				bgColor_ = bgColorDestination_;
				
				// フラグ更新.
				bgTimer_ = 0.0f;
				bgDelta_ = 0.0f;
				
				if( false == bBgEnableFlag_ )
				{
					Utility.setActiveFlagGameObject( objectBg_, false );
				}
			}
			else
			{
				bgColor_ = bgColorStart_ + (bgColorDestination_ - bgColorStart_)*( bgTimer_/bgDelta_ );
			}
		}
		
		// The color is applied on every call, even when no fade is running.
		Utility.setColorGameObject( objectBg_, bgColor_ );
	}

	/// <summary>
	/// イベント開始
	/// </summary>
	private void startEvent()
	{
		// In ranking mode the event gets a new SArenaRef with battle_point 0 instead of my page's
		// arena data.
		EventParam param = null;
		if (rankingFlag_)
		{
			INetReqKenkas_getMyScore.SArenaRef arenaData = new INetReqKenkas_getMyScore.SArenaRef();
			arenaData.battle_point = 0;
			param = new EventParam("check_arena", eventFlags_, arenaData);
		}
		else
		{
			param = new EventParam("check_arena", eventFlags_, arenaData_);
		}

		BaseScreen script = new screenEvent(param);
		iScriptScreenId_ = SystemManager.addScreen(ref script, "Event");

		// Shortcuts are backed up and disabled while the event runs; Idle restores them when the
		// event screen dies.
		BaseScreen.sendMessage( iMyPageScreenId_, screenMyPage.eReceiveMessage.BackupShortcut, new object[]{ 0 } );
		BaseScreen.sendMessage( iMyPageScreenId_, screenMyPage.eReceiveMessage.SetShortcutDisable, new object[]{ 0 } );
	}
	
	/// <summary>
	/// 更新.
	/// </summary>
	public override void update()
	{
		switch( iStep_ )
		{
		case eStep.Start:
			// Start only opens the event; the category waits in Ready/Idle.
			startEvent();
			iStep_ = eStep.Ready;
			break;
		
		case eStep.Ready:
			// While the background is fading, Ready stays in place; once it stops, the requested
			// category becomes current.
			if( true == isBgBusy() )
			{
				break;
			}
			
			iCurrentCategory_ = iNextCategory_;
			iStep_ = eStep.Idle;
			break;
			
		case eStep.Idle:
			// While an event screen id is held, category changes are not acted on; the first
			// category is built only once that screen is gone.
			if (iScriptScreenId_ != 0)
			{
				if (!SystemManager.isScreenAlive(iScriptScreenId_))
				{
					iScriptScreenId_ = 0;
					BaseScreen.sendMessage( iMyPageScreenId_, screenMyPage.eReceiveMessage.RestoreShortcut, new object[]{ 0 } );

					// チュートリアルチェック
					if (GameManager.getScreenTutorialId() != 0)
					{
						screenTutorial script = GameManager.getScreenTutorial();
						if (script != null)
						{
							script.SetCategory(screenTutorial.eCategory.Arena);
							script.AddStep();
						}
					}
						
					// iCurrentCategory_ already equals iNextCategory_ here, so this builds the
					// category chosen before the event.
					releaseCategory();
					createCategory();
				}
			}
			else
			{
				// A requested change rebuilds the category, then Ready waits for the background
				// before syncing iCurrentCategory_.
				if( iNextCategory_ != iCurrentCategory_ )
				{
					releaseCategory();
					createCategory();
					iStep_ = eStep.Ready;
				}
			}
			break;
		
		
		case eStep.EndWait:
			// Unless GameStart arrived, my page is sent back to its Home category.
			if (!gameFlg_)
			{
				BaseScreen.sendMessage( iMyPageScreenId_, screenMyPage.eReceiveMessage.ChangeCategory, new object[]{ screenMyPage.eCategory.Home } );
			}
			iStep_ = eStep.End;
			break;
		
		case eStep.End:
			// releaseCategory is called again on every update while the step stays at End.
			releaseCategory();
			break;
		}
		
		// The base update runs after the step logic on every call.
		base.update();
	}

	/// <summary>
	/// 空読み中か.
	/// </summary>
	public override bool readywait()
	{
		// No pre-read wait is needed for this screen.
		return false;
	}

	/// <summary>
	/// 開始.
	/// </summary>
	public override void start()
	{
		// 選択デッキ
		UpdatePlayerBattleData();

		// 地面
		GameObject objectModeRoot = GameObject.Find ("MyPage_3d_Root/Anchor/ModelRoot/Stage" );
		// The shared stage root is moved and scaled by 640, so each ±1 local x offset below is one
		// full stage width.
		objectModeRoot.transform.localPosition = new Vector3( 0.0f, 180.0f, 0.0f );
		objectModeRoot.transform.localScale = new Vector3( 640.0f, 640.0f, 1.0f );
		
		// Three copies of the stage and the sky are placed at local x offsets -1, 0 and +1 (from
		// i-1), side by side, and moved to layer 18.
		pStage_ = new GameObject[ 3 ];
		pSky_ = new GameObject[ 3 ];
		
		// Index 0 is the stage prefab and index 1 the sky prefab, matching the order of requests
		// in load.
		UnityEngine.Object pStageBase = ResourceManager.getPrefab( listResourceUniqueId_[0] );
		UnityEngine.Object pSkyBase = ResourceManager.getPrefab( listResourceUniqueId_[1] );
		Vector3 pos;
		for( int i=0;i<3;++i)
		{
			pStage_[ i ] = UnityEngine.Object.Instantiate( pStageBase ) as GameObject;
			pStage_[i].name = pStageBase.name;
			pStage_[i].transform.parent = objectModeRoot.transform;
			
			pos = pStage_[ i ].transform.localPosition;
			pos.x += (i-1);
			
			pStage_[ i ].transform.localPosition = pos;
			pStage_[ i ].transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
			pStage_[ i ].transform.localRotation = pStage_[ i ].transform.localRotation;
			Utility.changeLayer( pStage_[i], 18);
			
			pSky_[ i ] = UnityEngine.Object.Instantiate( pSkyBase ) as GameObject;
			pSky_[i].name = pSkyBase.name;

			pSky_[i].transform.parent = objectModeRoot.transform;
			
			pos = pSky_[ i ].transform.localPosition;
			pos.x += (i-1);
			
			pSky_[ i ].transform.localPosition = pos;
			pSky_[ i ].transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
			pSky_[ i ].transform.localRotation = pSky_[i].transform.localRotation;
			Utility.changeLayer( pSky_[i], 18);
		}
        // My page's own background is turned off here; release turns it back on with SetBgEnable.
        BaseScreen.sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.SetBgDisable, new object[] { 0.5f });

        // アリーナオブジェクト.
        objectMenuId_ = addObject(new objectArenaMenu(), "UI_16");

        // 即時初期化
        initializeImmediate(objectMenuId_);

        // 背景表示
        GameObject pRoot = ResourceManager.getLoadedGameObject("UI_03_mypage");
        GameObject pRootOriginal = Utility.getGameObject(pRoot, "UI_03_bg_Root");
        GameObject pOrigObject = Utility.getGameObject(pRootOriginal, "UI_03_bg");

        // A copy of my page's background is made at depth 0 with alpha 0 and hidden; setBgEnable
        // and updateBg fade it.
        objectBg_ = Utility.cloneGameObject(pOrigObject, pOrigObject.name + "_home",true);
        Utility.setDepth(objectBg_, 0);
        bgColor_.a = 0.0f;
        Utility.setActiveFlagGameObject(objectBg_, false);
	}
	
	/// <summary>
	/// 空読み.
	/// </summary>
	public override bool loadwait()
	{
		// Returning true means keep waiting. It waits for every requested prefab, then for the
		// UI_16 scene, then until my page reports that the old screen is gone (reply 1 means it is
		// still alive).
		if (listResourceUniqueId_ != null)
		{
			foreach( uint uniqueId in listResourceUniqueId_ )
			{
				if( false == ResourceManager.isLoaded( uniqueId ) )
				{
					return true;
				}
			}
		}

		if( false == isLoadedScene( "UI_16", "UI_16_Root" ) )
		{
			return true;
		}

		object message = BaseScreen.sendMessage( iMyPageScreenId_, screenMyPage.eReceiveMessage.OldScreeAlive, new object[]{} );
		if( null != message )
		{
			int i = (int)message;
			if( 1 == i )
			{
				return true;
			}
		}
		
		{
			// The screen size is applied to the menu camera anchor only after every wait above has
			// passed.
			string[] szAspectList = new string[]{ "UI_16_festa-menu_Root/Camera/Anchor" };
			SystemManager.SetSceneScreenSize( szAspectList );
		}

		return false;
	}
	
	/// <summary>
	/// ロード.
	/// </summary>
	public override void load()
	{
		base.load();

		// The two prefab requests that follow must keep this order, because start indexes the list
		// as [0] for the stage and [1] for the sky.
		requestLoadScene( "UI_16", "UI_16_festa-menu_Root", true );
		
		string szResourceName;
		uint uniqueId;
		
		// The resources are chosen by stageNo_, which is STAGE_NO unless initialize has set a
		// ranking bg_image_no.
		szResourceName = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.StagePrefab, stageNo_);
		uniqueId = ResourceManager.requestLoad( szResourceName, EResourceDataType.PREFAB, EResourceLocation.OVER_RIDE );
		listResourceUniqueId_.Add( uniqueId );
		
		szResourceName = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.StageSkyPrefab, stageNo_);
		uniqueId = ResourceManager.requestLoad( szResourceName, EResourceDataType.PREFAB, EResourceLocation.OVER_RIDE );
		listResourceUniqueId_.Add( uniqueId );
	}

	/// <summary>
	/// 終了
	/// </summary>
	public override void end()
	{
		// The current category is asked to close; endwait later polls it with IsClose.
		if( isObjectAlive( objectId_ ) )
		{
			sendMessageObject( objectId_, eSendMessage.Close, new object[]{} );
		}

		// A non-null result means the deck number or the deck list changed, so a save request is
		// started with the loading indicator shown.
		PlayerBattleData updatePlayerBattleData = GetUpdatePlayerBattleData();
		if (updatePlayerBattleData != null)
		{
			netReqSetPlayerBattleData_ = new INetReqQuests_setPlayerBattleData(updatePlayerBattleData.deck_no, updatePlayerBattleData.partyDeckList, null);
			
			// インジケータ有効
			GameManager.getScreenResident().getIndicator().setDisp(true);
		}
		else
		{
			netReqSetPlayerBattleData_ = null;
		}
		
	}

	/// <summary>
	/// 終了待ち.
	/// </summary>
	public override bool endwait()
	{
		// Holds until the save request ends, then hides the indicator; with no request this part
		// is skipped.
		if (netReqSetPlayerBattleData_ != null)
		{
			if (netReqSetPlayerBattleData_.isEnd() == false)
			{
				return true;
			}

			
			// インジケータ無効
			GameManager.getScreenResident().getIndicator().setDisp(false);
			netReqSetPlayerBattleData_ = null;
		}

		if( isObjectAlive( objectId_ ) )
		{
			// When the return-to-title skip flag is set, the screen does not wait for the category
			// to close. A reply that is not a bool also does not hold it.
			if (GameManager.getReturnTitleSkipEndFlag() == false)
			{
				object message = sendMessageObject( objectId_, eSendMessage.IsClose, new object[]{} );
				if( message is bool )
				{
					if( false == (bool)message )
					{
						return true;
					}
				}
			}
		}

		if (!NetBaseObject.isReleasedErrorCallback())
		{		/* エラー発生検出 */
			Debug.LogWarning("warning : Network error callback is not release!!");
		}
		NetBaseObject.releaseErrorCallBack();

		return false;
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	public override void initialize()
	{
		// Event flags and arena data are read from my page; startEvent passes them into the
		// check_arena event.
		eventFlags_ = (INetReqEventScripts_setEventFlags.SEventScriptFlags)BaseScreen.sendMessage( iMyPageScreenId_, screenMyPage.eReceiveMessage.GetEventFlags, new object[]{} );
		arenaData_ = (INetReqKenkas_getMyScore.SArenaRef)BaseScreen.sendMessage( iMyPageScreenId_, screenMyPage.eReceiveMessage.GetArenaData, new object[]{} );

		// アリーナランキングチェック
		if ((int)BaseScreen.sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.IsRanking, new object[] { }) == 1)
		{
			rankingFlag_ = true;
		}
		else
		{
			rankingFlag_ = false;
		}

		// アリーナランキングデータ取得
		arenaEvent_ = (INetReqHomes_getHomeData.SArenaEvent)BaseScreen.sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.GetRankingData, new object[] { });
		// Only an event_start_flag of 1 counts as started; IsRankingStart reports this flag.
		if (arenaEvent_.event_start_flag == 1)
		{
			rankingStartFlag_ = true;
		}
		else
		{
			rankingStartFlag_ = false;
		}

		// Ranking mode uses the event's background stage, which load then requests.
		if (rankingFlag_)
		{
			stageNo_ = arenaEvent_.bg_image_no;
		}
	}
	
	/// <summary>
	/// 解放.
	/// </summary>
	public override void release()
	{
		// スクリプトスクリーン解放
		if (iScriptScreenId_ != 0)
		{
			// An event screen that is still open is removed together with this screen.
			SystemManager.requestDelScreen(iScriptScreenId_);
		}

		// ログ＆メッセージ
		DebugLog.Print("Release MyPage Arena Menu", DebugLog.Category.ALL);

		// ステージ
		if (pStage_ != null)
		{
			foreach (GameObject obj in pStage_)
			{
				Utility.DestroyImmediate(obj);
			}
			pStage_ = null;
		}
		
		if (pSky_ != null)
		{
			foreach (GameObject obj in pSky_)
			{
				Utility.DestroyImmediate(obj);
			}
			pSky_ = null;
		}

		if( null != objectBg_ )
		{
			Utility.DestroyImmediate( objectBg_ );
		}
		
		pStage_ = null;
		pSky_ = null;
		objectBg_ = null;
		
		if( null != listResourceUniqueId_ )
		{
			foreach( uint uniqueId in listResourceUniqueId_ )
			{
				// Each requested prefab is released, and the list is emptied so its ids are not
				// reused.
				ResourceManager.release( uniqueId, true );
			}
		}
		listResourceUniqueId_.Clear();
		
		// Restores my page's background, which start turned off.
		BaseScreen.sendMessage( iMyPageScreenId_, screenMyPage.eReceiveMessage.SetBgEnable, new object[]{ Color.white, 0.5f } );
	}

	/// <summary>
	/// メッセージコールバック関数.
	/// </summary>
	/// <param name="message"></param>
	/// <param name="args"></param>
	/// <returns></returns>
	protected override object messageCallback( object message, object[] args )
	{
		// Messages for my page are forwarded to it, and its ScreenId message stores the id. Menu
		// messages go to the menu object, and UnitIcon messages go to the current category. The
		// screen's own messages are handled below.
		if( message is screenMyPage.eReceiveMessage )
		{
			return sendMessage( iMyPageScreenId_, message, args );
		}
		else if( message is screenMyPage.eSendMessage )
		{
			screenMyPage.eSendMessage eMessage = (screenMyPage.eSendMessage)(int)message;
			switch( eMessage )
			{
			case screenMyPage.eSendMessage.ScreenId:
				if( false == Utility.typeCheck( args, new Type[]{typeof(uint)} ) )
				{
					DebugLog.PrintError( "argument error", DebugLog.Category.ALL );
				}
				else
				{
					iMyPageScreenId_ = (uint)args[0];
					return null;
				}
				break;
			}
		}
		else if( message is objectArenaMenu.eReceiveMessage )
		{
			return sendMessageObject( objectMenuId_, message, args );
		}
		else if( message is UnitIcon.eMessage )
		{
			return sendMessageObject( objectId_, message, args );
		}
		else if( message is eReceiveMessage )
		{
			bool bIsEnd = false;
			
			eReceiveMessage eMessage = (eReceiveMessage)(int)message;
			switch( eMessage )
			{
			case eReceiveMessage.ChangeCategory:
				if( false == Utility.typeCheck( args, new Type[]{ typeof(eCategory) } ) )
				{
					DebugLog.PrintError( "argument error", DebugLog.Category.ALL );
				}
				else
				{
					// The change is only recorded here; Idle performs it on the next update.
					iNextCategory_ = (eCategory)(int)args[0];
					
					if( true == bIsEnd )
					{
						iStep_ = eStep.EndWait;
						iNextCategory_ = iCurrentCategory_;
					}

					m_ChangeCategoryType = eChangeCategoryType.Other;
					return null;
				}
				break;

			case eReceiveMessage.NextCategory:
				// Moves one category forward, Top to EnemyList to Confirm. Next from Confirm ends
				// the screen instead: the step becomes EndWait and next is reset to current, so
				// Idle does not rebuild.
				switch( iCurrentCategory_ )
				{
				case eCategory.Top:			iNextCategory_ = eCategory.EnemyList;		break;		// 対戦相手
				case eCategory.EnemyList:	iNextCategory_ = eCategory.Confirm;			break;		// 確認
				case eCategory.Confirm:		bIsEnd = true;								break;
				}
				
				if( true == bIsEnd )
				{
					iStep_ = eStep.EndWait;
					iNextCategory_ = iCurrentCategory_;
				}

				m_ChangeCategoryType = eChangeCategoryType.Next;
				return null;

			case eReceiveMessage.PrevCategory:
				// Mirror of NextCategory: Confirm goes back to EnemyList, EnemyList to Top, and
				// Prev from Top ends the screen.
				switch( iCurrentCategory_ )
				{
				case eCategory.Top:			bIsEnd = true;								break;
				case eCategory.EnemyList:	iNextCategory_ = eCategory.Top;				break;		// トップ
				case eCategory.Confirm:		iNextCategory_ = eCategory.EnemyList;		break;		// 対戦相手
				}
				
				if( true == bIsEnd )
				{
					iStep_ = eStep.EndWait;
					iNextCategory_ = iCurrentCategory_;
				}

				m_ChangeCategoryType = eChangeCategoryType.Prev;
				return null;

			case eReceiveMessage.IsEvent:
				// Returns 1 while the check_arena event screen id is held, and 0 otherwise.
				if (iScriptScreenId_ != 0)
				{
					return 1;
				}
				return 0;

			case eReceiveMessage.SetEnemyInfo:
				if (false == Utility.typeCheck(args, new Type[] { typeof(INetReqKenkas_getOpponentData.SOpponent) }))
				{
					DebugLog.PrintError("argument error", DebugLog.Category.ALL);
				}
				else
				{
					m_EnemyInfo = (INetReqKenkas_getOpponentData.SOpponent)args[0];
					return null;
				}
				break;

			case eReceiveMessage.GetEnemyInfo:
				return m_EnemyInfo;

			case eReceiveMessage.SetEnemyList:
				if (false == Utility.typeCheck(args, new Type[] { typeof(List<INetReqKenkas_getOpponentData.SOpponent>) }))
				{
					DebugLog.PrintError("argument error", DebugLog.Category.ALL);
				}
				else
				{
					m_EnemyList = (List<INetReqKenkas_getOpponentData.SOpponent>)args[0];
					return null;
				}
				break;

			case eReceiveMessage.GetEnemyList:
				return m_EnemyList;

			case eReceiveMessage.UpdatePlayerBattleData:
				UpdatePlayerBattleData();
				return null;
				
			case eReceiveMessage.GetUpdatePlayerBattleData:
				return GetUpdatePlayerBattleData();

			case eReceiveMessage.GameStart:
				gameFlg_ = true;
				return null;
			case eReceiveMessage.IsRankingStart:
				// Returns a boxed bool taken from the ranking event's start flag.
				return rankingStartFlag_;
			}
		}
		// ダイアログ消す
		if (message is objectUnitSpaceDialog.eSendMessage)
		{
			sendMessageObject(objectId_, message, args);
		}

		// ダイアログ消す
		if (message is objectItemSpaceDialog.eSendMessage)
		{
			sendMessageObject(objectId_, message, args);
		}
		//  装備ダイアログ
		if (message is objectEquipSpaceDialog.eSendMessage)
		{
			sendMessageObject(objectId_, message, args);
		}
		if (message is objectCostOverDialog.eSendMessage)
		{
			sendMessageObject(objectId_, message, args);
		}
		if (message is objectFightTicketDialog.eSendMessage) {
			sendMessageObject(objectId_, message, args);

		}
		if( message is objectArenaMenuConfirm.eMessagePress )
		{
			sendMessageObject( objectId_, message, args );
		}

		return null;
	}

	/// <summary>
	/// プレイヤー情報更新
	/// 現時点で画面戻ってきた時に更新がかかってないと更新扱いにしない様にしてるのもあるので
	/// デッキ選択画面で切り替えてて呼んだとしても変更する前は動かない
	/// </summary>
	private void UpdatePlayerBattleData()
	{
		// Reads the current deck list and the player's deck_no from my page and stores them,
		// through Utility.objectClone, as the baseline for later comparison.
		List<INetReqMypages_getSyncMypageData.SPartyDeck> deckList = BaseScreen.sendMessage( iMyPageScreenId_, screenMyPage.eReceiveMessage.GetPartyDeckList, new object[]{} ) as List<INetReqMypages_getSyncMypageData.SPartyDeck>;
		INetReqMypages_getSyncMypageData.SPlayerData playerData = BaseScreen.sendMessage( iMyPageScreenId_, screenMyPage.eReceiveMessage.GetPlayerData, new object[]{} ) as INetReqMypages_getSyncMypageData.SPlayerData;
		
		PlayerBattleData playerBattleData = new PlayerBattleData();
		playerBattleData.deck_no = playerData.deck_no;
		playerBattleData.partyDeckList = deckList;

		partyBattleData_ = Utility.objectClone<PlayerBattleData>(playerBattleData);
	}

	/// <summary>
	/// Compares my page's current data with the baseline. The list is set to null when it is the
	/// same as the baseline. The method returns null only when the list and deck_no are both
	/// unchanged. Example: deck_no 2→3 with the same list gives deck_no 3 and a null list; the same
	/// deck_no with an edited list gives both values.
	/// </summary>
	private PlayerBattleData GetUpdatePlayerBattleData()
	{
		List<INetReqMypages_getSyncMypageData.SPartyDeck> deckList = BaseScreen.sendMessage( iMyPageScreenId_, screenMyPage.eReceiveMessage.GetPartyDeckList, new object[]{} ) as List<INetReqMypages_getSyncMypageData.SPartyDeck>;
		INetReqMypages_getSyncMypageData.SPlayerData playerData = BaseScreen.sendMessage( iMyPageScreenId_, screenMyPage.eReceiveMessage.GetPlayerData, new object[]{} ) as INetReqMypages_getSyncMypageData.SPlayerData;
		
		PlayerBattleData playerBattleData = new PlayerBattleData();
		playerBattleData.deck_no = playerData.deck_no;

		// 外見判定
		if (Utility.isSameObject(partyBattleData_.partyDeckList, deckList))
		{
			playerBattleData.partyDeckList = null;
		}
		else
		{
			playerBattleData.partyDeckList = deckList;
		}
		
		// デッキ番号か編成が変わっていたら更新
		if (playerBattleData.deck_no == partyBattleData_.deck_no)
		{
			if (playerBattleData.partyDeckList == null)
			{
				return null;
			}
		}

		return playerBattleData;
	}
}
