/*
 * The attack count is 1, or 2 when CheckRandom(50) passes. An attack is Skill_1 only if
 * CheckRandom(30) passes and GetAttackNum(Skill_1, 1) returns 0; otherwise it is Normal. Targets
 * are then looked up for that id, and the choice is recorded with AddTurnHistory.
 */
using System.Collections.Generic;

public class GameCharaAIType055 : GameCharaAIBase
{
	 public  GameCharaAIType055 (GameCharaBase charaObj) : base(charaObj)
    {
	}

	// 攻撃開始時の攻撃回数設定処理
	public override void AttackStart( ref int attackNum  )
	{
		// 攻撃回数判定
		attackNum = 1;
		// A failed check keeps the count at 1.
		if ( CheckRandom( 50 ) ) {
			attackNum = 2;
		}
	}

	// 通常攻撃処理
	public override void AttackAction( ref Game.Utility.AttackId attackId, ref List<Common.GlobalWork.PartyCharaID> targetCharaIdList )
    {
		// Because && short-circuits, GetAttackNum is only called once CheckRandom has passed. Any
		// result other than 0 sends control to the Normal branch, even on a passing roll.
		if ( CheckRandom ( 30 ) && GetAttackNum ( Game.Utility.AttackId.Skill_1, 1 ) == 0 ) {
			// 攻撃方法
			attackId = Game.Utility.AttackId.Skill_1;
			// 攻撃対象選択初期化処理
			InitTargetWeight();
		}
		else
		{
			// 攻撃方法
			attackId = Game.Utility.AttackId.Normal;
			// 攻撃対象選択初期化処理
			InitTargetWeight();
		}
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
