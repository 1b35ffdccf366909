/*
 * Runs a modal dialog flow, driven by update, for restoring arena tickets with diamonds, and
 * reports how it ended to the owning screen. initialize dims the screen and calls InitPhase.
 * InitPhase pulls the price, diamond total and ticket counts from the screen through
 * sendMessageScreen, and BeginShop then picks the first phase. Each update runs the current phase:
 * on its first frame the phase builds a dialog or request, and on later frames it polls that and
 * moves on through ChangePhase. Every normal exit goes through End, which sends
 * eSendMessage.Result with an eResult and marks the object dead; release then closes the dimming
 * overlay.
 */
using System;
using UnityEngine;

public class objectFightTicketDialog : BaseObject
{
	/// <summary>
	/// Most recent dialog built by CreateDialog; dialogMediator_ is its mediator, and each phase
	/// polls its resultFix and result.
	/// </summary>
	private CommonDialog dialog_;
	private CommonDialog.Mediator dialogMediator_;
	/// <summary>
	/// Current step of the flow. phaseInit_ is false on the first update in a phase, when the step
	/// builds its dialog or request, and true afterwards, when it only polls.
	/// </summary>
	private ePhase phase_;
	private eCallType callType_;
	private bool phaseInit_;
	/// <summary>
	/// Diamond price of one recovery and the player's diamond total, both refreshed by InitPhase;
	/// diaCount_ stays -1 when player data is missing.
	/// </summary>
	private int diaCost_ = 1;
	private int diaCount_ = -1;
	private int ticketCost_ = 1;
	/// <summary>
	/// Current and maximum ticket counts. If the -1 default for the maximum is left in place,
	/// isTicketMax compares 3 &gt;= -1 and is true, so missing player data routes to CanNotRecover.
	/// </summary>
	private int numTicketNow_ = -1;
	private int numTicketMax_ = -1;
	/// <summary>
	/// Shop item id sent with the recover request; replaced by the ticket item's si_uid when the
	/// screen returns one.
	/// </summary>
	private uint siUid_ = 10005001;

	/// <summary>
	/// Pending recover request, created on entering WaitRecover; TimeOver also reads its open_type,
	/// so that phase needs this request to have finished.
	/// </summary>
	private INetReqShops_recoverPower net_;
	private bool collisionEnable_ = false;
	/// <summary>
	/// Id of the diamond purchase child while DiamondPurchase runs; messageCallback sets shopEnd_
	/// when that child reports End.
	/// </summary>
	private uint shopObject_ = BaseObject.ID_NULL;
	private bool shopEnd_ = false;

	private CommonToneDown toneDown_;

	public enum ePhase
	{
		TicketShortageAndRecoverConfirm = 0,
		WaitRecover,
		RecoverCompleted,
		TicketRecoverAndDiamondPurchaseConfirm,
		CanNotRecover,
		DiamondPurchase,
		TimeOver,
		MAX
	};
	public enum eResult
	{
		None = 0,
		GoHome,
		GoShop,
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
	private enum eDialogButton
	{
		/// <summary>
		/// Ok and No share 0, so the only button of a one-button dialog and the first of two
		/// buttons report the same index; the back button, when enabled, reports 2.
		/// </summary>
		Yes = 1,
		Ok = 0,
		No = 0,
		BackButton = 2,		
	};

	public objectFightTicketDialog(eCallType in_CallType)
	{
		callType_ = in_CallType;
	}
	public override void initialize()
	{
		// The dim overlay is added to the screen rather than as a child of this object, and
		// release closes it.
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
			// A null reply keeps the defaults; int.Parse throws if the price text is not an
			// integer.
			INetReqShops_getItemDisplayList.CShopItem item = sendMessageScreen( (object)screenMyPage.eReceiveMessage.GetShopTicketRecoverItem ) as INetReqShops_getItemDisplayList.CShopItem;
			if( item != null )
			{
				diaCost_ = int.Parse( item.price );
				siUid_ = item.si_uid;
			}
		}

		{
			INetReqMypages_getSyncMypageData.SPlayerData player = sendMessageScreen( (object)screenMyPage.eReceiveMessage.GetPlayerData ) as INetReqMypages_getSyncMypageData.SPlayerData;
			if ( player != null )
			{
				diaCount_ = player.stone_total;
				numTicketMax_ = player.arena_ticket_max;
			}
		}	

		ticketCost_ = 1;
		// The reply is unboxed as Int64 before narrowing, so the screen must return a boxed long;
		// any other boxed type throws InvalidCastException.
		numTicketNow_ = (Int32)(Int64)sendMessageScreen( (object)screenMyPage.eReceiveMessage.GetArena );

		// Because InitPhase ends in BeginShop, calling it again after a diamond purchase re-reads
		// every count and reroutes from the start.
		BeginShop();
	}

	public override void update()
	{
		// Remembering the phase lets the end of update tell whether a case changed it; if one did,
		// phaseInit_ stays false and the new phase builds its dialog on the next frame.
		ePhase prevPhase = phase_;

		switch ( phase_ )
		{
		case ePhase.TicketShortageAndRecoverConfirm:
			if ( !phaseInit_ )
			{
				string text;

				if ( callType_ == eCallType.Shop )
				{
					text = GetFormatMessage( mypageMessage.ELabels.SHOP_ARENA_RECOVER_TEXT, GetDiaCost() );
				}
				else
				{
					text = GetFormatMessage( mypageMessage.ELabels.ARENA_SHORTAGE__TEXT, GetDiaCost() );
				}

				string[] buttons;

				if ( callType_ == eCallType.Shop )
				{
					buttons = new string[]
					{
						GetMessage( mypageMessage.ELabels.SHOP_ARENA_RECOVER_BUTTON_01 ),
						GetMessage( mypageMessage.ELabels.SHOP_ARENA_RECOVER_BUTTON_00 ),
					};
				}
				else
				{
					buttons = new string[]
					{
						GetMessage( mypageMessage.ELabels.ARENA_SHORTAGE_BUTTON_01 ),
						GetMessage( mypageMessage.ELabels.ARENA_SHORTAGE_BUTTON_00 ),
					};
				}

				// Buttons are listed as BUTTON_01 then BUTTON_00, so index 1, which CreateDialog
				// colors red, is the accept choice read below as YES_BUTTON.
				CreateDialog( text, true, true, buttons );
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
						// The ticket count is checked again on accept; with 5 of 5 tickets the
						// flow shows CanNotRecover instead of sending a request.
						if ( isTicketMax() )
						{
							ChangePhase( ePhase.CanNotRecover );
						}
						else 
						{
							ChangePhase( ePhase.WaitRecover );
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
		case ePhase.WaitRecover:
			if ( !phaseInit_ )
			{
				GameManager.getScreenResident().getIndicator().setDisp( true );

				// The request is created once per entry into this phase; later frames only poll
				// isEnd while the indicator is shown.
				net_ = new INetReqShops_recoverPower( siUid_ );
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
						// The updated shop list is pushed before the open_type check, so it is
						// applied even when the flow moves to TimeOver.
						if( net_._data.shop_item_list != null )
						{
							sendMessageScreen( (object)screenMyPage.eReceiveMessage.SetShopItemList, net_._data.shop_item_list );
						}

						if( net_._data.open_type != 0 ){
							
							ChangePhase( ePhase.TimeOver );
							// This break leaves the phase switch and skips the player data update
							// below.
							break;
						}

						// Runs for every successful response with open_type 0 before the result is
						// examined, so the ticket fields are copied even for NG_POWER_MAX; only OK
						// deducts diamonds.
						TicketRecoverComplete();
						
						// Any other result closes the dialog, so the data is applied only once.
						switch ( net_._data.eResult )
						{
						case INetReqShops_recoverPower.RESULT.OK:
							ChangePhase( ePhase.RecoverCompleted );
							// ローカル通知
							LocalNotification.set( net_._data.player_data.arena_ticket_max_time, LocalNotification.Type.ticket );						
							break;
						case INetReqShops_recoverPower.RESULT.NG_POWER_MAX:
							ChangePhase( ePhase.CanNotRecover );
							break;
						default:
							End( eResult.Back );
							break;
						}
					}
				}
			}
		break;
		case ePhase.RecoverCompleted:
			if ( !phaseInit_ )
			{
				string text = GetFormatMessage( mypageMessage.ELabels.ARENA_RECOVERY_TEXT, GetDiaCost() );

				string buttonText = GetMessage(mypageMessage.ELabels.ARENA_RECOVERY_BUTTON_00);

				// One button and no back button: OK reports 0, and any other index leaves the
				// phase waiting.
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
		case ePhase.TicketRecoverAndDiamondPurchaseConfirm:
			if ( !phaseInit_ )
			{
				string text;

				if ( callType_ == eCallType.Shop )
				{
					text = GetFormatMessage( mypageMessage.ELabels.SHOP_ARENA_RECOVER_BUY_DIA_TEXT, GetDiaCost() );
				}
				else
				{
					text = GetFormatMessage( mypageMessage.ELabels.ARENA_SHORTAGE_BUY_DIA_TEXT, GetDiaCost() );
				}

				string[] buttons;

				if ( callType_ == eCallType.Shop )
				{
					buttons = new string[]
					{
						GetMessage( mypageMessage.ELabels.SHOP_ARENA_RECOVER_BUY_DIA_BUTTON_01 ),
						GetMessage( mypageMessage.ELabels.SHOP_ARENA_RECOVER_BUY_DIA_BUTTON_00 ),
					};
				}
				else
				{
					buttons = new string[]
					{
						GetMessage( mypageMessage.ELabels.ARENA_SHORTAGE_BUY_DIA_BUTTON_01 ),
						GetMessage( mypageMessage.ELabels.ARENA_SHORTAGE_BUY_DIA_BUTTON_00 ),
					};
				}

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
		case ePhase.CanNotRecover:
			if ( !phaseInit_ )
			{
				string text = GetMessage( mypageMessage.ELabels.SHOP_ARENA_FULL_WARNINGTEXT );

				string buttonText = GetMessage(mypageMessage.ELabels.SHOP_ARENA_FULL_WARNING_BUTTON_00);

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
		case ePhase.DiamondPurchase:
			if ( !phaseInit_ )
			{
				// Reached only for the Warning call type, because the Shop type ends with GoShop
				// instead.
				objectShopDiamondPurchase shopDiamondPurchase = new objectShopDiamondPurchase( null );

				shopObject_ = addObject( shopDiamondPurchase );
				initializeImmediate( shopObject_ );

				shopDiamondPurchase.SetToneDown( false );

				shopEnd_ = false;
			}
			else
			{
				// The child may end by message or by disappearing. Either way InitPhase re-reads
				// the diamond total and restarts at BeginShop, so after a successful purchase the
				// recover confirm can follow.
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
				// Any button, whatever its index, ends with GoHome.
				if ( dialogMediator_.resultFix )
				{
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
	private int GetTicketCost()
	{
		return ticketCost_;
	}
	/// <summary>
	/// Equality counts as full: 5 of 5 tickets returns true.
	/// </summary>
	private bool isTicketMax()
	{
		return GetNumTicketNow() >= GetNumTicketMax();
	}
	private int GetNumTicketNow()
	{
		return numTicketNow_;
	}
	private int GetNumTicketMax()
	{
		return numTicketMax_;
	}

	private void TicketRecoverComplete()
	{
		// This is a direct cast, unlike the as casts in InitPhase, so a reply of another type
		// throws here and a null reply fails on the next line.
		INetReqMypages_getSyncMypageData.SPlayerData player = (INetReqMypages_getSyncMypageData.SPlayerData)sendMessageScreen( (object)screenMyPage.eReceiveMessage.GetPlayerData );

		player.arena_ticket = net_._data.player_data.arena_ticket;
		player.arena_ticket_max_time = net_._data.player_data.arena_ticket_max_time;

		if ( net_._data.eResult == INetReqShops_recoverPower.RESULT.OK )
		{
			// Diamonds are deducted locally by the price read in InitPhase, not taken from the
			// response: with 10 diamonds and a cost of 1, the screen is set to 9.
			player.stone_total -= GetDiaCost();
		}

		sendMessageScreen( (object)screenMyPage.eReceiveMessage.SetPlayerData, player );

		sendMessageScreen( (object)screenMyPage.eReceiveMessage.SetParameterStone, player.stone_total );

		// The stored player record is replaced first, then the stone total is sent, and then the
		// ticket display update is requested.
		sendMessageScreen( (object)screenMyPage.eReceiveMessage.UpdateParameterArenaTicket );
	}

	private bool setCollisionEnable( bool enable )
	{
		return true;
	}

	private void BeginShop()
	{
		// A full ticket count wins over a diamond shortage. A shortage needs the cost to be
		// strictly above the total: a cost of 1 with 0 diamonds gives 1 > 0 and leads to the
		// purchase confirm, while 1 diamond leads to the recover confirm.
		if ( isTicketMax() )
		{
			ChangePhase( ePhase.CanNotRecover );
		}
		else if ( GetDiaCost() > GetDiaCount() )
		{
			ChangePhase( ePhase.TicketRecoverAndDiamondPurchaseConfirm );
		}
		else
		{
			ChangePhase( ePhase.TicketShortageAndRecoverConfirm );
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
