/*
 * Sets a starting attack count from the HP rate and, on each action, picks Skill_1 or Normal.
 * AttackStart gives 2 attacks, or 3 when the HP rate is 40 or less. AttackAction applies the same
 * falling HP weighting in both branches, then fetches targets and records the attack.
 */
using UnityEngine;
using System.Collections.Generic;
using static Common.GlobalWork;
using static Game.Utility;

/// <summary>
///  キャラAI
/// </summary>
public class  GameCharaAIType111 : GameCharaAIBase
{
	public GameCharaAIType111( GameCharaBase charaObj ) : base( charaObj ){}

	/// <summary>
	/// 開始時の攻撃回数
	/// </summary>
	public override void AttackStart( ref int attackNum )
	{
		attackNum = 2;

		// The check is inclusive: an HP rate of 40 gives 3, while 41 leaves attackNum at 2.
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
		// Skill_1 needs CheckRandom(50) to be true and GetAttackNum(Skill_1, 1) to return 0; if
		// either fails, the action falls back to Normal.
		if( CheckRandom( 50 ) && GetAttackNum( Game.Utility.AttackId.Skill_1, 1 ) == 0 )
		{
			attackId = Game.Utility.AttackId.Skill_1;
			InitTargetWeight( );
			// The factors fall from 1.0 to 0.2, the same order as in GameCharaAIType108.
			MulTargetWeightHpLow( 1.0f, 0.8f, 0.6f, 0.4f, 0.2f );
		}
		else
		{
			attackId = Game.Utility.AttackId.Normal;
			InitTargetWeight( );
			MulTargetWeightHpLow( 1.0f, 0.8f, 0.6f, 0.4f, 0.2f );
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
