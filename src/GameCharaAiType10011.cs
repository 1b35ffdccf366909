/*
 * Attack AI for one character type starting from SkillProb 30. When CheckSpMax passes,
 * AttackAction runs SkillProb through GetSkillProb and stores the result before CheckRandom
 * decides between Skill_1 and Normal. It then resets target weights, applies CheckSpeciesType
 * through SpeciesTargetSet, gets targets for the attack and records it.
 */
using System.Collections.Generic;
using static Common.GlobalWork;
using static Game.Utility;

/// <summary>
/// AIデータ
/// </summary>
public class GameCharaAIType10011 : GameCharaAIBase
{
    #region Public Variables
    /// <summary>
    /// AttackStart resets it to 30; AttackAction may replace it with the GetSkillProb result.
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
    public GameCharaAIType10011(GameCharaBase charaObj)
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
            // Written back into the field, so a second AttackAction before the next AttackStart
            // passes the adjusted value, not 30, into GetSkillProb.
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
        // Runs on every call, whichever attack was chosen, between the weight reset and the target
        // lookup.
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
