/*
 * Always sets two attacks per turn and chooses Skill_1 or Normal. Both branches apply the same HP
 * weight table.
 */
using System.Collections.Generic;
using static Common.GlobalWork;
using static Game.Utility;

public class GameCharaAIType101 : GameCharaAIBase
{
    public GameCharaAIType101(GameCharaBase charaObj) : base(charaObj) { }

    public override void AttackStart(ref int attackNum)
    {
        attackNum = 2;
    }

    /// <summary>
    /// CheckRandom(30) is evaluated first, so it runs every action. GetAttackNum(Skill_1, 1) is
    /// consulted only when CheckRandom(30) returns true, and both must hold for Skill_1.
    /// </summary>
    public override void AttackAction(ref AttackId attackId, ref List<PartyCharaID> targetCharaIdList)
    {
        // Skill_1 状況チェック
        if (CheckRandom(30) &&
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
