/*
 * Drives the raid confirmation screen, where the player picks a saved party deck by scrolling,
 * checks item loadout and quest info, and starts a raid battle. initialize wires the managed UI
 * objects, party panels, scroll snapping and boss movie, and then update runs a phase state
 * machine once per frame. Button presses and messages only record intent in selectButton_ or
 * forceClose_, and update turns that intent into phase changes. Starting a quest may create a
 * room, play a boss cut-in, and then send the battle start request before switching to the raid
 * game category. Data comes from the owning screens through sendMessageScreen, and the selected
 * deck number is written back into the cached player data.
 */
using System.Collections.Generic;
using UnityEngine;

public class objectRaidMenuConfirm : Base2DObject
{
    /// <summary>
    /// Slot layout for a party: places 0..3 are own units, place 4 is the supporter, and places 5
    /// and 6 are sub units, so NUM_CHARA is 4 + 1 + 2 = 7.
    /// </summary>
    public const int	NUM_MY_CHARA = 4;
    public const int	NUM_FRIEND_CHARA = 1;
    /// <summary>
    /// NUM_SUB_CHARA is declared further down; const initializers may refer to it regardless of
    /// order.
    /// </summary>
    public const int	NUM_CHARA = NUM_MY_CHARA + NUM_FRIEND_CHARA + NUM_SUB_CHARA;
    /// <summary>
    /// getUnitData checks for this place (4) and returns the supporter's leader unit instead of a
    /// deck member.
    /// </summary>
    public const int	SUPPORTER_PLACE = NUM_MY_CHARA;
    public const int	NUM_ITEM = 5;	// アイテム所持数
    /// <summary>
    /// Also used as the eUiObject index of the first item slot: 20 + i reaches
    /// ItemCount00Anim..ItemCount04Anim for i = 0..4.
    /// </summary>
    public const int	CHARA_ICON_DEPTH = 20;			// キャラアイコン深度

    public const int	NUM_SUB_CHARA = 2;					// サブキャラ数
    public const int	SUB_PLACE     = NUM_MY_CHARA + 1;	// サブキャラ位置
    public const int	SUB_PLACE_NO2 = NUM_MY_CHARA + 2;	// サブキャラ位置

    /// <summary>
    /// Local button ids received in sendButtonMessage: Back is 45, then PartyEdit 46, ArrowLeft 47,
    /// ArrowRight 48, ItemEdit 49, QuestStart 50.
    /// </summary>
    public enum eButtonLocalId
    {
        Min = 45,
        Back = Min,
        PartyEdit,
        ArrowLeft,
        ArrowRight,
        ItemEdit,
        QuestStart,
        Max
    };

    /// <summary>
    /// Index 1 marks the lamp of the currently selected deck and index 0 marks every other lamp;
    /// see LampUpdate.
    /// </summary>
    private static readonly	string[]	LampSpriteName	=
    {
        "lamp-base", "lamp-effect"
    };

    /// <summary>
    /// Names passed to setupManageObjects; entry k must correspond to eUiObject value k, because
    /// every getManageGameObject call indexes by that enum. Both lists hold 42 entries.
    /// </summary>
    private static readonly	string[]	szUiObjectName	=
    {
        "ptlist_scroll_chk",
        "grid_chk",
        "ptlist_chk",
        "label_chk",
        "event_chk",
        "time_chk",
        "arrow-l",
        "arrow-r",
        "go-button_chk",
        "ptlist-fm_chk",
        "itlist-fm_chk",
        "costover_chk",
        "title_chk",
        "visible_chk",
        "main_chk",
        "arrow_chk",
        "itlist_chk",
        "go-button_button",
        "ptlist-fm_button",
        "itlist-fm_button",
        "item-listA_Anim",
        "item-listB_Anim",
        "item-listC_Anim",
        "item-listD_Anim",
        "item-listE_Anim",
        "page_rump_01",
        "page_rump_02",
        "page_rump_03",
        "page_rump_04",
        "page_rump_05",
        "page_rump_06",
        "page_rump_07",
        "page_rump_08",
        "page_rump_09",
        "page_rump_10",
        "ptlist-bg_chk",
        "boss-cut",
        "boss-chara-movie",
        "boss-texture",
        "ptlist-fm_Label",
        "go-button_Label",
        "itlist-fm_Label",
	};

    /// <summary>
    /// Indexed by eAnimName; the single entry is the boss cut-in clip played on BossCutInAnim.
    /// </summary>
    private string[] mAnimName = new string[]{ "boss-cut_in" };

    /// <summary>
    /// Index into the two-element clip arrays of ANIM_TBL: In picks element 0 and Out picks element
    /// 1.
    /// </summary>
    private enum Anim
    {
        In,
        Out,
    };
    private enum eAnimName
    {
        BossCutIn,
    };
    /// <summary>
    /// Order must match szUiObjectName; Lamp0..Lamp9 are consecutive so extractionUI can reach lamp
    /// i as Lamp0 + i, and ItemCount00Anim sits at index 20 for CHARA_ICON_DEPTH.
    /// </summary>
    private enum eUiObject
    {
        PartyListScroll,
        Grid,
        PartyList,
        QuestName,
        EventText,
        EventTime,
        ArrowLeft,
        ArrowRight,
        QuestStart,
        PartyEdit,
        ItemEdit,
        WarningText,
        Title,
        Visible,
        MainBase,
        ArrowBase,
        ItemListAnim,
        GoButtonAnim,
        PartyEditButtonAnim,
        ItemEditButtonAnim,
        ItemCount00Anim,
        ItemCount01Anim,
        ItemCount02Anim,
        ItemCount03Anim,
        ItemCount04Anim,
        Lamp0,
        Lamp1,
        Lamp2,
        Lamp3,
        Lamp4,
        Lamp5,
        Lamp6,
        Lamp7,
        Lamp8,
        Lamp9,
        PartyBg,
        BossCutInAnim,
        BossMovie,
        BossTexture,
        PartyEditText,
        GoText,
        ItemEditText,
        Max
    };

    /// <summary>
    /// Objects that get an in and out clip in playInAnimation and playOutAnimation; each value
    /// holds the In clip first and the Out clip second.
    /// </summary>
    private static readonly Dictionary<eUiObject, string[]> ANIM_TBL = new Dictionary<eUiObject, string[]>
    {
        { eUiObject.Title,				new string[]{ "ui_06_dpmission-in",		"ui_06_dpmission-out"		} },
        { eUiObject.MainBase,			new string[]{ "ui_06_check-in",			"ui_06_check-out"			} },
        { eUiObject.ArrowBase,			new string[]{ "ui_06_check-in",			"ui_06_check-out"			} },
        { eUiObject.ItemListAnim,		new string[]{ "ui_06_itlist-in",		"ui_06_itlist-out"			} },
        { eUiObject.GoButtonAnim,		new string[]{ "ui_06_check-button-in",	"ui_06_check-button-out"	} },
        { eUiObject.PartyEditButtonAnim,new string[]{ "ui_06_check-button-in",	"ui_06_check-button-out"	} },
        { eUiObject.ItemEditButtonAnim,	new string[]{ "ui_06_check-button-in",	"ui_06_check-button-out"	} },
        { eUiObject.ItemCount00Anim,	new string[]{ "ui_06_iticon-in",		"ui_06_iticon-out"			} },
        { eUiObject.ItemCount01Anim,	new string[]{ "ui_06_iticon-in",		"ui_06_iticon-out"			} },
        { eUiObject.ItemCount02Anim,	new string[]{ "ui_06_iticon-in",		"ui_06_iticon-out"			} },
        { eUiObject.ItemCount03Anim,	new string[]{ "ui_06_iticon-in",		"ui_06_iticon-out"			} },
        { eUiObject.ItemCount04Anim,	new string[]{ "ui_06_iticon-in",		"ui_06_iticon-out"			} },
    };

	
	
	/// <summary>
	/// Cached UI components filled by extractionUI so later code does not repeat lookups; Lamps
	/// holds NUM_PARTY entries and ItemIcons/ItemNums hold NUM_ITEM entries.
	/// </summary>
	public struct UseUi
	{
        public UILabel	QuestName;
        public UILabel	EventText;
        public UILabel	EventTime;
        public UIButton	pQuestStart;
        public GameObject pCostOver;
        public UILabel	WarningText;
        public UILoadTexture[]	ItemIcons;
        public UILabel[]	ItemNums;
        public GameObject[] Lamps;
	};
	
    /// <summary>
    /// Phases of the update state machine. The order matters: update runs the quest bonus display
    /// only while the phase is Init, In or Run, by comparing with &lt;= Run.
    /// </summary>
    enum ePhase
    {
        Init,
        In,
        Run,
        Out,
		PartyEdit,
		ItemEdit,

        BossTextureLoadStart,
        BossTextureLoadWait,
        BossMovie,
        
        CreateRoomStart,
        CreateRoomWait,
        Decide,
        LimitedEnd,
        WarningDialogWait,
        TicketUseDialogInit,
        TicketUseDialogWait,
        ErrorDialogInit,
        ErrorDialogWait,
        Reset,
        End,
    };

    /// <summary>
    /// Intent recorded by sendButtonMessage and read by update. BackTop and Home are never set by a
    /// button; LimitedEnd and ErrorDialogWait set them to steer the Out phase.
    /// </summary>
    enum eSelectButton
    {
    	None,
        Back,
        PartyEdit,
        ArrowLeft,
        ArrowRight,
        ItemEdit,
        QuestStart,
        BackTop,        //トップへ戻る
        Home,           //ホームへ戻る
    };
	
	/// <summary>
	/// These three values tune m_ScrollStop in initialize: momentum, spring strength and the speed
	/// below which scrolling snaps to a page.
	/// </summary>
	private const float	MOMENTUM_AMOUNT = 63.0f;
    private const int	SCROLL_SPRING_STRENGTH = 18;
    private const float SCROLL_STOP_SPEED = 6.0f;

    /// <summary>
    /// NGUI color tags wrapped around the item count in extractionItemIcon; a count below its
    /// maximum gets the red tag, otherwise white.
    /// </summary>
    private const string ITEM_MAX_COLOR = "[ffffff]";
    private const string ITEM_NOT_MAX_COLOR = "[ff0000]";

    /// <summary>
    /// Passed as args[0] with UnitIcon long-press messages; isOwn chooses between the deck's
    /// equipment and the supporter's equipment in messageCallback.
    /// </summary>
    public class UnitIconCallbackData
	{
		public INetReqMypages_getAsyncMypageData.SUnit	unit;
		public bool							isOwn;
	}
	
	public objectRaidMenuConfirm(){
		m_MessageMgr = SystemManager.getMessageManager();
	}
	
	/// <summary>
	/// Fetches raid and bonus data from the owning screens, then builds the UI. Order matters:
	/// setupManageObjects must run before any getManageGameObject call, NUM_PARTY must be set
	/// before createPartyList and extractionUI size their arrays, and extractionUI must fill
	/// m_UseUi before initializeAll and extractionAll use WarningText and the party list.
	/// </summary>
	public override void initialize()
	{
		base.initialize ();

		//挑戦回数制限を使用するか
		mIsNewRaidQuest = (bool)sendMessageScreen(screenRaidMenu.eReceiveMessage.IsNewRaidQuest);

        mRoomInfo = (RaidRoomInfo)sendMessageScreen(screenRaidMenu.eReceiveMessage.GetRaidRoomInfo);
        // mSRoomList is shared with the room data held by mRoomInfo; CreateRoomWait later writes
        // the new room_uid into it.
        mSRoomList = mRoomInfo.mRoomInfo;

        List<INetReqMypages_getAsyncMypageData.CQuestBonusRate> cQuestBonusRateList = sendMessageScreen(screenMyPage.eReceiveMessage.GetQuestBonusRateList) as List<INetReqMypages_getAsyncMypageData.CQuestBonusRate>;
        List<INetReqMypages_getAsyncMypageData.SStoryBonus> storyBonusList = sendMessageScreen(screenMyPage.eReceiveMessage.GetRaidBonusList) as List<INetReqMypages_getAsyncMypageData.SStoryBonus>;
        this.equipList_ = sendMessageScreen(screenMyPage.eReceiveMessage.GetEquipmentList) as Dictionary<long, INetReqMypages_getAsyncMypageData.SEquip>;
        // Only asks the screen to gather the item formation; the result is read later through
        // GetItemFormation in getItemSlotListData.
        sendMessageScreen(screenMyPage.eReceiveMessage.CollectItemFormation);	// アイテム装備情報

		// Defaults to 1 when no define data is available; this count sizes the party panels, the
		// scroll pages and the lamp array.
		NUM_PARTY = getPartyMax();

		setActiveFlag(true);

		setupManageObjects(szUiObjectName);
		m_ScrollStop = getManageGameObject((int)eUiObject.PartyListScroll).GetComponent<UIScrollStop>();
        // One scroll page per deck, so GetNowObjectIdCalc returns a deck index in 0..NUM_PARTY-1.
        m_ScrollStop.m_NumScrollObject = NUM_PARTY;
        m_ScrollStop.m_StopSpeed = SCROLL_STOP_SPEED;
        m_ScrollStop.SetSpringStrength(SCROLL_SPRING_STRENGTH);
        m_ScrollStop.SetMomentumAmount(MOMENTUM_AMOUNT);

        // Title stays hidden until playInAnimation makes the animated group visible again.
        getManageGameObject((int)eUiObject.Title).animation.Stop();
        setManageObjectVisible((int)eUiObject.Title, false);

        // MainBase and ArrowBase are moved by ten times the maximum screen width along x.
        Utility.addPosGameObject(getManageGameObject((int)eUiObject.MainBase), SystemManager.getScreenWidthMax() * 10f, 0f, 0f);
        Utility.addPosGameObject(getManageGameObject((int)eUiObject.ArrowBase), SystemManager.getScreenWidthMax() * 10f, 0f, 0f);

		createPartyList();
		extractionUI();
        initializeAll();
        extractionAll();
        UIGrid grid = getManageGameObject((int)eUiObject.Grid).GetComponent<UIGrid>();
        // OnReposition runs after the grid lays out the panels, so the scroll view can be reset
        // against the final layout.
        grid.onReposition = OnReposition;
        grid.repositionNow = true;
        GameObject scrollBar = getManageGameObject((int)eUiObject.PartyListScroll);
        scrollView_ = scrollBar.GetComponent<UIScrollView>();
        scrollView_.ResetPosition();

        // The camera that renders this screen; it is switched off while party or item editing and
        // after the boss cut-in, and switched on again in Reset.
        cameraObject_ = NGUITools.FindInParents<Camera>(getGameObject()).gameObject;

        mAnimBossCutIn = getManageGameObject((int)eUiObject.BossCutInAnim).GetComponent<Animation>();
        // Playing and then stopping selects the cut-in clip, and setAnimZeroFrame leaves it at its
        // first frame so nothing of the cut-in shows until BossTextureLoadWait plays it. Reset
        // repeats the same three steps.
        mAnimBossCutIn.Play(mAnimName[(int)eAnimName.BossCutIn]);
        mAnimBossCutIn.Stop();
        Utility.setAnimZeroFrame(mAnimBossCutIn, null);

		setInitializeActive(false);

        this.questBonusData_ = new questBonusData();
        // questBonusData_ writes bonus text into EventText and EventTime; update refreshes it each
        // frame while the phase is at or before Run.
        this.questBonusData_.init(m_UseUi.EventText, m_UseUi.EventTime, null, storyBonusList, cQuestBonusRateList);

        m_UseUi.WarningText.gameObject.SetActive(false);

        // With m_phaseInit false, the first update runs the entry branch of Init.
        m_Phase = ePhase.Init;
        m_phaseInit = false;

        sendMessageScreen(screenMyPage.eReceiveMessage.HelpMessage, m_MessageMgr.getMessage(EResourceMessage.START_AUTO, 660));

        m_sofdec2Manager = SystemManager.getSofdec2Manager();
        getManageGameObject((int)eUiObject.BossMovie).SetActive(true);
        // The boss movie is created, set to loop and prepared up front, so warningPlay only has to
        // start it.
        m_sofdec2Manager.CreateMovie(Sofdec2Manager.MovieType._004, getManageGameObject((int)eUiObject.BossMovie));
        m_sofdec2Manager.SetLoopFlag(getManageGameObject((int)eUiObject.BossMovie), true);
        m_sofdec2Manager.PrepareMovie(getManageGameObject((int)eUiObject.BossMovie));

        // Input starts unlocked; CreateRoomStart locks these controls, and the error paths of room
        // creation and battle start unlock them again.
        scrollView_.enabled = true;
        getManageGameObject((int)eUiObject.ArrowLeft).GetComponent<UIButton>().isEnabled = true;
        getManageGameObject((int)eUiObject.ArrowRight).GetComponent<UIButton>().isEnabled = true;
        getManageGameObject((int)eUiObject.PartyEdit).GetComponent<UIButton>().isEnabled = true;
        getManageGameObject((int)eUiObject.ItemEdit).GetComponent<UIButton>().isEnabled = true;

        // 長押しによるキャラステータス表示を行うフラグを設定
        this.unitLongTapFlag_ = true;
	}

	/// <summary>
	/// Only the first grid reposition resets the scroll view; gridReposition_ stops later
	/// repositions from jumping the list back to its start.
	/// </summary>
	void OnReposition() {
        if (!this.gridReposition_) {
            this.scrollView_.ResetPosition();
            this.gridReposition_ = true;
        }
    }
	
	public override void _initialize()
	{
		base._initialize ();
	}

    /// <summary>
    /// Only records which button was pressed and plays its sound; update acts on selectButton_
    /// during Run. While a character info panel is open, and outside the Run phase, input goes
    /// straight to the base handler.
    /// </summary>
    public override bool sendButtonMessage(InputReceiveParam pParam)
    {
        // キャラステータス情報表示中であればキャンセルのみを許可
        if ((int)this.sendMessageScreen(screenMyPage.eReceiveMessage.IsInfoCharacter) == 1)
        {
            return base.sendButtonMessage(pParam);
        }

        if (m_Phase == ePhase.Run)
        {
		    // Buttons with id 18 carry an eButtonLocalId in iLocalId_; values outside that enum
		    // match no case and fall through to the base handler.
		    if (pParam.iId_ == 18) {
                eButtonLocalId button = (eButtonLocalId)pParam.iLocalId_;
				switch (button)
				{
				case eButtonLocalId.Back:
	                GameManager.playSe(GameManager.eSeType.SeType_Cancel);
	                this.selectButton_ = eSelectButton.Back;
	                DebugLog.Print("back", DebugLog.Category.ALL);
	                return true;
				case eButtonLocalId.PartyEdit:
	                GameManager.playSe(GameManager.eSeType.SeType_DecisionM);
	                this.selectButton_ = eSelectButton.PartyEdit;
	                DebugLog.Print("partyEdit", DebugLog.Category.ALL);
	                return true;
				case eButtonLocalId.ArrowLeft:
	                GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
	                this.selectButton_ = eSelectButton.ArrowLeft;
	                DebugLog.Print("arrowLeft", DebugLog.Category.ALL);
	                return true;
				case eButtonLocalId.ArrowRight:
	                GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
					this.selectButton_ = eSelectButton.ArrowRight;
	                DebugLog.Print("arrowRight", DebugLog.Category.ALL);
	                return true;
				case eButtonLocalId.ItemEdit:
					GameManager.playSe(GameManager.eSeType.SeType_DecisionM);
					this.selectButton_ = eSelectButton.ItemEdit;
	                DebugLog.Print("itemEdit", DebugLog.Category.ALL);
	                return true;
				case eButtonLocalId.QuestStart:
                    DebugLog.Print("questStart", DebugLog.Category.ALL);
					GameManager.playSe(GameManager.eSeType.SeType_DecisionL);
					this.selectButton_ = eSelectButton.QuestStart;
	                return true;
				}
		    }
		
		    // Buttons with id 1 carry a system local id; only its Back value is handled here, with
		    // the same effect as the on-screen Back button.
		    if (pParam.iId_ == 1)
		    {
	            eButtonSystemLocalId button = (eButtonSystemLocalId)pParam.iLocalId_;
	            switch (button)
	            {
		            case eButtonSystemLocalId.Back:
		                GameManager.playSe(GameManager.eSeType.SeType_Cancel);
		                this.selectButton_ = eSelectButton.Back;
		                DebugLog.Print("backButton", DebugLog.Category.ALL);
		                return true;
	            }
		    }
        }
		
		return base.sendButtonMessage( pParam );
	}

	/// <summary>
	/// Each call runs the phase machine. The do-while repeats as long as a pass changes m_Phase, so
	/// a new phase runs its entry branch (m_phaseInit false) in the same frame it is entered. After
	/// the last pass m_phaseInit becomes true, so on following frames each phase runs its waiting
	/// branch. For example, pressing Back in Run sets Out, and the loop immediately runs Out's
	/// entry branch, which starts the out animations.
	/// </summary>
	public override void update ()
	{
		base.update ();

        // キャラステータス情報表示中であれば処理を行わない
        object retResult = this.sendMessageScreen(screenMyPage.eReceiveMessage.IsInfoCharacter);
        // The whole state machine pauses while character info is shown, so no phase advances
        // behind that panel.
        if (retResult is int && (int)retResult == 1)
        {
            return;
        }

        // Because ePhase is ordered, this covers Init, In and Run only.
        if (m_Phase <= ePhase.Run)
            if (this.questBonusData_ != null)
                this.questBonusData_.update();

        ePhase befPhase;
        do
        {
            befPhase = m_Phase;

            switch( m_Phase )
            {
                // Entry: enables the shortcut bar, jumps the scroll to the saved deck number
                // without animation, and lights its lamp. The next frames wait until the scroll
                // has stopped moving before playing the in animation.
                case ePhase.Init:
                    if (!m_phaseInit)
                    {
                        sendMessageScreen(screenMyPage.eReceiveMessage.SetActiveShortcut, true);

                        m_ScrollStop.WarpNoInterpolation(getPartyId());
                        LampUpdate(getPartyId());
                    }
                    else
                    {
                        if( m_ScrollStop.isInterpolation() == false )
                        {
                            m_Phase = ePhase.In;
                        }
                    }
                    break;
                // isEndInAnim only checks the Title animation, so Run begins once that clip has
                // finished.
                case ePhase.In:
                    if( m_phaseInit == false ){
                        playInAnimation();
                    }else{
						if( isEndInAnim() ){
							m_Phase = ePhase.Run;
						}
                    }
                
                    break;
                case ePhase.Run:
                    if ( m_phaseInit == false )
                    {
                        // Clears any press made before Run started, so a stale button cannot
                        // trigger on entry.
                        selectButton_ = eSelectButton.None;
                        extractionWarning();
                    }else{
                        // When the scroll has settled on a different page, that page becomes the
                        // selected deck: it is stored in the cached player data, and the lamps and
                        // cost warning are refreshed. Scrolling from deck 0 to deck 2, for
                        // example, sets deck_no to 2.
                        int id = m_ScrollStop.GetNowObjectIdCalc();
                        if( id != getPartyId() ){
                            DebugLog.Print(id, DebugLog.Category.ALL);
                            setPartyId( id );
                            LampUpdate();
                            extractionWarning();
                        }

                        // Set by the Close message; Out's animation then runs and ends in End
                        // without routing by selectButton_.
                        if ( forceClose_ )
                        {
                            m_Phase = ePhase.Out;
                            break;
                        }
                        if (selectButton_ != eSelectButton.None )
                        {
                            switch (selectButton_ )
                            {
                                case eSelectButton.ArrowLeft:
                                    // A press during scroll interpolation is dropped, but the
                                    // selection is still cleared so it does not fire later.
                                    if( m_ScrollStop.isInterpolation() == false ){
                                        m_ScrollStop.WarpPrev();
                                    }
                                    selectButton_ = eSelectButton.None;
                                    break;
                                case eSelectButton.ArrowRight:
                                    if( m_ScrollStop.isInterpolation() == false ){
                                        m_ScrollStop.WarpNext();
                                    }
                                    selectButton_ = eSelectButton.None;
                                    break;
                                // These keep selectButton_ so the Out phase can route to the
                                // support list, party edit or item edit once the out animation
                                // ends.
                                case eSelectButton.Back:
                                case eSelectButton.PartyEdit:
								case eSelectButton.ItemEdit:
                                    m_Phase = ePhase.Out;
                                    break;
                                case eSelectButton.QuestStart:

                                    //制限期間の場合
                                    if (isPeriod())
                                    {
                                        m_Phase = ePhase.LimitedEnd;
                                    }
                                    else
                                    {
                                        int useCostNum = (int)this.sendMessageScreen(screenRaidMenu.eReceiveMessage.GetUseCostNum);
                                        screenRaidMenu.eCostType useCostType = (screenRaidMenu.eCostType)(int)this.sendMessageScreen(screenRaidMenu.eReceiveMessage.GetUseCostType);

                                        // Stamina path: a warning dialog, if createWarningDialog
                                        // creates one, takes priority. Otherwise new raid quests
                                        // create a room first, and other quests fall through to
                                        // the shortcut backup and Decide below.
                                        if (useCostType == screenRaidMenu.eCostType.Stamina) {
                                            if (createWarningDialog(stamina: useCostNum)) {
                                                m_Phase = ePhase.WarningDialogWait;
                                                selectButton_ = eSelectButton.None;
                                                break;
                                            }

                                            if (mIsNewRaidQuest)
                                            {
                                                //開始開始
                                                GameManager.playJingle(GameManager.eJingleType.JingleType_Start);
                                                m_Phase = ePhase.CreateRoomStart;
                                                break;
                                            }
                                        } else {
                                            INetReqMypages_getSyncMypageData.SRaidRef raidData = (INetReqMypages_getSyncMypageData.SRaidRef)this.sendMessageScreen(screenMyPage.eReceiveMessage.GetRaidData);
                                            // When the player's own tickets fall short but the
                                            // raid tickets cover the remainder, a dialog shows the
                                            // split. Example: cost 3, arena_ticket 1, raid
                                            // ticket_num 5 gives main 1 and sub 2, and the dialog
                                            // shows 1, 2 and 3.
                                            if (this.getPlayerData().arena_ticket < useCostNum &&
                                                raidData.ticket_num >= (useCostNum - this.getPlayerData().arena_ticket)) {
                                                this.mainTicketNum = this.getPlayerData().arena_ticket;
                                                this.subTicketNum = useCostNum - this.getPlayerData().arena_ticket;
                                                m_Phase = ePhase.TicketUseDialogInit;
                                                break;
                                            }

                                            if (createWarningDialog(ticket: useCostNum)) {
                                                m_Phase = ePhase.WarningDialogWait;
                                                selectButton_ = eSelectButton.None;
                                                break;
                                            }

                                            // The ticket path goes to Decide without the shortcut
                                            // backup used on the stamina path.
                                            GameManager.playJingle(GameManager.eJingleType.JingleType_Start);
                                            m_Phase = ePhase.Decide;
                                            break;
                                        }

                                        //健在中クエスト情報をバックアップ
                                        sendMessageScreen (screenMyPage.eReceiveMessage.BackupShortcut);

                                        //クエスト開始
                                        GameManager.playJingle(GameManager.eJingleType.JingleType_Start);
                                        m_Phase = ePhase.Decide;
                                    }

                                    break;
                            }
                        }
                    }
                    break;
                case ePhase.Out:
                    if (m_phaseInit == false)
                    {
                        // Entry: starts every Out clip in ANIM_TBL and hides the cost warning at
                        // once.
                        playOutAnimation();
                        m_UseUi.WarningText.gameObject.SetActive(false);
                    }
                    else
                    {
                        if (isEndOutAnim())
                        {
                            // Hides the title, item and button groups that playInAnimation made
                            // visible; a later In phase turns them on again.
                            setInitializeActive(false);

                            if (forceClose_ == true)
                            {
                                m_Phase = ePhase.End;
                                break;
                            }

                            switch (selectButton_)
                            {
                                case eSelectButton.Back:
                                    sendMessageScreen(screenRaidMenu.eReceiveMessage.ChangeCategory, screenRaidMenu.eCategory.SupportList);
                                    m_Phase = ePhase.End;
                                    break;
                                case eSelectButton.PartyEdit:
                                    m_Phase = ePhase.PartyEdit;
                                    break;
                                case eSelectButton.ItemEdit:
                                    m_Phase = ePhase.ItemEdit;
                                    break;
                                case eSelectButton.BackTop:
                                    sendMessageScreen(screenRaidMenu.eReceiveMessage.ChangeCategory, screenRaidMenu.eCategory.Top);
                                    m_Phase = ePhase.End;
                                    break;
                                case eSelectButton.Home:
                                    sendMessageScreen(screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Home);

                                    //ヘルプメッセージ事前ロード有効化
                                    sendMessageScreen(screenMyPage.eReceiveMessage.SetTipsLoadEndFlag, true);

                                    m_Phase = ePhase.End;
                                    break;
                                // None and QuestStart reach here. The screen returns to In without
                                // going through Init, so the scroll is not warped again.
                                default:
                                    m_Phase = ePhase.In;
                                    break;
                            }
                        }
                    }
                    break;
				// Entry hides this screen's camera and backs up and disables the shortcut bar
				// before opening party edit. The waiting branch polls until the editor closes,
				// then rebuilds every party panel, restores the shortcuts, reposts the help
				// message and goes to Reset.
				case ePhase.PartyEdit:
                    if (m_phaseInit == false)
					{
                        cameraObject_.SetActive(false);
                        sendMessageScreen (screenMyPage.eReceiveMessage.BackupShortcut, 0);
						sendMessageScreen (screenMyPage.eReceiveMessage.SetShortcutDisable, 0);

                        sendMessageScreen(screenMyPage.eReceiveMessage.OpenPartyEdit, screenMyPage.eCategory.Quest);
					}
					else
					{
						if ((bool)sendMessageScreen(screenMyPage.eReceiveMessage.IsOpenPartyEdit) == false)
						{
							EndPartyEdit();
                            sendMessageScreen (screenMyPage.eReceiveMessage.RestoreShortcut, 0);
                            sendMessageScreen(screenMyPage.eReceiveMessage.HelpMessage, m_MessageMgr.getMessage(EResourceMessage.START_AUTO, 660));
							m_Phase = ePhase.Reset;
						}
					}
					break;
				// Same flow as PartyEdit but opens the item editor; the party panels are not
				// rebuilt, and Reset re-reads the item slots and the cost warning.
				case ePhase.ItemEdit:
                    if (m_phaseInit == false)
					{
                        cameraObject_.SetActive(false);
                        sendMessageScreen (screenMyPage.eReceiveMessage.BackupShortcut, 0);						// アイテム編成を修正するのでショートカットのデータも初期化
						sendMessageScreen (screenMyPage.eReceiveMessage.SetShortcutDisable, 0);

                        sendMessageScreen(screenMyPage.eReceiveMessage.OpenItemEdit);
					}
					else
					{
						if ((bool)sendMessageScreen(screenMyPage.eReceiveMessage.IsOpenItemEdit) == false)
						{
                            sendMessageScreen (screenMyPage.eReceiveMessage.RestoreShortcut, 0);					// アイテム編成終了時にショートカットのデータを復帰させる
                            sendMessageScreen(screenMyPage.eReceiveMessage.HelpMessage, m_MessageMgr.getMessage(EResourceMessage.START_AUTO, 660));
							m_Phase = ePhase.Reset;
						}
					}
					break;

                    #region クエスト開始
                // Runs in one pass: starts the room creation request for the quest, disables
                // shortcuts, locks scrolling, arrows, edit buttons and long-press info, then waits
                // in CreateRoomWait.
                case ePhase.CreateRoomStart:
                    mCreateRoomNet = new INetReqRaids_createRoom(this.mSRoomList.quest_id);

                    sendMessageScreen(screenMyPage.eReceiveMessage.BackupShortcut, 0);
                    sendMessageScreen(screenMyPage.eReceiveMessage.SetShortcutDisable, 0);

                    scrollView_.enabled = false;
                    getManageGameObject((int)eUiObject.ArrowLeft).GetComponent<UIButton>().isEnabled = false;
                    getManageGameObject((int)eUiObject.ArrowRight).GetComponent<UIButton>().isEnabled = false;
                    getManageGameObject((int)eUiObject.PartyEdit).GetComponent<UIButton>().isEnabled = false;
                    getManageGameObject((int)eUiObject.ItemEdit).GetComponent<UIButton>().isEnabled = false;
                    this.unitLongTapFlag_ = false;

                    m_Phase = ePhase.CreateRoomWait;
                    break;

                case ePhase.CreateRoomWait:
                    if (mCreateRoomNet.isEnd() == true)
                    {
                        // On failure or cancel, everything locked in CreateRoomStart is unlocked
                        // and Reset rebuilds the view; on success the new room_uid is stored for
                        // CreateBattleNet.
                        if (mCreateRoomNet.isError() == true || mCreateRoomNet.isCanceled() == true)
                        {
                            sendMessageScreen(screenMyPage.eReceiveMessage.RestoreShortcut, 0);
                            communicatingScreenManager.endCommunicating();

                            scrollView_.enabled = true;
                            getManageGameObject((int)eUiObject.ArrowLeft).GetComponent<UIButton>().isEnabled = true;
                            getManageGameObject((int)eUiObject.ArrowRight).GetComponent<UIButton>().isEnabled = true;
                            getManageGameObject((int)eUiObject.PartyEdit).GetComponent<UIButton>().isEnabled = true;
                            getManageGameObject((int)eUiObject.ItemEdit).GetComponent<UIButton>().isEnabled = true;
                            this.unitLongTapFlag_ = true;

                            m_Phase = ePhase.Reset;
                        }
                        else
                        {
                            mSRoomList.room_uid = mCreateRoomNet._data.room_uid;
                            m_Phase = ePhase.BossTextureLoadStart;
                            break;
                        }
                    }
                    break;
                #endregion

#region ボス演出
                // The boss image comes from the boss_id returned by room creation; requestLoad
                // returns an id that BossTextureLoadWait polls.
                case ePhase.BossTextureLoadStart:
                    string pathLast = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_CharaFullPng, GameManager.getUnitMasterImageNo(mCreateRoomNet._data.boss_id));
                    mTextureId = ResourceManager.requestLoad(pathLast, EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE, false);
                    m_Phase = ePhase.BossTextureLoadWait;
                    break;

                case ePhase.BossTextureLoadWait:
                    if (ResourceManager.isLoaded(mTextureId))
                    {
                        // Once the texture is loaded it is shown, the cut-in plays, and the
                        // looping warning sound and boss movie start.
                        getManageGameObject((int)eUiObject.BossTexture).GetComponent<UITexture>().mainTexture = ResourceManager.getTexture(mTextureId);
                        mAnimBossCutIn.Play(mAnimName[(int)eAnimName.BossCutIn]);

                        warningPlay();

                        m_Phase = ePhase.BossMovie;
                    }
                    break;

                case ePhase.BossMovie:
                    // The phase advances only when the cut-in clip has finished; the warning sound
                    // and movie are then stopped and the camera is hidden before the battle
                    // request.
                    if (!mAnimBossCutIn.isPlaying)
                    {
                        warningStop();
                        mAnimBossCutIn.Stop();

                        this.cameraObject_.SetActive(false);

                        m_Phase = ePhase.Decide;
                    }
                    break;
#endregion

#region クエスト開始 

                // Entry builds the start-battle request and shows the communicating indicator. On
                // failure or cancel the controls are unlocked and Reset runs. A room state other
                // than OK leads to the error dialog. On success the screen updates battle data,
                // hands the response to GameManager and switches to the raid game category.
                case ePhase.Decide:
                    if (m_phaseInit == false)
                    {
                        CreateBattleNet();

                        communicatingScreenManager.beginCommunicating(false);
                    }
                    else
                    {
                        if (mRaidBattleNet.isEnd())
                        {
                            if (mRaidBattleNet.isError() || mRaidBattleNet.isCanceled()) {
                                sendMessageScreen(screenMyPage.eReceiveMessage.RestoreShortcut, 0);
                                communicatingScreenManager.endCommunicating();

                                scrollView_.enabled = true;
                                getManageGameObject((int)eUiObject.ArrowLeft).GetComponent<UIButton>().isEnabled = true;
                                getManageGameObject((int)eUiObject.ArrowRight).GetComponent<UIButton>().isEnabled = true;
                                getManageGameObject((int)eUiObject.PartyEdit).GetComponent<UIButton>().isEnabled = true;
                                getManageGameObject((int)eUiObject.ItemEdit).GetComponent<UIButton>().isEnabled = true;
                                this.unitLongTapFlag_ = true;

                                m_Phase = ePhase.Reset;
                            }
                            else
                            {
                                //期限切れ、ボス死亡、時間切れ
                                if (mRaidBattleNet._data.room_state != INetReqRaids_startBattle.ERoomState.OK)
                                {
                                    m_Phase = ePhase.ErrorDialogInit;
                                    break;
                                }

                                this.sendMessageScreen(screenRaidMenu.eReceiveMessage.UpdatePlayerBattleData);

                                GameManager.SetDecideQuest(mRaidBattleNet._data);
                                sendMessageScreen(screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.GameRaid);
                                m_Phase = ePhase.End;
                            }
                        }
                    }
                    break;
#endregion

                // Entry creates a one-button modal dialog; once the player confirms, BackTop is
                // set so the Out phase changes the category to the raid top.
                case ePhase.LimitedEnd:
                    if (m_phaseInit == false)
                    {
                        CommonDialog obj = new CommonDialog();
                        dialog_ = obj.getMediator();
                        this.addObject(obj, string.Empty);
                        dialog_.setupDialog(CommonDialog.Small
                                          , SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 185)
                                          , false
                                          , false
                                          , new string[]{ SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 0) });

                        dialog_.setButtonType(0, CommonDialog.ButtonType.ColorRed);
                        dialog_.setBackButton(0);
                        dialog_.setToneDown(true);
                    }
                    else
                    {
                        if (dialog_.resultFix)
                        {
                            this.selectButton_ = eSelectButton.BackTop;
                            this.m_Phase = ePhase.Out;
                        }
                    }
                    break;

                // selectButton_ was cleared before entering this phase. Back returns straight to
                // Run; every other result sets Out after requesting a category change, and Out
                // then uses its default branch.
                case ePhase.WarningDialogWait:
                    if (mWarningDialog.isEndDialog())
                    {
                        m_Phase = ePhase.Out;
                        switch (mWarningDialog.GetResult())
                        {
                            case objectWarningDialog.eResult.Back:
                                m_Phase = ePhase.Run;
                                break;
                            case objectWarningDialog.eResult.GoHome:
                                sendMessageScreen(screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Home);
                                break;
                            case objectWarningDialog.eResult.GoShop:
                                sendMessageScreen(screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Shop);
                                break;
                            case objectWarningDialog.eResult.GoUnit:
                                sendMessageScreen(screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Unit);
                                break;
                            case objectWarningDialog.eResult.GoItem:
                                // The Pub category gets an extra argument, 3 for the item result
                                // and 4 for the equipment result; Unit gets 2 for party edit.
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
                    break;

                // Runs in one pass: builds a one-button dialog whose message is formatted with the
                // own ticket count, the raid ticket count and their sum, then waits for it to
                // close.
                case ePhase.TicketUseDialogInit:
                    CommonDialog ticketUseDialog = new CommonDialog();
                    this.mDialog = ticketUseDialog.getMediator();
                    this.addObject(ticketUseDialog, string.Empty);
                    string[] buttonStrTicketUse = { SystemManager.getMessageManager().getMessage(EResourceMessage.SYSTEM, 2) };
                    string messageStrTicketUse = SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, 656, mainTicketNum, subTicketNum, mainTicketNum + subTicketNum);
                    mDialog.setupDialog(CommonDialog.Small, messageStrTicketUse, false, false, buttonStrTicketUse);
                    mDialog.setButtonType(0, CommonDialog.ButtonType.ColorRed);
                    mDialog.setBackButton(0);
                    mDialog.setToneDown(true);
                    m_Phase = ePhase.TicketUseDialogWait;
                    break;

                case ePhase.TicketUseDialogWait:
                    // Closing the dialog is taken as consent, and the battle request starts.
                    if(this.mDialog.close)
                        m_Phase = ePhase.Decide;
                    break;

                // The message is chosen by room_state; a state not listed here leaves messageStr
                // empty and the dialog is shown with no text.
                case ePhase.ErrorDialogInit:
                    CommonDialog errorDialog = new CommonDialog();

                    this.mDialog = errorDialog.getMediator();
                    this.addObject(errorDialog, string.Empty);

                    string[] buttonStr = { SystemManager.getMessageManager().getMessage(EResourceMessage.SYSTEM, 2) };

                    string messageStr = string.Empty;
                    switch (mRaidBattleNet._data.room_state) {
                        case INetReqRaids_startBattle.ERoomState.TIME_ID_OVER:
                            messageStr = SystemManager.getMessageManager().getMessage(EResourceMessage.SYSTEM, 160);
                            break;
                        case INetReqRaids_startBattle.ERoomState.BOSS_ID_DEAD:
                            messageStr = SystemManager.getMessageManager().getMessage(EResourceMessage.SYSTEM, 161);
                            break;
                        case INetReqRaids_startBattle.ERoomState.UNKNOWN:
                            messageStr = SystemManager.getMessageManager().getMessage(EResourceMessage.SYSTEM, 162);
                            break;
                    }

                    mDialog.setupDialog(CommonDialog.Small, messageStr, false, false, buttonStr);
                    mDialog.setButtonType(0, CommonDialog.ButtonType.ColorRed);
                    mDialog.setBackButton(0);
                    mDialog.setToneDown(true);
                    m_Phase = ePhase.ErrorDialogWait;
                    break;

                case ePhase.ErrorDialogWait:
                    // After the error is acknowledged the controls are unlocked and the screen
                    // goes Out and then Home.
                    if (this.mDialog.close) {
                        scrollView_.enabled = true;
                        getManageGameObject((int)eUiObject.ArrowLeft).GetComponent<UIButton>().isEnabled = true;
                        getManageGameObject((int)eUiObject.ArrowRight).GetComponent<UIButton>().isEnabled = true;
                        getManageGameObject((int)eUiObject.PartyEdit).GetComponent<UIButton>().isEnabled = true;
                        getManageGameObject((int)eUiObject.ItemEdit).GetComponent<UIButton>().isEnabled = true;
                        this.unitLongTapFlag_ = true;

                        this.selectButton_ = eSelectButton.Home;
                        m_Phase = ePhase.Out;
                    }
                    break;

                // Entry restores the camera, refreshes item icons and the cost warning, and
                // rewinds the cut-in. The next frame enters Init, which in the same loop
                // re-enables shortcuts and warps the scroll to the saved deck.
                case ePhase.Reset:
					if(m_phaseInit == false) {
                        this.cameraObject_.SetActive(true);
						extractionAll();

                        mAnimBossCutIn.Play(mAnimName[(int)eAnimName.BossCutIn]);
                        mAnimBossCutIn.Stop();
                        Utility.setAnimZeroFrame(mAnimBossCutIn, null);
					} else {
						m_Phase = ePhase.Init;
					} 
					break;

                // Terminal phase; messageCallback reports IsClose as true only here.
                case ePhase.End:
                    break;
            }

            m_phaseInit = false;

        }while(m_Phase != befPhase);

        m_phaseInit = true;
    }

    /// <summary>
    /// Handles long-press unit info, the Close and IsClose requests from the raid menu screen, and
    /// then lets the open warning dialog answer. A non-null result from the warning dialog is
    /// returned; everything else goes to the base class.
    /// </summary>
    public override System.Object messageCallback(System.Object message, System.Object[] args)
    {
        if (message is UnitIcon.eMessage)
        {
            UnitIcon.eMessage eMessage = (UnitIcon.eMessage)message;
            switch(eMessage)
            {
                case UnitIcon.eMessage.OnLongPress:
                    // A long press whose argument is not UnitIconCallbackData is logged and then
                    // falls to the later handlers.
                    if (!Utility.typeCheck(args, typeof(UnitIconCallbackData)))
                        DebugLog.PrintError("argument error", DebugLog.Category.ALL);
                    else
                    {
                        // 長押しによるキャラステータス表示が可能であれば、キャラステータスを表示する
                        if (unitLongTapFlag_)
                        {
                            UnitIconCallbackData cbdata = args[0] as UnitIconCallbackData;
                            GameManager.playSe(GameManager.eSeType.SeType_DecisionM);
                            if (cbdata.isOwn)
                            {
                                // Own units use the equipment of the deck on the currently
                                // scrolled page, looked up through getSEquip; the supporter uses
                                // its own equip_list.
                                INetReqMypages_getAsyncMypageData.SEquip[] equipSlotList = this.getSEquip(this.m_ScrollStop.GetNowObjectIdCalc(), cbdata.unit.unit_seq_id);
                                this.sendMessageScreen(screenMyPage.eReceiveMessage.CreateInfoCharacterParam, screenMyPage.CreateInfoCharacterParam.Create(cbdata.unit, equipSlotList, false, false));
                            }
                            else
                            {
                                INetReqMypages_getAsyncMypageData.SSupporter supporterData = this.getSupporterData();
                                this.sendMessageScreen(screenMyPage.eReceiveMessage.CreateInfoCharacterParam, screenMyPage.CreateInfoCharacterParam.Create(cbdata.unit, supporterData.equip_list, false, true));
                            }

                            DebugLog.Print("OnLongPress SeqId(" + cbdata.unit.unit_seq_id + "):isOwn(" + cbdata.isOwn + ")", DebugLog.Category.ALL);
                        }
                        return null;
                    }
                    break;
            }
        }
        if (message is screenRaidMenu.eSendMessage)
        {
            switch((screenRaidMenu.eSendMessage)message)
            {
                case screenRaidMenu.eSendMessage.Close:
                    // Only raises a flag; Run notices it and plays the out animation before
                    // reaching End.
                    forceClose_ = true;
                    return null;
                case screenRaidMenu.eSendMessage.IsClose:
                    return m_Phase == ePhase.End;
            }
        }

        if (mWarningDialog != null)
        {
            var ret = mWarningDialog.messageCallback(message, args);
            if (ret != null)
                return ret;
        }

        return base.messageCallback(message, args);
    }
	
	public override void release()
	{
	}
	
	//--------- private	-------------
	
	private UseUi					m_UseUi;

	/// <summary>
	/// Message lookup used for labels, the help text and dialog strings; set in the constructor.
	/// </summary>
	MessageManager					m_MessageMgr;

	/// <summary>
	/// One panel per deck, indexed by deck number; extractionWarning and CreateBattleNet read the
	/// selected panel.
	/// </summary>
	private objectRaidMenuConfirmPartyPanel[]	m_PartyList;
	
	private UIScrollStop			m_ScrollStop;
	private UIActiveControll		m_activeControll;	

	private ePhase					m_Phase;
	/// <summary>
	/// False on the first pass through a phase and true on later frames; update sets it, and each
	/// case uses it to split entry work from waiting.
	/// </summary>
	private bool					m_phaseInit;
	
	/// <summary>
	/// Number of decks from the define data, or 1 when that is missing; set once in initialize.
	/// </summary>
	private int						NUM_PARTY;
    private INetReqRaids_startBattle mRaidBattleNet;
    private INetReqRaids_createRoom mCreateRoomNet;

    /// <summary>
    /// Set by the Close message and never cleared here; Run and Out check it to end the screen.
    /// </summary>
    bool forceClose_ = false;
	
    private CommonDialog.Mediator dialog_;
    private UIActiveControll activeControll_;
    private bool gridReposition_ = false;
    private UIScrollView scrollView_;
    //レイド関連------------------------------
    GameObject cameraObject_;
    //どのボタンが押されたか.
    private eSelectButton selectButton_;
    //レイド用キャッシュデータ
    INetReqMypages_getSyncMypageData.SPlayerData playerDataCache_;
    //ルームリスト
    private INetReqRaids_getRoomList.SRoomList mSRoomList;
    //ルームの情報
    private RaidRoomInfo mRoomInfo;
    //挑戦回数制限を使用するか
    private bool mIsNewRaidQuest = false;
    private objectWarningDialog mWarningDialog;
    private CommonDialog.Mediator mDialog;
    /// <summary>
    /// The own and raid ticket counts shown by the ticket dialog; set only on the ticket path in
    /// update.
    /// </summary>
    private int mainTicketNum, subTicketNum;

    private questBonusData questBonusData_;

    //警告音
    private uint m_warningSeId;
    //動画
    private Sofdec2Manager m_sofdec2Manager;

    /// <summary>
    /// Resource id returned by requestLoad for the boss texture and polled in BossTextureLoadWait.
    /// </summary>
    private uint mTextureId;
    //ボス演出
    private Animation mAnimBossCutIn;

    // キャラのデータを格納しているリスト
    private Dictionary<long, INetReqMypages_getAsyncMypageData.SEquip> equipList_;

    // 長押しによるキャラステータス表示が可能かのフラグ
    private bool unitLongTapFlag_;
#region 参照関数群

	/// <summary>
	/// Returns the deck at in_PartyId from the screen's deck list, or null when the list is
	/// missing. The list is indexed directly, so an id outside its range throws.
	/// </summary>
	INetReqMypages_getSyncMypageData.SPartyDeck getDeckData( int in_PartyId )
	{
		List<INetReqMypages_getSyncMypageData.SPartyDeck> mypageParties = (List<INetReqMypages_getSyncMypageData.SPartyDeck>)sendMessageScreen(screenMyPage.eReceiveMessage.GetPartyDeckList);
		if( mypageParties == null ){
			return null;
		}
        return mypageParties[in_PartyId];
	}
	
	/// <summary>
	/// Returns null when the deck is missing or has no entry at that index in partyList.
	/// </summary>
	INetReqMypages_getSyncMypageData.SParty getPartyData( int in_PartyId, int in_Place )
	{
        INetReqMypages_getSyncMypageData.SPartyDeck deckData = getDeckData(in_PartyId);
        if (deckData == null || deckData.partyList.Count <= in_Place)
        {
			return null;
		}
        return deckData.partyList[in_Place];
	}
	
	/// <summary>
	/// Resolves a place to full unit data. Place 4 goes to the supporter; an empty slot (no party
	/// entry, or unit_seq_id -1) gives null; otherwise the unit list is scanned for the matching
	/// unit_seq_id, and null is returned when none matches.
	/// </summary>
	INetReqMypages_getAsyncMypageData.SUnit getUnitData( int in_PartyId, int in_Place ){
        // サポートキャラはPlace4
        if (in_Place == SUPPORTER_PLACE)
        {
            INetReqMypages_getAsyncMypageData.SSupporter supporterData = this.getSupporterData();
            return supporterData.leader_unit_data;
        }

		INetReqMypages_getSyncMypageData.SParty syncPartyData = getPartyData( in_PartyId, in_Place );
		if( syncPartyData == null ){
			return null;
		}
		long unitId = syncPartyData.unit_seq_id;
		if( unitId == -1 ){
			return null;
		}

		List<INetReqMypages_getAsyncMypageData.SUnit> asyncPartyData = (List<INetReqMypages_getAsyncMypageData.SUnit>)sendMessageScreen(screenMyPage.eReceiveMessage.GetUnitList);
		int num_party = asyncPartyData.Count;
        for (int i = 0; i < num_party; i++)
        {
            if (asyncPartyData[i].unit_seq_id == unitId)
            {
                return asyncPartyData[i];
            }
		}
		return null;
	}
	
	/// <summary>
	/// getLeaderPlace returns -2 when no deck exists, and the negative check turns that into null.
	/// </summary>
	INetReqMypages_getAsyncMypageData.SUnit getLeaderData( int in_PartyId ){
		int place = getLeaderPlace( in_PartyId );
		if( place < 0 ){
			return null;
		}
		return getUnitData( in_PartyId, place );
	}

    INetReqMypages_getAsyncMypageData.SSupporter getSupporterData()
    {
        return (INetReqMypages_getAsyncMypageData.SSupporter)sendMessageScreen(screenRaidMenu.eReceiveMessage.GetSupporter);
    }	
	
	/// <summary>
	/// The screen is asked only while the cache is null, so later calls, and deck numbers written
	/// through setPartyId, use the same object.
	/// </summary>
	INetReqMypages_getSyncMypageData.SPlayerData getPlayerData()
	{
        if (playerDataCache_ == null)
        {
            this.playerDataCache_ = (INetReqMypages_getSyncMypageData.SPlayerData)sendMessageScreen(screenMyPage.eReceiveMessage.GetPlayerData);
        }
        return this.playerDataCache_;
	}

	List<INetReqMypages_getAsyncMypageData.SItem> getItemListData()
	{
        return (List<INetReqMypages_getAsyncMypageData.SItem>)sendMessageScreen(screenMyPage.eReceiveMessage.GetItemList);
	}

	/// <summary>
	/// Looks up the slot for in_Place and then the owned item with the same item_id; null when the
	/// list, the slot or the matching item is missing.
	/// </summary>
	INetReqMypages_getAsyncMypageData.SItem getItemData( int in_Place )
	{
		List<INetReqMypages_getAsyncMypageData.SItem> item_list = getItemListData();
		if (item_list == null)
		{
			return null;
		}
		int max = item_list.Count;
		INetReqMypages_getAsyncMypageData.SItemFormSlot slot = getItemSlotData(in_Place);
		if (slot == null)
		{
			return null;
		}
		ulong item_id = slot.item_id;
		for (int i = 0; i < max; i++)
		{
			if (item_list[i].item_id == item_id)
			{
				return item_list[i];
			}
		}
		
		return null;
	}
	
	List<INetReqMypages_getAsyncMypageData.SItemFormSlot> getItemSlotListData()
	{
        return (List<INetReqMypages_getAsyncMypageData.SItemFormSlot>)sendMessageScreen(screenMyPage.eReceiveMessage.GetItemFormation);
	}
	
	/// <summary>
	/// Matches by slot_no rather than list position, so the formation list may be in any order; the
	/// first match wins.
	/// </summary>
	INetReqMypages_getAsyncMypageData.SItemFormSlot getItemSlotData( int in_Place )
	{
		List<INetReqMypages_getAsyncMypageData.SItemFormSlot> itemformation_list = getItemSlotListData();
		if (itemformation_list == null)
		{
			return null;
		}
		int max = itemformation_list.Count;
		for (int i = 0; i < max; i++)
		{
			if (itemformation_list[i].slot_no == in_Place)
			{
				return itemformation_list[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Returns -1 when the place has no unit; getCharaLevelMax follows the same rule.
	/// </summary>
	int getCharaLevelNow( int in_PartyId, int in_Place ){
		INetReqMypages_getAsyncMypageData.SUnit unitData = getUnitData( in_PartyId, in_Place );
		if( unitData == null ){
			return -1;
		}
		return unitData.lv;
	}
	
	int getCharaLevelMax( int in_PartyId, int in_Place ){
		INetReqMypages_getAsyncMypageData.SUnit unitData = getUnitData( in_PartyId, in_Place );
		if( unitData == null ){
			return -1;
		}
		return unitData.lv_max;
	}
	
	/// <summary>
	/// Sums unit cost over all seven places, including the supporter at place 4 and the sub places
	/// 5 and 6; empty places add nothing, so an empty deck costs 0.
	/// </summary>
	int getCost( int in_PartyId ){
		int cost = 0;
        for (int i = 0; i < NUM_CHARA; i++)
        {
            INetReqMypages_getAsyncMypageData.SUnit unitData = getUnitData(in_PartyId, i);
			if( unitData == null ){
				continue;
			}
			cost += unitData.cost;
		}
		return cost;
	}
	
	int getCostMax(){
		INetReqMypages_getSyncMypageData.SPlayerData playerData = getPlayerData();
		if( playerData == null ){
			return -1;
		}
		return playerData.cost;
	}

	/// <summary>
	/// Returns -2 when no deck exists, a value that never equals a real place, so isLeader is then
	/// false.
	/// </summary>
	int getLeaderPlace( int in_PartyId ){
		INetReqMypages_getSyncMypageData.SPartyDeck deckData = getDeckData( in_PartyId );
		if( deckData == null ){
			return -2;
		}
		return deckData.leader_location;
	}

	bool isLeader( int in_PartyId, int in_Place ){
		int lederPlace = getLeaderPlace( in_PartyId );
		if( lederPlace == in_Place ){
			return true;
		}
		return false;
	}
	
	string getLeaderSkillName( int in_PartyId ){
        return string.Empty;
	}
	
	/// <summary>
	/// Returns "error" when the leader cannot be resolved.
	/// </summary>
	string getLeaderSkillText( int in_PartyId ){
		INetReqMypages_getAsyncMypageData.SUnit unitData = getLeaderData( in_PartyId );
		if( unitData == null ){
			return "error";
		}
        return GameManager.getLeaderSkillDescription(unitData.leader_skill_id);
	}

    /// <summary>
    /// Collects the equipment of the unit with unit_seq_id in the given deck, skipping -1 entries,
    /// and returns an empty array when the deck or unit is absent. Each id is read with the
    /// dictionary indexer, so an id missing from equipList_ throws KeyNotFoundException.
    /// </summary>
    INetReqMypages_getAsyncMypageData.SEquip[] getSEquip(int in_PartyId, long unit_seq_id)
    {
        List<INetReqMypages_getAsyncMypageData.SEquip> equipList = new List<INetReqMypages_getAsyncMypageData.SEquip>();
        var deckData = this.getDeckData(in_PartyId);
        if (deckData == null)
        {
            return equipList.ToArray();
        }

        for (int i = 0; i < deckData.partyList.Count; i++)
        {
            if (deckData.partyList[i].unit_seq_id == unit_seq_id)
            {
                for (int j = 0; j < deckData.partyList[i].equip_seq_id.Length; j++)
                {
                    if (deckData.partyList[i].equip_seq_id[j] != -1)
                    {
                        equipList.Add(this.equipList_[deckData.partyList[i].equip_seq_id[j]]);
                    }
                }

                return equipList.ToArray();
            }
        }

        return equipList.ToArray();
    }

    /// <summary>
    /// Any is_friend value other than 0 counts as a friend.
    /// </summary>
    bool isFriend()
    {
        if (getSupporterData().is_friend == 0)
        {
            return false;
        }
        return true;
    }
    
    string getFriendSkillName(int in_PartyId)
    {
        return string.Empty;
    }

    string getFriendSkillText(int in_PartyId)
    {
        var supporter = getSupporterData();
        if (supporter == null)
        {
            return null;
        }

        return GameManager.getLeaderSkillDescription(supporter.leader_unit_data.leader_skill_id);
    }

    /// <summary>
    /// Falls back to a single deck when define data is unavailable.
    /// </summary>
    int getPartyMax()
    {
        INetReqMypages_getSyncMypageData.SDefine define = (INetReqMypages_getSyncMypageData.SDefine)sendMessageScreen(screenMyPage.eReceiveMessage.GetDefineData);
        if (define != null)
        {
            return define.party_deck_max;
        }
        return 1;
    }
	/// <summary>
	/// Returns -2 when the place has no unit.
	/// </summary>
	int getCharaIconId( int in_PartyId, int in_Place )
	{
		INetReqMypages_getAsyncMypageData.SUnit unitData = getUnitData( in_PartyId, in_Place );
		if( unitData == null ){
			return -2;
		}
		return unitData.image_no;
	}
	
	/// <summary>
	/// Returns 0 for an empty slot; extractionItemIcon treats only ids above 0 as a filled slot.
	/// </summary>
	int getItemIconId( int in_Place ){
		INetReqMypages_getAsyncMypageData.SItemFormSlot itemSlotData = getItemSlotData( in_Place );
		if( itemSlotData == null ){
			return 0;
		}
		return itemSlotData.image_no;
	}
	
	int getItemNum( int in_Place ){
		INetReqMypages_getAsyncMypageData.SItemFormSlot itemSlotData = getItemSlotData( in_Place );
		if( itemSlotData == null ){
			return 0;
		}
		return itemSlotData.amount;
	}
	
	int getItemMax( int in_Place ){
		INetReqMypages_getAsyncMypageData.SItemFormSlot itemSlotData = getItemSlotData( in_Place );
		if( itemSlotData == null ){
			return 0;
		}
		return itemSlotData.amount_max;
	}
	
	string getItemName( int in_Place ){
		INetReqMypages_getAsyncMypageData.SItemFormSlot itemSlotData = getItemSlotData( in_Place );
		if( itemSlotData == null ){
			return string.Empty;
		}
		return GameManager.getItemIconName( itemSlotData.item_id );
	}

    #endregion

	/// <summary>
	/// Creates one panel per deck, initializes each at once, parents it under the grid at the
	/// template's local position so the grid can lay them out, and registers it with the active
	/// control against the PartyBg widget.
	/// </summary>
	void createPartyList(){
		activeControll_ = Utility.getOrAddComponent<UIActiveControll>(getManageGameObject((int)eUiObject.Visible));
		
		GameObject gridObject = getManageGameObject((int)eUiObject.Grid);
		m_PartyList = new objectRaidMenuConfirmPartyPanel[NUM_PARTY];
		Vector3 pos = getManageGameObject( (int)eUiObject.PartyList ).transform.localPosition;
		for( int i=0; i<NUM_PARTY; ++i ){
			m_PartyList[i] = new objectRaidMenuConfirmPartyPanel( getManageGameObject( (int)eUiObject.PartyList ), i, NUM_PARTY );
			initializeImmediate( addObject( m_PartyList[i], m_PartyList[i].getRootGameObject() ) );
            m_PartyList[i].getGameObject().transform.parent = gridObject.transform;
            m_PartyList[i].getGameObject().transform.localPosition = new Vector3(pos.x, pos.y, pos.z);
            activeControll_.AddObject(m_PartyList[i].getGameObject(), getManageGameObject((int)eUiObject.PartyBg).GetComponent<UIWidget>(), 0);
        }
	}
	
	/// <summary>
	/// The selected deck lives in the cached player data, so setPartyId and getPartyId share it
	/// with anything else holding that object.
	/// </summary>
	int getPartyId(){
        return getPlayerData().deck_no;
	}
	
	void setPartyId( int partyId ){
        getPlayerData().deck_no = partyId;
    }

    /// <summary>
    /// Visibility is turned on first so the animated groups are shown while their In clips play.
    /// </summary>
    void playInAnimation()
    {
        setInitializeActive(true);
        foreach (var anim in ANIM_TBL)
        {
            var obj = getManageGameObject((int)anim.Key);
            obj.animation.Play(anim.Value[(int)Anim.In]);
        }
    }

    void playOutAnimation()
    {
        foreach (var anim in ANIM_TBL)
        {
            var obj = getManageGameObject((int)anim.Key);
            obj.animation.Play(anim.Value[(int)Anim.Out]);
        }
    }

    /// <summary>
    /// Switches the title and the animated item and button groups; MainBase, ArrowBase and the
    /// party list are not affected.
    /// </summary>
    void setInitializeActive(bool active)
    {
        setManageObjectVisible((int)eUiObject.Title, active);
        setManageObjectVisible((int)eUiObject.ItemListAnim, active);
        setManageObjectVisible((int)eUiObject.GoButtonAnim, active);
        setManageObjectVisible((int)eUiObject.PartyEditButtonAnim, active);
        setManageObjectVisible((int)eUiObject.ItemEditButtonAnim, active);
        setManageObjectVisible((int)eUiObject.ItemCount00Anim, active);
        setManageObjectVisible((int)eUiObject.ItemCount01Anim, active);
        setManageObjectVisible((int)eUiObject.ItemCount02Anim, active);
        setManageObjectVisible((int)eUiObject.ItemCount03Anim, active);
        setManageObjectVisible((int)eUiObject.ItemCount04Anim, active);
    }

    /// <summary>
    /// Only the Title clip is checked, so other in clips may still be playing when this returns
    /// true; isEndOutAnim follows the same rule for out clips.
    /// </summary>
    bool isEndInAnim()
	{
        if (getManageGameObject((int)eUiObject.Title).animation.isPlaying)
        {
            return false;
        }
		
		return true;
	}
	
	bool isEndOutAnim(){
        if (getManageGameObject((int)eUiObject.Title).animation.isPlaying)
        {
            return false;
        }
		return true;
	}	
	
	/// <summary>
	/// Every lamp is activated; the lamp at in_Id gets the highlight sprite and the others the base
	/// sprite. With three lamps and in_Id 1: base, highlight, base.
	/// </summary>
	void LampUpdate(int in_Id){
        DebugLog.Print("ID=" + in_Id, DebugLog.Category.ALL);
        for (int i = 0; i < m_UseUi.Lamps.Length; ++i)
        {
            m_UseUi.Lamps[i].SetActive(true);
            Utility.setSpriteNo(m_UseUi.Lamps[i], LampSpriteName[(i == in_Id) ? 1 : 0]);
        }
    }

    /// <summary>
    /// Uses the page the scroll currently settles on rather than the stored deck number.
    /// </summary>
    void LampUpdate() {
        int id = m_ScrollStop.GetNowObjectIdCalc();
        DebugLog.Print("ID=" + id, DebugLog.Category.ALL);
        LampUpdate(id);
    }
	
	/// <summary>
	/// Lamp i maps to managed object Lamp0 + i; the lamp entries run from Lamp0 to Lamp9, so with
	/// more than ten decks the index goes past Lamp9.
	/// </summary>
	void extractionUI(){
		m_UseUi.QuestName = getManageGameObject((int)eUiObject.QuestName).GetComponent<UILabel>();
		m_UseUi.EventText = getManageGameObject((int)eUiObject.EventText).GetComponent<UILabel>();
		m_UseUi.EventTime = getManageGameObject((int)eUiObject.EventTime).GetComponent<UILabel>();
		m_UseUi.pQuestStart = getManageGameObject((int)eUiObject.QuestStart).GetComponent<UIButton>();
		m_UseUi.WarningText = getManageGameObject((int)eUiObject.WarningText).GetComponent<UILabel>();

        // ItemIcons is only used for its length, which sets how many item slots extractionItemIcon
        // walks.
        m_UseUi.ItemIcons = new UILoadTexture[NUM_ITEM];
        m_UseUi.ItemNums = new UILabel[NUM_ITEM];
        int lampNum = NUM_PARTY;
        m_UseUi.Lamps = new GameObject[lampNum];
        for (int i = 0; i < m_UseUi.Lamps.Length; ++i)
        {
            m_UseUi.Lamps[i] = getManageGameObject((int)eUiObject.Lamp0 + i);
        }

	}
	
	/// <summary>
	/// Sets the fixed texts: the cost warning, the three button labels, and the quest name built
	/// from the room data.
	/// </summary>
	void initializeAll(){
		m_UseUi.WarningText.text = m_MessageMgr.getMessage(EResourceMessage.START_AUTO, 168 );
        getManageGameObject((int)eUiObject.PartyEditText).GetComponent<UILabel>().text = this.getMessage(mypageMessage.ELabels.QUEST_CONFIRM_PARTY_EDIT);
        getManageGameObject((int)eUiObject.GoText).GetComponent<UILabel>().text = this.getMessage(mypageMessage.ELabels.RAID_MENU_CONFIRM_GO_BUTTON);
        getManageGameObject((int)eUiObject.ItemEditText).GetComponent<UILabel>().text = this.getMessage(mypageMessage.ELabels.QUEST_CONFIRM_ITEM_EDIT);

		extractionQuestName();
	}

	/// <summary>
	/// Refreshes the parts that can change after editing: item icons and the cost-over warning for
	/// the selected deck.
	/// </summary>
	void extractionAll(){
		extractionItemIcon();
		extractionWarning();
	}
	
	/// <summary>
	/// For each of the five slots, the managed object 20 + i holds the icon, count and name
	/// children. A filled slot loads its icon and shows the count, red when below the maximum (2 of
	/// 5 gives "[ff0000]2[-]") and white when full; an empty slot clears the icon and hides both
	/// labels.
	/// </summary>
	void extractionItemIcon(){
		int itemIconNum = m_UseUi.ItemIcons.Length;
		for( int i=0; i<itemIconNum; ++i ){
			int itemIconId = getItemIconId(i);
			GameObject objectIconRoot = getManageGameObject(CHARA_ICON_DEPTH+i);
			UILoadTexture loadTexture = Utility.getOrAddComponent<UILoadTexture>(Utility.getGameObject(objectIconRoot, "item-list_item-icon"));
			UILabel itemCountLabel = Utility.getGameObject(objectIconRoot, "item-list_item-count").GetComponent<UILabel>();
			UILabel itemNameLabel = Utility.getGameObject(objectIconRoot, "item-list_item-label").GetComponent<UILabel>();
			
			if( itemIconId > 0 ){
				loadTexture.SetTexture(GameManager.eDownLoadResourceType.UI_ItemPng, itemIconId);
				itemCountLabel.enabled = true;
				int itemCount = getItemNum(i);
				int itemMax = getItemMax(i);
				if (itemCount < itemMax)
				{
					itemCountLabel.text = ITEM_NOT_MAX_COLOR + itemCount.ToString() + "[-]";
				}
				else
				{
					itemCountLabel.text = ITEM_MAX_COLOR + itemCount.ToString() + "[-]";
				}

				itemNameLabel.enabled = true;
				itemNameLabel.text = getItemName(i);
			}else{
				loadTexture.ResetTexture();
				itemCountLabel.enabled = false;
				itemNameLabel.enabled = false;
			}
		}
	}

    /// <summary>
    /// Builds "type level name": quest_no 1..4 picks the type message, and any other value leaves
    /// it empty. A level range such as 10 to 20 uses a two-value format, while equal start and end
    /// levels use a single-value format.
    /// </summary>
    void extractionQuestName()
    {
        string questTypeStr = string.Empty;
        switch (mSRoomList.quest_no)
        {
            case 1:
                questTypeStr = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 615);
                break;
            case 2:
                questTypeStr = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 616);
                break;
            case 3:
                questTypeStr = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 617);
                break;
            case 4:
                questTypeStr = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 618);
                break;
        }

        //LvBossName
        string lvBossName = string.Empty;
        if (mSRoomList.boss_start_lv != mSRoomList.boss_end_lv)
        {
            lvBossName = SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, 650, mSRoomList.boss_start_lv, mSRoomList.boss_end_lv);
        }
        else
        {
			lvBossName = SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, 619, mSRoomList.boss_start_lv);
        }

        m_UseUi.QuestName.text = questTypeStr + " " + lvBossName
			+ " " + mSRoomList.boss_name;
    }

    /// <summary>
    /// A cost-over deck shows the warning and disables the start button, so QuestStart cannot be
    /// pressed for it.
    /// </summary>
    void extractionWarning()
    {
        if (m_PartyList[getPartyId()].isCostOver)
        {
            m_UseUi.WarningText.gameObject.SetActive(true);
            m_UseUi.pQuestStart.isEnabled = false;
        }
        else
        {
            m_UseUi.WarningText.gameObject.SetActive(false);
            m_UseUi.pQuestStart.isEnabled = true;
        }
    }

    /// <summary>
    /// Builds the start-battle request for the stored room. consume_num stays 0 unless the cost
    /// type is 2, when the cost amount is sent. Without extra battle data the selected panel's deck
    /// number is sent with no deck list or item formation; otherwise the deck number and lists come
    /// from that data.
    /// </summary>
    void CreateBattleNet()
    {
        var room_uid = this.mSRoomList.room_uid;
        var supporter_seq_id = this.getSupporterData().seq_id;
        var deckNum = this.m_PartyList[this.getPartyId()].deckNo;
        uint consume_num = 0;

        //スタミナだった場合はスタミナ消費（挑戦回数制限を使用する場合はライブラリ側でスタミナを消費する）
        if((int)this.sendMessageScreen(screenRaidMenu.eReceiveMessage.GetUseCostType) == 2) {
            int useCostNum = (int)this.sendMessageScreen(screenRaidMenu.eReceiveMessage.GetUseCostNum);
            consume_num = (uint)useCostNum;
        }

        //ライブラリバージョンでは、パーティ編成しないため、一部サーバーが要求するデータを入れていない
        object playerBattleData = this.sendMessageScreen(screenRaidMenu.eReceiveMessage.GetUpdatePlayerBattleData);
        screenRaidMenu.PlayerBattleData pdata = playerBattleData as screenRaidMenu.PlayerBattleData;
        if (pdata == null)
        {
            mRaidBattleNet = new INetReqRaids_startBattle(room_uid, consume_num, supporter_seq_id, deckNum, null, null);
        }
        else
        {
            List<INetReqMypages_getAsyncMypageData.SItemFormSlot> itemFormation = null;
            if (pdata.itemFormation != null)
            {
                // Starts from five empty slots numbered 0..4, then puts each supplied slot at its
                // slot_no; a slot_no outside 0..4 throws. Slots not supplied are sent as zeroed
                // entries.
                itemFormation = new List<INetReqMypages_getAsyncMypageData.SItemFormSlot>();
                for (int i = 0; i < NUM_ITEM; i++)
                {
                    INetReqMypages_getAsyncMypageData.SItemFormSlot itemFormationSlot = new INetReqMypages_getAsyncMypageData.SItemFormSlot();
                    itemFormationSlot.amount = 0;
                    itemFormationSlot.amount_max = 0;
                    itemFormationSlot.image_no = 0;
                    itemFormationSlot.item_id = 0;
                    itemFormationSlot.slot_no = i;
                    itemFormation.Add(itemFormationSlot);
                }
                foreach (var item in pdata.itemFormation)
                {
                    itemFormation[item.slot_no] = item;
                }
            }
            if (pdata.partyDeckList != null)
            {
                INetReqMypages_getSyncMypageData.SDefine define = (INetReqMypages_getSyncMypageData.SDefine)sendMessageScreen(screenMyPage.eReceiveMessage.GetDefineData);
                // Each deck's members are sorted by location in ascending order, such as 3, 0, 1
                // becoming 0, 1, 3. The loop runs to party_deck_max, or 10 without define data, so
                // partyDeckList needs at least that many decks.
                int PartyMax = define != null ? define.party_deck_max : 10;
                for (int i = 0; i < PartyMax; ++i)
                    pdata.partyDeckList[i].partyList.Sort((mca1, mca2) => { return mca1.location - mca2.location; });
            }
            mRaidBattleNet = new INetReqRaids_startBattle(room_uid, consume_num, supporter_seq_id, pdata.deck_no, pdata.partyDeckList, itemFormation);
        }
    }

    /// <summary>
    /// Called when party edit closes so every panel rebuilds from the edited decks.
    /// </summary>
    void EndPartyEdit()
    {
        foreach (var v in this.m_PartyList) {
            v.setupParty();
        }
    }
    /// <summary>
    /// Returns true when the quest may not start: when the timer is missing, when no event is
    /// running, or when the room's remaining time is zero or less. New raid quests are never
    /// blocked here.
    /// </summary>
    bool isPeriod()
    {
        if (mIsNewRaidQuest) {
            return false;
        }
        RaidMenuTimer raidMenuTimer = (RaidMenuTimer)sendMessageScreen(screenMyPage.eReceiveMessage.GetRaidMenuTimer);
        if (raidMenuTimer == null)
        {
            return true;
        }

        //開催中でなければ、期限内扱い
        if (!raidMenuTimer.isEvent())
        {
            return true;
        }

        //期限内なら、false
        return mRoomInfo.mLimitTimer.remainTotalSeconds <= 0;
    }

    /// <summary>
    /// Replaces any previous warning dialog. The mask starts at 7 and adds 16 when a stamina cost
    /// is given and 32 when a ticket cost is given, so a stamina call uses 23. A stamina bonus rate
    /// scales the cost and rounds up, so 25 at rate 0.5 becomes 13. If Create returns false the
    /// dialog is discarded and the caller continues without waiting.
    /// </summary>
    bool createWarningDialog(int stamina = -1, int ticket = -1) {
        if (mWarningDialog != null) {
            mWarningDialog.requestDead();
            mWarningDialog = null;
        }

        long attention = 7L;
        if (stamina >=0) {
            attention |= 16L;
        }
        if (ticket >= 0) {
            attention |= 32L;
        }

        mWarningDialog = new objectWarningDialog();
        addObject(mWarningDialog, string.Empty);
        mWarningDialog.Init(attention, getScreenId());

        int staminaNum = 0;
        if (stamina >= 0) {
            staminaNum = stamina;
        }
        
        if (this.questBonusData_ != null)
        {
            StoryBonusRateData staminaRate = this.questBonusData_.getBonusStamina();
            if (staminaRate != null)
            {
                staminaNum = (int)UnityEngine.Mathf.Ceil(staminaNum * staminaRate.rate.stamina);
            }
        }

        if (mWarningDialog.Create(-1, staminaNum, ticket)) {
            return true;
        } else {
            mWarningDialog.requestDead();
            mWarningDialog = null;
        }

        return false;
    }

    /// <summary>
    /// The warning sound always starts, and its id is kept for warningStop. The movie only starts
    /// when IsUnityPro is true and the player is not in its Error status, and the UIMovie then
    /// takes the player's material.
    /// </summary>
    public void warningPlay()
    {
        m_warningSeId = SystemManager.getSoundManager().PlayLoopSe(Adx2CueID.CueID.CRI_DOWNLOAD_115_BAT_WARNING);
        if (!SystemManager.IsUnityPro())
        {
            return;
        }

        if (m_sofdec2Manager.GetStatus(getManageGameObject((int)eUiObject.BossMovie)) == CriManaPlayer.Status.Error)
        {
            return;
        }
        getManageGameObject((int)eUiObject.BossMovie).SetActive(true);
        m_sofdec2Manager.PlayMovie(getManageGameObject((int)eUiObject.BossMovie), 0);
        UIMovie movie = getManageGameObject((int)eUiObject.BossMovie).GetComponent<UIMovie>();
        CriManaPlayer mana = getManageGameObject((int)eUiObject.BossMovie).GetComponent<CriManaPlayer>();
        movie.material = mana.movieMaterial;
        movie.enabled = true;
    }

    /// <summary>
    /// Stops the loop sound with the id from warningPlay, then stops the movie under the same
    /// conditions warningPlay checked.
    /// </summary>
    public void warningStop()
    {
        SystemManager.getSoundManager().StopLoopSe(m_warningSeId, 0);
        if (!SystemManager.IsUnityPro())
        {
            return;
        }

        if (m_sofdec2Manager.GetStatus(getManageGameObject((int)eUiObject.BossMovie)) == CriManaPlayer.Status.Error)
        {
            return;
        }
        m_sofdec2Manager.StopMovie(getManageGameObject((int)eUiObject.BossMovie));
        UIMovie movie = getManageGameObject((int)eUiObject.BossMovie).GetComponent<UIMovie>();
        movie.enabled = false;
    }

    /// <summary>
    /// True only when IsUnityPro is true and the boss movie player reports Playing.
    /// </summary>
    public bool IsWarningPlay()
    {
        if (!SystemManager.IsUnityPro())
        {
            return false;
        }

        CriManaPlayer.Status status = m_sofdec2Manager.GetStatus(getManageGameObject((int)eUiObject.BossMovie));
        if (status == CriManaPlayer.Status.Playing)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// The label's enum value is used directly as the message index.
    /// </summary>
    private string getMessage(mypageMessage.ELabels label)
    {
        return m_MessageMgr.getMessage(EResourceMessage.START_AUTO, (int)label);
    }
}
