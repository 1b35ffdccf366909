/*
 * Runs a phase machine for one enemy with three attacks per turn. At each AttackStart, ChangePhase
 * moves the enemy between the normal, defense, attack and drunken states. The phase and its turn
 * counter live in save slots 0 and 1, so the machine resumes in a new instance. Because the
 * counter is advanced after ChangePhase, the first turn of a new phase has turnCnt 1 and only one
 * attack in defense or attack. AttackAction chooses the skill from the phase and counter, and
 * AttackActionRunaway draws from a separate chance-based list.
 */
using System.Collections.Generic;
using static Common.GlobalWork;
using static Game.Utility;

/// <summary>
/// キャラ出現AI28001 基本AI
/// </summary>
public class GameCharaAIType28001 : GameCharaAIBase {
    //--------------------------------------------------------------------
    // @define
    //--------------------------------------------------------------------
    private const int CHANEGE_TURN = 4;
    /// <summary>
    /// turnCnt is saved in slot 1, and PhaseStep in slot 0.
    /// </summary>
    private const int TURN_PAST_INDEX = 1;
    private const int STEP_INDEX = 0;
    private const int ATK_NUM = 3; //攻撃回数

    private enum PhaseState {
        normal = 0,//通常状態 
        defense,   //防御状態 
        attack,    //攻撃状態 
        drunken,   // 酔っ払い状態
    };

    //--------------------------------------------------------------------
    // @property
    //--------------------------------------------------------------------
    PhaseState PhaseStep;
    private int attackCount = 0;//攻撃回数がカウントされているか、２回になったらターンエンドと考える。
    /// <summary>
    /// Three attacks per turn, cut to 1 by AttackStart on the opening turn of defense or attack.
    /// </summary>
    private int m_attackNum = 3;
    /// <summary>
    /// Zeroed by ChangePhase whenever the phase changes, then increased by one in every
    /// AttackStart.
    /// </summary>
    private int turnCnt = 0; 
    private bool inBasara = false; // 酔っぱらいState
    //--------------------------------------------------------------------
    // @property

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="charaObj"></param>
    public GameCharaAIType28001(GameCharaBase charaObj)
        : base(charaObj)
    {
        // The cast keeps whatever int was stored. The default branch of ChangePhase turns an
        // unknown value back into normal.
        PhaseStep = (PhaseState)GetSaveCommonIntValue(STEP_INDEX);
        turnCnt = GetSaveCommonIntValue(TURN_PAST_INDEX);
        attackCount = 0;
    }

    /// <summary>
    /// ターン開始
    /// </summary>
    public override void NewTurnStart()
    {
        StartTurnHistory( 5 );
    }

    /// <summary>
    /// 攻撃開始
    /// </summary>
    public override void AttackStart(ref int attackNum) {
        //変身しますよ
        ChangePhase();
        //スキルステップの初期化
        turnCnt++;
        attackCount = 0;
        attackNum = m_attackNum;
        //１回攻撃のターンの場合、attackNumを1にする
        if (PhaseStep == PhaseState.defense || PhaseStep == PhaseState.attack)
        {
            // ChangePhase has already run, so turnCnt equals 1 only on the first turn of a freshly
            // entered phase. That turn has one attack instead of three.
            if (turnCnt == 1)
            {
                attackNum = 1;
            }
        }
        // Saved every turn so that the constructor of a later instance picks both values up again.
        SetSaveCommonIntValue(STEP_INDEX, (int)PhaseStep);
        SetSaveCommonIntValue(TURN_PAST_INDEX, turnCnt);
    }

    /// <summary>
    /// 攻撃
    /// </summary>
    /// <param name="attackId"></param>
    /// <param name="targetCharaIdList"></param>
    public override void AttackAction(ref AttackId attackId, ref List<PartyCharaID> targetCharaIdList ) {
        attackCount++;
        //初期化
        InitTargetWeight();
        //回復魔法持ちはHPが少ないキャラ優先設定とか。値チューニングは必要
        MulTargetWeightHpLow(2, 2, 2, 1, 1);

        //特技＜通常攻撃(硬直的技)で、特技を撃つと攻撃回数で固まても致し方ないが、
        //撃てるタイミングがあるまで、特技を撃たないのは仕様並みと考える。

        attackId = AttackId.Normal;

        // attackId starts as Normal, and the phase may replace it. Example: in attack, turn 1
        // always gives Skill_3, and turns 2 and 3 give Skill_4 when CheckRandom(25) passes. Normal
        // uses Skill_8 on a passing CheckRandom(15), and drunken stays Normal.
        switch (PhaseStep)
        {
            //通常状態
            case PhaseState.normal:
                if (CheckRandom(15))
                {
                    attackId = AttackId.Skill_8;
                }
                break;

            //防御状態
            case PhaseState.defense:
                if (turnCnt == 1)
                {
                    attackId = AttackId.Skill_1;
                }
                else if (CheckRandom(25))
                {
                    attackId = AttackId.Skill_2;
                }
                break;;
            //攻撃状態
            //攻撃力アップ ⇒ S3 仲間攻撃力アップ
            //会心アップ　 ⇒ S4 仲間会心アップ
            case PhaseState.attack:
                if (turnCnt == 1)
                {
                    attackId = AttackId.Skill_3;
                }
                else if (CheckRandom(25))
                {
                    attackId = AttackId.Skill_4;
                }
                break;;
            //酔っ払い状態
            case PhaseState.drunken:
                break;
            default:
                break;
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
    public override void AttackActionRunaway( ref AttackId attackId, ref List<PartyCharaID> targetCharaIdList ) {
        attackCount++;
        //初期化
        InitTargetWeight();
        //回復魔法持ちはHPが少ないキャラ優先設定とか。値チューニングは必要
        MulTargetWeightHpLow(2, 2, 2, 1, 1);
        //酔っぱらい重ねがけの場合もスキル選択
        if (turnCnt == 1 && attackCount == 1){
            // Skill_5 is used on the first attack of a phase's first turn. After that, Skill_6 and
            // Skill_7 each need their own roll. If neither roll passes, attackId keeps the value
            // the caller passed, because this method never assigns Normal.
            attackId = AttackId.Skill_5;
        }
        else if (CheckRandom(15)){
            attackId = AttackId.Skill_6;
        }
        else if (CheckRandom(20)){
            attackId = AttackId.Skill_7;
        }

        //ターゲットのセット
        targetCharaIdList = GetAttackTargetCharaId( attackId );

        // 過去ターンの登録
        AddTurnHistory( attackId );
    }

    //フェイズチェンジ
    private void ChangePhase() {

        // Runaway is checked once per turn and wins over every other transition: it sends normal,
        // defense and attack to drunken, and its absence ends drunken.
        inBasara = CheckMyCharaCondition( conditionType.Runaway );

        //通常状態→防御状態、攻撃状態
        //防御状態・攻撃状態→通常状態
        switch (PhaseStep) {
            case PhaseState.normal:
                // Defense is rolled first, and attack gets its own roll only when the defense roll
                // fails.
                if (CheckRandom(25)) {
                    PhaseStep = PhaseState.defense;
                    turnCnt = 0;
                }
                else if (CheckRandom(25)) {
                    PhaseStep = PhaseState.attack;
                    turnCnt = 0;
                }
                if( inBasara ) {
                    PhaseStep = PhaseState.drunken;
                    turnCnt = 0;
                }
                break;
            case PhaseState.defense:
                // Example: after entering attack, turnCnt goes 0, then 1, 2 and 3 through
                // AttackStart. At the fourth AttackStart this check sees 3 and returns to normal,
                // so the phase lasts three turns.
                if (turnCnt >= 3) {
                    PhaseStep = PhaseState.normal;
                    turnCnt = 0;
                }
                if( inBasara ) {
                    PhaseStep = PhaseState.drunken;
                    turnCnt = 0;
                }
                break;
            case PhaseState.attack:
                if (turnCnt >= 3) {
                    PhaseStep = PhaseState.normal;
                    turnCnt = 0;
                }
                if( inBasara ) {
                    PhaseStep = PhaseState.drunken;
                    turnCnt = 0;
                }
                break;
            case PhaseState.drunken:
                if( !inBasara ) {
                    PhaseStep = PhaseState.normal;
                    turnCnt = 0;
                }
                break;
            default:
                // Any stored value outside the four states becomes normal, and turnCnt stays as it
                // was.
                PhaseStep = PhaseState.normal;
                break;
        }
    }
}
