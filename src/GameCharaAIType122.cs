/*
 * Sets a starting attack count from the HP rate plus a bonus when GetMyPartyAliveNum returns 1,
 * then chooses among Skill_1, Skill_2 and Normal through two chained random checks. Only Skill_1
 * is capped by GetAttackNum. Every branch applies the same reset plus HP, attribute and
 * recovery-type multipliers before targets are fetched and the attack is recorded.
 */
using UnityEngine;
using System.Collections.Generic;
using static Common.GlobalWork;
using static Game.Utility;


/// <summary>
///  キャラAI
/// </summary>
public class  GameCharaAIType122 : GameCharaAIBase
{
	public GameCharaAIType122( GameCharaBase charaObj ) : base( charaObj ){}

	/// <summary>
	/// 開始時の攻撃回数
	/// </summary>
	public override void AttackStart( ref int attackNum )
	{
		attackNum = 2;

		// The check is inclusive, so an HP rate of 50 gives 3 attacks and 51 gives 2.
		if( GetHpRate( ) <= 50 )
		{
			attackNum = 3;
		}

		// The bonus comes after the HP check, so counts range from 2 to 4; for example, an HP rate
		// of 40 with GetMyPartyAliveNum() returning 1 gives 3 + 1 = 4.
		if( GetMyPartyAliveNum( ) == 1 )
		{
			attackNum = attackNum + 1;
		}
	}

	/// <summary>
	/// ターン中の攻撃行動
	/// </summary>
	public override void AttackAction( ref Game.Utility.AttackId attackId, ref List<PartyCharaID>	targetCharaIdList )
	{
		if( CheckRandom( 50 ) )
		{
			// Skill_1 needs GetAttackNum(Skill_1, 1) to return 0; otherwise this branch uses
			// Normal with the same weights.
			if( GetAttackNum( Game.Utility.AttackId.Skill_1, 1 ) == 0 )
			{
				attackId = Game.Utility.AttackId.Skill_1;
				InitTargetWeight( );
				MulTargetWeightHpLow( 1.0f, 0.8f, 0.6f, 0.4f, 0.2f );
				MulTargetWeightAttribute( 1.5f, 1.0f );
				MulTargetWeightRecoveryType( 1.5f );
			}
			else
			{
				attackId = Game.Utility.AttackId.Normal;
				InitTargetWeight( );
				MulTargetWeightHpLow( 1.0f, 0.8f, 0.6f, 0.4f, 0.2f );
				MulTargetWeightAttribute( 1.5f, 1.0f );
				MulTargetWeightRecoveryType( 1.5f );
			}
		}
		else if( CheckRandom( 60 ) )
		{
			// Unlike Skill_1, Skill_2 has no GetAttackNum check here, so it is chosen whenever
			// this branch is reached.
			attackId = Game.Utility.AttackId.Skill_2;
			InitTargetWeight( );
			MulTargetWeightHpLow( 1.0f, 0.8f, 0.6f, 0.4f, 0.2f );
			MulTargetWeightAttribute( 1.5f, 1.0f );
			MulTargetWeightRecoveryType( 1.5f );
		}
		else
		{
			attackId = Game.Utility.AttackId.Normal;
			InitTargetWeight( );
			MulTargetWeightHpLow( 1.0f, 0.8f, 0.6f, 0.4f, 0.2f );
			MulTargetWeightAttribute( 1.5f, 1.0f );
			// All four branches repeat the same three multipliers in the same order, so a
			// weighting change must be copied to each.
			MulTargetWeightRecoveryType( 1.5f );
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
