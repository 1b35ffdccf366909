using UnityEngine;
using System.Collections.Generic;
using static Game.Utility;
using static Common.GlobalWork;

/// <summary>
/// ゴーレムキャラ用AIデータ0
/// </summary>
public class GameCharaAIType073 : GameCharaAIBase
{
	/// <summary>
	/// Each instance drives the enemy character passed in through the base class.
	/// </summary>
	public GameCharaAIType073(GameCharaBase charaObj) : base(charaObj)
	{
	}

	/// <summary>
	/// 戦闘開始処理
	/// </summary>
	/// <param name="attackNum">[OUT] 攻撃回数</param>
	public override void AttackStart(ref int attackNum)
	{
		// This type always acts twice per turn, with no roll.
		attackNum = 2;
	}

	/// <summary>
	/// 攻撃処理
	/// </summary>
	/// <param name="attackId">[OUT] 攻撃ID</param>
	/// <param name="targetCharaIdList">[OUT] ターゲットキャラID</param>
	public override void AttackAction(ref AttackId attackId, ref List<PartyCharaID>targetCharaIdList)
	{
		// A 90% roll picks Skill_1, with no use-count check, so both actions in a turn can be the
		// skill.
		if (CheckRandom(90))
		{
			attackId = AttackId.Skill_1;
			InitTargetWeight(); // ターゲット設定 
		}
		else
		{
			attackId = AttackId.Normal;
			InitTargetWeight(); // ターゲット設定 
		}

		// The targets are taken after the weights are reset, and the weights are keyed by the
		// chosen attack.
		targetCharaIdList = GetAttackTargetCharaId(attackId);

		// The chosen attack is logged so the base class can count it.
		AddTurnHistory(attackId);
	}

	/// <summary>
	/// 攻撃処理（逃亡時）
	/// </summary>
	/// <param name="attackId">[OUT] 攻撃ID</param>
	/// <param name="targetCharaIdList">[OUT] ターゲットキャラID</param>
	public override void AttackActionRunaway(ref AttackId attackId, ref List<PartyCharaID>targetCharaIdList)
	{
		base.AttackActionRunaway(ref attackId, ref targetCharaIdList);
	}
}
