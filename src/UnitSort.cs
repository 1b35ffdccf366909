/*
 * Filters and orders a player's unit list for display, and supplies the labels for the sort and
 * filter menus. CalcSortFilter keeps the units whose precomputed FilterParam bitmasks overlap the
 * requested masks. It then hands the survivors to a UnitSort instance. That instance wraps each
 * unit in a SortData, attaches equipment looked up by sequence id, and sorts with a chain of
 * comparators through Utility.Sort. The sorted order is written back into the same list object,
 * which is then returned. CalcFilter must run on each UnitDataResource beforehand, because
 * filtering reads only its filter field.
 */
using System;
using System.Collections.Generic;

public class UnitSort
{
	/// <summary>
	/// GrantExp multiplies a unit's material exp by this when the unit's attribute equals the
	/// selected attribute, so 100 becomes 150.
	/// </summary>
	const float SAME_ATTRIBUTE_EXP_BONUS = 1.5f;

	/// <summary>
	/// GrantExp casts the unit's raw attribute number to this enum and compares it with the
	/// selected value, so that test depends on these numeric values.
	/// </summary>
	public enum eAttribute
	{
		None = -1,
		Red = 0,
		Blue,
		Green,
		Yellow,
		Purple,
		MAX
	};

	/// <summary>
	/// Sort, GetSortString and GetUnderIconTextType each switch over these values; MAX has no case
	/// in any of them.
	/// </summary>
	public enum SortType
	{
		Rarity,
		Cost,
		Attribute,
		Level,
		Hp,
		Recover,
		Attack,
		Defense,
		GrantExp,
		Get,
		AttackType,
		MAX
	};

	/// <summary>
	/// Looks up the localized menu label for a sort type in the message table; MAX or any unlisted
	/// value yields an empty string.
	/// </summary>
	public static string GetSortString( SortType sortType )
	{
		MessageManager manager = SystemManager.getMessageManager();
		switch( sortType )
		{
		case SortType.Rarity:
			return manager.getMessage ( EResourceMessage.START_AUTO, 226 /* レアリティ順 */ );
		case SortType.Cost:
			return manager.getMessage ( EResourceMessage.START_AUTO, 227 /* コスト順 */ );
		case SortType.Attribute:
			return manager.getMessage ( EResourceMessage.START_AUTO, 228 /* 属性順 */ );
		case SortType.Level:
			return manager.getMessage ( EResourceMessage.START_AUTO, 229 /* レベル順 */ );
		case SortType.Hp:
			return manager.getMessage ( EResourceMessage.START_AUTO, 230 /* HP順 */ );
		case SortType.Recover:
			return manager.getMessage ( EResourceMessage.START_AUTO, 231 /* 回復順 */ );
		case SortType.Attack:
			return manager.getMessage ( EResourceMessage.START_AUTO, 232 /* 攻撃順 */ );
		case SortType.Defense:
			return manager.getMessage ( EResourceMessage.START_AUTO, 233 /* 防御順 */ );
		case SortType.GrantExp:
			return manager.getMessage ( EResourceMessage.START_AUTO, 234 /* 貢献度順 */ );
		case SortType.Get:
			return manager.getMessage ( EResourceMessage.START_AUTO, 235 /* 入手順 */ );
		case SortType.AttackType:
			return manager.getMessage ( EResourceMessage.START_AUTO, 236 /* 系統順 */ );
		}
		return string.Empty;
	}

	/// <summary>
	/// Chooses which stat text appears under each unit icon. Attribute, GrantExp, Get and
	/// AttackType map to Level. MAX or an unlisted value logs an error and returns None.
	/// </summary>
	public static DataListTemp.eTextType GetUnderIconTextType( SortType sortType )
	{
		switch( sortType )
		{
		case SortType.Rarity:
			return DataListTemp.eTextType.Rarity;
		case SortType.Cost:
			return DataListTemp.eTextType.Cost;
		case SortType.Attribute:
			return DataListTemp.eTextType.Level;
		case SortType.Level:
			return DataListTemp.eTextType.Level;
		case SortType.Hp:
			return DataListTemp.eTextType.Hp;
		case SortType.Recover:
			return DataListTemp.eTextType.Recover;
		case SortType.Attack:
			return DataListTemp.eTextType.Attack;
		case SortType.Defense:
			return DataListTemp.eTextType.Defense;
		case SortType.GrantExp:
			return DataListTemp.eTextType.Level;
		case SortType.Get:
			return DataListTemp.eTextType.Level;
		case SortType.AttackType:
			return DataListTemp.eTextType.Level;
		}
		DebugLog.PrintError( "not type", DebugLog.Category.ALL );
		return DataListTemp.eTextType.None;
	}

	/// <summary>
	/// Returns the localized ON or OFF label for the extra-filter toggle.
	/// </summary>
	public static string GetEnableFilterString( bool enableFilter )
	{
		MessageManager manager = SystemManager.getMessageManager();
		if( enableFilter )
		{
			return manager.getMessage ( EResourceMessage.START_AUTO, 787 /* ON */ );
		}
		else
		{
			return manager.getMessage ( EResourceMessage.START_AUTO, 788 /* OFF */ );
		}
	}

	/// <summary>
	/// 元絞り込み用データ
	/// </summary>
	public class UnitDataResource
	{
		public INetReqMypages_getAsyncMypageData.SUnit			UnitInfo;
		public INetReqMypages_getAsyncMypageData.SEquip[]		Equip;
		public object Obj;
		/// <summary>
		/// CalcSortFilter reads these masks. A struct left at its default has all masks at zero,
		/// and zero never overlaps any request, so an item on which CalcFilter has not run is
		/// always dropped.
		/// </summary>
		public FilterParam filter;
		/// <summary>
		/// Sets one attribute bit and one attack type bit, plus the OR of the bits for all three
		/// species slots. All three masks are cleared first so that a second call does not
		/// accumulate old bits. With a null UnitInfo all three masks stay zero.
		/// </summary>
		public void CalcFilter()
		{
			filter.attributeFilter = 0;
			filter.attackTypeFilter = 0;
			filter.speciesFilter = 0;
			if (UnitInfo != null)
			{
				// The raw attribute is read as a DataList category; any value outside the five
				// character colours leaves attributeFilter at 0, so such a unit fails every
				// attribute filter.
				switch ((DataList.eCategory)UnitInfo.attribute)
				{
				case DataList.eCategory.CharacterRed:
					filter.attributeFilter = AttributeFilter.Red;
					break;
				case DataList.eCategory.CharacterBlue:
					filter.attributeFilter = AttributeFilter.Blue;
					break;
				case DataList.eCategory.CharacterGreen:
					filter.attributeFilter = AttributeFilter.Green;
					break;
				case DataList.eCategory.CharacterYellow:
					filter.attributeFilter = AttributeFilter.Yellow;
					break;
				case DataList.eCategory.CharacterPurple:
					filter.attributeFilter = AttributeFilter.Purple;
					break;
				}
				// Attack types other than Type1 to Type5 leave attackTypeFilter at 0, which fails
				// the attack type test whenever the extra filter is enabled.
				switch (UnitIcon.GetAttackType(UnitInfo))
				{
				case UnitIcon.eAttackType.Type1:
					filter.attackTypeFilter = AttackTypeFilter.Slash;
					break;
				case UnitIcon.eAttackType.Type2:
					filter.attackTypeFilter = AttackTypeFilter.Pierce;
					break;
				case UnitIcon.eAttackType.Type3:
					filter.attackTypeFilter = AttackTypeFilter.Blow;
					break;
				case UnitIcon.eAttackType.Type4:
					filter.attackTypeFilter = AttackTypeFilter.Distant;
					break;
				case UnitIcon.eAttackType.Type5:
					filter.attackTypeFilter = AttackTypeFilter.Magic;
					break;
				}
				// Each slot adds its bit, and unrecognised ids add nothing; species1 = 1 with
				// species2 = 5 gives Human | DeadlySins = 33.
				filter.speciesFilter |= UnitSort.GetSpeciesType(UnitInfo.species1);
				filter.speciesFilter |= UnitSort.GetSpeciesType(UnitInfo.species2);
				filter.speciesFilter |= UnitSort.GetSpeciesType(UnitInfo.species3);
				// A unit with no recognised species is tagged Other so that a species filter can
				// still select it.
				if (filter.speciesFilter == 0)
				{
					filter.speciesFilter = SpeciesFilter.Other;
				}

			}
		}
	};

	[Flags]
	public enum AttributeFilter
	{
		/// <summary>
		/// Each colour is a single bit so a request can combine several; All = 31 is the five bits
		/// together.
		/// </summary>
		Red = 1,
		Blue = 2,
		Green = 4,
		Yellow = 8,
		Purple = 16,
		All = 31
	}

	[Flags]
	public enum AttackTypeFilter
	{
		/// <summary>
		/// Single-bit values like the attribute mask; All = 31 selects all five attack types.
		/// </summary>
		Slash = 1,
		Pierce = 2,
		Blow = 4,
		Distant = 8,
		Magic = 16,
		All = 31
	}

	[Flags]
	public enum SpeciesFilter
	{
		/// <summary>
		/// All = 2047 is the OR of the eleven single bits from 1 to 1024.
		/// </summary>
		Human = 1,
		Fairy = 2,
		Giant = 4,
		Demon = 8,
		Other = 16,
		DeadlySins = 32,	// 大罪の戦士
		HolyKnight = 64,	// 聖騎士団
		Royal = 128,		// 王家
		KingdomKnight = 256,// 王国兵
		Event = 512,		// イベント種族 イベント専用の種族を 8～99まで用意しています 表示的にはそれぞれ違う種族として表示される
		KnightKing = 1024,	// 仮面の王
		All = 2047
	}

	public enum eSpeciesFilter
	{
		Filter_Species1,
		Filter_Species2,
		Filter_Species3
	}

	/// <summary>
	/// Serves both as a unit's own masks and as the requested masks; a test passes when the two
	/// share at least one bit.
	/// </summary>
	public struct FilterParam
	{
		public AttributeFilter attributeFilter;
		public AttackTypeFilter attackTypeFilter;
		public SpeciesFilter speciesFilter;
	}

	/// <summary>
	/// ソート条件
	/// </summary>
	public class SortParam
	{
		public Utility.SortOrder sortOrder;
		public SortType sortType;
		public FilterParam filter;
		/// <summary>
		/// When false, CalcSortFilter checks only the attribute mask and ignores the attack type
		/// and species masks.
		/// </summary>
		public bool enableFilter;
	};

	/// <summary>
	/// Maps a species id to one SpeciesFilter bit. Ids 1 to 7, 102 and 200 have their own bits, and
	/// every id from 8 to 99 shares Event. Anything else, including 0, yields 0, which CalcFilter
	/// treats as no species.
	/// </summary>
	public static SpeciesFilter GetSpeciesType(int species)
	{
		switch (species)
		{
		case 1:
			return SpeciesFilter.Human;
		case 2:
			return SpeciesFilter.Fairy;
		case 3:
			return SpeciesFilter.Giant;
		case 4:
			return SpeciesFilter.Demon;
		case 5:
			return SpeciesFilter.DeadlySins;
		case 6:
			return SpeciesFilter.HolyKnight;
		case 7:
			return SpeciesFilter.Royal;
		case 102:
			return SpeciesFilter.KingdomKnight;
		case 200:
			return SpeciesFilter.KnightKing;
		}
		if (species >= 8 && species <= 99)
		{
			return SpeciesFilter.Event;
		}
		return 0;
	}

	/// <summary>
	/// ソートとフィルタをかけます
	/// </summary>
	/// <param name="dataList"></param>
	/// <param name="param"></param>
	/// <returns></returns>
	public static List<UnitDataResource> CalcSortFilter(
		List<UnitDataResource> dataList,
		SortParam param,
		Dictionary<long, INetReqMypages_getAsyncMypageData.SEquip> equipList,
		Func<UnitDataResource, bool> filterFunc = null,
		eAttribute selectAttribute = eAttribute.None
		)
	{
		List<UnitSort.UnitDataResource> result = new List<UnitSort.UnitDataResource>();
		foreach (UnitSort.UnitDataResource item in dataList)
		{
			// The attribute test runs whether or not enableFilter is set.
			if ((item.filter.attributeFilter & param.filter.attributeFilter) == 0)
			{
				continue;
			}
			if (param.enableFilter)
			{
				if ((item.filter.attackTypeFilter & param.filter.attackTypeFilter) == 0)
				{
					continue;
				}
				if ((item.filter.speciesFilter & param.filter.speciesFilter) == 0)
				{
					continue;
				}
			}
			// The optional caller predicate runs after the mask tests, so it sees only items that
			// already passed them.
			if (filterFunc != null && (filterFunc(item) == false))
			{
				continue;
			}
			result.Add(item);
		}

		// The sorter keeps a reference to result rather than a copy, so the reordering done by
		// SortCommon is visible in the list returned here.
		UnitSort sorter = new UnitSort();
		sorter.SetUnitList(result);
		sorter.SetEquipList(equipList);
		// selectAttribute matters only for SortType.GrantExp.
		sorter.Sort(param.sortType, selectAttribute, param.sortOrder);
		return result;
    }

	/// <summary>
	/// ソート用データ
	/// </summary>
	public class SortData
	{
		public UnitDataResource					Unit;
		public INetReqMypages_getAsyncMypageData.SEquip[]		Equip;

		public string szSortId;	// ソートに使用する数値を文字列にしたもの

		/// <summary>
		/// Each stat is computed lazily and then cached. A value of 0 or below means not yet
		/// computed, so a stat whose real value is 0 or below is recomputed on every read. Equip
		/// should be set before the first read, since it feeds the calculation.
		/// </summary>
		private	int	hp_;
		public	int hp {
			get {
				if( hp_ <= 0 ) {
					hp_ = GameManager.getUnitHp( Unit.UnitInfo, Equip, 1.0f );
				}
				return hp_;
			}
		}

		private	int	atk_;
		public	int atk {
			get {
				if( atk_ <= 0 ) {
					atk_ = GameManager.getUnitAtk( Unit.UnitInfo, Equip, 1.0f );
				}
				return atk_;
			}
		}

		private	int	def_;
		public	int def {
			get {
				if( def_ <= 0 ) {
					def_ = GameManager.getUnitDef( Unit.UnitInfo, Equip, 1.0f );
				}
				return def_;
			}
		}

		private	int	rec_;
		public	int rec {
			get {
				if( rec_ <= 0 ) {
					rec_ = GameManager.getUnitRec( Unit.UnitInfo, Equip, 1.0f );
				}
				return rec_;
			}
		}

		/// <summary>
		/// Drops the attached equipment and marks all four cached stats stale with -1, so the next
		/// read recomputes them against whatever Equip holds by then.
		/// </summary>
		public void ResetEquip()
		{
			Equip = null;
			hp_ = -1;
			atk_ = -1;
			def_ = -1;
			rec_ = -1;
		}
	};

	/// <summary>
	/// Holds one wrapper per unit, in the same order as m_UnitList after SetUnitList; sorting
	/// reorders this list and then copies the order back.
	/// </summary>
	List<SortData>	m_UnitDataList;
	List<UnitDataResource>					m_UnitList;
	Dictionary<long, INetReqMypages_getAsyncMypageData.SEquip>	m_EquipList;

	public UnitSort()
	{
		m_UnitDataList = new List<SortData>();
	}

	/// <summary>
	/// Stores the caller's list by reference, which SortCommon later rewrites. Builds a fresh
	/// wrapper for each unit and attaches equipment if an equipment dictionary is already present.
	/// This must run before Sort, which rewrites m_UnitList.
	/// </summary>
	public void SetUnitList( List<UnitDataResource> in_UnitList )
	{
		if( m_UnitList == null )
		{
			m_UnitList = new List<UnitDataResource>();
		}
		m_UnitList = in_UnitList;
		m_UnitDataList.Clear();
		for( int i = 0; i < m_UnitList.Count; i++ )
		{
			SortData data = new SortData();
			data.Unit = m_UnitList[i];
			m_UnitDataList.Add( data );
		}
		UpdateEquip();
	}

	/// <summary>
	/// Stores the dictionary by reference and re-attaches equipment, so SetUnitList and
	/// SetEquipList can be called in either order.
	/// </summary>
	public void SetEquipList( Dictionary<long, INetReqMypages_getAsyncMypageData.SEquip> in_List )
	{
		m_EquipList = in_List;
		UpdateEquip();
	}

	/// <summary>
	/// Does nothing until an equipment dictionary is set. Otherwise it clears each wrapper's caches
	/// and gathers the equipment for every nonzero sequence id across the unit's equip_max slots. A
	/// slot id of 0 means empty. Every nonzero id must be a key in m_EquipList, or the indexer
	/// throws KeyNotFoundException.
	/// </summary>
	public void UpdateEquip()
	{
		if( m_UnitDataList == null || m_EquipList == null )
		{
			return;
		}
		foreach( SortData sortData in m_UnitDataList )
		{
			sortData.ResetEquip();
			List<INetReqMypages_getAsyncMypageData.SEquip>	equipList = new List<INetReqMypages_getAsyncMypageData.SEquip>();
			for( int i = 0; i < sortData.Unit.UnitInfo.equip_max; i++ )
			{
				if( sortData.Unit.UnitInfo.GetEquipSeqId( i ) != 0 ) {
					equipList.Add( m_EquipList[sortData.Unit.UnitInfo.GetEquipSeqId( i )] );
				}
			}
			sortData.Equip = equipList.ToArray();
		}
	}

	/// <summary>
	/// Returns the list given to SetUnitList, in sorted order once a sort has run.
	/// </summary>
	public List<UnitDataResource> GetUnitList()
	{
		return m_UnitList;
	}

	/// <summary>
	/// Routes a SortType to its sort method; MAX or an unlisted value leaves the list untouched.
	/// The attribute argument is passed on only for GrantExp.
	/// </summary>
	public void Sort( SortType in_SortType, eAttribute in_SelectUnitAttribute = eAttribute.None, Utility.SortOrder order = Utility.SortOrder.Asc )
	{
		switch( in_SortType )
		{
		case SortType.Rarity:
			SortRarity( order );
			break;
		case SortType.Cost:
			SortCost( order );
			break;
		case SortType.Attribute:
			SortAttribute( order );
			break;
		case SortType.Level:
			SortLevel( order );
			break;
		case SortType.Hp:
			SortHp( order );
			break;
		case SortType.Recover:
			SortRecover( order );
			break;
		case SortType.Attack:
			SortAttack( order );
			break;
		case SortType.Defense:
			SortDefense( order );
			break;
		case SortType.GrantExp:
			SortGrantExp( in_SelectUnitAttribute, order );
			break;
		case SortType.Get:
			SortGet( order );
			break;
		case SortType.AttackType:
			SortAttackType( order );
			break;
		}
	}

	/// <summary>
	/// Each SORT_ builder returns an array with the primary key first, in the caller's order,
	/// followed by further keys with fixed directions. Get order uses only unit_seq_id.
	/// </summary>
	static Utility.SortInst<SortData>[] SORT_GET(Utility.SortOrder order)
	{
		return new Utility.SortInst<SortData>[]
		{
			new Utility.SortInst<SortData>(CompareGetOrder, order),
		};
	}

	/// <summary>
	/// Attribute in the requested order, followed by rarity, unit id and sequence id, each
	/// descending.
	/// </summary>
	static Utility.SortInst<SortData>[] SORT_ATTRIBUTE(Utility.SortOrder order)
	{
		return new Utility.SortInst<SortData>[]
		{
			new Utility.SortInst<SortData>(CompareAttribute, order),
			new Utility.SortInst<SortData>(CompareRarity, Utility.SortOrder.Desc),
			new Utility.SortInst<SortData>(CompareUnitNo, Utility.SortOrder.Desc),
			new Utility.SortInst<SortData>(CompareGetOrder, Utility.SortOrder.Desc),
		};
	}

	/// <summary>
	/// This and the level, HP, attack, defence, recovery, charisma, equipment rarity and attack
	/// type builders share the same trailing keys: attribute ascending, then rarity, unit id and
	/// sequence id descending. Only the primary key changes between them.
	/// </summary>
	static Utility.SortInst<SortData>[] SORT_COST(Utility.SortOrder order)
	{
		return new Utility.SortInst<SortData>[]
		{
			new Utility.SortInst<SortData>(CompareCost, order),
			new Utility.SortInst<SortData>(CompareAttribute, Utility.SortOrder.Asc),
			new Utility.SortInst<SortData>(CompareRarity, Utility.SortOrder.Desc),
			new Utility.SortInst<SortData>(CompareUnitNo, Utility.SortOrder.Desc),
			new Utility.SortInst<SortData>(CompareGetOrder, Utility.SortOrder.Desc),
		};
	}

	static Utility.SortInst<SortData>[] SORT_LEVEL(Utility.SortOrder order)
	{
		return new Utility.SortInst<SortData>[]
		{
			new Utility.SortInst<SortData>(CompareLevel, order),
			new Utility.SortInst<SortData>(CompareAttribute, Utility.SortOrder.Asc),
			new Utility.SortInst<SortData>(CompareRarity, Utility.SortOrder.Desc),
			new Utility.SortInst<SortData>(CompareUnitNo, Utility.SortOrder.Desc),
			new Utility.SortInst<SortData>(CompareGetOrder, Utility.SortOrder.Desc),
		};
	}

	static Utility.SortInst<SortData>[] SORT_HP(Utility.SortOrder order)
	{
		return new Utility.SortInst<SortData>[]
		{
			new Utility.SortInst<SortData>(CompareHp, order),
			new Utility.SortInst<SortData>(CompareAttribute, Utility.SortOrder.Asc),
			new Utility.SortInst<SortData>(CompareRarity, Utility.SortOrder.Desc),
			new Utility.SortInst<SortData>(CompareUnitNo, Utility.SortOrder.Desc),
			new Utility.SortInst<SortData>(CompareGetOrder, Utility.SortOrder.Desc),
		};
	}

	static Utility.SortInst<SortData>[] SORT_ATTACK(Utility.SortOrder order)
	{
		return new Utility.SortInst<SortData>[]
		{
			new Utility.SortInst<SortData>(CompareAttack, order),
			new Utility.SortInst<SortData>(CompareAttribute, Utility.SortOrder.Asc),
			new Utility.SortInst<SortData>(CompareRarity, Utility.SortOrder.Desc),
			new Utility.SortInst<SortData>(CompareUnitNo, Utility.SortOrder.Desc),
			new Utility.SortInst<SortData>(CompareGetOrder, Utility.SortOrder.Desc),
		};
	}

	static Utility.SortInst<SortData>[] SORT_DEFENCE(Utility.SortOrder order)
	{
		return new Utility.SortInst<SortData>[]
		{
			new Utility.SortInst<SortData>(CompareDefense, order),
			new Utility.SortInst<SortData>(CompareAttribute, Utility.SortOrder.Asc),
			new Utility.SortInst<SortData>(CompareRarity, Utility.SortOrder.Desc),
			new Utility.SortInst<SortData>(CompareUnitNo, Utility.SortOrder.Desc),
			new Utility.SortInst<SortData>(CompareGetOrder, Utility.SortOrder.Desc),
		};
	}

	static Utility.SortInst<SortData>[] SORT_RECOVER(Utility.SortOrder order)
	{
		return new Utility.SortInst<SortData>[]
		{
			new Utility.SortInst<SortData>(CompareRecover, order),
			new Utility.SortInst<SortData>(CompareAttribute, Utility.SortOrder.Asc),
			new Utility.SortInst<SortData>(CompareRarity, Utility.SortOrder.Desc),
			new Utility.SortInst<SortData>(CompareUnitNo, Utility.SortOrder.Desc),
			new Utility.SortInst<SortData>(CompareGetOrder, Utility.SortOrder.Desc),
		};
	}

	/// <summary>
	/// No SortType value routes here; only SortCharisma uses this chain.
	/// </summary>
	static Utility.SortInst<SortData>[] SORT_CHARISMA(Utility.SortOrder order)
	{
		return new Utility.SortInst<SortData>[]
		{
			new Utility.SortInst<SortData>(CompareCharisma, order),
			new Utility.SortInst<SortData>(CompareAttribute, Utility.SortOrder.Asc),
			new Utility.SortInst<SortData>(CompareRarity, Utility.SortOrder.Desc),
			new Utility.SortInst<SortData>(CompareUnitNo, Utility.SortOrder.Desc),
			new Utility.SortInst<SortData>(CompareGetOrder, Utility.SortOrder.Desc),
		};
	}
	/// <summary>
	/// Rarity is the primary key here, so it is left out of the trailing keys.
	/// </summary>
	static Utility.SortInst<SortData>[] SORT_RARITY(Utility.SortOrder order)
	{
		return new Utility.SortInst<SortData>[]
		{
			new Utility.SortInst<SortData>(CompareRarity, order),
			new Utility.SortInst<SortData>(CompareAttribute, Utility.SortOrder.Asc),
			new Utility.SortInst<SortData>(CompareUnitNo, Utility.SortOrder.Desc),
			new Utility.SortInst<SortData>(CompareGetOrder, Utility.SortOrder.Desc),
		};
	}
	/// <summary>
	/// The exp comparator is built per call with the selected attribute captured; this chain has no
	/// rarity key.
	/// </summary>
	static Utility.SortInst<SortData>[] SORT_GRANT_EXP(eAttribute attribute, Utility.SortOrder order)
	{
		return new Utility.SortInst<SortData>[]
		{
			new Utility.SortInst<SortData>(CompareGrantExp(attribute), order),
			new Utility.SortInst<SortData>(CompareAttribute, Utility.SortOrder.Asc),
			new Utility.SortInst<SortData>(CompareUnitNo, Utility.SortOrder.Desc),
			new Utility.SortInst<SortData>(CompareGetOrder, Utility.SortOrder.Desc),
		};
	}
	/// <summary>
	/// No SortType value routes here; only SortEquipRarity uses it, ranking by the highest rarity
	/// among attached equipment.
	/// </summary>
	static Utility.SortInst<SortData>[] SORT_EQUIP_RARITY(Utility.SortOrder order)
	{
		return new Utility.SortInst<SortData>[]
		{
			new Utility.SortInst<SortData>(CompareEquipRarity, order),
			new Utility.SortInst<SortData>(CompareAttribute, Utility.SortOrder.Asc),
			new Utility.SortInst<SortData>(CompareRarity, Utility.SortOrder.Desc),
			new Utility.SortInst<SortData>(CompareUnitNo, Utility.SortOrder.Desc),
			new Utility.SortInst<SortData>(CompareGetOrder, Utility.SortOrder.Desc),
		};
	}

	static Utility.SortInst<SortData>[] SORT_ATTACK_TYPE(Utility.SortOrder order)
	{
		return new Utility.SortInst<SortData>[]
		{
			new Utility.SortInst<SortData>(CompareAttackType, order),
			new Utility.SortInst<SortData>(CompareAttribute, Utility.SortOrder.Asc),
			new Utility.SortInst<SortData>(CompareRarity, Utility.SortOrder.Desc),
			new Utility.SortInst<SortData>(CompareUnitNo, Utility.SortOrder.Desc),
			new Utility.SortInst<SortData>(CompareGetOrder, Utility.SortOrder.Desc),
		};
	}

	public void SortGet( Utility.SortOrder order )
	{
		SortCommon( SORT_GET(order) );
	}

	public void SortAttribute( Utility.SortOrder order )
	{
		SortCommon( SORT_ATTRIBUTE(order) );
	}

	public void SortCost( Utility.SortOrder order )
	{
		SortCommon( SORT_COST(order) );
	}

	public void SortLevel( Utility.SortOrder order )
	{
		SortCommon( SORT_LEVEL(order) );
	}

	public void SortHp( Utility.SortOrder order )
	{
		SortCommon( SORT_HP(order) );
	}

	public void SortAttack( Utility.SortOrder order )
	{
		SortCommon( SORT_ATTACK(order) );
	}

	public void SortDefense( Utility.SortOrder order )
	{
		SortCommon( SORT_DEFENCE(order) );
	}

	public void SortRecover( Utility.SortOrder order )
	{
		SortCommon( SORT_RECOVER(order) );
	}

	public void SortCharisma( Utility.SortOrder order )
	{
		SortCommon( SORT_CHARISMA(order) );
	}

	public void SortRarity( Utility.SortOrder order )
	{
		SortCommon( SORT_RARITY(order) );
	}

	public void SortGrantExp( eAttribute in_SelectUnitAttribute = eAttribute.None, Utility.SortOrder order = Utility.SortOrder.Asc )
	{
		SortCommon( SORT_GRANT_EXP(in_SelectUnitAttribute, order) );
	}

	public void SortEquipRarity( Utility.SortOrder order )
	{
		SortCommon( SORT_EQUIP_RARITY(order) );
	}

	public void SortAttackType(Utility.SortOrder order)
	{
		SortCommon(SORT_ATTACK_TYPE(order));
	}
	/// <summary>
	/// Sorts the wrappers, then clears the caller's list and appends each wrapped unit in the new
	/// order. Units not wrapped by the last SetUnitList would be lost from the list.
	/// </summary>
	private void SortCommon( Utility.SortInst<SortData>[] sortInst )
	{
		Utility.Sort( m_UnitDataList, sortInst );

		m_UnitList.Clear();
		for( int size = m_UnitDataList.Count, i = 0; i < size; i++ )
		{
			m_UnitList.Add( m_UnitDataList[i].Unit );
		}
	}

	/// <summary>
	/// Orders by unit_seq_id, the key used for acquisition order.
	/// </summary>
	private static int CompareGetOrder( SortData l, SortData r )
	{
		return l.Unit.UnitInfo.unit_seq_id.CompareTo( r.Unit.UnitInfo.unit_seq_id );
	}
	private static int CompareAttribute( SortData l, SortData r )
	{
		return l.Unit.UnitInfo.attribute.CompareTo( r.Unit.UnitInfo.attribute );
	}
	private static int CompareCost( SortData l, SortData r )
	{
		return l.Unit.UnitInfo.cost.CompareTo( r.Unit.UnitInfo.cost );
	}
	private static int CompareLevel( SortData l, SortData r )
	{
		return l.Unit.UnitInfo.lv.CompareTo( r.Unit.UnitInfo.lv );
	}
	/// <summary>
	/// Reading hp computes and caches the stat on first use, so the HP, attack, defence and
	/// recovery comparators trigger GameManager calculations during the sort itself.
	/// </summary>
	private static int CompareHp( SortData l, SortData r )
	{
		return l.hp.CompareTo( r.hp );
	}
	private static int CompareAttack( SortData l, SortData r )
	{
		return l.atk.CompareTo( r.atk );
	}
	private static int CompareDefense( SortData l, SortData r )
	{
		return l.def.CompareTo( r.def );
	}
	private static int CompareRecover( SortData l, SortData r )
	{
		return l.rec.CompareTo( r.rec );
	}
	private static int CompareCharisma( SortData l, SortData r )
	{
		return l.Unit.UnitInfo.charisma_lv.CompareTo( r.Unit.UnitInfo.charisma_lv );
	}
	private static int CompareRarity( SortData l, SortData r )
	{
		return l.Unit.UnitInfo.rarity.CompareTo( r.Unit.UnitInfo.rarity );
	}
	// 同じ属性のときは1.5倍
	private static Utility.SortInst<SortData>.CompareFunc CompareGrantExp( eAttribute in_SelectUnitAttribute )
	{
		return ( SortData l, SortData r ) => GrantExp( l, in_SelectUnitAttribute ).CompareTo( GrantExp( r, in_SelectUnitAttribute ) );
	}
	/// <summary>
	/// Starts from power_up_material_exp and scales it when the attribute matches, truncating
	/// toward zero: 101 becomes (int)151.5 = 151. With the default None, no unit matches unless its
	/// raw attribute is -1.
	/// </summary>
	private static int GrantExp( SortData data, eAttribute in_SelectUnitAttribute )
	{
		int exp = data.Unit.UnitInfo.power_up_material_exp;
		if( in_SelectUnitAttribute == ( eAttribute )data.Unit.UnitInfo.attribute )
		{
			exp = ( int )( exp * SAME_ATTRIBUTE_EXP_BONUS );
		}
		return exp;
	}

	private static int CompareEquipRarity( SortData l, SortData r )
	{
		return EquipRarity( l ).CompareTo( EquipRarity( r ) );
	}
	/// <summary>
	/// Returns the highest rarity among the attached equipment, or 0 when Equip is null or empty.
	/// </summary>
	private static int EquipRarity( SortData data )
	{
		int rarity = 0;
		if( data.Equip != null )
		{
			for( int i = 0; i < data.Equip.Length; i++ )
			{
				if( data.Equip[i].rarity > rarity )
				{
					rarity = data.Equip[i].rarity;
				}
			}
		}
		return rarity;
	}
	private static int CompareAttackType( SortData l, SortData r )
	{
		return l.Unit.UnitInfo.attackType.CompareTo( r.Unit.UnitInfo.attackType );
	}
	private static int CompareUnitNo(SortData l, SortData r)
	{
		return l.Unit.UnitInfo.unit_id.CompareTo( r.Unit.UnitInfo.unit_id );
	}

	/// <summary>
	/// Returns unit_seq_id boxed as IComparable; the accessors below follow the same pattern for
	/// the other sort keys.
	/// </summary>
	private static System.IComparable GetOrder( SortData in_UnitData )
	{
		return ( System.IComparable )in_UnitData.Unit.UnitInfo.unit_seq_id;
	}

	private static System.IComparable Attribute( SortData in_UnitData )
	{
		return ( System.IComparable )in_UnitData.Unit.UnitInfo.attribute;
	}

	private static System.IComparable Cost(SortData in_UnitData)
	{
		return ( System.IComparable )in_UnitData.Unit.UnitInfo.cost;
	}

	private static System.IComparable Level(SortData in_UnitData)
	{
		return ( System.IComparable )in_UnitData.Unit.UnitInfo.lv;
	}

	/// <summary>
	/// Reads the lazy hp property, so calling this also fills the cache; Attack, Defense and
	/// Recover behave the same way.
	/// </summary>
	private static System.IComparable Hp(SortData in_UnitData)
	{
		return ( System.IComparable )in_UnitData.hp;
	}

	private static System.IComparable Attack(SortData in_UnitData)
	{
		return ( System.IComparable )in_UnitData.atk;
	}

	private static System.IComparable Defense(SortData in_UnitData)
	{
		return ( System.IComparable )in_UnitData.def;
	}

	private static System.IComparable Recover(SortData in_UnitData)
	{
		return ( System.IComparable )in_UnitData.rec;
	}

	private static System.IComparable Charisma(SortData in_UnitData)
	{
		return ( System.IComparable )in_UnitData.Unit.UnitInfo.charisma_lv;
	}

	private static System.IComparable Rarity(SortData in_UnitData)
	{
		return ( System.IComparable )in_UnitData.Unit.UnitInfo.rarity;
	}

	/// <summary>
	/// Returns unit_id boxed as IComparable, matching the key used by CompareUnitNo.
	/// </summary>
	private static System.IComparable UnitNo(SortData in_UnitData)
	{
		return ( System.IComparable )in_UnitData.Unit.UnitInfo.unit_id;
	}
}
