/*
 * Runs a linked or unlinked action pattern each turn. AttackStart sets three actions, or two when
 * GetMyPartyAliveNum is 1, and clears linkCheck and isLink. The first AttackAction of the turn
 * uses Skill_4 and sets isLink when four or more party members are alive. All other actions go
 * through SetAttackAnotherId, whose weights and skill choice depend on isLink.
 */
using UnityEngine;
using System.Collections.Generic;
using static Game.Utility;

using Common;
using static Common.GlobalWork;

//=========================================================================
/// <summary>
/// GameCharaクラスのType15000用サブクラス
/// </summary>
//=========================================================================
public class GameCharaAIType15000 : GameCharaAIBase
{
	//=====================================================================
	#region データ定義
	#endregion

	bool linkCheck = false;
	bool isLink = false;

    public GameCharaAIType15000(GameCharaBase charaObj) : base(charaObj)
    {
    }

	/// <summary>
	/// 戦闘開始
	/// </summary>
	public override void AttackStart(ref int attackNum)
	{
		attackNum = 3;
		//自分が一人なら、2回攻撃
		if (GetMyPartyAliveNum() == 1)
		{
			attackNum = 2;
		}

		linkCheck = false;
		isLink = false;
	}

	/// <summary>
	///  リンク中は30%のランダムにスキル１
	///  そうじゃない場合、30%のランダムにスキル１、外れたら40%のランダムにスキル２
	///  その他通常攻撃
	/// </summary>
	/// <param name="attackId"></param>
	void SetAttackAnotherId(ref AttackId attackId) 
	{
		if (isLink) {
			// In the linked branch, Skill_1 follows a passing CheckRandom(30) with no GetAttackNum
			// check.
			MulTargetWeightHpLow (0.2f, 0.4f, 0.6f, 0.4f, 1.0f);
			MulTargetWeightAttribute(1.0f, 1.5f);
			attackId = AttackId.Normal;
			if (CheckRandom (30)) {
				attackId = AttackId.Skill_1;	
			}
		} else {
			MulTargetWeightHpLow (1.0f, 0.8f, 0.6f, 0.4f, 0.2f);
			attackId = AttackId.Normal;
			// A skill is taken only when GetAttackNum returns 0; a passing CheckRandom(30) with
			// Skill_1 not ready gives Normal without trying the Skill_2 roll.
			if (CheckRandom (30)) {
				if (GetAttackNum (AttackId.Skill_1, 1) == 0) {
					attackId = AttackId.Skill_1;
				}
			} else if (CheckRandom (40)) {
				if (GetAttackNum (AttackId.Skill_2, 1) == 0) {
					attackId = AttackId.Skill_2;
				}
			}

		}
	}

	/// <summary>
	/// 行動抽選
	///   1.最初の行動で味方が４体以上なら、スキル４でリンク
	///   2.その他はSetAttackAnotherIdで抽選
	/// </summary>
	public override void AttackAction(ref AttackId attackId, ref List<GlobalWork.PartyCharaID> targetCharaIdList)
	{
		attackId = AttackId.Normal;
		
		// Weights are reset before each action so the multipliers don't compound across actions.
		InitTargetWeight();
		
		if (!linkCheck) {
			if (GetMyPartyAliveNum () >= 4) {
				attackId = AttackId.Skill_4;	
				isLink = true;
			} 
			else
			{
				SetAttackAnotherId (ref attackId);
			}
			// This is set whatever the outcome, so the link test runs only on the first action of
			// each turn.
			linkCheck = true;
		} else {
			SetAttackAnotherId (ref attackId);
		}

		targetCharaIdList = GetAttackTargetCharaId(attackId);
		
		//ターンヒストリーの追加
		AddTurnHistory(attackId);
	}

	/// <summary>
	/// 逃走時行動抽選
	/// </summary>
	public override void AttackActionRunaway(ref AttackId attackId, ref List<GlobalWork.PartyCharaID> targetCharaIdList)
	{
		//ここで通常攻撃に変更する
		base.AttackActionRunaway(ref attackId, ref targetCharaIdList);
	}
}
