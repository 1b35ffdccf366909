/*
 * Picks actions from a four-turn cycle on the turn number mod 4, with a fixed single Skill_1
 * action from EndTurn on. AttackStart sets turnNow and the action count. AttackAction then picks a
 * skill for each action, refreshing b_IsSkillWait from GetAttackNum(AttackId.Skill_1, 1) each
 * time. Targets are weighted by MulTargetWeightGuard after a reset.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using static Game.Utility;

using Common;
using static Common.GlobalWork;

//=========================================================================
/// <summary>
/// GameCharaクラスのType152用サブクラス
/// </summary>
//=========================================================================
public class GameCharaAIType152 : GameCharaAIBase
{
	//=====================================================================
	#region データ定義
	#endregion
	private	int enSaveIdPlayerUnitNum = 0;
	private	int turnNow = 1;
	private	bool b_IsSkillWait = false;		//行動意思ユニットのスキル情報
	int EndTurn = 21;

    public GameCharaAIType152(GameCharaBase charaObj) : base(charaObj)
    {
        //============================================================
        //初期化処理
        //============================================================
		turnNow = 1;
		int PlayerUnitNum = GetTargetAliveNum();
		SetSaveCommonIntValue(enSaveIdPlayerUnitNum, PlayerUnitNum);
		b_IsSkillWait = false;
		InitTargetWeight();
    }
	
	/// <summary>
	/// 戦闘開始
	/// </summary>
	public override void AttackStart(ref int attackNum)
	{
		turnNow = GetTurnNow();
		//攻撃行動回数。
		if(turnNow >= EndTurn){
			// turnNow is pinned to EndTurn so that AttackAction's equality test matches.
			turnNow = EndTurn;
			attackNum = 1;
			return;
		}
		
    	// For example, turn 6 gives position 2 and turn 8 gives 0.
    	turnNow = turnNow % 4;
		switch(turnNow)
		{
			case 1:
				attackNum = 1;
				break;
			case 2:
				// Positions 2 and 3 get three actions when CheckRandom(30) passes, else two;
				// positions 1 and 0 get one.
				if(CheckRandom(30)){
					attackNum = 3;
				}
				else{
					attackNum = 2;
				}
				break;
			case 3:
				if(CheckRandom(30)){
					attackNum = 3;
				}
				else{
					attackNum = 2;
				}
				break;
			case 0:
				attackNum = 1;
				break;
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
			attackId = AttackId.Skill_1;
		}
		else{
			switch(turnNow)
			{
				case 1:
					// While Skill_1 waits, a passing CheckRandom(95) gives Normal and a failing
					// one gives Skill_4.
					if(b_IsSkillWait){
						if( CheckRandom(95)){
							attackId = AttackId.Normal;
						}
						else{
							attackId = AttackId.Skill_4;
						}
					}
					else{
						attackId = AttackId.Skill_1;
					}
					break;
				case 2:
					// Range(0, 100) yields 0 to 99, which is fifty odd and fifty even values, so
					// Skill_2 and Skill_3 are equally likely; for example, 37 is odd and gives
					// Skill_2.
					int tmp = UnityEngine.Random.Range(0, 100);
					tmp %= 2;
					switch(tmp)
					{
						case 1:
							attackId = AttackId.Skill_2;
							break;
						case 0:
							attackId = AttackId.Skill_3;
							break;
					}
					break;
				case 3:
					if(b_IsSkillWait){
						if( CheckRandom(95)){
							attackId = AttackId.Normal;
						}
						else{
							attackId = AttackId.Skill_4;
						}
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
		
		//ターゲットの選出
		InitTargetWeight();
		// This is applied right after the reset, so the guard multiplier is the only weighting
		// used.
		MulTargetWeightGuard(5.0f);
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
