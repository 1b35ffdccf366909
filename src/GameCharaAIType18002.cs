/*
 * Picks this character's attack each turn. AttackStart sets 3 actions, or 4 at an HP rate of 50 or
 * less. It also clears fine once the rate reaches DANGEROUS_HP_RATE (20) or less. AttackAction
 * then spends one turn on Skill_3 and sets doSpecial so that branch is never taken again. Every
 * other turn uses the same HP, attribute and recovery-type target weights and chooses Skill_1,
 * Skill_2 or Normal through CheckRandom gates and GetAttackNum checks. It then fetches targets and
 * records the pick with AddTurnHistory.
 */
using UnityEngine;
using System.Collections.Generic;
using static Game.Utility;
using static Common.GlobalWork;

public class GameCharaAIType18002 : GameCharaAIBase
{
	private const int DANGEROUS_HP_RATE = 20;
	/// <summary>
	/// Only AttackStart changes this, and only to false. One low-HP reading keeps the Skill_3 turn
	/// armed for the rest of this instance's life.
	/// </summary>
	private bool fine = true;
	private bool doSpecial;
	
	public GameCharaAIType18002(GameCharaBase charaObj) : base(charaObj)
	{
	}
	
	public override void AttackStart(ref int attackNum)
	{
		attackNum = 3;
		// The bound is inclusive. A rate of 50 gives 4 actions and 51 gives 3; at 20 both changes
		// apply.
		if (GetHpRate() <= 50) {
			attackNum = 4;
		}
		if (GetHpRate() <= DANGEROUS_HP_RATE) {
			fine = false;
		}
	}
	
	public override void AttackAction (ref AttackId attackId, ref List<PartyCharaID> targetCharaIdList)
	{
		///////////////////////////////////////////////////////////////////////////////
		// 通常攻撃
		///////////////////////////////////////////////////////////////////////////////
		if (!fine && !doSpecial) {
			// Skill_3 gets freshly initialised weights with no multipliers, unlike every other
			// branch.
			InitTargetWeight ();
			attackId = AttackId.Skill_3;
			doSpecial = true;
		}
		else if (CheckRandom(50)){
			// 回復、支援、デバフ技使用
			InitTargetWeight ();
			MulTargetWeightHpLow(1.0f, 0.8f, 0.6f, 0.4f, 0.2f);
			MulTargetWeightAttribute(1.5f, 1.0f);
			MulTargetWeightRecoveryType(1.5f);
			if (GetAttackNum(AttackId.Skill_1, 1) == 0) {
				attackId = AttackId.Skill_1;
			}
			else {
				attackId = AttackId.Normal;
			}
		}
		else if (CheckRandom(60)){
			// 蘇生、リフレッシュ使用
			if (GetAttackNum(AttackId.Skill_2, 3) == 0) {
				attackId = AttackId.Skill_2;
				InitTargetWeight ();
				MulTargetWeightHpLow(1.0f, 0.8f, 0.6f, 0.4f, 0.2f);
				MulTargetWeightAttribute(1.5f, 1.0f);
				MulTargetWeightRecoveryType(1.5f);
			}
			else {
				attackId = AttackId.Normal;
				InitTargetWeight ();
				MulTargetWeightHpLow(1.0f, 0.8f, 0.6f, 0.4f, 0.2f);
				MulTargetWeightAttribute(1.5f, 1.0f);
				MulTargetWeightRecoveryType(1.5f);
			}
		}
		else {
			// 通常攻撃
			attackId = AttackId.Normal;
			InitTargetWeight ();
			MulTargetWeightHpLow(1.0f, 0.8f, 0.6f, 0.4f, 0.2f);
			MulTargetWeightAttribute(1.5f, 1.0f);
			MulTargetWeightRecoveryType(1.5f);
		}
		targetCharaIdList = GetAttackTargetCharaId (attackId);
		AddTurnHistory (attackId);
	}
	
	public override void AttackActionRunaway (ref AttackId attackId, ref List<PartyCharaID> targetCharaIdList)
	{
		base.AttackActionRunaway (ref attackId, ref targetCharaIdList);
	}
}
