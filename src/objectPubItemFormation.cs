/*
 * Runs a screen where up to five item slots are filled from a scrollable list of owned items, and
 * the result may be saved to the server on exit. initialize pulls the current slot list and the
 * item list from the parent screen, keeps a copy for later comparison, and builds the slot and
 * list state. update then drives the eStep sequence: the in-animation, waiting for input, the save
 * request and the out-animation. While waiting, WaitProc switches between choosing a slot and
 * choosing an item. sendButtonMessage only records presses in selectButton_, and the next update
 * consumes them. ScrollControll creates and binds the list rows through the IScrollData members at
 * the end, and each row's colours depend on the phase and on whether its item already sits in a
 * slot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class objectPubItemFormation : Base2DObject, ScrollControll<int>.IScrollData {
    /// <summary>
    /// One row of the selectable list. itemIndex is its position in NetItemList_. formationIndex is
    /// the slot holding this item, or -1; UpdateFormation sets it, ItemFormationRemove clears it,
    /// and SetupScrollItem reads it to colour the row.
    /// </summary>
    private class ItemData {
        public int itemIndex;
        public INetReqMypages_getAsyncMypageData.SItem item = null;
		public uint resourceId	= 0u;
		public int formationIndex = -1;
    }

	/// <summary>
	/// A pooled scroll row. itemData is rebound every time SetupScrollItem places the board on a
	/// new list index.
	/// </summary>
	private class ButtonData {
		public ItemData itemData = null;
		public UnitIcon icon = null;
		public Base2DObject board = null;
	}

	/// <summary>
	/// One of the five slots. A null slotData means the slot is empty; when a slot is filled from
	/// the list, the same slotData object is also added to CurrentFormationList_.
	/// </summary>
	private class FormationData {
		public INetReqMypages_getAsyncMypageData.SItemFormSlot slotData = null;
		public UILoadTexture loadTexture = null;
	}

    /// <summary>
    /// Names must stay in the same order as EUiObject, because each enum value is cast to int and
    /// used as the index of these managed objects. Adding a name means adding an enum entry at the
    /// same position.
    /// </summary>
    private static readonly string[] szUiObjectName = {
        "Camera",

		// 章編成.
		"UI_14_craftsman_organization ",
		"title_cra_organization ",
		"txt_cra_orgtitle00",
		"main_cra_organization ",
		"visible_cra_orgmain",
		"scroll_view_cra_orgmain",
		"scroll_view_hit_cra_org",
		"scroll_cra_org",
		
		"item-list_item-effect_A",
		"item-list_item-effect_B",
		"item-list_item-effect_C",
		"item-list_item-effect_D",
		"item-list_item-effect_E",

		"item-list_item-tonedown_A",
		"item-list_item-tonedown_B",
		"item-list_item-tonedown_C",
		"item-list_item-tonedown_D",
		"item-list_item-tonedown_E",
		
		"item-list_item-count_A",
		"item-list_item-count_B",
		"item-list_item-count_C",
		"item-list_item-count_D",
		"item-list_item-count_E",

		"item-list_item-icon_A",
		"item-list_item-icon_B",
		"item-list_item-icon_C",
		"item-list_item-icon_D",
		"item-list_item-icon_E",

		"item-list_item-label_A",
		"item-list_item-label_B",
		"item-list_item-label_C",
		"item-list_item-label_D",
		"item-list_item-label_E",

		"pos_cra_organization ",
		"plt_cra_org01",
		"txt_cra_org00",
		"txt_cra_org02",
		"txt_cra_org03",
		"txt_cra_org04",

		"button_cook_org",
    };
    
    /// <summary>
    /// Per-row object names, in the order of EUiBoardObject, set up on each board created by
    /// CreateScrollItem.
    /// </summary>
    private static readonly string[] szUiBoardObjectName = {
        "plt_cra_org01",
        "icn_cra_org00",
        "txt_cra_org00",
        "txt_cra_org01",
        "txt_cra_org02",
        "txt_cra_org03",
        "txt_cra_org04",
    };
    
    /// <summary>
    /// Max ends up as 41, the number of names in szUiObjectName.
    /// </summary>
    private enum EUiObject {
        UI_13_Camera = 0,

		// 章編成.
		UI_14_craftsman_organization,
		Title,
		TitleLabel,
		MainTop,
		ListParent,
		ScrollView,
		ScrollCollider,
		ScrollBar,

		/// <summary>
		/// The five entries of each group are consecutive, so the code reaches slot i as
		/// ItemCursor1 + i, Filter1 + i and so on; i must be 0 to 4.
		/// </summary>
		ItemCursor1,	// アイテム選択カーソル.
		ItemCursor2,
		ItemCursor3,
		ItemCursor4,
		ItemCursor5,

		Filter1,
		Filter2,
		Filter3,
		Filter4,
		Filter5,

		ItemCount1,		// 所持数表示.
		ItemCount2,
		ItemCount3,
		ItemCount4,
		ItemCount5,

		ItemIcon1,		// アイテムアイコン.
		ItemIcon2,
		ItemIcon3,
		ItemIcon4,
		ItemIcon5,
		
		ItemName1,		// アイテム名. 
		ItemName2,
		ItemName3,
		ItemName4,
		ItemName5,

		ListBoard,

		BoardBg,
		BoardTxt0,
		BoardTxt2,
		BoardTxt3,
		BoardTxt4,

		RemoveButton,

        Max
    };

    private enum EUiBoardObject {
        BG = 0,
        ICON,
        NAME,
        POSSETION_MARK,
        POSSETION_AMOUNT,
        DESCRIPTION,
        DESCRIPTION2,
    }
    
    /// <summary>
    /// update advances at most one step per frame; several early steps only pass through.
    /// </summary>
    private enum eStep {
        StartNetInit = 0,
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
    }

	private enum ePhase {
		SelectFormation = 0,
		SelectItem,
	}
    
    /// <summary>
    /// Item1 to Item5 are 32 to 36, so the slot index is the value minus 32; Item4 (35) gives slot
    /// 3. ScrollItem is the localId shared by every list row, and the row is identified by
    /// iUserValue_.
    /// </summary>
    private enum eButtonLocalId {
        None		= 0,
		Back		= 31,
		Item1,		// 32.
		Item2,		// 33.
		Item3,		// 34.
		Item4,		// 35.
		Item5,		// 36.
		Remove,		// 37.
        ScrollItem	= 20000,
		Max,
    }

	/// <summary>
	/// NGUI colour tags, closed with "[-]" in SetFormationAmount.
	/// </summary>
	private const string ITEM_MAX_COLOR		= "[ffffff]";
	private const string ITEM_NOT_MAX_COLOR	= "[ff0000]";      // 所持数カラー.
	/// <summary>
	/// ItemFormationList_ holds exactly this many entries after initialize.
	/// </summary>
	private const int ItemFormationMax		= 5;	// 編成できる数.

	eStep						step_					= eStep.StartNetInit;
	ePhase						phase_					= ePhase.SelectFormation;
	/// <summary>
	/// Set by sendButtonMessage and handled on the next update. Back is left in place after
	/// handling so that EndWait can choose where to navigate.
	/// </summary>
	eButtonLocalId				selectButton_			= eButtonLocalId.None;
	/// <summary>
	/// Set by the Close message, but only acted on while step_ is Wait.
	/// </summary>
	bool						ForceClose_				= false;
	List<INetReqMypages_getAsyncMypageData.SItem>	NetItemList_	= null;
	/// <summary>
	/// The filtered list. Scroll indices, NetItemSelectListId_ and SetValue all refer to positions
	/// in this list.
	/// </summary>
	List<ItemData>				NetItemSelectList_		= new List<ItemData>();
	List<ButtonData>			ItemSelectList_			= new List<ButtonData>();
	List<FormationData>			ItemFormationList_		= new List<FormationData>();
	/// <summary>
	/// Pending save request, or null when nothing was sent.
	/// </summary>
	INetReqBases_setItemForm	NetSendFormationList_	= null;
	/// <summary>
	/// The list returned by the screen. It is edited in place when slots are filled or emptied, and
	/// compared with formationListBackup_ at exit.
	/// </summary>
	List<INetReqMypages_getAsyncMypageData.SItemFormSlot>	CurrentFormationList_	= null;
	/// <summary>
	/// Each texture resource id appears once here and is released once in release().
	/// </summary>
	List<uint>					IconResourceIdList_		= new List<uint>();

	int							SelectFormId_			= -1;		// 選択 < 0 未選択.
	/// <summary>
	/// Index into NetItemSelectList_ of the last tapped row, taken from iUserValue_.
	/// </summary>
	int							NetItemSelectListId_	= -1;
	/// <summary>
	/// When true, the screen sets no shortcut, sends no save request, and Back uses BackCategory.
	/// </summary>
	bool						bOutside_				= false;

	Color						ColorDefault_			= Color.white;
	Color						ColorPress_				= new Color(0.58f, 0.58f, 0.58f);
	Color						ColorDisable_			= new Color(0.39f,	0.39f,	0.39f);

	/// <summary>
	/// True only during the SelectItem phase; rows are drawn selectable only then.
	/// </summary>
	bool						buttonEnable_ = false;
	/// <summary>
	/// True only while RefreshScrollItem runs, so the button colour tween is kept.
	/// </summary>
	bool						refreshFlag_ = false;

	// 編成前の情報.
	List<INetReqMypages_getAsyncMypageData.SItemFormSlot> formationListBackup_	= null;

	ScrollControll<int>			scrollControll_			= null;


	public objectPubItemFormation( bool bOutside ) {
		bOutside_ = bOutside;
	}

	public override void initialize()
	{
        // Must run before any getManageGameObject call.
        setupManageObjects(szUiObjectName);

		// Created before CreateItemList and SetButtonEnable, because both call RefreshRequest on
		// it.
		scrollControll_ = new ScrollControll<int>();


        sendMessageScreen(screenMyPage.eReceiveMessage.CollectItemFormation);

		selectButton_			= eButtonLocalId.None;

		step_					= eStep.StartNetInit;	//変更してOK
		phase_					= ePhase.SelectFormation;
		ForceClose_				= false;		
		IconResourceIdList_		= new List<uint>();

		SelectFormId_			= -1;
		NetItemSelectListId_	= -1; 

		setActiveFlag( false );

        // Both lists are read below without null checks, so the screen must supply them.
        CurrentFormationList_ = (List<INetReqMypages_getAsyncMypageData.SItemFormSlot>)sendMessageScreen(screenMyPage.eReceiveMessage.GetItemFormation);
        NetItemList_ = (List<INetReqMypages_getAsyncMypageData.SItem>)sendMessageScreen(screenMyPage.eReceiveMessage.GetItemList);
		// EndNetInit compares against this copy, and it is handed back to the screen if the save
		// fails or is cancelled.
		formationListBackup_ = Utility.objectClone( CurrentFormationList_ );


		// 文字、色など.	
		UIWidget widget = getManageGameObject( (int)EUiObject.ScrollCollider ).GetComponent<UIWidget>();
		widget.pivot = UIWidget.Pivot.Center;
		Transform transform = getManageGameObject( (int)EUiObject.ScrollCollider ).transform;
		transform.localPosition = new Vector3(-2.0f, -764.0f, 0.0f);

        getManageGameObject( (int)EUiObject.TitleLabel ).GetComponent<UILabel>().text = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 396);
		sendMessageScreen(screenMyPage.eReceiveMessage.HelpMessage, SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 387));
		
		
		// カーソル非表示化.
		for( int i = 0; i < ItemFormationMax; i++ ) {
			getManageGameObject( (int)EUiObject.ItemCursor1 + i ).SetActive( false );
		}
		for( int i = 0; i < ItemFormationMax; i++ ) {
			getManageGameObject( (int)EUiObject.Filter1 + i ).SetActive( false );
		}
		
		// リスト作成.
		NetItemSelectList_	= new List<ItemData>();
		ItemSelectList_ = new List<ButtonData>();
		ItemFormationList_	= new List<FormationData>();

		// リストに戻るボタン生成.
		GameObject backButtonObject = getManageGameObject( (int)EUiObject.ListBoard );
		// CreateScrollItem later reads UIButton, its tweenTarget and UIButtonMessage from each
		// created board, so the ListBoard template gets these components here.
		UIButton backButton = Utility.getOrAddComponent<UIButton>( backButtonObject );
		UIButtonMessage backButtonMessage = Utility.getOrAddComponent<UIButtonMessage>( backButtonObject );
		UIDragScrollView backDragChanger = Utility.getOrAddComponent<UIDragScrollView>( backButtonObject );
		backButtonObject.GetComponent<BoxCollider>().isTrigger = true;
		Utility.changeLayer(backButtonObject, 13);
		backButton.tweenTarget = getManageGameObject( (int)EUiObject.BoardBg );
		
		// Row presses then arrive in sendButtonMessage with iId_ equal to ScrollView, which is the
		// branch that handles ScrollItem.
		backButtonMessage.uniqueId = (int)EUiObject.ScrollView;

		backDragChanger.scrollView = getManageGameObject( (int)EUiObject.ScrollView ).GetComponent<UIScrollView>();
		backDragChanger.scrollView.dragEffect = UIScrollView.DragEffect.Momentum;

		// The count is the raw NetItemList_, including items CreateItemList will skip; three or
		// fewer items turns drag scrolling off.
		if (NetItemList_.Count <= 3) {
			backDragChanger.enabled = false;
		}

		NetSendFormationList_ = null;

		// 編成ボタン生成.
		for( int i = 0; i < ItemFormationMax; i++ ) {
			FormationData data = new FormationData();
			GameObject gameObject = getManageGameObject( (int)EUiObject.ItemIcon1 + i );
			data.loadTexture	= Utility.getOrAddComponent<UILoadTexture>( gameObject );
			data.slotData		= null;

			ItemFormationList_.Add( data );
		}

		// Must come before the slot loop, because UpdateFormation writes formationIndex into
		// NetItemSelectList_.
		CreateItemList();

		// slot_no indexes the slot directly, so a value outside 0 to 4 throws. If two entries
		// share a slot_no, the later one wins.
		for (int i = 0; i < CurrentFormationList_.Count; i++) {
			ItemFormationList_[CurrentFormationList_[i].slot_no].slotData = CurrentFormationList_[i];
		}

		SetCurrentFormation();

		// ボタンの重ねの色の制御用.
		ColorDefault_ = Color.white;
		ColorPress_ = new Color(0.58f, 0.58f, 0.58f);
		ColorDisable_ = new Color(0.39f, 0.39f, 0.39f);
		// Rows start greyed because the first phase is SelectFormation.
		SetButtonEnable(false);

		// 編成解除ボタンのdisableの色.
		UIButton removeButton = getManageGameObject( (int)EUiObject.RemoveButton ).GetComponent<UIButton>();
		removeButton.disabledColor = ColorDisable_;
        
		RemoveButtonEnable( false );

		SetButtonEnable(false);
		
		base.initialize();
	}
	
	public override void	_initialize(){
		base._initialize();
	}
	
	public override void update()
	{		
		base.update();

		switch( step_ ) {
		// StartNetInit, LoadInit and Load do no work; each just moves on one step per frame.
		case eStep.StartNetInit:
            step_ = eStep.LoadInit; //実通信してOK
			break;
		case eStep.LoadInit:
			step_ = eStep.Load;
			break;
		case eStep.Load:
			step_ = eStep.InInit;
			break;
		
		case eStep.InInit:
			{				
				getManageGameObject( (int)EUiObject.UI_14_craftsman_organization ).SetActive( true );

				getManageGameObject( (int)EUiObject.Title ).GetComponent<Animation>().Play( "ui_13_bh_title_in" );
				getManageGameObject( (int)EUiObject.MainTop ).GetComponent<Animation>().Play( "ui_13_bh_parts_in" );

				setActiveFlag( true );
				
				step_ = eStep.In;
			}
			break;
			
		case eStep.In:
			// 動きで戻ると範囲外になるので先に処理.
			ResetScrollPosition();

			// Stays in In until both the title and the main animations have finished.
			if( getManageGameObject( (int)EUiObject.Title )		.animation.isPlaying 
			||	getManageGameObject( (int)EUiObject.MainTop )	.animation.isPlaying ) {
				break;
			}
    		step_ = eStep.WaitInit;
			break;
			
		case eStep.WaitInit:
			// 書庫の戻るボタンの設定を外から来た場合は別処理に差し替え.
			if( bOutside_ == false ) {
				sendMessageScreen( screenMyPage.eReceiveMessage.SetOnceShortcutEnable, screenMyPage.eShortcut.Unit );
			}
			
			// Slot textures are loaded only now, after the in-animation.
			for( int i = 0; i < ItemFormationList_.Count; i++ ) {
				// 作成済みのアイテムを指定.
				if( ItemFormationList_[i].slotData != null ) {
					ItemFormationList_[i].loadTexture.SetTexture(
							GameManager.eDownLoadResourceType.UI_ItemPng,
							ItemFormationList_[i].slotData.image_no );
				}
			}
			
			step_ = eStep.Wait;
			break;
			
		case eStep.Wait:
			// 入力待ち.
			WaitProc();
			break;
			
		case eStep.EndNetInit:
			// サーバーに現在の編成を送信
			EndNetInit();
			step_ = eStep.EndNetWait;
            break;
		 
		case eStep.EndNetWait:
			// 送信待ち
			if (IsEndNetWait() == false) {
				if (NetSendFormationList_ != null) {
					GameManager.getScreenResident().getIndicator().setDisp(false);
					if (NetSendFormationList_.isError() || NetSendFormationList_.isCanceled()) {
                        sendMessageScreen(screenMyPage.eReceiveMessage.SetItemFormation, formationListBackup_);
					}
				}
				step_ = eStep.OutInit;
			}
			break;
            
		case eStep.OutInit:
			{
				getManageGameObject( (int)EUiObject.Title ).		GetComponent<Animation>().Play( "ui_13_bh_title_out" );
				getManageGameObject( (int)EUiObject.MainTop ).	GetComponent<Animation>().Play( "ui_13_bh_parts_out" );
			}
    		step_ = eStep.Out;
			break;
			
		case eStep.Out:
			if( getManageGameObject( (int)EUiObject.Title )	.animation.isPlaying 
			||	getManageGameObject( (int)EUiObject.MainTop ).animation.isPlaying ) {
				break;
			}

			getManageGameObject( (int)EUiObject.UI_14_craftsman_organization ).SetActive( false );

    		step_ = eStep.EndWait;
			break;
			
		case eStep.EndWait:
			// Only Back sends a navigation message. Any other value, such as after a forced close,
			// ends without navigating.
			switch( selectButton_ ) {
			case eButtonLocalId.Back:
				if( bOutside_ == false ) {
					// 倉庫.
					sendMessageScreen( screenPub.eReceiveMessage.ChangeCategory, screenPub.eCategory.Cock );
				}
				else {
					// クエストから直接来た場合は戻る.
					sendMessageScreen( screenPub.eReceiveMessage.BackCategory );
				}
				break;
			}

			// 特に終了ボタンの選択肢はないので終了.			
			step_ = eStep.End;
            break;
            
        case eStep.End:
            break;
        }

		// スクロール更新.
		scrollControll_.Update();
	}
	
	/// <summary>
	/// Frees the one reference per texture id collected by GetIconImageId.
	/// </summary>
	public override void release()
	{
		if (scrollControll_ != null) {
			scrollControll_.Release();
			scrollControll_ = null;
		}

		for( int i = 0; i < IconResourceIdList_.Count; i++ ) {
			ResourceManager.release( IconResourceIdList_[i], true );
		}
		setActiveFlag( false );
		
		base.release();
	}	
		
	/// <summary>
	/// Presses are accepted only in Wait and are only recorded here; WaitProc acts on them on the
	/// next update. Back on the row path breaks out instead of returning true, so the base class
	/// also receives it.
	/// </summary>
	public override bool sendButtonMessage( InputReceiveParam pParam )
	{
		if( step_ == eStep.Wait ) {
			int	gameObjectId = (int)EUiObject.ScrollView	;
			if(  gameObjectId == pParam.iId_) {	
				// 編成選択.
				switch( (eButtonLocalId)pParam.iLocalId_ ) {
				case eButtonLocalId.Back:
					GameManager.playSe( GameManager.eSeType.SeType_Cancel );
					selectButton_ = (eButtonLocalId)pParam.iLocalId_;
					break;
					
				case eButtonLocalId.Remove:
					GameManager.playSe( GameManager.eSeType.SeType_Cancel );
					selectButton_ = (eButtonLocalId)pParam.iLocalId_;
					return true;
					
				case eButtonLocalId.Item1:
				case eButtonLocalId.Item2:
				case eButtonLocalId.Item3:
				case eButtonLocalId.Item4:
				case eButtonLocalId.Item5:
					GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
					selectButton_ = (eButtonLocalId)pParam.iLocalId_;
					return true;
					
				case eButtonLocalId.ScrollItem:
					selectButton_ = (eButtonLocalId)pParam.iLocalId_;
					// iUserValue_ is the list index that SetupScrollItem stored with SetValue.
					NetItemSelectListId_ = pParam.iUserValue_;
					return true;
				}
			}
			else if( pParam.iId_ == 1 ) {
				switch( (eButtonSystemLocalId)pParam.iLocalId_ ) {
				case eButtonSystemLocalId.Back:
					GameManager.playSe( GameManager.eSeType.SeType_Cancel );
					selectButton_ = eButtonLocalId.Back;
					return true;
				}
			}
		}
		
		return base.sendButtonMessage( pParam );
	}
	
	/// <summary>
	/// Taps on icons go to an empty handler. IsClose lets the owner poll until step_ reaches End.
	/// </summary>
	public override object messageCallback( object message, object[] args ) {
		if( message is UnitIcon.eMessage ) {
			uint		touchObjectId	= (uint)args[ 0 ];
			int			touchId			= (int)touchObjectId;
			
			switch( (UnitIcon.eMessage)message ) {
			case UnitIcon.eMessage.OnTap:
				TouchIconProc( touchId );
				return null;
			case UnitIcon.eMessage.OnLongPress:
				return null;
			}
		}
		
		if( message is screenPub.eSendMessage ) {
			switch( (screenPub.eSendMessage)message ) {
			case screenPub.eSendMessage.Close:
				// Takes effect only once WaitProc runs in the Wait step; during earlier steps the
				// flag just waits.
				ForceClose_ = true;
				return null;
				
			case screenPub.eSendMessage.IsClose:
				return step_ == eStep.End; 
			}
		}
		
		return base.messageCallback( message, args );
	}

	/// <summary>
	/// Row enabling changes only when the phase changes, and each change triggers a scroll refresh
	/// so row colours are redrawn.
	/// </summary>
	private void WaitProc() {
		switch( phase_ ) {
		case ePhase.SelectFormation:
			phase_ = SelectFormationProc();
			if (phase_ == ePhase.SelectItem) {
				SetButtonEnable(true);
			}
			break;
		case ePhase.SelectItem:
			phase_ = SelectItemProc();
			if (phase_ == ePhase.SelectFormation) {
				SetButtonEnable(false);
			}
			break;
		}

		if( ForceClose_ ) {
			step_ = eStep.EndNetInit;
		}
	}

	/// <summary>
	/// Returns the next phase. Back starts the exit but keeps selectButton_ for EndWait. Remove
	/// does nothing in this phase and is cleared; ScrollItem is left untouched.
	/// </summary>
	private ePhase SelectFormationProc() {
		ePhase phase = phase_;
		
		switch( selectButton_ ) {
		case eButtonLocalId.Back:
			step_ = eStep.EndNetInit;
			break;
			
		case eButtonLocalId.Item1:
		case eButtonLocalId.Item2:
		case eButtonLocalId.Item3:
		case eButtonLocalId.Item4:
		case eButtonLocalId.Item5:
			// Item2 (33) - 32 gives slot 1.
			SelectFormId_ = (int)selectButton_ - (int)eButtonLocalId.Item1;
			SetActiveCursor( SelectFormId_ );
			SetHelpMessage(388);
			selectButton_ = eButtonLocalId.None;
			phase = ePhase.SelectItem;
			break;
		
		case eButtonLocalId.Remove:
			selectButton_ = eButtonLocalId.None;
			break;
		}
		
		return phase;
	}

	private void SetButtonEnable(bool enable) {
		buttonEnable_ = enable;
		scrollControll_.RefreshRequest();
	}

	/// <summary>
	/// The argument is not used; the method only requests a refresh.
	/// </summary>
	private void SetListAmount(int no) {
		scrollControll_.RefreshRequest();
	}

	/// <summary>
	/// The icon takes its size and depth from the parent widget, starts with cleared texts, rarity
	/// 0 and the item category, and takes its colour from colorRefWidget.
	/// </summary>
	private UnitIcon CreateIcon(GameObject parent, UIWidget colorRefWidget) {
		UIWidget listIcon = parent.GetComponent<UIWidget>();
		UnitIcon icon = new UnitIcon();
		icon.parentObject = parent;
		addObject(icon, string.Empty);

		icon.colorRefWidget = colorRefWidget;
		icon.setScale(new Vector3(listIcon.width, listIcon.height, 1.0f));
		icon.setDepthVal(listIcon.depth);
		
		icon.SetAppend(DataList.eAppendType.None);
		icon.SetUpperText(string.Empty);
		icon.SetUnderText(string.Empty);
		icon.SetUpperTextCount(0);
		icon.SetUnderTextCount(0);
		icon.SetRarity(0);
		icon.SetAppend(DataList.eAppendType.None);
		icon.SetCategory(DataList.eCategory.Item, false);

		return icon;
	}

	/// <summary>
	/// If two rows share an image_no, the second request returns an id that is already listed, so
	/// that extra reference is released at once. This keeps one reference per id for release().
	/// </summary>
	private uint GetIconImageId(int image_no) {
		string path = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_ItemPng, image_no);
		
		uint id = ResourceManager.requestLoadCache(
				path,
				EResourceDataType.TEXTURE,
				EResourceLocation.OVER_RIDE,
				false);
		if (IconResourceIdList_.Contains(id) == false) {
			IconResourceIdList_.Add(id);
		}
		else {
			ResourceManager.release(id, true);
		}

		return id;
	}

	private void ResetScrollPosition() {
		GameObject gameObject = getManageGameObject( (int)EUiObject.ScrollView );
		UIScrollView scrollView = gameObject.GetComponent<UIScrollView>();

		scrollView.ResetPosition();
		scrollView.UpdatePosition();
		scrollView.UpdateScrollbars();
	}

	/// <summary>
	/// Icon taps do nothing; slot and row selection arrive through sendButtonMessage instead.
	/// </summary>
	private void TouchIconProc(int no) {
	}

	private void TouchListIconProc(int no) {
		DebugLog.Print( "Touch ListIcon : No" + no.ToString() + "\n", DebugLog.Category.ALL );
	}

	/// <summary>
	/// Back returns early without clearing selectButton_, so EndWait can see it. Every other path
	/// clears it at the end, so each press is handled once.
	/// </summary>
	private ePhase SelectItemProc()
	{
		ePhase phase = phase_;
		
		switch( selectButton_ ) {
		case eButtonLocalId.Back:
			step_ = eStep.EndNetInit;
			return phase;
			
		case eButtonLocalId.Remove:
			// Empties the selected slot, then goes back to choosing a slot.
			ItemFormationRemove();
			ReturnFormationSelect();
			phase = ePhase.SelectFormation;
			break;
		
		case eButtonLocalId.Item1:
		case eButtonLocalId.Item2:
		case eButtonLocalId.Item3:
		case eButtonLocalId.Item4:
		case eButtonLocalId.Item5:
			// Clears the old cursor and all filters first, because SetActiveCursor with an index
			// only switches objects on.
			SetActiveCursor( -1 );
			SelectFormId_ = (int)selectButton_ - (int)eButtonLocalId.Item1;
			SetActiveCursor( SelectFormId_ );
			SetHelpMessage( 388 );
			// Remove is enabled only when the newly chosen slot holds an item.
			if( ItemFormationList_[ SelectFormId_ ].slotData == null ) {
				RemoveButtonEnable( false );
			}
			else {
				RemoveButtonEnable( true );
			}
			break;
		
		case eButtonLocalId.ScrollItem:
			// An item already in any slot, the selected one included, is ignored, so each item_id
			// is in at most one slot.
			if ( AlreadyItem(NetItemSelectList_[NetItemSelectListId_].item.item_id) == false) {
				// Clears the slot before refilling it, so the old item's CurrentFormationList_
				// entry and row tag are dropped.
				ItemFormationRemove();

				// リストの情報を1:1に設定.
				ItemData data = NetItemSelectList_[ NetItemSelectListId_ ];
				FormationData formationData = ItemFormationList_[ SelectFormId_ ];
				GameObject iconObject = getManageGameObject( (int)EUiObject.ItemIcon1 + SelectFormId_ );
				Utility.getOrAddComponent<UILoadTexture>(iconObject).SetTexture(GameManager.eDownLoadResourceType.UI_ItemPng, data.item.image_no);

				if( formationData.slotData == null ) {
					formationData.slotData = new INetReqMypages_getAsyncMypageData.SItemFormSlot();
				}
				// Amount is capped at amount_max; amount 12 with max 10 stores 10, which is shown
				// in white, while 3 of 10 would show in red.
				formationData.slotData.amount	= Mathf.Min( data.item.amount, data.item.amount_max );
				formationData.slotData.amount_max	= data.item.amount_max;
				formationData.slotData.image_no	= data.item.image_no;
				formationData.slotData.item_id		= data.item.item_id;
				formationData.slotData.slot_no		= SelectFormId_;
				
				// The slot and CurrentFormationList_ now hold the same object, so a later edit to
				// one shows in the other.
				CurrentFormationList_.Add( formationData.slotData );
				
				UpdateFormation( SelectFormId_ );
				
				scrollControll_.RefreshRequest();
				
				ReturnFormationSelect();
				
				phase = ePhase.SelectFormation;
				GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
			} else {
				DebugLog.Print("Item ID:" + NetItemSelectList_[NetItemSelectListId_].item.item_id + " is already set.\n", DebugLog.Category.ALL);
			}
			break;
		// Also runs on frames with no press. Then selectButton_ is None, and 0 - 32 = -32 never
		// matches a slot index 0 to 4, so the else branch keeps the Remove button in step with the
		// slot.
		default:
			if( ( (int)selectButton_ - (int)eButtonLocalId.Item1 ) == SelectFormId_ ) {
				// 同じカーソル位置を押したら選択キャンセル.
				ReturnFormationSelect();
				
				phase = ePhase.SelectFormation;
			}
			else {
				if( ItemFormationList_[ SelectFormId_ ].slotData == null ) {
					RemoveButtonEnable( false );
				}
				else {
					RemoveButtonEnable( true );
				}
			}
			break;
		}

		selectButton_ = eButtonLocalId.None;
		
		return phase;
	}

	/// <summary>
	/// -1 hides every cursor and filter. For 0 to 4 it shows the cursor on that slot and the
	/// tone-down filter on the other four, but switches nothing off.
	/// </summary>
	private void SetActiveCursor( int no ) {
		for( int i = 0; i < 5; i++ ) {
			if( no == -1 ) {
				// 非表示.
				getManageGameObject( (int)EUiObject.ItemCursor1 + i ).SetActive( false );
				getManageGameObject( (int)EUiObject.Filter1 + i ).SetActive( false );
			}
			else {
				if( i == no ) {
					// カーソル表示.
					getManageGameObject( (int)EUiObject.ItemCursor1 + i ).SetActive( true );
				}
				else {
					// カーソルなしは表示.
					getManageGameObject( (int)EUiObject.Filter1 + i ).SetActive( true );
				}
			}
		}
	}

	/// <summary>
	/// The label is switched on even for an empty slot, with empty text. Three of ten gives
	/// "[ff0000]3[-]".
	/// </summary>
	private void SetFormationAmount( int no ) {
		GameObject raw = getManageGameObject( (int)EUiObject.ItemCount1  + no );
		getManageGameObject( (int)EUiObject.ItemCount1  + no ).SetActive( true );

		if( ItemFormationList_[ no ].slotData != null ){
			int amount		= ItemFormationList_[ no ].slotData.amount;
			int amount_max	= ItemFormationList_[ no ].slotData.amount_max;
			
			if( amount < amount_max ) {
				raw.GetComponent<UILabel>().text = ITEM_NOT_MAX_COLOR + amount.ToString() + "[-]";
			}
			else {
				raw.GetComponent<UILabel>().text = ITEM_MAX_COLOR + amount.ToString() + "[-]";
			}
		}
		else {
			raw.GetComponent<UILabel>().text = string.Empty;
		}
	}

	/// <summary>
	/// The label is switched on only when the slot holds an item.
	/// </summary>
	private void SetFormationName( int no ) {
		GameObject raw = getManageGameObject( (int)EUiObject.ItemName1  + no );

		if( ItemFormationList_[ no ].slotData != null ){
			ulong item_id = ItemFormationList_[ no ].slotData.item_id;
			getManageGameObject( (int)EUiObject.ItemName1  + no ).SetActive( true );
			raw.GetComponent<UILabel>().text = GameManager.getItemIconName( item_id );
		}
		else {
			raw.GetComponent<UILabel>().text = string.Empty;
		}
	}

	/// <summary>
	/// Does nothing while no slot is selected (SelectFormId_ &lt; 0). Only the first matching
	/// CurrentFormationList_ entry and the first tagged row are cleared.
	/// </summary>
	private void ItemFormationRemove() {
		if( SelectFormId_ < 0 ) {
			return;
		}

		// アイテム設定解除.
		GameObject raw = getManageGameObject( (int)EUiObject.ItemIcon1 + SelectFormId_ );
		UITexture rawTex = raw.GetComponent<UITexture>();
		if( rawTex.mainTexture != null ) {
			rawTex.mainTexture = null;
		}
		
		// 情報削除.
		ItemFormationList_[ SelectFormId_ ].slotData = null;

		// 所持数、名前更新.
		SetFormationAmount( SelectFormId_ );
		SetFormationName( SelectFormId_ );

		for( int i = 0; i < CurrentFormationList_.Count; i++ ) {
			if( CurrentFormationList_[ i ].slot_no == SelectFormId_ ) {
				CurrentFormationList_.Remove( CurrentFormationList_[ i ] );
				break;
			}
		}

		getManageGameObject( (int)EUiObject.ItemCount1 + SelectFormId_ ).SetActive( false );
		getManageGameObject( (int)EUiObject.ItemName1 + SelectFormId_ )	.SetActive( false );

		for( int i = 0; i < NetItemSelectList_.Count; i++ ) {
			if( NetItemSelectList_[ i ].formationIndex == SelectFormId_ ) {
				NetItemSelectList_[ i ].formationIndex = -1; 
				break;
			}
		}

		// Refreshes so the freed item's row is drawn selectable again.
		scrollControll_.RefreshRequest();
	}

	private void SetCurrentFormation() {
		// 現在の編成を設定.
		for( int i = 0; i < ItemFormationList_.Count; i++ ) {
			UpdateFormation( i );
		}
	}

	/// <summary>
	/// Tags only the first row with the same item_id. An item whose amount_max &lt;= 0 is not in
	/// the list, so no row gets tagged for it.
	/// </summary>
	private void UpdateFormation( int index ) {
		FormationData data = ItemFormationList_[ index ];

		if( data.slotData == null ) {
			//　非表示化.
			getManageGameObject( (int)EUiObject.ItemCount1 + index ).SetActive( false );
			getManageGameObject( (int)EUiObject.ItemName1 + index )	.SetActive( false );
			return;
		}

		// 個数、名前設定.
		SetFormationAmount( index );
		SetFormationName( index );

		// 番号を埋め込んでおく.
		for( int j = 0; j < NetItemSelectList_.Count; j++ ) {
			if( NetItemSelectList_[ j ].item.item_id == data.slotData.item_id ) {
				NetItemSelectList_[ j ].formationIndex = index; 
				break;
			}
		}
	}

	/// <summary>
	/// If Utility.isSameObject finds no change, no request is made and the next update moves
	/// straight to OutInit. Otherwise the list has exactly five entries in slot order; with only
	/// slot 2 filled, slots 0, 1, 3 and 4 go out with item_id 0 and slot_no equal to their index.
	/// </summary>
	private void EndNetInit() {
		// 何かしら変更があったか.
		if (Utility.isSameObject(CurrentFormationList_, formationListBackup_)) {
			// なにもなかった.
			NetSendFormationList_ = null;
			step_ = eStep.EndNetWait;
			return;
		}

		List<INetReqMypages_getAsyncMypageData.SItemFormSlot> setList = new List<INetReqMypages_getAsyncMypageData.SItemFormSlot>();
		for( int i = 0; i < ItemFormationList_.Count; i++ ) {
			FormationData data = ItemFormationList_[ i ];

			if (data.slotData != null) {
				setList.Add(data.slotData);
			} else {
				INetReqMypages_getAsyncMypageData.SItemFormSlot slotData = new INetReqMypages_getAsyncMypageData.SItemFormSlot();
				slotData.amount	= 0;
				slotData.amount_max	= 0;
				slotData.image_no	= 0;
				slotData.item_id		= 0; 
				slotData.slot_no		= i;
				setList.Add( slotData );
			}
		}

		// From outside, nothing is sent even if the slots changed.
		if( bOutside_ == false ) {
			// 外から来たフラグでなければ保存.
			GameManager.getScreenResident().getIndicator().setDisp( true );
            NetSendFormationList_ = new INetReqBases_setItemForm(setList);
		}
		else {
			NetSendFormationList_ = null;
		}
		step_ = eStep.EndNetWait;
	}

	/// <summary>
	/// True only while a request exists and has not ended.
	/// </summary>
	private bool IsEndNetWait() {
		if( NetSendFormationList_ == null ) {
			return false;
		}

		return ( NetSendFormationList_.isEnd() == false );
	}

	/// <summary>
	/// Items with amount_max &lt;= 0 are left out of the selectable list. Setup registers this
	/// object as the scroll data source.
	/// </summary>
	private void CreateItemList() {
		// リスト作成.
		NetItemSelectList_.Clear();

		for (int i = 0; i < NetItemList_.Count; i++) {
			if( NetItemList_[ i ].amount_max <= 0 ) {
				continue;
			}

			ItemData data = new ItemData();
			data.itemIndex					= i;
			data.item						= NetItemList_[ i ];
						
			NetItemSelectList_.Add(data);
		}

		// 最初に戻るボタンを表示.
		if( NetItemSelectList_.Count != 0 ) {
			setManageObjectVisible((int)EUiObject.BoardBg, true);
			setManageObjectVisible((int)EUiObject.BoardTxt0, true);
			setManageObjectVisible((int)EUiObject.BoardTxt2, true);
			setManageObjectVisible((int)EUiObject.BoardTxt3, true);
			setManageObjectVisible((int)EUiObject.BoardTxt4, true);
		} else {
			setManageObjectVisible((int)EUiObject.BoardBg, false);
			setManageObjectVisible((int)EUiObject.BoardTxt0, false);
			setManageObjectVisible((int)EUiObject.BoardTxt2, false);
			setManageObjectVisible((int)EUiObject.BoardTxt3, false);
			setManageObjectVisible((int)EUiObject.BoardTxt4, false);
		}

		scrollControll_.Setup(this);
		scrollControll_.RefreshRequest();

		GameObject colliderObject = getManageGameObject( (int)EUiObject.ListBoard );
		UIDragScrollView changer = colliderObject.GetComponent<UIDragScrollView>();
		// Same raw-count threshold as in initialize.
		if (NetItemList_.Count <= 3) {
			changer.enabled = false;
		}
	}

	private void SetHelpMessage(int messageId) {
        sendMessageScreen(screenMyPage.eReceiveMessage.HelpMessage, SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, messageId));
	}

	private bool AlreadyItem(UInt64 item_id)
	{
		foreach (FormationData iter in ItemFormationList_) {
			if (iter.slotData != null) {
				if (iter.slotData.item_id == item_id) {
					return true;
				}
			}
		}

		return false;
	}

	private void RemoveButtonEnable( bool flg ){
		UIButton removeButton = getManageGameObject( (int)EUiObject.RemoveButton ).GetComponent<UIButton>();
		removeButton.isEnabled = flg;
	}

	/// <summary>
	/// Copies by position, so entry i of CurrentFormationList_ is assumed to be slot i. More than
	/// five entries would index past ItemFormationList_.
	/// </summary>
	private void UpdateUserItemFormation() {
		for(int i = 0; i < CurrentFormationList_.Count; i++)
		{
			if (ItemFormationList_[i].slotData != null) {
				CurrentFormationList_[i].amount		= ItemFormationList_[i].slotData.amount;
				CurrentFormationList_[i].amount_max	= ItemFormationList_[i].slotData.amount_max;
				CurrentFormationList_[i].image_no	= ItemFormationList_[i].slotData.image_no;
				CurrentFormationList_[i].item_id	= ItemFormationList_[i].slotData.item_id;
				CurrentFormationList_[i].slot_no	= ItemFormationList_[i].slotData.slot_no;
			} else {
				CurrentFormationList_[i].amount		= 0;
				CurrentFormationList_[i].amount_max	= 0;
				CurrentFormationList_[i].image_no	= 0;
				CurrentFormationList_[i].item_id	= 0;
				CurrentFormationList_[i].slot_no	= i;
			}
		}
	}

	private void ReturnFormationSelect() {
		// 編成選択に戻る.
		SetActiveCursor( -1 );
		RemoveButtonEnable( false );
		SetHelpMessage(387);
	}

	/// <summary>
	/// The filtered list length, not NetItemList_.Count.
	/// </summary>
	public int						scrollItemCount		{ get { return NetItemSelectList_.Count; } }
	/// <summary>
	/// The row height is the height of the template board's collider.
	/// </summary>
	public float					scrollCellHeight	{ get { return getManageGameObject((int)EUiObject.ListBoard).GetComponent<BoxCollider>().size.y; } }

	public UIWidget					scrollVisibleWidget	{ get { return getManageGameObject((int)EUiObject.ListParent).GetComponent<UIWidget>(); } }
	public GameObject				scrollItemBase		{ get { return getManageGameObject((int)EUiObject.ListBoard); } }
	/// <summary>
	/// Boards are created on demand; the returned index is the board's position in ItemSelectList_.
	/// Each starts inactive until SetupScrollItem places it.
	/// </summary>
	public int CreateScrollItem()
	{
		int boardIndex = ItemSelectList_.Count;
		ButtonData data = new ButtonData();

		// 親となるボード生成.
		data.board = getManageObject((int)EUiObject.ListBoard, "pos_cra_organization " + boardIndex );
		initializeImmediate(addObject(data.board, data.board.getRootGameObject()));
		Base2DObject board = data.board;
		board.setupManageObjects(szUiBoardObjectName);
		board.setManageObjectVisible((int)EUiBoardObject.POSSETION_MARK, false);

		// GameObject作成.
		GameObject iconObject = board.getManageGameObject((int)EUiBoardObject.ICON);
		// The icon follows the button's tween target, so it darkens together with the row.
		UIWidget colorRefWidget = data.board.getGameObject().GetComponent<UIButton>().tweenTarget.GetComponent<UIWidget>();
		data.icon = CreateIcon(iconObject, colorRefWidget);

		data.board.getGameObject().GetComponent<UIButtonMessage>().localId = (int)eButtonLocalId.ScrollItem;
		data.board.setActiveFlag(false);

		ItemSelectList_.Add(data);
		
		return boardIndex;
	}
	
	/// <summary>
	/// Binds a board to NetItemSelectList_[index]. SetValue(index) is what comes back as
	/// iUserValue_ when the row is pressed.
	/// </summary>
	public void SetupScrollItem(int board, int index ,Vector3 pos)
	{
		ButtonData data = ItemSelectList_[board];
		data.board.getGameObject().transform.localPosition = pos;
		data.itemData = NetItemSelectList_[index];
		INetReqMypages_getAsyncMypageData.SItem item = data.itemData.item;

		Base2DObject obj = data.board;
		string name = GameManager.getItemName(item.item_id);
		obj.getManageGameObject((int)EUiBoardObject.NAME).GetComponent<UILabel>().text			= name;
		name = GameManager.getItemDescription(item.item_id);
		obj.getManageGameObject( (int)EUiBoardObject.DESCRIPTION ).GetComponent<UILabel>().text	= name;
		obj.getManageGameObject((int)EUiBoardObject.DESCRIPTION2).GetComponent<UILabel>().text = string.Empty;
		obj.getManageGameObject( (int)EUiBoardObject.POSSETION_AMOUNT ).GetComponent<UILabel>().text	= objectPubCock.getAllAmountAndMarkText(item.amount);

		int image_no = item.image_no;
		data.icon.SetTexture(GetIconImageId(image_no));

		data.board.getGameObject().GetComponent<UIButtonMessage>().SetValue(index);

		UIButton button = obj.getGameObject().GetComponent<UIButton>();

		// During a plain setup the tween duration is zeroed, so the new colours apply at once; it
		// is restored afterwards. RefreshScrollItem keeps the tween.
		float currentDuration = button.duration;
		// 黒く変化させるのをなしにする.
		if (!refreshFlag_) {
			button.duration = 0.0f;
		}

		// Normal colours only in the SelectItem phase and only for items not in a slot; otherwise
		// all four colours are grey. The row stays pressable, and only its colours change.
		if (buttonEnable_ && data.itemData.formationIndex < 0) {
			button.hover		= ColorDefault_;
			button.pressed		= ColorPress_;
			button.disabledColor = ColorDisable_;
			button.defaultColor	= ColorDefault_;
		}
		else {
			button.hover		= ColorDisable_;
			button.pressed		= ColorDisable_;
			button.disabledColor = ColorDisable_;
			button.defaultColor	= ColorDisable_;
		}

		button.duration = currentDuration;

		data.board.setActiveFlag(true);
	}
	
	public void RefreshScrollItem(int board, int index ,Vector3 pos)
	{
		refreshFlag_ = true;
		SetupScrollItem(board, index, pos);
		refreshFlag_ = false;
	}
	
	public void UnsetScrollItem(int board)
	{
		ButtonData data = ItemSelectList_[board];
		data.board.setActiveFlag(false);
	}
	
	/// <summary>
	/// Fields are nulled after requestDead, so releasing the same board again does nothing.
	/// </summary>
	public void ReleaseScrollItem(int board)
	{
		ButtonData data = ItemSelectList_[board];
		if (data.board != null) {
			data.board.requestDead();
			data.board = null;
		}

		if (data.icon != null) {
			data.icon.requestDead();
			data.icon = null;
		}
	}
	
	/// <summary>
	/// localCorners[0] and [2] are opposite corners; with (-100,-50) and (100,50) the collider gets
	/// centre (0,0) and size (200,100).
	/// </summary>
	public void UpdateWidgetRect(Rect widgetRect)
	{
		GameObject scroll = getManageGameObject((int)EUiObject.ScrollCollider);	
		scroll.SetActive(true);
		Utility.setWidgetRect(scroll, widgetRect);


		UIWidget widget = scroll.GetComponent<UIWidget>();
		BoxCollider collider = scroll.GetComponent<BoxCollider>();
		Vector3[] corners = widget.localCorners;
		collider.center = Vector3.Lerp(corners[0], corners[2], 0.5f);
		collider.size = corners[2] - corners[0];
		widget.autoResizeBoxCollider = true;
		widget.ResizeCollider();
	}

}
