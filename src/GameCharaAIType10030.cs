/// <summary>
/// Same decision and targeting as profile 10029, but the skill chance starts at 45 instead of 30.
/// </summary>
public class GameCharaAIType10030 : global::GameCharaAIBase
{
	public int SkillProb;

	public GameCharaAIType10030(global::GameCharaBase charaObj)
		: base(charaObj)
	{
	}

	public override void AttackStart(ref int attackNum)
	{
		SkillProb = 45;
		InitAttackHistory(5);
	}

	public override void AttackAction(ref Game.Utility.AttackId attackId, ref global::System.Collections.Generic.List<global::Common.GlobalWork.PartyCharaID> targetCharaIdList)
	{
		if (CheckSpMax())
		{
			// Stored back into the field, so repeated full-gauge turns adjust the already adjusted
			// value rather than the base 45.
			SkillProb = GetEnemyAliveProb(SkillProb);
			attackId = ((!CheckRandom(SkillProb)) ? Game.Utility.AttackId.Normal : Game.Utility.AttackId.Skill_1);
		}
		else
		{
			attackId = Game.Utility.AttackId.Normal;
		}
		// Reset first; the gauge-rate factors below multiply and would otherwise build on the last
		// turn's weights.
		InitTargetWeight();
		SpeciesTargetSet(CheckSpeciesType());
		MulTargetWeightSkillGaugeRate(10f, 2f, 1.5f, 1f, 1f);
		targetCharaIdList = GetAttackTargetCharaId(attackId);
		AddAttackHistory(attackId);
	}

	public override void AttackActionRunaway(ref Game.Utility.AttackId attackId, ref global::System.Collections.Generic.List<global::Common.GlobalWork.PartyCharaID> targetCharaIdList)
	{
		base.AttackActionRunaway(ref attackId, ref targetCharaIdList);
	}
}
