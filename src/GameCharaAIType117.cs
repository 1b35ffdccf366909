/*
 * Sets a starting attack count from the HP rate and picks an attack from one roll split into four
 * bands. AttackStart gives 2 attacks, or 3 when the HP rate is 50 or less. The attack id is fixed
 * first, and then the same three target multipliers are applied for every attack. Targets are
 * fetched and the attack is recorded last.
 */
using UnityEngine;
using System.Collections.Generic;
using static Common.GlobalWork;
using static Game.Utility;


/// <summary>
///  キャラAI
/// </summary>
public class  GameCharaAIType117 : GameCharaAIBase
{
	public GameCharaAIType117( GameCharaBase charaObj ) : base( charaObj ){}

	/// <summary>
	/// 開始時の攻撃回数
	/// </summary>
	public override void AttackStart( ref int attackNum )
	{
		attackNum = 2;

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
		// Random.Range(0, 100) returns 0 to 99, giving 40 values to the top band and 20 to each of
		// the others.
		int	r = Random.Range( 0, 100 );

		if( r >= 60 )
		{
			// Compared with GameCharaAIType116, Skill_1 here needs an HP rate of 60 or less and
			// GetAttackNum(Skill_1, 4) to return 0; for example, an HP rate of 65 with r = 80
			// gives Normal.
			if( GetHpRate( ) <= 60 && GetAttackNum( Game.Utility.AttackId.Skill_1, 4 ) == 0 )
			{
				attackId = Game.Utility.AttackId.Skill_1;
			}
			else
			{
				attackId = Game.Utility.AttackId.Normal;
			}
		}
		else if( r >= 40 )
		{
			attackId = Game.Utility.AttackId.Skill_2;
		}
		else if( r >= 20 )
		{
			attackId = Game.Utility.AttackId.Skill_3;
		}
		else
		{
			attackId = Game.Utility.AttackId.Normal;
		}

		// The weights are set once after the choice, so all four bands share the same targeting.
		InitTargetWeight( );

		MulTargetWeightHpLow( 1.0f, 0.8f, 0.6f, 0.4f, 0.2f );
		MulTargetWeightAttribute( 1.5f, 1.0f );
		MulTargetWeightRecoveryType( 1.5f );

		// 攻撃対象キャラIDを選択
		targetCharaIdList = GetAttackTargetCharaId(  attackId );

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
