/*
 * Sets a starting attack count from the HP rate plus a bonus when GetMyPartyAliveNum returns 1,
 * then picks an attack from one roll. The roll is split into bands for Skill_1, Skill_2 and
 * Normal. After the choice, one weighting with rising HP factors and an attribute multiplier is
 * applied. Targets are then fetched and the attack is recorded.
 */
using UnityEngine;
using System.Collections.Generic;
using static Common.GlobalWork;
using static Game.Utility;


/// <summary>
///  キャラAI
/// </summary>
public class  GameCharaAIType124 : GameCharaAIBase
{
	public GameCharaAIType124( GameCharaBase charaObj ) : base( charaObj ){}

	/// <summary>
	/// 開始時の攻撃回数
	/// </summary>
	public override void AttackStart( ref int attackNum )
	{
		attackNum = 2;

		// The check is inclusive, so an HP rate of 50 gives 3 attacks.
		if( GetHpRate( ) <= 50 )
		{
			attackNum = 3;
		}

		// The bonus is applied after the HP check; for example, an HP rate of 30 with
		// GetMyPartyAliveNum() returning 1 gives 4.
		if( GetMyPartyAliveNum( ) == 1 )
		{
			attackNum = attackNum + 1;
		}
	}

	/// <summary>
	/// ターン中の攻撃行動
	/// </summary>
	public override void AttackAction( ref Game.Utility.AttackId attackId, ref List<PartyCharaID> targetCharaIdList )
	{
		// r ranges from 0 to 99: 60 to 99 try Skill_1, 30 to 59 give Skill_2, and 0 to 29 give
		// Normal.
		int	r = Random.Range( 0, 100 );

		if( r >= 60 )
		{
			// Skill_1 needs GetAttackNum(Skill_1, 4) to return 0; otherwise the top band also
			// gives Normal.
			if( GetAttackNum( Game.Utility.AttackId.Skill_1, 4 ) == 0 )
			{
				attackId = Game.Utility.AttackId.Skill_1;
			}
			else
			{
				attackId = Game.Utility.AttackId.Normal;
			}
		}
		else if( r >= 30 )
		{
			attackId = Game.Utility.AttackId.Skill_2;
		}
		else
		{
			attackId = Game.Utility.AttackId.Normal;
		}

		InitTargetWeight( );
		// Rising factors from 0.2 to 1.0 with no recovery-type multiplier, unlike
		// GameCharaAIType123.
		MulTargetWeightHpLow( 0.2f, 0.4f, 0.6f, 0.8f, 1.0f );
		MulTargetWeightAttribute( 1.5f, 1.0f );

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
