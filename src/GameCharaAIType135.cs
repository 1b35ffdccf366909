/**
 * プレイヤー操作対象キャラのAI 
 *
 * @date 2014/08/01
 */
public class GameCharaAIType135 : GameCharaAIBase
{
	/**
	 * 
	 * @date 2014/08/01 
	 */
	public GameCharaAIType135 (GameCharaBase charaObj) : base (charaObj)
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
		// Hp50％まで50％で攻撃回数＋２、Hp80％まで50％で攻撃回数＋1
		
		// 攻撃回数
		attackNum = 1;

		// HPが50％以下の場合は3回
		if (GetHpRate () <= 50) {
			// The 50% test comes first: HP 50 or less gives 3 actions, 51 to 80 gives 2, above 80
			// gives 1.
			attackNum = 3;

		// HPが80％以下の場合は2回
		} else if (GetHpRate () <= 80) {
			// The else-if means this band only covers HP from 51 to 80.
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

		// 30％の確率でフレイムソード
		if (rnd >= 70) {
			// Skill_1 is limited to once per turn.
			if (GetAttackNum (Game.Utility.AttackId.Skill_1, 1) == 0) {
				// rnd 70 to 99 gives 30%.
				attackId = Game.Utility.AttackId.Skill_1;
			} else {
				// 通常攻撃
				attackId = Game.Utility.AttackId.Normal;
			}
		// HPが60％以下の場合、15％の確率でフレイムバーニィ
		} else if (GetHpRate () <= 60) {
			// At HP 60 or less only rnd 55 to 69 uses Skill_2, which is 15%; at higher HP the band
			// is 30 to 69.
			if (rnd >= 55) {
				// The limit window is 2 turns.
				if (GetAttackNum (Game.Utility.AttackId.Skill_2, 2) == 0) {
					// The window matches the higher-HP branch.
					attackId = Game.Utility.AttackId.Skill_2;
				} else {
					// 通常攻撃
					attackId = Game.Utility.AttackId.Normal;
					}
			} else {
				// 通常攻撃
				attackId = Game.Utility.AttackId.Normal;
			}
		// 40％の確率でフレイムバーニィ
		} else if (rnd >= 30) {
			// At HP above 60, rnd 30 to 69 gives 40%.
			if (GetAttackNum (Game.Utility.AttackId.Skill_2, 2) == 0) {
				// The limit window is 2 turns.
				attackId = Game.Utility.AttackId.Skill_2;
			} else {
				// 通常攻撃
				attackId = Game.Utility.AttackId.Normal;
			}
		} else {
			// 通常攻撃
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
