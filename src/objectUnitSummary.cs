/*
 * Drives the unit list screen. A phase machine in update loads the owned units, builds one display
 * record per unit, filters and sorts the records into a scrolling icon grid, plays the in and out
 * animations, and hands icon taps to a character detail view and the sort button to a sort dialog.
 * Button presses and icon callbacks only set flags or m_SelectButton, and update acts on them in a
 * later RunWait frame. m_UnitDataList holds every unit, and m_FilterUnitData holds the filtered
 * subset whose order defines the icon indices. initialize must run first because it fetches the UI
 * components, the equipment map and m_sortParam that later steps read.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Screen object whose managed-object lookup by index, screen and object messaging, and update and
/// release hooks come from the base class.
/// </summary>
public class objectUnitSummary : Base2DObject
{
    private const float ICON_SIZE               = 96.0f;                          // アイコン縦横サイズ
    private const float ICON_OFFSET             = 5.0f;                           // アイコン同士の余白
    /// <summary>
    /// 96 + 5 = 101, the step from one icon's position to the next.
    /// </summary>
    private const float ICON_SIZE_PLUS_OFFSET   = ICON_SIZE + ICON_OFFSET;      // 次のアイコンへの座標移動
    private const float ICON_SPACE_REVISION     = 57.6f; // アイコンの位置を半分移動して表示できるように

    private static readonly Vector2 SCROLL_VIEW_LEFT_TOP = new Vector2( -320, -10 );                    // スクロールビュー左上の座標
    /// <summary>
    /// -10 - 48 = -58, passed to DataList.SetupInfoSummary as the table start offset.
    /// </summary>
    private static readonly float   START_OFFSET_Y       = SCROLL_VIEW_LEFT_TOP.y - 48;                 // テーブル始点と、スクロールビュー左上座標とのY長
    /// <summary>
    /// Spans x from -320 to 320 and y from -700 to 100. CreateUnitList extends its bottom by the
    /// screen height scale before handing it to the DataList.
    /// </summary>
    private static readonly Rect    SCROLL_VIEW_USE_RECT = new Rect( -320.0f, -700.0f, 640.0f, 800.0f );// スクロールビュー
    private const float             SCROLL_SIZE_X        = 640.0f;                                      // スクロールビューの横幅
    /// <summary>
    /// Passed to SetScrollViewAndCollider each time CreateUnitIcon rebuilds the filtered list.
    /// </summary>
    private static readonly Vector2 SCROLL_VIEW_POS      = new Vector2( 0.0f, 304.0f );
                                                                           // スクロールビューコライダー更新処理に使用

    // 所持数オーバー時の文字色
    private const string UNIT_OVER_COLOR = "[ff0000]";

    private const int NUM_SORT_TYPE = 10;

    // Animation
    private Animation m_TopAnim = null;
    private Animation m_PartsAnim = null;

    // リスト
    private DataList m_DataList = null;
    private UnitIconList m_UnitIconList = null;
    private UIScrollView m_UiScrollView = null;
    private List<UnitSort.UnitDataResource> m_UnitDataList = null;         //!< ユニット全体(ソート、フィルタ未使用)
    /// <summary>
    /// Filled by UnitSort.CalcSortFilter in CreateUnitIcon. The icon index reported by a tap is
    /// used directly as an index into this list, so the list and the icons must stay in the same
    /// order.
    /// </summary>
    private List<UnitSort.UnitDataResource> m_FilterUnitData = null;       //!< フィルターされたユニットデータ(ただし、ソートは未使用)

    /// <summary>
    /// Last button accepted during RunWait. sendButtonMessage only records it, and update acts on
    /// it and resets it to None. Back is the exception: it stays set so that OutWait can see it.
    /// </summary>
    private eButtonLocalId m_SelectButton = eButtonLocalId.None;

    /// <summary>
    /// Current step of the state machine run by update. Several phases advance with m_Phase++, so
    /// the declared order of ePhase matters.
    /// </summary>
    private ePhase m_Phase = ePhase.LoadInit;

    // Uiオブジェクト
    public class UseUi
    {
        public UILabel NumUnitNow;
        public UILabel NumUnitMax;
        public UILabel ButtonText;
    }
    private UseUi m_UseUi = null;

    // キャラクターアイコンよりコールバックで返す引数
    public class UnitIconCallbackData
    {
        public INetReqMypages_getAsyncMypageData.SUnit unit;
        public bool isOwn;
    }

    // 表示用のデータ格納クラス
    public class UnitDataListData
    {
        /// <summary>
        /// Icon record built for each unit in CreateUnitDataList and stored in
        /// UnitDataResource.Obj. CreateUnitIcon and ChangeFavorite cast Obj back to this type.
        /// </summary>
        public DataListTemp IconData;
    }



    private const int CHARA_ICON_DEPTH = 30;							//キャラアイコンのDepth


    // ソートダイアログのオブジェクトID
    uint m_sortDialog = 0;

    // ソート／フィルタリングに使うパラメータ
    UnitSort.SortParam m_sortParam;

    // 外部から強制的に閉じられたフラグ
    private bool m_bForceClose = false;

    /// <summary>
    /// Attribute values 1 to 5. MAX shares its value with Purple.
    /// </summary>
    private enum eAttribute
    {
        Red = 1,
        Blue = 2,
        Green = 3,
        Yellow = 4,
        Purple = 5,
        MAX = 5
    }

    /// <summary>
    /// Local ids carried by button id 5 in sendButtonMessage. The same values also serve as the
    /// selection stored in m_SelectButton.
    /// </summary>
    private enum eButtonLocalId
    {
        None = 0,

        Back = 8,
        TabRed = 9,
        TabBlue = 10,
        TabGreen = 11,
        TabYellow = 12,
        TabPurple = 13,
        TabAll = 14,
        Sort = 15,

		FilterEnable = 68,
    }

    /// <summary>
    /// LoadInit, InInit, RunInit and OutInit each step to the next value with ++, so each Init must
    /// sit directly before its Wait.
    /// </summary>
    private enum ePhase
    {
        LoadInit = 0,
        LoadWait,

        InInit,
        InWait,

        RunInit,
        RunWait,

        Info,
        Sort,

        OutInit,
        OutWait,

        End
    }

    /// <summary>
    /// Follows the order of szUiAnimName. PlayInAnim and PlayOutAnim index that array with the
    /// literals 0 to 3.
    /// </summary>
    private enum eUiAnim
    {
        TopIn = 0,
        TopOut,

        PartsIn,
        PartsOut,
    }

    /// <summary>
    /// Each value is an index into szUiObjectName as registered by setupManageObjects, so the two
    /// must keep the same order. Back = 0 shares its value with TabRed. FlashTab loops from TabRed
    /// to TabAll, so the six tabs must stay contiguous.
    /// </summary>
    private enum eUiObject
    {
        TabRed,
        TabBlue,
        TabGreen,
        TabYellow,
        TabPurple,
        TabAll,
        NumUnitNow,
        NumUnitMax,
        ButtonText,
        ScrollView,
        ScrollViewHit,
        AnimTop,
        AnimParts,
        TitleText,
		
		FilterOn,
		FilterOff,
		
		FilterOnText,
		FilterOffText,

        Back = 0,
    }

    /// <summary>
    /// Registered in initialize. Position i is looked up as eUiObject value i; for example, index 9
    /// is the ScrollView object and index 10 is its hit object.
    /// </summary>
    private static readonly string[] szUiObjectName =
    {
        "ichiran_tab_button_tonedown_01",
        "ichiran_tab_button_tonedown_02",
        "ichiran_tab_button_tonedown_03",
        "ichiran_tab_button_tonedown_04",
        "ichiran_tab_button_tonedown_05",
        "ichiran_tab_button_tonedown_06",
		
        "ichiran_window_02_text",
        "ichiran_window_03_text",
        "chiran_button_text",

        "chara_ichiran_scroll_view",
        "chara_ichiran_scroll_view_hit",

        "chara_ichiran_plate",
        "chara_ichiran_parts",
        "chara_ichiran_plate_text",
		
		"ichiran_button_filter_on",
		"ichiran_button_filter_off",
		
		"button_filter_on_text",
		"button_filter_off_text",
    };

    private static readonly string[] szUiAnimName =
    {
        "UI_09_plate_in",
        "UI_09_plate_out",

        "ui_09_chara_parts_in",
        "ui_09_chara_parts_out",
    };

    // 装備データ
    private Dictionary< long, INetReqMypages_getAsyncMypageData.SEquip > m_EquipList = null;

    // タッチ終了時アイコンの番号を保持する
	private bool m_bIconTouchFlg = false;
    /// <summary>
    /// Index into m_FilterUnitData of the icon that was last tapped or long-pressed. Both gestures
    /// share it, and RunWait and ChangeFavorite read it.
    /// </summary>
    private uint m_IconTouchIndex = 0;

	/// <summary>
	/// Set by a long press. RunWait handles it exactly like a tap.
	/// </summary>
	private bool m_bIconPressFlg = false;

    //=========================================================================================
    // システム
    //=========================================================================================

    //-------------------------------------------------------------------------------------
    // 初期化。
    public override void initialize()
    {
        base.initialize();
        // Runs before the sort parameters are read. SaveUnitScreen in release is its counterpart.
        Common.GlobalSave.LoadUnitScreen();
        // Read first because the tab highlight, the sort label and the filter toggle set up below
        // all depend on m_sortParam.
        m_sortParam = Common.GlobalWork.GetUnitSort();

        // オブジェクト名の登録
        setupManageObjects(szUiObjectName);

        // アニメーション取得
        m_TopAnim = getManageGameObject( ( int )eUiObject.AnimTop ).GetComponent< Animation >();
        m_PartsAnim = getManageGameObject( ( int )eUiObject.AnimParts ).GetComponent< Animation >();

        // アニメ座標移動を見栄え良くするため、アニメーションを停止
        m_TopAnim.Stop();
        // Both animations stay stopped until PlayInAnim starts them in InInit, after the list has
        // been built.
        m_PartsAnim.Stop();

        // 豆鯛所持枚数のUI
        sendMessageScreen( screenMyPage.eReceiveMessage.SetActiveParameterPlate, false );

        // UIオブジェクトの初期化
        m_UseUi = new UseUi();
        m_UseUi.NumUnitNow = getManageGameObject( ( int )eUiObject.NumUnitNow ).GetComponent< UILabel >();
        m_UseUi.NumUnitMax = getManageGameObject( ( int )eUiObject.NumUnitMax ).GetComponent< UILabel >();
        m_UseUi.ButtonText = getManageGameObject( ( int )eUiObject.ButtonText ).GetComponent< UILabel >();
        m_UiScrollView = getManageGameObject( ( int )eUiObject.ScrollView ).GetComponent<UIScrollView>();
        m_UiScrollView.dragEffect = UIScrollView.DragEffect.Momentum;

        INetReqMypages_getSyncMypageData.SPlayerData aPlayerData = ( INetReqMypages_getSyncMypageData.SPlayerData )sendMessageScreen( screenMyPage.eReceiveMessage.GetPlayerData );
        // Shows 0 until CreateUnitList writes the real count on the first update.
        m_UseUi.NumUnitNow.text = "0";
        m_UseUi.NumUnitMax.text = aPlayerData.unit_max.ToString();

        m_SelectButton = eButtonLocalId.None;

        m_Phase = ePhase.LoadInit;

        // Both calls read m_sortParam, so they must follow GetUnitSort.
        FlashTab();
        WriteButtonText();

		sendMessageScreen( screenMyPage.eReceiveMessage.HelpMessage, SystemManager.getMessageManager().getMessage( EResourceMessage.START_AUTO, 212 ) );
		getManageGameObject( ( int )eUiObject.TitleText ).GetComponent< UILabel >().text = SystemManager.getMessageManager().getMessage( EResourceMessage.START_AUTO, 211 );

		// 装備リストの取得
		m_EquipList = ( Dictionary< long, INetReqMypages_getAsyncMypageData.SEquip > )sendMessageScreen( screenMyPage.eReceiveMessage.GetEquipmentList );
		
		// m_EquipList is fetched just above and must be set before the first update, because
		// CreateEquipData looks up equipment ids in it. The filter labels are fixed text, and
		// SetFilterButton then shows only the on or off button that matches enableFilter.
		InitFilterButton();
		SetFilterButton();
    }

    //-------------------------------------------------------------------------------------
    // 初期化を待つ。
    public override void _initialize()
    {
        base._initialize();
    }

    //-------------------------------------------------------------------------------------
    // ボタン入力
    public override bool sendButtonMessage(InputReceiveParam pParam)
    {
        // Input is accepted only while the list is idle in RunWait. In every other phase, and for
        // ids not handled here, the event passes to the base class.
        if (m_Phase == ePhase.RunWait)
        {
            if (pParam.iInputType_ == eInputType.Click)
            {
                // 念のため、IDが同じかチェック
                if (pParam.iId_ == 5)
                {
                    // Button id 5 carries this screen's local ids. Each case plays a sound and
                    // records the choice for update to act on.
                    switch ((eButtonLocalId)pParam.iLocalId_)
                    {
                        case eButtonLocalId.Back:
                            GameManager.playSe(GameManager.eSeType.SeType_Cancel);
                            m_SelectButton = eButtonLocalId.Back;
                            return true;

                        case eButtonLocalId.TabRed:
                            GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
                            m_SelectButton = eButtonLocalId.TabRed;
                            return true;
                        
                        case eButtonLocalId.TabBlue:
                            GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
                            m_SelectButton = eButtonLocalId.TabBlue;
                            return true;
                        
                        case eButtonLocalId.TabGreen:
                            GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
                            m_SelectButton = eButtonLocalId.TabGreen;
                            return true;
                        
                        case eButtonLocalId.TabPurple:
                            GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
                            m_SelectButton = eButtonLocalId.TabPurple;
                            return true;
                        
                        case eButtonLocalId.TabYellow:
                            GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
                            m_SelectButton = eButtonLocalId.TabYellow;
                            return true;
                        
                        case eButtonLocalId.TabAll:
                            GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
                            m_SelectButton = eButtonLocalId.TabAll;
                            return true;

                        case eButtonLocalId.Sort:
                            GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
                            m_SelectButton = eButtonLocalId.Sort;
                            return true;

						// This case breaks instead of returning true, so after the choice is
						// recorded the event still reaches base.sendButtonMessage.
						case eButtonLocalId.FilterEnable:
                            GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
                            m_SelectButton = eButtonLocalId.FilterEnable;
                            break;
						
                        default:
                            break;
                    }
                }

                // 共通ボタン処理
                else if (pParam.iId_ == (int)eButtonUniqueId.System)
                {
                    // The shared system back button maps to the same Back selection as the
                    // screen's own back button.
                    switch ((eButtonSystemLocalId)pParam.iLocalId_)
                    {
                        case eButtonSystemLocalId.Back:
                            GameManager.playSe(GameManager.eSeType.SeType_Cancel);
                            m_SelectButton = eButtonLocalId.Back;
                            return true;
                        default:
                            break;
                    }
                }
            }
        }

        return base.sendButtonMessage(pParam);
    }

    //-------------------------------------------------------------------------------------
    // メイン更新。
    public override void update()
    {
        switch (m_Phase)
        {
            case ePhase.LoadInit:
                CreateUnitList();	// ユニットリストの生成
                setActiveFlag(true);

                m_Phase++;
                break;

            case ePhase.LoadWait:
                // Checked once per frame until the DataList reports its resources loaded. Sort
                // then builds and filters the records so the grid is filled before the in
                // animation starts.
                if (!m_DataList.IsResourceLoaded())
                {
                    break;
                }

                Sort();

                m_Phase = ePhase.InInit;
                break;

            case ePhase.InInit:
                m_UiScrollView.UpdateScrollbars();

                // アニメーション開始
                PlayInAnim();
                setActiveFlag(true);

                m_Phase++;
                break;

            case ePhase.InWait:
                // ResetPosition below runs on every frame of the in animation, including the frame
                // on which it ends.
                if (isEndAnim())
                {
                    m_Phase = ePhase.RunInit;
                }

                // インジケータの位置再設定
                m_UiScrollView.ResetPosition();

                break;

            case ePhase.RunInit:
                // ショートカットボタンが押下可能に
                sendMessageScreen(screenMyPage.eReceiveMessage.SetOnceShortcutEnable, screenMyPage.eShortcut.Unit);

                m_Phase++;
                break;

            case ePhase.RunWait:
                // A Close message skips any pending selection and goes straight to the out
                // animation. OutWait then moves to End.
                if (m_bForceClose)
                {
                    m_Phase = ePhase.OutInit;
                    break;
                }

                // スクロールを有効に
                if (m_DataList != null)
                {
                    m_DataList.SetScrollPos(new Vector2(0.0f, 0.0f));
                }

                // ユニットアイコンをクリックしたら
                if (m_bIconTouchFlg)
                {
                    // キャラ詳細で使用するキャラクター情報作成
                    sendMessageScreen(screenMyPage.eReceiveMessage.CreateInfoCharacterParam, screenMyPage.CreateInfoCharacterParam.Create(m_FilterUnitData[(int)m_IconTouchIndex].UnitInfo.unit_seq_id, true));

                    // The flag is cleared so the tap is handled once. The Info phase then polls
                    // until the detail view closes.
                    m_bIconTouchFlg = false;
                    m_Phase = ePhase.Info;
                }
				
                // A long press sends the same detail request as a tap. It uses the same
                // m_IconTouchIndex, which must still be in range of m_FilterUnitData.
                if (m_bIconPressFlg)
                {
                    // キャラ詳細で使用するキャラクター情報作成
                    sendMessageScreen(screenMyPage.eReceiveMessage.CreateInfoCharacterParam, screenMyPage.CreateInfoCharacterParam.Create(m_FilterUnitData[(int)m_IconTouchIndex].UnitInfo.unit_seq_id, true));

                    m_bIconPressFlg = false;
                    m_Phase = ePhase.Info;
                }

                // This switch still runs in the frame in which a tap moved the phase to Info, so a
                // selection recorded in that same frame can reassign m_Phase; for example, Back
                // sets OutInit.
                switch (m_SelectButton)
                {
                    case eButtonLocalId.Back:
                        // m_SelectButton is left as Back so that OutWait sends the category
                        // change.
                        m_Phase = ePhase.OutInit;
                        break;

                    case eButtonLocalId.TabRed:
                        // A tab change only refilters the existing records through SetFilter and
                        // CreateUnitIcon. The records themselves are not rebuilt.
                        SetFilter(UnitSort.AttributeFilter.Red);
                        m_SelectButton = eButtonLocalId.None;
                        break;

                    case eButtonLocalId.TabBlue:
                        SetFilter(UnitSort.AttributeFilter.Blue);
                        m_SelectButton = eButtonLocalId.None;
                        break;

                    case eButtonLocalId.TabYellow:
                        SetFilter(UnitSort.AttributeFilter.Yellow);
                        m_SelectButton = eButtonLocalId.None;
                        break;

                    case eButtonLocalId.TabGreen:
                        SetFilter(UnitSort.AttributeFilter.Green);
                        m_SelectButton = eButtonLocalId.None;
                        break;

                    case eButtonLocalId.TabPurple:
                        SetFilter(UnitSort.AttributeFilter.Purple);
                        m_SelectButton = eButtonLocalId.None;
                        break;

                    case eButtonLocalId.TabAll:
                        SetFilter(UnitSort.AttributeFilter.All);
                        m_SelectButton = eButtonLocalId.None;
                        break;

                    case eButtonLocalId.Sort:
                        // ソートダイアログ生成
                        UnitSortDialog sortDialog = new UnitSortDialog(m_sortParam);
                        // The dialog is created from the current m_sortParam and added under
                        // MyPage3dRoot. Its id is kept in m_sortDialog so the Sort phase can poll
                        // the dialog and later remove it.
                        m_sortDialog = addObject(sortDialog,"MyPage3dRoot");

                        m_SelectButton = eButtonLocalId.None;
                        m_Phase = ePhase.Sort;
                        break;
					
					case eButtonLocalId.FilterEnable:
						// Toggles the flag, swaps the visible on or off button, and then rebuilds
						// and refilters the whole list through Sort.
						m_sortParam.enableFilter = !m_sortParam.enableFilter;
						SetFilterButton();
						
                        // ソートする
                        Sort();
						
						m_SelectButton = eButtonLocalId.None;
                        break;

                    default:
                        break;
                }

                break;

            case ePhase.Info:
                // ChangeFavorite runs on every frame while the detail view is open. The phase
                // returns to RunWait once IsInfoCharacter answers anything other than 1.
                ChangeFavorite();
                if ( ( int )sendMessageScreen( screenMyPage.eReceiveMessage.IsInfoCharacter ) != 1 )
                {
                    m_Phase = ePhase.RunWait;
                }
                break;

            case ePhase.Sort:
                if (m_bForceClose)
                {
                    m_Phase = ePhase.OutInit;
                    break;
                }

                // A reply of true counts as finished, and so does any reply that is not a bool.
                // Only false keeps the phase waiting.
                object objIsEnd = sendMessageObject(m_sortDialog, UnitSortDialog.ReceiveMessage.IsSortEnd);

                if (!(objIsEnd is bool) || (bool)objIsEnd)
                {
                    // ダイアログから戻ってきたらリフレッシュ
                    if ( true.Equals( sendMessageObject( m_sortDialog, UnitSortDialog.ReceiveMessage.IsChange ) ) )
                    {
						// The list is re-sorted only when IsChange answers exactly true. Any other
						// reply keeps the current list.
						SetFilterButton();
						
                        // ソートする
                        Sort();
                    }

                    // The dialog is removed and its id cleared whether or not anything changed.
                    getScreen().requestDeadObject(m_sortDialog);
                    m_sortDialog = 0;
                    m_Phase = ePhase.RunWait;
                }
                break;

            case ePhase.OutInit:
                m_Phase++;

                // アニメーション開始
                PlayOutAnim();
                break;

            case ePhase.OutWait:
                if (!isEndAnim())
                {
                    break;
                }

                // After a forced close the screen goes to End, which messageCallback reports
                // through IsClose. The scroll reset and the category change are skipped.
                if (m_bForceClose)
                {
                    m_Phase = ePhase.End;
                    break;
                }

                // リストのスクロールを戻す
                m_DataList.ResetScrollView();

                // Only Back leads anywhere from here, by asking the screen to switch to the Top
                // category. The phase stays OutWait, so End is reached only through a forced
                // close.
                switch (m_SelectButton)
                {
                    case eButtonLocalId.Back:
                        sendMessageScreen( screenUnit.eReceiveMessage.ChangeCategory, screenUnit.eCategory.Top );
                        break;
                }
                break;

            case ePhase.End:
                break;
        }
        // Runs on every frame after the phase step, whatever the phase.
        base.update();
    }

    //-------------------------------------------------------------------------------------
    // メッセージコールバック
    public override object messageCallback(object message, object[] args)
    {

        // Icon events carry the icon's index as a single uint. An argument that fails the check is
        // logged, and the message falls through to the base class.
        if (message is UnitIcon.eMessage)
        {
            switch ((UnitIcon.eMessage)message)
            {
                case UnitIcon.eMessage.OnTap:
                    if (!Utility.typeCheck(args, typeof(uint)))
                    {
                        DebugLog.PrintError("argument error", DebugLog.Category.ALL);
                        break;
                    }
                    // Ignored while an earlier tap is still pending or the detail view is open, so
                    // a second tap cannot overwrite m_IconTouchIndex before update uses it.
                    if (!m_bIconTouchFlg && m_Phase != ePhase.Info)
                    {
                        GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
                        m_bIconTouchFlg = true;
                        m_IconTouchIndex = (uint)args[0];
                    }
                    return null;

                case UnitIcon.eMessage.OnLongPress:
                    if (!Utility.typeCheck(args, typeof(uint)))
                    {
                        DebugLog.PrintError("argument error", DebugLog.Category.ALL);
                        break;
                    }
				
                    // Uses the same gate as a tap, but with its own flag and a different sound.
                    if (!m_bIconPressFlg && m_Phase != ePhase.Info)
                    {
                        GameManager.playSe(GameManager.eSeType.SeType_DecisionM);
                        m_bIconPressFlg = true;
                        m_IconTouchIndex = (uint)args[0];
                    }
                    return null;
            }
        }

        else if( message is screenUnit.eSendMessage )
        {
            switch( ( screenUnit.eSendMessage )message )
            {
                case screenUnit.eSendMessage.Close:
                    // Only sets a flag. update notices it in RunWait or Sort and runs the out
                    // animation.
                    m_bForceClose = true;
                    return null;

                case screenUnit.eSendMessage.IsClose:
                    // True only after a forced close has finished its out animation.
                    return m_Phase == ePhase.End;
            }
        }

        return base.messageCallback(message, args);
    }

    //-------------------------------------------------------------------------------------
    // リリース
    public override void release()
    {
        // m_DataList is created by CreateUnitList on the first update, so release expects at least
        // one update to have run.
        m_DataList.AllRelease(true);
        // 豆鯛所持枚数のUI
        sendMessageScreen(screenMyPage.eReceiveMessage.SetActiveParameterPlate, true);

        setActiveFlag(false);

        // データをセーブしておく
        DataSave();
        
        base.release();
    }

    //-------------------------------------------------------------------------------------
    // データ保存
    private void DataSave()
    {
        // Counterpart of LoadUnitScreen in initialize.
        Common.GlobalSave.SaveUnitScreen();
    }

    //-----------------------------------------------------
    // ユニットアイコンの作成
    private void CreateUnitList()
    {
        List<INetReqMypages_getAsyncMypageData.SUnit> aUnit
            = (List<INetReqMypages_getAsyncMypageData.SUnit>)sendMessageScreen(screenMyPage.eReceiveMessage.GetUnitList);
        string sText =  aUnit.Count.ToString();

        INetReqMypages_getSyncMypageData.SPlayerData aPlayerData
            = (INetReqMypages_getSyncMypageData.SPlayerData)sendMessageScreen(screenMyPage.eReceiveMessage.GetPlayerData);
        // With 105 units and a unit_max of 100, the label becomes "[ff0000]105[-]", NGUI color
        // markup that draws the count in red. A count of exactly 100 stays plain.
        if(aUnit.Count > aPlayerData.unit_max)
        {
            sText = UNIT_OVER_COLOR + sText + "[-]";
        }

        m_UseUi.NumUnitNow.text = sText;

        // The records are built here, but the DataList is filled with them later, when Sort calls
        // CreateUnitIcon after the resources have loaded.
        CreateUnitDataList();

        if(m_DataList == null)
        {
            m_DataList = new DataList();

            Rect aRect = SCROLL_VIEW_USE_RECT;
            // yMax stays at 100 and yMin moves down by the screen height scale. With a scale size
            // of 60, yMin becomes 100 - (800 + 60) = -760 instead of -700.
            aRect.yMin = aRect.yMax - (SCROLL_VIEW_USE_RECT.height + SystemManager.GetScreenHeightScaleSize());
            m_DataList.SetupInfoSummary( getManageGameObject( ( int )eUiObject.ScrollView ), START_OFFSET_Y, aRect, true );
        }
        else
        {
            m_DataList.UpdateNow();
        }

        // The icon list is created once, parented to the scroll view and registered under UI_00.
        // Later calls only refresh it.
        if (m_UnitIconList == null)
        {
            m_UnitIconList = new UnitIconList();
            m_UnitIconList.setParent(getManageGameObject((int)eUiObject.ScrollView));
            m_UnitIconList.Setup(m_DataList, new Vector2(ICON_SIZE, ICON_SIZE));
            m_UnitIconList.SetupInput(true, true);
            addObject(m_UnitIconList, "UI_00");

        }
        else
        {
            m_UnitIconList.UpdateNow();
        }
    }

    //-----------------------------------------------------
    // ボックス作成
    void CreateUnitIcon()
    {
        // Filters and sorts the full record list using the current m_sortParam and equipment map.
        // The result replaces m_FilterUnitData, so any earlier icon index refers to the old order.
        m_FilterUnitData 
            = UnitSort.CalcSortFilter( m_UnitDataList,
                                        m_sortParam,
                                        m_EquipList,
                                        null,
                                        UnitSort.eAttribute.None );

        // 一時保管庫
        DataListTemp[] aDataListTemp = new DataListTemp[m_FilterUnitData.Count];
        // Copies each record's prepared icon data in filtered order. CreateUnitDataList always
        // sets Obj to a UnitDataListData, so the cast holds.
        for (int iCnt = 0; iCnt < m_FilterUnitData.Count; iCnt++)
        {
            // 表示用データをセット
            aDataListTemp[iCnt] = ((UnitDataListData)m_FilterUnitData[iCnt].Obj).IconData;
        }

        // 表示用データをセット
        m_DataList.SetDataList(aDataListTemp, (int)eUiObject.ScrollViewHit);

        // The scroll view and its hit collider are reattached after every refilter.
        m_DataList.SetScrollViewAndCollider( getManageGameObject( ( int )eUiObject.ScrollView ),
                getManageGameObject( ( int )eUiObject.ScrollViewHit ), SCROLL_VIEW_POS, 7 );

        // リストの更新
        m_UnitIconList.Setup(m_DataList, new Vector2(ICON_SIZE, ICON_SIZE));
        // Scrolling returns to the top so that the new list starts at its first row.
        m_DataList.SetScrollPos(new Vector2(0.0f, 0.0f));
        m_DataList.UpdateNow();
        m_UnitIconList.UpdateNow();

        // UIScrollViewを初期化
        if (null != m_UiScrollView)
        {
            m_UiScrollView.ResetScroll();
        }
    }

    //---------------------------------------------------------------

    void CreateUnitDataList()
    {
        // Starts over on each call. Every unit returned by GetUnitList gets a fresh record, so
        // earlier records, including favorite changes made by ChangeFavorite, are replaced by what
        // the screen returns now.
        m_UnitDataList = null;
        m_UnitDataList = new List<UnitSort.UnitDataResource>();

        DataList.eMarkType eMark = DataList.eMarkType.None;
        DataList.eAppendType eDeckData = DataList.eAppendType.None;

        // テキストの数
        int iTextCnt = 3;
        int iTextUpperCnt = iTextCnt;
        // ソートの種類

        DataListTemp.eTextType eTextUnderType = GetUnderIconTextType();

        // Units and party decks are fetched again here, separately from CreateUnitList.
        List<INetReqMypages_getAsyncMypageData.SUnit> aUnitData =
                (List<INetReqMypages_getAsyncMypageData.SUnit>)sendMessageScreen(screenMyPage.eReceiveMessage.GetUnitList);
        List<INetReqMypages_getSyncMypageData.SPartyDeck> aPartyDeck =
                (List<INetReqMypages_getSyncMypageData.SPartyDeck>)sendMessageScreen(screenMyPage.eReceiveMessage.GetPartyDeckList);

        foreach (INetReqMypages_getAsyncMypageData.SUnit aUnit in aUnitData)
        {
            UnitSort.UnitDataResource aResource = new UnitSort.UnitDataResource();
            aResource.UnitInfo = aUnit;

            // 表示用のデータ格納クラス
            UnitDataListData Data = new UnitDataListData();

            // 左のマークとかの位置
            DataListTemp.eTextType[] szTextTypeUnder = new DataListTemp.eTextType[iTextCnt];
            // The same three mark slots are used for every unit.
            szTextTypeUnder[0] = DataListTemp.eTextType.PartyShopMember;
            szTextTypeUnder[1] = DataListTemp.eTextType.StrengthEvolveSaleMember;
            szTextTypeUnder[2] = DataListTemp.eTextType.New;

            // 右のテキスト
            DataListTemp.eTextType[] szTextTypeUpper = new DataListTemp.eTextType[iTextUpperCnt];
            // All three text slots show the one type chosen for the current sort type. This is why
            // a Sort rebuilds the records while a tab change only refilters them.
            szTextTypeUpper[0] = eTextUnderType;
            szTextTypeUpper[1] = eTextUnderType;
            szTextTypeUpper[2] = eTextUnderType;

            // 装備データ生成
			{
				// aResource.Equip is filled before the icon data is built, because the
				// DataListTemp receives it.
				CreateEquipData( out aResource.Equip, aUnit );
			}
            // 表示用のデータ
            Data.IconData = new DataListTemp(
                                        aPartyDeck,
                                        aUnit,
                                        eMark,
                                        eDeckData,
                                        DataList.eFilter.None,
                                        szTextTypeUnder,
                                        szTextTypeUpper,
										aResource.Equip
            );

            // セット＆フィルターチェック
            aResource.Obj = Data;
            // Runs after Obj is set. CalcSortFilter later works on these records.
            aResource.CalcFilter();
            m_UnitDataList.Add(aResource);
        }
    }

    //-------------------------------------------------------------------------------------
    // 装備データを作る
    private void CreateEquipData( out INetReqMypages_getAsyncMypageData.SEquip[] out_Equip, INetReqMypages_getAsyncMypageData.SUnit in_Unit )
    {
        // Walks the unit's slots from 0 to equip_max - 1 and skips slots whose seq id is 0. For
        // example, slots [12, 0, 34] yield two entries. An id missing from m_EquipList makes the
        // dictionary indexer throw KeyNotFoundException.
        List< INetReqMypages_getAsyncMypageData.SEquip > aEquip = new List< INetReqMypages_getAsyncMypageData.SEquip >();
		for( int i = 0; i < in_Unit.equip_max; i++ )
		{
			if( in_Unit.GetEquipSeqId( i ) != 0 )
			{
				aEquip.Add( m_EquipList[ in_Unit.GetEquipSeqId( i ) ] );
			}
		}
		
		// A unit with no equipment gets null rather than an empty array.
		if( aEquip.Count > 0 )
		{
			out_Equip = aEquip.ToArray();
		}
		else
		{
			out_Equip = null;
		}
	}

    //-------------------------------------------------------------------------------------
    // タブの光らせる処理
    private void FlashTab()
    {
        // -1 matches no tab, so for a filter value not listed below all six tab objects stay
        // active.
        eUiObject eFlashIndex = ( eUiObject )( -1 );

        switch (m_sortParam.filter.attributeFilter)
        {
            case UnitSort.AttributeFilter.Red:
                eFlashIndex = eUiObject.TabRed;
                break;

            case UnitSort.AttributeFilter.Blue:
                eFlashIndex = eUiObject.TabBlue;
                break;

            case UnitSort.AttributeFilter.Green:
                eFlashIndex = eUiObject.TabGreen;
                break;

            case UnitSort.AttributeFilter.Yellow:
                eFlashIndex = eUiObject.TabYellow;
                break;

            case UnitSort.AttributeFilter.Purple:
                eFlashIndex = eUiObject.TabPurple;
                break;

            case UnitSort.AttributeFilter.All:
                eFlashIndex = eUiObject.TabAll;
                break;
        }

        // Deactivates the selected tab's object and activates the other five. For example, Blue
        // hides index 1 and shows indices 0, 2, 3, 4 and 5.
        for (eUiObject eIndex = eUiObject.TabRed; eIndex <= eUiObject.TabAll; eIndex++)
        {
            getManageGameObject((int)eIndex).SetActive(eIndex != eFlashIndex);
        }
    }

    //-------------------------------------------------------------------------------------
    // 属性フィルタのセット
    void SetFilter(UnitSort.AttributeFilter in_Filter)
    {
        // 属性フラグのセット
		m_sortParam.filter.attributeFilter = in_Filter;

        // タブの点滅処理
        FlashTab();
        // ボックス生成
        CreateUnitIcon();
    }

    //-------------------------------------------------------------------------------------
	// ソート
	private void Sort()
	{
        // リストの作成
        CreateUnitDataList();

		// CreateUnitDataList rebuilds the records from scratch, and CreateUnitIcon then filters
		// them. Any pending button choice is dropped in between.
		m_SelectButton = eButtonLocalId.None;
		
        CreateUnitIcon();
        WriteButtonText();
	}

    //-------------------------------------------------------------------------------------
    // ソートボタンの書き換え
    private void WriteButtonText()
    {
        // Reflects m_sortParam.sortType. It is refreshed at initialize and after each Sort.
        m_UseUi.ButtonText.text = UnitSort.GetSortString(m_sortParam.sortType);
    }

    //-------------------------------------------------------------------------------------
    // 上段テキストの判定
    private DataListTemp.eTextType GetUpperIconTextType()
    {
		return DataListTemp.eTextType.None;
    }

    //-------------------------------------------------------------------------------------
    // 下段テキストの判定
    private DataListTemp.eTextType GetUnderIconTextType()
    {
        // The same mapping that CreateUnitDataList uses for all three text slots.
        return UnitSort.GetUnderIconTextType(m_sortParam.sortType);
    }

    //-------------------------------------------------------------------------------------
    // アニメ再生
    private void PlayInAnim()
    {
        // Indices 0 and 2 are the in clips for the top and the parts. PlayOutAnim uses 1 and 3.
        m_TopAnim.Play(szUiAnimName[0]);
        m_PartsAnim.Play(szUiAnimName[2]);
    }

    //-------------------------------------------------------------------------------------
    // アニメ再生
    private void PlayOutAnim()
    {
        m_TopAnim.Play(szUiAnimName[1]);
        m_PartsAnim.Play(szUiAnimName[3]);
    }

    //-------------------------------------------------------------------------------------
    // アニメが終了しているかを判定
    private bool isEndAnim()
    {
        // Reports finished only when neither Animation is playing.
        bool bIsEnd = false;

        // トップ
        bIsEnd = m_TopAnim.isPlaying;
        if ( bIsEnd )
        {
            return false;
        }

        // パーツ
        bIsEnd = m_PartsAnim.isPlaying;
        if ( bIsEnd )
        {
            return false;
        }

        return true;
    }
	
    //-------------------------------------------------------------------------------------
    // ユニットの情報を展開
    public void ChangeFavorite()
    {
        // Reads the favorite flag of the unit shown in the detail view from the filtered list. Any
        // is_favorite value above 0 counts as a favorite.
        bool bFavorite = ( m_FilterUnitData[( int )m_IconTouchIndex].UnitInfo.is_favorite > 0 )? true: false;

        // Acts only when the DataList's stored flag differs, so repeated calls during Info change
        // nothing once the two agree.
        if ( bFavorite != m_DataList.GetFavorite( m_IconTouchIndex ) )
        {
            m_DataList.ChangeFavorite( ( int )m_IconTouchIndex, bFavorite );

            foreach( UnitSort.UnitDataResource aData in m_UnitDataList )
            {
                // Every record with the same unit_seq_id is updated, which keeps the full list and
                // its icon data in step with the DataList.
                if( aData.UnitInfo.unit_seq_id == m_FilterUnitData[( int )m_IconTouchIndex].UnitInfo.unit_seq_id )
                {
                    aData.UnitInfo.is_favorite = ( !bFavorite )? 0: 1;
                    ( ( UnitDataListData )aData.Obj ).IconData.favorite_ = bFavorite;
                }
            }
        }
    }
	
    //-------------------------------------------------------------------------------------
    // フィルターボタンの初期化
	private void InitFilterButton()
	{
		// Both labels are set once from UnitSort's strings for the enabled and disabled states.
		getManageGameObject( ( int )eUiObject.FilterOnText ).GetComponent< UILabel >().text = UnitSort.GetEnableFilterString( true );
		getManageGameObject( ( int )eUiObject.FilterOffText ).GetComponent< UILabel >().text = UnitSort.GetEnableFilterString( false );
	}

    //-------------------------------------------------------------------------------------
    // フィルターボタンの有効／無効を設定
	private void SetFilterButton()
	{
		// Exactly one of the two buttons is visible, matching enableFilter.
		setManageObjectVisible( ( int )eUiObject.FilterOn, m_sortParam.enableFilter );		// ボタンをONに
        setManageObjectVisible( ( int )eUiObject.FilterOff, !m_sortParam.enableFilter );	// ボタンをOFFに
	}
}
