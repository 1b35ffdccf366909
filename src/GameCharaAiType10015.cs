/*
 * Attack AI for one character type starting from SkillProb 45. When CheckSpMax passes, GetHpProb
 * adjusts SkillProb in place and CheckRandom then decides between Skill_1 and Normal. Target
 * weights are reset, set by species, scaled by the HP-based factors, used to pick targets for that
 * attack, and the attack is recorded.
 */
using System.Collections.Generic;
using static Common.GlobalWork;
using static Game.Utility;

/// <summary>
/// AIデータ
/// </summary>
public class GameCharaAIType10015 : GameCharaAIBase
{
    #region Public Variables
    /// <summary>
    /// Reset to 45 by AttackStart; replaced by GetHpProb's result in AttackAction.
    /// </summary>
    public int SkillProb;
    #endregion

    #region Private Type
    #endregion

    #region Private Variables
    #endregion

    #region Static Public Method
    #endregion

    #region Public Method
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public GameCharaAIType10015(GameCharaBase charaObj)
        :base(charaObj)
    {
        return;
    }
    #endregion

    #region Private Method
    #endregion

    #region Public Method/Override
    /// <summary>
    /// 攻撃開始入力
    /// </summary>
    public override void AttackStart(ref int attackNum)
    {
        SkillProb = 45;                             // スキル補正値
        InitAttackHistory(5);                       // 攻撃履歴初期化
    }

    /// <summary>
    /// 攻撃方法入力
    /// </summary>
    public override void AttackAction(ref AttackId attackId, ref List<PartyCharaID> targetCharaIdList)
    {
        // 技
        if (CheckSpMax())
        {
            // The result persists, so the next call before AttackStart adjusts from this value,
            // not from 45.
            SkillProb = GetHpProb(SkillProb);
            if (CheckRandom(SkillProb))
            {
                attackId = AttackId.Skill_1;
            }
            else
            {
                attackId = AttackId.Normal;
            }
        }
        else
        {
            attackId = AttackId.Normal;
        }
        InitTargetWeight();                         // ターゲット初期化
        SpeciesTargetSet(CheckSpeciesType());
        // Factors rise from 0.5 to 2.0, the reverse order of the nearness and gauge factor sets;
        // this runs after the species step.
        MulTargetWeightHpLow(0.5f, 0.8f, 1.0f, 1.5f, 2.0f); // HP【割合】が少ないキャラの重みづけ
        // Sees both the species and HP weighting because it comes last.
        targetCharaIdList = GetAttackTargetCharaId(attackId);
        AddAttackHistory(attackId);                 // 攻撃履歴登録
    }

    /// <summary>
    /// 攻撃方法入力Runaway
    /// </summary>
    public override void AttackActionRunaway(ref AttackId attackId, ref List<PartyCharaID> targetCharaIdList)
    {
        // 通常攻撃
        base.AttackActionRunaway(ref attackId, ref targetCharaIdList);
    }
    #endregion

    #region Virtual Method/Public
    #endregion

    #region Virtual Method/Private
    #endregion
}
