/**
 * プレイヤー操作対象キャラのAI 
 *
 * @date 2014/08/06
 */
public class GameCharaAIType131 : GameCharaAIBase
{
	/**
	 * 
	 * @date 2014/08/06
	 */
	public GameCharaAIType131 (GameCharaBase charaObj) : base (charaObj)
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
		// Hp50％まで50％で攻撃回数＋1、
				
		// 攻撃回数2回
		attackNum = 2;

		// HPが50％以下の場合は3回
		if (GetHpRate () <= 50) {
			// This sets the value and does not add, so the ally bonus below is added on top: 3
			// actions, or 4 as the last survivor.
			attackNum = 3;
		}

		// 味方残り1体の場合、1回攻撃回数増加
		if (GetMyPartyAliveNum () == 1) {
			// The bonus stacks with the HP rule, for example HP 40 and alone gives 3 + 1 = 4; at
			// full HP and alone it gives 3.
			attackNum = attackNum + 1;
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
		// ランダム値取得
		int rnd = UnityEngine.Random.Range (0, 100);

		// 40％の確率で魔神の吐息 2回まで
		if (rnd >= 60) {
			// The limit window is 2 turns.
			if (GetAttackNum (Game.Utility.AttackId.Skill_1, 2) == 0) {
				// rnd 60 to 99 gives 40%.
				attackId = Game.Utility.AttackId.Skill_1;
			} else {
				// 通常攻撃
				attackId = Game.Utility.AttackId.Normal;
			}
		// 40％の確率で魔王の波動  5回まで
		} else if (rnd >= 20) {
			// The limit window is 5 turns.
			if (GetAttackNum (Game.Utility.AttackId.Skill_2, 5) == 0) {
			// rnd 20 to 59 gives 40%.
			attackId = Game.Utility.AttackId.Skill_2;
			} else {
				// 通常攻撃
				attackId = Game.Utility.AttackId.Normal;
			}
		// 20％の確率で集中治療
		} else { 
			// 集中治療　制限無し
			attackId = Game.Utility.AttackId.Skill_3;
		}
		// 攻撃対象にウエイト付け
		InitTargetWeight ();
		
		// 攻撃対象に対してターゲットするHP割合のウエイトを乗算
		MulTargetWeightHpLow (1, 0.8f, 0.6f, 0.4f, 0.2f);

		// 攻撃対象に対してターゲットする属性ウエイトを乗算
		MulTargetWeightAttribute (1.5f, 1);

		// 攻撃対象に対してターゲットする回復技ウエイトを乗算
		MulTargetWeightRecoveryType (1.5f);

		// 攻撃対象に対してターゲットする状態異常ウエイトを乗算
		MulTargetWeightCondition (0.2f, Game.Utility.conditionType.Darkness);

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
