/*
 * Always attacks once per turn. Uses Skill_1 whenever the turn number modulo 4 equals 1 and Normal
 * otherwise, applying one HP weight table in both cases.
 */
using System.Collections.Generic;
using static Common.GlobalWork;
using static Game.Utility;

public class GameCharaAIType102 : GameCharaAIBase
{
    public GameCharaAIType102(GameCharaBase charaObj) : base(charaObj) { }

    public override void AttackStart(ref int attackNum)
    {
        attackNum = 1;
    }

    public override void AttackAction(ref AttackId attackId, ref List<PartyCharaID> targetCharaIdList)
    {
        // There is no GetAttackNum check, so turns 1, 5 and 9 always yield Skill_1, and turns 2 to
        // 4 yield Normal.
        if (GetTurnNow() % 4 == 1)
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
