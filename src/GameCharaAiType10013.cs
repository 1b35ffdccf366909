/*
 * Attack AI for one character type starting from SkillProb 60. When CheckSpMax passes,
 * GetSkillProb adjusts SkillProb in place before CheckRandom picks Skill_1 or Normal. Target
 * weights are reset, multiplied by the skill-gauge factors, and then used to fetch targets for the
 * chosen attack, which is recorded.
 */
using System.Collections.Generic;
using static Common.GlobalWork;
using static Game.Utility;

/// <summary>
/// AIデータ
/// </summary>
public class GameCharaAIType10013 : GameCharaAIBase
{
    #region Public Variables
    /// <summary>
    /// Starts each attack phase at 60; GetSkillProb may change it during AttackAction.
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
    public GameCharaAIType10013(GameCharaBase charaObj)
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
            // Kept in the field, so repeated calls before AttackStart chain the adjustment from
            // the previous result.
            SkillProb = GetSkillProb(SkillProb);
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
        // The five factors run 10, 2, 1.5, 1, 1, the same set as the nearness weighting of
        // GameCharaAIType10006.
        MulTargetWeightSkillGaugeRate(10f, 2f, 1.5f, 1f, 1f); // SKゲージ【割合】が多いキャラの重みづけ
        // Sees the gauge weighting because it comes after it.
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
