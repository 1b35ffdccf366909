/*
 * Runs a scrollable item-list screen with a per-item detail popup, driven one step per frame by
 * update() through load, intro animation, selection, detail and outro steps. initialize() binds
 * the named UI objects and reads the player's item limit. setupDataList() splits each held item
 * into entries of at most ITEM_MAX_STACK and sorts them. createIconList() turns those entries into
 * the scrolling icon grid. Taps reach messageCallback() and button presses reach
 * sendButtonMessage(); both only record state in fields such as selectItemNum_, selectButton_ and
 * forceClose_, which update() then acts on.
 */
using UnityEngine;
using System.Collections.Generic;

public class objectPubItemSummary : Base2DObject
{
	// ------------------------------
	// constant
	private const float		ICON_SIZE			= 96.0f;
	private const float		ICON_OFFSET			= 5.0f;
	private const int		NUM_ICON_COLUMN		= 5;
	private const int		SCROLL_ACTIVE_NUM	= 20;
	/// <summary>
	/// Largest count shown in one list entry; larger amounts are split across several entries by
	/// setupDataList().
	/// </summary>
	private const int		ITEM_MAX_STACK		= 99;

	static private readonly Vector2 SCROLL_VIEW_LEFT_TOP	= new Vector2( -220.0f, 20.0f );
	/// <summary>
	/// Works out to 20 - 72 = -52, the vertical start offset passed to the data list.
	/// </summary>
	static private readonly float START_OFFSET_Y			= (SCROLL_VIEW_LEFT_TOP.y - 72);
	static private readonly Rect SCROLL_VIEW_USE_RECT		= new Rect( -320.0f, -400.0f, 640.0f, 800.0f );
	static private readonly Vector2 SCROLL_VIEW_POS			= new Vector2( 0.0f, 0.0f );

	/// <summary>
	/// Entry order must match the eUiObject values, because each value is cast to int and used as
	/// an index into the objects built from this array by setupManageObjects().
	/// </summary>
	static private readonly string[] szUiObjectName = new string[]
	{
		"UI_14_craftsman_list",
		"title_cra_list",
		"main_cra_list",
		"scroll_view_cra_listmain",
		"scroll_view_hit_cra_lm",
		"scroll_cra_lm",
		"scroll_bg_cra_lm",
		"scroll_biock_cra_lm",
		"have_cook_lm",
		"UI_14_craftsman_fade",
		"UI_14_craftsman_details",
		"main_cra_details",
		"icn_cra_dm00",
		"txt_cra_dm00",
		"txt_cra_dm01",
		"txt_cra_dm02",
		"txt_cra_listtitle00",
		"txt_cook_lm01",
		"txt_cook_lm02",
		"have_equip_lm",
	};

	// ------------------------------
	// enum
	private enum eButtonLocalId
	{
		None			= 0,
		/// <summary>
		/// Values are compared against the local id of incoming button input in
		/// sendButtonMessage().
		/// </summary>
		Back			= 23,
		Descripsion		= 39,
	}
	private enum eUiObject
	{
		Main = 0,
		AnimPlate,
		AnimParts,
		ScrollView,
		ScrollViewHit,
		ScrollBar,
		ScrollBarBg,
		ScrollBarBlock,
		ItemNum,
		Fade,
		Descripsion,
		AnimDescripsion,
		IconDescripsion,
		TextDescripsionName,
		TextDescripsion,
		TextDescripsion2,
		TextTitle,
		TextItemNum,
		TextItemMax,
		TextCock,
	}
	/// <summary>
	/// Main state of the screen; update() advances it at most one step per call, and the End state
	/// is what the IsClose query reports.
	/// </summary>
	private enum eStep
	{
		LoadInit = 0,
		Load,

		InInit,
		In,

		SelectInit,
		Select,
		Descripsion,

		OutInit,
		Out,

		End,

		NetError,
	}
	/// <summary>
	/// Sub-state for the detail popup, run by descripsionProc(); it rests at End while no popup is
	/// open, so the Wait check in sendButtonMessage() only passes while a popup is open.
	/// </summary>
	private enum eDescripsionStep
	{
		Init = 0,
		FadeInInit,
		FadeInWait,
		AnimInInit,
		AnimInWait,
		Wait,
		AnimOutInit,
		AnimOutWait,
		FadeOutInit,
		FadeOutWait,

		End,
	}

	// ------------------------------
	// class
	public class ItemData
	{
		public uint Id = 0;
		public INetReqMypages_getAsyncMypageData.SItem	Item = null;
		public object	Obj = null;
		public int		amount = 0;
	}

	// ------------------------------
	// member
	private	eButtonLocalId		selectButton_;
	private eStep				step_;

	private UIScrollView		uiScrollView_;
	private DataList				dataList_;
	private UnitIconList		itemIconList_;
	private List<ItemData>		itemDataList_;
	private int					itemNum_;
	private int					itemMax_;
	/// <summary>
	/// Index into itemDataList_ of the tapped entry, or -1 when none; any value of 0 or more moves
	/// the Select step into the detail popup.
	/// </summary>
	private int					selectItemNum_;
	private	eDescripsionStep	descripsionStep_;
	private UnitIcon			descripsionItemIcon_;
	private uint				descripsionItemIconId_;

	/// <summary>
	/// Set by the screen's Close message; it ends the detail popup and, from the Select step,
	/// starts the outro.
	/// </summary>
	private bool		forceClose_;

	/// <summary>
	/// Records which of the three UIPanels (Fade, Descripsion, AnimPlate) were added here, so
	/// release() destroys only those.
	/// </summary>
	private	bool[]			isDestroyPanel_;

	/// <summary>
	/// Prefix put before the item count when it exceeds itemMax_, so the label shows the count in
	/// this color.
	/// </summary>
	private readonly string ITEM_OVER_COLOR = "[ff0000]";

	//-------------------------------------------------------
	public override void initialize()
	{
		base.initialize();

		// manage関連初期化
		setupManageObjects( szUiObjectName );
		setManageObjectVisible( (int)eUiObject.Main, true );
		setManageObjectVisible( (int)eUiObject.Fade, false );
		setManageObjectVisible( (int)eUiObject.Descripsion, false );
		setManageObjectVisible( (int)eUiObject.TextCock, false );

		// パブ倉庫の数取得
		INetReqMypages_getSyncMypageData.SPlayerData pPlayerData = (INetReqMypages_getSyncMypageData.SPlayerData)sendMessageScreen( (object)screenMyPage.eReceiveMessage.GetPlayerData );
		List<INetReqMypages_getAsyncMypageData.SItem> pList = (List<INetReqMypages_getAsyncMypageData.SItem>)sendMessageScreen( (object)screenMyPage.eReceiveMessage.GetItemList );
		// Raw count of held item kinds; setupDataList() later replaces it with the count of split
		// entries.
		itemNum_ = pList.Count;
		itemMax_ = pPlayerData.item_max;

		// アニメ関連
		getManageGameObject( (int)eUiObject.AnimPlate ).animation.Stop();
		getManageGameObject( (int)eUiObject.AnimParts ).animation.Stop();

		// カウント関連
		getManageGameObject((int)eUiObject.TextItemNum).GetComponent<UILabel>().text = "0";
		getManageGameObject((int)eUiObject.TextItemMax).GetComponent<UILabel>().text = "" + itemMax_;

		getManageGameObject((int)eUiObject.TextTitle).GetComponent<UILabel>().text = getMessage( mypageMessage.ELabels.PUB_ITEM_SUMMARY_TITLE );

		// 描画の有効化
		setManageObjectVisible( (int)eUiObject.ItemNum, true );

		// ドラッグエフェクト関連
		getManageGameObject( (int)eUiObject.ScrollViewHit ).GetComponent<UIWidget>().pivot = UIWidget.Pivot.Center;
		UnityEngine.GameObject pScrollView = getManageGameObject( (int)eUiObject.ScrollView );
		uiScrollView_ = pScrollView.GetComponent<UIScrollView>();
		uiScrollView_.dragEffect = UIScrollView.DragEffect.Momentum;
		uiScrollView_.ResetPosition();

		// ボタンエフェクト関連
		getManageGameObject( (int)eUiObject.ScrollBarBg ).GetComponent<UIWidget>().pivot = UIWidget.Pivot.Center;
		getManageGameObject( (int)eUiObject.ScrollBarBlock ).GetComponent<UIWidget>().pivot = UIWidget.Pivot.Center;

		// ポップアップで作ったパネルを削除しないようにする
		isDestroyPanel_ = new bool[3];
		for( int i = 0; i < isDestroyPanel_.Length; ++i ) {
			isDestroyPanel_[ i ] = false;
		}
		if( null == getManageGameObject( (int)eUiObject.Fade ).GetComponent<UIPanel>() ) {
			getManageGameObject( (int)eUiObject.Fade ).AddComponent<UIPanel>().depth = 2;
			isDestroyPanel_[ 0 ] = true;
		}
		if( null == getManageGameObject( (int)eUiObject.Descripsion ).GetComponent<UIPanel>() ) {
			getManageGameObject( (int)eUiObject.Descripsion ).AddComponent<UIPanel>().depth = 3;
			isDestroyPanel_[ 1 ] = true;
		}
		if( null == getManageGameObject( (int)eUiObject.AnimPlate ).GetComponent<UIPanel>() ) {
			getManageGameObject( (int)eUiObject.AnimPlate ).AddComponent<UIPanel>().depth = 4;
			isDestroyPanel_[ 2 ] = true;
		}

		// 内部値初期化
		selectButton_	= eButtonLocalId.None;
		step_			= eStep.LoadInit;
		forceClose_		= false;
		
		itemDataList_			= null;
		descripsionItemIcon_	= null;
		selectItemNum_			= -1;
		// The popup sub-state starts at End so that the Wait check in sendButtonMessage() stays
		// false until a popup opens.
		descripsionStep_		= eDescripsionStep.End;
	}

	public override void _initialize()
	{
		sendMessageScreen( (object)screenMyPage.eReceiveMessage.HelpMessage, getMessage( mypageMessage.ELabels.PUB_ITEM_SUMMARY_GUIDE ) );

		base._initialize();
	}

	/// <summary>
	/// Each case finishes after one transition, so a full cycle takes several frames; a break
	/// before the step change keeps the screen waiting in that step.
	/// </summary>
	public override void update()
	{
		// ステップ更新
		switch( step_ )
		{
		case eStep.LoadInit:
		{
			setupDataList();
			createIconList();

			step_ = eStep.Load;
		} break;

		case eStep.Load:
		{
			// Waits until every icon resource the data list requested has loaded.
			if( false == dataList_.IsResourceLoaded() ) break;

			step_ = eStep.InInit;
		} break;

		case eStep.InInit:
		{
			// アニメ再生
			playInAnimation();

			// 有効化
			setActiveFlag( true );

			uiScrollView_.ResetPosition();

			// The scroll bar is shown only when there are more than SCROLL_ACTIVE_NUM entries;
			// with exactly 20 it stays hidden.
			if( SCROLL_ACTIVE_NUM < itemDataList_.Count )	uiScrollView_.verticalScrollBar.alpha = 1.0f;
			else											uiScrollView_.verticalScrollBar.alpha = 0.0f;

			// スクロールエフェクト大きさ更新
			uiScrollView_.UpdateScrollbars();

			step_ = eStep.In;
		} break;

		case eStep.In:
		{
			if( false == isEndAnimation() ) break;

			step_ = eStep.SelectInit;
		} break;

		case eStep.SelectInit:
		{
			selectInit();

			// shortcutを有効に
			sendMessageScreen( (object)screenMyPage.eReceiveMessage.SetOnceShortcutEnable, screenMyPage.eShortcut.Pub );

			// スクロールエフェクト大きさ更新
			uiScrollView_.UpdateScrollbars();

			step_ = eStep.Select;
		} break;

		case eStep.Select:
		{
			// Called on every frame spent in Select, passing a zero position to the data list.
			if( null != dataList_ ) dataList_.SetScrollPos( Vector2.zero );

			// 閉じてほしい時
			if( true == forceClose_ )
			{
				// A close request has priority over a tap or a button that arrived in the same
				// frame.
				step_ = eStep.OutInit;
			}
			// アイテムが選ばれた時
			else if( true == isItemSelect() )
			{
				// Starting the popup at Init makes descripsionProc() load the tapped item's icon
				// and texts first.
				step_ = eStep.Descripsion;
				descripsionStep_ = eDescripsionStep.Init;
			}
			// ボタンイベント時
			else if( eButtonLocalId.None != selectButton_ )
			{
				// Only Back leaves the screen; Descripsion and any other id is just cleared here.
				switch( selectButton_ ) {
				case eButtonLocalId.Back:
				{
					step_ = eStep.OutInit;
				} break;

				default: {} break;
				}
				selectButton_ = eButtonLocalId.None;
			}
			// イベント無し
			else
			{
				// 入力受付
				break;
			}
		} break;

		case eStep.Descripsion:
		{
			// Stays in this step until the popup has faded out; the selection is then cleared so
			// the same entry can be tapped again.
			if( false == descripsionProc() ) break;

			selectItemNum_ = -1;
			step_ = eStep.Select;
		} break;

		case eStep.OutInit:
		{
			playOutAnimation();

			step_ = eStep.Out;
		} break;

		case eStep.Out:
		{
			if( false == isEndAnimation() ) break;

			// On a forced close the screen ends without switching category; otherwise it asks the
			// pub screen to change to the Cock category first.
			if( true == forceClose_ )
			{
				step_ = eStep.End;
			}
			else
			{
				// Categoryを更新
				sendMessageScreen( (object)screenPub.eReceiveMessage.ChangeCategory, screenPub.eCategory.Cock );
				step_ = eStep.End;
			}
		} break;
		}
	}

	private void selectInit()
	{
		uiScrollView_.ResetPosition();
		uiScrollView_.UpdateScrollbars();
	}

	/// <summary>
	/// Example: an item with amount 250 yields entries of 99, 99 and 52, in that order; an item
	/// with amount 0 or less yields no entry, because the loop runs only while i &gt; 0.
	/// </summary>
	private void setupDataList()
	{
		// データ作成
		itemDataList_ = new List<ItemData>();
		List<INetReqMypages_getAsyncMypageData.SItem> pList = (List<INetReqMypages_getAsyncMypageData.SItem>)sendMessageScreen( (object)screenMyPage.eReceiveMessage.GetItemList );
		foreach( var iData in pList ) {
			for( int i = iData.amount; i > 0; i -= ITEM_MAX_STACK ) {
				ItemData pData = new ItemData();
				pData.Item = iData;

				DataListTemp pTemp = new DataListTemp(
						iData,
						DataList.eFilter.None,
						getFormatMessage( systemMessage.ELabels.ITEM_NUM, (i > ITEM_MAX_STACK) ? ITEM_MAX_STACK : i ),
						getIconItemName( iData.item_id ) );
				pData.Obj = pTemp;
				// Same clamp as the label text above, so each entry's amount matches the number
				// shown on its icon.
				pData.amount = (i > ITEM_MAX_STACK) ? ITEM_MAX_STACK : i;

				itemDataList_.Add( pData );
			}
		}

		// Sorted after splitting, so entries of one item stay together with the fullest stacks
		// first.
		itemDataList_.Sort( SortItemList );

		itemNum_ = itemDataList_.Count;
		// The count shown is the number of split entries, not the total amount; with itemMax_ 30
		// and 31 entries the label gets the color prefix.
		getManageGameObject((int)eUiObject.TextItemNum).GetComponent<UILabel>().text = (itemNum_ > itemMax_) ? (ITEM_OVER_COLOR + itemNum_) : (""+itemNum_);
	}

	/// <summary>
	/// Orders by item_id ascending, then by amount descending; e.g. (id 5, 99) comes before (id 5,
	/// 52), and both come after any id 4.
	/// </summary>
	static private int SortItemList( ItemData a, ItemData b )
	{
		if( a.Item.item_id < b.Item.item_id ) return -1;
		if( a.Item.item_id > b.Item.item_id ) return 1;

		if( a.amount > b.amount )return -1;
		if( a.amount < b.amount )return 1;

		return 0;
	}

	private void createIconList()
	{
		// The array keeps the order of itemDataList_, so an icon's position in the data list is
		// also the index used by descripsionInit().
		DataListTemp[] create = new DataListTemp[ itemDataList_.Count ];
		for( int i = 0; i < itemDataList_.Count; ++i )
		{
			create[ i ] = (DataListTemp)itemDataList_[ i ].Obj;
		}

		dataList_ = new DataList();
		Rect just = SCROLL_VIEW_USE_RECT;
		// Keeps the top edge at 400 and moves the bottom edge down past -400 by the
		// screen-dependent scale size, letting the list area stretch on taller screens.
		just.yMin = just.yMax - (SCROLL_VIEW_USE_RECT.height + SystemManager.GetScreenHeightScaleSize());
		dataList_.SetupInfoSummary( getManageGameObject( (int)eUiObject.ScrollView ), START_OFFSET_Y, just, true );
		dataList_.SetDataList( create, 10 );
		dataList_.SetScrollViewAndCollider( getManageGameObject( (int)eUiObject.ScrollView ), getManageGameObject( (int)eUiObject.ScrollViewHit ), SCROLL_VIEW_POS, 7 );

		itemIconList_ = new UnitIconList();
		itemIconList_.setParent( getManageGameObject( (int)eUiObject.ScrollView ) );
		itemIconList_.Setup( dataList_, new Vector2( ICON_SIZE, ICON_SIZE ) );
		itemIconList_.SetupInput( true, false );
		// Registered as a child object, so it is updated and released with this screen.
		addObject( itemIconList_, "UI_00" );
	}

	/// <summary>
	/// Advances the popup one sub-step per call and returns true only once the sub-state is End;
	/// each animation must finish before the next one starts, so the fade and the details panel
	/// never play at the same time.
	/// </summary>
	private bool descripsionProc()
	{
		switch( descripsionStep_ )
		{
			case eDescripsionStep.Init:
			{
				descripsionInit();

				descripsionStep_ = eDescripsionStep.FadeInInit;
			} break;

			case eDescripsionStep.FadeInInit:
			{
				getManageGameObject( (int)eUiObject.Fade ).animation.Play( "ui_14_cra_fade_in" );

				descripsionStep_ = eDescripsionStep.FadeInWait;
			} break;

			case eDescripsionStep.FadeInWait:
			{
				if( getManageGameObject( (int)eUiObject.Fade ).animation.isPlaying ) {
					break;
				}

				descripsionStep_ = eDescripsionStep.AnimInInit;
			} break;

			case eDescripsionStep.AnimInInit:
			{
				getManageGameObject( (int)eUiObject.AnimDescripsion ).animation.Play( "ui_14_cra_details_in" );
				descripsionStep_ = eDescripsionStep.AnimInWait;
			} break;

			case eDescripsionStep.AnimInWait:
			{
				if( getManageGameObject( (int)eUiObject.AnimDescripsion ).animation.isPlaying ) {
					break;
				}

				descripsionStep_ = eDescripsionStep.Wait;
			} break;

			case eDescripsionStep.Wait:
			{
				// The popup stays open until a close request or any recorded button; clearing
				// selectButton_ below means Back only closes the popup and does not also leave the
				// screen.
				if( false == isDescripsionEnd() ) break;

				descripsionStep_ = eDescripsionStep.AnimOutInit;
				selectButton_ = eButtonLocalId.None;
			} break;

			case eDescripsionStep.AnimOutInit:
			{
				getManageGameObject( (int)eUiObject.AnimDescripsion ).animation.Play( "ui_14_cra_details_out" );

				descripsionStep_ = eDescripsionStep.AnimOutWait;
			} break;

			case eDescripsionStep.AnimOutWait:
			{
				if( getManageGameObject( (int)eUiObject.AnimDescripsion ).animation.isPlaying ) {
					break;
				}

				descripsionStep_ = eDescripsionStep.FadeOutInit;
			} break;

			case eDescripsionStep.FadeOutInit:
			{
				getManageGameObject( (int)eUiObject.Fade ).animation.Play( "ui_14_cra_fade_out" );

				descripsionStep_ = eDescripsionStep.FadeOutWait;
			} break;

			case eDescripsionStep.FadeOutWait:
			{
				if( getManageGameObject( (int)eUiObject.Fade ).animation.isPlaying ) {
					break;
				}

				// Hidden only after the fade-out has finished, so the out animations are seen.
				setManageObjectVisible( (int)eUiObject.Descripsion, false );
				setManageObjectVisible( (int)eUiObject.Fade, false );

				descripsionStep_ = eDescripsionStep.End;
			} break;

			case eDescripsionStep.End:
			{
				return true;
			}
		}
		
		return false;
	}

	/// <summary>
	/// Frees any icon and cached texture left from an earlier popup before loading the one for
	/// selectItemNum_, so only one popup icon is held at a time.
	/// </summary>
	private void descripsionInit()
	{
		if( null != descripsionItemIcon_ )
		{
			descripsionItemIcon_.requestDead();
			ResourceManager.release( descripsionItemIconId_, true );
			descripsionItemIcon_ = null;
		}

		setManageObjectVisible( (int)eUiObject.Fade, true );
		setManageObjectVisible( (int)eUiObject.Descripsion, true );
		
		// The texture is chosen by the entry's image_no, while the name and description below are
		// looked up by item_id.
		string fileName = GameManager.getDownLoadResourceName( GameManager.eDownLoadResourceType.UI_ItemPng, itemDataList_[ selectItemNum_ ].Item.image_no );
		descripsionItemIconId_ = ResourceManager.requestLoadCache( fileName, EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE, false );
		descripsionItemIcon_ = createItemIcon( getManageGameObject( (int)eUiObject.IconDescripsion ), descripsionItemIconId_ );

		getManageGameObject( (int)eUiObject.TextDescripsionName  ).GetComponent<UILabel>().text = getItemName( itemDataList_[ selectItemNum_ ].Item.item_id );
		getManageGameObject( (int)eUiObject.TextDescripsion ).GetComponent<UILabel>().text = getItemDescription( itemDataList_[ selectItemNum_ ].Item.item_id );
		getManageGameObject( (int)eUiObject.TextDescripsion2 ).GetComponent<UILabel>().text = "";
	}

	/// <summary>
	/// Checked only in the Wait sub-step, so input during the popup's fade and slide animations
	/// does not end it early.
	/// </summary>
	private bool isDescripsionEnd()
	{
		if( true == forceClose_ ) return true;
		if( eButtonLocalId.None != selectButton_ ) return true;

		return false;
	}

	/// <summary>
	/// Builds a plain icon with no text, mark or filter, sized to the parent widget's width and
	/// height and drawn at its depth, so it fills the placeholder in the layout.
	/// </summary>
	private UnitIcon createItemIcon( GameObject parent, uint resourceId )
	{
		UIWidget pWidget = parent.GetComponent<UIWidget>();
		UnitIcon pCtrl = new UnitIcon();
		pCtrl.parentObject = parent;
		addObject( pCtrl, string.Empty );
		pCtrl.SetTexture( resourceId );
		pCtrl.SetCategory( DataList.eCategory.Item, false );
		pCtrl.SetAppend( DataList.eAppendType.None );
		pCtrl.SetFilter( DataList.eFilter.None );
		pCtrl.SetMark( DataList.eMarkType.None );
		pCtrl.SetUpperText( string.Empty );
		pCtrl.SetUnderText( string.Empty );
		pCtrl.SetNewText( string.Empty );
		pCtrl.setScale( new Vector3( pWidget.width,	pWidget.height,	1.0f ) );
		pCtrl.setDepthVal( pWidget.depth );

		return pCtrl;
	}

	private bool isItemSelect()
	{
		return ( -1 < selectItemNum_ );
	}
	private void playInAnimation()
	{
		getManageGameObject( (int)eUiObject.AnimPlate ).animation.Play( "ui_13_bh_title_in" );
		getManageGameObject( (int)eUiObject.AnimParts ).animation.Play( "ui_13_bh_parts_in" );
	}
	private void playOutAnimation()
	{
		getManageGameObject( (int)eUiObject.AnimPlate ).animation.Play( "ui_13_bh_title_out" );
		getManageGameObject( (int)eUiObject.AnimParts ).animation.Play( "ui_13_bh_parts_out" );
	}
	/// <summary>
	/// True only when neither the plate nor the parts animation is still playing.
	/// </summary>
	private bool isEndAnimation()
	{
		if( getManageGameObject( (int)eUiObject.AnimPlate ).animation.isPlaying ) return false;
		if( getManageGameObject( (int)eUiObject.AnimParts ).animation.isPlaying ) return false;

		return true;
	}

	private string getMessage( mypageMessage.ELabels label )
	{
		return SystemManager.getMessageManager().getMessage( EResourceMessage.START_AUTO, (int)label );
	}
	private string getFormatMessage( mypageMessage.ELabels label, params object[] args )
	{
		return SystemManager.getMessageManager().getFormatMessage( EResourceMessage.START_AUTO, (int)label, args );
	}
	private string getFormatMessage( systemMessage.ELabels label, params object[] args )
	{
		return SystemManager.getMessageManager().getFormatMessage( EResourceMessage.SYSTEM, (int)label, args );
	}
	
	// アイテム名取得
	private string getItemName( ulong itemId)
	{
		return GameManager.getItemName( itemId );
	}
	
	// アイテムアイコン名取得
	private string getIconItemName( ulong itemId)
	{
		return GameManager.getItemIconName( itemId );
	}
	
	// アイテム説明文取得
	private string getItemDescription( ulong itemId)
	{
		return GameManager.getItemDescription( itemId );
	}
	
	//---- ボタン入力
	public override bool sendButtonMessage( InputReceiveParam pParam )
	{
		// Input is taken only in the Select step or while the popup is waiting; at other times it
		// goes to the base class.
		if( ( eStep.Select == step_ ) || ( eDescripsionStep.Wait == descripsionStep_ ) ) {
			// An iId_ of 6 is read as one of this screen's own buttons, and 1 as a system button
			// whose Back is treated like the local Back.
			if( 6 == pParam.iId_ ) {
				eButtonLocalId idButton = (eButtonLocalId)pParam.iLocalId_;
				switch( idButton )
				{
					case eButtonLocalId.Back:
					{
						selectButton_ = eButtonLocalId.Back;
						
						// セ・キャンセル選択音を出す
						GameManager.playSe(GameManager.eSeType.SeType_Cancel);
						return true;
					}
					
					case eButtonLocalId.Descripsion:
					{
						selectButton_ = eButtonLocalId.Descripsion;

						// セ・キャンセル選択音を出す
						GameManager.playSe(GameManager.eSeType.SeType_Cancel);
						return true;
					}
				}
			} else
			if( 1 == pParam.iId_ ) {
				// Recognised ids return true right away; anything unmatched falls through to the
				// base class.
				eButtonSystemLocalId systemIdButton = (eButtonSystemLocalId)pParam.iLocalId_;
				switch( systemIdButton )
				{
					case eButtonSystemLocalId.Back:
					{
						selectButton_ = eButtonLocalId.Back;
						
						// セ・キャンセル選択音を出す
						GameManager.playSe(GameManager.eSeType.SeType_Cancel);
						return true;
					}
				}
			}
		}
		
		return base.sendButtonMessage( pParam );
	}
	
	/// <summary>
	/// Icon taps only record the tapped index, and the Close message only sets forceClose_;
	/// update() acts on both on a later frame.
	/// </summary>
	public override object messageCallback( object message, object[] args )
	{
		// アイコン系
		if( message is UnitIcon.eMessage )
		{
			switch( (UnitIcon.eMessage)message )
			{
				case UnitIcon.eMessage.OnTap:
				{
					// Arguments whose type check fails are logged, and the message then goes on to
					// the base class.
					if( false == Utility.typeCheck( args, typeof(uint) ) ) {
						DebugLog.PrintError( "argument error", DebugLog.Category.ALL );
						break;
					}

					uint num = (uint)args[ 0 ];
					DebugLog.Print( "OnTap ID(" + num + ")", DebugLog.Category.ALL );
					// Taps outside the Select step are ignored, so a tap during the popup or an
					// animation cannot change the selected entry.
					if( eStep.Select == step_ ) {
						selectItemNum_ = (int)num;
						GameManager.playSe( GameManager.eSeType.SeType_StartNormal );
					}

					return null;
				}

				case UnitIcon.eMessage.OnLongPress:
				{
					if( false == Utility.typeCheck( args, typeof(uint) ) ) {
						DebugLog.PrintError( "argument error", DebugLog.Category.ALL );
						break;
					}

					uint num = (uint)args[ 0 ];
					DebugLog.Print( "OnLongPress ID(" + num + ")", DebugLog.Category.ALL );
					GameManager.playSe( GameManager.eSeType.SeType_StartNormal );

					return null;
				}
			}
		}
		else if( message is screenPub.eSendMessage )
		{
			switch( (screenPub.eSendMessage)message )
			{
				case screenPub.eSendMessage.Close:
				{
					forceClose_ = true;
					return null;
				}

				case screenPub.eSendMessage.IsClose:
				{
					// Lets the owning screen poll whether the outro has finished.
					return step_ == eStep.End;
				}
			}
		}

		return base.messageCallback( message, args );
	}
	
	/// <summary>
	/// Frees the data list, the entry data and any popup icon with its cached texture, then hides
	/// the main object and destroys only the panels initialize() added.
	/// </summary>
	public override void release()
	{
		if( null != dataList_ )
		{
			dataList_.AllRelease( true );
			dataList_ = null;
		}

		if( null != itemDataList_ )
		{
			itemDataList_.Clear();
			itemDataList_ = null;
		}

		if( null != descripsionItemIcon_ )
		{
			descripsionItemIcon_.requestDead();
			ResourceManager.release( descripsionItemIconId_, true );
			descripsionItemIcon_ = null;
		}
		
		setManageObjectVisible( (int)eUiObject.Main, false );

		// ポップアップで作ったパネルを削除する
		if( isDestroyPanel_[ 0 ] ) {
			Object.Destroy( getManageGameObject( (int)eUiObject.Fade ).GetComponent<UIPanel>() );
		}
		if( isDestroyPanel_[ 1 ] ) {
			Object.Destroy( getManageGameObject( (int)eUiObject.Descripsion ).GetComponent<UIPanel>() );
		}
		if( isDestroyPanel_[ 2 ] ) {
			Object.Destroy( getManageGameObject( (int)eUiObject.AnimPlate ).GetComponent<UIPanel>() );
		}
			
		base.release();
	}
}
