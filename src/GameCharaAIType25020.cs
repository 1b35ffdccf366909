/*
 * Decides this enemy's attack count and skill each turn from how many members of its own party are
 * alive. It keeps three integers in the common save slots so that they carry over from turn to
 * turn. The constructor seeds the slots on turn 1. AttackStart refreshes the alive counts and the
 * melon phase, picks an AI phase through InitAIType and sets attackNum from it. AttackAction then
 * calls setingSkill, which hands off to one chooser per phase. AttackStart must run before
 * AttackAction, because aiPhase and wmPhase are only set there.
 */
using static Common.GlobalWork;
using System.Collections.Generic;
using UnityEngine;
using static Game.Utility;

public class GameCharaAIType25020 : GameCharaAIBase
{
	/// <summary>
	/// Values start at 3 so each member equals the integer stored in save slot 1: Growth_second is
	/// 3, Stance is 4 and WatermelonSplit is 5.
	/// </summary>
	public enum enWMelonPhase
	{
		Growth_second = 3,
		Stance,
		WatermelonSplit
	}

	public enum enAIPhase
	{
		WaterMelon,
		WaterMelonStop,
		AttributeAttack,
		LastStand
	}

	/// <summary>
	/// Names the indices 0 to 2 of the common save slots; the code passes these as plain literals
	/// instead of using the enum.
	/// </summary>
	public enum enSaveSlot
	{
		Old_AliveNum,
		WaterMelonPhase,
		IsStopMessage
	}

	private const int BaseAttackNum = 1;

	private const int Skill_4Probability = 30;

	private const int Skill_5Probability = 30;

	/// <summary>
	/// The AttackNum_* values equal the literals that AttackStart and InitWMelon return for each
	/// phase.
	/// </summary>
	private const int AttackNum_WaterMelonMyTurn = 1;

	private const int AttackNum_WaterMelonOther = 2;

	private const int AttackNum_WaterMelonStop = 1;

	private const int AttackNum_AttributeAttack = 2;

	private const int AttackNum_LastStand = 4;

	private const GameCharaAIType25020.enWMelonPhase WMMyPhase1 = GameCharaAIType25020.enWMelonPhase.Growth_second;

	private const GameCharaAIType25020.enWMelonPhase WMMyPhase2 = GameCharaAIType25020.enWMelonPhase.Stance;

	private const GameCharaAIType25020.enWMelonPhase WMWorking1 = GameCharaAIType25020.enWMelonPhase.Stance;

	private const GameCharaAIType25020.enWMelonPhase WMWorking2 = GameCharaAIType25020.enWMelonPhase.WatermelonSplit;

	private int nowTurn;

	private int oldAliveNum;

	private int newAliveNum;

	private GameCharaAIType25020.enAIPhase aiPhase;

	private GameCharaAIType25020.enWMelonPhase wmPhase;

	/// <summary>
	/// The LastStand and WatermelonSplit defaults only hold until AttackStart overwrites both
	/// fields from the save slots.
	/// </summary>
	public GameCharaAIType25020(GameCharaBase charaObj) : base(charaObj)
	{
		this.nowTurn = base.GetTurnNow();
		this.oldAliveNum = 0;
		this.newAliveNum = 0;
		this.aiPhase = GameCharaAIType25020.enAIPhase.LastStand;
		this.wmPhase = GameCharaAIType25020.enWMelonPhase.WatermelonSplit;
		// Slots are seeded only on turn 1, so an instance built on a later turn keeps the saved
		// values. Slot 0 gets the current alive count, slot 1 gets 5 (WatermelonSplit) and slot 2
		// gets -1 (Skill_3 not yet used).
		if (this.nowTurn == 1)
		{
			int myPartyAliveNum = base.GetMyPartyAliveNum();
			base.SetSaveCommonIntValue(0, myPartyAliveNum);
			base.SetSaveCommonIntValue(1, 5);
			base.SetSaveCommonIntValue(2, -1);
		}
	}

	public override void AttackStart(ref int attackNum)
	{
		this.nowTurn = base.GetTurnNow();
		// The previous count is read before the current one is stored. Reversing these steps would
		// make oldAliveNum always equal newAliveNum.
		this.oldAliveNum = base.GetSaveCommonIntValue(0);
		this.newAliveNum = base.GetMyPartyAliveNum();
		base.SetSaveCommonIntValue(0, this.newAliveNum);
		// The int in slot 1 is cast straight to enWMelonPhase, so it relies on the 3 to 5
		// numbering.
		this.wmPhase = (GameCharaAIType25020.enWMelonPhase)base.GetSaveCommonIntValue(1);
		this.aiPhase = this.InitAIType();
		GameCharaAIType25020.enAIPhase enAIPhase = this.aiPhase;
		switch (enAIPhase)
		{
		case GameCharaAIType25020.enAIPhase.WaterMelon:
			attackNum = this.InitWMelon();
			return;
		case GameCharaAIType25020.enAIPhase.WaterMelonStop:
			attackNum = 1;
			return;
		case GameCharaAIType25020.enAIPhase.AttributeAttack:
			attackNum = 2;
			return;
		case GameCharaAIType25020.enAIPhase.LastStand:
			attackNum = 4;
			return;
		default:
			return;
		}
	}

	/// <summary>
	/// The checks run in a fixed order. Three or more alive gives WaterMelon. Otherwise, a count
	/// that changed since last turn gives WaterMelonStop. Otherwise, exactly 2 alive gives
	/// AttributeAttack, and anything else gives LastStand. Example: old 3, new 2 gives
	/// WaterMelonStop; the next turn, old 2, new 2 gives AttributeAttack.
	/// </summary>
	private GameCharaAIType25020.enAIPhase InitAIType()
	{
		// Only logs a warning; the method still goes on, so a count of 0 on both turns ends in
		// LastStand.
		if (this.oldAliveNum == 0 || this.newAliveNum == 0)
		{
			Debug.LogWarning(" Warning!! GameCharaAIType25000 AliveNum = 0");
		}
		if (this.newAliveNum >= 3)
		{
			return GameCharaAIType25020.enAIPhase.WaterMelon;
		}
		if (this.oldAliveNum != this.newAliveNum)
		{
			return GameCharaAIType25020.enAIPhase.WaterMelonStop;
		}
		if (this.newAliveNum == 2)
		{
			return GameCharaAIType25020.enAIPhase.AttributeAttack;
		}
		return GameCharaAIType25020.enAIPhase.LastStand;
	}

	/// <summary>
	/// Growth_second and Stance give one attack; WatermelonSplit, or any other value, gives two.
	/// </summary>
	private int InitWMelon()
	{
		if (this.wmPhase == GameCharaAIType25020.enWMelonPhase.Growth_second)
		{
			return 1;
		}
		if (this.wmPhase == GameCharaAIType25020.enWMelonPhase.Stance)
		{
			return 1;
		}
		return 2;
	}

	public override void AttackAction(ref AttackId attackId, ref List<PartyCharaID> targetCharaIdList)
	{
		base.InitTargetWeight();
		base.MulTargetWeightHpLow(1f, 1f, 1.4f, 1.5f, 1.5f);
		attackId = this.setingSkill();
		targetCharaIdList = base.GetAttackTargetCharaId(attackId);
		base.AddTurnHistory(attackId);
	}

	public override void AttackActionRunaway(ref AttackId attackId, ref List<PartyCharaID> targetCharaIdList)
	{
		base.AttackActionRunaway(ref attackId, ref targetCharaIdList);
	}

	private AttackId setingSkill()
	{
		AttackId result = AttackId.Normal;
		switch (this.aiPhase)
		{
		case GameCharaAIType25020.enAIPhase.WaterMelon:
			result = this.SetWaterMelonSkill();
			break;
		case GameCharaAIType25020.enAIPhase.WaterMelonStop:
			result = this.SetWaterMelonStopSkill();
			break;
		case GameCharaAIType25020.enAIPhase.AttributeAttack:
			result = this.SetAttributeAttackSkill();
			break;
		case GameCharaAIType25020.enAIPhase.LastStand:
			result = this.SetLastStandSkill();
			break;
		}
		return result;
	}

	/// <summary>
	/// Only save slot 1 is moved forward, Growth_second to Stance to WatermelonSplit. wmPhase keeps
	/// the value read in AttackStart until the next turn. WatermelonSplit leaves the slot unchanged
	/// and returns Normal.
	/// </summary>
	private AttackId SetWaterMelonSkill()
	{
		GameCharaAIType25020.enWMelonPhase enWMelonPhase = this.wmPhase;
		if (enWMelonPhase == GameCharaAIType25020.enWMelonPhase.Growth_second)
		{
			base.SetSaveCommonIntValue(1, 4);
			return AttackId.Skill_1;
		}
		if (enWMelonPhase != GameCharaAIType25020.enWMelonPhase.Stance)
		{
			return AttackId.Normal;
		}
		base.SetSaveCommonIntValue(1, 5);
		return AttackId.Skill_2;
	}

	/// <summary>
	/// Slot 2 makes Skill_3 a one-time skill. The first call while it holds -1 sets it to 1, and
	/// every later call returns Normal.
	/// </summary>
	private AttackId SetWaterMelonStopSkill()
	{
		int saveCommonIntValue = base.GetSaveCommonIntValue(2);
		if (saveCommonIntValue == -1)
		{
			base.SetSaveCommonIntValue(2, 1);
			return AttackId.Skill_3;
		}
		return AttackId.Normal;
	}

	/// <summary>
	/// Passes 30, the Skill_4Probability value, to CheckRandom and falls back to Normal when that
	/// check fails.
	/// </summary>
	private AttackId SetAttributeAttackSkill()
	{
		if (base.CheckRandom(30))
		{
			return AttackId.Skill_4;
		}
		return AttackId.Normal;
	}

	/// <summary>
	/// Same pattern as SetAttributeAttackSkill, with Skill_5Probability's value.
	/// </summary>
	private AttackId SetLastStandSkill()
	{
		if (base.CheckRandom(30))
		{
			return AttackId.Skill_5;
		}
		return AttackId.Normal;
	}
}
