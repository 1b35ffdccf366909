/*
 * Holds each character's battle state: one ParamData carries HP, skill gauge, AI numbers, attack
 * progress and active conditions, plus the damage and attack records it owns. Stat getters read
 * the character's server battle unit through charaObj, scale player values by the screen's raid
 * boost rates and add bonus values. Conditions live in two mirrored stores, a 128-bit set and a
 * dictionary of parameters keyed by condition type. In Raid mode, enemy-side condition changes are
 * also written to the raid manager's history. The constructor resets state at once, but Init must
 * run before anything that reads the character or raid managers.
 */
using System.Collections.Generic;
using UnityEngine;

//------------------------------------------------------------------------------
/// <remarks>
/// キャラクターステータス情報クラス
/// </remarks>
//------------------------------------------------------------------------------
public class GameCharaStatus : GameObj
{
	/// <summary>
	/// The single parameter record for this character; GetCharaStatus hands out this same
	/// reference, so other code reads and edits state through it.
	/// </summary>
	private ParamData				m_paramData;						///<キャラクターパラメーター情報

	//--------------------------------------------------------------------------
	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="baseObj">ベースキャラクターObj</param>
	/// <param name="enable">利用中かどうか</param>
	//--------------------------------------------------------------------------
	public GameCharaStatus(GameCharaBase baseObj, bool enable)
	{
		m_paramData = new ParamData(baseObj);
		m_paramData.enable = enable;
		// Reset runs here, before Init has looked up any managers, so it touches only HP, gauge,
		// conditions and attack state; if charaObj has no server unit yet, GetHpMax returns 0 and
		// HP is filled to 0.
		m_paramData.Reset();
	}

	//--------------------------------------------------------------------------
	/// <summary>
	/// 初期化
	/// </summary>
	//--------------------------------------------------------------------------
	public override void Init()
	{
		// GetRec and IsConditionIconDraw use this manager without a null check, so Init has to run
		// before them.
		m_paramData.m_charaManager = Game.Utility.s_gameScreen.GetGameManager( GameManagerType.Chara ) as GameCharaManager;
		m_paramData.m_playModeManager = null;
		// The raid manager is set only in Raid mode and stays null otherwise; GetAtk and GetDef
		// check it for null, while raid condition saving reaches it only in Raid mode.
		if( Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Raid)
		{
			m_paramData.m_playModeManager = Game.Utility.s_gameScreen.GetGameManager( GameManagerType.PlayMode ) as GamePlayModeManagerRaid;
		}
		INetReqQuests_decideQuest.SBattleUnit battleUnitData = m_paramData.GetResponceUnit();

		m_paramData.notBlowOff = false;
		if( battleUnitData != null )
		{
			// One fixed unit id turns notBlowOff on; every other unit, and a character with no
			// server unit, keeps it false.
			if( battleUnitData.unit_id == 1180003 )
			{//偽聖杯の宝物庫
				m_paramData.notBlowOff = true;
			}
		}
	}

	//--------------------------------------------------------------------------
	/// <summary>
	/// 更新
	/// </summary>
	//--------------------------------------------------------------------------
	public override void Update()
	{
		if(!GetCharaStatus().enable){
			return;
		}
	}

	//--------------------------------------------------------------------------
	/// <summary>
	/// キャラクターステータス情報	取得
	/// </summary>
	/// <returns>パラメーター</returns>
	//--------------------------------------------------------------------------
	public ParamData GetCharaStatus()
	{
		return m_paramData;
	}

	//--------------------------------------------------------------------------
	/// <summary>
	/// ダメージ単体情報
	/// </summary>
	//--------------------------------------------------------------------------
	public class ParamDamageOneData
	{
		/// <summary>
		/// One hit against one target: the float damage, its hit timer, crit and miss flags, drop
		/// counts, and which normal or spirit-summon ailments it applies.
		/// </summary>
		public float	damageValF;				//ダメージ値Float
		public float	hitTimer;				//ヒットタイマー

		public bool		critical;				//クリティカルフラグ
		public bool		miss;					//ミスフラグ
		public int		dropMoneyNum;			//お金のドロップ数
		public int		dropHawkNum;			//友情ポイントのドロップ数
		public int		dropSkillNum;			//スキルルーンのドロップ数
		public int		dropHeartNum;			//絆ポイントのドロップ数

		public bool		poison;					//毒
		public bool		paralysis;				//麻痺
		public bool		runaway;				//暴走
		public bool		darkness;				//暗闇
		
		public bool		s_poison;				//毒(聖霊召喚)
		public bool		s_paralysis;			//麻痺(聖霊召喚)
		public bool		s_runaway;				//暴走(聖霊召喚)
		public bool		s_darkness;				//暗闇(聖霊召喚)
		
		public bool		comboCntUp;				///< Comboカウントアップフラグ
		public int		weaknessEffect;			///< 弱点効果表示
		
		//----------------------------------------------------------------------
		/// <summary>
		/// コンストラクタ
		/// </summary>
		//----------------------------------------------------------------------
		public ParamDamageOneData()
		{
			// Every field starts at zero or false, so a new hit deals no damage, drops nothing and
			// applies no ailment until filled in.
			damageValF				= 0.0f;
			hitTimer				= 0.0f;

			critical				= false;
			miss					= false;

			dropMoneyNum			= 0;
			dropHawkNum				= 0;
			dropSkillNum			= 0;
			dropHeartNum			= 0;

			poison					= false;
			paralysis				= false;
			runaway					= false;
			darkness				= false;

			s_poison				= false;
			s_paralysis				= false;
			s_runaway				= false;
			s_darkness				= false;
			
			comboCntUp				= false;
			weaknessEffect			= 0;
		}
	};

	//--------------------------------------------------------------------------
	/// <summary>
	/// ダメージ情報
	/// </summary>
	//--------------------------------------------------------------------------
	public class ParamDamageData
	{
		/// <summary>
		/// Five slots, one per party member, indexed by casting a PartyCharaID to int; each slot
		/// keeps that member's hits in the order they were added.
		/// </summary>
		public List<ParamDamageOneData>[]		damageList;						///< ダメージ
		public Common.GlobalWork.PartySideType 	targetSide;						///< ターゲットサイド
		public Common.GlobalWork.CharaAttr		attackAttr;						///< 攻撃属性
		/// <summary>
		/// guard and attackAttributeType use the same five-slot indexing as damageList.
		/// </summary>
		public bool[]							guard;							///< ガード
		public int[]							attackAttributeType;			///< 攻撃属性タイプ

		public System.Collections.Generic.List<Common.GlobalWork.PartyCharaID>	damageTargetList;	///< 攻撃対象リスト
		public int								targetEffectId;					///< ターゲットのエフェクトID
		public float							targetEffectTiming;				///< ターゲットのエフェクトの発生タイミング
		public Common.GlobalWork.JointType		targetEffectJoint;				///< ターゲットのエフェクトの発生起点ジョイント
		public Adx2CueID.CueID					seCallCueID;					///< SE再生を行うための指定ID
		public bool								seCallAllHit;					///< SE再生を行うかどうかの判定に全員に当たっていることを判定する
		/// <summary>
		/// Kept apart from seCallCueID; Reset clears both together.
		/// </summary>
		public bool								seCallFlag;						///< seCallがCRI_CUE_ID_NONEではないときtrue

		//----------------------------------------------------------------------
		/// <summary>
		/// コンストラクタ
		/// </summary>
		//----------------------------------------------------------------------
		public ParamDamageData()
		{
			// All five lists are created once and reused: Reset only clears them, so a reference
			// taken to a slot keeps pointing at the live list.
			damageList			= new List<ParamDamageOneData>[5];
			for( int i = 0; i < 5; i++ ){
				damageList[i] = new List<ParamDamageOneData>();
			}
			guard				= new bool[5];
			attackAttributeType	= new int[5];

			damageTargetList	= new List<Common.GlobalWork.PartyCharaID>();
			// Reset runs after the arrays and target list exist, because it clears them in place
			// rather than allocating them.
			Reset();
		}

		//----------------------------------------------------------------------
		/// <summary>
		/// リセット
		/// </summary>
		//----------------------------------------------------------------------
		public void Reset()
		{
			// Party ids used as indexes here and in GetTotalDamage must cast to 0 through 4.
			for( int i = 0; i < 5; i++ ){
				damageList[i].Clear();
				guard[i]			= false;
				attackAttributeType[i]	= 0;
			}
			targetSide			= Common.GlobalWork.PartySideType.None;
			attackAttr			= Common.GlobalWork.CharaAttr.None;
			damageTargetList.Clear();
			targetEffectId		= 0;
			targetEffectTiming	= 0.0f;
			targetEffectJoint	= Common.GlobalWork.JointType.None;
			seCallCueID			= Adx2CueID.CueID.CRI_CUE_ID_NONE;
			seCallAllHit		= false;
			seCallFlag			= false;
		}

		//----------------------------------------------------------------------
		/// <summary>
		/// ダメージの総ダメージ取得
		/// </summary>
		//----------------------------------------------------------------------
		public float GetTotalDamage( Common.GlobalWork.PartyCharaID partyCharaId )
		{
			// Sums damageValF over the given member's hits; an empty slot returns 0. For example,
			// hits of 120.5 and 79.5 give 200.
			float totalDamageValF = 0.0f;

			foreach (ParamDamageOneData damageOneData in damageList[(int)partyCharaId])
			{
				totalDamageValF += damageOneData.damageValF;
			}

			return totalDamageValF;
		}
	};
	//--------------------------------------------------------------------------
	/// <summary>
	/// 攻撃情報
	/// </summary>
	//--------------------------------------------------------------------------
	public class ParamAttackData
	{
		/// <summary>
		/// attackEnd and attackNumNow together decide IsAttackPossible; ActEnd sets both so the
		/// character counts as finished for the turn.
		/// </summary>
		public bool											attackEnd;					///< 全ての攻撃が終了しているか
		public bool											attackNow;					///< 次の攻撃が発生するのを待っているか
		public Game.Utility.AttackId						attackId;					///< 攻撃ID
		public int											spAttackNum;				///< スキル発動時の攻撃回数
		public uint											spAttackId;					///< スキル発動時の攻撃ID
		public Vector3										attackStartPos;				///< 攻撃開始位置
		public Vector3										attackEndPos;				///< 攻撃終了位置
		public Vector3										attackMoveDir;				///< 攻撃時の移動方向
		public int											attackNumNow;				///< 現在の攻撃数
		public int											attackNumMax;				///< 総攻撃数
		public Common.GlobalWork.MotionID					attackMotionId;				///< 攻撃モーション
		public Common.GlobalWork.MotionID					attackMotionEndId;			///< 攻撃終了モーション
		public Common.GlobalWork.MotionID					attackMoveMotionId;			///< 攻撃移動中モーション
		public Common.GlobalWork.MotionID					attackBackMotionId;			///< 攻撃帰還中モーション
		/// <summary>
		/// One entry per damage event of the current attack; Reset empties it between actions.
		/// </summary>
		public System.Collections.Generic.List<ParamDamageData>	damageDataList;			///< ダメージリスト

		//----------------------------------------------------------------------
		/// <summary>
		/// コンストラクタ
		/// </summary>
		//----------------------------------------------------------------------
		public ParamAttackData()
		{
			// Positions and direction are created only here; Reset leaves them unchanged, so their
			// last values carry over between actions.
			attackStartPos			= new Vector3();
			attackEndPos			= new Vector3();
			attackMoveDir			= new Vector3();
			damageDataList			= new System.Collections.Generic.List<ParamDamageData>();

			// Reset comes after the list is created because it calls Clear on it.
			Reset();
		}

		//----------------------------------------------------------------------
		/// <summary>
		/// リセット
		/// </summary>
		//----------------------------------------------------------------------
		public void Reset()
		{
			attackEnd				= false;
			attackNow				= false;
			attackId				= Game.Utility.AttackId.Normal;
			spAttackNum				= 0;
			spAttackId				= 0;
			attackNumNow			= 0;
			attackNumMax			= 0;
			attackMotionId			= Common.GlobalWork.MotionID.None;
			attackMotionEndId		= Common.GlobalWork.MotionID.None;
			attackMoveMotionId		= Common.GlobalWork.MotionID.None;
			attackBackMotionId		= Common.GlobalWork.MotionID.None;
			damageDataList.Clear();
		}
	};

	//--------------------------------------------------------------------------
	/// <summary>
	/// 条件情報
	/// </summary>
	//--------------------------------------------------------------------------
	public class ConditionParam
	{
		/// <summary>
		/// rate is read as a fraction by GetRec, where 0.2 adds 20 percent to the recovery
		/// multiplier.
		/// </summary>
		public float		rate;					///< レート
		public int			turnNow;				///< ターン数カウンタ
		public int			turnMax;				///< ターン数
		public int			localId;				///< ラベルID(個別セットのときに使用)

		//----------------------------------------------------------------------
		/// <summary>
		/// コンストラクタ
		/// </summary>
		//----------------------------------------------------------------------
		public ConditionParam()
		{
			rate				= 0.0f;
			turnNow				= 0;
			// turnMax and localId default to -1; GetConditionParam returns this default, so a
			// missing condition reads rate 0 and turnMax -1.
			turnMax				= -1;
			localId				= -1;
		}
	};

	//--------------------------------------------------------------------------
	/// <summary>
	/// ステータスUP情報
	/// </summary>
	//--------------------------------------------------------------------------
	public class BonusParam
	{
		/// <summary>
		/// Flat additions to stats: hp feeds GetHpMax, def feeds GetDef and rec feeds GetRec, while
		/// atk is returned on its own by GetAtkBonus rather than added in GetAtk.
		/// </summary>
		public Game.Utility.VCInt			hp;							///< HP増減値
		public Game.Utility.VCFloat			atk;						///< 攻撃増減値（三角関数に使用するため、Floatで表現）
		public Game.Utility.VCInt			def;						///< 防御増減値
		public Game.Utility.VCInt			rec;						///< 回復増減値

		//----------------------------------------------------------------------
		/// <summary>
		/// コンストラクタ
		/// </summary>
		//----------------------------------------------------------------------
		public BonusParam()
		{
			// All bonuses start at zero, so stats equal their server values until something raises
			// them.
			hp					= new Game.Utility.VCInt(0);			///< HP増減値
			atk					= new Game.Utility.VCFloat(0f, 4);		///< 攻撃増減値
			def					= new Game.Utility.VCInt(0);			///< 防御増減値
			rec					= new Game.Utility.VCInt(0);			///< 回復増減値
		}
	};

	//--------------------------------------------------------------------------
	/// <summary>
	/// キャラクターパラメーター
	/// </summary>
	//--------------------------------------------------------------------------
	public class ParamData
	{
		//----------------------------------------------------------------------
		/// <summary>
		/// コンストラクタ
		/// </summary>
		//----------------------------------------------------------------------
		public ParamData(GameCharaBase baseObj)
		{
			// Stores the owning character; every stat getter reads its server unit through this
			// reference.
			charaObj			= baseObj;

			enable				= false;
			hpNow				= new Game.Utility.VCInt(0);		///< HPの現在値
			spNow				= 0;								///< スキル発動用ゲージ
			dead				= false;
			deadBlowOff			= Game.Utility.BlowOffType.None;
			guardNow			= false;							///< ガードフラグ
			attackData			= new ParamAttackData();			///< 攻撃情報
			virtualHp			= 0;								///< 現在の仮想HP
			aiNoNow				= 0;								///< 現在のAI
			// aiNoOld starts at -1 while aiNoNow is 0, so IsAiChage reports a change until
			// ChangeAiNoEnd or a later ChangeAiNo brings them level.
			aiNoOld				= -1;								///< 前回のAI
			dropMoneyNumVal		= 0;								///< お金のドロップ数値計算用
			dropHawkNumVal		= 0;								///< 友情ポイントのドロップ数値計算用
			dropMoneyRate		= 0;								///< お金のドロップ数値レート
			dropHawkRate		= 0;								///< 友情ポイントのドロップ数値レート
			// Condition types index this set by their integer value; conditionParam keeps the
			// matching per-condition parameters.
			conditionBit		= new BitDataArray(128);
			conditionParam		= new Dictionary<int, ConditionParam>();
			bonusParam			= new BonusParam();
			actionHistory		= null;

			lv					= 1;								///< 初期化時はlv1
		}

		//----------------------------------------------------------------------
		/// <summary>
		/// リセット
		/// </summary>
		//----------------------------------------------------------------------
		public void Reset()
		{
			// The -1 is ignored because full is true: HP is set straight to GetHpMax and the death
			// state is cleared.
			AddHp( -1, true );
			// With reset true the gauge drops to 0, unless skill infinity is on, in which case it
			// is filled to max instead.
			AddSp( -1.0f, true );
			ConditionAllClear();
			// ActReset runs last so virtualHp copies the refilled HP rather than the old value.
			ActReset();	
		}

		//----------------------------------------------------------------------
		/// <summary>
		/// 行動リセット
		/// </summary>
		//----------------------------------------------------------------------
		public void ActReset()
		{
			// virtualHp is resynced from real HP at the start of each action; AddVirtualHp then
			// changes only this copy.
			virtualHp				= hpNow.val;
			guardNow				= false;
			attackData.Reset();
			actionHistory			= null;
		}

		//----------------------------------------------------------------------
		/// <summary>
		/// 行動終了
		/// </summary>
		//----------------------------------------------------------------------
		public void ActEnd()
		{
			// Setting attackNumNow to attackNumMax together with attackEnd makes IsAttackPossible
			// return false until ActReset.
			attackData.attackNow	= false;
			attackData.attackEnd	= true;
			attackData.attackNumNow	= attackData.attackNumMax;
		}

		//----------------------------------------------------------------------
		/// <summary>
		/// 麻痺AIを再セット
		/// </summary>
		//----------------------------------------------------------------------
		public void ActResetParalysisAI()
		{
			// Without AI data the attack count is left unchanged.
			GameCharaAIBase aiData	= charaObj.GetAiData();
			if( aiData != null )
			{
				// AttackStart writes the new attack count into attackNumMax through the ref
				// argument; in Arena mode it is then overwritten with 1.
				charaObj.GetAiData().AttackStart( ref attackData.attackNumMax );
				if( Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Arena )
				{	//ｱﾘｰﾅは麻痺1ダメージ
					//攻撃回数は　麻痺で履くのと同じとする　ここで麻痺AIを再設定するとアリーナは1発攻撃
					attackData.attackNumMax = 1;
				}
			}
		}

		//----------------------------------------------------------------------
		/// <summary>
		///  現在のHPを増やす
		/// </summary>
		/// <param name="val">増やす値</param>
		//----------------------------------------------------------------------
		public void AddHp( int val, bool full = false )
		{
			// The maximum is read once up front and used both for a full refill and for capping
			// healing.
			int hpMax = GetHpMax();
			if( full )
			{
				// A full refill clears death and the blow-off type even if the character was dead;
				// val is not used on this path.
				hpNow.val	= hpMax;
				dead		= false;
				deadBlowOff	= Game.Utility.BlowOffType.None;
			}
			else
			{
				// Damage is a negative val. For example, 30 HP with val -50 gives -20, which takes
				// the lethal branch below.
				hpNow.val	+= val;
				if( hpNow.val <= 0 )
				{
					bool invincible	= false;
					// Invincibility comes from the game screen and protects both sides, except
					// enemies in Raid mode, which can still die.
					if( Game.Utility.s_gameScreen.IsInvincible() )
					{	//段階変化により無敵判定
						invincible = true;
						if( Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Raid && 
							charaObj.GetPartySide() == Common.GlobalWork.PartySideType.Enemy )
						{
							invincible = false;
						}
					}
					if( !invincible )
					{
						//致死ダメージを耐える処理
						if( CheckCondition( Game.Utility.conditionType.DeadDamageEndure )  )
						{
							// Enduring leaves 1 HP instead of dying and sets the condition's
							// turnMax to 0; the condition bit itself is not cleared here.
							hpNow.val = 1;
							//耐える状態のターンを0にする
							if( conditionParam.ContainsKey((int)Game.Utility.conditionType.DeadDamageEndure) )
							{
								conditionParam[(int)Game.Utility.conditionType.DeadDamageEndure].turnMax = 0;
							}
						}
						else
						{
							// Death zeroes HP, sets dead and wipes every condition without writing
							// raid history; deadBlowOff is left as it was.
							hpNow.val	= 0;
							dead		= true;
							ConditionAllClear();
						}
					}
					else
					{
						// An invincible character is held at 1 HP instead of dying.
						hpNow.val = 1;
					}
				}
				else
				{
					// Healing is capped at the maximum, and any positive result clears dead, so
					// healing a dead character from 0 HP brings it back.
					if( hpNow.val > hpMax )
					{
						hpNow.val	= hpMax;
					}
					dead		= false;
					deadBlowOff	= Game.Utility.BlowOffType.None;
				}
			}
		}

		//--------------------------------------------------------------------------
		/// <summary>
		/// 残りHPの取得
		/// </summary>
		/// <returns>残りHP</returns>
		//--------------------------------------------------------------------------
		public float GetHpRate()
		{
			// Returns hpNow over GetHpMax, for example 150 of 1000 gives 0.15; a maximum of 0
			// returns 0 instead of dividing.
			int hpMax = GetHpMax();
			if( hpMax > 0 ){
				return( (float)hpNow.val / (float)hpMax );
			}
			return( 0 );
		}

		//--------------------------------------------------------------------------
		/// <summary>
		/// HPがMAXだったらtrue
		/// </summary>
		/// <returns>Hpの残存具合</returns>
		//--------------------------------------------------------------------------
		public bool IsHpMax()
		{
			// True when HP is at or above the maximum, which includes 0 HP against a maximum of 0.
			if( hpNow.val >= GetHpMax() ){
				return( true );
			}
			return( false );
		}

		//--------------------------------------------------------------------------
		/// <summary>
		/// HPの2割未満だったらtrue
		/// 危篤状態
		/// </summary>
		/// <returns>Hpの残存具合</returns>
		//--------------------------------------------------------------------------
		public bool IsDying()
		{
			// Below 0.2 counts as dying, so 199 of 1000 is dying and 200 is not; a maximum of 0
			// gives rate 0 and also reports dying.
			if ( 0.2f > GetHpRate() ){
				return true;
			}
			return false ;
		}

		//--------------------------------------------------------------------------
		/// <summary>
		///  現在の仮想HPを増やす
		/// </summary>
		/// <param name="val">増やす値</param>
		//--------------------------------------------------------------------------
		public void AddVirtualHp( int val )
		{
			// Unlike AddHp, the floor of 1 under invincibility applies to both sides in every
			// mode, and the value is not capped at the maximum.
			virtualHp += val;
			if( virtualHp <= 0 ){
				if( Game.Utility.s_gameScreen.IsInvincible() ){
					virtualHp = 1;
				} else {
					virtualHp = 0;
				}
			}
		}

		//----------------------------------------------------------------------
		/// <summary>
		/// HPの最大値の計算
		/// </summary>
		/// <returns>結果</returns>
		//----------------------------------------------------------------------
		public int GetHpMax()
		{
			// Player HP is the server value times raidHpBoostRate, truncated, plus bonus HP;
			// enemies get server HP plus bonus. For example, 1000 at rate 1.5 with bonus 50 gives
			// 1550. With no server unit the maximum is 0.
			INetReqQuests_decideQuest.SBattleUnit	responceBattleUnitData = charaObj.GetResponceUnit();

			if( responceBattleUnitData != null ){
				if( charaObj.GetPartySide() == Common.GlobalWork.PartySideType.Player  ){
					return (int)(responceBattleUnitData._hp.val * Game.Utility.s_gameScreen.raidHpBoostRate) + bonusParam.hp.val;
				}
				return responceBattleUnitData._hp.val + bonusParam.hp.val;
			}
			return( 0 );
		}

		//----------------------------------------------------------------------
		///<summary>
		///復活処理
		///</summary>
		///<param name="hpRate">HPの最大値に対してのレート</param>
		///<returns>置き換えた結果</returns>
		//----------------------------------------------------------------------
		public bool Revival( float hpRate )
		{
			// Only an enabled, dead character is revived; otherwise false is returned and HP is
			// untouched.
			if( !enable ){
				return false;
			}

			if( !dead ){
				return false;
			}
			// HP is 0 after death, so adding the fraction sets HP to it: a maximum of 2000 at 0.5
			// gives 1000. A fraction that truncates to 0 goes through the lethal branch of AddHp
			// again, and true is still returned.
			AddHp( (int)(GetHpMax()*hpRate), false );
			return true;
		}

		//----------------------------------------------------------------------
		/// <summary>
		/// 攻撃の値を取得
		/// </summary>
		/// <returns>結果</returns>
		//----------------------------------------------------------------------
		public int GetAtk()
		{
			// Players get the server attack scaled by raidAtkBoostRate and truncated, plus the
			// raid support value when a raid manager exists; enemies get the raw server value. For
			// example, 800 at 1.25 gives 1000 before support. Bonus attack is not added here.
			INetReqQuests_decideQuest.SBattleUnit	responceBattleUnitData = charaObj.GetResponceUnit();
			int val = 0;
			if( responceBattleUnitData != null ){
				if( charaObj.GetPartySide() == Common.GlobalWork.PartySideType.Player  ){
					val = (int)(responceBattleUnitData._atk.val * Game.Utility.s_gameScreen.raidAtkBoostRate);
					if( m_playModeManager != null ){
						val += m_playModeManager.GetRaidSupportAtkVal();
					}
				} else {
					val = responceBattleUnitData._atk.val;
				}
			}
			return val;
		}

		//----------------------------------------------------------------------
		/// <summary>
		/// 攻撃力ボーナス値割合取得
		/// </summary>
		/// <returns>結果</returns>
		//----------------------------------------------------------------------
		public float GetAtkBonus()
		{
			return bonusParam.atk.val;
		}

		//----------------------------------------------------------------------
		/// <summary>
		/// 防御の値を取得
		/// </summary>
		/// <returns>結果</returns>
		//----------------------------------------------------------------------
		public int GetDef()
		{
			// Players get scaled server defence plus bonus defence plus raid support; enemies get
			// server defence plus bonus, unscaled. No server unit gives 0.
			INetReqQuests_decideQuest.SBattleUnit	responceBattleUnitData = charaObj.GetResponceUnit();
			int val = 0;
			if( responceBattleUnitData != null ){
				if( charaObj.GetPartySide() == Common.GlobalWork.PartySideType.Player  ){
					val = (int)(responceBattleUnitData._def.val * Game.Utility.s_gameScreen.raidDefBoostRate) + bonusParam.def.val;
					if( m_playModeManager != null ){
						val += m_playModeManager.GetRaidSupportDefVal();
					}
					
				} else {
					val = (int)(responceBattleUnitData._def.val + bonusParam.def.val);
				}
			}
			return val;
		}

		//----------------------------------------------------------------------
		/// <summary>
		/// 防御の値を取得(炎嵐ダメージ計算に使用)
		/// </summary>
		/// <returns>防御力</returns>
		//----------------------------------------------------------------------
		public int GetDefUnitDefault()
		{
			// Same scaling as GetDef but without bonus defence or raid support, giving the unit's
			// base value.
			INetReqQuests_decideQuest.SBattleUnit	responceBattleUnitData = charaObj.GetResponceUnit();
			if( responceBattleUnitData != null ){
				if( charaObj.GetPartySide() == Common.GlobalWork.PartySideType.Player  ){
					return (int)(responceBattleUnitData._def.val * Game.Utility.s_gameScreen.raidDefBoostRate);
				} else {
					return (int)(responceBattleUnitData._def.val);
				}
			}
			return 0;
		}

		//----------------------------------------------------------------------
		/// <summary>
		/// 回復の値を取得(基礎値 + 条件による補正)
		/// </summary>
		/// <returns>結果</returns>
		//----------------------------------------------------------------------
		public int GetRec()
		{
			// Builds a multiplier from 1.0, adds the ResilienceUp rate, subtracts the
			// ResilienceDown rate, adds the skill and equipment correction, then scales players by
			// raidRecBoostRate before multiplying the server value and adding bonus recovery.
			INetReqQuests_decideQuest.SBattleUnit	responceBattleUnitData = charaObj.GetResponceUnit();
			float rate = 1.0f;
			if( responceBattleUnitData != null ){
				if( CheckCondition( Game.Utility.conditionType.ResilienceUp ) ){
					rate += GetConditionParam( Game.Utility.conditionType.ResilienceUp ).rate;
				}
				if( CheckCondition( Game.Utility.conditionType.ResilienceDown ) ){
					rate -= GetConditionParam( Game.Utility.conditionType.ResilienceDown ).rate;
				}
				//残心補正
				rate += m_charaManager.GetSkillAndEquipRecCorrection( charaObj.GetPartySide(), charaObj.GetPartyId() );
				if( charaObj.GetPartySide() == Common.GlobalWork.PartySideType.Player  ){
					rate *= Game.Utility.s_gameScreen.raidRecBoostRate;
				}
				
				// For example, server recovery 500 with ResilienceUp 0.2, correction 0.1 and boost
				// 1.0 gives rate 1.3 and 650 before bonus; adding either resilience condition
				// through AddCondition removes the other, so at most one of the two terms applies.
				return (int)(responceBattleUnitData._rec.val * rate) + bonusParam.rec.val;
			}
			return( 0 );
		}

		//----------------------------------------------------------------------
		/// <summary>
		///  現在のSPを増やす
		/// </summary>
		/// <param name="val">増やす値</param>
		//----------------------------------------------------------------------
		public void AddSp( float val, bool reset = false )
		{
			// Without a server unit nothing changes, even when reset is set.
			INetReqQuests_decideQuest.SBattleUnit	responceBattleUnitData = charaObj.GetResponceUnit();
			if( responceBattleUnitData != null ){
				//----------------------------
				//スキルゲージブースト中
				if( Game.Utility.s_gameScreen.IsSkillInfinity() ){
					// Skill infinity pins the gauge to max and takes priority over both reset and
					// val.
					spNow = (float)responceBattleUnitData.skill_gauge_max;
				}
				//リセット
				else if( reset ){
					spNow	= 0;
				}
				else {
					// 奥義ゲージを加算しようとしている場合
					if( val > 0 ){
						// 暴走か聖霊召喚暴走している場合
						if( CheckCondition( Game.Utility.conditionType.Runaway ) == true || CheckCondition( Game.Utility.conditionType.S_Runaway ) == true ){
							// 加算しない
							return;
						}
					}
					
					// Whether the gauge was already full is sampled before adding, so the sound
					// plays only on the step that reaches max. For example, with max 100 at 90,
					// adding 20 clamps to 100 and plays it; adding again at 100 does not.
					bool isSpMax	= IsSpMax();
					spNow			+= val;
					// Negative gains clamp at 0 and still apply during runaway, since only
					// positive gains are blocked above.
					if( spNow <= 0 ){
						spNow = 0;
					} else if( spNow > responceBattleUnitData.skill_gauge_max ){
						spNow = (float)responceBattleUnitData.skill_gauge_max;
						if( !isSpMax ){
							SystemManager.getSoundManager().PlaySe( Adx2CueID.CueID.CRI_DOWNLOAD_008_BAT_SKILLGAGE_MAX );
						}
					}
				}
			}

		}
		//----------------------------------------------------------------------
		/// <summary>
		/// 現在のSPの割合を返す
		/// </summary>
		/// <returns>割合</returns>
		//----------------------------------------------------------------------
		public float GetSpRate()
		{
			// A max of 0 means the gauge is disabled and returns 0 rather than dividing.
			INetReqQuests_decideQuest.SBattleUnit	responceBattleUnitData = charaObj.GetResponceUnit();
			if( responceBattleUnitData != null && responceBattleUnitData.skill_gauge_max > 0  ){
				return spNow /((float)responceBattleUnitData.skill_gauge_max) ;
			}
			return 0;
		}

		//----------------------------------------------------------------------
		/// <summary>
		/// SPが最大値になっているかどうかを返す
		/// </summary>
		/// <returns>結果</returns>
		//----------------------------------------------------------------------
		public bool IsSpMax()
		{
			INetReqQuests_decideQuest.SBattleUnit	responceBattleUnitData = charaObj.GetResponceUnit();
			// A gauge with max 0 never counts as full, even though spNow 0 would equal it.
			if( responceBattleUnitData != null && responceBattleUnitData.skill_gauge_max > 0 && spNow >= responceBattleUnitData.skill_gauge_max  ){
				return( true);
			}
			return( false );
		}

		//----------------------------------------------------------------------
		/// <summary>
		/// SP最大値を返す
		/// </summary>
		/// <returns>値</returns>
		//----------------------------------------------------------------------
		public float GetSpMax()
		{
			INetReqQuests_decideQuest.SBattleUnit	responceBattleUnitData = charaObj.GetResponceUnit();
			if( responceBattleUnitData != null ){
				return (float)responceBattleUnitData.skill_gauge_max;
			}
			return 0;
		}
		
		//----------------------------------------------------------------------
		/// <summary>
		/// 奥義ゲージが有効かを返す
		/// </summary>
		/// <comment>
		/// skill_gauge_max == 0ならば無効
		/// </comment>
		/// <returns>結果</returns>
		//----------------------------------------------------------------------
		public bool IsSkillGaugeEnable()
		{
			INetReqQuests_decideQuest.SBattleUnit	responceBattleUnitData = charaObj.GetResponceUnit();
			if( responceBattleUnitData != null && responceBattleUnitData.skill_gauge_max > 0  ){
				return( true );
			}
			return( false );
		}

		//----------------------------------------------------------------------
		/// <summary>
		/// 通常AIの変更
		/// </summary>
		/// <param name="aiNo">AI番号</param>
		//----------------------------------------------------------------------
		public void ChangeAiNo(int aiNo, bool init = false )
		{
			// Outside init, numbers at or above 10000000 are ignored and leave both AI numbers
			// untouched; init bypasses the limit.
			if(!init){
				if( aiNo >= 10000000 ){
					return;
				}
			}
			// The previous number moves to aiNoOld so IsAiChage sees a difference until
			// ChangeAiNoEnd; setting the same number again reports no change.
			aiNoOld = aiNoNow;
			aiNoNow = aiNo;
		}

		//----------------------------------------------------------------------
		/// <summary>
		/// AIの変更終了処理
		/// </summary>
		//----------------------------------------------------------------------
		public void ChangeAiNoEnd()
		{
			// Marks the current AI as applied, so IsAiChage returns false until the next
			// ChangeAiNo.
			aiNoOld = aiNoNow;
		}

		//----------------------------------------------------------------------
		/// <summary>
		/// AIを変更するかどうか
		/// </summary>
		//----------------------------------------------------------------------
		public bool IsAiChage()
		{
			return (aiNoNow != aiNoOld)?true:false;
		}

		//----------------------------------------------------------------------
		/// <summary>
		/// 状態の追加（実装用）
		/// 2ターン設定の場合は turnNow:0 turnMax:2
		/// </summary>
		/// <param name="addCondition">追加するコンディション</param>
		/// <param name="rate">レート</param>
		/// <param name="turnNow">現在のターン数</param>
		/// <param name="turnMax">最大ターン数</param>
		/// <param name="localId">ラベルID</param>
		/// <param name="raidSave">レイド保存フラグ</param>
		//----------------------------------------------------------------------
		private void _AddCondition( Game.Utility.conditionType addCondition, float rate, int turnNow, int turnMax, int localId, bool raidSave )
		{
			// A fresh object is built on every call; it is stored only when the condition has no
			// entry yet, and it is always the object sent to raid history.
			ConditionParam	conditionParamData = new ConditionParam();

			//状態の全消去
			if( addCondition == Game.Utility.conditionType.None ){
				// None wipes every bit and parameter; the parameters below are then stored under
				// the None key without setting any bit.
				conditionBit.SetAll( false );
				conditionParam.Clear();
			} else {
				conditionBit.Set( (int)addCondition, true );
			}
			//パラメータの書き換え
			conditionParamData.rate			= rate;
			conditionParamData.turnNow		= turnNow;
			conditionParamData.turnMax		= turnMax;
			conditionParamData.localId		= localId;
			//追加・書き換え
			if( conditionParam.ContainsKey( (int)addCondition ) ){
				// An existing entry is updated in place, so a ConditionParam obtained earlier from
				// GetConditionParam sees the new values.
				conditionParam[(int)addCondition].rate		= rate;
				conditionParam[(int)addCondition].turnNow	= turnNow;
				conditionParam[(int)addCondition].turnMax	= turnMax;
				conditionParam[(int)addCondition].localId	= localId;
			} else {
				conditionParam.Add( (int)addCondition, conditionParamData );
			}

			//レイド時、状態保存
			if( raidSave &&
				Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Raid &&
				charaObj.GetPartySide() == Common.GlobalWork.PartySideType.Enemy ){
				// History is written only for enemies in Raid mode when raidSave is true;
				// m_playModeManager is set by Init in that mode.
				m_playModeManager.m_raidConditionHistory.RenewCondition(
					charaObj.GetPartyId(),
					addCondition,
					conditionParamData
				);
			}

			// Opposing conditions exclude each other: each normal ailment removes its
			// spirit-summon counterpart and the reverse, and each Up removes its Down. raidSave is
			// passed on, so raid history records the removal as well.
			switch( addCondition ){
			case Game.Utility.conditionType.Poison:
				SubCondition( Game.Utility.conditionType.S_Poison, raidSave );
				break;
			case Game.Utility.conditionType.Paralysis:
				SubCondition( Game.Utility.conditionType.S_Paralysis, raidSave );
				break;
			case Game.Utility.conditionType.Darkness:
				SubCondition( Game.Utility.conditionType.S_Darkness, raidSave );
				break;
			case Game.Utility.conditionType.S_Poison:
				SubCondition( Game.Utility.conditionType.Poison, raidSave );
				break;
			case Game.Utility.conditionType.S_Paralysis:
				SubCondition( Game.Utility.conditionType.Paralysis, raidSave );
				break;
			case Game.Utility.conditionType.S_Darkness:
				SubCondition( Game.Utility.conditionType.Darkness, raidSave );
				break;
			case Game.Utility.conditionType.AttackUp:
				SubCondition( Game.Utility.conditionType.AttackDown, raidSave );
				break;
			case Game.Utility.conditionType.AttackDown:
				SubCondition( Game.Utility.conditionType.AttackUp, raidSave );
				break;
			case Game.Utility.conditionType.DefenceUp:
				SubCondition( Game.Utility.conditionType.DefenceDown, raidSave );
				break;
			case Game.Utility.conditionType.DefenceDown:
				SubCondition( Game.Utility.conditionType.DefenceUp, raidSave );
				break;
			case Game.Utility.conditionType.ResilienceUp:
				SubCondition( Game.Utility.conditionType.ResilienceDown, raidSave );
				break;
			case Game.Utility.conditionType.ResilienceDown:
				SubCondition( Game.Utility.conditionType.ResilienceUp, raidSave );
				break;
			case Game.Utility.conditionType.CriticalRateUp:
				SubCondition( Game.Utility.conditionType.CriticalRateDown, raidSave );
				break;
			case Game.Utility.conditionType.CriticalRateDown:
				SubCondition( Game.Utility.conditionType.CriticalRateUp, raidSave );
				break;
			// Either runaway removes the other runaway and both gauge boosts, which fits AddSp
			// refusing positive gains while a runaway is set.
			case Game.Utility.conditionType.Runaway:
				// 暴走(自分)時も 奥義自動加算・奥義カウントＵＰをしないものに変更
				// 奥義加算上昇とスキルオート加算と聖霊召喚暴走をクリアする
				SubCondition( Game.Utility.conditionType.SkillGaugeAddUp, raidSave );
				SubCondition( Game.Utility.conditionType.SkillGaugeAutoAdd, raidSave );
				SubCondition( Game.Utility.conditionType.S_Runaway, raidSave );
				break;
			case Game.Utility.conditionType.S_Runaway:
				// 奥義加算上昇とスキルオート加算と暴走状態クリアする
				SubCondition( Game.Utility.conditionType.SkillGaugeAddUp, raidSave );
				SubCondition( Game.Utility.conditionType.SkillGaugeAutoAdd, raidSave );
				SubCondition( Game.Utility.conditionType.Runaway, raidSave );
				break;
			default:
				break;
			}
		}

		//----------------------------------------------------------------------
		/// <summary>
		/// 状態の追加
		/// </summary>
		/// <param name="addCondition">追加するコンディション</param>
		/// <param name="param">条件情報</param>
		/// <param name="raidSave">レイド保存フラグ</param>
		//----------------------------------------------------------------------
		public void AddCondition( Game.Utility.conditionType addCondition, ConditionParam param, bool raidSave = true)
		{
			// Copies the fields of param; the param object itself is not stored, so later edits to
			// it have no effect.
			_AddCondition( addCondition, param.rate, param.turnNow, param.turnMax, param.localId, raidSave );
		}

		//----------------------------------------------------------------------
		/// <summary>
		/// 状態の追加
		/// 2ターン設定の場合は turnMax:2
		/// </summary>
		/// <param name="addCondition">追加するコンディション</param>
		/// <param name="rate">レート</param>
		/// <param name="turnMax">最大ターン数</param>
		/// <param name="localId">ラベルID(省略時：-1)</param>
		/// <param name="raidSave">レイド保存フラグ</param>
		//----------------------------------------------------------------------
		public void AddCondition( Game.Utility.conditionType addCondition, float rate, int turnMax, int localId = -1, bool raidSave = true)
		{
			// The turn counter always starts at 0 here; only the other overload can set a nonzero
			// turnNow.
			_AddCondition( addCondition, rate, 0, turnMax, localId, raidSave );
		}

		//----------------------------------------------------------------------
		/// <summary>
		/// 状態の削除
		/// </summary>
		/// <param name="subCondition">減らすコンディション</param>
		/// <param name="raidSave">レイド保存フラグ</param>
		//----------------------------------------------------------------------
		public void SubCondition( Game.Utility.conditionType subCondition, bool raidSave = true )
		{
			// Removal is keyed on the parameter entry: when no entry exists, the bit is left as it
			// is and nothing is recorded.
			if( conditionParam.ContainsKey( (int)subCondition ) ){
				conditionBit.Set( (int)subCondition, false );
				conditionParam.Remove( (int)subCondition );

				//レイド時、状態保存
				if( raidSave &&
					Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Raid &&
					charaObj.GetPartySide() == Common.GlobalWork.PartySideType.Enemy ){
					m_playModeManager.m_raidConditionHistory.DeleteCondition(
						charaObj.GetPartyId(),
						subCondition
					);
				}
			}
		}

		//----------------------------------------------------------------------
		/// <summary>
		/// 状態の全消去
		/// </summary>
		//----------------------------------------------------------------------
		public void ConditionAllClear()
		{
			// Clears both stores together without touching raid history, unlike SubCondition.
			conditionBit.SetAll( false );
			conditionParam.Clear();
		}

		//----------------------------------------------------------------------
		/// <summary>
		/// 異常状態の解除
		/// </summary>
		//----------------------------------------------------------------------
		public void SubConditionAbnormal()
		{
			// Removes only the four normal ailments, each recorded to raid history where it
			// applies; the spirit-summon versions are left in place.
			SubCondition( Game.Utility.conditionType.Poison, true        );				//毒
			SubCondition( Game.Utility.conditionType.Paralysis, true     );				//麻痺
			SubCondition( Game.Utility.conditionType.Runaway, true       );				//暴走
			SubCondition( Game.Utility.conditionType.Darkness, true      );				//暗黒
			
		}

		//----------------------------------------------------------------------
		/// <summary>
		/// 聖霊召喚異常状態の解除
		/// </summary>
		//----------------------------------------------------------------------
		public void SubCondition_S_Abnormal()
		{
			// Counterpart of SubConditionAbnormal for the four spirit-summon ailments.
			SubCondition( Game.Utility.conditionType.S_Poison, true        );			//毒(聖霊召喚)
			SubCondition( Game.Utility.conditionType.S_Paralysis, true     );			//麻痺(聖霊召喚)
			SubCondition( Game.Utility.conditionType.S_Runaway, true       );			//暴走(聖霊召喚)
			SubCondition( Game.Utility.conditionType.S_Darkness, true      );			//暗黒(聖霊召喚)
		}

		//----------------------------------------------------------------------
		/// <summary>
		/// 聖霊召喚状態解除
		/// </summary>
		//----------------------------------------------------------------------
		public void SubCondition_S_Change()
		{
			// Clears the five spirit-summon states, the same set that CheckCondition_S_Change
			// tests.
			SubCondition( Game.Utility.conditionType.Burns, true        );			//火傷(聖霊召喚)
			SubCondition( Game.Utility.conditionType.Frostbite, true    );			//凍結(聖霊召喚)
			SubCondition( Game.Utility.conditionType.Lacerations, true  );			//裂傷(聖霊召喚)
			SubCondition( Game.Utility.conditionType.ElectricShock, true );			//感電(聖霊召喚)
			SubCondition( Game.Utility.conditionType.Corrosion, true    );			//腐食(聖霊召喚)
		}
		//----------------------------------------------------------------------
		/// <summary>
		/// 条件判定
		/// </summary>
		/// <param name="checkCondition">調べるコンディション</param>
		//----------------------------------------------------------------------
		public bool CheckCondition( Game.Utility.conditionType checkCondition )
		{
			// 全状態クリア確認
			if( checkCondition == Game.Utility.conditionType.None ){
				// 全状態クリアかどうか特別にチェックするため、ここで宣言し、内容はClearに直接型指定で書く
				BitDataArray bitDataClear = new BitDataArray( 128 );
				// With None, the whole set is compared to a freshly cleared 128-bit array through
				// BitDataArray's equality; any other type reads its single bit and ignores the
				// parameter dictionary.
				bitDataClear.SetAll( false );
				return (conditionBit == bitDataClear) ? true : false;
			}
			return conditionBit.Get( (int)checkCondition );
		}

		//----------------------------------------------------------------------
		/// <summary>
		/// 異常状態が付与されているかを返す
		/// </summary>
		//----------------------------------------------------------------------
		public bool CheckConditionAbnormal()
		{
			// 毒
			if( conditionBit.Get( (int)Game.Utility.conditionType.Poison ) == true )		{	return true;	}
			// 麻痺
			if( conditionBit.Get( (int)Game.Utility.conditionType.Paralysis ) == true )		{	return true;	}
			// 暴走
			if( conditionBit.Get( (int)Game.Utility.conditionType.Runaway ) == true )		{	return true;	}
			// 暗闇
			if( conditionBit.Get( (int)Game.Utility.conditionType.Darkness ) == true )		{	return true;	}
			// Spirit-summon ailments are not counted here; CheckCondition_S_Abnormal covers them.
			return false;
		}

		//----------------------------------------------------------------------
		/// <summary>
		/// 聖霊召喚異常状態が付与されているかを返す
		/// </summary>
		//----------------------------------------------------------------------
		public bool CheckCondition_S_Abnormal()
		{
			// 毒(聖霊召喚)
			if( conditionBit.Get( (int)Game.Utility.conditionType.S_Poison ) == true )		{	return true;	}
			// 麻痺(聖霊召喚)
			if( conditionBit.Get( (int)Game.Utility.conditionType.S_Paralysis ) == true )		{	return true;	}
			// 暴走(聖霊召喚)
			if( conditionBit.Get( (int)Game.Utility.conditionType.S_Runaway ) == true )		{	return true;	}
			// 暗闇(聖霊召喚)
			if( conditionBit.Get( (int)Game.Utility.conditionType.S_Darkness ) == true )		{	return true;	}
			return false;
		}

		//----------------------------------------------------------------------
		/// <summary>
		/// 聖霊召喚状態
		/// </summary>
		//----------------------------------------------------------------------
		public bool CheckCondition_S_Change()
		{
			// 火傷(聖霊召喚)
			if( conditionBit.Get( (int)Game.Utility.conditionType.Burns ) == true )			{	return true;	}
			// 凍結(聖霊召喚)
			if( conditionBit.Get( (int)Game.Utility.conditionType.Frostbite ) == true )		{	return true;	}
			// 裂傷(聖霊召喚)
			if( conditionBit.Get( (int)Game.Utility.conditionType.Lacerations ) == true )	{	return true;	}
			// 感電(聖霊召喚)
			if( conditionBit.Get( (int)Game.Utility.conditionType.ElectricShock ) == true )	{	return true;	}
			// 腐食(聖霊召喚)
			if( conditionBit.Get( (int)Game.Utility.conditionType.Corrosion ) == true )		{	return true;	}
			return false;
		}

		//----------------------------------------------------------------------
		/// <summary>
		/// 異常状態以外の条件が付与されているかを返す
		/// </summary>
		//----------------------------------------------------------------------
		public bool CheckConditionExcludeAbnormal()
		{
			// 全状態クリアかどうか特別にチェックするため、ここで宣言し、内容はClearに直接型指定で書く
			BitDataArray bitDataClear = new BitDataArray( 128 );
			// Works on a copy made from conditionBit, so clearing bits here never alters the live
			// set.
			BitDataArray bitData = new BitDataArray( conditionBit );
			// 異常状態と聖霊召喚状態はチェックを行わないように、ここでOFFにしておく。
			bitDataClear.SetAll( false );								// 全てOFFに設定
			// Thirteen bits are masked out: the four normal ailments, their four spirit-summon
			// versions and the five summon states.
			bitData.Set( (int)Game.Utility.conditionType.Poison, 		false );	// 毒
			bitData.Set( (int)Game.Utility.conditionType.Paralysis, 	false );	// 麻痺
			bitData.Set( (int)Game.Utility.conditionType.Runaway, 		false );	// 暴走
			bitData.Set( (int)Game.Utility.conditionType.Darkness, 		false );	// 暗闇
			bitData.Set( (int)Game.Utility.conditionType.S_Poison, 		false );	// 毒(聖霊召喚)
			bitData.Set( (int)Game.Utility.conditionType.S_Paralysis, 	false );	// 麻痺(聖霊召喚)
			bitData.Set( (int)Game.Utility.conditionType.S_Runaway, 	false );	// 暴走(聖霊召喚)
			bitData.Set( (int)Game.Utility.conditionType.S_Darkness, 	false );	// 暗闇(聖霊召喚)
			bitData.Set( (int)Game.Utility.conditionType.Burns, 		false );	// 火傷(聖霊召喚)
			bitData.Set( (int)Game.Utility.conditionType.Frostbite, 	false );	// 凍結(聖霊召喚)
			bitData.Set( (int)Game.Utility.conditionType.Lacerations, 	false );	// 裂傷(聖霊召喚)
			bitData.Set( (int)Game.Utility.conditionType.ElectricShock, false );	// 感電(聖霊召喚)
			bitData.Set( (int)Game.Utility.conditionType.Corrosion, 	false );	// 腐食(聖霊召喚)

			// True when any bit outside those thirteen remains set, such as AttackUp.
			return (bitData == bitDataClear) ? false : true;
		}

		//----------------------------------------------------------------------
		/// <summary>
		/// 現在の状態の追加パラメータ取得
		/// </summary>
		/// <param name="getCondition">調べるコンディション</param>
		//----------------------------------------------------------------------
		public ConditionParam GetConditionParam( Game.Utility.conditionType getCondition )
		{
			// Both the bit and an entry are required; otherwise a new default is returned, so
			// editing it changes nothing stored.
			if( CheckCondition( getCondition )  &&  conditionParam.ContainsKey( (int)getCondition ) ){
				return conditionParam[(int)getCondition];
			}
			return new ConditionParam();
		}

		//----------------------------------------------------------------------
		/// <summary>
		/// パラメータアイコンの表示判定
		/// </summary>
		//----------------------------------------------------------------------
		public bool IsConditionIconDraw()
		{
			//花火中は非表示
			if( m_charaManager.IsCombo5Stage() == true ){
				return false;
			}
			// Icons show only during the Fw, Dmg and DmgEnd motions; every other motion hides
			// them.
			switch( charaObj.GetPlayMotionId() ){
			case Common.GlobalWork.MotionID.Fw:
			case Common.GlobalWork.MotionID.Dmg:
			case Common.GlobalWork.MotionID.DmgEnd:
				return true;
			default:
				return false;
			}
		}

		//----------------------------------------------------------------------
		/// <summary>
		/// 攻撃可能かどうか
		/// </summary>
		//----------------------------------------------------------------------
		public bool IsAttackPossible()
		{
			// Checks run in order: disabled, dead, finished, mid-attack, then reviving; any one of
			// them blocks an attack.
			if( !enable ){
				return false;
			}
			if( dead ){
				return false;
			}
			// Both parts must hold: attackEnd with 2 of 3 attacks done still falls through, while
			// 3 of 3 blocks.
			if( attackData.attackEnd && attackData.attackNumNow >= attackData.attackNumMax ){
				return false;
			}
			if( attackData.attackNow ){
				return false;
			}

			if( charaObj.IsRevivalProc() ){
				return false;
			}
			return true;
		}

		/// <summary>
		/// Reports whether any of the seven conditions checked here is set: normal or spirit-summon
		/// poison, or any of the five summon states; paralysis, runaway and darkness are not
		/// included.
		/// </summary>
		public bool IsTurnEndDamageCondition()
		{
			if( conditionBit.Get( (int)Game.Utility.conditionType.Poison ) == true )	{	// 毒
				return true;
			}
			if( conditionBit.Get( (int)Game.Utility.conditionType.S_Poison ) == true )	{	// 毒(聖霊召喚)
				return true;
			}

			if( conditionBit.Get( (int)Game.Utility.conditionType.Burns ) == true )	{	// 火傷(聖霊召喚)
				return true;
			}
			if( conditionBit.Get( (int)Game.Utility.conditionType.Frostbite ) == true )	{	// 凍結(聖霊召喚)
				return true;
			}
			if( conditionBit.Get( (int)Game.Utility.conditionType.Lacerations ) == true )	{	// 裂傷(聖霊召喚)
				return true;
			}
			if( conditionBit.Get( (int)Game.Utility.conditionType.ElectricShock ) == true )	{	// 感電(聖霊召喚)
				return true;
			}
			if( conditionBit.Get( (int)Game.Utility.conditionType.Corrosion ) == true )	{	// 腐食(聖霊召喚)
				return true;
			}
			return false;
		}
		
		//----------------------------------------------------------------------
		/// <summary>
		/// キャラクターベースオブジェクト	取得
		/// </summary>
		/// <returns>キャラクターベースオブジェクト</returns>
		//----------------------------------------------------------------------
		public GameCharaBase GetCharaBaseObj()
		{
			return( charaObj );
		}

		//----------------------------------------------------------------------
		/// <summary>
		/// 返却値格納領域取得
		/// </summary>
		/// <returns>INetReqQuests_decideQuest.SPartyUnit</returns>
		//----------------------------------------------------------------------
		public INetReqQuests_decideQuest.SPartyUnit GetResponcePartyUnit()
		{
			// These response getters forward to charaObj on every call without caching the result.
			return charaObj.GetResponcePartyUnit();
		}

		//----------------------------------------------------------------------
		/// <summary>
		/// 返却値格納領域(敵Obj)の取得
		/// </summary>
		/// <returns>INetReqQuests_decideQuest.SEnemyUnit</returns>
		//----------------------------------------------------------------------
		public INetReqQuests_decideQuest.SEnemyUnit GetResponceEnemyUnit()
		{
			return charaObj.GetResponceEnemyUnit();
		}

		//----------------------------------------------------------------------
		/// <summary>
		/// 返却値格納領域の取得
		/// </summary>
		/// <returns>INetReqQuests_decideQuest.SBattleUnit</returns>
		//----------------------------------------------------------------------
		public INetReqQuests_decideQuest.SBattleUnit GetResponceUnit()
		{
			return charaObj.GetResponceUnit();
		}

		/// <summary>
		/// Checked by Revival, IsAttackPossible and the owner's Update; a disabled character is
		/// skipped or refused there.
		/// </summary>
		public bool					enable;					///< 利用中かどうか

		public GameCharaBase		charaObj;				///< ベースキャラクターObj

		public Game.Utility.VCInt	hpNow;					///< HPの現在値
		/// <summary>
		/// Float gauge kept by AddSp between 0 and the server skill_gauge_max.
		/// </summary>
		public float				spNow;					///< スペシャルヒット用ゲージ
		public bool					dead;					///< 死亡しているかどうか
		/// <summary>
		/// Cleared to None by full refills and by any positive HP result, but left as it is on
		/// death.
		/// </summary>
		public Game.Utility.BlowOffType	deadBlowOff;		///< 死亡した際のBlowOffType

		public bool					guardNow;				///< ガードフラグ

		public ParamAttackData		attackData;				///< 攻撃情報
		/// <summary>
		/// Separate from hpNow: resynced by ActReset and changed only by AddVirtualHp.
		/// </summary>
		public int					virtualHp;				///< 現在の仮想HP

		public int					aiNoNow;				///< 現在のAI
		public int					aiNoOld;				///< 前回のAI

		public int					dropMoneyNumVal;		///< ドロップするお金の数値
		public int					dropHawkNumVal;			///< ドロップする友情ポイントの数値
		public int					dropMoneyRate;			///< ドロップするお金の割合
		public int					dropHawkRate;			///< ドロップする友情ポイントの割合

		public BitDataArray			conditionBit;			///< 条件
		public Dictionary<int, ConditionParam>	conditionParam;	///< 条件の付随パラメータ
		public BonusParam			bonusParam;				///< HP・攻撃・防御・回復用ボーナス値

		public GameScreen.ActionHistoryOne	actionHistory;	///< 行動履歴

		/// <summary>
		/// Set by Init from the server unit id; false when the unit is missing or has another id.
		/// </summary>
		public bool notBlowOff;								///< 吹っ飛ばないかどうか
		public int	lv;										///< レベル

		/// <summary>
		/// Both manager references are filled by Init; m_playModeManager stays null outside Raid
		/// mode.
		/// </summary>
		public GameCharaManager				m_charaManager;			///< キャラクターマネージャー
		public GamePlayModeManagerRaid		m_playModeManager;		///< レイドマネージャー
	};
}
