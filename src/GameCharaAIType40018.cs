/*
 * Chooses the single action per turn of one enemy character, in layers. The first choice is the
 * scheduled skill every third turn, a fixed skill on the turn just before it, or otherwise a
 * normal attack or a random skill. CheckUseItemNum then inspects the conditions of all five party
 * members, and a non-zero result overrides that choice with a skill tied to the condition level.
 * The schedule step and turn count are loaded from shared save slots in the constructor and stored
 * whenever they change.
 */
using System.Collections.Generic;
using static Common.GlobalWork;
using static Game.Utility;

public class GameCharaAIType40018 : GameCharaAIBase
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
	/// Starting from a count of 0, turn 2 uses skill_Array[3] and turn 3 uses the scheduled skill;
	/// the count then resets.
	/// </summary>
	private const int CHANEGE_TURN = 3;
	private const int TURN_PAST_INDEX = 1;
	private const int STEP_INDEX = 0;
	private const int ATTACK_NUM = 1;
	private AttackId[] skill_Array;
	private SkillState SkillStep;
	private int attackCount;
	private int m_attackNum;
	private int turnCnt;
	/// <summary>
	/// Party slots scanned by CheckUseItemNum; it reads exactly these five entries.
	/// </summary>
	private PartyCharaID[] member_Array;
	
	// コンストラクタ
	public GameCharaAIType40018 (GameCharaBase charaObj) : base (charaObj)
	{
		this.SkillStep = (SkillState)GetSaveCommonIntValue(STEP_INDEX);
		this.turnCnt = GetSaveCommonIntValue(TURN_PAST_INDEX);
		InitArrays();
		attackCount = 0;
		m_attackNum = ATTACK_NUM;
	}
	
	public override void AttackStart (ref int attackNum)
	{
		attackCount = 0;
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
		// With one action per turn, attackCount is always 1 here, so only turnCnt decides between
		// the branches.
		if(attackCount >= m_attackNum && turnCnt >= CHANEGE_TURN)
		{
			attackId = skill_Array[(int)SkillStep];
			// The step advances and is saved even if the item check below replaces attackId, so an
			// overridden scheduled skill is still used up.
			ChangeStep();
			SetSaveCommonIntValue(STEP_INDEX,(int)SkillStep);
			SetSaveCommonIntValue(TURN_PAST_INDEX,turnCnt);
		}
		else if(attackCount >= m_attackNum && ((turnCnt + 1) == CHANEGE_TURN))
		{
			attackId = skill_Array[3];
		}
		else
		{
			if(CheckRandom(25))
			{
				attackId = skill_Array[7];
			}
		}
		// Any non-zero result overrides every earlier choice; since attackCount is 1, case 1
		// (skill_Array[4]) is the branch taken.
		if( attackCount <= CheckUseItemNum() )
		{
			switch(attackCount)
			{
			case 1:
				attackId= skill_Array[4];
				break;
			case 2:
				attackId= skill_Array[5];
				break;
			case 3:
				attackId= skill_Array[6];
				break;
			default:
				attackId= AttackId.Normal;
				break;
			}
		}
		// Runs after the item override so the targets match the attack that is actually used.
		targetCharaIdList = GetAttackTargetCharaId(attackId);
		AddTurnHistory(attackId);
	}
	
	public override void AttackActionRunaway( ref AttackId attackId,
	                                               	  ref List<PartyCharaID> targetCharaIdList)
	{
		base.AttackActionRunaway(ref attackId,ref targetCharaIdList);
	}
	
	private void InitArrays()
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
		member_Array = new PartyCharaID[5];
		member_Array[0] = PartyCharaID.Member1;
		member_Array[1] = PartyCharaID.Member2;
		member_Array[2] = PartyCharaID.Member3;
		member_Array[3] = PartyCharaID.Member4;
		member_Array[4] = PartyCharaID.Member5;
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
			// Third loops on itself, so a schedule starting at first ends up repeating the third
			// skill.
			case SkillState.third:
				SkillStep = SkillState.third;
			break;
			// Fourth also holds; fifth onward runs through to eighth and stays there.
			case SkillState.fourth:
				SkillStep = SkillState.fourth;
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
				SkillStep = SkillState.eighth;
			break;
			default:
				SkillStep = SkillState.first;
			break;
		}
	}
	
	/// <summary>
	/// The result reflects only the last member that has any of the three conditions, taking that
	/// member's highest level. For example, if Member1 has SpeciesDamageUp8 and Member2 has only
	/// SpeciesDamageUp6, the result is 1. It returns 0 when no member has any of them.
	/// </summary>
	private int CheckUseItemNum()
	{
		int result = 0;
		int index = 0;
		for(index=0;index < 5;index++)
		{	
			if(CheckTargetCharaCondition(conditionType.SpeciesDamageUp6,member_Array[index]))
			{
				result = 1;
			}
			if(CheckTargetCharaCondition(conditionType.SpeciesDamageUp7,member_Array[index]))
			{
				result = 2;
			}
			if(CheckTargetCharaCondition(conditionType.SpeciesDamageUp8,member_Array[index]))
			{
				result = 3;
			}
		}
		return result;
	}
}
