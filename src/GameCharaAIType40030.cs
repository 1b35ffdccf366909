/*
 * Runs a three-turn cycle for a two-action enemy, with the pattern step and turn counter stored in
 * saved common ints 0 and 1 so a new instance resumes them. AttackStart advances the turn and
 * clears the per-turn damage tallies, then AttackAction switches on the turn number. Turn 1 ends
 * with the step's skill, and turn 2 ends with skill_Array[6]. Turn 2 opens with a skill that
 * GetTurn2Skill picks from tallies CheckEffectDamaged reads off the newest turn-history record.
 * Turn 3 ends with skill_Array[7] and advances the step.
 */
using System.Collections.Generic;
using static Game.Utility;
using static Common.GlobalWork;

public class GameCharaAIType40030 : GameCharaAIBase
{
	const int CHANEGE_TURN = 3;
	int attackCount;
	int m_attackNum;
	int turnCnt;
	const int TURN_PAST_INDEX = 1;
	const int STEP_INDEX = 0;
	const int ATK_NUM = 2;

	/// <summary>
	/// Indexed by SkillState's numeric value. Second is 0 and maps to Skill_2, and first is 7 and
	/// maps to Skill_1, so both orders must change together.
	/// </summary>
	AttackId[] skill_Array;

	//パターン用
	enum SkillState
	{//これじゃ無いとKOELI_Param_DATA持ってかれてしまう
     //配置にも気を付けよう(SkillArrayに関わるから)
		second,
		third,
		fourth,
		fifth,
		sixth,
		seventh,
		eighth,
		first
	}

	/// <summary>
	/// Tallies of damage entries with attribute 0 (fireDamaged) and attribute 1 (iceDamaged). Each
	/// only-flag is set when every entry in the record had that attribute.
	/// </summary>
	int fireDamaged;
	bool onlyFireDamaged;
	int iceDamaged;
	bool onlyIceDamaged;
	SkillState SkillStep;

	public GameCharaAIType40030(GameCharaBase charaObj)
		:
		base( charaObj )
	{	
		// Because of the enum order, a saved 0 restores the step second, not first.
		SkillStep = (SkillState)GetSaveCommonIntValue(STEP_INDEX);
		turnCnt = GetSaveCommonIntValue(TURN_PAST_INDEX);
		InitSkillArray();
		attackCount= 0;
		m_attackNum = 2;
		//ダメージ種類系
		iceDamaged = 0;
		fireDamaged = 0;
		onlyFireDamaged = false;
		onlyIceDamaged = false;
	}

	/// <summary>
	/// 新しいターン開始
	/// </summary>
	public override void NewTurnStart()
	{
		//1ターンに行動する敵の数
		StartTurnHistory(5);
	}
	
	/// <summary>
	/// 攻撃開始
	/// </summary>
	public override void AttackStart( ref int attackNum )
	{
		this.attackCount = 0;	
		attackNum = this.m_attackNum;
		// After each reset the counter runs 1, 2, 3. Turn 3 zeroes it, and any other value leaves
		// both actions Normal.
		turnCnt++;
		//ダメージ種類系
		iceDamaged = 0;
		fireDamaged = 0;
		onlyFireDamaged = false;
		onlyIceDamaged = false;
		SetSaveCommonIntValue(TURN_PAST_INDEX,turnCnt);
	}

	/// <summary>
	/// 攻撃アクションの選択
	/// </summary>
	public override void AttackAction( ref AttackId attackId, ref List<Common.GlobalWork.PartyCharaID> targetCharaIdList )
	{
		this.attackCount++;
		 
		InitTargetWeight();
		MulTargetWeightHpLow(1f, 1f, 1f, 2f, 2f);
		attackId = AttackId.Normal;

		switch (turnCnt)
		{
			case 1:
				if (this.attackCount >= m_attackNum)
				{
					attackId = skill_Array[(int)SkillStep];
				}
				break;
			case 2:
				if (this.attackCount >= m_attackNum)
				{
					attackId = skill_Array[6];
				}
				else
				{
					// Reached only by turn 2's first action, so the tallies cleared in AttackStart
					// are filled once per turn.
					CheckEffectDamaged();	// とりあえず毎アタック確認で実装
					attackId = GetTurn2Skill();
				}
				break;
			case 3:
				if (this.attackCount >= m_attackNum)
				{
					attackId = skill_Array[7];
					// Zeroing turnCnt makes the next AttackStart begin the cycle at turn 1. The
					// new step and counter are then saved.
					ChangeStep();	
					SetSaveCommonIntValue(STEP_INDEX, (int)SkillStep);
					SetSaveCommonIntValue(TURN_PAST_INDEX, turnCnt);
				}
				break;
			default:
				break;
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

	void InitSkillArray()
	{
		this.skill_Array = new AttackId[8];
		this.skill_Array[0] = AttackId.Skill_2;//暴風雨を起こす
		this.skill_Array[1] = AttackId.Skill_3;//干魃を起こす
		this.skill_Array[2] = AttackId.Skill_4;//絶対王者
		this.skill_Array[3] = AttackId.Skill_5;//鉄拳
		this.skill_Array[4] = AttackId.Skill_6;//メス・ディナイアル
		this.skill_Array[5] = AttackId.Skill_7;//アカンシロ
		this.skill_Array[6] = AttackId.Skill_8;
		this.skill_Array[7] = AttackId.Skill_1;
	}

	void ChangeStep()
	{
		// Steps run second, third, fourth, then alternate between third and fourth. First and
		// every other value land on first, which stays there.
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

	// 第2ターンで使うスキル条件分岐
	AttackId GetTurn2Skill()
	{
		// Example: at step fourth, a record of two attribute-1 entries and nothing else sets
		// onlyIceDamaged with iceDamaged 2, so skill_Array[3] is used. A single such entry, or any
		// mixed record, falls through to skill_Array[5].
		switch (SkillStep)
		{
			case SkillState.second: // 第2ターンで氷ダメージを食らったとき
				if (onlyIceDamaged)
				{
					if (iceDamaged >= 1)
					{
						return skill_Array[3];
					}
				}
				break;
			case SkillState.third:  // 第3ターンで炎ダメージを食らったとき
				if (onlyFireDamaged)
				{
					if (fireDamaged >= 1)
					{
						return skill_Array[4];
					}
				}
				break;
			case SkillState.fourth:  // 第4ターンで氷ダメージ２回食らっているとき
				if (onlyIceDamaged)
				{
					if (iceDamaged >= 2)
					{
						return skill_Array[3];
					}
				}
				break;
		}
		return skill_Array[5];
	}

	void CheckEffectDamaged()
	{
		List<TurnHistory> aiHistoryCont = GetGameCharaAITurnHistory();
		// Only the newest turn-history record is examined.
		int historyNum = aiHistoryCont.Count - 1 ;
		if(aiHistoryCont != null)
		{
			for(int damageNum = 0;damageNum < aiHistoryCont[historyNum].damageHistory.Count;damageNum++)
			{
				if(aiHistoryCont[historyNum].damageHistory[damageNum].attribute == 0)
				{
					fireDamaged++;
				}
				if(aiHistoryCont[historyNum].damageHistory[damageNum].attribute == 1)
				{
					iceDamaged++;
				}
			}
			// A tally can reach the record's count only when every entry had that attribute: three
			// entries all attribute 1 set onlyIceDamaged. An empty record sets neither flag
			// because of the greater-than-zero test.
			if(fireDamaged >= aiHistoryCont[historyNum].damageHistory.Count && fireDamaged > 0)
			{
				onlyFireDamaged = true;
			}
			if(iceDamaged >= aiHistoryCont[historyNum].damageHistory.Count && iceDamaged > 0)
			{
				onlyIceDamaged = true;
			}
		}
	}
}
