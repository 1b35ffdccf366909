/*
 * Always attacks once. Skill_1 requires an HP rate of 70 or less, CheckRandom(70) returning true
 * and GetAttackNum(Skill_1, 4) returning 0. The Normal branch passes a different HP weight table
 * from the Skill_1 branch.
 */
using System.Collections.Generic;
using static Common.GlobalWork;
using static Game.Utility;

public class GameCharaAIType104 : GameCharaAIBase
{
    public GameCharaAIType104(GameCharaBase charaObj) : base(charaObj) { }

    public override void AttackStart(ref int attackNum)
    {
        attackNum = 1;
    }

    public override void AttackAction(ref AttackId attackId, ref List<PartyCharaID> targetCharaIdList)
    {
        // Short-circuit order: above an HP rate of 70, neither CheckRandom nor GetAttackNum is
        // called.
        if (GetHpRate() <= 70
        && CheckRandom(70)
        && GetAttackNum(AttackId.Skill_1, 4) == 0)
        {
            attackId = AttackId.Skill_1;

            InitTargetWeight();
            MulTargetWeightHpLow(0.2f, 0.4f, 0.6f, 0.8f, 1.0f);
        }
        else
        {
            attackId = AttackId.Normal;

            InitTargetWeight();
            MulTargetWeightHpLow(0.1f, 0.2f, 0.8f, 0.9f, 1.0f);
        }

        targetCharaIdList = GetAttackTargetCharaId(attackId);
        AddTurnHistory(attackId);
    }

    public override void AttackActionRunaway(ref AttackId attackId, ref List<PartyCharaID> targetCharaIdList)
    {
        base.AttackActionRunaway(ref attackId, ref targetCharaIdList);
    }
}
