/*
 * Always starts with three attacks, then on each action chooses among Skill_1, Skill_2 and Normal
 * through two chained random checks. Each skill branch is capped by its own GetAttackNum check and
 * falls back to Normal when that check fails. All five branches apply the same weighting: a reset,
 * falling HP factors and an attribute multiplier. Targets are then fetched and the attack is
 * recorded.
 */
using UnityEngine;
using System.Collections.Generic;
using static Common.GlobalWork;
using static Game.Utility;


/// <summary>
///  キャラAI
/// </summary>
public class  GameCharaAIType118 : GameCharaAIBase
{
	public GameCharaAIType118( GameCharaBase charaObj ) : base( charaObj ){}

	/// <summary>
	/// 開始時の攻撃回数
	/// </summary>
	public override void AttackStart( ref int attackNum )
	{
		// There is no HP or party check here, so the count is always 3.
		attackNum = 3;
	}

	/// <summary>
	/// ターン中の攻撃行動
	/// </summary>
	public override void AttackAction( ref Game.Utility.AttackId attackId, ref List<PartyCharaID> targetCharaIdList )
	{
		// CheckRandom(60) below is evaluated only when this check returns false.
		if( CheckRandom( 50 ) )
		{
			// Skill_1 is allowed while GetAttackNum(Skill_1, 1) returns 0; otherwise this branch
			// uses Normal with the same weights.
			if( GetAttackNum( Game.Utility.AttackId.Skill_1, 1 ) == 0 )
			{
				attackId = Game.Utility.AttackId.Skill_1;
				InitTargetWeight( );
				MulTargetWeightHpLow( 1.0f, 0.8f, 0.6f, 0.4f, 0.2f );
				// The two calls must stay in this order after InitTargetWeight in every branch; a
				// change to the weighting has to be repeated in all five branches to keep
				// targeting independent of the attack.
				MulTargetWeightAttribute( 1.5f, 1.0f );
			}
			else
			{
				attackId = Game.Utility.AttackId.Normal;
				InitTargetWeight( );
				MulTargetWeightHpLow( 1.0f, 0.8f, 0.6f, 0.4f, 0.2f );
				MulTargetWeightAttribute( 1.5f, 1.0f );
			}
		}
		else if( CheckRandom( 60 ) )
		{
			// Skill_2 is limited by GetAttackNum(Skill_2, 3) returning 0; otherwise the action
			// becomes Normal.
			if( GetAttackNum( Game.Utility.AttackId.Skill_2, 3 ) == 0 )
			{
				attackId = Game.Utility.AttackId.Skill_2;
				InitTargetWeight( );
				MulTargetWeightHpLow( 1.0f, 0.8f, 0.6f, 0.4f, 0.2f );
				MulTargetWeightAttribute( 1.5f, 1.0f );
			}
			else
			{
				attackId = Game.Utility.AttackId.Normal;
				InitTargetWeight( );
				MulTargetWeightHpLow( 1.0f, 0.8f, 0.6f, 0.4f, 0.2f );
				MulTargetWeightAttribute( 1.5f, 1.0f );
			}
		}
		else
		{
			attackId = Game.Utility.AttackId.Normal;
			InitTargetWeight( );
			MulTargetWeightHpLow( 1.0f, 0.8f, 0.6f, 0.4f, 0.2f );
			MulTargetWeightAttribute( 1.5f, 1.0f );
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
