/*
 * Chooses this character's skill on each action of a turn, driving a three-step cycle whose
 * position survives reloads through saved common int slots 0, 1 and 2. The constructor restores
 * step, attack kind and turn count; AttackStart zeroes the action counter, raises and saves the
 * turn count and grants two actions; AttackAction starts from Normal or a random Skill_5 and lets
 * the current step's handler override it.
 */
using static Common.GlobalWork;
using System.Collections.Generic;
using static Game.Utility;
using UnityEngine;


public class GameCharaAIType40101 : GameCharaAIBase
{
	#region 定義

	/// <summary>
	/// Turns the makeDying step must wait; AttackStart adds one to turnCnt each turn and ChangeStep
	/// zeroes it.
	/// </summary>
	const int	CHANEGE_TURN	=	4;

	/// <summary>
	/// 前回経過ターン数を記憶するセーブインデックス
	/// </summary>
	const int TURN_PAST_INDEX = 1;

	/// <summary>
	///  何のスキルを使うか記憶するセーブインデックス
	/// </summary>
	const int STEP_INDEX = 0;

	/// <summary>
	/// 弱攻撃か強攻撃かを記憶するセーブインデックス
	/// </summary>
	const int ATTACK_KIND_INDEX = 2;

	/// <summary>
	/// Actions per turn; DoDeclare and DoStrongAttack fire only when attackCount reaches this,
	/// which is the last action.
	/// </summary>
	const int ATTACK_NUM = 2;

	#endregion

	#region 変数
	Game.Utility.AttackId[]	skill_Array;

	SkillState	SkillStep;
	
	AttackKind	attackKind;

	int	attackCount;
	/// <summary>
	/// 選択できる攻撃回数
	/// </summary>
	int m_attackNum;
	int turnCnt;

	/// <summary>
	/// Indexed by AttackKind: week (0) picks skill_Array[1], Skill_2; strong (1) picks
	/// skill_Array[2], Skill_3.
	/// </summary>
	int		[]	attackType	= { 1, 2 };

	#endregion


	public GameCharaAIType40101(GameCharaBase charaObj):base(charaObj)
	{
		InitArrays();

		SkillStep = (SkillState)GetSaveCommonIntValue(STEP_INDEX);
		attackKind = (AttackKind)GetSaveCommonIntValue(ATTACK_KIND_INDEX);
		turnCnt = GetSaveCommonIntValue(TURN_PAST_INDEX);
		attackCount = 0;
		m_attackNum = ATTACK_NUM;

	}

	public override void AttackStart(ref int attackNum)
	{
		attackCount = 0;
		turnCnt++;
		attackNum = m_attackNum;
		SetSaveCommonIntValue(TURN_PAST_INDEX, turnCnt);
	}

	public override void AttackAction(ref Game.Utility.AttackId attackId, ref List<Common.GlobalWork.PartyCharaID> targetCharaIdList)
	{
		attackCount++;

		InitTargetWeight();

		attackId = AttackId.Normal;

		MulTargetWeightHpLow( 2, 2, 1, 1, 1);

		if(CheckRandom(25))
		{
			attackId = skill_Array[4];
		}

		// nomal and unlisted values keep the choice made above; weekAttack shares the strongAttack
		// handler.
		switch (SkillStep)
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

	public override void AttackActionRunaway(ref Game.Utility.AttackId attackId, ref List<Common.GlobalWork.PartyCharaID> targetCharaIdList)
	{
		base.AttackActionRunaway(ref attackId, ref targetCharaIdList);
	}



	void InitArrays()
	{
		skill_Array		=	new	AttackId[8];		//BossTurn配列

		skill_Array[0]	=	AttackId.Skill_1;
		skill_Array[1]	=	AttackId.Skill_2;
		skill_Array[2]	=	AttackId.Skill_3;
		skill_Array[3]	=	AttackId.Skill_4;
		skill_Array[4]	=	AttackId.Skill_5;
		skill_Array[5]	=	AttackId.Skill_6;
		skill_Array[6]	=	AttackId.Skill_7;
		skill_Array[7]	=	AttackId.Skill_8;
	}

	void ChangeStep()
	{
		turnCnt = 0;
		switch (SkillStep)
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

	#region スキル処理

	/// <summary>
	/// 表情変更なし吹き出し変更なし粉を振りかける
	/// </summary>
	void DoNomal(ref Game.Utility.AttackId attackId)
	{
	}

	/// <summary>
	/// クッキーが必殺の構え移行（表情変更あり）
	/// </summary>
	void DoDying(ref Game.Utility.AttackId attackId)
	{
		// Fires only on a turn's first action once turnCnt reaches 4, using skill_Array[0],
		// Skill_1. After a reset turnCnt goes 1, 2, 3, 4 over the next turns, so this comes on the
		// fourth; since the step turns to declare at once, a second action that turn reaches
		// DoDeclare with attackCount 2 and uses Skill_4.
		if(attackCount == 1 && turnCnt >= CHANEGE_TURN)
		{
			attackId = skill_Array[(int)SkillStep];

			// ChangeStep precedes the saves, so the stored step and turn count are the next step
			// and 0 for the constructor to reload.
			ChangeStep();

			SetSaveCommonIntValue(STEP_INDEX, (int)SkillStep);
			SetSaveCommonIntValue(TURN_PAST_INDEX, turnCnt);
		}
	}

	/// <summary>
	/// クッキーが必殺準備
	/// </summary>
	void DoDeclare( ref Game.Utility.AttackId attackId)
	{
		if(attackCount >= m_attackNum)
		{
			// declare is 3, so this is Skill_4; the step then moves to strongAttack.
			attackId = skill_Array[(int)SkillStep];

			ChangeStep();

			SetSaveCommonIntValue(STEP_INDEX, (int)SkillStep);
			SetSaveCommonIntValue(TURN_PAST_INDEX, turnCnt);
		}
	}

	/// <summary>
	/// 攻撃（2,3回行動のうち一回）
	/// </summary>
	void DoStrongAttack(ref Game.Utility.AttackId attackId)
	{
		if(attackCount >= m_attackNum)
		{
			// Only the first pass can use the loaded kind; attackKind is then set to strong, so
			// later passes use Skill_3, and ChangeStep returns weekAttack or strongAttack to
			// makeDying.
			attackId = skill_Array[attackType[(int)attackKind]];

			// 次の弱攻撃とステップをセーブ
			attackKind = AttackKind.strong;

			ChangeStep();

			SetSaveCommonIntValue(ATTACK_KIND_INDEX, (int)attackKind);
			SetSaveCommonIntValue(STEP_INDEX, (int)SkillStep);
			SetSaveCommonIntValue(TURN_PAST_INDEX, turnCnt);
		}
	}
	#endregion

	
	private enum AttackKind
	{
		week,
		strong,
	}
	private enum SkillState
	{
		makeDying,
		weekAttack,
		strongAttack,
		declare,
		nomal = 100,
	}
}
