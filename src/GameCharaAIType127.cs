/**
 * プレイヤー操作対象キャラのAI 
 *
 * @date 2015/11/05
 */
public class GameCharaAIType127 : GameCharaAIBase
{
	/**
	 * 
	 * @date 2014/12/17 
	 */
	public GameCharaAIType127 (GameCharaBase charaObj) : base (charaObj)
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
		// 通常、攻撃回数は3回
		attackNum = 3;

		// HPが50％以下の場合、攻撃回数4回
		if (GetHpRate () <= 50) {
			// A 50% boundary is inclusive, so exactly half HP already gives the fourth action.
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
		// ランダム値取得
		int rnd = UnityEngine.Random.Range (0, 100);


		// 25％の確率で隕石攻撃
		if (rnd >= 75) {

			// スキル1（隕石攻撃）1ターン1回まで 
			if (GetAttackNum (Game.Utility.AttackId.Skill_1, 1) == 0) {
				// Each branch only sets attackId; target weighting after the if/else applies to
				// every choice, so a new branch needs no InitTargetWeight call of its own.
				attackId = Game.Utility.AttackId.Skill_1;

			} else {
				// すでに隕石攻撃を使った場合、エラーリターン
				attackId = Game.Utility.AttackId.Skill_4;
			}

		// 25％の確率でブリザード
		} else if (rnd >= 50) {
			// HPが40％以上の場合
			if (GetHpRate () >= 40) {


				// スキル2（ブリザード）1ターン1回まで 
				if (GetAttackNum (Game.Utility.AttackId.Skill_2, 1) == 0) {
					// At 40% HP or above Skill_2 is the candidate, below 40% Skill_3; both share
					// the same rnd band 50 to 74, so only one of them can be chosen per action.
					attackId = Game.Utility.AttackId.Skill_2;
				} else {
					// すでにブリザードを使った場合、エラーリターン
					attackId = Game.Utility.AttackId.Skill_4;
				}
			} else {
				// スキル3（ブリザード）1ターン1回まで 
				if (GetAttackNum (Game.Utility.AttackId.Skill_3, 1) == 0) {
					// Skill_3 has its own per-turn count, separate from Skill_2's.
					attackId = Game.Utility.AttackId.Skill_3;
				} else {
					// すでにブリザードを使った場合、エラーリターン
					attackId = Game.Utility.AttackId.Skill_4;
				}
			}

		// 50％の確率で通常攻撃
		} else {
			// Random.Range with int bounds excludes the maximum, so rnd runs 0 to 99 and rnd below
			// 50 is exactly half the rolls.
			attackId = Game.Utility.AttackId.Normal;
		}
		// 攻撃対象にウエイト付け
		InitTargetWeight ();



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
