/*
 * Drives the battle's attack phase for every party slot: turn-wide batch actions, the skill-combo
 * order list, and attack start for player, AI and target-designated attacks. AttackStart is the
 * core. It checks whether the character may act and picks the attack kind and targets. It then
 * reads the effect list from the server unit data, sets the motion IDs and works out the movement
 * end point and direction. It hands the effects and targets to the damage manager before starting
 * the character's attack. The touch methods form a small state machine: AttackInputStart, then
 * AttackInput each frame, then GetAttackInputIf on release, which turns the gesture into an
 * attack, skill, guard or cancel.
 */
using UnityEngine;
using static Common.GlobalWork;
using static Game.Utility;
using Game;
using System.Collections.Generic;
using System;

/// <summary>
/// キャラ全体管理クラス
/// </summary>
public partial class GameCharaManager : GameManagerBase {

    /// <summary>
    /// カムバック開始処理
    /// </summary>
    public void ComebackStartAll(PartySideType partySide) {
        // Every slot up to PartyCharaID.Max is told to come back, including disabled and dead
        // ones, so each character object must handle that itself.
        for (int i = 0; i < (int)PartyCharaID.Max; ++i) {
            GetCharaBaseObjectLocation(partySide, (PartyCharaID)i).ComebackStart();
        }
    }

    /// <summary>
    /// Only the player side advances, and disabled or dead slots are skipped.
    /// </summary>
    public void AdvanceMoveStartAll() {
        for (int i = 0; i < (int)PartyCharaID.Max; ++i) {
            GameCharaStatus.ParamData charaParam = GetCharaParam(PartySideType.Player, (PartyCharaID)i);
            if (!charaParam.enable) continue;
            if (charaParam.dead) continue;
            GetCharaBaseObjectLocation(PartySideType.Player, (PartyCharaID)i).AdvanceMoveStart();
        }
    }

    /// <summary>
    /// The list is both the combo count and the order of the characters who used a skill, so
    /// clearing it resets both.
    /// </summary>
    public void ResetSkillCombo() {
        m_skillPartyCharaIdList.Clear();
    }

    /// <summary>
    /// The time argument is not stored; only the character is appended, in call order, so
    /// GetSkillCharaId(0) is the first skill user of the combo.
    /// </summary>
    public void IncrementSkillCombo(float time, PartyCharaID partyCharaId) {
        m_skillPartyCharaIdList.Add(partyCharaId);
    }

    public int GetSkillCombo() {
        return m_skillPartyCharaIdList.Count;
    }

    /// <summary>
    /// comboIndex must be below GetSkillCombo(); the list indexer throws otherwise.
    /// </summary>
    public PartyCharaID GetSkillCharaId(int comboIndex) {
        return m_skillPartyCharaIdList[comboIndex];
    }

    /// <summary>
    /// ターン終了ダメージ処理
    /// </summary>
    public void TurnEndDamage(PartySideType partySide, bool targetAllDead) {
        for (int i = 0; i < (int)PartyCharaID.Max; ++i) {
            // Each slot gets its own random factor between 0.5 and 1.2, so characters do not react
            // in lockstep.
            GetCharaBaseObjectLocation(partySide, (PartyCharaID)i).TurnEndDamage(UnityEngine.Random.Range(0.5f, 1.2f), targetAllDead);
        }
    }

    /// <summary>
    /// Returns true only once every slot reports its turn-end damage is done, and stops at the
    /// first slot that has not finished, so callers poll this each frame.
    /// </summary>
    public bool TurnEndDamageEnd(PartySideType partySide) {
        for (int i = 0; i < (int)PartyCharaID.Max; ++i) {
            if (!GetCharaBaseObjectLocation(partySide, (PartyCharaID)i).TurnEndDamageEnd()) {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 麻痺専用ダメージ処理
    /// </summary>
    public void ParalysisStart(PartySideType partySide) {
        // Like ComebackStartAll, this is sent to every slot regardless of enable or dead flags.
        for (int i = 0; i < (int)PartyCharaID.Max; ++i) {
            GetCharaBaseObjectLocation(partySide, (PartyCharaID)i).ParalysisStart();
        }
    }

    /// <summary>
    /// 顔全消し
    /// </summary>
    public void AllClearFace(PartySideType partySide) {
        for (int i = 0; i < (int)PartyCharaID.Max; ++i) {
            GameCharaStatus.ParamData charaParam = GetCharaParam(partySide, (PartyCharaID)i);
            if (!charaParam.enable) continue;
            if (charaParam.dead) continue;
            ChangeFace(partySide, (PartyCharaID)i, FaceType.Default);
        }
    }

    /// <summary>
    /// Scales the attack wait timer of every live, enabled character. Slots whose last recorded
    /// spAttackNum is 5 or more are left alone; 5 is the value that makes AttackStart pick the
    /// Special attack.
    /// </summary>
    public void AllAttackWaitTimerMul(PartySideType partySide, float rate) {
        for (int i = 0; i < (int)PartyCharaID.Max; ++i) {
            GameCharaStatus.ParamData charaParam = GetCharaParam(partySide, (PartyCharaID)i);
            if (!charaParam.enable) continue;
            if (charaParam.dead) continue;
            // spAttackNum is the value stored by the latest AttackStart, so it describes the
            // previous attack, not the next one.
            if (charaParam.attackData.spAttackNum < 5) {
                charaParam.GetCharaBaseObj().AttackWaitTimerMul(rate);
            }
        }
    }

    /// <summary>
    /// Both this and AllFwMotion loop their motion with a 0.2 blend time and skip disabled or dead
    /// slots.
    /// </summary>
    public void AllMoveMotion(PartySideType partySide) {
        for (int i = 0; i < (int)PartyCharaID.Max; ++i) {
            GameCharaStatus.ParamData charaParam = GetCharaParam(partySide, (PartyCharaID)i);
            if (!charaParam.enable) continue;
            if (charaParam.dead) continue;
            SetMotion(partySide, (PartyCharaID)i, MotionID.Move, UnityEngine.WrapMode.Loop, 0.2f);
        }
    }

    public void AllFwMotion(PartySideType partySide) {
        for (int i = 0; i < (int)PartyCharaID.Max; ++i) {
            GameCharaStatus.ParamData charaParam = GetCharaParam(partySide, (PartyCharaID)i);
            if (!charaParam.enable) continue;
            if (charaParam.dead) continue;
            SetMotion(partySide, (PartyCharaID)i, MotionID.Fw, UnityEngine.WrapMode.Loop, 0.2f);
        }
    }

    /// <summary>
    /// 合体パターン確定防虫
    /// 実態はお祖末な防虫なりねー
    /// </summary>
    public void DecisionCombinationLastChara(PartySideType partySide) {
        // With the list already holding one entry per party slot, or fewer than two entries,
        // nothing is checked.
        if (m_skillPartyCharaIdList.Count >= (int)PartyCharaID.Max) {
            return;
        }
        // So the check runs only when 2 to Max-1 skill users are recorded, for example three
        // entries out of five slots.
        if (m_skillPartyCharaIdList.Count <= 1) {
            return;
        }
        // 最後の2キャラ
        int index1 = m_skillPartyCharaIdList.Count - 2;
        int index2 = m_skillPartyCharaIdList.Count - 1;
        // The combo list holds party IDs, and GetCharaLocation maps each to a slot. For a list
        // [Member1, Member3, Member2], the pair checked is Member3 (index 1) and Member2 (index
        // 2).
        PartyCharaID id1 = GetCharaLocation(partySide, m_skillPartyCharaIdList[index1]);
        PartyCharaID id2 = GetCharaLocation(partySide, m_skillPartyCharaIdList[index2]);
        // 最後のキャラのみ確定しないなら確定防虫
        GameCharaStatus.ParamData charaParam1 = GetCharaParamOrigin(partySide, id1);
        GameCharaStatus.ParamData charaParam2 = GetCharaParamOrigin(partySide, id2);
        // The first of the pair confirms a combination with the second at position 0 while the
        // second does not confirm with the first at position 1. Only that one-sided case resets
        // the first character's combination and logs an error; the reverse mismatch is left as is.
        if (charaParam1.charaObj.DecisionCombination(id2, 0) && !charaParam2.charaObj.DecisionCombination(id1, 1)) {
            charaParam1.charaObj.ResetCombination();
            DebugLog.PrintError("Combination param mismatch.", DebugLog.Category.ALL);
        }
    }

    /// <summary>
    /// 攻撃開始
    /// プレイヤー攻撃用、会話・アビリティ攻撃用、AI攻撃用の3つから呼ばれます
    /// </summary>
    /// <param name="partySide">陣営</param>
    /// <param name="partyCharaId">キャラID</param>
    /// <param name="startWait">攻撃開始時間</param>
    /// <param name="sp">SP攻撃かどうか</param>
    /// <param name="spNum">SP番号</param>
    /// <param name="ai">AI攻撃かどうか</param>
    private bool AttackStart(PartySideType partySide, PartyCharaID partyCharaId, float startWait, bool sp, int spNum, bool ai, AttackId atkId = AttackId.Max, List<PartyCharaID> tgtList = null) {
        // Returns false without side effects when the character is disabled, dead, already
        // attacking, or finished with its attack count. A true result means the attack or an AI
        // guard was started.
        GameCharaStatus.ParamData charaParam = GetCharaParam(partySide, partyCharaId);
        // 生存キャラ？
        if (!charaParam.enable) return false;
        // 死亡してない？
        if (charaParam.dead) return false;
        // 攻撃
        if (charaParam.attackData.attackEnd && charaParam.attackData.attackNumNow >= charaParam.attackData.attackNumMax) return false;
        // The attackEnd/attackNumNow check above only rejects when both hold. With attackNumMax
        // set to 1 by InitAttackNumAll, a finished attack blocks further attacks until the counts
        // are reset.
        if (charaParam.attackData.attackNow) return false;
        charaParam.attackData.attackNow = false;
        charaParam.attackData.attackEnd = false;
        GameCharaBase charaBase = GetCharaBaseObjectLocation(partySide, partyCharaId);
        AttackId _atkId;
        List<PartyCharaID> attackTargetPartyCharaIds;
        // Both an attack ID and a target list mark a designated attack. It skips all target
        // selection and is then treated as AI, so the AI history at the end is recorded for it
        // too.
        if (atkId != AttackId.Max && tgtList != null) {
            _atkId = atkId;
            attackTargetPartyCharaIds = tgtList;
            ai = true;
        } else {
            attackTargetPartyCharaIds = new List<PartyCharaID>();
            // The AI fills both the attack ID and the target list by ref. A runaway condition uses
            // a separate decision routine.
            if (ai) {
                _atkId = AttackId.Normal;
                GameCharaAIBase aiData = charaBase.GetAiData();
                if (charaParam.CheckCondition(conditionType.Runaway) || charaParam.CheckCondition(conditionType.S_Runaway)) {
                    // 逃げた状態
                    aiData.AttackActionRunaway(ref _atkId, ref attackTargetPartyCharaIds);
                } else {
                    // 通常
                    aiData.AttackAction(ref _atkId, ref attackTargetPartyCharaIds);
                }
                // An AI guard goes to GuardStart and reports success. No attack data, SP or damage
                // is set for it.
                if (_atkId == AttackId.Guard) {
                    GuardStart(partySide, partyCharaId, 0.0f);
                    return true;
                }

                if (attackTargetPartyCharaIds == null || attackTargetPartyCharaIds.Count == 0) {
                    return false;
                }
                // For AI attacks, the caller's sp flag is replaced by whatever IsSp says about the
                // chosen attack.
                sp = IsSp(_atkId);
            } else {
                if (sp) {
                    // A manual skill becomes Special only when spNum is 5 or more and the unit
                    // actually has a special skill. Otherwise it is Skill_1, for example when
                    // spNum is 5 but special_skill is null.
                    if (spNum >= 5 && charaParam.GetResponcePartyUnit().special_skill != null) {
                        _atkId = AttackId.Special;
                    } else {
                        _atkId = AttackId.Skill_1;
                    }
                } else {
                    _atkId = AttackId.Normal;
                }
                // When the target list comes back empty, the cockpit's current target is used if
                // there is one and it is not in its death step. Otherwise the attack does not
                // start.
                attackTargetPartyCharaIds = GetTargetList(partySide);
                if (attackTargetPartyCharaIds == null || attackTargetPartyCharaIds.Count == 0) {
                    if (m_cockpitManager.targetParam == null) {
                        return false;
                    } else {
                        if (!m_cockpitManager.targetParam.GetCharaBaseObj().IsDeadStep()) {
                            attackTargetPartyCharaIds.Add(m_cockpitManager.targetParam.GetCharaBaseObj().GetPartyId());
                        } else {
                            return false;
                        }
                    }
                }
            }
        }
        List<INetReqQuests_decideQuest.SEffect> attackEffects = null;
        uint spAttackId = 0;
        // Player characters, and both sides in Arena mode, take effects from the party unit data:
        // the normal attack, skill or special skill. Skill_2 to Skill_8 fall to the default and
        // use the normal attack's effects.
        if (partySide == PartySideType.Player || s_gamePlayMode == PlayMode.Arena) {
            switch (_atkId) {
            case AttackId.Normal:
                attackEffects = charaParam.GetResponceUnit().attack.effects;
                spAttackId = 0;
                break;
            case AttackId.Skill_1:
                INetReqQuests_decideQuest.SPartyUnit responceUnitSpecial = charaParam.GetResponcePartyUnit();
                attackEffects = responceUnitSpecial.skill.effects;
                spAttackId = responceUnitSpecial.skill.skill_id;
                break;
            case AttackId.Special:
                INetReqQuests_decideQuest.SPartyUnit responceUnitSpecial1 = charaParam.GetResponcePartyUnit();
                attackEffects = responceUnitSpecial1.special_skill.effects;
                spAttackId = responceUnitSpecial1.special_skill.skill_id;
                break;
            default:
                attackEffects = charaParam.GetResponceUnit().attack.effects;
                spAttackId = 0;
                break;
            }
        } else {
            switch(_atkId) {
            case AttackId.Normal:
            default:
                attackEffects = charaParam.GetResponceUnit().attack.effects;
                spAttackId = 0;
                break;
            case AttackId.Skill_1:
            case AttackId.Skill_2:
            case AttackId.Skill_3:
            case AttackId.Skill_4:
            case AttackId.Skill_5:
            case AttackId.Skill_6:
            case AttackId.Skill_7:
            case AttackId.Skill_8:
                // The skills list is read by position, with the index one below the attack ID's
                // enum value. A missing or too-short list turns the attack into a Normal one, so
                // the motion and movement below follow Normal too.
                int index = (int)_atkId - 1;
                INetReqQuests_decideQuest.SEnemyUnit enemyUnit = charaParam.GetResponceEnemyUnit();
                if (enemyUnit.skills == null || enemyUnit.skills.Count <= index) {
                    // スキルがない
                    _atkId = AttackId.Normal;
                    attackEffects = charaParam.GetResponceUnit().attack.effects;
                    spAttackId = 0;
                } else {
                    attackEffects = enemyUnit.skills[index].effects;
                    spAttackId = enemyUnit.skills[index].skill_id;
                }
                break;
            }
        }
        // These fields are written before any movement is calculated. spAttackId is read again
        // right below to pick the Special attack's movement type.
        charaParam.attackData.attackId = _atkId;
        charaParam.attackData.spAttackNum = spNum;
        charaParam.attackData.spAttackId = spAttackId;
        charaParam.actionHistory = s_gameScreen.ActionHistoryStart(partySide, partyCharaId, _atkId);
        // モーションでタグを仕込んでいないのでここで設定
        switch (_atkId) {
        case AttackId.Normal:
        default:
            charaParam.attackData.attackMotionId = Common.GlobalWork.MotionID.Normal_Atk;
            charaParam.attackData.attackMotionEndId = Common.GlobalWork.MotionID.Normal_AtkEnd;
            charaParam.attackData.attackMoveMotionId = Common.GlobalWork.MotionID.Normal_AtkMove;
            charaParam.attackData.attackBackMotionId = Common.GlobalWork.MotionID.Normal_AtkBack;
            break;
        case AttackId.Skill_1:
            charaParam.attackData.attackMotionId = Common.GlobalWork.MotionID.Skill_1_Atk;
            charaParam.attackData.attackMotionEndId = Common.GlobalWork.MotionID.Skill_1_AtkEnd;
            charaParam.attackData.attackMoveMotionId = Common.GlobalWork.MotionID.Skill_1_AtkMove;
            charaParam.attackData.attackBackMotionId = Common.GlobalWork.MotionID.Skill_1_AtkBack;
            break;
        case AttackId.Skill_2:
            charaParam.attackData.attackMotionId = Common.GlobalWork.MotionID.Skill_2_Atk;
            charaParam.attackData.attackMotionEndId = Common.GlobalWork.MotionID.Skill_2_AtkEnd;
            charaParam.attackData.attackMoveMotionId = Common.GlobalWork.MotionID.Skill_2_AtkMove;
            charaParam.attackData.attackBackMotionId = Common.GlobalWork.MotionID.Skill_2_AtkBack;
            break;
        case AttackId.Skill_3:
            charaParam.attackData.attackMotionId = Common.GlobalWork.MotionID.Skill_3_Atk;
            charaParam.attackData.attackMotionEndId = Common.GlobalWork.MotionID.Skill_3_AtkEnd;
            charaParam.attackData.attackMoveMotionId = Common.GlobalWork.MotionID.Skill_3_AtkMove;
            charaParam.attackData.attackBackMotionId = Common.GlobalWork.MotionID.Skill_3_AtkBack;
            break;
        case AttackId.Skill_4:
            charaParam.attackData.attackMotionId = Common.GlobalWork.MotionID.Skill_4_Atk;
            charaParam.attackData.attackMotionEndId = Common.GlobalWork.MotionID.Skill_4_AtkEnd;
            charaParam.attackData.attackMoveMotionId = Common.GlobalWork.MotionID.Skill_4_AtkMove;
            charaParam.attackData.attackBackMotionId = Common.GlobalWork.MotionID.Skill_4_AtkBack;
            break;
        case AttackId.Skill_5:
            charaParam.attackData.attackMotionId = Common.GlobalWork.MotionID.Skill_5_Atk;
            charaParam.attackData.attackMotionEndId = Common.GlobalWork.MotionID.Skill_5_AtkEnd;
            charaParam.attackData.attackMoveMotionId = Common.GlobalWork.MotionID.Skill_5_AtkMove;
            charaParam.attackData.attackBackMotionId = Common.GlobalWork.MotionID.Skill_5_AtkBack;
            break;
        case AttackId.Skill_6:
            charaParam.attackData.attackMotionId = Common.GlobalWork.MotionID.Skill_6_Atk;
            charaParam.attackData.attackMotionEndId = Common.GlobalWork.MotionID.Skill_6_AtkEnd;
            charaParam.attackData.attackMoveMotionId = Common.GlobalWork.MotionID.Skill_6_AtkMove;
            charaParam.attackData.attackBackMotionId = Common.GlobalWork.MotionID.Skill_6_AtkBack;
            break;
        case AttackId.Skill_7:
            charaParam.attackData.attackMotionId = Common.GlobalWork.MotionID.Skill_7_Atk;
            charaParam.attackData.attackMotionEndId = Common.GlobalWork.MotionID.Skill_7_AtkEnd;
            charaParam.attackData.attackMoveMotionId = Common.GlobalWork.MotionID.Skill_7_AtkMove;
            charaParam.attackData.attackBackMotionId = Common.GlobalWork.MotionID.Skill_7_AtkBack;
            break;
        case AttackId.Skill_8:
            charaParam.attackData.attackMotionId = Common.GlobalWork.MotionID.Skill_8_Atk;
            charaParam.attackData.attackMotionEndId = Common.GlobalWork.MotionID.Skill_8_AtkEnd;
            charaParam.attackData.attackMoveMotionId = Common.GlobalWork.MotionID.Skill_8_AtkMove;
            charaParam.attackData.attackBackMotionId = Common.GlobalWork.MotionID.Skill_8_AtkBack;
            break;
        case AttackId.Special:
            charaParam.attackData.attackMotionId = Common.GlobalWork.MotionID.Special_Action;
            charaParam.attackData.attackMotionEndId = Common.GlobalWork.MotionID.Special_ActionEnd;
            charaParam.attackData.attackMoveMotionId = Common.GlobalWork.MotionID.Special_Start;
            charaParam.attackData.attackBackMotionId = Common.GlobalWork.MotionID.Special_End;
            break;
        }
        // 攻撃位置
        int moveType = 0;
        float offsetX = 0.0f;
        float offsetY = 0.0f;
        // For Special attacks the movement comes only from the skill's type table. Only Type100
        // adds an offset, shifting the end point by +150 in x and -150 in y.
        if (_atkId == AttackId.Special) {
            switch (GetSkillNum5Type(charaParam.attackData.spAttackId)) {
            case SkillNum5Type.Type1: // 全体攻撃
                moveType = 2;
                break;
            case SkillNum5Type.Type2: // 全体攻撃(一列移動せず)
                moveType = 2;
                break;
            case SkillNum5Type.Type3: // 全体攻撃
                moveType = 2;
                break;
            case SkillNum5Type.Type4: // 全体攻撃(振動しない)
                moveType = 2;
                break;
            case SkillNum5Type.Type5: // その場攻撃
                moveType = 0;
                break;
            case SkillNum5Type.Type6: // その場攻撃
                moveType = 0;
                break;
            case SkillNum5Type.Type100: // 全体攻撃(ずらし)
                moveType = 2;
                offsetX = 150.0f;
                offsetY = -150.0f;
                break;
            case SkillNum5Type.Type101: // 全体攻撃
                moveType = 2;
                break;
            case SkillNum5Type.Type102: // その場攻撃
                moveType = 0;
                break;
            case SkillNum5Type.Type103: // 全体攻撃(三列移動せず)
                moveType = 2;
                break;
            case SkillNum5Type.Type104: // 全体攻撃(振動、前移動せずらし)
                moveType = 2;
                break;
            case SkillNum5Type.Type105: // その場攻撃
                moveType = 0;
                break;
            case SkillNum5Type.Type106: // その場攻撃
                moveType = 0;
                break;
            case SkillNum5Type.Type107: // 全体攻撃(移動せず、振動せずらし)
                moveType = 2;
                break;
            case SkillNum5Type.Type108: // その場攻撃
                moveType = 0;
                break;
            case SkillNum5Type.Type109: // その場攻撃
                moveType = 0;
                break;
            case SkillNum5Type.Type110: // その場攻撃
                moveType = 0;
                break;
            case SkillNum5Type.Type111: // その場攻撃
                moveType = 0;
                break;
            case SkillNum5Type.Type112: // 全体攻撃(横移動せず)
                moveType = 2;
                break;
            case SkillNum5Type.Type113: // 全体攻撃(一列移動せず、振動しない)
                moveType = 2;
                break;
            case SkillNum5Type.Type114: // 全体攻撃(上下移動せず)
                moveType = 2;
                break;
            case SkillNum5Type.Type115: // 全体攻撃
                moveType = 2;
                break;
            case SkillNum5Type.Type116: // その場攻撃
                moveType = 0;
                break;
            case SkillNum5Type.Type117: // 全体攻撃
                moveType = 2;
                break;
            case SkillNum5Type.Type118: // 全体攻撃
                moveType = 2;
                break;
            case SkillNum5Type.Type119: // 全体攻撃
                moveType = 2;
                break;
            case SkillNum5Type.Type120: // 全体攻撃
                moveType = 2;
                break;
            case SkillNum5Type.Type121: // 全体攻撃
                moveType = 2;
                break;
            case SkillNum5Type.Type122: // その場攻撃
                moveType = 0;
                break;
            case SkillNum5Type.Type123: // 全体攻撃
                moveType = 2;
                break;
            default: // 全体攻撃
                moveType = 2;
                break;
            }
        } else {
            // A character with no move motion for this attack stays in place whatever its effects
            // target.
            if (charaBase.GetMotionName()[(int)charaParam.attackData.attackMoveMotionId] == string.Empty) {
                // 攻撃時に移動がない(モーションがない)
                moveType = 0;
            } else {
                moveType = 0;
                // Any single-target enemy effect wins with 1. An all-target style effect sets 2
                // only if nothing was chosen yet. So effects [TgtPartyAll, TgtPartyOne] end as 1,
                // and so does [TgtPartyOne, TgtPartyAll]. Effects aimed at the attacker's own side
                // do not move it.
                foreach (var effect in attackEffects) {
                    switch (effect.target_type) {
                    case (int)EffectTargetType.TgtPartyOne:
                        // 一体
                        moveType = 1;
                        break;
                    case (int)EffectTargetType.TgtPartyAll:
                    case (int)EffectTargetType.TgtPartyAttribue:
                    case (int)EffectTargetType.TgtPartySpecies:
                    case (int)EffectTargetType.TgtPartyCondition:
                        // 全体
                        if (moveType == 0) moveType = 2;
                        break;
                    case (int)EffectTargetType.Myself:
                    case (int)EffectTargetType.None:
                    case (int)EffectTargetType.MyPartyAll:
                    case (int)EffectTargetType.MyPartyAttribue:
                    case (int)EffectTargetType.MyPartyOne:
                    case (int)EffectTargetType.MyPartySpecies:
                    case (int)EffectTargetType.MyCondition:
                    default:
                        // 自分には移動していない
                        break;
                    }
                }
            }
        }
        // 逃げた状態ならターゲットシャッフル
        if (charaParam.CheckCondition(conditionType.Runaway) || charaParam.CheckCondition(conditionType.S_Runaway)) {
            // Random.Range with ints excludes the upper bound, so any target may be swapped into
            // slot 0. Slot 0 is the one used for the movement end point, the damage target order
            // and the AI history.
            int randY = UnityEngine.Random.Range(0, attackTargetPartyCharaIds.Count);
            PartyCharaID tmpPartyCharaId = attackTargetPartyCharaIds[randY];
            attackTargetPartyCharaIds[randY] = attackTargetPartyCharaIds[0];
            attackTargetPartyCharaIds[0] = tmpPartyCharaId;
        }

        // The start position is the model's local position, and all end positions are in the same
        // local space.
        charaParam.attackData.attackStartPos = charaBase.GetModelData().transform.localPosition;
        switch (moveType) {
        case 0:
        default:
            charaParam.attackData.attackEndPos = charaParam.attackData.attackStartPos;
            break;
        case 1:
            Vector3 pos;
            if (partySide == PartySideType.Player) {
                // A player attacker moves to an enemy slot and an enemy attacker to a player slot,
                // using the first target in the list.
                pos = GetCharaBaseObjectLocation(PartySideType.Enemy, attackTargetPartyCharaIds[0]).GetModelData().transform.localPosition;
            } else {
                pos = GetCharaBaseObjectLocation(PartySideType.Player, attackTargetPartyCharaIds[0]).GetModelData().transform.localPosition;
            }
            // オフセット調整
            if (partySide == PartySideType.Player) {
                charaParam.attackData.attackEndPos = pos;
                INetReqQuests_decideQuest.SBattleUnit srcModelDataMaster = charaParam.GetResponceUnit();
                INetReqQuests_decideQuest.SBattleUnit tgtModelDataMaster = GetCharaParam(PartySideType.Enemy, attackTargetPartyCharaIds[0]).GetResponceUnit();
                MessageData.UnitModelDataMaster src1 = GameManager.getUnitModelDataMaster(srcModelDataMaster.model_unit_id);
                MessageData.UnitModelDataMaster tgt1 = GameManager.getUnitModelDataMaster(tgtModelDataMaster.model_unit_id);
                // The end point moves along x by the sum of both models' atk_pos_offset: added for
                // the player side and subtracted for the enemy side. For offsets 30 and 20, a
                // player attacker ends 50 to the right of the target's x, and an enemy attacker 50
                // to the left.
                charaParam.attackData.attackEndPos.x += src1.atk_pos_offset + tgt1.atk_pos_offset;
            } else {
                charaParam.attackData.attackEndPos = pos;
                var tgtModelDataMaster = GetCharaParam(PartySideType.Player, attackTargetPartyCharaIds[0]).GetResponceUnit();
                INetReqQuests_decideQuest.SBattleUnit srcModelDataMaster = charaParam.GetResponceUnit();
                MessageData.UnitModelDataMaster src1 = GameManager.getUnitModelDataMaster(srcModelDataMaster.model_unit_id);
                MessageData.UnitModelDataMaster tgt1 = GameManager.getUnitModelDataMaster(tgtModelDataMaster.model_unit_id);
                charaParam.attackData.attackEndPos.x -= src1.atk_pos_offset + tgt1.atk_pos_offset;
            }
            break;
        case 2:
            charaParam.attackData.attackEndPos = GetCharaAllAttackPosVector3(partySide);
            charaParam.attackData.attackEndPos.x += offsetX;
            charaParam.attackData.attackEndPos.y += offsetY;
            break;
        }
        // Members are staggered vertically so they do not overlap at the end point. This applies
        // even when moveType is 0, so Member2 to Member5 shift by +20, -20, +10 and -10 in y while
        // Member1 ends exactly at its start.
        switch (partyCharaId) {
        case Common.GlobalWork.PartyCharaID.Member1:
            break;
        case Common.GlobalWork.PartyCharaID.Member2:
            charaParam.attackData.attackEndPos.y += 20;
            break;
        case Common.GlobalWork.PartyCharaID.Member3:
            charaParam.attackData.attackEndPos.y -= 20;
            break;
        case Common.GlobalWork.PartyCharaID.Member4:
            charaParam.attackData.attackEndPos.y += 10;
            break;
        case Common.GlobalWork.PartyCharaID.Member5:
            charaParam.attackData.attackEndPos.y -= 10;
            break;
        default:
            break;
        }
        // Depth is taken again from the final y. For example, an all-attack point at y 0 for
        // Member3 ends at y -20 with z from GetPosZfromY(-20).
        charaParam.attackData.attackEndPos.z = Utility.GetPosZfromY(charaParam.attackData.attackEndPos.y);

        // Depth is zeroed before normalizing so the direction lies in the x/y plane. When end
        // equals start, Unity's Normalize leaves a zero vector.
        charaParam.attackData.attackMoveDir = charaParam.attackData.attackEndPos - charaParam.attackData.attackStartPos;
        charaParam.attackData.attackMoveDir.z = 0.0f;
        charaParam.attackData.attackMoveDir.Normalize();
        // The history records a special-skill use separately from an ordinary skill use for the AI
        // checks.
        if (sp) {
            charaParam.AddSp(0, true);
            if (_atkId == AttackId.Special) {
                s_gameScreen.AICheckHistorySetSkill5Use(partySide);
            } else {
                s_gameScreen.AICheckHistorySetSkillUse(partySide);
            }
        }
        // Damage is registered with the final effects and target order before the attack count
        // goes up and the character object starts its attack.
        m_damageManager.SetAttackDamage(partySide, partyCharaId, attackEffects, attackTargetPartyCharaIds);
        charaParam.attackData.attackNumNow++;
        charaBase.AttackStart(startWait);
        if (ai) {
            // Only the first single-target effect is recorded, and always against the target in
            // slot 0. Attacks with no single-target effect leave no AI history.
            foreach (INetReqQuests_decideQuest.SEffect effect in attackEffects) {
                if (effect.target_type == (int)EffectTargetType.TgtPartyOne) {
                    AddAIHistoryData(partySide, partyCharaId, attackTargetPartyCharaIds[0], _atkId);
                    if (GetAIHistorySetAgreeFlag()) {
                        SetAIHistoryAgreeCharaId(attackTargetPartyCharaIds[0]);
                    }
                    break;
                }
            }
        }
        return true;
    }

    #region 戦闘タイプ別攻撃開始
    /// <summary>
    /// 通常攻撃の攻撃開始
    /// </summary>
    /// <param name="partySide">陣営</param>
    /// <param name="partyCharaId">キャラID</param>
    /// <param name="startWait">攻撃開始するまでの時間</param>
    public bool AttackStartNormal(PartySideType partySide, PartyCharaID partyCharaId, float startWait) {
        return AttackStart(partySide, partyCharaId, startWait, false, 0, false);
    }
    /// <summary>
    /// 特殊攻撃の攻撃開始
    /// </summary>
    /// <param name="partySide">陣営</param>
    /// <param name="partyCharaId">キャラID</param>
    /// <param name="startWait">攻撃開始するまでの時間</param>
    public bool AttackStartSp(PartySideType partySide, PartyCharaID partyCharaId, float startWait, int spNum) {
        // When the screen reports the skill count at its maximum, spNum is forced to 5, which lets
        // AttackStart choose the Special attack if the unit has one.
        if (s_gameScreen.IsSkillNumMax()) {
            spNum = 5;
        }
        bool returnVal = AttackStart(partySide, partyCharaId, startWait, true, spNum, false);
        // Records are only updated for player attacks that actually started.
        if (returnVal && partySide == Common.GlobalWork.PartySideType.Player) {
            SpRecordRenew(partySide, partyCharaId, spNum);
        }
        return returnVal;
    }
    /// <summary>
    /// Ai攻撃の攻撃開始
    /// </summary>
    public bool AttackStartAi(PartySideType partySide, PartyCharaID partyCharaId, float startWait) {
        return AttackStart(partySide, partyCharaId, startWait, false, 0, true);
    }

    public bool AttackStartNormalDesignation(PartySideType partySide, PartyCharaID partyCharaId, float startWait, List<PartyCharaID> tgtList) {
        return AttackStart(partySide, partyCharaId, startWait, false, 0, false, AttackId.Normal, tgtList);
    }
    public bool AttackStartSpDesignation(PartySideType partySide, PartyCharaID partyCharaId, float startWait, List<PartyCharaID> tgtList, int spNum) {
        // Passing Skill_1 together with a target list takes the designated branch. spNum is then
        // stored and recorded but does not select the Special attack, and the attack counts as AI.
        bool returnVal = AttackStart(partySide, partyCharaId, startWait, true, spNum, false, AttackId.Skill_1, tgtList);
        if (returnVal && partySide == Common.GlobalWork.PartySideType.Player) {
            SpRecordRenew(partySide, partyCharaId, spNum);
        }
        return returnVal;
    }
    #endregion

    private void SpRecordRenew(Common.GlobalWork.PartySideType partySide, PartyCharaID partyCharaId, int spNum) {
        // Normal and Raid modes update the saved record. Every other mode only increases the arena
        // skill counter of the unsaved arena record.
        if (s_gamePlayMode == PlayMode.Normal || s_gamePlayMode == PlayMode.Raid) {
            GameScreen.RecordDataSaveBase recordDataSaveBase = s_gameScreen.GetRecordDataSaveBaseData();
            if (recordDataSaveBase != null) {
                if (spNum >= 5) {
                    recordDataSaveBase.skill5_count++;
                }
                int battleNo = s_gameScreen.GetEnemyBattleNo();
                int charaId = (int)GetCharaLocation(partySide, partyCharaId);
                // Counts are kept per enemy battle number and per slot from GetCharaLocation. The
                // first use adds an entry of 1, and later uses raise it, so a third use reads 3.
                if (recordDataSaveBase.skill_count_list[battleNo].ContainsKey(charaId)) {
                    ++recordDataSaveBase.skill_count_list[battleNo][charaId];
                } else {
                    recordDataSaveBase.skill_count_list[battleNo].Add(charaId, 1);
                }
            }
        } else {
            if (s_gameScreen.m_recordDataNotSaveArena != null) {
                s_gameScreen.m_recordDataNotSaveArena.arena_skill_count++;
            }
        }
    }

    /// <summary>
    /// Sets the input back to no character and zero press time. AttackInputStart does the same for
    /// the touched character.
    /// </summary>
    public void AttackInputReset() {
        m_attackInputPartyChara = PartyCharaID.None;
        m_pressTime = 0;
    }
    public void AttackInputStart(PartyCharaID partyCharaId) {
        m_attackInputPartyChara = partyCharaId;
        m_pressTime = 0;
    }
    public PartyCharaID GetAttackInputPartyChara() {
        return m_attackInputPartyChara;
    }
    public float GuideTime() {
        if (Game.Utility.s_gameScreen.pushCockpitSkipInput) {
            // During cockpit skip input, a one-second threshold is used in place of the normal
            // guide press time.
            return 1;//２重入力防止（チュートリアル時間＝長押し時間変更に対応）
        } else {
            return ATTACK_INPUT_GUIDE_PRESS_TIME;
        }
    }
    public bool IsGuideOpen() {
        return m_pressTime >= GuideTime();
    }
    /// <summary>
    /// Called once per frame while a touch is tracked. A release hands off to GetAttackInputIf. A
    /// touch still present accumulates press time, and OpenGuide is returned only on the frame the
    /// time first reaches GuideTime.
    /// </summary>
    public AttackInputResult AttackInput() {
        InputManager inputManager = SystemManager.getInputManager();
        if (inputManager.isTouchRelease()) {
            // タッチ終了
            return GetAttackInputIf();
        } else {
            // タッチ中
            if (inputManager.isTouchDelta()) {
                if (m_pressTime < GuideTime()) {
                    m_pressTime += Time.deltaTime;
                    if (m_pressTime >= GuideTime()) {
                        return AttackInputResult.OpenGuide;
                    }
                } else {
                    // After the guide opens, press time keeps growing, so a later release is
                    // judged as a long press rather than a tap.
                    m_pressTime += Time.deltaTime;
                }
                return AttackInputResult.None;
            }
            Debug.LogError("入力消失？");
            // A held touch that is neither released nor reporting touch data cancels the input
            // after logging an error.
            return AttackInputResult.Cancel;
        }
    }
    public AttackInputResult GetAttackInputIf() {
        // The character chosen at AttackInputStart is checked again at release, so a character
        // that can no longer attack cancels the gesture.
        if (!GetCharaParam(Common.GlobalWork.PartySideType.Player, m_attackInputPartyChara).IsAttackPossible()) {
            return AttackInputResult.Cancel;
        }

        InputManager inputManager = SystemManager.getInputManager();
        Vector2 start = inputManager.getTouchStartPosition();
        Vector2 end = inputManager.getTouchPosition();
        Vector2 pos = end - start;

        // Squared lengths are compared to avoid a square root. For example, with d at 100, a drag
        // of (60, -90) has squared length 11700, above 10000, so it counts as a flick.
        float d = Screen.width * ATTACK_INPUT_SPACE_RATE;

        if (pos.sqrMagnitude > d * d) {
            float angle = Mathf.Atan2(pos.y, pos.x);

            // -PI〜PIの範囲に収める
            while (angle < -Mathf.PI) {
                angle += 2.0f * Mathf.PI;
            }
            while (angle > Mathf.PI) {
                angle -= 2.0f * Mathf.PI;
            }
            // Atan2 already returns values from -PI to PI, so the loops above only guard the
            // range. The band between -PI+A and -A covers flicks with a negative y component. It
            // gives Skill only when SP is full; otherwise the flick is judged like a tap below.
            // The band between A and PI-A, with positive y, gives Guard. Mostly sideways flicks
            // also fall through to the tap check.
            if (angle > -Mathf.PI + ATTACK_INPUT_SELECT_ANGLE && angle < -ATTACK_INPUT_SELECT_ANGLE) {
                if (IsAttackInputSpMax()) {
                    return AttackInputResult.Skill;
                }
            } else if (angle > ATTACK_INPUT_SELECT_ANGLE && angle < Mathf.PI - ATTACK_INPUT_SELECT_ANGLE) {
                return AttackInputResult.Guard;
            }
        }
        // A release before the guide time counts as a tap: the tap effect is played here for the
        // input character and the result is Attack. A longer press cancels.
        if (m_pressTime < GuideTime()) {
            //【SEQ修正】GetAttackInputIf()が呼ばれるタイミングを調整したため
            //最初に触ったキャラの消しゴム連打が終わらないうちに、タップ位置にあるキャラがタップエフェクトを出してしまっていました。
            //それを回避するためにタップのエフェクトをこちらに移動しました
            var BattleCockpitMng = (s_gameScreen.GetGameManager(GameManagerType.Cockpit) as GameBattleCockpitManager);
            BattleCockpitMng.PlayTapEffect2(m_attackInputPartyChara);

            return AttackInputResult.Attack;
        } else {
            return AttackInputResult.Cancel;
        }
    }

    /// <summary>
    /// Reads the SP of the character held in the input state, so AttackInputStart must have run
    /// first.
    /// </summary>
    public bool IsAttackInputSpMax() {
        GameCharaStatus.ParamData charaParam = GetCharaParam(Common.GlobalWork.PartySideType.Player, m_attackInputPartyChara);
        if (charaParam.IsSpMax()) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Guard starts on the character object at once. Only player guards increase the saved guard
    /// count, and both sides get an action history entry for Guard.
    /// </summary>
    public void GuardStart(PartySideType partySide, PartyCharaID partyCharaId, float startWait) {
        var charaBase = GetCharaBaseObjectLocation(partySide, partyCharaId);
        charaBase.GuardStart(startWait);
        if (partySide == Common.GlobalWork.PartySideType.Player) {
            GameScreen.RecordDataSaveBase recordDataSaveBase = s_gameScreen.GetRecordDataSaveBaseData();
            if (recordDataSaveBase != null) {
                // 通常ガードカウントを記録しておく
                recordDataSaveBase.guard_count++;
            }
        }
        var charaParam = GetCharaParam(partySide, partyCharaId);
        charaParam.actionHistory = s_gameScreen.ActionHistoryStart(partySide, partyCharaId, AttackId.Guard);
    }

    /// <summary>
    /// Allows one attack per character. Dead but enabled slots are reset too; only disabled slots
    /// are skipped.
    /// </summary>
    public void InitAttackNumAll(PartySideType partySide) {
        for (int i = 0; i < (int)PartyCharaID.Max; ++i) {
            GameCharaStatus.ParamData charaParam = GetCharaParam(partySide, (PartyCharaID)i);
            if (!charaParam.enable) continue;
            charaParam.attackData.attackNumNow = 0;
            charaParam.attackData.attackNumMax = 1;
        }
    }
}
