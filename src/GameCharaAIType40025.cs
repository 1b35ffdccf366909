/*
 * Chooses two actions per turn for one enemy. The pattern step and the turn counter are read back
 * from saved common ints 0 and 1, so a rebuilt instance carries on the same cycle. AttackStart,
 * called before each turn's actions, resets the action count, advances and saves the turn counter.
 * Each AttackAction call sets a default, may replace it by pattern or chance, and then lets party
 * conditions counted by CheckUseItemNum have the final say.
 */
using System.Collections.Generic;
using static Game.Utility;
using static Common.GlobalWork;

public class GameCharaAIType40025 : GameCharaAIBase
{
	const int CHANEGE_TURN = 2;
	int attackCount;
	int m_attackNum;
	int turnCnt;
	const int TURN_PAST_INDEX = 1;
	const int STEP_INDEX = 0;
	const int ATTACK_NUM = 2;

	PartyCharaID[] member_Array;
	AttackId[] skill_Array;

	/// <summary>
	/// The numeric value of each step indexes skill_Array directly, so the member order must follow
	/// the array.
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

	public GameCharaAIType40025(GameCharaBase charaObj)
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
		// One tick per turn. Only the second action can reach the pattern branches, at counter 1
		// (skill_Array[3]) or 2 (the step's skill). The first action gets Normal or, when
		// CheckRandom(25) passes, skill_Array[7].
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

		// ChangeStep zeroes turnCnt, so both values are stored again after the change.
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
		
		// Overrides even the pattern skill after the step has advanced. With a result of 2, action
		// 1 uses skill_Array[4] and action 2 uses skill_Array[5].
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
		this.skill_Array[7] = AttackId.Skill_8;//根性おっさん!!
		this.member_Array = new PartyCharaID[5];
		this.member_Array[0] = PartyCharaID.Member1;
		this.member_Array[1] = PartyCharaID.Member2;
		this.member_Array[2] = PartyCharaID.Member3;
		this.member_Array[3] = PartyCharaID.Member4;
		this.member_Array[4] = PartyCharaID.Member5;
	}

	void ChangeStep()
	{
		// Zeroing restarts the two-turn wait. Steps move first to second to third, and fifth
		// through eighth. Third, fourth and eighth stay put, and unexpected values fall back to
		// first.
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
	/// The last matching check in member order decides the value, so Member1 holding
	/// SpeciesDamageUp8 and Member2 holding SpeciesDamageUp6 yields 1, not 3. Zero means no
	/// override.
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
