/*
 * Sets a starting attack count from the HP rate and chooses among Skill_1, Skill_2 and Normal
 * through two chained random checks. AttackStart gives 2 attacks, or 3 when the HP rate is 50 or
 * less. Each skill branch is capped by its own GetAttackNum check and falls back to Normal when
 * that check fails. Every path resets the target weights without multipliers before targets are
 * fetched and the attack is recorded.
 */
using UnityEngine;
using System.Collections.Generic;
using static Common.GlobalWork;
using static Game.Utility;


/// <summary>
///  キャラAI
/// </summary>
public class  GameCharaAIType115 : GameCharaAIBase
{
	public GameCharaAIType115( GameCharaBase charaObj ) : base( charaObj ){}

	/// <summary>
	/// 開始時の攻撃回数
	/// </summary>
	public override void AttackStart( ref int attackNum )
	{
		attackNum = 2;

		// The check is inclusive, so an HP rate of exactly 50 gives 3 attacks.
		if( GetHpRate( ) <= 50 )
		{
			attackNum = 3;
		}
	}

	/// <summary>
	/// ターン中の攻撃行動
	/// </summary>
	public override void AttackAction( ref Game.Utility.AttackId attackId, ref List<PartyCharaID>	targetCharaIdList )
	{
		if( CheckRandom( 50 ) )
		{
			// Unlike GameCharaAIType112, this Skill_1 branch has no HP condition, only the
			// GetAttackNum(Skill_1, 1) limit.
			if( GetAttackNum( Game.Utility.AttackId.Skill_1, 1 ) == 0 )
			{
				attackId = Game.Utility.AttackId.Skill_1;
				InitTargetWeight( );
			}
			else
			{
				attackId = Game.Utility.AttackId.Normal;
				InitTargetWeight( );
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
			}
			else
			{
				attackId = Game.Utility.AttackId.Normal;
				InitTargetWeight( );
			}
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
