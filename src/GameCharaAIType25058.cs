/*
 * Runs a foe's turn as three attacks while fewer than two party members are alive, and hands
 * control back to AI 25056 at the start of a turn with two or more. A save slot at index 0 counts
 * 1, 2, 3, 1 across turns, and AttackStart copies the count into m_mySkillTurn before advancing
 * it. setingSkill allows one skill from Skill_5 to Skill_8, chosen by the turn number modulo 4, on
 * the action where GetAttackNum's Normal count equals m_mySkillTurn minus 1. AttackAction turns
 * any choice into Normal when GetAttackNum reports a positive count for any of Skill_1 to Skill_8.
 */
using System;
using System.Collections.Generic;

//####################################################################################################
public class GameCharaAIType25058 : GameCharaAIBase
{
	const int	TransitionAi_Base		= 25056;	//生きてるキャラ数に応じた移行ルーチン
	/// <summary>
	/// Also the wrap limit of SkillUseTurn, so the stored value cycles through 1, 2 and 3.
	/// </summary>
	const int	BaseAttackNum			= 3;		//このAIの基本攻撃回数

	//################################################################################
	private int m_nowTurn;
	/// <summary>
	/// Slot value captured before AttackStart advances it; setingSkill compares it with the Normal
	/// count.
	/// </summary>
	private int m_mySkillTurn;

public enum enSaveSlot{
	SkillUseTurn,
}

	//--------------------------------------------------------------------------------
	public GameCharaAIType25058(GameCharaBase charaObj)
		: base(charaObj)
	{
		m_nowTurn = GetTurnNow();

		m_mySkillTurn = 1;

		// Only turn 1 seeds the slot, and only when it holds 0 or less, so an existing positive
		// value survives.
		if ( 1 == m_nowTurn ) {

			int useTurnNow = GetSaveCommonIntValue((Int32)enSaveSlot.SkillUseTurn);
			if (0 >= useTurnNow)
			{
				SetSaveCommonIntValue((Int32)enSaveSlot.SkillUseTurn, 1);
			}
			else
			{
				
			}
		}

	}

	//--------------------------------------------------------------------------------
	public override void AttackStart(ref Int32 attackNum)
	{
		attackNum = BaseAttackNum;

		int useTurn = GetSaveCommonIntValue((Int32)enSaveSlot.SkillUseTurn);
		m_mySkillTurn = useTurn;

		// Worked: stored 2 gives m_mySkillTurn 2 and writes 3; stored 3 gives m_mySkillTurn 3 and
		// writes 1.
		if(useTurn >= attackNum){
			useTurn = 1;
		}
		else
		{
			useTurn += 1;
		}
		SetSaveCommonIntValue((Int32)enSaveSlot.SkillUseTurn,useTurn);

		m_nowTurn = GetTurnNow();

		//このターンの支配情報を取得してルーチン移行を行います
		int	liveNum = GetMyPartyAliveNum();

		// The threshold matches 25056's, which sends a lone survivor's turns here and larger
		// parties to 25057.
		if(liveNum >= 2){
			//生きてるキャラ数に応じた移行ルーチン
			ChangeAiNo( TransitionAi_Base );
		}
		else{
			//仲違い直前なので移行先なし
		}
	}

	//--------------------------------------------------------------------------------
	public override void AttackAction(ref Game.Utility.AttackId attackId, ref List<Common.GlobalWork.PartyCharaID> targetCharaIdList)
	{
		//targetCharaIdListにはこの関数をぬけた時点での対象キャラがセットされていること

		//攻撃対象決定
		InitTargetWeight();
		MulTargetWeightHpLow(1.0f, 1.0f, 1.4f, 1.5f, 1.5f);

		// setingSkill's pick is overridden below whenever any Skill_1 to Skill_8 has a positive
		// GetAttackNum count.
		attackId = setingSkill();
		if( 0 < GetAttackNum( Game.Utility.AttackId.Skill_1, 1) ){ attackId = Game.Utility.AttackId.Normal;	}
		if( 0 < GetAttackNum( Game.Utility.AttackId.Skill_2, 1) ){ attackId = Game.Utility.AttackId.Normal;	}
		if( 0 < GetAttackNum( Game.Utility.AttackId.Skill_3, 1) ){ attackId = Game.Utility.AttackId.Normal;	}
		if( 0 < GetAttackNum( Game.Utility.AttackId.Skill_4, 1) ){ attackId = Game.Utility.AttackId.Normal;	}
		if( 0 < GetAttackNum( Game.Utility.AttackId.Skill_5, 1) ){ attackId = Game.Utility.AttackId.Normal;	}
		if( 0 < GetAttackNum( Game.Utility.AttackId.Skill_6, 1) ){ attackId = Game.Utility.AttackId.Normal;	}
		if( 0 < GetAttackNum( Game.Utility.AttackId.Skill_7, 1) ){ attackId = Game.Utility.AttackId.Normal;	}
		if( 0 < GetAttackNum( Game.Utility.AttackId.Skill_8, 1) ){ attackId = Game.Utility.AttackId.Normal;	}

		// Targets are chosen after the overrides, so they fit the action actually recorded.
		targetCharaIdList = GetAttackTargetCharaId( attackId );
		AddTurnHistory( attackId );

	}

	//--------------------------------------------------------------------------------
	public override void AttackActionRunaway(ref Game.Utility.AttackId attackId, ref List<Common.GlobalWork.PartyCharaID> targetCharaIdList)
	{
		base.AttackActionRunaway( ref attackId, ref targetCharaIdList );
	}


	//================================================================================
	private Game.Utility.AttackId setingSkill() {
		// Turn 9 gives 1 and Skill_5, turn 12 gives 0 and Skill_8; negative turns fall to the
		// default Normal.
		int seq = m_nowTurn % 4;
		Game.Utility.AttackId attackId = Game.Utility.AttackId.Normal;

		//通常が何回使ってるか確認
		int normalAttack = GetAttackNum(Game.Utility.AttackId.Normal, 1);

		//通常ではなかったら通常攻撃
		if(normalAttack != m_mySkillTurn - 1)
		{
			// Worked: with m_mySkillTurn 1 the skill is allowed only while GetAttackNum reports no
			// Normal.
			return Game.Utility.AttackId.Normal;
		}

		switch(seq) {
			case 1:
				attackId = Game.Utility.AttackId.Skill_5;
				return attackId;
			case 2:
				attackId = Game.Utility.AttackId.Skill_6;
				return attackId;
			case 3:
				attackId = Game.Utility.AttackId.Skill_7;
				return attackId;
			case 0:
				attackId = Game.Utility.AttackId.Skill_8;
				return attackId;
			default:
				return Game.Utility.AttackId.Normal;
		}

	}

}
