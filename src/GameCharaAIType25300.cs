/*
 * Rotates a boss through three saved skill phases. AttackStart resets the per-turn attack counter
 * and sets three attacks for phase 0 or one for phases 1 and 2. Each AttackAction counts itself;
 * on the first attack setingSkill picks the phase's skill, then advances and saves the phase, so
 * the rotation moves once per turn in which an attack is made.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 裏ボスワゴメ
/// </summary>
public class GameCharaAIType25300 : GameCharaAIBase
{
	//----------------------
	// コンストラクタ
	//----------------------
	public GameCharaAIType25300(GameCharaBase charaObj) : base(charaObj)
	{
		this.m_nowTurn = this.GetTurnNow();
		this.m_skillPhase = 0;
		this.m_attackNum = 0;

		//初回に保存値初期化
		if ( this.m_nowTurn == 1 )
		{
			int data = this.GetSaveCommonIntValue((int)enSaveSlot.SkillPhase);
			if (data <= 0)
			{
				this.SetSaveCommonIntValue((int)enSaveSlot.SkillPhase, 0);
			}
		}
	}

	//----------------------
	// 定数
	//----------------------
	private const int BaseAttackNum = 3;      //基本生存3体の時の攻撃数
	private const int RotationTurnNum = 3; //ローテーション数

	//--各スキルカテゴリー用スロット
	public enum enSaveSlot
	{
		SkillPhase,
	}

	//----------------------
	// メンバ変数
	//----------------------
	private int m_nowTurn;
	private int m_skillPhase;
	private int m_attackNum;

	//----------------------
	// 処理
	//----------------------
	public override void AttackStart(ref int attackNum)
	{
		this.m_attackNum = 0;
		this.m_nowTurn = this.GetTurnNow();
		this.m_skillPhase = this.GetSaveCommonIntValue((int)enSaveSlot.SkillPhase);

		// The raw saved value is used here: after phase 2 the slot holds 3, which falls to default
		// and gives 3 attacks, matching phase 0.
		switch(this.m_skillPhase)
		{
			case 0:
				attackNum = BaseAttackNum;
				break;
			case 1:
			case 2:
				attackNum = 1;
				break;
			default:
				attackNum = BaseAttackNum;
				break;
		}
	}

	//----------------------
	//攻撃行動
	//----------------------
	public override void AttackAction(ref Game.Utility.AttackId attackId , ref List<Common.GlobalWork.PartyCharaID> targetCharaIdList)
	{
		this.m_attackNum++;

		this.InitTargetWeight();
		this.MulTargetWeightHpLow(1.0f, 1.0f, 1.4f, 1.5f, 1.5f);

		attackId = this.setingSkill();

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
	//スキル発動
	//----------------------
	private Game.Utility.AttackId setingSkill()
	{
		this.m_skillPhase = this.GetSaveCommonIntValue((int)enSaveSlot.SkillPhase);
		// The remainder maps the saved 3 back to 0, so the cycle is 0, 1, 2, 0; the value written
		// below is this remainder plus 1.
		this.m_skillPhase = this.m_skillPhase % 3;

		Game.Utility.AttackId id = Game.Utility.AttackId.Normal;

		// Only the first attack of a turn may use a skill, and the phase advances only on that
		// call.
		if (this.m_attackNum == 1)
		{
			//攻撃陣は１のタイミングで使うようにする
		}
		else
		{
			//それ以外は普通攻撃
			return Game.Utility.AttackId.Normal;
		}

		switch(this.m_skillPhase)
		{
			case 0:
				id = Game.Utility.AttackId.Skill_1;
				break;

			case 1:
				// In phase 1, Skill_2 is used if IsDamage finds damage in the latest history
				// entry, otherwise Skill_4.
				if (this.IsDamage())
				{
					id = Game.Utility.AttackId.Skill_2;
				}
				else
				{
					id = Game.Utility.AttackId.Skill_4;
				}
				break;

			case 2:
				id = Game.Utility.AttackId.Skill_3;
				break;

			default:
				id = Game.Utility.AttackId.Normal;
				break;
		}

		this.m_skillPhase++;
		this.SetSaveCommonIntValue((int)enSaveSlot.SkillPhase, this.m_skillPhase);
		return id;
	}

	//----------------------
	//直前に自分が攻撃を受けたか
	//----------------------
	private bool IsDamage()
	{
		List<TurnHistory> history = this.GetGameCharaAITurnHistory();

		// Needs at least two history entries; with zero or one it reports no damage even when the
		// single entry has damage records.
		if ( history != null && history.Count > 1 &&
			 history[history.Count-1].damageHistory.Count > 0 )
		{
			return true;
		}
		return false;
	}

}
