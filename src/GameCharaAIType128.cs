/**
 * プレイヤー操作対象キャラのAI 
 *
 * @date 2014/08/01
 */
public class GameCharaAIType128 : GameCharaAIBase
{
	/**
	 * 
	 * @date 2014/08/01 
	 */
	public GameCharaAIType128 (GameCharaBase charaObj) : base (charaObj)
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
		// HP 30％まで50％で攻撃回数＋1、最大4回
		
		// 攻撃回数2回
		attackNum = 2;

		// HPが30％以下の場合は4回
		if (GetHpRate () <= 30) {
			// The 30% test must come before the 60% test; in the other order every HP of 60 or
			// less would stop at 3 actions.
			attackNum = 4;

		// HPが60％以下の場合は3回
		} else if (GetHpRate () <= 60) {
			// HP from 31 to 60 gives 3 actions, above 60 gives 2.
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
			// ウインドガスト  30ターン1回まで
			if (GetAttackNum (Game.Utility.AttackId.Skill_2, 30) == 0) {
				// With a 30-turn window this fires once when HP first drops to 60% or less and
				// takes priority over every other roll.
				attackId = Game.Utility.AttackId.Skill_2;
			
			// 50％の確率でギガスラッシュ
			} else if (rnd >= 50) {
				// ギガスラッシュ
				if (GetAttackNum (Game.Utility.AttackId.Skill_1, 1) <= 1) {
					// The test is <= 1 here, not == 0, so Skill_1 can be chosen while its count is
					// 0 or 1 in this window; the branch above HP 60 uses == 0.
					attackId = Game.Utility.AttackId.Skill_1;

				} else {
					// 通常攻撃
					attackId = Game.Utility.AttackId.Normal;
				}
			// 30％の確率でジャックナイフ  1ターン1回まで
			} else if (rnd >= 20 &&
			           GetAttackNum (Game.Utility.AttackId.Skill_3, 1) == 0) {
				// rnd 20 to 49 gives 30%; if Skill_3 was already used this turn the action falls
				// through to a normal attack.
				attackId = Game.Utility.AttackId.Skill_3;
			} else {
				// 通常攻撃
				attackId = Game.Utility.AttackId.Normal;
			}
		// HPが60％より多い場合
		} else {
		
			// 50％の確率でギガスラッシュ  1ターン1回まで 
			if (rnd >= 50) {
				// ギガスラッシュ
				if (GetAttackNum (Game.Utility.AttackId.Skill_1, 1) == 0) {
					// Above 60% HP, Skill_1 is limited to once per turn.
					attackId = Game.Utility.AttackId.Skill_1;
					
				} else {
					// 通常攻撃
					attackId = Game.Utility.AttackId.Normal;
				}
			
			// 30％の確率でジャックナイフ  1ターン1回まで
			} else if (rnd >= 20 &&
			           GetAttackNum (Game.Utility.AttackId.Skill_3, 1) == 0) {
				// If rnd is below 20, or Skill_3 is spent, the action is a normal attack.
				attackId = Game.Utility.AttackId.Skill_3;
			} else {
				// 通常攻撃
				attackId = Game.Utility.AttackId.Normal;
			}
		}
		// 攻撃対象にウエイト付け
		InitTargetWeight ();
		
		// 攻撃対象に対してターゲットするHP割合ウエイトを乗算
		MulTargetWeightHpLow (0.2f, 0.4f, 0.6f, 0.8f, 1);
		
		// 攻撃対象に対してターゲットする属性ウエイトを乗算
		MulTargetWeightAttribute (1.5f, 1);

		// 攻撃対象に対してターゲットする状態異常ウエイトを乗算
		MulTargetWeightCondition (0.3f, Game.Utility.conditionType.Paralysis);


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
