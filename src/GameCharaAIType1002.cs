/*
 * Sets attackNum to 1, or to 2 when CheckRandom(50) returns true. Uses Skill_1 on turns whose
 * number modulo 3 is 1, provided GetAttackNum(Skill_1, 1) returns 0. Otherwise it attacks
 * normally, with only InitTargetWeight before target selection.
 */
using System.Collections.Generic;
using static Common.GlobalWork;
using static Game.Utility;

public class GameCharaAIType1002 : GameCharaAIBase
{
    public GameCharaAIType1002(GameCharaBase charaObj) : base(charaObj) { }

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
        // Example: turns 1, 4 and 7 pass the modulo test, while turns 2, 3 and 5 fail it. When the
        // test fails, GetAttackNum is not called.
        if (GetTurnNow() % 3 == 1 &&
            GetAttackNum(AttackId.Skill_1, 1) == 0)
        {
            attackId = AttackId.Skill_1;

            InitTargetWeight();
        }
        else
        {
            attackId = AttackId.Normal;

            InitTargetWeight();
        }

        targetCharaIdList = GetAttackTargetCharaId(attackId);
        AddTurnHistory(attackId);
    }

    public override void AttackActionRunaway(ref AttackId attackId, ref List<PartyCharaID> targetCharaIdList)
    {
        base.AttackActionRunaway(ref attackId, ref targetCharaIdList);
    }
}
