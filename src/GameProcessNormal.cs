/*
 * Runs one quest battle as a frame-driven state machine: Update switches on m_step once per frame,
 * and each case either does its work and moves to another step or breaks and checks again next
 * frame. A normal run goes load, create characters, party and enemy entry, then a loop of player
 * turn, item collection, end-of-turn damage, enemy turn and substitutions. After each wave come
 * treasure and the advance to the next wave, and the run ends in clear, game over with continue,
 * or time-up. All per-battle state lives in the fields and is shared between steps and the public
 * request methods that effects and UI call back into. Awake must run before Start, and Start
 * before the first Update, because Start fetches the managers every step uses. The protected
 * virtual hooks at the end default to no-ops or instant success, so the network-sync waits pass at
 * once unless a subclass overrides them.
 */
using UnityEngine;


/// <summary>
/// 通常ゲームプロセス
/// </summary>
public class GameProcessNormal : GameProcessBase
{
	/// <summary>
	/// Each value is handled by one case in Update. Waiting steps simply break, so a step can last
	/// many frames. Max has no case in the switch.
	/// </summary>
	private enum Step
	{
		Comeback,
		Load,
		LoadWait,
		Init,
		InitNet,
		InitWait,
		InitWaitContinueBefore,

		PlayerInStart,
		PlayerIn,

		EnemyInStart,
		EnemyIn,
		StartEventWait,
		BossEventWait,

		PlayerTurnStart,
		PlayerTurnInit,
		UseStaminaWait,
		UseStaminaWait2,
		NetErrorWait,
		StartBattle,
		PlayerTurn,
		PlayerItemGetStart,
		PlayerItemGetWait,
		PlayerTurnEndDamage,

		EnemyTurnStart,
		EnemyTurnWait,
		EnemyTurnEndDamage,
		EnemyTurnEndDamageCollect,
		EnemyTurnEndDamageDead,

		CharaZoomStart,
		CharaZoomWait,

		EnemyZoomStart,
		EnemyZoomWait,
		EnemyZoomRetWait,

		TreasureOpen,
		TreasureWait,

		StageAdvanceStart,
		StageAdvance,
		StageAdvanceLoadWait,
		StageAdvanceWarning,

		StageClearNet,
		StageClearNetWait,
		StageClearStart,
		StageClear,
		
		StageGameOverNet,
		StageGameOverStart,
		StageGameOver,
		StageGameOverWait,
		Continue,
		ContinueLoad,
		ContinueLoadWait,
		ContinueRevival,
		ContinueRevivalNet,
		ContinueRevivalNetWait,

		ChangeSubMemberCheck,
		ChangeSubMemberLoad,
		ChangeSubMember,
		ChangeSubMemberCutIn,

		PlayerTurnEndSyncNetStart,
		PlayerTurnEndSyncNetWait,
		EnemyTurnEndSyncNetStart,
		EnemyTurnEndSyncNetWait,

		TimeUpStart,
		TimeUpWait,

		BattleTalkWait,

		End,
		Max,
	};
	
	/// <summary>
	/// Current state of the battle. Awake sets it to Comeback, and IsEnd reports true once it
	/// reaches End.
	/// </summary>
	private Step					m_step;
	/// <summary>
	/// Step to resume once a battle talk ends. It is written only together with m_step =
	/// BattleTalkWait and read only by that case.
	/// </summary>
	private Step					m_nextStep;
	/// <summary>
	/// Set in StageAdvanceStart when the next wave is the last one. PlayerIn consumes it to stop
	/// the warning and route through StageAdvanceWarning instead of going straight to EnemyInStart.
	/// </summary>
	private bool					m_warningFlag;
	
	/// <summary>
	/// True while a skill cut-in is playing. Further skills in that window extend the same combo
	/// instead of resetting it.
	/// </summary>
	private bool					m_cutInFlag;
	/// <summary>
	/// Counts the unpaused seconds since the current cut-in began. Tutorial steps pass it in place
	/// of the pause time so scripted attacks line up with the cut-in.
	/// </summary>
	private float					m_cutInTimer;
	
	/// <summary>
	/// Once true, PlayerTurnInit skips the stamina request. It is set in tutorials, when resuming
	/// an interrupted battle, and after the first successful request.
	/// </summary>
	private bool					m_useStaminaFlag;
	/// <summary>
	/// Stamina request for normal play. It is polled in UseStaminaWait and only created when
	/// m_useStaminaFlag is false.
	/// </summary>
	private INetReqBattles_useStamina	m_useStaminaNet;
	/// <summary>
	/// Cost request used instead of m_useStaminaNet when the play mode is Raid.
	/// </summary>
	private INetReqRaids_consumeCost	m_useRaidStaminaNet;
	/// <summary>
	/// The managers below are looked up once in Start and are protected so subclasses can use them.
	/// Every step assumes they are non-null.
	/// </summary>
	protected GameCharaManager			m_charaManager;
	protected GameGimmickManager		m_gimmickManager;
	protected GameBattleCockpitManager	m_cockpitManager;
	protected GameDamageManager			m_damageManager;
	protected GameStageManager			m_stageManager;
	protected GamePauseManager			m_pauseManager;
	protected GameResourceManager		m_resourceManager;
	protected GameEffectManager			m_effectManager;

	/// <summary>
	/// Scene anchor whose local Y scale turns the touch start position into the guide's local
	/// position in the OpenGuide branch.
	/// </summary>
	private GameObject					m_uiAnchor;

	/// <summary>
	/// Per-slot countdown in seconds before each enemy's next attack. The array is sized
	/// PARTY_CHARA_MAX in Start and indexed by slot during EnemyTurnStart and EnemyTurnWait.
	/// </summary>
	private float[] m_enemyAttackWaitTimer;

	/// <summary>
	/// Zero-based index of the current enemy wave. The value GetEnemyBattleMax() - 1 is the final
	/// wave, which gets boss music, the warning and clear handling.
	/// </summary>
	protected int				m_enemyBattleNo;
	/// <summary>
	/// Turn counter for the current wave. PlayerTurnStart increments it, TreasureWait resets it to
	/// 0, and it is passed to the turn and history logs.
	/// </summary>
	private int					m_turnNow;
	
	/// <summary>
	/// Pending character-zoom request, filled by CharaZoomRequest. PlayerTurn notices the flag,
	/// CharaZoomStart hands the stored values to a new GameProcessCharaZoom, and CharaZoomWait
	/// clears the flag when that component reports its pause end.
	/// </summary>
	private bool					m_charaZoomRequest;
	private Common.GlobalWork.PartySideType m_charaZoomRequestSide;
	private Common.GlobalWork.PartyCharaID	m_charaZoomRequestId;
	private float						m_charaZoomRequestZoomEndTime;
	private float						m_charaZoomRequestPauseEndOffSetX;
	private Game.Utility.SkillNum5Type	m_charaZoomRequestSkillType;
	private GameProcessCharaZoom		m_processCharaZoom;

	/// <summary>
	/// Up to two member swaps, each a triple of location to close, id to open and cockpit slot to
	/// refresh. Continue and ChangeSubMemberCheck fill them, and the load steps apply them; None in
	/// a close id means that swap slot is unused.
	/// </summary>
	private Common.GlobalWork.PartyCharaID	m_closeMemId_1;
	private Common.GlobalWork.PartyCharaID	m_openMemId_1;
	private Common.GlobalWork.PartyCharaID	m_renewCockpitId_1;
	private Common.GlobalWork.PartyCharaID	m_closeMemId_2;
	private Common.GlobalWork.PartyCharaID	m_openMemId_2;
	private Common.GlobalWork.PartyCharaID	m_renewCockpitId_2;

	/// <summary>
	/// Enemy blow-off zoom state. CharaZoomEnemyBlowOffStart raises the request and stores the
	/// camera data, PlayerTurn turns it into EnemyZoomStart, and the two end flags are set by
	/// callbacks and consumed in EnemyZoomWait.
	/// </summary>
	private	bool						m_blowOffZoomRequest;
	private	bool						m_blowOffZoomEffectEnd;
	private	bool						m_blowOffZoomProcEnd;
	private	GameProcessBlowOffZoom		m_processBlowOffZoom;
	private	Common.GlobalWork.PartyCharaID	m_blowOffZoomPartyId;
	private	Vector3						m_blowOffZoomCameraOffset;
	private GameProcessBlowOffZoom.ZoomType	m_blowOffZoomCameraType;

	/// <summary>
	/// Continue or recover request for normal play. The raid request below replaces it when the
	/// play mode is Raid; both are polled by the continue wait steps.
	/// </summary>
	INetReqShops_recoverBattle				m_netRecoverBattle;
	INetReqRaids_continueBattle				m_netRecoverRaidBattle;

	/// <summary>
	/// Last player slot that committed an attack, guard or skill. StageClearStart uses it as the
	/// first MVP candidate, and None means nothing was committed.
	/// </summary>
	private Common.GlobalWork.PartyCharaID	m_lastTapCockpitNo = Common.GlobalWork.PartyCharaID.None;


	/// <summary>
	/// Auto-battle state. The timer accumulates frame time until it reaches the random wait, then
	/// one automatic input is issued. The cancel wait is a grace period after enabling during which
	/// taps do not switch auto off.
	/// </summary>
	private bool	m_battleAutoFlag;
	private float	m_battleAutoTimer;
	private float	m_battleAutoWait;
	private float	m_battleAutoCancelWait;


	/// <summary>
	/// Number of continues used. It is sent with every recover or continue request and incremented
	/// in ContinueRevival before saving.
	/// </summary>
	private int	m_continueNum;	


	//-----------------------------------------
	// 初期化
	//-----------------------------------------
	protected override void Awake ()
	{
		
		// Starting at Comeback makes the first Update check the in-progress flag before any
		// resources load.
		m_step = Step.Comeback;
		m_warningFlag = false;
		m_enemyBattleNo = 0;
		m_turnNow = 0;
		m_continueNum = 0;
		m_useStaminaFlag = false;
		m_useStaminaNet = null;
		m_useRaidStaminaNet = null;
	}

	protected override void Start()
	{
		//オブジェクト取得
		m_charaManager = Game.Utility.s_gameScreen.GetGameManager( GameManagerType.Chara ) as GameCharaManager;
		m_gimmickManager = Game.Utility.s_gameScreen.GetGameManager( GameManagerType.Gimmick ) as GameGimmickManager;
		m_cockpitManager = Game.Utility.s_gameScreen.GetGameManager( GameManagerType.Cockpit ) as GameBattleCockpitManager;
		m_damageManager = Game.Utility.s_gameScreen.GetGameManager( GameManagerType.Damage ) as GameDamageManager;
		m_stageManager = Game.Utility.s_gameScreen.GetGameManager( GameManagerType.Stage ) as GameStageManager;
		m_pauseManager = Game.Utility.s_gameScreen.GetGameManager( GameManagerType.Pause) as GamePauseManager;
		m_resourceManager = Game.Utility.s_gameScreen.GetGameManager( GameManagerType.Resource) as GameResourceManager;
		m_effectManager = Game.Utility.s_gameScreen.GetGameManager( GameManagerType.Effect) as GameEffectManager;

		//UIアンカーを取得
		m_uiAnchor = GameObject.Find( "UI_25_battle_Root/Camera/Anchor" );

		//敵攻撃待ちチェック配列確保
		m_enemyAttackWaitTimer = new float[Common.GlobalWork.PARTY_CHARA_MAX];

		//キャラズーム用初期化
		m_charaZoomRequest = false;
		m_lastTapCockpitNo = Common.GlobalWork.PartyCharaID.None;
		m_processCharaZoom = null;

		//敵吹っ飛び用初期化
		m_blowOffZoomRequest = false;
		m_processBlowOffZoom = null;
		m_blowOffZoomPartyId = Common.GlobalWork.PartyCharaID.None;

		// Must run after m_cockpitManager is fetched because it forwards the flag to the cockpit.
		// With the flag already false, no sound plays and only the timers are cleared.
		SetBattleAutoFlag( false );

		// Tutorials never send the stamina request, so it is marked as already done.
		if( Game.Utility.s_gameScreen.IsTutorial() == true ){
			m_useStaminaFlag = true;		
		}

		// Records the quest id as a breadcrumb for crash logs, with a prefix that depends on
		// whether the play mode is Normal.
		GameManager.NetQuestData _netData = Game.Utility.s_gameScreen.GetResponceNormalData();
		if( Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Normal ){
			DebugLog.CrittercismLeaveBreadcrumb( "GameNormalQuestId : " + _netData.stageData.quest_id );	
		}else{
			DebugLog.CrittercismLeaveBreadcrumb( "GameRaidQuestId : " + _netData.stageData.quest_id );
		}
	}

	//-----------------------------------------
	// 更新
	//-----------------------------------------
	protected override void Update ()
	{

		// In a tutorial, each battle-function bit is a one-shot order from the tutorial screen.
		// The code carries it out and clears the bit the same frame so it fires once.
		if( Game.Utility.s_gameScreen.IsTutorial() == true ){
			if( Game.Utility.s_gameScreen.IsBattleFunctionBit( screenTutorial.eBattleFunction.Resume ) == true ){
				m_pauseManager.CutInResume();
				Game.Utility.s_gameScreen.SetBattleFunctionBit( screenTutorial.eBattleFunction.Resume , false );
			}
			// Same as Resume, but it also advances the tutorial step once the cut-in pause is
			// lifted.
			if( Game.Utility.s_gameScreen.IsBattleFunctionBit( screenTutorial.eBattleFunction.ResumeNextStep ) == true ){
				m_pauseManager.CutInResume();
				Game.Utility.s_gameScreen.SetBattleFunctionBit( screenTutorial.eBattleFunction.ResumeNextStep , false );
				Game.Utility.s_gameScreen.AddTutorialStep();
			}

			// The SkillPointMaxChara bits add the member's full SpMax to that member's SP. A null
			// parameter object is skipped, but the bit is still cleared.
			if( Game.Utility.s_gameScreen.IsBattleFunctionBit( screenTutorial.eBattleFunction.SkillPointMaxChara1 ) == true ){
				Game.Utility.s_gameScreen.SetBattleFunctionBit( screenTutorial.eBattleFunction.SkillPointMaxChara1 , false );
				var _charaParam = m_charaManager.GetCharaBaseObjectLocation( Common.GlobalWork.PartySideType.Player , Common.GlobalWork.PartyCharaID.Member1 ).GetCharaParam();
				if( _charaParam != null ){
					_charaParam.AddSp( _charaParam.GetSpMax() );
				}
			}

			if( Game.Utility.s_gameScreen.IsBattleFunctionBit( screenTutorial.eBattleFunction.SkillPointMaxChara2 ) == true ){
				Game.Utility.s_gameScreen.SetBattleFunctionBit( screenTutorial.eBattleFunction.SkillPointMaxChara2 , false );
				var _charaParam = m_charaManager.GetCharaBaseObjectLocation( Common.GlobalWork.PartySideType.Player , Common.GlobalWork.PartyCharaID.Member2 ).GetCharaParam();
				if( _charaParam != null ){
					_charaParam.AddSp( _charaParam.GetSpMax() );
				}
			}
			
			if( Game.Utility.s_gameScreen.IsBattleFunctionBit( screenTutorial.eBattleFunction.SkillPointMaxChara3 ) == true ){
				Game.Utility.s_gameScreen.SetBattleFunctionBit( screenTutorial.eBattleFunction.SkillPointMaxChara3 , false );
				var _charaParam = m_charaManager.GetCharaBaseObjectLocation( Common.GlobalWork.PartySideType.Player , Common.GlobalWork.PartyCharaID.Member3 ).GetCharaParam();
				if( _charaParam != null ){
					_charaParam.AddSp( _charaParam.GetSpMax() );
				}
			}
			if( Game.Utility.s_gameScreen.IsBattleFunctionBit( screenTutorial.eBattleFunction.SkillPointMaxChara4 ) == true ){
				Game.Utility.s_gameScreen.SetBattleFunctionBit( screenTutorial.eBattleFunction.SkillPointMaxChara4 , false );
				var _charaParam = m_charaManager.GetCharaBaseObjectLocation( Common.GlobalWork.PartySideType.Player , Common.GlobalWork.PartyCharaID.Member4 ).GetCharaParam();
				if( _charaParam != null ){
					_charaParam.AddSp( _charaParam.GetSpMax() );
				}
			}
			if( Game.Utility.s_gameScreen.IsBattleFunctionBit( screenTutorial.eBattleFunction.SkillPointMaxChara5 ) == true ){
				Game.Utility.s_gameScreen.SetBattleFunctionBit( screenTutorial.eBattleFunction.SkillPointMaxChara5 , false );
				var _charaParam = m_charaManager.GetCharaBaseObjectLocation( Common.GlobalWork.PartySideType.Player , Common.GlobalWork.PartyCharaID.Member5 ).GetCharaParam();
				if( _charaParam != null ){
					_charaParam.AddSp( _charaParam.GetSpMax() );
				}
			}


			// Resets attack status for the whole player side so every member can act again.
			if( Game.Utility.s_gameScreen.IsBattleFunctionBit( screenTutorial.eBattleFunction.ActiveAllChara ) ==true ){
				Game.Utility.s_gameScreen.SetBattleFunctionBit( screenTutorial.eBattleFunction.ActiveAllChara , false );
				m_charaManager.AttackStatusInit( Common.GlobalWork.PartySideType.Player );
			}

			// The pause waits until the enemy death motion has ended, so the bit may stay set for
			// several frames.
			if( Game.Utility.s_gameScreen.IsBattleFunctionBit( screenTutorial.eBattleFunction.WaitEnemyDead ) == true &&
				m_charaManager.IsDeadMotionEnd( Common.GlobalWork.PartySideType.Enemy) == true ){
				m_pauseManager.CutInPause();
				Game.Utility.s_gameScreen.SetBattleFunctionBit( screenTutorial.eBattleFunction.WaitEnemyDead , false );
				Game.Utility.s_gameScreen.AddTutorialStep();
			}
		}

		// While auto is on, the first tap after the 0.25 s grace turns it off. A tap inside the
		// grace is ignored, so the tap that enabled auto does not cancel it.
		if( m_battleAutoFlag )
		{
			if( m_battleAutoCancelWait > 0.0f )
			{
				m_battleAutoCancelWait -= Time.deltaTime;
			}
			else if( SystemManager.getInputManager().isTrigger() != 0 )
			{
				SetBattleAutoFlag( false );
			}
		}

		//ポーズ時間取得
		float _pauseTime = m_pauseManager.GetPauseTime();
		
		switch( m_step ){
		
		//戦闘開始
		case Step.Comeback:
			// A positive in-progress flag means a previous session saved this battle as running.
			// Stamina was already spent, so the request is skipped and the saved data is
			// re-applied.
			if( Common.GlobalWork.m_battleNowFlag > 0 ){
				m_useStaminaFlag = true;

				//復帰時にGameSaveDataは再生成されているので再反映する
				Common.GlobalWork.s_gameSaveData.SaveDataToGameData();
			}
			m_step = Step.Load;
			break;
			
		//戦闘リソースセットアップ
		case Step.Load:
			// Queues every resource for the party, the current wave, gimmicks, stage, items,
			// effects, boss image and talk icons. LoadWait then polls until all of them are in.
			m_resourceManager.LoadPlayer();
			m_resourceManager.LoadEnemy( m_enemyBattleNo );
			m_resourceManager.LoadGimmick();
			m_resourceManager.LoadStage();
			m_resourceManager.LoadUseItem();
			m_resourceManager.SetCommonEffect();
			m_resourceManager.LoadBossImage();
			m_resourceManager.LoadBattleTalkIcon();
			m_step = Step.LoadWait;
			break;
			
		//戦闘リソースセットアップ終了待ち
		case Step.LoadWait:
			// IsDataLoad reports true while loading is still in progress, so the step stays here
			// until it returns false.
			if( m_resourceManager.IsDataLoad() == true ) break;
			m_step = Step.Init;
			break;
			
		//各種初期化
		case Step.Init:
			//キャラ生成
			m_charaManager.CreatePlayer();
			// Characters must exist before the gimmick and stage data are initialised and before
			// the resume code below touches their status.
			m_charaManager.CreateEnemy( m_enemyBattleNo );
			
			//ギミック・ステージ処理初期化
			m_gimmickManager.GimmickDataInit();
			m_stageManager.StageDataInit();


			// When resuming, saved status is applied after creation and both sides start their
			// comeback wait instead of the entry animation.
			if( Common.GlobalWork.m_battleNowFlag > 0 ){
				//復帰位置設定
				Common.GlobalWork.s_gameSaveData.SaveDataToGameDataStatusParam();
			
				//キャラ復帰待機開始
				m_charaManager.ComebackStartAll( Common.GlobalWork.PartySideType.Player );	
				m_charaManager.ComebackStartAll( Common.GlobalWork.PartySideType.Enemy );	
			}


			//UI
			m_cockpitManager.Setup();	


			//BGM
			if( m_enemyBattleNo == GetEnemyBattleMax() - 1 ){
				if( m_resourceManager.GetBossImageId() != 0 ){
					SystemManager.getSoundManager().PlayBgm( Adx2CueID.CueID.CRI_DOWNLOAD_BGM_BGM_BOSS01 );	
				}else{
					SystemManager.getSoundManager().PlayBgm( Adx2CueID.CueID.CRI_DOWNLOAD_BGM_BGM_BOSS00 );	
				}
			}else{
				SystemManager.getSoundManager().PlayBgm( Adx2CueID.CueID.CRI_DOWNLOAD_BGM_BGM_BATTLE00 );	
			}


			//通信処理開始
			StartInitNetRoom();


			m_step = Step.InitNet;
			break;


		//通信処理終了待ち
		case Step.InitNet:
			// Both hooks must succeed before moving on, so a failed SetInitNetRoom retries every
			// frame.
			if( IsInitNetRoomEnd() == false ){
				break;
			}
			if( SetInitNetRoom() == false ){
				break;
			}				
			communicatingScreenManager.endCommunicating();

			// When the save was taken at the start of the enemy turn, every player is marked as
			// finished attacking so the resumed turn cannot act again.
			if( Common.GlobalWork.m_battleNowFlag > 0 && Common.GlobalWork.s_gameSaveData.GetEnemyTurnStartSaveFlag() ){
				m_charaManager.SetAttackEndAll( Common.GlobalWork.PartySideType.Player );
			}

			GameManager.requestFadeIn( 0.5f );
			m_step = Step.InitWait;			
			break;
			
		//初期化処理終了待ち
		case Step.InitWait:
			// Nothing proceeds until the fade-in started in InitNet has finished.
			if( GameManager.isFadeInEnd() == false ){
				break;
			}		
			m_cockpitManager.RaidCockpitStart();
			
			// The resume order matters. A fully dead party goes straight to game over, then a
			// pending continue is re-sent, then an enemy-turn save restarts the enemy turn, and
			// otherwise play resumes at the player turn.
			if( Common.GlobalWork.m_battleNowFlag > 0 ){

				// Raised for resumed battles and lowered again only in the enemy-turn branch,
				// which re-applies the saved random seed itself.
				Common.GlobalWork.m_battleRandomSeedLoadInit = true;


				if( m_charaManager.IsDeadAll_DeadFlag( Common.GlobalWork.PartySideType.Player ) == true ){
					//ゲームオーバー処理開始
					m_cockpitManager.GameOverPlay();
					m_step = Step.StageGameOver;
				}else if( Common.GlobalWork.s_gameSaveData.GetContinueBeforeSaveFlag()){
					if( Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Raid ){
						m_netRecoverRaidBattle = new INetReqRaids_continueBattle( m_continueNum, Utility.getNowUnixTimeStamp() );
					}else{
						m_netRecoverBattle = new INetReqShops_recoverBattle( m_continueNum, Utility.getNowUnixTimeStamp() );
					}
					GameManager.getScreenResident().getIndicator().setDisp(true);
					m_step = Step.InitWaitContinueBefore;
				}else if(Common.GlobalWork.s_gameSaveData.GetEnemyTurnStartSaveFlag()){
					Common.GlobalWork.m_battleRandomSeedLoadInit = false;
					// Restoring the saved seed makes the Random.Range calls in EnemyTurnStart
					// repeat the same rolls as before the interruption.
					Random.seed  = Common.GlobalWork.s_gameSaveData.GetRandomSeedSaveVal();
					m_step = Step.EnemyTurnStart;
				}else{
					//プレイヤーターン開始（復帰場所がバトルスタート時）
					m_step = Step.PlayerTurnInit;
					// ログ
					Game.Utility.s_gameScreen.ActionHistoryNextTurn( m_enemyBattleNo, m_turnNow );
					Game.Utility.s_gameScreen.AICheckHistoryNextTurn( m_turnNow );
				}


				Game.Utility.s_gameScreen.SetEnemyUnitCache();
			}else{
				//プレイヤー入場
				m_step = Step.PlayerInStart;
				;
			}

			// The in-progress flag is stored as 2 in Raid and 1 otherwise, then saved. Any
			// positive value sends the next launch through the resume path in Comeback.
			if( Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Raid ){
				Common.GlobalWork.m_battleNowFlag = 2;
			}else{
				Common.GlobalWork.m_battleNowFlag = 1;
			}
			Common.GlobalSave.SaveBattleNowFlag();
			break;


		// Waits for the re-sent continue request. Error or cancel sends the game back to the title
		// and parks the machine in NetErrorWait. Success updates the diamond count, from
		// stone_total in Raid and stone otherwise, and resumes the player turn.
		case Step.InitWaitContinueBefore:
			int _diaCount = 0;
			bool _netError = false;
			if( Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Raid ){
				if( m_netRecoverRaidBattle.isEnd() == false )break;
				if( m_netRecoverRaidBattle.isError() == true || m_netRecoverRaidBattle.isCanceled()){
					_netError = true;
				}else{
					_diaCount = m_netRecoverRaidBattle._data.stone_total;
				}
			}else{
				if( m_netRecoverBattle.isEnd() == false )break;
				if( m_netRecoverBattle.isError() == true || m_netRecoverBattle.isCanceled()){
					_netError = true;
				}else{
					_diaCount = m_netRecoverBattle._data.stone;
				}
			}
			// The indicator is hidden whether the request succeeded or failed.
			GameManager.getScreenResident().getIndicator().setDisp(false);
			if( _netError == true ){
				DebugLog.CrittercismLeaveBreadcrumb( GetType().Name + " setReturnTitle --- InitWaitContinueBefore" );	
				GameManager.setReturnTitle( true );
				m_step = Step.NetErrorWait;
			}else{
				GameManager.SetDiaCount( _diaCount );
				Game.Utility.s_gameScreen.ContinueRaidBoostRate();
				//プレイヤーターン開始（復帰場所がバトルスタート時）
				m_step = Step.PlayerTurnInit;
				// ログ
				Game.Utility.s_gameScreen.ActionHistoryNextTurn( m_enemyBattleNo, m_turnNow );
				Game.Utility.s_gameScreen.AICheckHistoryNextTurn( m_turnNow );

			}
			break;


		//プレイヤー入場開始
		case Step.PlayerInStart:	
			// The party walks in at the start of the battle and again after each wave advance.
			m_charaManager.MoveInStartAll( Common.GlobalWork.PartySideType.Player );
			m_step = Step.PlayerIn;
			;
			break;

		//プレイヤー入場終了待ち
		case Step.PlayerIn:
			// After the party is in place, a pending boss warning is stopped and waited out before
			// the enemies enter.
			if( m_charaManager.IsMoveInEndAll( Common.GlobalWork.PartySideType.Player ) == true ){
				//ボス戦用演出チェック
				if( m_warningFlag ){
					m_warningFlag = false;
					m_cockpitManager.WarningStop();
					m_step = Step.StageAdvanceWarning;
				}else{
					//プレイヤー入場終了

					//敵入場開始
					m_step = Step.EnemyInStart;
				}
			}
			// Runs every frame while waiting, keeping the progress display hidden during entry.
			m_cockpitManager.SetVisibleProgress( false );
			break;
		//敵入場開始
		case Step.EnemyInStart:
			m_charaManager.MoveInStartAll( Common.GlobalWork.PartySideType.Enemy );
			m_step = Step.EnemyIn;
			;

			// Caches enemy unit data once the new wave starts entering.
			Game.Utility.s_gameScreen.SetEnemyUnitCache();
			break;
		//敵入場終了待ち
		case Step.EnemyIn:
			// The default is PlayerTurnStart, which the branches below may replace. Wave 0 shows
			// talk 0, or else the start cut-in. The final wave shows talk 1, or else the boss line
			// when a boss image exists. Other waves, and a final wave with neither, start the turn
			// at once. When there is only one wave, the wave-0 branch wins.
			if( m_charaManager.IsMoveInEndAll( Common.GlobalWork.PartySideType.Enemy ) == true ){
				//対象解除
				m_charaManager.ChangeTarget( Common.GlobalWork.PartyCharaID.None );
				//プレイヤーターン開始
				m_step = Step.PlayerTurnStart;
				;

				if(m_enemyBattleNo==0){
					if(m_cockpitManager.BattleTalkStart(0)){
						m_step = Step.BattleTalkWait;
						m_nextStep = Step.PlayerTurnStart;
					}else{
						//バトルスタート
						m_cockpitManager.BattleStartCutin( Game.Utility.s_gameScreen.GetResponceLeaderId() );
						m_step = Step.StartEventWait;
					}
				}else if( m_enemyBattleNo == GetEnemyBattleMax() -1 ){
					if(m_cockpitManager.BattleTalkStart(1)){
						m_step = Step.BattleTalkWait;
						m_nextStep = Step.PlayerTurnStart;
					}else if( m_resourceManager.GetBossImageId() != 0 ){
						//ボスセリフ
						m_cockpitManager.OneTalkStart( m_resourceManager.GetBossImageId(), m_resourceManager.GetBossMessageString() , m_resourceManager.GetBossMessageType(), m_resourceManager.GetBossVoice() );
						m_step = Step.BossEventWait;
					}
				}
			}
			break;
		// Holds until the battle-start cut-in finishes.
		case Step.StartEventWait:
			if( m_cockpitManager.IsBattleStartCutinEnd() == true ){
				m_step = Step.PlayerTurnStart;
			}
			break;
		// Holds until the boss line finishes.
		case Step.BossEventWait:
			if( m_cockpitManager.IsTalkEnd() == true ){
				m_step = Step.PlayerTurnStart;
			}
			break;
			
		//プレイヤーターン開始
		case Step.PlayerTurnStart:
			// Only fresh turns come through here, so the turn count rises once per round. Resumed
			// turns enter at PlayerTurnInit and keep their saved number.
			m_turnNow ++;
			m_charaManager.ConditionStartTurnProgress( Common.GlobalWork.PartySideType.Player );
			m_step = Step.PlayerTurnInit;
			// ログ
			Game.Utility.s_gameScreen.ActionHistoryNextTurn( m_enemyBattleNo, m_turnNow );
			Game.Utility.s_gameScreen.AICheckHistoryNextTurn( m_turnNow );

			// AIの各種初期化
			for( int wkI = 0; wkI < Common.GlobalWork.PARTY_CHARA_MAX; wkI ++ ){
				var wkCharaParam = m_charaManager.GetCharaParam( Common.GlobalWork.PartySideType.Enemy , ( Common.GlobalWork.PartyCharaID )wkI );
				if( wkCharaParam.enable == false )continue;
				m_charaManager.GetCharaBaseObjectLocation( Common.GlobalWork.PartySideType.Enemy , ( Common.GlobalWork.PartyCharaID )wkI  ).GetAiData().NewTurnStart();
			}
			
			;
			break;

		//プレイヤーターン開始
		case Step.PlayerTurnInit:
			//キャラデータ初期化
			m_charaManager.AttackStatusInit( Common.GlobalWork.PartySideType.Player );
			m_charaManager.AttackStatusInit( Common.GlobalWork.PartySideType.Enemy );

			Game.Utility.s_gameScreen.ResetPushCockpitCharaNo();
			Game.Utility.s_gameScreen.ResetPushModelCharaNo();

			m_cockpitManager.SetTargetChara( m_charaManager.cockpitTargetChara, true, m_charaManager.isTarget );

			//コンボ・ダメージ初期化
			m_damageManager.ComboDataInit();
			
			//キャラ入力リセット
			m_charaManager.AttackInputReset();
			// Sets how many attacks each player gets this turn.
			m_charaManager.InitAttackNumAll( Common.GlobalWork.PartySideType.Player );

			//UI
			m_cockpitManager.MenuIn();
			m_cockpitManager.GimmickCountIn();	

			//マヒチェック
			m_charaManager.ParalysisStart( Common.GlobalWork.PartySideType.Player );

			// Marks effects as player-side. EnemyTurnStart sets this back to true.
			Game.Utility.s_effectReverceFlag = false;

			//カットインフラグ
			m_cutInTimer = 0.0f;
			m_cutInFlag = false;


			// バトル中の条件効果を確定する
			ResetConditionHistory();


			//スタミナ消化
			if(!m_useStaminaFlag){

				GameManager.getScreenResident().getIndicator().setDisp(true);

				if( Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Raid ){
					m_useRaidStaminaNet = new INetReqRaids_consumeCost( Utility.getNowUnixTimeStamp() );
				}else{
					m_useStaminaNet = new INetReqBattles_useStamina( Utility.getNowUnixTimeStamp() );
				}
				m_step = Step.UseStaminaWait;
			}else{
				// When no request is needed, input is enabled at once. Outside tutorials the game
				// state is saved at the start of every player turn.
				Game.Utility.s_gameScreen.SetButtonMessageEnable(true);
			
				//プレイヤーターン開始
				m_step = Step.StartBattle;

				if( Game.Utility.s_gameScreen.IsTutorial() == false ){
					Common.GlobalWork.s_gameSaveData.GameDataToSaveData( false , false );
				}
			}
			break;

		/// スタミナ消化API待ち---------------------------------
		case Step.UseStaminaWait:
			bool _isNetError = false;
			int _nowStamina = 0;
			if( Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Raid ){
				if( m_useRaidStaminaNet.isEnd() == false ){
					break;
				}
				if( m_useRaidStaminaNet.isError() == true || m_useRaidStaminaNet.isCanceled() == true ){
					_isNetError = true;
				}else{
					_nowStamina = m_useRaidStaminaNet._data.stamina_rec_after;
					if(m_useRaidStaminaNet._data.is_force_req_dialog == 1){
						m_cockpitManager.PushSupportRequest();
					}
					LocalNotification.set(m_useRaidStaminaNet._data.ticket_rec_after , LocalNotification.Type.ticket);
				}
			}else{
				if( m_useStaminaNet.isEnd() == false ){
					break;
				}
				if( m_useStaminaNet.isError() == true || m_useStaminaNet.isCanceled() == true ){
					_isNetError = true;
				}else{
					_nowStamina = m_useStaminaNet._data.recvAfter;
				}
			}
			GameManager.getScreenResident().getIndicator().setDisp(false);
			if( _isNetError == true ){
				DebugLog.CrittercismLeaveBreadcrumb( GetType().Name + " setReturnTitle --- UseStaminaWait" );	
				GameManager.setReturnTitle( true );
				m_step = Step.NetErrorWait;

			}else{
				// A stamina value of 0 or less schedules no notification.
				if(_nowStamina > 0){
					LocalNotification.set(_nowStamina , LocalNotification.Type.stamina);
				}
				
				// Marks stamina as spent so later turns in this battle skip the request, then
				// saves outside tutorials.
				m_useStaminaFlag = true;
				m_step = Step.UseStaminaWait2;

				if( Game.Utility.s_gameScreen.IsTutorial() == false ){
					Common.GlobalWork.s_gameSaveData.GameDataToSaveData( false , false );
				}
			}
			break;

		case Step.UseStaminaWait2:
			// Input stays locked while the support-request window is open.
			if( m_cockpitManager.IsSupportRequestWindowActive() == true )break;
			//UI操作可善処理
			Game.Utility.s_gameScreen.SetButtonMessageEnable(true);
		
			//プレイヤーターン開始
			m_step = Step.StartBattle;
			break;


		// Parked after a network failure has requested a return to the title. Nothing here moves
		// the step again.
		case Step.NetErrorWait:
			break;
			
		//戦闘開始
		case Step.StartBattle:
			// Starts the turn log, notifies the subclass hooks and turns sync on before player
			// input is taken.
			Game.Utility.s_gameScreen.StartTurnLog( m_turnNow, Common.GlobalWork.PartySideType.Player );
			InitNetRoomDead();
			SetSyncNetFlag( true );
			m_step = Step.PlayerTurn;
			break;

		case Step.PlayerTurn:

			// In a tutorial, scripted bits start attacks for Member1 or Member5 directly, using
			// the cut-in timer as pause time, and advance the tutorial.
			if( Game.Utility.s_gameScreen.IsTutorial() == true ){
				//チュートリアル中
				if( Game.Utility.s_gameScreen.IsBattleFunctionBit( screenTutorial.eBattleFunction.AttackChara1 ) == true ){
					m_charaManager.AttackStartNormal( Common.GlobalWork.PartySideType.Player , Common.GlobalWork.PartyCharaID.Member1 , m_cutInTimer );
					m_cockpitManager.MenuOut();
					m_cockpitManager.GimmickCountOut();
					m_lastTapCockpitNo = Common.GlobalWork.PartyCharaID.Member1;

					Game.Utility.s_gameScreen.SetBattleFunctionBit( screenTutorial.eBattleFunction.AttackChara1 , false );
					Game.Utility.s_gameScreen.AddTutorialStep();
				}
				if( Game.Utility.s_gameScreen.IsBattleFunctionBit( screenTutorial.eBattleFunction.AttackChara5 ) == true ){
					m_charaManager.AttackStartNormal( Common.GlobalWork.PartySideType.Player , Common.GlobalWork.PartyCharaID.Member5 , m_cutInTimer );
					m_lastTapCockpitNo = Common.GlobalWork.PartyCharaID.Member5;

					Game.Utility.s_gameScreen.SetBattleFunctionBit( screenTutorial.eBattleFunction.AttackChara5 , false );
					Game.Utility.s_gameScreen.AddTutorialStep();
				}
				if( Game.Utility.s_gameScreen.IsBattleFunctionBit( screenTutorial.eBattleFunction.PlayerTurnAddStep ) == true ){
					Game.Utility.s_gameScreen.SetBattleFunctionBit( screenTutorial.eBattleFunction.PlayerTurnAddStep , false );
					Game.Utility.s_gameScreen.AddTutorialStep();
				}

			}

			//キャラズーム
			if( m_processCharaZoom != null && m_processCharaZoom.IsEnd() == true ){
				Destroy( m_processCharaZoom );
				m_processCharaZoom = null;
				m_cockpitManager.SetVisibleDamageEffect( true );
			}
			// A pending zoom takes priority over the rest of the turn this frame. m_waitTimer is
			// cleared for the 0.1 s delay in CharaZoomStart.
			if( m_charaZoomRequest == true ){
				m_waitTimer = 0.0f;
				m_step = Step.CharaZoomStart;
				; break;
			}
			//敵吹っ飛び
			if( m_blowOffZoomRequest == true ){
				m_blowOffZoomRequest = false;
				m_blowOffZoomEffectEnd = false;
				m_blowOffZoomProcEnd = false;
				m_step = Step.EnemyZoomStart;
				; break;
			}


			//敵キャラ全死亡チェック
			if( m_charaManager.IsDeadProcAll( Common.GlobalWork.PartySideType.Enemy ) == true ){
				if( m_charaManager.IsDeadAll_DeadMotionEnd( Common.GlobalWork.PartySideType.Enemy ) == true ){
					if( m_charaManager.IsAttackNowSomeone( Common.GlobalWork.PartySideType.Player ) == false ){
						//アイテム取得準備
						m_waitTimer = 0.5f;
						m_damageManager.ComboDataInit();
						m_cockpitManager.MenuOut();
						m_cockpitManager.GimmickCountIn();
						m_step = Step.PlayerItemGetStart;
						
						//全員攻撃終了
						m_charaManager.SetAttackEndAll( Common.GlobalWork.PartySideType.Player );
						//スキルゲージ増加
						m_charaManager.SkillGaugeAddCondition( Common.GlobalWork.PartySideType.Player );
						//撃破演出
						m_charaManager.EffectActionTargetKillAll( Common.GlobalWork.PartySideType.Player );

						//対象解除
						m_cockpitManager.SetTargetChara( Common.GlobalWork.PartyCharaID.None, false, m_charaManager.isTarget );

						//ガード予測を解除
						m_cockpitManager.CancelGuide();
					}
				}
			}
			else{	//敵生存

				//プレイヤー入力
				GameCharaManager.AttackInputResult _input = GameCharaManager.AttackInputResult.None;


				//コックピット操作バッファ
				Common.GlobalWork.PartyCharaID _inputCharaId = Common.GlobalWork.PartyCharaID.None;

				bool _cockpitProc = false;
				

				//バトルオートが有効か
				if( m_battleAutoFlag == true )
				{
					Game.Utility.s_gameScreen.ResetPushModelCharaNo();

					m_battleAutoTimer += Time.deltaTime;
					if( m_battleAutoTimer >= m_battleAutoWait )
					{
						m_battleAutoTimer = 0.0f;
						m_battleAutoWait = Random.Range( 0.1f, 0.5f );

						for( int i = 0; i < 5; ++i )
						{
							GameCharaStatus.ParamData _param = m_charaManager.GetCharaParam( Common.GlobalWork.PartySideType.Player, (Common.GlobalWork.PartyCharaID)i );
							if( _param.IsAttackPossible() )
							{
								//入力確定
								_inputCharaId = Common.GlobalWork.PartyCharaID.First + i;

								if( _param.IsSpMax() )
								{
									_input = GameCharaManager.AttackInputResult.Skill;
								}
								else
								{
									_input = GameCharaManager.AttackInputResult.Attack;
								}
								m_charaManager.AttackInputStart( _inputCharaId );

								//SPゲージPKJプリドラタップ演出
								m_cockpitManager.PlayTapEffect2( (Common.GlobalWork.PartyCharaID)i );

								_cockpitProc = true;
								break;
							}
						}
					}
				}
				//インターフェース操作時の処理
				else if( m_charaManager.GetAttackInputPartyChara() == Common.GlobalWork.PartyCharaID.None )
				{
					if( Game.Utility.s_gameScreen.GetPushCockpitCharaNo() != -1 )
					{
						m_charaManager.AttackInputStart( Common.GlobalWork.PartyCharaID.First + Game.Utility.s_gameScreen.GetPushCockpitCharaNo() );
					}
					else if( Game.Utility.s_gameScreen.GetPushModelCharaNo() != -1 )
					{
						m_charaManager.ChangeTarget( (Common.GlobalWork.PartyCharaID)Game.Utility.s_gameScreen.GetPushModelCharaNo() );
						m_cockpitManager.SetTargetChara( m_charaManager.cockpitTargetChara, true, m_charaManager.isTarget );

						SystemManager.getSoundManager().PlaySe( Adx2CueID.CueID.CRI_DOWNLOAD_001_BAT_TARGET );
						Game.Utility.s_gameScreen.ResetPushModelCharaNo();
					}
				}
				else
				{
					// A held input exists. If the pushed cockpit now differs from the held member,
					// the held member acts before the input moves to the new one.
					_inputCharaId = Common.GlobalWork.PartyCharaID.First + Game.Utility.s_gameScreen.GetPushCockpitCharaNo();

					if( _inputCharaId != m_charaManager.GetAttackInputPartyChara() ){
						//スキルスキップ入力中?
						bool _actionLogFlag = false;
						// Without skip input, only the held member attacks, unless the tutorial's
						// mode or target forbids it. In that case nothing starts and the input
						// still moves.
						if( Game.Utility.s_gameScreen.pushCockpitSkipInput == false ){
							
							bool _skipFlag = true;

							if( Game.Utility.s_gameScreen.IsTutorial() == true ){
								if( Game.Utility.s_gameScreen.GetTutorialBattleAttackMode() == screenTutorial.eBattleAttackMode.Skill || Game.Utility.s_gameScreen.GetTutorialBattleAttackMode() == screenTutorial.eBattleAttackMode.Guard ){
									_skipFlag = false;
								}else if( Game.Utility.s_gameScreen.GetTutorialBattleTargetChara() != Common.GlobalWork.PartyCharaID.None ){
									if( Game.Utility.s_gameScreen.GetTutorialBattleTargetChara() != m_charaManager.GetAttackInputPartyChara() ){
										_skipFlag = false;
									}
								}
								if( _skipFlag == true){
									if( Game.Utility.s_gameScreen.IsBattleFunctionBit( screenTutorial.eBattleFunction.AttackAnyCharaNextStep ) == true ){
										Game.Utility.s_gameScreen.SetBattleFunctionBit( screenTutorial.eBattleFunction.AttackAnyCharaNextStep , false );
										Game.Utility.s_gameScreen.AddTutorialStep();
									}

								}
							}


							if( _skipFlag == true ){
								if( m_charaManager.AttackStartNormal( Common.GlobalWork.PartySideType.Player , m_charaManager.GetAttackInputPartyChara() , _pauseTime ) == true ){
									_actionLogFlag = true;
									Game.Utility.s_gameScreen.AddActionLog( m_charaManager.GetAttackInputPartyChara() );

								}
							}
						}else{

							// With skip input, each member from the held id up to the new one,
							// excluding the new one, attacks in order. For example, held First + 1
							// and new First + 4 tries First + 1, First + 2 and First + 3.
							if( _inputCharaId > m_charaManager.GetAttackInputPartyChara() ){
								for( var _id = m_charaManager.GetAttackInputPartyChara() ; _id < _inputCharaId ; _id = _id + 1 ){

									if( Game.Utility.s_gameScreen.IsTutorial() == true ){
										if( Game.Utility.s_gameScreen.GetTutorialBattleAttackMode() == screenTutorial.eBattleAttackMode.Skill || Game.Utility.s_gameScreen.GetTutorialBattleAttackMode() == screenTutorial.eBattleAttackMode.Guard ){
											continue;
										}else if( Game.Utility.s_gameScreen.GetTutorialBattleTargetChara() != Common.GlobalWork.PartyCharaID.None ){
											if( Game.Utility.s_gameScreen.GetTutorialBattleTargetChara() != m_charaManager.GetAttackInputPartyChara() ){
												continue;
											}
										}
										if( Game.Utility.s_gameScreen.IsBattleFunctionBit( screenTutorial.eBattleFunction.AttackAnyCharaNextStep ) == true ){
											Game.Utility.s_gameScreen.SetBattleFunctionBit( screenTutorial.eBattleFunction.AttackAnyCharaNextStep , false );
											Game.Utility.s_gameScreen.AddTutorialStep();
										}
									}

									if( m_charaManager.AttackStartNormal( Common.GlobalWork.PartySideType.Player , _id , _pauseTime ) == true ){
										_actionLogFlag = true;
										Game.Utility.s_gameScreen.AddActionLog( _id );
									}
								}
							}else{
								// Sliding the other way walks down from the held id to just above
								// the new one. In a tutorial the allowed modes for this direction
								// are All, Normal and Attack.
								for( var _id = m_charaManager.GetAttackInputPartyChara() ; _id > _inputCharaId ; _id = _id - 1 ){

									if( Game.Utility.s_gameScreen.IsTutorial() == true ){
										if( Game.Utility.s_gameScreen.GetTutorialBattleAttackMode() != screenTutorial.eBattleAttackMode.All && Game.Utility.s_gameScreen.GetTutorialBattleAttackMode() != screenTutorial.eBattleAttackMode.Normal && Game.Utility.s_gameScreen.GetTutorialBattleAttackMode() != screenTutorial.eBattleAttackMode.Attack ){
											continue;
										}else if( Game.Utility.s_gameScreen.GetTutorialBattleTargetChara() != Common.GlobalWork.PartyCharaID.None ){
											if( Game.Utility.s_gameScreen.GetTutorialBattleTargetChara() != m_charaManager.GetAttackInputPartyChara() ){
												continue;
											}
										}
										if( Game.Utility.s_gameScreen.IsBattleFunctionBit( screenTutorial.eBattleFunction.AttackAnyCharaNextStep ) == true ){
											Game.Utility.s_gameScreen.SetBattleFunctionBit( screenTutorial.eBattleFunction.AttackAnyCharaNextStep , false );
											Game.Utility.s_gameScreen.AddTutorialStep();
										}
									}

									if( m_charaManager.AttackStartNormal( Common.GlobalWork.PartySideType.Player , _id , _pauseTime ) == true ){
										_actionLogFlag = true;
										Game.Utility.s_gameScreen.AddActionLog( _id );
									}
								}
							}
						}
						//UI
						if( _actionLogFlag == true ){
							m_cockpitManager.MenuOut();
							m_cockpitManager.GimmickCountOut();
							m_cockpitManager.CancelGuide();
						}


						m_charaManager.AttackInputStart( _inputCharaId );

						//SPゲージPKJプリドラタップ演出
						if( m_charaManager.GetCharaParam( Common.GlobalWork.PartySideType.Player , _inputCharaId ).IsAttackPossible() == true ){
							m_cockpitManager.PlayTapEffect2(_inputCharaId);
						}
					}
					// Marks that a cockpit input is in play, even when the held member did not
					// change, so the resolution below runs every frame while it is held.
					_cockpitProc = true;
				}

				//コックピット操作時の個別プロセス
				if( _cockpitProc == true )
				{
					bool _inputDecide = false;
					GuideType _guideDecideType = GuideType.NONE;
					GameCharaManager.AttackInputResult _charaZoomType = GameCharaManager.AttackInputResult.None;
					//入力タイプが指定されていたら上書き
					if( _input != GameCharaManager.AttackInputResult.None ){
						_charaZoomType = _input;
					}
					//入力タイプが指定されていいなかったらペットボトルキャップの入力結果で
					else{
						//通常入力の場合スキル予測UI出現時に再判定
						_charaZoomType = m_charaManager.AttackInput();
					}

					//行動不能チェック
					var _attackedCharaParam = m_charaManager.GetCharaParam( Common.GlobalWork.PartySideType.Player , _inputCharaId );
					// A member under either Runaway condition cannot guard or use a skill. That
					// request becomes Cancel if the guide is open, or a normal Attack otherwise.
					if( _attackedCharaParam.CheckCondition( Game.Utility.conditionType.Runaway ) == true ||
						_attackedCharaParam.CheckCondition( Game.Utility.conditionType.S_Runaway ) == true  ){
						if( _charaZoomType == GameCharaManager.AttackInputResult.Skill || _charaZoomType == GameCharaManager.AttackInputResult.Guard ){
							if( m_charaManager.IsGuideOpen() == true ){
								_charaZoomType = GameCharaManager.AttackInputResult.Cancel;
							}else{
								_charaZoomType = GameCharaManager.AttackInputResult.Attack;
							}
						}
					}

					switch( _charaZoomType ){
					// With no decision yet, an open guide keeps previewing whichever of skill or
					// guard the current touch position points to.
					case GameCharaManager.AttackInputResult.None:
						//パット中の位置が変わったタイミングで場合分けするため
						//ガイドが開いている場合はパット位置の判定がされたのでパット中のガイドにに命令を伝え続ける
						if( m_charaManager.IsGuideOpen() == true )
						{
							switch( m_charaManager.GetAttackInputIf() )
							{
							case GameCharaManager.AttackInputResult.Skill:
								m_cockpitManager.PlayPreDecideGuide( GuideType.SKILL );
								break;
							case GameCharaManager.AttackInputResult.Guard:
								m_cockpitManager.PlayPreDecideGuide( GuideType.GUARD );
								break;
							default:
								m_cockpitManager.PlayPreDecideGuide( GuideType.NONE );
								break;
							}
						}
						break;
					// Decided as a normal attack. A tutorial that forbids this mode or member
					// breaks out with the input still marked decided, so it is cleared without
					// attacking. A failed AttackStartNormal also leaves the UI unchanged.
					case GameCharaManager.AttackInputResult.Attack:
						_inputDecide = true;

						if( Game.Utility.s_gameScreen.IsTutorial() == true ){
							if( Game.Utility.s_gameScreen.GetTutorialBattleAttackMode() != screenTutorial.eBattleAttackMode.All && Game.Utility.s_gameScreen.GetTutorialBattleAttackMode() != screenTutorial.eBattleAttackMode.Normal && Game.Utility.s_gameScreen.GetTutorialBattleAttackMode() != screenTutorial.eBattleAttackMode.Attack ){
								break;
							}else if( Game.Utility.s_gameScreen.GetTutorialBattleTargetChara() != Common.GlobalWork.PartyCharaID.None ){
								if( Game.Utility.s_gameScreen.GetTutorialBattleTargetChara() != m_charaManager.GetAttackInputPartyChara() ){
									break;
								}
							}
							if( Game.Utility.s_gameScreen.IsBattleFunctionBit( screenTutorial.eBattleFunction.AttackAnyCharaNextStep ) == true ){
								Game.Utility.s_gameScreen.SetBattleFunctionBit( screenTutorial.eBattleFunction.AttackAnyCharaNextStep , false );
								Game.Utility.s_gameScreen.AddTutorialStep();
								_pauseTime = m_cutInTimer;

							}
						}
						//通常攻撃
						if (!m_charaManager.AttackStartNormal( Common.GlobalWork.PartySideType.Player , m_charaManager.GetAttackInputPartyChara() , _pauseTime )) {
							break;
						}

						//UI
						m_cockpitManager.MenuOut();
						m_cockpitManager.GimmickCountOut();
						Game.Utility.s_gameScreen.AddActionLog( m_charaManager.GetAttackInputPartyChara() );

						m_lastTapCockpitNo = m_charaManager.GetAttackInputPartyChara();
						break;
					// Decided as a guard. The guard sound plays only while a cut-in is running.
					case GameCharaManager.AttackInputResult.Guard:
						_inputDecide = true;

						if( Game.Utility.s_gameScreen.IsTutorial() == true ){
							if( Game.Utility.s_gameScreen.GetTutorialBattleAttackMode() != screenTutorial.eBattleAttackMode.All && Game.Utility.s_gameScreen.GetTutorialBattleAttackMode() != screenTutorial.eBattleAttackMode.Guard ){
								break;
							}
						}
						
						m_charaManager.GuardStart( Common.GlobalWork.PartySideType.Player , m_charaManager.GetAttackInputPartyChara() , _pauseTime );
						if(m_cutInFlag) {
							SystemManager.getSoundManager().PlaySe( Adx2CueID.CueID.CRI_DOWNLOAD_010_BAT_GUARD );
						}

						//UI
						m_cockpitManager.MenuOut();
						m_cockpitManager.GimmickCountOut();
						Game.Utility.s_gameScreen.AddActionLog( m_charaManager.GetAttackInputPartyChara() );

						m_lastTapCockpitNo = m_charaManager.GetAttackInputPartyChara();

						_guideDecideType = GuideType.GUARD;
						break;
					// Decided as a skill. If no cut-in is running the combo restarts, and the
					// skill is started with combo + 1. The first skill of a chain starts the
					// cut-in and a pause count. For example, three skills in one cut-in start with
					// combo arguments 1, 2 and 3.
					case GameCharaManager.AttackInputResult.Skill:
						_inputDecide = true;
						

						// The tutorial filters decide whether the skill may start. The bits then
						// advance the tutorial or schedule the cut-in resume, and use the cut-in
						// timer as pause time.
						if( Game.Utility.s_gameScreen.IsTutorial() == true ){
							if( Game.Utility.s_gameScreen.GetTutorialBattleAttackMode() != screenTutorial.eBattleAttackMode.All && Game.Utility.s_gameScreen.GetTutorialBattleAttackMode() != screenTutorial.eBattleAttackMode.Skill && Game.Utility.s_gameScreen.GetTutorialBattleAttackMode() != screenTutorial.eBattleAttackMode.Attack ){
								break;
							}else if( Game.Utility.s_gameScreen.GetTutorialBattleTargetChara() != Common.GlobalWork.PartyCharaID.None ){
								if( Game.Utility.s_gameScreen.GetTutorialBattleTargetChara() != m_charaManager.GetAttackInputPartyChara() ){
									break;
								}
							}

							if( Game.Utility.s_gameScreen.IsBattleFunctionBit( screenTutorial.eBattleFunction.SkillAttackAnyCharaNextStep ) == true ){
								Game.Utility.s_gameScreen.SetBattleFunctionBit( screenTutorial.eBattleFunction.SkillAttackAnyCharaNextStep , false );
								Game.Utility.s_gameScreen.AddTutorialStep();
								_pauseTime = m_cutInTimer;
							}

							if( Game.Utility.s_gameScreen.GetTutorialBattleTargetChara() == Common.GlobalWork.PartyCharaID.None ||
								Game.Utility.s_gameScreen.GetTutorialBattleTargetChara() == m_charaManager.GetAttackInputPartyChara() ){
								if( Game.Utility.s_gameScreen.IsBattleFunctionBit( screenTutorial.eBattleFunction.SkillAttackAfterCutInResume ) == true ){
									Game.Utility.s_gameScreen.SetBattleFunctionBit( screenTutorial.eBattleFunction.SkillCutInResume , true );
									Game.Utility.s_gameScreen.SetBattleFunctionBit( screenTutorial.eBattleFunction.SkillAttackAfterCutInResume , false );
									_pauseTime = m_cutInTimer;
								}
							}
						}


						if( m_cutInFlag == false ){
							m_charaManager.ResetSkillCombo();
						}
						if (!m_charaManager.AttackStartSp( Common.GlobalWork.PartySideType.Player ,m_charaManager.GetAttackInputPartyChara() , _pauseTime , m_charaManager.GetSkillCombo() + 1 )) {
							break;
						}
						if( m_cutInFlag == false ){
							m_cutInFlag = true;
							m_cutInTimer = 0.0f;
							//ポーズ
							m_pauseManager.CutInPauseCount();
						}

						//ゲージバー変化
						m_charaManager.IncrementSkillCombo( _pauseTime , m_charaManager.GetAttackInputPartyChara()  );

						//スキル4・5が同時使用された場合組み合わせスキルに優先度を下げる（仕様）
						m_charaManager.DecisionCombinationLastChara( Common.GlobalWork.PartySideType.Player );

						// A combo of 5 or more plays the five-blow sound instead of the normal
						// cut-in sound.
						if( m_charaManager.GetSkillCombo() >= 5 ){
							SystemManager.getSoundManager().PlaySe( Adx2CueID.CueID.CRI_DOWNLOAD_012_BAT_5BLOW );
						}else{
							SystemManager.getSoundManager().PlaySe( Adx2CueID.CueID.CRI_DOWNLOAD_011_BAT_CUTIN );
						}
						m_cockpitManager.PlayCutIn( Common.GlobalWork.PartySideType.Player , m_charaManager.GetAttackInputPartyChara() ,  m_charaManager.GetSkillCombo() );

						//UI
						m_cockpitManager.MenuOut();
						m_cockpitManager.GimmickCountOut();
						Game.Utility.s_gameScreen.AddActionLog( m_charaManager.GetAttackInputPartyChara() );

						m_lastTapCockpitNo = m_charaManager.GetAttackInputPartyChara();

						_guideDecideType = GuideType.SKILL;
						break;
					case GameCharaManager.AttackInputResult.Cancel:
						_inputDecide = true;
						break;
					// A guide opens only when the member's input is enabled. Full SP shows the
					// skill guide and otherwise the guard guide. Its position is -y + half the
					// screen height, divided by the anchor's Y scale; for example, y 800 with
					// height 1136 gives -232, and scale 2 gives -116.
					case GameCharaManager.AttackInputResult.OpenGuide:
						//操作ロック中は何もしない
						if( m_cockpitManager.IsCharaInputEnable( (int)m_charaManager.GetAttackInputPartyChara() ) == true ){
							//ユーザーの入力方法ごとに行動予測UIを展開
							if( m_charaManager.IsAttackInputSpMax() ){
								//タップ
								m_cockpitManager.DispGuide( GuideType.SKILL, m_charaManager.GetAttackInputPartyChara() );
							}else{
								//スライド
								m_cockpitManager.DispGuide( GuideType.GUARD, m_charaManager.GetAttackInputPartyChara() );
							}

							//スワイプ時に指をガイドから動かしても追跡する
							//-------------スワイプ開始地点を常時取得---------------------
							float _guardPosY = SystemManager.getInputManager().getTouchStartPositionRate().y;
							//通知したい位置は半分ずれる
							float _guardPvtY = -_guardPosY + SystemManager.getScreenHeight() * 0.5f;
							//局所化
							float _guardPos = _guardPvtY / m_uiAnchor.transform.localScale.y;


							m_cockpitManager.SetGuidePos( _guardPos );
						}
						break;
					}


					// Once decided, the guide either locks onto the chosen command or closes. The
					// push and the held input are then cleared so the next tap starts fresh.
					if( _inputDecide == true )
					{
						//行動予測UIが確定に移行
						if (_guideDecideType != GuideType.NONE) {
							m_cockpitManager.DecideGuide(_guideDecideType);
						}
						//ガード中断
						else{
							m_cockpitManager.CancelGuide();
						}
						//行動予測UIコマンドが決まってからうロックを解錠し入力状態を初期化
						Game.Utility.s_gameScreen.ResetPushCockpitCharaNo();
						m_charaManager.AttackInputReset();
					}
				}

				//カットイン
				if( m_cutInFlag == true ){

					//演出用ポーズ中は時間が進まない
					bool _cutInPauseFlag = true;

					if( Game.Utility.s_gameScreen.IsTutorial() == true ){
						if( Game.Utility.s_gameScreen.IsBattleFunctionBit( screenTutorial.eBattleFunction.SkillCutInPause ) == true ){
							Game.Utility.s_gameScreen.SetBattleFunctionBit( screenTutorial.eBattleFunction.SkillCutInPause , false );
							m_cockpitManager.PauseCutIn();
						}
						if( Game.Utility.s_gameScreen.IsBattleFunctionBit( screenTutorial.eBattleFunction.SkillCutInResume ) == true ){
							Game.Utility.s_gameScreen.SetBattleFunctionBit( screenTutorial.eBattleFunction.SkillCutInResume , false );
							m_cockpitManager.ResumeCutIn();
						}

						if( m_cockpitManager.IsPauseCutIn() == true ){
							_cutInPauseFlag = false;
						}

						if( Game.Utility.s_gameScreen.IsBattleFunctionBit( screenTutorial.eBattleFunction.AddTimeSkillCutIn ) == true ){
							Game.Utility.s_gameScreen.SetBattleFunctionBit( screenTutorial.eBattleFunction.AddTimeSkillCutIn , false );
							m_cutInTimer += 0.3f;
						}
					}

					if( _cutInPauseFlag == true ){
						m_cutInTimer += Time.deltaTime;
					}


					// When the cut-in animation ends, the pause count is released. A combo of 5 or
					// more plays cut effect 6 and multiplies the player side's attack wait timers
					// by 0.3.
					if( m_cockpitManager.IsPlayCutIn() == false ){
						//カットイン終了
						m_pauseManager.CutInResumeCount();
						
						//6ブロー以上ならファンエフェクト開始
						if( m_charaManager.GetSkillCombo() >= 5 ){
							m_cockpitManager.PlayCutEffect( 6 );
							m_charaManager.AllAttackWaitTimerMul( Common.GlobalWork.PartySideType.Player , 0.3f );

						}

						m_cutInFlag = false;
						m_cutInTimer = 0.0f;
					}
				}else{
					//戦闘終了チェック
					if( IsTimeUp() == true ){
						m_step = Step.TimeUpStart;
						break;
					}

					//攻撃入力終了チェック
					if( m_charaManager.IsAllWaitProc( Common.GlobalWork.PartySideType.Player ) == true ){
						StartSyncNetSetParam();
					}
				}


				//ターゲット変更
				if( m_charaManager.UpdateTarget() == true ){
					m_cockpitManager.SetTargetChara( m_charaManager.cockpitTargetChara, true, m_charaManager.isTarget );
				}

				//プレイヤー攻撃終了チェック
				if( m_charaManager.IsAttackEndAll( Common.GlobalWork.PartySideType.Player ) == true ){
					//ダメージ要求終了チェック
					if( m_charaManager.IsDamageReqAll( Common.GlobalWork.PartySideType.Enemy ,true ) == false ){
						if( m_charaManager.IsDeadMotionEnd( Common.GlobalWork.PartySideType.Enemy ) == true ){
							//アイテム取得準備
							m_waitTimer = 0.5f;
							m_damageManager.ComboDataInit();
							m_cockpitManager.MenuOut();
							m_cockpitManager.GimmickCountIn();
							m_cockpitManager.CancelGuide();
							m_step = Step.PlayerItemGetStart;
							//スキルゲージ増加
							m_charaManager.SkillGaugeAddCondition( Common.GlobalWork.PartySideType.Player );
						}
					}
				}
			}

			break;
		//プレイヤーターン終了時演出開始
		case Step.PlayerItemGetStart:
			// Counts down the 0.5 s set by the step that entered here, then resets the combo, adds
			// heart crystals, starts collection and turns sync off.
			m_waitTimer -= Time.deltaTime;
			if( m_waitTimer < 0.0f )
			{
				m_waitTimer = 0.0f;
				//スキルリセット
				m_charaManager.ResetSkillCombo();
				
				//ハートクリスタル加算
				Game.Utility.s_gameScreen.CalcHeartCrystalCollectPlayer();
				
				//収集開始
				m_gimmickManager.CollectStart();
				m_step = Step.PlayerItemGetWait;

				SetSyncNetFlag( false );
			}

			break;
		//プレイヤーターン終了時演出終了待ち
		case Step.PlayerItemGetWait:
			// In a tutorial, the WaitBattleEnd and GetDropItem bits pause the battle at the moment
			// the wave is won or the drops are collected.
			if( Game.Utility.s_gameScreen.IsTutorial() == true ){
				if( Game.Utility.s_gameScreen.IsBattleFunctionBit( screenTutorial.eBattleFunction.WaitBattleEnd ) == true &&
					m_charaManager.IsDeadAll_DeadMotionEnd( Common.GlobalWork.PartySideType.Enemy ) == true ){
					m_pauseManager.CutInPause();
					Game.Utility.s_gameScreen.SetBattleFunctionBit( screenTutorial.eBattleFunction.WaitBattleEnd , false );
					Game.Utility.s_gameScreen.AddTutorialStep();
				}
			}

			//収集終了チェック
			if( m_gimmickManager.IsCollectEnd() == true ){
				if( Game.Utility.s_gameScreen.IsTutorial() == true){
					if( Game.Utility.s_gameScreen.IsBattleFunctionBit( screenTutorial.eBattleFunction.GetDropItem ) == true ){
						m_pauseManager.CutInPause();
						Game.Utility.s_gameScreen.SetBattleFunctionBit( screenTutorial.eBattleFunction.GetDropItem , false );
						Game.Utility.s_gameScreen.AddTutorialStep();
					}					
				}

				//一旦ターゲット可の状態に戻しとく
				m_damageManager.ResetAttackTargetFlag();
				//敵全死亡チェック
				if( m_charaManager.IsDeadAll_DeadMotionEnd( Common.GlobalWork.PartySideType.Enemy ) == true ){
					//ターンエンドダメージ開始
					m_charaManager.TurnEndDamage(  Common.GlobalWork.PartySideType.Player , true );


					m_waitTimer = 0.0f;
					m_step = Step.TreasureOpen;
				}
				else{
					//ダメージリセット
					m_damageManager.ComboDataInit();
					//敵キャラ攻撃回数格納
					m_charaManager.InitAttackNumAll( Common.GlobalWork.PartySideType.Enemy );	
					//攻撃リセット
					m_cockpitManager.SetTargetChara( m_charaManager.cockpitTargetChara, false, m_charaManager.isTarget );
					//ターンエンドダメージ開始
					m_charaManager.TurnEndDamage(  Common.GlobalWork.PartySideType.Player , false );

					m_step = Step.PlayerTurnEndDamage;
				}
			}

			break;
		//プレイヤーターンエンドダメージ待ち
		case Step.PlayerTurnEndDamage:
			//エンドダメージ終了待ち
			if( m_charaManager.TurnEndDamageEnd( Common.GlobalWork.PartySideType.Player ) == true ){
				//プレイヤー全死亡チェック
				if( m_charaManager.IsDeadAll_DeadMotionEnd( Common.GlobalWork.PartySideType.Player ) == true ){
					//デバフデバフスキル発動
					m_charaManager.SkillGaugeAddCondition( Common.GlobalWork.PartySideType.Enemy );
					m_charaManager.EffectActionTargetKillAll( Common.GlobalWork.PartySideType.Enemy );

					m_step = Step.ChangeSubMemberCheck;
				}else{
					m_step = Step.PlayerTurnEndSyncNetStart;
				}
			}
			break;

		//敵ターン開始
		case Step.EnemyTurnStart:
			// Advances enemy conditions and paralysis and clears AI history before any enemy
			// attack is scheduled.
			m_charaManager.ConditionStartTurnProgress( Common.GlobalWork.PartySideType.Enemy );
			m_charaManager.ParalysisStart( Common.GlobalWork.PartySideType.Enemy );
			m_charaManager.AIHistoryDataReset();
			
			//一度にバラけない様攻撃開始タイミング調整
			int _attackOkNum = m_charaManager.GetActionOkNum( Common.GlobalWork.PartySideType.Enemy );
			// Each slot gets a random start delay between 0 and 1.2 s plus 0.1 s per enemy that
			// can act. For example, 3 able enemies give up to 1.5 s. A living enemy that has not
			// finished then queues up to 4 AI attacks, stopping when SetAiData reports no next
			// attack.
			for( int i = 0; i < Common.GlobalWork.PARTY_CHARA_MAX; ++i )
			{
				//最大攻撃開始時間計算
				m_enemyAttackWaitTimer[i] = Random.Range( 0.0f, 1.2f + ( _attackOkNum * 0.1f ) );

				if( m_charaManager.IsAttackEnd( Common.GlobalWork.PartySideType.Enemy, (Common.GlobalWork.PartyCharaID)i ) == false)
				{
					GameCharaStatus.ParamData param = m_charaManager.GetCharaParam( Common.GlobalWork.PartySideType.Enemy, (Common.GlobalWork.PartyCharaID)i );
					if( param.enable && param.dead == false )
					{
						//攻撃回数量
						param.attackData.attackNumNow = 0;
						m_charaManager.GetCharaBaseObjectLocation( Common.GlobalWork.PartySideType.Enemy, (Common.GlobalWork.PartyCharaID)i ).SetAiData();
						for( var _aiLoop = 0 ; _aiLoop < 4 ; _aiLoop ++ ){
							//攻撃開始
							m_charaManager.GetCharaBaseObjectLocation( Common.GlobalWork.PartySideType.Enemy, (Common.GlobalWork.PartyCharaID)i ).GetAiData().AttackStart( ref param.attackData.attackNumMax );
							//次の攻撃が無い場合はbreak;
							if( m_charaManager.GetCharaBaseObjectLocation( Common.GlobalWork.PartySideType.Enemy, (Common.GlobalWork.PartyCharaID)i ).SetAiData() == false ){
								break;
							}
						}
					}
				}
			}

			// Marks effects as enemy-side until the next PlayerTurnInit.
			Game.Utility.s_effectReverceFlag = true;

			m_step = Step.EnemyTurnWait;

			Game.Utility.s_gameScreen.StartTurnLog( m_turnNow, Common.GlobalWork.PartySideType.Enemy );
			break;

		case Step.EnemyTurnWait:

			//プレイヤー全死亡チェック
			if( m_charaManager.IsDeadAll_DeadMotionEnd( Common.GlobalWork.PartySideType.Player ) == true ){
				//ダメージリセット
				m_damageManager.ComboDataInit();

				//デバフデバフスキル発動
				m_charaManager.SkillGaugeAddCondition( Common.GlobalWork.PartySideType.Enemy );
				m_charaManager.EffectActionTargetKillAll( Common.GlobalWork.PartySideType.Enemy );
				
				m_step = Step.ChangeSubMemberCheck;
				break;
			}

			//戦闘終了チェック
			if( IsTimeUp() == true ){
				m_step = Step.TimeUpStart;
				break;
			}

			// Counts the enemies that are done. For the rest, a running delay counts down and the
			// attack starts when it reaches 0, if a damage request is allowed. When the delay is
			// already 0, IsAttackNext arms a fresh 0.1 to 0.3 s gap.
			int _attackEndNum = 0;
			for( int i = 0; i < Common.GlobalWork.PARTY_CHARA_MAX; ++i )
			{
				//攻撃終了
				if( m_charaManager.IsAttackEnd( Common.GlobalWork.PartySideType.Enemy, (Common.GlobalWork.PartyCharaID)i ) == true ){
					++_attackEndNum;
				}else{
					//次の攻撃が可能な場合
					if( m_charaManager.IsAttackNextEnable( Common.GlobalWork.PartySideType.Enemy, (Common.GlobalWork.PartyCharaID)i ) == true ){
						//攻撃開始までの間隔調整
						if( m_enemyAttackWaitTimer[i]> 0.0f ){
							
							m_enemyAttackWaitTimer[i] -= Time.deltaTime;

							if( m_enemyAttackWaitTimer[i] <= 0.0f ){
								m_enemyAttackWaitTimer[i] = 0.0f;

								//ダメージ要求可能状態なら攻撃開始
								if( m_damageManager.IsDamageRequestOk( Common.GlobalWork.PartySideType.Enemy, Common.GlobalWork.PartyCharaID.First + i ) == true ){
									//敵の通常攻撃
									m_charaManager.AttackStartAi( Common.GlobalWork.PartySideType.Enemy , Common.GlobalWork.PartyCharaID.First + i , 0.0f );
									Game.Utility.s_gameScreen.AddActionLog( Common.GlobalWork.PartyCharaID.First + i );
								}
							
							}
						}
						//攻撃までの間隔カウント開始
						else if( m_charaManager.IsAttackNext( Common.GlobalWork.PartySideType.Enemy, (Common.GlobalWork.PartyCharaID)i ) == true ){
							m_enemyAttackWaitTimer[i] = Random.Range( 0.1f, 0.3f );
						}
					}
				}
			}
			//全てのキャラが攻撃出来なくなり攻撃要求が無くなったら終了
			if( _attackEndNum == Common.GlobalWork.PARTY_CHARA_MAX ){
				if( m_charaManager.IsDamageReqAll( Common.GlobalWork.PartySideType.Player , true ) == false ){

					m_damageManager.ResetAttackTargetFlag();
					Game.Utility.s_gameScreen.ResetPushCockpitCharaNo();

					//ダメージリセット
					m_damageManager.ComboDataInit();

					//安置確認
					m_step = Step.ChangeSubMemberCheck;
				}
			}

			break;
		//敵ターンエンドダメージ
		case Step.EnemyTurnEndDamage:
			//エンドダメージ終了待ち
			if( m_charaManager.TurnEndDamageEnd( Common.GlobalWork.PartySideType.Enemy ) == true ){
				//敵全死亡チェック
				if( m_charaManager.IsDeadAll_DeadFlag( Common.GlobalWork.PartySideType.Enemy ) == true ){
					m_step = Step.EnemyTurnEndDamageDead;
				}else{
					//収集開始
					m_gimmickManager.CollectStart();
					m_step = Step.EnemyTurnEndDamageCollect;
				}
			}
			break;
		//敵ターンエンドダメージ
		case Step.EnemyTurnEndDamageCollect:
			//収集終了チェック
			if( m_gimmickManager.IsCollectEnd() == true ){
				// The tutorial may wait for this point to advance.
				if( Game.Utility.s_gameScreen.IsTutorial() == true && Game.Utility.s_gameScreen.IsBattleFunctionBit( screenTutorial.eBattleFunction.WaitEnemyTurnEnd ) == true ){
					Game.Utility.s_gameScreen.SetBattleFunctionBit( screenTutorial.eBattleFunction.WaitEnemyTurnEnd , false );
					Game.Utility.s_gameScreen.AddTutorialStep();
				}
				m_step = Step.EnemyTurnEndSyncNetStart;
			}
			break;
		//敵ターンエンドダメージ時敵キャラ全死亡
		case Step.EnemyTurnEndDamageDead:
			//敵キャラ死亡モーション終了チェック
			if( m_charaManager.IsDeadAll_DeadMotionEnd( Common.GlobalWork.PartySideType.Enemy ) == true ){
				//アイテム取得準備
				m_waitTimer = 0.5f;
				m_cockpitManager.CancelGuide();
				m_step = Step.PlayerItemGetStart;

				//撃破演出（プレイヤー強化スキル発動）
				m_charaManager.EffectActionTargetKillAll( Common.GlobalWork.PartySideType.Player );

			}
			break;


		case Step.CharaZoomStart:
			// Waits just over 0.1 s, then pauses the battle, hides damage effects and creates the
			// zoom component with the stored request values.
			m_waitTimer += Time.deltaTime;
			if( m_waitTimer > 0.1f ){
				m_waitTimer = 0.0f;

				m_pauseManager.CutInPause();

				m_cockpitManager.SetVisibleDamageEffect( false );
				m_processCharaZoom = gameObject.AddComponent<GameProcessCharaZoom>();
				m_processCharaZoom.SetParam( m_charaZoomRequestSide , m_charaZoomRequestId , m_charaZoomRequestZoomEndTime , m_charaZoomRequestPauseEndOffSetX , m_charaZoomRequestSkillType );
				m_step = Step.CharaZoomWait;
			}

			break;

		case Step.CharaZoomWait:
			//一時ポーズ解除チェック
			if( m_processCharaZoom.IsPauseEnd() == true ){
				m_charaZoomRequest = false;
				//ここで時間resumeしないと！
				m_pauseManager.CutInResume();
				m_step = Step.PlayerTurn;
			}
			break;

		//ズームをかけて敵が吸い込まれる演出を行う
		case Step.EnemyZoomStart:
			// Creates the blow-off zoom component with the stored camera data. The combo is reset
			// only when no enemy damage is pending, so a combo still landing on the enemy is kept.
			m_processBlowOffZoom = gameObject.AddComponent<GameProcessBlowOffZoom>();
			m_processBlowOffZoom.SetParam( m_blowOffZoomPartyId , m_blowOffZoomCameraOffset , m_blowOffZoomCameraType );
			m_step = Step.EnemyZoomWait;

			//ガードが1ヒットでブローを起動したかダメージキャッチしていなければ
			if(!m_charaManager.IsDamageReqAll( Common.GlobalWork.PartySideType.Enemy )){

				//ダメージリセット（ガード必殺でコンボが繋がってる場合はリセットしない）
				m_damageManager.ComboDataInit();
			}

			break;

		case Step.EnemyZoomWait:
			//エフェクト終了
			if( m_blowOffZoomEffectEnd == true ){
				m_blowOffZoomEffectEnd = false;
				m_processBlowOffZoom.ZoomEndEffect();
			}
			//処理終了
			if( m_blowOffZoomProcEnd == true ){
				m_blowOffZoomProcEnd = false;
				m_processBlowOffZoom.ZoomEndProc();
				m_step = Step.EnemyZoomRetWait;
			}
			break;

		case Step.EnemyZoomRetWait:
			//ズームから戻るのを待って次のステップに行く
			//発動したスキルが1ヒットのブローで、Playerの戻りより演出が終了した場合に引っかかるためm_processBlowOffZoom.IsEnd()を見る
			if( m_charaManager.IsAllWaitProc( Common.GlobalWork.PartySideType.Enemy ) == true && m_processBlowOffZoom.IsEnd() == true ){
				Destroy( m_processBlowOffZoom );
				m_processBlowOffZoom = null;
				m_step = Step.PlayerTurn;
			}

			break;

		//宝箱開く開始
		case Step.TreasureOpen:
			// Waits just over 0.5 s before the treasure collection starts.
			m_waitTimer += Time.deltaTime;
			if( m_waitTimer > 0.5f ){
				m_waitTimer = 0.0f;
				m_gimmickManager.TreasureCollectStart();
				m_step = Step.TreasureWait;
			}
			break;
		//宝箱開く終了待ち
		case Step.TreasureWait:			
			//宝収集終了待ち
			if( m_gimmickManager.IsTreasureCollectEnd() == true )
			{
				//ボス敵ならクリアストップ
				//最後の敵ならクリアストップ
				m_turnNow = 0;
				
				//特殊演出でバトル進行しました
				if( Game.Utility.s_gameScreen.GetNextBattleNum() != -1 )
				{
					m_enemyBattleNo = Game.Utility.s_gameScreen.GetNextBattleNum() - 1;
					m_waitTimer = 0.0f;
					m_step = Step.StageAdvanceStart;
				}
				//既に最後の戦闘だったらクリア
				else if( m_enemyBattleNo >= GetEnemyBattleMax() - 1 )
				{
					m_step = Step.StageClearNet;
				}
				else
				{
					//ボス登場進行バトルが指定されていたらボス戦番号に飛ばす
					if( Game.Utility.s_gameScreen.IsNextBoss() )
					{
						m_enemyBattleNo = GetEnemyBattleMax() - 1;
					}
					else
					{
						++m_enemyBattleNo;
					}
					m_waitTimer = 0.0f;
					m_step = Step.StageAdvanceStart;
				}

				//ギミック初期化
				m_charaManager.StageAdvanceInitStatus();
			}
			
			break;


		//敵交代
		case Step.StageAdvanceStart:
			m_waitTimer += Time.deltaTime;
			// After a 0.5 s delay, the target is cleared and the party and stage move right. The
			// three arguments are passed to both the stage move and the progress timer. Entering
			// the final wave raises the warning flag and switches to boss music; other waves play
			// the dash sound.
			if( m_waitTimer > 0.5f ){
				m_waitTimer = 0.0f;
				
				m_cockpitManager.SetTargetChara( Common.GlobalWork.PartyCharaID.None, false , m_charaManager.isTarget );
				m_charaManager.AdvanceMoveStartAll();
				m_stageManager.MoveStartWait( 1.0f
											, GameStageManager.Direction.Right
											, 2.0f );

				//最終戦は特殊演出
				if( m_enemyBattleNo == GetEnemyBattleMax() - 1 )
				{
					m_warningFlag = true;
					m_cockpitManager.WarningPlay();

					if( m_resourceManager.GetBossImageId() != 0 ){
						SystemManager.getSoundManager().PlayBgm( Adx2CueID.CueID.CRI_DOWNLOAD_BGM_BGM_BOSS01 );	
					}else{
						SystemManager.getSoundManager().PlayBgm( Adx2CueID.CueID.CRI_DOWNLOAD_BGM_BGM_BOSS00 );	
					}
				}else{
					SystemManager.getSoundManager().PlaySe( Adx2CueID.CueID.CRI_DOWNLOAD_013_BAT_DASH );
				}
				m_cockpitManager.SetVisibleProgressTimer( 1.0f
														, 2.0f );
				m_step = Step.StageAdvance;
			}
			break;
		//敵交代待ち
		case Step.StageAdvance:
			// The next wave's enemies load only after both the party advance and the stage scroll
			// have finished.
			if( m_charaManager.IsAdvanceMoveEndAll() == true && m_stageManager.IsMoveEnd() == true ){
				//敵リソースロード
				m_resourceManager.LoadEnemy( m_enemyBattleNo );
				
				m_step = Step.StageAdvanceLoadWait;
			}
			break;
		//敵交代待ち（ロード）
		case Step.StageAdvanceLoadWait:
			// The new enemies are created once loading ends, then the party re-enters from
			// PlayerInStart as it did at the start.
			if( m_resourceManager.IsDataLoad() == true ) break;
			//敵キャラ生成
			m_charaManager.CreateEnemy( m_enemyBattleNo );
			
			//不要なリソース破棄
			Resources.UnloadUnusedAssets();

			//プレイヤー入場
			m_step = Step.PlayerInStart;
			break;
		//ボス戦直前警告演出終了待ち
		case Step.StageAdvanceWarning:
			// The warning started in StageAdvanceStart and stopped in PlayerIn must finish before
			// the boss enters.
			if( m_cockpitManager.IsWarningEnd() == true ){
				m_step = Step.EnemyInStart;
			}
			break;


		//クリアAPI待ち
		case Step.StageClearNet:
			// Syncs the final turn through the hook, then waits for it before showing talk 2 or
			// the clear.
			TurnEndSyncNetStart();
			m_step = Step.StageClearNetWait;
			break;

		case Step.StageClearNetWait:
			//設定
			if( IsTurnEndSyncNetEnd() == false ){
				break;
			}
			SetTurnEndSyncNetData();


			if( m_cockpitManager.BattleTalkStart(2) ){
				m_step = Step.BattleTalkWait;
				m_nextStep = Step.StageClearStart;
			}else{
				//クリア処理開始
				m_step = Step.StageClearStart;
			}
			break;


		//クリア処理開始
		case Step.StageClearStart:
			//コックピットイベント
			var _mvpCharaId = m_lastTapCockpitNo;
			bool _changeMvp = false;
			if( _mvpCharaId == Common.GlobalWork.PartyCharaID.None ){
				_changeMvp = true;
			}
			else {
				var _param = m_charaManager.GetCharaParam( Common.GlobalWork.PartySideType.Player , _mvpCharaId );
				if( _param.enable == false || _param.dead == true ){
					_changeMvp = true;
				}
			}

			if( _changeMvp == true ){
				for( var _id = (int)Common.GlobalWork.PartyCharaID.First ; _id < Common.GlobalWork.PARTY_CHARA_MAX ; _id = _id + 1 ){
					if( _id == (int)_mvpCharaId )continue;
					var _param = m_charaManager.GetCharaParam( Common.GlobalWork.PartySideType.Player , ( Common.GlobalWork.PartyCharaID )_id );
					if( _param.enable == false )continue;
					if( _param.dead == true ){
						if( _mvpCharaId == Common.GlobalWork.PartyCharaID.None ){
							_mvpCharaId = ( Common.GlobalWork.PartyCharaID )_id;
						}
					}else{
						_mvpCharaId = ( Common.GlobalWork.PartyCharaID )_id;
						break;
					}
				}

			}

			// Tutorials always show Member1 as MVP.
			if( Game.Utility.s_gameScreen.IsTutorial() == true ){
				_mvpCharaId = Common.GlobalWork.PartyCharaID.Member1;
			}

			m_cockpitManager.ClearPlay( _mvpCharaId );
			// Plays the MVP voice through the chosen member's character object, which is read
			// without a null check.
			var _mvpParam = m_charaManager.GetCharaParam( Common.GlobalWork.PartySideType.Player , _mvpCharaId );
			_mvpParam.GetCharaBaseObj().PlayCharaVoice( GameCharaBase.VoiceType.Mvp );

			m_step = Step.StageClear;

			m_charaManager.AllClearFace( Common.GlobalWork.PartySideType.Player );

			if( Game.Utility.s_gameScreen.IsTutorial() == true ){
				Game.Utility.s_gameScreen.InitBattleClearTime();
			}
			break;

		//クリア処理終了待ち
		case Step.StageClear:
			// In a tutorial, the BattleClearStart bit advances the tutorial once the clear timer
			// has run out.
			if( Game.Utility.s_gameScreen.IsTutorial() == true ){
				if( Game.Utility.s_gameScreen.IsBattleFunctionBit( screenTutorial.eBattleFunction.BattleClearStart ) == true ){
					Game.Utility.s_gameScreen.AddBattleClearTime();
					if( Game.Utility.s_gameScreen.IsEndBattleClearTime() == true ){
						Game.Utility.s_gameScreen.SetBattleFunctionBit( screenTutorial.eBattleFunction.BattleClearStart , false );
						Game.Utility.s_gameScreen.AddTutorialStep();
					}
				}
			}


			if( m_cockpitManager.IsClearEnd() == true ){
				m_step = Step.End;
			}
			break;
		
		

		//GAMEOVER / CONTINUE API待ち
		case Step.StageGameOverNet:
			// Starts the sync here. StageGameOverStart then waits at least 0.5 s and for the sync
			// to end before playing the game-over animation and saving.
			TurnEndSyncNetStart();
			m_step = Step.StageGameOverStart;
			break;

		//ゲームオーバー時開始
		case Step.StageGameOverStart:
			m_waitTimer += Time.deltaTime;
			if( m_waitTimer > 0.5f )

			{
				//設定
				if( IsTurnEndSyncNetEnd() == false ){
					break;
				}
				SetTurnEndSyncNetData();

				//ボイス
				m_waitTimer = 0.0f;
				m_cockpitManager.GameOverPlay();
				m_step = Step.StageGameOver;
				Common.GlobalWork.s_gameSaveData.GameDataToSaveData( false , false );
			}
			break;

		//ゲームオーバー中にコンテニューダイアログを開くメニューが開く
		case Step.StageGameOver:
			//テンポ重視のため終了したら即ハドメニューを継続表示する（タイマー値でいけないのでアニメイベント:SpMeterClearが来たら終了）
			//メニュー選択を行わず再開くするまでこのループが継続する
			if( m_cockpitManager.IsGameOverEnd() == true  || SystemManager.getInputManager().isTrigger() > 0 ){
				m_cockpitManager.SetGameOverEnd();

				//メニュー開く
				if( Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Raid ){
					BaseScreen.sendMessage( Game.Utility.s_gameScreen.getUniqueId() , objectBattleMenu.eReceiveMessage.Open , objectBattleMenu.eCategory.RaidContinue );
					SetSyncNetFlag( true );
				}else{
					BaseScreen.sendMessage( Game.Utility.s_gameScreen.getUniqueId() , objectBattleMenu.eReceiveMessage.Open , objectBattleMenu.eCategory.Continue );
				}
				//次のステップ
				m_step = Step.StageGameOverWait;
			}
			break;

		//ゲームオーバー中にコンテニューダイアログを開くメニュー　待ち
		case Step.StageGameOverWait:

			//コンテニュー
			if( Game.Utility.s_gameScreen.GetRequestContinue() == true ){
				Game.Utility.s_gameScreen.ResetRequestContinue();
				m_step = Step.Continue;

				SetSyncNetFlag( false );
			}
			//リタイア
			else if( Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Raid ){
				StartSyncNetSetParam();
				
				//倒して終了
				if( m_charaManager.IsDeadAll_DeadMotionEnd( Common.GlobalWork.PartySideType.Enemy ) == true ){
					BaseScreen.sendMessage( Game.Utility.s_gameScreen.getUniqueId() , objectBattleMenu.eReceiveMessage.Close , objectBattleMenu.eCategory.None );		
					m_waitTimer = 0.0f;
					m_step = Step.TreasureOpen;

					SetSyncNetFlag( false );
				}
				//時間切れ終了
				else if( IsTimeUp() == true ){
					m_step = Step.TimeUpStart;
					BaseScreen.sendMessage( Game.Utility.s_gameScreen.getUniqueId() , objectBattleMenu.eReceiveMessage.Close , objectBattleMenu.eCategory.None );						
                    SetSyncNetFlag( false );
				}

			}

			break;


		case Step.Continue:
			//交代するメンバーを探す
			m_closeMemId_1 = Common.GlobalWork.PartyCharaID.None;
			m_openMemId_1 = Common.GlobalWork.PartyCharaID.None;
			m_renewCockpitId_1 = Common.GlobalWork.PartyCharaID.None;
			m_closeMemId_2 = Common.GlobalWork.PartyCharaID.None;
			m_openMemId_2 = Common.GlobalWork.PartyCharaID.None;
			m_renewCockpitId_2 = Common.GlobalWork.PartyCharaID.None;

			for( int i = 0; i < Common.GlobalWork.PARTY_CHARA_MAX; ++i )
			{
				Common.GlobalWork.PartyCharaID _id = m_charaManager.GetCharaLocation( Common.GlobalWork.PartySideType.Player, (Common.GlobalWork.PartyCharaID)i );
				if( _id == Common.GlobalWork.PartyCharaID.ActiveMax )
				{
					m_closeMemId_1 = Common.GlobalWork.PartyCharaID.ActiveMax;
					m_openMemId_1 = Common.GlobalWork.PartyCharaID.First + i;
					m_renewCockpitId_1 = Common.GlobalWork.PartyCharaID.First + i;
				}
				else if( _id == Common.GlobalWork.PartyCharaID.Sub2 )
				{
					m_closeMemId_2 = Common.GlobalWork.PartyCharaID.Sub2;
					m_openMemId_2 = Common.GlobalWork.PartyCharaID.First + i;
					m_renewCockpitId_2 = Common.GlobalWork.PartyCharaID.First + i;
				}
			}
			
			m_step = Step.ContinueLoad;
			break;
		
		//コンテニュー復活処理開始
		case Step.ContinueLoad:
			// Loads only the swaps that were recorded. None means that swap slot is unused.
			if( m_closeMemId_1 != Common.GlobalWork.PartyCharaID.None )
			{
				m_resourceManager.LoadPlayerChange( m_closeMemId_1, m_openMemId_1 );
			}
			if( m_closeMemId_2 != Common.GlobalWork.PartyCharaID.None )
			{
				m_resourceManager.LoadPlayerChange( m_closeMemId_2, m_openMemId_2 );
			}
			m_step = Step.ContinueLoadWait;
			break;
		
		case Step.ContinueLoadWait:
			
			// After loading, the recorded swaps are applied and the raid boost is recalculated.
			// Every id from 0 to PARTY_CHARA_MAX + 1 then has its dead flag cleared. Each enabled
			// one gets full HP and SP, a reset of its actions, and a revival animation with a
			// random delay of up to 0.75 s.
			if( m_resourceManager.IsDataLoad() == true ) break;
			
			//交代キャラがいる場合
			if( m_closeMemId_1 != Common.GlobalWork.PartyCharaID.None )
			{
				m_charaManager.ChangePlayer( m_closeMemId_1, m_openMemId_1 );
				m_cockpitManager.SwapCharacter( m_renewCockpitId_1 );
			}
			if( m_closeMemId_2 != Common.GlobalWork.PartyCharaID.None )
			{
				m_charaManager.ChangePlayer( m_closeMemId_2, m_openMemId_2 );
 				m_cockpitManager.SwapCharacter( m_renewCockpitId_2 );
			}

			//継続ブースト計算
			Game.Utility.s_gameScreen.ContinueRaidBoostRate();

			//復帰演出開始
			for( int id = 0; id < Common.GlobalWork.PARTY_CHARA_MAX + 2; ++id)
			{
				var _param = m_charaManager.GetCharaParam( Common.GlobalWork.PartySideType.Player , ( Common.GlobalWork.PartyCharaID )id );
				_param.dead = false;
				if( _param.enable == false )continue;
				_param.AddHp( _param.GetHpMax() );
				_param.AddSp( _param.GetSpMax() );

				_param.ActReset();
				_param.GetCharaBaseObj().RevivalStartForcing( Random.Range(0.0f,0.75f) );
			}


			m_step = Step.ContinueRevival;
			break;

		//復活演出待ち
		case Step.ContinueRevival:
			// The continue count is incremented and saved only after the cockpit swap has
			// finished, so the request below carries the new number.
			if( m_cockpitManager.IsSwapCharacter() == false ){
				++ m_continueNum;
				Common.GlobalWork.s_gameSaveData.GameDataToSaveData( true , false );

				m_waitTimer = 0.0f;
				m_step = Step.ContinueRevivalNet;
			}
			break;


		case Step.ContinueRevivalNet:
			// Waits just over 0.5 s, then sends the recover or continue request for the current
			// count.
			m_waitTimer += Time.deltaTime;
			if( m_waitTimer > 0.5f ){
				m_waitTimer = 0.0f;
				if( Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Raid ){
					m_netRecoverRaidBattle = new INetReqRaids_continueBattle( m_continueNum, Utility.getNowUnixTimeStamp() );
				}else{
					m_netRecoverBattle = new INetReqShops_recoverBattle( m_continueNum, Utility.getNowUnixTimeStamp() );
				}
				GameManager.getScreenResident().getIndicator().setDisp(true);
				m_step = Step.ContinueRevivalNetWait;
			}
			break;

		case Step.ContinueRevivalNetWait:

			bool _continueBoostNetError = false;
			int _continueDiaCount = 0;
			// Error or cancel returns to the title. Success updates the diamond count, applies the
			// enemy's end-of-turn damage and saves, so the battle resumes where it was
			// interrupted.
			if( Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Raid ){
				if( m_netRecoverRaidBattle.isEnd() == false )break;
				if( m_netRecoverRaidBattle.isError() == true || m_netRecoverRaidBattle.isCanceled()){
					_continueBoostNetError = true;
				}else{
					_continueDiaCount = m_netRecoverRaidBattle._data.stone_total;
				}
			}else{
				if( m_netRecoverBattle.isEnd() == false )break;
				if( m_netRecoverBattle.isError() == true || m_netRecoverBattle.isCanceled()){
					_continueBoostNetError = true;
				}else{
					_continueDiaCount = m_netRecoverBattle._data.stone;
				}
			}
			GameManager.getScreenResident().getIndicator().setDisp(false);
			if( _continueBoostNetError == true ){
				DebugLog.CrittercismLeaveBreadcrumb( GetType().Name + " setReturnTitle --- ContinueRevivalNetWait" );	
				GameManager.setReturnTitle( true );
				m_step = Step.NetErrorWait;
			}else{
				GameManager.SetDiaCount( _continueDiaCount );
				//回復が終わったらプレイヤーターン終了DOTにもっていく
				m_charaManager.TurnEndDamage( Common.GlobalWork.PartySideType.Enemy , false );
				Common.GlobalWork.s_gameSaveData.GameDataToSaveData( false , false );

				m_step = Step.EnemyTurnEndDamage;
				;
			}
			break;


		//交代キャラの確認
		case Step.ChangeSubMemberCheck:
			// Waits for the player death motions. It then collects the first two dead enabled
			// slots and notes whether anyone is still alive.
			if( m_charaManager.IsDeadMotionEnd( Common.GlobalWork.PartySideType.Player ) == true )
			{
				m_closeMemId_1 = Common.GlobalWork.PartyCharaID.None;
				m_openMemId_1 = Common.GlobalWork.PartyCharaID.None;
				m_renewCockpitId_1 = Common.GlobalWork.PartyCharaID.None;
				m_closeMemId_2 = Common.GlobalWork.PartyCharaID.None;
				m_openMemId_2 = Common.GlobalWork.PartyCharaID.None;
				m_renewCockpitId_2 = Common.GlobalWork.PartyCharaID.None;

				//交代時に入れ替わる対象のスロット番号
				GameCharaStatus.ParamData _charaParam;
				Common.GlobalWork.PartyCharaID _changeCharaId = Common.GlobalWork.PartyCharaID.None;
				Common.GlobalWork.PartyCharaID _changeCharaId2 = Common.GlobalWork.PartyCharaID.None;

				//全死亡判定
				bool _allDead = true;

				//交代するメンバーを探す
				for( int i = 0; i < Common.GlobalWork.PARTY_CHARA_MAX; ++i )
				{
					_charaParam = m_charaManager.GetCharaParam( Common.GlobalWork.PartySideType.Player , ( Common.GlobalWork.PartyCharaID )i );
					if( _charaParam.enable == false )continue;
					if( _charaParam.dead == true )
					{
						if( _changeCharaId == Common.GlobalWork.PartyCharaID.None )
						{
							_changeCharaId = (Common.GlobalWork.PartyCharaID)i;
						}
						else if( _changeCharaId2 == Common.GlobalWork.PartyCharaID.None )
						{
							_changeCharaId2 = (Common.GlobalWork.PartyCharaID)i;
						}
					}
					else
					{
						_allDead = false;
					}
				}

				// In Raid no substitution happens. A fully dead party goes to game over, and
				// otherwise the check falls through to the enemy's end-of-turn damage.
				if( Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Raid ){
					//ユニット交代しない
					_changeCharaId = Common.GlobalWork.PartyCharaID.None;
					_changeCharaId2 = Common.GlobalWork.PartyCharaID.None;
					//誰か死んでますか?
					if( _allDead == true){
						m_waitTimer = 0.0f;
						m_step = Step.StageGameOverNet;
						break;
					}
				}

				//交代要員すらいない場合はゲームオーバー
				if( _changeCharaId == Common.GlobalWork.PartyCharaID.None && _changeCharaId2 == Common.GlobalWork.PartyCharaID.None )
				{
					//プレイヤーターン終了DOTにもっていく
					m_charaManager.TurnEndDamage( Common.GlobalWork.PartySideType.Enemy , false );
					m_step = Step.EnemyTurnEndDamage;
					;
				}else{
					//抜けるメンバーが確定
					//スペシャル組み合わせスキルブースト中絶対抜けないサブに切り替えないように
					_charaParam = m_charaManager.GetCharaParam( Common.GlobalWork.PartySideType.Player , Common.GlobalWork.PartyCharaID.ActiveMax );
					if( _charaParam.enable == false && _charaParam.dead == false )
					{
						if( Game.Utility.s_gameScreen.GetResponcePartyUnitSub1( Common.GlobalWork.PartySideType.Player ) != null && _changeCharaId != Common.GlobalWork.PartyCharaID.None )
						{
							m_closeMemId_1 = m_charaManager.GetCharaLocation( Common.GlobalWork.PartySideType.Player , _changeCharaId );
							m_openMemId_1 = Common.GlobalWork.PartyCharaID.ActiveMax;
							m_renewCockpitId_1 = _changeCharaId;

							//使用済
							_changeCharaId = Common.GlobalWork.PartyCharaID.None;
						}
					}
					// The Sub2 reserve, under the same disabled-and-not-dead rule, takes the first
					// dead slot still unused, or else the second. For example, with slots 1 and 3
					// dead and both subs available, ActiveMax replaces slot 1 and Sub2 replaces
					// slot 3.
					_charaParam = m_charaManager.GetCharaParam( Common.GlobalWork.PartySideType.Player , Common.GlobalWork.PartyCharaID.Sub2 );
					if( _charaParam.enable == false && _charaParam.dead == false )
					{
						if( Game.Utility.s_gameScreen.GetResponcePartyUnitSub2( Common.GlobalWork.PartySideType.Player ) != null )
						{
							if( _changeCharaId != Common.GlobalWork.PartyCharaID.None )
							{
								m_closeMemId_2 = m_charaManager.GetCharaLocation( Common.GlobalWork.PartySideType.Player , _changeCharaId );
								m_openMemId_2 = Common.GlobalWork.PartyCharaID.Sub2;
								m_renewCockpitId_2 = _changeCharaId;
							}else if( _changeCharaId2 != Common.GlobalWork.PartyCharaID.None ){
								m_closeMemId_2 = m_charaManager.GetCharaLocation( Common.GlobalWork.PartySideType.Player , _changeCharaId2 );
								m_openMemId_2 = Common.GlobalWork.PartyCharaID.Sub2;
								m_renewCockpitId_2 = _changeCharaId2;
							}
						}
					}
					//交代
					if( m_closeMemId_1 == Common.GlobalWork.PartyCharaID.None && m_closeMemId_2 == Common.GlobalWork.PartyCharaID.None )
					{
						if(_allDead){
							m_waitTimer = 0.0f;
							m_step = Step.StageGameOverNet;
						}else{
							//交代するキャラがいない
							m_charaManager.TurnEndDamage( Common.GlobalWork.PartySideType.Enemy , false );
							m_step = Step.EnemyTurnEndDamage;	
						}
					}
					else
					{
						//パーティメンバーロード開始
						if( m_closeMemId_1 != Common.GlobalWork.PartyCharaID.None )
						{
							m_resourceManager.LoadPlayerChange( m_closeMemId_1, m_openMemId_1 );
						}
						if( m_closeMemId_2 != Common.GlobalWork.PartyCharaID.None )
						{
							m_resourceManager.LoadPlayerChange( m_closeMemId_2, m_openMemId_2 );
						}
						
						m_step = Step.ChangeSubMemberLoad;
					}
				}
			}
			break;
		//交代キャラロード完了待ち
		case Step.ChangeSubMemberLoad:
			// Each swap is applied once loading ends. The incoming member gets full SP and is
			// marked as finished attacking, and the member-change count in the record data is
			// incremented when that data exists.
			if( m_resourceManager.IsDataLoad() == true ) break;
			
			//キャラ交代準備開始
			if( m_closeMemId_1 != Common.GlobalWork.PartyCharaID.None )
			{
				m_charaManager.ChangePlayer( m_closeMemId_1, m_openMemId_1 );
				m_cockpitManager.SwapCharacter( m_renewCockpitId_1 );

				//交代時にSPMAXにする
				GameCharaStatus.ParamData _paramData = m_charaManager.GetCharaParam( Common.GlobalWork.PartySideType.Player , m_renewCockpitId_1 );
				_paramData.AddSp( _paramData.GetSpMax() );
				_paramData.attackData.attackEnd = true;
                GameScreen.RecordDataSaveBase dataSaveBase = Game.Utility.s_gameScreen.GetRecordDataSaveBaseData();
                if( dataSaveBase != null )
                {
                    dataSaveBase.member_change_count++;
                }
			}
			if( m_closeMemId_2 != Common.GlobalWork.PartyCharaID.None )
			{
				m_charaManager.ChangePlayer( m_closeMemId_2, m_openMemId_2 );
 				m_cockpitManager.SwapCharacter( m_renewCockpitId_2 );

				//交代時にSPMAXにする
				GameCharaStatus.ParamData _paramData = m_charaManager.GetCharaParam( Common.GlobalWork.PartySideType.Player , m_renewCockpitId_2 );
				_paramData.AddSp( _paramData.GetSpMax() );
				_paramData.attackData.attackEnd = true;
                GameScreen.RecordDataSaveBase dataSaveBase = Game.Utility.s_gameScreen.GetRecordDataSaveBaseData();
                if( dataSaveBase != null )
                {
                    dataSaveBase.member_change_count++;
                }
            }
			
			//入場開始
 			if( m_openMemId_1 != Common.GlobalWork.PartyCharaID.None)	m_charaManager.GetCharaBaseObjectOrigin( Common.GlobalWork.PartySideType.Player, m_openMemId_1 ).MoveInStart( true );
			if( m_openMemId_2 != Common.GlobalWork.PartyCharaID.None)	m_charaManager.GetCharaBaseObjectOrigin( Common.GlobalWork.PartySideType.Player, m_openMemId_2 ).MoveInStart( true );
			
			m_step = Step.ChangeSubMember;
			break;

		//交代要員の入場演出待ち
		case Step.ChangeSubMember:
			
			// Both newcomers must finish entering and the cockpit swap must end before the
			// substitution cut-in plays. The cut-in shows the first swap's slot, or the second's
			// if only Sub2 was used.
			bool _moveInEnd = true;
			if( m_openMemId_1 != Common.GlobalWork.PartyCharaID.None && m_charaManager.GetCharaBaseObjectOrigin( Common.GlobalWork.PartySideType.Player, m_openMemId_1 ).IsMoveInEnd() == false)	_moveInEnd = false;
			if( m_openMemId_2 != Common.GlobalWork.PartyCharaID.None && m_charaManager.GetCharaBaseObjectOrigin( Common.GlobalWork.PartySideType.Player, m_openMemId_2 ).IsMoveInEnd() == false)	_moveInEnd = false;
			
			if( m_cockpitManager.IsSwapCharacter() == true ) _moveInEnd = false;
			
			if( _moveInEnd == true )
			{
				//交代演出開始
				m_cockpitManager.SubCharacterCutin( m_renewCockpitId_1 == Common.GlobalWork.PartyCharaID.None ? m_renewCockpitId_2 : m_renewCockpitId_1 );
				
				m_step = Step.ChangeSubMemberCutIn;
			}
			
			break;

		//交代演出終了待ち
		case Step.ChangeSubMemberCutIn:
			// After the cut-in, the battle continues with the enemy's end-of-turn damage, as in
			// the other substitution paths.
			if( m_cockpitManager.IsSubCharacterCutinEnd() == true )
			{
				//プレイヤーターン終了DOTにもっていく
				m_charaManager.TurnEndDamage( Common.GlobalWork.PartySideType.Enemy , false );
				m_step = Step.EnemyTurnEndDamage;
				;
			}
			break;

		//プレイヤーターンエンド時のWaitSync_Net
		case Step.PlayerTurnEndSyncNetStart:
			// After the turn sync, if the enemies all died in the meantime, the item phase is
			// entered without the 0.5 s delay. Otherwise the game is saved with the second
			// argument true before the enemy turn.
			TurnEndSyncNetStart();
			m_step = Step.PlayerTurnEndSyncNetWait;
			break;

		case Step.PlayerTurnEndSyncNetWait:
			//設定
			if( IsTurnEndSyncNetEnd() == false ){
				break;
			}
			SetTurnEndSyncNetData();


			//敵キャラ全死亡チェック
			if( m_charaManager.IsDeadProcAll( Common.GlobalWork.PartySideType.Enemy ) == true )
			{
				//アイテム取得準備
				m_step = Step.PlayerItemGetWait;
			}
			else
			{
				Common.GlobalWork.s_gameSaveData.GameDataToSaveData( false , true );
				m_step = Step.EnemyTurnStart;
			}

			break;

		case Step.EnemyTurnEndSyncNetStart:
			// After the enemy turn is synced, a new player turn starts.
			TurnEndSyncNetStart();
			m_step = Step.EnemyTurnEndSyncNetWait;
			break;

		case Step.EnemyTurnEndSyncNetWait:
			//設定
			if( IsTurnEndSyncNetEnd() == false ){
				break;
			}
			SetTurnEndSyncNetData();

			
			m_step = Step.PlayerTurnStart;
			break;

		case Step.TimeUpStart:
			// The time-up animation waits until both sides are idle.
			if( m_charaManager.IsAllWaitProc( Common.GlobalWork.PartySideType.Player ) == true && 
				m_charaManager.IsAllWaitProc( Common.GlobalWork.PartySideType.Enemy ) == true ){

				m_cockpitManager.TimeUpPlay();
				m_step = Step.TimeUpWait;
			}
			break;
		case Step.TimeUpWait:
			// After the animation, the screen is told the battle ended by time-up, and the machine
			// stops.
			if( m_cockpitManager.IsTimeUpEnd() == true ){
				//終了
				Game.Utility.s_gameScreen.RequestGameOverDead();
				m_step = Step.End;
			}
			break;
		case Step.BattleTalkWait:
				// Returns to the step stored with the talk request once the talk ends.
				if( m_cockpitManager.IsBattleTalkEnd() == true ){
					m_step = m_nextStep;
				}
			;break;
		//終了
		case Step.End:
			break;

		}
	}

	//-----------------------------------------
	// 行動のリセットが可能か？
	//-----------------------------------------
	protected bool IsActResetOK()
	{
		// Actions can be reset only during the interactive PlayerTurn step.
		if( m_step == Step.PlayerTurn )
		{
			return true;
		}
		return false;
	}
	
	//-----------------------------------------
	// プロセス終了取得
	//-----------------------------------------
	public override bool IsEnd()
	{
		return ( m_step == Step.End ? true : false );
	}
	
	//-----------------------------------------
	// 戦闘番号設定
	//-----------------------------------------
	public override void SetEnemyBattleNo( int battleNo )
	{
		// Sets the zero-based wave index that Load and Init use. To take effect for the first wave
		// it must be set before the Load step runs.
		m_enemyBattleNo = battleNo;
	}
	
	//-----------------------------------------
	// 戦闘番号取得
	//-----------------------------------------
	public override int GetEnemyBattleNo()
	{
		return m_enemyBattleNo;
	}
	
	//-----------------------------------------
	// 敵の戦闘最大数取得
	//-----------------------------------------
	public override int GetEnemyBattleMax()
	{
		// Delegates to the game screen. Every "final wave" comparison in Update is made against
		// this value minus 1.
		return Game.Utility.s_gameScreen.GetEnemyBattleMax();
	}

	//-----------------------------------------
	// ターン数設定
	//-----------------------------------------
	public override void SetTurnNow( int turn )
	{
		m_turnNow = turn;
	}
	
	//-----------------------------------------
	// ターン数取得
	//-----------------------------------------
	public override int GetTurnNow()
	{
		return m_turnNow;
	}

	//-----------------------------------------
	// キャラズーム要求
	//-----------------------------------------
	public override void CharaZoomRequest( Common.GlobalWork.PartySideType partySide , Common.GlobalWork.PartyCharaID partyId , float zoomEndTime , float pauseEndOffSetX , Game.Utility.SkillNum5Type skillType )
	{
		// Only records the request. PlayerTurn starts the zoom on a later frame, and later calls
		// overwrite earlier values until then.
		m_charaZoomRequest = true;
		m_charaZoomRequestSide = partySide;
		m_charaZoomRequestId = partyId;
		m_charaZoomRequestZoomEndTime = zoomEndTime;
		m_charaZoomRequestPauseEndOffSetX = pauseEndOffSetX;
		m_charaZoomRequestSkillType = skillType;
	}
	
	//-----------------------------------------
	// キャラズームチェック
	//-----------------------------------------
	public override bool IsCharaZoom()
	{
		// True from the request until CharaZoomWait sees the zoom's pause end.
		return m_charaZoomRequest;
	}

	//-----------------------------------------
	// キャラズーム時の攻撃演出の開始
	//-----------------------------------------
	public override void CharaZoomAttackMotionStart()
	{
		// Uses Unity's object test, so a destroyed or absent zoom component is skipped.
		if( m_processCharaZoom )
		{
			m_processCharaZoom.AttackMotionStart();
		}
	}
	
	//-----------------------------------------
	// キャラズームのスキルによる敵の吹っ飛び演出開始
	//-----------------------------------------
	public override void CharaZoomEnemyBlowOffStart( Common.GlobalWork.PartyCharaID partyId, GameProcessBlowOffZoom.ZoomType zoomType  )
	{
		//複数回来た場合無視する
		if( m_blowOffZoomRequest )
		{
			return;
		}
	
		m_blowOffZoomRequest = true;
		m_blowOffZoomPartyId = partyId;

		// Horizontal and unknown types offset the camera sideways from the enemy model joint. For
		// example, a joint x of 60 gives an offset x of -240. Both vertical types use fixed
		// offsets from above.
		Vector3 _characterPos = m_charaManager.GetCharaBaseObjectLocation( Common.GlobalWork.PartySideType.Enemy , partyId ).GetJointPos( Common.GlobalWork.JointType.Model );
		switch( zoomType )
		{
		case GameProcessBlowOffZoom.ZoomType.Horizontal:
		default:
			m_blowOffZoomCameraOffset = new Vector3( -180.0f - _characterPos.x, 0, 0);		//横から通常ズーム
			break;
		case GameProcessBlowOffZoom.ZoomType.Vertical:
			m_blowOffZoomCameraOffset = new Vector3(-40.0f, -250, 0);//上から
			break;
		case GameProcessBlowOffZoom.ZoomType.Vertical_Type100:
				m_blowOffZoomCameraOffset = new Vector3(-40.0f, -30, 0);//上から
				break;
		}

		m_blowOffZoomCameraType = zoomType;
	}
	
	//-----------------------------------------
	// キャラズームのスキルによる敵の吹っ飛び演出：エフェクト終了（演出開始）
	//-----------------------------------------
	public override void CharaZoomEnemyBlowOffEffectEnd()
	{
		// Consumed once by EnemyZoomWait, which forwards it to the zoom component.
		m_blowOffZoomEffectEnd = true;
	}
	
	//-----------------------------------------
	// キャラズームのスキルによる敵の吹っ飛び演出：ダメージ受けだった演出（演出終了）
	//-----------------------------------------
	public override void CharaZoomEnemyBlowOffProcEnd()
	{
		// Consumed once by EnemyZoomWait, which ends the zoom process and moves to the return
		// wait.
		m_blowOffZoomProcEnd = true;
	}
	
	//-----------------------------------------
	// キャラズームのスキルによる敵の吹っ飛び演出：終了チェック
	//-----------------------------------------
	public override bool IsCharaZoomEnemyBlowOff()
	{
		// True while either zoom component exists, from creation until it is destroyed in
		// PlayerTurn or EnemyZoomRetWait.
		if( m_processCharaZoom != null )
		{
			return true;
		}
		if( m_processBlowOffZoom != null )
		{
			return true;
		}
		return false;
	}

	//----------------------------------------
	// バトルオートフラグを設定
	//----------------------------------------
	public override void SetBattleAutoFlag( bool flag )
	{
		// A sound plays only when the flag actually changes: decision on enabling, cancel on
		// disabling.
		if( !m_battleAutoFlag && flag )
		{
			GameManager.playSe( GameManager.eSeType.SeType_DecisionM );
		}
		else if( m_battleAutoFlag && !flag )
		{
			GameManager.playSe( GameManager.eSeType.SeType_Cancel );
		}

		m_battleAutoFlag = flag;

		// Restarts the auto timer. Enabling rolls a first wait of 0.1 to 0.5 s and a 0.25 s tap
		// grace, while disabling zeroes the wait.
		m_battleAutoTimer = 0.0f;
		if( flag )
		{
			m_battleAutoWait = Random.Range( 0.1f, 0.5f );
		}
		else
		{
			m_battleAutoWait = 0.0f;
		}

		if( flag )
		{
			m_battleAutoCancelWait = 0.25f;
		}

		// Mirrors the new flag to the cockpit, so m_cockpitManager must already be set.
		m_cockpitManager.SetAutoFlag( flag );
	}

	//----------------------------------------
	// バトルオートか
	//----------------------------------------
	public override bool IsBattleAuto()
	{
		return m_battleAutoFlag;
	}

	//----------------------------------------
	// コンテニュー回数を設定
	//----------------------------------------
	public override void SetContinueNum( int num )
	{
		// Sets the count that the next recover request sends and that ContinueRevival increments.
		m_continueNum = num;
	}
	
	//----------------------------------------
	// コンテニュー回数を取得
	//----------------------------------------
	public override int GetContinueNum()
	{
		return m_continueNum;
	}

	//----------------------------------------
	// 特殊演出を開始する（コミュSkill5分岐先）
	//----------------------------------------
	public override void PerformanceSkillNum5( Game.Utility.SkillNum5Type type )
	{
		// Adds the effect component for the given type to this object unless one of that type is
		// already attached, so repeated calls do not stack. Unlisted types do nothing.
		switch( type )
		{
		case Game.Utility.SkillNum5Type.Type100:
			if( gameObject.GetComponent<GameProcessSkill5Type100>() == null )
			{
				gameObject.AddComponent<GameProcessSkill5Type100>();
			}
			break;

		case Game.Utility.SkillNum5Type.Type101:
			if( gameObject.GetComponent<GameProcessSkill5Type101>() == null )
			{
				gameObject.AddComponent<GameProcessSkill5Type101>();
			}
			break;

		case Game.Utility.SkillNum5Type.Type102:
			if( gameObject.GetComponent<GameProcessSkill5Type102>() == null )
			{
				gameObject.AddComponent<GameProcessSkill5Type102>();
			}
			break;

		case Game.Utility.SkillNum5Type.Type103:
			if( gameObject.GetComponent<GameProcessSkill5Type103>() == null )
			{
				gameObject.AddComponent<GameProcessSkill5Type103>();
			}
			break;

		case Game.Utility.SkillNum5Type.Type104:
			if( gameObject.GetComponent<GameProcessSkill5Type104>() == null )
			{
				gameObject.AddComponent<GameProcessSkill5Type104>();
			}
			break;

		case Game.Utility.SkillNum5Type.Type105:
			if( gameObject.GetComponent<GameProcessSkill5Type105>() == null )
			{
				gameObject.AddComponent<GameProcessSkill5Type105>();
			}
			break;

		case Game.Utility.SkillNum5Type.Type106:
			if( gameObject.GetComponent<GameProcessSkill5Type106>() == null )
			{
				gameObject.AddComponent<GameProcessSkill5Type106>();
			}
			break;

		case Game.Utility.SkillNum5Type.Type107:
			if( gameObject.GetComponent<GameProcessSkill5Type107>() == null )
			{
				gameObject.AddComponent<GameProcessSkill5Type107>();
			}
			break;

		case Game.Utility.SkillNum5Type.Type108:
			if( gameObject.GetComponent<GameProcessSkill5Type108>() == null )
			{
				gameObject.AddComponent<GameProcessSkill5Type108>();
			}
			break;

		case Game.Utility.SkillNum5Type.Type109:
			if( gameObject.GetComponent<GameProcessSkill5Type109>() == null )
			{
				gameObject.AddComponent<GameProcessSkill5Type109>();
			}
			break;

		case Game.Utility.SkillNum5Type.Type110:
			if( gameObject.GetComponent<GameProcessSkill5Type110>() == null )
			{
				gameObject.AddComponent<GameProcessSkill5Type110>();
			}
			break;

		case Game.Utility.SkillNum5Type.Type111:
			if( gameObject.GetComponent<GameProcessSkill5Type111>() == null )
			{
				gameObject.AddComponent<GameProcessSkill5Type111>();
			}
			break;

		case Game.Utility.SkillNum5Type.Type112:
			if( gameObject.GetComponent<GameProcessSkill5Type112>() == null )
			{
				gameObject.AddComponent<GameProcessSkill5Type112>();
			}
			break;

		case Game.Utility.SkillNum5Type.Type113:
			if( gameObject.GetComponent<GameProcessSkill5Type113>() == null )
			{
				gameObject.AddComponent<GameProcessSkill5Type113>();
			}
			break;

		case Game.Utility.SkillNum5Type.Type114:
			if( gameObject.GetComponent<GameProcessSkill5Type114>() == null )
			{
				gameObject.AddComponent<GameProcessSkill5Type114>();
			}
			break;

		case Game.Utility.SkillNum5Type.Type115:
			if( gameObject.GetComponent<GameProcessSkill5Type115>() == null )
			{
				gameObject.AddComponent<GameProcessSkill5Type115>();
			}
			break;

		case Game.Utility.SkillNum5Type.Type116:
			if( gameObject.GetComponent<GameProcessSkill5Type116>() == null )
			{
				gameObject.AddComponent<GameProcessSkill5Type116>();
			}
			break;

		case Game.Utility.SkillNum5Type.Type117:
			if( gameObject.GetComponent<GameProcessSkill5Type117>() == null )
			{
				gameObject.AddComponent<GameProcessSkill5Type117>();
			}
			break;

		case Game.Utility.SkillNum5Type.Type118:
			if( gameObject.GetComponent<GameProcessSkill5Type118>() == null )
			{
				gameObject.AddComponent<GameProcessSkill5Type118>();
			}
			break;

		case Game.Utility.SkillNum5Type.Type119:
			if( gameObject.GetComponent<GameProcessSkill5Type119>() == null )
			{
				gameObject.AddComponent<GameProcessSkill5Type119>();
			}
			break;

		case Game.Utility.SkillNum5Type.Type120:
			if( gameObject.GetComponent<GameProcessSkill5Type120>() == null )
			{
				gameObject.AddComponent<GameProcessSkill5Type120>();
			}
			break;

			//スナイピング
		case Game.Utility.SkillNum5Type.Type121:
			if( gameObject.GetComponent<GameProcessSkill5Type121>() == null )
			{
				gameObject.AddComponent<GameProcessSkill5Type121>();
			}
			break;

			//オーバーロード
		case Game.Utility.SkillNum5Type.Type122:
			if( gameObject.GetComponent<GameProcessSkill5Type122>() == null )
			{
				gameObject.AddComponent<GameProcessSkill5Type122>();
			}
			break;

			//コンボスキルSkill5
		case Game.Utility.SkillNum5Type.Type123:
			if( gameObject.GetComponent<GameProcessSkill5Type123>() == null )
			{
				gameObject.AddComponent<GameProcessSkill5Type123>();
			}
			break;

		default:
			break;
		}
	}

	//スペシャルコンボ判定時の組み合わせ演出を開始する
	public override void PerformanceComboSkill( Common.GlobalWork.CombinationSkill combinationSkill, Common.GlobalWork.PartySideType partySide, Common.GlobalWork.PartyCharaID leftPartyCharaId )
	{
		// A new combination component is added and initialised on every call, with no check for an
		// existing one.
		GameProcessCombiSkill _scriptCombiSkill = gameObject.AddComponent<GameProcessCombiSkill>();
		_scriptCombiSkill.Init( combinationSkill, partySide, leftPartyCharaId );
	}

	/// オーバーライド対応メソッド-------------------------
	
	protected virtual void StartInitNetRoom(){
	}
	/// <summary>
	/// Hook to report whether room setup has finished. The base version always reports it as
	/// finished.
	/// </summary>
	protected virtual bool IsInitNetRoomEnd(){
		return true;
	}
	/// <summary>
	/// Hook to apply the room result. Returning false keeps InitNet retrying each frame.
	/// </summary>
	protected virtual bool SetInitNetRoom(){
		return true;
	}
	protected virtual void InitNetRoomDead(){
	}
	/// <summary>
	/// Hook told when input-time sync starts (true) or stops (false), around the player turn and
	/// the raid continue menu.
	/// </summary>
	protected virtual void SetSyncNetFlag( bool start ){
	}
	protected virtual void StartSyncNetSetParam(){
	}
	protected virtual void TurnEndSyncNetStart(){
	}
	/// <summary>
	/// Hook for the turn-end sync. Returning true lets the waiting step apply SetTurnEndSyncNetData
	/// and move on.
	/// </summary>
	protected virtual bool IsTurnEndSyncNetEnd(){
		return true;
	}
	protected virtual void ResetConditionHistory(){
	}
	protected virtual void SetTurnEndSyncNetData(){
	}
	/// <summary>
	/// Hook for the battle time limit. The base version never times out, so the TimeUp steps are
	/// reached only in overrides.
	/// </summary>
	protected virtual bool IsTimeUp(){
		return false;
	}
}
