/*
 * Picks attacks for a character that acts 2 times, or 3 at an HP rate of 40 or less. Each turn one
 * CheckRandom(50) draw chooses Skill_1 or Normal with freshly initialised, unmultiplied target
 * weights, then the targets are fetched and the pick is recorded.
 */
using UnityEngine;
using System.Collections.Generic;
using static Game.Utility;
using static Common.GlobalWork;

public class GameCharaAIType2001 : GameCharaAIBase
{
	public GameCharaAIType2001(GameCharaBase charaObj) : base(charaObj)
	{
	}
	
	public override void AttackStart(ref int attackNum)
	{
		attackNum = 2;
		if (GetHpRate () <= 40) {
			attackNum = 3;
		}
	}
	
	public override void AttackAction (ref AttackId attackId, ref List<PartyCharaID> targetCharaIdList)
	{
		// Skill_1 has no GetAttackNum check here, so any passing draw selects it.
		if(CheckRandom(50)){
			attackId = AttackId.Skill_1;
			InitTargetWeight ();
		}
		else{
			attackId = AttackId.Normal;
			InitTargetWeight ();
		}
		targetCharaIdList = GetAttackTargetCharaId (attackId);
		AddTurnHistory (attackId);
	}
	
	public override void AttackActionRunaway (ref AttackId attackId, ref List<PartyCharaID> targetCharaIdList)
	{
		base.AttackActionRunaway (ref attackId, ref targetCharaIdList);
	}
}
