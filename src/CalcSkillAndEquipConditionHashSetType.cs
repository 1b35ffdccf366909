//------------------------------------------------------------------------------
/// <remarks>
/// スキル・装備補正の計算で使う条件セットの種類
/// 値は EffectCondition.BIT_POSITION と同じで、m_skillAndEquipConditionHashSet の添え字になる
/// </remarks>
//------------------------------------------------------------------------------
public enum CalcSkillAndEquipConditionHashSetType
{
	/// <summary>
	/// Each value is taken from EffectCondition.BIT_POSITION rather than counted here, so the
	/// numbers follow that enum and not the order written below; an array indexed by this type must
	/// be long enough for the largest bit position used, not just the number of members.
	/// </summary>
	NormalSelfOnly				= (int)EffectCondition.BIT_POSITION.DISCRIMINATION,	///< 自分側の条件のみ
	NormalTargetOnly			= (int)EffectCondition.BIT_POSITION.USE,				///< 対象も含む通常の条件
	AvoidAbnormal				= (int)EffectCondition.BIT_POSITION.BADSTATUS,		///< 状態異常回避・自然回復
	AttributeDamageUp			= (int)EffectCondition.BIT_POSITION.ATTRIBUTE,		///< 属性ダメージアップ
	SpeciesDamageUp				= (int)EffectCondition.BIT_POSITION.SPECIES,			///< 種族ダメージアップ
	Combo						= (int)EffectCondition.BIT_POSITION.COMBO,			///< コンボ
	AllDamageDown				= (int)EffectCondition.BIT_POSITION.HITJUDGE,		///< 被ダメージダウン
	SkillUpDamageCorrection		= (int)EffectCondition.BIT_POSITION.DAMAGERATE,		///< 被ダメージ時の補正
	TargetKill					= (int)EffectCondition.BIT_POSITION.DEFEATMB,		///< 対象キル
	TargetKillAll				= (int)EffectCondition.BIT_POSITION.DEFEATMY,		///< 対象全キル
	/// <summary>
	/// The name says skill 5 condition correction, but the value is the EQUIPMENT bit position;
	/// code that indexes by either name reaches the same slot.
	/// </summary>
	SpSkillConditionDamageUp	= (int)EffectCondition.BIT_POSITION.EQUIPMENT,		///< スキル5 コンディション補正
	/// <summary>
	/// Guard reuses the CUSTOM bit position, so any other use of CUSTOM as an index shares this
	/// slot.
	/// </summary>
	Guard						= (int)EffectCondition.BIT_POSITION.CUSTOM,			///< 防御
}
