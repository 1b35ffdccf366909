/**
 * プレイヤー操作対象キャラのAI 
 *
 * @date 2014/08/06
 */
public class GameCharaAIType129 : GameCharaAIBase
{
	/**
	 * 
	 * @date 2014/08/06
	 */
	public GameCharaAIType129 (GameCharaBase charaObj) : base (charaObj)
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
		// Hp35％まで50％で攻撃回数＋１、Hp70％まで50％で攻撃回数＋1
		
		// 攻撃回数2回
		attackNum = 2;

		// HPが35％以下の場合は4回
		if (GetHpRate () <= 35) {
			// A check at 35% or less must come first; at exactly 35 HP the result is 4 actions,
			// from 36 to 70 it is 3.
			attackNum = 4;

			// HPが70％以下の場合は3回
		} else if (GetHpRate () <= 70) {
			// Above 70% HP the base of 2 actions stands.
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

		// 50％の確率で妖術  1ターン1回まで
		// Hp60％以下で使用
		if (rnd >= 50) {
			// A 50% roll alone is not enough; HP must also be at 60% or less, otherwise this band
			// becomes a normal attack.
			if (GetHpRate() <= 60 &&
			    GetAttackNum (Game.Utility.AttackId.Skill_1, 1) == 0) {
				// Both conditions are needed; failing either one gives a normal attack.
				attackId = Game.Utility.AttackId.Skill_1;
			} else {
			// 通常攻撃
			attackId = Game.Utility.AttackId.Normal;
			}
		// 30％の確率で雪風魔術
		} else if (rnd >= 20) {
			// One use allowed in any 3-turn window.
			if (GetAttackNum (Game.Utility.AttackId.Skill_2, 3) == 0) {
			// Any roll from 20 to 49 falls here.
			attackId = Game.Utility.AttackId.Skill_2;
			} else {
				// 通常攻撃
				attackId = Game.Utility.AttackId.Normal;
			}
		// 20％の確率で死神召喚
		} else {
			// Skill_3 has no usage limit, so rnd below 20 always picks it.
			attackId = Game.Utility.AttackId.Skill_3;
		}
		// 攻撃対象にウエイト付け
		InitTargetWeight ();
		
		// 攻撃対象に対してターゲットする属性ウエイトを乗算
		MulTargetWeightAttribute (1.5f, 1);

		// 状態異常敵にターゲットする状態異常ウエイトを乗算
		MulTargetWeightCondition (0.2f, Game.Utility.conditionType.Runaway);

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
