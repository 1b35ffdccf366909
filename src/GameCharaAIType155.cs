/*
 * Picks actions from the turn number mod MeteoriteTurnRoopNum (4). AttackStart stores nowTurn and
 * raises the base two actions to three at position MeteoriteTurnNum (2). skillCheckSet, called for
 * each action, tries Skill_1 at position WishTurnNum (1), then Skill_2 at position 2. It then
 * rolls by HP phase: Skill_3 at or below ChangePhaseHP (50), or Skill_4 above it. Each skill needs
 * GetAttackNum to return 0, else Normal.
 */
using UnityEngine;
using System.Collections.Generic;
using static Game.Utility;

using Common;
using static Common.GlobalWork;

//=========================================================================
/// <summary>
/// GameCharaクラスのType155用サブクラス
/// </summary>
//=========================================================================
public class GameCharaAIType155 : GameCharaAIBase
{
	//=====================================================================
	#region データ定義
	#endregion
	private const int BaseAttackNum = 2;
	private const int WishTurnNum = 1;
	private const int MeteoriteTurnNum = 2;
	private const int MeteoriteTurnRoopNum = 4;
	private const int ChangePhaseHP = 50;
	private const int Skill_3Probability = 30;
	private const int Skill_4Probability = 50;
	private int nowTurn = 1;

    public GameCharaAIType155(GameCharaBase charaObj) : base(charaObj)
    {
    }

	public override void AttackStart(ref int attackNum)
	{
		InitTargetWeight();
		MulTargetWeightHpLow(1.5f,1.5f,1.4f,1.0f,1.0f);

		nowTurn = GetTurnNow();
		//攻撃行動回数。
		attackNum = BaseAttackNum;
		 
		// Turns 2, 6 and 10 give position 2 and three actions.
		if( nowTurn%MeteoriteTurnRoopNum == MeteoriteTurnNum ){
			attackNum = attackNum + 1;
		}
	}

	/// <summary>
	/// 行動抽選
	/// </summary>
	public override void AttackAction(ref AttackId attackId, ref List<GlobalWork.PartyCharaID> targetCharaIdList)
	{
		InitTargetWeight();
		attackId = AttackId.Normal;
		attackId = skillCheckSet();

		//ターゲットの選出
		targetCharaIdList = GetAttackTargetCharaId(attackId);

		//ターンヒストリーの追加
		AddTurnHistory(attackId);
	}
	private AttackId skillCheckSet()
	{
		// Turns 1, 5 and 9 give position 1; if Skill_1 isn't ready, the later checks still run.
		if( nowTurn%MeteoriteTurnRoopNum == WishTurnNum ){
			if(GetAttackNum(AttackId.Skill_1, 1) == 0){
				return AttackId.Skill_1;
			}
		}
		
		if( nowTurn%MeteoriteTurnRoopNum == MeteoriteTurnNum ){
			if(GetAttackNum(AttackId.Skill_2, 1) == 0){
				return AttackId.Skill_2;
			}
		}
		
		if( GetHpRate() <= ChangePhaseHP ){
			if(CheckRandom(Skill_3Probability)){
				if(GetAttackNum(AttackId.Skill_3, 1) == 0){
					return AttackId.Skill_3;
				}
			}
		}else{
			// This roll uses the literal 50, not Skill_4Probability; the two agree only while the
			// constant is 50.
			if(CheckRandom(50)){
				if(GetAttackNum(AttackId.Skill_4, 1) == 0){
					return AttackId.Skill_4;
				}
			}
		}
		
		return AttackId.Normal;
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
