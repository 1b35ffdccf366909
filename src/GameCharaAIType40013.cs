/*
 * Chooses the attacks for one enemy character that acts three times a turn. AttackStart counts
 * turns, and AttackAction usually picks a normal attack, sometimes a random skill. On the last
 * action of a turn, once enough turns have passed, it picks the next skill in a fixed schedule
 * instead. The schedule step and turn count live in two shared save slots: the constructor loads
 * them, and they are stored whenever they change, so a rebuilt instance keeps its place.
 */
using System.Collections.Generic;
using static Common.GlobalWork;
using static Game.Utility;

public class GameCharaAIType40013 : GameCharaAIBase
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
	/// Starting from a count of 0, the scheduled skill replaces the third action of the fourth
	/// turn.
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
	public GameCharaAIType40013 (GameCharaBase charaObj) : base (charaObj)
	{
		// The stored step is cast without a range check and directly selects the array entry of
		// the next scheduled skill.
		this.SkillStep = (SkillState)GetSaveCommonIntValue(STEP_INDEX);
		this.turnCnt = GetSaveCommonIntValue(TURN_PAST_INDEX);
		InitSkillArray();
		attackCount = 0;
		m_attackNum = 3;
	}

	public override void AttackStart (ref int attackNum)
	{
		attackCount = 0;
		// Written back every turn, so progress toward the next scheduled skill is kept between
		// instances.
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

		// attackCount reaches m_attackNum only on the third and last action of the turn.
		if(attackCount >= m_attackNum && turnCnt >= CHANEGE_TURN)
		{

			attackId = skill_Array[(int)SkillStep];
			// Advances the step and zeroes turnCnt; both are then saved together so the slots
			// agree.
			ChangeStep();
			SetSaveCommonIntValue(STEP_INDEX,(int)SkillStep);
			SetSaveCommonIntValue(TURN_PAST_INDEX,turnCnt);
		}
		else
		{
			// When CheckRandom(25) passes, any non-scheduled action becomes skill_Array[7] instead
			// of a normal attack.
			if(CheckRandom(25))
			{
				attackId = skill_Array[7];
			}
		}
		// Must follow the final choice of attackId, since the targets are derived from it.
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
			// Seventh loops onto itself, so after six advances the seventh skill is used for every
			// later scheduled action.
			case SkillState.seventh:
				SkillStep = SkillState.seventh;
			break;
			// Covers eighth and any unexpected saved value, sending the schedule back to first.
			default:
				SkillStep = SkillState.first;
			break;
		}
	}
}
