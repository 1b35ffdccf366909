/// <summary>
/// Same as profile 10040 but the skill chance starts at 30.
/// </summary>
public class GameCharaAIType10041 : global::GameCharaAIBase
{
	public int SkillProb;

	public GameCharaAIType10041(global::GameCharaBase charaObj)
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
			// Result replaces SkillProb, so the adjustment compounds over full-gauge turns until
			// AttackStart resets it.
			SkillProb = GetEnemyDownProb(SkillProb);
			attackId = ((!CheckRandom(SkillProb)) ? Game.Utility.AttackId.Normal : Game.Utility.AttackId.Skill_1);
		}
		else
		{
			attackId = Game.Utility.AttackId.Normal;
		}
		// Reset first so species weighting starts from clean weights each turn.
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
