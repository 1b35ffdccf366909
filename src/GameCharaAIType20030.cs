/*
 * Picks each of two actions per turn and keeps a running counter in save slot 0 through
 * SetCountBuff. Once GetAttackNum(Normal, 1) reports at least 1, a skill replaces Normal. At an HP
 * rate of 50 or more it is Skill_1 (+1); below 50, a CheckRandom(50) chooses between Skill_2 (+1)
 * and Skill_3 (-1). Slot 1 records the party's alive count.
 */
using System.Collections.Generic;
using static Common.GlobalWork;
using static Game.Utility;
public class GameCharaAIType20030 : GameCharaAIBase
{
	public GameCharaAIType20030(GameCharaBase charaObj) : base(charaObj)
	{
		if (this.GetTurnNow() == 1)
		{
			this.SetSaveCommonIntValue(0, 0);
			this.SetSaveCommonIntValue(1, 0);
			this.SetSaveCommonIntValue(2, 0);
			this.SetSaveCommonIntValue(3, 0);
			this.SetSaveCommonIntValue(4, 0);
			this.SetSaveCommonIntValue(5, 0);
			this.SetSaveCommonIntValue(6, 0);
			this.SetSaveCommonIntValue(7, 0);
		}
	}

	/// <summary>
	/// Reads slot 0 and writes it back one higher or one lower, so 2 becomes 3 or 1. Turn 1 resets
	/// it to 0.
	/// </summary>
	private void SetCountBuff(bool plusFlg)
	{
		int num = 0;
		if (plusFlg)
		{
			num = base.GetSaveCommonIntValue(0);
			base.SetSaveCommonIntValue(0, ++num);
		}
		else
		{
			num = base.GetSaveCommonIntValue(0);
			base.SetSaveCommonIntValue(0, --num);
		}
	}

	public override void AttackStart(ref int attackNum)
	{
		this.InitTargetWeight();
		attackNum = 2;
	}

	public override void AttackAction(ref AttackId attackId, ref List<PartyCharaID> targetCharaIdList)
	{
		this.InitTargetWeight();
		base.MulTargetWeightHpLow(0.8f, 0.8f, 1.2f, 1.2f, 1.2f);
		attackId = AttackId.Normal;
		if (this.GetAttackNum(AttackId.Normal, 1) >= 1)
		{
			if (this.GetHpRate() < 50)
			{
				if (this.CheckRandom(50))
				{
					attackId = AttackId.Skill_2;
					this.SetCountBuff(true);
				}
				else
				{
					attackId = AttackId.Skill_3;
					this.SetCountBuff(false);
				}
			}
			else
			{
				attackId = AttackId.Skill_1;
				this.SetCountBuff(true);
			}
		}
		base.SetSaveCommonIntValue(1, this.GetMyPartyAliveNum());
		targetCharaIdList = this.GetAttackTargetCharaId(attackId);
		this.AddTurnHistory(attackId);
		// Written again after AddTurnHistory, so slot 1 ends the action holding the count read at
		// that point.
		base.SetSaveCommonIntValue(1, this.GetMyPartyAliveNum());
	}

	public override void AttackActionRunaway(ref AttackId attackId, ref List<PartyCharaID> targetCharaIdList)
	{
		base.AttackActionRunaway(ref attackId, ref targetCharaIdList);
	}
}
