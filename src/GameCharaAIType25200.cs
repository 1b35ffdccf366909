/*
 * Runs a boss on a saved phase rotation under one of two logics. At each turn start AttackStart
 * reads the phase from the AttackPhase slot, rolls and saves a new logic only when that phase is
 * 0, sets the attack count for the phase, checks HP loss through HPRateManager and, unless the
 * boss has the Runaway condition, saves the next phase. Each AttackAction counts itself and, on
 * the first attack of the turn only, picks the phase's skill from the offense or defense table;
 * later attacks are Normal.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 裏ボスワゴメ
/// </summary>
public class GameCharaAIType25200 : GameCharaAIBase
{
	//----------------------
	// コンストラクタ
	//----------------------
	public GameCharaAIType25200(GameCharaBase charaObj) : base(charaObj)
	{
		this.m_nowTurn = this.GetTurnNow();
		this.m_AttackPhase = (int)enPhaseOffe.Wording;
		this.m_attackCnt = 0;
		// Logic is restored from the save so a rotation started under one logic keeps it until the
		// phase returns to 0 and it is rolled again.
		this.m_logicType = (enLogicType)this.GetSaveCommonIntValue((int)enSaveSlot.Logic);
		this.m_bIsDamageRate_first = false;
		this.m_bIsDamageRate_second = false;

		//初回に保存値初期化
		if ( this.m_nowTurn == 1 )
		{
			int data = this.GetSaveCommonIntValue((int)enSaveSlot.AttackPhase);
			if (data <= 0)
			{
				this.SetSaveCommonIntValue((int)enSaveSlot.AttackPhase, (int)enPhaseOffe.Wording);
			}
		}
	}

	//----------------------
	// 定数
	//----------------------
	private const int RotationTurnNum_Offe = 4; //ローテーション数
	/// <summary>
	/// Offense rotates through 4 phases and defense through 3, both stored as the same int in
	/// AttackPhase, so phase 1 means Hint under offense but LargeDamage under defense.
	/// </summary>
	private const int RotationTurnNum_Defe = (int)enPhaseDefe.Max; //ローテーション数
	private const int BaseAttackNum = 3;      //基本生存3体の時の攻撃数

	private const int OffeLogicRate = 50; //攻撃ロジックを２ターンに設定する率

	/// <summary>
	/// HP-rate drop thresholds compared against OldHP: 10 for the Hint phase and 20 for the
	/// LargeDamage phase.
	/// </summary>
	private const int CriteriaDownHP_first = 10;
	private const int CriteriaDownHP_second = 20;

	//--各スキルカテゴリー用スロット
	public enum enSaveSlot
	{
		AttackPhase,
		OldHP,
		Logic,
	}

	public enum enLogicType
	{
		LogicOffe,
		LogicDefe
	}
	//-------------------------------------------w


	//攻撃フェーズ
	//攻撃として主要なスキルを使用する、リアルタイム系はリアクションを待つのでまだ使えない
	public enum enPhaseOffe
	{
		Wording = 0,
		Hint = 1,
		LargeDamage = 2,
		Fatigue = 3,
		Max = 4
	}

	//攻撃フェーズ
	//焦りを誘い、隙を見て大技へ繋げ、おめんがいジレンマを誘う
	public enum enPhaseDefe
	{
		Wording = 0,
		LargeDamage = 1,
		Fatigue = 2,
		Max = 3
	}

	//----------------------
	// メンバ変数
	//----------------------
	private int m_nowTurn;
	/// <summary>
	/// Holds the phase read at the start of the turn; the saved slot already holds the next phase
	/// once AttackPhaseManager has run.
	/// </summary>
	private int m_AttackPhase;
	private int m_attackCnt;
	private enLogicType m_logicType; //ターン毎の決定事項
	private bool m_bIsDamageRate_first;
	private bool m_bIsDamageRate_second;


	//----------------------
	// 処理
	//----------------------
	public override void AttackStart(ref int attackNum)
	{
		this.m_attackCnt = 0;
		this.m_nowTurn = this.GetTurnNow();
		this.m_AttackPhase = this.GetSaveCommonIntValue((int)enSaveSlot.AttackPhase);

		//フェーズ-0のときにロジックの決定
		if ( this.m_AttackPhase == (int)enPhaseOffe.Wording)
		{
			this.m_logicType = getLogicType();
		}

		//フェーズによって攻撃ロジック決定、攻撃数変更
		switch(this.m_logicType)
		{
			case enLogicType.LogicOffe:
				attackNum = getAttackNumOffe();
				break;
			case enLogicType.LogicDefe:
				attackNum = getAttackNumDefe();
				break;
		}

		// HP is checked after the logic and count are set but before the phase advances, so it
		// sees this turn's phase.
		this.HPRateManager();

		// While Runaway holds, the saved phase is not advanced, so the same phase repeats next
		// turn.
		if ( !this.CheckMyCharaCondition( Game.Utility.conditionType.Runaway ))
		{
			this.AttackPhaseManager();
		}
	}

	//----------------------
	//HPがしきい値以上下がったか
	//----------------------
	private void HPRateManager()
	{
		this.m_bIsDamageRate_first = false;
		this.m_bIsDamageRate_second = false;

		if ( this.m_logicType == enLogicType.LogicOffe)
		{
			int hpRateOld = this.GetSaveCommonIntValue((int)enSaveSlot.OldHP);
			int hpRateNow = this.GetHpRate();

			switch(this.m_AttackPhase)
			{
				case (int)enPhaseOffe.Wording:
					//わーーいわーーいフェーズは一律にHPを記憶させておく
					this.SetSaveCommonIntValue((int)enSaveSlot.OldHP, hpRateNow);
					break;
				case (int)enPhaseOffe.Hint:
					// For example, OldHP 80 and a rate of 68 now gives a drop of 12, which reaches
					// the first threshold of 10.
					if (hpRateOld - hpRateNow >= CriteriaDownHP_first)
					{
						this.m_bIsDamageRate_first = true;
					}
					break;
				case (int)enPhaseOffe.LargeDamage:
					// Measured from the same phase 0 value, so the drop accumulates over two
					// turns; 80 to 58 is 22, reaching 20.
					if (hpRateOld - hpRateNow >= CriteriaDownHP_second)
					{
						this.m_bIsDamageRate_second = true;
					}
					break;
				default:
					break;
			}
		}
	}

	//----------------------
	//AIフェーズマネージャー
	//----------------------
	private void AttackPhaseManager()
	{
		int phase = m_AttackPhase;
		phase++;

		switch(this.m_logicType)
		{
			case enLogicType.LogicOffe:
				// Offense runs 0, 1, 2, 3 then back to 0; defense runs 0, 1, 2 then back to 0.
				if (phase >= RotationTurnNum_Offe)
				{
					phase = 0;
				}
				break;
			case enLogicType.LogicDefe:
				if (phase >= RotationTurnNum_Defe)
				{
					phase = 0;
				}
				break;
		}

		this.SetSaveCommonIntValue((int)enSaveSlot.AttackPhase, phase);
	}

	//----------------------
	//今ターンの攻撃戦術を設定
	//----------------------
	private enLogicType getLogicType()
	{
		enLogicType type = enLogicType.LogicOffe;

		// A pass of CheckRandom with OffeLogicRate picks offense and a failure picks defense; the
		// result is saved so later turns of the rotation reuse it.
		if (this.CheckRandom(OffeLogicRate))
		{
			type = enLogicType.LogicOffe;
		}
		else
		{
			type = enLogicType.LogicDefe;
		}

		this.SetSaveCommonIntValue((int)enSaveSlot.Logic, (int)type);
		return type;
	}


	//----------------------
	//攻撃回数
	//----------------------
	private int getAttackNumOffe()
	{
		int num;
		switch(this.m_AttackPhase)
		{
			case (int)enPhaseOffe.Wording:
				num = BaseAttackNum;
				break;

			case (int)enPhaseOffe.Hint:
				num = BaseAttackNum;
				break;

			case (int)enPhaseOffe.LargeDamage:
				//大ダメージフェーズは1攻撃
				num = 1;
				break;

			case (int)enPhaseOffe.Fatigue:
				//疲労フェーズは1ターン
				num = 1;
				break;

			default:
				num = BaseAttackNum;
				break;
		}
		return num;
	}

	private int getAttackNumDefe()
	{
		int num;
		switch(this.m_AttackPhase)
		{
			case (int)enPhaseDefe.Wording:
				num = BaseAttackNum;
				break;

			case (int)enPhaseDefe.LargeDamage:
				//大ダメージフェーズは1攻撃
				num = 1;
				break;

			case (int)enPhaseDefe.Fatigue:
				//疲労フェーズは1ターン
				num = 1;
				break;

			default:
				num = BaseAttackNum;
				break;
		}
		return num;
	}

	//----------------------
	//攻撃行動
	//----------------------
	public override void AttackAction(ref Game.Utility.AttackId attackId , ref List<Common.GlobalWork.PartyCharaID> targetCharaIdList)
	{
		// Incremented before the skill choice, so the first attack of a turn sees 1; AttackStart
		// resets it to 0.
		this.m_attackCnt++;

		this.InitTargetWeight();
		this.MulTargetWeightHpLow(1.0f, 1.0f, 1.4f, 1.5f, 1.5f);

		switch ( this.m_logicType )
		{
			case enLogicType.LogicOffe:
				attackId = this.GetLogicOffeSkill();
				break;
			case enLogicType.LogicDefe:
				attackId = this.GetLogicDefeSkill();
				break;
			default:
				attackId = this.GetLogicOffeSkill();
				break;
		}

		targetCharaIdList = this.GetAttackTargetCharaId(attackId);
		this.AddTurnHistory(attackId);
	}

	//----------------------
	//攻撃行動-逃走時
	//----------------------
	public override void AttackActionRunaway(ref Game.Utility.AttackId attackId , ref List<Common.GlobalWork.PartyCharaID> targetCharaIdList)
	{
		base.AttackActionRunaway(ref attackId , ref targetCharaIdList);
	}

	//----------------------
	//オフェンスロジック
	//----------------------
	private Game.Utility.AttackId GetLogicOffeSkill()
	{
		Game.Utility.AttackId id = Game.Utility.AttackId.Normal;

		//攻撃カウントは１のタイミングで使うようにする
		if (m_attackCnt != 1)
		{
			return Game.Utility.AttackId.Normal;
		}

		switch(m_AttackPhase)
		{
			case (int)enPhaseOffe.Wording:
				id = Game.Utility.AttackId.Skill_1;
				break;

			case (int)enPhaseOffe.Hint:
				// Skill_3 replaces Skill_2 when HPRateManager found a drop of at least 10 this
				// turn.
				if (!m_bIsDamageRate_first)
				{
					id = Game.Utility.AttackId.Skill_2;
				}
				else
				{
					id = Game.Utility.AttackId.Skill_3;
				}
				break;

			case (int)enPhaseOffe.LargeDamage:
				// Likewise Skill_5 replaces Skill_4 after a drop of at least 20.
				if (!m_bIsDamageRate_second)
				{
					id = Game.Utility.AttackId.Skill_4;
				}
				else
				{
					id = Game.Utility.AttackId.Skill_5;
				}

				break;

			case (int)enPhaseOffe.Fatigue:
				id = Game.Utility.AttackId.Skill_8;
				break;

			default:
				id = Game.Utility.AttackId.Normal;
				break;
		}
		return id;
	}

	//----------------------
	//ディフェンスロジック
	//----------------------
	private Game.Utility.AttackId GetLogicDefeSkill()
	{
		Game.Utility.AttackId id = Game.Utility.AttackId.Normal;

		//攻撃カウントは１のタイミングで使うようにする
		if (m_attackCnt != 1)
		{
			return Game.Utility.AttackId.Normal;
		}

		switch(m_AttackPhase)
		{
			case (int)enPhaseDefe.Wording:
				id = Game.Utility.AttackId.Skill_6;
				break;

			case (int)enPhaseDefe.LargeDamage:
				id = Game.Utility.AttackId.Skill_7;
				break;

			case (int)enPhaseDefe.Fatigue:
				id = Game.Utility.AttackId.Skill_8;
				break;

			default:
				id = Game.Utility.AttackId.Normal;
				break;
		}
		return id;
	}
}
