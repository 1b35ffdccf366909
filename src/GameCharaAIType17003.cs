/*
 * Runs an enemy with two states: normal, with three or four actions per turn, and charge, with one
 * action per turn. Every AttackStart may enter the charge state when CheckRandom(40) and the
 * Skill_3 count check both pass. Entering resets chargeCount and records the HP rate in
 * hpRateBuff. AttackAction then uses Skill_3 while chargeCount is above zero. When it reaches
 * zero, AttackAction returns to the normal state and picks Skill_4 or Skill_2 from how far the HP
 * rate has fallen since the recording.
 */
using UnityEngine;

using System.Collections.Generic;

using static Game.Utility;
using static Common.GlobalWork;

/// <summary>
/// 敵AI: 17003
/// </summary>
public class GameCharaAIType17003 : GameCharaAIBase
{
	#region 定数
	/// <summary>
	/// AttackNumを加えるかどうか
	/// </summary>
	private const int CHARGE_MAX = 3;
	#endregion

	public GameCharaAIType17003( GameCharaBase charaObj ) : base(charaObj){}

	private enum AttackState
	{
		nomal		= 0,
		charge		= 1,
	}

	/// <summary>
	/// 行動状態保持
	/// </summary>
	private AttackState attackState;

	//ダメージブレスを打つときの体力制限
	private int falterHpRate = 20;
	//ダメージブレスを打つときの体力制限
	private int hpRateBuff = 100;

	//チャージカウント
	private int chargeCount = 3;

	//チャージ(前兆)カウント
	#region
	/// <summary>
	/// 溜め攻撃用のHPBuff
	/// </summary>
	private void BuffHpRate()
	{
		// This is the snapshot taken when charging starts. compHpRate measures the drop from this
		// value.
		hpRateBuff = GetHpRate();
	}

	/// <summary>
	/// 現在のHPの比率を引数のHPの比率と比較し差が引数の値以上であればtrue、以下ならfalse
	/// </summary>
	/// <param name="decisionHpRate"></param>
	/// <returns></returns>
	private bool compHpRate( int decisionHpRate )
	{
		bool decision = true;

		//現在のHPが比較対象のHPを越えていないなら
		if( hpRateBuff - GetHpRate() > decisionHpRate )
		{
			decision = false;
		}
		return decision;
	}
	#endregion
	/// <summary>
	/// 使用スキルを決める
	/// </summary>
	/// <returns></returns>
	public override void AttackStart( ref int attackNum )
	{
		//一定の確率で、ダメージブレス選択する
		if( CheckRandom( 40 ) == true  && GetAttackNum( AttackId.Skill_3 , 3 ) == 0 )
		{
			attackState = AttackState.charge;
			chargeCount = 3;

			//前兆のHP記録
			BuffHpRate();
		}

		if ( attackState == AttackState.nomal )
		{
			attackNum		= 3;
			// At an HP rate of 50 or less, the normal state gets a fourth action.
			if( GetHpRate() <= 50 ) { attackNum = 4; }
		}
		else if ( attackState == AttackState.charge )
		{
			attackNum		= 1;
		}
	}
	public override void AttackAction( ref AttackId attackId, ref List<PartyCharaID> targetCharaIdList )
	{
		if( attackState == AttackState.nomal )
		{
			attackId		= AttackId.Normal;
			//ターゲット重みの初期化
			InitTargetWeight();
			//HPに応じた重み付け
			MulTargetWeightHpLow( 1.0f, 0.8f, 0.6f, 0.4f , 0.2f );
			//属性有利な味方がいれば重み付け
			MulTargetWeightAttribute( 1.5f, 1.0f );
			//素早い味方がいれば重み付け
			MulTargetWeightRecoveryType( 1.5f );
			if( CheckRandom( 30 ) == true && GetAttackNum( AttackId.Skill_1, 1 ) == 0 )
			{
				attackId = AttackId.Skill_1;	//遠距離攻撃
			}
		}
		else if( attackState == AttackState.charge )
		{
			// Trace: 3→2, 2→1 and 1→0 over three charge turns, each using Skill_3. The next charge
			// turn finds 0.
			if( chargeCount > 0 )
			{
				attackId = AttackId.Skill_3;
				chargeCount--;
			}
			else if( chargeCount == 0 )
			{
				// Setting normal here means the next AttackStart uses the normal action count,
				// unless the roll starts another charge.
				attackState = AttackState.nomal;
				// Picks Skill_4 if the HP rate fell by no more than falterHpRate (20) since the
				// snapshot, and Skill_2 if it fell further.
				if( compHpRate( falterHpRate ) )
				{
					attackId = AttackId.Skill_4;
				}
				else
				{
					attackId = AttackId.Skill_2;
				}
			}
		}
		targetCharaIdList = GetAttackTargetCharaId( attackId );

		AddTurnHistory( attackId );

	}
	public override void AttackActionRunaway( ref AttackId attackId, ref List<PartyCharaID> targetCharaIdList )
	{
		base.AttackActionRunaway( ref attackId, ref targetCharaIdList );
	}
}
