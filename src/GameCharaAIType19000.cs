/*
 * Picks this character's attack each turn. AttackStart gives 2 actions, or 3 at an HP rate of 50
 * or less, and sets isAngry when exactly one member of its own party is alive. AttackAction always
 * applies the same target weights first. It then tries Skill_3 or Skill_4 when angry, or Skill_1
 * or Skill_2 otherwise, keeps Normal when a check fails, and records the pick.
 */
using UnityEngine;
using System.Collections.Generic;
using static Game.Utility;
using static Common.GlobalWork;

public class GameCharaAIType19000 : GameCharaAIBase
{
	/// <summary>
	/// This is only ever set to true, so once angry the character stays angry for this instance's
	/// life.
	/// </summary>
	private bool isAngry = false;
	
	public GameCharaAIType19000(GameCharaBase charaObj) : base(charaObj)
	{
	}
	
	public override void AttackStart(ref int attackNum)
	{
		attackNum = 2;
		if (GetHpRate() <= 50) {
			attackNum = 3;
		}
		if (GetMyPartyAliveNum () == 1) {
			isAngry = true;
		}
	}
	
	public override void AttackAction (ref AttackId attackId, ref List<PartyCharaID> targetCharaIdList)
	{
		InitTargetWeight ();
		MulTargetWeightHpLow(1.0f, 0.8f, 0.6f, 0.4f, 0.2f);
		MulTargetWeightAttribute(1.5f, 1.0f);
		MulTargetWeightRecoveryType(1.5f);
		if (isAngry) {
			attackId = AttackId.Normal;
			if (CheckRandom (50)) {
				// Skill_4 is considered only when Skill_3's GetAttackNum result is nonzero. If
				// both are nonzero, Normal stays.
				if (GetAttackNum (AttackId.Skill_3, 1) == 0) {
					attackId = AttackId.Skill_3;
				}
				else if (GetAttackNum (AttackId.Skill_4, 1) == 0) {
					attackId = AttackId.Skill_4;
				}
			}
		}
		else if (CheckRandom (50)) {
			attackId = AttackId.Normal;
			if (GetAttackNum (AttackId.Skill_1, 1) == 0) {
				attackId = AttackId.Skill_1;
			}
		}
		else if (CheckRandom (60)) {
			attackId = AttackId.Normal;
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
