/**
 * プレイヤー操作対象キャラのAI 
 *
 * @date 2014/08/01
 */
public class GameCharaAIType134 : GameCharaAIBase
{
	/**
	 * 
	 * @date 2014/08/01 
	 */
	public GameCharaAIType134 (GameCharaBase charaObj) : base (charaObj)
	{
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
		// 生存している味方 1体：+2、 2体：+1
		
		// 生存している味方チェック
		
		// 攻撃回数
		attackNum = 1;
		
		// 味方生存数2体の場合、攻撃回数+1
		if (GetMyPartyAliveNum () == 2) {
			// The two ally checks are exclusive, so the result is 1, 2 or 3 actions; 3 or more
			// allies, or 0, keeps 1.
			attackNum = attackNum + 1;
		}

		// 味方生存数1体の場合、攻撃回数+2
		if (GetMyPartyAliveNum () == 1) {
			// Alone gives 1 + 2 = 3 actions.
			attackNum = attackNum + 2;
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
		if (CheckRandom (60)) {
			// スキル1（ハリケーン）1ターン1回まで 
			if (GetAttackNum (Game.Utility.AttackId.Skill_1, 1) == 0) {
				// CheckRandom(60) gives a 60% chance; Skill_1 is once per turn and falls back to a
				// normal attack.
				attackId = Game.Utility.AttackId.Skill_1;
				// 攻撃対象にウエイト付け
				InitTargetWeight ();

			} else {
				// 通常攻撃
				attackId = Game.Utility.AttackId.Normal;
				// 攻撃対象にウエイト付け
				InitTargetWeight ();
			}
		}else {
			// 通常攻撃
			attackId = Game.Utility.AttackId.Normal;
			
			// 攻撃対象にウエイト付け
			InitTargetWeight ();
		}

		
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
