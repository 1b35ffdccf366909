/// <summary>
/// Enemy profile with a base skill chance of 20 adjusted by GetEnemyDownProb; targeting uses
/// species weight only.
/// </summary>
public class GameCharaAIType10040 : global::GameCharaAIBase
{
	public int SkillProb;

	public GameCharaAIType10040(global::GameCharaBase charaObj)
		: base(charaObj)
	{
	}

	public override void AttackStart(ref int attackNum)
	{
		SkillProb = 20;
		InitAttackHistory(5);
	}

	public override void AttackAction(ref Game.Utility.AttackId attackId, ref global::System.Collections.Generic.List<global::Common.GlobalWork.PartyCharaID> targetCharaIdList)
	{
		if (CheckSpMax())
		{
			// Written back, so each full-gauge turn feeds the previous adjusted chance into
			// GetEnemyDownProb, not 20.
			SkillProb = GetEnemyDownProb(SkillProb);
			attackId = ((!CheckRandom(SkillProb)) ? Game.Utility.AttackId.Normal : Game.Utility.AttackId.Skill_1);
		}
		else
		{
			attackId = Game.Utility.AttackId.Normal;
		}
		// Weights reset here; species is the only weighting applied afterward.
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
