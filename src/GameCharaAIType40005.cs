/*
 * Chooses each attack for a character that acts three times per turn. Attacks are Normal by
 * default, weighted toward low-HP targets, and the third attack of an eligible turn can be
 * replaced by the next skill of an eight-step sequence. AttackStart has to precede the turn's
 * AttackAction calls because it resets attackCount and increments turnCnt. SkillStep and turnCnt
 * are written to common save slots 0 and 1 and read back in the constructor.
 */
using UnityEngine;
using static Common.GlobalWork;
/// <summary>
/// Data: game_chara_status_ai_data
/// コンビネーション完成 AIタイプ
/// 3（スキル出してから４ターン）
/// </summary>
public class GameCharaAIType40005 : GameCharaAIBase {
	/// <summary>
	/// Minimum turnCnt for the skill. Because ChangeStep zeroes turnCnt, a skill can come at most
	/// once every four turns.
	/// </summary>
	private const int CHANEGE_TURN = 4;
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
	public GameCharaAIType40005 (GameCharaBase charaObj):base(charaObj){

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
		// Clears the count that lets AttackAction recognise the third and final attack of the
		// turn.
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
		//Hp低い味方に攻撃する
		MulTargetWeightHpLow(2,2,1,1,1);
		//スキル発動する時
		// ★ screen_battle の完了タイミングを調整してからあるため
		//1でスキル発動する

		if(attackCount >= m_attackNum && turnCnt >= CHANEGE_TURN ){
			
			//１ターンの間に攻撃を二回しているか
			if( GetAttackNum(Game.Utility.AttackId.Normal, 1) == m_attackNum -1 ){
				// Taken on attack 3 of 3 when turnCnt is at least 4, and only if GetAttackNum for
				// Normal with argument 1 returns 2; otherwise the attack stays Normal.
				attackId = skill_Array[(int)SkillStep];
			}
			
			// Advances the step and zeroes turnCnt even if the check above kept the Normal attack.
			ChangeStep();
			SetSaveCommonIntValue(STEP_INDEX, (int)SkillStep);
			// Persists the zeroed turnCnt, which the next AttackStart raises to 1.
			SetSaveCommonIntValue(TURN_PAST_INDEX,turnCnt);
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
			SkillStep = SkillState.eighth;
			break;
		case SkillState.eighth:
			// The eighth step holds, so Skill_8 is reused from then on.
			SkillStep = SkillState.eighth;
			break;
		default:
			// Unnamed values, for example from an unexpected saved integer, reset to first.
			SkillStep = SkillState.first;
			break;
		}
	}
}
