/*
 * Works out which of one side's party members an item in a given slot can be used on, and returns
 * their party slot IDs. GetUseItemTarget looks up the slot's item on the shared game screen and
 * reads its first effect. It then branches on the effect's target type, then on its category and
 * local ID. Some branches walk the five party slots themselves, add members that pass their own
 * test, and set checkAllParty so the closing loop is skipped. The rest only choose a condition to
 * test and a comparison mode (effectType), which the closing loop applies to each living member.
 * Every loop repeats the same attribute, species or condition filter, and all character state
 * comes from GetCharaParam.
 */
using UnityEngine;
using System.Collections.Generic;
using static GameCharaStatus;

public partial class GameCharaManager : GameManagerBase
{
    /// <summary>
    /// 使用アイテムの対象になるキャラクターのリストを返す
    /// </summary>
    /// <param name="usePartySide">使用するキャラクターのパーティ</param>
    /// <param name="slotNo">アイテムのスロット番号</param>
    public List<Common.GlobalWork.PartyCharaID> GetUseItemTarget(Common.GlobalWork.PartySideType usePartySide, int slotNo)
    {
        // The item is fetched by slot number through the static game screen. A null result is
        // treated just below as "no item", not as an error.
        INetReqQuests_decideQuest.CItemFormSlot itemInfo = Game.Utility.s_gameScreen.GetResponceItemSlot(slotNo);
        // The list is only ever appended to, and every loop below visits slots 0 to 4 once and
        // adds a slot at most once per visit. The closing loop never runs after a branch loop has
        // run, so no slot can appear twice.
        List<Common.GlobalWork.PartyCharaID> listTarget = new List<Common.GlobalWork.PartyCharaID>();
        listTarget.Clear();

        // With no item the caller still gets an empty list rather than null, so it can always
        // count or iterate the result.
        if (itemInfo == null)
        {
            // An empty list is the "nothing can be targeted" answer used throughout this method.
            return listTarget;
        }

        // アイテムの効果（単発アイテムなので１つしか入ってない前提）
        INetReqQuests_decideQuest.SEffect itemEffect = itemInfo.effects[0];

        // Only the target type decides whether any candidate search happens. None and Myself leave
        // the list empty. Any target type value not named in this switch also skips every case and
        // returns the empty list.
        switch ((Game.Utility.EffectTargetType)itemEffect.target_type)
        {
            // No candidates: control leaves the switch and the empty list is returned.
            case Game.Utility.EffectTargetType.None:
                // 対象なし
                break;
            // A self-targeted item produces no party candidates here, so the list also comes back
            // empty.
            case Game.Utility.EffectTargetType.Myself:
                // 自分のみ対象
                break;
            // The five ally target types share one path. They differ only in the per-member filter
            // applied inside each loop: none for One and All, and attribute, species or condition
            // matching against target_id for the other three.
            case Game.Utility.EffectTargetType.MyPartyOne:      // 指定した味方１キャラ
            case Game.Utility.EffectTargetType.MyPartyAll:      // 味方パーティ全体
            case Game.Utility.EffectTargetType.MyPartyAttribue: // 味方パーティの指定した属性キャラ全員
            case Game.Utility.EffectTargetType.MyPartySpecies:  // 味方パーティで指定した種族を持つキャラ全員
            case Game.Utility.EffectTargetType.MyPartyCondition: // 味方パーティで指定した状態異常を受けているキャラクター
                {
                    #region 対象キャラクター取得

                    // When true, the branch has either built the list itself or wants nothing
                    // built, and the closing per-member loop is skipped. Branches that set it
                    // without running a loop therefore return an empty list.
                    bool checkAllParty = false;			// パーティ全員なのでキャラチェックを行わない
                    // This is the condition the closing loop tests. If it stays None, every
                    // enabled, living member that passes the target filter is added with no
                    // condition check.
                    Game.Utility.conditionType checkCondition = Game.Utility.conditionType.None;	// チェック対象が状態異常
                    // Comparison mode for checkCondition in the closing loop. 2 adds members
                    // lacking the condition. 3 adds members lacking it or holding it at a
                    // different rate or with fewer turns left. Any other value (0 or 1 here) adds
                    // members who already have it.
                    int effectType = 0;
                    // The rate the item would apply. It is filled from the effect's param only
                    // when the mode is 3, and only mode 3 reads it.
                    float effectValue = 0.0f;
                    // The turn count the item would apply. It stays -1 unless the mode is 3, and
                    // only the mode 3 comparison of remaining turns reads it.
                    int effectTurn = -1;
                    // Reused by every loop below to hold the state of the party slot being
                    // examined.
                    ParamData charaParam;

                    // The category picks how eligibility is judged. Categories without a case fall
                    // to default, which marks the whole party but adds no one, so the result for
                    // them is an empty list.
                    switch ((Game.Utility.EffectCategoryType)itemEffect.category)
                    {
                        // checkAllParty is set with no loop here, so the closing loop is skipped
                        // and nothing is added.
                        default:
                            // パーティ全員対象
                            checkAllParty = true;
                            break;
                        // Etc effects are told apart by local_id. IDs other than 0 to 5 and 99 set
                        // nothing, so the closing loop adds every enabled, living member that
                        // passes the target filter, without any condition test.
                        case Game.Utility.EffectCategoryType.Etc:    // 雑多
                            {
                                // パーティ全員に透明感
                                // 相手の守備力を３ターンの間無視する
                                // 全てのダメージを３ターンの間半減
                                // 死亡時、一定範囲のダメージを２ターン自動的に受け流す
                                // 連続攻撃３ターンの間、連続攻撃に比例したダメージを上昇

                                switch (itemEffect.local_id)
                                {
                                    // local_id 0 scans the party itself. An enabled, living member
                                    // that passes the target filter is added only when
                                    // CheckConditionExcludeAbnormal returns true.
                                    case 0:
                                        {
                                            // パーティ全員に透明感
                                            for (int charaNo = 0; charaNo < 5; charaNo++)
                                            {
                                                // 死亡している場合は無効
                                                charaParam = GetCharaParam(usePartySide, (Common.GlobalWork.PartyCharaID)charaNo);
                                                // Disabled slots are skipped before any other check,
                                                // so GetResponceUnit and the condition checks are
                                                // never reached for them.
                                                if (!charaParam.enable) continue;
                                                // Dead members are excluded for this effect.
                                                if (charaParam.dead) continue;

                                                // This repeats the outer target type so members can
                                                // be filtered one by one. A continue inside this
                                                // switch advances the character loop rather than
                                                // leaving the switch, so a rejected member is
                                                // dropped before the eligibility test below.
                                                switch ((Game.Utility.EffectTargetType)itemEffect.target_type)
                                                {
                                                    case Game.Utility.EffectTargetType.MyPartyOne:		// 味方１キャラクターを指定
                                                    case Game.Utility.EffectTargetType.MyPartyAll:      // 味方パーティ全体
                                                        break;
                                                    // target_id is compared with the attribute from the
                                                    // quest response. For example, target_id 2 keeps
                                                    // only units whose attribute is 2.
                                                    case Game.Utility.EffectTargetType.MyPartyAttribue: // 味方パーティの指定した属性キャラ全員
                                                        {
                                                            // 選ばれたキャラの属性と同じキャラでない場合は対象外
                                                            if (charaParam.GetResponceUnit().attribute != itemEffect.target_id) continue;
                                                        }
                                                        break;
                                                    // A member passes if any of its five species fields
                                                    // equals target_id. It is skipped only when all five
                                                    // differ.
                                                    case Game.Utility.EffectTargetType.MyPartySpecies:  // 味方パーティで指定した種族を持つキャラ全員
                                                        {
                                                            // 指定した種族を持っていない場合は対象外
                                                            INetReqQuests_decideQuest.SBattleUnit unitParam = charaParam.GetResponceUnit();
                                                            // Example: species 3,0,0,0,0 with target_id 3 makes
                                                            // the first inequality false, so the whole && chain
                                                            // is false and the member stays.
                                                            if (unitParam.species1 != itemEffect.target_id &&
                                                                unitParam.species2 != itemEffect.target_id &&
                                                                unitParam.species3 != itemEffect.target_id &&
                                                                unitParam.species4 != itemEffect.target_id &&
                                                                unitParam.species5 != itemEffect.target_id)
                                                            {
                                                                // This continue moves straight to the next slot, so
                                                                // the member is never added.
                                                                continue;
                                                            }
                                                        }
                                                        break;
                                                    // target_id is reinterpreted as a conditionType
                                                    // here, so the member must already carry that
                                                    // condition to remain a candidate.
                                                    case Game.Utility.EffectTargetType.MyPartyCondition: // 味方パーティで指定した状態異常を受けているキャラクター
                                                        {
                                                            // パーティが状態異常でない場合は対象外
                                                            if (!charaParam.CheckCondition((Game.Utility.conditionType)itemEffect.target_id)) continue;
                                                        }
                                                        break;
                                                }

                                                // 何かしらの状態異常でなければ使用可能
                                                if (charaParam.CheckConditionExcludeAbnormal())
                                                {
                                                    // Slots are added in ascending order because the
                                                    // loop walks 0 to 4.
                                                    listTarget.Add((Common.GlobalWork.PartyCharaID)charaNo);
                                                }
                                            }

                                            // パーティ全員対象
                                            checkAllParty = true;
                                        }
                                        // checkAllParty was set just above, so the closing loop
                                        // will not run and cannot add these members a second time.
                                        break;
                                    // Cases 1 to 4 only choose a condition and a mode. The closing
                                    // loop then decides member by member.
                                    case 1:
                                        // 相手の守備力を無視
                                        checkCondition = Game.Utility.conditionType.DefenseIgnored;
                                        // Mode 3: a member is eligible if it lacks DefenseIgnored,
                                        // or holds it at a different rate, or has fewer turns left
                                        // than the item grants.
                                        effectType = 3;		// レートも同じか
                                        break;
                                    case 2:
                                        // 全てのダメージを半減
                                        checkCondition = Game.Utility.conditionType.AllDamageDown;
                                        // Same mode 3 rule, applied to AllDamageDown.
                                        effectType = 3;		// レートも同じか
                                        break;
                                    case 3:
                                        // 死亡時、一定範囲のダメージを受け流す
                                        checkCondition = Game.Utility.conditionType.DeadDamageEndure;
                                        // Mode 2 adds only members who do not yet have
                                        // DeadDamageEndure. A member already holding it is never a
                                        // target, whatever its rate or turns, and the item's rate
                                        // and turns are not read.
                                        effectType = 2;		// レートも同じか
                                        break;
                                    case 4:
                                        // 連続攻撃に比例したダメージを上昇
                                        checkCondition = Game.Utility.conditionType.ComboDamageUp;
                                        // Same mode 3 rule, applied to ComboDamageUp.
                                        effectType = 3;		// レートも同じか
                                        break;
                                    // local_id 5 marks the whole party without a loop, so no
                                    // member is added and the result is empty.
                                    case 5:
                                        // 何もしない（ダメージを受けない 等）
                                        checkAllParty = true;
                                        break;
                                    // local_id 99 takes the same path as 5: checkAllParty is set
                                    // and no member is added, so the list stays empty.
                                    case 99:
                                        // デバッグシーンから使用するスキルなので、とにかく使用可能
                                        checkAllParty = true;
                                        break;
                                }
                            }
                            break;
                        // The attribute-add condition is chosen by offset rather than by a switch.
                        case Game.Utility.EffectCategoryType.AttributeAdd:	// 属性付加
                            {
                                // local_id n selects the conditionType member n places after
                                // AttributeAddRed. Reordering those enum members changes which
                                // condition is tested; for example, local_id 0 tests
                                // AttributeAddRed itself.
                                checkCondition = (Game.Utility.conditionType)(Game.Utility.conditionType.AttributeAddRed + itemEffect.local_id);
                                // Mode 3, so the item's rate and turns are compared against an
                                // existing buff of the same kind.
                                effectType = 3;		// レートも同じか
                            }
                            break;
                        // Recovery effects are split by local_id, and the list above the switch
                        // gives each ID's meaning. IDs without a case (1, 9 and any unnamed value)
                        // take default and return an empty list.
                        case Game.Utility.EffectCategoryType.Recovery:		// 回復
                            {
                                // 0:HP　1:SP　2:気絶時にHP回復　3:毒状態治療
                                // 4:麻痺状態治療　5:錯乱状態治療　6:暗闇状態治療
                                // 7:状態異常治療
                                // 8:累積回復
                                // 9:防御力アップ
                                // 10:束縛状態治療
                                // 11:恐怖状態治療
                                // 12:気絶状態治療
                                // 13:S暗闇状態治療
                                // 14:状態異常減少
                                // 15:火傷状態治療
                                // 16:凍傷状態治療
                                // 17:裂傷状態治療
                                // 18:電撃状態治療
                                // 19:腐食状態治療


                                switch (itemEffect.local_id)
                                {
                                    // Default marks the whole party and adds no one, so these IDs
                                    // produce an empty list.
                                    default:
                                        // パーティ全員対象
                                        checkAllParty = true;
                                        break;
                                    // HP recovery: enabled, living members passing the target
                                    // filter are added only while their HP is below maximum.
                                    case 0:
                                        {
                                            // HPの回復
                                            for (int charaNo = 0; charaNo < 5; charaNo++)
                                            {
                                                // 死亡している場合は無効
                                                charaParam = GetCharaParam(usePartySide, (Common.GlobalWork.PartyCharaID)charaNo);
                                                // Disabled slots are skipped before their unit data
                                                // is touched.
                                                if (!charaParam.enable) continue;
                                                // Dead members cannot receive HP recovery here.
                                                if (charaParam.dead) continue;

                                                // The same per-member target filter as in the other
                                                // loops; a continue drops the member and moves to
                                                // the next slot.
                                                switch ((Game.Utility.EffectTargetType)itemEffect.target_type)
                                                {
                                                    case Game.Utility.EffectTargetType.MyPartyOne:		// 味方１キャラクターを指定
                                                    case Game.Utility.EffectTargetType.MyPartyAll:      // 味方パーティ全体
                                                        break;
                                                    case Game.Utility.EffectTargetType.MyPartyAttribue: // 味方パーティの指定した属性キャラ全員
                                                        {
                                                            // 選ばれたキャラの属性と同じキャラでない場合は対象外
                                                            if (charaParam.GetResponceUnit().attribute != itemEffect.target_id) continue;
                                                        }
                                                        break;
                                                    case Game.Utility.EffectTargetType.MyPartySpecies:  // 味方パーティで指定した種族を持つキャラ全員
                                                        {
                                                            // 指定した種族を持っていない場合は対象外
                                                            INetReqQuests_decideQuest.SBattleUnit unitParam = charaParam.GetResponceUnit();
                                                            if (unitParam.species1 != itemEffect.target_id &&
                                                                unitParam.species2 != itemEffect.target_id &&
                                                                unitParam.species3 != itemEffect.target_id &&
                                                                unitParam.species4 != itemEffect.target_id &&
                                                                unitParam.species5 != itemEffect.target_id)
                                                            {
                                                                continue;
                                                            }
                                                        }
                                                        break;
                                                    case Game.Utility.EffectTargetType.MyPartyCondition: // 味方パーティで指定した状態異常を受けているキャラクター
                                                        {
                                                            // パーティが状態異常でない場合は対象外
                                                            if (!charaParam.CheckCondition((Game.Utility.conditionType)itemEffect.target_id)) continue;
                                                        }
                                                        break;
                                                }

                                                // HPが満タンでなければ使用可能
                                                if (!charaParam.IsHpMax())
                                                {
                                                    // A member at full HP never reaches this line, so an
                                                    // item used when everyone is full gets an empty
                                                    // list.
                                                    listTarget.Add((Common.GlobalWork.PartyCharaID)charaNo);
                                                }
                                            }

                                            // パーティ全員対象
                                            checkAllParty = true;
                                        }
                                        // checkAllParty was set above, so the closing loop is
                                        // skipped.
                                        break;
                                    // Unlike the other loops, this one keeps only dead members.
                                    // The result holds enabled, dead members that pass the target
                                    // filter, with no further check.
                                    case 2:		// 気絶時にHP回復
                                        {
                                            // パーティ全員に気絶時にHPを自動回復
                                            for (int charaNo = 0; charaNo < 5; charaNo++)
                                            {
                                                // 死亡していない場合は無効
                                                charaParam = GetCharaParam(usePartySide, (Common.GlobalWork.PartyCharaID)charaNo);
                                                // Disabled slots are still excluded, even though
                                                // dead members are wanted.
                                                if (!charaParam.enable) continue;
                                                // This test is inverted from the other loops: dead
                                                // members go on, living ones are skipped.
                                                if (!charaParam.dead) continue;

                                                // The attribute, species and condition filters still
                                                // apply to the dead members that remain.
                                                switch ((Game.Utility.EffectTargetType)itemEffect.target_type)
                                                {
                                                    case Game.Utility.EffectTargetType.MyPartyOne:		// 味方１キャラクターを指定
                                                    case Game.Utility.EffectTargetType.MyPartyAll:      // 味方パーティ全体
                                                        break;
                                                    case Game.Utility.EffectTargetType.MyPartyAttribue: // 味方パーティの指定した属性キャラ全員
                                                        {
                                                            // 選ばれたキャラの属性と同じキャラでない場合は対象外
                                                            if (charaParam.GetResponceUnit().attribute != itemEffect.target_id) continue;
                                                        }
                                                        break;
                                                    case Game.Utility.EffectTargetType.MyPartySpecies:  // 味方パーティで指定した種族を持つキャラ全員
                                                        {
                                                            // 指定した種族を持っていない場合は対象外
                                                            INetReqQuests_decideQuest.SBattleUnit unitParam = charaParam.GetResponceUnit();
                                                            if (unitParam.species1 != itemEffect.target_id &&
                                                                unitParam.species2 != itemEffect.target_id &&
                                                                unitParam.species3 != itemEffect.target_id &&
                                                                unitParam.species4 != itemEffect.target_id &&
                                                                unitParam.species5 != itemEffect.target_id)
                                                            {
                                                                continue;
                                                            }
                                                        }
                                                        break;
                                                    case Game.Utility.EffectTargetType.MyPartyCondition: // 味方パーティで指定した状態異常を受けているキャラクター
                                                        {
                                                            // パーティが状態異常でない場合は対象外
                                                            if (!charaParam.CheckCondition((Game.Utility.conditionType)itemEffect.target_id)) continue;
                                                        }
                                                        break;
                                                }

                                                // 自動回復が利用可能
                                                listTarget.Add((Common.GlobalWork.PartyCharaID)charaNo);
                                            }

                                            // パーティ全員対象
                                            checkAllParty = true;
                                        }
                                        break;
                                    // Single-condition cures use mode 1. In the closing loop this
                                    // falls to the default branch, which adds a member only when
                                    // it currently has the condition.
                                    case 3:			// 毒状態治療
                                        checkCondition = Game.Utility.conditionType.Poison;
                                        effectType = 1;		// 回復は有効ならOK
                                        break;
                                    // The same mode 1 rule, applied to Paralysis.
                                    case 4:			// 麻痺状態治療
                                        checkCondition = Game.Utility.conditionType.Paralysis;
                                        effectType = 1;		// 回復は有効ならOK
                                        break;
                                    // The same mode 1 rule, applied to Runaway. Because the
                                    // category check in the closing loop compares with 4 and not
                                    // with this category, a member in Runaway is not filtered out
                                    // here.
                                    case 5:			// 錯乱状態治療
                                        checkCondition = Game.Utility.conditionType.Runaway;
                                        effectType = 1;		// 回復は有効ならOK
                                        break;
                                    // The same mode 1 rule, applied to Darkness.
                                    case 6:			// 暗闇状態治療
                                        checkCondition = Game.Utility.conditionType.Darkness;
                                        effectType = 1;		// 回復は有効ならOK
                                        break;
                                    // IDs 7, 14 and 20 share one loop. They differ only in which
                                    // ParamData check decides eligibility, and the inner switch
                                    // below chooses that check.
                                    case 7:			// 何かしらの状態異常治療
                                    case 14:		// 状態異常減少
                                    case 20:		// 属性変化減少（マスタの分類は７と同じ状態異常治療）
                                        {
                                            // 状態異常・属性変化を受けているキャラが対象
                                            for (int charaNo = 0; charaNo < 5; charaNo++)
                                            {
                                                // 死亡している場合は無効
                                                charaParam = GetCharaParam(usePartySide, (Common.GlobalWork.PartyCharaID)charaNo);
                                                // Disabled slots are skipped before any condition
                                                // check.
                                                if (!charaParam.enable) continue;
                                                // Dead members are never targets of these cures.
                                                if (charaParam.dead) continue;

                                                // The same per-member target filter; a rejected
                                                // member skips the check switch below.
                                                switch ((Game.Utility.EffectTargetType)itemEffect.target_type)
                                                {
                                                    case Game.Utility.EffectTargetType.MyPartyOne:		// 味方１キャラクターを指定
                                                    case Game.Utility.EffectTargetType.MyPartyAll:      // 味方パーティ全体
                                                        break;
                                                    case Game.Utility.EffectTargetType.MyPartyAttribue: // 味方パーティの指定した属性キャラ全員
                                                        {
                                                            // 選ばれたキャラの属性と同じキャラでない場合は対象外
                                                            if (charaParam.GetResponceUnit().attribute != itemEffect.target_id) continue;
                                                        }
                                                        break;
                                                    case Game.Utility.EffectTargetType.MyPartySpecies:  // 味方パーティで指定した種族を持つキャラ全員
                                                        {
                                                            // 指定した種族を持っていない場合は対象外
                                                            INetReqQuests_decideQuest.SBattleUnit unitParam = charaParam.GetResponceUnit();
                                                            if (unitParam.species1 != itemEffect.target_id &&
                                                                unitParam.species2 != itemEffect.target_id &&
                                                                unitParam.species3 != itemEffect.target_id &&
                                                                unitParam.species4 != itemEffect.target_id &&
                                                                unitParam.species5 != itemEffect.target_id)
                                                            {
                                                                continue;
                                                            }
                                                        }
                                                        break;
                                                    case Game.Utility.EffectTargetType.MyPartyCondition: // 味方パーティで指定した状態異常を受けているキャラクター
                                                        {
                                                            // パーティが状態異常でない場合は対象外
                                                            if (!charaParam.CheckCondition((Game.Utility.conditionType)itemEffect.target_id)) continue;
                                                }
                                                        break;
                                                }


                                                // 7 uses CheckConditionAbnormal, 14 uses
                                                // CheckCondition_S_Abnormal, and 20 uses
                                                // CheckCondition_S_Change. A member that fails its
                                                // check is simply not added.
                                                switch (itemEffect.local_id)
                                                {
                                                    case 7:
                                                        if (charaParam.CheckConditionAbnormal()) listTarget.Add((Common.GlobalWork.PartyCharaID)charaNo);
                                                        break;
                                                    case 14:
                                                        if (charaParam.CheckCondition_S_Abnormal()) listTarget.Add((Common.GlobalWork.PartyCharaID)charaNo);
                                                        break;
                                                    case 20:
                                                        if (charaParam.CheckCondition_S_Change()) listTarget.Add((Common.GlobalWork.PartyCharaID)charaNo);
                                                        break;
                                                }
                                            }

                                            // パーティ全員対象
                                            checkAllParty = true;
                                        }
                                        // checkAllParty was set above, so the closing loop is
                                        // skipped.
                                        break;
                                    // Cumulative recovery is mode 3 on HpAutoRecovery, so the
                                    // item's rate and turns are weighed against any existing one.
                                    case 8:		// 累積回復
                                        checkCondition = Game.Utility.conditionType.HpAutoRecovery;
                                        effectType = 3;		// レートも同じか
                                        break;

                                    // IDs 10 to 13 each map to one S_ condition and use mode 1, so
                                    // the member must currently have that condition.
                                    case 10:	// 束縛状態治療
                                        checkCondition = Game.Utility.conditionType.S_Poison;
                                        effectType = 1;		// 回復は有効ならOK
                                        break;
                                    // The same mode 1 rule, applied to S_Paralysis.
                                    case 11:		// 恐怖状態治療
                                        checkCondition = Game.Utility.conditionType.S_Paralysis;
                                        effectType = 1;		// 回復は有効ならOK
                                        break;
                                    // The same mode 1 rule, applied to S_Runaway.
                                    case 12:		// 気絶状態治療
                                        checkCondition = Game.Utility.conditionType.S_Runaway;
                                        effectType = 1;		// 回復は有効ならOK
                                        break;
                                    // The same mode 1 rule, applied to S_Darkness.
                                    case 13:		// S暗闇状態治療
                                        checkCondition = Game.Utility.conditionType.S_Darkness;
                                        effectType = 1;		// 回復は有効ならOK
                                        break;
                                    // IDs 15 to 19 map in turn to Burns, Frostbite, Lacerations,
                                    // ElectricShock and Corrosion, all in mode 1.
                                    case 15:		// 火傷状態治療
                                        checkCondition = Game.Utility.conditionType.Burns;
                                        effectType = 1;		// 回復は有効ならOK
                                        break;
                                    case 16:		// 凍傷状態治療
                                        checkCondition = Game.Utility.conditionType.Frostbite;
                                        effectType = 1;		// 回復は有効ならOK
                                        break;
                                    case 17:		// 裂傷状態治療
                                        checkCondition = Game.Utility.conditionType.Lacerations;
                                        effectType = 1;		// 回復は有効ならOK
                                        break;
                                    case 18:		// 電撃状態治療
                                        checkCondition = Game.Utility.conditionType.ElectricShock;
                                        effectType = 1;		// 回復は有効ならOK
                                        break;
                                    case 19:		// 腐食状態治療
                                        checkCondition = Game.Utility.conditionType.Corrosion;
                                        effectType = 1;		// 回復は有効ならOK
                                        break;
                                }
                            }
                            break;
                        // Gauge: every local_id except 1 and 2 goes through the default loop. That
                        // loop requires a usable skill gauge that is not yet full.
                        case Game.Utility.EffectCategoryType.Gauge:			// ゲージ回復
                            {
                                switch (itemEffect.local_id)
                                {
                                    // Default covers local_id 0 and any unknown ID.
                                    default:
                                        // パーティ全員対象
                                        // 逃走状態以外は使用可能
                                        for (int charaNo = 0; charaNo < 5; charaNo++)
                                        {
                                            // 死亡している場合は無効
                                            charaParam = GetCharaParam(usePartySide, (Common.GlobalWork.PartyCharaID)charaNo);
                                            // Disabled slots are skipped before their conditions
                                            // are read.
                                            if (!charaParam.enable) continue;
                                            // Dead members are skipped.
                                            if (charaParam.dead) continue;
                                            // Members in Runaway or S_Runaway are rejected before
                                            // the target filter, whichever target type the item
                                            // has.
                                            if (charaParam.CheckCondition(Game.Utility.conditionType.Runaway) ||
                                                charaParam.CheckCondition(Game.Utility.conditionType.S_Runaway)) continue;

                                            // The same per-member target filter as elsewhere.
                                            switch ((Game.Utility.EffectTargetType)itemEffect.target_type)
                                            {
                                                case Game.Utility.EffectTargetType.MyPartyOne:		// 味方１キャラクターを指定
                                                case Game.Utility.EffectTargetType.MyPartyAll:      // 味方パーティ全体
                                                    break;
                                                case Game.Utility.EffectTargetType.MyPartyAttribue: // 味方パーティの指定した属性キャラ全員
                                                    {
                                                        // 選ばれたキャラの属性と同じキャラでない場合は対象外
                                                        if (charaParam.GetResponceUnit().attribute != itemEffect.target_id) continue;
                                                    }
                                                    break;
                                                case Game.Utility.EffectTargetType.MyPartySpecies:  // 味方パーティで指定した種族を持つキャラ全員
                                                    {
                                                        // 指定した種族を持っていない場合は対象外
                                                        INetReqQuests_decideQuest.SBattleUnit unitParam = charaParam.GetResponceUnit();
                                                        if (unitParam.species1 != itemEffect.target_id &&
                                                            unitParam.species2 != itemEffect.target_id &&
                                                            unitParam.species3 != itemEffect.target_id &&
                                                            unitParam.species4 != itemEffect.target_id &&
                                                            unitParam.species5 != itemEffect.target_id)
                                                        {
                                                            continue;
                                                        }
                                                    }
                                                    break;
                                                case Game.Utility.EffectTargetType.MyPartyCondition: // 味方パーティで指定した状態異常を受けているキャラクター
                                                    {
                                                        // パーティが状態異常でない場合は対象外
                                                        if (!charaParam.CheckCondition((Game.Utility.conditionType)itemEffect.target_id)) continue;
                                                    }
                                                    break;
                                            }

                                            // スキルゲージが対象で、ゲージが満タンでなければ使用可能
                                            if (charaParam.IsSkillGaugeEnable())
                                            {
                                                if (!charaParam.IsSpMax())
                                                {
                                                    listTarget.Add((Common.GlobalWork.PartyCharaID)charaNo);
                                                }
                                            }
                                        }

                                        // パーティ全員対象
                                        checkAllParty = true;
                                        // Because this is set, the closing loop does not revisit
                                        // the party.
                                        break;
                                    // The two cumulative gauge effects are mode 3, on
                                    // SkillGaugeAddUp and SkillGaugeAutoAdd respectively.
                                    case 1:		// 累積スキルゲージ増幅
                                        checkCondition = Game.Utility.conditionType.SkillGaugeAddUp;
                                        effectType = 3;		// レートも同じか
                                        break;
                                    case 2:		// 累積スキルゲージ回復
                                        checkCondition = Game.Utility.conditionType.SkillGaugeAutoAdd;
                                        effectType = 3;		// レートも同じか
                                        break;
                                }
                            }
                            break;
                        // Condition-add items: local_id 1 to 7 pick a specific AttributeAdd
                        // condition. 0 and any other ID fall to default, which tests
                        // AttributeAddPoison. All of them use mode 3.
                        case Game.Utility.EffectCategoryType.ConditionAdd:	// 状態異常付加
                            {
                                switch (itemEffect.local_id)
                                {
                                    // The default doubles as the case for local_id 0.
                                    default:
                                        checkCondition = Game.Utility.conditionType.AttributeAddPoison;
                                        effectType = 3;		// レートも同じか
                                        break;
                                    case 1:
                                        checkCondition = Game.Utility.conditionType.AttributeAddParalysis;
                                        effectType = 3;		// レートも同じか
                                        break;
                                    case 2:
                                        checkCondition = Game.Utility.conditionType.AttributeAddRunaway;
                                        effectType = 3;		// レートも同じか
                                        break;
                                    case 3:
                                        checkCondition = Game.Utility.conditionType.AttributeAddDarkness;
                                        effectType = 3;		// レートも同じか
                                        break;
                                    case 4:
                                        checkCondition = Game.Utility.conditionType.AttributeAdd_S_Poison;
                                        effectType = 3;		// レートも同じか
                                        break;
                                    case 5:
                                        checkCondition = Game.Utility.conditionType.AttributeAdd_S_Paralysis;
                                        effectType = 3;		// レートも同じか
                                        break;
                                    case 6:
                                        checkCondition = Game.Utility.conditionType.AttributeAdd_S_Runaway;
                                        effectType = 3;		// レートも同じか
                                        break;
                                    case 7:
                                        checkCondition = Game.Utility.conditionType.AttributeAdd_S_Darkness;
                                        effectType = 3;		// レートも同じか
                                        break;
                                }
                            }
                            break;
                        // Condition-avoid items: local_id 1 to 9 each pick one Avoid condition. 0
                        // and any other ID default to AvoidPoison. All of them use mode 3.
                        case Game.Utility.EffectCategoryType.ConditionAvoid:	// 状態異常回避上昇
                            {
                                switch (itemEffect.local_id)
                                {
                                    // The default doubles as the case for local_id 0.
                                    default:
                                        checkCondition = Game.Utility.conditionType.AvoidPoison;
                                        effectType = 3;		// レートも同じか
                                        break;
                                    case 1:
                                        checkCondition = Game.Utility.conditionType.AvoidParalysis;
                                        effectType = 3;		// レートも同じか
                                        break;
                                    case 2:
                                        checkCondition = Game.Utility.conditionType.AvoidRunaway;
                                        effectType = 3;		// レートも同じか
                                        break;
                                    case 3:
                                        checkCondition = Game.Utility.conditionType.AvoidDarkness;
                                        effectType = 3;		// レートも同じか
                                        break;
                                    case 4:
                                        checkCondition = Game.Utility.conditionType.AvoidAbnormalCondition;
                                        effectType = 3;		// レートも同じか
                                        break;
                                    case 5:
                                        checkCondition = Game.Utility.conditionType.Avoid_S_Poison;
                                        effectType = 3;		// レートも同じか
                                        break;
                                    case 6:
                                        checkCondition = Game.Utility.conditionType.Avoid_S_Paralysis;
                                        effectType = 3;		// レートも同じか
                                        break;
                                    case 7:
                                        checkCondition = Game.Utility.conditionType.Avoid_S_Runaway;
                                        effectType = 3;		// レートも同じか
                                        break;
                                    case 8:
                                        checkCondition = Game.Utility.conditionType.Avoid_S_Darkness;
                                        effectType = 3;		// レートも同じか
                                        break;
                                    case 9:
                                        checkCondition = Game.Utility.conditionType.Avoid_S_AbnormalCondition;
                                        effectType = 3;		// レートも同じか
                                        break;
                                }
                            }
                            break;
                        // Status-change items: local_id 1 to 8 pick a buff or debuff in mode 3. 0
                        // and any other ID mark the whole party and add no one.
                        case Game.Utility.EffectCategoryType.StatusChange:	// 状態変化スキル
                            {
                                switch (itemEffect.local_id)
                                {
                                    // This is the empty-result path for local_id 0 and any unknown
                                    // ID.
                                    default:
                                        // パーティ全員対象
                                        checkAllParty = true;
                                        break;
                                    case 1:		// 攻撃力アップ
                                        checkCondition = Game.Utility.conditionType.AttackUpItem;
                                        effectType = 3;		// レートも同じか
                                        break;
                                    case 2:		// 攻撃力ダウン
                                        checkCondition = Game.Utility.conditionType.AttackDown;
                                        effectType = 3;		// レートも同じか
                                        break;
                                    case 3:		// 防御力アップ
                                        checkCondition = Game.Utility.conditionType.DefenceUpItem;
                                        effectType = 3;		// レートも同じか
                                        break;
                                    case 4:		// 防御力ダウン
                                        checkCondition = Game.Utility.conditionType.DefenceDown;
                                        effectType = 3;		// レートも同じか
                                        break;
                                    case 5:		// 抵抗力アップ
                                        checkCondition = Game.Utility.conditionType.ResilienceUp;
                                        effectType = 3;		// レートも同じか
                                        break;
                                    case 6:		// 抵抗力ダウン
                                        checkCondition = Game.Utility.conditionType.ResilienceDown;
                                        effectType = 3;		// レートも同じか
                                        break;
                                    case 7:		// クリティカル率アップ
                                        checkCondition = Game.Utility.conditionType.CriticalRateUp;
                                        effectType = 3;		// レートも同じか
                                        break;
                                    case 8:		// クリティカル率ダウン
                                        checkCondition = Game.Utility.conditionType.CriticalRateDown;
                                        effectType = 3;		// レートも同じか
                                        break;
                                }
                            }
                            break;
                        // Drop-up items: 0 and 1 are checked in mode 3. 2 to 4 and any other ID
                        // mark the whole party, so the list stays empty.
                        case Game.Utility.EffectCategoryType.DropUp:		// ドロップアップスキル
                            {
                                switch (itemEffect.local_id)
                                {
                                    default:
                                        // パーティ全員対象
                                        checkAllParty = true;
                                        break;
                                    case 0: // ハートクリスタルドロップ率アップ
                                        checkCondition = Game.Utility.conditionType.HeartCrystalRateUp;
                                        effectType = 3;		// レートも同じか
                                        break;
                                    case 1: // スキルクリスタルドロップ率アップ
                                        checkCondition = Game.Utility.conditionType.SkillCrystalRateUp;
                                        effectType = 3;		// レートも同じか
                                        break;
                                    case 2: // ゴールドドロップ率アップ
                                    // 2, 3 and 4 share the default's behaviour, with no member
                                    // added.
                                    case 3: // 経験値ドロップ率アップ
                                    case 4: // アイテムドロップ率アップ
                                        // パーティ全員対象
                                        checkAllParty = true;
                                        break;
                                }
                            }
                            break;
                        // The fixed-attribute-damage condition is chosen by offset from
                        // AttributeFixRed.
                        case Game.Utility.EffectCategoryType.AttributeFix:	// 自属性ダメージ固定化
                            {
                                // The cast through int adds local_id to the enum's numeric value.
                                // For example, local_id 3 tests the member three places after
                                // AttributeFixRed.
                                checkCondition = (Game.Utility.conditionType)((int)Game.Utility.conditionType.AttributeFixRed + itemEffect.local_id);
                                effectType = 3;		// レートも同じか
                            }
                            break;
                        // The attribute-damage-up condition is chosen by offset from
                        // AttributeRedDamageUp.
                        case Game.Utility.EffectCategoryType.AttributeDamageUp:	// 指定属性ダメージアップ
                            {
                                // This offset works the same way as for AttributeFix, so the enum
                                // order of these members must track local_id.
                                checkCondition = (Game.Utility.conditionType)((int)Game.Utility.conditionType.AttributeRedDamageUp + itemEffect.local_id);
                                effectType = 3;		// レートも同じか
                            }
                            break;
                        // Each of the eight species categories maps one-to-one to the condition of
                        // the same name, in mode 3, and local_id is not read.
                        case Game.Utility.EffectCategoryType.SpeciesDamageUp1:	// 指定種族ダメージアップ
                            checkCondition = Game.Utility.conditionType.SpeciesDamageUp1;
                            effectType = 3;		// レートも同じか
                            break;
                        case Game.Utility.EffectCategoryType.SpeciesDamageUp2:	// 指定種族ダメージアップ
                            checkCondition = Game.Utility.conditionType.SpeciesDamageUp2;
                            effectType = 3;		// レートも同じか
                            break;
                        case Game.Utility.EffectCategoryType.SpeciesDamageUp3:	// 指定種族ダメージアップ
                            checkCondition = Game.Utility.conditionType.SpeciesDamageUp3;
                            effectType = 3;		// レートも同じか
                            break;
                        case Game.Utility.EffectCategoryType.SpeciesDamageUp4:	// 指定種族ダメージアップ
                            checkCondition = Game.Utility.conditionType.SpeciesDamageUp4;
                            effectType = 3;		// レートも同じか
                            break;
                        case Game.Utility.EffectCategoryType.SpeciesDamageUp5:	// 指定種族ダメージアップ
                            checkCondition = Game.Utility.conditionType.SpeciesDamageUp5;
                            effectType = 3;		// レートも同じか
                            break;
                        case Game.Utility.EffectCategoryType.SpeciesDamageUp6:	// 指定種族ダメージアップ
                            checkCondition = Game.Utility.conditionType.SpeciesDamageUp6;
                            effectType = 3;		// レートも同じか
                            break;
                        case Game.Utility.EffectCategoryType.SpeciesDamageUp7:	// 指定種族ダメージアップ
                            checkCondition = Game.Utility.conditionType.SpeciesDamageUp7;
                            effectType = 3;		// レートも同じか
                            break;
                        case Game.Utility.EffectCategoryType.SpeciesDamageUp8:	// 指定種族ダメージアップ
                            checkCondition = Game.Utility.conditionType.SpeciesDamageUp8;
                            effectType = 3;		// レートも同じか
                            break;
                        // Damage-up-on-condition maps to one condition in mode 3, and local_id is
                        // not read.
                        case Game.Utility.EffectCategoryType.ConditionDamageUp:	// 状態異常時ダメージアップ
                            checkCondition = Game.Utility.conditionType.ConditionDamageUp;
                            effectType = 3;		// レートも同じか
                            break;
                        // Attribute-change items: local_id 1 to 4 pick Frostbite, Lacerations,
                        // ElectricShock or Corrosion. 0 and any other ID default to Burns. All of
                        // them use mode 3.
                        case Game.Utility.EffectCategoryType.S_ChangeAdd:	// 属性変化
                            {
                                switch (itemEffect.local_id)
                                {
                                    // The default doubles as the case for local_id 0.
                                    default:
                                        checkCondition = Game.Utility.conditionType.Burns;
                                        effectType = 3;		// レートも同じか
                                        break;
                                    case 1:
                                        checkCondition = Game.Utility.conditionType.Frostbite;
                                        effectType = 3;		// レートも同じか
                                        break;
                                    case 2:
                                        checkCondition = Game.Utility.conditionType.Lacerations;
                                        effectType = 3;		// レートも同じか
                                        break;
                                    case 3:
                                        checkCondition = Game.Utility.conditionType.ElectricShock;
                                        effectType = 3;		// レートも同じか
                                        break;
                                    case 4:
                                        checkCondition = Game.Utility.conditionType.Corrosion;
                                        effectType = 3;		// レートも同じか
                                        break;
                                }
                            }
                            break;
                    }

                    // Rate and turns are needed only by mode 3, so they are read from the effect
                    // just for that mode.
                    if (effectType == 3)
                    {
                        // param is stored scaled by 10000. For example, 15000 becomes 1.5 and 2500
                        // becomes 0.25, which keeps four decimal places.
                        effectValue = itemEffect.param / 10000.0f;	// 倍率は小数４桁まで
                        // turn_cnt is compared below with the turns an existing buff has left.
                        effectTurn = itemEffect.turn_cnt;
                    }
#endregion

                    // This loop runs only when no branch built the list itself. It applies
                    // checkCondition and effectType to every enabled, living member.
                    if (!checkAllParty)
                    {
                        // パーティ全員対象でなければ、対象になっているか個別にチェック
                        for (int charaNo = 0; charaNo < 5; charaNo++)
                        {
                            // Each slot's state is fetched afresh for the generic check.
                            charaParam = GetCharaParam(usePartySide, (Common.GlobalWork.PartyCharaID)charaNo);
                            // Disabled slots are skipped.
                            if (!charaParam.enable) continue;
                            // Dead members are never targets on this path.
                            if (charaParam.dead) continue;

                            // The same attribute, species and condition filter as in the branch
                            // loops.
                            switch ((Game.Utility.EffectTargetType)itemEffect.target_type)
                            {
                                case Game.Utility.EffectTargetType.MyPartyOne:		// 味方１キャラクターを指定
                                case Game.Utility.EffectTargetType.MyPartyAll:      // 味方パーティ全体
                                    break;
                                case Game.Utility.EffectTargetType.MyPartyAttribue: // 味方パーティの指定した属性キャラ全員
                    {
                        // 選ばれたキャラの属性と同じキャラでない場合は対象外
                        if (charaParam.GetResponceUnit().attribute != itemEffect.target_id) continue;
                    }
                                    break;
                                case Game.Utility.EffectTargetType.MyPartySpecies:  // 味方パーティで指定した種族を持つキャラ全員
                      {
                        // 指定した種族を持っていない場合は対象外
                        INetReqQuests_decideQuest.SBattleUnit unitParam = charaParam.GetResponceUnit();
                        // A member stays if any of its five species fields equals target_id.
                        if (unitParam.species1 != itemEffect.target_id &&
                            unitParam.species2 != itemEffect.target_id &&
                            unitParam.species3 != itemEffect.target_id &&
                            unitParam.species4 != itemEffect.target_id &&
                            unitParam.species5 != itemEffect.target_id)
                        {
                            // This continue moves to the next slot, so condition checks never run
                            // for a member that fails the filter.
                            continue;
                        }
                      }
                                    break;
                                case Game.Utility.EffectTargetType.MyPartyCondition: // 味方パーティで指定した状態異常を受けているキャラクター
                            {
                                // パーティが状態異常でない場合は対象外
                                if (!charaParam.CheckCondition((Game.Utility.conditionType)itemEffect.target_id)) continue;
                            }
                                    break;
                            }

                            // 逃走状態の場合は使用不可能
                            if (itemEffect.category == 4 &&
                                (charaParam.CheckCondition(Game.Utility.conditionType.Runaway) ||
                                charaParam.CheckCondition(Game.Utility.conditionType.S_Runaway)))
                            {
                                // When the raw category value is 4, members in Runaway or
                                // S_Runaway are dropped. For other category values these two
                                // conditions do not block targeting on this path.
                                continue;
                            }

                            // チェック条件がなければ対象キャラに加える
                            if (checkCondition == Game.Utility.conditionType.None)
                            {
                                // スクリーンの管理キャラが対象に加わる
                                listTarget.Add((Common.GlobalWork.PartyCharaID)charaNo);
                            }
                            else	// チェック条件がある
                            {
                                // The mode decides how the member's current state of
                                // checkCondition is judged.
                                switch (effectType)
                                {
                                    // Modes 0 and 1 land here, and 1 is the mode every
                                    // single-condition cure sets. The member is added only if it
                                    // already has checkCondition.
                                    default:
                                        // 追加
                                        if (charaParam.CheckCondition(checkCondition))
                                        {
                                            // 条件を持っていれば対象に加える
                                            listTarget.Add((Common.GlobalWork.PartyCharaID)charaNo);
                                        }
                                        break;
                                    // Mode 2 is the reverse: only members without the condition
                                    // are added, and rate and turns are ignored.
                                    case 2:
                                        // 削除
                                        if (!charaParam.CheckCondition(checkCondition))
                                        {
                                            // 条件を持っていなければ対象に加える
                                            listTarget.Add((Common.GlobalWork.PartyCharaID)charaNo);
                                        }
                                        break;
                                    // Mode 3 adds a member who lacks the condition outright. A
                                    // member who has it is added only if the item would change its
                                    // rate or extend its remaining turns.
                                    case 3:
                                        {
                                            // 更新
                                            if (!charaParam.CheckCondition(checkCondition))
                                            {
                                                // 条件を持っていない　追加しか出来ない
                                                listTarget.Add((Common.GlobalWork.PartyCharaID)charaNo);
                                            }
                                            else
                                            {
                                                // 条件を持っている
                                                ConditionParam buffParam = charaParam.GetConditionParam(checkCondition);
                                                // The float rates are compared exactly. A stored
                                                // rate of 1.2 against an item rate of 1.5 adds the
                                                // member whatever the turns are, while equal rates
                                                // fall through to the turn check.
                                                if (effectValue != buffParam.rate)
                                                {
                                                    listTarget.Add((Common.GlobalWork.PartyCharaID)charaNo);
                                                }
                                                else
                                                {
                                                    // 残りターンよりも付加ターンが大きい場合上書き
                                                    if (effectTurn > (buffParam.turnMax - buffParam.turnNow))
                                                    {
                                                        // Example: turnMax 5 and turnNow 3 leave 2 turns. An
                                                        // item with turn_cnt 3 adds the member. One with
                                                        // turn_cnt 2 does not, because 2 > 2 is false.
                                                        listTarget.Add((Common.GlobalWork.PartyCharaID)charaNo);
                                                    }
                                                }
                                            }
                                        }
                                        break;
                                }
                            }
                        }
                    }
                }
                // Every ally target type ends here, whether the list was built by a branch loop,
                // by the closing loop, or left empty.
                break;
        }

        // Slot IDs come back in ascending order, because every loop walks slots 0 to 4 in that
        // order.
        return listTarget;
    }

}
