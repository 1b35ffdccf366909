/*
 * Picks one enemy's attacks: two per turn, plain attacks leaning toward low-HP party members, and
 * possibly Skill_5 when no rotation skill fires. After turnCnt reaches 4, each turn's second
 * attack runs Skill_1, then Skill_2 and Skill_3 on the next turns, and ChangeStep zeroes the count
 * after each one. A party member with SpeciesDamageUp7 limits the turn to one attack, which
 * becomes Skill_4 and returns the rotation to its start. Step and count are stored in common save
 * slots 0 and 1, so they persist beyond this instance.
 */
using static Common.GlobalWork;
using static Game.Utility;
using System.Collections.Generic;

public class GameCharaAIType40113 : GameCharaAIBase
{
    //初期化
    public GameCharaAIType40113(GameCharaBase charaObj)
        : base(charaObj)
    {
        // Restored step indexes skill_Array in AttackAction, so a value other than first, second
        // or third picks a skill outside the rotation until ChangeStep resets it.
        SkillStep = (SkillState)GetSaveCommonIntValue(STEP_INDEX);
        turnCnt = GetSaveCommonIntValue(TURN_PAST_INDEX);
        InitArrays();
        attackCount = 0;
        m_attackNum = ATTACK_NUM;
    }

    //攻撃開始
    public override void AttackStart(ref int attackNum)
    {
        attackCount = 0;
        turnCnt++;
        attackNum = m_attackNum;
        if (CheckUseItemNum() == true)
        {
            // m_attackNum remains 2; a single AttackAction therefore leaves attackCount at 1 and
            // skips the rotation branch.
            attackNum = 1;
        }
        SetSaveCommonIntValue(TURN_PAST_INDEX, turnCnt);
    }
    //攻撃動作
    public override void AttackAction(ref AttackId attackId, ref List<PartyCharaID> targetCharaIdList)
    {
        attackCount++;
        InitTargetWeight();

        attackId = AttackId.Normal;

        //HP低いキャラK増
        MulTargetWeightHpLow(2.0f, 2.0f, 1.0f, 1.0f, 1.0f);

        bool skillUsed = false;

        //魔法発動（4T目、または行動順通り）
        if (attackCount >= m_attackNum)
        {
            // Example: from step first with turnCnt 0, turns 1 to 3 end with normal or Skill_5
            // attacks. On turn 4 the second attack is Skill_1 and the step moves to second, so the
            // next turn ends with Skill_2 even though turnCnt is only 1.
            if ((turnCnt >= CHANEGE_TURN) ||
                (SkillStep != SkillState.first))//一度特殊技出したら、turnCnt目以外は連続で特殊技を使う
            {
                attackId = skill_Array[(int)SkillStep];
                ChangeStep();
                SetSaveCommonIntValue(STEP_INDEX, (int)SkillStep);
                SetSaveCommonIntValue(TURN_PAST_INDEX, turnCnt);
                skillUsed = true;
            }
        }

        // Not reached on a rotation attack, so the random Skill_5 only replaces normal attacks.
        if (!skillUsed && CheckRandom(25))
        {
            attackId = skill_Array[4];//25%の確率でSkill_5
        }

        if (CheckUseItemNum() == true)
        {
            attackId = skill_Array[3];
            // Third plus ChangeStep yields first and turnCnt 0, so the rotation restarts after
            // Skill_4.
            SkillStep = SkillState.third;
            ChangeStep();
            SetSaveCommonIntValue(STEP_INDEX, (int)SkillStep);
            SetSaveCommonIntValue(TURN_PAST_INDEX, turnCnt);
        }

        targetCharaIdList = GetAttackTargetCharaId(attackId);
        AddTurnHistory(attackId);
    }
    //逃走動作
    public override void AttackActionRunaway(ref AttackId attackId, ref List<PartyCharaID> targetCharaIdList)
    {
        base.AttackActionRunaway(ref attackId, ref targetCharaIdList);
    }


    private void InitArrays()
    {
        skill_Array = new AttackId[8];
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

    private void ChangeStep()
    {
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
            default:
                SkillStep = SkillState.first;
                break;
        }
    }

    private bool CheckUseItemNum()
    {
        bool noGoodNum = false;

        for (int i = 0; i < 5; i++)
        {
            if (CheckTargetCharaCondition(conditionType.SpeciesDamageUp7, member_Array[i]))
            {
                noGoodNum = true;
            }
        }

        return noGoodNum;
    }

    /// <summary>
    /// Turn count that lets the step-first case start the rotation.
    /// </summary>
    private const int CHANEGE_TURN = 4;

    private const int TURN_PAST_INDEX = 1;
    private const int STEP_INDEX = 0;

    private enum SkillState
    {
        first,
        second,
        third,
        fourth,
    }

    private const int ATTACK_NUM = 2;

    private AttackId[] skill_Array = null;

    private SkillState SkillStep;

    private int attackCount;
    private int m_attackNum;

    private int turnCnt;

    private PartyCharaID[] member_Array = null;


}
