/*
 * Drives the quest confirmation panel. It lays out one scrollable panel per party deck and shows
 * the chosen quest, its bonus event text and the item formation. A per-frame phase machine plays
 * the in and out animations, hands off to the shared party and item editors, asks for confirmation
 * when the quest has a departure condition, and sends the quest decision request before switching
 * to the game category. initialize must run before update, because update relies on the scroll
 * control, party panels, camera and bonus data it creates. Button presses and incoming messages
 * only set selectButton_ or forceClose_, which update reads on a later frame to choose the next
 * phase. Decks, units, items, supporter and quest are pulled on demand through sendMessageScreen;
 * only the player data (cached on first use) and the equipment list (read once in initialize) are
 * kept here.
 */
using UnityEngine;
using System.Collections.Generic;


public class objectQuestConfirm : Base2DObject {

    #region 定数
    // スクロールの慣性
    private const float MOMENTUM_AMOUNT = 63.0f;
    // スクロールの戻る力
    private const int SCROLL_SPRING_STRENGTH = 18;
    // スクロールの止まる速さ
    private const float SCROLL_STOP_SPEED = 6.0f;

    /// <summary>
    /// NGUI colour markup prefixes for the item count text. extractionItemIcon wraps each count as
    /// prefix + number + "[-]", using ITEM_NOT_MAX_COLOR while the amount is below its maximum and
    /// ITEM_MAX_COLOR otherwise.
    /// </summary>
    private const string ITEM_MAX_COLOR = "[ffffff]";
    private const string ITEM_NOT_MAX_COLOR = "[ff0000]";

    // パーティ表示に必要なキャラクタ数
    public const int NUM_MY_CHARA = 4;
    public const int NUM_FRIEND_CHARA = 1;
    /// <summary>
    /// Counts every unit place getCost walks: 4 own places, 1 supporter place and 2 sub places, so
    /// places 0 to 6. C# allows NUM_SUB_CHARA here even though it is declared further down, because
    /// constant values do not depend on declaration order.
    /// </summary>
    public const int NUM_CHARA = NUM_MY_CHARA + NUM_FRIEND_CHARA + NUM_SUB_CHARA;
    // サポーターのキャラクタ番号
    public const int SUPPORTER_PLACE = 4;

    // アイテム表示に必要なキャラクタ数
    public const int NUM_ITEM = 5;

    // パーティー表示に使用するアイコンのdepth
    public const int CHARA_ICON_DEPTH = 20;
    // サブパーティ表示に必要なキャラクタ数
    public const int NUM_SUB_CHARA = 2;
    // サブパーティの場所番号
    public const int SUB_PLACE = 5;
    /// <summary>
    /// Sub places are 5 and 6, right after SUPPORTER_PLACE 4, so places 0..6 run own, supporter,
    /// then sub.
    /// </summary>
    public const int SUB_PLACE_NO2 = SUB_PLACE+1;
    #endregion
    #region フィールド
    // NGUI 使用する ui のパーツ
    private UseUi m_UseUi;
    // アニメーション用配列
    private static readonly string[] LampSpriteName = new string[] {
        "lamp-base",
        "lamp-effect"
    };

    /// <summary>
    /// Names of the managed UI objects passed to setupManageObjects. Position in this array is the
    /// index getManageGameObject takes, so each entry must stay at the position of its eUiObject
    /// value (arrow-l at 6 is ArrowLeft, page_rump_01 at 23 is Lamp0).
    /// </summary>
    private static readonly string[] szUiObjectName = new string[] {
        "ptlist_scroll_chk",    // 0
        "grid_chk",             // 1
        "ptlist_chk",           // 2
        "label_chk",            // 3
        "event_chk",            // 4
        "time_chk",             // 5
        "arrow-l",              // 6
        "arrow-r",              // 7
        "go-button_chk",        // 8
        "costover_chk",         // 9
        "title_chk",            // 10
        "visible_chk",          // 11
        "main_chk",             // 12
        "arrow_chk",            // 13
        "itlist_chk",           // 14
        "go-button_button",     // 15
        "ptlist-fm_button",     // 16
        "itlist-fm_button",     // 17
        "item-listA_Anim",      // 18
        "item-listB_Anim",      // 19
        "item-listC_Anim",      // 20
        "item-listD_Anim",      // 21
        "item-listE_Anim",      // 22
        "page_rump_01",         // 23
        "page_rump_02",         // 24
        "page_rump_03",         // 25
        "page_rump_04",         // 26
        "page_rump_05",         // 27
        "page_rump_06",         // 28
        "page_rump_07",         // 29
        "page_rump_08",         // 30
        "page_rump_09",         // 31
        "page_rump_10",         // 32
        "ptlist-bg_chk",        // 33
        "ptlist-fm_Label",      // 34
        "go-button_Label",      // 35
        "itlist-fm_Label",      // 36
    };

    /// <summary>
    /// Indexes into szUiObjectName; both must keep the same order, and Max equals the array length,
    /// 37. Code also does arithmetic on members, such as ItemCount00Anim + i and Lamp0 + i, so the
    /// item and lamp members must stay contiguous.
    /// </summary>
    private enum eUiObject {
        PartyListScroll,
        Grid,
        PartyList,
        QuestName,
        EventText,
        EventTime,
        ArrowLeft,
        ArrowRight,
        QuestStart,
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
        PartyEditText,
        GoText,
        ItemEditText,

        Max
    }

    /// <summary>
    /// Index into each ANIM_TBL entry: In selects the first clip name and Out the second.
    /// </summary>
    private enum Anim {
        In,
        Out,
    }

    /// <summary>
    /// Objects animated together on entering and leaving. playInAnimation and playOutAnimation play
    /// clip [Anim.In] or [Anim.Out] on every key. Only the Title object's clip is checked for
    /// completion, so the other clips are not waited on.
    /// </summary>
    private static readonly Dictionary<eUiObject, string[]> ANIM_TBL = new Dictionary<eUiObject, string[]> {
        { eUiObject.Title, new string[] {
            "ui_06_dpmission-in",
            "ui_06_dpmission-out"
        } },
        { eUiObject.MainBase, new string[] {
            "ui_06_check-in",
            "ui_06_check-out"
        } },
        { eUiObject.ArrowBase, new string[] {
            "ui_06_check-in",
            "ui_06_check-out"
        } },
        { eUiObject.ItemListAnim, new string[] {
            "ui_06_itlist-in",
            "ui_06_itlist-out"
        } },
        { eUiObject.GoButtonAnim, new string[] {
            "ui_06_check-button-in",
            "ui_06_check-button-out"
        } },
        { eUiObject.PartyEditButtonAnim, new string[] {
            "ui_06_check-button-in",
            "ui_06_check-button-out"
        } },
        { eUiObject.ItemEditButtonAnim, new string[] {
            "ui_06_check-button-in",
            "ui_06_check-button-out"
        } },
        { eUiObject.ItemCount00Anim, new string[] {
            "ui_06_iticon-in",
            "ui_06_iticon-out"
        } },
        { eUiObject.ItemCount01Anim, new string[] {
            "ui_06_iticon-in",
            "ui_06_iticon-out"
        } },
        { eUiObject.ItemCount02Anim, new string[] {
            "ui_06_iticon-in",
            "ui_06_iticon-out"
        } },
        { eUiObject.ItemCount03Anim, new string[] {
            "ui_06_iticon-in",
            "ui_06_iticon-out"
        } },
        { eUiObject.ItemCount04Anim, new string[] {
            "ui_06_iticon-in",
            "ui_06_iticon-out"
        } },
    };

    /// <summary>
    /// Component references resolved in extractionUI from the managed objects. The length of
    /// ItemIcons sets how many slots extractionItemIcon walks, and Lamps has one entry per party
    /// deck.
    /// </summary>
    public struct UseUi {
        public UILabel QuestName;
        public UILabel EventText;
        public UILabel EventTime;
        public UIButton pQuestStart;
        public GameObject pCostOver;
        public UILabel WarningText;
        public UILoadTexture[] ItemIcons;
        public UILabel[] ItemNums;
        public GameObject[] Lamps;
    }

    // ボタンのローカルid
    public enum eButtonLocalId {
        /// <summary>
        /// Local ids of this panel's buttons as delivered with iId_ 13 to sendButtonMessage: Back
        /// 19, PartyEdit 20, ArrowLeft 21, ArrowRight 22, ItemEdit 23, QuestStart 24. These values
        /// must match the ids the UI buttons send.
        /// </summary>
        Min = 19,           // 最低値
        Back = Min,
        PartyEdit,
        ArrowLeft,
        ArrowRight,
        ItemEdit,

        QuestStart,

        Max,                // 最大値
    }

    //表示状態
    private enum ePhase {
        /// <summary>
        /// The order of these values matters. update runs questBonusData_.update only while m_Phase
        /// &lt;= Run, which covers Init, In and Run, so a phase inserted before Run would also get
        /// that update.
        /// </summary>
        Init,
        In,
        Run,
        Out,
        PartyEdit,  // パーティ編集へ移行
        ItemEdit,   // アイテム編集へ移行
        ConditionDialog,
        Decide,
        LimitedEnd,
        Reset,  // 各編集から戻ってきた時
        End,
    }
    /// <summary>
    /// Current phase of the machine in update. Only update changes it; button and message handlers
    /// leave their requests in selectButton_ and forceClose_.
    /// </summary>
    private ePhase m_Phase;
    /// <summary>
    /// False while the current phase still has to run its entry branch. update clears it after each
    /// pass of its loop and sets it true once the phase stops changing, so each phase's entry
    /// branch runs once per entry and its waiting branch on later frames.
    /// </summary>
    private bool  m_phaseInit;

    // 通信クラス
    private INetReqQuests_decideQuest   m_BattleNet;

    /// <summary>
    /// Taken in the constructor so initialize can already use it for the help text and warning
    /// label.
    /// </summary>
    private MessageManager m_MessageMgr;

    /// <summary>
    /// Set by the Close message. Run then moves to Out, and Out ends in End without acting on the
    /// pressed button. Only Run and Out read it, so other phases finish their own work first.
    /// </summary>
    private bool forceClose_ = false;

    // 編集ボタン押したフラグ
    private enum eSelectButton {
        None,       // ボタン何も押していない
        Back,       // やめる
        PartyEdit,  // パーティ編集開始
        ArrowLeft,  // 左スクロール
        ArrowRight, // 右スクロール
        ItemEdit,   // アイテム編集開始
        QuestStart, // クエスト開始

        BackStory,
    }
    /// <summary>
    /// Last button accepted in Run, consumed by update. It is cleared on each entry to Run and
    /// after an arrow scroll, but kept through Out so Out can pick the follow-up phase. BackStory
    /// is set only by the LimitedEnd phase, never by a button.
    /// </summary>
    private eSelectButton selectButton_;

    // パーティーリスト
    private objectQuestConfirmPartyPanel[]  m_PartyList;
    // パーティー数
    private int NUM_PARTY = 4;

    // ScrollStop
    private UIScrollStop m_ScrollStop;
    // パーティーリスト上下
    private UIActiveControll    m_activeControll;
    /// <summary>
    /// Visibility controller on the Visible object; createPartyList registers each party panel with
    /// it together with the PartyBg widget.
    /// </summary>
    private UIActiveControll    activeControll_;

    // 確認ダイアログ
    private CommonDialog.Mediator dialog_;

    /// <summary>
    /// Makes OnReposition reset the scroll view for the first grid reposition only.
    /// </summary>
    private bool gridReposition_;
    // パーティーリストスクロール
    private UIScrollView        scrollView_;
    /// <summary>
    /// GameObject of the nearest Camera above this panel. It is deactivated when leaving for party
    /// edit, item edit or the quest decision, and reactivated in Reset.
    /// </summary>
    private GameObject          cameraObject_;

    // mypageデータキャッシュ
    private INetReqMypages_getSyncMypageData.SPlayerData playerDataCache_;


    /// <summary>
    /// Fills the event bonus labels; created in initializeAll and updated every frame during Init,
    /// In and Run.
    /// </summary>
    private questBonusData questBonusData_;

    // 装備リスト
    private Dictionary<long, INetReqMypages_getAsyncMypageData.SEquip> equipList_;
    #endregion

    #region プロパティ

    #endregion
    #region メソッド
    // コンストラクタ
    public objectQuestConfirm() {
        m_MessageMgr = SystemManager.getMessageManager();
    }

    /// <summary>
    /// Sets up the panel in an order the later steps depend on. The deck count is read before the
    /// scroll control and party panels that are sized by it. The party panels exist before
    /// extractionAll reads m_PartyList in extractionWarning. extractionUI runs before initializeAll
    /// writes to the labels it resolves. The panel is left hidden in phase Init with m_phaseInit
    /// false, so the first update runs Init's entry branch.
    /// </summary>
    public override void initialize() {
        base.initialize();

        // フォーメーションアイテムの情報取得しておく
        sendMessageScreen((object)screenMyPage.eReceiveMessage.CollectItemFormation);
        // The item formation is gathered first, then the equipment dictionary, keyed by equipment
        // seq id, is read. getSEquip looks up equipment ids in this dictionary.
        equipList_ = sendMessageScreen((object)screenMyPage.eReceiveMessage.GetEquipmentList) as Dictionary<long, INetReqMypages_getAsyncMypageData.SEquip>;

        // Deck count from the define data, or 1 if none. It sizes the scroll stops, the party
        // panels and the lamp array.
        NUM_PARTY = getPartyMax();

        setActiveFlag(true);

        setupManageObjects(szUiObjectName);

        m_ScrollStop = getManageGameObject((int)eUiObject.PartyListScroll).GetComponent<UIScrollStop>();
        // One stop per party deck, so the stop index from GetNowObjectIdCalc can be used directly
        // as a deck number.
        m_ScrollStop.m_NumScrollObject = NUM_PARTY;
        m_ScrollStop.m_StopSpeed = SCROLL_STOP_SPEED;            //スクロールの止まる速度設定.
        m_ScrollStop.SetSpringStrength(SCROLL_SPRING_STRENGTH);        //スクロールの戻る力設定.
        m_ScrollStop.SetMomentumAmount(MOMENTUM_AMOUNT);         //カーソルの掴み、リリース時スクロール慣性設定.

        // 初期ポジションへセット
        getManageGameObject((int)eUiObject.Title).animation.Stop();
        setManageObjectVisible((int)eUiObject.Title, false);
        // MainBase and ArrowBase are shifted along x by ten times the maximum screen width before
        // any in-animation has played.
        Utility.addPosGameObject(getManageGameObject((int)eUiObject.MainBase), SystemManager.getScreenWidthMax() * 10f, 0f, 0f);
        Utility.addPosGameObject(getManageGameObject((int)eUiObject.ArrowBase), SystemManager.getScreenWidthMax() * 10f, 0f, 0f);

       createPartyList();

       // オブジェクトの取得
        extractionUI();
        // Fills the fixed texts, quest name and bonus data. extractionAll then shows the item
        // slots and the cost warning for the current deck.
        initializeAll();
        extractionAll();
        
        UIGrid grid = getManageGameObject((int)eUiObject.Grid).GetComponent<UIGrid>();
        // When the grid lays out the party panels, OnReposition resets the scroll view once. NGUI
        // applies repositionNow on the grid's next update, by which time scrollView_ below is
        // assigned.
        grid.onReposition = OnReposition;
        grid.repositionNow = true;

        // ドラッグ設定
        GameObject panel = getManageGameObject((int)eUiObject.PartyListScroll);
        scrollView_ = panel.GetComponent<UIScrollView>();
        scrollView_.ResetPosition();

        // AR用カメラ取得
        cameraObject_ = NGUITools.FindInParents<Camera>(getGameObject()).gameObject;

        // アクティビティを無効に
        setInitializeActive(false);

        // コスト超えのものはいいよね？
        m_UseUi.WarningText.gameObject.SetActive(false);

        // 初期フェーズ
        m_Phase = ePhase.Init;
        // With m_phaseInit false, the first update runs Init's entry branch: it enables the
        // shortcut, jumps the scroll to the current deck and lights that deck's lamp.
        m_phaseInit = false;

        sendMessageScreen((object)screenMyPage.eReceiveMessage.HelpMessage, m_MessageMgr.getMessage(EResourceMessage.START_AUTO, 174));
    }
    /// <summary>
    /// Grid reposition callback. The first call resets the scroll view against the freshly laid-out
    /// panels; later calls do nothing because gridReposition_ stays true.
    /// </summary>
    private void OnReposition()
    {
        if(!gridReposition_)
        {
            scrollView_.ResetPosition();
            gridReposition_ = true;
        }
    }

    /*
     * オブジェクト初期化.
     */
    public override void _initialize(){
        base._initialize();
    }
    /// <summary>
    /// Accepts button input only in Run. It records the choice in selectButton_ and plays its
    /// sound, and leaves the phase change to update. It returns true when it consumed the press;
    /// otherwise the base handler decides. While the character info view is open, all input goes to
    /// the base handler.
    /// </summary>
    public override bool sendButtonMessage( InputReceiveParam pParam ){
        // The reply is unboxed directly as int, so the screen must answer IsInfoCharacter with an
        // int.
        if ((int)sendMessageScreen((object)screenMyPage.eReceiveMessage.IsInfoCharacter) == 1) {
            return base.sendButtonMessage(pParam);
        }
        //--------------------------------------------------
        // クエスト確認画面のボタン
        //--------------------------------------------------
        if (m_Phase == ePhase.Run) {
            // iId_ 13 carries this panel's own buttons with eButtonLocalId values; iId_ 1 carries
            // the system buttons.
            if (pParam.iId_ == 13) {
                // クエスト確認画面
                switch ((eButtonLocalId)pParam.iLocalId_) {
                    case eButtonLocalId.Back:
                        GameManager.playSe(GameManager.eSeType.SeType_Cancel);
                        selectButton_ = eSelectButton.Back;
                        DebugLog.Print("back");
                        return true;
                    case eButtonLocalId.PartyEdit:
                        GameManager.playSe(GameManager.eSeType.SeType_DecisionM);
                        selectButton_ = eSelectButton.PartyEdit;
                        DebugLog.Print("partyEdit");
                        return true;
                    case eButtonLocalId.ArrowLeft:
                        GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
                        selectButton_ = eSelectButton.ArrowLeft;
                        DebugLog.Print("arrowLeft");
                        return true;
                    case eButtonLocalId.ArrowRight:
                        GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
                        selectButton_ = eSelectButton.ArrowRight;
                        DebugLog.Print("arrowRight");
                        return true;
                    case eButtonLocalId.ItemEdit:
                        GameManager.playSe(GameManager.eSeType.SeType_DecisionM);
                        selectButton_ = eSelectButton.ItemEdit;
                        DebugLog.Print("itemEdit");
                        return true;
                    // The sound and jingle play at once. Whether the quest actually departs is
                    // decided later in update, which may still show the condition dialog or the
                    // event-ended dialog.
                    case eButtonLocalId.QuestStart:
                        DebugLog.Print("questStart");
                        GameManager.playSe(GameManager.eSeType.SeType_DecisionL);
                        GameManager.playJingle(GameManager.eJingleType.JingleType_Start);
                        selectButton_ = eSelectButton.QuestStart;
                        return true;
                    default:
                        break;
                };
            } else if (pParam.iId_ == 1) {
                // システム系
                switch ((eButtonSystemLocalId)pParam.iLocalId_) {
                    // タイトルへ戻る
                    case eButtonSystemLocalId.Back:
                        // The system back button is handled the same as this panel's Back.
                        GameManager.playSe(GameManager.eSeType.SeType_Cancel);
                        selectButton_ = eSelectButton.Back;
                        DebugLog.Print("backButton");
                        return true;
                }
            }
        }

        return  base.sendButtonMessage(pParam);
    }
    /// <summary>
    /// Runs the phase machine once per frame. The do-while reruns the switch whenever a case
    /// changes m_Phase, with m_phaseInit false, so the new phase's entry branch runs in the same
    /// frame. The loop stops after a pass that leaves the phase unchanged; m_phaseInit then becomes
    /// true, so later frames take each phase's waiting branch. Example: Back in Run sets Out, the
    /// loop reruns and Out starts its clips that frame; frames later Out sees Title stopped,
    /// changes the category and sets End.
    /// </summary>
    public override void update() {
        base.update();

        // While the character info view is open the whole machine pauses, including the bonus
        // update. A reply that is not an int counts as not open.
        object isOpenPlayerStatus = sendMessageScreen((object)screenMyPage.eReceiveMessage.IsInfoCharacter);
        if (isOpenPlayerStatus is int && (int)isOpenPlayerStatus == 1) {
            return;
        }

        if (m_Phase <= ePhase.Run && questBonusData_ != null) { // initか実行状態だけ
            questBonusData_.update();
        }

        // 状態遷移 
        ePhase prev;
        do {
            prev = m_Phase;
            switch (m_Phase) {
                case ePhase.Init: {
                        if (!m_phaseInit) {

                            // サポーターと自分のリストを見れるように
                            sendMessageScreen((object)screenMyPage.eReceiveMessage.SetActiveShortcut, true);

                            // Init entry jumps the scroll, without interpolation, to the stop of
                            // the current deck. The waiting branch below moves to In once the
                            // scroll reports no interpolation.
                            m_ScrollStop.WarpNoInterpolation(getPartyId());  // 現在のパーティ位置から開始

                            LampUpdate(getPartyId());
                        }
                        else {
                            // スクロールが終わるまで待つ
                            if (m_ScrollStop.isInterpolation()) { break; }

                            // 開始アニメーション待ち
                            m_Phase = ePhase.In;
                        }
                    } break;

                case ePhase.In: {
                        if (!m_phaseInit) {

                            // 開始アニメーション
                            playInAnimation();
                        }
                        else {
                            // In waits only on the Title clip before entering Run.
                            if(!isEndInAnim()) { break; }

                            m_Phase = ePhase.Run;
                        }
                    } break;

                case ePhase.Run: {

                        // 初期化
                      　if (!m_phaseInit) {
                      　　　// フラグ初期化
                            selectButton_ = eSelectButton.None;
                            // Clears any stale button. Example: after the condition dialog is
                            // cancelled, selectButton_ is still QuestStart; resetting it here
                            // keeps Run from reopening the dialog at once.
                            extractionWarning();
                      　} else {
                            //---------------------------------------------
                            // パーティランプの有効化
                            //---------------------------------------------
                            // ﾊﾟｰﾃｨのIDが変わっていたら
                            int nPartyUpdate = m_ScrollStop.GetNowObjectIdCalc();
                            // The scroll may have been dragged or stepped to another stop. That
                            // stop index becomes the deck number in the player data, and the lamps
                            // and cost warning follow it.
                            if (nPartyUpdate != getPartyId()) {
                                DebugLog.Print(nPartyUpdate);
                                setPartyId(nPartyUpdate);
                                LampUpdate();   // ランプの移動
                                extractionWarning();
                            }
                            // 退避
                            if (forceClose_) {
                                m_Phase = ePhase.Out;
                                break;
                            }

                            // 次のフェーズへ
                            if (selectButton_ == eSelectButton.None) { break; } // 押していない

                            // 押されたボタンで分岐.
                            switch (selectButton_) {
                                // An arrow press steps the scroll only when it is at rest and is
                                // dropped otherwise. In both cases the button is cleared so it
                                // acts once.
                                case eSelectButton.ArrowLeft: {
                                        if (!m_ScrollStop.isInterpolation()) {
                                            m_ScrollStop.WarpPrev();
                                        }
                                        selectButton_ = eSelectButton.None;
                                        break;
                                    }
                                case eSelectButton.ArrowRight: {
                                        if (!m_ScrollStop.isInterpolation()) {
                                            m_ScrollStop.WarpNext();
                                        }
                                        selectButton_ = eSelectButton.None;
                                        break;
                                    }
                                // These three leave through Out. selectButton_ stays set so Out
                                // can choose the follow-up phase after its animation.
                                case eSelectButton.Back:
                                case eSelectButton.PartyEdit:
                                case eSelectButton.ItemEdit: {
                                        m_Phase = ePhase.Out;
                                        break;
                                    }

                                // An ended event quest takes priority over any departure
                                // condition. With neither, the request is sent directly in Decide.
                                case eSelectButton.QuestStart: {
                                        if( !IsEndLimitedQuest()) {
                                            if (IsCondition()) {
                                                m_Phase = ePhase.ConditionDialog;
                                            } else {
                                                m_Phase = ePhase.Decide;
                                            }
                                        } else {
                                            m_Phase = ePhase.LimitedEnd;
                                        }
                                        
                                        break;
                                    }
                            }
                        }
                    } break;


                // Out's entry starts the out clips and hides the cost warning. Once Title's clip
                // stops, the waiting branch hides the animated objects; a forced close then ends
                // the panel before the pressed button is considered.
                case ePhase.Out: {
                        if (!m_phaseInit) {
                            // 退場アニメーション
                            playOutAnimation();
                            // コスト超えのものはいいよね？
                            m_UseUi.WarningText.gameObject.SetActive(false);
                        }
                        else {
                            // アニメーション待ち
                            if(!isEndOutAnim()) { break; }

                            // UI無効に
                            setInitializeActive(false);

                            if (forceClose_) {
                                m_Phase = ePhase.End;
                                break;
                            }

                            // 押されたボタンによって次のフェーズ変更
                            switch (selectButton_) {
                                // Back returns the quest screen to the supporter category and ends
                                // this panel.
                                case eSelectButton.Back: {
                                        sendMessageScreen((object)screenQuest.eReceiveMessage.ChangeCategory, screenQuest.eCategory.Supporter);
                                        m_Phase = ePhase.End;
                                        break;
                                    }
                                case eSelectButton.PartyEdit: {
                                        m_Phase = ePhase.PartyEdit;
                                        break;
                                    }
                                case eSelectButton.ItemEdit: {
                                        m_Phase = ePhase.ItemEdit;
                                        break;
                                    }
                                // Set only by LimitedEnd. It returns to the category the quest
                                // screen reports for the story.
                                case eSelectButton.BackStory: {
                                        sendMessageScreen((object)screenQuest.eReceiveMessage.ChangeCategory, sendMessageScreen((object)screenQuest.eReceiveMessage.GetStoryCategory));
                                        m_Phase = ePhase.End;
                                        break;
                                    }
                                default: {
                                        m_Phase = ePhase.In;
                                        break;
                                    }
                            }
                        }
                    } break;

                // The entry branch disables the camera, saves and disables the shortcuts, and
                // opens the shared party editor. The waiting branch polls until the editor closes,
                // rebuilds every party panel, restores the shortcuts and goes to Reset. The
                // IsOpenPartyEdit reply is unboxed as bool, so it must be a bool.
                case ePhase.PartyEdit: {
                        if (!m_phaseInit) {
                            // AR用のカメラのアクティブフラグを折る
                            cameraObject_.SetActive(false);

                            sendMessageScreen((object)screenMyPage.eReceiveMessage.BackupShortcut, 0);
                            sendMessageScreen((object)screenMyPage.eReceiveMessage.SetShortcutDisable, 0);

                            // 共通のパーティ編集ページへ移動
                            sendMessageScreen((object)screenMyPage.eReceiveMessage.OpenPartyEdit, screenMyPage.eCategory.Quest);
                        }
                        else {
                            if((bool)sendMessageScreen((object)screenMyPage.eReceiveMessage.IsOpenPartyEdit)) { break; }

                            // Deck contents may have changed in the editor, so each panel rebuilds
                            // before the list is shown again.
                            EndPartyEdit();

                            sendMessageScreen((object)screenMyPage.eReceiveMessage.RestoreShortcut, 0);

                            // 戻ってきたのでやり直し
                            m_Phase = ePhase.Reset;
                        }
                    } break;
                // Same flow as PartyEdit but for the item editor, and without rebuilding the party
                // panels; Reset's extractionAll refreshes the item slots instead.
                case ePhase.ItemEdit: {
                        if (!m_phaseInit) {
                            // AR用のカメラのアクティブフラグを折る
                            cameraObject_.SetActive(false);

                            sendMessageScreen((object)screenMyPage.eReceiveMessage.BackupShortcut, 0);
                            sendMessageScreen((object)screenMyPage.eReceiveMessage.SetShortcutDisable, 0);

                            // 共通のアイテム編集ページへ移動
                            sendMessageScreen((object)screenMyPage.eReceiveMessage.OpenItemEdit);
                        }
                        else {
                            if((bool)sendMessageScreen((object)screenMyPage.eReceiveMessage.IsOpenItemEdit)) { break; }

                            sendMessageScreen((object)screenMyPage.eReceiveMessage.RestoreShortcut, 0);

                            // 戻ってきたのでやり直し
                            m_Phase = ePhase.Reset;
                        }
                    } break;
                // Shows a two-button dialog naming the quest's departure condition and waits for
                // its result. Button 0 is the first label and also the back action; button 1 is
                // coloured red. Result 0 returns to Run and 1 goes to Decide. While resultFix is
                // false, or for any other result, the phase stays and the dialog is polled again
                // next frame.
                case ePhase.ConditionDialog: {
                        if( !m_phaseInit) {
                            MessageManager messageMng = SystemManager.getMessageManager();

                            CommonDialog dialog = new CommonDialog();
                            dialog_ = dialog.getMediator();
                            addObject(dialog, string.Empty);

                            // The condition text is looked up by the quest's conditions_id and
                            // then inserted into the format message.
                            string conditionMessage = messageMng.getMessageCode(EResourceMessage.QUEST_CONDITION_MESSAGE, (ulong)GetConditionId());
                            string message = messageMng.getFormatMessage(EResourceMessage.START_AUTO, 753, conditionMessage);
                            dialog_.setupDialog(CommonDialog.GetAutoSize(message), message, false, false, new string[] {
                                messageMng.getMessage(EResourceMessage.SYSTEM, 3),
                                messageMng.getMessage(EResourceMessage.SYSTEM, 2),
                            });

                            dialog_.setButtonType(1, CommonDialog.ButtonType.ColorRed);
                            dialog_.setBackButton(0);
                            dialog_.setToneDown(true);
                        } else {
                            if( !dialog_.resultFix) { break; }

                            switch(dialog_.result) {
                                // キャンセル
                                case 0: {
                                    m_Phase = ePhase.Run;
                                } break;

                                // 出発
                                case 1: {
                                    m_Phase = ePhase.Decide;
                                } break;

                                default:break;
                            }
                        }
                    } break;
                // The entry branch disables the camera and shortcuts, builds the decide request
                // and shows the communicating screen. The waiting branch polls the request every
                // frame until isEnd.
                case ePhase.Decide: {
                        // クエスト出発待機画面へ
                        if (!m_phaseInit) {
                            // AR用のカメラのアクティブフラグを折る
                            cameraObject_.SetActive(false);

                            sendMessageScreen((object)screenMyPage.eReceiveMessage.BackupShortcut, 0);
                            sendMessageScreen((object)screenMyPage.eReceiveMessage.SetShortcutDisable, 0);

                            CreateBattleNet();

                            communicatingScreenManager.beginCommunicating(false);
                        }
                        else {
                            if (!m_BattleNet.isEnd()) { break; }

                            // On error or cancel, the shortcuts and communicating screen are
                            // restored and Reset rebuilds the panel, which also re-enables the
                            // camera.
                            if (m_BattleNet.isError() || m_BattleNet.isCanceled()) {

                                sendMessageScreen((object)screenMyPage.eReceiveMessage.RestoreShortcut, 0);
                                communicatingScreenManager.endCommunicating();

                                // 戻ってきたのでやり直し
                                m_Phase = ePhase.Reset;
                                break;
                            }

                            // On success the battle data is updated, the response data goes to
                            // GameManager, and the my page screen switches to the game category.
                            // The camera stays off because the panel ends here.
                            sendMessageScreen((object)screenQuest.eReceiveMessage.UpdatePlayerBattleData);
                            GameManager.SetDecideQuest(m_BattleNet._data);

                            // 戦闘へ移行
                            sendMessageScreen((object)screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Game);
                            m_Phase = ePhase.End;
                        }
                    }break;

                // Shown when the event period of the quest's story has ended: a one-button dialog
                // whose back action is that same button. Once any result is fixed, the panel
                // leaves through Out with BackStory, which returns the quest screen to the story
                // category.
                case ePhase.LimitedEnd: {
                        if (!m_phaseInit) {
                            CommonDialog dialog = new CommonDialog();
                            dialog_ = dialog.getMediator();
                            addObject(dialog, string.Empty);
                            string message = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 185);
                            dialog_.setupDialog(CommonDialog.Small, message, false, false, new string[] {
                                SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 0), // 了解
                            });
                            dialog_.setButtonType(0, CommonDialog.ButtonType.ColorRed);
                            dialog_.setBackButton(0);
                            dialog_.setToneDown(true);
                        } else {
                            if( !dialog_.resultFix) { break; }

                            selectButton_ = eSelectButton.BackStory;
                            m_Phase = ePhase.Out;
                        }
                    }break;
                // Reset's entry re-enables the camera and refreshes the item slots and cost
                // warning. The next frame moves to Init, which re-syncs scroll and lamp to the
                // current deck and then replays the in-animation through In.
                case ePhase.Reset: {
                        if (!m_phaseInit) {
                            cameraObject_.SetActive(true);
                            extractionAll();
                        }
                        else {
                            m_Phase = ePhase.Init;
                        }
                    } break;

                // End is terminal: nothing leaves it, and messageCallback's IsClose reports true
                // from here.
                case ePhase.End: {
                    } break;
            }

            m_phaseInit = false;
        } while (m_Phase != prev);
        m_phaseInit = true;
    }

    /// <summary>
    /// Argument sent with UnitIcon long-press messages. isOwn selects whether equipment comes from
    /// the current deck or from the supporter.
    /// </summary>
    public class UnitIconCallbackData {
        public INetReqMypages_getAsyncMypageData.SUnit unit;
        public bool isOwn;
    }
    /// <summary>
    /// Handles messages from unit icons and the quest screen. A long press on a unit icon opens the
    /// character info view. Close requests the forced exit that update carries out, and IsClose
    /// lets the caller poll for End. Everything else goes to the base handler.
    /// </summary>
    public override object messageCallback(object message, object[] args) {
        if (message is UnitIcon.eMessage) {
            switch ((UnitIcon.eMessage)(int)message) {
                case UnitIcon.eMessage.OnLongPress: {
                    // On a failed type check, break leaves the switch after logging, so the
                    // message falls through to the base handler.
                    if (!Utility.typeCheck(args, new System.Type[] { typeof(UnitIconCallbackData) })) {
                        DebugLog.PrintError("argument error");
                        break;
                    };

                    UnitIconCallbackData data = args[0] as UnitIconCallbackData;
                    GameManager.playSe(GameManager.eSeType.SeType_DecisionM);
                    if (data.isOwn) {
                        // Own units take their equipment from the deck at the scroll's current
                        // stop, found by unit seq id in getSEquip.
                        INetReqMypages_getAsyncMypageData.SEquip[] equip = getSEquip(m_ScrollStop.GetNowObjectIdCalc(), data.unit.unit_seq_id);
                        sendMessageScreen((object)screenMyPage.eReceiveMessage.CreateInfoCharacterParam,
                            screenMyPage.CreateInfoCharacterParam.Create(data.unit, equip, false, false));

                    } else {
                        // Any other unit is treated as the supporter and uses the supporter's
                        // equip_list; the last flag passed differs between the two cases.
                        INetReqMypages_getAsyncMypageData.SSupporter supporter = getSupporterData();

                        sendMessageScreen((object)screenMyPage.eReceiveMessage.CreateInfoCharacterParam,
                            screenMyPage.CreateInfoCharacterParam.Create(data.unit, supporter.equip_list, false, true));
                    }
                    DebugLog.Print("OnLongPress SeqId(" + data.unit.unit_seq_id + "):isOwn(" + data.isOwn + ")");
                    return null;
                }
            }
        }

        if (message is screenQuest.eSendMessage) {
            switch ((screenQuest.eSendMessage)message) {
                case screenQuest.eSendMessage.Close:
                    forceClose_ = true;
                    return null;
                case screenQuest.eSendMessage.IsClose:
                    // Returns a boxed bool so the quest screen can poll until the panel reaches
                    // End.
                    return m_Phase == ePhase.End;
            }
        }
        return base.messageCallback(message, args);
    }
    public override void release() {
    }
    /// <summary>
    /// Creates one panel per deck from the PartyList template and parents each under the Grid so
    /// the grid lays them out. Each panel is also registered with activeControll_ using the PartyBg
    /// widget. Panels are indexed by deck number, which extractionWarning and CreateBattleNet rely
    /// on.
    /// </summary>
    private void createPartyList() {
        // パーティーリストの上下のドラッグ許可
        activeControll_ = Utility.getOrAddComponent<UIActiveControll>(getManageGameObject((int)eUiObject.Visible));

        GameObject parent = getManageGameObject((int)eUiObject.Grid);
        m_PartyList = new objectQuestConfirmPartyPanel[NUM_PARTY];

        // The template's local position is captured once and copied onto each panel after
        // reparenting.
        Vector3 originPos = getManageGameObject((int)eUiObject.PartyList).transform.localPosition;     // パーティーリストオブジェクト生成時Position下げてるのの調整用.

        for (int i = 0; i < NUM_PARTY; ++i) {
            m_PartyList[i] = new objectQuestConfirmPartyPanel(getManageGameObject((int)eUiObject.PartyList), i, NUM_PARTY);
            initializeImmediate(addObject(m_PartyList[i], m_PartyList[i].getRootGameObject()));
            m_PartyList[i].getGameObject().transform.parent = parent.transform;

            //Postion補正.
            m_PartyList[i].getGameObject().transform.localPosition = new Vector3(originPos.x, originPos.y, originPos.z);

            activeControll_.AddObject(m_PartyList[i].getGameObject(), getManageGameObject((int)eUiObject.PartyBg).GetComponent<UIWidget>(), 0);
        }
    }

    /// <summary>
    /// The current deck number is deck_no in the cached player data. It serves as the scroll stop
    /// index and the m_PartyList index.
    /// </summary>
    private int getPartyId() {
        // 現在のパーティIDを返す
        return getPlayerData().deck_no;
    }
    /// <summary>
    /// Writes deck_no on the cached player data object from getPlayerData.
    /// </summary>
    private void setPartyId(int partyId) {
        getPlayerData().deck_no = partyId;
    }
    /// <summary>
    /// Shows the animated objects before starting each In clip, so the clips play on visible
    /// objects.
    /// </summary>
    private void playInAnimation() {
        setInitializeActive(true);
        
        foreach (KeyValuePair<eUiObject, string[]> tbl in ANIM_TBL) {
            getManageGameObject((int)tbl.Key).animation.Play(tbl.Value[(int)Anim.In]);
        }
    }
    private void playOutAnimation() {
        foreach (KeyValuePair<eUiObject, string[]> tbl in ANIM_TBL) {
            getManageGameObject((int)tbl.Key).animation.Play(tbl.Value[(int)Anim.Out]);
        }
    }
    // 初期化の見た目を変更する
    private void setInitializeActive(bool active) {
        // Toggles Title and the button and item anim roots; MainBase and ArrowBase are not part of
        // this set.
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

    private bool isEndInAnim() {
        if (getManageGameObject((int)eUiObject.Title).animation.isPlaying) { return false; }
        return true;
    }

    /// <summary>
    /// Same check as isEndInAnim: both watch only the Title clip.
    /// </summary>
    private bool isEndOutAnim() {
        if (getManageGameObject((int)eUiObject.Title).animation.isPlaying) { return false; }
        return true;
    }

    /// <summary>
    /// Activates every lamp, giving the lamp at in_Id the effect sprite and the others the base
    /// sprite. Example: in_Id 2 with four lamps gives base, base, effect, base. An in_Id outside
    /// the lamp range leaves every lamp on the base sprite.
    /// </summary>
    private void LampUpdate(int in_Id)
    {
        DebugLog.Print("ID=" + in_Id);
        for (int i = 0; i < m_UseUi.Lamps.Length; ++i)
        {
            m_UseUi.Lamps[i].SetActive(true);
            Utility.setSpriteNo(m_UseUi.Lamps[i], LampSpriteName[(i == in_Id) ? 1 : 0]);
        }
    }

    /// <summary>
    /// Lights the lamp of the scroll's current stop rather than the stored deck number.
    /// </summary>
    private void LampUpdate() {

        int nPartyUpdate = m_ScrollStop.GetNowObjectIdCalc();
        DebugLog.Print("ID=" + nPartyUpdate);
        LampUpdate(nPartyUpdate);

    }
    /// <summary>
    /// Resolves components from the managed objects into m_UseUi. It must run before any code that
    /// reads m_UseUi.
    /// </summary>
    private void extractionUI() {
        m_UseUi.QuestName = getManageGameObject((int)eUiObject.QuestName).GetComponent<UILabel>();
        m_UseUi.EventText = getManageGameObject((int)eUiObject.EventText).GetComponent<UILabel>();
        m_UseUi.EventTime = getManageGameObject((int)eUiObject.EventTime).GetComponent<UILabel>();
        m_UseUi.pQuestStart = getManageGameObject((int)eUiObject.QuestStart).GetComponent<UIButton>();
        m_UseUi.WarningText = getManageGameObject((int)eUiObject.WarningText).GetComponent<UILabel>();
        m_UseUi.ItemIcons = new UILoadTexture[NUM_ITEM];
        m_UseUi.ItemNums = new UILabel[NUM_ITEM];
        // Lamp i is managed object Lamp0 + i. Only Lamp0 to Lamp9 exist, so NUM_PARTY must be at
        // most 10 for every index to land on a lamp.
        m_UseUi.Lamps = new GameObject[NUM_PARTY];
        for (int i = 0; i < m_UseUi.Lamps.Length; ++i)
        {
            m_UseUi.Lamps[i] = getManageGameObject((int)eUiObject.Lamp0 + i);
        }
    }

    /// <summary>
    /// Sets texts that do not change between phases: the warning text, the button labels through
    /// getMessage, the quest name, and the bonus event display from the story's bonus_data.
    /// </summary>
    private void initializeAll() {
        // ダイアログ
        m_UseUi.WarningText.text = m_MessageMgr.getMessage(EResourceMessage.START_AUTO, 168);   // 獲得するには必要コストが足りません。

        // ボタンのテキスト
        getManageGameObject((int)eUiObject.PartyEditText).GetComponent<UILabel>().text = getMessage(mypageMessage.ELabels.QUEST_CONFIRM_PARTY_EDIT);
        getManageGameObject((int)eUiObject.GoText).GetComponent<UILabel>().text = getMessage(mypageMessage.ELabels.QUEST_CONFIRM_START);
        getManageGameObject((int)eUiObject.ItemEditText).GetComponent<UILabel>().text = getMessage(mypageMessage.ELabels.QUEST_CONFIRM_ITEM_EDIT);

        extractionQuestName();

        // イベント表示初期化
        questBonusData_ = new questBonusData();
        questBonusData_.init(m_UseUi.EventText, m_UseUi.EventTime
            , null, getStoryData().bonus_data, null);
    }
    /// <summary>
    /// Refreshes what the editors can change, the item slots and the cost warning; called at
    /// start-up and in Reset.
    /// </summary>
    private void extractionAll() {
        extractionItemIcon();
        extractionWarning();
    }
    /// <summary>
    /// For each slot 0..NUM_ITEM-1, finds the icon, count and name under the slot's animated root.
    /// A slot with image number above 0 loads the icon, shows its name, and colours the count by
    /// whether it has reached its maximum. Otherwise the icon is reset and both labels hidden.
    /// Example: amount 3 and amount_max 5 give ITEM_NOT_MAX_COLOR + "3" + "[-]"; amount 5 gives the
    /// ITEM_MAX_COLOR prefix.
    /// </summary>
    private void extractionItemIcon() {
        int ITEM_ICON_NUM = m_UseUi.ItemIcons.Length;
        for (int i = 0; i < ITEM_ICON_NUM; ++i) {
            // アイテムアイコン
            int ii = getItemIconId(i);
            GameObject root = getManageGameObject((int)eUiObject.ItemCount00Anim + i);
            // getOrAddComponent adds a UILoadTexture to the icon child when it has none.
            UILoadTexture icon = Utility.getOrAddComponent<UILoadTexture>(Utility.getGameObject(root, "item-list_item-icon"));
            // テキスト
            UILabel count = Utility.getGameObject(root, "item-list_item-count").GetComponent<UILabel>();
            UILabel name = Utility.getGameObject(root, "item-list_item-label").GetComponent<UILabel>();

            // getItemIconId returns 0 for a missing slot, so 0 or below is shown as an empty slot.
            if (ii > 0) {
                icon.SetTexture(GameManager.eDownLoadResourceType.UI_ItemPng, ii);
                count.enabled = true;
                int itemNum = getItemNum(i);
                int itemMax = getItemMax(i);
                if (itemNum < itemMax) {
                    count.text = ITEM_NOT_MAX_COLOR + itemNum + "[-]";
                } else {
                    count.text = ITEM_MAX_COLOR + itemNum + "[-]";
                }
                name.enabled = true;
                name.text = getItemName(i);
            }
            else {
                icon.ResetTexture();
                count.enabled = false;
                name.enabled = false;
            }
        }
    }


    private void extractionQuestName() {
        INetReqMypages_getAsyncMypageData.SQuest questData = getQuestData();
    
        m_UseUi.QuestName.text = GameManager.getUniqueIdToName(questData.quest_id, 0);
    }


    /// <summary>
    /// Shows the warning and disables the start button when the panel of the current deck reports
    /// isCostOver. m_PartyList is indexed by deck number, so the deck number must lie in
    /// 0..NUM_PARTY-1.
    /// </summary>
    private void extractionWarning() {
        if( m_PartyList[getPartyId()].isCostOver) {
            m_UseUi.WarningText.gameObject.SetActive(true);
            m_UseUi.pQuestStart.isEnabled = false;
        } else {
            m_UseUi.WarningText.gameObject.SetActive(false);
            m_UseUi.pQuestStart.isEnabled = true;
        }
    }

    private INetReqMypages_getAsyncMypageData.SStory getStoryData() {
        // The quest screen supplies the story; the cast requires the reply to be an SStory.
        return (INetReqMypages_getAsyncMypageData.SStory)sendMessageScreen((object)screenQuest.eReceiveMessage.GetStory);
    }
    private INetReqMypages_getAsyncMypageData.SQuest getQuestData() {
        return (INetReqMypages_getAsyncMypageData.SQuest)sendMessageScreen((object)screenQuest.eReceiveMessage.GetQuest);
    }


    //---- デッキの情報取得 ----*
    /// <summary>
    /// 現在のパーティリストを取得.
    /// </summary>
    /// <returns></returns>
    private INetReqMypages_getSyncMypageData.SPartyDeck getDeckData(int in_PartyId) {
        // The deck list comes from the my page screen. A null list returns null, but in_PartyId is
        // used unchecked as a list index.
        List<INetReqMypages_getSyncMypageData.SPartyDeck> data = (List<INetReqMypages_getSyncMypageData.SPartyDeck>)sendMessageScreen((object)screenMyPage.eReceiveMessage.GetPartyDeckList);
        if (data == null) { return null; }
        return data[in_PartyId];
    }
    //---- キャラの情報(何番目のキャラIDか) ----*
    /// <summary>
    /// パーティ上の特定のキャラ情報を返す
    /// </summary>
    /// <param name="in_PartyId">パーティID</param>
    /// <param name="in_Place">キャラポジション</param>
    /// <returns></returns>
    private INetReqMypages_getSyncMypageData.SParty getPartyData(int in_PartyId, int in_Place) {
        INetReqMypages_getSyncMypageData.SPartyDeck deck = getDeckData(in_PartyId);
        // Returns null when the deck is missing or has too few entries. Otherwise the list index
        // itself is taken as the place number.
        if (deck == null || deck.partyList.Count <= in_Place) {
            return null;
        }
        return deck.partyList[in_Place];
    }
    //---- キャラの情報(誰いるか) ----*
    private INetReqMypages_getAsyncMypageData.SUnit getUnitData(int in_PartyId, int in_Place) {
        // Place 4 always resolves to the supporter's leader unit, whatever the deck, so getCost
        // also counts the supporter.
        if( in_Place == SUPPORTER_PLACE) {
            INetReqMypages_getAsyncMypageData.SSupporter sSupporter = getSupporterData();
            return sSupporter.leader_unit_data;
        }

        INetReqMypages_getSyncMypageData.SParty party = getPartyData(in_PartyId, in_Place);
        if (party == null) {
            return null;
        }

        long unitId = party.unit_seq_id;
        // A unit_seq_id of -1 marks an empty place.
        if (unitId == -1) { return null; }  // 空の時

        // Finds the unit by seq id with a linear search of the full unit list; a seq id not in the
        // list gives null.
        List<INetReqMypages_getAsyncMypageData.SUnit> list = (List<INetReqMypages_getAsyncMypageData.SUnit>)sendMessageScreen((object)screenMyPage.eReceiveMessage.GetUnitList);
        for (int i = 0, unitNum = list.Count; i < unitNum; ++i) {
            if (list[i].unit_seq_id == unitId) {
                return list[i];
            }
        }

        return null;
    }
    //---- リーダー ----*
    private INetReqMypages_getAsyncMypageData.SUnit getLeaderData(int in_PartyId) {
        int leaderPlace = getLeaderPlace(in_PartyId);
        // getLeaderPlace returns -2 for a missing deck, which this negative check turns into null.
        if (leaderPlace < 0) { return null; }
        return getUnitData(in_PartyId, leaderPlace);
    }
    //---- サポーター情報 ----*
    private INetReqMypages_getAsyncMypageData.SSupporter getSupporterData() {
        return (INetReqMypages_getAsyncMypageData.SSupporter)sendMessageScreen((object)screenQuest.eReceiveMessage.GetSupporter);
    }



    //---- プレイヤー情報 ----*
    private INetReqMypages_getSyncMypageData.SPlayerData getPlayerData() {
        // Fetched once and reused; a null reply is requested again on the next call. setPartyId
        // writes into this same cached object.
        if (playerDataCache_ == null) {
            playerDataCache_ = (INetReqMypages_getSyncMypageData.SPlayerData)sendMessageScreen((object)screenMyPage.eReceiveMessage.GetPlayerData);
        }
        return playerDataCache_;
    }
    private List<INetReqMypages_getAsyncMypageData.SItem> getItemListData() {
        return (List<INetReqMypages_getAsyncMypageData.SItem>)sendMessageScreen((object)screenMyPage.eReceiveMessage.GetItemList);
    }
    /// <summary>
    /// Maps a slot number to the owned item: the slot gives an item_id, which is then searched for
    /// in the item list. Returns null if either list or the slot is missing, or if the item is not
    /// in the list.
    /// </summary>
    private INetReqMypages_getAsyncMypageData.SItem getItemData(int in_Place) {
        List<INetReqMypages_getAsyncMypageData.SItem> list = getItemListData();
        if (list == null) { return null; }

        //---
        int itemNum = list.Count;
        INetReqMypages_getAsyncMypageData.SItemFormSlot slot = getItemSlotData(in_Place);
        if (slot == null) { return null; }

        ulong itemId = slot.item_id;
        for (int i = 0; i < itemNum; ++i) {
            if (list[i].item_id == itemId) {
                return list[i];
            }
        }
        return null;
    }
    private List<INetReqMypages_getAsyncMypageData.SItemFormSlot> getItemSlotListData() {
        return (List<INetReqMypages_getAsyncMypageData.SItemFormSlot>)sendMessageScreen((object)screenMyPage.eReceiveMessage.GetItemFormation);
    }
    /// <summary>
    /// Builds the equipment array of a unit in a deck. It finds the first place holding unit_seq_id
    /// and maps each equip_seq_id other than -1 through equipList_. An unknown deck, or a unit not
    /// in the deck, yields an empty array. Every such id must be a key of equipList_, since the
    /// Dictionary indexer throws KeyNotFoundException otherwise.
    /// </summary>
    private INetReqMypages_getAsyncMypageData.SEquip[] getSEquip(int in_PartyId, long unit_seq_id)
    {
        List<INetReqMypages_getAsyncMypageData.SEquip> retList = new List<INetReqMypages_getAsyncMypageData.SEquip>();

        INetReqMypages_getSyncMypageData.SPartyDeck deck = getDeckData(in_PartyId);
        if (deck == null)
        {
            return retList.ToArray();
        }

        for (int i=0; i< deck.partyList.Count; i++)
        {
            if (deck.partyList[i].unit_seq_id == unit_seq_id)
            {
                for (int k = 0; k < deck.partyList[i].equip_seq_id.Length; k++ )
                {
                    if (deck.partyList[i].equip_seq_id[k] != -1)
                    {
                        retList.Add(equipList_[deck.partyList[i].equip_seq_id[k]]);
                    }
                }
                return retList.ToArray();
            }
        }

        return retList.ToArray();
    }
    /// <summary>
    /// Finds the formation slot whose slot_no equals in_Place by linear search; null when the list
    /// or slot is missing.
    /// </summary>
    private INetReqMypages_getAsyncMypageData.SItemFormSlot getItemSlotData(int in_Place) {
        List<INetReqMypages_getAsyncMypageData.SItemFormSlot> list = getItemSlotListData();
        if (list == null) { return null; }

        //---
        for( int i = 0; i < list.Count; ++i) {
            if( list[i].slot_no == in_Place) { return list[i]; }
        }
        return null;
    }
    // ------*

    /// <summary>
    /// キャラクターレベル.
    /// </summary>
    /// <param name="in_PartyId"></param>
    /// <param name="in_Place"></param>
    /// <returns></returns>
    private int getCharaLevelNow(int in_PartyId, int in_Place) {
        // Both this and getCharaLevelMax return -1 for an empty or unknown place.
        INetReqMypages_getAsyncMypageData.SUnit unit = getUnitData(in_PartyId, in_Place);
        if (unit == null) { return -1; }
        return unit.lv;
    }
    private int getCharaLevelMax(int in_PartyId, int in_Place) {
        INetReqMypages_getAsyncMypageData.SUnit unit = getUnitData(in_PartyId, in_Place);
        if (unit == null) { return -1; }
        return unit.lv_max;
    }
    /// <summary>
    /// コストの計算.
    /// </summary>
    /// <param name="in_PartyId"></param>
    private int getCost(int in_PartyId) {
        // Sums unit cost over places 0 to NUM_CHARA-1, skipping empty ones. Example: 10, 12,
        // empty, 8, supporter 15, sub places empty and 5 give 50.
        int cost = 0;
        for (int i = 0; i < NUM_CHARA; ++i) {
            INetReqMypages_getAsyncMypageData.SUnit unit = getUnitData(in_PartyId, i);
            if (unit == null) { continue; }
            cost += unit.cost;
        }
        return cost;
    }
    /// <summary>
    /// Cost limit from the player data; -1 when there is none.
    /// </summary>
    private int getCostMax() {
        INetReqMypages_getSyncMypageData.SPlayerData playerData = getPlayerData();
        if (playerData == null) { return -1; }
        return playerData.cost;
    }

    /// <summary>
    /// リーダスキル情報.
    /// </summary>
    /// <param name="in_PartyId"></param>
    private int getLeaderPlace(int in_PartyId) {
        INetReqMypages_getSyncMypageData.SPartyDeck deck = getDeckData(in_PartyId);
        if (deck == null) { return -2; }
        return deck.leader_location;
    }
    /// <summary>
    /// True only when the deck's leader_location equals in_Place. A missing deck gives -2, which
    /// matches no place.
    /// </summary>
    private bool isLeader(int in_PartyId, int in_Place) {
        int leaderPlace = getLeaderPlace(in_PartyId);
        if (leaderPlace == in_Place) { return true; }
        return false;
    }
    private string getLeaderSkillName(int in_PartyId) {
        return string.Empty;
    }
    private string getLeaderSkillText(int in_PartyId) {
        // Returns "error" when there is no leader, otherwise the leader's skill description.
        INetReqMypages_getAsyncMypageData.SUnit leaderData = getLeaderData(in_PartyId);
        if (leaderData == null) { return "error"; }
        return GameManager.getLeaderSkillDescription(leaderData.leader_skill_id);
    }
    private bool isFriend() {
        // Any non-zero is_friend counts as a friend.
        if (getSupporterData().is_friend == 0) {
            return false;
        } else {
            return true;
        }
    }
    private string getFriendSkillName(int in_PartyId) {
        return string.Empty;
    }
    private string getFriendSkillText(int in_PartyId) {
        // Returns null when there is no supporter data, unlike getLeaderSkillText, so callers must
        // handle null.
        INetReqMypages_getAsyncMypageData.SSupporter data = getSupporterData();
        if (data == null) { return null; }
        return GameManager.getLeaderSkillDescription(data.leader_unit_data.leader_skill_id);
    }
    // 以上　サブメソッド

    /// <summary>
    ///  以下 : Init　処理
    /// </summary>
    /// <returns></returns>
    private int getPartyMax() {
        // Number of party decks from the define data. When that data is missing it falls back to
        // 1, giving a single panel, stop and lamp.
        INetReqMypages_getSyncMypageData.SDefine data = (INetReqMypages_getSyncMypageData.SDefine)sendMessageScreen((object)screenMyPage.eReceiveMessage.GetDefineData);
        if (data != null) {
            return data.party_deck_max;
        }
        return 1;
    }

    //---- キャラアイコン情報操作 ----
    private int getCharaIconId(int in_PartyId, int in_Place) {
        // Image number of the unit at a place, or -2 when the place is empty.
        INetReqMypages_getAsyncMypageData.SUnit unit = getUnitData(in_PartyId, in_Place);
        if (unit == null) { return -2; }
        return unit.image_no;
    }
    /// <summary>
    /// The item slot getters all use getItemSlotData and return 0 or an empty string for a missing
    /// slot, which extractionItemIcon reads as empty.
    /// </summary>
    private int getItemIconId(int in_Place) {
        INetReqMypages_getAsyncMypageData.SItemFormSlot itemFormation = getItemSlotData(in_Place);  // アイテム情報.
        if (itemFormation == null) { return 0; }
        return itemFormation.image_no;
    }
    private int getItemNum(int in_Place) {
        INetReqMypages_getAsyncMypageData.SItemFormSlot itemFormation = getItemSlotData(in_Place);  // アイテム情報.
        if (itemFormation == null) { return 0; }
        return itemFormation.amount;
    }
    private int getItemMax(int in_Place) {
        INetReqMypages_getAsyncMypageData.SItemFormSlot itemFormation = getItemSlotData(in_Place);  // アイテム情報.
        if (itemFormation == null) { return 0; }
        return itemFormation.amount_max;
    }
    private string getItemName(int in_Place) {
        INetReqMypages_getAsyncMypageData.SItemFormSlot itemFormation = getItemSlotData(in_Place);  // アイテム情報.
        if (itemFormation == null) { return string.Empty; }
        return GameManager.getItemIconName(itemFormation.item_id);
    }

    // 通信クラス作成
    private void CreateBattleNet() {
        // Builds the quest decide request. Without updated battle data, it sends the quest, the
        // supporter and the deck number of the current panel. With battle data, it sends the
        // battle data's deck number and decks, each deck's units sorted by location, and a
        // five-slot item formation in slot order.
        ulong in_QuestId = getQuestData().quest_id;     // クエスト情報
        int in_FriendSeqId = getSupporterData().seq_id;    // フレンド情報.
        // deckNo is read from the panel at the current deck index rather than using the index
        // itself.
        int in_PartyId = m_PartyList[getPartyId()].deckNo;            // パーティ情報

        screenQuest.PlayerBattleData battleData = sendMessageScreen((object)screenQuest.eReceiveMessage.GetUpdatePlayerBattleData) as screenQuest.PlayerBattleData;
        if (battleData == null) {
            m_BattleNet =  new INetReqQuests_decideQuest(in_QuestId, in_FriendSeqId, in_PartyId, null, null);
        } else {
            // アイテム情報
            List<INetReqMypages_getAsyncMypageData.SItemFormSlot> itemFormation = null;
            if (battleData.itemFormation != null) {
                // Starts from NUM_ITEM blank slots numbered 0..4 so empty slots are still sent,
                // then places each formation slot at its slot_no. Example: given slots 1 and 3,
                // slots 0, 2 and 4 stay blank. A slot_no outside 0..4 makes the List indexer throw
                // ArgumentOutOfRangeException.
                itemFormation = new List<INetReqMypages_getAsyncMypageData.SItemFormSlot>();
                for (int i = 0; i < objectQuestConfirm.NUM_ITEM; ++i) {
                    INetReqMypages_getAsyncMypageData.SItemFormSlot tmp = new INetReqMypages_getAsyncMypageData.SItemFormSlot();
                    tmp.amount = 0;
                    tmp.amount_max = 0;
                    tmp.image_no = 0;
                    tmp.item_id = 0;
                    tmp.slot_no = i;

                    itemFormation.Add(tmp);
                }
                foreach (INetReqMypages_getAsyncMypageData.SItemFormSlot item in battleData.itemFormation) {
                    itemFormation[item.slot_no] = item;
                }
            }

            // パーティーデータを詰め替える
            if (battleData.partyDeckList != null) {
                INetReqMypages_getSyncMypageData.SDefine defineData = (INetReqMypages_getSyncMypageData.SDefine)sendMessageScreen((object)screenMyPage.eReceiveMessage.GetDefineData);
                // The decks to sort come from the define data, or 10 when it is missing, so
                // partyDeckList must hold at least that many decks.
                int party_deck_max = defineData != null ? defineData.party_deck_max : 10;

                for (int i = 0; i < party_deck_max; ++i) {
                    // Sorts each deck's units by location ascending; the comparison subtracts the
                    // two locations, so a negative result puts a first.
                    battleData.partyDeckList[i].partyList.Sort(
                        delegate(INetReqMypages_getSyncMypageData.SParty a, INetReqMypages_getSyncMypageData.SParty b) {
                            return a.location - b.location;
                        }
                    );
                }
            }

            // Here the deck number comes from the battle data, not from the panel.
            m_BattleNet = new INetReqQuests_decideQuest(in_QuestId, in_FriendSeqId, battleData.deck_no, battleData.partyDeckList, itemFormation);
        }
    }

    // パーティ編集終了した場合パーティリスト画像を更新する
    private void EndPartyEdit() {
        // Each panel rebuilds its party display from current data after party editing.
        foreach( objectQuestConfirmPartyPanel partyList in m_PartyList) {
            partyList.setupParty();
        }
    }

    // イベントクエストの期間終了しているか
    private bool IsEndLimitedQuest() {
        // Returns false unless an event timer exists for the quest's story and reports it has
        // ended; missing timers count as not ended.
        LimitedEventTimer limitedTimer = (LimitedEventTimer)sendMessageScreen((object)screenMyPage.eReceiveMessage.GetEventQuestTimer);
        if(limitedTimer == null) { return false; }

        CountDownTimer endTimer = limitedTimer.GetStoryTimer(getQuestData().story_id);
        if(endTimer == null) { return false; }

        return endTimer.isEnd;
    }

    // 出発条件IDを取得
    private long GetConditionId() {
        // Returns 0 when there is no quest, which IsCondition treats as no departure condition.
        INetReqMypages_getAsyncMypageData.SQuest quest = getQuestData();
        if( quest == null) { return 0; }

        return (long)quest.conditions_id;
    }

    // 出発条件あるかチェック
    private bool IsCondition() {
        return !(GetConditionId() == 0);
    }

    // mypageMessageConstntから文字列を取る
    private string getMessage(mypageMessage.ELabels label) {
        // Label enum values are used as message numbers in the START_AUTO resource.
        return m_MessageMgr.getMessage(EResourceMessage.START_AUTO, (int)label);
    }

    #endregion
}
