/// <summary>
/// Enemy profile with a flat 30 skill chance; targeting applies species weighting, then HP factors
/// rising from 0.5 to 2.
/// </summary>
public class GameCharaAIType10036 : global::GameCharaAIBase
{
	public int SkillProb;

	public GameCharaAIType10036(global::GameCharaBase charaObj)
		: base(charaObj)
	{
	}

	public override void AttackStart(ref int attackNum)
	{
		// Unchanged by AttackAction, so the roll is always against 30.
		SkillProb = 30;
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
		// Must come first: the species set and HP multiply below both build on the reset weights.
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
