using static Common.GlobalWork;
using static Game.Utility;
using System.Collections.Generic;

/// <summary>
/// 通常AI
/// </summary>
public class GameCharaAIType10050 : GameCharaAIBase
{
	/// <summary>
	/// アタックの発動確率
	/// </summary>
	public int SkillProb;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public GameCharaAIType10050(GameCharaBase charaObj) : base(charaObj) { }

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
	/// [ 200]　敵の素早さ。
	/// [ 200]　敵の拡散値。
	/// [   0]　撤退時にターゲットとなったら敵の HP は減算。
	/// <para/>
	/// 行動選択：
	/// 「攻撃する」
	/// </remarks>
	public override void AttackStart(ref int attackNum)
	{
		// SkillProb is reset here each time AttackStart runs, so a value left by an earlier battle
		// never carries over. The 45 is the percentage passed to CheckRandom once the gauge is
		// full.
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
			// configの確率で、タイプ1
			if (CheckRandom(SkillProb))
			{
				// Skill_1 is only ever chosen when CheckSpMax passes and the roll hits; with
				// SkillProb at 45 that is 45 of every 100 full-gauge turns on average.
				attackId = AttackId.Skill_1;
			}

			// missなら、通常攻撃
			else
			{
				// A failed roll falls back to the same normal attack used when the gauge is not
				// full, so every path leaves attackId set before targeting.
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
		SpeciesTargetSet(100);

		// This multiplies the weights set just above, so it must come after SpeciesTargetSet and
		// before GetAttackTargetCharaId. The five factors run from 0.5 to 2, and how they map to
		// HP bands is decided by the base class.
		MulTargetWeightHpLow(0.5f, 0.8f, 1f, 1.5f, 2f);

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
