/*
 * Shows a menu page listing the character collection as a scrollable grid of numbered unit icons,
 * filled from the server one page at a time. update() steps through an optional flag fetch, UI and
 * placeholder setup, page loading, slide-in, waiting for input, and then slide-out or a character
 * detail view. UpdateCollectionRequest runs from the Load and Wait steps: it takes queued page
 * numbers, reuses page data cached by the menu screen or requests it, and passes it to
 * SetUpReceiveCollectionData, which fills both m_DataList and sUnitCollection_. Input and menu
 * messages only set selectButton_ and close_, and update acts on them.
 */
using System.Collections.Generic;
using UnityEngine;

public class objectMenuCharaBook : Base2DObject
{
    /// <summary>
    /// 内部処理
    /// </summary>
    private enum eStep
    {
        /// <summary>
        /// Entered only when the menu screen does not report the collection flags as already
        /// updated (see initialize).
        /// </summary>
        NetInit,	//  ネットワーク初期化
        Net,		//  ネットワーク
        LoadInit,	//  リソース読み込み初期化
        Load,		//  リソース読み込み
        InInit,		//  イン初期化
        In,			//  イン
        WaitInit,	//  待機初期化
        Wait,		//  待機
        OutInit,	//  アウト初期化
        Out,		//  アウト
        /// <summary>
        /// Waits for the fade-out started in Wait, then opens the character info view for
        /// m_IconTouchIndex.
        /// </summary>
        DetailInit,	//  詳細情報初期化
        Detail,		//  詳細情報
        End,		//  終了
    }

    /// <summary>
    /// UIオブジェクト
    /// </summary>
    private enum EUiObject
    {
        /// <summary>
        /// Each value is used as an index into the objects registered from szUiObjectName, so the
        /// members must keep the same order as that array; Max equals its 11 entries.
        /// </summary>
        Plate,				//  プレート
        Window,				//  中央ウィンドウ
        WindowFrame,		//  中央ウィンドウの枠
        /// <summary>
        /// Scroll and ScrollView both resolve to the name "chara_scroll_view".
        /// </summary>
        Scroll,				//  キャラスクロールオブジェクト
        LabelTitle,			//  タイトル用ラベル
        LabelGroupCountTitle,	//  所持数用ラベルのタイトル
        LabelGroupCount,		//  所持数用ラベル
        LabelFindCountTitle,	//  発見数用ラベルのタイトル
        LabelFindCount,			//  発見数用ラベル
        ScrollView,			//  スクロールビュー
        ScrollViewHit,		//  スクロールビュー背景

        Max,				//  最大
    };

    /// <summary>
    /// ボタンローカルID
    /// </summary>
    private enum eButtonLocalId
    {
        /// <summary>
        /// Values mirror screenMenu's local IDs, so a cast of pParam.iLocalId_ compares directly
        /// against them.
        /// </summary>
        None = (int)screenMenu.eButtonLocalId.None,	//  なし

        Back = (int)screenMenu.eButtonLocalId.Back,		//  戻る
    };

	/// <summary>
	/// 選択項目
	/// </summary>
	private enum eSelectButton
	{
		None,				//  なし
		Back,				//  戻る
		IconTouch,			//  アイコンタッチ
	}

	/// <summary>
	/// Idle chooses pages to fetch, Request takes the next queued page, RequestWait polls the
	/// network request, and Error stays put because nothing in UpdateCollectionRequest leaves it.
	/// </summary>
	private enum eUnitCollectionRequestStep {
		Idle,
		Request,
		RequestWait,
		Error,
	}
    private static readonly Vector2 SCROLL_VIEW_LEFT_TOP = new Vector2(-320.0f, -10.0f);
    /// <summary>
    /// -10 - 48 gives -58, the y at which the first row starts in the scroll view.
    /// </summary>
    private static readonly float START_OFFSET_Y = SCROLL_VIEW_LEFT_TOP.y - 48.0f;
    /// <summary>
    /// Spans x from -320 to 320 and y from -700 to 200; CreateUnitList extends its bottom by the
    /// screen height scale size.
    /// </summary>
    private static readonly Rect SCROLL_VIEW_USE_RECT = new Rect((float)SCROLL_VIEW_LEFT_TOP.x, -700.0f, 640.0f, 900.0f);
    private static readonly Vector2 SCROLL_VIEW_POS = new Vector2(0.0f, 304.0f);
	/// <summary>
	/// Used for both the width and the height of each icon passed to UnitIconList.Setup.
	/// </summary>
	private const float ICON_SIZE = 96.0f;
	private const float ICON_OFFSET = 5.0f;

    /// <summary>
    /// Drawing depth handed to m_DataList.SetDataList together with the placeholder entries.
    /// </summary>
    private static readonly int ICON_DEPTH = 11;

    /// <summary>
    /// The High pair animates the Plate and the Right pair animates the Window; InInit and OutInit
    /// start them, and In and Out wait until both stop.
    /// </summary>
    private static readonly string HighInAnimationName = "UI_19_high_in";
    private static readonly string HighOutAnimationName = "UI_19_high_out";
    private static readonly string RightInAnimationName = "UI_19_right_in";
    private static readonly string RightOutAnimationName = "UI_19_right_out";

    private static readonly string[] szUiObjectName =
    {
        "chara_title",
        "chara_win",
        "chara_win_frame",
        "chara_scroll_view",		//  スクロールビュー上のアニメーション用
        "chara_title_text",
        "group_text",				//  所持数タイトル
        "group_count_text",			//  所持数
        "find_text",				//  発見数タイトル
        "find_count_text",			//  発見数
        "chara_scroll_view",		//  スクロールビュー
        "chara_scroll_view_hit",	//  スクロールビュー
    };

	/// <summary>
	/// 内部処理
	/// </summary>
	private eStep					step_;
	/// <summary>
	/// Set by button input and icon taps, only during Wait; read in Wait and again in Out to choose
	/// where to go.
	/// </summary>
	private eSelectButton			selectButton_;
	/// <summary>
	/// Set by the menu screen's Close message. It sends Wait to OutInit, makes Out finish without
	/// restarting or changing category, and ends the Detail wait.
	/// </summary>
	private bool					close_;

	private INetReqMypages_getSyncMypageData.SDefine	syncMypageDataDefine_;
	private INetReqCollections_getUnit					unitCollections_;
	private CStats										unitCollectionStats_;
	private eUnitCollectionRequestStep					unitCollectionRequestStep_;
	/// <summary>
	/// Page currently being fetched, shared by the Request and RequestWait steps.
	/// </summary>
	private uint										collectionPage_;
	/// <summary>
	/// Number of pages: unit_coll_max divided by unit_coll_page_capa, rounded up.
	/// </summary>
	private uint										collectionPageMax_;
	/// <summary>
	/// One flag per page, set once that page's data has been applied so later passes skip it.
	/// </summary>
	private bool[]										collectionRequestFlag_;
	/// <summary>
	/// Indexed by collection_seq_id - 1. get_status stays 0 until a page delivers that slot, and
	/// only status 2 lets a tap open details.
	/// </summary>
	private INetReqCollections_getUnit.SUnit_collection[] sUnitCollection_;
	private DataList									m_DataList;
	private	List<DataListTemp>							m_DataListTempList;
	private UnitIconList								m_UnitIconList;
	/// <summary>
	/// Queue of page numbers; Request always takes element 0.
	/// </summary>
	private List<uint>									requestPageList_ = new List<uint>();
	private UIScrollView								m_UiScrollView;
	/// <summary>
	/// Slot of the tapped icon, set in messageCallback and read in DetailInit.
	/// </summary>
	private uint										m_IconTouchIndex;
    private INetReqCollections_getFlags                 netGetFlags_;

    /**
	 * 初期化.
	 */
    public override void initialize()
    {
		base.initialize();
        // Only a boxed true skips the flag fetch; false, null or any non-bool response goes
        // through NetInit.
        object response = sendMessageScreen(screenMenu.eReceiveMessage.IsUpdateCollectionFlags);
        if(response is bool && (bool)response) {
            step_ = eStep.LoadInit;
        } else {
            step_ = eStep.NetInit;
        }
    }

	/// <summary>
	/// セットアップ.
	/// </summary>
	private void Setup() {
        // Both values must arrive before the code below, since the labels, the page count and the
        // array sizes are all derived from them.
        syncMypageDataDefine_ = (INetReqMypages_getSyncMypageData.SDefine)sendMessageScreen( screenMyPage.eReceiveMessage.GetDefineData );
		unitCollectionStats_ = (CStats)sendMessageScreen( screenMyPage.eReceiveMessage.GetUnitCollectionStats );

	    MessageManager pMessageManager = SystemManager.getMessageManager();

		// Registers the UI objects by name; every getManageGameObject call depends on this having
		// run first.
		setupManageObjects( szUiObjectName );
        setActiveDefaultScreen();
        setActiveFlag( true );

        // Hides the parameter plate while the book is open; release shows it again.
        sendMessageScreen( screenMyPage.eReceiveMessage.SetActiveParameterPlate, false );

		m_UiScrollView = getManageGameObject( (int)EUiObject.ScrollView ).GetComponent<UIScrollView>();

    	getManageGameObject( (int)EUiObject.LabelTitle ).GetComponent<UILabel>().text = pMessageManager.getMessage(EResourceMessage.START_AUTO, 584);
    	getManageGameObject( (int)EUiObject.LabelGroupCountTitle ).GetComponent<UILabel>().text = pMessageManager.getMessage(EResourceMessage.START_AUTO, 585);
    	// The two count labels set next show countState(2) as owned and countState(1) plus
    	// countState(2) as discovered, e.g. 3 in state 1 and 5 in state 2 show 5 and 8.
    	getManageGameObject( (int)EUiObject.LabelFindCountTitle ).GetComponent<UILabel>().text = pMessageManager.getMessage(EResourceMessage.START_AUTO, 586);

    

        //  所持数
        getManageGameObject( (int)EUiObject.LabelGroupCount ).GetComponent<UILabel>().text = unitCollectionStats_.countState(2).ToString();
        //  発見数
        getManageGameObject( (int)EUiObject.LabelFindCount ).GetComponent<UILabel>().text = (unitCollectionStats_.countState(1) + unitCollectionStats_.countState(2)).ToString();

        //  ヘルプメッセージ.
        sendMessageScreen( screenMyPage.eReceiveMessage.HelpMessage, SystemManager.getMessageManager().getMessage( EResourceMessage.START_AUTO, 587 ) );

        //-----------------
        //   アニメ前の初期位置
        //-----------------
        Vector3 vec = getManageGameObject((int)EUiObject.Window).transform.localPosition;
        int width = Utility.getWidth( getManageGameObject((int)EUiObject.WindowFrame) );
        // Places the window fully off the left edge: a 640 screen and a 600 frame give x = -1240;
        // InInit puts it back to 0.
        vec.x = -(SystemManager.getScreenWidth() + width);

        getManageGameObject((int)EUiObject.Window).transform.localPosition = vec;

        vec = getManageGameObject((int)EUiObject.Plate).transform.localPosition;
        // Pushes the plate one screen height below view until InInit resets its y to 0.
        vec.y = -(SystemManager.getScreenHeight());

        getManageGameObject((int)EUiObject.Plate).transform.localPosition = vec;

        selectButton_ = eSelectButton.None;
        // Starts the request machine with page 0 queued, so the first page is loaded during the
        // Load step.
        unitCollectionRequestStep_ = eUnitCollectionRequestStep.Request;
        requestPageList_.Add(0);

        if(syncMypageDataDefine_.unit_coll_page_capa > 0) {
            // Integer ceiling: 250 slots with 100 per page give (250 + 99) / 100 = 3 pages. A
            // capacity of 0 falls back to one page rather than dividing by zero.
            collectionPageMax_ = (uint)((syncMypageDataDefine_.unit_coll_max + syncMypageDataDefine_.unit_coll_page_capa - 1) / syncMypageDataDefine_.unit_coll_page_capa);
        } else {
            collectionPageMax_ = 1;
        }
        
        collectionRequestFlag_ = new bool[collectionPageMax_];
        for(uint i=0;i<collectionRequestFlag_.Length;i++) {
            collectionRequestFlag_[i] = false;
        }

        // One entry per collection slot, each with get_status 0 until its page is applied.
        sUnitCollection_ = new INetReqCollections_getUnit.SUnit_collection[syncMypageDataDefine_.unit_coll_max];
        for(uint i=0;i<syncMypageDataDefine_.unit_coll_max;i++) {
            sUnitCollection_[i] = new INetReqCollections_getUnit.SUnit_collection();
            sUnitCollection_[i].get_status = 0;
        }
    }

    public override void _initialize()
    {
		base._initialize();
    }

    public override void update()
    {
        base.update();
        // Called every frame; each case does one step's work and sets step_ for the next frame.
        switch(step_) {
        case eStep.NetInit:
            // Shows the busy indicator until the flag request ends.
            GameManager.getScreenResident().getIndicator().setDisp(true);
            netGetFlags_        = new INetReqCollections_getFlags();
            step_               = eStep.Net;
            break;
        case eStep.Net:
            if(netGetFlags_.isEnd() == false) {
                break;
            }

            GameManager.getScreenResident().getIndicator().setDisp(false);
            // On error or cancel, the menu returns to its top category and this page ends.
            if(netGetFlags_.isError() || netGetFlags_.isCanceled()) {
                sendMessageScreen(screenMenu.eReceiveMessage.ChangeCategory,screenMenu.eCategory.Top);
                step_ = eStep.End;
            } else {
                // Passes the fetched flags to the menu screen before loading starts.
                sendMessageScreen(screenMenu.eReceiveMessage.SetCollectionFlags,netGetFlags_._data);
                step_ = eStep.LoadInit;
            }
            break;
        case eStep.LoadInit:
            // Order matters: CreateUnitList reads the data Setup fetches, and CreateUnitIcon uses
            // the m_DataList and m_UnitIconList that CreateUnitList creates.
            Setup();
            
            GameManager.getScreenResident().getIndicator().setDisp( true );

            CreateUnitList();
            CreateUnitIcon();

            step_ = eStep.Load;
            break;
        case eStep.Load:
            // Keeps the page requests running every frame; Load is left only once the list
            // resources are loaded and the request machine is Idle or Error.
            UpdateCollectionRequest();
            // The scroll position is pinned to the top on each frame of Load, In, WaitInit and
            // Wait.
            m_DataList.SetScrollPos(new Vector2( 0.0f, 0.0f ));
            if(!m_DataList.IsResourceLoaded()) {
                break;
            }
            // While the request machine is still in Request or RequestWait, Load keeps waiting.
            if(unitCollectionRequestStep_ == eUnitCollectionRequestStep.Error) {
                GameManager.getScreenResident().getIndicator().setDisp( false );
                sendMessageScreen(screenMenu.eReceiveMessage.ChangeCategory,screenMenu.eCategory.Top);
                step_ = eStep.End;
            } else if(unitCollectionRequestStep_ == eUnitCollectionRequestStep.Idle) {
                GameManager.getScreenResident().getIndicator().setDisp( false );
                step_ = eStep.InInit;
            }
            break;
        case eStep.InInit:
            // Also re-entered from Out when a selection other than Back ends the out animation.
            m_UiScrollView.UpdateScrollbars();

            // Resets the plate that Setup pushed below the screen before its in animation plays.
            Vector3 vec = getManageGameObject((int)EUiObject.Plate).transform.localPosition;
            vec.y = 0.0f;
            getManageGameObject((int)EUiObject.Plate).transform.localPosition = vec;

            //---------------------
            //   画面全体のImAnim
            //---------------------
            playAnimation(EUiObject.Plate, HighInAnimationName);

            //---------------------
            //   スクロールプレートのImAnim
            //---------------------
            vec = getManageGameObject((int)EUiObject.Window).transform.localPosition;
            // Likewise returns the window from its off-screen x to 0.
            vec.x = 0.0f;
            getManageGameObject((int)EUiObject.Window).transform.localPosition = vec;
            playAnimation(EUiObject.Window, RightInAnimationName);

            m_DataList.SetScrollPos(new Vector2( 0.0f, 0.0f ));
            step_ = eStep.In;
            break;
        case eStep.In:
            m_UiScrollView.ResetPosition();
            m_DataList.SetScrollPos(new Vector2( 0.0f, 0.0f ));

            // Both in animations must finish before input is accepted.
            if (isPlayingAnimation( EUiObject.Plate, HighInAnimationName )) {
                break;
            }
            if (isPlayingAnimation( EUiObject.Window, RightInAnimationName )) {
                break;
            }
            step_ = eStep.WaitInit;
            break;
        case eStep.WaitInit:
            //デーブルサイズの再計算
            m_UiScrollView.UpdateScrollbars();
            m_DataList.SetScrollPos(new Vector2( 0.0f, 0.0f ));
            step_ = eStep.Wait;
            break;
        case eStep.Wait:
            // Paging continues while input is accepted, so pages not yet loaded keep being
            // requested.
            UpdateCollectionRequest();
            // A request failure is handled as if Back were chosen, so Out returns the menu to its
            // top category.
            if(unitCollectionRequestStep_ == eUnitCollectionRequestStep.Error) {
                selectButton_ = eSelectButton.Back;
                step_ = eStep.OutInit;
            } else {
                m_DataList.SetScrollPos(new Vector2( 0.0f, 0.0f ));
                // A Close message takes priority over any selection.
                if(true == close_) {
                    //-----------------------
                    //   メニューから閉じる.
                    //-----------------------
                    step_ = eStep.OutInit;
                } else if(selectButton_ != eSelectButton.None) {
                    if(selectButton_ == eSelectButton.IconTouch) {
                        //-------------------
                        //   キャラ詳細.
                        //-------------------
                        GameManager.requestFadeOut( eFadeList.Normal, GameManager.DefFadeTime );

                        // Cleared so that returning from Detail to Wait does not open the view
                        // again.
                        selectButton_ = eSelectButton.None;
                        step_ = eStep.DetailInit;
                    } else {
                        step_ = eStep.OutInit;
                    }
                }
            }
            break;
            /// <summary>
            /// スアウト初期化
            /// </summary>
        case eStep.OutInit:
            // Both out animations start together, and Out waits for both.
            playAnimation( EUiObject.Plate, HighOutAnimationName );
            playAnimation( EUiObject.Window, RightOutAnimationName );

            step_ = eStep.Out;
            break;
            /// <summary>
            /// アウト
            /// </summary>
        case eStep.Out:
            if (isPlayingAnimation( EUiObject.Plate, HighOutAnimationName )) {
                break;
            }
            if (isPlayingAnimation( EUiObject.Window, RightOutAnimationName )) {
                break;
            }
            // End is set first; only a selection other than Back, without close_, overwrites it to
            // replay the in animation. When close_ is set, no category change is sent here.
            step_ = eStep.End;
            if(!close_) {
			    //--------------------
                //   もう一度やり直し.
			    //--------------------
                switch(selectButton_) {
                case eSelectButton.Back:
                    sendMessageScreen(screenMenu.eReceiveMessage.ChangeCategory,screenMenu.eCategory.Top);
                    break;
                default:
                    selectButton_       = eSelectButton.None;
                    step_               = eStep.InInit;
                    break;
                }
            }
            break;
        case eStep.DetailInit:
            // Holds until the fade started in Wait completes.
            if(!GameManager.isFadeOutEnd()) {
                break;
            }
			// The tapped entry was accepted only with get_status 2, so it holds data written by
			// SetUpReceiveCollectionData.
			sendMessageScreen( screenMyPage.eReceiveMessage.CreateInfoCharacterParam,
				screenMyPage.CreateInfoCharacterParam.Create( sUnitCollection_[m_IconTouchIndex] as INetReqMypages_getAsyncMypageData.SUnit, null, true, false ));
            step_ = eStep.Detail;
            break;
        case eStep.Detail:
            // Stays here while the screen reports the info view open (1), unless close_ is set;
            // then it restores the shortcuts saved on tap and returns to Wait.
            if( !close_ && ((int)sendMessageScreen( screenMyPage.eReceiveMessage.IsInfoCharacter ) == 1)) {
                break;
            }
			sendMessageScreen( screenMyPage.eReceiveMessage.RestoreShortcut, 0 );
            step_ = eStep.Wait;
            break;
        case eStep.End:
            break;
        }
    }

    /// <summary>
	/// 描画前更新。
	/// </summary>
	public override void prepareDraw()
    {
        base.prepareDraw();
    }

	/// <summary>
	/// プログラムのみ更新.
	/// </summary>
    public override void prepareProg()
	{
	    base.prepareProg();
	}

    public override bool dead()
    {
        return base.dead();
    }

	/// <summary>
	/// 開放
	/// </summary>
	public override void release()
    {
		// m_DataList is still null if the page is released before LoadInit ran, e.g. after a
		// failed flag fetch.
		if( null != m_DataList ) {
			m_DataList.AllRelease(true);
		}
       	// Undoes the hiding done in Setup.
       	sendMessageScreen( screenMyPage.eReceiveMessage.SetActiveParameterPlate, true );
        setActiveFlag( false );
        base.release();
    }

	/// <summary>
	/// ボタンプッシュ通知.
	/// </summary>
	/// <param name="pParam">パラメータ.</param>
	/// <returns>メッセージを処理したかどうか.</returns>
    public override bool sendButtonMessage(InputReceiveParam pParam)
    {
        //----------------
        //  入力時に送るメッセージ
        //----------------
        if(eStep.Wait == step_) {
		    // Input is handled only in Wait; in other steps everything goes straight to base.
		    if( pParam.iId_ == (int)eButtonUniqueId.Menu ) {
			    //------------
			    //  ボタン
			    //------------
			    eButtonLocalId pKind = (eButtonLocalId)pParam.iLocalId_;
			    switch( pKind ) {
			    // Only records the choice, which update acts on during its next Wait frame; the
			    // call still falls through to base.
			    case eButtonLocalId.Back:
				    GameManager.playSe( GameManager.eSeType.SeType_Cancel );
				    selectButton_ = eSelectButton.Back;
                    break;
			    }
            } else if( pParam.iId_ == (int)eButtonUniqueId.System ) {
			    //------------
			    //  システムボタン
				eButtonSystemLocalId pKind = (eButtonSystemLocalId)pParam.iLocalId_;
				switch( pKind ) {
				// The system Back is consumed here and returns true without reaching base.
				case eButtonSystemLocalId.Back:
				    GameManager.playSe( GameManager.eSeType.SeType_Cancel );
				    selectButton_ = eSelectButton.Back;
                    return true;
				}
			}
        }

        return base.sendButtonMessage(pParam);
    }

	/// <summary>
	/// メッセージ通知.
	/// </summary>
	/// <param name="message">メッセージ.</param>
	/// <param name="args">パラメータ.</param>
    public override object messageCallback(System.Object message, object[] args)
    {
		if( message is screenMenu.eSendMessage ) {
			switch( (screenMenu.eSendMessage)message ) {
			case screenMenu.eSendMessage.Close:
				// Only sets the flag; update performs the close.
				close_ = true;
				return null;
			case screenMenu.eSendMessage.IsClose:
				// The menu screen can tell the page has finished only when step_ is End.
				return step_ == eStep.End;
			}
		}
		if( message is UnitIcon.eMessage ) {
			switch( (UnitIcon.eMessage)message ) {
			case UnitIcon.eMessage.OnTap:
			case UnitIcon.eMessage.OnLongPress:
				// Taps outside Wait are ignored but still return null as handled.
				if( step_ == eStep.Wait ) {
					// Expects exactly one uint argument, the tapped slot index.
					if( !Utility.typeCheck( args, new System.Type[]{ typeof(uint) } ) ) {
						DebugLog.PrintError( "argument error", DebugLog.Category.ALL );
						break;
					}
					uint index = (uint)args[0];
					// Only state 2 entries open details; states 0 and 1 are silently ignored.
					if( sUnitCollection_[index].get_status == 2 ) {
						GameManager.playSe( GameManager.eSeType.SeType_DecisionM );
						selectButton_ = eSelectButton.IconTouch;
						m_IconTouchIndex = index;
						// Shortcuts are backed up and disabled here, and restored when Detail
						// ends.
						sendMessageScreen( screenMyPage.eReceiveMessage.BackupShortcut, 0 );
						sendMessageScreen( screenMyPage.eReceiveMessage.SetShortcutDisable, 0 );
					}
				}
				return null;
			}
		}
		return base.messageCallback( message, args );
    }



	/// <summary>
	/// 画面初期表示をアクティブにする.
	/// </summary>
	private void setActiveDefaultScreen()
    {
		// Called from Setup so the plate, window and scroll children are active and any leftover
		// animations are stopped before positions are set.
		Utility.setActiveFlagGameObjectInChildren( getManageGameObject( (int)EUiObject.Plate ), true );
		Utility.setActiveFlagGameObjectInChildren( getManageGameObject( (int)EUiObject.Window ), true );
		Utility.setActiveFlagGameObjectInChildren( getManageGameObject( (int)EUiObject.Scroll ), true );

		stopAnimation( EUiObject.Plate );
		stopAnimation( EUiObject.Window );
    }


	/// <summary>
	/// オブジェクトのアニメを再生.
	/// </summary>
	/// <param name="eUiObject">プレート、ウィンドウ.</param>
	/// <param name="animationName">アニメ名.</param>
    private void playAnimation(EUiObject eUiObject, string animationName)
	{
		getManageGameObject((int)eUiObject).animation.Play(animationName);
    }

	/// <summary>
	/// オブジェクトのアニメが再生中かどうか.
	/// </summary>
	/// <param name="eUiObject">プレート、ウィンドウ.</param>
	/// <param name="animationName">アニメ名.</param>
	/// <returns>アニメ再生中かどうか.</returns>
    private bool isPlayingAnimation(EUiObject eUiObject, string animationName)
	{
		return getManageGameObject((int)eUiObject).animation.IsPlaying(animationName);
    }

	/// <summary>
	/// オブジェクトのアニメを停止.
	/// </summary>
	/// <param name="eUiObject">プレート、ウィンドウ.</param>
    private void stopAnimation(EUiObject eUiObject)
	{
		getManageGameObject((int)eUiObject).animation.Stop();
    }

	/// <summary>
	/// DataListオブジェクトを作成.
	/// </summary>
	private void CreateUnitList()
	{
		MessageManager pMessageManager = SystemManager.getMessageManager();

		m_DataListTempList = new List<DataListTemp>();

		// Builds one placeholder per slot before any server data arrives; slot i = 0 gets number
		// 1, formatted as "001".
		for(uint i = 0; i < syncMypageDataDefine_.unit_coll_max; i++ ) {

            uint no = (uint)(i+1);
            DataListTemp pDataListTemp = new DataListTemp( DataList.eCategory.QuestionUnit, string.Empty, 
                pMessageManager.getFormatMessage( EResourceMessage.SYSTEM, 105, no.ToString("D3") ) );

            // State 1 entries get the half-black filter, state 2 entries keep the default, and any
            // other state is left unchanged.
            switch(unitCollectionStats_.getState(no)) {
            case 1: pDataListTemp.filter_ = DataList.eFilter.HalfBlack; break;
            case 2: break;
            }
            m_DataListTempList.Add(pDataListTemp);
        } 

        // The list and the icon list are created only once, so a second call only rebuilds
        // m_DataListTempList.
        if(null == m_DataList) {
            m_DataList = new DataList();
            Rect useRect = SCROLL_VIEW_USE_RECT;
            // With the 900-high rect and a yMax of 200, yMin becomes -700 minus the screen height
            // scale size.
            useRect.yMin = useRect.yMax - (SCROLL_VIEW_USE_RECT.height + SystemManager.GetScreenHeightScaleSize());
            m_DataList.SetupInfoSummary( getManageGameObject((int)EUiObject.ScrollView), START_OFFSET_Y, useRect, true );
        }
        if(null == m_UnitIconList) {
    		m_UnitIconList = new UnitIconList();
	    	m_UnitIconList.setParent(getManageGameObject((int)EUiObject.ScrollView));
            m_UnitIconList.Setup(m_DataList,new Vector2(ICON_SIZE,ICON_SIZE));
			m_UnitIconList.SetupInput(true,true);
            addObject(m_UnitIconList, "UI_00");
        }
	}

    /// <summary>
    /// ユニットアイコン作成
    /// </summary>
	private void CreateUnitIcon() {
		DataListTemp[] DataListTemps = m_DataListTempList.ToArray();
		// Passes the placeholder entries to m_DataList, against which the icon list is then set up
		// again.
		m_DataList.SetDataList( DataListTemps, ICON_DEPTH );
		m_DataList.SetScrollViewAndCollider( getManageGameObject((int)EUiObject.ScrollView), getManageGameObject((int)EUiObject.ScrollViewHit), SCROLL_VIEW_POS, 7 );

		m_UnitIconList.Setup(m_DataList,new Vector2(ICON_SIZE,ICON_SIZE));
		m_DataList.SetScrollPos(new Vector2( 0.0f, 0.0f ));
		// GetComponent returns null when the scroll view object has no UIScrollView, hence the
		// check.
		if(null != m_UiScrollView) {
			m_UiScrollView.ResetPosition();
			m_UiScrollView.UpdateScrollbars();
		}
	}

    /// <summary>
    /// Advances the page-request machine by one transition per call; Load and Wait call it every
    /// frame.
    /// </summary>
    private void UpdateCollectionRequest()
	{
		switch( unitCollectionRequestStep_ ) {
		case eUnitCollectionRequestStep.Request:
			// An empty queue drops back to Idle, which looks for more pages.
			if(requestPageList_.Count == 0) {
                unitCollectionRequestStep_ = eUnitCollectionRequestStep.Idle;
			} else {
				// Takes the head of the queue; the page number indexes collectionRequestFlag_.
				collectionPage_ = requestPageList_[0];
				requestPageList_.RemoveAt(0);

                // A page already applied is skipped, and the machine stays in Request while the
                // queue still has pages.
                if(collectionRequestFlag_[collectionPage_]) {

    				if(requestPageList_.Count <= 0) {
						unitCollectionRequestStep_ = eUnitCollectionRequestStep.Idle;
				    }
				    
		        } else {
					// Page data the menu screen already holds is applied without a network
					// request.
					INetReqCollections_getUnit.SResponce data = sendMessageScreen( screenMenu.eReceiveMessage.GetCharaBookData, collectionPage_ ) as INetReqCollections_getUnit.SResponce;
					if(null != data) {
						collectionRequestFlag_[collectionPage_] = true;
						SetUpReceiveCollectionData(data);
				
				        if(requestPageList_.Count <= 0) {
						    unitCollectionRequestStep_ = eUnitCollectionRequestStep.Idle;
				        }
					} else {
						// Otherwise one request is started, and RequestWait polls it.
						unitCollections_ = new INetReqCollections_getUnit(collectionPage_);
						unitCollectionRequestStep_ = eUnitCollectionRequestStep.RequestWait;
					}
				}
			}
			break;
		case eUnitCollectionRequestStep.RequestWait:
			if(unitCollections_.isEnd() == false) {
				return;
			}

			// Error is final; Load and Wait both lead back to the menu top from there, unless
			// close_ is set.
			if(unitCollections_.isError() || unitCollections_.isCanceled()) {
				unitCollectionRequestStep_ = eUnitCollectionRequestStep.Error;
			} else {
				// Hands the page to the menu screen under the same page number that
				// GetCharaBookData is asked with.
				sendMessageScreen( screenMenu.eReceiveMessage.SetCharaBookData, collectionPage_, unitCollections_._data );

				collectionRequestFlag_[collectionPage_] = true;
				SetUpReceiveCollectionData(unitCollections_._data);

                if(requestPageList_.Count > 0) {
					unitCollectionRequestStep_ = eUnitCollectionRequestStep.Request;
                } else {
					unitCollectionRequestStep_ = eUnitCollectionRequestStep.Idle;
				}
			}
			break;
		case eUnitCollectionRequestStep.Idle:
			// Rebuilds the queue from the pages m_DataList reports, keeping only those not yet
			// applied.
			requestPageList_.Clear();
            List<uint> pageList = new List<uint>();
			m_DataList.GetPage(ref pageList, syncMypageDataDefine_.unit_coll_page_capa);
            if(pageList.Count > 0) {
                foreach(uint n in pageList) {
                    if(!collectionRequestFlag_[n]) {
    			        requestPageList_.Add(n);
    			    }
                }
                if(requestPageList_.Count > 0) {
					unitCollectionRequestStep_ = eUnitCollectionRequestStep.Request;
                    break;
                }
            }
			// With nothing pending there, queues only the first unapplied page whose first slot
			// has a nonzero resource id, e.g. page 2 with 100 per page checks slot 200. Only one
			// page is queued per pass; if none qualifies, the machine stays Idle.
			for(uint i = 0;i<collectionPageMax_;i++) {
				if( collectionRequestFlag_[i] == false && (m_DataList.GetResourceUniqueId( ((uint)i*syncMypageDataDefine_.unit_coll_page_capa) ) != 0) ) {
					requestPageList_.Add(i);
				    unitCollectionRequestStep_ = eUnitCollectionRequestStep.Request;
					break;
				}
			}
			break;
		case eUnitCollectionRequestStep.Error:
			//  通信エラー.
			break;
        }
	}


    private void SetUpReceiveCollectionData(INetReqCollections_getUnit.SResponce data)
	{
		// A null response changes nothing.
		if(null == data) {
			return;
		}
		MessageManager pMessageManager = SystemManager.getMessageManager();

        foreach(INetReqCollections_getUnit.SUnit_collection sUnit in data.param_list) {
		    INetReqMypages_getAsyncMypageData.SUnit cacheData = sUnit;
			DataList.eFilter cacheFilter = DataList.eFilter.None;
			// Status 1 entries are drawn half-black; every other status is unfiltered.
			if(sUnit.get_status == 1) {
				cacheFilter = DataList.eFilter.HalfBlack;
			}
			DataListTemp pDataListTemp = new DataListTemp(cacheData ,cacheFilter, string.Empty, pMessageManager.getFormatMessage(EResourceMessage.SYSTEM, 105, sUnit.collection_seq_id.ToString("D3") ) );
			// collection_seq_id is 1-based: entry 37 overwrites list position 36 and
			// sUnitCollection_[36].
			m_DataList.SetDataListOverwrite( pDataListTemp, (int)sUnit.collection_seq_id - 1 );
			sUnitCollection_[sUnit.collection_seq_id-1] = sUnit;
		}
	}
}
