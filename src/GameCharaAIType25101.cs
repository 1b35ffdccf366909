/*
 * Drives one of two boss routines reached from AI 25100, using skills Skill_1 to Skill_4.
 * AttackStart stores the saved SkillUseTurn in m_mySkillTurn, rewrites the slot, refreshes the
 * turn and sends control back to 25100 when fewer than two party members live. AttackAction asks
 * setingSkill for a skill keyed to the turn, replaces it with Normal whenever GetAttackNum reports
 * a positive count for any of Skill_1 to Skill_8, then picks HP-weighted targets and records the
 * turn.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 裏ボスワゴメ【やるきないな】
/// </summary>
public class GameCharaAIType25101 : GameCharaAIBase
{
	//----------------------
	// コンストラクタ
	//----------------------
	public GameCharaAIType25101(GameCharaBase charaObj) : base(charaObj)
	{
		this.m_nowTurn = this.GetTurnNow();
		this.m_mySkillTurn = 1;

		// The slot is seeded with 1 only on turn 1 and only when it holds zero or less, so a
		// positive value already saved is kept.
		if ( this.m_nowTurn == 1 )
		{
			int data = this.GetSaveCommonIntValue((int)enSaveSlot.SkillUseTurn);
			if (data <= 0)
			{
				this.SetSaveCommonIntValue((int)enSaveSlot.SkillUseTurn, 1);
			}
		}
	}

	//----------------------
	//保存データスロット
	//----------------------
	public enum enSaveSlot
	{
		SkillUseTurn,
	}

	//----------------------
	// 定数
	//----------------------
	private const int BaseAttackNum = 1; //基本生存3体の時の攻撃数
	private const int TransitionAi_Base = 25100; //次回AI

	//----------------------
	// メンバ変数
	//----------------------
	private int m_nowTurn;
	private int m_mySkillTurn;

	//----------------------
	// 処理
	//----------------------
	public override void AttackStart(ref int attackNum)
	{
		attackNum = BaseAttackNum;

		//保存データ詰める
		int data = this.GetSaveCommonIntValue((int)enSaveSlot.SkillUseTurn);
		// m_mySkillTurn keeps the value read before the update below, and setingSkill compares
		// against it.
		this.m_mySkillTurn = data;

		// attackNum is 1 here, so any saved value of 1 or more becomes 1 and a value of 0 or less
		// is incremented; for example 0 becomes 1 and -2 becomes -1.
		if (data >= attackNum)
		{
			data = 1;
		}
		else
		{
			data++;
		}
		this.SetSaveCommonIntValue((int)enSaveSlot.SkillUseTurn, data);

		this.m_nowTurn = this.GetTurnNow();

		int myAlive = this.GetMyPartyAliveNum();

		if (myAlive >= 2)
		{
		}
		else
		{
			this.ChangeAiNo(TransitionAi_Base);
		}
	}

	//----------------------
	//攻撃行動
	//----------------------
	public override void AttackAction(ref Game.Utility.AttackId attackId, ref List<Common.GlobalWork.PartyCharaID> targetCharaIdList)
	{
		this.InitTargetWeight();
		this.MulTargetWeightHpLow(1.0f, 1.0f, 1.4f, 1.5f, 1.5f);

		attackId = setingSkill();

		//周期属性アー技が来たらNomalに変換
		{
			// The eight checks each overwrite independently, so a positive result for any single
			// skill id forces Normal, including the id setingSkill just chose.
			int skill1 = this.GetAttackNum(Game.Utility.AttackId.Skill_1, 1);
			if (skill1 > 0)
			{
				attackId = Game.Utility.AttackId.Normal;
			}
		}

		{
			int skill2 = this.GetAttackNum(Game.Utility.AttackId.Skill_2, 1);
			if (skill2 > 0)
			{
				attackId = Game.Utility.AttackId.Normal;
			}
		}

		{
			int skill3 = this.GetAttackNum(Game.Utility.AttackId.Skill_3, 1);
			if (skill3 > 0)
			{
				attackId = Game.Utility.AttackId.Normal;
			}
		}

		{
			int skill4 = this.GetAttackNum(Game.Utility.AttackId.Skill_4, 1);
			if (skill4 > 0)
			{
				attackId = Game.Utility.AttackId.Normal;
			}
		}

		{
			int skill5 = this.GetAttackNum(Game.Utility.AttackId.Skill_5, 1);
			if (skill5 > 0)
			{
				attackId = Game.Utility.AttackId.Normal;
			}
		}

		{
			int skill6 = this.GetAttackNum(Game.Utility.AttackId.Skill_6, 1);
			if (skill6 > 0)
			{
				attackId = Game.Utility.AttackId.Normal;
			}
		}

		{
			int skill7 = this.GetAttackNum(Game.Utility.AttackId.Skill_7, 1);
			if (skill7 > 0)
			{
				attackId = Game.Utility.AttackId.Normal;
			}
		}

		{
			int skill8 = this.GetAttackNum(Game.Utility.AttackId.Skill_8, 1);
			if (skill8 > 0)
			{
				attackId = Game.Utility.AttackId.Normal;
			}
		}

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

	//----------------------
	//スキル発動
	//----------------------
	private Game.Utility.AttackId setingSkill()
	{
		int remind           = (this.m_nowTurn) % 4;
		Game.Utility.AttackId id = Game.Utility.AttackId.Normal;

		//敵数を数える
		int normalNum = this.GetAttackNum(Game.Utility.AttackId.Normal, 1);
		// With m_mySkillTurn at 1, a skill is chosen only when GetAttackNum for Normal returns 0;
		// any other result keeps Normal.
		if (normalNum != this.m_mySkillTurn - 1)
		{
			//自分の順番ではない
			return Game.Utility.AttackId.Normal;
		}

		// Remainder of the turn by 4: turn 5 gives Skill_1, 6 gives Skill_2, 7 gives Skill_3 and 8
		// gives Skill_4.
		switch(remind)
		{
			case 1:
				id = Game.Utility.AttackId.Skill_1;
				break;

			case 2:
				id = Game.Utility.AttackId.Skill_2;
				break;

			case 3:
				id = Game.Utility.AttackId.Skill_3;
				break;

			case 0:
				id = Game.Utility.AttackId.Skill_4;
				break;

			// Reached only for a negative turn, where the C# remainder operator yields a negative
			// result.
			default:
				id = Game.Utility.AttackId.Normal;
				break;
		}

		return id;
	}
}
