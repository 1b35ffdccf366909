/*
 * Scripts an enemy's attacks over a repeating four-turn cycle of three attacks per turn, resuming
 * from a step and a turn counter kept in two saved integers. AttackStart advances and saves
 * turnCnt and clears the fire and ice tallies, and AttackAction picks each attack from turnCnt and
 * attackCount. Turn 1 ends with the current SkillStep's skill, turn 2 opens with a skill chosen
 * from the last recorded damage attributes, turn 3 ends with Skill_8 and turn 4 ends with Skill_1.
 * Then ChangeStep resets turnCnt and advances SkillStep, and both are saved.
 */
using System.Collections.Generic;

public class GameCharaAIType40036 : GameCharaAIBase
{
	/// <summary>
	/// Values start at 0 with second, so (int)SkillStep indexes skill_Array directly: third gives 1
	/// and Skill_3, and first gives 7 and Skill_1.
	/// </summary>
	private    enum SkillState 	{ second,third,fourth,fifth,sixth,seventh,eighth,first, }
	
	private const int       CHANEGE_TURN        = 4;
    private const int       TURN_PAST_INDEX     = 1;
    private const int       STEP_INDEX          = 0;
    private const int       ATK_NUM             = 3;
	
	private Game.Utility.AttackId[] skill_Array;
	
	/// <summary>
	/// Restored from the STEP_INDEX save slot and written back only after the turn-4 closing skill.
	/// </summary>
	private SkillState                  SkillStep;
	
	
	private int attackCount;
    private int m_attackNum;
    /// <summary>
    /// Holds the turn within the cycle, counting from 1 once AttackStart has run; it is saved at
    /// TURN_PAST_INDEX each turn and reset to 0 by ChangeStep.
    /// </summary>
    private int turnCnt;
    
    /// <summary>
    /// CheckEffectDamaged fills these tallies and each AttackStart clears them, so GetTurn2Skill
    /// sees only this turn's count.
    /// </summary>
    private int     fireDamaged;
    private bool    onlyFireDamaged;
    private int     iceDamaged;
    private bool    onlyIceDamaged;
    
    public GameCharaAIType40036(GameCharaBase charaObj) : base(charaObj)
    {
    	//計算StepState
    	//turnCnt恢復
    	
    	SkillStep 			= (SkillState)GetSaveCommonIntValue(STEP_INDEX);
		turnCnt 			= GetSaveCommonIntValue(TURN_PAST_INDEX);
			
    	InitSkillArray();
		
		// attackCount counts attacks within a turn, is not saved, and is zeroed again by
		// AttackStart.
		attackCount 		= 0;
        m_attackNum 		= ATK_NUM;
        
        iceDamaged		    = 0;
    	fireDamaged   	   	= 0;
    	
    	onlyFireDamaged     = false;
    	onlyIceDamaged 		= false;
    }
    
	public override void NewTurnStart()
	{
		StartTurnHistory(5);
	}
	
	public override void AttackStart(ref int attackNum)
	{
		attackCount = 0;
        attackNum = m_attackNum;
        
		// After ChangeStep has left turnCnt at 0, this increment starts turn 1 of the new step.
		turnCnt++;
		
		//attributeCnt
		iceDamaged		    = 0;
    	fireDamaged   	   	= 0;
    	
    	onlyFireDamaged     = false;
    	onlyIceDamaged 		= false;
    	
		// Saved each turn so that the constructor can resume from the current turn.
		SetSaveCommonIntValue(TURN_PAST_INDEX,turnCnt);
		
	}
	
	public override void AttackAction(ref Game.Utility.AttackId attackId, ref List<Common.GlobalWork.PartyCharaID> targetCharaIdList)
	{
		attackCount++;
		
		InitTargetWeight();
        MulTargetWeightHpLow(1.0f, 1.0f, 1.0f, 2.0f, 2.0f);
			
		// Normal remains for any attack that no case replaces; turn 2's second and third attacks,
		// and every attack when turnCnt is outside 1 to 4, stay Normal.
		attackId = Game.Utility.AttackId.Normal;	

		switch(turnCnt)
		{
			case 1:
				if(attackCount >= m_attackNum)
				{
					// Only the third attack gets here; for example, in step fourth it uses
					// skill_Array[2], which is Skill_4.
					attackId 		= skill_Array[(int)SkillStep];
				}
				break;
			case 2:
				if(attackCount==1)
				{
					// Turn 2 uses only its first attack, after AttackStart has zeroed the tallies,
					// so the check runs once per turn.
					CheckEffectDamaged();
					attackId 	= GetTurn2Skill();
				}
				break;
			case 3:
				if(attackCount >= m_attackNum)
				{
					attackId 	= skill_Array[6];
				}
				
				break;
			case 4:
				if(attackCount >= m_attackNum)
				{
					attackId 		= skill_Array[7];
					
					// ChangeStep runs before the saves so that the stored turn is 0 and the stored
					// step is the advanced one.
					ChangeStep();
					
					SetSaveCommonIntValue(STEP_INDEX,(int)SkillStep);
					SetSaveCommonIntValue(TURN_PAST_INDEX,turnCnt);
				}
				break;
				
			default:
				break;
		}
		
		targetCharaIdList = GetAttackTargetCharaId(attackId);

		// Every attack, Normal included, is recorded.
		AddTurnHistory(attackId);
	}
	
	public override void AttackActionRunaway(ref Game.Utility.AttackId attackId, ref List<Common.GlobalWork.PartyCharaID> targetCharaIdList)
	{
		// This delegates wholly to the base, so a runaway attack leaves attackCount, turnCnt and
		// SkillStep untouched.
		base.AttackActionRunaway(ref attackId, ref targetCharaIdList);
	}
	
	/// <summary>
	/// Index i holds the skill for SkillState value i; slots 3 and 4 answer the turn-2 attribute
	/// check, 5 is its fallback, 6 closes turn 3 and 7 closes turn 4.
	/// </summary>
	private void InitSkillArray()
	{
		skill_Array = new Game.Utility.AttackId[8];
		
		skill_Array[0] = Game.Utility.AttackId.Skill_2;
		skill_Array[1] = Game.Utility.AttackId.Skill_3;
		skill_Array[2] = Game.Utility.AttackId.Skill_4;
		skill_Array[3] = Game.Utility.AttackId.Skill_5;
		skill_Array[4] = Game.Utility.AttackId.Skill_6;
		skill_Array[5] = Game.Utility.AttackId.Skill_7;
		skill_Array[6] = Game.Utility.AttackId.Skill_8;
		skill_Array[7] = Game.Utility.AttackId.Skill_1;
	}
	
	/// <summary>
	/// The step goes from second to third, then alternates between fourth and third; fifth to
	/// eighth and first go to first through the default case, so first stays.
	/// </summary>
	private void ChangeStep()
	{
		turnCnt = 0;
		switch(SkillStep)
		{
			case SkillState.second:	SkillStep = SkillState.third; 		break;
			case SkillState.third: 	SkillStep = SkillState.fourth; 		break;
			case SkillState.fourth: SkillStep = SkillState.third; 		break;
			default: 				SkillStep = SkillState.first; 		break;
		}
		
	}
	
	/// <summary>
	/// Returns Skill_5 or Skill_6 only when the latest damage was entirely one attribute with
	/// enough hits; otherwise it returns Skill_7. For example, in step third a single fire hit as
	/// the only record gives fireDamaged 1 with onlyFireDamaged set, so it returns Skill_6.
	/// </summary>
	private Game.Utility.AttackId GetTurn2Skill()
	{
		switch(SkillStep)
		{
			case SkillState.second:	
				if(onlyIceDamaged&&iceDamaged>=1)
				return skill_Array[3]; 		
				break;
			case SkillState.third: 	
				if(onlyFireDamaged&&fireDamaged>=1)
				return skill_Array[4]; 		
				break;
			case SkillState.fourth: 
				if(onlyIceDamaged&&iceDamaged>=2)
				return skill_Array[3]; 		
				break;
		}
		return skill_Array[5];
	}
	
	/// <summary>
	/// Counts the newest history entry's damage records, attribute 0 as fire and 1 as ice. A flag
	/// needs a tally above zero that reaches the record count; records 1, 1 and 0 give ice 2 of 3
	/// and fire 1 of 3, and set neither flag.
	/// </summary>
	private void CheckEffectDamaged()
    {
    	List<TurnHistory> turnHistoryTmp = GetGameCharaAITurnHistory();
		int count = turnHistoryTmp.Count-1;
		
        if (null != turnHistoryTmp)
		{
			for (int p = 0; p < turnHistoryTmp[count].damageHistory.Count; p++)
			{
				//火
				if(turnHistoryTmp[count].damageHistory[p].attribute==0)
				{
					fireDamaged++;
				}
				
				//氷
				if(turnHistoryTmp[count].damageHistory[p].attribute==1)
				{
					iceDamaged++;
				}
			}
			
			//全体火属性かどうか
			if(fireDamaged>=turnHistoryTmp[count].damageHistory.Count&&fireDamaged>0)
			{
				onlyFireDamaged=true;
			}
			
			//全体氷属性かどうか
			if(iceDamaged>=turnHistoryTmp[count].damageHistory.Count&&iceDamaged>0)
			{
				onlyIceDamaged=true;
			}
        }
    }
}
