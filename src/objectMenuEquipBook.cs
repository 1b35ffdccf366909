/*
 * Shows the equipment collection book: a scrolling grid of icons, one per collection slot, with a
 * detail panel for any owned entry. A step machine driven by update() handles the whole flow. It
 * can first fetch the collection flags over the network. It then builds and sorts the collection
 * list and feeds it into the data and icon lists. It plays the slide-in animations, waits for
 * input, and slides the panels out again. Button input (sendButtonMessage) and icon taps
 * (messageCallback) only record a choice in selectButton_ and iconTouchIndex_, and update() acts
 * on that choice on a later frame.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using LitJson;

/// <summary>
/// 装備品図鑑表示
/// </summary>
public class objectMenuEquipBook : Base2DObject
{
    private const float ICON_SIZE = 96.0f;				//アイコンサイズ
    private const float ICON_OFFSET = 5.0f;				//アイコン間隔
	private const int INPUT_ID_SYSTEM_BUTTON = 1;		//システムボタン
	private const int INPUT_ID_LOCAL_BUTTON = 14;		//ローカルボタン

	/// <summary>
	/// コレクションデータ
	/// </summary>
	public class CollectionData
	{
		/// <summary>
		/// These fields are filled by LitJson from the per-entry JSON text in CreateCollectionList,
		/// so their names must match the keys in that text; collection_id is overwritten afterwards
		/// with the slot number.
		/// </summary>
		public UInt64	id;				//リソースID
		public UInt64	collection_id;	//図鑑No
		public int		image_no;		//画像No
		public UInt32	rare;			//レア度
		public int		catg;			//カテゴリ
		public int		sort;			//ソート

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CollectionData()
		{
		}
	}

	/// <summary>
	/// コレクションリスト
	/// </summary>
	public class CollectionList
	{
		/// <summary>
		/// True only when the collection flags mark this slot as owned; it decides whether an icon
		/// is drawn as the real item and whether tapping it opens the detail panel.
		/// </summary>
		public CollectionData	collectionData;	//コレクションデータ
		public bool				getFlag;		//所持フラグ

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CollectionList()
		{
		}
	}

	/// <summary>
	/// ステップ
	/// </summary>
    private enum eStep
    {
		NetInit,			//ネットワークコマンド送信開始
		Net,				//ネットワークコマンド送信中
        LoadInit,			//ロード開始
        Load,				//ロード中
        InInit,				//IN演出開始
        In,					//IN演出中
        WaitInit,			//ユーザからの指示待ち開始
        Wait,				//ユーザからの指示待ち中
        OutInit,			//OUT演出開始
        Out,				//OUT演出中
		DetailInit,			//装備品詳細演出開始
		DetailInitWait,		//装備品詳細演出開始待ち
		Detail,				//装備品詳細演出中
		DetailEnd,			//装備品詳細演出終了
        End,				//終了
    };

	/// <summary>
	/// 選択したボタン
	/// </summary>
    private enum eSelectButton
    {
		None,										
        Back,				//戻る
        IconTouch,			//アイコンをタップ
        DetailScreen,		//詳細画面へ
    };

	/// <summary>
	/// UIオブジェクト
	/// </summary>
    private enum EUiObject
    {
        /// <summary>
        /// The integer value of each member is passed to getManageGameObject and indexes the
        /// objects set up from szUiObjectName, so this order must match that array; Scroll and
        /// ScrollView both resolve to the same object name.
        /// </summary>
        Plate = 0,
        Window,
        WindowFrame,
        Scroll,
        Detail,
        LabelTitle,
        LabelGetCountTitle,
        LabelGetCount,
		ScrollView,
		ScrollViewHit,
		DetailIcon,
		LabelDetailName,
		LabelDetailInfo,
		LabelDetailInfo2,
		Black,
        Max
    };
	
	/// <summary>
	/// ボタンローカルID
	/// </summary>
	private enum eButtonLocalId
	{
		/// <summary>
		/// Compared against the local id carried by a button press; only Back and DetailScreen are
		/// handled.
		/// </summary>
		None,
		Back	= 17,	//戻る
		DetailScreen	= 19,	//詳細画面
	};

	private eStep                                               step_;
	private eSelectButton										selectButton_;
	/// <summary>
	/// Set by the Close message from the owning screen and checked in Wait and Detail, so a close
	/// request is honoured even while the detail panel is open.
	/// </summary>
	private bool												close_;
	private INetReqMypages_getSyncMypageData.SDefine        	syncMypageDataDefine_;		//勇者一覧同期データ
	private INetReqCollections_getUnit                        	unitCollections_;               //収集品図鑑の値
    private CFlags                                              equipCollectionFlags_;      //収集品図鑑の値
	private DataList											dataList_;					//アイコンデータ
	private List<DataListTemp>									dataListTempList_;			//アイコン用一時データ
	private int													collectionNum_;				//コレクション数
	private List<CollectionList>								collectionList_;			//コレクションリスト
	private UnitIconList										unitIconList_;				//アイコンリスト
	private UIScrollView                                        uiScrollView_;              //スクロールビュー
	/// <summary>
	/// Index into the sorted collectionList_, which has the same order as the icon data list, so
	/// the same index selects both the texture and the collection data.
	/// </summary>
	private uint                                                iconTouchIndex_;			//アイコンを触ったインデックス
	private UnitIcon											unitIconDetail_;			//アイコン(詳細)
    INetReqCollections_getFlags                                 netGetFlags_;

	private static readonly Vector2  							SCROLL_VIEW_LEFT_TOP   = new Vector2(-320, -10);
	/// <summary>
	/// Places the first row half an icon below the scroll view's top-left, e.g. -10 - 96 * 0.5 =
	/// -58.
	/// </summary>
	private static readonly float								START_OFFSET_Y         = SCROLL_VIEW_LEFT_TOP.y - ICON_SIZE * 0.5f;
	private static readonly Rect 								SCROLL_VIEW_USE_RECT   = new Rect(-320.0f, -700.0f, 640.0f, 900.0f);
	private static readonly Vector2      						SCROLL_VIEW_POS        = new Vector2(0.0f, 304.0f );
	private static readonly int									ICON_DEPTH             = 11;						//アイコン深度
	private static readonly int									DETAIL_ICON_DEPTH      = 21;						//アイコン深度(詳細)
	private static readonly string HighInAnimationName  = "UI_19_high_in";      //装備品図鑑ハイのIN
	private static readonly string HighOutAnimationName = "UI_19_high_out";     //装備品図鑑ハイのOUT
	private static readonly string RightInAnimationName	= "UI_19_right_in";     //装備品図鑑ライトのIN
	private static readonly string RightOutAnimationName= "UI_19_right_out";    //装備品図鑑ライトのOUT
	
	/// <summary>
	/// UIオブジェクト名
	/// </summary>
    private static readonly string[] szUiObjectName = 
    {
        "equip_title",
        "equip_win",
        "equip_win_frame",
        "equip_scroll_view",
        "equip_detail",
        "equip_title_text",
        "get_equip_text",
        "get_equip_count_text",
		"equip_scroll_view",
		"equip_scroll_view_hit",
		"equip_icon",
		"equip_name_text",
		"equip_text",
		"equip_text02",
		"equip_black",
    };


	/// <summary>
	/// 初期化
	/// </summary>
    public override void initialize()
    {
        base.initialize();
        
        // フラグ更新して良いかどうか
        object updateFlags = sendMessageScreen( screenMenu.eReceiveMessage.IsUpdateCollectionFlags);
        // If the menu screen reports that the flags are already up to date, the network fetch is
        // skipped and loading starts directly.
        if( updateFlags is bool && (bool)updateFlags )
        {
			step_ = eStep.LoadInit;
        }
        else
        {
			step_ = eStep.NetInit;
        }
        
    }

	/// <summary>
	/// Runs from the LoadInit step, after any flag fetch, so that the flags read here are current;
	/// it also builds the collection list, which CreateUnitList needs afterwards.
	/// </summary>
	private void Setup()
	{
		// 勇者一覧同期データ
		syncMypageDataDefine_ = (INetReqMypages_getSyncMypageData.SDefine)sendMessageScreen(screenMyPage.eReceiveMessage.GetDefineData);
		// 収集品図鑑　フラグ
		equipCollectionFlags_ = (CFlags)sendMessageScreen(screenMyPage.eReceiveMessage.GetEquipCollectionFlags);

		// メッセージマネージャ取得(※メッセージはUI設定時に取らないとリサイズされない)
		MessageManager messageManager = SystemManager.getMessageManager();

		// UIオブジェクトセットアップ
		setupManageObjects(szUiObjectName);
		setActiveDefaultScreen();
		setActiveFlag(true);

		// ヒストリカードは非表示
		sendMessageScreen(screenMyPage.eReceiveMessage.SetActiveParameterPlate, false);

		// Cached for the scroll resets done in later steps and in CreateUnitIcon.
		uiScrollView_ = getManageGameObject((int)EUiObject.ScrollView).GetComponent<UIScrollView>();

		// コレクションリスト作成
		CreateCollectionList();

		// テキスト設定
		getManageGameObject((int)EUiObject.LabelTitle).GetComponent<UILabel>().text			= messageManager.getMessage(EResourceMessage.START_AUTO, 589);
		getManageGameObject((int)EUiObject.LabelGetCountTitle).GetComponent<UILabel>().text	= messageManager.getMessage(EResourceMessage.START_AUTO, 591);
		// Shows how many entries are owned, as counted by CreateCollectionList.
		getManageGameObject((int)EUiObject.LabelGetCount).GetComponent<UILabel>().text		= collectionNum_.ToString();

		// ヘルプメッセージ
		sendMessageScreen( screenMyPage.eReceiveMessage.HelpMessage, messageManager.getMessage(EResourceMessage.START_AUTO, 592) );

		// ウィンドウ
		Vector3 position = (Vector3)getManageGameObject((int)EUiObject.Window).transform.localPosition;
		int width = Utility.getWidth(getManageGameObject((int)EUiObject.WindowFrame));
		// Moves the window fully off the left edge before its slide-in, e.g. a 640-wide screen and
		// a 600-wide frame give x = -1240.
		position.x = -(SystemManager.getScreenWidth() + width);
		getManageGameObject((int)EUiObject.Window).transform.localPosition = position;

		// 前の画面
		position = (Vector3)getManageGameObject((int)EUiObject.Plate).transform.localPosition;
		// Moves the plate one screen height down so it stays hidden until InInit snaps it back to
		// 0 and plays its animation.
		position.y = -SystemManager.getScreenHeight();
		getManageGameObject((int)EUiObject.Plate).transform.localPosition = position;

		selectButton_ = eSelectButton.None;
	}

	/// <summary>
	/// 初期化(1フレーム目)
	/// </summary>
    public override void _initialize()
    {
        base._initialize();
    }


	/// <summary>
	/// 更新
	/// </summary>
    public override void update()
    {
        base.update();
        
		switch( step_ )
		{
			// Shows the busy indicator and starts the collection-flag request; the next step polls
			// it every frame.
			case eStep.NetInit:
                GameManager.getScreenResident().getIndicator().setDisp(true);
				netGetFlags_		= new INetReqCollections_getFlags();
				step_ = eStep.Net;
				break;
				
			// Waits until the request ends; the indicator is hidden whether it succeeded or not.
			case eStep.Net:
				if (netGetFlags_.isEnd() == false)
				{
					break;
				}
                
                GameManager.getScreenResident().getIndicator().setDisp(false);
                // On error or cancel the book is never built: the screen goes back to the top
                // category and this object stays in End.
                if( netGetFlags_.isError() || netGetFlags_.isCanceled() )
				{
                    //トップに戻る
					sendMessageScreen( screenMenu.eReceiveMessage.ChangeCategory, screenMenu.eCategory.Top );
					step_ = eStep.End;	
				}
				else 
				{
					// Hands the fetched flags to the menu screen before Setup reads the equipment
					// flags.
					sendMessageScreen( screenMenu.eReceiveMessage.SetCollectionFlags, netGetFlags_._data );					
					step_ = eStep.LoadInit;
				}
				break;
								
			case eStep.LoadInit:
				// Setup must come first, because CreateUnitList reads collectionList_ and the
				// define data that it loads.
				Setup();
                GameManager.getScreenResident().getIndicator().setDisp(true);
				CreateUnitList();				//ユニットアイコンリスト作成
				CreateUnitIcon();
				step_ = eStep.Load;
				break;
				
			case eStep.Load:
				// スクロールビューをスクロール量0で強制位置調整
				dataList_.SetScrollPos(new Vector2(0.0f, 0.0f));
				if (dataList_.IsResourceLoaded() == false)
				{
					break;
				}
                GameManager.getScreenResident().getIndicator().setDisp(false);
				step_ = eStep.InInit;
				break;
				
			// Puts the panels back at their on-screen positions, undoing the off-screen offsets
			// from Setup, and then starts both slide-in animations together.
			case eStep.InInit:
				uiScrollView_.UpdateScrollbars();

				// 前の画面
				Vector3 position = (Vector3)getManageGameObject((int)EUiObject.Plate).transform.localPosition;
				position.y = 0.0f;
				getManageGameObject((int)EUiObject.Plate).transform.localPosition = position;
				playAnimation( EUiObject.Plate, HighInAnimationName );
				
				// ウィンドウ
				position = (Vector3)getManageGameObject((int)EUiObject.Window).transform.localPosition;
				position.x = 0.0f;
				getManageGameObject((int)EUiObject.Window).transform.localPosition = position;
				playAnimation( EUiObject.Window, RightInAnimationName );
				
                // 強制位置調整
				dataList_.SetScrollPos(new Vector2(0.0f, 0.0f));
				step_ = eStep.In;
				break;
				
			case eStep.In:
                // Resets the scroll view each frame while the animations play; the step moves on
                // only when neither in-animation is still playing.
                uiScrollView_.ResetPosition(); 
				// 強制位置調整が効かないので保管場所の以外のところが囲まれてしまっていた対策
				dataList_.SetScrollPos(new Vector2(0.0f, 0.0f));  
				if( isPlayingAnimation( EUiObject.Plate, HighInAnimationName ) ) break;
				if( isPlayingAnimation( EUiObject.Window, RightInAnimationName ) ) break;
				step_ = eStep.WaitInit;
				break;
				
			case eStep.WaitInit:
				uiScrollView_.UpdateScrollbars();
                // スクロールビューをスクロール量0で強制位置調整
				dataList_.SetScrollPos(new Vector2(0.0f, 0.0f));                
				step_ = eStep.Wait;
				break;
				
			case eStep.Wait:
				// スクロールビューをスクロール量0で強制位置調整
				dataList_.SetScrollPos(new Vector2(0.0f, 0.0f));
				// A close request wins over any pending button choice.
				if (close_ == true)
				{
					step_ = eStep.OutInit;
				}
				else
				{
					if (selectButton_ == eSelectButton.None)
					{
						break;
					}

					// The tap choice is cleared here so that the Detail step starts with no button
					// pending; any other choice (Back) leads to the slide-out.
					if (selectButton_ == eSelectButton.IconTouch)
					{
						// アイコンをタップ
						selectButton_ = eSelectButton.None;
						step_ = eStep.DetailInit;
					}
					else
					{
						step_ = eStep.OutInit;
					}					
				}
				break;
				
			case eStep.OutInit:
				playAnimation( EUiObject.Plate, HighOutAnimationName );
				playAnimation( EUiObject.Window, RightOutAnimationName );
				step_ = eStep.Out;
				break;
				
			case eStep.Out:
				if (isPlayingAnimation(EUiObject.Plate, HighOutAnimationName) != false)
				{
					break;
				}
				if (isPlayingAnimation(EUiObject.Window, RightOutAnimationName) != false)
				{
					break;
				}
				// End is the default. It is kept only for a close request or Back, which sends the
				// screen to the top category; any other pending choice clears itself and replays
				// the slide-in from InInit.
				step_ = eStep.End;
				if (close_ == false)
				{
					switch (selectButton_)
					{
					case eSelectButton.Back:
						sendMessageScreen(screenMenu.eReceiveMessage.ChangeCategory, screenMenu.eCategory.Top);
						break;

					default:
						selectButton_ = eSelectButton.None;
						step_ = eStep.InInit;
						break;
					}
				}
				break;

			// Opens the detail panel over a black backdrop. It creates a separate icon for the
			// tapped entry, fills in its name and two description lines, and switches the help and
			// title texts.
			case eStep.DetailInit:
				// 詳細画面を表示
				Utility.setActiveFlagGameObject(getManageGameObject((int)EUiObject.Detail), true);
				Utility.setActiveFlagGameObject(getManageGameObject((int)EUiObject.Black), true);
				playAnimation( EUiObject.Detail, RightInAnimationName );
                
				// アイコン
				unitIconDetail_ = new UnitIcon();
				unitIconDetail_.parentObject = getManageGameObject((int)EUiObject.DetailIcon);
				unitIconDetail_.setDepthVal(DETAIL_ICON_DEPTH);
				unitIconDetail_.SetCategory(DataList.eCategory.Equip);
				unitIconDetail_.SetMark(DataList.eMarkType.None);
				unitIconDetail_.SetAppend(DataList.eAppendType.None);
				// The texture comes from the data list at the same index, which matches
				// collectionList_ because both were built in the same sorted order.
				unitIconDetail_.SetTexture(dataList_.GetResourceUniqueId(iconTouchIndex_));
				unitIconDetail_.SetRarity((int)collectionList_[(int)iconTouchIndex_].collectionData.rare);
				unitIconDetail_.SetUpperText( string.Empty );
				unitIconDetail_.SetNewText( string.Empty );
				unitIconDetail_.SetUnderText( string.Empty );
				initializeImmediate(addObject(unitIconDetail_));
				// テキスト
				getManageGameObject((int)EUiObject.LabelDetailName).GetComponent<UILabel>().text = GameManager.getUniqueIdToName( (((UInt64)(7) << 56) |(collectionList_[(int)iconTouchIndex_].collectionData.id)), 0 );
				getManageGameObject((int)EUiObject.LabelDetailInfo).GetComponent<UILabel>().text = GameManager.getUniqueIdToDescription( (((UInt64)(7) << 56) |(collectionList_[(int)iconTouchIndex_].collectionData.id)), 0 );
				getManageGameObject((int)EUiObject.LabelDetailInfo2).GetComponent<UILabel>().text = GameManager.getUniqueIdToDescription( (((UInt64)(7) << 56) |(collectionList_[(int)iconTouchIndex_].collectionData.id)), 1 );	
				// ヘルプメッセージ
				sendMessageScreen( screenMyPage.eReceiveMessage.HelpMessage, SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 588) );
				getManageGameObject((int)EUiObject.LabelTitle).GetComponent<UILabel>().text = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 590);
                
				// Input is ignored until the panel's in-animation finishes, because
				// sendButtonMessage only reacts in Detail.
				step_ = eStep.DetailInitWait;
				break;
				
			case eStep.DetailInitWait:
				if( isPlayingAnimation( EUiObject.Detail, RightInAnimationName ) ) break;
				step_ = eStep.Detail;
				break;
				
			case eStep.Detail:
				// Back and DetailScreen close only the panel and return to Wait. A close request
				// also goes through here, and Wait then starts the full slide-out.
				if( close_ == true || selectButton_ == eSelectButton.DetailScreen || selectButton_ == eSelectButton.Back) // 詳細画面へ,閉じるボタンの時に、閉じる動作に戻る
				{
					playAnimation( EUiObject.Detail, RightOutAnimationName );
					selectButton_ = eSelectButton.None;
					step_ = eStep.DetailEnd;
				}
				break;

			case eStep.DetailEnd:
				// Once the out-animation ends, the panel and backdrop are hidden, the detail icon
				// is released, and the help and title texts set in DetailInit are restored.
				if( isPlayingAnimation( EUiObject.Detail, RightOutAnimationName ) ) break;
                
				// スクロールと画面をオブジェクト非表示	
				Utility.setActiveFlagGameObject(getManageGameObject((int)EUiObject.Detail), false);
				Utility.setActiveFlagGameObject(getManageGameObject((int)EUiObject.Black), false);
				
				// リリース
				unitIconDetail_.requestDead();
                
				// ヘルプメッセージ
				sendMessageScreen( screenMyPage.eReceiveMessage.HelpMessage, SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 592) );
				getManageGameObject((int)EUiObject.LabelTitle).GetComponent<UILabel>().text = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 589);
                
				// 戻る
				step_ = eStep.Wait;
				break;
				
			case eStep.End:
				break;
		}
    }


	/// <summary>
	/// 描画前更新
	/// </summary>
	public override void prepareDraw()
	{
		base.prepareDraw();
	}


	/// <summary>
	/// 描画
	/// </summary>
	public override void prepareProg()
	{
		base.prepareProg();
	}


    /// <summary>
    /// Dead判定.
    /// </summary>
    /// <returns></returns>
    public override bool dead()
	{
		return base.dead();
    }


    /// <summary>
    /// 開放.
    /// </summary>
	public override void release()
    {
		// リリース
		if( dataList_ != null ) dataList_.AllRelease();

		// ヒストリカードを表示
		sendMessageScreen(screenMyPage.eReceiveMessage.SetActiveParameterPlate, true );

		// アクティブフラグ
		setActiveFlag(false);
        
        // Frees the icon data if it was created (the failed-fetch path never creates it), shows
        // the parameter plate that Setup hid, and deactivates this object.
        base.release();
    }


	/// <summary>
	/// ボタンメッセージ送信
	/// </summary>
	/// <param name="pParam"></param>
	/// <returns></returns>
	public override bool sendButtonMessage(InputReceiveParam pParam)
	{
		// Input is taken only in Wait and Detail; presses in every other step, including during
		// animations, only reach the base class.
		if( step_ == eStep.Wait ) // 待機中
		{
			if( pParam.iId_ == INPUT_ID_LOCAL_BUTTON )
			{
				if( (eButtonLocalId)pParam.iLocalId_ == eButtonLocalId.Back )
				{
					GameManager.playSe( GameManager.eSeType.SeType_Cancel );
					selectButton_ = eSelectButton.Back;
				}
			}
			else if( pParam.iId_ == INPUT_ID_SYSTEM_BUTTON )
			{
				if( (eButtonSystemLocalId)pParam.iLocalId_ == eButtonSystemLocalId.Back )
				{
					GameManager.playSe( GameManager.eSeType.SeType_Cancel );
					selectButton_ = eSelectButton.Back;
					// A system back press is consumed here, while a local Back press still falls
					// through to the base class.
					return true;
				}
			}
		} 
		else if( step_ == eStep.Detail ) // 詳細
		{
			// In the detail panel, DetailScreen plays no sound; both it and Back only close the
			// panel.
			if( pParam.iId_ == INPUT_ID_LOCAL_BUTTON )
			{
				switch( (eButtonLocalId)pParam.iLocalId_ )
				{
				case eButtonLocalId.DetailScreen:	// 閉じるボタンの代わりにつけました
					{
						// 詳細ボタンへ
						selectButton_ = eSelectButton.DetailScreen;					
					} break;
				case eButtonLocalId.Back: 
					{
						// 戻るボタン
						GameManager.playSe(GameManager.eSeType.SeType_Cancel);
						selectButton_ = eSelectButton.Back;
					} break;
				}
			}
			else if( pParam.iId_ == INPUT_ID_SYSTEM_BUTTON )
			{
				if( (eButtonSystemLocalId)pParam.iLocalId_ == eButtonSystemLocalId.Back )
				{
					GameManager.playSe(GameManager.eSeType.SeType_Cancel);
					selectButton_ = eSelectButton.Back;
					return true;
				}
			}
		}
		
		
		// Any press not consumed above is passed on to the base class.
		return base.sendButtonMessage(pParam);
	}


    /// <summary>
    /// メッセージ受信.
    /// </summary>
    /// <param name="message"></param>
    /// <param name="args"></param>
    public override object messageCallback(object message, object[] args)
    {
        // MessageType(object)判定
        if (message is screenMenu.eSendMessage)
        {
            // メッセージ判定
            switch ((screenMenu.eSendMessage)message)
            {
                // Only sets a flag; the actual slide-out is driven by update().
                case screenMenu.eSendMessage.Close:
                    close_ = true;
                    return null;

                case screenMenu.eSendMessage.IsClose:
					// The owner polls this to know when the book has finished, i.e. reached End.
					return (step_ == eStep.End);
            }
        }

		// メッセージMessageType(object)判定
		if (message is UnitIcon.eMessage)
		{
			switch ((UnitIcon.eMessage)message)
			{
			case UnitIcon.eMessage.OnTap:
			case UnitIcon.eMessage.OnLongPress:

				// The tapped icon passes its list index as a UInt32. If the argument fails the
				// type check, the error is logged and the message falls through to the base class.
				if (Utility.typeCheck(args, typeof(System.UInt32)) == false)
				{
					DebugLog.PrintError("argument error");
				}
				else
				{
					UInt32 index = (UInt32)args[0];
					// Unowned entries are shown as question icons and ignore taps; the message is
					// still consumed.
					if( collectionList_[(int)index].getFlag == true )
					{
						GameManager.playSe(GameManager.eSeType.SeType_DecisionM);
						selectButton_ = eSelectButton.IconTouch;
						iconTouchIndex_ = index;
					}

					return null;
				}
				break;
			}
		}

        return base.messageCallback(message, args);
    }



	/// <summary>
	/// デフォルトの画面を見えるようにする
	/// </summary>
	private void setActiveDefaultScreen()
	{
		// スプリングスクロールを含めて表示
		Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.Plate), true);
		// Activates each panel including its children so nested objects start visible. The Detail
		// root and the backdrop are then hidden again, and any animation left over from an earlier
		// run is stopped.
		Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.Window), true);
		Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.Scroll), true);
		Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)EUiObject.Detail), true);

		// スクロールと画面をオブジェクト非表示	
		Utility.setActiveFlagGameObject(getManageGameObject((int)EUiObject.Detail), false);
		Utility.setActiveFlagGameObject(getManageGameObject((int)EUiObject.Black), false);

		// アニメーション停止
		stopAnimation( EUiObject.Plate );
		stopAnimation( EUiObject.Window );
		stopAnimation( EUiObject.Detail );
	}


	/// <summary>
	/// アニメーション再生
	/// </summary>
	/// <param name="eUiObject"></param>
	/// <param name="animationName"></param>
	private void playAnimation( EUiObject eUiObject, string animationName )
	{
		// Uses the GameObject's legacy Animation component, which each panel passed here must
		// have.
		GameObject gameObject = getManageGameObject( (int)eUiObject );
		gameObject.animation.Play( animationName );				
	}


	/// <summary>
	/// アニメーション再生チェック
	/// </summary>
	/// <param name="eUiObject"></param>
	/// <param name="animationName"></param>
	/// <returns>true:再生中,false:再生完了</returns>
	private bool isPlayingAnimation( EUiObject eUiObject, string animationName )
	{
		// The in and out steps poll this every frame, and a step waits while it returns true.
		GameObject gameObject = getManageGameObject( (int)eUiObject );
		return gameObject.animation.IsPlaying( animationName );
	}


	/// <summary>
	/// アニメーション停止
	/// </summary>
	/// <param name="eUiObject"></param>
	private void stopAnimation( EUiObject eUiObject )
	{
		GameObject gameObject = getManageGameObject( (int)eUiObject );
		gameObject.animation.Stop();		
	}


	/// <summary>
	/// コレクションリスト作成
	/// </summary>
	private void CreateCollectionList()
	{
		// メッセージマネージャ取得
		MessageManager messageManager = SystemManager.getMessageManager();

		// リスト作成
		collectionNum_ = 0;
		// Builds one entry per slot, with slot numbers running from 1 to equip_coll_max, and
		// counts the owned ones into collectionNum_.
		collectionList_ = new List<CollectionList>();
		for( int i = 0; i < syncMypageDataDefine_.equip_coll_max; i++ )
		{
			// リスト作成
			CollectionList collectionList			= new CollectionList();
			// The slot number is the key for both the parameter text and the ownership flag.
			UInt64 collectionID						= (UInt64)(i+1);
			
			// パラメータ生成
			string collectionParam					= messageManager.getMessageCode( EResourceMessage.EQUIP_COLLECTION, collectionID );
			// An empty parameter text marks a slot that is not released; such a slot gets
			// placeholder data and is never counted as owned.
			if( collectionParam != string.Empty )
			{
				// The JSON text provides the id, image, rarity, category and sort values of the
				// entry.
				collectionList.collectionData		= JsonMapper.ToObject<CollectionData>( collectionParam );
				collectionList.collectionData.collection_id	= collectionID;
				// Only released slots are checked against the flags, so collectionNum_ counts
				// owned released entries.
				if( equipCollectionFlags_.getFlag( (UInt32)collectionID ) != false )
				{
					collectionList.getFlag = true;
					collectionNum_++;
				}
				else
				{
					collectionList.getFlag = false;
				}
			}
			else
			{
				// 未開放
                collectionList.collectionData       = new CollectionData();
                // Placeholder values for a slot with no data; getFlag stays false, so
                // CreateUnitList shows it as a question icon.
                collectionList.collectionData.id    = 0;
				collectionList.collectionData.collection_id	= collectionID;
				// The largest category value makes unreleased slots sort after every released one.
				collectionList.collectionData.catg	= int.MaxValue;
				collectionList.collectionData.image_no	= 1;
				collectionList.collectionData.rare	= 0;
			}
			
			collectionList_.Add( collectionList );
		}
		
		// Orders entries by category and then sort value; List.Sort is not stable, so entries with
		// equal keys may end up in any order.
		collectionList_.Sort( CompareCollectionList );
	}

	/// <summary>
	/// コレクションリスト比較
	/// </summary>
	/// <param name="a"></param>
	/// <param name="b"></param>
	private int CompareCollectionList( CollectionList a, CollectionList b )
	{
		// Category decides first. For example, catg 2 comes before catg 3 whatever their sort
		// values, and only equal categories are ordered by sort.
		if( a.collectionData.catg < b.collectionData.catg )
		{
			return -1;
		}
		
		if( a.collectionData.catg > b.collectionData.catg )
		{
			return 1;
		}
		
		if( a.collectionData.sort < b.collectionData.sort )
		{
			return -1;
		}
		
		if( a.collectionData.sort > b.collectionData.sort )
		{
			return 1;
		}
		
		// Equal category and sort count as equal, so their relative order is left to the sort.
		return 0;
	}
	
	/// <summary>
	/// ユニットリスト作成
	/// </summary>
	private void CreateUnitList()
	{
		// Builds one display entry per slot in collectionList_ order. The loop uses
		// equip_coll_max, the same count CreateCollectionList used, so every index is valid.
		dataListTempList_ = new List<DataListTemp>();
		for( int i = 0; i < syncMypageDataDefine_.equip_coll_max; i++ )
		{
			DataListTemp dataListTemp;
            
			// データ
			if( collectionList_[i].getFlag != false )
			{
				// Owned entries are shown with their image, rarity and an icon name looked up from
				// the same top-byte-tagged id used for the detail texts.
				dataListTemp = new DataListTemp( new INetReqMypages_getAsyncMypageData.SEquip()
				{
					image_no		= collectionList_[i].collectionData.image_no,
					rarity			= (UInt16)(UInt16)collectionList_[i].collectionData.rare
				}, 
					DataList.eFilter.None,string.Empty, GameManager.getUniqueIdToIconName( (((UInt64)(7) << 56) |(collectionList_[i].collectionData.id)), 0 ) );					
			}
			// 未所持
			else
			{
				// Unowned entries use the question-equipment category with empty texts.
				dataListTemp = new DataListTemp( DataList.eCategory.QuestionEquip, string.Empty, string.Empty );
			}
			
			dataListTempList_.Add( dataListTemp );
		}

		// The data list and icon list are created only once; later loads reuse them and only
		// replace their data.
		if( dataList_ == null )
		{
			// データリスト作成
			dataList_ = new DataList();
			{
				Rect rect = SCROLL_VIEW_USE_RECT;
				// 左上基準
				rect.yMin = rect.yMax - (SCROLL_VIEW_USE_RECT.height + SystemManager.GetScreenHeightScaleSize() );

				// The usable rect keeps its top edge and grows downward by the screen-height scale
				// size. For example, yMax is 200, so with a scale size of 100 yMin becomes 200 -
				// (900 + 100) = -800.
				dataList_.SetupInfoSummary( getManageGameObject((int)EUiObject.ScrollView), START_OFFSET_Y, rect, true );
			}			
		}
		
		// アイコンリスト作成
		if (unitIconList_ == null)
		{
			// The icon list is attached to the scroll view and added to the scene under the given
			// layer name; it renders the data list's entries at ICON_SIZE.
			unitIconList_ = new UnitIconList();
			unitIconList_.setParent(getManageGameObject((int)EUiObject.ScrollView));
			unitIconList_.Setup(dataList_, new Vector2(ICON_SIZE, ICON_SIZE));

			unitIconList_.SetupInput(true, true);
			addObject(unitIconList_, "UI_00");
		}
	}
	
	/// <summary>
	/// ユニットアイコン作成
	/// </summary>
	private void CreateUnitIcon()
	{
		// アイコンリスト生成
		DataListTemp[] dataListTempList		= dataListTempList_.ToArray();
		// Pushes the entries built by CreateUnitList into the data list at icon depth 11. Icons
		// then load asynchronously, and the Load step waits until IsResourceLoaded reports them
		// ready.
		dataList_.SetDataList( dataListTempList, ICON_DEPTH );
		// Binds the scroll view and its hit collider at SCROLL_VIEW_POS, passing 7 to the data
		// list unchanged.
		dataList_.SetScrollViewAndCollider( getManageGameObject((int)EUiObject.ScrollView), getManageGameObject((int)EUiObject.ScrollViewHit), SCROLL_VIEW_POS, 7 );
		// Setup is called again so the icon list picks up the new data set.
		unitIconList_.Setup( dataList_, new Vector2(ICON_SIZE, ICON_SIZE)  );

		// スクロールビューをスクロール量0で強制位置調整
		dataList_.SetScrollPos(new Vector2(0.0f, 0.0f));
        // The scroll view may not be cached yet, so resetting it is skipped in that case.
        if (null != uiScrollView_)
        {
            uiScrollView_.ResetPosition();
            uiScrollView_.UpdateScrollbars();
        }

	}
}
