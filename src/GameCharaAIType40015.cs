/*
 * Selects one enemy character's attack for each of its three actions per turn. AttackStart raises
 * and stores the turn count. AttackAction normally returns a normal attack, or the last skill
 * entry when CheckRandom(25) passes. On the final action, once five turns have been counted, it
 * fires the skill at the current schedule step, then advances the step and resets the count. Both
 * values live in shared save slots, so a new instance continues the same schedule.
 */
using System.Collections.Generic;
using static Common.GlobalWork;
using static Game.Utility;

public class GameCharaAIType40015 : GameCharaAIBase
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
	/// With a count of 0 at the start, the scheduled skill replaces the third action of the fifth
	/// turn.
	/// </summary>
	private const int CHANEGE_TURN = 5;
	private const int TURN_PAST_INDEX = 1;
	private const int STEP_INDEX = 0;
	private AttackId[] skill_Array;
	private SkillState SkillStep;
	private int attackCount;
	private int m_attackNum;
	private int turnCnt;
	
	// コンストラクタ
	public GameCharaAIType40015 (GameCharaBase charaObj) : base (charaObj)
	{
		// The saved step becomes an index into skill_Array when the scheduled skill fires.
		this.SkillStep = (SkillState)GetSaveCommonIntValue(STEP_INDEX);
		this.turnCnt = GetSaveCommonIntValue(TURN_PAST_INDEX);
		InitSkillArray();
		attackCount = 0;
		m_attackNum = 3;
	}

	public override void AttackStart (ref int attackNum)
	{
		attackCount = 0;
		// Stored every turn so the count is not lost between instances.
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
		
		// Only the third action of a turn can satisfy attackCount >= m_attackNum.
		if(attackCount >= m_attackNum && turnCnt >= CHANEGE_TURN)
		{
			attackId = skill_Array[(int)SkillStep];
			// ChangeStep resets turnCnt as well as advancing, which is why both are written back
			// here.
			ChangeStep();
			SetSaveCommonIntValue(STEP_INDEX,(int)SkillStep);
			SetSaveCommonIntValue(TURN_PAST_INDEX,turnCnt);
		}
		else
		{
			// On other actions, a passing CheckRandom(25) swaps the normal attack for
			// skill_Array[7].
			if(CheckRandom(25))
			{
				attackId = skill_Array[7];
			}
		}
		// Targets depend on the chosen attack, so they are looked up last.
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
			// The schedule holds at seventh, repeating the seventh skill every five turns after
			// that.
			case SkillState.seventh:
				SkillStep = SkillState.seventh;
			break;
			// Catches eighth and any out-of-range stored value, restarting the schedule at first.
			default:
				SkillStep = SkillState.first;
			break;
		}
	}
}
