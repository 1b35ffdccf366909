/*
 * Attacks once for each living party member. Only one of those attacks may use a skill, and save
 * slot 0 picks which one by cycling from 1 up to the alive count across turns. The skill comes
 * from an eight-turn rotation. It is replaced by Normal if any of Skill_1 to Skill_8 already shows
 * a nonzero count from GetAttackNum.
 */
using static Common.GlobalWork;
using System.Collections.Generic;
using UnityEngine;
using static Game.Utility;

public class GameCharaAIType25040 : GameCharaAIBase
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
	/// On turn 1, slot 0 is set to 1 only when it is not already positive, so a value that is
	/// already there is kept.
	/// </summary>
	public GameCharaAIType25040(GameCharaBase charaObj) : base(charaObj)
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
		// This turn uses the slot's current value, and the slot then advances for next turn.
		// Example with 3 alive: 1, 2, 3, then back to 1. If the count drops to 2 while the slot
		// holds 3, this turn still uses 3 and the slot resets to 1.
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
	/// A skill is chosen only when GetAttackNum(AttackId.Normal, 1) equals m_mySkillTurn - 1; every
	/// other attack is Normal.
	/// </summary>
	private AttackId setingSkill()
	{
		int num = this.m_nowTurn % 8;
		int attackNum = base.GetAttackNum(AttackId.Normal, 1);
		if (attackNum != this.m_mySkillTurn - 1)
		{
			return AttackId.Normal;
		}
		switch (num)
		{
		case 1:
			return AttackId.Skill_1;
		case 2:
			return AttackId.Skill_2;
		case 3:
			return AttackId.Skill_3;
		case 4:
			return AttackId.Skill_4;
		case 5:
			return AttackId.Skill_5;
		case 6:
			return AttackId.Skill_6;
		case 7:
			return AttackId.Skill_7;
		case 0:
			return AttackId.Skill_8;
		default:
			return AttackId.Normal;
		}
	}
}
