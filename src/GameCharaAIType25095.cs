/*
 * Chooses a boss's attacks turn by turn from an eight-slot plan. AttackStart resets the per-turn
 * counter, sets the phase from the living party count, fills m_skillStack through InitSkillStack
 * and then derives the attack count through InitAttackNum, so those two calls must stay in that
 * order. Each AttackAction reads the slot indexed by m_attackCnt through setingSkill, lets
 * CheckUseSkill replace the pick with Normal, picks HP-weighted targets and records the turn.
 * Values kept across turns go through the shared SaveCommonInt slots named in enSaveSlot.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 裏ボスワゴメ
/// </summary>
public class GameCharaAIType25095 : GameCharaAIBase
{
	//----------------------
	// コンストラクタ
	//----------------------
	public GameCharaAIType25095(GameCharaBase charaObj) : base(charaObj)
	{
		this.m_nowTurn = this.GetTurnNow();
		this.m_Phase = enPhase.Alive3;
		this.m_attackCnt = 0;

		this.m_skillStack = new int[8];
		for(int i = 0; i < 8; i++)
		{
			this.m_skillStack[i] = (int)GameCharaAIBase.SkillKind.NomalAttack;
		}

		//初回に保存値初期化
		if ( this.m_nowTurn == 1 )
		{
			// ClumsinessFlg is written only here, on turn 1, while AliveUnit2 is also rewritten by
			// every AttackStart.
			this.SetSaveCommonIntValue((int)enSaveSlot.AliveUnit2, (int)GameCharaAIType25095.enPhase.Alive2);
			this.SetSaveCommonIntValue((int)enSaveSlot.ClumsinessFlg, 0);
		}
	}

	//----------------------
	// 定数
	//----------------------
	private const int Alive2SkillUseRnd   = 30; //生存2体以下の時のスキル使用率

	private const int Alive3AttackNum = 2; //基本生存3体の時の攻撃数
	private const int Alive2AttackNum = 2; //基本生存2体の時の攻撃数


	//----------------------
	// メンバ変数
	//----------------------
	private int m_nowTurn;
	private enPhase m_Phase;
	private int m_attackCnt;
	/// <summary>
	/// One entry per attack of the turn, holding a SkillKind value cast to int; the first attack
	/// reads slot 0, the second slot 1, and so on.
	/// </summary>
	private int[] m_skillStack;

	public enum enPhase
	{
		Alive3,
		Alive2,
	}

	//--各エントリー毎のSaveCommonInt用スロット
	public enum enSaveSlot
	{
		AliveUnit2 = 1,
		AngerCnt = 2,
		ClumsinessFlg = 4,
	}
	//-------------------------------------------w

	//----------------------
	// 処理
	//----------------------
	public override void AttackStart(ref int attackNum)
	{
		// The counter must be zero before the first AttackAction, because setingSkill indexes the
		// stack with it before AttackAction increments it.
		this.m_attackCnt = 0;
		for(int i = 0; i < 8; i++)
		{
			this.m_skillStack[i] = (int)GameCharaAIBase.SkillKind.NomalAttack;
		}

		this.m_nowTurn = this.GetTurnNow();

		this.SetSaveCommonIntValue((int)enSaveSlot.AliveUnit2, (int)GameCharaAIType25095.enPhase.Alive2);

		//生存数によって攻撃数とフェーズ決定
		int myAlive = this.GetMyPartyAliveNum();
		if (myAlive <= 2)
		{
			//生存2体以下
			this.m_Phase = GameCharaAIType25095.enPhase.Alive2;
		}
		else
		{
			//生存3体
			this.m_Phase = GameCharaAIType25095.enPhase.Alive3;
		}
		// The stack is filled first because the Alive3 attack count is counted from its non-normal
		// slots.
		this.InitSkillStack();
		attackNum = InitAttackNum();
	}

	//----------------------
	//スタック初期化
	//----------------------
	public void InitSkillStack()
	{
		if ( this.m_Phase == GameCharaAIType25095.enPhase.Alive2 )
		{
			//生存2体以下
			for(int i = 0; i < 8; i++)
			{
				this.m_skillStack[i] = (int)GameCharaAIBase.SkillKind.NomalAttack;
			}
			//攻撃数2でスキル3を使う
			if( this.CheckRandom(Alive2SkillUseRnd))
			{
				// Slot 1 is read by the second attack of the turn, which Alive2 always has since
				// its count starts at 2.
				this.m_skillStack[1] = (int)GameCharaAIBase.SkillKind.Skill_3;
			}
		}
		else
		{
			//生存3体
			int remind = this.m_nowTurn % 3;
			// Turns cycle by remainder of 3: turns 1, 4, 7 give case 1, turns 2, 5, 8 give case 2,
			// and turns 3, 6, 9 give case 0.
			switch(remind)
			{
				case 1:
					//通常攻撃*2
					for(int i = 0; i < 8; i++)
					{
						this.m_skillStack[i] = (int)GameCharaAIBase.SkillKind.NomalAttack;
					}
					if (this.m_nowTurn == 1)
					{
						this.m_skillStack[0] = (int)GameCharaAIBase.SkillKind.Skill_4;
					}
					else
					{
						// On turns 4, 7 and so on, the first attack is Skill_2 and, when
						// ClumsinessFlg holds 1, the second is Skill_1.
						this.m_skillStack[0] = (int)GameCharaAIBase.SkillKind.Skill_2;
						int buff = this.GetSaveCommonIntValue((int)enSaveSlot.ClumsinessFlg);
						if ( buff == 1)
						{
							//行動不能になった
							this.m_skillStack[1] = (int)GameCharaAIBase.SkillKind.Skill_1;
						}
					}
					break;
				case 2:
					for(int i = 0; i < 8; i++)
					{
						this.m_skillStack[i] = (int)GameCharaAIBase.SkillKind.NomalAttack;
					}
					//気絶は行動不能にすることで自発的に気絶回復しておく
					int clumsiness = this.GetSaveCommonIntValue((int)enSaveSlot.ClumsinessFlg);
					if ( clumsiness == 1)
					{
						//行動不能になった
						this.m_skillStack[0] = (int)GameCharaAIBase.SkillKind.Skill_1;
					}
					break;
				case 0:
					for(int i = 0; i < 8; i++)
					{
						// Slots get the raw value 0 rather than NomalAttack cast to int, and
						// InitAttackNum counts any slot unequal to NomalAttack as an extra attack.
						this.m_skillStack[i] = 0;
					}
					break;
			}
		}
	}

	//----------------------
	//攻撃回数
	//----------------------
	public int InitAttackNum()
	{
		// Alive3 counts one plus each non-normal slot: turn 1 holds Skill_4 in slot 0, giving 2;
		// turn 4 with ClumsinessFlg 1 holds Skill_2 and Skill_1, giving 3.
		int num = 1;
		switch ( this.m_Phase )
		{
			case GameCharaAIType25095.enPhase.Alive3:
				for(int i = 0; i < 8; i++)
				{
					if (this.m_skillStack[i] != (int)GameCharaAIBase.SkillKind.NomalAttack)
					{
						num++;
					}
				}
				return num;
			case GameCharaAIType25095.enPhase.Alive2:
				//足して回数を当初決定する
				num = 2;
				// Alive2 adds an attack on every fourth turn, so turn 8 gives 3 attacks and turn 9
				// gives 2.
				if (this.m_nowTurn % 4 == 0)
				{
					//攻撃回数を３分割で２回攻撃する場合、１回は必ずスキルが当たるため、その判定用に
					num++;
				}
				return num;

			default:
				return num;
		}
	}

	//----------------------
	//攻撃行動
	//----------------------
	public override void AttackAction(ref Game.Utility.AttackId attackId , ref List<Common.GlobalWork.PartyCharaID> targetCharaIdList)
	{
		this.InitTargetWeight();
		this.MulTargetWeightHpLow(1.0f, 1.0f, 1.4f, 1.5f, 1.5f);

		attackId = this.setingSkill();

		targetCharaIdList = this.GetAttackTargetCharaId(attackId);
		this.AddTurnHistory(attackId);
		this.m_attackCnt++;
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
		Game.Utility.AttackId id = Game.Utility.AttackId.Normal;
		int num = this.m_skillStack[this.m_attackCnt];

		switch(num)
		{
			case (int)GameCharaAIBase.SkillKind.NomalAttack:
				id = Game.Utility.AttackId.Normal;
				break;

			case (int)GameCharaAIBase.SkillKind.Skill_1:
				id = Game.Utility.AttackId.Skill_1;
				break;

			case (int)GameCharaAIBase.SkillKind.Skill_2:
				id = Game.Utility.AttackId.Skill_2;
				this.SetSaveCommonIntValue((int)enSaveSlot.AngerCnt,0);
				break;

			case (int)GameCharaAIBase.SkillKind.Skill_3:
				id = Game.Utility.AttackId.Skill_3;
				break;

			case (int)GameCharaAIBase.SkillKind.Skill_4:
				id = Game.Utility.AttackId.Skill_4;
				break;

			default:
				id = Game.Utility.AttackId.Normal;
				break;
		}
		id = this.CheckUseSkill(id);

		return id;
	}

	//--------------------------
	//スキル単体攻撃を使用するためチェック
	//--------------------------
	private Game.Utility.AttackId CheckUseSkill(Game.Utility.AttackId attackId)
	{
        // Each check overwrites independently, so a positive GetAttackNum result for any one of
        // Skill_1, Skill_3 or Skill_4 forces Normal whatever id came in; Skill_2 is not checked
        // and passes through.
        int skill1 = GetAttackNum(Game.Utility.AttackId.Skill_1, 1);
        if (skill1 > 0)
        {
			attackId = Game.Utility.AttackId.Normal;
		}

        int skill3 = GetAttackNum(Game.Utility.AttackId.Skill_3, 1);
        if (skill3 > 0)
        {
			attackId = Game.Utility.AttackId.Normal;
		}

        int skill4 = GetAttackNum(Game.Utility.AttackId.Skill_4, 1);
        if (skill4 > 0)
        {
			attackId = Game.Utility.AttackId.Normal;
		}
		return attackId;
	}

}
