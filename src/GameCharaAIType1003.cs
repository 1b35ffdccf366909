/*
 * Attacks three times, or four when the HP rate is 50 or less. One Unity random roll per action
 * chooses among Normal and three skills. Target weights are then set by HP, attribute and
 * recovery-type calls in a fixed order.
 */
using System.Collections.Generic;
using static Common.GlobalWork;
using static Game.Utility;
using UnityEngine;

public class GameCharaAIType1003 : GameCharaAIBase
{
    public GameCharaAIType1003(GameCharaBase charaObj) : base(charaObj) { }

    public override void AttackStart(ref int attackNum)
    {
        attackNum = 3;

        if (GetHpRate() <= 50)
        {
            attackNum = 4;
        }
    }

    public override void AttackAction(ref AttackId attackId, ref List<PartyCharaID> targetCharaIdList)
    {
        // 攻撃種別をランダムチェック
        int rand = Random.Range(0, 100);

        if (rand >= 50)
        {
            // Skill_1 状況チェック
            if (GetAttackNum(AttackId.Skill_1, 1) == 0)
            {
                attackId = AttackId.Skill_1;
            }
            else
            {
                attackId = AttackId.Normal;
            }
        }
        else if (rand >= 40)
        {
            attackId = AttackId.Skill_2;
        }
        else if (rand >= 20)
        {
            attackId = AttackId.Skill_3;
        }
        else
        {
            attackId = AttackId.Normal;
        }

        InitTargetWeight();
        MulTargetWeightHpLow(1.0f, 0.8f, 0.6f, 0.4f, 0.2f);
        MulTargetWeightAttribute(1.5f, 1.0f);
        MulTargetWeightRecoveryType(1.5f);


        targetCharaIdList = GetAttackTargetCharaId(attackId);
        AddTurnHistory(attackId);
    }

    public override void AttackActionRunaway(ref AttackId attackId, ref List<PartyCharaID> targetCharaIdList)
    {
        base.AttackActionRunaway(ref attackId, ref targetCharaIdList);
    }
}
