/*
 * Adds to GameCharaManager the queries that turn skill and equipment effects into correction
 * values, plus party-wide checks of attack progress and death. Most correction getters call
 * CalcSkillAndEquip with the acting character, an optional target, one entry of
 * m_skillAndEquipConditionHashSet, an effect category and a subtype index. They keep the result in
 * the shared fields m_paramCorrection1 or m_paramCorrection2 and scale GetTotal() by 1/10000.
 * Getters that can both raise and lower a value make two calls and subtract the decrease from the
 * increase, while probability-table getters roll each source's chance instead. The attack and
 * death helpers walk party slots 0 to 4 through GetCharaParam and skip or count disabled
 * characters.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using static Common.GlobalWork;
using static Game.Utility;

/// <summary>
/// ゲームキャラクター管理
/// </summary>
public partial class GameCharaManager : GameManagerBase
{
	// 確率テーブル対応 補正率計算
	// normalised into percentages, where 100% = 1.0f
	List<float> ProbabilityCalcTotalCorrectionRate(ParamCorrection param)
	{
		// Each of the six sources (skillL, skillF, skillS1, skillS2, equip1, equip2) gets its own
		// independent roll, so the list holds zero to six rates, always in that fixed source
		// order.
		List<float> retValues = new List<float>();
		retValues.Clear();

		// UnityEngine.Random.Range with int arguments returns 0 to 9999, so a probability of 2500
		// passes 25% of the time, 0 never passes and 10000 or more always passes; a passing skillL
		// of 1500 is stored as 0.15.
		if (UnityEngine.Random.Range(0,10000) < param.skillL_probability)
		{
			retValues.Add(param.skillL / 10000.0f);
		}
		if (UnityEngine.Random.Range(0,10000) < param.skillF_probability)
		{
			retValues.Add(param.skillF / 10000.0f);
		}
		if (UnityEngine.Random.Range(0,10000) < param.skillS1_probability)
		{
			retValues.Add(param.skillS1 / 10000.0f);
		}
		if (UnityEngine.Random.Range(0,10000) < param.skillS2_probability)
		{
			retValues.Add(param.skillS2 / 10000.0f);
		}
		if (UnityEngine.Random.Range(0,10000) < param.equip1_probability)
		{
			retValues.Add(param.equip1 / 10000.0f);
		}
		if (UnityEngine.Random.Range(0,10000) < param.equip2_probability)
		{
			retValues.Add(param.equip2 / 10000.0f);
		}
		// An empty list means no source fired; callers receive the individual rates, not one
		// combined value, and every call rolls again.
		return retValues;
	}

	// HP補正
	// （戻り値 [-1.0f, ...]）
	public float GetSkillAndEquipHpCorrection(PartySideType myPartySide, PartyCharaID myPartyCharaId)
	{
		// The result is stored in the shared m_paramCorrection1 field, so it is overwritten by the
		// next correction query; only the own character is checked, with no target.
		m_paramCorrection1 = CalcSkillAndEquip(myPartySide, myPartyCharaId, PartySideType.None, PartyCharaID.None , m_skillAndEquipConditionHashSet[(int)CalcSkillAndEquipConditionHashSetType.NormalSelfOnly], EffectCategoryType.StatusChange, 0);
		// GetTotal() is in units of 1/10000, so a total of 2500 gives 0.25 and a negative total
		// gives a negative correction.
		return (float)m_paramCorrection1.GetTotal() / 10000.0f;
	}

	// 攻撃補正
	// （戻り値 [-1.0f, ...]）
	public float GetSkillAndEquipAtkCorrection(PartySideType myPartySide, PartyCharaID myPartyCharaId, PartySideType tgtPartySide, PartyCharaID tgtPartyCharaId)
	{
		// Increase and decrease come from two separate calls with the same condition set and
		// category, differing only in the subtype index passed last.
		m_paramCorrection1 = CalcSkillAndEquip(myPartySide, myPartyCharaId, tgtPartySide, tgtPartyCharaId , m_skillAndEquipConditionHashSet[(int)CalcSkillAndEquipConditionHashSetType.NormalTargetOnly], EffectCategoryType.StatusChange, 1);	// 増加
		m_paramCorrection2 = CalcSkillAndEquip(myPartySide, myPartyCharaId, tgtPartySide, tgtPartyCharaId , m_skillAndEquipConditionHashSet[(int)CalcSkillAndEquipConditionHashSetType.NormalTargetOnly], EffectCategoryType.StatusChange, 2);	// 減少

		// Net correction is increase minus decrease, e.g. totals 3000 and 1000 give (3000 - 1000)
		// / 10000 = 0.2; a larger decrease makes the result negative.
		return (float)((float)m_paramCorrection1.GetTotal() - (float)m_paramCorrection2.GetTotal()) / 10000.0f;
	}

	// 防御補正
	// （戻り値 [-1.0f, ...]）
	public float GetSkillAndEquipDefCorrection(PartySideType myPartySide, PartyCharaID myPartyCharaId, PartySideType tgtPartySide, PartyCharaID tgtPartyCharaId)
	{
		// Same increase and decrease pairing as the attack correction, using the next pair of
		// subtype indices.
		m_paramCorrection1 = CalcSkillAndEquip(myPartySide, myPartyCharaId, tgtPartySide, tgtPartyCharaId , m_skillAndEquipConditionHashSet[(int)CalcSkillAndEquipConditionHashSetType.NormalTargetOnly], EffectCategoryType.StatusChange, 3);	// 増加
		m_paramCorrection2 = CalcSkillAndEquip(myPartySide, myPartyCharaId, tgtPartySide, tgtPartyCharaId , m_skillAndEquipConditionHashSet[(int)CalcSkillAndEquipConditionHashSetType.NormalTargetOnly], EffectCategoryType.StatusChange, 4);	// 減少

		return (float)((float)m_paramCorrection1.GetTotal() - (float)m_paramCorrection2.GetTotal()) / 10000.0f;
	}

	// 回復補正
	// （戻り値 [-1.0f, ...]）
	public float GetSkillAndEquipRecCorrection(PartySideType myPartySide, PartyCharaID myPartyCharaId)
	{
		// Only the own character is passed; the target side and id are None even though the
		// NormalTargetOnly condition set is used.
		m_paramCorrection1 = CalcSkillAndEquip(myPartySide, myPartyCharaId, PartySideType.None, PartyCharaID.None , m_skillAndEquipConditionHashSet[(int)CalcSkillAndEquipConditionHashSetType.NormalTargetOnly], EffectCategoryType.StatusChange, 5);	// 増加
		m_paramCorrection2 = CalcSkillAndEquip(myPartySide, myPartyCharaId, PartySideType.None, PartyCharaID.None , m_skillAndEquipConditionHashSet[(int)CalcSkillAndEquipConditionHashSetType.NormalTargetOnly], EffectCategoryType.StatusChange, 6);	// 減少

		return (float)((float)m_paramCorrection1.GetTotal() - (float)m_paramCorrection2.GetTotal()) / 10000.0f;
	}

	// クリティカル補正
	// （戻り値 [-1.0f, ...]）
	public float GetSkillAndEquipCriticalCorrection(PartySideType myPartySide, PartyCharaID myPartyCharaId, PartySideType tgtPartySide, PartyCharaID tgtPartyCharaId)
	{
		// Critical follows the same pattern: net of increase minus decrease, scaled by 1/10000.
		m_paramCorrection1 = CalcSkillAndEquip(myPartySide, myPartyCharaId, tgtPartySide, tgtPartyCharaId , m_skillAndEquipConditionHashSet[(int)CalcSkillAndEquipConditionHashSetType.NormalTargetOnly], EffectCategoryType.StatusChange, 7);	// 増加
		m_paramCorrection2 = CalcSkillAndEquip(myPartySide, myPartyCharaId, tgtPartySide, tgtPartyCharaId , m_skillAndEquipConditionHashSet[(int)CalcSkillAndEquipConditionHashSetType.NormalTargetOnly], EffectCategoryType.StatusChange, 8);	// 減少

		return (float)((float)m_paramCorrection1.GetTotal() - (float)m_paramCorrection2.GetTotal()) / 10000.0f;
	}

	// 異常回避補正
	// Max～戻り値は増加のみ～100.0f
	public float GetSkillAndEquipAvoidAbnormalCorrection(PartySideType myPartySide, PartyCharaID myPartyCharaId, int type)
	{
		// The caller's type is passed straight through as the ConditionAvoid subtype, and only one
		// total is read, so there is no decrease term to subtract.
		m_paramCorrection1 = CalcSkillAndEquip(myPartySide, myPartyCharaId, PartySideType.None, PartyCharaID.None , m_skillAndEquipConditionHashSet[(int)CalcSkillAndEquipConditionHashSetType.AvoidAbnormal], EffectCategoryType.ConditionAvoid, type);
		return (float)m_paramCorrection1.GetTotal() / 10000.0f;
	}

	// 属性ダメージUP補正
	// 属性ダメージDOWNの補正は GetSkillAndEquipAttributeDamageDownTargetCorrection() 関数で
	// （戻り値 [0.0f,100.0f]）
	public float GetSkillAndEquipAttributeDamageUpCorrection(PartySideType myPartySide, PartyCharaID myPartyCharaId, PartySideType tgtPartySide, PartyCharaID tgtPartyCharaId, int type)
	{
		// The type argument goes through unchanged as the AttributeDamageUp subtype, so the caller
		// chooses which attribute is looked up.
		m_paramCorrection1 = CalcSkillAndEquip(myPartySide, myPartyCharaId, tgtPartySide, tgtPartyCharaId , m_skillAndEquipConditionHashSet[(int)CalcSkillAndEquipConditionHashSetType.AttributeDamageUp], EffectCategoryType.AttributeDamageUp, type);	// 増加
		return (float)m_paramCorrection1.GetTotal() / 10000.0f;
	}

	// 種族アップなど 種族補正 増減可能性あり
	// （戻り値 [-1.0f, ...]）
	public float GetSkillAndEquipSpeciesDamageUpCorrection(PartySideType myPartySide, PartyCharaID myPartyCharaId, PartySideType tgtPartySide, PartyCharaID tgtPartyCharaId, int type1, int type2, int type3, int type4, int type5)
	{
		// One accumulator per type argument; each gathers that type's totals across all eight
		// species categories, and all five are summed at the end.
		float val1 = 0.0f;
		float val2 = 0.0f;
		float val3 = 0.0f;
		float val4 = 0.0f;
		float val5 = 0.0f;

		// Up to 40 CalcSkillAndEquip calls per query: eight categories times five types, minus any
		// type argument that is zero or negative.
		for (int speciesCount = 0; speciesCount < 8; speciesCount++)
		{
			// SpeciesDamageUp1～8（1と2の間にAttributeFix、ConditionDamageUpが入っている）
			EffectCategoryType speciesCategory = (speciesCount == 0) ? EffectCategoryType.SpeciesDamageUp1 : EffectCategoryType.SpeciesDamageUp2 + (speciesCount - 1);
			// A type of 0 or below marks the slot as unused, so it adds nothing.
			if (type1 > 0 )
			{
				// 増加
				m_paramCorrection1 = CalcSkillAndEquip(myPartySide, myPartyCharaId, tgtPartySide, tgtPartyCharaId, m_skillAndEquipConditionHashSet[(int)CalcSkillAndEquipConditionHashSetType.SpeciesDamageUp], speciesCategory, type1);
				val1 += (float)m_paramCorrection1.GetTotal();
			}

			if (type2 > 0 )
			{
				// 増加
				m_paramCorrection1 = CalcSkillAndEquip(myPartySide, myPartyCharaId, tgtPartySide, tgtPartyCharaId, m_skillAndEquipConditionHashSet[(int)CalcSkillAndEquipConditionHashSetType.SpeciesDamageUp], speciesCategory, type2);
				val2 += (float)m_paramCorrection1.GetTotal();
			}

			if (type3 > 0 )
			{
				// 増加
				m_paramCorrection1 = CalcSkillAndEquip(myPartySide, myPartyCharaId, tgtPartySide, tgtPartyCharaId, m_skillAndEquipConditionHashSet[(int)CalcSkillAndEquipConditionHashSetType.SpeciesDamageUp], speciesCategory, type3);
				val3 += (float)m_paramCorrection1.GetTotal();
			}

			if (type4 > 0 )
			{
				// 増加
				m_paramCorrection1 = CalcSkillAndEquip(myPartySide, myPartyCharaId, tgtPartySide, tgtPartyCharaId, m_skillAndEquipConditionHashSet[(int)CalcSkillAndEquipConditionHashSetType.SpeciesDamageUp], speciesCategory, type4);
				val4 += (float)m_paramCorrection1.GetTotal();
			}

			if (type5 > 0 )
			{
				// 増加
				m_paramCorrection1 = CalcSkillAndEquip(myPartySide, myPartyCharaId, tgtPartySide, tgtPartyCharaId, m_skillAndEquipConditionHashSet[(int)CalcSkillAndEquipConditionHashSetType.SpeciesDamageUp], speciesCategory, type5);
				val5 += (float)m_paramCorrection1.GetTotal();
			}
		}

		// Example: type1 matching 1500 in one category and 500 in another gives val1 = 2000; with
		// no other types set the result is 0.2.
		return (val1 + val2 + val3 + val4 + val5) / 10000.0f;
	}

	// スキル5 コンディション補正
	// （戻り値 [-1.0f, ...]）
	public float GetSkillAndEquipConditionDamageUpCorrection(PartySideType myPartySide, PartyCharaID myPartyCharaId, PartySideType tgtPartySide, PartyCharaID tgtPartyCharaId)
	{
		// Subtype -1 is passed with the ConditionDamageUp category and the
		// SpSkillConditionDamageUp condition set; the single total is scaled like the other
		// getters.
		m_paramCorrection1 = CalcSkillAndEquip(myPartySide, myPartyCharaId, tgtPartySide, tgtPartyCharaId , m_skillAndEquipConditionHashSet[(int)CalcSkillAndEquipConditionHashSetType.SpSkillConditionDamageUp], EffectCategoryType.ConditionDamageUp, -1);
		return (float)m_paramCorrection1.GetTotal() / 10000.0f;
	}

	// HP自然回復率補正
	// （戻り値 [-1.0f, ...]）
	public float GetSkillAndEquipHpAutoRecoveryCorrection(PartySideType myPartySide, PartyCharaID myPartyCharaId)
	{
		// Self-only query of the Recovery category, subtype 8, using the AvoidAbnormal condition
		// set.
		m_paramCorrection1 = CalcSkillAndEquip(myPartySide, myPartyCharaId, PartySideType.None, PartyCharaID.None , m_skillAndEquipConditionHashSet[(int)CalcSkillAndEquipConditionHashSetType.AvoidAbnormal], EffectCategoryType.Recovery, 8);
		return (float)m_paramCorrection1.GetTotal() / 10000.0f;
	}

	// 吸収補正
	// （戻り値 [-1.0f, ...]）
	public float GetSkillAndEquipAbsorptionCorrection(PartySideType myPartySide, PartyCharaID myPartyCharaId, PartySideType tgtPartySide, PartyCharaID tgtPartyCharaId)
	{
		m_paramCorrection1 = CalcSkillAndEquip(myPartySide, myPartyCharaId, tgtPartySide, tgtPartyCharaId, m_skillAndEquipConditionHashSet[(int)CalcSkillAndEquipConditionHashSetType.NormalTargetOnly], EffectCategoryType.Recovery, 9);
		// The value comes from ProbabilityCalcTotalCorrection applied to the whole correction, not
		// from GetTotal() divided by 10000.
		float probabilityVal = ProbabilityCalcTotalCorrection(m_paramCorrection1);
		return probabilityVal;
	}

	// 状態異常補正（対象補正）
	// （戻り値 [-1.0f, ...]）
	public float GetSkillAndEquipTargetCorrection(PartySideType myPartySide, PartyCharaID myPartyCharaId)
	{
		// Self-only increase and decrease pair for the Target category; the net is increase minus
		// decrease over 10000.
		m_paramCorrection1 = CalcSkillAndEquip(myPartySide, myPartyCharaId, PartySideType.None, PartyCharaID.None, m_skillAndEquipConditionHashSet[(int)CalcSkillAndEquipConditionHashSetType.AvoidAbnormal], EffectCategoryType.Target, 0);	// 増加
		m_paramCorrection2 = CalcSkillAndEquip(myPartySide, myPartyCharaId, PartySideType.None, PartyCharaID.None, m_skillAndEquipConditionHashSet[(int)CalcSkillAndEquipConditionHashSetType.AvoidAbnormal], EffectCategoryType.Target, 1);	// 減少

		return (float)((float)m_paramCorrection1.GetTotal() - (float)m_paramCorrection2.GetTotal()) / 10000.0f;
	}

	// 状態異常補正（成功補正）
	// （戻り値 0.0f以上）
	public float GetSkillAndEquipAbnormalConditionHitRate(PartySideType myPartySide, PartyCharaID myPartyCharaId, PartySideType tgtPartySide, PartyCharaID tgtPartyCharaId, int type)
	{
		// The base rate comes from the acting character's own condition list; if the matching
		// condition is absent, val stays 0.
		GameCharaStatus.ParamData paramData = GetCharaParam(myPartySide, myPartyCharaId);

		float val = 0.0f;
		switch (type)
		{
			// Any type outside 1 to 7, negative ones included, falls through to case 0 and reads
			// AttributeAddPoison.
			default:
			case 0:
				if (paramData.CheckCondition(conditionType.AttributeAddPoison))		{ val = paramData.GetConditionParam(conditionType.AttributeAddPoison).rate;};
				break;
			case 1:
				if (paramData.CheckCondition(conditionType.AttributeAddParalysis))	{ val = paramData.GetConditionParam(conditionType.AttributeAddParalysis).rate;};
				break;
			case 2:
				if (paramData.CheckCondition(conditionType.AttributeAddRunaway))	{ val = paramData.GetConditionParam(conditionType.AttributeAddRunaway).rate;};
				break;
			case 3:
				if (paramData.CheckCondition(conditionType.AttributeAddDarkness))	{ val = paramData.GetConditionParam(conditionType.AttributeAddDarkness).rate;};
				break;

			case 4:
				// Types 4 to 7 read the _S_ variants of the same four conditions used by types 0
				// to 3.
				if (paramData.CheckCondition(conditionType.AttributeAdd_S_Poison))		{ val = paramData.GetConditionParam(conditionType.AttributeAdd_S_Poison).rate;};
				break;
			case 5:
				if (paramData.CheckCondition(conditionType.AttributeAdd_S_Paralysis))	{ val = paramData.GetConditionParam(conditionType.AttributeAdd_S_Paralysis).rate;};
				break;
			case 6:
				if (paramData.CheckCondition(conditionType.AttributeAdd_S_Runaway))	{ val = paramData.GetConditionParam(conditionType.AttributeAdd_S_Runaway).rate;};
				break;
			case 7:
				if (paramData.CheckCondition(conditionType.AttributeAdd_S_Darkness))	{ val = paramData.GetConditionParam(conditionType.AttributeAdd_S_Darkness).rate;};
				break;
		}
		// type is passed on unchanged as the ConditionAdd subtype, so one argument selects both
		// the base condition above and the skill and equipment bonus.
		m_paramCorrection1 = CalcSkillAndEquip(myPartySide, myPartyCharaId, tgtPartySide, tgtPartyCharaId , m_skillAndEquipConditionHashSet[(int)CalcSkillAndEquipConditionHashSetType.NormalTargetOnly], EffectCategoryType.ConditionAdd, type);

		// The base rate and the correction are combined by AbnormalConditionOverlapCorrection,
		// whose result is returned as is, without the 1/10000 scaling used elsewhere.
		val = AbnormalConditionOverlapCorrection(m_paramCorrection1, val);

		return val;
	}

	// スキル使用率補正
	// （戻り値 [0.0f,100.0f] ）
	public float GetSkillAndEquipAutoSkillUpCorrection(PartySideType myPartySide, PartyCharaID myPartyCharaId)
	{
		// Self-only Gauge query with subtype 2; the single total is scaled by 1/10000.
		m_paramCorrection1 = CalcSkillAndEquip(myPartySide, myPartyCharaId, PartySideType.None, PartyCharaID.None , m_skillAndEquipConditionHashSet[(int)CalcSkillAndEquipConditionHashSetType.AvoidAbnormal], EffectCategoryType.Gauge, 2);
		return (float)m_paramCorrection1.GetTotal() / 10000.0f;
	}

	// スキル使用率（ゲージ）アップ補正
	// （戻り値 [-1.0f, ...]）
	public float GetSkillAndEquipSkillUpRateCorrection(PartySideType myPartySide, PartyCharaID myPartyCharaId)
	{
		// Same Gauge category as the auto skill rate query, but subtype 1.
		m_paramCorrection1 = CalcSkillAndEquip(myPartySide, myPartyCharaId, PartySideType.None, PartyCharaID.None , m_skillAndEquipConditionHashSet[(int)CalcSkillAndEquipConditionHashSetType.AvoidAbnormal], EffectCategoryType.Gauge, 1);
		return (float)m_paramCorrection1.GetTotal() / 10000.0f;
	}

	// 防御効果無効計算
	// 戻り値 default false
	public bool GetSkillAndEquipDefenseIgnored(PartySideType myPartySide, PartyCharaID myPartyCharaId, PartySideType tgtPartySide, PartyCharaID tgtPartyCharaId)
	{
		m_paramCorrection1 = CalcSkillAndEquip(myPartySide, myPartyCharaId, tgtPartySide, tgtPartyCharaId , m_skillAndEquipConditionHashSet[(int)CalcSkillAndEquipConditionHashSetType.NormalTargetOnly], EffectCategoryType.Etc, 1);
		// The flag comes from ProbabilityCalcTotalCorrection: any positive value turns defense
		// ignoring on, while zero or a negative value leaves it off.
		float probabilityVal = ProbabilityCalcTotalCorrection(m_paramCorrection1);

		// 結局使用確率多めになってしまいますが許容とします
		return probabilityVal > 0f ? true : false;
	}

	// サブパラメーターアップ発動率
	// （戻り値 [-1.0f, ...]）
	public float GetSkillAndEquipSubParamUpRateCorrection(PartySideType myPartySide, PartyCharaID myPartyCharaId)
	{
		// Self-only Etc query with subtype 5 and the NormalSelfOnly condition set.
		m_paramCorrection1 = CalcSkillAndEquip(myPartySide, myPartyCharaId, PartySideType.None, PartyCharaID.None , m_skillAndEquipConditionHashSet[(int)CalcSkillAndEquipConditionHashSetType.NormalSelfOnly], EffectCategoryType.Etc, 5);
		return (float)m_paramCorrection1.GetTotal() / 10000.0f;
	}

	// 属性付加
	// （戻り値 bool）
	public bool IsSkillAndEquipAttributeAdd(PartySideType myPartySide, PartyCharaID myPartyCharaId, PartySideType tgtPartySide, PartyCharaID tgtPartyCharaId, int type)
	{
		// 属性付加：増加
		m_paramCorrection1 = CalcSkillAndEquip(myPartySide, myPartyCharaId, tgtPartySide, tgtPartyCharaId, m_skillAndEquipConditionHashSet[(int)CalcSkillAndEquipConditionHashSetType.NormalTargetOnly], EffectCategoryType.AttributeAdd, type);
		// Only the sign of the total matters: any positive total enables the attribute, and zero
		// or a negative total does not.
		if (m_paramCorrection1.GetTotal() > 0) { return true; }
		return false;
	}

	// 瀕死耐久
	// （戻り値 [0.0f,100.0f] ）
	public float GetSkillAndEquipDeadDamageEndureRate(PartySideType myPartySide, PartyCharaID myPartyCharaId, PartySideType tgtPartySide, PartyCharaID tgtPartyCharaId)
	{
		m_paramCorrection1 = CalcSkillAndEquip(myPartySide, myPartyCharaId, tgtPartySide, tgtPartyCharaId , m_skillAndEquipConditionHashSet[(int)CalcSkillAndEquipConditionHashSetType.NormalTargetOnly], EffectCategoryType.Etc, 3);
		// The same overlap function as the hit-rate query is used, but it starts from a base of
		// 0.0f instead of a condition rate.
		return AbnormalConditionOverlapCorrection(m_paramCorrection1, 0.0f);
	}

	// コンボスキルクリスタルドロップ上昇 ※敵は上がらない、スキルクリスタルのドロップ率変更、スキルドロップ確率がDOWNのスキルは重ねてもマイナスの値が上がることはない
	// （戻り値 [0.0f,100.0f] ）
	public float GetSkillAndEquipSkillCrystalDropComboCorrection(PartySideType myPartySide, PartyCharaID myPartyCharaId)
	{
		m_paramCorrection1 = CalcSkillAndEquip(myPartySide, myPartyCharaId, PartySideType.None, PartyCharaID.None , m_skillAndEquipConditionHashSet[(int)CalcSkillAndEquipConditionHashSetType.Combo], EffectCategoryType.DropUp, 1);
		// SkillOverlapCorrection changes m_paramCorrection1 in place through ref, so it must run
		// after CalcSkillAndEquip and before GetTotal() is read.
		SkillOverlapCorrection(ref m_paramCorrection1);
		return (float)m_paramCorrection1.GetTotal() / 10000.0f;
	}

	// コンボハートクリスタルドロップ上昇 ※敵は上がらない、スキルクリスタルのドロップ率変更
	// （戻り値 [0.0f,100.0f] ）
	public float GetSkillAndEquipHeartCrystalDropComboCorrection(PartySideType myPartySide, PartyCharaID myPartyCharaId)
	{
		// DropUp subtype 0 here versus subtype 1 in the skill-crystal query; both pass through the
		// same overlap step before scaling.
		m_paramCorrection1 = CalcSkillAndEquip(myPartySide, myPartyCharaId, PartySideType.None, PartyCharaID.None , m_skillAndEquipConditionHashSet[(int)CalcSkillAndEquipConditionHashSetType.Combo], EffectCategoryType.DropUp, 0);
		SkillOverlapCorrection(ref m_paramCorrection1);
		return (float)m_paramCorrection1.GetTotal() / 10000.0f;
	}

	// コンボ補正
	// （戻り値 [-1.0f, ...]）
	public float GetSkillAndEquipComboDamageUpCorrection(PartySideType myPartySide, PartyCharaID myPartyCharaId)
	{
		// Combo condition set with Etc subtype 4; no overlap step is applied here, unlike the
		// combo drop queries.
		m_paramCorrection1 = CalcSkillAndEquip(myPartySide, myPartyCharaId, PartySideType.None, PartyCharaID.None , m_skillAndEquipConditionHashSet[(int)CalcSkillAndEquipConditionHashSetType.Combo], EffectCategoryType.Etc, 4);
		return (float)m_paramCorrection1.GetTotal() / 10000.0f;
	}

	// コンボスキルゲージ量 ※敵は上がる
	// （戻り値 [0.0f,100.0f] ）
	public float GetSkillAndEquipComboSkillUpCorrection(PartySideType myPartySide, PartyCharaID myPartyCharaId)
	{
		// Combo condition set with Gauge subtype 0, self only.
		m_paramCorrection1 = CalcSkillAndEquip(myPartySide, myPartyCharaId, PartySideType.None, PartyCharaID.None , m_skillAndEquipConditionHashSet[(int)CalcSkillAndEquipConditionHashSetType.Combo], EffectCategoryType.Gauge, 0);
		return (float)m_paramCorrection1.GetTotal() / 10000.0f;
	}

	// スキルクリスタルドロップ上昇 ※敵は上がらない、スキルクリスタルのドロップ率変更、スキルドロップ確率がDOWNのスキルは重ねてもマイナスの値が上がることはない
	// （戻り値 [0.0f,100.0f] ）
	public float GetSkillAndEquipSkillCrystalDropCorrection(PartySideType myPartySide, PartyCharaID myPartyCharaId, PartySideType tgtPartySide, PartyCharaID tgtPartyCharaId)
	{
		// Target-aware form of the skill-crystal drop query: the given target and the
		// NormalTargetOnly condition set, with the same DropUp subtype 1 and overlap step.
		m_paramCorrection1 = CalcSkillAndEquip(myPartySide, myPartyCharaId, tgtPartySide, tgtPartyCharaId, m_skillAndEquipConditionHashSet[(int)CalcSkillAndEquipConditionHashSetType.NormalTargetOnly], EffectCategoryType.DropUp, 1);
		SkillOverlapCorrection(ref m_paramCorrection1);
		return (float)m_paramCorrection1.GetTotal() / 10000.0f;
	}

	// ハートクリスタルドロップ上昇 ※敵は上がらない、スキルクリスタルのドロップ率変更
	// （戻り値 [0.0f,100.0f] ）
	public float GetSkillAndEquipHeartCrystalDropCorrection(PartySideType myPartySide, PartyCharaID myPartyCharaId, PartySideType tgtPartySide, PartyCharaID tgtPartyCharaId)
	{
		// Target-aware form of the heart-crystal drop query, DropUp subtype 0, followed by the
		// same overlap step.
		m_paramCorrection1 = CalcSkillAndEquip(myPartySide, myPartyCharaId, tgtPartySide, tgtPartyCharaId, m_skillAndEquipConditionHashSet[(int)CalcSkillAndEquipConditionHashSetType.NormalTargetOnly], EffectCategoryType.DropUp, 0);
		SkillOverlapCorrection(ref m_paramCorrection1);
		return (float)m_paramCorrection1.GetTotal() / 10000.0f;
	}

	// 対象キルの回復スキル補正
	public void EffectActionTargetKill(PartySideType partySide)
	{
		// Visits slots 0 to 4 and skips disabled characters; enabled dead ones are still visited.
		// The returned correction is discarded, so only what CalcSkillAndEquip does during the
		// call has any effect.
		for (int partyCharaId = 0; partyCharaId < 5; partyCharaId++)
		{
			GameCharaStatus.ParamData	paramData = GetCharaParam(partySide, (PartyCharaID)partyCharaId);
			if (!paramData.enable)	{ continue;	}

			CalcSkillAndEquip(partySide, (PartyCharaID)partyCharaId, PartySideType.None, PartyCharaID.None, m_skillAndEquipConditionHashSet[(int)CalcSkillAndEquipConditionHashSetType.TargetKill], EffectCategoryType.Max, -1);
		}
	}

	// 対象キルの回復スキル補正（全員漏れなく判定）
	public void EffectActionTargetKillAll(PartySideType partySide)
	{
		// Same walk as EffectActionTargetKill but with the TargetKillAll condition set.
		for (int partyCharaId = 0; partyCharaId < 5; partyCharaId++)
		{
			GameCharaStatus.ParamData	paramData = GetCharaParam(partySide, (PartyCharaID)partyCharaId);
			if (!paramData.enable)	{ continue;	}

			CalcSkillAndEquip(partySide, (PartyCharaID)partyCharaId, PartySideType.None, PartyCharaID.None, m_skillAndEquipConditionHashSet[(int)CalcSkillAndEquipConditionHashSetType.TargetKillAll], EffectCategoryType.Max, -1);
		}
	}

	// 防御回復スキル補正
	public void EffectActionGuard(PartySideType myPartySide, PartyCharaID myPartyCharaId)
	{
		// Single-character form for the guarding character; the returned correction is discarded.
		CalcSkillAndEquip(myPartySide, myPartyCharaId, PartySideType.None, PartyCharaID.None, m_skillAndEquipConditionHashSet[(int)CalcSkillAndEquipConditionHashSetType.Guard], EffectCategoryType.Max, -1);
	}

	// スキル関連の全ダメージDOWN補正
	// 確率テーブルスキルのため、一つだけ返す
	public List<float> GetSkillAndEquipAllDamageDownTargetCorrection(PartySideType myPartySide, PartyCharaID myPartyCharaId, PartySideType tgtPartySide, PartyCharaID tgtPartyCharaId)
	{
		m_paramCorrection1 = CalcSkillAndEquip(myPartySide, myPartyCharaId, tgtPartySide, tgtPartyCharaId , m_skillAndEquipConditionHashSet[(int)CalcSkillAndEquipConditionHashSetType.AllDamageDown], EffectCategoryType.Etc, 2);	// DOWN
		// Returns the raw list from ProbabilityCalcTotalCorrectionRate, so each call rolls every
		// source again and the caller receives only the rates that fired, possibly none.
		List<float> probabilityVal = ProbabilityCalcTotalCorrectionRate(m_paramCorrection1);
		return probabilityVal;
	}

	// 種族THE属性のDOWN率
	public List<float> GetSkillAndEquipAttributeDamageDownTargetCorrection(PartySideType myPartySide, PartyCharaID myPartyCharaId, PartySideType tgtPartySide, PartyCharaID tgtPartyCharaId, CharaAttr attribute)
	{
		// The attribute enum is cast to int and used as the AttributeDamageCut subtype; sources
		// are then rolled one by one as above.
		m_paramCorrection1 = CalcSkillAndEquip(myPartySide, myPartyCharaId, tgtPartySide, tgtPartyCharaId, m_skillAndEquipConditionHashSet[(int)CalcSkillAndEquipConditionHashSetType.AllDamageDown], EffectCategoryType.AttributeDamageCut, (int)attribute);	// 減少
		List<float> probabilityVal = ProbabilityCalcTotalCorrectionRate(m_paramCorrection1);
		return probabilityVal;
	}

	// HPに応じたスキル率上昇する率
	// 確率テーブルスキルのため、一つだけ返す
	public float GetSkillAndEquipSkillUpTargetCorrection(PartySideType myPartySide, PartyCharaID myPartyCharaId, PartySideType tgtPartySide, PartyCharaID tgtPartyCharaId)
	{
		m_paramCorrection1 = CalcSkillAndEquip(myPartySide, myPartyCharaId, tgtPartySide, tgtPartyCharaId , m_skillAndEquipConditionHashSet[(int)CalcSkillAndEquipConditionHashSetType.AllDamageDown], EffectCategoryType.Gauge, 0);
		// Uses the AllDamageDown condition set with Gauge subtype 0 and returns the
		// ProbabilityCalcTotalCorrection value instead of a scaled GetTotal().
		float probabilityVal = ProbabilityCalcTotalCorrection(m_paramCorrection1);

		return probabilityVal;
	}

	// HPに応じて与えるダメージが上昇する率
	// 確率テーブルスキルのため、一つだけ返す
	public float GetSkillAndEquipSkillUpDamageCorrection(PartySideType myPartySide, PartyCharaID myPartyCharaId)
	{
		// Self-only Gauge subtype 0 under the SkillUpDamageCorrection condition set; the value
		// again comes from ProbabilityCalcTotalCorrection.
		m_paramCorrection1 = CalcSkillAndEquip(myPartySide, myPartyCharaId, PartySideType.None, PartyCharaID.None , m_skillAndEquipConditionHashSet[(int)CalcSkillAndEquipConditionHashSetType.SkillUpDamageCorrection], EffectCategoryType.Gauge, 0);
		float probabilityVal = ProbabilityCalcTotalCorrection(m_paramCorrection1);

		return probabilityVal;
	}

	// HPが減っていると回復量が増える
	// 確率テーブルスキルのため、一つだけ返す
	public float GetSkillAndEquipHpUpDamageCorrection(PartySideType myPartySide, PartyCharaID myPartyCharaId)
	{
		// Same condition set as the damage query, but Recovery subtype 1.
		m_paramCorrection1 = CalcSkillAndEquip(myPartySide, myPartyCharaId, PartySideType.None, PartyCharaID.None , m_skillAndEquipConditionHashSet[(int)CalcSkillAndEquipConditionHashSetType.SkillUpDamageCorrection], EffectCategoryType.Recovery, 1);
		float probabilityVal = ProbabilityCalcTotalCorrection(m_paramCorrection1);

		return probabilityVal;
	}

	// 攻撃終了状態にする（連続攻撃対応）
	public void SetAttackEndAll(PartySideType partySide)
	{
		// Every enabled slot, dead or alive, is forced into the ended state by ActEnd; disabled
		// slots are left untouched.
		for (int partyCharaId = 0; partyCharaId < 5; partyCharaId++)
		{
			GameCharaStatus.ParamData	paramData = GetCharaParam(partySide, (PartyCharaID)partyCharaId);
			if (!paramData.enable)	{ continue;	}

			// A character that had not finished, or still had attacks left (attackNumNow below
			// attackNumMax), is logged as acted first; one already finished with none left is
			// ended without a log entry.
			if (!paramData.attackData.attackEnd || paramData.attackData.attackNumNow < paramData.attackData.attackNumMax)
			{
				// 行動済み
				s_gameScreen.AddActionLog((PartyCharaID)partyCharaId, true);
			}
			paramData.ActEnd();
		}
	}

	// 攻撃終了？
	public bool IsAttackEnd(PartySideType partySide, PartyCharaID partyCharaId)
	{
		GameCharaStatus.ParamData	paramData = GetCharaParam(partySide, partyCharaId);

		// Disabled or dead characters count as ended so they never hold up the turn; a living one
		// is ended only when attackEnd is set and no attacks remain, e.g. attackNumNow 1 with
		// attackNumMax 2 is not ended.
		if (!paramData.enable || paramData.dead)	{ return true;													}
		if (paramData.attackData.attackEnd && paramData.attackData.attackNumNow >= paramData.attackData.attackNumMax)	{ return true;	}

		return false;
	}

	// 行動可能キャラがいるか
	public bool IsAttackEndAll(PartySideType partySide)
	{
		int end = 0;

		// All five slots are counted through IsAttackEnd, disabled ones included, so the result is
		// true only when every slot reports ended.
		for (int partyCharaId = 0; partyCharaId < 5; partyCharaId++)
		{
			if (IsAttackEnd(partySide, (PartyCharaID)partyCharaId))	{ end++; }
		}
		return (end == 5) ? true : false;
	}

	// 行動開始しているかチェック（味方用・スキル発動中等を検出する）
	public bool IsEndFromActionAll(PartySideType partySide)
	{
		int end = 0;

		for (int partyCharaId = 0; partyCharaId < 5; partyCharaId++)
		{
			GameCharaStatus.ParamData	paramData = GetCharaParam(partySide, (PartyCharaID)partyCharaId);
			// Disabled or dead slots count as done; a living one counts once it is attacking or
			// has ended, whatever its remaining attack count.
			if (!paramData.enable || paramData.dead)
			{
				end++;
			}else
			{
				if (paramData.attackData.attackNow || paramData.attackData.attackEnd)	{ end++; }
			}
		}
		// Unlike IsAttackEndAll, this becomes true as soon as every living member has at least
		// started acting.
		return (end == 5) ? true : false;
	}

	// 誰かが攻撃中かチェック
	public bool IsAttackNowSomeone(PartySideType partySide)
	{
		for (int partyCharaId = 0; partyCharaId < 5; partyCharaId++)
		{
			GameCharaStatus.ParamData	paramData = GetCharaParam(partySide, (PartyCharaID)partyCharaId);
			if (!paramData.enable || paramData.dead)	{ continue;	}

			// Returns on the first enabled, living character found mid-attack, checking slots in
			// id order.
			if (paramData.attackData.attackNow)	{	return true;	}
		}
		return false;
	}

	// 攻撃終了？に対する行動可能？
	public bool IsAttackNextEnable(PartySideType partySide, PartyCharaID partyCharaId)
	{
		GameCharaStatus.ParamData	paramData = GetCharaParam(partySide, partyCharaId);

		if (!paramData.enable || paramData.dead)	{ return false;													}

		// The condition reduces to attackEnd or not attackNow, so anyone not currently attacking
		// qualifies if attacks remain; e.g. attackNow false, attackNumNow 1, attackNumMax 2
		// returns true.
		if (paramData.attackData.attackEnd || (!paramData.attackData.attackEnd && !paramData.attackData.attackNow) )	// 終わったorこれから攻撃する行動
		{
			if (paramData.attackData.attackNumNow < paramData.attackData.attackNumMax)	{ return true; }	// 行動可能回数
		}

		return false;
	}

	// 連続攻撃判定
	public bool IsAttackNext(PartySideType partySide, PartyCharaID partyCharaId)
	{
		GameCharaStatus.ParamData	paramData = GetCharaParam(partySide, partyCharaId);

		if (!paramData.enable || paramData.dead)	{ return false;													}
		// Stricter than IsAttackNextEnable: the character must have finished its current attack
		// and still have attacks left.
		if (paramData.attackData.attackEnd && paramData.attackData.attackNumNow < paramData.attackData.attackNumMax)	{ return true; }	// 終わったかつ行動可能回数

		return false;
	}

	// 攻撃状態の初期化（連続攻撃対応 disableやboss等はセットしない）
	public void AttackStatusInit(PartySideType partySide)
	{
		for (int partyCharaId = 0; partyCharaId < 5; partyCharaId++)
		{
			GameCharaStatus.ParamData	paramData = GetCharaParam(partySide, (PartyCharaID)partyCharaId);
			if (!paramData.enable)	{ continue;	}
			
			// Enabled dead characters are reset too; only disabled slots are skipped.
			paramData.ActReset();
		}
	}

	// 死亡状態かチェック
	public bool IsDeadAll_DeadMotionEnd(PartySideType partySide)
	{
		for (int partyCharaId = 0; partyCharaId < 5; partyCharaId++)
		{
			GameCharaStatus.ParamData	paramData = GetCharaParam(partySide, (PartyCharaID)partyCharaId);
			// The dead flag is not checked, so every enabled character's object must report
			// IsDeadWait; with no enabled characters the method returns true.
			if (!paramData.enable)	{ continue;	}
				
			// 死亡状態開始してる？
			if (!GetCharaBaseObjectLocation(partySide, (PartyCharaID)partyCharaId).IsDeadWait() )	{ return false; }
		}
		return true;
	}

	// 死亡状態かチェック
	public bool IsDeadAll_DeadFlag(PartySideType partySide)
	{
		for (int partyCharaId = 0; partyCharaId < 5; partyCharaId++)
		{
			GameCharaStatus.ParamData	paramData = GetCharaParam(partySide, (PartyCharaID)partyCharaId);
			if (!paramData.enable)	{ continue;	}
				
			// True when all enabled characters are dead, and also when none is enabled.
			if (!paramData.dead)	{ return false; }
		}
		return true;
	}

	// 死亡状態かチェック（有効で死亡したキャラのみ調べる）
	public bool IsDeadMotionEnd(PartySideType partySide)
	{
		for (int partyCharaId = 0; partyCharaId < 5; partyCharaId++)
		{
			GameCharaStatus.ParamData	paramData = GetCharaParam(partySide, (PartyCharaID)partyCharaId);
			if (!paramData.enable)	{ continue;	}
			// Living characters are skipped, so only the dead ones must have reached IsDeadWait; a
			// party with no dead members returns true.
			if (!paramData.dead)	{ continue;	}
				
			// 死亡状態開始してる？
			if (!GetCharaBaseObjectLocation(partySide, (PartyCharaID)partyCharaId).IsDeadWait() )	{ return false; }
		}
		return true;
	}

	// 死亡処理終了かチェック
	public bool IsDeadProcAll( PartySideType partySide )
	{
		for (int partyCharaId = 0; partyCharaId < 5; partyCharaId++)
		{
			GameCharaStatus.ParamData	paramData = GetCharaParam(partySide, (PartyCharaID)partyCharaId);
			if (!paramData.enable)	{ continue;	}
				
			// Each enabled character must be dead and its object must report IsDeadStep; the first
			// that fails ends the check with false.
			if (!paramData.dead)	{ return false; }

			// 死亡状態開始してる？
			if (!GetCharaBaseObjectLocation(partySide, (PartyCharaID)partyCharaId).IsDeadStep() )	{ return false; }
		}
		return true;
	}
}
