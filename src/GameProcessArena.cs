/*
 * Runs one arena battle as a per-frame state machine: Update switches on m_step, starts work on
 * the shared managers (resources, characters, gimmicks, cockpit, damage, stage, pause) and moves
 * on only once they report completion. After loading, the fade-in and the entry animations, player
 * and enemy turns alternate. Each turn resets per-side state, seeds AI delays through InitAi, lets
 * AttackProc trigger attacks until the side is done, then applies turn-end damage and gimmick
 * collection. The outcome is written to the static Game.Utility.s_gameScreen and sent with a
 * result request, and a win or lose movie follows. Callers poll IsEnd, and SetBattleSpeedUpFlag
 * switches Time.timeScale between 1.0 and 1.5, with the choice kept in PlayerPrefs.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameProcessArena : GameProcessBase
{
	/// <summary>
	/// Current state of the battle; Update runs exactly one case per frame, and most cases reassign
	/// this only once a manager reports that its work is complete.
	/// </summary>
	private Step									m_step;									//! 処理ステップ

	/// <summary>
	/// Set after the first successful consume request, so the ticket is spent only at the first
	/// PlayerTurnStart and later turns go straight to PlayerTurn.
	/// </summary>
	private bool									m_useTicketFlag;						//! チケット使用消費フラグ
	/// <summary>
	/// Consume request created at the first player turn and polled in UseTicketWait; it stays null
	/// until then.
	/// </summary>
	private INetReqBattles_usePower					m_useTicketNet;							//! チケットのネットワークRef.

	/// <summary>
	/// Filled once in Start from the game screen; Update relies on all of them, and Unity calls
	/// Start before the first Update.
	/// </summary>
	private GameCharaManager						m_charaManager;							//! キャラクターManager参照用
	private GameGimmickManager						m_gimmickManager;						//! ギミックManager参照用
	private GameArenaCockpitManager					m_cockpitManager;						//! コックピットManager参照用
	private GameDamageManager						m_damageManager;						//! ダメージManager参照用
	private GameStageManager						m_stageManager;							//! ステージManager参照用
	private GameResourceManager						m_resourceManager;						//! リソースManager参照用
	private GamePauseManager						m_pauseManager;							//! ポーズManager参照用

	/// <summary>
	/// Turn counter shared by both sides; it is incremented only at PlayerTurnStart, so the enemy
	/// turn that follows reuses the same number.
	/// </summary>
	private int										m_turnNow;								//! 現在のターン数

	/// <summary>
	/// Per-slot countdown before that member's next AI action, indexed by party slot; InitAi seeds
	/// it, and AttackProc counts it down with Time.deltaTime and rearms it.
	/// </summary>
	private float[]									m_attackWaitTimer;						//! AI攻撃の間隔
	/// <summary>
	/// Last AttackProc result: None while attacks are still running, ActiveMax when the whole side
	/// is finished, otherwise the slot whose special skill needs a cut-in.
	/// </summary>
	private Common.GlobalWork.PartyCharaID			m_cutInId;								//! カットインID
	/// <summary>
	/// Targets filled by the AI inside AttackProc and reused unchanged by the cut-in steps for the
	/// special attack, so nothing may modify it between those two points.
	/// </summary>
	private List<Common.GlobalWork.PartyCharaID>	m_targetList;							//! ターゲットリスト用

	/// <summary>
	/// Each voice flag lets its line play at most once per battle; flag 3 is checked and set by
	/// both the player and the enemy turn-end paths.
	/// </summary>
	private bool									m_seCallFlag1;							//! 倒した時ボイスフラグ
	private bool									m_seCallFlag2;							//! やられた時ボイスフラグ
	private bool									m_seCallFlag3;							//! 数値が同じ時ボイスフラグ
	
	/// <summary>
	/// Cooldown in scaled seconds after an accepted speed toggle; while it is positive,
	/// SetBattleSpeedUpFlag ignores calls, and Update counts it down every frame.
	/// </summary>
	private float                                   m_battleSpeedUpPushWait;                //! バトルスピードアップボタン押下後の再生待ち
	private bool                                    m_battleSpeedUpFlag;                    //! バトルスピードアップフラグ

	/// <summary>
	/// ステップ
	/// </summary>
	private enum Step : int
	{
		/// <summary>
		/// Member order matters because SetBattleSpeedUpFlag compares steps by ordinal, so
		/// inserting or moving members changes which steps that comparison covers.
		/// </summary>
		Load = 0,							//! リソースロード
		LoadWait,							//! リソースロード待ち
		Init,								//! 初期化

		InitWait,							//! 初期化待ち

		PlayerInStart,						//! 味方登場開始
		PlayerIn,							//! 味方登場中

		EnemyInStart,						//! 敵登場開始
		EnemyIn,							//! 敵登場中

		StartPlayMovie,						//! 開始ムービー再生中

		PlayerTurnStart,					//! 味方TURN開始
		UseTicketWait,						//! チケット消費待ち
		NetErrorWait,						//! たまにネットエラーになるので、改めてアプリ立ち上げ。

		PlayerTurn,							//! 味方TURN中
		PlayerTurnCutIn,					//! 味方TURNカットイン中

		PlayerTurnEnd,						//! 味方TURN終了後
		PlayerTurnEndDamage,				//! 味方TURN終了ダメージ中
		PlayerTurnEndDamageDead,			//! 味方TURN終了ダメージ中に攻撃側が死亡
		PlayerTurnCollect,					//! 味方TURN終了ギミック回収

		EnemyTurnStart,						//! 敵TURN開始
		EnemyTurn,							//! 敵TURN中
		EnemyTurnCutIn,						//! 敵TURNカットイン中

		EnemyTurnEnd,						//! 敵TURN終了後
		EnemyTurnEndDamage,					//! 敵TURN終了ダメージ中
		EnemyTurnEndDamageDead,				//! 敵TURN終了ダメージ中に攻撃側が死亡
		EnemyTurnCollect,					//! 敵TURN終了ギミック回収

		TurnOverMovie,						//! ターン数を超えたムービー再生
		TurnOverMovieWait,					//！ターン数を超えたムービー再生待ち

		WinMovie,							//! 勝利ムービー
		WinMovieWait,						//! 勝利ムービー再生待ち

		LoseMovie,							//! 敗戦ムービー
		LoseMovieWait,						//! 敗戦ムービー再生待ち

		EndNetStart,						//! 終了時通信開始
		EndNetWait,							//! 終了時通信待ち

		SetEnd,								//! 後処理	

		End,								//! 終了

		Max,
	}

	/// <summary>
	///	Awake処理
	/// </summary>
	protected override void Awake()
	{
		// The win and turn-over flags live on the static game screen, so they are cleared here;
		// otherwise a new battle would start with the previous battle's result.
		m_step											= Step.Load;
		m_turnNow										= 0;
		Game.Utility.s_gameScreen.m_arenaWin			= false;
		Game.Utility.s_gameScreen.m_arenaTurnOver		= false;
		m_useTicketFlag									= false;
		m_useTicketNet									= null;
	}

	/// <summary>
	/// Start処理
	/// </summary>
	protected override void Start()
	{
		// キャラクター管理Managerクラス取得
		m_charaManager										= Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Chara) as GameCharaManager;

		// ギミック管理Managerクラス取得
		m_gimmickManager									= Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Gimmick) as GameGimmickManager;

		// コックピット管理Managerクラス取得
		m_cockpitManager									= Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Cockpit) as GameArenaCockpitManager;

		// ダメージ管理Managerクラス取得
		m_damageManager										= Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Damage) as GameDamageManager;

		// ステージ管理Managerクラス取得
		m_stageManager										= Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Stage) as GameStageManager;

		// リソース管理Managerクラス取得
		m_resourceManager									= Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Resource) as GameResourceManager;

		// ポーズ管理Managerクラス取得
		m_pauseManager										= Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Pause) as GamePauseManager;

		// The initializer must hold exactly PartyMemberMax values, because C# rejects a sized
		// array whose initializer count differs from its constant size.
		m_attackWaitTimer									= new float[Common.GlobalWork.PartyMemberMax]{	0.0f, 0.0f, 0.0f, 0.0f, 0.0f };
		m_cutInId											= Common.GlobalWork.PartyCharaID.None;
		m_targetList										= new List<Common.GlobalWork.PartyCharaID>();
		m_targetList.Clear();

		m_seCallFlag1										= false;
		m_seCallFlag2										= false;
		m_seCallFlag3										= false;
	}

	/// <summary>
	/// Update処理
	/// </summary>
	protected override void Update()
	{
		// Each case either issues requests and advances, or breaks early until a poll succeeds on
		// a later frame.
		switch( m_step )
		{
			//	リソースロード
		case Step.Load:
			// リソースのロード要請
			m_resourceManager.LoadArena();
			m_resourceManager.LoadGimmick();
			m_resourceManager.LoadStage();
			m_resourceManager.SetCommonEffect();
			m_step						= Step.LoadWait;
			break;

			//	リソースロード待ち
		case Step.LoadWait:
			// リソースのロード終了待ち
			if( m_resourceManager.IsDataLoad() )
			{
				// While IsDataLoad returns true the machine stays in this step; Init runs only
				// once it returns false.
				break;
			}

			m_step						= Step.Init;
			break;

			//	初期化
		case Step.Init:
			// キャラクター生成
			m_charaManager.CreateArena();

			// ギミックの情報作成
			m_gimmickManager.GimmickDataInit();

			// ステージ情報作成
			m_stageManager.StageDataInit();

			// コックピット初期化
			m_cockpitManager.Setup();

            // Cleared first because SetBattleSpeedUpFlag returns early while this cooldown is
            // positive, and the restore call below would otherwise be ignored.
            m_battleSpeedUpPushWait = 0.0f;
            // A saved 2 restores the speed-up; 1, 0 or a missing key (GetInt then returns 0) start
            // at normal speed. SetEnd writes back 1 or 2.
            switch (PlayerPrefs.GetInt("ArenaBattleSpeedUp"))
            {
            case 0:
            case 1:
            default:
                SetBattleSpeedUpFlag(false);
                break;
            case 2:
                SetBattleSpeedUpFlag(true);
                break;
            }

            //BGM再生
            SystemManager.getSoundManager().PlayBgm(Adx2CueID.CueID.CRI_DOWNLOAD_BGM_BGM_ARENA);
            communicatingScreenManager.endCommunicating();
            // InitWait polls this fade-in and starts the entry animations only after it has
            // finished.
            GameManager.requestFadeIn(0.5f);
			m_step = Step.InitWait;
			break;

		case Step.InitWait:
            if (GameManager.isFadeInEnd() == false)
            {
                break;
            }

			m_step	= Step.PlayerInStart;
			break;

			//	味方登場開始
		case Step.PlayerInStart:
			// The player side slides in first; the enemy entry starts only after IsMoveInEndAll
			// reports that the player side is done.
			m_charaManager.MoveInStartAll( Common.GlobalWork.PartySideType.Player );

			m_step						= Step.PlayerIn;
			break;

			//	味方登場中
		case Step.PlayerIn:
			if( m_charaManager.IsMoveInEndAll( Common.GlobalWork.PartySideType.Player ) )
			{
				m_step					= Step.EnemyInStart;
			}
			break;

			//	敵登場開始
		case Step.EnemyInStart:
			m_charaManager.MoveInStartAll( Common.GlobalWork.PartySideType.Enemy );

			m_step						= Step.EnemyIn;
			break;

			//	敵登場中
		case Step.EnemyIn:
			if( m_charaManager.IsMoveInEndAll( Common.GlobalWork.PartySideType.Enemy ) )
			{
				// The start movie begins only after both sides have finished entering.
				m_cockpitManager.PlayStart();

				m_step					= Step.StartPlayMovie;
			}
			break;

			//	開始ムービー再生中
		case Step.StartPlayMovie:
			// Once the start movie stops, the header is hidden and button messages are enabled
			// before the first player turn.
			if( m_cockpitManager.IsPlayStart() == false )
			{
				m_cockpitManager.HeaderOut();

				m_step					= Step.PlayerTurnStart;

				Game.Utility.s_gameScreen.SetButtonMessageEnable(true);
			}
			break;

			//	味方TURN開始
		case Step.PlayerTurnStart:
			// The limit is checked before the increment. With a limit of 3, turns 1 to 3 are
			// played, and the fourth PlayerTurnStart goes to the turn-over judgement instead.
			if( m_turnNow >= Game.Utility.s_gameScreen.GetArenaTurnMax() )
			{
				m_step					= Step.TurnOverMovie;
			}
			else
			{
				m_turnNow++;

				// 自味方のターンスタート時効果進行
				m_charaManager.ConditionStartTurnProgress( Common.GlobalWork.PartySideType.Player );

				// 攻撃状態の初期化
				m_charaManager.AttackStatusInit( Common.GlobalWork.PartySideType.Player );

				// ダメージコンボデータ初期化
				m_damageManager.ComboDataInit();

				// 攻撃回数初期化
				m_charaManager.InitAttackNumAll( Common.GlobalWork.PartySideType.Player );

				// 麻痺状態開始
				m_charaManager.ParalysisStart( Common.GlobalWork.PartySideType.Player );

				// エフェクトのリバースフラグを変更
				Game.Utility.s_effectReverceFlag = false;

				// 行動ログ ターン追加
				Game.Utility.s_gameScreen.ActionHistoryNextTurn(0, m_turnNow);
				Game.Utility.s_gameScreen.AICheckHistoryNextTurn(m_turnNow);

				// Both sides' AI data receive the new-turn notice here, once per full round and
				// only for enabled slots; the enemy turn start does not repeat it.
				for( int i = 0; i < Common.GlobalWork.PartyMemberMax; i++ )
				{
					GameCharaStatus.ParamData	playerParam	= m_charaManager.GetCharaParam( Common.GlobalWork.PartySideType.Player, (Common.GlobalWork.PartyCharaID)i );
					GameCharaStatus.ParamData	enemyParam	= m_charaManager.GetCharaParam( Common.GlobalWork.PartySideType.Enemy, (Common.GlobalWork.PartyCharaID)i );

					// ターン開始のAIデータ更新
					if( playerParam.enable )
					{
						m_charaManager.GetCharaBaseObjectLocation( Common.GlobalWork.PartySideType.Player, (Common.GlobalWork.PartyCharaID)i ).GetAiData().NewTurnStart();
					}
					if( enemyParam.enable )
					{
						m_charaManager.GetCharaBaseObjectLocation( Common.GlobalWork.PartySideType.Enemy, (Common.GlobalWork.PartyCharaID)i ).GetAiData().NewTurnStart();
					}
				}

				// AI初期化
				InitAi( Common.GlobalWork.PartySideType.Player );

				// On the first turn only, a consume request is sent with the current Unix
				// timestamp, and the turn log starts after it succeeds. Later turns start the log
				// immediately.
				if( m_useTicketFlag == false )
				{
					//インジケーターの設定
					GameManager.getScreenResident().getIndicator().setDisp(true);

					// チケット消費
					m_useTicketNet			= new INetReqBattles_usePower( Utility.getNowUnixTimeStamp() );
					m_step					= Step.UseTicketWait;
				}
				else
				{
					m_step					= Step.PlayerTurn;

					// ログ 開始
					Game.Utility.s_gameScreen.StartTurnLog(m_turnNow, Common.GlobalWork.PartySideType.Player);
				}
			}
			break;

		//	チケット消費待ち
		case Step.UseTicketWait:
			// Polled every frame; the indicator shown at PlayerTurnStart is hidden on success and
			// on failure.
			if( m_useTicketNet.isEnd() )
			{
				//インジケーターの設定
				GameManager.getScreenResident().getIndicator().setDisp(false);

				// エラー等あった場合はタイトルへ戻る
				if (m_useTicketNet.isError() || m_useTicketNet.isCanceled())
				{
					DebugLog.CrittercismLeaveBreadcrumb(GetType().Name + " setReturnTitle --- UseTicketWait");
					// An error or cancel leaves the battle: a return to title is requested, and
					// the machine stays in NetErrorWait, which does nothing.
					GameManager.setReturnTitle(true);
					m_step			= Step.NetErrorWait;
				}
				else
				{
					// Success marks the ticket as used and schedules a local notification from the
					// response's recvAfter value.
					m_useTicketFlag	= true;
					m_step			= Step.PlayerTurn;
					//もし使用した体力が０になる場合はローカルプッシュ通知セット
					LocalNotification.set(m_useTicketNet._data.recvAfter,LocalNotification.Type.ticket);

					// ログ 開始
					Game.Utility.s_gameScreen.StartTurnLog(m_turnNow, Common.GlobalWork.PartySideType.Player);
				}
			}
			break;

		//	無処理。ただ何かのダイアログなどを回して、タイトルに帰る処理待ち。
		case Step.NetErrorWait:
			// Does nothing; the battle stays here after the return-to-title request made in
			// UseTicketWait.
			break;

			//	味方TURN中
		case Step.PlayerTurn:
			// 相手側全員死んだ
			if( m_charaManager.IsDeadProcAll( Common.GlobalWork.PartySideType.Enemy ) )
			{
				// A win is declared only after every enemy's death motion has ended, so the last
				// knock-out plays out before the result steps.
				if( m_charaManager.IsDeadAll_DeadMotionEnd( Common.GlobalWork.PartySideType.Enemy ) )
				{
					// コンボ終了演出開始
					m_damageManager.ComboDataInit();

					// 宝箱回収開始
					m_gimmickManager.CollectStart();

					Game.Utility.s_gameScreen.m_arenaWin	= true;
					m_step									= Step.EndNetStart;
				}
			}
			else
			{
				// 攻撃処理
				m_cutInId	= AttackProc( Common.GlobalWork.PartySideType.Player );

				// None means attacks are still in progress, so this step repeats on the next
				// frame.
				switch( m_cutInId )
				{
					case Common.GlobalWork.PartyCharaID.None:

					break;
					
					// ActiveMax comes back once every slot is finished or paralysed; target flags
					// set for cut-ins are cleared before the turn-end handling.
					case Common.GlobalWork.PartyCharaID.ActiveMax:
						// 攻撃対象フラグをリセットを行う
						m_damageManager.ResetAttackTargetFlag();

						// すべて攻撃終了
						// コンボ終了演出開始
						m_damageManager.ComboDataInit();
						m_step												= Step.PlayerTurnEnd;
						break;

					default:
						// いずれかのキャラのスキル発動要請あり
						m_cockpitManager.PlayCutIn( Common.GlobalWork.PartySideType.Player, m_cutInId, 1);
						m_pauseManager.CutInPause();
						m_step												= Step.PlayerTurnCutIn;
						break;
				}
			}
			break;

			//	味方TURNカットイン中
		case Step.PlayerTurnCutIn:
			if( m_cockpitManager.IsPlayCutIn() == false )
			{
				m_pauseManager.CutInResume();

				// スキル発動
				m_charaManager.AttackStartSpDesignation( Common.GlobalWork.PartySideType.Player, m_cutInId, 0.0f, m_targetList, 1 );
				// The special attack uses m_targetList exactly as AttackProc left it, then control
				// returns to PlayerTurn so the rest of the side keeps attacking.
				m_step		= Step.PlayerTurn;

				// Only player cut-ins are added to the action log; the enemy cut-in step writes no
				// entry.
				Game.Utility.s_gameScreen.AddActionLog(m_cutInId, false);
			}
			break;

			//	味方TURN終了後
		case Step.PlayerTurnEnd:
			// Waits for enemy death motions and pending damage on enemies before checking for a
			// win, so hits from the last attacks are settled first.
			if( m_charaManager.IsDeadMotionEnd(Common.GlobalWork.PartySideType.Enemy)	== false )		break;
			if( m_charaManager.IsDamageReqAll( Common.GlobalWork.PartySideType.Enemy, true )	== true )		break;
			{
				if( m_charaManager.IsDeadProcAll(Common.GlobalWork.PartySideType.Enemy)	== true )
				{
					// コンボ終了演出開始
					m_damageManager.ComboDataInit();

					// 宝箱回収開始
					m_gimmickManager.CollectStart();

					Game.Utility.s_gameScreen.m_arenaWin									= true;
					m_step																	= Step.EndNetStart;
				}
				else
				{
					// ターン終了ダメージ開始
					m_charaManager.TurnEndDamage( Common.GlobalWork.PartySideType.Player, false );
					// 自味方のターン終了時の溜め効果処理
					m_charaManager.SkillGaugeAddCondition(Common.GlobalWork.PartySideType.Player);
					//ターン終了ダメージで死亡したキャラのターゲットに居たキャラも攻撃をキャンセルしてモーションを解除する
					m_charaManager.EffectActionTargetKillAll( Common.GlobalWork.PartySideType.Player );

					// Turn-end damage, gauge conditions and target cancellation have been started
					// for the player side; the next step waits for that damage to finish.
					m_step																	= Step.PlayerTurnEndDamage;
				}
			}
			break;

			//	味方TURN終了ダメージ中
		case Step.PlayerTurnEndDamage:
			// ターン終了ダメージ終了
			if( m_charaManager.TurnEndDamageEnd( Common.GlobalWork.PartySideType.Player ) )
			{
				// 味方側全員死たらゲーム終了処理に行く
				if( m_charaManager.IsDeadAll_DeadFlag(Common.GlobalWork.PartySideType.Player) == true )
				{
					// Turn-end damage can wipe out the player's own side, which ends the battle as
					// a loss once their death motions are over.
					m_step											= Step.PlayerTurnEndDamageDead;
				}
				else
				{
					// ギミック回収
					m_gimmickManager.CollectStart();
					m_step												= Step.PlayerTurnCollect;

					// 話術士に使用する人数ボイスフラグの処理
					if (m_seCallFlag1 == false)
					{
						// One-shot voice when the player's turn end leaves exactly one enemy
						// alive.
						if(m_charaManager.GetAliveNum(Common.GlobalWork.PartySideType.Enemy) == 1)
						{
							// Random.Range with int arguments excludes the upper bound, so it
							// yields 0, 1 or 2 and picks one of three lines.
							switch ( Random.Range(0, 3) )
							{
							case 0:
								SystemManager.getSoundManager().PlayVoice(13029);
								break;
							case 1:
								SystemManager.getSoundManager().PlayVoice(13030);
								break;
							case 2:
								SystemManager.getSoundManager().PlayVoice(13507);
								break;
							default:
								SystemManager.getSoundManager().PlayVoice(13029);
								break;
							}
							m_seCallFlag1 = true;
						}
					}

					// Because && binds tighter than ||, the check below reads (2 and 2) or (3 and
					// 3): both sides must have the same survivor count of two or three.
					if (m_seCallFlag3 == false)
					{
						int playerAliveNum = m_charaManager.GetAliveNum( Common.GlobalWork.PartySideType.Player );
						int enemyAliveNum = m_charaManager.GetAliveNum( Common.GlobalWork.PartySideType.Enemy );
						
						// ターン終了ダメージで、生存者同じ数ならボイス流す処理
						if( (playerAliveNum == 2) && (enemyAliveNum == 2) || (playerAliveNum == 3) && (enemyAliveNum == 3) )
						{
							switch ( Random.Range(0, 3) )
							{
							case 0:
								SystemManager.getSoundManager().PlayVoice(13026);
								break;
							case 1:
								SystemManager.getSoundManager().PlayVoice(13027);
								break;
							case 2:
								SystemManager.getSoundManager().PlayVoice(13028);
								break;
							default:
								SystemManager.getSoundManager().PlayVoice(13026);
								break;
							}
							m_seCallFlag3 = true;
						}
					}
				}
			}
			break;

			//	味方TURN終了ダメージで死んだ場合
		case Step.PlayerTurnEndDamageDead:
			// The loss is recorded only after all player death motions have ended.
			if( m_charaManager.IsDeadAll_DeadMotionEnd(Common.GlobalWork.PartySideType.Player) == true )
			{
				Game.Utility.s_gameScreen.m_arenaWin			= false;
				m_step											= Step.EndNetStart;
			}
			break;

			//	味方TURN終了ギミック回収
		case Step.PlayerTurnCollect:
			// The enemy turn begins only once the treasure collection reports that it is finished.
			if( m_gimmickManager.IsTreasureCollectEnd() )
			{
				m_step												= Step.EnemyTurnStart;
			}
			break;

			//	敵TURN開始
		case Step.EnemyTurnStart:
			// 敵味方のターンスタート時効果進行
			m_charaManager.ConditionStartTurnProgress( Common.GlobalWork.PartySideType.Enemy );

			// 攻撃状態の初期化
			m_charaManager.AttackStatusInit( Common.GlobalWork.PartySideType.Enemy );

			// ダメージコンボデータ初期化
			m_damageManager.ComboDataInit();

			// 攻撃回数初期化
			m_charaManager.InitAttackNumAll( Common.GlobalWork.PartySideType.Enemy );

			// 麻痺状態開始
			m_charaManager.ParalysisStart( Common.GlobalWork.PartySideType.Enemy );

			// エフェクトのリバースフラグを変更
			Game.Utility.s_effectReverceFlag = true;

			// AI初期化
			InitAi( Common.GlobalWork.PartySideType.Enemy );

			// ログ セット
			Game.Utility.s_gameScreen.StartTurnLog(m_turnNow, Common.GlobalWork.PartySideType.Enemy);

			// Same per-turn setup as PlayerTurnStart but for the enemy side, with the effect
			// reverse flag set to true and no turn increment, ticket use or AI new-turn notice.
			m_step												= Step.EnemyTurn;
			break;

			//	敵TURN中
		case Step.EnemyTurn:
			// 相手側全員死んだ
			if( m_charaManager.IsDeadProcAll( Common.GlobalWork.PartySideType.Player ) )
			{
				// Mirror of PlayerTurn: when every player member is dead and their death motions
				// are over, the battle ends as a loss.
				if( m_charaManager.IsDeadAll_DeadMotionEnd( Common.GlobalWork.PartySideType.Player ) )
				{
					// コンボ終了演出開始
					m_damageManager.ComboDataInit();

					// 宝箱回収開始
					m_gimmickManager.CollectStart();

					Game.Utility.s_gameScreen.m_arenaWin	= false;
					m_step									= Step.EndNetStart;
				}
			}
			else
			{
				// 攻撃処理
				m_cutInId	= AttackProc( Common.GlobalWork.PartySideType.Enemy );

				switch( m_cutInId )
				{
					case Common.GlobalWork.PartyCharaID.None:
						break;

					case Common.GlobalWork.PartyCharaID.ActiveMax:
						// 攻撃対象フラグをリセットを行う
						m_damageManager.ResetAttackTargetFlag();

						// すべて攻撃終了
						// コンボ終了演出開始
						m_damageManager.ComboDataInit();
						m_step												= Step.EnemyTurnEnd;
						break;

					default:
						// いずれかのキャラのスキル発動要請あり
						m_cockpitManager.PlayCutIn( Common.GlobalWork.PartySideType.Enemy, m_cutInId, 1);
						m_pauseManager.CutInPause();
						m_step												= Step.EnemyTurnCutIn;
						break;
				}
			}
			break;

			//	敵TURNカットイン中
		case Step.EnemyTurnCutIn:
			if( m_cockpitManager.IsPlayCutIn() == false )
			{
				m_pauseManager.CutInResume();

				// スキル発動
				m_charaManager.AttackStartSpDesignation( Common.GlobalWork.PartySideType.Enemy, m_cutInId, 0.0f, m_targetList, 1 );
				m_step		= Step.EnemyTurn;
			}
			break;

			//	敵TURN終了後
		case Step.EnemyTurnEnd:
			// Mirror of PlayerTurnEnd: player death motions and pending damage on players must
			// settle before the loss check.
			if( m_charaManager.IsDeadMotionEnd(Common.GlobalWork.PartySideType.Player) == false )	break;
			if( m_charaManager.IsDamageReqAll( Common.GlobalWork.PartySideType.Player, true ) == true )		break;
			{
				if( m_charaManager.IsDeadProcAll(Common.GlobalWork.PartySideType.Player) == true )
				{
					// コンボ終了演出開始
					m_damageManager.ComboDataInit();

					// 宝箱回収開始
					m_gimmickManager.CollectStart();

					Game.Utility.s_gameScreen.m_arenaWin										= false;
					m_step																	= Step.EndNetStart;
				}
				else
				{
					// ターン終了ダメージ開始
					m_charaManager.TurnEndDamage( Common.GlobalWork.PartySideType.Enemy, false );
					// 自味方のターン終了時の溜め効果処理
					m_charaManager.SkillGaugeAddCondition(Common.GlobalWork.PartySideType.Enemy);
					//ターン終了ダメージで死亡したキャラのターゲットに居たキャラも攻撃をキャンセルしてモーションを解除する
					m_charaManager.EffectActionTargetKillAll( Common.GlobalWork.PartySideType.Enemy );

					m_step																	= Step.EnemyTurnEndDamage;
				}
			}
			break;

			//	敵TURNダメージ中
		case Step.EnemyTurnEndDamage:
			// ターン終了ダメージ終了
			if( m_charaManager.TurnEndDamageEnd( Common.GlobalWork.PartySideType.Enemy ) )
			{
				// 敵味方に関わらず全員死んだか
				if( m_charaManager.IsDeadAll_DeadFlag(Common.GlobalWork.PartySideType.Enemy) == true )
				{
					// Here the enemy side is checked, so enemies killed by their own turn-end
					// damage end the battle as a win.
					m_step											= Step.EnemyTurnEndDamageDead;
				}
				else
				{
					// ギミック回収
					m_gimmickManager.CollectStart();
					m_step												= Step.EnemyTurnCollect;

					// 話術士に使用する人数ボイスフラグ処理
					if (m_seCallFlag2 == false)
					{
						// One-shot voice when the enemy's turn end leaves exactly one player
						// alive.
						if(m_charaManager.GetAliveNum(Common.GlobalWork.PartySideType.Player) == 1)
						{
							switch ( Random.Range(0, 3) )
							{
							case 0:
								SystemManager.getSoundManager().PlayVoice(13023);
								break;
							case 1:
								SystemManager.getSoundManager().PlayVoice(13024);
								break;
							case 2:
								SystemManager.getSoundManager().PlayVoice(13025);
								break;
							default:
								SystemManager.getSoundManager().PlayVoice(13023);
								break;
							}
							m_seCallFlag2 = true;
						}
					}

					// 話術士に使用する数が同じボイスフラグ処理
					if (m_seCallFlag3 == false)
					{
						// Shares m_seCallFlag3 with the player path, so the equal-survivor voice
						// plays once per battle, whichever side triggers it first.
						int playerAliveNum = m_charaManager.GetAliveNum( Common.GlobalWork.PartySideType.Player );
						int enemyAliveNum = m_charaManager.GetAliveNum( Common.GlobalWork.PartySideType.Enemy );
						
						// ターン終了ダメージで、生存者同じ数ならボイス流す処理
						if( (playerAliveNum == 2) && (enemyAliveNum == 2) || (playerAliveNum == 3) && (enemyAliveNum == 3) )
						{
							switch ( Random.Range(0, 3) )
							{
							case 0:
								SystemManager.getSoundManager().PlayVoice(13026);
								break;
							case 1:
								SystemManager.getSoundManager().PlayVoice(13027);
								break;
							case 2:
								SystemManager.getSoundManager().PlayVoice(13028);
								break;
							default:
								SystemManager.getSoundManager().PlayVoice(13026);
								break;
							}
							m_seCallFlag3 = true;
						}
					}
				}
			}
			break;

			//	敵TURN終了ダメージで死んだ場合
		case Step.EnemyTurnEndDamageDead:
			if( m_charaManager.IsDeadAll_DeadMotionEnd(Common.GlobalWork.PartySideType.Enemy) == true )
			{
				Game.Utility.s_gameScreen.m_arenaWin			= true;
				m_step											= Step.EndNetStart;
			}
			break;

			//	敵TURN終了ギミック回収
		case Step.EnemyTurnCollect:
			if( m_gimmickManager.IsTreasureCollectEnd() )
			{
				// Loops back to the next player turn, where the turn limit is checked again.
				m_step												= Step.PlayerTurnStart;
			}
			break;

			//	ターン数を超えた際のムービー再生
		case Step.TurnOverMovie:
			// The turn limit has been reached: the finish movie starts, and the turn-over flag is
			// later sent as forceWin.
			m_cockpitManager.PlayFinish();
			Game.Utility.s_gameScreen.m_arenaTurnOver		= true;
			m_step											= Step.TurnOverMovieWait;
			break;

			//	ターン数を超えたムービー再生待ち
		case Step.TurnOverMovieWait:
            // The judgement runs on the first frame that IsPlayFinish returns false, and it always
            // sets a result and moves to EndNetStart.
            if (m_cockpitManager.IsPlayFinish() == false)
            {
				// 味方
				int				playerAliveNum			= 0;
				int				playerHp				= 0;
				// Only enabled, living members count toward the alive number and the remaining HP;
				// disabled slots are skipped entirely.
				for( int i = 0; i < Common.GlobalWork.PartyMemberMax; i++ )
				{
					GameCharaStatus.ParamData	paramData	= m_charaManager.GetCharaParam( Common.GlobalWork.PartySideType.Player, (Common.GlobalWork.PartyCharaID)i );
					
					if( paramData.enable == false )		continue;
					
					if( paramData.dead == false )
					{
						playerAliveNum++;
						playerHp	+= paramData.hpNow.val;
					}
				}
				// 敵
				int				enemyAliveNum			= 0;
				int				enemyHp					= 0;
				for( int i = 0; i < Common.GlobalWork.PartyMemberMax; i++ )
				{
					GameCharaStatus.ParamData	paramData	= m_charaManager.GetCharaParam( Common.GlobalWork.PartySideType.Enemy, (Common.GlobalWork.PartyCharaID)i );
					
					if( paramData.enable == false )		continue;
					
					if( paramData.dead == false )
					{
						enemyAliveNum++;
						enemyHp	+= paramData.hpNow.val;
					}
				}
				// ダメージ系ログ情報
				int				totalWorkDamageP		= Game.Utility.s_gameScreen.m_recordDataNotSaveArena.arena_total_damage_p;
				int				totalWorkDamageE		= Game.Utility.s_gameScreen.m_recordDataNotSaveArena.arena_total_damage_e;
				
				// Judgement order: more survivors wins, then more remaining HP, then more total
				// damage dealt, and a full tie is a loss. Example: 2 alive on each side with HP
				// 1200 against 900 gives a win.
				if( playerAliveNum > enemyAliveNum )
				{
					Game.Utility.s_gameScreen.m_arenaWin	= true;
					m_step									= Step.EndNetStart;
				}
				else if( playerAliveNum < enemyAliveNum )
				{
					Game.Utility.s_gameScreen.m_arenaWin	= false;
					m_step									= Step.EndNetStart;
				}
				else if( playerHp > enemyHp )
				{
					Game.Utility.s_gameScreen.m_arenaWin	= true;
					m_step									= Step.EndNetStart;
				}
				else if( playerHp < enemyHp )
				{
					Game.Utility.s_gameScreen.m_arenaWin	= false;
					m_step									= Step.EndNetStart;
				}	
				else if( totalWorkDamageP > totalWorkDamageE )
				{
					Game.Utility.s_gameScreen.m_arenaWin	= true;
					m_step									= Step.EndNetStart;
				}
				else if( totalWorkDamageP < totalWorkDamageE )
				{
					Game.Utility.s_gameScreen.m_arenaWin	= false;
					m_step									= Step.EndNetStart;
				}
				else
				{
					Game.Utility.s_gameScreen.m_arenaWin	= false;
					m_step									= Step.EndNetStart;
				}
			}
			break;

			//	勝利ムービー
		case Step.WinMovie:
			m_cockpitManager.PlayWin();
			m_step											= Step.WinMovieWait;
			break;

			//	勝利ムービー再生待ち
		case Step.WinMovieWait:
			// Leaves when the cockpit stops reporting its touch-wait state or any input trigger
			// arrives; the looping win sound is stopped first.
			if( m_cockpitManager.IsPlayWinTouch() == false || SystemManager.getInputManager().isTrigger() != 0 )
			{
				m_cockpitManager.StopPlayWinLoopSe();

				// Resets the timer that SetEnd counts up past 0.5 seconds.
				m_waitTimer										= 0.0f;
				m_step											= Step.SetEnd;
			}
			break;

			//	敗戦ムービー
		case Step.LoseMovie:
			m_cockpitManager.PlayLose();
			m_step											= Step.LoseMovieWait;
			break;

			//	敗戦ムービー再生待ち
		case Step.LoseMovieWait:
			if( m_cockpitManager.IsPlayLoseTouch() == false || SystemManager.getInputManager().isTrigger() != 0 )
			{
				// ムービー再生が完全終了するためにディレイ（効果音の余韻がなくなるまで）
				m_waitTimer										= 0.0f;
				m_step											= Step.SetEnd;
			}
			break;

			//	終了時通信開始
		case Step.EndNetStart:
			// ギミック回収演出終了を待つ
			if( m_gimmickManager.IsTreasureCollectEnd() )
			{
				// Runs once the gimmick manager reports that treasure collection is finished; the
				// totals written here feed the result request.
				GameScreen			gmScrn			= Game.Utility.s_gameScreen;
				// ログ用ワークなどをローカル化
				GameScreen.RecordDataNotSaveArena	logArena		= Game.Utility.s_gameScreen.m_recordDataNotSaveArena;
				// 終了反映処理。
				gmScrn.m_playerHp				= 0;
				gmScrn.m_playerHpMax			= 0;
				gmScrn.m_playerMemberNum		= 0;
				gmScrn.m_playerAliveNum			= 0;
				GameCharaStatus.ParamData			paramData;
				for( int i = 0; i < Common.GlobalWork.PartyMemberMax; i++ )
				{
					if( i == (int)Common.GlobalWork.PartyCharaID.ActiveMax )							continue;
					paramData	= m_charaManager.GetCharaParam( Common.GlobalWork.PartySideType.Player, (Common.GlobalWork.PartyCharaID)i );
					if( paramData.enable == false )	continue;
					gmScrn.m_playerMemberNum++;
					gmScrn.m_playerHpMax			+= paramData.GetHpMax();
					if( paramData.dead == true )	continue;
					gmScrn.m_playerHp				+= paramData.hpNow.val;
					gmScrn.m_playerAliveNum++;
				}
				gmScrn.m_enemyHp				= 0;
				gmScrn.m_enemyHpMax				= 0;
				gmScrn.m_enemyMemberNum			= 0;
				gmScrn.m_enemyAliveNum			= 0;
				for( int i = 0; i < Common.GlobalWork.PartyMemberMax; i++ )
				{
					if( i == (int)Common.GlobalWork.PartyCharaID.ActiveMax )							continue;
					paramData	= m_charaManager.GetCharaParam( Common.GlobalWork.PartySideType.Enemy, (Common.GlobalWork.PartyCharaID)i );
					if( paramData.enable == false )	continue;
					gmScrn.m_enemyMemberNum++;
					gmScrn.m_enemyHpMax				+= paramData.GetHpMax();
					
					if( paramData.dead == true )	continue;
					gmScrn.m_enemyHp				+= paramData.hpNow.val;
					gmScrn.m_enemyAliveNum++;
				}
				
				//////////////////////////////////////////////////////////////////////////////////////
				// Send Arena End Post Data
				//////////////////////////////////////////////////////////////////////////////////////
				int				result					= (gmScrn.m_arenaWin == true) ? 0 : 1;
				int				playerHpTotalMax		= gmScrn.m_playerHpMax;
				int				playerHpTotalLeft		= gmScrn.m_playerHp;
				int				playerUseTurn			= GetTurnNow();
				int				playerMemberConfig		= gmScrn.m_playerMemberNum;
				int				enemyMemberConfig		= gmScrn.m_enemyMemberNum;
				int				playerSurviveCondition	= gmScrn.m_playerAliveNum;
				int				enemySurviveCondition	= gmScrn.m_enemyAliveNum;
				// スキル回数
				int				skillCount				= logArena.arena_skill_count;
				// 討伐確認用
				int				killRed					= logArena.arena_kill_red;
				int				killBlue				= logArena.arena_kill_blue;
				int				killGreen				= logArena.arena_kill_green;
				int				killYellow				= logArena.arena_kill_yellow;
				int				killPurple				= logArena.arena_kill_purple;
				int				killRare1				= logArena.arena_kill_rare1;
				int				killRare2				= logArena.arena_kill_rare2;
				int				killRare3				= logArena.arena_kill_rare3;
				int				killRare4				= logArena.arena_kill_rare4;
				int				killRare5				= logArena.arena_kill_rare5;
				int				killRare6				= logArena.arena_kill_rare6;
				// 1 when the battle ended by the turn limit, 0 when one side was wiped out.
				int				forceWin				= ((gmScrn.m_arenaTurnOver == true) ? 1 : 0);
				int				damageMax				= logArena.arena_maxdamage;

				//インジケーターの設定
				GameManager.getScreenResident().getIndicator().setDisp(true);

				// The request is stored on the shared game screen, and EndNetWait polls it from
				// there.
				gmScrn.m_endBattleArenaReq	= new	INetReqKenkas_calcKenkaResult(	gmScrn.GetResponceArenaData().token, result,
																					playerHpTotalMax, playerHpTotalLeft, playerUseTurn,
																					playerMemberConfig, enemyMemberConfig,
																					playerSurviveCondition, enemySurviveCondition,
																					skillCount,
																					killRed, killBlue, killGreen, killYellow,killPurple,
																					killRare1, killRare2, killRare3, killRare4, killRare5, killRare6,
																					forceWin, damageMax );
				m_step										= Step.EndNetWait;
			}
			break;
		case Step.EndNetWait:
			// Advances to a movie only on a successful response; on an error or cancel the step is
			// left unchanged.
			if(Game.Utility.s_gameScreen.m_endBattleArenaReq.isEnd() == true)
			{
				if(Game.Utility.s_gameScreen.m_endBattleArenaReq.isError() == false && Game.Utility.s_gameScreen.m_endBattleArenaReq.isCanceled() == false)
				{
					//インジケーターの設定
					GameManager.getScreenResident().getIndicator().setDisp(false);

					if( Game.Utility.s_gameScreen.m_arenaWin == true )	m_step	= Step.WinMovie;
					else												m_step	= Step.LoseMovie;
				}
			}
			break;
		case Step.SetEnd:
			// Time.deltaTime is scaled by Time.timeScale, so with speed-up on, this 0.5 second
			// wait lasts about 0.33 real seconds (0.5 / 1.5).
			m_waitTimer		+= Time.deltaTime;
			if(0.5f < m_waitTimer)
			{
				m_waitTimer			= 0.0f;
				m_step				= Step.End;

                    // バトルスピード戻す
                Time.timeScale = 1.0f;
                // Normal speed is restored before leaving, and the choice is saved as 1 (off) or 2
                // (on) for the Init step of the next battle.
                if (m_battleSpeedUpFlag == false)
                {
                    PlayerPrefs.SetInt("ArenaBattleSpeedUp", 1);
                }
                else
                {
                    PlayerPrefs.SetInt("ArenaBattleSpeedUp", 2);
                }
			}
			break;

			//	終了
		case Step.End:
			// Terminal step; IsEnd reports true from here on.
			break;
		}

        //バトルスピードアップボタン押下不可クールタイム処理
        if(m_battleSpeedUpPushWait > 0.0f)
        {
            // Runs every frame after the step logic, whatever the current step is.
            m_battleSpeedUpPushWait -= Time.deltaTime;
        }
	}

	/// <summary>
	/// 処理が終了したか
	/// </summary>
	public override bool IsEnd()
	{
		return ( m_step == Step.End ) ? true : false;
	}

	// AIの初期化
	private void InitAi( Common.GlobalWork.PartySideType partySide )
	{
		// Prepares one side for its turn: it clears the AI history, then gives each enabled living
		// slot a staggered first-action delay and lets the AI plan its attacks.
		GameCharaStatus.ParamData		paramData;
		int								count		= 0;

		// AI履歴データ初期化
		m_charaManager.AIHistoryDataReset();

		for( int i = 0; i < Common.GlobalWork.PartyMemberMax; i++ )
		{
			paramData			= m_charaManager.GetCharaParam( partySide, (Common.GlobalWork.PartyCharaID)i );

			// 生きているかどうか
			if( paramData.enable == false )			continue;
			// Skipped slots keep their old timer and do not advance count, so delays stagger by
			// living order. The third living member waits 0.3 to 0.45 s (Random.Range(0.1, 0.15)
			// times 3).
			if( paramData.dead == true	)			continue;

			// AI待ち時間
			m_attackWaitTimer[i]								= Random.Range( 0.1f, 0.15f ) * (count + 1);

			// 攻撃回数リセット
			paramData.attackData.attackNumNow	= 0;

			// AIデータ設定
			m_charaManager.GetCharaBaseObjectLocation( partySide, (Common.GlobalWork.PartyCharaID)i ).SetAiData();

			// スキルの攻撃ループ回数を設定
			for( int j = 0; j < 4; ++j )
			{
				// Up to four planning passes: AttackStart receives attackNumMax by ref, which is
				// then set to 1. The loop stops early when SetAiData returns false.
				m_charaManager.GetCharaBaseObjectLocation( partySide, (Common.GlobalWork.PartyCharaID)i ).GetAiData().AttackStart( ref paramData.attackData.attackNumMax );
				paramData.attackData.attackNumMax	= 1;

				// 次の行動が無ければ終了
				if( m_charaManager.GetCharaBaseObjectLocation( partySide, (Common.GlobalWork.PartyCharaID)i ).SetAiData() == false )
				{
					break;
				}
			}

			// Counts only the members that received a delay.
			count++;
		}
	}

	// 攻撃を管理する
	private Common.GlobalWork.PartyCharaID AttackProc( Common.GlobalWork.PartySideType partySide )
	{
		// Counts slots that are finished or paralysed; reaching PartyMemberMax means the side's
		// attacks are over, and ActiveMax is returned.
		int	endCount	= 0;
		// Stays None unless a member chooses a special attack while its gauge is full.
		Common.GlobalWork.PartyCharaID	cutInID	= Common.GlobalWork.PartyCharaID.None;

		for( int i = 0; i < Common.GlobalWork.PartyMemberMax; i++ )
		{
			// 攻撃が終わっているかどうか
			if( m_charaManager.IsAttackEnd( partySide, (Common.GlobalWork.PartyCharaID)i ) == true )
			{
				endCount++;
				continue;
			}

			GameCharaStatus.ParamData		paramData	= m_charaManager.GetCharaParam( partySide, (Common.GlobalWork.PartyCharaID)i );

			// 麻痺中は攻撃できない（しない）
			if( paramData.CheckCondition( Game.Utility.conditionType.Paralysis ) == true ||
				paramData.CheckCondition( Game.Utility.conditionType.S_Paralysis ) == true)
			{
				// 麻痺していた場合、加算した扱いにしないとカットインから抜けられない
				endCount++;
				continue;
			}

			// 現在の攻撃番号になっていないので、攻撃しない
			if( m_charaManager.IsAttackNextEnable( partySide, (Common.GlobalWork.PartyCharaID)i ) == false )	continue;

			// A member acts on the frame its countdown crosses zero, and the timer is then clamped
			// to 0.
			if( m_attackWaitTimer[i] > 0.0f )
			{
				m_attackWaitTimer[i]	-= Time.deltaTime;
				if( m_attackWaitTimer[i] <= 0.0f )
				{
					m_attackWaitTimer[i]		= 0.0f;

					// Runaway conditions use a separate AI action to choose the attack and its
					// targets.
					GameCharaAIBase		aiData	= paramData.GetCharaBaseObj().GetAiData();
					Game.Utility.AttackId	attackId	= Game.Utility.AttackId.Normal;
					if( paramData.CheckCondition( Game.Utility.conditionType.Runaway ) == true ||
						paramData.CheckCondition( Game.Utility.conditionType.S_Runaway ) == true)
					{
						aiData.AttackActionRunaway( ref attackId, ref m_targetList );
					}
					else
					{
						// AIデータ取得
						aiData.AttackAction( ref attackId, ref m_targetList );
					}

					// ターゲットが１つもいなかったら（混乱など）攻撃しない
					if( 0 == m_targetList.Count )											continue;

					// スキル攻撃で厭わないけどなっていたら
					if(((Game.Utility.IsSp( attackId )) == true) &&
						(paramData.IsSpMax() == true))
					{
						// カットインIDにする
						cutInID		= (Common.GlobalWork.PartyCharaID)i;

						// 攻撃対象フラグをセットする
						bool	setTargetFlag	= false;	// 味方対象のフラグでは入る攻撃対象フラグが変わる
						// Any skill effect aimed at the opposing side marks each chosen target in
						// the damage manager; effects on the member's own side or on itself set
						// nothing.
						List<INetReqQuests_decideQuest.SEffect>	effs	= paramData.GetResponcePartyUnit().skill.effects;
						foreach( INetReqQuests_decideQuest.SEffect eff in effs )
						{
							switch( (Game.Utility.EffectTargetType)eff.target_type )
							{
							case Game.Utility.EffectTargetType.None:				/*!<	外部から取得できる適用対象タイプ「なし」			*/
							case Game.Utility.EffectTargetType.Myself:				/*!<	外部から取得できる適用対象タイプ「自身」			*/
							case Game.Utility.EffectTargetType.MyPartyOne:			/*!<	外部から取得できる適用対象タイプ「自身の味方１人」	*/
							case Game.Utility.EffectTargetType.MyPartyAll:			/*!<	外部から取得できる適用対象タイプ「自身の味方全員」	*/
							case Game.Utility.EffectTargetType.MyPartyAttribue:		/*!<	外部から取得できる適用対象タイプ「自身の味方属性指定」*/
							case Game.Utility.EffectTargetType.MyPartySpecies:		/*!<	外部から取得できる適用対象タイプ「自身の味方種指定」*/
							case Game.Utility.EffectTargetType.MyCondition:			/*!<	外部から取得できる適用対象タイプ「自身の状態異常によって」*/
							default:
								break;
							case Game.Utility.EffectTargetType.TgtPartyOne:			/*!<	外部から取得できる適用対象タイプ「敵の相手１人」		*/
							case Game.Utility.EffectTargetType.TgtPartyAll:			/*!<	外部から取得できる適用対象タイプ「敵の相手全員」		*/
							case Game.Utility.EffectTargetType.TgtPartyAttribue:	/*!<	外部から取得できる適用対象タイプ「敵の相手属性指定」	*/
							case Game.Utility.EffectTargetType.TgtPartySpecies:		/*!<	外部から取得できる適用対象タイプ「敵の相手種指定」	*/
							case Game.Utility.EffectTargetType.TgtPartyCondition:	/*!<	外部から取得できる敵に対する適用対象状態異常によって*/
								// 敵が対象なので攻撃対象フラグを入れる
								setTargetFlag					= true;
								break;
							}
						}

						// ターゲットを攻撃対象にする
						if( setTargetFlag == true )
						{
							// After marking, the loop breaks, so only one cut-in is returned per
							// call and m_targetList keeps those targets for the cut-in step.
							for( int targetCount = 0; targetCount < m_targetList.Count; ++targetCount )
							{
								// ターゲット状態に入れる
								m_damageManager.SetAttackTargetFlag( (Common.GlobalWork.PartyCharaID)i, m_targetList[targetCount], true );
							}
						}
						// SPキャラは1人しか出さない
						break;
					}

					// 攻撃開始
					m_charaManager.AttackStartNormalDesignation( partySide, (Common.GlobalWork.PartyCharaID)( (int)Common.GlobalWork.PartyCharaID.Girl01 + i ), 0.0f, m_targetList );

					// A normal attack starts immediately, with the character ID offset from Girl01
					// by the slot index; only the player side logs it.
					if( partySide == Common.GlobalWork.PartySideType.Player )
					{
						Game.Utility.s_gameScreen.AddActionLog((Common.GlobalWork.PartyCharaID)((int)Common.GlobalWork.PartyCharaID.Girl01 + i ), false);
					}
				}
			}
			else
			{
				// この状態は攻撃直後の可能性があるので、厭わないとだめっぽい
				if( m_charaManager.IsAttackNext( partySide, (Common.GlobalWork.PartyCharaID)i ) == true )
				{
					// When the timer is already zero and the member can act again, a new 0.1 to
					// 0.3 s delay is armed, which spaces out consecutive attacks.
					m_attackWaitTimer[i]						= Random.Range( 0.1f, 0.3f );
				}
			}
		}

		// A break for a cut-in leaves that member uncounted, so endCount stays below
		// PartyMemberMax and the cut-in ID is not replaced by ActiveMax.
		if( endCount >= Common.GlobalWork.PartyMemberMax )
		{
			cutInID												= Common.GlobalWork.PartyCharaID.ActiveMax;
		}

		return cutInID;
	}

	/// <summary>
	/// ターン数取得
	/// </summary>
	public override int GetTurnNow()
	{
		return m_turnNow;
	}
    
    /// <summary>
    /// バトルスピードアップボタンにと地フラグ設定
    /// </summary>
    public override void SetBattleSpeedUpFlag(bool flag)
    {
        // Calls during the cooldown are ignored, so a second tap within 0.1 scaled seconds changes
        // nothing.
        if ( m_battleSpeedUpPushWait > 0.0f || (m_step < Step.PlayerInStart && m_step >= Step.SetEnd) )
        {
            // クールタイム中なら処理しない
            return;
        }

        m_battleSpeedUpFlag = flag;
        
        if (m_battleSpeedUpFlag == false)
        {
            Time.timeScale = 1.0f;
        }
        else
        {
            // 1.5 speeds up every deltaTime-based wait in this class, including the toggle
            // cooldown and the SetEnd delay.
            Time.timeScale = 1.5f;
        }

        // The cockpit icon follows the flag on every accepted call.
        m_cockpitManager.SetBattleSpeedUpIcon(m_battleSpeedUpFlag);

        m_battleSpeedUpPushWait = 0.1f;
    }
    /// <summary>
    /// バトルスピードアップボタンにと地フラグ取得
    /// </summary>
    public override bool GetBattleSpeedUpFlag()
    {
        // Reports the last accepted flag, not the value saved in PlayerPrefs.
        return m_battleSpeedUpFlag;
    }
}
