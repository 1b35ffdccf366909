/*
 * Picks attacks for a character that acts 2 times, or 4 when GetMyPartyAliveNum returns 1. In that
 * case AttackStart applies a second set of HP-slot factors on top of the first. AttackAction
 * initialises weights itself, then tries Skill_1 or Skill_2 behind CheckRandom gates, defaulting
 * to Normal.
 */
using UnityEngine;
using System.Collections.Generic;
using static Game.Utility;
using static Common.GlobalWork;

public class GameCharaAIType20001 : GameCharaAIBase
{
	public GameCharaAIType20001(GameCharaBase charaObj) : base(charaObj)
	{
	}
	
	public override void AttackStart(ref int attackNum)
	{
		InitTargetWeight ();
		MulTargetWeightHpLow(0.2f, 0.4f, 0.6f, 0.9f, 1.5f);
		attackNum = 2;
		if (GetMyPartyAliveNum () == 1) {
			// This second call comes after the first rather than replacing it, so both sets of
			// factors are applied.
			MulTargetWeightHpLow(1.5f, 1.5f, 1.2f, 1.0f, 1.0f);
			attackNum += 2;
		}
	}
		
	public override void AttackAction (ref AttackId attackId, ref List<PartyCharaID> targetCharaIdList)
	{
		InitTargetWeight ();
		attackId = AttackId.Normal;
		// If this draw passes but Skill_1's check is nonzero, Normal is kept and the 60 draw is
		// never made.
		if (CheckRandom (50)) {
			if (GetAttackNum (AttackId.Skill_1, 1) == 0) {
				attackId = AttackId.Skill_1;
			}
		}
		else if (CheckRandom (60)) {
			if (GetAttackNum (AttackId.Skill_2, 3) == 0) {
				attackId = AttackId.Skill_2;
			}
		}
		targetCharaIdList = GetAttackTargetCharaId (attackId);
		AddTurnHistory (attackId);
	}
	
	public override void AttackActionRunaway (ref AttackId attackId, ref List<PartyCharaID> targetCharaIdList)
	{
		base.AttackActionRunaway (ref attackId, ref targetCharaIdList);
	}
}
