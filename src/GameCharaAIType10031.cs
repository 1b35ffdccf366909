/// <summary>
/// Enemy profile with a flat 30 skill chance; it applies no species weighting and targets only by
/// HP.
/// </summary>
public class GameCharaAIType10031 : global::GameCharaAIBase
{
	public int SkillProb;

	public GameCharaAIType10031(global::GameCharaBase charaObj)
		: base(charaObj)
	{
	}

	public override void AttackStart(ref int attackNum)
	{
		// Never changed in AttackAction, so every full-gauge turn rolls against 30.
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
		InitTargetWeight();
		// Five factors rise from 0.5 to 2, the reverse of profiles 10034 and 10035; no species
		// step runs before it.
		MulTargetWeightHpLow(0.5f, 0.8f, 1f, 1.5f, 2f);
		targetCharaIdList = GetAttackTargetCharaId(attackId);
		AddAttackHistory(attackId);
	}

	public override void AttackActionRunaway(ref Game.Utility.AttackId attackId, ref global::System.Collections.Generic.List<global::Common.GlobalWork.PartyCharaID> targetCharaIdList)
	{
		base.AttackActionRunaway(ref attackId, ref targetCharaIdList);
	}
}
