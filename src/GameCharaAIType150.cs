/*
 * Drives a four-turn action cycle from the turn number mod 4, overridden by a single Normal action
 * on any turn a player unit was lost and on every turn from EndTurn on. AttackStart sets turnNow
 * and the flags that AttackAction then reads, so it must run first each turn. Common save slots
 * carry the alive player count, a charge flag set on positions 2 and 3, and an HP rate saved at
 * position 0. At position 0, the HP drop since position 2 picks either one Skill_3 action or two
 * actions that may use Skill_4.
 */
using UnityEngine;
using static Game.Utility;
using System.Collections.Generic;
using Common;
using static Common.GlobalWork;

//=========================================================================
/// <summary>
/// GameCharaクラスのType150用サブクラス
/// </summary>
//=========================================================================
public class GameCharaAIType150 : GameCharaAIBase
{
	/// <summary>
	/// Save slot indices: 0 holds last turn's alive player count, 2 the charge flag (0 or 1), and 3
	/// the HP rate saved at construction or at position 0.
	/// </summary>
	private	int enSaveIdPlayerUnitNum = 0;
	private	int enSaveIdCharge = 2;
	private int enSaveIdTitanHP = 3;
	private	int oldHpRate = 0;
	private	int newHpRate = 0;
	int ChargeBreakRate = 5;	//タイタン予備動作中に与えたダメージのHP割合(this vs last%)が一定以上ならファルター
	private	bool b_IsSkillWait = false;
	private	int turnNow = 1;
	private	bool b_DamageTurn = false;	//被撃時TRUEに
	private	bool b_AttackAll = false;	//予備動作中の被撃時全体攻撃ON
	private	bool b_Falter = false;		//ファルターON
	int EndTurn = 21;

    public GameCharaAIType150(GameCharaBase charaObj) : base(charaObj)
    {
        //============================================================
        //初期化処理
        //============================================================
		b_IsSkillWait= false;
		turnNow = 1;
		b_AttackAll= false;
		b_Falter = false;
		b_DamageTurn = false;
		
		//自分たちの生存数を記憶
        int PlayerUnitNum = GetTargetAliveNum();
		SetSaveCommonIntValue(enSaveIdPlayerUnitNum, PlayerUnitNum);
		
		// Later turns keep the stored flag, so a charge set before this object was built still
		// resolves at position 0.
		if(GetTurnNow() == 1){
			//ターン１なら記憶したダメージ量はリセットする
			SetSaveCommonIntValue(enSaveIdCharge, 0);
		}
		
		//HPの初期化
		oldHpRate = 100;
		newHpRate = 100;
		SetSaveCommonIntValue(enSaveIdTitanHP, GetHpRate());
		
		//ターゲットの重み付け情報を初期化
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
			b_DamageTurn = true;
		}
		else{
			b_DamageTurn = false;
		}
		aPlayerNum = GetTargetAliveNum();
		SetSaveCommonIntValue(enSaveIdPlayerUnitNum, aPlayerNum);
		
		// turnNow is pinned to EndTurn so that AttackAction's equality test matches.
		if(turnNow >= EndTurn){
			turnNow = EndTurn;
			attackNum = 1;
			return;
		}
		
    	// Turns 1, 5 and 9 give position 1; turns 2 and 6 give 2; turns 3 and 7 give 3; turns 4
    	// and 8 give 0.
    	turnNow = turnNow % 4;
		// A loss turn leaves the charge slot as it was, so a charge begun earlier still resolves
		// at position 0.
		if(b_DamageTurn){
			attackNum = 1;
			b_DamageTurn = true;
		}
		else{
			b_DamageTurn = false;
			switch(turnNow)
			{
				case 1:
					attackNum = 3;
					if(CheckRandom(30)){
						attackNum = 5;
					}
					SetSaveCommonIntValue(enSaveIdCharge, 0);
					break;
				case 2:
					attackNum = 1;
					SetSaveCommonIntValue(enSaveIdCharge, 1);
					oldHpRate = GetSaveCommonIntValue(enSaveIdTitanHP);
					break;
				case 3:
					attackNum = 1;
					SetSaveCommonIntValue(enSaveIdCharge, 1);
					break;
				case 0:
					newHpRate = GetHpRate();
					SetSaveCommonIntValue(enSaveIdTitanHP, newHpRate);
					int bCharge = GetSaveCommonIntValue(enSaveIdCharge);
					if(bCharge == 1){
						int hpMinus = oldHpRate - newHpRate;
						// The test is strict: a drop from 80 to 74 is 6 > 5, so one falter action;
						// a drop from 80 to 75 is 5, so two actions with b_AttackAll.
						if(ChargeBreakRate < hpMinus){
							attackNum = 1;
							b_AttackAll = false;
							b_Falter = true;
						}
						else{
							attackNum = 2;
							b_AttackAll = true;
							b_Falter = false;
						}
					}
					else{
						attackNum = 1;
						b_AttackAll = false;
						b_Falter = false;
					}
					SetSaveCommonIntValue(enSaveIdCharge, 0);
					break;
			}
		}
	}
	
	/// <summary>
	/// 行動抽選
	/// </summary>
	public override void AttackAction(ref AttackId attackId, ref List<GlobalWork.PartyCharaID> targetCharaIdList)
	{
		int skillWaitNum = GetAttackNum(AttackId.Normal, 1);
		if(skillWaitNum == 0){
			b_IsSkillWait = false;
		}
		else{
			b_IsSkillWait = true;
		}
		
		attackId = AttackId.Normal;
		if(turnNow == EndTurn || b_DamageTurn){
			attackId = AttackId.Normal;
		}
		else{
			switch(turnNow)
			{
				case 1:
					attackId = AttackId.Normal;
					break;
				case 2:
					attackId = AttackId.Skill_2;
					break;
				case 3:
					attackId = AttackId.Skill_2;
					break;
				case 0:
					// With b_AttackAll, Skill_4 is used only when b_IsSkillWait is set, else
					// Normal; with neither flag set, Normal stays.
					if(b_AttackAll){
						if(b_IsSkillWait){
							attackId = AttackId.Skill_4;
						}
						else{
							attackId = AttackId.Normal;
						}
					}
					else if(b_Falter){
						attackId = AttackId.Skill_3;
					}
					break;
			}
		}
		//ターゲットの選出
		InitTargetWeight();
		MulTargetWeightHpLow(1.0f, 1.2f, 1.5f, 1.7f, 2.0f);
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
