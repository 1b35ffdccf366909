/*
 * Attack AI for one character type. AttackStart zeroes SkillProb and resets the attack history;
 * AttackAction picks Skill_1 or Normal, reweights targets toward nearby characters, takes targets
 * for the chosen attack and logs it, and runaway turns fall to the base class.
 */
using System.Collections.Generic;
using static Common.GlobalWork;
using static Game.Utility;

/// <summary>
/// AIデータ
/// </summary>
public class GameCharaAIType10006 : GameCharaAIBase
{
    #region Public Variables
    /// <summary>
    /// Public, yet AttackStart overwrites it each time it runs.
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
    public GameCharaAIType10006(GameCharaBase charaObj)
        :base(charaObj)
    {
        // Only passes charaObj to the base; SkillProb keeps the int default of 0 until
        // AttackStart.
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
        // With 0 here, CheckRandom below receives 0 unless outside code changes the public field.
        SkillProb = 0;                              // スキル補正値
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
            // Reached only when CheckSpMax passes; a false result from either check leaves the
            // attack Normal.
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
        MulTargetWeightNearPos(10f, 2f, 1.5f, 1f, 1f); // 距離が近いキャラの重みづけ
        // Comes after the weighting and receives attackId, so the attack must be settled first.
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
