/*
 * Plays a single plain attack with freshly reset target weights, and on each AttackStart asks for
 * AI number 40018 to take over.
 */
using static Common.GlobalWork;
using static Game.Utility;
using System.Collections.Generic;

public class GameCharaAIType999 : GameCharaAIBase
{

    public GameCharaAIType999(GameCharaBase charaObj)
        : base(charaObj)
    {

    }

    //攻撃開始
    public override void AttackStart(ref int attackNum)
    {
        attackNum = 1;
        // This class keeps no state, so the switch is requested again on every call.
        ChangeAiNo(40018);
    }

    //攻撃動作
    public override void AttackAction(ref AttackId attackId, ref List<PartyCharaID> targetCharaIdList)
    {
        attackId = AttackId.Normal;
        InitTargetWeight();
        targetCharaIdList = GetAttackTargetCharaId(attackId);
        AddTurnHistory(attackId);
    }

    //逃走動作
    public override void AttackActionRunaway(ref AttackId attackId, ref List<PartyCharaID> targetCharaIdList)
    {
        base.AttackActionRunaway(ref attackId, ref targetCharaIdList);
    }
}
