/*
 * Attacks twice per turn. Save slot 0 alternates between 1 and 2 to pick which of the two attacks
 * may use a skill. The skill comes from a four-turn rotation of Skill_1 to Skill_4. When fewer
 * than two party members are alive, control goes back to 25053.
 */
using static Common.GlobalWork;
using System.Collections.Generic;
using UnityEngine;
using static Game.Utility;

public class GameCharaAIType25054 : GameCharaAIBase
{
	public enum enSaveSlot
	{
		SkillUseTurn
	}

	private const int TransitionAi_Base = 25053;

	private const int BaseAttackNum = 2;

	private int m_nowTurn;

	private int m_mySkillTurn;

	/// <summary>
	/// Slot 0 is seeded to 1 on turn 1 only when it is not positive, so an existing positive value
	/// is kept.
	/// </summary>
	public GameCharaAIType25054(GameCharaBase charaObj) : base(charaObj)
	{
		this.m_nowTurn = base.GetTurnNow();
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
		attackNum = 2;
		// The slot is compared with the fixed count of 2, not the alive count, so it runs 1, 2, 1,
		// 2. A larger leftover value is used once and then reset to 1.
		int saveCommonIntValue = base.GetSaveCommonIntValue(0);
		this.m_mySkillTurn = saveCommonIntValue;
		if (saveCommonIntValue >= attackNum)
		{
			saveCommonIntValue = 1;
		}
		else
		{
			saveCommonIntValue++;
		}
		base.SetSaveCommonIntValue(0, saveCommonIntValue);
		this.m_nowTurn = base.GetTurnNow();
		// Fewer than 2 alive hands control back to 25053, which will then pick 25055.
		int myPartyAliveNum = base.GetMyPartyAliveNum();
		if (myPartyAliveNum < 2)
		{
			base.ChangeAiNo(25053);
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
	/// Remainders 1, 2 and 3 give Skill_1 to Skill_3, and remainder 0 gives Skill_4. This applies
	/// only on the attack where GetAttackNum(Normal, 1) equals m_mySkillTurn - 1.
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
			return AttackId.Skill_1;
		case 2:
			return AttackId.Skill_2;
		case 3:
			return AttackId.Skill_3;
		case 0:
			return AttackId.Skill_4;
		default:
			return AttackId.Normal;
		}
	}
}
