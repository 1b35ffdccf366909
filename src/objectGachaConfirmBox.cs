/*
 * Drives the box gacha confirmation screen: it fetches the box contents for the current gacha,
 * loads pickup unit images, shows six rarity boxes with their remaining counts, and lets the
 * player move between a top menu, a stone-paid draw panel and paged medal-paid draw panels before
 * sending a draw request. update() runs a phase machine over m_Phase, while sendButtonMessage and
 * messageCallback only record a pressed button or a close request for update() to act on in a
 * later frame. State reaches the owning screens through sendMessageScreen, including a return flag
 * and box type that initialize() reads, so coming back from the result direction reopens the same
 * draw panel. The nested uiBox classes wrap the six box widgets, and uiNormalButton is a child
 * object that owns the scrolling medal panels and reports page changes back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Common;

/// <summary>
/// ガチャ確認画面
/// </summary>
public class objectGachaConfirmBox : Base2DObject
{
	#region クラス定義

	/// <summary>
	/// Each member's integer value is the index passed to getManageGameObject and getManageObject,
	/// and it must sit at the same position in szUiObjectName, so a new object has to be inserted
	/// into both lists at the same place or every later lookup shifts by one.
	/// </summary>
	private enum eUiObject
	{
		BoxGacha,								// 箱ガチャ:箱ガチャ
		TitleAnimation,							// 箱ガチャ:タイトル：アニメーション用
		TitleTextLabel,							// 箱ガチャ:タイトル：ラベル
		HelpButtonTextLabel,					// 箱ガチャ:状況説明：ラベル
		TokushoButtonTextLabel,					// 箱ガチャ:特商法表記：ラベル
		ButtonTop,								// 箱ガチャ:ボタン箱・全８種類
		ButtonRare,								// 箱ガチャ:ボタン箱・５～３まで
		ButtonRareFirst,						// 箱ガチャ:ボタン箱・５～３まで（初回）
		ButtonNormal,							// 箱ガチャ:ボタン箱・２以下のガチャ
		ButtonFound,							// 箱ガチャ:発見文字
		Box1,									// 箱ガチャ：箱1
		Box2,									// 箱ガチャ：箱2
		Box3,									// 箱ガチャ：箱3
		Box4,									// 箱ガチャ：箱4
		Box5,									// 箱ガチャ：箱5
		Box6,									// 箱ガチャ：箱6
		NumberPlate1,							// 箱ガチャ:残り枚数ボード左
		NumberPlate2,							// 箱ガチャ:残り枚数ボード中
		NumberPlate3,							// 箱ガチャ:残り枚数ボード右
		NumberPlate4,							// 箱ガチャ:残り枚数ボード左（2箱編成）
		NumberPlate5,							// 箱ガチャ:残り枚数ボード中（2箱編成）
		NumberPlate6,							// 箱ガチャ:残り枚数ボード右（2箱編成）
		/// <summary>
		/// Template buttons: createGachaTopButtonObj clones ButtonTopStar for the stone entry and
		/// ButtonTopMedal1 for every medal entry, then hides both templates, so all medal buttons
		/// on the top menu come from one prefab.
		/// </summary>
		ButtonTopStar,							// 箱ガチャ:ボタン：TOP：ダイヤガチャ
		ButtonTopMedal1,						// 箱ガチャ:ボタン：TOP：メダルガチャ1（同時にメダル2も兼任）
		TopButtonGrid,							// 箱ガチャ:ボタン配置
		HokeMessage,							// 箱ガチャ:封ムメッセージ
		LabelLimitDateTime,						// 箱ガチャ:各種リミットラベル
		ButtonBack,								// 箱ガチャ:ボタン箱・共通・もどる
		ButtonProbability,						// 箱ガチャ:ボタン箱・共通・てきぜん
		ButtonHelp,								// 箱ガチャ:ボタン箱・共通・じょうきょうせつめい
		ButtonTokusho,							// 箱ガチャ:ボタン箱・共通・とくしょうほう
		ButtonWebiewBox1,						// 箱ガチャ:ボタン箱・共通・箱１情報
		ButtonWebiewBox2,						// 箱ガチャ:ボタン箱・共通・箱２情報
		ButtonWebiewBox3,						// 箱ガチャ:ボタン箱・共通・箱３情報
		ButtonWebiewBox4,						// 箱ガチャ:ボタン箱・共通・箱４情報
		ButtonWebiewBox5,						// 箱ガチャ:ボタン箱・共通・箱５情報
		/// <summary>
		/// Read only when disp_type is Star5to3_Center; its local position then becomes the local
		/// position of BoxGachaContents, while any other layout puts the contents back at the
		/// origin.
		/// </summary>
		BoxGachaPosition,						// 箱ガチャ：描画位置座標
		BoxGachaContents,						// 箱ガチャ：箱ガチャ：配置中身
		/// <summary>
		/// ButtonStar01 and Count01 are the clone sources for every stone draw button and its cost
		/// label; ButtonStar02 and Count02 are switched off in initialize and are not cloned by
		/// this code.
		/// </summary>
		ButtonStar01,							// 箱ガチャ:ボタン箱・５～３まで・ボタン１（聖石）
		ButtonStar02,							// 箱ガチャ:ボタン箱・５～３まで・ボタン２（聖石）
		Count01,								// 箱ガチャ:ボタン箱・5～3・在庫数1
		Count02,								// 箱ガチャ:ボタン箱・5～3・在庫数2
		/// <summary>
		/// Parents of named anchor children; getRareButtonPosition and getStarCountPosition pick
		/// Star1Pos, Star2Pos or Star3Pos when there are one, two or three stone buttons
		/// respectively.
		/// </summary>
		Star1Pos,								// 箱ガチャ：ボタンゼロの場合の描画in座標
		Star2Pos,								// 箱ガチャ：ボタン１の場合の描画in座標
		Star3Pos,								// 箱ガチャ：ボタン３の場合の描画in座標

		Max,									// 総数
	};

	/// <summary>
	/// Names looked up by setupManageObjects; entry i is the scene object that eUiObject value i
	/// refers to, so the order here is part of the contract with the enum above.
	/// </summary>
	private static readonly string[] szUiObjectName = new string[]{
		"Box_gacha",							// 箱ガチャ:箱ガチャ
		"Box_title_plate",						// 箱ガチャ:タイトル：アニメーション用
		"Box_title_plate_text",					// 箱ガチャ:タイトル：ラベル
		"button-help_label",					// 箱ガチャ:状況説明：ラベル
		"button-tokusho_label",					// 箱ガチャ:特商法表記：ラベル
		"Box_button_window_home",				// 箱ガチャ:ボタン箱・全８種類
		"Box_wanted_button_window_star",		// 箱ガチャ:ボタン箱・５～３まで
		"Box_wanted_button_window_star_first",	// 箱ガチャ:ボタン箱・５～３まで（初回）
		"Box_wanted_button_window",				// 箱ガチャ:ボタン箱・２以下のガチャ
		"button_found",							// 箱ガチャ:発見文字
		"Box_01",								// 箱ガチャ：箱1
		"Box_02",								// 箱ガチャ：箱2
		"Box_03",								// 箱ガチャ：箱3
		"Box_04",								// 箱ガチャ：箱4
		"Box_05",								// 箱ガチャ：箱5
		"Box_06",								// 箱ガチャ：箱6
		"numbera_plate_01",						// 箱ガチャ:残り枚数ボード左
		"numbera_plate_02",						// 箱ガチャ:残り枚数ボード中
		"numbera_plate_03",						// 箱ガチャ:残り枚数ボード右
		"numbera_plate_04",						// 箱ガチャ:残り枚数ボード左2
		"numbera_plate_05",						// 箱ガチャ:残り枚数ボード中2
		"numbera_plate_06",						// 箱ガチャ:残り枚数ボード右2
		"button_star",							// 箱ガチャ:ボタン：TOP：ダイヤガチャ
		"button_medal_01",						// 箱ガチャ:ボタン：TOP：メダルガチャ
		"UI_grid",								// 箱ガチャ:ボタン配置
		"MessageLabel",							// 箱ガチャ:封ムメッセージ
		"Label",								// 箱ガチャ:各種リミットラベル
		"Box_title_button",						// 箱ガチャ:ボタン箱・共通・もどる
		"Box_title_button_02",					// 箱ガチャ:ボタン箱・共通・てきぜん
		"button-help_Box",						// 箱ガチャ:ボタン箱・共通・じょうきょうせつめい
		"button-tokusho_Box",					// 箱ガチャ:ボタン箱・共通・とくしょうほう
		"Web_view_button_01",					// 箱ガチャ:ボタン箱・共通・箱１情報
		"Web_view_button_02",					// 箱ガチャ:ボタン箱・共通・箱２情報
		"Web_view_button_03",					// 箱ガチャ:ボタン箱・共通・箱３情報
		"Web_view_button_04",					// 箱ガチャ:ボタン箱・共通・箱４情報
		"Web_view_button_05",					// 箱ガチャ:ボタン箱・共通・箱５情報
		"position_date",						// 箱ガチャ：描画位置配置
		"Box_gacha_contents",					// 箱ガチャ：箱ガチャ：配置中身
		"wanted_button_star_01",				// 箱ガチャ:ボタン箱・５～３まで・ボタン１（聖石）
		"wanted_button_star_02",				// 箱ガチャ:ボタン箱・５～３まで・ボタン２（聖石）
		"Count_01",								// 箱ガチャ:ボタン箱・5～3・在庫数1
		"Count_02",								// 箱ガチャ:ボタン箱・5～3・在庫数2
		"window_star_1_pos",					// 箱ガチャ：ボタンゼロの場合の描画配置
		"window_star_pos",						// 箱ガチャ：ボタン１の場合の描画配置
		"window_star_first_pos",				// 箱ガチャ：ボタン３の場合の描画配置
	};

	/// <summary>
	/// Each value indexes szUiAnimName, whose entry is the clip name handed to Animation.Play on
	/// the matching object.
	/// </summary>
	private enum eUiAnim
	{
		TitleIn,								// タイトルアニメーション：イン
		TitleOut,								// タイトルアニメーション：アウト
		ButtonTopIn,							// 全ガチャボタンアニメーション：イン
		ButtonTopOut,							// 全ガチャボタンアニメーション：アウト
		ButtonRareIn,							// ダイヤガチャボタンアニメーション：イン
		ButtonRareOut,							// ダイヤガチャボタンアニメーション：アウト
		ButtonRareFirstIn,						// 初回限定ガチャ：ボタン（星２つ）アニメーション：イン
		ButtonRareFirstOut,						// 初回限定ガチャ：ボタン（星３つ）アニメーション：アウト
		BoxGachaIn,								// 箱ガチャアニメーション：イン
		BoxGachaOut,							// 箱ガチャアニメーション：アウト
	};

	private static readonly string[] szUiAnimName = new string[]{
		"UI_12_plate_in",							// タイトルアニメーション：イン
		"UI_12_plate_out",							// タイトルアニメーション：アウト
		"ui_12_Box_button_window_in",				// 全ガチャボタンアニメーション：イン
		"ui_12_Box_button_window_out",				// 全ガチャボタンアニメーション：アウト
		"ui_12_Box_wanted_button_window_star_in",	// ダイヤガチャボタンアニメーション：イン
		"ui_12_Box_wanted_button_window_star_out",	// ダイヤガチャボタンアニメーション：アウト
		"ui_12_Box_wanted_button_window_star_first_in",	// 初回限定ガチャ：ボタン（星２つ）アニメーション：イン
		"ui_12_Box_wanted_button_window_star_first_out",// 初回限定ガチャ：ボタン（星３つ）アニメーション：アウト
		"ui_12_Boxgacha_fade_in",					// 箱ガチャアニメーション：イン
		"ui_12_Boxgacha_fade_out",					// 箱ガチャアニメーション：アウト
	};

	/// <summary>
	/// Besides naming the returned panel, the numeric value doubles as m_boxType: 0 means the stone
	/// panel and 1 to 3 mean medal pages 0 to 2, so a page is recovered by subtracting Normal1, as
	/// getGachaTopButtonInfoFromBoxType does.
	/// </summary>
	public enum eReturnType
	{
		Rare,									// レアガチャ（ダイヤ）
		Normal1,								// 普通ガチャ（メダル：左）
		Normal2,								// 普通ガチャ（メダル：中央）
		Normal3,								// 普通ガチャ（メダル：右）
	};
	#endregion	// クラス定義

	#region ローカル変数
	//--------------------------------------------------------
	// 制御フラグ
	//--------------------------------------------------------
	private ePhase m_Phase;												// 自身の制御フェイズ

	/// <summary>
	/// Written by sendButtonMessage and cleared by update; while it holds anything other than None,
	/// further Gacha button presses are ignored, which stops a second tap from starting another
	/// transition before the first is handled.
	/// </summary>
	private eButtonLocalId m_SelectButton;								// 選択したボタン
	/// <summary>
	/// The pressed button's user value, equal to GachaButtonInfo.id, so getGachaButtonInfo can tell
	/// apart stone buttons that all arrive with the same local id.
	/// </summary>
	private int m_SelectButtonId = -1;									// 選択したボタンのid
	//--------------------------------------------------------
	// ガチャ情報
	//--------------------------------------------------------
	private eMode m_mode;												// 現在のガチャの状態（トップ、レア、ノーマル）
	/// <summary>
	/// Page of the medal panel to center on when the normal panel plays in; set from the top
	/// button's mPage or, on a return, from the eReturnType value.
	/// </summary>
	private int m_page;													// ノーマル選択時：現在の選択中のページ番号

	/// <summary>
	/// 0 for the stone panel or the medal page plus one; it decides which boxes setUiBoxToneDown
	/// greys out and which eReturnType is handed to the owner after a medal draw.
	/// </summary>
	private int m_boxType;												// 現在の箱タイプ
	/// <summary>
	/// Raw disp_type from the box data; Star5to3_Center shows three boxes and three plates, and
	/// every other value shows all six.
	/// </summary>
	private int m_boxPositionType;										// 現在の描画位置タイプ
	
	/// <summary>
	/// 1, 2 or 3, set in the waiting phases and appended to the web view path in BoxWebViewInit.
	/// </summary>
	private int m_selectWebViewBox;										// 選択した箱１～５いずれか
	//--------------------------------------------------------
	// 復帰フラグ
	//--------------------------------------------------------
	private bool m_resultReturnFlag;									// 復帰フラグ
	/// <summary>
	/// release() shows the parameter plate again only while this is true; a successful draw clears
	/// it so the plate stays hidden during the hand-off to the result direction.
	/// </summary>
	private bool m_releaseCockpitActiveFlag;							// パラメータプレートのアクティブに戻す

	/// <summary>
	/// User value of the pressed top-menu button, matched against GachaTopButtonInfo.mId when
	/// RunWait handles BtnNormal1.
	/// </summary>
	private int m_gachaTopSelectButtonId;								// ガチャトップのボタン選択値保持
	/// <summary>
	/// Set by the Close message; each waiting phase then jumps to OutInit, and OutWait goes
	/// straight to End without sending any category change.
	/// </summary>
	private bool m_bForceClose;											// ガチャ終了要求
	//--------------------------------------------------------
	// 箱ガチャ情報
	//--------------------------------------------------------
	private INetReqMypages_getAsyncMypageData.CGachaInfo m_GachaInfo;	// ガチャ詳細情報
	/// <summary>
	/// Kept for the object's lifetime; after a successful step-up its _data is replaced by the
	/// returned box data, so every later lookup in this class reads the new contents.
	/// </summary>
	private INetReqGachaes_getBoxGachaData m_netBoxGachaData;			// 箱ガチャ情報
	/// <summary>
	/// Holds six entries after createBoxGachaInfoList: index 0 is rarity six and index 5 is rarity
	/// one; a rarity missing from the data keeps a default entry so the indexes never move.
	/// </summary>
	private List<BoxGachaInfo> m_boxGachaInfoList;						// 表示用の箱ガチャ情報

	/// <summary>
	/// Display data for one box, copied from one rare_list entry.
	/// </summary>
	private class BoxGachaInfo										// 表示用の箱ガチャ情報
	{
		public ulong mBestUid = 0;									// ピックアップユニットUID
		/// <summary>
		/// -1 means no image is requested; only the three highest rarities get a number.
		/// </summary>
		public int mImageNo = -1;									// ピックアップユニット画像番号
		/// <summary>
		/// Resource id returned by the texture request, or 0 when nothing was requested; 0 makes
		/// setBoxCharaTexture leave that box's image alone.
		/// </summary>
		public uint mTexId = 0;										// ピックアップユニット：アイコンテクスチャID
		public int mAmount = 0;										// 個数
		public int mAmountMax = 0;									// 個数（最大値）
	};

	/// <summary>
	/// Parameters of one draw button: stone entries come one per stone_list item, and medal entries
	/// come in pairs per medal, position 0 for a single draw and position 1 for a multi draw.
	/// </summary>
	private class GachaButtonInfo									// ボタンメダル情報
	{
		public eButtonLocalId mButtonLocalId = eButtonLocalId.None;	// ボタンのローカルID
		/// <summary>
		/// Numbered across the whole list, stone entries first, and set as the clicked button's
		/// user value.
		/// </summary>
		public int id;												// 連番ID
		public int count;											// 回数
		/// <summary>
		/// Total cost of the draw (count times the unit cost for medals); stone draws compare it
		/// with the current stone total before sending the request.
		/// </summary>
		public int cost;											// 所持個数
		/// <summary>
		/// 1 shows tag_01 and 2 shows tag_02 on the button; medal entries are always built with 0.
		/// </summary>
		public int sale_state = 0;									// セール状態
		/// <summary>
		/// Consume uid sent with the medal draw request; stone entries leave it at 0.
		/// </summary>
		public long uid;											// ユニークID
		/// <summary>
		/// Read for medal buttons: false disables the button through
		/// uiNormalButton.setButtonLabelAmount.
		/// </summary>
		public bool validFlag = false;								// 有効フラグ
		public eCostType costType = eCostType.None;					// 消費コスト
		/// <summary>
		/// Stone entries use their stone_list index and medal entries 0 or 1; lookups by cost type
		/// and position depend on this numbering.
		/// </summary>
		public int position;										// ポジション
	};
	private List<GachaButtonInfo> m_gachaButtonInfoList;			// ボタンメダル情報

	/// <summary>
	/// One entry per top-menu button: the stone entry first when stones are offered, then one per
	/// medal.
	/// </summary>
	private class GachaTopButtonInfo								// TOP画面：ボタン情報
	{
		public GachaTopButtonInfo()
		{
			mObj = null;
			mUid = 0;
			mId = -1;
			mCostType = eCostType.None;
			mPage = -1;
		}
		public Base2DObject mObj;									// オブジェクト
		public long mUid;											// ユニークID
		public int mId;												// ID
		public eCostType mCostType;									// 消費コスト
		/// <summary>
		/// Medal entries receive pages 0, 1, 2 in sorted order; the stone entry keeps -1.
		/// </summary>
		public int mPage;											// ノーマルガチャ参照：ページ番号
	};
	/// <summary>
	/// Rebuilt by createGachaTopButtonInfoList; the ids in it are assigned before sorting, so mId
	/// follows the server's order rather than the screen order.
	/// </summary>
	private List<GachaTopButtonInfo> m_gachaTopButtonInfoList = new List<GachaTopButtonInfo>();				// TOP画面：ボタン情報
	/// <summary>
	/// One entry per stone GachaButtonInfo, holding the cloned button and its cost label.
	/// </summary>
	private List<GachaRareButtonInfo> m_gachaRareButtonInfoList = new List<GachaRareButtonInfo>();			// レアガチャ用情報
	/// <summary>
	/// One page per medal, handed to uiNormalButton.initPanel, which keeps this same list instance.
	/// </summary>
	private List<uiNormalButton.panelInfo> m_normalGachaPanelInfoList = new List<uiNormalButton.panelInfo>();// ノーマルガチャ用情報

	/// <summary>
	/// Medal draw request, created in NormalGachaNetInit and polled in NormalGachaNetWait.
	/// </summary>
	private INetReqGachaes_boxGachaMedal m_netGachaMedal;								// ガチャ：レア（メダル）
	/// <summary>
	/// Stone draw request, created in RareGachaNetInit and polled in RareGachaNetWait.
	/// </summary>
	private INetReqGachaes_boxGachaStone m_netGachaStone;								// ガチャ：ノーマル（ダイヤ）
	/// <summary>
	/// Step-up request; on success its returned box data replaces m_netBoxGachaData._data.
	/// </summary>
	private INetReqGachaes_boxGachaStepup m_netGachaStepup;							// ガチャ：ステップアップ

	//--------------------------------------------------------
	// UIインスタンス
	//--------------------------------------------------------
	private uiBox1 m_uiBox1;										// ボックス１
	/// <summary>
	/// uiBox3 derives from uiBox2 and uiBox5 and uiBox6 from uiBox4; each pair differs only in the
	/// child object names it collects in initialize.
	/// </summary>
	private uiBox2 m_uiBox2;										// ボックス２
	private uiBox3 m_uiBox3;										// ボックス３
	private uiBox4 m_uiBox4;										// ボックス４
	private uiBox5 m_uiBox5;										// ボックス５
	private uiBox6 m_uiBox6;										// ボックス６
	/// <summary>
	/// Child object added in initialize; it owns the paged medal panels and tells update about
	/// swipes through isChangedPage and isScroll.
	/// </summary>
	private uiNormalButton m_uiNormalButton;						// 引く回数ボタン

	/// <summary>
	/// Scrolling message label, cleared in initialize and filled from the box-level or
	/// consume-level howk_msg_id each time a panel is entered.
	/// </summary>
	private UILabelScroll uiLabelScrollHokeMessage;					// 封ムメッセージ
	//--------------------------------------------------------
	// リソース情報
	//--------------------------------------------------------
	private ResourceIdContainer m_resourceIdContainer = new ResourceIdContainer();
	/// <summary>
	/// Texture ids of the previous box images kept during a step-up reload; they are released only
	/// after the new textures have loaded and been set, so the boxes never point at freed textures.
	/// </summary>
	private List<uint> m_releaseResourceList = new List<uint>();		// 破棄予定リソースID一時保持リスト

	//--------------------------------------------------------
	// メディエーター
	//--------------------------------------------------------
	private CommonDialog.Mediator mDialog;								// ガチャの確認ダイアログ用

	//--------------------------------------------------------
	// other
	//--------------------------------------------------------
	private uint m_shopObject;											// 聖石が足りない場合に開くショップオブジェクトハンドル

	/// <summary>
	/// While it is not null, messageCallback hands every message other than the close requests to
	/// this dialog instead of the base class.
	/// </summary>
	private objectWarningDialog m_warningDialog;						// 警告ダイアログ

	private const int m_boxNum = 6;										// 箱数
	/// <summary>
	/// setUiBoxToneDown ignores box types outside 0 to 3, so this is one past the last medal page
	/// it can handle.
	/// </summary>
	private const int m_boxTypeMax = 4;									// 箱タイプ最大値(注：箱１が10枚以内の時を想定した作りになっている)
	/// <summary>
	/// Upper bound on the multi-draw count for a medal; createGachaButtonInfoList clamps to this
	/// and then to the stock left in the box.
	/// </summary>
	private const int m_countMax = 10;									// ガチャを回す回数制限(注:箱１が10枚以内制限のため)

	#endregion	// ローカル変数

	#region 基本関数群
	/// <summary>
	/// 初期化.Startとは違い表示直後に毎回されます。
	/// </summary>
	public override void initialize()
	{
		DebugLog.Print("objectGachaConfirmBox", DebugLog.Category.ALL);

		DebugLog.Print("Gacha Type = " + (GameManager.eGachaType)(int)sendMessageScreen(screenGacha.eReceiveMessage.GetGachaType), DebugLog.Category.ALL);
		DebugLog.Print("Num Unit = " + (int)sendMessageScreen(screenGacha.eReceiveMessage.GetNumUnit), DebugLog.Category.ALL);

		//--------------------------------------------------------
		// 復帰フラグ対応
		//--------------------------------------------------------
		m_boxType = 0;
		// On a return from the result direction the owner still holds the flag and the box type
		// saved before the draw; InInit and InWait use them to reopen the same panel.
		m_resultReturnFlag = (bool)sendMessageScreen(screenGacha.eReceiveMessage.IsReturnBoxGachaFlag);
		if (m_resultReturnFlag)
		{
			m_boxType = (int)sendMessageScreen(screenGacha.eReceiveMessage.GetReturnBoxGachaType);
		}
		// The flag is cleared right after reading it, so the next fresh visit starts at the top
		// menu.
		sendMessageScreen(screenGacha.eReceiveMessage.SetReturnBoxGachaFlag, false);

		//--------------------------------------------------------
		// ガチャ情報
		//--------------------------------------------------------
		m_GachaInfo = (INetReqMypages_getAsyncMypageData.CGachaInfo)sendMessageScreen(screenGacha.eReceiveMessage.GetGachaInfo);

		// 各オブジェクトを初期化
		setupManageObjects(szUiObjectName);

		setActiveFlag(true);

		// The box group is stopped and pushed to x = 10000 so it stays off screen while data and
		// textures load; InInit moves it back to 0 and starts the fade-in clip.
		getManageGameObject((int)eUiObject.BoxGacha).GetComponent<Animation>().Stop();

		Vector3 pos;
		pos = getManageGameObject((int)eUiObject.BoxGacha).GetComponent<Transform>().localPosition;
		pos.x = 10000.0f;
		getManageGameObject((int)eUiObject.BoxGacha).GetComponent<Transform>().localPosition = pos;

		// The title plate gets the same treatment and is also moved back in InInit.
		getManageGameObject((int)eUiObject.TitleAnimation).GetComponent<Animation>().Stop();

		pos = getManageGameObject((int)eUiObject.TitleAnimation).GetComponent<Transform>().localPosition;
		pos.x = 10000.0f;
		getManageGameObject((int)eUiObject.TitleAnimation).GetComponent<Transform>().localPosition = pos;
		
		// ガチャの状態：トップ
		m_mode = eMode.None;

		// ノーマル選択ページ：1ページ目
		m_page = 0;

		// 初回実行は0をセット（TOPに予め何が配置してあるかをNetから受け取ったタイミングで変更する）
		m_boxPositionType = (int)eBoxPositionType.None;

		// デフォルト：アクティブにする
		m_releaseCockpitActiveFlag = true;

		{
			// ノーマルガチャ制御系統生成
			m_uiNormalButton = new uiNormalButton();
			// インスタンス追加の完了通知を受けて、初期化の完了通知を送信
			initializeImmediate(addObject(m_uiNormalButton, getManageObject((int)eUiObject.ButtonNormal).getRootGameObject()));
		}

		// Each wrapper must be initialized before use, because initialize fills the child list
		// that every setter indexes by eGameObj.
		m_uiBox1 = new uiBox1(getManageObject((int)eUiObject.Box1));
		m_uiBox1.initialize();
		m_uiBox2 = new uiBox2(getManageObject((int)eUiObject.Box2));
		m_uiBox2.initialize();
		m_uiBox3 = new uiBox3(getManageObject((int)eUiObject.Box3));
		m_uiBox3.initialize();
		m_uiBox4 = new uiBox4(getManageObject((int)eUiObject.Box4));
		m_uiBox4.initialize();
		m_uiBox5 = new uiBox5(getManageObject((int)eUiObject.Box5));
		m_uiBox5.initialize();
		m_uiBox6 = new uiBox6(getManageObject((int)eUiObject.Box6));
		m_uiBox6.initialize();

		// The scrolling label starts empty; its text is only set once a panel is entered.
		uiLabelScrollHokeMessage = getManageGameObject((int)eUiObject.HokeMessage).GetComponent<UILabelScroll>();
		uiLabelScrollHokeMessage.SetText(string.Empty, false);

		sendMessageScreen(screenMyPage.eReceiveMessage.HelpMessage, string.Empty);	// カーソル付近の説明テキスト処理：最初は空メッセージだけで表示
		
		//--------------------------------------------------------
		// ラベルの表示内容
		//--------------------------------------------------------

		// BOX名
		string message = SystemManager.getMessageManager().
			getMessageCode(EResourceMessage.GACHA_NAME_MESSAGE, (ulong)m_GachaInfo.id);
		// The title comes from the gacha-name message table keyed by the gacha id.
		getManageGameObject((int)eUiObject.TitleTextLabel).GetComponent<UILabel>().text = message;

		// ガチャ情報
		getManageGameObject((int)eUiObject.HelpButtonTextLabel).GetComponent<UILabel>().text = ConvertMessage(mypageMessage.ELabels.GACHA_CONFIRM_BOX_HELP_BUTTON);

		// 特定商取引法
		getManageGameObject((int)eUiObject.TokushoButtonTextLabel).GetComponent<UILabel>().text = ConvertMessage(mypageMessage.ELabels.TRADING_ACT_BUTTON);

		// 発見文字と未使用のテンプレートはいったんオフにしておく
		getManageGameObject((int)eUiObject.ButtonFound).SetActive(false);
		// The second stone button and count templates are hidden because createGachaRareButtonObj
		// clones only ButtonStar01 and Count01.
		getManageGameObject((int)eUiObject.ButtonStar02).SetActive(false);
		getManageGameObject((int)eUiObject.Count02).SetActive(false);

		// Hides the parameter plate while this screen is up; release() shows it again unless a
		// draw handed control to the result direction.
		if ((bool)sendMessageScreen(screenMyPage.eReceiveMessage.IsActiveParameterPlate))
		{
			sendMessageScreen(screenMyPage.eReceiveMessage.SetActiveParameterPlate, false);
		}

		// Base initialization runs last, after every managed object and child wrapper has been set
		// up.
		base.initialize();
	}

	/// <summary>
	/// Adds nothing to the base class.
	/// </summary>
	public override void _initialize()
	{
		base._initialize();
	}

	/// <summary>
	/// ボタンが押された時のイベントを受ける
	/// </summary>
	/// <returns>evnet.</returns>
	/// <param name="pParam">P parameter.</param>
	public override bool sendButtonMessage( InputReceiveParam pParam )
	{
		// Button handling only records the choice and plays a sound; update() turns the recorded
		// button into a phase change on its next run. Gacha buttons are taken only in RunWait,
		// RareGachaWait and NormalGachaWait.
		if (pParam.iId_ == (int)eButtonUniqueId.Gacha)
		{
			// 通常ボタン実行
			if (m_SelectButton == eButtonLocalId.None)
			{
				// Presses during transitions, dialogs, web views and network waits are not
				// recorded and fall through to the base class.
				switch (m_Phase)
				{
				case ePhase.RunWait:
				case ePhase.RareGachaWait:
				case ePhase.NormalGachaWait:
					switch ((eButtonLocalId)pParam.iLocalId_)
					{
					case eButtonLocalId.Back:
						m_SelectButton = eButtonLocalId.Back;
						GameManager.playSe(GameManager.eSeType.SeType_Cancel);
						return true;
					case eButtonLocalId.Probability:
						m_SelectButton = eButtonLocalId.Probability;
						GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
						// Web view and document buttons switch off the bottom buttons and
						// shortcuts at once; the matching wait phase or dismiss callback switches
						// them back on.
						setEnableButton(false);
						setEnableShortCut(false);
						return true;
					case eButtonLocalId.Help:
						m_SelectButton = eButtonLocalId.Help;
						GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
						setEnableButton(false);
						setEnableShortCut(false);
						return true;
					case eButtonLocalId.TradingAct:
						m_SelectButton = eButtonLocalId.TradingAct;
						setEnableButton(false);
						setEnableShortCut(false);
						return true;
					case eButtonLocalId.BtnRare:
						m_SelectButton = eButtonLocalId.BtnRare;		// ダイヤガチャ起動
						GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
						return true;
					case eButtonLocalId.BtnNormal1:
						// The top-menu button's user value is kept so RunWait can find which medal
						// page it stands for.
						m_gachaTopSelectButtonId = pParam.iUserValue_;
						m_SelectButton = eButtonLocalId.BtnNormal1;		// 普通ガチャ起動
						GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
						return true;
					case eButtonLocalId.BtnRareL1:
					case eButtonLocalId.BtnRareR1:
					case eButtonLocalId.BtnRareL2:
					case eButtonLocalId.BtnRareC2:
					case eButtonLocalId.BtnRareR2:
						// Every stone button arrives with one of these local ids; the user value
						// picks the exact GachaButtonInfo later.
						m_SelectButton = (eButtonLocalId)pParam.iLocalId_;
						m_SelectButtonId = pParam.iUserValue_;
						GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
						setEnableShortCut(false);
						return true;
					case eButtonLocalId.BtnNmlL1:
					case eButtonLocalId.BtnNmlR1:
					case eButtonLocalId.BtnNmlL2:
					case eButtonLocalId.BtnNmlR2:
					case eButtonLocalId.BtnNmlL3:
					case eButtonLocalId.BtnNmlR3:
						// A tap that lands while the medal panel is still scrolling is swallowed,
						// so a swipe that ends on a button does not start a draw.
						if (m_uiNormalButton.isScroll())
						{
							return true;
						}
						m_SelectButton = (eButtonLocalId)pParam.iLocalId_;
						m_SelectButtonId = pParam.iUserValue_;
						GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
						setEnableShortCut(false);
						return true;
					case eButtonLocalId.BtnStepup:
						m_SelectButton = (eButtonLocalId)pParam.iLocalId_;		// ステップアップボタン
						GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
						return true;
					// Only the first three box web view buttons are routed here; update maps them
					// to box numbers 1 to 3.
					case eButtonLocalId.BtnWebViewBox1:
					case eButtonLocalId.BtnWebViewBox2:
					case eButtonLocalId.BtnWebViewBox3:
						m_SelectButton = (eButtonLocalId)pParam.iLocalId_;
						GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
						return true;
					default:
						break;
					}
					break;
				default:
					break;
				}
			}
		}
		else if (pParam.iId_ == (int)eButtonUniqueId.System)
		{
			// The system back key behaves like the on-screen back button, in the same three
			// waiting phases.
			switch ((eButtonSystemLocalId)pParam.iLocalId_)
			{
			case eButtonSystemLocalId.Back:
				if (m_Phase == ePhase.RunWait || m_Phase == ePhase.RareGachaWait || m_Phase == ePhase.NormalGachaWait)
				{
					m_SelectButton = eButtonLocalId.Back;		// 戻る
					GameManager.playSe(GameManager.eSeType.SeType_Cancel);
					return true;
				}
				break;
			default:
				break;
			}
		}

		// Anything not handled above goes to the base class.
		return base.sendButtonMessage(pParam);
	}

	/// <summary>
	/// オブジェクト同士のメッセージをやりとりする場合に使用する
	/// </summary>
	/// <returns>The callback.</returns>
	/// <param name="message">Message.</param>
	/// <param name="args">Arguments.</param>
	public override object messageCallback(object message, object[] args)
	{
		// Close only raises m_bForceClose; the phase machine plays the exit clips, and IsClose
		// lets the owner poll until End is reached.
		if (message is screenGacha.eSendMessage)
		{
			switch ((screenGacha.eSendMessage)message)
			{
			case screenGacha.eSendMessage.Close:
				m_bForceClose = true;
				return null;
			case screenGacha.eSendMessage.IsClose:
				return (m_Phase == ePhase.End);
			}
		}

		// While a unit-limit warning dialog exists, it answers every other message.
		if (m_warningDialog != null)
		{
			return m_warningDialog.messageCallback(message, args);
		}

		return base.messageCallback(message,args);
	}

	/// <summary>
	/// 生成中からの継続で使われる、毎フレーム呼ばれるTick処理
	/// </summary>
	public override void update()
	{
		// m_Phase is not assigned before the first update, so it starts at NetRequestInit, the
		// enum's zero value, and the first frame issues the box data request.
		switch (m_Phase)
		{
		//--------------------------------------------------------
		// ガチャBOX情報取得
		//--------------------------------------------------------
		case ePhase.NetRequestInit:
			// The indicator stays on until the request ends; both the error and the success path
			// hide it.
			GameManager.getScreenResident().getIndicator().setDisp(true);
			m_netBoxGachaData = new INetReqGachaes_getBoxGachaData((long)m_GachaInfo.id);
			m_Phase = ePhase.NetRequestWait;
			break;
		case ePhase.NetRequestWait:
			// A canceled request leaves the phase waiting here with the indicator still shown.
			if (!m_netBoxGachaData.isEnd()) break;
			if (m_netBoxGachaData.isCanceled()) break;
			GameManager.getScreenResident().getIndicator().setDisp(false);
			// A failed request sends the owner back to the gacha top category and ends this object
			// without the exit animation.
			if (m_netBoxGachaData.isError())
			{
				sendMessageScreen(screenGacha.eReceiveMessage.ChangeCategory, screenGacha.eCategory.Top);
				m_Phase = ePhase.End;
				break;
			}

			// 描画の位置座標の設定
			m_boxPositionType = m_netBoxGachaData._data.disp_type;
			// disp_type picks the layout: Star5to3_Center shifts the contents to the
			// BoxGachaPosition offset, and any other value keeps them at the origin.
			if (m_boxPositionType == (int)eBoxPositionType.Star5to3_Center)
			{
				// ５聖石から３聖石を中央寄せする場合
				getManageGameObject((int)eUiObject.BoxGachaContents).GetComponent<Transform>().localPosition = getManageGameObject((int)eUiObject.BoxGachaPosition).GetComponent<Transform>().localPosition;
			}
			else
			{
				// 通常座標
				getManageGameObject((int)eUiObject.BoxGachaContents).GetComponent<Transform>().localPosition = Vector3.zero;
			}

			// Order matters: the draw button list must exist before the stone button info, and the
			// top list with its pages before the medal panel info, because each step reads what
			// the previous one built.
			createBoxGachaInfoList();						// ピックアップユニット情報リスト作成
			createGachaButtonInfoList();					// ガチャ回数ボタン情報リスト作成
			createGachaTopButtonInfoList();					// ガチャTOP画面：ボタン情報リスト作成
			createGachaTopButtonObj();
			createGachaRareButtonInfo();					// レアガチャ用情報作成
			createGachaRareButtonObj();

			CreateNormalGachaPanelInfo();					// ノーマルガチャ用情報作成
			// initPanel creates the panel objects, so medal colors can be applied only after it; a
			// page whose medal id has no match keeps the template color.
			m_uiNormalButton.initPanel(m_normalGachaPanelInfoList);	// ノーマルガチャスクリーン用情報初期化
			foreach (uiNormalButton.panelInfo info in m_normalGachaPanelInfoList)
			{
				// ノーマルガチャ：メダルカラー表示
				INetReqGachaes_getBoxGachaData.CMedalData medalData = getMedalData(info.medalType);
				if (medalData != null)
				{
					m_uiNormalButton.setButtonMedalColor(info.page, getMedalColor((ulong)medalData.uid));
				}
			}
			m_Phase = ePhase.LoadInit;
			break;

		//--------------------------------------------------------
		// ガチャ箱のユニット画像をロード開始
		//--------------------------------------------------------
		case ePhase.LoadInit:
			// Only entries with an image number request a texture, which limits loading to the
			// three highest rarities; the ids go into m_resourceIdContainer so release() can free
			// them.
			foreach (BoxGachaInfo information in m_boxGachaInfoList)
			{
				if (information.mImageNo > -1)
				{
					string fileName = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_CharaUnitPng, information.mImageNo);
					information.mTexId = m_resourceIdContainer.Add(ResourceManager.requestLoadCache(fileName, EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE));
				}
			}
			m_Phase = ePhase.LoadWait;
			break;

		//--------------------------------------------------------
		// ガチャ箱のユニット画像をロード終了待ち
		//--------------------------------------------------------
		case ePhase.LoadWait:
			// Returns instead of breaking, so base.update() is also skipped while the textures
			// load.
			if (!m_resourceIdContainer.IsLoaded()) return;
			m_Phase = ePhase.InInit;
			break;
		//--------------------------------------------------------
		// 表示
		//--------------------------------------------------------
		case ePhase.InInit:

			// Any button pressed during loading is dropped.
			m_SelectButton = eButtonLocalId.None;			// 選択したボタンを取り消す

			// UI初期化
			getManageGameObject((int)eUiObject.BoxGacha).GetComponent<Animation>().Play(szUiAnimName[(int)eUiAnim.BoxGachaIn]);
			Vector3 pos;
			pos = getManageGameObject((int)eUiObject.BoxGacha).GetComponent<Transform>().localPosition;
			pos.x = 0.0f;
			getManageGameObject((int)eUiObject.BoxGacha).GetComponent<Transform>().localPosition = pos;
			
			getManageGameObject((int)eUiObject.TitleAnimation).GetComponent<Animation>().Play(szUiAnimName[(int)eUiAnim.TitleIn]);
			pos = getManageGameObject((int)eUiObject.TitleAnimation).GetComponent<Transform>().localPosition;
			pos.x = 0.0f;
			getManageGameObject((int)eUiObject.TitleAnimation).GetComponent<Transform>().localPosition = pos;

			// modeを初期化
			m_mode = eMode.Top;

			// 復帰を処理
			if (m_resultReturnFlag)
			{
				// A return selects the panel that was used: Rare opens the stone panel and Normal1
				// to Normal3 open medal pages 0 to 2; any other value leaves the top menu.
				switch ((eReturnType)m_boxType)
				{
				case eReturnType.Rare:
					// ダイヤガチャを表示する
					m_mode = eMode.Rare;
					break;
				case eReturnType.Normal1:
					// 普通ガチャ（メダル：左）
					m_page = 0;
					m_mode = eMode.Normal;
					break;
				case eReturnType.Normal2:
					// 普通ガチャ（メダル：中央）
					m_page = 1;
					m_mode = eMode.Normal;
					break;
				case eReturnType.Normal3:
					// 普通ガチャ（メダル：右）
					m_page = 2;
					m_mode = eMode.Normal;
					break;
				default:
					break;
				}
			}

			// The box widgets are filled here, after every texture in m_resourceIdContainer has
			// loaded.
			setButtonObject(m_mode);						// ボタンのオブジェクトセット
			playInButtonObject(m_mode);						// ボタン表示演出開始
			setBoxCharaTexture();							// キャラクターテクスチャをセット
			setBoxCharaAttribute();							// キャラクターの属性をセット
			setLabelBoxAmount();							// ボックスラベルをセット
			setLabelLimitDateTime();						// ガチャ箱の残り時間をセット

			// ステップアップ表示有効の場合
			if (m_netBoxGachaData._data.box_gacha_data.is_stepup_enable)
			{
				// 発見文字:表示
				getManageGameObject((int)eUiObject.ButtonFound).SetActive(true);
			}

			// ダイヤガチャボタンのラベルをセット
			if (m_resultReturnFlag)
			{
				// A returning visit skips NextInInit, so the reopened panel's labels and the box
				// tone-down are set here instead.
				switch ((eReturnType)m_boxType)
				{
				case eReturnType.Rare:
					setLabelRareGachaButton();				// ダイヤガチャボタンのラベル
					break;
				case eReturnType.Normal1:
				case eReturnType.Normal2:
				case eReturnType.Normal3:
					setLabelNormalGachaButton();				// 通常ガチャボタンのラベル
					break;
				default:
					break;
				}
				setUiBoxToneDown(m_boxType);					// 箱をトーンダウン
			}
			else
			{
				// A fresh visit clears tone-down masks and effects on all six boxes.
				m_uiBox1.setStart();
				m_uiBox2.setStart();
				m_uiBox3.setStart();
				m_uiBox4.setStart();
				m_uiBox5.setStart();
				m_uiBox6.setStart();
			}

			// Star5to3_Center shows boxes 1 to 3 and the first three plates; None, All and any
			// other value show all six.
			switch(m_boxPositionType)
			{
			case (int)eBoxPositionType.Star5to3_Center:
				m_uiBox1.setActive(true);						// 箱１：表示を有効
				m_uiBox2.setActive(true);						// 箱２：表示を有効
				m_uiBox3.setActive(true);						// 箱３：表示を有効
				m_uiBox4.setActive(false);						// 箱４：表示を無効
				m_uiBox5.setActive(false);						// 箱５：表示を無効
				m_uiBox6.setActive(false);						// 箱６：表示を無効

				getManageGameObject((int)eUiObject.NumberPlate1).SetActive(true);
				getManageGameObject((int)eUiObject.NumberPlate2).SetActive(true);
				getManageGameObject((int)eUiObject.NumberPlate3).SetActive(true);
				getManageGameObject((int)eUiObject.NumberPlate4).SetActive(false);
				getManageGameObject((int)eUiObject.NumberPlate5).SetActive(false);
				getManageGameObject((int)eUiObject.NumberPlate6).SetActive(false);
				break;

			case (int)eBoxPositionType.None:
			case (int)eBoxPositionType.All:
			default:
				m_uiBox1.setActive(true);						// 箱１：表示を有効
				m_uiBox2.setActive(true);						// 箱２：表示を有効
				m_uiBox3.setActive(true);						// 箱３：表示を有効
				m_uiBox4.setActive(true);						// 箱４：表示を有効
				m_uiBox5.setActive(true);						// 箱５：表示を有効
				m_uiBox6.setActive(true);						// 箱６：表示を有効

				getManageGameObject((int)eUiObject.NumberPlate1).SetActive(true);
				getManageGameObject((int)eUiObject.NumberPlate2).SetActive(true);
				getManageGameObject((int)eUiObject.NumberPlate3).SetActive(true);
				getManageGameObject((int)eUiObject.NumberPlate4).SetActive(true);
				getManageGameObject((int)eUiObject.NumberPlate5).SetActive(true);
				getManageGameObject((int)eUiObject.NumberPlate6).SetActive(true);
				break;
			}

			// The bottom buttons are enabled only after everything is laid out.
			setEnableButton(true);
			m_Phase = ePhase.InWait;
			break;

		case ePhase.InWait:
			// Only the box group's clip is waited for here, not the title clip.
			if (getManageGameObject((int)eUiObject.BoxGacha).GetComponent<Animation>().isPlaying) break;
			m_SelectButton = eButtonLocalId.None;

			// A returning visit goes straight to the matching panel's init phase; a fresh visit
			// goes to RunInit.
			if (m_resultReturnFlag)
			{
				switch ((eReturnType)m_boxType)
				{
				case eReturnType.Rare:
					m_Phase = ePhase.RareGachaInit;
					break;
				case eReturnType.Normal1:
				case eReturnType.Normal2:
				case eReturnType.Normal3:
					m_Phase = ePhase.NormalGachaInit;
					break;
				default:
					break;
				}
			}
			else
			{
				m_Phase = ePhase.RunInit;
			}
			// Cleared so that later back presses from a panel return to the top menu instead of
			// reopening it.
			m_resultReturnFlag = false;

			sendMessageScreen(screenMyPage.eReceiveMessage.SetOnceShortcutEnable, screenMyPage.eShortcut.Gacha);
			sendMessageScreen(screenMyPage.eReceiveMessage.BackupShortcut, 0);

			break;

		//--------------------------------------------------------
		// 実行
		//--------------------------------------------------------
		case ePhase.RunInit:

			//=========================================================================
			// 各種ヘルプ関連のメッセージ情報
			//=========================================================================

			// 封ムMessage
			if (m_netBoxGachaData._data.box_gacha_data.howk_msg_id > 0)
			{
				// The scrolling text comes from the box-level howk_msg_id; a value of zero or less
				// clears the label.
				string message = SystemManager.getMessageManager().
					getMessageCode(EResourceMessage.BOX_GACHA_MESSAGE,
						(ulong)m_netBoxGachaData._data.box_gacha_data.howk_msg_id);
				uiLabelScrollHokeMessage.SetText(message, true);
			}
			else
			{
				// IDが無い場合は空文字を設定
				uiLabelScrollHokeMessage.SetText(string.Empty, false);
			}

			// カーソル付近の説明テキスト処理
			sendMessageScreen(screenMyPage.eReceiveMessage.HelpMessage, ConvertMessage(mypageMessage.ELabels.GACHA_CONFIRM_BOX_TOP_HELP_TEXT));

			// m_s_startWebViewOpen is static, so this probability web view opens by itself only on
			// the first RunInit after the class loads, not on later visits.
			if (!m_s_startWebViewOpen)
			{
				// ボタンを無効にする
				setEnableButton(false);
				setEnableShortCut(false);
				// Passes the gacha g_id and 4 as the path suffix; buttons and shortcuts stay off
				// until the web view object is gone.
				WebView.create(
					"http://production.gameserver.example/Server/v13010/Webviews/boxGachaRareProbability",
					true,
					"/" + m_GachaInfo.g_id.ToString() + "/" + 4,
					0, 0, 0, 0);
				m_Phase = ePhase.StartWebView;
				break;
			}
			m_Phase = ePhase.RunWait;
			break;
		case ePhase.StartWebView:
			// Polls for the WebView game object by name; while it exists the phase keeps waiting.
			if (null != Utility.getGameObject(null, "WebView")) break;
			m_s_startWebViewOpen = true;							// ガチャ箱情報のWebView起動フラグを有効化
			// ボタンを有効にする
			setEnableButton(true);
			setEnableShortCut(true);
			m_Phase = ePhase.RunWait;
			break;

		case ePhase.RunWait:
			// A close request wins over any recorded button.
			if (m_bForceClose)
			{
				m_Phase = ePhase.OutInit;
			}
			else
			{				
				switch (m_SelectButton)
				{
				case eButtonLocalId.Back:									// 戻る
					// m_SelectButton keeps Back so OutWait can switch the owner to the gacha top
					// category.
					m_Phase = ePhase.OutInit;
					break;
				case eButtonLocalId.Probability:							// 得率
					m_Phase = ePhase.ProbabilityInit;
					m_SelectButton = eButtonLocalId.None;
					break;
				case eButtonLocalId.Help:									// 状況説明
					m_Phase = ePhase.HelpInit;
					m_SelectButton = eButtonLocalId.None;
					break;
				case eButtonLocalId.TradingAct:								// 特商法
					m_Phase = ePhase.TradingActInit;
					m_SelectButton = eButtonLocalId.None;
					break;
				case eButtonLocalId.BtnWebViewBox1:							// 箱１情報
					m_selectWebViewBox = 1;
					m_Phase = ePhase.BoxWebViewInit;
					m_SelectButton = eButtonLocalId.None;
					break;
				case eButtonLocalId.BtnWebViewBox2:							// 箱２情報
					m_selectWebViewBox = 2;
					m_Phase = ePhase.BoxWebViewInit;
					m_SelectButton = eButtonLocalId.None;
					break;
				case eButtonLocalId.BtnWebViewBox3:							// 箱３情報
					m_selectWebViewBox = 3;
					m_Phase = ePhase.BoxWebViewInit;
					m_SelectButton = eButtonLocalId.None;
					break;
				case eButtonLocalId.BtnRare:								// ダイヤガチャボタン
					// 0 marks the stone panel for tone-down and the return type; m_SelectButton
					// stays BtnRare so NextOutWait and NextInInit know which panel comes next.
					m_boxType = 0;
					m_Phase = ePhase.NextOutInit;
					break;
				case eButtonLocalId.BtnNormal1:								// 通常ガチャ
				{
					// ガチャトップ画面でのボタン情報取得
					GachaTopButtonInfo gachaTopButtonInfo = getGachaTopButtonInfo(m_gachaTopSelectButtonId);
					// An unknown user value is dropped and the top menu stays.
					if(gachaTopButtonInfo == null)
					{
						m_SelectButton = eButtonLocalId.None;
						break;
					}
					// Medal page plus one gives the box type: page 1 yields box type 2, which
					// becomes eReturnType.Normal2 if a draw is made.
					m_boxType = gachaTopButtonInfo.mPage + 1;
					m_page = gachaTopButtonInfo.mPage;
					m_Phase = ePhase.NextOutInit;
				}
					break;
				case eButtonLocalId.BtnStepup:							// ステップアップボタン
					// A step-up goes through a confirmation dialog first.
					m_Phase = ePhase.StepupDialogStart;
					m_SelectButton = eButtonLocalId.None;
					break;
				default:
					// Any other recorded button is discarded so the next press can be accepted.
					m_SelectButton = eButtonLocalId.None;
					break;
				}
				break;
			}
			break;
		//--------------------------------------------------------
		// 終了
		//--------------------------------------------------------
		case ePhase.OutInit:
			// Both clips play and the bottom buttons go off; OutWait waits for both clips to stop.
			getManageGameObject((int)eUiObject.BoxGacha).GetComponent<Animation>().Play(szUiAnimName[(int)eUiAnim.BoxGachaOut]);
			getManageGameObject((int)eUiObject.TitleAnimation).GetComponent<Animation>().Play(szUiAnimName[(int)eUiAnim.TitleOut]);
			setEnableButton(false);
			m_Phase = ePhase.OutWait;
			break;
		case ePhase.OutWait:
			if (getManageGameObject((int)eUiObject.BoxGacha).GetComponent<Animation>().isPlaying) break;
			if (getManageGameObject((int)eUiObject.TitleAnimation).GetComponent<Animation>().isPlaying) break;

			// A forced close ends without changing the owner's category.
			if (m_bForceClose)
			{
				m_Phase = ePhase.End;
				break;
			}

			// Only Back changes the category here; the other exits, from the warning dialog, have
			// already sent their own category change.
			switch (m_SelectButton)
			{
			case eButtonLocalId.Back:
				sendMessageScreen(screenGacha.eReceiveMessage.ChangeCategory, screenGacha.eCategory.Top);
				setEnableShortCut(true);
				m_SelectButton = eButtonLocalId.None;
				break;
			}
			m_Phase = ePhase.End;
			break;
		case ePhase.EndGacha:
			// Waits for the gacha-ended dialog; once it closes, the fade-out begun before the
			// request is undone and the player is sent home.
			if (!mDialog.resultFix)
			{
				break;
			}
			GameManager.requestFadeIn();
			sendMessageScreen(screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Home);
			setEnableShortCut(true);
			m_Phase = ePhase.End;
			break;
		//====================================================================================
		// モード変更開始
		//====================================================================================
		case ePhase.NextOutInit:
			// ボタンが出て行く演出開始
			playOutButtonObject(m_mode);
			// The panel currently shown plays out; m_mode still names it until NextInInit changes
			// it.
			m_Phase = ePhase.NextOutWait;
			break;
		case ePhase.NextOutWait:
			// ボタンが出て行く演出終了待ち
			if (isPlayingButtonObject(m_mode)) break;
			// After the out clip only Back, BtnRare and BtnNormal1 move on; other values leave the
			// phase waiting.
			switch (m_SelectButton)
			{
			case eButtonLocalId.Back:
				// 戻るを指定された場合は連動して、モードを変更する
				m_Phase = ePhase.NextInInit;
				break;
			case eButtonLocalId.BtnRare:
			case eButtonLocalId.BtnNormal1:
				// 次のシーン準備
				m_Phase = ePhase.NextInInit;
				break;
			default:
				break;
			}
			break;
		case ePhase.NextInInit:

			// 戻る　ボタンが押された場合の特殊処理
			switch (m_SelectButton)
			{
			case eButtonLocalId.Back:
				// Back returns to the top menu, clearing the box tone-down and restoring the
				// box-level message.
				m_mode = eMode.Top;

				// 箱のトーンダウンを戻す
				m_uiBox1.setStart();
				m_uiBox2.setStart();
				m_uiBox3.setStart();
				m_uiBox4.setStart();
				m_uiBox5.setStart();
				m_uiBox6.setStart();

				// 封ムメッセージ
				if (m_netBoxGachaData._data.box_gacha_data.howk_msg_id > 0)
				{
					string message = SystemManager.getMessageManager().
						getMessageCode(EResourceMessage.BOX_GACHA_MESSAGE,
							(ulong)m_netBoxGachaData._data.box_gacha_data.howk_msg_id);
					uiLabelScrollHokeMessage.SetText(message, true);
				}
				else
				{
					// IDが無い場合は空文字を設定
					uiLabelScrollHokeMessage.SetText(string.Empty, false);
				}

				// カーソルの表示
				sendMessageScreen(screenMyPage.eReceiveMessage.HelpMessage, ConvertMessage(mypageMessage.ELabels.GACHA_CONFIRM_BOX_TOP_HELP_TEXT));
				m_SelectButton = eButtonLocalId.None;
				break;
			case eButtonLocalId.BtnRare:

				// レアガチャ選択

				// モードを変更
				m_mode = eMode.Rare;

				// 箱のトーンダウン設定
				setUiBoxToneDown(m_boxType);

				// レアガチャボタンラベルを更新
				setLabelRareGachaButton();

				// The box tone-down and stone labels are set before the stone panel plays in.
				m_SelectButton = eButtonLocalId.None;
				break;
			case eButtonLocalId.BtnNormal1:
				// ノーマルガチャ選択

				// モードを変更
				m_mode = eMode.Normal;

				// 箱のトーンダウン設定
				setUiBoxToneDown(m_boxType);

				// The medal labels are refreshed just below whenever the incoming mode is Normal.
				m_SelectButton = eButtonLocalId.None;
				break;
			default:
				break;
			}
			if (m_mode == eMode.Normal)
			{
				// 通常ガチャボタンラベルを更新
				setLabelNormalGachaButton();
			}

			// 次の表示開始
			setButtonObject(m_mode);						// ボタンのオブジェクトセット
			// setButtonObject shows or hides the top and stone groups; the medal panel activates
			// itself inside playIn.
			playInButtonObject(m_mode);						// ボタン表示演出開始
			m_Phase = ePhase.NextInWait;
			break;
		case ePhase.NextInWait:
			// 次の表示待ち
			if (isPlayingButtonObject(m_mode)) break;
			// Once the in animation ends, each mode's init phase sets its help text and message.
			switch (m_mode)
			{
			case eMode.Top:
				m_Phase = ePhase.RunWait;
				break;
			case eMode.Rare:
				m_Phase = ePhase.RareGachaInit;
				break;
			case eMode.Normal:
				m_Phase = ePhase.NormalGachaInit;
				break;
			default:
				break;
			}
			break;
		//====================================================================================
		// モード変更終了
		//====================================================================================
		//--------------------------------------------------------
		// ダイヤガチャ実行
		//--------------------------------------------------------
		case ePhase.RareGachaInit:

			//=========================================================================
			// 各種ヘルプ関連のメッセージ情報
			//=========================================================================
			INetReqGachaes_getBoxGachaData.CConsumeData cons = getConsumeData(576460752303423488);
			// 封ムMessage
			if (cons.howk_msg_id > 0)
			{
				// The stone panel's message comes from the consume entry with the stone entry's
				// fixed uid, not from the box-level message.
				string message = SystemManager.getMessageManager().
					getMessageCode(EResourceMessage.BOX_GACHA_MESSAGE,
						(ulong)cons.howk_msg_id);
				uiLabelScrollHokeMessage.SetText(message, true);
			}
			else
			{
				// IDが無い場合は空文字を設定
				uiLabelScrollHokeMessage.SetText(string.Empty, false);
			}
			// カーソル付近の説明テキスト処理
			sendMessageScreen(screenMyPage.eReceiveMessage.HelpMessage, ConvertMessage(mypageMessage.ELabels.GACHA_CONFIRM_BOX_RARE_HELP_TEXT));

			m_Phase = ePhase.RareGachaWait;
			break;
		case ePhase.RareGachaWait:
			// Same close and web view handling as RunWait; Back plays this panel out and
			// NextInInit returns to the top menu.
			if (m_bForceClose)
			{
				m_Phase = ePhase.OutInit;
			}
			else
			{				
				switch (m_SelectButton)
				{
				case eButtonLocalId.Back:
					m_Phase = ePhase.NextOutInit;
					break;
				case eButtonLocalId.Probability:							// 得率
					m_Phase = ePhase.ProbabilityInit;
					m_SelectButton = eButtonLocalId.None;
					break;
				case eButtonLocalId.Help:									// 状況説明
					m_Phase = ePhase.HelpInit;
					m_SelectButton = eButtonLocalId.None;
					break;
				case eButtonLocalId.TradingAct:								// 特商法
					m_Phase = ePhase.TradingActInit;
					m_SelectButton = eButtonLocalId.None;
					break;
				case eButtonLocalId.BtnWebViewBox1:							// 箱１情報
					m_selectWebViewBox = 1;
					m_Phase = ePhase.BoxWebViewInit;
					m_SelectButton = eButtonLocalId.None;
					break;
				case eButtonLocalId.BtnWebViewBox2:							// 箱２情報
					m_selectWebViewBox = 2;
					m_Phase = ePhase.BoxWebViewInit;
					m_SelectButton = eButtonLocalId.None;
					break;
				case eButtonLocalId.BtnWebViewBox3:							// 箱３情報
					m_selectWebViewBox = 3;
					m_Phase = ePhase.BoxWebViewInit;
					m_SelectButton = eButtonLocalId.None;
					break;
				case eButtonLocalId.BtnRareL1:
				case eButtonLocalId.BtnRareR1:
				case eButtonLocalId.BtnRareL2:
				case eButtonLocalId.BtnRareC2:
				case eButtonLocalId.BtnRareR2:
					// m_SelectButton and m_SelectButtonId are kept for the confirmation dialog,
					// the cost check and the request that follow.
					m_Phase = ePhase.RareConfirmDialogStart;
					break;
				case eButtonLocalId.BtnStepup:							// ステップアップボタン
					m_Phase = ePhase.StepupDialogStart;
					m_SelectButton = eButtonLocalId.None;
					break;
				default:
					break;
				}
				break;
			}
			break;
		case ePhase.RareGachaNetFadeOutStart:
			// The screen fades out before the request is sent; every failure branch after the
			// request fades it back in.
			GameManager.requestFadeOut();
			m_Phase = ePhase.RareGachaNetFadeOutWait;
			break;
		case ePhase.RareGachaNetFadeOutWait:

			if (!GameManager.isFadeOutEnd())
			{
				break;
			}
			m_Phase = ePhase.RareGachaNetInit;
			break;
		case ePhase.RareConfirmDialogStart:
			// Two-choice dialog showing the chosen button's draw count; choice 1 is the red
			// confirm button, and the back key maps to choice 0.
			CommonDialog RareWarningDialog = new CommonDialog();
			mDialog = RareWarningDialog.getMediator();
			addObject(RareWarningDialog);
			mDialog.setupDialog(
				CommonDialog.Small,
				SystemManager.getMessageManager()
				.getFormatMessage(
					EResourceMessage.START_AUTO,
					606,
					getGachaButtonInfo(m_SelectButton,m_SelectButtonId).count),
				false,
				true,
				new string[]{
					SystemManager.getMessageManager().getMessage(EResourceMessage.SYSTEM, 3),
					SystemManager.getMessageManager().getMessage(EResourceMessage.SYSTEM, 2)
				});
			mDialog.setButtonType(1, CommonDialog.ButtonType.ColorRed);
			mDialog.setBackButton(0);
			m_Phase = ePhase.RareConfirmDialogWait;

			break;
		case ePhase.RareConfirmDialogWait:
			if (!mDialog.resultFix)
			{
				break;
			}
			// On confirm the cost is checked against the current stone total: too few goes to the
			// purchase prompt, enough goes to the unit-limit check.
			if (mDialog.result == 1)
			{
				// ガチャ実行前のコストチェック
				GachaButtonInfo gbi = getGachaButtonInfo(m_SelectButton,m_SelectButtonId);
				// 聖石が足りない場合は、聖石が足りないダイアログを開く
				if (getDiamondAmount() < gbi.cost)
				{
					m_Phase = ePhase.StoneNotEnoughDialogStart;
				}
				else
				{
					m_Phase = ePhase.UnitOverDialogStart;
				}
			}
			else
			{
				// Cancel returns to the stone panel and restores the shortcuts switched off when
				// the button was pressed.
				m_SelectButton = eButtonLocalId.None;
				m_Phase = ePhase.RareGachaWait;
				setEnableShortCut(true);
			}
			break;
		//--------------------------------------------------------
		// ダイヤガチャ通信開始
		//--------------------------------------------------------
		case ePhase.RareGachaNetInit:
			GameManager.getScreenResident().getIndicator().setDisp(true);
			GachaButtonInfo rareSelectInfo= getGachaButtonInfo(m_SelectButton,m_SelectButtonId);
			// The stone request carries only the gacha id and the draw count.
			m_netGachaStone = new INetReqGachaes_boxGachaStone((long)m_GachaInfo.id, rareSelectInfo.count);
			m_Phase = ePhase.RareGachaNetWait;
			break;
		//--------------------------------------------------------
		// ダイヤガチャ通信終了待ち
		//--------------------------------------------------------
		case ePhase.RareGachaNetWait:
			if (!m_netGachaStone.isEnd()) break;
			GameManager.getScreenResident().getIndicator().setDisp(false);
			// Cancel and error are handled alike: fade back in and return to the gacha top.
			if (m_netGachaStone.isCanceled() || m_netGachaStone.isError())
			{
				GameManager.requestFadeIn();
				sendMessageScreen(screenGacha.eReceiveMessage.ChangeCategory, screenGacha.eCategory.Top);
				setEnableShortCut(true);
				m_Phase = ePhase.End;
			}
			else if(m_netGachaStone._data.is_end_gacha)
			{
				// The gacha has ended: the returned gacha info goes to the owner and a one-button
				// dialog runs before EndGacha sends the player home.
				sendMessageScreen(screenMyPage.eReceiveMessage.SetGachaItem,m_netGachaStone._data.gacha_info);
				CommonDialog limitFinishDialog = new CommonDialog();
				mDialog = limitFinishDialog.getMediator();
				addObject(limitFinishDialog);
				mDialog.setupDialog(
					CommonDialog.Small,
					SystemManager.getMessageManager()
					.getMessage(
						EResourceMessage.START_AUTO,
						188),
					false,
					false,
					new string[] {
						SystemManager.getMessageManager().getMessage(EResourceMessage.SYSTEM, 2)
					});
				mDialog.setButtonType(0, CommonDialog.ButtonType.ColorRed);
				mDialog.setBackButton(0);
				// Reassigns the same mediator, so mDialog still refers to this dialog when
				// EndGacha checks it.
				mDialog = limitFinishDialog.getMediator();
				m_Phase = ePhase.EndGacha;
			}
			else
			{
				// 成功と判断して次へ
				List<SUnit_gacha> resultList = new List<SUnit_gacha>();
				// Result entries without a unit are skipped.
				foreach (SBoxGachaResult temp in  m_netGachaStone._data.ret_list)
				{
					if (temp.unit != null)
					{
						resultList.Add(temp.unit);
					}
				}
				// The units go to the result direction, and the stone total from the response
				// replaces the player's stored total.
				sendMessageScreen(screenGacha.eReceiveMessage.SetUnitData, resultList);
				// プレイヤー情報取得
				INetReqMypages_getSyncMypageData.SPlayerData playerData = (INetReqMypages_getSyncMypageData.SPlayerData)sendMessageScreen(screenMyPage.eReceiveMessage.GetPlayerData);
				// 聖石情報を更新
				playerData.stone_total = m_netGachaStone._data.stone_num;
				// プレイヤーデータの更新
				sendMessageScreen(screenMyPage.eReceiveMessage.SetPlayerData, playerData);
				sendMessageScreen(screenMyPage.eReceiveMessage.SetParameterStone, playerData.stone_total);
				// ユニットリストを更新
				if (resultList != null)
				{
					// ユニットリストの生成
					List<INetReqMypages_getAsyncMypageData.SUnit> source
					= (List<INetReqMypages_getAsyncMypageData.SUnit>)sendMessageScreen(screenMyPage.eReceiveMessage.GetUnitList);
					// Each won unit has its receive timer started and is appended to the owner's
					// unit list.
					foreach (INetReqMypages_getAsyncMypageData.SUnit temp in resultList)
					{
						if (temp != null)
						{
							// イベントユニットが当たった場合、受け取ってから約1.5秒後に
							// イベントユニットのExpユニットから、whid = 0.として処理する問題の対策
							temp.startReciveTimer();
							source.Add(temp);
						}
					}
					sendMessageScreen(screenMyPage.eReceiveMessage.SetUnitList, source);
				}

				// 次のシーンに引き渡す情報整理

				// ガチャトップでのボタン情報取得
				GachaButtonInfo gbi = getGachaButtonInfo(m_SelectButton,m_SelectButtonId);

				// 次シーンに非同期ガチャシーンからの帰りを示す復帰フラグを送る
				sendMessageScreen(screenGacha.eReceiveMessage.SetReturnBoxGachaFlag, true);
				// 次のシーンに引き渡す情報：ガチャタイプ
				sendMessageScreen(screenGacha.eReceiveMessage.SetReturnBoxGachaType, eReturnType.Rare);
				// 次のシーンに引き渡す情報：スター数
				sendMessageScreen(screenGacha.eReceiveMessage.SetNumUnit, gbi.count);
				// 次のシーンに引き渡す情報：演出の実行前に、コクピット表示をOFFにする
				// 演出スクリーンの表示演出開始、コクピット表示OFF、解像度調整演出。
				sendMessageScreen(screenGacha.eReceiveMessage.ChangeCategory, screenGacha.eCategory.EmissionDirect);
				// Before leaving, the return flag, the Rare type and the draw count were stored so
				// initialize reopens the stone panel; the plate stays hidden for the result
				// direction.
				m_releaseCockpitActiveFlag = false;
				m_Phase = ePhase.End;
			}
			break;
		//--------------------------------------------------------
		// 普通ガチャ実行
		//--------------------------------------------------------
		case ePhase.NormalGachaInit:

			//=========================================================================
			// 各種ヘルプ関連のメッセージ情報
			//=========================================================================
			INetReqGachaes_getBoxGachaData.CMedalData cons2medal = getMedalData(m_normalGachaPanelInfoList[m_uiNormalButton.getPage()].medalType);
			// The page shown by the medal panel picks the medal, and that medal's uid picks the
			// consume entry whose message is displayed.
			INetReqGachaes_getBoxGachaData.CConsumeData cons2 = getConsumeData(cons2medal.uid);
			// 封ムMessage
			if (cons2.howk_msg_id > 0)
			{
				string message = SystemManager.getMessageManager().
					getMessageCode(EResourceMessage.BOX_GACHA_MESSAGE,
						(ulong)cons2.howk_msg_id);
				uiLabelScrollHokeMessage.SetText(message, true);
			}
			else
			{
				// IDが無い場合は空文字を設定
				uiLabelScrollHokeMessage.SetText(string.Empty, false);
			}
			// カーソル付近の説明テキスト処理
			switch(m_uiNormalButton.getPage())
			{
			// Help text exists for pages 0 to 2; any other page leaves the previous text.
			case 0:
				sendMessageScreen(screenMyPage.eReceiveMessage.HelpMessage, ConvertMessage(mypageMessage.ELabels.GACHA_CONFIRM_BOX_NORMAL1_HELP_TEXT));
				break;
			case 1:
				sendMessageScreen(screenMyPage.eReceiveMessage.HelpMessage, ConvertMessage(mypageMessage.ELabels.GACHA_CONFIRM_BOX_NORMAL2_HELP_TEXT));
				break;
			case 2:
				sendMessageScreen(screenMyPage.eReceiveMessage.HelpMessage, ConvertMessage(mypageMessage.ELabels.GACHA_CONFIRM_BOX_NORMAL3_HELP_TEXT));
				break;
			}
			m_Phase = ePhase.NormalGachaWait;
			break;
		case ePhase.NormalGachaWait:
			if (m_bForceClose)
			{
				m_Phase = ePhase.OutInit;
			}
			else
			{				
				switch (m_SelectButton)
				{
				case eButtonLocalId.Back:									// 戻る
					m_Phase = ePhase.NextOutInit;
					break;
				case eButtonLocalId.Probability:							// 得率
					m_Phase = ePhase.ProbabilityInit;
					m_SelectButton = eButtonLocalId.None;
					break;
				case eButtonLocalId.Help:									// 状況説明
					m_Phase = ePhase.HelpInit;
					m_SelectButton = eButtonLocalId.None;
					break;
				case eButtonLocalId.TradingAct:								// 特商法
					m_Phase = ePhase.TradingActInit;
					m_SelectButton = eButtonLocalId.None;
					break;
				case eButtonLocalId.BtnWebViewBox1:							// 箱１情報
					m_selectWebViewBox = 1;
					m_Phase = ePhase.BoxWebViewInit;
					m_SelectButton = eButtonLocalId.None;
					break;
				case eButtonLocalId.BtnWebViewBox2:							// 箱２情報
					m_selectWebViewBox = 2;
					m_Phase = ePhase.BoxWebViewInit;
					m_SelectButton = eButtonLocalId.None;
					break;
				case eButtonLocalId.BtnWebViewBox3:							// 箱３情報
					m_selectWebViewBox = 3;
					m_Phase = ePhase.BoxWebViewInit;
					m_SelectButton = eButtonLocalId.None;
					break;
				case eButtonLocalId.BtnNmlL1:
				case eButtonLocalId.BtnNmlR1:
				case eButtonLocalId.BtnNmlL2:
				case eButtonLocalId.BtnNmlR2:
				case eButtonLocalId.BtnNmlL3:
				case eButtonLocalId.BtnNmlR3:
					// Medal buttons skip the confirmation dialog and go straight to the unit-limit
					// check.
					m_Phase = ePhase.UnitOverDialogStart;
					break;
				case eButtonLocalId.BtnStepup:							// ステップアップボタン
					m_Phase = ePhase.StepupDialogStart;
					m_SelectButton = eButtonLocalId.None;
					break;
				default:
					break;
				}

				// A page change by swipe or arrow retargets the box tone-down, the message and the
				// help text; m_boxType becomes the new page plus one.
				if (m_uiNormalButton.isChangedPage())
				{
					m_boxType = m_uiNormalButton.getPage() + 1;
					// 箱を薄暗く
					setUiBoxToneDown(m_boxType);
					//=========================================================================
					// 各種ヘルプ関連のメッセージ情報
					//=========================================================================
					INetReqGachaes_getBoxGachaData.CMedalData cons3medal = getMedalData(m_normalGachaPanelInfoList[m_uiNormalButton.getPage()].medalType);
					INetReqGachaes_getBoxGachaData.CConsumeData cons3 = getConsumeData(cons3medal.uid);
					// 封ムMessage
					if (cons3.howk_msg_id > 0)
					{
						string message = SystemManager.getMessageManager().
							getMessageCode(EResourceMessage.BOX_GACHA_MESSAGE,
								(ulong)cons3.howk_msg_id);
						uiLabelScrollHokeMessage.SetText(message, true);
					}
					else
					{
						// IDが無い場合は空文字を設定
						uiLabelScrollHokeMessage.SetText(string.Empty, false);
					}
					// カーソル付近の説明テキスト処理
					switch(m_uiNormalButton.getPage())
					{
					case 0:
						sendMessageScreen(screenMyPage.eReceiveMessage.HelpMessage, ConvertMessage(mypageMessage.ELabels.GACHA_CONFIRM_BOX_NORMAL1_HELP_TEXT));
						break;
					case 1:
						sendMessageScreen(screenMyPage.eReceiveMessage.HelpMessage, ConvertMessage(mypageMessage.ELabels.GACHA_CONFIRM_BOX_NORMAL2_HELP_TEXT));
						break;
					case 2:
						sendMessageScreen(screenMyPage.eReceiveMessage.HelpMessage, ConvertMessage(mypageMessage.ELabels.GACHA_CONFIRM_BOX_NORMAL3_HELP_TEXT));
						break;
					}

				}
				break;
			}
			break;
		case ePhase.NormalGachaNetFadeOutStart:
			// Fade-out before the medal request, as for stone draws.
			GameManager.requestFadeOut();
			m_Phase = ePhase.NormalGachaNetFadeOutWait;
			break;
		case ePhase.NormalGachaNetFadeOutWait:

			if (!GameManager.isFadeOutEnd())
			{
				break;
			}
			m_Phase = ePhase.NormalGachaNetInit;
			break;
		//--------------------------------------------------------
		// メダルガチャ通信開始
		//--------------------------------------------------------
		case ePhase.NormalGachaNetInit:
			GameManager.getScreenResident().getIndicator().setDisp(true);
			GachaButtonInfo NormalSelectInfo= getGachaButtonInfo(m_SelectButton,m_SelectButtonId);
			// The medal request carries the consume uid and the draw count of the chosen button,
			// looked up by local id and user value.
			m_netGachaMedal = new INetReqGachaes_boxGachaMedal((long)m_GachaInfo.id, NormalSelectInfo.uid, NormalSelectInfo.count);
			m_Phase = ePhase.NormalGachaNetWait;
			break;
		//--------------------------------------------------------
		// メダルガチャ通信終了待ち
		//--------------------------------------------------------
		case ePhase.NormalGachaNetWait:
			if (!m_netGachaMedal.isEnd()) break;
			GameManager.getScreenResident().getIndicator().setDisp(false);
			if (m_netGachaMedal.isCanceled() || m_netGachaMedal.isError())
			{
				GameManager.requestFadeIn();
				sendMessageScreen(screenGacha.eReceiveMessage.ChangeCategory, screenGacha.eCategory.Top);
				setEnableShortCut(true);
				m_Phase = ePhase.End;
			}
			else if(m_netGachaMedal._data.is_end_gacha)
			{
				// An ended gacha is handled as on the stone path.
				sendMessageScreen(screenMyPage.eReceiveMessage.SetGachaItem,m_netGachaMedal._data.gacha_info);
				CommonDialog limitFinishDialog = new CommonDialog();
				mDialog = limitFinishDialog.getMediator();
				addObject(limitFinishDialog);
				mDialog.setupDialog(
					CommonDialog.Small,
					SystemManager.getMessageManager()
					.getMessage(
						EResourceMessage.START_AUTO,
						188),
					false,
					false,
					new string[] {
					SystemManager.getMessageManager().getMessage(EResourceMessage.SYSTEM, 2)
				});
				mDialog.setButtonType(0, CommonDialog.ButtonType.ColorRed);
				mDialog.setBackButton(0);
				mDialog = limitFinishDialog.getMediator();
				m_Phase = ePhase.EndGacha;
			}
			else
			{
				// 成功と判断して次へ
				List<SUnit_gacha> resultList = new List<SUnit_gacha>();
				foreach (SBoxGachaResult temp in  m_netGachaMedal._data.ret_list)
				{
					if (temp.unit != null)
					{
						resultList.Add(temp.unit);
					}
				}
				sendMessageScreen(screenGacha.eReceiveMessage.SetUnitData, resultList);
				// プレイヤー情報取得
				INetReqMypages_getSyncMypageData.SPlayerData playerData = (INetReqMypages_getSyncMypageData.SPlayerData)sendMessageScreen(screenMyPage.eReceiveMessage.GetPlayerData);
				// プレイヤーデータの更新
				sendMessageScreen(screenMyPage.eReceiveMessage.SetPlayerData, playerData);

				// ユニットリストを更新
				if (resultList != null)
				{
					// ユニットリストの生成
					List<INetReqMypages_getAsyncMypageData.SUnit> source
					= (List<INetReqMypages_getAsyncMypageData.SUnit>)sendMessageScreen(screenMyPage.eReceiveMessage.GetUnitList);
					foreach (INetReqMypages_getAsyncMypageData.SUnit temp in resultList)
					{
						if (temp != null)
						{
							// イベントユニットが当たった場合、受け取ってから約1.5秒後に
							// イベントユニットのExpユニットから、whid = 0.として処理する問題の対策
							temp.startReciveTimer();
							source.Add(temp);
						}
					}
					sendMessageScreen(screenMyPage.eReceiveMessage.SetUnitList, source);
				}

				// 次のシーンに引き渡す情報整理

				// ガチャトップでのボタン情報取得
				GachaButtonInfo gbi = getGachaButtonInfo(m_SelectButton,m_SelectButtonId);

				// 次シーンに非同期ガチャシーンからの帰りを示す復帰フラグを送る
				sendMessageScreen(screenGacha.eReceiveMessage.SetReturnBoxGachaFlag, true);
				// 次のシーンに引き渡す情報：ガチャタイプ
				sendMessageScreen(screenGacha.eReceiveMessage.SetReturnBoxGachaType, (eReturnType)m_boxType);
				// 次のシーンに引き渡す情報：ガチャ回数
				sendMessageScreen(screenGacha.eReceiveMessage.SetNumUnit, gbi.count);

				// 次のシーンに引き渡す情報：演出の実行前に、コクピット表示をOFFにする
				// 演出スクリーンの表示演出開始、コクピット表示OFF、解像度調整演出。
				sendMessageScreen(screenGacha.eReceiveMessage.ChangeCategory, screenGacha.eCategory.EmissionDirect);
				// The return flag, m_boxType as the return type and the draw count were stored so
				// initialize reopens the same medal page; the player data is written back as read.
				m_releaseCockpitActiveFlag = false;
				m_Phase = ePhase.End;
			}
			break;

		//--------------------------------------------------------
		// ステップアップ確認
		//--------------------------------------------------------
		case ePhase.StepupDialogStart:
			// Two-choice step-up dialog; choice 1 confirms and the back key maps to choice 0.
			string warnText = ConvertMessage(mypageMessage.ELabels.GACHA_CONFIRM_BOX_STEPUP);
			string[] warnSelectItem = new string[2];
			warnSelectItem[0] = SystemManager.getMessageManager().getMessage(EResourceMessage.SYSTEM, 1);
			warnSelectItem[1] = SystemManager.getMessageManager().getMessage(EResourceMessage.SYSTEM, 0);
			CommonDialog StepupDialog = new CommonDialog();
			mDialog = StepupDialog.getMediator();
			addObject(StepupDialog);
			mDialog.setupDialog(CommonDialog.Small, warnText, false, false, warnSelectItem);
			mDialog.setToneDown(true);
			mDialog.setButtonType(1, CommonDialog.ButtonType.ColorRed);
			mDialog.setBackButton(0);
			m_Phase = ePhase.StepupDialogWait;
			break;
		case ePhase.StepupDialogWait:
			if (!mDialog.resultFix)
			{
				break;
			}
			// Cancel returns to the waiting phase that matches the current mode.
			if (mDialog.result == 1)
			{
				m_Phase = ePhase.StepupNetInit;
			}
			else
			{
				setEnableShortCut(true);
				m_SelectButton = eButtonLocalId.None;

				// 各種ガチャトップに戻る
				switch (m_mode)
				{
				case eMode.Rare:
					m_Phase = ePhase.RareGachaWait;
					break;
				case eMode.Normal:
					m_Phase = ePhase.NormalGachaWait;
					break;
				default:
					m_Phase = ePhase.RunWait;
					break;
				}
			}
			break;
		//--------------------------------------------------------
		// ステップアップ実行
		//--------------------------------------------------------
		case ePhase.StepupNetInit:
			GameManager.getScreenResident().getIndicator().setDisp(true);
			// The step-up request carries only the gacha id; the indicator stays on through the
			// image reload that follows.
			m_netGachaStepup = new INetReqGachaes_boxGachaStepup((long)m_GachaInfo.id);
			m_Phase = ePhase.StepupNetWait;
			break;
		//--------------------------------------------------------
		// ステップアップ終了待ち
		//--------------------------------------------------------
		case ePhase.StepupNetWait:
			if (!m_netGachaStepup.isEnd()) break;
			// Failure hides the indicator, fades in and returns to the gacha top, as the draw
			// paths do.
			if (m_netGachaStepup.isCanceled() || m_netGachaStepup.isError())
			{
				GameManager.getScreenResident().getIndicator().setDisp(false);
				GameManager.requestFadeIn();
				sendMessageScreen(screenGacha.eReceiveMessage.ChangeCategory, screenGacha.eCategory.Top);
				setEnableShortCut(true);
				m_Phase = ePhase.End;
			}
			else if(m_netGachaStepup._data.is_end_gacha)
			{
				GameManager.getScreenResident().getIndicator().setDisp(false);
				sendMessageScreen(screenMyPage.eReceiveMessage.SetGachaItem,m_netGachaStepup._data.gacha_info);
				CommonDialog limitFinishDialog = new CommonDialog();
				mDialog = limitFinishDialog.getMediator();
				addObject(limitFinishDialog);
				mDialog.setupDialog(
					CommonDialog.Small,
					SystemManager.getMessageManager()
					.getMessage(
						EResourceMessage.START_AUTO,
						188),
					false,
					false,
					new string[] {
						SystemManager.getMessageManager().getMessage(EResourceMessage.SYSTEM, 2)
					});
				mDialog.setButtonType(0, CommonDialog.ButtonType.ColorRed);
				mDialog.setBackButton(0);
				mDialog = limitFinishDialog.getMediator();
				m_Phase = ePhase.EndGacha;
			}
			else
			{
				// 成功と判断して次へ
				// ガチャ箱情報の再設定
				m_netBoxGachaData._data = m_netGachaStepup._data.box_gacha_data;

				// 箱ユニット画像のリリース予定リストを再生成
				m_releaseResourceList.Clear();
				// Current texture ids are saved before createBoxGachaInfoList rebuilds the
				// entries, because the rebuilt entries start with mTexId 0.
				foreach (var temp in m_boxGachaInfoList)
				{
					if(temp.mTexId == 0)continue;
					m_releaseResourceList.Add(temp.mTexId);
				}

				// 描画情報の作成
				createBoxGachaInfoList();						// ピックアップユニット情報リスト作成
				// The draw buttons are rebuilt from the new data; the top buttons, stone button
				// objects and medal panels are not recreated.
				createGachaButtonInfoList();					// ガチャ回数ボタン情報リスト作成

				m_Phase = ePhase.StepupReloadInit;
			}
			break;
		//--------------------------------------------------------
		// ステップアップ：リロード開始
		//--------------------------------------------------------
		case ePhase.StepupReloadInit:
			// The new box images load into the same container that still holds the old ones.
			foreach (BoxGachaInfo information in m_boxGachaInfoList)
			{
				if (information.mImageNo > -1)
				{
					string fileName = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_CharaUnitPng, information.mImageNo);
					information.mTexId = m_resourceIdContainer.Add(ResourceManager.requestLoadCache(fileName, EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE));
				}
			}
			m_Phase = ePhase.StepupReloadWait;
			break;
		//--------------------------------------------------------
		// ステップアップ：リロード開始終了待ち
		//--------------------------------------------------------
		case ePhase.StepupReloadWait:

			// Returns, as in LoadWait, so base.update is skipped until every texture in the
			// container has loaded.
			if (!m_resourceIdContainer.IsLoaded()) return;

			//--------------------------------------------------------
			// 描画を再設定
			//--------------------------------------------------------
			setBoxCharaTexture();							// キャラクターテクスチャをセット
			setBoxCharaAttribute();							// キャラクターの属性をセット
			setLabelBoxAmount();							// ボックスラベルをセット
			setLabelLimitDateTime();						// ガチャ箱の残り時間をセット

			// 発見文字：更新
			getManageGameObject((int)eUiObject.ButtonFound).SetActive(m_netBoxGachaData._data.box_gacha_data.is_stepup_enable);

			//--------------------------------------------------------
			// リリース
			//--------------------------------------------------------
			foreach (uint temp in m_releaseResourceList)
			{
				// Old textures are freed only now, after the boxes point at the new ones.
				m_resourceIdContainer.ReleaseResource(temp);
			}

			GameManager.getScreenResident().getIndicator().setDisp(false);

			// キー操作を再び有効化
			setEnableShortCut(true);
			// 次のフェイズへ移動
			switch (m_mode)
			{
			// The current panel's tone-down and labels are refreshed from the new data before its
			// init phase runs again.
			case eMode.Rare:
				{
					// 箱のトーンダウン設定は、レアガチャ、ノーマルガチャ、の両方で実行する
					setUiBoxToneDown(m_boxType);

					// レアガチャボタンラベルを更新
					setLabelRareGachaButton();

					m_Phase = ePhase.RareGachaInit;
				}
				break;
			case eMode.Normal:
				{
					// 箱のトーンダウン設定は、レアガチャ、ノーマルガチャ、の両方で実行する
					setUiBoxToneDown(m_boxType);

					setLabelNormalGachaButton();				// 通常ガチャボタンのラベル
					m_SelectButton = eButtonLocalId.None;
					m_Phase = ePhase.NormalGachaInit;
				}
				break;
			default:
				m_Phase = ePhase.RunWait;
				break;
			}
			break;
		//--------------------------------------------------------
		// 得率　表示待ち
		//--------------------------------------------------------
		case ePhase.ProbabilityInit:
			// Probability page for the whole box, with 0 as the path suffix.
			WebView.create(
				"http://production.gameserver.example/Server/v13010/Webviews/boxGachaRareProbability",
				true,
				"/" + m_GachaInfo.g_id.ToString() + "/" + 0,
				0, 0, 0, 0);
			m_Phase = ePhase.ProbabilityWait;
			break;

		case ePhase.ProbabilityWait:
			// Same poll as StartWebView; once the view closes the controls come back and the
			// current mode's waiting phase resumes.
			if ( null != Utility.getGameObject(null, "WebView") ) break;
			setEnableButton(true);
			setEnableShortCut(true);

			switch (m_mode)
			{
			case eMode.Rare:
				m_Phase = ePhase.RareGachaWait;
				break;
			case eMode.Normal:
				m_Phase = ePhase.NormalGachaWait;
				break;
			default:
				m_Phase = ePhase.RunWait;
				break;
			}
			break;
		//--------------------------------------------------------
		// 状況説明　表示待ち
		//--------------------------------------------------------
		case ePhase.HelpInit:
			// The help web view takes no gacha-specific path.
			WebView.create("http://production.gameserver.example/Server/v13010/Webviews/helpGacha", true, 0, 0, 0, 0);
			m_Phase = ePhase.HelpWait;
			break;

		case ePhase.HelpWait:
			if ( null != Utility.getGameObject(null, "WebView") ) break;
			setEnableButton(true);
			setEnableShortCut(true);
			switch (m_mode)
			{
			case eMode.Rare:
				m_Phase = ePhase.RareGachaWait;
				break;
			case eMode.Normal:
				m_Phase = ePhase.NormalGachaWait;
				break;
			default:
				m_Phase = ePhase.RunWait;
				break;
			}
			break;
		//--------------------------------------------------------
		// 箱情報表示　表示待ち
		//--------------------------------------------------------
		case ePhase.BoxWebViewInit:
			// The path suffix is the box number 1 to 3 chosen in the waiting phase.
			WebView.create(
				"http://production.gameserver.example/Server/v13010/Webviews/boxGachaRareProbability",
				true,
				"/" + m_GachaInfo.g_id.ToString() + "/" + m_selectWebViewBox.ToString(),
				0, 0, 0, 0);
			m_Phase = ePhase.BoxWebViewWait;
			break;

		case ePhase.BoxWebViewWait:
			if ( null != Utility.getGameObject(null, "WebView") ) break;
			setEnableButton(true);
			setEnableShortCut(true);
			switch (m_mode)
			{
			case eMode.Rare:
				m_Phase = ePhase.RareGachaWait;
				break;
			case eMode.Normal:
				m_Phase = ePhase.NormalGachaWait;
				break;
			default:
				m_Phase = ePhase.RunWait;
				break;
			}
			break;
		//--------------------------------------------------------
		// 特商法　MOBAGEのポップアップ待ち
		//--------------------------------------------------------
		case ePhase.TradingActInit:
			// The phase is set before the document opens, so the dismiss callback's phase change
			// is not overwritten afterwards.
			m_Phase = ePhase.TradingActWait;
			GameManager.openMobageDocument(GameManager.eDOCUMENT_TYPE.TOKUSHOHO,new DialogCompleteCallBackLib.onDismiss(CallbackTradingActEnd));
			break;
		case ePhase.TradingActWait:
			// Nothing to do here; CallbackTradingActEnd moves the phase when the document closes.
			break;
		//--------------------------------------------------------
		// 簡易確認＋聖石不足確認
		//--------------------------------------------------------
		case ePhase.StoneNotEnoughDialogStart:
			// Two-choice prompt: choice 1 opens the stone purchase object, choice 0 returns to the
			// stone panel.
			string GachaWarningText = ConvertMessage(mypageMessage.ELabels.GACHA_CONFIRM_RARE_WARNING_DIA);
			string[] regiSelectItem2 = new string[2];
			regiSelectItem2[0] = ConvertMessage(mypageMessage.ELabels.DIAMOND_PURCHASE_CONFIRM_BUTTON_01);
			regiSelectItem2[1] = ConvertMessage(mypageMessage.ELabels.DIAMOND_PURCHASE_CONFIRM_BUTTON_00);
			CommonDialog GachaWarningDialog = new CommonDialog();
			mDialog = GachaWarningDialog.getMediator();
			addObject(GachaWarningDialog);
			mDialog.setupDialog(CommonDialog.Small, GachaWarningText, false, false, regiSelectItem2);
			mDialog.setToneDown(true);
			mDialog.setButtonType(1, CommonDialog.ButtonType.ColorRed);
			mDialog.setBackButton(0);
			m_Phase = ePhase.StoneNotEnoughDialogWait;
			break;

		case ePhase.StoneNotEnoughDialogWait:
			if (!mDialog.resultFix)
			{
				break;
			}
			if (mDialog.result == 1)
			{
				objectShopDiamondPurchase shop = new objectShopDiamondPurchase(null);
				m_shopObject = addObject(shop);
				m_Phase = ePhase.StoneShopWait;
			}
			else
			{
				setEnableShortCut(true);
				m_SelectButton = eButtonLocalId.None;
				m_Phase = ePhase.RareGachaWait;
			}
			// The mediator is dropped after either choice; the prompt may be built again after the
			// shop closes.
			mDialog = null;
			break;
		case ePhase.StoneShopWait:
			// Waits for the purchase object to die, then refreshes the stone label and checks the
			// cost again.
			if (getScreen().isObjectAlive(m_shopObject)) break;
			updateDiaCountButton();
			{
				GachaButtonInfo shopSelectInfo= getGachaButtonInfo(m_SelectButton,m_SelectButtonId);
				// Still too few stones reopens the prompt; enough returns to the stone panel,
				// where the player presses the draw button again rather than drawing now.
				if (getDiamondAmount() < shopSelectInfo.cost)
				{
					m_Phase = ePhase.StoneNotEnoughDialogStart;
				}
				else
				{
					setEnableShortCut(true);
					m_SelectButton = eButtonLocalId.None;
					m_Phase = ePhase.RareGachaWait;
				}
			}
			break;
		//--------------------------------------------------------
		// 上限切れ警告ダイアログ
		//--------------------------------------------------------
		case ePhase.UnitOverDialogStart:

			// A dialog left from an earlier attempt is discarded first.
			if (m_warningDialog != null)
			{
				m_warningDialog.requestDead();
				m_warningDialog = null;
			}

			m_warningDialog = new objectWarningDialog();

			long type = 1;

			m_warningDialog.Init(type, getScreenId());

			m_warningDialog.LimitPlusUnit = 100;

			// Create returning false means no warning is shown: the dialog is discarded and the
			// draw continues to the fade-out for the current mode.
			if (m_warningDialog.Create())
			{
				m_Phase = ePhase.UnitOverDialogWait;
			}
			else
			{
				m_warningDialog.requestDead();
				m_warningDialog = null;
				if (m_mode == eMode.Rare)
				{
					m_Phase = ePhase.RareGachaNetFadeOutStart;
				}
				else
				{
					m_Phase = ePhase.NormalGachaNetFadeOutStart;
				}
			}
			break;
		case ePhase.UnitOverDialogWait:

			if (!m_warningDialog.isEndDialog())
			{
				break;
			}

			// Back resumes the current panel; every other result changes the owner's category and
			// plays this screen out.
			switch (m_warningDialog.GetResult())
			{
			case objectWarningDialog.eResult.Back:
				if (m_mode == eMode.Rare)
				{
					m_SelectButton = eButtonLocalId.None;
					m_Phase = ePhase.RareGachaWait;				// ガチャ選択へ戻る
				}
				else
				{
					m_SelectButton = eButtonLocalId.None;
					m_Phase = ePhase.NormalGachaWait;			// ガチャ選択へ戻る
				}
				setEnableShortCut(true);
				break;
			case objectWarningDialog.eResult.GoHome:
				sendMessageScreen(screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Home);
				m_Phase = ePhase.OutInit;						// ガチャ終了へ
				break;
			case objectWarningDialog.eResult.GoShop:
				sendMessageScreen(screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Shop);
				m_Phase = ePhase.OutInit;						// ガチャ終了へ
				break;
			case objectWarningDialog.eResult.GoUnit:
				sendMessageScreen(screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Unit);
				m_Phase = ePhase.OutInit;						// ガチャ終了へ
				break;
			case objectWarningDialog.eResult.GoItem:
				// 引数の「汎用アイテム」の値＝３ とすれば、汎用のアイテム一覧を開く
				sendMessageScreen(screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Pub, 3);
				m_Phase = ePhase.OutInit;						// ガチャ終了へ
				break;
			case objectWarningDialog.eResult.GoEquip:
				// 引数の「装備品一覧」の値＝４ にすれば、装備品一覧へ
				sendMessageScreen(screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Pub, 4);
				m_Phase = ePhase.OutInit;						// ガチャ終了へ
				break;
			case objectWarningDialog.eResult.GoPartyEdit:
				// 引数の「所有ユニット」→「編成情報」のボタン
				sendMessageScreen(screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Unit, 2);
				m_Phase = ePhase.OutInit;						// ガチャ終了へ
				break;
			}
			break;
		// End does nothing; the owner polls IsClose and removes this object.
		case ePhase.End:
			break;
		}

		// The base update runs every frame except when a load wait returns early.
		base.update();
	}
	
	/// <summary>
	/// 破棄
	/// </summary>
	public override void release()
	{
		// Restores the parameter plate hidden in initialize, unless a draw handed control to the
		// result direction.
		if (m_releaseCockpitActiveFlag)
		{
			sendMessageScreen(screenMyPage.eReceiveMessage.SetActiveParameterPlate, true);
		}
		setActiveFlag(false);
		// Frees every texture still held, including those loaded after a step-up.
		m_resourceIdContainer.ReleaseResourceAll();
		base.release();
	}
	#endregion


	#region ローカル関数群
	/// <summary>
	/// Label text from the START_AUTO message table, keyed by the ELabels value.
	/// </summary>
	private string ConvertMessage(mypageMessage.ELabels in_LabelType)
	{
		return SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, (int)in_LabelType);
	}
	/// <summary>
	/// Formatted variant of ConvertMessage with the same key.
	/// </summary>
	private string ConvertFormatMessage(mypageMessage.ELabels in_Label, params object[] in_Args)
	{
		return SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, (int)in_Label, in_Args);
	}
	//--------------------------------------------------------
	private void CallbackTradingActEnd()
	{
		// Dismiss callback of the trading-act document: restores the controls and resumes the
		// waiting phase for the current mode.
		setEnableButton(true);
		setEnableShortCut(true);
		switch (m_mode)
		{
		case eMode.Rare:
			m_Phase = ePhase.RareGachaWait;
			break;
		case eMode.Normal:
			m_Phase = ePhase.NormalGachaWait;
			break;
		default:
			m_Phase = ePhase.RunWait;
			break;
		}
	}
	//--------------------------------------------------------
	/// <summary>
	/// 下部ボタン有効フラグをセット
	/// </summary>
	/// <param name="flag">有効フラグ.</param>
	private void setEnableButton(bool flag)
	{
		// Each of the four bottom buttons has both its UIButton and its UIButtonMessage toggled,
		// so a disabled button neither looks pressable nor sends a message.
		getManageGameObject((int)eUiObject.ButtonBack).GetComponent<UIButton>().isEnabled = flag;
		getManageGameObject((int)eUiObject.ButtonBack).GetComponent<UIButtonMessage>().enabled = flag;
		getManageGameObject((int)eUiObject.ButtonProbability).GetComponent<UIButton>().isEnabled = flag;
		getManageGameObject((int)eUiObject.ButtonProbability).GetComponent<UIButtonMessage>().enabled = flag;
		getManageGameObject((int)eUiObject.ButtonHelp).GetComponent<UIButton>().isEnabled = flag;
		getManageGameObject((int)eUiObject.ButtonHelp).GetComponent<UIButtonMessage>().enabled = flag;
		getManageGameObject((int)eUiObject.ButtonTokusho).GetComponent<UIButton>().isEnabled = flag;
		getManageGameObject((int)eUiObject.ButtonTokusho).GetComponent<UIButtonMessage>().enabled = flag;
	}
	
	//--------------------------------------------------------
	/// <summary>
	/// ショートカットの切り替え処理
	/// </summary>
	/// <param name="flag">ショートカットの状態</param>
	private void setEnableShortCut(bool flag)
	{
		// Disabling first backs up the current shortcut state and then disables it; enabling
		// restores that backup.
		if (flag)
		{
			sendMessageScreen(screenMyPage.eReceiveMessage.RestoreShortcut, 0);
		}
		else
		{
			sendMessageScreen(screenMyPage.eReceiveMessage.BackupShortcut, 0);
			sendMessageScreen(screenMyPage.eReceiveMessage.SetShortcutDisable);
		}
	}

	//--------------------------------------------------------
	// ボタン関連
	//--------------------------------------------------------

	/// <summary>
	/// ボックスボタン：オブジェクトセット
	/// </summary>
	/// <param name="mode">モード.</param>
	private void setButtonObject(eMode mode)
	{
		// TOP画面
		if (mode == eMode.Top)
		{
			// The top button group shows only in Top mode, and ButtonRareFirst is hidden in every
			// mode.
			getManageGameObject((int)eUiObject.ButtonTop).SetActive(true);
		}
		else
		{
			getManageGameObject((int)eUiObject.ButtonTop).SetActive(false);
		}

		// レアガチャ
		if (mode == eMode.Rare)
		{
			getManageGameObject((int)eUiObject.ButtonRare).SetActive(true);
			getManageGameObject((int)eUiObject.ButtonRareFirst).SetActive(false);
		}
		else
		{
			getManageGameObject((int)eUiObject.ButtonRare).SetActive(false);
			getManageGameObject((int)eUiObject.ButtonRareFirst).SetActive(false);
		}
	}

	/// <summary>
	/// ボタン表示演出開始
	/// </summary>
	/// <param name="mode">モード.</param>
	private void playInButtonObject(eMode mode)
	{
		switch (mode)
		{
		case eMode.Top:
			// Stop before Play restarts the clip even if the previous one was still running.
			getManageGameObject((int)eUiObject.ButtonTop).GetComponent<Animation>().Stop();
			getManageGameObject((int)eUiObject.ButtonTop).GetComponent<Animation>().Play(szUiAnimName[(int)eUiAnim.ButtonTopIn]);
			break;
		case eMode.Rare:
			getManageGameObject((int)eUiObject.ButtonRare).GetComponent<Animation>().Stop();
			getManageGameObject((int)eUiObject.ButtonRare).GetComponent<Animation>().Play(szUiAnimName[(int)eUiAnim.ButtonRareIn]);
			break;
		case eMode.Normal:
			// The medal panel animates itself and centers on m_page.
			m_uiNormalButton.playIn(m_page);
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// ボタン表示演出終了
	/// </summary>
	/// <param name="mode">モード.</param>
	private void playOutButtonObject(eMode mode)
	{
		switch (mode)
		{
		case eMode.Top:
			getManageGameObject((int)eUiObject.ButtonTop).GetComponent<Animation>().Stop();
			getManageGameObject((int)eUiObject.ButtonTop).GetComponent<Animation>().Play(szUiAnimName[(int)eUiAnim.ButtonTopOut]);
			break;
		case eMode.Rare:
			getManageGameObject((int)eUiObject.ButtonRare).GetComponent<Animation>().Stop();
			getManageGameObject((int)eUiObject.ButtonRare).GetComponent<Animation>().Play(szUiAnimName[(int)eUiAnim.ButtonRareOut]);
			break;
		case eMode.Normal:
			m_uiNormalButton.playOut();
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// アニメーション中：フラグ
	/// </summary>
	/// <returns><c>true</c>If is playing button object; otherwise, <c>false</c>.</returns>
	/// <param name="mode">Mode.</param>
	private bool isPlayingButtonObject(eMode mode)
	{
		// Used by NextOutWait and NextInWait; in Normal mode the panel also reports its centering
		// waits as playing.
		switch (mode)
		{
		case eMode.Top:
			return getManageGameObject((int)eUiObject.ButtonTop).GetComponent<Animation>().isPlaying;
		case eMode.Rare:
			return getManageGameObject((int)eUiObject.ButtonRare).GetComponent<Animation>().isPlaying;
		case eMode.Normal:
			return m_uiNormalButton.isPlaying();
		default:
			break;
		}
		// None and any other mode report not playing, so the transition goes on.
		return false;
	}

	/// <summary>
	/// ボックスをトーンダウン
	/// </summary>
	/// <param name="boxType">箱タイプ.</param>
	private void setUiBoxToneDown(int boxType)
	{
		// Box types outside 0 to 3 leave the boxes as they are.
		if (boxType < 0 || m_boxTypeMax <= boxType)
		{
			return;
		}

		// TOP画面以外の位置づけは０から開始されており、無条件で+1している。よって、TOP時は内部で変換する
		long uid = 0;
		// Box type 0 uses the stone entry's fixed uid; 1 to 3 go through the top button whose page
		// is the box type minus 1.
		switch (boxType)
		{
		case 0:
			uid = 576460752303423488;
			break;
		default:
			GachaTopButtonInfo info = getGachaTopButtonInfoFromBoxType(boxType);
			uid = info.mUid;
			break;
		}

		// 箱ガチャの接続情報から、レアリティーの情報を取得する
		INetReqGachaes_getBoxGachaData.CConsumeData consumeData = getConsumeData(uid);
		// target[i] marks rarity index i (0 for one star up to 5 for six stars) as reachable by
		// this cost. For min_rare 2 and max_rare 4, indexes 2, 3 and 4 are true, so boxes 2, 3 and
		// 4 stay lit and boxes 1, 5 and 6 are greyed.
		bool[] target = new bool[6];
		for (int i = 0; i < 6; ++i)
		{
			if (consumeData.min_rare <= i && i <= consumeData.max_rare)
			{
				target[i] = true;
			}
			else
			{
				target[i] = false;
			}
		}

		// Box1 shows rarity index 5 down to Box4 at index 2; Box6 takes index 1 and Box5 index 0,
		// the same pairing setLabelBoxAmount uses.
		m_uiBox1.setToneDown(!target[5]);
		m_uiBox2.setToneDown(!target[4]);
		m_uiBox3.setToneDown(!target[3]);
		m_uiBox4.setToneDown(!target[2]);
		m_uiBox6.setToneDown(!target[1]);
		m_uiBox5.setToneDown(!target[0]);
	}

	//--------------------------------------------------------
	// コスト関連
	//--------------------------------------------------------

	/// <summary>
	/// 箱ガチャのNET情報から引く金額タイプに変換
	/// </summary>
	/// <returns>The cost type.</returns>
	/// <param name="netMedalType">メダル種別.</param>
	private eCostType getCostType(eNetMedalType netMedalType)
	{
		// The two enums number medals differently: net ids run Green 0, Silver 1, Gold 2, while
		// cost types run Gold 1, Silver 2, Green 3. Net id 2 therefore maps to GoldMedal (1); any
		// unlisted value gives None.
		switch (netMedalType)
		{
		case eNetMedalType.GoldMedal:
			return eCostType.GoldMedal;
		case eNetMedalType.SilverMedal:
			return eCostType.SilverMedal;
		case eNetMedalType.GreenMedal:
			return eCostType.GreenMedal;
		default:
			break;
		}
		return eCostType.None;
	}
	/// <summary>
	/// 箱ガチャ用に用意したガチャ情報ネットワーク情報から引く金額タイプに変換
	/// </summary>
	/// <returns>The cost type.</returns>
	/// <param name="costType">コストタイプ.</param>
	private eNetMedalType getNetMedalType(eCostType costType)
	{
		// Inverse of getCostType; Star and None give eNetMedalType.None.
		switch (costType)
		{
		case eCostType.GoldMedal:
			return eNetMedalType.GoldMedal;
		case eCostType.SilverMedal:
			return eNetMedalType.SilverMedal;
		case eCostType.GreenMedal:
			return eNetMedalType.GreenMedal;
		default:
			break;
		}
		return eNetMedalType.None;
	}
	/// <summary>
	/// 対象箱の残り在庫数を返す
	/// </summary>
	/// <returns>残り在庫数</returns>
	/// <param name="costType">コストタイプ.</param>
	private int getBoxRemainNum(eCostType costType)
	{
		INetReqGachaes_getBoxGachaData.CMedalData medalData;

		long uid = 0;
		// The stone cost uses the fixed uid; a medal cost finds the medal by net type and uses its
		// uid to reach the consume entry.
		if((int)costType == (int)eCostType.Star)
		{
			uid = 576460752303423488;
		}
		else
		{
			medalData = getMedalData((int)getNetMedalType(costType));
			uid = medalData.uid;
		}

		INetReqGachaes_getBoxGachaData.CConsumeData consumeData = getConsumeData(uid);

		int sum = 0;
		// Sums remain_num over the rarity range this cost can draw. With min_rare 0, max_rare 2
		// and remains of 10, 5 and 3, the result is 18.
		for (int i = consumeData.min_rare; i <= consumeData.max_rare; ++i)
		{
			sum += m_netBoxGachaData._data.rare_list[i].remain_num;
		}

		return sum;
	}

	//--------------------------------------------------------
	// ボックスガチャ情報
	//--------------------------------------------------------
	/// <summary>
	/// ボックスガチャ情報を作成
	/// </summary>
	private void createBoxGachaInfoList()
	{
		// The list object is reused; Clear drops the previous six entries.
		if (m_boxGachaInfoList == null)
		{
			m_boxGachaInfoList = new List<BoxGachaInfo>();
		}
		m_boxGachaInfoList.Clear();

		BoxGachaInfo information = new BoxGachaInfo();
		// An entry is added for every rarity even when rare_list is shorter or max_num is 0, so
		// the index positions stay fixed; the Count check keeps the index in range.
		if (m_netBoxGachaData._data.rare_list.Count >= 6 && m_netBoxGachaData._data.rare_list[5].max_num > 0)
		{
			// ★６
			information.mBestUid = (ulong)m_netBoxGachaData._data.rare_list[5].best_uid;
			information.mImageNo = getImageNo(information.mBestUid);
			information.mAmount = m_netBoxGachaData._data.rare_list[5].remain_num;
			information.mAmountMax = m_netBoxGachaData._data.rare_list[5].max_num;
		}
		m_boxGachaInfoList.Add(information);
		
		information = new BoxGachaInfo();
		if (m_netBoxGachaData._data.rare_list.Count >= 5 && m_netBoxGachaData._data.rare_list[4].max_num > 0)
		{
			// ★５
			information.mBestUid = (ulong)m_netBoxGachaData._data.rare_list[4].best_uid;
			information.mImageNo = getImageNo(information.mBestUid);
			information.mAmount = m_netBoxGachaData._data.rare_list[4].remain_num;
			information.mAmountMax = m_netBoxGachaData._data.rare_list[4].max_num;
		}
		m_boxGachaInfoList.Add(information);
		
		information = new BoxGachaInfo();
		if (m_netBoxGachaData._data.rare_list.Count >= 4 && m_netBoxGachaData._data.rare_list[3].max_num > 0)
		{
			// ★４
			information.mBestUid = (ulong)m_netBoxGachaData._data.rare_list[3].best_uid;
			information.mImageNo = getImageNo(information.mBestUid);
			information.mAmount = m_netBoxGachaData._data.rare_list[3].remain_num;
			information.mAmountMax = m_netBoxGachaData._data.rare_list[3].max_num;
		}
		m_boxGachaInfoList.Add(information);

		information = new BoxGachaInfo();
		// Rarities three to one carry only counts, with no pickup uid or image.
		if (m_netBoxGachaData._data.rare_list.Count >= 3 && m_netBoxGachaData._data.rare_list[2].max_num > 0)
		{
			// ★３
			information.mAmount = m_netBoxGachaData._data.rare_list[2].remain_num;
			information.mAmountMax = m_netBoxGachaData._data.rare_list[2].max_num;
		}
		m_boxGachaInfoList.Add(information);

		information = new BoxGachaInfo();
		if (m_netBoxGachaData._data.rare_list.Count >= 2 && m_netBoxGachaData._data.rare_list[1].max_num > 0)
		{
			// ★２
			information.mAmount = m_netBoxGachaData._data.rare_list[1].remain_num;
			information.mAmountMax = m_netBoxGachaData._data.rare_list[1].max_num;
		}
		m_boxGachaInfoList.Add(information);

		information = new BoxGachaInfo();
		if (m_netBoxGachaData._data.rare_list.Count >= 1 && m_netBoxGachaData._data.rare_list[0].max_num > 0)
		{
			// ★１
			information.mAmount = m_netBoxGachaData._data.rare_list[0].remain_num;
			information.mAmountMax = m_netBoxGachaData._data.rare_list[0].max_num;
		}
		m_boxGachaInfoList.Add(information);
	}

	//--------------------------------------------------------
	// トップ画面：ボタン情報
	//--------------------------------------------------------

	/// <summary>
	/// トップ画面のボタン情報を作成
	/// </summary>
	private void createGachaTopButtonInfoList()
	{
		// The list is rebuilt from the current box data on each call.
		m_gachaTopButtonInfoList.Clear();
		int id = 0;

		// ダイヤガチャは一番初めに積む
		if (m_netBoxGachaData._data.stone_list != null && m_netBoxGachaData._data.stone_list.Count > 0)
		{
			// ダイヤガチャは固定UIDのメダル扱い
			GachaTopButtonInfo info = new GachaTopButtonInfo();
			// The stone entry has no medal record, so it is given the fixed uid that its consume
			// entry uses.
			info.mUid = 576460752303423488;
			info.mId = id++;
			info.mCostType = eCostType.Star;
			m_gachaTopButtonInfoList.Add(info);
		}

		// ダイヤガチャ以外の情報
		if (m_netBoxGachaData._data.medal_list != null)
		{
			foreach (INetReqGachaes_getBoxGachaData.CMedalData temp in m_netBoxGachaData._data.medal_list)
			{
				GachaTopButtonInfo info = new GachaTopButtonInfo();
				info.mUid = temp.uid;
				info.mId = id++;
				// The medal's id is read as an eNetMedalType and converted, so an unknown id
				// yields cost type None.
				info.mCostType = getCostType((eNetMedalType)temp.id);
				m_gachaTopButtonInfoList.Add(info);
			}
			// コストタイプ順にソートして配置する
			m_gachaTopButtonInfoList.Sort(SortGachaTopButtonInfoList);
		}

		// ノーマルガチャにページ情報を引き継ぎ
		{
			// Pages are numbered after sorting, so among the medals present the order is Gold,
			// Silver, Green. With a stone entry plus Gold and Green medals, Gold gets page 0 and
			// Green page 1.
			int page = 0;
			foreach (GachaTopButtonInfo info in m_gachaTopButtonInfoList)
			{
				// メダルガチャのみページ設定をする
				switch (info.mCostType)
				{
				case eCostType.GoldMedal:
				case eCostType.SilverMedal:
				case eCostType.GreenMedal:
					info.mPage = page++;
					break;
				default:
					break;
				}
			}
		}
	}

	/// <summary>
	/// トップ画面ボタン情報をコストタイプ順に並べるための比較
	/// </summary>
	/// <param name="a">比較対象1</param>
	/// <param name="b">比較対象2</param>
	private static int SortGachaTopButtonInfoList(GachaTopButtonInfo a, GachaTopButtonInfo b)
	{
		// Compares only the cost type.
		if (a.mCostType < b.mCostType) return -1;
		if (a.mCostType > b.mCostType) return 1;
		return 0;
	}


	/// <summary>
	/// ガチャトップ画面のボタン情報を取得
	/// </summary>
	/// <returns>ガチャトップ画面：ボタン情報</returns>
	/// <param name="id">識別子.</param>
	private GachaTopButtonInfo getGachaTopButtonInfo(int id)
	{
		// Linear search by mId; null when no button has that id.
		foreach (GachaTopButtonInfo info in m_gachaTopButtonInfoList)
		{
			if (info.mId == id)
			{
				return info;
			}
		}
		return null;
	}

	private GachaTopButtonInfo getGachaTopButtonInfoFromBoxType(int boxType)
	{
		// The page is the box type minus 1, so box type 3 looks up page 2; null when no medal has
		// that page.
		int page = boxType - (int)eReturnType.Normal1;
		foreach (GachaTopButtonInfo info in m_gachaTopButtonInfoList)
		{
			if (info.mPage == page)
			{
				return info;
			}
		}
		return null;

	}

	private GachaTopButtonInfo getGachaTopButtonInfoRare()
	{
		// First entry with cost type Star, or null.
		foreach (GachaTopButtonInfo info in m_gachaTopButtonInfoList)
		{
			if (info.mCostType == eCostType.Star)
			{
				return info;
			}
		}
		return null;
	}

	/// <summary>
	/// トップ画面のボタンを生成して配置
	/// </summary>
	private void createGachaTopButtonObj()
	{
		// Clones go under the grid, which is told to reposition once all are added.
		GameObject grid = getManageGameObject((int)eUiObject.TopButtonGrid);

		foreach (GachaTopButtonInfo info in m_gachaTopButtonInfoList)
		{
			if (info.mCostType == eCostType.Star)
			{
				// Clone names carry the entry's mId to keep them distinct.
				info.mObj = getManageObject((int)eUiObject.ButtonTopStar, "topButton_" + info.mId);
			}
			else
			{
				info.mObj = getManageObject((int)eUiObject.ButtonTopMedal1, "topButton_" + info.mId);
			}
			// インスタンス追加の完了通知を受けて、初期化の完了通知を送信
			initializeImmediate(addObject(info.mObj, info.mObj.getRootGameObject()));

			// Reparenting under the grid lets UIGrid lay the buttons out in list order.
			info.mObj.getGameObject().transform.parent = grid.transform;

			// 生成したオブジェクトにタッチイベントを付与
			info.mObj.getGameObject().GetComponent<UIButtonMessage>().SetValue(info.mId);

			// ボタン情報を記録
			if (info.mCostType == eCostType.Star)
			{
				// 聖石ラベル
				getGameObject(info.mObj.getGameObject(), "button-star_label_top").GetComponent<UILabel>().text = ConvertMessage(mypageMessage.ELabels.GACHA_CONFIRM_BOX_TOP_NUM_LABEL);
				// The stone button shows the player's current stone total and is enabled from its
				// consume entry.
				getGameObject(info.mObj.getGameObject(), "button-star_label").GetComponent<UILabel>().text = ConvertFormatMessage(mypageMessage.ELabels.GACHA_CONFIRM_BOX_NUM, getDiamondAmount());
				// ボタン有効フラグ
				INetReqGachaes_getBoxGachaData.CConsumeData cons = getConsumeData(info.mUid);
				info.mObj.getGameObject().GetComponent<UIButton>().isEnabled = cons.enable;
			}
			else
			{
				INetReqGachaes_getBoxGachaData.CMedalData medalData = null;
				// A medal button shows the held amount; without a matching medal record it shows 0
				// and keeps the template color.
				medalData = getMedalData((int)getNetMedalType(info.mCostType));

				int medalAmount = 0;
				if (medalData != null)
				{
					// メダルカラー
					getGameObject(info.mObj.getGameObject(), "button-medal_icon").GetComponent<UIColorReference>().blendColor
						= getMedalColor((ulong)medalData.uid);
					medalAmount = medalData.amount;
				}

				// メダルラベル
				getGameObject(info.mObj.getGameObject(), "button-star_label_top").GetComponent<UILabel>().text = ConvertMessage(mypageMessage.ELabels.GACHA_CONFIRM_BOX_TOP_NUM_LABEL);
				getGameObject(info.mObj.getGameObject(), "button_label").GetComponent<UILabel>().text = ConvertFormatMessage(mypageMessage.ELabels.GACHA_CONFIRM_BOX_NUM, medalAmount);
			}
		}
		
		// 反映
		grid.GetComponent<UIGrid>().repositionNow = true;
		
		// テンプレートを非表示
		getManageGameObject((int)eUiObject.ButtonTopStar).SetActive(false);
		// The templates are hidden only after every clone has been made from them.
		getManageGameObject((int)eUiObject.ButtonTopMedal1).SetActive(false);
	}

	//--------------------------------------------------------
	// ガチャ回数ボタン情報
	//--------------------------------------------------------
	/// <summary>
	/// ボタンガチャ情報を作成
	/// </summary>
	private void createGachaButtonInfoList()
	{
		// Built in two passes, stone buttons first and then two buttons per medal, with ids
		// running across both.
		if (m_gachaButtonInfoList == null)
		{
			m_gachaButtonInfoList = new List<GachaButtonInfo>();
		}
		m_gachaButtonInfoList.Clear();
		int id = 0;												// ボタンID

		// まずは引く金額が聖石の場合の頭数を作る
		{
			for (int i = 0; i < m_netBoxGachaData._data.stone_list.Count; ++i)
			{
				GachaButtonInfo info = new GachaButtonInfo();
				
				INetReqGachaes_getBoxGachaData.CStoneData stone = getStoneData(i);
				// Every stone entry uses BtnRareL1 as its local id; id and position tell them
				// apart.
				info.mButtonLocalId = eButtonLocalId.BtnRareL1;
				info.position = i;
				info.id = id++;
				info.costType = eCostType.Star;
				info.count = stone.count;
				info.cost = stone.cost;
				info.sale_state = stone.sale_state;
				
				m_gachaButtonInfoList.Add(info);
			}
		}

		// メダル系を引く金額としている場合の頭数を作る
		if (m_netBoxGachaData._data.medal_list != null)
		{
			foreach (INetReqGachaes_getBoxGachaData.CMedalData temp in m_netBoxGachaData._data.medal_list)
			{
				// use_num is how many draws the held medals pay for, capped at m_countMax and then
				// at the stock left in the medal's rarity range. For 35 medals at a cost of 3, 11
				// is capped to 10; with 7 cards left it becomes 7.
				INetReqGachaes_getBoxGachaData.CConsumeData cons = getConsumeData(temp.uid);

				// 消費枠が何枚あるか？
				int use_num = temp.amount / cons.cost;
				// 最大値調整
				use_num = Mathf.Min(use_num,m_countMax);

				// １枚ガチャボタン
				GachaButtonInfo info = new GachaButtonInfo();
				info.mButtonLocalId = eButtonLocalId.BtnNmlL1;
				info.id = id++;
				info.costType = getCostType((eNetMedalType)temp.id);
				info.position = 0;

				// ガチャ箱の残り枚数を取得
				int boxRemainNum = getBoxRemainNum(info.costType);
				if (use_num > boxRemainNum)
				{
					use_num = boxRemainNum;
				}

				// The single-draw button always draws once and is valid when at least one draw is
				// affordable and in stock.
				info.count = 1;
				info.cost = info.count * cons.cost;
				info.uid = cons.uid;

				if (use_num > 0)
				{
					info.validFlag = true;
				}
				else
				{
					info.validFlag = false;
				}
				info.sale_state = 0;
				m_gachaButtonInfoList.Add(info);

				// 全枚数ガチャ
				info = new GachaButtonInfo();
				info.mButtonLocalId = eButtonLocalId.BtnNmlR1;
				info.id = id++;
				info.costType = getCostType((eNetMedalType)temp.id);
				info.position = 1;
				// The multi-draw button draws use_num times, 7 at a cost of 21 in the example
				// above, and is valid only for two or more; otherwise it gets count 0, one unit
				// cost for display, and is disabled.
				if (use_num >= 2)
				{
					// 箱の残り枚数がマイナスしそうなときはマイナスしない
					info.count = use_num;
					info.cost = info.count * cons.cost;
					info.validFlag = true;
				}
				else
				{
					info.count = 0;
					info.cost = cons.cost;
					info.validFlag = false;
				}
				info.uid = cons.uid;
				info.sale_state = 0;
				m_gachaButtonInfoList.Add(info);
			}
		}
	}

	/// <summary>
	/// 保持している情報から、該当ボタンのボタン情報を取得
	/// </summary>
	/// <returns>ボタン情報</returns>
	/// <param name="buttonLocalId">ボタンのローカルID.</param>
	private GachaButtonInfo getGachaButtonInfo(eButtonLocalId buttonLocalId, int id = -1)
	{
		// Matches the local id first; id -1 takes the first entry with that local id, and any
		// other id must match as well.
		foreach (GachaButtonInfo info in m_gachaButtonInfoList)
		{
			if ((info.mButtonLocalId == buttonLocalId))
			{
				if (info.id == id || id == -1)
				{
					return (info);
				}
			}
		}
		return null;
	}

	/// <summary>
	/// 保持している情報から、該当ボタンのボタン情報を取得
	/// </summary>
	/// <returns>ボタン情報</returns>
	/// <param name="costType">コストタイプ.</param>
	private GachaButtonInfo getGachaButtonInfo(eCostType costType, int position)
	{
		// Lookup by cost type and position, used where the caller knows the panel slot but not the
		// id.
		foreach (GachaButtonInfo info in m_gachaButtonInfoList)
		{
			if (info.costType == costType && info.position == position)
			{
				return (info);
			}
		}
		return null;
	}

	//--------------------------------------------------------
	// ノーマルガチャ情報
	//--------------------------------------------------------
	/// <summary>
	/// ノーマルガチャ情報を作成
	/// </summary>
	private void CreateNormalGachaPanelInfo()
	{
		// One panel per medal top entry, in top-list order; the stone entry is skipped.
		m_normalGachaPanelInfoList.Clear();

		foreach (GachaTopButtonInfo info in m_gachaTopButtonInfoList)
		{
			if (info.mCostType == eCostType.Star)
			{
				continue;
			}

			uiNormalButton.panelInfo normalInfo = new uiNormalButton.panelInfo();

			normalInfo.uid = info.mUid;
			normalInfo.page = info.mPage;
			// medalType stores the net medal id so getMedalData can find the medal again later.
			normalInfo.medalType = (int)getNetMedalType(info.mCostType);

			uiNormalButton.buttonInfo buttonInfo;
			// position = 0 の情報があれば、付け加える
			GachaButtonInfo gachaButtonInfo = getGachaButtonInfo(info.mCostType,0);
			// Slots 0 and 1 are added only when a matching button exists; createPanelObject reads
			// both, so each medal needs its pair.
			if(gachaButtonInfo != null)
			{
				buttonInfo = new uiNormalButton.buttonInfo();
				buttonInfo.position = 0;
				buttonInfo.id= gachaButtonInfo.id;
				normalInfo.buttonInfoList.Add(buttonInfo);
			}
			// position = 1 の情報があれば、付け加える
			gachaButtonInfo = getGachaButtonInfo(info.mCostType,1);
			if(gachaButtonInfo != null)
			{
				buttonInfo = new uiNormalButton.buttonInfo();
				buttonInfo.position = 1;
				buttonInfo.id= gachaButtonInfo.id;
				normalInfo.buttonInfoList.Add(buttonInfo);
			}

			m_normalGachaPanelInfoList.Add(normalInfo);
		}

	}

	//--------------------------------------------------------
	// 各種テクスチャリソース取得
	//--------------------------------------------------------

	/// <summary>
	/// 箱ガチャ：ピックアップユニット：リソース取得用画像番号を取得
	/// </summary>
	/// <returns>画像番号</returns>
	/// <param name="uid">Uid.</param>
	private int getImageNo(ulong uid)
	{
		// The pickup uid is reduced to a unit id, whose master record gives the image number.
		ulong unitId = Common.GlobalWork.GetUnitId(uid);

		int imageNo = GameManager.getUnitMasterImageNo(unitId);

		return imageNo;
	}

	/// <summary>
	/// 箱ガチャ：ピックアップユニット：属性取得
	/// </summary>
	/// <returns>属性.</returns>
	/// <param name="uid">Uid.</param>
	private int getUnitAttribute(ulong uid)
	{
		// uid 0 marks an empty box and yields attribute 0.
		if (uid != 0)
		{
			ulong unitId = Common.GlobalWork.GetUnitId(uid);
			return GameManager.getUnitMaster(unitId).attribute;
		}

		return 0;
	}

	/// <summary>
	/// メダル名取得
	/// </summary>
	/// <returns>The medal name.</returns>
	/// <param name="uid">Uid.</param>
	private string getMedalName(ulong uid)
	{
		// The medal uid is reduced to an index into the medal name table.
		ulong index = Common.GlobalWork.GetMedalUniqueIndex(uid);
		return SystemManager.getMessageManager().
			getMessageCode(EResourceMessage.BOX_GACHA_MEDAL_NAME, 
			               index);
	}

	/// <summary>
	/// 指定ユニークIDのメダルの色を取得
	/// </summary>
	/// <returns>The color.</returns>
	/// <param name="uid">Uid.</param>
	private Color getMedalColor(ulong uid)
	{
		ulong index = Common.GlobalWork.GetMedalUniqueIndex(uid);
		
		// The table entry is read as a hexadecimal RGB number and split into channels. For the
		// text FF8000 the value is 0xFF8000, giving red 1.0, green 128/255 and blue 0.
		int color = System.Convert.ToInt32(SystemManager.getMessageManager().
			getMessageCode(EResourceMessage.BOX_GACHA_MEDAL_RGB, index),16);
		Color answer = new Color	(((color & 0xFF0000)>>16)/255f,
		                         	 ((color & 0x00FF00)>>8 )/255f ,
		                         	 ((color & 0x0000FF)>>0 )/255f);
		
		return answer;
	}

	//--------------------------------------------------------
	// 各種NET情報取得
	//--------------------------------------------------------

	/// <summary>
	/// 対象IDが引くのに必要な聖石情報
	/// </summary>
	/// <returns>The stone data.</returns>
	/// <param name="index">Index.</param>
	private INetReqGachaes_getBoxGachaData.CStoneData getStoneData(int index)
	{
		// Returns null for an index outside stone_list.
		if (index < 0 || m_netBoxGachaData._data.stone_list.Count <= index)
		{
			return null;
		}

		return m_netBoxGachaData._data.stone_list[index];
	}

	/// <summary>
	/// 対象IDが引くのに必要なメダル情報
	/// </summary>
	/// <returns>The medal data.</returns>
	/// <param name="medalId">Medal identifier.</param>
	private INetReqGachaes_getBoxGachaData.CMedalData getMedalData(int medalId)
	{
		// メダル情報：ID検索
		foreach (INetReqGachaes_getBoxGachaData.CMedalData temp in m_netBoxGachaData._data.medal_list)
		{
			// Matches the medal's id, which is its net medal type, not its uid.
			if (temp.id == medalId)
			{
				return temp;
			}
		}
		return null;
	}

	/// <summary>
	/// 対象IDが引くのに必要なガチャ情報
	/// </summary>
	/// <returns>The consume data.</returns>
	/// <param name="uid">Uid.</param>
	private INetReqGachaes_getBoxGachaData.CConsumeData getConsumeData(long uid)
	{
		// ガチャ情報：ID検索
		foreach (INetReqGachaes_getBoxGachaData.CConsumeData temp in m_netBoxGachaData._data.consume_list)
		{
			// Matches by uid; null when no consume entry has it.
			if (temp.uid == uid)
			{
				return temp;
			}
		}
		return null;
	}

	/// <summary>
	/// ダイヤ数を取得
	/// </summary>
	/// <returns>ダイヤ数</returns>
	private int getDiamondAmount()
	{
		// プレイヤー情報取得
		INetReqMypages_getSyncMypageData.SPlayerData playerData = (INetReqMypages_getSyncMypageData.SPlayerData)sendMessageScreen(screenMyPage.eReceiveMessage.GetPlayerData);
		// Read from the owner's player data on each call, so it reflects purchases and earlier
		// draws.
		return playerData.stone_total;
	}

	//--------------------------------------------------------
	// UI操作
	//--------------------------------------------------------

	/// <summary>
	/// ボックス画像情報セット
	/// </summary>
	private void setBoxCharaTexture()
	{
		// Only boxes 1 to 3 show character images, fed from the entries for rarities six to four;
		// an entry with texture id 0 leaves its box image unchanged.
		if(m_boxGachaInfoList[0].mTexId != 0)
		{
			m_uiBox1.setCharaTexture(m_boxGachaInfoList[0].mTexId);
		}
		if(m_boxGachaInfoList[1].mTexId != 0)
		{
			m_uiBox2.setCharaTexture(m_boxGachaInfoList[1].mTexId);
		}
		if(m_boxGachaInfoList[2].mTexId != 0)
		{
			m_uiBox3.setCharaTexture(m_boxGachaInfoList[2].mTexId);
		}
	}

	/// <summary>
	/// ボックスラベル情報セット
	/// </summary>
	private void setLabelBoxAmount()
	{
		m_uiBox1.setAmount(m_boxGachaInfoList[0].mAmount);
		m_uiBox1.setAmountMax(m_boxGachaInfoList[0].mAmountMax);
		// Box2 and Box3 also take the maximum in setAmount, because their paper size depends on
		// the ratio of remaining to maximum.
		m_uiBox2.setAmount(m_boxGachaInfoList[1].mAmount, m_boxGachaInfoList[1].mAmountMax);
		m_uiBox2.setAmountMax(m_boxGachaInfoList[1].mAmountMax);
		m_uiBox3.setAmount(m_boxGachaInfoList[2].mAmount, m_boxGachaInfoList[2].mAmountMax);
		m_uiBox3.setAmountMax(m_boxGachaInfoList[2].mAmountMax);
		m_uiBox4.setAmount(m_boxGachaInfoList[3].mAmount);
		m_uiBox4.setAmountMax(m_boxGachaInfoList[3].mAmountMax);
		// Entry 4 (rarity two) goes to Box6 and entry 5 (rarity one) to Box5.
		m_uiBox6.setAmount(m_boxGachaInfoList[4].mAmount);
		m_uiBox6.setAmountMax(m_boxGachaInfoList[4].mAmountMax);
		m_uiBox5.setAmount(m_boxGachaInfoList[5].mAmount);
		m_uiBox5.setAmountMax(m_boxGachaInfoList[5].mAmountMax);
	}

	/// <summary>
	/// ボックスキャラ属性情報セット
	/// </summary>
	private void setBoxCharaAttribute()
	{
		// Boxes 1 to 3 show the pickup unit's attribute; an empty entry's uid 0 gives attribute 0.
		m_uiBox1.setCharaAttribute(getUnitAttribute(m_boxGachaInfoList[0].mBestUid));
		m_uiBox2.setCharaAttribute(getUnitAttribute(m_boxGachaInfoList[1].mBestUid));
		m_uiBox3.setCharaAttribute(getUnitAttribute(m_boxGachaInfoList[2].mBestUid));
	}

	//----------------------------------------------
	/// <summary>
	/// ガチャ箱の残り時間をセット
	/// </summary>
	private void setLabelLimitDateTime()
	{
		// Start and end are Unix timestamps; each is formatted with the two message-table format
		// strings joined by a space.
		DateTime dtStart = Utility.dateTimeFromUnixTimeStamp(m_netBoxGachaData._data.box_gacha_data.start_at);
		DateTime dtEnd = Utility.dateTimeFromUnixTimeStamp(m_netBoxGachaData._data.box_gacha_data.end_at);
		getManageGameObject((int)eUiObject.LabelLimitDateTime).GetComponent<UILabel>().text = ConvertFormatMessage(mypageMessage.ELabels.GACHA_CONFIRM_BOX_LIMIT_DATE,
		                                                                                                            dtStart.ToString(ConvertMessage(mypageMessage.ELabels.DATETIME_STRING_FORMAT) + " " + ConvertMessage(mypageMessage.ELabels.DATETIME_STRING_FORMAT2)),
		                                                                                                            dtEnd.ToString(ConvertMessage(mypageMessage.ELabels.DATETIME_STRING_FORMAT) + " " + ConvertMessage(mypageMessage.ELabels.DATETIME_STRING_FORMAT2)));
	}
	//--------------------------------------------------------
	// レアガチャ用ボタン生成
	//--------------------------------------------------------
	private class GachaRareButtonInfo
	{
		/// <summary>
		/// Cloned stone draw button and its cost label.
		/// </summary>
		public Base2DObject mObjButton;
		public Base2DObject mObjCount;
		/// <summary>
		/// Id of the stone GachaButtonInfo, set as the button's user value.
		/// </summary>
		public int mId = -1;
	}

	/// <summary>
	/// レアガチャ用ボタン情報の作成
	/// </summary>
	private void createGachaRareButtonInfo()
	{
		// Stone entries are taken in list order, which is also their position order.
		m_gachaRareButtonInfoList.Clear();
		foreach(GachaButtonInfo temp in m_gachaButtonInfoList)
		{
			if(temp.costType!= eCostType.Star)
			{
				continue;
			}
			
			GachaRareButtonInfo info = new GachaRareButtonInfo();
			info.mId = temp.id;
			m_gachaRareButtonInfoList.Add(info);
		}
	}

	/// <summary>
	/// レアガチャ用ボタンの生成
	/// </summary>
	private void createGachaRareButtonObj()
	{
		// The template is switched on so the clones start active, then switched off at the end.
		getManageGameObject((int)eUiObject.ButtonStar01).SetActive(true);

		// 生成
		Base2DObject obj;
		int i = 0;
		foreach (GachaRareButtonInfo info in m_gachaRareButtonInfoList)
		{
			// 保持するボタンオブジェクトの作成
			obj = getManageObject((int)eUiObject.ButtonStar01, "star_" + i);
			// インスタンス追加の完了通知を受けて、初期化の完了通知を送信
			initializeImmediate(addObject(obj, obj.getRootGameObject()));
			// 生成したオブジェクトにタッチイベントを付与
			obj.getGameObject().GetComponent<UIButtonMessage>().SetValue(info.mId);
			// ボタン情報を記録
			info.mObjButton = obj;
			// The position comes from the anchor set chosen by the total button count; counts
			// above 3 land at the origin.
			info.mObjButton.getGameObject().GetComponent<Transform>().localPosition
				= getRareButtonPosition(m_gachaRareButtonInfoList.Count, i);
			// ボタン有効フラグ
			INetReqGachaes_getBoxGachaData.CConsumeData cons = getConsumeData(576460752303423488);
			// Every stone button shares the stone consume entry's enable flag.
			info.mObjButton.getGameObject().GetComponent<UIButton>().isEnabled = cons.enable;

			// 保持する星数オブジェクトの作成
			obj = getManageObject((int)eUiObject.Count01, "count_" + i);
			// インスタンス追加の完了通知を受けて、初期化の完了通知を送信
			initializeImmediate(addObject(obj, obj.getRootGameObject()));
			// ボタン情報を記録
			info.mObjCount = obj;
			// The cost label is placed by the same count and index.
			info.mObjCount.getGameObject().GetComponent<Transform>().localPosition
				= getStarCountPosition(m_gachaRareButtonInfoList.Count, i);
			i++;
		}
		
		// テンプレートを非表示
		getManageGameObject((int)eUiObject.ButtonStar01).SetActive(false);
	}
	
	/// <summary>
	/// レアガチャの時、ボタン数に応じて、ボタンの配置を返す
	/// </summary>
	/// <returns>レアガチャボタン配置</returns>
	/// <param name="buttonNum">Button number.</param>
	/// <param name="position">Position.</param>
	private Vector3 getRareButtonPosition(int buttonNum, int position)
	{
		GameObject manageObj = null;
		// Supports one to three buttons; any other count or index returns Vector3.zero.
		switch (buttonNum)
		{
		case 1:
			manageObj = getManageGameObject((int)eUiObject.Star1Pos);
			switch (position)
			{
			case 0:
				return getGameObject(manageObj, "wanted_button_star_01_pos").GetComponent<Transform>().localPosition;
			}
			break;
		case 2:
			manageObj = getManageGameObject((int)eUiObject.Star2Pos);
			switch (position)
			{
			case 0:
				return getGameObject(manageObj, "wanted_button_star_01_pos").GetComponent<Transform>().localPosition;
			case 1:
				return getGameObject(manageObj, "wanted_button_star_02_pos").GetComponent<Transform>().localPosition;
			}
			break;
		case 3:
			manageObj = getManageGameObject((int)eUiObject.Star3Pos);
			switch (position)
			{
			case 0:
				return getGameObject(manageObj, "wanted_button_star_01_pos").GetComponent<Transform>().localPosition;
			case 1:
				return getGameObject(manageObj, "wanted_button_star_02_pos").GetComponent<Transform>().localPosition;
			case 2:
				return getGameObject(manageObj, "wanted_button_star_03_pos").GetComponent<Transform>().localPosition;
			}
			break;
		}
		return Vector3.zero;
	}
	
	/// <summary>
	/// レアガチャの時、ボタン数に応じて、在庫数表示の配置を返す
	/// </summary>
	/// <returns>在庫数表示配置</returns>
	/// <param name="buttonNum">Button number.</param>
	/// <param name="position">Position.</param>
	private Vector3 getStarCountPosition(int buttonNum, int position)
	{
		GameObject manageObj = null;
		// Same scheme as getRareButtonPosition, using the Count anchors.
		switch (buttonNum)
		{
		case 1:
			manageObj = getManageGameObject((int)eUiObject.Star1Pos);
			switch (position)
			{
			case 0:
				return getGameObject(manageObj, "Count_01_pos").GetComponent<Transform>().localPosition;
			}
			break;
		case 2:
			manageObj = getManageGameObject((int)eUiObject.Star2Pos);
			switch (position)
			{
			case 0:
				return getGameObject(manageObj, "Count_01_pos").GetComponent<Transform>().localPosition;
			case 1:
				return getGameObject(manageObj, "Count_02_pos").GetComponent<Transform>().localPosition;
			}
			break;
		case 3:
			manageObj = getManageGameObject((int)eUiObject.Star3Pos);
			switch (position)
			{
			case 0:
				return getGameObject(manageObj, "Count_01_pos").GetComponent<Transform>().localPosition;
			case 1:
				return getGameObject(manageObj, "Count_02_pos").GetComponent<Transform>().localPosition;
			case 2:
				return getGameObject(manageObj, "Count_03_pos").GetComponent<Transform>().localPosition;
			}
			break;
		}
		return Vector3.zero;
	}

	//--------------------------------------------------------
	// ダイヤガチャボタン
	//--------------------------------------------------------

	/// <summary>
	/// 聖石ガチャのボタンのラベルをセット
	/// </summary>
	private void setLabelRareGachaButton()
	{
		// Stock left in the stone's rarity range, shared by every stone button.
		int remainNum = getBoxRemainNum(eCostType.Star);
		// position counts in step with m_gachaRareButtonInfoList, whose order matches stone_list,
		// so it finds the GachaButtonInfo behind each clone.
		int position = 0;
		foreach (GachaRareButtonInfo info in m_gachaRareButtonInfoList)
		{
			GachaButtonInfo gachaButtonInfo = getGachaButtonInfo(eCostType.Star,position);

			getGameObject(info.mObjButton.getGameObject(), "button-star_label").GetComponent<UILabel>().text
				= ConvertFormatMessage(mypageMessage.ELabels.GACHA_CONFIRM_NORMAL_BUTTON_MULTI, (int)gachaButtonInfo.count);
			getGameObject(info.mObjCount.getGameObject(), "Label_star_amount_01").GetComponent<UILabel>().text
				= ConvertFormatMessage(mypageMessage.ELabels.POSSESSION_COUNT, (int)gachaButtonInfo.cost);
			
			
			INetReqGachaes_getBoxGachaData.CConsumeData cons = getConsumeData(576460752303423488);
			if (cons.enable)
			{
				// A draw larger than the remaining stock is disabled: with 7 left, a 10-draw
				// button is off and a 1-draw button on. A disabled consume entry switches all of
				// them off.
				if (gachaButtonInfo.count > remainNum)
				{
					info.mObjButton.getGameObject().GetComponent<UIButton>().isEnabled = false;
				}
				else
				{
					info.mObjButton.getGameObject().GetComponent<UIButton>().isEnabled = true;
				}
			}
			else
			{
				info.mObjButton.getGameObject().GetComponent<UIButton>().isEnabled = false;
			}

			// セール情報
			getGameObject(info.mObjButton.getGameObject(), "tag_01").SetActive(gachaButtonInfo.sale_state == 1);
			getGameObject(info.mObjButton.getGameObject(), "tag_02").SetActive(gachaButtonInfo.sale_state == 2);

			position++;
		}
			
		// レアガチャ：聖石数を更新
		updateDiaCountButton();
	}

	/// <summary>
	/// レアガチャ：聖石数を更新
	/// </summary>
	private void updateDiaCountButton()
	{
		// Shows the current stone total in the stone panel; it is also called after the purchase
		// object closes.
		getGameObject(getManageGameObject((int)eUiObject.ButtonRare), "Label_window_star").GetComponent<UILabel>().text =
		                                                                                   ConvertFormatMessage(mypageMessage.ELabels.GACHA_CONFIRM_BOX_NORMAL_PANEL_INFO,
		                                                                                                        SystemManager.getMessageManager().getMessage(EResourceMessage.SYSTEM, 144),
		                                                                                                        getDiamondAmount());
	}

	//--------------------------------------------------------
	// ノーマルガチャボタン
	//--------------------------------------------------------

	/// <summary>
	/// ノーマルガチャのボタンのラベルをセット
	/// </summary>
	private void setLabelNormalGachaButton()
	{
		// For each medal page, both slots are filled from the matching GachaButtonInfo, and the
		// panel header shows the medal name and held amount.
		foreach(uiNormalButton.panelInfo panelInfo in m_normalGachaPanelInfoList)
		{
			foreach(uiNormalButton.buttonInfo buttonInfo in panelInfo.buttonInfoList)
			{
				// panelInfo stores the net medal id, so it is converted back to a cost type for
				// the lookup.
				GachaButtonInfo gachaButtonInfo = getGachaButtonInfo(getCostType((eNetMedalType)panelInfo.medalType),buttonInfo.position);
				m_uiNormalButton.setButtonLabelAmount(panelInfo.page,buttonInfo.position,(int)gachaButtonInfo.count,gachaButtonInfo.validFlag);
				m_uiNormalButton.setButtonUnderAmount(panelInfo.page,buttonInfo.position,(int)gachaButtonInfo.cost);
				m_uiNormalButton.setSaleTag(panelInfo.page,buttonInfo.position,gachaButtonInfo.sale_state);
			}
			INetReqGachaes_getBoxGachaData.CMedalData medalData = getMedalData(panelInfo.medalType);
			m_uiNormalButton.setPanelInfoLabel(panelInfo.page,
			                                   ConvertFormatMessage(mypageMessage.ELabels.GACHA_CONFIRM_BOX_NORMAL_PANEL_INFO,
			                                                        getMedalName((ulong)medalData.uid),
			                                                        medalData.amount)
			                                   );
		}
	}
	#endregion

	#region UI制御クラス

	//--------------------------------------------------------
	// ボックス１
	//--------------------------------------------------------
	public class uiBox1
	{
		/// <summary>
		/// Order must match the Add calls in initialize, since each value indexes mGameObjectList.
		/// </summary>
		protected enum eGameObj
		{
			LabelAmount,
			LabelAmountSlash,
			LabelAmountMax,
			CharaIcon,
			CharaIconTexture,
			CharaIconAttributeTexture,
			PaperS,
			PaperNone,
			PaperToneDown,
			PaperNoneToneDown,
			LabelToneDown,
			Effect,

			MAX,

		};

		private Base2DObject mObj;
		private List<GameObject> mGameObjectList = new List<GameObject>();
		private int mAmount;

		public uiBox1(Base2DObject obj)
		{
			mObj = obj;
		}

		public void initialize()
		{
			// 99 until the first setAmount call.
			mAmount = 99;
			mGameObjectList.Add(mObj.getGameObject("Label_count_01"));
			mGameObjectList.Add(mObj.getGameObject("Label_count_02"));
			mGameObjectList.Add(mObj.getGameObject("Label_count_03"));
			mGameObjectList.Add(mObj.getGameObject("paper_icon_01"));
			mGameObjectList.Add(mObj.getGameObject("Texture_chara_01"));
			mGameObjectList.Add(mObj.getGameObject("element_icon_01"));
			mGameObjectList.Add(mObj.getGameObject("texture_paper_last_01"));
			mGameObjectList.Add(mObj.getGameObject("texture_paper_non_01"));
			mGameObjectList.Add(mObj.getGameObject("texture_last_mask"));
			mGameObjectList.Add(mObj.getGameObject("texture_mask_non"));
			mGameObjectList.Add(mObj.getGameObject("label_mask"));
			mGameObjectList.Add(mObj.getGameObject("eff_last"));
		}

		/// <summary>
		/// 枚数ラベルの更新
		/// </summary>
		/// <param name="amount">Amount.</param>
		public void setAmount(int amount)
		{
			mAmount = amount;
			// The count, slash and maximum labels turn red at zero and white otherwise.
			mGameObjectList[(int)eGameObj.LabelAmount].GetComponent<UILabel>().text = mAmount.ToString();

			// カラー制御
			Color color;
			if (mAmount > 0)
			{
				color = new Color(1.0f, 1.0f, 1.0f);
			}
			else
			{
				color = new Color(1.0f, 0.0f, 0.0f);
			}
			mGameObjectList[(int)eGameObj.LabelAmount].GetComponent<UIWidget>().color = color;
			mGameObjectList[(int)eGameObj.LabelAmountMax].GetComponent<UIWidget>().color = color;
			mGameObjectList[(int)eGameObj.LabelAmountSlash].GetComponent<UIWidget>().color = color;

			// 背景の表示制御
			bool flag = false;
			// With stock left the paper and character icon show; at zero only the empty paper
			// shows.
			if (mAmount > 0)
			{
				flag = true;
			}
			mGameObjectList[(int)eGameObj.PaperS].SetActive(flag);
			mGameObjectList[(int)eGameObj.CharaIcon].SetActive(flag);
			mGameObjectList[(int)eGameObj.PaperNone].SetActive(!flag);
			
			// エフェクトの表示制御
			bool effFlag = false;
			// The effect shows only when exactly one card is left.
			if (mAmount == 1)
			{
				effFlag = true;
			}
			mGameObjectList[(int)eGameObj.Effect].SetActive(effFlag);

		}
		/// <summary>
		/// 最大枚数ラベルの更新
		/// </summary>
		/// <param name="amountMax">Amount max.</param>
		public void setAmountMax(int amountMax)
		{
			mGameObjectList[(int)eGameObj.LabelAmountMax].GetComponent<UILabel>().text = amountMax.ToString();
		}
		/// <summary>
		/// トーンダウン表示の切り替え
		/// </summary>
		/// <param name="flag">トーンダウンフラグ.</param>
		public void setToneDown(bool flag)
		{
			// Toning down shows the masks and hides the effect; lifting it shows the effect
			// whatever the count.
			mGameObjectList[(int)eGameObj.PaperToneDown].SetActive(flag);
			mGameObjectList[(int)eGameObj.PaperNoneToneDown].SetActive(flag);
			mGameObjectList[(int)eGameObj.LabelToneDown].SetActive(flag);
			mGameObjectList[(int)eGameObj.Effect].SetActive(!flag);
		}
		/// <summary>
		/// キャラクターの属性テクスチャ
		/// </summary>
		/// <param name="attribute">属性</param>
		public void setCharaAttribute(int attribute)
		{
			// Attributes 0 to 4 map to the five sprite names; any other value leaves the sprite
			// unchanged.
			if (attribute < 0 || 5 <= attribute)
			{
				return;
			}
			string[] attributeTexture =
			{
				"element-red",
				"element-blue",
				"element-green",
				"element-yellow",
				"element-purple",
			};

			mGameObjectList[(int)eGameObj.CharaIconAttributeTexture].GetComponent<UISprite>().spriteName = attributeTexture[attribute];
		}
		/// <summary>
		/// キャラクターテクスチャ
		/// </summary>
		/// <param name="resourceId">キャラ画像のリソースID</param>
		public void setCharaTexture(uint resourceId)
		{
			// 0 means no texture was loaded.
			if (resourceId == 0)
			{
				return;
			}
			mGameObjectList[(int)eGameObj.CharaIconTexture].GetComponent<UITexture>().mainTexture = ResourceManager.getTexture(resourceId);
		}

		/// <summary>
		/// トーンダウン表示とエフェクトを初期状態に戻す
		/// </summary>
		public void setStart()
		{
			// Hides the masks and the effect, the state used on the top menu.
			mGameObjectList[(int)eGameObj.PaperToneDown].SetActive(false);
			mGameObjectList[(int)eGameObj.PaperNoneToneDown].SetActive(false);
			mGameObjectList[(int)eGameObj.LabelToneDown].SetActive(false);
			mGameObjectList[(int)eGameObj.Effect].SetActive(false);
		}
		public void setActive(bool flag)
		{
			// Toggles the whole box object, used for the three-box layout.
			mObj.getRootGameObject().SetActive(flag);
		}
	}

	//--------------------------------------------------------
	// ボックス２
	//--------------------------------------------------------
	public class uiBox2
	{
		/// <summary>
		/// Protected so uiBox3 can reuse every setter and only change the object names.
		/// </summary>
		protected Base2DObject mObj;
		protected List<GameObject> mGameObjectList = new List<GameObject>();
		protected int mAmount;
		protected int mAmountMax;
		/// <summary>
		/// Ratio limits for the paper size: up to 0.2 small, up to 0.5 medium, above that large.
		/// </summary>
		protected const float mThresholdS = 0.2f;
		protected const float mThresholdM = 0.5f;

		/// <summary>
		/// Used by uiBox3, whose constructor sets mObj itself.
		/// </summary>
		public uiBox2()
		{
			mObj = null;
		}
		public uiBox2(Base2DObject obj)
		{
			mObj = obj;
		}
		//派生クラス用
		protected enum eGameObj
		{
			/// <summary>
			/// Order must match the Add calls in initialize and in uiBox3.initialize.
			/// </summary>
			LabelAmount,
			LabelAmountSlash,
			LabelAmountMax,
			CharaIcon,
			CharaIconTexture,
			CharaIconAttributeTexture,
			PaperS,
			PaperM,
			PaperL,
			PaperNone,
			LabelToneDown,
			PaperSToneDown,
			PaperMToneDown,
			PaperLToneDown,
			PaperNoneToneDown,
			EffectPaperS,
			EffectPaperM,
			EffectPaperL,
			
			MAX,
		};

		/// <summary>
		/// Virtual so uiBox3 can collect its own object names into the same slots.
		/// </summary>
		public virtual void initialize()
		{
			mAmount = 99;
			mAmountMax = 99;
			mGameObjectList.Add(mObj.getGameObject("Label_count_01"));
			mGameObjectList.Add(mObj.getGameObject("Label_count_02"));
			mGameObjectList.Add(mObj.getGameObject("Label_count_03"));
			mGameObjectList.Add(mObj.getGameObject("paper_icon_02"));
			mGameObjectList.Add(mObj.getGameObject("Texture_chara_02"));
			mGameObjectList.Add(mObj.getGameObject("element_icon_02"));
			mGameObjectList.Add(mObj.getGameObject("texture_paper_s_02"));
			mGameObjectList.Add(mObj.getGameObject("texture_paper_m_02"));
			mGameObjectList.Add(mObj.getGameObject("texture_paper_l_02"));
			mGameObjectList.Add(mObj.getGameObject("texture_paper_non_02"));
			mGameObjectList.Add(mObj.getGameObject("labbel_mask"));
			mGameObjectList.Add(mObj.getGameObject("texture_mask_s"));
			mGameObjectList.Add(mObj.getGameObject("texture_mask_m"));
			mGameObjectList.Add(mObj.getGameObject("texture_mask_l"));
			mGameObjectList.Add(mObj.getGameObject("texture_mask_non"));
			mGameObjectList.Add(mObj.getGameObject("eff_s"));
			mGameObjectList.Add(mObj.getGameObject("eff_m"));
			mGameObjectList.Add(mObj.getGameObject("eff_l"));
		}
		/// <summary>
		/// 枚数ラベルの更新
		/// </summary>
		/// <param name="amount">Amount.</param>
		/// <param name="amountMax">Amount max.</param>
		public void setAmount(int amount, int amountMax)
		{
			// Ratio of remaining to maximum, 0 when the maximum is 0. For 3 of 20 the rate is 0.15
			// and the small paper shows; 8 of 20 gives 0.4 and medium; 15 of 20 gives 0.75 and
			// large; 0 shows the empty paper.
			float rate = amountMax == 0 ? 0.0f : amount / (float)amountMax;
			mAmount = amount;
			mGameObjectList[(int)eGameObj.LabelAmount].GetComponent<UILabel>().text = mAmount.ToString();

			// カラー制御
			Color color;
			if (mAmount > 0)
			{
				color = new Color(1.0f, 1.0f, 1.0f);
			}
			else
			{
				color = new Color(1.0f, 0.0f, 0.0f);
			}
			mGameObjectList[(int)eGameObj.LabelAmount].GetComponent<UIWidget>().color = color;
			mGameObjectList[(int)eGameObj.LabelAmountMax].GetComponent<UIWidget>().color = color;
			mGameObjectList[(int)eGameObj.LabelAmountSlash].GetComponent<UIWidget>().color = color;

			// 背景の表示制御
			if (mAmount == 0)
			{
				// Zero hides the character icon along with every paper size.
				mGameObjectList[(int)eGameObj.PaperS].SetActive(false);
				mGameObjectList[(int)eGameObj.PaperM].SetActive(false);
				mGameObjectList[(int)eGameObj.PaperL].SetActive(false);
				mGameObjectList[(int)eGameObj.CharaIcon].SetActive(false);
				mGameObjectList[(int)eGameObj.PaperNone].SetActive(true);
			}
			else if (rate <= mThresholdS)
			{
				mGameObjectList[(int)eGameObj.PaperS].SetActive(true);
				mGameObjectList[(int)eGameObj.PaperM].SetActive(false);
				mGameObjectList[(int)eGameObj.PaperL].SetActive(false);
				mGameObjectList[(int)eGameObj.CharaIcon].SetActive(true);
				mGameObjectList[(int)eGameObj.PaperNone].SetActive(false);
			}
			else if (rate <= mThresholdM)
			{
				mGameObjectList[(int)eGameObj.PaperS].SetActive(false);
				mGameObjectList[(int)eGameObj.PaperM].SetActive(true);
				mGameObjectList[(int)eGameObj.PaperL].SetActive(false);
				mGameObjectList[(int)eGameObj.CharaIcon].SetActive(true);
				mGameObjectList[(int)eGameObj.PaperNone].SetActive(false);
			}
			else
			{
				mGameObjectList[(int)eGameObj.PaperS].SetActive(false);
				mGameObjectList[(int)eGameObj.PaperM].SetActive(false);
				mGameObjectList[(int)eGameObj.PaperL].SetActive(true);
				mGameObjectList[(int)eGameObj.CharaIcon].SetActive(true);
				mGameObjectList[(int)eGameObj.PaperNone].SetActive(false);
			}
		}
		/// <summary>
		/// 最大枚数ラベルの更新
		/// </summary>
		/// <param name="amountMax">Amount max.</param>
		public void setAmountMax(int amountMax)
		{
			mAmountMax = amountMax;
			mGameObjectList[(int)eGameObj.LabelAmountMax].GetComponent<UILabel>().text = amountMax.ToString();
		}

		/// <summary>
		/// トーンダウン表示の切り替え
		/// </summary>
		/// <param name="flag">トーンダウンフラグ.</param>
		public void setToneDown(bool flag)
		{
			// The masks follow the flag and the three paper effects follow its opposite.
			mGameObjectList[(int)eGameObj.LabelToneDown].SetActive(flag);
			mGameObjectList[(int)eGameObj.PaperSToneDown].SetActive(flag);
			mGameObjectList[(int)eGameObj.PaperMToneDown].SetActive(flag);
			mGameObjectList[(int)eGameObj.PaperLToneDown].SetActive(flag);
			mGameObjectList[(int)eGameObj.PaperNoneToneDown].SetActive(flag);
			mGameObjectList[(int)eGameObj.EffectPaperS].SetActive(!flag);
			mGameObjectList[(int)eGameObj.EffectPaperM].SetActive(!flag);
			mGameObjectList[(int)eGameObj.EffectPaperL].SetActive(!flag);
		}
		/// <summary>
		/// キャラクターの属性テクスチャ
		/// </summary>
		/// <param name="attribute">属性</param>
		public void setCharaAttribute(int attribute)
		{
			if (attribute < 0 || 5 <= attribute)
			{
				return;
			}
			string[] attributeTexture =
			{
				"element-red",
				"element-blue",
				"element-green",
				"element-yellow",
				"element-purple",
			};
			
			mGameObjectList[(int)eGameObj.CharaIconAttributeTexture].GetComponent<UISprite>().spriteName = attributeTexture[attribute];
		}
		/// <summary>
		/// キャラクターテクスチャ
		/// </summary>
		/// <param name="resourceId">キャラ画像のリソースID</param>
		public void setCharaTexture(uint resourceId)
		{
			if (resourceId == 0)
			{
				return;
			}
			mGameObjectList[(int)eGameObj.CharaIconTexture].GetComponent<UITexture>().mainTexture = ResourceManager.getTexture(resourceId);
		}

		/// <summary>
		/// トーンダウン表示とエフェクトを初期状態に戻す
		/// </summary>
		public void setStart()
		{
			// Clears the masks and all three effects.
			mGameObjectList[(int)eGameObj.LabelToneDown].SetActive(false);
			mGameObjectList[(int)eGameObj.PaperSToneDown].SetActive(false);
			mGameObjectList[(int)eGameObj.PaperMToneDown].SetActive(false);
			mGameObjectList[(int)eGameObj.PaperLToneDown].SetActive(false);
			mGameObjectList[(int)eGameObj.PaperNoneToneDown].SetActive(false);
			mGameObjectList[(int)eGameObj.EffectPaperS].SetActive(false);
			mGameObjectList[(int)eGameObj.EffectPaperM].SetActive(false);
			mGameObjectList[(int)eGameObj.EffectPaperL].SetActive(false);
		}

		public void setActive(bool flag)
		{
			mObj.getRootGameObject().SetActive(flag);
		}
	}

	//--------------------------------------------------------
	// ボックス３
	//--------------------------------------------------------
	public class uiBox3 : objectGachaConfirmBox.uiBox2
	{
		/// <summary>
		/// Runs uiBox2's parameterless constructor, then sets the object.
		/// </summary>
		public uiBox3(Base2DObject obj)
		{
			mObj = obj;
		}
		/// <summary>
		/// Same slot order as uiBox2.eGameObj, with this box's own names.
		/// </summary>
		public override void initialize()
		{
			mAmount = 99;
			mAmountMax = 99;
			mGameObjectList.Add(mObj.getGameObject("Label_count_01"));
			mGameObjectList.Add(mObj.getGameObject("Label_count_02"));
			mGameObjectList.Add(mObj.getGameObject("Label_count_03"));
			mGameObjectList.Add(mObj.getGameObject("paper_icon_03"));
			mGameObjectList.Add(mObj.getGameObject("Texture_chara_03"));
			mGameObjectList.Add(mObj.getGameObject("element_icon_03"));
			mGameObjectList.Add(mObj.getGameObject("texture_paper_s_03"));
			mGameObjectList.Add(mObj.getGameObject("texture_paper_m_03"));
			mGameObjectList.Add(mObj.getGameObject("texture_paper_l_03"));
			mGameObjectList.Add(mObj.getGameObject("texture_paper_non_03"));
			mGameObjectList.Add(mObj.getGameObject("labbel_mask"));
			mGameObjectList.Add(mObj.getGameObject("texture_mask_s"));
			mGameObjectList.Add(mObj.getGameObject("texture_mask_m"));
			mGameObjectList.Add(mObj.getGameObject("texture_mask_l"));
			mGameObjectList.Add(mObj.getGameObject("texture_mask_non"));
			mGameObjectList.Add(mObj.getGameObject("eff_s"));
			mGameObjectList.Add(mObj.getGameObject("eff_m"));
			mGameObjectList.Add(mObj.getGameObject("eff_l"));
		}
	}

	//--------------------------------------------------------
	// ボックス４
	//--------------------------------------------------------
	public class uiBox4
	{
		/// <summary>
		/// Protected so uiBox5 and uiBox6 reuse the setters with their own object names.
		/// </summary>
		protected Base2DObject mObj;
		protected List<GameObject> mGameObjectList = new List<GameObject>();
		protected int mAmount;
		protected int mAmountMax;

		public uiBox4()
		{
			mObj = null;
		}
		public uiBox4(Base2DObject obj)
		{
			mObj = obj;
		}
		//派生クラス用
		protected enum eGameObj
		{
			LabelAmount,
			LabelAmountSlash,
			LabelAmountMax,
			Paper,
			LabelToneDown,
			PaperToneDown,
			EffectPaper,
			
			MAX,
		};

		public virtual void initialize()
		{
			// 999 until the first setAmount call.
			mAmount = 999;
			mAmountMax = 999;
			mGameObjectList.Add(mObj.getGameObject("Label_count_01"));
			mGameObjectList.Add(mObj.getGameObject("Label_count_02"));
			mGameObjectList.Add(mObj.getGameObject("Label_count_03"));
			mGameObjectList.Add(mObj.getGameObject("texture_04"));
			mGameObjectList.Add(mObj.getGameObject("labbel_mask"));
			mGameObjectList.Add(mObj.getGameObject("texture_mask_04"));
			mGameObjectList.Add(mObj.getGameObject("eff_04"));
		}
		/// <summary>
		/// 枚数ラベルの更新
		/// </summary>
		/// <param name="amount">Amount.</param>
		public void setAmount(int amount)
		{
			// These boxes have no paper sizes; the count is drawn red at zero, and the effect
			// shows while stock remains.
			mAmount = amount;
			mGameObjectList[(int)eGameObj.LabelAmount].GetComponent<UILabel>().text = mAmount.ToString();

			// カラー制御
			Color color;
			if (mAmount > 0)
			{
				color = new Color(1.0f, 1.0f, 1.0f);
			}
			else
			{
				color = new Color(1.0f, 0.0f, 0.0f);
			}
			mGameObjectList[(int)eGameObj.LabelAmount].GetComponent<UIWidget>().color = color;
			mGameObjectList[(int)eGameObj.LabelAmountMax].GetComponent<UIWidget>().color = color;
			mGameObjectList[(int)eGameObj.LabelAmountSlash].GetComponent<UIWidget>().color = color;

			// エフェクトの表示制御
			bool flag = false;
			if (mAmount > 0)
			{
				flag = true;
			}
			mGameObjectList[(int)eGameObj.EffectPaper].SetActive(flag);
		}
		/// <summary>
		/// 最大枚数ラベルの更新
		/// </summary>
		/// <param name="amountMax">Amount max.</param>
		public void setAmountMax(int amountMax)
		{
			mAmountMax = amountMax;
			mGameObjectList[(int)eGameObj.LabelAmountMax].GetComponent<UILabel>().text = amountMax.ToString();
		}

		/// <summary>
		/// トーンダウン表示の切り替え
		/// </summary>
		/// <param name="flag">トーンダウンフラグ.</param>
		public void setToneDown(bool flag)
		{
			mGameObjectList[(int)eGameObj.LabelToneDown].SetActive(flag);
			mGameObjectList[(int)eGameObj.PaperToneDown].SetActive(flag);
			
			// Lifting the tone-down brings the effect back only while cards are left, so an empty
			// box stays without it.
			if (mAmount > 0)
			{
				mGameObjectList[(int)eGameObj.EffectPaper].SetActive(!flag);
			}
			else
			{
				mGameObjectList[(int)eGameObj.EffectPaper].SetActive(false);
			}
		}

		/// <summary>
		/// トーンダウン表示とエフェクトを初期状態に戻す
		/// </summary>
		public void setStart()
		{
			mGameObjectList[(int)eGameObj.LabelToneDown].SetActive(false);
			mGameObjectList[(int)eGameObj.PaperToneDown].SetActive(false);
			mGameObjectList[(int)eGameObj.EffectPaper].SetActive(false);
		}

		public void setActive(bool flag)
		{
			mObj.getRootGameObject().SetActive(flag);
		}
	}
	
	//--------------------------------------------------------
	// ボックス５
	//--------------------------------------------------------
	public class uiBox5 : objectGachaConfirmBox.uiBox4
	{
		/// <summary>
		/// Same as uiBox4 apart from the object names.
		/// </summary>
		public uiBox5(Base2DObject obj)
		{
			mObj = obj;
		}
		public override void initialize()
		{
			mAmount = 999;
			mAmountMax = 999;
			mGameObjectList.Add(mObj.getGameObject("Label_count_01"));
			mGameObjectList.Add(mObj.getGameObject("Label_count_02"));
			mGameObjectList.Add(mObj.getGameObject("Label_count_03"));
			mGameObjectList.Add(mObj.getGameObject("texture_05"));
			mGameObjectList.Add(mObj.getGameObject("labbel_mask"));
			mGameObjectList.Add(mObj.getGameObject("texture_mask_05"));
			mGameObjectList.Add(mObj.getGameObject("eff_05"));
		}
	}

	//--------------------------------------------------------
	// ボックス６
	//--------------------------------------------------------
	public class uiBox6 : objectGachaConfirmBox.uiBox4
	{
		/// <summary>
		/// Same as uiBox4 apart from the object names.
		/// </summary>
		public uiBox6(Base2DObject obj)
		{
			mObj = obj;
		}

		public override void initialize()
		{
			mAmount = 999;
			mAmountMax = 999;
			mGameObjectList.Add(mObj.getGameObject("Label_count_01"));
			mGameObjectList.Add(mObj.getGameObject("Label_count_02"));
			mGameObjectList.Add(mObj.getGameObject("Label_count_03"));
			mGameObjectList.Add(mObj.getGameObject("texture_06"));
			mGameObjectList.Add(mObj.getGameObject("labbel_mask"));
			mGameObjectList.Add(mObj.getGameObject("texture_mask_06"));
			mGameObjectList.Add(mObj.getGameObject("eff_06"));
		}
	}
	
	//--------------------------------------------------------
	// ノーマルボタン
	//--------------------------------------------------------
	public class uiNormalButton : Base2DObject
	{
		/// <summary>
		/// Idle means ready for input; the centering waits and both clip waits count as playing.
		/// </summary>
		private enum ePhase
		{
			Idle = 0,
			InitCenterWait,							// 中央寄せ：初回
			TargetCenterWait,						// 中央寄せ：変更後
			PlayInWait,
			PlayOutWait,
		};

		/// <summary>
		/// Indexes szUiObjectName below, with the same ordering rule as the outer list.
		/// </summary>
		private enum eUiObject
		{
			ScrollView = 0,							// スクロールビュー
			Grid,									// Grid
			Panel1,
			VisiblePanel1,
			Lamp1,									// ページ数ランプ
			Arrow,									// 矢印

			Max,
		};

		private static readonly string[] szUiObjectName = new string[]{
			"Scrol_window",							// スクロールビュー
			"Glid",									// Grid
			"panel_1",
			"panel_1_window",
			"page_rump_01",							// ページ数ランプ
			"arrow_chk",							// 矢印
		};

		private enum eUiAnim
		{
			PanelIn,							// パネル生成
			PanelOut,							// パネル削除
		};

		private static readonly string[] szUiAnimName = new string[]{
			"ui_12_Box_wanted_button_window_in",		// パネル生成
			"ui_12_Box_wanted_button_window_out",		// パネル削除
		};

		/// <summary>
		/// Only the arrow ids are handled in this class; the panel ids share their values with the
		/// outer BtnNml ids.
		/// </summary>
		private enum eButtonLocalId
		{
			None = 0,
			Panel1_L = 39,
			Panel1_R = 40,
			Panel2_L = 41,
			Panel2_R = 42,
			Panel3_L = 43,
			Panel3_R = 44,
			ArrowL = 45,							// 矢印（左）
			ArrowR = 46,							// 矢印（右）
		};

		/// <summary>
		/// Centering helper on the grid; its onFinished callback sets both finished flags.
		/// </summary>
		private UICenterOnChild mUiCenter;

		private ePhase mPhase;

		/// <summary>
		/// Set by the first centering callback and not cleared, so only the first playIn waits for
		/// an initial centering.
		/// </summary>
		private bool mInitCenterFinishedFlag;
		/// <summary>
		/// Cleared before each CenterOn and set by the callback; TargetCenterWait waits on it.
		/// </summary>
		private bool mTargetCenterFinishedFlag;
		private int mPage;
		/// <summary>
		/// Page seen by the previous updateParam; a difference marks a page change.
		/// </summary>
		private int mOldPage;
		/// <summary>
		/// Number of panels, set by initPanel; the setters ignore page arguments outside 0 to
		/// mPageMax minus 1.
		/// </summary>
		private int mPageMax = 1;
		/// <summary>
		/// Scroll view position on the previous frame; any change in x marks the view as scrolling.
		/// </summary>
		private Vector3 mOldPos;
		private bool mIsScrollFlag;
		/// <summary>
		/// Set after the first play-in completes; until then updateParam does nothing, so the page
		/// and scroll flags keep their initial values.
		/// </summary>
		private bool mParamUpdateFlag;
		public const int Left = 0;
		public const int Right = 1;
		/// <summary>
		/// Values passed to setVisiblePanel instead of a page: -1 shows every panel's buttons, and
		/// -2 matches no page so all are hidden.
		/// </summary>
		private const int AllVisible = -1;
		private const int AllInvisible = -2;
		private const string LampOn = "lamp-effect";
		private const string LampOff = "lamp-base";
		/// <summary>
		/// True only for the updateParam call in which the page changed; each such call resets it
		/// first.
		/// </summary>
		private bool mIsChangedPageFlag = false;

		public class buttonInfo
		{
			/// <summary>
			/// Id of the outer GachaButtonInfo, used as the button's user value.
			/// </summary>
			public int id = -1;
			public int position = -1;
		}
		public class panelInfo
		{
			public long uid;
			public int page = -1;
			public int medalType = -1;
			/// <summary>
			/// createPanelObject reads entries 0 and 1 for the left and right buttons.
			/// </summary>
			public List<buttonInfo> buttonInfoList = new List<buttonInfo>();
		}

		private List<panelInfo> mPanelInfoList;
		/// <summary>
		/// One cloned panel per panelInfo, in page order.
		/// </summary>
		List<Base2DObject> mPanelObjList = new List<Base2DObject>();
		List<Base2DObject> mLampObjList = new List<Base2DObject>();

		public uiNormalButton()
		{
		}

		public override void initialize()
		{
			// Activated only for setup and switched off at the end; playIn activates it again.
			setupManageObjects(szUiObjectName);
			setActiveFlag(true);

			getGameObject().GetComponent<Animation>().Stop();
			Vector3 pos;
			pos = getGameObject().GetComponent<Transform>().localPosition;
			// Parked one screen height below its place; the in clip brings it up.
			pos.y = -SystemManager.getScreenHeight();
			getGameObject().GetComponent<Transform>().localPosition = pos;

			mPhase = ePhase.Idle;

			mInitCenterFinishedFlag = false;
			mTargetCenterFinishedFlag = false;
			mPage = 0;
			mOldPage = 0;
			mIsScrollFlag = false;
			mParamUpdateFlag = false;
			mIsChangedPageFlag = false;

			// ページ初期化
			getManageGameObject((int)eUiObject.ScrollView).GetComponent<UIScrollView>().ResetPosition();
			// The scroll view is reset first, so the stored position is the start position.
			mOldPos = getManageGameObject((int)eUiObject.ScrollView).GetComponent<UIScrollView>().GetComponent<Transform>().localPosition;

			mUiCenter = getManageGameObject((int)eUiObject.Grid).GetComponent<UICenterOnChild>();
			mUiCenter.onFinished = callbackCenterFinished;

			setActiveFlag(false);
		}
		
		public override void _initialize()
		{
			base._initialize();
		}
		
		public override bool sendButtonMessage(InputReceiveParam pParam)
		{
			if (pParam.iId_ == (int)eButtonUniqueId.Gacha)
			{
				// Arrows work only when idle and not scrolling; a press during scrolling is
				// swallowed.
				if (mPhase == ePhase.Idle)
				{
					switch ((eButtonLocalId)pParam.iLocalId_)
					{
					case eButtonLocalId.ArrowL:
						if(mIsScrollFlag)
						{
							return true;
						}
						
						// 残りページ数が少ない場合の調整
						if(mPanelInfoList.Count== 2)
						{
							// With two pages the previous and next page are the same panel. If it
							// sits to the right of the current one, it is mirrored to the left so
							// centering scrolls left: current at 0 and the other at 600 moves it
							// to -600.
							Transform nowTransform = getTransformPanel(getPrevPage());
							Transform moveTransform = getTransformPanel(mPage);
							if(moveTransform.localPosition.x < nowTransform.localPosition.x)
							{
								Vector3 pos = nowTransform.localPosition;
								pos.x = moveTransform.localPosition.x - (nowTransform.localPosition.x - moveTransform.localPosition.x);
								nowTransform.localPosition = pos;
							}
						}
						// Centering starts the scroll; updateParam then reads the new page from
						// the scroll position.
						mUiCenter.CenterOn(getTransformPanel(getPrevPage()));
						GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
						return true;
					case eButtonLocalId.ArrowR:
						if(mIsScrollFlag)
						{
							return true;
						}
						
						// 残りページ数が少ない場合の調整
						if(mPanelInfoList.Count==2)
						{
							// Mirror case for the right arrow: a panel to the left is moved the
							// same distance to the right.
							Transform nowTransform = getTransformPanel(getNextPage());
							Transform moveTransform = getTransformPanel(mPage);
							if(moveTransform.localPosition.x > nowTransform.localPosition.x)
							{
								Vector3 pos = nowTransform.localPosition;
								pos.x = moveTransform.localPosition.x + (moveTransform.localPosition.x - nowTransform.localPosition.x);
								nowTransform.localPosition = pos;
							}
						}
						mUiCenter.CenterOn(getTransformPanel(getNextPage()));
						GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
						return true;
					}
				}
			}
			
			return base.sendButtonMessage(pParam);
		}
		public override object messageCallback( object message, object[] args )
		{
			return base.messageCallback(message,args);
		}
		
		public override void release()
		{
			setActiveFlag(false);

			base.release();
		}

		public override void update()
		{
			// Page tracking runs every frame before the phase step.
			updateParam();

			switch (mPhase)
			{
			case ePhase.Idle:
				break;
			// First appearance: waits for the first centering callback, then centers on the
			// requested page.
			case ePhase.InitCenterWait:
				// 初回起動で中央に寄せる
				if (!mInitCenterFinishedFlag)
				{
					break;
				}
				mTargetCenterFinishedFlag = false;
				mUiCenter.CenterOn(getTransformPanel(mPage));
				mPhase = ePhase.TargetCenterWait;
				break;
			case ePhase.TargetCenterWait:
				// 中央に寄せ動作終了待ち
				if (!mTargetCenterFinishedFlag)
				{
					break;
				}
				// The spring drops from the fast 1000 used for the jump to 20 for later scrolling.
				mUiCenter.springStrength = 20;			// 戻しを遅くする
				getGameObject().GetComponent<Animation>().Stop();
				getGameObject().GetComponent<Animation>().Play(szUiAnimName[(int)eUiAnim.PanelIn]);
				// During the in clip only the target page's buttons and icons show.
				setVisiblePanel(mPage);									// ボタンのみ表示を有効化
				setLamp(mPage);											// 見栄え系の再設定
				mPhase = ePhase.PlayInWait;
				break;
			case ePhase.PlayInWait:
				// 演出終了待ち
				if (getGameObject().GetComponent<Animation>().isPlaying) break;
				// After the clip every panel shows its buttons and page tracking starts.
				setVisiblePanel(AllVisible);							// ボタンも含めて表示を有効化
				mParamUpdateFlag = true;								// 最終ページ再設定
				mPhase = ePhase.Idle;
				break;
			case ePhase.PlayOutWait:
				// 演出終了待ち
				if (getGameObject().GetComponent<Animation>().isPlaying) break;
				// The panel deactivates after the out clip and is ready for the next playIn.
				setActiveFlag(false);
				mPhase = ePhase.Idle;
				break;
			default:
				break;
			}

		}

		/// <summary>
		/// 演出開始
		/// </summary>
		/// <param name="page">Page.</param>
		public void playIn(int page = 0)
		{
			// ページ初期値をセット
			if (mPhase != ePhase.Idle)
			{
				// Ignored unless idle, so an in or out already running is not restarted.
				return;
			}
			mPage = page;

			// The first call waits for an initial centering before centering on the page; later
			// calls center at once.
			if (!mInitCenterFinishedFlag)
			{
				// 初回起動で中座標に移動
				setActiveFlag(true);
				getGameObject().GetComponent<Animation>().Stop();
				mUiCenter.springStrength = 1000;					// 速攻戻す
				mPhase = ePhase.InitCenterWait;
			}
			else
			{
				setActiveFlag(true);
				mPhase = ePhase.TargetCenterWait;
				mTargetCenterFinishedFlag = false;
				mUiCenter.springStrength = 1000;					// 速攻戻す
				mUiCenter.CenterOn(getTransformPanel(mPage));
			}

			// 生成位置に下げる

			Vector3 pos;
			// Moved down by a screen height before the in clip plays.
			pos = getGameObject().GetComponent<Transform>().localPosition;
			pos.y =-SystemManager.getScreenHeight();
			getGameObject().GetComponent<Transform>().localPosition = pos;

			setVisiblePanel(AllInvisible);											// ボタンも含めて非表示を有効化
			
			// Dragging is allowed from the start of the in; playOut switches it off.
			setEnablePannelDrag(true);
		}

		/// <summary>
		/// 演出終了
		/// </summary>
		public void playOut()
		{
			// Ignored unless idle.
			if(mPhase !=ePhase.Idle)
			{
				return;
			}
			// 現在ページだけ表示
			setVisiblePanel(mPage);
			
			setEnablePannelDrag(false);

			getGameObject().GetComponent<Animation>().Stop();
			getGameObject().GetComponent<Animation>().Play(szUiAnimName[(int)eUiAnim.PanelOut]);
			mPhase = ePhase.PlayOutWait;
		}
		
		/// <summary>
		/// アニメーション再生中：フラグ
		/// </summary>
		/// <returns><c>true</c>If is playing button object; otherwise, <c>false</c>.</returns>
		public bool isPlaying()
		{
			// True in any non-idle phase, including the centering waits before the in clip starts.
			return (mPhase != ePhase.Idle);
		}

		/// <summary>
		/// 中央に寄せるUI制御が終了した時に呼ばれる
		/// </summary>
		private void callbackCenterFinished()
		{
			// Any centering finish sets both flags; each waiting phase clears or checks the one it
			// needs.
			mInitCenterFinishedFlag = true;
			mTargetCenterFinishedFlag = true;
		}

		/// <summary>
		/// パネル用のオブジェクトを複数作成する
		/// </summary>
		private void createPanelObject()
		{
			// パネルオブジェクトが生成されている場合は
			// 情報を破棄する
			foreach (Base2DObject temp in mPanelObjList)
			{
				// Earlier panels are destroyed before new ones are cloned.
				temp.requestDead();
			}
			mPanelObjList.Clear();

			// PanelInfoから取得
			// Base2Dオブジェクトを生成して、登録
			getManageGameObject((int)eUiObject.Panel1).SetActive(true);
			Transform parent = getManageGameObject((int)eUiObject.Grid).transform;

			int i = 0;
			foreach(panelInfo info in mPanelInfoList)
			{
				Base2DObject obj = getManageObject((int)eUiObject.Panel1, "panel_" + i);
				// インスタンス追加の完了通知を受けて、初期化の完了通知を送信
				initializeImmediate(addObject(obj, obj.getRootGameObject()));
				
				// パネルobjの初期化
				obj.setPos(new Vector3(i, 0, 0));
				// Each clone goes under the grid so the reposition requested below lays them out
				// in page order.
				obj.getGameObject().transform.parent = parent ;
				// Medal icons start hidden; setVisiblePanel shows them together with the buttons.
				UIColorReference obj2 = getGameObject(getGameObject(obj.getGameObject(),"Count_01"),"button-medal_icon").GetComponent<UIColorReference>();
				if (obj2 != null)
				{
					obj2.gameObject.SetActive(false);
				}
				obj2 = getGameObject(getGameObject(obj.getGameObject(),"Count_02"),"button-medal_icon").GetComponent<UIColorReference>();
				if (obj2 != null)
				{
					obj2.gameObject.SetActive(false);
				}
				
				// The left and right buttons carry the ids of the slot 0 and slot 1
				// GachaButtonInfo entries.
				getGameObject(obj.getGameObject(), "wanted_button_medal_01").GetComponent<UIButtonMessage>().SetValue(info.buttonInfoList[0].id);
				getGameObject(obj.getGameObject(), "wanted_button_medal_02").GetComponent<UIButtonMessage>().SetValue(info.buttonInfoList[1].id);

				mPanelObjList.Add(obj);
				i++;
			}

			// 反映
			getManageGameObject((int)eUiObject.Grid).GetComponent<UIGrid>().repositionNow = true;
			
			// テンプレート位置を非表示
			getManageGameObject((int)eUiObject.Panel1).SetActive(false);
		}
		
		/// <summary>
		/// 指定ページのパネル上ボタンの表示を切り替える
		/// </summary>
		private void setVisiblePanel(int page)
		{
			// Shows the button window and medal icons on the given page only, on every page for
			// AllVisible, and on none for AllInvisible.
			for (int i = 0; i < mPageMax; i++)
			{
				getGameObject(mPanelObjList[i].getGameObject(),"panel_1_window").SetActive(i == page || page == AllVisible);	// パネル上のボタン表示
				UIColorReference obj = getGameObject(getGameObject(mPanelObjList[i].getGameObject(),"Count_01"),"button-medal_icon").GetComponent<UIColorReference>();
				if (obj != null)
				{
					obj.gameObject.SetActive(i == page || page == AllVisible);
				}
				obj = getGameObject(getGameObject(mPanelObjList[i].getGameObject(),"Count_02"),"button-medal_icon").GetComponent<UIColorReference>();
				if (obj != null)
				{
					obj.gameObject.SetActive(i == page || page == AllVisible);
				}
			}
		}
		
		/// <summary>
		/// ノーマルガチャパネル部分のドラッグ制御
		/// </summary>
		/// <param name="flag">Flag.</param>
		private void setEnablePannelDrag(bool flag)
		{
			// Switches drag scrolling on or off for every panel.
			for (int i = 0; i < mPageMax; i++)
			{
				getGameObject(mPanelObjList[i].getGameObject(),"button_window_medal").GetComponent<UIDragScrollView>().enabled = flag;
			}
		}
		
		/// <summary>
		/// 対象ページのパネルのトランスフォームを返す
		/// </summary>
		/// <returns>トランスフォーム</returns>
		/// <param name="page">Page.</param>
		private Transform getTransformPanel(int page)
		{
			// null for a page outside the panel range.
			if (page < 0 || mPageMax <= page)
			{
				return null;
			}

			return mPanelObjList[page].getGameObject().GetComponent<Transform>();
		}

		/// <summary>
		/// ランプを複数作成する
		/// </summary>
		private void createLampObject(int num)
		{
			foreach (Base2DObject temp in mLampObjList)
			{
				temp.requestDead();
			}
			mLampObjList.Clear();
			// Template lamps are hidden, so a single page shows no lamps at all.
			Utility.setActiveFlagGameObjectInChildren(getManageGameObject((int)eUiObject.Lamp1), false);

			// Fewer than two pages get no lamps.
			if (num < 2)
			{
				return;
			}

			// ページ数分のランプを生成
			for (int i = 0; i < num; ++i)
			{
				// 生成
				Base2DObject obj;
				obj = getManageObject((int)eUiObject.Lamp1,"lamp_" + i);
				// インスタンス追加の完了通知を受けて、初期化の完了通知を送信
				initializeImmediate(addObject(obj, obj.getRootGameObject()));

				Vector3 pos = obj.getGameObject().transform.localPosition;
				pos.x = getLampPosX(num,i);
				obj.getGameObject().transform.localPosition = pos;
				mLampObjList.Add(obj);
			}
		}
		
		private float getLampPosX(int num, int index)
		{
			if (num <= 0)
			{
				return 0.0f;
			}
			float inter = 25.0f;
			// Lamps are spaced 25 apart and centered on 0; for three lamps the positions are -25,
			// 0 and 25.
			float answer = -inter*num*0.5f + inter*index + inter*0.5f;
			return answer;
		}

		/// <summary>
		/// パネルのランプに対して、選択情報を反映する
		/// </summary>
		/// <param name="page">Page.</param>
		private void setLamp(int page)
		{
			UISprite sprite;
			int i = 0;
			// The lamp at the page index uses the lit sprite and the rest the base one.
			foreach (Base2DObject temp in mLampObjList)
			{
				sprite = temp.getGameObject().GetComponent<UISprite>();
				if (i == page)
				{
					sprite.spriteName = LampOn;
				}
				else
				{
					sprite.spriteName = LampOff;
				}
				++i;
			}
		}
		/// <summary>
		/// 次のページ番号を返す
		/// </summary>
		/// <returns>次のページ番号.</returns>
		private int getNextPage()
		{
			int page = mPage + 1;
			// Wraps from the last page to 0.
			if (page >= mPageMax)
			{
				page = 0;
			}
			return page;
		}
		/// <summary>
		/// 前のページ番号を返す
		/// </summary>
		/// <returns>The prev page.</returns>
		private int getPrevPage()
		{
			int page = mPage - 1;
			// Wraps from 0 to the last page.
			if (page < 0)
			{
				page = mPageMax - 1;
			}
			return page;
		}
		
		private void updateParam()
		{
			if(!mParamUpdateFlag)
			{
				return;
			}
			
			mIsChangedPageFlag = false;
			
			// コードで座標を参照して調整する
			Vector3 pos = getManageGameObject((int)eUiObject.ScrollView).GetComponent<Transform>().localPosition;
			Vector3 pos2 = pos;

			// Any horizontal move since the previous frame counts as scrolling, which the parent
			// and the arrow handlers read.
			if(pos.x != mOldPos.x)
			{
				mIsScrollFlag = true;
			}
			else
			{
				mIsScrollFlag = false;
			}
			
			// Width of one page in the wrap content.
			float board = getManageGameObject((int)eUiObject.Grid).GetComponent<UIWrapContent>().itemSize;

			// 負の数なら減少させて、正の数なら増加させて四捨五入する
			if (pos.x < 0)
			{
				// Adding half a page away from zero makes the truncating division below round to
				// the nearest page.
				pos.x -= board * 0.5f;
			}
			else
			{
				pos.x += board * 0.5f;
			}
			
			// The page is the negated quotient. With a page width of 600: x = -650 gives -950,
			// -1.58, page 1; x = -250 gives -550, page 0; x = 700 gives 1000, page -1, wrapped to
			// 2 for three pages.
			int page = -(int)(pos.x / board);
			while (page < 0)
			{
				page += mPageMax;
			}
			page = page % mPageMax;

			mPage = (int)page;
			
			// A new page relights the lamps and raises the change flag for this call only.
			if (mPage != mOldPage)
			{
				// pageが変わったタイミングで再描画
				setLamp(mPage);								// ランプ変更

				mIsChangedPageFlag = true;
			}
			mOldPage = mPage;
			mOldPos = pos2;
		}

		public void setButtonLabelAmount(int page, int pos, int amount, bool validFlag)
		{
			// Out-of-range pages and slots other than 0 and 1 are ignored.
			if (page < 0 || mPageMax <= page)
			{
				return;
			}
			if (pos != 0 && pos != 1)
			{
				return;
			}

			GameObject obj,obj2;
			if (pos == 0)
			{
				obj = getGameObject(mPanelObjList[page].getGameObject(), "wanted_button_medal_01");
				obj2 = getGameObject(obj,"button_medal_label");
			}
			else
			{
				obj = getGameObject(mPanelObjList[page].getGameObject(), "wanted_button_medal_02");
				obj2 = getGameObject(obj,"button_medal_label");
			}
			// A positive count is shown with one formatted message, zero or less with a fixed
			// message.
			if(amount > 0)
			{
				obj2.GetComponent<UILabel>().text 
				= SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, 325, amount);
			}
			else
			{
				obj2.GetComponent<UILabel>().text 
				= SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 326);
			}
			
			// validFlag drives both the look and the message sending of the button.
			if(validFlag)
			{
				obj.GetComponent<UIButton>().isEnabled = true;
				obj.GetComponent<UIButtonMessage>().enabled = true;
			}
			else
			{
				obj.GetComponent<UIButton>().isEnabled = false;
				obj.GetComponent<UIButtonMessage>().enabled = false;
			}
		}
		public void setButtonUnderAmount(int page, int pos, int amount)
		{
			if (page < 0 || mPageMax <= page)
			{
				return;
			}
			if (pos != 0 && pos != 1)
			{
				return;
			}
			
			GameObject obj,obj2;
			if (pos == 0)
			{
				obj = getGameObject(mPanelObjList[page].getGameObject(), "Count_01");
				obj2 = getGameObject(obj,"Label_medal_amount_01");
			}
			else
			{
				obj = getGameObject(mPanelObjList[page].getGameObject(), "Count_02");
				obj2 = getGameObject(obj,"Label_medal_amount_02");
			}

			// Cost label under the slot's button.
			obj2.GetComponent<UILabel>().text = 
				SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, 22, amount.ToString());
		}
		/// <summary>
		/// Colors both medal icons on the page; out-of-range pages are ignored.
		/// </summary>
		public void setButtonMedalColor(int page, Color color)
		{
			if (page < 0 || mPageMax <= page)
			{
				return;
			}
			GameObject obj;
			GameObject obj2;
			obj = getGameObject(mPanelObjList[page].getGameObject(),"Count_01");
			obj2 = getGameObject(obj,"button-medal_icon");
			obj2.GetComponent<UIWidget>().color = color;
			obj = getGameObject(mPanelObjList[page].getGameObject(),"Count_02");
			obj2 = getGameObject(obj,"button-medal_icon");
			obj2.GetComponent<UIWidget>().color = color;
		}

		/// <summary>
		/// ページを切替えたタイミングの情報を返す
		/// </summary>
		/// <returns><c>true</c>, if changed page was ised, <c>false</c> otherwise.</returns>
		public bool isChangedPage()
		{
			// Read by the parent in NormalGachaWait to retarget the box tone-down and messages.
			return mIsChangedPageFlag;
		}

		/// <summary>
		/// 現在のページを取得
		/// </summary>
		/// <returns>The page.</returns>
		public int getPage()
		{
			return mPage;
		}

		public void setPanelInfoLabel(int page, string text)
		{
			if (page < 0 || mPageMax <= page)
			{
				return;
			}
			getGameObject(mPanelObjList[page].getGameObject(),"Label_window").GetComponent<UILabel>().text 
				=  text;
		}

		/// <summary>
		/// セールタグのセット
		/// </summary>
		/// <returns>The sale tag.</returns>
		/// <param name="page">Page.</param>
		/// <param name="pos">Position.</param>
		/// <param name="saleState">Sale state.</param>
		public void setSaleTag(int page, int pos, int saleState)
		{
			if (page < 0 || mPageMax <= page)
			{
				return;
			}
			if (pos != 0 && pos != 1)
			{
				return;
			}

			GameObject obj = null;
			if (pos == 0)
			{
				obj = getGameObject(mPanelObjList[page].getGameObject(), "wanted_button_medal_01");
			}
			else
			{
				obj = getGameObject(mPanelObjList[page].getGameObject(), "wanted_button_medal_02");
			}
			
			if (null != obj)
			{
				getGameObject(obj, "tag_01").SetActive(saleState == 1);
				getGameObject(obj, "tag_02").SetActive(saleState == 2);
			}
		}

		/// <summary>
		/// スクロール認識上のボタンスクロール中フラグ
		/// </summary>
		/// <returns><c>true</c>, if scroll was ised, <c>false</c> otherwise.</returns>
		public bool isScroll()
		{
			return mIsScrollFlag;
		}


		/// <summary>
		/// ページ情報のセット
		/// </summary>
		/// <param name="panelInfoList">Panel info list.</param>
		public void initPanel(List<panelInfo> panelInfoList)
		{
			// The list is kept by reference; the page count, panels and lamps follow its length.
			if (panelInfoList == null)
			{
				return;
			}
			mPanelInfoList = panelInfoList;

			// パネルとランプを生成
			mPageMax = mPanelInfoList.Count;
			// Activated while the clones are made, then switched off until playIn.
			setActiveFlag(true);
			createPanelObject();
			createLampObject(mPageMax);
			// The arrows show only with more than one page.
			getManageGameObject((int)eUiObject.Arrow).SetActive((mPanelInfoList.Count>1)? true : false);
			setActiveFlag(false);
		}
	}
	#endregion


	#region enumクラス群
	/// <summary>
	/// Values are compared with the server's disp_type number.
	/// </summary>
	private enum eBoxPositionType
	{
		None = 0,							// 初回はNoneで描画する
		All,								// 全枠配置
		Star5to3_Center,					// ★５～★３のみ配置（中央詰め）
	};
	/// <summary>
	/// Values are compared with pParam.iLocalId_ in sendButtonMessage.
	/// </summary>
	private enum eButtonLocalId
	{
		None = 0,
		// 通常ボタン
		Back = 21,								// もどる
		Probability = 22,						// てきぜん
		Help = 23,								// じょうきょうせつめい
		TradingAct = 24,						// とくしょうほう
		BtnWebViewBox4 = 25,					// 箱４情報
		BtnWebViewBox1 = 26,					// 箱１情報
		BtnWebViewBox2 = 27,					// 箱２情報
		BtnWebViewBox3 = 28,					// 箱３情報
		BtnWebViewBox5 = 47,					// 箱５情報
		BtnStepup = 29,							// ステップアップ

		//--------------------------------------------------------
		// ガチャ用特殊処理
		//--------------------------------------------------------

		// ガチャ：選択
		BtnRare = 30,							// ダイヤガチャ
		BtnNormal1 = 31,						// 普通ガチャ

		// レアガチャの結果選択
		BtnRareL1 = 34,							// レアガチャガチャ選択：ボタン１聖石１回
		BtnRareR1 = 35,							// レアガチャガチャ選択：ボタン１聖石３０回/１０回
		BtnRareL2 = 36,							// レアガチャガチャ選択：ボタン２聖石１回
		BtnRareC2 = 37,							// レアガチャガチャ選択：ボタン２聖石３０回
		BtnRareR2 = 38,							// レアガチャガチャ選択：ボタン２聖石１０回
		// ノーマルガチャの結果選択
		BtnNmlL1 = 39,							// ノーマルガチャ選択：回１ボタン１回/全数10
		BtnNmlR1 = 40,							// ノーマルガチャ選択：回１ボタン複数
		BtnNmlL2 = 41,							// ノーマルガチャ選択：回２ボタン１回/全数10
		BtnNmlR2 = 42,							// ノーマルガチャ選択：回２ボタン複数
		BtnNmlL3 = 43,							// ノーマルガチャ選択：回３ボタン１回/全数10
		BtnNmlR3 = 44,							// ノーマルガチャ選択：回３ボタン複数

	};

	private enum eButtonPosition
	{
		Left,									// 左
		Right,									// 右
		Center,									// 中央
	};

	/// <summary>
	/// The numeric order is the sort key for the top buttons: Star, Gold, Silver, Green.
	/// </summary>
	private enum eCostType
	{
		None = -1,

		Star = 0,								// 聖石＝ダイヤ
		GoldMedal = 1,							// 金メダル＝レアメダル
		SilverMedal = 2,						// 銀メダル＝プラチナメダル
		GreenMedal = 3,							// 緑メダル＝ブロンズメダル

	};

	private enum eGachaDispState
	{
		LimitTime = 0,
		Normal,
		Fresh,
	};

	/// <summary>
	/// ガチャのモード
	/// </summary>
	private enum eMode
	{
		/// <summary>
		/// None until InInit chooses Top or the returned panel.
		/// </summary>
		None = 0,
		Top,
		Rare,
		Normal,
	};

	/// <summary>
	/// ガチャ情報：メダル情報：内容リスト
	/// </summary>
	private enum eNetMedalType
	{
		/// <summary>
		/// Values equal the medal id sent by the server; getCostType converts them.
		/// </summary>
		None = -1,

		GreenMedal = 0,							// 緑メダル
		SilverMedal,							// 銀メダル
		GoldMedal,								// 金メダル

	};

	private enum ePhase
	{
		/// <summary>
		/// NetRequestInit is 0, the default value of m_Phase, so a new object starts here.
		/// </summary>
		NetRequestInit = 0,						// NET要求開始
		NetRequestWait,							// NET要求終了待ち
		LoadInit,								// ロード開始
		LoadWait,								// ロード終了待ち
		InInit,									// 表示開始
		InWait,									// 表示終了待ち
		RunInit,								// 実行開始
		StartWebView,							// WebView初回起動
		RunWait,								// 実行終了待ち
		OutInit,								// 終了開始
		OutWait,								// 終了終了待ち
		EndGacha,								// ガチャ完了ダイアログ開く
		NextOutInit,							// 次のフェイズ移動の元フェイズ開始
		NextOutWait,							// 次のフェイズ移動の元フェイズ終了待ち
		NextInInit,								// 次のフェイズ移動の先フェイズ開始
		NextInWait,								// 次のフェイズ移動の先フェイズ終了待ち

		//--------------------------------------------------------
		
		RareGachaInit,							// レアガチャ開始
		RareGachaWait,							// レアガチャ終了待ち
		RareGachaNetFadeOutStart,				// レアガチャ開始
		RareGachaNetFadeOutWait,				// レアガチャ終了待ち
		RareConfirmDialogStart,					// レアガチャ確認ダイアログ表示開始
		RareConfirmDialogWait,					// レアガチャ確認ダイアログ終了待ち
		RareGachaNetInit,						// ダイヤガチャ通信開始
		RareGachaNetWait,						// ダイヤガチャ通信待ち
		
		NormalGachaInit,						// ノーマルガチャ開始
		NormalGachaWait,						// ノーマルガチャ終了待ち
		NormalGachaNetFadeOutStart,				// ノーマルガチャ開始
		NormalGachaNetFadeOutWait,				// ノーマルガチャ終了待ち
		NormalGachaNetInit,						// メダルガチャ通信開始
		NormalGachaNetWait,						// メダルガチャ通信待ち

		ProbabilityInit,						// 得率　表示開始
		ProbabilityWait,						// 得率　表示待ち

		HelpInit,								// 状況説明　表示開始
		HelpWait,								// 状況説明　表示待ち

		TradingActInit,							// 特商法　MOBAGEのポップアップ開始
		TradingActWait,							// 特商法　MOBAGEのポップアップ待ち

		StepupDialogStart,						// ステップアップ確認ダイアログ
		StepupDialogWait,						// ステップアップ確認終了待ち
		StepupNetInit,							// ステップアップ通信開始
		StepupNetWait,							// ステップアップ通信待ち
		StepupReloadInit,						// ステップアップ開始箱内容のリロード
		StepupReloadWait,						// ステップアップ終了箱内容のリロード

		BoxWebViewInit,							// 箱一覧情報表示　表示開始
		BoxWebViewWait,							// 箱一覧情報表示　表示待ち

		StoneNotEnoughDialogStart,				// 聖石不足確認
		StoneNotEnoughDialogWait,				// 聖石不足確認
		StoneShopWait,							// 聖石不足、ショップ起動待ち

		UnitOverDialogStart,					// 所持ユニット数上限切れダイアログ
		UnitOverDialogWait,						// 所持ユニット数上限切れダイアログ終了待ち

		End,									// 終了
	};
	#endregion

	#region 静的変数

	/// <summary>
	/// Static, so it stays set across instances of this screen; once the start web view has closed
	/// it is not shown again.
	/// </summary>
	private static bool m_s_startWebViewOpen = false;			// 初回のみ起動するWebViewをガチャ箱情報でのみ使用、解体後は開かない
	#endregion
}
