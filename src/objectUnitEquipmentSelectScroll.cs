/*
 * Shows one row of a scrolling equipment list and turns its buttons and icon touches into equip,
 * take-off or overwrite calls on the owning objectUnitEquipmentSelect. Setup binds a ReceiveInfo,
 * fills the labels and compares the equipment's unit_seq_id with the selected unit and with the
 * unit list from screenMyPage to pick one of three button states. It then resets the phase so that
 * update rebuilds the icons. In the RunWait phase, update acts on the button press stored by
 * sendButtonMessage and the icon touch stored by messageCallback. A tap on the wearing unit's icon
 * opens a confirmation dialog whose right button triggers OverwriteEquip, and a long press asks
 * the parent to show that unit. The equipment texture is reloaded or released whenever the row's
 * GameObject turns active or inactive.
 */
using System.Collections.Generic;
using UnityEngine;

public class objectUnitEquipmentSelectScroll : Base2DObject
{
	#region 変数

	/// <summary>
	/// Button recorded during input handling and consumed on the next RunWait update; None means no
	/// press is pending.
	/// </summary>
	private eButtonLocalId m_SelectButton;
	private UseUi m_UseUi;
	private ePhase m_Phase;
	private ReceiveInfo m_ReceiveInfo;

	/// <summary>
	/// Indexed by eIconType: slot 0 holds the equipment icon, slot 1 the icon of the unit currently
	/// wearing the equipment.
	/// </summary>
	private IconInfo[] m_Icons;
	/// <summary>
	/// Set by messageCallback on tap and cleared by IconTouchAction, which either handles it or
	/// drops it.
	/// </summary>
	private bool m_bIconTouchFlg;
	/// <summary>
	/// Set by messageCallback on long press; IconTouchAction checks it only when no tap is pending.
	/// </summary>
	private bool m_bIconPressFlg;
	private IconCallbackData m_IconTouchData;

	/// <summary>
	/// Non-null while the overwrite confirmation dialog exists; it blocks new dialogs and makes
	/// IsButtonEnable answer false.
	/// </summary>
	private CommonDialog.Mediator m_CheckDialogMediator;

																				// 装備を操作する対象のユニット
	private INetReqMypages_getAsyncMypageData.SUnit m_SelectUnit;

																				// 付け外し対象装備者
	private INetReqMypages_getAsyncMypageData.SUnit m_EquipUnit;

	/// <summary>
	/// activeSelf seen on the previous update, used to detect the frame on which the row turns
	/// active or inactive.
	/// </summary>
	private bool m_bPrevActive;

	/// <summary>
	/// True when the equipment's sacred unit table has the selected unit's unit_id as a key.
	/// </summary>
	private bool m_bSacredMatch;

	/// <summary>
	/// Chosen in Setup and changed by OverwriteEquip and ChangeEquip; it decides whether the unit
	/// icon, the equip mark and which buttons are used.
	/// </summary>
	private eButtonType m_ButtonType;
	#endregion
	
	#region コンストラクタ

	public objectUnitEquipmentSelectScroll( GameObject in_Original ,int in_Index )
	{
		setRootGameObject( in_Original );
		// Gives the used object a name built from the index, so index 3 yields "equipList_3".
		setUsedGameObjectName( in_Original.name , "equipList_" + in_Index );
	}
	#endregion

	#region UI

	/// <summary>
	/// Each value indexes szUiObjectName, so the two must keep the same order and count.
	/// </summary>
	private enum eUiObject
	{
		OffButton = 0,
		OnButton,
		EquipIcon,
		UnitIcon,
		EquipName,
		EquipText,
		EquipText2,
		Board,
		Category,
	}

	private static readonly string[] szUiObjectName = new string[]
	{
		"off-btn_eqlist",
		"on-btn_eqlist",
		"icn_eqlist_cho00",
		"icn_eqlist_cho01",
		"txt_eqlist_cho00",
		"txt_eqlist_cho01",
		"txt_eqlist_cho02",
		"plt_eqlist_cho00",
		"txt_eqlist_type00"
	};

	/// <summary>
	/// Indexes szUiSpriteName: NormalBoard selects "equip-plate_b" and SelectBoard selects
	/// "equip-plate_a".
	/// </summary>
	private enum eUiSprite
	{
		NormalBoard = 0,
		SelectBoard,
	}

	private static readonly string[] szUiSpriteName = new string[]
	{
		"equip-plate_b",
		"equip-plate_a"
	};
	public override void initialize()
	{
		// Must run before any getManageGameObject call, since the indexes below refer to the names
		// registered here.
		setupManageObjects( szUiObjectName );

		m_UseUi	= new	UseUi();

		m_UseUi.EquipName	= getManageGameObject( (int)eUiObject.EquipName	).GetComponent<UILabel>();
		m_UseUi.EquipText	= getManageGameObject( (int)eUiObject.EquipText	).GetComponent<UILabel>();
		m_UseUi.EquipText2	= getManageGameObject( (int)eUiObject.EquipText2).GetComponent<UILabel>();

		// The unit icon is built first but stored at index 1 (eIconType.Unit); the equipment icon
		// goes to index 0.
		m_Icons	= new	IconInfo[ 2 ];
		{
			IconInfo	UnitInfo		= new	IconInfo();
			UnitInfo.IconType			= eIconType.Unit;
			IconCallbackData UnitCallback	= new	IconCallbackData();

			UnitIcon unitIcon = new UnitIcon();
			// The same IconCallbackData instance is registered for tap and long press;
			// CreateIconInfo fills its fields in place later.
			unitIcon.SetTapCallback( new object[] { UnitCallback } );
			unitIcon.SetLongPressCallback( new object[] { UnitCallback } );
			unitIcon.parentObject		= getManageGameObject( (int)eUiObject.UnitIcon	);
			UIWidget uiWidget			= unitIcon.parentObject.GetComponent<UIWidget>();
			// Scale comes from the placeholder widget's size, with width reused for the z axis.
			unitIcon.setScale( new Vector3( uiWidget.width , uiWidget.height , uiWidget.width ) );
			unitIcon.setDepthVal( uiWidget.depth );
			initializeImmediate( addObject( unitIcon , string.Empty ) );

			// Stays hidden until CreateIconInfo decides whether a wearing unit is shown.
			unitIcon.setActiveFlag( false );

			UnitInfo.CallbackData		= UnitCallback;
			UnitInfo.Icon				= unitIcon;

			m_Icons[ 1 ]				= UnitInfo;
		}
		
		{
			IconInfo	EquipInfo		= new	IconInfo();
			EquipInfo.IconType			= eIconType.Equip;
			IconCallbackData EquipCallback	= new	IconCallbackData();

			UnitIcon unitIcon = new UnitIcon();
			unitIcon.SetTapCallback( new object[] { EquipCallback } );
			unitIcon.SetLongPressCallback( new object[] { EquipCallback } );
			unitIcon.parentObject		= getManageGameObject( (int)eUiObject.EquipIcon	);
			UIWidget uiWidget			= unitIcon.parentObject.GetComponent<UIWidget>();
			unitIcon.setScale( new Vector3( uiWidget.width , uiWidget.height , uiWidget.width ) );
			unitIcon.setDepthVal( uiWidget.depth );
			initializeImmediate( addObject( unitIcon , string.Empty ) );

			unitIcon.setActiveFlag( false );

			EquipInfo.CallbackData		= EquipCallback;
			EquipInfo.Icon				= unitIcon;

			m_Icons[ 0 ]				= EquipInfo;
		}
	}
	#endregion

	#region set/get/is

	public void	Setup( ReceiveInfo in_ReceiveInfo )
	{
				// データセットアップ
		m_ReceiveInfo				= in_ReceiveInfo;
		// Setup writes to the labels created in initialize, so initialize must have run first.
		m_UseUi.EquipName.text		= GetEquipName();
		m_UseUi.EquipText.text		= GetSkillText( 0 );
		m_UseUi.EquipText2.text		= GetSkillText( 1 );

				// ユニットと装備者のチェック
		m_SelectUnit				= m_ReceiveInfo.SelectUnit.UnitInfo;
		// Linear search by unit_seq_id; if no unit in the list matches, m_EquipUnit stays null and
		// the equipment counts as unworn.
		List<INetReqMypages_getAsyncMypageData.SUnit>	TempUnitList		= (List<INetReqMypages_getAsyncMypageData.SUnit>)sendMessageScreen( screenMyPage.eReceiveMessage.GetUnitList );
		m_EquipUnit						= null;
		foreach( INetReqMypages_getAsyncMypageData.SUnit Unit in TempUnitList )
		{
			if( Unit.unit_seq_id		== m_ReceiveInfo.Equip.unit_seq_id )
			{
				m_EquipUnit				= Unit;
				break;
			}
		}

				// ボタンの表示設定
		bool	bOffButton				= true;
		bool	bOnButton				= true;
		// Only one button or none is shown: worn by the selected unit gives TakeOff with only the
		// off button; worn by another unit gives Unit with neither button, so changing goes
		// through the unit icon dialog; otherwise Equip with only the on button.
		if( m_SelectUnit.unit_seq_id	== m_ReceiveInfo.Equip.unit_seq_id )
		{
						// 選択されたユニットに装備
			m_ButtonType				= eButtonType.TakeOff;
			bOnButton					= false;
			Utility.setSpriteNo( getManageGameObject( (int)eUiObject.Board ) , szUiSpriteName[ (int)eUiSprite.SelectBoard ] );
		}
		else if( m_EquipUnit			!= null )
		{
						// 他のユニットに装備
			m_ButtonType				= eButtonType.Unit;
			bOffButton					= false;
			bOnButton					= false;
			Utility.setSpriteNo( getManageGameObject( (int)eUiObject.Board ) , szUiSpriteName[ (int)eUiSprite.NormalBoard ] );
		}
		else
		{
						// 未装備
			m_ButtonType				= eButtonType.Equip;
			bOffButton					= false;
			Utility.setSpriteNo( getManageGameObject( (int)eUiObject.Board ) , szUiSpriteName[ (int)eUiSprite.NormalBoard ] );
		}
		Utility.setActiveFlagGameObject( getManageGameObject( (int)eUiObject.OffButton )	,	bOffButton	);
		Utility.setActiveFlagGameObject( getManageGameObject( (int)eUiObject.OnButton )		,	bOnButton	);


				// ローカルIDのセット
		getManageGameObject( (int)eUiObject.OffButton  ).GetComponent<UIButtonMessage>().SetValue( m_ReceiveInfo.LocalId );
		// Both buttons carry this row's LocalId as their value, which sendButtonMessage compares
		// with iUserValue_ to ignore clicks meant for other rows.
		getManageGameObject( (int)eUiObject.OnButton  ).GetComponent<UIButtonMessage>().SetValue( m_ReceiveInfo.LocalId );

		// Restarting at LoadInit makes the next update rebuild both icons for the new data.
		m_Phase						= ePhase.LoadInit;
	}

	public void	Unset()
	{
		// With no ReceiveInfo, update does nothing, button clicks go to the base class and icon
		// callbacks return null.
		m_ReceiveInfo				= null;
	}

	/// <summary>
	/// Only a click with iId_ 5 whose user value matches this row's LocalId is handled here. The
	/// press is only recorded with a sound; the screen call happens in update.
	/// </summary>
	public override bool sendButtonMessage( InputReceiveParam pParam )
	{
		if( m_ReceiveInfo == null )
		{
			return	base.sendButtonMessage( pParam );
		}

		if( pParam.iInputType_ != eInputType.Click )
		{
			return	base.sendButtonMessage( pParam );
		}
		if( pParam.iId_ != 5 )
		{
			return	base.sendButtonMessage( pParam );
		}

		if( m_ReceiveInfo.LocalId == pParam.iUserValue_ )
		{
			switch( (eButtonLocalId)pParam.iLocalId_ )
			{
			case eButtonLocalId.OffButton:
				GameManager.playSe( GameManager.eSeType.SeType_DecisionM );
				m_SelectButton		= eButtonLocalId.OffButton;
				return	true;

			case eButtonLocalId.OnButton:
				GameManager.playSe( GameManager.eSeType.SeType_DecisionM );
				m_SelectButton		= eButtonLocalId.OnButton;
				return	true;

			default:
				break;
			}
		}

		return	base.sendButtonMessage( pParam );
	}
	#endregion

	#region update

	public override void update()
	{
		if( m_ReceiveInfo == null )
		{
			return;
		}

		if( bReqDead_ )
		{
			return;
		}

		// Texture loading follows the active state so hidden rows hold no equipment texture;
		// m_bPrevActive starts false, so an active row loads on its first update.
		bool	CurrentActive		= pUsedObject_.activeSelf;
		if( CurrentActive && !m_bPrevActive )
		{
			IconResourceLoad();
		}
		else if( !CurrentActive && m_bPrevActive )
		{
			IconResourceRelease();
		}
		m_bPrevActive				= CurrentActive;

		// The phases from LoadInit to RunWait advance one step per update, with CreateIconInfo on
		// the first. RunWait is the steady state, and the Out phases step on to End, where IsClose
		// reports true.
		switch( m_Phase )
		{
		case ePhase.LoadInit:
			CreateIconInfo();
			m_Phase					= ePhase.LoadWait;
			break;

		case ePhase.LoadWait:
			m_Phase					= ePhase.InInit;
			break;

		case ePhase.InInit:
			m_Phase					= ePhase.InWait;
			break;

		case ePhase.InWait:
			m_Phase					= ePhase.RunInit;
			break;

		case ePhase.RunInit:
			m_Phase					= ePhase.RunWait;
			break;

		case ePhase.RunWait:
			// The dialog result is handled before any new input; clearing the mediator lets taps
			// open a dialog again and re-enables IsButtonEnable.
			if( m_CheckDialogMediator != null )
			{
				if( m_CheckDialogMediator.close )
				{
					if( m_CheckDialogMediator.result == (int)CommonDialog.eButtonID.Right )
					{
						OverwriteEquip();
					}

					m_CheckDialogMediator	= null;
				}
			}

			if( m_SelectButton != eButtonLocalId.None )
			{
				switch( m_SelectButton )
				{
				case eButtonLocalId.OffButton:
					m_ReceiveInfo.SelectScreen.TakeOffEquip( m_ReceiveInfo.Equip );
					break;

				case eButtonLocalId.OnButton:
					m_ReceiveInfo.SelectScreen.ChangeEquip( m_ReceiveInfo.Equip );
					break;

				default:
					break;
				}

				// Reset after the call so that one press causes exactly one screen request.
				m_SelectButton			= eButtonLocalId.None;
			}

			if( m_bIconTouchFlg || m_bIconPressFlg )
			{
				IconTouchAction();
			}
			break;

		case ePhase.OutInit:
			m_Phase					= ePhase.OutWait;
			break;

		case ePhase.OutWait:
			m_Phase					= ePhase.OutNetWait;
			break;

		case ePhase.OutNetWait:
			m_Phase					= ePhase.End;
			break;

		case ePhase.End:
			break;

		case ePhase.NetError:
			break;
		}
		
		// The base update runs after this row's logic, so dialogs added through addObject update
		// in the same frame.
		base.update();
	}
	#endregion

	#region call back

	public override object messageCallback( object message, object[] args )
	{
		if( message is UnitIcon.eMessage )
		{
			switch( (UnitIcon.eMessage)message )
			{
			case UnitIcon.eMessage.OnTap:
			{
				if( m_ReceiveInfo == null )
				{
					return	null;
				}

				if( !Utility.typeCheck( args , typeof( IconCallbackData ) ) )
				{
					DebugLog.PrintError( "argument error" , DebugLog.Category.ALL );
				}
				else
				{
					IconCallbackData data		= (IconCallbackData)args[ 0 ];
					// Callback data whose LocalId differs from this row's is ignored without
					// recording a touch.
					if( m_ReceiveInfo.LocalId == data.LocalId )
					{
						// Only unit icon touches play a sound; equipment icon touches are still
						// stored, but IconTouchAction clears them without acting.
						if( data.Unit != null )
						{
							GameManager.playSe( GameManager.eSeType.SeType_DecisionM );
						}

						m_IconTouchData	= data;
						m_bIconTouchFlg	= true;
					}
					return	null;
				}
			}
				break;

			case UnitIcon.eMessage.OnLongPress:
			{
				if( m_ReceiveInfo == null )
				{
					return	null;
				}

				if( !Utility.typeCheck( args , typeof( IconCallbackData ) ) )
				{
					DebugLog.PrintError( "argument error" , DebugLog.Category.ALL );
				}
				else
				{
					IconCallbackData data		= (IconCallbackData)args[ 0 ];
					if( m_ReceiveInfo.LocalId == data.LocalId )
					{
						if( data.Unit != null )
						{
							GameManager.playSe( GameManager.eSeType.SeType_DecisionM );
						}

						m_IconTouchData	= data;
						m_bIconPressFlg = true;
					}
					return	null;
				}
			}
				break;

			default:
				break;
			}
		}

		if( message is screenUnit.eSendMessage )
		{
			switch( (screenUnit.eSendMessage)message )
			{
			case screenUnit.eSendMessage.Close:
				return	null;

			case screenUnit.eSendMessage.IsClose:
				// Reports closed only once the phase has reached End, as set by dead or by the Out
				// phases.
				return	( m_Phase == ePhase.End );

			default:
				break;
			}
		}

		if( message is objectUnitEquipmentSelect.eSendMessage )
		{
			switch( (objectUnitEquipmentSelect.eSendMessage)message )
			{
			case objectUnitEquipmentSelect.eSendMessage.IsButtonEnable:
			{
				// Answers false while the confirmation dialog is open, and null otherwise.
				if( m_CheckDialogMediator != null )
				{
					return	false;
				}
			}
				return	null;

			default:
				break;
			}
		}

		return	base.messageCallback( message, args );
	}
	#endregion

	#region public method

	public override bool dead()
	{
		// Destroys the GameObject and marks the phase as End before requesting death, so IsClose
		// turns true.
		GameObject.Destroy( pUsedObject_ );
		m_Phase						= ePhase.End;
		requestDead();
		return	true;
	}

	public override void release()
	{
	}
	#endregion

	//----------------------------------------------------------------
	// セット
	//----------------------------------------------------------------
	public void	SetReceiveInfo( ReceiveInfo in_ReceiveInfo )
	{
		// Unlike Setup, this only stores the data: the labels, button state and phase are not
		// refreshed.
		m_ReceiveInfo				= in_ReceiveInfo;
	}

	//----------------------------------------------------------------
	// ゲット
	//----------------------------------------------------------------
	public ReceiveInfo GetReceiveInfo()
	{
		return	m_ReceiveInfo;
	}

	//----------------------------------------------------------------
	// アイコン情報作製
	//----------------------------------------------------------------
	private void	CreateIconInfo()
	{
				// ユニット情報
		IconInfo	UnitInfo	= m_Icons[ (int)eIconType.Unit ];
		// The texture from an earlier build is released first, so a rebuild after another Setup
		// gives back the old resource before loading a new one.
		if( UnitInfo.ResourceId	!= 0 )
		{
			ResourceManager.release( UnitInfo.ResourceId );
		}
		// A unit icon is only shown when another unit wears the equipment; otherwise its texture
		// id is zeroed and the icon hidden.
		if( m_ButtonType == eButtonType.Unit )
		{
			IconCallbackData UnitCallback	= UnitInfo.CallbackData;
			UnitInfo.SeqId					= m_EquipUnit.unit_seq_id;
			UnitCallback.Unit				= m_EquipUnit;
			UnitCallback.Equip				= null;
			UnitCallback.LocalId			= m_ReceiveInfo.LocalId;

			#region 画像読み込み

			// The texture name is derived from the wearing unit's image_no, and the load goes
			// through the resource cache.
			string ResName					= GameManager.getDownLoadResourceName( GameManager.eDownLoadResourceType.UI_CharaUnitPng , m_EquipUnit.image_no );
			UnitInfo.ResourceId				= ResourceManager.requestLoadCache( ResName , EResourceDataType.TEXTURE , EResourceLocation.OVER_RIDE , false );
			#endregion

			UnitInfo.Icon.SetUnitData( m_EquipUnit, string.Empty, string.Empty, true );
			UnitInfo.Icon.SetAppend( DataList.eAppendType.None );
			UnitInfo.Icon.SetTexture( UnitInfo.ResourceId );
			UnitInfo.Icon.setActiveFlag( true );
		}
		else
		{
			UnitInfo.ResourceId			= 0;
			UnitInfo.Icon.setActiveFlag( false );
		}

				// 装備情報
		IconInfo	EquipInfo	= m_Icons[ (int)eIconType.Equip ];
		if( EquipInfo.ResourceId	!= 0 )
		{
			ResourceManager.release( EquipInfo.ResourceId );
		}
		IconCallbackData EquipCallback	= EquipInfo.CallbackData;
		EquipInfo.SeqId					= m_ReceiveInfo.Equip.equip_seq_id;
		EquipCallback.Unit				= null;
		EquipCallback.Equip				= m_ReceiveInfo.Equip;
		EquipCallback.LocalId			= m_ReceiveInfo.LocalId;

		#region 画像読み込み

		string EquipResName				= GameManager.getDownLoadResourceName( GameManager.eDownLoadResourceType.UI_EquipPng , m_ReceiveInfo.Equip.image_no );
		EquipInfo.ResourceId			= ResourceManager.requestLoadCache( EquipResName , EResourceDataType.TEXTURE , EResourceLocation.OVER_RIDE , false );
		#endregion

		m_bSacredMatch					= false;
		// Matching uses unit_id (not unit_seq_id) against the keys of the sacred unit table;
		// without a sacred entry or unit table, no match is possible.
		if( EquipCallback.Equip.sacred != null && EquipCallback.Equip.sacred.units != null )
		{
			foreach( KeyValuePair<ulong, INetReqMypages_getAsyncMypageData.SSacredUnit> data in EquipCallback.Equip.sacred.units )
			{
				if( m_SelectUnit.unit_id		== data.Key )
				{
					m_bSacredMatch				= true;
					break;
				}
			}
		}

		// A single space is written rather than an empty string whenever there is no text to show.
		EquipInfo.Icon.SetUpperText( " " );
		if( m_bSacredMatch )
		{
			EquipInfo.Icon.SetUnderText( DataListTemp.GetTextTypeString( DataListTemp.eTextType.DsChange , EquipCallback.Equip ) );
		}
		else
		{
			EquipInfo.Icon.SetUnderText( " " );
		}
		EquipInfo.Icon.SetCategory( DataList.eCategory.Equip , false );
		EquipInfo.Icon.SetAppend( DataList.eAppendType.None );
		// The equip mark appears only when the selected unit itself wears this equipment.
		if (m_ButtonType == eButtonType.TakeOff)
		{
			EquipInfo.Icon.SetMark( DataList.eMarkType.Equip );
		}
		else
		{
			EquipInfo.Icon.SetMark( DataList.eMarkType.None );
		}
		EquipInfo.Icon.SetRarity( m_ReceiveInfo.Equip.rarity );
		EquipInfo.Icon.SetTexture( EquipInfo.ResourceId );
		EquipInfo.Icon.setActiveFlag( true );

		// For units with more than one slot, getEquipCategory is cast to CategoryType: 1 shows
		// message 765, 2 shows message 766, and any other value clears the label.
		if( m_SelectUnit.equip_max <= 1 )
		{
			//1枠装備しか持たないユニットの場合、メイン/サブ表記を消す
			getManageGameObject((int)eUiObject.Category).GetComponent<UILabel>().text = "";
		}
		else
		{
			switch( (CategoryType)GameManager.getEquipCategory( m_ReceiveInfo.Equip.equipment_id ) )
			{
			case CategoryType.Main:
				getManageGameObject((int)eUiObject.Category).GetComponent<UILabel>().text = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 765);
				break;
			case CategoryType.Sub:
				getManageGameObject((int)eUiObject.Category).GetComponent<UILabel>().text = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 766);
				break;
			default:
				getManageGameObject((int)eUiObject.Category).GetComponent<UILabel>().text = "";
				break;
			}
		}
	}

	//----------------------------------------------------------------
	// アイコンのコールバックデータ
	//----------------------------------------------------------------
	private void	CreateIconCallbackData( ref IconInfo io_Data )
	{
		// The unit entry is filled only when m_ButtonType is Unit and a wearer exists. On either
		// early return io_Data is left untouched, and a newly created data object is dropped.
		if( io_Data.IconType == eIconType.Unit )
		{
			if( m_ButtonType != eButtonType.Unit )
			{
				return;
			}
		}
		IconCallbackData data						= io_Data.CallbackData;
		if( data == null )
		{
			data									= new IconCallbackData();
		}

		switch( io_Data.IconType )
		{
		case eIconType.Unit:
			if( m_EquipUnit == null )
			{
				return;
			}
			data.Unit								= m_EquipUnit;
			data.Equip								= null;
			break;

		case eIconType.Equip:
			data.Unit								= null;
			data.Equip								= m_ReceiveInfo.Equip;
			break;
		}

		// The LocalId is copied last so that every filled entry carries this row's id for the
		// LocalId checks in messageCallback.
		data.LocalId								= m_ReceiveInfo.LocalId;
		io_Data.CallbackData						= data;
	}

	//----------------------------------------------------------------
	// アイコンタッチ時のアクション
	//----------------------------------------------------------------
	private void	IconTouchAction()
	{
		if( m_IconTouchData == null )
		{
			DebugLog.PrintError( "not icon touch data !!" , DebugLog.Category.ALL );
			return;
		}
		// Equipment icon touches carry no unit, so every flag is cleared without any action.
		if( m_IconTouchData.Unit == null )
		{
			m_bIconTouchFlg			= false;
			m_bIconPressFlg			= false;
			m_IconTouchData			= null;
			return;
		}

		// A tap wins over a long press when both are set. A tap that arrives while a dialog is
		// open stays pending and opens a new dialog after the current one closes.
		if( m_bIconTouchFlg )
		{
			if( m_CheckDialogMediator != null )
			{
				return;
			}

			m_bIconTouchFlg			= false;
			string szMsg			= SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 284);
			string[] aButtonText	= new string[]
			{
				SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 3),
				SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 2)
			};

			// The dialog is added as a child of this row, and update polls its mediator each
			// frame. Its right button is colored red and is the only result that leads to
			// OverwriteEquip, while the left button acts as back.
			CommonDialog CheckDlg	= new CommonDialog();
			m_CheckDialogMediator	= CheckDlg.getMediator();
			addObject( CheckDlg , string.Empty );

			m_CheckDialogMediator.setupDialog(
				CommonDialog.Small,
				szMsg,
				false ,
				false ,
				aButtonText
			);

			m_CheckDialogMediator.setButtonType( (int)CommonDialog.eButtonID.Right , CommonDialog.ButtonType.ColorRed );
			m_CheckDialogMediator.setBackButton( (int)CommonDialog.eButtonID.Left );

			m_bIconTouchFlg			= false;
			m_IconTouchData			= null;
		}
		else if( m_bIconPressFlg )
		{
			// Passes the wearer's unit_seq_id to the parent, which opens the unit info.
			sendMessageParent( objectUnitEquipmentSelect.eReceiveMessage.OpenCharaInfo , new object[]{ m_IconTouchData.Unit.unit_seq_id } );
			m_bIconPressFlg			= false;
			m_IconTouchData			= null;
		}
	}

	//----------------------------------------------------------------
	// 装備の付け替え
	//----------------------------------------------------------------
	private void	OverwriteEquip()
	{
		// The previous wearer is passed along with the equipment. Afterwards this row treats the
		// selected unit as the wearer, but labels, buttons and icons are not rebuilt here.
		m_ReceiveInfo.SelectScreen.OverwriteEquip( m_ReceiveInfo.Equip , m_EquipUnit );

		m_EquipUnit				= m_SelectUnit;
		m_ButtonType			= eButtonType.TakeOff;
	}

	//----------------------------------------------------------------
	// 装備の装着
	//----------------------------------------------------------------
	private void	ChangeEquip()
	{
		m_ReceiveInfo.SelectScreen.ChangeEquip( m_ReceiveInfo.Equip );

		// Same local update as OverwriteEquip: the selected unit becomes the wearer and the state
		// becomes TakeOff.
		m_EquipUnit				= m_SelectUnit;
		m_ButtonType			= eButtonType.TakeOff;
	}


	//----------------------------------------------------------------
	// 画像の読み込み
	//----------------------------------------------------------------
	private void	IconResourceLoad()
	{
		// Only the equipment texture is reloaded; the unit icon keeps whatever CreateIconInfo gave
		// it.
		if( m_Icons == null )
		{
			return;
		}

		string EquipResName			= GameManager.getDownLoadResourceName( GameManager.eDownLoadResourceType.UI_EquipPng , m_ReceiveInfo.Equip.image_no );
		m_Icons[ (int)eIconType.Equip ].ResourceId
			= ResourceManager.requestLoadCache( EquipResName , EResourceDataType.TEXTURE , EResourceLocation.OVER_RIDE , false );
		m_Icons[ (int)eIconType.Equip ].Icon.SetTexture( m_Icons[ (int)eIconType.Equip ].ResourceId );
	}

	//----------------------------------------------------------------
	// 画像の開放
	//----------------------------------------------------------------
	private void	IconResourceRelease()
	{
		if( m_Icons == null )
		{
			return;
		}

		ResourceManager.release( m_Icons[ (int)eIconType.Equip ].ResourceId	);
		// Zeroing the id keeps CreateIconInfo from releasing the same resource a second time.
		m_Icons[ (int)eIconType.Equip ].ResourceId						= 0;
	}
	//----------------------------------------------------------------

	/// <summary>
	/// 装備名取得
	/// </summary>
	private string	GetEquipName()
	{
		string strName	= GameManager.getEquipName( m_ReceiveInfo.Equip.equipment_id );
		string strAdd	= string.Empty;

		// A plus of 0 leaves the bare name; for example a plus of 2 appends message 87 formatted
		// with 2.
		if( m_ReceiveInfo.Equip.plus > 0 )
		{
			strAdd	= SystemManager.getMessageManager().getFormatMessage( EResourceMessage.SYSTEM, 87, m_ReceiveInfo.Equip.plus );
		}

		return	strName + strAdd;
	}
	//----------------------------------------------------------------
	/// <summary>
	/// 装備能力取得
	/// </summary>
	/// <param name="type">
	/// 0:基本
	/// 1:聖痕
	/// </param>
	private string	GetSkillText( int type )
	{
		// 0 gives the base description, and any other value gives the sacred description.
		if( type == 0 )
		{
			return	GameManager.getEquipDescription( m_ReceiveInfo.Equip.equipment_id );
		}

		return	GameManager.getEquipSacredDescription( m_ReceiveInfo.Equip.equipment_id );
	}
	//----------------------------------------------------------------

	#region クラス,定義

	public enum eIconType
	{
		Equip = 0,
		Unit,

		/// <summary>
		/// MAX equals 2, the size of m_Icons, and the values above serve directly as its indexes.
		/// </summary>
		MAX
	}

	public class IconCallbackData
	{
		/// <summary>
		/// Exactly one of Unit and Equip is set: Unit for the unit icon and Equip for the equipment
		/// icon.
		/// </summary>
		public INetReqMypages_getAsyncMypageData.SUnit	Unit		= null;
		public INetReqMypages_getAsyncMypageData.SEquip	Equip		= null;
		public int										LocalId		= 0;
	}

	public class IconInfo
	{
		public long										SeqId			= 0;
		/// <summary>
		/// Zero means no texture is held for this icon.
		/// </summary>
		public uint										ResourceId		= 0;
		public UnitIcon									Icon			= null;
		public eIconType								IconType		= eIconType.Equip;
		public IconCallbackData							CallbackData	= null;
	}


	public class ReceiveInfo
	{
		/// <summary>
		/// Identifies this row in the button values and icon callback data, so input meant for
		/// other rows can be ignored.
		/// </summary>
		public int									LocalId				= 0;
		public INetReqMypages_getAsyncMypageData.SEquip			Equip				= null;

		public UnitSort.UnitDataResource			SelectUnit			= null;
		public objectUnitEquipmentSelect			SelectScreen		= null;
	}

	private class UseUi
	{
		public UILabel	EquipName		= null;
		public UILabel	EquipText		= null;
		public UILabel	EquipText2		= null;
	}



	private enum ePhase
	{
		LoadInit = 0,
		LoadWait,
		InInit,
		InWait,
		RunInit,
		RunWait,
		OutInit,
		OutWait,
		OutNetWait,
		End,

		NetError,
	}

	private enum eButtonLocalId
	{
		None = 0,

		/// <summary>
		/// OnButton follows as 60; both are compared with the click's iLocalId_.
		/// </summary>
		OffButton = 59,
		OnButton,
	}

	private enum CategoryType
	{
		/// <summary>
		/// Compared with the value returned by getEquipCategory, so Sub equals 2.
		/// </summary>
		Main = 1,
		Sub,
	}

	private enum eButtonType
	{
		Equip = 0,
		TakeOff,		// 外す
		Unit,			// ユニットに装備
	}
	#endregion
}
