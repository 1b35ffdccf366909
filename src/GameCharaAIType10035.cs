/// <summary>
/// Same targeting as profile 10034, but the 20 base skill chance is adjusted through GetHpProb when
/// the gauge is full.
/// </summary>
public class GameCharaAIType10035 : global::GameCharaAIBase
{
	public int SkillProb;

	public GameCharaAIType10035(global::GameCharaBase charaObj)
		: base(charaObj)
	{
	}

	public override void AttackStart(ref int attackNum)
	{
		SkillProb = 20;
		InitAttackHistory(5);
	}

	public override void AttackAction(ref Game.Utility.AttackId attackId, ref global::System.Collections.Generic.List<global::Common.GlobalWork.PartyCharaID> targetCharaIdList)
	{
		if (CheckSpMax())
		{
			// Result replaces SkillProb, so later full-gauge turns pass the already adjusted
			// chance into GetHpProb instead of 20.
			SkillProb = GetHpProb(SkillProb);
			attackId = ((!CheckRandom(SkillProb)) ? Game.Utility.AttackId.Normal : Game.Utility.AttackId.Skill_1);
		}
		else
		{
			attackId = Game.Utility.AttackId.Normal;
		}
		InitTargetWeight();
		SpeciesTargetSet(CheckSpeciesType());
		// Applied after species weighting; the recovery-type factor below multiplies on top of
		// this, for example 2 times 1.5 gives 3.
		MulTargetWeightHpLow(2f, 1.5f, 1f, 0.8f, 0.5f);
		MulTargetWeightRecoveryType(1.5f);
		targetCharaIdList = GetAttackTargetCharaId(attackId);
		AddAttackHistory(attackId);
	}

	public override void AttackActionRunaway(ref Game.Utility.AttackId attackId, ref global::System.Collections.Generic.List<global::Common.GlobalWork.PartyCharaID> targetCharaIdList)
	{
		base.AttackActionRunaway(ref attackId, ref targetCharaIdList);
	}
}
