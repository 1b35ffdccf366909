/*
 * Alternates by turn parity, with MeteoriteTurnRoopNum set to 2. Odd turns get two actions, each
 * Skill_1 when GetAttackNum returns 0 for it, else Normal. Even turns get three actions: the first
 * draws Skill_2, Skill_3 or Skill_4 through comeTrueCheck, and the rest are Normal. This is
 * because b_isComeTrue, cleared in AttackStart, allows one draw per turn. Common slot 0 keeps the
 * last drawn skill number so that the next draw lowers its odds.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using static Game.Utility;

using Common;
using static Common.GlobalWork;

//=========================================================================
/// <summary>
/// GameCharaクラスのType158用サブクラス
/// </summary>
//=========================================================================
public class GameCharaAIType158 : GameCharaAIBase
{
	//=====================================================================
	#region データ定義
	#endregion
	private const int SaveDataSlot_PrevSkillID = 0;
	private const int BaseAttackNum = 2;
	private const int WishTurnNum = 1;
	private const int MeteoriteTurnNum = 0;
	private const int MeteoriteTurnRoopNum = 2;
	/// <summary>
	/// This cuts the repeated skill's random range from 100 to 30.
	/// </summary>
	private const int ComeTrueDownSkillRate = -70;
	private bool b_isComeTrue = false;
	private int nowTurn = 1;

    public GameCharaAIType158(GameCharaBase charaObj) : base(charaObj)
    {
    }

	public override void AttackStart(ref int attackNum)
	{
		InitTargetWeight();
		MulTargetWeightHpLow(1.5f,1.5f,1.4f,1.0f,1.0f);

		nowTurn = GetTurnNow();
		b_isComeTrue = false;
		
		//攻撃行動回数。
		attackNum = BaseAttackNum;
		 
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
		// On an odd turn with Skill_1 not ready, the else-if is skipped and Normal is returned.
		if( nowTurn%MeteoriteTurnRoopNum == WishTurnNum ){
			if(GetAttackNum(AttackId.Skill_1, 1) == 0){
				return AttackId.Skill_1;
			}
		}
		else if( nowTurn%MeteoriteTurnRoopNum == MeteoriteTurnNum && !b_isComeTrue ){
			b_isComeTrue = true;
			return comeTrueCheck();
		}

		return AttackId.Normal;
	}
	private AttackId comeTrueCheck()
	{
		int ua, ub, uc;
		int rateSkill2 = 100;
		int rateSkill3 = 100;
		int rateSkill4 = 100;
		
		// Values 2, 3 and 4 lower that skill's range; any other value leaves all three ranges at
		// 100.
		int nextSkillNum = GetSaveCommonIntValue(SaveDataSlot_PrevSkillID);
		switch( nextSkillNum ) 
		{
		case 2:
			rateSkill2 += ComeTrueDownSkillRate;
			break;
		case 3:
			rateSkill3 += ComeTrueDownSkillRate;
			break;
		case 4:
			rateSkill4 += ComeTrueDownSkillRate;
			break;
		}
		
		// Range(0, n) yields 0 to n - 1. For example, after Skill_3, ub is 0 to 29 while ua and uc
		// are 0 to 99, so Skill_3 wins only if ub beats both.
		ua = UnityEngine.Random.Range(0, rateSkill2);
		ub = UnityEngine.Random.Range(0, rateSkill3);
		uc = UnityEngine.Random.Range(0, rateSkill4);
		
		if (ua > ub && ua > uc )
		{
			SetSaveCommonIntValue(SaveDataSlot_PrevSkillID, 2);
			return AttackId.Skill_2;
		}
		
		if (ub > ua && ub > uc )
		{
			SetSaveCommonIntValue(SaveDataSlot_PrevSkillID, 3);
			return AttackId.Skill_3;
		}

		if (uc > ua && uc > ub )
		{
			SetSaveCommonIntValue(SaveDataSlot_PrevSkillID, 4);
			return AttackId.Skill_4;
		}
		
		// This is reached on a tie for the highest value; Skill_2 is returned without updating
		// slot 0, so the previous skill stays recorded.
		return AttackId.Skill_2;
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
