using static Common.GlobalWork;
using static Game.Utility;
using System.Collections.Generic;

/// <summary>
/// v1、v3、v5なら攻撃
/// </summary>
/// <remarks>
/// ・生存している敵の数によりアタックの確率を変える
/// ・攻撃を v1、v3、v5 に集中
/// ・特殊アタックスキルを 45%で使う
/// </remarks>
public class GameCharaAIType10055 : GameCharaAIBase
{
	/// <summary>
	/// アタックの発動確率
	/// </summary>
	public int SkillProb;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public GameCharaAIType10055(GameCharaBase charaObj) : base(charaObj) { }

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
		// Base rate 45, reset per battle. AttackAction replaces it with the alive-count adjusted
		// value, and without this line that value would persist into the next battle.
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

			// 特定確率以下なら
			SkillProb = GetEnemyAliveProb(SkillProb);
			// The adjusted rate is written back to SkillProb, so successive full-gauge turns
			// adjust the previous result, not the base 45.
			if (CheckRandom(SkillProb))
			{
				// Special skill only on a full gauge combined with a successful adjusted roll.
				attackId = AttackId.Skill_1;
			}

			// 特定確率以上なら
			else
			{
				// A miss yields a normal attack, the same as when the gauge is not full, so both
				// paths set attackId before targeting.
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

		// 敵のHP、振り分け
		// v1,v3,v5と
		SpeciesTargetSet(CheckSpeciesType());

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
