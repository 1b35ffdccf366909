/*
 * Takes one action per turn, either Skill_1 or a normal attack, and afterwards stores its own HP
 * rate in common slot 1, the HP_RATE_A index that Type24002 and Type24003 compare with slot 2.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 絵馬AI
/// </summary>
public class GameCharaAIType24010 : GameCharaAIBase
{
	// 保存領域
	private const int HP_RATE_A = 1;
	private const int HP_RATE_B = 2;

	public GameCharaAIType24010(GameCharaBase charaObj) : base(charaObj)
	{
	}

	/// <summary>
	/// 戦闘開始時用の行動
	/// </summary>
	public override void AttackStart(ref int attackNum)
	{
		// Exactly one action per turn.
		attackNum = 1;
	}

	// 通常用の行動
	public override void AttackAction(ref Game.Utility.AttackId attackId, ref List<Common.GlobalWork.PartyCharaID> targetCharaIdList)
	{
		InitTargetWeight();

		attackId = Game.Utility.AttackId.Normal;
		//技1は40%、一度のみ
		if ( CheckRandom( 40 ) && GetAttackNum( Game.Utility.AttackId.Skill_1 ) == 0 )
		{
			// Chosen with 40% per turn, and only while GetAttackNum reports Skill_1 at zero.
			attackId = Game.Utility.AttackId.Skill_1;
		}

		targetCharaIdList = GetAttackTargetCharaId( attackId );
		AddTurnHistory( attackId );
		// Written after every action, so the slot always holds the rate from this enemy's latest
		// action.
		SetSaveCommonIntValue( HP_RATE_A, GetHpRate() );
	}

	/// <summary>
	/// 撤退時用の行動
	/// </summary>
	public override void AttackActionRunaway(ref Game.Utility.AttackId attackId, ref List<Common.GlobalWork.PartyCharaID> targetCharaIdList)
	{
		// 基底クラスの処理を実行
		base.AttackActionRunaway(ref attackId, ref targetCharaIdList);
	}

}
