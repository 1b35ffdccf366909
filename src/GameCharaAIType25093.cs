/*
 * Drives a foe whose attacks grow with an anger value kept in a shared save slot over three-turn
 * cycles, with the turn modulo 3 giving 1, 2, 0. AttackStart zeroes stored anger at each cycle
 * start, loads it, and adds 20 each for damage, a passed clumsiness roll and item use. It then
 * picks a phase from the alive count. InitSkillStack fills m_skillStack from these flags,
 * InitAttackNum sizes the turn from it, and each AttackAction takes the next entry. Techniques 3
 * to 6 write this turn's gain back, and anger of 100 on a cycle's third turn sets KingInstruction.
 */
using System;
using System.Collections.Generic;

//####################################################################################################
public class GameCharaAIType25093 : GameCharaAIBase
{
	//----------------------------------------
	//攻撃回数関係
	//----------------------------------------
	const int	Alive2AttackNum			= 3;	//このAIの基本攻撃回数

	const int	Alive1AttackNum			= 3;	//このAIの基本攻撃回数

	//----------------------------------------
	//スキル使用条件に応じた確率関係
	//----------------------------------------
	const int	Alive3SkillUseRnd = 50;		//スキル『おいしょ』を使う確率

	//怒りカウントによる変更
	const int	Alive2AttackUpRnd = 40;		//攻撃回数を＋１させる確率
	const int	Alive1AttackUpRnd = 60;		//攻撃回数を＋１させる確率（怒りカウントの閾値にも使用）

	const int	AngerUseItem	= 20;		//味方や敵がアイテムを使った時
	const int	AngerDamage1	= 20;		//敵が叫ぶを使った時
	const int	AngerDamage2	= 20;		//敵が捨て身を使った時
	const int	AngerDamage3	= 20;		//敵がバーストを使った時

	/// <summary>
	/// Added, like each Anger constant, both to m_angerCnt and to m_angerAdd.
	/// </summary>
	const int	ClumsinessNum	= 20;		//おいしょスキルを使用した場合の怒り増分


	//----------------------------------------
	public enum enSaveSlot
	{
		/// <summary>
		/// Set to 1 on turn 1 and to 0 at every AttackStart.
		/// </summary>
		AliveUnit1,
		AliveUnit2,
		AngerCnt,
		/// <summary>
		/// Set to 1 when anger reaches 100 on a cycle's third turn; 25070 reads and clears this
		/// index.
		/// </summary>
		KingInstruction,
		ClumsinessFlg,
	}

	//----------------------------------------
	public enum enPhase
	{
		Alive3 = 0,
		Alive2,
		Alive1,
	}

	//----------------------------------------
	private int m_angerCnt;						//怒りメータ（１０倍数増しで処理）

	/// <summary>
	/// Anger gained this turn and not yet written back; setingSkill adds it to the stored value on
	/// the first technique from 3 to 6 and then zeroes it.
	/// </summary>
	private int m_angerAdd;

	private int m_nowTurn;
	private enPhase m_Phase;

	private int m_attackCnt;

	private int[] m_skillStack = new int[8];

	/// <summary>
	/// This turn's damage, item-use and clumsiness results; reset in AttackStart and read by
	/// InitSkillStack and InitAttackNum.
	/// </summary>
	private bool	m_bIsDamage = false;
	private bool	m_bIsItemUse = false;
	private bool	m_bIsClumsiness = false;
	//----------------------------------------
	//配列の一番最初は skillStack[0]、2番目は skillStack[1] ……と呼びます！
	//----------------------------------------

	//--------------------------------------------------------------------------------
	public GameCharaAIType25093(GameCharaBase charaObj)
		: base(charaObj)
	{
		m_angerCnt = 0;
		m_angerAdd = 0;
		m_nowTurn = GetTurnNow();
		m_Phase = enPhase.Alive3;

		m_attackCnt = 0;
		for (int i = 0; i < 8; ++i) { m_skillStack[i] = 0; }

		// Turn 1 resets all five slots, so anger and KingInstruction start from 0.
		if ( 1 == m_nowTurn ) {
			SetSaveCommonIntValue( (Int32)enSaveSlot.AliveUnit1, 1 );
			SetSaveCommonIntValue( (Int32)enSaveSlot.AliveUnit2, 1 );
			SetSaveCommonIntValue( (Int32)enSaveSlot.AngerCnt, 0 );
			SetSaveCommonIntValue( (Int32)enSaveSlot.KingInstruction, 0 );
			SetSaveCommonIntValue( (Int32)enSaveSlot.ClumsinessFlg, 0 );		//『おいしょスキル』使用したか確認するフラグ
		}

	}

	//--------------------------------------------------------------------------------
	public override void AttackStart(ref Int32 attackNum)
	{
		m_attackCnt = 0;
		m_angerAdd = 0;
		m_bIsDamage = false;
		m_bIsItemUse = false;
		m_bIsClumsiness = false;
		for (int i = 0; i < 8; ++i) { m_skillStack[i] = 0; }

		m_nowTurn = GetTurnNow();

		SetSaveCommonIntValue( (Int32)enSaveSlot.AliveUnit1, 0 );
		SetSaveCommonIntValue( (Int32)enSaveSlot.AliveUnit2, 0 );

		// Turn 4 gives 1 (cycle turn 1), turn 5 gives 2 and turn 6 gives 0 (cycle turn 3).
		Int32 modNum = (m_nowTurn % 3);
		//3ターン毎に怒りメーターを０に戻す
		if(modNum == 1){
			m_angerCnt = 0;
			// The stored anger is zeroed before the load below, so each cycle starts from 0.
			SetSaveCommonIntValue( (Int32)enSaveSlot.AngerCnt, m_angerCnt );
		} else{}

		//怒りメータのロード
		m_angerCnt = GetSaveCommonIntValue( (Int32)enSaveSlot.AngerCnt );

		//履歴を見てダメ―ジ絶叫捨て身の判定を行う
		List<TurnHistory> turnHistory = GetGameCharaAITurnHistory();
		// Needs at least two history entries, and the second-to-last one must hold any
		// damageHistory entry; each case adds the same 20.
		if(turnHistory != null && turnHistory.Count > 1 && turnHistory[turnHistory.Count - 2].damageHistory.Count > 0){
			//１ターン前の履歴のダメージ値が０以上の場合
			//ダメージを受けたことを記録する。
			m_bIsDamage = true;
			switch(modNum){
				//1T目
				case 1:
					m_angerAdd += AngerDamage1;
					m_angerCnt += AngerDamage1;
				break;
				//2T目
				case 2:
					m_angerAdd += AngerDamage2;
					m_angerCnt += AngerDamage2;
				break;
				//3T目⇒次のターンは0Tになっているため1T目として判定
				case 0:
					m_angerAdd += AngerDamage3;
					m_angerCnt += AngerDamage3;
				break;
			}
		}

		/***********************************************
			怒りメーターは「行動しようとした」段階で加算する
			
			・結果として自停止してしまった場合でも加算される
		************************************************/

		//行動しようとした場合に怒り増加(1ターン完全システムスキップするので)
		if ( m_nowTurn > 1 ) {

			switch(modNum) {
				//1T目は補正不可能なので除外
				case 1:
				// Cases 1 and 2 share this roll, and turn 1 is excluded by the enclosing check;
				// case 0 leaves ClumsinessFlg as an earlier turn set it.
				case 2:
					if( CheckRandom(Alive3SkillUseRnd) == true ) {

						//共通キャッシュからおいしょスキル使用確認を行う↓
						SetSaveCommonIntValue( (Int32)enSaveSlot.ClumsinessFlg, 1 );
						m_angerAdd += ClumsinessNum;
						m_angerCnt += ClumsinessNum;
						m_bIsClumsiness = true;

					} else {

						//共通キャッシュからおいしょスキル使用確認を行う↓
						SetSaveCommonIntValue( (Int32)enSaveSlot.ClumsinessFlg, 0 );

					}

				break;
				case 0:

				break;
			}

		}
		
		//アイテム使用確認（1TもOK）
		m_bIsItemUse = IsTargetItemUse(0);			//0＝自分1＝世界
		// Item use adds 20 on every turn, including turn 1.
		if(m_bIsItemUse == true){
			m_angerAdd += AngerUseItem;
			m_angerCnt += AngerUseItem;
		}else{
		}

		//生きてるキャラ数にてフェイズを判定
		int	liveNum = GetMyPartyAliveNum();
		// Any count other than 1 or 2 falls to Alive3, the only phase that uses the anger flags.
		if		( liveNum == 1	)	{ m_Phase = enPhase.Alive1; }
		else if ( liveNum == 2	)	{ m_Phase = enPhase.Alive2; }
		else						{ m_Phase = enPhase.Alive3; }

		// Must run after all anger and flag updates; InitAttackNum counts the entries placed here.
		InitSkillStack();
		attackNum = InitAttackNum();
	}
	//--------------------------------------------------------------------------------
	public void InitSkillStack()
	{
		// Next free stack index; on cycle turns 1 and 2, the entries below it stay 0 and run as
		// Normal.
		Int32	stackNum = 1;

		if ( m_Phase == enPhase.Alive1 ) {
			for (int i = 0; i < 8; ++i) { m_skillStack[i] = 0; }	//0クリア

			// Alive1 and Alive2 put one technique on the first action and ignore anger and the
			// flags.
			m_skillStack[0] = 8;			//『ガブリレス(全体攻撃)』『お坊ブリレス』

			//スタック詰め完了


		} else if ( m_Phase == enPhase.Alive2 ) {
			for (int i = 0; i < 8; ++i) { m_skillStack[i] = 0; }	//0クリア

			m_skillStack[0] = 7;			//RageCmdType8 残置：予備

			//スタック詰め完了


		} else {
			//3ターン毎に怒りメーターを０に戻す算出値を再度使用
			Int32 modNum = (m_nowTurn % 3);
			//***←ｽｷﾙｽﾀｯｸに搭載する技の順序をここで設定しておく
			switch(modNum) {
				//1T目
				case 1:
					// Worked for turn 4 with damage, clumsiness, item use and anger 60: stackNum
					// goes 2 then 3, and entries 3, 4 and 5 get 4, 3 and 2. InitAttackNum gives 2
					// + 1 + 1 + 3 = 7, so the actions run Normal three times, then Skill_4,
					// Skill_3, Skill_2 and Normal.
					stackNum = stackNum + 1;
					if( m_bIsClumsiness == true ) {
						stackNum = stackNum + 1;
					}
					if	( m_bIsDamage == true ) {
						m_skillStack[stackNum] = 4;									//ゲクトル 4 ダメージを受けると使用
						stackNum = stackNum + 1;
					}
					if	( m_bIsItemUse == true ) {
						m_skillStack[stackNum] = 3;									//パリィ 3 キラ盾(アイテム使用)で使用
						stackNum = stackNum + 1;
					}
					// The threshold is Alive1AttackUpRnd, 60, reachable in one cycle turn only
					// with all three 20-point gains.
					if	( m_angerCnt >= Alive1AttackUpRnd ) {
						m_skillStack[stackNum] = 2;									//グスタ 2
						stackNum = stackNum + 1;
					}
				break;
				//2T目
				case 2:
					// On cycle turn 2 filling starts at index 1, so the first action is Normal.
					if	( m_bIsDamage == true ) {
						m_skillStack[stackNum] = 5;									//ギアゴ 5 ダメージを受けると使用
						stackNum = stackNum + 1;
					}
					if	( m_bIsItemUse == true ) {
						m_skillStack[stackNum] = 3;									//パリィ 3 キラ盾(アイテム使用)
						stackNum = stackNum + 1;
					}
					if	( m_angerCnt >= Alive1AttackUpRnd ) {
						m_skillStack[stackNum] = 2;									//グスタ 2ダメージでヤバい
						stackNum = stackNum + 1;
					}
				break;
				//3T目⇒次のターンは0Tになっているため1T目として判定
				case 0:

					//ダメージの有無でスタート位置を決定する
					if	( m_bIsDamage == true ) {
						// On cycle turn 3, index 0 is filled first, with technique 6 after damage
						// or 0 otherwise, and filling resumes at index 1.
						m_skillStack[0] = 6;										//ギガトロ
						stackNum = 0;
						stackNum = stackNum + 1;
					}else {
						m_skillStack[0] = 0;
						stackNum = 0;
						stackNum = stackNum + 1;
					}

					if	( m_bIsItemUse == true ) {
						m_skillStack[stackNum] = 3;									//パリィ 3 キラ盾(アイテム使用)
						stackNum = stackNum + 1;
					}

					//怒りが一定値に達していない場合は
					if(m_angerCnt < Alive1AttackUpRnd) {
						//ノーマル確定
						if(stackNum == 0){stackNum = stackNum + 1;}
					}else {
						//グガイヤ被る場合は↓へ
						if( GetAttackNum( Game.Utility.AttackId.Skill_2, 2) > 0 ){

							//グサイヤがダブって無い場合、1ターン毎に交互パターンへ
							m_skillStack[stackNum] = 0;
							// This 0 is a Normal that InitAttackNum does not count, so it shifts
							// later entries by one without adding an attack.
							stackNum = stackNum + 1;
						}
						else {
							// Technique 2 maps to Skill_2 in setingSkill.
							m_skillStack[stackNum] = 2;								//グスタ 2
							stackNum = stackNum + 1;
						}

						// Worked: stored anger 80 plus 20 for damage makes 100, so technique 1
						// follows and KingInstruction becomes 1 for AI 25070's next AttackStart.
						if( m_angerCnt >= 100 ) {
						//怒りが激昂を超えた時
							m_skillStack[stackNum] = 1;								//激昂 1
							//グサイヤをP1個で打ってくるので怒り+10持続
							SetSaveCommonIntValue( (Int32)enSaveSlot.KingInstruction, 1 );		//シーンを跨いで保存!

							stackNum = stackNum + 1;

						} else {
						}
					}
				break;
			}
		}
	}
	//--------------------------------------------------------------------------------
	public Int32 InitAttackNum()
	{
		// Base count; Alive3 adds to it, while Alive2 and Alive1 replace it.
		Int32 finalAttackNum = 2;

		if(m_Phase == enPhase.Alive3)
		{
			//3ターンに一回確定で攻撃回数＋１
			Int32 modNum = (m_nowTurn % 3);
			if(modNum == 1)
			{
				//1T目
				finalAttackNum = finalAttackNum + 1;
				if(m_bIsClumsiness == true){
					finalAttackNum = finalAttackNum + 1;
				} else {
				}
			}
			// Each nonzero entry adds one attack. On cycle turn 1 the +1 and the clumsiness +1
			// match the skipped leading entries, so in Alive3 every placed technique falls within
			// the attack count.
			for (int i = 0; i < 8; ++i) { if( m_skillStack[i] != 0 ){ finalAttackNum = finalAttackNum + 1; } }
			return finalAttackNum;
		}
		else if(m_Phase == enPhase.Alive2)
		{
			finalAttackNum = Alive2AttackNum;

			// Alive2 and Alive1 ignore the stack count; they get 3 attacks plus one more when the
			// CheckRandom roll passes.
			if(CheckRandom(Alive2AttackUpRnd) == true ){
			//↑40%で攻撃回数+1回
				finalAttackNum = finalAttackNum + 1;
			} else {
			}
			return finalAttackNum;
		}
		else if(m_Phase == enPhase.Alive1)
		{
			finalAttackNum = Alive1AttackNum;

			//60%で攻撃回数＋１！！
			if(CheckRandom(Alive1AttackUpRnd) == true){
				finalAttackNum = finalAttackNum + 1;
			} else {}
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

		//**************************************************
		//おいしょ	等　を村１から実装
		//**************************************************

		Game.Utility.AttackId attackId = Game.Utility.AttackId.Normal;

		//スキルスタックにつまれた techNo から攻撃アクションを決定する		

		Int32 techNo = m_skillStack[m_attackCnt];
		// Techniques 1 to 8 map directly to Skill_1 to Skill_8, with no GetAttackNum check; only 3
		// to 6 also write anger back.
		switch( techNo ) {
			case 0	: attackId = Game.Utility.AttackId.Normal;		break;
			case 1	: attackId = Game.Utility.AttackId.Skill_1;		break;

			case 2	: attackId = Game.Utility.AttackId.Skill_2;		break;
			case 3	: attackId = Game.Utility.AttackId.Skill_3;
						{

							//怒り条件を跨いで使用可能なので共通キャッシュからロード⇒更新
							Int32 loadCnt = 0;

							loadCnt = loadCnt + GetSaveCommonIntValue( (Int32)enSaveSlot.AngerCnt );	//共通キャッシュ
							// Worked: stored 40 and m_angerAdd 20 write 60. m_angerAdd is then 0,
							// so a second technique from 3 to 6 in the same turn rewrites 60
							// unchanged. If no such technique is drawn this turn, the turn's anger
							// gain never reaches the slot.
							Int32 updateCnt = m_angerAdd + loadCnt;
							SetSaveCommonIntValue( (Int32)enSaveSlot.AngerCnt, updateCnt);				//共通キャッシュ
							m_angerAdd = 0;
						}
						break;
			case 4	: attackId = Game.Utility.AttackId.Skill_4;
				//怒り条件を跨いで使用可能なので共通キャッシュからロード⇒更新
				{
					Int32 loadCnt = 0;

					loadCnt = loadCnt + GetSaveCommonIntValue( (Int32)enSaveSlot.AngerCnt );	//共通キャッシュ
					Int32 updateCnt = m_angerAdd + loadCnt;
					SetSaveCommonIntValue( (Int32)enSaveSlot.AngerCnt, updateCnt);				//共通キャッシュ
					m_angerAdd = 0;
				}
				break;
			case 5	: attackId = Game.Utility.AttackId.Skill_5;
				//怒り条件を跨いで使用可能なので共通キャッシュからロード⇒更新
				{
					Int32 loadCnt = 0;

					loadCnt = loadCnt + GetSaveCommonIntValue( (Int32)enSaveSlot.AngerCnt );	//共通キャッシュ
					Int32 updateCnt = m_angerAdd + loadCnt;
					SetSaveCommonIntValue( (Int32)enSaveSlot.AngerCnt, updateCnt);				//共通キャッシュ
					m_angerAdd = 0;
				}
				break;
			case 6	: attackId = Game.Utility.AttackId.Skill_6;
				//怒り条件を跨いで使用可能なので共通キャッシュからロード⇒更新
				{
					Int32 loadCnt = 0;

					loadCnt = loadCnt + GetSaveCommonIntValue( (Int32)enSaveSlot.AngerCnt );	//共通キャッシュ
					Int32 updateCnt = m_angerAdd + loadCnt;
					SetSaveCommonIntValue( (Int32)enSaveSlot.AngerCnt, updateCnt);				//共通キャッシュ
					m_angerAdd = 0;
				}
				break;
			case 7	: attackId = Game.Utility.AttackId.Skill_7;		break;
			case 8	: attackId = Game.Utility.AttackId.Skill_8;		break;

			default: attackId = Game.Utility.AttackId.Normal;		break;
		}

		return attackId;
	}


}
