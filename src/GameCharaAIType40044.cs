/*
 * Runs an enemy that attacks twice per turn on a four-turn cycle. Only the last attack of turns 1
 * to 4 can be a skill, and every other attack is Normal. AttackStart advances turnCnt and clears
 * the damage tallies. AttackAction then picks the skill for that turn: the current step on turn 1,
 * last-turn damage on turn 2, and fixed skills on turns 3 and 4. On turn 4 ChangeStep advances the
 * step and resets the turn count, and both values are saved so the constructor can resume the
 * cycle.
 */
using System.Collections.Generic;
using Common;
using Game;

///---------------------------------------------------
/// <summary>
/// 木乃伊狗狗 （～第２章）
/// </summary>
///---------------------------------------------------
public class GameCharaAIType40044 : GameCharaAIBase
{
	/// <summary>
	/// On this turn the cycle closes with Skill_1. ChangeStep then sets turnCnt to 0, so the next
	/// AttackStart makes it 1 again.
	/// </summary>
	const int CHANEGE_TURN = 4;
	/// <summary>
	/// Slots in the saved common int values. Slot 1 holds turnCnt and slot 0 holds SkillStep.
	/// </summary>
	const int TURN_PAST_INDEX = 1;
	const int STEP_INDEX = 0;
	const int ATK_NUM = 2;

	/// <summary>
	/// Each member's value is its index into skill_Array. For example, second = 0 maps to Skill_2,
	/// and first = 7 maps to Skill_1.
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
	
	public GameCharaAIType40044(GameCharaBase charaObj) : base(charaObj)
	{	
		// The restored step decides turn 1's skill. A saved 0 gives second, so turn 1 uses
		// skill_Array[0], which is Skill_2.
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
		// Opens a new turn-history record. AddTurnHistory appends each chosen attack to it, and
		// CheckEffectDamaged reads the newest record.
		StartTurnHistory(5);
	}

	//  攻撃処理開始 =============
	public override void AttackStart(ref int attackNum)
	{
		attackCount = 0;
		attackNum = m_attackNum;
		// turnCnt is saved at once so a rebuilt instance keeps its place in the cycle even on
		// turns that use no skill.
		turnCnt++;
		// The tallies cover only the current turn. They are filled by CheckEffectDamaged on turn
		// 2.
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
		// Weights are reset on every attack before scaling, so scaling from an earlier attack
		// never carries over.
		MulTargetWeightHpLow(1f, 1f, 1f, 2f, 2f);
		attackId = Utility.AttackId.Normal;
		

		switch(turnCnt)
		{
		case 1:
			// With attackNum set to 2, this holds only on the second attack.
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
		// Closes the cycle. Skill_1 is chosen, ChangeStep resets turnCnt to 0, and the new step
		// and count are saved before the next turn.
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
		// Targets are picked from the weights set above for whichever attack was chosen, and the
		// attack is then logged to the turn history.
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
	/// Step order is second → third → fourth → third → fourth, so after the first cycle the enemy
	/// alternates between third and fourth. Any other step, including first, becomes first and then
	/// stays first.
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
		// Step second with only attribute-4 hits (at least 1) gives Skill_5. Step third with only
		// attribute-3 hits gives Skill_6. Step fourth needs at least 2 attribute-4 hits for
		// Skill_5. Everything else gives Skill_7, so one attribute-4 hit at step fourth gives
		// Skill_7.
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
	/// Counts the newest record's damage entries: attribute 3 adds to fireDamaged and attribute 4
	/// to iceDamaged. An "only" flag is set when its tally reaches the entry count and is above
	/// zero. For example, two attribute-3 entries set onlyFireDamaged, a mixed pair sets neither
	/// flag, and an empty list leaves both flags false.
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
