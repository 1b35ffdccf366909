/*
 * Picks the turn action for one enemy from two values carried between turns in common save slots:
 * the living player count and its own HP rate. The constructor seeds both slots. AttackStart
 * compares them with the current values, rewrites them, and sets b_AttackTurn, b_Counter, turnNow
 * and attackNum. AttackAction then turns those fields into an attack id, targets and a history
 * entry, so the two calls must run in that order. Turn 13 and later use a fixed final action
 * instead of the four-turn cycle.
 */
using UnityEngine;
using System.Collections.Generic;
using static Common.GlobalWork;
using static Game.Utility;

/// <summary>
/// BattleAIType145
/// ザコ敵：カタストロフマイル
/// 効率狙い
/// </summary>
public class GameCharaAIType145 : GameCharaAIBase
{
	// 敵タイプのセーブ需要
	private int enSaveIdPlayerUnitNum; // 前ターンのプレイヤキャラ数
	/// <summary>
	/// Save slot key for the HP rate recorded on the previous turn. A lower current rate sets
	/// b_Counter.
	/// </summary>
	private int enSaveIdHpRate = 1;
	private int EndTurn = 13;

	// ローカル変数
	private bool b_Counter;
	private bool b_AttackTurn;
	private bool b_IsSkillWait;
	private int turnNow;
			
    public GameCharaAIType145( GameCharaBase charaObj ) : base( charaObj )
    {

		// ターンとフラグ初期化
		turnNow = 1;
		b_Counter = false;
		b_AttackTurn = false;
		b_IsSkillWait = false;

		// 前ターンのプレイヤキャラ数
		int playerUnitnum = GetTargerStartMemberNum( false ); // 非生存者もふくむ
		SetSaveCommonIntValue( enSaveIdPlayerUnitNum, playerUnitnum ); // セーブ

		// 前ターンのHP取得
		if (GetTurnNow() == 1){ // 1ターン目はHPを100で登録
			SetSaveCommonIntValue(enSaveIdHpRate, 100);
		}else{
			int hpRate = GetHpRate();
			SetSaveCommonIntValue(enSaveIdHpRate, hpRate);
		}

		// 全行動で攻撃対象初期化
		InitTargetWeight();
    }
	/// <summary>
	/// Example: on turn 9, with no drop in living players but an HP rate of 60 against a saved 75,
	/// b_Counter is set, attackNum becomes 1, and AttackAction later picks Skill_2.
	/// </summary>
	public override void AttackStart( ref int attackNum )
	{
		// ターン数
		turnNow = GetTurnNow();
		
		// プレイヤキャラの状況
		int playerUnitnumBefore = GetSaveCommonIntValue( enSaveIdPlayerUnitNum );	// 前ターンの数をセーブから読み込み
		int playerUnitnum = GetTargetAliveNum();									// 生存数
		if (playerUnitnum < playerUnitnumBefore) {
			b_AttackTurn = true;
		} else {
			b_AttackTurn = false;
		}
		SetSaveCommonIntValue( enSaveIdPlayerUnitNum, playerUnitnum ); // セーブ

		// 先制判定
		int hpRateOld = GetSaveCommonIntValue(enSaveIdHpRate);
		int hpRate = GetHpRate();
		if (hpRate < hpRateOld){
			b_Counter = true;
		}else{
			b_Counter = false;
		}
		SetSaveCommonIntValue(enSaveIdHpRate, hpRate); // セーブ

		// 最終行動
		if (turnNow >= EndTurn) {
			turnNow = EndTurn;
			attackNum = 2;
		} else {
			// Turn 10 gives 2 and turn 12 gives 0. Turn 13 and later never reach this line,
			// because the EndTurn branch above catches them.
			turnNow = turnNow % 4;

			// 行動決定
			if (b_AttackTurn){
				if (turnNow == 0 || turnNow == 1){
					attackNum = 1;
				}else{
					attackNum = 2;
				}
			} else if (b_Counter) {
				attackNum = 1;
			}else{
				switch(turnNow) {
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
	}
	public override void AttackAction( ref AttackId attackId, ref List<PartyCharaID> targetCharaIdList )
	{
		// スキルの残ターン数
		if (GetAttackNum(AttackId.Skill_1, 1) == 0 ){
			b_IsSkillWait = false;
		}else{
			b_IsSkillWait = true;
		}

		// 技決定
		attackId = AttackId.Skill_1;

		// 最終行動
		if (turnNow == EndTurn){
			// On the final action, b_AttackTurn and b_Counter are ignored. Only b_IsSkillWait
			// decides between Skill_4 and Skill_1.
			if (b_IsSkillWait){
				attackId = AttackId.Skill_4;
			} else {
				attackId = AttackId.Skill_1;
			}
		}else if (b_AttackTurn){
			if (b_IsSkillWait && turnNow != 0){
				attackId = AttackId.Skill_3;
			} else {
				attackId = AttackId.Skill_1;
			}
		} else if (b_Counter) {
			attackId = AttackId.Skill_2;
		} else {

			// 行動によって攻撃の分岐
			switch (turnNow) {
			  case 1:
				attackId = AttackId.Skill_1;
				break;
			  case 2:
				if (b_IsSkillWait) {
					attackId = AttackId.Normal;
				} else {
					attackId = AttackId.Skill_1;
				}
				break;
			  case 3:
				if (b_IsSkillWait) {
					attackId = AttackId.Normal;
				} else {
					attackId = AttackId.Skill_1;
				}
				break;
			  case 0:
				attackId = AttackId.Skill_1;
				break;
			}
		}
		// ターゲットの選定
		InitTargetWeight();

		// 対象の決定
		targetCharaIdList = GetAttackTargetCharaId( attackId );

		// 行動を登録
		AddTurnHistory( attackId );
	}
	public override void AttackActionRunaway( ref AttackId attackId, ref List<PartyCharaID> targetCharaIdList )
	{
		base.AttackActionRunaway( ref attackId, ref targetCharaIdList );
	}

}
