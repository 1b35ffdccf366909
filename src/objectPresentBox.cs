/*
 * Drives a gift (present) list screen: it fetches the player's gifts from the server, shows them
 * in a recycled scroll list filtered by category tab, and lets the player claim one gift or every
 * gift of the current tab. A per-frame state machine in update() walks through network wait,
 * loading, in-animation, selection, claim wait, result dialog, out-animation and a reset that
 * rebuilds the list. sendButtonMessage only records the pressed button during the Select step, and
 * update() acts on it on a later frame. Claimed rewards are merged into the my-page screen's unit,
 * equipment, item, key and player data through sendMessageScreen, and a level change from
 * experience opens a nested level-up screen before the list is rebuilt.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Implements ScrollControll&lt;int&gt;.IScrollData, so scrollControll_ pulls the item template,
/// the visible area, the item count and the cell height from the properties below and calls
/// CreateScrollItem, SetupScrollItem, RefreshScrollItem, UnsetScrollItem and ReleaseScrollItem to
/// manage a small pool of list boards reused for any number of gifts.
/// </summary>
public class objectPresentBox : Base2DObject, ScrollControll<int>.IScrollData
{
	//	----------------------------------------------------------------------------
	//	define
	//	----------------------------------------------------------------------------
	private const int NUM_SCROLL = 5;

    /// <summary>
    /// Category codes for tabs; FadeTab adds the numeric value to EUiObject.TabAll, so the order
    /// here must match TabAll, TabChara, TabItem, TabEquip, TabOther, TabExp there. getPresent
    /// sends the same numbers (0 to 5) as the claim-all category.
    /// </summary>
    public enum eType
    {
        TypeAll = 0,
        TypeUNIT,
        TypeITEM,
        TypeEquip,
        TypeOther,
        TypeExp,
    }

    /// <summary>
    /// Values captured by updatePresent just before the player data is overwritten, then handed to
    /// screenPresentLvUp so it can show the before and after values of a level change.
    /// </summary>
    private class LvupParam
    {
        public INetReqBattles_calcQuestResult.CLevelUpParam beforeParam_ = null;
        public INetReqGifts_getGift.SPresentExpData expData_ = null;
        public int oldLv_ = 0;
    }

	//	----------------------------------------------------------------------------
	//	enum
	//	----------------------------------------------------------------------------

	private enum eStep
	{
		NetInit,			//!< ネットワーク処理初期化
		NetWait,			//!< ネットワーク処理中
		NetEnd,				//!< ネットワーク処理終了.
		LoadInit,			//!< ロード初期化.
		Load,				//!< ロード中.
		InInit,             //イン初期化
		In,					//!< インアニメ中.
		SelectInit,         //選択初期化
		Select,				//!< 選択中.
		SelectWait,			//!< 選択待ち.
		DialogWait,			//ダイアログ待ち.
		OutInit,			//!< アウト初期化
		Out,				//!< アウトアニメ中.
		ResetInit,			//Reset入場処理初期化
		Reset,				//Reset入場処理
		LvUpInit,			//レベルアップ初期化
		LvUp,				//レベルアップ
		GetAll,             //一括ががとるかダイアログ待ち.
		End,				//!< 終了.
	};

	/// <summary>
	/// Pending user action; sendButtonMessage writes it during Select and update() reads it, and
	/// None means nothing is waiting to be handled.
	/// </summary>
	private enum eSelectButton
	{
        None,				//!< なし.
		BackButton,			//!< バックボタン.
		Get,				//!< 受け取る.
        AllGet,             //!< 一括受け取り.
        AllTab,             //!< 全てタブ.
        UnitTab,            //!< ユニットタブ.
        ItemTab,            //!< アイテムタブ.
        EquipTab,           //!< 装備タブ.
        ExpTab,				//!< 経験値タブ.
        OtherTab,           //!< その他タブ.
	};

    private enum EUiObject
    {
        Ui04Gift = 0,
        Title,
        TitleText,
        Scroll,
        View,
        Grid,
        Plate,
        Visible,
        Text,
        Atari,
        Button,
        Icon,
        Name,
        Detail,
        Deadline,
        BackButton,
        Get,
        AllGet,
        ListArea,
        GiftNone,
        GiftNoneText,
        TabAll,
        TabChara,
        TabItem,
        TabEquip,
        TabOther,
        TabExp,
    };

    private enum EUiButtonObject
    {
        BackButton = 0,
        BundelButton,
        GiftGetButton,
        ButtonMessage
    };

    /// <summary>
    /// Local ids carried in InputReceiveParam.iLocalId_ for buttons on this screen (iId_ 4);
    /// sendButtonMessage casts the incoming id to this enum, so the numbers must match the button
    /// setup in the scene.
    /// </summary>
    private enum eButtonLocalId
    {
        None = 0,
        Back = 17,
        AllGet = 18,
        Get = 19,
        UnitTab = 22,
        ItemTab = 23,
        EquipTab = 24,
        OtherTab = 25,
        AllTab = 26,
        ExpTab = 27,
    };

	/// <summary>
	/// Scene object names looked up by setupManageObjects; index i here is fetched with
	/// getManageGameObject((int)EUiObject value i), so this array and EUiObject must keep the same
	/// order and length (27 entries).
	/// </summary>
	static readonly string[] szUiObjectName =
	{
		"gift", 
		"gift_title", 
		"gift_title_text",
        "gift_scroll_fre",
		"gift_scroll_view", 
		"gift_scroll_grid", 
		"gift_title_plate", 
		"bundle_get_text", 
		"gift_get_text", 
		"gift_atari",
		"gift_ita",
		"gift_icon", 
		"gift_name", 
		"gift_detail", 
		"gift_deadline", 
		"gift_back", 
		"gift_get",
		"bundle_get",
		"friend_apply_area",
		"Gift_non",
		"gift_nonLabel",
		"tag_bg_fade_all",
		"tag_bg_fade_chara",
		"tag_bg_fade_item",
		"tag_bg_fade_equip",
		"tag_bg_fade_other",
		"tag_bg_fade_exp",

	};

	//	----------------------------------------------------------------------------
	//	member
	//	----------------------------------------------------------------------------

    private eStep step_;
    /// <summary>
    /// Request for claiming a single gift, created in getPresent and polled in SelectWait.
    /// </summary>
    private INetReqGifts_getGift getGift_;
    /// <summary>
    /// Request for claiming all gifts of the current tab, created in getPresent when selectButton_
    /// is AllGet.
    /// </summary>
    private INetReqGifts_getGiftAllType allGift_;
    /// <summary>
    /// List currently shown and indexed by the scroll boards and by selectId; it is either the same
    /// object as giftListData_ (All tab) or a filtered copy built by getPresentList.
    /// </summary>
    private List<INetReqGifts_getGiftList.SPresent> giftList_;
    private List<INetReqGifts_getGiftList.SPresent> giftFilterList_;
    /// <summary>
    /// Full gift list as last received from the server; single claims remove entries from it and
    /// claim-all replaces it with the server's remaining list.
    /// </summary>
    private List<INetReqGifts_getGiftList.SPresent> giftListData_;
    private INetReqGifts_getGiftList.SPresent gifts_;
    private INetReqGifts_getGiftList m_netReq_;
    private INetReqGifts_getGiftList giftData_;
    private UIScrollView scrollView_;
    private bool forceClose_;
    private bool gridReposition_;
    private CommonDialog.Mediator dialog_;
    /// <summary>
    /// Index into giftList_ of the gift whose Get button was pressed, taken from the button's user
    /// value.
    /// </summary>
    private int selectId;
    private eSelectButton selectButton_;
    /// <summary>
    /// Currently selected tab; drives the list filter, the empty-list text and the category sent
    /// with claim-all. Pressing the already selected tab is ignored.
    /// </summary>
    private eSelectButton tabButton_;
    private ScrollControll<int> scrollControll_;
    private DataList m_DataList;
    private UnitIconList m_PresentIconList;
    private UIScrollView m_UiScrollView;
    /// <summary>
    /// Set by updatePresent when the received experience data reports a level different from the
    /// stored one; routes the Out step to the level-up sub screen.
    /// </summary>
    private bool lvUp_;
    private uint subScreenId_;
    private LvupParam lvUpParam_;
    /// <summary>
    /// Friend limit before and after a claim; when they differ checkCreateDialog shows a notice and
    /// then makes them equal so the notice appears once.
    /// </summary>
    public int nowFriendMax_;
    public int nextFriendMax_;

    public override void initialize()
    {
        // The list hit area object is created here when the scene lacks it, before
        // setupManageObjects, so the ListArea name lookup can find it. Its widget is 664 by 574
        // (364 + 300 by 448 + 126) at local position (4, -34).
        base.initialize();

        if (Utility.getGameObject(this.getGameObject(),"friend_apply_area") == null)
        {
            GameObject friendWidget = new GameObject("friend_apply_area");
            friendWidget.transform.parent = this.getGameObject().transform;
            friendWidget.layer = this.getGameObject().layer;

            friendWidget.transform.localPosition = new Vector3(4, -34, 0.0f);
            friendWidget.transform.localScale = Vector3.one;
            friendWidget.transform.localRotation = Quaternion.identity;

            UIWidget w = friendWidget.AddComponent<UIWidget>();
            w.SetDimensions(364 + 300, 448 + 126);
        }

        // From here on getManageGameObject((int)EUiObject.X) resolves the objects named in
        // szUiObjectName.
        setupManageObjects(szUiObjectName);

		setActiveFlag( false );

        // listItemList_ must exist before scrollControll_.Setup runs, because CreateScrollItem
        // appends to it.
        scrollControll_ = new ScrollControll<int>();
        listItemList_ = new List<ListItem>();

        Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.Ui04Gift), true);
        setActiveDefaultScreen(true);
        setActiveGiftNoneScreen(false);
		
        // UIDragScrollView on the hit area and on the Get button lets a drag that starts on them
        // scroll the list instead of being swallowed.
        Utility.getOrAddComponent<UIDragScrollView>(getManageGameObject((int)EUiObject.Atari));
		UnityEngine.GameObject listParentObject = getManageGameObject( (int)EUiObject.Button );
		// Moves the Get button under the Button object, which scrollItemBase hands to the scroll
		// controller as the list item template, so each board carries its own Get button.
		getManageGameObject( (int)EUiObject.Get ).transform.parent = listParentObject.transform;
		Utility.getOrAddComponent<UIDragScrollView>(getManageGameObject((int)EUiObject.Get));

		sendMessageScreen( screenMyPage.eReceiveMessage.HelpMessage, new object[]{ SystemManager.getMessageManager().getMessage( EResourceMessage.START_AUTO, 143 ) } );


        //メンバ変数初期化
        selectId = -1;
        // The first update() call starts the gift list request; nothing is fetched in initialize.
        step_ = eStep.NetInit;
		forceClose_ = false;
		
		gridReposition_ = false;
		

		// Stretches the list area far to the left: with a maximum screen width of 1136 the
		// rectangle's xMin becomes -1704. Setup parks the scroll view at x = -screenWidthMax while
		// loading, so the area covers that position too.
		Rect ruiHitArea = Utility.calcWidgetsRect( getManageGameObject( (int)EUiObject.ListArea ) );
        ruiHitArea.xMin = -SystemManager.getScreenWidthMax() * 1.5f;
		Utility.setWidgetRect( getManageGameObject( (int)EUiObject.ListArea ), ruiHitArea );
        // The Button object is only the template for list boards, so it is hidden itself.
        setManageObjectVisible((int)EUiObject.Button, false);

        UnityEngine.GameObject scrollViewObject = getManageGameObject((int)EUiObject.View);
        scrollView_ = scrollViewObject.GetComponent<UIScrollView>();

        // Tab objects are fade overlays that are active on unselected tabs; the All tab starts
        // selected, so its overlay is hidden, matching tabButton_ below.
        getManageGameObject((int)EUiObject.TabAll).SetActive(false);
        // The UIGrid is disabled because the scroll controller places each board itself through
        // SetupScrollItem.
        getManageGameObject((int)EUiObject.Grid).GetComponent<UIGrid>().enabled = false;

        tabButton_ = eSelectButton.AllTab;
    }
	
	List<UnityEngine.GameObject> animationObjects_ = null;
	
	void playInAnimation()
	{
        // Builds the animation list in reverse item order and plays "In" on what
        // screenQuest.AddInAnimation returns; isEndAnimation later checks the same objects through
        // animationObjects_.
        if (listItemList_ == null) return;

		List<UnityEngine.GameObject> addList = new List<UnityEngine.GameObject>( listItemList_.Count );
        for (int i = listItemList_.Count - 1; i >= 0; i--)
        {
            addList.Add(listItemList_[i].button.getGameObject());
        }
        animationObjects_ = screenQuest.AddInAnimation(addList, getManageGameObject((int)EUiObject.ListArea));
        for (int i = 0; i < animationObjects_.Count; i++)
        {
            animationObjects_[i].animation.Play("In");
        }
	}

	void playOutAnimation()
	{
        // Same as playInAnimation but with the "Out" clip; it replaces animationObjects_, so
        // isEndAnimation afterwards waits for the out animation.
        if (listItemList_ == null) return;
		
		List<UnityEngine.GameObject> addList = new List<UnityEngine.GameObject>( listItemList_.Count );
        for (int i = listItemList_.Count - 1; i >= 0; i--)
        {
            addList.Add(listItemList_[i].button.getGameObject());
        }
        animationObjects_ = screenQuest.AddOutAnimation(addList, getManageGameObject((int)EUiObject.ListArea));
        for (int i = 0; i < animationObjects_.Count; i++)
        {
            animationObjects_[i].animation.Play("Out");
        }
	}

	bool isEndAnimation()
	{
        // Used by the In and Out steps to hold the state machine until the list animation
        // finishes.
        return screenQuest.IsEndAnimation(animationObjects_);
	}
	
	//	----------------------------------------------------------------------------
	//	内部関数.
	//	----------------------------------------------------------------------------

	void Setup()
	{
        // Rebuilds the list for the current giftList_: shows the empty-list message when it has no
        // entries, clears gridReposition_ so UpdateWidgetRect re-measures once, and re-runs the
        // scroll controller setup. The view is moved off to the left at x = -screenWidthMax until
        // the InInit step brings it back to 0.
        if (giftList_.Count == 0)
	    {
		    setActiveGiftNoneScreen(true);
	    }
	    else
	    {
		    setActiveGiftNoneScreen(false);
	    }

        gridReposition_ = false;

		createListItem();
		
		UnityEngine.Vector3 tPos = getManageGameObject((int)EUiObject.View).transform.localPosition;
		getManageGameObject((int)EUiObject.View).transform.localPosition = new Vector3( -SystemManager.getScreenWidthMax(), tPos.y, tPos.z );
		setManageObjectVisible( (int)EUiObject.Scroll, true );
	}

	void deleteListItem()
	{
	}

	bool isDeleteListItem()
	{
		// Always reports deletion finished, so the Reset step proceeds on its first frame.
		return true;
	}

	void createListItem()
	{
        // Passes this object as the IScrollData source; the controller then calls back into the
        // scroll members below.
        scrollControll_.Setup(this);
    }

	void getRequestList()
	{
	}

	//	----------------------------------------------------------------------------
	//	update.
	//	----------------------------------------------------------------------------

    //!< 定期的に処理する用
    public override void update()
    {
        // Runs one step of the screen state machine per frame. Each case does its work and sets
        // step_ for the next frame; waiting steps break early until their request, animation,
        // dialog or sub screen is done.
        base.update();

        switch (step_)
        {
            case eStep.NetInit:
				{
					// The loading indicator stays visible from here until NetWait sees the request
					// end.
					GameManager.getScreenResident().getIndicator().setDisp( true );

					m_netReq_ = new INetReqGifts_getGiftList();
					step_ = eStep.NetWait;
				}
                break;
            case eStep.NetWait:
				{
					if ( m_netReq_.isEnd() == false ) break;
					GameManager.getScreenResident().getIndicator().setDisp(false);
					
					// On a failed or cancelled fetch the screen asks the home screen to switch
					// back to the Home category and restores the shortcut bar, then goes straight
					// to End without showing a list.
					if (m_netReq_.isError() || m_netReq_.isCanceled())
                    {
                        sendMessageScreen( screenHome.eReceiveMessage.ChangeCategory, new object[]{ screenHome.eCategory.Home } );
			            sendMessageScreen( screenMyPage.eReceiveMessage.RestoreShortcut, new object[]{ 0 } );

						step_ = eStep.End;
					}
					else
					{
                        step_ = eStep.NetEnd;
					}
				}
                break;
            case eStep.NetEnd:

                    //プレゼントリスト
                giftListData_ = m_netReq_._data.presentList;
                // A missing list from the server is treated as an empty list, so giftList_ is
                // never null afterwards and Setup shows the empty-list message.
                if (giftListData_ == null)
                {
                    giftListData_ = new List<INetReqGifts_getGiftList.SPresent>();
                }
                // At this point the All tab is selected, so the shown list is the full list itself
                // rather than a filtered copy.
                giftList_ = giftListData_;
                m_netReq_ = null;

				setActiveFlag( true );
                Setup();
				if  ( null != scrollView_ )
				{
					scrollView_.ResetPosition();
					scrollView_.UpdateScrollbars();
				}
                // Update lets the controller create and place boards; its call to UpdateWidgetRect
                // sets gridReposition_, which the Load step waits for.
                scrollControll_.Update();

				selectButton_ = eSelectButton.None;

				step_ = eStep.LoadInit;
                break;
			case eStep.LoadInit:
				{
					step_ = eStep.Load;
				}
				break;
			case eStep.Load:
				// Waits until UpdateWidgetRect has resized the hit area for the new list; Setup
				// and FadeTab clear the flag before each rebuild.
				if  ( true == gridReposition_ )
				{
					step_ = eStep.InInit;
				}
				break;
			case eStep.InInit:
				{
					// Returns the view, parked off screen by Setup, to x = 0 before the
					// in-animation plays.
					UnityEngine.Vector3 uvPos = getManageGameObject( (int)EUiObject.View ).transform.localPosition;
					getManageGameObject( (int)EUiObject.View ).transform.localPosition = new Vector3( 0.0f, uvPos.y, uvPos.z );
               		setManageObjectVisible( (int)EUiObject.Title, true );

                    scrollControll_.Refresh();
				
					playInAnimation();

					step_ = eStep.In;
				}
				break;
			case eStep.In:
				{
					if  ( false == isEndAnimation() )
					{
						break;
					}
				
					step_ = eStep.SelectInit;
				}
				break;
			case eStep.SelectInit:
				{
                    //ショートカットの説明表示
					sendMessageScreen( screenMyPage.eReceiveMessage.RestoreShortcut, new object[]{ 0 } );
					sendMessageScreen( screenMyPage.eReceiveMessage.SetOnceShortcutEnable, new object[]{ screenMyPage.eShortcut.Home } );
	
					selectButton_ = eSelectButton.None;

                    scrollControll_.Update();
					
					step_ = eStep.Select;
				}
				break;
			case eStep.Select:
				{
                    // The scroll controller is updated every frame while selecting, so boards
                    // follow the scroll position.
                    scrollControll_.Update();
					
					if  ( forceClose_ == true )
					{//強制的に終わらせる
						step_ = eStep.OutInit;
					}
					else if ( eSelectButton.None != selectButton_ )
					{
                        // Claim-all first asks for confirmation and goes to GetAll; the request is
                        // only sent when the dialog returns yes.
                        if (selectButton_ == eSelectButton.AllGet)
                        {
                            AllGetCreateDialog();
                            step_ = eStep.GetAll;
                        }
                        else if (selectButton_ == eSelectButton.Get)
                        {
                            // A single claim is sent at once and the list plays its out animation
                            // while the request is in flight.
                            GameManager.getScreenResident().getIndicator().setDisp(true);

                            getPresent();
                            playOutAnimation();
                        }

                        if (selectButton_ == eSelectButton.BackButton )
                        {
                            step_ = eStep.OutInit;	
                        }
                        else if (selectButton_ != eSelectButton.AllGet)
                        {
                            lvUp_ = false;
                            step_ = eStep.SelectWait;
                        }	
					}
				}
				break;
			case eStep.SelectWait:
				{
                    // Waits for the single-claim reply. On error or cancel the press is rewritten
                    // as BackButton and the step goes to Out, which then leaves the screen through
                    // the Back path.
                    if (selectButton_ == eSelectButton.Get)
                    {
                        if (!getGift_.isEnd()) break;

                        GameManager.getScreenResident().getIndicator().setDisp(false);

                        if (getGift_.isError() || getGift_.isCanceled())
                        {
                            selectButton_ = eSelectButton.BackButton;
                            step_ = eStep.Out;
                            break;
                        }
                        else
                        {
						    // Applies the result and opens the result dialog that DialogWait waits
						    // on.
						    waitGetPresent();
                        }
                    }

                    // Same handling for the claim-all reply, started from the GetAll step.
                    if (selectButton_ == eSelectButton.AllGet)
                    {
                        if (!allGift_.isEnd()) break;

                        GameManager.getScreenResident().getIndicator().setDisp(false);

                        if (allGift_.isError() || allGift_.isCanceled())
                        {
                            selectButton_ = eSelectButton.BackButton;
                            step_ = eStep.Out;
                            break;
                        }
                        else
                        {
                            waitGetAllPresent();
                        }
                    }

					// A close request from the home screen skips the remaining handling; Out sees
					// forceClose_ and ends the screen.
					if  ( forceClose_ == true )
					{//強制的に終わらせる
						step_ = eStep.Out;
					}
					else if ( eSelectButton.None == selectButton_ )
					{
						if ( true == lvUp_ )
						{
							step_ = eStep.Out;
						}
						else
						{
							step_ = eStep.Select;
						}
					}
					else
					{//通信の結果などで結果が変わる場合に利用
						// For Get and AllGet the step ends up as DialogWait with selectButton_
						// still set. For a tab press selectButton_ is cleared and FadeTab sets
						// step_ to SelectInit, which overrides DialogWait. Example: ItemTab calls
						// FadeTab(TypeITEM), refilters the list and returns to SelectInit.
						if ( selectButton_ != eSelectButton.BackButton )
						{
							step_ = eStep.Out;
						}
                        step_ = eStep.DialogWait;
                        switch (selectButton_)
                        {
                            case eSelectButton.UnitTab:
                                selectButton_ = eSelectButton.None;
                                FadeTab(eType.TypeUNIT);
                                break;
                            case eSelectButton.ItemTab:
                                selectButton_ = eSelectButton.None;
                                FadeTab(eType.TypeITEM);
                                break;
                            case eSelectButton.EquipTab:
                                selectButton_ = eSelectButton.None;
                                FadeTab(eType.TypeEquip);
                                break;
                            case eSelectButton.OtherTab:
                                selectButton_ = eSelectButton.None;
                                FadeTab(eType.TypeOther);
                                break;
                            case eSelectButton.ExpTab:
                                selectButton_ = eSelectButton.None;
                                FadeTab(eType.TypeExp);
                                break;
                            case eSelectButton.AllTab:
                                selectButton_ = eSelectButton.None;
                                FadeTab(eType.TypeAll);
                                break;
                        }
					}
				}
				break;
            case eStep.DialogWait:
                {
                    // After the result dialog is closed, a changed friend limit opens a second
                    // notice and this step keeps waiting on the new dialog. The check is skipped
                    // when a level change is pending; the LvUp step runs it after the level-up
                    // screen.
                    if (!dialog_.resultFix)
                    {
                        break;
                    }
                    if (!lvUp_ && checkCreateDialog())
                    {
                        break;
                    }
                    step_ = eStep.Out;
                }
                break;
			case eStep.OutInit:
                {
					// Used for Back and for forced close from Select; single and claim-all presses
					// already played the out animation when they were sent.
					playOutAnimation();

					step_ = eStep.Out;
				}
				break;
			case eStep.Out:
				{
					if  ( false == isEndAnimation() )
					{
						break;
					}

					// After the out animation: a level change opens the level-up sub screen; Back
					// reports the remaining gift count to the home screen and ends; any other
					// press (a finished claim) clears the selection and rebuilds the list through
					// ResetInit.
					if  ( false == forceClose_ )
					{
						if ( true == lvUp_ )
						{
							step_ = eStep.LvUpInit;
						}
						else
						{
							switch ( selectButton_ )
							{
							case eSelectButton.BackButton:
								{
									sendMessageScreen( screenHome.eReceiveMessage.ChangeCategory, new object[]{ screenHome.eCategory.Home } );
                                    if (giftListData_ != null) sendMessageScreen(screenHome.eReceiveMessage.SetPresentNumber, new object[] { giftListData_.Count });
									step_ = eStep.End;
								}
								break;
							default:
                                {
                                    selectButton_ = eSelectButton.None;

                                    step_ = eStep.ResetInit;
								}
								break;
							}
						}
					}
					else
					{
                        // A forced close also reports the remaining gift count before ending.
                        if (giftListData_ != null) sendMessageScreen(screenHome.eReceiveMessage.SetPresentNumber, new object[] { giftListData_.Count });

						step_ = eStep.End;
					}
				}
				break;
			case eStep.ResetInit:
				{
					deleteListItem();
					
					step_ = eStep.Reset;
				}
				break;
			case eStep.Reset:
				{
					// Rebuilds the list from the updated giftList_ and moves every board back to x
					// = 0 after the out animation had moved them; the flow then repeats Load and
					// In so the new list animates in.
					if  ( false == isDeleteListItem() )
					{
						break;
					}
					
					Setup();
                    scrollControll_.Refresh();
                    foreach (ListItem item in listItemList_)
                    {
                        Vector3 iPos = item.button.getGameObject().transform.localPosition;
                        iPos.x = 0.0f;
                        item.button.getGameObject().transform.localPosition = iPos;
                    }
                    scrollControll_.Update();

					step_ = eStep.LoadInit;
				}
				break;
			case eStep.LvUpInit:
				{
					// Hides this object while the level-up screen is shown and starts it as a
					// separate screen, keeping its id to poll for its end.
					setActiveFlag( false );

                    //ショートカットが出たままなので対応
                    sendMessageScreen(screenMyPage.eReceiveMessage.ShortcutOutAnim);

					BaseScreen screen = new screenPresentLvUp( lvUpParam_ );
					subScreenId_ = SystemManager.addScreen( ref screen, "PresentLvUp" );
				
					step_ = eStep.LvUp;
				}

				break;
			case eStep.LvUp:
				{
					// Waits until the level-up screen has removed itself, then shows the list
					// again.
					if ( true == SystemManager.isScreenAlive( subScreenId_ ) )
					{
						break;
					}
					setActiveFlag( true );
					sendMessageScreen( screenMyPage.eReceiveMessage.ShortcutInAnim );

					selectButton_ = eSelectButton.None;

                    //レベルアップ処理終了後に汎用ダイアログ判定
                    lvUp_ = false;
                    if (checkCreateDialog())
                    {
                        step_ = eStep.DialogWait;
                    }
                    else
                    {
					    step_ = eStep.ResetInit;
                    }
				}
				break;
            case eStep.GetAll:
                {
                    // Waits on the confirmation created by AllGetCreateDialog, where button 0 is
                    // No and button 1 is Yes; the back button also answers 0.
                    if (!dialog_.resultFix)
                    {
                        break;
                    }
                    switch (dialog_.result)
                    {
                        //いいえの時
                        case 0:
                            step_ = eStep.SelectInit;
                            selectButton_ = eSelectButton.None;
                            break;
                        //はいの時
                        case 1:
                            // selectButton_ is still AllGet here, so getPresent builds the
                            // claim-all request for the current tab.
                            GameManager.getScreenResident().getIndicator().setDisp(true);
                            getPresent();

                            playOutAnimation();
                            step_ = eStep.SelectWait;
                            break;
                    }
                }
                break;
			case eStep.End:
				break;
        }
    }

	//	----------------------------------------------------------------------------
	//	3DGameObject制御.
	//	----------------------------------------------------------------------------

    //!< 描画前の3DGameObject制御など
    /*virtual*/
    public
        override void prepareDraw()
    {
        base.prepareDraw();
    }

    //!< 描画前の処理
    /*virtual*/
    public
        override void prepareProg()
    {
        base.prepareProg();
    }

    //!< 開放.
    public
        override void release()
    {
		// The scroll controller is released first, which lets it release its boards through
		// ReleaseScrollItem while this object still exists.
		if ( scrollControll_ != null )
        {
            scrollControll_.Release();
            scrollControll_ = null;
        }



        setActiveFlag(false);

		if  ( null != animationObjects_ )
		{
			animationObjects_.Clear();
		}

        setActiveFlag(false);

        base.release();
    }

	//	----------------------------------------------------------------------------
	//	外部関数.
	//	----------------------------------------------------------------------------

	//	ボタンメッセージ受信関数.
    public override bool sendButtonMessage(InputReceiveParam pParam)
    {
        // Input is only accepted in the Select step; in every other step presses fall through to
        // the base handler, so nothing is queued while animating or waiting.
        if (step_ == eStep.Select)
        {
            // Id 4 marks this screen's own buttons; each case plays a sound and stores the press
            // for update().
            if (pParam.iId_ == 4)
            {
                switch ((eButtonLocalId)pParam.iLocalId_)
                {
                    case eButtonLocalId.Back:
                        GameManager.playSe(GameManager.eSeType.SeType_Cancel);
                        selectButton_ = eSelectButton.BackButton;
                        return true;
                    case eButtonLocalId.Get:
                        GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
                        // iUserValue_ carries the board's list index set in
                        // objectApplyListItem.Setup, i.e. the position in giftList_.
                        selectId = pParam.iUserValue_;
                        selectButton_ = eSelectButton.Get;
                        return true;
                    case eButtonLocalId.AllGet:
                        // With an empty shown list the claim-all press only plays the sound and is
                        // dropped.
                        if (giftList_.Count == 0)
                        {
                            GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
                            selectButton_ = eSelectButton.None;
                        }
                        else
                        {
                            GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
                            selectButton_ = eSelectButton.AllGet;
                        }
                        return true;
                    case eButtonLocalId.UnitTab:
                        GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
                        // Pressing the already selected tab is ignored; otherwise the new tab is
                        // recorded at once so later filtering uses it.
                        if (tabButton_ == eSelectButton.UnitTab)
                        {
                            selectButton_ = eSelectButton.None;
                            return true;
                        }
                        selectButton_ = eSelectButton.UnitTab;
                        tabButton_ = eSelectButton.UnitTab;
                        return true;
                    case eButtonLocalId.ItemTab:
                        GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
                        if (tabButton_ == eSelectButton.ItemTab)
                        {
                            selectButton_ = eSelectButton.None;
                            return true;
                        }
                        selectButton_ = eSelectButton.ItemTab;
                        tabButton_ = eSelectButton.ItemTab;
                        return true;
                    case eButtonLocalId.EquipTab:
                        GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
                        if (tabButton_ == eSelectButton.EquipTab)
                        {
                            selectButton_ = eSelectButton.None;
                            return true;
                        }
                        selectButton_ = eSelectButton.EquipTab;
                        tabButton_ = eSelectButton.EquipTab;
                        return true;
                    case eButtonLocalId.OtherTab:
                        GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
                        if (tabButton_ == eSelectButton.OtherTab)
                        {
                            selectButton_ = eSelectButton.None;
                            return true;
                        }
                        selectButton_ = eSelectButton.OtherTab;
                        tabButton_ = eSelectButton.OtherTab;
                        return true;
                    case eButtonLocalId.ExpTab:
                        GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
                        if (tabButton_ == eSelectButton.ExpTab)
                        {
                            selectButton_ = eSelectButton.None;
                            return true;
                        }
                        selectButton_ = eSelectButton.ExpTab;
                        tabButton_ = eSelectButton.ExpTab;
                        return true;
                    case eButtonLocalId.AllTab:
                        GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
                        if (tabButton_ == eSelectButton.AllTab)
                        {
                            selectButton_ = eSelectButton.None;
                            return true;
                        }
                        selectButton_ = eSelectButton.AllTab;
                        tabButton_ = eSelectButton.AllTab;
                        return true;
                    default:
                        break;
                }
            }

		    // Id 1 is the system button set; its Back behaves like this screen's own Back button.
		    if (pParam.iId_ == 1)
            {
                switch ((eButtonSystemLocalId)pParam.iLocalId_)
			    {
				    case eButtonSystemLocalId.Back:
                        //ボタンサウンドは押下時に再生
					    GameManager.playSe( GameManager.eSeType.SeType_Cancel );
					    selectButton_ = eSelectButton.BackButton;
					    return true;
			    }
		    }
        }
			return base.sendButtonMessage(pParam);
		}


	//!< メッセージ受信関数.
	public override object messageCallback( System.Object message, System.Object[] args )
	{
		// Close asks the state machine to leave at its next check; IsClose answers true only once
		// the End step is reached, letting the home screen wait for this screen to finish.
		if ( message is screenHome.eSendMessage )
		{
			switch ( (screenHome.eSendMessage)(int)message )
			{
			case screenHome.eSendMessage.Close:
				forceClose_ = true;
				return null;
			case screenHome.eSendMessage.IsClose:
				{
					if  ( step_ == eStep.End )
					{
						return true;	
					}
					return false;
				}
			}
		}
		
		return base.messageCallback( message, args );
    }
    
    /// <summary>
    /// Shows a small one-button (OK) dialog with the given text and keeps its mediator in dialog_;
    /// the DialogWait step polls dialog_.resultFix to know when it was closed.
    /// </summary>
    private void CreateDialog(string text)
    {
        //ダイアログ追加.
        CommonDialog dialog = new CommonDialog();

        dialog_ = dialog.getMediator();
        addObject(dialog, string.Empty);

        string messageweather = text;

        //ダイアログセットアップ.
        dialog_.setupDialog(CommonDialog.Small,
            messageweather,
            false,
            false,
            new string[] {
				GetMessage(mypageMessage.ELabels.OK_BUTTON)
				});
        dialog_.setToneDown( true);

        // Back maps to button 0, the only button.
        dialog_.setBackButton(0);

        dialog_.setButtonType ( 0, CommonDialog.ButtonType.ColorRed );
	}

    /// <summary>
    /// Confirmation for claim-all, polled by the GetAll step; button 0 is No and button 1 is Yes,
    /// with back mapped to No so it cancels.
    /// </summary>
    private void AllGetCreateDialog()
    {
        //ダイアログ追加.
        CommonDialog dialog = new CommonDialog();

        dialog_ = dialog.getMediator();
        addObject(dialog, string.Empty);

        string messageweather = GetMessage(mypageMessage.ELabels.PRESENT_ALL_GET);

        //ダイアログセットアップ.
        dialog_.setupDialog(
            CommonDialog.Small,
            messageweather,
            false, 
            false,
            new string[] {
				GetMessage(mypageMessage.ELabels.NO_BUTTON),
				GetMessage(mypageMessage.ELabels.YES_BUTTON)
        });

        dialog_.setButtonType(1, CommonDialog.ButtonType.ColorRed);
        dialog_.setBackButton(0);
    }
    
    private bool checkCreateDialog()
    {
        // Shows the friend-limit notice when a claim changed the limit and then makes both values
        // equal, so the next call returns false. Example: prev 30 and new 35 open a dialog showing
        // 30 and 35; a second call finds 35 == 35 and returns false.
        if ( nowFriendMax_ != nextFriendMax_)
        {
            CreateDialog(GetMessage(mypageMessage.ELabels.PRESENT_GET_FRIEND, nowFriendMax_, nextFriendMax_));
            nowFriendMax_ = nextFriendMax_;
            return true;
        }
        return false;
    }
    
    private void errorCheck()
    {
        // Picks the single-claim result dialog from the server result; a success reports a count
        // of 1.
        dialog_ = null;

        //gift_Get関連で時間切れだと表示されるのはここで引っかかっている.
		INetReqGifts_getGift.RESULT eResult = getGift_._data.eResult;

        switch (eResult)
        {
            case INetReqGifts_getGift.RESULT.OK:
                CreateDialog(GetMessage(mypageMessage.ELabels.PRESENT__GET, 1));
                break;
            case INetReqGifts_getGift.RESULT.NG_TIME_IS_OVER:
                CreateDialog(GetMessage(mypageMessage.ELabels.PRESENT_EXPIRIATION));
                break;
            case INetReqGifts_getGift.RESULT.NG_SOME_IS_OVER:
                CreateDialog(GetMessage(mypageMessage.ELabels.PRESENT_OVER_GET, 0));
                break;
            case INetReqGifts_getGift.RESULT.NG_CHARA_IS_OVER:
                CreateDialog(GetMessage(mypageMessage.ELabels.UNIT_SPACE_OVER_TEXT));
                break;
            case INetReqGifts_getGift.RESULT.NG_EQUIP_IS_OVER:
                CreateDialog(GetMessage(mypageMessage.ELabels.EQUIP_SPACE_OVER_TEXT));
                break;
            case INetReqGifts_getGift.RESULT.NG_ITEM_IS_OVER:
                CreateDialog(GetMessage(mypageMessage.ELabels.ITEM_SPACE_OVER_TEXT));
                break;
            case INetReqGifts_getGift.RESULT.NG_KEY_IS_OVER:
                CreateDialog(GetMessage(mypageMessage.ELabels.PRESENT_OVER_KEY));
                break;
            case INetReqGifts_getGift.RESULT.NG_MONEY_IS_OVER:
                CreateDialog(GetMessage(mypageMessage.ELabels.PRESENT_OVER_MONEY));
                break;
            case INetReqGifts_getGift.RESULT.NG_HAWK_SOUL_IS_OVER:
                CreateDialog(GetMessage(mypageMessage.ELabels.PRESENT_OVER_HAWK));
                break;
            case INetReqGifts_getGift.RESULT.NG_FP_IS_OVER:
                CreateDialog(GetMessage(mypageMessage.ELabels.PRESENT_OVER_FP));
                break;
            case INetReqGifts_getGift.RESULT.NG_FRIEND_MAX_IS_OVER:
                CreateDialog(GetMessage(mypageMessage.ELabels.PRESENT_OVER_FRIEND));
                break;
        }
    }

    private void errorCheckGetAll()
    {
        // Claim-all reports success or, for any other result, the over-limit message, both with
        // the amount from the reply.
        dialog_ = null;

		INetReqGifts_getGift.RESULT eResult = allGift_._data.eResult;

        switch (eResult)
        {
            case INetReqGifts_getGift.RESULT.OK:
                CreateDialog(GetMessage(mypageMessage.ELabels.PRESENT__GET, allGift_._data.amount));
                break;
            case INetReqGifts_getGift.RESULT.NG_SOME_IS_OVER:
            default:
                CreateDialog(GetMessage(mypageMessage.ELabels.PRESENT_OVER_GET, allGift_._data.amount));
                break;
        }
    }

    private string GetMessage(mypageMessage.ELabels label, params object[] num)
    {
        // Formats a message by its label id, inserting the given arguments into the text.
        return SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, (int)label, num);
    }

    private void setActiveDefaultScreen(bool flag)
    {
        // Turns the title, title text and scroll area on or off together.
        Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.Title), flag);
        Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.TitleText), flag);
        Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.Scroll), flag);
    }

    private void setActiveGiftNoneScreen(bool flag)
    {
        // Shows or hides the empty-list message, picking its text by the current tab, and disables
        // claim-all while the message is shown since there is nothing to claim.
        MessageManager Message = SystemManager.getMessageManager();

        //プレゼントがないテキスト.
        Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.GiftNone), flag);

        switch (tabButton_)
        {
            case eSelectButton.AllTab:
                getManageGameObject((int)EUiObject.GiftNoneText).GetComponent<UILabel>().text = Message.getMessage(EResourceMessage.START_AUTO, 136);
                break;
            case eSelectButton.UnitTab:
                getManageGameObject((int)EUiObject.GiftNoneText).GetComponent<UILabel>().text = Message.getMessage(EResourceMessage.START_AUTO, 137);
                break;
            case eSelectButton.ItemTab:
                getManageGameObject((int)EUiObject.GiftNoneText).GetComponent<UILabel>().text = Message.getMessage(EResourceMessage.START_AUTO, 138);
                break;
            case eSelectButton.EquipTab:
                getManageGameObject((int)EUiObject.GiftNoneText).GetComponent<UILabel>().text = Message.getMessage(EResourceMessage.START_AUTO, 139);
                break;
            case eSelectButton.ExpTab:
                getManageGameObject((int)EUiObject.GiftNoneText).GetComponent<UILabel>().text = Message.getMessage(EResourceMessage.START_AUTO, 140);
                break;
            case eSelectButton.OtherTab:
                getManageGameObject((int)EUiObject.GiftNoneText).GetComponent<UILabel>().text = Message.getMessage(EResourceMessage.START_AUTO, 141);
                break;
        }

        getManageGameObject((int)EUiObject.AllGet).GetComponent<UIButton>().isEnabled = !flag;
    }

    public void getPresent()
    {
        //送る情報
        INetReqMypages_getSyncMypageData.SPlayerData spSystem = sendMessageScreen(screenMyPage.eReceiveMessage.GetPlayerData) as INetReqMypages_getSyncMypageData.SPlayerData;
        // Both friend limits start equal to the current one, so checkCreateDialog stays silent
        // unless updatePresent stores a different limit from the reply.
        nowFriendMax_ = spSystem.playerRef.friend_max;
        nextFriendMax_ = spSystem.playerRef.friend_max;

        if (selectButton_ == eSelectButton.Get)
        {
            // selectId indexes the shown list, so with a tab active this resolves the gift inside
            // the filtered list.
            getGift_ = new INetReqGifts_getGift(giftList_[selectId].id);
        }

        if (selectButton_ == eSelectButton.AllGet)
        {
            // The claim-all category follows the eType numbering: All 0, Unit 1, Item 2, Equip 3,
            // Other 4, Exp 5.
            switch (tabButton_)
            {
                case eSelectButton.AllTab:
                    allGift_ = new INetReqGifts_getGiftAllType(0);
                    break;
                case eSelectButton.UnitTab:
                    allGift_ = new INetReqGifts_getGiftAllType(1);
                    break;
                case eSelectButton.ItemTab:
                    allGift_ = new INetReqGifts_getGiftAllType(2);
                    break;
                case eSelectButton.EquipTab:
                    allGift_ = new INetReqGifts_getGiftAllType(3);
                    break;
                case eSelectButton.ExpTab:
                    allGift_ = new INetReqGifts_getGiftAllType(5);
                    break;
                case eSelectButton.OtherTab:
                    allGift_ = new INetReqGifts_getGiftAllType(4);
                    break;
            }
        }
    }

    public void waitGetPresent()
    {
        // Applies the reply and then shows the result dialog; the caller has already checked
        // isEnd, so both run on the same frame.
        if (getGift_.isEnd())
        {
			updatePresent();
			
            errorCheck();
        }
    }

    public void waitGetAllPresent()
    {
        if (allGift_.isEnd())
        {
            // Claim-all counterpart: merge rewards, replace the list with the server's remaining
            // gifts, then show the result dialog.
            updateAllPresent();
            errorCheckGetAll();
        }
    }
    #region //アイテムを入手
    //報酬を適応
    //一括受取でも使用
    private void updatePresent()
    {
        //受信したプレゼント情報を更新処理
        if (getGift_._data.eResult == INetReqGifts_getGift.RESULT.OK)
        {
            // On success the rewards are merged and the claimed gift is removed from the full list
            // by reference, then the shown list is rebuilt for the current tab. Removing by object
            // works for filtered lists because they hold the same entries as giftListData_.
            updatePresent((INetReqGifts_getGift.SPresentResult)getGift_._data);

            gifts_ = giftList_[selectId];
            giftListData_.Remove(gifts_);
            getPresentList();

			step_ = eStep.LoadInit;
        }

        // An expired gift is also removed from the list, without any rewards.
        if (getGift_._data.eResult == INetReqGifts_getGift.RESULT.NG_TIME_IS_OVER)
        {
            gifts_ = giftList_[selectId];
            giftListData_.Remove(gifts_);
            getPresentList();
            step_ = eStep.LoadInit;
		}
    }

	private void updateAllPresent()
	{
		// The reply is read as the same result type as a single claim, so the same merge code
		// applies.
		updatePresent( (INetReqGifts_getGift.SPresentResult)allGift_._data );

		// The server returns the gifts still left; getPresentList refilters them, and a null list
		// becomes empty on both the full and the shown list.
		giftListData_ = allGift_._data.presentList;
		getPresentList();

		if (giftListData_ == null)
		{
			giftListData_ = new List<INetReqGifts_getGiftList.SPresent>();
			giftList_ = new List<INetReqGifts_getGiftList.SPresent>();

		}	
    }

   private void updatePresent(INetReqGifts_getGift.SPresentResult presentData)
    {
        // Merges one claim result into the data held by the my-page screen. Collections are
        // extended in place, while currency values and the friend limit are replaced with the
        // server's totals. lvUp_ is reset first and set again only when the level differs.
        lvUp_ = false;

        //ユニットが来ていたらユニットを登録
        if (presentData.unitList != null)
        {
			{
                // Each received unit starts its receive timer before being appended to the my-page
                // unit list.
                for (int i = presentData.unitList.Count, j = 0; j < i; j++)
                {
                    presentData.unitList[j].startReciveTimer();
                }
			}

            //取得前のユニットリストに貯める
            List<INetReqMypages_getAsyncMypageData.SUnit> unitList = (List<INetReqMypages_getAsyncMypageData.SUnit>)sendMessageScreen(screenMyPage.eReceiveMessage.GetUnitList, new object[] { });

            unitList.AddRange(presentData.unitList);
        }

        //装備が来ていたら装備登録
        if (presentData.equipList != null)
        {
            // Equipment is added by id with Dictionary.Add, which throws if an id is already
            // present, so each received id must be new to the player.
            Dictionary<long, INetReqMypages_getAsyncMypageData.SEquip> equipList = (Dictionary<long, INetReqMypages_getAsyncMypageData.SEquip>)sendMessageScreen(screenMyPage.eReceiveMessage.GetEquipmentList, new object[] { });

            foreach (var equip in presentData.equipList)
            {
				equipList.Add( equip.Key, equip.Value);
            }
        }
        
        //アイテムの追加処理
        if (presentData.itemList != null)
        {
			//アイテムの追加の分岐処理
            List<INetReqMypages_getAsyncMypageData.SItem> itemList = (List<INetReqMypages_getAsyncMypageData.SItem>)sendMessageScreen(screenMyPage.eReceiveMessage.GetItemList, new object[] { });
            // An item with a known item_id increases the first matching stack; an unknown id is
            // appended. Example: holding 3 of an id and receiving 2 gives 5. The my-page screen is
            // then told to rebuild its item arrangement.
            foreach (var item in presentData.itemList)
            {
				bool find = false;
				foreach (var myItem in itemList)
                {
                    if (item.item_id == myItem.item_id)
                    {
						myItem.amount += item.amount;
						find = true;
						break;
                    }
                }
				if ( false == find )
				{
					itemList.Add(item);
				}
            }

            sendMessageScreen(screenMyPage.eReceiveMessage.CollectItemFormation, new object[] { });
        }

        //キーの追加処理
        if (presentData.keyList != null)
        {
            // Keys merge like items, except the amount is added to every existing entry with the
            // same key_id because the inner loop does not stop at the first match.
            List<INetReqMypages_getAsyncMypageData.CQuestKey> keyList = (List<INetReqMypages_getAsyncMypageData.CQuestKey>)sendMessageScreen(screenMyPage.eReceiveMessage.GetEventQuestKeyList, new object[] { });

            if (keyList == null)
            {
                keyList = presentData.keyList;
            }
            else
            {
                bool find = false;
                //既存のキーが帰が給されてきたとき、追加
                for (int i = 0; i < presentData.keyList.Count; i++)
                {
                    find = false;
                    for (int j = 0; j < keyList.Count; j++)
                    {
                        if (keyList[j].key_id == presentData.keyList[i].key_id)
                        {
                            keyList[j].amount += presentData.keyList[i].amount;
                            find = true;
                        }
                    }

                    if (!find)
                    {
                        keyList.Add(presentData.keyList[i]);
                    }
                }
            }
        }

        //プレイヤー情報の追加処理
        INetReqMypages_getSyncMypageData.SPlayerData spSystem = sendMessageScreen(screenMyPage.eReceiveMessage.GetPlayerData) as INetReqMypages_getSyncMypageData.SPlayerData;

        // Money, fp, stones and hawk soul are overwritten with the server's totals rather than
        // increased by the gift amount, then shown on the my-page header.
        spSystem.money = presentData.money;
        spSystem.fp = presentData.fp;
        spSystem.stone_total = presentData.stone_total;
        spSystem.hawk_sprit = presentData.hawk_soul;

        sendMessageScreen(screenMyPage.eReceiveMessage.SetParameterMoney, new object[] { spSystem.money });
        sendMessageScreen(screenMyPage.eReceiveMessage.SetParameterStone, new object[] { spSystem.stone_total });
        sendMessageScreen(screenMyPage.eReceiveMessage.SetParameterHawk, new object[] { spSystem.hawk_sprit });

        // Keeps the limits from before and after the claim for checkCreateDialog.
        nowFriendMax_ = presentData.prev_friend_max;
        nextFriendMax_ = presentData.friend_max;

        // Recovery tickets go to the arena data when the ranking mode is active, and to the raid
        // data when a raid is active.
        if ((int)sendMessageScreen(screenMyPage.eReceiveMessage.IsRanking) == 1)
        {
            INetReqKenkas_getMyScore.SArenaRef spArena = (INetReqKenkas_getMyScore.SArenaRef)sendMessageScreen(screenMyPage.eReceiveMessage.GetArenaData);
            if (spArena != null)
            {
                spArena.ticket_num = presentData.recover_ticket;
            }
        }

        if ((bool)sendMessageScreen(screenMyPage.eReceiveMessage.IsRaid))
        {
            INetReqMypages_getSyncMypageData.SRaidRef spArena = (INetReqMypages_getSyncMypageData.SRaidRef)sendMessageScreen(screenMyPage.eReceiveMessage.GetRaidData);
            if (spArena != null)
            {
                spArena.ticket_num = presentData.recover_ticket;
            }
        }

        //プレイヤー情報の追加処理
        INetReqGifts_getGift.SPresentExpData expData = presentData.exp_data;
        // With experience data, the old level and the old friend, cost and stamina limits are
        // saved for the level-up screen, and then the player data takes the new level values.
        // lvUp_ is set only when the level actually changed, though lvUpParam_ is refreshed either
        // way.
        if (expData != null)
        {
			if ( spSystem.playerRef.lv != expData.lv )
			{
                //レベルアップ処理
                lvUp_ = true;
            }

			lvUpParam_ = new LvupParam();
            lvUpParam_.beforeParam_ = new INetReqBattles_calcQuestResult.CLevelUpParam();
            lvUpParam_.beforeParam_.friend_max = spSystem.friend_max;
            lvUpParam_.beforeParam_.cost_max = spSystem.cost;
            lvUpParam_.beforeParam_.stamina_max = spSystem.stamina_max;
            lvUpParam_.expData_ = expData;
			lvUpParam_.oldLv_ = spSystem.playerRef.lv;

            spSystem.playerRef.lv = expData.lv;
            spSystem.playerRef.friend_max = expData.lv_param.friend_max;
            spSystem.cost = expData.lv_param.cost_max;
            spSystem.stamina_max = expData.lv_param.stamina_max;

            spSystem.stamina = expData.stamina;
            spSystem.stamina_max_time = expData.stamina_max_time;
            spSystem.arena_ticket = expData.arena_ticket;
            spSystem.arena_ticket_max_time = expData.arena_ticket_max_time;
            spSystem.exp = expData.exp;
            spSystem.level_up_exp = expData.level_up_exp;

            sendMessageScreen(screenMyPage.eReceiveMessage.SetPlayerData, spSystem);
            sendMessageScreen(screenMyPage.eReceiveMessage.UpdateParameterStamina);
            sendMessageScreen(screenMyPage.eReceiveMessage.UpdateParameterArenaTicket);
            sendMessageScreen(screenMyPage.eReceiveMessage.SetParameterLevel, new object[] { expData.lv });
            sendMessageScreen(screenMyPage.eReceiveMessage.SetParameterExp, new object[] { expData.exp });
        }
        // The friend limit is always taken from the reply, with or without experience data.
        spSystem.playerRef.friend_max = presentData.friend_max;
    }
    #endregion



    #region ScrollControllInterface

    /// <summary>
    /// One reusable list board; its index in listItemList_ is the board number the scroll
    /// controller passes around.
    /// </summary>
    private class ListItem
    {
        public objectApplyListItem button;
    }

    List<ListItem> listItemList_;

    /// <summary>
    /// Template object the scroll controller clones for each board.
    /// </summary>
    public UnityEngine.GameObject scrollItemBase
    {
        get { return getManageGameObject((int)EUiObject.Button); }
    }

    /// <summary>
    /// Area used by the scroll controller to decide which rows are visible.
    /// </summary>
    public UIWidget scrollVisibleWidget
    {
        get { return getManageGameObject((int)EUiObject.ListArea).GetComponent<UIWidget>(); }
    }

    /// <summary>
    /// Row count is the shown (filtered) list, so switching tabs changes how many rows the
    /// controller lays out.
    /// </summary>
    public int scrollItemCount
    {
        get { return giftList_.Count; }
    }

    public float scrollCellHeight
    {
        get { return getManageGameObject((int)EUiObject.Grid).GetComponent<UIGrid>().cellHeight; }
    }

    /// <summary>
    /// Creates a new board from the template, registers it as a child object and returns its index,
    /// which equals the list length before adding. Boards start hidden until SetupScrollItem fills
    /// them.
    /// </summary>
    public int CreateScrollItem()
    {
        int boardIndex = listItemList_.Count;

        ListItem item = new ListItem();

        item.button = getManageObject((int)EUiObject.Button, "list_item_" + boardIndex, new objectApplyListItem()) as objectApplyListItem;

        initializeImmediate(addObject(item.button, item.button.getRootGameObject()));

        listItemList_.Add(item);

        item.button.setActiveFlag(false);

        return boardIndex;
    }

    public void SetupScrollItem(int board, int index, UnityEngine.Vector3 pos)
    {
        // Fills the board with the gift at index in giftList_, moves it to the controller's
        // position and shows it.
        ListItem item = listItemList_[board];

        item.button.Setup(giftList_[index], index);
        item.button.getGameObject().transform.localPosition = pos;
        item.button.setActiveFlag(true);
    }

    public void RefreshScrollItem(int board, int index, UnityEngine.Vector3 pos)
    {
        // Same as SetupScrollItem; the final call also makes the board active again.
        ListItem item = listItemList_[board];

        item.button.Setup(giftList_[index], index);
        item.button.getGameObject().transform.localPosition = pos;

        SetupScrollItem(board, index, pos);

    }

    public void UnsetScrollItem(int board)
    {
        // Hides a board that is out of view; it stays in listItemList_ for reuse.
        ListItem item = listItemList_[board];

        item.button.setActiveFlag(false);

    }
    public void ReleaseScrollItem(int board)
    {
        // Detaches the board from its parent before requesting its removal, so it leaves the
        // scroll hierarchy at once.
        ListItem item = listItemList_[board];

        if (item.button.getGameObject() != null)
            item.button.getGameObject().transform.parent = null;

        item.button.requestDead();
    }

    public void UpdateWidgetRect(Rect widgetRect)
    {
        // Called by the scroll controller with the laid-out list rectangle; runs once per Setup.
        // The rectangle grows 10 units above and below, is shifted by the grid's local position
        // and becomes the drag hit area. Lists with fewer than five gifts have their scroll
        // position reset, and setting gridReposition_ releases the Load step.
        if (gridReposition_ == false)
        {
            widgetRect.yMax += 10.0f;
            widgetRect.yMin -= 10.0f;

            widgetRect.center += (Vector2)getManageGameObject((int)EUiObject.Grid).transform.localPosition;
            Utility.setWidgetRect(getManageGameObject((int)EUiObject.Atari), widgetRect);

			if ( giftList_.Count < 5 )
			{
				scrollView_.ResetPosition();
			}

            gridReposition_ = true;
        }
    }



    #endregion

    //	タブに応じたプレゼントリスト作成.
    public void getPresentList()
    {
        // Builds giftList_ for the current tab. The All tab shares the full list object itself;
        // other tabs copy the matching entries. A null full list gives an empty shown list.
        giftFilterList_ = null;
        giftFilterList_ = new List<INetReqGifts_getGiftList.SPresent>();

        if (giftListData_ != null)
        {
            if (tabButton_ == eSelectButton.AllTab)
            {
                giftFilterList_ = giftListData_;
            }
            else
            {
                for (int i = 0; i < giftListData_.Count; i++)
                {
                    // Category comes from the gift's uid; anything not item, unit, exp or
                    // equipment counts as Other.
                    eSelectButton tab = GetTabCategory(giftListData_[i].uid);
                    if (tab == tabButton_)
                    {
                        giftFilterList_.Add(giftListData_[i]);
                    }
                }
            }
        }

        giftList_ = giftFilterList_;
    }

    private eSelectButton GetTabCategory(ulong id)
    {
        switch (Common.GlobalWork.GetMasterTblUniqueID(id))
        {
            case Common.GlobalWork.MasterTblUniqueID.Item:
                return eSelectButton.ItemTab;
            case Common.GlobalWork.MasterTblUniqueID.Unit:
                return eSelectButton.UnitTab;
            case Common.GlobalWork.MasterTblUniqueID.Exp:
                return eSelectButton.ExpTab;
            case Common.GlobalWork.MasterTblUniqueID.Equip:
                return eSelectButton.EquipTab;
            default:
                return eSelectButton.OtherTab;
        }
    }

    //	タブ切り替え.
    public void FadeTab(eType category)
    {
        // Hides the fade overlay of the selected tab and shows the other five. Example: TypeITEM
        // (2) hides TabAll + 2, which is TabItem. The list is then refiltered, rebuilt and
        // scrolled to its start, and the state machine returns to SelectInit.
        int tabNum = 6;
        int selectTab = (int)category;

        for (int i = 0; i < tabNum; i++)
        {
            getManageGameObject((int)EUiObject.TabAll + i).SetActive(selectTab != i);
        }

        getPresentList();
        Setup();

        UnityEngine.Vector3 viewPos = getManageGameObject((int)EUiObject.View).transform.localPosition;
        // Unlike the normal load flow, the view is put back at x = 0 at once, since this path does
        // not pass through InInit.
        getManageGameObject((int)EUiObject.View).transform.localPosition = new Vector3(0.0f, viewPos.y, viewPos.z);

        scrollControll_.Refresh();
        scrollControll_.SetForceUpdate();

        if (null != scrollView_)
        {
            scrollView_.ResetPosition();
            scrollView_.UpdateScrollbars();
        }

        step_ = eStep.SelectInit;
    }

    public class PresentDataListData
    {
        public DataListTemp IconData;
    }

    /// <summary>
    /// Content of one list board: icon, name with amount, detail text and deadline, plus the button
    /// messages that report this board's row index.
    /// </summary>
    private class objectApplyListItem : Base2DObject
    {
        private enum EUiObject
        {
            IconPos = 0,
            Name,
            Detail,
            DeadLine,
            Max,
        };

        /// <summary>
        /// Looked up relative to the board by setupManageObjects; order must match the nested
        /// EUiObject above.
        /// </summary>
        static readonly string[] szUiObjectName =
        {
            "gift_icon",
            "gift_name",
            "gift_detail",
            "gift_deadline",
        };

        private uint textureResId_;
        private UnitIcon icon_;
        private UIButtonMessage[] buttonMessages_;
        private ResourceIdContainer resourceIdContainer_ = new ResourceIdContainer();
        private DataList.eCategory category_ = DataList.eCategory._Max;

        public override void initialize()
        {
            base.initialize();

            setupManageObjects(szUiObjectName);

            // Collected including inactive children so Setup can give every button on the board
            // the row index.
            buttonMessages_ = getGameObject().GetComponentsInChildren<UIButtonMessage>(true);

            icon_ = new UnitIcon();
            icon_.parentObject = getManageGameObject((int)EUiObject.IconPos);
            icon_.setScale(UnitIcon.sizeNormal);
            icon_.SetMark(DataList.eMarkType.None);
            icon_.SetAppend(DataList.eAppendType.None);
            icon_.SetUpperText(string.Empty);
            icon_.SetUnderText(string.Empty);
            icon_.setDepthVal(100);
            initializeImmediate(addObject(icon_, string.Empty));
        }

        public void Setup(INetReqGifts_getGiftList.SPresent itemData, int index)
        {
            // The amount suffix is appended to the name only when the amount is not 1.
            string name = GameManager.getUniqueIdToName(itemData.uid, itemData.unit_lv);
            string amount = SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, 22, new object[] { itemData.amount });

            SystemManager.getMessageManager().requestLoadMessage(EResourceMessage.PRESENT);
            SystemManager.getMessageManager().getResourceText(EResourceMessage.PRESENT);

            string detail = string.Empty;
            // A missing message, or one that is the literal text "null", falls back to a text
            // looked up by the gift's category_no.
            if (itemData.msg == null || "null" == itemData.msg)
            {
                detail = SystemManager.getMessageManager().getMessageCode(EResourceMessage.PRESENT, (ulong)itemData.category_no);
            }
            else
            {
                detail = itemData.msg;
            }

            string deadline = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 144);

            setText(EUiObject.Detail, detail);
            // Deadline shows the label, the date from the server and a fixed "-23:59" suffix.
            setText(EUiObject.DeadLine, deadline + itemData.valid_date + "-23:59");

            string image = GameManager.getUniqueIdToImage(itemData.uid, itemData.image_no);
            // The texture id is kept in resourceIdContainer_ so release can free every texture
            // this board loaded.
            icon_.SetTexture(resourceIdContainer_.Add(ResourceManager.requestLoadCache(image, EResourceDataType.TEXTURE, EResourceLocation.ASSET_LIST, false)));

            category_ = DataList.GetCategory(itemData.id, itemData.attribute);

            if (itemData.amount == 1)
            {
                getManageGameObject((int)EUiObject.Name).GetComponent<UILabel>().text = name;
            }
            else
            {
                getManageGameObject((int)EUiObject.Name).GetComponent<UILabel>().text = name + amount;
            }

            icon_.SetCategory(category_, false);
            icon_.SetRarity(itemData.rarity);

            // Every button on the board carries the row index, which sendButtonMessage reads as
            // selectId.
            foreach (UIButtonMessage buttonMessage in buttonMessages_)
            {
                buttonMessage.SetValue(index);
            }
        }

        public override void release()
        {
            // Frees the textures loaded by Setup before the base release.
            resourceIdContainer_.ReleaseResourceAll();
            base.release();
        }

        private void setText(EUiObject obj, object text)
        {
            getManageGameObject((int)obj).GetComponent<UILabel>().text = text.ToString();
        }
    }
	
	private class screenPresentLvUp : BaseScreen
	{
		/// <summary>
		/// Stand-alone screen that replays the quest result level-up display for a gift level
		/// change. It builds a result response with only level_up filled and serves it to the
		/// result objects through GetResultData.
		/// </summary>
		private uint iMyPageScreenId_ = 0;
		private uint objectMenuId_ = 0;
		private uint objectLvUpId_ = 0;
		
		//	レベル情報.
		private INetReqBattles_calcQuestResult.CResponce resultData_ = null;

		public screenPresentLvUp(LvupParam lvUpParam)
		{
			// Kept so my-page messages from the result objects can be forwarded to the my-page
			// screen.
			iMyPageScreenId_ = SystemManager.getScreenId<screenMyPage>();
			resultData_ = new INetReqBattles_calcQuestResult.CResponce();
			INetReqBattles_calcQuestResult.CLevelUp levelUpInfo = new INetReqBattles_calcQuestResult.CLevelUp();
			// Level-up info: start level and before values from LvupParam, after values from the
			// received experience data.
			levelUpInfo.start_lv = lvUpParam.oldLv_;
			levelUpInfo.befor = lvUpParam.beforeParam_;
			levelUpInfo.after = lvUpParam.expData_.lv_param;
			resultData_.level_up = levelUpInfo;
		}

		//	初期化待ち.
		public override bool readywait()
		{
			// No extra wait before loading.
			return false;
		}

		//	ローディング
		public override void start()
		{
			// The result menu object is created on the UI_08 scene and initialised at once,
			// because the level-up object is placed under the LevelUp_Sub object that the menu
			// returns.
			objectMenuId_ = addObject( new objectResult(), "UI_08" );
			initializeImmediate( objectMenuId_ );

			objectLvUpId_ = addObject( new objectResultLevelUp(),
			                           sendMessageObject( objectMenuId_, objectResult.eReceiveMessage.GetManageGameObject,
									  	new object[]{ EUi08Object.LevelUp_Sub } ) as UnityEngine.GameObject );
		}

		//	ローディング待ち.
		public override bool loadwait()
		{
			// Returns true to keep waiting while UI_08 is still loading, then adjusts the screen
			// size of both camera anchors.
			if ( isLoadedScene( "UI_08", "UI_08_Root" ) == false )
			{
				return true;
			}
			
			//	スクリーンサイズ調整リスト( シーン読み込み後. ).
			SystemManager.SetSceneScreenSize( new string[]{ "UI_08_Root/UI_08_main_Root/Camera/Anchor", "UI_08_Root/UI_08_sub_Root/Camera/Anchor" } );

			return false;
		}
		
		//	読み込み予約.
		public override void load()
		{
			base.load();
			requestLoadScene( "UI_08", "UI_08_Root", true );
		}

		
		//	内部メッセージ受信関数.
		protected override object messageCallback( object message, object[] args )
		{
			//	SceneQuestMyPage.
			if ( message is screenMyPage.eReceiveMessage )
			{
				// My-page messages go to the my-page screen, the result data request is answered
				// locally, result menu messages go to the menu object, and anything else returns
				// null.
				return BaseScreen.sendMessage( iMyPageScreenId_, message, args );
			}

			if ( message is screenResult.eReceiveMessage )
			{
				screenResult.eReceiveMessage answerMessage = (screenResult.eReceiveMessage)message;
				switch( answerMessage )
				{
				case screenResult.eReceiveMessage.GetResultData:
					return resultData_;
				}
			}

			//	SceneMenu.
			if ( message is objectResult.eReceiveMessage )
			{
				return sendMessageObject( objectMenuId_, message, args );
			}
			
			return null;
		}

		//	（スリープ中は実行されない）.
		public override void update()	
		{
			// When the level-up object has finished, the screen removes itself; the parent's LvUp
			// step polls isScreenAlive for this.
			if ( isObjectAlive( objectLvUpId_ ) == false )
			{
				requestDead();
			}
		}
	}
}
