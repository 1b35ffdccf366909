/*
 * Gives one enemy a single attack per turn and, every fourth turn, a chance at one skill taken in
 * order from Skill_1 to Skill_8, with Skill_8 repeating once reached. AttackStart counts turns
 * into slot 1. When the count reaches 4, AttackAction selects skill_Array[SkillStep], advances the
 * step with ChangeStep and saves step and counter. The constructor restores both from the save
 * slots, so a rebuilt instance keeps its place in the sequence.
 */
using System.Collections.Generic;
using static Common.GlobalWork;
using static Game.Utility;

/// <summary>
/// キャラ出現AI40003
/// </summary>
public class GameCharaAIType40003 : GameCharaAIBase
{
    //--------------------------------------------------------------------
    // @define
    //--------------------------------------------------------------------
    private const int CHANEGE_TURN = 4;
    /// <summary>
    /// Slot 1 holds turnCnt and slot 0 holds SkillStep.
    /// </summary>
    private const int TURN_PAST_INDEX = 1;
    private const int STEP_INDEX = 0;

    private enum SkillState
    {
        first = 0,
        second,
        third,
        fourth,
        fifth,
        sixth,
        seventh,
        eighth,
    };
    /// <summary>
    /// Indexed by SkillState 0 to 7 to give Skill_1 to Skill_8. InitSkillArray fills it in the
    /// constructor.
    /// </summary>
    AttackId[] skill_Array;


    //--------------------------------------------------------------------
    // @property
    //--------------------------------------------------------------------
    SkillState SkillStep;
    private int attackCount = 0;//攻撃回数がカウントされているか、２回になったらターンエンドと考える。
    /// <summary>
    /// One attack per turn, so every attack counts as the last one for the attackCount test.
    /// </summary>
    private int m_attackNum = 1;
    private int turnCnt = 0;//経過ターン数


    //--------------------------------------------------------------------
    // @property



    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="charaObj"></param>
    public GameCharaAIType40003( GameCharaBase charaObj )
        : base( charaObj )
    {
        SkillStep = (SkillState)GetSaveCommonIntValue( STEP_INDEX );
        turnCnt = GetSaveCommonIntValue( TURN_PAST_INDEX );
        InitSkillArray();
        attackCount = 0;
    }

    /// <summary>
    /// 攻撃開始
    /// </summary>
    public override void AttackStart(ref int attackNum)
    {
        attackCount = 0;

        turnCnt++;
        attackNum = m_attackNum;

        // The counter is saved here every turn, and the step only when AttackAction advances it.
        SetSaveCommonIntValue( TURN_PAST_INDEX, turnCnt );
    }

    /// <summary>
    /// 攻撃
    /// </summary>
    /// <param name="attackId"></param>
    /// <param name="targetCharaIdList"></param>
    public override void AttackAction( ref AttackId attackId, ref List<PartyCharaID> targetCharaIdList )
    {
        attackCount++;
        //初期化
        InitTargetWeight();
        attackId = AttackId.Normal;


        //回復魔法持ちはHPが少ないキャラ優先設定とか。値チューニングは必要
        MulTargetWeightHpLow( 2, 2, 1, 1, 1 );

        //特技＜通常攻撃(硬直的技)で、特技を撃つと攻撃回数で固まても致し方ないが、
        //撃てるタイミングがあるまで、特技を撃たないのは仕様並みと考える。
        if ( attackCount >= m_attackNum && turnCnt >= 4 )
        {
            // Here the turn threshold is 4. The skill is used only when
            // GetAttackNum(AttackId.Normal, 1) returns m_attackNum - 1, that is 0. Otherwise the
            // attack stays Normal, but the step still advances past that skill.
            if ( GetAttackNum( AttackId.Normal, 1 ) == ( m_attackNum - 1 ) )
            {
                attackId = skill_Array[( int )SkillStep];
            }

            // Resets turnCnt to 0 and moves the step on. Example: turns 1 to 3 attack normally and
            // turn 4 reaches the skill check.
            ChangeStep();
            //ステップの保存
            SetSaveCommonIntValue( STEP_INDEX, ( int )SkillStep );
            // Replaces the counter AttackStart saved this turn with the reset 0.
            SetSaveCommonIntValue( TURN_PAST_INDEX, turnCnt );
        }

        //ターゲットのセット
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
    /// StateArray初期化
    /// </summary>
    void InitSkillArray()
    {
        // Entry i is Skill_(i+1), in the same order as SkillState.
        skill_Array = new AttackId[8];
        skill_Array[0] = AttackId.Skill_1;
        skill_Array[1] = AttackId.Skill_2;
        skill_Array[2] = AttackId.Skill_3;
        skill_Array[3] = AttackId.Skill_4;
        skill_Array[4] = AttackId.Skill_5;
        skill_Array[5] = AttackId.Skill_6;
        skill_Array[6] = AttackId.Skill_7;
        skill_Array[7] = AttackId.Skill_8;
    }

    /// <summary>
    /// スキルステップを進める
    /// </summary>
    void ChangeStep()
    {
        // Zeroing here starts the four-turn wait for the next skill.
        turnCnt = 0;
        switch ( SkillStep )
        {
            case SkillState.first:
                SkillStep = SkillState.second;
                break;
            case SkillState.second:
                SkillStep = SkillState.third;
                break;

            case SkillState.third:
                SkillStep = SkillState.fourth;
                break;
            case SkillState.fourth:
                SkillStep = SkillState.fifth;
                break;

            case SkillState.fifth:
                SkillStep = SkillState.sixth;
                break;
            case SkillState.sixth:
                SkillStep = SkillState.seventh;
                break;

            case SkillState.seventh:
                SkillStep = SkillState.eighth;
                break;
            case SkillState.eighth:
                SkillStep = SkillState.eighth;
                // The last step does not move, so Skill_8 is repeated on every later skill turn.
                break;
            default:
                // A stored value outside the eight states sends the sequence back to first.
                SkillStep = SkillState.first;
                break;
        }
    }
}
