/*
 * Picks actions from the turn number in a ten-turn cycle, two per turn. Multiples of 10 get
 * Skill_1, turns 1, 11 and 21 get Skill_2, and the rest get Normal. Target weights are rebuilt
 * before each choice.
 */
using UnityEngine;

using System.Collections.Generic;

using static Game.Utility;
using static Common.GlobalWork;

public class GameCharaAIType16002 : GameCharaAIBase
{
	/// <summary>
	/// スキル使用ターンの周期
	/// </summary>
	private int useSkillTurn = 10;

	public GameCharaAIType16002( GameCharaBase charaObj ) : base(charaObj){}

	/// <summary>
	/// 使用スキルを決める
	/// </summary>
	/// <returns></returns>
	public override void AttackStart( ref int attackNum )
	{
		attackNum		= 2;
	}
	public override void AttackAction( ref AttackId attackId, ref List<PartyCharaID> targetCharaIdList )
	{
		//ターゲット重みの初期化
		InitTargetWeight();
		//HPに応じた重み付け
		MulTargetWeightHpLow( 1.0f, 0.8f, 0.6f, 0.4f , 0.2f );
		//属性有利な味方がいれば重み付け
		MulTargetWeightAttribute( 1.5f, 1.0f );
		//素早い味方がいれば重み付け
		MulTargetWeightRecoveryType( 1.5f );
		attackId			= AttackId.Normal;	//通常攻撃
		// The choice depends only on the turn number, so both actions of a turn select the same
		// skill.
		if( GetTurnNow() % useSkillTurn == 0 )
		{
			attackId = AttackId.Skill_1;	//遠距離攻撃
		}
		else if( GetTurnNow() % useSkillTurn == 1 )
		{
			attackId = AttackId.Skill_2;	//遠距離攻撃
		}
		else
		{
			attackId		= AttackId.Normal;	//通常攻撃
		}
		targetCharaIdList = GetAttackTargetCharaId( attackId );
		AddTurnHistory( attackId );

	}

	/// <summary>
	/// 選択可能なコマンドが無い時の行動
	/// </summary>
	/// <param name="attackId"></param>
	/// <param name="targetCharaIdList"></param>
	public override void AttackActionRunaway( ref AttackId attackId, ref List<PartyCharaID> targetCharaIdList )
	{
		base.AttackActionRunaway( ref attackId, ref targetCharaIdList );
	}
}
