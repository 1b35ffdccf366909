/*
 * Attacks once per turn with a skill picked from an eight-turn rotation on the turn number. Unlike
 * the 25030 pattern, nothing checks past skill counts, so the rotation's skill is always used.
 */
using static Common.GlobalWork;
using System.Collections.Generic;
using UnityEngine;
using static Game.Utility;

public class GameCharaAIType25031 : GameCharaAIBase
{
	private const int BaseAttackNum = 1;

	private int nowTurn;

	public GameCharaAIType25031(GameCharaBase charaObj) : base(charaObj)
	{
		this.nowTurn = 0;
	}

	public override void AttackStart(ref int attackNum)
	{
		this.nowTurn = base.GetTurnNow();
		attackNum = 1;
	}

	public override void AttackAction(ref AttackId attackId, ref List<PartyCharaID> targetCharaIdList)
	{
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

	/// <summary>
	/// Turn 1 gives Skill_1, turn 8 gives Skill_8 and turn 16 gives Skill_8 again. Only a negative
	/// turn number reaches default and Normal.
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
