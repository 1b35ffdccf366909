/*
 * Attacks twice per turn and routes to AI 25054 when two or more party members are alive,
 * otherwise to 25055. Attacks made under this AI are Normal.
 */
using static Common.GlobalWork;
using System.Collections.Generic;
using UnityEngine;
using static Game.Utility;

public class GameCharaAIType25053 : GameCharaAIBase
{
	private const int BaseAttackNum = 2;

	private const int TransitionAi_1 = 25054;

	private const int TransitionAi_2 = 25055;

	public GameCharaAIType25053(GameCharaBase charaObj) : base(charaObj)
	{
	}

	public override void AttackStart(ref int attackNum)
	{
		// The count of 2 is set before routing. The decision is repeated on every AttackStart.
		attackNum = 2;
		int myPartyAliveNum = base.GetMyPartyAliveNum();
		if (myPartyAliveNum >= 2)
		{
			base.ChangeAiNo(25054);
		}
		else
		{
			base.ChangeAiNo(25055);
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
