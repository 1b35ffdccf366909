/*
 * Lets the player pick an equipment recipe from a scrolling list of the smithy's equipment. It
 * then opens a child make object for the chosen entry, and on leaving sends everything made during
 * the visit to the server in one batch request. update drives a step machine: build the list, play
 * the in-animation, wait for a selection, play the out-animation, then run the make child, send
 * the batch request, or close. Each make deducts material amounts from the item list and adds to
 * per-equipment counts, so the icons and the held-count text stay current until the request. On
 * request error or cancel, the item list and hawk soul value captured in initialize are sent back
 * to the screen.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 武器屋ベース2Dオブジェクト.
/// </summary>
public class objectPubEquipmentMakeSelect : Base2DObject, ScrollControll<int>.IScrollData
{
	#region 定数
	/// <summary>
	/// Prepended to the held-count text only when equipNum_ exceeds equipMax_; for example, 105
	/// held with a maximum of 100 shows the count with this tag in front.
	/// </summary>
	private	readonly string	EQUIP_OVER_COLOR				= "[ff0000]";	// 武器数オーバー時のフォントカラー
	private const int 		SCROLL_ACTIVE_NUM				= 4;			// スクロールバー表示数
	private const int 		ITEM_INTERVAL					= 5;			// アイテム間隔
	#endregion

	#region enum
	/// <summary>
	/// Steps of the update state machine. The normal path runs LoadInit through Select, then
	/// OutInit and Out, and from Out branches to MakeEquipInit, NetInit or End. MakeEquip returns
	/// to In rather than InInit, so the scroll position is not reset after a make.
	/// </summary>
	private enum eStep
	{
		LoadInit = 0,	// ロードの初期化
		Load,			// ロード
		InInit,			// 画面更新の初期化
		In,				// 画面更新
		SelectInit,		// 選択項目の初期化
		Select,			// 選択項目
		MakeEquipInit,	// 武器作成の初期化
		MakeEquip,		// 武器作成
		OutInit,		// 画面終了の初期化
		Out,			// 画面終了
		NetInit,		// 通信初期化
		NetWait,		// 通信待ち
		End,			// 終了
		NetError,		// 通信エラー
		ItemOver,		// 所持数オーバー
	}

	/// <summary>
	/// Compared against the local id carried by a button press in sendButtonMessage, so these
	/// values must match the ids assigned to the UI buttons.
	/// </summary>
	private enum eButtonLocalId
	{
		None = 0,			// ボタンを押してない

		Back = 24,			// 戻る

		Item = 38,			// 素材
	}

	/// <summary>
	/// Each value is used as an index into szUiObjectName through setupManageObjects, so the order
	/// of the enum and the array must stay aligned.
	/// </summary>
	private enum eUiObject	// UIオブジェクト.
	{
		Main = 0,			// メイン.

		AnimPlate,          // 板アニメーション.
		AnimParts,          // パーツアニメーション.

		ScrollView,			// スクロールビュー.
		ScrollViewHit,		// スクロールビュー当たり判定.
		ScrollBar,			// スクロールバー.
		ScrollBarBg,		// スクロールバー背景.
		ScrollBarBlock,		// スクロールバー本体.

		ItemObject,			// アイテムオブジェクト.

		EquipNum,			// 装備数.
		TextTitle,			// テキストタイトル.
		TextEquipNum,		// テキスト装備数.
		TextEquipMax,		// テキスト装備Max数.

		TextCock,			// テキスト料理人はデミクァスに.

		ChoiceArea,			// 当たり判定.
	}

	/// <summary>
	/// Indexes into szUiItemObject, which each scroll board registers with setupManageObjects; the
	/// order of the two must match.
	/// </summary>
	private enum eUiItemObject	// UIアイテムオブジェクト.
	{
		Icon = 0,				// アイコン.
		EquipmentName,			// 武器名.

		PossessionNum,			// 所持数.
		Descripsion,			// 説明.
		Descripsion2,			// 説明2.
	}
	#endregion

	#region クラス定義
	/// <summary> 武器個別データ.
	/// </summary>
	private class MakeEquipData
	{
		/// <summary>
		/// Texture handle from ResourceManager.requestLoadCache. 0 means nothing is loaded, and
		/// UnsetScrollItem and ReleaseScrollItem test for that before releasing.
		/// </summary>
		public uint ResourceId;
		/// <summary>
		/// Pooled board created in CreateScrollItem and reused for whichever equipList entry the
		/// scroll currently shows in it.
		/// </summary>
		public Base2DObject Obj;
		public UnitIcon Icon;
	}

	/// <summary> 武器所持情報.
	/// </summary>
	private class EquipPossessionData
	{
		/// <summary>
		/// Grouping key: several owned SEquip entries with the same equipment_id collapse into one
		/// record.
		/// </summary>
		public ulong EquipmentId;
		/// <summary>
		/// Owned count including items made this visit. It is shown in the list, capped at 99, and
		/// passed to the make child.
		/// </summary>
		public int Num;
		/// <summary>
		/// Count made this visit only. It starts at 0 for owned equipment and is what
		/// networkInitialize sends as add_amount.
		/// </summary>
		public int MakeNum;
	}

	/// <summary> 作成武器所持情報.
	/// </summary>
	private class MakeEquipPossessionData
	{
		/// <summary>
		/// Holds the result of CheckMakeEquip, which is true when a material or the hawk soul cost
		/// is short; a true value dims the icon with the HalfBlack filter.
		/// </summary>
		public bool MakeFlag;		// 作成可能かどうか？
	}
	#endregion

	#region メンバ変数
	private eButtonLocalId selectButton_;										// 選択したボタン.
	private eStep step_;														// ベースステップ.
	private UIScrollView uiScrollView_;											// uiスクロールビュー.
	private List<MakeEquipData>					makeEquipDataList_	= new List<MakeEquipData>();	// 武器作製個別データリスト.
	private INetReqBases_powerUp.SBase			pigData_;						// 強化用施設情報.
	private int											equipNum_;					// 所持武器数.
	private int											equipMax_;					// 最大所持武器数.
	/// <summary>
	/// -1 means nothing is selected. Otherwise it is an index into pigData_.smithy.equipList, taken
	/// from the pressed board's user value; isMaking tests it to decide whether Out leads into the
	/// make step.
	/// </summary>
	private int											selectItemNum_;				// 選択したアイテムの番号
	private objectPubEquipmentMake						objectEquipMake_;			// 武器作成オブジェクト.
	private uint										objectEquipMakeId_;			// 武器作成オブジェクトID.
	private List<EquipPossessionData>					equipPossessionDataList_;	// アイテム所持情報.
	/// <summary>
	/// Parallel to pigData_.smithy.equipList by index, and rebuilt whole by updateMakeEquip.
	/// </summary>
	private MakeEquipPossessionData[]					makeEquipPossessionDataList_;	// 作成武器所持情報
	private INetReqBases_makeEquipments					netMakeEquipments_;			// 武器複数作製の通信インスタンス.
	private List<INetReqMypages_getAsyncMypageData.SItem>	itemList_;				// 所持アイテムリスト.
	/// <summary>
	/// Captured in initialize before any make, and sent back to the screen if the request fails or
	/// is cancelled.
	/// </summary>
	private List<INetReqMypages_getAsyncMypageData.SItem>	itemListBackup_;		// 所持アイテムリストバックアップ.
	/// <summary>
	/// Hawk soul value read in initialize; it is restored through SetParameterHawk on request error
	/// or cancel.
	/// </summary>
	private int												hawkSpritBackup_;		// 使用ホークの魂バックアップ.
	/// <summary>
	/// Set once any make produced at least one item; it decides whether leaving goes through the
	/// network steps.
	/// </summary>
	private	bool										isMaked_;					// 武器作った？.
	/// <summary>
	/// Set by the Close message; it makes Select and MakeEquip head for closing instead of
	/// returning to the list.
	/// </summary>
	private	bool										forceClose_;				// 強制終了.
	private ScrollControll<int>							scrollControll_;			// スクロールコントロール.
	/// <summary>
	/// This and the three fields below are scratch state overwritten by each CheckMakeEquip call;
	/// after updateMakeEquip they describe the last equipList entry checked.
	/// </summary>
	private int											maxMaterial_;				// 素材数
	private int []										materialPossessionNumList_;	// 素材の所持数リスト
	private bool []										isShortMaterialList_;		// 素材の在庫不足リスト
	private INetReqBases_powerUp.SSmithyEquip			makeEquipInfo_;				// 制作装備情報

	private objectWarningDialog							m_WarningDialog;			// 警告ダイアログ
	#endregion

	#region 標準関数
	/// <summary>
	/// Indexed by eUiObject; these names are passed to setupManageObjects to look up the screen's
	/// UI objects.
	/// </summary>
	private static readonly string[] szUiObjectName =
	{
		"UI_14_craftsman_choice",				// メインパス.
		"title_cra_choice",                     // アニメーションパス.
		"main_cra_choice",                      // アニメーションパス.
		"scroll_view_cra_chomain",				// スクロールビューパス.
		"scroll_view_hit_cra_cm",				// スクロールビュー当たり判定.
		"scroll_cra_cm",						// スクロールバーパス.
		"scroll_bg_cra_cm",						// スクロールバー背景パス.
		"scroll_biock_cra_cm",					// スクロールバー本体パス.
		"pos_cra_choice",						// リストアイテムパス.
		"have_equip_cm",						// 装備所持数文字.
		"txt_cra_chotitle00",					// タイトルテキスト.
		"txt_equip_cm01",						// 装備数テキスト.
		"txt_equip_cm02",						// 装備Maxテキスト.
		"have_cook_cm",							// テキスト料理人はデミクァスに.
		"choice_area",							// 当たり判定.
	};

	/// <summary>
	/// Indexed by eUiItemObject; each scroll board looks up its child objects with these names.
	/// </summary>
	private static readonly string[] szUiItemObject =
	{
		"icn_cra_cm00",						// アイコン.
		"txt_cra_cm00",						// 武器名.
		"txt_cra_cm02",						// 所持数.
		"txt_cra_cm03",						// 説明.
		"txt_cra_cm04",						// 説明2.
	};

	/// <summary>
	/// 生成.
	/// </summary>
	public override void initialize()
	{
		// 継承.
		base.initialize();

		// 画面管理オブジェクトセットアップ.
		setupManageObjects(szUiObjectName);

		// オブジェクト用描画設定.
		setActiveFlag(true);

		// メインの表示.
		setManageObjectVisible((int)eUiObject.Main, true);

		// メイン情報を取得.
		object objPlayerData = sendMessageScreen(screenMyPage.eReceiveMessage.GetPlayerData);
		// The screen replies with untyped objects, so each reply is cast to the type that message
		// carries; a different reply type would throw InvalidCastException here.
		INetReqMypages_getSyncMypageData.SPlayerData playerData = (INetReqMypages_getSyncMypageData.SPlayerData)objPlayerData;

		// PIGデータを取得.
		object objPigData = sendMessageScreen(screenMyPage.eReceiveMessage.GetPigData);
		pigData_ = (INetReqBases_powerUp.SBase)objPigData;

		// 装備情報取得.
		object objEquipList = sendMessageScreen(screenMyPage.eReceiveMessage.GetEquipmentList);
		Dictionary<long, INetReqMypages_getAsyncMypageData.SEquip> dictEquipList = (Dictionary<long, INetReqMypages_getAsyncMypageData.SEquip>)objEquipList;

		// 所持装備数をセット.
		equipNum_ = dictEquipList.Count;

		// 最大所持装備数をセット.
		equipMax_ = playerData.equip_max;

		// 魂数待避
		hawkSpritBackup_ = playerData.hawk_sprit;

		// アニメーション停止.
		getManageGameObject(( int )eUiObject.AnimPlate).animation.Stop();
		getManageGameObject(( int )eUiObject.AnimParts).animation.Stop();

		// 装備数テキストを変更.
		getManageGameObject((int)eUiObject.TextEquipNum).GetComponent<UILabel>().text = ((equipNum_ > equipMax_) ? EQUIP_OVER_COLOR + equipNum_ : string.Empty + equipNum_);
		getManageGameObject((int)eUiObject.TextEquipMax).GetComponent<UILabel>().text = string.Empty + equipMax_;

		// テキストを変更.
		getManageGameObject((int)eUiObject.TextTitle).GetComponent<UILabel>().text = getMessage(mypageMessage.ELabels.PUB_EQUIP_MAKE_SELECT_TITLE);

		// 料理人はデミクァスにテキストの表示管理.
		setManageObjectVisible((int)eUiObject.TextCock, false);
		setManageObjectVisible((int)eUiObject.EquipNum, true);

		// スクロールコントロール生成.
		scrollControll_ = new ScrollControll<int>();

		// 可視幅.
		UIWidget visible = getManageGameObject((int)eUiObject.ChoiceArea).GetComponent<UIWidget>();
		// Widens the visible area to twice the screen width and keeps its height.
		visible.SetDimensions(( int )SystemManager.getScreenWidth() * 2, visible.height);

		// スクロールビュー当たり判定位置を調整.
		UnityEngine.GameObject scrollBar = getManageGameObject(( int )eUiObject.ScrollViewHit);
		scrollBar.GetComponent<UIWidget>().pivot = UIWidget.Pivot.Center;
		// Centers the hit area's pivot and moves it to y -180, keeping its x.
		scrollBar.transform.localPosition = new Vector3(scrollBar.transform.localPosition.x, -180.0f);

		// UIスクロールビュー取得.
		UnityEngine.GameObject scrollView = getManageGameObject(( int )eUiObject.ScrollView);
		uiScrollView_ = scrollView.GetComponent<UIScrollView>();

		// スクロールビューリセット.
		uiScrollView_.ResetPosition();
		uiScrollView_.ResetScroll();
		uiScrollView_.dragEffect = UIScrollView.DragEffect.Momentum;
		// The drag forwarder is added only if it is missing, so repeated setup does not stack
		// components; dragging on an item then scrolls uiScrollView_.
		if(null == getManageGameObject((int)eUiObject.ItemObject).GetComponent<UIDragScrollView>()) {
			getManageGameObject((int)eUiObject.ItemObject).AddComponent<UIDragScrollView>().scrollView = uiScrollView_;
		}

		// スクロールバー背景位置調整.
		getManageGameObject((int)eUiObject.ScrollBarBg).GetComponent<UIWidget>().pivot = UIWidget.Pivot.Center;

		// スクロールバー本体位置調整.
		getManageGameObject((int)eUiObject.ScrollBarBlock).GetComponent<UIWidget>().pivot = UIWidget.Pivot.Center;

		// アイテム情報を取得.
		object itemListObj = sendMessageScreen(screenMyPage.eReceiveMessage.GetItemList);
		itemList_ = (List<INetReqMypages_getAsyncMypageData.SItem>)itemListObj;
		// Taken before any make deducts materials, so it reflects the item amounts at entry.
		itemListBackup_ = Utility.objectClone(itemList_);

		// アイテム情報リスト作成.
		equipPossessionDataList_ = new List<EquipPossessionData>();
		// Groups owned equipment by equipment_id with a linear search. For example, three entries
		// sharing one id give a single record with Num 3 and MakeNum 0.
		foreach(var equipContent in dictEquipList) {
			// Becomes true when an existing record for this id was found and incremented; false
			// means a new record is added below.
			bool isNotSame = false;

			for(int i = 0; i < equipPossessionDataList_.Count; i++) {
				if(equipContent.Value.equipment_id == equipPossessionDataList_[i].EquipmentId) {
					equipPossessionDataList_[i].Num++;
					isNotSame = true;
					break;
				}
			}

			if(isNotSame == false) {
				EquipPossessionData equipPossessionData = new EquipPossessionData();
				equipPossessionData.EquipmentId = equipContent.Value.equipment_id;
				equipPossessionData.Num = 1;
				equipPossessionData.MakeNum = 0;
				equipPossessionDataList_.Add(equipPossessionData);
			}
		}

		// 武器作成可能かチェック
		updateMakeEquip();

		// 選択した武器の情報作成
		makeEquipInfo_ = new INetReqBases_powerUp.SSmithyEquip();

		// 変数初期化.
		selectButton_ = eButtonLocalId.None;			// 選択したボタン.
		// The first update call builds the scroll list from this step.
		step_ = eStep.LoadInit;							// ベースステップ.
		forceClose_ = false;							// 強制終了.
		isMaked_ = false;								// 武器作った？.
		// -1 marks no selection for isMaking.
		selectItemNum_ = -1;							// 選択したアイテム番号.
		objectEquipMake_ = null;						// 武器作成オブジェクト.
		netMakeEquipments_ = null;						// 武器複数作製の通信インスタンス.
		objectEquipMakeId_ = 0;							// 武器作成オブジェクトID.

		// オブジェクト用描画設定.
		setActiveFlag(false);
	}

	/// <summary>
	/// データロード前設定
	/// </summary>
	public override void _initialize()
	{
		// ヘルプウィンドウのセット.
		sendMessageScreen(screenMyPage.eReceiveMessage.HelpMessage, getMessage(mypageMessage.ELabels.PUB_EQUIP_MAKE_SELECT_GUIDE));
		// The help text is set before the base class continues its own setup.
		base._initialize();
	}

	/// <summary>
	/// 更新.
	/// </summary>
	public override void update()
	{
		// シーケンスで分岐.
		switch(step_) {
		// Builds the scroll list once, through the ScrollControll callbacks below.
		case eStep.LoadInit:
			// アイテムリスト生成.
			setupEquipList();

			// 次のステップへ.
			step_ = eStep.Load;
			break;
		// Only passes through to InInit; the list was already set up in LoadInit.
		case eStep.Load:
			// 次のステップへ.
			step_ = eStep.InInit;
			break;
		// The object becomes visible only here, after the list exists, as the in-animation starts.
		case eStep.InInit:
			// 画面開始時のアニメーションを再生.
			playInAnimation();
			setActiveFlag(true);

			// スクロール位置をリセット.
			uiScrollView_.ResetPosition();

			// 次のステップへ.
			step_ = eStep.In;
			break;
		// In is also the return point after a make, so the scroll view is only updated here, not
		// reset.
		case eStep.In:
			// スクロールビュー位置更新.
			uiScrollView_.UpdatePosition();

			// アニメーションが終わったかどうかチェック
			if(isEndAnimation() == false) {
				break;
			}

			// 次のステップへ.
			step_ = eStep.SelectInit;
			break;
		// Sends the shortcut enable message with the Pub shortcut each time Select is entered.
		case eStep.SelectInit:
			// 戻るボタンのみに設定.
			sendMessageScreen(screenMyPage.eReceiveMessage.SetOnceShortcutEnable, screenMyPage.eShortcut.Pub);

			// スクロールバー更新.
			uiScrollView_.UpdateScrollbars();

			// 次のステップへ.
			step_ = eStep.Select;
			break;
		// Waits for sendButtonMessage to set selectButton_ or for a Close message; both paths
		// leave through the out-animation.
		case eStep.Select:
			// 強制終了時はOutInitの処理へ.
			if(true == forceClose_) {
				step_ = eStep.OutInit;
			}
			// ボタンが押されたら次のステップへ.
			else if(selectButton_ != eButtonLocalId.None) {
				step_ = eStep.OutInit;
			}
			break;
		// Hides the list panel and creates the make child for selectItemNum_.
		case eStep.MakeEquipInit:
			// 武器作成オブジェクトを表示をOFF.
			setManageObjectVisible((int)eUiObject.Main, false);

			// 武器作成処理初期化.
			makeEquipInit();

			// 次のステップへ.
			step_ = eStep.MakeEquip;
			break;
		// Polls the child with IsClose each frame; the cast assumes the child answers with a bool.
		// After a make, a forced close goes to NetInit if anything was made, so the batch request
		// is still sent; otherwise it goes to End, or the list is shown again and In is
		// re-entered.
		case eStep.MakeEquip:
			// 武器作成オブジェクトの処理が終了したかどうかチェック.
			if(false == (bool)objectEquipMake_.messageCallback(screenPub.eSendMessage.IsClose, null)) {
				break;
			}

			// 武器作成処理終了.
			makeEquipEnd();

			// 選択したアイテムの番号リセット.
			selectItemNum_ = -1;
			selectButton_ = eButtonLocalId.None;

			// 強制終了時はEndの処理へ.
			if(true == forceClose_) {
				// 武器を作った場合は通信処理へ.
				if(true == isMaked_) {
					step_ = eStep.NetInit;
				}
				else {
					step_ = eStep.End;
				}
			}
			// それ以外は武器作成オブジェクトを表示して次のステップへ.
			else {
				// 武器作成オブジェクトの表示をON.
				setManageObjectVisible((int)eUiObject.Main, true);

				// ヘルプメッセージを設定.
				sendMessageScreen(screenMyPage.eReceiveMessage.HelpMessage, getMessage(mypageMessage.ELabels.PUB_EQUIP_MAKE_SELECT_GUIDE));

				// 画面開始時のアニメーションを再生.
				playInAnimation();

				// 次のステップへ.
				step_ = eStep.In;
			}
			break;
		case eStep.OutInit:
			// 画面終了時のアニメーションを再生.
			playOutAnimation();

			// 次のステップへ.
			step_ = eStep.Out;
			break;
		// Branch order matters. A pending selection wins over the made flag, so an item press goes
		// to the make step, while a Back press after making reaches NetInit.
		case eStep.Out:
			// アニメーションが終わったかどうかチェック
			if(isEndAnimation() == false) {
				break;
			}

			// 作成中チェック
			if(isMaking() == true) {
				// 次のステップへ.
				step_ = eStep.MakeEquipInit;
			}
			// 作成した場合は通信
			else if(true == isMaked_) {
				// 次のステップへ.
				step_ = eStep.NetInit;
			}
			// 強制終了時はEndの処理へ.
			else if(true == forceClose_) {
				// 次のステップへ.
				step_ = eStep.End;
			}
			// カテゴリを武器屋にセット.
			else {
				// Reached only by a Back press with nothing made and no forced close; it switches
				// the pub screen to the craftsman category.
				sendMessageScreen(screenPub.eReceiveMessage.ChangeCategory, screenPub.eCategory.Craftsman);

				// 次のステップへ.
				step_ = eStep.End;
			}
			break;
		// Builds and starts the batch request for everything made this visit.
		case eStep.NetInit:
			// 通信初期化処理.
			networkInitialize();

			// 次のステップへ.
			step_ = eStep.NetWait;
			break;
		// Waits for the request to finish, then hides the indicator shown in networkInitialize.
		case eStep.NetWait:
			// 完了待ち.
			if(false == netMakeEquipments_.isEnd()) {
				break;
			}
			GameManager.getScreenResident().getIndicator().setDisp(false);

			// エラーが起きた場合とキャンセルされた場合.
			if(true == netMakeEquipments_.isError() || true == netMakeEquipments_.isCanceled()) {
				// アイテムリストをオリジナルに戻す.
				sendMessageScreen(screenMyPage.eReceiveMessage.SetItemList, itemListBackup_);

				// 自分の魂をオリジナルに戻す.
				sendMessageScreen(screenMyPage.eReceiveMessage.SetParameterHawk, hawkSpritBackup_);

				// カテゴリを武器屋にセット.
				if(false == forceClose_) {
					// Skipped on a forced close.
					sendMessageScreen(screenPub.eReceiveMessage.ChangeCategory, screenPub.eCategory.Craftsman);
				}

				// 次のステップへ.
				step_ = eStep.End;
			}
			else {
				// 終了処理.
				networkEnd();

				// カテゴリを武器屋にセット.
				if(false == forceClose_) {
					// As in the error branch, the category change is skipped on a forced close.
					sendMessageScreen(screenPub.eReceiveMessage.ChangeCategory, screenPub.eCategory.Craftsman);
				}

				// 次のステップへ.
				step_ = eStep.End;
			}
			break;
		// End is terminal; messageCallback reports IsClose as true only in this step.
		case eStep.End:
			break;
		case eStep.NetError:
			break;
		// Stays in ItemOver until the warning dialog yields a result.
		case eStep.ItemOver:
			step_ = ErrorDialogProc();
			break;
		}

		// スクロール更新.
		scrollControll_.Update();
	}
	#endregion

	/// <summary>
	/// ScrollControll takes this object as its data source and calls back into the interface
	/// members below.
	/// </summary>
	private void setupEquipList()
	{
		// リストアイテムセットアップ.
		scrollControll_.Setup(this);
	}

	#region 武器作成処理
	/// <summary> 武器作成初期化.
	/// </summary>
	private void makeEquipInit()
	{
		// The held count for the chosen recipe is passed to the child along with the current
		// totals and the item list.
		int num = getEquipPossessionNum(pigData_.smithy.equipList[selectItemNum_].equip_id);

		// 武器作成オブジェクト生成.
		objectEquipMake_ = new objectPubEquipmentMake(
			equipNum_,
			equipMax_,
			num,
			pigData_.smithy.equipList[selectItemNum_],
			itemList_
		);

		// 武器作成オブジェクト管理に登録.
		objectEquipMakeId_ = addObject(objectEquipMake_, getRootGameObject());
		initializeImmediate(objectEquipMakeId_);
	}
	/// <summary> 武器作成終了.
	/// </summary>
	private void makeEquipEnd()
	{
		// 作製数取得.
		int makeNumber = objectEquipMake_.getMakedNumber();

		// 作製が行なわれた場合.
		if(0 < makeNumber) {
			// 武器作製処理.
			addMakedEquipment(pigData_.smithy.equipList[selectItemNum_].equip_id, makeNumber);
			// Set only when at least one item was made; a zero result leaves all counts untouched.
			isMaked_ = true;
		}

		// 武器作成終了.
		objectEquipMake_.requestDead();
		// Cleared after requestDead so that release and messageCallback no longer treat a child as
		// present.
		objectEquipMake_ = null;
		objectEquipMakeId_ = 0;
	}

	/// <summary> 武器情報の更新
	/// </summary>
	private void addMakedEquipment(ulong equipId, int makeNum)
	{
		// As in initialize, true means an existing record was found.
		bool isNotSame = false;
		int num = makeNum;

		// アイテム情報リストに登録.
		for(int equipNum = 0; equipNum < equipPossessionDataList_.Count; equipNum++) {
			// IDが違えば無視.
			if(equipId != equipPossessionDataList_[equipNum].EquipmentId) {
				continue;
			}
			num += equipPossessionDataList_[equipNum].Num;

			// 見つかったら個数を足して終了.
			equipPossessionDataList_[equipNum].Num += makeNum;
			equipPossessionDataList_[equipNum].MakeNum += makeNum;
			isNotSame = true;
			break;
		}

		// IDが存在しなかったら.
		if(isNotSame == false) {
			// An id with no owned record gets one whose Num and MakeNum both equal makeNum.
			EquipPossessionData data = new EquipPossessionData();
			data.EquipmentId = equipId;
			data.Num = makeNum;
			data.MakeNum = makeNum;

			// アイテム数登録.
			equipPossessionDataList_.Add(data);
		}

		// 所持武器数を更新
		equipNum_ += makeNum;

		// 使用した素材の情報を更新
		for(int j = 0 ; j < itemList_.Count ; ++j) {
			// For each held item, subtracts cost times makeNum of the matching recipe material;
			// for example, a cost of 3 with makeNum 2 removes 6. Items not in the recipe are left
			// unchanged.
			foreach(var itemInfo in pigData_.smithy.equipList[selectItemNum_].materials) {
				// 使用したアイテムであるかチェック
				if(itemList_[j].item_id != itemInfo.item_id) {
					continue;
				}
				
				// 素材を減らす
				itemList_[j].amount -= (itemInfo.cost * makeNum);
				break;
			}
		}

		// 制作の可否をチェックして更新
		bool isMakeable = CheckMakeEquip(selectItemNum_);
		makeEquipPossessionDataList_[selectItemNum_].MakeFlag = isMakeable;
		updateMakeEquip();

		// 表示更新
		scrollControll_.Refresh();
		// Refreshes the held-count text with the same over-color rule as initialize.
		getManageGameObject((int)eUiObject.TextEquipNum).GetComponent<UILabel>().text = ((equipNum_ > equipMax_) ? EQUIP_OVER_COLOR + equipNum_ : string.Empty + equipNum_);
	}
	#endregion

	#region 通信
	/// <summary> 通信初期化.
	/// </summary>
	private void networkInitialize()
	{
		// 武器作製数リスト.
		List<INetReqBases_makeEquipments.CMakeEquip> makeEquipList = new List<INetReqBases_makeEquipments.CMakeEquip>();

		// アイテム作製数セットアップ.
		for(int i = 0; i < equipPossessionDataList_.Count; i++) {
			// 作製数が0だったら無視.
			if(0 == equipPossessionDataList_[i].MakeNum) {
				// Only records with MakeNum above 0 are sent, so the request lists each made
				// equipment id once with its total for the visit.
				continue;
			}

			INetReqBases_makeEquipments.CMakeEquip makeEquip = new INetReqBases_makeEquipments.CMakeEquip();
			makeEquip.equip_id = equipPossessionDataList_[i].EquipmentId;
			makeEquip.add_amount = equipPossessionDataList_[i].MakeNum;
			makeEquipList.Add(makeEquip);
		}

		// インジケーター.
		GameManager.getScreenResident().getIndicator().setDisp(true);

		// 武器複数作製の通信.
		netMakeEquipments_ = new INetReqBases_makeEquipments(makeEquipList);
	}

	/// <summary> 通信終了.
	/// </summary>
	private void networkEnd()
	{
		// 所持装備リストを更新.
		List<INetReqMypages_getAsyncMypageData.SEquip> newEquipList = netMakeEquipments_._data.equipments;
		object objEquipList = sendMessageScreen(screenMyPage.eReceiveMessage.GetEquipmentList);
		Dictionary<long, INetReqMypages_getAsyncMypageData.SEquip> dictEquipList = (Dictionary<long, INetReqMypages_getAsyncMypageData.SEquip>)objEquipList;
		// Adds each returned equipment to the screen's dictionary keyed by equip_seq_id;
		// Dictionary.Add throws if a key is already present.
		foreach(var newEquipment in newEquipList) {
			dictEquipList.Add(newEquipment.equip_seq_id, newEquipment);
		}

		// 自分の魂をセット.
		sendMessageScreen(screenMyPage.eReceiveMessage.SetParameterHawk, netMakeEquipments_._data.hawk_soul);
	}
	#endregion

	#region UTILITY
	/// <summary> アイテムの所持数を取得.
	/// </summary>
	private int getEquipPossessionNum(ulong equipId)
	{
		// Linear search by equipment id; an id that is not held gives 0.
		for(int i = 0; i < equipPossessionDataList_.Count; i++) {
			if(equipId != equipPossessionDataList_[i].EquipmentId) {
				continue;
			}
			return equipPossessionDataList_[i].Num;
		}

		// 所持IDが存在しなかったら0を返却.
		return 0;
	}

	/// <summary> 既に強化中かどうか取得.
	/// </summary>
	private bool isMaking()
	{
		// Any selection index of 0 or more counts as a make in progress.
		if(0 <= selectItemNum_) {
			return true;
		}
		return false;
	}

	/// <summary> 表示アニメーション再生.
	/// </summary>
	private void	playInAnimation()
	{
		// Both parts play their in clips; isEndAnimation waits on both.
		getManageGameObject((int)eUiObject.AnimPlate).animation.Play("ui_13_bh_title_in");
		getManageGameObject((int)eUiObject.AnimParts).animation.Play("ui_13_bh_parts_in");
	}

	/// <summary> 表示アニメーション停止.
	/// </summary>
	private void	playOutAnimation()
	{
		getManageGameObject((int)eUiObject.AnimPlate).animation.Play("ui_13_bh_title_out");
		getManageGameObject((int)eUiObject.AnimParts).animation.Play("ui_13_bh_parts_out");
	}

	/// <summary> 表示アニメーションが終了してるか取得.
	/// </summary>
	private bool	isEndAnimation()
	{
		// Both animations must have stopped; either one still playing keeps the caller waiting.
		if(getManageGameObject((int)eUiObject.AnimPlate).animation.isPlaying) {
			return false;
		}
		if(getManageGameObject((int)eUiObject.AnimParts).animation.isPlaying) {
			return false;
		}
		return true;
	}

	/// <summary> メッセージ取得
	/// </summary>
	private string getMessage(mypageMessage.ELabels label)
	{
		return SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, ( int )label);
	}

	/// <summary> フォーマットメッセージ取得
	/// </summary>
	private string getFormatMessage(mypageMessage.ELabels label, params object[] args)
	{
		return SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, ( int )label, args);
	}

	/// <summary> 武器名を取得
	/// </summary>
	/// <param name="equipId">武器ID.</param>
	private string getEquipmentName(ulong equipId)
	{
		return GameManager.getEquipName(equipId);
	}

	/// <summary> 武器の説明文を取得
	/// </summary>
	/// <param name="equipId">武器ID.</param>
	private string getEquipmentDescription(ulong equipId)
	{
		return GameManager.getEquipDescription(equipId);
	}
	private string getEquipmentDescription2(ulong equipId) {
		return GameManager.getEquipSacredDescription(equipId);
	}
	#endregion

	#region メッセージ関数
	/// <summary>
	/// ボタンメッセージ.
	/// </summary>
	public override bool sendButtonMessage(InputReceiveParam pParam)
	{
		// Button presses are taken only in Select; in any other step they go to the base class.
		if(eStep.Select == step_) {
			// UIの場合.
			if(pParam.iId_ == 6) {
				// Presses with id 6 carry an eButtonLocalId. An Item press also stores its user
				// value, which SetupScrollItem set to the equipList index.
				switch((eButtonLocalId)pParam.iLocalId_) {
				case eButtonLocalId.Back:
					selectButton_ = (eButtonLocalId)pParam.iLocalId_;
					GameManager.playSe(GameManager.eSeType.SeType_Cancel);
					return true;
				case eButtonLocalId.Item:
					// ボタンが押されたらそのボタンを保存.
					selectButton_ = (eButtonLocalId)pParam.iLocalId_;
					selectItemNum_ = pParam.iUserValue_;
					GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
					return true;
				}
			}
			else if( pParam.iId_ == 1 ) {
				// Presses with id 1 carry a system local id; the system Back is treated like this
				// screen's Back button.
				switch( ( eButtonSystemLocalId )pParam.iLocalId_ ) {
				case eButtonSystemLocalId.Back:
					// ボタンが押されたらそのボタンを保存.
					selectButton_ = eButtonLocalId.Back;
					GameManager.playSe(GameManager.eSeType.SeType_Cancel);
					return true;
				}
			}
		}
		return base.sendButtonMessage(pParam);
	}

	/// <summary>
	/// コールバック.
	/// 他のオブジェクトから呼ばれる.
	/// </summary>
	public override object messageCallback(object message, object[] args)
	{
		// Close sets forceClose_ and forwards the message to any open make child; IsClose reports
		// whether End has been reached.
		if(message is screenPub.eSendMessage) {
			switch((screenPub.eSendMessage)message) {
			case screenPub.eSendMessage.Close:
				forceClose_ = true;
				if(objectEquipMake_ != null) {
					// 武器作成で問題が無かったら通信処理を行なった結果で後処理を行なうので.
					// 強制終了のメッセージを武器作成に送りヘルプ表示を消す.
					sendMessageObject(objectEquipMakeId_, message, args);
				}
				return null;
			case screenPub.eSendMessage.IsClose:
				return (step_ == eStep.End);
			}
		}
		// Other messages go to the warning dialog first. A non-null reply from it is returned;
		// otherwise the base class handles the message.
		if( m_WarningDialog != null ) {
			object	ret		= m_WarningDialog.messageCallback( message, args );
			if( ret != null ) {
				return	ret;
			}
		}

		return base.messageCallback(message, args);
	}
	#endregion

	/// <summary>
	/// 開放処理.
	/// </summary>
	public override void release()
	{
		// スクロールコントロールが存在したら
		if( scrollControll_ != null ) {
			// スクロールコントロール開放.
			scrollControll_.Release();
			scrollControll_ = null;
		}

		// Kills a make child that is still open when this object is released.
		if( objectEquipMake_ != null ) {
			objectEquipMake_.requestDead();
			objectEquipMake_ = null;
		}

		// 料理人はデミクァスにの表示管理.
		setManageObjectVisible((int)eUiObject.TextCock, true);
		// Shows the TextCock label hidden in initialize and hides the main panel.
		setManageObjectVisible((int)eUiObject.Main, false);

		// 開放.
		base.release();
	}

	#region プライベート関数
	// 所持アイテムオーバーの警告ダイアログを生成
	private bool isItemOver()
	{
		// The dialog is registered before Create. If Create fails, it is killed and the field is
		// cleared so that messageCallback and ErrorDialogProc skip it.
		m_WarningDialog = new objectWarningDialog();
		addObject( m_WarningDialog, string.Empty );
		m_WarningDialog.Init( 4, getScreenId() );
		if( m_WarningDialog.Create() == true ) {
			return true;
		}
		m_WarningDialog.requestDead();
		m_WarningDialog = null;
		return false;
	}
	// 警告ダイアログの結果に応じて次の進行を変える
	private eStep ErrorDialogProc()
	{
		// 結果が無ければ現在のステップのまま
		eStep	next	= step_;

		// With no dialog or no matching result, the current step is returned, so ItemOver keeps
		// polling.
		if( m_WarningDialog != null ) {
			// 結果を取得
			switch( m_WarningDialog.GetResult() ) {
			// 戻る
			case objectWarningDialog.eResult.Back:
				// Back and GoHome both log and return to Select; the other results change the
				// category and end.
				DebugLog.PrintError( "param error" );
				next = eStep.Select;
				break;
			// ホームを開く
			case objectWarningDialog.eResult.GoHome:
				DebugLog.PrintError( "param error" );
				next = eStep.Select;
				break;
			// アイテムを開く
			case objectWarningDialog.eResult.GoItem:
				// アイテムカテゴリに移動
				sendMessageScreen( screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Pub, 3 );
				next = eStep.End;
				break;
			// 準備を開く
			case objectWarningDialog.eResult.GoPub:
				// 準備カテゴリに移動
				sendMessageScreen( screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Pub );
				next = eStep.End;
				break;
			// ショップを開く
			case objectWarningDialog.eResult.GoShop:
				// ショップカテゴリに移動
				sendMessageScreen( screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Shop );
				next = eStep.End;
				break;
			// ユニットを開く
			case objectWarningDialog.eResult.GoUnit:
				// ユニットカテゴリに移動
				sendMessageScreen( screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Unit );
				next = eStep.End;
				break;
			}
		}
		return	next;
	}
	#endregion


	#region スクロールインターフェイス実装
	public GameObject scrollItemBase {
		get { return getManageGameObject((int)eUiObject.ItemObject); }
	}
	public UIWidget scrollVisibleWidget {
		get { return getManageGameObject((int)eUiObject.ChoiceArea).GetComponent<UIWidget>(); }
	}
	public int scrollItemCount {
		// One scroll entry per smithy equipList entry.
		get { return pigData_.smithy.equipList.Count; }
	}
	public float scrollCellHeight {
		// Row height is taken from the item template's BoxCollider y size.
		get { return getManageGameObject((int)eUiObject.ItemObject).GetComponent<BoxCollider>().size.y; }
	}	
	public int CreateScrollItem()
	{
		// The new board's index equals its position in makeEquipDataList_; for example, the fourth
		// call returns 3 and uses the name Item_03.
		int indexNo = makeEquipDataList_.Count;		// リストアイテムがインデックスになる.
		MakeEquipData makedata = new MakeEquipData();
		makedata.Obj = new Base2DObject();
		makedata.Obj = getManageObject((int)eUiObject.ItemObject, "Item_" + indexNo.ToString("00"));
		this.initializeImmediate(addObject(makedata.Obj, makedata.Obj.getRootGameObject()));
		makedata.Obj.setupManageObjects(szUiItemObject);

		makedata.ResourceId = 0;
		// Boards start hidden until SetupScrollItem fills them.
		makedata.Obj.setActiveFlag(false);

		GameObject goTopIcon = makedata.Obj.getManageGameObject((int)eUiItemObject.Icon);
		UIWidget widget = goTopIcon.GetComponent<UIWidget>();

		UnitIcon unitIcon = new UnitIcon();
		unitIcon.parentObject = goTopIcon;
		addObject(unitIcon, string.Empty);
		unitIcon.SetCategory(DataList.eCategory.Equip, false);
		unitIcon.SetAppend(DataList.eAppendType.None);
		unitIcon.SetFilter(DataList.eFilter.None);
		unitIcon.SetMark(DataList.eMarkType.None);
		unitIcon.SetUpperText(string.Empty);
		unitIcon.SetUnderText(string.Empty);
		unitIcon.SetNewText(string.Empty);
		// The icon is scaled to the icon widget's width and height, reusing the width for z, and
		// drawn at the widget's depth.
		unitIcon.setScale(new Vector3((float)widget.width, (float)widget.height, (float)widget.width));
		unitIcon.setDepthVal(widget.depth);
		makedata.Icon = unitIcon;

		// 登録.
		makeEquipDataList_.Add(makedata);
		return indexNo;
	}

	public void SetupScrollItem(int board, int index, Vector3 pos)
	{
		// board picks the pooled object and index picks the equipList entry to show. The index is
		// stored in the button so that an Item press reports it back as selectItemNum_, and held
		// counts above 99 display as 99.
		MakeEquipData makedata = makeEquipDataList_[board];

		// ローカル座標で座標セット.
		makedata.Obj.getGameObject().transform.localPosition = pos;

		// 装備データ取得
		List<INetReqBases_powerUp.SSmithyEquip> equipList = pigData_.smithy.equipList;

			// インデックスをセット.
		makedata.Obj.getGameObject().GetComponent<UIButtonMessage>().SetValue(index);

			// 武器名テキスト生成.
		makedata.Obj.getManageGameObject((int)eUiItemObject.EquipmentName).GetComponent<UILabel>().text = getEquipmentName(equipList[index].equip_id);

		// 所持数テキストセット.
		makedata.Obj.getManageGameObject((int)eUiItemObject.PossessionNum).GetComponent<UILabel>().text = string.Empty + Mathf.Min(getEquipPossessionNum(equipList[index].equip_id), 99); ;

			// 武器説明テキスト生成.
		makedata.Obj.getManageGameObject((int)eUiItemObject.Descripsion).GetComponent<UILabel>().text = getEquipmentDescription(equipList[index].equip_id);
		// The second description uses the equipment's sacred description text.
		makedata.Obj.getManageGameObject((int)eUiItemObject.Descripsion2).GetComponent<UILabel>().text = getEquipmentDescription2(equipList[index].equip_id);

		// 画像をセット.
		string texPath = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_EquipPng, equipList[index].image_no);
		// Each setup requests a texture that UnsetScrollItem releases, so a board must be unset
		// before it is set up again, as RefreshScrollItem does.
		makedata.ResourceId = ResourceManager.requestLoadCache(texPath, EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE, false);
		makedata.Icon.SetTexture(makedata.ResourceId);
		makedata.Icon.SetRarity(equipList[index].rarity);
		// A true flag means a material or the hawk cost is short, and the icon is dimmed.
		if(makeEquipPossessionDataList_[index].MakeFlag) {
			makedata.Icon.SetFilter(DataList.eFilter.HalfBlack);
		}
		else {
			makedata.Icon.SetFilter(DataList.eFilter.None);
		}

		makedata.Obj.setActiveFlag(true);
	}

	public void RefreshScrollItem(int board, int index, Vector3 pos)
	{
		// Unsetting first releases the old texture handle before a new one is requested.
		UnsetScrollItem(board);
		SetupScrollItem(board, index, pos);
	}

	public void UnsetScrollItem(int board)
	{
		MakeEquipData makedata = makeEquipDataList_[board];
		// A 0 handle means no texture is loaded, so there is nothing to release.
		if(makedata.ResourceId != 0) {
			ResourceManager.release(makedata.ResourceId);
			makedata.ResourceId = 0;
		}
		makedata.Obj.setActiveFlag(false);
	}

	public void ReleaseScrollItem(int board)
	{
		// Releases the texture and kills the board and its icon. Each field is nulled, so a second
		// call does nothing further.
		MakeEquipData makedata = makeEquipDataList_[board];
		if(makedata.ResourceId != 0) {
			ResourceManager.release(makedata.ResourceId);
			makedata.ResourceId = 0;
		}
		if(makedata.Obj != null) {
			makedata.Obj.requestDead();
			makedata.Obj = null;
		}
		if(makedata.Icon != null) {
			makedata.Icon.requestDead();
			makedata.Icon = null;
		}
	}

	public void UpdateWidgetRect(Rect widgetRect)
	{
		// Resizes the hit area to the given rect, then fits its BoxCollider to the widget's
		// corners. The center is the midpoint of corners 0 and 2 and the size is their difference;
		// for example, corners (-100,-50) and (100,50) give center (0,0) and size (200,100).
		uiScrollView_.ResetPosition();
		GameObject scrollViewHit = getManageGameObject((int)eUiObject.ScrollViewHit);
		Utility.setWidgetRect(scrollViewHit, widgetRect);
		UIWidget scrollViewHitWidget = scrollViewHit.GetComponent<UIWidget>();
		BoxCollider scrollViewHitBoxCollider = scrollViewHit.GetComponent<BoxCollider>();
		Vector3[] array = scrollViewHitWidget.localCorners;
		scrollViewHitBoxCollider.center = Vector3.Lerp(array[0], array[2], 0.5f);
		scrollViewHitBoxCollider.size = array[2] - array[0];
		scrollViewHitWidget.autoResizeBoxCollider = true;
		scrollViewHitWidget.ResizeCollider();
	}
	#endregion

	/// <summary>
	/// Returns true when the recipe at index cannot be made, because some material's held amount is
	/// below its cost or the held hawk soul is below hawk_soul_cost. It also overwrites
	/// makeEquipInfo_, maxMaterial_ and the two material arrays.
	/// </summary>
	public bool CheckMakeEquip(int index)
	{
		bool isMake = false;

		// 魂数取得
		int possessionHawk = (int)sendMessageScreen(screenMyPage.eReceiveMessage.GetParameterHawk);

		makeEquipInfo_ = pigData_.smithy.equipList[index];

		// 素材数を取得
		maxMaterial_ = makeEquipInfo_.materials.Count;

		// 配列を初期化
		materialPossessionNumList_ = new int[maxMaterial_];
		isShortMaterialList_ = new bool[maxMaterial_];

		// 素材数を取得
		foreach(var itemInfo in itemList_) {
			for(int j = 0 ; j < maxMaterial_ ; ++j) {
				if(itemInfo.item_id != makeEquipInfo_.materials[j].item_id) {
					continue;
				}
				materialPossessionNumList_[j] = itemInfo.amount;
				break;
			}
		}

		// Stops at the first short material, and flags after it stay false. With an empty
		// materials list the loop never runs, and the result is false whatever the hawk cost. For
		// example, costs 3 and 5 with holdings 4 and 2 flag the second material and return true.
		for(int i = 0 ; i < maxMaterial_ ; ++i) {
			// 素材が不足しているか、魂が不足しているかチェック
			if((materialPossessionNumList_[i] < makeEquipInfo_.materials[i].cost)
			   || (makeEquipInfo_.hawk_soul_cost > possessionHawk)
			) {
				isShortMaterialList_[i] = true;
				isMake = true;
				break;
			}
			isShortMaterialList_[i] = false;
		}

		return isMake;
	}

	public void updateMakeEquip()
	{
		List<INetReqBases_powerUp.SSmithyEquip> equipList = pigData_.smithy.equipList;
		int maxEquip = 0;
		// A null equipList leaves makeEquipPossessionDataList_ as it was.
		if(null != equipList) {
			maxEquip = equipList.Count;

			// The array is recreated in full on each call, so the flags match the current item
			// list for every index.
			makeEquipPossessionDataList_ = new MakeEquipPossessionData[maxEquip];
			for(int i = 0 ; i < maxEquip ; i++) {
				makeEquipPossessionDataList_[i] = new MakeEquipPossessionData();
				bool isMake = CheckMakeEquip(i);
				makeEquipPossessionDataList_[i].MakeFlag = isMake;
			}
		}
	}
}
