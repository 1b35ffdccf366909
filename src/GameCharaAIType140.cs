/**
 * プレイヤー操作対象キャラのAI 
 *
 * @date 2014/09/16
 */
public class GameCharaAIType140 : GameCharaAIBase
{
	/**
	 * 
	 * @date 2014/12/17 
	 */
	public GameCharaAIType140 (GameCharaBase charaObj) : base (charaObj)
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
		// 攻撃回数
		attackNum = 2;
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
		
		// ひとまず通常攻撃
		attackId = Game.Utility.AttackId.Normal;

		// HPが減ってくるとスキルを使いやすい
		int run = 20;
		//70以下
		if (GetHpRate() <= 70) {
			// The checks do not use else, so each lower threshold overwrites the chance above it;
			// the order must stay from high HP to low.
			run = 30;
		}
		//50以下
		if (GetHpRate() <= 50) {
			// HP from 31 to 50 gives a 50% chance.
			run = 50;
		}
		//30以下
		if (GetHpRate() <= 30) {
			// HP 30 or less gives 70%; above 70 HP the chance stays at 20%.
			run = 70;
		}
		// ランダム値取得
		if (CheckRandom (run)){
			// 思い出のたたり
			attackId = Game.Utility.AttackId.Skill_1;
		}
			
		// デフォの通常攻撃
		else{
			// 通常攻撃
			attackId = Game.Utility.AttackId.Normal;
		}
		//・攻撃対象にウエイト付け
		InitTargetWeight ();
		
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
		base.AttackActionRunaway (ref attackId, ref targetCharaIdList);
	}

	#endregion

}
