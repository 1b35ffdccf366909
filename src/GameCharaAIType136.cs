/**
 * プレイヤー操作対象キャラのAI 
 *
 * @date 2014/08/06
 */
public class GameCharaAIType136 : GameCharaAIBase
{
	/**
	 * 
	 * @date 2014/08/06
	 */
	public GameCharaAIType136 (GameCharaBase charaObj) : base (charaObj)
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
		// Hp30％まで50％で攻撃回数＋1 Hp60％まで100％で攻撃回数＋1
		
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

		// Hp60％以下で使用
		if (GetHpRate() <= 60) {
			//Hp60％での分岐
			// 100％の確率でレプリカフォーム  30回まで
			if (GetAttackNum (Game.Utility.AttackId.Skill_2, 30) == 0) {
				// With a 30-turn window this fires once when HP first drops to 60% or less and
				// takes priority over every other roll.
				attackId = Game.Utility.AttackId.Skill_2;

			// 20％の確率で玉砕命令 1回
			} else if (rnd >= 80) {
				// Skill_1 is limited to once per turn.
				if (GetAttackNum (Game.Utility.AttackId.Skill_1, 1) == 0) {
					// rnd 80 to 99 gives 20%.
					attackId = Game.Utility.AttackId.Skill_1;
				} else {
					// 通常攻撃
					attackId = Game.Utility.AttackId.Normal;
				}
			} else {
				// 通常攻撃
				attackId = Game.Utility.AttackId.Normal;
			}
		
		// Hp60％以上で使用
		} else {
			// Hp60％以上での分岐
			// 50％の確率で玉砕命令  1回まで
			if (rnd >= 50) {
				// Above 60% HP the chance for Skill_1 rises to 50%.
				if (GetAttackNum (Game.Utility.AttackId.Skill_1, 1) == 0) {
				// Skill_1 is limited to once per turn.
				attackId = Game.Utility.AttackId.Skill_1;
				} else {
					// 通常攻撃
					attackId = Game.Utility.AttackId.Normal;
				}
			} else {
				// 通常攻撃
				attackId = Game.Utility.AttackId.Normal;
			}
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
