/*
 * One Normal attack per turn, with three weighting steps after InitTargetWeight: the falling HpLow
 * factors 1.0 to 0.2, then Attribute (1.5, 1.0), then RecoveryType (1.5). Targets are picked and
 * the attack recorded afterwards.
 */
using System.Collections.Generic;

/// <summary>
/// 味方キャラのAI_004
/// </summary>
public class GameCharaAIType004 : GameCharaAIBase
{
	 public  GameCharaAIType004 (GameCharaBase charaObj) : base(charaObj)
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
		MulTargetWeightAttribute ( 1.5f, 1.0f );
		// This is the last weighting step and is kept ahead of GetAttackTargetCharaId like the
		// others.
		MulTargetWeightRecoveryType ( 1.5f );
		// 攻撃実行
		targetCharaIdList = GetAttackTargetCharaId( attackId );
		// 攻撃情報を登録
		AddTurnHistory ( attackId );
	}

	// 攻撃アクション処理(逃走系)
	public override void AttackActionRunaway( ref Game.Utility.AttackId attackId, ref List<Common.GlobalWork.PartyCharaID> targetCharaIdList )
    {
		base.AttackActionRunaway(ref attackId, ref targetCharaIdList);
	}
}
