/*
 * Chooses this character's skill on each action of a turn, cycling Skill_1, Skill_2 and Skill_3 on
 * the last action of successive turns, with the step and turn count kept in saved common int slots
 * 0 and 1 for reloads. AttackStart grants three actions, or one when any party member has the
 * SpeciesDamageUp7 condition; in that case AttackAction also uses Skill_4 and restarts the cycle
 * at first.
 */
using static Common.GlobalWork;
using System.Collections.Generic;
using static Game.Utility;
using UnityEngine;

/// <summary>
/// ファントムスフィア
/// </summary>
public class GameCharaAIType40110 : GameCharaAIBase
{
	#region 定義

	/// <summary>
	/// Turns needed before the first step fires; the second and third steps ignore it.
	/// </summary>
	const int	CHANEGE_TURN	=	3;

	/// <summary>
	/// 前回経過ターン数を記憶するセーブインデックス
	/// </summary>
	const int TURN_PAST_INDEX = 1;

	/// <summary>
	///  何のスキルを使うか記憶するセーブインデックス
	/// </summary>
	const int STEP_INDEX = 0;

	const int ATTACK_NUM = 3;

	#endregion

	#region 変数
	Game.Utility.AttackId[]	skill_Array;
	SkillState	SkillStep;

	int	attackCount;
	/// <summary>
	/// 選択できる攻撃回数
	/// </summary>
	int m_attackNum;
	int turnCnt;

	PartyCharaID[] member_Array;
	#endregion

	public GameCharaAIType40110(GameCharaBase charaObj):base(charaObj)
	{
		SkillStep = (SkillState)GetSaveCommonIntValue(STEP_INDEX);
		turnCnt = GetSaveCommonIntValue(TURN_PAST_INDEX);
		InitArrays();
		attackCount = 0;
		m_attackNum = ATTACK_NUM;
	}

	public override void AttackStart(ref int attackNum)
	{
		attackCount = 0;
		turnCnt++;
		attackNum = m_attackNum;
		if (CheckUseItemNum())
		{
			attackNum = 1;
		}
		SetSaveCommonIntValue(TURN_PAST_INDEX, turnCnt);
	}

	public override void AttackAction(ref Game.Utility.AttackId attackId, ref List<Common.GlobalWork.PartyCharaID> targetCharaIdList)
	{
		attackCount++;

		InitTargetWeight();

		attackId = AttackId.Normal;
		MulTargetWeightHpLow(2, 2, 1, 1, 1);
		
		// Fires on the third action. Example: after a reset turnCnt reaches 3 on the third turn
		// and Skill_1 is used; the step is then second, so the next turn's last action uses
		// Skill_2 and the one after Skill_3, returning to first. The random Skill_5 is tried only
		// when this does not fire.
		if (attackCount >= m_attackNum && (turnCnt >= CHANEGE_TURN || SkillStep != SkillState.first))
		{
			// 顔を出す
			attackId = skill_Array[(int)SkillStep];
		
			// 次にいく
			ChangeStep();
		
			// 再開時用にセーブ
			SetSaveCommonIntValue(STEP_INDEX, (int)SkillStep);
			SetSaveCommonIntValue(TURN_PAST_INDEX, turnCnt);
		}
		else if(CheckRandom(25))
		{
			attackId = skill_Array[4];
		}

		// Checked last so it overrides any earlier choice; setting third before ChangeStep lands
		// the step on first with turnCnt 0.
		if (CheckUseItemNum())
		{
			attackId = skill_Array[3];
			SkillStep = SkillState.third;
			ChangeStep();
			SetSaveCommonIntValue(STEP_INDEX, (int)SkillStep);
			SetSaveCommonIntValue(TURN_PAST_INDEX, turnCnt);
		}

		targetCharaIdList = GetAttackTargetCharaId(attackId);
		AddTurnHistory(attackId);
	}

	public override void AttackActionRunaway(ref Game.Utility.AttackId attackId, ref List<Common.GlobalWork.PartyCharaID> targetCharaIdList)
	{
		base.AttackActionRunaway(ref attackId, ref targetCharaIdList);
	}

	/// <summary>
	/// スキル配列をセットする
	/// </summary>
	void InitArrays()
	{
		skill_Array = new AttackId[8];		//BossTurn配列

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

	/// <summary>
	/// ターンを次に進める
	/// </summary>
	void ChangeStep()
	{
		// 次に進めるのでターン数リセット
		turnCnt = 0;

		switch (SkillStep)
		{
			case SkillState.first:
				SkillStep = SkillState.second;
				break;
			case SkillState.second:
				SkillStep = SkillState.third;
				break;
			case SkillState.third:
				SkillStep = SkillState.first;
				break;
			// Catches fourth and any other loaded value, restarting at first.
			default:
				SkillStep = SkillState.first;
				break;
		}
	}

	/// <summary>
	/// キャラ専用アイテムを使用しているキャラがいるかしらべる。
	/// </summary>
	/// <returns></returns>
	bool CheckUseItemNum()
	{
		bool result = false;

		// Scans all five slots without stopping early; one match is enough for true.
		for (int i = 0; i < member_Array.Length; i++)
		{
			if (CheckTargetCharaCondition(conditionType.SpeciesDamageUp7, member_Array[i]))
			{
				result = true;
			}
		}

		return result;
	}

	#region スキル処理

	private enum SkillState
	{
		first,
		second,
		third,

		fourth,
	}

	#endregion
}
