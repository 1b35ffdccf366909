/*
 * Picks one enemy character's action for each of its two attacks per turn. AttackStart increments
 * and saves a turn counter. AttackAction then uses either a normal attack, a skill picked by
 * CheckRandom(25), or, on the turn's last action after enough turns, the skill at the current
 * schedule step. The schedule step and counter persist in two shared save slots: they are loaded
 * in the constructor and stored after every change.
 */
using System.Collections.Generic;
using static Common.GlobalWork;
using static Game.Utility;

public class GameCharaAIType40014 : GameCharaAIBase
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
	/// Five turns between scheduled skills: from a count of 0, the fifth turn's second action fires
	/// the skill.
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
	public GameCharaAIType40014 (GameCharaBase charaObj) : base (charaObj)
	{
		// Loaded from the save slot, this step picks which skill_Array entry fires next.
		this.SkillStep = (SkillState)GetSaveCommonIntValue(STEP_INDEX);
		this.turnCnt = GetSaveCommonIntValue(TURN_PAST_INDEX);
		InitSkillArray();
		attackCount = 0;
		m_attackNum = 2;
	}

	public override void AttackStart (ref int attackNum)
	{
		attackCount = 0;
		// Each turn adds one; only ChangeStep sets the count back to 0.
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

		// Both conditions must hold: the last action of the turn, and at least five counted turns.
		if(attackCount >= m_attackNum && turnCnt >= CHANEGE_TURN)
		{
			attackId = skill_Array[(int)SkillStep];
			// Moves to the next step and zeroes the turn count; both are saved immediately
			// afterwards.
			ChangeStep();
			SetSaveCommonIntValue(STEP_INDEX,(int)SkillStep);
			SetSaveCommonIntValue(TURN_PAST_INDEX,turnCnt);
		}
		else
		{
			// Non-scheduled actions may still become the eighth skill when the random check
			// passes.
			if(CheckRandom(25))
			{
				attackId = skill_Array[7];
			}
		}
		// The target list is built from the final attackId, so it comes after every branch.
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
			// Seventh stays seventh, so the seventh skill repeats every five turns once it is
			// reached.
			case SkillState.seventh:
				SkillStep = SkillState.seventh;
			break;
			// Only eighth or a value outside the enum gets here, resetting the schedule to first.
			default:
				SkillStep = SkillState.first;
			break;
		}
	}
}
