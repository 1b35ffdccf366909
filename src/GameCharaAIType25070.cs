/*
 * Drives a foe whose turn plan depends on how many party members are alive. AttackStart reads and
 * clears a shared KingInstruction slot, chooses one of three phases from the alive count, and
 * calls InitSkillStack and then InitAttackNum. InitSkillStack writes at most one technique into an
 * eight-entry stack indexed by action number, and InitAttackNum sizes the turn. Each AttackAction
 * reads the stack entry at m_attackCnt, maps it to a skill, downgrades to Normal if Skill_1 to
 * Skill_3 already has a positive GetAttackNum count, and advances m_attackCnt.
 */
using System;
using System.Collections.Generic;

//####################################################################################################
public class GameCharaAIType25070 : GameCharaAIBase
{
	//----------------------------------------
	//攻撃回数関係
	//----------------------------------------
	const int	Alive3AttackNum			= 4;	//このAIの基本攻撃回数

	const int	Alive2AttackNum			= 3;	//このAIの基本攻撃回数

	const int	Alive1AttackNum			= 4;	//このAIの基本攻撃回数
	const int	Alive1AttackUpRnd		= 30;	//このAIの基本攻撃回数を ＋１ するかどうかの確率

	//----------------------------------------
	public enum enSaveSlot
	{
		/// <summary>
		/// Starts at 2, so KingInstruction is index 3, the index 25093 also writes under that name.
		/// </summary>
		AngerCnt = 2,
		KingInstruction,
	}

	//----------------------------------------
	public enum enPhase
	{
		Alive3 = 0,
		Alive2,
		Alive1,
	}

	//----------------------------------------
	private int m_nowTurn;
	/// <summary>
	/// Set each AttackStart from the alive count; InitSkillStack and InitAttackNum both branch on
	/// it.
	/// </summary>
	private enPhase m_Phase;
	/// <summary>
	/// One-turn copy of the KingInstruction slot: 1 adds a fifth attack in Alive3 and places
	/// technique 1 in stack entry 4.
	/// </summary>
	private int m_kingInstruction;

	private int m_attackCnt;
	/// <summary>
	/// Technique number per action index; 0 means Normal, and setingSkill reads the entry at
	/// m_attackCnt.
	/// </summary>
	private int[] m_skillStack = new int[8];

	//----------------------------------------
	//配列の一番最初は skillStack[0]、2番目は skillStack[1] ……と呼びます！
	//----------------------------------------

	//--------------------------------------------------------------------------------
	public GameCharaAIType25070(GameCharaBase charaObj)
		: base(charaObj)
	{
		m_nowTurn = GetTurnNow();
		m_Phase = enPhase.Alive3;
		m_kingInstruction = 0;
		
		m_attackCnt = 0;
		for (int i = 0; i < 8; ++i) { m_skillStack[i] = 0; }

		// Turn 1 clears both shared slots.
		if ( 1 == m_nowTurn ) {
			SetSaveCommonIntValue( (Int32)enSaveSlot.KingInstruction, 0 );
			SetSaveCommonIntValue( (Int32)enSaveSlot.AngerCnt, 0 );
		}

	}

	//--------------------------------------------------------------------------------
	public override void AttackStart(ref Int32 attackNum)
	{
		m_attackCnt = 0;
		for (int i = 0; i < 8; ++i) { m_skillStack[i] = 0; }

		// The slot read just below is then zeroed, so an instruction written once affects only
		// this turn.
		m_nowTurn = GetTurnNow();

		//共通キャッシュから各種パラメータをロード
		m_kingInstruction = GetSaveCommonIntValue( (Int32)enSaveSlot.KingInstruction );
		//今回は消しておく
		SetSaveCommonIntValue( (Int32)enSaveSlot.KingInstruction, 0 );

		//生きてるキャラ数にてフェイズを判定
		int	liveNum = GetMyPartyAliveNum();
		// Any count other than 1 or 2, including 0 or more than 2, falls to Alive3.
		if		( liveNum == 1	)	{ m_Phase = enPhase.Alive1; }
		else if ( liveNum == 2	)	{ m_Phase = enPhase.Alive2; }
		else						{ m_Phase = enPhase.Alive3; }

		// Must follow the KingInstruction load and phase choice, since both methods read m_Phase
		// and m_kingInstruction.
		InitSkillStack();
		attackNum = InitAttackNum();
	}
	//--------------------------------------------------------------------------------
	public void InitSkillStack()
	{
		if ( m_Phase == enPhase.Alive1 ) {
			for (int i = 0; i < 8; ++i) { m_skillStack[i] = 0; }	//0クリア

			// Worked: in Alive1 actions 0, 1, 3 and 4 are Normal and action 2 is technique 3
			// (Skill_3).
			m_skillStack[2] = 3;

			//スタック詰め完了


		} else if ( m_Phase == enPhase.Alive2 ) {
			for (int i = 0; i < 8; ++i) { m_skillStack[i] = 0; }	//0クリア

			// Alive2 puts technique 2 (Skill_2) on the third action.
			m_skillStack[2] = 2;

			//スタック詰め完了


		} else if ( m_Phase == enPhase.Alive3 ) {
			for (int i = 0; i < 8; ++i) { m_skillStack[i] = 0; }	//0クリア

			if(m_kingInstruction == 1){
				// Index 4 is the fifth action, reached only because InitAttackNum grants 5 attacks
				// under the same instruction.
				m_skillStack[4] = 1;
			}

			//スタック詰め完了


		}
	}
	//--------------------------------------------------------------------------------
	public Int32 InitAttackNum()
	{
		// Fallback returned only if m_Phase holds none of the three values.
		Int32 finalAttackNum = 1;

		if(m_Phase == enPhase.Alive3)
		{
			finalAttackNum = Alive3AttackNum;

			if(m_kingInstruction == 1){
				finalAttackNum = finalAttackNum + 1;
			}
			else{
			}
			return finalAttackNum;
		}
		else if(m_Phase == enPhase.Alive2)
		{
			finalAttackNum = Alive2AttackNum;

			//２ターンに一回確定で攻撃回数＋１
			if(m_nowTurn % 2 == 0)
			{
				finalAttackNum = finalAttackNum + 1;
			}
			return finalAttackNum;
		}
		else if(m_Phase == enPhase.Alive1)
		{
			// Alive1 gives 5 on even turns and 4 on odd ones. The largest result here is 5, so
			// with one AttackAction per attack the stack index stays below 8.
			finalAttackNum = Alive1AttackNum;

			//２ターンに一回確定で攻撃回数＋１
			if(m_nowTurn % 2 == 0){
				finalAttackNum = finalAttackNum + 1;
			}
			else
			{
			}
			return finalAttackNum;
		}
		return finalAttackNum;
	}
	//--------------------------------------------------------------------------------
	public override void AttackAction(ref Game.Utility.AttackId attackId, ref List<Common.GlobalWork.PartyCharaID> targetCharaIdList)
	{
		//targetCharaIdListにはこの関数をぬけた時点での対象キャラがセットされていること

		//攻撃対象決定
		InitTargetWeight();
		MulTargetWeightHpLow(1.0f, 1.0f, 1.4f, 1.5f, 1.5f);

		//-------------
		attackId = setingSkill();				//使用技決定
		targetCharaIdList = GetAttackTargetCharaId( attackId );

		AddTurnHistory( attackId );

		// Advanced after the choice so the next action reads the next stack entry; AttackStart
		// resets it to 0.
		m_attackCnt++;
	}

	//--------------------------------------------------------------------------------
	public override void AttackActionRunaway(ref Game.Utility.AttackId attackId, ref List<Common.GlobalWork.PartyCharaID> targetCharaIdList)
	{
		base.AttackActionRunaway( ref attackId, ref targetCharaIdList );
	}

	//================================================================================
	private Game.Utility.AttackId setingSkill() {

		Game.Utility.AttackId attackId = Game.Utility.AttackId.Normal;

		//スキルスタックにつまれた techNo から攻撃アクションを決定する		

		Int32 techNo = m_skillStack[m_attackCnt];
		switch( techNo ) {
			case 0	: attackId = Game.Utility.AttackId.Normal;		break;
			// AngerCnt is zeroed as soon as technique 1 is drawn, before CheckUseSkill, so the
			// reset happens even if the action is then downgraded to Normal.
			case 1	: attackId = Game.Utility.AttackId.Skill_1;
						SetSaveCommonIntValue( (Int32)enSaveSlot.AngerCnt, 0 );
						break;

			case 2	: attackId = Game.Utility.AttackId.Skill_2;		break;
			case 3	: attackId = Game.Utility.AttackId.Skill_3;		break;

			default: attackId = Game.Utility.AttackId.Normal;		break;
		}

		//使える技の制限（現在応じて）
		attackId = CheckUseSkill( attackId);

		return attackId;
	}
	
	//--------------------------------------------------------------------------------
	private Game.Utility.AttackId CheckUseSkill(Game.Utility.AttackId attackId)
	{
		// Only Skill_1 to Skill_3 are checked; any of them with a positive GetAttackNum count
		// turns the action into Normal.
		if( 0 < GetAttackNum( Game.Utility.AttackId.Skill_1, 1) ){ attackId = Game.Utility.AttackId.Normal;	}
		if( 0 < GetAttackNum( Game.Utility.AttackId.Skill_2, 1) ){ attackId = Game.Utility.AttackId.Normal;	}
		if( 0 < GetAttackNum( Game.Utility.AttackId.Skill_3, 1) ){ attackId = Game.Utility.AttackId.Normal;	}

		return attackId;
	}


}
