/*
 * Chooses a boss's action count and attacks from its own party size and a growth stage kept in
 * common save slots, using stages Germination, Growth_fast and Growth_second. On turn 1 the
 * constructor seeds the slots. Each AttackStart compares the living count with last turn's saved
 * count, picks one of four AI phases and sets the action count. AttackAction then picks that
 * phase's skill. The stage and a one-time stop flag are advanced in the save slots as skills are
 * chosen, so they persist between turns.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameCharaAIType25010 : GameCharaAIBase {

	/// <summary>
	/// These values are used only by the switches in this class.
	/// </summary>
	public enum enAIPhase :int
	{
		WaterMelon = 0,			//スイカ成長
		WaterMelonStop = 1,		//スイカ成長中止
		AttributeAttack = 2,	//属性攻撃ラッシュ
		LastStand = 3,			//一人生存時火力爆増
	}

	//保存領域のIndex
	public enum enSaveSlot : int
	{
		/// <summary>
		/// Indices for the common save slots read and written below.
		/// </summary>
		Old_AliveNum = 0,		//一回前のターンの生存数格納領域の番号
		WaterMelonPhase = 1,	//スイカのフェイズ格納領域の番号
		IsStopMessage = 2,		//スキル発動停止のメッセージを行動済みかどうかのフラグ格納領域の番号
	}

	//スイカのフェイズ格納用
	public enum enWMelonPhase :int
	{
		/// <summary>
		/// Stored as their numbers, 1, 2, 3 and 5, in the WaterMelonPhase slot.
		/// </summary>
		Germination = 1,		//発芽
		Growth_fast = 2,		//生長
		Growth_second = 3,		//生長
		WatermelonSplit = 5,
	}

	//定数(基礎行動回数)
	private const int BaseAttackNum = 1;

	//属性付与の確率
	private const int Skill_4Probability = 30;
	private const int Skill_5Probability = 30;

	//行動回数
	private const int AttackNum_WaterMelonMyTurn = 1;
	/// <summary>
	/// Action counts per phase: 1 or 2 while growing, 1 when a member falls, 2 with two alive, 4
	/// for the last one.
	/// </summary>
	private const int AttackNum_WaterMelonOther = 2;
	private const int AttackNum_WaterMelonStop = 1;
	private const int AttackNum_AttributeAttack = 2;
	private const int AttackNum_LastStand = 4;

	//フェイズ名はアニメーション名にも使ってるので変更禁。
	private const enWMelonPhase WMMyPhase1 = enWMelonPhase.Germination;
	private const enWMelonPhase WMMyPhase2 = enWMelonPhase.Growth_fast;
	private const enWMelonPhase WMWorking1 = enWMelonPhase.Growth_fast;
	private const enWMelonPhase WMWorking2 = enWMelonPhase.Growth_second;

	//ターン数
	private int nowTurn;

	//生存数
	private int oldAliveNum;
	private int newAliveNum;

	//現在のフェイズ系
	private enAIPhase aiPhase;
	private enWMelonPhase wmPhase;

	/// <summary>
	/// 初期化
	/// </summary>
	public GameCharaAIType25010(GameCharaBase charaObj) : base(charaObj)
	{
		// Turn-1 seeding below happens only once; later instances read the saved slots.
		nowTurn = GetTurnNow();
		oldAliveNum = 0;
		newAliveNum = 0;

		aiPhase = enAIPhase.LastStand;
		wmPhase = enWMelonPhase.WatermelonSplit;

		//1ターン目の生存数を記録
		if(nowTurn == 1)
		{
			int myAliveNum = GetMyPartyAliveNum();
			// Seeds last turn's count with the current one, so InitAIType sees no drop on turn 1.
			SetSaveCommonIntValue((int)enSaveSlot.Old_AliveNum,myAliveNum);
			// The stored starting stage is WatermelonSplit, which InitWMelon counts as a
			// two-action stage and SetWaterMelonSkill answers with Normal.
			SetSaveCommonIntValue((int)enSaveSlot.WaterMelonPhase,(int)enWMelonPhase.WatermelonSplit);
			// -1 marks the stop message as not yet shown.
			SetSaveCommonIntValue((int)enSaveSlot.IsStopMessage,-1);
		}
	}

	//戦闘開始時用の行動
	public override void AttackStart(ref int attackNum)
	{
		//各値をアップデート
		nowTurn = GetTurnNow();
		// Read before the overwrite on the next lines, so oldAliveNum keeps last turn's count.
		oldAliveNum = GetSaveCommonIntValue((int)enSaveSlot.Old_AliveNum);
		newAliveNum = GetMyPartyAliveNum();
		SetSaveCommonIntValue((int)enSaveSlot.Old_AliveNum,newAliveNum);
		// Read once per turn; stage changes written during actions take effect from the next turn.
		wmPhase = (enWMelonPhase)GetSaveCommonIntValue((int)enSaveSlot.WaterMelonPhase);


		//BossAIのフェイズセット
		aiPhase = InitAIType();

		//aiPhaseに合わせて行動回数を設置
		switch(aiPhase)
		{
		case enAIPhase.WaterMelon:
			attackNum = InitWMelon();
			break;
		case enAIPhase.WaterMelonStop:
			attackNum = AttackNum_WaterMelonStop;
			break;
		case enAIPhase.AttributeAttack:
			attackNum = AttackNum_AttributeAttack;
			break;
		case enAIPhase.LastStand:
			attackNum = AttackNum_LastStand;
			break;
		}
	}

	private enAIPhase InitAIType()
	{
		// Only a warning; with both counts 0 the checks fall through to LastStand.
		if(oldAliveNum == 0 || newAliveNum == 0)
		{
			Debug.LogWarning(" Warning!! GameCharaAIType25000 AliveNum = 0");
		}

		//敵の数が3匹以上の時はスイカのフェイズによって行動が変わる
		if(newAliveNum >= 3)
		{
			// Three or more alive keeps the growth phase, even on the turn a member falls.
			return enAIPhase.WaterMelon;
		}

		//敵を倒した
		if(oldAliveNum != newAliveNum)
		{
			// A drop, e.g. 2 to 1, gives one WaterMelonStop turn; next turn both counts match and
			// LastStand follows.
			return enAIPhase.WaterMelonStop;
		}

		//ターンは進行中で敵が二匹戦っている
		if(newAliveNum == 2)
		{
			// Reached only when the count is unchanged since last turn.
			return enAIPhase.AttributeAttack;
		}

		//残り一匹になるまで総力戦
		return enAIPhase.LastStand;
	}

	private int InitWMelon()
	{
		// 1回攻撃
		if(wmPhase == enWMelonPhase.Germination)				{return AttackNum_WaterMelonMyTurn;}
		if(wmPhase == enWMelonPhase.Growth_fast)				{return AttackNum_WaterMelonMyTurn;}

		//それ以外なら二回攻撃
		return AttackNum_WaterMelonOther;
	}

	// 通常用の行動
	public override void AttackAction(ref Game.Utility.AttackId attackId, ref List<Common.GlobalWork.PartyCharaID> targetCharaIdList)
	{
		InitTargetWeight();
		MulTargetWeightHpLow(1f,1f,1.4f,1.5f,1.5f);

		// The skill follows the phase chosen in AttackStart, and targets and history use it.
		attackId = setingSkill();

		targetCharaIdList = GetAttackTargetCharaId(attackId);
		AddTurnHistory(attackId);
	}

	/// <summary>
	/// 撤退時用の行動
	/// </summary>
	public override void AttackActionRunaway(ref Game.Utility.AttackId attackId, ref List<Common.GlobalWork.PartyCharaID> targetCharaIdList)
	{
		// 基底クラスの処理を実行
		base.AttackActionRunaway(ref attackId, ref targetCharaIdList);
	}

	/// <summary>
	/// 技決め
	/// </summary>
	private Game.Utility.AttackId setingSkill()
	{
		Game.Utility.AttackId nextAttackId = Game.Utility.AttackId.Normal;

		// Each case returns directly; the trailing Normal covers values outside the enum.
		switch(aiPhase)
		{
			//スイカの技決め
			case enAIPhase.WaterMelon:
				//次はスキル1とスキル2が使われるアニメーション
				nextAttackId = SetWaterMelonSkill();
				return nextAttackId;

			//スイカの技決め
			case enAIPhase.WaterMelonStop:
				//次はスキル3が使われるアニメーション。但し中止を知らせるメッセージは一回のみ
				nextAttackId = SetWaterMelonStopSkill();
				return nextAttackId;

		    //エレメントアタック
			case enAIPhase.AttributeAttack:
				nextAttackId = SetAttributeAttackSkill();
				return nextAttackId;

			//ラストアクション
			case enAIPhase.LastStand:
				nextAttackId = SetLastStandSkill();
				return nextAttackId;
		}

		nextAttackId = Game.Utility.AttackId.Normal;
		return nextAttackId;
	}


	private Game.Utility.AttackId SetWaterMelonSkill()		//スイカの行動取得
	{
		switch(wmPhase)
		{
			case enWMelonPhase.Germination:
				// Germination gives Skill_1 and stores Growth_fast; the next growth turn gives
				// Skill_2 and stores Growth_second.
				SetSaveCommonIntValue((int)enSaveSlot.WaterMelonPhase,(int)enWMelonPhase.Growth_fast);
				return Game.Utility.AttackId.Skill_1;

			case enWMelonPhase.Growth_fast:
				SetSaveCommonIntValue((int)enSaveSlot.WaterMelonPhase,(int)enWMelonPhase.Growth_second);
				return Game.Utility.AttackId.Skill_2;

			default:
				// Any other stored stage, including WatermelonSplit and Growth_second, gives
				// Normal and leaves the slot unchanged.
				return Game.Utility.AttackId.Normal;
		}
	}


	private Game.Utility.AttackId SetWaterMelonStopSkill()
	{
		// Holds -1 until the first stop, then 1.
		int IsUsed = GetSaveCommonIntValue((int)enSaveSlot.IsStopMessage);

		//一度も使われていないならばスキル3を使う
		if(IsUsed == -1)
		{
			//使用済みを記録
			SetSaveCommonIntValue((int)enSaveSlot.IsStopMessage,1);
			// Writing 1 means later stop turns attack normally.
			return Game.Utility.AttackId.Skill_3;
		}

		return Game.Utility.AttackId.Normal; //次にこっちが呼ばれる
	}

	private Game.Utility.AttackId SetAttributeAttackSkill()
	{
		// 30% per action for Skill_4, otherwise Normal, with no use limit.
		if ( CheckRandom( Skill_4Probability ) )
		{
			return Game.Utility.AttackId.Skill_4;
		}
			return Game.Utility.AttackId.Normal;
	}

	private Game.Utility.AttackId SetLastStandSkill()
	{
		// 30% per action for Skill_5 over the four LastStand actions, otherwise Normal.
		if ( CheckRandom( Skill_5Probability ) )
		{
			return Game.Utility.AttackId.Skill_5;
		}

		return Game.Utility.AttackId.Normal;
	}
}
