/*
 * Picks the single action per turn of one enemy. A skill-pattern step and a turn counter are kept
 * in the character's saved common ints (slots 0 and 1), so a newly built instance resumes where
 * the last one stopped. AttackStart must run before each turn's AttackAction calls, because it
 * clears the per-turn action count and advances the turn counter. AttackAction starts from Normal,
 * may swap it by pattern or by chance, and then lets party conditions read by CheckUseItemNum
 * override the result before targets are taken.
 */
using System.Collections.Generic;
using static Game.Utility;
using static Common.GlobalWork;

public class GameCharaAIType40024 : GameCharaAIBase
{
	const int CHANEGE_TURN = 2;
	int attackCount;
	int m_attackNum;
	int turnCnt;
	const int TURN_PAST_INDEX = 1;
	const int STEP_INDEX = 0;
	const int ATTACK_NUM = 1;

	PartyCharaID[] member_Array;
	AttackId[] skill_Array;

	/// <summary>
	/// Each value's number is also its index into skill_Array, so reordering the members changes
	/// which skill each step uses.
	/// </summary>
	enum SkillState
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

	SkillState SkillStep;

	public GameCharaAIType40024(GameCharaBase charaObj)
		:
		base( charaObj )
	{	
		SkillStep = (SkillState)GetSaveCommonIntValue(STEP_INDEX);
		turnCnt = GetSaveCommonIntValue(TURN_PAST_INDEX);
		InitArrays();
		attackCount= 0;
		m_attackNum = ATTACK_NUM;
	}
	
	/// <summary>
	/// 攻撃開始
	/// </summary>
	public override void AttackStart( ref int attackNum )
	{
		this.attackCount = 0;	
		// Starting from 0 with one action per turn, the counter reaches 1 and the attack takes
		// skill_Array[3]. At 2 it takes the step's skill, and ChangeStep puts the counter back to
		// 0.
		turnCnt++;
		attackNum = this.m_attackNum;
		SetSaveCommonIntValue(TURN_PAST_INDEX,turnCnt);
	}

	/// <summary>
	/// 攻撃アクションの選択
	/// </summary>
	public override void AttackAction( ref AttackId attackId, ref List<Common.GlobalWork.PartyCharaID> targetCharaIdList )
	{
		this.attackCount++;
		 
		InitTargetWeight();
		attackId = AttackId.Normal;
		MulTargetWeightHpLow(2f,2f,1f,1f,1f);

		// Both values are saved again because ChangeStep changed the step and zeroed turnCnt after
		// AttackStart had stored the counter.
		if(this.attackCount >= m_attackNum && turnCnt >= CHANEGE_TURN)
		{
			attackId = skill_Array[(int)SkillStep];
			ChangeStep();	
			SetSaveCommonIntValue(STEP_INDEX, (int)SkillStep);
			SetSaveCommonIntValue(TURN_PAST_INDEX,turnCnt);
		}
		else if(this.attackCount >= m_attackNum && turnCnt + 1 == CHANEGE_TURN)
		{
			attackId = skill_Array[3];
		}
		else if (CheckRandom(25))
		{
			attackId = skill_Array[7];
		}
		
		// This override runs last and beats the pattern. If CheckUseItemNum returns 1, action 1
		// uses skill_Array[4], yet the step has already advanced and been saved above.
		if(this.attackCount <= CheckUseItemNum())
		{
			switch(attackCount)
			{
			case 1:
				attackId = skill_Array[(int)SkillState.fifth];
				break;
			case 2:
				attackId = skill_Array[(int)SkillState.sixth];
				break;
			case 3:
				attackId = skill_Array[(int)SkillState.seventh];
				break;
			default:
				attackId = AttackId.Normal;
				break;
			}
		}

		targetCharaIdList = GetAttackTargetCharaId( attackId );
		AddTurnHistory( attackId );
	}
	 
	/// <summary>
	/// 逃げるアクションの選択
	/// </summary>
	public override void AttackActionRunaway( ref AttackId attackId, ref List<Common.GlobalWork.PartyCharaID> targetCharaIdList )
	{
		// 規定値必殺技
		base.AttackActionRunaway( ref attackId, ref targetCharaIdList );
	}

	void InitArrays()
	{
		this.skill_Array = new AttackId[8];
		this.skill_Array[0] = AttackId.Skill_1;//殴り撲殺
		this.skill_Array[1] = AttackId.Skill_2;//鈍り噛み砕く
		this.skill_Array[2] = AttackId.Skill_3;//暴風雨を起こす
		this.skill_Array[3] = AttackId.Skill_4;//干魃を起こす
		this.skill_Array[4] = AttackId.Skill_5;//アイアンソード
		this.skill_Array[5] = AttackId.Skill_6;//メス・ディナイアル
		this.skill_Array[6] = AttackId.Skill_7;//アカンシロ
		this.skill_Array[7] = AttackId.Skill_8;//根性おっさん!!←常設blendskill
		this.member_Array = new PartyCharaID[5];
		this.member_Array[0] = PartyCharaID.Member1;
		this.member_Array[1] = PartyCharaID.Member2;
		this.member_Array[2] = PartyCharaID.Member3;
		this.member_Array[3] = PartyCharaID.Member4;
		this.member_Array[4] = PartyCharaID.Member5;
	}

	void ChangeStep()
	{
		// The chain runs first, second, third, and fifth through eighth. Third, fourth and eighth
		// repeat themselves, and any other saved value restarts at first.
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
			SkillStep = SkillState.third;
			break;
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
	/// Each match overwrites ret, so the result is the last hit in scan order, not the highest. For
	/// example, Member1 with SpeciesDamageUp8 followed by Member2 with SpeciesDamageUp6 gives 1. No
	/// match returns 0, which turns the override off.
	/// </summary>
	int CheckUseItemNum()
	{
		int ret = 0;
		for(int i = 0; i < 5;i++)
		{
			if(CheckTargetCharaCondition(conditionType.SpeciesDamageUp6, member_Array[i] ))
			{
				ret = 1;
			}
			if(CheckTargetCharaCondition(conditionType.SpeciesDamageUp7, member_Array[i] ))
			{
				ret = 2;
			}
			if(CheckTargetCharaCondition(conditionType.SpeciesDamageUp8, member_Array[i] ))
			{
				ret = 3;
			}
		}
		return ret;
	}
}
