/*
 * Attacks twice per turn. Each skill comes from the turn's position in a four-turn cycle combined
 * with whether this is the turn's first or second attack. AttackStart resets the per-turn attack
 * counter, and each AttackAction call increments it before choosing.
 */
using static Common.GlobalWork;
using System.Collections.Generic;
using UnityEngine;
using static Game.Utility;

public class GameCharaAIType25032 : GameCharaAIBase
{
	private const int BaseAttackNum = 2;

	private int nowTurn;

	private int m_attackNum;

	public GameCharaAIType25032(GameCharaBase charaObj) : base(charaObj)
	{
		this.nowTurn = 0;
		this.m_attackNum = 0;
	}

	public override void AttackStart(ref int attackNum)
	{
		// Must be reset here so the first AttackAction of each turn sees 1 (odd) and the second
		// sees 2 (even).
		this.m_attackNum = 0;
		this.nowTurn = base.GetTurnNow();
		attackNum = 2;
	}

	public override void AttackAction(ref AttackId attackId, ref List<PartyCharaID> targetCharaIdList)
	{
		this.m_attackNum++;
		base.InitTargetWeight();
		base.MulTargetWeightHpLow(1f, 1f, 1.4f, 1.5f, 1.5f);
		attackId = this.setingSkill();
		targetCharaIdList = base.GetAttackTargetCharaId(attackId);
		base.AddTurnHistory(attackId);
	}

	public override void AttackActionRunaway(ref AttackId attackId, ref List<PartyCharaID> targetCharaIdList)
	{
		base.AttackActionRunaway(ref attackId, ref targetCharaIdList);
	}

	private AttackId setingSkill()
	{
		// Maps the turn to 1..4, with remainder 0 becoming 4. The first attack then takes 2n-1 and
		// the second takes 2n. Example: turn 3 gives Skill_5 then Skill_6, and turn 4 gives
		// Skill_7 then Skill_8. A negative turn falls outside 1..8 and gives Normal.
		int num = this.nowTurn;
		num %= 4;
		if (num == 0)
		{
			num = 4;
		}
		AttackId result = AttackId.Normal;
		if (this.m_attackNum % 2 == 1)
		{
			num += num - 1;
		}
		else
		{
			num *= 2;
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
		case 8:
			return AttackId.Skill_8;
		default:
			return result;
		}
	}
}
