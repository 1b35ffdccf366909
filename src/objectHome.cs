/*
 * Runs the home screen of the menu: it loads a leader or wallpaper character texture, shows the
 * home UI with badges, event effects and a comment telop, and then waits for a button press that
 * either switches category through sendMessageScreen, opens a web view, or shows a confirmation
 * dialog first. update drives the main step_ state machine every frame and then calls
 * updateBanner, a second state machine that loads, lays out and scrolls the banner carousel.
 * sendButtonMessage only records a choice in selectButton_ or moves step_; the actual category
 * change happens later in the Out step, after the out animation ends. updateMenuScreenOut runs
 * while waiting and slides the menus out after an idle period, bringing them back when the leader
 * is tapped.
 */
using UnityEngine;
using System.Collections.Generic;

public class objectHome : Base2DObject 
{
	/// <summary>
	/// One entry per name in szUiObjectName, in the same order; the values are passed to
	/// getManageGameObject, so adding or reordering an entry means changing the name list at the
	/// same position.
	/// </summary>
	private enum EUiObject
	{
		Ui04Home = 0,
		Chara,
		Banner,
		BannerArrowL,
		BannerArrowR,
		MenuTop,
		MenuBot,
		BoxNumber,
		GateNumber,
		FestaNumber,
		MenuNumber,
		MissionMark,
		InfoNumber,
		ArenaButton,
		RankingButton,
		QuestButtonEffect,
		RaidButton,
		CommentTelop,
		CommentTelopLabel,
		CommentTelopSosMark,
		CommentTelopFootMark,
		RaidButtonEffect,
		GateButtonEffect,
		RankingButtonEffect,
		QuestIcon,
        FestaIcon,
        QuestNewIcon,
        QuestNotClearIcon,
		GateEventIcon,
		FestaEventIcon,
        MenuIcon,
        GateIcon,
        InfoIcon,
        MissionIcon,
        PresentBoxIcon,
		
		Max,
	};
	
	/// <summary>
	/// Index into szUiButtonObjectName for each banner's own managed objects; Texture (0) is the
	/// slot that createBannerButton reads with getManageGameObject(0) when it assigns the banner
	/// image.
	/// </summary>
	private enum EUiButtonObject
	{
		Texture = 0,
		
		Max
	};
	
	/// <summary>
	/// Local ids compared against pParam.iLocalId_ in sendButtonMessage. The Goto values are not
	/// read from a button in this class; they are written into selectButton_ by the banner and
	/// comment telop handlers and resolved into a category change in the Out step.
	/// </summary>
	private enum eButtonLocalId
    {
        None = 0,
        Panel = 1,
        Menu = 2,
        Info = 3,
        Box = 4,
        Door = 5,
        Adventure = 6,
        Festival = 7,
        BunnerLeft = 8,
        Bunner = 9,
        BunnerRight = 10,
        CharaUL = 11,
        CharaUR = 12,
        CharaDL = 13,
        CharaDR = 14,
        Leader = 20,
        CommentTelop = 21,
        GotoGachaRare = 1000,
        GotoGachaRare10 = 1001,
        GotoGachaNormal = 1002,
        GotoMenu = 1003,
        GotoUnit = 1004,
        GotoShop = 1005,
        GotoFriend = 1006,
        GotoStoryNormal = 1007,
        GotoStorySub = 1008,
        GotoStoryEvent = 1009,
        GotoArena = 1010,
        GotoPub = 1011,
        GotoPresent = 1012,
        GotoRaid = 1013,
        UserName = 77,
    }

	/// <summary>
	/// Banner carousel steps, advanced once per frame by updateBanner independently of step_; Wait
	/// is the only step in which arrow or banner presses are accepted.
	/// </summary>
	private enum eBannerStep
	{
		Init = 0,
		LoadInit,
		Load,
		StartInit,
		WaitInit,
		Wait,
		LeftMoveStart,
		RightMoveStart,
		Move,
	}

	/// <summary>
	/// Per-banner layout state kept in bannerInfoList_; because this is a struct in a List, every
	/// change is made on a copy and written back to the list.
	/// </summary>
	private struct sBannerInfo
	{
		/// <summary>
		/// Slot relative to bannerBasePos_ in screen widths: 0 is the visible slot, positive slots
		/// lie to the right, negative to the left.
		/// </summary>
		public int posIndex;
		public Vector3 targetPos;
		public uint texResId;
		/// <summary>
		/// Index into netBannerList_, needed because createBannerInfo skips some server banners, so
		/// list positions differ.
		/// </summary>
		public int netBannerListIndex;
	}
	
	/// <summary>
	/// Object names for setupManageObjects; the position of each name is its EUiObject value.
	/// </summary>
	private static readonly string[] szUiObjectName = 
	{
		"UI_04_home",							// UI_04_home
		"chara-dancho",							// chara-dancho
       "banner",									// banner
		"arrow-l",									// arrow-l
		"arrow-r",									// arrow-r
		"menu-top",									// menu-top
		"menu-bot",									// menu-bot		
        "box-nodisplay",                    // box-nodisplay
        "gate-nodisplay",                  // gate-nodisplay 
        "festa-nodisplay",                 // festa-nodisplay 
        "menu-nodisplay",                  // menu-nodisplay 
        "panel-nodisplay",                 // panel-nodisplay 
        "info-nodisplay",                  // info-nodisplay 
		"festa-button",							// festa-button
		"ranking-button",							// ranking-button
		"effect",									// effect
		"raid-button",                          // raid
		"comment-telop",							// comment-telop
		"comment-telop_text",							// comment-telop_text
		"comment-help",								// comment-help
		"comment-icon",								// comment-icon
		"effect-raid",								// effect-raid
		"effect-gate",								// effect-gate
		"effect-ranking",							// effect-ranking
		"quest-icon",							// デイリーボタンアイコン
		"festa-icon",							// ミニフェスボタンアイコン
        "quest-tag_new",                      // NEW
        "quest-tag_not_clear",         //　クリア率低いです
		"event_lead_pos01",						// ゲートボタンのイベント中モヤモヤ（左）
		"event_lead_pos02",						// ゲートボタンのイベント中モヤモヤ（右）
        "menu-menu",                     // メニューボタンアイコン
        "gate-icon",                     // 冒険ボタンアイコン
        "menu-info",                      // インフォボタンアイコン
        "menu-panel",                     // パネルボタンアイコン
        "menu-box",                    // 贈り物ボタンアイコン    
	};

	/// <summary>
	/// Names set up on each banner object; position 0 matches EUiButtonObject.Texture.
	/// </summary>
	private static readonly string[] szUiButtonObjectName = 
	{
		"banner-texture",					// banner-texture
	};
	
	private const float	bannerWidthRate_ = 0.5f;	// バナー移動スピードが画面幅の何%移動するか？
	/// <summary>
	/// Slide duration in seconds; the speed is screen width divided by this, so with 0.5 a banner
	/// moves two screen widths per second and finishes one slot in half a second.
	/// </summary>
	private const float	bannerMoveTime_ = 0.5f;		// バナーが何秒で移動するか
	/// <summary>
	/// Seconds a banner stays before auto-scrolling left; the countdown in updateBanner only runs
	/// while this is above 0 and more than one banner exists.
	/// </summary>
	private const float	bannerChangeDefaultTime_ = 5f;	// バナー自動スクロールの有無（間隔を0か5）
	
	private eStep					step_;
    private INetReqMypages_getSyncMypageData.SPlayerData playerData_;
    private INetReqHomes_getHomeData.SResponce   homeData_;
    private List<INetReqMypages_getSyncMypageData.SPartyDeck> partyDeckList_;
    private INetReqHomes_getHomeData.SWallpaper   wallpaper_;
	/// <summary>
	/// Choice made in sendButtonMessage and read in the Wait and Out steps; None (0) means nothing
	/// has been chosen yet.
	/// </summary>
	private eButtonLocalId	selectButton_;
	/// <summary>
	/// Resource id of the character texture; 0 means no texture was requested and the Load step
	/// clears the texture instead of waiting.
	/// </summary>
	private uint	charaTexResId_;
	private ResourceIdContainer resourceIdContainer_ = new ResourceIdContainer();
	private int charaImageNo_;
	private System.UInt64 charaUnitId_;
	private List<INetReqHomes_getHomeData.SBanner> netBannerList_;
    private List<INetReqHomes_getHomeData.STerop>  netTeropList_;
	/// <summary>
	/// Banners that passed the filter in createBannerInfo; stays null when the server sent no
	/// banner list, and every banner method returns early in that case.
	/// </summary>
	private List<sBannerInfo> bannerInfoList_;
	/// <summary>
	/// Number of laid-out banners, set in createBannerButton; the arrows and auto-scroll only work
	/// when it is above 1.
	/// </summary>
	private int bannerCount_;
	private Base2DObject[] banners_;
	/// <summary>
	/// Local position of the visible banner slot; every slot position is this plus posIndex times
	/// the screen width.
	/// </summary>
	private Vector3 bannerBasePos_;
	/// <summary>
	/// Per-second velocity of the running slide; its sign tells moveBanner which way overshoot is
	/// clamped.
	/// </summary>
	private Vector3 bannerVelocity_;
	private float bannerChangeTime_;
	private eBannerStep bannerStep_;
	/// <summary>
	/// Handle of the last leader voice; 0 means none, and release and the Leader button stop it
	/// before it is dropped or replaced.
	/// </summary>
	private uint voiceHandle_;
	private CommonDialog.Mediator dialogMediator_;
	/// <summary>
	/// Object id of the return-to-title dialog, checked with isObjectAlive to know when it has been
	/// removed.
	/// </summary>
	private uint iDialogId_ = 0;
    /// <summary>
    /// Present count shown on the box badge, capped at 99 in initialize.
    /// </summary>
    int iPresentNum = 0;
	/// <summary>
	/// Object id of the friend invite object that the InviteWait step waits on.
	/// </summary>
	private uint inviteWait_;
    /// <summary>
    /// Set by the Close message so the Wait step leaves even when no button was chosen.
    /// </summary>
    private bool m_bForceClose = false;

    INetReqHomes_getHomeData.SComment comment_ = null;
    /// <summary>
    /// Confirmation dialog shown before some transitions; its result is read both in
    /// WarningDialogWait and in the Out step, and messageCallback forwards messages to it while it
    /// exists.
    /// </summary>
    private objectWarningDialog m_WarningDialog = null;

    /// <summary>
    /// Main home steps: the first nine run in order from loading to End, the rest are side states
    /// entered from Wait that return to Wait or go to OutInit.
    /// </summary>
    private enum eStep
	{
		 LoadInit = 0
		,Load
		,InInit
		,In
		,WaitInit
		,Wait
		,OutInit
		,Out
		,End

		,ReturnTitleDialog		// タイトルへのダイアログ
		,ReturnTitleDialogWait	// タイトルへのダイアログ表示中
		,ReturnTitle			//タイトルへ戻る

		,WebViewWait
		,InviteWait
        , WarningDialogWait

    }

	public objectHome()
	{
	}

	/// <summary>
	/// Pulls all data it needs from the owning screens, sets up the UI objects, and starts both
	/// state machines at their first steps.
	/// </summary>
	public override void initialize()
	{
		base.initialize();

		playerData_ = (INetReqMypages_getSyncMypageData.SPlayerData)sendMessageScreen(screenMyPage.eReceiveMessage.GetPlayerData);
        homeData_ = (INetReqHomes_getHomeData.SResponce)sendMessageScreen(screenHome.eReceiveMessage.GetResponce);
        partyDeckList_ = (List<INetReqMypages_getSyncMypageData.SPartyDeck>)sendMessageScreen(screenMyPage.eReceiveMessage.GetPartyDeckList);
        wallpaper_ = (INetReqHomes_getHomeData.SWallpaper)sendMessageScreen(screenHome.eReceiveMessage.GetWallPaper);
		netBannerList_ = (List<INetReqHomes_getHomeData.SBanner>)sendMessageScreen(screenHome.eReceiveMessage.GetBannerList);
        netTeropList_  = (List<INetReqHomes_getHomeData.STerop>) sendMessageScreen(screenHome.eReceiveMessage.GetTeropList);
        comment_ = (INetReqHomes_getHomeData.SComment)sendMessageScreen(screenMyPage.eReceiveMessage.GetCommentData);
		setupManageObjects(szUiObjectName);
		setActiveFlag(true);
     

        // The whole home UI is hidden here and only shown in the InInit step, once the character
        // texture is ready.
        Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.Ui04Home), false);
     // Collider state starts enabled; sendButtonMessage disables it on a choice and the web view,
     // invite and dialog paths re-enable it when they return to Wait.
     setEnableButtonBoxCollider(true);
		
		// Both helpers return 0 when no deck or leader is found, which makes LoadInit skip the
		// leader texture.
		charaImageNo_ = getLeaerImageNo();
		charaUnitId_ = getLeaerUnitId();
        iPresentNum = (int)sendMessageScreen(screenMyPage.eReceiveMessage.GetPresentNum);
        // Falls back to the home data count only when the screen reports 0; for example a screen
        // count of 0 with present_num 5 shows 5, while a screen count of 3 keeps 3.
        if (iPresentNum == 0 && homeData_.present_num > 0)
        {
            iPresentNum = homeData_.present_num;
        }
        // Caps the badge, so 150 presents show as 99.
        if(iPresentNum>99)
            iPresentNum = 99;

		// Puts the menus at the last frame of their in-chara clips so they start in their shown
		// pose before playInAnimation runs.
		initMenuInAnimation();
		step_ = eStep.LoadInit;
		bannerStep_ = eBannerStep.Init;
    
    }


	public override void _initialize()
	{
		base._initialize();
	}

	/// <summary>
	/// Chara, top menu and bottom menu play their in clips together; isEndAnimation only watches
	/// the Chara clip.
	/// </summary>
	private void playInAnimation()
	{
		getManageGameObject((int)EUiObject.Chara).animation.Play("chara-in");
		getManageGameObject((int)EUiObject.MenuTop).animation.Play("ui_04_menu_in");
		getManageGameObject((int)EUiObject.MenuBot).animation.Play("ui_04_menu_in");
		
	}

	private void playOutAnimation()
	{
		getManageGameObject((int)EUiObject.Chara).animation.Play("chara-out");
		getManageGameObject((int)EUiObject.MenuTop).animation.Play("ui_04_menu_out");
		getManageGameObject((int)EUiObject.MenuBot).animation.Play("ui_04_menu_out");
	}

	/// <summary>
	/// Only the Chara animation is checked, so the In and Out steps advance as soon as that clip
	/// stops playing.
	/// </summary>
	private bool isEndAnimation()
	{
		if (getManageGameObject((int)EUiObject.Chara).animation.isPlaying)
		{
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Runs one step of the main state machine, then always advances the banner carousel, so
	/// banners keep loading and scrolling in every step.
	/// </summary>
	public override void update()
	{
		base.update();
		
		switch (step_)
		{
			case eStep.LoadInit:
				// A wallpaper takes priority over the party leader and always uses the bust-up
				// image of wallpaper_.image_no.
				if (wallpaper_ != null)
				{
					string szFileName = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_CharaBustUpPng, (int)wallpaper_.image_no);
					charaTexResId_ = resourceIdContainer_.Add(ResourceManager.requestLoadCache(szFileName, EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE, false));
				}
				else if (charaImageNo_ != 0)
				{
					string szFileName = string.Empty;
					string masterTypeName = GameManager.getUnitMasterHomeImageType(charaUnitId_);
					
					// The unit master decides the image kind: type "B" selects the full-body image
					// and "C" the bust-up image of the leader's image number.
					if (masterTypeName == "B")
					{
					    szFileName = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_CharaFullPng, charaImageNo_);
				    }
					else if (masterTypeName == "C")
					{
						szFileName = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_CharaBustUpPng, charaImageNo_);
					}
					
					charaTexResId_ = resourceIdContainer_.Add(ResourceManager.requestLoadCache(szFileName, EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE, false));
				}
				else
				{
					// No wallpaper and no leader image: the Load step then clears the texture
					// instead of waiting for a load.
					charaTexResId_ = 0;
				}
				step_ = eStep.Load;
				break;

			case eStep.Load:
				// Stays in Load, returning each frame, until the requested texture is loaded.
				if (charaTexResId_ != 0)
				{
					if (!ResourceManager.isLoaded(charaTexResId_))
					{
						break;
					}
					getGameObject(getManageGameObject((int)EUiObject.Chara), "chara-texture").GetComponent<UITexture>().mainTexture = ResourceManager.getTexture(charaTexResId_);
				}
				else
				{
					getGameObject(getManageGameObject((int)EUiObject.Chara), "chara-texture").GetComponent<UITexture>().mainTexture = null;
				}
				step_ = eStep.InInit;
				break;

			case eStep.InInit:
				//マイページからの通信終わってたら、ローディングを消す
				if ((bool)sendMessageScreen(screenMyPage.eReceiveMessage.IsTipsLoadEndFlag))
				{
					sendMessageScreen(screenMyPage.eReceiveMessage.SetTipsLoadEndFlag, false);
					if (communicatingScreenManager.isActiveCommunicating())
					{
						communicatingScreenManager.endCommunicating();
					}
				}

				// Shows the home UI, then immediately hides the banner and arrows;
				// createBannerButton turns them back on once updateBanner reaches StartInit.
				Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.Ui04Home), true);
				setActiveBannerButton(false);
				// Sets the box and mission badges from iPresentNum and homeData_.
				setNumber();
				playInAnimation();
				// The festa icon button's tween target is pointed at whichever of the raid,
				// ranking or arena buttons is left active below.
				UIButton uiButton = getManageGameObject((int)EUiObject.FestaIcon).GetComponent<UIButton>();
				
				// A running raid shows only the raid button; otherwise a ranking value of 1 shows
				// the ranking button and any other value the arena button.
				if ((bool)sendMessageScreen(screenMyPage.eReceiveMessage.IsRaid))
				{
					getManageGameObject((int)EUiObject.ArenaButton).SetActive(false);
					getManageGameObject((int)EUiObject.RankingButton).SetActive(false);
					getManageGameObject((int)EUiObject.RaidButton).SetActive(true);
					uiButton.tweenTarget = getManageGameObject((int)EUiObject.RaidButton);
				}
				else
				{
					int tutoLv = (int)sendMessageScreen(screenMyPage.eReceiveMessage.IsRanking);
					if (tutoLv == 1)
					{
						getManageGameObject((int)EUiObject.ArenaButton).SetActive(false);
						getManageGameObject((int)EUiObject.RankingButton).SetActive(true);
						getManageGameObject((int)EUiObject.RaidButton).SetActive(false);
						uiButton.tweenTarget = getManageGameObject((int)EUiObject.RankingButton);
					}
					else
					{
						getManageGameObject((int)EUiObject.ArenaButton).SetActive(true);
						getManageGameObject((int)EUiObject.RankingButton).SetActive(false);
						getManageGameObject((int)EUiObject.RaidButton).SetActive(false);
						uiButton.tweenTarget = getManageGameObject((int)EUiObject.ArenaButton);
					}
				}


				// The quest button glow follows the screen's flash flag on every entry to InInit.
				if ((bool)sendMessageScreen(screenMyPage.eReceiveMessage.IsQuestButtonFlash))
				{
					getManageGameObject((int)EUiObject.QuestButtonEffect).SetActive(true);
				}
				else
				{
					getManageGameObject((int)EUiObject.QuestButtonEffect).SetActive(false);
				}

                // Quest tag type: 1 shows the NEW tag, 2 the not-cleared tag, any other value
                // hides both.
                switch ((uint)sendMessageScreen(screenMyPage.eReceiveMessage.GetQuestButtonIconType))
				{
				case 1:
					getManageGameObject((int)EUiObject.QuestNewIcon).SetActive(true);
					getManageGameObject((int)EUiObject.QuestNotClearIcon).SetActive(false);
					break;
				case 2:
					getManageGameObject((int)EUiObject.QuestNewIcon).SetActive(false);
					getManageGameObject((int)EUiObject.QuestNotClearIcon).SetActive(true);
					break;
				default:
					getManageGameObject((int)EUiObject.QuestNewIcon).SetActive(false);
					getManageGameObject((int)EUiObject.QuestNotClearIcon).SetActive(false);
					break;
				}
				
				// The telop is shown whenever a message exists, but its label text and mark are
				// only set for a raid SOS or a footprint comment; with neither flag both marks
				// stay hidden.
				if ((comment_ != null) && (comment_.comment_msg != null))
				{
					getManageGameObject((int)EUiObject.CommentTelop).SetActive(true);

					getManageGameObject((int)EUiObject.CommentTelopSosMark).SetActive(false);
					getManageGameObject((int)EUiObject.CommentTelopFootMark).SetActive(false);
					UILabel label = getManageGameObject((int)EUiObject.CommentTelopLabel).GetComponent<UILabel>();
					if (comment_.raid_sos_flag == true)
					{
						label.text = comment_.comment_msg;
						getManageGameObject((int)EUiObject.CommentTelopSosMark).SetActive(true);
					}
					else if (comment_.foot_print_flag == true)
					{
						label.text = GameManager.GetMessage(mypageMessage.ELabels.PROFILE_TOP_TELOP_FOOTPRINT,
                                                            comment_.nickname, comment_.comment_msg);
						getManageGameObject((int)EUiObject.CommentTelopFootMark).SetActive(true);
					}
				}
				else
				{
					getManageGameObject((int)EUiObject.CommentTelop).SetActive(false);
				}

				// All event effects and icons are reset first so the switches below only need to
				// turn things on.
				getManageGameObject((int)EUiObject.RaidButtonEffect).SetActive(false);
				getManageGameObject((int)EUiObject.GateButtonEffect).SetActive(false);
				getManageGameObject((int)EUiObject.RankingButtonEffect).SetActive(false);
				getManageGameObject((int)EUiObject.GateEventIcon).SetActive(false);
				getManageGameObject((int)EUiObject.FestaEventIcon).SetActive(false);
				if (homeData_ != null)
				{
					// effect_type 1 shows the event icon, 2 the button effect, 3 both; other
					// values leave both off. The raid and arena checks below share FestaEventIcon,
					// so either can turn it on.
					switch (homeData_.effect_type)
					{
					case 1:
						getManageGameObject((int)EUiObject.GateEventIcon).SetActive(true);
						break;
					case 2:
						getManageGameObject((int)EUiObject.GateButtonEffect).SetActive(true);
						break;
					case 3:
						getManageGameObject((int)EUiObject.GateEventIcon).SetActive(true);
						getManageGameObject((int)EUiObject.GateButtonEffect).SetActive(true);
						break;
					}
					if (homeData_.raid_event_data != null)
					{
						switch (homeData_.raid_event_data.effect_type)
						{
						case 1:
							getManageGameObject((int)EUiObject.FestaEventIcon).SetActive(true);
							break;
						case 2:
							getManageGameObject((int)EUiObject.RaidButtonEffect).SetActive(true);
							break;
						case 3:
							getManageGameObject((int)EUiObject.FestaEventIcon).SetActive(true);
							getManageGameObject((int)EUiObject.RaidButtonEffect).SetActive(true);
							break;
						}
					}
					if (homeData_.arena_event_data != null)
					{
						switch (homeData_.arena_event_data.effect_type)
						{
						case 1:
							getManageGameObject((int)EUiObject.FestaEventIcon).SetActive(true);
							break;
						case 2:
							getManageGameObject((int)EUiObject.RankingButtonEffect).SetActive(true);
							break;
						case 3:
							getManageGameObject((int)EUiObject.FestaEventIcon).SetActive(true);
							getManageGameObject((int)EUiObject.RankingButtonEffect).SetActive(true);
							break;
						}
					}
				}

				step_ = eStep.In;
				break;
			
			case eStep.In:
				if (!isEndAnimation())
				{
					break;
				}
				
				step_ = eStep.WaitInit;
				break;

            case eStep.WaitInit:
				// Clears any leftover choice so Wait starts with nothing selected.
				selectButton_ = eButtonLocalId.None;
				sendMessageScreen(screenMyPage.eReceiveMessage.SetOnceShortcutDisable, screenMyPage.eShortcut.Home);
                // Restarts the idle menu-hiding timer each time the home enters Wait through
                // WaitInit; returns to Wait from dialogs or web views skip this and keep the
                // current menu state.
                menuScreenOutStep = MenuScreenOutStep.Init;
				step_ = eStep.Wait;
				break;

            case eStep.Wait:
                // Runs every frame while waiting, including frames where nothing is selected.
                updateMenuScreenOut();

                // Leaves Wait only after a choice is made or a Close message arrived; with only
                // Close set, the steps below pass through OutInit to End without a category
                // change.
                if ((int)selectButton_ == 0 && m_bForceClose == false) break;

                    // The door and adventure buttons and the gacha banner targets get a warning
                    // dialog first, with message id 7 or 1; every other choice goes straight to
                    // OutInit.
                    long dialogMessageID = 0;
                    switch (selectButton_)
                    {
                        case eButtonLocalId.Door:
                        case eButtonLocalId.Adventure:
                            dialogMessageID = 7;
                            break;
                        case eButtonLocalId.GotoGachaRare:
                        case eButtonLocalId.GotoGachaRare10:
                        case eButtonLocalId.GotoGachaNormal:
                            dialogMessageID = 1;
                            break;                            
                    }

                    // An earlier dialog is killed before a new one is created so only one is
                    // tracked in m_WarningDialog.
                    if (dialogMessageID != 0)
                    {
                        //インスタンス解放してから生成
                        if (m_WarningDialog != null)
                        {
                            m_WarningDialog.requestDead();
                            m_WarningDialog = null;
                        }
                        m_WarningDialog = new objectWarningDialog();
                        addObject(m_WarningDialog);
                        m_WarningDialog.Init(dialogMessageID, getScreenId());

                        // If Create fails the dialog is dropped and the transition goes ahead as
                        // if no dialog were needed.
                        if (m_WarningDialog.Create(-1, -1, -1))
                        {
                            step_ = eStep.WarningDialogWait;
                            // Clearing the choice makes the Out step act only on the dialog's
                            // result and not on the original button.
                            selectButton_ = eButtonLocalId.None;
                        }
                        else
                        {
                            m_WarningDialog.requestDead();
                            m_WarningDialog = null;

                            step_ = eStep.OutInit;
                        }
                    }
                    else
                    {
                        step_ = eStep.OutInit;
                    }
				
				break;

			case eStep.OutInit:
				playOutAnimation();
				step_ = eStep.Out;
				break;
			
			case eStep.Out:
				if (!isEndAnimation())
				{
					break;
				}

                #region システムダイアログのまとめ

                // The warning dialog's result picks the destination: shop, unit, pub with a value
                // of 3 or 4, or unit with 2; Back and GoHome are logged as errors here because
                // WarningDialogWait returns to Wait for those.
                if (m_WarningDialog != null)
                {
                    switch (m_WarningDialog.GetResult())
                    {
                        case objectWarningDialog.eResult.Back: DebugLog.PrintError("param error"); break;
                        case objectWarningDialog.eResult.GoHome: DebugLog.PrintError("param error"); break;
                        case objectWarningDialog.eResult.GoShop:
                            sendMessageScreen(screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Shop);
                            break;
                        case objectWarningDialog.eResult.GoUnit:
                            sendMessageScreen(screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Unit);
                            break;
                        case objectWarningDialog.eResult.GoItem:
                            sendMessageScreen(screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Pub, 3);
                            break;
                        case objectWarningDialog.eResult.GoEquip:
                            sendMessageScreen(screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Pub, 4);
                            break;
                        case objectWarningDialog.eResult.GoPartyEdit:
                            sendMessageScreen(screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Unit, 2);
                            break;
                    }
                }
                #endregion


				// Navigation happens only here, after the out animation, so the category switch
				// never cuts the animation short; Panel, Info, the banner and the chara ids have
				// no action.
				switch (selectButton_)
				{
				case eButtonLocalId.Menu:
					// 「MENU」ボタンは何かのカテゴリーへ飛ぶ
					sendMessageScreen(screenHome.eReceiveMessage.ChangeCategory, screenHome.eCategory.Menu);
					break;
					
				// Besides switching category, the door and adventure choices also ask the screen
				// to enable its background with a tint over 0.5 seconds.
				case eButtonLocalId.Door:
                    sendMessageScreen(screenHome.eReceiveMessage.ChangeCategory, screenHome.eCategory.CityOfTheDead);
                    sendMessageScreen(screenMyPage.eReceiveMessage.SetBgEnable, new Color32(176, 181, 244, 255), 0.5f);
					break;
					
				case eButtonLocalId.Adventure:
					sendMessageScreen(screenHome.eReceiveMessage.ChangeCategory, screenHome.eCategory.QuestSelect);
					sendMessageScreen(screenMyPage.eReceiveMessage.SetBgEnable, Color.white, 0.5f);
					break;
			
				case eButtonLocalId.Panel:
					break;
			
				case eButtonLocalId.Info:
					break;
			
				case eButtonLocalId.Box:
					sendMessageScreen(screenHome.eReceiveMessage.ChangeCategory, screenHome.eCategory.Present);
					break;
			
				// Chooses raid or arena menu again from the current raid state, like the button
				// swap in InInit.
				case eButtonLocalId.Festival:
                    if ((bool)sendMessageScreen(screenMyPage.eReceiveMessage.IsRaid))
                    {
                    	sendMessageScreen(screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.RaidMenu);
                    }
                    else
                    {
                    	sendMessageScreen(screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.ArenaMenu);
                    }
					break;

				case eButtonLocalId.Bunner:
					break;

				case eButtonLocalId.CharaUL:
					break;

				case eButtonLocalId.CharaUR:
					break;

				case eButtonLocalId.CharaDL:
					break;

				case eButtonLocalId.CharaDR:
					break;
				
				case eButtonLocalId.GotoGachaRare:
					sendMessageScreen(screenHome.eReceiveMessage.ChangeCategory, screenHome.eCategory.GachaRare);
					break;
				
				case eButtonLocalId.GotoGachaRare10:
					sendMessageScreen(screenHome.eReceiveMessage.ChangeCategory, screenHome.eCategory.GachaRare10);
					break;

				case eButtonLocalId.GotoGachaNormal:
					sendMessageScreen(screenHome.eReceiveMessage.ChangeCategory, screenHome.eCategory.GachaNormal);
					break;

				case eButtonLocalId.GotoMenu:
					sendMessageScreen(screenHome.eReceiveMessage.ChangeCategory, screenHome.eCategory.Menu);
					break;

				case eButtonLocalId.GotoUnit:
					sendMessageScreen(screenHome.eReceiveMessage.ChangeCategory, screenHome.eCategory.Unit);
					break;
					
				case eButtonLocalId.GotoShop:
					sendMessageScreen(screenHome.eReceiveMessage.ChangeCategory, screenHome.eCategory.Shop);
					break;
					
				case eButtonLocalId.GotoFriend:
					sendMessageScreen(screenHome.eReceiveMessage.ChangeCategory, screenHome.eCategory.Friend);
					break;
					
				case eButtonLocalId.GotoStoryNormal:
					sendMessageScreen(screenHome.eReceiveMessage.ChangeCategory, screenHome.eCategory.Quest);
					break;
					
				case eButtonLocalId.GotoStorySub:
					sendMessageScreen(screenHome.eReceiveMessage.ChangeCategory, screenHome.eCategory.SubQuest);
					break;

				case eButtonLocalId.GotoStoryEvent:
					sendMessageScreen(screenHome.eReceiveMessage.ChangeCategory, screenHome.eCategory.CityOfTheDead);
					break;
					
				case eButtonLocalId.GotoArena:
					sendMessageScreen(screenHome.eReceiveMessage.ChangeCategory, screenHome.eCategory.Arena);
					break;
					
				case eButtonLocalId.GotoPub:
					sendMessageScreen(screenHome.eReceiveMessage.ChangeCategory, screenHome.eCategory.Pub);
					break;
					
				case eButtonLocalId.GotoPresent:
					sendMessageScreen(screenHome.eReceiveMessage.ChangeCategory, screenHome.eCategory.Present);
					break;
				
                case eButtonLocalId.GotoRaid:
                    sendMessageScreen(screenHome.eReceiveMessage.ChangeCategory, screenHome.eCategory.Raid);
                    break;
				}
				
				// End is terminal: it deactivates this object and IsClose starts returning true.
				step_ = eStep.End;
				break;
				
			case eStep.End:
				setActiveFlag(false);
				break;
			
			// Waits for the dialog from createDialog to close; a result of 1 flags the return to
			// title, any other result only waits for the dialog object to disappear.
			case eStep.ReturnTitleDialog:		//ダイアログ表示
				if (isDialogEnd())
				{
					if (getDialogResult() == 1)		// はい
					{
                        DebugLog.CrittercismLeaveBreadcrumb(GetType().Name + " setReturnTitle --- ReturnTitleDialog");
						GameManager.setReturnTitle(true);
						step_ = eStep.ReturnTitle;
					}
					else			// いいえ or close
					{
						step_ = eStep.ReturnTitleDialogWait;
					}
				}
				break;
	
			// Returns to Wait only after the dialog object is gone, so a new button press cannot
			// reach a half-closed dialog.
			case eStep.ReturnTitleDialogWait:	// ダイアログ表示し終わるまで待つ
				if (!isDialogAlive())
				{
					step_ = eStep.Wait;
				}
				break;
			
			// Reuses the normal out path, so the out animation plays before End.
			case eStep.ReturnTitle:
				step_ = eStep.OutInit;
				break;

			// A web view is open while a GameObject named WebView exists; when it is gone,
			// shortcuts and colliders are restored and the home waits again.
			case eStep.WebViewWait:				// Webview閉じるまで待つ
				{
					GameObject obj = Utility.getGameObject(null, "WebView");
					if (null == obj)			// WebView終わった
					{
						setEnableShortCut(true);
						setEnableButtonBoxCollider(true);
						step_ = eStep.Wait;
					}
					else
					{
						// Messages from the page are handed to GameManager: a /close path with no
						// jump, or any jump, releases the web view and returns to Wait; an SNS or
						// invite result opens the friend invite object.
						WebMediatorMessage message = WebView.message;
						if (null != message)
						{
							// jump / invite 先を読み込むmessageを引っ掛けてゲームに移行させる
							GameManager.WebViewMessageResult result = GameManager.setWebViewMessageJump(message);
							switch (result)
							{
								case GameManager.WebViewMessageResult.None:
									if (message.path.StartsWith("/close"))
									{
										WebView.release();
										setEnableShortCut(true);
                                        setEnableButtonBoxCollider(true);
                                        step_ = eStep.Wait;
									}
									break;
								
								case GameManager.WebViewMessageResult.Jump:
									WebView.release();
									setEnableShortCut(true);
                                    setEnableButtonBoxCollider(true);
                                    step_ = eStep.Wait;
                                    break;

								case GameManager.WebViewMessageResult.SNS:
								case GameManager.WebViewMessageResult.MobageInvite:
									// The invite object is added and initialized at once so its id
									// is alive before InviteWait first checks it.
									inviteWait_ = addObject(new objectFriendInvite(result));
									initializeImmediate(inviteWait_);
                                    step_ = eStep.InviteWait;
									break;
							}
						}
					}
				}				
				break;
			
			// Waits until the invite object is removed, then releases the shared invitation
			// instance and returns to Wait.
			case eStep.InviteWait:				// 招待を送るダイアログが閉じるのを待つ
				if (getScreen().isObjectAlive(inviteWait_))
				{
					break;
				}
				invitationSNS.instance.Release();
				setEnableShortCut(true);
                setEnableButtonBoxCollider(true);
                step_ = eStep.Wait;
				break;

            // Waits for the warning dialog; Back or GoHome restore input and return to Wait, any
            // other result leaves through OutInit and the Out step routes by that result.
            case eStep.WarningDialogWait:

                if (!m_WarningDialog.isEndDialog())
                {
                    break;
                }

                objectWarningDialog.eResult result_;
                result_ = m_WarningDialog.GetResult();

                if (result_ == objectWarningDialog.eResult.Back || result_ == objectWarningDialog.eResult.GoHome)
                {
                    setEnableShortCut(true);
                    setEnableButtonBoxCollider(true);
                    step_ = eStep.Wait;
                }
                else
                {
                    step_ = eStep.OutInit;
                }
                
                break;
		
		}

		updateBanner();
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
		return base.dead();
	}

	/// <summary>
	/// Stops any leader voice with a 0.5 second fade and releases every resource registered in
	/// resourceIdContainer_, which covers the character and all banner textures.
	/// </summary>
	public override void release()
	{
		if (0 < voiceHandle_)
		{
			SystemManager.getSoundManager().StopVoice(voiceHandle_, 0.5f);
		}
		setActiveFlag(false);
		resourceIdContainer_.ReleaseResourceAll();
		base.release();
	}

	/// <summary>
	/// Handles home and system buttons only while step_ is Wait and the screen allows home input; a
	/// handled press returns true, anything else goes to the base class.
	/// </summary>
	public override bool sendButtonMessage(InputReceiveParam pParam)
	{
		if (step_ == eStep.Wait)
		{
			object ret = sendMessageScreen(screenHome.eReceiveMessage.IsHomeInputEnable);
			// A missing or non-bool answer from the screen is treated as input disabled.
			if (!(ret is bool) || !(bool)ret)
			{
				return false;
			}
			
			if (pParam.iId_ == (int)eButtonUniqueId.Home)
			{
				
				switch ((eButtonLocalId)pParam.iLocalId_)
				{
				// Navigation buttons disable shortcuts and the icon colliders before recording the
				// choice, so no second press can change selectButton_ before the Wait step acts on
				// it.
				case eButtonLocalId.Menu:
					setEnableShortCut(false);
					setEnableButtonBoxCollider(false);
					selectButton_ = eButtonLocalId.Menu;
					GameManager.playSe(GameManager.eSeType.SeType_DecisionM);
					return true;
					
				case eButtonLocalId.Door:
					setEnableShortCut(false);
					setEnableButtonBoxCollider(false);
					selectButton_ = eButtonLocalId.Door;
					GameManager.playSe(GameManager.eSeType.SeType_DecisionL);
					return true;
				
				case eButtonLocalId.Adventure:
					setEnableShortCut(false);
					setEnableButtonBoxCollider(false);
					selectButton_ = eButtonLocalId.Adventure;
					GameManager.playSe(GameManager.eSeType.SeType_DecisionL);
					return true;
				
				// Panel and Info open a web view straight away and go to WebViewWait without
				// setting selectButton_.
				case eButtonLocalId.Panel:
					WebView.create("http://production.game-server.example/Server/v13010/Webviews/panel", true);
					setEnableShortCut(false);
					setEnableButtonBoxCollider(false);
					GameManager.playSe(GameManager.eSeType.SeType_DecisionM);
					step_ = eStep.WebViewWait;
					return true;
				
				case eButtonLocalId.Info:
					WebView.create("http://production.game-server.example/Server/v13010/Webviews/mypageNotice", true);
					setEnableShortCut(false);
					setEnableButtonBoxCollider(false);
					GameManager.playSe(GameManager.eSeType.SeType_DecisionM);
					step_ = eStep.WebViewWait;
					return true;
				
				case eButtonLocalId.Box:
					setEnableShortCut(false);
					setEnableButtonBoxCollider(false);
					GameManager.playSe(GameManager.eSeType.SeType_DecisionM);
					selectButton_ = eButtonLocalId.Box;
					return true;

				case eButtonLocalId.Festival:
					setEnableShortCut(false);
					setEnableButtonBoxCollider(false);
					GameManager.playSe(GameManager.eSeType.SeType_DecisionL);
					selectButton_ = eButtonLocalId.Festival;
					return true;

				// The left arrow starts a right slide so the banner on the left comes into view;
				// presses during a slide are ignored except for the sound effect.
				case eButtonLocalId.BunnerLeft:
					if (bannerStep_ == eBannerStep.Wait)
					{
						bannerStep_ = eBannerStep.RightMoveStart;
					}
					GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
					return true;

				case eButtonLocalId.BunnerRight:
					if (bannerStep_ == eBannerStep.Wait)
					{
						bannerStep_ = eBannerStep.LeftMoveStart;
					}
					GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
					return true;
					
				// Banner presses are only acted on in banner Wait, so a banner cannot be chosen
				// mid-slide.
				case eButtonLocalId.Bunner:
				{
					if (bannerStep_ == eBannerStep.Wait)
					{
						GameManager.playSe(GameManager.eSeType.SeType_DecisionM);
						// iUserValue_ indexes bannerInfoList_, where createBannerButton gave
						// banner i the value i through SetValue; netBannerListIndex then finds the
						// server entry whose access_no picks the action.
						switch ((Common.GlobalWork.BunnerGoto)netBannerList_[bannerInfoList_[pParam.iUserValue_].netBannerListIndex].access_no)
						{
							// No destination: a relative url opens an in-game web view, and with a
							// null url the press does nothing.
							case Common.GlobalWork.BunnerGoto.None:
								if (netBannerList_[bannerInfoList_[pParam.iUserValue_].netBannerListIndex].url != null)
								{
									string szURL = "http://production.game-server.example/Server/v13010/Webviews/"
											+ netBannerList_[bannerInfoList_[pParam.iUserValue_].netBannerListIndex].url;
									WebView.create(szURL, true);
									setEnableShortCut(false);
									setEnableButtonBoxCollider(false);
									step_ = eStep.WebViewWait;
								}
								break;
							case Common.GlobalWork.BunnerGoto.GachaRare:
								// Game destinations only set selectButton_; the Wait step turns it
								// into the warning dialog or the out transition on the next
								// update.
								selectButton_ = eButtonLocalId.GotoGachaRare;
								break;
							case Common.GlobalWork.BunnerGoto.GachaRare10:
								selectButton_ = eButtonLocalId.GotoGachaRare10;
								break;
							case Common.GlobalWork.BunnerGoto.GachaNormal:
								selectButton_ = eButtonLocalId.GotoGachaNormal;
								break;
							// Home has no action since the player is already here.
							case Common.GlobalWork.BunnerGoto.Home:
								break;
							case Common.GlobalWork.BunnerGoto.Menu:
								selectButton_ = eButtonLocalId.GotoMenu;
								break;
							case Common.GlobalWork.BunnerGoto.Unit:
								selectButton_ = eButtonLocalId.GotoUnit;
								break;
							case Common.GlobalWork.BunnerGoto.Shop:
								selectButton_ = eButtonLocalId.GotoShop;
								break;
							case Common.GlobalWork.BunnerGoto.Friend:
								selectButton_ = eButtonLocalId.GotoFriend;
								break;
							case Common.GlobalWork.BunnerGoto.StoryNormal:
								selectButton_ = eButtonLocalId.GotoStoryNormal;
								break;
							case Common.GlobalWork.BunnerGoto.StorySub:
								selectButton_ = eButtonLocalId.GotoStorySub;
								break;
							case Common.GlobalWork.BunnerGoto.StoryEvent:
								selectButton_ = eButtonLocalId.GotoStoryEvent;
								break;
							case Common.GlobalWork.BunnerGoto.Arena:
								selectButton_ = eButtonLocalId.GotoArena;
								break;
							case Common.GlobalWork.BunnerGoto.Pub:
								selectButton_ = eButtonLocalId.GotoPub;
								break;
							case Common.GlobalWork.BunnerGoto.Present:
								selectButton_ = eButtonLocalId.GotoPresent;
								break;

                            case Common.GlobalWork.BunnerGoto.Raid:
                                selectButton_ = eButtonLocalId.GotoRaid;
                                break;
			            	// Fixed external pages open through GameManager.OpenURL and leave
			            	// step_ and selectButton_ unchanged.
			            	case Common.GlobalWork.BunnerGoto.Browser100:
			            		GameManager.OpenURL("http://www.mbga.jp/_game_intro?game_id=YOUR_GAME_ID");
			            		break;
			            	case Common.GlobalWork.BunnerGoto.Browser101:
			            		GameManager.OpenURL("https://game-wiki.example/game/wiki/top");
			            		break;
			            	case Common.GlobalWork.BunnerGoto.Browser102:
			            		GameManager.OpenURL("http://www.game-site.example/");
			            		break;
			            	case Common.GlobalWork.BunnerGoto.Browser103:
			            		GameManager.OpenURL("https://twitter.com/example_game_info");
			            		break;
			            	case Common.GlobalWork.BunnerGoto.Browser104:
			            		GameManager.OpenURL("https://www.facebook.com/examplegameinfo");
			            		break;
			            	case Common.GlobalWork.BunnerGoto.Browser105:
			            		GameManager.OpenURL("https://www.mbga.jp/_game_pre_register?gid=YOUR_GAME_ID");
			            		break;
			            	// Opens the banner's own url as given, without adding the web view
			            	// prefix.
			            	case Common.GlobalWork.BunnerGoto.BrowserFree:
								if (netBannerList_[bannerInfoList_[pParam.iUserValue_].netBannerListIndex].url != null)
								{
									GameManager.OpenURL(netBannerList_[bannerInfoList_[pParam.iUserValue_].netBannerListIndex].url);
								}
								break;
						}

						
					}
					return true;
				}

				// Tapping the leader marks a menu touch, which resets the idle timer or brings
				// hidden menus back in updateMenuScreenOut, and plays a voice.
				case eButtonLocalId.Leader:
					{
                        menuScreenInButtonTouchFlag = true;

						int voiceNo = -1;
						// A non-zero wallpaper voice wins; otherwise the leader unit's general
						// voice from the voice master is used, and with neither voiceNo stays -1
						// and nothing plays.
						if (wallpaper_ != null && wallpaper_.voice_no != 0)
						{
							voiceNo = (int)wallpaper_.voice_no;
						}
						else
						{
							MessageData.UnitVoiceMaster masterVoice = GameManager.getUnitVoiceMaster(getLeaerUnitId());
							if (masterVoice != null)
							{
								voiceNo = (int)masterVoice.unit_general;
							}
						}
						if (0 <= voiceNo)
						{
                            // Stops the previous voice with a 0.5 second fade so voices do not
                            // overlap.
                            if(voiceHandle_ > 0)
                            { 
                                SystemManager.getSoundManager().StopVoice(voiceHandle_, 0.5f);
                            }
							voiceHandle_ = SystemManager.getSoundManager().PlayVoice(voiceNo);
						}
					}
					return true;
				// A raid SOS comment jumps to the raid through the normal Wait path, a footprint
				// comment switches category at once; either way shortcuts are disabled.
				case eButtonLocalId.CommentTelop:
					GameManager.playSe(GameManager.eSeType.SeType_DecisionM);
					if ((comment_ != null) && (comment_.comment_msg != null))
					{
						bool isJump = false;
						if (comment_.raid_sos_flag == true)
						{
							isJump = true;
							selectButton_ = eButtonLocalId.GotoRaid;
						}
						else if (comment_.foot_print_flag == true)
						{
							isJump = true;
							sendMessageScreen(screenHome.eReceiveMessage.ChangeCategory, screenHome.eCategory.ProfileFootprint);
						}
						if (isJump)
						{
							setEnableShortCut(false);
						}
					}
					return true;
				}
			}
			else if (pParam.iId_ == (int)eButtonUniqueId.System)
			{
				switch ((eButtonSystemLocalId)pParam.iLocalId_)
				{
					// Back asks whether to return to title, unless the screen reports the login
					// bonus as active (1), in which case the press is swallowed.
					case eButtonSystemLocalId.Back:
					{
                        if (1 == (int)sendMessageScreen(screenHome.eReceiveMessage.IsLoginBonus))
                        {
                            return true;
                        }
						createDialog();
						step_ = eStep.ReturnTitleDialog;
						return true;
					}
				}
			}
		}
		return base.sendButtonMessage(pParam);
	}
	
	/// <summary>
	/// Answers the home screen's Close and IsClose messages; any other message goes first to the
	/// warning dialog, whose non-null answer wins, then to the base class.
	/// </summary>
	public override object messageCallback(object message, params object[] args)
	{
		if (message is screenHome.eSendMessage)
		{
			switch ((screenHome.eSendMessage)message)
			{
                // Only sets the flag; the Wait step performs the close on its next update.
                case screenHome.eSendMessage.Close:
                    m_bForceClose = true;
                    return null;
                case screenHome.eSendMessage.IsClose:
                    return (step_ == eStep.End)?true:false;
			}
		}

        if (m_WarningDialog != null)
        {
            object result = m_WarningDialog.messageCallback(message, args);
            if (result != null)
            {
                return result;
            }
        }

        return base.messageCallback(message, args);
	}

	
	/// <summary>
	/// Builds a small yes/no dialog with a toned-down background; label 0 is yes and label 1 is no,
	/// which is drawn red.
	/// </summary>
	private void createDialog()
	{
		CommonDialog dialog = new CommonDialog();
		iDialogId_ = addObject(dialog, "UI_00");
		dialogMediator_ = dialog.getMediator();

		string[] labels = new string[2];
		labels[0] = SystemManager.getMessageManager().getMessage(EResourceMessage.SYSTEM, 1);	// 0 : yes
		labels[1] = SystemManager.getMessageManager().getMessage(EResourceMessage.SYSTEM, 0);	// 1 : no
		dialogMediator_.setupDialog(CommonDialog.Small, SystemManager.getMessageManager().getMessage(EResourceMessage.SYSTEM, 82), false, false, labels);
		dialogMediator_.setToneDown(true);
		// Button index 0 is the one used for the back key.
		dialogMediator_.setBackButton(0);
		dialogMediator_.setButtonType(1, CommonDialog.ButtonType.ColorRed);	// いいえのボタンは赤色
	}

	private bool isDialogAlive()
	{
		return (SystemManager.getCurrentScreen().isObjectAlive(iDialogId_));
	}

	/// <summary>
	/// A missing mediator counts as closed so the caller cannot wait forever.
	/// </summary>
	private bool isDialogEnd()
	{
		if (dialogMediator_ == null)
		{
			return true;
		}

		if (dialogMediator_.close)
		{
			return true;
		}

		return false;
	}
	
	/// <summary>
	/// Returns -1 when no dialog was created, which the ReturnTitleDialog step treats like a no.
	/// </summary>
	private int getDialogResult()
	{
		if (dialogMediator_ != null)
		{
			return dialogMediator_.result;
		}
		return -1;
	}

    /// <summary>
    /// Finds the deck whose deck_no matches the player's current deck; returns null when either
    /// list is missing or no deck matches.
    /// </summary>
    private INetReqMypages_getSyncMypageData.SPartyDeck getPartyDeck()
    {
        if (null == playerData_ || null == partyDeckList_)
        {
            return null;
        }

        for (int i = 0; i < partyDeckList_.Count; ++i)
        {
            if (playerData_.deck_no == partyDeckList_[i].deck_no)
            {
                return partyDeckList_[i];
            }
        }
        return null;
    }

	/// <summary>
	/// Returns the image_no of the party member whose location equals the deck's leader_location,
	/// or 0 when there is no deck or no such member.
	/// </summary>
	private int getLeaerImageNo()
	{
        INetReqMypages_getSyncMypageData.SPartyDeck partyDeck = getPartyDeck();
		
		if (null == partyDeck)
		{
			return 0;
		}
		
		for (int i = 0; i < partyDeck.partyList.Count; ++i)
		{
			if (partyDeck.leader_location == partyDeck.partyList[i].location)
			{
				return partyDeck.partyList[i].image_no;
			}
		}
		
		return 0;
	}
	
	/// <summary>
	/// Same lookup as getLeaerImageNo but returns the leader's unit_id; 0 means no leader.
	/// </summary>
	private ulong getLeaerUnitId()
	{
        INetReqMypages_getSyncMypageData.SPartyDeck partyDeck = getPartyDeck();

		if (null == partyDeck)
		{
			return 0;
		}

		for (int i = 0; i < partyDeck.partyList.Count; ++i)
		{
			if (partyDeck.leader_location == partyDeck.partyList[i].location)
			{
				return partyDeck.partyList[i].unit_id;
			}
		}

		return 0;
	}
	
	/// <summary>
	/// Builds banner data, loads the textures, waits for the home UI, then alternates between
	/// waiting and sliding; each case runs for at most one frame before moving on.
	/// </summary>
	private void updateBanner()
	{
		switch (bannerStep_)
		{
		case eBannerStep.Init:
			// バナーの配置情報作成
			createBannerInfo();
            //テロップの作成
            createTeropInfo();
			bannerStep_ = eBannerStep.LoadInit;
			break;

		case eBannerStep.LoadInit:
			// バナー情報からロード
			requestLoadBannerTex();
			bannerStep_ = eBannerStep.Load;
			break;

		case eBannerStep.Load:
			if (!isLoadedBannerTex())
			{
				break;
			}
			bannerStep_ = eBannerStep.StartInit;
			break;

		// Holds back until step_ has passed InInit, because InInit hides the banner and arrows;
		// buttons created earlier would be hidden again.
		case eBannerStep.StartInit:
			if ((int)step_ <= (int)eStep.InInit)
			{
				break;
			}
			
			createBannerButton();
			bannerStep_ = eBannerStep.WaitInit;
			break;

		case eBannerStep.WaitInit:
			bannerChangeTime_ = bannerChangeDefaultTime_;			// 自動スクロールの時間を初期値に
			bannerStep_ = eBannerStep.Wait;
			break;


		// Counts down from bannerChangeDefaultTime_ and starts an automatic left slide at 0; with
		// one banner or none the carousel stays still.
		case eBannerStep.Wait:
			if ((bannerCount_ > 1) && (bannerChangeTime_ > 0))
			{
				bannerChangeTime_ -= Time.deltaTime;
				if (bannerChangeTime_ <= 0)
				{
					bannerChangeTime_ = 0;
					bannerStep_ = eBannerStep.LeftMoveStart;
				}
			}
			break;


		case eBannerStep.LeftMoveStart:
			startLeftMoveBanner();
			bannerStep_ = eBannerStep.Move;
			break;


		case eBannerStep.RightMoveStart:
			startRightMoveBanner();
			bannerStep_ = eBannerStep.Move;
			break;

		// When moveBanner reports every banner has arrived, WaitInit restarts the countdown.
		case eBannerStep.Move:
			if (!moveBanner())
			{
				bannerStep_ = eBannerStep.WaitInit;
			}
			break;
		}

	}
	
	/// <summary>
	/// Keeps only server banners with publish_begin_time not above 0 and publish_end_time not below
	/// 0, remembering each one's original index.
	/// </summary>
	private void createBannerInfo()
	{
		if (netBannerList_ != null)
		{
		    bannerInfoList_ = new List<sBannerInfo>();
			for (int i = 0; i < netBannerList_.Count; i++)
			{
				if (netBannerList_[i].publish_begin_time > 0)
				{
					continue;
				}
				if (netBannerList_[i].publish_end_time < 0)
				{
					continue;
				}

				sBannerInfo info = new sBannerInfo();
			 	info.texResId = 0;
				info.netBannerListIndex = i;
				bannerInfoList_.Add(info);	
			}
		}
	}


	// テロップ関連
	private void createTeropInfo()
	{
		// The telop is a fixed message followed by the text of the first server telop only, if
		// any; it is handed to the screen as its help message.
		string telopText = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 118);
		
		if (netTeropList_ != null)
		{
            if (netTeropList_.Count > 0)
            {
                telopText += netTeropList_[0].terop;
            }
		}

		sendMessageScreen(screenMyPage.eReceiveMessage.HelpMessage, telopText);
	}

	/// <summary>
	/// Requests every banner texture and registers it in resourceIdContainer_ so release frees it.
	/// </summary>
	private void requestLoadBannerTex()
	{
		if (bannerInfoList_ == null)
		{
			return;
		}
		
		for (int i = 0; i < bannerInfoList_.Count; i++)
		{
            string szFileName = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.Banner, (int)netBannerList_[bannerInfoList_[i].netBannerListIndex].image_no);
            // The list indexer returns a copy of the struct, so the id is written into the copy
            // and the copy stored back.
            sBannerInfo bannerInfo = bannerInfoList_[i];
            bannerInfo.texResId = resourceIdContainer_.Add(ResourceManager.requestLoad(szFileName, EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE, false));
            bannerInfoList_[i] = bannerInfo;
		}
	}

	/// <summary>
	/// True when there is no banner list or every requested texture has loaded.
	/// </summary>
	private bool isLoadedBannerTex()
	{
		if (bannerInfoList_ == null)
		{
			return true;
		}

		for (int i = 0; i < bannerInfoList_.Count; i++)
		{
			if (!ResourceManager.isLoaded(bannerInfoList_[i].texResId))
			{
				return false;
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// Lays out the banners side by side one screen width apart, enables the arrows only when there
	/// are at least two, and assigns the loaded textures.
	/// </summary>
	private void createBannerButton()
	{

		// バナーの数
		if (bannerInfoList_ == null)
		{
			bannerCount_ = 0;
		}
		else
		{
			bannerCount_ = bannerInfoList_.Count;
		}

		// 矢印ボタンの制御
		bool isActive;
		// With zero or one banner the arrows are hidden, since there is nothing to scroll to.
		if (bannerCount_ <= 1)
		{
			isActive = false;
		}
		else
		{
			isActive = true;
		}
		Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.BannerArrowL), isActive);
		Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.BannerArrowR), isActive);
		
		
		// バナー画像０個だとここで抜ける
		if (bannerCount_ == 0)
		{
			// No banners: the banner object stays hidden, banners_ is not created and later slide
			// calls do nothing.
			return;
		}

		Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.Banner), true);
		
		// オブジェクト作成
		banners_ = new Base2DObject[bannerCount_];
		// Banner objects are named banner_0, banner_1 and so on under the banner object, one per
		// filtered banner.
		banners_[0] = getManageObject((int)EUiObject.Banner, "banner_0");
		initializeImmediate(addObject(banners_[0], banners_[0].getRootGameObject()));
		
		// The first banner's position becomes the visible slot that every other slot is measured
		// from.
		bannerBasePos_ = getManageGameObject((int)EUiObject.Banner).transform.localPosition;

		sBannerInfo bannerInfo = bannerInfoList_[0];
		bannerInfo.posIndex = 0;
		bannerInfoList_[0] = bannerInfo;
		
		banners_[0].setupManageObjects(szUiButtonObjectName);
		banners_[0].getGameObject().GetComponent<UIButtonMessage>().SetValue(0);
		
		if (bannerCount_ > 1)
		{
			// One slot is exactly one screen width, so only the visible slot is on screen.
			float bannerWidth = SystemManager.getScreenWidth();
			for (int i = 1; i < bannerCount_; i++)
			{
				
				banners_[i] = getManageObject((int)EUiObject.Banner, "banner_" + i);
				initializeImmediate(addObject(banners_[i], banners_[i].getRootGameObject()));
				banners_[i].setupManageObjects(szUiButtonObjectName);


				bannerInfo = bannerInfoList_[i];
				
				float posX;
				// Banners 1 to n-2 sit to the right in order and the last banner sits in slot -1
				// on the left; for 3 banners the slots are 0, 1 and -1, so both arrows have a
				// neighbour to show.
				if (i < bannerCount_ - 1)
				{
					bannerInfo.posIndex = i;
					posX = bannerBasePos_.x + (bannerWidth * bannerInfo.posIndex);
				}
				else
				{
					bannerInfo.posIndex = -1;
					posX = bannerBasePos_.x + (bannerWidth * bannerInfo.posIndex);
				}

				bannerInfoList_[i] = bannerInfo;

				banners_[i].setPos(new UnityEngine.Vector3(posX, bannerBasePos_.y, bannerBasePos_.z));
				banners_[i].getGameObject().transform.localPosition = banners_[i].getPos();
				// The button value i is what the Bunner case in sendButtonMessage reads back as
				// iUserValue_.
				banners_[i].getGameObject().GetComponent<UIButtonMessage>().SetValue(i);
			}
		}
		
		// Deactivates all children of the banner object, then reactivates banner 0 through its own
		// setActiveFlag.
		Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.Banner), false);
		banners_[0].setActiveFlag(true);
		
		// テクスチャ張替え
		for (int i = 0; i < bannerInfoList_.Count; i++)
		{
			banners_[i].getManageGameObject(0).GetComponent<UITexture>().mainTexture = ResourceManager.getTexture(bannerInfoList_[i].texResId);
		}
	}
	
	/// <summary>
	/// Starts a slide to the left by one slot, first moving any banner in a negative slot to the
	/// far right so the row wraps around.
	/// </summary>
	private void startLeftMoveBanner()
	{
		if (bannerInfoList_ == null)
		{
			return;
		}

		float bannerWidth = SystemManager.getScreenWidth();
		
		// Negative velocity; with bannerMoveTime_ of 0.5 the speed is twice the screen width per
		// second.
		bannerVelocity_.Set(-bannerWidth / bannerMoveTime_, 0.0f, 0.0f);
		
		
		sBannerInfo bannerInfo;
		for (int i = 0; i < bannerCount_; i++)
		{
			bannerInfo = bannerInfoList_[i];
			
			// Wrap: with 3 banners, slots 0, 1, -1 become 0, 1, 2 with the third banner moved
			// instantly off the right edge; after the decrement they are -1, 0, 1.
			if (bannerInfo.posIndex < 0)
			{
				bannerInfo.posIndex += bannerCount_;
				Vector3 newPos = bannerBasePos_ + new Vector3(bannerInfo.posIndex * bannerWidth, 0, 0);
				banners_[i].setPos(newPos);
				banners_[i].getGameObject().transform.localPosition = newPos;
			}

			bannerInfo.posIndex--;
			bannerInfo.targetPos = bannerBasePos_ + new Vector3(bannerInfo.posIndex * bannerWidth, 0.0f, 0.0f);
			
			bannerInfoList_[i] = bannerInfo;
		}

	}


	/// <summary>
	/// Mirror of startLeftMoveBanner: banners in the rightmost slot wrap to the left before every
	/// slot moves up by one.
	/// </summary>
	private void startRightMoveBanner()
	{
		if (bannerInfoList_ == null)
		{
			return;
		}

		float bannerWidth = SystemManager.getScreenWidth();
		
		bannerVelocity_.Set(bannerWidth / bannerMoveTime_, 0.0f, 0.0f);

		sBannerInfo bannerInfo;
		for (int i = 0; i < bannerCount_; i++)
		{
			bannerInfo = bannerInfoList_[i];
			
			// Wrap: with 3 banners, slots -1, 0, 1 are left alone, then become 0, 1, 2; on the
			// next right slide slot 2 first wraps to -1 and all end at 0, 1, -1... shifted by one.
			if (bannerInfo.posIndex >= (bannerCount_ - 1))
			{
				bannerInfo.posIndex -= bannerCount_;
				Vector3 newPos = bannerBasePos_ + new Vector3(bannerInfo.posIndex * bannerWidth, 0, 0);
				banners_[i].setPos(newPos);
				banners_[i].getGameObject().transform.localPosition = newPos;
			}

			bannerInfo.posIndex++;
			bannerInfo.targetPos = bannerBasePos_ + new Vector3(bannerInfo.posIndex * bannerWidth, 0.0f, 0.0f);
			
			bannerInfoList_[i] = bannerInfo;
		}
	}
	
	/// <summary>
	/// Moves every banner by velocity times frame time and clamps any that pass their target;
	/// returns true while at least one banner has not arrived.
	/// </summary>
	private bool moveBanner()
	{
		bool moveEnd = false;
		
		if (bannerInfoList_ == null)
		{
			return moveEnd;
		}

		Vector3 pos;
		int endCount = 0;
		sBannerInfo bannerInfo;
		for (int i = 0; i < bannerCount_; i++)
		{
			bannerInfo = bannerInfoList_[i];

			pos = banners_[i].getPos();
			
			// With a screen width of 1000 and a 0.016 second frame, a left slide moves each banner
			// 32 units this frame.
			pos += bannerVelocity_ * Time.deltaTime;

			// Overshoot is judged by direction: moving right stops past a larger target x, moving
			// left past a smaller one; a banner counts as arrived only on the frame it overshoots.
			if (bannerVelocity_.x > 0.0f)
			{
				if (bannerInfo.targetPos.x < pos.x)
				{
					pos.x = bannerInfo.targetPos.x;
					++endCount;
				}
			}
			else if (bannerVelocity_.x < 0.0f)
			{
				if (bannerInfo.targetPos.x > pos.x)
				{
					pos.x = bannerInfo.targetPos.x;
					++endCount;
				}
			}

			bannerInfoList_[i] = bannerInfo;

			banners_[i].setPos(pos);
			banners_[i].getGameObject().transform.localPosition = pos;
		}
		
		// Arrival is counted per frame, so the slide ends on the frame where all banners pass
		// their targets together, which they do since they share one velocity and one slot
		// distance.
		if (endCount < bannerCount_)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Shows or hides the banner and both arrows together.
	/// </summary>
	private void setActiveBannerButton(bool flag)
	{		
		Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.Banner), flag);
		Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.BannerArrowL), flag);
		Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.BannerArrowR), flag);
	}
	
	/// <summary>
	/// Hides every badge, then shows the box count when there are presents and the mission mark
	/// when homeData_ sets mission_flag; the gate, festa, menu and info badges stay hidden.
	/// </summary>
	private void setNumber()
	{
		Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.BoxNumber), false);
		Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.GateNumber), false);
		Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.FestaNumber), false);
		Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.MenuNumber), false);
        Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.MissionMark), false);
        Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.InfoNumber), false);

		// ボックス
		if (0 < iPresentNum)
		{
			Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.BoxNumber), true);
			GameObject boxNumberChild = Utility.getGameObject(getManageGameObject((int)EUiObject.BoxNumber), "label");
			boxNumberChild.GetComponent<UILabel>().text = iPresentNum.ToString();
		}

		// ミッション
		if ((homeData_ != null)&& (homeData_.mission_flag))
		{
			Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.MissionMark), true);
		}
	}

	/// <summary>
	/// Disabling backs up the current shortcuts before turning them off, so enabling restores what
	/// was there; calls are expected to come in disable then enable pairs.
	/// </summary>
	private void setEnableShortCut(bool flag)
	{
		if (flag)
		{
			sendMessageScreen(screenMyPage.eReceiveMessage.RestoreShortcut, 0);
		}
		else
		{
			sendMessageScreen(screenMyPage.eReceiveMessage.BackupShortcut, 0);
			sendMessageScreen(screenMyPage.eReceiveMessage.SetShortcutDisable, 0);
		}
	}
	
	/// <summary>
	/// Turns the tap areas of the seven home icons on or off together.
	/// </summary>
	private void setEnableButtonBoxCollider(bool flag)
	{
		getManageGameObject((int)EUiObject.QuestIcon).GetComponent<BoxCollider>().enabled = flag;
		getManageGameObject((int)EUiObject.MenuIcon).GetComponent<BoxCollider>().enabled = flag;
        getManageGameObject((int)EUiObject.FestaIcon).GetComponent<BoxCollider>().enabled = flag;
        getManageGameObject((int)EUiObject.GateIcon).GetComponent<BoxCollider>().enabled = flag;
        getManageGameObject((int)EUiObject.InfoIcon).GetComponent<BoxCollider>().enabled = flag;
		getManageGameObject((int)EUiObject.MissionIcon).GetComponent<BoxCollider>().enabled = flag;
        getManageGameObject((int)EUiObject.PresentBoxIcon).GetComponent<BoxCollider>().enabled = flag;
    }
	
	
	/// <summary>
	/// Jumps to the final frame rather than playing, so nothing animates during initialize.
	/// </summary>
	private void initMenuInAnimation()
	{
		Utility.setAnimFinalFrame(getManageGameObject((int)EUiObject.MenuTop).animation, "ui_04_menu_in_chara");
		Utility.setAnimFinalFrame(getManageGameObject((int)EUiObject.MenuBot).animation, "ui_04_menu_in_chara_under");
	}

    private void playMenuInAnimation()
    {
        getManageGameObject((int)EUiObject.MenuTop).animation.Play("ui_04_menu_in_chara");
        getManageGameObject((int)EUiObject.MenuBot).animation.Play("ui_04_menu_in_chara_under");
	}

    private void playMenuOutAnimation()
    {
        getManageGameObject((int)EUiObject.MenuTop).animation.Play("ui_04_menu_out_chara");
        getManageGameObject((int)EUiObject.MenuBot).animation.Play("ui_04_menu_out_chara_under");
	}

    /// <summary>
    /// Both menus must have stopped before the menu animation counts as finished.
    /// </summary>
    private bool isEndMenuAnimation()
    {
        if (getManageGameObject((int)EUiObject.MenuTop).animation.isPlaying)
        {
			return false;
		}

        if (getManageGameObject((int)EUiObject.MenuBot).animation.isPlaying)
        {
			return false;
		}

		return true;
	}

    /// <summary>
    /// Steps of the idle menu hiding: In counts down while menus are shown, OutStart to Out hides
    /// them, InStart to In brings them back.
    /// </summary>
    enum MenuScreenOutStep
    {
        Init = 0,
        OutStart,
        OutWait,
        Out,
        InStart,
        InWait,
        In,
    };
    MenuScreenOutStep menuScreenOutStep = MenuScreenOutStep.Init;

    /// <summary>
    /// Seconds left before the menus slide out, restarted from
    /// GameManager.DefMenuScreenOutStartTimer.
    /// </summary>
    private float menuScreenOutStartTimer_;
    /// <summary>
    /// Set by the leader button and cleared at the end of every updateMenuScreenOut call, so it
    /// lasts for one update only.
    /// </summary>
    private bool menuScreenInButtonTouchFlag = false;
    
    /// <summary>
    /// Called only from the Wait step, so the idle timer runs only while the home waits for input.
    /// </summary>
    private void updateMenuScreenOut()
    {
        switch (menuScreenOutStep)
        {
            case MenuScreenOutStep.Init:
            {
                menuScreenInButtonTouchFlag = false;

                menuScreenOutStartTimer_ = GameManager.DefMenuScreenOutStartTimer;

                // Init goes straight to In without playing the in animation, since the menus are
                // already shown by playInAnimation.
                menuScreenOutStep = MenuScreenOutStep.In;

                break;
            }
            case MenuScreenOutStep.InStart:
            {
                playMenuInAnimation();

                menuScreenOutStep = MenuScreenOutStep.InWait;

                break;
            }
            case MenuScreenOutStep.InWait:
            {
                if (!isEndMenuAnimation())
                {
                    break;
                }

                menuScreenOutStartTimer_ = GameManager.DefMenuScreenOutStartTimer;

                menuScreenOutStep = MenuScreenOutStep.In;

                break;
            }
            case MenuScreenOutStep.In:
            {
                GameObject obj = Utility.getGameObject(null, "WebView");
                // A web view, a leader tap or a notice dialog on either screen restarts the
                // countdown, so the menus do not hide while the player is busy.
                if ((null != obj) 
                    ||(true == menuScreenInButtonTouchFlag)
                    ||((bool)sendMessageScreen(screenHome.eReceiveMessage.IsNoticeDialog))
                    ||((bool)sendMessageScreen(screenMyPage.eReceiveMessage.IsNoticeDialog)))
                {
                    menuScreenOutStartTimer_ = GameManager.DefMenuScreenOutStartTimer;
                }

                // The check comes before the decrement, so the out animation starts one frame
                // after the timer reaches 0 or below.
                if (menuScreenOutStartTimer_ <= 0)
                {
                    menuScreenOutStep = MenuScreenOutStep.OutStart;
                }
                
                menuScreenOutStartTimer_ -= Time.deltaTime;

                break;
            }
            case MenuScreenOutStep.OutStart:
            {
                playMenuOutAnimation();

                menuScreenOutStep = MenuScreenOutStep.OutWait;

                break;
            }
            case MenuScreenOutStep.OutWait:
            {
                if (!isEndMenuAnimation())
                {
                    break;
                }

                menuScreenOutStep = MenuScreenOutStep.Out;

                break;
            }
            // Hidden menus stay hidden until the leader is tapped, which starts the in animation
            // and then restarts the timer.
            case MenuScreenOutStep.Out:
            {
                if (true == menuScreenInButtonTouchFlag)
                {
                    menuScreenOutStep = MenuScreenOutStep.InStart;
                }

                break;
            }
        }

        // Clearing the touch here means a tap seen in this frame is not counted again on the next
        // one.
        menuScreenInButtonTouchFlag = false;

    }

}
