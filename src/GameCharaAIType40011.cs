/*
 * Chooses the three attacks a character makes each turn, Normal by default and weighted toward
 * low-HP targets. On the third attack, once three turns have passed since the last step change,
 * the current skill of the sequence is used. On any other attack a successful CheckRandom(25)
 * swaps in Skill_8. AttackStart resets attackCount and increments turnCnt ahead of the
 * AttackAction calls. Step and turn count live in common save slots 0 and 1.
 */
using UnityEngine;
using static Common.GlobalWork;
/// <summary>
/// Data: game_chara_status_ai_data
/// RAINBOW AIタイプ
///10（スキル出してから３ターン）
/// </summary>
public class GameCharaAIType40011 : GameCharaAIBase {
	/// <summary>
	/// With turnCnt zeroed by ChangeStep, the third following turn brings it back to 3 and allows
	/// the scheduled skill.
	/// </summary>
	private const int CHANEGE_TURN = 3;
	private enum SkillState{
		first = 0,
		second = 1,
		third = 2,
		fourth = 3,
		fifth = 4,
		sixth = 5,
		seventh = 6,
		eighth = 7,
	}
	private const int TURN_PAST_INDEX = 1;
	private const int STEP_INDEX = 0;
	
	private Game.Utility.AttackId[] skill_Array;
	private SkillState SkillStep ;
	private int attackCount ;
	private int m_attackNum ;
	
	private int turnCnt ;
	public GameCharaAIType40011 (GameCharaBase charaObj):base(charaObj){
		SkillStep = (SkillState)GetSaveCommonIntValue(STEP_INDEX);
		turnCnt = GetSaveCommonIntValue(TURN_PAST_INDEX);
		
		InitSkillArray();
		attackCount = 0;
		m_attackNum = 3;
	}
	/// <summary>
	/// 攻撃回数は？
	/// </summary>
	public override void AttackStart (ref int attackNum)
	{
		// Starts the per-turn count again, so the third AttackAction call of the turn is taken as
		// the last.
		attackCount =0;
		turnCnt++;
		attackNum = m_attackNum;
		SetSaveCommonIntValue(TURN_PAST_INDEX,turnCnt);
	}
	/// <summary>
	/// 何を使うか（Index）
	/// 1ターンあたりの攻撃回数分呼ばれる
	/// 対象を選ぶ
	public override void AttackAction (ref Game.Utility.AttackId attackId, ref System.Collections.Generic.List<PartyCharaID> targetCharaIdList)
	{
		attackCount++;
		InitTargetWeight();
		//攻撃
		attackId = Game.Utility.AttackId.Normal;
		MulTargetWeightHpLow(2,2,1,1,1);
		//スキル発動する時
		// ★ screen_battle の完了タイミングを調整してからあるため
		//0ターンの時はノーマルの後にスキル発動する
		//1以上の時は１ターン目で発動する？

		if(attackCount >= m_attackNum && turnCnt >= CHANEGE_TURN ){
				// No further check: the third attack of every eligible turn takes the current
				// step's skill.
				attackId = skill_Array[(int)SkillStep];

			// Only scheduled skills advance the step and reset turnCnt; the random Skill_8 below
			// leaves both alone.
			ChangeStep();
			SetSaveCommonIntValue(STEP_INDEX, (int)SkillStep);
			SetSaveCommonIntValue(TURN_PAST_INDEX,turnCnt);
		}else if(CheckRandom(25)){
			// Any attack outside the scheduled case, including the first two of each turn, becomes
			// Skill_8 when CheckRandom(25) returns true.
			attackId = skill_Array[7];

		}
		targetCharaIdList = GetAttackTargetCharaId(attackId);

		AddTurnHistory(attackId);	//一応セーブ
	}
	
	public override void AttackActionRunaway (ref Game.Utility.AttackId attackId, ref System.Collections.Generic.List<PartyCharaID> targetCharaIdList)
	{
		base.AttackActionRunaway (ref attackId, ref targetCharaIdList);
	}
	private void InitSkillArray(){
	skill_Array = new Game.Utility.AttackId[8];
	//０はあり得ない
	skill_Array[0] =Game.Utility.AttackId.Skill_1;
	skill_Array[1] =Game.Utility.AttackId.Skill_2;
	skill_Array[2] =Game.Utility.AttackId.Skill_3;
	skill_Array[3] =Game.Utility.AttackId.Skill_4;
	skill_Array[4] =Game.Utility.AttackId.Skill_5;
	skill_Array[5] =Game.Utility.AttackId.Skill_6;
	skill_Array[6] =Game.Utility.AttackId.Skill_7;
	skill_Array[7] =Game.Utility.AttackId.Skill_8;
	}
	private void ChangeStep(){
		
		turnCnt = 0;
		switch (SkillStep) 
		{
		case SkillState.first:
			SkillStep = SkillState.second;
			break;
		case SkillState.second:
			SkillStep = SkillState.third;
			break;
		case SkillState.third:
			SkillStep = SkillState.fourth;
			break;
		case SkillState.fourth:
			SkillStep = SkillState.fifth;
			break;
		case SkillState.fifth:
			SkillStep = SkillState.sixth;
			break;
		case SkillState.sixth:
			SkillStep = SkillState.seventh;
			break;
		case SkillState.seventh:
			// The sequence holds at seventh, so later scheduled skills are all Skill_7.
			SkillStep = SkillState.seventh;
			break;
		default:
			// This covers eighth too: a step saved as 7 fires Skill_8 once, then restarts at
			// first.
			SkillStep = SkillState.first;
			break;
		}
	}
}
