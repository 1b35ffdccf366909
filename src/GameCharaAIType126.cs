/**
 * プレイヤー操作対象キャラのAI 
 *
 * @date 2015/11/05
 */
public class GameCharaAIType126 : GameCharaAIBase
{
	/**
	 * 
	 * @date 2014/12/17 
	 */
	public GameCharaAIType126 (GameCharaBase charaObj) : base (charaObj)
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
		// 攻撃数
		attackNum = 3;

		// HPが半分以下の場合
		if (GetHpRate () <= 50) {
			// 攻撃オーバー
			attackNum = 4;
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
		// The first roll takes 50% of actions; the second roll applies only to the remaining half,
		// so Skill_2 is tried on about 30% of all actions and the plain fallback covers the last
		// 20%. This assumes CheckRandom(n) succeeds n percent of the time.
		if (CheckRandom (50)) {
			// グラバイト  1ターン1回まで
			if (GetAttackNum (Game.Utility.AttackId.Skill_1, 1) == 0) {
				// グラバイト
				attackId = Game.Utility.AttackId.Skill_1;
				// 攻撃対象にウエイト付け
				InitTargetWeight ();

			} else {
				// 通常攻撃
				attackId = Game.Utility.AttackId.Normal;
				// 攻撃対象にウエイト付け
				InitTargetWeight ();
			}
		} else if (CheckRandom (60)) {
			// 重力子放射 2ターン1回まで
			if (GetAttackNum (Game.Utility.AttackId.Skill_2, 2) == 0) {
				// 重力子放射
				attackId = Game.Utility.AttackId.Skill_2;
				// 攻撃対象にウエイト付け
				InitTargetWeight ();
			} else {
				// 通常攻撃
				attackId = Game.Utility.AttackId.Normal;
				// 攻撃対象にウエイト付け
				InitTargetWeight ();
			}
		} else {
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
		// Fleeing behaviour is whatever the base class decides; this type adds no rules of its
		// own.
		base.AttackActionRunaway (ref attackId, ref targetCharaIdList);
	}

	#endregion

}
