/*
 * Attack AI for one character type starting from SkillProb 60, laid out like GameCharaAIType10018.
 * When CheckSpMax passes, GetEnemyAliveProb rewrites SkillProb before CheckRandom chooses Skill_1
 * or Normal. Weights are reset, set by species and scaled by HP factors before targets are taken
 * and the attack is logged.
 */
using System.Collections.Generic;
using static Common.GlobalWork;
using static Game.Utility;

/// <summary>
/// AIデータ
/// </summary>
public class GameCharaAIType10019 : GameCharaAIBase
{
    #region Public Variables
    /// <summary>
    /// Begins each attack phase at 60 and may be rewritten by GetEnemyAliveProb.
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
    public GameCharaAIType10019(GameCharaBase charaObj)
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
        SkillProb = 60;                             // スキル補正値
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
            // The stored value is the input to the next GetEnemyAliveProb call until AttackStart
            // puts 60 back.
            SkillProb = GetEnemyAliveProb(SkillProb);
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
        // Scales the weights the species step left, with factors from 0.5 up to 2.0.
        MulTargetWeightHpLow(0.5f, 0.8f, 1.0f, 1.5f, 2.0f); // HP【割合】が少ないキャラの重みづけ
        // Must follow both weighting steps and the attack choice.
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
