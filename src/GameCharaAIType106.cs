/*
 * Always sets two attacks per turn. Chooses Skill_1 when CheckRandom(70) returns true and Normal
 * otherwise, calling only InitTargetWeight before target selection.
 */
using System.Collections.Generic;
using static Common.GlobalWork;
using static Game.Utility;

public class GameCharaAIType106 : GameCharaAIBase
{
    public GameCharaAIType106(GameCharaBase charaObj) : base(charaObj) { }

    public override void AttackStart(ref int attackNum)
    {
        attackNum = 2;
    }

    public override void AttackAction(ref AttackId attackId, ref List<PartyCharaID> targetCharaIdList)
    {
        if (CheckRandom(70))
        {
            attackId = AttackId.Skill_1;

            InitTargetWeight();
        }
        else
        {
            attackId = AttackId.Normal;

            InitTargetWeight();
        }

        // Targets are requested for whichever attackId was chosen, and then that attackId is
        // passed to AddTurnHistory.
        targetCharaIdList = GetAttackTargetCharaId(attackId);
        AddTurnHistory(attackId);
    }

    public override void AttackActionRunaway(ref AttackId attackId, ref List<PartyCharaID> targetCharaIdList)
    {
        base.AttackActionRunaway(ref attackId, ref targetCharaIdList);
    }
}
