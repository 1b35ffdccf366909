/*
 * Drives the arena battle's cockpit overlay: header plates, combo counters, character panels,
 * status-ailment balloons, the cut-in band and the start, finish, win and lose movies. Setup must
 * run first. It finds every UI object by path under the loaded scene's panel, clones the
 * per-character templates and registers each sub-cockpit in m_cockpitList. Update then does the
 * per-frame work: it steps a small state machine that swaps the remaining-turn digit, updates and
 * prunes the sub-cockpits, cycles ailment balloons every two seconds, and stops looping sounds and
 * the movie background once the movies end. The public Play/IsPlay methods start the movies and
 * report on them, and the header In/Out methods slide the plates.
 */
using UnityEngine;
using System.Collections.Generic;
using Common;

/**
  @class GameArenaCockpitManager
  @biref 闘技場シーンのコックピット管理
*/
public class GameArenaCockpitManager : GameCockpitManager
{
	/// <summary>
	/// The member order must match objName one for one, because GetObject indexes m_cockpitObjBase
	/// by (int)type. MAX is 44, which is the length of objName. NONE is -1 and is not a usable
	/// index.
	/// </summary>
	public enum ArenaCockpitType{
		NONE = -1,
		COCKPIT,					///< コックピット
		COMBO,						///< コンボ演出
		CRITICAL,					///< クリティカルシェイク
		GUARD,						///< ガードシェイク
		MISS,						///< ミス演出
		DAMAGE,						///< ダメージ数表示
		PLAYER_BASE,				///< プレイヤー用ベース
		PLAYER_1,					///< プレイヤー用キャラ1枚目
		PLAYER_2,					///< プレイヤー用キャラ2枚目
		PLAYER_3,					///< プレイヤー用キャラ3枚目
		PLAYER_4,					///< プレイヤー用キャラ4枚目
		ENEMY_BASE,					///< エネミー用ベース
		ENEMY_1,					///< エネミー用キャラ1枚目
		ENEMY_2,					///< エネミー用キャラ2枚目
		ENEMY_3,					///< エネミー用キャラ3枚目
		ENEMY_4,					///< エネミー用キャラ4枚目
		PLAYER_CONDITION,			///< プレイヤーの状態異常バルーン
		ENEMY_CONDITION,			///< エネミーの状態異常バルーン
		CUT_IN_BACK_ROOT,			///< カットイン帯背景ルート
		CUT_IN_BACK,				///< カットイン帯背景
		HEADER_ROOT,				///< ヘッダー全体
		HEADER_TURN,				///< ターン数
		HEADER_TURN_COUNT,			///< ターン数
		HEADER_PLAYER,				///< 味方側ステータス
		HEADER_PLAYER_NAME,			///< 味方側名前
		HEADER_PLAYER_TITLE_ROOT,	///< 味方側称号ルート
		HEADER_PLAYER_TITLE_TXT,	///< 味方側称号
		HEADER_ENEMY,				///< 敵側ステータス
		HEADER_ENEMY_NAME,			///< 機械側名前
		HEADER_ENEMY_TITLE_ROOT,	///< 機械側称号ルート
		HEADER_ENEMY_TITLE_TXT,		///< 機械側称号
		COMBO_PLAYER_ROOT,			///< プレイヤー側コンボ
		COMBO_ENEMY_ROOT,			///< エネミー側コンボ
		HEART,						///< ハート演出
		MOVIE_START,				///< ムービー試合開始
		MOVIE_FINISH,				///< ムービー試合終了
		MOVIE_WIN,					///< ムービー勝ち
		MOVIE_LOSE,					///< ムービー負け
		MOVIE_BG,					///< ムービー背景
		TOUCH_TEXT_ANCHOR,			///< TAP TO 文字アンカー
		TOUCH_TEXT,					///< TAP TO 文字
		BATTLE_SPPEDUP_ICON_ROOT,	///< 倍速ボタンアイコンルート
		BATTLE_SPPEDUP_ICON_OFF,	///< 倍速ボタンアイコンオフ
		BATTLE_SPPEDUP_ICON_ON,		///< 倍速ボタンアイコンオン
		MAX
	}

	/// <summary>
	/// Characters per side. The character, clone and condition arrays put the player side at
	/// indices 0 to 3 and the enemy side at 4 to 7.
	/// </summary>
	public const int ARENA_CHARA_MAX = 4;	///< 最大表示キャラ数

	protected const float TURN_CHANGE_WAIT_TIME = 0.5f;		///< ターン変更前の待ち時間
	protected const float TURN_CHANGE_VISIBLE_TIME = 1f;	///< ターンを変更する際に表示する時間

	/// <summary>
	/// Passed to ResourceManager.getLoadedGameObject in Setup. cameraName and panelName are child
	/// paths under the object it returns.
	/// </summary>
	readonly string sceneName = "UI_27";		///< シーン名
	readonly string cameraName = "Camera";		///< カメラ
	readonly string panelName = "Camera/Anchor/Panel";		///< パネル
	
	/// <summary>
	/// Child paths under the panel object, in ArenaCockpitType order. A path that is not found
	/// leaves its slot in m_cockpitObjBase null.
	/// </summary>
	private string[] objName = {
		"cockpit", 							///< コックピット
		"effect-combo", 					///< コンボ演出
		"effect-critical", 					///< クリティカルシェイク
		"effect-guard", 					///< ガードシェイク
		"damage-miss", 						///< 回避文字
		"damage", 							///< ダメージ数表示
		"cockpit/playerA/chara-card_player",///< プレイヤー用カード
		"cockpit/playerA",					///< プレイヤー用キャラ1枚目
		"cockpit/playerB",					///< プレイヤー用キャラ2枚目
		"cockpit/playerC",					///< プレイヤー用キャラ3枚目
		"cockpit/playerD",					///< プレイヤー用キャラ4枚目
		"cockpit/enemyA/chara-card_enemy",	///< エネミー用カード
		"cockpit/enemyA",					///< エネミー用キャラ1枚目
		"cockpit/enemyB",					///< エネミー用キャラ2枚目
		"cockpit/enemyC",					///< エネミー用キャラ3枚目
		"cockpit/enemyD",					///< エネミー用キャラ4枚目
		"ailment-balloon_pl",				///< プレイヤーの状態異常バルーン
		"ailment-balloon_em",				///< エネミーの状態異常バルーン
		"cut-back", 						///< カットイン帯背景ルート
		"cut-back/cut-back", 				///< カットイン帯背景
		"header-plate", 					///< ヘッダー全体
		"header-plate/header-plate_turn",	///< ターン数
		"header-plate/header-plate_turn/header-plate_turn-count",///< ターン数
		"header-plate/header-plate_player",	///< 味方側ステータス
		"header-plate/header-plate_player/header-plate_enemy-name",///< 味方側名前
		"header-plate/header-plate_player/degree-plate_player",///< 味方側称号ルート
		"header-plate/header-plate_player/degree-plate_player/degree-plate_player-name",///< 味方側称号
		"header-plate/header-plate_enemy",	///< 敵側ステータス
		"header-plate/header-plate_enemy/header-plate_enemy-name",///< 機械側名前
		"header-plate/header-plate_enemy/degree-plate_enemy",///< 機械側称号ルート
		"header-plate/header-plate_enemy/degree-plate_enemy/degree-plate_enemy-name",///< 機械側称号
		"combo-player",	 					///< プレイヤー側コンボ
		"combo-enemy",	 					///< エネミー側コンボ
		"heart", 							///< ハート演出
		"movie-start", 						///< ムービー試合開始
		"movie-finish", 					///< ムービー試合終了
		"movie-win", 						///< ムービー勝ち
		"movie-lose", 						///< ムービー負け
		"movie-bg", 						///< ムービー背景
		"touch-screen_anchor", 				///< TAP TO 文字アンカー
		"touch-screen_anchor/touch-screen", ///< TAP TO 文字
		"button-anchor", 					///< 倍速ボタンアイコンルート
		"button-anchor/button-rapid", 		///< 倍速ボタンアイコンオフ
		"button-anchor/button-rapid-02", 	///< 倍速ボタンアイコンオン
	};
	
	/// <summary>
	/// Built in Setup. Only the eleven CockpitType values added there resolve through
	/// GetObject(CockpitType).
	/// </summary>
	private Dictionary<CockpitType, ArenaCockpitType> typeChangeTbl = null;	///< タイプ変換テーブル
	
	/// <summary>
	/// Handles returned by PlayLoopSe. Zero means no loop is running; Update stops a loop and
	/// zeroes its handle once its movie stops.
	/// </summary>
	private uint m_loopSeIdStartMovie;//<! 試合開始ムービーSEのループID
	private uint m_loopSeIdWinMovie;//<! 勝ちムービーSEのループID

	private const Sofdec2Manager.MovieType MOVIE_TYPE_START		= Sofdec2Manager.MovieType._301;	///< ムービー試合開始
	private const Sofdec2Manager.MovieType MOVIE_TYPE_FINISH	= Sofdec2Manager.MovieType._304;	///< ムービー試合終了
	private const Sofdec2Manager.MovieType MOVIE_TYPE_WIN		= Sofdec2Manager.MovieType._302;	///< ムービー勝ち
	private const Sofdec2Manager.MovieType MOVIE_TYPE_LOSE		= Sofdec2Manager.MovieType._303;	///< ムービー負け
	
	protected GameArenaCockpitCutIn m_cutInObject;		///< カットオブジェクト

	/// <summary>
	/// All three start true, so the first TurnIn, PlayerNameIn or EnemyNameIn call does nothing
	/// until the matching Out has played.
	/// </summary>
	bool bTurnIn = true;		///< ターン数UI表示状態
	bool bPlayerNameIn = true;	///< 味方側ステータスUI表示状態
	bool bEnemyNameIn = true;	///< 機械側ステータスUI表示状態
	/// <summary>
	/// Tracks the movie background separately from the object's active state. Update reads only
	/// this flag to decide when to turn the background off.
	/// </summary>
	bool bMovieBgVisible = false;//< ムービー用背景表示状態

	protected GameCockpitComboCount	m_enemyComboCount;	///< エネミー用コンボオブジェクト

	protected UIMovieController m_movieStart;			///< ムービー試合開始
	protected UIMovieController m_movieFinish;			///< ムービー試合終了
	protected UIMovieController m_movieWin;				///< ムービー勝ち
	protected UIMovieController m_movieLose;			///< ムービー負け

	/// <summary>
	/// Remaining turn count last shown. Update's Wait phase compares it with the live value to
	/// notice a turn change.
	/// </summary>
	protected int m_oldTurnCount;		///< ターン数キャッシュ
	protected UserValue m_turnChangeVisibleTimer;	///< ターンを変更する際に表示する時間
	/// <summary>
	/// Current step of the turn-change sequence run in Update.
	/// </summary>
	protected TurnPhase m_turnPhase;       //!< ターン表示状態


	/// <summary>
	/// Shared by the win and lose movies. While it is set, the background is held for a little over
	/// a second after the movies end.
	/// </summary>
	private bool m_bTouchWait = false;
	private float m_bTouchWaitTimer = 0;

	/// <summary>
	/// Steps in order Wait, In, ChangeWait, Change, Out, then back to Wait.
	/// </summary>
	protected enum TurnPhase
	{
		Wait,
		In,
		ChangeWait,
		Change,
		Out,
	} 

	//------------------------- メンバ関数.
	/** アクセサ
	 */

	protected override GameCockpitCutIn cutInObject{
		get{
			return m_cutInObject;
		}
	}

	public bool isTurnIn {
		get {
			return bTurnIn;
		}
	}
	/// プレイヤー名前表示状態取得
	public bool isPlayerNameIn {
		get {
			return bPlayerNameIn;
		}
	}
	/// エネミー名前表示状態取得
	public bool isEnemyNameIn {
		get {
			return bEnemyNameIn;
		}
	}

	/** セットアップ
	 */
	public override void Setup()
	{
		//パラメータの初期化
		base.Setup ();
		// Set before the rest of Setup, so the m_isInit check before m_cutInObject.Init below is
		// already true, and Update stops returning early from here on.
		m_isInit = true;
		
		//必要なManagerの取得.
		m_charaManager = Game.Utility.s_gameScreen.GetGameManager( GameManagerType.Chara ) as GameCharaManager;
		m_resourceManager = Game.Utility.s_gameScreen.GetGameManager( GameManagerType.Resource ) as GameResourceManager;
		m_sofdec2Manager = SystemManager.getSofdec2Manager();
		m_effectManager = Game.Utility.s_gameScreen.GetGameManager( GameManagerType.Effect ) as GameEffectManager;
		m_messageMgr = SystemManager.getMessageManager ();
		
		//対象のオブジェクトから必要なオブジェクトを取得.
		GameObject obj = null;
		GameObject cockpitObj;
		// Root of the loaded scene object. The camera and panel are found by path under it.
		cockpitObj = ResourceManager.getLoadedGameObject( sceneName );
		
		//ベースカメラ取得取得
		m_uiCamera = Utility.findChildObjectPath( cockpitObj, cameraName ).camera;
		//コックピットパネル
		m_panelObj =  Utility.findChildObjectPath( cockpitObj, panelName );
		
		//コックピット全体の探索
		m_cockpitObjBase = new GameObject[ objName.Length ];
		GameObject searchObj;
		// One lookup per objName entry; a failed lookup stays null.
		for ( int i = 0 ; i < m_cockpitObjBase.Length ; i++ )
		{
			searchObj = Utility.findChildObjectPath( m_panelObj, objName[i] );
			if( searchObj != null )
			{
				m_cockpitObjBase[i] = searchObj;
			}
		}
		
		//タイプ変換用にDictionaryを生成
		typeChangeTbl = new Dictionary<CockpitType, ArenaCockpitType>();
		typeChangeTbl.Add( CockpitType.COCKPIT, ArenaCockpitType.COCKPIT );
		typeChangeTbl.Add( CockpitType.COMBO, ArenaCockpitType.COMBO );
		typeChangeTbl.Add( CockpitType.CRITICAL, ArenaCockpitType.CRITICAL );
		typeChangeTbl.Add( CockpitType.GUARD, ArenaCockpitType.GUARD );
		typeChangeTbl.Add( CockpitType.MISS, ArenaCockpitType.MISS );
		typeChangeTbl.Add( CockpitType.DAMAGE, ArenaCockpitType.DAMAGE );
		typeChangeTbl.Add( CockpitType.PLAYER_CONDITION, ArenaCockpitType.PLAYER_CONDITION );
		typeChangeTbl.Add( CockpitType.ENEMY_CONDITION, ArenaCockpitType.ENEMY_CONDITION );
		typeChangeTbl.Add( CockpitType.CUT_IN_BACK_ROOT, ArenaCockpitType.CUT_IN_BACK_ROOT );
		typeChangeTbl.Add( CockpitType.CUT_IN_BACK, ArenaCockpitType.CUT_IN_BACK );
		typeChangeTbl.Add( CockpitType.HEART, ArenaCockpitType.HEART );

		//一部オブジェクトの非表示
		SetObjectVisible( CockpitType.COMBO, false );
		SetObjectVisible( CockpitType.CRITICAL, false );
		SetObjectVisible( CockpitType.GUARD, false );
		SetObjectVisible( CockpitType.DAMAGE, false );
		SetObjectVisible( CockpitType.CUT_IN_BACK, false );
		SetObjectVisible( CockpitType.PLAYER_CONDITION, false );
		SetObjectVisible( CockpitType.ENEMY_CONDITION, false );
		SetObjectVisible( ArenaCockpitType.TOUCH_TEXT, false );
		
		//必要なオブジェクトは表示.
		SetObjectVisible( CockpitType.CUT_IN_BACK_ROOT, true );		//カットインルートの表示

		SetObjectVisible( ArenaCockpitType.HEADER_ROOT, true );		//ステータス表示ルートの表示
		SetObjectVisible( ArenaCockpitType.COMBO_PLAYER_ROOT, true );//コンボ関連ルート
		SetObjectVisible( ArenaCockpitType.COMBO_ENEMY_ROOT, true );//コンボ関連ルート2
		SetObjectVisible( ArenaCockpitType.TOUCH_TEXT_ANCHOR, true );		    //TAP TO文字アンカーの表示
		SetObjectVisible( ArenaCockpitType.BATTLE_SPPEDUP_ICON_ROOT, true ); //倍速ボタンアイコンの表示
		
		//味方側コンボ
		m_comboCount = new GameCockpitComboCount( GetObject(ArenaCockpitType.COMBO_PLAYER_ROOT), false );
		m_comboCount.Init ();
		m_cockpitList.Add( m_comboCount );
		//敵側コンボ
		m_enemyComboCount = new GameCockpitComboCount( GetObject(ArenaCockpitType.COMBO_ENEMY_ROOT), true );
		m_enemyComboCount.Init ();
		m_cockpitList.Add( m_enemyComboCount );

		
		
		// Called after the visibility setup above, once the objects it might look up are resolved.
		SetupDamage();
		
		// カットイン絵の作成
		m_cutInObject = new GameArenaCockpitCutIn();
		if( m_cutInObject != null )
		{
			m_cockpitList.Add( m_cutInObject );
			if( m_isInit )
			{
				m_cutInObject.Init();
			}
		}

		
		// キャラステータス専用オブジェクトの作成
		m_cockpitCharaObject = new GameObject[8];
		m_cockpitCharaPosObject = new GameObject[8];
		//プレイヤー側用の生成.
		for( int i = 0 ; i < ARENA_CHARA_MAX ; i++ )
		{
			// Clone i of the card template goes under PLAYER_1 + i. Example: i = 2 is parented to
			// the PLAYER_3 object ("cockpit/playerC").
			m_cockpitCharaObject[i] = Utility.cloneGameObject( GetObject(ArenaCockpitType.PLAYER_BASE), "player_"+i, true );
			//座標設定
			m_cockpitCharaPosObject[i] = GetObject((ArenaCockpitType)((int) ArenaCockpitType.PLAYER_1 + i));
			// After reparenting, the local position is reset to zero and the scale to one, so the
			// clone sits exactly on its anchor.
			Utility.setGameObjectHierarchyParent( m_cockpitCharaObject[i], m_cockpitCharaPosObject[i] );
			//ローカル化
			m_cockpitCharaObject[i].transform.localPosition = Vector3.zero;
			m_cockpitCharaObject[i].transform.localScale = Vector3.one;
			
			//敵側の生成
			m_cockpitCharaObject[ARENA_CHARA_MAX + i] = Utility.cloneGameObject( GetObject(ArenaCockpitType.ENEMY_BASE), "enemy_"+i, true );
			//座標設定
			m_cockpitCharaPosObject[ARENA_CHARA_MAX + i] = GetObject((ArenaCockpitType)((int)ArenaCockpitType.ENEMY_1 + i));
			Utility.setGameObjectHierarchyParent( m_cockpitCharaObject[ARENA_CHARA_MAX + i], m_cockpitCharaPosObject[ARENA_CHARA_MAX + i] );
			//ローカル化
			m_cockpitCharaObject[ARENA_CHARA_MAX + i].transform.localPosition = Vector3.zero;
			m_cockpitCharaObject[ARENA_CHARA_MAX + i].transform.localScale = Vector3.one;
		}
		//元ネタオブジェクト非表示.
		SetObjectVisible( ArenaCockpitType.PLAYER_BASE, false );
		SetObjectVisible( ArenaCockpitType.ENEMY_BASE, false );

		//パーティーキャラステータス表示用のキャラコンポーネントクラスの作成.
		//味方
		m_cockpitChara = new GameCockpitChara[ARENA_CHARA_MAX*2];
		for( int i = 0 ; i < ARENA_CHARA_MAX ; i++ )
		{
			m_cockpitChara[i] = new GameArenaCockpitChara( (GameObject)m_cockpitCharaObject[i], Common.GlobalWork.PartySideType.Player, (Common.GlobalWork.PartyCharaID)i );
			if( m_cockpitChara[i] != null )
			{
				m_cockpitList.Add( m_cockpitChara[i] );
				m_cockpitChara[i].Init();
			}
		}
		//敵
		for( int i = 0 ; i < ARENA_CHARA_MAX ; i++ )
		{
			m_cockpitChara[ARENA_CHARA_MAX + i] = new GameArenaCockpitChara( (GameObject)m_cockpitCharaObject[ARENA_CHARA_MAX + i], Common.GlobalWork.PartySideType.Enemy, (Common.GlobalWork.PartyCharaID)i );
			if( m_cockpitChara[ARENA_CHARA_MAX + i] != null )
			{
				m_cockpitList.Add( m_cockpitChara[ARENA_CHARA_MAX + i] );
				m_cockpitChara[ARENA_CHARA_MAX + i].Init();
			}
		}
		
		// キャラ状態異常アイコンオブジェクト
		m_conditionChara = new GameCockpitCharaCondition[ARENA_CHARA_MAX*2];		// キャラ状態異常アイコンオブジェクト
		// Period, in seconds, for cycling to the next ailment shown in each balloon; Update
		// restarts it after each cycle.
		m_conditionTimer = new UserValue();
		m_conditionTimer.initialize();
		m_conditionTimer.setTimer( 2.0F );
		// プレイヤー側のキャラ状態異常アイコンオブジェクト
		for( int i = 0 ; i < ARENA_CHARA_MAX ; i++ )
		{
			// Cloned from the hidden balloon template and linked below to the character panel with
			// the same index. This needs m_cockpitChara to be filled first.
			obj = Utility.cloneGameObject( GetObject(CockpitType.PLAYER_CONDITION), "player_condition"+i, true );
			
			m_conditionChara[i] = new GameCockpitCharaCondition( obj, (Common.GlobalWork.PartyCharaID)i, Common.GlobalWork.PartySideType.Player);
			if( m_conditionChara[i] != null )
			{
				m_cockpitList.Add( m_conditionChara[i] );
				m_conditionChara[i].Init();
			}
			m_cockpitChara[i].SetConditionObject( m_conditionChara[i] );
		}
		
		// 敵側のキャラ状態異常アイコンオブジェクト
		for( int i = 0 ; i < ARENA_CHARA_MAX ; i++ )
		{
			obj = Utility.cloneGameObject( GetObject(CockpitType.ENEMY_CONDITION), "enemy_condition"+i, true );
			
			m_conditionChara[ARENA_CHARA_MAX + i] = new GameCockpitCharaCondition( obj, (Common.GlobalWork.PartyCharaID)i, Common.GlobalWork.PartySideType.Enemy);
			if( m_conditionChara[ARENA_CHARA_MAX + i] != null )
			{
				m_cockpitList.Add( m_conditionChara[ARENA_CHARA_MAX + i] );
				m_conditionChara[ARENA_CHARA_MAX + i].Init();
			}
			m_cockpitChara[ARENA_CHARA_MAX + i].SetConditionObject( m_conditionChara[ARENA_CHARA_MAX + i] );
		}
		// ステータス情報を初期化.
		INetReqKenkas_getBattleData.SResponce responce = Game.Utility.s_gameScreen.GetResponceArenaData();
		if( responce != null )
		{
			SetText(ArenaCockpitType.HEADER_PLAYER_NAME, responce.party.nickname);
			// A title_id above zero shows the title text. Otherwise the whole title plate is
			// hidden.
			if( responce.party.title_data.title_id > 0 ){
				SetText(ArenaCockpitType.HEADER_PLAYER_TITLE_TXT, responce.party.title_data.title_name );
			}else{
				SetObjectVisible( ArenaCockpitType.HEADER_PLAYER_TITLE_ROOT, false );
			}
			SetText(ArenaCockpitType.HEADER_ENEMY_NAME, responce.targetParty.nickname );
			if( responce.targetParty.title_data.title_id > 0 ){
				SetText(ArenaCockpitType.HEADER_ENEMY_TITLE_TXT, responce.targetParty.title_data.title_name );
			}else{
				SetObjectVisible( ArenaCockpitType.HEADER_ENEMY_TITLE_ROOT, false );
			}
		}

		//NowLoading中だった場合は、ヘッダー等を非表示にする
		if(Game.Utility.s_gameScreen.LoadingMode){
			//ヘッダのオブジェクトを非表示
			SetObjectVisible(ArenaCockpitType.HEADER_ROOT , false);
			//倍速アイコンを非表示
			SetObjectVisible(ArenaCockpitType.BATTLE_SPPEDUP_ICON_ROOT , false);
			//カットインを非表示に設定 
			SetObjectVisible( CockpitType.CUT_IN_BACK_ROOT, false );
			//コンボ非表示
			SetObjectVisible( ArenaCockpitType.COMBO_PLAYER_ROOT , false);
			SetObjectVisible( ArenaCockpitType.COMBO_ENEMY_ROOT  , false);
		}

		// ムービー再生用オブジェクトの初期化
		// 試合開始ムービー
		m_movieStart = GetObject(ArenaCockpitType.MOVIE_START).AddComponent<UIMovieController>();
		m_movieStart.SetEndDeleteMovie(true);
		SetObjectVisible( ArenaCockpitType.MOVIE_START, true );
		// 試合終了ムービー
		m_movieFinish = GetObject(ArenaCockpitType.MOVIE_FINISH).AddComponent<UIMovieController>();
		m_movieFinish.SetEndDeleteMovie(true);
		SetObjectVisible( ArenaCockpitType.MOVIE_FINISH, true );
		// 勝ちムービー
		m_movieWin = GetObject(ArenaCockpitType.MOVIE_WIN).AddComponent<UIMovieController>();
		SetObjectVisible( ArenaCockpitType.MOVIE_WIN, true );
		// 負けムービー
		m_movieLose = GetObject(ArenaCockpitType.MOVIE_LOSE).AddComponent<UIMovieController>();
		SetObjectVisible( ArenaCockpitType.MOVIE_LOSE, true );
		
		// カットイン用オブジェクトを表示
		SetObjectVisible( CockpitType.COCKPIT, true );


		// ターンの初期化
		m_oldTurnCount = Game.Utility.s_gameScreen.GetArenaRemainingTurn();
		SetTurnCount( m_oldTurnCount );
		m_turnPhase = TurnPhase.Wait;
		m_turnChangeVisibleTimer = null;

		this.m_loopSeIdStartMovie = 0;
		this.m_loopSeIdWinMovie = 0;

	}
	
	/** リリース
	 */
	public override void Release()
	{
		// No cleanup of its own beyond the base class.
		base.Release();
	}
	
	/** アップデート
	 */
	public override void Update()
	{
		// Nothing runs before Setup; m_turnPhase, m_conditionTimer and the object table do not
		// exist until then.
		if( !m_isInit ) return;
		
		//カットイン絵だけに特別に処理が必要なのでここでやっています.
		UpdateCutIn();
		// Turn-change sequence: slide the turn plate in, pause 0.5 s, swap the digit, hold 1 s,
		// then slide the turn and both name plates out.
		switch( m_turnPhase )
		{
		case TurnPhase.Wait:
			// The sequence starts only when the live remaining-turn value differs from the cached
			// one.
			if( m_oldTurnCount != Game.Utility.s_gameScreen.GetArenaRemainingTurn() )
			{
				TurnIn();
				m_turnPhase = TurnPhase.In;
			}
			break;
		// If TurnIn did nothing because the plate was already in, no animation is playing, so this
		// step passes on the next frame.
		case TurnPhase.In:
			if( !IsTurnAnim() )
			{
				m_turnChangeVisibleTimer = new UserValue();
				// The new timer is started without initialize(), unlike m_conditionTimer in Setup.
				m_turnChangeVisibleTimer.setTimer( 0.5f ); // ターン変更時の数秒待つ
				m_turnPhase = TurnPhase.ChangeWait;
			}
			break;
		case TurnPhase.ChangeWait:
			m_turnChangeVisibleTimer.update();
			if( m_turnChangeVisibleTimer.isEnd() )
			{
				// The live value is read again here, so the digit shown is the latest one.
				// Example: cached 3, live 2 gives the sprite "turn-2", and 2 becomes the new
				// cache.
				m_oldTurnCount = Game.Utility.s_gameScreen.GetArenaRemainingTurn();
				SetTurnCount( m_oldTurnCount );
				m_turnChangeVisibleTimer = new UserValue();
				m_turnChangeVisibleTimer.setTimer( 1f ); // ターンを変更する際に表示する時間
				m_turnPhase = TurnPhase.Change;
			}
			break;
		case TurnPhase.Change:
			m_turnChangeVisibleTimer.update();
			if( m_turnChangeVisibleTimer.isEnd() )
			{
				// The name plates slide out here and this sequence never brings them back;
				// HeaderIn or the individual In methods do that.
				TurnOut();
				PlayerNameOut();
				EnemyNameOut();
				m_turnPhase = TurnPhase.Out;
			}
			break;
		// Waits for the out animation, so a new turn change cannot start while the plate is still
		// sliding.
		case TurnPhase.Out:
			if( !IsTurnAnim() )
			{
				m_turnPhase = TurnPhase.Wait;
			}
			break;
		}

		
		// 各コックピットのUpdate
		for( int i = m_cockpitList.Count-1 ; i >= 0 ; i-- )
		{
			GameCockpitBase cockpitBase = m_cockpitList[i];
			
			cockpitBase.Update();
			
			if( cockpitBase.isEnd ){
				m_cockpitList.Remove( cockpitBase );
			}
		}
		
		// 状態異常コックピットのタイマー更新
		m_conditionTimer.update();
		
		// タイマーが終了していたら更新
		if( m_conditionTimer.isEnd() )
		{
			// Runs for all eight balloons at once, every 2 seconds.
			foreach( GameCockpitCharaCondition cockpitCond in m_conditionChara )
			{
				cockpitCond.calcNextCondition();
			}
			
			m_conditionTimer.setTimer( 2.0F );
		}

		// 試合開始ムービーSEループチェック
		if(m_loopSeIdStartMovie!=0)
		{
			if(!IsPlayStart())
			{
				SystemManager.getSoundManager().StopLoopSe(m_loopSeIdStartMovie,0.5f);
				m_loopSeIdStartMovie = 0;
			}
		}
		// 勝ちムービーSEループチェック
		if (m_loopSeIdWinMovie != 0) {
			if(!IsPlayWin())
			{
				SystemManager.getSoundManager().StopLoopSe(m_loopSeIdWinMovie,0.5f);
				m_loopSeIdWinMovie = 0;
			}
		}

		// ムービー背景OFF
		if( GetMovieBgVisible() && !IsPlayStart() && !IsPlayFinish() && !IsPlayWin() && !IsPlayLose() )
		{
			if( m_bTouchWait )
			{
				// After a win or lose, the time is summed until it passes 1.0 s; at 60 fps that is
				// about 61 frames. The flag and the touch wait are then cleared directly, while
				// the branch without a touch wait calls SetMovieBgVisible(false).
				m_bTouchWaitTimer += Time.deltaTime;
				if( m_bTouchWaitTimer > 1.0F )
				{
					bMovieBgVisible = false;
					m_bTouchWait = false;
					m_bTouchWaitTimer = 0;
				}
			}
			else
			{
				SetMovieBgVisible( false );
			}
		}
		//タッチフェーズを下から順に行う
		base.Update();
	}
	
	
	/** ArenaCockpitType指定でオブジェクトの表示/非表示化をする
	 */
	protected void SetObjectVisible( ArenaCockpitType type, bool flag )
	{
		// A type whose object was not found is silently ignored.
		GameObject obj = GetObject( type );
		if( obj == null ) return;

		obj.SetActive( flag );
	}
	/** ArenaCockpitType指定で表示/非表示状態取得
	 */
	protected bool GetObjectVisible( ArenaCockpitType type )
	{
		GameObject obj = GetObject( type );
		return obj.activeSelf;
	}
	
	//独自実装.
	/** Type指定でオブジェクトを返す
	 */
	protected override GameObject GetObject( CockpitType type )
	{
		// Translates the base-class type into the arena index. Example: CockpitType.HEART maps to
		// ArenaCockpitType.HEART, slot 33. An unmapped type logs an error and returns null.
		ArenaCockpitType arenaType;
		if( !typeChangeTbl.TryGetValue( type, out arenaType ) )
		{
			Debug.LogError( "object not found " + type );
			return null;
		}
		return GetObject( arenaType );
	}
	/** ArenaCockpitType指定でオブジェクトを返す
	 */
	private GameObject GetObject( ArenaCockpitType type )
	{
		// Direct array index with no range check, so the type must lie between 0 and MAX - 1.
		return m_cockpitObjBase[(int)type];
	}
	
	/** テキストオブジェクトを探し、設定する
	 */
	private void SetText( ArenaCockpitType type, string text )
	{
		// Does nothing if the object is missing or has no UILabel.
		GameObject obj = GetObject( type );
		if( obj != null )
		{
			UILabel label = obj.GetComponent<UILabel>();
			if( label != null )
			{
				label.text = text;
			}
		}
	}
	
	/** キャラIDと味方敵種別指定でキャラコンポーネントクラスを返す
	 */
	protected override GameCockpitChara GetCockpitChara( Common.GlobalWork.PartyCharaID charaId, Common.GlobalWork.PartySideType partyType )
	{
		// Only ids 0 to 3 are valid. Example: an Enemy with id 2 returns m_cockpitChara[6], and id
		// 4 returns null.
		if( (int)charaId >= ARENA_CHARA_MAX )
		{
			return null;
		}

		if( partyType == Common.GlobalWork.PartySideType.Player )
		{
			return m_cockpitChara[(int)charaId];
		}
		
		return m_cockpitChara[ARENA_CHARA_MAX + (int)charaId];
	}
	
	/** ターン数を設定する
	 */
	private void SetTurnCount( int count )
	{
		GameObject obj = GetObject(ArenaCockpitType.HEADER_TURN_COUNT);
		// The value is clamped to the sprites turn-0 through turn-5. Example: 7 shows "turn-5" and
		// -1 shows "turn-0".
		count = Mathf.Clamp( count, 0, 5 );
		obj.SetActive(true);
		Utility.setSpriteNo(obj, "turn-"+count);
	}
	
	/** ヘッダー of IN
	 */
	public void HeaderIn(){
		TurnIn();
		PlayerNameIn();
		EnemyNameIn();
	}
	/** ヘッダー of OUT
	 */
	public void HeaderOut(){
		TurnOut();
		PlayerNameOut();
		EnemyNameOut();
	}
	/** ターン数 of IN
	 */
	public void  TurnIn(){
		// Guarded by its flag, so calling it twice plays the animation only once. The Out methods
		// mirror this.
		if( bTurnIn ) return;
		GetObject(ArenaCockpitType.HEADER_TURN).animation.Play("ui_27_header-plate_turn-in");
		bTurnIn = true;
	}
	/** ターン数 of OUT
	 */
	public void  TurnOut(){
		if( !bTurnIn ) return;
		GetObject(ArenaCockpitType.HEADER_TURN).animation.Play("ui_27_header-plate_turn-out");
		bTurnIn = false;
	}
	/** ターン数 of アニメ中
	 */
	public bool  IsTurnAnim(){
		// Used by both the In and Out phases of Update to wait for the turn plate animation.
		return GetObject(ArenaCockpitType.HEADER_TURN).animation.isPlaying;
	}
	/** 味方側ステータス of IN
	 */
	public void  PlayerNameIn(){
		if( bPlayerNameIn ) return;
		GetObject(ArenaCockpitType.HEADER_PLAYER).animation.Play("ui_27_header-plate_player-in");
		bPlayerNameIn = true;
	}
	/** 味方側ステータス of OUT
	 */
	public void  PlayerNameOut(){
		if( !bPlayerNameIn ) return;
		GetObject(ArenaCockpitType.HEADER_PLAYER).animation.Play("ui_27_header-plate_player-out");
		bPlayerNameIn = false;
	}
	/** 敵側ステータス of IN
	 */
	public void  EnemyNameIn(){
		if( bEnemyNameIn ) return;
		GetObject(ArenaCockpitType.HEADER_ENEMY).animation.Play("ui_27_header-plate_enemy-in");
		bEnemyNameIn = true;
	}
	/** 敵側ステータス of OUT
	 */
	public void  EnemyNameOut(){
		if( !bEnemyNameIn ) return;
		GetObject(ArenaCockpitType.HEADER_ENEMY).animation.Play("ui_27_header-plate_enemy-out");
		bEnemyNameIn = false;
	}

	//!< スペシャルカウント数加算 上限値あり
	public override void CountUp(Common.GlobalWork.PartySideType partyType){
		// An Enemy side counts on m_comboCount (the player-root counter) and any other side counts
		// on m_enemyComboCount. GetComboCount uses the same mapping, so a count reads back from
		// the counter it was added to.
		if( partyType == Common.GlobalWork.PartySideType.Enemy ){
			m_comboCount.countUp(true);
		}else{
			m_enemyComboCount.countUp(true);
		}
	}

	//!< スペシャルカウントリセット
	public override void ComboReset(){
		m_comboCount.countReset();
		m_enemyComboCount.countReset();
	}

	//!< スペシャルカウント取得
	public override int GetComboCount(Common.GlobalWork.PartySideType partyType){
		//自分は敵のバフデバフを見てるので
		if( partyType == Common.GlobalWork.PartySideType.Enemy ){
			// Mirrors CountUp's mapping: Enemy reads m_comboCount.
			return m_comboCount.getCount();
		}else{
			return m_enemyComboCount.getCount();
		}
	}

	/** 倍速モードのアイコンを切り替える
	 * 
	 * @param[inoutparam] flag true : 倍速モードオン 表示  false : 倍速モードオフ 非表示
	 */
	public override void SetBattleSpeedUpIcon(bool flag)
	{
		// Ignored before Setup, because the icon objects are not resolved yet.
		if(m_isInit)
		{
			if(flag)
			{
				SetObjectVisible(ArenaCockpitType.BATTLE_SPPEDUP_ICON_OFF , false);
				SetObjectVisible(ArenaCockpitType.BATTLE_SPPEDUP_ICON_ON , true);
			}
			else
			{
				SetObjectVisible(ArenaCockpitType.BATTLE_SPPEDUP_ICON_OFF , true);
				SetObjectVisible(ArenaCockpitType.BATTLE_SPPEDUP_ICON_ON , false);
			}
		}
	}

	// 試合開始ムービー再生
	public void PlayStart()
	{
		// Starts only when the previous playback has ended, so repeated calls during playback are
		// ignored.
		if( m_movieStart.IsPlayEnd() )
		{
			m_movieStart.CreateMovie( MOVIE_TYPE_START );
			m_movieStart.PlayMovie( 0 );
			m_movieStart.SetVisible( true );
			// 関連SE再生
			SystemManager.getSoundManager().PlayVoice( (int)VOICE.VOICE_ARENA_FIGHT_START );
			// The handle is kept so Update can stop this ambient loop when the movie stops.
			m_loopSeIdStartMovie = SystemManager.getSoundManager().PlayLoopSe(Adx2CueID.CueID.CRI_DOWNLOAD_023_SYS_KENKA_AMB00);
			// ジングル再生
			SystemManager.getSoundManager().PlayJingle(Adx2CueID.CueID.CRI_DOWNLOAD_BGM_JINGLE_KENKA_START);
			// 背景ON
			SetMovieBgVisible( true );
		}
	}
	// 試合開始ムービー再生中か
	public bool IsPlayStart()
	{
		// Null before Setup, which counts as not playing. The other IsPlay methods do the same.
		if( m_movieStart == null ) return false;

		return !m_movieStart.IsPlayEnd();
	}
	
	// 試合終了ムービー再生
	public void PlayFinish()
	{
		// Same guard as PlayStart. This movie starts no looping sound.
		if( m_movieFinish.IsPlayEnd() )
		{
			m_movieFinish.CreateMovie( MOVIE_TYPE_FINISH );
			m_movieFinish.PlayMovie( 0 );
			m_movieFinish.SetVisible( true );
			// 関連SE再生
			SystemManager.getSoundManager().PlayVoice( (int)VOICE.VOICE_ARENA_FIGHT_END );
			// 背景ON
			SetMovieBgVisible( true );
		}
	}
	// 試合終了ムービー再生中か
	public bool IsPlayFinish()
	{
		if( m_movieFinish == null ) return false;
		
		return !m_movieFinish.IsPlayEnd();
	}
	
	// 勝ちムービー再生
	public void PlayWin()
	{
		if( m_movieWin.IsPlayEnd() )
		{
			m_movieWin.CreateMovie( MOVIE_TYPE_WIN );
			m_movieWin.PlayMovie( 0 );
			m_movieWin.SetVisible( true );
			// 関連SE再生
			SystemManager.getSoundManager().PlayVoice( (int)VOICE.VOICE_ARENA_FIGHT_ACE_WIN );
			// Same looping cue as the start movie, but under its own handle. Update, or
			// StopPlayWinLoopSe, stops it.
			m_loopSeIdWinMovie = SystemManager.getSoundManager().PlayLoopSe( Adx2CueID.CueID.CRI_DOWNLOAD_023_SYS_KENKA_AMB00 );
			// ジングル再生
			SystemManager.getSoundManager().PlayJingle(Adx2CueID.CueID.CRI_DOWNLOAD_BGM_JINGLE_KENKA_WIN);
			// 背景ON
			SetMovieBgVisible( true );
			// タッチ待ち判定ON
			m_bTouchWait = true;
			// The timer restarts from zero together with the touch-wait flag, so the hold after
			// the movie always lasts the full second.
			m_bTouchWaitTimer = 0f;
		}
	}
	// 勝ちムービー再生中か
	public bool IsPlayWin()
	{
		if( m_movieWin == null ) return false;
		
		return !m_movieWin.IsPlayEnd();
	}

	// 勝ちムービー再生中またはタッチ処理待ち時間中か
	// アリーナリザルトに置き換わる処理を止めたいときはこちらを使ってください
	public bool IsPlayWinTouch()
	{
		// そもそも再生中なら終わってないのでTrue
		if( IsPlayWin() ) return true;
		// タッチ待ち中ならFalseを返して終了したように見せる
		if( !m_bTouchWait ) return false;
		
		// Reached when the win movie has stopped but m_bTouchWait is still set. That lasts until
		// just over a second after every movie has ended, and the flag may also come from the lose
		// movie.
		return true;
	}
	// 勝ちムービーのSEを止める関数を追加
	// 感動シーン終了時に手動で止める必要が出来たため。
	public void StopPlayWinLoopSe()
	{
			// Zeroing the handle keeps Update from stopping the same loop a second time.
			if( this.m_loopSeIdWinMovie != 0 )
			{
				SystemManager.getSoundManager().StopLoopSe( this.m_loopSeIdWinMovie, 0.5f );
				this.m_loopSeIdWinMovie = 0;
			}
	}


	// 負けムービー再生
	public void PlayLose()
	{
		// Same guard and touch-wait setup as PlayWin, without a looping sound.
		if( m_movieLose.IsPlayEnd() )
		{
			m_movieLose.CreateMovie( MOVIE_TYPE_LOSE );
			m_movieLose.PlayMovie( 0 );
			m_movieLose.SetVisible( true );
			// 関連SE再生
			SystemManager.getSoundManager().PlayVoice( (int)VOICE.VOICE_ARENA_FIGHT_ACE_LOSE );
			// ジングル再生
			SystemManager.getSoundManager().PlayJingle(Adx2CueID.CueID.CRI_DOWNLOAD_BGM_JINGLE_KENKA_LOSE);
			// 背景ON
			SetMovieBgVisible( true );
			// タッチ待ち判定ON
			m_bTouchWait = true;
			m_bTouchWaitTimer = 0f;
		}
	}
	// 負けムービー再生中か
	public bool IsPlayLose()
	{
		// Null before Setup, which counts as not playing.
		if( m_movieLose == null ) return false;
		
		return !m_movieLose.IsPlayEnd();
	}

	// 負けムービー再生中またはタッチ処理待ち時間中か
	// アリーナリザルトに置き換わる処理を止めたいときはこちらを使ってください
	public bool IsPlayLoseTouch()
	{
		// そもそも再生中なら終わってないのでTrue
		if( IsPlayLose() ) return true;
		// タッチ待ち中ならFalseを返して終了したように見せる
		if( !m_bTouchWait ) return false;
		
		// Returns true while the lose movie plays or while the shared touch-wait flag remains set.
		return true;
	}
	
	// フラグ設定
	private void SetMovieBgVisible( bool visible )
	{
		// Keeps the flag and the MOVIE_BG object's active state in step.
		bMovieBgVisible = visible;
		SetObjectVisible( ArenaCockpitType.MOVIE_BG, visible );
	}
	
	// フラグ取得
	private bool GetMovieBgVisible()
	{
		// Reports the flag, not the object's active state.
		return bMovieBgVisible;
	}
}
