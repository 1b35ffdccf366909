/// <summary>
/// Enemy profile with a base skill chance of 20 that rises by 15 whenever IsSkillUseMember holds;
/// targeting uses species weight only.
/// </summary>
public class GameCharaAIType10038 : global::GameCharaAIBase
{
	public int SkillProb;

	public GameCharaAIType10038(global::GameCharaBase charaObj)
		: base(charaObj)
	{
	}

	public override void AttackStart(ref int attackNum)
	{
		// The reset point for the accumulating += 15 below.
		SkillProb = 20;
		InitAttackHistory(5);
	}

	public override void AttackAction(ref Game.Utility.AttackId attackId, ref global::System.Collections.Generic.List<global::Common.GlobalWork.PartyCharaID> targetCharaIdList)
	{
		if (CheckSpMax())
		{
			if (IsSkillUseMember())
			{
				// Accumulates each qualifying full-gauge turn: 20, 35, 50, 65, and so on until
				// AttackStart.
				SkillProb += 15;
			}
			attackId = ((!CheckRandom(SkillProb)) ? Game.Utility.AttackId.Normal : Game.Utility.AttackId.Skill_1);
		}
		else
		{
			attackId = Game.Utility.AttackId.Normal;
		}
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
