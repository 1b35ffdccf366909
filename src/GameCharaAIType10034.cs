/// <summary>
/// Enemy profile with a flat 20 skill chance; targeting combines species, HP factors falling from 2
/// to 0.5, and a recovery-type boost.
/// </summary>
public class GameCharaAIType10034 : global::GameCharaAIBase
{
	public int SkillProb;

	public GameCharaAIType10034(global::GameCharaBase charaObj)
		: base(charaObj)
	{
	}

	public override void AttackStart(ref int attackNum)
	{
		// AttackAction never adjusts it, so every full-gauge roll uses 20.
		SkillProb = 20;
		InitAttackHistory(5);
	}

	public override void AttackAction(ref Game.Utility.AttackId attackId, ref global::System.Collections.Generic.List<global::Common.GlobalWork.PartyCharaID> targetCharaIdList)
	{
		if (CheckSpMax())
		{
			attackId = ((!CheckRandom(SkillProb)) ? Game.Utility.AttackId.Normal : Game.Utility.AttackId.Skill_1);
		}
		else
		{
			attackId = Game.Utility.AttackId.Normal;
		}
		InitTargetWeight();
		SpeciesTargetSet(CheckSpeciesType());
		// Factors run opposite to profile 10031: 2 down to 0.5.
		MulTargetWeightHpLow(2f, 1.5f, 1f, 0.8f, 0.5f);
		// Multiplies after the HP step, so a recovery-type member with a factor of 2 ends at 3
		// times its species weight.
		MulTargetWeightRecoveryType(1.5f);
		targetCharaIdList = GetAttackTargetCharaId(attackId);
		AddAttackHistory(attackId);
	}

	public override void AttackActionRunaway(ref Game.Utility.AttackId attackId, ref global::System.Collections.Generic.List<global::Common.GlobalWork.PartyCharaID> targetCharaIdList)
	{
		base.AttackActionRunaway(ref attackId, ref targetCharaIdList);
	}
}
