/*
 * Builds and maintains the list of owned equipment that can be evolved, from the equipment
 * dictionary, item list, player data and evolve records given to the constructor. The constructor
 * indexes the evolve records by equipment_id and calls CreateEquipEvolveDataList. That method
 * drops equipment whose evolve is not yet opened or that has no evolve master, flags each
 * remaining entry with whether hawk soul and materials suffice, and sorts the result with
 * EquipSort. GetEvolutionData finds an entry by sequence id and expands it into an EquipEvolve
 * with owned and needed counts. Evolution applies a server result to the held collections and then
 * rebuilds the list.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 装飾具:育成
/// データ
/// </summary>
public class equipmentEvolutionData
{
    // 装備品リスト
    private Dictionary<long, INetReqMypages_getAsyncMypageData.SEquip> equipList_;
    // アイテムリスト
    private List<INetReqMypages_getAsyncMypageData.SItem> itemList_;
    // プレイヤー情報
    private INetReqMypages_getSyncMypageData.SPlayerData playerData_;
    // 表示対象の装備品リスト
    private List<EquipSort.DataResource> equipEvolveDataList_;
    // 育成情報
    private Dictionary<UInt64, INetReqMypages_getAsyncMypageData.SEquipEvolve> equipEvolve_;

    /// <summary>
    /// 特殊素材として使用可能な装備品リスト
    /// </summary>
    public class EquipList
    {
        /// <summary>
		/// 装備品育成マスター情報
		/// </summary>
        public MessageData.EquipEvolveMaster equipEvolveMaster;
        /// <summary>
        /// 育成できるか
        /// </summary>
        public bool isEvolve;
    }

    // 素材
    public struct EquipEvolveMaterial
    {
        /// <summary>
        /// Combined id: GetMasterTblUniqueID reads its table kind and GetUnitItemEquipId its item
        /// or equipment id.
        /// </summary>
        public UInt64 uniqueId;
        public int possessionNum;   // 所持数
        public int needNum;         // 必要数
        /// <summary>
        /// Example: 2 owned and 3 needed gives false. Slots that GetEvolutionData skips keep 0 for
        /// both counts, so they report true.
        /// </summary>
        public bool isHaveEnough
        {
            get { return possessionNum >= needNum; }
        }
        /// <summary>
        /// Set to the source equipment's plus only when this material is the same equipment as the
        /// one being evolved; otherwise 0.
        /// </summary>
        public int plus;
    }

    /// <summary>
    /// 育成情報
    /// </summary>
    public class EquipEvolve
    {
        // 育成先装備uid
        public UInt64 evolveEquipId;
        /// <summary>
        /// How many of the evolve target are already owned, counted by GetItemCount.
        /// </summary>
        public int possessionNum;   // 所持数
        /// <summary>
        /// Looked up again on every access from evolveEquipId, so nothing is cached.
        /// </summary>
        public MessageData.EquipmentMaster master
        {
            get
            {
                return GameManager.getEquipmentMaster
                    (Common.GlobalWork.GetUnitItemEquipId(evolveEquipId));
            }
        }
        /// <summary>
        /// Half the source's plus, rounded down by GetEvolvePlus.
        /// </summary>
        public int plus;
        public int hawk;
        /// <summary>
        /// Compares the required hawk soul with the player's hawk_sprit at the time
        /// GetEvolutionData runs.
        /// </summary>
        public bool isHaveEnoughHawk;
        /// <summary>
        /// Copied from the flag set in CreateEquipEvolveDataList, not recomputed.
        /// </summary>
        public bool isEvolve;
        /// <summary>
        /// Same length as the master's material_item_amount array; unused slots are left at default
        /// values with uniqueId 0.
        /// </summary>
        public EquipEvolveMaterial[] material;
    }


    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="equipList">装備品リスト</param>
    public equipmentEvolutionData(Dictionary<long, INetReqMypages_getAsyncMypageData.SEquip> equipList,
                            List<INetReqMypages_getAsyncMypageData.SEquipEvolve> equipEvolveList,
                            List<INetReqMypages_getAsyncMypageData.SItem> itemList,
                            INetReqMypages_getSyncMypageData.SPlayerData playerData)
    {
        // 装備品育成
        equipList_ = equipList;
        itemList_ = itemList;
        playerData_ = playerData;

        // Keyed by equipment_id, so when two records share an id the later one wins. A null list
        // leaves this empty, and all equipment is then treated as opened.
        equipEvolve_ = new Dictionary<UInt64, INetReqMypages_getAsyncMypageData.SEquipEvolve>();
        if (equipEvolveList != null)
        {
            foreach (INetReqMypages_getAsyncMypageData.SEquipEvolve evolve in equipEvolveList)
            {
                equipEvolve_[evolve.equipment_id] = evolve;
            }
        }

        // 装備品リスト作成
        CreateEquipEvolveDataList();
    }

    public static int GetEvolvePlus(int plus)
    {
        // Integer division truncates: plus 5 gives 2, and plus 1 gives 0.
        return plus / 2;
    }

    public int GetEquipMax()
    {
        return playerData_.equip_max;
    }

    public int GetEquipNum()
    {
        return equipList_.Count;
    }

    public int GetHawkNum()
    {
        return playerData_.hawk_sprit;
    }

    /// <summary>
    /// 装備品リストを返す
    /// </summary>
    /// <returns>装備品リスト</returns>
    public List<EquipSort.DataResource> GetEquipList()
    {
        // Returns the sorted list instance. Each rebuild replaces it, so a reference kept from an
        // earlier call goes stale after Evolution.
        return equipEvolveDataList_;
    }

    /// <summary>
    /// 指定した装備品の育成リストを取得
    /// </summary>
    /// <returns></returns>
    public EquipList GetEquipList(int index)
    {
        // Index into the sorted list; every entry's Obj is the EquipList that
        // CreateEquipEvolveDataList attached.
        return (EquipList)equipEvolveDataList_[index].Obj;
    }

    /// <summary>
    /// 装備品uidに対応する育成情報を取得
    /// </summary>
    /// <param name="equipSeqId"></param>
    /// <returns></returns>
    public EquipEvolve GetEvolutionData(long equipSeqId)
    {
        EquipSort.DataResource equip = null;
        // Linear search by sequence id; equipment filtered out of the list yields null.
        foreach (EquipSort.DataResource equipment in equipEvolveDataList_)
        {
            if (equipment.EquipInfo.equip_seq_id == equipSeqId)
            {
                equip = equipment;
                break;
            }
        }
        if (equip == null)
        {
            return null;
        }

        EquipList list = (EquipList)equip.Obj;

        MessageData.EquipEvolveMaster master = list.equipEvolveMaster;
        if (master == null)
        {
            return null;
        }

        EquipEvolve evolveData = new EquipEvolve();
        evolveData.evolveEquipId = master.evolve_equip_id;
        evolveData.possessionNum = GetItemCount(evolveData.evolveEquipId);
        evolveData.plus = GetEvolvePlus(equip.EquipInfo.plus);
        evolveData.hawk = master.hawk_soul;
        evolveData.isHaveEnoughHawk = evolveData.hawk <= playerData_.hawk_sprit;

        evolveData.isEvolve = list.isEvolve;

        evolveData.material = new EquipEvolveMaterial[master.material_item_amount.Length];
        for (int i = 0; i < master.material_item_amount.Length; i++)
        {
            // Amounts of zero or less mark unused slots, which are skipped and stay at default
            // values.
            if (master.material_item_amount[i] <= 0)
            {
                continue;
            }
            evolveData.material[i].uniqueId = master.material_item_id[i];
            evolveData.material[i].possessionNum = GetItemCount(evolveData.material[i].uniqueId);
            evolveData.material[i].needNum = master.material_item_amount[i];
            // When the material is the same equipment as the source, the source entry itself is
            // what Evolution removes, so its plus is carried into the material.
            evolveData.material[i].plus = 0;

            // 装備品だったら+を加算
            if (Common.GlobalWork.GetMasterTblUniqueID(master.material_item_id[i]) ==
                Common.GlobalWork.MasterTblUniqueID.Equip &&
                Common.GlobalWork.GetUnitItemEquipId(master.material_item_id[i]) == equip.EquipInfo.equipment_id)
            {
                evolveData.material[i].plus = equip.EquipInfo.plus;
            }
        }

        return evolveData;
    }

    /// <summary>
    /// uniqueIdのアイテムの所持数を返す
    /// </summary>
    /// <param name="uid">ユニークID</param>
    /// <returns>所持数</returns>
    private int GetItemCount(ulong uid)
    {
        // Zero means an empty slot and returns 0 without any lookup.
        if (uid == 0)
        {
            return 0;
        }
        int count = 0;

        ulong itemId = Common.GlobalWork.GetUnitItemEquipId(uid);

        switch (Common.GlobalWork.GetMasterTblUniqueID(uid))
        {
            // Only the first item entry with a matching item_id is added, because the loop breaks
            // after it.
            case Common.GlobalWork.MasterTblUniqueID.Item:
                foreach (INetReqMypages_getAsyncMypageData.SItem item in itemList_)
                {
                    if (item.item_id == itemId)
                    {
                        count += item.amount;
                        break;
                    }
                }
                break;

            // Counts one for each owned equipment with this equipment_id, so two copies give 2.
            // The source equipment itself is included in the count; other table kinds return 0.
            case Common.GlobalWork.MasterTblUniqueID.Equip:
                foreach (KeyValuePair<long, INetReqMypages_getAsyncMypageData.SEquip> pair in equipList_)
                {
                    if (pair.Value.equipment_id == itemId)
                    {
                        ++count;
                    }
                }
                break;
        }

        return count;
    }

    /// <summary>
    /// 装備品育成
    /// </summary>
    /// <param name="netEvolveEquip"></param>
    public void Evolution(INetReqBases_evolveEquipments netEvolveEquip)
    {
        // 育成装備品データを取得
        EquipSort.DataResource equip = null;
        foreach (EquipSort.DataResource equipment in equipEvolveDataList_)
        {
            if (equipment.EquipInfo.equip_seq_id == netEvolveEquip.equip_seq_id)
            {
                equip = equipment;
                break;
            }
        }

        EquipList list = (EquipList)equip.Obj;
        MessageData.EquipEvolveMaster master = list.equipEvolveMaster;

        // Hawk soul takes the server's returned value instead of being reduced locally.
        playerData_.hawk_sprit = netEvolveEquip._data.hawk_soul;

        for (int i = 0; i < master.material_item_amount.Length; i++)
        {
            if (master.material_item_amount[i] <= 0)
            {
                continue;
            }
            ulong uid = master.material_item_id[i];
            ulong itemId = Common.GlobalWork.GetUnitItemEquipId(uid);

            switch (Common.GlobalWork.GetMasterTblUniqueID(uid))
            {
                case Common.GlobalWork.MasterTblUniqueID.Item:
                    foreach (INetReqMypages_getAsyncMypageData.SItem item in itemList_)
                    {
                        if (item.item_id == itemId)
                        {
                            // Takes the needed amount off the stack and removes the stack at zero
                            // or below. The break that follows stops the foreach from advancing
                            // after the list has changed.
                            item.amount -= master.material_item_amount[i];
                            if (item.amount <= 0)
                            {
                                itemList_.Remove(item);
                            }
                            break;
                        }
                    }
                    break;

                case Common.GlobalWork.MasterTblUniqueID.Equip:
                    // Only the source equipment can be an equipment material; it is removed once
                    // whatever the amount, and any other equipment material is only logged.
                    if (equip.EquipInfo.equipment_id == itemId)
                    {
                        equipList_.Remove(equip.EquipInfo.equip_seq_id);
                    }
                    else
                    {
                        DebugLog.PrintError("Equipped with multiple does not support.", DebugLog.Category.ALL);
                    }
                    break;
            }
        }

        // 育成結果で装備品を上書き
        equipList_[netEvolveEquip._data.evolveEquip.equip_seq_id] = netEvolveEquip._data.evolveEquip;

        // 素材リストから消えるので育成リストも再作成
        CreateEquipEvolveDataList();
    }

    /// <summary>
    /// 装備品リスト作成
    /// </summary>
    private void CreateEquipEvolveDataList()
    {
        // Capacity is an upper bound, since some equipment is skipped.
        equipEvolveDataList_ = new List<EquipSort.DataResource>(equipList_.Count);

        foreach (KeyValuePair<long, INetReqMypages_getAsyncMypageData.SEquip> pair in equipList_)
        {
            // 装備品育成情報を取得
            INetReqMypages_getAsyncMypageData.SEquipEvolve equipEvolve;
            // A missing evolve record counts as opened; a positive open_evolve_sec means it is
            // still locked.
            if (equipEvolve_.TryGetValue(pair.Value.equipment_id, out equipEvolve) &&
                equipEvolve.open_evolve_sec > 0)
            {
                // まだ解放されていない
                continue;
            }

            // The master is keyed by the Equip-table unique id built from equipment_id; equipment
            // without one cannot be evolved.
            MessageData.EquipEvolveMaster master =
                GameManager.getEquipEvolveMaster(
                    Common.GlobalWork.GetUniqueId(Common.GlobalWork.MasterTblUniqueID.Equip,
                                                  pair.Value.equipment_id));
            if (master == null)
            {
                // 育成対象にならない
                continue;
            }

            // 装備品データ格納クラス作成
            EquipSort.DataResource equipData = new EquipSort.DataResource();
            EquipList list = new EquipList();
            equipData.Obj = list;
            equipData.EquipInfo = pair.Value;
            list.equipEvolveMaster = master;

            // Added before the checks, so equipment lacking hawk soul or materials is still
            // listed, with isEvolve left false.
            equipEvolveDataList_.Add(equipData);

            list.isEvolve = false;

            // 必要ホーク魂が足りているか
            if (playerData_.hawk_sprit < list.equipEvolveMaster.hawk_soul)
            {
                continue;
            }

            // 必要アイテムが足りているか
            bool isOK = true;
            // Zero-amount slots always pass, because a count is never below 0. Example: needing 3
            // and owning 2 fails the check.
            for (int i = 0; i < list.equipEvolveMaster.material_item_id.Length; i++)
            {
                // 育成による所持数確認(育成リストにある若返るなどの装備品)
                if (GetItemCount(list.equipEvolveMaster.material_item_id[i]) <
                    list.equipEvolveMaster.material_item_amount[i])
                {
                    isOK = false;
                    break;
                }
            }
            if (!isOK)
            {
                continue;
            }

            list.isEvolve = true;
        }

        // The sorter returns the list that replaces the field, so the stored order is the sorted
        // order.
        EquipSort equipSorter = new EquipSort();

        equipSorter.SetEquipList(equipEvolveDataList_);
        equipSorter.SortPub();

        equipEvolveDataList_ = equipSorter.GetEquipList();
    }
}
