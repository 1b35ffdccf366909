/**
 * プレイヤー操作対象キャラのAI 
 *
 * @date 2014/08/06
 */
public class GameCharaAIType141 : GameCharaAIBase
{
	//  ユニット数セーブ領域ID
	private int			enSaveIdPlayerUnitNum;

	//  溜め開始ターンセーブ領域ID
	private int			enSaveIdCharge = 2;

	//  この値未満のHPならチャージブレイク発生
	private int			ChargeBreakHP = 80;

	//  行動ローテーション終了ターン
	private int			EndTurn = 20;

	//スキルを使用したかどうか
	//完全な攻撃待機かどうか
	private bool		b_IsSkillWait = false;

	//HP割合
	private int			hpRate = 100;

	//ターン数
	private int			turnNow = 1;

	//全体攻撃を行うかを決める判定
	private bool		b_AttackAll = false;

	//怯み攻撃を行うかを決める判定
	private bool		b_Falter = false;

	//ダメージを受けたかどうか
	private bool		b_DamageTurn = false;

	/**
	 * 
	 * @date 2014/12/17 
	 */
	public GameCharaAIType141 (GameCharaBase charaObj) : base (charaObj)
	{
		//１ターン目からスキル使用判定
		b_IsSkillWait = false;
		// State from the last turn is reset here; AttackStart overwrites hpRate and turnNow at
		// every turn.
		hpRate = 100;		//HP初期化
		// The turn count used to pick an action in AttackAction is the value AttackStart stores
		// here, not one read again later.
		turnNow = 1;		//現在のターン数
		// The all-target flag and the flinch flag are set only in case 0 of AttackStart, so they
		// keep their values until the next case-0 turn.
		b_AttackAll = false;//全体攻撃判定
		// The flinch flag is likewise kept until the next case-0 turn.
		b_Falter = false;	//怯み攻撃判定
		// The damage flag is recomputed at every AttackStart.
		b_DamageTurn = false;

		// セーブ領域に現在のユニットの数保存
		int num = GetTargetAliveNum();
		// The first alive count is stored so that the first AttackStart has a value to compare
		// with.
		SetSaveCommonIntValue (enSaveIdPlayerUnitNum, num);

		//１ターン目ならチャージ解除
		if (GetTurnNow () == 1) {
			// 溜め開始ターンのセーブ領域初期化
			SetSaveCommonIntValue (enSaveIdCharge, 0);
		}
		
		// ターゲットウエイト初期化
		InitTargetWeight();
	}
	
	#region メソッド

	/**
	 * ターン最初に行うAI処理
	 * 
	 * @date 2014/09/29 
	 * @param  ref int attackNum 攻撃回数
	 */
	public override void AttackStart (ref int attackNum)
	{
		// HP確認
		hpRate = GetHpRate ();
		
		// 現在のターン数
		turnNow = GetTurnNow ();

		// 保存したユニットの数取得
		int saveNum = GetSaveCommonIntValue (enSaveIdPlayerUnitNum);
		//現在のユニットの数を取得
		int num = GetTargetAliveNum();
		//ユニットの数が減っていればダメージを受けたターン
		if (num < saveNum) {
			//ダメージを受けたターンかどうか
			b_DamageTurn = true;
		} else {
			//ダメージを受けていないターン
			b_DamageTurn = false;
		}
		//現在のユニットの数を保存
		num = GetTargetAliveNum();
		// Saving after the comparison means each turn is compared with the count from the turn
		// before.
		SetSaveCommonIntValue (enSaveIdPlayerUnitNum, num);

		// 終了ターン以降
		if (turnNow >= EndTurn) 
		{
			//ターン修正
			turnNow = EndTurn;
			// 攻撃回数
			attackNum = 1;
			// From EndTurn on, turnNow is held at EndTurn, which makes AttackAction always choose
			// a normal attack.
			return;
		}

		// ローテーション処理 4回で一周
		turnNow = turnNow % 4;
		// ダメージを受けたターンかどうか
		if (b_DamageTurn) {
			//ダメージを受けたターンの攻撃回数
			attackNum = 1;
			//ダメージを受けたターンかどうか
			b_DamageTurn = true;
		}else{
			//ダメージを受けたターンではない
			b_DamageTurn = false;
			// turnNow is reduced mod 4 before the switch, so the cases repeat in the order 1, 2,
			// 3, 0; for example turn 8 gives 0 and turn 9 gives 1.
			switch ( turnNow )
			{
				//成長待機シーン
			case 1:
				//デフォルトの攻撃回数
				attackNum = 3;
				// 30%でロングブレス(攻撃回数5回)
				if (CheckRandom (30)) {
					// スキル1 攻撃回数5回
					attackNum = 5;
				}

				// 溜めこみなし
				SetSaveCommonIntValue (enSaveIdCharge, 0);
				// Case 1 clears the charge flag, so a charge does not carry into a new cycle.
				break;
				//ドロン状態前のチャージ
			case 2:
				//攻撃回数１回
				attackNum = 1;
				// 溜めこみあり
				SetSaveCommonIntValue (enSaveIdCharge, 1);
				// The charge flag is set during the two setup turns.
				break;

				//ここからドロン状態
			case 3:
				//攻撃回数１回
				attackNum = 1;
				// 溜めこみあり
				SetSaveCommonIntValue (enSaveIdCharge, 1);
				// Set again in case 3, so the flag is 1 when case 0 runs.
				break;
			// Case 0 reads the charge flag saved on the turns before; a damage turn skips the
			// switch, and the flag is left as it was.
			case 0: // ドロン攻撃
				// 溜め込んでいない場合は、普通に攻撃
				int chargezero = GetSaveCommonIntValue (enSaveIdCharge);

				// チャージブレイクかどうか判定する
				if (chargezero == 1) 
				{
					// Below 80% HP the charge is broken: 1 action with the flinch attack.
					if(hpRate < ChargeBreakHP)
					{
						// チャージブレイク
						attackNum = 1;
						// The all-target flag is turned off for the flinch attack.
						b_AttackAll = false;
						// AttackAction reads this flag to pick Skill_3.
						b_Falter = true;
					}
					else
					{
						// ドロン攻撃
						attackNum = 2;
						// Of the 2 actions, the first is a normal attack; the second sees that a
						// normal attack was already used this turn and picks Skill_4.
						b_AttackAll = true;
						// The flinch flag is turned off for the all-target attack.
						b_Falter = false;
					}
				}
				else 
				{
					//通常攻撃
					attackNum = 1;
					// Both flags are turned off, so case 0 in AttackAction keeps the normal
					// attack.
					b_AttackAll = false;
					// Only a normal attack is left for this turn.
					b_Falter = false;
				}

				// 溜めこみなしに戻す
				SetSaveCommonIntValue (enSaveIdCharge, 0);
				// The charge flag is cleared after every case-0 turn.
				break;
			}
		}
	}
	
	/**
	 * 攻撃時に行うAI処理
	 * 
	 * @date 2014/09/29 
	 * @param  ref Game.Utility.AttackId attackId 攻撃ID
	 * @param  ref List<Common.GlobalWork.PartyCharaID> targetCharaIdList ターゲットキャラのID
	 */
	public override void AttackAction (ref Game.Utility.AttackId attackId, ref System.Collections.Generic.List<Common.GlobalWork.PartyCharaID> targetCharaIdList)
	{
		//このターンで通常攻撃を使用しているかどうか
		if (GetAttackNum (Game.Utility.AttackId.Normal, 1) == 0) {
			//通常攻撃は使っていない
			b_IsSkillWait = false;
		} else {
			//通常攻撃を使っている
			b_IsSkillWait = true;
		}

		// デフォ通常攻撃
		attackId = Game.Utility.AttackId.Normal;
		
		//終了ターンかダメージを受けたターンかどうか
		if (turnNow == EndTurn || b_DamageTurn) 
		{
			// 通常攻撃
			attackId = Game.Utility.AttackId.Normal;
		}
		else
		{
			// 成長中かどうか
			switch ( turnNow )
			{
				//成長初期
			case 1:
				// 通常攻撃
				attackId = Game.Utility.AttackId.Normal;
				// Case 1 only uses normal attacks, even for the 5-action turn.
				break;

				//ドロン前の溜め
			case 2:
				// 自身の子供の呼び出し
				attackId = Game.Utility.AttackId.Skill_2;
				// Cases 2 and 3 both pick Skill_2.
				break;

				//ドロン状態
			case 3:
				// スキル2
				attackId = Game.Utility.AttackId.Skill_2;
				// This is the same skill as in case 2.
				break;

				//ドロン状態
			case 0:
				//全体攻撃判定の場合
				if (b_AttackAll)
				{
					//使用した状態かどうか
					if (b_IsSkillWait)
					{
						// 全攻撃ブレス使用
						attackId = Game.Utility.AttackId.Skill_4;
					}
					else
					{
						// 通常攻撃
						attackId = Game.Utility.AttackId.Normal;
					}
				}
				//怯み攻撃判定の場合
				else if(b_Falter)
				{
					// 怯み後の攻撃
					attackId = Game.Utility.AttackId.Skill_3;
				}
				// With neither flag set, attackId stays at the default normal attack.
				break;
			}
		}


		// ターゲットウエイト初期化
		InitTargetWeight ();

		// ターゲットのキャラIDリストを取得  1体選択の場合はターゲットウエイトによる振り分け、全体攻撃の場合はリストの頭から1体分配列ポインタを進めてターゲットを指定
		targetCharaIdList = GetAttackTargetCharaId (attackId);


		// 攻撃ID履歴格納
		AddTurnHistory (attackId);
	}

	/**
	 * 逃走中に攻撃時に行うAI処理
	 * 
	 * @date 2014/09/29 
	 * @param  ref Game.Utility.AttackId attackId 攻撃ID
	 * @param  ref List<Common.GlobalWork.PartyCharaID> targetCharaIdList ターゲットキャラのID
	 */
	public override void AttackActionRunaway (ref Game.Utility.AttackId attackId, ref System.Collections.Generic.List<Common.GlobalWork.PartyCharaID> targetCharaIdList)
	{
        // Fleeing behaviour is left to the base class.
        base.AttackActionRunaway(ref attackId, ref targetCharaIdList);
	}

	#endregion

}
