/**
 * プレイヤー操作対象キャラのAI 
 *
 * @date 2014/08/06
 */
public class GameCharaAIType137 : GameCharaAIBase
{
	/**
	 * 
	 * @date 2014/08/06
	 */
	public GameCharaAIType137 (GameCharaBase charaObj) : base (charaObj)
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
		// Hp30％ 50％で攻撃回数＋1 Hp60％ 50％で攻撃回数＋1
		
		// 攻撃回数2回
		attackNum = 2;

		// HPが30％以下の場合は4回
		if (GetHpRate () <= 30) {
			// The 30% test comes first: HP 30 or less gives 4 actions, 31 to 60 gives 3, above 60
			// gives 2.
			attackNum = 4;

		// HPが60％以下の場合は3回
		} else if (GetHpRate () <= 60) {
			// The else-if means this band only covers HP from 31 to 60.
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

		// 30％の確率で昇天、1回まで
		if (rnd >= 70) {
			// Skill_1 is limited to once per turn.
			if (GetAttackNum (Game.Utility.AttackId.Skill_1, 1) == 0) {
				// rnd 70 to 99 gives 30%.
				attackId = Game.Utility.AttackId.Skill_1;
			} else {
				// 通常攻撃
				attackId = Game.Utility.AttackId.Normal;
			}
		// 40％の確率で醜毒針 Hp50％、2回まで
		} else if (rnd >= 30) {
			// Both HP at 50% or less and an unused 2-turn window are needed.
			if (GetHpRate () <= 50 &&
			    GetAttackNum (Game.Utility.AttackId.Skill_2, 2) == 0) {
				// Otherwise this band gives a normal attack.
				attackId = Game.Utility.AttackId.Skill_2;
				} else {
					// 通常攻撃
					attackId = Game.Utility.AttackId.Normal;
				}
		// 30％の確率でレスキューフォーム、5回まで
		} else {
			// The limit window is 5 turns.
			if (GetAttackNum (Game.Utility.AttackId.Skill_3, 5) == 0) {
				// rnd below 30 gives 30%.
				attackId = Game.Utility.AttackId.Skill_3;
			} else {
				// 通常攻撃
				attackId = Game.Utility.AttackId.Normal;
			}
		}
		// 攻撃対象にウエイト付け
		InitTargetWeight ();

		// 攻撃対象に対してターゲットする属性ウエイトを乗算
		MulTargetWeightAttribute (1.5f, 1);

		// 攻撃対象に対してターゲットする回復技ウエイトを乗算
		MulTargetWeightRecoveryType (1.5f);

		// 攻撃対象に対してターゲットする状態異常ウエイトを乗算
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
