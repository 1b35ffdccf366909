using static Common.GlobalWork;
using static Game.Utility;
using System.Collections.Generic;

/// <summary>
/// アタック対象を選ぶ
/// </summary>
/// <remarks>
/// ・メモリーにより採点
/// 　残りHP　残りスキルゲージ
/// ・アタックの確率を変える
/// ・特殊アタックスキル１を 45％で発動
/// </remarks>
public class GameCharaAIType10052 : GameCharaAIBase
{
	/// <summary>
	/// アタックの発動確率
	/// </summary>
	public int SkillProb;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public GameCharaAIType10052(GameCharaBase charaObj) : base(charaObj) { }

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
	/// 「特殊アタックスキル1」の発動確率は 45%
	/// AP が MAX の時に、それぞれ固定の確率で発動する。
	/// <para/>
	/// ターゲット設定：
	/// [1500]　味方の HP 但しヒーラーは、加点。
	/// [ 300]　敵の HP。
	/// [ 200]　敵の素早さ。
	/// [ 200]　敵の拡散値。
	/// [   0]　撤退時にターゲットとなったら敵の HP は減算。
	/// <para/>
	/// 行動選択：
	/// 「攻撃する」
	/// </remarks>
	public override void AttackStart(ref int attackNum)
	{
		// Base rate of 45, restored at every AttackStart. AttackAction replaces it with the
		// alive-count adjusted value, so without this reset the rate would carry over from turn to
		// turn.
		SkillProb = 45;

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
			// 特定確率以下なら
			SkillProb = GetEnemyAliveProb(SkillProb);
			// The rate is adjusted by GetEnemyAliveProb and stored back into the field. Repeated
			// full-gauge turns therefore adjust an already adjusted value, not the original 45.
			if (CheckRandom(SkillProb))
			{
				// Special skill only when the gauge is full and the adjusted roll hits.
				attackId = AttackId.Skill_1;
			}

			// 特定確率以上なら
			else
			{
				// The miss falls back to a normal attack, so attackId is always set before
				// GetAttackTargetCharaId reads it.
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
		// テンプレのまま

		// [v1～v5]
		SpeciesTargetSet(CheckSpeciesType());
		// Applied after the species weights so it scales them; putting it before SpeciesTargetSet
		// would let that call's weights replace or ignore it. The first factor, 10, far outweighs
		// the others, from 2 down to 1.
		MulTargetWeightSkillGaugeRate(10, 2, 1.5f, 1f, 1f);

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
