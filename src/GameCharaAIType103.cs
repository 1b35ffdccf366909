/*
 * Sets attackNum to 1, or to 2 when CheckRandom(50) returns true. Uses Skill_1 on turns whose
 * number modulo 3 is 1 when GetAttackNum(Skill_1, 1) returns 0. Both branches apply the same HP
 * weight table before targets are chosen.
 */
using System.Collections.Generic;
using static Common.GlobalWork;
using static Game.Utility;

public class GameCharaAIType103 : GameCharaAIBase
{
    public GameCharaAIType103(GameCharaBase charaObj) : base(charaObj) { }

    public override void AttackStart(ref int attackNum)
    {
        attackNum = 1;

        if (CheckRandom(50))
        {
            attackNum = 2;
        }
    }

    public override void AttackAction(ref AttackId attackId, ref List<PartyCharaID> targetCharaIdList)
    {
        // The modulo test is evaluated first, so GetAttackNum is only asked on turns 1, 4, 7 and
        // so on.
        if (GetTurnNow() % 3 == 1 &&
            GetAttackNum(AttackId.Skill_1, 1) == 0)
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

        targetCharaIdList = GetAttackTargetCharaId(attackId);
        AddTurnHistory(attackId);
    }

    public override void AttackActionRunaway(ref AttackId attackId, ref List<PartyCharaID> targetCharaIdList)
    {
        base.AttackActionRunaway(ref attackId, ref targetCharaIdList);
    }
}
