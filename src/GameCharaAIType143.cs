/*
 * Chooses a turn action for one enemy on a fixed four-turn cycle with random variation, and ends
 * in a fixed action from turn 20 on. The constructor stores the living player count in a common
 * save slot. AttackStart sets turnNow and attackNum. AttackAction reads turnNow to pick the attack
 * id, then resets target weights, picks targets and records the attack, so AttackStart must run
 * first.
 */
using UnityEngine;
using System.Collections.Generic;
using static Common.GlobalWork;
using static Game.Utility;

/// <summary>
/// BattleAIType143
/// ザコ敵：ルチャドール
/// 効率狙い
/// </summary>
public class GameCharaAIType143 : GameCharaAIBase
{
	// 敵タイプのセーブ需要
	private int enSaveIdPlayerUnitNum; // 前ターンのプレイヤキャラ数
	private int EndTurn = 20;

	// ローカル変数
	private int turnNow;
	private bool b_IsSkillWait;
			
    public GameCharaAIType143( GameCharaBase charaObj ) : base( charaObj )
    {
		// ターンとフラグ初期化
		turnNow = 1;

		// 前ターンのプレイヤキャラ数
		int playerUnitnum = GetTargetAliveNum();
		SetSaveCommonIntValue( enSaveIdPlayerUnitNum, playerUnitnum ); // セーブ

		b_IsSkillWait = false;
		// 全行動で攻撃対象初期化
		InitTargetWeight();
    }
	public override void AttackStart( ref int attackNum )
	{
		// ターン数
		turnNow = GetTurnNow();
		
		// 最終行動
		if (turnNow >= EndTurn) {
			turnNow = EndTurn;
			attackNum = 1;
		} else {
			// At cycle positions 2 and 3, attackNum is 3 when CheckRandom(30) passes and 2
			// otherwise. Positions 1 and 0 always give 1.
			turnNow = turnNow % 4;

			// 行動決定
			switch(turnNow) {
			  case 1:
				attackNum = 1;
				break;
			  case 2:
				if (CheckRandom(30)){
					attackNum = 3;
				} else {
					attackNum = 2;
				}
				break;
			  case 3:
				if (CheckRandom(30)){
					attackNum = 3;
				} else {
					attackNum = 2;
				}
				break;
			  case 0:
				attackNum = 1;
				break;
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
			attackId = AttackId.Skill_1;
		}else{

			// 行動によって攻撃の分岐
			switch (turnNow) {
			  case 1:
				// While b_IsSkillWait is set, a passing CheckRandom(95) gives Normal and a failing
				// one gives Skill_4.
				if (b_IsSkillWait){
					if (CheckRandom(95)){
						attackId = AttackId.Normal;
					}else{
						attackId = AttackId.Skill_4;
					}
				} else {
					attackId = AttackId.Skill_1;
				}
				break;
			  case 2:
				// 乱数ジャマイカ
				int a = Random.Range(0 , 100);
				a %= 2;
				switch(a) {
					
					case 1:
						attackId = AttackId.Skill_2;
						break;
					
					case 0:
						attackId = AttackId.Skill_3;
						break;
				}
				break;
			  case 3:
				if (b_IsSkillWait){
					if (CheckRandom(95)){
						attackId = AttackId.Normal;
					}else{
						attackId = AttackId.Skill_4;
					}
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
