/// <summary>
/// Same as profile 10046 but the skill chance starts at 45.
/// </summary>
public class GameCharaAIType10047 : global::GameCharaAIBase
{
	public int SkillProb;

	public GameCharaAIType10047(global::GameCharaBase charaObj)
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
			// Written back into the field, so GetTurnProb compounds on its own result until
			// AttackStart restores 45.
			SkillProb = GetTurnProb(SkillProb);
			attackId = ((!CheckRandom(SkillProb)) ? Game.Utility.AttackId.Normal : Game.Utility.AttackId.Skill_1);
		}
		else
		{
			attackId = Game.Utility.AttackId.Normal;
		}
		// Reset first; the species set and both multiplies below depend on clean weights.
		InitTargetWeight();
		SpeciesTargetSet(CheckSpeciesType());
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
