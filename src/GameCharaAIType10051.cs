using static Common.GlobalWork;
using static Game.Utility;
using System.Collections.Generic;

/// <summary>
/// キャラAIパターン　10051
/// </summary>
public class GameCharaAIType10051 : GameCharaAIBase
{
	/// <summary>
	/// アタックの発動確率
	/// </summary>
	public int SkillProb;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public GameCharaAIType10051(GameCharaBase charaObj) : base(charaObj) { }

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
	/// [1700]　敵の行動値 但しランキング１位は、加点。
	/// [ 200]　敵の素早さ。
	/// [ 200]　敵の拡散値。
	/// [   0]　撤退時にターゲットとなったら敵の HP は減算。
	/// <para/>
	/// 行動選択：
	/// 「攻撃する」
	/// </remarks>
	public override void AttackStart(ref int attackNum)
	{
		// Reset at the start of each battle. This matters more here than in fixed-rate patterns,
		// because AttackAction overwrites SkillProb with the adjusted value each time the gauge is
		// full.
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
			SkillProb = GetSkillProb(SkillProb);
			// SkillProb now holds whatever GetSkillProb returned. Because the field is reassigned,
			// the next full-gauge turn adjusts that result again instead of the base 30, so any
			// change compounds until AttackStart resets it.
			if (CheckRandom(SkillProb))
			{
				// Skill_1 is reached only with a full gauge and a successful roll.
				attackId = AttackId.Skill_1;
			}

			// missなら、通常攻撃
			else
			{
				// A miss gives the same result as a gauge that is not full, so both paths reach
				// targeting with a normal attack.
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
