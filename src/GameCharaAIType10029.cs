/// <summary>
/// Enemy profile with a base skill chance of 30, adjusted by GetEnemyAliveProb, targeting by
/// species and then weighting by skill gauge rate.
/// </summary>
public class GameCharaAIType10029 : global::GameCharaAIBase
{
	public int SkillProb;

	public GameCharaAIType10029(global::GameCharaBase charaObj)
		: base(charaObj)
	{
	}

	public override void AttackStart(ref int attackNum)
	{
		SkillProb = 30;
		InitAttackHistory(5);
	}

	public override void AttackAction(ref Game.Utility.AttackId attackId, ref global::System.Collections.Generic.List<global::Common.GlobalWork.PartyCharaID> targetCharaIdList)
	{
		if (CheckSpMax())
		{
			// Written back into SkillProb, so the adjustment compounds across full-gauge turns
			// until AttackStart resets it to 30.
			SkillProb = GetEnemyAliveProb(SkillProb);
			attackId = ((!CheckRandom(SkillProb)) ? Game.Utility.AttackId.Normal : Game.Utility.AttackId.Skill_1);
		}
		else
		{
			attackId = Game.Utility.AttackId.Normal;
		}
		InitTargetWeight();
		SpeciesTargetSet(CheckSpeciesType());
		// The five factors run from 10 down to 1; the gauge-rate weighting is applied on top of
		// the species weight set just before.
		MulTargetWeightSkillGaugeRate(10f, 2f, 1.5f, 1f, 1f);
		targetCharaIdList = GetAttackTargetCharaId(attackId);
		AddAttackHistory(attackId);
	}

	public override void AttackActionRunaway(ref Game.Utility.AttackId attackId, ref global::System.Collections.Generic.List<global::Common.GlobalWork.PartyCharaID> targetCharaIdList)
	{
		base.AttackActionRunaway(ref attackId, ref targetCharaIdList);
	}
}
