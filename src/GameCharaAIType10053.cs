using static Common.GlobalWork;
using static Game.Utility;
using System.Collections.Generic;

/// <summary>
/// キャラAIパターン　10053
/// </summary>
public class GameCharaAIType10053 : GameCharaAIBase
{
	/// <summary>
	/// アタックの発動確率
	/// </summary>
	public int SkillProb;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public GameCharaAIType10053(GameCharaBase charaObj) : base(charaObj) { }

	// ==============================================================

	#region 【アルゴリズム概要】

	/// <summary>
	/// アルゴリズム概要
	/// </summary>
	/// <remarks>
	/// 攻撃モードチェンジ：
	/// モード変更しない。
	/// <para/>
	/// アタックスキルチェック：
	/// 武器アタックを、固定確率で発動する。
	/// 「特殊アタックスキル1」の発動確率は 30%
	/// AP が MAX の時に、それぞれ固定の確率で発動する。
	/// <para/>
	/// ターゲット設定：
	/// [1500]　味方の HP 但しヒーラーは、加点。
	/// [ 600]　敵の戦闘不能回数。
	/// [ 200]　敵の素早さ。
	/// [ 200]　敵の拡散値。
	/// [   0]　撤退時にターゲットとなったら敵の HP は減算。
	/// <para/>
	/// 行動選択：
	/// 「攻撃する」
	/// </remarks>
	public override void AttackStart(ref int attackNum)
	{
		// Starts at 30 each battle. AttackAction stores the down-count adjusted rate back here, so
		// this reset is what returns it to the base value.
		SkillProb = 30;

		// 行動履歴を初期化する
		InitAttackHistory(5);
	}

	#endregion
	// ==============================================================

	#region 【アタック実行メソッド】

	/// <summary>
	/// アクション[攻撃]
	/// </summary>
	public override void AttackAction(
		ref AttackId attackId,
		ref List<PartyCharaID> targetCharaIdList)
	{

		/*==========================================================*/
		// アタックスキルチェック
		/*==========================================================*/

		// アタック設定
		if (CheckSpMax())
		{
			// configの確率で、タイプ1
			// config(30)+i1やその他AIが敵の戦闘不能回数

			SkillProb = GetEnemyDownProb(SkillProb);
			// SkillProb now holds GetEnemyDownProb's result and keeps it, so each later full-gauge
			// turn builds on the previous adjustment until AttackStart runs again.
			if (CheckRandom(SkillProb))
			{
				// Reached only with a full gauge and a hit on the adjusted rate.
				attackId = AttackId.Skill_1;
			}

			// missなら、通常攻撃
			else
			{
				// A miss matches the case where the gauge is not full, so targeting always sees a
				// defined attackId.
				attackId = AttackId.Normal;
			}
		}
		// APが足りないなら
		else
		{
			// 通常攻撃
			attackId = AttackId.Normal;
		}

		/*==========================================================*/
		// ターゲット設定
		/*==========================================================*/
		InitTargetWeight();

		// [1500]味方のHP、ヒーラーのみ加点
		SpeciesTargetSet(99);

		/*==========================================================*/
		// ターゲット選択
		/*==========================================================*/
		targetCharaIdList = GetAttackTargetCharaId(attackId);

		// 行動履歴を追加する
		AddAttackHistory(attackId);
	}

	#endregion
	// ==============================================================

	#region 【撤退モード実行メソッド】

	/// <summary>
	/// アクション[攻撃：撤退モード]
	/// </summary>
	public override void AttackActionRunaway(
		ref AttackId attackId,
		ref List<PartyCharaID> targetCharaIdList)
	{
		// 親のメソッドで、撤退モードで攻撃できる攻撃手段から行動選択される
		base.AttackActionRunaway(ref attackId, ref targetCharaIdList);
	}

	#endregion
}
