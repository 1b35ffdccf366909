/*
 * Checks the player's state against the limits picked by a bit mask, opens a warning dialog for
 * the first limit that is exceeded, and turns that dialog's reply into a single navigation result.
 * Init stores the mask and screen id and must run before the public Create, which tests Unit,
 * Item, Equip, PartyCost, Stamina and Ticket in that order. The private Create then adds the
 * matching child dialog and sets bCreate_. The child reports back through messageCallback, where a
 * SetResult overload fills Result_ and bCreate_ is cleared. Callers poll isEndDialog, then read
 * GetResult and GetDialogType. Player data comes from the owning screen through sendMessageScreen,
 * using screenMyPage message ids.
 */
using UnityEngine;
using System.Collections.Generic;

public class objectWarningDialog : BaseObject
{
	/// <summary>
	/// Bit mask of eType flags passed to Init; each set bit turns on one check in the public
	/// Create.
	/// </summary>
	private long					Type_;

	private objectUnitSpaceDialog	Unit_;
	private objectItemSpaceDialog	Item_;
	private objectEquipSpaceDialog	Equip_;
	private objectCostOverDialog	PartyCost_;
	private objectStaminaDialog		Stamina_;
	private objectFightTicketDialog	Ticket_;
	/// <summary>
	/// Reset to None whenever a dialog opens; set later by a SetResult overload, or set directly
	/// for the cost-over dialog.
	/// </summary>
	private eResult					Result_;

	private objectUnitSpaceDialog.eResult		UnitResult_;
	private objectItemSpaceDialog.eResult		ItemResult_;
	private objectEquipSpaceDialog.eResult		EquipResult_;
	private objectStaminaDialog.eResult			StaminaResult_;
	private objectFightTicketDialog.eResult		TicketResult_;

	/// <summary>
	/// Object ids returned by addObject; the private Create uses them to skip opening a second
	/// dialog of a kind whose earlier one is still alive.
	/// </summary>
	private uint			UnitId_;
	private uint			ItemId_;
	private uint			EquipId_;
	private uint			PartyCostId_;
	private uint			StaminaId_;
	private uint			TicketId_;
	private eType			CreateDialogType_;

	/// <summary>
	/// True from the moment a dialog opens until its result message arrives; while true, the public
	/// Create returns true at once without checking again.
	/// </summary>
	private bool			bCreate_;

	/// <summary>
	/// Slack added to the server maximums before comparing; set only through the write-only
	/// properties below, and 0 when never set.
	/// </summary>
	private int				LimitPlusUnit_;
	private int				LimitPlusItem_;
	private int				LimitPlusEquip_;

	public enum			eResult
	{
		None,
		GoHome,
		GoUnit,
		GoPartyEdit,
		GoShop,
		GoPub,
		GoItem,
		GoEquip,
		Back,
		Error,
	}
	public enum			eType
	{
		None		= 0x00,
		Unit		= 0x01,
		Item		= 0x02,
		Equip		= 0x04,
		PartyCost	= 0x08,
		Stamina		= 0x10,
		Ticket		= 0x20,

		/// <summary>
		/// OR of all six flags, so every check is enabled.
		/// </summary>
		All			= 0x3f,
	}

	public			objectWarningDialog()
	{
	}
	/// <summary>
	/// Resets bCreate_ but leaves Result_ and CreateDialogType_ as they were.
	/// </summary>
	public void Init(long in_Type, uint in_ScreenId) {
		setScreenId( in_ScreenId );

		Type_ = in_Type;

		bCreate_ = false;
	}

	/// <summary>
	/// While a dialog is open, the dialog counts as finished once Result_ leaves None; with no
	/// dialog open it returns true, which also covers the moment after a result has cleared
	/// bCreate_.
	/// </summary>
	public bool isEndDialog(){
		if(bCreate_ == true) {
			return( eResult.None != Result_ );
		}

		return( true );
	}

	public eResult			GetResult()
	{
		return( Result_ );
	}

	public eType			GetDialogType()
	{
		return( CreateDialogType_ );
	}

	/// <summary>
	/// Returns true when a warning dialog was opened or one is already open, and false when no
	/// check fails or input is missing. The checks run in order and the first exceeded limit opens
	/// its dialog and ends the call. A value of -1 means "not given": PartyCost needs the party id,
	/// Stamina needs the quest stamina, and Ticket falls back to 1.
	/// </summary>
	public bool Create( int in_PartyId=-1, int in_QuestStamina=-1, int in_Ticket=-1 ) {
		if( bCreate_ == true ) return( true );
		string strLog = "Warning Dialog\n";

		// The count comes from the screen's cached unit list if it has one, otherwise from a total
		// query. Example: unit_max 100 with LimitPlusUnit_ 5 gives 105; 106 units opens the
		// dialog, 105 does not.
		if( (Type_ & (long) eType.Unit) > 0 ) {
			INetReqMypages_getSyncMypageData.SPlayerData	pd	= (INetReqMypages_getSyncMypageData.SPlayerData)sendMessageScreen( (object) screenMyPage.eReceiveMessage.GetPlayerData );

			List<INetReqMypages_getAsyncMypageData.SUnit>	us
				= (List<INetReqMypages_getAsyncMypageData.SUnit>)sendMessageScreen( (object) screenMyPage.eReceiveMessage.GetUnitList );

			int				n = 0;
			if( us != null ) {
				strLog += "TempUnitList exist";
				n = us.Count;
			}
			else
			{
				strLog += "TempUnitList none";
				n = (int)sendMessageScreen ((object)screenMyPage.eReceiveMessage.GetUnitTotal);
			}
			strLog += ", NumUnit = " + n + "\n";

			if (pd.unit_max + LimitPlusUnit_ < n) {
				Create( eType.Unit );
				return( true );
			}
		}
		if( (Type_ & (long) eType.Item) > 0 ) {
			INetReqMypages_getSyncMypageData.SPlayerData	pd	= (INetReqMypages_getSyncMypageData.SPlayerData)sendMessageScreen( (object) screenMyPage.eReceiveMessage.GetPlayerData );

			List<INetReqMypages_getAsyncMypageData.SItem>	its
				= (List<INetReqMypages_getAsyncMypageData.SItem>)sendMessageScreen( (object) screenMyPage.eReceiveMessage.GetItemList );

			int				n = 0;
			if( its != null ) {
				strLog += "tempItemList exist";
				// Items are counted as 99-unit storage blocks by CountItem, not as list entries.
				n = CountItem(its);
			}
			else
			{
				strLog += "tempItemList none";
				n = (int)sendMessageScreen ((object)screenMyPage.eReceiveMessage.GetItemTotal);
			}

			strLog += ", NumItem = " + n + "\n";
			DebugLog.Print( strLog, DebugLog.Category.ALL );

			if (pd.item_max + LimitPlusItem_ < n) {
				Create( eType.Item );
				return( true );
			}
		}
		if( (Type_ & (long) eType.Equip) > 0 ) {
			INetReqMypages_getSyncMypageData.SPlayerData	pd	= (INetReqMypages_getSyncMypageData.SPlayerData)sendMessageScreen( (object) screenMyPage.eReceiveMessage.GetPlayerData );

			Dictionary<long, INetReqMypages_getAsyncMypageData.SEquip> es
				= (Dictionary<long, INetReqMypages_getAsyncMypageData.SEquip>)sendMessageScreen( (object) screenMyPage.eReceiveMessage.GetEquipmentList );

			int				n = 0;
			if( es != null ) {
				strLog += "TempEquipList exist";
				n = es.Count;
			}
			else
			{
				strLog += "TempEquipList none";
				n = (int)sendMessageScreen ((object)screenMyPage.eReceiveMessage.GetEquipTotal);
			}
			strLog += ", NumEquip = " + n + "\n";

			if (pd.equip_max + LimitPlusEquip_ < n) {
				Create( eType.Equip );
				return( true );
			}
		}
		// Sums the cost of the six slots of the given deck, skipping empty slots and units not
		// found. Example: costs 10 and 12 give 22, and if pd.cost is 20 the dialog opens.
		if( (Type_ & (long) eType.PartyCost) > 0 ) {
			INetReqMypages_getSyncMypageData.SPlayerData	pd	= (INetReqMypages_getSyncMypageData.SPlayerData)sendMessageScreen( (object) screenMyPage.eReceiveMessage.GetPlayerData );
			if( ( pd == null )) return( false );

			int				cost = 0;

			for( int n = 0; n < 6; n++ )
			{
				// Because this check is inside the loop, a -1 party id fails on the first pass,
				// before any lookup.
				if( in_PartyId == -1 )
				{
					DebugLog.PrintError( "error!! Unset player id", DebugLog.Category.ALL );
					return( false );
				}
				INetReqMypages_getAsyncMypageData.SUnit	ud = getUnitData( in_PartyId, n );
				if( ud == null ) continue;
				cost += ( ud.cost );
			}

			strLog += ", Cost = " + cost + "\n";

			if( pd.cost < cost ) {
				Create( eType.PartyCost );
				return( true );
			}
		}
		if( (Type_ & (long) eType.Stamina) > 0 ) {
			INetReqMypages_getSyncMypageData.SPlayerData	pd	= (INetReqMypages_getSyncMypageData.SPlayerData)sendMessageScreen( (object) screenMyPage.eReceiveMessage.GetPlayerData );
			if( ( pd == null )) return( false );

			if( in_QuestStamina == -1 ) {
				DebugLog.PrintError( "error!! unset quest stamina", DebugLog.Category.ALL );
				return( false );
			}

			// A quest needing more than the stamina maximum opens the dialog in QuestWarning mode;
			// otherwise a shortfall against current stamina opens it in Warning mode. Example: max
			// 50, current 20, quest 30 gives Warning, while quest 60 gives QuestWarning.
			if( pd.stamina_max < in_QuestStamina ) {
				Create( eType.Stamina, true );
				return( true );
			}
			else
			if( pd.stamina < in_QuestStamina ) {
				Create( eType.Stamina );
				return( true );
			}
		}
		// The required count defaults to 1 and is compared with the value the screen returns for
		// GetArena.
		if( (Type_ & (long) eType.Ticket) > 0 ) {
			int				ticket = 1;
			if( in_Ticket != -1 ) ticket=in_Ticket;
			long arena = (long)sendMessageScreen( (object) screenMyPage.eReceiveMessage.GetArena );
			if( arena < ticket ) {
				Create( eType.Ticket );
				return( true );
			}
		}

		return( false );
	}

	/// <summary>
	/// Each child dialog sends its own eSendMessage.Result with its eResult in args[0]. The args
	/// are type-checked first; on a mismatch an error is logged and the message falls through to
	/// the base handler. When handled, null is returned and bCreate_ is cleared so Result_ becomes
	/// final. The cost-over reply ignores args and always maps to GoPartyEdit.
	/// </summary>
	public override object messageCallback( object message, params object[] args )
	{
		if( message is objectUnitSpaceDialog.eSendMessage ) {
			switch( (objectUnitSpaceDialog.eSendMessage) message ) {
			case objectUnitSpaceDialog.eSendMessage.Result:
				if( false == Utility.typeCheck( args, typeof( objectUnitSpaceDialog.eResult ) ) ) {
					DebugLog.PrintError( "argument error", DebugLog.Category.ALL );
				}
				else {
					SetResult( (objectUnitSpaceDialog.eResult)(int)args[0] );
					bCreate_ = false;
					return( null );
				}
				break;
			}
		}
		if( message is objectItemSpaceDialog.eSendMessage ) {
			switch( (objectItemSpaceDialog.eSendMessage) message ) {
			case objectItemSpaceDialog.eSendMessage.Result:
				if( false == Utility.typeCheck( args, typeof( objectItemSpaceDialog.eResult ) ) ) {
					DebugLog.PrintError( "argument error", DebugLog.Category.ALL );
				}
				else {
					SetResult( (objectItemSpaceDialog.eResult)(int)args[0] );
					bCreate_ = false;
					return( null );
				}
				break;
			}
		}
		if( message is objectEquipSpaceDialog.eSendMessage ) {
			switch( (objectEquipSpaceDialog.eSendMessage) message ) {
			case objectEquipSpaceDialog.eSendMessage.Result:
				if( false == Utility.typeCheck( args, typeof( objectEquipSpaceDialog.eResult ) ) ) {
					DebugLog.PrintError( "argument error", DebugLog.Category.ALL );
				}
				else {
					SetResult( (objectEquipSpaceDialog.eResult)(int)args[0] );
					bCreate_ = false;
					return( null );
				}
				break;
			}
		}
		if( message is objectStaminaDialog.eSendMessage ) {
			switch( (objectStaminaDialog.eSendMessage) message ) {
			case objectStaminaDialog.eSendMessage.Result:
				if( false == Utility.typeCheck( args, typeof( objectStaminaDialog.eResult ) ) ) {
					DebugLog.PrintError( "argument error", DebugLog.Category.ALL );
				}
				else {
					SetResult( (objectStaminaDialog.eResult)(int)args[0] );
					bCreate_ = false;
					return( null );
				}
				break;
			}
		}
		if( message is objectCostOverDialog.eSendMessage ) {
			switch( (objectCostOverDialog.eSendMessage) message ) {
			case objectCostOverDialog.eSendMessage.Result:
				Result_ = eResult.GoPartyEdit;
				bCreate_ = false;
				return( null );
			}
		}
		if( message is objectFightTicketDialog.eSendMessage ) {
			switch( (objectFightTicketDialog.eSendMessage) message ) {
			case objectFightTicketDialog.eSendMessage.Result:
				if( false == Utility.typeCheck( args, typeof( objectFightTicketDialog.eResult ) ) ) {
					DebugLog.PrintError( "argument error", DebugLog.Category.ALL );
				}
				else {
					SetResult( (objectFightTicketDialog.eResult)(int)args[0] );
					bCreate_ = false;
					return( null );
				}
				break;
			}
		}
		return( base.messageCallback( message, args ) );
	}
	/// <summary>
	/// The cost-over dialog is removed with requestDead and the others with closeDialog; only
	/// children created by this object are non-null here.
	/// </summary>
	public override void release() {
		if( Unit_		!= null ) Unit_.closeDialog();
		if( Item_		!= null ) Item_.closeDialog();
		if( Equip_		!= null ) Equip_.closeDialog();
		if( Stamina_	!= null ) Stamina_.closeDialog();
		if( PartyCost_	!= null ) PartyCost_.requestDead();
		if( Ticket_		!= null ) Ticket_.closeDialog();
	}

	public int LimitPlusUnit {
		set { LimitPlusUnit_ = value; }
	}
	public int LimitPlusItem {
		set { LimitPlusItem_ = value; }
	}
	public int LimitPlusEquip {
		set { LimitPlusEquip_ = value; }
	}

	/// <summary>
	/// If a dialog of the same kind is still alive, it returns without touching Result_ or
	/// bCreate_. Otherwise it builds the dialog, registers it with addObject, keeps the id and
	/// initializes it through initializeImmediate. It then records the type, resets Result_ to None
	/// and marks a dialog as open.
	/// </summary>
	private void Create( eType in_Type, bool isMaxOver=false ) {
		switch( in_Type ) {
		case eType.Unit:
			if( getScreen().isObjectAlive( UnitId_ ) ) return;
			Unit_	= new objectUnitSpaceDialog( objectUnitSpaceDialog.eCallType.Warning );
			initializeImmediate( UnitId_ = addObject( Unit_ ) );
			break;
		case eType.Item:
			if( getScreen().isObjectAlive( ItemId_ ) ) return;
			Item_	= new objectItemSpaceDialog( objectItemSpaceDialog.eCallType.Warning );
			initializeImmediate( ItemId_ = addObject( Item_ ) );
			break;
		case eType.Equip:
			if( getScreen().isObjectAlive( EquipId_ ) ) return;
			Equip_	= new objectEquipSpaceDialog( objectEquipSpaceDialog.eCallType.Warning );
			initializeImmediate( EquipId_ = addObject( Equip_ ) );
			break;
		case eType.PartyCost:
			if( getScreen().isObjectAlive( PartyCostId_ ) ) return;
			PartyCost_	= new objectCostOverDialog();
			initializeImmediate( PartyCostId_ = addObject( PartyCost_ ) );
			break;
		case eType.Stamina:
			if( getScreen().isObjectAlive( StaminaId_ ) ) return;
			Stamina_	= new objectStaminaDialog( isMaxOver ? objectStaminaDialog.eCallType.QuestWarning : objectStaminaDialog.eCallType.Warning );
			initializeImmediate( StaminaId_ = addObject( Stamina_ ) );
			break;
		case eType.Ticket:
			if( getScreen().isObjectAlive( TicketId_ ) ) return;
			Ticket_	= new objectFightTicketDialog( objectFightTicketDialog.eCallType.Warning );
			initializeImmediate( TicketId_ = addObject( Ticket_ ) );
			break;
		}
		CreateDialogType_ = in_Type;
		Result_ = eResult.None;
		bCreate_ = true;
	}

	/// <summary>
	/// Goes from deck to slot to unit_seq_id, then searches the unit list one by one for that id. A
	/// seq id of -1 marks an empty slot, and any missing step returns null.
	/// </summary>
	private INetReqMypages_getAsyncMypageData.SUnit		getUnitData( int in_PartyId, int in_Place ) {
		INetReqMypages_getSyncMypageData.SParty	pd = getPartyData( in_PartyId, in_Place );
		if( pd == null ) return( null );

		long	unitSeqId = pd.unit_seq_id;
		if( unitSeqId == -1 ) return( null );

		List<INetReqMypages_getAsyncMypageData.SUnit>	ud = (List<INetReqMypages_getAsyncMypageData.SUnit>)		sendMessageScreen( (object) screenMyPage.eReceiveMessage.GetUnitList );
		if( ud == null ) return( null );
		for( int n = 0; n < ud.Count; n++ ) {
			if( ud[n].unit_seq_id != unitSeqId ) continue;
			return( ud[n] );
		}

		return( null );
	}
	private INetReqMypages_getSyncMypageData.SParty		getPartyData( int in_PartyId, int in_Place ) {
		INetReqMypages_getSyncMypageData.SPartyDeck	pd = getDeckData( in_PartyId );
		// A slot index beyond the deck's partyList returns null instead of reading past the list.
		if( ( pd == null ) || (pd.partyList.Count <= in_Place )) return( null );

		return( pd.partyList[in_Place] );
	}
	private INetReqMypages_getSyncMypageData.SPartyDeck	getDeckData( int in_PartyId ) {
		List<INetReqMypages_getSyncMypageData.SPartyDeck>	pd = (List<INetReqMypages_getSyncMypageData.SPartyDeck>)sendMessageScreen( (object) screenMyPage.eReceiveMessage.GetPartyDeckList );
		if( ( pd == null )) return( null );

		// in_PartyId is used directly as an index, so it must be a valid position in the deck
		// list.
		return( pd[in_PartyId] );
	}

	/// <summary>
	/// Each overload turns a child dialog's eResult into this class's eResult. A value that is not
	/// listed leaves Result_ at None, and because the caller clears bCreate_, isEndDialog still
	/// returns true.
	/// </summary>
	private	void			SetResult( objectUnitSpaceDialog.eResult in_Result ) {
		switch( in_Result ) {
		case objectUnitSpaceDialog.eResult.GoHome:	Result_ = eResult.GoHome;	break;
		case objectUnitSpaceDialog.eResult.GoShop:	Result_ = eResult.GoShop;	break;
		case objectUnitSpaceDialog.eResult.GoChara:	Result_ = eResult.GoUnit;	break;
		case objectUnitSpaceDialog.eResult.Back:	Result_ = eResult.Back;		break;
		}
	}
	private	void			SetResult( objectItemSpaceDialog.eResult in_Result ) {
		switch( in_Result ) {
		case objectItemSpaceDialog.eResult.GoHome:	Result_ = eResult.GoHome;	break;
		case objectItemSpaceDialog.eResult.GoShop:	Result_ = eResult.GoShop;	break;
		case objectItemSpaceDialog.eResult.GoItem:	Result_ = eResult.GoItem;	break;
		case objectItemSpaceDialog.eResult.Back:	Result_ = eResult.Back;		break;
		}
	}
	private	void			SetResult( objectEquipSpaceDialog.eResult in_Result ) {
		switch( in_Result ) {
		case objectEquipSpaceDialog.eResult.GoHome:	Result_ = eResult.GoHome;	break;
		case objectEquipSpaceDialog.eResult.GoShop:	Result_ = eResult.GoShop;	break;
		case objectEquipSpaceDialog.eResult.GoEquip:Result_ = eResult.GoEquip;	break;
		case objectEquipSpaceDialog.eResult.Back:	Result_ = eResult.Back;		break;
		}
	}
	/// <summary>
	/// Only Back and Error are mapped from the stamina dialog.
	/// </summary>
	private	void			SetResult( objectStaminaDialog.eResult in_Result ) {
		switch( in_Result ) {
		case objectStaminaDialog.eResult.Back:		Result_ = eResult.Back;		break;
		case objectStaminaDialog.eResult.Error:		Result_ = eResult.Error;	break;
		}
	}
	private	void			SetResult( objectFightTicketDialog.eResult in_Result ) {
		switch( in_Result ) {
		case objectFightTicketDialog.eResult.GoHome:	Result_ = eResult.GoHome;	break;
		case objectFightTicketDialog.eResult.GoShop:	Result_ = eResult.GoShop;	break;
		case objectFightTicketDialog.eResult.Back:		Result_ = eResult.Back;		break;
		}
	}


	//  所持アイテムの合計を計算
	int				CountItem( List<INetReqMypages_getAsyncMypageData.SItem> TempItemList){

		// Each entry uses ceil(amount / 99) blocks. Example: 250 loops at 250, 151 and 52, giving
		// 3; 99 gives 1; 0 or less gives 0. The item name is looked up only to build the log text.
		int			Count = 0;
		string		log = "Item = \n";

		//  アイテムの数だけ繰り返し
		foreach( INetReqMypages_getAsyncMypageData.SItem item in TempItemList ){

			// アイテム99個ごとにItemが入るブロックが作られる。
			for( int Amount = item.amount ; Amount > 0; Amount -= 99 ){
				Count ++;

				string name = GameManager.getItemName( item.item_id );
				log += name+", Count = "+Count+"\n";
			}
		}
		DebugLog.Print( log, DebugLog.Category.ALL );
		return(Count);
	}

	//  合体に利用しているアイテム数
	int			GetFormationNum( ulong itemId ) {
		// Returns the amount of the first formation slot whose item_id matches, or 0 when none
		// does.
		List<INetReqMypages_getAsyncMypageData.SItemFormSlot>
		fs = (List<INetReqMypages_getAsyncMypageData.SItemFormSlot>)sendMessageScreen( (object) screenMyPage.eReceiveMessage.GetItemFormation );
		foreach( INetReqMypages_getAsyncMypageData.SItemFormSlot fo in fs ){
			if( fo.item_id == itemId )
				return((int)fo.amount);
		}
		return(0);
	}

}
