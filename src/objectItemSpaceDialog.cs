/*
 * Runs a dialog flow, driven by update, that warns about full item storage and buys more slots
 * with diamonds, then reports how it ended to the owning screen. InitPhase gathers from the screen
 * the price, the slot increment, the campaign flag, the diamond total and the current and maximum
 * slot counts. It then picks a first phase: the Warning call type starts at the warning or at the
 * at-maximum notice, and the Shop type goes through BeginShop. Each update builds the current
 * phase's dialog on its first frame, then polls that dialog or the extension request and moves on
 * through ChangePhase. End sends eSendMessage.Result with an eResult and marks the object dead.
 */
using System;
using UnityEngine;

public class objectItemSpaceDialog : BaseObject
{
	private CommonDialog dialog_;
	private CommonDialog.Mediator dialogMediator_;
	private ePhase phase_;
	private eCallType callType_;
	private bool phaseInit_;
	/// <summary>
	/// Shop item id sent with the extension request; replaced by the item's si_uid when the screen
	/// returns one.
	/// </summary>
	private uint siUid_ = 10002001;

	/// <summary>
	/// Pending extension request; TimeOver reads its open_type, so the request must have finished
	/// before that phase.
	/// </summary>
	private INetReqShops_addItemCapacity net_;
	private bool collisionEnable_ = false;
	private uint shopObject_ = BaseObject.ID_NULL;
	private bool shopEnd_ = false;
	/// <summary>
	/// Taken from the shop item; selects the campaign wording of the confirm text.
	/// </summary>
	private bool isCampaign_ = false;

	private CommonToneDown toneDown_;

	public enum ePhase
	{
		OverWarning = 0,
		ExtensionConfirm,
		WaitExtension,
		ExtensionCompleted,
		DiamondPurchaseConfirm,
		ExtensionMax,
		DiamondPurchase,
		TimeOver,
		MAX
	};
	public enum eResult
	{
		None = 0,
		GoHome,
		GoShop,
		GoItem,
		Back,
		MAX
	};
	public enum eCallType
	{
		Warning = 0,
		Shop,
	};
	public enum eSendMessage
	{
		Result = 0,
	};
	/// <summary>
	/// Ok and No share 0, so the single button of a one-button dialog and the first of two buttons
	/// report the same index; the back button, when enabled, reports 2.
	/// </summary>
	private enum eDialogButton
	{
		Yes = 1,
		Ok = 0,
		No = 0,
		BackButton = 2,		
	};

	/// <summary>
	/// Slot total returned by the server after extending. ExtensionCompleted subtracts spaceCount_,
	/// the pre-purchase total, from it to show how many slots were added.
	/// </summary>
	private int nowSpaceCount_ = -1;
	private int diaCost_ = 1;
	private int diaCount_ = -1;
	/// <summary>
	/// Current and maximum slot counts, left at -1 when player or define data is missing. With both
	/// at -1, the Warning path compares -1 &lt; -1, which is false, and shows ExtensionMax.
	/// </summary>
	private int spaceCount_ = -1;
	private int maxSpaceCount_ = -1;
	
	/// <summary>
	/// Slots added per purchase; replaced by the shop item's amount.
	/// </summary>
	private int numExtension_ = 5;

	public objectItemSpaceDialog(eCallType in_CallType)
	{
		callType_ = in_CallType;
	}
	public override void initialize()
	{
		toneDown_ = new CommonToneDown( GameObject.Find("UI_tsushin_Root/Camera/Anchor"), 0 );
		initializeImmediate( getScreen().addObject( toneDown_ ) );
		toneDown_.setToneDown( true );

		InitPhase();
	}

	public override void release()
	{
		toneDown_.closeDead();
	}

	private void	InitPhase()
	{

		{
			// A null reply keeps the defaults: a price of 1, 5 slots and no campaign. int.Parse
			// throws if the price text is not an integer.
			INetReqShops_getItemDisplayList.CShopItem item = sendMessageScreen( (object)screenMyPage.eReceiveMessage.GetShopItemMaxUpItem ) as INetReqShops_getItemDisplayList.CShopItem;
			if( item != null ){
				diaCost_ = int.Parse( item.price );
				numExtension_ = item.amount;
				siUid_		  = item.si_uid;
				isCampaign_   = item.is_campaign;
			}
		}
		{
			INetReqMypages_getSyncMypageData.SPlayerData player = sendMessageScreen( (object)screenMyPage.eReceiveMessage.GetPlayerData ) as INetReqMypages_getSyncMypageData.SPlayerData;
			if ( player != null )
			{
				diaCount_ = player.stone_total;
				spaceCount_ = player.item_max;
			}
		}
		{
			INetReqMypages_getSyncMypageData.SDefine define = sendMessageScreen( (object)screenMyPage.eReceiveMessage.GetDefineData ) as INetReqMypages_getSyncMypageData.SDefine;
			if ( define != null )
			{
				maxSpaceCount_ = define.purchase_item_slot_max;
			}
		}
		// The Warning path does not check diamonds here; that happens only after the player
		// accepts, when OverWarning calls BeginShop.
		switch ( callType_ )
		{
		case eCallType.Warning:
			if ( GetSpaceCount() < GetMaxSpaceCount() )
			{
				// 充足時
				ChangePhase( ePhase.OverWarning );
			}
			else
			{
				// 最大時
				ChangePhase( ePhase.ExtensionMax );
			}
			break;
		case eCallType.Shop:
			BeginShop();
			break;
		}
	}

	public override void update()
	{
		ePhase prevPhase = phase_;

		switch ( phase_ )
		{
		case ePhase.OverWarning:
			if ( !phaseInit_ )
			{
				// There is no back button here, so only index 1 (accept, the red second button) or
				// index 0 (decline, which leads to GoItem) ends the wait.
				CreateDialog( GetMessage( mypageMessage.ELabels.ITEM_SPACE_OVER_TEXT ), false, false, GetMessage( mypageMessage.ELabels.ITEM_SPACE_OVER_BUTTON_01 ), GetMessage( mypageMessage.ELabels.ITEM_SPACE_OVER_BUTTON_00 ) );
			}
			else
			{
				if ( callType_ == eCallType.Shop && collisionEnable_ )
				{
					setCollisionEnable( false );
				}

				const int NO_BUTTON = 0;
				const int YES_BUTTON = 1;

				if ( dialogMediator_.resultFix )
				{
					switch ( dialogMediator_.result )
					{
					case YES_BUTTON:
						BeginShop();
						break;
					case NO_BUTTON:
						End( eResult.GoItem );
						break;
					}
				}
			}
		break;
		case ePhase.ExtensionConfirm:
			if ( !phaseInit_ )
			{
				string text = null;
				// Picks the to-maximum text when a full increment would pass the cap. Example: 95
				// slots, 5 per purchase and a cap of 98 give 100 > 98, so the text states the cap;
				// 93 + 5 = 98 is not greater and uses the normal text.
				if ( GetSpaceCount() + GetNumExtension() > GetMaxSpaceCount() )
				{
					text = GetFormatMessage( mypageMessage.ELabels.ITEM_SPACE_EXTENSION_CONFIRM_TO_MAX_TEXT, GetSpaceCount(), GetDiaCost(), GetMaxSpaceCount() );
				}
				else
				{
					if( isCampaign_ ){
						text = GetFormatMessage( mypageMessage.ELabels.ITEM_SPACE_EXTENSION_CONFIRM_TEXT_CAMPAIGN, GetSpaceCount(), GetDiaCost(), GetNumExtension() );
					} else {
						text = GetFormatMessage( mypageMessage.ELabels.ITEM_SPACE_EXTENSION_CONFIRM_TEXT, GetSpaceCount(), GetDiaCost(), GetNumExtension() );
					}
				}

				CreateDialog( text, true, true, GetMessage( mypageMessage.ELabels.EQUIP_SPACE_EXTENSION_CONFIRM_BUTTON_01 ), GetMessage( mypageMessage.ELabels.EQUIP_SPACE_EXTENSION_CONFIRM_BUTTON_00 ) );
			}
			else
			{
				if ( callType_ == eCallType.Shop && collisionEnable_ )
				{
					setCollisionEnable( false );
				}

				const int NO_BUTTON = 0;
				const int YES_BUTTON = 1;

				if ( dialogMediator_.resultFix )
				{
					switch ( dialogMediator_.result )
					{
					case YES_BUTTON:
						// Accepting sends the request directly, because the cap and diamond checks
						// were made by BeginShop before this dialog was built.
						ChangePhase( ePhase.WaitExtension );
						break;
					case (int)eDialogButton.BackButton:
					case NO_BUTTON:
						End( eResult.Back );
						break;
					}
				}
			}
		break;
		case ePhase.WaitExtension:
			if ( !phaseInit_ )
			{
				GameManager.getScreenResident().getIndicator().setDisp( true );

				net_ = new INetReqShops_addItemCapacity( siUid_ );
			}
			else
			{
				if ( net_.isEnd() )
				{
					GameManager.getScreenResident().getIndicator().setDisp( false );

					if( net_.isError() || net_.isCanceled() )
					{
						End( eResult.Back );
					}
					else
					{
						if( net_._data.shop_item_list != null )
						{
							sendMessageScreen( (object)screenMyPage.eReceiveMessage.SetShopItemList, net_._data.shop_item_list );
						}

						// The shop list above is applied first; a nonzero open_type then switches
						// to TimeOver, and this break skips the slot update.
						if( net_._data.open_type != 0 ){
							
							ChangePhase( ePhase.TimeOver );
							break;
						}

						// Both the new slot maximum and the diamond total come from the response
						// rather than from a local subtraction of the price.
						ItemSpaceComplete( net_._data.item_max, net_._data.stone_total );

						ChangePhase( ePhase.ExtensionCompleted );
					}
				}
			}
		break;
		case ePhase.ExtensionCompleted:
			if ( !phaseInit_ )
			{
				// Example: 95 slots before and 98 after shows 3. spaceCount_ is not refreshed
				// between the request and this phase, so it still holds the pre-purchase total.
				int numExtension = nowSpaceCount_ - spaceCount_;
				string text = GetFormatMessage( mypageMessage.ELabels.ITEM_SPACE_EXTENSION_COMPLETED_TEXT, GetDiaCost(), numExtension );

				string buttonText = GetMessage(mypageMessage.ELabels.ITEM_SPACE_EXTENSION_COMPLETED_BUTTON_00);

				CreateDialog( text, false, false, buttonText );				
			}
			else
			{
				if ( callType_ == eCallType.Shop && collisionEnable_ )
				{
					setCollisionEnable( false );
				}

				const int OK_BUTTON = 0;

				if ( dialogMediator_.resultFix )
				{
					switch ( dialogMediator_.result )
					{
					case OK_BUTTON:
						End( eResult.Back );
						break;
					}
				}
			}
		break;
		case ePhase.DiamondPurchaseConfirm:
			if ( !phaseInit_ )
			{
				string text = GetMessage( mypageMessage.ELabels.DIAMOND_PURCHASE_CONFIRM_TEXT );

				string[] buttons;

				buttons = new string[]
				{
					GetMessage( mypageMessage.ELabels.DIAMOND_PURCHASE_CONFIRM_BUTTON_01 ),
					GetMessage( mypageMessage.ELabels.DIAMOND_PURCHASE_CONFIRM_BUTTON_00 ),
				};

				CreateDialog( text, false, true, buttons );
			}
			else
			{
				if ( callType_ == eCallType.Shop && collisionEnable_ )
				{
					setCollisionEnable( false );
				}

				const int NO_BUTTON = 0;
				const int YES_BUTTON = 1;

				if ( dialogMediator_.resultFix )
				{
					switch ( dialogMediator_.result )
					{
					case YES_BUTTON:

						// The Shop type hands diamond buying back to the caller with GoShop; other
						// types open the purchase child in place.
						if ( callType_ == eCallType.Shop )
						{
							End( eResult.GoShop );
						}
						else
						{
							ChangePhase( ePhase.DiamondPurchase );
						}
						break;
					case (int)eDialogButton.BackButton:
					case NO_BUTTON:
						End( eResult.Back );
						break;
					}
				}
			}
		break;
		case ePhase.ExtensionMax:
			if ( !phaseInit_ )
			{
				// どこで開いたか判定
				bool isMyPage = false;
				
				// The text depends on whether a screenMyPage exists and is showing its Shop
				// category; a missing screen or any other category uses the general text with the
				// same button.
				uint screenID = SystemManager.getScreenId<screenMyPage>();

				if ( screenID != BaseObject.ID_NULL )
				{
					screenMyPage screen = SystemManager.getScreen( screenID ) as screenMyPage;
					
					if ( screen != null )
					{
						if(screen.getCategory() == screenMyPage.eCategory.Shop) {
							isMyPage = true;
						}
					}
				}
				
				// Shopで開いた時の処理
				if( isMyPage )
				{
					string text = GetMessage( mypageMessage.ELabels.BUY_ITEM_SPACE_EXTENSION_MAX_TEXT );
					
					string buttonText = GetMessage(mypageMessage.ELabels.ITEM_SPACE_EXTENSION_MAX_BUTTON_01);

					CreateDialog( text, false, false, buttonText );
				}
				else
				{
					string text = GetMessage( mypageMessage.ELabels.ITEM_SPACE_EXTENSION_MAX_TEXT );

					string buttonText = GetMessage(mypageMessage.ELabels.ITEM_SPACE_EXTENSION_MAX_BUTTON_01);

					CreateDialog( text, false, false, buttonText );
				}			
			}
			else
			{
				if ( callType_ == eCallType.Shop && collisionEnable_ )
				{
					setCollisionEnable( false );
				}

				const int OK_BUTTON = 0;

				if ( dialogMediator_.resultFix )
				{
					switch ( dialogMediator_.result )
					{
					case OK_BUTTON:
						// The Shop type returns with Back, while the Warning type sends the player
						// on with GoItem.
						if ( callType_ == eCallType.Shop )
						{
							End( eResult.Back );
						}
						else
						{
							End( eResult.GoItem );
						}
						break;
					}
				}
			}
		break;
		case ePhase.DiamondPurchase:
			if ( !phaseInit_ )
			{
				objectShopDiamondPurchase shopDiamondPurchase = new objectShopDiamondPurchase( null );

				shopObject_ = addObject( shopDiamondPurchase );
				initializeImmediate( shopObject_ );

				shopDiamondPurchase.SetToneDown( false );

				shopEnd_ = false;
			}
			else
			{
				// When the purchase child ends or disappears, InitPhase re-reads all counts. Only
				// the Warning type reaches this phase, so the flow restarts at OverWarning or
				// ExtensionMax, not at BeginShop.
				if ( shopEnd_ || !getScreen().isObjectAlive( shopObject_ ) )
				{

					InitPhase();
				}
			}
			break;
		case ePhase.TimeOver:
			if ( !phaseInit_ )
			{
				string text = null;
				// An open_type of 2 selects the start label, and any other nonzero value selects
				// the end label.
				if( net_._data.open_type == 2 ){
					// 開始前
					text = GetMessage(mypageMessage.ELabels.SHOP_CAMPAIGN_START);
				} else {
					// 終了後
					text = GetMessage(mypageMessage.ELabels.SHOP_CAMPAIGN_END);
				}

				string buttonText = GetMessage(mypageMessage.ELabels.EQUIP_SPACE_EXTENSION_MAX_BUTTON_01);
				
				CreateDialog( text, false, false, buttonText );				
			}
			else
			{
				if ( dialogMediator_.resultFix )
				{
					// Any button, whatever its index, ends with GoHome.
					End( eResult.GoHome );
				}
			}
			break;
		}

		// A transition must change phase_: a ChangePhase to the current phase would be marked
		// initialized here, and its dialog would never be built.
		if ( prevPhase == phase_ )
		{
			phaseInit_ = true;
		}
	}

	public override object messageCallback( object message, object[] args )
	{
		if ( message is objectShopDiamondPurchase.eSendMessage )
		{
			switch ( (objectShopDiamondPurchase.eSendMessage)message )
			{
			case objectShopDiamondPurchase.eSendMessage.End:
				shopEnd_ = true;
				break;
			}
		}

		return base.messageCallback( message, args );
	}

	private void ChangePhase( ePhase phase )
	{
		phase_ = phase;
		phaseInit_ = false;
	}
	/// <summary>
	/// Builds and registers a dialog and replaces the mediator that each phase polls. tradingAct
	/// picks the trading layout. Button index 0 is colored red when there is one button, otherwise
	/// index 1.
	/// </summary>
	private void CreateDialog( string text, bool tradingAct, bool backButton, params string[] buttons )
	{
		CommonDialog dialog = new CommonDialog();

		dialogMediator_ = dialog.getMediator();
		addObject( dialog );

		dialogMediator_.setupDialog( tradingAct ? CommonDialog.SmallTradingAct : CommonDialog.Small , text, false, tradingAct, buttons );
		dialogMediator_.setToneDown( false );
		if( buttons.Length == 1 ){
			dialogMediator_.setButtonType(0, CommonDialog.ButtonType.ColorRed );
		} else {
			dialogMediator_.setButtonType(1, CommonDialog.ButtonType.ColorRed );
		}
		if ( backButton )
		{
			dialogMediator_.setBackButton( (int)eDialogButton.BackButton );
		}

		dialog_ = dialog;

		collisionEnable_ = true;
	}

	private string GetMessage( mypageMessage.ELabels label )
	{
		return SystemManager.getMessageManager().getMessage( EResourceMessage.START_AUTO, (Int32)label );
	}

	private string GetFormatMessage( mypageMessage.ELabels label, params object[] args )
	{
		return SystemManager.getMessageManager().getFormatMessage( EResourceMessage.START_AUTO, (Int32)label, args );
	}

	private void End( eResult in_Result )
	{
		switch ( in_Result )
		{
		case eResult.GoHome:
			DebugLog.Print("GoHome",DebugLog.Category.ALL);
			break;
		case eResult.GoShop:
			DebugLog.Print("GoShop",DebugLog.Category.ALL);
			break;
		case eResult.GoItem:
			DebugLog.Print("GoPub",DebugLog.Category.ALL);
			break;
		case eResult.Back:
			DebugLog.Print("Back",DebugLog.Category.ALL);
			break;
		}
		// The result reaches the owning screen as the argument of eSendMessage.Result before the
		// object is marked dead.
		sendMessageScreen( (object)eSendMessage.Result, in_Result );

		requestDead();
	}

	private int GetDiaCost()
	{
		return diaCost_;
	}
	private int GetDiaCount()
	{
		return diaCount_;
	}
	private int GetSpaceCount()
	{
		return spaceCount_;
	}
	private int GetMaxSpaceCount()
	{
		return maxSpaceCount_;
	}
	private int GetNumExtension()
	{
		return numExtension_;
	}

	/// <summary>
	/// Called only after a successful response whose open_type is 0.
	/// </summary>
	private void ItemSpaceComplete( int item_max, int stone_total )
	{
		nowSpaceCount_ = item_max;
		
		// This is a direct cast, so a reply of another type throws here and a null reply fails on
		// the next line.
		INetReqMypages_getSyncMypageData.SPlayerData player = (INetReqMypages_getSyncMypageData.SPlayerData)sendMessageScreen( (object)screenMyPage.eReceiveMessage.GetPlayerData );

		player.item_max = item_max;

		player.stone_total = stone_total;

		// Replaces the stored player record, then sends the new diamond total for display.
		sendMessageScreen( (object)screenMyPage.eReceiveMessage.SetPlayerData, player );

		sendMessageScreen( (object)screenMyPage.eReceiveMessage.SetParameterStone, player.stone_total );
	}

	private bool setCollisionEnable( bool enable )
	{
		return true;
	}

	private void BeginShop()
	{
		// Checks run in this order: a count at or above the cap, then a diamond shortage (cost
		// strictly above the total), then the confirm. Example: 20 of 20 slots shows ExtensionMax
		// even with enough diamonds, while 10 slots, a cost of 50 and 30 diamonds give
		// DiamondPurchaseConfirm.
		if ( GetSpaceCount() >= GetMaxSpaceCount() )
		{
			ChangePhase( ePhase.ExtensionMax );
		}
		else if ( GetDiaCost() > GetDiaCount() )
		{
			ChangePhase( ePhase.DiamondPurchaseConfirm );
		}
		else
		{
			ChangePhase( ePhase.ExtensionConfirm );
		}
	}
	
	/// <summary>
	/// Closes from outside the flow: it asks the dialog to close with -1 and marks the object dead
	/// without sending eSendMessage.Result. A dialog must already exist, so call it only after the
	/// first update.
	/// </summary>
	public void closeDialog()
	{
		
		dialogMediator_.closeRequest( -1 );
		
		requestDead();

	}
}
