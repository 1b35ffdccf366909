/*
 * Reorders a list of equipment entries by one of several criteria and writes the new order back
 * into that same list. SetEquipList wraps each DataResource in a SortData, and the wrappers carry
 * the derived keys the comparisons read. Sort or one of the public Sort methods picks a static
 * table of SortInst entries, each pairing a comparison with a direction. SortCommon passes the
 * wrapper list and that table to Utility.Sort, then refills the stored list in the new order.
 * SetEquipList must run before any sort, and because the stored list is the caller's own instance,
 * each sort reorders the caller's list in place.
 */
using UnityEngine;
using System.Collections.Generic;

public class EquipSort
{
	/// <summary>
	/// Pairs one equipment record with an extra object that rides along through sorting; nothing
	/// here reads Obj.
	/// </summary>
	public class DataResource
	{
		public INetReqMypages_getAsyncMypageData.SEquip EquipInfo;
		public object Obj;
	}
	/// <summary>
	/// Wrapper that the comparisons work on; Equip must be set before any key property is read.
	/// </summary>
	public class SortData
	{
		public DataResource Equip;


		/// <summary>
		/// Filled by the first read of equipMaster; if GameManager.getEquipmentMaster returns null,
		/// the lookup is repeated on every later read.
		/// </summary>
		MessageData.EquipmentMaster equipMaster_;
		public MessageData.EquipmentMaster equipMaster
		{
			get
			{
				if (equipMaster_ == null)
				{
					equipMaster_ = GameManager.getEquipmentMaster(Equip.EquipInfo.equipment_id);
				}
				return equipMaster_;
			}
		}

		/// <summary>
		/// Only the first element of each bonus array counts as the sort key; a null array yields
		/// 0, so an item without the bonus sorts as zero.
		/// </summary>
		public int hpUp { get { return Equip.EquipInfo.hp_up_params != null ? Equip.EquipInfo.hp_up_params[0] : 0; } }

		public int atkUp { get { return Equip.EquipInfo.atk_up_params != null ? Equip.EquipInfo.atk_up_params[0] : 0; } }

		public int defUp { get { return Equip.EquipInfo.def_up_params != null ? Equip.EquipInfo.def_up_params[0] : 0; } }

		public int recUp { get { return Equip.EquipInfo.rec_up_params != null ? Equip.EquipInfo.rec_up_params[0] : 0; } }

		/// <summary>
		/// True only for an exact match with EquipInfo.category; CompareTarget, CompareSkillGage
		/// and CompareSacredTreasures compare these results as bool keys.
		/// </summary>
		public bool CategoryCheck(int category)
		{
			return category == Equip.EquipInfo.category ? true : false;
		}
	}

	/// <summary>
	/// Values are matched against EquipInfo.icon_type by IconType; Sacred equals the 1000 threshold
	/// that IconTypeCategory treats specially.
	/// </summary>
	public enum eIconType
	{
		Cloak = 1,
		Bangle = 2,
		Shield = 3,
		Ring = 4,
		Earring = 6,
		MagicAmulet = 7,
		Amulet = 8,
		Mask = 9,
		Medal = 10,
		Jewel = 11,
		HonorMedal = 12,
		Sacred = 1000,
	};



	/// <summary>
	/// Category numbers tested through CategoryCheck to build the boolean primary keys of the
	/// Target, SkillGage and SacredTreasures sorts.
	/// </summary>
	public const int CATEGORY_MASK = 9;
	public const int CATEGORY_MEDAL = 12;
	public const int CATEGORY_SACRED_TREASURES = 100;

	/// <summary>
	/// Wrapper list that is actually sorted; it keeps its order between sorts, so each sort starts
	/// from the previous result.
	/// </summary>
	List<SortData> m_EquipDataList;
	/// <summary>
	/// Same instance the caller passed to SetEquipList; SortCommon clears and refills it.
	/// </summary>
	List<DataResource> m_EquipList;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public EquipSort()
	{
		m_EquipDataList = new List<SortData>();
	}

	/// <summary>
	/// 装備リストを設定
	/// </summary>
	/// <param name="in_EquipList"></param>
	public void SetEquipList(List<DataResource> in_EquipList)
	{
		if (m_EquipList == null)
		{
			m_EquipList = new List<DataResource>();
		}

		m_EquipList = in_EquipList;
		// Dropping the old wrappers also drops their cached master lookups, and the loop below
		// rebuilds one wrapper per entry in the same order as the new list.
		m_EquipDataList.Clear();
		for (int i = 0; i < m_EquipList.Count; i++)
		{
			SortData data = new SortData();
			data.Equip = m_EquipList[i];
			m_EquipDataList.Add(data);
		}
	}

	/// <summary>
	/// 装備リストを取得
	/// </summary>
	/// <returns></returns>
	public List<DataResource> GetEquipList()
	{
		// Returns the list passed to SetEquipList, which reflects the most recent sort.
		return m_EquipList;
	}

	/// <summary>
	/// ソート
	/// </summary>
	/// <param name="in_SortType"></param>
	public void Sort(EquipSortDialog.eEquipSortType in_SortType)
	{
		// A sort type with no case here leaves both lists untouched; SortSacredTreasures, SortId
		// and SortPub are reachable only by calling them directly.
		switch (in_SortType)
		{
			case EquipSortDialog.eEquipSortType.Get:					SortGet();					break;
			case EquipSortDialog.eEquipSortType.Rarity:					SortRarity();				break;
			case EquipSortDialog.eEquipSortType.HpUp:					SortHpUp();					break;
			case EquipSortDialog.eEquipSortType.AttackUp:				SortAttackUp();				break;
			case EquipSortDialog.eEquipSortType.DeffenceUp:				SortDeffenceUp();			break;
			case EquipSortDialog.eEquipSortType.RecoverUp:				SortRecoverUp();			break;
			case EquipSortDialog.eEquipSortType.CriticalUp:				SortCriticalUp();			break;
			case EquipSortDialog.eEquipSortType.Target:					SortTarget();				break;
			case EquipSortDialog.eEquipSortType.AddAbnormalState:		SortAddAbnormalState();		break;
			case EquipSortDialog.eEquipSortType.DeffenceAbnormalState:	SortDeffenceAbnormalState();break;
			case EquipSortDialog.eEquipSortType.Drop:					SortDrop();					break;
			case EquipSortDialog.eEquipSortType.HpRecover:				SortHpRecover();			break;
			case EquipSortDialog.eEquipSortType.SkillGage:				SortSkillGage();			break;
			case EquipSortDialog.eEquipSortType.Category:				SortCategory();				break;
		}
	}

	/// <summary>
	/// ソートしする
	/// </summary>
	public void SortGet()
	{
		SortCommon(SORT_GET);
	}

	/// <summary>
	/// ソートする
	/// </summary>
	public void SortRarity()
	{
		SortCommon(SORT_RARITY);
	}

	/// <summary>
	/// ソートする
	/// </summary>
	public void SortHpUp()
	{
		SortCommon(SORT_HP_UP);
	}

	/// <summary>
	/// ソートする
	/// </summary>
	public void SortAttackUp()
	{
		SortCommon(SORT_ATTACK_UP);
	}

	/// <summary>
	/// ソートする
	/// </summary>
	public void SortDeffenceUp()
	{
		SortCommon(SORT_DEFFENCE_UP);
	}

	/// <summary>
	/// ソートする
	/// </summary>
	public void SortRecoverUp()
	{
		SortCommon(SORT_RECOVER_UP);
	}

	/// <summary>
	/// ソートする
	/// </summary>
	public void SortCriticalUp()
	{
		SortCommon(SORT_CRITICAL_UP);
	}

	/// <summary>
	/// ソートする
	/// </summary>
	public void SortTarget()
	{
		SortCommon(SORT_TARGET);
	}

	/// <summary>
	/// ソートする
	/// </summary>
	public void SortAddAbnormalState()
	{
		SortCommon(SORT_ADD_ABNORMAL_STATE);
	}

	/// <summary>
	/// ソートする
	/// </summary>
	public void SortDeffenceAbnormalState()
	{
		SortCommon(SORT_DEFFENCE_ABNORMAL_STATE);
	}

	/// <summary>
	/// ソートする
	/// </summary>
	public void SortDrop()
	{
		SortCommon(SORT_DROP);
	}

	/// <summary>
	/// ソートする
	/// </summary>
	public void SortHpRecover()
	{
		SortCommon(SORT_HP_RECOVER);
	}

	/// <summary>
	/// ソートする
	/// </summary>
	public void SortSkillGage()
	{
		SortCommon(SORT_SKILL_GAUGE);
	}

	/// <summary>
	/// 聖宝ソート
	/// </summary>
	public void SortSacredTreasures()
	{
		SortCommon(SORT_SACRED_TREASURES);
	}

	/// <summary>
	/// ソートする
	/// </summary>
	public void SortCategory()
	{
		SortCommon(SORT_CATEGORY);
	}

	public void SortId()
	{
		SortCommon(SORT_ID);
	}

	public void SortPub()
	{
		SortCommon(SORT_PUB);
	}

	/// <summary>
	/// Each table lists its keys in priority order with a direction per key; this one uses get
	/// order alone, descending.
	/// </summary>
	static readonly Utility.SortInst<SortData>[] SORT_GET = new Utility.SortInst<SortData>[]
	{
		new Utility.SortInst<SortData>(CompareGetOrder, Utility.SortOrder.Desc),
	};

	/// <summary>
	/// Rarity descending first, then icon category, master sort_id and get order, which settle
	/// items of equal rarity.
	/// </summary>
	static readonly Utility.SortInst<SortData>[] SORT_RARITY = new Utility.SortInst<SortData>[]
	{
		new Utility.SortInst<SortData>(CompareRarity, Utility.SortOrder.Desc),
		new Utility.SortInst<SortData>(CompareIconTypeCategory, Utility.SortOrder.Asc),
		new Utility.SortInst<SortData>(CompareSortId, Utility.SortOrder.Asc),
		new Utility.SortInst<SortData>(CompareGetOrder, Utility.SortOrder.Desc),
	};

	/// <summary>
	/// Example: two items with hpUp 50, one with icon Cloak and one with Ring, tie on the first
	/// key; the Cloak check gives true against false, and with Desc the Cloak item comes first.
	/// </summary>
	static readonly Utility.SortInst<SortData>[] SORT_HP_UP = new Utility.SortInst<SortData>[]
	{
		new Utility.SortInst<SortData>(CompareHpUp, Utility.SortOrder.Desc),
		new Utility.SortInst<SortData>(CompareIconType(eIconType.Cloak), Utility.SortOrder.Desc),
		new Utility.SortInst<SortData>(CompareIconTypeCategory, Utility.SortOrder.Asc),
		new Utility.SortInst<SortData>(CompareRarity, Utility.SortOrder.Desc),
		new Utility.SortInst<SortData>(CompareSortId, Utility.SortOrder.Asc),
		new Utility.SortInst<SortData>(CompareGetOrder, Utility.SortOrder.Desc),
	};

	/// <summary>
	/// Same layout as the HP table: the attack bonus is the primary key, and Bangle icons lead
	/// among equal bonuses.
	/// </summary>
	static readonly Utility.SortInst<SortData>[] SORT_ATTACK_UP = new Utility.SortInst<SortData>[]
	{
		new Utility.SortInst<SortData>(CompareAttackUp, Utility.SortOrder.Desc),
		new Utility.SortInst<SortData>(CompareIconType(eIconType.Bangle), Utility.SortOrder.Desc),
		new Utility.SortInst<SortData>(CompareIconTypeCategory, Utility.SortOrder.Asc),
		new Utility.SortInst<SortData>(CompareRarity, Utility.SortOrder.Desc),
		new Utility.SortInst<SortData>(CompareSortId, Utility.SortOrder.Asc),
		new Utility.SortInst<SortData>(CompareGetOrder, Utility.SortOrder.Desc),
	};

	/// <summary>
	/// Defence bonus first, with Shield icons leading among equal values.
	/// </summary>
	static readonly Utility.SortInst<SortData>[] SORT_DEFFENCE_UP = new Utility.SortInst<SortData>[]
	{
		new Utility.SortInst<SortData>(CompareDeffenceUp, Utility.SortOrder.Desc),
		new Utility.SortInst<SortData>(CompareIconType(eIconType.Shield), Utility.SortOrder.Desc),
		new Utility.SortInst<SortData>(CompareIconTypeCategory, Utility.SortOrder.Asc),
		new Utility.SortInst<SortData>(CompareRarity, Utility.SortOrder.Desc),
		new Utility.SortInst<SortData>(CompareSortId, Utility.SortOrder.Asc),
		new Utility.SortInst<SortData>(CompareGetOrder, Utility.SortOrder.Desc),
	};

	/// <summary>
	/// Recovery bonus first, with Ring icons leading among equal values.
	/// </summary>
	static readonly Utility.SortInst<SortData>[] SORT_RECOVER_UP = new Utility.SortInst<SortData>[]
	{
		new Utility.SortInst<SortData>(CompareRecoverUp, Utility.SortOrder.Desc),
		new Utility.SortInst<SortData>(CompareIconType(eIconType.Ring), Utility.SortOrder.Desc),
		new Utility.SortInst<SortData>(CompareIconTypeCategory, Utility.SortOrder.Asc),
		new Utility.SortInst<SortData>(CompareRarity, Utility.SortOrder.Desc),
		new Utility.SortInst<SortData>(CompareSortId, Utility.SortOrder.Asc),
		new Utility.SortInst<SortData>(CompareGetOrder, Utility.SortOrder.Desc),
	};

	/// <summary>
	/// Critical bonus is read straight from cri_up_param rather than through a SortData property.
	/// </summary>
	static readonly Utility.SortInst<SortData>[] SORT_CRITICAL_UP = new Utility.SortInst<SortData>[]
	{
		new Utility.SortInst<SortData>(CompareCriticalUp, Utility.SortOrder.Desc),
		new Utility.SortInst<SortData>(CompareIconType(eIconType.Earring), Utility.SortOrder.Desc),
		new Utility.SortInst<SortData>(CompareIconTypeCategory, Utility.SortOrder.Asc),
		new Utility.SortInst<SortData>(CompareRarity, Utility.SortOrder.Desc),
		new Utility.SortInst<SortData>(CompareSortId, Utility.SortOrder.Asc),
		new Utility.SortInst<SortData>(CompareGetOrder, Utility.SortOrder.Desc),
	};

	/// <summary>
	/// The primary key is only a bool (category equals CATEGORY_MASK), so every item ties within
	/// two groups and the Mask icon key and the later keys decide the order inside each group.
	/// </summary>
	static readonly Utility.SortInst<SortData>[] SORT_TARGET = new Utility.SortInst<SortData>[]
	{
		new Utility.SortInst<SortData>(CompareTarget, Utility.SortOrder.Desc),
		new Utility.SortInst<SortData>(CompareIconType(eIconType.Mask), Utility.SortOrder.Desc),
		new Utility.SortInst<SortData>(CompareIconTypeCategory, Utility.SortOrder.Asc),
		new Utility.SortInst<SortData>(CompareRarity, Utility.SortOrder.Desc),
		new Utility.SortInst<SortData>(CompareSortId, Utility.SortOrder.Asc),
		new Utility.SortInst<SortData>(CompareGetOrder, Utility.SortOrder.Desc),
	};

	/// <summary>
	/// Abnormal grant parameter first, with MagicAmulet icons leading among equal values.
	/// </summary>
	static readonly Utility.SortInst<SortData>[] SORT_ADD_ABNORMAL_STATE = new Utility.SortInst<SortData>[]
	{
		new Utility.SortInst<SortData>(CompareAddAbnormalState, Utility.SortOrder.Desc),
		new Utility.SortInst<SortData>(CompareIconType(eIconType.MagicAmulet), Utility.SortOrder.Desc),
		new Utility.SortInst<SortData>(CompareIconTypeCategory, Utility.SortOrder.Asc),
		new Utility.SortInst<SortData>(CompareRarity, Utility.SortOrder.Desc),
		new Utility.SortInst<SortData>(CompareSortId, Utility.SortOrder.Asc),
		new Utility.SortInst<SortData>(CompareGetOrder, Utility.SortOrder.Desc),
	};

	/// <summary>
	/// Abnormal defence parameter first, with Amulet icons leading among equal values.
	/// </summary>
	static readonly Utility.SortInst<SortData>[] SORT_DEFFENCE_ABNORMAL_STATE = new Utility.SortInst<SortData>[]
	{
		new Utility.SortInst<SortData>(CompareDeffenceAbnormalState, Utility.SortOrder.Desc),
		new Utility.SortInst<SortData>(CompareIconType(eIconType.Amulet), Utility.SortOrder.Desc),
		new Utility.SortInst<SortData>(CompareIconTypeCategory, Utility.SortOrder.Asc),
		new Utility.SortInst<SortData>(CompareRarity, Utility.SortOrder.Desc),
		new Utility.SortInst<SortData>(CompareSortId, Utility.SortOrder.Asc),
		new Utility.SortInst<SortData>(CompareGetOrder, Utility.SortOrder.Desc),
	};

	/// <summary>
	/// Drop bonus first, with Medal icons leading among equal values.
	/// </summary>
	static readonly Utility.SortInst<SortData>[] SORT_DROP = new Utility.SortInst<SortData>[]
	{
		new Utility.SortInst<SortData>(CompareDrop, Utility.SortOrder.Desc),
		new Utility.SortInst<SortData>(CompareIconType(eIconType.Medal), Utility.SortOrder.Desc),
		new Utility.SortInst<SortData>(CompareIconTypeCategory, Utility.SortOrder.Asc),
		new Utility.SortInst<SortData>(CompareRarity, Utility.SortOrder.Desc),
		new Utility.SortInst<SortData>(CompareSortId, Utility.SortOrder.Asc),
		new Utility.SortInst<SortData>(CompareGetOrder, Utility.SortOrder.Desc),
	};

	/// <summary>
	/// HP recovery parameter first, with Jewel icons leading among equal values.
	/// </summary>
	static readonly Utility.SortInst<SortData>[] SORT_HP_RECOVER = new Utility.SortInst<SortData>[]
	{
		new Utility.SortInst<SortData>(CompareHpRecover, Utility.SortOrder.Desc),
		new Utility.SortInst<SortData>(CompareIconType(eIconType.Jewel), Utility.SortOrder.Desc),
		new Utility.SortInst<SortData>(CompareIconTypeCategory, Utility.SortOrder.Asc),
		new Utility.SortInst<SortData>(CompareRarity, Utility.SortOrder.Desc),
		new Utility.SortInst<SortData>(CompareSortId, Utility.SortOrder.Asc),
		new Utility.SortInst<SortData>(CompareGetOrder, Utility.SortOrder.Desc),
	};

	/// <summary>
	/// Like the Target table, the primary key is a bool on category (CATEGORY_MEDAL), and the
	/// HonorMedal icon key splits each group further.
	/// </summary>
	static readonly Utility.SortInst<SortData>[] SORT_SKILL_GAUGE = new Utility.SortInst<SortData>[]
	{
		new Utility.SortInst<SortData>(CompareSkillGage, Utility.SortOrder.Desc),
		new Utility.SortInst<SortData>(CompareIconType(eIconType.HonorMedal), Utility.SortOrder.Desc),
		new Utility.SortInst<SortData>(CompareIconTypeCategory, Utility.SortOrder.Asc),
		new Utility.SortInst<SortData>(CompareRarity, Utility.SortOrder.Desc),
		new Utility.SortInst<SortData>(CompareSortId, Utility.SortOrder.Asc),
		new Utility.SortInst<SortData>(CompareGetOrder, Utility.SortOrder.Desc),
	};

	/// <summary>
	/// Boolean key on CATEGORY_SACRED_TREASURES, with no per-icon key after it, unlike the other
	/// boolean-keyed tables.
	/// </summary>
	static readonly Utility.SortInst<SortData>[] SORT_SACRED_TREASURES = new Utility.SortInst<SortData>[]
	{
		new Utility.SortInst<SortData>(CompareSacredTreasures, Utility.SortOrder.Desc),
		new Utility.SortInst<SortData>(CompareIconTypeCategory, Utility.SortOrder.Asc),
		new Utility.SortInst<SortData>(CompareRarity, Utility.SortOrder.Desc),
		new Utility.SortInst<SortData>(CompareSortId, Utility.SortOrder.Asc),
		new Utility.SortInst<SortData>(CompareGetOrder, Utility.SortOrder.Desc),
	};

	/// <summary>
	/// Groups by the category GameManager returns for each equipment_id, ascending, then applies
	/// the shared trailing keys.
	/// </summary>
	static readonly Utility.SortInst<SortData>[] SORT_CATEGORY = new Utility.SortInst<SortData>[]
	{
		new Utility.SortInst<SortData>(CompareEquipTypeCategory, Utility.SortOrder.Asc),
		new Utility.SortInst<SortData>(CompareIconTypeCategory, Utility.SortOrder.Asc),
		new Utility.SortInst<SortData>(CompareRarity, Utility.SortOrder.Desc),
		new Utility.SortInst<SortData>(CompareSortId, Utility.SortOrder.Asc),
		new Utility.SortInst<SortData>(CompareGetOrder, Utility.SortOrder.Desc),
	};

	/// <summary>
	/// Equipment id ascending first; master sort_id is not among its keys.
	/// </summary>
	static readonly Utility.SortInst<SortData>[] SORT_ID = new Utility.SortInst<SortData>[]
	{
		new Utility.SortInst<SortData>(CompareEquipId, Utility.SortOrder.Asc),
		new Utility.SortInst<SortData>(CompareIconTypeCategory, Utility.SortOrder.Asc),
		new Utility.SortInst<SortData>(CompareRarity, Utility.SortOrder.Desc),
		new Utility.SortInst<SortData>(CompareGetOrder, Utility.SortOrder.Desc),
	};

	/// <summary>
	/// Every key here is ascending, so lower rarity and older get order come first, the reverse of
	/// the other tables.
	/// </summary>
	static readonly Utility.SortInst<SortData>[] SORT_PUB = new Utility.SortInst<SortData>[]
	{
		new Utility.SortInst<SortData>(CompareCategory, Utility.SortOrder.Asc),
		new Utility.SortInst<SortData>(CompareRarity, Utility.SortOrder.Asc),
		new Utility.SortInst<SortData>(CompareSortId, Utility.SortOrder.Asc),
		new Utility.SortInst<SortData>(CompareGetOrder, Utility.SortOrder.Asc),
	};

	/// <summary>
	/// Requires SetEquipList to have run first, since it clears and refills m_EquipList; the
	/// refilled list holds the same DataResource instances, only reordered.
	/// </summary>
	void SortCommon(Utility.SortInst<SortData>[] sortInst)
	{
		Utility.Sort<SortData>(m_EquipDataList, sortInst);

		m_EquipList.Clear();
		for(int i = 0, num = m_EquipDataList.Count; i < num; ++i)
		{
			m_EquipList.Add(m_EquipDataList[i].Equip);
		}
	}

	/// <summary>
	/// The comparison itself is ascending; the tables choose Desc to put a larger get_order_param
	/// first.
	/// </summary>
	static int CompareGetOrder(SortData l, SortData r)
	{
		return l.Equip.EquipInfo.get_order_param.CompareTo(r.Equip.EquipInfo.get_order_param);
	}

	public static int CompareRarity(SortData l, SortData r)
	{
		return l.Equip.EquipInfo.rarity.CompareTo(r.Equip.EquipInfo.rarity);
	}

	public static int CompareHpUp(SortData l, SortData r)
	{
		return l.hpUp.CompareTo(r.hpUp);
	}

	public static int CompareAttackUp(SortData l, SortData r)
	{
		return l.atkUp.CompareTo(r.atkUp);
	}

	public static int CompareDeffenceUp(SortData l, SortData r)
	{
		return l.defUp.CompareTo(r.defUp);
	}

	public static int CompareRecoverUp(SortData l, SortData r)
	{
		return l.recUp.CompareTo(r.recUp);
	}

	public static int CompareCriticalUp(SortData l, SortData r)
	{
		return l.Equip.EquipInfo.cri_up_param.CompareTo(r.Equip.EquipInfo.cri_up_param);
	}

	/// <summary>
	/// bool.CompareTo orders false before true, so with Desc the Mask-category items come first.
	/// </summary>
	public static int CompareTarget(SortData l, SortData r)
	{
		return l.CategoryCheck(CATEGORY_MASK).CompareTo(r.CategoryCheck(CATEGORY_MASK));
	}

	public static int CompareAddAbnormalState(SortData l, SortData r)
	{
		return l.Equip.EquipInfo.abnormal_grant_param.CompareTo(r.Equip.EquipInfo.abnormal_grant_param);
	}

	public static int CompareDeffenceAbnormalState(SortData l, SortData r)
	{
		return l.Equip.EquipInfo.abnormal_def_param.CompareTo(r.Equip.EquipInfo.abnormal_def_param);
	}

	public static int CompareDrop(SortData l, SortData r)
	{
		return l.Equip.EquipInfo.drop_up_param.CompareTo(r.Equip.EquipInfo.drop_up_param);
	}

	public static int CompareHpRecover(SortData l, SortData r)
	{
		return l.Equip.EquipInfo.hp_recover_param.CompareTo(r.Equip.EquipInfo.hp_recover_param);
	}

	public static int CompareSkillGage(SortData l, SortData r)
	{
		return l.CategoryCheck(CATEGORY_MEDAL).CompareTo(r.CategoryCheck(CATEGORY_MEDAL));
	}

	public static int CompareSacredTreasures(SortData l, SortData r)
	{
		return l.CategoryCheck(CATEGORY_SACRED_TREASURES).CompareTo(r.CategoryCheck(CATEGORY_SACRED_TREASURES));
	}

	/// <summary>
	/// Takes the category from a GameManager lookup by equipment_id, not from EquipInfo.category as
	/// CompareCategory does.
	/// </summary>
	public static int CompareEquipTypeCategory(SortData l, SortData r)
	{
		return GameManager.getEquipCategory(l.Equip.EquipInfo.equipment_id).CompareTo(GameManager.getEquipCategory(r.Equip.EquipInfo.equipment_id));
	}

	/// <summary>
	/// IconとRarityで並べ替えるとゲット順（Order Param）を保てないため、各ソートに利用
	///
	/// IconType.Sacred は 装備カテゴリの中でソートする。
	/// </summary>
	public static int CompareIconTypeCategory(SortData l, SortData r)
	{
		return IconTypeCategory(l).CompareTo(IconTypeCategory(r));
	}

	/// <summary>
	/// Maps icon_type 1000 and above to int.MinValue so that, with Asc, sacred items sort ahead of
	/// all others; e.g. icon types 12, 1000 and 3 end up ordered 1000, 3, 12.
	/// </summary>
	public static int IconTypeCategory(SortData data)
	{
		return data.Equip.EquipInfo.icon_type >= 1000 ? int.MinValue : data.Equip.EquipInfo.icon_type;
	}

	/// <summary>
	/// Builds a comparison that captures the requested icon type; the static tables call this once
	/// each when they are initialised.
	/// </summary>
	public static Utility.SortInst<SortData>.CompareFunc CompareIconType(eIconType in_IconType)
	{
		return (SortData l, SortData r) => { return IconType(l, in_IconType).CompareTo( IconType(r, in_IconType)); };
	}

	/// <summary>
	/// True only when icon_type equals the enum's numeric value exactly.
	/// </summary>
	public static bool IconType(SortData data, eIconType in_IconType)
	{
		return (int)in_IconType == data.Equip.EquipInfo.icon_type ? true : false;
	}

	public static int CompareEquipId(SortData l, SortData r)
	{
		return l.Equip.EquipInfo.equipment_id.CompareTo(r.Equip.EquipInfo.equipment_id);
	}

	/// <summary>
	/// Reading equipMaster here triggers the lazy master lookup for both items on first use.
	/// </summary>
	public static int CompareSortId(SortData l, SortData r)
	{
		return l.equipMaster.sort_id.CompareTo(r.equipMaster.sort_id);
	}

	/// <summary>
	/// Uses the category as stored on the equipment record; only the SORT_PUB table uses this
	/// comparison.
	/// </summary>
	public static int CompareCategory(SortData l, SortData r)
	{
		return l.Equip.EquipInfo.category.CompareTo(r.Equip.EquipInfo.category);
	}
}
