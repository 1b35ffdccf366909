/*
 * Chooses actions from two events measured at turn start against common save slots: fewer alive
 * player units than last recorded (b_AttackTurn), and a lower own HP rate than last recorded
 * (b_Counter). AttackStart updates both slots every turn, then sets the action count with this
 * priority: EndTurn, player loss, HP loss, then a four-turn cycle. AttackAction follows the same
 * priority, so it must run after AttackStart. Skill_1 readiness from GetAttackNum decides between
 * paired skills.
 */
using UnityEngine;
using System.Collections.Generic;
using static Game.Utility;

using Common;
using static Common.GlobalWork;

//=========================================================================
/// <summary>
/// GameCharaクラスのType151用サブクラス
/// </summary>
//=========================================================================
public class GameCharaAIType151 : GameCharaAIBase
{
	//=====================================================================
	#region データ定義
	#endregion
	private	int enSaveIdPlayerUnitNum = 0;
	private	bool b_Counter = false;
	private bool b_AttackTurn = false;
	private int enSaveIdHpRate = 1;
	private	bool b_IsSkillWait = false;		//行動意思ユニットのスキル情報
	private	int turnNow = 1;
	int EndTurn = 21;

    public GameCharaAIType151(GameCharaBase charaObj) : base(charaObj)
    {
		//初期化処理
		turnNow = 1;
		b_Counter= false;
		b_AttackTurn= false;
		b_IsSkillWait = false;

		// Slot 0 starts from GetTargerStartMemberNum(false), not GetTargetAliveNum; the first
		// AttackStart compares against that value.
		int playerUnitNum = GetTargerStartMemberNum(false);
		SetSaveCommonIntValue(enSaveIdPlayerUnitNum, playerUnitNum);
		// Turn 1 takes 100 as the baseline, so any HP rate below 100 at the first AttackStart sets
		// b_Counter.
		if(GetTurnNow() == 1){
			SetSaveCommonIntValue(enSaveIdHpRate, 100);
		}
		else{
			int att = GetHpRate();
			SetSaveCommonIntValue(enSaveIdHpRate, att);
		}
		
		InitTargetWeight();
    }

	/// <summary>
	/// 戦闘開始
	/// </summary>
	public override void AttackStart(ref int attackNum)
	{
		turnNow = GetTurnNow();
		int oldPlayerNum = GetSaveCommonIntValue(enSaveIdPlayerUnitNum);
		int aPlayerNum = GetTargetAliveNum();
		if(aPlayerNum < oldPlayerNum){
			b_AttackTurn = true;
		}
		else{
			b_AttackTurn = false;
		}
		SetSaveCommonIntValue(enSaveIdPlayerUnitNum, aPlayerNum);
		
		int oldHpRate = GetSaveCommonIntValue(enSaveIdHpRate);
		int aHpRate = GetHpRate();
		if(aHpRate < oldHpRate)	{
			b_Counter = true;
		}
		else{
			b_Counter = false;
		}
		SetSaveCommonIntValue(enSaveIdHpRate, aHpRate);
		
		// Both slots are already updated here, so the next turn compares against this one even
		// past EndTurn.
		if(turnNow >= EndTurn){
			turnNow = EndTurn;
			attackNum = 2;
			return;
		}

		turnNow = turnNow % 4;
		if(b_AttackTurn){
			// On a loss turn, positions 0 and 1 get one action and positions 2 and 3 get two; for
			// example, turn 6 is position 2 and gets two actions.
			if(turnNow == 0 || turnNow == 1){
				attackNum = 1;
			}
			else{
				attackNum = 2;
			}
		}
		else if(b_Counter){
			attackNum = 1;
		}
		else{
			switch(turnNow)
			{
				case 1:
					attackNum = 1;
					break;
				case 2:
					attackNum = 2;
					break;
				case 3:
					attackNum = 2;
					break;
				case 0:
					attackNum = 1;
					break;
			}
		}
	}

	/// <summary>
	/// 行動抽選
	/// </summary>
	public override void AttackAction(ref AttackId attackId, ref List<GlobalWork.PartyCharaID> targetCharaIdList)
	{
		int skillWaitNum = GetAttackNum(AttackId.Skill_1, 1);
		if(skillWaitNum == 0){
			b_IsSkillWait = false;
		}
		else{
			b_IsSkillWait = true;
		}
		
		attackId = AttackId.Skill_1;
		if(turnNow == EndTurn){
			if(b_IsSkillWait){
				attackId = AttackId.Skill_4;
			}
			else{
				attackId = AttackId.Skill_1;
			}
		}
		else if(b_AttackTurn){
			// On a loss turn, Skill_3 is used when the skill waits and the position isn't 0;
			// otherwise Skill_1.
			if(b_IsSkillWait && turnNow != 0){
				attackId = AttackId.Skill_3;
			}
			else{
				attackId = AttackId.Skill_1;
			}
		}
		else if(b_Counter){
			// A counter turn uses Skill_2 for every action of the turn.
			attackId = AttackId.Skill_2;
		}
		else{
			switch(turnNow)
			{
				case 1:
					attackId = AttackId.Skill_1;
					break;
				case 2:
					// Positions 2 and 3 use Normal while Skill_1 waits, and Skill_1 otherwise.
					if(b_IsSkillWait){
						attackId = AttackId.Normal;
					}
					else{
						attackId = AttackId.Skill_1;
					}
					break;
				case 3:
					if(b_IsSkillWait){
						attackId = AttackId.Normal;
					}
					else{
						attackId = AttackId.Skill_1;
					}
					break;
				case 0:
					attackId = AttackId.Skill_1;
					break;
			}
		}

		InitTargetWeight();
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
