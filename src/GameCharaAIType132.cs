/**
 * プレイヤー操作対象キャラのAI 
 *
 * @date 2014/08/06
 */
public class GameCharaAIType132 : GameCharaAIBase
{
	/**
	 * 
	 * @date 2014/08/06
	 */
	public GameCharaAIType132 (GameCharaBase charaObj) : base (charaObj)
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
		// HP30％まで50％で攻撃回数＋1、HP60％まで50％で攻撃回数＋1
		
		// 攻撃回数2回
		attackNum = 2;

		// HPが30％以下の場合は4回
		if (GetHpRate () <= 30) {
			// The 30% test comes first, so HP 30 or less gives 4 actions and HP 31 to 60 gives 3.
			attackNum = 4;

			// HPが60％以下の場合は3回
		} else if (GetHpRate () <= 60) {
			// Above 60% HP the result stays at 2.
			attackNum = 3;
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

		// 40％の確率でレッドスワンプ  3回まで
		//Hp60％以下で使用
		if (rnd >= 60) {
			// Both a low HP and an unused window are needed; otherwise this band gives a normal
			// attack.
			if (GetHpRate () <= 60 &&
			    GetAttackNum (Game.Utility.AttackId.Skill_1, 3) == 0) {
				// The limit window is 3 turns.
				attackId = Game.Utility.AttackId.Skill_1;
			} else {
				// 通常攻撃
				attackId = Game.Utility.AttackId.Normal;
			}
		// 40％の確率でフェアリーショット  2回まで
		} else if (rnd >= 20) {
			// The limit window is 2 turns.
			if (GetAttackNum (Game.Utility.AttackId.Skill_2, 2) == 0) {
				// When Skill_2 is spent this band picks Skill_4 instead of a normal attack.
				attackId = Game.Utility.AttackId.Skill_2;
			} else {
				// スキル4
				attackId = Game.Utility.AttackId.Skill_4;
			}
		// 20％の確率で大治療術
		} else {
			// Skill_3 has no usage limit.
			attackId = Game.Utility.AttackId.Skill_3;
		}
		// 攻撃対象にウエイト付け
		InitTargetWeight ();
		
		// 攻撃対象に対してターゲットする属性ウエイトを乗算
		MulTargetWeightAttribute (1.5f, 1);

		// 攻撃対象に対してターゲットする回復技ウエイトを乗算
		MulTargetWeightRecoveryType (1.5f);

		// 状態異常敵にターゲットする状態異常ウエイトを乗算
		MulTargetWeightCondition (0.6f, Game.Utility.conditionType.Poison);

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
