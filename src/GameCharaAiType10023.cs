/*
 * Attack AI for one character type whose AttackStart sets SkillProb to 30. AttackAction chooses
 * Skill_1 only when CheckSpMax and CheckRandom both pass, with no adjustment of SkillProb, then
 * resets target weights, calls SpeciesTargetSet with a fixed value, fetches targets for the attack
 * and records it.
 */
using System.Collections.Generic;
using static Common.GlobalWork;
using static Game.Utility;

/// <summary>
/// AIデータ
/// </summary>
public class GameCharaAIType10023 : GameCharaAIBase
{
    #region Public Variables
    /// <summary>
    /// Only AttackStart writes it here, so every AttackAction passes 30 to CheckRandom unless
    /// outside code changes the field.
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
    public GameCharaAIType10023(GameCharaBase charaObj)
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
        SkillProb = 30;                             // スキル補正値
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
            // Skipped when CheckSpMax fails, which leaves the attack Normal.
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
        // Passes a fixed 99 where the sibling types pass the result of CheckSpeciesType().
        SpeciesTargetSet(99);
        // Follows the reset and the species step, and needs attackId already chosen.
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
