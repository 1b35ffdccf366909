/*
 * Runs an equipment selection screen for the members of a party deck. The screen has a
 * horizontally paged strip of status panels, one for each occupied party slot, and a vertical list
 * of equipment boards. update() steps through a phase machine each frame: load, in-animation, run,
 * sort dialog, out-animation and end. In the run phase, buttons recorded by sendButtonMessage are
 * acted on, and the strip's scroll position picks the current page, whose character decides which
 * equipment heads the list. ChangeEquip, OverwriteEquip and TakeOffEquip keep three records in
 * step: each equip's unit_seq_id, the current party entry's equip_seq_id array and the shared
 * change dictionary. ScrollControll builds and recycles the boards from m_SortDataList through
 * this class's scroll members.
 */
using UnityEngine;
using System.Collections.Generic;
//-----------------------------------------------------------------
/// <summary>
/// 装備選択オブジェクト.
/// </summary>
//-----------------------------------------------------------------
public class objectUnitEquipmentSelect : Base2DObject
									   , ScrollControll<objectUnitEquipmentSelectScroll>.IScrollData
{
	/// <summary>
	/// Passed as the tap and long-press callback argument of the status panel icons;
	/// messageCallback tells these icon messages apart from others by checking for this type.
	/// </summary>
	public class IconCallbackData
	{
		public INetReqMypages_getAsyncMypageData.SUnit Unit;
		public INetReqMypages_getAsyncMypageData.SEquip Equip;
	}

	/// <summary>
	/// An empty type; an instance of it is assigned to Obj on every EquipSort.DataResource built by
	/// this class.
	/// </summary>
	private class SortData
	{
	}

	//--複数のキャラクターのステータスを簡易表示するために、Equipmentにも関わらずデータを抱える必要が出てしまった------

	private class CharaStatusInfo
	{
		/// <summary>
		/// The status panel built for this party slot; WriteStatus skips any entry where this is
		/// null.
		/// </summary>
		public Base2DObject panelObject_;
		/// <summary>
		/// The party entry whose equip_seq_id array the equip methods edit directly, so it is the
		/// working record of what this character wears.
		/// </summary>
		public INetReqMypages_getSyncMypageData.SParty party_;
		public UnitIcon unitIcon_;
		/// <summary>
		/// Set in createCharaStatusList as a count of occupied slots only, then overwritten with
		/// the panel index in createCharaStatusPanelObject after the list is sorted by location.
		/// </summary>
		public int id_;
	}

	//----------------------------------------------------------------------------------

	public enum eReceiveMessage
	{
		/// <summary>
		/// args must hold one long unit sequence id; the screen is asked to open character info for
		/// that unit and its party equipment.
		/// </summary>
		OpenCharaInfo,		// キャラクター情報の表示.
	}
	public enum eSendMessage
	{
		/// <summary>
		/// Sent to child objects by sendButtonMessage; if any child answers false, this object
		/// handles no button that frame.
		/// </summary>
		IsButtonEnable,		//< ボタンが使用可能か？ true:使用可能.
	}
	//< UI上のオブジェクト.
	private enum eUiObject
	{
		/// <summary>
		/// Each value indexes szUiObjectName and the managed objects set up from it, so the order
		/// of this enum and of that array must match one to one.
		/// </summary>
		TitleText,		//< タイトルのテキスト.
		SelectUnit,		//< 選択したキャラ.
		Hp,				//< HP.
		Attack,			//< 攻撃.
		Recver,			//< 回復.
		Deffence,		//< 防御.
		NumEquipNow,	//< 現在の装備数.
		NumEquipMax,	//< 最大の装備数.
		SortButton,		//< ソートボタン.
		SortButtonText,	//< ソートボタンのテキスト.
		ScrollBar,		//< スクロールバー.
		NoEquip,		//< 装備がない場合.
		Board,			//< ボード.
		Grid,			//< ボードのグリッド.
		ScrollHit,		//< スクロールHit.
		ScrollView,		//< スクロールビュー.
		Visible,		//< Visible.
		AnimTop,		//< 上アニメー.
		AnimStatus,		//< 状態アニメ.
		AnimScroll,		//< スクロールアニメ.

		/// <summary>
		/// These four name the objects of the horizontal status strip that pages between party
		/// members.
		/// </summary>
		CharaStatusScrollView,//< 複数キャラステータス表示用のスクロール(ユニットリストのものを流用.
		CharaStatusGrid,
		CharaStatusVisible,
		CharaStatusPanel,

		/// <summary>
		/// Root of the left and right arrows; its Animation plays the ArrowIn and ArrowOut clips.
		/// </summary>
		PanelScrollArrowRoot,
	};

	private enum eUiStatusPanelObject
	{
		/// <summary>
		/// Indexes szUiStatusPanelObjectName, which each status panel passes to setupManageObjects;
		/// Max has no name entry in that array.
		/// </summary>
		LabelHp,
		LabelHpNum,
		LabelAtk,
		LabelAtkNum,
		LabelDef,
		LabelDefNum,
		LabelRec,
		LabelRecNum,
		IconPos,

		Max
	};

	//< UIで使用する名前.
	private static readonly string[] szUiObjectName = {
		"text_title_cho",				//< タイトルのテキスト.
		"icn_status_cho",				//< 選択したキャラ.
		"txt_status_cho00",				//< HP.
		"txt_status_cho01",				//< 攻撃.
		"txt_status_cho02",				//< 回復.
		"txt_status_cho03",				//< 防御.
		"txt_eqlist_have01",			//< 現在の装備数.
		"txt_eqlist_have02",			//< 最大の装備数.
		"btn_cho_sort",					//< ソートボタン.
		"txt_cho_sort",					//< ソートボタンのテキスト.
		"scroll_cho",					//< スクロールバー.
		"pos_eqlist_no",				//< 装備がない場合.
		"pos_eqlist_cho00",				//< ボード.
		"equiplist_scroll_grid",		//< グリッド.
		"equiplist_scroll_view_hit",	//< スクロールHit.
		"equiplist_scroll_view",		//< スクロールビュー.
		"visible_equiplist",			//< Visible.
		"title_cho",					//< 上アニメ.
		"status_cho",					//< 右アニメ.
		"equiplist_scroll_cho",			//< スクロールアニメ.
		
		"current_status_scroll_view",	//< 所持キャラステータススクロールビュー.
		"current_status_grid",			//< 所持キャラステータスグリッド.
		"current_status_visible",		//< 所持キャラステータスVisible.
		"status_win_cho",				//< 所持キャラステータスパネル.
		
		"status_page_button",			//< パネル所持キャラのスクロール矢印
	};

	/// <summary>
	/// Order must follow eUiStatusPanelObject, because the panels look labels up by that enum's
	/// values.
	/// </summary>
	private static readonly string[] szUiStatusPanelObjectName = {
		"txt_status_plt_01_text",		//< 体力ラベル.
		"txt_status_cho00",				//< 体力タイトル.
		"txt_status_plt_03_text",		//< 攻撃力タイトル.
		"txt_status_cho01",				//< 攻撃力ラベル.
		"txt_status_plt_02_text",		//< 回復タイトル.
		"txt_status_cho03",				//< 回復ラベル.
		"txt_status_plt_04_text",		//< 防御力タイトル.
		"txt_status_cho02",				//< 防御力ラベル.
		"icn_status_cho",				//< アイコン.
	};
	
	//アニメーションの名前.
	private static readonly string[] szUiAnimName = {
		"UI_09_plate_in",			//< 上のアニメイン.
		"UI_09_plate_out",			//< 上のアニメアウト.
		"ui_09_chara_parts_in",		//< ステータスのアニメイン.
		"ui_09_chara_parts_out",	//< ステータスのアニメアウト.
		"ui_09_chara_parts_in",		//< スクロールのアニメイン.
		"ui_09_chara_parts_out",	//< スクロールのアニメアウト.
		"ui_09_chara_parts_in",		//<パネルスクロール矢印の出現アニメ.
		"ui_09_chara_parts_out",	//<パネルスクロール矢印の消滅アニメ.
	};

	//< ボタンのローカルID.
	private enum eButtonLocalId
	{
		/// <summary>
		/// Values match the local ids sent by the buttons; sendButtonMessage casts pParam.iLocalId_
		/// straight to this type.
		/// </summary>
		None = 0,
		Back = 58,	//< 戻る.
		Sort = 61,	//< ソート.
		PanelArrowL = 62, //<パネルスクロール(左).
		PanelArrowR = 63,	  //<パネルスクロール(右).
	};

	//< 処理の位相.
	private enum ePhase
	{
		  /// <summary>
		  /// update() moves from LoadInit through InWait to RunWait, one step per frame or per
		  /// finished animation. RunWait goes to Sort while the sort dialog is open and comes back,
		  /// or to OutInit, OutWait and End.
		  /// </summary>
		  LoadInit
		, LoadWait
		, InInit
		, InWait
		, RunInit
		, RunWait
		, OutInit
		, OutWait
		, End
		, NetError
		, Sort
	};
	//< ステップ.
	private enum eStep
	{
		/// <summary>
		/// Sub-state inside RunWait: Wait lets ButtonAction handle buttons, and the two scroll
		/// steps call charaStatusPanelScrollProc each frame until the strip reaches its target.
		/// </summary>
		Wait,			//< 待機.
		PanelScrollL,	//< パネル-L.
		PanelScrollR,	//< パネル-R.
	};
	//< UIのアニメーション.
	private enum eUiAnim
	{
		/// <summary>
		/// Values index szUiAnimName in in/out pairs; Status, Scroll and Arrow share clip names
		/// because each pair plays on its own Animation component.
		/// </summary>
		TopIn,
		TopOut,
		StatusIn,
		StatusOut,
		ScrollIn,
		ScrollOut,
		ArrowIn,
		ArrowOut,
	};

	//< UIを使用する際の構造体.
	private class UseUi
	{
		/// <summary>
		/// Components cached once in initialize; later methods write labels and drive the grid and
		/// scroll view through these.
		/// </summary>
		public UILabel TitleText;		//< タイトルの文字列.
		public UILabel Hp;				//< HP.
		public UILabel Attack;			//< 攻撃力.
		public UILabel Recover;			//< 回復力.
		public UILabel Deffence;		//< 防御力.
		public UILabel NumEquipNow;		//< 現在の所持数.
		public UILabel NumEquipMax;		//< 現在の最大所持数.
		public UILabel SortButtonText;	//< ソートボタンのテキスト.
		public UIGrid Grid;				//< ボードパネルのグリッド.
		public UIScrollView ScrollView;	//< ボードパネルのスクロールビュー.
	}

	/// <summary>
	/// Marks an empty slot in a party's equip_seq_id array and an item that no unit wears in its
	/// unit_seq_id.
	/// </summary>
	public const long NO_EQUIP = -1;		// 装備なし.
	public const long NO_EQUIP_UNIT = 0;	// 誰にも装備していない.
	public const long NO_UNIT_SEQ_ID = -1;	// 誰にも装備していない.

	/// <summary>
	/// NGUI color tag; initialize wraps the owned count in it plus "[-]" when the count is over the
	/// player's maximum.
	/// </summary>
	private const string EQUIP_OVER_COLOR = "[ff0000]";	// 所持数超過時の色.

	/// <summary>
	/// Stopped and rewound to frame zero in initialize, played by PlayInAnim and PlayOutAnim, and
	/// polled by isEndAnim.
	/// </summary>
	UnityEngine.Animation m_TopAnim;	//< 上アニメ.
	UnityEngine.Animation m_StatusAnim;	//< 右アニメ.
	UnityEngine.Animation m_ScrollAnim;	//< スクロールアニメ.

	/// <summary>
	/// Controls visibility of the status panels; every panel built in createCharaStatusPanelObject
	/// is registered through AddObject.
	/// </summary>
	UIActiveControll charaStatusActiveControll_;
	/// <summary>
	/// One entry per occupied party slot, sorted by location; currentPage_ indexes it.
	/// </summary>
	private List<CharaStatusInfo> charaStatusList_;
	private INetReqMypages_getSyncMypageData.SPartyDeck partyDeck_;
	private List<UnitSort.UnitDataResource> unitDataList_;

	/// <summary>
	/// Party location given to SetPartyDeck; initialize turns it into currentPage_ with
	/// getPlateIndex, so it must match an occupied slot, because the resulting index reads
	/// charaStatusList_.
	/// </summary>
	private int selectLocation_ = -1;

	/// <summary>
	/// Set by sendButtonMessage and acted on in a later RunWait frame; ButtonAction or the end of a
	/// panel scroll resets it to None.
	/// </summary>
	private eButtonLocalId		m_SelectButton;			//< 選択されたボタンID.
	private ePhase				m_Phase;				//< フェーズ.
	private eStep				step_;					//< ステップ.
	/// <summary>
	/// Set by Sort after it hides the Visible root; the next RunWait frame shows the root again and
	/// clears this.
	/// </summary>
	private bool				m_bSort = true;
	
	/// <summary>
	/// Width of one status panel, read from the UIWrapContent itemSize; page numbers and scroll
	/// targets are multiples of it.
	/// </summary>
	private float BOARD_X_INTERVAL_;
	/// <summary>
	/// Count of occupied slots; used as the modulus when the page index wraps around.
	/// </summary>
	private int PARTY_MAX_;
	/// <summary>
	/// Index into charaStatusList_ of the character whose equipment is being edited.
	/// </summary>
	private int currentPage_;
	/// <summary>
	/// 0 means the next frame starts an arrow scroll; 1 means the strip is moving toward
	/// TargetXpos.
	/// </summary>
	private int ScrollPhase_;
	/// <summary>
	/// Frame countdown used in InInit before the panels are positioned.
	/// </summary>
	private int initWait_;

	UnityEngine.Animation m_panelScrollArrowAnim;

	/// <summary>
	/// Strip x position of the previous frame; when it differs from the current one, isScroll is
	/// set and arrow presses are ignored.
	/// </summary>
	private float old_scroll_x;
	private bool isScroll;
	/// <summary>
	/// Step size of an arrow scroll; it halves every frame until it falls below 1.
	/// </summary>
	private float ScrollSpeed;
	private float TargetXpos;

	private UseUi				m_UseUi;				//< UIを使用する際のインスタンス.
	/// <summary>
	/// Unit of the current page; replaced whenever the page changes, and the equip methods write
	/// its UnitInfo.
	/// </summary>
	private UnitSort.UnitDataResource m_SelectUnit;		//< 選択しているユニット.
	/// <summary>
	/// Keyed by equip_seq_id and fetched from the screen; initialize rebuilds every item's
	/// unit_seq_id from the party data.
	/// </summary>
	private Dictionary<long, INetReqMypages_getAsyncMypageData.SEquip> m_EquipList;		//< 装備一覧.
	/// <summary>
	/// Non-null only while the sort dialog is open; the Sort phase polls its close flag and result.
	/// </summary>
	private EquipSortDialog.Mediator	m_dialogMediator;					//< ソートのダイアログ.
	private EquipSortDialog.eEquipSortType m_SortType;		//< ソートの種類.
	/// <summary>
	/// Fourteen labels from message ids 299 to 312; the index equals the sort type value.
	/// </summary>
	private string[]					m_SortDialogTextList;	//< ソートのダイアログ用リスト.
	/// <summary>
	/// Rows of the equipment list: the current character's items first, then the other items in
	/// sort order. scrollItemCount and the scroll members read it by index.
	/// </summary>
	private List<EquipSort.DataResource> m_SortDataList;	//< ソートしたデータのリスト.
	/// <summary>
	/// True only after the out-animation ends on the Back path; a forced close reaches End without
	/// setting it.
	/// </summary>
	private bool m_IsEnd;			//< 終了したか.
	private bool m_bNotEquip;		//< 装備がない場合はtrue.

	/// <summary>
	/// Set on a long press of a status icon; IconTouchAction opens the info and clears it on the
	/// next RunWait frame.
	/// </summary>
	private bool m_bIconPressFlg;
	/// <summary>
	/// Visible widget given to the scroll control as the visible area; assigned in CreateBoard.
	/// </summary>
	private UIWidget m_active;
	/// <summary>
	/// Set by the screenUnit Close message; RunWait then goes to OutInit.
	/// </summary>
	private bool m_bForceClose;

	/// <summary>
	/// The dictionary passed to SetChangeEquipList, keyed by equip_seq_id. Each entry holds the
	/// last owner (or NO_EQUIP) and category of that item, so later edits replace earlier ones. It
	/// must be set before any equip change.
	/// </summary>
	private Dictionary<long, INetReqUnits_setEquipments.SEquipData> m_ChangeEquipList;		//< 変更リスト.

	/// <summary>
	/// Makes UpdateWidgetRect resize the hit area only on its first call.
	/// </summary>
	bool m_bGridReposition;
	/// <summary>
	/// Requested by UpdateWidgetRect; update() runs the reset only once ScrollHit is active in the
	/// hierarchy.
	/// </summary>
	bool m_bResetPosition;
	/// <summary>
	/// Incremented for every board built, so each board gets a distinct id.
	/// </summary>
	int localId_;

	ScrollControll<objectUnitEquipmentSelectScroll> scrollControll_;

	/// <summary>
	/// Template object from which the scroll boards are built.
	/// </summary>
	public GameObject scrollItemBase { get { return getManageGameObject((int)eUiObject.Board); } }
	public UIWidget scrollVisibleWidget {  get { return m_active; } }
	/// <summary>
	/// One board row per entry of m_SortDataList.
	/// </summary>
	public int scrollItemCount {  get { return m_SortDataList.Count; } }
	/// <summary>
	/// Row height comes from the grid's cellHeight.
	/// </summary>
	public float scrollCellHeight {  get { return m_UseUi.Grid.cellHeight; } }
	
	#region OVERRIDE
	//-----------------------------------------------------------------
	/// <summary>
	/// UI画像取得.
	/// </summary>
	//-----------------------------------------------------------------
	public override void initialize()
	{
		// Base setup comes first. The managed objects must be set up before any
		// getManageGameObject call. The status list must be built before its panels, stats, page
		// count and current page are read.
		base.initialize();

		// Turns this object's active flag on; release turns it off again.
		setActiveFlag(true);

		// マネージャのUIを設定なのです.
		setupManageObjects(szUiObjectName);

		// The three Animation components are stopped here and set to frame zero below, so the
		// panels wait at the start of the in-animation until InInit plays them.
		m_TopAnim = getManageGameObject((int)eUiObject.AnimTop).GetComponent<UnityEngine.Animation>();
		m_StatusAnim = getManageGameObject((int)eUiObject.AnimStatus).GetComponent<UnityEngine.Animation>();
		m_ScrollAnim = getManageGameObject((int)eUiObject.AnimScroll).GetComponent<UnityEngine.Animation>();
		m_TopAnim.Stop();
		m_StatusAnim.Stop();
		m_ScrollAnim.Stop();

		//パネルスクロールの矢印
		m_panelScrollArrowAnim = getManageGameObject((int)eUiObject.PanelScrollArrowRoot).GetComponent<UnityEngine.Animation>();

		// マネージャのUIを設定なのです.
		setInAnimZeroFrame();

		{	//複数キャラステータス作成
			// Gets the UIActiveControll on the strip's Visible root, or adds one if it is missing.
			charaStatusActiveControll_ = Utility.getOrAddComponent<UIActiveControll>(getManageGameObject((int)eUiObject.CharaStatusVisible));

			// The list is filled from the deck first, because panel creation walks this list.
			charaStatusList_ = new List<CharaStatusInfo>();
			createCharaStatusList();
			createCharaStatusPanelObject();

			UIScrollView scrollView = getManageGameObject((int)eUiObject.CharaStatusScrollView).GetComponent<UIScrollView>();
			// Momentum drag is set, then the view is reset and the wrap content re-sorted and
			// wrapped so the panels lay out at the start.
			scrollView.dragEffect = UIScrollView.DragEffect.Momentum;

			scrollView.ResetPosition();
			getManageGameObject((int)eUiObject.CharaStatusGrid).GetComponent<UIWrapContent>().SortBasedOnScrollMovement();
			getManageGameObject((int)eUiObject.CharaStatusGrid).GetComponent<UIWrapContent>().WrapContent();
		}

		// Both bar widgets get a center pivot when they are present.
		UIScrollBar scrollBar = getManageGameObject((int)eUiObject.ScrollBar).GetComponent<UIScrollBar>();
		if(scrollBar != null)
		{
			if(scrollBar.foregroundWidget != null)
			{
				scrollBar.foregroundWidget.pivot = UIWidget.Pivot.Center;
			}
			if(scrollBar.backgroundWidget != null)
			{
				scrollBar.backgroundWidget.pivot = UIWidget.Pivot.Center;
			}
		}

		// UIを管理するためのオブジェクトの作成.
		m_UseUi = new UseUi();
		// Every component lookup below relies on the index order of szUiObjectName.
		m_UseUi.TitleText		= getManageGameObject((int)eUiObject.TitleText).GetComponent<UILabel>();
		m_UseUi.Hp				= getManageGameObject((int)eUiObject.Hp).GetComponent<UILabel>();
		m_UseUi.Attack			= getManageGameObject((int)eUiObject.Attack).GetComponent<UILabel>();
		m_UseUi.Recover			= getManageGameObject((int)eUiObject.Recver).GetComponent<UILabel>();
		m_UseUi.Deffence		= getManageGameObject((int)eUiObject.Deffence).GetComponent<UILabel>();
		m_UseUi.NumEquipNow		= getManageGameObject((int)eUiObject.NumEquipNow).GetComponent<UILabel>();
		m_UseUi.NumEquipMax		= getManageGameObject((int)eUiObject.NumEquipMax).GetComponent<UILabel>();
		m_UseUi.SortButtonText	= getManageGameObject((int)eUiObject.SortButtonText).GetComponent<UILabel>();
		m_UseUi.Grid			= getManageGameObject((int)eUiObject.Grid).GetComponent<UIGrid>();
		m_UseUi.ScrollView		= getManageGameObject((int)eUiObject.ScrollView).GetComponent<UIScrollView>();

		// コライダーの削除.
		UnityEngine.Collider col = getManageGameObject((int)eUiObject.Board).GetComponent<UnityEngine.Collider>();
		// The Board template's collider is destroyed; CreateScrollItem does the same on every
		// board it builds.
		if(col != null)
		{
			UnityEngine.Object.Destroy(col);
		}

		m_SelectButton = eButtonLocalId.None;

		// フェーズの設定.
		m_Phase = ePhase.LoadInit;

		// ソートのダイアログ用の文字列作成.
		m_SortDialogTextList = new string[14];
		// Fills label i with message 299 + i; WriteButtonText uses the same offset, so sort type n
		// shows label n.
		for( int i=0; i<m_SortDialogTextList.Length; i++ )
		{
			m_SortDialogTextList[i] = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 299 + i);
		}

		// 装備一覧の取得.
		m_EquipList = (Dictionary<long, INetReqMypages_getAsyncMypageData.SEquip>)sendMessageScreen(screenMyPage.eReceiveMessage.GetEquipmentList);

		//所持できる上限数の取得
		INetReqMypages_getSyncMypageData.SPlayerData playerData = (INetReqMypages_getSyncMypageData.SPlayerData)sendMessageScreen(screenMyPage.eReceiveMessage.GetPlayerData);

		// ステータスの表示.
		WriteStatus();

		//最大所持数の表示
		m_UseUi.NumEquipMax.text = playerData.equip_max.ToString();

		// 所持数の表示.
		m_UseUi.NumEquipNow.text = m_EquipList.Count.ToString();

		// Over capacity, the count is shown in red; for example 105 owned with a maximum of 100
		// gives "[ff0000]105[-]".
		if(m_EquipList.Count > playerData.equip_max)
		{//超過申請UI
			m_UseUi.NumEquipNow.text = EQUIP_OVER_COLOR + m_UseUi.NumEquipNow.text + "[-]";
		}

		// ボタンのテキスト設定.
		WriteButtonText();

		// ヘルプメッセージを表示する.
		sendMessageScreen(screenMyPage.eReceiveMessage.HelpMessage, SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 282));
		// Title text comes from message 281; the help message from 282 is sent to the screen
		// above.
		getManageGameObject((int)eUiObject.TitleText).GetComponent<UILabel>().text = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 281);

		// Created here but set up only in CreateBoard, which Sort calls.
		scrollControll_ = new ScrollControll<objectUnitEquipmentSelectScroll>();
		getManageGameObject((int)eUiObject.ScrollHit).GetComponent<UIWidget>().pivot = UIWidget.Pivot.Center;

		// Page count and panel width must be known before updateCharaStatusPanelPosition runs in
		// RunWait.
		PARTY_MAX_ = getDeckCharaNum();
		BOARD_X_INTERVAL_ = getManageObject((int)eUiObject.CharaStatusGrid).getRootGameObject().GetComponent<UIWrapContent>().itemSize;
		// currentPage_ is -1 when no occupied slot has selectLocation_ as its location.
		currentPage_ = getPlateIndex(selectLocation_);

		// Replaces any unit given through SetUnitData; it is null if the page's unit is not in
		// unitDataList_.
		m_SelectUnit = getSortUnitData(charaStatusList_[currentPage_].party_.unit_seq_id);

		// 装備品とユニットの紐付けをパーティの装備から作り直す.
		foreach(var item in m_EquipList)
		{
			// Every owner is cleared first, so an item worn by a unit outside this deck ends up
			// unequipped.
			INetReqMypages_getAsyncMypageData.SEquip equip = item.Value;
			equip.unit_seq_id = NO_EQUIP;
		}

		// Owners are then reassigned from the party slot arrays; every id in those arrays must be
		// a key of m_EquipList, or the indexer throws.
		foreach (var item in charaStatusList_)
		{
			for (int i = 0; i < item.party_.equip_seq_id.Length; i++)
			{
				if (item.party_.equip_seq_id[i] != NO_EQUIP)
				{
					m_EquipList[item.party_.equip_seq_id[i]].unit_seq_id = item.party_.unit_seq_id;
				}
			}
		}
	}

	//-----------------------------------------------------------------
	/// <summary>
	/// 初期化.
	/// </summary>
	//-----------------------------------------------------------------
	public override void _initialize()
	{
		// Only defers to the base class; all setup is done in initialize.
		base._initialize();
	}
	
	//-----------------------------------------------------------------
	/// <summary>
	/// コールバックを設定する箇所.
	/// Button.cs	からくるメッセージの取得.
	/// </summary>
	//-----------------------------------------------------------------
	public override bool sendButtonMessage( InputReceiveParam pParam )
	{
		// Buttons are handled only in RunWait; in every other phase the message goes straight to
		// the base class.
		if(m_Phase == ePhase.RunWait)
		{
			// 子供の操作可能を取得.
			Dictionary<uint, object> SendMessageList = sendMessageObjectChildren(eSendMessage.IsButtonEnable);
			// Starts true and becomes false on the first child that answers false; the loop then
			// stops.
			bool IsButtonEnable = true;
			foreach(var item in SendMessageList)
			{
				if(item.Value is bool)
				{
					if(IsButtonEnable == false)
					{
						break;
					}
					IsButtonEnable = (bool)item.Value;
				}
			}
			if(IsButtonEnable)
			{
				// TYPEがCLICKか.
				if(pParam.iInputType_ == eInputType.Click)
				{
					// ローカルTYPE.
					if(pParam.iId_ == (int)eButtonUniqueId.Unit)
					{
						// Unit button ids; each case only records the button, and ButtonAction
						// acts on it in a later frame.
						switch((eButtonLocalId)pParam.iLocalId_)
						{
						// Back records the button; ButtonAction then starts the out-animation.
						case eButtonLocalId.Back:
							// キャンセル音.
							GameManager.playSe(GameManager.eSeType.SeType_Cancel);
							m_SelectButton = eButtonLocalId.Back;
							return true;
						case eButtonLocalId.Sort:
							// 決定音.
							GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
							// ダイアログを開く.
							m_SelectButton = eButtonLocalId.Sort;
							return true;

						// The sound depends on whether the strip's UIScrollView is enabled, but
						// the arrow press is recorded either way.
						case eButtonLocalId.PanelArrowL:
						case eButtonLocalId.PanelArrowR:
							{
								if(getManageGameObject((int)eUiObject.CharaStatusScrollView).GetComponent<UIScrollView>().enabled)
								{
									// 決定音.補正処理を開始するときだけ再生
									GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
								}
								else
								{
									//キャンセル音
									GameManager.playSe(GameManager.eSeType.SeType_Cancel);
								}
							}
							m_SelectButton = (eButtonLocalId)pParam.iLocalId_;
							return true;
						}
					}
					else if(pParam.iId_ == (int)eButtonUniqueId.System)
					{
						// The system Back button is treated the same as the screen's own Back.
						switch((eButtonSystemLocalId)pParam.iLocalId_)
						{
						case eButtonSystemLocalId.Back:
							// キャンセル音.
							GameManager.playSe(GameManager.eSeType.SeType_Cancel);
							m_SelectButton = eButtonLocalId.Back;
							return true;
						}
					}
				}
			}
		}
		// Unhandled buttons and non-click input go to the base class.
		return base.sendButtonMessage(pParam);
	}
	//-----------------------------------------------------------------
	/// <summary>
	/// アップデート.
	/// </summary>
	//-----------------------------------------------------------------
	public override void update()
	{
		// Requested by UpdateWidgetRect; the reset waits until the hit object is active, so the
		// scroll view has bounds to reset against.
		if(m_bResetPosition && getManageGameObject((int)eUiObject.ScrollHit).activeInHierarchy)
		{
			m_UseUi.ScrollView.ResetPosition();
			m_bResetPosition = false;
		}

		switch(m_Phase)
		{
		case ePhase.LoadInit:
			{
				// An empty equipment list hides the list UI. Otherwise the no-equipment notice is
				// hidden, the current character's items are gathered and Sort builds the list and
				// board.
				if(m_EquipList.Count == 0)
				{
					m_bNotEquip = true;
				}

				if(m_bNotEquip)
				{// 装備がない場合.
					NonEquipInit();
				}
				else
				{// 装備がある場合.
					EquipInit();
					CreateEquip();
					Sort(m_SortType);
				}

				// ロード待ちへ行く.
				m_Phase = ePhase.LoadWait;
			}
			break;

		case ePhase.LoadWait:
			// スクロールビューの位置をリセット
			getManageGameObject((int)eUiObject.CharaStatusScrollView).GetComponent<UIScrollView>().ResetPosition();
			// Strip position and grid layout are reset before the delayed positioning in InInit.
			getManageGameObject((int)eUiObject.CharaStatusGrid).GetComponent<UIGrid>().Reposition();

			// With 2, the first InInit frame only counts down to 1; the second counts down to 0
			// and positions the panels.
			initWait_ = 2; //遅延初期化用のウエイト
			m_Phase = ePhase.InInit;
			break;

		case ePhase.InInit:
			if((initWait_ -= 1) > 0)
			{
				break;
			}

			// Moves the strip to the current page before the in-animation plays.
			initCharaStatusPanelPos();
			// アニメーションの再生.
			PlayInAnim();
			m_Phase = ePhase.InWait;
			break;

		case ePhase.InWait:
			// アニメーターフラグが止まっているか.
			if(isEndAnim())
			{
				m_Phase = ePhase.RunInit;
			}
			break;

		case ePhase.RunInit:
			// Recentres the strip on its nearest panel once the in-animation is done.
			getManageGameObject((int)eUiObject.CharaStatusGrid).GetComponent<UICenterOnChild>().Recenter();
			m_Phase = ePhase.RunWait;
			break;

		case ePhase.RunWait:
			// Shows the Visible root that Sort hid, one frame after the sort.
			if(m_bSort)
			{
				m_bSort = false;
				getManageGameObject((int)eUiObject.Visible).SetActive(true);
			}
			// A forced close skips button and icon handling and goes straight to the
			// out-animation.
			if(m_bForceClose)
			{
				m_Phase = ePhase.OutInit;
			}
			else
			{
				// The icon long press is handled first; waitProc then runs the buttons or an arrow
				// scroll and checks the page.
				IconTouchAction();
				// 待ち処理へ.
				waitProc();
			}
			break;

		case ePhase.OutInit:
			// OUTアニメにパラメータはなし.
			PlayOutAnim();
			m_Phase = ePhase.OutWait;
			break;

		case ePhase.OutWait:
			// アニメーターフラグが止まっているか.
			if(isEndAnim())
			{
				// A forced close reaches End without setting m_IsEnd, so isEnd() stays false; the
				// IsClose message reports End in either case.
				if(m_bForceClose)
				{
					m_Phase = ePhase.End;
				}
				else
				{
					m_Phase = ePhase.End;
					m_IsEnd = true;
				}
			}
			break;

		case ePhase.End:
			break;

		case ePhase.NetError:
			break;

		// A result of -1 applies no sort; otherwise the result is cast to a sort type and applied.
		// The phase returns to RunWait either way once the dialog closes.
		case ePhase.Sort:
			if(m_dialogMediator != null)
			{
				if(m_dialogMediator.close)
				{
					if(m_dialogMediator.result != -1)
					{
						Sort((EquipSortDialog.eEquipSortType)m_dialogMediator.result);
					}
					m_dialogMediator = null;
					m_Phase = ePhase.RunWait;
				}
			}
			break;
		}

		// The base update and the scroll control update run after the phase step on every frame.
		base.update();

		scrollControll_.Update();
	}
	
	//-----------------------------------------------------------------
	/// <summary>
	/// メッセージを受け取る箇所.
	/// </summary>
	//-----------------------------------------------------------------
	public override object messageCallback( object message, object[] args )
	{
		if(message is eReceiveMessage)
		{
			switch((eReceiveMessage)message)
			{
				// キャラクター情報のオープン.
			case eReceiveMessage.OpenCharaInfo:
				// Anything other than a long argument is logged and ignored.
				if(Utility.typeCheck(args, typeof(long)) == false)
				{
					DebugLog.PrintError("argument error", DebugLog.Category.ALL);
					return null;
				}
				{
					long Sequenceid = (long)args[0];
					// Unit is null if it is not in unitDataList_, and Equip is null if the unit is
					// not in the deck.
					INetReqMypages_getAsyncMypageData.SUnit Unit = getSUnit(Sequenceid);
					INetReqMypages_getAsyncMypageData.SEquip[] Equip = getSEquip(Sequenceid);
					sendMessageScreen(screenMyPage.eReceiveMessage.CreateInfoCharacterParam,
						screenMyPage.CreateInfoCharacterParam.Create(Unit, Equip, false, false));
				}
				return null;
			}
		}
		else if(message is UnitIcon.eMessage)
		{
			// データリスト化.
			switch ((UnitIcon.eMessage)message)
			{
			// A tap carrying IconCallbackData is consumed with no action; taps with other
			// arguments are forwarded to the children.
			case UnitIcon.eMessage.OnTap:
				if(Utility.typeCheck(args, typeof(IconCallbackData)) == false)
				{
					sendMessageObjectChildren(message, args);
					return null;
				}
				return null;
			// A long press with IconCallbackData plays a sound and sets the flag; IconTouchAction
			// then opens info for the current page's character.
			case UnitIcon.eMessage.OnLongPress:
				if(Utility.typeCheck(args, typeof(IconCallbackData)) == false)
				{
					sendMessageObjectChildren(message, args);
					return null;
				}
				{
					// 決定SE.
					GameManager.playSe(GameManager.eSeType.SeType_DecisionM);

					m_bIconPressFlg = true;
				}
				return null;
			}
		}

		if(message is screenUnit.eSendMessage)
		{
			switch((screenUnit.eSendMessage)message)
			{
			case screenUnit.eSendMessage.Close:
				m_bForceClose = true;
				return null;
			// Returns true once the phase machine has reached End.
			case screenUnit.eSendMessage.IsClose:
				return m_Phase == ePhase.End;
			}
		}

		return base.messageCallback(message, args);
	}
	//-----------------------------------------------------------------
	public override void release()
	{
		// The scroll control is released first and then dropped, so a second release skips it.
		if(scrollControll_ != null)
		{
			scrollControll_.Release();
			scrollControll_ = null;
		}

		setActiveFlag(false);
		base.release();
	}
	#endregion

	#region PUBLIC

	// ------------------------------------------------------
	/// <summary>
	/// UnitDataの設定.
	/// </summary>
	// ------------------------------------------------------
	public void SetUnitData(UnitSort.UnitDataResource in_UnitData)
	{
		// initialize later replaces this with the current page's unit.
		m_SelectUnit = in_UnitData;
	}
	
	public void SetPartyDeck(INetReqMypages_getSyncMypageData.SPartyDeck partyDeck, int selectLocation)
	{
		// Must be called before initialize, which builds the status list from partyList.
		partyDeck_ = partyDeck;
		selectLocation_ = selectLocation;
	}
	
	public void SetUnitDataList(List<UnitSort.UnitDataResource> unitDataList)
	{
		// Must be set before initialize; the panel icons read image_no from units found in this
		// list.
		unitDataList_ = unitDataList;
	}
	
	// ------------------------------------------------------
	/// <summary>
	/// 終了したか.
	/// </summary>
	// ------------------------------------------------------
	public bool isEnd()
	{
		// True only after a Back-driven close has finished its out-animation.
		return m_IsEnd;
	}
	// ------------------------------------------------------
	/// <summary>
	/// 装備を上書きする.
	/// </summary>
	// ------------------------------------------------------
	public void OverwriteEquip(INetReqMypages_getAsyncMypageData.SEquip in_Equip, INetReqMypages_getAsyncMypageData.SUnit in_Unit)
	{
		// どこに装備する装備品かわかる.
		int ChangeCategory = GameManager.getEquipCategory(in_Equip.equipment_id);

		// 外す装備のリスト作成.
		if(m_ChangeEquipList.ContainsKey(in_Equip.equip_seq_id))
		{
			// Removing and then adding makes the entry record the item as unequipped; ChangeEquip
			// then overwrites it with the current unit.
			m_ChangeEquipList.Remove(in_Equip.equip_seq_id);
		}
		m_ChangeEquipList.Add(in_Equip.equip_seq_id, new INetReqUnits_setEquipments.SEquipData
			{
				  unit_seq_id = NO_EQUIP
				, category = ChangeCategory
			});

		// ユニットから装備品のデータを外す.
		in_Unit.SetEquipIdFromCategory(ChangeCategory, 0, 0);

		// 装備品とユニットの紐付けを外す.
		in_Equip.unit_seq_id = NO_EQUIP;

		// Clears this item from every party slot array, so no other panel still lists it.
		deleteEquipSeqId(in_Equip.equip_seq_id);

		// Equips the freed item on the current page's character.
		ChangeEquip(in_Equip);
	}
	// ------------------------------------------------------
	/// <summary>
	/// ユニットの装備更新.
	/// </summary>
	// ------------------------------------------------------
	public void ChangeEquip(INetReqMypages_getAsyncMypageData.SEquip in_Equip)
	{
		// どこに装備する装備品かわかる.
		int ChangeCategory = GameManager.getEquipCategory(in_Equip.equipment_id);

		// すでにその場所に装備品があるか.
		long changeSeqId = getCurrentCharaEquipSeqIdFromCategory(ChangeCategory);
		// An item already in the same category slot is unequipped and recorded in the change list
		// before the new one goes in.
		if(changeSeqId != NO_EQUIP)
		{	//あった場合はその装備を外して入れ替える.
			m_EquipList[changeSeqId].unit_seq_id = NO_EQUIP;

			// 外す装備のリスト作成.
			if(m_ChangeEquipList.ContainsKey(changeSeqId))
			{
				m_ChangeEquipList.Remove(changeSeqId);
			}
			m_ChangeEquipList.Add(changeSeqId, new INetReqUnits_setEquipments.SEquipData
			{
				unit_seq_id = NO_EQUIP
				, category = ChangeCategory
			});

			// ユニットから装備品のデータを外す.
			m_SelectUnit.UnitInfo.SetEquipIdFromCategory(ChangeCategory, 0, 0);

			// The slot is cleared in the party array too, so the count in the loop below sees the
			// freed slot.
			setCurrentCharaEquipIdFromCategory(ChangeCategory, NO_EQUIP);
		}

		// While the character holds as many items as the unit's equip_max allows, the first filled
		// slot is emptied. For example, equip_max 1 with only slot 1 filled empties category 2,
		// the count drops to 0, and the loop ends.
		while(getCurrentCharaEquipNum() >= m_SelectUnit.UnitInfo.equip_max)
		{
			int equipCategory = getCurrentCharaEquipCategory(0);
			// A return of 0 means no slot could be found; the loop stops here so it cannot run
			// forever.
			if(equipCategory == 0)
			{
				DebugLog.PrintError("equip max error??", DebugLog.Category.ALL);
				break;
			}

			long equipSeqId = getCurrentCharaEquipSeqIdFromCategory(equipCategory);
			m_EquipList[equipSeqId].unit_seq_id = NO_EQUIP;

			// 外す装備のリスト作成.
			if(m_ChangeEquipList.ContainsKey(equipSeqId))
			{
				m_ChangeEquipList.Remove(equipSeqId);
			}
			m_ChangeEquipList.Add(equipSeqId, new INetReqUnits_setEquipments.SEquipData
			{
				unit_seq_id = NO_EQUIP
				, category = equipCategory
			});
			// ユニットから装備品のデータを外す.
			m_SelectUnit.UnitInfo.SetEquipIdFromCategory(equipCategory, 0, 0);

			setCurrentCharaEquipIdFromCategory(equipCategory, NO_EQUIP);
		}

		// The final change list entry records the current unit as this item's owner.
		if(m_ChangeEquipList.ContainsKey(in_Equip.equip_seq_id))
		{
			m_ChangeEquipList.Remove(in_Equip.equip_seq_id);
		}
		m_ChangeEquipList.Add(in_Equip.equip_seq_id, new INetReqUnits_setEquipments.SEquipData
			{
				  unit_seq_id = m_SelectUnit.UnitInfo.unit_seq_id
				, category = ChangeCategory
			});

		// 装備品を装備させる箇所の場所を変更.
		in_Equip.unit_seq_id = m_SelectUnit.UnitInfo.unit_seq_id;
		// ユニットに装備させるアイテムのID,TYPEをセットする.
		m_SelectUnit.UnitInfo.SetEquipIdFromCategory(ChangeCategory, in_Equip.equipment_id, in_Equip.equip_seq_id);

		// The party slot array now holds the item, which CreateEquip and WriteStatus read next.
		setCurrentCharaEquipIdFromCategory(ChangeCategory, in_Equip.equip_seq_id);

		// 装備情報の再表示.
		CreateEquip();
		// ステータスの再表示.
		WriteStatus();

		// ソート.
		Sort(m_SortType);

		// The list content changed, so the scroll control rebuilds and the view returns to the
		// top.
		scrollControll_.RefreshRequest();
		m_UseUi.ScrollView.ResetPosition();
	}
	// ------------------------------------------------------
	/// <summary>
	/// 装備を外す.
	/// </summary>
	// ------------------------------------------------------
	public void TakeOffEquip(INetReqMypages_getAsyncMypageData.SEquip in_Equip)
	{
		// どこに装備する装備品かわかる.
		int ChangeCategory = GameManager.getEquipCategory(in_Equip.equipment_id);

		// The unit's slot for this category is cleared before the list is rebuilt.
		m_SelectUnit.UnitInfo.SetEquipIdFromCategory(ChangeCategory, 0, 0);

		// 装備一覧の再作成.
		CreateEquip();

		// 外す装備のリスト作成.
		if(m_ChangeEquipList.ContainsKey(in_Equip.equip_seq_id))
		{
			m_ChangeEquipList.Remove(in_Equip.equip_seq_id);
		}
		m_ChangeEquipList.Add(in_Equip.equip_seq_id, new INetReqUnits_setEquipments.SEquipData
			{
				  unit_seq_id = NO_EQUIP
				, category = ChangeCategory
			});

		// 装備品を装備から外す.
		in_Equip.unit_seq_id = NO_EQUIP;

		// The item is removed from the current character's party slot last, after the change list
		// and owner updates.
		setCurrentCharaEquipIdFromCategory(ChangeCategory, NO_EQUIP);

		// ステータスの再表示.
		WriteStatus();
		// Refreshes the boards and scrolls back to the top; the sort order is not rebuilt here.
		scrollControll_.RefreshRequest();
		m_UseUi.ScrollView.ResetPosition();
	}
	// ------------------------------------------------------
	/// <summary>
	/// 変更リストの設定.
	/// </summary>
	// ------------------------------------------------------
	public void SetChangeEquipList(Dictionary<long, INetReqUnits_setEquipments.SEquipData> in_List)
	{
		// Any edits made through this class write into this dictionary.
		m_ChangeEquipList = in_List;
	}
	// ------------------------------------------------------
	/// <summary>
	/// ソートTYPEの設定.
	/// </summary>
	// ------------------------------------------------------
	public void SetSortType(EquipSortDialog.eEquipSortType in_SortType)
	{
		// Takes effect at the next Sort, which also updates the button label.
		m_SortType = in_SortType;
	}
	// ------------------------------------------------------
	/// <summary>
	/// ソートTYPEの取得.
	/// </summary>
	// ------------------------------------------------------
	public EquipSortDialog.eEquipSortType GetSortType()
	{
		return m_SortType;
	}
	#endregion

	#region PRIVATE

	// ------------------------------------------------------
	/// <summary>
	/// 待ち処理.
	/// </summary>
	// ------------------------------------------------------
	private void waitProc()
	{
		// Buttons are handled only in the Wait step; during an arrow scroll, presses stay recorded
		// until it finishes.
		switch(step_)
		{
		case eStep.Wait:
			// ボタンの動作.
			ButtonAction();
			break;
		case eStep.PanelScrollL:
		case eStep.PanelScrollR:
				charaStatusPanelScrollProc();
			break;
		}
		// Runs every RunWait frame, whether the strip is moved by drag or by arrow.
		updateCharaStatusPanelPosition(); //パネルの中央合わせチェック
	}

	private void updateCharaStatusPanelPosition()
	{
		// Guards against being called outside RunWait, where the strip and lists may not be ready.
		if(m_Phase != ePhase.RunWait) return;

		GameObject scrollGameObj = getManageGameObject((int)eUiObject.CharaStatusScrollView);
		Vector3 scrollpos = scrollGameObj.transform.localPosition;
		float now_scroll_x = scrollpos.x;
		// Any x movement since the last frame counts as scrolling, which blocks arrow presses.
		if(now_scroll_x != old_scroll_x){
			// スクロール中
			isScroll = true;
		}else{
			//スクロールしていない。
			isScroll = false;
		}

		// Adding half a panel width away from zero makes the cast below round to the nearest
		// panel.
		if(scrollpos.x < 0)
		{
			scrollpos.x -= BOARD_X_INTERVAL_ / 2;
		}else{
			scrollpos.x += BOARD_X_INTERVAL_ / 2;			
		}
		
		// Negated because moving left shows later pages. With a width of 400: x = -650 gives -850
		// / 400, truncated to 2, so page 2; x = 100 gives 0.
		int nCurID = (int)(scrollpos.x / BOARD_X_INTERVAL_) * -1;			
		// Positions right of the start give negative pages that wrap to the end; with 4 panels, x
		// = 250 gives -1 and then page 3.
		while(nCurID < 0)
		{
			nCurID += PARTY_MAX_;
		}
		// Wraps past the last panel; with 4 panels, x = -1650 gives 4, which becomes page 0.
		nCurID %= PARTY_MAX_;

		if(nCurID != currentPage_)
		{
			currentPage_ = (nCurID + PARTY_MAX_) % PARTY_MAX_;
			// On a page change, the unit, its item list and the sorted rows are rebuilt for the
			// new character.
			m_SelectUnit = getSortUnitData(charaStatusList_[currentPage_].party_.unit_seq_id);

			CreateEquip();
			Sort(m_SortType);

			scrollControll_.RefreshRequest();
			m_UseUi.ScrollView.ResetPosition();
		}

		//画面位置の記録
		old_scroll_x = scrollGameObj.transform.localPosition.x ;
	}

	private void initCharaStatusPanelPos()
	{
		GameObject scrollGameObj = getManageGameObject((int)eUiObject.CharaStatusScrollView);
		Vector3 scrollpos = scrollGameObj.transform.localPosition;
		// Starts from 0 and steps one panel width left per page; with a width of 400 and page 2,
		// the strip ends at -800.
		scrollpos.x = 0;

		float dir = -1.0f;
		for(int ii = 0; ii < currentPage_; ++ii)
		{
			ScrollSpeed = BOARD_X_INTERVAL_;
			TargetXpos = scrollpos.x + dir * BOARD_X_INTERVAL_;
		
			scrollpos.x = scrollpos.x + dir * ScrollSpeed;				
		}
		// With page 0 the loop does not run, and TargetXpos still holds its default 0, because no
		// arrow scroll can run before this call in InInit.
		scrollpos.x = TargetXpos;
		scrollGameObj.transform.localPosition = scrollpos;
		// The clip offset is the negated position, so the clipped area follows the strip.
		scrollGameObj.GetComponent<UIPanel>().clipOffset = new Vector2(-scrollpos.x, scrollpos.y);			
	}

	private void charaStatusPanelScrollProc()
	{
		GameObject scrollGameObj = getManageGameObject((int)eUiObject.CharaStatusScrollView);
		Vector3 scrollpos = scrollGameObj.transform.localPosition;

		// The left arrow moves the strip right (+x), which shows the previous page.
		float dir = (step_ == eStep.PanelScrollL)? 1.0f:-1.0f;
		switch(ScrollPhase_)
		{
		// The first frame sets the target one panel width away and starts at half a width per
		// frame.
		case 0:
			ScrollSpeed = BOARD_X_INTERVAL_ / 2;
			ScrollPhase_ = 1;
			TargetXpos = scrollpos.x + dir * BOARD_X_INTERVAL_;				
			break;
		case 1:
			// Each frame moves by the current speed and then halves it. With a width of 400 the
			// moves are 200, 100, 50, and so on; on the 8th frame the speed drops below 1 and the
			// strip snaps to the target.
			scrollpos.x = scrollpos.x + dir * ScrollSpeed;	
			scrollGameObj.transform.localPosition = scrollpos;
			scrollGameObj.GetComponent<UIPanel>().clipOffset = new Vector2(-scrollpos.x, scrollpos.y);

			ScrollSpeed /= 2;
			if(ScrollSpeed < 1)
			{
				scrollpos.x = TargetXpos;
				scrollGameObj.transform.localPosition = scrollpos;
				scrollGameObj.GetComponent<UIPanel>().clipOffset = new Vector2(-scrollpos.x, scrollpos.y);

				ScrollPhase_ = 0;
				step_ = eStep.Wait;
				// The arrow press is cleared only when the strip arrives, so no new press runs
				// during the move.
				m_SelectButton = eButtonLocalId.None;;
			}
			break;
		}
	}

	// ------------------------------------------------------
	/// <summary>
	/// ボタンが押された際の動作.
	/// </summary>
	// ------------------------------------------------------
	private void ButtonAction()
	{
		// Acts on the button recorded by sendButtonMessage and then clears it.
		if(m_SelectButton != eButtonLocalId.None)
		{
			switch(m_SelectButton)
			{
			// Back starts the out-animation through OutInit.
			case eButtonLocalId.Back:
				// 終了.
				m_Phase = ePhase.OutInit;
				m_SelectButton = eButtonLocalId.None;;
				break;
			// Sort opens the dialog under "MyPage3dRoot" with the current type preselected; the
			// Sort phase then waits for it to close.
			case eButtonLocalId.Sort:
				// ダイアログ作成.
				EquipSortDialog Dialog = new EquipSortDialog();
				m_dialogMediator = Dialog.getMediator();
				addObject(Dialog, "MyPage3dRoot");
				m_dialogMediator.sortType = (int)m_SortType;
				m_dialogMediator.buttonTexts = m_SortDialogTextList;

				m_SelectButton = eButtonLocalId.None;;
				m_Phase = ePhase.Sort;
				break;

			case eButtonLocalId.PanelArrowL:
			case eButtonLocalId.PanelArrowR:
				// Arrow presses made while the strip is moving by drag are dropped.
				if( !isScroll )
				{
					ScrollPhase_ = 0;
					step_ = (m_SelectButton == eButtonLocalId.PanelArrowL)? eStep.PanelScrollL : eStep.PanelScrollR;						
				}					
				// Cleared here whether or not a scroll started; during a scroll,
				// charaStatusPanelScrollProc clears it again at the end.
				m_SelectButton = eButtonLocalId.None; //処理が完了してからボタン押下情報をクリアするよ。
				break;
			}
		}
	}
	// ------------------------------------------------------
	// ------------------------------------------------------
	private void IconTouchAction()
	{
		// Opens character info for the current page's unit and its party equipment, once per long
		// press.
		if(m_bIconPressFlg)
		{
			INetReqMypages_getAsyncMypageData.SEquip[] Equips = getSEquip(m_SelectUnit.UnitInfo.unit_seq_id);

			sendMessageScreen(screenMyPage.eReceiveMessage.CreateInfoCharacterParam,
				screenMyPage.CreateInfoCharacterParam.Create(m_SelectUnit.UnitInfo, Equips, false, false));

			m_bIconPressFlg = false;
		}
	}
	// ------------------------------------------------------
	/// <summary>
	/// 装備が所持されてないの時の初期化.
	/// </summary>
	// ------------------------------------------------------
	private void NonEquipInit()
	{
		// 表示ものをOFFにする.
		getManageGameObject((int)eUiObject.ScrollBar).SetActive(false);
		// With no equipment, the scroll bar, sort button and board template are all hidden.
		getManageGameObject((int)eUiObject.SortButton).SetActive(false);
		getManageGameObject((int)eUiObject.Board).SetActive(false);
	}
	// ------------------------------------------------------
	/// <summary>
	/// 装備が所持されてる時の初期化.
	/// </summary>
	// ------------------------------------------------------
	private void EquipInit()
	{
		// 表示ものをOFFにする.
		getManageGameObject((int)eUiObject.NoEquip).SetActive(false);
	}

	private void CreateEquip()
	{
		// The current page's unit is looked up; if it is not in unitDataList_, nothing changes.
		INetReqMypages_getAsyncMypageData.SUnit targetUnit = getSUnit(charaStatusList_[currentPage_].party_.unit_seq_id);

		if(targetUnit == null)
		{
			return;
		}

		List<INetReqMypages_getAsyncMypageData.SEquip> equips = new List<INetReqMypages_getAsyncMypageData.SEquip>();

		// Gathers the items in the current character's filled slots from m_EquipList.
		for (int i = 0; i < charaStatusList_[currentPage_].party_.equip_seq_id.Length; i++)
		{
			if (charaStatusList_[currentPage_].party_.equip_seq_id[i] != NO_EQUIP)
			{
				equips.Add(m_EquipList[charaStatusList_[currentPage_].party_.equip_seq_id[i]]);
			}
		}

		// Equip is null when no slot is filled, and otherwise an array in slot order.
		if(equips.Count <= 0)
		{
			m_SelectUnit.Equip = null;
		}
		else
		{
			m_SelectUnit.Equip = equips.ToArray();
		}
	}

	private void CreateBoard()
	{
		// Sets the visible area and hands this object to the scroll control as its data source.
		m_active = getManageGameObject((int)eUiObject.Visible).GetComponent<UIWidget>();
		scrollControll_.Setup(this);
	}

	// ------------------------------------------------------
	/// <summary>
	/// ステータスの書き込み.
	/// </summary>
	// ------------------------------------------------------
	private void WriteStatus()
	{
		// 各ステータスの書き込み.
		foreach(var tmp in charaStatusList_)
		{
			// Every panel is refreshed, not only the current page, so all panels reflect the
			// current party slot arrays.
			Base2DObject panel = tmp.panelObject_;

			if(panel == null) continue;
			INetReqMypages_getAsyncMypageData.SUnit unitData = getSUnit(tmp.party_.unit_seq_id);

			if(unitData == null)
			{
				continue;
			}

			INetReqMypages_getAsyncMypageData.SEquip[] equip = null;

			List<INetReqMypages_getAsyncMypageData.SEquip> equips = new List<INetReqMypages_getAsyncMypageData.SEquip>();

			for (int i = 0; i < tmp.party_.equip_seq_id.Length; i++)
			{
				if (tmp.party_.equip_seq_id[i] != NO_EQUIP)
				{
					equips.Add(m_EquipList[tmp.party_.equip_seq_id[i]]);
				}
			}

			if (equips.Count <= 0)
			{
				equip = null;
			}
			else
			{
				equip = equips.ToArray();
			}

			int data;
			// Each stat is computed from the unit and its party items at a scale of 1.0.
			data = GameManager.getUnitHp(unitData, equip, 1.0f);
			panel.getManageGameObject((int)eUiStatusPanelObject.LabelHpNum).GetComponent<UILabel>().text = data.ToString();

			data = GameManager.getUnitAtk(unitData, equip, 1.0f);
			panel.getManageGameObject((int)eUiStatusPanelObject.LabelAtkNum).GetComponent<UILabel>().text = data.ToString();

			data = GameManager.getUnitDef(unitData, equip, 1.0f);
			panel.getManageGameObject((int)eUiStatusPanelObject.LabelDefNum).GetComponent<UILabel>().text = data.ToString();

			data = GameManager.getUnitRec(unitData, equip, 1.0f);
			panel.getManageGameObject((int)eUiStatusPanelObject.LabelRecNum).GetComponent<UILabel>().text = data.ToString();
		}
	}
	// ------------------------------------------------------
	/// <summary>
	/// ボタンのテキスト書き込み.
	/// </summary>
	// ------------------------------------------------------
	private void WriteButtonText()
	{
		// Uses the same 299 offset as the dialog labels built in initialize.
		m_UseUi.SortButtonText.text = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 299 + (int)m_SortType);
	}
	// ------------------------------------------------------
	/// <summary>
	/// ソート処理.
	/// </summary>
	// ------------------------------------------------------
	private void Sort(EquipSortDialog.eEquipSortType in_SortType)
	{
		// ソートの間は一旦ボード上の装備を消す.
		getManageGameObject((int)eUiObject.Visible).SetActive(false);
		// ソートをかける.
		m_SortType = in_SortType;
		// ソートインスタンス.
		EquipSort CSortClass = new EquipSort();
		// ソートのリスト作成.
		CreateSortList();
		// リストの設定.
		CSortClass.SetEquipList(m_SortDataList);
		// ソートする.
		CSortClass.Sort(m_SortType);
		// 結果のリスト取得.
		m_SortDataList = CSortClass.GetEquipList();

		//現在、使用中のユニットを先頭に.
		if( null != m_SelectUnit.Equip )
		{	//現在使用中のユニットの装備を先頭に表示しなければならない。
			// Walks the slots from last to first and inserts each at index 0, so slots [A, B] give
			// A, B ahead of the rest. The check 0 < id skips NO_EQUIP; CreateSortList left these
			// items out, so each appears once.
			for(int ii = getCurrentCharaEquipMax() -1; ii >= 0;  --ii)
			{
				long id = getCurrentCharaEquipSeqId(ii);
				if( 0 < id )
				{
					EquipSort.DataResource currentData = new EquipSort.DataResource();				
					currentData.EquipInfo = m_EquipList[id];
					SortData obj = new SortData();
					currentData.Obj = obj;
					m_SortDataList.Insert(0, currentData);
				}
			}
		}

		// Clears any button pressed during the sort.
		m_SelectButton = eButtonLocalId.None;

		// Sets up the board, updates the label and flags RunWait to show the Visible root again.
		CreateBoard();
		// ボタンのテキスト書き込み.
		WriteButtonText();
		// ボードの作成.
		m_bSort = true;
		scrollControll_.Refresh();
	}
	// ------------------------------------------------------
	/// <summary>
	/// ソートのリスト作成.
	/// </summary>
	// ------------------------------------------------------
	private void CreateSortList()
	{
		// The previous row list is replaced with a new one.
		if( m_SortDataList != null ) {
			m_SortDataList.Clear();
			m_SortDataList = null;
		}
		m_SortDataList = new List<EquipSort.DataResource>();

		foreach (KeyValuePair<long, INetReqMypages_getAsyncMypageData.SEquip> Element in m_EquipList)
		{
			EquipSort.DataResource data = new EquipSort.DataResource();
			// 装備リスト.
			data.EquipInfo	= Element.Value;
			// ソートクラス内で動的に生成するものをを登録.
			SortData obj = new SortData();
			data.Obj = obj;

			bool flag = false;
			// Items in the current character's slots are left out so Sort can put them first;
			// items worn by other party members stay in the sorted part.
			for (int i = 0; i < getCurrentCharaEquipMax(); i++)
			{
				if(Element.Value.equip_seq_id == getCurrentCharaEquipSeqId(i))
				{
					flag = true;
					break;
				}
			}

			if( !flag )
			{
				m_SortDataList.Add(data);
			}
		}
	}
	// ------------------------------------------------------
	/// <summary>
	/// インアニメーションの再生.
	/// </summary>
	// ------------------------------------------------------
	private void PlayInAnim()
	{
		// All four in-clips start on the same frame.
		m_TopAnim.Play(szUiAnimName[ (int)eUiAnim.TopIn ]);
		m_StatusAnim.Play(szUiAnimName[ (int)eUiAnim.StatusIn ]);
		m_ScrollAnim.Play(szUiAnimName[ (int)eUiAnim.ScrollIn ]);

		// The arrow animation is played, but isEndAnim does not wait for it.
		m_panelScrollArrowAnim.Play(szUiAnimName[(int)eUiAnim.ArrowIn]);
	}
	// ------------------------------------------------------
	/// <summary>
	/// アウトアニメーションの再生.
	/// </summary>
	// ------------------------------------------------------
	private void PlayOutAnim()
	{
		// Out-clips mirror PlayInAnim.
		m_TopAnim.Play(szUiAnimName[ (int)eUiAnim.TopOut ]);
		m_StatusAnim.Play(szUiAnimName[ (int)eUiAnim.StatusOut ]);
		m_ScrollAnim.Play(szUiAnimName[ (int)eUiAnim.ScrollOut ]);

		m_panelScrollArrowAnim.Play(szUiAnimName[(int)eUiAnim.ArrowOut]);
	}
	// ------------------------------------------------------
	/// <summary>
	/// 入場アニメを0フレーム目で止める.
	/// </summary>
	// ------------------------------------------------------
	private void setInAnimZeroFrame()
	{
		// Each animation is stopped and posed at the first frame of its in-clip, so nothing shows
		// a finished state before PlayInAnim runs.
		m_TopAnim.Stop();
		Utility.setAnimZeroFrame(m_TopAnim, szUiAnimName[ (int)eUiAnim.TopIn ]);
		m_StatusAnim.Stop();
		Utility.setAnimZeroFrame(m_StatusAnim, szUiAnimName[ (int)eUiAnim.StatusIn ]);
		m_ScrollAnim.Stop();
		Utility.setAnimZeroFrame(m_ScrollAnim, szUiAnimName[ (int)eUiAnim.ScrollIn ]);

		m_panelScrollArrowAnim.Stop();
		Utility.setAnimZeroFrame(m_panelScrollArrowAnim, szUiAnimName[ (int)eUiAnim.ArrowIn ]);
	}
	// ------------------------------------------------------
	/// <summary>
	/// アニメーション終了.
	/// </summary>
	// ------------------------------------------------------
	private bool isEndAnim()
	{
		// Returns false while any of the top, status or scroll animations is still playing.
		bool Result = false;

		Result = m_TopAnim.isPlaying;
		if(Result)
		{
			return false;
		}

		Result = m_StatusAnim.isPlaying;
		if(Result)
		{
			return false;
		}
		
		Result = m_ScrollAnim.isPlaying;
		if(Result)
		{
			return false;
		}

		return true;
	}
	#endregion

	#region ==============U.N.O.B.I.K.I.==============
	public objectUnitEquipmentSelectScroll CreateScrollItem()
	{
		// Builds a board from the Board object with the next local id and initializes it at once.
		// It stays inactive with no data until SetupScrollItem.
		GameObject gameObject = getManageGameObject((int)eUiObject.Board);
		objectUnitEquipmentSelectScroll board = new objectUnitEquipmentSelectScroll(gameObject, localId_);
		initializeImmediate(addObject(board, gameObject));

		// コライダーの削除.
		Collider col = board.getGameObject().GetComponent<Collider>();
		// The new board's collider is destroyed, the same as on the template.
		if(col != null)
		{
			UnityEngine.Object.Destroy(col);
		}

		board.SetReceiveInfo(null);
		board.setActiveFlag(false);
		localId_++;
		return board;
	}
	public void SetupScrollItem(objectUnitEquipmentSelectScroll board, int index, Vector3 pos)
	{
		// index is a row of m_SortDataList and becomes the board's LocalId.
		objectUnitEquipmentSelectScroll.ReceiveInfo receiveInfo = new objectUnitEquipmentSelectScroll.ReceiveInfo();
		receiveInfo.LocalId = index;
		receiveInfo.Equip = m_SortDataList[index].EquipInfo;
		receiveInfo.SelectUnit = m_SelectUnit;
		// The board receives the current unit and this object along with its row's item.
		receiveInfo.SelectScreen = this;

		board.Setup(receiveInfo);
		board.getGameObject().transform.localPosition = pos;
		board.setActiveFlag(true);
	}
	public void RefreshScrollItem(objectUnitEquipmentSelectScroll board, int index, Vector3 pos)
	{
		// Reuses the board's existing info, so LocalId keeps its earlier value; only the item and
		// unit are replaced before Setup runs again.
		objectUnitEquipmentSelectScroll.ReceiveInfo receiveInfo = board.GetReceiveInfo();
		board.SetReceiveInfo(null);
		receiveInfo.Equip = m_SortDataList[index].EquipInfo;
		receiveInfo.SelectUnit = m_SelectUnit;
		board.Setup(receiveInfo);
		board.getGameObject().transform.localPosition = pos;
	}
	public void UnsetScrollItem(objectUnitEquipmentSelectScroll board)
	{
		// Clears the board's data and hides it so the scroll control can reuse it.
		board.SetReceiveInfo(null);
		board.setActiveFlag(false);
	}
	public void ReleaseScrollItem(objectUnitEquipmentSelectScroll board)
	{
		if(board.getGameObject() != null)
		{
			// Detaches the board from its parent before requesting its removal.
			board.getGameObject().transform.parent = null;
		}
		board.requestDead();
	}
	public void UpdateWidgetRect(Rect widgetRect)
	{
		// Runs only on the first call. The hit rect grows by 15 at the top and 10 at the bottom;
		// for example, yMin -300 and yMax 0 become -310 and 15.
		if(!m_bGridReposition)
		{
			widgetRect.yMax += 15;
			widgetRect.yMin -= 10;

			GameObject scrollGameObject = getManageGameObject((int)eUiObject.ScrollHit);

			Utility.setWidgetRect(scrollGameObject, widgetRect);
			UIWidget widget = scrollGameObject.GetComponent<UIWidget>();
			BoxCollider collider = scrollGameObject.GetComponent<BoxCollider>();

			Vector3[] corners = widget.localCorners;

			// Collider center is the midpoint of the bottom-left and top-right corners, and its
			// size is their difference.
			collider.center = Vector3.Lerp(corners[0], corners[2], 0.5f);
			collider.size = corners[2] - corners[0];

			// 次フレームから開始するので、コライダーのresizeは常に行われるので設定しておく.
			// ここで設定しておくと、UIWidget.LateUpdateで処理して重複して動作する.
			widget.autoResizeBoxCollider = true;
			// Resizes the collider now as well as turning on auto-resize.
			widget.ResizeCollider();

			// ポジションのリセット.
			m_bResetPosition = true;
			// Blocks later calls; update() performs the requested position reset.
			m_bGridReposition = true;
		}
	}
	#endregion ==========================================

	private void createCharaStatusList()
	{
		int i = 0;
		foreach(INetReqMypages_getSyncMypageData.SParty party in partyDeck_.partyList)
		{
			// Slots with unit_seq_id -1 are empty and get no panel.
			if(party.unit_seq_id == -1) continue;
			
			CharaStatusInfo cin = new CharaStatusInfo();
			cin.id_ = i;
			cin.party_ = party;
			charaStatusList_.Add(cin);
			++i;
		}
		
		// Sorted ascending by location, so the page order follows the party order.
		charaStatusList_.Sort((CharaStatusInfo a, CharaStatusInfo b) => {
			return a.party_.location - b.party_.location;
		});
	}

	private void createCharaStatusPanelObject()
	{
		// データリスト化.
		getManageGameObject((int)eUiObject.CharaStatusPanel).SetActive(true);

		// The template's y and z positions are reused for every panel.
		Vector3 backup = getManageObject((int)eUiObject.CharaStatusPanel).getRootGameObject().transform.localPosition;

		int i = 0;
		foreach(var tmp in charaStatusList_)
		{
			// Each panel is found under the template by the name "panel_" plus its index.
			tmp.panelObject_ = getManageObject((int)eUiObject.CharaStatusPanel, "panel_" + i);
			Base2DObject panelBase = tmp.panelObject_;
			
			initializeImmediate(addObject(panelBase, tmp.panelObject_.getRootGameObject()));

			panelBase.getGameObject().transform.parent = getManageGameObject((int)eUiObject.CharaStatusGrid).transform;
			// x is set to the index only; the grid Reposition at the end lays the panels out.
			panelBase.setPos(new Vector3(i, backup.y, backup.z));
			panelBase.getGameObject().transform.localPosition = panelBase.getPos();

			charaStatusActiveControll_.AddObject(panelBase.getGameObject());
			
			panelBase.setupManageObjects(szUiStatusPanelObjectName);
			
			tmp.id_ = i;

			// The unit must be in unitDataList_, because image_no is read from it below.
			INetReqMypages_getAsyncMypageData.SUnit unit = getSUnit(tmp.party_.unit_seq_id);
			UnitIcon icon = new UnitIcon();

			IconCallbackData iconCallback = new IconCallbackData();

			GameObject parent = panelBase.getManageGameObject((int)eUiStatusPanelObject.IconPos);
			UIWidget sprite = parent.GetComponent<UIWidget>();

			string iconImage = GameManager.getDownLoadResourceName(
				GameManager.eDownLoadResourceType.UI_CharaUnitPng, unit.image_no);
			
			icon.SetTapCallback(new object[] { iconCallback });
			icon.SetLongPressCallback(new object[] { iconCallback });
			icon.parentObject = parent;
			addObject(icon);
			icon.SetUnitData(unit, string.Empty, string.Empty, true);
			icon.SetTexture(ResourceManager.requestLoadCache(
				iconImage, EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE, false));
			// The icon takes the IconPos widget's size and depth; without that widget it uses 96
			// by 96 and a depth of 100.
			if(sprite != null)
			{
				icon.setScale(new Vector3(sprite.width, sprite.height, 1));
				icon.setDepthVal(sprite.depth);
			}
			else
			{
				icon.setScale(new Vector3(96, 96, 1));
				icon.setDepthVal(100);
			}
			icon.SetMark(DataList.eMarkType.None);
			tmp.unitIcon_ = icon;
			++i;
		}
		// The template is hidden again, and the grid and view are laid out with the new panels.
		getManageGameObject((int)eUiObject.CharaStatusPanel).SetActive(false);
		getManageGameObject((int)eUiObject.CharaStatusGrid).GetComponent<UIGrid>().Reposition();
		getManageGameObject((int)eUiObject.CharaStatusScrollView).GetComponent<UIScrollView>().ResetPosition();
	}

	private INetReqMypages_getAsyncMypageData.SUnit getSUnit(long unit_seq_id)
	{
		// Linear search returning the first unit with this id, or null if there is no list or no
		// match.
		if(unitDataList_ == null)
		{
			return null;
		}

		foreach (UnitSort.UnitDataResource unitData in unitDataList_)
		{
			if (unitData.UnitInfo.unit_seq_id == unit_seq_id)
			{
				return unitData.UnitInfo;
			}
		}

		return null;
	}
	
	private UnitSort.UnitDataResource getSortUnitData(long unit_seq_id)
	{
		// Same search as getSUnit, but it returns the whole resource entry.
		if(unitDataList_ == null)
		{
			return null;
		}

		foreach (UnitSort.UnitDataResource unitData in unitDataList_)
		{
			if (unitData.UnitInfo.unit_seq_id == unit_seq_id)
			{
				return unitData;
			}
		}
		
		return null;
	}
	
	private INetReqMypages_getAsyncMypageData.SEquip[] getSEquip(long unit_seq_id)
	{
		// Returns the items of the first party entry for this unit, or an empty array if it has
		// none. Returns null if the unit is not in the deck.
		if(charaStatusList_ == null)
		{
			return null;
		}

		List<INetReqMypages_getAsyncMypageData.SEquip> equips = new List<INetReqMypages_getAsyncMypageData.SEquip>();

		foreach(var tmp in charaStatusList_)
		{
			if(tmp.party_.unit_seq_id == unit_seq_id)
			{
				for (int i = 0; i < tmp.party_.equip_seq_id.Length; i++)
				{
					if (tmp.party_.equip_seq_id[i] != NO_EQUIP)
					{
						equips.Add(m_EquipList[tmp.party_.equip_seq_id[i]]);
					}
				}

				return equips.ToArray();
			}
		}
				
		return null;
	}

	private int getDeckCharaNum()
	{
		if(charaStatusList_ == null)
		{
			return 0;
		}

		// Counts occupied slots only; this becomes PARTY_MAX_.
		return charaStatusList_.Count;
	}

	private int getPlateIndex(int location)
	{
		if(charaStatusList_ == null)
		{
			return -1;
		}

		int i = 0;
		foreach(var tmp in charaStatusList_)
		{
			// Returns the position in the sorted list, or -1 if no entry has this location.
			if(tmp.party_.location == location)
			{
				return i;
			}
			++i;
		}

		return -1;
	}

	private int getCurrentCharaEquipMax()
	{
		if(charaStatusList_ == null)
		{
			return 0;
		}

		// This is the length of the party slot array, not the unit's equip_max.
		return charaStatusList_[currentPage_].party_.equip_seq_id.Length;
	}
	
	private int getCurrentCharaEquipNum()
	{
		if(charaStatusList_ == null)
		{
			return 0;
		}
		
		int i;
		int num = 0;
		// Counts the slots that hold anything other than NO_EQUIP.
		for (i = 0; i < charaStatusList_[currentPage_].party_.equip_seq_id.Length; i++)
		{
			if (charaStatusList_[currentPage_].party_.equip_seq_id[i] != NO_EQUIP)
			{
				++num;
			}
		}

		return num;
	}

	private long getCurrentCharaEquipSeqId(int index)
	{
		if(charaStatusList_ == null)
		{
			return NO_EQUIP;
		}
		
		// Out-of-range indexes return NO_EQUIP instead of throwing.
		if( index < 0 || charaStatusList_[currentPage_].party_.equip_seq_id.Length <= index )
		{
			return NO_EQUIP;
		}
		
		return charaStatusList_[currentPage_].party_.equip_seq_id[index];
	}

	private long getCurrentCharaEquipSeqIdFromCategory(int category)
	{
		// Category n maps to slot n - 1.
		return getCurrentCharaEquipSeqId(category - 1);
	}

	// CategoryとEquipSeqIdを入れ替えた瞬間に.
	private int getCurrentCharaEquipCategory(int index)
	{
		if(charaStatusList_ == null)
		{
			return 0;
		}

		// Returns the category of the index-th filled slot among slots 0 and 1, or 0 if there is
		// none. For example, index 0 with slot 0 filled gives 1.
		int currentIndex = 0;

		if(charaStatusList_[currentPage_].party_.equip_seq_id[0] != NO_EQUIP)
		{
			if(index == currentIndex)
			{
				return 1;
			}
			++currentIndex;
		}

		// Slot 1 counts as filled whenever its id is not 0.
		if(charaStatusList_[currentPage_].party_.equip_seq_id[1] != 0)
		{
			if(index == currentIndex)
			{
				return 2;
			}
			++currentIndex;
		}

		return 0;
	}

	private void setCurrentCharaEquipIdFromCategory(int category, long equip_seq_id)
	{
		if(charaStatusList_ == null)
		{
			return;
		}

		// Only categories 1 and 2 are written; any other category is ignored.
		switch(category)
		{
		case 1:
			charaStatusList_[currentPage_].party_.equip_seq_id[0] = equip_seq_id;
			break;
		case 2:
			charaStatusList_[currentPage_].party_.equip_seq_id[1] = equip_seq_id;
			break;
		}
	}

	// 他のキャラクターの装備ステータスを一旦装備解除（自分のステータス適用にするために
	private void deleteEquipSeqId(long equip_seq_id)
	{
		if(charaStatusList_ == null)
		{
			return;
		}

		// Clears this id from the first two slots of every party entry, the current one included.
		for(int i = 0; i < charaStatusList_.Count; i++)
		{
			if(charaStatusList_[i].party_.equip_seq_id[0] == equip_seq_id)
			{
				charaStatusList_[i].party_.equip_seq_id[0] = NO_EQUIP;
			}

			if(charaStatusList_[i].party_.equip_seq_id[1] == equip_seq_id)
			{
				charaStatusList_[i].party_.equip_seq_id[1] = NO_EQUIP;
			}
		}
	}
}
