/// <summary>
/// Same targeting as profile 10036, with the 30 base skill chance adjusted by GetEnemyAliveProb
/// each full-gauge turn.
/// </summary>
public class GameCharaAIType10037 : global::GameCharaAIBase
{
	public int SkillProb;

	public GameCharaAIType10037(global::GameCharaBase charaObj)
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
			// Stored back into the field, so the adjustment compounds across turns until
			// AttackStart resets it to 30.
			SkillProb = GetEnemyAliveProb(SkillProb);
			attackId = ((!CheckRandom(SkillProb)) ? Game.Utility.AttackId.Normal : Game.Utility.AttackId.Skill_1);
		}
		else
		{
			attackId = Game.Utility.AttackId.Normal;
		}
		// Reset before weighting so the HP multiply applies only to this turn's species weights.
		InitTargetWeight();
		SpeciesTargetSet(CheckSpeciesType());
		MulTargetWeightHpLow(0.5f, 0.8f, 1f, 1.5f, 2f);
		targetCharaIdList = GetAttackTargetCharaId(attackId);
		AddAttackHistory(attackId);
	}

	public override void AttackActionRunaway(ref Game.Utility.AttackId attackId, ref global::System.Collections.Generic.List<global::Common.GlobalWork.PartyCharaID> targetCharaIdList)
	{
		base.AttackActionRunaway(ref attackId, ref targetCharaIdList);
	}
}
