/*
 * Picks each of two actions per turn. A passing CheckRandom(30) tries Skill_1; if that roll fails,
 * a CheckRandom(40) tries Skill_2. Each skill falls back to Normal when its GetAttackNum gate is
 * nonzero, and no fields or save slots are used.
 */
using System.Collections.Generic;
using static Common.GlobalWork;
using static Game.Utility;
public class GameCharaAIType2002 : GameCharaAIBase
{
	public GameCharaAIType2002(GameCharaBase charaObj) : base(charaObj)
	{
	}

	public override void AttackStart(ref int attackNum)
	{
		attackNum = 2;
	}

	public override void AttackAction(ref AttackId attackId, ref List<PartyCharaID> targetCharaIdList)
	{
		if (this.CheckRandom(30))
		{
			if (this.GetAttackNum(AttackId.Skill_1, 3) == 0)
			{
				attackId = AttackId.Skill_1;
				this.InitTargetWeight();
			}
			else
			{
				attackId = AttackId.Normal;
				this.InitTargetWeight();
			}
		}
		else if (this.CheckRandom(40))
		{
			if (this.GetAttackNum(AttackId.Skill_2, 1) == 0)
			{
				attackId = AttackId.Skill_2;
				this.InitTargetWeight();
			}
			else
			{
				attackId = AttackId.Normal;
				this.InitTargetWeight();
			}
		}
		else
		{
			attackId = AttackId.Normal;
			this.InitTargetWeight();
		}
		targetCharaIdList = this.GetAttackTargetCharaId(attackId);
		this.AddTurnHistory(attackId);
	}

	public override void AttackActionRunaway(ref AttackId attackId, ref List<PartyCharaID> targetCharaIdList)
	{
		base.AttackActionRunaway(ref attackId, ref targetCharaIdList);
	}
}
