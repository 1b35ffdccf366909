/*
 * Drives a unit-selection panel that picks one of the player's units to become the "waiter", or
 * clears the current one. A per-frame step machine in update() loads the list, plays the plate and
 * parts in-animation, handles tab, sort and filter input, plays the out-animation, and then sends
 * the set-waiter request. The panel state is held in three lists: every owned unit in
 * unitDataList_, the party members in unitPartyMemberList_, and in unitDataIndexList_ the
 * positions of the icons shown. Input arrives through sendButtonMessage and messageCallback, which
 * only set fields. update() acts on those fields on a later frame. Sort and filter settings are
 * loaded in initialize and saved in release.
 */
using UnityEngine;
using System.Collections.Generic;

public class objectPubAssistant : Base2DObject
{
	/// <summary>
	/// Steps run in declaration order, except that Sort returns to Select and Out can skip
	/// SelectWaiterInit. NetError is never assigned here.
	/// </summary>
	enum eStep
	{
		LoadInit = 0,
		Load,
		InInit,
		In,
		
		SelectInit,
		Select,
		
		Sort,
		
		OutInit,
		Out,
		
		SelectWaiterInit,
		SelectWaiter,
		
		End,
		
		NetError,
	}

	/// <summary>
	/// Each value is used as an index into szUiObjectName, so entries in both must stay in the same
	/// order. tabToneChange also walks TabRedTonedown..TabAllTonedown (10..15) as a contiguous run.
	/// </summary>
	enum eUiObject
	{
		Entrust = 0,	// 召喚
		Plate,			// 背景
		Parts,			// パーツ
		ButtonTabRed,	// タブ赤
		ButtonTabBlue,	// タブ青
		ButtonTabGreen,	// タブ緑
		ButtonTabYellow,// タブ黄
		ButtonTabPurple,// タブ紫
		ButtonTabAll,	// タブ全
		ButtonSort,		// 並び替えボタン
		TabRedTonedown,		//タブ赤減光
		TabBlueTonedown,	//タブ青減光
		TabGreenTonedown,	//タブ緑減光
		TabYellowTonedown,	//タブ黄減光
		TabPurpleTonedown,	//タブ紫減光
		TabAllTonedown,		//タブ全減光
		ScrollView,		// スクロールビュー
		ScrollViewHit,	// スクロールビュー当たり判定
		TextSort,		// ソート文
		TextUnitNum,	//ユニット所持数
		TextUnitMax,	//ユニット最大数
		
		FilterOn,
		FilterOff,
		FilterOnText,
		FilterOffText,
	}
	private eButtonLocalId selectButton_;
	
	/// <summary>
	/// The values are compared against pParam.iLocalId_ from button input, so they must match the
	/// local ids the buttons send: Back is 6, the tabs are 7 through 12, Sort is 13 and
	/// FilterEnable is 40.
	/// </summary>
	enum eButtonLocalId
	{
		None = 0,
		Back = 6,	// リターンボタン
		TabRed,	// タブ赤
		TabBlue,	// タブ青
		TabGreen,	// タブ緑
		TabYellow,	// タブ黄
		TabPurple,	// タブ紫
		TabAll,		// タブ全
		Sort,		// 並び替えボタン
		
		FilterEnable = 40,
	}

	
	private const int NUM_FILTER_TAB = 6;
	private eStep step_;
	private DataList dataList_;
	private UnitIconList unitIconList_;
	
	private	List<UnitSort.UnitDataResource> unitDataList_;	// フィルター、ソート済みリスト
	// フィルター、ソート済みのindexが入っているリスト
	// index0 は空白の為、素材に入れないアイコン固定
	private List<int> unitDataIndexList_;

	private List<long> unitPartyMemberList_;	// パーティメンバーリスト
	

	private	UIScrollView		uiScrollView_;

	private const  int		NUM_REMOVE_ICON			= 100000;

	static private readonly string[] szUiObjectName = new string[]
	{
		"UI_13_boar_hat_entrust",				// 00
		"chara_ichiran_plate",					// 01
		"chara_ichiran_parts",					// 02
	
		"chara_ichiran_tab_button_01",			// 03
		"chara_ichiran_tab_button_02",			// 04
		"chara_ichiran_tab_button_03",			// 05
		"chara_ichiran_tab_button_04",			// 06
		"chara_ichiran_tab_button_05",			// 07
		"chara_ichiran_tab_button_06",			// 08

		"ichiran_button_01",					// 09
	
		"ichiran_tab_button_tonedown_01",		// 10
		"ichiran_tab_button_tonedown_02",		// 11
		"ichiran_tab_button_tonedown_03",		// 12
		"ichiran_tab_button_tonedown_04",		// 13
		"ichiran_tab_button_tonedown_05",		// 14
		"ichiran_tab_button_tonedown_06",		// 15


		"chara_ichiran_scroll_view",			// 16
		"chara_ichiran_scroll_view_hit",		// 17

		"chiran_button_text",					// 18
		"ichiran_window_02_text",				// 19 登録数
		"ichiran_window_03_text",				// 20 最大数
		
		
		"ichiran_button_filter_on",				//21
		"ichiran_button_filter_off",				//22
				"button_filter_on_text",						//23
		"button_filter_off_text",						//24
		
	};
	
	/// <summary>
	/// Icons are laid out as 96 by 96 squares. START_OFFSET_Y works out to -10 - (44 + 4) = -58.
	/// SCROLL_VIEW_USE_RECT spans y from -700 up to 100.
	/// </summary>
	private static	readonly	float	ICON_SIZE		= 96f;						// アイコンのサイズ
	private static	readonly	float	ICON_OFFSET		= 5f;						// アイコンとアイコンの間
	

	// スクロールビューの左上の座標
	private static	readonly	Vector2	SCROLL_VIEW_LEFT_TOP	= new Vector2( -320, -10 );
	// スクロールビューの左上からの初期オフセット
	private static	readonly	float	START_OFFSET_Y			= SCROLL_VIEW_LEFT_TOP.y - ( 44 + 4 );
	
	// スクロールビューのcenter座標
	private static	readonly	Vector2	SCROLL_VIEW_POS			= new Vector2( 0, 304 );
	// スクロールビューの表示範囲
	private static	readonly	Rect	SCROLL_VIEW_USE_RECT	= new Rect( -320, -700, 640, 800);

	private	UnitSort.SortParam		m_sortParam		= null;
	/// <summary>
	/// Object handle returned by addObject for the open sort dialog. It is 0 when no dialog exists
	/// and is reset to 0 after the dialog is removed.
	/// </summary>
	private	uint					m_sortDialog	= 0;
	
	private INetReqBases_setWaiter netSetWaiter_;				// 対象ユニット指定通信
	/// <summary>
	/// Set by setupUnitList to the first unit flagged is_pig_base. If it stays null, there is no
	/// previous waiter for selectWaiter to clear.
	/// </summary>
	private INetReqMypages_getAsyncMypageData.SUnit nowWaiterUnit_;		// ペットになっているユニットデータのクラス
	private INetReqMypages_getAsyncMypageData.SUnit selectUnit_ = null;	// 選択したユニットデータのクラス
	/// <summary>
	/// A nonzero selectUnit_, or isRemove_ or forceClose_ being set, makes isCloseStart true, which
	/// ends the Select and Sort steps.
	/// </summary>
	private bool isRemove_ = false;
	/// <summary>
	/// Starts true so the remove icon is drawn dark. setupUnitList clears it only when a current
	/// waiter exists.
	/// </summary>
	private bool isRemoveIconToneDown_ = false;
	
	private	bool	forceClose_;


	public objectPubAssistant()
		: base() {
	}

	/// <summary>
	/// Initialize
	/// </summary>
	public override void initialize()
	{
		base.initialize();

		//ソート・フィルター情報をロード
		Common.GlobalSave.LoadUnitScreen();
		// m_sortParam must be read before tabToneChange, updateSortButtonText and SetFilterButton
		// run further down, because all three read it.
		m_sortParam = Common.GlobalWork.GetUnitSort();
		
		setActiveFlag( true );
		setupManageObjects( szUiObjectName );
		// Hides the parameter plate while the panel is open. release() shows it again.
		sendMessageScreen( screenMyPage.eReceiveMessage.SetActiveParameterPlate, false );
		
		setManageObjectVisible( (int)eUiObject.Entrust, true );

		INetReqMypages_getSyncMypageData.SPlayerData dSyncPlayer = (INetReqMypages_getSyncMypageData.SPlayerData)
				sendMessageScreen( screenMyPage.eReceiveMessage.GetPlayerData );

		// プレート・パーツのアニメーションを止める
		getManageGameObject((int)eUiObject.Plate).animation.Stop();
		getManageGameObject((int)eUiObject.Parts).animation.Stop();

		// 最大数・所持数を初期化(update中に0～100で数値変動するため)
		getManageGameObject((int)eUiObject.TextUnitNum).GetComponent<UILabel>().text	= "0";
		// The player data is only read for unit_max here. The current count label is filled in
		// later by updateUnitNumberText.
		getManageGameObject((int)eUiObject.TextUnitMax).GetComponent<UILabel>().text	= "" + dSyncPlayer.unit_max;

		// プレート・パーツを見えなくする
		setManageObjectVisible((int)eUiObject.Plate, false);
		setManageObjectVisible((int)eUiObject.Parts, false);

		// 当たり判定の基準点を移動(横幅を変更した際はこの設定でないと画像が横に縮小・拡大してしまう)
		getManageGameObject((int)eUiObject.ScrollViewHit).GetComponent<UIWidget>().pivot = UIWidget.Pivot.Center;

		// スクロールビューのコリジョン取得
		GameObject uiObj = getManageGameObject((int)eUiObject.ScrollView);
		uiObj.GetComponent<UIScrollView>().dragEffect = UIScrollView.DragEffect.Momentum;
		uiScrollView_ = uiObj.GetComponent<UIScrollView>();
		// The scroll view reference must be cached here because createUnitIconList and the Select
		// step both use uiScrollView_.
		uiScrollView_.ResetPosition();
		
		selectButton_		= eButtonLocalId.None;
		step_				= eStep.LoadInit;
		nowWaiterUnit_		= null;
		selectUnit_			= null;
		forceClose_			= false;
		isRemove_			= false;
		// The list is created empty here because datasRelease clears it on every rebuild and would
		// fail on null.
		unitDataIndexList_	= new List<int>();
		isRemoveIconToneDown_			= true;
		tabToneChange();
		
		// パーティメンバーリストを作る
		List<INetReqMypages_getSyncMypageData.SPartyDeck> pPartyDeckList;
		pPartyDeckList = (List<INetReqMypages_getSyncMypageData.SPartyDeck>)sendMessageScreen (screenMyPage.eReceiveMessage.GetPartyDeckList);
		// Collects each distinct unit_seq_id across all decks, skipping -1 (an empty slot). For
		// example, decks with slots {5, -1, 7} and {7, 9} yield [5, 7, 9]. CheckUnit uses this
		// list to hide these units.
		unitPartyMemberList_ = new List<long>();
		foreach (INetReqMypages_getSyncMypageData.SPartyDeck partyDeck in pPartyDeckList) {
			foreach (INetReqMypages_getSyncMypageData.SParty party in partyDeck.partyList) {
				if (party.unit_seq_id == -1L) {
					continue;
				}
				// すでに登録してあるやつだったら登録しない
				if( isPartyMember(party.unit_seq_id) == true ) {
					continue;
				}
				unitPartyMemberList_.Add(party.unit_seq_id);
			}
		}
		
		updateSortButtonText();
		
		InitFilterButton();
		SetFilterButton();
	}
	
	//BaseObjectは使わない。どうせBase2Dのset処理が走るから。
	//BaseObjectの派生クラスと、Manager3Dオブジェクトの両方が同時に来た場合とかにMiceInput内で後者から先に、という
	//判定が入ってしまうのを防止する
	public	override	void	_initialize()
	{
		// 保護者ボタンコメント初期化
		sendMessageScreen( screenMyPage.eReceiveMessage.HelpMessage, getMessage( mypageMessage.ELabels.PUB_ASSISTANT_SELECT_GUID ) );
		
		// The help text is sent before the base set-up runs.
		base._initialize();
	}

	/// <summary>
	/// 毎フレーム更新.
	/// </summary>
	public override void update()
	{
		switch( step_ )
		{
		case eStep.LoadInit:
			// LoadInit builds dataList_ through unitListSort, so the Load step can poll it on the
			// next frame.
			LoadInit();
			step_ = eStep.Load;
			break;
		
		case eStep.Load:
			if( !dataList_.IsResourceLoaded() )
			{
				break;
			}
			step_ = eStep.InInit;
			break;
			
		case	eStep.InInit:
			playInAnimation();
			step_ = eStep.In;
			break;
		
		case eStep.In:
			if( !isEndAnimation() )
			{
				break;
			}
			step_ = eStep.SelectInit;
			break;
			
		case	eStep.SelectInit:
			
			// Entering Select sends the screen a Pub shortcut value under SetOnceShortcutEnable.
			sendMessageScreen(screenMyPage.eReceiveMessage.SetOnceShortcutEnable,(object)screenMyPage.eShortcut.Pub);
			
			uiScrollView_.UpdateScrollbars();
			step_ = eStep.Select;
			break;
			
		case	eStep.Select:
			// 常にスクロール位置は左上固定
			if( dataList_ != null)
			{
				dataList_.SetScrollPos(Vector2.zero);
			}
			
			// A tap on an icon (handled in messageCallback) or a forced close takes priority over
			// any pending button.
			if( isCloseStart() ) {
				step_ = eStep.OutInit;
			} else
			if( selectButton_ != eButtonLocalId.None )
			{
				switch( selectButton_)
				{
				case eButtonLocalId.Back:
					step_ = eStep.OutInit;
					break;

				case eButtonLocalId.TabRed:
					setFilter(UnitSort.AttributeFilter.Red);
					break;
				case eButtonLocalId.TabBlue:
					setFilter(UnitSort.AttributeFilter.Blue);
					break;
				case eButtonLocalId.TabGreen:
					setFilter(UnitSort.AttributeFilter.Green);
					break;
				case eButtonLocalId.TabPurple:
					setFilter(UnitSort.AttributeFilter.Purple);
					break;
				case eButtonLocalId.TabYellow:
					setFilter(UnitSort.AttributeFilter.Yellow);
					break;
				case eButtonLocalId.TabAll:
					setFilter(UnitSort.AttributeFilter.All);
					break;

				case eButtonLocalId.Sort:
					createSortDialog();
					step_ = eStep.Sort;
					break;
					
				case eButtonLocalId.FilterEnable:
					// Flips the filter on or off, updates the on/off button visibility, and
					// rebuilds the icon list.
					m_sortParam.enableFilter = !m_sortParam.enableFilter;
					SetFilterButton();
					unitListSort();
					createUnitIconList();
					break;
				}
				
				// Cleared after handling so that each button press acts only once.
				selectButton_ = eButtonLocalId.None;
			}
			break;
		
		case eStep.Sort:
			if( isCloseStart() )
			{
				step_ = eStep.OutInit;
			}
			else
			{
				object reply = sendMessageObject(m_sortDialog,UnitSortDialog.ReceiveMessage.IsSortEnd);
				// If the dialog's reply is not a bool, or is true, the dialog counts as finished.
				// Only an explicit false keeps the Sort step waiting.
				if (reply is bool==false || (bool)reply) {
					// Sortが変更されたかを判定
					if (true.Equals(sendMessageObject(m_sortDialog, UnitSortDialog.ReceiveMessage.IsChange))) {
						SetFilterButton();
						unitListSort ();
						createUnitIconList ();
					}
					
					getScreen().requestDeadObject(m_sortDialog);
					m_sortDialog = 0;
					step_ = eStep.Select;
				}
			}
			break;
			
		case	eStep.OutInit:
			playOutAnimation();
			step_ = eStep.Out;
			break;
		
		case eStep.Out:
			if( !isEndAnimation() )
			{
				break;
			}
			// A forced close ends the panel without sending any request or changing category.
			if( forceClose_ )
			{
				step_ = eStep.End;
			}
			else
			if( selectUnit_ != null || isRemove_ )
			{
				step_ = eStep.SelectWaiterInit;
			}
			else
			{
				sendMessageScreen(screenPub.eReceiveMessage.ChangeCategory,screenPub.eCategory.Top);
				
				step_ = eStep.End;
			}
			break;
			
		case eStep.SelectWaiterInit:
			selectWaiterInit();
			step_ = eStep.SelectWaiter;
			break;
		
		case eStep.SelectWaiter:					// ペットの更新通信が終了した
			// The loading indicator turned on in selectWaiterInit is hidden whatever the result.
			// Local unit data is updated only when the request neither failed nor was cancelled.
			if (netSetWaiter_.isEnd()) {
				GameManager.getScreenResident().getIndicator().setDisp( false );
				if (netSetWaiter_.isError() || netSetWaiter_.isCanceled()) {
					sendMessageScreen(screenPub.eReceiveMessage.ChangeCategory,screenPub.eCategory.Top);
					step_ = eStep.End;
				} else {
					selectWaiter();
					sendMessageScreen(screenPub.eReceiveMessage.ChangeCategory,screenPub.eCategory.Top);
					step_ = eStep.End;
				}
			}
			break;
			
		case eStep.End:
			break;
			
		case	eStep.NetError:
			break;
		}
	}
	
	/// <summary>
	/// Returns true when any of three fields is set: forceClose_, selectUnit_ or isRemove_. It is
	/// checked every frame in Select and Sort.
	/// </summary>
	private	bool		isCloseStart()
	{
		if( forceClose_ )
		{
			return true;
		}
		
		if( selectUnit_ != null)
		{
			return true;
		}
		
		if(isRemove_)
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// ロード処理を初期化.
	/// </summary>
	private void LoadInit()
	{
		// プレート・パーツを表示しておく
		setManageObjectVisible((int)eUiObject.Plate,			true);
		setManageObjectVisible((int)eUiObject.Parts,			true);

		//=================================================
		// ユニット数の取得
		//=================================================
		// ユニット情報リストを作る
		setupUnitList();
		
		// ソートする
		unitListSort();
	}
	
	/// <summary>
	/// ユニットリストを作る
	/// </summary>
	private void setupUnitList()
	{
		// 自分のユニット数を調べる
		List<INetReqMypages_getAsyncMypageData.SUnit> dSync = (List<INetReqMypages_getAsyncMypageData.SUnit>)
				sendMessageScreen(screenMyPage.eReceiveMessage.GetUnitList);
		// ユニットデータリストを作る
		unitDataList_ = new List<UnitSort.UnitDataResource>();
		// Obj records the unit's position in unitDataList_. createUnitIconList copies it into
		// unitDataIndexList_ so that sorted icons can map back to this list.
		foreach (INetReqMypages_getAsyncMypageData.SUnit unit in dSync) {
			UnitSort.UnitDataResource data	= new UnitSort.UnitDataResource();
			data.UnitInfo					= unit;
			data.Obj						= unitDataList_.Count;// コレがユニットの配列要素数

			// フィルターの再計算;
			data.CalcFilter();
			unitDataList_.Add(data);
			// Only the first unit with is_pig_base is kept as the current waiter. Later flagged
			// units still get list entries but are not stored.
			if (nowWaiterUnit_ == null && unit.is_pig_base) {
				nowWaiterUnit_		 = unit;	// ウェイターユニットとして保存しとく
				isRemoveIconToneDown_ = false;
			}
		}
		// ユニット数表示を変更する
		updateUnitNumberText();
	}
	
	/// <summary>
	/// ユニット数表示の文字列を更新する（データセーブは行わない）
	/// </summary>
	private void updateUnitNumberText()
	{
		INetReqMypages_getSyncMypageData.SPlayerData dSync = (INetReqMypages_getSyncMypageData.SPlayerData)
				sendMessageScreen(screenMyPage.eReceiveMessage.GetPlayerData);
		UILabel uiLabel		= getManageGameObject((int)eUiObject.TextUnitNum).GetComponent<UILabel>();
		uiLabel.text		= "" + unitDataList_.Count;	// 所持数

		// もし最大数以上ならば、文字色を変える
		if (unitDataList_.Count > dSync.unit_max) {
			uiLabel.color	= Color.red;
		} else {
			uiLabel.color	= Color.white;
		}
	}
	
	#region "本処理"
	/// <summary>
	/// ユニット一覧UIを作る
	/// </summary>
	private void createUnitIconList()
	{
		// Disposes the previous DataList and icon list and empties unitDataIndexList_, so every
		// call rebuilds from scratch.
		datasRelease();

		// 装備情報を取得
		Dictionary<long, INetReqMypages_getAsyncMypageData.SEquip> equips = sendMessageScreen(screenMyPage.eReceiveMessage.GetEquipmentList) as Dictionary<long, INetReqMypages_getAsyncMypageData.SEquip>;		// キャラクターで使われている装備

		// Sorting and filtering use the current m_sortParam, so tab and filter changes must update
		// m_sortParam before this call.
		List<UnitSort.UnitDataResource> unitSortedData = UnitSort.CalcSortFilter(unitDataList_,m_sortParam,equips,null);
		
		//最初はアイコンを削除する事が出来ない様にする
		unitDataIndexList_.Add(NUM_REMOVE_ICON);
		int count = unitSortedData.Count;
		for( int i = 0; i < count; i++ )
		{
			// 次の情報
			// Units already at the base, or in any party, are left out of the index list. They
			// therefore never get an icon and cannot be picked.
			if( CheckUnit( unitSortedData[i].UnitInfo ) == false )
			{
				continue;
			}
			
			unitDataIndexList_.Add( (int)unitSortedData[i].Obj );
		}

		// ユニットアイコン生成用樽
		DataListTemp[] SUnit_Data	 = new DataListTemp[unitDataIndexList_.Count];
		// 1番目は全消しボタン
		SUnit_Data[ 0 ]				 = new DataListTemp( 1, 0, DataList.eCategory.Remove, DataList.eMarkType.None, DataList.eAppendType.None, 0, false, isRemoveIconToneDown_ ? DataList.eFilter.Dark : DataList.eFilter.None);
		// 2番目以降はユニット
		for( int i = 1; i < unitDataIndexList_.Count; i++ )
		{
			// getUnitData(i) maps display position i through unitDataIndexList_ back to the
			// unsorted unitDataList_.
			INetReqMypages_getAsyncMypageData.SUnit unorm =  getUnitData(i).UnitInfo;
			SUnit_Data[ i ] = new DataListTemp( unorm,
													DataList.eMarkType.None, DataList.eAppendType.None, DataList.eFilter.None,
													getIconUpperTextType(unorm),
													getIconUnderTextType() );
		}

		dataList_	= new DataList();
		
		//あふれた領域メッセージ始まる箇所から5ピクセル下が、天井如何はプレートなどの大きさを鑑みた固定値
		Rect tRect = SCROLL_VIEW_USE_RECT;
		// Stretches the visible rect downward by the screen height scale. With a scale size of
		// 100, yMin becomes 100 - (800 + 100) = -800 instead of -700.
		tRect.yMin = tRect.yMax - ( SCROLL_VIEW_USE_RECT.height + SystemManager.GetScreenHeightScaleSize() );
		dataList_.SetupInfoSummary( uiScrollView_.gameObject, START_OFFSET_Y, tRect, true );
		
		dataList_.SetDataList( SUnit_Data, 10 );
		dataList_.SetScrollViewAndCollider( uiScrollView_.gameObject, getManageGameObject( (int)eUiObject.ScrollViewHit ), SCROLL_VIEW_POS, 7 );


		unitIconList_	= new UnitIconList();

		unitIconList_.setParent( uiScrollView_.gameObject );
		unitIconList_.Setup( dataList_, new Vector2( ICON_SIZE, ICON_SIZE ) );
		unitIconList_.SetupInput(true,true);
		// The icon list is added as a child object, which datasRelease later removes with
		// requestDead.
		addObject( unitIconList_, "UI_00" );
		uiScrollView_.UpdateScrollbars();
	}

	/// <summary>
	/// 以下の条件ならばアイコン表示をしない
	/// １、ベースにいる;
	/// ２、パーティ配置用ユニットである
	/// </summary>
	private	bool		CheckUnit( INetReqMypages_getAsyncMypageData.SUnit unit )
	{
		// 育て屋さんにいるユニットは除外
		if( unit.is_pig_base == true )
		{
			return false;
		}
		
		// パーティ配置用ユニットであれば除外
		if( isPartyMember(unit.unit_seq_id) )
		{
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// パーティ用ユニットか調べる
	/// </summary>
	/// <param name="seqId"></param>
	/// <returns></returns>
	private bool isPartyMember(long seqId)
	{
		foreach (long id in unitPartyMemberList_) {
			if (id != seqId) {
				continue;
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// 選択した番号のユニット情報を返す
	/// </summary>
	private	UnitSort.UnitDataResource		getUnitData( int index )
	{
		// Index 0 holds the NUM_REMOVE_ICON marker rather than a unit position, so callers must
		// handle ID 0 before calling this.
		return unitDataList_[unitDataIndexList_[index]];
	}
	#endregion
	
	/// <summary>
	/// Shows the loading indicator and starts the set-waiter request. The id sent is -1 when
	/// removing, and otherwise the chosen unit's seq id.
	/// </summary>
	private void selectWaiterInit()
	{
		GameManager.getScreenResident().getIndicator().setDisp( true );
		// ウェイター選択通信を行う
		if( isRemove_ == true )		// 解除
		{
			netSetWaiter_ = new INetReqBases_setWaiter( -1L );
		}
		else						// 上書き
		{
			netSetWaiter_ = new INetReqBases_setWaiter( selectUnit_.unit_seq_id );
		}
	}

	/// <summary>
	/// Applies a successful request to local data. The selected unit gets is_pig_base set, and the
	/// previous waiter has it cleared. Both flags start as "already done" when their case does not
	/// apply, and each is set true once its change is made, so each change happens at most once.
	/// For example, on removal tIsRemove starts true, so no unit is flagged and waiterUnitSeqId
	/// stays -1.
	/// </summary>
	private void selectWaiter()
	{
		// リムーブの解除、
		bool tIsRemove = isRemove_;
		
		// 初回のキャラクター配置で、ウェイターキャラクターを登録した時にはnullだったら;
		bool tIsNowWaiter = ( nowWaiterUnit_ == null );

		long unitSeqId;
		long waiterUnitSeqId = -1L;
		List<INetReqMypages_getAsyncMypageData.SUnit> unitList = new List<INetReqMypages_getAsyncMypageData.SUnit>();
		foreach( UnitSort.UnitDataResource info  in unitDataList_)
		{
			unitSeqId = info.UnitInfo.unit_seq_id;
			if (tIsRemove == false && unitSeqId == selectUnit_.unit_seq_id) {
				// 選択した人が、ペット状態になっていない場合はペット状態にする
				info.UnitInfo.is_pig_base = true;
				waiterUnitSeqId = selectUnit_.unit_seq_id;
				tIsRemove = true;
			}
			if (tIsNowWaiter == false && unitSeqId == nowWaiterUnit_.unit_seq_id) {
				// すでにペットになってる人の場合はペット状態を解除する
				info.UnitInfo.is_pig_base = false;
				tIsNowWaiter = true;
			}
			unitList.Add(info.UnitInfo);
		}
		
		INetReqBases_powerUp.SBase dBase = (INetReqBases_powerUp.SBase)sendMessageScreen (screenMyPage.eReceiveMessage.GetPigData);
		if (dBase != null) {
			// The base's waiter id is -1 after a removal, and otherwise the selected unit's seq
			// id.
			dBase.pigBase.weiter_unit_seq_id = waiterUnitSeqId;
		}
		
		// The whole updated list is handed back to the screen, including the units whose flag did
		// not change.
		sendMessageScreen( screenMyPage.eReceiveMessage.SetUnitList, unitList);
	}
	
	/// <summary>
	/// ソートダイアログを作る
	/// </summary>
	private void createSortDialog()
	{
		UnitSortDialog	dialog = new UnitSortDialog( m_sortParam );
		// The dialog edits m_sortParam, which it receives here. The Sort step polls it through the
		// returned handle.
		m_sortDialog = addObject(dialog, "MyPage3dRoot");
	}
	
	#region unitList

		
	/// <summary>
	/// Rebuilds the icons and updates the sort label, then scrolls back to the start so the view
	/// does not keep an old offset.
	/// </summary>
	private void unitListSort()
	{
		createUnitIconList();
		selectButton_	= eButtonLocalId.None;
		updateSortButtonText();

		// スクロールビューリセット
		if( null != uiScrollView_ )
		{
			uiScrollView_.ResetPosition();
		}
	}
	
	private void updateSortButtonText()
	{
		getManageGameObject((int)eUiObject.TextSort).GetComponent<UILabel>().text = UnitSort.GetSortString(m_sortParam.sortType );
	}
	
	#endregion
	
	#region filter
	private void tabToneChange ()
	{
		// With -1 as the starting value, an unmatched filter hides no overlay and leaves all six
		// tone-down overlays active.
		eUiObject tonedown = (eUiObject)(-1);
		
		switch (m_sortParam.filter.attributeFilter) {
		case UnitSort.AttributeFilter.Red:
			tonedown = eUiObject.TabRedTonedown;
			break;
		case UnitSort.AttributeFilter.Blue:
			tonedown = eUiObject.TabBlueTonedown;
			break;
		case UnitSort.AttributeFilter.Green:
			tonedown = eUiObject.TabGreenTonedown;
			break;
		case UnitSort.AttributeFilter.Yellow:
			tonedown = eUiObject.TabYellowTonedown;
			break;
		case UnitSort.AttributeFilter.Purple:
			tonedown = eUiObject.TabPurpleTonedown;
			break;
		case UnitSort.AttributeFilter.All:
			tonedown = eUiObject.TabAllTonedown;
			break;
		}
		
		// Hides the tone-down overlay of the selected tab and shows the others. For example, with
		// Blue selected, only TabBlueTonedown is deactivated.
		for (eUiObject i = eUiObject.TabRedTonedown; i <= eUiObject.TabAllTonedown; i++) {
			getManageGameObject((int)i).SetActive(i != tonedown);
		}
	}
	
	private	void		setFilter( UnitSort.AttributeFilter filter )
	{
		// The filter is written into the shared m_sortParam, so it is saved on release and reused
		// the next time the panel opens.
		m_sortParam.filter.attributeFilter = filter;
		
		tabToneChange();
		// リスト作成
		createUnitIconList();

		// スクロールビューリセット
		if( null != uiScrollView_ )
		{
			uiScrollView_.ResetPosition();
		}
	}
	#endregion

	// ユニットの取得
	private DataListTemp.eTextType[] getIconUpperTextType( INetReqMypages_getAsyncMypageData.SUnit unit )
	{
		List<DataListTemp.eTextType> wType	= new List<DataListTemp.eTextType>();
		
		if( unit.is_pig_base == true )
		{
			wType.Add(DataListTemp.eTextType.ShopMember);
		}
		
		switch(unit.unit_type)
		{
			case 1://UnitDataInfo.UNIT_TYPE_STRENGTH:
				wType.Add(DataListTemp.eTextType.StrengthMember);
				break;
				
			case 2://UnitDataInfo.UNIT_TYPE_EVOLVE:
				wType.Add(DataListTemp.eTextType.EvolveMember);
				break;

			case 3://UnitDataInfo.UNIT_TYPE_SALE:
				wType.Add(DataListTemp.eTextType.SaleMember);
				break;
		}
		
		if(unit.is_new > 0)
		{
			wType.Add(DataListTemp.eTextType.New);
		}
		
		if(wType.Count == 0)
		{
			wType.Add(DataListTemp.eTextType.None);
		}
		
		return wType.ToArray();
	}

	/// <summary>
	/// Returns a single tag chosen from the current sort type. createUnitIconList calls it once per
	/// icon.
	/// </summary>
	private DataListTemp.eTextType[] getIconUnderTextType() {
		List<DataListTemp.eTextType> wType	= new List<DataListTemp.eTextType>();
		
		wType.Add(UnitSort.GetUnderIconTextType(m_sortParam.sortType));
		
		if(wType.Count == 0)
		{
			wType.Add(DataListTemp.eTextType.None);
		}
		
		return wType.ToArray();

	}

	private	void		playInAnimation()
	{
		getManageGameObject((int)eUiObject.Plate).animation.Play( "ui_13_bh_enttitle_in" );
		getManageGameObject((int)eUiObject.Parts).animation.Play( "ui_13_bh_parts_in" );
	}

	private	void		playOutAnimation()
	{
		getManageGameObject((int)eUiObject.Plate).animation.Play( "ui_13_bh_enttitle_out" );
		getManageGameObject((int)eUiObject.Parts).animation.Play( "ui_13_bh_parts_out" );
	}

	/// <summary>
	/// Returns true only when neither the plate nor the parts animation is still playing, so the In
	/// and Out steps wait for both.
	/// </summary>
	private	bool		isEndAnimation()
	{
		if( getManageGameObject((int)eUiObject.Plate).animation.isPlaying )
		{
			return false;
		}
		if( getManageGameObject((int)eUiObject.Parts).animation.isPlaying )
		{
			return false;
		}

		return true;
	}

	private string getMessage( mypageMessage.ELabels label )
	{
		return SystemManager.getMessageManager().getMessage( EResourceMessage.START_AUTO, (int)label );
	}

	private string getFormatMessage( mypageMessage.ELabels label, params object[] args )
	{
		return SystemManager.getMessageManager().getFormatMessage( EResourceMessage.START_AUTO, (int)label, args );
	}

	/// <summary>
	/// Buttons act only during Select. In every other step the input goes straight to the base
	/// handler.
	/// </summary>
	public override bool sendButtonMessage( InputReceiveParam pParam )
	{
		if( step_ == eStep.Select )
		{
			if( pParam.iId_ == (int)eButtonUniqueId.Pub )
			{
				switch( (eButtonLocalId)pParam.iLocalId_ )
				{
				case	eButtonLocalId.Back:
					selectButton_ = eButtonLocalId.Back;
					GameManager.playSe( GameManager.eSeType.SeType_Cancel );
					return true;
					
				case	eButtonLocalId.TabRed:
					selectButton_ = eButtonLocalId.TabRed;
					GameManager.playSe( GameManager.eSeType.SeType_StartNormal );
					return true;
					
				case	eButtonLocalId.TabBlue:
					selectButton_ = eButtonLocalId.TabBlue;
					GameManager.playSe( GameManager.eSeType.SeType_StartNormal );
					return true;
					
				case	eButtonLocalId.TabGreen:
					selectButton_ = eButtonLocalId.TabGreen;
					GameManager.playSe( GameManager.eSeType.SeType_StartNormal );
					return true;
					
				case	eButtonLocalId.TabPurple:
					selectButton_ = eButtonLocalId.TabPurple;
					GameManager.playSe( GameManager.eSeType.SeType_StartNormal );
					return true;
					
				case	eButtonLocalId.TabYellow:
					selectButton_ = eButtonLocalId.TabYellow;
					GameManager.playSe( GameManager.eSeType.SeType_StartNormal );
					return true;
					
				case	eButtonLocalId.TabAll:
					selectButton_ = eButtonLocalId.TabAll;
					GameManager.playSe( GameManager.eSeType.SeType_StartNormal );
					return true;
					
				case	eButtonLocalId.Sort:
					selectButton_ = eButtonLocalId.Sort;
					GameManager.playSe( GameManager.eSeType.SeType_StartNormal );
					return true;
					
				// Unlike the other cases, this one breaks out of the switch instead of returning
				// true, so the input also reaches base.sendButtonMessage.
				case eButtonLocalId.FilterEnable:
					GameManager.playSe( GameManager.eSeType.SeType_StartNormal );
					selectButton_ = eButtonLocalId.FilterEnable;
					break;
				}
			}
			
			else if( pParam.iId_ ==
				(int)eButtonUniqueId.System)	// システムからの戻るが来た
			{
				eButtonSystemLocalId	iLocalId	= (eButtonSystemLocalId)pParam.iLocalId_;

				switch(iLocalId)
				{
				// The system back button is handled the same as the panel's own Back button.
				case	eButtonSystemLocalId.Back:
					selectButton_ = eButtonLocalId.Back;
					GameManager.playSe( GameManager.eSeType.SeType_Cancel );
					return true;
				}
			}

		}
		
		return base.sendButtonMessage( pParam );
	}
	
	/// <summary>
	/// メッセージコールバック
	/// </summary>
	/// <param name="message"> メッセージ種別</param>
	/// <param name="args">     引数</param>
	public override object messageCallback( object message, object[] args )
	{
		// ユニットアイコン
		if( message is UnitIcon.eMessage )
		{
			switch( (UnitIcon.eMessage)message )
			{
			case UnitIcon.eMessage.OnTap:
				//アイコンがタッチされた
				if( !Utility.typeCheck( args, typeof(uint) ) )
				{
					DebugLog.PrintError("argument error",DebugLog.Category.ALL);
					break;
				}

				uint uiInputID	= (uint)args[ 0 ];
				DebugLog.Print("OnTap ID("+uiInputID+")");
				//もし選択をすると...
				if(uiInputID == 0) {
					isRemove_ = true;
				} else {
					selectUnit_ = getUnitData((int)uiInputID).UnitInfo;
				}
				
				GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
				return null;

			case UnitIcon.eMessage.OnLongPress:
				//アイコンが長押しされた
				if( !Utility.typeCheck( args, typeof(uint) ) )
				{
					DebugLog.PrintError("argument error",DebugLog.Category.ALL);
					break;
				}

				uint uiImputID	=  (uint)args[ 0 ] ;
				DebugLog.Print("OnLongPress ID("+uiImputID+")");
				// A long press on a unit icon opens its character info by seq id and does not
				// change the selection.
				if(uiImputID == 0 )// 0が選択を解除するアイコンなので除外
				{
					return null;
				}

				long seqId = getUnitData((int)uiImputID).UnitInfo.unit_seq_id;
				sendMessageScreen (screenMyPage.eReceiveMessage.CreateInfoCharacterParam,
				                  screenMyPage.CreateInfoCharacterParam.Create (seqId, false));
				GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
				return null;
			}
		}
		
		
		if(message is screenPub.eSendMessage )
		{
			switch((screenPub.eSendMessage)message)
			{
			//強制終了
			case screenPub.eSendMessage.Close:
				// Sets the forced-close flag, which makes the Out step end without a request or a
				// category change.
				forceClose_ = true;
				return null;
			case screenPub.eSendMessage.IsClose:
				// The screen can poll this to know when the panel has reached End.
				return step_ == eStep.End;

			}
		}
		
		return base.messageCallback( message, args );
	}
	
	#region	Release
	
	/// <summary>
	/// リソース解放
	/// </summary>
	public override void release()
	{
		// Releases the icon lists before the Entrust object is hidden. The sort and filter
		// settings loaded in initialize are then saved.
		datasRelease();
		setManageObjectVisible( (int)eUiObject.Entrust, false );

		setActiveFlag( false );
		sendMessageScreen( screenMyPage.eReceiveMessage.SetActiveParameterPlate, true );

		// データ保存
		DataSave();
		
		base.release();
	}

	/// <summary>
	/// Safe to call repeatedly, since each list is released only when it is non-null.
	/// unitDataIndexList_ must already exist, because it is cleared without a null check.
	/// </summary>
	public	void		datasRelease()
	{
		if( dataList_ != null )
		{
			dataList_.AllRelease(true);
			dataList_ = null;
		}

		if( unitIconList_ != null )
		{
			unitIconList_.requestDead();
			unitIconList_ = null;
		}
		unitDataIndexList_.Clear();
	}
	
	private void DataSave ()
	{
		Common.GlobalSave.SaveUnitScreen();
	}
	
	#endregion

	/// <summary>
	/// The on and off labels are set once. SetFilterButton then shows only the one that matches
	/// enableFilter.
	/// </summary>
	private	void	InitFilterButton()
	{
		getManageGameObject((int)eUiObject.FilterOnText).GetComponent<UILabel>().text		= UnitSort.GetEnableFilterString( true );
		getManageGameObject((int)eUiObject.FilterOffText).GetComponent<UILabel>().text	= UnitSort.GetEnableFilterString( false );
	}

	private	void	SetFilterButton()
	{
		setManageObjectVisible( (int)eUiObject.FilterOn,	m_sortParam.enableFilter );
		setManageObjectVisible( (int)eUiObject.FilterOff,	!m_sortParam.enableFilter );
	}
}
