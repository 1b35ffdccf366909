/*
 * Runs a per-turn link pattern with two thresholds. The first AttackAction of a turn links with
 * Skill_3 when four or more party members are alive, and with Skill_4 when two or three are. A
 * lone member never links, and all its actions go through SetAttackAnotherId. AttackStart clears
 * linkCheck and isLink each turn and sets three actions, or two when the unit is alone.
 */
using UnityEngine;
using System.Collections.Generic;
using static Game.Utility;

using Common;
using static Common.GlobalWork;

//=========================================================================
/// <summary>
/// GameCharaクラスのType15001用サブクラス
/// </summary>
//=========================================================================
public class GameCharaAIType15001 : GameCharaAIBase
{
	//=====================================================================
	#region データ定義
	#endregion
	bool linkCheck = false;
	/// <summary>
	/// Once set, this holds for the rest of the turn and switches SetAttackAnotherId to the linked
	/// weights.
	/// </summary>
	bool isLink = false;
	
    public GameCharaAIType15001(GameCharaBase charaObj) : base(charaObj)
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
	/// リンク中は30%のランダムにスキル１
	/// そうじゃない場合、30%のランダムにスキル１、外れたら40%のランダムにスキル２
	/// その他通常攻撃
	/// </summary>
	/// <param name="attackId"></param>
	void SetAttackAnotherId(ref AttackId attackId) 
	{
		if (isLink) {
			MulTargetWeightHpLow (0.2f, 0.4f, 0.6f, 0.4f, 1.0f);
			MulTargetWeightAttribute(1.0f, 1.5f);
			attackId = AttackId.Normal;
			if (CheckRandom (30)) {
				attackId = AttackId.Skill_1;	
			}
		} else {
			MulTargetWeightHpLow (1.0f, 0.8f, 0.6f, 0.4f, 0.2f);
			attackId = AttackId.Normal;
			// Skill_2 is tried only when the first roll fails; a failing ready check after a
			// passing roll leaves Normal.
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
	/// 1.最初の行動で味方が４体以上なら、スキル３でリンク
	///   味方が２体以上なら、スキル４でリンク
	/// 2.その他はSetAttackAnotherIdで抽選
	/// </summary>
	public override void AttackAction(ref AttackId attackId, ref List<GlobalWork.PartyCharaID> targetCharaIdList)
	{
		attackId = AttackId.Normal;
		
		// Weights restart from their initial state for every action.
		InitTargetWeight();

		if (!linkCheck) {
			if (GetMyPartyAliveNum () >= 4) {
				attackId = AttackId.Skill_3;
				isLink = true;
			} 
			else if (GetMyPartyAliveNum () >= 2) {
				attackId = AttackId.Skill_4;
				isLink = true;
			} 
			else
			{
				SetAttackAnotherId (ref attackId);
			}
			// This marks the link test as done for this turn, whatever its outcome.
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
