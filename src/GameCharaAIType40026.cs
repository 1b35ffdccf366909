/*
 * Chooses three actions per turn for one enemy, keeping its pattern step and turn counter in saved
 * common ints 0 and 1 so a new instance resumes them. AttackStart has to precede the turn's
 * actions: it clears the action count and advances and saves the counter. AttackAction builds each
 * action from Normal, a pattern or chance pick, and finally an override driven by party conditions
 * from CheckUseItemNum.
 */
using System.Collections.Generic;
using static Game.Utility;
using static Common.GlobalWork;

public class GameCharaAIType40026 : GameCharaAIBase
{
	const int CHANEGE_TURN = 2;
	int attackCount;
	int m_attackNum;
	int turnCnt;
	const int TURN_PAST_INDEX = 1;
	const int STEP_INDEX = 0;
	const int ATTACK_NUM = 3;

	PartyCharaID[] member_Array;
	AttackId[] skill_Array;

	/// <summary>
	/// Values double as skill_Array indexes, so member order decides which skill a step fires.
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

	public GameCharaAIType40026(GameCharaBase charaObj)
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
		// Only the third action reaches the pattern branches. With the counter at 1 it uses
		// skill_Array[3]; at 2 it uses the current step's skill and resets the counter. Actions 1
		// and 2 are Normal or, when CheckRandom(25) passes, skill_Array[7].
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

		// The step and the zeroed turnCnt are saved after ChangeStep because AttackStart's earlier
		// save is now stale.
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
		
		// With three actions, a result of 3 replaces every action: skill_Array[4], then [5], then
		// [6]. This includes the pattern skill, whose step has already moved on.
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
		this.skill_Array[0] = AttackId.Skill_1;//ヤスリストイック
		this.skill_Array[1] = AttackId.Skill_2;//ウソ八百
		this.skill_Array[2] = AttackId.Skill_3;//血みどろ
		this.skill_Array[3] = AttackId.Skill_4;//メス・ディナイアル
		this.skill_Array[4] = AttackId.Skill_5;//アイアンソード ★
		this.skill_Array[5] = AttackId.Skill_6;//ショットレンジム★ 
		this.skill_Array[6] = AttackId.Skill_7;//アカンシロ★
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
		// Resets the two-turn wait. Steps advance first to third and fifth to eighth, third,
		// fourth and eighth loop on themselves, and other values go to first.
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
	/// Later matches overwrite earlier ones, so the result is the last match scanned, not the
	/// largest. For example, Member1 with SpeciesDamageUp8 and Member2 with SpeciesDamageUp6 gives
	/// 1. No match returns 0.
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
