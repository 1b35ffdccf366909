/// <summary>
/// Enemy profile with a base skill chance of 60 that rises by 15 when IsSkillUseMember holds;
/// targeting uses only a fixed species value.
/// </summary>
public class GameCharaAIType10026 : global::GameCharaAIBase
{
	public int SkillProb;

	public GameCharaAIType10026(global::GameCharaBase charaObj)
		: base(charaObj)
	{
	}

	public override void AttackStart(ref int attackNum)
	{
		// Resets here, so the += 15 below accumulates only until the next AttackStart.
		SkillProb = 60;
		InitAttackHistory(5);
	}

	public override void AttackAction(ref Game.Utility.AttackId attackId, ref global::System.Collections.Generic.List<global::Common.GlobalWork.PartyCharaID> targetCharaIdList)
	{
		if (CheckSpMax())
		{
			if (IsSkillUseMember())
			{
				// Stacks on every full-gauge turn with a match: 60, 75, 90, 105 over three raises.
				SkillProb += 15;
			}
			attackId = ((!CheckRandom(SkillProb)) ? Game.Utility.AttackId.Normal : Game.Utility.AttackId.Skill_1);
		}
		else
		{
			attackId = Game.Utility.AttackId.Normal;
		}
		InitTargetWeight();
		// Passes a fixed 99 rather than CheckSpeciesType, unlike most profiles here.
		SpeciesTargetSet(99);
		targetCharaIdList = GetAttackTargetCharaId(attackId);
		AddAttackHistory(attackId);
	}

	public override void AttackActionRunaway(ref Game.Utility.AttackId attackId, ref global::System.Collections.Generic.List<global::Common.GlobalWork.PartyCharaID> targetCharaIdList)
	{
		base.AttackActionRunaway(ref attackId, ref targetCharaIdList);
	}
}
