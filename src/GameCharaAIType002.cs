/*
 * One Normal attack per turn. MulTargetWeightHpLow gets five factors falling from 1.0 to 0.2, the
 * reverse of the rising set used elsewhere. The factors are applied after InitTargetWeight, and
 * then targets are picked and the attack recorded.
 */
using System.Collections.Generic;

/// <summary>
/// 味方キャラのAI_002
/// </summary>
public class GameCharaAIType002 : GameCharaAIBase
{
	 public  GameCharaAIType002 (GameCharaBase charaObj) : base(charaObj)
    {
	}
	
	// 攻撃開始時の攻撃回数設定処理
	public override void AttackStart( ref int attackNum  )
	{
		// 攻撃回数判定
		attackNum = 1;
	}

	// 通常攻撃処理
	public override void AttackAction( ref Game.Utility.AttackId attackId, ref List<Common.GlobalWork.PartyCharaID> targetCharaIdList )
    {
		// 攻撃方法
		attackId = Game.Utility.AttackId.Normal;
		// 攻撃対象選択初期化処理
		InitTargetWeight();
		// 優遇条件をかける
		MulTargetWeightHpLow ( 1.0f, 0.8f, 0.6f, 0.4f, 0.2f );
		// 攻撃実行
		targetCharaIdList = GetAttackTargetCharaId( attackId );
		// 攻撃情報を登録
		AddTurnHistory ( attackId );
	}

	// 攻撃アクション処理(逃走系)
	public override void AttackActionRunaway( ref Game.Utility.AttackId attackId, ref List<Common.GlobalWork.PartyCharaID> targetCharaIdList )
    {
		// Runaway is left to the base class.
		base.AttackActionRunaway(ref attackId, ref targetCharaIdList);
	}
}
