/*
 * Runs the raid boss list menu, which has a tab of recruiting raid rooms and a tab of finished
 * battles, each shown as a scrolling grid of banners. initialize reads the room list from the
 * parent screen and hooks the grid reposition callbacks. After that, update drives a per-frame
 * step machine through loading, the entry animation, the Run step, network reloads, support
 * requests, reward screens and exit. Button presses only record a selection while the step is Run,
 * and the Run step acts on it on the next update. Room data becomes BannerInfo entries that are
 * sorted, built into the grid from template banners, and given boss textures once the grid
 * reposition flag and the shared resource container both report ready. The finished list is paged
 * twenty banners at a time, with lamps and arrow buttons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Every UI lookup below goes through the managed-object helpers that Base2DObject provides, and
/// each one is keyed by an enum index into a name array passed to setupManageObjects.
/// </summary>
public class objectRaidMenuBossList : Base2DObject {
    // レイドボスリスト表示数
    private const int mPageNum = 20;

    /*
     * UI_16_Object
     */
    // UIオブジェクト名配列
    private static readonly string[] szUiObjectName = new string[]
    {
        "raid-top-list",			    // ルートオブジェクト
        "bar-title_label",              // タイトルラベル
        "tag-01",                       // 出撃募集
        "tag-02",                       // 討伐戦終了
        "ranking-list",                 // 出撃募集リストビュー
        "ranking-list-close",           // 討伐戦終了リストビュー
        "list_scroll",                  // 出撃募集スクロールバー
        "list_scroll-close",            // 討伐戦終了スクロールバー
        "list-battle-boss-mine",        // 出撃募集リスト
        "list-battle-boss",             // 出撃募集リスト
        "list-battle-close",            // 討伐戦終了リスト
        "party-list_lamp-ef1",          // ページランプ
        "bar-title",                    // タイトル文言アニメ
        "raid-list-panel",              // ランキングボード
        "list_scroll-view-alpha",       // 出撃募集リスト
        "attach-list",                  // 出撃募集、討伐戦終了リスト左右ボタン
    };
    // 上级讨伐/参战バナー用オブジェクト名配列
    private static readonly string[] szUiBannerBossObjectName = new string[]
    {
        "opp-list_icon",        // アイコン(enum EUiBannerBossObject と対応させる)
        "battle-boss",	        // 全体ボタン
        "raid-icon-join",       // 参戦中
        "raid-icon-gekiha",     // 撃破
        "boss-name",            // ボス名
        "boss-hp-top",          // "BOSSのHP"ラベル
        "boss-hp",              // BOSSのHP残数
        "rank-name",            // 入準と昇準
        "level-num",            // Lv数値
        "per-top",              // "参加者"ラベル
        "per-top-num",          // 参加者数
        "time-top",             // "残り時間"ラベル
        "time-top-num",         // 残り時間
        "boss_hp-gauge",        // BOSSのHPゲージ
        "text-prize"            // "報酬あり"ラベル
    };
    // 自分のボスバナー用オブジェクト名配列
    private static readonly string[] szUiBannerBossMineObjectName = new string[]
    {
        "opp-list_icon",            // アイコン(enum EUiBannerBossMineObject と対応させる)
        "battle-mine",	            // 全体ボタン
        "button-friend-req",        // フレンド支援要請ボタン
        "button-all-req",           // すべての支援要請ボタン
        "raid-icon-join",           // 参戦中
        "raid-icon-gekiha",         // 撃破
        "boss-hp-top",              // "BOSSのHP"ラベル
        "boss-hp",                  // BOSSのHP残数
        "rank-name",                // 入準と昇準
        "level-num",                // Lv数値
        "per-top",                  // "参加者"ラベル
        "per-top-num",              // 参加者数
        "time-top",                 // "残り時間"ラベル
        "time-top-num",             // 残り時間
        "boss_hp-gauge",            // BOSSのHPゲージ
        "mine-plate",               // プレートあり
        "mine-plate-non",           // プレートなし
        "text-prize"                // "報酬あり"ラベル
    };
    // 完了済みボスバナー用オブジェクト名配列
    private static readonly string[] szUiBannerCloseObjectName = new string[]
    {
        "opp-list_icon",        // アイコン(enum EUiBannerCloseObject と対応させる)
        "list-battle-boss",	    // 全体ボタン
        "boss-name",            // ボス名
        "boss-hp-top",          // "BOSSのHP"ラベル
        "boss-hp",              // BOSSのHP残数
        "rank-name",            // 入準と昇準
        "level-num",            // Lv数値
        "per-top",              // "参加者"ラベル
        "per-top-num",          // 参加者数
        "buttle-result",        // 討伐結果ラベル
        "boss_hp-gauge"         // BOSSのHPゲージ
    };

    /// <summary>
    /// Each value is the index of the name at the same position in szUiObjectName, which initialize
    /// passes to setupManageObjects, so getManageGameObject((int)EUiObject.X) finds the object
    /// named at that position. Inserting or reordering a name without moving the matching member
    /// shifts every later lookup. Max equals the number of names (16) and is never used as an
    /// index.
    /// </summary>
    private enum EUiObject
    {
        // 共通部分
        Root,                   // ルートオブジェクト
        TitleLabel,             // タイトルラベル
        Tab1,                   // 出撃募集
        Tab2,                   // 討伐戦終了
        /// <summary>
        /// BattleList and EndBattleList are the roots searched for the list_scroll-view,
        /// Grid-raidpanel and visible_bnr_gatya children used by both list builders.
        /// </summary>
        BattleList,             // 出撃募集リストビュー
        EndBattleList,          // 討伐戦終了リストビュー
        BattleScrollBar,        // 出撃募集スクロールバー
        EndBattleScrollBar,     // 討伐戦終了スクロールバー
        /// <summary>
        /// BannerBossMine, BannerBoss and BannerClose are the template banners. getManageObject
        /// with one of these indexes and a banner name yields a per-room banner, and each template
        /// is deactivated after a build so only the generated banners stay visible.
        /// </summary>
        BannerBossMine,         // 自分のボスバナー
        BannerBoss,             // ボスバナー
        BannerClose,            // 完了済みボスバナー
        /// <summary>
        /// Template for the page lamps; createPageLampObject makes one object per page from it and
        /// positions them horizontally.
        /// </summary>
        Lamp,                   // ページランプ
        BarTitleAnim,           // タイトル文言アニメ
        /// <summary>
        /// Its Animation component is stored as mAnimRankingBorad, and the reward flows deactivate
        /// and reactivate this object around the reward screen.
        /// </summary>
        RankingBoradAnim,       // ランキングボード
        /// <summary>
        /// setDrawBattleList writes the alpha of this object's UIPanel, while the finished list
        /// uses the panel on EndBattleList itself.
        /// </summary>
        BattleListAlpha,        // 出撃募集リスト
        /// <summary>
        /// Shown only while the finished tab is selected and it has more than one page.
        /// </summary>
        ArrowRoot,          // 出撃募集、討伐戦終了リスト左右ボタン
        Max
    };

    /// <summary>
    /// Indexes into szUiBannerBossObjectName for banners of bosses whose room is not flagged
    /// own_boss_flag; the order must match that array. Prize is 14 here but 17 in
    /// EUiBannerBossMineObject, so any code that touches Prize picks the enum from own_boss_flag
    /// first.
    /// </summary>
    private enum EUiBannerBossObject
    {
        /// <summary>
        /// Icon is 0 in all three banner enums, which is what lets setTextureBattleBanner use this
        /// enum's Icon for own-boss banners as well.
        /// </summary>
        Icon = 0,               // アイコン(enum EUiBannerBossObject と対応させる)
        Button,		            // 全体ボタン
        Entry,                  // 参戦中
        Defeat,                 // 撃破
        BossName,               // ボス名
        BossHpLabel,            // "BOSSのHP"ラベル
        BossHpNum,              // BOSSのHP
        RankName,               // 入準と昇準
        Level,                  // Lv数値
        EntryLabel,             // "参加者"ラベル
        EntryNum,               // 参加者数
        TimeLabel,              // "残り時間"ラベル
        TimeNum,                // 残り時間
        HpGauge,                // BOSSのHPゲージ
        Prize                   // "報酬あり"
    };
    /// <summary>
    /// Used for rooms with own_boss_flag set. Compared with the other boss banner, it adds the two
    /// support request buttons and the plate pair that empty_flag switches between, and it has no
    /// BossName entry.
    /// </summary>
    private enum EUiBannerBossMineObject
    {
        Icon = 0,               // アイコン(enum EUiBannerBossMineObject と対応させる)
        Button,		            // 全体ボタン
        FriendResuestButton,    // フレンド支援要請ボタン
        AllRequestButton,       // 全体の支援要請ボタン
        Entry,                  // 参戦中
        Defeat,                 // 撃破
        BossHpLabel,            // "BOSSのHP"ラベル
        BossHpNum,              // BOSSのHP
        RankName,               // 入準と昇準
        Level,                  // Lv数値
        EntryLabel,             // "参加者"ラベル
        EntryNum,               // 参加者数
        TimeLabel,              // "残り時間"ラベル
        TimeNum,                // 残り時間
        HpGauge,                // BOSSのHPゲージ
        /// <summary>
        /// PlateInfo and PlateInfoNone are toggled as a pair by empty_flag in
        /// createObjectBattleBanner, and only banners showing PlateInfo get their labels, button
        /// values and timer filled.
        /// </summary>
        PlateInfo,              // プレートあり
        PlateInfoNone,          // プレートなし
        Prize                   // "報酬あり"
    };
    /// <summary>
    /// Indexes into szUiBannerCloseObjectName for finished-list banners. These have a BattleResult
    /// label instead of the timer, entry and defeat markers.
    /// </summary>
    private enum EUiBannerCloseObject
    {
        Icon = 0,               // アイコン(enum EUiBannerCloseObject と対応させる)
        Button,                 // 全体ボタン
        BossName,               // ボス名
        BossHpLabel,            // "BOSSのHP"ラベル
        BossHpNum,              // BOSSのHP
        RankName,               // 入準と昇準
        Level,                  // Lv数値
        EntryLabel,             // "参加者"ラベル
        EntryNum,               // 参加者数
        BattleResult,           // 討伐結果ラベル
        HpGauge                 // BOSSのHPゲージ
    };

    // ステップ
    private enum eStep
    {
        /// <summary>
        /// The four direct-entry steps run when the parent screen reports IsDirectBossList. They
        /// fetch a fresh room list from the server and build the banners before the entry
        /// animation, instead of using the list handed over by the parent.
        /// </summary>
        DirectNetInit = 0,		            // ネットワークの初期化直入場用
        DirectNetWait,                      // ネットワーク処理中直入場用
        DirectImageLoadWait,                // 画像ロード中直入場用
        /// <summary>
        /// Despite the name, nothing waits here. It re-enables the shortcuts, hides the indicator,
        /// shows the list and moves straight to InInit.
        /// </summary>
        DirectRepositionWait,               // リポジション待ち直入場用

        /// <summary>
        /// Normal entry starts here: initialize has already built the banners, so only the textures
        /// and both grid repositions are waited for.
        /// </summary>
        LoadInit = 4,				        // 待機状態の初期化
        LoadWait,					        // 待機中

        /// <summary>
        /// InInit, InWait and Run make up the common entry path, and every sub-flow below ends by
        /// returning to Run.
        /// </summary>
        InInit = 6,					        // 移行処理の初期化
        InWait,						        // 移行処理中
        Run,						        // メイン

        /// <summary>
        /// Leaving the menu: the out clips play, then OutWait asks the parent for a category change
        /// and moves to End.
        /// </summary>
        OutInit = 9,				        // 移行処理の初期化
        OutWait,					        // 移行処理中

        HelpInit = 11,				        // ヘルプ画面呼出し初期化
        HelpWait,					        // ヘルプ画面呼出中

        /// <summary>
        /// Reload of the recruiting list, entered from Reload on tab 0.
        /// </summary>
        GetBattleListNetInit = 13,          // ネットワークの初期化
        GetBattleListNetWait,				// ネットワーク処理中

        GetBattleListImageLoadWait,         // 画像ロード中
        GetBattleListRespositionWait,       // リポジション待ち

        /// <summary>
        /// Fetch of the finished list. It is entered from Reload on tab 1 and also the first time
        /// tab 2 opens while that list is empty.
        /// </summary>
        GetEndListNetInit = 17,             // ネットワークの初期化
        GetEndListNetWait,                  // ネットワーク処理中

        GetEndListImageLoadWait,            // 画像ロード中
        GetEndListRepositionWait,           // リポジション待ち

        /// <summary>
        /// Page change within already fetched finished data; no network request is made.
        /// </summary>
        ChangePageEndListInit = 21,         // ネットワークの初期化
        ChangePageEndListWait,              // 画像ロード中

        /// <summary>
        /// A support request for the selected own-boss banner, then a result dialog.
        /// </summary>
        SupportRequestNetInit = 23,         // 支援要請ネットワーク初期化
        SupportRequestNetWait,              // 支援要請ネットワーク処理中
        SupportRequestNetDialogWait,        // ダイアログ表示中

        /// <summary>
        /// Reward screen for a room still in BOSS_FIGHT, entered from a recruiting plate.
        /// </summary>
        RewardInit = 26,                    // 報酬画面初期化
        RewardWait,                         // 報酬画面遷移待ち
        RewardWait2,                        // 報酬画面復帰待ち

        /// <summary>
        /// Result screen for a finished-list plate, which also goes through objectRaidMenuReward.
        /// </summary>
        EndBattleRankInit = 29,             // 討伐結果画面初期化
        EndBattleRankWait,                  // 討伐結果画面動作中
        EndBattleRankWait2,                 // 討伐結果画面復帰待ち

        /// <summary>
        /// A notice dialog shown when a recruiting plate is picked whose battle has already ended
        /// or run out of time.
        /// </summary>
        BattleEndDialogInit = 32,           // 討伐戦終了メッセージダイアログ初期化
        BattleEndDialogWait,                // 討伐戦終了メッセージダイアログ待ち

        /// <summary>
        /// Terminal step: it deactivates the object and stays here every later frame.
        /// </summary>
        End = 34,					        // 終了
    };

    // 選択したボタン
    private enum eSelectButton
    {
        /// <summary>
        /// None means no pending action. sendButtonMessage writes a member only while the step is
        /// Run, and the Run step consumes it, usually resetting it to None.
        /// </summary>
        None = 0,					// 何も選択されていない
        Back,                       // 戻る
        Tab1,                       // 出撃募集
        Tab2,                       // 討伐戦終了
        /// <summary>
        /// Plate covers both recruiting banner kinds, and EndBattlePlate covers finished banners.
        /// </summary>
        Plate,                      // プレート
        EndBattlePlate,             // 討伐戦終了プレート
        ArrowL,                     // 前ページ↑ 
        ArrowR,                     // 次ページ↑  
        Reload,                     // リロード
        Help,						// ヘルプ
        /// <summary>
        /// FriendRequest sets mRequestType to 1 and AllRequest sets it to 0 before the request is
        /// sent.
        /// </summary>
        FriendRequest,              // フレンド支援要請
        AllRequest,                 // すべての支援要請
    };

    // ローカルボタンID
    private enum eButtonLocalId
    {
        // ローカルボタンID
        // 0:無効なID
        None = 0,
        Back = 25, //ｲﾍﾞﾝﾄと被るので25から 戻る
        Tab1 = 27, //ｲﾍﾞﾝﾄと被るので25から 出撃募集
        Tab2 = 28, //ｲﾍﾞﾝﾄと被るので25から 討伐戦終了
        /// <summary>
        /// Plate1 and Plate2 are both handled as recruiting-list banners and Plate3 as a
        /// finished-list banner. Which banner was pressed comes from the button's user value, not
        /// from these ids.
        /// </summary>
        Plate1 = 34, //ｲﾍﾞﾝﾄと被るので25から プレート1
        Plate2 = 35, //ｲﾍﾞﾝﾄと被るので25から プレート2
        Plate3 = 36, //ｲﾍﾞﾝﾄと被るので25から プレート3
        ArrowL = 37, //ｲﾍﾞﾝﾄと被るので25から 矢印ボタン左
        /// <summary>
        /// ArrowL and ArrowR move the finished-list page and wrap at both ends.
        /// </summary>
        ArrowR = 68, //ｲﾍﾞﾝﾄと被るので25から 矢印ボタン右
        Reload = 67, //ｲﾍﾞﾝﾄと被るので25から リロード
        Help = 26, //ｲﾍﾞﾝﾄと被るので25から ヘルプ
        FriendRequest = 32, //ｲﾍﾞﾝﾄと被るので25からフレンド支援要請ボタン
        AllRequest = 33 //ｲﾍﾞﾝﾄと被るので25からすべての支援要請ボタン
    };

    /*
     * AnimName_Name
     */
    private enum eAnimName
    {
        /// <summary>
        /// Each value indexes mAnimName, so the two must stay in the same order.
        /// </summary>
        TitleBarIn = 0,
        TitleBarOut = 1,
        RankingBoradIn = 2,
        RankingBoradOut = 3
    };
    /// <summary>
    /// Clip names played on mAnimTitleBar and mAnimRankingBorad: the in clips on entry and after a
    /// reward screen, the out clips on exit and before a reward screen.
    /// </summary>
    private string[] mAnimName = new string[]
    {
        "ui_16_title-bar_in",
        "ui_16_title-bar_out",
        "ui_16_panel_in",
        "ui_16_panel_out"
    };

    /// <summary>
    /// Public message id answered by messageCallback, which returns one of this menu's managed
    /// objects to the caller.
    /// </summary>
    public enum eReceiveMessage
    {
        GetManageGameObject = 0,
    }

    // バナー情報
    private class BannerInfo
    {
        /// <summary>
        /// Position of the room in the list it was built from. It is set as the user value of the
        /// banner's buttons and matched by getBattleBannerInfo and getEndBattleBannerInfo, so it
        /// still identifies the room after sorting.
        /// </summary>
        public int                  id;             // Id
        /// <summary>
        /// Null until a banner object is built, after release, and for finished entries that are
        /// not on the current page.
        /// </summary>
        public Base2DObject         objBanner;      // バナー
        /// <summary>
        /// 0 means no texture load has been requested yet. The request methods only add a load when
        /// this is 0, and release keeps it, so a rebuilt banner reuses the texture already loaded.
        /// </summary>
        public uint                 textureId;      // テクスチャId
        /// <summary>
        /// Set once the icon texture is assigned and cleared on release, so the next banner object
        /// built for this entry gets the texture again.
        /// </summary>
        public bool                 textureSetFlag; // テクスチャセットフラグ
        /// <summary>
        /// -1 means no image, and the request methods then skip this entry; the builders replace it
        /// with the unit master image number of the boss.
        /// </summary>
        public int                  imageNo;        // 画像No
        /// <summary>
        /// Sort key used by SortBannerInfoList in ascending order; see the two list builders for
        /// how it is derived.
        /// </summary>
        public int                  prio;           // ソートに使う値
        public RaidRoomInfo         roomInfo;       // ルーム情報

        /// <summary>
        /// These defaults are the 'nothing yet' values that the texture request, texture set and
        /// release steps test for.
        /// </summary>
        public BannerInfo()
        {
            objBanner = null;
            textureId = 0;
            textureSetFlag = false;
            imageNo = -1;
        }
    }

    /**
	 * コンストラクタ
	 */
    public objectRaidMenuBossList()
    {
    }

    /* リソースロード中に呼ばれます */
    public override void initialize()
    {
        // Base initialization runs first, so the screen and managed-object helpers used below are
        // ready.
        base.initialize();

        //出撃部屋リスト取得
        mRoomList = (List<RaidRoomInfo>)sendMessageScreen(screenRaidMenu.eReceiveMessage.GetRaidRoomList);

        //直入場チェック
        bool directInFlag = (bool)sendMessageScreen(screenRaidMenu.eReceiveMessage.IsDirectBossList);

        // オブジェクトの取得
        setupManageObjects(szUiObjectName);
        // The object is activated before the root's children, so the lookups and animations below
        // act on active objects.
        setActiveFlag(true);

        // ルートオブジェクトを探して有効にする
        Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.Root), true);

        //タイトルバーアニメ取得
        mAnimTitleBar = getManageGameObject((int)EUiObject.BarTitleAnim).GetComponent<UnityEngine.Animation>();
        // The in clip is started and at once stopped before setAnimZeroFrame. The title bar is
        // held on that clip rather than left in its final layout until InInit plays it for real.
        mAnimTitleBar.Play(mAnimName[(int)eAnimName.TitleBarIn]);
        mAnimTitleBar.Stop();
        Utility.setAnimZeroFrame(mAnimTitleBar, null);

        //ランキングボードアニメ取得
        mAnimRankingBorad = getManageGameObject((int)EUiObject.RankingBoradAnim).GetComponent<UnityEngine.Animation>();
        // Same preparation for the ranking board, whose in clip InInit plays alongside the title
        // bar.
        mAnimRankingBorad.Play(mAnimName[(int)eAnimName.RankingBoradIn]);
        mAnimRankingBorad.Stop();
        Utility.setAnimZeroFrame(mAnimRankingBorad, null);

        //ヘルプ画面表示(ヘルプ画面からフラットメッセージみて前画面復帰時、表示するとアニメーションしやすくないので、今使ってないヘルプメッセージ表示を使ってます)
        sendMessageScreen(screenMyPage.eReceiveMessage.HelpMessage, new object[] { SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 636) });

        // Normal entry starts at LoadInit; the direct-entry check at the end of this method may
        // replace it with DirectNetInit.
        mStep = eStep.LoadInit;
        mBackFlag = false;
        mForceCloseFlag = false;
        // Tab 0 is the recruiting list. mPageMax and mPage are placeholders until a finished-list
        // fetch recomputes them in createEndBattleBannerInfoList.
        mSelectTab = 0;
        mPageMax = 1;
        mPage = 0;

        // setCurrentTab fades the tab that is not selected; arrows are hidden because paging only
        // applies to the finished tab.
        setCurrentTab(mSelectTab);
        setDrawArrow(false);

        // バナーの有効無効制御用
        mActiveControllBattleList = Utility.getOrAddComponent<UIActiveControll>(getGameObject(getManageGameObject((int)EUiObject.BattleList), "visible_bnr_gatya"));
        mActiveControllEndBattleList = Utility.getOrAddComponent<UIActiveControll>(getGameObject(getManageGameObject((int)EUiObject.EndBattleList), "visible_bnr_gatya"));

        // リポジションイベント
        // 出撃募集
        GameObject goRepo = getGameObject(getManageGameObject((int)EUiObject.BattleList), "list_scroll-view");
        // The reposition callbacks set the mGridReposition flags, which the wait steps in update
        // check before applying textures.
        UIGrid uiGridRepo = getGameObject(goRepo, "Grid-raidpanel").GetComponent<UIGrid>();
        uiGridRepo.onReposition = OnRepositionBattleList;
        // Requesting a reposition now makes each grid call its callback once, which is how
        // mGridRepositionEndBattleList becomes true for LoadWait even though no finished banners
        // exist yet.
        uiGridRepo.repositionNow = true;
        UIScrollView uiScrollViewRepo = goRepo.GetComponent<UIScrollView>();
        // The scroll view is moved back to its start position after the grid is set up.
        uiScrollViewRepo.ResetPosition();
        // 討伐完了済み
        goRepo = getGameObject(getManageGameObject((int)EUiObject.EndBattleList), "list_scroll-view");
        uiGridRepo = getGameObject(goRepo, "Grid-raidpanel").GetComponent<UIGrid>();
        uiGridRepo.onReposition = OnRepositionEndBattleList;
        uiGridRepo.repositionNow = true;
        uiScrollViewRepo = goRepo.GetComponent<UIScrollView>();
        uiScrollViewRepo.ResetPosition();

        // ステップ初期設定
        if(directInFlag)
        {
            //直入場
            mStep = eStep.DirectNetInit;
        }
        else
        {
            //通常入場
            createBattleBannerInfoList();
            createObjectBattleBanner();
            setDrawBattleList(true);
        }
        // The finished list starts hidden and empty. Because mEndBattleBannerInfoList has no
        // entries, the first switch to tab 2 triggers GetEndListNetInit.
        setDrawEndBattleList(false);
    }

    /*
     * 初期化
     */
    public override void _initialize()
    {
        // Only forwards to the base class; all setup is done in initialize.
        base._initialize();
    }


    /**
	 * 以下画面スウェーが必要な場合記述
	 */
	public override void update()
	{
        // The base update runs before the step machine. After the switch, updateText refreshes the
        // recruiting timers every frame, whatever the step.
        base.update();

        // One case runs per frame. Wait cases break without changing mStep until their condition
        // holds, and the next frame checks again.
        switch (mStep)
        {

        /*******************/
        //直入場////////////
        /*******************/
        case eStep.DirectNetInit:
            // ショートカットボタン無効化
            sendMessageScreen(screenMyPage.eReceiveMessage.SetShortcutDisable);

            // The indicator stays up until DirectRepositionWait, and the list is hidden and
            // emptied so no stale banners show while the server is asked.
            GameManager.getScreenResident().getIndicator().setDisp(true);
            setDrawBattleList(false);
            releaseObjectBattleBanner();
            // createBattleBannerInfoList appends to this list, so it must be emptied before each
            // rebuild or entries would double.
            mBattleBannerInfoList.Clear();
            // サーバーから情報取得
            mRoomListNet = new INetReqRaids_getRoomList();
            // Creating the request object starts the room list request; the next step polls it.
            mStep = eStep.DirectNetWait;
            break;
        case eStep.DirectNetWait:
            // Polls every frame until the request reports it has ended.
            if (!mRoomListNet.isEnd()) break;

            if (mRoomListNet.isError() || mRoomListNet.isCanceled())  //エラーか中断したらこれを読む意味がない
            {
                break;
            }

            // 部屋情報を作成
            mRoomList = new List<RaidRoomInfo>();
            // A new RaidRoomInfo is made for each server room entry, and the resulting list
            // replaces mRoomList and is passed back to the parent screen.
            for (int i = 0; i < mRoomListNet._data.room_data.Count; i++)
            {
                RaidRoomInfo roomInfo = new RaidRoomInfo(mRoomListNet._data.room_data[i]);
                mRoomList.Add(roomInfo);
            }
            // レイドボス情報を保存
            sendMessageScreen(screenRaidMenu.eReceiveMessage.SetRaidRoomList, new object[] { mRoomList });

            // 更新データがあったら
            if (mRoomListNet._data.update_data != null)
            {
                // update_data is optional; when present, its quest data and defeat count are
                // forwarded to the my-page screen.
                sendMessageScreen(screenMyPage.eReceiveMessage.SetRaidQuestData, new object[] { mRoomListNet._data.update_data.raid_quest_data });
                sendMessageScreen(screenMyPage.eReceiveMessage.SetRaidDefeatNum, new object[] { mRoomListNet._data.update_data.defeat_num });
            }

            // Builds the sorted banner info list and then the banner objects.
            // createObjectBattleBanner clears mGridRepositionBattleList, so the next step waits
            // for the grid callback.
            createBattleBannerInfoList();
            createObjectBattleBanner();

            // リミテッドボスの画像をロードする
            requestLoadTextureBattleBanner();
            // Texture loads were requested just above; the next step waits on both the grid and
            // the container.
            mStep = eStep.DirectImageLoadWait;
            break;
        // The grid must have repositioned, and every request in mResourceIdContainer must be
        // loaded, before the icons are assigned.
        case eStep.DirectImageLoadWait:
            // リポジションが終わっていなければ次へ進まない
            if (mGridRepositionBattleList == false)
            {
                break;
            }
            // テクスチャがロードされていなければ次へ進まない
            if (isLoadedTexture() == false)
            {
                break;
            }
            // 画像貼り付け
            setTextureBattleBanner();
            // Moves on to the step that finishes direct entry.
            mStep = eStep.DirectRepositionWait;
            break;
        case eStep.DirectRepositionWait:

            // ショートカットボタン有効化
            sendMessageScreen(screenMyPage.eReceiveMessage.SetShortcutEnable);

            // The indicator shown in DirectNetInit is hidden, and the list becomes visible before
            // the entry animation starts.
            GameManager.getScreenResident().getIndicator().setDisp(false);
            setDrawBattleList(true);
            mStep = eStep.InInit;
            break;

        /*******************/
        //カテゴリから入場///
        /*******************/
        case eStep.LoadInit:
            // レイドボスのリミテッドボスの画像をロードする
            requestLoadTextureBattleBanner();
            // Requests icons for the banners that initialize built; entries that already have a
            // textureId are skipped.
            mStep = eStep.LoadWait;
            break;
        // Unlike the reload waits, normal entry also waits for the finished-list grid, whose
        // callback fires from the repositionNow set in initialize.
        case eStep.LoadWait:
            // レイドボスのリポジションが終わっていなければ次へ進まない
            if (mGridRepositionBattleList == false)
            {
                break;
            }
            // レイドボスの倒したリポジションが終わっていなければ次へ進まない
            if (mGridRepositionEndBattleList == false)
            {
                break;
            }
            // テクスチャがロードされていなければ次へ進まない
            if (isLoadedTexture() == false)
            {
                break;
            }
            // 画像貼り付け
            setTextureBattleBanner();
            // The same icon assignment as direct entry, after which both entry paths share InInit.
            mStep = eStep.InInit;
            break;

        /*******************/
        //共通部分(アニメーション)
        /*******************/
        case eStep.InInit:
            // テキスト初期化
            initText();
            // 演出初期化
            mAnimTitleBar.Play(mAnimName[(int)eAnimName.TitleBarIn]);
            // Both in clips start together; nothing waits for them to finish.
            mAnimRankingBorad.Play(mAnimName[(int)eAnimName.RankingBoradIn]);
            // InWait is left on the very next frame.
            mStep = eStep.InWait;
            break;
        case eStep.InWait:
            // Shows the scroll view and scroll bar of the selected tab and hides the other's.
            setCurrentList(mSelectTab);
            mStep = eStep.Run;
            break;
        case eStep.Run:
            // Acts on the button recorded by sendButtonMessage. Cases that stay on the menu reset
            // mSelectButton to None so the action runs once.
            switch (mSelectButton)
            {
            // Back keeps mBackFlag set, so OutWait asks the parent for the BossSearch category
            // instead of BattleInfo.
            case eSelectButton.Back:
                // 戻る
                mBackFlag = true;
                mStep = eStep.OutInit;
                break;
            // Switching back to recruiting needs no fetch, since that list is rebuilt on entry and
            // on reload.
            case eSelectButton.Tab1:
                // 出撃募集タブ
                mSelectTab = 0;
                setCurrentTab(mSelectTab);
                setCurrentList(mSelectTab);
                setDrawArrow(false);
                mSelectButton = eSelectButton.None;
                break;
            // The arrows appear only when the finished list has at least two pages. For example,
            // 45 finished rooms give mPageMax 3 and show the arrows, while 20 give 1 and hide
            // them.
            case eSelectButton.Tab2:
                // 討伐戦終了タブ
                mSelectTab = 1;
                setCurrentTab(mSelectTab);
                setCurrentList(mSelectTab);
                setDrawArrow(mPageMax > 1 ? true : false);
                mSelectButton = eSelectButton.None;
                // An empty finished list triggers a fetch, so after a fetch that returned no
                // rooms, every later switch to tab 2 fetches again.
                if(0 == mEndBattleBannerInfoList.Count)
                {
                    mStep = eStep.GetEndListNetInit;
                }
                break;
            // mSelectRoomInfo was set by sendButtonMessage from the pressed banner's user value
            // before this case runs.
            case eSelectButton.Plate:
                // プレート
                // 会戦中?
                if(mSelectRoomInfo.mRoomInfo.state == (int)mosyouCmd.PARAM.BOSS_STATE.BOSS_FIGHT)
                {
                    // ここには来ない筈
                    mSelectRoomInfo.mRoomInfo.state = (int)mosyouCmd.PARAM.BOSS_STATE.REWARD;
                    // SE
                    GameManager.playSe(GameManager.eSeType.SeType_DecisionL);
                    // The room's state is set to REWARD in place before the reward flow, so
                    // RewardWait2 later hides this banner's Prize label, because its state is no
                    // longer BOSS_FIGHT.
                    mSelectButton = eSelectButton.None;
                    mStep = eStep.RewardInit;
                    // この下に入らないようにbreak
                    break;
                }
                // 終了済みか時間切れ?
                if ((mSelectRoomInfo.mRoomInfo.end_state > 0) || (0 >= mSelectRoomInfo.mLimitTimer.remainTotalSeconds))
                {
                    // img(出撃募集)
                    //	id	20(ダウンロードID１)
                    //	文言	既に終了した討伐戦を選択しています
                    //	サイズ	横：960　縦：328
                    // SE
                    GameManager.playSe(GameManager.eSeType.SeType_DecisionL);
                    // A room counts as finished when end_state is above 0 or its timer has no
                    // seconds left; either one shows the notice dialog instead of leaving the
                    // menu.
                    mSelectButton = eSelectButton.None;
                    mStep = eStep.BattleEndDialogInit;
                    // この下に入らないようにbreak
                    break;
                }
                // For a live room, the new-quest flag is cleared and the room info is given to the
                // parent screen, then the menu leaves with mBackFlag false, which leads to the
                // BattleInfo category.
                sendMessageScreen(screenRaidMenu.eReceiveMessage.SetNewRaidQuestFlag, new object[] { false });
                // 次画面用にデータを入れる
                sendMessageScreen(screenRaidMenu.eReceiveMessage.SetRaidRoomInfo, new object[] { mSelectRoomInfo });
                // SE
                GameManager.playSe(GameManager.eSeType.SeType_DecisionL);
                mSelectButton = eSelectButton.None;
                mStep = eStep.OutInit;
                break;
            // Finished plates always open the result screen, whatever their end_state.
            case eSelectButton.EndBattlePlate:
                // 討伐戦終了プレート
                GameManager.playSe(GameManager.eSeType.SeType_DecisionL);
                mSelectButton = eSelectButton.None;
                mStep = eStep.EndBattleRankInit;
                break;
            // The help step opens a web view and waits for it to close before returning to Run.
            case eSelectButton.Help:
                mSelectButton = eSelectButton.None;
                mStep = eStep.HelpInit;
                break;
            // The page wraps: with mPageMax 3, pressing left on page 0 gives page 2. The banners
            // are rebuilt by ChangePageEndListInit.
            case eSelectButton.ArrowL:
                // 前ページ
                mPage--;
                if (mPage < 0)
                {
                    mPage = mPageMax - 1;
                }
                mSelectButton = eSelectButton.None;
                mStep = eStep.ChangePageEndListInit;
                break;
            // With mPageMax 3, pressing right on page 2 gives page 0.
            case eSelectButton.ArrowR:
                // 次ページ
                mPage++;
                if (mPage >= mPageMax)
                {
                    mPage = 0;
                }
                mSelectButton = eSelectButton.None;
                mStep = eStep.ChangePageEndListInit;
                break;
            // Request type 1 is sent for the friend button. mSelectRoomInfo and
            // mSelectBannerInfoId come from the pressed banner.
            case eSelectButton.FriendRequest:
                // フレンド支援要請
                mRequestType = 1;
                mSelectButton = eSelectButton.None;
                mStep = eStep.SupportRequestNetInit;
                break;
            // Request type 0 is sent for the all button.
            case eSelectButton.AllRequest:
                // すべて支援要請
                mRequestType = 0;
                mSelectButton = eSelectButton.None;
                mStep = eStep.SupportRequestNetInit;
                break;
            // Reload refetches only the list of the current tab.
            case eSelectButton.Reload:
                // リロード
                mSelectButton = eSelectButton.None;
                if (0 == mSelectTab)
                {
                    mStep = eStep.GetBattleListNetInit;
                }
                else
                {
                    mStep = eStep.GetEndListNetInit;
                }
                break;
            }
            // Ends the Run case; any unhandled selection stays pending.
            break;

        /*******************/
        //受付画面へ移動////
        /*******************/
        case eStep.OutInit:
            // 演出初期化
            mAnimTitleBar.Play(mAnimName[(int)eAnimName.TitleBarOut]);
            // Both out clips start together, and OutWait waits for both to stop.
            mAnimRankingBorad.Play(mAnimName[(int)eAnimName.RankingBoradOut]);
            mStep = eStep.OutWait;
            break;
        // The category change is only requested after both out clips have finished playing.
        case eStep.OutWait:
            // アニメ終了まち
            if (mAnimTitleBar.isPlaying)
			{
				break;
			}
            if (mAnimRankingBorad.isPlaying)
			{
				break;
			}
            // When mForceCloseFlag is set, the menu closes without asking the parent for a
            // category change.
            if(mForceCloseFlag)
            {
                // 画面を閉じる
                mStep = eStep.End;
            }
            else
            {
                // mBackFlag is true only after Back; a plate selection leaves it false and goes to
                // BattleInfo.
                if (mBackFlag)
                {
                    // 募集受付画面にもどる
                    sendMessageScreen(screenRaidMenu.eReceiveMessage.ChangeCategory, new object[] { screenRaidMenu.eCategory.BossSearch });

                }
                else
                {
                    //戦闘情報公開画面に行く
                    sendMessageScreen(screenRaidMenu.eReceiveMessage.ChangeCategory, new object[] { screenRaidMenu.eCategory.BattleInfo });
                }

                // 画面を閉じる
                mStep = eStep.End;
                // Either branch ends in End, which deactivates the object on the next frame.
                break;
            }
            break;

        /*******************/
        //ヘルプ画面/////////
        /*******************/

        case eStep.HelpInit:
            // Opens the raid help in a web view, then backs up and disables the shortcut buttons;
            // HelpWait restores them.
            WebView.create("http://event.example/Server/v13010/Webviews/helpRaid", true);
            setEnableShorcutButton(false);
            mStep = eStep.HelpWait;
            break;
        // Polls for a scene object named WebView each frame and stays here while one exists.
        case eStep.HelpWait:
            //ウエビューがもうない
            GameObject webView = Utility.getGameObject(null, "WebView");
            // While the web view object is still found, this step runs again on the next frame.
            if (webView != null)
            {
                //最初から待ち
                break;
            }

            // Restores the shortcut state saved by setEnableShorcutButton(false) in HelpInit.
            setEnableShorcutButton(true);
            //戻ってきた
            mStep = eStep.Run;
            break;

        /*******************/
        //リロード　募集中///
        /*******************/
        case eStep.GetBattleListNetInit:
            // The shortcut state is backed up and disabled here and restored in
            // GetBattleListRespositionWait, so the two must stay paired.
            setEnableShorcutButton(false);
            GameManager.getScreenResident().getIndicator().setDisp(true);
            setDrawBattleList(false);
            releaseObjectBattleBanner();
            // Emptied after releasing the banner objects, because createBattleBannerInfoList
            // appends to it.
            mBattleBannerInfoList.Clear();
            // サーバーから情報取得
            mRoomListNet = new INetReqRaids_getRoomList();
            // Creating the request object starts the fetch; the next step polls it.
            mStep = eStep.GetBattleListNetWait;
            break;
        case eStep.GetBattleListNetWait:
            // Nothing is read until the request has ended.
            if (!mRoomListNet.isEnd()) break;

            // On error or cancel, the finishing step runs directly. It shows the now-empty list,
            // and mRoomList keeps its previous contents.
            if (mRoomListNet.isError() || mRoomListNet.isCanceled())  //エラーか中断したらこれを読む意味がない
            {
                mStep = eStep.GetBattleListRespositionWait;
                break;
            }

            // 部屋情報を作成
            mRoomList = new List<RaidRoomInfo>();
            // Same rebuild as direct entry: new room infos, handed to the parent, with optional
            // update data forwarded.
            for (int i = 0; i < mRoomListNet._data.room_data.Count; i++)
            {
                RaidRoomInfo roomInfo = new RaidRoomInfo(mRoomListNet._data.room_data[i]);
                mRoomList.Add(roomInfo);
            }
            // レイドボス情報を保存
            sendMessageScreen(screenRaidMenu.eReceiveMessage.SetRaidRoomList, new object[] { mRoomList });

            // 更新データがあったら
            if (mRoomListNet._data.update_data != null)
            {
                sendMessageScreen(screenMyPage.eReceiveMessage.SetRaidQuestData, new object[] { mRoomListNet._data.update_data.raid_quest_data });
                sendMessageScreen(screenMyPage.eReceiveMessage.SetRaidDefeatNum, new object[] { mRoomListNet._data.update_data.defeat_num });
            }

            // Rebuilds the banners, which clears mGridRepositionBattleList until the grid callback
            // sets it again.
            createBattleBannerInfoList();
            createObjectBattleBanner();
            // リミテッドボスの画像をロードする
            requestLoadTextureBattleBanner();
            // Unlike LoadWait, this wait ignores the finished-list grid.
            mStep = eStep.GetBattleListImageLoadWait;
            break;
        // Waits for the recruiting grid callback and for every texture request in the container.
        case eStep.GetBattleListImageLoadWait:
            // リポジションが終わっていなければ次へ進まない
            if (!mGridRepositionBattleList)
            {
                break;
            }
            // 更に、テクスチャがロードされていなければ次へ進まない
            if (!isLoadedTexture())
            {
                break;
            }
            // 画像貼り付け
            setTextureBattleBanner();
            mStep = eStep.GetBattleListRespositionWait;
            break;
        // Restores the shortcut state, hides the indicator and shows the list again; this is also
        // reached straight from an error or cancel.
        case eStep.GetBattleListRespositionWait:
            setEnableShorcutButton(true);
            GameManager.getScreenResident().getIndicator().setDisp(false);
            setDrawBattleList(true);
            mStep = eStep.Run;
            break;

        /*******************/
        //リロード　討伐終了済み///
        /*******************/
        case eStep.GetEndListNetInit:
            // Same shortcut backup and disable as the recruiting reload, undone in
            // GetEndListRepositionWait.
            setEnableShorcutButton(false);
            GameManager.getScreenResident().getIndicator().setDisp(true);
            setDrawEndBattleList(false);
            releaseObjectEndBattleBanner();
            // Emptied after release, because createEndBattleBannerInfoList appends to it.
            mEndBattleBannerInfoList.Clear();

            // 込んでいるときはタイミングが悪いので、前消す
            releasePageLampObject();

            // サーバーから情報取得
            mCloseRoomListNet = new INetReqRaids_getCloseRoomList();
            // The page lamps were released just above, and new ones are made for the fetched page
            // count in GetEndListRepositionWait.
            mStep = eStep.GetEndListNetWait;
            break;
        case eStep.GetEndListNetWait:

            // Like the direct-entry path, this wait checks for error or cancel before reading
            // _data.
            if (!mCloseRoomListNet.isEnd()) break;

            // On error or cancel, the finishing step runs with no pages.
            if (mCloseRoomListNet.isError() || mCloseRoomListNet.isCanceled())  //エラーか中断したらこれを読む意味がない
            {
                mPage = 0;
                // mPageMax 0 makes createPageLampObject build no lamps and keeps the arrows
                // hidden.
                mPageMax = 0;
                mStep = eStep.GetEndListRepositionWait;
                break;
            }

            // 終了済み部屋情報を作成
            mCloseRoomList = new List<RaidRoomInfo>();
            // A new RaidRoomInfo is built for each finished room, into mCloseRoomList; unlike the
            // recruiting list, it is not handed to the parent screen.
            for (int i = 0; i < mCloseRoomListNet._data.close_room_data.Count; i++)
            {
                RaidRoomInfo roomInfo = new RaidRoomInfo(mCloseRoomListNet._data.close_room_data[i]);
                mCloseRoomList.Add(roomInfo);
            }

            // Builds the info list, which also resets mPage to 0 and computes mPageMax from the
            // entry count.
            createEndBattleBannerInfoList();
            // Only the banners of page 0 are built.
            createObjectEndBattleBanner();
            // リミテッドボスの画像をロードする
            requestLoadTextureEndBattleBanner();
            // Icons are requested for every finished entry, not only for the current page.
            mStep = eStep.GetEndListImageLoadWait;
            break;
        // Waits for the finished-list grid callback and for every request in the shared container.
        case eStep.GetEndListImageLoadWait:
            // リポジションが終わっていなければ次へ進まない
            if (!mGridRepositionEndBattleList)
            {
                break;
            }
            // 更に、テクスチャがロードされていなければ次へ進まない
            if (!isLoadedTexture())
            {
                break;
            }
            // 画像貼り付け
            setTextureEndBattleBanner();
            mStep = eStep.GetEndListRepositionWait;
            break;
        // Restores the shortcut state, hides the indicator, shows the finished list, then builds
        // the lamps and arrows for the new page count.
        case eStep.GetEndListRepositionWait:
            setEnableShorcutButton(true);
            GameManager.getScreenResident().getIndicator().setDisp(false);
            setDrawEndBattleList(true);

            // ページランプ生成
            createPageLampObject(mPageMax);
            // Highlights the lamp of mPage, which is 0 after a fetch.
            setPageLamp(mPage);
            // Arrows appear only for two or more pages, the same rule used by Tab2.
            setDrawArrow(mPageMax > 1 ? true : false);
            mStep = eStep.Run;
            break;

        /*******************/
        //討伐終了リストページ移動///
        /*******************/
        case eStep.ChangePageEndListInit:
            // Hides the list and releases only the current page's banner objects; the info entries
            // and their texture ids stay.
            setDrawEndBattleList(false);
            releaseObjectEndBattleBanner();
            // Builds the banners for the new mPage, which clears mGridRepositionEndBattleList
            // until the grid callback runs.
            createObjectEndBattleBanner();
            // リミテッドボスの画像をロードする
            requestLoadTextureEndBattleBanner();
            // Entries loaded on an earlier visit keep their textureId, so only pages not yet seen
            // add new loads.
            mStep = eStep.ChangePageEndListWait;
            break;
        // Waits for the grid callback and the container, like the fetch path.
        case eStep.ChangePageEndListWait:
            // リポジションが終わっていなければ次へ進まない
            if (!mGridRepositionEndBattleList)
            {
                break;
            }
            // テクスチャがロードされていなければ次へ進まない
            if (!isLoadedTexture())
            {
                break;
            }
            // 画像貼り付け
            setTextureEndBattleBanner();
            // Shows the list again and moves the lit lamp to the new page; the lamp objects
            // themselves are kept.
            setDrawEndBattleList(true);
            setPageLamp(mPage);
            mStep = eStep.Run;
            break;

        /*******************/
        //支援要請///
        /*******************/
        case eStep.SupportRequestNetInit:
            // Shortcuts are backed up and disabled, and the indicator is shown, until the request
            // ends.
            setEnableShorcutButton(false);
            GameManager.getScreenResident().getIndicator().setDisp(true);
            // 支援要請送信
            mSupportRequestNet = new INetReqRaids_sendSupportRequest(mRequestType, mSelectRoomInfo.mRoomInfo.room_uid);
            // The request carries mRequestType and the selected room's room_uid.
            mStep = eStep.SupportRequestNetWait;
            break;
        case eStep.SupportRequestNetWait:
            // The shortcuts and indicator are restored as soon as the request ends, before its
            // result is looked at.
            if (!mSupportRequestNet.isEnd()) break;
            setEnableShorcutButton(true);
            GameManager.getScreenResident().getIndicator().setDisp(false);

            // With no response data, the step returns to Run without a dialog.
            if (null == mSupportRequestNet._data)
            {
                // 何もしない
                mStep = eStep.Run;
            }
            else
            {
                // The dialog is added as a child object; its mediator is kept so
                // SupportRequestNetDialogWait can poll for its close.
                CommonDialog dialog = new CommonDialog();
                mConfirmDialog = dialog.getMediator();
                addObject(dialog);

                string[] buttonName = new string[1];
                // The single button label comes from system message 2.
                buttonName[0] = SystemManager.getMessageManager().getMessage(EResourceMessage.SYSTEM, 2);
                string messageBody;
                if (null != mSupportRequestNet._data)
                {
                    // Request type 0 uses message 638 and type 1 uses 637, each formatted with the
                    // request_num returned by the server.
                    if (0 == mRequestType)
                    {
                        messageBody = SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, 638, new object[] { mSupportRequestNet._data.request_num });
                    }
                    else
                    {
                        messageBody = SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, 637, new object[] { mSupportRequestNet._data.request_num });
                    }

                    // バナー数をさがす
                    BannerInfo bannerInfo = getBattleBannerInfo(mSelectBannerInfoId);
                    // 支援要請ボタン活性設定
                    setActiveSupportRequestButton(bannerInfo, mSupportRequestNet._data.support_flag);
                    // ここで、データも更新しておく
                    bannerInfo.roomInfo.mRoomInfo.support_flag = mSupportRequestNet._data.support_flag;
                }
                else
                {
                    // すでに支援要請済み
                    messageBody = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 639);
                }

                // A small dialog with one button; button type 1 is set to red, and button 0 is
                // also used as the back button.
                mConfirmDialog.setupDialog(CommonDialog.Small, messageBody, false, false, buttonName);
                mConfirmDialog.setButtonType(1, CommonDialog.ButtonType.ColorRed);
                mConfirmDialog.setBackButton(0);
                mConfirmDialog.setToneDown(true);
                mStep = eStep.SupportRequestNetDialogWait;
            }

            break;
        // Returns to Run once the mediator reports the dialog closed.
        case eStep.SupportRequestNetDialogWait:
            if (!mConfirmDialog.close)
            {
                break;
            }
            mStep = eStep.Run;
            break;

        /*******************/
        //報酬画面
        /*******************/
        case eStep.RewardInit:
            // ショートカットボタン無効化
            sendMessageScreen(screenMyPage.eReceiveMessage.SetShortcutDisable, new object[] { 0 });
            // 演出初期化
            mAnimRankingBorad.Play(mAnimName[(int)eAnimName.RankingBoradOut]);
            // Both out clips play, but RewardWait waits only for the ranking board.
            mAnimTitleBar.Play(mAnimName[(int)eAnimName.TitleBarOut]);
            mStep = eStep.RewardWait;
            break;
        // Once the board clip ends, the board is deactivated and the reward object is created for
        // the selected room with true for both flags.
        case eStep.RewardWait:
            // アニメ終了まち
            if (mAnimRankingBorad.isPlaying)
            {
                break;
            }
            // ランキングボードを消す
            getManageGameObject((int)EUiObject.RankingBoradAnim).SetActive(false);
            // 報酬を与える
            mObjReward = new objectRaidMenuReward(mSelectRoomInfo.mRoomInfo.room_uid, true, true);
            // The returned id is polled in RewardWait2 to know when the reward screen has gone.
            mObjIdReward = addObject(mObjReward, "RaidReward");
            mStep = eStep.RewardWait2;
            break;
        // Waits while the reward object is alive, then brings back the board and the in clips and
        // refreshes the Prize label.
        case eStep.RewardWait2:
            if (getScreen().isObjectAlive(mObjIdReward))
            {
                // 待ち
                break;
            }
            // ランキングボードを出す
            getManageGameObject((int)EUiObject.RankingBoradAnim).SetActive(true);
            // 演出初期化
            mAnimRankingBorad.Play(mAnimName[(int)eAnimName.RankingBoradIn]);
            mAnimTitleBar.Play(mAnimName[(int)eAnimName.TitleBarIn]);

            // 報酬ありラベルを更新
            BannerInfo findBanner = getBattleBannerInfo(mSelectBannerInfoId);
            // The banner is found again by mSelectBannerInfoId, and the Prize index differs
            // between the two banner enums, so own_boss_flag picks the enum.
            int tmmpUiIndex = 0;
            if(findBanner.roomInfo.mRoomInfo.own_boss_flag)
            {
                tmmpUiIndex = (int)(EUiBannerBossMineObject.Prize);
            }
            else
            {
                tmmpUiIndex = (int)(EUiBannerBossObject.Prize);
            }
            // Prize shows only while the room state is BOSS_FIGHT; after the Plate case set it to
            // REWARD, the label is hidden.
            findBanner.objBanner.getManageGameObject(tmmpUiIndex).
                SetActive((int)mosyouCmd.PARAM.BOSS_STATE.BOSS_FIGHT == findBanner.roomInfo.mRoomInfo.state ? true : false);

            // ショートカットボタン有効化
            sendMessageScreen(screenMyPage.eReceiveMessage.SetShortcutEnable);
            // Shortcuts are re-enabled and control returns to Run.
            mStep = eStep.Run;
            break;

        /*******************/
        //討伐戦結果画面
        /*******************/
        case eStep.EndBattleRankInit:
            // ショートカットボタン無効化
            sendMessageScreen(screenMyPage.eReceiveMessage.SetShortcutDisable, new object[] { 0 });
            // 演出初期化
            mAnimRankingBorad.Play(mAnimName[(int)eAnimName.RankingBoradOut]);
            mAnimTitleBar.Play(mAnimName[(int)eAnimName.TitleBarOut]);
            mStep = eStep.EndBattleRankWait;
            break;
        // Waits only for the ranking board clip, as RewardWait does.
        case eStep.EndBattleRankWait:
            // アニメ終了まち
            if (mAnimRankingBorad.isPlaying)
            {
                break;
            }
            // ランキングボードを消す
            getManageGameObject((int)EUiObject.RankingBoradAnim).SetActive(false);
            // 報酬を与える
            bool success = false;
            // end_state 2 passes success true, while 1 and any other value leave it false.
            switch (mSelectRoomInfo.mRoomInfo.end_state)
            {
            case 1:
                success = false; // 騎士団の討伐戦負け
                break;
            case 2:
                success = true; // 騎士団の討伐戦勝ち
                break;
            }
            // The second argument false distinguishes this result screen from the reward screen
            // created in RewardWait.
            mObjReward = new objectRaidMenuReward(mSelectRoomInfo.mRoomInfo.room_uid, false, success);
            mObjIdReward = addObject(mObjReward, "RaidReward");
            mStep = eStep.EndBattleRankWait2;
            break;
        // The same teardown as RewardWait2, without the Prize label refresh.
        case eStep.EndBattleRankWait2:
            if(getScreen().isObjectAlive(mObjIdReward))
            {
                // 待ち
                break;
            }
            // ランキングボードを出す
            getManageGameObject((int)EUiObject.RankingBoradAnim).SetActive(true);
            // 演出初期化
            mAnimRankingBorad.Play(mAnimName[(int)eAnimName.RankingBoradIn]);
            mAnimTitleBar.Play(mAnimName[(int)eAnimName.TitleBarIn]);
            // ショートカットボタン有効化
            sendMessageScreen(screenMyPage.eReceiveMessage.SetShortcutEnable);
            mStep = eStep.Run;
            break;

        /*******************/
        //討伐戦終了メッセージ
        /*******************/
        case eStep.BattleEndDialogInit:

            // One-button notice built like the support result dialog, using message 640.
            CommonDialog dialog2 = new CommonDialog();
            mConfirmDialog = dialog2.getMediator();
            addObject(dialog2);

            string[] buttonName2 = new string[1];
            buttonName2[0] = SystemManager.getMessageManager().getMessage(EResourceMessage.SYSTEM, 2);
            string messageBody2 = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 640);

            // Same dialog setup as the support result: small size, button 1 red, button 0 as back.
            mConfirmDialog.setupDialog(CommonDialog.Small, messageBody2, false, false, buttonName2);
            mConfirmDialog.setButtonType(1, CommonDialog.ButtonType.ColorRed);
            mConfirmDialog.setBackButton(0);
            mConfirmDialog.setToneDown(true);
            mStep = eStep.BattleEndDialogWait;
            break;
        // Returns to Run when the notice is closed.
        case eStep.BattleEndDialogWait:
            if (!mConfirmDialog.close)
            {
                break;
            }
            mStep = eStep.Run;
            break;

        /*******************/
        //終了時
        /*******************/
        case eStep.End:
            // 非アクティブ化
            setActiveFlag(false);
            // Stays in End; update keeps calling setActiveFlag(false) on every later frame.
            break;
        default:
            break;
        }

        // テキスト更新
        updateText();

    }

    /*
     * 破棄
     */
    public override bool dead()
    {
        // Only forwards to the base class.
        return base.dead();
    }

    /*
     * 削除
     */
    public override void release()
    {
		//オブジェクト破棄
		setActiveFlag(false);

		//リソースコンテナの解放
		mResourceIdContainer.ReleaseResourceAll();

		// The object is deactivated and every texture request in the container is released before
		// the base class releases the rest.
		base.release();
    }

    /*
     * メッセージ送信
     */
    public override bool sendButtonMessage(InputReceiveParam pParam)
    {
        // Local buttons are only handled for the ArenaMenu unique id. Each case records a
        // selection only while the step is Run, so presses during loads, animations, dialogs and
        // sub-screens are dropped.
        if (pParam.iId_ == (int)eButtonUniqueId.ArenaMenu)
        {
            // ローカルボタンの場合
            switch ((eButtonLocalId)pParam.iLocalId_)
            {
            // Back plays the cancel sound; mBackFlag is set later by the Run step.
            case eButtonLocalId.Back:
                if (mStep == eStep.Run)
                {
                    mSelectButton = eSelectButton.Back;
                    GameManager.playSe(GameManager.eSeType.SeType_Cancel);
                }
                break;
            // A tab press is ignored when that tab is already selected.
            case eButtonLocalId.Tab1:
                if (mStep == eStep.Run && mSelectTab != 0)
                {
                    mSelectButton = eSelectButton.Tab1;
                    GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
                }
                break;
            case eButtonLocalId.Tab2:
                if (mStep == eStep.Run && mSelectTab != 1)
                {
                    mSelectButton = eSelectButton.Tab2;
                    GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
                }
                break;
            // No sound here; the Plate case plays it when acting. The banner id is the button's
            // user value, set with SetValue in createObjectBattleBanner.
            case eButtonLocalId.Plate1:
            case eButtonLocalId.Plate2:
                if (mStep == eStep.Run)
                {
                    mSelectButton = eSelectButton.Plate;
                    // The room info is looked up at once, so the Run step sees the room that was
                    // pressed even if the list changes later.
                    mSelectBannerInfoId = pParam.iUserValue_;
                    mSelectRoomInfo = getBattleBannerInfo(mSelectBannerInfoId).roomInfo;
                }
                break;
            // Finished-list banners are looked up in the finished info list by the same user
            // value.
            case eButtonLocalId.Plate3:
                if (mStep == eStep.Run)
                {
                    mSelectButton = eSelectButton.EndBattlePlate;
                    mSelectBannerInfoId = pParam.iUserValue_;
                    mSelectRoomInfo = getEndBattleBannerInfo(mSelectBannerInfoId).roomInfo;
                }
                break;
            // Help only records the selection; the Run step moves to HelpInit.
            case eButtonLocalId.Help:
                if (mStep == eStep.Run)
                {
                    mSelectButton = eSelectButton.Help;
                    GameManager.playSe(GameManager.eSeType.SeType_DecisionM);
                }
                break;
            case eButtonLocalId.ArrowL:
                if (mStep == eStep.Run)
                {
                    mSelectButton = eSelectButton.ArrowL;
                    GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
                }
                break;
            case eButtonLocalId.ArrowR:
                if (mStep == eStep.Run)
                {
                    mSelectButton = eSelectButton.ArrowR;
                    GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
                }
                break;
            // The support buttons carry the same banner id as the banner's main button, so the
            // selected room is taken from the pressed banner.
            case eButtonLocalId.FriendRequest:
                if (mStep == eStep.Run)
                {
                    mSelectButton = eSelectButton.FriendRequest;
                    mSelectBannerInfoId = pParam.iUserValue_;
                    mSelectRoomInfo = getBattleBannerInfo(mSelectBannerInfoId).roomInfo;
                    GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
                }
                break;
            case eButtonLocalId.AllRequest:
                if (mStep == eStep.Run)
                {
                    mSelectButton = eSelectButton.AllRequest;
                    mSelectBannerInfoId = pParam.iUserValue_;
                    mSelectRoomInfo = getBattleBannerInfo(mSelectBannerInfoId).roomInfo;
                    GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
                }
                break;
            // The Run step uses mSelectTab to decide which list to fetch.
            case eButtonLocalId.Reload:
                if (mStep == eStep.Run)
                {
                    mSelectButton = eSelectButton.Reload;
                    GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
                }
                break;
            }
        }
        //優先度高 システムボタン優先
        else if (pParam.iId_ == (int)eButtonUniqueId.System)
        {
            // The system back button is treated like the local Back, and while the step is Run it
            // returns true without passing the message on.
            switch ((eButtonSystemLocalId)pParam.iLocalId_)
            {
            case eButtonSystemLocalId.Back:
                if (mStep == eStep.Run)
                {
                    // SE
                    GameManager.playSe(GameManager.eSeType.SeType_Cancel);
                    //戻る可能の時のみ
                    mSelectButton = eSelectButton.Back;

                    DebugLog.Print("backButton", DebugLog.Category.ALL);
                    //戻れるときは送らない
                    return true;
                }
                // Outside Run, the system back falls through to the base class.
                break;
            }
        }
        else
        {
            //メインスクリーンのボタンはここで処理各オブジェクト側で必要に応じて
        }

        // 自クラスで取得出来ないならベースで処理、メッセージ不要
        //screenRaidMenuで処理されるのでここには来ない
        return base.sendButtonMessage(pParam);
    }


    /*
     * メッセージ受信
     *	@param	message	メッセージ
     *	@param	args	データ
     *	@return 各メッセージの戻り値
     */
    public override object messageCallback(object message, object[] args)
    {
        // Only GetManageGameObject is answered here; other messages go to the base class.
        if (message is eReceiveMessage)
        {
            switch ((eReceiveMessage)message)
            {
            case eReceiveMessage.GetManageGameObject:
                // 返すのはGameObjectじゃなくてオブジェクト
                if (!Utility.typeCheck(args, new Type[] { typeof(EUi16Object) }))
                {
                    // When the argument types don't match, an error is logged and the message
                    // falls through to the base class.
                    DebugLog.PrintError("argument error", DebugLog.Category.ALL);
                }
                else
                {
                    // The single argument is cast to an int and used as a managed-object index.
                    return getManageGameObject((int)args[0]);
                }
                break;
            }
        }
        // Messages not handled above are passed to the base class.
        return base.messageCallback(message, args);
    }

    /*****************/
    // プライベート //
    /*****************/

    private void initText()
    {
        // The title label is set from message 635 when the entry animation starts.
        getManageGameObject((int)EUiObject.TitleLabel).GetComponent<UILabel>().text = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 635);
    }

    /// <summary>
    /// Called every frame from update to redraw the remaining time on recruiting banners; the
    /// finished tab and banners without objects are skipped.
    /// </summary>
    private void updateText()
    {
        //出撃中
        if (0 == mSelectTab)
        {
            // Walks every recruiting entry, but only those with a built banner object are updated.
            foreach (BannerInfo banner in mBattleBannerInfoList)
            {
                // バナー未生成のものだけ無視
                if (null == banner.objBanner)
                {
                    continue;
                }
                // Own-boss banners are refreshed only when empty_flag is 1, since only that plate
                // shows the timer.
                if (banner.roomInfo.mRoomInfo.own_boss_flag)
                {
                    //プレートあり状態の自レイドボスのみ更新
                    if (1 == banner.roomInfo.mRoomInfo.empty_flag)
                    {
                        //まだ時間が残っている場合
                        if (0 < banner.roomInfo.mLimitTimer.remainTotalSeconds)
                        {
                            // TotalMinutes is truncated and seconds are padded to two digits: 754
                            // seconds give 12 and 34, 3700 seconds give 61 and 40, and minutes are
                            // not split into hours.
                            System.TimeSpan time = System.TimeSpan.FromSeconds(banner.roomInfo.mLimitTimer.remainTotalSeconds);
                            string limitTime = SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, 624,
												new object[] { (int)time.TotalMinutes, time.Seconds.ToString("00") });

                            // Below 600 seconds, the text is wrapped in NGUI color markup that
                            // draws it red; for example, 599 seconds becomes 9 and 59 in red.
                            if (600 > banner.roomInfo.mLimitTimer.remainTotalSeconds)
                            {
                                //10分以下は赤
                                limitTime = "[ff0000]" + limitTime + "[-]";
                            }
                            // Written to TimeNum of the own-boss enum, which sits at a different
                            // index than in the other boss banner.
                            banner.objBanner.getManageGameObject((int)EUiBannerBossMineObject.TimeNum).GetComponent<UILabel>().text = limitTime;
                        }
                        else
                        {
                            //討伐戦終了
                            banner.objBanner.getManageGameObject((int)EUiBannerBossMineObject.TimeNum).GetComponent<UILabel>().text = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 625);// "終了";
                        }
                    }
                }
                else
                {
                    //パターンA　永続ボス
                    //まだ時間が残っている場合
                    if (0 < banner.roomInfo.mLimitTimer.remainTotalSeconds)
                    {
                        // The same formatting as the own-boss case for other players' banners,
                        // which are refreshed without an empty_flag check.
                        System.TimeSpan time = System.TimeSpan.FromSeconds(banner.roomInfo.mLimitTimer.remainTotalSeconds);
                        string limitTime = SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, 624,
											new object[] { (int)time.TotalMinutes, time.Seconds.ToString("00") });

                        // The same red threshold of 600 seconds.
                        if (600 > banner.roomInfo.mLimitTimer.remainTotalSeconds)
                        {
                            //10分以下は赤
                            limitTime = "[ff0000]" + limitTime + "[-]";
                        }

                        // A timer at zero or below shows message 625 instead.
                        banner.objBanner.getManageGameObject((int)EUiBannerBossObject.TimeNum).GetComponent<UILabel>().text = limitTime;
                    }
                    else
                    {
                        //討伐戦終了
                        banner.objBanner.getManageGameObject((int)EUiBannerBossObject.TimeNum).GetComponent<UILabel>().text = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 625);// "終了";
                    }
                }
            }
        }
    }

    // ショートカットボタンの有効/無効設定
    private void setEnableShorcutButton(bool flag)
    {
        // true restores the shortcut state saved earlier; false first saves it and then disables
        // it, so each false call needs a later true.
        if (flag)
        {
            sendMessageScreen(screenMyPage.eReceiveMessage.RestoreShortcut, new object[] { 0 });
        }
        else
        {
            sendMessageScreen(screenMyPage.eReceiveMessage.BackupShortcut, new object[] { 0 });
            sendMessageScreen(screenMyPage.eReceiveMessage.SetShortcutDisable, new object[] { 0 });
        }
    }


    // 指定されたタブボタン(0,1)を選択
    private void setCurrentTab(int tabNo)
    {
        // メニューに対応するバーを表示する
        // 着色状態　非表示←→表示
        switch (tabNo)
        {
        // The selected tab hides its list-tag-fade child and the other tab shows it; a tabNo other
        // than 0 or 1 fades both.
        case 0: // 出撃募集
            getGameObject(getManageGameObject((int)EUiObject.Tab1), "list-tag-fade").SetActive(false);
            break;
        default: // 他
            getGameObject(getManageGameObject((int)EUiObject.Tab1), "list-tag-fade").SetActive(true);
            break;
        }
        switch (tabNo)
        {
        // Tab 2 follows the same rule independently.
        case 1: // 討伐戦終了
            getGameObject(getManageGameObject((int)EUiObject.Tab2), "list-tag-fade").SetActive(false);
            break;
        default: // 他
            getGameObject(getManageGameObject((int)EUiObject.Tab2), "list-tag-fade").SetActive(true);
            break;
        }
    }

    // タブ切替
    private void setCurrentList(int tabNo)
    {
        // Switches which scroll view and scroll bar are active. This is separate from
        // setDrawBattleList, which hides by alpha during loads.
        getGameObject(getManageGameObject((int)EUiObject.BattleList), "list_scroll-view").SetActive((0 == tabNo) ? true : false);
        getManageGameObject((int)EUiObject.BattleScrollBar).SetActive((0 == tabNo) ? true : false);

        // Tab 1 shows the finished scroll view and bar.
        getGameObject(getManageGameObject((int)EUiObject.EndBattleList), "list_scroll-view").SetActive((1 == tabNo) ? true : false);
        getManageGameObject((int)EUiObject.EndBattleScrollBar).SetActive((1 == tabNo) ? true : false);
    }

    // バナー情報作成
    private void createBattleBannerInfoList()
    {
        // 部屋情報からバナー情報作成
        for (int i = 0; i < mRoomList.Count; i++)
        {
            // Appends one entry per room in mRoomList, so callers clear mBattleBannerInfoList
            // first.
            BannerInfo bannerInfo = new BannerInfo();
            bannerInfo.roomInfo = mRoomList[i];
            // The id stays the room's source index, and prio puts own-boss rooms first. For rooms
            // [other, own, other], prio is 100, 1, 102, and the sorted order is index 1, then 0,
            // then 2.
            bannerInfo.id = i;
            //ソートのための値設定
            if (bannerInfo.roomInfo.mRoomInfo.own_boss_flag)
            {
                //自騎士団が上
                bannerInfo.prio = i;
            }
            else
            {
                //他騎士団が下
                bannerInfo.prio = i + 100;
            }

            // Sorting happens after all entries are added; ids are not changed by it.
            mBattleBannerInfoList.Add(bannerInfo);
        }
        // ソート
        mBattleBannerInfoList.Sort(SortBannerInfoList);
    }

    // バナー情報作成
    private void createEndBattleBannerInfoList()
    {
        // 部屋情報からバナー情報作成
        for (int i = 0; i < mCloseRoomList.Count; i++)
        {
            // Appends one entry per finished room; callers clear mEndBattleBannerInfoList first.
            BannerInfo bannerInfo = new BannerInfo();
            bannerInfo.roomInfo = mCloseRoomList[i];
            bannerInfo.id = i;
            // prio equals the source index, so sorting keeps the server order.
            bannerInfo.prio = i;
            // The page count is computed from this list after the loop.
            mEndBattleBannerInfoList.Add(bannerInfo);
        }
        // ページ初期化
        mPage = 0;
        // このときページは確定
        mPageMax = (mEndBattleBannerInfoList.Count + mPageNum - 1) / mPageNum;

        // ソート
        mEndBattleBannerInfoList.Sort(SortBannerInfoList);
    }

    // 優先度で昇順にする
    // 同じならIDで昇順にして元のデータの並び順になるように
    private static int SortBannerInfoList(BannerInfo a, BannerInfo b)
    {
        // Ascending by prio; equal prio returns 0.
        if (a.prio < b.prio)
        {
            return -1;
        }
        else if (a.prio > b.prio)
        {
            return 1;
        }
        // Ties return 0.
        return 0;
    }

    // バナー生成
    private void createObjectBattleBanner()
    {
        // Every recruiting banner is positioned relative to the own-boss template's position,
        // whichever template it is built from.
        Vector3 initPos = getManageObject((int)EUiObject.BannerBossMine).getRootGameObject().transform.localPosition;

        // New banners are parented to Grid-raidpanel under the recruiting list_scroll-view.
        GameObject goRepo = getGameObject(getManageGameObject((int)EUiObject.BattleList), "list_scroll-view");
        GameObject goGridRepo = getGameObject(goRepo, "Grid-raidpanel");

        // panel_viewerとGridを曲げてクリアする 
        // カレンダーのスクリプトでちゃんとやれそうだが
        UIGrid uiGrid = goGridRepo.GetComponent<UIGrid>();

        // count is the position in the sorted list; it names the banner and offsets its start
        // position.
        int count = 0;
        foreach (BannerInfo banner in mBattleBannerInfoList)
        {
            // 自騎士団か?
            if (banner.roomInfo.mRoomInfo.own_boss_flag)
            {
                // バナー生成
                banner.objBanner = getManageObject((int)EUiObject.BannerBossMine, "banner_" + count);
                // 生成だけじゃなくて生成後初期化も
                initializeImmediate(addObject(banner.objBanner, banner.objBanner.getRootGameObject()));
                // upxからの再生準備
                banner.objBanner.setupManageObjects(szUiBannerBossMineObjectName);
                // The boss_id is turned into the unit image number that
                // requestLoadTextureBattleBanner uses.
                banner.imageNo = GameManager.getUnitMasterImageNo(banner.roomInfo.mRoomInfo.boss_id);
                //プレートのあり状態 or 無し状態をセットする 
                if (1 == banner.roomInfo.mRoomInfo.empty_flag)
                {
                    //プレートあり状態に設定
                    banner.objBanner.getManageGameObject((int)EUiBannerBossMineObject.PlateInfo).SetActive(true);
                    // プレートなしを消す
                    banner.objBanner.getManageGameObject((int)EUiBannerBossMineObject.PlateInfoNone).SetActive(false);
                    // ボタンメッセージ設定
                    banner.objBanner.getManageGameObject((int)EUiBannerBossMineObject.Button).GetComponent<UIButtonMessage>().SetValue(banner.id);
                    // フレンド支援要請ボタンメッセージ設定
                    banner.objBanner.getManageGameObject((int)EUiBannerBossMineObject.FriendResuestButton).GetComponent<UIButtonMessage>().SetValue(banner.id);
                    // 全体の支援要請ボタンメッセージ設定
                    banner.objBanner.getManageGameObject((int)EUiBannerBossMineObject.AllRequestButton).GetComponent<UIButtonMessage>().SetValue(banner.id);
                    // 支援要請ボタン活性設定
                    if (0 == banner.roomInfo.mRoomInfo.end_state)
                    {
                        // Support buttons follow support_flag while the battle is live (end_state
                        // 0), and a finished battle passes 0, which disables both.
                        setActiveSupportRequestButton(banner,banner.roomInfo.mRoomInfo.support_flag);
                    }
                    else
                    {
                        // Passing 0 disables both support buttons.
                        setActiveSupportRequestButton(banner,0);
                    }

                    //パターンA　自レイドボス未撃破
                    //フィールド名変更
                    banner.objBanner.getManageGameObject((int)EUiBannerBossMineObject.BossHpLabel).GetComponent<UILabel>().text = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 626);// "BOSSのHP";
                    //もっている最大値
                    banner.objBanner.getManageGameObject((int)EUiBannerBossMineObject.BossHpNum).GetComponent<UILabel>().text = SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, 644, // "?/?";
															new object[] { banner.roomInfo.mRoomInfo.boss_hp, banner.roomInfo.mRoomInfo.boss_max_hp });

                    // 挑戦料更新
                    banner.objBanner.getManageGameObject((int)EUiBannerBossMineObject.RankName).GetComponent<UILabel>().text = getRankString(banner.roomInfo.mRoomInfo.quest_no);
                    // Lv
                    banner.objBanner.getManageGameObject((int)EUiBannerBossMineObject.Level).GetComponent<UILabel>().text = SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, 619,
															new object[] { banner.roomInfo.mRoomInfo.boss_start_lv });

                    // 挑戦者数ラベル
					banner.objBanner.getManageGameObject((int)EUiBannerBossMineObject.EntryLabel).GetComponent<UILabel>().text = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 621);// "参加者";
                    //挑戦者数更新
                    banner.objBanner.getManageGameObject((int)EUiBannerBossMineObject.EntryNum).GetComponent<UILabel>().text = banner.roomInfo.mRoomInfo.entry_num.ToString();
                    // 残り時間ラベル
					banner.objBanner.getManageGameObject((int)EUiBannerBossMineObject.TimeLabel).GetComponent<UILabel>().text = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 623);// "残り時間";

                    // 報酬ラベル
                    banner.objBanner.getManageGameObject((int)EUiBannerBossMineObject.Prize).SetActive((int)mosyouCmd.PARAM.BOSS_STATE.BOSS_FIGHT == banner.roomInfo.mRoomInfo.state ? true : false);

                    // 撃破状態
                    if (0 != banner.roomInfo.mRoomInfo.end_state)
                    {
                        // 自原騎士団が倒した場合
                        banner.objBanner.getManageGameObject((int)EUiBannerBossMineObject.Defeat).SetActive(true);
                        // Any nonzero end_state shows the defeat marker and hides the entry
                        // marker.
                        banner.objBanner.getManageGameObject((int)EUiBannerBossMineObject.Entry).SetActive(false);
                    }
                    else
                    {
                        // 未撃破
                        banner.objBanner.getManageGameObject((int)EUiBannerBossMineObject.Defeat).SetActive(false);
                        //保持真なら参戦中ラベル
                        banner.objBanner.getManageGameObject((int)EUiBannerBossMineObject.Entry).SetActive(banner.roomInfo.mRoomInfo.entry_flag);
                    }
                    // バナーlogo商用中は参戦中を表示、終了したら撃破を表示

                    // 残り時間更新～orz　現状でwedgeのクローンなので、しゃーない…
                    // 値が入っていないことがあるのでチェック
                    if (0 < banner.roomInfo.mLimitTimer.remainTotalSeconds)
                    {
                        // The same time formatting and red threshold as updateText, so the label
                        // is right before the first update.
                        System.TimeSpan time = System.TimeSpan.FromSeconds(banner.roomInfo.mLimitTimer.remainTotalSeconds);
                        string limitTime = SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, 624,
												new object[] { (int)time.TotalMinutes, time.Seconds.ToString("00") });

                        if (600 > banner.roomInfo.mLimitTimer.remainTotalSeconds)
                        {
                            //10分以下は赤
                            limitTime = "[ff0000]" + limitTime + "[-]";
                        }

                        banner.objBanner.getManageGameObject((int)EUiBannerBossMineObject.TimeNum).GetComponent<UILabel>().text = limitTime;
                    }
                    else
                    {
                        //終了
                        banner.objBanner.getManageGameObject((int)EUiBannerBossMineObject.TimeNum).GetComponent<UILabel>().text = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 625);// "終了";
                    }

                    // HP更新
                    float hpBar = (float)banner.roomInfo.mRoomInfo.boss_hp / (float)banner.roomInfo.mRoomInfo.boss_max_hp;
                    // The gauge is the HP ratio; for example, 3000 of 12000 HP gives 0.25.
                    banner.objBanner.getManageGameObject((int)EUiBannerBossMineObject.HpGauge).GetComponent<UISlider>().value = hpBar;
                }
                else
                {
                    //プレートあり状態を消す
                    banner.objBanner.getManageGameObject((int)EUiBannerBossMineObject.PlateInfo).SetActive(false);
                    // プレートなしを表示
                    banner.objBanner.getManageGameObject((int)EUiBannerBossMineObject.PlateInfoNone).SetActive(true);
                    // 参戦中ラベルを消す
                    banner.objBanner.getManageGameObject((int)EUiBannerBossMineObject.Entry).SetActive(false);
                    //撃破ラベルを消す
                    banner.objBanner.getManageGameObject((int)EUiBannerBossMineObject.Defeat).SetActive(false);
                }
            }
            else
            {
                // バナー生成
                banner.objBanner = getManageObject((int)EUiObject.BannerBoss, "banner_" + count);
                // 生成だけじゃなくて生成後初期化も
                initializeImmediate(addObject(banner.objBanner, banner.objBanner.getRootGameObject()));
                // upxからの再生準備
                banner.objBanner.setupManageObjects(szUiBannerBossObjectName);
                // Other players' banners always get their button value and labels; there is no
                // plate variant.
                banner.imageNo = GameManager.getUnitMasterImageNo(banner.roomInfo.mRoomInfo.boss_id);
                // ボタンメッセージ設定
                banner.objBanner.getManageGameObject((int)EUiBannerBossObject.Button).GetComponent<UIButtonMessage>().SetValue(banner.id);
                //ボス名更新
                string bossName;
                // friend_flag 1 formats player_name with message 642, and any other value uses
                // 641.
                if (1 == banner.roomInfo.mRoomInfo.friend_flag)
                {
                    // フレンド
                    bossName = SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, 642, // ほにゃほにゃ <フレンド
															new object[] { banner.roomInfo.mRoomInfo.player_name });

                }
                else
                {
                    //フレンド以外
                    bossName = SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, 641, // ほにゃほにゃ <カジノ
															new object[] { banner.roomInfo.mRoomInfo.player_name });
                }
                // Only this banner kind and the finished banner have a boss name label.
                banner.objBanner.getManageGameObject((int)EUiBannerBossObject.BossName).GetComponent<UILabel>().text = bossName;

                //パターンA　自レイドボス未撃破
                //フィールド名変更
                banner.objBanner.getManageGameObject((int)EUiBannerBossObject.BossHpLabel).GetComponent<UILabel>().text = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 626);// "BOSSのHP";
                //もっている最大値
                banner.objBanner.getManageGameObject((int)EUiBannerBossObject.BossHpNum).GetComponent<UILabel>().text = SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, 644, // "?/?";
														new object[] { banner.roomInfo.mRoomInfo.boss_hp, banner.roomInfo.mRoomInfo.boss_max_hp });

                // 挑戦料更新
                banner.objBanner.getManageGameObject((int)EUiBannerBossObject.RankName).GetComponent<UILabel>().text = getRankString(banner.roomInfo.mRoomInfo.quest_no);
                // Lv
                banner.objBanner.getManageGameObject((int)EUiBannerBossObject.Level).GetComponent<UILabel>().text = SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, 619,
														new object[] { banner.roomInfo.mRoomInfo.boss_start_lv });

                // 挑戦者数ラベル
				banner.objBanner.getManageGameObject((int)EUiBannerBossObject.EntryLabel).GetComponent<UILabel>().text = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 621);// "参加者";
                //挑戦者数更新
                banner.objBanner.getManageGameObject((int)EUiBannerBossObject.EntryNum).GetComponent<UILabel>().text = banner.roomInfo.mRoomInfo.entry_num.ToString();

                // 報酬ラベル
                banner.objBanner.getManageGameObject((int)EUiBannerBossObject.Prize).SetActive((int)mosyouCmd.PARAM.BOSS_STATE.BOSS_FIGHT == banner.roomInfo.mRoomInfo.state ? true : false);

                // 撃破状態
                if (0 != banner.roomInfo.mRoomInfo.end_state)
                {
                    // 自原騎士団が倒した場合
                    banner.objBanner.getManageGameObject((int)EUiBannerBossObject.Defeat).SetActive(true);
                    // Same defeat and entry marker rule as own-boss banners.
                    banner.objBanner.getManageGameObject((int)EUiBannerBossObject.Entry).SetActive(false);
                }
                else
                {
                    // 未撃破
                    banner.objBanner.getManageGameObject((int)EUiBannerBossObject.Defeat).SetActive(false);
                    //保持真なら参戦中ラベル
                    banner.objBanner.getManageGameObject((int)EUiBannerBossObject.Entry).SetActive(banner.roomInfo.mRoomInfo.entry_flag);
                }
                // バナーlogo商用中は参戦中を表示、終了したら撃破を表示

                // 残り時間更新～orz　現状でwedgeのクローンなので、しゃーない…
                // 値が入っていないことがあるのでチェック
                if (0 < banner.roomInfo.mLimitTimer.remainTotalSeconds)
                {
                    // Same time formatting and red threshold as updateText.
                    System.TimeSpan time = System.TimeSpan.FromSeconds(banner.roomInfo.mLimitTimer.remainTotalSeconds);
                    string limitTime = SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, 624,
											new object[] { (int)time.TotalMinutes, time.Seconds.ToString("00") });

                    if (600 > banner.roomInfo.mLimitTimer.remainTotalSeconds)
                    {
                        //10分以下は赤
                        limitTime = "[ff0000]" + limitTime + "[-]";
                    }

                    banner.objBanner.getManageGameObject((int)EUiBannerBossObject.TimeNum).GetComponent<UILabel>().text = limitTime;
                }
                else
                {
                    //終了
                    banner.objBanner.getManageGameObject((int)EUiBannerBossObject.TimeNum).GetComponent<UILabel>().text = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 625);// "終了";
                }

                // HP更新
                float hpBar = (float)banner.roomInfo.mRoomInfo.boss_hp / (float)banner.roomInfo.mRoomInfo.boss_max_hp;
                // Same HP ratio as own-boss banners.
                banner.objBanner.getManageGameObject((int)EUiBannerBossObject.HpGauge).GetComponent<UISlider>().value = hpBar;
            }

            // クローンを付けます
            GameObject cloneGo = banner.objBanner.getGameObject();
            // 親付けしたらそのあと　クローンが１テンポずれるので、いざというときはちゅういが必要
            cloneGo.transform.parent = uiGrid.transform;
            // 初期位置からcount分ずらして配置する
            banner.objBanner.getGameObject().transform.localPosition = new Vector3(initPos.x, initPos.y - count, initPos.z);
            // 管理配列に生成したバナーを追加
            mActiveControllBattleList.AddObject(banner.objBanner.getGameObject());

            // The banner is parented to the grid, placed one unit lower per index, and added to
            // the active controller before count moves on.
            count++;
        }

        // 管理クローン削除
        getManageGameObject((int)EUiObject.BannerBossMine).SetActive(false);
        // The templates are deactivated after the loop so only the generated banners remain
        // visible.
        getManageGameObject((int)EUiObject.BannerBoss).SetActive(false);

        // リポジション
        uiGrid.repositionNow = true;

        // ポジションをリセットもしくはクリアにしないとUIPanelが曲がった位置になるので…
        goRepo.GetComponent<UIScrollView>().ResetPosition();

        // リポジション完了待ちのため、フラグは消す
        mGridRepositionBattleList = false;

    }

    // 募集中のオブジェクト開放
    private void releaseObjectBattleBanner()
    {
        // 管理配列内のオブジェクトを破棄
        foreach (BannerInfo banner in mBattleBannerInfoList)
        {
            // Only entries with a banner object are touched; each is removed from the active
            // controller, dead is requested, and the entry is reset for a rebuild.
            if (null != banner.objBanner)
            {
                // 有効無効制御用配列から削除
                mActiveControllBattleList.SubObject(banner.objBanner.getGameObject());
                // requestDead is used instead of destroying directly; the entry's reference is
                // dropped at once.
                banner.objBanner.requestDead();
                banner.objBanner = null;
                // textureId is kept, so a later texture request skips this entry and
                // setTextureBattleBanner reassigns the cached texture.
                banner.textureSetFlag = false;
            }
        }
    }


    // 出撃中バナースクロールビュー描画切り替え
    private void setDrawBattleList(bool flag)
    {
        // Hides by panel alpha, while the objects stay active.
        getManageGameObject((int)EUiObject.BattleListAlpha).GetComponent<UIPanel>().alpha = flag ? 1f : 0f;
    }

    // バナー生成
    private void createObjectEndBattleBanner()
    {
        // Finished banners are positioned relative to the finished template.
        Vector3 initPos = getManageObject((int)EUiObject.BannerClose).getRootGameObject().transform.localPosition;

        GameObject objRepo = getGameObject(getManageGameObject((int)EUiObject.EndBattleList), "list_scroll-view");
        GameObject objGridRepo = getGameObject(objRepo, "Grid-raidpanel");

        // 一ページ分のバナー生成
        for (int i = 0; i < mPageNum; i++)
        {
            // The slice is mPage times 20 plus i; for page 2 of 45 entries, that gives indices 40
            // to 44, and the loop stops at 45.
            int bannerNum = mPage * mPageNum + i;
            // The loop stops early on the last, shorter page.
            if (bannerNum >= mEndBattleBannerInfoList.Count)
            {
                break;
            }
            // Entries are taken from the sorted list, and each banner is named by its index in
            // that list.
            BannerInfo banner = mEndBattleBannerInfoList[bannerNum];

            // バナー生成
            banner.objBanner = getManageObject((int)EUiObject.BannerClose, "banner_" + bannerNum);
            // 生成だけじゃなくて生成後初期化も
            initializeImmediate(addObject(banner.objBanner, banner.objBanner.getRootGameObject()));
            // クローンを付けます
            GameObject cloneGo = banner.objBanner.getGameObject();
            // 親付けしたらそのあと　クローンが１テンポずれるので、いざというときはちゅういが必要
            cloneGo.transform.parent = objGridRepo.transform;
            // upxからの再生準備
            banner.objBanner.setupManageObjects(szUiBannerCloseObjectName);
            // Unlike recruiting banners, the new object is parented to the grid before
            // setupManageObjects is called.
            banner.imageNo = GameManager.getUnitMasterImageNo(banner.roomInfo.mRoomInfo.boss_id);
            // ボタンメッセージ設定
            banner.objBanner.getManageGameObject((int)EUiBannerCloseObject.Button).GetComponent<UIButtonMessage>().SetValue(banner.id);
            //ボス名更新
            string bossName;
            // friend_flag 1 uses message 642 and any other value uses 641, as for other players'
            // recruiting banners.
            if (1 == banner.roomInfo.mRoomInfo.friend_flag)
            {
                // フレンド
                bossName = SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, 642, // ほにゃほにゃ <フレンド
														new object[] { banner.roomInfo.mRoomInfo.player_name });
            }
            else
            {
                //フレンド以外
                bossName = SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, 641, // ほにゃほにゃ <カジノ
														new object[] { banner.roomInfo.mRoomInfo.player_name });
            }
            // The HP, rank, level and entry labels are filled the same way as on recruiting
            // banners.
            banner.objBanner.getManageGameObject((int)EUiBannerCloseObject.BossName).GetComponent<UILabel>().text = bossName;
            //フィールド名変更
            banner.objBanner.getManageGameObject((int)EUiBannerCloseObject.BossHpLabel).GetComponent<UILabel>().text = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 626);// "BOSSのHP";
            //もっている最大値
            banner.objBanner.getManageGameObject((int)EUiBannerCloseObject.BossHpNum).GetComponent<UILabel>().text = SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, 644, // "?/?";
													new object[] { banner.roomInfo.mRoomInfo.boss_hp, banner.roomInfo.mRoomInfo.boss_max_hp });

            // 挑戦料更新
            banner.objBanner.getManageGameObject((int)EUiBannerCloseObject.RankName).GetComponent<UILabel>().text = getRankString(banner.roomInfo.mRoomInfo.quest_no);
            // Lv
            banner.objBanner.getManageGameObject((int)EUiBannerCloseObject.Level).GetComponent<UILabel>().text = SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, 619,
													new object[] { banner.roomInfo.mRoomInfo.boss_start_lv });

            // 挑戦者数ラベル
			banner.objBanner.getManageGameObject((int)EUiBannerCloseObject.EntryLabel).GetComponent<UILabel>().text = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 621);// "参加者";
            //挑戦者数更新
            banner.objBanner.getManageGameObject((int)EUiBannerCloseObject.EntryNum).GetComponent<UILabel>().text = banner.roomInfo.mRoomInfo.entry_num.ToString();

            // 討伐戦結果
            string battleResult = string.Empty;
            // end_state 1 shows message 649 and 2 shows 648; any other value leaves the result
            // label empty.
            switch (banner.roomInfo.mRoomInfo.end_state)
            {
            case 1:
                // 討伐戦負け
                battleResult = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 649);// "騎士団が\n撃破されました";
                break;
            case 2:
                // 討伐戦勝ち
                battleResult = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 648);// "騎士団が\n撃破しました";
                break;
            }
            // The result label is always written, even when it is empty.
            banner.objBanner.getManageGameObject((int)EUiBannerCloseObject.BattleResult).GetComponent<UILabel>().text = battleResult;

            // HP更新
            float hpBar = (float)banner.roomInfo.mRoomInfo.boss_hp / (float)banner.roomInfo.mRoomInfo.boss_max_hp;
            // The HP gauge uses the same ratio as the recruiting banners.
            banner.objBanner.getManageGameObject((int)EUiBannerCloseObject.HpGauge).GetComponent<UISlider>().value = hpBar;

            // 初期位置からi分ずらして配置する
            banner.objBanner.getGameObject().transform.localPosition = new Vector3(initPos.x, initPos.y - i, initPos.z);

            // 管理配列に生成したバナーを追加
            mActiveControllEndBattleList.AddObject(banner.objBanner.getGameObject());
        }

        // 管理クローン削除
        getManageGameObject((int)EUiObject.BannerClose).SetActive(false);

        // リポジション
        objGridRepo.GetComponent<UIGrid>().repositionNow = true;
        // ポジションをリセットもしくはクリアにしないとUIPanelが曲がった位置になるので…
        objRepo.GetComponent<UIScrollView>().ResetPosition();

        // リポジション完了待ちのため、フラグは消す
        mGridRepositionEndBattleList = false;
    }

    // 討伐終了のオブジェクト開放
    private void releaseObjectEndBattleBanner()
    {
        // 管理配列内のオブジェクトを破棄
        foreach (BannerInfo banner in mEndBattleBannerInfoList)
        {
            if (null != banner.objBanner)
            {
                // 有効無効制御用配列から削除
                mActiveControllEndBattleList.SubObject(banner.objBanner.getGameObject());
                banner.objBanner.requestDead();
                banner.objBanner = null;
                banner.textureSetFlag = false;
            }
        }
    }

    // 終了済みバナースクロールビュー描画切り替え
    private void setDrawEndBattleList(bool flag)
    {
        // Hides by panel alpha, like setDrawBattleList, but on the EndBattleList object itself.
        getManageGameObject((int)EUiObject.EndBattleList).GetComponent<UIPanel>().alpha = flag ? 1f : 0f;
    }

    /**
	 * リポジションデリケート
	 */
    private void OnRepositionBattleList()
    {
        // リポジションが終わっていなければ
        // これを複数回よばれるし…
        if (!mGridRepositionBattleList)
        {
            //終わったら呼ばない様に
            GameObject objBattleList = getGameObject(getManageGameObject((int)EUiObject.BattleList), "list_scroll-view");
            // Runs only while its flag is false, so the repeated grid callbacks do the work once
            // per rebuild. It copies the grid's widget bounds to scroll-view-atarieria and resets
            // the scroll.
            Rect wedgeRect = Utility.calcWidgetsRect(getGameObject(objBattleList, "Grid-raidpanel"));

            // グリッドと同じ位置のものへ矩形をコピー
            Utility.setWidgetRect(getGameObject(objBattleList, "scroll-view-atarieria"), wedgeRect);

            // リセット～挙動いま一
            UIScrollView uiScroll = objBattleList.GetComponent<UIScrollView>();
            uiScroll.ResetPosition();

            // This flag is what the wait steps poll; createObjectBattleBanner sets it false again.
            mGridRepositionBattleList = true;
        }
    }
    /**
	 * リポジションデリケート
	 */
    private void OnRepositionEndBattleList()
    {
        // リポジションが終わっていなければ
        // これを複数回よばれるし…
        if (!mGridRepositionEndBattleList)
        {
            // Same work for the finished grid, guarded by mGridRepositionEndBattleList.
            GameObject objEndBattleList = getGameObject(getManageGameObject((int)EUiObject.EndBattleList), "list_scroll-view");
            Rect wedgeRect = Utility.calcWidgetsRect(getGameObject(objEndBattleList, "Grid-raidpanel"));

            // グリッドと同じ位置のものへ矩形をコピー
            Utility.setWidgetRect(getGameObject(objEndBattleList, "scroll-view-atarieria"), wedgeRect);

            // リセット～挙動いま一
            UIScrollView uiScroll = objEndBattleList.GetComponent<UIScrollView>();
            uiScroll.ResetPosition();


            // Set here, and cleared again by createObjectEndBattleBanner.
            mGridRepositionEndBattleList = true;
        }
    }

    // バナーのテクスチャロード
    private void requestLoadTextureBattleBanner()
    {
        // バナーロード
        foreach (BannerInfo banner in mBattleBannerInfoList)
        {
            // Entries with imageNo -1 are skipped.
            if (banner.imageNo > -1)
            {
                // Only entries that have never been requested add a load, so a reload does not
                // request twice.
                if (0 == banner.textureId)
                {
                    // The image number is turned into a UI_CharaUnitPng download resource name.
                    string ResourceName = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_CharaUnitPng, banner.imageNo);
                    // The cached load request is added to mResourceIdContainer, and the id
                    // returned by the container is stored as textureId.
                    banner.textureId = mResourceIdContainer.Add(ResourceManager.requestLoadCache(ResourceName, EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE, false));
                }
            }
        }
    }

    // バナーのテクスチャロード
    private void requestLoadTextureEndBattleBanner()
    {
        // バナーロード
        foreach (BannerInfo banner in mEndBattleBannerInfoList)
        {
            // Same rules as requestLoadTextureBattleBanner, applied to every finished entry,
            // including those on other pages.
            if (banner.imageNo > -1)
            {
                if (0 == banner.textureId)
                {
                    string ResourceName = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_CharaUnitPng, banner.imageNo);
                    banner.textureId = mResourceIdContainer.Add(ResourceManager.requestLoadCache(ResourceName, EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE, false));
                }
            }
        }
    }

    //テクスチャのロード完了確認
    private bool isLoadedTexture()
    {
        // True only when every request in the shared container is loaded, so waits on one list
        // also wait for loads requested by the other.
        return mResourceIdContainer.IsLoaded();
    }

    // バナーのテクスチャセット
    private void setTextureBattleBanner()
    {
        // バナーのテクスチャセット
        foreach (BannerInfo banner in mBattleBannerInfoList)
        {
            // Only entries with a banner object, no texture set yet and a requested texture are
            // updated.
            if (null != banner.objBanner)
            {
                if (!banner.textureSetFlag)
                {
                    if (0 != banner.textureId)
                    {
                        // Icon is index 0 in both recruiting banner enums, so one enum serves
                        // own-boss and other banners alike.
                        banner.objBanner.getManageGameObject((int)EUiBannerBossObject.Icon).GetComponent<UITexture>().mainTexture
                                = ResourceManager.getTexture(banner.textureId);
                        // テクスチャ反映完了
                        banner.textureSetFlag = true;
                    }
                }
            }
        }
    }

    // バナーのテクスチャセット
    private void setTextureEndBattleBanner()
    {
        // バナーのテクスチャセット
        foreach (BannerInfo banner in mEndBattleBannerInfoList)
        {
            // The same rules as setTextureBattleBanner, for finished banners on the current page.
            if (null != banner.objBanner)
            {
                if (!banner.textureSetFlag)
                {
                    if (0 != banner.textureId)
                    {
                        banner.objBanner.getManageGameObject((int)EUiBannerCloseObject.Icon).GetComponent<UITexture>().mainTexture
                                = ResourceManager.getTexture(banner.textureId);
                        // テクスチャ反映完了
                        banner.textureSetFlag = true;
                    }
                }
            }
        }
    }

    // ページ表示数生成
    private void createPageLampObject(int num)
    {
        // Only the list is cleared here; the previous lamp objects are released beforehand by
        // releasePageLampObject.
        mLampObjList.Clear();

        // The lamp template's children are hidden.
        Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.Lamp), false);

        // With one page or none, no lamps are built.
        if (num <= 1)
        {
            return;
        }

        for (int i = 0; i < num; i++)
        {
            // ランプ生成
            Base2DObject lampObj = getManageObject((int)EUiObject.Lamp, "lamp_" + i);
            // 生成だけじゃなくて生成後初期化も
            initializeImmediate(addObject(lampObj, lampObj.getRootGameObject()));
            // ポジションを変更
            Vector3 lampPos = lampObj.getGameObject().transform.localPosition;
            // Each lamp keeps the template's y and z and gets an x from getPageLampPosX.
            lampPos.x = getPageLampPosX(num, i);
            lampObj.getGameObject().transform.localPosition = lampPos;

            // Lamps are listed in page order, which setPageLamp relies on when matching the index.
            mLampObjList.Add(lampObj);
            // 表示する
            Utility.setActiveFlagGameObjectInChildren(lampObj.getGameObject(), true);
        }
    }

    // ページランプオブジェクト開放
    private void releasePageLampObject()
    {
        // サムネイルから外す
        for (int i = 0; i < mLampObjList.Count; i++)
        {
            // Dead is requested for each lamp before the list is emptied.
            mLampObjList[i].requestDead();
        }
        mLampObjList.Clear();
    }

    // 指定されたランプのX位置を計算
    private float getPageLampPosX(int num, int index)
    {
        // ない場合はエラー避けて終了
        if (num <= 0)
        {
            // A count of zero or less returns 0.
            return 0;
        }
        // 25pxのものを全体の幅で割った時の中心位置 + ちょっと足して調整
        float posX = (-25.0f * num * 0.5f) + (25.0f * (float)index) + 12.5f;
        // Lamps are 25 units apart and centred on 0; for 3 lamps, this gives -25, 0 and 25.
        return posX;
    }

    // 指定されたページ位置にランプ位置を変更
    private void setPageLamp(int index)
    {
        // The lamp at index gets lamp-effect and all others lamp-base; an index outside the list
        // leaves every lamp as lamp-base.
        for (int i = 0; i < mLampObjList.Count; i++)
        {
            if (i == index)
            {
                // 今のページを表示
                mLampObjList[i].getGameObject().GetComponent<UISprite>().spriteName = "lamp-effect";
            }
            else
            {
                mLampObjList[i].getGameObject().GetComponent<UISprite>().spriteName = "lamp-base";
            }
        }
    }

    // 矢印ボタン表示制御
    private void setDrawArrow(bool flag)
    {
        // Shows or hides the whole arrow pair at once.
        getManageGameObject((int)EUiObject.ArrowRoot).SetActive(flag);
    }

    // 各序列文字列取得
    private string getRankString(int rank)
    {
        // GOLD, SILVER, BRONZE and COPPER map to messages 615 to 618; any other quest_no yields an
        // empty string.
        string rankString = string.Empty;
        switch (rank)
        {
        case (int)mosyouCmd.PARAM.RAID_QUEST_NO.GOLD:
            rankString = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 615);
            break;
        case (int)mosyouCmd.PARAM.RAID_QUEST_NO.SILVER:
            rankString = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 616);
            break;
        case (int)mosyouCmd.PARAM.RAID_QUEST_NO.BRONZE:
            rankString = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 617);
            break;
        case (int)mosyouCmd.PARAM.RAID_QUEST_NO.COPPER:
            rankString = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 618);
            break;
        }
        return rankString;
    }

    // バナー情報取得
    private BannerInfo getBattleBannerInfo(int id)
    {
        // A linear search by id, returning null when no entry matches.
        for (int i = 0; i < mBattleBannerInfoList.Count; i++)
        {
            if (mBattleBannerInfoList[i].id == id)
            {
                return mBattleBannerInfoList[i];
            }
        }
        return null;
    }

    // バナー情報取得
    private BannerInfo getEndBattleBannerInfo(int id)
    {
        // Same search over the finished list.
        for (int i = 0; i < mEndBattleBannerInfoList.Count; i++)
        {
            if (mEndBattleBannerInfoList[i].id == id)
            {
                return mEndBattleBannerInfoList[i];
            }
        }
        return null;
    }
    
    //支援要請ボタン活性設定
    private void setActiveSupportRequestButton(BannerInfo bannerInfo, uint flag)
    {
        // A null entry is ignored.
        if (null == bannerInfo)
        {
            return;
        }
        // Flag 1 disables the friend button and enables the all button; 2 enables both; any other
        // value disables both.
        if (1 == flag)
        {
            // フレンド支援要請済み
            bannerInfo.objBanner.getManageGameObject((int)EUiBannerBossMineObject.FriendResuestButton).GetComponent<UIButton>().isEnabled = false;
            // 全体支援要請済み
            bannerInfo.objBanner.getManageGameObject((int)EUiBannerBossMineObject.AllRequestButton).GetComponent<UIButton>().isEnabled = true;
        }
        else if (2 == flag)
        {
            // フレンド支援要請済み
            bannerInfo.objBanner.getManageGameObject((int)EUiBannerBossMineObject.FriendResuestButton).GetComponent<UIButton>().isEnabled = true;
            // 全体支援要請済み
            bannerInfo.objBanner.getManageGameObject((int)EUiBannerBossMineObject.AllRequestButton).GetComponent<UIButton>().isEnabled = true;
        }
        else
        {
            // フレンド支援要請済み
            bannerInfo.objBanner.getManageGameObject((int)EUiBannerBossMineObject.FriendResuestButton).GetComponent<UIButton>().isEnabled = false;
            // 全体支援要請済み
            bannerInfo.objBanner.getManageGameObject((int)EUiBannerBossMineObject.AllRequestButton).GetComponent<UIButton>().isEnabled = false;
        }
    }

    //レイド募集状態
    private List<RaidRoomInfo>      mRoomList;

    // 討伐完了状態
    private List<RaidRoomInfo>      mCloseRoomList;


    // 毎度変わるボス募集リストバナーオブジェクト配列
    private List<BannerInfo> mBattleBannerInfoList = new List<BannerInfo>();

    // 毎度変わる討伐終了リストバナーオブジェクト配列
    private List<BannerInfo> mEndBattleBannerInfoList = new List<BannerInfo>();

    /// <summary>
    /// Only update changes mStep; sendButtonMessage reads it to accept presses only in Run.
    /// </summary>
    private eStep                   mStep;					// 動作ステップ
    /// <summary>
    /// Written by sendButtonMessage and consumed by the Run step.
    /// </summary>
    private eSelectButton           mSelectButton;			// 選択ボタン
    /// <summary>
    /// Decides the category requested in OutWait: true for BossSearch, false for BattleInfo.
    /// </summary>
    private bool                    mBackFlag;				// 戻り先フラグ
    /// <summary>
    /// When true, OutWait closes without a category change.
    /// </summary>
    private bool                    mForceCloseFlag;		// 強制的にカテゴリからの呼び出しじゃない場合の戻りフラグ

    /*
     * アニメ
     */
    private UnityEngine.Animation   mAnimRankingBorad;              // ランキングボード出現用アニメ
    /// <summary>
    /// Both animations are positioned in initialize and then played in pairs by the step machine.
    /// </summary>
    private UnityEngine.Animation   mAnimTitleBar;                  // 文言出現用アニメ

    // 有効無効制御用
    private UIActiveControll        mActiveControllBattleList;      // 募集中有効無効制御配列初期化用
    /// <summary>
    /// Receives every built banner with AddObject and loses it with SubObject on release.
    /// </summary>
    private UIActiveControll        mActiveControllEndBattleList;   // 討伐戦終了有効無効制御配列初期化用

    // リストグリッド
    private bool                    mGridRepositionBattleList;      // 募集中グリッド準備できた？
    /// <summary>
    /// Cleared by each banner build and set by the grid callbacks; the wait steps check them before
    /// applying textures.
    /// </summary>
    private bool                    mGridRepositionEndBattleList;   // 討伐終了グリッド準備できた？

    /*
     *各種ネット
     */
    private INetReqRaids_getRoomList mRoomListNet;                  // 募集されているレイドボス取得用
    private INetReqRaids_getCloseRoomList mCloseRoomListNet;        // 討伐済みレイドボス取得用
    /// <summary>
    /// Each request object is replaced when its step starts and polled by the step that follows.
    /// </summary>
    private INetReqRaids_sendSupportRequest mSupportRequestNet;     // 支援要請用

    // 管理配列に保存するサムネイルオブジェクト識別Id Id
    private int                     mSelectTab;                     // 選択中タブ
    /// <summary>
    /// The source index of the pressed banner, used by the support request and the Prize refresh to
    /// find the entry again.
    /// </summary>
    private int                     mSelectBannerInfoId;            // 選択中のバナーのID
    /// <summary>
    /// Set from the pressed banner in sendButtonMessage; the Plate case may change its state in
    /// place.
    /// </summary>
    private RaidRoomInfo            mSelectRoomInfo;                // 選択中のルーム情報

    /*
     * 支援要請用
     */
    private CommonDialog.Mediator   mConfirmDialog;                 // 支援要請用ダイアログ
    /// <summary>
    /// Passed as the first argument of the support request, and it picks the result message.
    /// </summary>
    private int                     mRequestType;                   // 支援要請種別    0:すべての騎士団（味方）に支援要請 1:フレンドにのみ支援要請

    // ランプ
    private List<Base2DObject>      mLampObjList = new List<Base2DObject>();        // ページランプオブジェクトリスト
    /// <summary>
    /// Ceiling of finished entries over 20; for example, 45 entries give 3, and 0 entries give 0.
    /// </summary>
    private int                     mPageMax;                       // ページ数
    /// <summary>
    /// Kept between 0 and mPageMax - 1 by the arrow cases, and reset to 0 by each fetch.
    /// </summary>
    private int                     mPage;                          // 討伐戦終了リストの現在のページ

    /*
     * 報酬ダイアログ
     */
    private BaseObject              mObjReward;                     //報酬画面
    /// <summary>
    /// The id returned by addObject; isObjectAlive on it tells the wait steps when the reward
    /// screen has gone.
    /// </summary>
    private uint                    mObjIdReward;                   //報酬画面のId

    // リソースコンテナの生成
    private ResourceIdContainer mResourceIdContainer = new ResourceIdContainer();
}
