/// <summary>
/// Enemy profile with a base skill chance of 30 adjusted by GetTurnProb; targeting uses species, HP
/// factors falling from 2 to 0.5, and a recovery-type boost.
/// </summary>
public class GameCharaAIType10046 : global::GameCharaAIBase
{
	public int SkillProb;

	public GameCharaAIType10046(global::GameCharaBase charaObj)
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
			// Assigned back, so each full-gauge turn passes the previous adjusted chance to
			// GetTurnProb rather than the base 30.
			SkillProb = GetTurnProb(SkillProb);
			attackId = ((!CheckRandom(SkillProb)) ? Game.Utility.AttackId.Normal : Game.Utility.AttackId.Skill_1);
		}
		else
		{
			attackId = Game.Utility.AttackId.Normal;
		}
		InitTargetWeight();
		SpeciesTargetSet(CheckSpeciesType());
		// Order matters only for clarity: both multiplies scale the species weight, for example 2
		// times 1.5 gives 3.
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
