/*
 * Drives each action from a phase saved in slot 0 and a wait counter saved in slot 4, which the
 * constructor reads back. AttackStart sets the action count for the phase, and AttackAction moves
 * to the next phase only on a turn's last action. The cycle is nomal, then bet after a
 * CheckRandom(75), then wait for three turns, then judge, then nomal again. A drop in party
 * members switches to shock, then permanently to lonely.
 */
using System.Collections.Generic;
using static Common.GlobalWork;
using static Game.Utility;
public class GameCharaAIType24001 : GameCharaAIBase
{
	private enum BetPhase
	{
		wait = 1,
		nomal,
		bet,
		shock,
		judge,
		lonely
	}

	/// <summary>
	/// Each value equals a literal used below: the wait target, the slots for phase, the two
	/// compared values, the bet and the wait count, and the two roll weights.
	/// </summary>
	private const int WAITTURN = 3;

	private const int MY_PHASE = 0;

	private const int HP_RATE_A = 1;

	private const int HP_RATE_B = 2;

	private const int BET_NUM = 3;

	private const int PASSED_TURN = 4;

	private const int chooseWhight = 80;

	private const int betWhight = 75;

	private GameCharaAIType24001.BetPhase m_phase;

	/// <summary>
	/// Counts the turns started in wait. It rises in GetPhaseAttackNum and returns to 0 when judge
	/// begins.
	/// </summary>
	private int waitTurn;

	private int attackCount;

	private int m_attackNum;

	public GameCharaAIType24001(GameCharaBase charaObj) : base(charaObj)
	{
		this.m_phase = GameCharaAIType24001.BetPhase.nomal;
		this.attackCount = 0;
		this.m_attackNum = 0;
		this.waitTurn = this.GetSaveCommonIntValue(4);
		// A slot 0 value of 0 matches no member, so that turn gets 3 actions and the default case
		// sets nomal on the first action.
		this.m_phase = (GameCharaAIType24001.BetPhase)this.GetSaveCommonIntValue(0);
	}

	public override void AttackStart(ref int attackNum)
	{
		attackNum = this.GetPhaseAttackNum(this.m_phase);
		this.m_attackNum = attackNum;
		this.attackCount = 0;
	}

	public override void AttackAction(ref AttackId attackId, ref List<PartyCharaID> targetCharaIdList)
	{
		this.InitTargetWeight();
		this.MulTargetWeightHpLow(2f, 2f, 1f, 1f, 1f);
		this.attackCount++;
		attackId = AttackId.Normal;
		// Runs before the switch on every action, with m_attackNum still from AttackStart. For
		// example, if a loss happens mid-bet, m_attackNum stays 3, so shock lasts until the third
		// action and then turns to lonely.
		if (this.GetMyPartyAliveNum() < this.GetMyPartyStartMemberNum(false) && this.m_phase != GameCharaAIType24001.BetPhase.lonely)
		{
			this.m_phase = GameCharaAIType24001.BetPhase.shock;
		}
		switch (this.m_phase)
		{
		case GameCharaAIType24001.BetPhase.nomal:
			this.NomalAct(ref attackId, ref targetCharaIdList);
			// The 75 roll is spent on every nomal action, not only the last.
			if (this.CheckRandom(75) && this.attackCount >= this.m_attackNum)
			{
				this.m_phase = GameCharaAIType24001.BetPhase.bet;
			}
			break;
		case GameCharaAIType24001.BetPhase.bet:
			this.BetAct(ref attackId, ref targetCharaIdList);
			if (this.attackCount >= this.m_attackNum)
			{
				this.m_phase = GameCharaAIType24001.BetPhase.wait;
			}
			break;
		case GameCharaAIType24001.BetPhase.wait:
			this.WaitAct(ref attackId, ref targetCharaIdList);
			// Trace: after bet, the next three AttackStart calls raise waitTurn to 1, 2 and 3, and
			// the second action of the third turn enters judge.
			if (this.waitTurn == 3 && this.attackCount >= this.m_attackNum)
			{
				this.waitTurn = 0;
				this.m_phase = GameCharaAIType24001.BetPhase.judge;
			}
			break;
		case GameCharaAIType24001.BetPhase.shock:
			this.ShockAct(ref attackId, ref targetCharaIdList);
			if (this.attackCount >= this.m_attackNum)
			{
				this.m_phase = GameCharaAIType24001.BetPhase.lonely;
			}
			break;
		case GameCharaAIType24001.BetPhase.judge:
			this.judgeAct(ref attackId, ref targetCharaIdList);
			if (this.attackCount >= this.m_attackNum)
			{
				this.m_phase = GameCharaAIType24001.BetPhase.nomal;
			}
			break;
		case GameCharaAIType24001.BetPhase.lonely:
			this.LonelyAct(ref attackId, ref targetCharaIdList);
			break;
		default:
			this.m_phase = GameCharaAIType24001.BetPhase.nomal;
			break;
		}
		// Written on every action so a later instance resumes. attackCount and m_attackNum come
		// from AttackStart instead.
		this.SetSaveCommonIntValue(0, (int)this.m_phase);
		this.SetSaveCommonIntValue(4, this.waitTurn);
		targetCharaIdList = this.GetAttackTargetCharaId(attackId);
		this.AddTurnHistory(attackId);
	}

	private int GetPhaseAttackNum(GameCharaAIType24001.BetPhase phase)
	{
		int result = 1;
		switch (phase)
		{
		case GameCharaAIType24001.BetPhase.nomal:
			result = 3;
			break;
		case GameCharaAIType24001.BetPhase.bet:
			result = 3;
			break;
		case GameCharaAIType24001.BetPhase.wait:
			this.waitTurn++;
			result = 2;
			break;
		case GameCharaAIType24001.BetPhase.shock:
			result = 2;
			break;
		case GameCharaAIType24001.BetPhase.judge:
			result = 3;
			break;
		case GameCharaAIType24001.BetPhase.lonely:
			result = 3;
			break;
		default:
			result = 3;
			break;
		}
		return result;
	}

	private void NomalAct(ref AttackId attackId, ref List<PartyCharaID> targetCharaIdList)
	{
		if (this.CheckRandom(25) && this.GetAttackNum(AttackId.Skill_8, 1) == 0)
		{
			attackId = AttackId.Skill_8;
		}
	}

	private void BetAct(ref AttackId attackId, ref List<PartyCharaID> targetCharaIdList)
	{
		int saveCommonIntValue = 0;
		int saveCommonIntValue2 = 0;
		if (this.GetAttackNum(AttackId.Skill_1, 1) == 0)
		{
			attackId = AttackId.Skill_1;
		}
		else if (this.GetAttackNum(AttackId.Skill_2, 1) == 0 && this.GetAttackNum(AttackId.Skill_3, 1) == 0)
		{
			saveCommonIntValue = this.GetSaveCommonIntValue(1);
			saveCommonIntValue2 = this.GetSaveCommonIntValue(2);
			if (saveCommonIntValue >= saveCommonIntValue2)
			{
				if (this.CheckRandom(80))
				{
					attackId = AttackId.Skill_2;
					this.SetSaveCommonIntValue(3, 1);
				}
				else
				{
					attackId = AttackId.Skill_3;
					this.SetSaveCommonIntValue(3, 2);
				}
			}
			else if (this.CheckRandom(80))
			{
				attackId = AttackId.Skill_3;
				this.SetSaveCommonIntValue(3, 2);
			}
			else
			{
				attackId = AttackId.Skill_2;
				this.SetSaveCommonIntValue(3, 1);
			}
		}
	}

	private void WaitAct(ref AttackId attackId, ref List<PartyCharaID> targetCharaIdList)
	{
		if (this.IsTargetItemUse(0) && this.GetAttackNum(AttackId.Skill_6, 1) == 0)
		{
			attackId = AttackId.Skill_6;
		}
	}

	private void ShockAct(ref AttackId attackId, ref List<PartyCharaID> targetCharaIdList)
	{
		if (this.GetAttackNum(AttackId.Normal, 1) == 1 && this.GetAttackNum(AttackId.Skill_7, 1) == 0)
		{
			attackId = AttackId.Skill_7;
		}
	}

	private void judgeAct(ref AttackId attackId, ref List<PartyCharaID> targetCharaIdList)
	{
		// attackCount has already been incremented, so this means the first judge action.
		if (this.IsTargetItemUse(0) && this.attackCount <= 1)
		{
			attackId = AttackId.Skill_6;
		}
		// Example: slot 3 = 2, slot 1 = 6 and slot 2 = 4 give Skill_4. Equal slots give Skill_5
		// either way, and slot 3 is then cleared.
		if (this.GetSaveCommonIntValue(3) != 0 && this.attackCount == 2)
		{
			if (this.GetSaveCommonIntValue(3) == 1)
			{
				if (this.GetSaveCommonIntValue(1) < this.GetSaveCommonIntValue(2))
				{
					attackId = AttackId.Skill_4;
				}
				else
				{
					attackId = AttackId.Skill_5;
				}
			}
			else if (this.GetSaveCommonIntValue(3) == 2)
			{
				if (this.GetSaveCommonIntValue(1) > this.GetSaveCommonIntValue(2))
				{
					attackId = AttackId.Skill_4;
				}
				else
				{
					attackId = AttackId.Skill_5;
				}
			}
			this.SetSaveCommonIntValue(3, 0);
		}
	}

	private void LonelyAct(ref AttackId attackId, ref List<PartyCharaID> targetCharaIdList)
	{
		if (this.CheckRandom(35))
		{
			attackId = AttackId.Skill_8;
		}
	}

	public override void AttackActionRunaway(ref AttackId attackId, ref List<PartyCharaID> targetCharaIdList)
	{
		base.AttackActionRunaway(ref attackId, ref targetCharaIdList);
	}
}
