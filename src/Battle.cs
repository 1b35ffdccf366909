/*
 * Three battle-menu panels share one per-frame step machine. The first is a give-up/continue
 * dialog that can open a diamond-shortage dialog, fetch the shop item list and wait on a diamond
 * shop screen. The second is a help panel, and the third is a grid of dropped materials. In each
 * panel, sendButtonMessage only records which button was pressed. update then acts on that button
 * while step_ is Wait. A panel finishes by sending ChangeCategory or Close to the screen and
 * setting step_ to End.
 */
using System;
using Common;
using UnityEngine;

public class objectBattleMenuGiveUp : Base2DObject
{
	/// <summary>
	/// Chooses which dialog variant update dispatches to. PurchaseConfirmation,
	/// GetShopItemListWait, ShopWait and GiveUpTips are reached by this class's own transitions,
	/// which reassign iCategory_ while the object stays open.
	/// </summary>
	public enum eCategory
	{
		GiveUp,				// ダイヤ消費せず冒険中止（確認）
		Continue,			// バトル再開（確認）
		ContinueGiveUp,		// 冒険中止（確認）
		ContinueConfirm,	// 確認
		PurchaseConfirmation,
		GetShopItemListWait,
		ShopWait,
		GiveUpTips,	//Give up tips
		_Max
	}
	/// <summary>
	/// Each value is an index into szUiObjectName, so the two lists must stay in the same order.
	/// </summary>
	public enum eUiObject
	{
		MONEY,
		FOOD,
		MATERIAL,
		UNIT,
		CAPTION,
		YES,
		NO,
		OK,
		TRADING_ACT,
		TIPS_ROOT,
		TIPS_TXT,
		CENTER_WINDOW,
		GIVEUP_DIALOG,
	}
	/// <summary>
	/// Only LoadInit, Wait and End are used by this class.
	/// </summary>
	private enum eStep
	{
		LoadInit,
		Load,
		InInit,
		In,
		WaitInit,
		Wait,
		OutInit,
		Out,
		End,
	}

	private eStep			step_;
	/// <summary>
	/// Holds the last button recorded by sendButtonMessage. Handlers read it on every update, and
	/// None means nothing happens. It is reset to None on category switches so a press from the
	/// previous variant is not replayed.
	/// </summary>
	private GameScreen.ButtonLocalId selectButton_;

	protected GameCockpitManager m_cockpitManager = null;

	private eCategory		iCategory_;
	/// <summary>
	/// Order must match eUiObject, because setupManageObjects binds the names to indices in this
	/// order.
	/// </summary>
	private static readonly string[] szUiObjectName = {
		"count-money",
		"count-bork",
		"count-material",
		"count-amber",
		"dialog-text",
		"dia-yes",
		"dia-no",
		"dia-ok",
		"law_trade_button",
		"dialog_02",
		"dialog-text_02",
		"window-center",
		"dialog",
	};

	/// <summary>
	/// Non-null from the moment the shortage dialog is created until SelectPurchaseConfirm reads
	/// its result. While non-null, it blocks input and stops DiaNotEnoughAction from opening a
	/// second dialog.
	/// </summary>
	private CommonDialog.Mediator m_DialogMediator = null;
	//shop
	private uint					m_ShopObject = 0;
	/// <summary>
	/// Stays true until a shop object is added. After that, input and ShopWait rely on
	/// isObjectAlive to detect when the shop has closed.
	/// </summary>
	private bool					m_ShopEnd = true;
	private INetReqShops_getItemList	m_net = null;
	/// <summary>
	/// True while the external document opened by TradingAct is showing. All button input is
	/// ignored until the EndTradingAct callback clears it.
	/// </summary>
	private bool bTradingActOpen;
	// Constructor
	public objectBattleMenuGiveUp( eCategory category )
	{
		iCategory_ = category;
	}
	
	// Functions
	public override void initialize()
	{
		MessageManager messageManager = SystemManager.getMessageManager();

		base.initialize();

		m_cockpitManager = Game.Utility.s_gameScreen.GetGameManager( GameManagerType.Cockpit ) as GameCockpitManager;
		
		// モデルデータの読み込み
		setupManageObjects(szUiObjectName);
		setActiveFlag( true );
		// Asks the owning menu screen to adjust its progress display and hide its back button
		// while this dialog is up.
		sendMessageScreen((int)objectBattleMenu.eReceiveMessage.SetVisibleProgress, new object[] {true, true });
		sendMessageScreen((int)objectBattleMenu.eReceiveMessage.SetVisibleBack, new object[] {false });
		selectButton_ = GameScreen.ButtonLocalId.None;
		step_ = eStep.LoadInit;

		int count;
		// Counts are clamped so they fit their labels. For example, 123456 money shows as 99999,
		// and 1500 materials shows as 999.
		count = m_cockpitManager.GetGimmickCount( GimmickType.Money );
		count = Math.Min( count, 99999 );
		SetText( eUiObject.MONEY, count.ToString() );
		
		count = m_cockpitManager.GetGimmickCount( GimmickType.Food );
		count = Math.Min( count, 99999 );
		SetText( eUiObject.FOOD, count.ToString() );
		
		count = m_cockpitManager.GetGimmickCount( GimmickType.Material );
		count = Math.Min( count, 999 );
		SetText( eUiObject.MATERIAL, count.ToString() );

		count = m_cockpitManager.GetGimmickCount( GimmickType.Unit );
		count = Math.Min( count, 99 );
		SetText( eUiObject.UNIT, count.ToString() );
		
		// Caps the diamond count used in the caption at STONE_DISPLAY_MAX.
		int stockDiaCount = GameManager.GetDiaCount();
		if ( stockDiaCount > Common.GlobalWork.STONE_DISPLAY_MAX ) {
			stockDiaCount = Common.GlobalWork.STONE_DISPLAY_MAX;
		}
		// Only these three variants set button visibility and the caption. The other variants keep
		// whatever the prefab shows by default.
		switch ( iCategory_ ) {
		case eCategory.GiveUp:
		case eCategory.ContinueGiveUp:
			setManageObjectVisible( (int)eUiObject.YES, true );
			setManageObjectVisible( (int)eUiObject.NO, true );
			setManageObjectVisible( (int)eUiObject.OK, false );
			setManageObjectVisible( (int)eUiObject.TRADING_ACT, false );

			SetText( eUiObject.CAPTION, messageManager.getMessage(EResourceMessage.BATTLE, 7) );
			break;
		case eCategory.Continue:
			setManageObjectVisible( (int)eUiObject.YES, true );
			setManageObjectVisible( (int)eUiObject.NO, true );
			setManageObjectVisible( (int)eUiObject.OK, false );
			setManageObjectVisible( (int)eUiObject.TRADING_ACT, true );

			SetText( eUiObject.CAPTION, messageManager.getFormatMessage(EResourceMessage.BATTLE, 6, new object[] { stockDiaCount }) );
			break;
		case eCategory.ContinueConfirm:
			setManageObjectVisible( (int)eUiObject.YES, false );
			setManageObjectVisible( (int)eUiObject.NO, false );
			setManageObjectVisible( (int)eUiObject.OK, true );
			setManageObjectVisible( (int)eUiObject.TRADING_ACT, false );

			SetText( eUiObject.CAPTION, messageManager.getFormatMessage(EResourceMessage.BATTLE, 8, new object[] { stockDiaCount }) );
			break;
		}
		
		sendMessageScreen((int)objectBattleMenu.eReceiveMessage.SetVisibleClose, new object[] {false });


		// The tips panel stays hidden until ContinueGiveUp's Yes reveals it.
		setManageObjectVisible( (int)eUiObject.TIPS_ROOT, false);
	}
	
	public override void _initialize()
	{
		base._initialize();
	}
	
	public override void update()
	{
		base.update();

		// There is no load or fade-in. The first update moves straight from LoadInit to Wait.
		switch (step_) {
		case eStep.LoadInit:
			step_ = eStep.Wait;
			break;
		case eStep.Wait:
			// Runs on every frame in Wait. Each handler checks selectButton_ and does nothing
			// until a relevant button has been recorded.
			switch ( iCategory_ ) {
			case eCategory.GiveUp:		// ダイヤ消費せず冒険中止（確認）
				SelectButtonGiveUp( selectButton_ );
				break;
			case eCategory.Continue:	// バトル再開（確認）
				SelectButtonContinue( selectButton_ );
				break;
			case eCategory.ContinueGiveUp:	// 冒険中止（確認）
				SelectButtonContinueGiveUp( selectButton_ );
				break;
			case eCategory.ContinueConfirm:	// 確認
				SelectButtonContinueConfirm( selectButton_ );
				break;
			case eCategory.PurchaseConfirmation:
				SelectPurchaseConfirm();		// 購入表示確認後
				break;
			case eCategory.GetShopItemListWait:
				WaitGetShopItemList();
				break;
			case eCategory.ShopWait:
				ShopWait();						// ショップ表示中
				break;
			case eCategory.GiveUpTips:
				SelectButtonGiveUpTips(selectButton_);		//give up tips
				break;
			}
			break;
		}
	}
	
	/// <summary>
	/// Returns quietly if the managed object or its UILabel is missing, so a prefab without that
	/// label just shows no text.
	/// </summary>
	private void SetText( eUiObject eUiObj, string text )
	{
		GameObject uiObj = getManageGameObject( (int)eUiObj );
		if ( uiObj == null ) {
			return;
		}
		UILabel uiLabel = uiObj.GetComponent<UILabel>();
		if ( uiLabel == null ) {
			return;
		}
		
		uiLabel.text = text;
	}

	public override void prepareDraw()
	{
		base.prepareDraw();
	}

	public override void prepareProg()
	{
		base.prepareProg();
	}

	public override bool dead()
	{
		return base.dead();
	}

	public override void release()
	{
		// モデルや生成物の排除
		setActiveFlag(false);

		base.release();
	}

	public override bool sendButtonMessage(InputReceiveParam pParam)
	{
		// Presses are accepted only in Wait, with no trading document open and no shortage dialog
		// awaiting its result. Anything else falls through to the base handler.
		if ( ( step_ == eStep.Wait ) && !bTradingActOpen ){
			if ( m_DialogMediator == null || m_DialogMediator.close ) {
				// The shop counts as finished if it was never opened or its object is no longer
				// alive.
				if ( m_ShopEnd == true || getScreen().isObjectAlive( m_ShopObject ) == false ) {
					// ID:10はボタンのメッセージ
					if ( pParam.iId_ == 10 )
					{
						switch( (GameScreen.ButtonLocalId)pParam.iLocalId_ ) {
						case GameScreen.ButtonLocalId.Back:
							GameManager.playSe( GameManager.eSeType.SeType_Cancel );
							selectButton_ = GameScreen.ButtonLocalId.Back;
							return true;
						case GameScreen.ButtonLocalId.StarPurchaseYes:
							GameManager.playSe( GameManager.eSeType.SeType_DecisionM );
							selectButton_ = GameScreen.ButtonLocalId.StarPurchaseYes;
							return true;
						case GameScreen.ButtonLocalId.StarPurchaseNo:
							GameManager.playSe( GameManager.eSeType.SeType_Cancel );
							selectButton_ = GameScreen.ButtonLocalId.StarPurchaseNo;
							return true;
						case GameScreen.ButtonLocalId.GiveupYes:
							GameManager.playSe( GameManager.eSeType.SeType_DecisionM );
							selectButton_ = GameScreen.ButtonLocalId.GiveupYes;
							return true;
						case GameScreen.ButtonLocalId.TradingAct:
							// No selectButton_ is set here. The flag alone blocks input until the
							// document's callback runs.
							bTradingActOpen = true;
							GameManager.openMobageDocument(0, EndTradingAct);
							return true;
						case GameScreen.ButtonLocalId.GiveUpTipsOk:
							GameManager.playSe( GameManager.eSeType.SeType_DecisionM );
							selectButton_ = GameScreen.ButtonLocalId.GiveUpTipsOk;
							return true;
						}
					}
					// ID:1はシステムのボタン
					else if ( pParam.iId_ == 1 )
					{
						// A system Back maps to the same Back id as the on-screen button, but
						// without a sound effect.
						eButtonSystemLocalId localId = (eButtonSystemLocalId)pParam.iLocalId_;
						switch ( localId ) {	
						case eButtonSystemLocalId.Back:
							selectButton_ = GameScreen.ButtonLocalId.Back;
							return true;
						}
					}
				}
			}
		}
		return base.sendButtonMessage(pParam);
	}

	private void EndTradingAct()
	{
		bTradingActOpen = false;
	}

	/// <summary>
	/// Yes closes the whole menu and requests an escape-style game over. No or Back returns the
	/// parent menu to its top category.
	/// </summary>
	private void SelectButtonGiveUp( GameScreen.ButtonLocalId selectId )
	{
		switch ( selectId ){
		case GameScreen.ButtonLocalId.StarPurchaseYes:		// Yes
			sendMessageScreen((int)objectBattleMenu.eReceiveMessage.Close, new object[] {objectBattleMenu.eCategory.None });
			Game.Utility.s_gameScreen.RequestGameOverEscape();
			step_ = eStep.End;
			break;
		case GameScreen.ButtonLocalId.StarPurchaseNo:		// No
		case GameScreen.ButtonLocalId.Back:
			sendMessageScreen((int)objectBattleMenu.eReceiveMessage.ChangeCategory, new object[] {objectBattleMenu.eCategory.MenuTop });
			step_ = eStep.End;
			break;
		}
	}

	/// <summary>
	/// Yes spends one diamond when at least one is held and moves the parent menu to
	/// ContinueConfirm. With zero diamonds, the object stays open, switches to PurchaseConfirmation
	/// and shows the shortage dialog. No or Back moves to ContinueGiveUp.
	/// </summary>
	private void SelectButtonContinue(GameScreen.ButtonLocalId selectId )
	{
		switch ( selectId ){
		case GameScreen.ButtonLocalId.StarPurchaseYes:		// Yes
			int count = GameManager.GetDiaCount();
			if ( count > 0 ) {
				GameManager.DecreaseDiaCount();
				sendMessageScreen((int)objectBattleMenu.eReceiveMessage.ChangeCategory, new object[] {objectBattleMenu.eCategory.ContinueConfirm });
				step_ = eStep.End;
			} else {
				// The switch happens before the dialog opens, so later frames poll
				// SelectPurchaseConfirm instead of this handler.
				iCategory_ = eCategory.PurchaseConfirmation;
				selectButton_ = GameScreen.ButtonLocalId.None;
				DiaNotEnoughAction();
			}
			break;
		case GameScreen.ButtonLocalId.StarPurchaseNo:		// No
		case GameScreen.ButtonLocalId.Back:
			sendMessageScreen((int)objectBattleMenu.eReceiveMessage.ChangeCategory, new object[] {objectBattleMenu.eCategory.ContinueGiveUp });
			step_ = eStep.End;
			break;
		}
	}

	/// <summary>
	/// Yes does not end the object. It swaps the visible window for the tips panel and switches to
	/// GiveUpTips in place. The recorded StarPurchaseYes remains in selectButton_, but
	/// SelectButtonGiveUpTips does not react to it.
	/// </summary>
	private void SelectButtonContinueGiveUp( GameScreen.ButtonLocalId selectId )
	{
		switch ( selectId ){
		case GameScreen.ButtonLocalId.StarPurchaseYes:		// Yes
			setManageObjectVisible( (int)eUiObject.TIPS_ROOT, true );
			// Random.Range with ints excludes the upper bound, so the tip is one of BATTLE
			// messages 9 through 18.
			SetText( eUiObject.TIPS_TXT, SystemManager.getMessageManager().getMessage( EResourceMessage.BATTLE, UnityEngine.Random.Range( 9, 19 )));
			setManageObjectVisible( (int)eUiObject.CENTER_WINDOW, false );
			setManageObjectVisible( (int)eUiObject.GIVEUP_DIALOG, false );
			iCategory_ = eCategory.GiveUpTips;
			break;
		case GameScreen.ButtonLocalId.StarPurchaseNo:		// No
		case GameScreen.ButtonLocalId.Back:
			sendMessageScreen((int)objectBattleMenu.eReceiveMessage.ChangeCategory, new object[] {objectBattleMenu.eCategory.Continue });
			step_ = eStep.End;
			break;
		}
	}	
	
	/// <summary>
	/// Back is treated the same as OK. Either one closes the menu and requests a continue, because
	/// the diamond has already been spent at this point.
	/// </summary>
	private void SelectButtonContinueConfirm( GameScreen.ButtonLocalId selectId )
	{
		switch ( selectId ){
		case GameScreen.ButtonLocalId.Back:
		case GameScreen.ButtonLocalId.GiveupYes:			// Yes
			sendMessageScreen((int)objectBattleMenu.eReceiveMessage.Close, new object[] {objectBattleMenu.eCategory.None });
			Game.Utility.s_gameScreen.RequestContinue();
			step_ = eStep.End;
			break;
		}
	}	

	/// <summary>
	/// Does nothing until the shortage dialog reports closed. A result of 1 means buy. The shop
	/// list is fetched first if it is not cached yet; otherwise the diamond shop opens at once. Any
	/// other result returns to the Continue variant.
	/// </summary>
	private void SelectPurchaseConfirm()
	{
		if ( m_DialogMediator != null && m_DialogMediator.close ) {
			if ( m_DialogMediator.result == 1 ) {	// 購入する

				if ( Game.Utility.s_gameScreen.shopItemList == null ) {
					// ダイヤを購入するセット内容を取得
					iCategory_ = eCategory.GetShopItemListWait;
					StartGetShopItemList();
				} else {
					// ダイヤ購入表示へ
					objectShopDiamondPurchase obj = new objectShopDiamondPurchase(null);
					m_ShopObject = addObject( obj, String.Empty );
					m_ShopEnd = false;
					iCategory_ = eCategory.ShopWait;
					selectButton_ = GameScreen.ButtonLocalId.None;
				}
			} else {
				iCategory_ = eCategory.Continue;
				selectButton_ = GameScreen.ButtonLocalId.None;
			}
			// Clearing the mediator lets input through again and allows DiaNotEnoughAction to open
			// a new dialog later.
			m_DialogMediator = null;
		}
	}
	
	//ダイヤ購入終了後
	private void ShopWait()
	{
		// Polls until the shop object is gone. The diamond count is then checked again, because
		// the player may have closed the shop without buying.
		if ( m_ShopEnd == false && getScreen().isObjectAlive( m_ShopObject ) == true ) {
			return;
		}

		int count = GameManager.GetDiaCount();
		if ( count > 0 ) {
			GameManager.DecreaseDiaCount();
			sendMessageScreen((int)objectBattleMenu.eReceiveMessage.ChangeCategory, new object[] {objectBattleMenu.eCategory.ContinueConfirm });
			step_ = eStep.End;
		} else {
			// With still no diamonds, the shortage dialog is shown again and the
			// purchase-confirmation loop repeats.
			iCategory_ = eCategory.PurchaseConfirmation;
			selectButton_ = GameScreen.ButtonLocalId.None;
			DiaNotEnoughAction();
		}
	}

	// 「冒険を止める」→「はい」
	private void SelectButtonGiveUpTips( GameScreen.ButtonLocalId selectId )
	{
		switch ( selectId ){
		case GameScreen.ButtonLocalId.Back:
		case GameScreen.ButtonLocalId.GiveUpTipsOk:		// OK
			sendMessageScreen((int)objectBattleMenu.eReceiveMessage.Close, new object[] {objectBattleMenu.eCategory.None });
			Game.Utility.s_gameScreen.RequestGameOverDead();
			step_ = eStep.End;
			break;
		}
	}

	// ダイヤが足りない場合の処理
	private void DiaNotEnoughAction()
	{
		// The guard keeps a single shortage dialog at a time, since the mediator is only cleared
		// after its result is read.
		if ( m_DialogMediator != null ) {
			return;
		}
		MessageManager messageManager = SystemManager.getMessageManager();
		
		// 購入しますか？
		// 購入について教えて
		// いいえ
		string message = messageManager.getMessage( EResourceMessage.START_AUTO, 30);
		// Two buttons are built from START_AUTO messages 32 and 31, in that order.
		string[] buttons = new string[] {
			messageManager.getMessage( EResourceMessage.START_AUTO, 32 ),
			messageManager.getMessage( EResourceMessage.START_AUTO, 31 ),
		};
		CommonDialog dialog = new CommonDialog();
		m_DialogMediator = dialog.getMediator();
		addObject( dialog, String.Empty );
		m_DialogMediator.setupDialog( CommonDialog.Small, message, false, false, buttons );
		// Button 1 is drawn red. Back is mapped to button 0, so cancelling yields result 0 and is
		// not treated as a purchase.
		m_DialogMediator.setButtonType( 1, CommonDialog.ButtonType.ColorRed );
		m_DialogMediator.setToneDown( true );
		m_DialogMediator.setBackButton( 0 );
	}
	
	// ダイヤ購入セットを取得開始
	private void StartGetShopItemList()
	{
		// Starts the network request and shows the busy indicator. WaitGetShopItemList polls the
		// request on each later frame.
		m_net = new INetReqShops_getItemList();
		GameManager.getScreenResident().getIndicator().setDisp(true);
	}
	
	// ダイヤ購入セットを取得終了待ち
	private void WaitGetShopItemList()
	{
		// Keeps returning until the request ends. The indicator stays visible meanwhile.
		if ( m_net.isEnd() == false ) {
			return;
		}
		GameManager.getScreenResident().getIndicator().setDisp(false);

		// 通信NGの場合十分な処理が出来ないので何もしない
		if ( m_net.isError() || m_net.isCanceled() ) {
			iCategory_ = eCategory.Continue;
			selectButton_ = GameScreen.ButtonLocalId.None;
			return;
		}
			
		// ダイヤを購入するセット内容を格納
		Game.Utility.s_gameScreen.shopItemList = m_net._data.shop_item_list;
		Game.Utility.s_gameScreen.modeCloseFlags = m_net._data.mode_close_flags;
			
		// ダイヤ購入表示へ
		objectShopDiamondPurchase obj = new objectShopDiamondPurchase(null);
		m_ShopObject = addObject( obj, String.Empty );
		m_ShopEnd = false;
		iCategory_ = eCategory.ShopWait;
		selectButton_ = GameScreen.ButtonLocalId.None;
	}
}

// Class
public class objectBattleMenuHelp : Base2DObject
{
	/// <summary>
	/// Only LoadInit, Wait and End are used by this class.
	/// </summary>
	private enum eStep
	{
		LoadInit,
		Load,
		InInit,
		In,
		WaitInit,
		Wait,
		OutInit,
		Out,
		End,
	}

	private eStep	step_;
	private GameScreen.ButtonLocalId selectButton_;

	public objectBattleMenuHelp()
	{
	}
	
	public override void initialize()
	{
		base.initialize();
		setActiveFlag( true );
		// Asks the owning menu to change its progress display. This panel does not hide the menu's
		// back button.
		sendMessageScreen((int)objectBattleMenu.eReceiveMessage.SetVisibleProgress, new object[] {false, true });
		selectButton_ = GameScreen.ButtonLocalId.None;
		step_ = eStep.LoadInit;
	}
	
	public override void _initialize()
	{
		base._initialize();
	}
	
	public override void update()
	{
		base.update();
		// Moves to Wait on the first frame. A recorded Back plays the cancel sound and returns the
		// menu to its top category.
		switch (step_) {
		case eStep.LoadInit:
			step_ = eStep.Wait;
			break;
		case eStep.Wait:
			switch( selectButton_ ) {	
			case GameScreen.ButtonLocalId.Back:
				GameManager.playSe( GameManager.eSeType.SeType_Cancel );
				sendMessageScreen((int)objectBattleMenu.eReceiveMessage.ChangeCategory, new object[] {objectBattleMenu.eCategory.MenuTop });
				step_ = eStep.End;
				break;
			}
			break;
		}
		
	}
	public override void prepareDraw()
	{
		base.prepareDraw();
	}

	public override void prepareProg()
	{
		base.prepareProg();
	}

	public override bool dead()
	{
		return base.dead();
	}

	public override void release()
	{
		// モデルや生成物の排除
		setActiveFlag(false);

		base.release();
	}

	public override bool sendButtonMessage(InputReceiveParam pParam)
	{
		// ID:10はボタンのメッセージ
		if ( step_ == eStep.Wait && pParam.iId_ == 10 )
		{
			// バック
			switch( (GameScreen.ButtonLocalId)pParam.iLocalId_ ) {	
			case GameScreen.ButtonLocalId.Back:
				selectButton_ = GameScreen.ButtonLocalId.Back;
				return true;
			}
		}
		// ID:1はシステムのボタン
		if ( pParam.iId_ == 1 )
		{
			// Unlike the on-screen button, the system Back is recorded in any step, not only in
			// Wait.
			eButtonSystemLocalId localId = (eButtonSystemLocalId)pParam.iLocalId_;
			switch ( localId ) {
			case eButtonSystemLocalId.Back:
				selectButton_ = GameScreen.ButtonLocalId.Back;
				return true;
			}
		}
		return base.sendButtonMessage(pParam);
	}

}

// Class
public class objectBattleMenuMaterial : Base2DObject
{
	/// <summary>
	/// The first three values index szUiObjectName. Max has no matching name.
	/// </summary>
	enum EUiObject
	{
		Icon,
		ScrollView,
		ScrollBar,
		Max
	}
	private enum eStep
	{
		LoadInit,
		Load,
		InInit,
		In,
		WaitInit,
		Wait,
		OutInit,
		Out,
		End,
	}

	/// <summary>
	/// Scrolling is enabled only when there are more than this many items. For example, 20 items
	/// leave it off, while 21 turn it on.
	/// </summary>
	private const int ICON_NUM_SCROLL = 20;

	private eStep	step_;
	private GameScreen.ButtonLocalId selectButton_;

	private static readonly string[] szUiObjectName = {
		"sozai_icon",
		"Scroll View",
		"scroll_bar",
	};
	
	/// <summary>
	/// This starting value is replaced in initialize by the template icon's local position.
	/// </summary>
	private Vector3 ICON_POS_BASE = new Vector3( -219.0f, 35.0f, 0.0f );
	/// <summary>
	/// Step between grid cells: 105 to the right per column and 115 down per row.
	/// </summary>
	private Vector3 ICON_OFFSET = new Vector3( 105.0f, -115.0f, 0.0f );

	private UnitIcon[] unitIcon_;

	private AtariObject atari_;
	
	public objectBattleMenuMaterial()
	{
	}
	
	public override void initialize()
	{
		base.initialize();
		
		MessageManager messageManager = SystemManager.getMessageManager();
		
		// モデルデータの読み込み
		setupManageObjects(szUiObjectName);

		GameObject base_sozai_icon = getManageGameObject((int) EUiObject.Icon);
		// Every generated icon and the drag hit area are parented to the template icon's parent,
		// so they move with the scroll content.
		GameObject scroll_parent = base_sozai_icon.transform.parent.gameObject;

		ICON_POS_BASE = base_sozai_icon.transform.localPosition;

		GameResourceManager mgr = Game.Utility.s_gameScreen.GetGameManager( GameManagerType.Resource ) as GameResourceManager;
		int itemCount = Common.GlobalWork.s_gameSaveData.m_dropData.itemList.Count;
		unitIcon_ = new UnitIcon[itemCount];
		// Lays the items out in a grid of five columns. For example, i = 7 gives column 2 and row
		// 1, so the icon sits at the base position plus (210, -115).
		for ( int i = 0; i < itemCount; i++ ) {
			GameSaveData.GameDrop.ItemData itemData = Common.GlobalWork.s_gameSaveData.m_dropData.itemList[ i ];
			int tx = i % 5;
			int ty = i / 5;

			Vector3 pos = ICON_POS_BASE;
			pos.x += ICON_OFFSET.x * tx;
			pos.y += ICON_OFFSET.y * ty;

			UnitIcon mat_unit = new UnitIcon();
			unitIcon_[ i ] = mat_unit;

			mat_unit.SetCategory( DataList.eCategory.Item, false );
			// The item's iconNo indexes the gimmick data's material image table.
			uint imId = mgr.GetGimmickData().materialImageId[ itemData.iconNo ];
			mat_unit.SetTexture( imId );

			// The item count is converted to full-width digits before it is formatted into SYSTEM
			// message 86.
			mat_unit.SetUpperText( messageManager.getFormatMessage( EResourceMessage.SYSTEM, 86, new object[] { Utility.convNumberHalfToWide( itemData.num.ToString())}));
			mat_unit.SetUnderText( itemData.name );
			mat_unit.SetMark( DataList.eMarkType.None );

			mat_unit.parentObject = scroll_parent;
			initializeImmediate( addObject( mat_unit, mat_unit.getRootGameObject() ));
			mat_unit.getGameObject().transform.localPosition = pos;
			// Icons are created inactive. They are switched on together with the panel in the
			// WaitInit step.
			mat_unit.setActiveFlag( false );
		}
		
		// A hit area the size of the scroll view lets a drag anywhere over the list scroll it, not
		// only on the icons.
		Rect rect = Utility.calcWidgetsRect( getManageGameObject((int)EUiObject.ScrollView) );
		atari_ = new AtariObject();
		initializeImmediate( addObject( atari_, scroll_parent ));
		atari_.ChangeSize( rect );
		
		// The panel stays hidden until the first WaitInit frame.
		setActiveFlag( false );
		// Index 0 is the template icon, which is only a position source and is never shown itself.
		setManageObjectVisible(0, false);						// 表示はiconAnimObjectでおこなうので非表示
		setManageObjectVisible((int)EUiObject.ScrollView, true);



		GameObject scroll_view = getManageGameObject( (int)EUiObject.ScrollView );
		UIScrollView uiScrollView = scroll_view.GetComponent<UIScrollView>();
		
		// 位置を戻す
		uiScrollView.ResetPosition();
		uiScrollView.dragEffect = UIScrollView.DragEffect.Momentum;
		// With few items the scroll view is disabled and the scroll bar hidden. ResetPosition
		// above puts the list at its start in both cases.
		if ( ICON_NUM_SCROLL < itemCount ) {
			uiScrollView.enabled = true;
			setManageObjectVisible( (int)EUiObject.ScrollBar, true );
		} else {
			uiScrollView.enabled = false;
			setManageObjectVisible( (int)EUiObject.ScrollBar, false );
		}

		selectButton_ = GameScreen.ButtonLocalId.None;
		step_ = eStep.LoadInit;
	}
	
	public override void _initialize()
	{
		base._initialize();
	}
	
	public override void update()
	{
		base.update();
		switch (step_) {
		case eStep.LoadInit:
			// Takes two frames to become interactive. LoadInit leads to WaitInit, which activates
			// the panel and all icons, and then to Wait.
			step_ = eStep.WaitInit;
			break;
		case eStep.WaitInit:
			setActiveFlag( true );
			foreach ( UnitIcon icon in unitIcon_ ) {
				icon.setActiveFlag( true );
			}
			step_ = eStep.Wait;
			break;
		case eStep.Wait:
			switch( selectButton_ ) {	
			case GameScreen.ButtonLocalId.Back:
				GameManager.playSe( GameManager.eSeType.SeType_Cancel );
				sendMessageScreen((int)objectBattleMenu.eReceiveMessage.ChangeCategory, new object[] {objectBattleMenu.eCategory.MenuTop });
				step_ = eStep.End;
				break;
			}
			break;
		}
		
	}
	public override void prepareDraw()
	{
		base.prepareDraw();
	}

	public override void prepareProg()
	{
		base.prepareProg();
	}

	public override bool dead()
	{
		return base.dead();
	}

	public override void release()
	{
		// モデルや生成物の排除
		setActiveFlag(false);

		base.release();
	}

	public override bool sendButtonMessage(InputReceiveParam pParam)
	{
		// ID:10はボタンのメッセージ
		if ( step_ == eStep.Wait && pParam.iId_ == 10 )
		{
			// バック
			switch( (GameScreen.ButtonLocalId)pParam.iLocalId_ ) {	
			case GameScreen.ButtonLocalId.Back:
				selectButton_ = GameScreen.ButtonLocalId.Back;
				return true;
			}
		}
		// ID:1はシステムのボタン
		if ( pParam.iId_ == 1 )
		{
			eButtonSystemLocalId localId = (eButtonSystemLocalId)pParam.iLocalId_;
			switch ( localId ) {
			// As in the help panel, a system Back is accepted in any step, while the on-screen
			// Back counts only in Wait.
			case eButtonSystemLocalId.Back:
				selectButton_ = GameScreen.ButtonLocalId.Back;
				return true;
			}
		}
		return base.sendButtonMessage(pParam);
	}

	
	//
	//	あたり判定をスクロールのぶんだけ作るためのオブジェクト
	//
	private class AtariObject : Base2DObject
	{
		public AtariObject()
		{
		}
		
		/// <summary>
		/// Puts the hit area on the root's layer and resets its transform to sit at the parent's
		/// origin. The drag-scroll setup uses an empty rect, which ChangeSize later replaces with
		/// the scroll view's bounds.
		/// </summary>
		public override void initialize()
		{
			base.initialize();
			
			Transform tr = getGameObject().transform;
			Utility.changeLayer( getGameObject(), getRootGameObject().layer );
			tr.localPosition = Vector3.zero;
			tr.localScale = Vector3.one;
			tr.localRotation = Quaternion.identity;
			Utility.setupDragScrollObject( getGameObject(), new Rect() );
		}
		
		public override void _initialize()
		{
			// The object name "atari" is set before base._initialize runs.
			setUsedGameObjectName( "atari", true );
			base._initialize();
		}
		
		/// <summary>
		/// Resizes the hit area's widget to the given rect. initialize on the parent class calls
		/// this once, after the object has been initialised.
		/// </summary>
		public void ChangeSize( Rect rect )
		{
			Utility.setWidgetRect( getGameObject(), rect );
		}
	}

}
