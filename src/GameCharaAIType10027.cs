/// <summary>
/// Enemy profile with a flat 45 skill chance when the gauge is full; targeting favours a species
/// and scales the just-before member.
/// </summary>
public class GameCharaAIType10027 : global::GameCharaAIBase
{
	public int SkillProb;

	public GameCharaAIType10027(global::GameCharaBase charaObj)
		: base(charaObj)
	{
	}

	public override void AttackStart(ref int attackNum)
	{
		// Nothing in AttackAction changes this chance, so it stays 45 for the whole sequence.
		SkillProb = 45;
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
		// Weights must be reset before any Set or Mul call, or they stack on the previous turn's
		// values.
		InitTargetWeight();
		SpeciesTargetSet(CheckSpeciesType());
		// Runs after SpeciesTargetSet, so the 1.5 factor scales whatever weight that step left.
		MulTargetJustBeforeMember(1.5f);
		targetCharaIdList = GetAttackTargetCharaId(attackId);
		AddAttackHistory(attackId);
	}

	public override void AttackActionRunaway(ref Game.Utility.AttackId attackId, ref global::System.Collections.Generic.List<global::Common.GlobalWork.PartyCharaID> targetCharaIdList)
	{
		base.AttackActionRunaway(ref attackId, ref targetCharaIdList);
	}
}
