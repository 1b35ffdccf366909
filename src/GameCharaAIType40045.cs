/*
 * Runs an enemy with two attacks per turn through a four-turn cycle. Only the second attack on
 * turns 1 to 4 can be a skill. On turn 2 the choice depends on whether the latest damage record
 * held only one attribute. AttackStart raises and saves turnCnt and clears the tallies.
 * AttackAction chooses by turn, and on turn 4 ChangeStep advances the step and restarts the count.
 * The constructor restores step and count, so the cycle continues across rebuilt instances.
 */
using System.Collections.Generic;
using Common;
using Game;

///---------------------------------------------------
/// <summary>
/// ミイラ犬 （-第２章）
/// </summary>
///---------------------------------------------------
public class GameCharaAIType40045 : GameCharaAIBase
{
	/// <summary>
	/// The closing turn uses Skill_1 and then resets turnCnt to 0, so the next turn counts as 1
	/// again.
	/// </summary>
	const int CHANEGE_TURN = 4;
	/// <summary>
	/// Saved-slot indices: slot 0 holds the step and slot 1 the turn count. Both are written
	/// whenever they change.
	/// </summary>
	const int TURN_PAST_INDEX = 1;
	const int STEP_INDEX = 0;
	const int ATK_NUM = 2;

/// <summary>
/// Values double as skill_Array indices. second through eighth are 0 to 6 and map to Skill_2
/// through Skill_8, while first is 7 and maps to Skill_1.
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
	
	public GameCharaAIType40045(GameCharaBase charaObj) : base(charaObj)
	{	
		// A saved 0 restores step second, so turn 1's skill is Skill_2.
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
		// Begins the turn-history record that AddTurnHistory writes to and CheckEffectDamaged
		// reads from.
		StartTurnHistory(5);
	}

	//  攻撃処理開始 =============
	public override void AttackStart(ref int attackNum)
	{
		attackCount = 0;
		attackNum = m_attackNum;
		// The count is saved now rather than only when a skill fires, so every turn's position
		// survives a rebuild.
		turnCnt++;
		// Tallies apply to one turn only and are rebuilt by CheckEffectDamaged on turn 2.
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
		// Weights are reset and rescaled on each attack, so scaling never accumulates across
		// attacks.
		MulTargetWeightHpLow(1f, 1f, 1f, 2f, 2f);
		attackId = Utility.AttackId.Normal;
		
		switch(turnCnt)
		{
		case 1:
			// attackNum is 2, so only the second attack of the turn gets past this check.
			if(attackCount >= m_attackNum)
			{
				attackId = skill_Array[(int)SkillStep];
			}
		break;
		case 2:
			if(attackCount >= m_attackNum)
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
		// ChangeStep zeroes turnCnt after Skill_1 is chosen. Saving both values here keeps the
		// saved state in step with the new cycle.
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
		
		// Targets follow from the weights and the chosen attack, and the attack is added to the
		// current turn record.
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
	/// Moves second → third → fourth → third, so later cycles swing between third and fourth. Any
	/// other step, first included, turns into first and remains first.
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

		// Step second gives Skill_5 if every hit was attribute 3 (at least 1). Step third gives
		// Skill_6 if every hit was attribute 4. Step fourth needs at least 2 attribute-3 hits for
		// Skill_5. Otherwise Skill_7 is used; for example, one attribute-3 hit at step fourth
		// gives Skill_7.
		switch(SkillStep)
		{
		case SkillState.second:
			if(onlyFireDamaged == true && fireDamaged >= 1)
			{
				return skill_Array[(int)SkillState.fifth];
			}
			break;
		case SkillState.third:
			if(onlyIceDamaged == true && iceDamaged >= 1)
			{
				return skill_Array[(int)SkillState.sixth];
			}
			break;
		case SkillState.fourth:
			if(onlyFireDamaged == true && fireDamaged >= 2)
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
	/// Tallies the newest record's damage entries: attribute 3 into fireDamaged and attribute 4
	/// into iceDamaged. A flag turns on only when its tally matches the entry count and is
	/// positive. For example, 2 of 2 entries at attribute 4 set onlyIceDamaged, while an empty
	/// record sets no flag.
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
