/*
 * Runs the gacha top page: it builds one scrolling banner for each gacha entry that the my-page
 * screen returns, loads their textures, plays the in and out animations, and turns a banner press
 * into the messages that open the matching confirm category on the gacha screen. update moves
 * m_Phase forward once per frame, from loading through the in-animation, input handling and the
 * out-animation to End. sendButtonMessage only records the pressed button in m_SelectButton, and
 * ButtonAction acts on it during RunWait. Before a gacha starts, CreateWarningDialog may show a
 * warning dialog, and its result can send the player to another my-page category instead. Players
 * who have not cleared the first play get extra tutorial character textures and a rare gacha path
 * that creates the confirm and emission objects directly. initialize must run first, because the
 * other methods read the manage objects and m_UseUi that it sets up.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class objectGachaTop : Base2DObject
{
    /// <summary>
    /// Vertical gap in UI units added between two neighbouring banners when createObjectBanner
    /// stacks them down the scroll list.
    /// </summary>
    private const float BannerMarginY = 4.0f;

    /// <summary>
    /// Names of the managed UI objects, in the same order as eUiObject:
    /// getManageGameObject((int)eUiObject.X) finds an object by its position here, so any entry
    /// added or moved must be added or moved in the enum too.
    /// </summary>
    private static readonly string[] szUiObjectName =
    {
		"title-bar_label",		
		"button-tokusho_label",		
        "scroll",
        "scr_gacha",
        "begin_hide",
        "bnr_gatya_cho",
        "bnr_gatya_cho_L",
        "prev-button",
        "button-tokusho",
        "title-bar",
        "top-object",
        "visible_bnr_gatya",
        "atari",
        "scrollBanner",
    };

    /// <summary>
    /// Indices into szUiObjectName; Max equals the number of names (14) and is not itself an
    /// object.
    /// </summary>
    private enum eUiObject
    {
		TitleText = 0,
		TradingActText,
        ScrollView,
        ScrollBar,
        BeginHide,
        Banner,
        BannerL,
        ButtonBack,
        ButtonTradingAct,
        AnimTop,
        AnimParts,
        VisibleBanner,
        Atari,
        ScrollBanner,

        Max
    }

    /// <summary>
    /// Animation clip names, indexed by eUiAnim; the same order must be kept in both.
    /// </summary>
    private static readonly string[] szUiAnimName =
    {
        "ui_12_title-bar_in",
        "ui_12_title-bar_out",
        "ui_12_top-in",
        "ui_12_top-out",
    };

    private enum eUiAnim
    {
        TopIn = 0,
        TopOut,
        PartsIn,
        PartsOut,
    }

    /// <summary>
    /// Child object names under the tutorial texture root; entry i receives
    /// m_TextureIdsFirstPlay[i] during InInit.
    /// </summary>
    private static readonly string[] szUiTextureIdsFirstPlayName =
    {
        "chara-00021",
        "chara-00041",
        "chara-00061",
        "chara-00081",
        "chara-00150",
    };

    /// <summary>
    /// Image numbers passed to getDownLoadResourceName for the first-play bust textures; entry i is
    /// loaded into m_TextureIdsFirstPlay[i].
    /// </summary>
    private static readonly uint[] szImageNoFirstPlay =
    {
        21,
        41,
        61,
        81,
        511,
    };

	/// <summary>
	/// Child names set up on every banner instance, in the same order as eUiBannerObject.
	/// </summary>
	private static readonly string[] szUiBannerObjectName =
	{
		"texture_banner",		
		"btn_bnr00",
		"txt_bnr_limit",
		"txt_limit"
	};

	private enum eUiBannerObject
	{
		Texture = 0,
		Button,
		TextParent,
		TextLabel,
	}

    /// <summary>
    /// Local ids carried by button presses. Back and TradingAct come straight from the buttons;
    /// Banner (100) is replaced in sendButtonMessage by one of the Begin values, depending on the
    /// pressed banner's gacha type.
    /// </summary>
    private enum eButtonLocalId
    {
        None = 0,

        Back = 1,
        TradingAct,

        BeginNormal = 6,
        BeginRare,
        BeginRare10,

        Banner = 100,
        BeginBox,
        BeginRareContinue,
    }

	private enum eBannerButtonId
	{
		BeginNormal = 0,
		BeginRare,
		BeginRare10,
	}

    /// <summary>
    /// Cached component references, filled once in initialize. Only the fields assigned there are
    /// non-null.
    /// </summary>
    public class UseUi
    {
		public UILabel TitleText;
		public UILabel TradingAct;
        public UILabel Explain;
        public UIScrollView ScrollView;
        public UIPanel ScrollPanel;
        public UIGrid Grid;
        public UIPanel ArrowPanel;
        public Animation AnimTop;
        public Animation AnimParts;

        public UseUi()
        {
        }
    }

    // フェーズ.
    private enum ePhase
    {
        /// <summary>
        /// Normal flow runs LoadInit to End in declaration order. The three FirstPlay phases branch
        /// off from RunWait for the first-play rare gacha and do not return to it.
        /// </summary>
        LoadInit = 0,
        LoadWait,

        InInit,
        InWait,

        RunInit,
        RunWait,

        OutInit,
        OutWait,

        End,

        FirstPlayGachaWait,
        FirstPlayGachaEndWait,
        FirstPlayEmissionDirectWait,
    }

    // ガチャタイプ
    enum eGachaType
    {
        /// <summary>
        /// Values the server sends in CGachaInfo.g_type; these differ from GameManager.eGachaType,
        /// where Friend corresponds to Normal.
        /// </summary>
        Friend = 1, // フレンドガチャ(無料)
        Rare,       // レアガチャ
        Rare10,     // レアガチャ10連.
        Box,        // ボックス探索ガチャ.
		RareContinue,// レアガチャ継続
    }

    /// <summary>
    /// Gacha chosen in ButtonAction, read by EndButtonAction after the out-animation; None means no
    /// gacha was picked.
    /// </summary>
    private GameManager.eGachaType m_GoGachaType = GameManager.eGachaType.None;
    /// <summary>
    /// id of the banner that was last pressed (the BannerInfo.id); stays -1 until a banner is
    /// pressed.
    /// </summary>
    private int m_selectId = -1;

    // ローカル
    private ePhase m_Phase = ePhase.LoadInit;
    /// <summary>
    /// Pending button, set by sendButtonMessage or the tutorial and cleared back to None by
    /// ButtonAction once handled.
    /// </summary>
    private eButtonLocalId m_SelectButton = eButtonLocalId.None;
    /// <summary>
    /// Set by the Close message; it makes LoadWait and OutWait jump to End and makes RunWait start
    /// the out-animation.
    /// </summary>
    private bool m_bForceClose = false;
    /// <summary>
    /// Guards TradingActProc so the document opens only once until its dismiss callback runs.
    /// </summary>
    private bool m_bTradingActOpen = false;

    // キー
    private INetReqMypages_getAsyncMypageData.CGachaItem m_GachaItem = null;

    // UI
    private UseUi m_UseUi = null;

    // ダイアログ
    private objectWarningDialog m_WarningDialog = null;
    /// <summary>
    /// Result taken from the warning dialog; when it is not None, OutWait calls EndWarningAction
    /// instead of EndButtonAction.
    /// </summary>
    private objectWarningDialog.eResult m_warningDialogResult = objectWarningDialog.eResult.None;

    // ガチャオブジェクトのID.
    private uint objectIdFirstPlay_ = 0;

    // 戻るアクションを行ったか.
    private bool m_bBack = false; 

    // ガチャ情報リスト
    private List<BannerInfo> m_bannerInfoList = null;

    // 初期プレイ時に表示されるキャラのTexture
    private uint[] m_TextureIdsFirstPlay = new uint[5];

    // UIActiveControll
    private UIActiveControll m_activeControll = null;

    ///////////////////////////////////////////////////////

    public override void initialize()
    {
		// Must come first: every getManageGameObject call below finds its object by an eUiObject
		// index into these names.
		setupManageObjects(szUiObjectName);

        // JSに認証生存確認を送信
        if (sendMessageScreen(screenMyPage.eReceiveMessage.IsAlive) == null)
        {
		    // エラーなので強制終了.
			m_Phase = ePhase.End;
            // Leaves without calling base.initialize; update will then find m_Phase at End and do
            // nothing.
            return;
        }

        setActiveFlag(true);

        // Gacha list used by createBannerInfoList; its list field may be null, in which case no
        // banners are built.
        m_GachaItem = (INetReqMypages_getAsyncMypageData.CGachaItem)sendMessageScreen(screenMyPage.eReceiveMessage.GetGachaItem);

        // UIデータの初期化.
        m_UseUi = new UseUi();
        m_UseUi.TitleText = getManageGameObject((int)eUiObject.TitleText).GetComponent<UILabel>();
		m_UseUi.TradingAct = getManageGameObject((int)eUiObject.TradingActText).GetComponent<UILabel>();

		// The scroll view object provides both the UIScrollView and the UIPanel that InWait
		// invalidates every frame.
		m_UseUi.ScrollView = getManageGameObject((int)eUiObject.ScrollView).GetComponent<UIScrollView>();
        m_UseUi.ScrollPanel = getManageGameObject((int)eUiObject.ScrollView).GetComponent<UIPanel>();

        m_UseUi.AnimTop = getManageGameObject((int)eUiObject.AnimTop).GetComponent<Animation>();
        m_UseUi.AnimParts = getManageGameObject((int)eUiObject.AnimParts).GetComponent<Animation>();

        // ボタンを押せるようにしても良い
        sendMessageScreen(screenMyPage.eReceiveMessage.SetOnceShortcutDisable, screenMyPage.eShortcut.Gacha);
        
        //UIActiveControllパーツの作成
        m_activeControll = Utility.getOrAddComponent<UIActiveControll>(getManageGameObject((int)eUiObject.VisibleBanner));

        //ガチャ情報リスト作成
        createBannerInfoList();

        //バナー作成
        createObjectBanner();

        // ページ数を0に戻す
        m_UseUi.ScrollView.ResetPosition();

        // スクロールバーの値をデフォルトに戻す
        GameObject objScrollBar = getManageGameObject((int)eUiObject.ScrollBar);
        UIScrollBar scrollBar = objScrollBar.GetComponent<UIScrollBar>();
        // Set after ResetPosition, so the scroll position saved by release the last time the page
        // closed takes effect over the reset.
        scrollBar.value = GameManager.GetScrollValue(GameManager.SaveScrollValueType.Gacha, 0u);

		// Both animation roots stay hidden until PlayInAnim turns them on, so the page does not
		// show in its final layout before the in-animation.
		getManageGameObject((int)eUiObject.AnimTop).SetActive(false);
		getManageGameObject((int)eUiObject.AnimParts).SetActive(false);

        StopAnim();

        // Shows the parameter plate only if the my-page screen reports it as hidden.
        if (!(bool)sendMessageScreen(screenMyPage.eReceiveMessage.IsActiveParameterPlate))
        {
            sendMessageScreen(screenMyPage.eReceiveMessage.SetActiveParameterPlate, true);
        }

        // base.initialize runs last, after every banner and UI reference is ready.
        base.initialize();
    }

    public override void _initialize()
    {
        // Adds nothing to the base behaviour.
        base._initialize();
    }

    public override bool sendButtonMessage(InputReceiveParam pParam)
    {
        // 初回プレイクリア済みで動作中のみ受け付ける
        if (GameManager.isFirstPlayClear() && m_Phase == ePhase.RunWait)
        {
            // Input is taken only after the first play is cleared and while the page is in
            // RunWait; otherwise every press goes to the base class. Returning true marks the
            // press as consumed, and the actual response happens later in ButtonAction.
            if (pParam.iId_ == (int)eButtonUniqueId.Gacha)
            {
                // Stores the raw local id first; the cases below replace it for Back, TradingAct
                // and Banner.
                m_SelectButton = (eButtonLocalId)pParam.iLocalId_;
                switch ((eButtonLocalId)pParam.iLocalId_)
                {
                    case eButtonLocalId.Back:
                        m_SelectButton = eButtonLocalId.Back;
                        GameManager.playSe(GameManager.eSeType.SeType_Cancel);
                        return true;
                    case eButtonLocalId.TradingAct:
                        m_SelectButton = eButtonLocalId.TradingAct;
                        return true;
                    case eButtonLocalId.Banner:
                        // iUserValue_ holds the banner id that createObjectBanner gave the
                        // banner's button, and that id picks the banner.
                        BannerInfo info = getBannerInfo(pParam.iUserValue_);
                        if (info != null)
						{
							m_selectId = pParam.iUserValue_;
							// Maps the server g_type to the Begin value that ButtonAction handles;
							// for example, g_type 3 (Rare10) becomes BeginRare10.
							switch (info.gachaInfo.g_type)
							{
								case (int)eGachaType.Friend:
									m_SelectButton = eButtonLocalId.BeginNormal;
									GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
									break;
								case (int)eGachaType.Rare:
									m_SelectButton = eButtonLocalId.BeginRare;
									GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
									break;
								case (int)eGachaType.Rare10:
									m_SelectButton = eButtonLocalId.BeginRare10;
									GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
									break;
								case (int)eGachaType.Box:
									m_SelectButton = eButtonLocalId.BeginBox;
									GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
									break;
								case (int)eGachaType.RareContinue:
									m_SelectButton = eButtonLocalId.BeginRareContinue;
									GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
									break;
							}
						}
                        return true;
                    default:
                    break;
                }
            }
            // システムボタン
            else if (pParam.iId_ == (int)eButtonUniqueId.System)
            {
                // The system back button is treated the same as the page's own back button.
                eButtonSystemLocalId id = (eButtonSystemLocalId)pParam.iLocalId_;

                switch (id)
                {
                    case eButtonSystemLocalId.Back:
                        m_SelectButton = eButtonLocalId.Back;
                        GameManager.playSe(GameManager.eSeType.SeType_Cancel);
                        return true;
                    default:
                        break;
                }
            }
        }

        return base.sendButtonMessage(pParam);
    }

    /* メッセージ受信 */
    public override System.Object messageCallback(System.Object message, System.Object[] args)
    {
        // Close only sets a flag that update acts on; IsClose reports whether the phase has
        // reached End.
        if (message is screenGacha.eSendMessage)
        {
            switch ((screenGacha.eSendMessage)message)
            {
                case screenGacha.eSendMessage.Close:
                    m_bForceClose = true;
                    return null;
                case screenGacha.eSendMessage.IsClose:
                    return m_Phase == ePhase.End;
            }
        }

        // Any other message goes to the open warning dialog, or gets null when no dialog is open.
        if (m_WarningDialog == null)
        {
            return null;
        }

        return m_WarningDialog.messageCallback(message, args);
    }

    public override void update()
    {
        //読み込み系の前フレームバグ防止、UIがばらけて表示されるのを防ぐための処理
        switch (m_Phase)
        {
            // Loading starts one frame after initialize, so banners and textures are requested
            // only after the UI is set up.
            case ePhase.LoadInit:       // 画像のロード開始.
                LoadImage();

                m_Phase = ePhase.LoadWait;
                break;
            case ePhase.LoadWait:       // 画像ロード待ち.

                // 強制終了.
                if (m_bForceClose == true)
                {
                    // A close during loading skips the in and out animations entirely.
                    m_Phase = ePhase.End;
                    break;
                }

                if (!IsLoadedImage())
                {
                    break;
                }

                DebugLog.Print("change texture", DebugLog.Category.ALL);
                // Textures and texts are applied only after every requested texture is loaded.
                setBannerTexture();
                setBannerText();
                setText();

                m_Phase = ePhase.InInit;

                break;
            case ePhase.InInit:         // In処理の開始.
                // Clears any press that arrived before the page became interactive.
                m_SelectButton = eButtonLocalId.None;

                DebugLog.Print("play anim", DebugLog.Category.ALL);
                PlayInAnim();

                m_Phase = ePhase.InWait;

                // イラスト読み込み.
                // 初回プレイ時はチュートリアル用のキャラ画像を設定.
                if (GameManager.isFirstPlayClear() == false)
                {
                    // Fills the tutorial screen's character textures with the first-play busts
                    // loaded in LoadImage; missing objects or textures are skipped one by one.
                    screenTutorial screen = GameManager.getScreenTutorial();
                    if(screen != null)
                    {
                        GameObject gameObjectRoot = screen.GetTextureWantedRoot();
                        if (null != gameObjectRoot)
                        {
                            GameObject gameObject = null;
                            UITexture uiTexture = null;
                            for (int i = 0; i < szUiTextureIdsFirstPlayName.Length; i++)
                            {
                                gameObject = Utility.getGameObject(gameObjectRoot, szUiTextureIdsFirstPlayName[i]);
                                if(null != gameObject)
                                {
                                    uiTexture = gameObject.GetComponent<UITexture>();
                                    if (null != uiTexture && i < m_TextureIdsFirstPlay.Length)
                                    {
                                        uiTexture.mainTexture = ResourceManager.getTexture(m_TextureIdsFirstPlay[i]);
                                    }
                                }
                            }
                        }
                    }
                }
                break;
            case ePhase.InWait:         // In処理の終了待ち.
                // Invalidates the scroll panel every frame of the in-animation so its clipped
                // contents redraw with the animation.
                m_UseUi.ScrollPanel.Invalidate(true);

                if (!isEndAnim())
                {
                    break;
                }

                m_Phase = ePhase.RunInit;

                break;
            case ePhase.RunInit:        // 動作開始.
                // A non-zero tutorial id means a tutorial is running; it is moved to the gacha
                // category and on by one step.
                if(GameManager.getScreenTutorialId() != 0)
                {
                    screenTutorial screen = GameManager.getScreenTutorial();
                    if(screen != null)
                    {
                        screen.SetCategory(screenTutorial.eCategory.Gacha);
                        screen.AddStep();
                    }
                }
                m_Phase = ePhase.RunWait;
                break;
            case ePhase.RunWait:        // 動作中.
                
                // The tutorial can force a rare gacha press, which ButtonAction then handles like
                // a normal press.
                if(GameManager.getScreenTutorialId() != 0)
                {
                    screenTutorial screen = GameManager.getScreenTutorial();
                    if(screen != null)
                    {
                        // チュートリアル用の無料レアガチャボタンタッチ率制御.
                        if( screen.IsTouchRareGachaButton() == true )
                        {
                            m_SelectButton = eButtonLocalId.BeginRare;
                        }
                    }
                }

                // Order matters: while a dialog is open nothing else is handled; when it ends, its
                // result is read before the dialog is destroyed. Only without a dialog does a
                // close or a button press get handled.
                if (m_WarningDialog != null)
                {
                    if (m_WarningDialog.isEndDialog())
                    {
                        WarningAction();

                        m_WarningDialog.requestDead();
                        m_WarningDialog = null;
                    }
                }
                else if (m_bForceClose == true)
                {
                    m_Phase = ePhase.OutInit;
                }
                else
                {
                    ButtonAction();
                }

                break;
            case ePhase.OutInit:        // Out処理の開始.
                PlayOutAnim();

                m_Phase = ePhase.OutWait;
                break;
            case ePhase.OutWait:        // Out処理の終了待ち.
                if (!isEndAnim())
                {
                    break;
                }

                // A forced close ends the page without sending any navigation or gacha messages.
                if (m_bForceClose == true)
                {
                    m_Phase = ePhase.End;
                    break;
                }
                if (m_warningDialogResult != objectWarningDialog.eResult.None)
                {
                    EndWarningAction();
                }
                else
                {
                    EndButtonAction();
                }

                // The page always ends after the out-animation; the screen can see this through
                // IsClose.
                m_Phase = ePhase.End;
                break;
            case ePhase.End:            // 処理終了.
                break;

            case ePhase.FirstPlayGachaWait:
                // ガチャの確認シーン終了を待つ.
                if(!getScreen().isObjectAlive(objectIdFirstPlay_) == true)
                {
                    // Runs once the confirm object created in ButtonAction is no longer alive.
                    PlayOutAnim();
                    m_Phase = ePhase.FirstPlayGachaEndWait;
                }
                break;
            case ePhase.FirstPlayGachaEndWait:
                if (!isEndAnim())
                {
                    break;
                }
                // After the out-animation, the emission direct object is created under the gacha
                // screen's EmissionDirect object and initialized right away, reusing
                // objectIdFirstPlay_.
                Base2DObject addObj = new objectGachaEmissionDirect();
                screenGacha castScreen = getScreen() as screenGacha;
                objectIdFirstPlay_ = addObject(addObj, castScreen.getUiObject().getManageGameObject((int)EUi12Object.EmissionDirect));
                initializeImmediate(objectIdFirstPlay_);
                m_Phase = ePhase.FirstPlayEmissionDirectWait;
                break;
            // Final first-play state: nothing more is done here.
            case ePhase.FirstPlayEmissionDirectWait:
                break;
        }

        base.update();
    }

    public override void release()
    {
        // Saves the scroll bar position so that initialize can restore it the next time the page
        // opens.
        GameObject objScrollBar = getManageGameObject((int)eUiObject.ScrollBar);
        UIScrollBar scrollBar = objScrollBar.GetComponent<UIScrollBar>();

        GameManager.SetScrollValue(GameManager.SaveScrollValueType.Gacha, 0u, scrollBar.value);

        // Releases each banner object created in createObjectBanner, then any open dialog, then
        // the textures.
        if (m_bannerInfoList != null)
        {
            foreach (BannerInfo info in m_bannerInfoList)
            {
                if (info.objBanner != null)
                {
                    info.objBanner.requestDead();
                }
            }
        }

        if (m_WarningDialog != null)
        {
            m_WarningDialog.requestDead();
            m_WarningDialog = null;
        }

        ReleaseImage();
        
        base.release();
    }

    //-------------------------------------------------------------
    //ボタン処理
    //-------------------------------------------------------------
    private void ButtonAction()
    {
        // Handles the button stored by sendButtonMessage or the tutorial. Each Begin case first
        // calls CreateWarningDialog: when a dialog is shown, the gacha is not started and the
        // press is dropped; only when no dialog is needed are m_GoGachaType and OutInit set. Every
        // case resets m_SelectButton so that a press acts only once.
        switch (m_SelectButton)
        {
            // m_bBack makes EndButtonAction return to the home category after the out-animation.
            case eButtonLocalId.Back:
                m_Phase = ePhase.OutInit;
                m_SelectButton = eButtonLocalId.None;
                m_bBack = true;
                break;
            case eButtonLocalId.TradingAct:
                TradingActProc();
                m_SelectButton = eButtonLocalId.None;
                break;
				
            case eButtonLocalId.BeginNormal:       // 無料ガチャ開始.
                if (!CreateWarningDialog())
                {
                    m_GoGachaType = GameManager.eGachaType.Normal;
                    m_Phase = ePhase.OutInit;
                }
                m_SelectButton = eButtonLocalId.None;
                break;			
            case eButtonLocalId.BeginRare:         // レアガチャ開始.
                if (!CreateWarningDialog())
                {
                    m_GoGachaType = GameManager.eGachaType.Rare;
                    // 初回プレイ
                    if (GameManager.isFirstPlayClear())
                    {
                        m_Phase = ePhase.OutInit;
                    }
                    else
                    {
                        // ガチャ設定.
						sendMessageScreen(screenGacha.eReceiveMessage.SetGachaType, GameManager.eGachaType.Rare);
						// First play uses the banner with id 0, meaning the first entry in the
						// server list before sorting, rather than m_selectId, because the tutorial
						// can start this press without a banner being pressed.
						sendMessageScreen(screenGacha.eReceiveMessage.SetGachaInfo, getBannerInfo(0).gachaInfo);
						sendMessageScreen(screenGacha.eReceiveMessage.SetNumUnit, GetNumUnitRare());

                        m_Phase = ePhase.FirstPlayGachaWait;
                        // Instead of leaving the page, the confirm object is created under the
                        // gacha screen's ConfirmRare object, the screen fades out and the buttons
                        // are disabled; FirstPlayGachaWait then waits for the object to go away.
                        Base2DObject addObj = new objectGachaConfirmRare();
                        screenGacha castScreen = getScreen() as screenGacha;
                        objectIdFirstPlay_ = addObject(addObj, castScreen.getUiObject().getManageGameObject((int)EUi12Object.ConfirmRare));
                        initializeImmediate(objectIdFirstPlay_);
                        GameManager.requestFadeOut();

                        // ボタン無効.
                        ButtonEnable(false);
                    }
                }
                m_SelectButton = eButtonLocalId.None;
                break;
            case eButtonLocalId.BeginRare10:         // レアガチャ開始.
                if (!CreateWarningDialog())
                {
                    m_GoGachaType = GameManager.eGachaType.Rare10;
                    m_Phase = ePhase.OutInit;
                }
                m_SelectButton = eButtonLocalId.None;
                break;
            case eButtonLocalId.BeginBox:
                if (!CreateWarningDialog())
                {
                    m_GoGachaType = GameManager.eGachaType.Box;
                    m_Phase = ePhase.OutInit;
                }
                m_SelectButton = eButtonLocalId.None;
                break;
			case eButtonLocalId.BeginRareContinue:
				if (!CreateWarningDialog())
				{
					m_GoGachaType = GameManager.eGachaType.RareContinue;
					m_Phase = ePhase.OutInit;
				}
				m_SelectButton = eButtonLocalId.None;
				break;
		}
    }

    private void EndButtonAction()
    {
        // Runs once the out-animation has finished. Every gacha case sends the type, then the
        // selected banner's info, then the unit count where it is needed, and last ChangeCategory,
        // so the confirm screen has its data before it opens.
        if (m_bBack)
        {
            sendMessageScreen(screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Home);
        }
        else
        {
            switch (m_GoGachaType)
            {
                case GameManager.eGachaType.Normal:
                    sendMessageScreen(screenGacha.eReceiveMessage.SetGachaType, GameManager.eGachaType.Normal);
                    sendMessageScreen(screenGacha.eReceiveMessage.SetGachaInfo, getBannerInfo(m_selectId).gachaInfo);
                    sendMessageScreen(screenGacha.eReceiveMessage.ChangeCategory, screenGacha.eCategory.ConfirmNormal);
                    m_SelectButton = eButtonLocalId.None;
                    break;
                case GameManager.eGachaType.Rare:
                    sendMessageScreen(screenGacha.eReceiveMessage.SetGachaType, GameManager.eGachaType.Rare);
                    sendMessageScreen(screenGacha.eReceiveMessage.SetGachaInfo, getBannerInfo(m_selectId).gachaInfo);
                    sendMessageScreen(screenGacha.eReceiveMessage.SetNumUnit, GetNumUnitRare());
                    sendMessageScreen(screenGacha.eReceiveMessage.ChangeCategory, screenGacha.eCategory.ConfirmRare);
                    m_SelectButton = eButtonLocalId.None;
                    break;
                case GameManager.eGachaType.Rare10:
                    sendMessageScreen(screenGacha.eReceiveMessage.SetGachaType, GameManager.eGachaType.Rare10);
                    sendMessageScreen(screenGacha.eReceiveMessage.SetGachaInfo, getBannerInfo(m_selectId).gachaInfo);
                    // Rare10 asks for GetNumUnitContinuity units, which is 11.
                    sendMessageScreen(screenGacha.eReceiveMessage.SetNumUnit, GetNumUnitContinuity());
                    sendMessageScreen(screenGacha.eReceiveMessage.ChangeCategory, screenGacha.eCategory.ConfirmRare);
                    m_SelectButton = eButtonLocalId.None;
                    break;
                case GameManager.eGachaType.Box:
                    sendMessageScreen(screenGacha.eReceiveMessage.SetGachaType, GameManager.eGachaType.Box);
                    sendMessageScreen(screenGacha.eReceiveMessage.SetGachaInfo, getBannerInfo(m_selectId).gachaInfo);
                    sendMessageScreen(screenGacha.eReceiveMessage.ChangeCategory, screenGacha.eCategory.ConfirmBox);
                    m_SelectButton = eButtonLocalId.None;
                    break;
                case GameManager.eGachaType.RareContinue:
                    INetReqMypages_getAsyncMypageData.CGachaInfo cgachaInfo = getBannerInfo(m_selectId).gachaInfo;
                    sendMessageScreen(screenGacha.eReceiveMessage.SetGachaType, GameManager.eGachaType.RareContinue);
                    sendMessageScreen(screenGacha.eReceiveMessage.SetGachaInfo, cgachaInfo);
                    // The unit count comes from the server: for example continue_count 10 plus
                    // bonus_count 1 gives 11.
                    sendMessageScreen(screenGacha.eReceiveMessage.SetNumUnit, cgachaInfo.continue_count + cgachaInfo.bonus_count);
                    sendMessageScreen(screenGacha.eReceiveMessage.ChangeCategory, screenGacha.eCategory.ConfirmRare);
                    m_SelectButton = eButtonLocalId.None;
                    break;
            }
        }
    }

    private void WarningAction()
    {
        // Reads the result once, when the dialog has ended. Every navigation result disables
        // shortcuts and starts the out-animation; EndWarningAction does the navigation later.
        m_warningDialogResult = m_WarningDialog.GetResult();

        switch (m_warningDialogResult)
        {
            case objectWarningDialog.eResult.GoHome:
                sendMessageScreen(screenMyPage.eReceiveMessage.SetShortcutDisable);
                m_Phase = ePhase.OutInit;
                break;
            case objectWarningDialog.eResult.GoUnit:
                sendMessageScreen(screenMyPage.eReceiveMessage.SetShortcutDisable);
                m_Phase = ePhase.OutInit;
                break;
            case objectWarningDialog.eResult.GoPartyEdit:
                sendMessageScreen(screenMyPage.eReceiveMessage.SetShortcutDisable);
                m_Phase = ePhase.OutInit;
                break;
            case objectWarningDialog.eResult.GoShop:
                sendMessageScreen(screenMyPage.eReceiveMessage.SetShortcutDisable);
                m_Phase = ePhase.OutInit;
                break;
            case objectWarningDialog.eResult.GoItem:
                sendMessageScreen(screenMyPage.eReceiveMessage.SetShortcutDisable);
                m_Phase = ePhase.OutInit;
                break;
            case objectWarningDialog.eResult.GoEquip:
                sendMessageScreen(screenMyPage.eReceiveMessage.SetShortcutDisable);
                m_Phase = ePhase.OutInit;
                break;
            // Back and Error reset the result, so the page stays in RunWait and the dropped gacha
            // press has no further effect.
            case objectWarningDialog.eResult.Back:
                m_warningDialogResult = objectWarningDialog.eResult.None;
                break;
            case objectWarningDialog.eResult.Error:
                m_warningDialogResult = objectWarningDialog.eResult.None;
                break;
        }
    }
    private void EndWarningAction()
    {
        // Maps each navigation result to a my-page category once the out-animation ends; the extra
        // integer sent with some categories is passed on unchanged.
        switch (m_warningDialogResult)
        {
            case objectWarningDialog.eResult.GoHome:
                sendMessageScreen(screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Home);
                break;
            case objectWarningDialog.eResult.GoUnit:
                sendMessageScreen(screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Unit);
                break;
            case objectWarningDialog.eResult.GoPartyEdit:
                sendMessageScreen(screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Unit, 2);
                break;
            case objectWarningDialog.eResult.GoShop:
                sendMessageScreen(screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Shop);
                break;
            case objectWarningDialog.eResult.GoItem:
                sendMessageScreen(screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Pub, 3);
                break;
            case objectWarningDialog.eResult.GoEquip:
                sendMessageScreen(screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Pub, 4);
                break;
            case objectWarningDialog.eResult.Back:
                break;
            case objectWarningDialog.eResult.Error:
                break;
        }
    }

    //-------------------------------------------------------------
    // 表示系
    //-------------------------------------------------------------
    private void setText()
    {
        // The help text uses a fixed message number rather than an ELabels value.
        m_UseUi.TitleText.text = ConvertMessage(mypageMessage.ELabels.GACHA_TOP_TITLE);
		sendMessageScreen(screenMyPage.eReceiveMessage.HelpMessage, SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 314));
		m_UseUi.TradingAct.text = ConvertMessage(mypageMessage.ELabels.TRADING_ACT_BUTTON);
    }

	//-------------------------------------------------------------
	// メッセージ・変換
	//-------------------------------------------------------------

	private string ConvertMessage(mypageMessage.ELabels in_LabelType)
	{
		// Both helpers look up text by label number in the START_AUTO message set; the Format
		// variant fills the message's placeholders with in_Args.
		return SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, (int)in_LabelType);
	}

	private string ConvertFormatMassage(mypageMessage.ELabels in_Label, params object[] in_Args)
	{
		return SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, (int)in_Label, in_Args);
	}

    //-------------------------------------------------------------
    // 所持しているフレンドポイント取得
    //-------------------------------------------------------------
    private int GetNumHaveFriendPoint()
    {
        // Reads the player data from the my-page screen on every call; no value is cached.
        INetReqMypages_getSyncMypageData.SPlayerData playerData = (INetReqMypages_getSyncMypageData.SPlayerData)sendMessageScreen(screenMyPage.eReceiveMessage.GetPlayerData);

        return playerData.fp;
    }

    //-------------------------------------------------------------
    // 所持しているダイヤ取得
    //-------------------------------------------------------------
    private int GetNumHaveDia()
    {
        INetReqMypages_getSyncMypageData.SPlayerData playerData = (INetReqMypages_getSyncMypageData.SPlayerData)sendMessageScreen(screenMyPage.eReceiveMessage.GetPlayerData);

        return playerData.stone_total;
    }

    //-------------------------------------------------------------
    // レアガチャで引くユニットの数取得
    //-------------------------------------------------------------
    private static int GetNumUnitRare()
    {
        // Unit count sent with SetNumUnit for a single rare gacha.
        return 1;
    }

    //-------------------------------------------------------------
    // レアガチャ（10連）場合は１１を返す
    //-------------------------------------------------------------
    private static int GetNumUnitContinuity()
    {
        // Unit count for the ten-draw rare gacha, which counts as 11 units.
        return 11;
    }

    //-------------------------------------------------------------
    // 現在のユニット所持数取得
    //-------------------------------------------------------------
    private int GetNumHaveUnitNow()
    {
        // Count of the unit list the my-page screen returns.
        List<INetReqMypages_getAsyncMypageData.SUnit> unitList = (List<INetReqMypages_getAsyncMypageData.SUnit>)sendMessageScreen(screenMyPage.eReceiveMessage.GetUnitList);


        return unitList.Count;
    }

    //-------------------------------------------------------------
    // ユニットの最大所持数取得
    //-------------------------------------------------------------
    private int GetNumHaveUnitMax()
    {
        // Player's unit limit from the current player data.
        INetReqMypages_getSyncMypageData.SPlayerData playerData = (INetReqMypages_getSyncMypageData.SPlayerData)sendMessageScreen(screenMyPage.eReceiveMessage.GetPlayerData);

        return playerData.unit_max;
    }

    //-------------------------------------------------------------
    // ユニット取引ボタンが押された時の処理
    //-------------------------------------------------------------
    private void TradingActProc()
    {
        // Disables input and opens the document; EndTradingAct is the dismiss callback that
        // enables input again.
        if (!m_bTradingActOpen)
        {
            ButtonEnable(false);
            m_bTradingActOpen = true;
            GameManager.openMobageDocument(0, new DialogCompleteCallBackLib.onDismiss(this.EndTradingAct));
        }

        m_SelectButton = eButtonLocalId.None;
    }

    //-------------------------------------------------------------
    // ユニット取引終期だった時に呼ばれる関数
    //-------------------------------------------------------------
    private void EndTradingAct()
    {
        // Enabling the buttons again also restores the shortcuts that were backed up when they
        // were disabled.
        ButtonEnable(true);

        m_bTradingActOpen = false;
    }

    //-------------------------------------------------------------
    // 押せるようにするかどうか
    //-------------------------------------------------------------
    void ButtonEnable(bool in_Flg)
    {
        // Turns the back and trading buttons and the scroll view on or off together. Each false
        // call backs up the shortcuts and each true call restores them, so the calls must come in
        // pairs.
        getManageGameObject((int)eUiObject.ButtonBack).GetComponent<UIButton>().enabled = in_Flg;
        getManageGameObject((int)eUiObject.ButtonTradingAct).GetComponent<UIButton>().enabled = in_Flg;
        getManageGameObject((int)eUiObject.ButtonBack).GetComponent<UIButtonMessage>().enabled = in_Flg;
        getManageGameObject((int)eUiObject.ButtonTradingAct).GetComponent<UIButtonMessage>().enabled = in_Flg;
        m_UseUi.ScrollView.enabled = in_Flg;

		//iOSで許可を求める際、ゲーム画面を遷移させ続けても許可を求めるメッセージが消えてくれない為処置を行う。
		if ( in_Flg )
		{
			sendMessageScreen(screenMyPage.eReceiveMessage.RestoreShortcut, 0);
		}
		else
		{
			sendMessageScreen(screenMyPage.eReceiveMessage.BackupShortcut, 0);
		}
    }

    // 警告用ダイアログの作成.
    bool CreateWarningDialog()
    {
        // Any earlier dialog is destroyed first, so at most one dialog exists at a time.
        if (m_WarningDialog != null)
        {
            m_WarningDialog.requestDead();
            m_WarningDialog = null;
        }

        m_WarningDialog = new objectWarningDialog();
		addObject(m_WarningDialog, string.Empty);
        // Init and LimitPlusUnit are set before Create, which decides from them whether a warning
        // is needed.
        m_WarningDialog.Init(1, getScreenId());
        m_WarningDialog.LimitPlusUnit = 100;

        // false means no warning applies: the dialog object is discarded and the caller goes ahead
        // with the gacha; true leaves the dialog open for RunWait to watch.
        bool result = m_WarningDialog.Create();
        if (!result)
        {
            m_WarningDialog.requestDead();
            m_WarningDialog = null;
        }

        // Cleared in both cases, so a result from an earlier dialog cannot send OutWait down the
        // warning path.
        m_warningDialogResult = objectWarningDialog.eResult.None;

        return result;
    }

    // 画像のロード.
    void LoadImage()
    {
		// Requests one texture per banner, keyed by its resourceNo; the returned id is stored on
		// the BannerInfo for IsLoadedImage, setBannerTexture and ReleaseImage.
		if (m_bannerInfoList != null)
		{
			foreach (BannerInfo info in m_bannerInfoList)
			{
                string strKey = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.Gacha, (int)info.gachaInfo.resourceNo);
                info.textureId = ResourceManager.requestLoad(strKey, EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE);
			}
		}

        // 初回プレイはリストにないユニットも表示
        if (GameManager.isFirstPlayClear() == false)
        {
            // Copies the image numbers into an array the size of m_TextureIdsFirstPlay; any slot
            // beyond szImageNoFirstPlay would keep 0.
            uint[] imageNoBust = new uint[m_TextureIdsFirstPlay.Length];
            for(int i = 0; i < m_TextureIdsFirstPlay.Length; ++i)
            {
                if(i < szImageNoFirstPlay.Length)
                {
                    imageNoBust[i] = szImageNoFirstPlay[i];
                }
            }

            string[] pngFileNameArray = new string[m_TextureIdsFirstPlay.Length];
            for (int i = 0; i < pngFileNameArray.Length; ++i)
            {
                pngFileNameArray[i] = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_CharaBustUpPng, (int)imageNoBust[i]);
            }

            for (int i = 0; i < pngFileNameArray.Length; ++i)
            {
                // Each slot receives the id of its load request, in the same order as
                // szUiTextureIdsFirstPlayName.
                m_TextureIdsFirstPlay[i] = ResourceManager.requestLoad(pngFileNameArray[i], EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE);
            }
        }
    }

    // 画像のロードが終わったかどうか.
    bool IsLoadedImage()
    {
		// Returns true only when every banner texture, plus every first-play texture when the
		// first play is not cleared, reports loaded; an empty banner list counts as loaded.
		if (m_bannerInfoList != null)
		{
			foreach (BannerInfo info in m_bannerInfoList)
			{
				if (!ResourceManager.isLoaded(info.textureId))
				{
					return false;
				}
			}
		}

        // 初回プレイ
        if (GameManager.isFirstPlayClear() == false)
        {
            foreach (uint textureId in m_TextureIdsFirstPlay)
            {
                if (!ResourceManager.isLoaded(textureId))
                {
                    return false;
                }
            }
        }

        return true;
    }

	/// <summary>
	/// Expects m_bannerInfoList and each objBanner to exist, which initialize guarantees by
	/// building both before loading begins.
	/// </summary>
	public void setBannerTexture()
	{
		foreach (BannerInfo info in m_bannerInfoList)
		{
			info.objBanner.getManageGameObject((int)eUiBannerObject.Texture).GetComponent<UITexture>().mainTexture = ResourceManager.getTexture(info.textureId);
		}
	}

	public void setBannerText()
	{
		foreach (BannerInfo info in m_bannerInfoList)
		{
			// An end_at of 0 or less means no end time, so a fixed message is shown instead of a
			// date range.
			if (info.gachaInfo.end_at > 0)
			{
				DateTime endDateTime = Utility.dateTimeFromUnixTimeStamp(info.gachaInfo.end_at);
				// Each date is formatted twice, with two formats from the message table, and the
				// two parts are joined by a space; the start and end strings then fill the
				// GACHA_TOP_LIMIT_DATE template.
				string strEndDateTime = endDateTime.ToString(ConvertMessage(mypageMessage.ELabels.DATETIME_STRING_FORMAT)) + " " +
										endDateTime.ToString(ConvertMessage(mypageMessage.ELabels.DATETIME_STRING_FORMAT2));
				DateTime startDateTime = Utility.dateTimeFromUnixTimeStamp(info.gachaInfo.start_at);
				string strStartDateTime = startDateTime.ToString(ConvertMessage(mypageMessage.ELabels.DATETIME_STRING_FORMAT)) + " " +
										startDateTime.ToString(ConvertMessage(mypageMessage.ELabels.DATETIME_STRING_FORMAT2));

				info.objBanner.getManageGameObject((int)eUiBannerObject.TextParent).SetActive(true);
				info.objBanner.getManageGameObject((int)eUiBannerObject.TextLabel).GetComponent<UILabel>().text = ConvertFormatMassage(mypageMessage.ELabels.GACHA_TOP_LIMIT_DATE, strStartDateTime, strEndDateTime);
			}
			else
			{
				string strLimit = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 604);

				info.objBanner.getManageGameObject((int)eUiBannerObject.TextParent).SetActive(true);
				info.objBanner.getManageGameObject((int)eUiBannerObject.TextLabel).GetComponent<UILabel>().text = strLimit;
			}
		}
	}

    /// <summary>
    /// Releases every texture requested in LoadImage and sets its id to 0.
    /// </summary>
    void ReleaseImage()
    {
		if (m_bannerInfoList != null)
		{
			foreach (BannerInfo info in m_bannerInfoList)
			{
				ResourceManager.release(info.textureId, true);

                info.textureId = 0;
            }
		}

        // 初回プレイ
        if (GameManager.isFirstPlayClear() == false)
        {
            for (int i = 0; i < m_TextureIdsFirstPlay.Length; i++)
            {
                ResourceManager.release(m_TextureIdsFirstPlay[i], true);
                m_TextureIdsFirstPlay[i] = 0;
            }
        }

    }

    // アニメーションの停止.
    void StopAnim()
    {
        // Stops both animations so that neither is playing before PlayInAnim starts.
        m_UseUi.AnimTop.Stop();
        m_UseUi.AnimParts.Stop();
    }

    // Inアニメーション開始.
    void PlayInAnim()
    {
        // Reactivates the roots hidden in initialize before starting their in clips.
        getManageGameObject((int)eUiObject.AnimTop).SetActive(true);
        getManageGameObject((int)eUiObject.AnimParts).SetActive(true);

        m_UseUi.AnimTop.Play(szUiAnimName[(int)eUiAnim.TopIn]);
        m_UseUi.AnimParts.Play(szUiAnimName[(int)eUiAnim.PartsIn]);
    }
    // Outアニメーション開始.
    void PlayOutAnim()
    {
        // The roots are not deactivated here; isEndAnim detects when both clips have finished.
        m_UseUi.AnimTop.Play(szUiAnimName[(int)eUiAnim.TopOut]);
        m_UseUi.AnimParts.Play(szUiAnimName[(int)eUiAnim.PartsOut]);
    }

    // アニメーション終了チェック.
    bool isEndAnim()
    {
        // Counts as finished only when neither animation component is playing.
        bool result = false;
        result = getManageGameObject((int)eUiObject.AnimTop).GetComponent<Animation>().isPlaying;
        if (result == true)
        {
            return false;
        }

        result = getManageGameObject((int)eUiObject.AnimParts).GetComponent<Animation>().isPlaying;
        if (result == true)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Runtime data for one banner: its gacha entry, the banner object created for it and the id of
    /// its loaded texture.
    /// </summary>
    private class BannerInfo
    {
		/// <summary>
		/// Position of the entry in the server list before sorting; it is the value carried by the
		/// banner button and looked up by getBannerInfo.
		/// </summary>
		public int id;

		public Base2DObject objBanner;

		public INetReqMypages_getAsyncMypageData.CGachaInfo gachaInfo;

		/// <summary>
		/// 0 means no texture has been requested yet, or it has been released.
		/// </summary>
		public uint textureId;

		public BannerInfo()
		{
			objBanner = null;

			textureId = 0;
		}
    }

    private void createBannerInfoList()
    {
        if (m_bannerInfoList == null)
        {
            m_bannerInfoList = new List<BannerInfo>();
        }
        // Without a server list the banner list stays empty, and no banners are created or loaded.
        if (m_GachaItem.list != null)
        {
            // Ids are given before sorting, so the banner ids match the server order even after
            // the list is reordered.
            int bannerId = 0;
            foreach (INetReqMypages_getAsyncMypageData.CGachaInfo gachaInfo in m_GachaItem.list)
            {
                BannerInfo info = new BannerInfo();
                info.id = bannerId++;
                info.gachaInfo = gachaInfo;
                m_bannerInfoList.Add(info);
            }

            //優先順で表示出来るようにソート
            m_bannerInfoList.Sort(
                delegate(BannerInfo a, BannerInfo b)
                {
                    // Sorts by res_prio from highest to lowest; for example, priorities 1, 5, 3
                    // become 5, 3, 1. List.Sort is not stable, so banners with equal priority have
                    // no guaranteed order.
                    if (a.gachaInfo.res_prio > b.gachaInfo.res_prio)
                    {
                        return -1;
                    }
                    else if (a.gachaInfo.res_prio < b.gachaInfo.res_prio)
                    {
                        return 1;
                    }
                    else
                    {
                        return 0;
                    }
                });
        }
    }

    /// <summary>
    /// Linear search by id; returns null when the list is missing or no banner has that id.
    /// </summary>
    private BannerInfo getBannerInfo(int id)
    {
        if (m_bannerInfoList == null)
        {
            return null;
        }
        foreach (BannerInfo info in m_bannerInfoList)
        {
            if (info.id == id)
            {
                return info;
            }
        }
        return null;
    }

    #region オブジェクトの表示

    private void createObjectBanner()
    {

		// Maps res_size to a template: 0 and 1 use Banner and 2 uses BannerL; any other res_size
		// throws IndexOutOfRangeException.
		int[] BannerResObjectIndex = new int[] {
			(int)eUiObject.Banner,
			(int)eUiObject.Banner,
			(int)eUiObject.BannerL
		};

		int nObjectIndex;

		Vector3 firstBannerPos = new Vector3 (0.0f, 0.0f, 0.0f);

		GameObject bannerParent = getManageGameObject((int)eUiObject.ScrollBanner);

		int numBanners = 0;
		float bannerPosY = 0.0f;
		float prevBannerTotalHeight = 0.0f;
		float currBannerTotalHeight = 0.0f;
		foreach(BannerInfo info in m_bannerInfoList)
		{
			nObjectIndex = BannerResObjectIndex[info.gachaInfo.res_size];

			// Gets a banner object from the chosen template, named banner_N after its place in the
			// sorted list, registers it and initializes it immediately.
			info.objBanner = getManageObject(nObjectIndex, "banner_" + numBanners);
			initializeImmediate(addObject(info.objBanner, info.objBanner.getRootGameObject()));

			// The banner is moved under ScrollBanner so that it scrolls with the list and counts
			// toward the hit area computed below.
			GameObject originManageObject = info.objBanner.getGameObject();

			//Hierarchyの階層を無理矢理変更
			originManageObject.transform.parent = bannerParent.transform;

			info.objBanner.setupManageObjects(szUiBannerObjectName);

			// Gives the button the banner id, which comes back as iUserValue_ in
			// sendButtonMessage.
			info.objBanner.getManageGameObject((int)eUiBannerObject.Button).GetComponent<UIButtonMessage>().SetValue(info.id);

			//座標設定
			UIWidget texture = info.objBanner.getManageGameObject((int)eUiBannerObject.Texture).GetComponent<UIWidget>();
			// When the texture widget is missing, the height of the previous banner is used again.
			if (texture != null)
			{
				currBannerTotalHeight = texture.height;
			}
			if (numBanners > 0)
			{
				// Each banner is placed half its own height plus half the previous one's height,
				// plus the margin, below the previous centre. For example, heights 200 then 100
				// place the second banner at y = -(150 + 4) = -154, and a third banner of height
				// 100 at -258.
				bannerPosY += (prevBannerTotalHeight + currBannerTotalHeight) * 0.5f + BannerMarginY;
			}
			info.objBanner.getGameObject().transform.localPosition = new Vector3(firstBannerPos.x, firstBannerPos.y - bannerPosY, firstBannerPos.z);
			// Registers the banner with the UIActiveControll on VisibleBanner.
			m_activeControll.AddObject(info.objBanner.getGameObject(), null, 10000);

			prevBannerTotalHeight = currBannerTotalHeight;

			++numBanners;
		}

		//元になったバナーオブジェクトを非表示に
		for( int i = 0, imax = BannerResObjectIndex.Length; i < imax; i++ )
		{
			// The templates are hidden after every copy is made, so only the placed banners show;
			// Banner appears twice in the array and is simply hidden twice.
			GameObject subObject = getManageGameObject(BannerResObjectIndex[i]);

			if( subObject != null )
			{
				subObject.SetActive( false );
			}
		}

		// Sizes the Atari widget to the bounds of all banner widgets under ScrollBanner.
		UnityEngine.Rect bannerRect = Utility.calcWidgetsRect(getManageGameObject((int)eUiObject.ScrollBanner));
		Utility.setWidgetRect(getManageGameObject((int)eUiObject.Atari), bannerRect);
    }
    #endregion // オブジェクトの表示

	/// <summary>
	/// Builds, as a list, the same message sequence EndButtonAction sends for each gacha type, for
	/// a caller to send later; a g_type outside eGachaType gives an empty list.
	/// </summary>
	public static List<screenGacha.MessageList> SetInfoSendMessageList(INetReqMypages_getAsyncMypageData.CGachaInfo gachaInfo)
	{
		List<screenGacha.MessageList> result = new List<screenGacha.MessageList>();
		switch ((eGachaType)gachaInfo.g_type)
		{
			case eGachaType.Friend:
				result.Add(new screenGacha.MessageList(screenGacha.eReceiveMessage.SetGachaType, GameManager.eGachaType.Normal));
				result.Add(new screenGacha.MessageList(screenGacha.eReceiveMessage.SetGachaInfo, gachaInfo));
				result.Add(new screenGacha.MessageList(screenGacha.eReceiveMessage.ChangeCategory, screenGacha.eCategory.ConfirmNormal));
				break;
			case eGachaType.Rare:
				result.Add(new screenGacha.MessageList(screenGacha.eReceiveMessage.SetGachaType, GameManager.eGachaType.Rare));
				result.Add(new screenGacha.MessageList(screenGacha.eReceiveMessage.SetGachaInfo, gachaInfo));
				result.Add(new screenGacha.MessageList(screenGacha.eReceiveMessage.SetNumUnit, GetNumUnitRare()));
				result.Add(new screenGacha.MessageList(screenGacha.eReceiveMessage.ChangeCategory, screenGacha.eCategory.ConfirmRare));
				break;
			case eGachaType.Rare10:
				result.Add(new screenGacha.MessageList(screenGacha.eReceiveMessage.SetGachaType, GameManager.eGachaType.Rare10));
				result.Add(new screenGacha.MessageList(screenGacha.eReceiveMessage.SetGachaInfo, gachaInfo));
				result.Add(new screenGacha.MessageList(screenGacha.eReceiveMessage.SetNumUnit, GetNumUnitContinuity()));
				result.Add(new screenGacha.MessageList(screenGacha.eReceiveMessage.ChangeCategory, screenGacha.eCategory.ConfirmRare));
				break;
			case eGachaType.Box:
				result.Add(new screenGacha.MessageList(screenGacha.eReceiveMessage.SetGachaType, GameManager.eGachaType.Box));
				result.Add(new screenGacha.MessageList(screenGacha.eReceiveMessage.SetGachaInfo, gachaInfo));
				result.Add(new screenGacha.MessageList(screenGacha.eReceiveMessage.ChangeCategory, screenGacha.eCategory.ConfirmBox));
				break;
			case eGachaType.RareContinue:
				result.Add(new screenGacha.MessageList(screenGacha.eReceiveMessage.SetGachaType, GameManager.eGachaType.RareContinue));
				result.Add(new screenGacha.MessageList(screenGacha.eReceiveMessage.SetGachaInfo, gachaInfo));
				result.Add(new screenGacha.MessageList(screenGacha.eReceiveMessage.SetNumUnit, gachaInfo.continue_count + gachaInfo.bonus_count));
				result.Add(new screenGacha.MessageList(screenGacha.eReceiveMessage.ChangeCategory, screenGacha.eCategory.ConfirmRare));
				break;
		}
		return result;
	}
}
