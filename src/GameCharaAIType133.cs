/**
 * プレイヤー操作対象キャラのAI 
 *
 * @date 2014/08/06
 */
public class GameCharaAIType133 : GameCharaAIBase
{
	/**
	 * 
	 * @date 2014/08/06
	 */
	public GameCharaAIType133 (GameCharaBase charaObj) : base (charaObj)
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
		
		// HPが60％以下の場合
		if (GetHpRate() <= 60) {
			// レッドスワンプ  30ターン1回まで
			if (GetAttackNum (Game.Utility.AttackId.Skill_2, 30) == 0) {
				// With a 30-turn window this fires once when HP first drops to 60% or less and
				// takes priority over every other roll.
				attackId = Game.Utility.AttackId.Skill_2;

			// 50％の確率でフェアリーショット  1ターン1回まで 
			} else if (rnd >= 50) {
				// フェアリーショット
				if (GetAttackNum (Game.Utility.AttackId.Skill_1, 1) == 0) {
					// Skill_1 is limited to once per turn.
					attackId = Game.Utility.AttackId.Skill_1;
					
				} else {
					// 通常攻撃
					attackId = Game.Utility.AttackId.Normal;
				}

			// 20％の確率で治療術  3ターン1回まで
			} else if (rnd >= 30 &&
			           GetAttackNum (Game.Utility.AttackId.Skill_3, 3) == 0) {
				// rnd 30 to 49 gives 20%, with a 3-turn window.
				attackId = Game.Utility.AttackId.Skill_3;
			} else {
				// 通常攻撃
				attackId = Game.Utility.AttackId.Normal;
			}
		// HPが60％より多い場合
		} else {
						
			// 50％の確率でフェアリーショット  1ターン1回まで 
			if (rnd >= 50) {
				// フェアリーショット
				if (GetAttackNum (Game.Utility.AttackId.Skill_1, 1) == 0) {
					// Above 60% HP the same rolls apply, without the Skill_2 priority.
					attackId = Game.Utility.AttackId.Skill_1;
					
				} else {
					// 通常攻撃
					attackId = Game.Utility.AttackId.Normal;
				}

			// 20％の確率で治療術  3ターン1回まで 
			} else if (rnd >= 30 &&
			           GetAttackNum (Game.Utility.AttackId.Skill_3, 3) == 0) {
				// If rnd is below 30, or Skill_3 is spent, the action is a normal attack.
				attackId = Game.Utility.AttackId.Skill_3;
			} else {
				// 通常攻撃
				attackId = Game.Utility.AttackId.Normal;
			}
		}
		// 攻撃対象にウエイト付け
		InitTargetWeight ();

		// 攻撃対象に対してターゲットするHP割合のウエイトを乗算
		MulTargetWeightHpLow (1, 0.8f, 0.6f, 0.4f, 0.2f);

		// 攻撃対象に対してターゲットする属性ウエイトを乗算
		MulTargetWeightAttribute (1.5f, 1);

		// 攻撃対象に対してターゲットする回復技ウエイトを乗算
		MulTargetWeightRecoveryType (1.5f);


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
