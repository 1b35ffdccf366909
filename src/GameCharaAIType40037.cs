/*
 * Picks this character's attack for each of its three actions per turn, following a repeating
 * four-turn pattern. The pattern step and turn count are kept in saved common int slots, so a new
 * AI instance picks up where the last one stopped. AttackStart advances turnCnt and clears the
 * damage tallies. AttackAction returns Normal except on these actions: the last action of turn 1
 * uses the step's skill; the first of turn 2 reads the newest turn history's damage records and
 * picks Skill_5, Skill_6 or Skill_7; the last of turn 3 uses Skill_8; and the last of turn 4 uses
 * Skill_1 and moves the pattern to its next step.
 */
using System.Collections.Generic;
using static Common.GlobalWork;

/// <summary>
/// ユーリルのAIを定義します。
/// </summary>
public class GameCharaAIType40037 : GameCharaAIBase
{
    /// <summary>
    /// Pattern turn whose last action uses Skill_1 and calls ChangeStep; turnCnt runs 1 to 4 and is
    /// then reset.
    /// </summary>
    private const int CHANEGE_TURN = 4;

    private const int TURN_PAST_INDEX = 1;

    /// <summary>
    /// Slot holding SkillStep as an int; the value is cast back unchecked and indexes skill_Array
    /// on turn 1, so it must stay within 0..7.
    /// </summary>
    private const int STEP_INDEX = 0;

    private const int ATK_NUM = 3;

    // スキルの情報を保存する配列
    private Game.Utility.AttackId[] skill_Array;

    // 行動パターンを変動させる為の情報
    private SkillState SkillStep;

    // このターンに行った行動数
    private int attackCount;

    /// <summary>
    /// Given to the caller in AttackStart and compared with attackCount, so attackCount reaching 3
    /// marks the turn's last action.
    /// </summary>
    private int m_attackNum;

    // このパターンが始まってからのターン数
    private int turnCnt;

    /// <summary>
    /// Counts Fire damage records found by CheckEffectDamaged; iceDamaged likewise counts Ice
    /// records.
    /// </summary>
    private int fireDamaged;

    /// <summary>
    /// True only when every damage record read was Fire: 2 Fire of 2 records sets it, 1 Fire of 2
    /// does not.
    /// </summary>
    private bool onlyFireDamaged;
    private int iceDamaged;

    private bool onlyIceDamaged;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public GameCharaAIType40037(GameCharaBase charaObj)
        : base(charaObj)
    {
        SkillStep = (SkillState)GetSaveCommonIntValue(STEP_INDEX);
        turnCnt = GetSaveCommonIntValue(TURN_PAST_INDEX);
        InitSkillArray();
        attackCount = 0;
        m_attackNum = ATK_NUM;
        iceDamaged = 0;
        fireDamaged = 0;
        onlyFireDamaged = false;
        onlyIceDamaged = false;
    }

    /// <summary>
    /// ターン開始時の処理
    /// ターンごとの行動履歴の枠を用意する
    /// </summary>
    public override void NewTurnStart()
    {
        StartTurnHistory(5);
    }



    /// <summary>
    /// キャラの行動開始の処理
    /// </summary>
    public override void AttackStart(ref int attackNum)
    {
        attackCount = 0;
        attackNum = m_attackNum;
        // ChangeStep leaves turnCnt at 0, so this makes it 1 and the pattern restarts at turn 1.
        ++turnCnt;
        // The tallies are per turn; without this reset CheckEffectDamaged would add onto the
        // previous turn's counts.
        iceDamaged = 0;
        fireDamaged = 0;
        onlyFireDamaged = false;
        onlyIceDamaged = false;

        SetSaveCommonIntValue(TURN_PAST_INDEX, turnCnt);
    }

    /// <summary>
    /// キャラの行動の処理
    /// </summary>
    public override void AttackAction(ref Game.Utility.AttackId attackId, ref List<PartyCharaID> targetCharaIdList)
    {
        ++attackCount;

        //ターゲットの選定：今回は常に抽選を行うため、ターゲット数を初期値に戻しておきます。
        InitTargetWeight();

        //ターゲットの選定：瀕死のキャラを攻撃対象にしやすくする
        MulTargetWeightHpLow(1.0f, 1.0f, 1.0f, 2.0f, 2.0f);

        //装備しているワザからワザIDを取得
        attackId = Game.Utility.AttackId.Normal;
        switch (turnCnt)
        {
            case 1:
                if (attackCount >= m_attackNum)
                {
                    // second gives Skill_2, third Skill_3, fourth Skill_4, and first Skill_1.
                    attackId = skill_Array[(int)SkillStep];
                }
                break;
            case 2:
                // Only the first of turn 2's three actions reads the damage history, so the
                // tallies are filled once per turn; the other two actions stay Normal.
                if (attackCount == 1)
                {
                    CheckEffectDamaged();
                    attackId = GetTurn2Skill();
                }
                break;
            case 3:
                if (attackCount >= m_attackNum)
                {
                    attackId = skill_Array[6];
                }
                break;
            case CHANEGE_TURN:
                if (attackCount >= m_attackNum)
                {
                    // ChangeStep zeroes turnCnt, and both values are saved so the next pattern
                    // starts from turn 1 of the new step.
                    attackId = skill_Array[7];
                    ChangeStep();
                    SetSaveCommonIntValue(STEP_INDEX, (int)(SkillStep));
                    SetSaveCommonIntValue(TURN_PAST_INDEX, turnCnt);
                }
                break;

            default:
                break;
        }

        //ターゲットの選択
        targetCharaIdList = GetAttackTargetCharaId(attackId);

        //自分の行動を記憶する
        AddTurnHistory(attackId);
    }

    /// <summary>
    /// 逃げる際のワザの選択
    /// </summary>
    public override void AttackActionRunaway(ref Game.Utility.AttackId attackId, ref List<PartyCharaID> targetCharaIdList)
    {
        base.AttackActionRunaway(ref attackId, ref targetCharaIdList);
    }
    /// <summary>
    /// attackArray初期化
    /// </summary>
    private void InitSkillArray()
    {
        skill_Array = new Game.Utility.AttackId[8];

        skill_Array[0] = Game.Utility.AttackId.Skill_2;
        skill_Array[1] = Game.Utility.AttackId.Skill_3;
        skill_Array[2] = Game.Utility.AttackId.Skill_4;
        skill_Array[3] = Game.Utility.AttackId.Skill_5;
        skill_Array[4] = Game.Utility.AttackId.Skill_6;
        skill_Array[5] = Game.Utility.AttackId.Skill_7;
        skill_Array[6] = Game.Utility.AttackId.Skill_8;
        skill_Array[7] = Game.Utility.AttackId.Skill_1;

    }

    /// <summary>
    /// 行動パターンを変える
    /// </summary>
    private void ChangeStep()
    {
        turnCnt = 0;
        // Steps run second, third, fourth, then alternate between third and fourth; any other
        // step, first included, becomes first and stays there.
        switch (SkillStep)
        {
            case SkillState.second:
                SkillStep = SkillState.third;
                break;
            case SkillState.third:
                SkillStep = SkillState.fourth;
                break;
            case SkillState.fourth:
                SkillStep = SkillState.third;
                break;
            default:
                SkillStep = SkillState.first;
                break;
        }
    }

    /// <summary>
    /// ２ターン目のスキルを返す（基本ダメージ期待でスキル選択を行う）
    /// </summary>
    /// <returns>使用するスキルのAttackId</returns>
    private Game.Utility.AttackId GetTurn2Skill()
    {
        // Example: step fourth with two records, both Fire, gives fireDamaged 2 and
        // onlyFireDamaged true, so Skill_5 is returned; a single Fire record gives Skill_7.
        switch (SkillStep)
        {
            case SkillState.second:
                if (onlyFireDamaged && fireDamaged >= 1)
                {
                    return skill_Array[(int)SkillState.fifth];

                }
                break;

            case SkillState.third:
                if (onlyIceDamaged && iceDamaged >= 1)
                {
                    return skill_Array[(int)SkillState.sixth];

                }
                break;

            case SkillState.fourth:
                if (onlyFireDamaged && fireDamaged >= 2)
                {
                    return skill_Array[(int)SkillState.fifth];

                }
                break;
        }
        return skill_Array[(int)SkillState.seventh];
    }

    //   ターゲットの状態異常判定 

    private void CheckEffectDamaged()
    {
        List<TurnHistory> _gameCharaAITurnHistory = GetGameCharaAITurnHistory();
        int BackojnIndex = (_gameCharaAITurnHistory.Count - 1);

        if (_gameCharaAITurnHistory != null)
        {
            // Fire and Ice are tallied separately; a record with another attribute counts toward
            // neither but still raises the record total.
            for (int i = 0; i < _gameCharaAITurnHistory[BackojnIndex].damageHistory.Count; ++i)
            {
                if (_gameCharaAITurnHistory[BackojnIndex].damageHistory[i].attribute == (int)Game.AttributeId.Fire)
                {
                    fireDamaged += 1;
                }
                if (_gameCharaAITurnHistory[BackojnIndex].damageHistory[i].attribute == (int)Game.AttributeId.Ice)
                {
                    iceDamaged += 1;

                }
            }

            // The >= count test together with > 0 means every record had that attribute; with no
            // records both flags stay false.
            if (fireDamaged >= _gameCharaAITurnHistory[BackojnIndex].damageHistory.Count && fireDamaged > 0)
            {
                onlyFireDamaged = true;
            }
            if (iceDamaged >= _gameCharaAITurnHistory[BackojnIndex].damageHistory.Count && iceDamaged > 0)
            {
                onlyIceDamaged = true;
            }
        }

    }
    /// <summary>
    /// Each value indexes skill_Array, and its name matches the skill it picks: second is 0
    /// (Skill_2), eighth is 6 (Skill_8) and first is 7 (Skill_1).
    /// </summary>
    private enum SkillState
    {
        second = 0,
        third = 1,
        fourth = 2,
        fifth = 3,
        sixth = 4,
        seventh = 5,
        eighth = 6,
        first = 7,
    }
}
