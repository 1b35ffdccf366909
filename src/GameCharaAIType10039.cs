/// <summary>
/// Same logic as profile 10038 with a base skill chance of 30 instead of 20.
/// </summary>
public class GameCharaAIType10039 : global::GameCharaAIBase
{
	public int SkillProb;

	public GameCharaAIType10039(global::GameCharaBase charaObj)
		: base(charaObj)
	{
	}

	public override void AttackStart(ref int attackNum)
	{
		// Reset here; AttackAction only ever increases the value.
		SkillProb = 30;
		InitAttackHistory(5);
	}

	public override void AttackAction(ref Game.Utility.AttackId attackId, ref global::System.Collections.Generic.List<global::Common.GlobalWork.PartyCharaID> targetCharaIdList)
	{
		if (CheckSpMax())
		{
			if (IsSkillUseMember())
			{
				// Adds to the stored value, so two qualifying turns give 30, 45, 60.
				SkillProb += 15;
			}
			attackId = ((!CheckRandom(SkillProb)) ? Game.Utility.AttackId.Normal : Game.Utility.AttackId.Skill_1);
		}
		else
		{
			attackId = Game.Utility.AttackId.Normal;
		}
		// Weights reset before the species step so earlier turns leave nothing behind.
		InitTargetWeight();
		SpeciesTargetSet(CheckSpeciesType());
		targetCharaIdList = GetAttackTargetCharaId(attackId);
		AddAttackHistory(attackId);
	}

	public override void AttackActionRunaway(ref Game.Utility.AttackId attackId, ref global::System.Collections.Generic.List<global::Common.GlobalWork.PartyCharaID> targetCharaIdList)
	{
		base.AttackActionRunaway(ref attackId, ref targetCharaIdList);
	}
}
