/*
 * Drives a charge-and-release pattern for one enemy over a four-turn cycle, using common save
 * slots for the living player count, a charge flag and its own HP rate. Positions 2 and 3 raise
 * the charge flag, and position 2 copies the saved HP rate into oldHpRate. Position 0 measures the
 * HP lost since then and sets either b_Falter or b_AttackAll. A drop in living players forces
 * attackNum 1 and a Normal attack, and turn 17 onward uses a fixed final action. AttackAction
 * reads the fields AttackStart sets and applies MulTargetWeightHpLow to the target weights before
 * choosing targets.
 */
using UnityEngine;
using System.Collections.Generic;
using static Common.GlobalWork;
using static Game.Utility;

/// <summary>
/// BattleAIType147
/// ザコ敵：くノカチー
/// 殲滅狙い
/// </summary>
public class GameCharaAIType147 : GameCharaAIBase
{
	// 敵タイプのセーブ需要
	private int enSaveIdPlayerUnitNum; // 前ターンのプレイヤキャラ数
	private int enSaveIdCharge = 2; // チャージ情報
	private int enSaveIdTitanHP = 3;

	// ローカル変数
	private bool b_IsSkillWait;
	private int turnNow;
	/// <summary>
	/// The charge counts as broken only when the HP-rate loss is strictly greater than this value.
	/// </summary>
	private int ChargeBreakRate = 5; // チャージ破壊ダメ！
	private int oldHpRate;
	private int newHpRate;
	private bool b_DamageTurn;
	private bool b_AttackAll;
	private bool b_Falter;
	private int EndTurn = 17;
			
    public GameCharaAIType147( GameCharaBase charaObj ) : base( charaObj )
    {
		// 初期
		b_IsSkillWait = false;
		turnNow = 1;
		b_AttackAll = false;
		b_Falter = false;
		b_DamageTurn = false;

		// 前ターンのプレイヤキャラ数
		int playerUnitnum = GetTargetAliveNum();
		SetSaveCommonIntValue( enSaveIdPlayerUnitNum, playerUnitnum ); // セーブ

		// チャージ解除
		if (GetTurnNow() == 1){
			SetSaveCommonIntValue(enSaveIdCharge, 0);
		}

		// HP保存
		oldHpRate = 100;
		newHpRate = 100;
		// Writes the current HP rate, which position 2 later reads back as oldHpRate.
		SetSaveCommonIntValue(enSaveIdTitanHP, GetHpRate());

		// 全行動で攻撃対象初期化
		InitTargetWeight();
    }
	public override void AttackStart( ref int attackNum )
	{
		// ターン数
		turnNow = GetTurnNow();
		
		// プレイヤキャラの状況
		int playerUnitnumBefore = GetSaveCommonIntValue( enSaveIdPlayerUnitNum );	// 前ターンの数をセーブから読み込み
		int playerUnitnum = GetTargetAliveNum();									// 生存数
		if (playerUnitnum < playerUnitnumBefore) {
			b_DamageTurn = true;
		} else {
			b_DamageTurn = false;
		}
		playerUnitnum = GetTargetAliveNum();
		SetSaveCommonIntValue( enSaveIdPlayerUnitNum, playerUnitnum ); // セーブ

		// 最終行動
		if (turnNow >= EndTurn) {
			turnNow = EndTurn;
			attackNum = 1;
		} else {

			turnNow = turnNow % 4;

			// ダメージ受けたターンだったら通常攻撃
			if (b_DamageTurn){
				attackNum = 1;
				b_DamageTurn = true;
			} else {
				b_DamageTurn = false;
				// 行動によって攻撃の分岐
				switch(turnNow) {
				  case 1:
					attackNum = 3;

					// 30％で全体攻撃に
					if (CheckRandom(30)){
						attackNum = 5;
					}
					SetSaveCommonIntValue(enSaveIdCharge, 0);	// チャージ時情報解除
					break;

				  case 2:
					attackNum = 1;
					SetSaveCommonIntValue(enSaveIdCharge, 1);	// チャージ
					// oldHpRate is only refreshed here, from the slot written by the constructor
					// or by the previous position-0 turn.
					oldHpRate = GetSaveCommonIntValue(enSaveIdTitanHP);
					break;
				  case 3:
					attackNum = 1;

					SetSaveCommonIntValue(enSaveIdCharge, 1);	// チャージ
					break;
				  case 0:
					// Example: oldHpRate 90 and a current rate of 84 give a loss of 6, which is
					// above 5, so b_Falter is set and AttackAction picks Skill_3. A current rate
					// of 86 gives a loss of 4, so b_AttackAll is set and AttackAction picks
					// Skill_4 or Normal.
					newHpRate = GetHpRate();
					SetSaveCommonIntValue(enSaveIdTitanHP, newHpRate);	// ダメージを確認

					int q = GetSaveCommonIntValue(enSaveIdCharge);
					if (q == 1){
						int a = oldHpRate - newHpRate;
						if (ChargeBreakRate < a){
							attackNum = 1;	// チャージ攻撃破壊
							b_AttackAll = false;
							b_Falter = true;
						}else{
							attackNum = 2;	// 全体攻撃
							b_AttackAll = true;
							b_Falter = false;
						}
					} else {
						attackNum = 1;	// 通常
						b_AttackAll = false;
						b_Falter = false;
					}
						
					SetSaveCommonIntValue(enSaveIdCharge, 0);	// チャージ時情報解除
					break;
				}
			}
		}
	}
	public override void AttackAction( ref AttackId attackId, ref List<PartyCharaID> targetCharaIdList )
	{
		// スキルの残ターン数
		if (GetAttackNum(AttackId.Normal, 1) == 0 ){
			b_IsSkillWait = false;
		}else{
			b_IsSkillWait = true;
		}

		// 技決定
		attackId = AttackId.Normal;
		
		// 最終行動
		if (turnNow == EndTurn || b_DamageTurn){
			attackId = AttackId.Normal;
		}else{

			// 行動によって攻撃の分岐
			switch (turnNow) {
			  case 1:
				attackId = AttackId.Normal;
				break;
			  case 2:
					attackId = AttackId.Skill_2;
				break;
			  case 3:
					attackId = AttackId.Skill_2;
				break;
			  // Skill_4 is chosen only when b_AttackAll is set and GetAttackNum for Normal is
			  // nonzero. An unset b_Falter leaves the Normal default.
			  case 0:
				if (b_AttackAll){
					if (b_IsSkillWait){
						attackId = AttackId.Skill_4;
					} else {
						attackId = AttackId.Normal;
					}
				} else if (b_Falter){
					attackId = AttackId.Skill_3;
				}
				break;
			}
		}
		
		// ターゲットの選定
		InitTargetWeight();
		
		// 体力が減ってたら狙う
		MulTargetWeightHpLow( 1.0f, 1.2f, 1.5f, 1.7f, 2.0f );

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
