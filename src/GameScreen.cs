/*
 * Runs one battle screen for normal, arena and raid play. The constructor publishes the play mode
 * and this screen through static fields. initialize builds the managers and record holders chosen
 * by mode, and load and loadwait bring in the scenes. start initialises everything, and update
 * drives a four-step state machine: create the battle process, fade out, build the end-of-battle
 * request, then poll it until the screen asks to die; release then picks the next screen from the
 * outcome. While the battle runs, the process and the UI call in to read quest or arena server
 * data, toggle the menu, auto and speed, and write turn logs, action histories and AI check
 * histories that feed the end request and the heart-crystal pick.
 */
using Common;
using Game;
using System.Collections.Generic;
using System;
using UnityEngine;

/////////////////////////////////////////////////////
//	ゲーム
/////////////////////////////////////////////////////
public class GameScreen : BaseScreen
{
	// デバッグメニューアイテム

	private static string[] DebugMenuName = new string[] {
		"Test",
		"Image Effect"
	};

	/// <summary>
	/// Indexes DebugMenuName through ToDebugMenuName; Test and ImageEffect line up with the two
	/// names in that array, and Max equals their count.
	/// </summary>
	private enum DebugMenuType
	{	Test = 0
	,	ImageEffect
	,	Max
	}

	// ボタンＩＤ
	public enum ButtonLocalId
	{	None = 0
	,	Enemy_1
	,	Enemy_2
	,	Enemy_3
	,	Enemy_4
	,	Enemy_5
	,	Cockpit_1
	,	Cockpit_2
	,	Cockpit_3
	,	Cockpit_4
	,	Cockpit_5
	,	Pause
	,	Item
	,	Item_1
	,	Item_2
	,	Item_3
	,	Item_4
	,	Item_5
	,	Cockpit_Item_1
	,	Cockpit_Item_2
	,	Cockpit_Item_3
	,	Cockpit_Item_4
	,	Cockpit_Item_5
	,	Screen_Touch
	,	Auto
	,	BattleSpeedUpOFF
	,	BattleSpeedUpON
	,	Back = 100
	,	Unit = 101
	,	Material = 102
	,	Setting = 103
	,	BattleHelp = 104
	,	GiveUp = 105
	,	EffectOn = 106
	,	EffectOff = 107
	,	MaterialOn = 108
	,	MaterialOff = 109
	,	EdgeOn = 110
	,	EdgeOff = 111
	,	StarPurchaseYes = 112
	,	StarPurchaseNo = 113
	,	GiveupYes = 114
	,	GiveupNo = 115
	,	TradingAct = 116
	,	GiveUpTipsOk = 117
	,	CheerOn = 118
	,	CheerFriend = 119
	,   CheerOff = 120
	,	FpsHigh = 121
	,	FpsLow = 122
	,	FootPrintOn = 123
	,	FootPrintOff = 124
	,	CombiEffectOn = 125
	,	CombiEffectOff = 126
	,	RaidContinueRetire = 123
	,   RaidContinueRetry = 124
	,	RaidContinueSpCode = 125
	,	RaidRetireNo = 126
	,	RaidRetireYes = 127
	,	RaidRetryOK = 128
	,	RaidSupportRequest = 129
	,	RaidSupportFriend = 130
	,	RaidSupportAll = 131
	,	RaidSupportNone = 132
	,	MenuClose = 133
	,	BattleTalkAllSkip = 134
	}

	// 処理ステップ
	private enum Step
	{	GameStart = 0
	,	GameMain
	,	GameOut
	,	GameEnd
	}

	/// <summary>
	/// Categories this screen exposes for its battle menu pages; MenuTop is the first page.
	/// </summary>
	public enum eCategory
	{	MenuTop = 0
	,	Setup
	,	BattleHelp
	,	Member
	,	Material
	,	Max
	}

	/// <summary>
	/// Messages handled in messageCallback: SetDiaCount takes one int argument and returns null,
	/// and GetDiaCount returns the count kept by GameManager.
	/// </summary>
	public enum eReceiveMessage
	{	SetDiaCount = 0
	,	GetDiaCount
	}

	// 協力プレイ要請の可否（m_supportRequestFlag の値）
	public enum SUPPORT_REQUEST_FLAG
	{	PERMISSION_NEVER = 0		// 不許可
	,	PERMISSION_JUDGE_MESSAGE	// メッセージで判定（ギルド限定）
	,	PERMISSION_ALWAYS			// 許可
	}

	// NowLoadingの裏でバトルを動かしているか（ヘッダー等を出さない）
	public bool LoadingMode { get; set; }

	// ▼途中離脱on_escapeQuest要求電文トリガー用（自分から逃げる場合）
	private bool		m_escapeGameOver;
	// ▼途中離脱on_dieQuest要求電文トリガー用（相手に倒された場合）
	private bool		m_deadGameOver;
	//協力プレイ要請成否
	private int 		m_supportRequestFlag = 0;

	// 次で戦う相手がボスか何か特殊演出で（フローティング文字出すとか）
	private bool		m_nextBoss;
	// 次に来る戦闘番号設定
	private bool		m_nextBattleNumFlag;
	/// <summary>
	/// Read through GetNextBattleNum only while m_nextBattleNumFlag is true; otherwise callers get
	/// -1.
	/// </summary>
	private int			m_nextBattleNum;

	/// <summary>
	/// Moves GameStart, GameMain, GameOut, GameEnd in that order inside update; start resets it,
	/// and a return-to-title request jumps straight to GameEnd.
	/// </summary>
	private GameScreen.Step		m_step		= GameScreen.Step.GameStart;
	private AsyncOperation		m_loadSync	= null;

	/// <summary>
	/// Set by RequestContinue and cleared by ResetRequestContinue or start; only read back through
	/// GetRequestContinue.
	/// </summary>
	private bool				m_continue = false;
	// タイトルへ戻る
	private bool				m_returnTitle = false;

	/// <summary>
	/// Holds every manager in the order added in initialize; start, update and release walk it in
	/// that order, and GetGameManager indexes it by the numeric GameManagerType value.
	/// </summary>
	private List<GameManagerBase> m_managerList;
	private GameCharaManager m_charaManager;
	private GameGimmickManager m_gimmickManager;
	private GameStageManager m_stageManager;
	private GameCockpitManager m_cockpitManager;
	private GameDamageManager m_damageManager;
	private GameEffectManager m_effectManager;
	private GamePauseManager m_pauseManager;
	private GameResourceManager m_resourceManager;
	private GamePlayModeManager m_playModeManager;
	/// <summary>
	/// Taken from GameManager and may be null; every tutorial wrapper below checks for null and
	/// returns a default value.
	/// </summary>
	private screenTutorial m_screenTutorial;										// チュートリアル

	private bool m_pushCockpitSkipInput = false;			// コックピットのキャラをタップして飛ばしてきたのなら真

	// 押されたキャラ番号
	private int m_pushModelCharaNo = -1;
	/// <summary>
	/// Both tapped-character indexes use -1 for nothing tapped; readers poll them and call the
	/// matching Reset method once they have acted.
	/// </summary>
	private int m_pushCockpitCharaNo = -1;

	// ショップアイテム情報.
	private List<INetReqShops_getItemDisplayList.CShopItem> m_shopItemList;
	/// <summary>
	/// Set when messageCallback receives a new shop item list and cleared only by
	/// ResetShopItemListRenewFlag, so a caller can poll for a fresh list.
	/// </summary>
	private bool m_shopItemListRenewFlag = false;
	private INetReqMypages_getSyncMypageData.SModeCloseFlags m_modeCloseFlags;

	// デバッグ設定
	private bool m_skillMaxInfinity;
	/// <summary>
	/// Debug switches that start false and are only reported through the Is* accessors further
	/// down.
	/// </summary>
	private bool m_invincible;
	private bool m_effectOff;
	private bool m_cockpitDamageOff;
	private bool m_cockpitDamageEffectOff;
	private bool m_skillNumMax;

	private bool m_indicator = false;	/**< サーバー待ち中の表示 */	

	/// <summary>
	/// Created in initialize, initialised in start and updated once per frame after the managers.
	/// </summary>
	private GameShake					m_shake;
	private	GameProcessBase				m_gameProcessBase = null;	//!< バトル進行基本クラス

	private objectBattleMenu m_battleMenuObject = null;						// バトルメニュー
	/// <summary>
	/// Object handle returned by addObject for the battle menu; messageCallback and ChangeOpen use
	/// it to send messages to that menu.
	/// </summary>
	private uint m_battleMenuObjectId;

	/// <summary>
	/// At most one end request exists per battle, chosen by mode and outcome in the GameOut step;
	/// GameEnd polls whichever is non-null, and a null request counts as already done.
	/// </summary>
	private INetReqBattles_endBattle m_endBattleNormalReq = null;			// バトル終了要求通常（他）
	private INetReqRaids_battleResult m_endBattleRaidWinReq = null;			// バトル終了要求レイド（勝利）
	private INetReqRaids_battleRetire m_endBattleRaidLoseReq = null;		// バトル終了要求レイド（敗北）

	/**
	 * レイドの強化倍率
	 */
	float m_raidHpBoostRate = 1;
	/// <summary>
	/// All four multipliers default to 1 and are set again by InitRaidBoostRate during initialize.
	/// </summary>
	float m_raidAtkBoostRate = 1;
	float m_raidDefBoostRate = 1;
	float m_raidRecBoostRate = 1;

	/// <summary>
	/// Guards CreateLastDeadEffect so the effect is spawned once per battle; initialize clears it.
	/// </summary>
	private bool m_lastDeadEffectFlag = false;

	/// <summary>
	/// Seven voice-id slots, refilled with zeros by initialize for every battle.
	/// </summary>
	public uint[]	m_special2dVoiceId;

	/// <summary>
	/// Lazily filled caches for the GetResponcePartyUnit*Cache methods; initialize clears them all
	/// so each battle looks them up again.
	/// </summary>
	private INetReqQuests_decideQuest.SPartyUnit m_leaderUnitPlayer = null;
	// リーダーキャラ、フレンドキャラ、サブ１、サブ２
	private INetReqQuests_decideQuest.SPartyUnit m_friendUnitPlayer = null;
	private INetReqQuests_decideQuest.SPartyUnit m_sub1UnitPlayer = null;
	private INetReqQuests_decideQuest.SPartyUnit m_sub2UnitPlayer = null;
	private INetReqQuests_decideQuest.SPartyUnit m_leaderUnitEnemy = null;
	private INetReqQuests_decideQuest.SPartyUnit m_friendUnitEnemy = null;
	private INetReqQuests_decideQuest.SPartyUnit m_sub1UnitEnemy = null;
	private INetReqQuests_decideQuest.SPartyUnit m_sub2UnitEnemy = null;
	/// <summary>
	/// Snapshot of the current battle's five enemy slots, filled by SetEnemyUnitCache and read by
	/// GetEnemyUnitCache.
	/// </summary>
	private INetReqQuests_decideQuest.SEnemyUnit m_enemyMember1 = null;
	private INetReqQuests_decideQuest.SEnemyUnit m_enemyMember2 = null;
	private INetReqQuests_decideQuest.SEnemyUnit m_enemyMember3 = null;
	private INetReqQuests_decideQuest.SEnemyUnit m_enemyMember4 = null;
	private INetReqQuests_decideQuest.SEnemyUnit m_enemyMember5 = null;

	//=====================================================
	// 闘技場用戦績保存
	//=====================================================
	public INetReqKenkas_calcKenkaResult	m_endBattleArenaReq = null;		// バトル終了要求闘技場
	/// <summary>
	/// Arena result fields are public and filled outside this screen during play; the GameOut step
	/// copies them into the arena result data.
	/// </summary>
	public bool		m_arenaWin				= false;				// 闘技場結果情報・対戦者、自パーティが勝利したか？
	public bool		m_arenaTurnOver			= false;				// 闘技場制限ターン終了
	public int		m_playerHp				= 0;
	public int 		m_playerHpMax			= 0;
	public int		m_enemyHp				= 0;
	public int 		m_enemyHpMax			= 0;
	public int		m_playerMemberNum		= 0;
	public int		m_playerAliveNum		= 0;
	public int		m_enemyMemberNum		= 0;
	public int		m_enemyAliveNum			= 0;

	/// <summary>
	/// When false, sendButtonMessage acts only on screen touch and talk-skip presses from button
	/// group 10; SetButtonMessageEnable switches full handling on.
	/// </summary>
	public bool m_buttonMessageEnable = false;

	/**
	 * コンストラクタ
	 *
	 * @param playMode  プレイモード
	 */
	public GameScreen(Game.Utility.PlayMode playMode) : base(false)
	{
		// Both statics are set before initialize runs, because the RecordDataSaveBase constructor
		// reaches this screen through s_gameScreen to size its skill lists, and every mode switch
		// in initialize, load, start and update reads s_gamePlayMode. release clears s_gameScreen
		// again.
		Game.Utility.s_gamePlayMode = playMode;
		Game.Utility.s_gameScreen = this;
	}

	///<summary>
	/// 初期化.
	///</summary>
	public override void initialize()
	{
		// Unloads assets no longer referenced and forces a collection before the battle allocates
		// its managers and record holders.
		Resources.UnloadUnusedAssets();
		System.GC.Collect();

		m_charaManager = new GameCharaManager();
		m_gimmickManager = new GameGimmickManager();
		m_stageManager = new GameStageManager();

		m_damageManager = new GameDamageManager();
		m_effectManager = new GameEffectManager();

		m_pauseManager = new GamePauseManager();
		m_resourceManager = new GameResourceManager();

		m_screenTutorial = GameManager.getScreenTutorial();		// チュートリアル

		// プレイモードにより必要クラスが変わるもの
		switch (Game.Utility.s_gamePlayMode)
		{
		// Normal and any unlisted mode share the normal cockpit; arena swaps only the cockpit,
		// while raid also gets its own play-mode manager subclass.
		case Game.Utility.PlayMode.Normal:
		default:
			m_cockpitManager = new GameBattleNormalCockpitManager();
			m_playModeManager = new GamePlayModeManager();
			break;
		case Game.Utility.PlayMode.Arena:
			m_cockpitManager = new GameArenaCockpitManager();
			m_playModeManager = new GamePlayModeManager();
			break;
		case Game.Utility.PlayMode.Raid:
			m_cockpitManager = new GameBattleRaidCockpitManager();
			m_playModeManager = new GamePlayModeManagerRaid();
			break;
		}

		// The add order below is the order of Init, Update and Release calls, and GetGameManager
		// depends on it matching the numeric order of GameManagerType.
		m_managerList = new List<GameManagerBase>();
		m_managerList.Clear();
		m_managerList.Add(m_charaManager);
		m_managerList.Add(m_gimmickManager);
		m_managerList.Add(m_stageManager);
		m_managerList.Add(m_cockpitManager);
		m_managerList.Add(m_damageManager);
		m_managerList.Add(m_effectManager);
		m_managerList.Add(m_pauseManager);
		m_managerList.Add(m_resourceManager);
		m_managerList.Add (m_playModeManager);
		m_shake = new GameShake();


		// Clears both tapped indexes to -1 so no tap from an earlier battle is carried in.
		ResetPushModelCharaNo();
		ResetPushCockpitCharaNo();
		
		if (GlobalWork.s_gameSaveData == null)
		{
			GlobalWork.s_gameSaveData = new GameSaveData();
		}
		
		// A zero battle-now flag clears the shared save data; any other value keeps what it
		// already holds.
		if (GlobalWork.m_battleNowFlag == 0)
		{
			GlobalWork.s_gameSaveData.Reset();
		}

		// Only the record holder for the current mode is created, so GetRecordDataSaveBaseData
		// returns that one. Each holder constructor calls GetEnemyBattleMax, which in normal mode
		// reads the decided quest data, so that data must be ready before initialize.
		switch (Game.Utility.s_gamePlayMode)
		{
		case Game.Utility.PlayMode.Normal:
		default:
			//=====================================================
			// ゲームモードセーブ用
			//=====================================================
			if (m_recordDataSaveNormal == null)
			{
				m_recordDataSaveNormal = new RecordDataSaveBase();
			}
			break;
		case Game.Utility.PlayMode.Arena:
			//=====================================================
			// 闘技場保存用 
			//=====================================================
			if (m_recordDataNotSaveArena == null)
			{
				m_recordDataNotSaveArena = new RecordDataNotSaveArena();
			}
			break;
		case Game.Utility.PlayMode.Raid:
			//=====================================================
			// レイド保存用 
			//=====================================================
			if (m_recordDataSaveRaid == null)
			{
				m_recordDataSaveRaid = new RecordDataSaveRaid();
			}
			break;
		}

		//=====================================================
		// 保存するログ用
		//=====================================================
		if (m_recordDataSaveActionHistory == null)
		{
			m_recordDataSaveActionHistory = new RecordDataSaveActionHistory();
		}

		m_lastDeadEffectFlag = false;
		
		// Seven voice slots, all zero at the start of a battle.
		m_special2dVoiceId = new uint[7] {0, 0, 0, 0, 0, 0, 0 };

		m_leaderUnitPlayer = null;
		m_friendUnitPlayer = null;
		m_sub1UnitPlayer = null;
		m_sub2UnitPlayer = null;
		m_leaderUnitEnemy = null;
		m_friendUnitEnemy = null;
		m_sub1UnitEnemy = null;
		m_sub2UnitEnemy = null;

		m_enemyMember1 = null;
		m_enemyMember2 = null;
		m_enemyMember3 = null;
		m_enemyMember4 = null;
		m_enemyMember5 = null;

		// Input is switched on and touches enabled before any battle UI appears.
		SystemManager.getInputManager().setEnable(true);
		SystemManager.getInputManager().setTouchEnable();

		// レイドの強化倍率
		InitRaidBoostRate();

		// 終了通信
		m_endBattleNormalReq = null;
		// With all end requests null, the GameEnd step treats the network part as finished if it
		// is reached before GameOut builds one.
		m_endBattleRaidWinReq = null;
		m_endBattleRaidLoseReq = null;
	}

	/**
	 * ロード
	 */
	public override void load()
	{
		// Every mode needs the game root scene; normal and raid add the battle UI and battle-menu
		// scenes, and every other mode loads only the UI_27 battle scene.
		requestLoadScene ("GameRoot", "GameSceneRoot", true);
		switch(Game.Utility.s_gamePlayMode)
		{
			case Game.Utility.PlayMode.Normal:
			case Game.Utility.PlayMode.Raid:
				requestLoadScene("UI_25", "UI_25_battle_Root", true);
				requestLoadScene("UI_26", "UI_26_battlemenu_Root", true);
				break;
			default:
				requestLoadScene("UI_27", "UI_27_battle_Root", true);
				break;
		}
	}

	/**
	 * ロード待ち
	 */
	public override bool loadwait()
	{
		// シーンが読み込み終わったかどうか
		if (isLoadedScene ("GameRoot", "GameSceneRoot"))
		{
			// Returns true while still waiting and false once the game root and every UI scene for
			// the mode report loaded; for example, in raid with UI_25 loaded but UI_26 not, the
			// switch breaks and the method returns true.
			switch(Game.Utility.s_gamePlayMode)
			{
				case Game.Utility.PlayMode.Normal:
				case Game.Utility.PlayMode.Raid:
					if (isLoadedScene("UI_25", "UI_25_battle_Root")) {
						if (isLoadedScene("UI_26", "UI_26_battlemenu_Root")) {
							return false;
						}
					}
					break;
				default:
					if (isLoadedScene("UI_27", "UI_27_battle_Root")) {
						return false;
					}
					break;
			}
		}
		return true;
	}

	public override void start()
	{
		// Each manager is initialised in list order before the screen anchors are sized and the
		// first step begins.
		foreach (GameManagerBase manager in m_managerList)
		{
			manager.Init();
		}

		m_shake.Init();

		// The anchor paths must match the scenes requested in load for the same mode, so normal
		// and raid size three anchors and other modes two.
		switch(Game.Utility.s_gamePlayMode)
		{
			case Game.Utility.PlayMode.Normal:
			case Game.Utility.PlayMode.Raid:
				SystemManager.SetSceneScreenSize (new string[] {
					"UI_25_battle_Root/Camera/Anchor",
					"GameSceneRoot/ModelRoot/Anchor",
					"UI_26_battlemenu_Root/Camera/Anchor"
				});
				break;
			default:
				SystemManager.SetSceneScreenSize (new string[] {
					"UI_27_battle_Root/Camera/Anchor",
					"GameSceneRoot/ModelRoot/Anchor"
				});
				break;
		}


		m_step = GameScreen.Step.GameStart;

		// Only normal and raid create the battle menu object; in arena m_battleMenuObject stays
		// null and its id is never assigned.
		switch (Game.Utility.s_gamePlayMode)
		{
		case Game.Utility.PlayMode.Normal:
		case Game.Utility.PlayMode.Raid:
			m_battleMenuObject = new objectBattleMenu();
			m_battleMenuObjectId = addObject (m_battleMenuObject, "UI_26");
			break;
		}

		// Clears the record counters and both game-over flags so a new battle starts from zero,
		// then rebuilds the turn log and heart-crystal tables.
		RecordReset();
		m_escapeGameOver	= false;
		m_deadGameOver		= false;
		m_continue			= false;
		m_returnTitle		= false;
		
		InitActionLog();
	}

	/**
	 * 更新
	 */
	public override void update()
	{
		// タイトルへ戻る要求
		if (GameManager.getReturnTitle())
		{
			// Consumes a pending return-to-title request once: it leaves a breadcrumb in the debug
			// log, drops the end requests so GameEnd's network checks pass straight through, and
			// marks the screen so release goes to the title.
			DebugLog.CrittercismLeaveBreadcrumb(GetType().Name + " setReturnTitle Reset");
			GameManager.setReturnTitle(false);
			m_returnTitle = true;
			m_endBattleNormalReq = null;
			m_endBattleRaidWinReq = null;
			m_endBattleRaidLoseReq = null;
			m_step = GameScreen.Step.GameEnd;
		}

		// Steps advance at most one per frame; the manager updates after the switch still run on
		// every frame except the one where GameEnd finishes.
		switch (m_step)
		{
		case GameScreen.Step.GameStart:
			{
				// バトル進行クラスの生成
				GameObject processObject = new GameObject("GameProcess");
				// The process component is added to a new GameObject named GameProcess and lives
				// until GameEnd destroys it; normal and unlisted modes use the normal process.
				switch (Game.Utility.s_gamePlayMode)
				{
				case Game.Utility.PlayMode.Normal:
				default:
					m_gameProcessBase = processObject.AddComponent<GameProcessNormal>();
					break;
				case Game.Utility.PlayMode.Arena:
					m_gameProcessBase = processObject.AddComponent<GameProcessArena>();
					break;
				case Game.Utility.PlayMode.Raid:
					m_gameProcessBase = processObject.AddComponent<GameProcessRaid>();
					break;
				}
				m_step = GameScreen.Step.GameMain;
			}
			break;

		case GameScreen.Step.GameMain:
			// The process ending, an escape or a death all start a half-second fade-out and BGM
			// stop; nothing else leaves GameMain.
			if (m_gameProcessBase.IsEnd() || m_escapeGameOver || m_deadGameOver)
			{
				GameManager.requestFadeOut(0.5f);
				SystemManager.getSoundManager().StopBgm(0.5f);
				m_step = GameScreen.Step.GameOut;
			}
			break;

		case GameScreen.Step.GameOut:
			// Stays in GameOut until the fade reports finished, so the end request below is built
			// only once per battle.
			if (GameManager.isFadeOutEnd() == false)
			{
				break;
			}

			// バトル終了通信
			switch (Game.Utility.s_gamePlayMode)
			{
			case Game.Utility.PlayMode.Normal:
			default:
				{
					// Normal play packs the record counters, used items and current battle number
					// into one end-battle request, and shows the server-wait indicator until
					// GameEnd sees the request finish.
					RecordDataSaveBase record = GetRecordDataSaveBaseData();
					List<INetReqBattles_endBattle.SUseItem> useItemList = CreateUseItemList();

					// 0:敗北 1:勝利 2:離脱
					int resultType;
					// Dead is tested before escape, but RequestGameOverEscape and
					// RequestGameOverDead each clear the other flag, so at most one of them is
					// set.
					if (m_deadGameOver)
					{
						resultType = 0;
					}
					else if (m_escapeGameOver)
					{
						resultType = 2;
					}
					else
					{
						resultType = 1;
					}

					GameManager.getScreenResident().getIndicator().setDisp(true);
					m_endBattleNormalReq = new INetReqBattles_endBattle(record.combo_count, record.skill_count_list, record.skill5_count, record.guard_count, record.member_change_count, record.maxdamage_per_turn, record.maxcombo_per_turn, record.crystal_count, record.heart_count, resultType, GetEnemyBattleNo(), useItemList, record.use_combination_list, record.combination_count);
				}
				break;
			case Game.Utility.PlayMode.Arena:
				{
					// Arena sends no request here: it builds the result data from the fields
					// filled during play and the arena response, passing an empty title and rank 0
					// for any side whose title_id is not positive.
					INetReqKenkas_getBattleData.SResponce arenaData = GetResponceArenaData();
					string playerTitleName = string.Empty;
					string enemyTitleName = string.Empty;
					int playerTitleRank = 0;
					int enemyTitleRank = 0;
					if (arenaData.party.title_data.title_id > 0)
					{
						playerTitleName = arenaData.party.title_data.title_name;
						playerTitleRank = arenaData.party.title_data.title_rank;
					}
					if (arenaData.targetParty.title_data.title_id > 0)
					{
						enemyTitleName = arenaData.targetParty.title_data.title_name;
						enemyTitleRank = arenaData.targetParty.title_data.title_rank;
					}

					List<GameManager.ArenaResultData.UnitInfo> playerUnitList = CreateArenaUnitInfoList(GlobalWork.PartySideType.Player);
					List<GameManager.ArenaResultData.UnitInfo> enemyUnitList = CreateArenaUnitInfoList(GlobalWork.PartySideType.Enemy);

					GameManager.SetArenaResultData(new GameManager.ArenaResultData(
						m_arenaWin,
						m_playerAliveNum, m_playerHp, m_recordDataNotSaveArena.arena_total_damage_p,
						m_enemyAliveNum, m_enemyHp, m_recordDataNotSaveArena.arena_total_damage_e,
						playerUnitList, enemyUnitList,
						playerTitleName, playerTitleRank, enemyTitleName, enemyTitleRank));
					// m_endBattleArenaReq must already hold a response here, because its _data is
					// read without a null check.
					GameManager.SetArenaResultDataNet(m_endBattleArenaReq._data);
				}
				break;
			case Game.Utility.PlayMode.Raid:
				{
					RecordDataSaveBase record = GetRecordDataSaveBaseData();
					List<INetReqBattles_endBattle.SUseItem> useItemList = CreateUseItemList();

					GameManager.getScreenResident().getIndicator().setDisp(true);
					// Raid sends a retire request when the game ended by escape or death and a
					// result request otherwise; after this block exactly one of the two fields is
					// non-null, which GameEnd relies on.
					if (IsGameOver())
					{
						m_endBattleRaidWinReq = null;
						m_endBattleRaidLoseReq = new INetReqRaids_battleRetire(record.maxdamage_per_turn, record.maxcombo_per_turn, record.skill_count_list, record.guard_count, GlobalWork.m_return_key, useItemList, record.use_combination_list, record.combination_count);
					}
					else
					{
						m_endBattleRaidWinReq = new INetReqRaids_battleResult(record.maxdamage_per_turn, record.maxcombo_per_turn, record.skill_count_list, record.guard_count, GlobalWork.m_return_key, useItemList, record.use_combination_list, record.combination_count);
						m_endBattleRaidLoseReq = null;
					}
				}
				break;
			}
			m_step = GameScreen.Step.GameEnd;
			break;

		case GameScreen.Step.GameEnd:
			{
				// finished stays false while a request is still in flight or has failed. After a
				// failure setReturnTitle makes the next update drop the requests, so the following
				// pass finishes with nothing to wait for and release heads to the title.
				bool finished = false;
				switch (Game.Utility.s_gamePlayMode)
				{
				case Game.Utility.PlayMode.Normal:
				default:
					// An unfinished normal request keeps this step waiting with the indicator
					// shown; a null request skips straight to the success path.
					if (m_endBattleNormalReq != null && m_endBattleNormalReq.isEnd() == false)
					{
						break;
					}
					GameManager.getScreenResident().getIndicator().setDisp(false);
					if (m_endBattleNormalReq != null && (m_endBattleNormalReq.isError() || m_endBattleNormalReq.isCanceled()))
					{
						DebugLog.CrittercismLeaveBreadcrumb(GetType().Name + " setReturnTitle --- Step.GameEnd -> PlayMode.Normal");
						GameManager.setReturnTitle(true);
						break;
					}
					finished = true;
					break;
				case Game.Utility.PlayMode.Arena:
					finished = true;
					break;
				case Game.Utility.PlayMode.Raid:
					// Both raid requests are waited on in turn; since only one is non-null, the
					// other check always passes.
					if (m_endBattleRaidWinReq != null && m_endBattleRaidWinReq.isEnd() == false)
					{
						break;
					}
					if (m_endBattleRaidLoseReq != null && m_endBattleRaidLoseReq.isEnd() == false)
					{
						break;
					}
					GameManager.getScreenResident().getIndicator().setDisp(false);
					if (m_endBattleRaidWinReq != null && (m_endBattleRaidWinReq.isError() || m_endBattleRaidWinReq.isCanceled()))
					{
						DebugLog.CrittercismLeaveBreadcrumb(GetType().Name + " setReturnTitle --- Step.GameEnd -> PlayMode.Raid Win");
						GameManager.setReturnTitle(true);
						break;
					}
					if (m_endBattleRaidLoseReq != null && (m_endBattleRaidLoseReq.isError() || m_endBattleRaidLoseReq.isCanceled()))
					{
						DebugLog.CrittercismLeaveBreadcrumb(GetType().Name + " setReturnTitle --- Step.GameEnd -> PlayMode.Raid Lose");
						GameManager.setReturnTitle(true);
						break;
					}
					// Only a successful win hands its response to GameManager for the raid result
					// page; a successful retire simply finishes.
					if (m_endBattleRaidWinReq != null)
					{
						GameManager.SetRaidResultDataNet(m_endBattleRaidWinReq._data);
					}
					finished = true;
					// The battle-now flag is reset through InitBattleNowFlag only on a regular
					// raid end, not when the screen is leaving for the title.
					if (m_returnTitle == false)
					{
						GlobalSave.InitBattleNowFlag();
					}
					break;
				}

				if (finished)
				{
					// 行動ログ送信
					if (Game.Utility.s_gamePlayMode != Game.Utility.PlayMode.Raid)
					{
						// The action history is sent as a separate log request in every mode
						// except raid; no reference to the request is kept, so its completion is
						// not checked here.
						new INetReqBattles_registLog(m_recordDataSaveActionHistory.actionHistoryList);
					}
					// Unity's bool conversion is false for a null or already destroyed component,
					// so the process object is destroyed once.
					if (m_gameProcessBase)
					{
						UnityEngine.Object.Destroy(m_gameProcessBase.gameObject);
						m_gameProcessBase = null;
					}
					// Releases non-resident resources and asks for this screen to end; the return
					// skips the manager and shake updates on this final frame.
					ResourceManager.releaseAllNoResident();
					requestDead();
					return;
				}
			}
			break;
		}

		// Runs on every waiting frame of every step: the turn timer advances, each unpaused
		// manager updates in list order, then the shake.
		LopUpdate();

		for (int index = 0; index < m_managerList.Count; ++index)
		{
			GameManagerBase manager = m_managerList[index];
			if (manager.IsPause() == false)
			{
				manager.Update();
			}
		}

		m_shake.Update();
	}

	/**
	 * 解放
	 */
	public override void release()
	{
		// Voices are stopped and every manager released before the next screen is requested.
		SystemManager.getSoundManager().StopAllVoice();

		foreach (GameManagerBase manager in m_managerList)
		{
			manager.Release();
		}

		BaseScreen nextScreen;
		// A title return wins over any result. Otherwise normal and unlisted modes go to the quest
		// retire or result page, arena always to its result page, and raid to its retire or result
		// page, with IsGameOver choosing retire.
		if (m_returnTitle)
		{
			nextScreen = new screenTitle(true);
			requestNextScreen(ref nextScreen, "Title");
		}
		else
		{
			switch (Game.Utility.s_gamePlayMode)
			{
			case Game.Utility.PlayMode.Normal:
			default:
				if (IsGameOver())
				{
					nextScreen = new screenMyPage(screenMyPage.eCategory.QuestRetire);
				}
				else
				{
					nextScreen = new screenMyPage(screenMyPage.eCategory.Result);
				}
				break;
			case Game.Utility.PlayMode.Arena:
				nextScreen = new screenMyPage(screenMyPage.eCategory.ArenaResult);
				break;
			case Game.Utility.PlayMode.Raid:
				if (IsGameOver())
				{
					nextScreen = new screenMyPage(screenMyPage.eCategory.RaidRetire);
				}
				else
				{
					nextScreen = new screenMyPage(screenMyPage.eCategory.RaidResult);
				}
				break;
			}
			requestNextScreen(ref nextScreen, "MyPage");
		}

		// Clearing the static screen means code that reaches this screen through Game.Utility
		// after release finds null.
		Game.Utility.s_gameScreen = null;
	}

	// 使用アイテムリストを作成する
	private List<INetReqBattles_endBattle.SUseItem> CreateUseItemList()
	{
		// Checks five item slots, 0 to 4, and lists only those with a positive use count; for
		// example counts 0, 2, 0, 0, 1 give two entries, slot 1 with amount 2 and slot 4 with
		// amount 1.
		List<INetReqBattles_endBattle.SUseItem> useItemList = new List<INetReqBattles_endBattle.SUseItem>();
		for (int slot = 0; slot < 5; ++slot)
		{
			int amount = GlobalWork.s_gameSaveData.GetUseItemNum(slot);
			if (amount > 0)
			{
				INetReqBattles_endBattle.SUseItem useItem = new INetReqBattles_endBattle.SUseItem();
				useItem.slot_no = slot;
				useItem.amount = amount;
				useItemList.Add(useItem);
			}
		}
		return useItemList;
	}

	// 闘技場結果用のユニット情報リストを作成する
	private List<GameManager.ArenaResultData.UnitInfo> CreateArenaUnitInfoList(GlobalWork.PartySideType partySide)
	{
		List<GameManager.ArenaResultData.UnitInfo> unitInfoList = new List<GameManager.ArenaResultData.UnitInfo>();
		// Walks party IDs below Max5 except index 4. A disabled member still adds a placeholder
		// UnitInfo(false), so positions line up between the two sides, and a live entry carries
		// unit id, image, attribute, dead flag and whether its slot is the leader.
		for (int index = 0; index < (int)GlobalWork.PartyCharaID.Max5; ++index)
		{
			if (index == 4)
			{
				continue;
			}

			GameCharaStatus.ParamData cParamData = m_charaManager.GetCharaParam(partySide, (GlobalWork.PartyCharaID)index);
			if (cParamData.enable == false)
			{
				unitInfoList.Add(new GameManager.ArenaResultData.UnitInfo(false));
				continue;
			}

			INetReqQuests_decideQuest.SPartyUnit partyUnit = cParamData.GetResponcePartyUnit();
			bool leader = GetResponceLeaderFlag(partySide, (GlobalWork.PartyCharaID)index);
			unitInfoList.Add(new GameManager.ArenaResultData.UnitInfo(partyUnit.unit.unit_id, partyUnit.unit.image_no, partyUnit.unit.attribute, cParamData.dead, leader, true));
		}
		return unitInfoList;
	}

	public bool pushCockpitSkipInput {
		get {
			return m_pushCockpitSkipInput;
		}
		set {
			m_pushCockpitSkipInput = value;
		}
	}
	public List<INetReqShops_getItemDisplayList.CShopItem> shopItemList {
		get {
			return m_shopItemList;
		}
		set {
			m_shopItemList = value;
		}
	}
	public  INetReqMypages_getSyncMypageData.SModeCloseFlags modeCloseFlags {
		get {
			return m_modeCloseFlags;
		}
		set {
			m_modeCloseFlags = value;
		}
	}

	/**
	 * UIからのボタンイベント
	 */
	public override bool sendButtonMessage(InputReceiveParam pParam)
    {
		// With button messages disabled, only screen touch and talk skip from group 10 are acted
		// on; the message is still passed to the base handler either way.
		if (m_buttonMessageEnable == false)
		{
			if (pParam.iId_ == 10)
			{
				if (pParam.iLocalId_ == (int)ButtonLocalId.Screen_Touch)
				{
					ScreenTouch ();
				}
				else if (pParam.iLocalId_ == (int)ButtonLocalId.BattleTalkAllSkip)
				{
					BattleTalkAllSkip();
				}
			}
			
			return base.sendButtonMessage (pParam);
		}
		
		
		// Group 1 carries system buttons. Outside raid, Back first leaves auto battle; otherwise
		// it opens the battle menu when the cockpit allows it and the menu is closed, and it
		// reports the button as handled without calling the base handler.
		if (pParam.iId_ == 1)
		{
			eButtonSystemLocalId local = (eButtonSystemLocalId)pParam.iLocalId_;
			if (local == eButtonSystemLocalId.Back &&
			    Game.Utility.s_gamePlayMode != Game.Utility.PlayMode.Raid)	// レイドはバックボタンで開始しないように変更
			{
				// オートバトル中ならばオートモードを抜ける。
				if (IsBattleAuto())
				{
					SetBattleAutoFlag(false);
					return true;
				}

				if (m_cockpitManager.isMenuEnable && m_battleMenuObject.isActive() == false)
				{
					ChangeOpen();
				}
				return true;
			}
		}
		else if (pParam.iId_ == 10)
		{
			// Once the game is over, group 10 buttons are passed only to the base handler and none
			// of the battle actions below run.
			if (IsGameOver())
			{
				return base.sendButtonMessage (pParam);
			}

			// Enemy_1 to Enemy_5 map to model indexes 0 to 4 and the item buttons to slots 0 to 4.
			// Both speed-up buttons call the same toggle, so the outcome depends on the current
			// flag, not on which button was pressed.
			switch ((ButtonLocalId)pParam.iLocalId_)
			{
				case ButtonLocalId.Enemy_1:	PushModelChara(0);	break; 
				case ButtonLocalId.Enemy_2:	PushModelChara(1);	break; 
				case ButtonLocalId.Enemy_3:	PushModelChara(2);	break; 
				case ButtonLocalId.Enemy_4:	PushModelChara(3);	break; 
				case ButtonLocalId.Enemy_5:	PushModelChara(4);	break; 

				case ButtonLocalId.Pause:
				case ButtonLocalId.MenuClose:
					ChangeOpen();
					break;

				case ButtonLocalId.Item:	PushItem();	break;
				case ButtonLocalId.Item_1:	SelectItem(0);	break;
				case ButtonLocalId.Item_2:	SelectItem(1);	break;
				case ButtonLocalId.Item_3:	SelectItem(2);	break;
				case ButtonLocalId.Item_4:	SelectItem(3);	break;
				case ButtonLocalId.Item_5:	SelectItem(4);	break;

				case ButtonLocalId.Cockpit_Item_1:	SelectCockpitItem(0);	break;
				case ButtonLocalId.Cockpit_Item_2:	SelectCockpitItem(1);	break;
				case ButtonLocalId.Cockpit_Item_3:	SelectCockpitItem(2);	break;
				case ButtonLocalId.Cockpit_Item_4:	SelectCockpitItem(3);	break;
				case ButtonLocalId.Cockpit_Item_5:	SelectCockpitItem(4);	break;

				case ButtonLocalId.Screen_Touch:	ScreenTouch();	break;

				case ButtonLocalId.Auto:                    Auto();                 break;
				case ButtonLocalId.BattleSpeedUpOFF:        PushBattleSpeedUp();    break;
				case ButtonLocalId.BattleSpeedUpON:         PushBattleSpeedUp();    break;
				
				case ButtonLocalId.RaidSupportRequest:      SupportGiveupRequest(); break;

				case ButtonLocalId.BattleTalkAllSkip:		BattleTalkAllSkip();	break;
			}
		}
		
		return base.sendButtonMessage (pParam);
	}

	/**
	 * モーダルメッセージ受け取り
	 */
	protected override object messageCallback(object message, object[] args)
	{
		// Battle-menu messages, and plain int messages, are forwarded to the battle menu object,
		// and its reply becomes this call's result.
		if (message is objectBattleMenu.eReceiveMessage || message is int) {	// objectBattleMenuGiveUp sends its messages as int
			return sendMessageObject (m_battleMenuObjectId, message, args);
		}

		if (message is screenMyPage.eReceiveMessage) {
			switch ((screenMyPage.eReceiveMessage)message) {
					case screenMyPage.eReceiveMessage.SetShopItemList: {		// ショップアイテム情報保持
						List<INetReqShops_getItemDisplayList.CShopItem> list;
						// A wrong argument list only logs an error and falls through to return
						// null, leaving the stored list and its renew flag unchanged.
						if (Utility.getParams<List<INetReqShops_getItemDisplayList.CShopItem>> (args, out list) == false) {
							DebugLog.PrintError ("argument error");
						} else {
							m_shopItemList = list;
							m_shopItemListRenewFlag = true;
							return null;
						}
					}
					break;
					// Returns the boxed renew flag, which stays true until
					// ResetShopItemListRenewFlag clears it.
					case screenMyPage.eReceiveMessage.GetShopItemListRenewFlag: {		// ショップアイテム情報保持
						return m_shopItemListRenewFlag;
					}
					case screenMyPage.eReceiveMessage.ResetShopItemListRenewFlag: {		// ショップアイテム情報保持
						m_shopItemListRenewFlag = false;
						return null;
					}
					// Builds a new list of the stored shop items whose si_id is one of the listed
					// values, in stored order; m_shopItemList must already have been set by
					// SetShopItemList.
					case screenMyPage.eReceiveMessage.GetShopStoneItemList: {
						List<INetReqShops_getItemDisplayList.CShopItem> list = new List<INetReqShops_getItemDisplayList.CShopItem>();
						int num_item = m_shopItemList.Count;
						for (int idx = 0; idx < num_item; ++idx) {
							INetReqShops_getItemDisplayList.CShopItem item = m_shopItemList[idx];
							switch (item.si_id) {
							case 1:
							case 6:
							case 13:
							case 20:
							case 50:
							case 100:
								list.Add(item);
								break;
							default:
								break;
							}
						}
						return list;
					}
					case screenMyPage.eReceiveMessage.GetModeCloseFlags: {
						return m_modeCloseFlags;
					}
				}
		}
		else if (message is GameScreen.eReceiveMessage)
		{
			switch((GameScreen.eReceiveMessage)message)
			{
				// A type mismatch logs an error and breaks out to return null without changing the
				// count kept by GameManager.
				case GameScreen.eReceiveMessage.SetDiaCount:
				{
					if(!Utility.typeCheck(args, typeof(int)))
					{
						DebugLog.PrintError("argument error");
						break;
					}
					GameManager.SetDiaCount((int)args[0]);
					return null;
				}
				case GameScreen.eReceiveMessage.GetDiaCount:
				{
					return GameManager.GetDiaCount();
				}
			}
		}
		return null;
	}

	// 敵キャラを押した
	public void PushModelChara(int no)
	{
		// Stores the tapped enemy model index until ResetPushModelCharaNo puts it back to -1;
		// readers poll GetPushModelCharaNo.
		m_pushModelCharaNo = no;
	}
	
	public int GetPushModelCharaNo()
	{
		return m_pushModelCharaNo;
	}

	public void ResetPushModelCharaNo()
	{
		// -1 is the no-tap value that GetPushModelCharaNo reports after a reset.
		m_pushModelCharaNo = -1;
	}

	// 自キャラを押した
	public void PushCockpitChara(int no, bool pushCockpitSkipInput = false)
	{
		// Also overwrites the skip-input flag, so a plain tap with the default argument clears a
		// skip flag set by an earlier tap.
		m_pushCockpitCharaNo = no;
		m_pushCockpitSkipInput = pushCockpitSkipInput;
	}

	public int GetPushCockpitCharaNo()
	{
		return m_pushCockpitCharaNo;
	}

	public void ResetPushCockpitCharaNo()
	{
		m_pushCockpitCharaNo = -1;
	}

	public void ChangeOpen()
	{
		// Ignored during first-play tutorial, auto battle, while the server-wait indicator shows,
		// or while the menu is mid-transition. Otherwise it toggles the menu: closing plays the
		// cancel sound, and opening plays the decision sound and starts at the top category.
		if (IsTutorial()) {
			return;	// チュートリアル用.
		}
		if (IsBattleAuto()) {
			return;	// オート中は使わない.
		}
		if (GameManager.getScreenResident().getIndicator().getDisp()) {
			return;	// インジケーター表示中は使わない.
		}
		if (m_battleMenuObject.isStepIdle() == false) {
			return;	// 画面遷移中は使用できない.
		}
		if (m_battleMenuObject.isActive())
		{
			GameManager.playSe(GameManager.eSeType.SeType_Cancel);
			sendMessageObject(m_battleMenuObjectId, objectBattleMenu.eReceiveMessage.Close, new object[]{objectBattleMenu.eCategory.None});
		}
		else
		{
			GameManager.playSe(GameManager.eSeType.SeType_DecisionM);
			sendMessageObject(m_battleMenuObjectId, objectBattleMenu.eReceiveMessage.Open, new object[]{objectBattleMenu.eCategory.MenuTop});
		}
	}

	public void PushItem()
	{
		// Item buttons do nothing while auto battle is on.
		if (IsBattleAuto())
		{
			return;
		}
		m_cockpitManager.PushItemButton();
	}

	public void SelectItem(int selectItem)
	{
		// The start sound plays before the cockpit manager applies the chosen slot.
		GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
		m_cockpitManager.SelectItem(selectItem);
	}

	public void SelectCockpitItem(int selectChara)
	{
		m_cockpitManager.SelectCockpitItem(selectChara);
	}
	
	public void ScreenTouch()
	{
		m_cockpitManager.ScreenTouch();
	}

	public void Auto()
	{
		// Only switches auto on; leaving auto happens through the Back branch in
		// sendButtonMessage.
		if (IsBattleAuto())
        {
			return;
		}
		SetBattleAutoFlag(true);
	}

	public void PushBattleSpeedUp()
	{
		// Flips the current speed-up flag; with no process the getter reports false and the setter
		// does nothing, so the toggle has no effect.
		SetBattleSpeedUpFlag(!GetBattleSpeedUpFlag());
	}

	public void SupportGiveupRequest()
	{
		// Ignored during auto battle; otherwise the decision sound plays before the cockpit
		// handles the support request.
		if (IsBattleAuto())
		{
			return;
		}
		GameManager.playSe(GameManager.eSeType.SeType_DecisionM);
		m_cockpitManager.PushSupportGiveUpRequest();
	}

	public void BattleTalkAllSkip()
	{
		m_cockpitManager.BattleTalkAllSkip();
	}

	private string ToDebugMenuName(DebugMenuType type)
	{
		// Indexes DebugMenuName by the enum value, so Test gives the first name and ImageEffect
		// the second.
		return DebugMenuName[(int)type];
	}

	public bool IsInvincible()
	{
		return m_invincible;
	}

	public bool IsEffectOff()
	{
		return m_effectOff;
	}

	public bool IsCockpitDamageOff()
	{
		return m_cockpitDamageOff;
	}

	public bool IsCockpitDamageEffectOff()
	{
		return m_cockpitDamageEffectOff;
	}

	public bool IsNextBoss()
	{
		return m_nextBoss;
	}
	
	public int GetNextBattleNum()
	{
		// -1 tells callers that no next battle number has been set.
		if(m_nextBattleNumFlag){
			return m_nextBattleNum;
		}
		return -1;
	}

	public bool IsSkillNumMax()
	{
		return m_skillNumMax;
	}

	public bool IsSkillInfinity()
	{
		return m_skillMaxInfinity;
	}


	public GameManagerBase GetGameManager(GameManagerType type)
	{
		// Relies on the list being built in initialize in the same order as GameManagerType.
		return m_managerList[ (int)type];
	}
	
	public void SetDebugOnGUI(string str)
	{
		// These wrappers forward to the battle process and do nothing, or return -1, 0 or false,
		// before GameStart has created it or after GameEnd has destroyed it.
		if (m_gameProcessBase) {
			m_gameProcessBase.SetDebugOnGUI(str);
		}
	}

	public void SetDebugOnGUI_2(string str)
	{
		if (m_gameProcessBase) {
			m_gameProcessBase.SetDebugOnGUI_2(str);
		}
	}

	public void SetEnemyBattleNo(int battleNo)
	{
		if (m_gameProcessBase) {
			m_gameProcessBase.SetEnemyBattleNo(battleNo);
		}
	}

	public int GetEnemyBattleNo()
	{
		if (m_gameProcessBase) {
			return m_gameProcessBase.GetEnemyBattleNo();
		}
		return -1;
	}

	// バトル数
	public int GetEnemyBattleMax()
	{
		//バトル回数
		switch(Game.Utility.s_gamePlayMode)
		{
		case Game.Utility.PlayMode.Normal:
			// Normal counts the stage's battles, raid always has one, and arena or other modes
			// report 0; RecordDataSaveBase raises 0 to 1 when sizing its skill lists.
			return GetResponceNormalData().stageData.battleData.Count;
		case Game.Utility.PlayMode.Raid:
			return 1;
		default:
			break;
		}

		return 0;
	}

	public bool IsEnemyBattleLast()
	{
		if (m_gameProcessBase) {
			int battleNo = m_gameProcessBase.GetEnemyBattleNo();
			int battleNum = m_gameProcessBase.GetEnemyBattleMax();
			// Uses the process's own battle count: with 3 battles, battle number 2 or higher
			// counts as last. Without a process the result is false.
			if (battleNo >= battleNum - 1) {
				return true;
			}
		}
		return false;
	}

	public void SetTurnNow(int turn)
	{
		if (m_gameProcessBase) {
			m_gameProcessBase.SetTurnNow(turn);
		}
	}

	public int GetTurnNow()
	{
		if (m_gameProcessBase) {
			return m_gameProcessBase.GetTurnNow();
		}
		return -1;
	}

	public int GetArenaTurnMax()
	{
		if (m_gameProcessBase)
		{
			// Needs both a running process and an arena response; otherwise the maximum is 0.
			INetReqKenkas_getBattleData.SResponce res = GetResponceArenaData();
			if(res != null)
			{
				return (int)res.arenaBattleData.turn_cnt;
			}
		}
		return 0;
	}

	public int GetArenaRemainingTurn()
	{
		if(m_gameProcessBase)
		{
			// Remaining turns are max minus current plus one, capped at max and floored at 0: with
			// 20 turns, turn 1 gives 20, turn 20 gives 1, turn 21 gives 0, and turn 0 gives 21,
			// capped to 20.
			int turn = GetArenaTurnMax() - m_gameProcessBase.GetTurnNow() + 1;
			if(turn > GetArenaTurnMax())
			{
				turn = GetArenaTurnMax();
			}

			if(turn > 0)
			{
				return turn;
			}
		}
		return 0;
	}
	
	public GameShake GetGameShake()
	{
		return m_shake;
	}
	
	public void RequestContinue()
	{
		// The continue request is only a flag; GetRequestContinue reads it and
		// ResetRequestContinue or start clears it.
		m_continue = true;
	}

	public bool GetRequestContinue()
	{
		return m_continue;
	}
	
	public void ResetRequestContinue()
	{
		m_continue = false;
	}

	// ゲームオーバー
	public void RequestGameOverEscape()
	{
		// Escape and death clear each other, so the last call decides the outcome; GameMain sees
		// either flag on the next update and starts the fade-out.
		m_escapeGameOver = true;
		m_deadGameOver = false;
	}
	
	// ゲームオーバー
	public void RequestGameOverDead()
	{
		m_escapeGameOver = false;
		m_deadGameOver = true;
	}

	// ゲームオーバー判定
	public bool IsGameOver()
	{
		// True after either game-over request; the GameOut step, release and the button handler
		// all read it.
		if (m_escapeGameOver || m_deadGameOver)
		{
			return true;
		}
		return false;
	}

	public void CharaZoomRequest(GlobalWork.PartySideType partySide, GlobalWork.PartyCharaID partyId, float zoomEndTime, float pauseEndOffSetX, Game.Utility.SkillNum5Type skillType)
	{
		// Zoom and blow-off calls are passed to the process and dropped when no process exists.
		if (m_gameProcessBase) {
			m_gameProcessBase.CharaZoomRequest(partySide, partyId, zoomEndTime, pauseEndOffSetX, skillType);
		}
	}
	
	public bool IsCharaZoom()
	{
		if (m_gameProcessBase)
		{
			return m_gameProcessBase.IsCharaZoom();
		}
		return false;
	}

	public void CharaZoomAttackMotionStart()
	{
		if (m_gameProcessBase) {
			m_gameProcessBase.CharaZoomAttackMotionStart();
		}
	}

	public void CharaZoomEnemyBlowOffStart(GlobalWork.PartyCharaID partyId, GameProcessBlowOffZoom.ZoomType zoomType)
	{
		if (m_gameProcessBase) {
			m_gameProcessBase.CharaZoomEnemyBlowOffStart(partyId, zoomType);
		}
	}

	public void CharaZoomEnemyBlowOffEnd()
	{
		if (m_gameProcessBase) {
			m_gameProcessBase.CharaZoomEnemyBlowOffEnd();
		}
	}

	public void CharaZoomEnemyBlowOffEffectEnd()
	{
		if (m_gameProcessBase) {
			m_gameProcessBase.CharaZoomEnemyBlowOffEffectEnd();
		}
	}

	public void CharaZoomEnemyBlowOffProcEnd()
	{
		if (m_gameProcessBase) {
			m_gameProcessBase.CharaZoomEnemyBlowOffProcEnd();
		}
	}
	
	
	public bool IsCharaZoomEnemyBlowOff()
	{
		if (m_gameProcessBase)
		{
			return m_gameProcessBase.IsCharaZoomEnemyBlowOff();
		}
		return false;
	}

	public void CreateLastDeadEffect()
	{
		// The effect is created at most once per battle; initialize clears the flag for the next
		// one.
		if (m_lastDeadEffectFlag == false) {
			m_effectManager.CreateEffect(GlobalWork.GetEffectNo(GlobalWork.CommonEffect._02011), Common.GlobalWork.PartySideType.None, Common.GlobalWork.PartyCharaID.None, false, GlobalWork.JointType.NoneCenter);
			m_lastDeadEffectFlag = true;
		}
	}
	
	public void SetBattleAutoFlag(bool flag)
	{
		// Auto and speed-up state live in the process, so before GameStart the setters do nothing
		// and the getters report false.
		if (m_gameProcessBase) {
			m_gameProcessBase.SetBattleAutoFlag(flag);
		}
	}

	public bool IsBattleAuto()
	{
		if (m_gameProcessBase) {
			return m_gameProcessBase.IsBattleAuto();
		}
		return false;
	}
	
	public void SetContinueNum(int num)
	{
		if (m_gameProcessBase) {
			m_gameProcessBase.SetContinueNum(num);
		}
	}

	public int GetContinueNum()
	{
		if (m_gameProcessBase) {
			return m_gameProcessBase.GetContinueNum();
		}
		return 0;
	}

	public void PerformanceSkillNum5(Game.Utility.SkillNum5Type type)
	{
		if (m_gameProcessBase) {
			m_gameProcessBase.PerformanceSkillNum5(type);
		}
	}

	public void PerformanceComboSkill(GlobalWork.CombinationSkill combinationSkill, Common.GlobalWork.PartySideType partySide, Common.GlobalWork.PartyCharaID leftPartyCharaId)
	{
		if (m_gameProcessBase) {
			m_gameProcessBase.PerformanceComboSkill(combinationSkill, partySide, leftPartyCharaId);
		}
	}

	public void SetBattleSpeedUpFlag(bool flag)
	{
		if (m_gameProcessBase) {
			m_gameProcessBase.SetBattleSpeedUpFlag(flag);
		}
	}

	public bool GetBattleSpeedUpFlag()
	{
		if (m_gameProcessBase) {
			return m_gameProcessBase.GetBattleSpeedUpFlag();
		}
		return false;
	}

	public void SetButtonMessageEnable(bool enable)
	{
		m_buttonMessageEnable = enable;
	}

	//=====================================================
	// 時間計測
	//=====================================================
	//１ターンの処理を保存
	public List<ActionLogData> m_actionLogData;

	//１ターンの経過時間
	public float		m_turnProgressTime = 0.0f;

	/// <summary>
	/// Snapshot of one character when it was logged in a turn; progressTime holds the seconds since
	/// StartTurnLog reset the turn timer.
	/// </summary>
	public class CharaLogData
	{
		public float progressTime;
		public GlobalWork.PartyCharaID partyId;
		public int hpNow;
		public float spNow;
		public bool dead;
		public bool guard;
		public bool notAct;
		
		public CharaLogData()
		{
			Reset();
		}
		
		public void Reset()
		{
			progressTime = 0.0f;
			partyId = Common.GlobalWork.PartyCharaID.None;
			hpNow = 0;
			spNow = 0;
			dead = false;
			guard = false;
			notAct = false;
		}
	}

	/// <summary>
	/// One turn's log: which side acted, the turn number and the characters in the order they were
	/// logged.
	/// </summary>
	public class ActionLogData
	{
		public int turnNow = 0;
		public GlobalWork.PartySideType turnSide;
		public List<CharaLogData> actionChara;
		
		public ActionLogData()
		{
			actionChara = new List<CharaLogData>();
			Reset();
		}
		
		public void Reset()
		{
			turnNow = 0;
			turnSide = Common.GlobalWork.PartySideType.None;
			actionChara.Clear();
		}
	}

	private void InitActionLog()
	{
		// Clears the per-battle turn logs and recreates the heart-crystal tables with five weight
		// slots each; start calls it, so the heart-crystal methods must not run before start.
		if (m_actionLogData == null)
		{
			m_actionLogData = new List<ActionLogData>();
		}
		m_actionLogData.Clear();

		m_turnProgressTime = 0.0f;
		
		// m_orderList is created here, so GetHeartCrystalCollectPlayer would fail on a null list
		// if called before start.
		m_orderList = new List<GlobalWork.PartyCharaID>();
		m_weight = new int[5];
		m_totalWeight = 0;
		m_weightTreasure = new int[5];
		m_totalWeightTreasure = 0;
	}

	private void LopUpdate()
	{
		// Called once per update frame, so the timer holds seconds since the latest StartTurnLog.
		m_turnProgressTime += Time.deltaTime;	//１フレームの時間
	}

	public void StartTurnLog(int turnNow, GlobalWork.PartySideType turnSide)
	{
		// Each call appends a new turn entry and restarts the timer; AddActionLog always writes to
		// this newest entry.
		ActionLogData data = new ActionLogData();
		data.turnNow = turnNow;
		data.turnSide = turnSide;
		m_actionLogData.Add(data);
		
		m_turnProgressTime = 0.0f;

		//ターン最初の行動だけ記録する
		for (int index = 0; index < (int)GlobalWork.PartyCharaID.Max5; ++index)
		{
			GameCharaStatus.ParamData cParamData = m_charaManager.GetCharaParam(turnSide, (GlobalWork.PartyCharaID)index);
			if (cParamData.enable == false)
			{
				continue;
			}
			
			// Characters that cannot act this turn, dead or under either paralysis condition, are
			// logged at once with notAct false, so they appear in the turn's order list before
			// anyone acts.
			if (cParamData.dead == true || 
			    cParamData.CheckCondition(Game.Utility.conditionType.Paralysis) == true ||
			    cParamData.CheckCondition(Game.Utility.conditionType.S_Paralysis) == true)
			{
				AddActionLog((GlobalWork.PartyCharaID)index, false);
			}
		}
	}

	public void AddActionLog(GlobalWork.PartyCharaID actionCharaId, bool notAct = false)
	{
		// Does nothing until StartTurnLog has created a turn entry.
		if ((m_actionLogData == null) || (m_actionLogData.Count == 0))
		{
			return;
		}
		// Reads the character from the side stored in the newest turn, so the ID must belong to
		// that side.
		GameCharaStatus.ParamData cParamData = m_charaManager.GetCharaParam (m_actionLogData [m_actionLogData.Count - 1].turnSide, actionCharaId);
		CharaLogData CharaLogData = new CharaLogData ();
		CharaLogData.progressTime = m_turnProgressTime;
		CharaLogData.partyId = actionCharaId;
		CharaLogData.hpNow = cParamData.hpNow.val;
		CharaLogData.spNow = cParamData.spNow;
		CharaLogData.dead = cParamData.dead;
		CharaLogData.guard = cParamData.guardNow;
		CharaLogData.notAct = notAct;
		m_actionLogData [m_actionLogData.Count - 1].actionChara.Add (CharaLogData);
	}

	
	/// <summary>
	/// Per-position weights for the heart-crystal pick and their sum; index i belongs to
	/// m_orderList[i], and unscored positions stay 0.
	/// </summary>
	private int[] m_weight;
	private int m_totalWeight;
	
	/// <summary>
	/// Treasure weights and their sum, used by the same pick when its treasure argument is true.
	/// </summary>
	private int[] m_weightTreasure;
	private int m_totalWeightTreasure;
	
	// ハートクリスタル回収対象を決める時に参照するメンバーのリスト
	private List<GlobalWork.PartyCharaID> m_orderList;
	
	public void CalcHeartCrystalCollectPlayer()
	{
		// Without a turn log, or with an empty newest turn, it returns early and leaves the
		// previous order list and weights in place.
		if ((m_actionLogData == null) || (m_actionLogData.Count == 0))
		{
			return;
		}
		ActionLogData logNow = m_actionLogData[m_actionLogData.Count - 1];
		if (logNow.actionChara.Count == 0)
		{
			return;
		}
		
		// Clears the first five weight slots before scoring the newest turn.
		for (int index = 0; index < (int)GlobalWork.PartyCharaID.Max5; ++index)
		{
			m_weight[index] = 0;
			m_weightTreasure[index] = 0;
		}
		
		m_orderList.Clear();
		List<bool> notActList = new List<bool>();
		notActList.Clear();
		// Walks the turn's log from the end and keeps each character's last entry, then reverses
		// both lists; for logged order A, B, A, C the backward walk keeps C, A, B, and the
		// reversal gives B, A, C, ordered by each character's last action.
		for (int index = logNow.actionChara.Count - 1; index >= 0; --index)
		{
			bool findFlag = false;
			for (int listIndex = 0; listIndex < m_orderList.Count; ++listIndex)
			{
				if (logNow.actionChara[index].partyId == m_orderList[listIndex])
				{
					findFlag = true;
					break;
				}
			}
			if (findFlag == false)
			{
				m_orderList.Add(logNow.actionChara[index].partyId);
				notActList.Add(logNow.actionChara[index].notAct);
			}
		}
		m_orderList.Reverse();
		notActList.Reverse();
		
		// Weights depend on the position in the order list, not on the party ID; disabled or dead
		// members keep weight 0 and add nothing to the totals.
		m_totalWeight = 0;
		m_totalWeightTreasure = 0;
		for (int index = 0; index < m_orderList.Count; ++index)
		{
			GameCharaStatus.ParamData cParamData = m_charaManager.GetCharaParam(logNow.turnSide, m_orderList[index]);
			if (cParamData.enable == false)
			{
				continue;
			}
			
			if (cParamData.dead == true)
			{
				continue;
			}
			
			// A member logged as not acting gets the highest weight, 12000, and a paralysed member
			// gets 7000, regardless of position.
			if (notActList[index] == true)
			{
				m_weight[index] = 12000;
			}
			else if (cParamData.CheckCondition (Game.Utility.conditionType.Paralysis) == true ||
				     cParamData.CheckCondition (Game.Utility.conditionType.S_Paralysis) == true)
			{
				m_weight[index] = 7000;
			}
				
			else
			{
				// Otherwise the weight grows with position: 7000, 8500, 10000, 12000 and 12500 for
				// positions 0 to 4, so members whose last action came later weigh more.
				switch (index)
				{
				case 0:
					m_weight[index] = 7000;
					break;
				case 1:
					m_weight[index] = 8500;
					break;
				case 2:
					m_weight[index] = 10000;
					break;
				case 3:
					m_weight[index] = 12000;
					break;
				case 4:
					m_weight[index] = 12500;
					break;
				default:
					m_weight[index] = 7000;
					break;
				}
			}
			// Every scored member gets the same treasure weight of 10000.
			m_weightTreasure[index] = 10000;
			
			// A member at full HP keeps a quarter, truncated to int: 8500 becomes 2125, and the
			// treasure weight becomes 2500.
			if (cParamData.IsHpMax() == true)
			{
				m_weight[index] = (int)(m_weight[index] * 0.25f);
				m_weightTreasure[index] = (int)(m_weightTreasure[index] * 0.25f);
			}
			
			m_totalWeight += m_weight[index];
			m_totalWeightTreasure += m_weightTreasure[index];
		}
	}
	
	public GlobalWork.PartyCharaID GetHeartCrystalCollectPlayer(bool treasure)
	{
		// Returns None when no turn has been scored yet, or when the scored turn had no logged
		// characters.
		if (m_orderList.Count == 0)
		{
			return GlobalWork.PartyCharaID.None;
		}
		
		// Random.Range with int bounds excludes the maximum, so the roll falls in 0 up to one less
		// than the total.
		int totalNum;
		if (treasure == true)
		{
			totalNum = UnityEngine.Random.Range(0, m_totalWeightTreasure);
		}
		else
		{
			totalNum = UnityEngine.Random.Range(0, m_totalWeight);
		}
		
		// Weights are accumulated in order-list order; a zero-weight entry never raises the
		// running sum, so it can never be the first to exceed the roll.
		int weight = 0;
		for (int index = 0; index < m_orderList.Count; ++index)
		{
			if (treasure == true)
			{
				weight += m_weightTreasure[index];
			}
			else
			{
				weight += m_weight[index];
			}
			// With weights 7000, 2125 and 10000 and a roll of 8000, the sum reaches 7000 (not
			// above 8000), then 9125, so the second member is returned.
			if (weight > totalNum)
			{
				return m_orderList[index];
			}
		}
		
		// Reached only when no running sum exceeds the roll, which happens when all weights are
		// zero.
		return GlobalWork.PartyCharaID.None;
	}

	//=====================================================
	// 保存するログ用
	//=====================================================
	public void RecordReset()
	{
		//=====================================================
		// ゲームモード
		//=====================================================
		if (m_recordDataSaveNormal != null)
		{
			// Resets whichever record holders exist; start calls it so every battle begins with
			// zeroed counters and an empty action history.
			m_recordDataSaveNormal.Reset();
		}

		//=====================================================
		// 闘技場モード
		//=====================================================
		if (m_recordDataNotSaveArena != null)
		{
			m_recordDataNotSaveArena.Reset();
		}

		//=====================================================
		// レイドモード
		//=====================================================
		if (m_recordDataSaveRaid != null)
		{
			m_recordDataSaveRaid.Reset();
		}

		//=====================================================
		// アクションログ
		//=====================================================
		if (m_recordDataSaveActionHistory != null)
		{
			m_recordDataSaveActionHistory.Reset();
		}
	}

	/// <summary>
	/// Only the holder for the current mode is created in initialize; the action history holder is
	/// created in every mode.
	/// </summary>
	public RecordDataSaveBase m_recordDataSaveNormal;
	public RecordDataNotSaveArena m_recordDataNotSaveArena;
	public RecordDataSaveRaid m_recordDataSaveRaid;

	public RecordDataSaveActionHistory m_recordDataSaveActionHistory;

	public RecordDataSaveBase GetRecordDataSaveBaseData()
	{
		// Checks normal, then arena, then raid and returns the first holder that exists, or null
		// when none does. The arena and raid holders derive from RecordDataSaveBase, so callers
		// read the shared counters either way.
		RecordDataSaveBase recordDataSaveBase = null;

		if (m_recordDataSaveNormal != null)
		{
			recordDataSaveBase = m_recordDataSaveNormal;
		}
		else if (m_recordDataNotSaveArena != null)
		{
			recordDataSaveBase = m_recordDataNotSaveArena;
		}
		else if (m_recordDataSaveRaid != null)
		{
			recordDataSaveBase = m_recordDataSaveRaid;
		}

		return recordDataSaveBase;
	}
	

	/// <summary>
	/// Per-battle counters that the end-battle requests send, plus AI check histories and used
	/// combination IDs.
	/// </summary>
	public class RecordDataSaveBase
	{
		public int crystal_count;
		public int heart_count;
		public int maxdamage_per_turn;
		public int maxcombo_per_turn;
		public int combo_count;
		/// <summary>
		/// One skill-count dictionary per enemy battle, created in the constructor.
		/// </summary>
		public List<Dictionary<int,int>> skill_count_list;
		public int skill5_count;
		public int guard_count;
		public int member_change_count;
		public List<AICheckHistory>	aiCheckHistoryPlayer;
		public List<AICheckHistory>	aiCheckHistoryEnemy;
		public List<uint> use_combination_list;
		public int combination_count;

		public RecordDataSaveBase(){
			if(Game.Utility.s_gameScreen != null){
				int num = Game.Utility.s_gameScreen.GetEnemyBattleMax();
				// Arena reports 0 battles, so the minimum of 1 still gives one dictionary.
				if(num <= 0){
					num = 1;
				}
				skill_count_list = new List<Dictionary<int,int>>();
				for (int idx = 0; idx < num; ++idx)
				{
					Dictionary<int,int> dic = new Dictionary<int, int>();
					dic.Clear();
					skill_count_list.Add(dic);
				}

				aiCheckHistoryPlayer = new List<AICheckHistory>();
				aiCheckHistoryEnemy = new List<AICheckHistory>();
				//除外したコンビスキルIDの要素数不一致チェック代用

				use_combination_list = new List<uint>();
				
				// Reset is virtual, so in a subclass instance this call runs the override, which
				// clears the subclass fields before calling the base Reset.
				Reset();
			}
		}

		/// <summary>
		/// The skill dictionaries are emptied, not removed, so the list keeps one entry per battle.
		/// </summary>
		public virtual void Reset()
		{
			crystal_count = 0;
			heart_count = 0;
			maxdamage_per_turn = 0;
			maxcombo_per_turn = 0;
			combo_count = 0;
			for (int idx = 0; idx < skill_count_list.Count; ++idx)
			{
				skill_count_list[idx].Clear();
			}
			skill5_count = 0;
			guard_count = 0;
			member_change_count = 0;
			aiCheckHistoryPlayer.Clear();
			aiCheckHistoryEnemy.Clear();
			use_combination_list.Clear();
			combination_count = 0;
		}
	}

	/// <summary>
	/// Arena-only tallies on top of the shared counters; the total damage fields feed the arena
	/// result built in the GameOut step.
	/// </summary>
	public class RecordDataNotSaveArena : RecordDataSaveBase
	{
		public int arena_kill_red;
		public int arena_kill_blue;
		public int arena_kill_green;
		public int arena_kill_yellow;
		public int arena_kill_purple;
		public int arena_kill_rare1;
		public int arena_kill_rare2;
		public int arena_kill_rare3;
		public int arena_kill_rare4;
		public int arena_kill_rare5;
		public int arena_kill_rare6;
		public int arena_maxdamage;
		public int arena_total_damage_p;
		public int arena_total_damage_e;
		public int arena_skill_count;

		/// <summary>
		/// The base constructor runs first and already calls the overriding Reset, so every arena
		/// field starts at zero.
		/// </summary>
		public RecordDataNotSaveArena(){

		}
		
		public override void Reset()
		{
			arena_kill_red		= 0;
			arena_kill_blue		= 0;
			arena_kill_green	= 0;
			arena_kill_yellow	= 0;
			arena_kill_purple	= 0;
			arena_kill_rare1	= 0;
			arena_kill_rare2	= 0;
			arena_kill_rare3	= 0;
			arena_kill_rare4	= 0;
			arena_kill_rare5	= 0;
			arena_kill_rare6	= 0;
			arena_maxdamage		= 0;

			arena_total_damage_p = 0;
			arena_total_damage_e = 0;
			arena_skill_count = 0;
			base.Reset();
		}
	}

	/// <summary>
	/// Raid uses the shared counters; its extra field is cleared with them on Reset.
	/// </summary>
	public class RecordDataSaveRaid : RecordDataSaveBase
	{
		public int tmp;

		public RecordDataSaveRaid(){

		}
		
		public override void Reset()
		{
			tmp = 0;
			base.Reset();
		}
	}

	/// <summary>
	/// One hit within an action: target side and character stored as ints, and the damage dealt.
	/// </summary>
	public class ActionHistoryOneDamage
	{
		public int tgtPartySide;
		public int tgtPartyCharaID;
		public int damage;

		public bool send;

		public ActionHistoryOneDamage()
		{
			tgtPartySide = 0;
			tgtPartyCharaID = 0;
			damage = 0;

			send = false;
		}
	}

	//1回の行動
	public class ActionHistoryOne
	{
		/// <summary>
		/// One action by one character, stamped with UTC time; ActionHistoryStart sets the time
		/// again when the action is registered.
		/// </summary>
		public DateTime actionStartTime;

		public int partyCharaID;
		public int actionNo;
		public List<ActionHistoryOneDamage> damageList;

		public ActionHistoryOne()
		{
			actionStartTime = DateTime.UtcNow;

			partyCharaID = 0;
			actionNo = 0;
			damageList = new List<ActionHistoryOneDamage>();
			damageList.Clear();
		}
	}

	/// <summary>
	/// HP and condition bits of one character at the start of a turn.
	/// </summary>
	public class ConditionHistory
	{
		public int partyCharaID;
		public int hp;
		public BitDataArray	conditionBit;

		public ConditionHistory()
		{
			conditionBit = new BitDataArray();
		}
	}

	/// <summary>
	/// One turn of history: the enemy battle and turn numbers, condition snapshots for both sides,
	/// and the actions each side took.
	/// </summary>
	public class ActionHistory
	{
		public DateTime turnStartTime;

		public int enemyBattleNo;
		public int turnNum;
		public List<ConditionHistory> playerCondition;
		public List<ConditionHistory> enemyCondition;
		public List<ActionHistoryOne> historyOnePlayer;
		public List<ActionHistoryOne> historyOneEnemy;

		public ActionHistory()
		{
			turnStartTime = DateTime.UtcNow;
			enemyBattleNo = 0;
			turnNum = 0;
			playerCondition = new List<ConditionHistory>();
			enemyCondition = new List<ConditionHistory>();
			playerCondition.Clear();
			enemyCondition.Clear();
			historyOnePlayer = new List<ActionHistoryOne>();
			historyOneEnemy = new List<ActionHistoryOne>();
			historyOnePlayer.Clear();
			historyOneEnemy.Clear();
		}
	}

	/// <summary>
	/// Holds the turn history sent by the GameEnd step as a separate log request.
	/// </summary>
	public class RecordDataSaveActionHistory
	{
		public List<ActionHistory> actionHistoryList;

		public RecordDataSaveActionHistory()
		{
			actionHistoryList = new List<ActionHistory>();
			Reset();
		}
		
		public void Reset()
		{
			actionHistoryList.Clear();
		}
	}

	/// <summary>
	/// Per-turn flags for one side, all false until the AICheckHistorySet* methods mark the newest
	/// entry.
	/// </summary>
	public class AICheckHistory
	{
		public bool skillUseFlag;
		public bool skill5UseFlag;
		public bool itemUseFlag;

		public AICheckHistory()
		{
		}
	}
	
	public void ActionHistoryNextTurn(int enemyBattleNo, int turnNum)
	{
		
		// Creates the holder if it is missing, so history can start even before initialize.
		if (m_recordDataSaveActionHistory == null)
		{
			m_recordDataSaveActionHistory = new RecordDataSaveActionHistory();
		}
		// Appends a new turn stamped with UTC time and the given battle and turn numbers.
		m_recordDataSaveActionHistory.actionHistoryList.Add(new ActionHistory());
		m_recordDataSaveActionHistory.actionHistoryList[m_recordDataSaveActionHistory.actionHistoryList.Count - 1].turnStartTime = DateTime.UtcNow;
		m_recordDataSaveActionHistory.actionHistoryList[m_recordDataSaveActionHistory.actionHistoryList.Count - 1].enemyBattleNo = enemyBattleNo;
		m_recordDataSaveActionHistory.actionHistoryList[m_recordDataSaveActionHistory.actionHistoryList.Count - 1].turnNum = turnNum;
		
		//プレイヤーパーティと敵パーティのHPと状態異常等を記録
		for (int index = 0; index < (int)GlobalWork.PartyCharaID.Max7; ++index)
		{
			GameCharaStatus.ParamData cParamData;
			ConditionHistory condition;
			// Records every enabled character below Max7 on both sides, taking a new BitDataArray
			// built from the character's condition bits.
			cParamData = m_charaManager.GetCharaParamOrigin(GlobalWork.PartySideType.Player, (GlobalWork.PartyCharaID)index);
			if (cParamData.enable == true)
			{
				condition = new ConditionHistory();
				condition.partyCharaID = index;
				condition.hp = cParamData.hpNow.val;
				condition.conditionBit = new BitDataArray(cParamData.conditionBit);
				m_recordDataSaveActionHistory.actionHistoryList[m_recordDataSaveActionHistory.actionHistoryList.Count - 1].playerCondition.Add(condition);
			}
			
			cParamData = m_charaManager.GetCharaParamOrigin(GlobalWork.PartySideType.Enemy, (GlobalWork.PartyCharaID)index);
			if (cParamData.enable == true)
			{
				condition = new ConditionHistory();
				condition.partyCharaID = index;
				condition.hp = cParamData.hpNow.val;
				condition.conditionBit = new BitDataArray(cParamData.conditionBit);
				m_recordDataSaveActionHistory.actionHistoryList[m_recordDataSaveActionHistory.actionHistoryList.Count - 1].enemyCondition.Add(condition);
			}

		}

		// At most ten turns are kept; once an eleventh is added, the oldest is dropped.
		if (m_recordDataSaveActionHistory.actionHistoryList.Count > 10)
		{
			m_recordDataSaveActionHistory.actionHistoryList.RemoveAt(0);
		}
	}


	public ActionHistoryOne ActionHistoryStart(GlobalWork.PartySideType partySide, GlobalWork.PartyCharaID partyCharaId, Game.Utility.AttackId actionNo)
	{
		// Returns null when no holder or no turn exists; ActionHistorySet then ignores the null.
		if (m_recordDataSaveActionHistory == null)
		{
			return null;
		}

		int turn = m_recordDataSaveActionHistory.actionHistoryList.Count - 1;
		if (turn < 0)
		{
			return null;
		}
		
		ActionHistoryOne actionHistoryOne;
		// Player actions go to the player list, and any other side to the enemy list; the returned
		// entry is the one just appended.
		if (partySide == Common.GlobalWork.PartySideType.Player)
		{
			m_recordDataSaveActionHistory.actionHistoryList[turn].historyOnePlayer.Add(new ActionHistoryOne());
			actionHistoryOne = m_recordDataSaveActionHistory.actionHistoryList[turn].historyOnePlayer[m_recordDataSaveActionHistory.actionHistoryList[turn].historyOnePlayer.Count - 1];
		}
		else
		{
			m_recordDataSaveActionHistory.actionHistoryList[turn].historyOneEnemy.Add(new ActionHistoryOne());
			actionHistoryOne = m_recordDataSaveActionHistory.actionHistoryList[turn].historyOneEnemy[m_recordDataSaveActionHistory.actionHistoryList[turn].historyOneEnemy.Count - 1];
		}
		
		actionHistoryOne.actionStartTime = DateTime.UtcNow;
		actionHistoryOne.partyCharaID = (int)partyCharaId;
		actionHistoryOne.actionNo = (int)actionNo;
		
		return actionHistoryOne;
	}

	public void ActionHistorySet(ActionHistoryOne data, GlobalWork.PartySideType tgtPartySide, Common.GlobalWork.PartyCharaID tgtPartyCharaId, int damage)
	{
		// A null action from ActionHistoryStart is ignored, so callers need no null check of their
		// own.
		if (data == null)
		{
			return;
		}
		
		data.damageList.Add(new ActionHistoryOneDamage());
		data.damageList[data.damageList.Count - 1].tgtPartySide = (int)tgtPartySide;
		data.damageList[data.damageList.Count - 1].tgtPartyCharaID = (int)tgtPartyCharaId;
		data.damageList[data.damageList.Count - 1].damage = damage;
	}

	public void AICheckHistoryNextTurn(int turnNum)
	{
		// Works on whichever record holder GetRecordDataSaveBaseData returns and does nothing when
		// none exists.
		RecordDataSaveBase baseData = GetRecordDataSaveBaseData();
		if (baseData == null)
		{
			return;
		}

		// Missing lists are recreated, so the setters and getters below can rely on non-null lists
		// after the first turn.
		if (baseData.aiCheckHistoryPlayer == null)
		{
			baseData.aiCheckHistoryPlayer = new List<AICheckHistory>();
			baseData.aiCheckHistoryPlayer.Clear();
		}
		
		if (baseData.aiCheckHistoryEnemy == null)
		{
			baseData.aiCheckHistoryEnemy = new List<AICheckHistory>();
			baseData.aiCheckHistoryEnemy.Clear();
		}
		
		// Turn 1 clears both histories, so each battle starts a fresh history.
		if (turnNum == 1)
		{
			baseData.aiCheckHistoryPlayer.Clear();
			baseData.aiCheckHistoryEnemy.Clear();
		}
		baseData.aiCheckHistoryPlayer.Add(new AICheckHistory());
		baseData.aiCheckHistoryEnemy.Add(new AICheckHistory());
		
		// Each side keeps at most eight turns; the oldest is dropped when a ninth arrives.
		if (baseData.aiCheckHistoryPlayer.Count > 8)
		{
			baseData.aiCheckHistoryPlayer.RemoveAt(0);
		}
		
		if (baseData.aiCheckHistoryEnemy.Count > 8)
		{
			baseData.aiCheckHistoryEnemy.RemoveAt(0);
		}
	}
	
	public void AICheckHistorySetSkillUse(GlobalWork.PartySideType partySide)
	{
		RecordDataSaveBase baseData = GetRecordDataSaveBaseData();
		if (baseData == null)
		{
			return;
		}

		// Marks only the newest turn of the given side; before the first AICheckHistoryNextTurn
		// the lists are empty and nothing changes.
		if (partySide == Common.GlobalWork.PartySideType.Player)
		{
			if ((baseData.aiCheckHistoryPlayer != null) && (baseData.aiCheckHistoryPlayer.Count > 0))
			{
				baseData.aiCheckHistoryPlayer[baseData.aiCheckHistoryPlayer.Count - 1].skillUseFlag = true;
			}
		}
		else
		{
			if ((baseData.aiCheckHistoryEnemy != null) && (baseData.aiCheckHistoryEnemy.Count > 0))
			{
				baseData.aiCheckHistoryEnemy[baseData.aiCheckHistoryEnemy.Count - 1].skillUseFlag = true;
			}
		}
	}
	
	public void AICheckHistorySetSkill5Use(GlobalWork.PartySideType partySide)
	{
		RecordDataSaveBase baseData = GetRecordDataSaveBaseData();
		if (baseData == null)
		{
			return;
		}

		if (partySide == Common.GlobalWork.PartySideType.Player)
		{
			if ((baseData.aiCheckHistoryPlayer != null) && (baseData.aiCheckHistoryPlayer.Count > 0))
			{
				baseData.aiCheckHistoryPlayer[baseData.aiCheckHistoryPlayer.Count - 1].skill5UseFlag = true;
			}
		}
		else
		{
			if ((baseData.aiCheckHistoryEnemy != null) && (baseData.aiCheckHistoryEnemy.Count > 0))
			{
				baseData.aiCheckHistoryEnemy[baseData.aiCheckHistoryEnemy.Count - 1].skill5UseFlag = true;
			}
		}
	}
	
	public void AICheckHistorySetItemUse(GlobalWork.PartySideType partySide)
	{
		RecordDataSaveBase baseData = GetRecordDataSaveBaseData();
		if (baseData == null)
		{
			return;
		}

		if (partySide == Common.GlobalWork.PartySideType.Player)
		{
			if ((baseData.aiCheckHistoryPlayer != null) && (baseData.aiCheckHistoryPlayer.Count > 0))
			{
				baseData.aiCheckHistoryPlayer[baseData.aiCheckHistoryPlayer.Count - 1].itemUseFlag = true;
			}
		}
		else
		{
			if ((baseData.aiCheckHistoryEnemy != null) && (baseData.aiCheckHistoryEnemy.Count > 0))
			{
				baseData.aiCheckHistoryEnemy[baseData.aiCheckHistoryEnemy.Count - 1].itemUseFlag = true;
			}
		}
	}

	public bool AICheckHistoryGetSkillUse(GlobalWork.PartySideType partySide, int turn)
	{
		bool ret = false;
		
		RecordDataSaveBase baseData = GetRecordDataSaveBaseData();
		if (baseData == null)
		{
			return ret;
		}

		int turnIndex;
		if (partySide == Common.GlobalWork.PartySideType.Player)
		{
			if (baseData.aiCheckHistoryPlayer != null)
			{
				// turn counts back from the newest entry: with eight entries, turn 0 reads index 7
				// and turn 2 reads index 5. Looking back past the oldest entry returns false.
				turnIndex = baseData.aiCheckHistoryPlayer.Count - 1 - turn;
				if (turnIndex >= 0)
				{
					ret = baseData.aiCheckHistoryPlayer[turnIndex].skillUseFlag;
				}
			}
		}
		else
		{
			if (baseData.aiCheckHistoryEnemy != null)
			{
				turnIndex = baseData.aiCheckHistoryEnemy.Count - 1 - turn;
				if (turnIndex >= 0)
				{
					ret = baseData.aiCheckHistoryEnemy[turnIndex].skillUseFlag;
				}
			}
		}
		
		return ret;
	}
	
	public bool AICheckHistoryGetSkill5Use(GlobalWork.PartySideType partySide, int turn)
	{
		bool ret = false;
		
		RecordDataSaveBase baseData = GetRecordDataSaveBaseData();
		if (baseData == null)
		{
			return ret;
		}

		int turnIndex;
		if (partySide == Common.GlobalWork.PartySideType.Player)
		{
			if (baseData.aiCheckHistoryPlayer != null)
			{
				turnIndex = baseData.aiCheckHistoryPlayer.Count - 1 - turn;
				if (turnIndex >= 0)
				{
					ret = baseData.aiCheckHistoryPlayer[turnIndex].skill5UseFlag;
				}
			}
		}
		else
		{
			if (baseData.aiCheckHistoryEnemy != null)
			{
				turnIndex = baseData.aiCheckHistoryEnemy.Count - 1 - turn;
				if (turnIndex >= 0)
				{
					ret = baseData.aiCheckHistoryEnemy[turnIndex].skill5UseFlag;
				}
			}
		}
		
		return ret;
	}
	
	public bool AICheckHistoryGetItemUse(GlobalWork.PartySideType partySide, int turn)
	{
		bool ret = false;
		
		RecordDataSaveBase baseData = GetRecordDataSaveBaseData();
		if (baseData == null)
		{
			return ret;
		}

		int turnIndex;
		if (partySide == Common.GlobalWork.PartySideType.Player)
		{
			if (baseData.aiCheckHistoryPlayer != null)
			{
				turnIndex = baseData.aiCheckHistoryPlayer.Count - 1 - turn;
				if (turnIndex >= 0)
				{
					ret = baseData.aiCheckHistoryPlayer[turnIndex].itemUseFlag;
				}
			}
		}
		else
		{
			if (baseData.aiCheckHistoryEnemy != null)
			{
				turnIndex = baseData.aiCheckHistoryEnemy.Count - 1 - turn;
				if (turnIndex >= 0)
				{
					ret = baseData.aiCheckHistoryEnemy[turnIndex].itemUseFlag;
				}
			}
		}
		
		return ret;
	}

	/**
	 * レイドの強化倍率
	 */
	public float raidHpBoostRate
	{	set { m_raidHpBoostRate = value; }
		get { return m_raidHpBoostRate; }
	}
	public float raidAtkBoostRate
	{	set { m_raidAtkBoostRate = value; }
		get { return m_raidAtkBoostRate; }
	}
	public float raidDefBoostRate
	{	set { m_raidDefBoostRate = value; }
		get { return m_raidDefBoostRate; }
	}
	public float raidRecBoostRate
	{	set { m_raidRecBoostRate = value; }
		get { return m_raidRecBoostRate; }
	}

	/**
	 * レイドの強化倍率の計算
	 */
	public void InitRaidBoostRate()
	{
		if(Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Raid)
		{
			// Raid takes the original boost rates from the decided quest data; every other mode
			// uses 1.
			raidHpBoostRate = (float)GetResponceNormalData().boost_rate_hp_org;
			raidAtkBoostRate = (float)GetResponceNormalData().boost_rate_atk_org;
			raidDefBoostRate = (float)GetResponceNormalData().boost_rate_def_org;
			raidRecBoostRate = (float)GetResponceNormalData().boost_rate_rec_org;
		}
		else
		{
			raidHpBoostRate = 1.0f;
			raidAtkBoostRate = 1.0f;
			raidDefBoostRate = 1.0f;
			raidRecBoostRate = 1.0f;
		}
	}

	/**
	 * 強化イベントが発生したら、各値をリセットする
	 */
	public void ContinueRaidBoostRate()
	{
		// Switches to the current boost rates in raid only; other modes keep their values.
		if(Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Raid)
		{
			raidHpBoostRate = (float)GetResponceNormalData().boost_rate_hp;
			raidAtkBoostRate = (float)GetResponceNormalData().boost_rate_atk;
			raidDefBoostRate = (float)GetResponceNormalData().boost_rate_def;
			raidRecBoostRate = (float)GetResponceNormalData().boost_rate_rec;
		}
	}

	//=====================================================
	// クエスト情報
	//=====================================================

	/**
	 * 現在パーティキャラクタのコンビネーションスキルを取得する
	 *
	 * @param partySide PartySideType	パーティ側
	 * @param partyCharaId	パーティキャラＩＤ
	 * @return	取得したコンビネーションスキル
	 */
	public List<Common.GlobalWork.CombinationSkill> GetCombinationSkill(GlobalWork.PartySideType partySide, GlobalWork.PartyCharaID partyCharaId)
	{
		List<GlobalWork.CombinationSkill> combination_skill_list = new List<GlobalWork.CombinationSkill> ();
		// IDs at or beyond Max7 get an empty list.
		if (partyCharaId >= Common.GlobalWork.PartyCharaID.Max7) {
			return combination_skill_list;
		}
		// コンビキャラリストを取得する

		INetReqQuests_decideQuest.SParty party = null;
		// Normal and raid have combination data only for the player; enemies there get an empty
		// list, while arena reads either party.
		if ((Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Normal) ||
		    (Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Raid)) {
			if (partySide == Common.GlobalWork.PartySideType.Player)
			{
				party = GetResponceNormalData().party;
			}
			else
			{
				return combination_skill_list;
			}
		} else {
			if (partySide == Common.GlobalWork.PartySideType.Player) {
				party = GetResponceArenaData().party.party;
			} else {
				party = GetResponceArenaData().targetParty.party;
			}
		}

		if (party == null) {
			return combination_skill_list;
		}

		// ロケーションに対してのパーティの座標
		int index = (int)party.locations [(int)partyCharaId];
		// Each combination whose first or second index equals this character's location is
		// returned, with both characters mapped back to party IDs.
		if (party.combinationList != null) {
			for (int loop = 0; loop < party.combinationList.Count; loop++) {
				if (party.combinationList [loop].combination_index_1 == index ||
				    party.combinationList [loop].combination_index_2 == index) {
					GlobalWork.CombinationSkill tmp = new GlobalWork.CombinationSkill ();
					// IndexOf reverses the location mapping: with locations 2, 0, 1, party ID 1
					// sits at location 0, and a combination of locations 0 and 2 gives chara1 = 1
					// and chara2 = 0.
					tmp.chara1 = (GlobalWork.PartyCharaID)party.locations.IndexOf (party.combinationList [loop].combination_index_1);
					tmp.chara2 = (GlobalWork.PartyCharaID)party.locations.IndexOf (party.combinationList [loop].combination_index_2);
					tmp.combination_id = party.combinationList [loop].combination_id;
					tmp.voice_id = GameManager.getUnitCombinationCategoryVoiceId (party.combinationList [loop].combination_ref_id);
					tmp.effect = party.combinationList [loop].effects;
					tmp.sp_flag = party.combinationList[loop].sp_flag;
					combination_skill_list.Add (tmp);
				}
			}
		}
		return combination_skill_list;
	}

	//=====================================================
	// チュートリアル
	//=====================================================

	public bool IsTutorial()
	{
		// The tutorial counts as active only when a tutorial screen exists and reports first play.
		if (m_screenTutorial != null && m_screenTutorial.IsFirstPlay())
		{
			return true;
		}
		return false;
	}

	public void SetTutorialCategory(screenTutorial.eCategory category)
	{
		// The tutorial wrappers below do nothing without a tutorial screen and return None, 0,
		// false or All as their default.
		if (m_screenTutorial != null)
		{
			m_screenTutorial.SetCategory(category);
		}
	}

	public screenTutorial.eCategory GetTutorialCategory()
	{
		if (m_screenTutorial != null)
		{
			return m_screenTutorial.GetCategory();
		}
		return screenTutorial.eCategory.None;
	}

	public bool AddTutorialStep()
	{
		if (m_screenTutorial != null)
		{
			return m_screenTutorial.AddStep();
		}
		return false;
	}

	public int GetTutorialStep()
	{
		if (m_screenTutorial != null)
		{
			return m_screenTutorial.GetStep();
		}
		return 0;
	}

	public bool IsBattleFunctionBit(screenTutorial.eBattleFunction function)
	{
		if (m_screenTutorial != null)
		{
			return m_screenTutorial.GetBattleFunctionBit().Get((int)function);
		}
		return false;
	}

	public void SetBattleFunctionBit(screenTutorial.eBattleFunction function, bool flag)
	{
		if (m_screenTutorial != null)
		{
			m_screenTutorial.GetBattleFunctionBit().Set((int)function, flag);
		}
	}

	public screenTutorial.eBattleAttackMode GetTutorialBattleAttackMode()
	{
		if (m_screenTutorial != null)
		{
			return m_screenTutorial.GetBattleAttackMode();
		}
		return screenTutorial.eBattleAttackMode.All;
	}

	public GlobalWork.PartyCharaID GetTutorialBattleTargetChara()
	{
		if (m_screenTutorial != null)
		{
			return m_screenTutorial.GetBattleTargetChara();
		}
		return GlobalWork.PartyCharaID.None;
	}

	public void InitBattleClearTime()
	{
		if (m_screenTutorial != null)
		{
			m_screenTutorial.InitBattleClearTime();
		}
	}

	public void AddBattleClearTime()
	{
		if (m_screenTutorial != null)
		{
			m_screenTutorial.AddBattleClearTime();
		}
	}

	public bool IsEndBattleClearTime()
	{
		if (m_screenTutorial != null)
		{
			return m_screenTutorial.IsEndBattleClearTime();
		}
		return false;
	}

	//==============================================================
	// ▼データへのアクセス関数群
	//==============================================================

	public GameManager.NetQuestData GetResponceNormalData()
	{
		// Both response getters return what GameManager holds for the decided quest or arena
		// battle; raid also uses the quest data.
		return GameManager.GetDecideQuest();
	}

	//=====================================================
	// 闘技場用
	//=====================================================
	public INetReqKenkas_getBattleData.SResponce GetResponceArenaData() {
		return GameManager.GetDecideArena ();
	}

	// パーティキャラクタの情報を取得する
	public INetReqQuests_decideQuest.SPartyUnit GetResponcePartyUnit(GlobalWork.PartySideType partySide, GlobalWork.PartyCharaID partyCharaId)
	{
		// Returns null for IDs at or beyond Max7, for an empty location (-1), and for the enemy
		// side in normal or raid.
		if (partyCharaId >= Common.GlobalWork.PartyCharaID.Max7) {
			return null;
		}

		if ((Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Normal) ||
		    (Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Raid)) {
			if (partySide == Common.GlobalWork.PartySideType.Player)
			{
				// locations maps a party ID to an index in unitForms; -1 means the slot is empty.
				int locations = (int)GetResponceNormalData().party.locations[(int)partyCharaId];
				if (locations == -1)
				{
					return null;
				}
				
				return GetResponceNormalData().party.unitForms[locations];
			}
				return null;
		} else { // Game.Utility.PlayMode.Arena
			// Arena reads the player's party or the target party by side, using the same location
			// mapping.
			int locations;
			if (partySide == Common.GlobalWork.PartySideType.Player) {
				locations = (int)GetResponceArenaData().party.party.locations [(int)partyCharaId];
				if (locations == -1) {
					return null;
				}
				
				return GetResponceArenaData().party.party.unitForms [locations];
			} else {
				locations = (int)GetResponceArenaData().targetParty.party.locations [(int)partyCharaId];
				if (locations == -1) {
					return null;
				}
				
				return GetResponceArenaData().targetParty.party.unitForms [locations];
			}
		}
		
	}
	
	
	public INetReqQuests_decideQuest.SPartyUnit GetResponcePartyUnitLeader(GlobalWork.PartySideType partySide)
	{
		if ((Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Normal) ||
		    (Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Raid)) {
			// Normal and raid ignore the side and return the player's leader; leader_location is a
			// party slot mapped through locations to its unit form.
			int locations = (int)GetResponceNormalData().party.locations[(int)GetResponceNormalData().party.leader_location];
			return GetResponceNormalData().party.unitForms[locations];
		} else {
			int locations;
			if (partySide == Common.GlobalWork.PartySideType.Player) {
				locations = (int)GetResponceArenaData().party.party.locations [(int)GetResponceArenaData().party.party.leader_location];
				return GetResponceArenaData().party.party.unitForms [locations];
			} else {
				locations = (int)GetResponceArenaData().targetParty.party.locations [(int)GetResponceArenaData().targetParty.party.leader_location];
				return GetResponceArenaData().targetParty.party.unitForms [locations];
			}
		}
	}
	
	// パーティキャラクタの情報を取得する（最初の１回だけ実行する）
	public INetReqQuests_decideQuest.SPartyUnit GetResponcePartyUnitLeaderCache(GlobalWork.PartySideType partySide)
	{
		if (partySide == Common.GlobalWork.PartySideType.Player) {
			// A result is cached only when non-null, so an empty slot is looked up again on every
			// call; initialize clears the caches for each battle.
			if (m_leaderUnitPlayer == null) {
				m_leaderUnitPlayer = GetResponcePartyUnitLeader(partySide);
			}
			return m_leaderUnitPlayer;
		} else {
			if (m_leaderUnitEnemy == null) {
				m_leaderUnitEnemy = GetResponcePartyUnitLeader(partySide);
			}
			return m_leaderUnitEnemy;
		}
	}
	
	public INetReqQuests_decideQuest.SPartyUnit GetResponcePartyUnitFriend(GlobalWork.PartySideType partySide)
	{
		// The friend unit is the one in the Member5 slot.
		return GetResponcePartyUnit(partySide, Common.GlobalWork.PartyCharaID.Member5);
	}
	
	// パーティキャラクタの情報を取得する（最初の１回だけ実行する）
	public INetReqQuests_decideQuest.SPartyUnit GetResponcePartyUnitFriendCache(GlobalWork.PartySideType partySide)
	{
		if (partySide == Common.GlobalWork.PartySideType.Player) {
			if (m_friendUnitPlayer == null) {
				m_friendUnitPlayer = GetResponcePartyUnitFriend(partySide);
			}
			return m_friendUnitPlayer;
		} else {
			if (m_friendUnitEnemy == null) {
				m_friendUnitEnemy = GetResponcePartyUnitFriend(partySide);
			}
			return m_friendUnitEnemy;
		}
	}
	
	public INetReqQuests_decideQuest.SPartyUnit GetResponcePartyUnitSub1(GlobalWork.PartySideType partySide)
	{
		// Sub1 and Sub2 read the ActiveMax and Sub2 slots through the same lookup.
		return GetResponcePartyUnit(partySide, Common.GlobalWork.PartyCharaID.ActiveMax);
	}
	
	// パーティキャラクタの情報を取得する（最初の１回だけ実行する）
	public INetReqQuests_decideQuest.SPartyUnit GetResponcePartyUnitSub1Cache(GlobalWork.PartySideType partySide)
	{
		if (partySide == Common.GlobalWork.PartySideType.Player) {
			if (m_sub1UnitPlayer == null) {
				m_sub1UnitPlayer = GetResponcePartyUnitSub1(partySide);
			}
			return m_sub1UnitPlayer;
		} else {
			if (m_sub1UnitEnemy == null) {
				m_sub1UnitEnemy = GetResponcePartyUnitSub1(partySide);
			}
			return m_sub1UnitEnemy;
		}
	}
	
	public INetReqQuests_decideQuest.SPartyUnit GetResponcePartyUnitSub2(GlobalWork.PartySideType partySide)
	{
		return GetResponcePartyUnit(partySide, Common.GlobalWork.PartyCharaID.Sub2);
	}
	
	// パーティキャラクタの情報を取得する（最初の１回だけ実行する）
	public INetReqQuests_decideQuest.SPartyUnit GetResponcePartyUnitSub2Cache(GlobalWork.PartySideType partySide)
	{
		if (partySide == Common.GlobalWork.PartySideType.Player) {
			if (m_sub2UnitPlayer == null) {
				m_sub2UnitPlayer = GetResponcePartyUnitSub2(partySide);
			}
			return m_sub2UnitPlayer;
		} else {
			if (m_sub2UnitEnemy == null) {
				m_sub2UnitEnemy = GetResponcePartyUnitSub2(partySide);
			}
			return m_sub2UnitEnemy;
		}
	}
	
	public bool GetResponceFriendFlag()
	{
		if ((Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Normal) ||
		    (Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Raid)) {
			// Only normal and raid can bring a friend; arena always reports false.
			return GetResponceNormalData().party.is_bring_friend;
		} else {
			return false;
		}
	}
	
	// エネミーを取得する
	public INetReqQuests_decideQuest.SEnemyUnit GetResponceEnemyUnit(GlobalWork.PartyCharaID partyCharaId, int battleNo)
	{
		// Returns null for IDs at or beyond Max5, a negative battle number, or an empty location;
		// it always reads the quest data, whatever the mode.
		if (partyCharaId >= Common.GlobalWork.PartyCharaID.Max5 ||
		    battleNo < 0) {
			return null;
		}

		int locations;

		locations = (int)GetResponceNormalData().stageData.battleData[battleNo].locations[(int)partyCharaId];
		
		if(locations == -1)
		{
			return null;
		}

		return GetResponceNormalData().stageData.battleData[battleNo].enemyParty[locations];

	}
	
	// パーティキャラクタ／エネミーの情報を取得する
	public INetReqQuests_decideQuest.SBattleUnit GetResponceUnit(GlobalWork.PartySideType partySide, GlobalWork.PartyCharaID partyCharaId, int battleNo)
	{
		// Player slots come from the party, and enemy slots in normal or raid from the given
		// battle; arena reads both sides from its parties and ignores battleNo.
		if ((Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Normal) ||
		    (Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Raid)) {
			if (partySide == Common.GlobalWork.PartySideType.Player) {
				INetReqQuests_decideQuest.SPartyUnit unit = GetResponcePartyUnit (partySide, partyCharaId);
				return (unit == null) ? null : unit.unit;
			} else {
				INetReqQuests_decideQuest.SEnemyUnit unit = GetResponceEnemyUnit (partyCharaId, battleNo);
				return (unit == null) ? null : unit.unit;
			}
		} else {
			// アリーナ
			INetReqQuests_decideQuest.SPartyUnit unit = GetResponcePartyUnit (partySide, partyCharaId);
			return (unit == null) ? null : unit.unit;
		}
	}
	
	// パーティ情報を取得する
	public List<INetReqQuests_decideQuest.SPartyUnit> GetResponceParty(GlobalWork.PartySideType partySide)
	{
		if ((Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Normal) ||
		    (Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Raid)) {
			// Normal and raid return the player's unit forms for either side.
			return GetResponceNormalData().party.unitForms;
		} else {
			if (partySide == Common.GlobalWork.PartySideType.Player) {
				return GetResponceArenaData().party.party.unitForms;
			} else {
				return GetResponceArenaData().targetParty.party.unitForms;
			}
		}
	}
	
	// エネミーパーティ情報を取得する
	public List<INetReqQuests_decideQuest.SEnemyUnit> GetResponceEnemyParty(int battleNo)
	{
		// battleNo must be a valid battle index of the decided quest.
		return GetResponceNormalData().stageData.battleData[battleNo].enemyParty;
	}
	
	// アイテムスロット情報を取得する
	public List<INetReqQuests_decideQuest.CItemFormSlot> GetResponceItemSlotList()
	{
		if ((Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Normal) ||
		    (Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Raid)) {
			return GetResponceNormalData().itemForms;
		} else {	// アリーナ
			// Arena returns a fresh empty list, so item slot lookups find nothing.
			return new List<INetReqQuests_decideQuest.CItemFormSlot>();
		}
	}
	
	// アイテムスロット情報を取得する
	public INetReqQuests_decideQuest.CItemFormSlot GetResponceItemSlot(int itemIndex)
	{
		if ((Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Normal) ||
		    (Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Raid)) {
			if (GetResponceItemSlotList().Count > 0)
			{
				// Searches by slot_no, not by list position, and returns null when no slot matches
				// or outside normal and raid.
				foreach (INetReqQuests_decideQuest.CItemFormSlot data in GetResponceItemSlotList())
				{
					if (data.slot_no == itemIndex)
					{
						return data;
					}
				}
			}
		}
		return null;
	}
	
	
	// リーダーフラグを返す
	public bool GetResponceLeaderFlag(GlobalWork.PartySideType partySide, GlobalWork.PartyCharaID partyCharaId)
	{
		if ((Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Normal) ||
		    (Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Raid)) {
			// Normal and raid compare against the player's leader slot for either side; arena
			// checks the party of the given side.
			if (partyCharaId == (GlobalWork.PartyCharaID)GetResponceNormalData().party.leader_location) {
				return true;
			}
		} else {
			if (partySide == Common.GlobalWork.PartySideType.Player) {
				if (partyCharaId == (GlobalWork.PartyCharaID)GetResponceArenaData().party.party.leader_location) {
					return true;
				}
			} else {
				if (partyCharaId == (GlobalWork.PartyCharaID)GetResponceArenaData().targetParty.party.leader_location) {
					return true;
				}
			}
		}
		return false;
	}
	
	// リーダーＩＤを返す
	public GlobalWork.PartyCharaID GetResponceLeaderId()
	{
		if ((Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Normal) ||
		    (Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Raid)) {
			// Arena returns the player party's leader, not the target party's.
			return (GlobalWork.PartyCharaID)GetResponceNormalData().party.leader_location;
		} else {
			return (GlobalWork.PartyCharaID)GetResponceArenaData().party.party.leader_location;
		}
	}
	
	// パーティキャラ数を返す
	public int GetResponcePartyUnitNum(GlobalWork.PartySideType partySide, bool sub)
	{
		int count = 0;
		// Counts filled slots up to Max7 when reserves are included and up to Max5 otherwise,
		// reading enemies from the current battle.
		int num = (sub == true) ? (int)GlobalWork.PartyCharaID.Max7 : (int)GlobalWork.PartyCharaID.Max5;
		int battleNo = Game.Utility.s_gameScreen.GetEnemyBattleNo();
		for (int index = 0; index < num; ++index)
		{
			if (GetResponceUnit(partySide, (GlobalWork.PartyCharaID)index, battleNo) != null)
			{
				++count;
			}
		}
		
		return count;
	}
	
	public void SetEnemyUnitCache()
	{
		// Snapshots the five enemy slots of the current battle; call it again whenever the battle
		// number changes.
		int battleNo = Game.Utility.s_gameScreen.GetEnemyBattleNo();
		m_enemyMember1 = GetResponceEnemyUnit(Common.GlobalWork.PartyCharaID.Member1, battleNo);
		m_enemyMember2 = GetResponceEnemyUnit(Common.GlobalWork.PartyCharaID.Member2, battleNo);
		m_enemyMember3 = GetResponceEnemyUnit(Common.GlobalWork.PartyCharaID.Member3, battleNo);
		m_enemyMember4 = GetResponceEnemyUnit(Common.GlobalWork.PartyCharaID.Member4, battleNo);
		m_enemyMember5 = GetResponceEnemyUnit(Common.GlobalWork.PartyCharaID.Member5, battleNo);
	}
	public INetReqQuests_decideQuest.SEnemyUnit GetEnemyUnitCache(GlobalWork.PartyCharaID partyCharaId)
	{
		// IDs other than Member1 to Member5 return null.
		switch (partyCharaId)
		{
		case GlobalWork.PartyCharaID.Member1: return m_enemyMember1;
		case GlobalWork.PartyCharaID.Member2: return m_enemyMember2;
		case GlobalWork.PartyCharaID.Member3: return m_enemyMember3;
		case GlobalWork.PartyCharaID.Member4: return m_enemyMember4;
		case GlobalWork.PartyCharaID.Member5: return m_enemyMember5;
		}
		return null;
	}
	
	// エネミーロケーションを取得する
	public GlobalWork.PartyCharaID GetResponceEnemyLocation(int battleNo, int index)
	{
		List<int> locations = GetResponceEnemyLocations(battleNo);
		// An index past the end of the locations list gives None.
		if (locations.Count > index)
		{
			return (GlobalWork.PartyCharaID)(locations[index]);
		}
		
		return GlobalWork.PartyCharaID.None;
		
	}
	
	// エネミーロケーション情報を取得する
	public List<int> GetResponceEnemyLocations(int battleNo)
	{
		if ((Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Normal) ||
		    (Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Raid)) {
			// Normal and raid use the given battle's enemy locations; arena ignores battleNo and
			// returns the target party's locations.
			return GetResponceNormalData().stageData.battleData[battleNo].locations;
		} else {
			return GetResponceArenaData().targetParty.party.locations;
		}
	}

	//==============================================================
	// △データへのアクセス関数群
	//==============================================================	

	public void SetSupportRequestFlag(int flag)
	{
		// Stores the raw int, expected to be one of the SUPPORT_REQUEST_FLAG values; no range
		// check is made.
		m_supportRequestFlag = flag;
	}

	public int GetSupportRequestFlag()
	{
		return m_supportRequestFlag;
	}

}
