/*
 * Sets a starting attack count from two HP thresholds plus a bonus when GetMyPartyAliveNum returns
 * 1. Each action then chooses among Skill_1, Skill_2 and Normal through two chained checks, and
 * the Skill_2 path also depends on the HP rate. Every path only resets the target weights before
 * targets are fetched and the attack is recorded.
 */
using UnityEngine;
using System.Collections.Generic;
using static Common.GlobalWork;
using static Game.Utility;


/// <summary>
///  キャラAI
/// </summary>
public class  GameCharaAIType121 : GameCharaAIBase
{
	public GameCharaAIType121( GameCharaBase charaObj ) : base( charaObj ){}

	/// <summary>
	/// 開始時の攻撃回数
	/// </summary>
	public override void AttackStart( ref int attackNum )
	{
		// Default of 1 attack, used when the HP rate is above 70.
		attackNum = 1;

		// The thresholds are checked from low to high, so an HP rate of 30 gives 3 and never
		// reaches the 70 test; GetHpRate is called again for the second test.
		if( GetHpRate( ) <= 40 )
		{
			attackNum = 3;
		}
		else
		if( GetHpRate( ) <= 70 )
		{
			attackNum = 2;
		}

		// The bonus is added after the HP tiers, so for example an HP rate of 55 with
		// GetMyPartyAliveNum() returning 1 gives 2 + 1 = 3, and an HP rate of 30 gives 4.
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
		else if( CheckRandom( 60 ) && GetHpRate( ) <= 50 )
		{
			// Skill_2 is limited by GetAttackNum(Skill_2, 3) returning 0.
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
