/*
 * Fills a party confirmation panel for one party deck. It gathers the deck, supporter, unit list
 * and player cost limit from the owning screen through sendMessageScreen, then writes the skill
 * texts, sub-slot support labels, coloured cost, party number and one unit icon per slot.
 * initialize must run first: it registers the UI objects by name and loads the equipment map that
 * getSEquip reads, and only then calls setupParty. GetPartyList turns the raw data into a
 * seven-slot PartyData and, as a side effect, sets the cost-over flag and deck number that
 * setupParty and the public getters read. setupParty can be called again to rebuild the icons, and
 * release frees the texture handles collected by every build.
 */
using UnityEngine;
using System.Collections.Generic;
using Text = System.String;

public class objectQuestConfirmPartyPanel : Base2DObject
{
    /// <summary>
    /// The position of each name here equals the int value of the matching eUiObject member, so
    /// SkillText is "dcskill-expla_chk" and CharaIcon0 is "chara1". Both lists must keep the same
    /// order.
    /// </summary>
    readonly Text[] szUiObjectName = new Text[] {
        "dcskill-expla_chk",
        "frskill-expla_chk",
        "cost_chk",
        "cost-pt_chk",

        "party_chk",
        "party-nb_chk",
        "nofriend_chk",
        "nofriend-telop_chk",

        "chara1",
        "chara2",
        "chara3",
        "chara4",
        "chara5",
        "chara6",
        "chara7",

        "support1-expla_chk",
        "support2-expla_chk",
    };

    /// <summary>
    /// Maps a slot index from 0 to 6 to the UI object that parents that slot's icon.
    /// </summary>
    static eUiObject[] iconPos =
    {
        eUiObject.CharaIcon0,
        eUiObject.CharaIcon1,
        eUiObject.CharaIcon2,
        eUiObject.CharaIcon3,
        eUiObject.CharaIcon4,
        eUiObject.CharaIcon5,
        eUiObject.CharaIcon6,
    };

    /// <summary>
    /// Opacity given to the supporter skill text when the supporter is not a friend.
    /// </summary>
    const float NOT_FRIEND_SKILL_ALPHA = 0.5f;

    int partyId_;
    bool isCostOver_;
    int deckNo_;

    UnitIcon[] unitIconList_;	///< ユニットアイコン一覧

    Dictionary<long, INetReqMypages_getAsyncMypageData.SEquip> equipList_;

    /// <summary>
    /// Total number of parties, shown as the second number of the party number text.
    /// </summary>
    int NUM_PARTY;

    ResourceIdContainer resourceIdContainer_ = new ResourceIdContainer();

    public objectQuestConfirmPartyPanel(GameObject original, int partyId, int numParty)
    {
        partyId_ = partyId;
        NUM_PARTY = numParty;
        setRootGameObject(original);
        // The used name is built from the party id; for example, party id 2 gives "partyList_2".
        setUsedGameObjectName(original.name, "partyList_" + partyId_);
    }

    /// <summary>
    /// デッキ番号。
    /// </summary>
    public int deckNo
    {
        // Set by GetPartyList, so it holds the deck number only after setupParty has run.
        get { return deckNo_; }
    }

    /// <summary>
    /// パーティコスト。
    /// </summary>
    public bool isCostOver
    {
        // True when the summed own-unit cost is above the player's cost limit. Like deckNo, it is
        // valid only after setupParty.
        get
        {
            return isCostOver_;
        }
    }

    /// <summary>
    /// Slots 0 to 3 hold own units, slot 4 holds the supporter, and slots 5 and 6 hold the two sub
    /// units, for NUM_CHARA = 4 + 1 + 2 = 7 slots.
    /// </summary>
    public static int NUM_MY_CHARA { get { return 4; } }
    public static int NUM_FRIEND_CHARA { get { return 1; } }
    public static int NUM_CHARA { get { return 7; } }
    public static int SUPPORTER_PLACE { get { return 4; } }
    public static int NUM_ITEM { get { return 5; } }
    public static int CHARA_ICON_DEPTH { get { return 20; } }

    public static int NUM_SUB_CHARA { get { return 2; } }
    public static int SUB_PLACE_NO1 { get { return 5; } }
    public static int SUB_PLACE_NO2 { get { return 6; } }


    public override void initialize()
    {
        MessageManager manager = SystemManager.getMessageManager();
        base.initialize();
        // Must come before any getManageGameObject call, because eUiObject values are used as
        // indexes into the objects registered here.
        setupManageObjects(szUiObjectName);

        // Loaded before setupParty because getSEquip indexes this map by equipment id.
        equipList_ = sendMessageScreen(screenMyPage.eReceiveMessage.GetEquipmentList) as Dictionary<long, INetReqMypages_getAsyncMypageData.SEquip>;

        SetText(eUiObject.PartyCostText, manager.getMessage(EResourceMessage.START_AUTO, 163));
        SetText(eUiObject.PartyIdText, manager.getMessage(EResourceMessage.START_AUTO, 165));

        setupParty();
    }

    public override void _initialize()
    {
        base._initialize();
    }

    public override bool sendButtonMessage(InputReceiveParam pParam)
    {
        return base.sendButtonMessage(pParam);
    }

    public override void update()
    {
        base.update();
    }

    public override object messageCallback(object message, object[] args)
    {
        /* 受信処理 */
        return base.messageCallback(message, args);
    }

    public override void release()
    {
        // Frees every texture handle requested by CreateEmptyIcon and setupParty across all
        // builds.
        resourceIdContainer_.ReleaseResourceAll();
    }

    void SetText(eUiObject obj, Text text)
    {
        getManageGameObject((int)obj).GetComponent<UILabel>().text = text;
    }

    /// <summary>
    /// Builds a blank icon for an empty slot, with no texts, rarity or category, and the unit
    /// texture for image number 0. It is parented to the slot's position from iconPos.
    /// </summary>
    UnitIcon CreateEmptyIcon(int location)
    {
        UnitIcon newIcon = new UnitIcon();
        newIcon.SetUpperText(Text.Empty);
        newIcon.SetUnderText(Text.Empty);
        newIcon.SetUpperTextCount(0);
        newIcon.SetUnderTextCount(0);
        newIcon.SetRarity(0);
        newIcon.SetAppend(DataList.eAppendType.None);
        newIcon.SetCategory(DataList.eCategory.Empty, false);
        GameObject parent = getManageGameObject((int)iconPos[location]);
        newIcon.parentObject = parent;
        addObject(newIcon, Text.Empty);

        var szName = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_CharaUnitPng, 0);
        uint resourceId = resourceIdContainer_.Add(ResourceManager.requestLoadCache(szName, EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE, false));
        newIcon.SetTexture(resourceId);

        newIcon.setScale(UnitIcon.sizeNormal);
        newIcon.setDepthVal(CHARA_ICON_DEPTH);

        return newIcon;
    }

    public void setupParty()
    {
        // Marks earlier icons dead before rebuilding, so a repeated call replaces the icons
        // instead of adding to them.
        if (unitIconList_ != null)
        {
            foreach (var icon in unitIconList_)
                if (icon != null) icon.requestDead();
            unitIconList_ = null;
        }

        var manager = SystemManager.getMessageManager();
        // This call also refreshes isCostOver_, which the cost colour below depends on.
        var partyData = GetPartyList();

        if (partyData.leader != null)
        {
            SetText(eUiObject.SkillText, manager.getFormatMessage(EResourceMessage.START_AUTO
                , 161, GameManager.getLeaderSkillDescription(partyData.leader.leader_skill_id)));
        }
        else
        {
            SetText(eUiObject.SkillText, "!!ERROR!! Leader does not exist");
        }

        if (partyData.supporter != null)
        {
            SetText(eUiObject.FriendSkillText, manager.getFormatMessage(EResourceMessage.START_AUTO
                , 162, GameManager.getLeaderSkillDescription(partyData.supporter.leader_unit_data.leader_skill_id)));

            // is_friend is read as a flag. Nonzero shows the skill text at full opacity and hides
            // the no-friend notice; zero shows the notice and sets the skill text to
            // NOT_FRIEND_SKILL_ALPHA.
            if (partyData.supporter.is_friend != 0)
            {
                getManageGameObject((int)eUiObject.NoFriend).SetActive(false);
                getManageGameObject((int)eUiObject.FriendSkillText).GetComponent<UIWidget>().alpha = 1f;
            }
            else
            {
                getManageGameObject((int)eUiObject.NoFriend).SetActive(true);
                getManageGameObject((int)eUiObject.FriendSkillText).GetComponent<UIWidget>().alpha = NOT_FRIEND_SKILL_ALPHA;
                SetText(eUiObject.NoFriendSkillText, manager.getFormatMessage(EResourceMessage.START_AUTO
                    , 167));
            }
        }
        else
        {
            SetText(eUiObject.FriendSkillText, "!!ERROR!! Supporter does not exist");
        }

        // GetPartyList fills every slot, so this entry is set. The label is hidden only when no
        // unit sits in the first sub slot.
        if (partyData.unitList[SUB_PLACE_NO1] != null)
        {
            INetReqMypages_getAsyncMypageData.SUnit unit = partyData.unitList[SUB_PLACE_NO1].unit;
            if (unit == null)
            {
                setManageObjectVisible((int)eUiObject.SubLabel01, false);
            }
            else
            {
                Common.GlobalWork.SupportType supportType = (Common.GlobalWork.SupportType)unit.support_type;
                SetText(eUiObject.SubLabel01, manager.getMessage(EResourceMessage.SYSTEM, (int)Common.GlobalWork.GetSupportTypeMessageLabel(supportType)));
                setManageObjectVisible((int)eUiObject.SubLabel01, true);
            }
        }

        if (partyData.unitList[SUB_PLACE_NO2] != null)
        {
            INetReqMypages_getAsyncMypageData.SUnit unit = partyData.unitList[SUB_PLACE_NO2].unit;
            if (unit == null)
            {
                setManageObjectVisible((int)eUiObject.SubLabel02, false);
            }
            else
            {
                Common.GlobalWork.SupportType supportType = (Common.GlobalWork.SupportType)unit.support_type;
                SetText(eUiObject.SubLabel02, manager.getMessage(EResourceMessage.SYSTEM, (int)Common.GlobalWork.GetSupportTypeMessageLabel(supportType)));
                setManageObjectVisible((int)eUiObject.SubLabel02, true);
            }
        }

        // [rrggbb]...[-] is an NGUI label colour tag: red ff0000 when over the limit and 320000
        // otherwise. For example, cost 32 with limit 30 shows in red, while cost 30 with limit 30
        // does not.
        Text costText = partyData.cost.ToString();
        if (isCostOver_)
        {
            costText = "[ff0000]" + costText + "[-]";
        }
        else
        {
            costText = "[320000]" + costText + "[-]";
        }
        SetText(eUiObject.PartyCost, manager.getFormatMessage(EResourceMessage.START_AUTO, 164, costText, partyData.costMax));
        // The party id is zero-based, so it is shown plus one: party 0 of 5 reads as 1 and 5. It
        // uses the same message 164 as the cost line.
        SetText(eUiObject.PartyId, manager.getFormatMessage(EResourceMessage.START_AUTO, 164, partyId_ + 1, NUM_PARTY));


        unitIconList_ = new UnitIcon[NUM_CHARA];

        for (int i = 0; i < NUM_CHARA; ++i)
        {
            // An empty slot gets a placeholder icon, so each of the seven slots has an icon.
            var unitData = partyData.unitList[i].unit;
            if (unitData == null)
            {
                unitIconList_[i] = CreateEmptyIcon(i);
                continue;
            }

            var icon = new UnitIcon();
            icon.SetLongPressCallback(partyData.unitList[i]);
            GameObject parent = getManageGameObject((int)iconPos[i]);
            icon.parentObject = parent;
            addObject(icon, Text.Empty);
            unitIconList_[i] = icon;

            var szName = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_CharaUnitPng, unitData.image_no);
            uint resourceId = resourceIdContainer_.Add(ResourceManager.requestLoadCache(szName, EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE, false));

            icon.SetUnitData(unitData, Text.Empty, Text.Empty, true);
            icon.SetTexture(resourceId);

            icon.setScale(UnitIcon.sizeNormal);
            icon.setDepthVal(CHARA_ICON_DEPTH);

            // The supporter's equipment count comes from the supporter record. Other slots look up
            // their equipment through the deck entry for that unit and get no count when getSEquip
            // returns null.
            if (i == SUPPORTER_PLACE)
            {
                icon.SetEquip(partyData.supporter.equip_list.Length);
            }
            else
            {
                var equipList = getSEquip(partyData, unitData.unit_seq_id);
                if (equipList != null)
                {
                    icon.SetEquip(equipList.Length);
                }
            }

            // Sub slots are checked first, then the slot named by leader_location, then the
            // supporter slot. A slot matching several cases gets only the first mark in that
            // order.
            if (i == SUB_PLACE_NO1)
            {
                icon.SetMark(DataList.eMarkType.Sub1);
            }
            else if (i == SUB_PLACE_NO2)
            {
                icon.SetMark(DataList.eMarkType.Sub2);
            }
            else if (i == partyData.deck.leader_location)
            {
                icon.SetMark(DataList.eMarkType.Leader);
            }
            else if (i == SUPPORTER_PLACE
                  && partyData.supporter.is_friend != 0)
            {
                icon.SetMark(DataList.eMarkType.Friend);
            }
            else if (i == SUPPORTER_PLACE
                  && partyData.supporter.is_friend == 0)
            {
                icon.SetMark(DataList.eMarkType.Helper);
            }
            else
            {
                icon.SetMark(DataList.eMarkType.None);
            }

            if (i == SUPPORTER_PLACE)
            {
                // At slot 4 unitData is already the supporter's leader unit, so both branches pass
                // the same unit id there.
                icon.SetBoost(partyData.supporter.leader_unit_data.unit_id);
            }
            else
            {
                icon.SetBoost(unitData.unit_id);
            }
        }
    }

    /// <summary>
    /// Two-step lookup. It takes the unit_seq_id of the first deck entry at the given location,
    /// then returns the unit with that id. -1 marks that no deck entry was found, and null is
    /// returned if either step finds nothing.
    /// </summary>
    private INetReqMypages_getAsyncMypageData.SUnit GetUnit(List<INetReqMypages_getAsyncMypageData.SUnit> unitList, List<INetReqMypages_getSyncMypageData.SParty> partyDeckList, int location)
    {
        long unitId = -1;
        foreach (var party in partyDeckList)
        {
            if (party.location == location)
            {
                unitId = party.unit_seq_id;
                break;
            }
        }

        if (unitId != -1)
        {
            foreach (var unit in unitList)
            {
                if (unit.unit_seq_id == unitId)
                {
                    return unit;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Collects the equipment records of one deck unit, skipping equip_seq_id entries of -1. It
    /// returns null for a null party, a seq id of -1 or a unit not in the deck. An id missing from
    /// equipList_ makes the dictionary indexer throw.
    /// </summary>
    private INetReqMypages_getAsyncMypageData.SEquip[] getSEquip(PartyData partyData, long unit_seq_id)
    {
        if (partyData == null || unit_seq_id == -1)
        {
            return null;
        }

        List<INetReqMypages_getAsyncMypageData.SEquip> ret = new List<INetReqMypages_getAsyncMypageData.SEquip>();

        for (int i = 0; i < partyData.deck.partyList.Count; ++i)
        {
            if (partyData.deck.partyList[i].unit_seq_id == unit_seq_id)
            {
                for (int j = 0; j < partyData.deck.partyList[i].equip_seq_id.Length; ++j)
                {
                    if (partyData.deck.partyList[i].equip_seq_id[j] != -1)
                    {
                        ret.Add(equipList_[partyData.deck.partyList[i].equip_seq_id[j]]);
                    }
                }
                return ret.ToArray();
            }
        }
        return null;
    }

    /// <summary>
    /// 調整中のパーティの明細すべてを取得する
    /// </summary>
    /// <returns>調整中のパーティの明細</returns>
    private PartyData GetPartyList()
    {
        var playerData = sendMessageScreen(screenMyPage.eReceiveMessage.GetPlayerData) as INetReqMypages_getSyncMypageData.SPlayerData;

        PartyData ret = new PartyData();
        // partyId_ selects the deck from the screen's deck list, so it must be a valid index into
        // that list.
        ret.deck = (sendMessageScreen(screenMyPage.eReceiveMessage.GetPartyDeckList) as List<INetReqMypages_getSyncMypageData.SPartyDeck>)[partyId_];
        ret.supporter = sendMessageScreen(screenQuest.eReceiveMessage.GetSupporter) as INetReqMypages_getAsyncMypageData.SSupporter;

        List<INetReqMypages_getAsyncMypageData.SUnit> unitList = sendMessageScreen(screenMyPage.eReceiveMessage.GetUnitList)
                                                                 as List<INetReqMypages_getAsyncMypageData.SUnit>;
        ret.cost = 0;

        ret.unitList = new objectQuestConfirm.UnitIconCallbackData[NUM_CHARA];
        for (int i = 0; i < NUM_CHARA; ++i)
        {
            // The supporter slot takes the supporter's leader unit, is not marked as own, and is
            // left out of the cost total.
            if (i == SUPPORTER_PLACE)
            {
                ret.unitList[SUPPORTER_PLACE] = new objectQuestConfirm.UnitIconCallbackData();
                ret.unitList[SUPPORTER_PLACE].unit = ret.supporter.leader_unit_data;
                ret.unitList[SUPPORTER_PLACE].isOwn = false;
            }
            else
            {
                if (i == SUB_PLACE_NO1 || i == SUB_PLACE_NO2)
                {
                    // Sub slots read shifted deck locations: slot 5 reads location 4 + 5 - 5 = 4,
                    // and slot 6 reads location 4 + 6 - 5 = 5.
                    INetReqMypages_getAsyncMypageData.SUnit noSelectUnit = GetUnit(unitList, ret.deck.partyList,
                                                                                   SUPPORTER_PLACE + i - SUB_PLACE_NO1);
                    ret.unitList[i] = new objectQuestConfirm.UnitIconCallbackData();
                    ret.unitList[i].unit = noSelectUnit;
                    ret.unitList[i].isOwn = true;
                }
                else
                {
                    INetReqMypages_getAsyncMypageData.SUnit loadUnit = GetUnit(unitList, ret.deck.partyList, i);
                    ret.unitList[i] = new objectQuestConfirm.UnitIconCallbackData();
                    ret.unitList[i].unit = loadUnit;
                    ret.unitList[i].isOwn = true;
                }

                // Only own units with a unit add to the cost. For example, units costing 10, 8, 12
                // and 0 with one empty slot total 30.
                if (ret.unitList[i].unit != null)
                {
                    ret.cost += ret.unitList[i].unit.cost;
                }
            }
        }

        // leader_location is used directly as an index into the seven-slot array built above.
        ret.leader = ret.unitList[ret.deck.leader_location].unit;
        ret.costMax = playerData.cost;

        deckNo_ = ret.deck.deck_no;

        // A cost equal to the limit is not over; only a strictly greater total sets the flag.
        if (ret.cost > ret.costMax)
        {
            isCostOver_ = true;
        }
        else
        {
            isCostOver_ = false;
        }

        return ret;
    }

    /// <summary>
    /// Snapshot of one deck as shown: the seven slots, leader unit, deck, supporter, summed cost
    /// and cost limit.
    /// </summary>
    private class PartyData
    {
        public INetReqMypages_getAsyncMypageData.SUnit leader;
        public objectQuestConfirm.UnitIconCallbackData[] unitList;
        public INetReqMypages_getSyncMypageData.SPartyDeck deck;
        public INetReqMypages_getAsyncMypageData.SSupporter supporter;
        public int cost;
        public int costMax;
    }

    /// <summary>
    /// Values double as indexes into szUiObjectName; Max equals the number of names.
    /// </summary>
    enum eUiObject
    {
        SkillText = 0,
        FriendSkillText,
        PartyCostText,
        PartyCost,
        PartyIdText,
        PartyId,
        NoFriend,
        NoFriendSkillText,
        CharaIcon0,
        CharaIcon1,
        CharaIcon2,
        CharaIcon3,
        CharaIcon4,
        CharaIcon5,
        CharaIcon6,
        SubLabel01,
        SubLabel02,
        Max,
    };

}
