/// <summary>
/// Enemy profile with a flat 20 skill chance; targeting weights species and then attribute, using
/// factors of 1.5 and 1.
/// </summary>
public class GameCharaAIType10042 : global::GameCharaAIBase
{
	public int SkillProb;

	public GameCharaAIType10042(global::GameCharaBase charaObj)
		: base(charaObj)
	{
	}

	public override void AttackStart(ref int attackNum)
	{
		// Nothing in AttackAction changes it, so each full-gauge roll uses 20.
		SkillProb = 20;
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
		InitTargetWeight();
		SpeciesTargetSet(CheckSpeciesType());
		// Applied after the species step; the factors multiply the weight that step set.
		MulTargetWeightAttribute(1.5f, 1f);
		targetCharaIdList = GetAttackTargetCharaId(attackId);
		AddAttackHistory(attackId);
	}

	public override void AttackActionRunaway(ref Game.Utility.AttackId attackId, ref global::System.Collections.Generic.List<global::Common.GlobalWork.PartyCharaID> targetCharaIdList)
	{
		base.AttackActionRunaway(ref attackId, ref targetCharaIdList);
	}
}
