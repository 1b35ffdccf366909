/*
 * Works out how much the leader skills, supporter leader skills and equipment effects held in the
 * party and enemy data cached on s_gameScreen add to one effect category for an acting character
 * and an optional target. CalcSkillAndEquip visits six effect sources in a fixed slot order. It
 * filters each effect by condition type, category, local ID, target type and up to two trigger
 * conditions, and sums the surviving params into a ParamCorrection, one field pair per slot.
 * Effects triggered by a kill or guard condition are also applied at once as HP, gauge or
 * condition changes to the party members they resolve to, with visuals and numbers. The other
 * three methods take such a ParamCorrection afterwards: they halve overlapping leader skill
 * values, pick the single largest value, or roll each slot's probability into a summed bonus.
 * Several checks draw from UnityEngine.Random, so identical inputs can give different results.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using static Common.GlobalWork;
using static Game.Utility;

public partial class GameCharaManager : GameManagerBase {
	#region 強化系お化け関数群☆
	/// <summary>
	/// スキル加算＆予備補正(デバッグ用)
	/// </summary>
	/// <param name="myPartySide">自パーティサイド</param>
	/// <param name="myPartyCharaId">自パーティキャラID</param>
	/// <param name="tgtPartySide">撃たれるパーティサイド</param>
	/// <param name="tgtPartyCharaId">撃たれるパーティキャラID</param>
	/// <param name="effectConditionHashSet">コンディションタイプリスト</param>
	/// <param name="effectCategory">エフェクトカテゴリータイプ</param>
	/// <param name="localId">エフェクトローカルID</param>
	/// <returns>ステータス補正データ</returns>
	private ParamCorrection CalcSkillAndEquip(PartySideType myPartySide, PartyCharaID myPartyCharaId, PartySideType tgtPartySide, PartyCharaID tgtPartyCharaId, HashSet<EffectConditionType> effectConditionHashSet, EffectCategoryType effectCategory, int localId)
	{
		//リーダー＋装備補正済キャラ判断
		if((int)myPartyCharaId >= 5)
		{
			// IDs of 5 or above are mapped through GetCharaLocationSearch before any lookup, so
			// every later GetCharaLocation, GetCharaParam and enemy slot comparison works on the
			// remapped ID.
			myPartyCharaId = GetCharaLocationSearch(myPartySide, myPartyCharaId);
		}

		//リーダー＋装備補正済キャラ判断
		if((int)tgtPartyCharaId >= 5)
		{
			// Same remapping for the target ID, which is only read below when tgtPartySide is not
			// None.
			tgtPartyCharaId = GetCharaLocationSearch(tgtPartySide, tgtPartyCharaId);
		}

		// One variable per source slot; they stay null unless the player or Arena branch fills
		// them, and a null source contributes nothing in the slot loop.
		INetReqQuests_decideQuest.SLSkill leaderSkill = null;
		INetReqQuests_decideQuest.SLSkill leaderFriendSkill = null;
		INetReqQuests_decideQuest.SLSkill supportLeaderSkill1 = null;
		INetReqQuests_decideQuest.SLSkill supportLeaderSkill2 = null;
		INetReqQuests_decideQuest.SEquip equip1 = null;
		INetReqQuests_decideQuest.SEquip equip2 = null;
		// Holds the effect list of the slot being visited; it is reset to null at the start of
		// each slot so a skipped slot never reuses the previous slot's list.
		List<INetReqQuests_decideQuest.SEffect> effectList;

		// Accumulator handed back to the caller; each of the six slots adds only to its own value
		// and probability fields.
		ParamCorrection paramCorrection = new ParamCorrection();

		// True when the acting character owns the current slot's source; effects targeting Myself,
		// MyPartyOne or MyCondition pass the target filter only then.
		bool leaderFlag;
		GameCharaStatus.ParamData myCharaParamData = null;
		GameCharaStatus.ParamData tgtCharaParamData = null;

		//敵と味方で取得するリーダースキルが異なる
		int myPartyMaxSkill = 0;
		// The player side, or either side in Arena mode, reads leader, supporter and equipment
		// data from the party caches; myPartyMaxSkill stays 0, which selects the six-source switch
		// in the slot loop.
		if(myPartySide == PartySideType.Player || (Game.Utility.s_gamePlayMode == Game.Utility.PlayMode.Arena))
		{
			//リーダースキル取得----------------------------------------------------------------
			INetReqQuests_decideQuest.SPartyUnit partyUnit = Game.Utility.s_gameScreen.GetResponcePartyUnitLeaderCache(myPartySide);
			// A missing leader cache leaves leaderSkill null, so slot 0 stays empty.
			if(partyUnit != null)
			{
				leaderSkill = partyUnit.leader_skill;
			}

			//リーダースキル（サポーター）取得----------------------------------------------------------------
			partyUnit = Game.Utility.s_gameScreen.GetResponcePartyUnitFriendCache(myPartySide);
			if(partyUnit != null)
			{
				// The friend's leader skill is taken only when the response friend flag is set;
				// otherwise slot 1 stays empty even if the unit exists.
				if(Game.Utility.s_gameScreen.GetResponceFriendFlag())
				{
					leaderFriendSkill = partyUnit.leader_skill;
				}
			}
			
			//リーダースキル（サポーター）取得----------------------------------------------------------------
			partyUnit = Game.Utility.s_gameScreen.GetResponcePartyUnitSub1Cache(myPartySide);
			if(partyUnit != null)
			{
				// A sub unit supplies its leader skill only with support_type 5; any other support
				// type leaves slot 2 empty.
				if(partyUnit.support_type == 5)
				{
					supportLeaderSkill1 = partyUnit.leader_skill;
				}
			}
			
			//リーダースキル（サポーター）取得----------------------------------------------------------------
			partyUnit = Game.Utility.s_gameScreen.GetResponcePartyUnitSub2Cache(myPartySide);
			if(partyUnit != null)
			{
				// Same support_type 5 rule for slot 3.
				if(partyUnit.support_type == 5)
				{
					supportLeaderSkill2 = partyUnit.leader_skill;
				}
			}

			//装備効果----------------------------------------------------------------
			partyUnit = Game.Utility.s_gameScreen.GetResponcePartyUnit(myPartySide, GetCharaLocation(myPartySide, myPartyCharaId));
			if(partyUnit != null)
			{
				equip1 = partyUnit.equip;
				equip2 = partyUnit.equip_2;
			}
		}
		else if(myPartySide == PartySideType.Enemy && Game.Utility.s_gamePlayMode != Game.Utility.PlayMode.Arena)
		{
			// Enemy side outside Arena: the slot loop reads each enemy unit's leader skill by
			// index instead of the player caches.
			myPartyMaxSkill = 1;
		}
		else
		{
			// Any other side outside Arena: every source stays null and myPartyMaxSkill stays 0,
			// so the slot loop finds no effects and an untouched correction is returned.
			leaderSkill = null;
			leaderFriendSkill = null;
			supportLeaderSkill1 = null;
			supportLeaderSkill2 = null;
			equip1 = null;
			equip2 = null;
		}
		
		//自パーティステータス
		myCharaParamData = GetCharaParam(myPartySide, myPartyCharaId);

		//対象キャラ情報の取得
		INetReqQuests_decideQuest.SBattleUnit responceUnitParam_t= null;
		// The target is optional; with PartySideType.None both target references stay null, and
		// the attribute and species target conditions below then count as not met.
		if(tgtPartySide != PartySideType.None)
		{
			tgtCharaParamData = GetCharaParam(tgtPartySide, tgtPartyCharaId);
			// The target's response data supplies the attribute and species fields checked by the
			// target conditions.
			responceUnitParam_t = tgtCharaParamData.GetResponceUnit();
		}
			
		//味方と敵でキャラクター数が変わる
		for(int i = 0; i < 6; i++)
		{
			effectList = null;
			leaderFlag = false;

			// Player path slots are 0 leader, 1 friend, 2 and 3 supporters, 4 and 5 equipment; the
			// enemy path uses enemy index 0–5. The slot index i also picks the ParamCorrection
			// fields at the end of the loop.
			if(myPartyMaxSkill == 0)
			{
				//----------------------------------------------------------------
				switch(i)
				{
				case 0:
				default:
					if(leaderSkill != null)
					{
						// A leader_skill_id of 0 or less marks an empty skill, and its effects are
						// ignored.
						if(leaderSkill.leader_skill_id > 0)
						{
							effectList = leaderSkill.effects;
							// The acting character owns the leader skill only when the response
							// marks its location as the leader.
							if(Game.Utility.s_gameScreen.GetResponceLeaderFlag(myPartySide, GetCharaLocation(myPartySide, myPartyCharaId)) == true)
							{
								leaderFlag = true;
							}
						}
					}
					break;
				case 1:
					if(leaderFriendSkill != null)
					{
						if(leaderFriendSkill.leader_skill_id > 0)
						{
							effectList = leaderFriendSkill.effects;
							// The friend's skill counts as owned only by the character at location
							// Member5.
							if(GetCharaLocation(myPartySide, myPartyCharaId) == PartyCharaID.Member5)
							{
								leaderFlag = true;
							}
						}
					}
					break;
				case 2:
					if(supportLeaderSkill1 != null)
					{
						if(supportLeaderSkill1.leader_skill_id > 0)
						{
							effectList = supportLeaderSkill1.effects;
							// Supporter 1's skill counts as owned only by the character at
							// location ActiveMax.
							if(GetCharaLocation(myPartySide, myPartyCharaId) == PartyCharaID.ActiveMax)
							{
								leaderFlag = true;
							}
						}
					}
					break;
				case 3:
					if(supportLeaderSkill2 != null)
					{
						if(supportLeaderSkill2.leader_skill_id > 0)
						{
							effectList = supportLeaderSkill2.effects;
							// Supporter 2's skill counts as owned only by the character at
							// location Sub2.
							if(GetCharaLocation(myPartySide, myPartyCharaId) == PartyCharaID.Sub2)
							{
								leaderFlag = true;
							}
						}
					}
					break;
				case 4:
					if(equip1 != null)
					{
						effectList = equip1.effects;
						// Equipment came from the acting character's own unit, so its
						// self-targeted effects always apply.
						leaderFlag = true;
					}
					break;
				case 5:
					if(equip2 != null)
					{
						effectList = equip2.effects;
						leaderFlag = true;
					}
					break;
				}
				//----------------------------------------------------------------
			}
			else
			{
				// Enemy slots index the enemy unit cache directly with i, so the leader skills of
				// all six enemy indices are considered for the acting enemy.
				INetReqQuests_decideQuest.SEnemyUnit enemy = Game.Utility.s_gameScreen.GetEnemyUnitCache((PartyCharaID)i);
				if(enemy != null)
				{
					if(enemy.leader_skill != null)
					{
						if(enemy.leader_skill.leader_skill_id > 0)
						{
							effectList = enemy.leader_skill.effects;
							// The enemy owns slot i only when its ID, after the remapping at the
							// top, equals i.
							if((int)myPartyCharaId == i)
							{
								leaderFlag = true;
							}
						}
					}
				}
			}
			
			//スキルなし
			if(effectList == null)
			{
				continue;
			}

			//リーダースキル数ループ----------------------------------------------------------------
			foreach(INetReqQuests_decideQuest.SEffect effect in effectList)
			{
				//リーダースキル効果対象外主人公
				if(effectConditionHashSet.Contains((EffectConditionType)effect.condition) == false)
				{
					// Only effects whose first condition type is in the caller's set are
					// considered; condition2 is not filtered here.
					continue;
				}

				//指定したカテゴリーのみ
				if(effectCategory != EffectCategoryType.Max)
				{
					// EffectCategoryType.Max works as a wildcard that accepts every category.
					if(effect.category != (int)effectCategory)
					{
						continue;
					}
				}
					
				//条件付きダメージ
				if(effectCategory == EffectCategoryType.ConditionDamageUp)
				{
					//条件付きダメージ処理
					if(tgtCharaParamData.CheckCondition((conditionType)effect.local_id) == false)
					{
						// For ConditionDamageUp, local_id names a condition the target must
						// currently have, and the caller's localId is not used.
						continue;
					}
				}
				else
				{
					//指定したスキルのみ
					if(localId != -1)
					{
						// A localId of -1 accepts any local ID; any other value must match
						// exactly.
						if(effect.local_id != localId)
						{
							continue;
						}
					}
				}
				
				//----------------------------------------------------------------
				switch((EffectTargetType)effect.target_type)
				{
				// Target types not listed here, MyPartyAll among them, pass this filter unchanged.
				case EffectTargetType.None:
				default:
					break;
				case EffectTargetType.Myself:	// (自分　- - -) 
				case EffectTargetType.MyPartyOne:	// (味方　1 - 対象)
					// Self and single-ally effects reach only the slot's owner, as set in
					// leaderFlag.
					if(leaderFlag == false)
					{
						continue;
					}
					break;
				case EffectTargetType.MyPartyAttribue:	// (味方　属性 - 対象)
					// Attribute-targeted effects apply only when the acting character's attribute
					// equals target_id.
					if(myCharaParamData.GetResponceUnit().attribute != effect.target_id)
					{
						continue;
					}
					break;
				case EffectTargetType.MyPartySpecies:	// (味方　種族 - 対象)
					INetReqQuests_decideQuest.SBattleUnit responceUnitParam = myCharaParamData.GetResponceUnit();
					// The acting character qualifies if any of its five species fields equals
					// target_id.
					if((responceUnitParam.species1 != effect.target_id) &&
					   (responceUnitParam.species2 != effect.target_id) &&
					   (responceUnitParam.species3 != effect.target_id) &&
					   (responceUnitParam.species4 != effect.target_id) &&
					   (responceUnitParam.species5 != effect.target_id)
					   )
					{
						continue;
					}
					break;
				case EffectTargetType.MyPartyCondition:	// (味方　条件 - 対象対象)
					// Here target_id is read as a conditionType the acting character must
					// currently have.
					if(myCharaParamData.CheckCondition((conditionType)effect.target_id) == false)
					{
						continue;
					}
					break;
				case EffectTargetType.MyCondition:	// (自分　条件 - 対象対象)
					// Self-condition effects need both slot ownership and the condition on the
					// acting character.
					if(leaderFlag == false)
					{
						continue;
					}
					if(myCharaParamData.CheckCondition((conditionType)effect.target_id) == false)
					{
						continue;
					}
					break;
				}

				//----------------------------------------------------------------
				bool tgtDieFlag = false;
				// conditionFlag starts true and each failed check clears it. tgtDieFlag marks
				// kill, kill-all or guard triggers, which also apply the effect once right away.
				bool conditionFlag = true;
				EffectConditionType effectConditionType;
				int conditionParam;
				
				//２つ分
				for(int j = 0; j < 2; j++)
				{
					// Pass 0 reads condition and condition_param; pass 1 reads condition2 and
					// condition_param2.
					if(j == 0)
					{
						effectConditionType = (EffectConditionType)effect.condition;
						conditionParam = effect.condition_param;
					}
					else if(j == 1)
					{
						// The second condition is evaluated only if the first passed, so a failed
						// first condition also saves a random roll.
						if(conditionFlag == false)
						{
							break;
						}
						effectConditionType = (EffectConditionType)effect.condition2;
						conditionParam = effect.condition_param2;
					}
					else
					{
						break;
					}

					switch(effectConditionType)
					{
					case EffectConditionType.None:
					default:
						// None and unknown condition types pass.
						break;
					case EffectConditionType.Rate:	// (発動率 発動率 - 対象*)
						// Random.Range with int arguments returns 0–9999, so condition_param is a
						// chance out of 10000: 2500 passes on rolls 0–2499, which is 25%.
						if(UnityEngine.Random.Range(0, 10000) >= conditionParam)
						{
							conditionFlag = false;
						}
						break;
					case EffectConditionType.HpU:	// (HP条件 条件値 上昇 対象*)
						// The HP threshold is condition_param/10000 as a rate: 5000 means HpU
						// needs at least half HP and HpD at most half, and exactly half passes
						// both.
						if(myCharaParamData.GetHpRate() < (conditionParam/10000f))
						{
							conditionFlag = false;
						}
						break;
					case EffectConditionType.HpD:	// (HP条件 条件値 下降 対象*)
						if(myCharaParamData.GetHpRate() > (conditionParam/10000f))
						{
							conditionFlag = false;
						}
						break;
					case EffectConditionType.GaugeU:	// (SP条件 条件値 上昇 対象*)
						// The SP rate uses the same out-of-10000 scale.
						if(myCharaParamData.GetSpRate() < (conditionParam/10000f))
						{
							conditionFlag = false;
						}
						break;
					case EffectConditionType.GaugeD:	// (SP条件 条件値 下降 対象*)
						if(myCharaParamData.GetSpRate() > (conditionParam/10000f))
						{
							conditionFlag = false;
						}
						break;
					case EffectConditionType.TurnU:	// (ターン条件 条件値 上昇 対象*)
						// Turn thresholds compare the current turn number directly and include the
						// threshold itself.
						if(Game.Utility.s_gameScreen.GetTurnNow() < conditionParam)
						{
							conditionFlag = false;
						}
						break;
					case EffectConditionType.TurnD:	// (ターン条件 条件値 下降 対象*)
						if(Game.Utility.s_gameScreen.GetTurnNow() > conditionParam)
						{
							conditionFlag = false;
						}
						break;
					case EffectConditionType.TgtAttack:	// (攻撃条件 - - 対象*)			// 自分が攻撃した時に参照
						// Fails only when the target is on the acting side; a None target side
						// counts as a different side.
						if(myPartySide == tgtPartySide)
						{
							conditionFlag = false;
						}
						break;
					case EffectConditionType.TgtAttackAttribute:	// (相手属性攻撃条件 属性 - 対象*)
						// Fails for same-side or absent targets; otherwise the target's attribute
						// must equal condition_param modulo 1000, so 1003 checks attribute 3.
						if(myPartySide == tgtPartySide || tgtCharaParamData == null || responceUnitParam_t == null)
						{
							conditionFlag = false;
						}
						if(responceUnitParam_t != null && responceUnitParam_t.attribute != (conditionParam % 1000))
						{
							conditionFlag = false;
						}
						break;
					case EffectConditionType.Combo:	// (コンボ条件 コンボ数 - 対象) 次回処理
						// Combo, and DamageRate below, set no failure, so they always pass here.
						break;
					case EffectConditionType.TgtKill:	// (タゲ一体倒した時 - - 対象* 常時発動 1回のみ)
						// Kill triggers never fail; they flag the effect for the one-time
						// application below.
						tgtDieFlag = true;
						break;
					case EffectConditionType.TgtKillAll:	// (タゲ殲滅した時 - - 対象* 常時発動 1回のみ)
						tgtDieFlag = true;
						break;
					case EffectConditionType.MyPartyAttributeU:	// (右属性の数が条件値以上発動 属性数 - 対象*)
						// Counts attribute kinds with GetPartyAttributeKindNum: U needs at least
						// condition_param, D at most, both inclusive.
						if(GetPartyAttributeKindNum(myPartySide) < conditionParam)
						{
							conditionFlag = false;
						}
						break;
					case EffectConditionType.MyPartyAttributeD:	// (右属性の数が条件値以下発動 属性数 - 対象*)
						if(GetPartyAttributeKindNum(myPartySide) > conditionParam)
						{
							conditionFlag = false;
						}
						break;
					case EffectConditionType.TgtAttribute:	// (相手属性 属性 - 対象* 次回処理)
						if(myPartySide == tgtPartySide || tgtCharaParamData == null || responceUnitParam_t == null)
						{
							conditionFlag = false;
						}
						// Unlike the attack variant, the attribute is compared with the whole
						// condition_param, without modulo 1000.
						if(responceUnitParam_t != null && responceUnitParam_t.attribute != conditionParam)
						{
							conditionFlag = false;
						}
						break;
					case EffectConditionType.TgtSpecies:	// (相手種族 種族 - 対象* 次回処理)
						if(myPartySide == tgtPartySide || tgtCharaParamData == null || responceUnitParam_t == null)
						{
							conditionFlag = false;
						}
						// Passes when any of the target's five species equals condition_param.
						if((responceUnitParam_t != null) &&
						   (responceUnitParam_t.species1 != conditionParam) && 
						   (responceUnitParam_t.species2 != conditionParam) &&
						   (responceUnitParam_t.species3 != conditionParam) &&
						   (responceUnitParam_t.species4 != conditionParam) &&
						   (responceUnitParam_t.species5 != conditionParam)
						   )
						{
							conditionFlag = false;
						}
						break;
					case EffectConditionType.TgtAttackSpecies:	// (相手種族限定攻撃 種族 - 対象*)
						if(myPartySide == tgtPartySide || tgtCharaParamData == null || responceUnitParam_t == null)
						{
							conditionFlag = false;
						}
						// The species is the remainder by 1000, so 2005 checks species 5.
						int speciesId = conditionParam % 1000;
						if((responceUnitParam_t != null) &&
						   (responceUnitParam_t.species1 != speciesId) && 
						   (responceUnitParam_t.species2 != speciesId) &&
						   (responceUnitParam_t.species3 != speciesId) &&
						   (responceUnitParam_t.species4 != speciesId) &&
						   (responceUnitParam_t.species5 != speciesId)
						   )
						{
							conditionFlag = false;
						}
						break;
					case EffectConditionType.DamageRate:	// (ダメージ条件 ダメージ値 - 対象*)
						break;
					case EffectConditionType.AliveNumU:	// (右属性の数が条件値以上発動 人数 - 対象*)
						// Alive-member count from GetAliveNum, with inclusive thresholds.
						if(GetAliveNum(myPartySide) < conditionParam)
						{
							conditionFlag = false;
						}
						break;
					case EffectConditionType.AliveNumD:	// (右属性の数が条件値以下発動 人数 - 対象*)
						if(GetAliveNum(myPartySide) > conditionParam)
						{
							conditionFlag = false;
						}
						break;
					case EffectConditionType.AttributeNumU:	// (右属性の数が条件値以上発動 属性数 属性 対象*)
						// condition_param packs two values: the remainder by 1000 is the attribute
						// and the quotient the count, so 3002 needs at least three members of
						// attribute 2 for U, or at most three for D.
						if(GetAttributeNum(myPartySide, (CharaAttr)(conditionParam % 1000)) < (conditionParam / 1000))
						{
							conditionFlag = false;
						}
						break;
					case EffectConditionType.AttributeNumD:	// (右属性の数が条件値以下発動 属性数 属性 対象*)
						if(GetAttributeNum(myPartySide, (CharaAttr)(conditionParam % 1000)) > (conditionParam / 1000))
						{
							conditionFlag = false;
						}
						break;
					case EffectConditionType.CategoryNumU:	// (右カテゴリの数が条件値以上発動 カテゴリー 恒久ID 対象*)
						// Same packing: the remainder is the category and the quotient the count.
						if(GetCategoryNum(myPartySide, conditionParam % 1000) < (conditionParam / 1000))
						{
							conditionFlag = false;
						}
						break;
					case EffectConditionType.CategoryNumD:	// (右カテゴリの数が条件値以下発動 カテゴリー 恒久ID 対象*)
						if(GetCategoryNum(myPartySide, conditionParam % 1000) > (conditionParam / 1000))
						{
							conditionFlag = false;
						}
						break;
					case EffectConditionType.SpeciesNumU:	// (右種族の数が条件値以上発動 種族数 種族 対象*)
						// Same packing: the remainder is the species and the quotient the count.
						if(GetSpeciesNum(myPartySide, conditionParam % 1000) < (conditionParam / 1000))
						{
							conditionFlag = false;
						}
						break;
					case EffectConditionType.SpeciesNumD:	// (右種族の数が条件値以下発動 種族数 種族 対象*)
						if(GetSpeciesNum(myPartySide, conditionParam % 1000) > (conditionParam / 1000))
						{
							conditionFlag = false;
						}
						break;
					case EffectConditionType.Guard:	// (ガード条件 - - 対象)
						// Guard also takes the one-time path through tgtDieFlag.
						tgtDieFlag = true;
						break;
					}
				}

				//条件未達成
				if(conditionFlag == false)
				{
					// A failed condition drops the effect entirely, both its one-time application
					// and its accumulation.
					continue;
				}

				//----------------------------------------------------------------
				//一度きり発動カテゴリー
				if(tgtDieFlag == true)
				{
					// 0 means nothing to apply; 1 is HP recovery, 2 gauge recovery, and 3 adding
					// or removing conditions.
					int tgtDieCategoryType = 0;			//回復効果
					// Buff entries are later added to members with AddCondition; debuff entries
					// are removed with SubCondition.
					List<conditionType> tgtDieDebuffConditionList = new List<conditionType>();
					List<conditionType> tgtDieBuffConditionList = new List<conditionType>();
					List<PartyCharaID> tgtDieCharaIDList;
					
					//----------------------------------------------------------------
					switch((EffectCategoryType)effect.category)
					{
					case EffectCategoryType.Recovery:
						switch(effect.local_id)
						{
						// Only local_id 1 gives HP recovery; 3–7 and 10–20 queue ailment removals,
						// 8 and 9 add buffs, and unlisted IDs such as 2 queue nothing.
						case 1: tgtDieCategoryType = 1; break;						// HP回復

						//状態異常回復系
						case 3: tgtDieDebuffConditionList.Add(conditionType.Poison); break;						// 中毒回復
						case 4: tgtDieDebuffConditionList.Add(conditionType.Paralysis); break;					// 麻痺回復
						case 5: tgtDieDebuffConditionList.Add(conditionType.Runaway); break;					// 混乱回復
						case 6: tgtDieDebuffConditionList.Add(conditionType.Darkness); break;					// 暗闇回復
						case 7: 
							tgtDieDebuffConditionList.Add(conditionType.Poison);
							tgtDieDebuffConditionList.Add(conditionType.Paralysis);
							tgtDieDebuffConditionList.Add(conditionType.Runaway);
							tgtDieDebuffConditionList.Add(conditionType.Darkness);
							break;				// 状態異常回復

						//バフ効果
						case 8: tgtDieBuffConditionList.Add(conditionType.HpAutoRecovery); break;				// HP自動回復
						case 9: tgtDieBuffConditionList.Add(conditionType.HpAbsorption); break;					// HP吸収
						//状態異常回復系
						case 10: tgtDieDebuffConditionList.Add(conditionType.S_Poison); break;					// 猛毒回復
						case 11: tgtDieDebuffConditionList.Add(conditionType.S_Paralysis); break;				// 猛麻痺回復
						case 12: tgtDieDebuffConditionList.Add(conditionType.S_Runaway); break;					// 猛混乱回復
						case 13: tgtDieDebuffConditionList.Add(conditionType.S_Darkness); break;				// 猛暗闇回復
						case 14: 
							tgtDieDebuffConditionList.Add(conditionType.S_Poison);
							tgtDieDebuffConditionList.Add(conditionType.S_Paralysis);
							tgtDieDebuffConditionList.Add(conditionType.S_Runaway);
							tgtDieDebuffConditionList.Add(conditionType.S_Darkness);
							break;			// 猛状態異常回復
						
						//火傷、凍結等々
						case 15: tgtDieDebuffConditionList.Add(conditionType.Burns); break;						// 火傷回復
						case 16: tgtDieDebuffConditionList.Add(conditionType.Frostbite); break;					// 凍結回復
						case 17: tgtDieDebuffConditionList.Add(conditionType.Lacerations); break;				// 裂傷回復
						case 18: tgtDieDebuffConditionList.Add(conditionType.ElectricShock); break;				// 感電回復
						case 19: tgtDieDebuffConditionList.Add(conditionType.Corrosion); break;					// 腐食回復
						case 20: 
							tgtDieDebuffConditionList.Add(conditionType.Burns);
							tgtDieDebuffConditionList.Add(conditionType.Frostbite);
							tgtDieDebuffConditionList.Add(conditionType.Lacerations);
							tgtDieDebuffConditionList.Add(conditionType.ElectricShock);
							tgtDieDebuffConditionList.Add(conditionType.Corrosion);
							break;									// 火傷、凍結等々回復
						}
						break;
					case EffectCategoryType.Gauge:
						switch(effect.local_id)
						{
						// Gauge recovery is recognised only for local_id 0.
						case 0: tgtDieCategoryType = 2; break;						// G回復
						}
						break;
					case EffectCategoryType.Etc:
						switch(effect.local_id)
						{
						case 1: tgtDieBuffConditionList.Add(conditionType.DefenseIgnored); break;				// 防御無視
						case 2: tgtDieBuffConditionList.Add(conditionType.AllDamageDown); break;				// 与えるダメージダウン
						case 3: tgtDieBuffConditionList.Add(conditionType.DeadDamageEndure); break;				// 戦闘不能時ダメージ耐久
						case 4: tgtDieBuffConditionList.Add(conditionType.ComboDamageUp); break;				// コンボ時ダメージアップ
						}
						break;
					case EffectCategoryType.ConditionAdd:
						switch(effect.local_id)
						{
						case 0: tgtDieBuffConditionList.Add(conditionType.AttributeAddPoison); break;			// 中毒付与アップ
						case 1: tgtDieBuffConditionList.Add(conditionType.AttributeAddParalysis); break;		// 麻痺付与アップ
						case 2: tgtDieBuffConditionList.Add(conditionType.AttributeAddRunaway); break;			// 混乱付与アップ
						case 3: tgtDieBuffConditionList.Add(conditionType.AttributeAddDarkness); break;			// 暗闇付与アップ
						case 4: tgtDieBuffConditionList.Add(conditionType.AttributeAdd_S_Poison); break;		// 猛毒付与アップ
						case 5: tgtDieBuffConditionList.Add(conditionType.AttributeAdd_S_Paralysis); break;		// 猛麻痺付与アップ
						case 6: tgtDieBuffConditionList.Add(conditionType.AttributeAdd_S_Runaway); break;		// 猛混乱付与アップ
						case 7: tgtDieBuffConditionList.Add(conditionType.AttributeAdd_S_Darkness); break;		// 猛暗闇付与アップ
						}
						break;
					case EffectCategoryType.ConditionAvoid:
						switch(effect.local_id)
						{
						case 0: tgtDieBuffConditionList.Add(conditionType.AvoidPoison); break;					// 中毒回避アップ
						case 1: tgtDieBuffConditionList.Add(conditionType.AvoidParalysis); break;				// 麻痺回避アップ
						case 2: tgtDieBuffConditionList.Add(conditionType.AvoidRunaway); break;					// 混乱回避アップ
						case 3: tgtDieBuffConditionList.Add(conditionType.AvoidDarkness); break;				// 暗闇回避アップ
						case 4: tgtDieBuffConditionList.Add(conditionType.AvoidAbnormalCondition); break;		// 状態異常回避アップ
						case 5: tgtDieBuffConditionList.Add(conditionType.Avoid_S_Poison); break;				// 猛毒回避アップ
						case 6: tgtDieBuffConditionList.Add(conditionType.Avoid_S_Paralysis); break;			// 猛麻痺回避アップ
						case 7: tgtDieBuffConditionList.Add(conditionType.Avoid_S_Runaway); break;				// 猛混乱回避アップ
						case 8: tgtDieBuffConditionList.Add(conditionType.Avoid_S_Darkness); break;				// 猛暗闇回避アップ
						case 9: tgtDieBuffConditionList.Add(conditionType.Avoid_S_AbnormalCondition); break;	// 猛状態異常回避アップ
						}
						break;
					case EffectCategoryType.StatusChange:
						switch(effect.local_id)
						{
						case 1: tgtDieBuffConditionList.Add(conditionType.AttackUp); break;						// 攻撃力UP
						
						case 3: tgtDieBuffConditionList.Add(conditionType.DefenceUp); break;					// 防御力UP
						
						case 5: tgtDieBuffConditionList.Add(conditionType.ResilienceUp); break;					// 耐魔力UP
						
						case 7: tgtDieBuffConditionList.Add(conditionType.CriticalRateUp); break;				// クリティカル率UP
						}
						break;
					case EffectCategoryType.DropUp:
						switch(effect.local_id)
						{
						case 0: tgtDieBuffConditionList.Add(conditionType.HeartCrystalRateUp); break;			// ハート出現確率UP
						case 1: tgtDieBuffConditionList.Add(conditionType.SkillCrystalRateUp); break;			// スキル入手確率UP
						}
						break;
					case EffectCategoryType.Target:
						switch(effect.local_id)
						{
						case 0: tgtDieBuffConditionList.Add(conditionType.TargetRateUp); break;					// かばう効果
						case 1: tgtDieBuffConditionList.Add(conditionType.TargetRateDown); break;				// かばわせる効果
						}
						break;
					case EffectCategoryType.S_ChangeAdd:	// * 敵側状態異常付与
						switch(effect.local_id)
						{
						case 0: tgtDieBuffConditionList.Add(conditionType.Burns); break;						// * 火傷付与
						case 1: tgtDieBuffConditionList.Add(conditionType.Frostbite); break;					// * 凍結付与
						case 2: tgtDieBuffConditionList.Add(conditionType.Lacerations); break;					// * 裂傷付加
						case 3: tgtDieBuffConditionList.Add(conditionType.ElectricShock); break;				// * 感電付与
						case 4: tgtDieBuffConditionList.Add(conditionType.Corrosion); break;					// * 腐食付与
						// Unlisted local IDs fall back to Burns, so this category always queues
						// exactly one entry.
						default: tgtDieBuffConditionList.Add(conditionType.Burns); break;						// * 火傷付与
						}
						break;
					case EffectCategoryType.AttributeAdd:
						// The conditionType is a fixed base plus local_id, so local_id 2 gives
						// enum value 27; the other offset categories below follow the same pattern
						// with their own bases.
						tgtDieBuffConditionList.Add((conditionType)(25 + effect.local_id));
						break;
					case EffectCategoryType.AttributeDamageUp:
						tgtDieBuffConditionList.Add((conditionType)(66 + effect.local_id));
						break;
					case EffectCategoryType.AttributeFix:
						tgtDieBuffConditionList.Add((conditionType)(60 + effect.local_id));
						break;
					case EffectCategoryType.ConditionDamageUp:
						// These categories map to the condition of the same name, whatever
						// local_id is.
						tgtDieBuffConditionList.Add(conditionType.ConditionDamageUp);
						break;
					case EffectCategoryType.SpeciesDamageUp1:
						tgtDieBuffConditionList.Add(conditionType.SpeciesDamageUp1);
						break;
					case EffectCategoryType.SpeciesDamageUp2:
						tgtDieBuffConditionList.Add(conditionType.SpeciesDamageUp2);
						break;
					case EffectCategoryType.SpeciesDamageUp3:
						tgtDieBuffConditionList.Add(conditionType.SpeciesDamageUp3);
						break;
					case EffectCategoryType.SpeciesDamageUp4:
						tgtDieBuffConditionList.Add(conditionType.SpeciesDamageUp4);
						break;
					case EffectCategoryType.SpeciesDamageUp5:
						tgtDieBuffConditionList.Add(conditionType.SpeciesDamageUp5);
						break;
					case EffectCategoryType.SpeciesDamageUp6:
						tgtDieBuffConditionList.Add(conditionType.SpeciesDamageUp6);
						break;
					case EffectCategoryType.SpeciesDamageUp7:
						tgtDieBuffConditionList.Add(conditionType.SpeciesDamageUp7);
						break;
					case EffectCategoryType.SpeciesDamageUp8:
						tgtDieBuffConditionList.Add(conditionType.SpeciesDamageUp8);
						break;
					case EffectCategoryType.AttributeDamageCut:
						tgtDieBuffConditionList.Add((conditionType)(30 + effect.local_id));
						break;
					}

					// Any queued condition change selects type 3; HP and gauge recovery queue
					// nothing, so they keep types 1 and 2.
					if((tgtDieBuffConditionList.Count > 0) || (tgtDieDebuffConditionList.Count > 0))
					{
						tgtDieCategoryType = 3;
					}

					//常時適用効果
					if(tgtDieCategoryType > 0)
					{
						// Resolves the actual members to change from the effect's target type.
						tgtDieCharaIDList = new List<PartyCharaID>();
						tgtDieCharaIDList.Clear();

						//対象の把握
						switch((EffectTargetType)effect.target_type)
						{
						case EffectTargetType.None:
						default:
							break;
						case EffectTargetType.Myself:		// (自分　- - -) 
						case EffectTargetType.MyPartyOne:	// (味方　1 - 対象)
							tgtDieCharaIDList.Add(myPartyCharaId);
							break;
						case EffectTargetType.MyPartyAll:	// (味方　対象外 - 対象)
							// Party-wide targets scan members 0–4 and skip those that are disabled
							// or dead.
							for(int j=0; j<5; j++)
							{
								GameCharaStatus.ParamData responceUnit = GetCharaParam(myPartySide, (PartyCharaID)j);
								if(responceUnit.enable == false || responceUnit.dead == true)
								{
									continue;
								}
								tgtDieCharaIDList.Add((PartyCharaID)j);
							}
							break;
						case EffectTargetType.MyPartyAttribue:	// (味方　属性 - 対象)
							for(int j=0; j<5; j++)
							{
								GameCharaStatus.ParamData responceUnit = GetCharaParam(myPartySide, (PartyCharaID)j);
								if(responceUnit.enable == false || responceUnit.dead == true)
								{
									continue;
								}

								INetReqQuests_decideQuest.SBattleUnit responceUnitParam = responceUnit.GetResponceUnit();
								// A member matches when its attribute equals target_id.
								if(responceUnitParam.attribute == effect.target_id)
								{
									tgtDieCharaIDList.Add((PartyCharaID)j);
								}
							}
							break;
						case EffectTargetType.MyPartySpecies:	// (味方　種族 - 対象)
							for(int j=0; j<5; j++)
							{
								GameCharaStatus.ParamData responceUnit = GetCharaParam(myPartySide, (PartyCharaID)j);
								if(responceUnit.enable == false || responceUnit.dead == true)
								{
									continue;
								}
								
								INetReqQuests_decideQuest.SBattleUnit responceUnitParam = responceUnit.GetResponceUnit();
								if((responceUnitParam.species1 == effect.target_id) ||
								   (responceUnitParam.species2 == effect.target_id) ||
								   (responceUnitParam.species3 == effect.target_id) ||
								   (responceUnitParam.species4 == effect.target_id) ||
								   (responceUnitParam.species5 == effect.target_id)
								   )
								{
									tgtDieCharaIDList.Add((PartyCharaID)j);
								}
							}
							break;
						case EffectTargetType.MyPartyCondition:	// (味方　条件 - 対象対象)
							for(int j=0; j<5; j++)
							{
								GameCharaStatus.ParamData responceUnit = GetCharaParam(myPartySide, (PartyCharaID)j);
								if(responceUnit.enable == false || responceUnit.dead == true)
								{
									continue;
								}

								if(responceUnit.CheckCondition((conditionType)effect.target_id) == true)
								{
									tgtDieCharaIDList.Add((PartyCharaID)j);
								}
							}
							break;
						case EffectTargetType.MyCondition:	// (自分　条件 - 対象対象)
							// Only the acting character, and only while it has the target_id
							// condition.
							if(myCharaParamData.CheckCondition((conditionType)effect.target_id) == true)
							{
								tgtDieCharaIDList.Add(myPartyCharaId);
							}
							break;
						}

						// With no member resolved nothing is applied, but the effect is still
						// accumulated below.
						if(tgtDieCharaIDList.Count > 0)
						{
							switch(tgtDieCategoryType)
							{
							case 1:	// ====================回復効果==================== HP回復
							default:
								foreach(PartyCharaID partyCharaId in tgtDieCharaIDList)
								{
									// Each member's enabled and alive state is checked again right
									// before applying.
									GameCharaStatus.ParamData responceUnit = GetCharaParam(myPartySide, partyCharaId);
									if(responceUnit.enable == false || responceUnit.dead == true)
									{
										continue;
									}
									INetReqQuests_decideQuest.SBattleUnit responceUnitParam = responceUnit.GetResponceUnit();
									
									// Healing is a fraction of the member's recovery stat: GetRec
									// 1200 with param 2500 gives 300 HP, truncated to int.
									float calcHp = responceUnit.GetRec() * (effect.param / 10000f);
									responceUnit.AddHp((int)calcHp, false);
									m_effectManager.CreateEffect(GetEffectNo(CommonEffect._00001), myPartySide, partyCharaId, Game.Utility.s_effectReverceFlag, JointType.Effect);
									// Shows the healed amount as recovery text on the member.
									m_cockpitManager.CreateDamage(partyCharaId, myPartySide, (int)calcHp, DamageType.RECOVER_NORMAL);
								}
								break;
							case 2:	// ====================回復効果==================== GAUGE回復
								foreach(PartyCharaID partyCharaId in tgtDieCharaIDList)
								{
									GameCharaStatus.ParamData responceUnit = GetCharaParam(myPartySide, partyCharaId);
									if(responceUnit.enable == false || responceUnit.dead == true)
									{
										continue;
									}
									INetReqQuests_decideQuest.SBattleUnit responceUnitParam = responceUnit.GetResponceUnit();
									
									// The gauge gain is a flat param/10000, so 5000 adds 0.5, with
									// no scaling by the member's stats.
									float calcSp = (effect.param / 10000f);
									responceUnit.AddSp(calcSp, false);
									m_effectManager.CreateEffect(GetEffectNo(CommonEffect._00019), myPartySide, partyCharaId, Game.Utility.s_effectReverceFlag, JointType.Model);
								}
								break;
							case 3:	// ====================バフ効果なので、１回のみ計算を行う処理系==================== 継続
								foreach(PartyCharaID partyCharaId in tgtDieCharaIDList)
								{
									GameCharaStatus.ParamData responceUnit = GetCharaParam(myPartySide, partyCharaId);
									if(responceUnit.enable == false || responceUnit.dead == true)
									{
										continue;
									}
									
									//バフ処理系のみ
									foreach(conditionType buffCondition in tgtDieBuffConditionList)
									{
										// Each condition rolls separately against condition_param
										// out of 10000, the same value the trigger condition
										// carried, so 10000 always applies.
										if(UnityEngine.Random.Range(0, 10000) < effect.condition_param)
										{
											// Strength is param/10000 and duration is turn_cnt;
											// local_id is passed along.
											responceUnit.AddCondition(buffCondition, effect.param / 10000f, effect.turn_cnt, effect.local_id);
											// A target_effect_id of 0 or less plays no visual.
											if(effect.target_effect_id > 0)
											{
												m_effectManager.CreateEffect(effect.target_effect_id, myPartySide, partyCharaId, Game.Utility.s_effectReverceFlag, (JointType)effect.target_effect_joint_type);
											}
										}
									}

									//状態異常回復のみ
									foreach(conditionType debuffCondition in tgtDieDebuffConditionList)
									{
										if(UnityEngine.Random.Range(0, 10000) < effect.condition_param)
										{
											// Cures also roll per condition; a failed roll leaves
											// that ailment in place.
											responceUnit.SubCondition(debuffCondition);
											if(effect.target_effect_id > 0)
											{
												m_effectManager.CreateEffect(effect.target_effect_id, myPartySide, partyCharaId, Game.Utility.s_effectReverceFlag, (JointType)effect.target_effect_joint_type);
											}
										}
									}
								}
								break;
							}
						}
					}
				}

				//----------------------------------------------------------------
				switch(i)
				{
				// Every effect that passed all filters, one-time ones included, is added to the
				// field pair of its source slot.
				case 0:
				default:
					paramCorrection.skillL += effect.param;
					// Integer division by 1000 drops the remainder, so condition_param 2500 adds
					// 2.
					paramCorrection.skillL_probability += (effect.condition_param/1000);
					break;
				
				case 1:
					paramCorrection.skillF += effect.param;
					paramCorrection.skillF_probability += (effect.condition_param/1000);
					break;
				
				case 2:
					paramCorrection.skillS1 += effect.param;
					paramCorrection.skillS1_probability += (effect.condition_param/1000);
					break;
				
				case 3:
					paramCorrection.skillS2 += effect.param;
					paramCorrection.skillS2_probability += (effect.condition_param/1000);
					break;
				
				case 4:
					paramCorrection.equip1 += effect.param;
					paramCorrection.equip1_probability += (effect.condition_param/1000);
					break;
				
				case 5:
					paramCorrection.equip2 += effect.param;
					paramCorrection.equip2_probability += (effect.condition_param/1000);
					break;
				}
			}
		}
		
		// A side with no sources returns the ParamCorrection created above unchanged.
		return paramCorrection;
	}
	#endregion

	#region 強化計算
	/// <summary>
	/// 複数効果発動時の計算状態複数発動防止
	/// </summary>
	/// <param name="param">元々の効果計算</param>
	private void SkillOverlapCorrection(ref ParamCorrection param)
	{
		//最大値を取る
		int skillMax = System.Math.Max(param.skillL, System.Math.Max(param.skillF, System.Math.Max(param.skillS1, param.skillS2)));
		
		// Of the four leader-skill fields, the first in the order skillL, skillF, skillS1, skillS2
		// that equals the maximum keeps its value, and every other one is halved. reduceFlag
		// records that the full value has been kept, so later ties are halved too. Example: 400,
		// 600, 600, 100 become 200, 600, 300, 50. Equipment fields are not touched.
		bool reduceFlag = false;
		
		if(param.skillL != skillMax)
		{
			// An arithmetic right shift rounds toward negative infinity: 7 becomes 3 and -7
			// becomes -4.
			param.skillL = param.skillL >> 1;
		}
		else
		{
			reduceFlag = true;
		}
		
		// Halved if it is not the maximum, or if skillL already kept the full value.
		if(param.skillF != skillMax || reduceFlag == true)
		{
			param.skillF = param.skillF >> 1;
		}
		else
		{
			reduceFlag = true;
		}
		
		if(param.skillS1 != skillMax || reduceFlag == true)
		{
			param.skillS1 = param.skillS1 >> 1;
		}
		else
		{
			reduceFlag = true;
		}
		
		if(param.skillS2 != skillMax || reduceFlag == true)
		{
			param.skillS2 = param.skillS2 >> 1;
		}
		else
		{
			reduceFlag = true;
		}
	}

	/// <summary>
	/// 異常系だけ最大数値反映
	/// </summary>
	/// <param name="param">引継ぎたいPARAM</param>
	/// <param name="condition">元々の効果計算</param>
	private float AbnormalConditionOverlapCorrection(ParamCorrection param, float condition)
	{
		// Takes the largest of the six slot values as rates out of 10000 instead of summing them:
		// skillL 3000 and equip1 5000 give 0.5. Starting at 0 means negative values never win and
		// the result is never below 0.
		float conditionMax = 0f;
		
		// Leader Skill
			float checkCondition = param.skillL / 10000f;
			if(conditionMax < checkCondition)
			{
				conditionMax = checkCondition;
			}
		// Leader Friend Skill
			checkCondition = param.skillF / 10000f;
			if(conditionMax < checkCondition)
			{
				conditionMax = checkCondition;
			}
		// Support Leader Skill 1
		{
			checkCondition = param.skillS1 / 10000f;
			if(conditionMax < checkCondition)
			{
				conditionMax = checkCondition;
			}
		}
		// Support Leader Skill 2
		{
			checkCondition = param.skillS2 / 10000f;
			if(conditionMax < checkCondition)
			{
				conditionMax = checkCondition;
			}
		}
		// Equipment 1
		{
			checkCondition = param.equip1 / 10000f;
			if(conditionMax < checkCondition)
			{
				conditionMax = checkCondition;
			}
		}
		// Equipment 2
		{
			checkCondition = param.equip2 / 10000f;
			if(conditionMax < checkCondition)
			{
				conditionMax = checkCondition;
			}
		}
		
		
		//最大条件の方が高い系統はそれを返す
		if(conditionMax < condition)
		{
			// The incoming condition wins when larger: slots at most 0.5 and condition 0.8 return
			// 0.8.
			conditionMax = condition;
		}
		
		return conditionMax;
	}

	/// <summary>
	/// サポを含む確率計算
	/// </summary>
	/// <param name="param"></param>
	private float ProbabilityCalcTotalCorrection(ParamCorrection param)
	{
		// Each of the six slots rolls once, in a fixed order, and passes on a roll below its
		// stored probability out of 10000. Every passing slot adds its value/10000, so skillL 1500
		// and equip1 500 both passing give 0.2.
		float probabilityAdd = 0f;
		
		// A probability of 0 or less never passes; 10000 or more always passes.
		if((UnityEngine.Random.Range(0, 10000) < param.skillL_probability))
		{
			probabilityAdd += (param.skillL / 10000f);
		}
		if((UnityEngine.Random.Range(0, 10000) < param.skillF_probability))
		{
			probabilityAdd += (param.skillF / 10000f);
		}
		if((UnityEngine.Random.Range(0, 10000) < param.skillS1_probability))
		{
			probabilityAdd += (param.skillS1 / 10000f);
		}
		if((UnityEngine.Random.Range(0, 10000) < param.skillS2_probability))
		{
			probabilityAdd += (param.skillS2 / 10000f);
		}
		if((UnityEngine.Random.Range(0, 10000) < param.equip1_probability))
		{
			probabilityAdd += (param.equip1 / 10000f);
		}
		if((UnityEngine.Random.Range(0, 10000) < param.equip2_probability))
		{
			probabilityAdd += (param.equip2 / 10000f);
		}
		
		// The sum has no cap, so it can exceed 1 or be negative.
		return probabilityAdd;
	}
	#endregion
}
