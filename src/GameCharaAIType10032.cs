/// <summary>
/// Enemy profile with a base skill chance of 30 adjusted by GetSkillProb, targeting only by HP with
/// factors rising from 0.5 to 2.
/// </summary>
public class GameCharaAIType10032 : global::GameCharaAIBase
{
	public int SkillProb;

	public GameCharaAIType10032(global::GameCharaBase charaObj)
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
			// Assigned back to the field, so GetSkillProb sees its own previous result on the next
			// full-gauge turn.
			SkillProb = GetSkillProb(SkillProb);
			attackId = ((!CheckRandom(SkillProb)) ? Game.Utility.AttackId.Normal : Game.Utility.AttackId.Skill_1);
		}
		else
		{
			attackId = Game.Utility.AttackId.Normal;
		}
		// Reset before the HP multiply; without it factors from earlier turns would compound.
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
