/*
 * Drives one enemy through the same saved phase cycle as Type24002: normal play, bet, wait and
 * judgement, switching to shock and then lonely once a party member has fallen. AttackStart fixes
 * the action count for the current phase, and each AttackAction call picks an attack and, on the
 * last action, may change phase. The phase and wait count are saved in common slots after every
 * action and read back by the constructor. Here the wait lasts one turn. The judgement is keyed to
 * the number of recorded Normal uses rather than the action index.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 絵馬AI
/// </summary>
public class GameCharaAIType24003 : GameCharaAIBase
{
	/// <summary>
	/// Members start at 1, so a stored phase outside 1 to 6 lands in the default case of
	/// AttackAction and is reset to nomal.
	/// </summary>
	private enum BetPhase
	{
		wait=1,
		nomal,
		bet,
		shock,
		judge,
		lonely,
	}

	// 保存領域
	private const int WAITTURN = 1;
	/// <summary>
	/// WAITTURN is not a slot index here: it is only compared with waitTurn, so the wait phase ends
	/// after one turn.
	/// </summary>
	private const int MY_PHASE = 0;
	private const int HP_RATE_A = 1;
	private const int HP_RATE_B = 2;
	private const int BET_NUM = 3;
	private const int PASSED_TURN = 4;

	//AI振り分け用定数
	private const int chooseWhight = 80;
	/// <summary>
	/// Percent chances for CheckRandom: chooseWhight steers the bet toward the HP comparison,
	/// betWhight moves a finished nomal phase on to bet.
	/// </summary>
	private const int betWhight = 75;

	//AIのフェーズ
	BetPhase m_phase;

	//待機中味方ターン経過数
	int waitTurn;

	//今行動した回数
	int attackCount;
	//現在のフェーズでとる行動数。
	int m_attackNum;


	/// <summary>
	/// 初期化
	/// </summary>
	public GameCharaAIType24003(GameCharaBase charaObj) : base(charaObj)
	{
		//インスタンスの存在する前のターンから保存されている値を読み込む。
		m_phase = BetPhase.nomal;
		// Only waitTurn and the phase are restored from save slots; the counters are reset again
		// in AttackStart.
		attackCount = 0;
		m_attackNum = 0;
		waitTurn=GetSaveCommonIntValue(PASSED_TURN);
		m_phase =(BetPhase) GetSaveCommonIntValue(MY_PHASE);
	}

	/// <summary>
	/// 戦闘開始時用の行動
	/// </summary>
	public override void AttackStart(ref int attackNum)
	{
		// Must run once per turn before AttackAction: the wait branch of GetPhaseAttackNum also
		// advances waitTurn.
		attackNum = GetPhaseAttackNum( m_phase );
		m_attackNum = attackNum;
		attackCount = 0;
	}

	// 通常用の行動
	public override void AttackAction(ref Game.Utility.AttackId attackId, ref List<Common.GlobalWork.PartyCharaID> targetCharaIdList)
	{
		InitTargetWeight();
		MulTargetWeightHpLow(2f,2f,1f,1f,1f);
		// Incremented first, so attackCount equals m_attackNum on the phase's last action, e.g.
		// the second of two in wait.
		attackCount++;

		attackId = Game.Utility.AttackId.Normal;

		//倒れているキャラがいたらシンミツをやめる。
		if ( GetMyPartyAliveNum() < GetMyPartyStartMemberNum( false ) && m_phase != BetPhase.lonely )
		{
			// Checked on every action, so a fallen ally cuts any phase short; lonely is excluded
			// and is never left.
			m_phase = BetPhase.shock;
		}

		//フェーズ毎に行動
		switch (m_phase)
		{
			case BetPhase.nomal:
				NomalAct( ref attackId, ref targetCharaIdList );
				// If the 75% roll fails on the last action, nomal repeats next turn with three
				// more actions.
				if ( CheckRandom( betWhight ) && attackCount >= m_attackNum )
				{
					m_phase = BetPhase.bet;
				}
				break;
			case BetPhase.bet:
				BetAct( ref attackId, ref targetCharaIdList );
				if ( attackCount >= m_attackNum )
				{
					m_phase = BetPhase.wait;
				}
				break;
			case BetPhase.wait:
				WaitAct( ref attackId, ref targetCharaIdList );
				// waitTurn becomes 1 in the first wait turn's AttackStart, so judge follows on
				// that turn's second action and the counter resets to 0.
				if ( waitTurn == WAITTURN && attackCount >= m_attackNum )
				{
					waitTurn = 0;
					m_phase = BetPhase.judge;
				}
				break;
			case BetPhase.shock:
				ShockAct( ref attackId, ref targetCharaIdList );
				if ( attackCount >= m_attackNum )
				{
					m_phase = BetPhase.lonely;
				}
				break;
			case BetPhase.judge:
				judgeAct( ref attackId, ref targetCharaIdList );
				if ( attackCount >= m_attackNum )
				{
					m_phase = BetPhase.nomal;
				}
				break;
			case BetPhase.lonely:
				// Lonely has no exit, so it runs for the rest of the battle.
				LonelyAct( ref attackId, ref targetCharaIdList );
				break;
			default:
				// Unknown phase values fall here with a Normal attack; the reset phase is saved
				// below.
				m_phase = BetPhase.nomal;
				break;
		}
		//フェーズを保存
		SetSaveCommonIntValue( MY_PHASE, (int)m_phase );
		// Stored under PASSED_TURN, the slot the constructor reads back.
		SetSaveCommonIntValue( PASSED_TURN, waitTurn );
		// The base class chooses targets for the final attackId; the phase methods only pick the
		// attack.
		targetCharaIdList = GetAttackTargetCharaId( attackId );
		AddTurnHistory( attackId );
	}

	//フェーズ毎にもたせる攻撃数
	private int GetPhaseAttackNum( BetPhase phase )
	{
		// Gives 3 actions for nomal, bet, judge, lonely and unknown values, and 2 for wait and
		// shock.
		int attackNum = 1;
		switch ( phase )
		{
			case BetPhase.nomal:
				attackNum = 3;
				break;
			case BetPhase.bet:
				attackNum = 3;
				break;
			case BetPhase.wait:
				// This increment is what makes the wait phase end; no other code raises waitTurn.
				waitTurn++;
				attackNum = 2;
				break;
			case BetPhase.shock:
				attackNum = 2;
				break;
			case BetPhase.judge:
				attackNum = 3;
				break;
			case BetPhase.lonely:
				attackNum = 3;
				break;
			default:
				attackNum = 3;
				break;
		}
		return attackNum;
	}

	//通常時
	private void NomalAct( ref Game.Utility.AttackId attackId, ref List<Common.GlobalWork.PartyCharaID> targetCharaIdList )
	{
		// 25% chance of Skill_8, gated on the two-argument GetAttackNum for Skill_1 returning 0.
		if ( CheckRandom( 25 ) && GetAttackNum( Game.Utility.AttackId.Skill_1, 2 ) == 0 )
		{
			attackId = Game.Utility.AttackId.Skill_8;
		}
	}
	//同調する場合
	private void BetAct( ref Game.Utility.AttackId attackId, ref List<Common.GlobalWork.PartyCharaID> targetCharaIdList )
	{
		//初回時同調ダッシュ
		int myHp = 0;
		int otherHp = 0;

		// Skill_1 is used first while GetAttackNum reports it at zero, and nothing else is chosen
		// on that action.
		if ( GetAttackNum( Game.Utility.AttackId.Skill_1 ) == 0 )
		{
			attackId = Game.Utility.AttackId.Skill_1;
			return;
		}

		// The bet is placed only while neither Skill_2 nor Skill_3 has been recorded, so later bet
		// actions stay Normal.
		if ( GetAttackNum( Game.Utility.AttackId.Skill_2 ) == 0 && GetAttackNum( Game.Utility.AttackId.Skill_3 ) == 0 )
		{
			// A tie favours Skill_2. E.g. A 70 and B 40 give Skill_2 with 80% and Skill_3 with
			// 20%, stored in BET_NUM as 1 or 2.
			myHp = GetSaveCommonIntValue( HP_RATE_A );
			otherHp = GetSaveCommonIntValue( HP_RATE_B );

			//選択する技はHP割合が高い方に寄る。
			if ( myHp >= otherHp )	//攻撃を選択する優先度
			{
				if ( CheckRandom( chooseWhight ) )	//80%
				{
					attackId = Game.Utility.AttackId.Skill_2;
					SetSaveCommonIntValue( BET_NUM, 1 );		//開いた選択肢を記録
				}
				else
				{
					attackId = Game.Utility.AttackId.Skill_3;
					SetSaveCommonIntValue( BET_NUM, 2 );		//開いた選択肢を記録
				}
			}
			else	//封じを選択する優先度
			{
				if ( CheckRandom( chooseWhight ) )	//80%
				{
					attackId = Game.Utility.AttackId.Skill_3;
					SetSaveCommonIntValue( BET_NUM, 2 );		//開いた選択肢を記録
				}
				else
				{
					attackId = Game.Utility.AttackId.Skill_2;
					SetSaveCommonIntValue( BET_NUM, 1 );		//開いた選択肢を記録
				}
			}
		}
	}
	//勝負に出てターンが来るまで
	private void WaitAct( ref Game.Utility.AttackId attackId, ref List<Common.GlobalWork.PartyCharaID> targetCharaIdList  )
	{
		// Skill_6 only while IsTargetItemUse(0) holds and GetAttackNum reports Skill_6 at zero.
		if ( IsTargetItemUse( 0 ) && GetAttackNum( Game.Utility.AttackId.Skill_6) == 0)
		{
			attackId = Game.Utility.AttackId.Skill_6;
		}
	}
	//攻撃力Down時無防備状態
	private void ShockAct( ref Game.Utility.AttackId attackId,ref List<Common.GlobalWork.PartyCharaID> targetCharaIdList  )
	{
		// Skill_7 only when Normal reports one use and Skill_7 none.
		if ( GetAttackNum( Game.Utility.AttackId.Normal ) == 1 && GetAttackNum( Game.Utility.AttackId.Skill_7 ) == 0)
		{
			attackId = Game.Utility.AttackId.Skill_7;
		}
	}
	//勝負ターン
	private void judgeAct( ref Game.Utility.AttackId attackId,ref List<Common.GlobalWork.PartyCharaID> targetCharaIdList  )
	{
		// 1 means a Skill_2 bet and 2 a Skill_3 bet; 0 skips the block below.
		int choose = GetSaveCommonIntValue( BET_NUM );
		// The bet resolves only on an action where GetAttackNum reports exactly one Normal use, so
		// it depends on attack history rather than on attackCount.
		if ( GetSaveCommonIntValue( BET_NUM ) != 0 && GetAttackNum( Game.Utility.AttackId.Normal ) == 1 )
		{
			if ( choose == 1 )	//プレイヤー攻撃（桃2）の場合
			{
				// After a Skill_2 bet, Skill_4 only when A is lower; A 30 and B 50 give Skill_4,
				// and a tie gives Skill_5.
				if(GetSaveCommonIntValue( HP_RATE_A) < GetSaveCommonIntValue( HP_RATE_B))
				{
					attackId = Game.Utility.AttackId.Skill_4;//敵攻撃（絵馬1）
				}
				else
				{
					attackId = Game.Utility.AttackId.Skill_5;//敵封印（絵馬2）
				}
			}
			else if ( choose == 2 )	//プレイヤー封印（桃3）の場合
			{
				// After a Skill_3 bet the test is reversed: Skill_4 only when A is higher, and a
				// tie gives Skill_5.
				if( GetSaveCommonIntValue( HP_RATE_A )>GetSaveCommonIntValue( HP_RATE_B))
				{
					attackId = Game.Utility.AttackId.Skill_4;//敵攻撃（絵馬1）
				}
				else
				{
					attackId = Game.Utility.AttackId.Skill_5;//敵封印（絵馬2）
				}
			}
			// Cleared so the bet resolves once; later judge actions find 0 and stay Normal.
			SetSaveCommonIntValue( BET_NUM, 0 );//入力リセット
		}

	}
	//誰か倒れた場合
	private void LonelyAct( ref Game.Utility.AttackId attackId, ref List<Common.GlobalWork.PartyCharaID> targetCharaIdList )
	{
		// 30% chance of Skill_8 on each action, with no use limit.
		if ( CheckRandom( 30 ) )	//30%
		{
			attackId = Game.Utility.AttackId.Skill_8;
		}
	}

	/// <summary>
	/// 撤退時用の行動
	/// </summary>
	public override void AttackActionRunaway(ref Game.Utility.AttackId attackId, ref List<Common.GlobalWork.PartyCharaID> targetCharaIdList)
	{
		// 基底クラスの処理を実行
		base.AttackActionRunaway(ref attackId, ref targetCharaIdList);
	}

}
