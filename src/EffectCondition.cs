//------------------------------------------------------------------------------
/// <remarks>
/// スキル・装備効果の発動条件
/// </remarks>
//------------------------------------------------------------------------------
public class EffectCondition
{
	/// <summary>
	/// 条件カテゴリのビット位置
	/// GameCharaManager.m_skillAndEquipConditionHashSet の添え字に一致する（12個）
	/// </summary>
	public enum BIT_POSITION
	{
		/// <summary>
		/// Values 0 to 11 are used as indexes into m_skillAndEquipConditionHashSet. Reordering or
		/// adding members must keep that array in step.
		/// </summary>
		DISCRIMINATION	= 0,	///< パーティ構成の判定
		USE,					///< 使用条件
		BADSTATUS,				///< 状態異常
		ATTRIBUTE,				///< 対象の属性
		SPECIES,				///< 対象の種族
		COMBO,					///< コンボ
		HITJUDGE,				///< 被攻撃の判定
		DAMAGERATE,				///< 被ダメージ率
		DEFEATMB,				///< 対象を倒した
		DEFEATMY,				///< 対象を全て倒した
		EQUIPMENT,				///< 装備
		CUSTOM,					///< 個別（防御）
	}
}
