/*
 * Picks Skill_1 or a normal attack for one character and builds its target list. AttackStart
 * recomputes m_skillProb from the party's alive count and this character's HP rate, and
 * AttackAction rolls against it only when CheckSpMax is true. Targets are weighted by attribute,
 * skill-gauge and low-HP tables and a species step before GetAttackTargetCharaId is asked for the
 * list.
 */
using System.Collections.Generic;
using static Common.GlobalWork;
using static Game.Utility;

public class GameCharaAIType10004 : GameCharaAIBase
{
    /// <summary>
    /// Floor of the skill percentage. SetskillProb adds a party bonus and an HP bonus, each from 0
    /// to 20, so it returns a value from 50 to 90.
    /// </summary>
    private const int BaseSkillProb = 50;

    // 存活人数によるスキル率
    private const int SkillProb_Party_5 = 0;
    /// <summary>
    /// The bonus rises as fewer party members are alive. A count outside 1 to 5 takes the default,
    /// which adds zero.
    /// </summary>
    private const int SkillProb_Party_4 = 5;
    private const int SkillProb_Party_3 = 10;
    private const int SkillProb_Party_2 = 15;
    private const int SkillProb_Party_1 = 20;

    // HP割合によるスキル率
    private const int SkillProb_HpRate100 = 0;
    private const int SkillProb_HpRate80 = 5;
    private const int SkillProb_HpRate60 = 10;
    private const int SkillProb_HpRate40 = 15;
    private const int SkillProb_HpRate20 = 20;

    // ターゲット重み乗算パラメータ
    private const float Target_MulTargetWeight_1 = 5.0f;
    private const float Target_MulTargetWeight_2 = 0.01f;

    // Skill_1_ゲージ蓄積率 重み
    private const float Target_SkillGaugeRate_1 = 10.0f;
    private const float Target_SkillGaugeRate_2 = 7.5f;
    private const float Target_SkillGaugeRate_3 = 5.0f;
    private const float Target_SkillGaugeRate_4 = 2.5f;
    private const float Target_SkillGaugeRate_5 = 1.0f;

    // HP割合 重み
    private const float Target_HpRate_1 = 5.0f;
    private const float Target_HpRate_2 = 4.0f;
    private const float Target_HpRate_3 = 3.0f;
    private const float Target_HpRate_4 = 2.0f;
    private const float Target_HpRate_5 = 1.0f;

    /// <summary>
    /// Holds 50 until AttackStart first runs. After that it carries the SetskillProb value for the
    /// current attack, which AttackAction reads.
    /// </summary>
    private int m_skillProb = BaseSkillProb;

    public GameCharaAIType10004(GameCharaBase charaObj) : base(charaObj) { }

    public override void AttackStart(ref int attackNum)
    {
        m_skillProb = SetskillProb();
    }

    /// <summary>
    /// Example: 3 alive at HP rate 35 gives 50 + 10 + 15 = 75. 5 alive at HP rate 90 stays at 50.
    /// </summary>
    private int SetskillProb()
    {
        int setProb = BaseSkillProb;
        int aliveNum = GetMyPartyAliveNum();
        int hpRate = GetHpRate();

        switch (aliveNum)
        {
            case 5:
                setProb += SkillProb_Party_5;
                break;
            case 4:
                setProb += SkillProb_Party_4;
                break;
            case 3:
                setProb += SkillProb_Party_3;
                break;
            case 2:
                setProb += SkillProb_Party_2;
                break;
            case 1:
                setProb += SkillProb_Party_1;
                break;
            default:
                setProb += SkillProb_Party_5;
                break;
        }

        // Bands are tested from the lowest up, so each rate takes the first band it is under.
        // Exactly 20 lands in the below-40 band, a rate above 100 adds nothing, and a negative
        // rate gets the top bonus.
        if (hpRate < 20.0f)
        {
            setProb += SkillProb_HpRate20;
        }
        else if (hpRate < 40.0f)
        {
            setProb += SkillProb_HpRate40;
        }
        else if (hpRate < 60.0f)
        {
            setProb += SkillProb_HpRate60;
        }
        else if (hpRate < 80.0f)
        {
            setProb += SkillProb_HpRate80;
        }
        else if (hpRate <= 100.0f)
        {
            setProb += SkillProb_HpRate100;
        }

        return setProb;
    }

    /// <summary>
    /// When CheckSpMax returns false, CheckRandom is never called and the attack is Normal whatever
    /// m_skillProb holds.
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

        // The same weight sequence runs for both attack kinds. It runs after attackId is fixed and
        // before GetAttackTargetCharaId is called with it.
        InitTargetWeight();
        MulTargetWeightAttribute(Target_MulTargetWeight_1, Target_MulTargetWeight_2);
        MulTargetWeightSkillGaugeRate(Target_SkillGaugeRate_1, Target_SkillGaugeRate_2, 
            Target_SkillGaugeRate_3, 
            Target_SkillGaugeRate_4, Target_SkillGaugeRate_5);
        MulTargetWeightHpLow(Target_HpRate_1, Target_HpRate_2, Target_HpRate_3, 
            Target_HpRate_4, Target_HpRate_5);

        SpeciesTargetSet(CheckSpeciesType());

        targetCharaIdList = GetAttackTargetCharaId(attackId);
        AddTurnHistory(attackId);
    }

    /// <summary>
    /// Keeps the base behaviour and passes both ref arguments through, so the base's choices reach
    /// the caller.
    /// </summary>
    public override void AttackActionRunaway(ref AttackId attackId, ref List<PartyCharaID> targetCharaIdList)
    {
        base.AttackActionRunaway(ref attackId, ref targetCharaIdList);
    }
}
