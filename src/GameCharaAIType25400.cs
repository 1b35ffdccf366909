/*
 * Runs a boss through a saved five-phase rotation that adapts to its HP. AttackStart first records
 * two flags in save slots, whether the turn is in the first rotation and whether the latest
 * history entry holds a damage record of category 6, then reads the phase, chooses normal or angry
 * logic from the HP rate, sets the attack count and advances the saved phase only when exactly one
 * party member lives. Each AttackAction counts itself and asks GetSkill, which uses skills on the
 * first and third attacks and Normal otherwise.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 裏ボスワゴメ
/// </summary>
public class GameCharaAIType25400 : GameCharaAIBase
{
	//----------------------
	// コンストラクタ
	//----------------------
	public GameCharaAIType25400(GameCharaBase charaObj) : base(charaObj)
	{
		this.m_nowTurn = this.GetTurnNow();
		this.m_AttackPhase = (int)enAttackPhase.Attack_zero;
		this.m_attackCnt = 0;
		// Restored from Logic_A, though AttackStart recomputes it from HP every turn.
		this.m_logicType = (enLogicType)this.GetSaveCommonIntValue((int)enSaveSlot.Logic_A);

		//初回に保存値初期化
		if ( this.m_nowTurn == 1 )
		{
			int data = this.GetSaveCommonIntValue((int)enSaveSlot.AttackPhase);
			if (data <= 0)
			{
				this.SetSaveCommonIntValue((int)enSaveSlot.AttackPhase, (int)enAttackPhase.Attack_zero);
			}
			this.SetSaveCommonIntValue((int)enSaveSlot.IsAttackGowther, 0);
			this.SetSaveCommonIntValue((int)enSaveSlot.IsFirstRotation, 1);
			this.SetSaveCommonIntValue((int)enSaveSlot.IsOverPower, 0);
		}
	}

	//----------------------
	// 定数
	//----------------------
	//ローテーション数
	private const int RotationTurnNum = (int)enAttackPhase.Max;
	private const int BaseAttackNum = 3;        //基本生存3体の時の攻撃数
	private const int AngryHpRate = 20;    //HPが指定以下で怒り状態
	private const int BigAtkSkillNum = 3; //とっておき一撃の攻撃スキルタブだし数

	//--各スキルカテゴリー用スロット
	public enum enSaveSlot
	{
		AttackPhase,
		IsAttackGowther,
		IsFirstRotation,
		IsOverPower,
		Logic_A,
		Logic_B,
	}

	//AIロジックタイプ
	public enum enLogicType
	{
		LogicNomal,
		LogicAngry
	}

	//攻撃フェーズ
	public enum enAttackPhase
	{
		Attack_zero = 0,
		Attack_first = 1,
		Attack_second = 2,
		Attack_third = 3,
		Attack_chance = 4,
		Max = 5
	}

	//----------------------
	// メンバ変数
	//----------------------
	private int m_nowTurn;
	private int m_AttackPhase;
	private int m_attackCnt;
	private enLogicType m_logicType;

	//----------------------
	// 処理
	//----------------------
	public override void AttackStart(ref int attackNum)
	{
		//敵ターン開始時に、行動判定する
		this.SetFirstRotation();

		//敵ターン開始時に、行動判定する
		this.SetGowtherAttack();

		this.m_attackCnt = 0;
		this.m_nowTurn = this.GetTurnNow();
		this.m_AttackPhase = this.GetSaveCommonIntValue((int)enSaveSlot.AttackPhase);

		//ターン毎の行動パターン分けのロジック
		this.m_logicType = this.getLogicType();

		//フェーズによって攻撃数変更
		attackNum = this.getAttackNum();

		int alive = this.GetMyPartyAliveNum();
		// With two or more members alive the phase stays put, so the same phase repeats each turn
		// until only one lives.
		if (alive == 1)
		{
			this.AttackPhaseManager();
		}
	}

	//----------------------
	//AIフェーズマネージャー
	//----------------------
	private void AttackPhaseManager()
	{
		int phase = m_AttackPhase;
		phase++;

		// Phases run 0 to 4 and wrap: 4 plus 1 reaches RotationTurnNum of 5 and resets to 0.
		if (phase >= RotationTurnNum)
		{
			phase = 0;
		}

		this.SetSaveCommonIntValue((int)enSaveSlot.AttackPhase, phase);
	}

	//----------------------
	//今ターンの攻撃戦術を設定
	//----------------------
	private enLogicType getLogicType()
	{
		enLogicType type = enLogicType.LogicNomal;

		int hpRate = this.GetHpRate();

		// Below 20 counts as angry; a rate of exactly 20 stays normal.
		if ( hpRate < AngryHpRate )
		{
			type = enLogicType.LogicAngry;
		}

		this.SetSaveCommonIntValue((int)enSaveSlot.Logic_A, (int)type);
		return type;
	}

	//----------------------
	//攻撃回数
	//----------------------
	private int getAttackNum()
	{
		int num;
		switch(this.m_AttackPhase)
		{
			case (int)enAttackPhase.Attack_zero:
				num = BaseAttackNum;
				break;
			case (int)enAttackPhase.Attack_first:
				num = BaseAttackNum;
				break;
			case (int)enAttackPhase.Attack_second:
				num = BaseAttackNum;
				break;
			case (int)enAttackPhase.Attack_third:
				num = BaseAttackNum;
				break;
			case (int)enAttackPhase.Attack_chance:
				// The chance phase gets one attack; every other phase gets three.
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
		this.m_attackCnt++;

		this.InitTargetWeight();
		this.MulTargetWeightHpLow(1.0f, 1.0f, 1.4f, 1.5f, 1.5f);

		attackId = this.GetSkill();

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
	//ロジックに沿った攻撃
	//----------------------
	private Game.Utility.AttackId GetSkill()
	{
		Game.Utility.AttackId id = Game.Utility.AttackId.Normal;

		//攻撃カウントによって攻撃スキル変更
		if (this.m_attackCnt == 1)
		{
			switch(this.m_AttackPhase)
			{
				case (int)enAttackPhase.Attack_zero:
				case (int)enAttackPhase.Attack_first:
				case (int)enAttackPhase.Attack_second:
				case (int)enAttackPhase.Attack_third:
					// Phases 0 to 3 open with Skill_1, or Skill_5 under angry logic.
					if ( this.m_logicType == enLogicType.LogicNomal )
					{
						id = Game.Utility.AttackId.Skill_1;
					}
					else
					{
						id = Game.Utility.AttackId.Skill_5;
					}

					break;

				case (int)enAttackPhase.Attack_chance:
						id = Game.Utility.AttackId.Skill_4;
					break;

				default:
						id = Game.Utility.AttackId.Normal;
					break;
			}
		}
		else if(this.m_attackCnt == 3)
		{
			//とっておき（体力が低いとき以外は５属性ラウンドスキル）
			switch(this.m_AttackPhase)
			{
				// Only the third phase uses a third-attack skill, Skill_3 when IsOverPower holds 1
				// and otherwise Skill_2; in other phases the third attack keeps Normal from the
				// initial value.
				case (int)enAttackPhase.Attack_third:

					int isBigBAtk = this.GetSaveCommonIntValue((int)enSaveSlot.IsOverPower);
					if (isBigBAtk == 1)
					{
						id = Game.Utility.AttackId.Skill_3;
					}
					else
					{
						id = Game.Utility.AttackId.Skill_2;//単体スキル
					}
					break;
			}
		}
		else
		{
			id = Game.Utility.AttackId.Normal;
		}

		return id;
	}

	//----------------------
	//直前の攻撃に広域攻撃があったかチェック
	//----------------------
	private void SetGowtherAttack()
	{
		bool hit = false;

		List<TurnHistory> history = this.GetGameCharaAITurnHistory();
		// At least two history entries are needed; only the latest entry's damage records are
		// scanned, and one with category 6 is enough to set the flag.
		if ( history != null && history.Count > 1 &&
			history[history.Count-1].damageHistory.Count > 0 )
		{
			int category = 0;
			for(int i = 0; i < history[history.Count-1].damageHistory.Count; i++)
			{
				category = history[history.Count-1].damageHistory[i].category;
				if (category == 6) 
				{
					hit = true;
				}
			}
		}

		// The flag is rewritten every turn, so it reflects only the latest entry.
		if ( hit == true)
		{
			this.SetSaveCommonIntValue((int)enSaveSlot.IsAttackGowther, 1);
		}
		else
		{
			this.SetSaveCommonIntValue((int)enSaveSlot.IsAttackGowther, 0);
		}
	}


	//----------------------
	//最初のローテーションの設定
	//----------------------
	private void SetFirstRotation()
	{
		// Turns below 5 count as the first rotation, so turn 4 gives 1 and turn 5 gives 0.
		if (this.m_nowTurn < RotationTurnNum)
		{
			this.SetSaveCommonIntValue((int)enSaveSlot.IsFirstRotation, 1);
		}
		else
		{
			this.SetSaveCommonIntValue((int)enSaveSlot.IsFirstRotation, 0);
		}
	}
}
