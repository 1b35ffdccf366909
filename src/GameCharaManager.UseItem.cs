/*
 * Applies one battle item, taken from a slot in the quest-decision response, to the user or to the
 * listed party members, and then consumes it and logs the use for the AI. UseItem turns each
 * effect record of the slot into one of two things. Some are direct actions: HP heal, revival or
 * skill-gauge gain. The rest become a list of conditions to add and a list to remove, which a
 * shared block at the end of the loop applies. It works on the shared character params,
 * m_cockpitManager for on-screen feedback, s_gameSaveData for the item bag and
 * Utility.s_gameScreen for both the slot data and the AI history. The rest of the file holds a
 * target-sort comparison, small holders for per-round AI history and AI parameter correction, and
 * the enum of attack input results.
 */
using static Common.GlobalWork;
using System.Collections.Generic;
using System;
using Game;
using static Game.Utility;

public partial class GameCharaManager : GameManagerBase
{
    /// <summary>
    /// Uses the item in the given slot. Effects run one by one in the order the slot lists them. An
    /// effect whose target type is not a MyParty type goes only to useCharaId, and targetList is
    /// then not read for that effect. The item is consumed only when both early checks pass.
    /// </summary>
    public void UseItem(PartySideType usePartySide, PartyCharaID useCharaId, List<PartyCharaID> targetList, int slotNo)
    {
        // A missing slot returns before any effect runs, so the item is not consumed and no AI
        // history is written.
        INetReqQuests_decideQuest.CItemFormSlot i = Utility.s_gameScreen.GetResponceItemSlot(slotNo);
        if (i == null)
        {
            return;
        }
        // A null targetList also returns early, even when every effect would only hit the user. An
        // empty list is allowed, and party effects then reach nobody.
        if(targetList == null)
        {
            return;
        }

        bool isPartyTarget;
        bool isParalysis;
        // list collects conditions to add and listSub collects conditions to remove. Both are
        // reused for every effect and cleared at the top of each pass, so nothing carries over
        // from one effect to the next.
        List<conditionType> list = new List<conditionType>();
        List<conditionType> listSub = new List<conditionType>();
        GameCharaStatus.ParamData param;

        // Every effect ends in one of two ways. A "continue" skips the shared apply block at the
        // bottom, including its visual effect. A "break" reaches that block with whatever the two
        // lists now hold.
        foreach (INetReqQuests_decideQuest.SEffect ef in i.effects)
        {
            list.Clear();
            listSub.Clear();
            // Set only by the Recovery cases that remove a paralysis condition. It makes the apply
            // block call ActReset after removal.
            isParalysis = false;

            // Only these four target types spread the effect over targetList. Every other value,
            // including unknown ones, falls back to the using character alone.
            switch (ef.target_type)
            {
                case (int)EffectTargetType.MyPartyAll:
                case (int)EffectTargetType.MyPartyAttribue:
                case (int)EffectTargetType.MyPartySpecies:
                case (int)EffectTargetType.MyPartyCondition:
                    isPartyTarget = true;
                    break;
                default:
                    isPartyTarget = false;
                    break;
            }
            
            // An unknown category skips the effect entirely: no conditions change and no target
            // effect is shown.
            switch (ef.category)
            {
                default:
                    continue;
                case (int)EffectCategoryType.Etc:
                    // Any Etc local_id not listed here leaves both lists empty and breaks to the
                    // apply block. That block then only plays target_effect_id.
                    switch (ef.local_id)
                    {
                        case 0:
                            // Walks every conditionType value and queues for removal all except
                            // the abnormal statuses and the None/Max bounds. The effect strips
                            // every other condition and leaves the ailments in place.
                            System.Array values = System.Enum.GetValues(typeof(conditionType));
                            foreach (conditionType val in values)
                            {
                                switch (val)
                                {
                                    case conditionType.None:
                                    case conditionType.Poison:
                                    case conditionType.Paralysis:
                                    case conditionType.Runaway:
                                    case conditionType.Darkness:
                                    case conditionType.S_Poison:
                                    case conditionType.S_Paralysis:
                                    case conditionType.S_Runaway:
                                    case conditionType.S_Darkness:
                                    case conditionType.Burns:
                                    case conditionType.Frostbite:
                                    case conditionType.Lacerations:
                                    case conditionType.ElectricShock:
                                    case conditionType.Corrosion:
                                    case conditionType.Max:
                                        //状態異常は除外
                                        break;
                                    default:

                                        listSub.Add(val);
                                        break;
                                }
                            }
                            break;
                        case 1:
                            list.Add(conditionType.DefenseIgnored);
                            break;
                        case 2:
                            list.Add(conditionType.AllDamageDown);
                            break;
                        case 3:
                            list.Add(conditionType.DeadDamageEndure);
                            break;
                        case 4:
                            list.Add(conditionType.ComboDamageUp);
                            break;
                        // These ids have no effect, and continue means not even the visual effect
                        // is played.
                        case 5:
                        case 99:
                            //効果なし
                            continue;
                    }
                    break;
                case (int)EffectCategoryType.AttributeAdd:
                    // The id maps by offset: local_id 2 becomes conditionType value 27. This only
                    // works while the enum keeps these entries in local_id order from 25.
                    list.Add((conditionType)(25 + ef.local_id));
                    break;
                case (int)EffectCategoryType.Recovery:
                    // Unknown Recovery ids skip the whole effect. Cases that continue do their own
                    // feedback, and cases that break reuse the apply block.
                    switch (ef.local_id)
                    {
                        default:
                            continue;
                        // The heal amount is the target's GetRec() plus ef.param. With GetRec() at
                        // 300 and param at 200, AddHp gets 500 and CreateRecover shows 500. The
                        // effect is spawned here because continue skips the apply block.
                        case 0:
                            //HP回復
                            //対象の配置ポインタを取得
                            if (!isPartyTarget)
                            {
                                param = GetCharaParam(usePartySide, useCharaId);
                                int val = param.GetRec() + ef.param;
                                param.AddHp(val);
                                m_cockpitManager.CreateRecover(useCharaId, val);
                                if (ef.target_effect_id > 0)
                                {
                                    m_cockpitManager.CreateEffect(useCharaId, ef.target_effect_id);
                                }
                            }
                            else
                            {
                                foreach (PartyCharaID partyId in targetList)
                                {
                                    param = GetCharaParam(usePartySide, partyId);
                                    int val = param.GetRec() + ef.param;
                                    param.AddHp(val);
                                    m_cockpitManager.CreateRecover(partyId, val);
                                    if (ef.target_effect_id > 0)
                                    {
                                        m_cockpitManager.CreateEffect(partyId, ef.target_effect_id);
                                    }
                                }
                            }
                            continue;
                        // ef.param is read as a ratio in ten-thousandths, so 5000 passes 0.5f to
                        // Revival. The revival animation starts only when Revival returns true.
                        // The break leads to the apply block with empty lists, which plays
                        // target_effect_id there.
                        case 2:
                            //HP復活
                            if (!isPartyTarget)
                            {
                                param = GetCharaParam(usePartySide, useCharaId);
                                if (param.Revival((float)ef.param / 10000f))
                                {
                                    param.GetCharaBaseObj().RevivalStart(0f);
                                }
                            }
                            else
                            {
                                foreach (PartyCharaID partyId in targetList)
                                {
                                    param = GetCharaParam(usePartySide, partyId);
                                    if (param.Revival((float)ef.param / 10000f))
                                    {
                                        param.GetCharaBaseObj().RevivalStart(0f);
                                    }
                                }
                            }
                            break;
                        // Cases 3 to 20 only queue conditions for removal. The combined ids 7, 14
                        // and 20 clear a whole family at once.
                        case 3:
                            listSub.Add(conditionType.Poison);
                            break;
                        case 4:
                            listSub.Add(conditionType.Paralysis);
                            // Removing a paralysis condition sets isParalysis, so ActReset runs on
                            // the target after the removal.
                            isParalysis = true;
                            break;
                        case 5:
                            listSub.Add(conditionType.Runaway);
                            break;
                        case 6:
                            listSub.Add(conditionType.Darkness);
                            break;
                        case 7:
                            listSub.Add(conditionType.Poison);
                            listSub.Add(conditionType.Paralysis);
                            listSub.Add(conditionType.Runaway);
                            listSub.Add(conditionType.Darkness);
                            isParalysis = true;
                            break;
                        case 8:
                            // Unlike the other Recovery ids this one adds a condition. It is
                            // applied with the effect's param strength and turn_cnt.
                            list.Add(conditionType.HpAutoRecovery);
                            break;
                        case 10:
                            listSub.Add(conditionType.S_Poison);
                            break;
                        case 11:
                            listSub.Add(conditionType.S_Paralysis);
                            isParalysis = true;
                            break;
                        case 12:
                            listSub.Add(conditionType.S_Runaway);
                            break;
                        case 13:
                            listSub.Add(conditionType.S_Darkness);
                            break;
                        case 14:
                            listSub.Add(conditionType.S_Poison);
                            listSub.Add(conditionType.S_Paralysis);
                            listSub.Add(conditionType.S_Runaway);
                            listSub.Add(conditionType.S_Darkness);
                            isParalysis = true;
                            break;
                        case 15:
                            listSub.Add(conditionType.Burns);
                            break;
                        case 16:
                            listSub.Add(conditionType.Frostbite);
                            break;
                        case 17:
                            listSub.Add(conditionType.Lacerations);
                            break;
                        case 18:
                            listSub.Add(conditionType.ElectricShock);
                            break;
                        case 19:
                            listSub.Add(conditionType.Corrosion);
                            break;
                        case 20:
                            listSub.Add(conditionType.Burns);
                            listSub.Add(conditionType.Frostbite);
                            listSub.Add(conditionType.Lacerations);
                            listSub.Add(conditionType.ElectricShock);
                            listSub.Add(conditionType.Corrosion);
                            break;
                    }
                    break;
                // Any Gauge id other than 1 and 2, including unknown ids, lands in the
                // gauge-refill branch below.
                case (int)EffectCategoryType.Gauge:
                    switch (ef.local_id)
                    {
                        case 0:
                        default:
                            //キャラゲージ回復
                            if (!isPartyTarget)
                            {
                                param = GetCharaParam(usePartySide, useCharaId);
                                // The gain is param in ten-thousandths: 2500 adds 0.25f to the
                                // skill gauge. The effect is spawned here because the continue
                                // below skips the apply block.
                                param.AddSp((float)ef.param / 10000f);
                                if (ef.target_effect_id > 0)
                                {
                                    m_cockpitManager.CreateEffect(useCharaId, ef.target_effect_id);
                                }
                            }
                            else
                            {
                                foreach (PartyCharaID partyId in targetList)
                                {
                                    param = GetCharaParam(usePartySide, partyId);
                                    param.AddSp((float)ef.param / 10000f);
                                    if (ef.target_effect_id > 0)
                                    {
                                        m_cockpitManager.CreateEffect(partyId, ef.target_effect_id);
                                    }
                                }
                            }
                            continue;
                        case 1:
                            list.Add(conditionType.SkillGaugeAddUp);
                            break;
                        case 2:
                            list.Add(conditionType.SkillGaugeAutoAdd);
                            break;
                    }
                    break;
                // ConditionAdd ids 0 to 7 map one to one. Any other id falls back to
                // AttributeAddPoison instead of being skipped.
                case (int)EffectCategoryType.ConditionAdd:
                    switch (ef.local_id)
                    {
                        case 0:
                            list.Add(conditionType.AttributeAddPoison);
                            break;
                        case 1:
                            list.Add(conditionType.AttributeAddParalysis);
                            break;
                        case 2:
                            list.Add(conditionType.AttributeAddRunaway);
                            break;
                        case 3:
                            list.Add(conditionType.AttributeAddDarkness);
                            break;
                        case 4:
                            list.Add(conditionType.AttributeAdd_S_Poison);
                            break;
                        case 5:
                            list.Add(conditionType.AttributeAdd_S_Paralysis);
                            break;
                        case 6:
                            list.Add(conditionType.AttributeAdd_S_Runaway);
                            break;
                        case 7:
                            list.Add(conditionType.AttributeAdd_S_Darkness);
                            break;
                        default:
                            list.Add(conditionType.AttributeAddPoison);
                            break;
                    }
                    break;
                // ConditionAvoid ids 0 to 9 map one to one. Unknown ids fall back to AvoidPoison.
                case (int)EffectCategoryType.ConditionAvoid:
                    switch (ef.local_id)
                    {
                        case 0:
                            list.Add(conditionType.AvoidPoison);
                            break;
                        case 1:
                            list.Add(conditionType.AvoidParalysis);
                            break;
                        case 2:
                            list.Add(conditionType.AvoidRunaway);
                            break;
                        case 3:
                            list.Add(conditionType.AvoidDarkness);
                            break;
                        case 4:
                            list.Add(conditionType.AvoidAbnormalCondition);
                            break;
                        case 5:
                            list.Add(conditionType.Avoid_S_Poison);
                            break;
                        case 6:
                            list.Add(conditionType.Avoid_S_Paralysis);
                            break;
                        case 7:
                            list.Add(conditionType.Avoid_S_Runaway);
                            break;
                        case 8:
                            list.Add(conditionType.Avoid_S_Darkness);
                            break;
                        case 9:
                            list.Add(conditionType.Avoid_S_AbnormalCondition);
                            break;
                        default:
                            list.Add(conditionType.AvoidPoison);
                            break;
                    }
                    break;
                case (int)EffectCategoryType.StatusChange:
                    // Id 0 and unknown ids skip the effect completely. Ids 4 and 6 both queue the
                    // same DefenceDown condition.
                    switch (ef.local_id)
                    {
                        case 0:
                        default:
                            continue;
                        case 1:
                            list.Add(conditionType.AttackUpItem);
                            break;
                        case 2:
                            list.Add(conditionType.AttackDown);//余韻付与
                            break;
                        case 3:
                            list.Add(conditionType.DefenceUpItem);
                            break;
                        case 4:
                            list.Add(conditionType.DefenceDown);//余韻付与
                            break;
                        case 5:
                            list.Add(conditionType.ResilienceUp);//余韻解除
                            break;
                        case 6:
                            list.Add(conditionType.DefenceDown);
                            break;
                        case 7:
                            list.Add(conditionType.CriticalRateUp);
                            break;
                        case 8:
                            list.Add(conditionType.CriticalRateDown);
                            break;
                    }
                    break;
                case (int)EffectCategoryType.DropUp:
                    // Only the two crystal rate ups are known. Any other id skips the effect,
                    // visual included.
                    switch (ef.local_id)
                    {
                        case 0:
                            list.Add(conditionType.HeartCrystalRateUp);
                            break;
                        case 1:
                            list.Add(conditionType.SkillCrystalRateUp);
                            break;
                        default:
                            //知らない奴は処理無し
                            continue;
                    }
                    break;
                case (int)EffectCategoryType.AttributeFix:
                    // Offset mapping: local_id 3 becomes conditionType value 63. The enum order
                    // must match the server ids.
                    list.Add((conditionType)(60 + ef.local_id));
                    break;
                case (int)EffectCategoryType.AttributeDamageUp:
                    // Offset mapping from 66: local_id 3 becomes conditionType value 69.
                    list.Add((conditionType)(66 + ef.local_id));
                    break;
                // The eight species categories each map to their own fixed condition. local_id
                // does not choose the condition here, but it is still passed to AddCondition.
                case (int)EffectCategoryType.SpeciesDamageUp1:
                    list.Add(conditionType.SpeciesDamageUp1);
                    break;
                case (int)EffectCategoryType.SpeciesDamageUp2:
                    list.Add(conditionType.SpeciesDamageUp2);
                    break;
                case (int)EffectCategoryType.SpeciesDamageUp3:
                    list.Add(conditionType.SpeciesDamageUp3);
                    break;
                case (int)EffectCategoryType.SpeciesDamageUp4:
                    list.Add(conditionType.SpeciesDamageUp4);
                    break;
                case (int)EffectCategoryType.SpeciesDamageUp5:
                    list.Add(conditionType.SpeciesDamageUp5);
                    break;
                case (int)EffectCategoryType.SpeciesDamageUp6:
                    list.Add(conditionType.SpeciesDamageUp6);
                    break;
                case (int)EffectCategoryType.SpeciesDamageUp7:
                    list.Add(conditionType.SpeciesDamageUp7);
                    break;
                case (int)EffectCategoryType.SpeciesDamageUp8:
                    list.Add(conditionType.SpeciesDamageUp8);
                    break;
                case (int)EffectCategoryType.ConditionDamageUp:
                    list.Add(conditionType.ConditionDamageUp);
                    break;
                // These statuses are added as conditions here, while Recovery ids 15 to 20 remove
                // the same ones. Unknown ids fall back to Burns.
                case (int)EffectCategoryType.S_ChangeAdd:
                    switch (ef.local_id)
                    {
                        case 0:
                            list.Add(conditionType.Burns);
                            break;
                        case 1:
                            list.Add(conditionType.Frostbite);
                            break;
                        case 2:
                            list.Add(conditionType.Lacerations);
                            break;
                        case 3:
                            list.Add(conditionType.ElectricShock);
                            break;
                        case 4:
                            list.Add(conditionType.Corrosion);
                            break;
                        default:
                            list.Add(conditionType.Burns);
                            break;
                    }
                    break;
            }

            // Shared apply for the using character. Additions run before removals, each addition
            // with strength param/10000, turn_cnt and local_id. Then the target effect plays, and
            // the act is reset last if paralysis was cleared.
            if (!isPartyTarget)
            {
                // The param is fetched fresh per effect, so earlier effects of the same item are
                // already visible on it.
                param = GetCharaParam(usePartySide, useCharaId);
                for (int i2 = 0; i2 < list.Count; i2++)
                {
                    //効果付与
                    param.AddCondition(list[i2], (float)ef.param / 10000f, ef.turn_cnt, ef.local_id, true);
                }
                for (int i2 = 0; i2 < listSub.Count; i2++)
                {
                    //効果削除
                    param.SubCondition(listSub[i2], true);
                }
                if (ef.target_effect_id > 0)
                {
                    m_cockpitManager.CreateEffect(useCharaId, ef.target_effect_id);
                }
                if (isParalysis)
                {
                    //攻撃中なら麻痺にして止める
                    param.ActReset();
                }
            }
            else
            {
                // Same steps for each listed party member in list order. A duplicated id receives
                // the effect twice.
                foreach (PartyCharaID partyId in targetList)
                {
                    param = GetCharaParam(usePartySide, partyId);
                    for (int i2 = 0; i2 < list.Count; i2++)
                    {
                        //効果付与
                        param.AddCondition(list[i2], (float)ef.param / 10000f, ef.turn_cnt, ef.local_id, true);
                    }
                    for (int i2 = 0; i2 < listSub.Count; i2++)
                    {
                        //効果削除
                        param.SubCondition(listSub[i2], true);
                    }
                    if (ef.target_effect_id > 0)
                    {
                        m_cockpitManager.CreateEffect(partyId, ef.target_effect_id);
                    }
                    if (isParalysis)
                    {
                        //攻撃中なら麻痺にして止める
                        param.ActReset();
                    }
                }
            }

        }

        //フードバッグ内の使用アイテム処理を行う
        s_gameSaveData.UseItem(slotNo);
        //AIの使用履歴を記録する
        Utility.s_gameScreen.AICheckHistorySetItemUse(usePartySide);
    }

    /// <summary>
    /// Comparison for sorting target pairs. Entries with isTarget set come first. Ties go to the
    /// lower virtualHp, then the lower hpNow. For two targets with virtualHp 120 and 80 it returns
    /// 40, so the 80 entry sorts first.
    /// </summary>
    private static int CompareTargetSort(KeyValuePair<PartyCharaID, TargetSort> l, KeyValuePair<PartyCharaID, TargetSort> r)
    {
        if (l.Value.isTarget != r.Value.isTarget)
        {
            return l.Value.isTarget ? -1 : 1;
        }
        if (l.Value.virtualHp != r.Value.virtualHp)
        {
            return l.Value.virtualHp - r.Value.virtualHp;
        }
        return l.Value.hpNow - r.Value.hpNow;
    }

    /// <summary>
    /// One AI history entry: who acted, from which side, on whom and with which attack. The
    /// constructor calls Reset, so a new entry already holds the empty values.
    /// </summary>
    public class AIHistoryDataOne
    {
        public PartySideType attackSideId;       //源頭ID
        public PartyCharaID attackPartyId;        //アタッカーID
        public PartyCharaID targetPartyId;        //目標ID
        public AttackId attackId;               //技ID

        public AIHistoryDataOne()
        {
            Reset();
        }

        public void Reset()
        {
            attackSideId = PartySideType.None;
            attackPartyId = PartyCharaID.None;
            targetPartyId = PartyCharaID.None;
            // Reset leaves the attack id at Max and every id at None, which mark an entry as not
            // filled.
            attackId = Utility.AttackId.Max;
        }
    }

    /// <summary>
    /// Per-round AI history plus a streak of picks of the same character. The constructor only
    /// creates the list, so call Reset before use to set agreeCharaId to None rather than the
    /// enum's zero value.
    /// </summary>
    public class AIHistoryData
    {
        public List<AIHistoryDataOne> historyList;       //１ラウンド中の履歴
        /// <summary>
        /// The character picked repeatedly. agreeCnt counts the streak and setAgreeFlag marks that
        /// a repeated attack was settled.
        /// </summary>
        public PartyCharaID agreeCharaId;        //連続で選択されたキャラ
        public int agreeCnt;                     //連続カウント数
        public bool setAgreeFlag;                //連続攻撃が決定された

        public AIHistoryData()
        {
            historyList = new List<AIHistoryDataOne>();
        }

        public void Reset()
        {
            // Clears the list in place, so the same list instance stays in use across rounds.
            historyList.Clear();
            agreeCharaId = PartyCharaID.None;
            agreeCnt = 0;
            setAgreeFlag = false;
        }
    }

    // AIパラメータ補正用のクラス
    public class ParamCorrection
    {
        /// <summary>
        /// Six correction values, one per skill or equipment slot. They are summed by GetTotal and
        /// kept apart from the matching probability fields below.
        /// </summary>
        public int skillL;
        public int skillF;
        public int skillS1;
        public int skillS2;
        public int equip1;
        public int equip2;

        //確率値
        public int skillL_probability;
        public int skillF_probability;
        public int skillS1_probability;
        public int skillS2_probability;
        public int equip1_probability;
        public int equip2_probability;

        /// <summary>
        /// Every value starts at zero, so an untouched instance totals zero.
        /// </summary>
        public ParamCorrection()
        {
            skillL = 0;
            skillF = 0;
            skillS1 = 0;
            skillS2 = 0;
            equip1 = 0;
            equip2 = 0;

            skillL_probability = 0;
            skillF_probability = 0;
            skillS1_probability = 0;
            skillS2_probability = 0;
            equip1_probability = 0;
            equip2_probability = 0;
        }

        /// <summary>
        /// Adds only the six correction values. The probability fields never count: skillL 10 and
        /// equip1 5 with all else zero give 15.
        /// </summary>
        public int GetTotal()
        {
            return skillL + skillF + skillS1 + skillS2 + equip1 + equip2;
        }
    }

    /// <summary>
    /// Result of reading an attack input. None (-1) lies below the real results and Max equals
    /// their count, five, from Attack to OpenGuide.
    /// </summary>
    public enum AttackInputResult
    {
        None = -1,
        Attack = 0,
        Guard = 1,
        Skill = 2,
        Cancel = 3,
        OpenGuide = 4,
        Max = 5,
    }
}
