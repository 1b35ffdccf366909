/// <summary>
/// Enemy profile with a flat 30 skill chance; targeting uses species, HP factors falling from 2 to
/// 0.5, and a recovery-type boost of 1.5.
/// </summary>
public class GameCharaAIType10044 : global::GameCharaAIBase
{
	public int SkillProb;

	public GameCharaAIType10044(global::GameCharaBase charaObj)
		: base(charaObj)
	{
	}

	public override void AttackStart(ref int attackNum)
	{
		// Not adjusted in AttackAction, so the roll stays at 30.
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
		SpeciesTargetSet(CheckSpeciesType());
		// Must follow SpeciesTargetSet; both multiplies here scale that weight, so for example 2
		// times 1.5 gives 3.
		MulTargetWeightHpLow(2f, 1.5f, 1f, 0.8f, 0.5f);
		MulTargetWeightRecoveryType(1.5f);
		targetCharaIdList = GetAttackTargetCharaId(attackId);
		AddAttackHistory(attackId);
	}

	public override void AttackActionRunaway(ref Game.Utility.AttackId attackId, ref global::System.Collections.Generic.List<global::Common.GlobalWork.PartyCharaID> targetCharaIdList)
	{
		base.AttackActionRunaway(ref attackId, ref targetCharaIdList);
	}
}
