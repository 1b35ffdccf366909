/*
 * Sets a starting attack count from the HP rate and picks an attack from one roll split into three
 * bands. AttackStart gives 2 attacks, or 3 when the HP rate is 50 or less. After the attack id is
 * fixed, the same weighting is applied for every attack. Targets are then fetched and the attack
 * is recorded.
 */
using UnityEngine;
using System.Collections.Generic;
using static Common.GlobalWork;
using static Game.Utility;


/// <summary>
///  キャラAI
/// </summary>
public class  GameCharaAIType123 : GameCharaAIBase
{
	public GameCharaAIType123( GameCharaBase charaObj ) : base( charaObj ){}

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
	}

	/// <summary>
	/// ターン中の攻撃行動
	/// </summary>
	public override void AttackAction( ref Game.Utility.AttackId attackId, ref List<PartyCharaID> targetCharaIdList )
	{
		// Random.Range(0, 100) returns 0 to 99, so the bands below have 40, 30 and 30 values.
		int	r = Random.Range( 0, 100 );

		if( r >= 60 )
		{
			// In the top band (60 to 99), Skill_1 is used while GetAttackNum(Skill_1, 4) returns
			// 0; otherwise Normal is used.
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
		else if( r >= 0 )
		{
			attackId = Game.Utility.AttackId.Skill_3;
		}
		else
		{
			attackId = Game.Utility.AttackId.Normal;
		}

		// The weighting is applied once after the choice, using falling HP factors with the
		// attribute and recovery-type multipliers.
		InitTargetWeight( );
		MulTargetWeightHpLow( 1.0f, 0.8f, 0.6f, 0.4f, 0.2f );
		MulTargetWeightAttribute( 1.5f, 1.0f );
		MulTargetWeightRecoveryType( 1.5f );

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
