/*
 * Sets attackNum to 2 when CheckRandom(75) returns true and to 1 otherwise. Uses Skill_1 when
 * CheckRandom(50) succeeds and GetAttackNum(Skill_1, 2) returns 0.
 */
using System.Collections.Generic;
using static Common.GlobalWork;
using static Game.Utility;

public class GameCharaAIType107 : GameCharaAIBase
{
    public GameCharaAIType107(GameCharaBase charaObj) : base(charaObj) { }

    public override void AttackStart(ref int attackNum)
    {
        attackNum = 1;

        if (CheckRandom(75))
        {
            attackNum = 2;
        }
    }

    public override void AttackAction(ref AttackId attackId, ref List<PartyCharaID> targetCharaIdList)
    {
        // The random check comes first, so GetAttackNum is consulted only when it succeeds. Either
        // branch only resets weights.
        if (CheckRandom(50) &&
            GetAttackNum(AttackId.Skill_1, 2) == 0)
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
