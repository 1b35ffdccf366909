using static Game.Utility;
using UnityEngine;

/// <summary>
/// Enemy profile with a base skill chance of 45 raised by 15 per qualifying turn, and a strong
/// factor of 10 on the just-before member.
/// </summary>
public class GameCharaAIType10045 : global::GameCharaAIBase
{
	public int SkillProb;

	public GameCharaAIType10045(global::GameCharaBase charaObj)
		: base(charaObj)
	{
	}

	public override void AttackStart(ref int attackNum)
	{
		InitAttackHistory(5);
		// Reset each AttackStart; the += 15 below otherwise keeps growing.
		SkillProb = 45;
	}

	public override void AttackAction(ref Game.Utility.AttackId attackId, ref global::System.Collections.Generic.List<global::Common.GlobalWork.PartyCharaID> targetCharaIdList)
	{
		if (CheckSpMax())
		{
			if (IsSkillUseMember())
			{
				// Stacks across qualifying turns: 45, 60, 75, 90.
				SkillProb += 15;
				Debug.Log((object)("追従してスキルＵＰ：" + SkillProb));
			}
			else
			{
				Debug.Log((object)"追従できませんでした");
			}
			attackId = ((!CheckRandom(SkillProb)) ? Game.Utility.AttackId.Normal : Game.Utility.AttackId.Skill_1);
		}
		else
		{
			attackId = Game.Utility.AttackId.Normal;
		}
		InitTargetWeight();
		SpeciesTargetSet(CheckSpeciesType());
		// Uses the returned bool only for logging; the factor of 10 is far larger than the 1.5
		// used by profiles 10027, 10028 and 10048.
		if (MulTargetJustBeforeMember(10f))
		{
			Debug.Log((object)"依存します");
		}
		else
		{
			Debug.Log((object)"依存できません");
		}
		targetCharaIdList = GetAttackTargetCharaId(attackId);
		AddAttackHistory(attackId);
	}

	public override void AttackActionRunaway(ref Game.Utility.AttackId attackId, ref global::System.Collections.Generic.List<global::Common.GlobalWork.PartyCharaID> targetCharaIdList)
	{
		base.AttackActionRunaway(ref attackId, ref targetCharaIdList);
	}
}
