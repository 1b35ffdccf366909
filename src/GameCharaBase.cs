/*
 * Runs one battle character, player or enemy, as a per-frame state machine over a status object,
 * an AI object, a Unity model and its legacy Animation. Init fetches the shared managers and
 * builds the status, so it must run before Update or any query that reads status or managers;
 * SetModelData must supply the model before any movement, motion or step logic runs. Each frame,
 * Update advances the status, the queued motion, the death check, the current step and the
 * knock-back zoom. External callers start actions with MoveInStart, AttackStart, GuardStart,
 * TurnEndDamage or RevivalStart and poll IsMoveInEnd, IsWaitProc, TurnEndDamageEnd, IsDeadWait or
 * IsRevivalProc until they finish.
 */
using UnityEngine;
using System.Collections.Generic;
using GlobalWork = Common.GlobalWork;

//------------------------------------------------------------------------------
/// <remarks>
/// キャラクター（プレイヤー・敵）のベースクラス
/// ステータス、AI、モデル（ジョイント・武器・ライン演出）、モーション、
/// 登場・攻撃・防御・死亡・復活などの行動ステップを持つ
/// </remarks>
//------------------------------------------------------------------------------
public class GameCharaBase : GameObj
{
	/// <summary>
	/// アイコン表示用のレアリティ
	/// </summary>
	public static class RarityCode
	{
		public const int R = 1;
	}

	/// <summary>
	/// ボイスの種類（UnitVoiceMasterの項目）
	/// </summary>
	public enum VoiceType
	{
		Atk,				///< 通常攻撃
		Def,				///< 被攻撃（防御）
		Dead,				///< 死亡
		Skill,				///< スキル使用
		/// <summary>
		/// Skill2d, Special2dPrepare and Mvp map to lists of candidate voices, from which
		/// PlayCharaVoice picks one at random; the other types map to a single voice id.
		/// </summary>
		Skill2d,			///< 2Dスキル（カットイン）
		Special2d,			///< 2D特殊攻撃
		Special2dPrepare,	///< 特殊攻撃の準備
		Mvp,				///< クリア時のMVP
		SubIn,				///< サブメンバーの入場
	}

	//--------------------------------------------------------------------------
	// 行動ステップ
	private enum Step
	{
		/// <summary>
		/// Step flow: MoveIn and Advance end in Wait; AttackWait goes to AttackMove, or to
		/// AttackZoom first for a large player special; AttackMove goes to Attack and then
		/// AttackBack; either move is skipped when no distance is needed; Guard returns to Wait on
		/// a timer; Dead ends in DeadWait; Revival ends in Wait. IsDeadStep treats both Dead and
		/// DeadWait as dead.
		/// </summary>
		Wait = 0,			///< 待機
		MoveIn,				///< 登場移動
		Advance,			///< 前進（ステージ移動）
		AttackWait,			///< 攻撃開始待ち
		AttackZoom,			///< 特殊攻撃のズーム待ち
		AttackMove,			///< 攻撃位置へ移動
		Attack,				///< 攻撃モーション
		AttackBack,			///< 元の位置へ戻る
		Guard,				///< 防御
		Dead,				///< 死亡演出
		DeadWait,			///< 死亡演出の終了後
		Revival,			///< 復活演出
	}

	/// <summary>
	/// SetModelData looks for joints named eff_0 to eff_3 and stops at the first name missing, so a
	/// model with eff_0 and eff_2 gets only one effect joint.
	/// </summary>
	private const int	EFFECT_JOINT_MAX		= 4;		///< 体のエフェクトジョイントの最大数
	/// <summary>
	/// IsMotionEnd never reports a one-shot motion as finished before MOTION_TIME_MIN and always
	/// reports it finished once MOTION_TIME_MAX has passed, even if the clip still plays.
	/// </summary>
	private const float	MOTION_TIME_MIN			= 0.1f;		///< 1回再生モーションの最短時間
	private const float	MOTION_TIME_MAX			= 2.0f;		///< 1回再生モーションの最長時間
	private const float	MOVE_IN_TIME			= 0.8f;		///< 登場移動の時間
	private const float	ADVANCE_TIME			= 1.5f;		///< 前進の時間
	/// <summary>
	/// Player characters advance toward negative x and enemies toward positive x by this amount.
	/// </summary>
	private const float	ADVANCE_DISTANCE		= 1200.0f;	///< 前進で走る距離
	/// <summary>
	/// Units per second; GetMoveTime falls back to it when there is no unit data or the unit speed
	/// is zero or less.
	/// </summary>
	private const float	MOVE_SPEED_DEFAULT		= 1500.0f;	///< 攻撃移動速度（ユニットデータが無いとき）
	/// <summary>
	/// Added to the start wait given to GuardStart to set how long the Guard step lasts.
	/// </summary>
	private const float	GUARD_TIME				= 0.3f;		///< 防御演出の時間
	private const float	DEAD_TIME				= 1.0f;		///< 死亡演出の時間
	/// <summary>
	/// Both the death move and the knock-back zoom timer run for this long, so the zoom end notice
	/// arrives in the same frame the death move finishes.
	/// </summary>
	private const float	BLOW_OFF_TIME			= 1.5f;		///< 吹っ飛び演出の時間
	private const float	BLOW_OFF_EFFECT_TIME	= 0.8f;		///< 吹っ飛び演出のエフェクト終了
	private const float	BLOW_OFF_DISTANCE		= 800.0f;	///< 吹っ飛ぶ距離
	private const float	REVIVAL_TIME			= 0.8f;		///< 復活演出の時間
	private const float	TURN_END_DAMAGE_TIME	= 0.6f;		///< ターン終了ダメージの演出時間
	/// <summary>
	/// Both poison rates add up when both conditions are present; with a maximum HP of 1000 they
	/// give 50 and 100, or 150 together, before the damage fluctuation is applied.
	/// </summary>
	private const float	POISON_RATE				= 0.05f;	///< 毒のダメージ（最大HPの割合）
	private const float	S_POISON_RATE			= 0.1f;		///< 大毒のダメージ（最大HPの割合）
	private const float	ZOOM_END_TIME			= 0.5f;		///< 特殊攻撃のズーム解除までの時間
	/// <summary>
	/// Passed negated to the zoom request, so the camera shifts toward negative x.
	/// </summary>
	private const float	ZOOM_OFFSET_X			= 150.0f;	///< 特殊攻撃のズーム中のカメラずらし

	//--------------------------------------------------------------------------
	// 派生クラスが設定する情報
	protected bool								m_enable;			///< 利用中かどうか
	/// <summary>
	/// Decides facing, advance and knock-back direction, which side is the target and which skill
	/// voice and unit data are used.
	/// </summary>
	protected GlobalWork.PartySideType			m_partySide;		///< パーティのサイド
	/// <summary>
	/// Index in the party list; GetPartyId maps it through the character manager's position table
	/// to the number other systems use.
	/// </summary>
	protected GlobalWork.PartyCharaID			m_partyCharaId;		///< パーティ番号（リストの番号）

	/// <summary>
	/// Created in Init; every GetCharaParam call depends on it, so nothing that reads status may
	/// run before Init.
	/// </summary>
	private GameCharaStatus						m_status;			///< ステータス
	private GameCharaAIBase						m_aiData;			///< AI
	private GameCharaManager					m_charaManager;
	private GameDamageManager					m_damageManager;
	private GameEffectManager					m_effectManager;
	private GamePauseManager					m_pauseManager;
	private GameCockpitManager					m_cockpitManager;

	// モデル
	private GameObject							m_modelAnchor;
	private GameObject							m_modelRoot;
	private GameObject							m_model;
	/// <summary>
	/// Lazy cache filled by GetJointObject, one lookup per joint type per model; SetModelData
	/// clears it when the model changes.
	/// </summary>
	private Dictionary<GlobalWork.JointType, GameObject>	m_jointList = new Dictionary<GlobalWork.JointType, GameObject>();
	private List<GameObject>					m_effectJointList = new List<GameObject>();
	/// <summary>
	/// Four weapon slots, each holding a first and second object; ChangeWeapon shows one of the two
	/// in each slot that has both set.
	/// </summary>
	private GameObject[,]						m_weapon = new GameObject[4, 2];
	/// <summary>
	/// Filled by the caller and only switched on or off here; clearing drops the references without
	/// destroying the objects.
	/// </summary>
	private List<GameObject>					m_weaponLineEffect = new List<GameObject>();
	private List<GameObject>					m_moveLineEffect = new List<GameObject>();

	// モーション
	private string[]							m_motionName;
	/// <summary>
	/// Set to None when a death clip is played directly through PlayClip, because no motion ID
	/// matches those clips.
	/// </summary>
	private GlobalWork.MotionID					m_motionId = GlobalWork.MotionID.None;
	private string								m_motionClip = string.Empty;
	private WrapMode							m_motionWrap;
	private float								m_motionTime;
	/// <summary>
	/// A motion queued by SetNextMotion; UpdateMotion plays it once the current one-shot motion
	/// ends, and SetMotion clears it.
	/// </summary>
	private bool								m_nextMotion;
	private GlobalWork.MotionID					m_nextMotionId;
	private WrapMode							m_nextMotionWrap;
	private float								m_nextMotionInterTime;

	// 行動
	private Step								m_step = Step.Wait;
	/// <summary>
	/// Shared by moves, guard, death and revival; revival starts it below zero so that the start
	/// wait is counted first.
	/// </summary>
	private float								m_stepTimer;
	private float								m_stepTime;
	/// <summary>
	/// Interpolation endpoints used by UpdateMove and UpdateDead.
	/// </summary>
	private Vector3								m_moveFrom;
	private Vector3								m_moveTo;
	private float								m_attackWaitTimer;
	/// <summary>
	/// Set when a special attack requested a character zoom, so AttackMotionStart sends the extra
	/// zoom and performance notices.
	/// </summary>
	private bool								m_charaZoom;
	/// <summary>
	/// True while the knock-back zoom runs; IsWaitProc reports not ready during it even when the
	/// step is Wait.
	/// </summary>
	private bool								m_blowOff;
	private float								m_blowOffTimer;
	/// <summary>
	/// Revival flags: whether to spawn the revival effect, and whether the model has already been
	/// shown again.
	/// </summary>
	private bool								m_revivalEffect;
	private bool								m_revivalShow;
	/// <summary>
	/// Counted down every frame that is not a cut-in pause, even without a model; TurnEndDamageEnd
	/// waits for it to reach zero.
	/// </summary>
	private float								m_turnEndDamageTimer;

	// コンビネーション
	private GlobalWork.CombinationSkill			m_combinationSkill;
	private GlobalWork.PartyCharaID				m_combinationPartner = GlobalWork.PartyCharaID.None;
	private int									m_combinationOrder;
	/// <summary>
	/// True while an extra combination damage entry sits in the damage manager; it must then be
	/// fired in AttackMotionStart or removed in ResetCombination.
	/// </summary>
	private bool								m_combinationDamage;

	//==========================================================================
	// 初期化・更新

	public override void Init()
	{
		// The base object is set up before the managers are fetched; each manager is cast with
		// "as", so it is null if the screen returns another type.
		base.Init();
		m_charaManager		= Game.Utility.s_gameScreen.GetGameManager( GameManagerType.Chara ) as GameCharaManager;
		m_damageManager		= Game.Utility.s_gameScreen.GetGameManager( GameManagerType.Damage ) as GameDamageManager;
		m_effectManager		= Game.Utility.s_gameScreen.GetGameManager( GameManagerType.Effect ) as GameEffectManager;
		m_pauseManager		= Game.Utility.s_gameScreen.GetGameManager( GameManagerType.Pause ) as GamePauseManager;
		m_cockpitManager	= Game.Utility.s_gameScreen.GetGameManager( GameManagerType.Cockpit ) as GameCockpitManager;
		// ステータスは作った時点でユニットデータからHPなどを読む
		m_status			= new GameCharaStatus( this, m_enable );
		// m_enable is passed into the status, so a derived class must set it, and its party side
		// and index, before calling Init.
		m_status.Init();
		m_step				= Step.Wait;
	}

	public override void Update()
	{
		base.Update();
		// Status updates even during a cut-in pause; only the timers, motions and steps below
		// stop.
		m_status.Update();
		// カットイン中は時間を止める（アニメーションはポーズマネージャーが止める）
		if( m_pauseManager != null && m_pauseManager.IsCutInPause() ){
			return;
		}
		float deltaTime = Time.deltaTime;
		if( m_turnEndDamageTimer > 0.0f ){
			m_turnEndDamageTimer -= deltaTime;
		}
		// Without a model only the status and turn-end timer advance; steps and motions wait until
		// SetModelData provides one.
		if( m_model == null ){
			return;
		}
		UpdateMotion( deltaTime );
		GameCharaStatus.ParamData param = GetCharaParam();
		// Death is detected from the status each frame; skipping the Revival step keeps a dead
		// flag left over from before the revival from sending the character straight back into
		// death.
		if( param.enable && param.dead && !IsDeadStep() && m_step != Step.Revival ){
			DeadStart();
		}
		switch( m_step ){
		case Step.MoveIn:		UpdateMove( deltaTime, Step.Wait );		break;
		case Step.Advance:		UpdateMove( deltaTime, Step.Wait );		break;
		case Step.AttackWait:	UpdateAttackWait( deltaTime );			break;
		case Step.AttackZoom:
			// ズームの一時停止が終わったら攻撃位置へ
			if( !Game.Utility.s_gameScreen.IsCharaZoom() ){
				AttackMoveStart();
			}
			break;
		case Step.AttackMove:	UpdateMove( deltaTime, Step.Attack );	break;
		case Step.Attack:		UpdateAttack();							break;
		case Step.AttackBack:	UpdateMove( deltaTime, Step.Wait );		break;
		// The guard duration was set in GuardStart as its start wait plus GUARD_TIME.
		case Step.Guard:
			m_stepTimer += deltaTime;
			if( m_stepTimer >= m_stepTime ){
				m_step = Step.Wait;
			}
			break;
		case Step.Dead:			UpdateDead( deltaTime );				break;
		case Step.Revival:		UpdateRevival( deltaTime );				break;
		}
		// Runs after the step switch every frame; it returns at once for a dead character.
		UpdateBlowOffAlive();
	}

	//==========================================================================
	// 情報

	public GameCharaStatus.ParamData GetCharaParam()
	{
		return m_status.GetCharaStatus();
	}

	public GlobalWork.PartySideType GetPartySide()
	{
		return m_partySide;
	}

	/// <summary>
	/// 外から見たパーティ番号（立ち位置表で自分を指す番号）
	/// </summary>
	public GlobalWork.PartyCharaID GetPartyId()
	{
		// 立ち位置表は入れ替えの組なので、引いた値がそのまま逆引きになる
		if( m_charaManager == null ){
			// Before Init there is no manager, so the raw list index is returned unchanged.
			return m_partyCharaId;
		}
		return m_charaManager.GetCharaLocation( m_partySide, m_partyCharaId );
	}

	private GlobalWork.PartySideType GetTargetSide()
	{
		// Any side other than Player has Player as its target.
		return ( m_partySide == GlobalWork.PartySideType.Player ) ? GlobalWork.PartySideType.Enemy : GlobalWork.PartySideType.Player;
	}

	/// <summary>
	/// Returns null here, so for a non-player side outside the arena, GetResponceUnit yields null
	/// unless a derived class overrides this; model data, voices and motion names then fall back to
	/// defaults or empty values.
	/// </summary>
	public virtual INetReqQuests_decideQuest.SEnemyUnit GetResponceEnemyUnit()
	{
		return null;
	}

	public INetReqQuests_decideQuest.SPartyUnit GetResponcePartyUnit()
	{
		return Game.Utility.s_gameScreen.GetResponcePartyUnit( m_partySide, m_partyCharaId );
	}

	/// <summary>
	/// プレイヤーとアリーナはパーティのユニット、それ以外は敵のユニット
	/// </summary>
	public INetReqQuests_decideQuest.SBattleUnit GetResponceUnit()
	{
		if( m_partySide == GlobalWork.PartySideType.Player || Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Arena ){
			INetReqQuests_decideQuest.SPartyUnit partyUnit = GetResponcePartyUnit();
			// A missing party entry gives null rather than an exception.
			return ( partyUnit == null ) ? null : partyUnit.unit;
		}
		INetReqQuests_decideQuest.SEnemyUnit enemyUnit = GetResponceEnemyUnit();
		return ( enemyUnit == null ) ? null : enemyUnit.unit;
	}

	public int GetMyPartyAliveNum()
	{
		// These counts read the character manager directly, so they need Init to have run first.
		return m_charaManager.GetAliveNum( m_partySide );
	}

	public int GetTargetAliveNum()
	{
		return m_charaManager.GetAliveNum( GetTargetSide() );
	}

	public int GetMyPartyStartMemberNum( bool sub )
	{
		return m_charaManager.GetStartMemberNum( m_partySide, sub );
	}

	public int GetTargerStartMemberNum( bool sub )
	{
		return m_charaManager.GetStartMemberNum( GetTargetSide(), sub );
	}

	/// <summary>
	/// 攻撃対象側のキャラ（立ち位置指定）
	/// </summary>
	public GameCharaBase GetEnableTargetCharaObject( GlobalWork.PartyCharaID partyCharaId )
	{
		return m_charaManager.GetCharaBaseObjectLocation( GetTargetSide(), partyCharaId );
	}

	//==========================================================================
	// AI

	public GameCharaAIBase GetAiData()
	{
		return m_aiData;
	}

	/// <summary>
	/// AI番号が変わっていればAIを作り直す
	/// </summary>
	/// <returns>作り直したとき true</returns>
	public bool SetAiData()
	{
		// The AI is rebuilt only when the status reports a changed AI number.
		GameCharaStatus.ParamData param = GetCharaParam();
		if( !param.IsAiChage() ){
			return false;
		}
		GameCharaAIBase aiData = CreateAiData( param.aiNoNow );
		// ターン履歴などは前のAIから引き継ぐ
		if( m_aiData != null ){
			// The new AI copies state from the old one before it replaces it.
			aiData.GameCharaAIBaseCopy( m_aiData );
		}
		m_aiData = aiData;
		// Marks the change as handled, so later calls return false until the AI number changes
		// again.
		param.ChangeAiNoEnd();
		return true;
	}

	/// <summary>
	/// AI番号からAIを作る（番号 n は GameCharaAIType + 3桁以上の番号 のクラス）
	/// </summary>
	private GameCharaAIBase CreateAiData( int aiNo )
	{
		// これ以上の番号はLuaスクリプトのAI（キャラデータにスクリプトがある）
		if( aiNo >= (int)Game.Utility.s_c_aiScriptEnable ){
			return new GameCharaAIScript( this );
		}
		// The number is padded to three digits: 7 looks up GameCharaAIType007 and 123 looks up
		// GameCharaAIType123. A bare type name is resolved from the calling assembly and the core
		// library.
		System.Type type = System.Type.GetType( "GameCharaAIType" + aiNo.ToString( "000" ) );
		// A missing type, or one that does not derive from GameCharaAIBase, falls back to the base
		// AI with a warning.
		if( type == null || !type.IsSubclassOf( typeof( GameCharaAIBase ) ) ){
			Debug.LogWarning( "GameCharaAIType" + aiNo + " not found" );
			return new GameCharaAIBase( this );
		}
		// This character is passed as the only constructor argument, so each AI class needs a
		// constructor that accepts it, or the call throws.
		return (GameCharaAIBase)System.Activator.CreateInstance( type, this );
	}

	//==========================================================================
	// モデル

	public Transform transform
	{
		// Null until a model is set.
		get { return ( m_model != null ) ? m_model.transform : null; }
	}

	public void SetModelData( GameObject modelAnchor, GameObject modelRoot, GameObject model )
	{
		// Setting a model resets every model-dependent cache and state, including the weapon slots
		// and the queued motion, and returns the step to Wait.
		m_modelAnchor	= modelAnchor;
		m_modelRoot		= modelRoot;
		m_model			= model;
		m_jointList.Clear();
		m_effectJointList.Clear();
		m_weapon		= new GameObject[4, 2];
		m_motionId		= GlobalWork.MotionID.None;
		m_motionClip	= string.Empty;
		m_nextMotion	= false;
		m_step			= Step.Wait;
		if( m_model == null ){
			return;
		}
		// Effect joints are collected in order and the search stops at the first missing index.
		for( int i = 0; i < EFFECT_JOINT_MAX; i++ ){
			GameObject joint = Utility.getGameObject( m_model, "eff_" + i );
			if( joint == null ){
				break;
			}
			m_effectJointList.Add( joint );
		}
		m_motionId = GlobalWork.MotionID.Fw;
		// Starts the idle loop at once with no cross-fade; the motion name table is not reset here
		// and is built only once for this object.
		PlayClip( GetMotionName()[(int)GlobalWork.MotionID.Fw], WrapMode.Loop, 0.0f );
	}

	public GameObject GetModelAnchor()
	{
		return m_modelAnchor;
	}

	public GameObject GetModelData()
	{
		return m_model;
	}

	/// <summary>
	/// ジョイントのオブジェクト（None系はモデル自身）
	/// </summary>
	public GameObject GetJointObject( GlobalWork.JointType type )
	{
		// Lookups go through the cache; the first request for a type resolves a named child, an
		// effect joint, or the model itself, and stores the result.
		if( m_model == null ){
			return null;
		}
		GameObject joint;
		if( m_jointList.TryGetValue( type, out joint ) ){
			return joint;
		}
		string name = GetJointName( type );
		if( name != null ){
			joint = Utility.getGameObject( m_model, name );
		} else {
			// Enum subtraction gives the offset from Effect0; Effect0 plus 1 gives the second eff
			// joint. A type before Effect0, or past the collected joints, falls back to the model.
			int effectIndex = type - GlobalWork.JointType.Effect0;
			joint = ( effectIndex >= 0 && effectIndex < m_effectJointList.Count ) ? m_effectJointList[effectIndex] : m_model;
		}
		m_jointList[type] = joint;
		return joint;
	}

	private static string GetJointName( GlobalWork.JointType type )
	{
		switch( type ){
		case GlobalWork.JointType.Model:		return GlobalWork.s_jointOnjName[(int)GlobalWork.PartsType.Body];
		case GlobalWork.JointType.Shadow:		return GlobalWork.s_jointOnjName[(int)GlobalWork.PartsType.Shadow];
		case GlobalWork.JointType.WeaponL:		return GlobalWork.s_jointOnjName[(int)GlobalWork.PartsType.L_weapon];
		case GlobalWork.JointType.WeaponR:		return GlobalWork.s_jointOnjName[(int)GlobalWork.PartsType.R_weapon];
		case GlobalWork.JointType.WeaponEx1:	return GlobalWork.s_jointOnjName[(int)GlobalWork.PartsType.Ex_weapon_1];
		case GlobalWork.JointType.WeaponEx2:	return GlobalWork.s_jointOnjName[(int)GlobalWork.PartsType.Ex_weapon_2];
		case GlobalWork.JointType.Effect:		return "eff_center";
		case GlobalWork.JointType.Status:		return "status";
		// Types not listed, which include the numbered effect joints, return null so that
		// GetJointObject uses the effect index path.
		default:								return null;
		}
	}

	public int GetJointObjectEffectCount()
	{
		return m_effectJointList.Count;
	}

	/// <summary>
	/// ジョイントの位置（ローカルはキャラルート内の座標）
	/// </summary>
	public Vector3 GetJointPos( GlobalWork.JointType type, bool worldPos = false )
	{
		GameObject joint = GetJointObject( type );
		if( joint == null ){
			return Vector3.zero;
		}
		if( worldPos ){
			return joint.transform.position;
		}
		// Only the root's x scale is used, so this expects uniform scaling.
		float scale = m_modelRoot.transform.lossyScale.x;
		Vector3 offset = joint.transform.position - m_model.transform.position;
		// The world offset from the model to the joint is divided by the root scale and added to
		// the model's local position; with scale 2 and a joint 100 world units above the model,
		// the result is 50 local units above it. A zero scale leaves the offset unscaled.
		return m_model.transform.localPosition + offset * ( ( scale != 0.0f ) ? 1.0f / scale : 1.0f );
	}

	/// <summary>
	/// モーションの向き（プレイヤーは左、敵は右を向き、モーションごとの回転量を足す）
	/// </summary>
	public Quaternion GetCharaMotionRotQ( GlobalWork.MotionID motionId )
	{
		// Motions with no entry in the switch, or a missing model master, keep a rotation of 0.
		float rot = 0.0f;
		MessageData.UnitModelDataMaster master = GetModelDataMaster();
		if( master != null ){
			switch( motionId ){
			case GlobalWork.MotionID.Fw:				rot = master.motion_fw_rot;				break;
			case GlobalWork.MotionID.Normal_Atk:		rot = master.motion_atk_rot;			break;
			case GlobalWork.MotionID.Special_Action:	rot = master.motion_special_act_rot;	break;
			case GlobalWork.MotionID.Skill_1_Atk:		rot = master.motion_skill_hit_1_rot;	break;
			case GlobalWork.MotionID.Skill_2_Atk:		rot = master.motion_skill_hit_2_rot;	break;
			case GlobalWork.MotionID.Skill_3_Atk:		rot = master.motion_skill_hit_3_rot;	break;
			case GlobalWork.MotionID.Skill_4_Atk:		rot = master.motion_skill_hit_4_rot;	break;
			case GlobalWork.MotionID.Skill_5_Atk:		rot = master.motion_skill_hit_5_rot;	break;
			case GlobalWork.MotionID.Skill_6_Atk:		rot = master.motion_skill_hit_6_rot;	break;
			case GlobalWork.MotionID.Skill_7_Atk:		rot = master.motion_skill_hit_7_rot;	break;
			case GlobalWork.MotionID.Skill_8_Atk:		rot = master.motion_skill_hit_8_rot;	break;
			}
		}
		if( m_partySide == GlobalWork.PartySideType.Player ){
			// The per-motion rotation mirrors between sides; a rotation of 30 gives 240 degrees
			// for a player and 120 for an enemy.
			return Quaternion.Euler( 0.0f, 270.0f - rot, 0.0f );
		}
		return Quaternion.Euler( 0.0f, 90.0f + rot, 0.0f );
	}

	private MessageData.UnitModelDataMaster GetModelDataMaster()
	{
		INetReqQuests_decideQuest.SBattleUnit unit = GetResponceUnit();
		return ( unit == null ) ? null : GameManager.getUnitModelDataMaster( unit.model_unit_id );
	}

	//--------------------------------------------------------------------------
	// 武器・ライン演出

	public void SetWeaponObject( GameObject weapon, GameObject weapon_2, int index )
	{
		// The index must be 0 to 3 to fit the slot array.
		m_weapon[index, 0] = weapon;
		m_weapon[index, 1] = weapon_2;
	}

	/// <summary>
	/// 2本目の武器を持つ（スキル攻撃中）
	/// </summary>
	private void ChangeWeapon( bool second )
	{
		// Slots lacking either object are left untouched; passing true shows the second weapon and
		// hides the first.
		for( int i = 0; i < m_weapon.GetLength( 0 ); i++ ){
			if( m_weapon[i, 0] == null || m_weapon[i, 1] == null ){
				continue;
			}
			m_weapon[i, 0].SetActive( !second );
			m_weapon[i, 1].SetActive( second );
		}
	}

	public void ClearWeaponLineEffectData()
	{
		m_weaponLineEffect.Clear();
	}

	public void SetWeaponLineEffectData( GameObject effect )
	{
		m_weaponLineEffect.Add( effect );
	}

	public void SetWeaponLineEffectEnable( bool enable )
	{
		// Null entries are skipped, so destroyed or unset effects do not stop the rest from
		// toggling.
		foreach( GameObject effect in m_weaponLineEffect ){
			if( effect != null ){
				effect.SetActive( enable );
			}
		}
	}

	public void ClearMoveLineEffectData()
	{
		m_moveLineEffect.Clear();
	}

	public void SetMoveLineEffectData( GameObject effect )
	{
		m_moveLineEffect.Add( effect );
	}

	public void SetMoveLineEffectEnable( bool enable )
	{
		foreach( GameObject effect in m_moveLineEffect ){
			if( effect != null ){
				effect.SetActive( enable );
			}
		}
	}

	//==========================================================================
	// モーション

	/// <summary>
	/// モーション名（MotionIDの番号で引く、モーションが無いものは空文字）
	/// </summary>
	public string[] GetMotionName()
	{
		// Built once and cached; if the unit data is unavailable on the first call, every name
		// stays empty for this object's lifetime.
		if( m_motionName != null ){
			return m_motionName;
		}
		// The array is sized to the largest enum value plus one; if the highest value is 40, it
		// gets 41 entries.
		int max = 0;
		foreach( GlobalWork.MotionID id in System.Enum.GetValues( typeof( GlobalWork.MotionID ) ) ){
			max = System.Math.Max( max, (int)id + 1 );
		}
		m_motionName = new string[max];
		MessageData.UnitModelDataMaster master = GetModelDataMaster();
		foreach( GlobalWork.MotionID id in System.Enum.GetValues( typeof( GlobalWork.MotionID ) ) ){
			// Negative IDs have no slot; gaps in the enum numbering are filled with empty strings
			// by the loop below.
			if( (int)id >= 0 ){
				string name = ( master != null ) ? GetMotionNameMaster( master, id ) : null;
				m_motionName[(int)id] = ( name != null ) ? name : string.Empty;
			}
		}
		for( int i = 0; i < max; i++ ){
			if( m_motionName[i] == null ){
				m_motionName[i] = string.Empty;
			}
		}
		return m_motionName;
	}

	private static string GetMotionNameMaster( MessageData.UnitModelDataMaster m, GlobalWork.MotionID id )
	{
		switch( id ){
		case GlobalWork.MotionID.Fw:				return m.motion_fw;
		// The end of a damage reaction reuses the idle clip.
		case GlobalWork.MotionID.DmgEnd:			return m.motion_fw;
		case GlobalWork.MotionID.Dmg:				return m.motion_dmg;
		case GlobalWork.MotionID.Move:				return m.motion_trans;
		case GlobalWork.MotionID.Normal_Atk:		return m.motion_atk;
		case GlobalWork.MotionID.Normal_AtkMove:	return m.motion_atk_move;
		case GlobalWork.MotionID.Normal_AtkBack:	return m.motion_atk_back;
		case GlobalWork.MotionID.Special_Start:		return m.motion_special_start;
		case GlobalWork.MotionID.Special_Action:	return m.motion_special_act;
		case GlobalWork.MotionID.Special_End:		return m.motion_special_end;
		case GlobalWork.MotionID.Skill_1_Atk:		return m.motion_skill_hit_1;
		case GlobalWork.MotionID.Skill_1_AtkMove:	return m.motion_skill_start_1;
		case GlobalWork.MotionID.Skill_1_AtkBack:	return m.motion_skill_end_1;
		case GlobalWork.MotionID.Skill_2_Atk:		return m.motion_skill_hit_2;
		case GlobalWork.MotionID.Skill_2_AtkMove:	return m.motion_skill_start_2;
		case GlobalWork.MotionID.Skill_2_AtkBack:	return m.motion_skill_end_2;
		case GlobalWork.MotionID.Skill_3_Atk:		return m.motion_skill_hit_3;
		case GlobalWork.MotionID.Skill_3_AtkMove:	return m.motion_skill_start_3;
		case GlobalWork.MotionID.Skill_3_AtkBack:	return m.motion_skill_end_3;
		case GlobalWork.MotionID.Skill_4_Atk:		return m.motion_skill_hit_4;
		case GlobalWork.MotionID.Skill_4_AtkMove:	return m.motion_skill_start_4;
		case GlobalWork.MotionID.Skill_4_AtkBack:	return m.motion_skill_end_4;
		case GlobalWork.MotionID.Skill_5_Atk:		return m.motion_skill_hit_5;
		case GlobalWork.MotionID.Skill_5_AtkMove:	return m.motion_skill_start_5;
		case GlobalWork.MotionID.Skill_5_AtkBack:	return m.motion_skill_end_5;
		case GlobalWork.MotionID.Skill_6_Atk:		return m.motion_skill_hit_6;
		case GlobalWork.MotionID.Skill_6_AtkMove:	return m.motion_skill_start_6;
		case GlobalWork.MotionID.Skill_6_AtkBack:	return m.motion_skill_end_6;
		case GlobalWork.MotionID.Skill_7_Atk:		return m.motion_skill_hit_7;
		case GlobalWork.MotionID.Skill_7_AtkMove:	return m.motion_skill_start_7;
		case GlobalWork.MotionID.Skill_7_AtkBack:	return m.motion_skill_end_7;
		case GlobalWork.MotionID.Skill_8_Atk:		return m.motion_skill_hit_8;
		case GlobalWork.MotionID.Skill_8_AtkMove:	return m.motion_skill_start_8;
		case GlobalWork.MotionID.Skill_8_AtkBack:	return m.motion_skill_end_8;
		default:									return string.Empty;	// 攻撃終了モーションは無い
		}
	}

	public GlobalWork.MotionID GetPlayMotionId()
	{
		return m_motionId;
	}

	/// <summary>
	/// モーション再生（死亡中は受け付けない）
	/// </summary>
	public void SetMotion( GlobalWork.MotionID motionId, WrapMode mode, float interTime )
	{
		// Ignored during death so that the death clip cannot be replaced; this also makes any
		// queued next motion harmless once dying starts.
		if( m_model == null || IsDeadStep() ){
			return;
		}
		m_motionId		= motionId;
		m_nextMotion	= false;
		// Any new motion cancels the queued one; a negative ID plays an empty clip, which PlayClip
		// skips.
		PlayClip( ( (int)motionId >= 0 ) ? GetMotionName()[(int)motionId] : string.Empty, mode, interTime );
		// やられ顔（顔のあるモデルのみ）
		GameObject face = GetJointObject( GlobalWork.JointType.Model );
		// Face changes apply only when the model joint has a renderer; only Dmg and Fw change the
		// face, and other motions leave it as it is.
		if( face == null || face.renderer == null ){
			return;
		}
		if( motionId == GlobalWork.MotionID.Dmg ){
			m_charaManager.ChangeFace( m_partySide, GetPartyId(), GlobalWork.FaceType.Damage );
		} else if( motionId == GlobalWork.MotionID.Fw ){
			m_charaManager.ChangeFace( m_partySide, GetPartyId(), GlobalWork.FaceType.Default );
		}
	}

	/// <summary>
	/// 今のモーション（1回再生）の後に再生するモーション
	/// </summary>
	public void SetNextMotion( GlobalWork.MotionID motionId, WrapMode mode, float interTime )
	{
		if( m_model == null || IsDeadStep() ){
			return;
		}
		// A later call overwrites the queued motion; only one can wait at a time.
		m_nextMotion			= true;
		m_nextMotionId			= motionId;
		m_nextMotionWrap		= mode;
		m_nextMotionInterTime	= interTime;
	}

	private void PlayClip( string clip, WrapMode mode, float interTime )
	{
		// Time and wrap mode reset even if the clip does not exist, so IsMotionEnd treats a
		// missing clip as ended once MOTION_TIME_MIN has passed.
		m_motionClip	= ( clip != null ) ? clip : string.Empty;
		m_motionWrap	= mode;
		m_motionTime	= 0.0f;
		Animation anim	= m_model.animation;
		if( anim == null || m_motionClip == string.Empty || anim.GetClip( m_motionClip ) == null ){
			return;
		}
		// The wrap mode is applied to the Animation before playback starts; a positive blend time
		// cross-fades, and zero switches at once.
		anim.wrapMode = mode;
		if( interTime > 0.0f ){
			anim.CrossFade( m_motionClip, interTime );
		} else {
			anim.Play( m_motionClip );
		}
	}

	/// <summary>
	/// 1回再生のモーションが終わったか（ループは常に終わり扱い）
	/// </summary>
	private bool IsMotionEnd()
	{
		// A looping motion counts as ended immediately, so a motion queued behind a loop plays on
		// the next frame.
		if( m_motionWrap == WrapMode.Loop ){
			return true;
		}
		if( m_motionTime >= MOTION_TIME_MAX ){
			return true;
		}
		// For a one-shot clip, 0.05 s in gives false, 0.5 s in checks whether the clip is still
		// playing, and 2.0 s in gives true regardless.
		if( m_motionTime < MOTION_TIME_MIN ){
			return false;
		}
		Animation anim = m_model.animation;
		return ( anim == null || m_motionClip == string.Empty || !anim.IsPlaying( m_motionClip ) );
	}

	private void UpdateMotion( float deltaTime )
	{
		m_motionTime += deltaTime;
		// The queued motion goes through SetMotion, so it obeys the death lock and clears the
		// queue.
		if( m_nextMotion && IsMotionEnd() ){
			SetMotion( m_nextMotionId, m_nextMotionWrap, m_nextMotionInterTime );
		}
	}

	//==========================================================================
	// ボイス

	public void PlayCharaVoice( VoiceType type )
	{
		INetReqQuests_decideQuest.SBattleUnit unit = GetResponceUnit();
		if( unit == null ){
			return;
		}
		MessageData.UnitVoiceMaster voice = GameManager.getUnitVoiceMaster( unit.unit_id );
		if( voice == null ){
			return;
		}
		// Stays -1, and nothing plays, when the type has no mapping or its candidate list is
		// empty.
		int voiceId = -1;
		switch( type ){
		case VoiceType.Atk:					voiceId = voice.btl_atk;			break;
		case VoiceType.Def:					voiceId = voice.btl_def;			break;
		case VoiceType.Dead:				voiceId = voice.btl_dead;			break;
		case VoiceType.Special2d:			voiceId = voice.btl_special_skill_2d;	break;
		case VoiceType.SubIn:				voiceId = voice.btl_sub_in;			break;
		case VoiceType.Skill:
			// 敵のスキルは専用のボイス
			voiceId = ( m_partySide == GlobalWork.PartySideType.Player || Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Arena ) ? voice.btl_skill : voice.enemy_btl_skill;
			break;
		case VoiceType.Skill2d:
			// The list is used only when its source string is not empty.
			if( !string.IsNullOrEmpty( voice.json_btl_skill_2d ) ){ voiceId = PickVoice( voice.btl_skill_2d ); }
			break;
		case VoiceType.Special2dPrepare:
			if( !string.IsNullOrEmpty( voice.json_btl_special_skill ) ){ voiceId = PickVoice( voice.btl_special_skill ); }
			break;
		case VoiceType.Mvp:
			if( !string.IsNullOrEmpty( voice.json_btl_clear_mvp ) ){ voiceId = PickVoice( voice.btl_clear_mvp ); }
			break;
		}
		if( voiceId >= 0 ){
			SystemManager.getSoundManager().PlayVoice( voiceId );
		}
	}

	/// <summary>
	/// 候補からランダムに1つ
	/// </summary>
	private static int PickVoice( List<int> list )
	{
		if( list == null || list.Count == 0 ){
			return -1;
		}
		// The integer Range excludes its maximum, so any index from 0 to Count-1 can be picked.
		return list[UnityEngine.Random.Range( 0, list.Count )];
	}

	//==========================================================================
	// 移動

	/// <summary>
	/// 登場（画面外から立ち位置へ歩いてくる）
	/// </summary>
	public void MoveInStart( bool subIn = false )
	{
		if( m_model == null ){
			return;
		}
		// Placed at the start position requested with the extra flag set, then moved to the plain
		// start position over MOVE_IN_TIME.
		m_model.transform.localPosition	= m_charaManager.GetCharaStartPosVector3Location( m_partySide, m_partyCharaId, true );
		m_model.transform.localRotation	= GetCharaMotionRotQ( GlobalWork.MotionID.Fw );
		MoveStart( m_charaManager.GetCharaStartPosVector3Location( m_partySide, m_partyCharaId ), MOVE_IN_TIME, Step.MoveIn );
		SetMotion( GlobalWork.MotionID.Move, WrapMode.Loop, 0.1f );
		if( subIn ){
			PlayCharaVoice( VoiceType.SubIn );
		}
	}

	public bool IsMoveInEnd()
	{
		// Also true when the move never started, such as when there is no model.
		return ( m_step != Step.MoveIn );
	}

	/// <summary>
	/// 前進（次のバトルへ画面外に走っていく）
	/// </summary>
	public void AdvanceMoveStart()
	{
		if( m_model == null ){
			return;
		}
		Vector3 to	= m_model.transform.localPosition;
		// A player at x = -300 runs to -1500; an enemy at 300 runs to 1500.
		to.x		+= ( m_partySide == GlobalWork.PartySideType.Player ) ? -ADVANCE_DISTANCE : ADVANCE_DISTANCE;
		MoveStart( to, ADVANCE_TIME, Step.Advance );
		SetMotion( GlobalWork.MotionID.Move, WrapMode.Loop, 0.1f );
	}

	public bool IsAdvanceMoveEnd()
	{
		return ( m_step != Step.Advance );
	}

	/// <summary>
	/// 中断からの復帰（登場演出なしで立ち位置に置く）
	/// </summary>
	public void ComebackStart()
	{
		if( m_model == null ){
			return;
		}
		// Restores a character at its standing position without entry movement, death effects or
		// drops.
		GameCharaStatus.ParamData param = GetCharaParam();
		m_model.transform.localPosition	= m_charaManager.GetCharaStartPosVector3Location( m_partySide, m_partyCharaId );
		m_model.transform.localRotation	= GetCharaMotionRotQ( GlobalWork.MotionID.Fw );
		if( param.enable && param.dead ){
			// 敵は消えている、プレイヤーは倒れている
			MessageData.UnitModelDataMaster master = GetModelDataMaster();
			if( m_partySide == GlobalWork.PartySideType.Enemy ){
				m_model.SetActive( false );
			} else if( master != null ){
				// Enemies are hidden; players play the lying-down loop if model data exists, and
				// the step goes straight to DeadWait.
				PlayClip( master.motion_dead2, WrapMode.Loop, 0.0f );
			}
			m_motionId	= GlobalWork.MotionID.None;
			m_step		= Step.DeadWait;
			return;
		}
		SetMotion( GlobalWork.MotionID.Fw, WrapMode.Loop, 0.0f );
		m_step = Step.Wait;
	}

	private void MoveStart( Vector3 to, float time, Step step )
	{
		// The move starts from the current position, so a move begun mid-way continues from
		// wherever the model stands; the model must be set.
		m_moveFrom		= m_model.transform.localPosition;
		m_moveTo		= to;
		m_stepTime		= time;
		m_stepTimer		= 0.0f;
		m_step			= step;
		SetMoveLineEffectEnable( true );
	}

	/// <summary>
	/// 移動の更新（着いたら次のステップ）
	/// </summary>
	private void UpdateMove( float deltaTime, Step nextStep )
	{
		m_stepTimer += deltaTime;
		// A zero duration arrives at once; with a duration of 0.8 and 0.4 elapsed, the rate is 0.5
		// and the model is halfway.
		float rate = ( m_stepTime > 0.0f ) ? Mathf.Min( m_stepTimer / m_stepTime, 1.0f ) : 1.0f;
		m_model.transform.localPosition = Vector3.Lerp( m_moveFrom, m_moveTo, rate );
		if( rate < 1.0f ){
			return;
		}
		SetMoveLineEffectEnable( false );
		// The current step decides what follows arrival: the attack approach starts the attack
		// motion, the return ends the attack, and other moves go idle and take nextStep.
		switch( m_step ){
		case Step.AttackMove:
			AttackMotionStart();
			break;
		case Step.AttackBack:
			AttackEnd();
			break;
		default:
			m_model.transform.localRotation = GetCharaMotionRotQ( GlobalWork.MotionID.Fw );
			SetMotion( GlobalWork.MotionID.Fw, WrapMode.Loop, 0.2f );
			m_step = nextStep;
			break;
		}
	}

	/// <summary>
	/// 攻撃移動の時間（ユニットの速度から）
	/// </summary>
	private float GetMoveTime( Vector3 from, Vector3 to, bool back )
	{
		INetReqQuests_decideQuest.SBattleUnit unit = GetResponceUnit();
		float speed = MOVE_SPEED_DEFAULT;
		if( unit != null ){
			int unitSpeed = back ? unit.back_speed : unit.move_speed;
			if( unitSpeed > 0 ){
				speed = unitSpeed;
			}
		}
		// Distance over speed, clamped to 0.1 to 1.0 s: 600 units at 1500 per second take 0.4 s,
		// 3000 units are capped at 1.0 s, and 50 units are raised to 0.1 s.
		return Mathf.Clamp( ( to - from ).magnitude / speed, 0.1f, 1.0f );
	}

	//==========================================================================
	// 攻撃

	/// <summary>
	/// 攻撃開始（攻撃情報はキャラマネージャーが設定済み）
	/// </summary>
	public void AttackStart( float startWait )
	{
		GameCharaStatus.ParamData param		= GetCharaParam();
		// Attack data must already be filled; attackNow stays true until AttackEnd, or until death
		// ends the act.
		param.attackData.attackNow			= true;
		m_attackWaitTimer					= startWait;
		m_charaZoom							= false;
		m_step								= Step.AttackWait;
		// スキルを続けて使ったときの組み合わせ
		if( m_partySide == GlobalWork.PartySideType.Player && Game.Utility.IsSp( param.attackData.attackId ) ){
			CombinationCheck();
		}
	}

	/// <summary>
	/// 攻撃開始までの待ち時間を縮める
	/// </summary>
	public void AttackWaitTimerMul( float rate )
	{
		// Only has an effect while in AttackWait; a rate of 0.5 halves the time left.
		m_attackWaitTimer *= rate;
	}

	private void UpdateAttackWait( float deltaTime )
	{
		m_attackWaitTimer -= deltaTime;
		if( m_attackWaitTimer > 0.0f ){
			return;
		}
		GameCharaStatus.ParamData param = GetCharaParam();
		if( Game.Utility.IsSp( param.attackData.attackId ) ){
			// Skill attacks switch to the second weapon before any movement; AttackEnd and
			// DeadStart switch back.
			ChangeWeapon( true );
		}
		// 特殊攻撃はキャラにズームしてから
		if( m_partySide == GlobalWork.PartySideType.Player &&
			param.attackData.attackId == Game.Utility.AttackId.Special && param.attackData.spAttackNum >= 5 ){
			// The zoom path waits in AttackZoom, playing the approach motion, until the screen
			// ends its zoom, and then continues through AttackMoveStart.
			m_charaZoom = true;
			Game.Utility.s_gameScreen.CharaZoomRequest( m_partySide, GetPartyId(), ZOOM_END_TIME, -ZOOM_OFFSET_X, Game.Utility.GetSkillNum5Type( param.attackData.spAttackId ) );
			SetMotion( param.attackData.attackMoveMotionId, WrapMode.Loop, 0.1f );
			m_step = Step.AttackZoom;
			return;
		}
		AttackMoveStart();
	}

	private void AttackMoveStart()
	{
		GameCharaStatus.ParamData param = GetCharaParam();
		// When no approach is needed the attack motion starts on the spot; Unity's Vector3
		// equality allows a tiny tolerance.
		if( param.attackData.attackEndPos == param.attackData.attackStartPos ){
			AttackMotionStart();
			return;
		}
		Vector3 from = m_model.transform.localPosition;
		MoveStart( param.attackData.attackEndPos, GetMoveTime( from, param.attackData.attackEndPos, false ), Step.AttackMove );
		SetMotion( param.attackData.attackMoveMotionId, WrapMode.Loop, 0.1f );
	}

	/// <summary>
	/// 攻撃モーションの開始：ダメージリクエストを出す
	/// </summary>
	private void AttackMotionStart()
	{
		GameCharaStatus.ParamData param		= GetCharaParam();
		Game.Utility.AttackId attackId		= param.attackData.attackId;
		// Faces the attack motion's direction and plays it once, so UpdateAttack can wait for it
		// to end.
		m_model.transform.localRotation		= GetCharaMotionRotQ( param.attackData.attackMotionId );
		SetMotion( param.attackData.attackMotionId, WrapMode.Once, 0.1f );
		SetWeaponLineEffectEnable( true );
		PlayCharaVoice( Game.Utility.IsSp( attackId ) ? VoiceType.Skill : VoiceType.Atk );
		// These notices go only to zoomed specials, which were marked in UpdateAttackWait.
		if( m_charaZoom ){
			Game.Utility.s_gameScreen.CharaZoomAttackMotionStart();
			Game.Utility.s_gameScreen.PerformanceSkillNum5( Game.Utility.GetSkillNum5Type( param.attackData.spAttackId ) );
		}
		// 組み合わせスキルは先に1発目として出す
		if( m_combinationDamage ){
			// The combination damage fires alone first; the flag is then cleared, so
			// ResetCombination in AttackEnd does not remove the entry a second time.
			Game.Utility.s_gameScreen.PerformanceComboSkill( m_combinationSkill, m_partySide, GetPartyId() );
			m_damageManager.DamageRequestOne( m_partySide, GetPartyId(), true );
			m_damageManager.RemoveAttackDamage( m_partySide, GetPartyId(), false );
			m_combinationDamage = false;
		}
		// The regular damage request follows, after any combination hit.
		m_damageManager.DamageRequest( m_partySide, GetPartyId() );
		m_stepTimer		= 0.0f;
		m_step			= Step.Attack;
	}

	/// <summary>
	/// 攻撃モーションとダメージ処理の終了を待って戻る
	/// </summary>
	private void UpdateAttack()
	{
		// Both the attack motion and the damage manager must be finished before the character
		// leaves the Attack step.
		if( !IsMotionEnd() ){
			return;
		}
		// ダメージ処理が待機に戻るまで（ダメージの部品はリストの番号で並ぶ）
		if( !m_damageManager.IsDamageRequestOk( m_partySide, m_partyCharaId ) ){
			return;
		}
		GameCharaStatus.ParamData param = GetCharaParam();
		SetWeaponLineEffectEnable( false );
		Vector3 from = m_model.transform.localPosition;
		// With no approach, there is no return trip and the attack ends in place.
		if( from == param.attackData.attackStartPos ){
			AttackEnd();
			return;
		}
		m_model.transform.localRotation = GetCharaMotionRotQ( GlobalWork.MotionID.Fw );
		// The return trip uses the unit's back speed.
		MoveStart( param.attackData.attackStartPos, GetMoveTime( from, param.attackData.attackStartPos, true ), Step.AttackBack );
		SetMotion( param.attackData.attackBackMotionId, WrapMode.Loop, 0.1f );
	}

	/// <summary>
	/// 攻撃終了：行動済みにして待機へ
	/// </summary>
	private void AttackEnd()
	{
		GameCharaStatus.ParamData param		= GetCharaParam();
		// Restores the first weapon and the idle pose before marking the act as done and telling
		// the manager.
		ChangeWeapon( false );
		m_model.transform.localRotation		= GetCharaMotionRotQ( GlobalWork.MotionID.Fw );
		SetMotion( GlobalWork.MotionID.Fw, WrapMode.Loop, 0.2f );
		param.attackData.attackNow			= false;
		param.attackData.attackEnd			= true;
		// Drops any unused combination entry, so a pairing that never fired cannot carry into a
		// later turn.
		ResetCombination();
		m_charaManager.ConditionEndActProgress( m_partySide, GetPartyId() );
		m_step								= Step.Wait;
	}

	//--------------------------------------------------------------------------
	// 組み合わせスキル

	/// <summary>
	/// 直前にスキルを使ったキャラとの組み合わせを決める
	/// </summary>
	private void CombinationCheck()
	{
		// The combo count is how many skills were queued before this one; the check stops when
		// none were, or when this character is already paired.
		int combo = m_charaManager.GetSkillCombo();
		if( combo <= 0 || m_combinationSkill != null ){
			return;
		}
		// The most recent skill user, at index combo-1, is mapped to a position and its character
		// is fetched; it is used without a null check.
		GlobalWork.PartyCharaID	prevId		= m_charaManager.GetCharaLocation( m_partySide, m_charaManager.GetSkillCharaId( combo - 1 ) );
		GameCharaBase			prevChara	= m_charaManager.GetCharaBaseObjectOrigin( m_partySide, prevId );
		if( prevChara == this || prevChara.m_combinationSkill != null ){
			return;
		}
		// 先に攻撃する方が組み合わせの1発目を出す
		if( prevChara.DecisionCombination( m_partyCharaId, 0 ) && !DecisionCombination( prevId, 1 ) ){
			prevChara.ResetCombination();
		}
	}

	/// <summary>
	/// 組み合わせスキルの決定
	/// </summary>
	/// <param name="partner">相手（リストの番号）</param>
	/// <param name="order">0:先に攻撃する側（組み合わせのダメージを持つ） 1:後の側</param>
	public bool DecisionCombination( GlobalWork.PartyCharaID partner, int order )
	{
		// Repeated calls are idempotent: an existing pairing succeeds only for the same partner.
		if( m_combinationSkill != null ){
			return ( m_combinationPartner == partner );
		}
		GameCharaStatus.ParamData param = GetCharaParam();
		// まだ攻撃を出していないスキル攻撃のみ
		if( m_step != Step.AttackWait || !Game.Utility.IsSp( param.attackData.attackId ) ){
			return false;
		}
		// The first combination skill that lists the partner as either member is taken.
		foreach( GlobalWork.CombinationSkill skill in Game.Utility.s_gameScreen.GetCombinationSkill( m_partySide, m_partyCharaId ) ){
			if( skill.chara1 != partner && skill.chara2 != partner ){
				continue;
			}
			if( order == 0 ){
				List<GlobalWork.PartyCharaID> targetList = m_charaManager.GetTargetList( m_partySide );
				if( targetList == null || targetList.Count == 0 ){
					return false;
				}
				// 組み合わせのダメージを先頭に入れる
				m_combinationDamage = ( m_damageManager.AddAttackDamage( m_partySide, GetPartyId(), new List<INetReqQuests_decideQuest.SEffect>{ skill.effect }, targetList, false, true ) > 0 );
			}
			m_combinationSkill		= skill;
			m_combinationPartner	= partner;
			m_combinationOrder		= order;
			return true;
		}
		return false;
	}

	/// <summary>
	/// 組み合わせスキルの取り消し
	/// </summary>
	public void ResetCombination()
	{
		// The extra damage entry is removed only if this character still holds it.
		if( m_combinationDamage ){
			m_damageManager.RemoveAttackDamage( m_partySide, GetPartyId(), false );
			m_combinationDamage = false;
		}
		m_combinationSkill		= null;
		m_combinationPartner	= GlobalWork.PartyCharaID.None;
		m_combinationOrder		= 0;
	}

	//==========================================================================
	// 防御・麻痺

	/// <summary>
	/// 防御（この行動で行動済み）
	/// </summary>
	public void GuardStart( float startWait )
	{
		GameCharaStatus.ParamData param = GetCharaParam();
		param.guardNow	= true;
		// The act is marked done and the guard effect starts even without a model; only the
		// animation and step need one.
		param.ActEnd();
		m_charaManager.EffectActionGuard( m_partySide, GetPartyId() );
		if( m_model == null ){
			return;
		}
		SetMotion( GlobalWork.MotionID.Fw, WrapMode.Loop, 0.1f );
		m_stepTimer		= 0.0f;
		// A start wait of 0.5 keeps the character in Guard for 0.8 s.
		m_stepTime		= startWait + GUARD_TIME;
		m_step			= Step.Guard;
	}

	/// <summary>
	/// 麻痺しているとこのターンは行動できない
	/// </summary>
	public void ParalysisStart()
	{
		GameCharaStatus.ParamData param = GetCharaParam();
		if( !param.enable || param.dead ){
			return;
		}
		// Either paralysis strength uses up the turn and plays a damage reaction that settles into
		// DmgEnd.
		if( !param.CheckCondition( Game.Utility.conditionType.Paralysis ) && !param.CheckCondition( Game.Utility.conditionType.S_Paralysis ) ){
			return;
		}
		param.ActEnd();
		SetMotion( GlobalWork.MotionID.Dmg, WrapMode.Once, 0.0f );
		SetNextMotion( GlobalWork.MotionID.DmgEnd, WrapMode.Loop, 0.0f );
	}

	public bool IsWaitProc()
	{
		// Callers use this as the idle check, so a running knock-back zoom also counts as busy.
		return ( m_step == Step.Wait && !m_blowOff );
	}

	//==========================================================================
	// ターン終了ダメージ（毒・聖霊召喚の状態）と自然回復

	/// <param name="rate">ダメージの揺らぎ</param>
	/// <param name="targetAllDead">相手が全滅している（このダメージでは倒れない）</param>
	public void TurnEndDamage( float rate, bool targetAllDead )
	{
		// The timer resets first, so a dead or disabled character reports as finished at once.
		m_turnEndDamageTimer = 0.0f;
		GameCharaStatus.ParamData param = GetCharaParam();
		if( !param.enable || param.dead ){
			return;
		}
		int hpMax	= param.GetHpMax();
		// Healing adds the skill and equipment correction to any auto-recovery condition rate;
		// with 2000 maximum HP and a total of 0.05, it heals 100, and any positive rate heals at
		// least 1.
		float heal	= m_charaManager.GetSkillAndEquipHpAutoRecoveryCorrection( m_partySide, GetPartyId() );
		if( param.CheckCondition( Game.Utility.conditionType.HpAutoRecovery ) ){
			heal += param.GetConditionParam( Game.Utility.conditionType.HpAutoRecovery ).rate;
		}
		if( heal > 0.0f && !param.IsHpMax() ){
			int val = System.Math.Max( (int)( hpMax * heal ), 1 );
			m_cockpitManager.CreateDamage( GetPartyId(), m_partySide, val, DamageType.RECOVER_NORMAL );
			param.AddHp( val );
			m_turnEndDamageTimer = TURN_END_DAMAGE_TIME;
		}
		// Continues only if the status reports a turn-end damage condition; the heal above may
		// already have set the timer.
		if( !param.IsTurnEndDamageCondition() ){
			return;
		}
		float damageRate = 0.0f;
		if( param.CheckCondition( Game.Utility.conditionType.Poison ) )		{ damageRate += POISON_RATE;	}
		if( param.CheckCondition( Game.Utility.conditionType.S_Poison ) )	{ damageRate += S_POISON_RATE;	}
		Game.Utility.conditionType[] changeList = {
			Game.Utility.conditionType.Burns, Game.Utility.conditionType.Frostbite, Game.Utility.conditionType.Lacerations,
			Game.Utility.conditionType.ElectricShock, Game.Utility.conditionType.Corrosion,
		};
		foreach( Game.Utility.conditionType condition in changeList ){
			if( param.CheckCondition( condition ) ){
				damageRate += param.GetConditionParam( condition ).rate;
			}
		}
		// With 1000 maximum HP, poison 0.05 plus a burn rate of 0.03 and a fluctuation of 1.0, the
		// damage is 80; the minimum is 1.
		int damage = System.Math.Max( (int)( hpMax * damageRate * rate ), 1 );
		// When the opposing side is wiped out, the damage cannot kill: with 50 HP, 80 damage
		// becomes 49; with 1 HP it becomes 0 and nothing is applied.
		if( targetAllDead && damage >= param.hpNow.val ){
			damage = param.hpNow.val - 1;
		}
		if( damage <= 0 ){
			return;
		}
		m_cockpitManager.CreateDamage( GetPartyId(), m_partySide, damage, DamageType.DAMAGE_NORMAL );
		param.AddHp( -damage );
		// Both the real and virtual HP drop, and the 0.6 s timer makes TurnEndDamageEnd report
		// false while the reaction plays.
		param.AddVirtualHp( -damage );
		SetMotion( GlobalWork.MotionID.Dmg, WrapMode.Once, 0.0f );
		SetNextMotion( GlobalWork.MotionID.DmgEnd, WrapMode.Loop, 0.0f );
		m_turnEndDamageTimer = TURN_END_DAMAGE_TIME;
	}

	public bool TurnEndDamageEnd()
	{
		return ( m_turnEndDamageTimer <= 0.0f );
	}

	//==========================================================================
	// 死亡

	/// <summary>
	/// 死亡演出を始めている（または終わっている）
	/// </summary>
	public bool IsDeadStep()
	{
		return ( m_step == Step.Dead || m_step == Step.DeadWait );
	}

	/// <summary>
	/// 死亡演出が終わっている
	/// </summary>
	public bool IsDeadWait()
	{
		return ( m_step == Step.DeadWait );
	}

	/// <summary>
	/// Does nothing here; DeadStart calls it outside the arena.
	/// </summary>
	public virtual void DeadDrop()
	{
	}

	private void DeadStart()
	{
		GameCharaStatus.ParamData param = GetCharaParam();
		// Death first cleans up everything tied to an attack: effects, weapon, act state and
		// combination damage.
		PlayCharaVoice( VoiceType.Dead );
		SetMoveLineEffectEnable( false );
		SetWeaponLineEffectEnable( false );
		ChangeWeapon( false );
		if( param.attackData.attackNow ){
			param.ActEnd();
		}
		ResetCombination();
		// Cleared before the blow-off check, which may set it again.
		m_blowOff		= false;
		m_stepTimer		= 0.0f;
		m_stepTime		= DEAD_TIME;
		m_moveFrom		= m_model.transform.localPosition;
		// Start and end match, so a normal death stays in place; only the enemy knock-back below
		// shifts the target.
		m_moveTo		= m_moveFrom;
		MessageData.UnitModelDataMaster master = GetModelDataMaster();
		// The integer Range(0, 2) returns 0 or 1, picking the right or left death clip evenly.
		string clip = ( master != null ) ? ( ( UnityEngine.Random.Range( 0, 2 ) == 0 ) ? master.motion_dead_r : master.motion_dead_l ) : string.Empty;
		// 敵は吹っ飛んで消える
		if( m_partySide == GlobalWork.PartySideType.Enemy && param.deadBlowOff != Game.Utility.BlowOffType.None && !param.notBlowOff ){
			m_stepTime	= BLOW_OFF_TIME;
			// Enemies fly toward negative x for 1.5 s using the spinning clip, unless the status
			// forbids blowing off.
			m_moveTo.x	-= BLOW_OFF_DISTANCE;
			if( master != null ){
				clip = master.motion_kirimomi_1;
			}
			BlowOffZoomStart( param.deadBlowOff );
		}
		// Played directly, not through SetMotion, and held on its last frame; once the step is
		// Dead, SetMotion rejects all later motions.
		PlayClip( clip, WrapMode.ClampForever, 0.1f );
		m_motionId		= GlobalWork.MotionID.None;
		m_step			= Step.Dead;
		// アリーナはドロップしない
		if( Game.Utility.s_gamePlayMode != Game.Utility.PlayMode.Arena ){
			DeadDrop();
		}
		// The opposing side, which made the kill, gets the kill effect.
		m_charaManager.EffectActionTargetKill( GetTargetSide() );
		// The final-kill effect appears only when every enemy is flagged dead in the last enemy
		// battle.
		if( m_partySide == GlobalWork.PartySideType.Enemy && m_charaManager.IsDeadAll_DeadFlag( GlobalWork.PartySideType.Enemy ) && Game.Utility.s_gameScreen.IsEnemyBattleLast() ){
			Game.Utility.s_gameScreen.CreateLastDeadEffect();
		}
	}

	private void UpdateDead( float deltaTime )
	{
		m_stepTimer += deltaTime;
		// The duration is DEAD_TIME or BLOW_OFF_TIME, never zero, so the division is safe.
		float rate = Mathf.Min( m_stepTimer / m_stepTime, 1.0f );
		m_model.transform.localPosition = Vector3.Lerp( m_moveFrom, m_moveTo, rate );
		if( m_blowOff ){
			// The zoom timer runs on the same frame time as this step, so both reach BLOW_OFF_TIME
			// together, and the zoom's end notice is sent before the step changes.
			UpdateBlowOffZoom();
		}
		if( rate < 1.0f ){
			return;
		}
		// 敵は消える、プレイヤーは倒れたまま
		if( m_partySide == GlobalWork.PartySideType.Enemy ){
			m_model.SetActive( false );
		} else {
			MessageData.UnitModelDataMaster master = GetModelDataMaster();
			if( master != null ){
				PlayClip( master.motion_dead2, WrapMode.Loop, 0.1f );
			}
		}
		// Stays in DeadWait until a revival; Update does not start death again while in a dead
		// step.
		m_step = Step.DeadWait;
	}

	//--------------------------------------------------------------------------
	// 特殊攻撃による吹っ飛び

	/// <summary>
	/// 吹っ飛びのズーム（通常バトルの敵のみ）
	/// </summary>
	private void BlowOffZoomStart( Game.Utility.BlowOffType blowOffType )
	{
		// The arena never zooms, and types other than the three listed leave m_blowOff false, so
		// callers check the flag afterwards.
		if( Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Arena ){
			return;
		}
		GameProcessBlowOffZoom.ZoomType zoomType;
		switch( blowOffType ){
		case Game.Utility.BlowOffType.Skill_5_H:		zoomType = GameProcessBlowOffZoom.ZoomType.Horizontal;			break;
		case Game.Utility.BlowOffType.Skill_5_V:		zoomType = GameProcessBlowOffZoom.ZoomType.Vertical;			break;
		case Game.Utility.BlowOffType.Skill_5_Type_100:	zoomType = GameProcessBlowOffZoom.ZoomType.Vertical_Type100;	break;
		default:										return;
		}
		Game.Utility.s_gameScreen.CharaZoomEnemyBlowOffStart( GetPartyId(), zoomType );
		m_blowOff		= true;
		m_blowOffTimer	= 0.0f;
	}

	/// <summary>
	/// 吹っ飛び演出の途中でエフェクト終了、最後に演出終了を知らせる
	/// </summary>
	private void UpdateBlowOffZoom()
	{
		float before	= m_blowOffTimer;
		m_blowOffTimer	+= Time.deltaTime;
		// Fires the effect-end notice once, on the frame the timer crosses 0.8 s, such as when it
		// moves from 0.78 to 0.81.
		if( before < BLOW_OFF_EFFECT_TIME && m_blowOffTimer >= BLOW_OFF_EFFECT_TIME ){
			Game.Utility.s_gameScreen.CharaZoomEnemyBlowOffEffectEnd();
		}
		if( m_blowOffTimer >= BLOW_OFF_TIME ){
			Game.Utility.s_gameScreen.CharaZoomEnemyBlowOffProcEnd();
			m_blowOff = false;
		}
	}

	/// <summary>
	/// 倒れなかったが特殊攻撃を受けた敵の吹っ飛び（終わったら吹っ飛び種類を戻す）
	/// </summary>
	private void UpdateBlowOffAlive()
	{
		GameCharaStatus.ParamData param = GetCharaParam();
		if( param.dead || IsDeadStep() ){
			return;
		}
		// A survivor's knock-back waits until the character is back in Wait, then starts the zoom
		// and a damage reaction.
		if( !m_blowOff ){
			if( m_step != Step.Wait ){
				return;
			}
			switch( param.deadBlowOff ){
			case Game.Utility.BlowOffType.Skill_5_H:
			case Game.Utility.BlowOffType.Skill_5_V:
			case Game.Utility.BlowOffType.Skill_5_Type_100:
				BlowOffZoomStart( param.deadBlowOff );
				// When no zoom starts, as in the arena, the pending type is cleared at once so it
				// is not retried every frame.
				if( !m_blowOff ){
					param.deadBlowOff = Game.Utility.BlowOffType.None;
					return;
				}
				SetMotion( GlobalWork.MotionID.Dmg, WrapMode.Once, 0.0f );
				SetNextMotion( GlobalWork.MotionID.DmgEnd, WrapMode.Loop, 0.0f );
				break;
			}
			return;
		}
		// While the zoom runs it advances here, and the pending type is cleared once it ends.
		UpdateBlowOffZoom();
		if( !m_blowOff ){
			param.deadBlowOff = Game.Utility.BlowOffType.None;
		}
	}

	//==========================================================================
	// 復活

	/// <summary>
	/// 復活（ステータスは復活済み）
	/// </summary>
	/// <param name="startWait">開始までの時間</param>
	/// <param name="effect">復活エフェクトを出すか</param>
	public void RevivalStart( float startWait, bool effect = true )
	{
		if( m_model == null || !IsDeadStep() ){
			return;
		}
		// Only a character in a dead step can be revived here; the effect flag is set after the
		// forced start, so the caller's choice wins over the default.
		RevivalStartForcing( startWait );
		m_revivalEffect = effect;
	}

	/// <summary>
	/// 状態にかかわらず復活演出（コンティニュー）
	/// </summary>
	public void RevivalStartForcing( float startWait )
	{
		if( m_model == null ){
			return;
		}
		// Starts regardless of state; the Update death check skips the Revival step, so an
		// unchanged dead flag does not interrupt it.
		m_revivalEffect	= true;
		m_revivalShow	= false;
		m_blowOff		= false;
		// A start wait of 0.5 sets the timer to -0.5; the model appears 0.5 s later and the step
		// returns to Wait 0.8 s after that.
		m_stepTimer		= -startWait;
		m_stepTime		= REVIVAL_TIME;
		m_step			= Step.Revival;
	}

	public bool IsRevivalProc()
	{
		return ( m_step == Step.Revival );
	}

	private void UpdateRevival( float deltaTime )
	{
		m_stepTimer += deltaTime;
		if( m_revivalShow ){
			if( m_stepTimer >= m_stepTime ){
				m_step = Step.Wait;
			}
			return;
		}
		// Still inside the start wait: the model stays hidden or lying down.
		if( m_stepTimer < 0.0f ){
			return;
		}
		// 待ち時間が終わったら立ち位置に戻して表示
		m_revivalShow = true;
		m_model.SetActive( true );
		m_model.transform.localPosition	= m_charaManager.GetCharaStartPosVector3Location( m_partySide, m_partyCharaId );
		m_model.transform.localRotation	= GetCharaMotionRotQ( GlobalWork.MotionID.Fw );
		// Accepted because the step is Revival, not a dead step.
		SetMotion( GlobalWork.MotionID.Fw, WrapMode.Loop, 0.2f );
		if( m_revivalEffect ){
			m_effectManager.CreateEffect( GlobalWork.GetEffectNo( GlobalWork.CommonEffect._00001 ), m_partySide, GetPartyId(), Game.Utility.s_effectReverceFlag, GlobalWork.JointType.Model );
		}
	}
}
