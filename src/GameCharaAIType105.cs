/*
 * Attacks once, or twice when the HP rate is 50 or less, and picks Skill_1, Skill_2 or Normal from
 * up to two CheckRandom calls. Every branch resets weights and applies the same HP table, so
 * attackId is the only difference between them.
 */
using System.Collections.Generic;
using static Common.GlobalWork;
using static Game.Utility;

public class GameCharaAIType105 : GameCharaAIBase
{
    public GameCharaAIType105(GameCharaBase charaObj) : base(charaObj) { }

    public override void AttackStart(ref int attackNum)
    {
        attackNum = 1;

        if (GetHpRate() <= 50)
        {
            attackNum = 2;
        }
    }

    public override void AttackAction(ref AttackId attackId, ref List<PartyCharaID> targetCharaIdList)
    {
        // A successful first call commits to the Skill_1 path. If GetAttackNum(Skill_1, 4) is
        // nonzero, the attack becomes Normal without trying Skill_2.
        if (CheckRandom(50))
        {
            if (GetAttackNum(AttackId.Skill_1, 4) == 0)
            {
                attackId = AttackId.Skill_1;

                InitTargetWeight();
                MulTargetWeightHpLow(0.2f, 0.4f, 0.6f, 0.8f, 1.0f);
            }
            else
            {
                attackId = AttackId.Normal;

                InitTargetWeight();
                MulTargetWeightHpLow(0.2f, 0.4f, 0.6f, 0.8f, 1.0f);
            }
        }
        else if (CheckRandom(60))
        {
            // Reached only after CheckRandom(50) fails and CheckRandom(60) succeeds. Skill_2 also
            // needs GetAttackNum(Skill_2, 1) to be 0, and falls back to Normal otherwise.
            if (GetAttackNum(AttackId.Skill_2, 1) == 0)
            {
                attackId = AttackId.Skill_2;

                InitTargetWeight();
                MulTargetWeightHpLow(0.2f, 0.4f, 0.6f, 0.8f, 1.0f);
            }
            else
            {
                attackId = AttackId.Normal;

                InitTargetWeight();
                MulTargetWeightHpLow(0.2f, 0.4f, 0.6f, 0.8f, 1.0f);
            }
        }
        else
        {
            attackId = AttackId.Normal;
 
            InitTargetWeight();
            MulTargetWeightHpLow(0.2f, 0.4f, 0.6f, 0.8f, 1.0f);
        }

        targetCharaIdList = GetAttackTargetCharaId(attackId);
        AddTurnHistory(attackId);
    }

    public override void AttackActionRunaway(ref AttackId attackId, ref List<PartyCharaID> targetCharaIdList)
    {
        base.AttackActionRunaway(ref attackId, ref targetCharaIdList);
    }
}
