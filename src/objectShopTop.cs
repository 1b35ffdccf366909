/*
 * Runs the shop's top menu: it labels the category buttons, toggles their campaign icons and a
 * diamond-campaign countdown from shop item data fetched through the screen, and steps a per-frame
 * state machine from the entry animation through selection to the exit animation.
 * sendButtonMessage records a choice only while the step is Select, and the next update acts on
 * it: it plays the exit animation, then asks the screen to change category. The owning screen can
 * force a close with the Close message and polls IsClose until the step reaches End. The
 * Tokuteishotorihiki button instead opens a document and parks the machine until its callback
 * returns it to Select.
 */
using UnityEngine;
using System.Collections.Generic;

public class objectShopTop : Base2DObject
{
	/// <summary>
	/// Per-frame states advanced by update; LoadInit, Load and SelectInit only move on, so entering
	/// the menu spends one frame in each before the entry animation is awaited.
	/// </summary>
	private enum eStep
	{
		LoadInit = 0,
		Load,
		
		InInit,
		In,
		
		SelectInit,
		Select,
		
		OutInit,
		Out,
		
		End,
		
		/// <summary>
		/// Parked state while the document opened from Select is showing; update does nothing here,
		/// and only endCallbackTokuteishotorihiki leaves it.
		/// </summary>
		WaitTokteishoutorihiki,
	}
	private eStep	step_ = eStep.LoadInit;
	
	/// <summary>
	/// Local ids carried by Shop buttons in iLocalId_; 1 to 7 and 18 are matched in
	/// sendButtonMessage, and None means no pending choice.
	/// </summary>
	private enum eButtonLocalId
	{
		None		=  0,
		
		Back		=  1,
		DiamondPurchase,
		StaminaRecover,
		CharacterExtension,
		ItemExtension,
		EquipmentExtension,
		FightTicketRecover,

		Tokuteishotorihiki	= 18,	// 特定商取引小ボタン
	}
	/// <summary>
	/// Choice latched by sendButtonMessage and read by update in Select and Out; it keeps its value
	/// after End.
	/// </summary>
	private eButtonLocalId	selectButton_ = eButtonLocalId.None;
	
	/// <summary>
	/// Set by the Close message; update then ignores any choice and exits to End without requesting
	/// a category change.
	/// </summary>
	private bool forceClose_ = false;

	/// <summary>
	/// Child objects named nodisplay under each category button, indexed by eCampaign; FRIEND has
	/// no button here, so its slot stays null.
	/// </summary>
	private GameObject[] objectCampaignIcons;
	/// <summary>
	/// First diamond item whose campaign_end_sec is positive, or null; while its campaign_type is 1
	/// or 3, update refreshes the discount label from it every frame.
	/// </summary>
	private INetReqShops_getItemDisplayList.CShopItem m_campaignShopItem;
	
	/// <summary>
	/// Indices into the managed-object table built from szUiObjectName, so this order must match
	/// that array entry for entry.
	/// </summary>
	private enum eUiObject
	{
		Plate	= 0,
		Parts,
		
		Title,
		
		TextButtonDia,
		TextButtonStamina,
		TextButtonChara,
		TextButtonItem,
		TextButtonEquip,
		TextButtonTicket,
		
		ButtonDiamond,
		ButtonStamina,
		ButtonChara,
		ButtonItem,
		ButtonEquip,
		ButtonTicket,

		TextDiamondDiscountRoot,
		TextDiamondDiscount1,
		TextDiamondDiscount2,
	}

	/// <summary>
	/// Slot order for objectCampaignIcons; MAX gives the array length.
	/// </summary>
	public enum eCampaign
	{
		DIAMOND = 0,
		STAMINA,
		CHARA,
		ITEM,
		EQUIP,
		TICKET,
		FRIEND,

		MAX,
	}

	// /////////////////
	// UiObject名

	static private readonly string[] szUiObjectName = new string[]
	{
		"shop_top_title",	// UIオブジェクト用Anchorからの相対位置
		"shop_top_button",	// UIオブジェクト用Anchorからの相対位置
		
		"shop_title_text",
		
		"diamond_button_text",
		"stamina_button_text",
		"chara_button_text",
		"item_button_text",
		"equip_button_text",
		"ticket_button_text",
		
		"diamond_button",
		"stamina_button",
		"chara_button",
		"item_button",
		"equip_button",
		"ticket_button",

		"appeal_text_pos",
		"sales_message1",
		"sales_message",
	};

	// /////////////////

	// 初期化.
	public override void	initialize()
	{
		base.initialize();

		setActiveFlag( true );
		
		// Must run before every getManageGameObject call below, because those look objects up by
		// eUiObject index in the table this builds.
		setupManageObjects(szUiObjectName);
		
		// Each label takes its text from the message table by a fixed id.
		getManageGameObject((int)eUiObject.Title).GetComponent<UILabel>().text				= SystemManager.getMessageManager().getMessage( EResourceMessage.START_AUTO, 476 );
		getManageGameObject((int)eUiObject.TextButtonDia).GetComponent<UILabel>().text		= SystemManager.getMessageManager().getMessage( EResourceMessage.START_AUTO, 478 );
		getManageGameObject((int)eUiObject.TextButtonStamina).GetComponent<UILabel>().text	= SystemManager.getMessageManager().getMessage( EResourceMessage.START_AUTO, 479 );
		getManageGameObject((int)eUiObject.TextButtonChara).GetComponent<UILabel>().text		= SystemManager.getMessageManager().getMessage( EResourceMessage.START_AUTO, 480 );
		getManageGameObject((int)eUiObject.TextButtonItem).GetComponent<UILabel>().text		= SystemManager.getMessageManager().getMessage( EResourceMessage.START_AUTO, 481 );
		getManageGameObject((int)eUiObject.TextButtonEquip).GetComponent<UILabel>().text		= SystemManager.getMessageManager().getMessage( EResourceMessage.START_AUTO, 482 );
		getManageGameObject((int)eUiObject.TextButtonTicket).GetComponent<UILabel>().text	= SystemManager.getMessageManager().getMessage( EResourceMessage.START_AUTO, 483 );
		
		// アニメーションを止めて使う
		getManageGameObject((int)eUiObject.Plate).animation.Stop();
		getManageGameObject((int)eUiObject.Parts).animation.Stop();
		
		// Plate and Parts stay hidden until the InInit step shows them just as the entry animation
		// starts.
		setManageObjectVisible((int)eUiObject.Plate, false);
		setManageObjectVisible((int)eUiObject.Parts, false);

		// キャンペーン用のアイコンの非表示処理
		objectCampaignIcons = new GameObject[ (int)eCampaign.MAX ];
		objectCampaignIcons[ (int)eCampaign.DIAMOND ] = Utility.getGameObject( getManageGameObject( (int)eUiObject.ButtonDiamond ), "nodisplay" );
		objectCampaignIcons[ (int)eCampaign.STAMINA ] = Utility.getGameObject( getManageGameObject( (int)eUiObject.ButtonStamina ), "nodisplay" );
		objectCampaignIcons[ (int)eCampaign.CHARA   ] = Utility.getGameObject( getManageGameObject( (int)eUiObject.ButtonChara ),   "nodisplay" );
		objectCampaignIcons[ (int)eCampaign.ITEM    ] = Utility.getGameObject( getManageGameObject( (int)eUiObject.ButtonItem ),    "nodisplay" );
		objectCampaignIcons[ (int)eCampaign.EQUIP   ] = Utility.getGameObject( getManageGameObject( (int)eUiObject.ButtonEquip ),   "nodisplay" );
		objectCampaignIcons[ (int)eCampaign.TICKET  ] = Utility.getGameObject( getManageGameObject( (int)eUiObject.ButtonTicket ),  "nodisplay" );

		// ダイヤ購入
		bool bCampaign = false;
		INetReqShops_getItemDisplayList.CShopItem shopItem;
		// The diamond icon shows if any stone item has is_campaign set; the loop stops at the
		// first match, and an empty list leaves the icon hidden.
		List<INetReqShops_getItemDisplayList.CShopItem> stoneShopItems = ( List<INetReqShops_getItemDisplayList.CShopItem> )sendMessageScreen( screenMyPage.eReceiveMessage.GetShopStoneItemList );
		int n = stoneShopItems.Count;
		for( int i = 0; i < n; i ++ ) {
			shopItem = stoneShopItems[ i ];
			if( shopItem.is_campaign == true ) {
				bCampaign = true;
				break;
			}
		}
		Utility.setActiveFlagGameObject( objectCampaignIcons[ (int)eCampaign.DIAMOND ], bCampaign );

		// スタミナ回復
		shopItem = ( INetReqShops_getItemDisplayList.CShopItem )sendMessageScreen( screenMyPage.eReceiveMessage.GetShopStaminaRecoverItem );
		// Each other category is backed by a single item, so that item's is_campaign flag sets its
		// icon directly.
		bCampaign = shopItem.is_campaign;
		Utility.setActiveFlagGameObject( objectCampaignIcons[ (int)eCampaign.STAMINA ], bCampaign );

		// マモノ回復
		shopItem = ( INetReqShops_getItemDisplayList.CShopItem )sendMessageScreen( screenMyPage.eReceiveMessage.GetShopUnitMaxUpItem );
		bCampaign = shopItem.is_campaign;
		Utility.setActiveFlagGameObject( objectCampaignIcons[ (int)eCampaign.CHARA ], bCampaign );

		// おトモダチアイテム回復
		shopItem = ( INetReqShops_getItemDisplayList.CShopItem )sendMessageScreen( screenMyPage.eReceiveMessage.GetShopItemMaxUpItem );
		bCampaign = shopItem.is_campaign;
		Utility.setActiveFlagGameObject( objectCampaignIcons[ (int)eCampaign.ITEM ], bCampaign );

		// テクニック所持数回復
		shopItem = ( INetReqShops_getItemDisplayList.CShopItem )sendMessageScreen( screenMyPage.eReceiveMessage.GetShopEquipMaxUpItem );
		bCampaign = shopItem.is_campaign;
		Utility.setActiveFlagGameObject( objectCampaignIcons[ (int)eCampaign.EQUIP ], bCampaign );

		// マナ回復
		shopItem = ( INetReqShops_getItemDisplayList.CShopItem )sendMessageScreen( screenMyPage.eReceiveMessage.GetShopTicketRecoverItem );
		bCampaign = shopItem.is_campaign;
		Utility.setActiveFlagGameObject( objectCampaignIcons[ (int)eCampaign.TICKET ], bCampaign );
		

		// Picks the first stone item whose campaign still has seconds left; with campaign_end_sec
		// values 0, 0 and 3600 the third item is chosen.
		m_campaignShopItem = null;
		for( int i = 0; i < stoneShopItems.Count; i++ ) {
			if( stoneShopItems[ i ].campaign_end_sec > 0 ) {
				m_campaignShopItem = stoneShopItems[ i ];
				break;
			}
		}

		// ダイヤキャンペーン期限表示設定
		if( m_campaignShopItem != null ) {
			if( m_campaignShopItem.campaign_end_sec > 0 ) {
				string str = string.Empty;

				// Types 1 and 3 show a day countdown that update keeps refreshing, type 2 puts one
				// fixed message on both labels, and any other type hides the discount label.
				switch( m_campaignShopItem.campaign_type ) {
					case 0:
					default:
						setManageObjectVisible( (int)eUiObject.TextDiamondDiscountRoot, false );
						break;
					case 1:
					case 3:
						diamondDiscountDayUpdate();
						break;
					case 2:		// 友情ポイント回復
						setManageObjectVisible( (int)eUiObject.TextDiamondDiscountRoot, true );
						{
							// そのままだと日本語化できないので強制的に値を書くことにする
							str = SystemManager.getMessageManager().getMessage( EResourceMessage.START_AUTO, 757 );
							getManageGameObject( (int)eUiObject.TextDiamondDiscount1 ).GetComponent<UILabel>().text = str;
							getManageGameObject( (int)eUiObject.TextDiamondDiscount2 ).GetComponent<UILabel>().text = str;
						}
						break;
				}
			
				// The end time from campaign_end_view is formatted using the
				// DIAMOND_DISCOUNT_TIMESTAMP label as the date pattern, placed into the
				// DIAMOND_DISCOUNT_INFO_2 template for type 3 or the timestamp label otherwise,
				// and sent as the help message.
				str = GameManager.GetMessage( ( m_campaignShopItem.campaign_type == 3 ) ? mypageMessage.ELabels.DIAMOND_DISCOUNT_INFO_2 : mypageMessage.ELabels.DIAMOND_DISCOUNT_TIMESTAMP, new object[]{ Utility.dateTimeFromUnixTimeStamp( m_campaignShopItem.campaign_end_view ).ToString( GameManager.GetMessage( mypageMessage.ELabels.DIAMOND_DISCOUNT_TIMESTAMP ) )} );
				sendMessageScreen( screenMyPage.eReceiveMessage.HelpMessage, new object[] { str } );
			}
		} else {
			setManageObjectVisible( (int)eUiObject.TextDiamondDiscountRoot, false );
		}

		// Resetting the step and the choice makes a reused instance run the entry sequence again
		// from the start.
		step_ = eStep.LoadInit;

		selectButton_ = eButtonLocalId.None;

		// ショップホーム画面はワンタイムショートカットを使用不可に設定する
		sendMessageScreen( screenMyPage.eReceiveMessage.SetOnceShortcutDisable, new object[] { screenMyPage.eShortcut.Shop } );
	}

	public override void	_initialize()
	{
		// Sends the default help line, then lets the base class finish its own initialization.
		sendMessageScreen( screenMyPage.eReceiveMessage.HelpMessage, new object[] { SystemManager.getMessageManager().getMessage( EResourceMessage.START_AUTO, 477 ) } );
		base._initialize();
	}

	// 更新.
	public override void	update()
	{
		switch( step_ )
		{
		case eStep.LoadInit:
			step_ = eStep.Load;
			break;
			
		case eStep.Load:
			step_ = eStep.InInit;
			break;
			
		case eStep.InInit:
			// Plate and Parts become visible only now, so they first appear together with the
			// entry animation.
			setManageObjectVisible((int)eUiObject.Plate, true);
			setManageObjectVisible((int)eUiObject.Parts, true);
			
			playInAnimation();
			step_ = eStep.In;
			break;
			
		case eStep.In:
			// Stays in In until both the Plate and Parts animations have stopped.
			if (!isEndAnimation()) break;
			step_ = eStep.SelectInit;
			break;
			
		case eStep.SelectInit:
			step_ = eStep.Select;
			break;
			
		case eStep.Select:
			// A forced close takes priority over any pending choice.
			if(forceClose_)
			{
				step_ = eStep.OutInit;
			}
			else {
				if (selectButton_ == eButtonLocalId.None) break;
				
				// This button does not leave the menu: the choice is cleared so it is not handled
				// twice, and the step waits until the document's callback sets it back to Select.
				if(selectButton_ == eButtonLocalId.Tokuteishotorihiki)
				{
					selectButton_ = eButtonLocalId.None;
					step_ = eStep.WaitTokteishoutorihiki;
					GameManager.openMobageDocument(0, endCallbackTokuteishotorihiki);
				}
				else {
					
					// Any other choice leaves through the exit animation; selectButton_ is kept so
					// the Out step knows which category to request.
					step_ = eStep.OutInit;
				}

			}
			break;
			
		case eStep.OutInit:
			playOutAnimation();
			step_ = eStep.Out;
			break;
			
		case eStep.Out:
			// The category change is requested only after the exit animation has finished.
			if (!isEndAnimation()) break;
			
			if(forceClose_)
			{
				step_ = eStep.End;
				break;	
			}
			
			// Back returns to the my-page Home category; every other choice maps to the screenShop
			// category of the same name, so StaminaRecover sends ChangeCategory with
			// eCategory.StaminaRecover.
			switch (selectButton_)
			{
			case eButtonLocalId.Back:       sendMessageScreen(screenMyPage.eReceiveMessage.ChangeCategory, new object[] { screenMyPage.eCategory.Home           }); break;
			case eButtonLocalId.DiamondPurchase:  sendMessageScreen(screenShop.eReceiveMessage.ChangeCategory, new object[] { screenShop.eCategory.DiamondPurchase  }); break;
			case eButtonLocalId.StaminaRecover:   sendMessageScreen(screenShop.eReceiveMessage.ChangeCategory, new object[] { screenShop.eCategory.StaminaRecover   }); break;
			case eButtonLocalId.CharacterExtension:   sendMessageScreen(screenShop.eReceiveMessage.ChangeCategory, new object[] { screenShop.eCategory.CharacterExtension   }); break;
			case eButtonLocalId.ItemExtension:   sendMessageScreen(screenShop.eReceiveMessage.ChangeCategory, new object[] { screenShop.eCategory.ItemExtension }); break;
			case eButtonLocalId.EquipmentExtension:   sendMessageScreen(screenShop.eReceiveMessage.ChangeCategory, new object[] { screenShop.eCategory.EquipmentExtension }); break;
			case eButtonLocalId.FightTicketRecover:     sendMessageScreen(screenShop.eReceiveMessage.ChangeCategory, new object[] { screenShop.eCategory.FightTicketRecover   }); break;
			}
			
			// Only Parts is hidden here; Plate is left as its exit animation ends.
			setManageObjectVisible((int)eUiObject.Parts, false);
			
			step_ = eStep.End;
			break;
			
		// End is terminal, and IsClose reports true from here on.
		case eStep.End:
			break;

		case eStep.WaitTokteishoutorihiki:
			break;
		}

		// ダイヤキャンペーン期限表示更新
		if( m_campaignShopItem != null && ( m_campaignShopItem.campaign_type == 1 || m_campaignShopItem.campaign_type == 3 ) ) {
			diamondDiscountDayUpdate();
		}

		// 親クラスの処理を呼ぶ
		base.update();
	}

	/// <summary>
	/// Writes one text into both discount labels and shows their root, or hides the root when
	/// campaign_end_sec is 0; with no campaign item it does nothing.
	/// </summary>
	private void diamondDiscountDayUpdate() {
		if( m_campaignShopItem == null ) {
			return;
		}

		if( m_campaignShopItem.campaign_end_sec == 0L ) {
			setManageObjectVisible( (int)eUiObject.TextDiamondDiscountRoot, false );
			return;
		}

		// Whole days remain after integer division by 86400; 200000 seconds gives 2, and anything
		// under 86400 gives 0, which selects a fixed message instead of the day template.
		int s_day = ( int )m_campaignShopItem.campaign_end_sec / ( 24* 60 * 60 );	// 残り日数計算
		string str = string.Empty;

		setManageObjectVisible( ( int )eUiObject.TextDiamondDiscountRoot, true );
		
		if( s_day == 0 ) {
			str = SystemManager.getMessageManager().getMessage( EResourceMessage.START_AUTO, ( m_campaignShopItem.campaign_type == 1 ) ? 756 : 759 );
		} else {
			// Type 1 uses DIAMOND_DISCOUNT_TITLE_1 and any other type, in practice 3 from the
			// callers, uses DIAMOND_DISCOUNT_TITLE_4, with the day count as the argument.
			str = GameManager.GetMessage( ( m_campaignShopItem.campaign_type == 1 ) ? mypageMessage.ELabels.DIAMOND_DISCOUNT_TITLE_1 : mypageMessage.ELabels.DIAMOND_DISCOUNT_TITLE_4, new object[] { s_day } );
		}
		getManageGameObject( (int)eUiObject.TextDiamondDiscount1 ).GetComponent<UILabel>().text = str;
		getManageGameObject( (int)eUiObject.TextDiamondDiscount2 ).GetComponent<UILabel>().text = str;
	}

	/// <summary>
	/// 特定商取引終了コールバック
	/// </summary>
	private void endCallbackTokuteishotorihiki()
	{
		// Returns to Select so input is accepted again; the choice was already cleared, so nothing
		// happens until the next click.
		step_ = eStep.Select;
		return;
	}
	
	private void playInAnimation()
	{
		// Plate and Parts play paired clips, and isEndAnimation waits for both to finish.
		getManageGameObject((int)eUiObject.Plate).animation.Play("ui_17_shop_in");
		getManageGameObject((int)eUiObject.Parts).animation.Play("ui_17_right_in");
	}
	
	private void playOutAnimation()
	{
		getManageGameObject((int)eUiObject.Plate).animation.Play("ui_17_shop_out");
		getManageGameObject((int)eUiObject.Parts).animation.Play("ui_17_right_out");
	}
	
	private bool isEndAnimation()
	{
		// Returns true only when neither Plate nor Parts is still playing.
		if(getManageGameObject((int)eUiObject.Plate).animation.isPlaying) return false;
		if(getManageGameObject((int)eUiObject.Parts).animation.isPlaying) return false;
		
		
		return true;
	}
	
	// 解放.
	public override void	release()
	{
		// 親のメソッドを呼ぶ.
		base.release();
	}
	
	//============================================================
	// public.
	
	// メッセージ取得.
	public override bool sendButtonMessage(InputReceiveParam pParam)
	{
		// 入力待ちの場合
		if(step_ == eStep.Select)
		{
			// Only Shop buttons with a matched local id and the System back button are consumed
			// here, each latching a choice and playing a sound; all other input, and any input
			// outside Select, goes to the base class.
			if(pParam.iId_ == (int)eButtonUniqueId.Shop)
			{
				switch( (eButtonLocalId)pParam.iLocalId_ )
				{
				// A second click before update runs simply replaces the latched choice.
				case eButtonLocalId.Back: selectButton_ = eButtonLocalId.Back;  GameManager.playSe(GameManager.eSeType.SeType_Cancel);  return true;
				case eButtonLocalId.DiamondPurchase: selectButton_ = eButtonLocalId.DiamondPurchase;   GameManager.playSe(GameManager.eSeType.SeType_StartNormal);  return true;
				case eButtonLocalId.StaminaRecover: selectButton_ = eButtonLocalId.StaminaRecover;   GameManager.playSe(GameManager.eSeType.SeType_StartNormal);  return true;
				case eButtonLocalId.CharacterExtension: selectButton_ = eButtonLocalId.CharacterExtension;   GameManager.playSe(GameManager.eSeType.SeType_StartNormal);  return true;
				case eButtonLocalId.ItemExtension: selectButton_ = eButtonLocalId.ItemExtension;   GameManager.playSe(GameManager.eSeType.SeType_StartNormal);  return true;
				case eButtonLocalId.EquipmentExtension: selectButton_ = eButtonLocalId.EquipmentExtension;   GameManager.playSe(GameManager.eSeType.SeType_StartNormal);  return true;
				case eButtonLocalId.FightTicketRecover: selectButton_ = eButtonLocalId.FightTicketRecover; GameManager.playSe(GameManager.eSeType.SeType_StartNormal);  return true;
				case eButtonLocalId.Tokuteishotorihiki: selectButton_ = eButtonLocalId.Tokuteishotorihiki;   GameManager.playSe(GameManager.eSeType.SeType_StartNormal);  return true;
				}
			}
			else if(pParam.iId_ == (int)eButtonUniqueId.System)
			{
				switch( (eButtonSystemLocalId)pParam.iLocalId_ )
				{
				// The System back button is treated exactly like the shop's own Back button.
				case eButtonSystemLocalId.Back: selectButton_ = eButtonLocalId.Back; GameManager.playSe(GameManager.eSeType.SeType_Cancel); return true;
				}
			}
		}
		
		return base.sendButtonMessage( pParam );
	}
	
	// メッセージ受信.
	public override object	messageCallback(object pMessage, object[] pArgs)
	{
		// 外部に公開したメッセージ
		if(pMessage is screenShop.eSendMessage)
		{
			switch((screenShop.eSendMessage)pMessage)
			{
			case screenShop.eSendMessage.Close:
				// Only flags the close; update acts on it once the step reaches Select or Out, so
				// a close that arrives during the entry animation or the document wait is delayed
				// until then.
				forceClose_ = true;
				return null;
				
			case screenShop.eSendMessage.IsClose:
				// Boxed bool that screenShop.endwait polls while ending.
				return step_ == eStep.End;
				
			}
		}
		
		return base.messageCallback(pMessage, pArgs);
	}
}
