/*
 * Sets how many attacks this character makes at the start and which attack and targets it uses on
 * each action. AttackStart sets attackNum to 1 or 2. Each AttackAction call picks Skill_1 or
 * Normal and applies the same target weighting either way. It then fetches targets with
 * GetAttackTargetCharaId and records the chosen id with AddTurnHistory. Runaway handling is left
 * entirely to the base class.
 */
using UnityEngine;
using System.Collections.Generic;
using static Common.GlobalWork;
using static Game.Utility;

/// <summary>
///  キャラAI
/// </summary>
public class  GameCharaAIType108 : GameCharaAIBase
{
	public GameCharaAIType108( GameCharaBase charaObj ) : base( charaObj ){}

	/// <summary>
	/// 開始時の攻撃回数
	/// </summary>
	public override void AttackStart( ref int attackNum )
	{
		attackNum = 1;

		// attackNum starts at 1 and is raised to 2 only when CheckRandom(50) returns true.
		if( CheckRandom( 50 ) )
		{
			attackNum = 2;
		}
	}

	/// <summary>
	/// ターン中の攻撃行動
	/// </summary>
	public override void AttackAction( ref Game.Utility.AttackId attackId, ref List<PartyCharaID>	targetCharaIdList )
	{
		// GetAttackNum(Skill_1, 2) is evaluated only when CheckRandom(60) is true, because &&
		// short-circuits; Skill_1 also needs that count to be 0, otherwise Normal is used.
		if( CheckRandom( 60 ) && GetAttackNum( Game.Utility.AttackId.Skill_1, 2 ) == 0 )
		{
			attackId = Game.Utility.AttackId.Skill_1;
			InitTargetWeight( );
			// The five factors fall from 1.0 to 0.2 in steps of 0.2, and the Normal branch repeats
			// them exactly.
			MulTargetWeightHpLow( 1.0f, 0.8f, 0.6f, 0.4f, 0.2f );
		}
		else
		{
			attackId = Game.Utility.AttackId.Normal;
			InitTargetWeight( );
			MulTargetWeightHpLow( 1.0f, 0.8f, 0.6f, 0.4f, 0.2f );
		}

		// 攻撃対象キャラIDを選択
		targetCharaIdList = GetAttackTargetCharaId( attackId );

		// ターン内の行動を保存
		AddTurnHistory( attackId );
	}


	/// <summary>
	/// 逃げる時の攻撃行動
	/// </summary>
	public override void AttackActionRunaway( ref Game.Utility.AttackId attackId, ref List<PartyCharaID>	targetCharaIdList )
	{
		// Both ref arguments go straight to the base implementation unchanged.
		base.AttackActionRunaway( ref attackId, ref targetCharaIdList );
	}
}
