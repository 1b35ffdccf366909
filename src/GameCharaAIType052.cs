/*
 * One attack per turn, whose kind is chosen at random: Skill_1 when CheckRandom(70) passes,
 * otherwise Normal. Both branches call InitTargetWeight. Targets are then looked up with the
 * chosen attack id, and that same id is recorded.
 */
using System.Collections.Generic;

public class GameCharaAIType052 : GameCharaAIBase
{
	 public  GameCharaAIType052 (GameCharaBase charaObj) : base(charaObj)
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
		// Neither branch applies any weighting multiplier; the two differ only in the attack id.
		if ( CheckRandom ( 70 ) ) {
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
		// Runaway is left to the base class.
		base.AttackActionRunaway(ref attackId, ref targetCharaIdList);
	}
}
