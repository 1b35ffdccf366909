using static Common.GlobalWork;
using static Game.Utility;
using System.Collections.Generic;

/// <summary>
/// アタック対象を選ぶ
/// </summary>
/// <remarks>
/// ・敵の戦闘不能回数によりアタックの確率を変える
/// ・特殊アタックスキル１を 45％で発動
/// </remarks>
public class GameCharaAIType10054 : GameCharaAIBase
{
	/// <summary>
	/// アタックの発動確率
	/// </summary>
	public int SkillProb;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public GameCharaAIType10054(GameCharaBase charaObj) : base(charaObj) { }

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
		// Base rate 45, reset at every AttackStart. This is needed because AttackAction writes the
		// down-count adjusted rate back into the same field.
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
			// config(45)+i1やその他AIが敵の戦闘不能回数

			SkillProb = GetEnemyDownProb(SkillProb);
			// Because SkillProb was overwritten just above, the change accumulates across
			// full-gauge turns instead of being taken from 45 each time.
			if (CheckRandom(SkillProb))
			{
				// Skill_1 requires both a full gauge and a hit on the adjusted rate.
				attackId = AttackId.Skill_1;
			}

			// missなら、通常攻撃
			else
			{
				// A miss means a normal attack, the same as when the gauge is not full, so
				// attackId is defined before target selection.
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
