/*
 * Chooses each action for a unit that acts twice per turn, or three times when GetMyPartyAliveNum
 * returns 1. While it is alone, the first action can become Skill_2, at most once until turn 1
 * resets save slot 0. Otherwise a CheckRandom(30) tries Skill_1 and, failing that roll, a
 * CheckRandom(50) tries Skill_3, with Normal as the fallback.
 */
using System.Collections.Generic;
using static Common.GlobalWork;
using static Game.Utility;
public class GameCharaAIType20012 : GameCharaAIBase
{
	/// <summary>
	/// Starts at 0 and becomes 1 once Skill_2 is picked. It is mirrored into slot 0 so that a new
	/// instance built by the constructor restores it.
	/// </summary>
	private int doSkill;

	public GameCharaAIType20012(GameCharaBase charaObj) : base(charaObj)
	{
		// Turn 1 zeroes slots 0 through 7, so doSkill starts at 0.
		if (this.GetTurnNow() == 1)
		{
			this.SetSaveCommonIntValue(0, 0);
			this.SetSaveCommonIntValue(1, 0);
			this.SetSaveCommonIntValue(2, 0);
			this.SetSaveCommonIntValue(3, 0);
			this.SetSaveCommonIntValue(4, 0);
			this.SetSaveCommonIntValue(5, 0);
			this.SetSaveCommonIntValue(6, 0);
			this.SetSaveCommonIntValue(7, 0);
		}
		this.doSkill = this.GetSaveCommonIntValue(0);
	}

	public override void AttackStart(ref int attackNum)
	{
		this.InitTargetWeight();
		this.MulTargetWeightHpLow(1.5f, 1.5f, 1.4f, 1f, 1f);
		attackNum = 2;
		if (this.GetMyPartyAliveNum() == 1)
		{
			this.MulTargetWeightHpLow(1.5f, 1.5f, 1.2f, 1f, 1f);
			attackNum++;
		}
	}

	public override void AttackAction(ref AttackId attackId, ref List<PartyCharaID> targetCharaIdList)
	{
		this.InitTargetWeight();
		attackId = AttackId.Normal;
		// While alone with doSkill at 0, this branch wins even if the Skill_2 gate is nonzero, so
		// that action stays Normal and no random roll is made.
		if (this.doSkill == 0 && this.GetMyPartyAliveNum() == 1)
		{
			if (this.GetAttackNum(AttackId.Skill_2, 1) == 0)
			{
				attackId = AttackId.Skill_2;
				this.doSkill = 1;
				this.SetSaveCommonIntValue(0, this.doSkill);
			}
		}
		else if (this.CheckRandom(30))
		{
			if (this.GetAttackNum(AttackId.Skill_1, 2) == 0)
			{
				attackId = AttackId.Skill_1;
			}
		}
		else if (this.CheckRandom(50) && this.GetAttackNum(AttackId.Skill_3, 4) == 0)
		{
			attackId = AttackId.Skill_3;
		}
		targetCharaIdList = this.GetAttackTargetCharaId(attackId);
		this.AddTurnHistory(attackId);
	}

	public override void AttackActionRunaway(ref AttackId attackId, ref List<PartyCharaID> targetCharaIdList)
	{
		base.AttackActionRunaway(ref attackId, ref targetCharaIdList);
	}
}
