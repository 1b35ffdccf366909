/*
 * Picks each of two actions per turn: Skill_1 when CheckRandom(40) passes and its GetAttackNum
 * gate is 0, else Normal. Every action sets save slot 2 to 1 and, after targeting, stores the
 * party's alive count in slot 1.
 */
using System.Collections.Generic;
using static Common.GlobalWork;
using static Game.Utility;
public class GameCharaAIType20031 : GameCharaAIBase
{
	public GameCharaAIType20031(GameCharaBase charaObj) : base(charaObj)
	{
	}

	public override void AttackStart(ref int attackNum)
	{
		attackNum = 2;
	}

	public override void AttackAction(ref AttackId attackId, ref List<PartyCharaID> targetCharaIdList)
	{
		base.SetSaveCommonIntValue(2, 1);
		// The roll comes first, so GetAttackNum is queried only when the roll passes.
		if (this.CheckRandom(40) && this.GetAttackNum(AttackId.Skill_1, 1) == 0)
		{
			attackId = AttackId.Skill_1;
			this.InitTargetWeight();
		}
		else
		{
			attackId = AttackId.Normal;
			this.InitTargetWeight();
		}
		targetCharaIdList = this.GetAttackTargetCharaId(attackId);
		this.AddTurnHistory(attackId);
		base.SetSaveCommonIntValue(1, this.GetMyPartyAliveNum());
	}

	public override void AttackActionRunaway(ref AttackId attackId, ref List<PartyCharaID> targetCharaIdList)
	{
		base.AttackActionRunaway(ref attackId, ref targetCharaIdList);
	}
}
