/*
 * Shows the player's units as a scrollable icon grid that can be filtered by attribute and sorted,
 * and opens an equipment editor for a tapped unit. update drives a phase state machine. The load
 * phases build sort resources and icon data, wait for resources, sort, and play the in-animations.
 * In the running phase, button, tap and long-press input that sendButtonMessage and
 * messageCallback only latch as flags is acted on. A tap plays the out-animations and hands
 * control to an objectUnitEquipmentSelect child, which shares m_ChangeEquipList; when that child
 * ends, the list is rebuilt from LoadInit. On leaving with pending edits, a setEquipments request
 * is sent, and the mypage unit and equipment lists are then either patched from the response or
 * restored from the backups taken in initialize.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Managed UI children are looked up by index with getManageGameObject, using the eUiObject values
/// against the szUiObjectName table.
/// </summary>
public class objectUnitEquipmentSummary : Base2DObject
{
	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public objectUnitEquipmentSummary(){}

	/// <summary>
	/// Holds the three labels that are fetched once in initialize and rewritten whenever the unit
	/// count or sort type changes.
	/// </summary>
	public class UseUi
	{
		public UILabel NumUnitNow;
		public UILabel NumUnitMax;
		public UILabel ButtonText;
	}

	/// <summary>
	/// ソートダイアログ返却データ.
	/// </summary>
	public class UnitIconCallbackData
	{
		public INetReqMypages_getAsyncMypageData.SUnit unit;
		public bool isOwn;
	}

	/// <summary>
	/// Stored in UnitSort.UnitDataResource.Obj so that CreateUnitIcon can recover each unit's icon
	/// data after UnitSort has reordered or filtered the resources.
	/// </summary>
	public class UnitDataListData
	{
		public DataListTemp IconData;
	}

	private const float	 ICON_SIZE					= 96.0f;
	private const float  ICON_OFFSET				= 5.0f;
	/// <summary>
	/// Evaluates to 101.
	/// </summary>
	private const float  ICON_SIZE_PLUS_OFFSET		= ICON_SIZE + ICON_OFFSET;
	private static readonly Vector2 	SCROLL_VIEW_LEFT_TOP 		= new Vector2( -320.0f, -10.0f );
	/// <summary>
	/// Evaluates to -10 - 48 = -58 and is passed to SetupInfoSummary as the starting Y of the list.
	/// </summary>
	private static readonly float		START_OFFSET_Y 				= SCROLL_VIEW_LEFT_TOP.y - 48.0f;

	/// <summary>
	/// Its yMax is -700 + 800 = 100; CreateUnitList keeps that top edge and extends the bottom by
	/// the screen height scale size.
	/// </summary>
	private static readonly Rect 		SCROLL_VIEW_USE_RECT 		= new Rect( -320.0f, -700.0f, 640.0f, 800.0f );
	private static readonly Vector2		SCROLL_VIEW_POS 			= new Vector2( 0.0f, 304.0f );
	private const float					ICON_SPACE_REVISION			= 57.6f;	// 左詰めしすぎるので調整

	private const float 				SCROLL_SIZE_X				= 640.0f;

	private const int 					CHARA_ICON_DEPTH			= 30;

	/// <summary>
	/// NGUI colour markup; CreateUnitList closes it with "[-]" so that only the unit count turns
	/// red.
	/// </summary>
	private const string				UNIT_OVER_COLOR				= "[ff0000]";


	UnityEngine.Animation 	m_TopAnim;
	UnityEngine.Animation 	m_PartsAnim;

	DataList				m_DataList;
	UnitIconList			m_UnitIconList;

	UIScrollView			m_UiScrollView;

	UseUi 					m_UseUi;

	/// <summary>
	/// Full list rebuilt from the mypage unit list by CreateUnitDataList; SetFilter and
	/// CreateUnitIcon only derive views from it.
	/// </summary>
	List<UnitSort.UnitDataResource>	m_UnitDataList;
	/// <summary>
	/// The sorted and filtered list that is actually displayed; m_IconTouchIndex indexes into it,
	/// so its order must match the icon order.
	/// </summary>
	List<UnitSort.UnitDataResource>	m_FilterUnitData;
	
	/// <summary>
	/// Latched by sendButtonMessage and handled in RunWait; Back is deliberately left set so that
	/// the End phase can switch the category.
	/// </summary>
	eButtonLocalId 				m_SelectButton;
	ePhase						m_Phase;
	/// <summary>
	/// m_NextAction chooses what OutWait does after the out-animation; None means leave this
	/// screen, which is also the only case that sends pending equipment changes.
	/// </summary>
	eActionType					m_ActionType = eActionType.UnitSelect;
	eActionType					m_NextAction;
	
	/// <summary>
	/// Object handle returned by addObject for the sort dialog, reset to 0 once the dialog is
	/// released.
	/// </summary>
	uint m_sortDialog;
	UnitSort.SortParam			m_sortParam;
	bool						m_bForceClose;
	
	/// <summary>
	/// Keyed by equip_seq_id; CreateEquipData resolves each unit's equipped slot IDs through it.
	/// </summary>
	Dictionary<long, INetReqMypages_getAsyncMypageData.SEquip>	m_EquipList;
	
	/// <summary>
	/// Snapshots taken with Utility.objectClone in initialize and sent back to the mypage screen if
	/// the setEquipments request errors or is cancelled.
	/// </summary>
	Dictionary<long, INetReqMypages_getAsyncMypageData.SEquip>	m_EquipBackupList;
	List<INetReqMypages_getAsyncMypageData.SUnit>				m_UnitBackupList;
	
	/// <summary>
	/// Set by messageCallback and consumed, then cleared, in RunWait.
	/// </summary>
	bool						m_bIconTouchFlg;
	bool						m_bIconPressFlg;
	uint						m_IconTouchIndex;
	
	objectUnitEquipmentSelect 	m_EquipSelectScreen;

	/// <summary>
	/// Pending equipment edits, shared by reference with each objectUnitEquipmentSelect child; a
	/// non-empty map when leaving triggers the network request.
	/// </summary>
	Dictionary<long, INetReqUnits_setEquipments.SEquipData>	m_ChangeEquipList;

	INetReqUnits_setEquipments m_NetEquip;

	/// <summary>
	/// Carries the equipment sort type from one objectUnitEquipmentSelect to the next.
	/// </summary>
	EquipSortDialog.eEquipSortType	m_EquipSortType;

	private enum eActionType
	{
		None,
		UnitSelect,
		EquipSelect
	}

	/// <summary>
	/// Values match pParam.iLocalId_ for buttons whose iId_ is eButtonUniqueId.Unit.
	/// </summary>
	enum eButtonLocalId
	{
		None			= 0
		,Back			= 8
		,TabRed			= 9
		,TabBlue		= 10
		,TabGreen		= 11
		,TabYellow		= 12
		,TabPurple		= 13
		,TabAll			= 14
		,Sort			= 15
	};

	enum ePhase
	{
		LoadInit,
		LoadWait,

		InInit,
		InWait,

		RunInit,
		RunWait,
		
		Info,
		Sort,	// ソートダイアログ起動中
		
		OutInit,
		OutWait,
		OutNetWait,

		End,
		NetError,
	}

	enum eAttribute
	{
		Red = 1,
		Blue,
		Green,
		Yellow,
		Purple,
	   
		MAX = Purple,
	}

	/// <summary>
	/// Each value is an index into szUiObjectName. TabPurple comes before TabYellow, and Back = 0
	/// aliases TabRed. FlashTab relies on the six tabs being contiguous from TabRed to TabAll, that
	/// is 0 to 5.
	/// </summary>
	enum eUiObject
	{
		TabRed,
		TabBlue,
		TabGreen,
		TabPurple,
		TabYellow,
		TabAll,
		
		NumUnitNow,
		NumUnitMax,
		
		ButtonText,
		
		ScrollView,
		ScrollViewHit,
		
		AnimTop,
		AnimParts,
		
		TitleText,

		Back = 0,
	};
	
	/// <summary>
	/// Indexes into szUiAnimName.
	/// </summary>
	enum eUiAnim
	{
		TopIn,
		TopOut,
		PartsIn,
		PartsOut,
	};

	/// <summary>
	/// Order must match eUiObject, because setupManageObjects registers names by position and
	/// getManageGameObject fetches by that same position.
	/// </summary>
	readonly static string[] szUiObjectName = new string[]{
		"ichiran_tab_button_tonedown_01",
		"ichiran_tab_button_tonedown_02",
		"ichiran_tab_button_tonedown_03",
		"ichiran_tab_button_tonedown_04",
		"ichiran_tab_button_tonedown_05",
		"ichiran_tab_button_tonedown_06",
		"ichiran_window_02_text",
		"ichiran_window_03_text",
		"chiran_button_text",
		"chara_ichiran_scroll_view",
		"chara_ichiran_scroll_view_hit",
		"chara_ichiran_plate",
		"chara_ichiran_parts",
		"chara_ichiran_plate_text"
	};
	
	readonly static string[] szUiAnimName = new string[]{
		"UI_09_plate_in",
		"UI_09_plate_out",
		"ui_09_chara_parts_in",
		"ui_09_chara_parts_out"
	};

	/// <summary>
	/// 初期化
	/// </summary>
	public override void initialize()
	{
		base.initialize();

		// Loads the saved unit-screen settings before the sort parameters are read on the next
		// line.
		Common.GlobalSave.LoadUnitScreen();

		// The sort parameters: SetFilter writes its filter, the under-icon text and button label
		// read its sortType, and the sort dialog receives it.
		m_sortParam = Common.GlobalWork.GetUnitSort();

		// Must run before any getManageGameObject call below.
		setupManageObjects( szUiObjectName );


        m_TopAnim      = getManageGameObject((int)eUiObject.AnimTop).GetComponent<UnityEngine.Animation>();
        m_PartsAnim    = getManageGameObject((int)eUiObject.AnimParts).GetComponent<UnityEngine.Animation>();
		// Stops both animations so that they first play when PlayInAnim runs in InInit.
		m_TopAnim.Stop();
		m_PartsAnim.Stop();

		// Hides the parameter plate while this screen is up; release shows it again.
		sendMessageScreen(screenMyPage.eReceiveMessage.SetActiveParameterPlate, false);

		m_UiScrollView = getManageGameObject((int)eUiObject.ScrollView).GetComponent<UIScrollView>();
		m_UiScrollView.dragEffect = UIScrollView.DragEffect.Momentum;


		m_UseUi = new UseUi();

		m_UseUi.NumUnitNow = getManageGameObject((int)eUiObject.NumUnitNow).GetComponent<UILabel>();
		m_UseUi.NumUnitMax = getManageGameObject((int)eUiObject.NumUnitMax).GetComponent<UILabel>();
		m_UseUi.ButtonText = getManageGameObject((int)eUiObject.ButtonText).GetComponent<UILabel>();


		INetReqMypages_getSyncMypageData.SPlayerData	playerData;
		playerData = (INetReqMypages_getSyncMypageData.SPlayerData)sendMessageScreen(screenMyPage.eReceiveMessage.GetPlayerData);

		// Placeholder until CreateUnitList writes the real count in LoadInit.
		m_UseUi.NumUnitNow.text = "0";
		m_UseUi.NumUnitMax.text = playerData.unit_max.ToString();

		m_SelectButton	= eButtonLocalId.None;

		m_Phase = ePhase.LoadInit;

		// Brings the tab objects in line with the saved attribute filter before anything is shown.
		FlashTab();


		WriteButtonText();


		//空メッセージ
		sendMessageScreen(screenMyPage.eReceiveMessage.HelpMessage, SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 280));
		getManageGameObject((int)eUiObject.TitleText).GetComponent<UILabel>().text						= SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 279);


		m_EquipList	= (Dictionary<long, INetReqMypages_getAsyncMypageData.SEquip>)sendMessageScreen(screenMyPage.eReceiveMessage.GetEquipmentList);
		// Backups are taken before any edit so that a failed save can restore the state from when
		// the screen opened.
		m_EquipBackupList = Utility.objectClone<Dictionary<long, INetReqMypages_getAsyncMypageData.SEquip>>(m_EquipList);

		m_UnitBackupList	= Utility.objectClone<List<INetReqMypages_getAsyncMypageData.SUnit>>((List<INetReqMypages_getAsyncMypageData.SUnit>)sendMessageScreen(screenMyPage.eReceiveMessage.GetUnitList));

		// Starts each screen instance with no pending edits.
		m_ChangeEquipList	= new Dictionary<long, INetReqUnits_setEquipments.SEquipData>();
	}

	public override void _initialize()
	{
		base._initialize();
	}

	/// <summary>
	/// ボタンメッセージ.
	/// </summary>
	public override bool sendButtonMessage(InputReceiveParam pParam)
	{
		// While the equipment editor is active, every button returns false here without reaching
		// the base handler.
		if(m_ActionType != eActionType.UnitSelect)
		{
			return false;
		}

		// Buttons are honoured only in RunWait and only on click; they merely latch
		// m_SelectButton, and the action runs on the next update.
		if(m_Phase == ePhase.RunWait && pParam.iInputType_ == eInputType.Click)
		{
			if(pParam.iId_ == (int)eButtonUniqueId.Unit)
			{
				eButtonLocalId localId = (eButtonLocalId)pParam.iLocalId_;

				switch( localId )
				{
				case eButtonLocalId.Back:
					GameManager.playSe(GameManager.eSeType.SeType_Cancel);
					m_SelectButton = 	 eButtonLocalId.Back;
					return true;

				case eButtonLocalId.TabRed:
					GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
					m_SelectButton = 	 eButtonLocalId.TabRed;
					return true;
					
				case eButtonLocalId.TabBlue:
					GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
					m_SelectButton = 	 eButtonLocalId.TabBlue;
					return true;
					
				case eButtonLocalId.TabGreen:
					GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
					m_SelectButton = 	 eButtonLocalId.TabGreen;
					return true;
					
				case eButtonLocalId.TabPurple:
					GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
					m_SelectButton = 	 eButtonLocalId.TabPurple;
					return true;
					
				case eButtonLocalId.TabYellow:
					GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
					m_SelectButton = 	 eButtonLocalId.TabYellow;
					return true;
					
				case eButtonLocalId.TabAll:
					GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
					m_SelectButton = 	 eButtonLocalId.TabAll;
					return true;

				case eButtonLocalId.Sort:
					GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
					m_SelectButton = 	 eButtonLocalId.Sort;
					return true;
				}
			}
			else if(pParam.iId_ == (int)eButtonUniqueId.System)
			{
				eButtonSystemLocalId localId = (eButtonSystemLocalId)pParam.iLocalId_;
				
				switch( localId )
				{
				// The system back button is mapped onto the same Back handling as the screen's own
				// Back button.
				case eButtonSystemLocalId.Back:
					GameManager.playSe(GameManager.eSeType.SeType_Cancel);
					m_SelectButton = 	 eButtonLocalId.Back;
					return true;
				}
			}
		}

		return base.sendButtonMessage(pParam);
	}

	/// <summary>
	/// 動作.
	/// </summary>
	public override void update()
	{
		switch(m_ActionType)
		{
		case eActionType.UnitSelect:	UnitSelectAction();	break;
		case eActionType.EquipSelect:EquipSelectAction();	break;
		}

		base.update();
	}

	public override object messageCallback( object message, object[] args )
	{
		if(message is UnitIcon.eMessage)
		{
			// While the equipment editor is active, icon messages belong to its icons, so they are
			// forwarded to it.
			if(m_ActionType == eActionType.EquipSelect)
			{
				return m_EquipSelectScreen.messageCallback(message, args);
			}

			switch( (UnitIcon.eMessage)message )
			{
			case UnitIcon.eMessage.OnTap:
				// On a failed argument check the error is logged and the message falls through to
				// the base handler.
				if( !Utility.typeCheck( args, typeof(uint) ) )
				{
					DebugLog.PrintError( "argument error", DebugLog.Category.ALL );
				}
				else
				{
					GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
					m_bIconTouchFlg = true;
					// Index into m_FilterUnitData, read in RunWait or by ChangeScreenEquipSelect.
					m_IconTouchIndex = (uint)args[0];
					return null;
				}
				break;
			case UnitIcon.eMessage.OnLongPress:
				if( !Utility.typeCheck( args, typeof(uint) ) )
				{
					DebugLog.PrintError( "argument error", DebugLog.Category.ALL );
				}
				else
				{
					GameManager.playSe(GameManager.eSeType.SeType_DecisionM);
					m_bIconPressFlg = true;
					m_IconTouchIndex = (uint)args[0];
					return null;
				}
				break;
			}
		}

		if( message is screenUnit.eSendMessage )
		{
			switch( (screenUnit.eSendMessage)message )
			{
			case screenUnit.eSendMessage.Close:
				m_bForceClose = true;
				return null;

			case screenUnit.eSendMessage.IsClose:
				// Reports closed only once the state machine has reached End.
				return m_Phase == ePhase.End;
			}
		}

		return base.messageCallback( message, args );
	}

	/// <summary>
	/// 解放.
	/// </summary>
	public override void release()
	{
		m_DataList.AllRelease( true );

		// Restores the parameter plate that initialize hid.
		sendMessageScreen(screenMyPage.eReceiveMessage.SetActiveParameterPlate, true);

		setActiveFlag(false);
		DataSave();
		base.release();
	}


	private void UnitSelectAction()
	{
		switch(m_Phase)
		{
		// Also re-entered after the equipment editor ends, so the count label and unit data are
		// rebuilt from the current mypage lists.
		case ePhase.LoadInit:
			CreateUnitList();

			BeginAction();

			m_Phase = ePhase.LoadWait;
			break;

		case ePhase.LoadWait:
			if( m_DataList.IsResourceLoaded() == false )
			{
				break;
			}
			
			// Sort builds the data list and icons only after the data list reports its resources
			// as loaded.
			Sort();
			
			m_Phase = ePhase.InInit;
			break;

		case ePhase.InInit:
			//空メッセージ
			sendMessageScreen(screenMyPage.eReceiveMessage.HelpMessage, SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 280));
			getManageGameObject((int)eUiObject.TitleText).GetComponent<UILabel>().text						= SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 279);

			m_UiScrollView.UpdateScrollbars();

			PlayInAnim();

			setActiveFlag(true);

			m_Phase = ePhase.InWait;

			break;

		case ePhase.InWait:
			if(isEndAnim())
			{
				m_Phase = ePhase.RunInit;
			}

			// Keeps the scroll view at its reset position for every frame of the in-animation.
			m_UiScrollView.ResetPosition();
			break;
		
		case ePhase.RunInit:
			sendMessageScreen( screenMyPage.eReceiveMessage.SetOnceShortcutEnable, screenMyPage.eShortcut.Unit );

			m_UiScrollView.UpdateScrollbars();

			m_Phase = ePhase.RunWait;
			break;
		
		case ePhase.RunWait:

			//閉じる
			if( m_bForceClose )
			{
				m_Phase = ePhase.OutInit;
				break;
			}

			if(m_DataList!=null)
			{// 表示範囲外で描画更新されてしまうとちらつきが発生するので、常にここでスクロール座標をゼロ固定する

				m_DataList.SetScrollPos(new Vector2(0.0f,0.0f));

			}

			//Unitが選択された。
			if( m_bIconTouchFlg )
			{
				// The unit is not opened yet; OutInit plays the out-animation, and OutWait then
				// creates the equipment editor.
				m_NextAction = eActionType.EquipSelect;
				m_Phase = ePhase.OutInit;
				
				m_bIconTouchFlg = false;
			}
			
			//Unitの詳細が表示された。
			if( m_bIconPressFlg )
			{
				// Long press opens the info view for the unit at the touched index in the filtered
				// list; the Info phase waits until it closes.
				sendMessageScreen( screenMyPage.eReceiveMessage.CreateInfoCharacterParam , screenMyPage.CreateInfoCharacterParam.Create(
					m_FilterUnitData[(int)m_IconTouchIndex].UnitInfo.unit_seq_id,false) );

				m_bIconPressFlg = false;
				
				m_Phase = ePhase.Info;
			}

			if(m_SelectButton != eButtonLocalId.None)
			{
				switch(m_SelectButton)
				{
				case eButtonLocalId.Back:
					m_Phase = ePhase.OutInit;
					break;

				case eButtonLocalId.TabRed:
					// Tab changes refilter the existing m_UnitDataList without reading the unit
					// list again.
					SetFilter(UnitSort.AttributeFilter.Red);
					m_SelectButton = eButtonLocalId.None;
					break;
					
				case eButtonLocalId.TabBlue:
					SetFilter(UnitSort.AttributeFilter.Blue);
					m_SelectButton = eButtonLocalId.None;
					break;
					
				case eButtonLocalId.TabGreen:
					SetFilter(UnitSort.AttributeFilter.Green);
					m_SelectButton = eButtonLocalId.None;
					break;
					
				case eButtonLocalId.TabPurple:
					SetFilter(UnitSort.AttributeFilter.Purple);
					m_SelectButton = eButtonLocalId.None;
					break;
					
				case eButtonLocalId.TabYellow:
					SetFilter(UnitSort.AttributeFilter.Yellow);
					m_SelectButton = eButtonLocalId.None;
					break;
					
				case eButtonLocalId.TabAll:
					SetFilter(UnitSort.AttributeFilter.All);
					m_SelectButton = eButtonLocalId.None;
					break;
					
				case eButtonLocalId.Sort:
					//ソート機能を表示
					UnitSortDialog				dialog		= new UnitSortDialog(m_sortParam);
					m_sortDialog	= addObject(dialog, "MyPage3dRoot");
					m_SelectButton	= eButtonLocalId.None;
					
					m_Phase			= ePhase.Sort;
					break;
				}
			}
			


			break;

		case ePhase.Info:
			// Stays in Info while IsInfoCharacter returns 1, then resumes RunWait.
			if((int)sendMessageScreen( screenMyPage.eReceiveMessage.IsInfoCharacter )== 1 )
			{
				break;
			}
			else
			{
				m_Phase = ePhase.RunWait;
			}
			break;

		case ePhase.Sort:
				if( m_bForceClose )
				{
					m_Phase = ePhase.OutInit;
					break;
				}

				//Type型にするまでは行かないが、オブジェクトで取得してみる？IsSortEndのbool値を取得して使用します。
				object isSortEnd;
				isSortEnd = sendMessageObject(m_sortDialog,UnitSortDialog.ReceiveMessage.IsSortEnd);
				// A reply that is not a bool is treated as the dialog having ended.
				if( !(isSortEnd is bool) || (bool)isSortEnd == true)
				{
					// true.Equals is false for null or non-bool replies, so the list is rebuilt
					// only on an explicit true.
					if( true.Equals(sendMessageObject(m_sortDialog,UnitSortDialog.ReceiveMessage.IsChange)))
					{
						Sort();
					}
					// The dialog is released and its handle zeroed whether or not anything
					// changed.
					getScreen().requestDeadObject(m_sortDialog);
					m_sortDialog = 0;
					m_Phase = ePhase.RunWait;
				}

			break;

		case ePhase.OutInit:
			//閉じる演出
			PlayOutAnim();

			// The request is built only when leaving the screen with pending edits. For example,
			// editing equipment and then pressing Back gives Count > 0 and m_NextAction None, so a
			// request is built. Opening another unit gives m_NextAction EquipSelect, so no request
			// is built.
			if((m_ChangeEquipList.Count != 0) && (m_NextAction == eActionType.None))
			{
				m_NetEquip  = new INetReqUnits_setEquipments(m_ChangeEquipList);
			}

			m_Phase = ePhase.OutWait;
			break;

		case ePhase.OutWait:
			// 演出待ち
			if( isEndAnim() == false )
			{
				break;
			}

			m_DataList.ResetScrollView();



			// Same condition as OutInit, so the request built there is the one waited on here.
			if((m_ChangeEquipList.Count != 0) && (m_NextAction == eActionType.None))
			{
				m_Phase = ePhase.OutNetWait;

				GameManager.getScreenResident().getIndicator().setDisp( true );
			}
			else
			{
				m_Phase = ePhase.End;

				if( m_bForceClose )
				{
					m_Phase = ePhase.End;
					break;
				}

				// m_Phase stays End, but once m_ActionType becomes EquipSelect, update stops
				// calling UnitSelectAction until EquipSelectAction sets LoadInit again.
				if( m_NextAction != eActionType.None )
				{
					//アクションごとに画面の生成、並びにアクションタイプの切り替え
					m_ActionType = m_NextAction;
					switch(m_ActionType)
					{
					case eActionType.EquipSelect:
						ChangeScreenEquipSelect();
						break;
					}
					m_NextAction = eActionType.None;
				}
			}
			break;

		case ePhase.OutNetWait:
			if( m_NetEquip.isEnd() == false )
			{

				break;
			}
			
			GameManager.getScreenResident().getIndicator().setDisp( false );
			
			// On error or cancel, the backups from initialize replace the mypage unit and
			// equipment lists.
			if( m_NetEquip.isError() || m_NetEquip.isCanceled() )
			{
				sendMessageScreen( screenMyPage.eReceiveMessage.SetUnitList , m_UnitBackupList );
				sendMessageScreen( screenMyPage.eReceiveMessage.SetEquipmentList , m_EquipBackupList );
				m_Phase = ePhase.End;
			}
			else
			{
				Dictionary<long, INetReqMypages_getAsyncMypageData.SEquip>	equips	= (Dictionary<long, INetReqMypages_getAsyncMypageData.SEquip>)sendMessageScreen(screenMyPage.eReceiveMessage.GetEquipmentList);
				List<INetReqMypages_getAsyncMypageData.SUnit> 				units 	= (List<INetReqMypages_getAsyncMypageData.SUnit>)sendMessageScreen(screenMyPage.eReceiveMessage.GetUnitList);
				
				List<INetReqMypages_getAsyncMypageData.SUnit>				upUnits	= m_NetEquip._data.updateUnitList;
				List<INetReqMypages_getAsyncMypageData.SEquip>				upEquip = m_NetEquip._data.updateEquipList;
				
				// Patches the objects returned by the mypage screen in place, replacing each unit
				// whose unit_seq_id matches an updated one; updated units with no match are
				// ignored.
				int c = units.Count;
				if(upUnits != null)
				{
					foreach (INetReqMypages_getAsyncMypageData.SUnit unit in upUnits)
					{
						for(int k=0; k<c; k++)
						{
							if(units[k].unit_seq_id == unit.unit_seq_id)
							{
								units[k] = unit;
								break;
							}
						}
					}
				}
				
				if(upEquip != null)
				{
					foreach (INetReqMypages_getAsyncMypageData.SEquip equip in upEquip)
					{
						// Overwrites or adds each returned equipment entry under its equip_seq_id.
						equips[equip.equip_seq_id] = equip;
					}
				}
				
				m_Phase = ePhase.End;
				break;
			}
			break;
		
		case ePhase.End:
			// Back additionally switches the unit screen category to Top; other exits just end.
			if( m_SelectButton == eButtonLocalId.Back )
			{
				sendMessageScreen( screenUnit.eReceiveMessage.ChangeCategory, screenUnit.eCategory.Top );
			}
			EndAction();
			break;
		
		case ePhase.NetError:

			break;
		}
	}
	
	private void EquipSelectAction()
	{
		// Forced close returns to RunWait, which sees m_bForceClose and goes to OutInit. At that
		// point m_NextAction is None, so pending edits are sent.
		if(m_bForceClose == true)
		{
			m_ActionType	= eActionType.UnitSelect;
			m_Phase			= ePhase.RunWait;
			return;
		}
		
		if(m_EquipSelectScreen.isEnd())
		{
			// Restarts from LoadInit so the count, equipment and icons reflect edits made in the
			// editor.
			m_Phase = ePhase.LoadInit;
			m_ActionType = eActionType.UnitSelect;

			// Remembers the editor's sort type for the next unit opened.
			m_EquipSortType	= m_EquipSelectScreen.GetSortType();

			m_EquipSelectScreen.requestDead();
		}
	}
	
	private void ChangeScreenEquipSelect()
	{
		m_EquipSelectScreen = new objectUnitEquipmentSelect();

		Base2DObject	uiScene	= (Base2DObject)sendMessageScreen(screenUnit.eReceiveMessage.GetUiScene);
		uint		dialog	= addObject(m_EquipSelectScreen, uiScene.getManageGameObject(7));

		// Uses the same filtered index the tap recorded, and passes the shared change map so that
		// edits accumulate here.
		m_EquipSelectScreen.SetUnitData(m_FilterUnitData[(int)m_IconTouchIndex]);
		m_EquipSelectScreen.SetChangeEquipList(m_ChangeEquipList);

		m_EquipSelectScreen.SetSortType(m_EquipSortType);

		// The child is initialized immediately and this object is hidden while it runs.
		initializeImmediate(dialog);
		setActiveFlag(false);
	}
	

	private void BeginAction()
	{
		setActiveFlag(true);
	}
	
	private void EndAction()
	{
		// binaryreader/writerからリソース廃棄に移行するのでリリースは投げます。
		m_DataList.AllRelease( true );


		// Saves the unit-screen settings, including any filter or sort changes.
		DataSave();


		setActiveFlag( false );
	}

	private void DataSave()
	{
		Common.GlobalSave.SaveUnitScreen();
	}
	
	private void CreateUnitList()
	{
		List<INetReqMypages_getAsyncMypageData.SUnit> units = (List<INetReqMypages_getAsyncMypageData.SUnit>)sendMessageScreen(screenMyPage.eReceiveMessage.GetUnitList);
		string unitnum = units.Count.ToString();

		INetReqMypages_getSyncMypageData.SPlayerData	pdata =
			(INetReqMypages_getSyncMypageData.SPlayerData)sendMessageScreen(screenMyPage.eReceiveMessage.GetPlayerData);
		
		// For example, 105 units with unit_max 100 gives "[ff0000]105[-]", shown in red.
		if(units.Count > pdata.unit_max)
		{
			unitnum = UNIT_OVER_COLOR + unitnum + "[-]";
		}

		m_UseUi.NumUnitNow.text = unitnum;

		// Rebuilds m_UnitDataList; the icons themselves are built later by Sort in LoadWait.
		CreateUnitDataList();
		
		// The first call sets up the data list; later calls after the equipment editor just
		// refresh it.
		if(m_DataList == null)
		{
			m_DataList = new DataList();


			Rect		szUseRect;

			szUseRect		 = SCROLL_VIEW_USE_RECT;
			// Keeps yMax at 100 and moves yMin down by the list height plus the screen height
			// scale size; with a scale size of 0, yMin is 100 - 800 = -700.
			szUseRect.yMin	 = szUseRect.yMax - (SCROLL_VIEW_USE_RECT.height + SystemManager.GetScreenHeightScaleSize());


			m_DataList.SetupInfoSummary( getManageGameObject((int)eUiObject.ScrollView), START_OFFSET_Y, szUseRect, true );
		}
		else
		{
			m_DataList.UpdateNow();
		}

		if(m_UnitIconList == null)
		{
			m_UnitIconList = new UnitIconList();
			m_UnitIconList.setParent( getManageGameObject( (int)eUiObject.ScrollView ) );
			m_UnitIconList.Setup( m_DataList, new Vector2( ICON_SIZE, ICON_SIZE) );
			m_UnitIconList.SetupInput( true, true );
			addObject( m_UnitIconList, "UI_00");
		}
		else
		{
			m_UnitIconList.UpdateNow();
		}
	}
	
	private void CreateUnitIcon()
	{
		m_FilterUnitData	= null;	// 必ず空にする。そうしないと、ソートやフィルターしたときに無限に増えていく
		m_FilterUnitData	= new List<UnitSort.UnitDataResource>();
		// CalcSortFilter returns a new list, replacing the one just created.
		m_FilterUnitData	= UnitSort.CalcSortFilter( m_UnitDataList, m_sortParam, m_EquipList, null, UnitSort.eAttribute.None );//##QAここでソートやフィルター

		List<DataListTemp> tempList = new List<DataListTemp>();
		
		// tempList follows m_FilterUnitData order, so icon index equals filtered index, which is
		// what m_IconTouchIndex relies on.
		foreach( UnitSort.UnitDataResource unitData in m_FilterUnitData )
		{
			UnitDataListData unitData2 = (UnitDataListData)unitData.Obj;
			
			tempList.Add( unitData2.IconData );
		}
		
		m_DataList.SetDataList( tempList.ToArray(), DataListTemp.eButtonType.Action );
		
		m_DataList.SetScrollViewAndCollider( getManageGameObject((int)eUiObject.ScrollView), 
		                                    getManageGameObject((int)eUiObject.ScrollViewHit), SCROLL_VIEW_POS, 7);
		

		m_UnitIconList.Setup( m_DataList, new Vector2( ICON_SIZE, ICON_SIZE ) );
		
		// Each refilter or resort scrolls back to the top, and the scrollbar is reset below to
		// match.
		m_DataList.SetScrollPos(new Vector2(0.0f,0.0f));
			
		m_DataList.UpdateNow();
		m_UnitIconList.UpdateNow();
		if( null != m_UiScrollView )
		{
			m_UiScrollView.verticalScrollBar.value = 0.0f;
		}
	}


	private void CreateUnitDataList()
	{
		//初期化
		m_UnitDataList = null;
		m_UnitDataList = new List<UnitSort.UnitDataResource>();
		
		DataList.eMarkType   					markType   			= DataList.eMarkType.None;
		DataList.eAppendType 					appendType 			= DataList.eAppendType.None;

		// The under-icon text depends on the sort type, which is why Sort rebuilds this list
		// instead of only refiltering it.
		DataListTemp.eTextType   				textTypeUnder   			= GetUnderIconTextType();


		

		
		List<INetReqMypages_getAsyncMypageData.SUnit>		unitDatas				= (List<INetReqMypages_getAsyncMypageData.SUnit>)sendMessageScreen(screenMyPage.eReceiveMessage.GetUnitList);//##QAここのUnitListを何度も使用するので。。
		
		List<INetReqMypages_getSyncMypageData.SPartyDeck>	partyDatas				= (List<INetReqMypages_getSyncMypageData.SPartyDeck>)sendMessageScreen(screenMyPage.eReceiveMessage.GetPartyDeckList);
		
		foreach( INetReqMypages_getAsyncMypageData.SUnit unitData in unitDatas )
		{
			UnitSort.UnitDataResource		data			= new UnitSort.UnitDataResource();
			data.UnitInfo			= unitData;

			UnitDataListData				dataex			= new UnitDataListData();

			DataListTemp.eTextType[]		uppertext		= new DataListTemp.eTextType[]{
				DataListTemp.eTextType.PartyShopMember,
				DataListTemp.eTextType.StrengthEvolveSaleMember,
				DataListTemp.eTextType.New//Noneで上書きされるからここにnew入れておく。。
			};

			DataListTemp.eTextType[]		undertext		= new DataListTemp.eTextType[]{
				textTypeUnder,
				textTypeUnder,
				textTypeUnder
			};

			// Resolves the unit's equipped items before building its icon data, which receives
			// them.
			CreateEquipData( out data.Equip, unitData);

			dataex.IconData = new DataListTemp( partyDatas, unitData,
			                                  markType, appendType,
			                                  DataList.eFilter.None, uppertext,
			                                  undertext, data.Equip);

			// ソートしやすくするために、ユニット単位でフィルター情報を構築する
			data.Obj = dataex;
			
			data.CalcFilter();//attribute属性とJobジョブをclassが作成
			
			m_UnitDataList.Add( data );//##QAここにリストに入れるのでそのリストのソートを使用する。
		}
	}
	
	private void CreateEquipData( out INetReqMypages_getAsyncMypageData.SEquip[] out_Equip, INetReqMypages_getAsyncMypageData.SUnit in_Unit )
	{
		List<INetReqMypages_getAsyncMypageData.SEquip>		equipList	= new List<INetReqMypages_getAsyncMypageData.SEquip>();

		// Walks every slot up to equip_max; a slot ID that is absent from m_EquipList makes the
		// Dictionary indexer throw KeyNotFoundException.
		for(int i = 0; i < in_Unit.equip_max; ++i)
		{
			if( in_Unit.GetEquipSeqId(i) != 0 )	// 装備していないスロットは0になるため
			{
				equipList.Add(m_EquipList[in_Unit.GetEquipSeqId(i)]);			// 装備マスターを結びつける
			}
		}

		// A unit with nothing equipped gets null rather than an empty array. For example, with
		// equip_max 3 and slots 12, 0 and 40, the result is a two-element array.
		if(equipList.Count <= 0)
		{
			out_Equip = null;
		}
		else
		{
			out_Equip = equipList.ToArray();
		}
	}
	
	private void FlashTab()
	{
		// -1 matches no tab, so for a filter outside the six handled cases every tab object stays
		// active.
		eUiObject		tabObject 	= (eUiObject)(-1);

		switch(m_sortParam.filter.attributeFilter)
		{
		case UnitSort.AttributeFilter.Red:		tabObject = eUiObject.TabRed;		break;
		case UnitSort.AttributeFilter.Blue:		tabObject = eUiObject.TabBlue;		break;
		case UnitSort.AttributeFilter.Green:	tabObject = eUiObject.TabGreen;		break;
		case UnitSort.AttributeFilter.Yellow:	tabObject = eUiObject.TabYellow;	break;
		case UnitSort.AttributeFilter.Purple:	tabObject = eUiObject.TabPurple;	break;
		case UnitSort.AttributeFilter.All:		tabObject = eUiObject.TabAll;		break;
		}

		for(eUiObject j = eUiObject.TabRed; j <= eUiObject.TabAll; j++)
		{
			// The tab matching the current filter is deactivated and the others are activated.
			getManageGameObject((int)j).SetActive( j != tabObject);
		}
	}
	
	private void SetFilter(UnitSort.AttributeFilter in_Filter)
	{
		// Changes the shared sort parameters, so the new filter is also saved by DataSave.
		m_sortParam.filter.attributeFilter = in_Filter;
		
		FlashTab();
		
		CreateUnitIcon();
	}
	private void Sort()
	{
		// Full rebuild because the under-icon text follows the sort type; the button label is
		// refreshed at the end.
		CreateUnitDataList();
		m_SelectButton = eButtonLocalId.None;

		CreateUnitIcon();
		WriteButtonText();
	}
	
	private void WriteButtonText()
	{
		m_UseUi.ButtonText.text = UnitSort.GetSortString(m_sortParam.sortType);
	}


	private DataListTemp.eTextType GetUpperIconTextType()
	{
		return DataListTemp.eTextType.None;
	}
	
	private DataListTemp.eTextType GetUnderIconTextType()
	{
		return UnitSort.GetUnderIconTextType( m_sortParam.sortType );
	}
	
	private void PlayInAnim()
	{
		m_TopAnim.Play(szUiAnimName[(int)eUiAnim.TopIn]);
		m_PartsAnim.Play(szUiAnimName[(int)eUiAnim.PartsIn]);
	}
	
	private void PlayOutAnim()
	{
		m_TopAnim.Play(szUiAnimName[(int)eUiAnim.TopOut]);
		m_PartsAnim.Play(szUiAnimName[(int)eUiAnim.PartsOut]);
	}
	
	/// <summary>
	/// Returns true only when both the top and parts animations have stopped.
	/// </summary>
	private bool isEndAnim()
	{
		bool	isPlaying = false;
		
		isPlaying = m_TopAnim.isPlaying;
		if(isPlaying){return false;}
		
		isPlaying = m_PartsAnim.isPlaying;
		if(isPlaying){return false;}
		
		return true;
	}
}
