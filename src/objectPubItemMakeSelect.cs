/*
 * Drives a panel that lists every recipe in the pig data's chemist item list, greys out those
 * whose materials or hawk cost can't be met, and lets the player pick one to open an
 * objectPubItemMake child. update runs a step machine: load, intro animation, selection, the
 * child's session, outro, then an optional network commit. Each finished session is applied at
 * once to the shared item list on the client and summed per recipe in MakedNum, and all sums go to
 * the server in one makeItems request when the panel closes. On error or cancel the backed-up item
 * list and hawk value are handed back to the screen. The ScrollControll callbacks bind reusable
 * scroll boards to recipe indices.
 */
using System.Collections.Generic;
using UnityEngine;

public class objectPubItemMakeSelect : Base2DObject
														, ScrollControll< int >.IScrollData{
	const int SCROLL_ACTIVE_NUM = 4;
	const int ITEM_INTERVAL = 5;
	/// <summary>
	/// Stack size used by getItemNum: an amount takes one slot for every started 99.
	/// </summary>
	const int ITEM_MAX_STACK = 99;

	/// <summary>
	/// One entry per scroll board, indexed by the board number ScrollControll passes in, not by
	/// recipe index.
	/// </summary>
	List< MakeItemData > makeItemDataList_ = new List< MakeItemData >();

	private eButtonLocalId	selectButton_ = eButtonLocalId.None;
	private eStep step_ = eStep.LoadInit;
	private UIScrollView uiScrollView_;

	/// <summary>
	/// Holds the recipes in chemist.itemList; index i there lines up with
	/// makeItemPossessionDataList_[i] and with the scroll item index.
	/// </summary>
	private INetReqBases_powerUp.SBase	pigData_ = null;
	/// <summary>
	/// Slot count from getItemNum, compared with itemMax_ to turn the count label red.
	/// </summary>
	private int itemNum_;
	private int itemMax_;
	private int itemSizeY_;
	/// <summary>
	/// -1 means no recipe is selected; isMaking tests this, and sendButtonMessage sets it from the
	/// pressed board's user value.
	/// </summary>
	private int selectItemNum_ = -1;

	private objectPubItemMake objectItemMake_ = null;
	private uint objectItemMakeId_;

	/// <summary>
	/// Per-recipe counts and flags, filled by setupItemList and changed client side by
	/// addMakedItem.
	/// </summary>
	private MakeItemPossessionData[] makeItemPossessionDataList_;

	private INetReqBases_makeItems netMakeItems_ = null;
	/// <summary>
	/// The item list object returned by the screen, edited in place as sessions finish, so other
	/// readers of that list see the client-side counts.
	/// </summary>
	private List< INetReqMypages_getAsyncMypageData.SItem > tempItemList_ = null;
	/// <summary>
	/// Copy taken before any change, so a failed or canceled request can hand the old list back to
	/// the screen; hawkSpritBackup_ does the same for the hawk value.
	/// </summary>
	private List< INetReqMypages_getAsyncMypageData.SItem > itemListBackup_ = null;
	private int hawkSpritBackup_;
	/// <summary>
	/// Set once any session made at least one item; it routes closing through NetInit so the totals
	/// are sent.
	/// </summary>
	private bool isMaked_ = false;
	/// <summary>
	/// Set by the Close message; the step machine then skips the category change and ends after the
	/// current step.
	/// </summary>
	private bool forceClose_ = false;

	private const string item_OVER_COLOR = "[ff0000]";
	private ScrollControll< int >	scrollControll_ = null;

	/// <summary>
	/// Scratch state overwritten by every CheckMakeItem call, so after UpdateItemList it holds the
	/// last recipe checked.
	/// </summary>
	private int maxMaterial_;
	private int[] materialPossessionNumList_;
	private bool[] isShortMaterialList_;
	public INetReqBases_powerUp.SChemistItem makeItemInfo_;

	List< INetReqMypages_getAsyncMypageData.SItem > itemDataList_ = null;

	/// <summary>
	/// setupManageObjects registers these by position, and getManageGameObject is called with
	/// eUiObject values, so both lists must keep the same order.
	/// </summary>
	static readonly string[] szUiObjectName = {
		"UI_14_craftsman_choice",
		"title_cra_choice",
		"main_cra_choice",
		"scroll_view_cra_chomain",
		"scroll_view_hit_cra_cm",
		"scroll_cra_cm",
		"scroll_bg_cra_cm",
		"scroll_biock_cra_cm",
		"pos_cra_choice",
		"have_cook_cm",
		"txt_cra_chotitle00",
		"txt_cook_cm01",
		"txt_cook_cm02",
		"have_equip_cm",
		"choice_area",
	};

	/// <summary>
	/// Matched against pParam.iLocalId_ in sendButtonMessage.
	/// </summary>
	private enum eButtonLocalId : int {
		None = 0,
		Back = 24,
		Item = 38,
	};

	private enum eStep : int {
		LoadInit = 0,
		Load,
		InInit,
		In,
		SelectInit,
		Select,
		MakeItemInit,
		MakeItem,
		MakeItemEnd,
		OutInit,
		Out,
		NetInit,
		NetWait,
		End,
		NetError,
	};

	private enum eUiObject : int {
		Main = 0,
		AnimPlate,
		AnimParts,
		ScrollView,
		ScrollViewHit,
		ScrollBar,
		ScrollBarBg,
		ScrollBarBlock,
		ItemObject,
		ItemNum,
		TextTitle,
		TextItemNum,
		TextItemMax,
		TextEquip,
		ChoiceArea,
	};

	/// <summary>
	/// Registered on each board by CreateScrollItem and read with eUiItemObject values, so the
	/// order must match that enum.
	/// </summary>
	static readonly string[] szUiItemObject = {
		"icn_cra_cm00",
		"txt_cra_cm00",
		"txt_cra_cm01",
		"txt_cra_cm02",
		"txt_cra_cm03",
		"txt_cra_cm04",
	};

	private enum eUiItemObject : int {
		Icon = 0,
		ItemName,
		Mark,
		PossessionNum,
		Descripsion,
		Descripsion2,
	};

	/// <summary>
	/// Num is the shown possession count, MakedNum the total made this visit that networkInitialize
	/// sends, and MakeFlag the result of CheckMakeItem, true when the recipe can't be made.
	/// </summary>
	private class MakeItemPossessionData {
		public int Num;
		public int MakedNum;
		public bool MakeFlag;
	};

	/// <summary>
	/// ResourceId is the texture cache handle loaded by SetupScrollItem and released by
	/// UnsetScrollItem or ReleaseScrollItem; 0 means none is held.
	/// </summary>
	struct MakeItemData {
		public uint							ResourceId;
		public Base2DObject					Obj;
		public UnitIcon						Icon;
	};

	public override void initialize() {
		base.initialize();
		setupManageObjects( szUiObjectName );

		// Made active while the UI is set up and made inactive again at the end, so nothing shows
		// until InInit plays the intro.
		setActiveFlag( true );
		setManageObjectVisible( (int)eUiObject.Main , true );

		// A result that is not this list type becomes null through the as cast.
		tempItemList_ = sendMessageScreen(screenMyPage.eReceiveMessage.GetItemList) as List< INetReqMypages_getAsyncMypageData.SItem >;
		itemListBackup_ = Utility.objectClone(tempItemList_);

		INetReqMypages_getSyncMypageData.SPlayerData playerData = (INetReqMypages_getSyncMypageData.SPlayerData)sendMessageScreen(screenMyPage.eReceiveMessage.GetPlayerData);
		pigData_ = sendMessageScreen( screenMyPage.eReceiveMessage.GetPigData ) as INetReqBases_powerUp.SBase;

		// Needs tempItemList_, so it runs after the list is fetched.
		itemNum_ = getItemNum();
		itemMax_ = playerData.item_max;
		hawkSpritBackup_ = playerData.hawk_sprit;

		// Stopping both animations lets the first playInAnimation start from the beginning.
		getManageGameObject( (int)eUiObject.AnimPlate ).animation.Stop();
		getManageGameObject( (int)eUiObject.AnimParts ).animation.Stop();
		// Over capacity the number is prefixed with the red color code, e.g. 102 slots against a
		// max of 100 shows red 102.
		getManageGameObject( (int)eUiObject.TextItemNum ).GetComponent<UILabel>().text =
			itemNum_ > itemMax_ ? item_OVER_COLOR + itemNum_ : string.Empty + itemNum_;
		getManageGameObject( (int)eUiObject.TextItemMax ).GetComponent<UILabel>().text = string.Empty + itemMax_;
		getManageGameObject( (int)eUiObject.TextTitle ).GetComponent<UILabel>().text = getMessage( mypageMessage.ELabels.PUB_ITEM_MAKE_SELECT_TITLE );
		setManageObjectVisible( (int)eUiObject.TextEquip , false );
		setManageObjectVisible( (int)eUiObject.ItemNum, true );

		scrollControll_ = new ScrollControll< int >();

		// 装備中Topのサイズ調整
		UIWidget have_equip_cm = getManageGameObject( (int)eUiObject.ChoiceArea ).GetComponent<UIWidget>();
		// The width is set to twice the screen width and the height is kept.
		have_equip_cm.SetDimensions( ((int)SystemManager.getScreenWidth()) * 2, have_equip_cm.height );

		// ScrollViewの位置と大きさ調整
		UnityEngine.GameObject scrollView = getManageGameObject( (int)eUiObject.ScrollViewHit );
		scrollView.GetComponent<UIWidget>().pivot = UIWidget.Pivot.Center;
		scrollView.transform.localPosition = new Vector3( scrollView.transform.localPosition.x, -180.0f );

		// ScrollView
		UnityEngine.GameObject tempGameObject = getManageGameObject( (int)eUiObject.ScrollView );
		uiScrollView_ = tempGameObject.GetComponent<UIScrollView>();
		uiScrollView_.dragEffect = UIScrollView.DragEffect.Momentum;
		uiScrollView_.ResetPosition();
		uiScrollView_.ResetScroll();
		
		getManageGameObject( (int)eUiObject.ScrollBarBg ).GetComponent<UIWidget>().pivot = UIWidget.Pivot.Center;
		getManageGameObject( (int)eUiObject.ScrollBarBlock ).GetComponent<UIWidget>().pivot = UIWidget.Pivot.Center;
		// The drag component is added only once, so items built from this template pass drags on
		// to the scroll view.
		if ( getManageGameObject( ( int )eUiObject.ItemObject ).GetComponent<UIDragScrollView>() == null ) {
			getManageGameObject( ( int )eUiObject.ItemObject ).AddComponent<UIDragScrollView>();
		}

		// Resets all per-visit state, so a reused instance starts again from LoadInit with no
		// selection, no crafted items and no pending close.
		selectButton_ = eButtonLocalId.None;
		step_ = eStep.LoadInit;
		forceClose_ = false;
		isMaked_ = false;
		selectItemNum_ = -1;

		objectItemMake_ = null;
		netMakeItems_ = null;

		setActiveFlag( false );
		// Gets a fresh instance here; CheckMakeItem replaces it with the recipe it checks.
		makeItemInfo_ = new INetReqBases_powerUp.SChemistItem();
	}

	public override void _initialize() {
		// Shows the selection guide text before the base initialization runs.
		sendMessageScreen( screenMyPage.eReceiveMessage.HelpMessage, getMessage( mypageMessage.ELabels.PUB_ITEM_MAKE_SELECT_GUIDE ) );
		base._initialize();
	}

	public override void update() {
		// Most steps do one thing and advance; the In, MakeItem, MakeItemEnd, Out and NetWait
		// steps stay put until their animation, child or request finishes.
		switch( step_ ) {
			case eStep.LoadInit:
				setupItemList();
				step_ = eStep.Load;
				break;

			case eStep.Load:
				step_ = eStep.InInit;
				break;

			case eStep.InInit:
				playInAnimation();
				setActiveFlag( true );
				uiScrollView_.ResetPosition();
				step_ = eStep.In;
				break;

			case eStep.In:
				if( isEndAnimation() == false ) break;
				step_ = eStep.SelectInit;
				break;

			case eStep.SelectInit:
				// Called again each time selection resumes, including after returning from a
				// crafting session.
				sendMessageScreen( screenMyPage.eReceiveMessage.SetOnceShortcutEnable, screenMyPage.eShortcut.Pub );
				if (null != uiScrollView_)
				{
					// ScrollViewの表示位置更新
					uiScrollView_.UpdateScrollbars();
				}
				step_ = eStep.Select;
				break;

			// Leaves selection on a Close message or on any pressed button; the Out step later
			// tells Back from Item by selectItemNum_.
			case eStep.Select:
				if (forceClose_) {
					step_ = eStep.OutInit;
					break;
				}
				if( selectButton_ == eButtonLocalId.None ) break;
				step_ = eStep.OutInit;
				break;

			case eStep.MakeItemInit:
				// Hides the list while the crafting child is open; the non-forced branch of
				// MakeItem shows it again.
				setManageObjectVisible( (int)eUiObject.Main , false );
				makeItemInit();
				step_ = eStep.MakeItem;
				break;

			case eStep.MakeItem:
				// Polls the child every frame until it reports closed, then reads its result in
				// makeItemEnd before the child is dropped.
				if( (bool)objectItemMake_.messageCallback( screenPub.eSendMessage.IsClose, null ) == false ) break;
				makeItemEnd();
				// Clears the selection so the Out step after a later Back isn't taken as a new
				// recipe pick.
				selectItemNum_ = -1;
				selectButton_ = eButtonLocalId.None;
				// On a forced close the list is not shown again; crafted items still go through
				// NetInit so they are sent.
				if (forceClose_) {
					if (isMaked_) {
						step_ = eStep.NetInit;
					} else {
						step_ = eStep.End;
					}
				} else {
					setManageObjectVisible( (int)eUiObject.Main , true );
					sendMessageScreen( screenMyPage.eReceiveMessage.HelpMessage, getMessage( mypageMessage.ELabels.PUB_ITEM_MAKE_SELECT_GUIDE ) );
					playInAnimation();
					step_ = eStep.MakeItemEnd;
				}
				break;

			case eStep.MakeItemEnd:
				if( isEndAnimation() == false ) break;
				step_ = eStep.SelectInit;
				break;

			case eStep.OutInit:
				playOutAnimation();
				step_ = eStep.Out;
				break;

			case eStep.Out:
				if( isEndAnimation() == false ) break;
				// Out handles three exits: a picked recipe opens the child, any crafted items are
				// committed, and a forced close ends quietly.
				if( isMaking() ) {
					step_ = eStep.MakeItemInit;
				} else if( isMaked_ ) {
					step_ = eStep.NetInit;
				} else if (forceClose_) {
					step_ = eStep.End;
				} else {
					// A plain Back with nothing made switches the pub screen to the Cock category
					// without any request.
					sendMessageScreen( screenPub.eReceiveMessage.ChangeCategory, screenPub.eCategory.Cock);
					step_ = eStep.End;
				}
				break;

			case eStep.NetInit:
				networkInitialize();
				step_ = eStep.NetWait;
				break;

			case eStep.NetWait:
				// Waits for the request created by networkInitialize; the indicator shown there is
				// hidden once it ends, whatever the outcome.
				if( netMakeItems_.isEnd() == false ) break;
				GameManager.getScreenResident().getIndicator().setDisp( false );
				// On failure the client-side changes are undone by handing back the list and hawk
				// value saved in initialize.
				if( netMakeItems_.isError() || netMakeItems_.isCanceled() ) {
					sendMessageScreen( screenMyPage.eReceiveMessage.SetItemList, itemListBackup_);
					sendMessageScreen( screenMyPage.eReceiveMessage.SetParameterHawk, hawkSpritBackup_ );
					if (!forceClose_) {
						sendMessageScreen( screenPub.eReceiveMessage.ChangeCategory, screenPub.eCategory.Cock);
					}
					step_ = eStep.End;
				} else {
					// On success the server's item data replaces the client-side guesses.
					networkEnd();
					if (!forceClose_) {
						sendMessageScreen( screenPub.eReceiveMessage.ChangeCategory, screenPub.eCategory.Cock);
					}
					step_ = eStep.End;
				}
				break;

			case eStep.End:
				break;

			case eStep.NetError:
				break;
		}
		scrollControll_.Update();
	}

	private void setupItemList() {
		// Builds one possession entry per recipe; with no recipe list the array stays unset and
		// the item template is hidden.
		List<INetReqBases_powerUp.SChemistItem> itemList = pigData_.chemist.itemList;
		int num = 0;
		if( itemList != null ) {
			num = itemList.Count;
			makeItemPossessionDataList_ = new MakeItemPossessionData[ num ];
			for( int i = 0 ; i < num ; ++i ) {
				makeItemPossessionDataList_[ i ] = new MakeItemPossessionData();
				makeItemPossessionDataList_[ i ].Num = getItemPossessionNum( itemList[ i ].item_id );
				makeItemPossessionDataList_[ i ].MakedNum = 0;
				// Reads tempItemList_ and the screen's hawk value, so the flag reflects counts at
				// load time.
				bool isShort = CheckMakeItem(i);
				makeItemPossessionDataList_[ i ].MakeFlag = isShort;
			}
		} else {
			DebugLog.PrintError( "No MakeItemList", DebugLog.Category.ALL );
			setManageObjectVisible( (int)eUiObject.ItemObject, false );
		}

		// Hands this object to ScrollControll as the data source, which then calls back into the
		// IScrollData members below.
		scrollControll_.Setup( this );
	}

	private void makeItemInit() {
		// selectItemNum_ indexes the recipe list and was set from the pressed board's value.
		int itemPossessionNum = getItemPossessionNum( pigData_.chemist.itemList[ selectItemNum_ ].item_id );
		objectItemMake_ = new objectPubItemMake( itemNum_, itemMax_, itemPossessionNum, pigData_.chemist.itemList[ selectItemNum_ ], tempItemList_ );
		objectItemMakeId_ = addObject( objectItemMake_, getRootGameObject() );

		// Initialized immediately so the child is ready before the MakeItem step polls it on the
		// next update.
		initializeImmediate( objectItemMakeId_ );
	}

	private void makeItemEnd(){
		// A session that made nothing leaves isMaked_ and all counts unchanged.
		int makeNum = objectItemMake_.getMakedNumber();
		if( makeNum > 0 ) {
			addMakedItem( makeNum );
			isMaked_ = true;
		}
		// The child is killed here every time, so each selection creates a new objectPubItemMake.
		objectItemMake_.requestDead();
		objectItemMake_ = null;
		objectItemMakeId_ = 0;
	}

	private void addMakedItem( int makeNum ) {
		bool newItemFlag = false;
		// Treated as new only when its count is 0 and no list entry has its id; a listed entry at
		// 0 is updated instead of duplicated.
		if( makeItemPossessionDataList_[ selectItemNum_ ].Num == 0 ) {
			newItemFlag = true;
			for( int i = 0 ; i < tempItemList_.Count ; ++i ) {
				if( tempItemList_[ i ].item_id == pigData_.chemist.itemList[ selectItemNum_ ].item_id ) {
					newItemFlag = false;
					break;
				}
			}
		}

		// Num is the shown count and MakedNum the running total sent to the server; e.g. two
		// sessions of 3 and 2 give MakedNum 5.
		makeItemPossessionDataList_[ selectItemNum_ ].Num += makeNum;
		makeItemPossessionDataList_[ selectItemNum_ ].MakedNum += makeNum;
		// Takes cost times count of each material from the shared list and from any recipe whose
		// output is that material, e.g. cost 2 with 3 made takes 6, turning 10 into 4.
		foreach( INetReqBases_powerUp.SMaterial material in pigData_.chemist.itemList[ selectItemNum_ ].materials ) {
			//クライアントでアイテム数を減らす
			for( int i = 0; i < tempItemList_.Count; ++i ) {
				if( tempItemList_[ i ].item_id != material.item_id ) continue;
				tempItemList_[ i ].amount -= material.cost * makeNum;
				break;
			}
			//クライアントでアイテム数を減らす
			for( int i = 0; i < pigData_.chemist.itemList.Count; ++i ) {
				if( pigData_.chemist.itemList[ i ].item_id != material.item_id ) continue;
				makeItemPossessionDataList_[ i ].Num -= material.cost * makeNum;
				break;
			}
		}

		// A new item is appended with the new mark, the crafted count and zero max and price;
		// otherwise the existing entry takes the updated Num.
		if( newItemFlag ) {
			INetReqMypages_getAsyncMypageData.SItem pushItem = new INetReqMypages_getAsyncMypageData.SItem();
			pushItem.is_new = 1;
			pushItem.item_id = pigData_.chemist.itemList[ selectItemNum_ ].item_id;
			pushItem.image_no = pigData_.chemist.itemList[ selectItemNum_ ].image_no;
			pushItem.amount = makeNum;
			pushItem.amount_max = 0;
			pushItem.sell_price = 0;
			tempItemList_.Add( pushItem );
		} else {
			//クライアントでアイテム数を増やす
			for( int i = 0; i < tempItemList_.Count; ++i ) {
				if( tempItemList_[ i ].item_id != pigData_.chemist.itemList[ selectItemNum_ ].item_id ) continue;
				tempItemList_[ i ].amount = makeItemPossessionDataList_[ selectItemNum_ ].Num;
				break;
			}
		}

		// Recounts slots, refreshes every recipe's flag because materials may be shared, then
		// redraws the label and the visible boards.
		itemNum_ = getItemNum();
		bool isShort = CheckMakeItem(selectItemNum_);
		makeItemPossessionDataList_[ selectItemNum_ ].MakeFlag = isShort;
		UpdateItemList();
		getManageGameObject( (int)eUiObject.TextItemNum ).GetComponent<UILabel>().text =
			itemNum_ > itemMax_ ? item_OVER_COLOR + itemNum_ : string.Empty + itemNum_;
		scrollControll_.Refresh();
	}

	private void networkInitialize() {
		List< INetReqBases_makeItems.CMakeItem > makeItems = new List< INetReqBases_makeItems.CMakeItem >();

		// Only recipes with MakedNum above 0 go into the request, one entry each with its total.
		for( int i = 0 ; i < makeItemPossessionDataList_.Length ; ++i ) {
			if( makeItemPossessionDataList_[ i ].MakedNum == 0 ) continue;
			INetReqBases_makeItems.CMakeItem makeItem = new INetReqBases_makeItems.CMakeItem();
			makeItem.item_id = pigData_.chemist.itemList[ i ].item_id;
			makeItem.add_amount = makeItemPossessionDataList_[ i ].MakedNum;
			makeItems.Add( makeItem );
		}

		GameManager.getScreenResident().getIndicator().setDisp( true );
		// The request is created here and checked each frame in NetWait.
		netMakeItems_ = new INetReqBases_makeItems( makeItems );
	}

	private void networkEnd() {
		List< INetReqMypages_getAsyncMypageData.SItem > tempItemList = sendMessageScreen( screenMyPage.eReceiveMessage.GetItemList ) as List< INetReqMypages_getAsyncMypageData.SItem >;

		// Each returned item replaces the screen list's entry with the same id, or is appended
		// when no entry matches.
		foreach( INetReqMypages_getAsyncMypageData.SItem item in netMakeItems_._data.items ) {
			bool pushFlag = true;
			for( int i = 0 ; i < tempItemList.Count ; ++i ) {
				if( item.item_id != tempItemList[ i ].item_id ) continue;
				tempItemList[ i ] = null;
				tempItemList[ i ] = item;
				pushFlag = false;
				break;
			}
			if( pushFlag ) {
				tempItemList.Add( item );
			}
		}

		// The hawk value from the response replaces the locally held one.
		sendMessageScreen( screenMyPage.eReceiveMessage.SetParameterHawk, netMakeItems_._data.hawk_soul );

		sendMessageScreen( screenMyPage.eReceiveMessage.CollectItemFormation );

	}

	private int getItemNum() {
		int num = 0;
		foreach( INetReqMypages_getAsyncMypageData.SItem item in tempItemList_ ) {
			// Counts started stacks: an amount of 100 loops at 100 and 1, giving 2 slots; 99 gives
			// 1 and 0 gives none.
			for( int i = item.amount ; i > 0 ; i -= ITEM_MAX_STACK ) {
				++num;
			}
		}
		return num;
	}

	private int getItemPossessionNum( ulong itemId ) {
		// Returns the amount of the first entry with this id, or 0 when the item isn't listed.
		for( int i = 0 ; i < tempItemList_.Count ; ++i ) {
			if( itemId != tempItemList_[ i ].item_id ) continue;
			return tempItemList_[ i ].amount;
		}
		return 0;
	}

	private bool isMaking() {
		return selectItemNum_ >= 0;
	}

	private void playInAnimation() {
		getManageGameObject( (int)eUiObject.AnimPlate ).animation.Play( "ui_13_bh_title_in" );
		getManageGameObject( (int)eUiObject.AnimParts ).animation.Play( "ui_13_bh_parts_in" );
	}

	private void playOutAnimation() {
		getManageGameObject( (int)eUiObject.AnimPlate ).animation.Play( "ui_13_bh_title_out" );
		getManageGameObject( (int)eUiObject.AnimParts ).animation.Play( "ui_13_bh_parts_out" );
	}

	private bool isEndAnimation() {
		// The intro and outro count as done only when both the plate and the parts animation have
		// stopped.
		if( getManageGameObject( (int)eUiObject.AnimPlate ).animation.isPlaying ) return false;
		if( getManageGameObject( (int)eUiObject.AnimParts ).animation.isPlaying ) return false;
		return true;
	}

	private string getMessage( mypageMessage.ELabels label ) {
		return SystemManager.getMessageManager().getMessage(
		EResourceMessage.START_AUTO, ( int )label );
	}

	private string getFormatMessage( mypageMessage.ELabels label, params object[] args ) {
		return SystemManager.getMessageManager().getFormatMessage(
		EResourceMessage.START_AUTO, ( int )label, args );
	}

	private string getItemName( ulong itemId ) {
		return GameManager.getItemName( itemId );
	}

	private string getItemDescription( ulong itemId ) {
		return GameManager.getItemDescription( itemId );
	}

	public override bool sendButtonMessage( InputReceiveParam pParam ) {
		// Buttons are handled only while in the Select step; at other steps the press goes to the
		// base class.
		if( step_ == eStep.Select ) {
			// The 6 branch maps the local Back and Item ids; the 1 branch maps only the system
			// Back id to the same cancel.
			if( pParam.iId_ == 6 ) {
				switch( ( eButtonLocalId )pParam.iLocalId_ ) {
				case eButtonLocalId.Back:
					selectButton_ = eButtonLocalId.Back;
					GameManager.playSe(GameManager.eSeType.SeType_Cancel);
					return true;
				case eButtonLocalId.Item:
					selectButton_ = eButtonLocalId.Item;
					// The user value is the recipe index that SetupScrollItem set on the board.
					selectItemNum_ = pParam.iUserValue_;
					GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
					return true;
				}
			}
			else if (pParam.iId_ == 1)
			{
				if ((eButtonSystemLocalId)pParam.iLocalId_ == eButtonSystemLocalId.Back) {
					selectButton_ = eButtonLocalId.Back;
					GameManager.playSe(GameManager.eSeType.SeType_Cancel);
					return true;
				}
			}
		}
		return base.sendButtonMessage( pParam );
	}

	public override object messageCallback( object message, object[] args ) {
		// Close also reaches an open crafting child, so both panels close; IsClose is true only
		// once this panel reaches End.
		if( message is screenPub.eSendMessage ) {
			switch( ( screenPub.eSendMessage )message ) {
			case screenPub.eSendMessage.Close:
				forceClose_ = true;
				if (objectItemMake_ != null) {
					sendMessageObject( objectItemMakeId_, message, args );
				}
				return null;
			case screenPub.eSendMessage.IsClose:
				return step_ == eStep.End;
			}
		}
		return base.messageCallback( message, args );
	}

	public override void release() {
		// Releases the scroll control first, whose release calls back into ReleaseScrollItem, then
		// kills any open crafting child.
		if( scrollControll_ != null ) {
			scrollControll_.Release();
			scrollControll_ = null;
		}
		if( objectItemMake_ != null ) {
			objectItemMake_.requestDead();
			objectItemMake_ = null;
		}

		// Shows again the equip text that initialize hid, and hides the main panel.
		setManageObjectVisible( (int)eUiObject.TextEquip, true );
		setManageObjectVisible( (int)eUiObject.Main , false );

		base.release();
	}

	#region ScrollControll.IScrollData

	public GameObject scrollItemBase {
		get { return getManageGameObject( (int)eUiObject.ItemObject ); }
	}

	public UIWidget scrollVisibleWidget {
		get { return getManageGameObject( (int)eUiObject.ChoiceArea ).GetComponent<UIWidget>(); }
	}

	public int scrollItemCount {
		// Reads the recipe list without a null check, so it relies on setupItemList having found
		// recipes.
		get { return pigData_.chemist.itemList.Count; }
	}

	public float scrollCellHeight {
		// Row height is taken from the template's box collider height.
		get { return getManageGameObject( (int)eUiObject.ItemObject ).GetComponent<BoxCollider>().size.y; }
	}

	public int CreateScrollItem() {
		// The new board's number is its position in makeItemDataList_, e.g. the fourth board gets
		// 3 and the name Item_03.
		int dataIndex = makeItemDataList_.Count;
		MakeItemData addData = new MakeItemData();
		addData.Obj = new Base2DObject();
		addData.Obj = getManageObject( (int)eUiObject.ItemObject, "Item_" + dataIndex.ToString( "00" ) );
		initializeImmediate( addObject( addData.Obj, addData.Obj.getRootGameObject() ) );
		addData.Obj.setupManageObjects( szUiItemObject );
		addData.ResourceId = 0;
		// Boards start hidden and without a texture; SetupScrollItem fills them and makes them
		// visible.
		addData.Obj.setActiveFlag( false );

		// カテゴリアイコン情報生成
		GameObject rootObject = addData.Obj.getManageGameObject( 0 );
		UIWidget widget = rootObject.GetComponent<UIWidget>();
		UnitIcon icon = new UnitIcon();
		icon.parentObject = rootObject;
		addObject( icon, string.Empty );
		icon.SetCategory( DataList.eCategory.Item, false );
		icon.SetAppend( DataList.eAppendType.None );
		icon.SetFilter( DataList.eFilter.None );
		icon.SetMark( DataList.eMarkType.None );
		icon.SetUpperText( string.Empty );
		icon.SetUnderText( string.Empty );
		icon.SetNewText( string.Empty );
		icon.setScale( new Vector3( widget.width, widget.height, widget.width ) );
		icon.setDepthVal( widget.depth );
		addData.Icon = icon;

		makeItemDataList_.Add( addData );

		return dataIndex;
	}

	public void SetupScrollItem( int board, int index, Vector3 pos ) {
		// MakeItemData is a struct, so this is a copy: the ResourceId stored below is written
		// back to makeItemDataList_.
		MakeItemData makeItemData = makeItemDataList_[ board ];
		
		// The board is moved to the row position chosen by ScrollControll before its content is
		// filled.
		makeItemData.Obj.getGameObject().transform.localPosition = pos; // Itemの座標変更
		
		List< INetReqBases_powerUp.SChemistItem > itemDataList = pigData_.chemist.itemList;
		
		// Stores the recipe index on the button so a press sends it back as the user value.
		makeItemData.Obj.getGameObject().GetComponent<UIButtonMessage>().SetValue( index );
		
		// アイテム名表示
		makeItemData.Obj.getManageGameObject( (int)eUiItemObject.ItemName ).GetComponent<UILabel>().text = getItemName( itemDataList[ index ].item_id );
		
		makeItemData.Obj.setManageObjectVisible( (int)eUiItemObject.Mark, false );	// マーク表示
		
		// Possession count comes from the client-side counts, so crafted items show before the
		// server confirms them.
		int acquisition_number = makeItemPossessionDataList_[ index ].Num;	// 所持数取得
		makeItemData.Obj.getManageGameObject( (int)eUiItemObject.PossessionNum ).GetComponent<UILabel>().text =
			objectPubCock.getAllAmountAndMarkText( acquisition_number );
		
		// アイテム説明
		makeItemData.Obj.getManageGameObject( (int)eUiItemObject.Descripsion ).GetComponent<UILabel>().text = getItemDescription( itemDataList[ index ].item_id );
		makeItemData.Obj.getManageGameObject( (int)eUiItemObject.Descripsion2 ).SetActive( false );	// 不要なので非表示
		
		// アイテム画像
		string fileName = GameManager.getDownLoadResourceName( GameManager.eDownLoadResourceType.UI_ItemPng, itemDataList[ index ].image_no );
		// Any texture this board held before must already be released; RefreshScrollItem does that
		// by calling UnsetScrollItem first.
		makeItemData.ResourceId = ResourceManager.requestLoadCache( fileName, EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE );
		makeItemDataList_[ board ] = makeItemData;
		
		makeItemData.Icon.SetTexture( makeItemData.ResourceId );

		// 作成可否
		if (makeItemPossessionDataList_[ index ].MakeFlag) {
			makeItemData.Icon.SetFilter( DataList.eFilter.HalfBlack );
		} else {
			makeItemData.Icon.SetFilter( DataList.eFilter.None );
		}
		
		makeItemData.Obj.setActiveFlag( true ); // Item表示
	}

	public void RefreshScrollItem( int board, int index, Vector3 pos ) {
		// Unset before setup so the old texture handle is released before a new one is loaded.
		UnsetScrollItem( board );
		SetupScrollItem( board, index, pos );
	}

	public void UnsetScrollItem( int board ) {
		MakeItemData makeItemData = makeItemDataList_[ board ];

		// This reads the ResourceId held in the list, which CreateScrollItem sets to 0 and
		// SetupScrollItem stores.
		if( makeItemData.ResourceId > 0 ) {
			ResourceManager.release( makeItemData.ResourceId, true );
			makeItemData.ResourceId = 0;
			makeItemDataList_[ board ] = makeItemData;
		}

		// The board is hidden but kept for reuse; only ReleaseScrollItem destroys it.
		makeItemData.Obj.setActiveFlag( false );
	}

	public void ReleaseScrollItem( int board ) {
		MakeItemData makeItemData = makeItemDataList_[ board ];

		// Releases the board's texture and asks its object and icon to die; the list entry itself
		// is left as it is.
		if( makeItemData.ResourceId > 0 ) {
			ResourceManager.release( makeItemData.ResourceId, true );
			makeItemData.ResourceId = 0;
		}
		
		if( makeItemData.Obj != null ) {
			makeItemData.Obj.requestDead();
			makeItemData.Obj = null;
		}

		if( makeItemData.Icon != null ) {
			makeItemData.Icon.requestDead();
			makeItemData.Icon = null;
		}
	}

	public void UpdateWidgetRect( Rect widgetRect ) {
		///// ここにWidget表示矩形に合わせたScrollViewの表示位置設定等を記述 ↓↓↓ /////
		uiScrollView_.ResetPosition();
		GameObject scrollView = getManageGameObject( (int)eUiObject.ScrollViewHit );
		Utility.setWidgetRect( scrollView, widgetRect );
		UIWidget scrollWidget = scrollView.GetComponent<UIWidget>();
		BoxCollider boxCollider = scrollView.GetComponent<BoxCollider>();
		Vector3[] corners = scrollWidget.localCorners;
		// Center is the midpoint of corners 0 and 2 and size their difference; corners (-100,-50)
		// and (100,50) give center (0,0) and size (200,100).
		boxCollider.center = Vector3.Lerp( corners[ 0 ], corners[ 2 ], 0.5f );
		boxCollider.size = corners[ 2 ] - corners[ 0 ];
		scrollWidget.autoResizeBoxCollider = true;
		scrollWidget.ResizeCollider();
		/////  ここにWidget表示矩形に合わせたScrollViewの表示位置設定等を記述 ↑↑↑ /////
	}
	public bool CheckMakeItem(int index) {
		bool canNotMakeFlag = false;
		// Returns true when the recipe can't be made; along the way it fills the shared
		// makeItemInfo_, material counts and shortage arrays.
		int hawk_point = (int)sendMessageScreen(screenMyPage.eReceiveMessage.GetParameterHawk);
		makeItemInfo_ = pigData_.chemist.itemList[ index ];
		maxMaterial_ = makeItemInfo_.materials.Count;
		materialPossessionNumList_ = new int[maxMaterial_];
		isShortMaterialList_ = new bool[maxMaterial_];
		// Each material's owned amount is taken from the first list entry with its id; a material
		// that isn't listed stays at 0.
		foreach( INetReqMypages_getAsyncMypageData.SItem item in tempItemList_ ) {
			for( int j = 0; j < maxMaterial_; j ++) {
				if( item.item_id != makeItemInfo_.materials[ j ].item_id ) continue;
				materialPossessionNumList_[j] = item.amount;
				break;
			}
		}

		for( int j = 0; j < maxMaterial_; j ++) {
			// The hawk cost is checked together with each material, so any short material or too
			// little hawk marks the recipe; e.g. cost 3 with 2 owned gives true.
			if(materialPossessionNumList_[j] >= makeItemInfo_.materials[ j ].cost && hawk_point >= makeItemInfo_.hawk_soul_cost) {
				isShortMaterialList_[j] = false;
			}else {
				isShortMaterialList_[j] = true;
				canNotMakeFlag = true;
				break;
			}
		}
		return canNotMakeFlag;
	}

	public void UpdateItemList() {
		List<INetReqBases_powerUp.SChemistItem> itemList = pigData_.chemist.itemList;
		int num = 0;
		if( itemList != null ) {
			num = itemList.Count;
			// Rechecks every recipe, since crafting one item can change the materials or hawk that
			// the others need.
			for( int i = 0 ; i < num ; ++i ) {
				bool isShort = CheckMakeItem(i);
				makeItemPossessionDataList_[i].MakeFlag = isShort;
			}
		}
	}

	#endregion
}
