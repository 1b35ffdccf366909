/*
 * Attacks normally unless CheckSpMax is true and a roll against the constant 30 in m_skillProb
 * succeeds, which gives Skill_1. AttackStart reloads that base each attack. AttackAction weights
 * targets by attribute, near position and HP, applies the species step, requests targets for
 * attackId and records attackId in the history last.
 */
using System.Collections.Generic;
using static Common.GlobalWork;
using static Game.Utility;

public class GameCharaAIType10105 : GameCharaAIBase
{
    private const int BaseSkillProb = 30;

    // ターゲット重み乗算パラメータ
    private const float Target_MulTargetWeight_1 = 0.5f;
    /// <summary>
    /// Second MulTargetWeightAttribute argument, used together with the 0.5 above.
    /// </summary>
    private const float Target_MulTargetWeight_2 = 5.0f;

    // 列重み
    private const float Target_NearPos_1 = 5.0f;
    /// <summary>
    /// Near-position weights, passed in order to MulTargetWeightNearPos and falling from 5 to 1.
    /// </summary>
    private const float Target_NearPos_2 = 4.0f;
    private const float Target_NearPos_3 = 3.0f;
    private const float Target_NearPos_4 = 2.0f;
    private const float Target_NearPos_5 = 1.0f;

    // HP割合 重み
    private const float Target_HpRate_1 = 10.0f;
    /// <summary>
    /// HP weights, passed in order to MulTargetWeightHpLow and falling from 10 to 1.
    /// </summary>
    private const float Target_HpRate_2 = 7.5f;
    private const float Target_HpRate_3 = 5.0f;
    private const float Target_HpRate_4 = 2.5f;
    private const float Target_HpRate_5 = 1.0f;

    private int m_skillProb = BaseSkillProb;

    public GameCharaAIType10105(GameCharaBase charaObj) : base(charaObj) { }

    public override void AttackStart(ref int attackNum)
    {
        // The field is written only here, so each roll uses the base of 30.
        m_skillProb = BaseSkillProb;
    }

    /// <summary>
    /// The roll is made only on the CheckSpMax path, and all other cases give Normal.
    /// </summary>
    public override void AttackAction(ref AttackId attackId, ref List<PartyCharaID> targetCharaIdList)
    {
        // Skill_1 状況チェック
        if (CheckSpMax())
        {
            if (CheckRandom(m_skillProb))
            {
                attackId = AttackId.Skill_1;
            }
            else
            {
                attackId = AttackId.Normal;  // 通常攻撃
            }
        }
        else
        {
            attackId = AttackId.Normal;  // 通常攻撃
        }

        InitTargetWeight();
        MulTargetWeightAttribute(Target_MulTargetWeight_1, Target_MulTargetWeight_2);
        MulTargetWeightNearPos(Target_NearPos_1, Target_NearPos_2, Target_NearPos_3, 
            Target_NearPos_4, Target_NearPos_5);
        MulTargetWeightHpLow(Target_HpRate_1, Target_HpRate_2, Target_HpRate_3, 
            Target_HpRate_4, Target_HpRate_5);

        SpeciesTargetSet(CheckSpeciesType());

        targetCharaIdList = GetAttackTargetCharaId(attackId);
        AddTurnHistory(attackId);
    }

    public override void AttackActionRunaway(ref AttackId attackId, ref List<PartyCharaID> targetCharaIdList)
    {
        base.AttackActionRunaway(ref attackId, ref targetCharaIdList);
    }
}
