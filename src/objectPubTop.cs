/*
 * Runs the top page of the pub view as a per-frame step machine driven by update(). The flow is:
 * fetch or reuse cached power-up data, load the assistant, visitor and item textures, and build
 * the item piles. Then it fades the UI in and waits for button taps and touches on the coin piles.
 * On leaving, it sends the collected table indices to the server and fades out either everything
 * or only the UI. Finally it asks the parent screen to switch category. Collected items are
 * tracked in NetTableItems_ and GetItemList_, and the chosen exit is carried in selectButton_ and
 * EndFadeType_ from the wait step to the end.
 */
using System.Collections.Generic;
using UnityEngine;
using Common;

public class objectPubTop : Base2DObject
{
    /// <summary>
    /// Callback ids handed to the assistant icon in WaitInit and compared in messageCallback; the
    /// tap test there is "at least ICON_TAP_ID", which ICON_LONGTAP_ID also passes.
    /// </summary>
    const int ICON_TAP_ID = 100000;
    const int ICON_LONGTAP_ID = 100001;

    const int VISITOR_MAX = 20;				/// 応援キャラクター絵の最大数
    const float PUB_FADE_SPEED = 0.5f;		/// ポブ回収時のフェード速度

    /// <summary>
    /// Steps run strictly in declaration order from StartNetInit to End, except that a failed start
    /// fetch jumps to EndWait and the CharacterOnly exit skips the fade checks in Out.
    /// </summary>
    enum eStep
    {
        StartNetInit,
        StartNetWait,

        LoadInit,
        Load,
        InInit,
        In,
        WaitInit,
        Wait,
        EndNetInit,
        EndNetWait,
        OutInit,
        Out,
        EndWait,
        End,	

        ErrorDialog,
    }

    enum ePhase
    {
        WaitProc,
    }

    /// <summary>
    /// Chosen in WaitMainProc; All fades title and overlay and hides the UI in release,
    /// CharacterOnly fades in the background instead and leaves the scene drawn.
    /// </summary>
    enum eEndFadeType
    {
        All,				/// 全停止
        CharacterOnly,		/// 画面に残す(キャラと背景)
    }

    /// <summary>
    /// Local ids arriving from Pub buttons are cast straight to this enum, so the button setup must
    /// use these numeric values.
    /// </summary>
    enum eButtonLocalId
    {
        None = 0,
        Back,
        Strengthening,	// 強化精錬セル
        Assistant,		// 助っ人セル
        Craftman,		// 職人セル
        Cock,			// どんぐりセル
        Max
    }

    /// <summary>
    /// Indices line up with szUiObjectName entry for entry; the code also relies on the Visitor and
    /// Item blocks being contiguous, since it reaches them as VisitorA00 + i and ItemA00 + p.
    /// </summary>
    enum EUiObject
    {
        UI_13_Camera = 0,
        UI_13_boar_hat_back,
        UI_13_boar_hat_top,
        UI_13_boar_hat_fade,

        Title_bh_top,
        Txt_bh_toptitle00,
        Icn_chara_topmain,

        VisitorA00,
        VisitorA01,
        VisitorA02,
        VisitorA03,
        VisitorB00,
        VisitorB01,
        VisitorB02,
        VisitorB03,
        VisitorC00,
        VisitorC01,
        VisitorC02,
        VisitorC03,
        VisitorD00,
        VisitorD01,
        VisitorD02,
        VisitorD03,
        VisitorE00,
        VisitorE01,
        VisitorE02,
        VisitorE03,

        Main_bh_top,
        Pos_bh_topmain00,
        Pos_bh_topmain01,
        Pos_bh_topmain02,
        Pos_bh_topmain03,
        Pos_bh_topmain04,

        Touch_bh_coin00,
        Touch_bh_coin01,
        Touch_bh_coin02,
        Touch_bh_coin03,
        Touch_bh_coin04,

        ItemA00,
        ItemA01,
        ItemA02,
        ItemA03,
        ItemA04,
        ItemA05,
        ItemA06,
        ItemA07,
        ItemA08,
        ItemA09,
        ItemB00,
        ItemB01,
        ItemB02,
        ItemB03,
        ItemB04,
        ItemB05,
        ItemB06,
        ItemB07,
        ItemB08,
        ItemB09,
        ItemC00,
        ItemC01,
        ItemC02,
        ItemC03,
        ItemC04,
        ItemC05,
        ItemC06,
        ItemC07,
        ItemC08,
        ItemC09,
        ItemD00,
        ItemD01,
        ItemD02,
        ItemD03,
        ItemD04,
        ItemD05,
        ItemD06,
        ItemD07,
        ItemD08,
        ItemD09,
        ItemE00,
        ItemE01,
        ItemE02,
        ItemE03,
        ItemE04,
        ItemE05,
        ItemE06,
        ItemE07,
        ItemE08,
        ItemE09,

        Bh_bg01,
        Bh_fade,

        Max,
    }

    /// <summary>
    /// Names passed to setupManageObjects; order must match EUiObject, and adding an object means
    /// adding it at the same position in both.
    /// </summary>
    static readonly string[] szUiObjectName = {
        "Camera",
        "UI_13_boar_hat_back",
        "UI_13_boar_hat_top",
        "UI_13_boar_hat_fade",

        "title_bh_top",
        "txt_bh_toptitle00",
        "icn_chara_topmain",

        "img_bh_visitorA00",
        "img_bh_visitorA01",
        "img_bh_visitorA02",
        "img_bh_visitorA03",
        "img_bh_visitorB00",
        "img_bh_visitorB01",
        "img_bh_visitorB02",
        "img_bh_visitorB03",
        "img_bh_visitorC00",
        "img_bh_visitorC01",
        "img_bh_visitorC02",
        "img_bh_visitorC03",
        "img_bh_visitorD00",
        "img_bh_visitorD01",
        "img_bh_visitorD02",
        "img_bh_visitorD03",
        "img_bh_visitorE00",
        "img_bh_visitorE01",
        "img_bh_visitorE02",
        "img_bh_visitorE03",

        "main_bh_top",
        "pos_bh_topmain00",
        "pos_bh_topmain01",
        "pos_bh_topmain02",
        "pos_bh_topmain03",
        "pos_bh_topmain04",

        "touch_bh_coin00",
        "touch_bh_coin01",
        "touch_bh_coin02",
        "touch_bh_coin03",
        "touch_bh_coin04",

        "icn_bh_coinA00",
        "icn_bh_coinA01",
        "icn_bh_coinA02",
        "icn_bh_coinA03",
        "icn_bh_coinA04",
        "icn_bh_coinA05",
        "icn_bh_coinA06",
        "icn_bh_coinA07",
        "icn_bh_coinA08",
        "icn_bh_coinA09",
        "icn_bh_coinB00",
        "icn_bh_coinB01",
        "icn_bh_coinB02",
        "icn_bh_coinB03",
        "icn_bh_coinB04",
        "icn_bh_coinB05",
        "icn_bh_coinB06",
        "icn_bh_coinB07",
        "icn_bh_coinB08",
        "icn_bh_coinB09",
        "icn_bh_coinC00",
        "icn_bh_coinC01",
        "icn_bh_coinC02",
        "icn_bh_coinC03",
        "icn_bh_coinC04",
        "icn_bh_coinC05",
        "icn_bh_coinC06",
        "icn_bh_coinC07",
        "icn_bh_coinC08",
        "icn_bh_coinC09",
        "icn_bh_coinD00",
        "icn_bh_coinD01",
        "icn_bh_coinD02",
        "icn_bh_coinD03",
        "icn_bh_coinD04",
        "icn_bh_coinD05",
        "icn_bh_coinD06",
        "icn_bh_coinD07",
        "icn_bh_coinD08",
        "icn_bh_coinD09",
        "icn_bh_coinE00",
        "icn_bh_coinE01",
        "icn_bh_coinE02",
        "icn_bh_coinE03",
        "icn_bh_coinE04",
        "icn_bh_coinE05",
        "icn_bh_coinE06",
        "icn_bh_coinE07",
        "icn_bh_coinE08",
        "icn_bh_coinE09",

        "bh_bg01",
        "bh_fade",
    };

    /// <summary>
    /// Current step of the update() state machine; set to StartNetInit in initialize and advanced
    /// only inside update() and WaitProc.
    /// </summary>
    eStep step_;
    ePhase phase_;

    /// <summary>
    /// Exit chosen during Wait; None means no exit yet, and it survives into EndWait to pick the
    /// next category.
    /// </summary>
    eButtonLocalId selectButton_;

    INetReqBases_powerUp.SPigBase	NetPigBaseData_;	// データ

    UnitIcon AssistantIcon_;							// アシスタントアイコン
    uint AssistantPng_;									// アシスタントテクスチャ

    List<uint> VisitorPngList_;							// ビジターテクスチャリスト

    /// <summary>
    /// Set by the Close message; WaitProc then starts the exit flow with selectButton_ still None,
    /// so EndWait changes no category.
    /// </summary>
    bool ForceClose_;

    // ポブ回収用
    List<INetReqMypages_getAsyncMypageData.SItem> NetTableItems_;	// アイテム
    /// <summary>
    /// Makes the power-up timer reset happen only once per visit, on the first collected pile.
    /// </summary>
    bool m_powerUpNetResetFlag;

    /// <summary>
    /// Layer and scale of the 3D character saved in initialize and put back in release; scale is
    /// forced to 1 while this page is shown.
    /// </summary>
    int			OrgLyaerID_;
    Vector3		OrgScale_;

    /// <summary>
    /// Resource handles for the drop and material prefabs and a map from item image number to
    /// texture handle, filled in LoadItemImage.
    /// </summary>
    PubGimmickData ItemGimmickData_;
    PubGimmickManager ItemManager_;
    /// <summary>
    /// Flat list of item world positions built by InitItemPosList, pile by pile and row by row, and
    /// handed to CreateGimmick.
    /// </summary>
    List<Vector3> ItemPosList_;

    INetReqBases_addItems NetGetItem_;			/// 取得アイテム
    /// <summary>
    /// Table indices of collected items, sent in one addItems request during EndNetInit; empty
    /// means no request is made.
    /// </summary>
    List<int> GetItemList_;

    /// <summary>
    /// Number of visitors shown, set by InitVisitorImage and used to pick the crowd sound.
    /// </summary>
    int guestNum_;			///他プレイヤーからのゲストの人数

    /// <summary>
    /// Handle of the crowd sound; uint.MaxValue marks "no sound started", which happens when
    /// guestNum_ is 0.
    /// </summary>
    uint pubSound_;

    eEndFadeType EndFadeType_;

    GameObject object3dPubModel;
    GameObject object3dPubCamera;

    /// <summary>
    /// Handle of the assistant voice; 0 means none is playing, so stop calls are skipped.
    /// </summary>
    uint voiceHandle_;

    /// <summary>
    /// Background alpha for the CharacterOnly exit; it starts at the field default of 0 and rises
    /// in BgFadeIn.
    /// </summary>
    float BgAlpha_;

    objectWarningDialog m_WarningDialog;

    /// Initialize.
    public override void initialize()
    {
        // 3dModel取得
        GameObject rootObject = ResourceManager.getLoadedGameObject("MyPage3dRoot");
        // Both 3D objects may be missing, so every later use is guarded by a null or bool check.
        object3dPubCamera = Utility.getGameObject(rootObject, "pubCamera");
        object3dPubModel = Utility.getGameObject(rootObject, "pubCharacter");
        GameObject model = object3dPubModel;
        // The layer and scale are saved before the scale is reset to 1, so release can restore the
        // exact original values.
        if (model)
        {
            OrgLyaerID_ = model.layer;
            OrgScale_ = model.transform.localScale;
            model.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        }

        // Must run before any getManageGameObject call below, since the lookups index the objects
        // it sets up.
        setupManageObjects(szUiObjectName);

        // テキスト
        getManageGameObject((int)EUiObject.Txt_bh_toptitle00).GetComponent<UILabel>().text = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 354);

        // ポブ(拡大表示)開始から
        if ((int)sendMessageScreen(screenPub.eReceiveMessage.GetTopStartType) == 0)
        {
            // Start type 0 opens hidden behind the fade overlay with the background off; the
            // fade-out clip is rewound to 0 so the InInit fade plays from the start.
            setActiveFlag(false);
            getManageGameObject((int)EUiObject.UI_13_boar_hat_fade).SetActive(true);
            getManageGameObject((int)EUiObject.Bh_bg01).SetActive(false);
            getManageGameObject((int)EUiObject.UI_13_boar_hat_fade).GetComponent<Animation>()["ui_13_bh_fade_out"].time = 0.0f;

        }
        else
        {
            // Other start types move the fade-out clip's time to PUB_FADE_SPEED (0.5).
            getManageGameObject((int)EUiObject.UI_13_boar_hat_fade).GetComponent<Animation>()["ui_13_bh_fade_out"].time = PUB_FADE_SPEED;
        }

        // Every per-visit field is reset here so a reused instance starts clean; ItemManager_ and
        // the lists are recreated because OutInit and release null the manager.
        selectButton_ = eButtonLocalId.None;
        step_ = eStep.StartNetInit;
        phase_ = ePhase.WaitProc;

        ForceClose_ = false;

        ItemManager_ = new PubGimmickManager();
        ItemPosList_ = new List<Vector3>();

        NetTableItems_ = null;
        NetGetItem_ = null;
        GetItemList_ = new List<int>();
        m_powerUpNetResetFlag = false;
        guestNum_ = 0;

        // uint.MaxValue is the "no crowd sound" sentinel checked in Out and End.
        pubSound_ = uint.MaxValue;

        EndFadeType_ = eEndFadeType.All;

        // フェード速度調整
        getManageGameObject((int)EUiObject.UI_13_boar_hat_fade).GetComponent<Animation>()["ui_13_bh_fade_in"].speed = PUB_FADE_SPEED;

        //ショートカット不許可に
        sendMessageScreen(screenMyPage.eReceiveMessage.SetShortcutDisable);
        // Shortcuts stay disabled until setShortcutEnable runs in WaitInit, or in the failed-fetch
        // branch of StartNetWait.
        sendMessageScreen(screenMyPage.eReceiveMessage.SetAutoChangeShortcutWait);

        //base一番最後にする事
        base.initialize();
    } //.. initialize()

    /// Initialize.
    public override void _initialize()
    {
        base._initialize();
    }//.. override void _initialize()

    /// Update.
    public override void update()
    {
        base.update();

        switch (step_)
        {
            case eStep.StartNetInit:
                // Cached power-up data is reused only while its validity timer still has seconds
                // left; a missing object, a missing timer or an expired one all start a fresh
                // request with the busy indicator shown.
                INetReqBases_powerUp param = (INetReqBases_powerUp)sendMessageScreen(screenMyPage.eReceiveMessage.GetPubPowerUpData);
                if (param == null)
                {
                    GameManager.getScreenResident().getIndicator().setDisp(true);
                    sendMessageScreen(screenMyPage.eReceiveMessage.StartPubPowerUpDataNet);
                    step_ = eStep.StartNetWait;
                }
                else
                {
                    CountDownTimer timer = (CountDownTimer)sendMessageScreen(screenMyPage.eReceiveMessage.GetPubPowerUpDataValidTimer);
                    if (timer == null || timer.remainTotalSeconds <= 0)
                    {
                        GameManager.getScreenResident().getIndicator().setDisp(true);
                        sendMessageScreen(screenMyPage.eReceiveMessage.StartPubPowerUpDataNet);
                        step_ = eStep.StartNetWait;
                    }
                    else
                    {
                        step_ = eStep.LoadInit;
                    }
                }
                break;
            case eStep.StartNetWait:
                INetReqBases_powerUp atpowerUp = (INetReqBases_powerUp)sendMessageScreen(screenMyPage.eReceiveMessage.GetPubPowerUpData);
                // Polls the request every frame until it reports finished; the indicator is hidden
                // only then.
                if (atpowerUp.isEnd())
                {
                    GameManager.getScreenResident().getIndicator().setDisp(false);
                    if (atpowerUp.isError() || atpowerUp.isCanceled())
                    {
                        // During an event the step stays at StartNetWait, so the same finished
                        // failure is seen again each frame until the event flag clears.
                        if ((int)sendMessageScreen(screenPub.eReceiveMessage.IsEvent) == 1)
                        {
                            break;
                        }
                        // A failed fetch outside an event re-enables shortcuts and leaves as if
                        // Back had been pressed, skipping the load and fade-in.
                        setShortcutEnable();
                        selectButton_ = eButtonLocalId.Back;
                        step_ = eStep.EndWait;
                        break;
                    }

                    // The validity timer is restarted on success, so reopening within its window
                    // takes the cached branch in StartNetInit.
                    sendMessageScreen(screenMyPage.eReceiveMessage.SetPubPowerUpDataValidTimer);
                    sendMessageScreen(screenMyPage.eReceiveMessage.SetPigData, atpowerUp._data.pigBaseData);

                    step_ = eStep.LoadInit;
                }
                break;
            case eStep.LoadInit:
                // Reads the stored data whichever branch produced it, so the cached and fresh
                // paths share one load path.
                INetReqBases_powerUp.SBase data = (INetReqBases_powerUp.SBase)sendMessageScreen(screenMyPage.eReceiveMessage.GetPigData);
                
                NetPigBaseData_ = data.pigBase;
                NetTableItems_ = NetPigBaseData_.table_items;

                LoadAssistantImage();
                LoadVisitorImage();
                LoadItemImage();
                step_ = eStep.Load;
                break;
            case eStep.Load:
                // Each loader is polled in turn and the step holds until all three report loaded;
                // only then does the event check run.
                if (!isLoadedAssistantImage())
                {
                    break;
                }
                if (!isLoadedVisitorImage())
                {
                    break;
                }
                if (!isLoadedItemImage())
                {
                    break;
                }
                if ((int)sendMessageScreen(screenPub.eReceiveMessage.IsEvent) == 1)
                {
                    break;
                }
                InitAssistantIcon();
                InitVisitorImage();
                InitItemPosList();
                // Crowd sound by visitor count: 1–7 plays the normal one, 8–16 the medium bustle,
                // 17 and up the large one; 0 plays nothing and pubSound_ stays at its sentinel.
                // For example, 9 visitors selects SeType_PubBustleM.
                if(1 <= guestNum_ && guestNum_ <= 7)
                {
                    pubSound_ = GameManager.playSe(GameManager.eSeType.SeType_EndNormal);
                }
                else if(8 <= guestNum_ && guestNum_ <= 16)
                {
                    pubSound_ = GameManager.playSe(GameManager.eSeType.SeType_PubBustleM);
                }
                else if(17 <= guestNum_)
                {
                    pubSound_ = GameManager.playSe(GameManager.eSeType.SeType_PubBustleL);
                }
                // The gimmick data must be copied in before GimmickDataInit and CreateGimmick, and
                // CreateGimmick needs ItemPosList_, which InitItemPosList filled just above.
                ItemManager_.Init();
                ItemManager_.DropId = ItemGimmickData_.dropId;
                ItemManager_.MaterialId = ItemGimmickData_.materialId;
                ItemManager_.MaterialImageId = ItemGimmickData_.materialImageId;
                ItemManager_.GimmickDataInit();
                ItemManager_.CreateGimmick(NetTableItems_, ItemPosList_);
                // The 3D camera is turned off during the fade-in and back on in the In step.
                if(object3dPubCamera)
                {
                    object3dPubCamera.SetActive(false);
                }
                step_ = eStep.InInit;
                break;
            case eStep.InInit:
                // Waits for any fade still playing from initialize before showing the UI roots and
                // starting the title and fade-out clips.
                if (getManageGameObject((int)EUiObject.UI_13_boar_hat_fade).GetComponent<Animation>().isPlaying == false)
                {
                    setActiveFlag(true);
                    getManageGameObject((int)EUiObject.UI_13_boar_hat_back).SetActive(true);
                    getManageGameObject((int)EUiObject.UI_13_boar_hat_top).SetActive(true);
                    getManageGameObject((int)EUiObject.UI_13_boar_hat_fade).SetActive(true);
                    getManageGameObject((int)EUiObject.Title_bh_top).GetComponent<Animation>().Play("ui_13_bh_title_in");
                    getManageGameObject((int)EUiObject.UI_13_boar_hat_fade).GetComponent<Animation>().Play("ui_13_bh_fade_out");

                    getManageGameObject((int)EUiObject.UI_13_boar_hat_fade).GetComponent<Animation>()["ui_13_bh_fade_out"].speed = PUB_FADE_SPEED;

                    step_ = eStep.In;
                }
                break;
            case eStep.In:
                // Both the title and the overlay clip must finish before the piles start updating
                // and input is accepted.
                if (getManageGameObject((int)EUiObject.Title_bh_top).animation.isPlaying == true)
                {
                    break;
                }
                if (getManageGameObject((int)EUiObject.UI_13_boar_hat_fade).animation.isPlaying == true)
                {
                    break;
                }
                ItemManager_.Update();
                if((bool)(object3dPubCamera))
                {
                    object3dPubCamera.SetActive(true);
                }
                step_ = eStep.WaitInit;
                break;
            case eStep.WaitInit:
                // Shortcuts are re-enabled at the start of the wait step, balancing the disable
                // made in initialize.
                setShortcutEnable();
                if (AssistantIcon_ != null)
                {
                    // Registers the tap and long-press ids that messageCallback later checks.
                    AssistantIcon_.SetTapCallback((uint)ICON_TAP_ID);
                }
                AssistantIcon_.SetLongPressCallback((uint)ICON_LONGTAP_ID);

                // The help text for collecting is shown only when the manager reports table items;
                // otherwise the help line is cleared.
                if (ItemManager_.GetTableItemNum() > 0)
                {
                    sendMessageScreen(screenMyPage.eReceiveMessage.HelpMessage, SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 355));
                }
                else
                {
                    sendMessageScreen(screenMyPage.eReceiveMessage.HelpMessage, string.Empty);
                }
                step_ = eStep.Wait;
                break;
            case eStep.Wait:
                // WaitProc may move step_ to EndNetInit; the piles are still updated for this
                // frame.
                WaitProc();
                ItemManager_.Update();
                break;
            case eStep.EndNetInit:
                // Collected indices are sent in one request; with none collected the network step
                // is skipped.
                if (GetItemList_.Count > 0)
                {
                    GameManager.getScreenResident().getIndicator().setDisp(true);
                    NetGetItem_ = new INetReqBases_addItems(GetItemList_);
                    step_ = eStep.EndNetWait;
                }
                else
                {
                    step_ = eStep.OutInit;
                }
                break;
            case eStep.EndNetWait:
                if (NetGetItem_.isEnd())
                {
                    GameManager.getScreenResident().getIndicator().setDisp(false);
                    // A failed or cancelled request still leaves the page, without merging
                    // anything into the local item list.
                    if (NetGetItem_.isError() || NetGetItem_.isCanceled())
                    {
                        step_ = eStep.OutInit;
                        break;
                    }

                    List<INetReqMypages_getAsyncMypageData.SItem> getList;
                    getList = (List<INetReqMypages_getAsyncMypageData.SItem>)sendMessageScreen(screenMyPage.eReceiveMessage.GetItemList);
                    // Merges returned items by item_id: a match has its amount replaced with the
                    // server's value rather than added to, and an unknown id is appended. For
                    // example, a local amount of 3 and a returned amount of 5 leave 5.
                    if (NetGetItem_._data.items != null)
                    {
                        for (int i = 0; i < NetGetItem_._data.items.Count; i++)
                        {
                            bool flag = false;
                            for (int j = 0; j < getList.Count; j++)
                            {
                                if (getList[j].item_id == NetGetItem_._data.items[i].item_id)
                                {
                                    getList[j].amount = NetGetItem_._data.items[i].amount;
                                    flag = true;
                                }
                            }
                            if (flag == false)
                            {
                                getList.Add(NetGetItem_._data.items[i]);
                            }
                        }
                        sendMessageScreen(screenMyPage.eReceiveMessage.SetItemList, getList);
                        sendMessageScreen(screenMyPage.eReceiveMessage.CollectItemFormation);
                    }

                    //お金の通知　現状たまる処理じゃないと反映されない
                    if (NetGetItem_._data.money != 0)
                    {
                        // A nonzero money value from the response is written to both the displayed
                        // parameter and the stored player data.
                        sendMessageScreen(screenMyPage.eReceiveMessage.SetParameterMoney, NetGetItem_._data.money);
                        sendMessageScreen(screenMyPage.eReceiveMessage.SetPlayerDataMoney, NetGetItem_._data.money);
                    }
                    
                    step_ = eStep.OutInit;
                }
                break;
            case eStep.OutInit:
                // The piles are released before the fade-out starts; release() checks for null, so
                // nulling the field here keeps it from releasing them a second time.
                ItemManager_.release();
                ItemManager_ = null;
                // Only the full exit plays the title-out and fade-in clips; CharacterOnly goes
                // straight to BgFadeIn in the Out step.
                if (EndFadeType_ == eEndFadeType.All)
                {
                    getManageGameObject((int)EUiObject.Title_bh_top).GetComponent<Animation>().Play("ui_13_bh_title_out");
                    getManageGameObject((int)EUiObject.UI_13_boar_hat_fade).GetComponent<Animation>().Play("ui_13_bh_fade_in");
                    getManageGameObject((int)EUiObject.UI_13_boar_hat_fade).GetComponent<Animation>()["ui_13_bh_fade_in"].speed = PUB_FADE_SPEED;
                }
                step_ = eStep.Out;
                break;
            case eStep.Out:
                // Full exit: waits for both clips, hides the three UI roots, rewinds the overlay
                // with its fade-out clip and fades the crowd sound out over PUB_FADE_SPEED.
                if (EndFadeType_ == eEndFadeType.All)
                {
                    if (getManageGameObject((int)EUiObject.Title_bh_top).animation.isPlaying == true)
                    {
                        break;
                    }
                    if (getManageGameObject((int)EUiObject.UI_13_boar_hat_fade).animation.isPlaying == true)
                    {
                        break;
                    }
                    getManageGameObject((int)EUiObject.UI_13_boar_hat_back).SetActive(false);
                    getManageGameObject((int)EUiObject.UI_13_boar_hat_top).SetActive(false);
                    getManageGameObject((int)EUiObject.UI_13_boar_hat_fade).SetActive(false);
                    getManageGameObject((int)EUiObject.UI_13_boar_hat_fade).GetComponent<Animation>().Play("ui_13_bh_fade_out");
                    getManageGameObject((int)EUiObject.UI_13_boar_hat_fade).GetComponent<Animation>()["ui_13_bh_fade_out"].speed = PUB_FADE_SPEED;
                    if (pubSound_ != uint.MaxValue)
                    {
                        GameManager.stopSe(pubSound_, PUB_FADE_SPEED);
                    }
                    step_ = eStep.EndWait;
                }
                else
                {
                    // CharacterOnly exit: BgFadeIn returns EndWait once the background alpha
                    // reaches 1, and the current step until then.
                    step_ = BgFadeIn();
                }
                break;
            case eStep.EndWait:
                // Holds until the overlay clip ends so the category change does not cut the fade
                // short.
                if (getManageGameObject((int)EUiObject.UI_13_boar_hat_fade).animation.isPlaying == true)
                {
                    break;
                }

                // Back returns to the home category; each pub section opens its category and
                // re-enables the Pub shortcut once. None, which a forced close leaves, changes
                // nothing.
                switch (selectButton_)
                {
                    case eButtonLocalId.Back:
                        sendMessageScreen(screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Home);
                        break;
                    case eButtonLocalId.Assistant:
                        sendMessageScreen(screenPub.eReceiveMessage.ChangeCategory, screenPub.eCategory.Assistant);
                        sendMessageScreen(screenMyPage.eReceiveMessage.SetOnceShortcutEnable, screenMyPage.eShortcut.Pub);
                        break;
                    case eButtonLocalId.Strengthening:
                        sendMessageScreen(screenPub.eReceiveMessage.ChangeCategory, screenPub.eCategory.Strengthening);
                        sendMessageScreen(screenMyPage.eReceiveMessage.SetOnceShortcutEnable, screenMyPage.eShortcut.Pub);
                        break;
                    case eButtonLocalId.Craftman:
                        sendMessageScreen(screenPub.eReceiveMessage.ChangeCategory, screenPub.eCategory.Craftsman);
                        sendMessageScreen(screenMyPage.eReceiveMessage.SetOnceShortcutEnable, screenMyPage.eShortcut.Pub);
                        break;
                    case eButtonLocalId.Cock:
                        sendMessageScreen(screenPub.eReceiveMessage.ChangeCategory, screenPub.eCategory.Cock);
                        sendMessageScreen(screenMyPage.eReceiveMessage.SetOnceShortcutEnable, screenMyPage.eShortcut.Pub);
                        break;
                }
                step_ = eStep.End;
                break;
            case eStep.End:
                // End is the resting step: the crowd sound is stopped again each frame while its
                // handle is set, and IsClose reports true.
                if (pubSound_ != uint.MaxValue)
                {
                    GameManager.stopSe(pubSound_, PUB_FADE_SPEED);
                }
                break;
            case eStep.ErrorDialog:
                step_ = ErrorDialogProc();
                break;

        }//.. switch()
    }

    /// prepareDraw.
    public override void prepareDraw()
    {
        base.prepareDraw();
    }//.. override void prepareDraw()

    /// prepareProg.
    public override void prepareProg()
    {
        base.prepareProg();
    }//.. override void prepareProg()

    /// Genaration execution judgment.
    public override bool dead()
    {
        return base.dead();
    }//.. override bool dead()

    /// 開放.
    public override void release()
    {
        // フェードアウト始まるよりも先にやると綺麗に消えない
        if (EndFadeType_ == eEndFadeType.All)
        {
            // Only the full exit hides the page here; CharacterOnly leaves the character and
            // background visible for the next category.
            setActiveFlag(false);
        }

        // voiceHandle_ is a uint, so this is true for any nonzero handle.
        if(0 < voiceHandle_)
        {
            SystemManager.getSoundManager().StopVoice(voiceHandle_, PUB_FADE_SPEED);
        }

        // Visitor textures are released only if they were requested, since VisitorPngList_ is
        // created in LoadVisitorImage.
        ResourceManager.release(AssistantPng_, true);
        if (VisitorPngList_ != null)
        {
            for (int i = 0; i < VisitorPngList_.Count; i++)
            {
                ResourceManager.release(VisitorPngList_[i], true);
            }
        }
        if (ItemManager_ != null)
        {
            ItemManager_.release();
            ItemManager_ = null;
        }

        // なんか戻している時にレンズ飛びが起きているのでどこからかカメラ情報を変更しているとおもわれる
        GameObject model = object3dPubModel;
        // Restores the layer and scale saved in initialize, undoing the forced unit scale.
        if (model != null)
        {
            model.layer = OrgLyaerID_;
            model.transform.localScale = OrgScale_;
        }

        base.release();
    } //.. release()

    /// ボタンメッセージ受信.
    /// Parameter1 : パラメータ.
    public override bool sendButtonMessage(InputReceiveParam pParam)
    {
        // Buttons are handled only in the Wait step; at any other step every message goes to the
        // base class.
        if (step_ == eStep.Wait)
        {
            bool is_outer_sound = false;
            // Back plays the cancel sound, records Back, and still falls through to the base
            // handler; every other pub button plays the start sound, records its id and is
            // consumed.
            if ((int)eButtonUniqueId.Pub == pParam.iId_)
            {
                eButtonLocalId id = (eButtonLocalId)pParam.iLocalId_;
                switch (id)
                {
                    case eButtonLocalId.Back:
                        is_outer_sound = true;
                        GameManager.playSe(GameManager.eSeType.SeType_Cancel);
                        break;
                }
                if (is_outer_sound == false)
                {
                    GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
                }
                selectButton_ = (eButtonLocalId)pParam.iLocalId_;
                if (is_outer_sound == false)
                {
                    return true;
                }
            }
            else if (pParam.iId_ == (int)eButtonUniqueId.System)
            {
                // The system Back button is consumed here and treated as the pub Back button.
                eButtonSystemLocalId localId = (eButtonSystemLocalId)pParam.iLocalId_;
                switch (localId)
                {
                    case eButtonSystemLocalId.Back:
                        GameManager.playSe(GameManager.eSeType.SeType_Cancel);
                        selectButton_ = eButtonLocalId.Back;
                        return true;
                }
            }
        }

        // Reached for non-Wait steps, for other button groups, and for pub Back.
        return base.sendButtonMessage(pParam);
    }//.. sendButtonMessage()

    /// メッセージ受信.
    /// Parameter1 : メッセージ.
    /// Parameter2 : パラメータリスト.
    public override object messageCallback(object message, object[] args)
    {
        // Icon ids arrive boxed as uint and are compared as int against the ICON_* constants.
        if (message is UnitIcon.eMessage)
        {
            uint id = (uint)args[0];
            int localId = (int)id;

            switch ((UnitIcon.eMessage)message)
            {
                case UnitIcon.eMessage.OnTap:
                    // A tap needs an assigned assistant (seq id above -1); it stops any voice
                    // still playing and plays a random line from the unit's pig_base list.
                    // Random.Range(0, n) on ints returns 0 to n-1.
                    if (ICON_TAP_ID <= localId && (-1 < NetPigBaseData_.weiter_unit_seq_id))
                    {
                        INetReqMypages_getAsyncMypageData.SUnit unit = UnitListSearch(NetPigBaseData_.weiter_unit_seq_id);
                        List<int> voiceList = new List<int>();
                        // With no unit or no voice master the list stays empty, so nothing plays,
                        // but a voice still playing is stopped.
                        MessageData.UnitVoiceMaster master = (unit != null) ? GameManager.getUnitVoiceMaster(unit.unit_id) : null;
                        if (master != null)
                        {
                            voiceList = master.pig_base;
                        }
                        if (0 < voiceHandle_)
                        {
                            SystemManager.getSoundManager().StopVoice(voiceHandle_, PUB_FADE_SPEED);
                        }
                        if (voiceList.Count > 0)
                        {
                            voiceHandle_ = SystemManager.getSoundManager().PlayVoice(voiceList[UnityEngine.Random.Range(0, voiceList.Count)]);
                        }
                    }
                    return null;
                case UnitIcon.eMessage.OnLongPress:
                    // A long press opens the unit detail for the assistant's seq id.
                    if (ICON_LONGTAP_ID <= localId && (-1 < NetPigBaseData_.weiter_unit_seq_id))
                    {
                        GameManager.playSe(GameManager.eSeType.SeType_DecisionM);
                        sendMessageScreen(screenMyPage.eReceiveMessage.CreateInfoCharacterParam, screenMyPage.CreateInfoCharacterParam.Create(NetPigBaseData_.weiter_unit_seq_id, false));
                        DebugLog.Print("Opne UnitDetail Window : unit_seq_id = " + NetPigBaseData_.weiter_unit_seq_id + "\n");
                    }
                    return null;
            }
        }
        else if (message is screenPub.eSendMessage)
        {
            switch ((screenPub.eSendMessage)message)
            {
                case screenPub.eSendMessage.Close:	/// 強制的な画面終了、戻りなし
                    // The flag is read in WaitProc, so a close takes effect only once the page has
                    // reached the wait step.
                    ForceClose_ = true;
                    return null;
                case screenPub.eSendMessage.IsClose:	/// ビジター画面が発動してよいかどうかの判定
                    // Reports true only once update() has reached End.
                    return step_ == eStep.End;
                case screenPub.eSendMessage.NetUpdate:	/// ネットで更新データ確認があった場合(他ゲストと同じタイミングで発動してしまうのを防ぐ) 今はなにもしない
                    return null;
            }
        }

        // A warning dialog, if present, gets the message first; a non-null reply from it is
        // returned as is.
        if (m_WarningDialog != null)
        {
            object result = m_WarningDialog.messageCallback(message, args);
            if (result != null)
            {
                return result;
            }
        }

        return base.messageCallback(message, args);
    }//.. override object messageCallback()

    void WaitProc()
    {
        // ePhase has the single value WaitProc, so this always runs WaitMainProc.
        switch (phase_)
        {
            case ePhase.WaitProc:
                WaitMainProc();
                break;
        }
        // A forced close is checked after the button handling and overrides any step WaitMainProc
        // picked.
        if (ForceClose_)
        {
            step_ = eStep.EndNetInit;
        }
    }//.. void WaitProc()

    void WaitMainProc()
    {
        // Moves to the exit flow as soon as a button is recorded and sets how the page fades; Back
        // keeps the All value set in initialize. selectButton_ is not cleared, so EndWait still
        // sees it.
        switch (selectButton_)
        {
            case eButtonLocalId.Back:
                step_ = eStep.EndNetInit;
                break;
            case eButtonLocalId.Assistant:
                EndFadeType_ = eEndFadeType.CharacterOnly;
                step_ = eStep.EndNetInit;
                break;
            case eButtonLocalId.Strengthening:
                EndFadeType_ = eEndFadeType.CharacterOnly;
                step_ = eStep.EndNetInit;
                break;
            case eButtonLocalId.Craftman:
                EndFadeType_ = eEndFadeType.All;
                step_ = eStep.EndNetInit;
                break;
            case eButtonLocalId.Cock:
                EndFadeType_ = eEndFadeType.All;
                step_ = eStep.EndNetInit;
                break;
        }

        //キャラクター詳細の間はボタン処理しない
        if ((int)sendMessageScreen(screenMyPage.eReceiveMessage.IsInfoCharacter) != 1)
        {
            // Pile touches are ignored while the character detail view is open.
            GetItemProc();
        }

    }

    /// <summary>
    /// Turns a touch on a coin pile into collected items: it maps the hit collider's name to a pile
    /// number 0–4, collects that pile and records the returned table indices.
    /// </summary>
    void GetItemProc()
    {
        //チュートリアルの説明中は押せないようにする
        if (GameManager.getScreenTutorialId() != 0)
        {
            // Input is blocked only while a tutorial screen exists and reports an active tutorial.
            screenTutorial screenTutorial = GameManager.getScreenTutorial();
            if (screenTutorial != null)
            {
                if (screenTutorial.IsTutorial() == true)
                {
                    return;
                }
            }
        }

        //通知が上がった場合はアイテムの回収をしないようにする
        if((bool)sendMessageScreen(screenMyPage.eReceiveMessage.IsNoticeDialog))
        {
            return;
        }

        // フリック等により最後に生成したアイテムが届く前に、画面を閉じた場合の不正を防ぐ。
        InputManager input = SystemManager.getInputManager();
        if (input != null)
        {
            // When a release is seen while touch is enabled, touch is disabled and this frame is
            // dropped; the next frame re-enables it before checking for a new press.
            if (input.isTouchEnable() && 0 < input.isRelease())
            {
                input.setTouchDisable();
                return;
            }
            input.setTouchEnable();
            if (1 < input.isTrigger())
            {
                Vector3 pos;
                pos = new Vector3();
                pos.x = input.getTouchPosition().x;
                // The touch y is flipped against Screen.height before the ray is cast from the UI
                // camera.
                pos.y = (Screen.height - input.getTouchPosition().y);
                pos.z = 0.0f;
                // Camera.current is set to the UI camera so the ray uses that camera's projection.
                Camera.SetupCurrent(getManageGameObject((int)EUiObject.UI_13_Camera).GetComponent<Camera>());
                Ray ray = Camera.current.ScreenPointToRay(pos);
                RaycastHit hitObject;
                hitObject = new RaycastHit();
                if (Physics.Raycast(ray, out hitObject))
                {
                    GameObject go;
                    go = hitObject.collider.gameObject;
                    int pileNo = -1;
                    List<int> getList = null;

                    // Only the five touch collider names map to piles; any other hit leaves pileNo
                    // at -1 and nothing is collected.
                    switch (go.name)
                    {
                        case "touch_bh_coin00":
                            pileNo = 0;
                            break;
                        case "touch_bh_coin01":
                            pileNo = 1;
                            break;
                        case "touch_bh_coin02":
                            pileNo = 2;
                            break;
                        case "touch_bh_coin03":
                            pileNo = 3;
                            break;
                        case "touch_bh_coin04":
                            pileNo = 4;
                            break;
                    }
                    if (pileNo >= 0)
                    {
                        getList = ItemManager_.CollectStart(pileNo);
                        UpdateGetItemList(getList);
                        // The first collection in a visit resets the power-up data timer; the flag
                        // keeps later piles from repeating it.
                        if (!m_powerUpNetResetFlag)
                        {
                            sendMessageScreen(screenMyPage.eReceiveMessage.ResetPubPowerUpDataValidTimer);
                            m_powerUpNetResetFlag = true;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Records each collected table index and nulls its entry in NetTableItems_, so an index
    /// reported twice is added only once.
    /// </summary>
    void UpdateGetItemList(List<int> GetList)
    {
        for (int i = 0; i < GetList.Count; i++)
        {
            int tableId = GetList[i];
            if (NetTableItems_[tableId] != null)
            {
                GetItemList_.Add(tableId);

                // Money entries are credited locally at once: for example, current money 500 plus
                // an entry amount of 120 sets both the displayed and the stored value to 620.
                if (GlobalWork.GetMasterTblUniqueID(NetTableItems_[tableId].item_id) == GlobalWork.MasterTblUniqueID.Money)
                {
                    INetReqMypages_getSyncMypageData.SPlayerData playerData
                        = (INetReqMypages_getSyncMypageData.SPlayerData)sendMessageScreen(screenMyPage.eReceiveMessage.GetPlayerData);
                    int nowMoney = playerData.money;
                    int nextMoney = nowMoney + NetTableItems_[tableId].amount;
                    // マイ式で回収しても得ているお金がマイページに反映されないので処理を追加
                    sendMessageScreen(screenMyPage.eReceiveMessage.SetParameterMoney, nextMoney);
                    sendMessageScreen(screenMyPage.eReceiveMessage.SetPlayerDataMoney, nextMoney);
                }
                NetTableItems_[tableId] = null;
            }
        }
    }

    /// <summary>
    /// Returns null for a negative id (no assistant) or when no unit in the screen's list has that
    /// seq id; the search is linear.
    /// </summary>
    INetReqMypages_getAsyncMypageData.SUnit UnitListSearch(long search_id)
    {
        if (search_id < 0)
        {
            return null;
        }
        List<INetReqMypages_getAsyncMypageData.SUnit> unitList
            = (List<INetReqMypages_getAsyncMypageData.SUnit>)sendMessageScreen(screenMyPage.eReceiveMessage.GetUnitList);
        foreach (INetReqMypages_getAsyncMypageData.SUnit unit in unitList)
        {
            if (unit.unit_seq_id == search_id)
            {
                return unit;
            }
        }
        return null;
    }

    void LoadAssistantImage()
    {
        INetReqMypages_getAsyncMypageData.SUnit unit = UnitListSearch(NetPigBaseData_.weiter_unit_seq_id);
        // With no unit found, image number 0 is requested.
        string resource = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_CharaUnitPng, (unit == null) ? 0 : unit.image_no);
        // The assistant texture goes through the cached request, unlike the visitor and item
        // textures below.
        AssistantPng_ = ResourceManager.requestLoadCache(resource, EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE);
    }

    /// <summary>
    /// Polled each frame in the Load step.
    /// </summary>
    bool isLoadedAssistantImage()
    {
        return ResourceManager.isLoaded(AssistantPng_);
    }

    /// <summary>
    /// Builds the assistant icon under Icn_chara_topmain, taking size and depth from that widget so
    /// it fills the placeholder.
    /// </summary>
    void InitAssistantIcon()
    {
        INetReqMypages_getAsyncMypageData.SUnit unit = UnitListSearch(NetPigBaseData_.weiter_unit_seq_id);
        GameObject go = getManageGameObject((int)EUiObject.Icn_chara_topmain);
        UIWidget widget = go.GetComponent<UIWidget>();
        UnitIcon icon = new UnitIcon();
        icon.parentObject = go;
        addObject(icon);
        icon.SetTexture(AssistantPng_);
        icon.setScale(new Vector3(widget.width, widget.height, 1.0f));
        icon.setDepthVal(widget.depth);
        icon.SetAppend(DataList.eAppendType.None);
        icon.SetMark(DataList.eMarkType.Manager);
        // With a unit, its data and boost are shown; without one, the icon is blanked to an empty
        // slot with no mark, text or rarity.
        if (unit != null)
        {
            icon.SetUnitData(unit, "", "");
            icon.SetBoost(unit.unit_id);
        }
        else
        {
            icon.SetUpperText("");
            icon.SetUnderText("");
            icon.SetUpperTextCount(0);
            icon.SetUnderTextCount(0);
            icon.SetRarity(0);
            icon.SetMark(DataList.eMarkType.None);
            icon.SetAppend(DataList.eAppendType.None);
            icon.SetCategory(DataList.eCategory.Empty);
            icon.SetBoostFlag(false);
        }
        AssistantIcon_ = icon;
    }

    /// <summary>
    /// Requests all VISITOR_MAX (20) visitor textures up front, whatever the guest count, so any
    /// slot can be chosen later.
    /// </summary>
    void LoadVisitorImage()
    {
        VisitorPngList_ = new List<uint>();
        for (int i = 0; i < VISITOR_MAX; i++)
        {
            // Slot i always uses resource number i + 60001, so each slot has a fixed image.
            string resource = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_CharaVisitorPng, (i + 60001));
            VisitorPngList_.Add(ResourceManager.requestLoad(resource, EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE));
        }
    }

    /// <summary>
    /// True only when every requested visitor texture is loaded.
    /// </summary>
    bool isLoadedVisitorImage()
    {
        foreach (uint visitor in VisitorPngList_)
        {
            if (!ResourceManager.isLoaded(visitor))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Assigns each slot's texture and hides it, then shows a random subset of distinct slots, each
    /// with an objectPubVisitor component added.
    /// </summary>
    void InitVisitorImage()
    {
        for (int i = 0; i < VISITOR_MAX; i++)
        {
            GameObject go = getManageGameObject((int)EUiObject.VisitorA00 + i);
            if (go != null)
            {
                UITexture texture = go.GetComponent<UITexture>();
                texture.mainTexture = ResourceManager.getTexture(VisitorPngList_[i]);
            }
            go.SetActive(false);
        }

        List<int> indexList = new List<int>();
        for (int i = 0; i < VISITOR_MAX; i++)
        {
            indexList.Add(i);
        }

        // The integer Random.Range excludes its upper bound, so the +1 makes guest_max reachable:
        // with a min of 3 and a max of 5 the count is 3, 4 or 5.
        int memberCount = UnityEngine.Random.Range(NetPigBaseData_.guest_min, NetPigBaseData_.guest_max + 1 /* maxは含まれないため */);
        for (int i = 0; i < memberCount; i++)
        {
            // Each chosen index is removed from the pool so no slot is picked twice; this holds
            // only while memberCount is at most VISITOR_MAX.
            int index = indexList[UnityEngine.Random.Range(0, indexList.Count)];
            indexList.Remove(index);
            GameObject visitor = getManageGameObject((int)EUiObject.VisitorA00 + index);
            visitor.AddComponent<objectPubVisitor>();
            visitor.SetActive(true);
        }
        guestNum_ = memberCount;
    }

    /// <summary>
    /// Requests the drop and material prefabs, then one texture per distinct image number among the
    /// table entries of the Item category.
    /// </summary>
    void LoadItemImage()
    {
        ItemGimmickData_ = new PubGimmickData();
        // ドロップ予定のアイコン生成
        ItemGimmickData_.dropId = ResourceManager.requestLoad(GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.GimmicPrefab, 0), EResourceDataType.PREFAB, EResourceLocation.OVER_RIDE);
        ItemGimmickData_.materialId = ResourceManager.requestLoad(GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.GimmicPrefab, 3), EResourceDataType.PREFAB, EResourceLocation.OVER_RIDE);
        // Null entries and entries outside the Item category, such as money, get no texture.
        for (int i = 0; i < NetTableItems_.Count; i++)
        {
            if (NetTableItems_[i] != null)
            {
                // The ContainsKey check keeps entries that share an image number to a single load.
                if (
                    (GlobalWork.GetMasterTblUniqueID(NetTableItems_[i].item_id) == GlobalWork.MasterTblUniqueID.Item) &&
                    (ItemGimmickData_.materialImageId.ContainsKey(NetTableItems_[i].image_no) == false)
                    )
                {
                    uint mat = ResourceManager.requestLoad(GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_ItemPng, NetTableItems_[i].image_no), EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE);
                    ItemGimmickData_.materialImageId.Add(NetTableItems_[i].image_no, mat);
                }
            }
        }
    }
    
    /// <summary>
    /// True when every item texture and both prefabs are loaded.
    /// </summary>
    bool isLoadedItemImage()
    {
        foreach (KeyValuePair<int, uint> data in ItemGimmickData_.materialImageId)
        {
            uint id = data.Value;
            // Handles equal to 0 are skipped.
            if(0 < id)
            {
                if (!ResourceManager.isLoaded(id))
                {
                    return false;
                }
            }
        }

        if (!ResourceManager.isLoaded(ItemGimmickData_.dropId))
        {
            return false;
        }
        if (!ResourceManager.isLoaded(ItemGimmickData_.materialId))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Computes item positions: each pile's base is its pos object plus its touch object. Every row
    /// then moves down 10 and back 5 from the row before, and rows alternate 3 and 4 items.
    /// </summary>
    void InitItemPosList()
    {
        // The five entries limit ItemManager_.TableNum to at most 5, since i indexes these arrays.
        int[] pos = 
            { 
                (int)EUiObject.Pos_bh_topmain00, (int)EUiObject.Pos_bh_topmain01,   //  0～ 1 1層
                (int)EUiObject.Pos_bh_topmain02, (int)EUiObject.Pos_bh_topmain03,   //  2～ 3 2層
                (int)EUiObject.Pos_bh_topmain04                                     //  4    3層
            };
        int[] offset =
            {
                (int)EUiObject.Touch_bh_coin00, (int)EUiObject.Touch_bh_coin01,   //  0～ 1 
                (int)EUiObject.Touch_bh_coin02, (int)EUiObject.Touch_bh_coin03,   //  2～ 3 
                (int)EUiObject.Touch_bh_coin04                                     //  4
            };
        // p walks the Item objects in order and is not reset per pile, so pile 1's first row uses
        // the slot after pile 0's last.
        if (NetTableItems_ != null)
        {
            int p = (int)EUiObject.ItemA00;
            for (int i = 0; i < ItemManager_.TableNum; i++)
            {

                Vector3 p1 = getManageGameObject(pos[i]).transform.localPosition;
                Vector3 p2 = getManageGameObject(offset[i]).transform.localPosition;
                p1 += p2;
                for (int j = 0; j < ItemManager_.LineNum; j++)
                {
                    // The shift adds up per row: row 0 sits at base + (0,-10,5), row 1 at base +
                    // (0,-20,10).
                    p1 += (new Vector3(0, -10, 5));
                    int nMaxNumber = (j % 2 == 0) ? 3 : 4;
                    for (int m = 0; m < nMaxNumber; m++)
                    {
                        // Each item is its slot object's local position plus the row offset,
                        // lowered a further 8 on y.
                        Vector3 ItemPos = getManageGameObject(p).transform.localPosition + p1;
                        ItemPos.y = ItemPos.y - 8;
                        ItemPosList_.Add(ItemPos);
                        p++;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Raises the background alpha each call and returns EndWait once it has reached 1, so the Out
    /// step repeats it frame by frame. Bh_bg01 gets the alpha before the first increment and
    /// Bh_fade half the value after it. From 0, the first call sets the background to 0, the fade
    /// to 0.05, and leaves BgAlpha_ at 0.2.
    /// </summary>
    eStep BgFadeIn()
    {
        // Returns the current step until the alpha reaches 1, so Out runs again next frame.
        eStep ret = step_;
        GameObject go = getManageGameObject((int)EUiObject.Bh_bg01);
        go.SetActive(true);
        UIWidget widget = go.GetComponent<UIWidget>();
        widget.alpha = BgAlpha_;
        if (BgAlpha_ < 1.0f)
        {
            BgAlpha_ += 0.1f;
        }
        else
        {
            BgAlpha_ = 1.0f;
            ret = eStep.EndWait;
        }

        go = getManageGameObject((int)EUiObject.Bh_fade);
        go.SetActive(true);
        widget = go.GetComponent<UIWidget>();
        // The overlay goes only to half opacity, its alpha being half of BgAlpha_.
        widget.alpha = BgAlpha_ / 2;
        if (BgAlpha_ < 1.0f)
        {
            BgAlpha_ += 0.1f;
        }
        else
        {
            BgAlpha_ = 1.0f;
            ret = eStep.EndWait;
        }

        return ret;
    }

    bool isItemOver()
    {
        m_WarningDialog = new objectWarningDialog();
        addObject(m_WarningDialog);
        m_WarningDialog.Init(2, getScreenId());
        if (m_WarningDialog.Create())
        {
            return true;
        }
        else
        {
            m_WarningDialog.requestDead();
            m_WarningDialog = null;
        }
        return false;
    }

    eStep ErrorDialogProc()
    {
        eStep next = step_;
        if (m_WarningDialog != null)
        {
            switch (m_WarningDialog.GetResult())
            {
                case objectWarningDialog.eResult.Back:
                    DebugLog.PrintError("param error");
                    next = eStep.Wait;
                    break;
                case objectWarningDialog.eResult.GoHome:
                    DebugLog.PrintError("param error");
                    next = eStep.Wait;
                    break;
                case objectWarningDialog.eResult.GoItem:
                    sendMessageScreen(screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Pub, 3);
                    next = eStep.End;
                    break;
                case objectWarningDialog.eResult.GoPub:
                    sendMessageScreen(screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Pub);
                    next = eStep.End;
                    break;
                case objectWarningDialog.eResult.GoShop:
                    sendMessageScreen(screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Shop);
                    next = eStep.End;
                    break;
                case objectWarningDialog.eResult.GoUnit:
                    sendMessageScreen(screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Unit);
                    next = eStep.End;
                    break;
            }
        }
        return next;
    }

    // Shortcut可能に設定
    void setShortcutEnable()
    {
        // Enables shortcut values 0 to 6 once each, except Pub. It then clears the auto-change
        // wait set in initialize.
        for (int i = 0; i < 7; i++)
        {
            screenMyPage.eShortcut shortcut = (screenMyPage.eShortcut)i;
            if (shortcut == screenMyPage.eShortcut.Pub)
            {
                // ポブは除外（押しても表示が変わらないので押下時に処理がかかるのが違和感になる
                continue;
            }
            sendMessageScreen(screenMyPage.eReceiveMessage.SetOnceShortcutEnable, shortcut);
        }
        sendMessageScreen(screenMyPage.eReceiveMessage.ResetAutoChangeShortcutWait);
    }
}
