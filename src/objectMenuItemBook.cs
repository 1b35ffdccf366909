/*
 * Shows the item collection book: a scrolling grid of item icons, where obtained items show their
 * image and the rest show a placeholder, plus a detail panel for an obtained item. A per-frame
 * state machine in update drives the whole flow. It can first fetch the collection flags over the
 * network, then Setup builds the sorted collection list, and CreateUnitList and CreateUnitIcon
 * turn that list into a DataList, with in and out animations around a wait step. Input arrives
 * through sendButtonMessage (back and detail buttons) and messageCallback (icon taps and close
 * requests), which only set selectButton_, iconTouchIndex_ or close_ for update to read on a later
 * frame. Setup must run before the list builders, because they index collectionList_ and read the
 * definition data that Setup fetches.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using LitJson;

/// <summary>
/// 名鑑アイテムのオブジェ.
/// </summary>
public class objectMenuItemBook : Base2DObject
{
    /// <summary>
    /// Steps run in the listed order from NetInit or LoadInit up to Wait. From Wait the flow either
    /// goes through the Detail steps, which return to Wait, or through OutInit and Out to End. Each
    /// step sets the next one, which then runs on the following update call.
    /// </summary>
    private enum eStep
    {
        NetInit,
        Net,
        LoadInit,
        Load,
        InInit,
        In,
        WaitInit,
        Wait,
        OutInit,
        Out,
        DetailInit,
        DetailInitWait,
        Detail,
        DetailEnd,
        End,
    };

    /// <summary>
    /// Used as both the width and the height of each list icon in UnitIconList.Setup.
    /// </summary>
    private const float ICON_SIZE = 96.0f;							// アイコンサイズ.
    private const float ICON_OFFSET = 5.0f;							// アイコン同士の間隔.
    /// <summary>
    /// ORed with a collection entry's id to form the unique id passed to the GameManager name,
    /// description and icon-name lookups; for entry id 3 the result is 0x0600000000000003.
    /// </summary>
    private const ulong UNIQUE_ID_PLAYER_ITEM = 0x0600000000000000ul;	// プレイヤーアイテムのユニークID.
    private eStep	step_ = eStep.NetInit;

    //ボタンタイプ
    private enum eButtonLocalId
    {
        /// <summary>
        /// Compared with InputReceiveParam.iLocalId_ when iId_ is eButtonUniqueId.Menu: 18 is the
        /// back button and 20 is the detail-screen button, and 20 is accepted only in the Detail
        /// step.
        /// </summary>
        None                = 0,
        //ここから
        Back                = 18,
        DetailScreen        = 20,
        //ここまで
    }
    /// <summary>
    /// Each value is an index into szUiObjectName through setupManageObjects, so
    /// getManageGameObject((int)value) returns the object at that position. A new member needs its
    /// name added at the same index. Max equals the name count, 15.
    /// </summary>
    private enum EUiObject
    {
        Plate,
        Window,
        WindowFrame,
        Scroll,
        Detail,
        LabelTitle,			// テキスト(名鑑アイテム).
        LabelGetCountTitle,	// テキスト(現在の獲得数).
        LabelGetCount,		// 値(現在の獲得数).
        ScrollView,
        ScrollViewHit,
        DetailIcon,
        LabelDetailName,
        LabelDetailInfo,
        LabelDetailInfo2,
        Black,

        Max
    }
    private static readonly Vector2 SCROLL_VIEW_LEFT_TOP = new Vector2(-320.0f, -10.0f);		// スクロールビュー左上位置.
    private static readonly float START_OFFSET_Y = SCROLL_VIEW_LEFT_TOP.y - 48.0f;				// スクロールビュー開始Y.
    private static readonly Rect SCROLL_VIEW_USE_RECT = new Rect(-320.0f, -700.0f, 640.0f, 900.0f);	// リストが表示する範囲.

    private static readonly Vector2 SCROLL_VIEW_POS = new Vector2(0.0f, 304.0f);		// スクロールビュー位置.

    private static readonly int ICON_DEPTH = 11;					// ユニットアイコンのデプス.
    private static readonly int DETAIL_ICON_DEPTH = 21;				// ユニットアイコンのデプス.

    private static readonly string HighInAnimationName = "UI_19_high_in";					// ハイスコア上に出るアニメーション(In).
    private static readonly string HighOutAnimationName = "UI_19_high_out";					// ハイスコア上に出るアニメーション(Out).
    private static readonly string RightInAnimationName = "UI_19_right_in";					// 画面右に出るアニメーション(In).
    private static readonly string RightOutAnimationName = "UI_19_right_out";				// 画面右に出るアニメーション(Out).

    /// <summary>
    /// The order must match EUiObject one to one; Scroll and ScrollView both resolve to the name
    /// item_scroll_view.
    /// </summary>
    private static readonly string[] szUiObjectName = {//0899AFのRGBカラー
        "item_title",
        "item_win",
        "item_win_frame",
        "item_scroll_view",
        "item_detail",
        "item_title_text",
        "get_item_text",
        "get_item_count_text",
        "item_scroll_view",
        "item_scroll_view_hit",
        "item_icon",
        "item_name_text",
        "item_text",
        "item_text02",
        "item_black",
    };
    /// <summary>
    /// Pending choice written by the input handlers and consumed by update; Wait and Detail reset
    /// it to None when they act on it.
    /// </summary>
    private eSelectButton	selectButton_					= eSelectButton.None;

    /// <summary>
    /// Set by the screenMenu Close message and never cleared here. Once it is set, Detail closes
    /// its panel, Wait heads to OutInit, and Out ends without requesting any category.
    /// </summary>
    private bool						close_					= false;				// 戻るボタン押下.
    /// <summary>
    /// Supplies item_coll_max, the number of entries built by CreateCollectionList and by
    /// CreateUnitList.
    /// </summary>
    private INetReqMypages_getSyncMypageData.SDefine			syncMypageDataDefine_;				// マイページで使用する定義データ.
    private INetReqCollections_getUnit							unitCollections_;		// ユニットコレクションデータ.

    /// <summary>
    /// Read with getFlag(n) for n from 1 to item_coll_max; a true result marks collection entry n
    /// as obtained.
    /// </summary>
    private CFlags											itemCollectionFlags_	= null;				// アイテムコレクションフラグ.
    private DataList										dataList_;								// データリスト.
    /// <summary>
    /// Filled by CreateUnitList with one entry per sorted collection item, then handed to dataList_
    /// as an array by CreateUnitIcon.
    /// </summary>
    private List<DataListTemp>								dataListTempList_;						// DataList作成用リスト.
    private int collectionNum_ = 0;																// アイテムのコンプ数
    /// <summary>
    /// Sorted by iTyp and then by id. Positions here match the icon order in dataList_, because
    /// CreateUnitList walks this list in the same order.
    /// </summary>
    private List<CollectionList> collectionList_;																// アイテムのリスト
    private UnitIconList									unitIconList_;							// ユニットアイコンリスト.
    private UIScrollView									uiScrollView_;							// ユニットアイコンスクロールビュー.

    /// <summary>
    /// Position in collectionList_ of the last tapped obtained item. It is set in messageCallback
    /// and read by DetailInit for both the texture lookup and the texts.
    /// </summary>
    private uint												iconTouchIndex_;						// アイコンタッチインデックス.
    /// <summary>
    /// Created in DetailInit and released with requestDead in DetailEnd, so it exists only while
    /// the detail panel is open.
    /// </summary>
    private UnitIcon										unitIconDetail_;						// アイテムアイコンの詳細表示用.
    /// <summary>
    /// Created in NetInit and polled in Net; it stays null when initialize starts at LoadInit.
    /// </summary>
    private INetReqCollections_getFlags						netGetFlags_;							// コレクションフラグ取得リクエスト.
    /// <summary>
    /// IconTouch comes from messageCallback; Back and DetailScreen come from sendButtonMessage.
    /// </summary>
    private enum eSelectButton
    {
        None,				// 未選択.

        Back,				// 戻る.

        IconTouch,			// アイコンタッチ.

        DetailScreen,		// 詳細ボタン.
    }
    
    /// <summary>
    /// 初期化.
    /// </summary>
    public override void initialize()
    {
        base.initialize();
        //参照の更新
        object bResponce = sendMessageScreen(screenMenu.eReceiveMessage.IsUpdateCollectionFlags);
        // Anything but a boxed true, including null, makes the object fetch the collection flags
        // over the network first; a true answer goes straight to LoadInit.
        if (bResponce is bool && (bool)bResponce == true)
        {
            step_ = eStep.LoadInit;             //参照済みならNet無し
        }
        else
        {
            step_ = eStep.NetInit;             //参照を更新して無い場合Netから
        }
    }

    /// <summary>
    /// Called only from LoadInit. Reads the definition data and collection flags from the screen,
    /// binds the UI objects, builds collectionList_ and fills the labels. It then moves Window and
    /// Plate away from their final places; InInit later sets Window x and Plate y back to 0 before
    /// the in-animations play.
    /// </summary>
    private void Setup()
    {
        // マイページデータの定義.
        syncMypageDataDefine_ = (INetReqMypages_getSyncMypageData.SDefine)sendMessageScreen(screenMyPage.eReceiveMessage.GetDefineData);

        // プレイヤーのアイテムコレクションフラグを取得.
        itemCollectionFlags_ = (CFlags)sendMessageScreen(screenMyPage.eReceiveMessage.GetItemCollectionFlags);

        //メッセージマネージャー
        MessageManager msgMan = SystemManager.getMessageManager();

        // UIオブジェクトのセットアップ.
        setupManageObjects(szUiObjectName);

        // デフォルトスクリーンを表示.
        setActiveDefaultScreen();
        setActiveFlag(true);

        //顔アイコンを消去
        sendMessageScreen(screenMyPage.eReceiveMessage.SetActiveParameterPlate, false);

        uiScrollView_ = getManageGameObject((int)EUiObject.ScrollView).GetComponent<UIScrollView>() as UIScrollView;

        // Must follow the flag and definition reads above; the count label below shows the
        // collectionNum_ this call computes.
        CreateCollectionList();

        getManageGameObject((int)EUiObject.LabelTitle).GetComponent<UILabel>().text = msgMan.getMessage(EResourceMessage.START_AUTO, 593);

        getManageGameObject((int)EUiObject.LabelGetCountTitle).GetComponent<UILabel>().text = msgMan.getMessage(EResourceMessage.START_AUTO, 591);
        getManageGameObject((int)EUiObject.LabelGetCount).GetComponent<UILabel>().text = collectionNum_.ToString();

        sendMessageScreen(screenMyPage.eReceiveMessage.HelpMessage, msgMan.getMessage(EResourceMessage.START_AUTO, 595));

        UnityEngine.Vector3 pos = getManageGameObject((int)EUiObject.Window).transform.localPosition;
        int width = Utility.getWidth(getManageGameObject((int)EUiObject.WindowFrame));
        // Shifts the window left by the screen width plus the frame width; with a 720-wide screen
        // and a 600-wide frame, x becomes -1320.
        pos.x = -(SystemManager.getScreenWidth() + width);
        getManageGameObject((int)EUiObject.Window).transform.localPosition = pos;

        pos = getManageGameObject((int)EUiObject.Plate).transform.localPosition;
        // The plate is pushed down by a full screen height until InInit sets y back to 0.
        pos.y = -SystemManager.getScreenHeight();
        getManageGameObject((int)EUiObject.Plate).transform.localPosition = pos;

        selectButton_ = eSelectButton.None;

    }

    /// <summary>
    /// ローカルな初期化.
    /// </summary>
    public override void _initialize()
    {
        base._initialize();
    }

    /// <summary>
    /// 更新.
    /// </summary>
    public override void update()
    {
        base.update();
        switch (step_)
        {
            // Only the request object is constructed here; Net polls it on each update until isEnd
            // reports completion.
            case eStep.NetInit://参照の更新
                {
                    //インジケータのみディスプレイ（真っ暗になるのを防ぐ
                    GameManager.getScreenResident().getIndicator().setDisp(true);

                    // コレクションフラグ取得リクエストを発行.
                    netGetFlags_ = new INetReqCollections_getFlags();

                    // 次のステップへ.
                    step_ = eStep.Net;
                }
                break;

            // The indicator is hidden before the result check, so both the error branch and the
            // success branch leave it off.
            case eStep.Net://参照の更新
                {
                    // 通信中 or エラーなら処理を抜ける.
                    if (netGetFlags_.isEnd() == false)
                    {
                        break;
                    }

                    //インジケータのみディスプレイ（真っ暗になるのを防ぐ
                    GameManager.getScreenResident().getIndicator().setDisp(false);

                    // エラー.
                    if (netGetFlags_.isError() == true || netGetFlags_.isCanceled() == true)
                    {
                        // TOP画面に戻る.
                        sendMessageScreen(screenMenu.eReceiveMessage.ChangeCategory, screenMenu.eCategory.Top);
                        // On a failed or cancelled fetch no list is built; the object asks for the
                        // Top category and goes straight to End.
                        step_ = eStep.End;
                    }
                    else
                    {
                        // コレクションフラグを保存.
                        sendMessageScreen(screenMenu.eReceiveMessage.SetCollectionFlags, netGetFlags_._data);

                        // ローディングの初期化.
                        step_ = eStep.LoadInit;
                    }
                    break;

                }
            // Setup must come first, because CreateUnitList indexes collectionList_ and reads
            // item_coll_max, which Setup prepares. CreateUnitIcon then consumes the
            // dataListTempList_ built by CreateUnitList. The indicator shown here is hidden in
            // Load once the resources finish loading.
            case eStep.LoadInit:        // ローディング初期化.
                {
                    Setup();

                    //インジケータ有効化
                    GameManager.getScreenResident().getIndicator().setDisp(true);

                    CreateUnitList();
                    CreateUnitIcon();

                    step_ = eStep.Load;
                }
                break;

            case eStep.Load:             // ローディング中.
                {
                    // Scroll position (0,0) is sent again on every update of Load, In, WaitInit
                    // and Wait, not just once.
                    dataList_.SetScrollPos(new Vector2(0, 0));

                    //// リソースがまだ取得できていなければ抜ける.
                    if (dataList_.IsResourceLoaded() == false)
                    {
                        break;
                    }

                    // インジケータ無効化.
                    GameManager.getScreenResident().getIndicator().setDisp(false);

                    step_ = eStep.InInit;
                }
                break;

            // Moves both panels back to 0 on the axis Setup displaced, then starts their
            // in-animations. The default branch of Out also comes back here to replay them.
            case eStep.InInit:			// インアニメーション初期化.
                {
                    // スクロールを再度位置調整
                    uiScrollView_.UpdateScrollbars();

                    // 高さの初期化.
                    Vector3 pos = getManageGameObject((int)EUiObject.Plate).transform.localPosition;
                    pos.y = 0;
                    getManageGameObject((int)EUiObject.Plate).transform.localPosition = pos;

                    playAnimation(EUiObject.Plate, HighInAnimationName);

                    // 横位置の初期化.
                    pos = getManageGameObject((int)EUiObject.Window).transform.localPosition;
                    pos.x = 0;
                    getManageGameObject((int)EUiObject.Window).transform.localPosition = pos;

                    playAnimation(EUiObject.Window, RightInAnimationName);

                    dataList_.SetScrollPos(new Vector2(0, 0));

                    step_ = eStep.In;
                }
                break;

            case eStep.In:				// インアニメーション中.
                {
                    // ResetPosition runs on every frame of the in-animation, together with the
                    // scroll position reset.
                    uiScrollView_.ResetPosition();

                    dataList_.SetScrollPos(new Vector2(0, 0));

                    // UIがイン中か.
                    if (isPlayingAnimation(EUiObject.Plate, HighInAnimationName) == true)
                    {
                        break;
                    }

                    // UIが右からイン中か.
                    if (isPlayingAnimation(EUiObject.Window, RightInAnimationName) == true)
                    {
                        break;
                    }

                    // Reached only when neither the plate animation nor the window animation is
                    // still playing.
                    step_ = eStep.WaitInit;
                }
                break;

            case eStep.WaitInit:		// 長押し待ち開始.
                {
                    // スクロールを再度位置調整
                    uiScrollView_.UpdateScrollbars();

                    dataList_.SetScrollPos(new Vector2(0, 0));

                    step_ = eStep.Wait;
                }
                break;

            // close_ wins over any pending selection. IconTouch is consumed and opens the detail
            // panel, Back or any other value leads to the out-animations, and None keeps waiting.
            case eStep.Wait:			// 長押し待ち中.
                {
                    dataList_.SetScrollPos(new Vector2(0, 0));

                    // 戻るがタッチされた場合.
                    if (close_ == true)
                    {
                        step_ = eStep.OutInit;
                    }
                    else if (selectButton_ == eSelectButton.None)
                    {
                        // 選択が無ければ次に行かない.
                        break;
                    }
                    else if (selectButton_ == eSelectButton.IconTouch)
                    {
                        // Cleared before DetailInit so that, after returning from the detail view,
                        // the same tap is not acted on again.
                        selectButton_ = eSelectButton.None;
                        step_ = eStep.DetailInit;
                    }
                    else
                    {
                        step_ = eStep.OutInit;
                    }
                }
                break;

            case eStep.OutInit:			// アウトアニメーション初期化.
                {
                    playAnimation(EUiObject.Plate, HighOutAnimationName);

                    playAnimation(EUiObject.Window, RightOutAnimationName);

                    step_ = eStep.Out;
                }
                break;

            case eStep.Out:				// アウトアニメーション中.
                {
                    // ハイスコア上に出るアニメーション中か.
                    if (isPlayingAnimation(EUiObject.Plate, HighOutAnimationName) == true)
                    {
                        break;
                    }

                    // 画面右に出るアニメーション中か.
                    if (isPlayingAnimation(EUiObject.Window, RightOutAnimationName) == true)
                    {
                        break;
                    }

                    // End is the default outcome; only the default branch below overrides it by
                    // sending the flow back to InInit.
                    step_ = eStep.End;

                    // 閉じるボタンなら次は無し.
                    if (close_ == true)
                    {
                        //次が無いので何もしない.
                    }
                    else
                    {
                        // Back requests the Top category before ending; with close_ set this is
                        // skipped, since the close came from the screen's Close message.
                        switch (selectButton_)
                        {
                            case eSelectButton.Back:
                                // TOPへ戻る.
                                sendMessageScreen(screenMenu.eReceiveMessage.ChangeCategory, screenMenu.eCategory.Top);
                                break;

                            default:
                                // 初期化してやり直し.
                                selectButton_ = eSelectButton.None;
                                step_ = eStep.InInit;
                                break;
                        }
                    }
                }
                break;

            // Shows the detail panel and its black backdrop and builds a standalone UnitIcon at
            // depth 21, above the list icons at depth 11. The name and description come from the
            // tapped entry's unique id, and the third info label is cleared. Help text and title
            // switch to messages 588 and 594, which DetailEnd restores to 595 and 593.
            case eStep.DetailInit:
                {
                    Utility.setActiveFlagGameObject(getManageGameObject((int)EUiObject.Detail), true);
                    Utility.setActiveFlagGameObject(getManageGameObject((int)EUiObject.Black), true);

                    //詳細のアニメーション
                    playAnimation(EUiObject.Detail, RightInAnimationName);
                    //Unit生成
                    unitIconDetail_ = new UnitIcon();
                    unitIconDetail_.parentObject = getManageGameObject((int)EUiObject.DetailIcon);
                    unitIconDetail_.setDepthVal(DETAIL_ICON_DEPTH);
                    unitIconDetail_.SetCategory(DataList.eCategory.Item, false);
                    unitIconDetail_.SetMark(DataList.eMarkType.None);
                    unitIconDetail_.SetAppend(DataList.eAppendType.None);
                    // The texture comes from dataList_ and the texts from collectionList_, both
                    // indexed by iconTouchIndex_; this works because both lists follow the same
                    // sorted order.
                    unitIconDetail_.SetTexture(dataList_.GetResourceUniqueId(iconTouchIndex_));
                    unitIconDetail_.SetUpperText("");
                    unitIconDetail_.SetNewText("");
                    unitIconDetail_.SetUnderText("");
                    initializeImmediate(addObject(unitIconDetail_, ""));

                    //テキストガーーー
                    getManageGameObject((int)EUiObject.LabelDetailName).GetComponent<UILabel>().text = GameManager.getUniqueIdToName(UNIQUE_ID_PLAYER_ITEM | collectionList_[(int)iconTouchIndex_].collectionData.id, 0);
                    getManageGameObject((int)EUiObject.LabelDetailInfo).GetComponent<UILabel>().text = GameManager.getUniqueIdToDescription(UNIQUE_ID_PLAYER_ITEM | collectionList_[(int)iconTouchIndex_].collectionData.id, 0);
                    getManageGameObject((int)EUiObject.LabelDetailInfo2).GetComponent<UILabel>().text = "";

                    //文言等にヘルプ
                    sendMessageScreen(screenMyPage.eReceiveMessage.HelpMessage, SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 588));
                    getManageGameObject((int)EUiObject.LabelTitle).GetComponent<UILabel>().text = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 594);

                    step_ = eStep.DetailInitWait;
                }
                break;
            case eStep.DetailInitWait:
                {
                    // インアニメーションが終わるまで待つ
                    if (isPlayingAnimation(EUiObject.Detail, RightInAnimationName) == true)
                    {
                        break;
                    }

                    step_ = eStep.Detail;
                }
                break;

            case eStep.Detail:          //詳細入ってますよ
                {
                    // close_, the detail button or back starts the out-animation, while IconTouch
                    // is ignored here. close_ stays set, so after DetailEnd returns to Wait the
                    // list itself closes on the next frame.
                    if(close_ == true || selectButton_ == eSelectButton.DetailScreen || selectButton_ == eSelectButton.Back)
                    {
                        playAnimation(EUiObject.Detail, RightOutAnimationName);
                        selectButton_ = eSelectButton.None;
                        step_ = eStep.DetailEnd;
                    }
                }
                break;
            case eStep.DetailEnd:
                {
                    if (isPlayingAnimation(EUiObject.Detail, RightOutAnimationName) == true)
                    {
                        break;
                    }

                    Utility.setActiveFlagGameObject(getManageGameObject((int)EUiObject.Detail), false);
                    Utility.setActiveFlagGameObject(getManageGameObject((int)EUiObject.Black), false);
                    // The icon is disposed only after the out-animation has finished, so it stays
                    // visible while the panel slides away.
                    unitIconDetail_.requestDead();

                    //文言等
                    sendMessageScreen(screenMyPage.eReceiveMessage.HelpMessage, SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 595));
                    getManageGameObject((int)EUiObject.LabelTitle).GetComponent<UILabel>().text = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 593);
                    // Returns to Wait rather than WaitInit, so the scrollbars are not updated
                    // again.
                    step_ = eStep.Wait;
                }
                break;

            // Nothing runs here; messageCallback reports IsClose as true once this step is
            // reached.
            case eStep.End:             // 終了.
                {
                }
                break;

        }
    }

    /// <summary>
    /// 描画の準備.
    /// </summary>
    public override void prepareDraw()
    {
        base.prepareDraw();
    }

    /// <summary>
    /// 進行の準備.
    /// </summary>
    public override void prepareProg()
    {
        base.prepareProg();
    }

    /// <summary>
    /// 死亡判定.
    /// </summary>
    /// <returns>判定結果.</returns>
    public override bool dead()
    {
        return base.dead();
    }

    /// <summary>
    /// リリース.
    /// </summary>
    public override void release()
    {
        // リソースの解放.
        if (dataList_ != null)
        {
            // dataList_ is still null when release comes before LoadInit, for example after a
            // failed fetch. The parameter plate hidden in Setup is shown again in either case.
            dataList_.AllRelease(true);
        }
        // 顔アイコンを表示
        sendMessageScreen(screenMyPage.eReceiveMessage.SetActiveParameterPlate, true);

        // オブジェクトの無効化.
        setActiveFlag(false);
        
        base.release();
    }

    /// <summary>
    /// ボタンメッセージ送信.
    /// </summary>
    /// <param name="pParam">パラメータ.</param>
    /// <returns>true:引数で指定されたボタンでの操作を行っていた.</returns>
    public override bool sendButtonMessage(InputReceiveParam pParam)
    {
        // ロード中なら何もしない.
        if (step_ == eStep.Wait)
        {
            // ボタンが対象のものか.
            if (pParam.iId_ == (int)eButtonUniqueId.Menu)
            {
                // Button input is taken only in Wait and Detail. In Wait only back is recognised;
                // it stores Back, which Wait turns into the out-animations.
                switch ((eButtonLocalId)pParam.iLocalId_)
                {
                    case eButtonLocalId.Back:// 戻る.
                        // サウンド再生.
                        GameManager.playSe(GameManager.eSeType.SeType_Cancel);

                        selectButton_ = eSelectButton.Back;
                        break;
                    default:
                        break;

                }
            }
            //システムからきた場合は以下
            else if (pParam.iId_ == (int)eButtonUniqueId.System)
            {
                switch ((eButtonSystemLocalId)pParam.iLocalId_)
                {
                    case eButtonSystemLocalId.Back:// 戻る.
                        // サウンド再生.
                        GameManager.playSe(GameManager.eSeType.SeType_Cancel);

                        selectButton_ = eSelectButton.Back;
                        // A system back is consumed here and returns true without reaching the
                        // base handler, while a menu back still falls through to it.
                        return true;
                }
            }

        }
        // In Detail both back and the detail button close the panel through the Detail step; only
        // back plays the cancel sound.
        if (step_ == eStep.Detail)
        {
            // ボタンが対象のものか.
            if (pParam.iId_ == (int)eButtonUniqueId.Menu)
            {
                switch ((eButtonLocalId)pParam.iLocalId_)
                {
                    case eButtonLocalId.DetailScreen:// 詳細ボタン.
                        selectButton_ = eSelectButton.DetailScreen;
                        break;

                    case eButtonLocalId.Back:// 戻る.
                        // サウンド再生.
                        GameManager.playSe(GameManager.eSeType.SeType_Cancel);

                        selectButton_ = eSelectButton.Back;
                        break;

                    default:
                        break;
                }
            }
            //システムからきた場合は以下
            else if (pParam.iId_ == (int)eButtonUniqueId.System)
            {
                switch ((eButtonSystemLocalId)pParam.iLocalId_)
                {
                    case eButtonSystemLocalId.Back:// 戻る.
                        // サウンド再生.
                        GameManager.playSe(GameManager.eSeType.SeType_Cancel);

                        selectButton_ = eSelectButton.Back;
                        return true;
                }
            }
        }

        return base.sendButtonMessage(pParam);
    }

    /// <summary>
    /// メッセージ受信.
    /// </summary>
    /// <param name="message">Message.</param>
    /// <param name="args">Arguments.</param>
    public override object messageCallback(object message, params object[] args)
    {
        // 自イベントメッセージ.
        if (message is screenMenu.eSendMessage)
        {
            // Close only raises the flag that Wait and Detail read; IsClose returns a boxed bool
            // that becomes true when step_ reaches End.
            switch ((screenMenu.eSendMessage)(int)message)
            {
                case screenMenu.eSendMessage.Close:// 終了.
                    {
                        // 終了.
                        close_ = true;
                        return null;
                    }

                case screenMenu.eSendMessage.IsClose:// 終了判別.
                    {
                        // 終了済みか.
                        return (step_ == eStep.End);
                    }
            }
        }

        // ユニットアイコンからのメッセージ.
        if (message is UnitIcon.eMessage)
        {
            switch ((UnitIcon.eMessage)(int)message)
            {
                // Taps and long presses are handled the same way, in any step. args[0] must be a
                // uint used as an index into collectionList_; otherwise an error is logged and the
                // message goes on to the base handler. Taps on entries not yet obtained are
                // consumed with no effect.
                case UnitIcon.eMessage.OnTap:				// タップ.
                case UnitIcon.eMessage.OnLongPress:			// 長押し.
                    // アイテムかどうか.
                    {
                        // 引数の情報検査.
                        if (Utility.typeCheck(args, typeof(uint)) == false)
                        {
                            DebugLog.PrintError("argument error", DebugLog.Category.ALL);
                        }
                        else
                        {
                            //Coll情報
                            uint sel_ind = (uint)args[0];

                            //ゲットフラグ確認
                            if (collectionList_[(int)sel_ind].getFlag == true)
                            {
                                // サウンド再生.
                                GameManager.playSe(GameManager.eSeType.SeType_DecisionM);//キャラクター情報画面

                                selectButton_ = eSelectButton.IconTouch;
                                // The pending IconTouch is acted on by the next Wait step.
                                iconTouchIndex_ = sel_ind;
                            }

                            return null;
                        }
                    }
                    break;
            }
        }

        return base.messageCallback(message, args);
    }

    /// <summary>
    /// デフォルトの画面を表示.
    /// </summary>
    private void setActiveDefaultScreen()
    {
        // Children of the four groups are activated first, then the Detail root and the Black
        // backdrop themselves are turned off, so the detail panel is prepared but hidden until
        // DetailInit.
        Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.Plate), true);
        Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.Window), true);
        Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.Scroll), true);
        Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.Detail), true);

        Utility.setActiveFlagGameObject(getManageGameObject((int)EUiObject.Detail), false);
        Utility.setActiveFlagGameObject(getManageGameObject((int)EUiObject.Black), false);

        //アニメーションも含め一旦全部止める
        stopAnimation(EUiObject.Plate);
        stopAnimation(EUiObject.Window);
        stopAnimation(EUiObject.Detail);
    }

    /// <summary>
    /// アニメーション再生.
    /// </summary>
    private void playAnimation(EUiObject eUiObject, string animationName)
    {
        // Uses the Animation component on the managed object at the given EUiObject index.
        getManageGameObject((int)eUiObject).GetComponent<Animation>().Play(animationName);
    }

    /// <summary>
    /// アニメーションが再生中か.
    /// </summary>
    private bool isPlayingAnimation(EUiObject eUiObject, string animationName)
    {
        return getManageGameObject((int)eUiObject).GetComponent<Animation>().IsPlaying(animationName);
    }

    /// <summary>
    /// Stops every clip on that object's Animation component, not just one named clip.
    /// </summary>
    private void stopAnimation(EUiObject eUiObject)
    {
        getManageGameObject((int)eUiObject).GetComponent<Animation>().Stop();
    }

    /// <summary>
    /// コレクションのリストを作成
    /// </summary>
    private void CreateCollectionList()
    {
        //メッセージマネージャー
        MessageManager msgMan = SystemManager.getMessageManager();

        //ゲットフラグを基にしたアイテムの個数取得
        collectionNum_ = 0;
        // Entries use 1-based keys: loop index ind reads message code ind+1 and flag ind+1, so
        // with item_coll_max 3 the keys read are 1, 2 and 3. The flag is stored on its entry
        // before sorting, so it moves with its item. collectionNum_ ends as the count of obtained
        // entries.
        collectionList_ = new List<CollectionList>();

        //全アイテム回して情報作る
        for (int ind = 0; ind < syncMypageDataDefine_.item_coll_max; ind++)
        {
            CollectionList coll = new CollectionList();
            //Json読み込み
            string Result = msgMan.getMessageCode(EResourceMessage.ITEM_COLLECTION, (ulong)(ind + 1));
            // An empty code yields an entry with id, iTyp and image_no all 0 instead of a parsed
            // one.
            if (Result != string.Empty)
            {
                coll.collectionData = JsonMapper.ToObject<CollectionData>(Result);
            }
            else
            {
                coll.collectionData = new CollectionData();
                coll.collectionData.id = 0;
                coll.collectionData.iTyp = 0;
                coll.collectionData.image_no = 0;
            }

            //ゲームフラグ見て入れる
            if (itemCollectionFlags_.getFlag((uint)(ind + 1)) == true)
            {
                coll.getFlag = true;
                collectionNum_++;
            }
            else
            {
                coll.getFlag = false;
            }

            collectionList_.Add(coll);
        }

        //ソート掛ける
        collectionList_.Sort(this.CompareCollectionList);
    }

    /// <summary>
    /// コレクションリストのソート処理
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    /// <returns></returns>
    private int CompareCollectionList(CollectionList a, CollectionList b)
    {
        //Type
        if (a.collectionData.iTyp < b.collectionData.iTyp)
        {
            // Orders by iTyp ascending, then by id ascending. For example, (iTyp 1, id 5) against
            // (iTyp 1, id 2) returns 1, placing id 2 first, and an entry with iTyp 0 comes before
            // every entry with a positive iTyp.
            return -1;
        }
        else if(a.collectionData.iTyp > b.collectionData.iTyp)
        {
            return 1;
        }
        else
        {
            //ID
            if(a.collectionData.id < b.collectionData.id)
            {
                return -1;
            }
            else if(a.collectionData.id > b.collectionData.id)
            {
                return 1;
            }
        }

        // Reached only when both iTyp and id are equal.
        return 0;
    }

    /// <summary>
    /// ユニットアイコンのデータを作成.
    /// </summary>
    private void CreateUnitList()
    {
        // ユニットアイコン作成用リストを作る.
        dataListTempList_ = new List<DataListTemp>();

        //全アイテム回して情報作る
        for (int ind = 0; ind < syncMypageDataDefine_.item_coll_max; ind++)
        {
            // Obtained entries become item icons using the entry's image_no and the icon name
            // looked up from its unique id; the others become QuestionItem placeholders with empty
            // texts. Either way one entry is added per index, which keeps positions aligned with
            // collectionList_.
            DataListTemp unitIconParam;//作るリストのアイテム枠

            if(collectionList_[ind].getFlag == true)
            {
                unitIconParam = new DataListTemp( new INetReqMypages_getAsyncMypageData.SItem() { image_no = collectionList_[ind].collectionData.image_no }, DataList.eFilter.None, string.Empty, GameManager.getUniqueIdToIconName(UNIQUE_ID_PLAYER_ITEM | collectionList_[ind].collectionData.id, 0));
            }
            else
            {
                unitIconParam = new DataListTemp(DataList.eCategory.QuestionItem, string.Empty, string.Empty);
            }

            //リスト末尾に追加
            dataListTempList_.Add(unitIconParam);
        }

        // データリストの作成.
        if (dataList_ == null)
        {
            // dataList_ and unitIconList_ are created only while null, so a later call reuses them
            // and only rebuilds dataListTempList_.
            dataList_ = new DataList();
            Rect useRect = SCROLL_VIEW_USE_RECT;
            // yMax stays 200 (-700 + 900) while yMin moves down by the screen height scale size;
            // with 136, yMin becomes -836 and the area is 1036 tall.
            useRect.yMin = useRect.yMax - (SCROLL_VIEW_USE_RECT.height + SystemManager.GetScreenHeightScaleSize());
            // START_OFFSET_Y is -58, the scroll view top of -10 minus 48.
            dataList_.SetupInfoSummary(getManageGameObject((int)EUiObject.ScrollView),START_OFFSET_Y, useRect, true);
        }

        // ユニットアイコンリストの作成.
        if (unitIconList_ == null)
        {
            unitIconList_ = new UnitIconList();
            unitIconList_.setParent(getManageGameObject((int)EUiObject.ScrollView));
            unitIconList_.Setup(dataList_, new Vector2(ICON_SIZE, ICON_SIZE));
            unitIconList_.SetupInput(true, true);
            addObject(unitIconList_, "UI_00");
        }
    }

    /// <summary>
    /// ユニットアイコンの作成.
    /// </summary>
    private void CreateUnitIcon()
    {
        // Hands the temporary list to dataList_ at depth 11, binds the scroll view and its hit
        // collider, and runs unitIconList_.Setup again so that it sees the filled list. The
        // uiScrollView_ check covers the case where the ScrollView object had no UIScrollView
        // component.
        DataListTemp[] tempList = dataListTempList_.ToArray();
        dataList_.SetDataList(tempList, ICON_DEPTH);
        dataList_.SetScrollViewAndCollider(getManageGameObject((int)EUiObject.ScrollView), getManageGameObject((int)EUiObject.ScrollViewHit), SCROLL_VIEW_POS, 7);

        unitIconList_.Setup(dataList_, new Vector2(ICON_SIZE, ICON_SIZE));

        //位置情報入れておいて位置情報をスクロールにも送る状態にしておく
        dataList_.SetScrollPos(new Vector2(0, 0));

        // スクロールの位置調整.
        if (null != uiScrollView_)
        {
            uiScrollView_.ResetPosition();
            uiScrollView_.UpdateScrollbars();
        }
    }


    /// <summary>
    /// Pairs the parsed item data with whether the player has obtained it; built only by
    /// CreateCollectionList.
    /// </summary>
    public class CollectionList
    {
        public CollectionData collectionData;						//情報
        public bool getFlag;										//ゲットフラグ
    }

    #region jsonパース用

    /// <summary>
    /// JsonMapper fills these public fields by name from the ITEM_COLLECTION message code; fields
    /// absent from the JSON keep their default values.
    /// </summary>
    public class CollectionData
    {
        public ulong id;					//ID
        public int image_no;			//画像番号
        public int iTyp;			//並べ替え用のTyp
    }

    #endregion

}
