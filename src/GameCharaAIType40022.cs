/*
 * Picks each attack of an enemy that acts twice a turn. On the last attack of every fourth counted
 * turn it uses the current skill of a step sequence. One turn earlier it uses Skill_4, and
 * otherwise Skill_8 by chance. A party condition check can then override the pick with Skill_5,
 * Skill_6 or Skill_7 by attack order. The step and the turn count sit in two common save slots, so
 * they survive a rebuilt AI object, and AttackStart must precede each turn's AttackAction calls.
 */
using System.Collections.Generic;
using Common;
using PartyCharaID = Common.GlobalWork.PartyCharaID;
using static Game.Utility;

/// <summary>
/// AI 40022
/// </summary>
public class GameCharaAIType40022 : GameCharaAIBase
{

////////////////////////////////////////////////////////////////////////////////
// private

    private const int CHANEGE_TURN = 4;
    private const int TURN_PAST_INDEX = 1;
    private const int STEP_INDEX = 0;
    /// <summary>
    /// Attacks per turn, reported by AttackStart. Only the attack whose count reaches this value
    /// can take the limit-break or Skill_4 branches.
    /// </summary>
    private const int ATTACK_NUM = 2;
    private AttackId[] skill_Array;
    /// <summary>
    /// Position in the limit-break sequence; its value indexes skill_Array.
    /// </summary>
    private SkillState SkillStep;
    private int attackCount;
    private int m_attackNum;
    private int turnCnt;
    PartyCharaID[] member_Array;

    enum SkillState
    {
        first = 0,
        second,
        third,
        fourth,
        fifth,
        sixth,
        seventh,
        eighth,
    }

////////////////////////////////////////////////////////////////////////////////
// protected

////////////////////////////////////////////////////////////////////////////////
// public
    public GameCharaAIType40022(GameCharaBase charaObj) : base(charaObj)
	{
        SkillStep = (SkillState)GetSaveCommonIntValue(STEP_INDEX);
        turnCnt = GetSaveCommonIntValue(TURN_PAST_INDEX);

        InitArrays();

        attackCount = 0;
        m_attackNum = ATTACK_NUM;
	}

	// 攻撃回数を設定する(ターンの最初に呼ばれる)
	// in/out attackNum : 攻撃回数
	public override void AttackStart(ref int attackNum)
	{
        attackCount = 0;
        // Saved at once. After a limit break turnCnt is 0, so the following turns read 1, 2, 3, 4.
        turnCnt++;

        attackNum = m_attackNum;
        SetSaveCommonIntValue(TURN_PAST_INDEX, turnCnt);
	}

	// 攻撃方法と対象キャラクターを設定する
	// out attackId : 攻撃方法
	// out targetCharaIdList : 対象キャラクターリスト
	public override void AttackAction(ref AttackId attackId, ref List<PartyCharaID> targetCharaIdList)
	{
		attackCount++;
		// Weights are rebuilt on every attack before GetAttackTargetCharaId reads them below.
		InitTargetWeight();
		attackId = AttackId.Normal;
		MulTargetWeightHpLow(2f, 2f, 1f, 1f, 1f);

		// With CHANEGE_TURN 4, the second attack of the turn where turnCnt is 4 fires the step's
		// skill. The second attack where turnCnt is 3 takes the Skill_4 branch below.
		if((attackCount >= m_attackNum) && (turnCnt >= CHANEGE_TURN))     //リミットブレイク使用
        {
		    // Read before ChangeStep so this step's skill is used, not the next one's.
		    attackId = skill_Array[(int)SkillStep];

            // Both the advanced step and the zeroed turnCnt are saved immediately.
            ChangeStep();
            SetSaveCommonIntValue(STEP_INDEX, (int)SkillStep);
            SetSaveCommonIntValue(TURN_PAST_INDEX, turnCnt);
        }
        else if ((attackCount >= m_attackNum) && ((turnCnt+1) == CHANEGE_TURN))
        {
            attackId = skill_Array[(int)SkillState.fourth];
        }
        else if(CheckRandom(25))                        //25 : 確率。0～100で。
        {
			attackId = skill_Array[(int)SkillState.eighth];
        }

        // Applied last, so it can replace even a limit break whose step advance is already saved.
        // With CheckUseItemNum at 2, attacks 1 and 2 become Skill_5 and Skill_6; at 0 nothing
        // changes.
        if (attackCount <= CheckUseItemNum())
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

        // Targets are chosen for the final attackId, which is also the one recorded in the turn
        // history.
        targetCharaIdList = GetAttackTargetCharaId(attackId);
		AddTurnHistory(attackId);
	}

	// 敵が逃走する際の攻撃方法と対象キャラクターを設定する
	// out attackId : 攻撃方法
	// out targetCharaIdList : 対象キャラクターリスト
	public override void AttackActionRunaway(ref AttackId attackId, ref List<PartyCharaID> targetCharaIdList)
	{
		base.AttackActionRunaway(ref attackId, ref targetCharaIdList);
	}

    void InitArrays()
    {
        skill_Array = new AttackId[8];
        skill_Array[(int)SkillState.first] = AttackId.Skill_1;
        skill_Array[(int)SkillState.second] = AttackId.Skill_2;
        skill_Array[(int)SkillState.third] = AttackId.Skill_3;
        skill_Array[(int)SkillState.fourth] = AttackId.Skill_4;
        skill_Array[(int)SkillState.fifth] = AttackId.Skill_5;
        skill_Array[(int)SkillState.sixth] = AttackId.Skill_6;
        skill_Array[(int)SkillState.seventh] = AttackId.Skill_7;
        skill_Array[(int)SkillState.eighth] = AttackId.Skill_8;

        member_Array = new PartyCharaID[5];
        member_Array[0] = PartyCharaID.Member1;
        member_Array[1] = PartyCharaID.Member2;
        member_Array[2] = PartyCharaID.Member3;
        member_Array[3] = PartyCharaID.Member4;
        member_Array[4] = PartyCharaID.Member5;

    }

    /// <summary>
    /// Zeroes turnCnt and moves to the next step. First goes to second and then third, which
    /// repeats. Fifth goes to sixth, seventh and eighth, which repeats. Fourth repeats, and any
    /// other value restarts at first.
    /// </summary>
    void ChangeStep()
    {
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
    /// Scans the five members in order. Each one with SpeciesDamageUp6, 7 or 8 overwrites the
    /// result with its highest (1, 2 or 3), so the last such member decides. For example, Member1
    /// with Up8 and Member2 with only Up6 give 1.
    /// </summary>
    int CheckUseItemNum()
    {
        int ans = 0;

        for(int i = 0; i < 5; i++)
        {
            if(CheckTargetCharaCondition(conditionType.SpeciesDamageUp6, member_Array[i]))
            {
                ans = 1;
            }
            if(CheckTargetCharaCondition(conditionType.SpeciesDamageUp7, member_Array[i]))
            {
                ans = 2;
            }
            if(CheckTargetCharaCondition(conditionType.SpeciesDamageUp8, member_Array[i]))
            {
                ans = 3;
            }
        }
        
        return ans;
    }
}
