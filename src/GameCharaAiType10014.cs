/*
 * Attack AI for one character type starting from SkillProb 30. When CheckSpMax passes,
 * AttackAction stores GetHpProb's result in SkillProb before CheckRandom chooses between Skill_1
 * and Normal. Target weights are reset and set by species, targets are looked up for the chosen
 * attack, and the attack is recorded.
 */
using System.Collections.Generic;
using static Common.GlobalWork;
using static Game.Utility;

/// <summary>
/// AIデータ
/// </summary>
public class GameCharaAIType10014 : GameCharaAIBase
{
    #region Public Variables
    /// <summary>
    /// AttackStart sets 30; GetHpProb may overwrite it in AttackAction.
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
    public GameCharaAIType10014(GameCharaBase charaObj)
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
            // Assigned back to the field, so another AttackAction before AttackStart hands
            // GetHpProb the adjusted value instead of 30.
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
        // Applied whether the attack is Skill_1 or Normal, after the reset and before the lookup.
        SpeciesTargetSet(CheckSpeciesType());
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
