/*
 * Uses a fixed eight-turn skill rotation keyed to the turn number, and gives a second attack once
 * the HP rate falls to 30 or below. AttackStart caches the turn and sets the count. AttackAction
 * takes the rotation's skill, then drops to Normal when any of Skill_1 to Skill_8 shows a count
 * above zero from GetAttackNum.
 */
using static Common.GlobalWork;
using System.Collections.Generic;
using UnityEngine;
using static Game.Utility;

public class GameCharaAIType25030 : GameCharaAIBase
{
	private const int BaseAttackNum = 1;

	private const int MaxAttackNum = 2;

	private const int AttackUpHp = 30;

	private int nowTurn;

	public GameCharaAIType25030(GameCharaBase charaObj) : base(charaObj)
	{
		this.nowTurn = 0;
	}

	/// <summary>
	/// An HP rate of 30 gives 2 attacks; a rate of 31 keeps 1.
	/// </summary>
	public override void AttackStart(ref int attackNum)
	{
		this.nowTurn = base.GetTurnNow();
		attackNum = 1;
		int hpRate = base.GetHpRate();
		if (hpRate <= 30)
		{
			attackNum = 2;
		}
	}

	public override void AttackAction(ref AttackId attackId, ref List<PartyCharaID> targetCharaIdList)
	{
		base.InitTargetWeight();
		base.MulTargetWeightHpLow(1f, 1f, 1.4f, 1.5f, 1.5f);
		attackId = this.setingSkill();
		// Each check can only replace the choice with Normal, so their order has no effect. A
		// single nonzero count among the eight skills is enough.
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
	/// Turns 1 to 7 map to Skill_1 to Skill_7, turn 8 (remainder 0) maps to Skill_8, and turn 9
	/// starts over at Skill_1. C# % keeps the sign, so only a negative turn reaches default and
	/// Normal.
	/// </summary>
	private AttackId setingSkill()
	{
		int num = this.nowTurn % 8;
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
