/*
 * Chooses each action for a unit that acts three times per turn, or five when GetMyPartyAliveNum
 * returns 1. While alone, the first action can turn into Skill_2, at most once until turn 1 clears
 * save slot 0. Other actions roll CheckRandom(30) for Skill_1 and, only if that roll fails,
 * CheckRandom(50) for Skill_3, otherwise Normal.
 */
using System.Collections.Generic;
using static Common.GlobalWork;
using static Game.Utility;
public class GameCharaAIType20013 : GameCharaAIBase
{
	/// <summary>
	/// Starts at 0 and is set to 1 when Skill_2 is chosen. It is written to slot 0, which the
	/// constructor reads back into a fresh instance.
	/// </summary>
	private int doSkill;

	public GameCharaAIType20013(GameCharaBase charaObj) : base(charaObj)
	{
		// Every save slot from 0 to 7 is cleared on turn 1, which resets doSkill as well.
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
		attackNum = 3;
		if (this.GetMyPartyAliveNum() == 1)
		{
			this.MulTargetWeightHpLow(1.5f, 1.5f, 1.2f, 1f, 1f);
			attackNum += 2;
		}
	}

	public override void AttackAction(ref AttackId attackId, ref List<PartyCharaID> targetCharaIdList)
	{
		this.InitTargetWeight();
		attackId = AttackId.Normal;
		// If the unit is alone and doSkill is still 0, the random branches are skipped even when
		// the Skill_2 gate is nonzero, leaving Normal.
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
