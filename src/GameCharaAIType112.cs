/*
 * Sets a starting attack count from the HP rate and chooses among Skill_1, Skill_2 and Normal
 * through two chained random checks. AttackStart gives 2 attacks, or 3 when the HP rate is 40 or
 * less. In AttackAction, every path ends with an unmultiplied InitTargetWeight before targets are
 * fetched and the attack is recorded. Each skill has its own GetAttackNum limit, and Normal is the
 * fallback whenever a limit or condition fails.
 */
using UnityEngine;
using System.Collections.Generic;
using static Common.GlobalWork;
using static Game.Utility;

/// <summary>
///  キャラAI
/// </summary>
public class  GameCharaAIType112 : GameCharaAIBase
{
	public GameCharaAIType112( GameCharaBase charaObj ) : base( charaObj ){}

	/// <summary>
	/// 開始時の攻撃回数
	/// </summary>
	public override void AttackStart( ref int attackNum )
	{
		attackNum = 2;

		// The check is inclusive, so an HP rate of exactly 40 gives 3 attacks.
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
		if( CheckRandom( 50 ) )
		{
			// Skill_1 needs the HP rate to be 50 or less and GetAttackNum(Skill_1, 3) to be 0; for
			// example, with an HP rate of 60 this branch always yields Normal.
			if( GetHpRate( ) <= 50 && GetAttackNum( Game.Utility.AttackId.Skill_1, 3 ) == 0 )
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
			// Skill_2 is allowed only while GetAttackNum(Skill_2, 1) returns 0; otherwise this
			// branch also falls back to Normal.
			if( GetAttackNum( Game.Utility.AttackId.Skill_2, 1 ) == 0 )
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
