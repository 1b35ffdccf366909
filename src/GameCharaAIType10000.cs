/*
 * Picks this character's attack and its targets each turn. AttackStart stores a special-attack
 * rate in m_skillProb through SetskillProb, from the number of live allies and the character's own
 * HP rate. AttackAction rolls against that rate only when CheckSpMax is true, choosing Skill_1 or
 * Normal. Targets then come from the base class weights: InitTargetWeight first, then attribute,
 * skill-gauge, low-HP and species weighting, before GetAttackTargetCharaId reads them. AttackStart
 * must run before AttackAction, or the roll uses the constructor's starting value of 50.
 */
using UnityEngine;
using System.Collections.Generic;
using static Game.Utility;
using static Common.GlobalWork;

/// <summary>
/// ゴーレムキャラ用AIデータ0
/// </summary>
public class GameCharaAIType10000 : GameCharaAIBase
{
	//-----------------------
	// 定数パラメータ
	//-----------------------

	////////////////
	// 攻撃回数

	private const int BaseSkillProb = 50;

	// 生存プレイヤー数
	private const int SkillProb_Party_5	= 0;		// 5人
	/// <summary>
	/// The bonus grows by 5 for each ally fewer than 5 and reaches 20 when one is left.
	/// </summary>
	private const int SkillProb_Party_4	= 5;		// 4人
	private const int SkillProb_Party_3	= 10;		// 3人
	private const int SkillProb_Party_2	= 15;		// 2人
	private const int SkillProb_Party_1 = 20;		// 1人

	// HP残量
	private const int SkillProb_HpRate100	= 0;	// 100%
	/// <summary>
	/// The bonus grows by 5 for each lower 20-point HP band; SetskillProb picks the band from
	/// GetHpRate.
	/// </summary>
	private const int SkillProb_HpRate80	= 5;	// 80%
	private const int SkillProb_HpRate60	= 10;	// 60%
	private const int SkillProb_HpRate40	= 15;	// 40%
	private const int SkillProb_HpRate20	= 20;	// 20%

	////////////////
	// ターゲット重み

	// 基礎重み
	private const float Target_MulTargetWeight_1	= 10f;		// 自身、非攻撃キャラ
	private const float Target_MulTargetWeight_2	= 0.25f;		// クリティカル倍率

	// SPゲージ割合
	private const float Target_SkillGaugeRate_1		= 5f;
	/// <summary>
	/// These five descending factors are passed in this order to MulTargetWeightSkillGaugeRate.
	/// </summary>
	private const float Target_SkillGaugeRate_2		= 4f;
	private const float Target_SkillGaugeRate_3		= 3f;
	private const float Target_SkillGaugeRate_4		= 2f;
	private const float Target_SkillGaugeRate_5		= 1f;

	// 体力残量割合
	private const float Target_HpRate_1		= 5f;		// 10％
	private const float Target_HpRate_2		= 4f;		// 40％
	private const float Target_HpRate_3		= 3f;		// 60％
	private const float Target_HpRate_4		= 2f;		// 80％
	private const float Target_HpRate_5		= 1f;

	// 行動AI
	private int m_skillProb;			// 必殺技確率（％）

	/// <summary>
	///コンストラクタ
	/// </summary>
	/// <param name="charaObj"></param>
	public GameCharaAIType10000(GameCharaBase charaObj) : base(charaObj)
	{
		// 攻撃回数管理
		m_skillProb = BaseSkillProb;
	}

	/// <summary>
	/// 戦闘開始処理
	/// </summary>
	/// <param name="attackNum">[OUT] 攻撃回数</param>
	public override void AttackStart(ref int attackNum)
	{
		//---------------------
		// 攻撃回数の設定
		//---------------------
		m_skillProb	= SetskillProb();
	}

	/// <summary>
	/// 攻撃確率の設定
	/// </summary>
	/// <returns></returns>
	private int SetskillProb()
	{
		// One party bonus and one HP bonus are added to 50, so the result stays between 50 and 90.
		// For example, 3 live allies and an HP rate of 35 give 50 + 10 + 15 = 75.
		int skillProb = BaseSkillProb;
		// 生存プレイヤー数
		int alivePartyNum = GetMyPartyAliveNum();   

		// HP残量
		int HpRateNum = GetHpRate();

		// 生存プレイヤー数で確率決定
		switch (alivePartyNum)
		{
			case 5:				skillProb += SkillProb_Party_5;	break;
			case 4:				skillProb += SkillProb_Party_4;	break;
			case 3:				skillProb += SkillProb_Party_3;	break;
			case 2:				skillProb += SkillProb_Party_2;	break;
			case 1:				skillProb += SkillProb_Party_1;	break;
	
			// A live count of 0 or above 5 adds nothing, the same as a full party of 5.
			default:			skillProb += SkillProb_Party_5;	break;
		}

		// HP残数で確率決定
		if (HpRateNum < 20)			skillProb += SkillProb_HpRate20;
		else if (HpRateNum < 40)	skillProb += SkillProb_HpRate40;
		else if (HpRateNum < 60)	skillProb += SkillProb_HpRate60;
		else if (HpRateNum < 80)	skillProb += SkillProb_HpRate80;
		else if (HpRateNum <= 100)	skillProb += SkillProb_HpRate100;

		// A rate under 20, negative ones included, adds 20; a rate above 100 matches no branch and
		// adds nothing.
		return skillProb;
	}

	/// <summary>
	/// 攻撃処理
	/// </summary>
	/// <param name="attackId">[OUT] 攻撃ID</param>
	/// <param name="targetCharaIdList">[OUT] ターゲットキャラID</param>
	public override void AttackAction(ref AttackId attackId, ref List<PartyCharaID> targetCharaIdList)
	{
		//-------------
		// 攻撃の決定
		//-------------
		if (CheckSpMax() == true)		// SP最大時のみ
		{
			// 必殺率による攻撃決定
			if ( CheckRandom( m_skillProb ) )
			{
				// Reached only with a full SP gauge and a passing roll against m_skillProb
				// percent.
				attackId = AttackId.Skill_1;
			}
			else
			{
				attackId = AttackId.Normal;
			}
		}
		else							// SP最大値以外
		{
			// Without a full gauge no roll is made, so m_skillProb has no effect on this turn.
			attackId = AttackId.Normal;
		}

		//------------------
		// ターゲットの決定
		//------------------
		InitTargetWeight(); // ターゲット設定 

		////////////////
		// ターゲット重み

		// 基礎重み
		MulTargetWeightAttribute(Target_MulTargetWeight_1, Target_MulTargetWeight_2);

		// SPゲージ割合
		MulTargetWeightSkillGaugeRate(Target_SkillGaugeRate_1, Target_SkillGaugeRate_2, Target_SkillGaugeRate_3,
									  Target_SkillGaugeRate_4, Target_SkillGaugeRate_5);

		// 体力割合
		MulTargetWeightHpLow(Target_HpRate_1, Target_HpRate_2, Target_HpRate_3,
							Target_HpRate_4, Target_HpRate_5);

		// 指定種族重み付け
		SpeciesTargetSet(CheckSpeciesType());

		// This reads the weights set above, so every weighting call must stay before it.
		targetCharaIdList = GetAttackTargetCharaId(attackId);

		AddTurnHistory(attackId);
	}

	/// <summary>
	/// 攻撃処理（逃亡時）
	/// </summary>
	/// <param name="attackId">[OUT] 攻撃ID</param>
	/// <param name="targetCharaIdList">[OUT] ターゲットキャラID</param>
	public override void AttackActionRunaway(ref AttackId attackId, ref List<PartyCharaID> targetCharaIdList)
	{
		// Escape turns are left to the base class; none of this type's rates or weight constants
		// are used.
		base.AttackActionRunaway(ref attackId, ref targetCharaIdList);
	}
}
