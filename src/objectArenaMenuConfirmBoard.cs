/*
 * Builds one party-deck panel for an arena confirmation screen: it shows the deck's member icons,
 * the two support units' type and element, the leader skill, the total cost against the player's
 * cost limit, and the panel's position among all parties. The host screen supplies the player
 * data, deck list, unit list and equipment map through sendMessageScreen. CreatePartyData turns
 * these into m_PartyData, which CreateIcon, WriteInit and the text getters then read. The update
 * loop moves through loading, showing, waiting and hiding steps; icon textures are tracked in
 * resourceIdContainer_ so that Load can wait for them and release can free them.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class objectArenaMenuConfirmBoard : Base2DObject
{
    /// <summary>
    /// Setup data from the creating screen: pCopy becomes the root object, LocalId picks the deck
    /// from the deck list and numbers the panel, and ConfirmScreen supplies the total party count.
    /// </summary>
    public class ReceiveInfo
    {
        public GameObject pCopy;
        public GameObject pParent;
        public int LocalId;
        public objectArenaMenuConfirm ConfirmScreen;
    }

    /// <summary>
    /// One slot of the party; unit stays null when no unit is placed at that location or its id
    /// isn't found in the unit list.
    /// </summary>
    public class UnitIconCallbackData
    {
        public INetReqMypages_getAsyncMypageData.SUnit unit;
        public bool isOwn;
    }
    /// <summary>
    /// unitList is indexed by eUnitPlace with six entries, and isCostOver is true only when cost is
    /// strictly greater than costMax.
    /// </summary>
    public class PartyData
    {
        public INetReqMypages_getAsyncMypageData.SUnit leader;
        public UnitIconCallbackData[] unitList;
        public INetReqMypages_getSyncMypageData.SPartyDeck deck;
        public int cost;
        public int costMax;
        public int deckNo;
        public bool isCostOver;
    }

    /// <summary>
    /// Each value is an index into szUiObjectName and into the managed object list, so the two must
    /// keep the same order.
    /// </summary>
    private enum EUiObject
    {
        UnitIcon0,
        UnitIcon1,
        UnitIcon2,
        UnitIcon3,
        SupportName0,
        SupportName1,
        SupportAttribute0,
        SupportAttribute1,
        LeaderSkill,
        Cost,
        Party,
        Max,
    };

    private struct UseUi
    {
        public UILabel SupportName0;
        public UILabel SupportName1;
        public UILabel LeaderSkill;
        public UILabel Cost;
        public UILabel Party;
    };

    private enum eStep
    {
        LoadInit = 0,
        Load,

        InInit,
        In,
        WaitInit,
        Wait,
        OutInit,
        Out,

        End,
    }

    /// <summary>
    /// Sub0 shares the value 4 with ActiveMax, so indices 0 to 3 are the active members, 4 and 5
    /// the support units, and MemberMax is 6.
    /// </summary>
    private enum eUnitPlace
    {
        Leader,
        Member1,
        Member2,
        Member3,
        ActiveMax,
        Sub0 = ActiveMax,
        Sub1,
        MemberMax,
    }

    private enum eUiSprite
    {
        Red,
        Blue,
        Green,
        Yellow,
        Purple,
    }

    /// <summary>
    /// Registered through setupManageObjects in initialize and then looked up by EUiObject index;
    /// the entry count must equal EUiObject.Max.
    /// </summary>
    private static readonly string[] szUiObjectName = new string[(int)EUiObject.Max]
        {
            "party-chara_1",
            "party-chara_2",
            "party-chara_3",
            "party-chara_4",
            "party-chara_sub1-type",
            "party-chara_sub2-type",
            "party-chara_sub1-ele",
            "party-chara_sub2-ele",
            "party-list_skill",
            "party-list_cost-count",
            "party-list_pt-num",
        };

    private enum eUiAnim { }
    private static readonly string[] szUiAnimName = new string[]
    {
    };

    /// <summary>
    /// Indexed directly by a unit's attribute value, so attribute 0 maps to the first entry and 4
    /// to the last; any other value would fall outside the array.
    /// </summary>
    private static readonly string[] szUiSpriteName = new string[]
        {
            "element-red",
            "element-blue",
            "element-green",
            "element-yellow",
            "element-purple",
        };


    private eStep m_Step;
    private UseUi m_UseUi;
    private ReceiveInfo m_ReceiveInfo;

    private PartyData m_PartyData;
    /// <summary>
    /// NGUI colour tags wrapped around the cost number in GetCostText; "[-]" there closes the tag.
    /// </summary>
    private const string COST_OVER_COLOR = "[ff0000]";
    private const string COST_SAFE_COLOR = "[320000]";

    /// <summary>
    /// Equipment keyed by equipment sequence id, fetched once in initialize and read by getSEquip
    /// when icons are built.
    /// </summary>
    private Dictionary<long, INetReqMypages_getAsyncMypageData.SEquip> equipList_;

    //---------------------------------------------------------------------------

    public objectArenaMenuConfirmBoard(ReceiveInfo in_Info)
    {
        // The root must be set before any managed object lookup. The used name is numbered from
        // one, so LocalId 0 gives "partyList_1".
        m_ReceiveInfo = in_Info;
        setRootGameObject(m_ReceiveInfo.pCopy);
        setUsedGameObjectName(m_ReceiveInfo.pCopy.name, "partyList_" + (m_ReceiveInfo.LocalId + 1));
    }

    //---------------------------------------------------------------------------

    public void TapIcon()
    {
        //無し
    }
    public void LongPressIcon()
    {
        //無し
    }

    //---------------------------------------------------------------------------

    public void BeginOut()
    {
        // Jumps straight to OutInit from any step, so the next update plays the out animation and
        // moves on to End.
        m_Step = eStep.OutInit;
    }

    public bool isEndOut()
    {
        return (m_Step == eStep.End);
    }

    //---------------------------------------------------------------------------

    public bool isEndIn()
    {
        // Relies on the enum order: true from WaitInit onward, including the out steps and End.
        return (m_Step > eStep.In);
    }

    public bool isEndInOutAnim()
    {
        // Always true, so the In and Out steps advance within the same update in which they are
        // reached.
        return true;
    }
    private List<UnitIcon> unitIconList_;

    //---------------------------------------------------------------------------

    /// <summary>
    /// 確認画面パーティ情報
    /// </summary>
    public void SetupParty()
    {
        // Rebuilds the party data and restarts at LoadInit, so the next update destroys the old
        // icons, builds new ones and rewrites all labels.
        CreatePartyData();
        m_Step = eStep.LoadInit;
    }
    public PartyData GetPartyData()
    {
        return m_PartyData;
    }

    //---------------------------------------------------------------------------

    public override void initialize()
    {
        base.initialize();
        // Must run before PickUseUi and every getManageGameObject call, which look up the objects
        // registered here by index.
        setupManageObjects(szUiObjectName);

        // Fetched before CreatePartyData and before the first update, because CreateIcon's
        // getSEquip indexes this map.
        equipList_ = sendMessageScreen(screenMyPage.eReceiveMessage.GetEquipmentList) as Dictionary<long, INetReqMypages_getAsyncMypageData.SEquip>;

        PickUseUi();
        StopBeginAnim();

        // WriteInit reads m_PartyData, so the party data has to exist before the labels are
        // written.
        CreatePartyData();

        WriteInit();

        setActiveFlag(true);

        m_Step = eStep.LoadInit;

    }

    public override void _initialize()
    {
        base._initialize();
    }

    private ResourceIdContainer resourceIdContainer_ = new ResourceIdContainer();
    public override void update()
    {
        base.update();

        eStep Old;
        // Steps run repeatedly in one frame until a step leaves m_Step unchanged. Once textures
        // are loaded, a single update can go from Load through InInit, In and WaitInit to Wait;
        // End sets nothing new, so the loop stops there.
        do
        {
            Old = m_Step;

            switch (m_Step)
            {
                case eStep.LoadInit:
                    CreateIcon();
                    m_Step = eStep.Load;
                    break;
                case eStep.Load:
                    // Waits on every texture that CreateIcon requested; the panel isn't filled and
                    // shown until all are loaded.
                    if (resourceIdContainer_.IsLoaded())
                    {
                        m_Step = eStep.InInit;
                    }
                    break;
                case eStep.InInit:
                    setActiveFlag(true);
                    // Labels are written again here, so party data changed through SetupParty is
                    // shown when the panel comes back in.
                    WriteInit();
                    PlayInAnim();
                    m_Step = eStep.In;
                    break;
                case eStep.In:
                    if (isEndInOutAnim() == true)
                    {
                        m_Step = eStep.WaitInit;
                    }
                    break;
                case eStep.WaitInit:
                    m_Step = eStep.Wait;
                    break;
                case eStep.Wait:
                    // isOut returns false, so Wait only ends when BeginOut sets OutInit from
                    // outside.
                    if (isOut() == true)
                    {
                        m_Step = eStep.OutInit;
                    }
                    break;
                case eStep.OutInit:
                    PlayOutAnim();
                    m_Step = eStep.Out;
                    break;
                case eStep.Out:
                    if (isEndInOutAnim() == true)
                    {
                        m_Step = eStep.End;
                    }
                    break;
                case eStep.End:
                    setActiveFlag(false);
                    break;
                default:
                    break;
            }
        }
        while (Old != m_Step);
    }

    public override void prepareDraw()
    {
        base.prepareDraw();
    }

    public override void prepareProg()
    {
        base.prepareProg();
    }

    public override bool dead()
    {
        bool isRet = base.dead();
        return isRet;
    }

    override public void release()
    {
        setActiveFlag(false);
        // Frees every texture loaded for the icons, including those from earlier CreateIcon runs,
        // before the base release.
        resourceIdContainer_.ReleaseResourceAll();
        base.release();
    }
    //---------------------------------------------------------------------------

    /// <summary>
    /// サポートタイプ取得
    /// </summary>
    /// <param name="in_Index"></param>
    /// <returns></returns>
    string GetSupportNameText(int in_Index)
    {
        // Support slots sit at index 4 and 5, so in_Index 0 reads slot 4. A slot with no unit
        // gives an empty label; otherwise the unit's support type is mapped to a system message
        // label.
        if (m_PartyData.unitList[(int)eUnitPlace.Sub0 + in_Index] == null) return "unit list null";
        INetReqMypages_getAsyncMypageData.SUnit unit = m_PartyData.unitList[(int)eUnitPlace.Sub0 + in_Index].unit;
        if (unit == null) return string.Empty;
        Common.GlobalWork.SupportType type = (Common.GlobalWork.SupportType)unit.support_type;
        return SystemManager.getMessageManager().getMessage(EResourceMessage.SYSTEM, (int)Common.GlobalWork.GetSupportTypeMessageLabel(type));

    }

    string GetLeaderSkillText()
    {
        // Takes the leader skill from the unit at the deck's leader location and puts its
        // description into the confirmation leader skill format.
        string txt = GameManager.getLeaderSkillDescription(m_PartyData.unitList[m_PartyData.deck.leader_location].unit.leader_skill_id);
        return SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, (int)mypageMessage.ELabels.QUEST_CONFIRM_LEADER_SKILL, new object[] { txt });
    }

    string GetCostText()
    {
        string color = COST_SAFE_COLOR;

        if (m_PartyData.isCostOver == true)
        {
            color = COST_OVER_COLOR;
        }

        // With cost 35 and costMax 30 this gives "[ff0000]35[-]"; the maximum is passed as a
        // separate format argument without a colour.
        string txt = color + m_PartyData.cost.ToString() + "[-]";

        return SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, (int)mypageMessage.ELabels.QUEST_CONFIRM_COST_VALUE, new object[] { txt, m_PartyData.costMax });
    }
    string GetPartyText()
    {
        // Passes the panel's one-based number and the confirmation screen's party count, so
        // LocalId 2 with five parties gives the arguments 3 and 5.
        return SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, (int)mypageMessage.ELabels.QUEST_CONFIRM_COST_VALUE, new object[] { (m_ReceiveInfo.LocalId + 1), m_ReceiveInfo.ConfirmScreen.GetNumParty() });
    }

    void CreatePartyData()
    {
        INetReqMypages_getSyncMypageData.SPlayerData playerData = sendMessageScreen(screenMyPage.eReceiveMessage.GetPlayerData) as INetReqMypages_getSyncMypageData.SPlayerData;

        m_PartyData = new PartyData();

        List<INetReqMypages_getSyncMypageData.SPartyDeck> partyDeckList = sendMessageScreen(screenMyPage.eReceiveMessage.GetPartyDeckList) as List<INetReqMypages_getSyncMypageData.SPartyDeck>;
        // LocalId is used directly as an index into the deck list, so the list must hold at least
        // LocalId + 1 decks.
        m_PartyData.deck = partyDeckList[m_ReceiveInfo.LocalId];

        List<INetReqMypages_getAsyncMypageData.SUnit> unitList = sendMessageScreen(screenMyPage.eReceiveMessage.GetUnitList) as List<INetReqMypages_getAsyncMypageData.SUnit>;

        m_PartyData.cost = 0;
        // All six places get an entry, including empty ones, so later code can read
        // unitList[i].unit without a null check on the entry.
        m_PartyData.unitList = new UnitIconCallbackData[6];
        for (int i = 0; i < 6; ++i)
        {
            if (i == (int)eUnitPlace.Sub0 || i == (int)eUnitPlace.Sub1)
            {
                // The index expression reduces to i, so support places use their own indices 4 and
                // 5 as deck locations, just like the active places.
                INetReqMypages_getAsyncMypageData.SUnit _unit = GetUnit(unitList, m_PartyData.deck.partyList, (int)eUnitPlace.Sub0 + i - (int)eUnitPlace.Sub0);
                m_PartyData.unitList[i] = new UnitIconCallbackData();
                m_PartyData.unitList[i].unit = _unit;
                m_PartyData.unitList[i].isOwn = true;
            }
            else
            {
                INetReqMypages_getAsyncMypageData.SUnit _unit = GetUnit(unitList, m_PartyData.deck.partyList, i);
                m_PartyData.unitList[i] = new UnitIconCallbackData();
                m_PartyData.unitList[i].unit = _unit;
                m_PartyData.unitList[i].isOwn = true;
            }

            // Empty places add nothing; for example, units costing 10, 12 and 8 in three places
            // give a cost of 30.
            if (m_PartyData.unitList[i].unit != null)
            {
                m_PartyData.cost += m_PartyData.unitList[i].unit.cost;
            }
        }
        // The leader is read from the slot chosen by the deck's leader location, after all six
        // slots are filled.
        m_PartyData.leader = m_PartyData.unitList[m_PartyData.deck.leader_location].unit;

        m_PartyData.costMax = playerData.cost;

        m_PartyData.deckNo = m_PartyData.deck.deck_no;

        // The check is strict, so a cost of 30 against a limit of 30 isn't over.
        if (m_PartyData.cost > m_PartyData.costMax)
        {
            m_PartyData.isCostOver = true;
        }
        else
        {
            m_PartyData.isCostOver = false;
        }
    }

    INetReqMypages_getAsyncMypageData.SUnit GetUnit(List<INetReqMypages_getAsyncMypageData.SUnit> unitList, List<INetReqMypages_getSyncMypageData.SParty> partyDeckList, int location)
    {
        // The value -1 means no party entry was found for this location, and then the unit list
        // isn't searched.
        long unit_seq_id = -1;
        foreach (INetReqMypages_getSyncMypageData.SParty data in partyDeckList)
        {
            // Only the first party entry with a matching location counts.
            if (data.location == location)
            {
                unit_seq_id = data.unit_seq_id;
                break;
            }
        }

        if (unit_seq_id != -1)
        {
            foreach (INetReqMypages_getAsyncMypageData.SUnit data in unitList)
            {
                if (data.unit_seq_id == unit_seq_id)
                {
                    return data;
                }
            }
        }
        // Reached when the location has no party entry or its unit sequence id isn't in the unit
        // list.
        return null;
    }

    INetReqMypages_getAsyncMypageData.SEquip[] getSEquip(List<INetReqMypages_getSyncMypageData.SParty> partyDeckList, int location)
    {
        List<INetReqMypages_getAsyncMypageData.SEquip> mypageSEquip = new List<INetReqMypages_getAsyncMypageData.SEquip>();

        foreach (INetReqMypages_getSyncMypageData.SParty data in partyDeckList)
        {
            if (data.location == location)
            {
                for (int i = 0; i < data.equip_seq_id.Length; i++)
                {
                    // An equipment id of -1 is an empty slot and is skipped; any other id must be
                    // a key in equipList_, or the Dictionary indexer throws KeyNotFoundException.
                    if (data.equip_seq_id[i] != -1)
                    {
                        mypageSEquip.Add(equipList_[data.equip_seq_id[i]]);
                    }
                }
                return mypageSEquip.ToArray();
            }
        }

        // With no party entry at this location the array is empty, so SetEquip receives 0.
        return mypageSEquip.ToArray();
    }

    void CreateIcon()
    {
        // Icons from an earlier run are marked for removal before new ones are made, so SetupParty
        // can rebuild without stacking icons.
        if (unitIconList_ != null)
        {
            foreach (UnitIcon unitIcon in unitIconList_)
            {
                if (unitIcon != null)
                {
                    unitIcon.requestDead();
                }
            }
            unitIconList_ = null;
        }

        unitIconList_ = new List<UnitIcon>();

        // Only the four active places get icons; places without a unit are skipped and keep their
        // target object empty.
        for (int i = 0; i < (int)eUnitPlace.ActiveMax; i++)
        {
            if (m_PartyData.unitList[i].unit == null) continue;
            //表示名作成
            string resourceName = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_CharaUnitPng, m_PartyData.unitList[i].unit.image_no);

            GameObject pCopy = getManageGameObject((int)EUiObject.UnitIcon0 + i);

            UnitIcon cIcon = new UnitIcon();

            //ここからデータをセットする
            //全てのcallbackにセットするのはめんどくさいので、listのデータ渡しておいて、タップされたタイミングでlistに渡す形にする。
            cIcon.SetTapCallback(m_PartyData.unitList[i].unit.unit_seq_id);
            //長押しのcallbackにセット
            {
                // The icon stores the unit's ids for its tap and long-press callbacks instead of a
                // separate callback object for each icon.
                cIcon.SetLongPressCallback(m_PartyData.unitList[i].unit.unit_seq_id, m_PartyData.unitList[i].unit.unit_id);
            }

            cIcon.parentObject = pCopy;
            addObject(cIcon);

            cIcon.SetUnitData(m_PartyData.unitList[i].unit, "", "");
            cIcon.SetAppend(DataList.eAppendType.None);

            // The texture is registered in resourceIdContainer_, which the Load step polls and
            // release frees.
            uint id = resourceIdContainer_.Add(ResourceManager.requestLoadCache(resourceName, EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE));
            cIcon.SetTexture(id);

            // The icon takes its size and depth from the placeholder widget it is attached to;
            // without a widget it falls back to 94 by 94 at depth 50.
            UIWidget widget = pCopy.GetComponent<UIWidget>();
            if (null != widget)
            {
                cIcon.setScale(new Vector3(widget.width, widget.height, 1f));
                cIcon.setDepthVal(widget.depth);
            }
            else
            {
                cIcon.setScale(new Vector3(94, 94, 1f));
                cIcon.setDepthVal(50);
            }

            if (i == (int)eUnitPlace.Sub0)
            {
                cIcon.SetMark(DataList.eMarkType.Sub1);
            }
            else if (i == (int)eUnitPlace.Sub1)
            {
                cIcon.SetMark(DataList.eMarkType.Sub2);
            }
            else if (i == m_PartyData.deck.leader_location)
            {
                cIcon.SetMark(DataList.eMarkType.Leader);
            }
            else
            {
                cIcon.SetMark(DataList.eMarkType.None);
            }

            {
                cIcon.SetBoost(m_PartyData.unitList[i].unit.unit_id);
            }

            // The equipment count shown on the icon comes from the deck's party entry at the same
            // location.
            INetReqMypages_getAsyncMypageData.SEquip[] equip = getSEquip(m_PartyData.deck.partyList, i);

            cIcon.SetEquip(equip.Length);

            unitIconList_.Add(cIcon);
        }
    }

    //---------------------------------------------------------------------------

    void PickUseUi()
    {
        // Each label comes from a managed object registered in initialize; an object without a
        // UILabel leaves that field null.
        m_UseUi.SupportName0 = getManageGameObject((int)EUiObject.SupportName0).GetComponent<UILabel>();
        m_UseUi.SupportName1 = getManageGameObject((int)EUiObject.SupportName1).GetComponent<UILabel>();
        m_UseUi.LeaderSkill = getManageGameObject((int)EUiObject.LeaderSkill).GetComponent<UILabel>();
        m_UseUi.Cost = getManageGameObject((int)EUiObject.Cost).GetComponent<UILabel>();
        m_UseUi.Party = getManageGameObject((int)EUiObject.Party).GetComponent<UILabel>();
    }

    void StopBeginAnim()
    {
   
    }

    void WriteInit()
    {
    // テキストの設定
        m_UseUi.SupportName0.text = GetSupportNameText(0);
        m_UseUi.SupportName1.text = GetSupportNameText(1);
        m_UseUi.LeaderSkill.text = GetLeaderSkillText();
        m_UseUi.Cost.text = GetCostText();
        m_UseUi.Party.text = GetPartyText();

        // サポートタイプのスプライト
        if(m_PartyData.unitList[(int)eUnitPlace.Sub0].unit == null)
        {
            getManageGameObject((int)EUiObject.SupportAttribute0).SetActive(false);
        }else{
            getManageGameObject((int)EUiObject.SupportAttribute0).SetActive(true);
            Utility.setSpriteNo(getManageGameObject((int)EUiObject.SupportAttribute0), szUiSpriteName[m_PartyData.unitList[(int)eUnitPlace.Sub0].unit.attribute]);
        }
        if(m_PartyData.unitList[(int)eUnitPlace.Sub1].unit == null)
        {
            getManageGameObject((int)EUiObject.SupportAttribute1).SetActive(false);
        }else{
            getManageGameObject((int)EUiObject.SupportAttribute1).SetActive(true);
        Utility.setSpriteNo(getManageGameObject((int)EUiObject.SupportAttribute1), szUiSpriteName[m_PartyData.unitList[(int)eUnitPlace.Sub1].unit.attribute]);
        }
    }

    bool isOut()
    {
        bool isRet = false;

        return isRet;

    }


    string GetAnimName(eUiAnim in_Anim)
    {
        // Indexes szUiAnimName by the enum value; both are empty, so no value can be looked up.
        return szUiAnimName[(int)in_Anim];
    }
    void PlayInAnim()
    {

    }
    void PlayOutAnim()
    {

    }


    bool isEndAnim(GameObject in_Obj)
    {
        // A missing object or missing animation component counts as finished; otherwise it is
        // finished once the animation stops playing.
        if ((null != in_Obj) && (null != in_Obj.animation))
        {
            return (!in_Obj.animation.isPlaying);
        }
        return true;
    }

}
