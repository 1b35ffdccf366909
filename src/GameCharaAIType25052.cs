/*
 * Mirrors 25051 but uses Skill_5 to Skill_8 on a four-turn rotation. It switches back to 25050
 * once two or more party members are alive, and 25050 then routes to 25051. The attack count still
 * follows the alive count, and save slot 0 cycles through it to pick the one attack that may use a
 * skill.
 */
using static Common.GlobalWork;
using System.Collections.Generic;
using UnityEngine;
using static Game.Utility;

public class GameCharaAIType25052 : GameCharaAIBase
{
	public enum enSaveSlot
	{
		SkillUseTurn
	}

	private const int BaseAttackNum = 1;

	private int m_nowTurn;

	private int m_attackNum;

	private int m_mySkillTurn;

	/// <summary>
	/// Slot 0 is shared by name with 25051. It is seeded to 1 on turn 1 only when not positive.
	/// </summary>
	public GameCharaAIType25052(GameCharaBase charaObj) : base(charaObj)
	{
		this.m_nowTurn = base.GetTurnNow();
		this.m_attackNum = 1;
		this.m_mySkillTurn = 1;
		if (this.m_nowTurn == 1)
		{
			int saveCommonIntValue = base.GetSaveCommonIntValue(0);
			if (saveCommonIntValue <= 0)
			{
				base.SetSaveCommonIntValue(0, 1);
			}
		}
	}

	public override void AttackStart(ref int attackNum)
	{
		this.m_attackNum = base.GetMyPartyAliveNum();
		attackNum = this.m_attackNum;
		// With 1 alive, the slot value is always 1 by the time it is read: 1 is at or above 1 and
		// resets to 1 each turn. A larger value left in the slot is used once and then reset.
		int saveCommonIntValue = base.GetSaveCommonIntValue(0);
		this.m_mySkillTurn = saveCommonIntValue;
		if (saveCommonIntValue >= this.m_attackNum)
		{
			saveCommonIntValue = 1;
		}
		else
		{
			saveCommonIntValue++;
		}
		base.SetSaveCommonIntValue(0, saveCommonIntValue);
		this.m_nowTurn = base.GetTurnNow();
		// The switch to 25050 applies when the count is 2 or more, the reverse of 25051's check.
		int myPartyAliveNum = base.GetMyPartyAliveNum();
		if (myPartyAliveNum >= 2)
		{
			base.ChangeAiNo(25050);
		}
	}

	public override void AttackAction(ref AttackId attackId, ref List<PartyCharaID> targetCharaIdList)
	{
		base.InitTargetWeight();
		base.MulTargetWeightHpLow(1f, 1f, 1.4f, 1.5f, 1.5f);
		attackId = this.setingSkill();
		if (base.GetAttackNum(AttackId.Skill_1, 1) > 0)
		{
			attackId = AttackId.Normal;
		}
		if (base.GetAttackNum(AttackId.Skill_2, 1) > 0)
		{
			attackId = AttackId.Normal;
		}
		if (base.GetAttackNum(AttackId.Skill_3, 1) > 0)
		{
			attackId = AttackId.Normal;
		}
		if (base.GetAttackNum(AttackId.Skill_4, 1) > 0)
		{
			attackId = AttackId.Normal;
		}
		if (base.GetAttackNum(AttackId.Skill_5, 1) > 0)
		{
			attackId = AttackId.Normal;
		}
		if (base.GetAttackNum(AttackId.Skill_6, 1) > 0)
		{
			attackId = AttackId.Normal;
		}
		if (base.GetAttackNum(AttackId.Skill_7, 1) > 0)
		{
			attackId = AttackId.Normal;
		}
		if (base.GetAttackNum(AttackId.Skill_8, 1) > 0)
		{
			attackId = AttackId.Normal;
		}
		targetCharaIdList = base.GetAttackTargetCharaId(attackId);
		base.AddTurnHistory(attackId);
	}

	public override void AttackActionRunaway(ref AttackId attackId, ref List<PartyCharaID> targetCharaIdList)
	{
		base.AttackActionRunaway(ref attackId, ref targetCharaIdList);
	}

	/// <summary>
	/// Turn remainders 1, 2 and 3 give Skill_5 to Skill_7, and remainder 0 gives Skill_8. Other
	/// attacks in the turn are Normal.
	/// </summary>
	private AttackId setingSkill()
	{
		int num = this.m_nowTurn % 4;
		int attackNum = base.GetAttackNum(AttackId.Normal, 1);
		if (attackNum != this.m_mySkillTurn - 1)
		{
			return AttackId.Normal;
		}
		switch (num)
		{
		case 1:
			return AttackId.Skill_5;
		case 2:
			return AttackId.Skill_6;
		case 3:
			return AttackId.Skill_7;
		case 0:
			return AttackId.Skill_8;
		default:
			return AttackId.Normal;
		}
	}
}
