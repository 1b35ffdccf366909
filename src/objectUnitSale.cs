/*
 * Runs the unit sale panel: the player picks up to ten owned units from a filtered, sorted icon
 * list, sees the total price, confirms, and the sale request is sent to the server. initialize()
 * reads player data, party decks and the saved sort settings from the owning screen and resets the
 * ten sale slots. update() then drives an eStep state machine through load, in-animation,
 * selection, sort dialog, sale confirm, network sale, completion and out-animation.
 * sendButtonMessage and messageCallback act only during Select: buttons are stored in
 * selectButton_ for update to handle, while icon taps change the selection at once. Three index
 * lists tie the views together: unitDataList_ holds every unit, unitDataIndexList_ maps each
 * visible icon to an index in it, and unitSetIndexList_ maps that index to a sale slot.
 */
using System.Collections.Generic;
using UnityEngine;

public class objectUnitSale : Base2DObject
{
    /// <summary>
    /// Used as both width and height of every list icon passed to UnitIconList.Setup.
    /// </summary>
    private const float ICON_SIZE = 96.0f;
    private const float ICON_OFFSET = 5.0f;
    private static readonly Vector2 SCROLL_VIEW_LEFT_TOP = new Vector2(-320.0f, 20.0f);
    /// <summary>
    /// Evaluates to 20 - 72 = -52 and is the starting Y offset given to DataList.SetupInfoSummary.
    /// </summary>
    private static readonly float START_OFFSET_Y = (SCROLL_VIEW_LEFT_TOP.y - 72.0f);
    /// <summary>
    /// Base area of the scroll view. createUnitIconList and updateUnitIconList copy it and stretch
    /// its bottom edge by the screen height scale.
    /// </summary>
    private static readonly Rect SCROLL_VIEW_USE_RECT = new Rect(-320.0f, -400.0f, 640.0f, 500.0f);
    private const float SCROLL_SIZE_X = 640.0f;
    private static readonly Vector2 SCROLL_VIEW_POS = new Vector2(0.0f, -3.0f);
    private const int NUM_FILTER_TAB = 6;
    /// <summary>
    /// Number of sale slots. It matches the ten SelectChara objects and the ten active-window
    /// objects in eUiObject.
    /// </summary>
    private const int MAX_SALE_UNIT = 10;
    private const int MAX_SORT_TYPE = 10;
    /// <summary>
    /// Sentinel for an empty sale slot (both UnitSeqId and UnitIndex) and for an unselected unit in
    /// unitSetIndexList_.
    /// </summary>
    private const int UNIT_NONE_INDEX = -1;
    
    private const int NUM_ICON_SCROLL = 5;

    /// <summary>
    /// Icon data for the scroll list. It is rebuilt on every list refresh and released through
    /// AllRelease before being replaced or dropped.
    /// </summary>
    private DataList dataList_;
    private UIScrollView uiScrollView_;
    /// <summary>
    /// Created only in createUnitIconList and destroyed in datasRelease. updateUnitIconList reuses
    /// it, so it must already exist when that method runs.
    /// </summary>
    private UnitIconList unitIconList_;

    /// <summary>
    /// Pending button press. sendButtonMessage sets it, and update handles it once during Select
    /// and then resets it to None.
    /// </summary>
    private eButtonLocalId selectButton_;

    private eStep step_;

    /// <summary>
    /// Every owned unit in server order. Each entry's Obj holds its own index, which
    /// createUnitIconList uses to map sorted results back into this list.
    /// </summary>
    private List<UnitSort.UnitDataResource> unitDataList_;
    /// <summary>
    /// One entry per visible icon, in display order. Each value is an index into unitDataList_. It
    /// is cleared by datasRelease and refilled by createUnitIconList.
    /// </summary>
    private List<int> unitDataIndexList_;

    /// <summary>
    /// Parallel to unitDataList_: for each unit, the sale slot it occupies, or -1. It drives the
    /// slot-number badge and half-white filter on list icons.
    /// </summary>
    private List<int> unitSetIndexList_;

    

    /// <summary>
    /// Sequence ids of units placed in any party deck, each stored once. CheckUnit hides these
    /// units from the sale list.
    /// </summary>
    private List<long> unitPartyMemberList_;

    /// <summary>
    /// Unit capacity from player data. It colours the owned-count label and sets the base that
    /// separates list icon ids from sale slot icon ids.
    /// </summary>
    private int playerUnitMax_ = 0;

    /// <summary>
    /// The ten sale slots. Occupied slots stay packed from index 0 because taps fill the first
    /// empty slot and selectClear shifts later slots down. updateButton relies on this by checking
    /// slot 0 alone.
    /// </summary>
    private SaleUnitData[] saleUnitDataList_;
    /// <summary>
    /// Object names handed to setupManageObjects. Position i is the object later fetched with
    /// eUiObject value i, so the array and eUiObject must keep the same order and count (45 each).
    /// </summary>
    private static readonly string[] szUiObjectName = new string[]
 	{
		"sale_tab_button_tonedown_01",
		"sale_tab_button_tonedown_02",
		"sale_tab_button_tonedown_03",
		"sale_tab_button_tonedown_04",
		"sale_tab_button_tonedown_05",
		"sale_tab_button_tonedown_06",
		"shoji_window_count_text",
		"kakutoku_window_count_text",
		"chara_sale_text",
		"sale_window_02_text",
		"sale_window_03_text",
		"chara_sale_scroll_view",
		"chara_sale_scroll_view_hit",
		"sale_scroll_bar",
		"hensei_scroll_bar_bg",
		"hensei_scroll_bar_block",
		"sale_button_text",
		"sale_chara_01",
		"sale_chara_02",
		"sale_chara_03",
		"sale_chara_04",
		"sale_chara_05",
		"sale_chara_06",
		"sale_chara_07",
		"sale_chara_08",
		"sale_chara_09",
		"sale_chara_10",
		"sale_gosei_button",
		"sale_sentaku_clear_button",
		"chara_sale_plate",
		"chara_sale_parts",
		"sale_chara_01_active_window",
		"sale_chara_02_active_window",
		"sale_chara_03_active_window",
		"sale_chara_04_active_window",
		"sale_chara_05_active_window",
		"sale_chara_06_active_window",
		"sale_chara_07_active_window",
		"sale_chara_08_active_window",
		"sale_chara_09_active_window",
		"sale_chara_10_active_window",
		"sale_button_filter_on",
		"sale_button_filter_off",
		"button_filter_on_text",
		"button_filter_off_text",
	};
    /// <summary>
    /// Local ids compared with InputReceiveParam.iLocalId_ in sendButtonMessage. TabRed through
    /// SelectClear take consecutive values after TabRed.
    /// </summary>
    enum eButtonLocalId
    {
        None = 0x0,

        Back = 0x1b,
        TabRed = 0x1c,
        TabBlue,
        TabGreen,
        TabYellow,
        TabPurple,
        TabAll,
        Sort,
        Run,
        SelectClear,

        FilterEnable = 0x46,
    };

    //=========================================
    //////////////////////////////////////////
    //
    // UiObject
    //
    //////////////////////////////////////////
    enum eUiObject
	{
		/// <summary>
		/// Each value indexes szUiObjectName. tabToneChange loops from TabRed to TabAll, and
		/// createUnitIcon adds a slot number to SelectChara01, so those runs must stay consecutive
		/// and in this order.
		/// </summary>
		TabRed = 0,
		TabBlue,
		TabGreen,
		TabYellow,
		TabPurple,
		TabAll,
		Money,
		SalesPrice,
		SaleWarning,
		UnitNum,
		UnitMax,
		ScrollView,
		ScrollViewHit,
		ScrollBar,
		ScrollBarBg,
		ScrollBarBlock,
		SortText,
		SelectChara01,
		SelectChara02,
		SelectChara03,
		SelectChara04,
		SelectChara05,
		SelectChara06,
		SelectChara07,
		SelectChara08,
		SelectChara09,
		SelectChara10,
		RunButton,
		SelectClearButton,
		Plate,
		Parts,
		SelectChara01_Active,
		SelectChara02_Active,
		SelectChara03_Active,
		SelectChara04_Active,
		SelectChara05_Active,
		SelectChara06_Active,
		SelectChara07_Active,
		SelectChara08_Active,
		SelectChara09_Active,
		SelectChara10_Active,
        FilterOn,
        FilterOff,
        FilterOnText,
        FilterOffText,
	};

    /// <summary>
    /// A value type, so slots are edited in place through saleUnitDataList_[i]. Copies made by
    /// foreach do not write back. UnitSeqId lets unitListSort find the unit again after list
    /// indices change.
    /// </summary>
    public struct SaleUnitData
    {
        public long UnitSeqId;
        public int UnitIndex;
        public SaleUnitIconData Icon;
        public bool isStar3Over;
    };

    /// <summary>
    /// Pairs a slot icon with the texture it loaded so that both are released together.
    /// </summary>
    public class SaleUnitIconData
    {
        public UnitIcon Icon;
        public uint resourceId;

        public SaleUnitIconData()
        {
            resourceId = 0;
        }

        /// <summary>
        /// Destroys the icon and releases its cached texture. Icon must be set; callers only call
        /// this on occupied slots.
        /// </summary>
        public void requestDead()
        {
            Icon.requestDead();
            ResourceManager.release(resourceId, true);
        }
    };

    /// <summary>
    /// update advances several steps with step_++, so the order of members matters:
    /// LoadInit→Load→InInit→In→SelectInit→Select, SaleConfirmInit→SaleConfirm, SaleInit→Sale,
    /// SaleCompleteInit→SaleComplete, and OutInit→Out→End.
    /// </summary>
    enum eStep
    {
        LoadInit = 0,
        Load,
        InInit,
        In,

        SelectInit,
        Select,
        Sort,
        SaleConfirmInit,
        SaleConfirm,
        SaleInit,
        Sale,
        SaleCompleteInit,
        SaleComplete,

        OutInit,
        Out,
        End,
        NetError,
    };

    //=========================================

    public objectUnitSale()
	{

	}

    //=========================================

    public override void initialize()
    {
        base.initialize();


        //--------------------1205-------------------//
        Common.GlobalSave.LoadUnitScreen();
        // The sort parameters must be loaded before tabToneChange, updateSortButtonText and
        // SetFilterButton run below, because all three read m_sortParam.
        m_sortParam = Common.GlobalWork.GetUnitSort();
        //-------------------------------------------//

        setActiveFlag(true);

        // Registers the named UI objects. Every getManageGameObject call with an eUiObject index
        // depends on this having run first.
        setupManageObjects(szUiObjectName);

        // 選択キャラPlateは非表示
        sendMessageScreen(screenMyPage.eReceiveMessage.SetActiveParameterPlate, new object[] { false });

        // 所持金・売却額
        INetReqMypages_getSyncMypageData.SPlayerData parameter = (INetReqMypages_getSyncMypageData.SPlayerData)sendMessageScreen(screenMyPage.eReceiveMessage.GetPlayerData);

        salesPrice_ = 0;
        // Captured here and used by updateUnitNumberText and by the tap-id offset in
        // createUnitIcon and messageCallback.
        playerUnitMax_ = parameter.unit_max;
        
		// Stops the panel animations so the plate and parts stay still until playInAnimation runs
		// in the InInit step.
		getManageGameObject( (int)eUiObject.Plate ).animation.Stop();
        getManageGameObject( (int)eUiObject.Parts ).animation.Stop();
        

        // 金額
        getManageGameObject( (int)eUiObject.Money ).GetComponent<UILabel>().text = string.Empty + parameter.money;
        // Shows 0 because salesPrice_ was just reset.
        getManageGameObject( (int)eUiObject.SalesPrice ).GetComponent<UILabel>().text = string.Empty + salesPrice_;

        // 所持数
        getManageGameObject( (int)eUiObject.UnitNum ).GetComponent<UILabel>().text = "0";
        // The owned count stays "0" until setupUnitList calls updateUnitNumberText.
        getManageGameObject( (int)eUiObject.UnitMax ).GetComponent<UILabel>().text = string.Empty + playerUnitMax_;

        // 売却警告の表示
        setManageObjectVisible( (int)eUiObject.SaleWarning, false );

        // Hidden until LoadInit shows them, just before the in-animation starts.
        setManageObjectVisible( (int)eUiObject.Plate, false );
        setManageObjectVisible( (int)eUiObject.Parts, false );

        // 選択中キャラ
        setManageObjectVisible( (int)eUiObject.SelectChara01_Active, false );
        setManageObjectVisible( (int)eUiObject.SelectChara02_Active, false );
        setManageObjectVisible( (int)eUiObject.SelectChara03_Active, false );
        setManageObjectVisible( (int)eUiObject.SelectChara04_Active, false );
        setManageObjectVisible( (int)eUiObject.SelectChara05_Active, false );
        setManageObjectVisible( (int)eUiObject.SelectChara06_Active, false );
        setManageObjectVisible( (int)eUiObject.SelectChara07_Active, false );
        setManageObjectVisible( (int)eUiObject.SelectChara08_Active, false );
        setManageObjectVisible( (int)eUiObject.SelectChara09_Active, false );
        setManageObjectVisible( (int)eUiObject.SelectChara10_Active, false );

        // 保険
        getManageGameObject( (int)eUiObject.SaleWarning ).GetComponent<UILabel>().text = getMessage(mypageMessage.ELabels.UNIT_SELL_WARNING_TEXT);

        // 選択クリアボタン
        getManageGameObject( (int)eUiObject.SelectClearButton ).GetComponent<UIButton>().isEnabled = false;

        // スクロールビュー
        UnityEngine.GameObject scrollViewCollider = getManageGameObject((int)eUiObject.ScrollView);

        // Cached once here. Every later list rebuild parents its icons to this scroll view.
        uiScrollView_ = scrollViewCollider.GetComponent<UIScrollView>();
        uiScrollView_.ResetPosition();

        getManageGameObject((int)eUiObject.ScrollBarBg).GetComponent<UIWidget>().pivot = UIWidget.Pivot.Center;
        getManageGameObject((int)eUiObject.ScrollBarBlock).GetComponent<UIWidget>().pivot = UIWidget.Pivot.Center;

        // The first update call starts the load sequence from here.
        step_ = eStep.LoadInit;
        selectButton_ = 0;
        // Sets the tab tones to match the attribute filter restored from the saved sort settings.
        tabToneChange();

        

        // All ten slots start empty, with both ids set to -1 and no icon.
        saleUnitDataList_ = new SaleUnitData[MAX_SALE_UNIT];
        for( int i = 0; i < saleUnitDataList_.Length; i++ )
        {
            saleUnitDataList_[i].UnitSeqId = UNIT_NONE_INDEX;
            saleUnitDataList_[i].UnitIndex = UNIT_NONE_INDEX;
            saleUnitDataList_[i].Icon = null;
            saleUnitDataList_[i].isStar3Over = false;
        }

        updateSortButtonText();

        // Left empty here. setupUnitList appends one -1 for each unit.
        unitSetIndexList_ = new List<int>();
        unitDataIndexList_ = new List<int>();

		// 売却ボタン
		getManageGameObject((int)eUiObject.RunButton).GetComponent<UIButton>().isEnabled = false; 

        //--------------------------------------------------
        //パーティー所属ユニットを取得
        List<INetReqMypages_getSyncMypageData.SPartyDeck>
        partyDeckList = (List<INetReqMypages_getSyncMypageData.SPartyDeck>)sendMessageScreen(screenMyPage.eReceiveMessage.GetPartyDeckList);

        // Builds a deduplicated list of party unit ids. Empty deck positions (-1) and ids already
        // added are skipped.
        unitPartyMemberList_ = new List<long>();
        foreach (INetReqMypages_getSyncMypageData.SPartyDeck partydeck in partyDeckList)
        {
            foreach (INetReqMypages_getSyncMypageData.SParty party in partydeck.partyList)
            {
                if (party.unit_seq_id == -1) continue;
                if (isPartyMember(party.unit_seq_id) == true) continue;

                unitPartyMemberList_.Add(party.unit_seq_id);
			}
		}
		//--------------------------------------------------

        forceClose_ = false;

        // Sets the on/off label texts first, then shows the button that matches the saved
        // enableFilter value.
        InitFilterButton();
        SetFilterButton();
    }

    public override void _initialize()
    {
        // Shows the sale guide text in the screen's help area before the base initialisation.
        sendMessageScreen(screenMyPage.eReceiveMessage.HelpMessage, getMessage(mypageMessage.ELabels.UNIT_SALE_GUIDE));

        base._initialize();
    }

    public override void update()
    {
        // Each call handles at most one step. Init steps do their work once and advance, and wait
        // steps return until their condition holds.
        switch (step_)
        {
            // Load初期化
            case eStep.LoadInit:
                // LoadInit builds the list synchronously. The next step then waits until the
                // DataList reports its resources as loaded.
                LoadInit();
                step_++;
                break;

            // Load待ち
            case eStep.Load:
                if (!dataList_.IsResourceLoaded()) break;
                step_++;
                break;

            // イン初期化
            case eStep.InInit:
                // The In step waits for both the plate and the parts animations to finish.
                playInAnimation();
                step_++;
                break;

            // イン
            case eStep.In:
                if (!isEndAnimation()) break;
                step_++;
                break;

            // セレクト初期化
            case eStep.SelectInit:
				// ショートカット可能に
				sendMessageScreen(screenMyPage.eReceiveMessage.SetOnceShortcutEnable, new object[] { screenMyPage.eShortcut.Unit, });

				// 強化から戻るとボタンIDが-1になる為、ここで有効化をしなおす
				if( null != uiScrollView_ )
				{
					// Refreshes the scroll bars and position. This also runs after a failed sale,
					// which returns here through SelectInit.
					uiScrollView_.UpdateScrollbars();
					uiScrollView_.UpdatePosition();
				}
				step_++;
                break;

            // セレクト
            case eStep.Select:
                // Runs on every frame spent in Select, before the close check and the button
                // handling.
                if (null != dataList_)
                {
                    // スクロール値を初期化
                    dataList_.SetScrollPos(Vector2.zero);
                }

                // A Close request from the screen takes priority over any pending button and leads
                // straight to the out-animation.
                if (forceClose_ == true)
                {
                    // 終了
                    step_ = eStep.OutInit;
                    break;
                }

                // Handles at most one stored button per frame. Every branch falls through to the
                // reset below, including Back.
                if (selectButton_ == eButtonLocalId.None) break;
                switch (selectButton_)
                {
                    case eButtonLocalId.Back:
                        step_ = eStep.OutInit;
                        break;
                    case eButtonLocalId.TabRed:
                        // Each tab stores its attribute filter, updates the tab tones and rebuilds
                        // the list with the scroll reset.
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
                    // ソートダイアログ
                    case eButtonLocalId.Sort:
                        // The Sort step polls the dialog created here until it reports that it has
                        // ended.
                        createDialog(eDialog.SortSelect);
                        step_ = eStep.Sort;
                        break;
                    // 売却ボタン
                    case eButtonLocalId.Run:
                        // ショートカットを無効に
                        sendMessageScreen(screenMyPage.eReceiveMessage.SetShortcutDisable, null);
                        // Shortcuts stay disabled through the confirm and sale steps. They are
                        // re-enabled on No, after the completion dialog, or by SelectInit after a
                        // failed request.
                        step_ = eStep.SaleConfirmInit;
                         break;
                    // 選択クリアボタン
                    case eButtonLocalId.SelectClear:
                        // selectClearAll rebuilds the list only through occupied slots. The extra
                        // refresh redraws the list even when nothing was selected.
                        selectClearAll();
                        updateUnitIconList();
                        break;
                   
                    case eButtonLocalId.FilterEnable:
                        // unitListSort rebuilds the icons and then re-maps the selected slots into
                        // unitSetIndexList_. The second createUnitIconList draws the icons again
                        // using those re-mapped marks.
                        m_sortParam.enableFilter = !m_sortParam.enableFilter;
                        SetFilterButton();
                        //  デフォルトアイコン消し
                        unitListSort();
                        createUnitIconList();
                        break;
                }
                selectButton_ = eButtonLocalId.None;
                break;

            // 売却確認初期化
            case eStep.SaleConfirmInit:
                createDialog(eDialog.SaleConfirm);
                step_++;
                break;

            // 売却確認
            case eStep.SaleConfirm:
                // Result 0 is the first button, which is also the dialog's back button, and
                // returns to selection. Result 1 is the red button and starts the sale.
                if (dialogMediator_.resultFix == true)
                {
                    switch( dialogMediator_.result )
                    {
                        // いいえ
                        case 0:
                            // ショートカットを有効に
                            sendMessageScreen( screenMyPage.eReceiveMessage.SetShortcutEnable, null );
                            step_ = eStep.Select;
                            break;
                            
                        // はい
                        case 1:
                            step_ = eStep.SaleInit;
                            break;
                    }
                }
                break;

            // 売却初期化
            case eStep.SaleInit:
                // Builds and sends the sale request. The Sale step then polls it.
                saleRunInitialize();
                step_++;
                break;

            // 売却実行
            case eStep.Sale:
                // The indicator is hidden whatever the result. On error or cancel the selection is
                // kept and the flow re-enters SelectInit.
                if( !netSale_.isEnd() ) break;
                GameManager.getScreenResident().getIndicator().setDisp(false);
                if( netSale_.isError() || netSale_.isCanceled() )
                {
                    step_ = eStep.SelectInit;
                    break;
                }
                step_ = eStep.SaleCompleteInit;
                break;

            // 売却完了処理
            case eStep.SaleCompleteInit:
                // The dialog is created before saleComplete because its text formats salesPrice_,
                // which saleComplete resets to 0 through selectClearAll.
                createDialog(eDialog.SaleComplete);
                saleComplete();
                step_++;
                break;

            // 売却完了
            case eStep.SaleComplete:
                if (dialogMediator_.resultFix == true)
                {
                    // ショートカットを有効に
                    sendMessageScreen(screenMyPage.eReceiveMessage.SetShortcutEnable, null);
                    step_ = eStep.Select;
                }
                break;

            // ソート
            case eStep.Sort:
                // Any reply that is not a bool is treated the same as true, so the step leaves
                // Sort when the dialog answers that it has ended or gives no bool answer.
                object alive = sendMessageObject(m_sortDialog, UnitSortDialog.ReceiveMessage.IsSortEnd);
                if (alive is bool == false || (bool)alive == true)
                {
                    // The list is rebuilt only when the dialog reports a change. Either way the
                    // dialog object is destroyed and its id is reset to 0.
                    if (true.Equals(sendMessageObject(m_sortDialog, UnitSortDialog.ReceiveMessage.IsChange)))
                    {
                        SetFilterButton();

                        // デフォルトアイコン消し
                        unitListSort();
                        createUnitIconList();
                    }
                    getScreen().requestDeadObject(m_sortDialog);
                    m_sortDialog = 0;
                    step_ = eStep.Select;
                }
                break;

            // アウト初期化
            case eStep.OutInit:
                playOutAnimation();
                step_++;
                break;

            // アウト
            case eStep.Out:
                if (!isEndAnimation()) break;
                // On a forced close the category change is skipped and the panel goes straight to
                // End.
                if (forceClose_ == true)
                {
                    step_ = eStep.End;
                    break;
                }

                sendMessageScreen(screenUnit.eReceiveMessage.BackCategory, new object[] { screenUnit.eCategory.Sale });
                step_ = eStep.End;
                break;

            // 終了
            case eStep.End:
                // Stays here until the panel is removed. messageCallback's IsClose check is true
                // only in this step.
                break;

            // 通信エラー
            case eStep.NetError:
                break;
        }
        base.update();
    }

    public override void release()
    {
        // Shows the parameter plate again, frees the slot icons and list objects, and then saves
        // the unit screen settings.
        sendMessageScreen(screenMyPage.eReceiveMessage.SetActiveParameterPlate, new object[] { true });

        selectClearAll();
        datasRelease();

        DataSave();

        base.release();
    }
    /// <summary>
    /// Also clears unitDataIndexList_, so createUnitIconList can refill it from scratch after
    /// calling this.
    /// </summary>
    public void datasRelease()
    {
        if (null != dataList_)
        {
            dataList_.AllRelease(true);
            dataList_ = null;
        }

        if (null != unitIconList_)
        {
            unitIconList_.requestDead();
            unitIconList_ = null;
        }
        unitDataIndexList_.Clear();
    }

    private void LoadInit()
    {
        // Shows the plate and parts before the in-animation plays on them.
        setManageObjectVisible((int)eUiObject.Plate, true);
        setManageObjectVisible((int)eUiObject.Parts, true);

        // setupUnitList fills unitDataList_ and unitSetIndexList_, and unitListSort then builds
        // the first icon list from them.
        setupUnitList();

        // デフォルトアイコン消し
        unitListSort();
        createUnitIconList();
    }

    private void setupUnitList()
    {
        // Wraps each unit from the screen in a UnitDataResource whose Obj is its index in
        // unitDataList_, and precomputes its filter data. An empty unit list gives an empty list
        // and a count of 0.
        List<INetReqMypages_getAsyncMypageData.SUnit> unitList =
            (List<INetReqMypages_getAsyncMypageData.SUnit>)sendMessageScreen(screenMyPage.eReceiveMessage.GetUnitList);

        unitDataList_ = new List<UnitSort.UnitDataResource>();

        //  検索ありのリストを作る
        foreach (INetReqMypages_getAsyncMypageData.SUnit unit in unitList)
        {
            var res = new UnitSort.UnitDataResource();
            res.UnitInfo = unit;
            // Obj is set from Count before Add, so the first unit gets 0, the second 1, and so on.
            res.Obj = unitDataList_.Count;
            res.CalcFilter();

            unitDataList_.Add(res);
            unitSetIndexList_.Add(UNIT_NONE_INDEX);
        }

        updateUnitNumberText();
    }
    //--------------------------------------------------
    private bool isPartyMember(long seqId)
    {
        // Linear search through the party id list. It returns false when that list is empty.
        foreach (long id in unitPartyMemberList_)
        {
            if(id == seqId) return true;
		}

        return false;
	}
    //--------------------------------------------------
    private void createUnitIconList()
    {
        // Destroys the old list objects and clears the visible index list before they are rebuilt
        // below.
        datasRelease();
        Dictionary<long, INetReqMypages_getAsyncMypageData.SEquip> dataList_equip_item =
             sendMessageScreen(screenMyPage.eReceiveMessage.GetEquipmentList) as Dictionary<long, INetReqMypages_getAsyncMypageData.SEquip>;
        
        // Applies the current sort, filter and attribute settings, using equipment data, to
        // produce the ordered candidates.
        var list = UnitSort.CalcSortFilter(unitDataList_, m_sortParam, dataList_equip_item, null, UnitSort.eAttribute.None);

        // ソートされたキャラのみ作成
        var count = list.Count;
        for (int i = 0; i < count; ++i)
        {
            // Favourites, units flagged by is_pig_base and party members are left out. The rest
            // map back to unitDataList_ through Obj.
            if (CheckUnit(list[i].UnitInfo) == false) continue;
            unitDataIndexList_.Add((int)list[i].Obj);
        }

        DataListTemp[] DataListTemp_UnitIcon = new DataListTemp[unitDataIndexList_.Count];

        for (int i = 0; i < unitDataIndexList_.Count; i++)
        {
            // i is a visible position, so getUnitData resolves it through unitDataIndexList_.
            INetReqMypages_getAsyncMypageData.SUnit unit = getUnitData(i).UnitInfo;
            DataList.eMarkType markType = DataList.eMarkType.None;

            List<INetReqMypages_getAsyncMypageData.SEquip> equip = new List<INetReqMypages_getAsyncMypageData.SEquip>();

            // An equip sequence id of 0 marks an empty slot. Other ids are looked up in the
            // equipment dictionary.
            for (int j = 0; j < unit.equip_max; j++)
            {
                if (unit.GetEquipSeqId(j) == 0)
                {
                    continue;
                }

                equip.Add(dataList_equip_item[unit.GetEquipSeqId(j)]);
            }

            DataListTemp_UnitIcon[i] = new DataListTemp(
                unit,
                markType,
                getIconAppendType(i),
                getIconFilterType(i),
                getIconUpperTextType(unit),
                getIconUnderTextType(),
                equip.ToArray());
        }

        // アイコンリストの作成
        dataList_ = new DataList();
        Rect summaryRect = SCROLL_VIEW_USE_RECT;
        // Keeps yMax and moves yMin down by the extra screen height. With yMax = -400 + 500 = 100,
        // a scale size of 0 gives yMin = 100 - 500 = -400, the original rect, and a size of 60
        // gives -460.
        summaryRect.yMin = summaryRect.yMax - (SCROLL_VIEW_USE_RECT.height + SystemManager.GetScreenHeightScaleSize());
        dataList_.SetupInfoSummary(uiScrollView_.gameObject, START_OFFSET_Y, summaryRect, true);
        dataList_.SetDataList(DataListTemp_UnitIcon, 10);

        //--------------------1211-------------------//
        dataList_.SetScrollViewAndCollider(uiScrollView_.gameObject, getManageGameObject((int)eUiObject.ScrollViewHit),
   SCROLL_VIEW_POS, 7);
        //-------------------------------------------//
        unitIconList_ = new UnitIconList();
        // A new icon list is made on each full rebuild, because datasRelease destroyed the
        // previous one.
        unitIconList_.setParent(uiScrollView_.gameObject);
        unitIconList_.Setup(dataList_, new Vector2(ICON_SIZE, ICON_SIZE));
        unitIconList_.SetupInput(true, true);

        // Initialised immediately, so the icons exist before the scroll bar is shown and the
        // scroll is reset below.
        initializeImmediate(addObject(unitIconList_, "UI_00"));  // 作ると同時に初期化

        setManageObjectVisible((int)eUiObject.ScrollBar, true );
        uiScrollView_.enabled = true;
        if( null != uiScrollView_ )
        {
            uiScrollView_.ResetScroll();
        }
    }

    /// <summary>
    /// Returns false for units that must not be offered for sale in this list: favourites, units
    /// flagged is_pig_base, and party members.
    /// </summary>
    private bool CheckUnit(INetReqMypages_getAsyncMypageData.SUnit unit)
    {
        if (unit.is_favorite > 0)
            return false;// favorite

        if (unit.is_pig_base == true)
            return false;        //// 所属不可

        if (isPartyMember(unit.unit_seq_id) == true)
            return false;

        return true;
    }

    /// <summary>
    /// Lighter refresh used when only selection marks change. It rebuilds dataList_ and re-points
    /// the existing unitIconList_ while keeping unitDataIndexList_ and the current filter result.
    /// Equipment is passed as null.
    /// </summary>
    private void updateUnitIconList()
    {
        if (null != dataList_)
        {
            dataList_.AllRelease(true);
            dataList_ = null;
        }

        // ソートされたキャラのみ作成
        DataListTemp[] DataListTemp_UnitIcon = new DataListTemp[unitDataIndexList_.Count];

        for (int i = 0; i < unitDataIndexList_.Count; i++)
        {

            INetReqMypages_getAsyncMypageData.SUnit unit = getUnitData(i).UnitInfo;

            DataList.eMarkType markType = DataList.eMarkType.None;

            DataListTemp_UnitIcon[i] = new DataListTemp(
                unit,
                markType,
                getIconAppendType(i),
                getIconFilterType(i),
                getIconUpperTextType(unit),
                getIconUnderTextType(),
                null
                );
        }

        // アイコンリストの更新
        dataList_ = new DataList();
        Rect summaryRect = SCROLL_VIEW_USE_RECT;
        summaryRect.yMin = summaryRect.yMax - (SCROLL_VIEW_USE_RECT.height + SystemManager.GetScreenHeightScaleSize());
        dataList_.SetupInfoSummary(uiScrollView_.gameObject, START_OFFSET_Y, summaryRect, true);
        dataList_.SetDataList(DataListTemp_UnitIcon, 10);

        //--------------------1211-------------------//
        dataList_.SetScrollViewAndCollider(uiScrollView_.gameObject, getManageGameObject((int)eUiObject.ScrollViewHit),
   SCROLL_VIEW_POS, 7);
        //-------------------------------------------//
        unitIconList_.Setup(dataList_, new Vector2(ICON_SIZE, ICON_SIZE));
        setManageObjectVisible((int)eUiObject.ScrollBar, true);
        uiScrollView_.enabled = true;
        if( null != uiScrollView_ )
        {
            uiScrollView_.ResetScroll();
        }
    }

    /// <summary>
    /// The tab that matches the current attribute filter has its tone-down object hidden, and every
    /// other tab shows it. If no case matches, attribute stays -1 and all six show it.
    /// </summary>
    private void tabToneChange()
    {
        eUiObject attribute = (eUiObject)(-1);

        switch(m_sortParam.filter.attributeFilter)
        {
            case UnitSort.AttributeFilter.Red: attribute = eUiObject.TabRed; break;
            case UnitSort.AttributeFilter.Blue: attribute = eUiObject.TabBlue; break;
            case UnitSort.AttributeFilter.Green: attribute = eUiObject.TabGreen; break;
            case UnitSort.AttributeFilter.Yellow: attribute = eUiObject.TabYellow; break;
            case UnitSort.AttributeFilter.Purple: attribute = eUiObject.TabPurple; break;
            case UnitSort.AttributeFilter.All: attribute = eUiObject.TabAll; break;
        }

        for(eUiObject atr = eUiObject.TabRed; atr <= eUiObject.TabAll; ++atr)
        {
            getManageGameObject((int)atr).SetActive(atr != attribute);
        }
    }

    /// <summary>
    /// Changing the attribute rebuilds the visible list. Selected slots keep their units, since
    /// unitSetIndexList_ is indexed by unitDataList_ and is left unchanged.
    /// </summary>
    private void setFilter(UnitSort.AttributeFilter filter)
    {
        m_sortParam.filter.attributeFilter = filter;
        tabToneChange();
        createUnitIconList();
        if( null != uiScrollView_ )
        {
            uiScrollView_.ResetScroll();
        }
    }

    /// <summary>
    /// Toggles a visible unit: if it already sits in a slot, that slot is cleared, otherwise the
    /// unit goes into saleIndex. unitIndex is a visible position and saleIndex is a slot number, or
    /// -1 when messageCallback found no free slot.
    /// </summary>
    private void setSaleUnit(int unitIndex, int saleIndex)
    {
        if (unitDataList_.Count < unitIndex || unitIndex < 0) return;
        INetReqMypages_getAsyncMypageData.SUnit unit = getUnitData(unitIndex).UnitInfo;

        // 売却追加しようとしたキャラが選択されているか
        int saleListIndex = UNIT_NONE_INDEX;
        for (int i = 0; i < MAX_SALE_UNIT; i++)
        {
            // Slots store unitDataList_ indices, so the visible position is converted before
            // comparing.
            if (saleUnitDataList_[i].UnitIndex != unitDataIndexList_[unitIndex]) continue;
            saleListIndex = i;
            break;
        }

        if (saleListIndex == UNIT_NONE_INDEX)
        {
            // A saleIndex of -1 (all slots full) or an occupied slot returns without changing the
            // buttons or the price.
            if (MAX_SALE_UNIT < saleIndex || saleIndex < 0) return;
            if (saleUnitDataList_[saleIndex].UnitIndex >= 0) return;

            saleUnitDataList_[saleIndex].UnitSeqId = unit.unit_seq_id;
            saleUnitDataList_[saleIndex].UnitIndex = unitDataIndexList_[unitIndex];
            saleUnitDataList_[saleIndex].Icon = createUnitIcon(getUnitData(unitIndex), saleIndex);

            // Rarity 3 or more marks the slot and shows the sale warning. selectClear recomputes
            // the warning from these flags.
            if (3 <= unit.rarity)
            {
                saleUnitDataList_[saleIndex].isStar3Over = true;
                setManageObjectVisible((int)eUiObject.SaleWarning, true);
            }
            salesPrice_ += unit.sell_price;

            // Records the slot number for this unit and rebuilds the list so the icon shows its
            // slot badge and half-white filter.
            setPosIndex(unitDataIndexList_[unitIndex], saleIndex);
        }
        else
        {
            selectClear(saleListIndex);
        }

        updateButton();
        getManageGameObject((int)eUiObject.SalesPrice).GetComponent<UILabel>().text = string.Empty + salesPrice_;
    }

    /// <summary>
    /// Slots are packed from 0, so slot 0 is occupied exactly when any unit is selected. Both Run
    /// and Clear follow that.
    /// </summary>
    private void updateButton()
    {
        bool enable = isSelectUnitEnable(0); 
        getManageGameObject((int)eUiObject.RunButton).GetComponent<UIButton>().isEnabled = enable;
        getManageGameObject((int)eUiObject.SelectClearButton).GetComponent<UIButton>().isEnabled = enable;
    }

    /// <summary>
    /// Id is a slot number. A slot counts as selected only when it has both a unit index and an
    /// icon.
    /// </summary>
    private bool isSelectUnitEnable(int Id)
    {
        if (saleUnitDataList_[Id].UnitIndex == UNIT_NONE_INDEX) return false;
        if (saleUnitDataList_[Id].Icon == null) return false;
        return true;
    }

    /// <summary>
    /// Empties every occupied slot. For each one, initPosIndex clears its mark and rebuilds the
    /// list, and its icon and texture are released. The price and warning reset even when nothing
    /// was selected.
    /// </summary>
    private void selectClearAll()
    {
        int maxNum = saleUnitDataList_.Length;
        for (int i = 0; i < maxNum; i++)
        {
            if (!isSelectUnitEnable(i)) continue;
            initPosIndex(saleUnitDataList_[i].UnitIndex);
            saleUnitDataList_[i].UnitSeqId = UNIT_NONE_INDEX;
            saleUnitDataList_[i].UnitIndex = UNIT_NONE_INDEX;
            saleUnitDataList_[i].Icon.requestDead();
            saleUnitDataList_[i].Icon = null;
            saleUnitDataList_[i].isStar3Over = false;
        }

        salesPrice_ = 0;
        setManageObjectVisible((int)eUiObject.SaleWarning, false);
        getManageGameObject((int)eUiObject.SalesPrice).GetComponent<UILabel>().text = string.Empty + salesPrice_;

        updateButton();
    }

    /// <summary>
    /// Removes one slot and shifts later occupied slots down by one. Example: slots A,B,C cleared
    /// at 0 end as B,C,empty. Each step destroys the icon at the current slot and creates a new one
    /// for the moved unit under the lower slot object.
    /// </summary>
    private void selectClear(int saleIndex)
    {
        // The price is read through the slot's stored unit index, before the slot is emptied
        // below.
        salesPrice_ -= getUnitData(saleIndex,true).UnitInfo.sell_price;

        initPosIndex(saleUnitDataList_[saleIndex].UnitIndex);

        int emptyIndex = saleIndex;

        while (emptyIndex < MAX_SALE_UNIT)
        {
            saleUnitDataList_[emptyIndex].UnitSeqId = UNIT_NONE_INDEX;
            saleUnitDataList_[emptyIndex].UnitIndex = UNIT_NONE_INDEX;
            saleUnitDataList_[emptyIndex].Icon.requestDead();
            saleUnitDataList_[emptyIndex].Icon = null;
            saleUnitDataList_[emptyIndex].isStar3Over = false;

            int nextIndex = emptyIndex + 1;
            if (nextIndex >= MAX_SALE_UNIT) break;
            // Stops at the first empty slot. Because slots are packed, nothing lies beyond it.
            if (!isSelectUnitEnable(nextIndex)) break;

            // Moves the unit's mark to its new slot number. Each call rebuilds the list, so icon
            // badges follow the shift.
            setPosIndex(saleUnitDataList_[nextIndex].UnitIndex, emptyIndex);
            saleUnitDataList_[emptyIndex].UnitSeqId = saleUnitDataList_[nextIndex].UnitSeqId;
            saleUnitDataList_[emptyIndex].UnitIndex = saleUnitDataList_[nextIndex].UnitIndex;
            saleUnitDataList_[emptyIndex].Icon = createUnitIcon(getUnitData(nextIndex,true), emptyIndex);
            saleUnitDataList_[emptyIndex].isStar3Over = saleUnitDataList_[nextIndex].isStar3Over;

            emptyIndex++;
        }

        // The warning is recomputed from the remaining slots, because the cleared unit may have
        // been the only one with rarity 3 or more.
        bool active = false;
        // ★３以上のフラグを再セット
        foreach (SaleUnitData unitData in saleUnitDataList_)
        {
            if (unitData.UnitIndex == UNIT_NONE_INDEX) continue;
            if (unitData.isStar3Over == false) continue;

            active = true;
            break;
        }

        setManageObjectVisible( (int)eUiObject.SaleWarning, active );
    }

    // ユニット選択時に右側に表示するアイコン作成
    private SaleUnitIconData createUnitIcon(UnitSort.UnitDataResource unitData, int saleIndex)
    {
        // Slot icons get ids above every list icon id. With playerUnitMax_ 100, 80 units and slot
        // 2, the id is 102, and messageCallback subtracts the same maximum to get slot 2 back.
        var index = Mathf.Max(playerUnitMax_, unitDataList_.Count) + saleIndex;
        INetReqMypages_getAsyncMypageData.SUnit unit = unitData.UnitInfo;
        // Each slot's icon is parented to that slot's SelectChara object, so moving a unit between
        // slots needs a new icon.
        GameObject parentObject =
            getManageGameObject( (int)eUiObject.SelectChara01 + saleIndex );

        UIWidget parentWidget = parentObject.GetComponent<UIWidget>();
        
        UnitIcon icon = new UnitIcon();
        icon.parentObject = parentObject;
        icon.SetTapCallback((uint)index);
        icon.SetLongPressCallback((uint)index);
        addObject(icon,string.Empty);
        icon.SetUnitData(unit,string.Empty,string.Empty ,true);

        // An image_no of 0 falls back to image 1.
        string resource = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_CharaUnitPng,
            unitData.UnitInfo.image_no != 0 ? unitData.UnitInfo.image_no : 1);
        // The resource id is returned with the icon so SaleUnitIconData.requestDead can release
        // the texture.
        uint iResourceId = ResourceManager.requestLoadCache(resource, EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE, false);
        icon.SetTexture(iResourceId);

        icon.SetAppend(DataList.eAppendType.None);
        icon.SetFilter(DataList.eFilter.None);
        // Sized and layered to match the slot widget it sits on.
        icon.setScale(new Vector3(parentWidget.width, parentWidget.height, 1.0f));
        icon.setDepthVal(parentWidget.depth);
        //　3期　強化合成
        icon.SetBoost(unit.unit_id);

        return new SaleUnitIconData()
        {
            Icon = icon,
            resourceId = iResourceId,
        };
    }

    /// <summary>
    /// With salesUnit false, index is a visible position resolved through unitDataIndexList_. With
    /// true, it is a sale slot resolved through the slot's UnitIndex.
    /// </summary>
    private UnitSort.UnitDataResource getUnitData(int index,bool salesUnit = false)
    {
        if (salesUnit)
        {
            return unitDataList_[saleUnitDataList_[index].UnitIndex];
        }
        return unitDataList_[unitDataIndexList_[index]];
    }

    /// <summary>
    /// index is a unitDataList_ index and num is a slot number. Every call rebuilds the icon data.
    /// </summary>
    private void setPosIndex(int index, int num)
    {
        unitSetIndexList_[index] = num;
        updateUnitIconList();
    }

    /// <summary>
    /// Marks the unit as unselected and rebuilds the icon data. The slot itself is emptied by the
    /// caller.
    /// </summary>
    private void initPosIndex(int index)
    {
        unitSetIndexList_[index] = UNIT_NONE_INDEX;
        updateUnitIconList();
    }


    /// <summary>
    /// Rebuilds the list for new sort or filter settings and re-links selections. unitSetIndexList_
    /// is reset to one -1 per unit, then each occupied slot is matched by UnitSeqId to refresh its
    /// UnitIndex and the unit's slot mark.
    /// </summary>
    private void unitListSort()
    {
        createUnitIconList();
        selectButton_ = eButtonLocalId.None;

        // ソートボタンのテキスト設定
        updateSortButtonText();

        // スクロールビューのスクロールをリセット
        if( null != uiScrollView_ )
        {
            uiScrollView_.ResetScroll();
        }

        // 選択しているキャラをリセット
        unitSetIndexList_.Clear();
        for (int i = 0; i < unitDataList_.Count; i++)
        {
            unitSetIndexList_.Add(UNIT_NONE_INDEX);
        }

        // 選択状態で保持されているIndexを更新
        for (int i = 0; i < saleUnitDataList_.Length; i++)
        {
            if (!isSelectUnitEnable(i)) continue;
            for (int j = 0; j < unitDataList_.Count; j++)
            {
                if (unitDataList_[j].UnitInfo.unit_seq_id != saleUnitDataList_[i].UnitSeqId) continue;
                saleUnitDataList_[i].UnitIndex = j;
                unitSetIndexList_[j] = i;
                break;
            }
        }
    }

    /// <summary>
    /// The sort button label follows m_sortParam.sortType.
    /// </summary>
    private void updateSortButtonText()
    {
        // ソートボタンのテキストを設定
        getManageGameObject((int)eUiObject.SortText).GetComponent<UILabel>().text =
             UnitSort.GetSortString(m_sortParam.sortType);
    }

    /// <summary>
    /// Kinds of dialog created by createDialog(eDialog).
    /// </summary>
    enum eDialog
    {        
        SaleConfirm = 0,        // 売却確認
        SaleComplete,           // 売却完了
        SortSelect,             // ソートダイアログ
    };

    /// <summary>
    /// The confirm and complete dialogs go through the text overload and store dialogMediator_,
    /// whose result the SaleConfirm and SaleComplete steps poll. The sort dialog is a separate
    /// object whose id is kept in m_sortDialog for the Sort step.
    /// </summary>
    private void createDialog(eDialog type)
    {
        switch (type)
        {
            // 売却確認
            case eDialog.SaleConfirm:
                createDialog(
                    getMessage(mypageMessage.ELabels.UNIT_SALE_CONFIRM_TEXT),
                    getMessage(mypageMessage.ELabels.UNIT_SALE_CONFIRM_BUTTON_01),
                    getMessage(mypageMessage.ELabels.UNIT_SALE_CONFIRM_BUTTON_00)
                    );
                // Button 1 is drawn red, and the back action maps to button 0, so backing out
                // counts as the first button.
                dialogMediator_.setButtonType(1, CommonDialog.ButtonType.ColorRed); dialogMediator_.setBackButton(0);
                break;

            // 売却完了
            case eDialog.SaleComplete:
                createDialog(
                    getFormatMessage(mypageMessage.ELabels.UNIT_SALE_COMPLETED_TEXT, salesPrice_),
                    getMessage( mypageMessage.ELabels.UNIT_SALE_COMPLETED_BUTTON_00 )
                    );
                dialogMediator_.setButtonType(0, CommonDialog.ButtonType.ColorRed);dialogMediator_.setBackButton(0);
                break;

            // ソートセレクト
            case eDialog.SortSelect:               
                UnitSortDialog sortDialog = new UnitSortDialog(m_sortParam);
                m_sortDialog = addObject(sortDialog, "MyPage3dRoot");
                break;
        }
    }

    /// <summary>
    /// Each call replaces dialogMediator_, so update always reads the most recently created common
    /// dialog.
    /// </summary>
    private void createDialog(string text, params string[] buttons)
    {
        CommonDialog dialog = new CommonDialog();
        dialogMediator_ = dialog.getMediator();
        addObject(dialog);

        dialogMediator_.setupDialog( CommonDialog.Small, text, false, false, buttons );
    }


    private string getMessage( mypageMessage.ELabels label )
    {
        return SystemManager.getMessageManager().getMessage( EResourceMessage.START_AUTO, (int)label );
    }

    private string getFormatMessage(mypageMessage.ELabels label, params object[] args)
    {
        return SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, (int)label, args);
    }

    /// <summary>
    /// unitIndex is a visible position. A unit in slot n gets SaleSetId1 + n: slot 0 gives
    /// SaleSetId1 and slot 2 gives the value two after it.
    /// </summary>
    private DataList.eAppendType getIconAppendType(int unitIndex)
    {
		DataList.eAppendType appendType = DataList.eAppendType.None;

		int saleSetId = getSaleUnit_SetNumber(unitIndex);
        if (saleSetId != UNIT_NONE_INDEX)
        {
            appendType = (DataList.eAppendType)((int)DataList.eAppendType.SaleSetId1 + (int)saleSetId);
        }
		return appendType;
	}

    /// <summary>
    /// Selected units are drawn with the half-white filter.
    /// </summary>
    private DataList.eFilter getIconFilterType(int unitIndex)
    {
		DataList.eFilter filter = DataList.eFilter.None;
		if( getSaleUnit_SetNumber( unitIndex ) != UNIT_NONE_INDEX )
		{
			filter = DataList.eFilter.HalfWhite;
		}
		return filter;
	}

	/// <summary>
	/// Always returns three entries: membership (party, shop or none), the unit_type tag, and New
	/// or None.
	/// </summary>
	private DataListTemp.eTextType[] getIconUpperTextType(INetReqMypages_getAsyncMypageData.SUnit unit)
    {
		List<DataListTemp.eTextType> result = new List<DataListTemp.eTextType>();
		if (isPartyMember(unit.unit_seq_id))
		{
			result.Add(DataListTemp.eTextType.PartyMember);
		}
		else if (unit.is_pig_base)
		{
			result.Add(DataListTemp.eTextType.ShopMember);
		}
		else
		{
			result.Add(DataListTemp.eTextType.None);
		}

		switch (unit.unit_type)
		{
			case 1: result.Add(DataListTemp.eTextType.StrengthMember); break;		// 強化
			case 2: result.Add(DataListTemp.eTextType.EvolveMember); break;			// 進化
			case 3: result.Add(DataListTemp.eTextType.SaleMember); break;			// 売却
			default: result.Add(DataListTemp.eTextType.None); break;				// なし
		}

        if (unit.is_new > 0)
            result.Add(DataListTemp.eTextType.New);   
        else
            result.Add(DataListTemp.eTextType.None);

    return result.ToArray();
    }

    /// <summary>
    /// One label type chosen by the current sort type, shown under each icon.
    /// </summary>
    private DataListTemp.eTextType[] getIconUnderTextType()
    {
		List<DataListTemp.eTextType> result = new List<DataListTemp.eTextType>();

        // ソートで値が変わるテキスト
        result.Add(UnitSort.GetUnderIconTextType (m_sortParam.sortType));
        if (result.Count == 0) result.Add(DataListTemp.eTextType.None);
        return result.ToArray();
    }

    /// <summary>
    /// Two lookups: visible position to unitDataList_ index, then that index to its slot number or
    /// -1.
    /// </summary>
    private int getSaleUnit_SetNumber(int unitIndex)
    {
        return unitSetIndexList_[unitDataIndexList_[unitIndex]];
    }

    private void playInAnimation()
    {
        getManageGameObject((int)eUiObject.Plate).animation.Play("UI_09_plate_in");
        getManageGameObject((int)eUiObject.Parts).animation.Play("ui_09_chara_parts_in");
        
    }

    private void playOutAnimation()
    {
        getManageGameObject((int)eUiObject.Plate).animation.Play("UI_09_plate_out");
        getManageGameObject((int)eUiObject.Parts).animation.Play("ui_09_chara_parts_out");
    }

    /// <summary>
    /// Reports an end only when neither the plate nor the parts animation is still playing.
    /// </summary>
    private bool isEndAnimation()
    {
        if (getManageGameObject((int)eUiObject.Plate).animation.isPlaying == true) return false;
        if (getManageGameObject((int)eUiObject.Parts).animation.isPlaying == true) return false;
        return true;
    }

    /// <summary>
    /// Shows the owned unit count. It turns red when the count is above the player's capacity.
    /// </summary>
    private void updateUnitNumberText()
    {
        UILabel number = getManageGameObject((int)eUiObject.UnitNum).GetComponent<UILabel>();
        number.text = string.Empty + unitDataList_.Count;

        if (unitDataList_.Count > playerUnitMax_)
        {
            number.color = Color.red;
        }
        else
        {
            number.color = Color.white;
        }
    }

    /// <summary>
    /// Collects the sequence ids of occupied slots in slot order, shows the busy indicator and
    /// creates the sale request that the Sale step polls.
    /// </summary>
    private void saleRunInitialize()
    {
        List<long> list = new List<long>();
        foreach (SaleUnitData unitData in saleUnitDataList_)
        {
          if (unitData.UnitIndex == -1) continue;
          list.Add(unitDataList_[unitData.UnitIndex].UnitInfo.unit_seq_id);
        }

        GameManager.getScreenResident().getIndicator().setDisp(true);
        netSale_ = new INetReqUnits_sale(list);
    }

    /// <summary>
    /// Applies a successful sale: the returned money is pushed to the screen and the label, the
    /// sold units are removed, the remaining units are sent back to the screen, and the list is
    /// rebuilt.
    /// </summary>
    private void saleComplete()
    {
        int money = netSale_._data.money;
        sendMessageScreen(screenMyPage.eReceiveMessage.SetParameterMoney, new object[] { money });
        sendMessageScreen(screenMyPage.eReceiveMessage.SetPlayerDataMoney, new object[] { money });
        getManageGameObject((int)eUiObject.Money).GetComponent<UILabel>().text = string.Empty + money;

        List<INetReqMypages_getAsyncMypageData.SUnit> list=  new List<INetReqMypages_getAsyncMypageData.SUnit>();
        List<UnitSort.UnitDataResource> saleList = new List<UnitSort.UnitDataResource>();

        // Splits unitDataList_ into kept units, passed on as the screen's new unit list, and sold
        // entries, by checking each index against the slots.
        for (int i = 0; i < unitDataList_.Count; ++i)
        {
            bool isSale = false;
            foreach (SaleUnitData saleData in saleUnitDataList_)
            {
                if (i != saleData.UnitIndex) continue;
                isSale = true;
                break;
            }            

            if (isSale == false)  list.Add(unitDataList_[i].UnitInfo);
            else saleList.Add(unitDataList_[i]);
        }

        // 選択クリア
        selectClearAll();

        // Removes the sold entries by reference, which shifts the indices of the remaining units.
        foreach (var sale in saleList)
        {
            unitDataList_.Remove(sale);
        }

        // 配置クリア
        unitSetIndexList_.Clear();
        for (int i = 0; i < unitDataList_.Count; ++i)
        {
            unitSetIndexList_.Add(UNIT_NONE_INDEX);
            // Renumbers Obj and resets every mark so that both match the shifted positions before
            // createUnitIconList maps through them.
            unitDataList_[i].Obj = i;
        }

        // ユニット一覧セット
        sendMessageScreen(screenMyPage.eReceiveMessage.SetUnitList, new object[] { list });

        // 装備パラメータの更新
        sendMessageScreen(screenMyPage.eReceiveMessage.UpdateEquipmentParameter, new object[] { });

        createUnitIconList();
        updateUnitNumberText();
        
        GameManager.playSe(GameManager.eSeType.SeType_Coin);
    }



    /// <summary>
    /// Acts only during Select: each recognised button is stored in selectButton_ with its sound,
    /// for update to handle. The iId_ value decides whether iLocalId_ is read as a panel button or
    /// a system-frame button.
    /// </summary>
    public override bool sendButtonMessage(InputReceiveParam pParam)
    {
        if (step_ == eStep.Select)
        {
            if (pParam.iId_ == 5)
            {
                switch ((eButtonLocalId)pParam.iLocalId_)
                {
                    // 戻るボタン
                    case eButtonLocalId.Back:
                        selectButton_ = eButtonLocalId.Back;
                        GameManager.playSe(GameManager.eSeType.SeType_Cancel);
                        return true;

                    // 属性タブ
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

                    // ソートボタン
                    case eButtonLocalId.Sort:
                        selectButton_ = eButtonLocalId.Sort;
                        GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
                        return true;

                    // 売却ボタン
                    case eButtonLocalId.Run:
                        selectButton_ = eButtonLocalId.Run;
                        GameManager.playSe(GameManager.eSeType.SeType_DecisionM);
                        return true;

                    // 選択クリアボタン
                    case eButtonLocalId.SelectClear:
                        selectButton_ = eButtonLocalId.SelectClear;
                        GameManager.playSe(GameManager.eSeType.SeType_Cancel);
                        return true;

                    // Unlike the other cases this one breaks instead of returning, so the press
                    // also reaches base.sendButtonMessage.
                    case eButtonLocalId.FilterEnable:
                        GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
                         selectButton_ = eButtonLocalId.FilterEnable;
                        break;
                }
            }
            // システムフレーム
            else if (pParam.iId_ == 1)
            {
                switch ((eButtonSystemLocalId)pParam.iLocalId_)
                {
                    // 戻るボタン
                    case eButtonSystemLocalId.Back:
                        selectButton_ = eButtonLocalId.Back;
                        GameManager.playSe(GameManager.eSeType.SeType_Cancel);
                        return true;
                }
            }
        }

		return base.sendButtonMessage(pParam);
	}

    /// <summary>
    /// Handles icon taps and long presses and the screen's close messages, but only during Select.
    /// Everything else goes to the base class.
    /// </summary>
    public override object messageCallback(object message, object[] args)
    {
        if (step_ == eStep.Select)
        {
            if (message is UnitIcon.eMessage)
            {
                switch ((UnitIcon.eMessage)message)
                {
                    case UnitIcon.eMessage.OnTap:
                        {
                            if (!Utility.typeCheck(args, new System.Type[] { typeof(uint) }))
                            {
                                DebugLog.PrintError("argument error", DebugLog.Category.ALL);
                                break;
                            }
                            uint id = (uint)args[0];

                            // 選択されていないキャラID
                            int selectNoCharaId = UNIT_NONE_INDEX;

                            // Ids below the larger of capacity and unit count are list icons,
                            // found by visible position. Higher ids are slot icons, offset as in
                            // createUnitIcon.
                            int unitMaxCount = Mathf.Max(playerUnitMax_, unitDataList_.Count);
                            if (unitMaxCount > (int)id)
                            {
                                // Finds the first empty slot. It stays -1 when all ten are taken.
                                for (int i = 0; i < MAX_SALE_UNIT; i++)
                                {
                                    if (saleUnitDataList_[i].UnitIndex != UNIT_NONE_INDEX) continue;
                                    selectNoCharaId = i;
                                    break;
                                }

                                int sale=UNIT_NONE_INDEX;
                                for( int i = 0; i < MAX_SALE_UNIT; ++i )
                                {
                                    // Looks for a slot already holding the tapped unit. A match
                                    // means this tap removes it.
                                    if( saleUnitDataList_[i].UnitIndex != unitDataIndexList_[(int)id] )continue;
                                    sale = i;// 選択されているキャラ数
                                }
                                // setSaleUnit rebuilds the list, which resets the scroll, so the
                                // scroll bar value is saved and restored around it.
                                float bar = uiScrollView_.verticalScrollBar.value;
                                setSaleUnit((int)id, selectNoCharaId);
                                uiScrollView_.verticalScrollBar.value = bar;

                                // The cancel sound plays only when the unit was not selected and
                                // no slot was free, which is the case where setSaleUnit returned
                                // without change.
                                if (sale == UNIT_NONE_INDEX)
                                {
                                    if (selectNoCharaId == UNIT_NONE_INDEX)
                                    {
                                        GameManager.playSe(GameManager.eSeType.SeType_Cancel);
                                    }
                                    else
                                    {
                                        GameManager.playSe(GameManager.eSeType.SeType_StartNormal);

                                    }
                                }
                                else
                                {
                                    GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
                                }
                            }
                            else
                            {
                                // Converts the id back to a slot number. With a maximum of 100, id
                                // 102 clears slot 2.
                                selectNoCharaId = (int)id - unitMaxCount;
                                if (selectNoCharaId < MAX_SALE_UNIT)
                                {
                                    selectClear(selectNoCharaId);
                                    updateButton();
                                    getManageGameObject((int)eUiObject.SalesPrice).
                                        GetComponent<UILabel>().text = string.Empty + salesPrice_;
                                }
                                GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
                            }
                            return null;
                        }

                    // Opens the character info for the pressed unit. List icons resolve by visible
                    // position, and slot icons by slot number after removing the offset.
                    case UnitIcon.eMessage.OnLongPress:
                        if (!Utility.typeCheck(args, new System.Type[] { typeof(uint) }))
                        {
                            DebugLog.PrintError("argument error", DebugLog.Category.ALL);
                            break;
                        }
                        else
                        {
                            uint longPressId = (uint)args[0];
                            DebugLog.Print("OnLongPress ID(" + longPressId + ")", DebugLog.Category.ALL);

                            long int_data;

                            var unitMaxCount = Mathf.Max(playerUnitMax_, unitDataList_.Count);

                            if (unitMaxCount > (int)longPressId)
                            {
                                int_data = getUnitData((int)longPressId).UnitInfo.unit_seq_id;

                                sendMessageScreen(screenMyPage.eReceiveMessage.CreateInfoCharacterParam, new object[] { screenMyPage.CreateInfoCharacterParam.
                                        Create(int_data, false) });

                                GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
                            }
                            else
                            {
                                int_data = getUnitData((int)longPressId - unitMaxCount, true).UnitInfo.unit_seq_id;

                                sendMessageScreen(screenMyPage.eReceiveMessage.CreateInfoCharacterParam, new object[] { screenMyPage.CreateInfoCharacterParam.
                                        Create(int_data, false) });

                                // SEを鳴らす
                                GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
                            }


                        }
                        return null;
                }
            }
            else if (message is screenUnit.eSendMessage)
            {
                switch ((screenUnit.eSendMessage)message)
                {
                    case screenUnit.eSendMessage.Close:
                        // Only sets the flag. The Select step sees it on the next update and
                        // starts the out-animation.
                        forceClose_ = true;
                        return null;

                    case screenUnit.eSendMessage.IsClose:
                        // Lets the screen poll whether the panel has reached End.
                        return step_ == eStep.End;
                }
            }
        }

        return base.messageCallback(message, args);
    }

    private void DataSave()
    {
        Common.GlobalSave.SaveUnitScreen();
    }

    /// <summary>
    /// Current sort, filter and attribute settings. They are loaded in initialize, changed by tabs,
    /// the filter toggle and the sort dialog, and saved again through DataSave on release.
    /// </summary>
    UnitSort.SortParam m_sortParam;
    /// <summary>
    /// Object id of the open sort dialog, or 0 when none is open.
    /// </summary>
    uint m_sortDialog;
    /// <summary>
    /// The pending or finished sale request. The Sale step polls it, and saleComplete reads the new
    /// money from it.
    /// </summary>
    INetReqUnits_sale netSale_;

    private CommonDialog.Mediator dialogMediator_;

    /// <summary>
    /// Running total of sell_price over occupied slots. It increases in setSaleUnit and decreases
    /// in selectClear.
    /// </summary>
    private int salesPrice_;

    private bool forceClose_ = false;

    void InitFilterButton()
    {
        getManageGameObject((int)eUiObject.FilterOnText).GetComponent<UILabel>().text = UnitSort.GetEnableFilterString(true);
        getManageGameObject((int)eUiObject.FilterOffText).GetComponent<UILabel>().text = UnitSort.GetEnableFilterString(false);
    }

    /// <summary>
    /// Exactly one of the on and off filter buttons is visible, matching enableFilter.
    /// </summary>
    void SetFilterButton()
    {
            setManageObjectVisible((int)eUiObject.FilterOn, m_sortParam.enableFilter);
            setManageObjectVisible((int)eUiObject.FilterOff, !m_sortParam.enableFilter);

    }

}
