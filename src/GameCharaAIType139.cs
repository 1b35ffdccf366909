/**
 * プレイヤー操作対象キャラのAI 
 *
 * @date 2014/09/16
 */
public class GameCharaAIType139 : GameCharaAIBase
{
	/**
	 * 
	 * @date 2014/12/17 
	 */
	public GameCharaAIType139 (GameCharaBase charaObj) : base (charaObj)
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

		// 20％の確率で使用
		if (CheckRandom (20)){
			// 移動の誘い
			attackId = Game.Utility.AttackId.Skill_1;
		}

		// スキルを使用する
		else if (IsSkillUseMember ()) {
			// スキル使用メンバーの場合使用する
			attackId = Game.Utility.AttackId.Skill_1;
			
		} else {
			// 通常攻撃
			attackId = Game.Utility.AttackId.Normal;
		}
		//・攻撃対象にウエイト付け
		InitTargetWeight ();

		//・防御中の敵にウエイト軽減
		float mul = 0.01f;
		// Guarding targets have their weight multiplied by 0.01, so they are picked far less often
		// but can still be picked.
		MulTargetWeightGuard (mul);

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
