/*
 * Looks up rows of master tables held by the message manager, turns them into typed records and
 * keeps many of them in static dictionaries keyed by row code. Each typed lookup goes through
 * getMasterData, which returns null until the manager exists and the table has rows.
 * getMasterCache sits in front of it and stores only non-null results, so a miss made before a
 * table is loaded is retried on the next call. Unit, item and equipment lookups strip the kind
 * byte from a unique ID before using it as a row code, and the unique-ID helpers at the end branch
 * on that kind to pick a name, description, count unit or image. Cached entries stay until
 * clearUnitMasterCache or FinalizeLuaObject empties them, one call for the unit caches and one for
 * the item and equipment caches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SUnit = INetReqMypages_getAsyncMypageData.SUnit;
using SEquip = INetReqMypages_getAsyncMypageData.SEquip;

/// <summary>
/// GameManager : マスタテーブルの参照.
/// マスタはメッセージテーブル(MessageCode: "コード\t列1\t列2…", 列の並びは各マスタの SET_PARAM_TABLE)で、
/// 引いた結果はキャッシュする. アイテム・装備のマスタはユニークIDの上位8bitを落とした番号で引く.
/// </summary>
public static partial class GameManager
{
	/// <summary>
	/// ユニークIDから種類(上位8bit)を落とすマスク.
	/// </summary>
	private const ulong UNIQUE_ID_MASK = 0x00FFFFFFFFFFFFFFUL;

	/// <summary>
	/// キー名の長さ.
	/// </summary>
	public enum KeyNameType
	{
		/// <summary>
		/// Selects the first tab-separated column of a key name row in getKeyName.
		/// </summary>
		Default,
		/// <summary>
		/// Selects the second column, with a fallback to the first when that column is absent or
		/// empty.
		/// </summary>
		Long,
	}

	/// <summary>
	/// getUnitEquipParameter で求める内容.
	/// </summary>
	public enum GetUnitEquipFlag
	{
		/// <summary>
		/// Bit flags combined with a bitwise OR and tested with AND in getUnitEquipParameter, so
		/// each bit enables one part of the work independently.
		/// </summary>
		Status	= 1,		// HP/攻撃/防御/回復
		Equip	= 2,		// 装備の表示情報
		/// <summary>
		/// Equals 3, which asks for both the stat totals and the per-equipment display data.
		/// </summary>
		All		= Status | Equip,
	}

	/// <summary>
	/// 装備込みのユニットのパラメータを求めるときの入力.
	/// </summary>
	public class GetUnitEquipInParameter
	{
		/// <summary>
		/// Must be non-null for getUnitEquipParameter to compute anything; with a null unit it
		/// returns a default result.
		/// </summary>
		public SUnit	unit;
		/// <summary>
		/// May be null or contain null entries; both are skipped by the stat and display code.
		/// </summary>
		public SEquip[]	equip;

		/// <summary>
		/// Stores both references as given; the array is not copied, so later changes to it are
		/// visible here.
		/// </summary>
		public void SetEquip(SUnit unit, SEquip[] equip)
		{
			this.unit	= unit;
			this.equip	= equip;
		}

		/// <summary>
		/// 所持装備の一覧から、ユニットが装備しているものを拾う.
		/// </summary>
		public void SetEquip(SUnit unit, Dictionary<long, SEquip> equipList)
		{
			// Unlike the array overload, this one builds a new array, so equip is never null after
			// this call.
			this.unit = unit;
			List<SEquip> list = new List<SEquip>();
			if (unit != null && equipList != null) {
				// Walks the unit's equipment slots 0 to equip_count-1 and resolves each slot's
				// sequence id against the owned-equipment map.
				for (int i = 0; i < unit.equip_count; i++) {
					SEquip eq;
					// Slots whose id is missing from the map or maps to null are dropped. The
					// resulting array can therefore be shorter than equip_count, and its indexes
					// need not match slot numbers.
					if (equipList.TryGetValue(unit.GetEquipSeqId(i), out eq) && eq != null) {
						list.Add(eq);
					}
				}
			}
			// With a null unit or map the loop is skipped and equip becomes an empty array, not
			// null.
			this.equip = list.ToArray();
		}
	}

	/// <summary>
	/// 装備込みのユニットのパラメータ.
	/// </summary>
	public class UnitEquipParameter
	{
		/// <summary>
		/// 装備1つ分の表示情報.
		/// </summary>
		public class EquipInfo
		{
			public SEquip	equip;
			/// <summary>
			/// Built by getEquipName with the enhancement value, so a piece with plus 0 shows its
			/// bare name.
			/// </summary>
			public string	plusName;		// 強化値付きの名前
			public string	imagePath;		// 画像のリソース名
		}

		public int			hp;
		public int			atk;
		public int			def;
		public int			rec;
		/// <summary>
		/// Starts as an empty array so callers can iterate it even when the Equip flag was not
		/// requested.
		/// </summary>
		public EquipInfo[]	equip = new EquipInfo[0];
		/// <summary>
		/// Copied from the unit's equip_max whenever a unit is given, regardless of the flags.
		/// </summary>
		public int			equipMax;		// 装備できる数
	}

	// キャッシュ(ユニット関連).
	static Dictionary<ulong, MessageData.UnitMaster>			unitMasterCache_	= new Dictionary<ulong, MessageData.UnitMaster>();
	/// <summary>
	/// Keyed by voice category rather than unit id, so units sharing a category share one entry.
	/// </summary>
	static Dictionary<ulong, MessageData.UnitVoiceMaster>		unitVoiceCache_		= new Dictionary<ulong, MessageData.UnitVoiceMaster>();
	static Dictionary<ulong, MessageData.UnitModelDataMaster>	unitModelCache_		= new Dictionary<ulong, MessageData.UnitModelDataMaster>();
	static Dictionary<ulong, MessageData.UnitSizeMaster>		unitSizeCache_		= new Dictionary<ulong, MessageData.UnitSizeMaster>();
	/// <summary>
	/// Keyed by the exp table id from the unit master, not by the unit id.
	/// </summary>
	static Dictionary<ulong, MessageData.UnitExpMaster>			unitExpCache_		= new Dictionary<ulong, MessageData.UnitExpMaster>();
	/// <summary>
	/// Holds fully assembled evolve data per unit id; only successful builds are stored.
	/// </summary>
	static Dictionary<ulong, INetReqMypages_getAsyncMypageData.SEvolveData>	evolveCache_ = new Dictionary<ulong, INetReqMypages_getAsyncMypageData.SEvolveData>();
	/// <summary>
	/// Keyed by voice category; each value is the full filtered list for that category, including
	/// an empty list when no rows matched.
	/// </summary>
	static Dictionary<uint, List<MessageData.UnitCombinationCategoryMaster>>	combiCategoryCache_ = new Dictionary<uint, List<MessageData.UnitCombinationCategoryMaster>>();

	// キャッシュ(その他のテーブル).
	static Dictionary<ulong, MessageData.ItemMaster>		itemMasterCache_	= new Dictionary<ulong, MessageData.ItemMaster>();
	static Dictionary<ulong, MessageData.EquipmentMaster>	equipMasterCache_	= new Dictionary<ulong, MessageData.EquipmentMaster>();

	/// <summary>
	/// ユニット関連のマスタのキャッシュを捨てる.
	/// </summary>
	public static void clearUnitMasterCache()
	{
		// Leaves the item and equipment caches intact; those are emptied only by
		// FinalizeLuaObject.
		unitMasterCache_.Clear();
		unitVoiceCache_.Clear();
		unitModelCache_.Clear();
		unitSizeCache_.Clear();
		unitExpCache_.Clear();
		evolveCache_.Clear();
		combiCategoryCache_.Clear();
	}

	/// <summary>
	/// テーブルキャッシュの破棄.
	/// </summary>
	public static void FinalizeLuaObject()
	{
		itemMasterCache_.Clear();
		equipMasterCache_.Clear();
	}

	//--------------------------------------------------
	// テーブルから1行引く.
	//--------------------------------------------------
	static T getMasterData<T>(EResourceMessage table, ulong code, string[] setTable) where T : class
	{
		// Returns null instead of failing while the manager or the table is not ready.
		// getMasterCache relies on this because it does not store null.
		MessageManager manager = SystemManager.getMessageManager();
		if (manager == null) {
			return null;
		}
		Message message = manager.getMessageObject(table);
		// A table object with zero rows is treated as not loaded.
		if (message == null || message.GetNum() == 0) {
			return null;
		}
		return MessageInterfadeClass.getMessageCodeData<T>(table, code, setTable);
	}

	/// <summary>
	/// Shared by every cached lookup. A hit returns the stored object itself, so every caller sees
	/// the same instance.
	/// </summary>
	static T getMasterCache<T>(Dictionary<ulong, T> cache, EResourceMessage table, ulong code, string[] setTable) where T : class
	{
		T data;
		if (cache.TryGetValue(code, out data)) {
			return data;
		}
		data = getMasterData<T>(table, code, setTable);
		if (data != null) {
			// Only non-null rows are stored, so a code that is missing, or asked for before the
			// table loaded, is looked up again on every call.
			cache[code] = data;
		}
		return data;
	}

	/// <summary>
	/// Returns the raw row text for a code. It gives an empty string when the manager or table is
	/// not ready, so callers can split or measure it without a null check.
	/// </summary>
	static string getMessageCode(EResourceMessage table, ulong code)
	{
		MessageManager manager = SystemManager.getMessageManager();
		if (manager == null) {
			return string.Empty;
		}
		Message message = manager.getMessageObject(table);
		if (message == null || message.GetNum() == 0) {
			return string.Empty;
		}
		return manager.getMessageCode(table, code);
	}

	static string getSystemMessage(systemMessage.ELabels label)
	{
		MessageManager manager = SystemManager.getMessageManager();
		// The label enum is cast to its integer value and used as the row index in the system
		// table.
		return (manager != null) ? manager.getMessage(EResourceMessage.SYSTEM, (int)label) : string.Empty;
	}

	//===========================================================
	// ■ ■ ■ ユニット  ■ ■ ■

	public static MessageData.UnitMaster getUnitMaster(ulong unitId)
	{
		// The mask drops the kind byte, so for example 0x0200000000000123 and 0x0000000000000123
		// both fetch and cache row 0x123.
		return getMasterCache(unitMasterCache_, EResourceMessage.UNIT_DATA_MASTERS, unitId & UNIQUE_ID_MASK, MessageData.UnitMaster.SET_PARAM_TABLE);
	}

	public static MessageData.UnitMaster getUnitMaster(long unitId)
	{
		// The cast keeps the bit pattern, so a negative long becomes a large ulong before the mask
		// is applied.
		return getUnitMaster((ulong)unitId);
	}

	public static string getUnitMasterName(ulong unitId)
	{
		MessageData.UnitMaster master = getUnitMaster(unitId);
		// These string getters all turn a missing master or missing field into an empty string, so
		// UI code can assign the result directly.
		return (master != null && master.name != null) ? master.name : string.Empty;
	}

	public static string getUnitMasterDescription(ulong unitId)
	{
		MessageData.UnitMaster master = getUnitMaster(unitId);
		return (master != null && master.description != null) ? master.description : string.Empty;
	}

	public static string getUnitMasterGetWord(ulong unitId)
	{
		MessageData.UnitMaster master = getUnitMaster(unitId);
		return (master != null && master.get_word != null) ? master.get_word : string.Empty;
	}

	public static string getUnitMasterHomeImageType(ulong unitId)
	{
		MessageData.UnitMaster master = getUnitMaster(unitId);
		return (master != null && master.home_image_type != null) ? master.home_image_type : string.Empty;
	}

	public static int getUnitMasterImageNo(ulong unitId)
	{
		MessageData.UnitMaster master = getUnitMaster(unitId);
		// Missing masters yield 0 for numeric fields.
		return (master != null) ? master.image_no : 0;
	}

	public static int getUnitMasterSpecialImageTrimingX(ulong unitId)
	{
		MessageData.UnitMaster master = getUnitMaster(unitId);
		return (master != null) ? master.special_image_triming_x : 0;
	}

	/// <summary>
	/// ブースト表示の位置(0:左 それ以外:右).
	/// </summary>
	public static int getUnitMasterBoostDrawPos(ulong unitId)
	{
		MessageData.UnitMaster master = getUnitMaster(unitId);
		return (master != null) ? master.boost_draw_pos : 0;
	}

	public static MessageInterfadeClass.JsonArenaTriming getUnitMasterArenaTriming(ulong unitId)
	{
		MessageData.UnitMaster master = getUnitMaster(unitId);
		// The JSON-backed fields return null when the master is missing, so callers must check
		// before use.
		return (master != null) ? master.arena_triming : null;
	}

	public static MessageInterfadeClass.JsonBattleStartWords getUnitMasterBattleStartWords(ulong unitId)
	{
		MessageData.UnitMaster master = getUnitMaster(unitId);
		return (master != null) ? master.q_battle_data : null;
	}

	public static MessageInterfadeClass.JsonBattleChangeWords getUnitMasterBattleChangeWords(ulong unitId)
	{
		MessageData.UnitMaster master = getUnitMaster(unitId);
		return (master != null) ? master.q_battle_change_data : null;
	}

	/// <summary>
	/// ユニットのボイス(ボイスカテゴリで引く).
	/// </summary>
	public static MessageData.UnitVoiceMaster getUnitVoiceMaster(ulong unitId)
	{
		// Resolved in two steps: the unit master supplies voice_category, which is then the row
		// code in the voice table.
		MessageData.UnitMaster master = getUnitMaster(unitId);
		if (master == null) {
			return null;
		}
		return getMasterCache(unitVoiceCache_, EResourceMessage.UNIT_VOICE_MASTERS, master.voice_category, MessageData.UnitVoiceMaster.SET_PARAM_TABLE);
	}

	public static MessageData.UnitVoiceMaster getUnitVoiceMaster(long unitId)
	{
		return getUnitVoiceMaster((ulong)unitId);
	}

	/// <summary>
	/// 3Dモデルの設定(モデル用のユニットIDで引く).
	/// </summary>
	public static MessageData.UnitModelDataMaster getUnitModelDataMaster(ulong modelUnitId)
	{
		// Uses the code as given, without the unique ID mask.
		return getMasterCache(unitModelCache_, EResourceMessage.UNIT_MODEL_DATA_MASTERS, modelUnitId, MessageData.UnitModelDataMaster.SET_PARAM_TABLE);
	}

	/// <summary>
	/// モデルサイズごとの大きさ.
	/// </summary>
	public static MessageData.UnitSizeMaster getUnitSizeMaster(ulong modelSize)
	{
		return getMasterCache(unitSizeCache_, EResourceMessage.UNIT_SIZE_MASTERS, modelSize, MessageData.UnitSizeMaster.SET_PARAM_TABLE);
	}

	public static MessageData.UnitSameStrengthenMaster getUnitSameStrengthenMaster(long lvLimitId)
	{
		// Not cached; each call goes back to the message table.
		return getMasterData<MessageData.UnitSameStrengthenMaster>(EResourceMessage.UNIT_SAME_STRENGTHEN_MASTERS, (ulong)lvLimitId, MessageData.UnitSameStrengthenMaster.SET_PARAM_TABLE);
	}

	public static MessageData.LvLimitUpMaterialMaster getLvLimitUpMaterialMaster(long unitRefId)
	{
		return getMasterData<MessageData.LvLimitUpMaterialMaster>(EResourceMessage.LV_LIMIT_UP_MATERIAL_MASTERS, (ulong)unitRefId, MessageData.LvLimitUpMaterialMaster.SET_PARAM_TABLE);
	}

	//--------------------------------------------------
	// 進化.
	//--------------------------------------------------
	static MessageData.EvolveUnitMaster getEvolveUnitMaster(ulong unitId)
	{
		// Not cached and not masked; unitId is used as the row code unchanged.
		return getMasterData<MessageData.EvolveUnitMaster>(EResourceMessage.EVOLVE_UNIT_MASTERS, unitId, MessageData.EvolveUnitMaster.SET_PARAM_TABLE);
	}

	/// <summary>
	/// 進化後のユニットのマスタ. 進化できなければ null.
	/// </summary>
	public static MessageData.UnitMaster getEvolvedUnitMaster(ulong unitId)
	{
		MessageData.EvolveUnitMaster evolve = getEvolveUnitMaster(unitId);
		// An evolve_unit_id of 0 is treated as having no evolution target.
		if (evolve == null || evolve.evolve_unit_id == 0) {
			return null;
		}
		return getUnitMaster(evolve.evolve_unit_id);
	}

	/// <summary>
	/// 進化の情報(進化先・素材・費用)をマスタから組み立てる. 進化できなければ null.
	/// </summary>
	public static INetReqMypages_getAsyncMypageData.SEvolveData getEvolveData(ulong unitId)
	{
		INetReqMypages_getAsyncMypageData.SEvolveData data;
		// A cache hit skips every master lookup below; data built earlier stays in use until
		// clearUnitMasterCache runs.
		if (evolveCache_.TryGetValue(unitId, out data)) {
			return data;
		}
		MessageData.EvolveUnitMaster evolve = getEvolveUnitMaster(unitId);
		MessageData.UnitMaster baseMaster = getUnitMaster(unitId);
		MessageData.UnitMaster evolved = (evolve != null) ? getUnitMaster(evolve.evolve_unit_id) : null;
		// All three masters must resolve. If any is missing, null is returned and nothing is
		// cached, so the build is tried again on the next call.
		if (evolve == null || baseMaster == null || evolved == null) {
			return null;
		}

		data = new INetReqMypages_getAsyncMypageData.SEvolveData();
		data.unit_id = unitId;
		// The price comes from the reference table, keyed by the base unit's unit_ref_id rather
		// than by its unit id.
		MessageData.UnitReferenceMaster reference = getMasterData<MessageData.UnitReferenceMaster>(
			EResourceMessage.UNIT_REFERENCE_MASTERS, (ulong)baseMaster.unit_ref_id, MessageData.UnitReferenceMaster.SET_PARAM_TABLE);
		// A missing reference row gives a price of 0 rather than failing the whole build.
		data.evolve_price = (reference != null) ? reference.evolve_price : 0;

		// The evolved unit's stats are the evolved master's initial values, not values scaled by
		// the current level.
		INetReqMypages_getAsyncMypageData.SEvolvedUnit unit = new INetReqMypages_getAsyncMypageData.SEvolvedUnit();
		unit.unit_id			= evolved.unit_id;
		unit.lv_max				= evolved.lv_max;
		unit.cost				= evolved.cost;
		unit.hp					= evolved.i_hp;
		unit.atk				= evolved.i_attack;
		unit.def				= evolved.i_defense;
		unit.rec				= evolved.i_recover;
		unit.skill_id			= evolved.skill_id;
		unit.leader_skill_id	= evolved.leader_skill_id;
		data.evolved_unit = unit;

		data.material_units = new List<INetReqMypages_getAsyncMypageData.SMaterialUnit>();
		foreach (ulong materialId in evolve.material_unit_ids) {
			// A material id of 0 marks an empty material slot and is skipped, so material_units
			// holds only real materials.
			if (materialId == 0) {
				continue;
			}
			INetReqMypages_getAsyncMypageData.SMaterialUnit material = new INetReqMypages_getAsyncMypageData.SMaterialUnit();
			material.unit_id = materialId;
			MessageData.UnitMaster materialMaster = getUnitMaster(materialId);
			// A material whose master is missing is still listed with its id, but rarity and
			// get_quest_id keep their defaults.
			if (materialMaster != null) {
				material.rarity			= materialMaster.rarity;
				material.get_quest_id	= materialMaster.get_quest_id;
			}
			data.material_units.Add(material);
		}
		// Stored only after the whole object is complete, so a cache hit never returns a partly
		// built entry.
		evolveCache_[unitId] = data;
		return data;
	}

	//--------------------------------------------------
	// レベル.
	//--------------------------------------------------
	static readonly Color LV_COLOR_NORMAL	= Color.white;
	static readonly Color LV_COLOR_MAX		= new Color(1.0f, 0.85f, 0.0f);	// レベル最大
	static readonly Color LV_COLOR_LIMIT_UP	= new Color(0.3f, 0.9f, 1.0f);	// 限界突破した最大レベル

	/// <summary>
	/// レベルの表示色(最大レベルに達していれば色を変える).
	/// </summary>
	public static Color getLvColor(ulong unitId, int lv, int lvMax)
	{
		// Any level at or above lvMax gets the max color; unitId does not affect the result.
		return (lv >= lvMax) ? LV_COLOR_MAX : LV_COLOR_NORMAL;
	}

	/// <summary>
	/// 最大レベルの表示色(マスタの最大レベルを超えていれば色を変える).
	/// </summary>
	public static Color getLvColorLvMax(ulong unitId, int lvMax)
	{
		MessageData.UnitMaster master = getUnitMaster(unitId);
		// Shows the limit-up color only when the given cap is strictly above the master's lv_max.
		// An equal cap, or a unit with no master, gets the normal color.
		if (master != null && lvMax > master.lv_max) {
			return LV_COLOR_LIMIT_UP;
		}
		return LV_COLOR_NORMAL;
	}

	public static string getLvTextColor(ulong unitId, int lv, int lvMax)
	{
		return colorTag(getLvColor(unitId, lv, lvMax));
	}

	public static string getLvTextColorLvMax(ulong unitId, int lvMax)
	{
		return colorTag(getLvColorLvMax(unitId, lvMax));
	}

	static string colorTag(Color color)
	{
		// Builds an [RRGGBB] color tag. Each channel is clamped to 0 to 1, scaled by 255 and
		// truncated, so LV_COLOR_MAX (1, 0.85, 0) becomes [FFD800].
		return string.Format("[{0:X2}{1:X2}{2:X2}]",
			(int)(Mathf.Clamp01(color.r) * 255f), (int)(Mathf.Clamp01(color.g) * 255f), (int)(Mathf.Clamp01(color.b) * 255f));
	}

	/// <summary>
	/// アイコンの下に出すレベル表示.
	/// </summary>
	public static string getLvText(SUnit unit)
	{
		if (unit == null) {
			return string.Empty;
		}
		// The trailing [-] pairs with the [RRGGBB] opener from getLvTextColor, so the color
		// applies only to the level label.
		return getLvTextColor(unit.unit_id, unit.lv, unit.lv_max) + GetMessage(mypageMessage.ELabels.LV, unit.lv) + "[-]";
	}

	public static string getLvText(INetReqQuests_decideQuest.SPartyUnit unit)
	{
		if (unit == null || unit.unit == null) {
			return string.Empty;
		}
		// Takes the level and cap from the party entry itself; only unit_id comes from the nested
		// unit.
		return getLvTextColor(unit.unit.unit_id, unit.lv, unit.lv_max) + GetMessage(mypageMessage.ELabels.LV, unit.lv) + "[-]";
	}

	/// <summary>
	/// lv から次のレベルに上がるのに要る経験値. 最大レベルなら 0.
	/// </summary>
	public static int getLvUpExp(ulong unitId, int lv, int lvMax)
	{
		// Checked before any lookup, so a unit at its cap returns 0 even when its master is
		// missing.
		if (lv >= lvMax) {
			return 0;
		}
		MessageData.UnitMaster master = getUnitMaster(unitId);
		if (master == null) {
			return 0;
		}
		// The exp table is chosen by the unit master's exp_id, so units sharing an exp_id share
		// one cached row.
		MessageData.UnitExpMaster exp = getMasterCache(unitExpCache_, EResourceMessage.UNIT_EXP_MASTERS, (ulong)master.exp_id, MessageData.UnitExpMaster.SET_PARAM_TABLE);
		if (exp == null || exp.power_up_exp == null || exp.power_up_exp.Length == 0) {
			return 0;
		}
		// Entry lv-1 holds the cost from lv to lv+1. The index is clamped into the array, so lv 1
		// reads entry 0, lv 0 also reads entry 0, and lv 120 with 99 entries reads entry 98.
		int index = Mathf.Clamp(lv - 1, 0, exp.power_up_exp.Length - 1);
		return exp.power_up_exp[index];
	}

	//--------------------------------------------------
	// 装備込みのパラメータ.
	//--------------------------------------------------
	public static int getUnitHp(SUnit unit, SEquip[] equip, float rate)
	{
		// These four wrappers differ only in the base stat and the bonus lists they pass; a null
		// unit yields 0 before calcEquipParam is reached.
		return (unit == null) ? 0 : calcEquipParam(unit.hp, unit, equip, rate, e => e.hp_up_params, s => s.hp_up_params);
	}

	public static int getUnitAtk(SUnit unit, SEquip[] equip, float rate)
	{
		return (unit == null) ? 0 : calcEquipParam(unit.attack, unit, equip, rate, e => e.atk_up_params, s => s.atk_up_params);
	}

	public static int getUnitDef(SUnit unit, SEquip[] equip, float rate)
	{
		return (unit == null) ? 0 : calcEquipParam(unit.defense, unit, equip, rate, e => e.def_up_params, s => s.def_up_params);
	}

	public static int getUnitRec(SUnit unit, SEquip[] equip, float rate)
	{
		return (unit == null) ? 0 : calcEquipParam(unit.recover, unit, equip, rate, e => e.rec_up_params, s => s.rec_up_params);
	}

	/// <summary>
	/// ユニットの値に装備の上昇値(先頭が今の値)を足して倍率をかける.
	/// 聖装の上昇値はその聖装に対応したユニットのときだけ足す.
	/// </summary>
	static int calcEquipParam(int baseValue, SUnit unit, SEquip[] equip,  float rate,
		Func<SEquip, List<int>> getParam, Func<INetReqMypages_getAsyncMypageData.SSacred, List<int>> getSacredParam)
	{
		// Callers pass a non-null unit, which the sacred check below dereferences.
		int value = baseValue;
		if (equip != null) {
			foreach (SEquip eq in equip) {
				if (eq == null) {
					continue;
				}
				List<int> param = getParam(eq);
				if (param != null && param.Count > 0) {
					// Only the first element of each bonus list is added; per the summary it holds
					// the current value, so any later entries are ignored.
					value += param[0];
				}
				// A sacred bonus counts only when the equipped unit's id is a key in the sacred
				// units map.
				if (eq.sacred != null && eq.sacred.units != null && eq.sacred.units.ContainsKey(unit.unit_id)) {
					List<int> sacred = getSacredParam(eq.sacred);
					if (sacred != null && sacred.Count > 0) {
						value += sacred[0];
					}
				}
			}
		}
		// Floors after scaling. For example, base 100, +20 from an equipment list [20, 30] and +10
		// from a matching sacred list gives 130, and rate 1.5 yields 195.
		return Mathf.FloorToInt(value * rate);
	}

	public static UnitEquipParameter getUnitEquipParameter(GetUnitEquipInParameter inParam, GetUnitEquipFlag flag)
	{
		UnitEquipParameter result = new UnitEquipParameter();
		if (inParam == null || inParam.unit == null) {
			return result;
		}
		SUnit unit = inParam.unit;
		SEquip[] equip = inParam.equip;
		result.equipMax = unit.equip_max;

		// Stats use a rate of 1.0, so the result is the unscaled base-plus-equipment total.
		if ((flag & GetUnitEquipFlag.Status) != 0) {
			result.hp	= getUnitHp(unit, equip, 1.0f);
			result.atk	= getUnitAtk(unit, equip, 1.0f);
			result.def	= getUnitDef(unit, equip, 1.0f);
			result.rec	= getUnitRec(unit, equip, 1.0f);
		}
		if ((flag & GetUnitEquipFlag.Equip) != 0 && equip != null) {
			// Sized to the input array. A null input entry leaves a null slot here, so indexes
			// line up with inParam.equip.
			result.equip = new UnitEquipParameter.EquipInfo[equip.Length];
			for (int i = 0; i < equip.Length; i++) {
				if (equip[i] == null) {
					continue;
				}
				UnitEquipParameter.EquipInfo info = new UnitEquipParameter.EquipInfo();
				info.equip		= equip[i];
				// Goes through getEquipName, which masks equipment_id and appends the plus mark
				// only when plus is above 0.
				info.plusName	= getEquipName(equip[i].equipment_id, equip[i].plus);
				info.imagePath	= getDownLoadResourceName(eDownLoadResourceType.UI_EquipPng, equip[i].image_no);
				result.equip[i] = info;
			}
		}
		return result;
	}

	//--------------------------------------------------
	// 組み合わせスキル.
	//--------------------------------------------------
	public static MessageData.UnitCombinationMaster getUnitCombinationMaster(ulong combinationSkillId)
	{
		// Not cached here; getUnitCombinationCategoryMaster stores the result inside each cached
		// list entry instead.
		return getMasterData<MessageData.UnitCombinationMaster>(EResourceMessage.UNIT_COMBINATION_MASTERS, combinationSkillId, MessageData.UnitCombinationMaster.SET_PARAM_TABLE);
	}

	/// <summary>
	/// 組み合わせスキルカテゴリ表の1行:
	///  "コード(組み合わせID)\tボイスカテゴリ\t相手のボイスカテゴリ\t組み合わせスキルID\tボイス番号"
	/// </summary>
	static bool parseCombinationCategory(string text, out uint voiceCategory, out uint targetCategory, out uint skillId, out int voiceId)
	{
		// Sets every out value first, so a false return still leaves defined results: zeros and a
		// voice id of -1.
		voiceCategory = targetCategory = skillId = 0;
		voiceId = -1;
		if (string.IsNullOrEmpty(text)) {
			return false;
		}
		string[] cols = text.Split('\t');
		// Columns 0 to 2 must exist and all parse as unsigned integers, otherwise the row is
		// rejected.
		if (cols.Length < 3
			|| !uint.TryParse(cols[0], out voiceCategory)
			|| !uint.TryParse(cols[1], out targetCategory)
			|| !uint.TryParse(cols[2], out skillId)) {
			return false;
		}
		// The voice column is optional. For example, "5\t7\t120\t3" yields voice 3, while
		// "5\t7\t120" or a non-numeric fourth column yields -1 and still returns true.
		if (cols.Length < 4 || !int.TryParse(cols[3], out voiceId)) {
			voiceId = -1;
		}
		return true;
	}

	/// <summary>
	/// そのボイスカテゴリのユニットが組める組み合わせスキルの一覧.
	/// </summary>
	public static List<MessageData.UnitCombinationCategoryMaster> getUnitCombinationCategoryMaster(uint voiceCategory)
	{
		List<MessageData.UnitCombinationCategoryMaster> list;
		// Callers get the cached list object itself, so any change they make to it persists in the
		// cache.
		if (combiCategoryCache_.TryGetValue(voiceCategory, out list)) {
			return list;
		}
		list = new List<MessageData.UnitCombinationCategoryMaster>();
		MessageManager manager = SystemManager.getMessageManager();
		Message message = (manager != null) ? manager.getMessageObject(EResourceMessage.UNIT_COMBINATION_CATEGORY_MASTERS) : null;
		// When the table object is missing, an empty list is returned without caching, so the scan
		// runs again on the next call.
		if (message == null) {
			return list;
		}
		// Scans every row of the table linearly and keeps only rows whose parsed category equals
		// the requested one.
		for (int i = 0; i < message.GetNum(); i++) {
			uint category, target, skillId;
			int voiceId;
			// Rows that fail to parse are skipped silently instead of stopping the scan.
			if (!parseCombinationCategory(message.GetString(i), out category, out target, out skillId, out voiceId) || category != voiceCategory) {
				continue;
			}
			MessageData.UnitCombinationCategoryMaster master = new MessageData.UnitCombinationCategoryMaster();
			master.target_unit_voice_category	= target;
			master.combination_skill_id			= skillId;
			master.combination_master			= getUnitCombinationMaster(skillId);
			list.Add(master);
		}
		// Cached even when empty, so a category with no rows is not scanned again until the unit
		// caches are cleared.
		combiCategoryCache_[voiceCategory] = list;
		return list;
	}

	/// <summary>
	/// 組み合わせスキル発動時のボイス. 無ければ -1.
	/// </summary>
	public static int getUnitCombinationCategoryVoiceId(long combinationRefId)
	{
		uint category, target, skillId;
		int voiceId;
		// Looks the row up by code and reuses the same parser. A missing row gives an empty
		// string, parsing then fails, and -1 is returned.
		if (!parseCombinationCategory(getMessageCode(EResourceMessage.UNIT_COMBINATION_CATEGORY_MASTERS, (ulong)combinationRefId),
				out category, out target, out skillId, out voiceId)) {
			return -1;
		}
		return voiceId;
	}

	//--------------------------------------------------
	// スキル.
	//--------------------------------------------------
	public static string getLeaderSkillDescription(ulong leaderSkillId)
	{
		// These skill text getters return the raw row text, which is empty whenever the table is
		// not ready.
		return getMessageCode(EResourceMessage.LEADER_SKILL_DESCRIPTION, leaderSkillId);
	}

	public static string getSkillName(ulong skillId)
	{
		return getMessageCode(EResourceMessage.SKILL_NAME, skillId);
	}

	public static string getSkillDescription(ulong skillId)
	{
		return getMessageCode(EResourceMessage.SKILL_DESCRIPTION, skillId);
	}

	//===========================================================
	// ■ ■ ■ アイテム・装備  ■ ■ ■

	static MessageData.ItemMaster getItemMaster(ulong itemId)
	{
		// Masked like unit ids, so an item's unique ID can be passed directly.
		return getMasterCache(itemMasterCache_, EResourceMessage.ITEM_MASTERS, itemId & UNIQUE_ID_MASK, MessageData.ItemMaster.SET_PARAM_TABLE);
	}

	public static string getItemName(ulong itemId)
	{
		MessageData.ItemMaster master = getItemMaster(itemId);
		return (master != null && master.name != null) ? master.name : string.Empty;
	}

	/// <summary>
	/// アイコンに添える短い名前.
	/// </summary>
	public static string getItemIconName(ulong itemId)
	{
		MessageData.ItemMaster master = getItemMaster(itemId);
		return (master != null && master.icon_name != null) ? master.icon_name : string.Empty;
	}

	public static string getItemDescription(ulong itemId)
	{
		MessageData.ItemMaster master = getItemMaster(itemId);
		return (master != null && master.description != null) ? master.description : string.Empty;
	}

	public static MessageData.EquipmentMaster getEquipmentMaster(ulong equipId)
	{
		// Masked as well, so both plain equipment ids and equipment unique IDs resolve to the same
		// cached row.
		return getMasterCache(equipMasterCache_, EResourceMessage.EQUIPMENT_MASTERS, equipId & UNIQUE_ID_MASK, MessageData.EquipmentMaster.SET_PARAM_TABLE);
	}

	public static string getEquipName(ulong equipId)
	{
		MessageData.EquipmentMaster master = getEquipmentMaster(equipId);
		return (master != null && master.name != null) ? master.name : string.Empty;
	}

	/// <summary>
	/// 強化値付きの名前("名前+3").
	/// </summary>
	public static string getEquipName(ulong equipId, int plus)
	{
		string name = getEquipName(equipId);
		// Only positive values get the mark, so plus 3 shows the name, the mark and 3, while 0 or
		// a negative value shows the bare name; a missing master still gets the mark on an empty
		// name.
		if (plus > 0) {
			name += GetMessage(mypageMessage.ELabels.EQUIP_POWER_UP_MARK) + plus.ToString();
		}
		return name;
	}

	public static string getEquipName(SEquip equip)
	{
		return (equip != null) ? getEquipName(equip.equipment_id, equip.plus) : string.Empty;
	}

	public static string getEquipIconName(ulong equipId)
	{
		MessageData.EquipmentMaster master = getEquipmentMaster(equipId);
		return (master != null && master.icon_name != null) ? master.icon_name : string.Empty;
	}

	public static string getEquipDescription(ulong equipId)
	{
		MessageData.EquipmentMaster master = getEquipmentMaster(equipId);
		return (master != null && master.description != null) ? master.description : string.Empty;
	}

	public static string getEquipSacredDescription(ulong equipId)
	{
		MessageData.EquipmentMaster master = getEquipmentMaster(equipId);
		return (master != null && master.sacred_description != null) ? master.sacred_description : string.Empty;
	}

	public static int getEquipCategory(ulong equipId)
	{
		MessageData.EquipmentMaster master = getEquipmentMaster(equipId);
		return (master != null) ? master.category : 0;
	}

	/// <summary>
	/// 装備の進化表(装備のユニークIDで引く).
	/// </summary>
	public static MessageData.EquipEvolveMaster getEquipEvolveMaster(ulong equipUniqueId)
	{
		// Unlike getEquipmentMaster, the id is not masked here, so the full unique ID is the row
		// code.
		return getMasterData<MessageData.EquipEvolveMaster>(EResourceMessage.EQUIP_EVOLVE_MASTERS, equipUniqueId, MessageData.EquipEvolveMaster.SET_PARAM_TABLE);
	}

	/// <summary>
	/// クエストのキーの名前(1列目:通常 2列目:長い名前).
	/// </summary>
	public static string getKeyName(ulong keyId, KeyNameType type)
	{
		// A missing table gives an empty string. Splitting it yields one empty element, so cols[0]
		// is always present and the result is empty.
		string text = getMessageCode(EResourceMessage.KEY_NAME, keyId);
		string[] cols = text.Split('\t');
		// Falls back to the first column when the long column is missing or empty.
		if (type == KeyNameType.Long && cols.Length > 1 && cols[1].Length > 0) {
			return cols[1];
		}
		return cols[0];
	}

	public static string getKeyName(long keyId, KeyNameType type)
	{
		return getKeyName((ulong)keyId, type);
	}

	//===========================================================
	// ■ ■ ■ ストーリー  ■ ■ ■

	public static MessageData.EventStoryMaster getEventStoryMaster(ulong storyId)
	{
		return getMasterData<MessageData.EventStoryMaster>(EResourceMessage.EVENT_STORY_MASTERS, storyId, MessageData.EventStoryMaster.SET_PARAM_TABLE);
	}

	public static string getEventStoryTitle(ulong storyId)
	{
		MessageData.EventStoryMaster master = getEventStoryMaster(storyId);
		return (master != null && master.title != null) ? master.title : string.Empty;
	}

	public static string getSideStoryName(ulong storyId)
	{
		MessageData.SideStoryMaster master = getMasterData<MessageData.SideStoryMaster>(EResourceMessage.SIDE_STORY_MASTERS, storyId, MessageData.SideStoryMaster.SET_PARAM_TABLE);
		// A missing row or title becomes an empty string, like the other name getters.
		return (master != null && master.title != null) ? master.title : string.Empty;
	}

	public static MessageData.StoryTypeParamData getStoryTypeParamData(uint storyType)
	{
		// The story type is widened to ulong to serve as the row code.
		return getMasterData<MessageData.StoryTypeParamData>(EResourceMessage.STORY_TYPE_MESSAGE, storyType, MessageData.StoryTypeParamData.SET_PARAM_TABLE);
	}

	//===========================================================
	// ■ ■ ■ その他の表  ■ ■ ■

	public static MessageData.DegreeTitleParamData getDegreeTitleParamData(ulong titleId)
	{
		return getMasterData<MessageData.DegreeTitleParamData>(EResourceMessage.DEGREE_TITLE_MESSAGE, titleId, MessageData.DegreeTitleParamData.SET_PARAM_TABLE);
	}

	public static MessageData.ConditionTurnRecoveryData getConditionTurnRecoveryData(long index)
	{
		// Negative indexes become large codes through the cast and will normally find no row.
		return getMasterData<MessageData.ConditionTurnRecoveryData>(EResourceMessage.CONDITION_TURN_RECOVERY, (ulong)index, MessageData.ConditionTurnRecoveryData.SET_PARAM_TABLE);
	}

	public static MessageData.UnitConditionParamData getUnitConditionParamData(long type)
	{
		return getMasterData<MessageData.UnitConditionParamData>(EResourceMessage.CONDITION_PARAM_DATA, (ulong)type, MessageData.UnitConditionParamData.SET_PARAM_TABLE);
	}

	//===========================================================
	// ■ ■ ■ ユニークID  ■ ■ ■

	public static string getUniqueIdToName(ulong uid)
	{
		return getUniqueIdToName(uid, 0);
	}

	/// <summary>
	/// ユニークIDの名前. value はユニットならレベル、装備なら強化値.
	/// </summary>
	public static string getUniqueIdToName(ulong uid, int value)
	{
		// The kind is read from the ID's upper byte by GetMasterTblUniqueID; kinds with no case
		// below yield an empty string.
		switch (Common.GlobalWork.GetMasterTblUniqueID(uid)) {
		case Common.GlobalWork.MasterTblUniqueID.Unit:
			{
				string name = getUnitMasterName(uid);
				if (value > 0) {
					// A positive value is treated as a level and appended after a space using the
					// LV label; 0 gives the bare unit name.
					name += " " + GetMessage(mypageMessage.ELabels.LV, value);
				}
				return name;
			}
		case Common.GlobalWork.MasterTblUniqueID.Item:		return getItemName(uid);
		// Here value is passed as the enhancement count, so the plus mark appears only when it is
		// above 0.
		case Common.GlobalWork.MasterTblUniqueID.Equip:		return getEquipName(uid, value);
		case Common.GlobalWork.MasterTblUniqueID.Money:		return getSystemMessage(systemMessage.ELabels.MONEY);
		case Common.GlobalWork.MasterTblUniqueID.Hawk:		return getSystemMessage(systemMessage.ELabels.HAWK);
		case Common.GlobalWork.MasterTblUniqueID.Diamond:	return getSystemMessage(systemMessage.ELabels.DIAMOND);
		case Common.GlobalWork.MasterTblUniqueID.Friend:	return getSystemMessage(systemMessage.ELabels.FRIEND_POINT);
		case Common.GlobalWork.MasterTblUniqueID.Exp:		return getSystemMessage(systemMessage.ELabels.EXP);
		case Common.GlobalWork.MasterTblUniqueID.Key:
			{
				// The key row code is the masked ID; a missing or empty key name falls back to the
				// generic KEY label.
				string name = getKeyName(uid & UNIQUE_ID_MASK, KeyNameType.Default);
				return (name.Length > 0) ? name : getSystemMessage(systemMessage.ELabels.KEY);
			}
		case Common.GlobalWork.MasterTblUniqueID.Story:
			// クエスト番号(下位)が無ければストーリーの名前.
			if (Common.GlobalWork.ConvertQuestIdToStoryId(uid) == uid) {
				return getMessageCode(EResourceMessage.STORY_NAME, uid);
			}
			return getMessageCode(EResourceMessage.QUEST_NAME, uid);
		}
		return string.Empty;
	}

	public static string getUniqueIdToDescription(ulong uid)
	{
		return getUniqueIdToDescription(uid, 0);
	}

	/// <summary>
	/// ユニークIDの説明. 装備は index 1 で聖装の説明.
	/// </summary>
	public static string getUniqueIdToDescription(ulong uid, int index)
	{
		switch (Common.GlobalWork.GetMasterTblUniqueID(uid)) {
		case Common.GlobalWork.MasterTblUniqueID.Unit:	return getUnitMasterDescription(uid);
		case Common.GlobalWork.MasterTblUniqueID.Item:	return getItemDescription(uid);
		case Common.GlobalWork.MasterTblUniqueID.Equip:
			// Any index other than 1 returns the normal description.
			return (index == 1) ? getEquipSacredDescription(uid) : getEquipDescription(uid);
		case Common.GlobalWork.MasterTblUniqueID.Story:
			// Story-kind IDs always read the quest description table, with no story or quest split
			// as in getUniqueIdToName.
			return getMessageCode(EResourceMessage.QUEST_DESCRIPTION, uid);
		}
		return string.Empty;
	}

	/// <summary>
	/// アイコンに添える名前.
	/// </summary>
	public static string getUniqueIdToIconName(ulong uid, int value)
	{
		switch (Common.GlobalWork.GetMasterTblUniqueID(uid)) {
		// Items and equipment use their short icon names; every other kind falls back to the full
		// name, which includes value.
		case Common.GlobalWork.MasterTblUniqueID.Item:	return getItemIconName(uid);
		case Common.GlobalWork.MasterTblUniqueID.Equip:	return getEquipIconName(uid);
		}
		return getUniqueIdToName(uid, value);
	}

	/// <summary>
	/// 個数に付ける単位.
	/// </summary>
	public static string getUniqueIdToCountText(ulong uid)
	{
		switch (Common.GlobalWork.GetMasterTblUniqueID(uid)) {
		case Common.GlobalWork.MasterTblUniqueID.Unit:		return GetMessage(mypageMessage.ELabels.COUNT_CHARA);
		case Common.GlobalWork.MasterTblUniqueID.Money:		return GetMessage(mypageMessage.ELabels.COUNT_MONEY);
		case Common.GlobalWork.MasterTblUniqueID.Hawk:		return GetMessage(mypageMessage.ELabels.COUNT_HAWK);
		case Common.GlobalWork.MasterTblUniqueID.Diamond:	return GetMessage(mypageMessage.ELabels.COUNT_DIAMOND);
		case Common.GlobalWork.MasterTblUniqueID.Crystal:	return GetMessage(mypageMessage.ELabels.COUNT_AMBER);
		case Common.GlobalWork.MasterTblUniqueID.Equip:		return GetMessage(mypageMessage.ELabels.COUNT_EQUIP);
		case Common.GlobalWork.MasterTblUniqueID.Friend:	return GetMessage(mypageMessage.ELabels.COUNT_FP);
		case Common.GlobalWork.MasterTblUniqueID.Exp:		return GetMessage(mypageMessage.ELabels.COUNT_EXP);
		case Common.GlobalWork.MasterTblUniqueID.Item:
		// Items and keys share the item count unit; kinds not listed get an empty string.
		case Common.GlobalWork.MasterTblUniqueID.Key:		return GetMessage(mypageMessage.ELabels.COUNT_ITEM);
		}
		return string.Empty;
	}

	/// <summary>
	/// ユニークIDの画像のリソース名(画像番号はマスタから).
	/// </summary>
	public static string getUniqueIdToImage(ulong uid)
	{
		// Only units, items and equipment take an image number from a master; every other kind, or
		// a missing master, uses 0.
		int imageNo = 0;
		switch (Common.GlobalWork.GetMasterTblUniqueID(uid)) {
		case Common.GlobalWork.MasterTblUniqueID.Unit:
			imageNo = getUnitMasterImageNo(uid);
			break;
		case Common.GlobalWork.MasterTblUniqueID.Item:
			{
				MessageData.ItemMaster master = getItemMaster(uid);
				imageNo = (master != null) ? master.image_no : 0;
			}
			break;
		case Common.GlobalWork.MasterTblUniqueID.Equip:
			{
				MessageData.EquipmentMaster master = getEquipmentMaster(uid);
				imageNo = (master != null) ? master.image_no : 0;
			}
			break;
		}
		// The kind is worked out again in the overload, which maps it to a resource type.
		return getUniqueIdToImage(uid, imageNo);
	}

	/// <summary>
	/// ユニークIDの画像のリソース名.
	/// </summary>
	public static string getUniqueIdToImage(ulong uid, int imageNo)
	{
		switch (Common.GlobalWork.GetMasterTblUniqueID(uid)) {
		case Common.GlobalWork.MasterTblUniqueID.Unit:		return getDownLoadResourceName(eDownLoadResourceType.UI_CharaUnitPng, imageNo);
		case Common.GlobalWork.MasterTblUniqueID.Item:		return getDownLoadResourceName(eDownLoadResourceType.UI_ItemPng, imageNo);
		case Common.GlobalWork.MasterTblUniqueID.Equip:		return getDownLoadResourceName(eDownLoadResourceType.UI_EquipPng, imageNo);
		case Common.GlobalWork.MasterTblUniqueID.Money:		return getDownLoadResourceName(eDownLoadResourceType.UI_MoneyPng, imageNo);
		case Common.GlobalWork.MasterTblUniqueID.Hawk:		return getDownLoadResourceName(eDownLoadResourceType.UI_HawkPng, imageNo);
		case Common.GlobalWork.MasterTblUniqueID.Diamond:	return getDownLoadResourceName(eDownLoadResourceType.UI_DiamondPng, imageNo);
		case Common.GlobalWork.MasterTblUniqueID.Friend:	return getDownLoadResourceName(eDownLoadResourceType.UI_FriendPng, imageNo);
		case Common.GlobalWork.MasterTblUniqueID.Key:		return getDownLoadResourceName(eDownLoadResourceType.UI_KeyPng, imageNo);
		}
		// Kinds with no image type get the question-mark image with number 0, so a resource name
		// is always returned.
		return getDownLoadResourceName(eDownLoadResourceType.UI_QuestionPng, 0);
	}
}
