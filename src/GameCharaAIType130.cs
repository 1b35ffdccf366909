/**
 * プレイヤー操作対象キャラのAI 
 *
 * @date 2014/08/06
 */
public class GameCharaAIType130 : GameCharaAIBase
{
	/**
	 * 
	 * @date 2014/08/06
	 */
	public GameCharaAIType130 (GameCharaBase charaObj) : base (charaObj)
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
		// Hp40％まで50％で攻撃回数＋2、Hp70％まで50％で攻撃回数＋1
		
		// 攻撃回数1回
		attackNum = 1;

		// HPが40％以下の場合は3回
		if (GetHpRate () <= 40) {
			// At 40% HP or less the result is 3; from 41 to 70 it is 2; above 70 it is 1.
			attackNum = 3;

			// HPが70％以下の場合は2回
		} else if (GetHpRate () <= 70) {
			// The else-if means this band only covers HP from 41 to 70.
			attackNum = 2;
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
		if (rnd >= 50) {
			// 妖術　1ターン1回
			if (GetAttackNum (Game.Utility.AttackId.Skill_1, 1) == 0) {
				// Skill_1 is limited to once per turn; after that this band gives a normal attack.
				attackId = Game.Utility.AttackId.Skill_1;
			} else {
				// 通常
				attackId = Game.Utility.AttackId.Normal;
			}
		// 30％の確率で雪風魔術 Hpが60％以下で使用
		} else if (rnd >= 20 && GetHpRate() <= 60) {
				// 雪風魔術
				attackId = Game.Utility.AttackId.Skill_2;
		} else {
			// 通常攻撃
			attackId = Game.Utility.AttackId.Normal;
		}
		// 攻撃対象にウエイト付け
		InitTargetWeight ();
		
		// 攻撃対象に対してターゲットする属性ウエイトを乗算
		MulTargetWeightAttribute (1.5f, 1);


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
