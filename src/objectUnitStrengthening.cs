/*
 * Runs the unit enhancement-synthesis panel. The player picks one base unit and up to five
 * material units from a sortable, filterable icon list, sees the projected level, level cap,
 * skill-up chance and cost, confirms, and a server request consumes the materials. update() drives
 * a step machine: load, slide-in, selection, confirmation dialog, network request, synthesis
 * effect, sort dialog and slide-out. sendButtonMessage and messageCallback only record presses or
 * route icon taps to the selection methods. The shared state is unitDataList_ (owned units),
 * unitDataIndexList_ (display position to unitDataList_ index), unitSetIndexList_ (per-unit
 * material order mark) and selectUnitDataList_ (six slots, slot 0 the base); every selection
 * change recomputes exp, cap gain and price and then rebuilds the icon list. initialize must run
 * before update, since it creates the lists and slots that the other methods index into.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 強化合成オブジェクト
/// </summary>
public class objectUnitStrengthening : Base2DObject
{
    //-----------------------------------------------
    // enum
    //-----------------------------------------------
    enum eUiObject
    {
        /// <summary>
        /// Each value is the index of the matching name in szUiObjectName and is passed to
        /// getManageGameObject. TabRed through TabAll must stay contiguous because tabToneChange
        /// loops over that range. BaseChara through SelectChara05 must stay contiguous because
        /// createUnitIcon adds the slot number to BaseChara.
        /// </summary>
        TabRed = 0,
        TabBlue,
        TabGreen,
        TabYellow,
        TabPurple,
        TabAll,
        Money,
        RequiredPrice,
        Warning,
        UnitNum,
        UnitMax,
        ScrollView,
        ScrollViewHit,
        ScrollBar,
        ScrollBarBg,
        ScrollBarBlock,
        SortText,
        BaseChara,
        SelectChara01,
        SelectChara02,
        SelectChara03,
        SelectChara04,
        SelectChara05,
        SelectChara01_Active,
        SelectChara02_Active,
        SelectChara03_Active,
        SelectChara04_Active,
        SelectChara05_Active,
        RunButton,
        SelectAllClearButton,
        AllClearButton,
        Status_Level,
        Status_MaxLevel,
        Status_NextLvExp,
        Status_SkillLevel,
        SkillUpMessage,
        Plate,
        Title,
        Parts,
        ExpGauge,

		/// <summary>
		/// Label shown only while the selected materials raise the base unit's level cap, that is
		/// while gainMaxLv_ is above 0.
		/// </summary>
		LimitUp,
		/// <summary>
		/// FilterOn and FilterOff are shown one at a time by SetFilterButton, following
		/// m_sortParam.enableFilter.
		/// </summary>
		FilterOn,
		FilterOff,
		FilterOnText,
		FilterOffText,
    }

    enum eStep
    {
        /// <summary>
        /// Steps in the order update() normally walks them: load, slide in, wait in Select for
        /// input, confirm in Dialog, send the request, play the synthesis effect, then return to
        /// Select. Sort is entered from Select while the sort dialog is open. OutInit and Out slide
        /// the panel away. End and NetError are terminal and do nothing.
        /// </summary>
        LoadInit = 0,
        Load,
        InInit,
        In,
        SelectInit,
        Select,
        DialogInit,
        Dialog,
        NetStrengtheningInit,
        NetStrengthening,
        RunEffectInit,
        RunEffect,
        RunEffectEnd,
        Sort,
        OutInit,
        Out,
        End,
        NetError,
    }

    enum eDialogResult
    {
        /// <summary>
        /// Result of waitDialog: Wait keeps update() in the Dialog step, Yes starts the request,
        /// and No returns to SelectInit.
        /// </summary>
        Wait = 0,
        Yes,
        No,
    }

    enum eDialog
    {
        SortSelect = 0,
    }

    //------------------------------------------------------
    // const
    //------------------------------------------------------
    const int NUM_FILTER_TAB = 6;
    /// <summary>
    /// One base slot plus five material slots; equals eSelectUnitId.MAX, the length of
    /// selectUnitDataList_.
    /// </summary>
    const int MAX_SELECT_UNIT = 6;
    const int MAX_SORT_TYPE = 10;
    /// <summary>
    /// Sentinel meaning no unit, used for slot UnitSeqId and UnitIndex values, empty party
    /// positions and entries of unitSetIndexList_.
    /// </summary>
    const int UNIT_NONE_INDEX = -1;
    const int NUM_ICON_SCROLL = 5;
    const float ICON_SIZE = 96.0f;
    const float ICON_OFFSET = 5.0f;
    const float SCROLL_SIZE_X = 640.0f;
    static readonly Vector2 SCROLL_VIEW_LEFT_TOP = new Vector2(-320.0f, 20.0f);
    /// <summary>
    /// Evaluates to 20 - 96 * 0.75 = -52, the y offset handed to DataList.SetupInfoSummary for the
    /// list.
    /// </summary>
    static readonly float START_OFFSET_Y = SCROLL_VIEW_LEFT_TOP.y - (ICON_SIZE * 0.75f);
    /// <summary>
    /// Scroll area from y -400 up to yMax 100. createUnitIconList and updateUnitIconList copy it
    /// and lower only yMin by SystemManager.GetScreenHeightScaleSize().
    /// </summary>
    static readonly Rect SCROLL_VIEW_USE_RECT = new Rect(-320.0f, -400.0f, 640.0f, 500.0f);
    static readonly Vector2 SCROLL_VIEW_POS = new Vector2(0.0f, 0.0f);

    //-----------------------------------------------
    // UIオブジェクト名
    //-----------------------------------------------
    static readonly string[] szUiObjectName = { 
		
		"kyouka_tab_button_tonedown_01",
		"kyouka_tab_button_tonedown_02",
		"kyouka_tab_button_tonedown_03",
		"kyouka_tab_button_tonedown_04",
		"kyouka_tab_button_tonedown_05",
		"kyouka_tab_button_tonedown_06",
        "kyouka_shoji_window_count_text",
        "kyouka_hitsuyou_window_count_text",
        "kyouka_tanren_text",
        "kyouka_window_02_text",
		"kyouka_window_03_text",
        "kyouka_tanren_scroll_view",
        "kyouka_tanren_scroll_view_hit",

        // スクロールバーマネージャー
        "kyouka_scroll_bar",
        "kyouka_scroll_bar_bg",
        "kyouka_scroll_bar_block",

        // ソートボタンのテキスト
        "kyouka_button_text",

        // 選択ユニットアイコン
        "kyouka_chara_01",
        "kyouka_chara_02",
        "kyouka_chara_03",
        "kyouka_chara_04",
        "kyouka_chara_05",
        "kyouka_chara_06",

        // 選択中Active
        "kyouka_chara_02_active_window",
        "kyouka_chara_03_active_window",
        "kyouka_chara_04_active_window",
        "kyouka_chara_05_active_window",
        "kyouka_chara_06_active_window",

        "kyouka_gosei_button",
        "kyouka_sentaku_clear_button",
		"kyouka_all_clear_button",

        "tanren_lv_count_01_text",
        "tanren_lv_count_02_text",
        "tanren_exp_count_text",
        "tanren_skill_count_text",
        "tanren_skill_text",

		"kyouka_tanren_plate",
        "kyouka_tanren_plate_text",
		"kyouka_tanren_parts",
        "kyouka_tanren_gauge_line",

        "kyouka_li,it_up_text",

		"kyouka_button_filter_on",
		"kyouka_button_filter_off",
		"button_filter_on_text",
		"button_filter_off_text",
	};

    //---------------------------------------------------
    // valuable
    //---------------------------------------------------
    private DataList dataList_ = null;
    /// <summary>
    /// NGUI scroll view on the ScrollView object. Every list rebuild calls ResetScroll on it, so
    /// icon taps save and restore its vertical scrollbar value.
    /// </summary>
    private UIScrollView uiScrollView_;
    /// <summary>
    /// Icon widget list built over dataList_. It is recreated when the candidate set changes;
    /// otherwise the old one only gets Setup again with a new dataList_.
    /// </summary>
    private UnitIconList unitIconList_ = null;
    /// <summary>
    /// Button pressed during the Select step. sendButtonMessage writes it and the next update()
    /// consumes it, resetting it to None.
    /// </summary>
    private eButtonLocalId selectButton_ = eButtonLocalId.None;
    private eStep step_ = eStep.LoadInit;

    // 所持ユニットデータリスト
    private List<UnitSort.UnitDataResource> unitDataList_;

    // ソート＆フィルタ済み所持ユニットデータ添え字リスト
    private List<int> unitDataIndexList_;

    // 強化合成選択データリスト
    private List<int> unitSetIndexList_;

    // パーティメンバーのユニットSeqIdリスト
    private List<long> unitPartyMemberList_;

    /// <summary>
    /// Unit capacity from player data, and also the base of the tap ids: list icons use ids below
    /// max(playerUnitMax_, unitDataList_.Count), and slot icons use that max plus the slot number.
    /// </summary>
    private int playerUnitMax_;
    /// <summary>
    /// Money shown on the panel and compared against requiredPrice_. After a successful synthesis
    /// it is set to the owning screen's money minus requiredPrice_.
    /// </summary>
    private int playerMoney_;
    /// <summary>
    /// Six slots indexed by eSelectUnitId, slot 0 the base and slots 1-5 the materials. Materials
    /// stay packed from slot 1 upward, so loops may stop at the first empty material slot.
    /// </summary>
    private SelectUnitData[] selectUnitDataList_;
    /// <summary>
    /// Skill level cap from the define data. A base already at this skill level gets no skill-up
    /// category.
    /// </summary>
    private int dfUnitSkillLvMax_;

    /// <summary>
    /// Mediator of the confirmation dialog. It is null when no warning needed a dialog, and
    /// waitDialog treats that as an immediate Yes.
    /// </summary>
    private CommonDialog.Mediator dialogMediator_;
    /// <summary>
    /// Object id of the open sort dialog; 0 when none is open.
    /// </summary>
    private uint m_sortDialog;

    /// <summary>
    /// Sort type, attribute filter and filter toggle, taken from Common.GlobalWork and shared with
    /// UnitSortDialog and UnitSort.CalcSortFilter.
    /// </summary>
    private UnitSort.SortParam m_sortParam;

    //----------------------------------------------------
    // Network
    //----------------------------------------------------
    private INetReqUnits_sacrifice netStrengthening_;

    //----------------------------------------------------
    // 強化合成
    //----------------------------------------------------
    private int gainExp_ = 0;           // 強化合成による素材の得られる経験値総量
    private int gainMaxLv_ = 0;         // 強化合成による素材の得られるレベル上限量
    private int requiredPrice_ = 0;     // 強化合成に必要な料金
    /// <summary>
    /// Seq ids of the materials that checkGainMaxLv counted toward gainMaxLv_, highest limit_lv
    /// first, stopping once the cap room is filled.
    /// </summary>
    private List<long> maxLvUpUnitSeqIdList_ = new List<long>();

    //----------------------------------------------------
    // オブジェクト
    //----------------------------------------------------
    private objectUnitSynthetic objSynthetic_ = null;       // 合成オブジェクト

    /// <summary>
    /// Set by the screen's Close message. Select and Sort then jump to OutInit, and Out ends
    /// without sending BackCategory.
    /// </summary>
    private bool forceClose_ = false;

    //----------------------------------------------------
    // 構造体
    //----------------------------------------------------
    public class SaleUnitIconData
    {
        public UnitIcon Icon;
        public uint resourceId;

        /// <summary>
        /// Kills the slot icon and releases the cached texture that createUnitIcon loaded for it.
        /// </summary>
        public void requestDead()
        {
            Icon.requestDead();
            ResourceManager.release(resourceId, true);
        }
    }

    /// <summary>
    /// Value type: reading an element of selectUnitDataList_ into a local gives a copy, so writes
    /// to the local do not reach the array. Slot updates therefore index the array directly.
    /// </summary>
    public struct SelectUnitData
    {
        /// <summary>
        /// 0 when the slot is empty, so checkGainMaxLv can query empty slots without a null check.
        /// </summary>
        public ulong UnitId { get { return Unit != null ? Unit.unit_id : 0; } }

        public long UnitSeqId;
        public INetReqMypages_getAsyncMypageData.SUnit Unit;
        /// <summary>
        /// Index into unitDataList_, not into the displayed order; UNIT_NONE_INDEX when the slot is
        /// empty.
        /// </summary>
        public int UnitIndex;
        public SaleUnitIconData Icon;
        /// <summary>
        /// Set for materials of rarity 3 or above; drives the star warning text and the rarity
        /// notice in the confirmation dialog.
        /// </summary>
        public bool isStar3Over; // 星3以上
    }
    enum eButtonLocalId
    {
        /// <summary>
        /// Values must match the local ids the UI buttons report in InputReceiveParam.iLocalId_.
        /// Back is 42, TabRed through AllClear follow as 43 to 51, Sort is 57 and FilterEnable is
        /// 71.
        /// </summary>
        None = 0,
        Back = 42,

        TabRed,
        TabBlue,
        TabGreen,
        TabYellow,
        TabPurple,
        TabAll,
        Run,
        SelectClear,
        AllClear,

        Sort = 57,
		FilterEnable = 71,
    }

    enum eSelectUnitId
    {
        /// <summary>
        /// Slot numbers in selectUnitDataList_. Slot n is also the n-th display object counted from
        /// BaseChara.
        /// </summary>
        Base = 0,
        Material_01,
        Material_02,
        Material_03,
        Material_04,
        Material_05,
        MAX
    }

    private class LvData
    {
        /// <summary>
        /// Projected base status filled by getLvData: the cap after the limit-up, the level after
        /// adding gainExp_, the total exp, and the exp needed at the current level.
        /// </summary>
        public int maxLv = 0;
        public int afterLv = 0;
        public int totalExp = 0;
        public int lvUpExp = 0;
    }

    enum eSkillUpCategory
    {
        /// <summary>
        /// Ordered by strength. getSkillUpText keeps the largest value found among the materials,
        /// so None &lt; Chance &lt; Confirmed must hold.
        /// </summary>
        None = 0,
        Chance,     // ベース
        Confirmed,  // ベース&カテゴリー
    }

    public override void initialize()
    {
        // Saved unit-screen settings are loaded before the sort parameter is read. release saves
        // them again through DataSave.
        base.initialize();
        Common.GlobalSave.LoadUnitScreen();
        m_sortParam = Common.GlobalWork.GetUnitSort();

        setActiveFlag(true);

        //-----------------------------------------
        // UIマネージャー
        //-----------------------------------------
        setupManageObjects(szUiObjectName);

        // Hides the shared parameter plate while this panel is open; release shows it again.
        sendMessageScreen(screenMyPage.eReceiveMessage.SetActiveParameterPlate, new object[] { false });

        //-----------------------------------------
        // プレイヤーデータ取得
        //-----------------------------------------
        INetReqMypages_getSyncMypageData.SPlayerData player_data = (INetReqMypages_getSyncMypageData.SPlayerData)sendMessageScreen( screenMyPage.eReceiveMessage.GetPlayerData );
        // マスタデータ取得
        INetReqMypages_getSyncMypageData.SDefine define_data = (INetReqMypages_getSyncMypageData.SDefine)sendMessageScreen( screenMyPage.eReceiveMessage.GetDefineData );
        // Player data, define data and, further down, the party deck list are fetched from the
        // owning screen through sendMessageScreen and cast to their expected types.
        dfUnitSkillLvMax_ = define_data.unit_skill_lv_max;


        //-------------------------------------------------
        // 初期化
        //-------------------------------------------------
        gainExp_ = 0;
        // The projected exp, cap gain and price start at zero and are recomputed on each selection
        // change.
        gainMaxLv_ = 0;
        maxLvUpUnitSeqIdList_.Clear();
        requiredPrice_ = 0;
        playerUnitMax_ = player_data.unit_max;
        playerMoney_ = player_data.money;

        // プレートアニメ停止
        getManageGameObject((int)eUiObject.Plate).animation.Stop();
        // Plate and Parts start stopped and hidden. LoadInit shows them and InInit plays their
        // slide-in.
        getManageGameObject((int)eUiObject.Parts).animation.Stop();

        getManageGameObject((int)eUiObject.Money).GetComponent<UILabel>().text = "" + playerMoney_;
        getManageGameObject((int)eUiObject.RequiredPrice).GetComponent<UILabel>().text = "" + requiredPrice_;
        getManageGameObject((int)eUiObject.UnitNum).GetComponent<UILabel>().text = "0";
        getManageGameObject((int)eUiObject.UnitMax).GetComponent<UILabel>().text = "" + playerUnitMax_;
        // The gauge starts empty; updateBaseUnitStatus fills it once a base is chosen.
        getManageGameObject((int)eUiObject.ExpGauge).GetComponent<UISprite>().fillAmount = 0.0f;

        // 選択中表示とプレートを非表示にしておく
        setManageObjectVisible((int)eUiObject.SelectChara01_Active, false);
        setManageObjectVisible((int)eUiObject.SelectChara02_Active, false);
        setManageObjectVisible((int)eUiObject.SelectChara03_Active, false);
        setManageObjectVisible((int)eUiObject.SelectChara04_Active, false);
        setManageObjectVisible((int)eUiObject.SelectChara05_Active, false);
        setManageObjectVisible((int)eUiObject.Plate, false);
        setManageObjectVisible((int)eUiObject.Parts, false);

        // スクロールビュー
        GameObject scroll_view = getManageGameObject((int)eUiObject.ScrollView);
        // Cached for the scroll resets and for the scrollbar value save and restore done around
        // icon taps.
        uiScrollView_ = scroll_view.GetComponent<UIScrollView>();

        // コリジョン
        getManageGameObject((int)eUiObject.ScrollBarBg).GetComponent<UIWidget>().pivot = UIWidget.Pivot.Center;
        getManageGameObject((int)eUiObject.ScrollBarBlock).GetComponent<UIWidget>().pivot = UIWidget.Pivot.Center;

        // The first update() call then runs LoadInit to build the list.
        step_ = eStep.LoadInit;
        selectButton_ = eButtonLocalId.None;

        // タブ明るさ調整
        tabToneChange();

        objSynthetic_ = null;

        // 選択配列初期化
        selectUnitDataList_ = new SelectUnitData[(int)eSelectUnitId.MAX];
        // Every slot starts empty; UnitIndex UNIT_NONE_INDEX or Icon null each make
        // isSelectUnitEnable report a slot as unselected.
        for (int i = 0; i < selectUnitDataList_.Length; i++)
        {
            selectUnitDataList_[i].UnitSeqId = UNIT_NONE_INDEX;
            selectUnitDataList_[i].Unit = null;
            selectUnitDataList_[i].UnitIndex = UNIT_NONE_INDEX;
            selectUnitDataList_[i].Icon = null;
            selectUnitDataList_[i].isStar3Over = false;
        }

        // ソートテキスト
        updateSortButtonText();

        // ソート＆フィルタ添字リスト
        unitDataIndexList_ = new List<int>();

        // 選択リスト
        unitSetIndexList_ = new List<int>();

        // ベースユニット決定ボタン無効化
        getManageGameObject((int)eUiObject.RunButton).GetComponent<UIButton>().isEnabled = false;
        // Run and both clear buttons start disabled. setSelectUnit, selectClear and
        // updateClearButton enable them as slots fill.
        getManageGameObject((int)eUiObject.SelectAllClearButton).GetComponent<UIButton>().isEnabled = false;
        getManageGameObject((int)eUiObject.AllClearButton).GetComponent<UIButton>().isEnabled = false;

        // パーティメンバー関連
        List<INetReqMypages_getSyncMypageData.SPartyDeck> party_deck_list = (List<INetReqMypages_getSyncMypageData.SPartyDeck>)sendMessageScreen(screenMyPage.eReceiveMessage.GetPartyDeckList);
        // Collects every unit seq id that appears in any party deck, skipping empty positions and
        // ids already recorded, so a unit in several decks is listed once.
        unitPartyMemberList_ = new List<long>();
        foreach (INetReqMypages_getSyncMypageData.SPartyDeck party in party_deck_list)
        {
            foreach (INetReqMypages_getSyncMypageData.SParty member in party.partyList)
            {
                // Empty deck positions carry UNIT_NONE_INDEX.
                if (member.unit_seq_id == UNIT_NONE_INDEX)
                {
                    continue;
                }
                // isPartyMember reads unitPartyMemberList_, which at this point holds only the ids
                // added so far, so this acts as the duplicate check.
                if (isPartyMember(member.unit_seq_id))
                {
                    continue;
                }
                unitPartyMemberList_.Add(member.unit_seq_id);
            }
        }

        // 使用中メッセージ
        updateWarningText(false, false);

        forceClose_ = false;

        // タイトル
        getManageGameObject((int)eUiObject.Title).GetComponent<UILabel>().text = getMessage(mypageMessage.ELabels.UNIT_STRENGTH_TITLE);

        // LvMax
        getManageGameObject((int)eUiObject.LimitUp).GetComponent<UILabel>().text = getMessage(mypageMessage.ELabels.UNIT_STRENGTH_ICON_LV_LIMIT_UP);

		// Filter button labels are set once; SetFilterButton then shows the on or off variant for
		// the current toggle.
		InitFilterButton();
		SetFilterButton();
    }

    public override void _initialize()
    {
        // Posts the guide text to the owning screen's help display before the base class runs its
        // own _initialize.
        sendMessageScreen(screenMyPage.eReceiveMessage.HelpMessage, getMessage(mypageMessage.ELabels.UNIT_STRENGTH_GUIDE));
        base._initialize();
    }

    public override void update()
    {
        // Runs once per frame. Each case does at most one step's work and sets the next step, and
        // base.update() runs after the switch for every step.
        switch (step_)
        {
            case eStep.LoadInit:
                // Builds the unit data and icon list in this one call; Load then moves straight on
                // to the slide-in.
                LoadInit();
                step_ = eStep.Load;
                break;

            case eStep.Load:
                step_ = eStep.InInit;
                break;

            case eStep.InInit:
                playInAnimation();
                step_ = eStep.In;
                break;

            case eStep.In:
                // Waits until both the Plate and Parts animations have stopped.
                if (isEndAnimation() == false)
                {
                    break;
                }

				// During a tutorial the tutorial screen is set to the UnitStrength category and
				// advanced one step.
				if( GameManager.getScreenTutorialId() != 0 )
				{
					screenTutorial scrTutorial = GameManager.getScreenTutorial();
					if( scrTutorial != null )
					{
						scrTutorial.SetCategory(screenTutorial.eCategory.UnitStrength);
						scrTutorial.AddStep(); //UnitStrength - action
					}
				}

                step_ = eStep.SelectInit;
                break;

            case eStep.SelectInit:

                // Sent each time selection starts, including after a cancelled dialog or a failed
                // request.
                sendMessageScreen(screenMyPage.eReceiveMessage.SetOnceShortcutEnable, new object[]{screenMyPage.eShortcut.Unit});

                // Bug 150120#01, Bug 150123#05
                // In後にスクロールビューを動かない状態から動かせる状態に変更する
                if (null != uiScrollView_)
                {
                    uiScrollView_.UpdateScrollbars();
                    uiScrollView_.UpdatePosition();
                }

                step_ = eStep.Select;
                break;

            case eStep.Select:
                // The data list's scroll position is set to zero on every Select frame.
                if (dataList_ != null)
                {
                    dataList_.SetScrollPos(Vector2.zero);
                }

                // A forced close takes priority over any pending button.
                if (forceClose_ == true)
                {
                    step_ = eStep.OutInit;
                    break;
                }

                if (selectButton_ == eButtonLocalId.None)
                {
                    break;
                }

                // Handles the button recorded by sendButtonMessage. Every case ends at the reset
                // of selectButton_ below, so each press is handled once.
                switch (selectButton_)
                {
                    case eButtonLocalId.Back:
                        step_ = eStep.OutInit;
                        break;

                    case eButtonLocalId.TabRed:
                        // Tab presses change the attribute filter and rebuild the list with a new
                        // icon list object.
                        setFilter(UnitSort.AttributeFilter.Red);
                        break;

                    case eButtonLocalId.TabBlue:
                        setFilter(UnitSort.AttributeFilter.Blue);
                        break;

                    case eButtonLocalId.TabGreen:
                        setFilter(UnitSort.AttributeFilter.Green);
                        break;

                    case eButtonLocalId.TabPurple:
                        setFilter(UnitSort.AttributeFilter.Purple);
                        break;

                    case eButtonLocalId.TabYellow:
                        setFilter(UnitSort.AttributeFilter.Yellow);
                        break;

                    case eButtonLocalId.TabAll:
                        setFilter(UnitSort.AttributeFilter.All);
                        break;

                    case eButtonLocalId.Sort:
                        // Opens the sort dialog; the Sort step then polls it each frame.
                        createDialog(eDialog.SortSelect);
                        step_ = eStep.Sort;
                        break;

                    case eButtonLocalId.Run:
                        // Run goes through DialogInit, which skips the dialog when there is
                        // nothing to warn about.
                        step_ = eStep.DialogInit;
                        break;

                    case eButtonLocalId.SelectClear:
                        // Clears only the materials and rebuilds the list; the base stays
                        // selected.
                        selectMaterialClearAll();
                        createUnitIconList();
                        break;

                    case eButtonLocalId.AllClear:
                        // Clears materials and base, rebuilds the list, which now shows base
                        // candidates, and resets the status panel.
                        selectClearAll();
                        createUnitIconList();
                        updateBaseUnitStatus();
                        break;

					case eButtonLocalId.FilterEnable:
						// Flips whether the sort parameter's filter is applied. unitListSort
						// rebuilds the list and re-resolves the slot indices, then the list is
						// built again so the icons show the rebuilt order marks.
						m_sortParam.enableFilter = !m_sortParam.enableFilter;
						SetFilterButton();
						unitListSort();
						createUnitIconList();
						break;
                }
                selectButton_ = eButtonLocalId.None;
                break;

            case eStep.DialogInit:
                // createDialog() may leave dialogMediator_ null, in which case waitDialog answers
                // Yes on the next frame.
                createDialog();
                step_ = eStep.Dialog;
                break;

            case eStep.Dialog:
                switch (waitDialog())
                {
                    case eDialogResult.Wait:
                        break;

                    case eDialogResult.Yes:
                        // The panel slides out before the request; NetStrengtheningInit waits for
                        // that animation to end before sending.
                        playOutAnimation();

                        step_ = eStep.NetStrengtheningInit;
                        break;

                    case eDialogResult.No:
                        // On No, the shortcuts disabled by the Run press are enabled again and
                        // selection resumes.
                        sendMessageScreen(screenMyPage.eReceiveMessage.SetShortcutEnable);
                        step_ = eStep.SelectInit;
                        break;
                }
                break;

            case eStep.NetStrengtheningInit:
                if (isEndAnimation() == false)
                {
                    break;
                }
                // Builds the INetReqUnits_sacrifice request and shows the loading indicator.
                StrengtheningInit();
                step_ = eStep.NetStrengthening;
                break;

            case eStep.NetStrengthening:
                // Polls until the request reports that it has finished.
                if (netStrengthening_.isEnd() == false)
                {
                    break;
                }

                GameManager.getScreenResident().getIndicator().setDisp(false);

				// Finished with no data and neither an error nor a cancel: the case is logged and
				// parked in NetError, which update() never leaves.
				if (netStrengthening_._data == null && netStrengthening_.isError() == false && netStrengthening_.isCanceled() == false)
				{
					DebugLog.PrintError("network data null error", DebugLog.Category.ALL);
                    step_ = eStep.NetError;
                    sendMessageScreen(screenMyPage.eReceiveMessage.SetShortcutEnable);
				} 
				else 
				{
					// On error or cancel the panel slides back in with the selection unchanged.
					if (netStrengthening_.isError() || netStrengthening_.isCanceled())
					{
						//エラー文章で画面更新
						step_ = eStep.InInit;
						sendMessageScreen(screenMyPage.eReceiveMessage.SetShortcutEnable);
					}
					else	// Net成功
					{
						// Success: StrengtheningActionInit and StrengtheningAction consume the
						// result data.
						step_ = eStep.RunEffectInit;
					}
				}
                break;

            case eStep.RunEffectInit:
				StrengtheningActionInit();
                step_ = eStep.RunEffect;
                break;

            case eStep.RunEffect:
                // StrengtheningAction returns true once the synthesis production has ended and the
                // local data is updated. The list is then re-sorted and rebuilt, and the panel
                // slides back in.
                if (StrengtheningAction() == true)
                {
                    unitListSort();
                    createUnitIconList();

                    playInAnimation();
                    step_ = eStep.RunEffectEnd;
                }
                break;

            case eStep.RunEffectEnd:
                if (isEndAnimation() == false)
                {
                    break;
                }
                // Shortcuts are enabled again only after the slide-in finishes.
                sendMessageScreen(screenMyPage.eReceiveMessage.SetShortcutEnable);
                step_ = eStep.Select;
                break;

            case eStep.Sort:

                if (forceClose_ == true)
                {
                    step_ = eStep.OutInit;
                    break;
                }

                {
                    // IsSortEnd is polled, and only an explicit false keeps waiting, so any
                    // non-bool reply also ends the wait.
                    object tempResult = sendMessageObject(m_sortDialog, UnitSortDialog.ReceiveMessage.IsSortEnd);
                    if (tempResult is bool && ((bool)tempResult) == false)
                    {
                        break;
                    }
                }

                // Only a true IsChange reply rebuilds the filter buttons, order and list. In both
                // cases the dialog object is destroyed and its id cleared.
                if (true.Equals(sendMessageObject(m_sortDialog, UnitSortDialog.ReceiveMessage.IsChange)))
				{
					SetFilterButton();
                    unitListSort();
                    createUnitIconList();
                }

                getScreen().requestDeadObject(m_sortDialog);
                m_sortDialog = 0;

                step_ = eStep.Select;
                break;

            case eStep.OutInit:
                playOutAnimation();
                step_ = eStep.Out;
                break;

            case eStep.Out:
                if (isEndAnimation() == false)
                {
                    break;
                }
                // A forced close ends here without asking the unit screen to switch category.
                if (forceClose_ == true)
                {
                    step_ = eStep.End;
                    break;
                }
                // Otherwise the owning unit screen is asked to go back to the Sale category.
                sendMessageScreen(screenUnit.eReceiveMessage.BackCategory, new object[] { screenUnit.eCategory.Sale });
                step_ = eStep.End;
                break;

            case eStep.End:
            // Both do nothing. The owner learns of End through the IsClose message.
            case eStep.NetError:
                break;
        }

        base.update();
    }

    public override void release()
    {
        // Shows the shared parameter plate again, hidden since initialize.
        sendMessageScreen(screenMyPage.eReceiveMessage.SetActiveParameterPlate, new object[] { true });

        // 素材のみ一次開放し、同じユニットが含まれているときに対応できるようにする
        selectClearAll();
        datasRelease();

        // Saves the unit-screen settings through Common.GlobalSave.
        DataSave();

        base.release();
    }

    /// <summary>
    /// Frees the current data list and icon list and empties the display index list;
    /// createUnitIconList calls it first so each rebuild starts empty. unitDataIndexList_ must
    /// already exist, which initialize ensures.
    /// </summary>
    public void datasRelease()
    {
        // データリスト
        if (dataList_ != null)
        {
            dataList_.AllRelease(true);
            dataList_ = null;
        }

        // アイコンリスト
        if (unitIconList_ != null)
        {
            unitIconList_.requestDead();
            unitIconList_ = null;
        }

        // ソート済みインデックス配列
        unitDataIndexList_.Clear();
    }

    //--------------------------------------
    // Load
    //--------------------------------------
    void LoadInit()
    {
        // ポップ
        setManageObjectVisible((int)eUiObject.Plate, true);
        setManageObjectVisible((int)eUiObject.Parts, true);

        // シーン構築
        setupUnitList();
        // unitListSort builds the list and fixes the slot indices, createUnitIconList builds it
        // again with the marks in place, and updateBaseUnitStatus shows the no-base state.
        unitListSort();
        createUnitIconList();
        updateBaseUnitStatus();
    }

    /// <summary>
    /// Wraps each unit from the owning screen in a UnitSort.UnitDataResource whose Obj holds its
    /// position in unitDataList_, so entries returned by CalcSortFilter map back to that index.
    /// unitSetIndexList_ gets one UNIT_NONE_INDEX per unit so it stays parallel with unitDataList_.
    /// </summary>
    void setupUnitList()
    {
        List<INetReqMypages_getAsyncMypageData.SUnit> unit_list = (List<INetReqMypages_getAsyncMypageData.SUnit>)sendMessageScreen(screenMyPage.eReceiveMessage.GetUnitList);

        unitDataList_ = new List<UnitSort.UnitDataResource>();
        foreach (INetReqMypages_getAsyncMypageData.SUnit unit in unit_list)
        {
            UnitSort.UnitDataResource data = new UnitSort.UnitDataResource();

            data.UnitInfo = unit;
            data.Obj = unitDataList_.Count;
            data.CalcFilter();

            unitDataList_.Add(data);
            unitSetIndexList_.Add(UNIT_NONE_INDEX);
        }

        updateUnitNumberText();
    }

    /// <summary>
    /// Linear search of unitPartyMemberList_. It returns true at the first equal seq id and false
    /// when the list is empty or has no match.
    /// </summary>
    bool isPartyMember(long seqId)
    {
        foreach(long partySeqId in unitPartyMemberList_)
        {
            if(partySeqId != seqId)
            {
                continue;
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Rebuilds unitDataIndexList_ and the icon list from scratch. Units are sorted and filtered by
    /// UnitSort.CalcSortFilter. While no base is chosen only base candidates approved by CheckUnit
    /// are kept, in sorted order. Otherwise every unit is kept, party members first and all others
    /// after, each group in sorted order. Each kept unit becomes a DataListTemp with its mark,
    /// dimming and texts, and a new UnitIconList is attached under the scroll view.
    /// </summary>
    void createUnitIconList()
    {
        // 解放
        datasRelease();

        // Equipment map keyed by equipment seq id; the as cast gives null if the screen returns
        // another type.
        var unitSeqIdToEquip = sendMessageScreen(screenMyPage.eReceiveMessage.GetEquipmentList) as Dictionary<long, INetReqMypages_getAsyncMypageData.SEquip>;
        var sortedDataList = UnitSort.CalcSortFilter(unitDataList_, m_sortParam, unitSeqIdToEquip, null, UnitSort.eAttribute.None);

        int icon_max = sortedDataList.Count;

        //強化合成基準カードのソート処理
        if (isSelectUnitEnable(eSelectUnitId.Base) == true)
        {
            for (int icon_index = 0; icon_index < icon_max; icon_index++)
            {
                if (CheckUnit(sortedDataList[icon_index].UnitInfo, true) == false)
                {
                    continue;
                }
                unitDataIndexList_.Add((int)sortedDataList[icon_index].Obj);
            }
        }
        //素材の時重ね掛けチェック
        else
        {
            // Collects the units that are not party members; they are appended after the loop, so
            // party members come first.
            List<int> partyMemberList = new List<int>();


            for (int icon_index = 0; icon_index < icon_max; icon_index++)
            {
                if (CheckUnit(sortedDataList[icon_index].UnitInfo, false) == false)
                {
                    continue;
                }

                if (isPartyMember(sortedDataList[icon_index].UnitInfo.unit_seq_id))
                {
                    unitDataIndexList_.Add((int)sortedDataList[icon_index].Obj);
                }
                else
                {
                    partyMemberList.Add((int)sortedDataList[icon_index].Obj);
                }
            }

            for (int icon_index = 0; icon_index < partyMemberList.Count; icon_index++)
            {
                unitDataIndexList_.Add(partyMemberList[icon_index]);
            }
        }

        // dataListTemp[i] describes the icon at display position i; getUnitData(i) maps that
        // position through unitDataIndexList_.
        DataListTemp[] dataListTemp = new DataListTemp[unitDataIndexList_.Count];
        for (int icon_index = 0; icon_index < unitDataIndexList_.Count; icon_index++)
        {
            INetReqMypages_getAsyncMypageData.SUnit unit = getUnitData(icon_index).UnitInfo;
            DataList.eMarkType markType = DataList.eMarkType.None;

            dataListTemp[icon_index] = new DataListTemp(unit,
                                                        markType,
                                                        getIconAppendType(icon_index),
                                                        getIconFilterType(icon_index),
                                                        getIconUpperTextType(unit),
                                                        getIconUnderTextType());
        }


        // ユニットアイコンリスト作成
        dataList_ = new DataList();
        Rect rect =SCROLL_VIEW_USE_RECT;
        // Copies the rect and moves only yMin, so yMax stays 100 and the height becomes 500 plus
        // the scale size. For example, a scale size of 80 gives yMin = 100 - 580 = -480.
        rect.yMin = rect.yMax - (SCROLL_VIEW_USE_RECT.height + SystemManager.GetScreenHeightScaleSize());
        dataList_.SetupInfoSummary(getManageGameObject((int)eUiObject.ScrollView), START_OFFSET_Y, rect, true);
        dataList_.SetDataList(dataListTemp, MAX_SORT_TYPE);
        dataList_.SetScrollViewAndCollider(getManageGameObject((int)eUiObject.ScrollView),
                                            getManageGameObject((int)eUiObject.ScrollViewHit),
                                            SCROLL_VIEW_POS,
                                            7);

        // アイコンリストを管理に追加
        unitIconList_ = new UnitIconList();
        unitIconList_.setParent(getManageGameObject((int)eUiObject.ScrollView));
        // Icons are laid out at ICON_SIZE, 96 in both directions.
        unitIconList_.Setup(dataList_, new Vector2(ICON_SIZE, ICON_SIZE));
        unitIconList_.SetupInput(true, true);
        // The new list is registered as a managed object under UI_00 and then initialized through
        // initializeImmediate.
        initializeImmediate(addObject(unitIconList_, "UI_00"));

        // リストを作成したら、スクロールバー表示
        setManageObjectVisible((int)eUiObject.ScrollBar, true);
        // Enables the scroll view, then resets it to the top. Icon taps that must keep the
        // position restore the scrollbar value afterwards.
        uiScrollView_.enabled = true;

        if (null != uiScrollView_)
        {
            // Bug 150120#01, Bug 150123#05
            // スクロールの表示中最上部に復帰させる
            uiScrollView_.ResetScroll();
        }
    }

    /// <summary>
    /// Uses the same filtering and ordering as createUnitIconList, but can keep the existing
    /// UnitIconList. With newUnitIconList false only the data list is rebuilt and handed to the old
    /// icon list through Setup. Each DataListTemp here also carries the unit's equipment.
    /// setFilter, base selection and clearing the base pass true; setPosIndex and initPosIndex pass
    /// false.
    /// </summary>
    void updateUnitIconList(bool newUnitIconList)
    {
        // 解放ゾーン
        if (dataList_ != null)
        {
            dataList_.AllRelease(true);
            dataList_ = null;
        }

        // アイコンリスト
        if (newUnitIconList == true && unitIconList_ != null)
        {
            unitIconList_.requestDead();
            unitIconList_ = null;
        }

        // ソート済みインデックス配列
        unitDataIndexList_.Clear();

        var unitSeqIdToEquip = sendMessageScreen(screenMyPage.eReceiveMessage.GetEquipmentList) as Dictionary<long, INetReqMypages_getAsyncMypageData.SEquip>;
        var sortedDataList = UnitSort.CalcSortFilter(unitDataList_, m_sortParam, unitSeqIdToEquip, null, UnitSort.eAttribute.None);

        int icon_max = sortedDataList.Count;

        //強化合成基準カードのソート処理
        if (isSelectUnitEnable(eSelectUnitId.Base) == true)
        {
            for (int icon_index = 0; icon_index < icon_max; icon_index++)
            {
                if (CheckUnit(sortedDataList[icon_index].UnitInfo, true) == false)
                {
                    continue;
                }
                unitDataIndexList_.Add((int)sortedDataList[icon_index].Obj);
            }
        }
        //素材の時重ね掛けチェック
        else
        {
            List<int> partyMemberList = new List<int>();


            for (int icon_index = 0; icon_index < icon_max; icon_index++)
            {
                if (CheckUnit(sortedDataList[icon_index].UnitInfo, false) == false)
                {
                    continue;
                }

                if (isPartyMember(sortedDataList[icon_index].UnitInfo.unit_seq_id))
                {
                    unitDataIndexList_.Add((int)sortedDataList[icon_index].Obj);
                }
                else
                {
                    partyMemberList.Add((int)sortedDataList[icon_index].Obj);
                }
            }

            for (int icon_index = 0; icon_index < partyMemberList.Count; icon_index++)
            {
                unitDataIndexList_.Add(partyMemberList[icon_index]);
            }
        }

        DataListTemp[] dataListTemp = new DataListTemp[unitDataIndexList_.Count];
        for (int icon_index = 0; icon_index < unitDataIndexList_.Count; icon_index++)
        {
            INetReqMypages_getAsyncMypageData.SUnit unit = getUnitData(icon_index).UnitInfo;
            DataList.eMarkType markType = DataList.eMarkType.None;

            List<INetReqMypages_getAsyncMypageData.SEquip> equipList = new List<INetReqMypages_getAsyncMypageData.SEquip>();
            // Each nonzero equipment seq id on a listed unit must be a key of the equipment map;
            // the Dictionary indexer throws KeyNotFoundException for a missing key.
            for (int i = 0; i < unit.equip_max; i++)
            {
                if (unit.GetEquipSeqId(i) != 0)
                {
                    equipList.Add(unitSeqIdToEquip[unit.GetEquipSeqId(i)]);
                }
            }
            dataListTemp[icon_index] = new DataListTemp(unit,
                                                        markType,
                                                        getIconAppendType(icon_index),
                                                        getIconFilterType(icon_index),
                                                        getIconUpperTextType(unit),
                                                        getIconUnderTextType(),
                                                        equipList.ToArray());
        }


        // ユニットアイコンリスト作成
        dataList_ = new DataList();
        Rect rect = SCROLL_VIEW_USE_RECT;
        rect.yMin = rect.yMax - (SCROLL_VIEW_USE_RECT.height + SystemManager.GetScreenHeightScaleSize());
        dataList_.SetupInfoSummary(getManageGameObject((int)eUiObject.ScrollView), START_OFFSET_Y, rect, true);
        dataList_.SetDataList(dataListTemp, MAX_SORT_TYPE);
        dataList_.SetScrollViewAndCollider(getManageGameObject((int)eUiObject.ScrollView),
                                            getManageGameObject((int)eUiObject.ScrollViewHit),
                                            SCROLL_VIEW_POS,
                                            7);

        if (newUnitIconList == true)
        {
            // アイコンリストを管理に追加
            unitIconList_ = new UnitIconList();
            unitIconList_.setParent(getManageGameObject((int)eUiObject.ScrollView));
            unitIconList_.Setup(dataList_, new Vector2(ICON_SIZE, ICON_SIZE));
            unitIconList_.SetupInput(true, true);
            initializeImmediate(addObject(unitIconList_, "UI_00"));
        }
        else
        {
            // Keeping the list requires unitIconList_ to exist already, which holds once
            // createUnitIconList has run during LoadInit.
            unitIconList_.Setup(dataList_, new Vector2(ICON_SIZE, ICON_SIZE));
        }

        // リストを作成したら、スクロールバー表示
        setManageObjectVisible((int)eUiObject.ScrollBar, true);
        uiScrollView_.enabled = true;

        if (null != uiScrollView_)
        {
            // Bug 150120#01, Bug 150123#05
            // スクロールの表示中最上部に復帰させる
            uiScrollView_.ResetScroll();
        }
    }

    /// <summary>
    /// Decides whether a unit may be listed. All material candidates are accepted. A base candidate
    /// is rejected when is_favorite is above 0, when is_pig_base is set, or when the unit sits in a
    /// party deck.
    /// </summary>
    private bool CheckUnit(INetReqMypages_getAsyncMypageData.SUnit unit, bool baseUnit)
    {
        if (baseUnit == false)
        {
            return true;
        }

        // お気に入りマーク
        if (unit.is_favorite > 0)
        {
            return false;
        }

        // 商人の護衛対象かどうか
        if (unit.is_pig_base == true)
        {
            return false;
        }

        if (isPartyMember(unit.unit_seq_id) == true)
        {
            return false;
        }

        return true;
    }

    //---------------------------------------------------------------
    // フィルター＆属性選択
    //---------------------------------------------------------------
    void tabToneChange()
    {
        // (eUiObject)(-1) matches no tab, so with an unlisted filter value all tone-down objects
        // stay active.
        eUiObject selectTab = (eUiObject)(-1);

        switch (m_sortParam.filter.attributeFilter)
        {
            case UnitSort.AttributeFilter.Red:
                selectTab = eUiObject.TabRed;
                break;
            case UnitSort.AttributeFilter.Blue:
                selectTab = eUiObject.TabBlue;
                break;
            case UnitSort.AttributeFilter.Green:
                selectTab = eUiObject.TabGreen;
                break;
            case UnitSort.AttributeFilter.Yellow:
                selectTab = eUiObject.TabYellow;
                break;
            case UnitSort.AttributeFilter.Purple:
                selectTab = eUiObject.TabPurple;
                break;
            case UnitSort.AttributeFilter.All:
                selectTab = eUiObject.TabAll;
                break;
        }

        // Only the selected tab's tone-down object is deactivated. For example, a Blue filter
        // hides TabBlue's object and keeps the other five active.
        for(eUiObject tab = eUiObject.TabRed; tab <= eUiObject.TabAll; tab++)
        {
            getManageGameObject((int)tab).SetActive((tab != selectTab));
        }
    }

    /// <summary>
    /// Stores the new attribute filter in m_sortParam, updates the tab overlays and rebuilds the
    /// list with a new icon list, then scrolls to the top.
    /// </summary>
    void setFilter(UnitSort.AttributeFilter filter)
    {
        // フィルタ設定
        m_sortParam.filter.attributeFilter = filter;
        tabToneChange();

        updateUnitIconList(true);

        // Bug 150120#01, Bug 150123#05
        // スクロールの表示中最上部に復帰させる
        if(null != uiScrollView_)
        {
            uiScrollView_.ResetScroll();
        }
    }

    /// <summary>
    /// Toggles one displayed unit. If its unitDataList_ index already sits in a slot, that slot is
    /// cleared; otherwise it goes into slot selectIndex when that slot is empty. iconIndex is a
    /// display position, mapped through unitDataIndexList_. Afterwards the price label, base
    /// status, clear buttons and list are refreshed. The list gets a new icon object only when a
    /// base was just set, because that switches the list from base candidates to materials.
    /// </summary>
    void setSelectUnit(int iconIndex, int selectIndex)
    {
        //------------------------------
        // 矛盾チェック
        //------------------------------
        // インデックスチェック
        if (unitDataList_.Count < iconIndex || 0 > iconIndex)
        {
            return;
        }

        // 選択設定
        INetReqMypages_getAsyncMypageData.SUnit unit = getUnitData(iconIndex).UnitInfo;

        //------------------------------
        // 設定
        //------------------------------
        // 未選択
        int selectedIndex = UNIT_NONE_INDEX;
        // Looks for a slot that already holds this unit.
        for (int i = 0; i < MAX_SELECT_UNIT; i++)
        {
            if (selectUnitDataList_[i].UnitIndex == unitDataIndexList_[iconIndex])
            {
                selectedIndex = i;
                break;
            }
        }

        // 未選択
        bool updateUnitIcon = false;
        bool baseUnitFlag = (selectIndex == (int)eSelectUnitId.Base);
        if (selectedIndex == UNIT_NONE_INDEX)
        {
            // OnTap passes the first empty slot, or UNIT_NONE_INDEX (-1) when all six are full. -1
            // fails this check, so tapping an unselected unit with full slots does nothing.
            if(MAX_SELECT_UNIT < selectIndex || 0 > selectIndex)
            {
                return;
            }

            //空き場所チェック
            if (selectUnitDataList_[selectIndex].UnitIndex >= 0)
            {
                return;
            }

            selectUnitDataList_[selectIndex].UnitSeqId = unit.unit_seq_id;
            selectUnitDataList_[selectIndex].Unit = unit;
            selectUnitDataList_[selectIndex].UnitIndex = unitDataIndexList_[iconIndex];
            // The slot icon is built on the matching slot object and gets a tap id past the list
            // ids (see createUnitIcon).
            selectUnitDataList_[selectIndex].Icon = createUnitIcon(getUnitData(iconIndex), selectIndex);

            //基本的に素材は、まだ選ばれているか
            bool selectFlag = true;

            // Choosing a base enables Run only if a first material already exists; choosing a
            // material enables it. updateRequiredPrice below can still disable it when money is
            // short.
            if (baseUnitFlag == true)
            {
                //ベースであれば素材もなんか選ばれてるはず
                selectFlag = isSelectUnitEnable(eSelectUnitId.Material_01);
                updateUnitIcon = true;
            }
            else
            {
                // 星3以上か
                if (3 <= unit.rarity)
                {
                    // Rarity 3 and above is flagged on the slot and the warning object is shown at
                    // once; updateWarningText below picks its text.
                    selectUnitDataList_[selectIndex].isStar3Over = true;
                    setManageObjectVisible((int)eUiObject.Warning, true);
                }

                // Stores the material order mark and rebuilds the list data in place.
                setPosIndex(unitDataIndexList_[iconIndex], selectIndex);
            }

            //経験値計算
            checkGainExp();
            checkGainMaxLv();
            //必要金
            requiredPrice_ = getTotalPrice();

            //警告テキスト
            updateWarningText(isSelectUnitEnable(eSelectUnitId.Base), selectFlag);

            //材料が無かったら、まだ合成できない
            getManageGameObject((int)eUiObject.RunButton).GetComponent<UIButton>().isEnabled = selectFlag;
        }
        else   // 選択済みだったら解除
        {
            // Tapping an already selected unit removes it; later materials shift down.
            selectClear(selectedIndex);
        }

        updateRequiredPrice();
        updateBaseUnitStatus();
        updateClearButton();
        updateUnitIconList(updateUnitIcon);
    }
    /// <summary>
    /// Sums power_up_material_exp over the selected material slots into gainExp_. A material with
    /// the base's attribute counts 1.5 times, and each product is truncated to int. For example,
    /// materials worth 200 and 150, only the first matching the base, give 300 + 150 = 450. With no
    /// base there is no bonus.
    /// </summary>
    void checkGainExp()
    {
        gainExp_ = 0;
        for(int i = 1; i < selectUnitDataList_.Length; i++)
        {
            if(isSelectUnitEnable(i) == false)
            {
                continue;
            }

            float addRate = 1;
            if (isSelectUnitEnable(eSelectUnitId.Base) == true && getSelectUnitData((int)eSelectUnitId.Base).UnitInfo.attribute == getSelectUnitData(i).UnitInfo.attribute)
            {
                addRate += 0.5f;
            }

            gainExp_ += (int)(getSelectUnitData(i).UnitInfo.power_up_material_exp * addRate);
        }
    }

    /// <summary>
    /// Computes how far the base's level cap rises. Nothing is gained without a base, or when
    /// limit_lv has reached limit_lv_max. Qualifying materials are taken highest limit_lv first,
    /// each adding limit_lv + 1, until the room limit_lv_max - limit_lv is reached, and the total
    /// is clamped to that room. Example: base at 1 of 4 (room 3) with materials at limit_lv 2 and
    /// 0; the first adds 3, fills the room and stops, so gainMaxLv_ is 3 and only its seq id is
    /// recorded.
    /// </summary>
    void checkGainMaxLv()
    {
        gainMaxLv_ = 0;
        maxLvUpUnitSeqIdList_.Clear();
        if(selectUnitDataList_[(int)eSelectUnitId.Base].UnitSeqId == objectUnitStrengthening.UNIT_NONE_INDEX)
        {
            return;
        }

        INetReqMypages_getAsyncMypageData.SUnit baseUnit = selectUnitDataList_[(int)eSelectUnitId.Base].Unit;
        if (baseUnit.limit_lv >= baseUnit.limit_lv_max)
        {
            return;
        }

        List<INetReqMypages_getAsyncMypageData.SUnit> maxLvUpMaterialList = new List<INetReqMypages_getAsyncMypageData.SUnit>();
        for (int i = 1; i < (int)eSelectUnitId.MAX; i++)
        {
            if(isLimitUpUnit(baseUnit.unit_id, selectUnitDataList_[i].UnitId) == false)
            {
                continue;
            }
            maxLvUpMaterialList.Add(selectUnitDataList_[i].Unit);
        }
        // The comparison r - l sorts in descending order of limit_lv.
        maxLvUpMaterialList.Sort((INetReqMypages_getAsyncMypageData.SUnit l, INetReqMypages_getAsyncMypageData.SUnit r) => {return r.limit_lv - l.limit_lv;});

        foreach (INetReqMypages_getAsyncMypageData.SUnit unit in maxLvUpMaterialList)
        {
            gainMaxLv_ += unit.limit_lv + 1;
            maxLvUpUnitSeqIdList_.Add(unit.unit_seq_id);

            if(gainMaxLv_ >= (baseUnit.limit_lv_max - baseUnit.limit_lv))
            {
                gainMaxLv_ = (baseUnit.limit_lv_max - baseUnit.limit_lv);
                break;
            }
        }
    }

    /// <summary>
    /// Tells whether a candidate's icon shows the level-cap mark. The base must have cap room and
    /// the unit must pass isLimitUpUnit. The mark then shows while the current gain still leaves
    /// room; once the room is used up, only on materials already counted in maxLvUpUnitSeqIdList_.
    /// </summary>
    bool isIconLvMaxUpMaterial(INetReqMypages_getAsyncMypageData.SUnit baseUnit, INetReqMypages_getAsyncMypageData.SUnit materialUnit)
    {
        if (baseUnit.limit_lv < baseUnit.limit_lv_max && isLimitUpUnit(baseUnit.unit_id, materialUnit.unit_id))
        {
            if((baseUnit.limit_lv + gainMaxLv_) < baseUnit.limit_lv_max)
            {
                return true;
            }
            foreach(long unitSeqId in maxLvUpUnitSeqIdList_)
            {
                if(unitSeqId == materialUnit.unit_seq_id)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// A material qualifies when both masters exist and either it has the base's unit_id, or its
    /// unit_ref_id has a level-limit-up master whose rarity_min to rarity_max range includes the
    /// base's rarity. For example, a range of 3 to 5 accepts a base of rarity 4 but not one of
    /// rarity 2.
    /// </summary>
    bool isLimitUpUnit(ulong baseUnitId, ulong materialUnitId)
    {
        MessageData.UnitMaster baseUnitMaster = GameManager.getUnitMaster(baseUnitId);
        MessageData.UnitMaster materialUnitMaster = GameManager.getUnitMaster(materialUnitId);
        if (baseUnitMaster == null || materialUnitMaster == null)
        {
            return false;
        }

        // 同じユニットの場合
        if (baseUnitMaster.unit_id == materialUnitMaster.unit_id)
        {
            return true;
        }

        MessageData.LvLimitUpMaterialMaster masterData = GameManager.getLvLimitUpMaterialMaster(materialUnitMaster.unit_ref_id);
        if (masterData == null)
        {
            return false;
        }

        if (baseUnitMaster.rarity >= masterData.rarity_min &&
            baseUnitMaster.rarity <= masterData.rarity_max)
        {
            return true;
        }

        return false;
    }
    /// <summary>
    /// Clears the materials first, then the base if it is set, resets the price and the warning to
    /// its no-base text, and disables All Clear. It does not rebuild the icon list; callers do
    /// that.
    /// </summary>
    void selectClearAll()
    {
        // 素材
        selectMaterialClearAll();

        // 目標
        int i = (int)eSelectUnitId.Base;
        if (isSelectUnitEnable(i) == true)
        {
            requiredPrice_ = 0;
            selectUnitDataClear(i);
        }

        updateRequiredPrice();
        updateWarningText(false, false);

        getManageGameObject((int)eUiObject.AllClearButton).GetComponent<UIButton>().isEnabled = false;
    }

    /// <summary>
    /// Empties material slots 1-5, resets every order mark in unitSetIndexList_, zeroes the price
    /// and gainExp_, hides the warning, and disables Run and Select Clear. It then refreshes the
    /// price label, warning and base status. gainMaxLv_ is not reset here; updateBaseUnitStatus
    /// recomputes it through getLvData while a base is set.
    /// </summary>
    void selectMaterialClearAll()
    {
        // 素材
        for (int i = 1; i < selectUnitDataList_.Length; i++)
        {
            if (isSelectUnitEnable(i) == false)
            {
                continue;
            }
             selectUnitDataClear(i);
        }

        // 並び替え合成配列初期化
        for (int i = 0; i < unitSetIndexList_.Count; i++)
        {
            unitSetIndexList_[i] = UNIT_NONE_INDEX;
        }

        //色々初期化
        requiredPrice_ = 0;
        gainExp_ = 0;
        setManageObjectVisible((int)eUiObject.Warning, false);
        getManageGameObject((int)eUiObject.RunButton).GetComponent<UIButton>().isEnabled = false;

        updateRequiredPrice();
        updateWarningText(isSelectUnitEnable(eSelectUnitId.Base), false);
        updateBaseUnitStatus();
        getManageGameObject((int)eUiObject.SelectAllClearButton).GetComponent<UIButton>().isEnabled = false;
    }

    /// <summary>
    /// Removes one slot. Removing the base clears slot 0, zeroes the price, disables Run, rebuilds
    /// the list with a new icon object and shows the no-base warning. Removing a material drops its
    /// order mark and shifts every later filled slot down by one. Exp, cap gain, price, warning and
    /// Run are then recomputed.
    /// </summary>
    void selectClear(int selectIndex)
    {
        // ベースが選択解除された場合、必要料金は０に
        if (selectIndex == (int)eSelectUnitId.Base)
        {
            selectUnitDataClear(selectIndex);
            //素材も初期化する！
            requiredPrice_ = 0;
            getManageGameObject((int)eUiObject.RunButton).GetComponent<UIButton>().isEnabled = false;
            updateUnitIconList(true);
            updateWarningText(false, false);
        }
        else                                          // 強化合成対象の時は料金を再計算して、材料用のアイコンリストを更新
        {
            initPosIndex(selectUnitDataList_[selectIndex].UnitIndex);
            // gainExp_ is lowered here, but checkGainExp below recomputes it from the remaining
            // slots.
            gainExp_ -= getSelectUnitData(selectIndex).UnitInfo.power_up_material_exp;

            // Shift example: with slots 1, 2 and 3 filled and slot 1 removed, slot 2 moves to 1
            // and slot 3 to 2, then the next pass clears slot 3 and stops because slot 4 is empty.
            // Each moved unit gets a new icon on its new slot object and a new order mark; its old
            // icon is freed when the next pass clears the old slot.
            for (int i = selectIndex; i < (int)eSelectUnitId.MAX; ++i)
            {
                selectUnitDataClear(i);

                ///消した先が選択できないか
                int delLastNum = i + 1;
                // The last slot has nothing after it to move down.
                if (delLastNum >= (int)eSelectUnitId.MAX)
                {
                    break;
                }

                if (isSelectUnitEnable(delLastNum) == false)
                {
                    break;
                }

                setPosIndex(selectUnitDataList_[delLastNum].UnitIndex, i);
                selectUnitDataList_[i].UnitSeqId = selectUnitDataList_[delLastNum].UnitSeqId;
                selectUnitDataList_[i].Unit = selectUnitDataList_[delLastNum].Unit;
                selectUnitDataList_[i].UnitIndex = selectUnitDataList_[delLastNum].UnitIndex;
                selectUnitDataList_[i].Icon = createUnitIcon(getSelectUnitData(delLastNum), i);
                selectUnitDataList_[i].isStar3Over = selectUnitDataList_[delLastNum].isStar3Over;
            }

            //経験値計算
            checkGainExp();
            checkGainMaxLv();
            //必要金
            requiredPrice_ = getTotalPrice();

            //基本的に素材は
            bool materialSelectFlag = isSelectUnitEnable(eSelectUnitId.Material_01);

            updateWarningText(isSelectUnitEnable(eSelectUnitId.Base), materialSelectFlag);

            getManageGameObject((int)eUiObject.RunButton).GetComponent<UIButton>().isEnabled = materialSelectFlag;
        }
    }


    //-----------------------------------
    // 計算
    //-----------------------------------
    int getMaterialUnitPrice(INetReqMypages_getAsyncMypageData.SUnit unit)
    {
        // Charges unit.lv * 25 only while the base is at its level cap; for example, a level 30
        // unit costs 750. With no base, or a base below its cap, it returns 0.
        if (isSelectUnitEnable((int)eSelectUnitId.Base) == false)
        {
            return 0;
        }

        UnitSort.UnitDataResource baseUnitData = getSelectUnitData((int)eSelectUnitId.Base);
        if (baseUnitData.UnitInfo == null)
        {
            return 0;
        }

        bool baseUnitLvMax = (baseUnitData.UnitInfo.lv == baseUnitData.UnitInfo.lv_max);
        // 強化合成上限に達している場合
        if (baseUnitLvMax == true)
        {
            // ユニットLv×25
            return unit.lv * 25;
        }

        return 0;
    }

    int getMaterialUnitPriceAll()
    {
        // Adds getMaterialUnitPrice for slots from 0 upward and stops at the first empty slot, so
        // with no base the total is 0.
        int price = 0;
        for (int i = 0; i < selectUnitDataList_.Length; i++)
        {
            if (isSelectUnitEnable(i) == false)
            {
                break;
            }
            price += getMaterialUnitPrice(getSelectUnitData(i).UnitInfo);
        }
        return price;
    }

    int getPriceAll()
    {
        // Adds the base's power_up_base_price to the per-level total.
        int price = getMaterialUnitPriceAll();

        if (isSelectUnitEnable(eSelectUnitId.Base) == true)
        {
            price += getSelectUnitData((int)eSelectUnitId.Base).UnitInfo.power_up_base_price;
        }

        return price;
    }

    int getTotalPrice()
    {
        // Cost of the run: the base's power_up_base_price per selected material, plus a cap-raise
        // charge. With gainMaxLv_ above 0 the charge is the master lv_price times the new cap
        // limit_lv + gainMaxLv_. Otherwise, a base already at lv_max pays a fifth of the price per
        // material (integer division). Example with base price 100 and three materials: 300
        // normally, 60 at the level cap, or 300 + 3000 with lv_price 1000, limit_lv 1 and gain 2.
        int price = 0;
        int materialPrice;
        int limitpPrice = 0;
        int updateLimiteMax=0;

        if (isSelectUnitEnable(eSelectUnitId.Base) == true)
        {
            UnitSort.UnitDataResource unitData = getSelectUnitData((int)eSelectUnitId.Base);
            price = unitData.UnitInfo.power_up_base_price;

            updateLimiteMax = (unitData.UnitInfo.limit_lv + gainMaxLv_);

            // 上限増加する場合に限界突破価格を考慮する
            if (gainMaxLv_ > 0)
            {
                MessageData.UnitSameStrengthenMaster masterData = GameManager.getUnitSameStrengthenMaster(unitData.UnitInfo.lv_limit_id);
                if ( masterData != null)
                {
                    int lv_price = (int)masterData.lv_price;
                    // Missing master data only logs an error, and the cap-raise charge stays 0.
                    limitpPrice = lv_price * updateLimiteMax;
                }
                else
                {
                    DebugLog.PrintError("SameStrengthenMaster None [limit_id=" + unitData.UnitInfo.lv_limit_id + "]", DebugLog.Category.ALL);
                }
            }
            // ユニットのレベルが上限に達しているか
            else if (unitData.UnitInfo.lv == unitData.UnitInfo.lv_max)
            {
                price = price / 5;
            }
        }
        else
        {
            return 0;
        }

        // Starts at -1 so the base slot is not counted; a base plus three materials gives 3. With
        // no material the result is the cap charge alone.
        int count = -1;
        for (int i = 0; i < selectUnitDataList_.Length; i++)
        {
            if (isSelectUnitEnable(i) == false)
            {
                continue;
            }
            count++;
        }

        return (price * count) + limitpPrice;
    }

    /// <summary>
    /// Shows at most one warning, in this priority: no base, not enough money (requiredPrice_ above
    /// playerMoney_), no material, a material of rarity 3 or above. When none applies the warning
    /// object is hidden. Callers pass whether a base and a first material exist.
    /// </summary>
    void updateWarningText(bool baseUnit, bool materialUnit = false)
    {
        bool active_flag = true;

        if (baseUnit == false)
        {
            getManageGameObject((int)eUiObject.Warning).GetComponent<UILabel>().text =
                    getMessage(mypageMessage.ELabels.UNIT_STRENGTH_WARNING_BASE);
        }
        else if (requiredPrice_ > playerMoney_)
        {
            getManageGameObject((int)eUiObject.Warning).GetComponent<UILabel>().text =
                    getMessage(mypageMessage.ELabels.UNIT_STRENGTH_WARNING_MONEY);
        }
        else if (materialUnit == false)
        {
            getManageGameObject((int)eUiObject.Warning).GetComponent<UILabel>().text =
                    getMessage(mypageMessage.ELabels.UNIT_STRENGTH_WARNING_MATERIAL);
        }
        else if(isMaterialUnitStar3Over() == true)
        {
            getManageGameObject((int)eUiObject.Warning).GetComponent<UILabel>().text =
                    getMessage(mypageMessage.ELabels.UNIT_STRENGTH_WARNING_STAR);
        }
        else
        {
            active_flag = false;
        }

        setManageObjectVisible((int)eUiObject.Warning, active_flag);
    }

    /// <summary>
    /// Resets one slot and frees its icon and texture. The slot must hold an icon: callers check
    /// isSelectUnitEnable first or, in selectClear's shift loop, only reach filled slots.
    /// </summary>
    void selectUnitDataClear(int index)
    {
        selectUnitDataList_[index].UnitSeqId = UNIT_NONE_INDEX;
        selectUnitDataList_[index].Unit = null;
        selectUnitDataList_[index].UnitIndex = UNIT_NONE_INDEX;
        selectUnitDataList_[index].Icon.requestDead();
        selectUnitDataList_[index].Icon = null;
        selectUnitDataList_[index].isStar3Over = false;
    }

    /// <summary>
    /// Select Clear is enabled only when a material exists; All Clear when a material or a base
    /// exists. With neither, both are off.
    /// </summary>
    void updateClearButton()
    {

        if (isSelectUnitEnable(eSelectUnitId.Material_01) == true)
        {
            getManageGameObject((int)eUiObject.SelectAllClearButton).GetComponent<UIButton>().isEnabled = true;
            getManageGameObject((int)eUiObject.AllClearButton).GetComponent<UIButton>().isEnabled = true;
            return;
        }

        if (isSelectUnitEnable(eSelectUnitId.Base) == true)
        {
            getManageGameObject((int)eUiObject.SelectAllClearButton).GetComponent<UIButton>().isEnabled = false;
            getManageGameObject((int)eUiObject.AllClearButton).GetComponent<UIButton>().isEnabled = true;
            return;
        }

        getManageGameObject((int)eUiObject.SelectAllClearButton).GetComponent<UIButton>().isEnabled = false;
        getManageGameObject((int)eUiObject.AllClearButton).GetComponent<UIButton>().isEnabled = false;
    }

    //--------------------------------------
    // ユニットキャラウィンドウ
    //--------------------------------------
    SaleUnitIconData createUnitIcon(UnitSort.UnitDataResource unitData, int selectIndex)
    {
        // Slot icons get tap ids after every possible list id. For example, with playerUnitMax_
        // 100 and 80 units, slot 2 gets id 102, and messageCallback maps it back to slot 2 by
        // subtracting the same max.
        int posIndex = Mathf.Max(playerUnitMax_, unitDataList_.Count) + selectIndex;

        INetReqMypages_getAsyncMypageData.SUnit unit = unitData.UnitInfo;
        // Slot 0 uses BaseChara and slot n the n-th SelectChara object.
        GameObject gameObject = getManageGameObject((int)eUiObject.BaseChara + selectIndex);
        UIWidget widget = gameObject.GetComponent<UIWidget>();
        UnitIcon icon = new UnitIcon();
        icon.parentObject = gameObject;
        icon.SetTapCallback((uint)posIndex);
        icon.SetLongPressCallback((uint)posIndex);
        addObject(icon);

        // The icon takes the unit data here. Its texture is then requested through the resource
        // cache using image_no, or 1 when image_no is 0, and released later by
        // SaleUnitIconData.requestDead.
        icon.SetUnitData(unit, string.Empty, string.Empty, true);
        // キャラ画像
        uint resId = ResourceManager.requestLoadCache(
            GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_CharaUnitPng, unitData.UnitInfo.image_no != 0 ? unitData.UnitInfo.image_no : 1),
            EResourceDataType.TEXTURE,
            EResourceLocation.OVER_RIDE,
            false);

        // テクスチャセット
        icon.SetTexture(resId);
        icon.SetAppend(DataList.eAppendType.None);
        icon.SetFilter(DataList.eFilter.None);
        icon.SetMark(DataList.eMarkType.None);
        // Size and depth come from the slot widget, so the icon matches the slot frame.
        icon.setScale(new Vector3((float)widget.width, (float)widget.height, 1.0f));
        icon.setDepthVal(widget.depth);
        icon.SetBoost(unit.unit_id);

        return new SaleUnitIconData() { Icon = icon, resourceId = resId };
    }

    void updateBaseUnitStatus()
    {
        // ベースマテリアル選択無しのときは"---"
        if (isSelectUnitEnable(eSelectUnitId.Base) == true)
        {
            // With a base selected, shows its projected state: the level after gainExp_, the cap
            // after gainMaxLv_, exp text, skill level and skill-up text, and the exp gauge.
            INetReqMypages_getAsyncMypageData.SUnit unit = getSelectUnitData((int)eSelectUnitId.Base).UnitInfo;
            bool isLvMax = (unit.lv == unit.lv_max);
            bool isSkillLvMax = (unit.skill_lv > 0);

            // Expゲージ
            float expGauge = (float)(unit.exp + gainExp_) / (float)unit.lvup_exp;
            int afterExp = (int)(unit.lvup_exp - (unit.exp + gainExp_));
            if (expGauge > 1.0f || (isLvMax == true))
            {
                expGauge = 1.0f;
            }
            // アフターExp
            if (afterExp < 0)
            {
                afterExp = 0;
            }

            // レベル&最大レベル
            LvData lvData = getLvData();

            // レベル
            if (lvData.afterLv == unit.lv)
            {
                // 増えない場合は白表示で
                getManageGameObject((int)eUiObject.Status_Level).GetComponent<UILabel>().text = "" + lvData.afterLv;
            }
            else
            {
                // The level text gets an NGUI color tag prefix when the projected level differs
                // from the current one.
                getManageGameObject((int)eUiObject.Status_Level).GetComponent<UILabel>().text = "[40ff40]" + lvData.afterLv;
            }

            // 最大レベル
            UILabel lvMaxText = getManageGameObject((int)eUiObject.Status_MaxLevel).GetComponent<UILabel>();
            lvMaxText.text = ("" + lvData.maxLv);
            // The cap text color comes from GameManager.getLvColorLvMax for this unit and the
            // projected cap.
            lvMaxText.color = GameManager.getLvColorLvMax(unit.unit_id, lvData.maxLv);

			// LimitUp shows only while a cap gain exists. When the current level equals the
			// projected cap, the exp text gets dash placeholders instead of numbers.
			setManageObjectVisible((int)eUiObject.LimitUp, gainMaxLv_ > 0);

            // 次レベルまで/なるまで
            if (unit.lv == lvData.maxLv)
            {
                getManageGameObject((int)eUiObject.Status_NextLvExp).GetComponent<UILabel>().text =
                    SystemManager.getMessageManager().getFormatMessage(
                    EResourceMessage.START_AUTO, (int)mypageMessage.ELabels.QUEST_CONFIRM_COST_VALUE, "---", "---");
            }
            else
            {
                getManageGameObject((int)eUiObject.Status_NextLvExp).GetComponent<UILabel>().text =
                    SystemManager.getMessageManager().getFormatMessage(
                        EResourceMessage.START_AUTO, (int)mypageMessage.ELabels.QUEST_CONFIRM_COST_VALUE, lvData.totalExp, lvData.lvUpExp);
            }

            // スキルレベル&メッセージ
            getManageGameObject((int)eUiObject.Status_SkillLevel).GetComponent<UILabel>().text = (isSkillLvMax == true) ? ("" + unit.skill_lv) : ("--");

            // Expゲージ動かす
            getManageGameObject((int)eUiObject.ExpGauge).GetComponent<UISprite>().fillAmount = (isLvMax == true) ? 1.0f : expGauge;
			// The gauge object becomes fully transparent when the fraction is 0 or less.
			Utility.setAlphaGameObject( getManageGameObject((int)eUiObject.ExpGauge), expGauge > 0.0f ? 1.0f : 0.0f );

            // 成長メッセージ
            getManageGameObject((int)eUiObject.SkillUpMessage).GetComponent<UILabel>().text = (isSkillLvMax == true) ? (getSkillUpText()) : (string.Empty);

        }
        else
        {
            // No base: every status label is reset to dashes, and the gauge is emptied and made
            // transparent.
            getManageGameObject((int)eUiObject.Status_Level).GetComponent<UILabel>().text = "---";
            UILabel lvMaxText = getManageGameObject((int)eUiObject.Status_MaxLevel).GetComponent<UILabel>();
            lvMaxText.text = ("---");
            lvMaxText.color = Color.white;

            getManageGameObject((int)eUiObject.Status_NextLvExp).GetComponent<UILabel>().text = SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, (int)mypageMessage.ELabels.QUEST_CONFIRM_COST_VALUE, "---", "---");
            getManageGameObject((int)eUiObject.Status_SkillLevel).GetComponent<UILabel>().text = "--";
            getManageGameObject((int)eUiObject.SkillUpMessage).GetComponent<UILabel>().text = string.Empty;

            // ゲージ初期化
            getManageGameObject((int)eUiObject.ExpGauge).GetComponent<UISprite>().fillAmount = 0.0f;
            Utility.setAlphaGameObject(getManageGameObject((int)eUiObject.ExpGauge), 0.0f);

            //上限レベルアップメッセージOFF
			setManageObjectVisible((int)eUiObject.LimitUp, false);
        }
    }

    LvData getLvData()
    {
        // Recomputes gainExp_ and gainMaxLv_, then walks levels from the base's current level,
        // subtracting each level's GameManager.getLvUpExp cost while the exp covers it, up to the
        // projected cap lv_max + gainMaxLv_. Example: level 10 with exp 50 + gain 500 and costs
        // 300 then 400; level 10 costs 300, leaving 250, which does not cover 400, so afterLv is
        // 11. It reads slot 0, so a base must be selected.
        LvData lvData = new LvData();

        INetReqMypages_getAsyncMypageData.SUnit baseUnit = getSelectUnitData((int)eSelectUnitId.Base).UnitInfo;

        checkGainExp();
        checkGainMaxLv();

        int lv = baseUnit.lv;
        int exp = baseUnit.exp + gainExp_;
        lvData.maxLv = baseUnit.lv_max + gainMaxLv_;
        // Cost at the current level, shown in the next-level text.
        lvData.lvUpExp = GameManager.getLvUpExp(baseUnit.unit_id, lv, lvData.maxLv);
        lvData.totalExp = exp;
        for(; lv < lvData.maxLv; ++lv)
        {
            int lvup_exp = GameManager.getLvUpExp(baseUnit.unit_id, lv, lvData.maxLv);
            if(exp < lvup_exp)
            {
                break;
            }
            exp -= lvup_exp;
        }
        lvData.afterLv = lv;

        return lvData;
    }

    eSkillUpCategory getUnitSkillUpCategory(INetReqMypages_getAsyncMypageData.SUnit checkUnit)
    {
        // Classifies what a candidate does for the base's skill. None when the base has no skill
        // (skill_id 0) or is at dfUnitSkillLvMax_; Confirmed when the categories match; Chance
        // when only the skill categories match. category is checked first, so a unit matching both
        // is Confirmed.
        INetReqMypages_getAsyncMypageData.SUnit baseUnit = getSelectUnitData((int)eSelectUnitId.Base).UnitInfo;

        // ベースユニットが未指定
        if (baseUnit.skill_id == 0)
        {
            return eSkillUpCategory.None;
        }

        if (baseUnit.skill_lv == dfUnitSkillLvMax_)
        {
            return eSkillUpCategory.None;
        }

        // ベースユニットとカテゴリーが同じ
        if (baseUnit.category == checkUnit.category)
        {
            return eSkillUpCategory.Confirmed;
        }

        // ベースユニットとスキルカテゴリーが同じ
        if (baseUnit.skill_category == checkUnit.skill_category)
        {
            return eSkillUpCategory.Chance;
        }

        return eSkillUpCategory.None;
    }

    eSkillUpCategory getUnitSkillUpCategory(int selectIndex)
    {
        return getUnitSkillUpCategory( getSelectUnitData( selectIndex ).UnitInfo );
    }

    string getSkillUpText()
    {
        // Keeps the strongest category among the selected materials, stopping early on Confirmed,
        // then maps it to a message; None gives an empty string.
        eSkillUpCategory minCategory = eSkillUpCategory.None;
        eSkillUpCategory category = eSkillUpCategory.None;
        for (int i = 1; i < selectUnitDataList_.Length; i++)
        {
            if (isSelectUnitEnable(i) == false)
            {
                continue;
            }
            category = getUnitSkillUpCategory(i);
            if (minCategory < category)
            {
                minCategory = category;
                if (minCategory == eSkillUpCategory.Confirmed)
                {
                    break;
                }
            }
        }

        string message = string.Empty;
        switch (minCategory)
        {
            case eSkillUpCategory.Confirmed:
                message = getMessage(mypageMessage.ELabels.UNIT_STRENGTH_SKILLUP_CONFIRMED);
                break;
            case eSkillUpCategory.Chance:
                message = getMessage(mypageMessage.ELabels.UNIT_STRENGTH_SKILLUP);
                break;
            default:    // eSkillUpCategory.None:
                break;
        }

        return message;
    }

    // 選択されているか
    bool isSelectUnitEnable(eSelectUnitId Id)
    {
        return isSelectUnitEnable((int)Id);
    }

    bool isSelectUnitEnable(int Id)
    {
        // UnitDataの添字がマイナスの場合は未選択
        if (selectUnitDataList_[Id].UnitIndex == UNIT_NONE_INDEX)
        {
            return false;
        }

        // UnitIconがNullの場合は未選択
        if (selectUnitDataList_[Id].Icon == null)
        {
            return false;
        }

        return true;
    }

    bool isMaterialUnitStar3Over()
    {
        // Stops at the first empty material slot. Materials stay packed from slot 1 because
        // selectClear shifts later slots down, so no filled slot is skipped.
        for (int i = 1; i < selectUnitDataList_.Length; i++)
        {
            if (isSelectUnitEnable(i) == false)
            {
                break;
            }

            if (selectUnitDataList_[i].isStar3Over == false)
            {
                continue;
            }
            return true;
        }

        return false;
    }



    //-------------------------------------------
    // Network
    //-------------------------------------------
    void StrengtheningInit()
    {
        // Collects the base seq id and each filled material slot's seq id, creates the
        // INetReqUnits_sacrifice request and shows the loading indicator. The NetStrengthening
        // step polls the request and hides the indicator.
        long baseUnit = selectUnitDataList_[(int)eSelectUnitId.Base].UnitSeqId;
        List<long> materials = new List<long>();

        // ベースが選択されているか
        for (int i = 1; i < selectUnitDataList_.Length; i++)
        {
            if (isSelectUnitEnable(i) == false)
            {
                continue;
            }
            materials.Add(selectUnitDataList_[i].UnitSeqId);
        }

        GameManager.getScreenResident().getIndicator().setDisp(true);

        netStrengthening_ = new INetReqUnits_sacrifice(baseUnit, materials);


    }

    void StrengtheningActionInit()
    {

        //--------------------------------------------------
        // 合成オブジェクト起動
        //--------------------------------------------------
        objSynthetic_ = new objectUnitSynthetic();
        // The synthesis production object is added under the Synthetic object of the UI scene
        // returned by the owning screen. It gets the base and material seq ids and the finished
        // request, and this panel is deactivated until it ends.
        Base2DObject myPageUi = (Base2DObject)sendMessageScreen(screenUnit.eReceiveMessage.GetUiScene);
        uint synthesticId = addObject(objSynthetic_, myPageUi.getManageGameObject((int)EUi09Object.Synthetic));

        //--------------------------------------------------
        // ユニットデータ取得
        //--------------------------------------------------
        long baseSeqId = selectUnitDataList_[(int)eSelectUnitId.Base].UnitSeqId;
        List<long> materialSeqIdList = new List<long>();
        for (int i = 1; i < selectUnitDataList_.Length; i++)
        {
            if (isSelectUnitEnable(i) == false)
            {
                continue;
            }
            materialSeqIdList.Add(selectUnitDataList_[i].UnitSeqId);
        }

        objSynthetic_.setUnitData(baseSeqId, materialSeqIdList);
        objSynthetic_.setNetSacrifice(netStrengthening_);
        initializeImmediate(synthesticId);

        //--------------------------------------------------
        // メニュー非活性
        //--------------------------------------------------

        setActiveFlag(false);
    }

    bool StrengtheningAction()
    {
        //--------------------------------------------------
        // こっちのデータを更新
        //--------------------------------------------------

        // 合成オブジェクトが終われば完了したとみなす
        if (objSynthetic_.isProductionEnd() == false)
        {
            // Returns false each frame until the production finishes; the work below runs once.
            return false;
        }

        // 合成オブジェクト廃棄
        objSynthetic_.requestDead();

        // メニュー活性化
        setActiveFlag(true);

        //--------------------------------------------------
        // マイページトップ
        //--------------------------------------------------
        sendMessageScreen(screenMyPage.eReceiveMessage.SetActiveParameterPlate, new object[] { false });

        //--------------------------------------------------
        // プレイヤーデータ取得
        //--------------------------------------------------
        INetReqMypages_getSyncMypageData.SPlayerData playerData =
            (INetReqMypages_getSyncMypageData.SPlayerData)sendMessageScreen(screenMyPage.eReceiveMessage.GetPlayerData);

        // プレイヤーお金更新
        playerMoney_ = playerData.money - requiredPrice_;

        // マイページパラメータにお金を設定
        sendMessageScreen(screenMyPage.eReceiveMessage.SetParameterMoney, new object[] { playerMoney_ });
        // Money is the owning screen's player money minus requiredPrice_. It is pushed to the
        // parameter display, the shared player data and this panel's label.
        sendMessageScreen(screenMyPage.eReceiveMessage.SetPlayerDataMoney, new object[] { playerMoney_ });
        getManageGameObject((int)eUiObject.Money).GetComponent<UILabel>().text = "" + playerMoney_;

        //--------------------------------------------------
        // ベースユニットを処理
        //--------------------------------------------------
        SelectUnitData baseUnit = selectUnitDataList_[0];
        // baseUnit is a copy of slot 0 because SelectUnitData is a struct. It carries the seq id
        // of the unit returned by the server, which is used below to find the base again after the
        // list shrinks; slot 0 itself is rebuilt there.
        if (baseUnit.UnitSeqId != netStrengthening_._data.unit.unit_seq_id)
        {
            baseUnit.UnitSeqId = netStrengthening_._data.unit.unit_seq_id;
            baseUnit.Unit = netStrengthening_._data.unit;
        }

        // The base's entry in unitDataList_ is replaced with the returned unit before any removal,
        // while UnitIndex still points at the right entry.
        unitDataList_[baseUnit.UnitIndex].UnitInfo = netStrengthening_._data.unit;

        //--------------------------------------------------
        // ユニットを除外
        //--------------------------------------------------
        // 分離先リスト
        List<INetReqMypages_getAsyncMypageData.SUnit> unit_list = new List<INetReqMypages_getAsyncMypageData.SUnit>();

        // 素材ユニットデータリスト
        List<UnitSort.UnitDataResource> removeUnitDataList = new List<UnitSort.UnitDataResource>();
        List<int> removeUnitSetIndexList = new List<int>();

        // Splits unitDataList_ into units to keep, whose info goes to the owning screen as the new
        // unit list, and material entries to remove, matched by the slots' UnitIndex values.
        for (int i = 0; i < unitDataList_.Count; ++i)
        {
            // 素材か
            bool isMaterial = false;
            for (int m = 1; m < selectUnitDataList_.Length; ++m)
            {
                if (i != selectUnitDataList_[m].UnitIndex)
                {
                    continue;
                }

                isMaterial = true;
                break;
            }

            // 素材の場合削除する
            if (isMaterial == true)
            {
                removeUnitDataList.Add(unitDataList_[i]);
                removeUnitSetIndexList.Add(unitSetIndexList_[i]);
                continue;
            }
            unit_list.Add(unitDataList_[i].UnitInfo);
        }

        // マイページ共通パラメータ更新
        sendMessageScreen(screenMyPage.eReceiveMessage.SetUnitList, new object[] { unit_list });
        sendMessageScreen(screenMyPage.eReceiveMessage.UpdateEquipmentParameter);

        //--------------------------------------------------
        // 素材限定で選択を情報クリアする
        // 目標のみの場合のList処理は上で対応済み
        selectMaterialClearAll();
        //--------------------------------------------------
        // 素材
        foreach (UnitSort.UnitDataResource remove_unit in removeUnitDataList)
        {
            // Entries are removed by reference only after selectMaterialClearAll has freed the
            // material slots, because the slots hold indices into the list before it shrinks.
            unitDataList_.Remove(remove_unit);
        }
        unitSetIndexList_.Clear();

        // Obj is renumbered to the new positions, and unitSetIndexList_ is rebuilt with one empty
        // mark per remaining unit, keeping the two lists parallel.
        for (int i = 0; i < unitDataList_.Count; i++)
        {
            unitSetIndexList_.Add(UNIT_NONE_INDEX);
            unitDataList_[i].Obj = i;
        }

        // ベースを再設定
        for (int i = 0; i < unitDataList_.Count; ++i)
        {
            // Finds the base by seq id in the shrunk list and rebuilds slot 0 with its new index,
            // info and a fresh icon, keeping its rarity flag.
            if (unitDataList_[i].UnitInfo.unit_seq_id != baseUnit.UnitSeqId)
            {
                continue;
            }

            //3以上の星持つ素材をベースにしてるとき
            bool rarityFlag = selectUnitDataList_[(int)eSelectUnitId.Base].isStar3Over;

            selectUnitDataClear((int)eSelectUnitId.Base);
            selectUnitDataList_[(int)eSelectUnitId.Base].UnitSeqId = unitDataList_[i].UnitInfo.unit_seq_id;
            selectUnitDataList_[(int)eSelectUnitId.Base].Unit = unitDataList_[i].UnitInfo;
            selectUnitDataList_[(int)eSelectUnitId.Base].UnitIndex = i;
            selectUnitDataList_[(int)eSelectUnitId.Base].Icon = createUnitIcon(unitDataList_[i], (int)eSelectUnitId.Base);
            selectUnitDataList_[(int)eSelectUnitId.Base].isStar3Over = rarityFlag;
            break;
        }

        // Rebuilds the list as material candidates for the updated base; Run stays disabled until
        // materials are chosen again.
        createUnitIconList();
        updateUnitNumberText();

        // 決定ボタンを使えなくする
        getManageGameObject((int)eUiObject.RunButton).GetComponent<UIButton>().isEnabled = false;

        return true;
    }
    //----------------------------------------------------------
    // 並び替え合成関連
    //----------------------------------------------------------
    void setPosIndex(int index, int num)
    {
        // Stores a unit's material order as slot number minus one, so slot 1 becomes 0, then
        // rebuilds the list data while keeping the icon object.
        unitSetIndexList_[index] = num - 1;
        updateUnitIconList(false);
    }

    void initPosIndex(int index)
    {
        unitSetIndexList_[index] = UNIT_NONE_INDEX;
        updateUnitIconList(false);
    }

    UnitSort.UnitDataResource getUnitData(int index)
    {
        // Maps a display position to its unitDataList_ entry through unitDataIndexList_, as filled
        // by the last rebuild.
        return unitDataList_[unitDataIndexList_[index]];
    }

    UnitSort.UnitDataResource getSelectUnitData(int index)
    {
        // Reads a slot's unitDataList_ entry. The slot must be filled, since UNIT_NONE_INDEX is
        // not a valid list index.
        return unitDataList_[selectUnitDataList_[index].UnitIndex];
    }

    //----------------------------------------------------------
    // ソート＆フィルタ
    //----------------------------------------------------------
    void unitListSort()
    {
        // Builds the list, refreshes the sort text and scrolls to the top. It then rebuilds
        // unitSetIndexList_ with one entry per unit and relocates each filled slot by seq id,
        // updating its UnitIndex and setting the unit's mark to slot number minus one, which is -1
        // for the base. The icons were built before the marks were rebuilt, so callers build the
        // list again afterwards.
        createUnitIconList();
        // Any pending button press is dropped.
        selectButton_ = eButtonLocalId.None;

        updateSortButtonText();

        // Bug 150120#01, Bug 150123#05
        // スクロールの表示中最上部に復帰させる・
        if (null != uiScrollView_)
        {
            uiScrollView_.ResetScroll();
        }

        // index初期化
        unitSetIndexList_.Clear();
        for (int i = 0; i < unitDataList_.Count; ++i)
        {
            unitSetIndexList_.Add(UNIT_NONE_INDEX);
        }

        for (int selectIndex = 0; selectIndex < selectUnitDataList_.Length; selectIndex++)
        {
            if (isSelectUnitEnable(selectIndex) == false)
            {
                continue;
            }

            for (int viewIndex = 0; viewIndex < unitDataList_.Count; viewIndex++)
            {
                if (unitDataList_[viewIndex].UnitInfo.unit_seq_id != selectUnitDataList_[selectIndex].UnitSeqId)
                {
                    continue;
                }

                selectUnitDataList_[selectIndex].UnitIndex = viewIndex;
                unitSetIndexList_[viewIndex] = selectIndex - 1;
                break;
            }
        }
    }

    void updateSortButtonText()
    {
        UILabel title = getManageGameObject((int)eUiObject.SortText).GetComponent<UILabel>();

        title.text = UnitSort.GetSortString(m_sortParam.sortType);
    }

    void createDialog(eDialog type)
    {
        switch (type)
        {
            case eDialog.SortSelect:
                {
                    // The dialog receives m_sortParam; its id is kept in m_sortDialog so the Sort
                    // step can poll and destroy it.
                    UnitSortDialog dialog = new UnitSortDialog(m_sortParam);
                    m_sortDialog = addObject(dialog, "MyPage3dRoot");
                }
                break;
        }
    }

    //----------------------------------------------------------
    // ダイアログ
    //----------------------------------------------------------
    string getMessage(mypageMessage.ELabels label)
    {
        // Looks up a label in the START_AUTO message resource by its integer value.
        return SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, (int)label);
    }

    string getFormatMessage(mypageMessage.ELabels label, params object[] args)
    {
        return SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, (int)label, args);
    }

    DataList.eAppendType getIconAppendType(int iconIndex)
    {
        // The base gets the Base mark. A material gets eAppendType.Max plus its order mark, so
        // order 2 (slot 3) yields Max + 2. Other units get None.
        DataList.eAppendType type = DataList.eAppendType.None;
        long unitSeqId = getUnitData(iconIndex).UnitInfo.unit_seq_id;

        long baseSeqId = (long)UNIT_NONE_INDEX;
        if (isSelectUnitEnable(eSelectUnitId.Base) == true)
        {
            baseSeqId = selectUnitDataList_[(int)eSelectUnitId.Base].UnitSeqId;
        }

        if (unitSeqId == baseSeqId)
        {
            type = DataList.eAppendType.Base;
        }
        else if (unitSetIndexList_[unitDataIndexList_[iconIndex]] != UNIT_NONE_INDEX)
        {
            type = (DataList.eAppendType)((int)(DataList.eAppendType.Max + unitSetIndexList_[unitDataIndexList_[iconIndex]]));
        }

        return type;
    }

    DataList.eFilter getIconFilterType(int iconIndex)
    {
        // The base and the material units are dimmed with HalfWhite; others are not.
        long unitSeqId = getUnitData(iconIndex).UnitInfo.unit_seq_id;

        long baseSeqId = (long)UNIT_NONE_INDEX;
        if (isSelectUnitEnable(eSelectUnitId.Base) == true)
        {
            baseSeqId = selectUnitDataList_[(int)eSelectUnitId.Base].UnitSeqId;
        }

        if (unitSeqId == baseSeqId)
        {
            return DataList.eFilter.HalfWhite;
        }
        else if (unitSetIndexList_[unitDataIndexList_[iconIndex]] != UNIT_NONE_INDEX)
        {
            return DataList.eFilter.HalfWhite;
        }

        return DataList.eFilter.None;
    }

    DataListTemp.eTextType[] getIconUpperTextType(INetReqMypages_getAsyncMypageData.SUnit unit)
    {
        // Builds the tags shown on top of an icon. With no base: party, ShopMember or None, then a
        // unit_type tag, then New or None. With a base: the unit_type tag, then for units other
        // than the base a LvMaxUp, Bbup2, Bbup1 or None tag, then New or None, so the base's own
        // icon has one entry fewer.
        List<DataListTemp.eTextType> upperType = new List<DataListTemp.eTextType>();

        //-----------------------------------------------
        // フィルターと強化選択による上部テキスト表示チェック
        //-----------------------------------------------
        bool isBaseSelect = (isSelectUnitEnable(eSelectUnitId.Base) == false);
        if (isBaseSelect == true)
        {
            // パーティメンバー
            {
                if (isPartyMember(unit.unit_seq_id))
                {
                    upperType.Add(DataListTemp.eTextType.PartyMember);
                }
                else if (unit.is_pig_base == true)
                {
                    upperType.Add(DataListTemp.eTextType.ShopMember);
                }
                else
                {
                    upperType.Add(DataListTemp.eTextType.None);
                }
            }


            // 強化・進化・売却
            switch (unit.unit_type)
            {
                // unit_type 1, 2 and 3 map to the Strength, Evolve and Sale member tags; other
                // values give None.
                case 1:
                    upperType.Add(DataListTemp.eTextType.StrengthMember);
                    break;
                case 2:
                    upperType.Add(DataListTemp.eTextType.EvolveMember);
                    break;
                case 3:
                    upperType.Add(DataListTemp.eTextType.SaleMember);
                    break;
                default:
                    upperType.Add(DataListTemp.eTextType.None);
                    break;
            }

            // new
            if (unit.is_new > 0)
            {
                upperType.Add(DataListTemp.eTextType.New);
            }
            else
            {
                upperType.Add(DataListTemp.eTextType.None);
            }
        }
        else    // 強化合成基準カードが既に存在している場合
        {
            {
                switch (unit.unit_type)
                {
                    case 1:
                        upperType.Add(DataListTemp.eTextType.StrengthMember);
                        break;
                    case 2:
                        upperType.Add(DataListTemp.eTextType.EvolveMember);
                        break;
                    case 3:
                        upperType.Add(DataListTemp.eTextType.SaleMember);
                        break;
                    default:
                        upperType.Add(DataListTemp.eTextType.None);
                        break;
                }
            }

            // スキルUP&限界突破UP表示
            if (isSelectUnitEnable(eSelectUnitId.Base) == true)
            {
                // This branch is only entered with a base selected, so slot 0 is filled here.
                INetReqMypages_getAsyncMypageData.SUnit baseUnit = getSelectUnitData((int)eSelectUnitId.Base).UnitInfo;
                if (baseUnit.unit_seq_id != unit.unit_seq_id)
                {
                    // The cap-raise tag takes precedence over the skill-up tags.
                    if(isIconLvMaxUpMaterial(baseUnit, unit))
                    {
                        upperType.Add(DataListTemp.eTextType.LvMaxUp);
                    }
                    else
                    {
                        switch (getUnitSkillUpCategory(unit))
                        {
                            case eSkillUpCategory.Confirmed:
                                upperType.Add(DataListTemp.eTextType.Bbup2);
                                break;
                            case eSkillUpCategory.Chance:
                                upperType.Add(DataListTemp.eTextType.Bbup1);
                                break;
                            default: // eSkillUpCategory.None
                                upperType.Add(DataListTemp.eTextType.None);
                                break;
                        }
                    }
                }
            }
            
            // new
            if (unit.is_new > 0)
            {
                upperType.Add(DataListTemp.eTextType.New);
            }
            else
            {
                upperType.Add(DataListTemp.eTextType.None);
            }
        }

        return upperType.ToArray();
    }

    DataListTemp.eTextType[] getIconUnderTextType()
    {
        // The text under each icon follows the current sort type.
        List<DataListTemp.eTextType> underText = new List<DataListTemp.eTextType>();

        underText.Add(UnitSort.GetUnderIconTextType(m_sortParam.sortType));

        if (underText.Count == 0)
        {
            underText.Add(DataListTemp.eTextType.None);
        }

        return underText.ToArray();
    }

    void playInAnimation()
    {
        // Both objects play their clip; isEndAnimation waits until neither is playing.
        getManageGameObject((int)eUiObject.Plate).animation.Play("UI_09_plate_in");
        getManageGameObject((int)eUiObject.Parts).animation.Play("ui_09_chara_parts_in");

    }

    void playOutAnimation()
    {
        getManageGameObject((int)eUiObject.Plate).animation.Play("UI_09_plate_out");
        getManageGameObject((int)eUiObject.Parts).animation.Play("ui_09_chara_parts_out");
    }

    bool isEndAnimation()
    {
        if( getManageGameObject((int)eUiObject.Plate).animation.isPlaying)
            return false;
        if( getManageGameObject((int)eUiObject.Parts).animation.isPlaying)
            return false;

        return true;
    }



    void createDialog()
    {
        // Three message slots for the format string. Each applicable notice fills the next slot
        // with a trailing newline: a rarity-3 material, a cap raise, and a base whose level
        // already reaches the projected cap. Unused slots stay empty strings.
        object[] messageList = { string.Empty, string.Empty, string.Empty };
        int i = 0;
        if (isMaterialUnitStar3Over() == true)
        {
            messageList[i++] = getMessage(mypageMessage.ELabels.UNIT_STRENGTH_DIALOG_WARNING_RARITY) + "\n";
        }
        if (maxLvUpUnitSeqIdList_.Count > 0)
        {
            messageList[i++] = getMessage(mypageMessage.ELabels.UNIT_STRENGTH_DIALOG_NOTICE_LV_LIMIT_UP) + "\n";
        }
        INetReqMypages_getAsyncMypageData.SUnit baseUnit = getSelectUnitData((int)eSelectUnitId.Base).UnitInfo;
        // Reads slot 0. Run is enabled only once a first material exists, and OnTap fills slot 0
        // before any material slot, so a base is set here.
        if(baseUnit.lv >= (baseUnit.lv_max + gainMaxLv_))
        {
            messageList[i++] = getMessage(mypageMessage.ELabels.UNIT_STRENGTH_DIALOG_WARNING_LV_MAX) + "\n";
        }

        // With nothing to warn about, no dialog is created and dialogMediator_ is set to null.
        if (i == 0)
        {
            dialogMediator_ = null;
            return;
        }

        string message = getFormatMessage(mypageMessage.ELabels.UNIT_STRENGTH_DIALOG_QUESTION, messageList);

        CommonDialog tempDialog = new CommonDialog();
        dialogMediator_ = tempDialog.getMediator();
        addObject(tempDialog);

        // Button 0 is No and button 1 is Yes, colored red. The back button maps to button 0, and
        // waitDialog treats only result 1 as Yes.
        string[] dialogButton = { getMessage(mypageMessage.ELabels.NO_BUTTON), getMessage(mypageMessage.ELabels.YES_BUTTON) };
        dialogMediator_.setupDialog(CommonDialog.Small, message, false, false, dialogButton);
        dialogMediator_.setButtonType(1, CommonDialog.ButtonType.ColorRed);
        dialogMediator_.setBackButton(0);
    }

    eDialogResult waitDialog()
    {
        if (dialogMediator_ == null)
        {
            return eDialogResult.Yes;
        }

        if (dialogMediator_.resultFix == false)
        {
            return eDialogResult.Wait;
        }

        if (dialogMediator_.result == 1)
        {
            return eDialogResult.Yes;
        }

        return eDialogResult.No;
    }

    void updateUnitNumberText()
    {
        UILabel unitNumber = getManageGameObject((int)eUiObject.UnitNum).GetComponent<UILabel>();
        // The count turns red when owned units exceed playerUnitMax_, for example 101 of 100.
        unitNumber.text = "" + unitDataList_.Count;
        // 999/999を超えている
        if (unitDataList_.Count > playerUnitMax_)
        {
            unitNumber.color = Color.red;
        }
        else
        {
            unitNumber.color = Color.white;
        }
    }

    void updateRequiredPrice()
    {
        UILabel requiredPrice = getManageGameObject((int)eUiObject.RequiredPrice).GetComponent<UILabel>();
        requiredPrice.text = "" + requiredPrice_;
        // Only ever disables Run, never enables it, so callers set Run first and call this
        // afterwards to apply the money check.
        if (requiredPrice_ > playerMoney_)
        {
            //強化合成はお金足りないと使えないよん
            requiredPrice.color = Color.red;
            getManageGameObject((int)eUiObject.RunButton).GetComponent<UIButton>().isEnabled = false;
        }
        else
        {
            requiredPrice.color = Color.white;
        }
    }

    //----------------------------------------
    // UIボタン
    //----------------------------------------
    public override bool sendButtonMessage(InputReceiveParam pParam)
    {
        // Buttons act only in the Select step; otherwise the event goes straight to the base
        // class. Unit buttons record selectButton_ and play a sound, leaving the work to update()
        // on the next frame.
        if (step_ == eStep.Select)
        {
            if (pParam.iId_ == (int)eButtonUniqueId.Unit)
            {
                switch ((eButtonLocalId)pParam.iLocalId_)
                {
                    case eButtonLocalId.Back:
                        selectButton_ = eButtonLocalId.Back;
                        GameManager.playSe(GameManager.eSeType.SeType_Cancel);
                        return true;

                    case eButtonLocalId.TabRed:
                        selectButton_ = eButtonLocalId.TabRed;
                        GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
                        return true;

                    case eButtonLocalId.TabBlue:
                        selectButton_ = eButtonLocalId.TabBlue;
                        GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
                        return true;

                    case eButtonLocalId.TabGreen:
                        selectButton_ = eButtonLocalId.TabGreen;
                        GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
                        return true;

                    case eButtonLocalId.TabPurple:
                        selectButton_ = eButtonLocalId.TabPurple;
                        GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
                        return true;

                    case eButtonLocalId.TabYellow:
                        selectButton_ = eButtonLocalId.TabYellow;
                        GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
                        return true;

                    case eButtonLocalId.TabAll:
                        selectButton_ = eButtonLocalId.TabAll;
                        GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
                        return true;

                    case eButtonLocalId.Sort:
                        selectButton_ = eButtonLocalId.Sort;
                        GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
                        return true;

                    case eButtonLocalId.Run:
                        selectButton_ = eButtonLocalId.Run;
                        GameManager.playSe(GameManager.eSeType.SeType_DecisionL);
                        sendMessageScreen(screenMyPage.eReceiveMessage.SetShortcutDisable);
                        return true;

                    case eButtonLocalId.SelectClear:
                        selectButton_ = eButtonLocalId.SelectClear;
                        GameManager.playSe(GameManager.eSeType.SeType_Cancel);
                        return true;

                    case eButtonLocalId.AllClear:
                        selectButton_ = eButtonLocalId.AllClear;
                        GameManager.playSe(GameManager.eSeType.SeType_Cancel);
                        return true;

                    case eButtonLocalId.FilterEnable:
						GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
                        selectButton_ = eButtonLocalId.FilterEnable;
						// Unlike the other cases, FilterEnable breaks out of the switch, so the
						// event also reaches base.sendButtonMessage.
						break;
                }
            }
            // システムボタン
            else if(pParam.iId_ == (int)eButtonUniqueId.System)
            {
                // The system back button is treated like the panel's own Back.
                switch((eButtonSystemLocalId)pParam.iLocalId_)
                {
                case eButtonSystemLocalId.Back:
                    selectButton_ = eButtonLocalId.Back;
                    GameManager.playSe(GameManager.eSeType.SeType_Cancel);
                    return true;
                }
            }
        }
        return base.sendButtonMessage(pParam);
    }

    // メッセージコールバック
    public override object messageCallback(object message, object[] args)
    {
        // 素材からプレゼントボックスへ移動
        if (step_ == eStep.RunEffect && objSynthetic_ != null)
        {
            // During RunEffect every message is first forwarded to the synthesis object and then
            // also handled here.
            objSynthetic_.messageCallback(message, args);
        }

        // コールバック
        if (message is UnitIcon.eMessage)
        {
            switch ((UnitIcon.eMessage)message)
            {
                case UnitIcon.eMessage.OnTap:
                    {
                        if (Utility.typeCheck(args, typeof(uint)) == false)
                        {
                            DebugLog.PrintError("argument error", DebugLog.Category.ALL);
                            break;
                        }

                        // Saved because selection rebuilds the list and resets the scroll; it is
                        // restored after handling.
                        float value = uiScrollView_.verticalScrollBar.value;

                        uint id = (uint)args[0];
                        // Captured before handling, so the sound is DecisionM when no base was
                        // selected before the tap and StartNormal otherwise.
                        bool baseMode = !isSelectUnitEnable(eSelectUnitId.Base);
                        int selectIndex = UNIT_NONE_INDEX;

                        // ベースが選択された
                        int max = Mathf.Max(playerUnitMax_, unitDataList_.Count);
                        // Ids below max come from list icons: the unit goes into the first empty
                        // slot, which is slot 0 while no base is chosen. Ids from max upward come
                        // from slot icons and clear that slot.
                        if (max > id)
                        {
                            for (int i = 0; i < (int)eSelectUnitId.MAX; ++i)
                            {
                                if (isSelectUnitEnable(i) == false)
                                {
                                    selectIndex = i;
                                    break;
                                }
                            }

                            setSelectUnit((int)id, selectIndex);
                        }
                        else
                        {
                            selectIndex = (int)id - max;
                            if (selectIndex < (int)eSelectUnitId.MAX)
                            {
                                selectClear(selectIndex);
                                updateRequiredPrice();
                                updateBaseUnitStatus();
                                updateClearButton();
                            }
                        }

                        // 選択中の場所を残す
                        uiScrollView_.verticalScrollBar.value = value;

                        // 決定SE
                        if (baseMode == true)
                        {
                            GameManager.playSe(GameManager.eSeType.SeType_DecisionM);
                        }
                        else // 通常SE
                        {
                            GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
                        }
                    }
                    return null;

                case UnitIcon.eMessage.OnLongPress:
                    {
                        if (Utility.typeCheck(args, typeof(uint)) == false)
                        {
                            DebugLog.PrintError("argument error", DebugLog.Category.ALL);
                            break;
                        }

                        uint id = (uint)args[0];
                        DebugLog.Print("OnLongPress ID(" + id + ")", DebugLog.Category.ALL);

                        // 選択できない側
                        long seqId;
                        // Long press opens unit info for a list icon by display position, or for a
                        // slot icon by the slot's seq id, using the same id split as OnTap.
                        int max = Mathf.Max(playerUnitMax_, unitDataList_.Count);
                        if (max > id)
                        {
                            seqId = getUnitData((int)id).UnitInfo.unit_seq_id;
                            sendMessageScreen(screenMyPage.eReceiveMessage.CreateInfoCharacterParam, new object[]{screenMyPage.CreateInfoCharacterParam.Create(seqId, false)});
                        }
                        else
                        {
                            // 選択側
                            int selectIndex = (int)id - max;
                            seqId = selectUnitDataList_[selectIndex].UnitSeqId;
                            sendMessageScreen(screenMyPage.eReceiveMessage.CreateInfoCharacterParam, new object[]{screenMyPage.CreateInfoCharacterParam.Create(seqId, false)});
                        }
                        GameManager.playSe(GameManager.eSeType.SeType_StartNormal);

                    }
                    return null;
            }
        }
        else if (message is screenUnit.eSendMessage)
        {
            switch ((screenUnit.eSendMessage)message)
            {
                case screenUnit.eSendMessage.Close:
                    // Close only sets forceClose_; update() performs the slide-out.
                    forceClose_ = true;
                    return null;

                case screenUnit.eSendMessage.IsClose:
                    // The owner polls IsClose until step_ reaches End.
                    return (step_ == eStep.End);
            }
        }

        return base.messageCallback(message, args);
    }

    //-------------------------------------------
    // データセーブ
    //-------------------------------------------
    private void DataSave()
    {
        Common.GlobalSave.SaveUnitScreen();
    }

	private void InitFilterButton()
	{
		getManageGameObject((int)eUiObject.FilterOnText).GetComponent<UILabel>().text = UnitSort.GetEnableFilterString(true);
		getManageGameObject((int)eUiObject.FilterOffText).GetComponent<UILabel>().text = UnitSort.GetEnableFilterString(false);
	}

	private void SetFilterButton()
	{
		setManageObjectVisible((int)eUiObject.FilterOn, m_sortParam.enableFilter);
		setManageObjectVisible((int)eUiObject.FilterOff, !m_sortParam.enableFilter);
	}
}
