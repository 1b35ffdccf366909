/// <summary>
/// Enemy profile whose skill chance starts at 45 and is passed through GetSkillProb each full-gauge
/// turn, then targets by species and the just-before member.
/// </summary>
public class GameCharaAIType10028 : global::GameCharaAIBase
{
	public int SkillProb;

	public GameCharaAIType10028(global::GameCharaBase charaObj)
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
			// The result is stored back, so each later full-gauge turn feeds the previous adjusted
			// value into GetSkillProb, not the base 45.
			SkillProb = GetSkillProb(SkillProb);
			attackId = ((!CheckRandom(SkillProb)) ? Game.Utility.AttackId.Normal : Game.Utility.AttackId.Skill_1);
		}
		else
		{
			attackId = Game.Utility.AttackId.Normal;
		}
		// Reset before weighting so earlier turns' multipliers do not carry over.
		InitTargetWeight();
		SpeciesTargetSet(CheckSpeciesType());
		MulTargetJustBeforeMember(1.5f);
		targetCharaIdList = GetAttackTargetCharaId(attackId);
		AddAttackHistory(attackId);
	}

	public override void AttackActionRunaway(ref Game.Utility.AttackId attackId, ref global::System.Collections.Generic.List<global::Common.GlobalWork.PartyCharaID> targetCharaIdList)
	{
		base.AttackActionRunaway(ref attackId, ref targetCharaIdList);
	}
}
