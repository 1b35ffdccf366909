/*
 * Shows the player's units that have an evolution, lets the player filter, sort and tap one, then
 * hands control to an evolution screen and a synthesis screen, coming back to this list
 * afterwards. update dispatches on m_ActionType: in BaseSelect it steps through the ePhase state
 * machine (load the list, play in-animations, wait for input, play out-animations), and in the
 * other two modes it polls the child screen it created and returns to BaseSelect at LoadInit when
 * that child finishes. Clicks and icon messages only set flags or m_SelectButton, which the next
 * update acts on. The list is built in two stages: CreateUnitDataList judges every unit against
 * the material counts from CreateMaterialList, and CreateUnitIcon filters and sorts that result
 * into m_FilterUnitData, the list tap indices point into.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ユニット合成
/// </summary>
public class objectUnitEvolutionSummary : Base2DObject {
    /// <summary>
    /// Holds the three labels read once in initialize: the owned unit count, the unit limit and the
    /// current sort name shown on the sort button.
    /// </summary>
    public class UseUi
    {
        public UILabel NumUnitNow;
        public UILabel NumUnitMax;
        public UILabel ButtonText;
    }
    /// <summary>
    /// Pairs a unit record with an ownership flag.
    /// </summary>
    public class UnitIconCallbackData
    {
        public INetReqMypages_getAsyncMypageData.SUnit unit;
        public bool isOwn;
    }

	/// <summary>
	/// Indices into szUiObjectName, so the two must stay in the same order; the integer value is
	/// what setupManageObjects and getManageGameObject use to find each object.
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
    /// Indices into szUiAnimName; the In and Out pairs are played together on the two Animation
    /// components.
    /// </summary>
    private enum eUiAnim
    {
        TopIn,
        TopOut,
        PartsIn,
        PartsOut,
    }
    /// <summary>
    /// Steps of the list screen, advanced one case per update in BaseSelectAction; End is a resting
    /// state until another mode resets the phase to LoadInit.
    /// </summary>
    private enum ePhase
    {
        BeginNetWait,
        LoadInit,
        LoadWait,
        InInit,
        InWait,
        RunInit,
        RunWait,
        Info,
        Sort,
        OutInit,
        OutWait,
        End,
    }
    /// <summary>
    /// Which sub-flow update runs; None is only used as the "no next screen" value of m_NextAction.
    /// </summary>
    private enum eActionType
    {
        None,
        BaseSelect,
        Evolution,
        Synthetic,
    }
    /// <summary>
    /// Local ids of this screen's buttons as they arrive in pParam.iLocalId_ with iId_ 5; Back
    /// starts at 8 so the tabs follow as 9 to 14 and Sort is 15, while FilterEnable is fixed at 68.
    /// </summary>
    private enum eButtonLocalId
    {
        None,
        Back = 8,
        TabRed,
        TabBlue,
        TabGreen,
        TabYellow,
        TabPurple,
        TabAll,
        Sort,
        FilterEnable = 68,
    }
    private enum eAttribute
    {
        Red = 1,
        Blue,
        Green,
        Yellow,
        Purple,
        MAX = Purple,
    }

    /// <summary>
    /// Result of GetCanEvoType; the first failed check decides the value, and No means the unit has
    /// no evolution or it is not open now.
    /// </summary>
    public enum eCanEvoType
    {
        Ok,
        NgLevel,
        NgMaterial,
        NgMoney,
        No,
    }
    /// <summary>
    /// How a unit's icon is shown; Hide keeps the unit out of the list entirely.
    /// </summary>
    public enum eIconDrawType
    {
        Normal, // そのままのアイコン.
        TownDown, // トーンダウンする.
        Hide, // そもそもアイコンを非表示にする.
    }

    /// <summary>
    /// Per-unit payload stored in UnitDataResource.Obj, so the icon, its drawing mode, the evolve
    /// result and the evolve data travel with the unit through sorting and filtering.
    /// </summary>
    public class UnitDataListData
    {
        public DataListTemp IconData;
        public eIconDrawType IconDrawType;
        public eCanEvoType CanEvoType;
        public INetReqMypages_getAsyncMypageData.SEvolveData EvoData;
    }

    // 基本値.
    private static readonly Vector2 SCROLL_VIEW_LEFT_TOP = new Vector2(-320, -10);
    /// <summary>
    /// Scroll content starts 48 below the scroll view's top edge: -10 - 48 = -58.
    /// </summary>
    private static readonly float START_OFFSET_Y = SCROLL_VIEW_LEFT_TOP.y - 48.0f;
    /// <summary>
    /// Base visible area of the list: x from -320 to 320, y from -700 to 100; CreateUnitList
    /// stretches its bottom edge by the screen height scale before use.
    /// </summary>
    private static readonly Rect SCROLL_VIEW_USE_RECT = new Rect(-320, -700, 640, 800);
    private const float ICON_SIZE = 96.0f;
    private const float ICON_OFFSET = 5.0f;
    /// <summary>
    /// Equals ICON_SIZE + ICON_OFFSET, 96 + 5.
    /// </summary>
    private const float ICON_SIZE_PLUS_OFFSET = 101.0f;

    // どでかサイズの値.
    private const float ICON_SPACE_REVISION = 57.600002f;

    private const float SCROLL_SIZE_X = 640.0f;
    private const int CHARA_ICON_DEPTH = 30;
    private static readonly Vector2 SCROLL_VIEW_POS = new Vector2( 0.0f, 304.0f ) ;
    /// <summary>
    /// NGUI colour markup; CreateUnitList wraps the unit count in it and closes it with "[-]" when
    /// the count is over the limit.
    /// </summary>
    private const string UNIT_OVER_COLOR = "[ff0000]";

    /// <summary>
    /// Names looked up by setupManageObjects; position n is the object for eUiObject value n.
    /// </summary>
    private static readonly string[] szUiObjectName = new string[]{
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
    /// <summary>
    /// Clip names played by PlayInAnim and PlayOutAnim, indexed by eUiAnim.
    /// </summary>
    private static readonly string[] szUiAnimName = new string[]{
        "UI_09_plate_in",
        "UI_09_plate_out",
        "ui_09_chara_parts_in",
        "ui_09_chara_parts_out",
    };

    /// <summary>
    /// Passed to DataList.SetDataList with every rebuilt icon array.
    /// </summary>
    private const int NUM_SORT_TYPE = 10;
    private Animation m_TopAnim;
    private Animation m_PartsAnim;
    private DataList m_DataList;
    private UnitIconList m_UnitIconList;
    private UIScrollView m_UiScrollView;
    /// <summary>
    /// Every unit that has an open evolution, rebuilt by CreateUnitDataList; entries whose evolve
    /// data is null never reach this list because they are judged No and hidden.
    /// </summary>
    private List<UnitSort.UnitDataResource> m_UnitDataList;
    /// <summary>
    /// Filtered and sorted view of m_UnitDataList; m_IconTouchIndex indexes this list, so it must
    /// not be rebuilt between a tap and its use.
    /// </summary>
    private List<UnitSort.UnitDataResource> m_FilterUnitData;
    /// <summary>
    /// Button pressed in sendButtonMessage and handled by ButtonAction on a later update; Back is
    /// left set after handling because OutWait and ChangeScreenEvolution read it.
    /// </summary>
    private eButtonLocalId m_SelectButton;
    private ePhase m_Phase;
    private UseUi m_UseUi;
    private eActionType m_NextAction;
    private bool m_bIconTouchFlg;
    private bool m_bIconPressFlg;
    /// <summary>
    /// Index into m_FilterUnitData reported by the last tap or long press.
    /// </summary>
    private uint m_IconTouchIndex;
    /// <summary>
    /// Object id of the open sort dialog, or 0 while none is open.
    /// </summary>
    private uint m_sortDialog;
    /// <summary>
    /// Shared sort and filter settings from Common.GlobalWork; tabs, the filter toggle and the sort
    /// dialog all change this one object.
    /// </summary>
    private UnitSort.SortParam m_sortParam;
	/// <summary>
	/// Starts in BaseSelect so the first update runs the list flow and sendButtonMessage accepts
	/// input.
	/// </summary>
	public objectUnitEvolutionSummary()
	{
        m_ActionType = eActionType.BaseSelect;
	}
    // ベース以外の画面
    private objectUnitEvolution m_EvolutionScreen;
    /// <summary>
    /// Child screen created by ChangeScreenSynthetic and polled by SyntheticAction until its
    /// production ends.
    /// </summary>
    private objectUnitSynthetic m_Synthetic;
    /// <summary>
    /// Set when the evolution screen asked to change its base unit; Back on this list then reopens
    /// the evolution screen with m_SelectUnit instead of leaving.
    /// </summary>
    private bool m_bBaseChange;
    /// <summary>
    /// Unit passed to the evolution screen; it is the base for synthesis and for the collection
    /// update after an evolution.
    /// </summary>
    private UnitSort.UnitDataResource m_SelectUnit;




    /// <summary>
    /// Material units chosen on the evolution screen, handed to the synthesis screen and later
    /// removed from the unit list by ChangeUnitList.
    /// </summary>
    private List<INetReqMypages_getAsyncMypageData.SUnit> m_UseMaterialList;
    /// <summary>
    /// Set by the screenUnit Close message; RunWait and Sort leave through OutInit, and OutWait
    /// then goes straight to End without changing screens.
    /// </summary>
    private bool m_bForceClose;
    /// <summary>
    /// Equipment by sequence id, used by CreateEquipData and by UnitSort.CalcSortFilter.
    /// </summary>
    private Dictionary<long, INetReqMypages_getAsyncMypageData.SEquip> m_EquipList;
    /// <summary>
    /// Count of usable material copies per unit_id, filled by CreateMaterialList and read by
    /// IsCanEvoMaterial.
    /// </summary>
    private Dictionary<ulong, int> m_MaterialUnitList;

    /// <summary>
    /// Evolve request data taken from the evolution screen and passed to the synthesis screen.
    /// </summary>
    private INetReqUnits_evolve m_EvoData;

    /// <summary>
    /// Distinct unit_seq_id values of all party members, built once in initialize; these units are
    /// not counted as materials.
    /// </summary>
    private List<long> m_UnitPartyMemberList;

    private eActionType m_ActionType;

    //-----------------------------------------
    // 初期化.
    //---
    public override void initialize()
	{
		// Order matters: saved unit screen data is loaded before the sort settings are read, the
		// managed objects are set up before any getManageGameObject call, and the party list is
		// built before CreateMaterialList can run on the first update.
		base.initialize();
        Common.GlobalSave.LoadUnitScreen();
        m_sortParam = Common.GlobalWork.GetUnitSort();

        setupManageObjects(szUiObjectName);
        m_TopAnim  = getManageGameObject( ( int )eUiObject.AnimTop ).GetComponent< Animation >() ;
        m_PartsAnim  = getManageGameObject( ( int )eUiObject.AnimParts ).GetComponent< Animation >() ;
        
		// アニメストップ.
		m_TopAnim.Stop();
        m_PartsAnim.Stop();
        // パラメータの格納解除
        sendMessageScreen( ( object )screenMyPage.eReceiveMessage.SetActiveParameterPlate, new object[]{ false, true } );

		m_UseUi = new UseUi();
		m_UseUi.NumUnitNow = getManageGameObject( (int)eUiObject.NumUnitNow ).GetComponent<UILabel>();
		m_UseUi.NumUnitMax = getManageGameObject( (int)eUiObject.NumUnitMax ).GetComponent<UILabel>();
        m_UseUi.ButtonText = getManageGameObject((int)eUiObject.ButtonText).GetComponent<UILabel>();
        m_UiScrollView = getManageGameObject( (int)eUiObject.ScrollView ).GetComponent<UIScrollView>();
        m_UiScrollView.dragEffect = UIScrollView.DragEffect.Momentum;

        // Must run before the first LoadInit, since CreateMaterialList walks
        // m_UnitPartyMemberList.
        CreatePartyList();

		// ゲーム情報よりユニットの上限値を取得.
        INetReqMypages_getSyncMypageData.SPlayerData pd = (INetReqMypages_getSyncMypageData.SPlayerData)sendMessageScreen( (object)screenMyPage.eReceiveMessage.GetPlayerData, new object[0]);
		// Shown as 0 until CreateUnitList fills in the real count on LoadInit.
		m_UseUi.NumUnitNow.text = "0" ;
        m_UseUi.NumUnitMax.text = pd.unit_max.ToString() ;

        m_SelectButton = eButtonLocalId.None;
        // Loading starts on the next update; BeginNetWait only waits one frame before LoadInit.
        m_Phase = ePhase.BeginNetWait;
        FlashTab();

        WriteButtonText();

        sendMessageScreen( (object)screenMyPage.eReceiveMessage.HelpMessage, new object[]{ SystemManager.getMessageManager().getMessage( EResourceMessage.START_AUTO, 214 ) } ) ;
        getManageGameObject((int)eUiObject.TitleText).GetComponent<UILabel>().text = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 213);

        // Stored here so it exists before LoadInit builds the equipment arrays in CreateEquipData.
        m_EquipList = (Dictionary<long, INetReqMypages_getAsyncMypageData.SEquip>)sendMessageScreen((object)screenMyPage.eReceiveMessage.GetEquipmentList, new object[0]);

        InitFilterButton();
        SetFilterButton();
	}

	public override void _initialize()
	{
		base._initialize() ;
	}

	public override bool	sendButtonMessage (InputReceiveParam pParam) {
        // While a child screen is active this list ignores all buttons and leaves them to others.
        if (m_ActionType != eActionType.BaseSelect)
        {
            return false;
        }
		// Only clicks during RunWait are taken, so presses during animations, the info view or the
		// sort dialog are passed to the base class.
		if( m_Phase == ePhase.RunWait
		&&  pParam.iInputType_ == eInputType.Click
		){
			// iId_ 5 marks this screen's own buttons, iId_ 1 the shared system buttons; both Back
			// buttons lead to the same m_SelectButton value.
			if( pParam.iId_ == 5 ){
				switch( pParam.iLocalId_ ){
                case (int)eButtonLocalId.Back:
                {
                    GameManager.playSe(GameManager.eSeType.SeType_Cancel);
                    m_SelectButton = eButtonLocalId.Back;
                    return true;
                }
                case (int)eButtonLocalId.TabRed:
                {
                    GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
                    m_SelectButton = eButtonLocalId.TabRed;
                    return true;
                }
                case (int)eButtonLocalId.TabBlue:
                {
                    GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
                    m_SelectButton = eButtonLocalId.TabBlue;
                    return true;
                }
                case (int)eButtonLocalId.TabGreen:
                {
                    GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
                    m_SelectButton = eButtonLocalId.TabGreen;
                    return true;
                }
                case (int)eButtonLocalId.TabPurple:
                {
                    GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
                    m_SelectButton = eButtonLocalId.TabPurple;
                    return true;
                }
                case (int)eButtonLocalId.TabYellow:
                {
                    GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
                    m_SelectButton = eButtonLocalId.TabYellow;
                    return true;
                }
                case (int)eButtonLocalId.TabAll:
                {
                    GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
                    m_SelectButton = eButtonLocalId.TabAll;
                    return true;
                }
                case (int)eButtonLocalId.Sort:
                {
                    GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
                    m_SelectButton = eButtonLocalId.Sort;
                    return true;
                }
                case (int)eButtonLocalId.FilterEnable:
                {
                    // Unlike the other cases this one ends with break, so after recording the
                    // press the click still reaches base.sendButtonMessage.
                    GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
                    m_SelectButton = eButtonLocalId.FilterEnable;
                    break;
                }
				}
			}

			if( pParam.iId_ == 1 ){
				switch ( ( eButtonSystemLocalId )pParam.iLocalId_ ){
                //戻る.
                case eButtonSystemLocalId.Back:
                {
                    GameManager.playSe( GameManager.eSeType.SeType_Cancel);
                    m_SelectButton = eButtonLocalId.Back;
                    return true;
                }

                default:
                    break;
				}
			}
		}
		
		return base.sendButtonMessage( pParam );
	}

	public override void update()
	{
        // Only the active mode is updated each frame; the child screens are driven by their own
        // objects and only polled here.
        switch (m_ActionType)
        {
        case eActionType.BaseSelect: BaseSelectAction(); break;
        case eActionType.Evolution: EvolutionAction(); break;
        case eActionType.Synthetic: SyntheticAction(); break;
        }

        base.update();
    }

    //-----------------------------------------
    // メッセージのコールバック.
    //---
	public override object messageCallback(object message, object[] args) {
        // While a child screen is active, all messages go to that child and its answer is
        // returned.
        if (m_ActionType != eActionType.BaseSelect)
        {
            switch (m_ActionType)
            {
            case eActionType.Evolution:
                return m_EvolutionScreen.messageCallback(message, args);
            case eActionType.Synthetic:
                return m_Synthetic.messageCallback(message, args);
            }
        }
        // Taps and long presses only record the index; BaseSelectAction acts on them in RunWait on
        // a later update.
        if (message is UnitIcon.eMessage)
        {
            switch ((UnitIcon.eMessage)message)
            {
            case( UnitIcon.eMessage.OnTap):
                // argsにIndexが入ってるよ.
                if (!Utility.typeCheck(args, new System.Type[] { typeof(uint) }))
                {
                    DebugLog.PrintError("argument error", DebugLog.Category.ALL);
                }
                else
                {
                    GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
                    m_bIconTouchFlg = true;
                    m_IconTouchIndex = (uint)args[0];
                    return null;
                }
                break;

            case (UnitIcon.eMessage.OnLongPress):
                // argsにIndexが入ってるよ.
                if (!Utility.typeCheck(args, new System.Type[] { typeof(uint) }))
                {
                    DebugLog.PrintError("argument error", DebugLog.Category.ALL);
                }
                else
                {
                    GameManager.playSe(GameManager.eSeType.SeType_DecisionM);
                    m_bIconPressFlg = true;
                    m_IconTouchIndex = (uint)args[0];
                    return null;
                }
                break;
            }
        }

        if (message is screenUnit.eSendMessage)
        {
            switch ((screenUnit.eSendMessage)message)
            {
            case(screenUnit.eSendMessage.Close):
                m_bForceClose = true;
                return null;
            case(screenUnit.eSendMessage.IsClose):
                // Lets the owner poll whether this list has finished its out-animation and
                // stopped.
                return m_Phase == ePhase.End;
            }
        }

		return base.messageCallback( message, args );
	}

	// 解放.
	public override void release()
	{
		// Restores the parameter plate hidden in initialize and saves the unit screen data before
		// the base release.
		m_DataList.AllRelease (true);
        sendMessageScreen((object)screenMyPage.eReceiveMessage.SetActiveParameterPlate, new object[] { true });
        setActiveFlag(false);

        // セーブ.
        DataSave();

		base.release();
	}

	//-----------------------------------------
	// 処理.
	//---
	/// 各処理は、処理の流れに沿って記載.
	/// 命名 :	BeginAction ->	EndAction のようにすると、処理が終了するときに、
    ///			記述ミスかどうかがわかりやすい.

    private void BaseSelectAction()
    {
        // One case runs per update; most cases set the next phase and return, so a full open takes
        // several frames.
        switch (m_Phase)
        {
        // ゲーム情報読み込み待ち.
        case ePhase.BeginNetWait: m_Phase = ePhase.LoadInit; break;

        case ePhase.LoadInit:
            // Builds the data, the list objects and the icon list; the icons are filled by Sort
            // once resources have loaded.
            BeginAction();
            CreateUnitList();

            m_Phase = ePhase.LoadWait;
            break;

        case ePhase.LoadWait:
            if (!m_DataList.IsResourceLoaded())
            {
                break;
            }
            // Sort rebuilds m_UnitDataList and the icons, so the data and icons match m_sortParam
            // before the list is shown.
            Sort();
            m_Phase = ePhase.InInit;
            break;

        case ePhase.InInit:
            if (null != m_UiScrollView)
            {
                m_UiScrollView.UpdateScrollbars();
            }
            PlayInAnim();
            setActiveFlag(true);
            m_Phase = ePhase.InWait;
            break;

        case ePhase.InWait:
            // ResetPosition below runs on every update of this wait, including the one that ends
            // it.
            if (isEndAnim())
            {
                m_Phase = ePhase.RunInit;
                // チュートリアルチェック
                if (GameManager.getScreenTutorialId() != 0)
                {
                    screenTutorial pScript = GameManager.getScreenTutorial();
                    if (pScript != null)
                    {
                        pScript.SetCategory(screenTutorial.eCategory.UnitEvolve);
                        pScript.AddStep();
                    }
                }
            }
            m_UiScrollView.ResetPosition();
            break;

        case ePhase.RunInit:
            // ユニットボタン有効化.実際は、white色.
            sendMessageScreen((object)screenMyPage.eReceiveMessage.SetOnceShortcutEnable, new object[] { screenMyPage.eShortcut.Unit });
            if (null != m_UiScrollView)
            {
                m_UiScrollView.UpdateScrollbars();
            }
            m_Phase = ePhase.RunWait;
            break;

        //ボタン待ち.
        case ePhase.RunWait:
            {
                // A forced close wins over any pending tap, press or button in the same frame.
                if (m_bForceClose)
                {
                    m_Phase = ePhase.OutInit;
                    break;
                }

                if (m_DataList != null)
                {
                    m_DataList.SetScrollPos(new Vector2(0, 0));
                }

                // A tap leaves through the out-animation and then opens the evolution screen in
                // OutWait.
                if (m_bIconTouchFlg)
                {
                    m_NextAction = eActionType.Evolution;
                    m_bIconTouchFlg = false;
                    m_Phase = ePhase.OutInit;
                }

                if (m_bIconPressFlg)
                {
                    // A long press opens the character info view for the pressed unit, and Info
                    // waits until that view closes.
                    sendMessageScreen( (object)screenMyPage.eReceiveMessage.CreateInfoCharacterParam, new object[]{ screenMyPage.CreateInfoCharacterParam.Create(m_FilterUnitData[(int)m_IconTouchIndex].UnitInfo.unit_seq_id, false) });
                    m_bIconPressFlg = false;
                    m_Phase = ePhase.Info;
                }

                ButtonAction();
                break;
            }

        case ePhase.Info:
            {
                // The screen answers 1 while the info view is still open.
                if ((int)sendMessageScreen((object)screenMyPage.eReceiveMessage.IsInfoCharacter, new object[0]) == 1)
                {
                    break;
                }
                m_Phase = ePhase.RunWait;
                break;
            }

        case ePhase.Sort:
            {
                if (m_bForceClose)
                {
                    m_Phase = ePhase.OutInit;
                    break;
                }

                object result = sendMessageObject(m_sortDialog, (object)UnitSortDialog.ReceiveMessage.IsSortEnd, new object[0]);
                // A result that is not a bool is treated as finished, so the dialog is removed in
                // that case too.
                if (!(result is bool) || (bool)result)
                {
                    // Only a changed setting triggers the filter buttons and a full Sort; either
                    // way the dialog object is destroyed and m_sortDialog cleared.
                    if (true.Equals(sendMessageObject(m_sortDialog, (object)UnitSortDialog.ReceiveMessage.IsChange, new object[0])))
                    {
                        // マイページに設定を書き込みできた.
                        SetFilterButton();
                        Sort();
                    }
                    getScreen().requestDeadObject(m_sortDialog);
                    m_sortDialog = 0;
                    m_Phase = ePhase.RunWait;
                }
                break;
            }

        //消え待ち.
        case ePhase.OutInit:
            m_Phase = ePhase.OutWait;
            PlayOutAnim();
            break;

        case ePhase.OutWait:
            {
                if (!isEndAnim())
                {
                    break;
                }

                // A forced close skips EndAction and screen changes; release later frees the data
                // list and saves.
                if (m_bForceClose)
                {
                    m_Phase = ePhase.End;
                    break;
                }

                m_DataList.ResetScrollView();

                // 遷移する.
                if (m_NextAction != eActionType.None)
                {
                    m_ActionType = m_NextAction;
                    switch (m_ActionType)
                    {
                    case eActionType.Evolution:
                        ChangeScreenEvolution();
                        break;
                    case eActionType.Synthetic:
                        ChangeScreenSynthetic();
                        break;
                    }
                }
                else if (m_SelectButton == eButtonLocalId.Back)
                {
                    sendMessageScreen((object)screenUnit.eReceiveMessage.ChangeCategory, new object[] { screenUnit.eCategory.Top });
                }

                EndAction();
                m_Phase = ePhase.End;
            }
            break;

        //ここに入ってきたら、画面遷移するよ.
        case ePhase.End: break;
        }
    }

    /// <summary>
    /// Polls the evolution screen once per update and acts on its request. Back and BaseChange both
    /// reload this list from LoadInit and differ only in m_bBaseChange. Evolution hands its data to
    /// a new synthesis screen and marks the collection entry of the evolved unit as read for every
    /// list entry with the same unit_id as m_SelectUnit. In all three cases the evolution screen is
    /// asked to die.
    /// </summary>
    private void EvolutionAction()
    {
        objectUnitEvolution.eChangeScreenType ChangeType = m_EvolutionScreen.GetChangeScreenType();
        switch (ChangeType)
        {
        case objectUnitEvolution.eChangeScreenType.None: break;

        case objectUnitEvolution.eChangeScreenType.Back:
            m_Phase = ePhase.LoadInit;
            m_ActionType = eActionType.BaseSelect;
            m_bBaseChange = false;
            m_EvolutionScreen.requestDead();
            sendMessageScreen((object)screenMyPage.eReceiveMessage.SetActiveParameterPlate, new object[] { false });
            sendMessageScreen((object)screenMyPage.eReceiveMessage.HelpMessage, new object[] { SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 214) });
            break;

        case objectUnitEvolution.eChangeScreenType.BaseChange:
            m_Phase = ePhase.LoadInit;
            m_ActionType = eActionType.BaseSelect;
            // ベースチェンジでLoadInitするかどうか
            m_bBaseChange = true;
            m_EvolutionScreen.requestDead();
            sendMessageScreen((object)screenMyPage.eReceiveMessage.SetActiveParameterPlate, new object[] { false });
            break;

        case objectUnitEvolution.eChangeScreenType.Evolution:
            // These three fields must be set before ChangeScreenSynthetic, which reads m_EvoData,
            // m_UseMaterialList and m_SelectUnit.
            m_EvoData = m_EvolutionScreen.GetEvoData();
            m_UseMaterialList = m_EvolutionScreen.GetUseMaterialList();
            m_NextAction = eActionType.Synthetic;
            m_ActionType = eActionType.Synthetic;
            ChangeScreenSynthetic();
            // 進化図鑑Stats取得し、ステータスを取得する
            foreach (UnitSort.UnitDataResource resource in m_UnitDataList)
            {
                if (resource.UnitInfo.unit_id == m_SelectUnit.UnitInfo.unit_id)
                {
                    UnitDataListData data = (UnitDataListData)resource.Obj;
                    CStats Stats = sendMessageScreen((object)screenMyPage.eReceiveMessage.GetUnitCollectionStats, new object[0]) as CStats;
                    // EvoData is never null here, since units without evolve data are left out of
                    // m_UnitDataList; a collection id of 0 or below is skipped.
                    int collection_id = GameManager.getEvolvedUnitMaster(data.EvoData.unit_id).collection_seq_id;
                    if (collection_id > 0)
                    {
                        Stats.setState((uint)collection_id, (uint)CStats.BOOK_STATE.READ, false);
                    }
                    resource.Obj = data;
                }
            }
            // The list stays ended while synthesis runs; SyntheticAction restarts it at LoadInit.
            EndAction();
            m_Phase = ePhase.End;
            m_EvolutionScreen.requestDead();
            break;
        }
    }

    /// <summary>
    /// When synthesis reports its production ended, the list is rebuilt from LoadInit after the
    /// used materials are removed from the unit list, and the help text and shortcuts are restored.
    /// </summary>
    private void SyntheticAction()
    {
        // 合成が終わったら、Baseに戻る
        if (m_Synthetic.isProductionEnd())
        {
            m_Phase = ePhase.LoadInit;
            m_ActionType = eActionType.BaseSelect;
            m_bBaseChange = false;
            m_Synthetic.requestDead();
            sendMessageScreen((object)screenMyPage.eReceiveMessage.SetActiveParameterPlate, new object[] { false, true });
            // ユニットリストから合成素材を除外
            ChangeUnitList();
            sendMessageScreen((object)screenMyPage.eReceiveMessage.HelpMessage, new object[] { SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 214) });
            sendMessageScreen((object)screenMyPage.eReceiveMessage.SetShortcutEnable, new object[0]);
        }
    }

    /// <summary>
    /// Handles the button recorded in m_SelectButton. Tabs only refilter the existing data through
    /// CreateUnitIcon, while the filter toggle and a changed sort run a full Sort that rebuilds the
    /// data first. Every case but Back clears m_SelectButton.
    /// </summary>
    private void ButtonAction()
    {
		switch( m_SelectButton ){
        case eButtonLocalId.Back:
        {
            // During a base change Back reopens the evolution screen with the previous base
            // instead of leaving.
            if (m_bBaseChange)
            {
                m_NextAction = eActionType.Evolution;
            }
            else
            {
                m_NextAction = eActionType.None;
            }
            m_Phase = ePhase.OutInit;
            break;
        }
            
        case eButtonLocalId.TabRed:
        {
            SetFilter(UnitSort.AttributeFilter.Red);
            m_SelectButton = eButtonLocalId.None;
            break;
        }
        case eButtonLocalId.TabBlue:
        {
            SetFilter(UnitSort.AttributeFilter.Blue);
            m_SelectButton = eButtonLocalId.None;
            break;
        }
        case eButtonLocalId.TabGreen:
        {
            SetFilter(UnitSort.AttributeFilter.Green);
            m_SelectButton = eButtonLocalId.None;
            break;
        }
        case eButtonLocalId.TabPurple:
        {
            SetFilter(UnitSort.AttributeFilter.Purple);
            m_SelectButton = eButtonLocalId.None;
            break;
        }
        case eButtonLocalId.TabYellow:
        {
            SetFilter(UnitSort.AttributeFilter.Yellow);
            m_SelectButton = eButtonLocalId.None;
            break;
        }
        case eButtonLocalId.TabAll:
        {
            SetFilter(UnitSort.AttributeFilter.All);
            m_SelectButton = eButtonLocalId.None;
            break;
        }
        case eButtonLocalId.Sort:
            {
                UnitSortDialog dialog = new UnitSortDialog(m_sortParam);
                // The dialog edits m_sortParam; the Sort phase polls it until it ends.
                m_sortDialog = addObject(dialog, "MyPage3dRoot");
                m_SelectButton = eButtonLocalId.None;
                m_Phase = ePhase.Sort;
                break;
            }
        case eButtonLocalId.FilterEnable:
        {
            // Toggling changes the shared sort parameter, so SetFilterButton and Sort must follow
            // to show the new state.
            m_sortParam.enableFilter = !m_sortParam.enableFilter;
            SetFilterButton();
            Sort();
            m_SelectButton = eButtonLocalId.None;
            break;
        }
        }
    }

    //-----------------------------------------
    // 表示.
    //---
    private void DataSave()
    {
        // Writes the unit screen settings; called on EndAction and on release.
        Common.GlobalSave.SaveUnitScreen();
    }

    // ユニットリスト作成.
    private void CreateUnitList()
    {
        // ゲーム情報から基本情報作成.
        List<INetReqMypages_getAsyncMypageData.SUnit> unitList =
            (List<INetReqMypages_getAsyncMypageData.SUnit>)sendMessageScreen( (object)screenMyPage.eReceiveMessage.GetUnitList, new object[0]);
        // Material counts are rebuilt first because CreateUnitDataList judges every unit against
        // them. Example of the count text: 105 units with unit_max 100 gives "[ff0000]105[-]",
        // shown red; 100 units stays plain "100".
        CreateMaterialList();
        // 表示数
        string unit_num = unitList.Count.ToString();
        // ゲーム情報よりユニットの上限値を取得.
        INetReqMypages_getSyncMypageData.SPlayerData pd = (INetReqMypages_getSyncMypageData.SPlayerData)sendMessageScreen((object)screenMyPage.eReceiveMessage.GetPlayerData, new object[0]);
        if (unitList.Count > pd.unit_max) {
            unit_num = UNIT_OVER_COLOR + unit_num + "[-]" ;
        }
        m_UseUi.NumUnitNow.text = unit_num;

        CreateUnitDataList();

        // The data list and icon list are created once on the first LoadInit and only refreshed on
        // later returns to this list.
        if (m_DataList == null) {
            m_DataList = new DataList();

            // 矩形調整.
			Rect UseRect = SCROLL_VIEW_USE_RECT;
            // Keeps yMax at 100 and moves yMin down by the screen height scale: with a scale of 0
            // yMin stays -700, with 136 it becomes -836.
            UseRect.yMin = UseRect.yMax - (SCROLL_VIEW_USE_RECT.height + SystemManager.GetScreenHeightScaleSize());
            m_DataList.SetupInfoSummary(getManageGameObject((int)eUiObject.ScrollView),
                START_OFFSET_Y, UseRect, true);
        }
        else {
            // 初めて以外はリスト更新すればいいよ.
            m_DataList.UpdateNow();
        }

        if (m_UnitIconList == null) {
			m_UnitIconList = new UnitIconList();
            m_UnitIconList.setParent( getManageGameObject((int)eUiObject.ScrollView));
			m_UnitIconList.Setup( m_DataList, new Vector2( ICON_SIZE, ICON_SIZE ) );
			m_UnitIconList.SetupInput (true, true);
			addObject( m_UnitIconList, "UI_00" );
        }
        else {
            // 初めて以外はリスト更新すればいいよ.
            m_UnitIconList.UpdateNow();
        }
    }

    /// <summary>
    /// Filters and sorts m_UnitDataList into m_FilterUnitData and rebuilds the icon array from each
    /// entry's UnitDataListData, so icon n is unit n of the filtered list. Needs m_DataList and
    /// m_UnitIconList to exist, which CreateUnitList ensures before the first Sort. The scroll is
    /// reset to the top after every rebuild.
    /// </summary>
    void CreateUnitIcon()
    {
        m_FilterUnitData = null;
        m_FilterUnitData = new List<UnitSort.UnitDataResource>();
        m_FilterUnitData = UnitSort.CalcSortFilter(m_UnitDataList, m_sortParam, m_EquipList, null, UnitSort.eAttribute.None);

        DataListTemp[] IconDataList = new DataListTemp[m_FilterUnitData.Count];
        for (int i = 0; i < m_FilterUnitData.Count; i++) {
            IconDataList[i] = ((UnitDataListData)m_FilterUnitData[i].Obj).IconData;
        }
        m_DataList.SetDataList(IconDataList, NUM_SORT_TYPE);

        // 下地がボタンじゃなくなる可能性があるので再設定.
        m_DataList.SetScrollViewAndCollider(getManageGameObject((int)eUiObject.ScrollView),
            getManageGameObject((int)eUiObject.ScrollViewHit), SCROLL_VIEW_POS, 7 );
        m_UnitIconList.Setup(m_DataList, new Vector2(ICON_SIZE, ICON_SIZE));
        m_DataList.SetScrollPos(new Vector2(0, 0));

        m_DataList.UpdateNow ();
        m_UnitIconList.UpdateNow ();

        if (null != m_UiScrollView)
        {
            m_UiScrollView.ResetScroll();
        }
    }
    /// <summary>
    /// Builds m_UnitDataList from the unit list. Each unit gets its evolve data and an evolve
    /// verdict; units judged No are skipped, and units that fail on level, material or money get a
    /// HalfBlackTap filter on their icon. The material check uses m_MaterialUnitList as last built
    /// by CreateUnitList, since Sort calls this without rebuilding the counts.
    /// </summary>
    private void CreateUnitDataList()
    {
        m_UnitDataList = null;
		m_UnitDataList = new	List<UnitSort.UnitDataResource>();

        // 汎用的データ.
        DataList.eMarkType eMarkType = DataList.eMarkType.None;
        DataList.eAppendType eAppendType = DataList.eAppendType.None;

        // 文字列データ.
        const int DATA_TEXT_SIZE = (int)3;
        const int DATA_TEXT_SIZE_2 = (int)DATA_TEXT_SIZE;
        // All three lower texts depend on the current sort type, so a sort change needs this
        // rebuild.
        DataListTemp.eTextType eTextType = GetUnderIconTextType();

        List<INetReqMypages_getAsyncMypageData.SUnit> unitList =
            (List<INetReqMypages_getAsyncMypageData.SUnit>)sendMessageScreen( (object)screenMyPage.eReceiveMessage.GetUnitList, new object[0]);
        List<INetReqMypages_getSyncMypageData.SPartyDeck> PartyDeckList =
            (List<INetReqMypages_getSyncMypageData.SPartyDeck>)sendMessageScreen( (object)screenMyPage.eReceiveMessage.GetPartyDeckList, new object[0]);

        foreach (INetReqMypages_getAsyncMypageData.SUnit unit in unitList)
        {
            UnitSort.UnitDataResource SortResource = new UnitSort.UnitDataResource();
            SortResource.UnitInfo = unit;
            UnitDataListData ListData = new UnitDataListData();

            // 進化データ探索.
            ListData.EvoData = SearchEvoData(SortResource);

            ListData.CanEvoType = GetCanEvoType(SortResource, ListData.EvoData);

            ListData.IconDrawType = GetIconDrawType(ListData.CanEvoType);
            if (ListData.IconDrawType == eIconDrawType.Hide)
            {
                continue;
            }

            DataListTemp.eTextType[] eUpTextType = new DataListTemp.eTextType[DATA_TEXT_SIZE];
            eUpTextType[0] = DataListTemp.eTextType.PartyShopMember;
            eUpTextType[1] = DataListTemp.eTextType.StrengthEvolveSaleMember;
            eUpTextType[2] = DataListTemp.eTextType.New;
            DataListTemp.eTextType[] eDownTextType = new DataListTemp.eTextType[DATA_TEXT_SIZE_2];
            for (int i = 0; i < DATA_TEXT_SIZE_2; i++) {
                eDownTextType[i] = eTextType;
            }

            CreateEquipData(out SortResource.Equip, unit);

            ListData.IconData = new DataListTemp(PartyDeckList, unit, eMarkType, eAppendType, DataList.eFilter.None, eUpTextType, eDownTextType, SortResource.Equip);
            if (ListData.CanEvoType == eCanEvoType.NgMoney
                || ListData.CanEvoType == eCanEvoType.NgMaterial
                || ListData.CanEvoType == eCanEvoType.NgLevel)
            {
                ListData.IconData.filter_ = DataList.eFilter.HalfBlackTap;
            }

            SortResource.Obj = ListData;
            // Computes the resource's filter data, which CalcSortFilter in CreateUnitIcon uses.
            SortResource.CalcFilter();

            m_UnitDataList.Add(SortResource);
        }
    }
    /// <summary>
    /// Collects the unit's equipped items from m_EquipList for slots 0 to equip_max - 1, skipping
    /// sequence id 0 as an empty slot. Returns null rather than an empty array when nothing is
    /// equipped. A sequence id missing from m_EquipList makes the Dictionary indexer throw
    /// KeyNotFoundException.
    /// </summary>
    private void CreateEquipData(out INetReqMypages_getAsyncMypageData.SEquip[] out_Equip, INetReqMypages_getAsyncMypageData.SUnit in_Unit)
    {
        List<INetReqMypages_getAsyncMypageData.SEquip> SearchEquip = new List<INetReqMypages_getAsyncMypageData.SEquip>();
        for (int i = 0; i < in_Unit.equip_max; i++)
        {
            if (in_Unit.GetEquipSeqId(i) == 0)
            {
                continue;
            }
            SearchEquip.Add(m_EquipList[in_Unit.GetEquipSeqId(i)]);
        }
        if (SearchEquip.Count <= 0)
        {
            out_Equip = null;
            return;
        }
        out_Equip = SearchEquip.ToArray();
    }

    // 強制フィルター見た目のみ
    void FlashTab()
    {
        // Each tab object is a toned-down overlay; the selected tab's overlay is hidden and the
        // other five shown. With the Red filter, TabRed goes inactive and TabBlue to TabAll
        // active. A filter matching no tab leaves tabid at -1, so all six stay visible.
        eUiObject tabid = (eUiObject)(-1);
        switch (m_sortParam.filter.attributeFilter)
        {
        case UnitSort.AttributeFilter.Red: tabid = eUiObject.TabRed; break;
        case UnitSort.AttributeFilter.Blue: tabid = eUiObject.TabBlue; break;
        case UnitSort.AttributeFilter.Green: tabid = eUiObject.TabGreen; break;
        case UnitSort.AttributeFilter.Yellow: tabid = eUiObject.TabYellow; break;
        case UnitSort.AttributeFilter.Purple: tabid = eUiObject.TabPurple; break;
        case UnitSort.AttributeFilter.All: tabid = eUiObject.TabAll; break;
        }
        for (eUiObject id = eUiObject.TabRed; id <= eUiObject.TabAll; id++)
        {
            getManageGameObject( (int)id ).SetActive( id != tabid );
        }
    }

    /// <summary>
    /// Changes only the attribute filter, so the existing data list is refiltered without
    /// rechecking evolve conditions.
    /// </summary>
    void SetFilter(UnitSort.AttributeFilter in_Filter)
    {
        m_sortParam.filter.attributeFilter = in_Filter;
        FlashTab();
        CreateUnitIcon();
    }

    /// <summary>
    /// Full refresh: rebuilds the unit data, refilters the icons and updates the sort label; it
    /// also clears any pending button.
    /// </summary>
    void Sort()
    {
        CreateUnitDataList();
        m_SelectButton = eButtonLocalId.None;
        CreateUnitIcon();
        WriteButtonText();
    }

    void WriteButtonText()
    {
        m_UseUi.ButtonText.text = UnitSort.GetSortString(m_sortParam.sortType);
    }

    /// <summary>
    /// Always returns None.
    /// </summary>
    DataListTemp.eTextType GetUpperIconTextType()
    {
        return DataListTemp.eTextType.None;
    }
    /// <summary>
    /// The text type under each icon follows the current sort type.
    /// </summary>
    DataListTemp.eTextType GetUnderIconTextType()
    {
        return UnitSort.GetUnderIconTextType(m_sortParam.sortType);
    }

    // 他の画面への遷移＆戻り
    void ChangeScreenEvolution()
    {
        // The child is placed under managed object 5 of the UI scene and initialized at once.
        m_EvolutionScreen = new objectUnitEvolution();
        Base2DObject UiScene = (Base2DObject)sendMessageScreen((object)screenUnit.eReceiveMessage.GetUiScene, new object[0]);
        uint id = addObject( m_EvolutionScreen, UiScene.getManageGameObject(5) );
        // 進化画面から戻ってきた時はBaseを再度利用するべし
        if (m_bBaseChange && m_SelectButton == eButtonLocalId.Back)
        {
            m_EvolutionScreen.SetUnitData(m_SelectUnit);
        }
        else
        {
            m_EvolutionScreen.SetUnitData(m_FilterUnitData[(int)m_IconTouchIndex]);
            m_SelectUnit = m_FilterUnitData[(int)m_IconTouchIndex];
        }
        initializeImmediate(id);
    }

    /// <summary>
    /// Creates the synthesis child under managed object 6 of the UI scene and gives it the base
    /// unit's sequence id, the sequence ids of the chosen materials and the evolve data, then
    /// initializes it at once.
    /// </summary>
    void ChangeScreenSynthetic()
    {
        m_Synthetic = new objectUnitSynthetic();
        Base2DObject UiScene = (Base2DObject)sendMessageScreen((object)screenUnit.eReceiveMessage.GetUiScene, new object[0]);
        uint id = addObject(m_Synthetic, UiScene.getManageGameObject(6));
        m_Synthetic.setBaseUnitId((int)m_SelectUnit.UnitInfo.unit_seq_id);
        List<long> unitIdList = new List<long>();
        foreach (INetReqMypages_getAsyncMypageData.SUnit unit in m_UseMaterialList)
        {
            unitIdList.Add(unit.unit_seq_id);
        }
        m_Synthetic.setMaterialUnitIdList(unitIdList);
        m_Synthetic.setNetEvolve(m_EvoData);
        initializeImmediate(id);
    }

    /// <summary>
    /// Makes this object active again when the list reloads.
    /// </summary>
    void BeginAction()
    {
		setActiveFlag(true);
    }
    /// <summary>
    /// Frees the list data and saves the settings before this object goes inactive;
    /// ChangeScreenEvolution and the synthesis path call this after starting a child screen.
    /// </summary>
    void EndAction()
    {
        m_DataList.AllRelease(true);
        DataSave();
        setActiveFlag(false);
    }

    /// <summary>
    /// Evolve data is looked up by unit_id; a null result means the unit has no evolution.
    /// </summary>
    INetReqMypages_getAsyncMypageData.SEvolveData SearchEvoData(UnitSort.UnitDataResource in_UnitData)
    {
        INetReqMypages_getAsyncMypageData.SUnit CmpUnit = in_UnitData.UnitInfo;
        return GameManager.getEvolveData(CmpUnit.unit_id);
    }

    /// <summary>
    /// Counts, per unit_id, the owned units that could be used as material. Favorite units, units
    /// with is_pig_base and any unit in a party are left out. Example: three copies of unit_id
    /// 1001, one of them in a party and none favorite, gives 1001 → 2. The dictionary is cleared
    /// and refilled on each call.
    /// </summary>
    void CreateMaterialList()
    {
        if (null == m_MaterialUnitList)
        {
            m_MaterialUnitList = new Dictionary<ulong, int>();
        }
        m_MaterialUnitList.Clear();

        List<INetReqMypages_getAsyncMypageData.SUnit> unitList =
            (List<INetReqMypages_getAsyncMypageData.SUnit>)sendMessageScreen((object)screenMyPage.eReceiveMessage.GetUnitList, new object[0]);
        foreach (INetReqMypages_getAsyncMypageData.SUnit unit in unitList)
        {
            // Lockされてるのは無視.
            if (unit.is_favorite == 1 || unit.is_pig_base)
            {
                continue;
            }

            // パーティーに設定してある強化素材は無視.
            bool enableMaterial = false;
            foreach (long id in m_UnitPartyMemberList)
            {
                if (id == unit.unit_seq_id)
                {
                    enableMaterial = true;
                    break;
                }
            }
            if (enableMaterial)
            {
                continue;
            }

            if (m_MaterialUnitList.ContainsKey(unit.unit_id))
            {
                m_MaterialUnitList[unit.unit_id] += 1;
            }
            else
            {
                m_MaterialUnitList.Add(unit.unit_id, 1);
            }
        }
    }

    /// <summary>
    /// Checks run in a fixed order and the first failure decides: a unit below its level cap that
    /// also lacks money returns NgLevel, not NgMoney.
    /// </summary>
    eCanEvoType GetCanEvoType(UnitSort.UnitDataResource in_UnitData, INetReqMypages_getAsyncMypageData.SEvolveData in_EvoData)
    {
        if (IsNoEvolution(in_EvoData))
        {
            return eCanEvoType.No;
        }
        if (!IsOpenedEvolution(in_UnitData))
        {
            return eCanEvoType.No;
        }
        if (!IsCanEvoLevel(in_UnitData))
        {
            return eCanEvoType.NgLevel;
        }
        if (!IsCanEvoMaterial(in_EvoData))
        {
            return eCanEvoType.NgMaterial;
        }
        if (!IsCanEvoMoney(in_EvoData))
        {
            return eCanEvoType.NgMoney;
        }

        return eCanEvoType.Ok;
    }
    /// <summary>
    /// No hides the icon, Ok draws it normally, and every Ng result draws it toned down.
    /// </summary>
    eIconDrawType GetIconDrawType(eCanEvoType in_CanEvoType)
    {
        if (in_CanEvoType == eCanEvoType.No)
        {
            return eIconDrawType.Hide;
        }
        if (in_CanEvoType == eCanEvoType.Ok)
        {
            return eIconDrawType.Normal;
        }
        return eIconDrawType.TownDown;
    }

    bool IsNoEvolution(INetReqMypages_getAsyncMypageData.SEvolveData in_EvoData)
    {
        if (in_EvoData == null)
        {
            return true;
        }
        return false;
    }    
    /// <summary>
    /// Evolution counts as open only while the unit's evolve timer allows it.
    /// </summary>
    bool IsOpenedEvolution(UnitSort.UnitDataResource in_UnitData)
    {
        // 期間中なので有効.
        return in_UnitData.UnitInfo.isOpenedEvolveInTimer();
    }

    /// <summary>
    /// The unit must have reached its base level cap: lv 50 with lv_max_base 50 passes, lv 49
    /// fails.
    /// </summary>
    bool IsCanEvoLevel(UnitSort.UnitDataResource in_UnitData)
    {
        return in_UnitData.UnitInfo.lv >= in_UnitData.UnitInfo.lv_max_base;
    }
    /// <summary>
    /// Counts the required materials per unit_id, then checks each count against
    /// m_MaterialUnitList. Example: material_units [A, A, B] needs A 2 and B 1; owning A 1 and B 3
    /// fails on A. An empty material list always passes.
    /// </summary>
    bool IsCanEvoMaterial(INetReqMypages_getAsyncMypageData.SEvolveData in_EvoData)
    {
        List<INetReqMypages_getAsyncMypageData.SMaterialUnit> EvoMaterial = in_EvoData.material_units;
        Dictionary<ulong, int> EvoMaterialAll = new Dictionary<ulong, int>();
        foreach (INetReqMypages_getAsyncMypageData.SMaterialUnit Material in EvoMaterial)
        {
            if (EvoMaterialAll.ContainsKey(Material.unit_id))
            {
                EvoMaterialAll[Material.unit_id] += 1;
            }
            else {
                EvoMaterialAll.Add(Material.unit_id, 1);
            }
        }

        foreach (KeyValuePair<ulong, int> pair in EvoMaterialAll)
        {
            int num;
            if(!m_MaterialUnitList.TryGetValue(pair.Key, out num)){
                return false;
            }
            if (pair.Value > num) {
                return false;
            }
        }
        return true;
    }
	/// <summary>
	/// Equal money and price is enough: price 5000 with 5000 money passes.
	/// </summary>
	bool IsCanEvoMoney(INetReqMypages_getAsyncMypageData.SEvolveData in_EvoData)
    {
		INetReqMypages_getSyncMypageData.SPlayerData pd = (INetReqMypages_getSyncMypageData.SPlayerData)sendMessageScreen((object)screenMyPage.eReceiveMessage.GetPlayerData, new object[0]);
		return in_EvoData.evolve_price <= pd.money;
    }

    /// <summary>
    /// Removes each used material from the unit list obtained from the screen with List.Remove,
    /// then asks the screen to update equipment parameters.
    /// </summary>
    void ChangeUnitList()
    {
        List<INetReqMypages_getAsyncMypageData.SUnit> unitList =
            (List<INetReqMypages_getAsyncMypageData.SUnit>)sendMessageScreen((object)screenMyPage.eReceiveMessage.GetUnitList, new object[0]);
        foreach (INetReqMypages_getAsyncMypageData.SUnit m_Use_Unit in m_UseMaterialList)
        {
            unitList.Remove(m_Use_Unit);
        }
        sendMessageScreen((object)screenMyPage.eReceiveMessage.UpdateEquipmentParameter, new object[]{ });
    }

	/// <summary>
	/// Collects the distinct unit_seq_id of every party slot across all decks, skipping -1 as an
	/// empty slot; a unit in several parties is stored once.
	/// </summary>
	void CreatePartyList()
	{
        List<INetReqMypages_getSyncMypageData.SPartyDeck> PartyDeckList =
            (List<INetReqMypages_getSyncMypageData.SPartyDeck>)sendMessageScreen((object)screenMyPage.eReceiveMessage.GetPartyDeckList, new object[0]);
		m_UnitPartyMemberList = new List<long>();
        foreach (INetReqMypages_getSyncMypageData.SPartyDeck Deck in PartyDeckList)
        {
            foreach (INetReqMypages_getSyncMypageData.SParty Party in Deck.partyList)
	        {
                if (Party.unit_seq_id == -1)
                {
                    continue;
                }
                bool exist = false;
                foreach (long s_member in m_UnitPartyMemberList)
                {
                    if (s_member != Party.unit_seq_id)
                    {
                        continue;
                    }
                    exist = true;
                    break;
                }

                if (exist)
                {
                    continue;
                }
                m_UnitPartyMemberList.Add(Party.unit_seq_id);
	        }
        }
	}

    /// <summary>
    /// Both the top plate and the parts play their in-clips together; isEndAnim waits for both.
    /// </summary>
    private void PlayInAnim()
    {
        // パーツ出し
        m_TopAnim.Play(szUiAnimName[(int)eUiAnim.TopIn]);
        m_PartsAnim.Play(szUiAnimName[(int)eUiAnim.PartsIn]);
    }
    private void PlayOutAnim()
    {
        // パーツ片付け
        m_TopAnim.Play(szUiAnimName[(int)eUiAnim.TopOut]);
        m_PartsAnim.Play(szUiAnimName[(int)eUiAnim.PartsOut]);
    }

    /// <summary>
    /// True only when neither animation is playing, so both the in and out waits last until the
    /// longer clip ends.
    /// </summary>
    private bool isEndAnim()
    {
        bool isPlaying = false;
        isPlaying = m_TopAnim.isPlaying;
        if (isPlaying) { return false; }

        isPlaying = m_PartsAnim.isPlaying;
        if (isPlaying) { return false; }
        return true;
    }

    /// <summary>
    /// The on and off labels are set once; SetFilterButton then only switches which of the pair is
    /// visible.
    /// </summary>
    private void InitFilterButton()
    {
        getManageGameObject((int)eUiObject.FilterOnText).GetComponent<UILabel>().text = UnitSort.GetEnableFilterString(true);
        getManageGameObject((int)eUiObject.FilterOffText).GetComponent<UILabel>().text = UnitSort.GetEnableFilterString(false);
    }
    /// <summary>
    /// Exactly one of the two filter buttons is shown, matching m_sortParam.enableFilter.
    /// </summary>
    private void SetFilterButton()
    {
        setManageObjectVisible((int)eUiObject.FilterOn, m_sortParam.enableFilter);
        setManageObjectVisible((int)eUiObject.FilterOff, !m_sortParam.enableFilter);
    }
}
