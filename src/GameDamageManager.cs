/// <summary>
/// Turns one character's attack or skill effects into damage and heal entries for each target and
/// each hit, and applies the buffs, debuffs, cures, gauge changes and drop changes those effects
/// carry. AddAttackDamage does most of the work. For each effect it tests up to two conditions and
/// resolves the target side and slot list. It then branches on the effect category and records a
/// ParamDamageData in the attacker's attackData.damageDataList. Playback is handled by
/// GameDamageRequest components, two per side and slot, which Init adds to one GameObject;
/// DamageRequest and DamageRequestOne start them and Release destroys the object. Combo state is a
/// per-target timer that Update counts down, plus a last-attacker array that ProcessingCombo
/// compares; ComboDataInit resets both along with the turn damage total.
/// </summary>
public class GameDamageManager : GameManagerBase
{
    /// <summary>
    /// Resolved in Init from the game screen. Character lookups in this class go through it:
    /// GetCharaParam, GetCharaLocation, party counts and the many skill and equipment corrections.
    /// So the public methods that touch characters depend on Init having run first, or they
    /// dereference a null reference.
    /// </summary>
    private GameCharaManager m_charaManager;
    /// <summary>
    /// Also resolved in Init. ComboDataInit uses it to reset the combo counter and the turn state,
    /// and the force-combo effect uses it to raise the count and to show the combo damage effect on
    /// each target.
    /// </summary>
    private GameCockpitManager m_cockpitManager;

    /// <summary>
    /// Single host GameObject for every GameDamageRequest component. It is created in the
    /// constructor and destroyed in Release. Afterwards IsDamageReq returns false and
    /// GetNextDamageTime returns -1, because both test this field first.
    /// </summary>
    private UnityEngine.GameObject m_damageRequestObj;
    /// <summary>
    /// Indexed [party side][character location], one component per slot. DamageRequest starts these
    /// components, and IsDamageReq and GetNextDamageTime scan all of them.
    /// </summary>
    private GameDamageRequest[][] m_damageRequestComponentObj = null;
    /// <summary>
    /// A second component per side and slot with the same indexing. Only DamageRequestOne uses it,
    /// so a single or combination hit runs on its own component rather than on the one
    /// DamageRequest starts, and the two do not share playback state.
    /// </summary>
    private GameDamageRequest[][] m_combiDamageRequestComponentObj = null;
    /// <summary>
    /// Square matrix [attacker][target], both sized PARTY_ALL. It has no side dimension: rows and
    /// columns are slot indexes only. AddAttackDamage fills it for effects aimed at the opposing
    /// party, and CheckAttackTarget reads it column by column.
    /// </summary>
    private bool[][] m_attackTargetFlag = null;

    /// <summary>
    /// Combo window per target slot, in seconds. ProcessingCombo sets it to 0.2 and Update counts
    /// it down to 0. Update leaves values of 100 or more untouched, so the 200 that
    /// SetNextForceCombo writes keeps the window open until the next hit resets it.
    /// </summary>
    private float[] m_comboEnableTimer = null;

    /// <summary>
    /// Last attacker per target slot, compared by ProcessingCombo. None means no recent hit.
    /// SetNextForceCombo writes MemberMax so that the next attacker compares unequal, as long as
    /// that attacker's id is not MemberMax itself.
    /// </summary>
    private Common.GlobalWork.PartyCharaID[] m_lastAttackCharaId = null;

    /// <summary>
    /// Public running total that ComboDataInit resets to 0 at the start of each turn's combo data;
    /// nothing else in this class writes it.
    /// </summary>
    public int m_totalDamageOfTurn = 0;

    /// <summary>
    /// Allocates the containers the combo and target logic need right away. The request components
    /// are added later in Init, which also fetches the other managers.
    /// </summary>
    public GameDamageManager() : base()
	{
        // In Unity a GameObject created with new is placed in the active scene. This object
        // therefore exists from construction until Release destroys it, and the components Init
        // adds to it live and die with it.
        m_damageRequestObj = new UnityEngine.GameObject("GameDamageRequest");

        //攻撃対象計算データ初期化
        m_attackTargetFlag = new bool[(int)Common.ArrayGlobalDefineRange.PARTY_ALL][];
        // A jagged array rather than a rectangular one; each row is the set of target slots that
        // one attacker slot has flagged.
        for (int i = 0; i < (int)Common.ArrayGlobalDefineRange.PARTY_ALL; ++i)
            m_attackTargetFlag[i] = new bool[(int)Common.ArrayGlobalDefineRange.PARTY_ALL];
        // The new rows already hold false, so this call only routes the initial state through the
        // same reset that later turns use.
        ResetAttackTargetFlag();

        //コンボ継続時間タイマー初期化
        m_comboEnableTimer = new float[(int)Common.ArrayGlobalDefineRange.PARTY_ALL];

        // Entries start at the enum's zero value, not necessarily None. ProcessingCombo treats
        // only None as "no prior hit", so ComboDataInit should run before the first combo check.
        m_lastAttackCharaId = new Common.GlobalWork.PartyCharaID[(int)Common.ArrayGlobalDefineRange.PARTY_ALL];
	}

    /// <summary>
    /// Hit table with a single hit at timing 0 and rate 1. AddAttackDamage uses it for combination
    /// attacks in place of the skill's or unit's own table, so a combination produces exactly one
    /// damage or heal entry per target. It is shared and static, so any code that changed it would
    /// affect every combination.
    /// </summary>
    private static readonly System.Collections.Generic.List<INetReqQuests_decideQuest.SAtkTimingDmgRate> ONE_HIT_DAMAGE_RATE_LIST =
    new System.Collections.Generic.List<INetReqQuests_decideQuest.SAtkTimingDmgRate>()
    {
        new INetReqQuests_decideQuest.SAtkTimingDmgRate(){timing=0, rate=1},
    };

    //初期化
    public override void Init()
    {
        // ゲーム管理クラス
        m_charaManager = Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Chara) as GameCharaManager;
        // The `as` casts yield null if the registered manager has another type, and later calls
        // through these fields would then throw.
        m_cockpitManager = Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Cockpit) as GameCockpitManager;

        //コンポーネント追加
        m_damageRequestComponentObj = new GameDamageRequest[(int)Common.ArrayGlobalDefineRange.PARTY_SIDE_BOTH][];
        // The outer dimension is the party side and the inner one the character location, giving
        // PARTY_SIDE_BOTH × PARTY_ALL components in each array.
        m_combiDamageRequestComponentObj = new GameDamageRequest[(int)Common.ArrayGlobalDefineRange.PARTY_SIDE_BOTH][];
        for (int i = 0; i < (int)Common.ArrayGlobalDefineRange.PARTY_SIDE_BOTH; i++)
        {
            m_damageRequestComponentObj[i] = new GameDamageRequest[(int)Common.ArrayGlobalDefineRange.PARTY_ALL];
            m_combiDamageRequestComponentObj[i] = new GameDamageRequest[(int)Common.ArrayGlobalDefineRange.PARTY_ALL];
        }
        // Adds two components per side and slot to the same GameObject. Unity allows several
        // components of one type on one object, and each keeps the attacker side and id it
        // receives from SetAttackParam.
        for (int partyIndex = 0; partyIndex < (int)Common.ArrayGlobalDefineRange.PARTY_SIDE_BOTH; partyIndex++)
        {
            for (int charaIndex = 0; charaIndex < (int)Common.ArrayGlobalDefineRange.PARTY_ALL; charaIndex++)
            {
                m_damageRequestComponentObj[partyIndex][charaIndex] = m_damageRequestObj.AddComponent<GameDamageRequest>();
                // partyIndex and charaIndex are cast straight to the side and id enums, so the
                // index order of the arrays must match those enums' numeric values for lookups by
                // side and location to reach the right component.
                m_damageRequestComponentObj[partyIndex][charaIndex].SetAttackParam((Common.GlobalWork.PartySideType)partyIndex, (Common.GlobalWork.PartyCharaID)charaIndex);

                m_combiDamageRequestComponentObj[partyIndex][charaIndex] = m_damageRequestObj.AddComponent<GameDamageRequest>();
                m_combiDamageRequestComponentObj[partyIndex][charaIndex].SetAttackParam((Common.GlobalWork.PartySideType)partyIndex, (Common.GlobalWork.PartyCharaID)charaIndex);
            }
        }
    }

    //更新
    public override void Update()
	{
        //ターゲット有効継続時間計算
        for (int charaId = 0; charaId < (int)Common.ArrayGlobalDefineRange.PARTY_ALL; charaId++)
        {
            // Timers at 100 or above are treated as frozen. SetNextForceCombo's 200 therefore
            // survives any number of frames until ProcessingCombo replaces it with 0.2.
            if (m_comboEnableTimer[charaId] < 100.0f)
            {
                // Counting down by frame time makes the 0.2 window roughly 0.2 seconds of play,
                // about 12 frames at 60 frames per second.
                m_comboEnableTimer[charaId] -= UnityEngine.Time.deltaTime;

                if (m_comboEnableTimer[charaId] < 0.0f)
                {
                    // Held at 0, the value that means the window is closed; ProcessingCombo's `>
                    // 0` test then reports no combo.
                    m_comboEnableTimer[charaId] = 0.0f;
                }
            }
        }
	}

    //解放
    public override void Release()
    {
        // Unity's bool conversion is false both for null and for an object already destroyed, so a
        // second Release call does nothing.
        if (m_damageRequestObj)
        {
            // Destroy takes effect after the current update loop and removes the object's
            // components with it. The field is nulled at once so that IsDamageReq and
            // GetNextDamageTime stop reaching into the components.
            UnityEngine.Object.Destroy(m_damageRequestObj);
            m_damageRequestObj = null;
        }
    }

    //ダメージ開始リクエスト
    public void DamageRequest(Common.GlobalWork.PartySideType partySide, Common.GlobalWork.PartyCharaID partyCharaId)
    {
        // Callers pass the party character id. GetCharaLocation maps it to a location slot, and
        // the component at that location on the given side is started.
        Common.GlobalWork.PartyCharaID charaLocation = m_charaManager.GetCharaLocation(partySide, partyCharaId);
        m_damageRequestComponentObj[(int)partySide][(int)charaLocation].DamageProcessStart();
    }

    //ダメージ開始リクエスト 単体
    public void DamageRequestOne(Common.GlobalWork.PartySideType partySide, Common.GlobalWork.PartyCharaID partyCharaId, bool combination = false)
    {
        // Same mapping as DamageRequest, but it starts the component from the combination array;
        // the combination flag is passed through to DamageProcessStartOne.
        Common.GlobalWork.PartyCharaID charaLocation = m_charaManager.GetCharaLocation(partySide, partyCharaId);
        m_combiDamageRequestComponentObj[(int)partySide][(int)charaLocation].DamageProcessStartOne(combination);
    }

    //攻撃対象データ初期化
    public void ResetAttackTargetFlag()
    {
        //攻撃対象計算データ初期化
        for (int i = 0; i < (int)Common.ArrayGlobalDefineRange.PARTY_ALL; ++i)
        {
            // Clears every attacker row for both sides at once, since the matrix has no side
            // dimension.
            for (int j = 0; j < (int)Common.ArrayGlobalDefineRange.PARTY_ALL; ++j)
                m_attackTargetFlag[i][j] = false;
        }
    }

    //攻撃対象データ設定
    public void SetAttackTargetFlag(Common.GlobalWork.PartyCharaID attackPartyCharaId, Common.GlobalWork.PartyCharaID targetPartyCharaId, bool flag)
    {
        // Indexes the row and column by the ids as given; the location mapping is not applied
        // here.
        m_attackTargetFlag[(int)attackPartyCharaId][(int)targetPartyCharaId] = flag;
    }
    public void SetAttackTargetFlagAll(Common.GlobalWork.PartySideType attackSide, Common.GlobalWork.PartyCharaID attackPartyCharaId, bool flag)
    {
        // The attacker id is mapped to its location first, and then the whole row at that location
        // is set; passing false clears every target of that attacker.
        Common.GlobalWork.PartyCharaID charaLocation = m_charaManager.GetCharaLocation(attackSide, attackPartyCharaId);
        for (int partyChara = 0; partyChara < (int)Common.ArrayGlobalDefineRange.PARTY_ALL; ++partyChara)
        {
            m_attackTargetFlag[(int)charaLocation][partyChara] = flag;
        }
    }

    //攻撃対象かどうかを調べる
    public bool CheckAttackTarget(Common.GlobalWork.PartySideType partySide, Common.GlobalWork.PartyCharaID partyCharaId)
    {
        // Scans the column of the target's location. It returns true as soon as any attacker row
        // flags that target, and false only when all PARTY_ALL rows are false.
        Common.GlobalWork.PartyCharaID charaLocation = m_charaManager.GetCharaLocation(partySide, partyCharaId);
        for (int attackPartyChara = 0; attackPartyChara < (int)Common.ArrayGlobalDefineRange.PARTY_ALL; ++attackPartyChara)
        {
            if (m_attackTargetFlag[attackPartyChara][(int)charaLocation])
            {
                //攻撃対象だった
                return true;
            }
        }
        return false;
    }

    //コンボデータリセット
    public void ComboDataInit()
    {
        for (int charaId = 0; charaId < (int)Common.ArrayGlobalDefineRange.PARTY_ALL; charaId++)
        {
            // Zeroing each timer closes every window, and None makes the next hit on each target
            // start a fresh chain instead of counting as a combo.
            m_comboEnableTimer[charaId] = 0.0f;
            m_lastAttackCharaId[charaId] = Common.GlobalWork.PartyCharaID.None;
        }

        // The cockpit combo display and turn state are reset here as well, so this method is the
        // single per-turn reset point for combo data.
        m_cockpitManager.ComboReset();
        m_cockpitManager.TurnInit();

        m_totalDamageOfTurn = 0;
    }

    //コンボ攻撃処理
    public bool ProcessingCombo(Common.GlobalWork.PartyCharaID attackCharaId, Common.GlobalWork.PartyCharaID targetCharaId)
    {
        // Three cases follow. This one is the first hit on the target since the reset: it
        // remembers the attacker, opens a 0.2 window and reports no combo.
        if (m_lastAttackCharaId[(int)targetCharaId] == Common.GlobalWork.PartyCharaID.None)
        {
            //直前にターゲットへの攻撃がなかった場合
            m_comboEnableTimer[(int)targetCharaId] = 0.2f;
            m_lastAttackCharaId[(int)targetCharaId] = attackCharaId;
            return false;
        }
        // The same attacker hitting again only refreshes the window. Repeated hits from one
        // character never count as a combo and leave the stored attacker unchanged.
        if (m_lastAttackCharaId[(int)targetCharaId] == attackCharaId)
        {
            //直前にターゲットへの攻撃をしたのが同キャラクターだった場合
            m_comboEnableTimer[(int)targetCharaId] = 0.2f;
            return false;
        }

        // A different attacker is stored before the window test, so in a chain A, B, C each new
        // attacker is judged against the previous one. Trace: A hits (timer 0.2, false); B hits
        // 0.1 s later (timer 0.1 > 0, true, timer back to 0.2); C hits 0.3 s after that (timer 0,
        // false, timer 0.2).
        m_lastAttackCharaId[(int)targetCharaId] = attackCharaId;
        if (m_comboEnableTimer[(int)targetCharaId] > 0.0f)
        {
            //コンボ猶予時間内だった場合
            m_comboEnableTimer[(int)targetCharaId] = 0.2f;
            return true;
        }

        //コンボ猶予時間が過ぎていた場合
        m_comboEnableTimer[(int)targetCharaId] = 0.2f;
        return false;
    }

    //コンボ次回攻撃強制
    public void SetNextForceCombo(Common.GlobalWork.PartyCharaID targetCharaId)
    {
        // MemberMax is not None, so the next hit skips the first branch. Any attacker whose id is
        // not MemberMax then reaches the window test, where 200 is above 0, and the hit returns
        // true.
        m_lastAttackCharaId[(int)targetCharaId] = Common.GlobalWork.PartyCharaID.MemberMax;
        // 200 is above Update's 100 threshold, so this forced window does not decay over time;
        // only the next ProcessingCombo call on this target replaces it.
        m_comboEnableTimer[(int)targetCharaId] = 200.0f;
    }

    //ダメージリクエスト中かどうか
    public bool IsDamageReq(Common.GlobalWork.PartySideType partySideId, Common.GlobalWork.PartyCharaID partyCharaId)
    {
        // After Release the field is null, so no component is queried; Unity's == also treats an
        // object that was destroyed elsewhere as null.
        if (m_damageRequestObj == null)
        {
            return false;
        }

        // Only the regular components are asked; the combination array is not part of this check.
        for (int i = 0; i < (int)Common.ArrayGlobalDefineRange.PARTY_SIDE_BOTH; i++)
        {
            for (int j = 0; j < (int)Common.ArrayGlobalDefineRange.PARTY_ALL; j++)
            {
                // Each component reports whether it has pending damage for the given side and id;
                // the first true ends the scan.
                if (m_damageRequestComponentObj[i][j].IsDamageReq(partySideId, partyCharaId))
                {
                    return true;
                }
            }
        }

        return false;
    }

    //次のダメージ予定時間を返す
    public float GetNextDamageTime(Common.GlobalWork.PartySideType partySideId, Common.GlobalWork.PartyCharaID partyCharaId)
    {
        // Starting value that stands for "no pending damage"; if no component reports a
        // non-negative time, this value is returned unchanged.
        float time = 100000000.0f;
        float playerTime = 0.0f;

        if (m_damageRequestObj == null)
        {
            // A released manager returns -1 rather than the large value, so a caller can tell the
            // two cases apart.
            return -1.0f;
        }

        for (int i = 0; i < (int)Common.ArrayGlobalDefineRange.PARTY_SIDE_BOTH; i++)
        {
            for (int j = 0; j < (int)Common.ArrayGlobalDefineRange.PARTY_ALL; j++)
            {
                playerTime = m_damageRequestComponentObj[i][j].GetNextDamageTime(partySideId, partyCharaId);
                // Negative times from components are skipped and the smallest remaining time is
                // kept. For example, component times -1, 0.4 and 0.25 give 0.25.
                if (playerTime >= 0.0f && playerTime < time)
                {
                    time = playerTime;
                }
            }
        }

        return time;
    }

    //ダメージ開始可能状況を返す
    public bool IsDamageRequestOk(Common.GlobalWork.PartySideType partySide, Common.GlobalWork.PartyCharaID partyCharaId)
    {
        // Asks the regular component at slot partyCharaId on that side whether a new damage
        // process can start; the id is used as the array index directly.
        return m_damageRequestComponentObj[(int)partySide][(int)partyCharaId].IsDamageProcessStartOk();
    }

    //攻撃側ダメージ情報セット
    public void SetAttackDamage(Common.GlobalWork.PartySideType attackPartySide, Common.GlobalWork.PartyCharaID attackCharaId, System.Collections.Generic.List<INetReqQuests_decideQuest.SEffect> effectList, System.Collections.Generic.List<Common.GlobalWork.PartyCharaID> targetIdList)
    {
        GameCharaStatus.ParamData attackParamData = m_charaManager.GetCharaParam(attackPartySide, attackCharaId);
        // Clearing first makes this call a replacement: the attacker's damage list then holds only
        // what the following call adds. AddAttackDamage on its own appends to earlier entries.
        attackParamData.attackData.damageDataList.Clear();
        // last = true appends in effect order, and combination = false selects the skill's or the
        // normal attack's hit table.
        AddAttackDamage(attackPartySide, attackCharaId, effectList, targetIdList, true, false);
    }

    //攻撃側ダメージ情報追加
    public int AddAttackDamage(Common.GlobalWork.PartySideType attackPartySide, Common.GlobalWork.PartyCharaID attackCharaId, System.Collections.Generic.List<INetReqQuests_decideQuest.SEffect> effectList, System.Collections.Generic.List<Common.GlobalWork.PartyCharaID> targetIdList, bool last, bool combination)
    {
        // Counts the effects that produced a damage-data entry. Effects skipped by a failed
        // condition, an unknown target type or a `continue` inside a category are not counted.
        int effectCount = 0;
        bool attackMine = false;
        // Only the Mine side counts as the player's side. The flag picks the opposing side for Tgt
        // target types, chooses party skills over enemy skill slots, and gates crystal drops.
        if (attackPartySide == Common.GlobalWork.PartySideType.Mine)
        {
            attackMine = true;
        }
        GameCharaStatus.ParamData attackParamData = m_charaManager.GetCharaParam(attackPartySide, attackCharaId);
        // The attacker's battle unit supplies the normal attack table, attribute, crit rate and
        // species used throughout the damage step.
        INetReqQuests_decideQuest.SBattleUnit attackUnit = attackParamData.GetResponceUnit();
        // Stays null for a normal attack, for a combination, and for an enemy attack id outside
        // Skill_1 to Skill_8.
        INetReqQuests_decideQuest.SSkill useSkill = null;

        System.Collections.Generic.List<INetReqQuests_decideQuest.SAtkTimingDmgRate> atkDmgRate;
        uint atkTimingSe;
        // Non-combination attacks take their hit table and sound value from the chosen skill, or
        // from the unit's normal attack when no usable skill was found.
        if (!combination)
        {
            if (Game.Utility.IsSp(attackParamData.attackData.attackId))
            {
                // Player units, and every unit in arena mode, read skills from their party-unit
                // data, which offers one special skill and one regular skill. Other enemies read
                // from the indexed skills list.
                if (attackMine || Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Arena)
                {
                    if (attackParamData.attackData.attackId == Game.Utility.AttackId.Special)
                    {
                        useSkill = attackParamData.GetResponcePartyUnit().special_skill;
                    }
                    else
                    {
                        useSkill = attackParamData.GetResponcePartyUnit().skill;
                    }
                }
                else
                {
                    switch (attackParamData.attackData.attackId)
                    {
                        // Skill_1 to Skill_8 map to list indexes 0 to 7. The list must hold at
                        // least as many entries as the highest slot used, otherwise the indexer
                        // throws.
                        case Game.Utility.AttackId.Skill_1: useSkill = attackParamData.GetResponceEnemyUnit().skills[0]; break;
                        case Game.Utility.AttackId.Skill_2: useSkill = attackParamData.GetResponceEnemyUnit().skills[1]; break;
                        case Game.Utility.AttackId.Skill_3: useSkill = attackParamData.GetResponceEnemyUnit().skills[2]; break;
                        case Game.Utility.AttackId.Skill_4: useSkill = attackParamData.GetResponceEnemyUnit().skills[3]; break;
                        case Game.Utility.AttackId.Skill_5: useSkill = attackParamData.GetResponceEnemyUnit().skills[4]; break;
                        case Game.Utility.AttackId.Skill_6: useSkill = attackParamData.GetResponceEnemyUnit().skills[5]; break;
                        case Game.Utility.AttackId.Skill_7: useSkill = attackParamData.GetResponceEnemyUnit().skills[6]; break;
                        case Game.Utility.AttackId.Skill_8: useSkill = attackParamData.GetResponceEnemyUnit().skills[7]; break;
                        default: break;
                    }
                }
            }
            // A skill with id 0 or less counts as no skill when choosing the hit table. useSkill
            // itself stays set, though, and the damage step below tests only whether useSkill is
            // null.
            if (useSkill != null && useSkill.skill_id > 0)
            {
                atkDmgRate = useSkill.atk_dmg_rate;
                atkTimingSe = useSkill.atk_timing_se;
            }
            else
            {
                // Normal attacks, and skills that fall through here, use the unit's own multi-hit
                // table and sound value.
                atkDmgRate = attackUnit.attack.atk_dmg_rate;
                atkTimingSe = attackUnit.attack.atk_timing_se;
            }
        }
        else
        {
            // Combination attacks always use the shared one-hit table and sound value 0. Its top
            // bit is clear, so no hit sound cue is set for them.
            atkDmgRate = ONE_HIT_DAMAGE_RATE_LIST;
            atkTimingSe = 0;
        }

        // Each effect goes through condition check, target resolution, category action and
        // recording, in list order. Earlier effects can therefore change the conditions and damage
        // data that later effects in the same call read.
        foreach (INetReqQuests_decideQuest.SEffect effect in effectList)
        {
            //**********
            //条件チェック
            //**********
            bool conditionOk = true;
            // Two condition slots are tested in turn. Both must pass, and the second slot is not
            // evaluated once the first has failed.
            for (int i = 0; i < 2; ++i)
            {
                Game.Utility.EffectConditionType condtype = Game.Utility.EffectConditionType.None;
                int condParam = 0;
                if (i == 0)
                {
                    condtype = (Game.Utility.EffectConditionType)effect.condition;
                    condParam = effect.condition_param;
                }
                else
                {
                    if (!conditionOk)
                    {
                        break;
                    }
                    condtype = (Game.Utility.EffectConditionType)effect.condition2;
                    condParam = effect.condition_param2;
                }

                switch (condtype)
                {
                    case Game.Utility.EffectConditionType.None:
                        break;
                    // Passes when a roll in [0, 10000) falls below condParam. For example, 2500
                    // passes about 25% of the time, 10000 always passes, and 0 never does.
                    case Game.Utility.EffectConditionType.Rate:
                        //指定されたレート以下リミット
                        if (UnityEngine.Random.Range(0, 10000) >= condParam)
                        {
                            conditionOk = false;
                        }
                        break;
                    // HP and gauge conditions express condParam in ten-thousandths. For example,
                    // with 3000 and an HP rate of 0.25, HpU fails (0.25 < 0.3) and HpD passes.
                    case Game.Utility.EffectConditionType.HpU:
                        //HPが指定値以上
                        if (attackParamData.GetHpRate() < condParam / 10000.0f)
                        {
                            conditionOk = false;
                        }
                        break;
                    case Game.Utility.EffectConditionType.HpD:
                        //HPが指定値以下
                        if (attackParamData.GetHpRate() > condParam / 10000.0f)
                        {
                            conditionOk = false;
                        }
                        break;
                    case Game.Utility.EffectConditionType.GaugeU:
                        //ゲージが指定値以上
                        if (attackParamData.GetSpRate() < condParam / 10000.0f)
                        {
                            conditionOk = false;
                        }
                        break;
                    case Game.Utility.EffectConditionType.GaugeD:
                        //ゲージが指定値以下
                        if (attackParamData.GetSpRate() > condParam / 10000.0f)
                        {
                            conditionOk = false;
                        }
                        break;
                    // Turn conditions compare the current turn number with condParam directly, and
                    // both bounds are inclusive.
                    case Game.Utility.EffectConditionType.TurnU:
                        //現在のターン以上
                        if (Game.Utility.s_gameScreen.GetTurnNow() < condParam)
                        {
                            conditionOk = false;
                        }
                        break;
                    case Game.Utility.EffectConditionType.TurnD:
                        //現在のターン以下
                        if (Game.Utility.s_gameScreen.GetTurnNow() > condParam)
                        {
                            conditionOk = false;
                        }
                        break;
                    // Attribute-kind and alive counts are taken for the attacker's own side, never
                    // the target's.
                    case Game.Utility.EffectConditionType.MyPartyAttributeU:
                        //パーティの属性数以上
                        if (m_charaManager.GetPartyAttributeKindNum(attackPartySide) < condParam)
                        {
                            conditionOk = false;
                        }
                        break;
                    case Game.Utility.EffectConditionType.MyPartyAttributeD:
                        //パーティの属性数以下
                        if (m_charaManager.GetPartyAttributeKindNum(attackPartySide) > condParam)
                        {
                            conditionOk = false;
                        }
                        break;
                    case Game.Utility.EffectConditionType.AliveNumU:
                        //生存数以上
                        if (m_charaManager.GetAliveNum(attackPartySide) < condParam)
                        {
                            conditionOk = false;
                        }
                        break;
                    case Game.Utility.EffectConditionType.AliveNumD:
                        //生存数以下
                        if (m_charaManager.GetAliveNum(attackPartySide) > condParam)
                        {
                            conditionOk = false;
                        }
                        break;
                    case Game.Utility.EffectConditionType.AttributeNumU:
                        //指定した属性の数が指定した数以上
                        if (m_charaManager.GetAttributeNum(attackPartySide, (Common.GlobalWork.CharaAttr)(condParam % 1000)) < condParam / 1000)
                        {
                            conditionOk = false;
                        }
                        break;
                    case Game.Utility.EffectConditionType.AttributeNumD:
                        //指定した属性の数が指定した数以下
                        if (m_charaManager.GetAttributeNum(attackPartySide, (Common.GlobalWork.CharaAttr)(condParam % 1000)) > condParam / 1000)
                        {
                            conditionOk = false;
                        }
                        break;
                    case Game.Utility.EffectConditionType.CategoryNumU:
                        //指定したタイプの数が指定した数以上
                        if (m_charaManager.GetCategoryNum(attackPartySide, condParam % 1000) < condParam / 1000)
                        {
                            conditionOk = false;
                        }
                        break;
                    case Game.Utility.EffectConditionType.CategoryNumD:
                        //指定したタイプの数が指定した数以下
                        if (m_charaManager.GetCategoryNum(attackPartySide, condParam % 1000) > condParam / 1000)
                        {
                            conditionOk = false;
                        }
                        break;
                    case Game.Utility.EffectConditionType.SpeciesNumU:
                        //指定した種族の数が指定した数以上
                        if (m_charaManager.GetSpeciesNum(attackPartySide, condParam % 1000) < condParam / 1000)
                        {
                            conditionOk = false;
                        }
                        break;
                    case Game.Utility.EffectConditionType.SpeciesNumD:
                        //指定した種族の数が指定した数以下
                        if (m_charaManager.GetSpeciesNum(attackPartySide, condParam % 1000) > condParam / 1000)
                        {
                            conditionOk = false;
                        }
                        break;
                    // Unknown condition types leave conditionOk unchanged, so they pass.
                    default:
                        break;
                }
            }
            if (!conditionOk)
            {
                continue;
            }

            //**********
            //対象取得
            //**********
            GameCharaStatus.ParamDamageData paramDamageData = new GameCharaStatus.ParamDamageData();
            GameCharaStatus.ParamData targetParamData = null;
            INetReqQuests_decideQuest.SBattleUnit targetUnit = null;
            bool addAttackTarget = false;
            // Resolves the side and the slot list the effect acts on. Tgt types pick the side
            // opposite the attacker and mark attack-target flags; My types stay on the attacker's
            // side.
            switch ((Game.Utility.EffectTargetType)effect.target_type)
            {
                case Game.Utility.EffectTargetType.None:
                default:
                    // This continue moves on to the next effect, so the effect is neither recorded
                    // nor counted.
                    continue;
                case Game.Utility.EffectTargetType.Myself:
                case Game.Utility.EffectTargetType.MyPartyOne:
                    paramDamageData.targetSide = attackPartySide;
                    // Myself and MyPartyOne both resolve to the attacker alone, with no enabled or
                    // dead check.
                    paramDamageData.damageTargetList.Add(attackCharaId);
                    break;
                case Game.Utility.EffectTargetType.MyPartyAll:
                    paramDamageData.targetSide = attackPartySide;
                    for (int targetPartyChara = 0; targetPartyChara < (int)Common.ArrayGlobalDefineRange.PARTY_ALL; targetPartyChara++)
                    {
                        targetParamData = m_charaManager.GetCharaParam(paramDamageData.targetSide, (Common.GlobalWork.PartyCharaID)targetPartyChara);
                        // Party-wide types add only slots that are enabled and not dead. An empty
                        // result makes the category code below loop over nothing, but the empty
                        // damage data is still recorded and counted.
                        if (!targetParamData.enable || targetParamData.dead ) continue;
                        paramDamageData.damageTargetList.Add((Common.GlobalWork.PartyCharaID)targetPartyChara);
                    }
                    break;
                case Game.Utility.EffectTargetType.MyPartyAttribue:
                    paramDamageData.targetSide = attackPartySide;
                    for (int targetPartyChara = 0; targetPartyChara < (int)Common.ArrayGlobalDefineRange.PARTY_ALL; targetPartyChara++)
                    {
                        targetParamData = m_charaManager.GetCharaParam(paramDamageData.targetSide, (Common.GlobalWork.PartyCharaID)targetPartyChara);
                        if (!targetParamData.enable || targetParamData.dead) continue;
                        targetUnit = targetParamData.GetResponceUnit();
                        // Matches the unit's attribute number against effect.target_id.
                        if (targetUnit.attribute == effect.target_id)
                        {
                            paramDamageData.damageTargetList.Add((Common.GlobalWork.PartyCharaID)targetPartyChara);
                        }
                    }
                    break;
                case Game.Utility.EffectTargetType.MyPartySpecies:
                    paramDamageData.targetSide = attackPartySide;
                    for (int targetPartyChara = 0; targetPartyChara < (int)Common.ArrayGlobalDefineRange.PARTY_ALL; targetPartyChara++)
                    {
                        targetParamData = m_charaManager.GetCharaParam(paramDamageData.targetSide, (Common.GlobalWork.PartyCharaID)targetPartyChara);
                        if (!targetParamData.enable || targetParamData.dead) continue;
                        targetUnit = targetParamData.GetResponceUnit();
                        // A unit matches if any of its five species fields equals target_id.
                        if (targetUnit.species1 == effect.target_id
                          || targetUnit.species2 == effect.target_id
                          || targetUnit.species3 == effect.target_id
                          || targetUnit.species4 == effect.target_id
                          || targetUnit.species5 == effect.target_id)
                        {
                            paramDamageData.damageTargetList.Add((Common.GlobalWork.PartyCharaID)targetPartyChara);
                        }
                    }
                    break;
                case Game.Utility.EffectTargetType.MyPartyCondition:
                    paramDamageData.targetSide = attackPartySide;
                    for (int targetPartyChara = 0; targetPartyChara < (int)Common.ArrayGlobalDefineRange.PARTY_ALL; targetPartyChara++)
                    {
                        targetParamData = m_charaManager.GetCharaParam(paramDamageData.targetSide, (Common.GlobalWork.PartyCharaID)targetPartyChara);
                        if (!targetParamData.enable || targetParamData.dead) continue;
                        // Filters by a condition currently on the unit, with target_id cast to the
                        // condition enum.
                        if (targetParamData.CheckCondition((Game.Utility.conditionType)effect.target_id))
                        {
                            paramDamageData.damageTargetList.Add((Common.GlobalWork.PartyCharaID)targetPartyChara);
                        }
                    }
                    break;
                case Game.Utility.EffectTargetType.TgtPartyOne:
                    paramDamageData.targetSide = attackMine ? Common.GlobalWork.PartySideType.Enemy : Common.GlobalWork.PartySideType.Mine;
                    // Uses only the first entry of targetIdList, so the list must be non-empty for
                    // this type; the caller's choice of target is not checked for enabled or dead
                    // here.
                    paramDamageData.damageTargetList.Add(targetIdList[0]);
                    addAttackTarget = true;
                    break;
                case Game.Utility.EffectTargetType.TgtPartyAll:
                    paramDamageData.targetSide = attackMine ? Common.GlobalWork.PartySideType.Enemy : Common.GlobalWork.PartySideType.Mine;
                    for (int targetPartyChara = 0; targetPartyChara < (int)Common.ArrayGlobalDefineRange.PARTY_ALL; targetPartyChara++)
                    {
                        targetParamData = m_charaManager.GetCharaParam(paramDamageData.targetSide, (Common.GlobalWork.PartyCharaID)targetPartyChara);
                        if (!targetParamData.enable || targetParamData.dead) continue;
                        paramDamageData.damageTargetList.Add((Common.GlobalWork.PartyCharaID)targetPartyChara);
                    }
                    addAttackTarget = true;
                    break;
                case Game.Utility.EffectTargetType.TgtPartyAttribue:
                    paramDamageData.targetSide = attackMine ? Common.GlobalWork.PartySideType.Enemy : Common.GlobalWork.PartySideType.Mine;
                    for (int targetPartyChara = 0; targetPartyChara < (int)Common.ArrayGlobalDefineRange.PARTY_ALL; targetPartyChara++)
                    {
                        targetParamData = m_charaManager.GetCharaParam(paramDamageData.targetSide, (Common.GlobalWork.PartyCharaID)targetPartyChara);
                        if (!targetParamData.enable || targetParamData.dead) continue;
                        targetUnit = targetParamData.GetResponceUnit();
                        if (targetUnit.attribute == effect.target_id)
                        {
                            paramDamageData.damageTargetList.Add((Common.GlobalWork.PartyCharaID)targetPartyChara);
                        }
                    }
                    addAttackTarget = true;
                    break;
                case Game.Utility.EffectTargetType.TgtPartySpecies:
                    paramDamageData.targetSide = attackMine ? Common.GlobalWork.PartySideType.Enemy : Common.GlobalWork.PartySideType.Mine;
                    for (int targetPartyChara = 0; targetPartyChara < (int)Common.ArrayGlobalDefineRange.PARTY_ALL; targetPartyChara++)
                    {
                        targetParamData = m_charaManager.GetCharaParam(paramDamageData.targetSide, (Common.GlobalWork.PartyCharaID)targetPartyChara);
                        if (!targetParamData.enable || targetParamData.dead) continue;
                        targetUnit = targetParamData.GetResponceUnit();
                        if (targetUnit.species1 == effect.target_id
                          || targetUnit.species2 == effect.target_id
                          || targetUnit.species3 == effect.target_id
                          || targetUnit.species4 == effect.target_id
                          || targetUnit.species5 == effect.target_id)
                        {
                            paramDamageData.damageTargetList.Add((Common.GlobalWork.PartyCharaID)targetPartyChara);
                        }
                    }
                    addAttackTarget = true;
                    break;
                case Game.Utility.EffectTargetType.TgtPartyCondition:
                    paramDamageData.targetSide = attackMine ? Common.GlobalWork.PartySideType.Enemy : Common.GlobalWork.PartySideType.Mine;
                    for (int targetPartyChara = 0; targetPartyChara < (int)Common.ArrayGlobalDefineRange.PARTY_ALL; targetPartyChara++)
                    {
                        targetParamData = m_charaManager.GetCharaParam(paramDamageData.targetSide, (Common.GlobalWork.PartyCharaID)targetPartyChara);
                        if (!targetParamData.enable || targetParamData.dead) continue;
                        targetUnit = targetParamData.GetResponceUnit();
                        if (targetParamData.CheckCondition((Game.Utility.conditionType)effect.target_id))
                        {
                            paramDamageData.damageTargetList.Add((Common.GlobalWork.PartyCharaID)targetPartyChara);
                        }
                    }
                    addAttackTarget = true;
                    break;
                case Game.Utility.EffectTargetType.MyCondition:
                    paramDamageData.targetSide = attackPartySide;
                    if (attackParamData.CheckCondition((Game.Utility.conditionType)effect.target_id))
                    {
                        // Adds the attacker only if it currently has the condition; otherwise the
                        // target list stays empty.
                        paramDamageData.damageTargetList.Add(attackCharaId);
                    }
                    break;
            }

            //いずれかのキャラクターに攻撃対象として設定
            if (addAttackTarget)
            {
                for (int i = 0; i < paramDamageData.damageTargetList.Count; i++)
                {
                    // Flags each resolved slot against the attacker id as given, so
                    // CheckAttackTarget reports those targets until ResetAttackTargetFlag or a
                    // false SetAttackTargetFlagAll clears them.
                    SetAttackTargetFlag(attackCharaId, paramDamageData.damageTargetList[i], true);
                }
            }

            // Used below for the drop rule, the enemy avoid values and the multi-target damage
            // reduction.
            bool targetSideIsMine = false;
            if (paramDamageData.targetSide == Common.GlobalWork.PartySideType.Mine)
            {
                targetSideIsMine = true;
            }

            //**********
            //効果
            //**********
            switch ((Game.Utility.EffectCategoryType)effect.category)
            {
                case Game.Utility.EffectCategoryType.Etc:
                default:
                    {
                        //状態異常全回復
                        Game.Utility.conditionType statusAbnormal = Game.Utility.conditionType.None;
                        // local_id 0 and unknown ids clear conditions; 1 to 4 grant one condition
                        // each; 6 forces combos; 5 and 99 skip the effect entirely.
                        switch (effect.local_id)
                        {
                            case 0:
                            default:
                                {
                                    // Walks every value of the condition enum and removes each one
                                    // that is not in the list below. The listed ailments and the
                                    // None and Max bounds are kept; every other condition is
                                    // removed from each target.
                                    System.Array values = System.Enum.GetValues(typeof(Game.Utility.conditionType));
                                    for (int i = 0; i < paramDamageData.damageTargetList.Count; i++)
                                    {
                                        targetParamData = m_charaManager.GetCharaParam(paramDamageData.targetSide, paramDamageData.damageTargetList[i]);
                                        foreach( Game.Utility.conditionType condition in values )
                                        {
                                            switch( condition )
                                            {
                                                case Game.Utility.conditionType.None:
                                                case Game.Utility.conditionType.Poison:
                                                case Game.Utility.conditionType.Paralysis:
                                                case Game.Utility.conditionType.Runaway:
                                                case Game.Utility.conditionType.Darkness:
                                                case Game.Utility.conditionType.S_Poison:
                                                case Game.Utility.conditionType.S_Paralysis:
                                                case Game.Utility.conditionType.S_Runaway:
                                                case Game.Utility.conditionType.S_Darkness:
                                                case Game.Utility.conditionType.Burns:
                                                case Game.Utility.conditionType.Frostbite:
                                                case Game.Utility.conditionType.Lacerations:
                                                case Game.Utility.conditionType.ElectricShock:
                                                case Game.Utility.conditionType.Corrosion:
                                                case Game.Utility.conditionType.Max:
                                                    break;
                                                default:
                                                    // The flag passed as true here is the same one
                                                    // passed to the other SubCondition calls in this
                                                    // class.
                                                    targetParamData.SubCondition(condition, true);
                                                    break;
                                            }
                                        }
                                    }
                                }
                                break;
                            case 1: statusAbnormal = Game.Utility.conditionType.DefenseIgnored; break;
                            case 2: statusAbnormal = Game.Utility.conditionType.AllDamageDown; break;
                            case 3: statusAbnormal = Game.Utility.conditionType.DeadDamageEndure; break;
                            case 4: statusAbnormal = Game.Utility.conditionType.ComboDamageUp; break;
                            // Raises the cockpit count param times for the target side. It then
                            // forces the next hit on each target to count as a combo and shows the
                            // combo effect there. A param of 0 or less adds no count.
                            case 6:
                                for (int i = effect.param; i > 0; --i)
                                {
                                    m_cockpitManager.CountUp(paramDamageData.targetSide);
                                }
                                for (int i = 0; i < paramDamageData.damageTargetList.Count; i++)
                                {
                                    SetNextForceCombo(paramDamageData.damageTargetList[i]);
                                    m_cockpitManager.CreateDamageEffect(paramDamageData.damageTargetList[i], paramDamageData.targetSide, DamageEffectType.EFFECT_COMBO, false);
                                }
                                break;
                            // These cases continue the outer effect loop, so the effect is neither
                            // recorded nor counted.
                            case 5: continue;
                            case 99: continue;
                        }
                        if (statusAbnormal != Game.Utility.conditionType.None)
                        {
                            for (int i = 0; i < paramDamageData.damageTargetList.Count; i++)
                            {
                                targetParamData = m_charaManager.GetCharaParam(paramDamageData.targetSide, paramDamageData.damageTargetList[i]);
                                // Strength is param in ten-thousandths, so 2000 gives 0.2. The -1
                                // argument sits where attribute and species categories pass
                                // local_id.
                                targetParamData.AddCondition(statusAbnormal, effect.param / 10000.0f, effect.turn_cnt, -1, true);
                            }
                        }
                    }
                    break;
                case Game.Utility.EffectCategoryType.Damage:
                    {
                        // The attacker's own attribute is stored for the attribute-reduction step
                        // later, whatever the fix or add conditions do to the matchup.
                        paramDamageData.attackAttr = (Common.GlobalWork.CharaAttr)attackUnit.attribute;
                        // One flag per hit index, shared across all targets of this effect. A
                        // hit's comboCntUp is true only for the first target it lands on, so each
                        // hit index advances the combo once. For example, with 3 targets and no
                        // misses, hit 0 counts only on the first target.
                        bool[] miss = new bool[atkDmgRate.Count];
                        for (int i = 0; i < atkDmgRate.Count; i++)
                            miss[i] = true;

                        for (int paramIndex = 0; paramIndex < paramDamageData.damageTargetList.Count; paramIndex++)
                        {
                            // Per-target drop bookkeeping. The AllHits values are the target's
                            // whole drop, and the AHit values accumulate what earlier hits have
                            // already handed out.
                            int dropSkillOfAllHits = 0;
                            int dropHeartOfAllHits = 0;
                            int dropSkillOfAHit = 0;
                            int dropHeartOfAHit = 0;
                            float dropSkillFraction = 0;
                            float dropHeartFraction = 0;
                            int dropCrystalSkill = 0;
                            int dropCrystalHeart = 0;

                            targetParamData = m_charaManager.GetCharaParam(paramDamageData.targetSide, paramDamageData.damageTargetList[paramIndex]);
                            targetUnit = targetParamData.GetResponceUnit();

                            // The crit chance adds condition rates and skill or equipment
                            // correction to the unit's base rate, and a target under S_Darkness
                            // adds 0.35.
                            float criticalRate = 0;
                            if (attackParamData.CheckCondition(Game.Utility.conditionType.CriticalRateUp))
                            {
                                criticalRate += attackParamData.GetConditionParam(Game.Utility.conditionType.CriticalRateUp).rate;
                            }
                            if (attackParamData.CheckCondition(Game.Utility.conditionType.CriticalRateDown))
                            {
                                criticalRate -= attackParamData.GetConditionParam(Game.Utility.conditionType.CriticalRateDown).rate;
                            }
                            criticalRate += m_charaManager.GetSkillAndEquipCriticalCorrection(attackPartySide, attackCharaId,
                            paramDamageData.targetSide, paramDamageData.damageTargetList[paramIndex]);
                            if (targetParamData.CheckCondition(Game.Utility.conditionType.S_Darkness))
                            {
                                criticalRate += 0.35f;
                            }
                            bool critical;
                            // The roll lies in [0, 0.9999], so a total of 1 or more always crits
                            // and 0 or less never does. For example, base 0.1 plus CriticalRateUp
                            // 0.2 gives about a 30% chance.
                            if (UnityEngine.Random.Range(0.0f, 0.9999f) < ((float)attackUnit.critical_rate + criticalRate))
                            {
                                critical = true;
                            }
                            else
                            {
                                critical = false;
                            }

                            //相性判定
                            //属性変更チェック
                            bool attributeFix = false;
                            // Attribute-fix conditions override the matchup. Their
                            // CheckAttributeType results combine with 1 taking priority, then 0,
                            // then 2, matching the later multipliers of 1.5 for 1 and 0.5 for 2.
                            // For example, a Red fix giving 2 and a Blue fix giving 0 combine to
                            // 0.
                            int attribute;
                            int attributeCheck = -1;
                            // Reset to 0 for this target before either the fix path or the plain
                            // path writes it.
                            paramDamageData.attackAttributeType[(int)paramDamageData.damageTargetList[paramIndex]] = 0;
                            if (attackParamData.CheckCondition(Game.Utility.conditionType.AttributeFixRed))
                            {
                                attribute = Common.GlobalWork.CheckAttributeType(Common.GlobalWork.CharaAttr.Red, (Common.GlobalWork.CharaAttr)targetUnit.attribute);
                                if (attributeCheck == -1)
                                {
                                    attributeCheck = attribute;
                                }
                                else if (attribute == 1)
                                {
                                    attributeCheck = 1;
                                }
                                else if (attribute == 0 && attributeCheck == 2)
                                {
                                    attributeCheck = 0;
                                }
                                attributeFix = true;
                            }
                            if (attackParamData.CheckCondition(Game.Utility.conditionType.AttributeFixBlue))
                            {
                                attribute = Common.GlobalWork.CheckAttributeType(Common.GlobalWork.CharaAttr.Blue, (Common.GlobalWork.CharaAttr)targetUnit.attribute);
                                if (attributeCheck == -1)
                                {
                                    attributeCheck = attribute;
                                }
                                else if (attribute == 1)
                                {
                                    attributeCheck = 1;
                                }
                                else if (attribute == 0 && attributeCheck == 2)
                                {
                                    attributeCheck = 0;
                                }
                                attributeFix = true;
                            }
                            if (attackParamData.CheckCondition(Game.Utility.conditionType.AttributeFixGreen))
                            {
                                attribute = Common.GlobalWork.CheckAttributeType(Common.GlobalWork.CharaAttr.Green, (Common.GlobalWork.CharaAttr)targetUnit.attribute);
                                if (attributeCheck == -1)
                                {
                                    attributeCheck = attribute;
                                }
                                else if (attribute == 1)
                                {
                                    attributeCheck = 1;
                                }
                                else if (attribute == 0 && attributeCheck == 2)
                                {
                                    attributeCheck = 0;
                                }
                                attributeFix = true;
                            }
                            if (attackParamData.CheckCondition(Game.Utility.conditionType.AttributeFixYellow))
                            {
                                attribute = Common.GlobalWork.CheckAttributeType(Common.GlobalWork.CharaAttr.Yellow, (Common.GlobalWork.CharaAttr)targetUnit.attribute);
                                if (attributeCheck == -1)
                                {
                                    attributeCheck = attribute;
                                }
                                else if (attribute == 1)
                                {
                                    attributeCheck = 1;
                                }
                                else if (attribute == 0 && attributeCheck == 2)
                                {
                                    attributeCheck = 0;
                                }
                                attributeFix = true;
                            }
                            if (attackParamData.CheckCondition(Game.Utility.conditionType.AttributeFixPurple))
                            {
                                attribute = Common.GlobalWork.CheckAttributeType(Common.GlobalWork.CharaAttr.Purple, (Common.GlobalWork.CharaAttr)targetUnit.attribute);
                                if (attributeCheck == -1)
                                {
                                    attributeCheck = attribute;
                                }
                                else if (attribute == 1)
                                {
                                    attributeCheck = 1;
                                }
                                else if (attribute == 0 && attributeCheck == 2)
                                {
                                    attributeCheck = 0;
                                }
                                attributeFix = true;
                            }
                            if (attackParamData.CheckCondition(Game.Utility.conditionType.AttributeFixNone))
                            {
                                // AttributeFixNone contributes 0, so it can only lift a 2 to 0 and
                                // cannot override a 1 from another fix.
                                attribute = 0;
                                if (attributeCheck == -1)
                                {
                                    attributeCheck = attribute;
                                }
                                else if (attribute == 1)
                                {
                                    attributeCheck = 1;
                                }
                                else if (attribute == 0 && attributeCheck == 2)
                                {
                                    attributeCheck = 0;
                                }
                                attributeFix = true;
                            }
                            if (attributeFix)
                            {
                                paramDamageData.attackAttributeType[(int)paramDamageData.damageTargetList[paramIndex]] = attributeCheck;
                            }

                            //属性変更がない場合
                            if (!attributeFix)
                            {
                                // Without any fix, the unit's own attribute decides first;
                                // attribute-add conditions and skill or equipment adds may then
                                // improve the result.
                                paramDamageData.attackAttributeType[(int)paramDamageData.damageTargetList[paramIndex]] = Common.GlobalWork.CheckAttributeType((Common.GlobalWork.CharaAttr)attackUnit.attribute, (Common.GlobalWork.CharaAttr)targetUnit.attribute);

                                //属性付加チェック
                                if (paramDamageData.attackAttributeType[(int)paramDamageData.damageTargetList[paramIndex]] != 1)
                                {
                                    // Adds are only considered when the base is not already 1.
                                    // resultAdd starts at 2 and follows the same priority: any add
                                    // giving 1 sets 1, and any add giving 0 lowers a 2 to 0.
                                    int resultAdd = 2;
                                    // The last argument is the colour's offset from
                                    // AttributeAddRed: 0 for Red, rising for each later colour.
                                    // The skill and equipment check receives it as a colour index.
                                    if (attackParamData.CheckCondition(Game.Utility.conditionType.AttributeAddRed)
                                      || m_charaManager.IsSkillAndEquipAttributeAdd(attackPartySide, attackCharaId, paramDamageData.targetSide, paramDamageData.damageTargetList[paramIndex], (int)Game.Utility.conditionType.AttributeAddRed - (int)Game.Utility.conditionType.AttributeAddRed))
                                    {
                                        attribute = Common.GlobalWork.CheckAttributeType(Common.GlobalWork.CharaAttr.Red, (Common.GlobalWork.CharaAttr)targetUnit.attribute);
                                        if (attribute == 1)
                                        {
                                            resultAdd = 1;
                                        }
                                        else if (attribute == 0 && resultAdd == 2)
                                        {
                                            resultAdd = 0;
                                        }
                                    }
                                    if (attackParamData.CheckCondition(Game.Utility.conditionType.AttributeAddBlue)
                                      || m_charaManager.IsSkillAndEquipAttributeAdd(attackPartySide, attackCharaId, paramDamageData.targetSide, paramDamageData.damageTargetList[paramIndex], (int)Game.Utility.conditionType.AttributeAddBlue - (int)Game.Utility.conditionType.AttributeAddRed))
                                    {
                                        attribute = Common.GlobalWork.CheckAttributeType(Common.GlobalWork.CharaAttr.Blue, (Common.GlobalWork.CharaAttr)targetUnit.attribute);
                                        if (attribute == 1)
                                        {
                                            resultAdd = 1;
                                        }
                                        else if (attribute == 0 && resultAdd == 2)
                                        {
                                            resultAdd = 0;
                                        }
                                    }
                                    if (attackParamData.CheckCondition(Game.Utility.conditionType.AttributeAddGreen)
                                      || m_charaManager.IsSkillAndEquipAttributeAdd(attackPartySide, attackCharaId, paramDamageData.targetSide, paramDamageData.damageTargetList[paramIndex], (int)Game.Utility.conditionType.AttributeAddGreen - (int)Game.Utility.conditionType.AttributeAddRed))
                                    {
                                        attribute = Common.GlobalWork.CheckAttributeType(Common.GlobalWork.CharaAttr.Green, (Common.GlobalWork.CharaAttr)targetUnit.attribute);
                                        if (attribute == 1)
                                        {
                                            resultAdd = 1;
                                        }
                                        else if (attribute == 0 && resultAdd == 2)
                                        {
                                            resultAdd = 0;
                                        }
                                    }
                                    if (attackParamData.CheckCondition(Game.Utility.conditionType.AttributeAddYellow)
                                      || m_charaManager.IsSkillAndEquipAttributeAdd(attackPartySide, attackCharaId, paramDamageData.targetSide, paramDamageData.damageTargetList[paramIndex], (int)Game.Utility.conditionType.AttributeAddYellow - (int)Game.Utility.conditionType.AttributeAddRed))
                                    {
                                        attribute = Common.GlobalWork.CheckAttributeType(Common.GlobalWork.CharaAttr.Yellow, (Common.GlobalWork.CharaAttr)targetUnit.attribute);
                                        if (attribute == 1)
                                        {
                                            resultAdd = 1;
                                        }
                                        else if (attribute == 0 && resultAdd == 2)
                                        {
                                            resultAdd = 0;
                                        }
                                    }
                                    if (attackParamData.CheckCondition(Game.Utility.conditionType.AttributeAddPurple)
                                      || m_charaManager.IsSkillAndEquipAttributeAdd(attackPartySide, attackCharaId, paramDamageData.targetSide, paramDamageData.damageTargetList[paramIndex], (int)Game.Utility.conditionType.AttributeAddPurple - (int)Game.Utility.conditionType.AttributeAddRed))
                                    {
                                        attribute = Common.GlobalWork.CheckAttributeType(Common.GlobalWork.CharaAttr.Purple, (Common.GlobalWork.CharaAttr)targetUnit.attribute);
                                        if (attribute == 1)
                                        {
                                            resultAdd = 1;
                                        }
                                        else if (attribute == 0 && resultAdd == 2)
                                        {
                                            resultAdd = 0;
                                        }
                                    }

                                    // A 1 from the adds replaces any base, while a 0 replaces only
                                    // a base of 2. A base of 0 with adds giving 2 therefore stays
                                    // 0: adds never worsen the matchup.
                                    if (resultAdd == 1)
                                    {
                                        paramDamageData.attackAttributeType[(int)paramDamageData.damageTargetList[paramIndex]] = 1;
                                    }
                                    else if (paramDamageData.attackAttributeType[(int)paramDamageData.damageTargetList[paramIndex]] == 2 && resultAdd == 0)
                                    {
                                        paramDamageData.attackAttributeType[(int)paramDamageData.damageTargetList[paramIndex]] = 0;
                                    }
                                }
                            }

                            float targetDef;
                            // The defence multiplier starts at 1 and adds corrections and
                            // condition rates, then is clamped at 0 and multiplied by the base
                            // defence. For example, DefenceUp 0.3 with DefenceDown 0.5 gives 0.8 ×
                            // GetDef(). Defence-ignore on the attacker, or from skill or
                            // equipment, sets defence to 0.
                            if (!attackParamData.CheckCondition(Game.Utility.conditionType.DefenseIgnored) && !m_charaManager.GetSkillAndEquipDefenseIgnored(attackPartySide, attackCharaId, paramDamageData.targetSide, paramDamageData.damageTargetList[paramIndex]))
                            {
                                targetDef = 1.0f;
                                targetDef += m_charaManager.GetSkillAndEquipDefCorrection(paramDamageData.targetSide, paramDamageData.damageTargetList[paramIndex], attackPartySide, attackCharaId);
                                if (targetParamData.CheckCondition(Game.Utility.conditionType.DefenceUp))
                                {
                                    targetDef += targetParamData.GetConditionParam(Game.Utility.conditionType.DefenceUp).rate;
                                }
                                if (targetParamData.CheckCondition(Game.Utility.conditionType.DefenceDown))
                                {
                                    targetDef -= targetParamData.GetConditionParam(Game.Utility.conditionType.DefenceDown).rate;
                                }
                                if (targetParamData.CheckCondition(Game.Utility.conditionType.DefenceUpItem))
                                {
                                    targetDef += targetParamData.GetConditionParam(Game.Utility.conditionType.DefenceUpItem).rate;
                                }
                                if (targetDef < 0.0f)
                                {
                                    targetDef = 0.0f;
                                }
                                targetDef = targetParamData.GetDef() * targetDef;
                            }
                            else
                            {
                                targetDef = 0.0f;
                            }

                            //基本ダメージ算出
                            float damageVal;
                            float attackAtk = attackParamData.GetAtk();
                            // Damage falls as defence grows relative to 0.2 × attack + 100. For
                            // example, attack 1000 and defence 500 give 500 / (500 + 300) = 0.625,
                            // so 1000 × 0.375 × 3 = 1125. With defence 0 the result is attack × 3.
                            damageVal = attackAtk * (1.0f - (targetDef / (targetDef + ((attackAtk * 0.2f) + 100.0f)))) * 3.0f;

                            //武器補正
                            criticalRate = 1.0f;
                            criticalRate += m_charaManager.GetSkillAndEquipAtkCorrection(attackPartySide, attackCharaId,
                            paramDamageData.targetSide, paramDamageData.damageTargetList[paramIndex]);
                            criticalRate += attackParamData.GetAtkBonus();
                            if (attackParamData.CheckCondition(Game.Utility.conditionType.AttackUp))
                            {
                                criticalRate += attackParamData.GetConditionParam(Game.Utility.conditionType.AttackUp).rate;
                            }
                            if (attackParamData.CheckCondition(Game.Utility.conditionType.AttackDown))
                            {
                                criticalRate -= attackParamData.GetConditionParam(Game.Utility.conditionType.AttackDown).rate;
                            }
                            if (attackParamData.CheckCondition(Game.Utility.conditionType.AttackUpItem))
                            {
                                criticalRate += attackParamData.GetConditionParam(Game.Utility.conditionType.AttackUpItem).rate;
                            }

                            //スキル威力増加・威力規定値を決定
                            if (useSkill != null)
                            {
                                // Skill damage adds param in ten-thousandths, plus a bonus based
                                // on spAttackNum for non-combination attacks; a skill with param
                                // 5000 alone raises the multiplier by 0.5.
                                criticalRate += (effect.param / 10000.0f);
                                if (!combination)
                                {
                                    criticalRate += Game.Utility.GetSkillNumBonusRate(attackParamData.attackData.spAttackNum);
                                }

                                // && binds tighter than ||, so drop bases are set when the player
                                // hits the other side, or in arena mode on either side.
                                if (attackMine && !targetSideIsMine || Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Arena)
                                {
                                    dropCrystalSkill = useSkill.drop_crystal;
                                    dropCrystalHeart = useSkill.drop_heart;
                                }
                            }
                            else if (attackMine && !targetSideIsMine || Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Arena)
                            {
                                // Attacks without a skill take their drop bases from the unit's
                                // normal attack under the same rule.
                                dropCrystalSkill = attackUnit.attack.drop_crystal;
                                dropCrystalHeart = attackUnit.attack.drop_heart;
                            }

                            //ダメージ計算別処理
                            float damageValWk = 1.0f;

                            //属性有利・不利による補正
                            if (paramDamageData.attackAttributeType[(int)paramDamageData.damageTargetList[paramIndex]] == 1)
                            {
                                // damageValWk gathers matchup, crit, random spread and guard as
                                // one product. For example, advantage plus crit give 1.5 × 1.5 =
                                // 2.25, and the spread then multiplies by 0.92 to 1.08.
                                damageValWk *= 1.5F;
                            }
                            else if (paramDamageData.attackAttributeType[(int)paramDamageData.damageTargetList[paramIndex]] == 2)
                            {
                                damageValWk *= 0.5F;
                            }

                            //クリティカル補正
                            if (critical)
                            {
                                damageValWk *= 1.5F;
                            }

                            //ばらつき
                            damageValWk *= UnityEngine.Random.Range(0.92F, 1.08F);

                            //ガード補正
                            if (targetParamData.guardNow)
                            {
                                damageValWk *= 0.5F;
                                // Guard halves this target's damage and sets its guard flag in the
                                // damage data.
                                paramDamageData.guard[(int)paramDamageData.damageTargetList[paramIndex]] = true;
                            }

                            //パーティの属性で1種類以上いたら攻撃力アップ
                            float attributeDamageUp = 1.0f;
                            // attributeDamageUp starts at 1. Here five consecutive attribute
                            // damage-up conditions starting at AttributeRedDamageUp are checked,
                            // and each adds its rate when its stored localId equals the target's
                            // attribute.
                            for (int i = 0; i < 5; ++i)
                            {
                                if (attackParamData.CheckCondition(Game.Utility.conditionType.AttributeRedDamageUp + i))
                                {
                                    if (attackParamData.GetConditionParam(Game.Utility.conditionType.AttributeRedDamageUp + i).localId == targetUnit.attribute)
                                    {
                                        attributeDamageUp += attackParamData.GetConditionParam(Game.Utility.conditionType.AttributeRedDamageUp + i).rate;
                                    }
                                }
                            }

                            //タイプ攻撃力強化・弱化
                            attributeDamageUp += m_charaManager.GetSkillAndEquipAttributeDamageUpCorrection(attackPartySide, attackCharaId,
                            paramDamageData.targetSide, paramDamageData.damageTargetList[paramIndex], targetUnit.attribute);

                            //種族補正
                            for (int i = 0; i < 8; ++i)
                            {
                                // Eight species damage-up conditions starting at SpeciesDamageUp1.
                                // Each stores a species id in localId and applies if any of the
                                // target's five species matches it.
                                if (attackParamData.CheckCondition(Game.Utility.conditionType.SpeciesDamageUp1 + i))
                                {
                                    int species = attackParamData.GetConditionParam(Game.Utility.conditionType.SpeciesDamageUp1 + i).localId;
                                    if (species == targetUnit.species1 || species == targetUnit.species2 || species == targetUnit.species3 || species == targetUnit.species4 || species == targetUnit.species5)
                                    {
                                        attributeDamageUp += attackParamData.GetConditionParam(Game.Utility.conditionType.SpeciesDamageUp1 + i).rate;
                                    }
                                }
                            }

                            //種族強化・弱化
                            attributeDamageUp += m_charaManager.GetSkillAndEquipSpeciesDamageUpCorrection(attackPartySide, attackCharaId,
                            paramDamageData.targetSide, paramDamageData.damageTargetList[paramIndex], targetUnit.species1, targetUnit.species2, targetUnit.species3, targetUnit.species4, targetUnit.species5);

                            //状態異常検査
                            if (attackParamData.CheckCondition(Game.Utility.conditionType.ConditionDamageUp))
                            {
                                // The stored localId is a condition number; the bonus applies when
                                // the target currently has that condition.
                                int condition = attackParamData.GetConditionParam(Game.Utility.conditionType.ConditionDamageUp).localId;
                                if (targetParamData.CheckCondition((Game.Utility.conditionType)condition))
                                {
                                    attributeDamageUp += attackParamData.GetConditionParam(Game.Utility.conditionType.ConditionDamageUp).rate;
                                }
                            }
                            attributeDamageUp += m_charaManager.GetSkillAndEquipConditionDamageUpCorrection(attackPartySide, attackCharaId,
                            paramDamageData.targetSide, paramDamageData.damageTargetList[paramIndex]);

                            //属性・タイプ有利・不利攻撃の計算
                            int weaknessEffect = 0;
                            float weaknessDamageRate = 1.0f;
                            // Weakness tables are read only for enemies outside arena mode. The
                            // first entry whose sp equals the attacker's species4 sets the rate in
                            // ten-thousandths and the effect id; for example, rate 15000 gives
                            // 1.5.
                            if (paramDamageData.targetSide == Common.GlobalWork.PartySideType.Enemy && Game.Utility.s_gamePlayMode != Game.Utility.PlayMode.Arena)
                            {
                                INetReqQuests_decideQuest.SEnemyUnit targetEnemyUnit = targetParamData.GetResponceEnemyUnit();
                                if (targetEnemyUnit.weakness != null && targetEnemyUnit.weakness.Count > 0)
                                {
                                    for (int i = 0; i < targetEnemyUnit.weakness.Count; i++)
                                    {
                                        if (targetEnemyUnit.weakness[i].sp == attackUnit.species4)
                                        {
                                            weaknessDamageRate = targetEnemyUnit.weakness[i].rate / 10000.0f;
                                            weaknessEffect = targetEnemyUnit.weakness[i].eff;
                                            break;
                                        }
                                    }
                                }
                            }

                            //異常補正
                            float paralysisCorrection = 1.0f;
                            // Ailments on the target raise damage: S_Paralysis adds 0.1 and
                            // S_Runaway adds 0.2, so the factor can reach 1.3.
                            if (targetParamData.CheckCondition(Game.Utility.conditionType.S_Paralysis))
                            {
                                paralysisCorrection += 0.1f;
                            }
                            if (targetParamData.CheckCondition(Game.Utility.conditionType.S_Runaway))
                            {
                                paralysisCorrection += 0.2f;
                            }

                            //最小値を0にリミット
                            if (criticalRate < 0.0f)
                            {
                                criticalRate = 0.0f;
                            }
                            if (damageValWk < 0.0f)
                            {
                                damageValWk = 0.0f;
                            }
                            if (attributeDamageUp < 0.0f)
                            {
                                attributeDamageUp = 0.0f;
                            }
                            if (weaknessDamageRate < 0.0f)
                            {
                                weaknessDamageRate = 0.0f;
                            }
                            if (paralysisCorrection < 0.0f)
                            {
                                paralysisCorrection = 0.0f;
                            }

                            //最終ダメージ
                            damageVal = damageVal * criticalRate * damageValWk * attributeDamageUp * weaknessDamageRate * paralysisCorrection;

                            //与ダメージ計算
                            //デバフ計算
                            if (targetParamData.CheckCondition(Game.Utility.conditionType.AllDamageDown))
                            {
                                // Reductions apply one after another, each taking its share of
                                // what is left. For example, 0.2 and then 0.1 turn 2025 into 1620
                                // and then 1458.
                                damageVal -= damageVal * targetParamData.GetConditionParam(Game.Utility.conditionType.AllDamageDown).rate;
                            }

                            //対象側補正
                            System.Collections.Generic.List<float> allDamageDownTargetCorrection = m_charaManager.GetSkillAndEquipAllDamageDownTargetCorrection(paramDamageData.targetSide, paramDamageData.damageTargetList[paramIndex], attackPartySide, attackCharaId);
                            for (int i = 0; i < allDamageDownTargetCorrection.Count; ++i)
                            {
                                damageVal -= damageVal * allDamageDownTargetCorrection[i];
                            }

                            //属性攻撃
                            if (paramDamageData.attackAttr != Common.GlobalWork.CharaAttr.None)
                            {
                                // The reduction condition is found by offsetting
                                // AttributeReductionRed by the attack attribute's numeric value,
                                // the same offset the AttributeDamageCut category applies with
                                // local_id when it grants the condition.
                                Game.Utility.conditionType attrDamageDown = (Game.Utility.conditionType)((byte)Game.Utility.conditionType.AttributeReductionRed + (int)paramDamageData.attackAttr);
                                if (targetParamData.CheckCondition(attrDamageDown))
                                {
                                    damageVal -= damageVal * targetParamData.GetConditionParam(attrDamageDown).rate;
                                }

                                //対象側補正等
                                System.Collections.Generic.List<float> attributeDamageDownTargetCorrection = m_charaManager.GetSkillAndEquipAttributeDamageDownTargetCorrection(paramDamageData.targetSide, paramDamageData.damageTargetList[paramIndex], attackPartySide, attackCharaId, paramDamageData.attackAttr);
                                for (int i = 0; i < attributeDamageDownTargetCorrection.Count; ++i)
                                {
                                    damageVal -= damageVal * attributeDamageDownTargetCorrection[i];
                                }
                            }

                            //対象数に応じたダメージ補正
                            if (!targetSideIsMine || Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Arena)
                            {
                                // Spreading an attack over several targets reduces damage to each:
                                // 2 targets give 0.9, 3 give 0.8, 4 give 0.7, and 5 or more give
                                // 0.6. Outside arena mode, damage to the Mine side is not reduced.
                                switch (paramDamageData.damageTargetList.Count)
                                {
                                    case 1: break;
                                    case 2: damageVal *= 0.9f; break;
                                    case 3: damageVal *= 0.8f; break;
                                    case 4: damageVal *= 0.7f; break;
                                    case 5: damageVal *= 0.6f; break;
                                    default: damageVal *= 0.6f; break;
                                }
                            }

                            //リミット値
                            if (damageVal < 1)
                            {
                                // Clamped to the range 1 to 1000000000 before the split into hits;
                                // each hit is then clamped to at least 1 again.
                                damageVal = 1;
                            }
                            if (damageVal > 1000000000)
                            {
                                damageVal = 1000000000;
                            }

                            //無敵チェック
                            if (targetParamData.GetDefUnitDefault() == 99999)
                            {
                                // A default defence of 99999 forces damage to 1 after every other
                                // step.
                                damageVal = 1;
                            }

                            // Drop amounts follow the same rule as the drop bases above.
                            // criticalRate and damageValWk are reused here as the drop multiplier
                            // and its random spread.
                            if (attackMine && !targetSideIsMine || Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Arena)
                            {
                                if (Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Arena)
                                {
                                    // Arena mode starts the skill-crystal multiplier at 1.5 rather
                                    // than 1; the heart-crystal multiplier starts at 1 in both
                                    // modes.
                                    criticalRate = 1.5f;
                                }
                                else
                                {
                                    criticalRate = 1.0f;
                                }
                                criticalRate += m_charaManager.GetSkillAndEquipSkillCrystalDropCorrection(attackPartySide, attackCharaId,
                              paramDamageData.targetSide, paramDamageData.damageTargetList[paramIndex]);
                                if (attackParamData.CheckCondition(Game.Utility.conditionType.SkillCrystalRateUp))
                                {
                                    criticalRate += attackParamData.GetConditionParam(Game.Utility.conditionType.SkillCrystalRateUp).rate;
                                }
                                damageValWk = UnityEngine.Random.Range(0.7f, 1.3f);
                                // Each drop total varies by ±30% and is truncated. For example,
                                // base 10 with multiplier 1.2 and roll 1.1 gives (int)13.2 = 13.
                                dropSkillOfAllHits = (int)((float)(dropCrystalSkill) * criticalRate * damageValWk);

                                criticalRate = 1.0f;
                                criticalRate += m_charaManager.GetSkillAndEquipHeartCrystalDropCorrection(attackPartySide, attackCharaId,
                              paramDamageData.targetSide, paramDamageData.damageTargetList[paramIndex]);
                                if (attackParamData.CheckCondition(Game.Utility.conditionType.HeartCrystalRateUp))
                                {
                                    criticalRate += attackParamData.GetConditionParam(Game.Utility.conditionType.HeartCrystalRateUp).rate;
                                }
                                damageValWk = UnityEngine.Random.Range(0.7f, 1.3f);
                                dropHeartOfAllHits = (int)((float)(dropCrystalHeart) * criticalRate * damageValWk);

                                // Drops are scaled by target count with the same factors as
                                // damage, truncating again; 13 with 3 targets gives (int)10.4 =
                                // 10.
                                switch (paramDamageData.damageTargetList.Count)
                                {
                                    case 1: break;
                                    case 2:
                                      dropSkillOfAllHits = (int)((float)dropSkillOfAllHits * 0.9f);
                                      dropHeartOfAllHits = (int)((float)dropHeartOfAllHits * 0.9f);
                                      break;
                                    case 3:
                                      dropSkillOfAllHits = (int)((float)dropSkillOfAllHits * 0.8f);
                                      dropHeartOfAllHits = (int)((float)dropHeartOfAllHits * 0.8f);
                                      break;
                                    case 4:
                                      dropSkillOfAllHits = (int)((float)dropSkillOfAllHits * 0.7f);
                                      dropHeartOfAllHits = (int)((float)dropHeartOfAllHits * 0.7f);
                                      break;
                                    case 5:
                                      dropSkillOfAllHits = (int)((float)dropSkillOfAllHits * 0.6f);
                                      dropHeartOfAllHits = (int)((float)dropHeartOfAllHits * 0.6f);
                                      break;
                                    default:
                                      dropSkillOfAllHits = (int)((float)dropSkillOfAllHits * 0.6f);
                                      dropHeartOfAllHits = (int)((float)dropHeartOfAllHits * 0.6f);
                                      break;
                                }
                            }

                            //状態異常チェック
                            bool poisonHit = false;
                            // Four ordinary and four strong ailment rolls follow, and each is
                            // skipped if the target already has that ailment. The hit rate comes
                            // from skill and equipment by index and is halved while the target
                            // guards; a successful roll then faces an avoid roll.
                            if (!targetParamData.CheckCondition(Game.Utility.conditionType.Poison) && !targetParamData.CheckCondition(Game.Utility.conditionType.S_Poison))
                            {
                                float hitRate = m_charaManager.GetSkillAndEquipAbnormalConditionHitRate(attackPartySide, attackCharaId, paramDamageData.targetSide, paramDamageData.damageTargetList[paramIndex], 0);
                                hitRate = targetParamData.guardNow ? hitRate * 0.5f : hitRate;
                                if (UnityEngine.Random.Range(0.0f, 0.9999f) < hitRate)
                                {
                                    // Enemy units outside arena bring their own avoid value, while
                                    // player-side targets and arena units start at 0. The total
                                    // adds the condition rates and the corrections for this
                                    // ailment and for general index 4. For example, avoid 0.3 with
                                    // a roll of 0.5 lets the ailment land.
                                    float avoidRate = (targetSideIsMine || Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Arena) ? 0.0f : (float)targetParamData.GetResponceEnemyUnit().poison_avoid;

                                    avoidRate += targetParamData.GetConditionParam(Game.Utility.conditionType.AvoidPoison).rate;
                                    avoidRate += targetParamData.GetConditionParam(Game.Utility.conditionType.AvoidAbnormalCondition).rate;
                                    avoidRate += m_charaManager.GetSkillAndEquipAvoidAbnormalCorrection(paramDamageData.targetSide, paramDamageData.damageTargetList[paramIndex], 0);
                                    avoidRate += m_charaManager.GetSkillAndEquipAvoidAbnormalCorrection(paramDamageData.targetSide, paramDamageData.damageTargetList[paramIndex], 4);
                                    //毒判定
                                    if (UnityEngine.Random.Range(0.0f, 0.9999f) >= avoidRate)
                                    {
                                        poisonHit = true;
                                    }
                                }
                            }

                            bool paralysisHit = false;
                            if (!targetParamData.CheckCondition(Game.Utility.conditionType.Paralysis) && !targetParamData.CheckCondition(Game.Utility.conditionType.S_Paralysis))
                            {
                                float hitRate = m_charaManager.GetSkillAndEquipAbnormalConditionHitRate(attackPartySide, attackCharaId, paramDamageData.targetSide, paramDamageData.damageTargetList[paramIndex], 1);
                                hitRate = targetParamData.guardNow ? hitRate * 0.5f : hitRate;
                                //麻痺判定
                                if (UnityEngine.Random.Range(0.0f, 0.9999f) < hitRate)
                                {
                                    float avoidRate = (targetSideIsMine || Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Arena) ? 0.0f : (float)targetParamData.GetResponceEnemyUnit().paralysis_avoid;

                                    avoidRate += targetParamData.GetConditionParam(Game.Utility.conditionType.AvoidParalysis).rate;
                                    avoidRate += targetParamData.GetConditionParam(Game.Utility.conditionType.AvoidAbnormalCondition).rate;
                                    avoidRate += m_charaManager.GetSkillAndEquipAvoidAbnormalCorrection(paramDamageData.targetSide, paramDamageData.damageTargetList[paramIndex], 1);
                                    avoidRate += m_charaManager.GetSkillAndEquipAvoidAbnormalCorrection(paramDamageData.targetSide, paramDamageData.damageTargetList[paramIndex], 4);
                                    if (UnityEngine.Random.Range(0.0f, 0.9999f) >= avoidRate)
                                    {
                                        paralysisHit = true;
                                    }
                                }
                            }

                            bool runawayHit = false;
                            if (!targetParamData.CheckCondition(Game.Utility.conditionType.Runaway) && !targetParamData.CheckCondition(Game.Utility.conditionType.S_Runaway))
                            {
                                float hitRate = m_charaManager.GetSkillAndEquipAbnormalConditionHitRate(attackPartySide, attackCharaId, paramDamageData.targetSide, paramDamageData.damageTargetList[paramIndex], 2);
                                hitRate = targetParamData.guardNow ? hitRate * 0.5f : hitRate;
                                if (UnityEngine.Random.Range(0.0f, 0.9999f) < hitRate)
                                {
                                    float avoidRate = (targetSideIsMine || Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Arena) ? 0.0f : (float)targetParamData.GetResponceEnemyUnit().runaway_avoid;

                                    avoidRate += targetParamData.GetConditionParam(Game.Utility.conditionType.AvoidRunaway).rate;
                                    avoidRate += targetParamData.GetConditionParam(Game.Utility.conditionType.AvoidAbnormalCondition).rate;
                                    avoidRate += m_charaManager.GetSkillAndEquipAvoidAbnormalCorrection(paramDamageData.targetSide, paramDamageData.damageTargetList[paramIndex], 2);
                                    avoidRate += m_charaManager.GetSkillAndEquipAvoidAbnormalCorrection(paramDamageData.targetSide, paramDamageData.damageTargetList[paramIndex], 4);
                                    //暴走判定
                                    if (UnityEngine.Random.Range(0.0f, 0.9999f) >= avoidRate)
                                    {
                                        runawayHit = true;
                                    }
                                }
                            }

                            bool darknessHit = false;
                            if (!targetParamData.CheckCondition(Game.Utility.conditionType.Darkness) && !targetParamData.CheckCondition(Game.Utility.conditionType.S_Darkness))
                            {
                                float hitRate = m_charaManager.GetSkillAndEquipAbnormalConditionHitRate(attackPartySide, attackCharaId, paramDamageData.targetSide, paramDamageData.damageTargetList[paramIndex], 3);
                                hitRate = targetParamData.guardNow ? hitRate * 0.5f : hitRate;
                                if (UnityEngine.Random.Range(0.0f, 0.9999f) < hitRate)
                                {
                                    float avoidRate = (targetSideIsMine || Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Arena) ? 0.0f : (float)targetParamData.GetResponceEnemyUnit().darkness_avoid;

                                    avoidRate += targetParamData.GetConditionParam(Game.Utility.conditionType.AvoidDarkness).rate;
                                    avoidRate += targetParamData.GetConditionParam(Game.Utility.conditionType.AvoidAbnormalCondition).rate;
                                    avoidRate += m_charaManager.GetSkillAndEquipAvoidAbnormalCorrection(paramDamageData.targetSide, paramDamageData.damageTargetList[paramIndex], 3);
                                    avoidRate += m_charaManager.GetSkillAndEquipAvoidAbnormalCorrection(paramDamageData.targetSide, paramDamageData.damageTargetList[paramIndex], 4);
                                    //暗闇判定
                                    if (UnityEngine.Random.Range(0.0f, 0.9999f) >= avoidRate)
                                    {
                                        darknessHit = true;
                                    }
                                }
                            }

                            bool spPoisonHit = false;
                            // The strong ailments use hit indexes 4 to 7, and avoid indexes 5 to 8
                            // plus the general index 9. A landed strong ailment clears the
                            // matching ordinary flag, so at most one of each pair is carried.
                            if (!targetParamData.CheckCondition(Game.Utility.conditionType.S_Poison))
                            {
                                float hitRate = m_charaManager.GetSkillAndEquipAbnormalConditionHitRate(attackPartySide, attackCharaId, paramDamageData.targetSide, paramDamageData.damageTargetList[paramIndex], 4);
                                hitRate = targetParamData.guardNow ? hitRate * 0.5f : hitRate;
                                if (UnityEngine.Random.Range(0.0f, 0.9999f) < hitRate)
                                {
                                    float avoidRate = (targetSideIsMine || Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Arena) ? 0.0f : (float)targetParamData.GetResponceEnemyUnit().s_poison_avoid;

                                    avoidRate += targetParamData.GetConditionParam(Game.Utility.conditionType.Avoid_S_Poison).rate;
                                    avoidRate += targetParamData.GetConditionParam(Game.Utility.conditionType.Avoid_S_AbnormalCondition).rate;
                                    avoidRate += m_charaManager.GetSkillAndEquipAvoidAbnormalCorrection(paramDamageData.targetSide, paramDamageData.damageTargetList[paramIndex], 5);
                                    avoidRate += m_charaManager.GetSkillAndEquipAvoidAbnormalCorrection(paramDamageData.targetSide, paramDamageData.damageTargetList[paramIndex], 9);
                                    //毒判定
                                    if (UnityEngine.Random.Range(0.0f, 0.9999f) >= avoidRate)
                                    {
                                        spPoisonHit = true;
                                        poisonHit = false;
                                    }
                                }
                            }

                            bool spParalysisHit = false;
                            if (!targetParamData.CheckCondition(Game.Utility.conditionType.S_Paralysis))
                            {
                                float hitRate = m_charaManager.GetSkillAndEquipAbnormalConditionHitRate(attackPartySide, attackCharaId, paramDamageData.targetSide, paramDamageData.damageTargetList[paramIndex], 5);
                                hitRate = targetParamData.guardNow ? hitRate * 0.5f : hitRate;
                                if (UnityEngine.Random.Range(0.0f, 0.9999f) < hitRate)
                                {
                                    float avoidRate = (targetSideIsMine || Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Arena) ? 0.0f : (float)targetParamData.GetResponceEnemyUnit().s_paralysis_avoid;

                                    avoidRate += targetParamData.GetConditionParam(Game.Utility.conditionType.Avoid_S_Paralysis).rate;
                                    avoidRate += targetParamData.GetConditionParam(Game.Utility.conditionType.Avoid_S_AbnormalCondition).rate;
                                    avoidRate += m_charaManager.GetSkillAndEquipAvoidAbnormalCorrection(paramDamageData.targetSide, paramDamageData.damageTargetList[paramIndex], 6);
                                    avoidRate += m_charaManager.GetSkillAndEquipAvoidAbnormalCorrection(paramDamageData.targetSide, paramDamageData.damageTargetList[paramIndex], 9);
                                    //麻痺判定
                                    if (UnityEngine.Random.Range(0.0f, 0.9999f) >= avoidRate)
                                    {
                                        spParalysisHit = true;
                                        paralysisHit = false;
                                    }
                                }
                            }

                            bool spRunawayHit = false;
                            if (!targetParamData.CheckCondition(Game.Utility.conditionType.S_Runaway))
                            {
                                float hitRate = m_charaManager.GetSkillAndEquipAbnormalConditionHitRate(attackPartySide, attackCharaId, paramDamageData.targetSide, paramDamageData.damageTargetList[paramIndex], 6);
                                hitRate = targetParamData.guardNow ? hitRate * 0.5f : hitRate;
                                if (UnityEngine.Random.Range(0.0f, 0.9999f) < hitRate)
                                {
                                    float avoidRate = (targetSideIsMine || Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Arena) ? 0.0f : (float)targetParamData.GetResponceEnemyUnit().s_runaway_avoid;

                                    avoidRate += targetParamData.GetConditionParam(Game.Utility.conditionType.Avoid_S_Runaway).rate;
                                    avoidRate += targetParamData.GetConditionParam(Game.Utility.conditionType.Avoid_S_AbnormalCondition).rate;
                                    avoidRate += m_charaManager.GetSkillAndEquipAvoidAbnormalCorrection(paramDamageData.targetSide, paramDamageData.damageTargetList[paramIndex], 7);
                                    avoidRate += m_charaManager.GetSkillAndEquipAvoidAbnormalCorrection(paramDamageData.targetSide, paramDamageData.damageTargetList[paramIndex], 9);
                                    //暴走判定
                                    if (UnityEngine.Random.Range(0.0f, 0.9999f) >= avoidRate)
                                    {
                                        spRunawayHit = true;
                                        runawayHit = false;
                                    }
                                }
                            }

                            bool spDarknessHit = false;
                            if (!targetParamData.CheckCondition(Game.Utility.conditionType.S_Darkness))
                            {
                                float hitRate = m_charaManager.GetSkillAndEquipAbnormalConditionHitRate(attackPartySide, attackCharaId, paramDamageData.targetSide, paramDamageData.damageTargetList[paramIndex], 7);
                                hitRate = targetParamData.guardNow ? hitRate * 0.5f : hitRate;
                                if (UnityEngine.Random.Range(0.0f, 0.9999f) < hitRate)
                                {
                                    float avoidRate = (targetSideIsMine || Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Arena) ? 0.0f : (float)targetParamData.GetResponceEnemyUnit().s_darkness_avoid;

                                    avoidRate += targetParamData.GetConditionParam(Game.Utility.conditionType.Avoid_S_Darkness).rate;
                                    avoidRate += targetParamData.GetConditionParam(Game.Utility.conditionType.Avoid_S_AbnormalCondition).rate;
                                    avoidRate += m_charaManager.GetSkillAndEquipAvoidAbnormalCorrection(paramDamageData.targetSide, paramDamageData.damageTargetList[paramIndex], 8);
                                    avoidRate += m_charaManager.GetSkillAndEquipAvoidAbnormalCorrection(paramDamageData.targetSide, paramDamageData.damageTargetList[paramIndex], 9);
                                    //暗闇判定
                                    if (UnityEngine.Random.Range(0.0f, 0.9999f) >= avoidRate)
                                    {
                                        spDarknessHit = true;
                                        darknessHit = false;
                                    }
                                }
                            }

                            // Sum of the damage from hits that land; misses add nothing.
                            float attackDamageTotal = 0.0f;

                            // One entry per row of the hit table, each carrying damage times its
                            // rate and its timing. For example, rates 0.5 and 0.5 on damage 1458
                            // give two hits of 729.
                            for (int i = 0; i < atkDmgRate.Count; i++)
                            {
                                GameCharaStatus.ParamDamageOneData damageOneData = new GameCharaStatus.ParamDamageOneData();
                                damageOneData.damageValF = damageVal * (float)atkDmgRate[i].rate;
                                if (damageOneData.damageValF < 1.0f)
                                {
                                    damageOneData.damageValF = 1.0f;
                                }
                                damageOneData.hitTimer = (float)atkDmgRate[i].timing;
                                damageOneData.weaknessEffect = weaknessEffect;

                                // Ailment flags ride on the first hit only, so each is applied
                                // once per target.
                                if (i == 0)
                                {
                                    damageOneData.poison = poisonHit;
                                    damageOneData.paralysis = paralysisHit;
                                    damageOneData.runaway = runawayHit;
                                    damageOneData.darkness = darknessHit;
                                    damageOneData.s_poison = spPoisonHit;
                                    damageOneData.s_paralysis = spParalysisHit;
                                    damageOneData.s_runaway = spRunawayHit;
                                    damageOneData.s_darkness = spDarknessHit;
                                }

                                // An attacker under Darkness misses each hit with a 50% chance,
                                // and under S_Darkness with 80%. A missed hit never advances the
                                // combo and leaves the shared flag for a later target.
                                if (attackParamData.CheckCondition(Game.Utility.conditionType.Darkness) && UnityEngine.Random.Range(0, 100) < 50)
                                {
                                    //状態異常:暗闇で攻撃側の攻撃が当たらない場合
                                    damageOneData.miss = true;
                                    damageOneData.comboCntUp = false;
                                }
                                else if (attackParamData.CheckCondition(Game.Utility.conditionType.S_Darkness) && UnityEngine.Random.Range(0, 100) < 80)
                                {
                                    //状態異常:暗闇で攻撃側の攻撃が当たらない場合
                                    damageOneData.miss = true;
                                    damageOneData.comboCntUp = false;
                                }
                                else
                                {
                                    attackDamageTotal += damageOneData.damageValF;

                                    damageOneData.miss = false;
                                    // comboCntUp is true only the first time this hit index lands
                                    // on any target of the effect; the shared flag is then
                                    // cleared.
                                    damageOneData.comboCntUp = miss[i];
                                    miss[i] = false;
                                }

                                // The crit result is per target, so every hit on a target shares
                                // it.
                                damageOneData.critical = critical;

                                //ダメージ情報に設定
                                paramDamageData.damageList[(int)paramDamageData.damageTargetList[paramIndex]].Add(damageOneData);
                                if (attackMine && !targetSideIsMine || Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Arena)
                                {
                                    // Drops are split across hits by carrying fractional parts
                                    // forward, and the last hit takes the remainder so the total
                                    // is exact. For example, 10 over 3 hits gives 3.33 → 3, then
                                    // 3.67 → 3, then 10 - 6 = 4.
                                    dropSkillFraction += (float)(dropSkillOfAllHits) / atkDmgRate.Count;
                                    dropHeartFraction += (float)(dropHeartOfAllHits) / atkDmgRate.Count;

                                    if (i == atkDmgRate.Count - 1)
                                    {
                                        damageOneData.dropSkillNum = dropSkillOfAllHits - dropSkillOfAHit;
                                        damageOneData.dropHeartNum = dropHeartOfAllHits - dropHeartOfAHit;
                                    }
                                    else
                                    {
                                        damageOneData.dropSkillNum = (int)dropSkillFraction;
                                        damageOneData.dropHeartNum = (int)dropHeartFraction;

                                        dropSkillOfAHit += damageOneData.dropSkillNum;
                                        dropHeartOfAHit += damageOneData.dropHeartNum;
                                    }
                                    dropSkillFraction = dropSkillFraction - (int)dropSkillFraction;
                                    dropHeartFraction = dropHeartFraction - (int)dropHeartFraction;
                                }
                            }

                            // The target's virtual HP is lowered by the landed total, truncated to
                            // an int.
                            targetParamData.AddVirtualHp((int)-(attackDamageTotal));

                            //瀕死時ダメージ耐性スキル
                            float deadDamageEndureRate = m_charaManager.GetSkillAndEquipDeadDamageEndureRate(paramDamageData.targetSide, paramDamageData.damageTargetList[paramIndex], attackPartySide, attackCharaId);
                            // When the roll falls below the rate, this adds DeadDamageEndure with
                            // rate 0 and duration -1.
                            if (deadDamageEndureRate > 0.0f && UnityEngine.Random.Range(0.0f, 0.9999f) < deadDamageEndureRate)
                            {
                                targetParamData.AddCondition(Game.Utility.conditionType.DeadDamageEndure, 0.0f, -1, -1, true);
                            }

                            // The sound value's top bit enables a cue, bit 30 marks it for every
                            // hit, and the low 28 bits hold the cue id. Without the top bit both
                            // fields keep their defaults.
                            if ((atkTimingSe >> 31 & 0x1) == 0x1)
                            {
                                paramDamageData.seCallCueID = (Adx2CueID.CueID)((int)atkTimingSe & 0xfffffff);
                                paramDamageData.seCallAllHit = (atkTimingSe >> 30 & 0x1) == 0x1;
                            }

                            //AIのダメージ履歴情報
                            GameCharaAIBase targetCharaAI = targetParamData.GetCharaBaseObj().GetAiData();
                            // Records the attacker in the target's AI damage history when the
                            // target has AI data.
                            if (targetCharaAI != null)
                            {
                                targetCharaAI.AddAIDamageHistory(attackUnit);
                            }
                        }
                    }
                    break;
                case Game.Utility.EffectCategoryType.AttributeAdd:
                    {
                        for (int i = 0; i < paramDamageData.damageTargetList.Count; i++)
                        {
                            targetParamData = m_charaManager.GetCharaParam(paramDamageData.targetSide, paramDamageData.damageTargetList[i]);
                            // The condition is AttributeAddRed offset by local_id, which the
                            // damage step later checks per colour; local_id is also stored on the
                            // condition.
                            targetParamData.AddCondition((Game.Utility.conditionType.AttributeAddRed + effect.local_id), effect.param / 10000.0f, effect.turn_cnt, effect.local_id, true);
                        }
                    }
                    break;
                case Game.Utility.EffectCategoryType.Recovery:
                    {
                        Game.Utility.conditionType statusAbnormal = Game.Utility.conditionType.None;
                        Game.Utility.conditionType statusAbnormalCure = Game.Utility.conditionType.None;

                        switch (effect.local_id)
                        {
                            // local_id 0 skips the effect without recording it, and so does any id
                            // not listed below.
                            case 0: continue;
                            case 1:
                                {
                                    //回復魔法
                                    float healBonus;
                                    if (!combination)
                                    {
                                        // Healing takes the same spAttackNum bonus as skill
                                        // damage, except for combinations.
                                        healBonus = 1.0f + Game.Utility.GetSkillNumBonusRate(attackParamData.attackData.spAttackNum);
                                    }
                                    else
                                    {
                                        healBonus = 1.0f;
                                    }

                                    for (int i = 0; i < paramDamageData.damageTargetList.Count; i++)
                                    {
                                        targetParamData = m_charaManager.GetCharaParam(paramDamageData.targetSide, paramDamageData.damageTargetList[i]);
                                        targetUnit = targetParamData.GetResponceUnit();
                                        // Heal values are negative damage: recovery × param /
                                        // 10000 × bonus. For example, recovery 2000 with param
                                        // 5000 gives -1000, split by the hit table, with each hit
                                        // healing at least 1 point.
                                        float damageVal = -(targetParamData.GetRec() * ((float)effect.param / 10000.0f));
                                        damageVal *= healBonus;

                                        for (int j = 0; j < atkDmgRate.Count; j++)
                                        {
                                            GameCharaStatus.ParamDamageOneData damageOneData = new GameCharaStatus.ParamDamageOneData();
                                            damageOneData.damageValF = damageVal * (float)atkDmgRate[j].rate;
                                            if (damageOneData.damageValF > -1.0f)
                                            {
                                                damageOneData.damageValF = -1.0f;
                                            }
                                            damageOneData.hitTimer = (float)atkDmgRate[j].timing;

                                            paramDamageData.damageList[(int)paramDamageData.damageTargetList[i]].Add(damageOneData);
                                        }
                                    }
                                }
                                break;
                            case 2:
                                {
                                    //死者蘇生
                                    for (int i = 0; i < paramDamageData.damageTargetList.Count; i++)
                                    {
                                        targetParamData = m_charaManager.GetCharaParam(paramDamageData.targetSide, paramDamageData.damageTargetList[i]);
                                        // RevivalStart runs only when Revival reports success.
                                        if (targetParamData.Revival((float)effect.param / 10000.0f))
                                        {
                                            targetParamData.GetCharaBaseObj().RevivalStart(0.0f, false);
                                        }
                                    }
                                }
                                break;
                            case 3: statusAbnormalCure = Game.Utility.conditionType.Poison; break;
                            case 4: statusAbnormalCure = Game.Utility.conditionType.Paralysis; break;
                            case 5: statusAbnormalCure = Game.Utility.conditionType.Runaway; break;
                            case 6:
                                // Besides the cure in the shared loop below, a Darkness cure
                                // clears the misses already planned in the target's own attack
                                // data, so its queued hits land.
                                statusAbnormalCure = Game.Utility.conditionType.Darkness;
                                for (int i = 0; i < paramDamageData.damageTargetList.Count; i++)
                                {
                                    targetParamData = m_charaManager.GetCharaParam(paramDamageData.targetSide, paramDamageData.damageTargetList[i]);
                                    if (targetParamData.CheckCondition(Game.Utility.conditionType.Darkness))
                                    {
                                        CancellationMiss(targetParamData.attackData.damageDataList);
                                    }
                                }
                                break;
                            case 7:
                                {
                                    // Cures every ordinary ailment. A paralysed target first has
                                    // its action state and AI reset, and a darkened target has its
                                    // planned misses cleared.
                                    for (int i = 0; i < paramDamageData.damageTargetList.Count; i++)
                                    {
                                        targetParamData = m_charaManager.GetCharaParam(paramDamageData.targetSide, paramDamageData.damageTargetList[i]);
                                        if (targetParamData.CheckCondition(Game.Utility.conditionType.Paralysis))
                                        {
                                            targetParamData.ActReset();
                                            targetParamData.ActResetParalysisAI();
                                        }
                                        if (targetParamData.CheckCondition(Game.Utility.conditionType.Darkness))
                                        {
                                            CancellationMiss(targetParamData.attackData.damageDataList);
                                        }
                                        targetParamData.SubConditionAbnormal();
                                    }
                                }
                                break;
                            // Cases 8 and 9 grant a condition rather than cure one.
                            case 8: statusAbnormal = Game.Utility.conditionType.HpAutoRecovery; break;
                            case 9: statusAbnormal = Game.Utility.conditionType.HpAbsorption; break;
                            case 10: statusAbnormalCure = Game.Utility.conditionType.S_Poison; break;
                            case 11: statusAbnormalCure = Game.Utility.conditionType.S_Paralysis; break;
                            case 12: statusAbnormalCure = Game.Utility.conditionType.S_Runaway; break;
                            case 13:
                                statusAbnormalCure = Game.Utility.conditionType.S_Darkness;
                                for (int i = 0; i < paramDamageData.damageTargetList.Count; i++)
                                {
                                    targetParamData = m_charaManager.GetCharaParam(paramDamageData.targetSide, paramDamageData.damageTargetList[i]);
                                    if (targetParamData.CheckCondition(Game.Utility.conditionType.S_Darkness))
                                    {
                                        CancellationMiss(targetParamData.attackData.damageDataList);
                                    }
                                }
                                break;
                            case 14:
                                {
                                    // Strong-ailment counterpart of case 7.
                                    for (int i = 0; i < paramDamageData.damageTargetList.Count; i++)
                                    {
                                        targetParamData = m_charaManager.GetCharaParam(paramDamageData.targetSide, paramDamageData.damageTargetList[i]);
                                        if (targetParamData.CheckCondition(Game.Utility.conditionType.S_Paralysis))
                                        {
                                            targetParamData.ActReset();
                                            targetParamData.ActResetParalysisAI();
                                        }
                                        if (targetParamData.CheckCondition(Game.Utility.conditionType.S_Darkness))
                                        {
                                            CancellationMiss(targetParamData.attackData.damageDataList);
                                        }
                                        targetParamData.SubCondition_S_Abnormal();
                                    }
                                }
                                break;
                            case 15: statusAbnormalCure = Game.Utility.conditionType.Burns; break;
                            case 16: statusAbnormalCure = Game.Utility.conditionType.Frostbite; break;
                            case 17: statusAbnormalCure = Game.Utility.conditionType.Lacerations; break;
                            case 18: statusAbnormalCure = Game.Utility.conditionType.ElectricShock; break;
                            case 19: statusAbnormalCure = Game.Utility.conditionType.Corrosion; break;
                            case 20:
                                {
                                    for (int i = 0; i < paramDamageData.damageTargetList.Count; i++)
                                    {
                                        targetParamData = m_charaManager.GetCharaParam(paramDamageData.targetSide, paramDamageData.damageTargetList[i]);
                                        // Clears the strong-change conditions granted by the
                                        // S_ChangeAdd category.
                                        targetParamData.SubCondition_S_Change();
                                    }
                                }
                                break;
                            default: continue;
                        }

                        // Shared tail for single cures and grants. A target being cured of
                        // paralysis, ordinary or strong, while it has that paralysis gets its
                        // action and AI reset; then the condition is added or removed.
                        for (int i = 0; i < paramDamageData.damageTargetList.Count; i++)
                        {
                            targetParamData = m_charaManager.GetCharaParam(paramDamageData.targetSide, paramDamageData.damageTargetList[i]);
                            if ((statusAbnormalCure == Game.Utility.conditionType.Paralysis && targetParamData.CheckCondition(Game.Utility.conditionType.Paralysis))
                               || (statusAbnormalCure == Game.Utility.conditionType.S_Paralysis && targetParamData.CheckCondition(Game.Utility.conditionType.S_Paralysis)))
                            {
                                targetParamData.ActReset();
                                targetParamData.ActResetParalysisAI();
                            }
                            if (statusAbnormal != Game.Utility.conditionType.None)
                            {
                                targetParamData.AddCondition(statusAbnormal, effect.param / 10000.0f, effect.turn_cnt, -1, true);
                            }
                            if (statusAbnormalCure != Game.Utility.conditionType.None)
                            {
                                targetParamData.SubCondition(statusAbnormalCure, true);
                            }
                        }
                    }
                    break;
                case Game.Utility.EffectCategoryType.Gauge:
                    {
                        //ゲージ変更
                        switch (effect.local_id)
                        {
                            case 0:
                            default:
                                {
                                    //Spゲージ増加
                                    for (int i = 0; i < paramDamageData.damageTargetList.Count; i++)
                                    {
                                        targetParamData = m_charaManager.GetCharaParam(paramDamageData.targetSide, paramDamageData.damageTargetList[i]);
                                        // Gauge gain is param in ten-thousandths; for example,
                                        // 2500 adds 0.25.
                                        targetParamData.AddSp((float)effect.param / 10000.0f, false);
                                    }
                                }
                                break;
                            case 1:
                                {
                                    //Spゲージ増加量アップ
                                    for (int i = 0; i < paramDamageData.damageTargetList.Count; i++)
                                    {
                                        targetParamData = m_charaManager.GetCharaParam(paramDamageData.targetSide, paramDamageData.damageTargetList[i]);
                                        targetParamData.AddCondition(Game.Utility.conditionType.SkillGaugeAddUp, (float)effect.param / 10000.0f, effect.turn_cnt, -1, true);
                                    }
                                }
                                break;
                            case 2:
                                {
                                    //Spゲージ毎ターン増加
                                    for (int i = 0; i < paramDamageData.damageTargetList.Count; i++)
                                    {
                                        targetParamData = m_charaManager.GetCharaParam(paramDamageData.targetSide, paramDamageData.damageTargetList[i]);
                                        targetParamData.AddCondition(Game.Utility.conditionType.SkillGaugeAutoAdd, (float)effect.param / 10000.0f, effect.turn_cnt, -1, true);
                                    }
                                }
                                break;
                        }
                    }
                    break;
                case Game.Utility.EffectCategoryType.ConditionAdd:
                    {
                        //状態異常付加
                        Game.Utility.conditionType statusAbnormal = Game.Utility.conditionType.None;
                        // local_id 0 to 7 map to the attribute-add conditions for the four
                        // ordinary and then the four strong ailments; unknown ids fall back to
                        // poison.
                        switch (effect.local_id)
                        {
                            case 0:
                                statusAbnormal = Game.Utility.conditionType.AttributeAddPoison;
                                break;
                            case 1:
                                statusAbnormal = Game.Utility.conditionType.AttributeAddParalysis;
                                break;
                            case 2:
                                statusAbnormal = Game.Utility.conditionType.AttributeAddRunaway;
                                break;
                            case 3:
                                statusAbnormal = Game.Utility.conditionType.AttributeAddDarkness;
                                break;
                            case 4:
                                statusAbnormal = Game.Utility.conditionType.AttributeAdd_S_Poison;
                                break;
                            case 5:
                                statusAbnormal = Game.Utility.conditionType.AttributeAdd_S_Paralysis;
                                break;
                            case 6:
                                statusAbnormal = Game.Utility.conditionType.AttributeAdd_S_Runaway;
                                break;
                            case 7:
                                statusAbnormal = Game.Utility.conditionType.AttributeAdd_S_Darkness;
                                break;
                            default:
                                statusAbnormal = Game.Utility.conditionType.AttributeAddPoison;
                                break;
                        }

                        for (int i = 0; i < paramDamageData.damageTargetList.Count; i++)
                        {
                            targetParamData = m_charaManager.GetCharaParam(paramDamageData.targetSide, paramDamageData.damageTargetList[i]);
                            targetParamData.AddCondition(statusAbnormal, effect.param / 10000.0f, effect.turn_cnt, -1, true);
                        }
                    }
                    break;
                case Game.Utility.EffectCategoryType.ConditionAvoid:
                    {
                        //状態異常無効付加
                        Game.Utility.conditionType statusAbnormal = Game.Utility.conditionType.None;
                        // 0 to 4 give ordinary avoid conditions and 5 to 9 strong ones; unknown
                        // ids fall back to poison avoid.
                        switch (effect.local_id)
                        {
                            case 0:
                                statusAbnormal = Game.Utility.conditionType.AvoidPoison;
                                break;
                            case 1:
                                statusAbnormal = Game.Utility.conditionType.AvoidParalysis;
                                break;
                            case 2:
                                statusAbnormal = Game.Utility.conditionType.AvoidRunaway;
                                break;
                            case 3:
                                statusAbnormal = Game.Utility.conditionType.AvoidDarkness;
                                break;
                            case 4:
                                statusAbnormal = Game.Utility.conditionType.AvoidAbnormalCondition;
                                break;
                            case 5:
                                statusAbnormal = Game.Utility.conditionType.Avoid_S_Poison;
                                break;
                            case 6:
                                statusAbnormal = Game.Utility.conditionType.Avoid_S_Paralysis;
                                break;
                            case 7:
                                statusAbnormal = Game.Utility.conditionType.Avoid_S_Runaway;
                                break;
                            case 8:
                                statusAbnormal = Game.Utility.conditionType.Avoid_S_Darkness;
                                break;
                            case 9:
                                statusAbnormal = Game.Utility.conditionType.Avoid_S_AbnormalCondition;
                                break;
                            default:
                                statusAbnormal = Game.Utility.conditionType.AvoidPoison;
                                break;
                        }

                        for (int i = 0; i < paramDamageData.damageTargetList.Count; i++)
                        {
                            targetParamData = m_charaManager.GetCharaParam(paramDamageData.targetSide, paramDamageData.damageTargetList[i]);
                            targetParamData.AddCondition(statusAbnormal, effect.param / 10000.0f, effect.turn_cnt, -1, true);
                        }
                    }
                    break;
                case Game.Utility.EffectCategoryType.StatusChange:
                    {
                        //ステータス変化
                        Game.Utility.conditionType statusAbnormal = Game.Utility.conditionType.None;
                        // targetCondition marks the down effects, which must pass a chance roll
                        // and the enemy's other_avoid; up effects always apply.
                        bool targetCondition = false;
                        switch (effect.local_id)
                        {
                            case 0:
                                statusAbnormal = Game.Utility.conditionType.HpUp;
                                targetCondition = false;
                                break;
                            case 1:
                                statusAbnormal = Game.Utility.conditionType.AttackUp;
                                targetCondition = false;
                                break;
                            case 2:
                                statusAbnormal = Game.Utility.conditionType.AttackDown;
                                targetCondition = true;
                                break;
                            case 3:
                                statusAbnormal = Game.Utility.conditionType.DefenceUp;
                                targetCondition = false;
                                break;
                            case 4:
                                statusAbnormal = Game.Utility.conditionType.DefenceDown;
                                targetCondition = true;
                                break;
                            case 5:
                                statusAbnormal = Game.Utility.conditionType.ResilienceUp;
                                targetCondition = false;
                                break;
                            case 6:
                                statusAbnormal = Game.Utility.conditionType.ResilienceDown;
                                targetCondition = true;
                                break;
                            case 7:
                                statusAbnormal = Game.Utility.conditionType.CriticalRateUp;
                                targetCondition = false;
                                break;
                            case 8:
                                statusAbnormal = Game.Utility.conditionType.CriticalRateDown;
                                targetCondition = true;
                                break;
                            default:
                                statusAbnormal = Game.Utility.conditionType.HpUp;
                                targetCondition = false;
                                break;
                        }

                        for (int i = 0; i < paramDamageData.damageTargetList.Count; i++)
                        {
                            targetParamData = m_charaManager.GetCharaParam(paramDamageData.targetSide, paramDamageData.damageTargetList[i]);
                            if (targetCondition)
                            {
                                float ratio = 1.0f;
                                // When effect.condition is 1, the chance comes from
                                // condition_param. Otherwise the ratio stays 1, which always
                                // passes because the roll never reaches 1.
                                if (effect.condition == 1)
                                {
                                    ratio = effect.condition_param / 1000;
                                }

                                if (UnityEngine.Random.Range(0.0f, 0.9999f) < ratio)
                                {
                                    // Player-side targets and arena units start with 0 avoid, so
                                    // they never resist.
                                    float avoidRate = (targetSideIsMine || Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Arena) ? 0.0f : (float)targetParamData.GetResponceEnemyUnit().other_avoid;
                                    if (UnityEngine.Random.Range(0.0f, 0.9999f) >= avoidRate)
                                    {
                                        targetParamData.AddCondition(statusAbnormal, effect.param / 10000.0f, effect.turn_cnt, -1, true);
                                    }
                                }
                            }
                            else
                            {
                                targetParamData.AddCondition(statusAbnormal, effect.param / 10000.0f, effect.turn_cnt, -1, true);
                            }
                        }
                    }
                    break;
                case Game.Utility.EffectCategoryType.DropUp:
                    Game.Utility.conditionType statusAbnormalDropUp = Game.Utility.conditionType.None;
                    // 0 and 1 grant drop-rate conditions; 2 to 4 do nothing, but the effect is
                    // still recorded; 5 and 6 rescale drops already written into the attacker's
                    // damage data; unknown ids act like 0.
                    switch (effect.local_id)
                    {
                        case 0:
                            statusAbnormalDropUp = Game.Utility.conditionType.HeartCrystalRateUp;
                            break;
                        case 1:
                            statusAbnormalDropUp = Game.Utility.conditionType.SkillCrystalRateUp;
                            break;
                        case 2:
                            break;
                        case 3:
                            break;
                        case 4:
                            break;
                        case 5:
                            {
                                float dropUpRate = effect.param / 10000.0f;
                                // Works on every damage data the attacker already holds, including
                                // entries from earlier effects of this same call.
                                foreach (GameCharaStatus.ParamDamageData paramDamageDataDropUp in attackParamData.attackData.damageDataList)
                                {
                                    int oldDropHeartSum = 0;
                                    for (int player = 0; player < paramDamageDataDropUp.damageList.Length; player++)
                                    {
                                        if (paramDamageDataDropUp.damageList[player].Count <= 0)
                                        {
                                            continue;
                                        }
                                        for (int hit = 0; hit < paramDamageDataDropUp.damageList[player].Count; hit++)
                                        {
                                            oldDropHeartSum += paramDamageDataDropUp.damageList[player][hit].dropHeartNum;
                                        }
                                    }
                                    if (oldDropHeartSum <= 0)
                                    {
                                        continue;
                                    }
                                    // The new total is old × (1 + rate), truncated, and is then
                                    // spread back over the hits in proportion, using running
                                    // remainders so the sum matches. For example, hits 3, 3, 4
                                    // with rate 0.5 give total 15, then (3×15+5)/10 = 5,
                                    // (3×10+3)/7 = 4 and (4×6+2)/4 = 6.
                                    int newDropHeartSum = (int)(oldDropHeartSum * (1 + dropUpRate));
                                    for (int player = 0; player < paramDamageDataDropUp.damageList.Length; player++)
                                    {
                                        if (paramDamageDataDropUp.damageList[player].Count <= 0)
                                        {
                                            continue;
                                        }
                                        for (int hit = 0; hit < paramDamageDataDropUp.damageList[player].Count; hit++)
                                        {
                                            int oldDropNum = paramDamageDataDropUp.damageList[player][hit].dropHeartNum;
                                            // Adding half the old sum before the integer division
                                            // rounds to the nearest whole number.
                                            int newDropNum = (oldDropNum * newDropHeartSum + oldDropHeartSum / 2) / oldDropHeartSum;
                                            paramDamageDataDropUp.damageList[player][hit].dropHeartNum = newDropNum;
                                            newDropHeartSum -= newDropNum;
                                            oldDropHeartSum -= oldDropNum;
                                            // Stops once either remainder is used up; any later
                                            // hits keep their old counts.
                                            if (newDropHeartSum <= 0 || oldDropHeartSum <= 0)
                                                break;
                                        }
                                        if (newDropHeartSum <= 0 || oldDropHeartSum <= 0)
                                            break;
                                    }
                                }
                            }
                            break;
                        case 6:
                            {
                                float dropUpRate = effect.param / 10000.0f;
                                // Same proportional rescale as case 5, applied to skill crystals.
                                foreach (GameCharaStatus.ParamDamageData paramDamageDataDropUp in attackParamData.attackData.damageDataList)
                                {
                                    int oldDropSkillSum = 0;
                                    for (int player = 0; player < paramDamageDataDropUp.damageList.Length; player++)
                                    {
                                        if (paramDamageDataDropUp.damageList[player].Count <= 0)
                                        {
                                            continue;
                                        }
                                        for (int hit = 0; hit < paramDamageDataDropUp.damageList[player].Count; hit++)
                                        {
                                            oldDropSkillSum += paramDamageDataDropUp.damageList[player][hit].dropSkillNum;
                                        }
                                    }
                                    if (oldDropSkillSum <= 0)
                                    {
                                        continue;
                                    }
                                    int newDropSkillSum = (int)(oldDropSkillSum * (1 + dropUpRate));
                                    for (int player = 0; player < paramDamageDataDropUp.damageList.Length; player++)
                                    {
                                        if (paramDamageDataDropUp.damageList[player].Count <= 0)
                                        {
                                            continue;
                                        }
                                        for (int hit = 0; hit < paramDamageDataDropUp.damageList[player].Count; hit++)
                                        {
                                            int oldDropNum = paramDamageDataDropUp.damageList[player][hit].dropSkillNum;
                                            int newDropNum = (oldDropNum * newDropSkillSum + oldDropSkillSum / 2) / oldDropSkillSum;
                                            paramDamageDataDropUp.damageList[player][hit].dropSkillNum = newDropNum;
                                            newDropSkillSum -= newDropNum;
                                            oldDropSkillSum -= oldDropNum;
                                            if (newDropSkillSum <= 0 || oldDropSkillSum <= 0)
                                                break;
                                        }
                                        if (newDropSkillSum <= 0 || oldDropSkillSum <= 0)
                                            break;
                                    }
                                }
                            }
                            break;
                        default:
                            statusAbnormalDropUp = Game.Utility.conditionType.HeartCrystalRateUp;
                            break;
                    }
                    // Runs only for local_id 0, 1 and unknown ids; the rescale cases leave
                    // statusAbnormalDropUp at None.
                    if (statusAbnormalDropUp != Game.Utility.conditionType.None)
                    {
                        for (int i = 0; i < paramDamageData.damageTargetList.Count; i++)
                        {
                            targetParamData = m_charaManager.GetCharaParam(paramDamageData.targetSide, paramDamageData.damageTargetList[i]);
                            targetParamData.AddCondition(statusAbnormalDropUp, effect.param / 10000.0f, effect.turn_cnt, -1, true);
                        }
                    }
                    break;
                case Game.Utility.EffectCategoryType.Target:
                    {
                        Game.Utility.conditionType statusAbnormal = Game.Utility.conditionType.None;
                        // 0 and unknown ids raise the target rate, and 1 lowers it.
                        switch (effect.local_id)
                        {
                            case 0:
                            default:
                                statusAbnormal = Game.Utility.conditionType.TargetRateUp;
                                break;
                            case 1:
                                statusAbnormal = Game.Utility.conditionType.TargetRateDown;
                                break;
                        }
                        for (int i = 0; i < paramDamageData.damageTargetList.Count; i++)
                        {
                            targetParamData = m_charaManager.GetCharaParam(paramDamageData.targetSide, paramDamageData.damageTargetList[i]);
                            targetParamData.AddCondition(statusAbnormal, effect.param / 10000.0f, effect.turn_cnt, -1, true);
                        }
                    }
                    break;
                case Game.Utility.EffectCategoryType.AttributeFix:
                    {
                        for (int i = 0; i < paramDamageData.damageTargetList.Count; i++)
                        {
                            targetParamData = m_charaManager.GetCharaParam(paramDamageData.targetSide, paramDamageData.damageTargetList[i]);
                            // The condition is AttributeFixRed offset by local_id, which the
                            // damage step's fix checks read later.
                            targetParamData.AddCondition((Game.Utility.conditionType.AttributeFixRed + effect.local_id), effect.param / 10000.0f, effect.turn_cnt, effect.local_id, true);
                        }
                    }
                    break;
                case Game.Utility.EffectCategoryType.AttributeDamageUp:
                    {
                        for (int i = 0; i < paramDamageData.damageTargetList.Count; i++)
                        {
                            targetParamData = m_charaManager.GetCharaParam(paramDamageData.targetSide, paramDamageData.damageTargetList[i]);
                            // The condition is AttributeRedDamageUp offset by local_id, and
                            // local_id is stored as its localId, which the damage step compares
                            // with the target's attribute.
                            targetParamData.AddCondition((Game.Utility.conditionType.AttributeRedDamageUp + effect.local_id), effect.param / 10000.0f, effect.turn_cnt, effect.local_id, true);
                        }
                    }
                    break;
                case Game.Utility.EffectCategoryType.SpeciesDamageUp1:
                    {
                        for (int i = 0; i < paramDamageData.damageTargetList.Count; i++)
                        {
                            targetParamData = m_charaManager.GetCharaParam(paramDamageData.targetSide, paramDamageData.damageTargetList[i]);
                            // local_id holds the species id that the damage step matches against
                            // the target's species.
                            targetParamData.AddCondition(Game.Utility.conditionType.SpeciesDamageUp1, effect.param / 10000.0f, effect.turn_cnt, effect.local_id, true);
                        }
                    }
                    break;
                case Game.Utility.EffectCategoryType.SpeciesDamageUp2:
                    {
                        for (int i = 0; i < paramDamageData.damageTargetList.Count; i++)
                        {
                            targetParamData = m_charaManager.GetCharaParam(paramDamageData.targetSide, paramDamageData.damageTargetList[i]);
                            targetParamData.AddCondition(Game.Utility.conditionType.SpeciesDamageUp2, effect.param / 10000.0f, effect.turn_cnt, effect.local_id, true);
                        }
                    }
                    break;
                case Game.Utility.EffectCategoryType.SpeciesDamageUp3:
                    {
                        for (int i = 0; i < paramDamageData.damageTargetList.Count; i++)
                        {
                            targetParamData = m_charaManager.GetCharaParam(paramDamageData.targetSide, paramDamageData.damageTargetList[i]);
                            targetParamData.AddCondition(Game.Utility.conditionType.SpeciesDamageUp3, effect.param / 10000.0f, effect.turn_cnt, effect.local_id, true);
                        }
                    }
                    break;
                case Game.Utility.EffectCategoryType.SpeciesDamageUp4:
                    {
                        for (int i = 0; i < paramDamageData.damageTargetList.Count; i++)
                        {
                            targetParamData = m_charaManager.GetCharaParam(paramDamageData.targetSide, paramDamageData.damageTargetList[i]);
                            targetParamData.AddCondition(Game.Utility.conditionType.SpeciesDamageUp4, effect.param / 10000.0f, effect.turn_cnt, effect.local_id, true);
                        }
                    }
                    break;
                case Game.Utility.EffectCategoryType.SpeciesDamageUp5:
                    {
                        for (int i = 0; i < paramDamageData.damageTargetList.Count; i++)
                        {
                            targetParamData = m_charaManager.GetCharaParam(paramDamageData.targetSide, paramDamageData.damageTargetList[i]);
                            targetParamData.AddCondition(Game.Utility.conditionType.SpeciesDamageUp5, effect.param / 10000.0f, effect.turn_cnt, effect.local_id, true);
                        }
                    }
                    break;
                case Game.Utility.EffectCategoryType.SpeciesDamageUp6:
                    {
                        for (int i = 0; i < paramDamageData.damageTargetList.Count; i++)
                        {
                            targetParamData = m_charaManager.GetCharaParam(paramDamageData.targetSide, paramDamageData.damageTargetList[i]);
                            targetParamData.AddCondition(Game.Utility.conditionType.SpeciesDamageUp6, effect.param / 10000.0f, effect.turn_cnt, effect.local_id, true);
                        }
                    }
                    break;
                case Game.Utility.EffectCategoryType.SpeciesDamageUp7:
                    {
                        for (int i = 0; i < paramDamageData.damageTargetList.Count; i++)
                        {
                            targetParamData = m_charaManager.GetCharaParam(paramDamageData.targetSide, paramDamageData.damageTargetList[i]);
                            targetParamData.AddCondition(Game.Utility.conditionType.SpeciesDamageUp7, effect.param / 10000.0f, effect.turn_cnt, effect.local_id, true);
                        }
                    }
                    break;
                case Game.Utility.EffectCategoryType.SpeciesDamageUp8:
                    {
                        for (int i = 0; i < paramDamageData.damageTargetList.Count; i++)
                        {
                            targetParamData = m_charaManager.GetCharaParam(paramDamageData.targetSide, paramDamageData.damageTargetList[i]);
                            targetParamData.AddCondition(Game.Utility.conditionType.SpeciesDamageUp8, effect.param / 10000.0f, effect.turn_cnt, effect.local_id, true);
                        }
                    }
                    break;
                case Game.Utility.EffectCategoryType.ConditionDamageUp:
                    {
                        for (int i = 0; i < paramDamageData.damageTargetList.Count; i++)
                        {
                            targetParamData = m_charaManager.GetCharaParam(paramDamageData.targetSide, paramDamageData.damageTargetList[i]);
                            // local_id holds the condition number the target must have for the
                            // bonus to apply.
                            targetParamData.AddCondition(Game.Utility.conditionType.ConditionDamageUp, effect.param / 10000.0f, effect.turn_cnt, effect.local_id, true);
                        }
                    }
                    break;
                case Game.Utility.EffectCategoryType.S_ChangeAdd:
                    //状態異常付加
                    Game.Utility.conditionType statusAbnormalCharge = Game.Utility.conditionType.None;
                    // 0 to 4 map to the five strong-change ailments; unknown ids fall back to
                    // Burns.
                    switch (effect.local_id)
                    {
                        case 0:
                            statusAbnormalCharge = Game.Utility.conditionType.Burns;
                            break;
                        case 1:
                            statusAbnormalCharge = Game.Utility.conditionType.Frostbite;
                            break;
                        case 2:
                            statusAbnormalCharge = Game.Utility.conditionType.Lacerations;
                            break;
                        case 3:
                            statusAbnormalCharge = Game.Utility.conditionType.ElectricShock;
                            break;
                        case 4:
                            statusAbnormalCharge = Game.Utility.conditionType.Corrosion;
                            break;
                        default:
                            statusAbnormalCharge = Game.Utility.conditionType.Burns;
                            break;
                    }

                    for (int i = 0; i < paramDamageData.damageTargetList.Count; i++)
                    {
                        targetParamData = m_charaManager.GetCharaParam(paramDamageData.targetSide, paramDamageData.damageTargetList[i]);
                        float ratio = 1.0f;
                        // Same chance rule as the status-change down effects; enemies outside
                        // arena resist with s_change_avoid.
                        if (effect.condition == 1)
                        {
                            ratio = effect.condition_param / 1000;
                        }

                        if (UnityEngine.Random.Range(0.0f, 0.9999f) < ratio)
                        {
                            float avoidRate = (targetSideIsMine || Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Arena) ? 0.0f : (float)targetParamData.GetResponceEnemyUnit().s_change_avoid;
                            if (UnityEngine.Random.Range(0.0f, 0.9999f) >= avoidRate)
                            {
                                targetParamData.AddCondition(statusAbnormalCharge, effect.param / 10000.0f, effect.turn_cnt, -1, true);
                            }
                        }
                    }
                    break;
                case Game.Utility.EffectCategoryType.AttributeDamageCut:
                    for (int i = 0; i < paramDamageData.damageTargetList.Count; i++)
                    {
                        targetParamData = m_charaManager.GetCharaParam(paramDamageData.targetSide, paramDamageData.damageTargetList[i]);
                        // The condition is AttributeReductionRed offset by local_id, which the
                        // damage step matches using the attack attribute.
                        targetParamData.AddCondition((Game.Utility.conditionType.AttributeReductionRed + effect.local_id), effect.param / 10000.0f, effect.turn_cnt, effect.local_id, true);
                    }
                    break;
            }

            // Display data for the effect is copied onto every recorded damage data.
            paramDamageData.targetEffectId = effect.target_effect_id;
            paramDamageData.targetEffectTiming = (float)effect.target_effect_timing;
            paramDamageData.targetEffectJoint = (Common.GlobalWork.JointType)effect.target_effect_joint_type;
            // last appends the entry, otherwise it goes to the front. When several effects are
            // inserted at the front, the list ends up in reverse effect order.
            if (last)
            {
                attackParamData.attackData.damageDataList.Add(paramDamageData);
            }
            else
            {
                attackParamData.attackData.damageDataList.Insert(0, paramDamageData);
            }
            ++effectCount;
        }

        return effectCount;
    }

    //攻撃側ダメージ情報削除
    public void RemoveAttackDamage(Common.GlobalWork.PartySideType attackPartySide, Common.GlobalWork.PartyCharaID attackCharaId, bool last)
    {
        GameCharaStatus.ParamData attackParamData = m_charaManager.GetCharaParam(attackPartySide, attackCharaId);
        // Removes one entry from the end or from the front, matching where AddAttackDamage placed
        // it; on an empty list RemoveAt throws.
        if (last)
        {
            attackParamData.attackData.damageDataList.RemoveAt(attackParamData.attackData.damageDataList.Count - 1);
        }
        else
        {
            attackParamData.attackData.damageDataList.RemoveAt(0);
        }
    }

    //回復値を返す
    public int GetRecoveryPoint(Common.GlobalWork.PartySideType partySide, Common.GlobalWork.PartyCharaID partyCharaId)
    {
        GameCharaStatus.ParamData paramData = m_charaManager.GetCharaParam(partySide, partyCharaId);
        // Base recovery is a twelfth of the recovery stat, varied by ±20% and truncated; for
        // example, 1200 gives 100, so 80 to 120.
        float value = paramData.GetRec() / 12.0f;

        value *= UnityEngine.Random.Range(0.8f, 1.2f);

        return (int)value;
    }

    //攻撃無効設定
    private void CancellationMiss(System.Collections.Generic.List<GameCharaStatus.ParamDamageData> damageDataList)
    {
        // A null list is ignored.
        if (damageDataList == null)
        {
            return;
        }

        // Clears every miss in the given damage data. comboCntUp is set for hits in slot 0 and
        // cleared for hits in every other slot.
        foreach (GameCharaStatus.ParamDamageData damageData in damageDataList)
        {
            for (int playerCharaIndex = 0; playerCharaIndex < damageData.damageList.Length; ++playerCharaIndex)
            {
                if (damageData.damageList[playerCharaIndex].Count <= 0)
                {
                    continue;
                }

                for (int countIndex = 0; countIndex < damageData.damageList[playerCharaIndex].Count; ++countIndex)
                {
                    damageData.damageList[playerCharaIndex][countIndex].miss = false;
                    if (playerCharaIndex == 0)
                    {
                        damageData.damageList[playerCharaIndex][countIndex].comboCntUp = true;
                    }
                    else
                    {
                        damageData.damageList[playerCharaIndex][countIndex].comboCntUp = false;
                    }
                }
            }
        }
    }
}
