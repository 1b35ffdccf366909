/*
 * Chooses each of two actions per turn, using the doSkill field to alternate a skill pick with a
 * plain action. A skill pick gives Skill_4 when the unit is alone. Otherwise CheckBuff picks
 * Skill_1 or Skill_2, or a CheckRandom(30) may give Skill_3, and slot 0 is then cleared.
 */
using System.Collections.Generic;
using static Common.GlobalWork;
using static Game.Utility;
/// <summary>
/// On the first action of a turn it may pick a skill based on the buff count that slots 0 and 1
/// hold.
/// </summary>
public class GameCharaAIType20020 : GameCharaAIBase
{
	/// <summary>
	/// Not saved to a slot, so each new instance starts false. It is true right after a skill pick
	/// and false again after the next action that takes the else branch.
	/// </summary>
	private bool doSkill;

	public GameCharaAIType20020(GameCharaBase charaObj) : base(charaObj)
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

	public override void AttackStart(ref int attackNum)
	{
		this.InitTargetWeight();
		attackNum = 2;
	}

	/// <summary>
	/// Example: with slot 1 = 3, slot 0 = 2 gives skillFine, slot 0 = -2 gives skillDown and slot 0
	/// = 1 gives nomal. The zero check runs first, so when slot 1 = 1 neither match can fire.
	/// </summary>
	private GameCharaAIBase.SkillState CheckBuff()
	{
		GameCharaAIBase.SkillState result = GameCharaAIBase.SkillState.nomal;
		if (this.GetSaveCommonIntValue(0) == 0)
		{
			return GameCharaAIBase.SkillState.nomal;
		}
		if (this.GetSaveCommonIntValue(0) == this.GetSaveCommonIntValue(1) - 1)
		{
			result = GameCharaAIBase.SkillState.skillFine;
		}
		else if (this.GetSaveCommonIntValue(0) == -(this.GetSaveCommonIntValue(1) - 1))
		{
			result = GameCharaAIBase.SkillState.skillDown;
		}
		return result;
	}

	public override void AttackAction(ref AttackId attackId, ref List<PartyCharaID> targetCharaIdList)
	{
		this.InitTargetWeight();
		attackId = AttackId.Normal;
		// Only acts while this turn holds no Normal yet, so the skill comes first in a turn.
		if (this.GetAttackNum(AttackId.Normal, 1) == 0 && !this.doSkill)
		{
			this.doSkill = true;
			// Slot 0 is not cleared on this path.
			if (this.GetMyPartyAliveNum() == 1)
			{
				attackId = AttackId.Skill_4;
			}
			else
			{
				switch (this.CheckBuff())
				{
				case GameCharaAIBase.SkillState.skillFine:
					attackId = AttackId.Skill_1;
					break;
				case GameCharaAIBase.SkillState.skillDown:
					attackId = AttackId.Skill_2;
					break;
				default:
					if (this.CheckRandom(30))
					{
						attackId = AttackId.Skill_3;
					}
					break;
				}
				// Clearing makes CheckBuff return nomal until something writes slot 0 again.
				this.SetSaveCommonIntValue(0, 0);
			}
		}
		else
		{
			this.doSkill = false;
		}
		targetCharaIdList = this.GetAttackTargetCharaId(attackId);
		this.AddTurnHistory(attackId);
	}

	public override void AttackActionRunaway(ref AttackId attackId, ref List<PartyCharaID> targetCharaIdList)
	{
		base.AttackActionRunaway(ref attackId, ref targetCharaIdList);
	}
}
