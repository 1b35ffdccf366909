/// <summary>
/// Same as profile 10032 except the skill chance starts at 45, so GetSkillProb begins from a higher
/// base.
/// </summary>
public class GameCharaAIType10033 : global::GameCharaAIBase
{
	public int SkillProb;

	public GameCharaAIType10033(global::GameCharaBase charaObj)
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
			// Written back, so the chance drifts turn by turn until AttackStart restores 45.
			SkillProb = GetSkillProb(SkillProb);
			attackId = ((!CheckRandom(SkillProb)) ? Game.Utility.AttackId.Normal : Game.Utility.AttackId.Skill_1);
		}
		else
		{
			attackId = Game.Utility.AttackId.Normal;
		}
		// Weights are reset each turn before the HP multiply, keeping the 0.5 to 2 factors from
		// compounding across turns.
		InitTargetWeight();
		MulTargetWeightHpLow(0.5f, 0.8f, 1f, 1.5f, 2f);
		targetCharaIdList = GetAttackTargetCharaId(attackId);
		AddAttackHistory(attackId);
	}

	public override void AttackActionRunaway(ref Game.Utility.AttackId attackId, ref global::System.Collections.Generic.List<global::Common.GlobalWork.PartyCharaID> targetCharaIdList)
	{
		base.AttackActionRunaway(ref attackId, ref targetCharaIdList);
	}
}
