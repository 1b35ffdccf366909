/*
 * Picks actions from the turn number mod MeteoriteTurnRoopNum (6). AttackStart stores nowTurn and
 * raises the base two actions to three at position MeteoriteTurnNum (0). skillCheckSet, called for
 * each action, tries Skill_1 at position WishTurnNum (5), then Skill_2 at position 0. It then
 * rolls by HP phase: Skill_3 at or below ChangePhaseHP (30), or Skill_4 above it. Each skill needs
 * GetAttackNum to return 0, else Normal.
 */
using UnityEngine;
using System.Collections.Generic;
using static Game.Utility;

using Common;
using static Common.GlobalWork;

//=========================================================================
/// <summary>
/// GameCharaクラスのType156用サブクラス
/// </summary>
//=========================================================================
public class GameCharaAIType156 : GameCharaAIBase
{
	//=====================================================================
	#region データ定義
	#endregion
	private const int BaseAttackNum = 2;
	private const int WishTurnNum = 5;
	private const int MeteoriteTurnNum = 0;
	private const int MeteoriteTurnRoopNum = 6;
	private const int ChangePhaseHP = 30;
	private const int Skill_3Probability = 30;
	private const int Skill_4Probability = 50;
	private int nowTurn = 1;

    public GameCharaAIType156(GameCharaBase charaObj) : base(charaObj)
    {
    }

	public override void AttackStart(ref int attackNum)
	{
		InitTargetWeight();
		MulTargetWeightHpLow(1.5f,1.5f,1.4f,1.0f,1.0f);

		nowTurn = GetTurnNow();
		//攻撃行動回数。
		attackNum = BaseAttackNum;
		 
		// Turns 6, 12 and 18 give position 0 and three actions.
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
		// Turns 5, 11 and 17 give position 5; if Skill_1 isn't ready, the HP-phase roll still
		// runs.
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
		
		// The test is inclusive: an HP rate of exactly 30 takes the Skill_3 branch.
		if(GetHpRate() <= ChangePhaseHP ){
			if(CheckRandom(Skill_3Probability)){
				if(GetAttackNum(AttackId.Skill_3, 1) == 0){
					return AttackId.Skill_3;
				}
			}
		}
		else{
			if(CheckRandom(Skill_4Probability)){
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
