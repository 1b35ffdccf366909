/*
 * Sets this character's starting attack count and, on each action, chooses between Skill_1 and
 * Normal. AttackStart sets attackNum to 1 or 2. AttackAction applies one fixed target weighting,
 * then fetches targets with GetAttackTargetCharaId and records the attack with AddTurnHistory.
 * Runaway handling is inherited from the base class.
 */
using UnityEngine;
using System.Collections.Generic;
using static Common.GlobalWork;
using static Game.Utility;

/// <summary>
///  キャラAI
/// </summary>
public class  GameCharaAIType109 : GameCharaAIBase
{
	public GameCharaAIType109( GameCharaBase charaObj ) : base( charaObj ){}

	/// <summary>
	/// 開始時の攻撃回数
	/// </summary>
	public override void AttackStart( ref int attackNum )
	{
		attackNum = 1;

		// attackNum stays 1 unless CheckRandom(50) returns true, in which case it becomes 2.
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
		// Skill_1 needs CheckRandom(80) to be true and GetAttackNum(Skill_1, 1) to return 0; the
		// count is checked only after the random check passes.
		if( CheckRandom( 80 ) && GetAttackNum( Game.Utility.AttackId.Skill_1, 1 ) == 0 )
		{
			attackId = Game.Utility.AttackId.Skill_1;
			InitTargetWeight( );
			// The factors rise from 0.2 to 1.0, the reverse order of GameCharaAIType108, and both
			// branches use the same values.
			MulTargetWeightHpLow( 0.2f, 0.4f, 0.6f, 0.8f, 1.0f );
		}
		else
		{
			attackId = Game.Utility.AttackId.Normal;
			InitTargetWeight( );
			MulTargetWeightHpLow( 0.2f, 0.4f, 0.6f, 0.8f, 1.0f );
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
		// Forwards both ref arguments to the base implementation unchanged.
		base.AttackActionRunaway( ref attackId, ref targetCharaIdList );
	}
}
