/*
 * Runs one enemy's turns through a five-phase cycle kept in the shared save slots, so the cycle
 * carries on when a new AI instance is built. AttackStart reads the stored phase and re-chooses
 * the logic type only when that phase is Attack_zero. It then sets two attacks and stores the next
 * phase, while m_AttackPhase keeps the phase of the current turn. AttackAction counts the attacks
 * and hands the choice to GetSkillLogicNomal or GetSkillLogicAlone, and both of these use a skill
 * only on the second attack. The logic type passes between instances through the Logic_B slot, and
 * the over-power flag is cleared at each turn start.
 */
using UnityEngine;
using System.Collections.Generic;
using static Common.GlobalWork;
using static Game.Utility;

/// <summary>
/// キャラ出現AI25500 ランダム
/// </summary>
public class GameCharaAIType25500 : GameCharaAIBase
{
    //--------------------------------------------------------------------
    // @define
    //--------------------------------------------------------------------
    /// <summary>
    /// ターンセーブスロット
    /// </summary>
    public enum enSaveSlot
    {
        AttackPhase,        // 現在行動フェーズ
        IsAttackGowther,    // 合体技を選択したか
        IsFirstRotation,    // 初回かどうか
        IsOverPower,        // オーバーパワー自然発動のフラグ
        Logic_A,
        /// <summary>
        /// Logic_B holds the enLogicType value that getLogicType stores and the constructor reads
        /// back.
        /// </summary>
        Logic_B,            // ロジック種別
    }

    /// <summary>
    /// 攻撃フェーズ
    /// </summary>
    public enum enAttackPhase
    {
        Attack_zero,    // 0ターン攻撃フェーズ
        Attack_first,   // 1ターン攻撃フェーズ
        Attack_second,  // 2ターン攻撃フェーズ
        Attack_third,   // 3ターン攻撃フェーズ
        Attack_chance,  // 4ターン攻撃フェーズ
        /// <summary>
        /// Max is the wrap point: AttackPhaseManager turns a phase that reaches it back into
        /// Attack_zero, which makes the cycle five turns long.
        /// </summary>
        Max,            // エラーチェック用最大値
    }

    /// <summary>
    /// ロジック種別
    /// </summary>
    public enum enLogicType
    {
        LogicNomal,     // 通常仕様
        LogicAlone,     // 最後1人になったらあとは強力な単体攻撃しか使わない
    }

    //--------------------------------------------------------------------
    // @property
    //--------------------------------------------------------------------
    /// <summary>
    /// 巡回
    /// </summary>
    const int RotationTurnNum = 5;
    /// <summary>
    /// 基本攻撃の数
    /// </summary>
    const int BaseAttackNum = 2;
    /// <summary>
    /// 技使用可能回数
    /// </summary>
    const int SkillUseNum = 2;
    /// <summary>
    /// オーバーパワー確率
    /// </summary>
    const int OverPowerRate = 100;
    /// <summary>
    /// 最後のキャラ基本強力単体技確率
    /// </summary>
    const int AloneSkillRate = 50;

    /// <summary>
    /// 現在ターン
    /// </summary>
    int m_nowTurn;
    /// <summary>
    /// 現在の行動割合ターン
    /// </summary>
    int m_AttackPhase;
    /// <summary>
    /// 今回の攻撃回数
    /// </summary>
    int m_attackCnt;
    /// <summary>
    /// 現在ロジックタイプ
    /// </summary>
    enLogicType m_logicType;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="charaObj"></param>
    public GameCharaAIType25500( GameCharaBase charaObj ) : base( charaObj )
    {
        // State comes back from the save slots because an instance may be built anew while the
        // battle goes on. m_AttackPhase gets its real value in AttackStart.
        m_nowTurn = GetTurnNow();
        m_AttackPhase = 0;
        m_attackCnt = 0;
        // Restores the logic type stored in an earlier turn, so LogicAlone stays in force until
        // the next Attack_zero turn checks the party again.
        m_logicType = (enLogicType)GetSaveCommonIntValue((int)enSaveSlot.Logic_B);
        // On turn 1 the per-battle flags are reset. A stored phase of zero or below is forced to
        // Attack_zero, and a positive stored phase is kept as it is.
        if ( m_nowTurn == 1 )
        {
            // 初ターン
            int phase = GetSaveCommonIntValue((int)enSaveSlot.AttackPhase);
            if ( phase <= (int)enAttackPhase.Attack_zero )
            {
                SetSaveCommonIntValue((int)enSaveSlot.AttackPhase, (int)enAttackPhase.Attack_zero);
            }
            SetSaveCommonIntValue((int)enSaveSlot.IsAttackGowther, 0);
            SetSaveCommonIntValue((int)enSaveSlot.IsFirstRotation, 1);
            SetSaveCommonIntValue((int)enSaveSlot.IsOverPower, 0);
        }
    }

    /// <summary>
    /// 攻撃開始
    /// </summary>
    /// <param name="attackNum"></param>
    public override void AttackStart(ref int attackNum)
    {
        // Cleared first so the flag only shows a Skill_5 chosen during this turn.
        SetSaveCommonIntValue((int)enSaveSlot.IsOverPower, 0);
        m_attackCnt = 0;
        m_nowTurn = GetTurnNow();
        // m_AttackPhase holds this turn's phase. AttackPhaseManager below stores the following
        // phase in the slot and does not change this field.
        m_AttackPhase = GetSaveCommonIntValue((int)enSaveSlot.AttackPhase);

        // 攻撃回数決定
        if (m_AttackPhase == (int)enAttackPhase.Attack_zero)
        {
            // The alive check runs only at the start of each five-turn cycle, so a change in the
            // party mid-cycle takes effect when phase zero comes round again.
            m_logicType = getLogicType();
        }
        // getAttackNum yields BaseAttackNum for every phase, so every turn has two attacks.
        attackNum = getAttackNum();

        // ターン計算
        AttackPhaseManager();
    }

    /// <summary>
    /// フェーズ管理
    /// </summary>
    void AttackPhaseManager()
    {
        int phase = m_AttackPhase;

        // Example: a stored phase of 4 (Attack_chance) becomes 5, equals Max and wraps to 0. Phase
        // 2 simply becomes 3.
        phase++;

        if (phase >= (int)enAttackPhase.Max)
        {
            phase = (int)enAttackPhase.Attack_zero;
        }

        // 保存
        SetSaveCommonIntValue((int)enSaveSlot.AttackPhase, phase);
    }

    /// <summary>
    /// ロジック種別を取得
    /// </summary>
    /// <returns></returns>
    enLogicType getLogicType()
    {
        enLogicType logic = enLogicType.LogicNomal;
        // LogicAlone is chosen only when GetMyPartyAliveNum returns exactly 1. Any other value,
        // zero included, gives LogicNomal.
        int myAliveNum = GetMyPartyAliveNum();
        if (myAliveNum == 1)
        {
            logic = enLogicType.LogicAlone;
            // Both branches write the result to Logic_B so that a later instance's constructor
            // restores it.
            SetSaveCommonIntValue((int)enSaveSlot.Logic_B, (int)logic);
            return logic;
        }

        SetSaveCommonIntValue((int)enSaveSlot.Logic_B, (int)logic);
        return logic;
    }

    /// <summary>
    /// 攻撃回数を取得
    /// </summary>
    /// <returns></returns>
    int getAttackNum()
    {
        int attackNum;
        
        // Every case, default included, yields BaseAttackNum, so even a phase outside the enum
        // gives two attacks.
        switch( m_AttackPhase )
        {
            case (int)enAttackPhase.Attack_zero:
                attackNum = BaseAttackNum;
                break;
            case (int)enAttackPhase.Attack_first:
                attackNum = BaseAttackNum;
                break;
            case (int)enAttackPhase.Attack_second:
                attackNum = BaseAttackNum;
                break;
            case (int)enAttackPhase.Attack_third:
                attackNum = BaseAttackNum;
                break;
            case (int)enAttackPhase.Attack_chance:
                attackNum = BaseAttackNum;
                break;
            default:
                attackNum = BaseAttackNum;
                break;
        }

        return attackNum;
    }

    /// <summary>
    /// 攻撃
    /// </summary>
    /// <param name="attackId"></param>
    /// <param name="targetCharaIdList"></param>
    public override void AttackAction( ref AttackId attackId, ref List<PartyCharaID> targetCharaIdList )
    {
        // Counted per turn and reset by AttackStart, so the second call sees 2 and reaches the
        // skill branches.
        m_attackCnt++;

        // 初期化
        InitTargetWeight();

        // The weights are reset and then scaled by HP before the skill is picked, and
        // GetAttackTargetCharaId below uses the result.
        MulTargetWeightHpLow(1.0f, 1.0f, 1.4f, 1.5f, 1.5f);

        // m_logicType comes from the constructor or the last Attack_zero turn. A value outside
        // both cases leaves attackId as the caller passed it.
        switch (m_logicType)
        {
            case enLogicType.LogicNomal:
                attackId = GetSkillLogicNomal();
                break;
            case enLogicType.LogicAlone:
                attackId = GetSkillLogicAlone();
                break;
        }

        // ターゲットのセット
        targetCharaIdList = GetAttackTargetCharaId( attackId );

        // 過去ターンの登録
        AddTurnHistory( attackId );
    }

    /// <summary>
    /// 逃走時の攻撃
    /// </summary>
    /// <param name="attackId"></param>
    /// <param name="targetCharaIdList"></param>
    public override void AttackActionRunaway( ref AttackId attackId, ref List<PartyCharaID> targetCharaIdList )
    {
        base.AttackActionRunaway( ref attackId, ref targetCharaIdList );
    }

    /// <summary>
    /// 通常使用
    /// </summary>
    /// <returns></returns>
    AttackId GetSkillLogicNomal()
    {
        AttackId skillId = AttackId.Normal;

        // 2回目の攻撃
        if ( m_attackCnt == BaseAttackNum )
        {
            // Only the second attack (m_attackCnt equal to BaseAttackNum, 2) gets here, and the
            // first attack stays Normal. Phases 0, 1, 2 and 4 give Skill_1, Skill_2, Skill_3 and
            // Skill_7, and phase 3 chooses below. A phase outside these cases stays Normal.
            switch ( m_AttackPhase )
            {
                case (int)enAttackPhase.Attack_zero:
                    skillId = AttackId.Skill_1;
                    break;
                case (int)enAttackPhase.Attack_first:
                    skillId = AttackId.Skill_2;
                    break;
                case (int)enAttackPhase.Attack_second:
                    skillId = AttackId.Skill_3;
                    break;
                case (int)enAttackPhase.Attack_third:
                    // While IsFirstRotation is 1, as the constructor sets it on turn 1, phase 3
                    // uses Skill_4.
                    int IsFirstRotation = GetSaveCommonIntValue( (int)enSaveSlot.IsFirstRotation );
                    if ( IsFirstRotation == 1 )
                    {
                        skillId = AttackId.Skill_4;
                    }
                    else
                    {
                        int IsGowther = GetSaveCommonIntValue( (int)enSaveSlot.IsAttackGowther );
                        bool IsOverValue = CheckRandom( OverPowerRate );

                        // Skill_5 needs LogicNomal, IsAttackGowther equal to 1 and a passing
                        // CheckRandom with OverPowerRate. If any of these fails, the attack is
                        // Skill_6.
                        if ( m_logicType == enLogicType.LogicNomal && IsGowther == 1 && IsOverValue )
                        {
                            // Choosing Skill_5 also raises IsOverPower to 1, and AttackStart
                            // clears it again at the next turn.
                            skillId = AttackId.Skill_5;
                            // 以下、オーバーパワー設定
                            SetSaveCommonIntValue( (int)enSaveSlot.IsOverPower, 1 );
                        }
                        else
                        {
                            skillId = AttackId.Skill_6;
                        }
                    }
                    break;
                case (int)enAttackPhase.Attack_chance:
                    skillId = AttackId.Skill_7;
                    break;
            }
        }
        else
        {
            skillId = AttackId.Normal;
        }

        return skillId;
    }

    /// <summary>
    /// 最後1人の場合
    /// </summary>
    /// <returns></returns>
    AttackId GetSkillLogicAlone()
    {
        AttackId skillId = AttackId.Normal;

        // ２回目の攻撃
        if ( m_attackCnt == BaseAttackNum )
        {
            // On the second attack, CheckRandom with AloneSkillRate decides between Skill_8 and
            // Normal. The first attack is always Normal.
            if ( CheckRandom( AloneSkillRate ) )
            {
                skillId = AttackId.Skill_8;
            }
        }
        else
        {
            skillId = AttackId.Normal;
        }

        return skillId;
    }
}
