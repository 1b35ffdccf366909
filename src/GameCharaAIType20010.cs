/*
 * Picks attacks for a character whose one-time Skill_2 flag is kept in save slot 0, so instances
 * built on later turns read it back. On turn 1 the constructor zeroes slots 0 to 7, then loads
 * slot 0. AttackAction uses Skill_2 when only one party member is alive and the flag is clear,
 * then writes 1 back. Otherwise it tries Skill_1 behind CheckRandom(30). AttackStart sets 2
 * actions, or 3 when alone.
 */
using UnityEngine;
using System.Collections.Generic;
using static Game.Utility;
using static Common.GlobalWork;

public class GameCharaAIType20010 : GameCharaAIBase
{
	private int doSkill;
	
	public GameCharaAIType20010(GameCharaBase charaObj) : base(charaObj)
	{
		if (GetTurnNow () == 1) {
			SetSaveCommonIntValue (0, 0);
			SetSaveCommonIntValue (1, 0);
			SetSaveCommonIntValue (2, 0);
			SetSaveCommonIntValue (3, 0);
			SetSaveCommonIntValue (4, 0);
			SetSaveCommonIntValue (5, 0);
			SetSaveCommonIntValue (6, 0);
			SetSaveCommonIntValue (7, 0);
		}
		// This read follows the reset, so on turn 1 doSkill always starts at 0.
		doSkill = GetSaveCommonIntValue (0);
	}
	
	public override void AttackStart(ref int attackNum)
	{
		InitTargetWeight ();
		MulTargetWeightHpLow(1.5f, 1.5f, 1.4f, 1.0f, 1.0f);
		attackNum = 2;
		if (GetMyPartyAliveNum () == 1) {
			MulTargetWeightHpLow(1.5f, 1.5f, 1.2f, 1.0f, 1.0f);
			attackNum += 1;
		}
	}
	
	public override void AttackAction (ref AttackId attackId, ref List<PartyCharaID> targetCharaIdList)
	{
		InitTargetWeight ();
		attackId = AttackId.Normal;
		if (doSkill == 0 && GetMyPartyAliveNum () == 1) {
			// If this check is nonzero, Normal is used and Skill_1 is not tried, because the
			// branches are else-if.
			if (GetAttackNum (AttackId.Skill_2, 1) == 0) {
				attackId = AttackId.Skill_2;
				doSkill = 1;
				SetSaveCommonIntValue (0, doSkill);
			}
		}
		else if (CheckRandom (30) && GetAttackNum (AttackId.Skill_1, 2) == 0){
			attackId = AttackId.Skill_1;
		}
		targetCharaIdList = GetAttackTargetCharaId (attackId);
		AddTurnHistory (attackId);
	}
	
	public override void AttackActionRunaway (ref AttackId attackId, ref List<PartyCharaID> targetCharaIdList)
	{
		base.AttackActionRunaway (ref attackId, ref targetCharaIdList);
	}
}
