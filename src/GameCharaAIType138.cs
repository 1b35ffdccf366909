/**
 * プレイヤー操作対象キャラのAI 
 *
 * @date 2014/08/06
 */
public class GameCharaAIType138 : GameCharaAIBase
{
	/*
	 * 自分のパーティ最大数
	 */
	private int myMemberMax;

	/*
	 * 自分のパーティ生存数
	 */
	private int myMemberNow;

	/**
	 * 
	 * @date 2014/08/06
	 */
	public GameCharaAIType138 (GameCharaBase charaObj) : base (charaObj)
	{
		// ひとまず0
		myMemberMax = 0;
		// Both counts are refreshed at every AttackStart, so these zero values are never read for
		// a decision.
		myMemberNow = 0;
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
		// 味方のパーティの人数に合わせて攻撃回数を調整
		myMemberMax = GetMyPartyStartMemberNum (false);		// バトルスタート時の総合人数取得
		// The defeated count is start members minus alive, for example 5 - 3 = 2 extra actions.
		myMemberNow = GetMyPartyAliveNum ();				// 現在の生存数取得

		// 攻撃回数2回
		attackNum = 2;

		// 倒された人数分攻撃回数増加
		int defaite = myMemberMax - myMemberNow;
		
		// 倒された人数実際に加算する
		attackNum = attackNum + defaite;
		
		// 最大5回
		if (attackNum >= 5) {
			// The cap keeps the result at 5 or less, for example 2 + 4 defeated = 6 becomes 5.
			attackNum = 5;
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

		// 10％の確率でライジング・ソウル
		if (CheckRandom (10)) {
			// CheckRandom(10) gives a 10% chance, with no usage limit.
			attackId = Game.Utility.AttackId.Skill_1;
		} else {
			// All other rolls give a normal attack.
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
		base.AttackActionRunaway (ref attackId, ref targetCharaIdList);
	}

	#endregion

}
