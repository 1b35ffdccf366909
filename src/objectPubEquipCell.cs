/*
 * Lists the player's equipment as a scrollable icon grid, lets the player pick up to ten pieces to
 * sell, and sends the chosen pieces to the server as one sale. update drives a step machine that
 * loads the list, plays the intro, waits for input, then plays the outro and closes. While
 * waiting, WaitProc drives a second machine of phases: a dialog if any pick is equipped in a
 * party, a dialog if any pick has rarity 3 or more, a final confirmation showing the total, the
 * network request, and a result dialog. Button input only sets selectButton_, and icon taps only
 * edit SellList_; both are acted on from update. SellList_ holds indices into EquipDataList_ and
 * ListEquipData_, which CreateDataList and CreateIcon build in the same sorted order, so those
 * three must be rebuilt together.
 */
using UnityEngine;
using System.Collections.Generic;

public class objectPubEquipCell : Base2DObject
{
	//-----------------------------------------------
	// 列挙型
	//-----------------------------------------------
	private enum EUiObject
	{
		/// <summary>
		/// The order here must match szUiObjectName, because getManageGameObject is indexed by
		/// these values cast to int. There are 15 entries before Max, and the array has 15 names.
		/// </summary>
		UI_13_Camera = 0,
		UI_14_craftsman_sell,
		Title_cra_sell,
		Txt_cra_selltitle00,
		Main_cra_sell,
		Visible_cra_sellmain,
		Scroll_view_cra_sellmain,
		Scroll_view_hit_cra_sm,
		PossessionNum,		// 現在の所持数
		PossessionMax,		// 最大数
		IncomeLabel,		// 収益
		NeedData,			// 売却するアイテム有り
		NoNneedData,		// 売却するアイテム無し
		SellButton,			// 売却
		SelectClearButton,	// 選択解除

		Max
	}
	private enum eStep
	{
		/// <summary>
		/// Steps advance in the declared order. The StartNet, EndNet and Load steps do no work and
		/// only move on after one frame each.
		/// </summary>
		StartNetInit,
		StartNetWait,
		LoadInit,
		Load,
		InInit,
		In,
		WaitInit,
		Wait,
		EndNetInit,
		EndNetWait,
		OutInit,
		Out,
		EndWait,
		End
	}
	/// <summary>
	/// These values are compared with the local id carried by a button message, so Back, AllClear
	/// and Sell are 28, 29 and 30.
	/// </summary>
	private enum eButtonLocalId
	{
		None = 0,
		Back = 28,	// ReUndefine
		AllClear,	// ReUndefine
		Sell,		// ReUndefine

		Max
	}
	/// <summary>
	/// Phases only run while step_ is Wait. A sale moves forward through them in the declared
	/// order, and any refusal returns to WaitProc.
	/// </summary>
	private enum ePhase
	{
		WaitProc = 0,

		EquipConfirmation,
		RareConfirmation,
		SellConfirmation,
		NetInit,
		NetWait,
		SellResult
	}

	/// <summary>
	/// Each name is found by the EUiObject value at the same position. For example, SellButton maps
	/// to the thirteenth name.
	/// </summary>
	private static readonly string[] szUiObjectName = new string[]{
		"Camera",
		"UI_14_craftsman_sell",
		"title_cra_sell",
		"txt_cra_selltitle00",
		"main_cra_sell",
		"visible_cra_sellmain",
		"scroll_view_cra_sellmain",
		"scroll_view_hit_cra_sm",
		"txt_equip_sm01",
		"txt_equip_sm02",
		"txt_cra_sm03",
		"have_equip_sm",
		"have_cook_sm",
		"btn_cra_sm01",
		"btn_cra_sm00",
	};
	private static readonly Vector2 SCROLL_VIEW_LEFT_TOP = new Vector2(-320, -10);
	/// <summary>
	/// This works out to -10 - 48 = -58, which is half an icon below the top edge of the scroll
	/// view.
	/// </summary>
	private static readonly float START_OFFSET_Y		= SCROLL_VIEW_LEFT_TOP.y		- (96 * 0.5f);
	/// <summary>
	/// x runs from -320 to 320 and y from -700 to 100; CreateIcon moves only the bottom edge.
	/// </summary>
	private static readonly Rect SCROLL_VIEW_USE_RECT	= new Rect(-320, -700, 640, 800);
	private static readonly Vector2 SCROLL_VIEW_POS = new Vector2(0, 304);
	/// <summary>
	/// Caps the length of SellList_ and is also passed to every SetDataList call.
	/// </summary>
	private const int MAX_SELECT_EQUIP				= 10;
	private const float ICON_SIZE	= 96.0f;
	private const float ICON_OFFSET	= 5.0f;

	//-----------------------------------------------
	// メンバー変数
	//-----------------------------------------------
	private			eStep			step_;
	private			ePhase			phase_;
	/// <summary>
	/// Written by sendButtonMessage, and read by WaitMainProc and then again by the EndWait step.
	/// </summary>
	private			eButtonLocalId	selectButton_;
	/// <summary>
	/// Set by the Close message and acted on in WaitProc, so it has no effect until step_ reaches
	/// Wait.
	/// </summary>
	private			bool			ForceClose_;

	private			DataList		EqDataList_;			// リストデータ
	private			UnitIconList	EqIconList_;			// アイコン
	/// <summary>
	/// Keyed by the dictionary's own long key. UpdateEquipList removes sold entries from this
	/// object after a successful sale.
	/// </summary>
	private Dictionary<long, INetReqMypages_getAsyncMypageData.SEquip> NetEquipList_;
	private INetReqMypages_getSyncMypageData.SPlayerData NetPlayerData_;	// 所持装備数等の所持品情報

	private INetReqBases_saleEquipments		NetSendSellList_;		// 送信用装備リスト
	/// <summary>
	/// Indices in tap order; an index's position in this list decides its rank badge.
	/// </summary>
	private List<int>				SellList_;				// 売却用装備リスト
	/// <summary>
	/// Always recomputed from scratch by UpdateIncome, never adjusted step by step.
	/// </summary>
	private int						Income_;				// 収益

	/// <summary>
	/// The one dialog slot shared by every phase. Null means that phase has not built its dialog
	/// yet. Each phase builds one, waits for close, then sets the slot back to null so the next
	/// phase can build its own.
	/// </summary>
	private CommonDialog.Mediator	ConfirmationDialog_;	// ダイアログ
	private List<INetReqMypages_getSyncMypageData.SPartyDeck> partyDeckList_;

	private GameObject				db_obj_;
	/// <summary>
	/// Sorted by EquipSort.SortPub; this order defines the indices used everywhere else.
	/// </summary>
	private List<EquipSort.DataResource> EquipDataList_;	// リストデータ
	/// <summary>
	/// Built by CreateIcon in the same order as EquipDataList_ and holding the same Obj references,
	/// so a filter set here also shows in that list.
	/// </summary>
	private DataListTemp[] ListEquipData_;					// リストデータ

	//---------------------------------
	// 取得の移譲
	//---------------------------------
	public objectPubEquipCell()
	{
	}
	//---------------------------------
	// public
	//---------------------------------
	public override void initialize ()
	{
		//---------------------------------
		// オブジェクト設定
		//---------------------------------
		setupManageObjects(szUiObjectName);

		// Fetched once. Until it is set, isUseEquip and removeEquipPartyDeck return without doing
		// anything.
		partyDeckList_ = (List<INetReqMypages_getSyncMypageData.SPartyDeck>)sendMessageScreen(screenMyPage.eReceiveMessage.GetPartyDeckList);

		//---------------------------------
		// 各値の初期化
		//---------------------------------
		selectButton_		= eButtonLocalId.None;
		
		// Starts at the first step; the first update calls reach loading.
		step_               = eStep.StartNetInit;
        phase_				= ePhase.WaitProc;
		ForceClose_			= false;

		// Kept inactive until the InInit step shows the panel.
		setActiveFlag(false);
		//---------------------------------
		// 初期化
		//---------------------------------
		getManageGameObject((int)EUiObject.Scroll_view_hit_cra_sm).GetComponent<UIWidget>().pivot = UIWidget.Pivot.Center;

		MessageManager msg = SystemManager.getMessageManager();
		getManageGameObject((int)EUiObject.Txt_cra_selltitle00).GetComponent<UILabel>().text = msg.getMessage(EResourceMessage.START_AUTO, (int)mypageMessage.ELabels.PUB_EQUIP_SELL_TITLE);

		// ヘルプを表示
		sendMessageScreen(screenMyPage.eReceiveMessage.HelpMessage, SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, (int)mypageMessage.ELabels.PUB_EQUIP_SELL_GUID));

		getManageGameObject((int)EUiObject.NeedData).SetActive(true);
		getManageGameObject((int)EUiObject.NoNneedData).SetActive(false);

		// SellList_ must exist before UpdateSellButton runs. With the list empty, the call
		// disables both the sell and clear buttons.
		SellList_ = new List<int>();
		ConfirmationDialog_	= null;
		NetSendSellList_	= null;
		Income_				= 0;

		UpdateSellButton();
		
		base.initialize();
	}

	/// <summary>
	/// I たーんの最後に実行したい処理
	/// </summary>
	/// <returns>
	/// void
	/// </returns>
	public override void _initialize ()
	{
		base._initialize();
	}

    /// <summary>
    /// pParam情報更新
    /// *クラス分けされる前にprog処理とdraw処理がここに記述されちゃっているため、使いまわしを避けるため×
    /// </summary>
    /// <returns>
    /// void
    /// </returns>
    public override void update()
    {
        base.update();

		// At most one step transition happens per call, so each step that passes straight through
		// costs one frame.
		switch (step_)
		{
		case eStep.StartNetInit:
			step_ = eStep.LoadInit;
			break;

		case eStep.LoadInit:
			// CreateIcon reads EquipDataList_, so CreateDataList must run first.
			CreateDataList();
			CreateIcon();
			step_ = eStep.Load;
			break;
		case eStep.Load:
			step_ = eStep.InInit;
			break;

		case eStep.InInit:
			getManageGameObject((int)EUiObject.UI_14_craftsman_sell).SetActive(true);
			getManageGameObject((int)EUiObject.Title_cra_sell).GetComponent<Animation>().Play("ui_13_bh_title_in");
			getManageGameObject((int)EUiObject.Main_cra_sell).GetComponent<Animation>().Play("ui_13_bh_parts_in");
			setActiveFlag(true);
			
			// The scroll view is reset after the panel is activated and the list is filled, so the
			// new contents are measured.
			getManageGameObject((int)EUiObject.Scroll_view_cra_sellmain).GetComponent<UIScrollView>().ResetPosition();
			getManageGameObject((int)EUiObject.Scroll_view_cra_sellmain).GetComponent<UIScrollView>().UpdatePosition();
			getManageGameObject((int)EUiObject.Scroll_view_cra_sellmain).GetComponent<UIScrollView>().UpdateScrollbars();
			
			getManageGameObject((int)EUiObject.Scroll_view_cra_sellmain).GetComponent<UIScrollView>().disableDragIfFits = true;
			getManageGameObject((int)EUiObject.Scroll_view_cra_sellmain).GetComponent<UIScrollView>().dragEffect = UIScrollView.DragEffect.Momentum;
			
			step_ = eStep.In;
			break;
		case eStep.In:
			// Both the title and main intro animations must finish before input is accepted.
			if (getManageGameObject((int)EUiObject.Title_cra_sell).animation.isPlaying ||
				getManageGameObject((int)EUiObject.Main_cra_sell).animation.isPlaying)
			{
				break;
			}
			step_ = eStep.WaitInit;
			break;

		case eStep.WaitInit:
			// Called once each time Wait is entered, before any input is handled.
			sendMessageScreen(screenMyPage.eReceiveMessage.SetOnceShortcutEnable, screenMyPage.eShortcut.Unit);
			step_ = eStep.Wait;
			break;
		case eStep.Wait:
			WaitProc();
			break;

		case eStep.EndNetInit:
			step_ = eStep.EndNetWait;
			break;
		case eStep.EndNetWait:
			step_ = eStep.OutInit;
			break;

		case eStep.OutInit:
			getManageGameObject((int)EUiObject.Title_cra_sell).GetComponent<Animation>().Play("ui_13_bh_title_out");
			getManageGameObject((int)EUiObject.Main_cra_sell).GetComponent<Animation>().Play("ui_13_bh_parts_out");
			step_ = eStep.Out;
			break;
		case eStep.Out:
			if (getManageGameObject((int)EUiObject.Title_cra_sell).animation.isPlaying ||
				getManageGameObject((int)EUiObject.Main_cra_sell).animation.isPlaying)
			{
				break;
			}
			// The root is hidden only after both outro animations have stopped.
			getManageGameObject((int)EUiObject.UI_14_craftsman_sell).SetActive(false);
			step_ = eStep.EndWait;
			break;
		case eStep.EndWait:
			// Only Back asks the pub screen to switch to the craftsman category. A forced close
			// usually arrives with selectButton_ at None and ends without that message.
			switch (selectButton_)
			{
			case eButtonLocalId.Back:
				sendMessageScreen(screenPub.eReceiveMessage.ChangeCategory, screenPub.eCategory.Craftsman);
				break;
			}
			step_ = eStep.End;
			break;
		// Stays here for good; the IsClose message reports true from this step on.
		case eStep.End:
			break;
		}

		#region 所持装備数表示更新
		// Both values are null until CreateDataList first runs, so the counts stay blank until
		// loading is done.
		if (NetEquipList_ != null && NetPlayerData_ != null)
		{
			// The count turns red only when it is strictly above equip_max. For example, 105
			// against 100 gives "[ff0000]105", while 100 against 100 stays white. PadLeft(3) turns
			// 7 into "  7".
			string s = (NetEquipList_.Count > NetPlayerData_.equip_max) ? "[ff0000]" : "[ffffff]";
			getManageGameObject((int)EUiObject.PossessionNum).GetComponent<UILabel>().text = s + NetEquipList_.Count.ToString().PadLeft(3);
			getManageGameObject((int)EUiObject.PossessionMax).GetComponent<UILabel>().text = NetPlayerData_.equip_max.ToString().PadRight(3);
		}
		#endregion

		#region 収益表示更新
		// Rewritten every frame. PadLeft(5) turns 1200 into " 1200".
		getManageGameObject((int)EUiObject.IncomeLabel).GetComponent<UILabel>().text = Income_.ToString().PadLeft(5);
		#endregion
	}

	/// <summary>
	/// pParam情報描画コールバック
	/// *クラス分けされる前にprog処理とdraw処理がここに記述されちゃっているため、使いまわしを避けるため×
	/// </summary>
	/// <returns>
	/// void
	/// </returns>
	public override void prepareDraw()
	{
		base.prepareDraw();
	}

	/// <summary>
	/// pParam情報描画コールバック
	/// *クラス分けされる前にprog処理とdraw処理がここに記述されちゃっているため、使いまわしを避けるため×
	/// </summary>
	/// <returns>
	/// void
	/// </returns>
	public override void prepareProg()
	{
		base.prepareProg();
	}

	/// <summary>
	/// 死亡したかどうか
	/// </summary>
	/// <returns>
	/// void
	/// </returns>
	public override bool dead()
	{
		return base.dead();
	}

	/// <summary>
	/// リソースの解放
	/// </summary>
	/// <returns>
	/// void
	/// </returns>
	public override void release()
	{
		// データの破棄
		EqDataList_.AllRelease(true);
		if (db_obj_ != null)
		{
			Object.Destroy(db_obj_);
			db_obj_ = null;
		}

		// Deactivation follows the data release and comes before base.release.
		setActiveFlag(false);
		base.release();
	}

	//---------------------------------
	// 内部メッセージ
	//---------------------------------
	/// <summary>
	/// ボタンメッセージについて
	/// </summary>
	/// <returns>
	/// 基本 false
	/// 定型ボタンメッセージ以外がとれる得る場合 true を返すようにしてください
	/// </returns>
	public override bool sendButtonMessage( InputReceiveParam pParam )
	{
		// Input is taken only in the Wait step, and only while no dialog is open. Everything else
		// goes to the base class.
		if (step_ == eStep.Wait)
		{
			// ダイアログが無いか、ダイアログが閉じている時のみ
			if (ConfirmationDialog_ == null || ConfirmationDialog_.close)
			{
				const int iMenuTag = (int)eButtonUniqueId.Pub;
				if (iMenuTag == pParam.iId_)
				{
					switch ((eButtonLocalId)pParam.iLocalId_)
					{
					// Back stores its id and then still falls through to base.sendButtonMessage,
					// while the other cases return true.
					case eButtonLocalId.Back:
						GameManager.playSe(GameManager.eSeType.SeType_Cancel);
						selectButton_ = (eButtonLocalId)pParam.iLocalId_;
						break;
					case eButtonLocalId.AllClear:
						GameManager.playSe(GameManager.eSeType.SeType_Cancel);
						selectButton_ = (eButtonLocalId)pParam.iLocalId_;
						return true;

					case eButtonLocalId.Sell:
						GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
						selectButton_ = (eButtonLocalId)pParam.iLocalId_;
						return true;
					// Any other local id is stored as well. WaitMainProc ignores such values, so
					// they stay in selectButton_ until the next press.
					default:
						GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
						selectButton_ = (eButtonLocalId)pParam.iLocalId_;
						return true;
					}
				}
				// システムからの場合
				else if (pParam.iId_ == 1)
				{
					switch ((eButtonSystemLocalId)pParam.iLocalId_)
					{
					case eButtonSystemLocalId.Back:
						GameManager.playSe(GameManager.eSeType.SeType_Cancel);
						selectButton_ = eButtonLocalId.Back;
						return true;
					}
				}
			}
		}

		return base.sendButtonMessage(pParam);
	}
	//---------------------------------
	// メッセージ送受信
	//---------------------------------
	public override System.Object messageCallback(System.Object message, System.Object[] args)
	{
		// アイコン
		if (message is UnitIcon.eMessage)
		{
			// args[0] must be a boxed uint, because unboxing to any other type throws. It is then
			// used as an index into ListEquipData_.
			uint ID = (uint)args[0];
			int iNumber = (int)ID;

			switch ((UnitIcon.eMessage)message)
			{
				case UnitIcon.eMessage.OnTap:
					// Taps are ignored outside the WaitProc phase, so the selection cannot change
					// while a dialog or sale is in progress.
					if (phase_ == ePhase.WaitProc)
					{
						// リストが埋まって無ければ
						if (MAX_SELECT_EQUIP >= SellList_.Count)
						{
							// ナンバーがリストになければ
							if(false == SellList_.Contains(iNumber))
							{
								if (SellList_.Count >= MAX_SELECT_EQUIP)
								{
									return null;
								}
								SellList_.Add(iNumber);
								// The badge is Rank1 plus the new position. For example, the third
								// pick gets Rank1 + 2, which assumes the rank values are
								// consecutive.
								ListEquipData_[iNumber].append_		= (DataList.eAppendType)((int)DataList.eAppendType.Rank1 + SellList_.Count - 1);
								ListEquipData_[iNumber].filter_		= DataList.eFilter.HalfWhite;
								// On reaching ten picks, every unselected icon is dimmed with
								// HalfBlack.
								if (SellList_.Count >= MAX_SELECT_EQUIP)
								{
									AllFilterEnable(true);
								}
							}
							else
							{
								SellList_.Remove(iNumber);
								ListEquipData_[iNumber].append_		= DataList.eAppendType.None;
								ListEquipData_[iNumber].filter_		= DataList.eFilter.None;
								// This resets every filter from sell_price, which also removes
								// HalfWhite from the picks still selected, so the loop below puts
								// it back.
								AllFilterEnable(false);

								// 再度付与上げ
								for (int i = 0; i < SellList_.Count; ++i)
								{
									// Renumbers the badges after a removal. For example, picks [4,
									// 9, 2] with 9 removed become [4, 2], so 4 gets Rank1 and 2
									// gets Rank1 + 1.
									ListEquipData_[SellList_[i]].append_		= (DataList.eAppendType)((int)DataList.eAppendType.Rank1 + i);
									ListEquipData_[SellList_[i]].filter_		= DataList.eFilter.HalfWhite;
								}
							}
							UpdateSellButton();
							UpdateIncome();
							// Pushes the changed badges and filters to the displayed list.
							EqDataList_.SetDataList(ListEquipData_, MAX_SELECT_EQUIP);
							GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
						}
					}
					return null;
				// A long press is consumed and does nothing.
				case UnitIcon.eMessage.OnLongPress:
					return null;
			}
		}

		// 外部からの強制的な終了の案内
		if (message is screenPub.eSendMessage)
		{
			switch ((screenPub.eSendMessage)message)
			{
			case screenPub.eSendMessage.Close:
				// Only raises the flag; the actual exit is chosen in WaitProc.
				ForceClose_ = true;
				return null;

			case screenPub.eSendMessage.IsClose:
				// Returns a boxed bool that is true only once the End step is reached.
				return (step_ == eStep.End) ? true : false;
			}
		}

		return base.messageCallback(message, args);
	}

	//---------------------------------
	// fileprivate
	//---------------------------------
	private void WaitProc()
	{
		switch (phase_)
		{
		// メイン待機処理
		case ePhase.WaitProc:
			// Each handler returns the next phase; returning phase_ unchanged keeps the same
			// handler for the next frame.
			phase_ = WaitMainProc();
			break;
		// 装備使用確認
		case ePhase.EquipConfirmation:
			phase_ = EquipConfirmationProc();
			break;
		// レア装備確認
		case ePhase.RareConfirmation:
			phase_ = RareConfirmationProc();
			break;
		// 売却確認
		case ePhase.SellConfirmation:
			phase_ = SellConfirmationProc();
			break;
		// 売却開始
		case ePhase.NetInit:
			phase_ = SellNetInitProc();
			break;
		// 売却待ち
		case ePhase.NetWait:
			phase_ = SellNetWaitProc();
			break;
		// 売却結果
		case ePhase.SellResult:
			phase_ = SellResultProc();
			break;
		}

		// This is checked after the phase step runs, so a forced close moves to the exit steps
		// whatever phase or dialog is active, except while a sale is waiting or its result is shown.
		if (ForceClose_ && phase_ != ePhase.NetWait && phase_ != ePhase.SellResult)
		{
			step_ = eStep.EndNetInit;
		}
	}

	/// <summary>
	/// メイン待機処理
	/// </summary>
	/// <returns></returns>
	private ePhase WaitMainProc()
	{
		ePhase ret = phase_;

		switch (selectButton_)
		{
		case eButtonLocalId.Back:
			// 戻る
			step_ = eStep.EndNetInit;
			break;
		case eButtonLocalId.AllClear:
			// 選択解除
			SelectClear();
			selectButton_		= eButtonLocalId.None;
			break;
		case eButtonLocalId.Sell:
			// 売却
			// 売却確認へ
			selectButton_		= eButtonLocalId.None;
			// The first dialog phase runs on the next frame.
			ret		= ePhase.EquipConfirmation;
			break;
		}

		// スクロール位置をリセット
		if (EqDataList_ != null)
		{
			// This runs on every frame spent in the WaitProc phase, not only after a button press.
			EqDataList_.SetScrollPos(Vector2.zero);
		}

		return ret;
	}

	/// <summary>
	/// 装備使用確認
	/// </summary>
	/// <returns></returns>
	private ePhase EquipConfirmationProc()
	{
		ePhase ret = phase_;

		// まだダイアログ作成してない場合
		if (ConfirmationDialog_ == null)
		{
			// A single pick that appears in any party deck is enough to raise the warning.
			bool isUse = false;
			foreach (int i in SellList_)
			{
				if (isUseEquip(EquipDataList_[i].EquipInfo.equip_seq_id))
				{
					isUse = true;
					break;
				}
			}
			// 使っている装備だったら
			if (isUse)
			{
				MessageManager msg = SystemManager.getMessageManager();
				string mes = msg.getMessage(EResourceMessage.START_AUTO, (int)mypageMessage.ELabels.PUB_EQUIP_USE_DIALOG);

				CommonDialog ev_dlg = new CommonDialog();
				ConfirmationDialog_ = ev_dlg.getMediator();

				string[] list = new string[]
				{
					msg.getMessage(EResourceMessage.START_AUTO, (int)mypageMessage.ELabels.YES_BUTTON),
					msg.getMessage(EResourceMessage.START_AUTO, (int)mypageMessage.ELabels.NO_BUTTON),
				};
				
				addObject(ev_dlg);
				ConfirmationDialog_.setupDialog(CommonDialog.Small, mes, false, false, list);
				ConfirmationDialog_.setToneDown(true);
				ConfirmationDialog_.setButtonType(1, CommonDialog.ButtonType.ColorRed);
				ConfirmationDialog_.setBackButton(0);
			}
			// 使っていない装備だったら
			else
			{
				ret		= ePhase.RareConfirmation;
			}
		}
		// ダイアログが閉じていたら
		else if (ConfirmationDialog_.close)
		{
			// Result 1 moves on to the rarity check. Result 0, or any other value, drops the whole
			// sale and returns to selection.
			switch (ConfirmationDialog_.result)
			{
			case 0:
			default:
				ret = ePhase.WaitProc;
				break;

			case 1:
				ret = ePhase.RareConfirmation;
				break;
			}

			// Clearing the slot lets RareConfirmationProc build its own dialog when it next runs.
			ConfirmationDialog_ = null;
		}
		
		return ret;
	}

	/// <summary>
	/// レア警告
	/// </summary>
	/// <returns></returns>
	private ePhase RareConfirmationProc()
	{
		ePhase ret = phase_;

		// まだダイアログ作成してない場合
		if (ConfirmationDialog_ == null)
		{
			bool isRare = false;
			foreach(int i in SellList_)
			{
				// Rarity 3 or above counts as rare. The loop does not stop early, but the outcome
				// is the same.
				if (EquipDataList_[i].EquipInfo.rarity >= 3)
				{
					isRare = true;
				}
			}
			if (isRare)
			{
				MessageManager msg = SystemManager.getMessageManager();
				string mes = msg.getMessage(EResourceMessage.START_AUTO, (int)mypageMessage.ELabels.PUB_EQUIP_SELL_DIALOG);

				CommonDialog ev_dlg = new CommonDialog();
				ConfirmationDialog_ = ev_dlg.getMediator();

				string[] list = new string[]
				{
					msg.getMessage(EResourceMessage.START_AUTO, (int)mypageMessage.ELabels.YES_BUTTON),
					msg.getMessage(EResourceMessage.START_AUTO, (int)mypageMessage.ELabels.NO_BUTTON),
				};
				
				addObject(ev_dlg);
				ConfirmationDialog_.setupDialog(CommonDialog.Small, mes, false, false, list);
				ConfirmationDialog_.setToneDown(true);
				ConfirmationDialog_.setButtonType(1, CommonDialog.ButtonType.ColorRed);
				ConfirmationDialog_.setBackButton(0);
			}
			else
			{
				ret		= ePhase.SellConfirmation;
			}
		}
		// ダイアログが閉じていたら
		else if (ConfirmationDialog_.close)
		{
			switch (ConfirmationDialog_.result)
			{
			case 0:
			default:
				ret = ePhase.WaitProc;
				break;
				
			case 1:
				ret = ePhase.SellConfirmation;
				break;
			}
			
			ConfirmationDialog_ = null;
		}
		
		return ret;
	}

	/// <summary>
	/// 売却確認
	/// </summary>
	/// <returns></returns>
	private ePhase SellConfirmationProc()
	{
		ePhase ret = phase_;

		// まだダイアログ作成してない場合
		if (ConfirmationDialog_ == null)
		{
			MessageManager msg = SystemManager.getMessageManager();
			// The total from Income_ is formatted into the question.
			string mes = msg.getFormatMessage(EResourceMessage.START_AUTO, (int)mypageMessage.ELabels.PUB_SELL_CONFIRMATION, Income_);

			CommonDialog ev_dlg = new CommonDialog();
			ConfirmationDialog_ = ev_dlg.getMediator();

			string[] list = new string[]
			{
				msg.getMessage(EResourceMessage.START_AUTO, (int)mypageMessage.ELabels.YES_BUTTON),
				msg.getMessage(EResourceMessage.START_AUTO, (int)mypageMessage.ELabels.NO_BUTTON),
			};
			
			addObject(ev_dlg);
			ConfirmationDialog_.setupDialog( CommonDialog.Small, mes, false, false, list);
			ConfirmationDialog_.setToneDown( true );
			ConfirmationDialog_.setButtonType(1, CommonDialog.ButtonType.ColorRed);
			ConfirmationDialog_.setBackButton(0);
		}
		// ダイアログが閉じていたら
		else if (ConfirmationDialog_.close)
		{
			switch (ConfirmationDialog_.result)
			{
			case 0:
			default:
				ret = ePhase.WaitProc;
				break;
				
			case 1:
				ret = ePhase.NetInit;
				break;
			}
			
			ConfirmationDialog_ = null;
		}

		return ret;
	}

	/// <summary>
	/// 売却開始
	/// </summary>
	/// <returns></returns>
	private ePhase SellNetInitProc()
	{
		// Sequence ids are collected in selection order from the current sorted list.
		List<long> data = new List<long>();
		for (int i = 0; i < SellList_.Count; i++)
		{
			data.Add(EquipDataList_[SellList_[i]].EquipInfo.equip_seq_id);
		}

		// Shortcuts are saved and then disabled while the request runs; SellNetWaitProc restores
		// them.
		sendMessageScreen(screenMyPage.eReceiveMessage.BackupShortcut);
		sendMessageScreen(screenMyPage.eReceiveMessage.SetShortcutDisable);
		GameManager.getScreenResident().getIndicator().setDisp(true);
		NetSendSellList_	= new INetReqBases_saleEquipments(data);
		return ePhase.NetWait;
	}

	/// <summary>
	/// 売却待ち
	/// </summary>
	/// <returns></returns>
	private ePhase SellNetWaitProc()
	{
		ePhase ret = phase_;

		// Polled every frame until the request ends. After an error or cancel, the selection and
		// income are kept so the player can try again.
		if (NetSendSellList_.isEnd())
		{
			sendMessageScreen(screenMyPage.eReceiveMessage.RestoreShortcut);
			GameManager.getScreenResident().getIndicator().setDisp(false);

			// エラー または キャンセルなら
			if (NetSendSellList_.isError() || NetSendSellList_.isCanceled())
			{
				ret = ePhase.WaitProc;
				return ret;
			}

			GameManager.playSe(GameManager.eSeType.SeType_Coin);

			// This must run before SellList_ is cleared, because it uses those indices against the
			// old EquipDataList_ to find the sold items. After the rebuild, the indices are stale
			// until SellResultProc clears them.
			UpdateEquipList();
			ret = ePhase.SellResult;
		}

		return ret;
	}

	/// <summary>
	/// 売却結果
	/// </summary>
	/// <returns></returns>
	private ePhase SellResultProc()
	{
		ePhase ret = phase_;

		// まだダイアログ作成してない場合
		if (ConfirmationDialog_ == null)
		{
			MessageManager msg = SystemManager.getMessageManager();
			// Income_ still holds the sold total here, because UpdateIncome has not run since the
			// sale.
			string mes = msg.getFormatMessage(EResourceMessage.START_AUTO, (int)mypageMessage.ELabels.PUB_EQUIP_SELL_RESULT, Income_, string.Empty);

			CommonDialog ev_dlg = new CommonDialog();
			ConfirmationDialog_ = ev_dlg.getMediator();

			string[] list = new string[]
			{
				msg.getMessage(EResourceMessage.START_AUTO, (int)mypageMessage.ELabels.OK_BUTTON),
			};
			
			addObject(ev_dlg);
			ConfirmationDialog_.setupDialog(CommonDialog.Small, mes, false, false, list);
			ConfirmationDialog_.setToneDown(true);
			ConfirmationDialog_.setButtonType(0, CommonDialog.ButtonType.ColorRed);
			ConfirmationDialog_.setBackButton(0);
		}
		// ダイアログが閉じていたら
		else if (ConfirmationDialog_.close)
		{
			// The money value from the response is handed to the screen only after the player
			// closes the result dialog.
			sendMessageScreen(screenMyPage.eReceiveMessage.SetParameterMoney, NetSendSellList_._data.money);
			sendMessageScreen(screenMyPage.eReceiveMessage.SetPlayerDataMoney, NetSendSellList_._data.money);
			SellList_.Clear();
			UpdateSellButton();
			// With SellList_ empty, this sets Income_ back to 0.
			UpdateIncome();
			getManageGameObject((int)EUiObject.Scroll_view_cra_sellmain).GetComponent<UIScrollView>().UpdatePosition();
			ret = ePhase.WaitProc;
			ConfirmationDialog_ = null;
		}
		
		return ret;
	}

	/// <summary>
	/// リスト作成
	/// </summary>
	private void CreateDataList()
	{
		// Pulls the equipment dictionary and player data from the screen. Each entry becomes one
		// DataResource; a sell_price of 0 is dimmed with HalfBlack, and items in a party deck are
		// marked Use.
		EquipDataList_		= null;
		EquipDataList_		= new List<EquipSort.DataResource>();

		// 装備リストを取得
		NetEquipList_ = (Dictionary<long, INetReqMypages_getAsyncMypageData.SEquip>)sendMessageScreen(screenMyPage.eReceiveMessage.GetEquipmentList);
		
		NetPlayerData_ = (INetReqMypages_getSyncMypageData.SPlayerData)sendMessageScreen(screenMyPage.eReceiveMessage.GetPlayerData);

		foreach (KeyValuePair<long, INetReqMypages_getAsyncMypageData.SEquip> item in NetEquipList_)
		{
			DataList.eFilter fil = DataList.eFilter.None;
			if (item.Value.sell_price == 0)
			{
				fil = DataList.eFilter.HalfBlack;
			}
			EquipSort.DataResource rec		= new EquipSort.DataResource();
			rec.EquipInfo					= item.Value;
			// A plus value of 0 shows no level label.
			string plus = (item.Value.plus == 0) ? string.Empty : SystemManager.getMessageManager().getFormatMessage(EResourceMessage.SYSTEM, (int)systemMessage.ELabels.EQUIP_LEVEL, item.Value.plus.ToString());
			string icon = GameManager.getEquipIconName(item.Value.equipment_id);
			DataListTemp temp = new DataListTemp(item.Value, fil, plus, icon);
			temp.equip_ = (isUseEquip(item.Value.equip_seq_id)) ? (int)DataList.eEquip.Use : (int)DataList.eEquip.Set;
			rec.Obj							= temp;
			EquipDataList_.Add(rec);
		}

		// ソート
		EquipSort sort = new EquipSort();
		sort.SetEquipList(EquipDataList_);
		sort.SortPub();
		// From here on, the sorted order decides which index each icon has.
		EquipDataList_		= sort.GetEquipList();
	}

	/// <summary>
	/// アイコン作成
	/// </summary>
	private void CreateIcon()
	{
		// インフォマネージャ
		if (EqDataList_ == null)
		{
			// The info manager is created only on the first call; later rebuilds reuse it and only
			// replace its data.
			EqDataList_ = new DataList();
			Rect rect;
			rect = SCROLL_VIEW_USE_RECT;
			// With yMax at 100, the bottom edge becomes 100 - (800 + scale). For example, a scale
			// of 136 gives yMin = -836.
			rect.yMin = rect.yMax - (SCROLL_VIEW_USE_RECT.height + (float)SystemManager.GetScreenHeightScaleSize());
			EqDataList_.SetupInfoSummary(getManageGameObject((int)EUiObject.Scroll_view_cra_sellmain), START_OFFSET_Y, rect, true);
		}
		
		int max = EquipDataList_.Count;
		// Reallocated on every call, so any index from before a rebuild no longer refers to the
		// same item.
		ListEquipData_ = new DataListTemp[max];
		
		for (int i = 0; i < max; ++i)
		{
			ListEquipData_[i] = (DataListTemp)EquipDataList_[i].Obj;
		}
		
		EqDataList_.SetDataList(ListEquipData_, MAX_SELECT_EQUIP);
		// スクロールビューと上限ぴったりのコライダーとここで設定。
		EqDataList_.SetScrollViewAndCollider(getManageGameObject((int)EUiObject.Scroll_view_cra_sellmain), getManageGameObject((int)EUiObject.Scroll_view_hit_cra_sm), SCROLL_VIEW_POS, (int)EUiObject.Scroll_view_hit_cra_sm);
		
		
		// アイコン作成
		if (EqIconList_ == null)
		{
			// The icon list is also created only once and follows EqDataList_ after later
			// rebuilds.
			EqIconList_ = new UnitIconList();
			EqIconList_.setParent(getManageGameObject((int)EUiObject.Scroll_view_cra_sellmain));
			EqIconList_.Setup(EqDataList_, new Vector2(ICON_SIZE, ICON_SIZE));
			// 無選択可
			EqIconList_.SetupInput(true, true);
			
			addObject(EqIconList_, "UI_00");
		}
	}

	/// <summary>
	/// 売却ボタン更新
	/// </summary>
	private void UpdateSellButton()
	{
		if (SellList_ == null)
		{
			return;
		}

		// Both buttons are enabled only when at least one item is picked.
		bool sw = (SellList_.Count > 0) ? true : false;
		getManageGameObject((int)EUiObject.SellButton).GetComponent<UIButton>().isEnabled	= sw;
		getManageGameObject((int)EUiObject.SelectClearButton).GetComponent<UIButton>().isEnabled	= sw;
	}

	/// <summary>
	/// 収益更新
	/// </summary>
	private void UpdateIncome()
	{
		// An empty selection gives 0. Indices must still refer to the current EquipDataList_.
		Income_					= 0;
		foreach (int i in SellList_)
		{
			INetReqMypages_getAsyncMypageData.SEquip equip = EquipDataList_[i].EquipInfo;
			Income_				+= equip.sell_price;
		}
	}

	/// <summary>
	/// 売却リスト選択解除
	/// </summary>
	private void SelectClear()
	{
		int iMax = 0;
		foreach(EquipSort.DataResource data in EquipDataList_)
		{
			DataList.eFilter fil = DataList.eFilter.None;
			if (data.EquipInfo.sell_price == 0)
			{
				fil = DataList.eFilter.HalfBlack;
			}

			// iMax walks EquipDataList_ and ListEquipData_ in step; the length check skips any
			// extra entries if the two differ.
			if (iMax < ListEquipData_.Length)
			{
				ListEquipData_[iMax].filter_	= fil;
				ListEquipData_[iMax].append_	= DataList.eAppendType.None;
			}
			++iMax;
		}
		EqDataList_.SetDataList(ListEquipData_, MAX_SELECT_EQUIP);
		SellList_.Clear();
		UpdateSellButton();
		UpdateIncome();
	}

	/// <summary>
	/// 装備リスト更新
	/// </summary>
	private void UpdateEquipList()
	{
		// プレイヤーデータからでシーケンサで検索し、削除
		List<long> remove_list = new List<long>();
		// Matching is done by equip_seq_id to find the dictionary keys. Keys are collected first
		// and removed afterwards, because removing from a Dictionary during foreach throws.
		foreach (KeyValuePair<long, INetReqMypages_getAsyncMypageData.SEquip> item in NetEquipList_)
		{
			foreach (int i in SellList_)
			{
				if (EquipDataList_[i].EquipInfo.equip_seq_id == item.Value.equip_seq_id)
				{
					remove_list.Add(item.Key);
					break;
				}
			}
		}
		for (int i = 0; i < remove_list.Count; ++i)
		{
			NetEquipList_.Remove(remove_list[i]);
			// Each sold piece is also cleared out of every party deck.
			removeEquipPartyDeck(remove_list[i]);
		}

		// もろもろ更新
		CreateDataList();
		CreateIcon();
	}

	private void AllFilterEnable(bool sw)
	{
		// Dims every icon that is not a current pick (HalfWhite) with HalfBlack.
		if (sw)
		{
			foreach (DataListTemp temp in ListEquipData_)
			{
				if (temp.filter_ != DataList.eFilter.HalfWhite)
				{
					temp.filter_ = DataList.eFilter.HalfBlack;
				}
			}
		}
		else
		{
			// Resets every filter to its base from sell_price, including the picks; the caller
			// puts their HalfWhite back.
			int iMax = 0;
			foreach (EquipSort.DataResource data in EquipDataList_)
			{
				DataList.eFilter fil = DataList.eFilter.None;
				if (data.EquipInfo.sell_price == 0)
				{
					fil = DataList.eFilter.HalfBlack;
				}
				if (iMax < ListEquipData_.Length)
				{
					ListEquipData_[iMax].filter_	= fil;
				}
				++iMax;
			}
		}
	}

	/// <summary>
	/// Scans every slot of every party in every deck and returns true on the first match. An id of
	/// -1 counts as an empty slot.
	/// </summary>
	private bool isUseEquip(long equip_seq_id)
	{
		// 初期化が終わっていないなら
		if (partyDeckList_ == null)
		{
			return false;
		}

		// 空なら所有してない
		if (equip_seq_id == -1)
		{
			return false;
		}
	
		foreach (INetReqMypages_getSyncMypageData.SPartyDeck partyDeck in partyDeckList_)
		{
			foreach (INetReqMypages_getSyncMypageData.SParty party in partyDeck.partyList)
			{
				for (int i = 0; i < party.equip_seq_id.Length; i++)
				{
					if (party.equip_seq_id[i] == equip_seq_id)
					{
						return true;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// 持っている、装備した装備IDを削除する
	/// </summary>
	/// <param name="equip_seq_id">Equip_seq_id.</param>
	private void removeEquipPartyDeck(long equip_seq_id)
	{
		// 初期化が終わっていないなら
		if (partyDeckList_ == null)
		{
			return;
		}
		// 空なら所有してない
		if (equip_seq_id == -1)
		{
			return;
		}
		// Writes -1 into every slot holding this id. That is the empty marker isUseEquip skips,
		// and it changes the party objects in partyDeckList_ directly.
		foreach (INetReqMypages_getSyncMypageData.SPartyDeck partyDeck in partyDeckList_) {
			foreach (INetReqMypages_getSyncMypageData.SParty party in partyDeck.partyList) {
				for (int i = 0; i < party.equip_seq_id.Length; i++) {
					if (party.equip_seq_id [i] == equip_seq_id) {
						party.equip_seq_id [i] = -1;
					}
				}
			}
		}
	}
}
