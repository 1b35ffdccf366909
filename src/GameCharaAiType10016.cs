/*
 * Attack AI for one character type starting from SkillProb 60, otherwise built like
 * GameCharaAIType10015. GetHpProb rewrites SkillProb when CheckSpMax passes, CheckRandom then
 * picks Skill_1 or Normal, and targets come from reset, species-set and HP-scaled weights before
 * the attack is recorded.
 */
using System.Collections.Generic;
using static Common.GlobalWork;
using static Game.Utility;

/// <summary>
/// AIデータ
/// </summary>
public class GameCharaAIType10016 : GameCharaAIBase
{
    #region Public Variables
    /// <summary>
    /// AttackStart puts 60 here; GetHpProb may replace it each AttackAction.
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
    public GameCharaAIType10016(GameCharaBase charaObj)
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
            // Stored back, so repeated AttackAction calls before AttackStart chain from the last
            // adjusted value rather than 60.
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
        // Runs after SpeciesTargetSet, so it scales the weights the species step produced; the
        // factors go from 0.5 up to 2.0.
        MulTargetWeightHpLow(0.5f, 0.8f, 1.0f, 1.5f, 2.0f); // HP【割合】が少ないキャラの重みづけ
        // Takes attackId, so the choice above must be final.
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
