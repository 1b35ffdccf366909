/*
 * Runs an enemy with three attacks per turn on a four-turn cycle. Turns 1, 3 and 4 can use a skill
 * on the third attack. Turn 2 decides on its first attack from the newest damage record.
 * AttackStart raises and saves turnCnt and clears the damage tallies. On turn 4 ChangeStep
 * advances the step and zeroes the count, and both are saved so the constructor can resume
 * mid-cycle.
 */
using System.Collections.Generic;
using Common;
using Game;

///---------------------------------------------------
/// <summary>
/// /ミイラ犬 (フォーリンブル） 
/// </summary>
///---------------------------------------------------
public class GameCharaAIType40046 : GameCharaAIBase
{
	/// <summary>
	/// After Skill_1 on this turn, turnCnt drops to 0 and the next AttackStart brings it back to 1.
	/// </summary>
	const int CHANEGE_TURN = 4;
	/// <summary>
	/// Saved-slot indices: 1 for the turn count and 0 for the step.
	/// </summary>
	const int TURN_PAST_INDEX = 1;
	const int STEP_INDEX = 0;
	/// <summary>
	/// Three attacks per turn. The "&gt;= m_attackNum" checks below therefore match only the third
	/// attack.
	/// </summary>
	const int ATK_NUM = 3;

	/// <summary>
	/// Member values are skill_Array indices: second (0) is Skill_2 through eighth (6) is Skill_8,
	/// and first (7) is Skill_1.
	/// </summary>
	enum SkillState
	{
		second = 0,
		third,
		fourth,
		fifth,
		sixth,
		seventh,
		eighth,
		first
	};
	
	Game.Utility.AttackId[] skill_Array = null;
	
	SkillState SkillStep;
	int attackCount = 0;
	int m_attackNum = 0;
	int turnCnt = 0;
	int fireDamaged = 0;
	bool onlyFireDamaged = false;
	int iceDamaged = 0;
	bool onlyIceDamaged = false;
	
	public GameCharaAIType40046(GameCharaBase charaObj) : base(charaObj)
	{	
		// A saved 0 yields step second, so turn 1's third attack uses Skill_2.
		SkillStep = (SkillState)GetSaveCommonIntValue(STEP_INDEX);
		turnCnt = GetSaveCommonIntValue(TURN_PAST_INDEX);
		InitSkillArray();
		attackCount = 0;
		m_attackNum = ATK_NUM;
		iceDamaged = 0;
		fireDamaged = 0;
		onlyFireDamaged = false;
		onlyIceDamaged = false;
	}
	
	public override void NewTurnStart()
	{
		// Starts the turn-history record that receives each chosen attack and is later scanned for
		// damage.
		StartTurnHistory(5);
	}

	//  攻撃処理開始 =============
	public override void AttackStart(ref int attackNum)
	{
		attackCount = 0;
		attackNum = m_attackNum;
		// Saving here lets a rebuilt instance know which turn of the cycle it is on.
		turnCnt++;
		// The tallies are per turn, and only CheckEffectDamaged on turn 2 fills them.
		iceDamaged = 0;
		fireDamaged = 0;
		onlyFireDamaged = false;
		onlyIceDamaged = false;
		SetSaveCommonIntValue(TURN_PAST_INDEX, turnCnt);
		
	}
	
	//  攻撃時の行動 =============
	public override void AttackAction(ref Utility.AttackId attackId, ref List<GlobalWork.PartyCharaID> targetCharaIdList)
	{
		attackCount++;
		InitTargetWeight();
		// Weights are cleared and rescaled for each attack so no scaling lingers from the previous
		// one.
		MulTargetWeightHpLow(1f, 1f, 1f, 2f, 2f);
		attackId = Utility.AttackId.Normal;
		

		switch(turnCnt)
		{
		case 1:
			if(attackCount >= m_attackNum)
			{
				attackId = skill_Array[(int)SkillStep];
			}
			break;
		case 2:
			// Turn 2 acts on its first attack, not its last. CheckEffectDamaged therefore runs
			// once per turn, and the other two attacks stay Normal.
			if(attackCount == 1)
			{
				CheckEffectDamaged();
				attackId = GetTurn2Skill();
			}
			break;
		case 3:
			if(attackCount >= m_attackNum)
			{
				attackId = skill_Array[(int)SkillState.eighth];
			}
			break;
		// Ends the cycle: Skill_1 is chosen, then the step advances and turnCnt resets, and both
		// are saved.
		case CHANEGE_TURN:
			if(attackCount >= m_attackNum)
			{
				attackId = skill_Array[(int)SkillState.first];
				ChangeStep();
				SetSaveCommonIntValue(STEP_INDEX, (int)SkillStep);
				SetSaveCommonIntValue(TURN_PAST_INDEX, turnCnt);
			}
			break;
		default:
			break;
		}		
		// Targets come from the weights for the chosen attack, which is then logged to the turn
		// record.
		targetCharaIdList = GetAttackTargetCharaId(attackId);
		AddTurnHistory(attackId);
	}

	//  逃走時の行動=============
	public override void AttackActionRunaway(ref Utility.AttackId attackId, ref List<GlobalWork.PartyCharaID> targetCharaIdList)
	{
		base.AttackActionRunaway(ref attackId,ref targetCharaIdList);
	}

	//常に１ターン目から決まった行動を取るため、ローテーション配列。
	void InitSkillArray()
	{
		skill_Array = new Utility.AttackId[8];
		skill_Array[(int)SkillState.second] = Utility.AttackId.Skill_2;
		skill_Array[(int)SkillState.third] = Utility.AttackId.Skill_3;
		skill_Array[(int)SkillState.fourth] = Utility.AttackId.Skill_4;
		skill_Array[(int)SkillState.fifth] = Utility.AttackId.Skill_5;
		skill_Array[(int)SkillState.sixth] = Utility.AttackId.Skill_6;
		skill_Array[(int)SkillState.seventh] = Utility.AttackId.Skill_7;
		skill_Array[(int)SkillState.eighth] = Utility.AttackId.Skill_8;
		skill_Array[(int)SkillState.first] = Utility.AttackId.Skill_1;
	}
	/// <summary>
	/// Sequence is second → third → fourth → third → fourth, so later cycles alternate third and
	/// fourth. Every other step, first included, goes to first and stays there.
	/// </summary>
	void ChangeStep()
	{
		turnCnt = 0;
		switch(SkillStep)
		{
		case SkillState.second:
			SkillStep = SkillState.third;
			break;
		case SkillState.third:
			SkillStep = SkillState.fourth;
			break;
		case SkillState.fourth:
			SkillStep = SkillState.third;
			break;
		default:
			SkillStep = SkillState.first;
			break;
		}	
	}
//2ターン目１発目限定
	Utility.AttackId GetTurn2Skill()
	{
		switch(SkillStep)
		{
		case SkillState.second:
			if(onlyIceDamaged == true && iceDamaged >= 1)
			{
				return skill_Array[(int)SkillState.fifth];
			}
			break;
		case SkillState.third:
			if(onlyFireDamaged == true && fireDamaged >= 1)
			{
				return skill_Array[(int)SkillState.sixth];
			}
			break;
		case SkillState.fourth:
			if(onlyIceDamaged == true && iceDamaged >= 2)
			{
				return skill_Array[(int)SkillState.fifth];
			}
			break;
		default:
			break;
		}
		return skill_Array[(int)SkillState.seventh];
	}

	/// <summary>
	/// Counts the newest record's entries: attribute 3 adds to fireDamaged and attribute 4 to
	/// iceDamaged. A flag is set only if its tally covers every entry and is above zero. For
	/// example, three attribute-3 entries out of three set onlyFireDamaged, while no entries set
	/// nothing.
	/// </summary>
	void CheckEffectDamaged()
	{
		List<TurnHistory> aiTurnHist = GetGameCharaAITurnHistory();
		int latestTurn = aiTurnHist.Count - 1;

		if(aiTurnHist != null)
		{
			for (int i = 0; i < aiTurnHist[latestTurn].damageHistory.Count; i++)
			{
				if(aiTurnHist[latestTurn].damageHistory[i].attribute == 3)
				{
					fireDamaged++;
				}
				if(aiTurnHist[latestTurn].damageHistory[i].attribute == 4)
				{
					iceDamaged++;
				}
			}		
			if(fireDamaged >= aiTurnHist[latestTurn].damageHistory.Count && fireDamaged > 0)
			{
				onlyFireDamaged = true;
			}
			if(iceDamaged >= aiTurnHist[latestTurn].damageHistory.Count && iceDamaged > 0)
			{
				onlyIceDamaged = true;
			}
		}	
	}

}
