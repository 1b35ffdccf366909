/*
 * Runs an enemy with three attacks per turn, cycling through makeDying, then declare, then
 * strongAttack, and back to makeDying. Each step uses one skill and then advances. Every attack
 * starts as Normal and may become Skill_5 when CheckRandom(25) passes; a step handler that fires
 * afterwards overrides that choice. Step, turn count and attack kind are saved whenever they
 * change and restored in the constructor.
 */
using System.Collections.Generic;
using Common;
using Game;

///---------------------------------------------------
/// <summary>
/// ゾンビ
/// </summary>
///---------------------------------------------------
public class GameCharaAIType40100 : GameCharaAIBase
{
	const int CHANEGE_TURN = 4;	
	const int TURN_PAST_INDEX = 1;
	const int STEP_INDEX = 0;
	const int ATTACK_KIND_INDEX = 2;
	const int ATTACK_NUM = 3;
	
	/// <summary>
	/// Members index skill_Array: makeDying is Skill_1, weekAttack is Skill_2, strongAttack is
	/// Skill_3 and declare is Skill_4. nomal (100) is no index; its handler leaves the attack
	/// unchanged.
	/// </summary>
	enum SkillState
	{
		makeDying = 0,
		weekAttack,
		strongAttack,
		declare,
		nomal = 100
	};
	enum AttackKind
	{
		week = 0,
		strong
	}
	
	Game.Utility.AttackId[] skill_Array = null;
	
	SkillState SkillStep;
	/// <summary>
	/// Restored from ATTACK_KIND_INDEX. Once DoStrongAttack sets it to strong, no shown code sets
	/// it back to week.
	/// </summary>
	AttackKind attackKind = AttackKind.week;

	/// <summary>
	/// Maps AttackKind to a skill_Array index. week (0) gives weekAttack (1), which is Skill_2, and
	/// strong (1) gives strongAttack (2), which is Skill_3.
	/// </summary>
	int[] attackType = new int[2]{
		(int)SkillState.weekAttack,(int)SkillState.strongAttack
	};

	int attackCount = 0;
	int m_attackNum = 0;
	int turnCnt = 0;
	
	public GameCharaAIType40100(GameCharaBase charaObj) : base(charaObj)
	{
		InitArrays();
		SkillStep = (SkillState)GetSaveCommonIntValue(STEP_INDEX);
		attackKind = (AttackKind)GetSaveCommonIntValue(ATTACK_KIND_INDEX);
		turnCnt = GetSaveCommonIntValue(TURN_PAST_INDEX);
		attackCount = 0;
		m_attackNum = ATTACK_NUM;
	}

	//  攻撃処理開始 =============
	public override void AttackStart(ref int attackNum)
	{
		attackCount = 0;
		// Saved each turn so a rebuilt instance keeps counting toward the four-turn wait in
		// DoDying.
		turnCnt++;
		attackNum = m_attackNum;
		SetSaveCommonIntValue(TURN_PAST_INDEX, turnCnt);
	}
	
	//  攻撃時の行動 =============
	public override void AttackAction(ref Utility.AttackId attackId, ref List<GlobalWork.PartyCharaID> targetCharaIdList)
	{
		attackCount++;
		InitTargetWeight();
		attackId = Utility.AttackId.Normal;
		MulTargetWeightHpLow(2f, 2f, 1f, 1f, 1f);
		// Rolled before the step handlers, so Skill_5 survives only on attacks where no handler
		// fires.
		if(CheckRandom(25))
		{
			attackId = skill_Array[4];//確率で終末の時刻を届ける！！
		}	
		switch(SkillStep)
		{
		case SkillState.nomal:
			DoNomal(ref attackId);
			break;
		case SkillState.makeDying:
			DoDying(ref attackId);
			break;
		case SkillState.declare:
			DoDeclare(ref attackId);
			break;
		case SkillState.weekAttack:
		case SkillState.strongAttack:
			DoStrongAttack(ref attackId);
			break;
		default:
			break;
		}
		targetCharaIdList = GetAttackTargetCharaId(attackId);
		AddTurnHistory(attackId);
	}

	//  逃走時の行動=============
	public override void AttackActionRunaway(ref Utility.AttackId attackId, ref List<GlobalWork.PartyCharaID> targetCharaIdList)
	{
		base.AttackActionRunaway(ref attackId,ref targetCharaIdList);
	}

	//常に１ターン目から決まった行動を取るため、ローテーション配列。
	void InitArrays()
	{
		skill_Array = new Utility.AttackId[8];
		skill_Array[(int)SkillState.makeDying] = Utility.AttackId.Skill_1;
		skill_Array[(int)SkillState.weekAttack] = Utility.AttackId.Skill_2;
		skill_Array[(int)SkillState.strongAttack] = Utility.AttackId.Skill_3;
		skill_Array[(int)SkillState.declare] = Utility.AttackId.Skill_4;
		skill_Array[4] = Utility.AttackId.Skill_5;
		skill_Array[5] = Utility.AttackId.Skill_6;
		skill_Array[6] = Utility.AttackId.Skill_7;
		skill_Array[7] = Utility.AttackId.Skill_8;
	}	
	
	/// <summary>
	/// Zeroes turnCnt and advances: makeDying goes to declare, declare to strongAttack, and
	/// strongAttack back to makeDying. weekAttack, nomal and any other value also go to makeDying.
	/// </summary>
	void ChangeStep()
	{
		turnCnt = 0;
		switch(SkillStep)
		{
		case SkillState.makeDying:
			SkillStep = SkillState.declare;
			break;
		case SkillState.declare:
			SkillStep = SkillState.strongAttack;
			break;
		case SkillState.strongAttack:
			SkillStep = SkillState.makeDying;
			break;
		default:
			SkillStep = SkillState.makeDying;
			break;
		}	
	}
	
	void DoNomal(ref Utility.AttackId attackId)
	{
	}
	
	void DoDying(ref Utility.AttackId attackId)
	{
		// Acts on the first attack once turnCnt reaches 4. For example, after strongAttack resets
		// the count to 0, turns 1 to 3 get no step skill and turn 4 opens with Skill_1.
		if(attackCount == 1 && turnCnt >= CHANEGE_TURN)
		{
			attackId = skill_Array[(int)SkillStep];
			ChangeStep();
			SetSaveCommonIntValue(STEP_INDEX, (int)SkillStep);	
			SetSaveCommonIntValue(TURN_PAST_INDEX, turnCnt);
		}
	}
	
	void DoDeclare(ref Utility.AttackId attackId)
	{
		// Fires on the third attack of the turn after makeDying. Since ChangeStep reset turnCnt,
		// no turn wait applies here.
		if(attackCount >= m_attackNum)
		{
			attackId = skill_Array[(int)SkillStep];
			ChangeStep();
			SetSaveCommonIntValue(STEP_INDEX, (int)SkillStep);
			SetSaveCommonIntValue(TURN_PAST_INDEX, turnCnt);
		}
	}
	
	void DoStrongAttack(ref Utility.AttackId attackId)
	{
		if(attackCount >= m_attackNum)
		{
			// The skill comes from attackKind, not SkillStep, so both attack steps behave alike.
			// The first time it gives Skill_2, and every later time Skill_3, because attackKind is
			// set to strong and saved before the step returns to makeDying.
			attackId = skill_Array[attackType[(int)attackKind]];			
			attackKind = AttackKind.strong;
			ChangeStep();
			SetSaveCommonIntValue(ATTACK_KIND_INDEX, (int)attackKind);
			SetSaveCommonIntValue(STEP_INDEX, (int)SkillStep);	
			SetSaveCommonIntValue(TURN_PAST_INDEX, turnCnt);
		}
	}
	

}
