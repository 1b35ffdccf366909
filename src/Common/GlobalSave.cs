/*
 * Copies settings between GlobalWork's static state and Unity PlayerPrefs, covering options, the
 * battle-in-progress flag and the unit screen sort. Each Load method passes the value currently
 * held in GlobalWork as the PlayerPrefs default, so on a first launch nothing changes. Save
 * methods write every field and end with PlayerPrefs.Save, while Load methods only read. Booleans
 * are stored as 1 or 0 and enums as their int value, so renumbering an enum or renaming a key
 * changes or loses what was already stored.
 */
using UnityEngine;

namespace Common
{
	//-----------------------------------------------------
	// 端末に保存する設定 ( PlayerPrefs )
	// オプション, 戦闘中フラグ, ユニット画面のソート設定
	//-----------------------------------------------------
	public static class GlobalSave
	{
		/// <summary>
		/// These key strings identify data already on the device; changing one makes the matching
		/// setting fall back to its in-memory default on the next load.
		/// </summary>
		private const string KEY_OPTION_BGM			= "OptionBgmVolume";
		private const string KEY_OPTION_SE			= "OptionSeVolume";
		private const string KEY_OPTION_VOICE		= "OptionVoiceVolume";
		private const string KEY_OPTION_EFFECT		= "OptionBattleEffect";
		private const string KEY_OPTION_DROP		= "OptionBattleDrop";
		private const string KEY_OPTION_EDGE		= "OptionBattleEdge";
		private const string KEY_OPTION_COMBINATION	= "OptionBattleCombination";
		private const string KEY_OPTION_FPS			= "OptionFpsType";

		/// <summary>
		/// The flag is kept apart from the options so it can be written on its own through
		/// SaveBattleNowFlag.
		/// </summary>
		private const string KEY_BATTLE_NOW			= "BattleNowFlag";

		/// <summary>
		/// The six unit screen keys map one-to-one onto the fields of the shared
		/// UnitSort.SortParam.
		/// </summary>
		private const string KEY_UNIT_SORT_ORDER	= "UnitScreenSortOrder";
		private const string KEY_UNIT_SORT_TYPE		= "UnitScreenSortType";
		private const string KEY_UNIT_FILTER_ATTR	= "UnitScreenFilterAttribute";
		private const string KEY_UNIT_FILTER_ATTACK	= "UnitScreenFilterAttackType";
		private const string KEY_UNIT_FILTER_SPECIES = "UnitScreenFilterSpecies";
		private const string KEY_UNIT_FILTER_ENABLE	= "UnitScreenFilterEnable";

		//-------------------------------------------------
		// オプション
		//-------------------------------------------------
		public static void LoadOptionState()
		{
			// The volume setters clamp to 0..100, so a stored 150 loads as 100.
			GlobalWork.SetBgmVoluePercent(PlayerPrefs.GetInt(KEY_OPTION_BGM, GlobalWork.GetBgmVoluePercent()));
			GlobalWork.SetSeVoluePercent(PlayerPrefs.GetInt(KEY_OPTION_SE, GlobalWork.GetSeVoluePercent()));
			GlobalWork.SetVoiceVoluePercent(PlayerPrefs.GetInt(KEY_OPTION_VOICE, GlobalWork.GetVoiceVoluePercent()));

			// Any nonzero stored value turns the flag on; with no stored value, the current flag
			// is kept because it is encoded as the default.
			if (PlayerPrefs.GetInt(KEY_OPTION_EFFECT, GlobalWork.GetBattleEffectFlag() ? 1 : 0) != 0)	GlobalWork.SetBattleEffectFlag();
			else																						GlobalWork.ResetBattleEffectFlag();
			if (PlayerPrefs.GetInt(KEY_OPTION_DROP, GlobalWork.GetBattleDropFlag() ? 1 : 0) != 0)		GlobalWork.SetBattleDropFlag();
			else																						GlobalWork.ResetBattleDropFlag();
			if (PlayerPrefs.GetInt(KEY_OPTION_EDGE, GlobalWork.GetBattleEdgeFlag() ? 1 : 0) != 0)		GlobalWork.SetBattleEdgeFlag();
			else																						GlobalWork.ResetBattleEdgeFlag();
			if (PlayerPrefs.GetInt(KEY_OPTION_COMBINATION, GlobalWork.GetBattleCombinationEffectFlag() ? 1 : 0) != 0)	GlobalWork.SetBattleCombinationEffectFlag();
			else																										GlobalWork.ResetBattleCombinationEffectFlag();

			// The stored int is passed to SetFpsType unchanged. GetFpsTypeFlag treats every value
			// except 2 as 60fps, so a stray stored 0 or 3 still reads as 60fps.
			GlobalWork.SetFpsType(PlayerPrefs.GetInt(KEY_OPTION_FPS, GlobalWork.GetFpsTypeFlag() ? 1 : 2));
		}

		public static void SaveOptionState()
		{
			// SetInt alone does not write to disk; PlayerPrefs.Save at the end flushes everything
			// in one go.
			PlayerPrefs.SetInt(KEY_OPTION_BGM, GlobalWork.GetBgmVoluePercent());
			PlayerPrefs.SetInt(KEY_OPTION_SE, GlobalWork.GetSeVoluePercent());
			PlayerPrefs.SetInt(KEY_OPTION_VOICE, GlobalWork.GetVoiceVoluePercent());
			PlayerPrefs.SetInt(KEY_OPTION_EFFECT, GlobalWork.GetBattleEffectFlag() ? 1 : 0);
			PlayerPrefs.SetInt(KEY_OPTION_DROP, GlobalWork.GetBattleDropFlag() ? 1 : 0);
			PlayerPrefs.SetInt(KEY_OPTION_EDGE, GlobalWork.GetBattleEdgeFlag() ? 1 : 0);
			PlayerPrefs.SetInt(KEY_OPTION_COMBINATION, GlobalWork.GetBattleCombinationEffectFlag() ? 1 : 0);
			// The raw type is not saved. Any value other than 2 is written as 1, so only 1 or 2
			// ever reach storage.
			PlayerPrefs.SetInt(KEY_OPTION_FPS, GlobalWork.GetFpsTypeFlag() ? 1 : 2);
			PlayerPrefs.Save();
		}

		//-------------------------------------------------
		// 戦闘中フラグ ( アプリが落ちたときの復帰用 )
		//-------------------------------------------------
		public static void InitBattleNowFlag()
		{
			// Clearing and saving at once means the flag on the device is 0 even if the app ends
			// right after this call.
			GlobalWork.m_battleNowFlag = 0;
			SaveBattleNowFlag();
		}

		public static void LoadBattleNowFlag()
		{
			// With no stored value this reads 0, so a fresh install never looks like an
			// interrupted battle.
			GlobalWork.m_battleNowFlag = PlayerPrefs.GetInt(KEY_BATTLE_NOW, 0);
		}

		public static void SaveBattleNowFlag()
		{
			// Saved and flushed right away, because the flag matters only if the app stops before
			// a later save would run.
			PlayerPrefs.SetInt(KEY_BATTLE_NOW, GlobalWork.m_battleNowFlag);
			PlayerPrefs.Save();
		}

		//-------------------------------------------------
		// ユニット画面のソート設定
		//-------------------------------------------------
		// 初期状態に戻して保存
		public static void InitializeUnitScreen()
		{
			// GetUnitSort returns the one shared object, so these assignments change the sort
			// every screen sees, not a copy.
			UnitSort.SortParam param = GlobalWork.GetUnitSort();
			param.sortOrder = global::Game.Utility.SortOrder.Desc;
			param.sortType = UnitSort.SortType.Rarity;
			param.filter.attributeFilter = UnitSort.AttributeFilter.All;
			param.filter.attackTypeFilter = UnitSort.AttackTypeFilter.All;
			param.filter.speciesFilter = UnitSort.SpeciesFilter.All;
			param.enableFilter = false;
			// Persists the reset values immediately, so a later LoadUnitScreen returns the
			// defaults.
			SaveUnitScreen();
		}

		public static void LoadUnitScreen()
		{
			// If nothing has created the shared object yet, GetUnitSort builds it with defaults,
			// and those become the fallbacks for missing keys.
			UnitSort.SortParam param = GlobalWork.GetUnitSort();
			// Stored ints are cast back to enums without a range check, so an unknown number stays
			// in the field as an undefined enum value.
			param.sortOrder = (global::Game.Utility.SortOrder)PlayerPrefs.GetInt(KEY_UNIT_SORT_ORDER, (int)param.sortOrder);
			param.sortType = (UnitSort.SortType)PlayerPrefs.GetInt(KEY_UNIT_SORT_TYPE, (int)param.sortType);
			param.filter.attributeFilter = (UnitSort.AttributeFilter)PlayerPrefs.GetInt(KEY_UNIT_FILTER_ATTR, (int)param.filter.attributeFilter);
			param.filter.attackTypeFilter = (UnitSort.AttackTypeFilter)PlayerPrefs.GetInt(KEY_UNIT_FILTER_ATTACK, (int)param.filter.attackTypeFilter);
			param.filter.speciesFilter = (UnitSort.SpeciesFilter)PlayerPrefs.GetInt(KEY_UNIT_FILTER_SPECIES, (int)param.filter.speciesFilter);
			// Same 1/0 rule as the option flags: any nonzero stored value enables the filter.
			param.enableFilter = PlayerPrefs.GetInt(KEY_UNIT_FILTER_ENABLE, param.enableFilter ? 1 : 0) != 0;
		}

		public static void SaveUnitScreen()
		{
			// Reads the shared object, so whatever a screen changed in it since loading is what
			// gets saved.
			UnitSort.SortParam param = GlobalWork.GetUnitSort();
			PlayerPrefs.SetInt(KEY_UNIT_SORT_ORDER, (int)param.sortOrder);
			PlayerPrefs.SetInt(KEY_UNIT_SORT_TYPE, (int)param.sortType);
			PlayerPrefs.SetInt(KEY_UNIT_FILTER_ATTR, (int)param.filter.attributeFilter);
			PlayerPrefs.SetInt(KEY_UNIT_FILTER_ATTACK, (int)param.filter.attackTypeFilter);
			PlayerPrefs.SetInt(KEY_UNIT_FILTER_SPECIES, (int)param.filter.speciesFilter);
			// All six fields are written before one PlayerPrefs.Save, so the sort and filter
			// settings are flushed together.
			PlayerPrefs.SetInt(KEY_UNIT_FILTER_ENABLE, param.enableFilter ? 1 : 0);
			PlayerPrefs.Save();
		}
	}
}
