/*
 * Attack AI for one character type starting from SkillProb 30. When CheckSpMax passes,
 * AttackAction adds 15 to SkillProb if IsSkillUseMember is true, then CheckRandom chooses Skill_1
 * or Normal. Target weights are reset and given the fixed species value 99 before targets are
 * fetched and the attack is recorded.
 */
using System.Collections.Generic;
using static Common.GlobalWork;
using static Game.Utility;

/// <summary>
/// AIデータ
/// </summary>
public class GameCharaAIType10024 : GameCharaAIBase
{
    #region Public Variables
    /// <summary>
    /// AttackStart sets 30; AttackAction may raise it by 15 at a time.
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
    public GameCharaAIType10024(GameCharaBase charaObj)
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
            if (IsSkillUseMember())
            {
                // The raised value stays in the field, so each call that passes CheckSpMax with
                // such a member adds 15 again, e.g. 30, 45, 60, until AttackStart resets it to 30.
                SkillProb = SkillProb + 15;         // 技を使用する仲間がいる場合
            }

            // Sees the raised value when IsSkillUseMember was true.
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
        // A fixed 99 instead of the CheckSpeciesType() result used by other types.
        SpeciesTargetSet(99);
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
