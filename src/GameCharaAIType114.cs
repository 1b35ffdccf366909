/*
 * Sets a starting attack count from the HP rate and chooses Skill_1 or Normal on each action.
 * AttackStart gives 2 attacks, or 3 when the HP rate is 50 or less. AttackAction applies the same
 * rising HP weighting in both branches, then fetches targets and records the attack.
 */
using UnityEngine;
using System.Collections.Generic;
using static Common.GlobalWork;
using static Game.Utility;


/// <summary>
///  キャラAI
/// </summary>
public class  GameCharaAIType114 : GameCharaAIBase
{
	public GameCharaAIType114( GameCharaBase charaObj ) : base( charaObj ){}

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
	}

	/// <summary>
	/// ターン中の攻撃行動
	/// </summary>
	public override void AttackAction( ref Game.Utility.AttackId attackId, ref List<PartyCharaID>	targetCharaIdList )
	{
		// Skill_1 needs CheckRandom(35) to be true and GetAttackNum(Skill_1, 1) to return 0;
		// GetAttackNum is skipped when the random check fails.
		if( CheckRandom( 35 ) && GetAttackNum( Game.Utility.AttackId.Skill_1, 1 ) == 0 )
		{
			attackId = Game.Utility.AttackId.Skill_1;
			InitTargetWeight( );
			// The factors rise from 0.2 to 1.0, matching GameCharaAIType113.
			MulTargetWeightHpLow( 0.2f, 0.4f, 0.6f, 0.8f, 1.0f );
		}
		else
		{
			attackId = Game.Utility.AttackId.Normal;
			InitTargetWeight( );
			MulTargetWeightHpLow( 0.2f, 0.4f, 0.6f, 0.8f, 1.0f );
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
