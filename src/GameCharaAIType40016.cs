/*
 * Picks the actions of one enemy character that attacks three times a turn. There is no random
 * skill: every action is a normal attack except the last one of the turn. Once two turns have been
 * counted, that last action uses the skill at the current schedule step. AttackStart increments
 * the turn count and saves it. After a scheduled skill, ChangeStep advances the step and zeroes
 * the count, and both are saved to the shared slots that the constructor reloads.
 */
using System.Collections.Generic;
using static Common.GlobalWork;
using static Game.Utility;

public class GameCharaAIType40016 : GameCharaAIBase
{
	
	private enum SkillState
	{
		first,
		second,
		third,
		fourth,
		fifth,
		sixth,
		seventh,
		eighth
	}

	/// <summary>
	/// From a count of 0, the scheduled skill fires on the third action of every second turn.
	/// </summary>
	private const int CHANEGE_TURN = 2;
	private const int TURN_PAST_INDEX = 1;
	private const int STEP_INDEX = 0;
	private AttackId[] skill_Array;
	private SkillState SkillStep;
	private int attackCount;
	private int m_attackNum;
	private int turnCnt;
	
	// コンストラクタ
	public GameCharaAIType40016 (GameCharaBase charaObj) : base (charaObj)
	{
		// The stored step selects the skill_Array entry for the next scheduled skill.
		this.SkillStep = (SkillState)GetSaveCommonIntValue(STEP_INDEX);
		this.turnCnt = GetSaveCommonIntValue(TURN_PAST_INDEX);
		InitSkillArray();
		attackCount = 0;
		m_attackNum = 3;
	}

	public override void AttackStart (ref int attackNum)
	{
		attackCount = 0;
		// Saved each turn so a rebuilt instance sees the same progress.
		turnCnt++;
		attackNum = m_attackNum;
		SetSaveCommonIntValue(TURN_PAST_INDEX,turnCnt);
	}
	
	
	// AttackIdの設定、ターゲットの設定
	public override void AttackAction (ref AttackId attackId,
	                                          ref List<PartyCharaID> targetCharaIdList)
	{
		attackCount++;
		InitTargetWeight();
		attackId = AttackId.Normal;
		MulTargetWeightHpLow(2f, 2f, 1f, 1f, 1f);
		
		// Everything else in the turn stays AttackId.Normal, since this class has no random
		// branch.
		if(attackCount >= m_attackNum && turnCnt >= CHANEGE_TURN)
		{
			attackId = skill_Array[(int)SkillStep];
			// Advances the step and sets turnCnt to 0; both are persisted on the following lines.
			ChangeStep();
			SetSaveCommonIntValue(STEP_INDEX,(int)SkillStep);
			SetSaveCommonIntValue(TURN_PAST_INDEX,turnCnt);
		}
		// Built after attackId is settled because the targets are chosen from it.
		targetCharaIdList = GetAttackTargetCharaId(attackId);
		AddTurnHistory(attackId);
	}
	
	public override void AttackActionRunaway( ref AttackId attackId,
	                                               	  ref List<PartyCharaID> targetCharaIdList)
	{
		base.AttackActionRunaway(ref attackId,ref targetCharaIdList);
	}
	
	private void InitSkillArray()
	{
		skill_Array = new AttackId[8];
		skill_Array[0] = AttackId.Skill_1;
		skill_Array[1] = AttackId.Skill_2;
		skill_Array[2] = AttackId.Skill_3;
		skill_Array[3] = AttackId.Skill_4;
		skill_Array[4] = AttackId.Skill_5;
		skill_Array[5] = AttackId.Skill_6;
		skill_Array[6] = AttackId.Skill_7;
		skill_Array[7] = AttackId.Skill_8;
	}
	
	private void ChangeStep()
	{
		turnCnt = 0;
		switch(SkillStep)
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
			// Unlike its sibling schedules, this one steps on to eighth, so skill_Array[7] is
			// reached through the schedule.
			case SkillState.seventh:
				SkillStep = SkillState.eighth;
			break;
			// Eighth holds, so after seven advances the eighth skill repeats every two turns.
			case SkillState.eighth:
				SkillStep = SkillState.eighth;
			break;
			// Only an unexpected saved value reaches this, resetting the schedule to first.
			default:
				SkillStep = SkillState.first;
			break;
		}
	}
}
