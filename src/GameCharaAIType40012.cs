/*
 * Chooses the attacks for one enemy character. Each turn, AttackStart counts the turn and sets how
 * many actions follow. Each AttackAction then picks a normal attack, an occasional random skill,
 * or the next skill from a fixed schedule. The constructor reads the schedule position and the
 * turns since the last scheduled skill from the shared save slots, and both are written back
 * whenever they change, so a new instance resumes where the last one stopped.
 */
using System.Collections.Generic;
using static Common.GlobalWork;
using static Game.Utility;

public class GameCharaAIType40012 : GameCharaAIBase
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
	/// Turns counted between scheduled skills: starting from a count of 0, with two actions per
	/// turn, the scheduled skill replaces the second action of the fourth turn.
	/// </summary>
	private const int CHANEGE_TURN = 4;
	private const int TURN_PAST_INDEX = 1;
	private const int STEP_INDEX = 0;
	private AttackId[] skill_Array;
	private SkillState SkillStep;
	private int attackCount;
	private int m_attackNum;
	private int turnCnt;

	// コンストラクタ
	public GameCharaAIType40012 (GameCharaBase charaObj) : base (charaObj)
	{
		// The saved int is cast straight to a step, and later serves as the index into
		// skill_Array.
		this.SkillStep = (SkillState)GetSaveCommonIntValue(STEP_INDEX);
		this.turnCnt = GetSaveCommonIntValue(TURN_PAST_INDEX);
		InitSkillArray();
		attackCount = 0;
		m_attackNum = 2;
	}

	public override void AttackStart (ref int attackNum)
	{
		attackCount = 0;
		// Saved right away, so the count carries over even in turns where no scheduled skill
		// fires.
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

		// Only the last action of a turn, once enough turns have passed, takes the scheduled
		// skill.
		if(attackCount >= m_attackNum && turnCnt >= CHANEGE_TURN)
		{

			attackId = skill_Array[(int)SkillStep];
			// ChangeStep also sets turnCnt back to 0, which is why both values are saved right
			// after.
			ChangeStep();
			SetSaveCommonIntValue(STEP_INDEX,(int)SkillStep);
			SetSaveCommonIntValue(TURN_PAST_INDEX,turnCnt);
		}
		else
		{
			// Any other action becomes the last skill entry when CheckRandom(25) passes.
			if(CheckRandom(25))
			{
				attackId = skill_Array[7];
			}
		}
		// Targets are looked up only after attackId is final, because they depend on it.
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
			// The seventh step repeats itself, so the seventh skill recurs every cycle from then
			// on, and the eighth entry comes only from the random branch.
			case SkillState.seventh:
				SkillStep = SkillState.seventh;
			break;
			// Reached only from eighth or an out-of-range saved value, and restarts the schedule
			// at first.
			default:
				SkillStep = SkillState.first;
			break;
		}
	}
}
