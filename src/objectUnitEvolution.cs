/*
 * Drives the unit-evolution screen: it shows a base unit, the unit it evolves into and up to five
 * material units, and on confirmation sends an evolve request to the server. initialize gathers
 * the owned units, party members and evolution data from the parent screen, picks which owned
 * units will be used up as materials, and fills the labels and icon list. update then steps a
 * phase machine: in-animation, a run loop that handles buttons, icon taps and the confirm dialog,
 * out-animation, and an optional network wait. Input callbacks only set flags and fields that the
 * run loop reads later. The owner polls GetChangeScreenType to learn which screen comes next.
 */
using System;
using System.Collections.Generic;

public class objectUnitEvolution : Base2DObject
{
	/// <summary>
	/// Each value is an index into szUiObjectName through setupManageObjects and
	/// getManageGameObject, so the order of the 27 members must match the 27 array entries exactly.
	/// </summary>
	private enum eUiObject
	{
		BaseIconPos,
		BaseIconCost,
		EvoIconPos,
		EvoIconCost,
		EvoIconLvNow,
		EvoIconLvMax,
		EvoIconHp,
		EvoIconRecover,
		EvoIconAttack,
		EvoIconDefense,
		LeaderSkillText,
		SkillName,
		SkillLevel,
		SkillText,
		NeedMoney,
		MaterialIconPos_00,
		MaterialIconPos_01,
		MaterialIconPos_02,
		MaterialIconPos_03,
		MaterialIconPos_04,
		DecisionButton,
		DecisionButtonText,
		WarningText,
		MaterialWindow,
		AnimTop,
		AnimParts,
		TitleText
	}

	/// <summary>
	/// Each value indexes szUiAnimName; PlayInAnim and PlayOutAnim use these indices.
	/// </summary>
	private enum eUiAnim
	{
		TopIn,
		TopOut,
		PartsIn,
		PartsOut
	}

	/// <summary>
	/// NGUI color markup that WriteCanNotEvolution puts in front of the price text when the player
	/// cannot pay it.
	/// </summary>
	private const string NG_MONEY_COLOR = "[ff0000]";

	//----------------------------------------------
	// 定数変数

	private readonly static string[] szUiObjectName = 
	{
		"shinka_tanren_chara_before",
		"cost_count_before_text",
		"shinka_tanren_chara_after",
		"cost_count_after_text",
		"shinka_lv_count_01_text",
		"shinka_lv_count_02_text",
		"shinka_hp_count_text",
		"shinka_kaifuku_count_text",
		"shinka_attack_count_text",
		"shinka_defense_count_text",
		"shinka_dancho_skil_01_text",
		"shinka_deadly_skil_text",
		"shinka_deadly_skil_01_text",
		"shinka_deadly_skil_03_text",
		"shinka_youin_count_text",
		"youin_chara_01",
		"youin_chara_02",
		"youin_chara_03",
		"youin_chara_04",
		"youin_chara_05",
		"shinka_tanren_button_01",
		"shinka_button_01_text",
		"shinka_tanren_button_text",
		"shinka_youin_window",
		"shinka_tanren_plate_01",
		"shinka_tanren_parts",
		"shinka_tanren_plate_text"
	};

	/// <summary>
	/// Back is 52 and Evolution is therefore 53; these are compared against the local id of clicks
	/// whose input id is 5.
	/// </summary>
	private enum eButtonLocalId
	{
		None = 0,
		Back = 52,
		Evolution,
	}

	private readonly static string[] szUiAnimName = 
	{
		"ui_09_top_plate_in",
		"ui_09_top_plate_out",
		"ui_09_chara_parts_in",
		"ui_09_chara_parts_out"
	};

	/// <summary>
	/// The value the owner reads through GetChangeScreenType once the screen has reached End.
	/// </summary>
	public enum eChangeScreenType
	{
		None,
		Back,
		BaseChange,
		Evolution,
	}

	/// <summary>
	/// update runs these in order: Load, In, Run, Out, then End. OutNetWait is used only after a
	/// confirmed evolution, and a failed request goes back to InInit.
	/// </summary>
	private enum ePhase
	{
		LoadInit,
		LoadWait,

		InInit,
		InWait,

		RunInit,
		RunWait,

		OutInit,
		OutWait,
		OutNetWait,

		End,
		NetError
	}

	/// <summary>
	/// The entry indices of m_UnitDataList as WriteIcon fills it: 0 is the base unit, 1 is the
	/// evolved unit and 2 to 6 are the material slots. OnTap and OnLongPress report one of these
	/// indices.
	/// </summary>
	private enum eIconType
	{
		Base,
		Evolution,
		Material0,
		Material1,
		Material2,
		Material3,
		Material4,
		MAX
	}

	//----------------------------------------------
	// メンバ変数

	// アニメーション
	UnityEngine.Animation	m_TopAnim;
	UnityEngine.Animation	m_PartsAnim;

	// ボタン操作
	eButtonLocalId	m_SelectButton;

	// シーケンス管理
	ePhase			m_Phase;

	// UI管理
	UseUi			m_UseUi;
	
	/// <summary>
	/// 何を次の画面にするか
	/// </summary>
	eChangeScreenType	m_ChangeScreenType;
	/// <summary>
	/// Chosen when Back or the base icon is used, and copied into m_ChangeScreenType only once the
	/// out-animation ends, so the owner never sees it early.
	/// </summary>
	eChangeScreenType	m_NextChangeScreenType;

	// データ
	UnitSort.UnitDataResource m_UnitData;
	UnitIconList m_UnitIconList;
	DataList m_UnitDataList;
	/// <summary>
	/// These are set in messageCallback and consumed and cleared by IconTouchAction, which runs
	/// only in RunWait. A tap during the in-animation is therefore acted on when RunWait starts.
	/// </summary>
	bool m_bIconTouchFlg;						// アイコンタッチしたか
	bool m_bIconPressFlg;						// アイコン長押ししたか
	uint m_IconTouchIndex;						// アイコンタッチ情報

	// UI管理
	private class UseUi
	{
		public UILabel BaseIconCost;						// 素体コスト
		public UILabel EvoIconCost;						// 進化コスト
		public UILabel EvoIconLvNow;						// 進化前Lv
		public UILabel EvoIconLvMax;						// 進化後LvMax
		public UILabel EvoIconHp;							// 進化後Hp
		public UILabel EvoIconRecover;						// 進化後回復
		public UILabel EvoIconAttack;						// 進化後攻撃
		public UILabel EvoIconDefense;						// 進化後防御
		public UILabel LeaderSkillText;					// 進化後リーダスキル名
		public UILabel SkillName;							// 進化後スキル名
		public UILabel SkillLevel;							// 進化後スキルLv
		public UILabel SkillText;							// 進化後スキル解説
		public UILabel NeedMoney;							// 必要金額表示
		public UIButton DecisionButton;					// 進化決定ボタン
		public UILabel DecisionButtonText;					// 進化決定ボタン文字
		public UILabel WarningText;						// 進化出来ない理由
	}

	DataListTemp[] m_DataArray;
	/// <summary>
	/// The full list of owned units from the parent screen. Materials are chosen from a copy of it,
	/// and GetNumMaterial counts over it.
	/// </summary>
	List<INetReqMypages_getAsyncMypageData.SUnit> m_UnitListOrg;		// 金借の場合はためておく
	List<INetReqMypages_getAsyncMypageData.SUnit> m_UseMaterialUnitList;// 使うマテのリスト
	/// <summary>
	/// One flag per material slot. It is true when no owned unit can fill that slot, and WriteIcon
	/// then greys the matching icon.
	/// </summary>
	bool[] m_bTownDownMaterials;
	/// <summary>
	/// A single value copied from the summary data, so the three isCanEvo checks can fail for at
	/// most one reason at a time.
	/// </summary>
	objectUnitEvolutionSummary.eCanEvoType m_CanEvoType;
	bool m_bEvolution;									//進化したいフラグ
	/// <summary>
	/// The evolve confirmation dialog. While it is non-null, ButtonAction will not open another
	/// one. RunWait nulls it after reading its result.
	/// </summary>
	CommonDialog.Mediator m_CheckDialogMediator;
	INetReqUnits_evolve m_NetEvo;						// Netから進化した情報
	objectUnitEvolutionSummary.UnitDataListData m_UnitDataListData;

	/// <summary>
	/// The material info dialog opened by a long press. While it is open, sendButtonMessage ignores
	/// clicks as well.
	/// </summary>
	CommonDialog.Mediator m_DialogMediator;
	List<long> m_UnitPartyMemberList;					//パーティリストに含まれているユニットのSeqIdリスト
	

	/// <summary>
	/// Set by the Close message. It sends RunWait straight to the out-animation and then End
	/// without changing m_ChangeScreenType.
	/// </summary>
	bool	m_bForceClose;
	
	//----------------------------------------------
	/// <summary>
	/// 所持ユニット情報
	/// </summary>
	public class UnitIconCallbackData
	{
		public INetReqMypages_getAsyncMypageData.SUnit unit;
		public bool isOwn;
	}

	/// <summary>
	/// SetUnitData must be called before this, because m_UnitData.Obj is read here. The order below
	/// also matters: the party list and owned units must be loaded before PickUpMaterial, and
	/// PickUpMaterial must run before WriteIcon.
	/// </summary>
	public override void initialize()
	{
		base.initialize();
		
		// Registers the named objects, so every getManageGameObject call below must come after it.
		setupManageObjects(szUiObjectName);

		m_TopAnim = getManageGameObject((int)eUiObject.AnimTop).GetComponent<UnityEngine.Animation>();
		m_PartsAnim = getManageGameObject((int)eUiObject.AnimParts).GetComponent<UnityEngine.Animation>();

		// んんん？
		// なんかこいつ最初は播放されてるな？
		// とりあえず止めとこ
		m_TopAnim.Stop();
		m_PartsAnim.Stop();

		// PickUpMaterial and GetNumMaterial both need this list.
		m_UnitListOrg = (List<INetReqMypages_getAsyncMypageData.SUnit>)sendMessageScreen(screenMyPage.eReceiveMessage.GetUnitList);

		m_UseUi = new UseUi();
		m_UseUi.BaseIconCost = getManageGameObject((int)eUiObject.BaseIconCost).GetComponent<UILabel>();
		m_UseUi.EvoIconCost = getManageGameObject((int)eUiObject.EvoIconCost).GetComponent<UILabel>();
		m_UseUi.EvoIconLvNow = getManageGameObject((int)eUiObject.EvoIconLvNow).GetComponent<UILabel>();
		m_UseUi.EvoIconLvMax = getManageGameObject((int)eUiObject.EvoIconLvMax).GetComponent<UILabel>();
		m_UseUi.EvoIconHp = getManageGameObject((int)eUiObject.EvoIconHp).GetComponent<UILabel>();
		m_UseUi.EvoIconRecover = getManageGameObject((int)eUiObject.EvoIconRecover).GetComponent<UILabel>();
		m_UseUi.EvoIconAttack = getManageGameObject((int)eUiObject.EvoIconAttack).GetComponent<UILabel>();
		m_UseUi.EvoIconDefense = getManageGameObject((int)eUiObject.EvoIconDefense).GetComponent<UILabel>();
		m_UseUi.LeaderSkillText = getManageGameObject((int)eUiObject.LeaderSkillText).GetComponent<UILabel>();
		m_UseUi.SkillName = getManageGameObject((int)eUiObject.SkillName).GetComponent<UILabel>();
		m_UseUi.SkillLevel = getManageGameObject((int)eUiObject.SkillLevel).GetComponent<UILabel>();
		m_UseUi.SkillText = getManageGameObject((int)eUiObject.SkillText).GetComponent<UILabel>();
		m_UseUi.NeedMoney = getManageGameObject((int)eUiObject.NeedMoney).GetComponent<UILabel>();
		m_UseUi.DecisionButton = getManageGameObject((int)eUiObject.DecisionButton).GetComponent<UIButton>();
		m_UseUi.DecisionButtonText = getManageGameObject((int)eUiObject.DecisionButtonText).GetComponent<UILabel>();
		m_UseUi.WarningText = getManageGameObject((int)eUiObject.WarningText).GetComponent<UILabel>();

		sendMessageScreen(screenMyPage.eReceiveMessage.SetActiveParameterPlate, true);

		// パーティリストを起動して持ってくる
		CreatePartyList();

		// The resource object carries the evolution summary for the unit. Its CanEvoType decides
		// which warning WriteCanNotEvolution shows.
		m_UnitDataListData = (objectUnitEvolutionSummary.UnitDataListData)m_UnitData.Obj;
		m_CanEvoType = m_UnitDataListData.CanEvoType;
		// Needs m_UnitPartyMemberList, which is filled by the CreatePartyList call just above.
		PickUpMaterial();

		// UI情報を書き出す
		WriteInfo();

		// アイコンリストを作成する
		m_UnitDataList = new DataList();
		// The icon list is created only when none exists yet. It is parented under the AnimParts
		// object with 94-by-94 cells.
		if( m_UnitIconList == null )
		{
			float element = 94.0f;
			m_UnitIconList = new UnitIconList();
			m_UnitIconList.setParent( getManageGameObject((int)eUiObject.AnimParts) );
			m_UnitIconList.Setup( m_UnitDataList ,new UnityEngine.Vector2( element,element ) );
			m_UnitIconList.SetupInput( true,true );
			addObject( m_UnitIconList ,"UI_00" );
		}
	

		// Needs both the DataList created above and m_bTownDownMaterials from PickUpMaterial.
		WriteIcon();

		m_SelectButton = eButtonLocalId.None;
		m_Phase = ePhase.LoadInit;

		sendMessageScreen(screenMyPage.eReceiveMessage.HelpMessage, SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 216) );

		getManageGameObject((int)eUiObject.TitleText).GetComponent<UILabel>().text = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 215);
	}

	public override void _initialize()
	{
		base._initialize();
		
	}

	/// <summary>
	/// Only reacts while neither dialog is open, so clicks behind a dialog go to the base class. A
	/// handled click records the button in m_SelectButton, and ButtonAction acts on it in RunWait.
	/// </summary>
	public override bool sendButtonMessage( InputReceiveParam pParam )
	{
		if( m_CheckDialogMediator == null || m_CheckDialogMediator.close )
		{
			if( m_DialogMediator == null || m_DialogMediator.close )
			{
				if( pParam.iInputType_ == eInputType.Click )
				{
					// Input id 5 carries this screen's own buttons, matched against
					// eButtonLocalId.
					if( pParam.iId_ == 5 )
					{
						switch( (eButtonLocalId)pParam.iLocalId_ )
						{
						case eButtonLocalId.Back:
							GameManager.playSe( GameManager.eSeType.SeType_Cancel );
							m_SelectButton = eButtonLocalId.Back;
							return true;
						case eButtonLocalId.Evolution:
							GameManager.playSe( GameManager.eSeType.SeType_StartNormal );
							m_SelectButton = eButtonLocalId.Evolution;
							// Shortcuts stay disabled until the confirm dialog's Left button is
							// pressed or the network request fails. Both of those paths send
							// SetShortcutEnable again.
							sendMessageScreen(screenMyPage.eReceiveMessage.SetShortcutDisable);
							return true;
						}
					}
					else if( pParam.iId_ == 1 )
					{
						// Input id 1 carries the shared system buttons; only its Back is mapped
						// onto this screen's Back.
						if( (eButtonSystemLocalId)pParam.iLocalId_ == eButtonSystemLocalId.Back )
						{
							GameManager.playSe( GameManager.eSeType.SeType_Cancel );
							m_SelectButton = eButtonLocalId.Back;
							return true;
						}
					}
				}
			}
		}
		
		// Reached for unhandled input and whenever a dialog is open.
		return base.sendButtonMessage( pParam );
	}

	public override void update()
	{
		switch( m_Phase )
		{
		// LoadInit and LoadWait each take one frame and do no work, so the in-animation starts on
		// the third update.
		case ePhase.LoadInit:
			m_Phase = ePhase.LoadWait;
			break;
		case ePhase.LoadWait:
			{
				m_Phase = ePhase.InInit;
			}
			break;
		// This phase is also re-entered after a failed evolve request, which replays the
		// in-animation and rewrites the warning state.
		case ePhase.InInit:
			PlayInAnim();
			setActiveFlag( true );

			// 進化出来ない状況だったら書くよーん
			WriteCanNotEvolution();
			
			m_Phase = ePhase.InWait;
			break;
		// Waits until both the top and parts animations have stopped.
		case ePhase.InWait:
			if( isEndAnim() )
			{
				m_Phase = ePhase.RunInit;
			}
			break;
		case ePhase.RunInit:
			sendMessageScreen(screenMyPage.eReceiveMessage.SetOnceShortcutEnable, screenMyPage.eShortcut.Unit);
			m_Phase = ePhase.RunWait;
			break;
		// A force close wins over any dialog result or input in the same frame.
		case ePhase.RunWait:
			{
				if( m_bForceClose )
				{
					m_Phase = ePhase.OutInit;
				}
				else
				{
					// Right confirms the evolution; Left cancels it and gives the shortcuts back.
					if( m_CheckDialogMediator != null )
					{
						if( m_CheckDialogMediator.close )
						{
							if( m_CheckDialogMediator.result == (int)CommonDialog.eButtonID.Right )
							{
								m_Phase = ePhase.OutInit;
								m_bEvolution = true;
							}
							else if( m_CheckDialogMediator.result == (int)CommonDialog.eButtonID.Left )
							{
								sendMessageScreen(screenMyPage.eReceiveMessage.SetShortcutEnable);
							}

							// Clearing the mediator lets ButtonAction open a new confirm dialog
							// the next time Evolution is pressed.
							m_CheckDialogMediator = null;
						}
					}
					
					// Listの移動を潰す
					if( m_UnitDataList != null )
						m_UnitDataList.SetScrollPos( new UnityEngine.Vector2( 0,0 ) );

					// IconTouchAction runs before ButtonAction. If a base-icon tap and Back arrive
					// in the same frame, Back's choice of m_NextChangeScreenType is the one that
					// stays.
					IconTouchAction();
					ButtonAction();
				}
			}
			break;
		// The out-animation starts in every case. The network request is sent only when the dialog
		// confirmed the evolution.
		case ePhase.OutInit:
			{
				m_Phase = ePhase.OutWait;

				PlayOutAnim();
				if( m_bEvolution )
				{
					// 使用マテリアルリストをもとにネット
					List<long> SeqIdList = new List<long>();
					// The request carries only the seq ids of the units PickUpMaterial reserved,
					// so empty material slots send nothing.
					foreach( INetReqMypages_getAsyncMypageData.SUnit unit in m_UseMaterialUnitList )
					{
						SeqIdList.Add( unit.unit_seq_id );
					}

					GameManager.getScreenResident().getIndicator().setDisp( true );
					// OutNetWait polls this object once the out-animation has ended; the loading
					// indicator stays on until then.
					m_NetEvo = new INetReqUnits_evolve( m_UnitData.UnitInfo.unit_seq_id, SeqIdList );
				}
			}
			break;
		// The branch order matters: force close wins over evolution, and only the plain path
		// commits m_NextChangeScreenType.
		case ePhase.OutWait:
			if( isEndAnim() )
			{
				if( m_bForceClose )
				{
					m_Phase = ePhase.End;
				}
				else if( m_bEvolution )
				{
					m_Phase = ePhase.OutNetWait;
				}
				else
				{
					m_ChangeScreenType = m_NextChangeScreenType;
					m_Phase = ePhase.End;
				}
			}
			break;
		// On success the money shown locally is reduced, because this code does not reread the
		// player data from the server here.
		case ePhase.OutNetWait:
			if( m_NetEvo.isEnd() )
			{
				// タイマー
				if( m_NetEvo._data != null && m_NetEvo._data.unit != null )
					m_NetEvo._data.unit.startReciveTimer();
	
				GameManager.getScreenResident().getIndicator().setDisp( false );
				// On error or cancel the screen replays its in-animation instead of closing.
				// m_NetEvo still holds the failed request.
				if( m_NetEvo.isError() ||
					m_NetEvo.isCanceled() )
				{
					// 失敗
					m_bEvolution = false;
					m_Phase = ePhase.InInit;
					sendMessageScreen(screenMyPage.eReceiveMessage.SetShortcutEnable);
				}
				else
				{
					// お金を減らすよ
					ReduceMoney();

					// Set only after ReduceMoney has run, so the owner sees the lowered money once
					// it reads Evolution.
					m_ChangeScreenType = eChangeScreenType.Evolution;
					m_Phase = ePhase.End;
				}
			}
			break;
		case ePhase.End:
			break;
		case ePhase.NetError:
			break;
		}
		
		base.update();
	}

	/// <summary>
	/// Icon messages only record the index and a flag, plus a sound. The actual reaction happens in
	/// IconTouchAction during RunWait.
	/// </summary>
	public override object messageCallback( object message ,object[] args )
	{
		if( message.GetType() == typeof(UnitIcon.eMessage) )
		{
			switch( (UnitIcon.eMessage)message )
			{
			case UnitIcon.eMessage.OnTap:
				if( !Utility.typeCheck( args ,typeof(uint) ) )
				{
					DebugLog.PrintError( "argument error" );
					break;
				}
				else
				{
					// The first argument is the list entry index, read as an eIconType.
					m_IconTouchIndex = (uint)args[0];

					if( m_IconTouchIndex == (uint)eIconType.Base )
					{
						GameManager.playSe( GameManager.eSeType.SeType_Cancel );
					}

					// Taps on any icon set the flag, but IconTouchAction reacts only to the base
					// icon.
					m_bIconTouchFlg = true;
					return null;
				}
			case UnitIcon.eMessage.OnLongPress:
				if( !Utility.typeCheck( args ,typeof(uint) ) )
				{
					DebugLog.PrintError( "argument error" );
					break;
				}
				else
				{
					m_IconTouchIndex = (uint)args[0];

					// Long presses on the evolved icon are silent, and IconTouchAction has no case
					// for them either.
					switch( (eIconType)m_IconTouchIndex )
					{
					case eIconType.Base:
						GameManager.playSe( GameManager.eSeType.SeType_DecisionM );
						break;
					case eIconType.Evolution:
						break;
					default:
						GameManager.playSe( GameManager.eSeType.SeType_StartNormal );
						break;
					}

					m_bIconPressFlg = true;
					return null;
				}
			}
		}
		else if( message.GetType() == typeof(screenUnit.eSendMessage) )
		{
			switch( (screenUnit.eSendMessage)message )
			{
			case screenUnit.eSendMessage.Close:
				m_bForceClose = true;
				return null;
			case screenUnit.eSendMessage.IsClose:
				// Lets the owner poll whether this screen has fully finished.
				return m_Phase == ePhase.End;
			}
		}
		return base.messageCallback( message ,args );
	}

	/// <summary>
	/// Frees the icon entries of the DataList before the base release.
	/// </summary>
	public override void release()
	{
		setActiveFlag( false );
		m_UnitDataList.AllRelease( true );
		
		base.release();
	}

	//----------------------------------------------
	// パブリックメソッド

	public eChangeScreenType GetChangeScreenType()
	{
		// Returns None during the out-animation. After End it returns whichever value OutWait or
		// OutNetWait committed.
		if( m_Phase == ePhase.OutWait )
			return eChangeScreenType.None;

		return m_ChangeScreenType;
	}

	/// <summary>
	/// Must be called before initialize, which reads the summary data from this resource.
	/// </summary>
	public void SetUnitData( UnitSort.UnitDataResource in_Data )
	{
		m_UnitData = in_Data;
	}

	/// <summary>
	/// Returns null until an evolution has been confirmed. After a failure it still returns the
	/// failed request.
	/// </summary>
	public INetReqUnits_evolve GetEvoData(){ return m_NetEvo; }

	public List<INetReqMypages_getAsyncMypageData.SUnit> GetUseMaterialList(){ return m_UseMaterialUnitList; }

	//----------------------------------------------
	// プライベートメソッド

	/// <summary>
	/// ボタン挙動
	/// </summary>
	void ButtonAction()
	{
		// Back leaves at once. Evolution only opens the confirm dialog, and the dialog's result is
		// handled in RunWait.
		if( m_SelectButton != eButtonLocalId.None )
		{
			switch( m_SelectButton )
			{
			case eButtonLocalId.Back:
				{
					m_Phase = ePhase.OutInit;
					m_NextChangeScreenType = eChangeScreenType.Back;
					
					m_SelectButton = eButtonLocalId.None;
				}
				break;
			case eButtonLocalId.Evolution:
				{
					// m_SelectButton is cleared only when the dialog is created, so a pending
					// Evolution press waits while an old mediator is still set.
					if( m_CheckDialogMediator == null )
					{
						// 進化確認
						string strMsg = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 221 );
						string[] btnArray = new string[2];
						btnArray[0] = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 223 );
						btnArray[1] = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 222 );

						CommonDialog dialog = new CommonDialog();
						m_CheckDialogMediator = dialog.getMediator();
						addObject( dialog ,string.Empty );
						m_CheckDialogMediator.setupDialog( CommonDialog.Small ,strMsg ,false ,false ,btnArray );
						// Right is the confirm button and is drawn red. Left works as the back
						// button and cancels.
						m_CheckDialogMediator.setButtonType( (int)CommonDialog.eButtonID.Right ,CommonDialog.ButtonType.ColorRed );
						m_CheckDialogMediator.setBackButton( (int)CommonDialog.eButtonID.Left );
						
						m_SelectButton = eButtonLocalId.None;
					}
				}
				break;
			}
		}
	}
	
	/// <summary>
	/// アイコンタッチ時の挙動
	/// </summary>
	void IconTouchAction()
	{
		// アイコンタッチ
		if( m_bIconTouchFlg )
		{
			// Only a tap on the base icon does anything; it leaves to pick another base unit.
			eIconType Type = (eIconType)m_IconTouchIndex;
			if( Type == eIconType.Base )
			{
				// Backを呼び出す
				m_Phase = ePhase.OutInit;
				m_NextChangeScreenType = eChangeScreenType.BaseChange;
			}

			m_bIconTouchFlg = false;
		}


		// アイコン長押し
		if( m_bIconPressFlg )
		{
			// Material slot k opens a dialog for material_units[k]. A long press on the base icon
			// asks the parent screen for that unit's detail view.
			switch( (eIconType)m_IconTouchIndex )
			{
			case eIconType.Base:
				sendMessageScreen(screenMyPage.eReceiveMessage.CreateInfoCharacterParam, screenMyPage.CreateInfoCharacterParam.Create( m_UnitData.UnitInfo.unit_seq_id, false));
				break;
			case eIconType.Material0:
				CreateDialog( m_UnitDataListData.EvoData.material_units[0] );
				break;
			case eIconType.Material1:
				CreateDialog( m_UnitDataListData.EvoData.material_units[1] );
				break;
			case eIconType.Material2:
				CreateDialog( m_UnitDataListData.EvoData.material_units[2] );
				break;
			case eIconType.Material3:
				CreateDialog( m_UnitDataListData.EvoData.material_units[3] );
				break;
			case eIconType.Material4:
				CreateDialog( m_UnitDataListData.EvoData.material_units[4] );
				break;
			}

			m_bIconPressFlg = false;
		}
	}

	/// <summary>
	/// 使用する素材の数を確定する
	/// もっていない場合は潰す
	/// </summary>
	void PickUpMaterial()
	{
		// Reserves one distinct owned unit for each material slot, in slot order. Units marked
		// favorite, units flagged is_pig_base and party members are passed over. For example, with
		// slots [A, A, B] and owned A1 (favorite), A2 and B1 (in a party), slot 0 gets A2, while
		// slots 1 and 2 stay flagged as missing.
		m_UseMaterialUnitList = new List<INetReqMypages_getAsyncMypageData.SUnit>();

		List<INetReqMypages_getAsyncMypageData.SUnit> FreeList = new List<INetReqMypages_getAsyncMypageData.SUnit>();

		// Every slot starts as missing and is cleared only when a unit is assigned to it.
		m_bTownDownMaterials = new bool[m_UnitDataListData.EvoData.material_units.Count];
		for( int i=0; i<m_bTownDownMaterials.Length; i++ )
		{
			// デフォルトで素材NG
			m_bTownDownMaterials[i] = true;
		}

		// FreeList is a separate list, so removing reserved units from it never changes
		// m_UnitListOrg.
		foreach( INetReqMypages_getAsyncMypageData.SUnit preUnit in m_UnitListOrg )
		{
			INetReqMypages_getAsyncMypageData.SUnit unit = preUnit;
			FreeList.Add( unit );
		}
		
		int count = 0;
		// count follows the slot index, so m_bTownDownMaterials lines up with material_units.
		foreach( INetReqMypages_getAsyncMypageData.SMaterialUnit matUnit in m_UnitDataListData.EvoData.material_units )
		{
			//----------------------------------------------
			// 自由に動かせる素材リストを作る
			List<INetReqMypages_getAsyncMypageData.SUnit> FreeClone = new List<INetReqMypages_getAsyncMypageData.SUnit>();
			foreach( INetReqMypages_getAsyncMypageData.SUnit preUnit in FreeList )
			{
				INetReqMypages_getAsyncMypageData.SUnit unit = preUnit;
				FreeClone.Add( unit );
			}

			// The loop walks a snapshot while FreeList shrinks, so each owned unit fills at most
			// one slot.
			foreach( INetReqMypages_getAsyncMypageData.SUnit unit in FreeClone )
			{
				if( matUnit.unit_id != unit.unit_id )
					continue;

				// 潰す化チェックも行う
				if( unit.is_favorite == 1 ||
					unit.is_pig_base )
					continue;

				// パーティ編成チェック
				bool bPartyCheck = false;
				// Linear search over the seq ids that CreatePartyList collected.
				foreach(  long SeqId in m_UnitPartyMemberList )
				{
					if( SeqId == unit.unit_seq_id )
					{
						bPartyCheck = true;
						break;
					}
				}

				if( bPartyCheck )
					continue;

				// The first unit that passes every check is taken, and the loop breaks so the slot
				// receives exactly one unit.
				m_UseMaterialUnitList.Add( unit );
				FreeList.Remove( unit );
				m_bTownDownMaterials[count] = false;
				break;
			}

			// count is advanced whether or not the slot was filled.
			count++;
		}
	}

	/// <summary>
	/// UIに情報を書き込む
	/// </summary>
	void WriteInfo()
	{
		// 素体コスト
		m_UseUi.BaseIconCost.text = m_UnitData.UnitInfo.cost.ToString();

		// 進化後情報まとめ
		INetReqMypages_getAsyncMypageData.SEvolvedUnit EvoInfo = m_UnitDataListData.EvoData.evolved_unit;

		// 進化後情報
		m_UseUi.EvoIconCost.text = EvoInfo.cost.ToString();
		// The evolved unit is always shown starting at level 1.
		m_UseUi.EvoIconLvNow.text = "1";
		// The maximum level adds the base unit's evolutionLimitLv to the evolved unit's lv_max;
		// for example, lv_max 50 plus 10 gives 60. The label color is then chosen from this total.
		int LvMax = EvoInfo.lv_max + m_UnitData.UnitInfo.evolutionLimitLv;
		m_UseUi.EvoIconLvMax.text = LvMax.ToString();
		// The color lookup uses the unit id of the evolved master record, not the id in the
		// evolution data.
		ulong UnitId = GameManager.getEvolvedUnitMaster(m_UnitDataListData.EvoData.unit_id).unit_id;
		m_UseUi.EvoIconLvMax.color = GameManager.getLvColorLvMax(UnitId, LvMax);

		m_UseUi.EvoIconHp.text = EvoInfo.hp.ToString();
		m_UseUi.EvoIconRecover.text = EvoInfo.rec.ToString();
		m_UseUi.EvoIconAttack.text = EvoInfo.atk.ToString();
		m_UseUi.EvoIconDefense.text = EvoInfo.def.ToString();

		// スキル情報
		// 素効果のスキルレベルを引き継ぐ
		int SkillLevel = m_UnitData.UnitInfo.skill_lv / 2;
		// The skill level shown is the base skill level halved with integer division, with a
		// minimum of 1. Skill level 5 shows 2, and skill levels 1 or 0 show 1.
		if( SkillLevel <= 0 )
		{
			SkillLevel = 1;
		}

		m_UseUi.LeaderSkillText.text = SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, 217, GameManager.getLeaderSkillDescription( EvoInfo.leader_skill_id ));
		m_UseUi.SkillName.text 		= GameManager.getSkillName( EvoInfo.skill_id );
		// Adds a resource prefix in front of the computed level.
		m_UseUi.SkillLevel.text 	= SystemManager.getMessageManager().getFormatMessage( EResourceMessage.SYSTEM, 85 ) + SkillLevel;
		m_UseUi.SkillText.text 		= GameManager.getSkillDescription( EvoInfo.skill_id );

		// 進化に必要な金額表示
		m_UseUi.NeedMoney.text = m_UnitDataListData.EvoData.evolve_price.ToString();
	}

	/// <summary>
	/// アイコンリストを書く
	/// </summary>
	void WriteIcon()
	{
		// アイコンDataの配置
		int enumSize = (int)eIconType.MAX;
		// Only five material positions exist in the layout, matching the Material0 to Material4
		// entries.
		int MaterialCount = 5;

		// Seven entries are reserved. The visible rect spans from minus one screen to plus one
		// screen, so on a 1280x720 screen it is (-1280, -720, 2560, 1440).
		m_UnitDataList.SetupInfo( (uint)enumSize ,new UnityEngine.Vector2(0,0) ,new UnityEngine.Vector2(0,0),new UnityEngine.Rect(-SystemManager.getScreenWidth(),-SystemManager.getScreenHeight(),SystemManager.getScreenWidth()*2,SystemManager.getScreenHeight()*2) );


		// ベースのアイコン
		List<DataListTemp> DataTable = new List<DataListTemp>();
		// The base icon shows its current level as extra text.
		string addText = DataListTemp.GetTextTypeString( DataListTemp.eTextType.Level,m_UnitData.UnitInfo );	// ベースのレベル
		DataTable.Add( new DataListTemp( m_UnitData.UnitInfo , DataList.eMarkType.None ,DataList.eAppendType.None ,DataList.eFilter.None ,string.Empty ,addText ) );

		// 進化後のアイコン
		DataList.eFilter filter = DataList.eFilter.None;
		CStats CollectionStats = sendMessageScreen(screenMyPage.eReceiveMessage.GetUnitCollectionStats) as CStats;
		int CollectionId = GameManager.getEvolvedUnitMaster(m_UnitDataListData.EvoData.unit_id).collection_seq_id;
		// The evolved icon is greyed when its collection entry exists (id > 0) but its book state
		// is below UNLOCKED.
		if ((CollectionId > 0) && (CollectionStats.getState((uint)CollectionId) < (uint)CStats.BOOK_STATE.UNLOCKED))
		{
			filter = DataList.eFilter.HalfBlack;
		}
		DataTable.Add( new DataListTemp( m_UnitDataListData.EvoData.evolved_unit, m_UnitData.UnitInfo.attribute, DataList.eMarkType.None, DataList.eAppendType.None, filter ,DataListTemp.eTextType.None, DataListTemp.eTextType.None ) );

		
		// 素材アイコン
		int count = 0;
		// One entry per material, added after the base and evolved entries, so material k lands at
		// index 2+k.
		foreach( INetReqMypages_getAsyncMypageData.SMaterialUnit mat in m_UnitDataListData.EvoData.material_units )
		{
			string cgstr = string.Empty;
			string title = DataListTemp.GetTextTypeString( DataListTemp.eTextType.Possession,mat );	// 何体所持してるか

			// Filterチェック
			DataList.eFilter Filter = DataList.eFilter.None;
			// Post-increment keeps count in step with the same slot order PickUpMaterial used.
			if( m_bTownDownMaterials[count++] )
			{
				Filter = DataList.eFilter.HalfBlack;
			}
			
			// 所持数
			int NumMat = GetNumMaterial( mat );
			// The possession text is a format template whose first placeholder receives the owned
			// count.
			title = string.Format( title,NumMat );

			DataTable.Add( new DataListTemp(mat ,DataList.eMarkType.None ,DataList.eAppendType.None ,Filter ,cgstr ,title) );
		}

		// The DataTable order becomes the entry indices that eIconType and the SetPos calls below
		// rely on.
		m_UnitDataList.SetDataList( DataTable.ToArray(), 10 );

		// Listの座標を取得する
		UnityEngine.Vector3 posTmp = getManageGameObject( (int)eUiObject.BaseIconPos ).transform.localPosition;
		// Only x and y are kept from the marker's local position.
		UnityEngine.Vector2 pos = new UnityEngine.Vector3( posTmp.x,posTmp.y );
		m_UnitDataList.SetPos( 0 ,pos );

		posTmp = getManageGameObject( (int)eUiObject.EvoIconPos ).transform.localPosition;
		pos = new UnityEngine.Vector3( posTmp.x,posTmp.y );
		m_UnitDataList.SetPos( 1 ,pos );

		posTmp = getManageGameObject( (int)eUiObject.MaterialWindow ).transform.localPosition;
		// Each material position is the material window's position plus the slot marker's
		// position.
		for( int i=0; i<MaterialCount; i++ )
		{
			UnityEngine.Vector3 tmp = getManageGameObject( (int)eUiObject.MaterialIconPos_00 + i ).transform.localPosition;
			pos = new UnityEngine.Vector3( posTmp.x+tmp.x,posTmp.y+tmp.y );
			m_UnitDataList.SetPos( (uint)( 2+i ) ,pos );
		}

		// ListのDepthを変更する！
		uint ListCount = m_UnitDataList.GetDataCount();
		// Every entry gets the same depth, 30.
		int Depth = 30;
		for( uint i=0; i<ListCount; i++ )
		{
			m_UnitDataList.SetDepth( i,Depth );
		}
	}

	/// <summary>
	/// 進化不可能状態だったら書くよーん
	/// </summary>
	void WriteCanNotEvolution()
	{
		// Checks run in order of level, then materials, then money. Since m_CanEvoType holds one
		// value, at most one warning applies, and the button is disabled with its text hidden.
		if( !isCanEvoLevel() )
		{
			m_UseUi.DecisionButton.isEnabled = false;
			m_UseUi.WarningText.text = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 218);
			
			setManageObjectVisible( (int)eUiObject.WarningText ,true );
			setManageObjectVisible( (int)eUiObject.DecisionButtonText ,false );
		}
		else if( !isCanEvoMaterial() )
		{
			m_UseUi.DecisionButton.isEnabled = false;
			m_UseUi.WarningText.text = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 219);
			
			setManageObjectVisible( (int)eUiObject.WarningText ,true );
			setManageObjectVisible( (int)eUiObject.DecisionButtonText ,false );
		}
		else if( !isCanEvoMoney() )
		{
			m_UseUi.DecisionButton.isEnabled = false;
			m_UseUi.WarningText.text = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 220);
			
			setManageObjectVisible( (int)eUiObject.WarningText ,true );
			setManageObjectVisible( (int)eUiObject.DecisionButtonText ,false );
		}
		else
		{
			m_UseUi.DecisionButton.isEnabled = true;
			m_UseUi.WarningText.text = string.Empty;

			setManageObjectVisible( (int)eUiObject.WarningText ,false );
			setManageObjectVisible( (int)eUiObject.DecisionButtonText ,true );
		}

		// お金だけは色を変えたい
		INetReqMypages_getSyncMypageData.SPlayerData pdata = (INetReqMypages_getSyncMypageData.SPlayerData)sendMessageScreen(screenMyPage.eReceiveMessage.GetPlayerData);
		// The price is turned red whenever the player's money is below it, independent of the
		// warning chosen above.
		if( m_UnitDataListData.EvoData.evolve_price > pdata.money )
		{
			m_UseUi.NeedMoney.text = NG_MONEY_COLOR + m_UnitDataListData.EvoData.evolve_price.ToString();
		}
	}

	/// <summary>
	/// 進化ロジックを確認する
	/// </summary>
	/// <returns>The can evolution.</returns>
	bool isCanEvolution()
	{
		// True unless m_CanEvoType is one of the three failure values.
		return ( isCanEvoLevel() & isCanEvoMaterial() & isCanEvoMoney() );
	}

	bool isCanEvoLevel()
	{
		return( m_CanEvoType != objectUnitEvolutionSummary.eCanEvoType.NgLevel );
	}

	bool isCanEvoMaterial()
	{
		return( m_CanEvoType != objectUnitEvolutionSummary.eCanEvoType.NgMaterial );
	}

	bool isCanEvoMoney()
	{
		return( m_CanEvoType != objectUnitEvolutionSummary.eCanEvoType.NgMoney );
	}

	// 素材になるマテリアルが何体所持しているか確かめる
	int GetNumMaterial( INetReqMypages_getAsyncMypageData.SMaterialUnit in_MatUnit )
	{
		int NumMaterial = 0;
		// Counts every owned unit with the same unit_id, including favorites and party members.
		// The shown count can therefore exceed what PickUpMaterial could reserve.
		foreach( INetReqMypages_getAsyncMypageData.SUnit unit in m_UnitListOrg )
		{
			if( unit.unit_id == in_MatUnit.unit_id )
			{
				NumMaterial++;
			}
		}
		return NumMaterial;
	}

	/// <summary>
	/// Opens a one-button dialog; m_DialogMediator then blocks button input while it is open.
	/// </summary>
	void CreateDialog( INetReqMypages_getAsyncMypageData.SMaterialUnit in_MatUnit )
	{
		string strMsg = GetMaterialQuestInfo( in_MatUnit );

		string[] btnArray = new string[1];
		btnArray[0] = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 0 );

		CommonDialog dialog = new CommonDialog();
		m_DialogMediator = dialog.getMediator();
		addObject( dialog ,string.Empty );
		m_DialogMediator.setupDialog( CommonDialog.Small ,strMsg ,false ,false ,btnArray );
		m_DialogMediator.setButtonType( (int)CommonDialog.eButtonID.Left ,CommonDialog.ButtonType.ColorRed );
		m_DialogMediator.setBackButton( (int)CommonDialog.eButtonID.Left );
	}

	/// <summary>
	/// Builds four newline-separated lines: rarity, material name, quest name and stage info.
	/// </summary>
	string GetMaterialQuestInfo( INetReqMypages_getAsyncMypageData.SMaterialUnit in_MatUnit )
	{
		string Rariry = string.Empty;
		string MaterialName = string.Empty;
		string QuestName = string.Empty;
		string StageInfo = string.Empty;

		// レアリティ取得
		string Star = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 18);
		// The star text is repeated rarity times, so rarity 3 gives three stars, which are then
		// placed into format message 224.
		for( int i=0; i<in_MatUnit.rarity; i++ )
		{
			Rariry += Star;
		}
		Rariry = SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, 224, Rariry);

		// 素材ユニット名前
		MaterialName = GameManager.getUnitMasterName( in_MatUnit.unit_id );

		// クエスト名前
		ulong QuestID = in_MatUnit.get_quest_id & 0xFFFFFFFFFF000000;
		// The quest id is masked to clear its low 24 bits before the name lookup, so 0x12345678
		// becomes 0x12000000. The stage text below uses the unmasked id.
		QuestName = GameManager.getUniqueIdToName( QuestID, 0 );

		// クエストのステージ情報
		StageInfo = SystemManager.getMessageManager().getMessageCode( EResourceMessage.QUEST_NAME, in_MatUnit.get_quest_id );
		// Wraps the raw stage text in format message 225.
		StageInfo = SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, 225, StageInfo );

		return( Rariry + "\n" + MaterialName + "\n" + QuestName + "\n" + StageInfo );
	}

	/// <summary>
	/// お金を減らすだけ
	/// </summary>
	void ReduceMoney()
	{
		// Computes money minus evolve_price, for example 1000 - 300 = 700, and writes the result
		// to both the parameter display and the stored player data.
		INetReqMypages_getSyncMypageData.SPlayerData pdata = (INetReqMypages_getSyncMypageData.SPlayerData)sendMessageScreen(screenMyPage.eReceiveMessage.GetPlayerData);
		int money = pdata.money - m_UnitDataListData.EvoData.evolve_price;
		sendMessageScreen(screenMyPage.eReceiveMessage.SetParameterMoney, money);
		sendMessageScreen(screenMyPage.eReceiveMessage.SetPlayerDataMoney, money);
	}

	/// <summary>
	/// パーティロジックを見て素材にしちゃダメなユニットを見極める
	/// </summary>
	void CreatePartyList()
	{
		// Collects each unit seq id that sits in any party deck, once each. Slots holding -1 are
		// skipped.
		List<INetReqMypages_getSyncMypageData.SPartyDeck> PartyList = (List<INetReqMypages_getSyncMypageData.SPartyDeck>)sendMessageScreen(screenMyPage.eReceiveMessage.GetPartyDeckList);
		m_UnitPartyMemberList = new List<long>();
		
		foreach(INetReqMypages_getSyncMypageData.SPartyDeck data in PartyList)
		{
			foreach( INetReqMypages_getSyncMypageData.SParty memberData in data.partyList )
			{
				// SeqId確認
				if( memberData.unit_seq_id == -1 )
					continue;

				// すでに仲間になってるかどうか
				bool bSame = false;
				// A linear duplicate check, so a unit used in several decks appears only once.
				foreach( long SeqId in m_UnitPartyMemberList )
				{
					if( SeqId == memberData.unit_seq_id )
					{
						bSame = true;
						break;
					}
				}

				if( bSame )
					continue;

				m_UnitPartyMemberList.Add( memberData.unit_seq_id );
			}
		}
	}

	/// <summary>
	/// UIパーツの表示を開始する
	/// </summary>
	void PlayInAnim()
	{
		// Both animations are started together; isEndAnim waits for both to stop.
		m_TopAnim.Play( szUiAnimName[(int)eUiAnim.TopIn] );
		m_PartsAnim.Play( szUiAnimName[(int)eUiAnim.PartsIn] );
	}

	/// <summary>
	/// UIパーツの表示を終了する
	/// </summary>
	void PlayOutAnim()
	{
		// InWait and OutWait detect the end of these clips through isEndAnim.
		m_TopAnim.Play( szUiAnimName[(int)eUiAnim.TopOut] );
		m_PartsAnim.Play( szUiAnimName[(int)eUiAnim.PartsOut] );
	}

	/// <summary>
	/// Unitパーツの表示終了しているか
	/// </summary>
	/// <returns></returns>
	bool isEndAnim()
	{
		// Returns true only when neither the top animation nor the parts animation is playing.
		bool flag = false;

		flag = m_TopAnim.isPlaying;
		if( flag ) return false;

		flag = m_PartsAnim.isPlaying;
		if( flag ) return false;
		
		return true;
	}
}
