/*
 * Sets a starting attack count from the HP rate and chooses among Skill_1, Skill_2 and Normal
 * through two chained random checks. AttackStart gives 3 attacks, or 4 when the HP rate is 50 or
 * less. Each skill branch is capped by its own GetAttackNum check and falls back to Normal. Every
 * branch applies the same reset plus HP, attribute and recovery-type multipliers. Targets are then
 * fetched and the attack is recorded.
 */
using UnityEngine;
using System.Collections.Generic;
using static Common.GlobalWork;
using static Game.Utility;


/// <summary>
///  キャラAI
/// </summary>
public class  GameCharaAIType120 : GameCharaAIBase
{
	public GameCharaAIType120( GameCharaBase charaObj ) : base( charaObj ){}

	/// <summary>
	/// 開始時の攻撃回数
	/// </summary>
	public override void AttackStart( ref int attackNum )
	{
		attackNum = 3;

		// The check is inclusive: an HP rate of 50 gives 4 attacks, and 51 keeps 3.
		if( GetHpRate( ) <= 50 )
		{
			attackNum = 4;
		}
	}

	/// <summary>
	/// ターン中の攻撃行動
	/// </summary>
	public override void AttackAction( ref Game.Utility.AttackId attackId, ref List<PartyCharaID> targetCharaIdList )
	{
		// CheckRandom(60) below is reached only when this returns false, and Normal in the last
		// else only when both return false.
		if( CheckRandom( 50 ) )
		{
			// Skill_1 needs GetAttackNum(Skill_1, 1) to return 0; otherwise this branch uses
			// Normal.
			if( GetAttackNum( Game.Utility.AttackId.Skill_1, 1 ) == 0 )
			{
				attackId = Game.Utility.AttackId.Skill_1;
				InitTargetWeight( );
				MulTargetWeightHpLow( 1.0f, 0.8f, 0.6f, 0.4f, 0.2f );
				MulTargetWeightAttribute( 1.5f, 1.0f );
				// The three multipliers run after InitTargetWeight in this same order in all five
				// branches, so any change must be made in each branch for targeting to stay the
				// same across attacks.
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
			// Skill_2 is limited by GetAttackNum(Skill_2, 3) returning 0; otherwise it falls back
			// to Normal.
			if( GetAttackNum( Game.Utility.AttackId.Skill_2, 3 ) == 0 )
			{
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
				MulTargetWeightRecoveryType( 1.5f );
			}
		}
		else
		{
			attackId = Game.Utility.AttackId.Normal;
			InitTargetWeight( );
			MulTargetWeightHpLow( 1.0f, 0.8f, 0.6f, 0.4f, 0.2f );
			MulTargetWeightAttribute( 1.5f, 1.0f );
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
