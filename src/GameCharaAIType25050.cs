/*
 * Attacks once per turn and hands control to AI 25051 when two or more party members are alive, or
 * to 25052 otherwise. Any attack made under this AI is a Normal one.
 */
using static Common.GlobalWork;
using System.Collections.Generic;
using UnityEngine;
using static Game.Utility;

public class GameCharaAIType25050 : GameCharaAIBase
{
	private const int BaseAttackNum = 1;

	public GameCharaAIType25050(GameCharaBase charaObj) : base(charaObj)
	{
	}

	public override void AttackStart(ref int attackNum)
	{
		attackNum = 1;
		int myPartyAliveNum = base.GetMyPartyAliveNum();
		// The choice is made on every AttackStart, so this AI only routes between the two.
		if (myPartyAliveNum >= 2)
		{
			base.ChangeAiNo(25051);
		}
		else
		{
			base.ChangeAiNo(25052);
		}
	}

	public override void AttackAction(ref AttackId attackId, ref List<PartyCharaID> targetCharaIdList)
	{
		base.InitTargetWeight();
		base.MulTargetWeightHpLow(1f, 1f, 1.4f, 1.5f, 1.5f);
		attackId = AttackId.Normal;
		targetCharaIdList = base.GetAttackTargetCharaId(attackId);
		base.AddTurnHistory(attackId);
	}

	public override void AttackActionRunaway(ref AttackId attackId, ref List<PartyCharaID> targetCharaIdList)
	{
		base.AttackActionRunaway(ref attackId, ref targetCharaIdList);
	}
}
