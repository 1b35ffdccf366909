/*
 * Sets this character's starting attack count from its HP rate and splits each action between
 * Skill_1 and Normal. AttackStart gives 2 attacks, or 3 at low HP. AttackAction resets the target
 * weights without applying any multiplier, then fetches targets and records the attack. Runaway
 * handling is inherited.
 */
using UnityEngine;
using System.Collections.Generic;
using static Common.GlobalWork;
using static Game.Utility;

/// <summary>
///  キャラAI
/// </summary>
public class  GameCharaAIType110 : GameCharaAIBase
{
	public GameCharaAIType110( GameCharaBase charaObj ) : base( charaObj ){}

	/// <summary>
	/// 開始時の攻撃回数
	/// </summary>
	public override void AttackStart( ref int attackNum )
	{
		attackNum = 2;

		// The boundary is inclusive: an HP rate of 40 gives 3 attacks, while 41 keeps the default
		// of 2.
		if( GetHpRate( ) <= 40 )
		{
			attackNum = 3;
		}
	}

	/// <summary>
	/// ターン中の攻撃行動
	/// </summary>
	public override void AttackAction( ref Game.Utility.AttackId attackId, ref List<PartyCharaID>	targetCharaIdList )
	{
		// The choice depends only on CheckRandom(50); unlike the neighbouring types, there is no
		// GetAttackNum limit on Skill_1.
		if( CheckRandom( 50 ) )
		{
			attackId = Game.Utility.AttackId.Skill_1;
			// Only InitTargetWeight runs here, so targets are chosen from the unmultiplied weights
			// in both branches.
			InitTargetWeight( );
		}
		else
		{
			attackId = Game.Utility.AttackId.Normal;
			InitTargetWeight( );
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
