/*
 * Routes the boss each turn: AttackStart reports one attack and, through ChangeAiNo, hands control
 * to AI 25101 when two or more party members live or to 25102 otherwise. Any AttackAction it still
 * receives picks a normal attack with HP-weighted targets.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 裏ボスワゴメ【枠】
/// </summary>
public class GameCharaAIType25100 : GameCharaAIBase
{
	//----------------------
	// コンストラクタ
	//----------------------
	public GameCharaAIType25100(GameCharaBase charaObj) : base(charaObj)
	{
	}

	//----------------------
	// 定数
	//----------------------
	private const int BaseAttackNum = 1; //基本生存3体の時の攻撃数

	private const int TransitionAi_1 = 25101; //次回AI
	private const int TransitionAi_2 = 25102; //次回AI


	//----------------------
	// 処理
	//----------------------
	public override void AttackStart(ref int attackNum)
	{
		attackNum = BaseAttackNum;

		int myAlive = this.GetMyPartyAliveNum();

		// For example, 3 or 2 living members select 25101, while 1 or 0 select 25102.
		if (myAlive >= 2)
		{
			this.ChangeAiNo(TransitionAi_1);
		}
		else
		{
			this.ChangeAiNo(TransitionAi_2);
		}
	}

	//----------------------
	//攻撃行動
	//----------------------
	public override void AttackAction(ref Game.Utility.AttackId attackId, ref List<Common.GlobalWork.PartyCharaID> targetCharaIdList)
	{
		this.InitTargetWeight();
		this.MulTargetWeightHpLow(1.0f, 1.0f, 1.4f, 1.5f, 1.5f);

		attackId = Game.Utility.AttackId.Normal;

		targetCharaIdList = this.GetAttackTargetCharaId(attackId);
		this.AddTurnHistory(attackId);
	}

	//----------------------
	//攻撃行動-逃走時
	//----------------------
	public override void AttackActionRunaway(ref Game.Utility.AttackId attackId, ref List<Common.GlobalWork.PartyCharaID> targetCharaIdList)
	{
		base.AttackActionRunaway(ref attackId, ref targetCharaIdList);
	}
}
