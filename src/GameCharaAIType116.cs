/*
 * Sets a starting attack count from the HP rate and picks an attack from a single roll split into
 * four bands. AttackStart gives 2 attacks, or 3 when the HP rate is 50 or less. Once the attack id
 * is fixed, AttackAction applies one set of target multipliers that is the same for every attack.
 * It then fetches targets and records the attack.
 */
using UnityEngine;
using System.Collections.Generic;
using static Common.GlobalWork;
using static Game.Utility;


/// <summary>
///  キャラAI
/// </summary>
public class  GameCharaAIType116 : GameCharaAIBase
{
	public GameCharaAIType116( GameCharaBase charaObj ) : base( charaObj ){}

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
		// UnityEngine.Random.Range with int arguments excludes the upper bound, so r is in 0 to
		// 99, and each band of 20 covers 20 of the 100 values.
		int	r = Random.Range( 0, 100 );

		// Values 60 to 99 (40 values) try Skill_1, which needs an HP rate of 70 or less and
		// GetAttackNum(Skill_1, 5) to return 0; otherwise they give Normal.
		if( r >= 60 )
		{
			if( GetHpRate( ) <= 70 && GetAttackNum( Game.Utility.AttackId.Skill_1, 5 ) == 0 )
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

		// The weighting runs after the switch, so the target weights never depend on which attack
		// was chosen.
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
