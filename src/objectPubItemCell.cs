/*
 * Runs a sell screen for owned items. `update()` steps through a state machine that plays the
 * in-animations, builds the item list and icons from data fetched with `sendMessageScreen`, and
 * hands each frame to a phase machine while waiting. `sendButtonMessage` stores presses in
 * `selectButton_`, and `WaitMainProc` acts on them on a later frame. Icon taps arrive through
 * `messageCallback` and toggle indexes in `SellList_`; those indexes drive the numbered markers,
 * the filters, the button states and `Income_`. Selling goes through a confirmation dialog, a sale
 * request, an update of the shared item list with a rebuild, and a result dialog before returning
 * to waiting.
 */
using UnityEngine;
using System;
using System.Collections.Generic;



public class objectPubItemCell :Base2DObject
{
	// 定数定義
	//
	private static readonly string[] szUiObjectName = 
	{
		"Camera",
		"UI_14_craftsman_sell",
		"title_cra_sell",
		"txt_cra_selltitle00",
		"main_cra_sell",
		"visible_cra_sellmain",
		"scroll_view_cra_sellmain",
		
		"scroll_view_hit_cra_sm",
		"scroll_biock_cra_sm",
		"txt_cook_sm01",
		"txt_cook_sm02",
		"txt_cra_sm03",
		
		"have_cook_sm",
		"have_equip_sm",
		
		"btn_cra_sm01",
		"btn_cra_sm00",
	};
	
	/// <summary>
	/// One value per `szUiObjectName` entry in the same order; `Max` equals the array length of 16.
	/// </summary>
	enum EUiObject
	{
		UI_13_Camera,
		UI_14_craftsman_sell,
		Title_cra_sell,
		Txt_cra_selltitle00,
		Main_cra_sell,
		Visible_cra_sellmain,
		Scroll_view_cra_sellmain,
		
		Scroll_view_hit_cra_sm,
		ScrollBar,
		PossessionNum,
		PossessionMax,
		IncomeLabel,
		
		NeedData,
		NoNneedData,
		
		SellButton,
		SelectClearButton,
		
		Max,
	};
	
	/// <summary>
	/// Once this many stacks are selected, every unselected icon is darkened; the same value is
	/// also handed to `DataList.SetDataList`.
	/// </summary>
	private const int SELL_NUM_MAX = 10;	// 売却数MAX
	
	private static readonly Vector2 SCROLL_VIEW_LEFT_TOP = new Vector2(-320f,  -10f);	// スクロールエリア左上相対座標
	/// <summary>
	/// Evaluates to -10 - 48 = -58.
	/// </summary>
	private static readonly float START_OFFSET_Y = SCROLL_VIEW_LEFT_TOP.y - 48;			// 開始アイコンの本来のy座標
	
	/// <summary>
	/// Spans y from -700 up to 100; `CreateIcon` pushes the bottom further down by the screen
	/// height scale size.
	/// </summary>
	private static readonly Rect SCROLL_VIEW_USE_RECT = new Rect ( -320, -700, 640, 800) ;	// スクロールエリア
	
	private static readonly Vector2 SCROLL_VIEW_POS = new Vector2( 0, 304f );				// スクロールエリアの絶対座標
	
	private const float ICON_SIZE = 96f;					// アイコンサイズ
	private const float ICON_OFFSET = 5f;					// アイコン間のスペース

	// データ定義
	//	
	enum eStep
	{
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
		End,
	}
	/// <summary>
	/// Starts at `End` so `update` is idle until `initialize` sets `StartNetInit`. Several cases
	/// advance with `step_++`, so the enum order is load-bearing: `InInit`→`In`,
	/// `EndNetWait`→`OutInit`, `OutInit`→`Out` and `Out`→`EndWait`.
	/// </summary>
	private eStep	step_ = eStep.End;
	
	enum ePhase
	{
		WaitProc,				// 待機
		SellConfirmation,		// 売却確認
		NetInit,				// 売却要求送信
		NetWait,				// 売却結果待ち
		SellResult,				// 売却結果
	}
	/// <summary>
	/// Sub-state that only advances while `step_` is `Wait`; each phase handler returns the next
	/// phase.
	/// </summary>
	private ePhase phase_ = ePhase.WaitProc;

	enum eButtonLocalId
	{
		None				= 0,	// 無し
		
		Back				= 28,	// 戻る
		AllClear			= 29,	// 一括選択解除
		Sell				= 30,	// 売却
		
		//---
		Max,
	};
	/// <summary>
	/// Written by `sendButtonMessage` and consumed by `WaitMainProc`; `Back` is left set so
	/// `EndWait` can read it.
	/// </summary>
	eButtonLocalId	selectButton_ = eButtonLocalId.None;
	
	/// <summary>
	/// Set by the screen's `Close` message but only checked in the `WaitProc` phase, so a close
	/// during a sale takes effect after the phase returns to waiting.
	/// </summary>
	bool ForceClose_ = false;
	
	// データ
	DataList DataList_;											// 	UnitIcon用のリストデータ
	UnitIconList IconList_ = null;								//	UnitIcon管理クラス
	
	List<INetReqMypages_getAsyncMypageData.SItem>  NetItemList_ = null;		// User.item情報
	INetReqMypages_getSyncMypageData.SPlayerData   NetPlayerData_ = null;	// 所持上限数
	
	/// <summary>
	/// Kept after the request finishes because `SellResultProc` reads the new money value from its
	/// `_data` when the result dialog closes.
	/// </summary>
	INetReqBases_saleItems NetSendSellList_ = null;			// 売却+試練送信リストを格納しておく用
	
	List<ItemInfo>	ItemInfoList_ = null;					// 所持アイテムリスト
	/// <summary>
	/// Indexes into both `ItemInfoList_` and `ListItemData_`, kept in tap order; an entry's
	/// position decides its marker number.
	/// </summary>
	List<int>		SellList_ = null;						// 売却リスト（所持アイテムリストに対するID）
	int				Income_ = 0;							// 売却総額
	
	/// <summary>
	/// One entry per displayed stack. An owned item with more than 99 pieces becomes several
	/// entries of up to 99 each, all sharing the same `NetItem_`.
	/// </summary>
	private class ItemInfo
	{
		public int ItemListId_ = -1;						// ItemData上の場所
		public int Amount_ = 0;								// 売却数
		public UnitSort.UnitDataResource ItemData_ = null;	// 所持アイテム
		public INetReqMypages_getAsyncMypageData.SItem	NetItem_ = null;	// NET上のアイテムデータ
		public bool bEquip_ = false;								// 装備可能フラグ
	}
	
	// 確認ダイアログ用
	CommonDialog.Mediator ConfirmationDialog_ = null;

	// Debug	
	private GameObject db_obj_ = null;				// デバッグ描画用
	/// <summary>
	/// Index i always describes `ItemInfoList_[i]`, because `CreateIcon` fills it from the sorted
	/// list.
	/// </summary>
	private DataListTemp[] ListItemData_ = null;					// リストデータ（UnitIcon用）

  // 初期化
  //
  public override void initialize()
  {
    // Manage登録
    setupManageObjects( szUiObjectName );
	
	selectButton_ = eButtonLocalId.None;
	// Starting the step machine here is what makes `update` begin the show sequence.
	step_ = eStep.StartNetInit;
	phase_ = ePhase.WaitProc;
  
    ForceClose_ = false;
	
    // Stays false until the `InInit` step starts the in-animations.
    setActiveFlag(false);
	getManageGameObject((int)EUiObject.Scroll_view_hit_cra_sm).GetComponent<UIWidget>().pivot = UIWidget.Pivot.Center;
	getManageGameObject((int)EUiObject.ScrollBar).GetComponent<UIWidget>().pivot = UIWidget.Pivot.Center;
	
    // ダイアログメッセージ設定
    MessageManager msgMan = SystemManager.getMessageManager();
	getManageGameObject ( ( int )EUiObject.Txt_cra_selltitle00 ).GetComponent<UILabel>().text = msgMan.getMessage( EResourceMessage.START_AUTO, 395 );
	
	sendMessageScreen( ( object )screenMyPage.eReceiveMessage.HelpMessage, new object[]{ SystemManager.getMessageManager ().getMessage(EResourceMessage.START_AUTO,389) } );
	
	// The `NeedData` object is shown and `NoNneedData` hidden for the whole lifetime of this
	// screen.
	getManageGameObject((int)EUiObject.NeedData).SetActive(true);
	getManageGameObject((int)EUiObject.NoNneedData).SetActive(false);
	
	ItemInfoList_ = new List<ItemInfo>();
	SellList_ = new List<int>();
	ConfirmationDialog_ = null;
	
	NetSendSellList_ = null;
	
	Income_ = 0;
	
	// `SellList_` is empty here, so both the sell and the clear-selection buttons start disabled.
	UpdateSellButton();
	
	//---
    base.initialize();
  }
  
  // 開始処理
  //
  public override void _initialize()
  {
    base._initialize();
  }

  public override void update()
  {
    base.update();
    
    switch(step_)
	{
	// These first steps each take one frame and do no work, reaching `InInit` on the fourth
	// `update`.
	case eStep.StartNetInit:
		step_ = eStep.LoadInit;
		break;
		
	case eStep.LoadInit:
		step_ = eStep.Load;
		break;
		
	case eStep.Load:
		step_ = eStep.InInit;
		break;
	
	case eStep.InInit:
		getManageGameObject((int)EUiObject.UI_14_craftsman_sell).SetActive(true);
	
	    getManageGameObject((int)EUiObject.Title_cra_sell).GetComponent<Animation>().Play("ui_13_bh_title_in");
		getManageGameObject((int)EUiObject.Main_cra_sell).GetComponent<Animation>().Play("ui_13_bh_parts_in");
	
		setActiveFlag( true );
		step_++;
		break;
		
	// Waits until both in-animations finish, so the list and icons are built only after the panel
	// has fully appeared.
	case eStep.In:
		if( getManageGameObject((int)EUiObject.Title_cra_sell).animation.isPlaying ||
		    getManageGameObject((int)EUiObject.Main_cra_sell).animation.isPlaying)
		    break;
		    
		// データリスト作成
		CreateDataList();
		
		// アイコン作成
		CreateIcon();
		
		// スクロールエリアリセット
		getManageGameObject((int)EUiObject.Scroll_view_cra_sellmain).GetComponent<UIScrollView>().ResetPosition();
		// Recomputes the scroll bounds after the new icons were added; `disableDragIfFits` then
		// blocks dragging when all icons fit.
		getManageGameObject((int)EUiObject.Scroll_view_cra_sellmain).GetComponent<UIScrollView>().UpdatePosition();
		getManageGameObject((int)EUiObject.Scroll_view_cra_sellmain).GetComponent<UIScrollView>().UpdateScrollbars();
		getManageGameObject((int)EUiObject.Scroll_view_cra_sellmain).GetComponent<UIScrollView>().disableDragIfFits = true;
		getManageGameObject((int)EUiObject.Scroll_view_cra_sellmain).GetComponent<UIScrollView>().dragEffect = UIScrollView.DragEffect.Momentum;
	
		step_ = eStep.WaitInit;
		break;

	case eStep.WaitInit:
		// Sent once on entering `Wait`; shortcuts are later disabled and re-enabled around a sale.
		sendMessageScreen( ( object )screenMyPage.eReceiveMessage.SetOnceShortcutEnable, new object[]{ screenMyPage.eShortcut.Unit } );	
		
		step_ = eStep.Wait;
		break;

	case eStep.Wait:
		WaitProc();
		break;
		
	// The end network steps pass straight through, so leaving reaches `OutInit` two frames later.
	case eStep.EndNetInit:
		step_ = eStep.EndNetWait;
		break;
	
	case eStep.EndNetWait:
		step_++;
		break;	
	
	case eStep.OutInit:
		getManageGameObject((int)EUiObject.Title_cra_sell).GetComponent<Animation>().Play("ui_13_bh_title_out");
		getManageGameObject((int)EUiObject.Main_cra_sell).GetComponent<Animation>().Play("ui_13_bh_parts_out");
	
		step_++;
		break;
		
	// Hides the root panel only after both out-animations have finished playing.
	case eStep.Out:
		if ( getManageGameObject((int)EUiObject.Title_cra_sell).animation.isPlaying ||
		     getManageGameObject((int)EUiObject.Main_cra_sell).animation.isPlaying)
		     break;
		
		getManageGameObject((int)EUiObject.UI_14_craftsman_sell).SetActive(false);
		
		step_++;
		break;
	
	case eStep.EndWait:
		// Only a `Back` selection sends `ChangeCategory`; any other value, as after a forced
		// close, goes straight to `End`.
		switch ( selectButton_ )
		{
		case eButtonLocalId.Back:
			sendMessageScreen( ( object )screenPub.eReceiveMessage.ChangeCategory, new object[]{ screenPub.eCategory.Cock } );
			break;
		}
		
		step_ = eStep.End;
		break;
	
	// Idle state; the `IsClose` query reports true from here on.
	case eStep.End:
		break;
	}
    
    
    // サブウインドウ更新
    if(ItemInfoList_ != null && NetPlayerData_ != null)
    {
	    // Counts displayed stacks rather than items, and turns red when they exceed `item_max`;
	    // for example, 105 stacks against 100 gives "[ff0000]105", padded to three characters.
	    string color = (ItemInfoList_.Count > NetPlayerData_.item_max)? "[ff0000]" : "[ffffff]";
	    getManageGameObject((int)EUiObject.PossessionNum).GetComponent<UILabel>().text = color + ItemInfoList_.Count.ToString().PadLeft(3);
	    getManageGameObject((int)EUiObject.PossessionMax).GetComponent<UILabel>().text = NetPlayerData_.item_max.ToString().PadRight(3);
    }
    else
    {
	    // `NetPlayerData_` stays null until `CreateDataList` runs, so the counters are blank
	    // during the in-animation.
	    getManageGameObject((int)EUiObject.PossessionNum).GetComponent<UILabel>().text = string.Empty;
	    getManageGameObject((int)EUiObject.PossessionMax).GetComponent<UILabel>().text = string.Empty;
    }
    // 売却金額
    getManageGameObject((int)EUiObject.IncomeLabel).GetComponent<UILabel>().text = Income_.ToString().PadLeft(5);
  }
  
  // 描画前処理
  //
  public override void prepareDraw()
  {
    // デフォルト処理
    base.prepareDraw();
  }
  
  // 進行前処理
  //
  public override void prepareProg()
  {
    base.prepareProg();
  }

  // 消滅待機
  //
  public override bool dead()
  {
    return base.dead();
  }

  // 開放
  //
  public override void release()
  {
    // `DataList_` exists only after `CreateIcon` has run, so a screen closed before that has
    // nothing to release.
    if(DataList_ != null)
    {
      DataList_.AllRelease(true);
    }
    
    if(db_obj_ != null)
    { 
      UnityEngine.Object.Destroy( db_obj_ ); 
      db_obj_ = null;
    }

    // 自身のフラグを落としておく
    setActiveFlag( false );  

    // 開放
    base.release();
  }
  
  // ボタン入力
  //
  public override bool sendButtonMessage( InputReceiveParam pParam )
  {		
	// Input is only accepted in the `Wait` step and `WaitProc` phase; in any other state every
	// press falls through to the base handler.
	if((step_ == eStep.Wait)&&(phase_ == ePhase.WaitProc))
	{
		// メインUIの判定	
		int main_window_id = 6;
		// Window id 6 is treated as this screen's main UI, and id 1 below as the system UI.
		if(main_window_id == pParam.iId_)
		{
			switch((eButtonLocalId)pParam.iLocalId_)
			{
			// Unlike the other cases, `Back` breaks instead of returning true, so the press also
			// reaches `base.sendButtonMessage`.
			case eButtonLocalId.Back:
				// キャンセル音
				GameManager.playSe (GameManager.eSeType.SeType_Cancel);
				selectButton_ = ( eButtonLocalId )pParam.iLocalId_;
				break;
			case eButtonLocalId.AllClear:
				// キャンセル音
				GameManager.playSe (GameManager.eSeType.SeType_Cancel);
				selectButton_ = ( eButtonLocalId )pParam.iLocalId_;
				return true;
			case eButtonLocalId.Sell:
				// SE C_101
				GameManager.playSe( GameManager.eSeType.SeType_StartNormal );
				selectButton_ = ( eButtonLocalId )pParam.iLocalId_;
				return true;
			// Unknown local ids are stored as well; `WaitMainProc` has no case for them, so they
			// stay until another press overwrites them.
			default:	
				// 決定音
				GameManager.playSe (GameManager.eSeType.SeType_StartNormal);
				selectButton_ = ( eButtonLocalId )pParam.iLocalId_;
				return true;
			}
		}
		// システムUIの判定
		else if(pParam.iId_ == 1)
		{
			eButtonSystemLocalId local_id = ( eButtonSystemLocalId )pParam.iLocalId_;
			switch(local_id)
			{
			case eButtonSystemLocalId.Back:
			
				// キャンセル音
				GameManager.playSe (GameManager.eSeType.SeType_Cancel);
				// The system back button is mapped to the local `Back` id, so both paths leave the
				// screen the same way.
				selectButton_ = eButtonLocalId.Back;// キャンセルは配置固定
				return true;

			}
		}
	}
    return base.sendButtonMessage( pParam );
  }

  // 外部使用メッセージ受信
  //
  public override object messageCallback(object message, object[] args)
  {
	if(message is UnitIcon.eMessage)
	{
		// The icon's id arrives as a `uint` and is used as an index into `ListItemData_`, as a
		// `SellList_` entry and, through `SellList_`, into `ItemInfoList_`.
		uint ar_id = (uint)args[0];		
		int _uid = ( int )ar_id;
		switch(( UnitIcon.eMessage )message)
		{
		case UnitIcon.eMessage.OnTap:
			// Taps are ignored outside the `WaitProc` phase, so dialogs and the pending request
			// cannot change the selection.
			if(phase_ == ePhase.WaitProc)
			{
				// 選択登録/解除
				if (SellList_.Contains(_uid) == false)
				{
					// かぶりが無いので登録
					SellList_.Add(_uid);
					// 楢マーカー追加
					ListItemData_[_uid].append_ = ( DataList.eAppendType )( ( int )DataList.eAppendType.s_num00 + SellList_.Count - 1 );
					// ハーフ
					ListItemData_[_uid].filter_ = DataList.eFilter.HalfWhite;
				}
				else
				{
					// かぶりがあるので解除
					SellList_.Remove(_uid);
					// 楢マーカー解除
					ListItemData_[_uid].append_ = DataList.eAppendType.None;
					// 通常状態へ
					ListItemData_[_uid].filter_ = DataList.eFilter.None;
					
					// 楢付け直し
					for(int i = 0; i < SellList_.Count; ++i)
					{
						// Remaining markers are renumbered by position; for example, selection
						// [4,7,9] minus 7 becomes [4,9] with markers `s_num00` and `s_num00`+1.
						ListItemData_[SellList_[i]].append_ = ( DataList.eAppendType )( ( int )DataList.eAppendType.s_num00 + i );
						ListItemData_[SellList_[i]].filter_ = DataList.eFilter.HalfWhite;
					}
				}
				
				// 選択した数が一杯なので未選択状態のハーフを暗にする
				if(SellList_.Count >= SELL_NUM_MAX)
				{
					// At 10 selected, every unselected icon gets `HalfBlack`, including icons
					// already marked that way for a zero sell price.
					for(int i = 0; i < ListItemData_.Length; ++i)
					{
						if (!SellList_.Contains(i))
						{
							ListItemData_[i].filter_ = DataList.eFilter.HalfBlack;
						}
					}
				}
				// 選択可能状態なら、暗状態をもどす
				else if(SellList_.Count == (SELL_NUM_MAX-1))
				{
					// This branch runs whenever the count is 9, whether reached by deselecting
					// from 10 or by selecting the ninth, and it resets every `HalfBlack` filter to
					// `None`.
					for(int i = 0; i < ListItemData_.Length; ++i)
					{
						if(ListItemData_[i].filter_ == DataList.eFilter.HalfBlack)
						{
							ListItemData_[i].filter_ = DataList.eFilter.None;
						}
					}
				}
				
				// The buttons and income are refreshed before the changed data is pushed back to
				// `DataList_` so the icons redraw.
				UpdateSellButton();
				UpdateIncome();
				DataList_.SetDataList( ListItemData_, SELL_NUM_MAX );
				
				// プレ音
				GameManager.playSe( GameManager.eSeType.SeType_StartNormal );
			}
			// Returns null whether or not the tap was handled.
			return null;
		case UnitIcon.eMessage.OnLongPress:
			return null;
		}
	}
	else if(message is screenPub.eSendMessage)
	{
		switch((screenPub.eSendMessage)message)
		{
		case screenPub.eSendMessage.Close:
			ForceClose_ = true;
			return null;
		case screenPub.eSendMessage.IsClose:
			// Boxed bool that the caller polls to know when the out sequence has finished.
			return ( step_ == eStep.End );
		}
	}
    return base.messageCallback(message, args);
  }
  
  
  /// <summary>
  /// Called once per frame in the `Wait` step; a forced close is only honoured from the `WaitProc`
  /// phase.
  /// </summary>
  private void WaitProc()
  {
  	switch(phase_)
  	{
  	case ePhase.WaitProc:
  		if(ForceClose_)
  		{
  			step_ = eStep.EndNetInit;
  		}
  		else
  		{
  			phase_ = WaitMainProc();
  		}
  		break;
  		
  	case ePhase.SellConfirmation:
  		phase_ = SellConfirmationProc();
  		break;
  		
  	case ePhase.NetInit:
  		phase_ = SellNetInitProc();
  		break;
  		
  	case ePhase.NetWait:
  		phase_ = SellNetWaitProc();
  		break;
  		
  	case ePhase.SellResult:
  		phase_ = SellResultProc();
  		break;
  	}
  }
  
  /// <summary>
  /// Returns the current phase unless `Sell` was pressed. `Back` only changes `step_`, so the phase
  /// stays `WaitProc` while the screen closes.
  /// </summary>
  private ePhase WaitMainProc()
  {
  	ePhase ret_phase = phase_;
  	
  	switch(selectButton_)
  	{
  	case eButtonLocalId.Back:
  		step_ = eStep.EndNetInit;
  		break;
  		
  	case eButtonLocalId.AllClear:
  		SelectClear();
  		selectButton_ = eButtonLocalId.None;
  		break;
  		
  	case eButtonLocalId.Sell:
  		selectButton_ = eButtonLocalId.None;
  		ret_phase = ePhase.SellConfirmation;
  		break;
  	}
  	
  	if(DataList_ != null)
  	{
  		// Runs on every waiting frame, whether or not a button was handled.
  		DataList_.SetScrollPos( Vector2.zero );
  	}
  	
  	return ret_phase;
  }
  
  /// <summary>
  /// The first call builds and registers the dialog; later calls poll it until it closes.
  /// </summary>
  private ePhase SellConfirmationProc()
  {
  	ePhase ret_phase = phase_;
  	
  	if(ConfirmationDialog_ == null)
  	{
		// メッセージ
		MessageManager msgMan = SystemManager.getMessageManager();
		// The current `Income_` is formatted into the question text.
		string message = msgMan.getFormatMessage(EResourceMessage.START_AUTO,383,new object[]{Income_});

        // ダイアログ作成
        CommonDialog dialog = new CommonDialog();
      	ConfirmationDialog_ = dialog.getMediator();
      	
      	// ボタン設定
      	string[] ConfirmationStr = new string[2];
		ConfirmationStr[0] = msgMan.getMessage(EResourceMessage.START_AUTO,251);
		ConfirmationStr[1] = msgMan.getMessage(EResourceMessage.START_AUTO,250);
		
		// ダイアログProc登録
		addObject( dialog, string.Empty);
      	
        // ダイアログセットアップ
        ConfirmationDialog_.setupDialog(
        	CommonDialog.Small, 
        	message, 
        	false, 
        	false,
        	ConfirmationStr);
		
	    // ウインドウ遠ざけ
	    ConfirmationDialog_.setToneDown(true);
	    // Button 1 is coloured red, and only a result of 1 continues to the sale.
	    ConfirmationDialog_.setButtonType(1,CommonDialog.ButtonType.ColorRed);
	    ConfirmationDialog_.setBackButton(0);
  	}
  	else
  	{
  		if(ConfirmationDialog_.close)
  		{
  			switch(ConfirmationDialog_.result)
  			{
  			// Any result other than 1 returns to waiting with the selection unchanged.
  			case 0:
  			default:
  				ret_phase = ePhase.WaitProc;
  				break;
  			case 1:
	  			ret_phase = ePhase.NetInit;
  				break;
  			}
  			
  			// Clearing the shared field lets `SellResultProc` build its own dialog later.
  			ConfirmationDialog_ = null;
  		}
  	}
  	
  	return ret_phase;
  }
  
  /// <summary>
  /// Builds one sale entry per selected stack, so two stacks of the same item produce two entries
  /// with the same `item_id`.
  /// </summary>
  private ePhase SellNetInitProc()
  {
  	// Shortcuts stay disabled until the request fails or the result dialog closes.
  	sendMessageScreen( ( object )screenMyPage.eReceiveMessage.SetShortcutDisable, null );
  	
  	// NET用Reqアイテムリスト作成
  	List<INetReqBases_saleItems.CSaleItem> list = new List<INetReqBases_saleItems.CSaleItem>();
  	for(int i = 0; i < SellList_.Count; ++i)
  	{
	  	INetReqBases_saleItems.CSaleItem sale = new INetReqBases_saleItems.CSaleItem();
		// The amount is the stack size of at most 99, not the total owned.
		sale.amount = ItemInfoList_[SellList_[i]].Amount_;	// 売却する数は状態で変わる
		sale.item_id = ItemInfoList_[SellList_[i]].NetItem_.item_id;
  		list.Add(sale);
  	}
  	
  	// 売却送信
  	GameManager.getScreenResident().getIndicator().setDisp(true);
  	// `SellNetWaitProc` polls this request with `isEnd` on each following frame.
  	NetSendSellList_ = new INetReqBases_saleItems(list);
  	
  	return ePhase.NetWait;
  }
  
  private ePhase SellNetWaitProc()
  {
  	ePhase ret_phase = phase_;
  	
  	// The phase stays `NetWait` until the request ends.
  	if(NetSendSellList_.isEnd())
  	{
		GameManager.getScreenResident().getIndicator().setDisp(false);
  	
  		// エラーだったら待機へ
  		if(NetSendSellList_.isError() || NetSendSellList_.isCanceled())
  		{
  			sendMessageScreen( ( object )screenMyPage.eReceiveMessage.SetShortcutEnable, null );
  			ret_phase = ePhase.WaitProc;
  			return ret_phase;
  		}
  		
		// Coin sound
		GameManager.playSe( GameManager.eSeType.SeType_Coin );
		
		// 今装備しているアイテムのパラメータを変更がないか、必要な情報だけ抜き取り、更新。
		if (NetSendSellList_._data.itemFormation != null)
		{
			sendMessageScreen(
				(object)screenMyPage.eReceiveMessage.SetItemFormation,
				new object[]{NetSendSellList_._data.itemFormation});
		}
		
  		// User情報更新
  		UpdateItemList();
  		
  		// 売却結果処理へ
  		ret_phase = ePhase.SellResult;
  	}
  	
  	return ret_phase;
  }
  
  /// <summary>
  /// Builds a one-button result dialog, then waits for it to close before applying the money and
  /// resetting the selection.
  /// </summary>
  private ePhase SellResultProc()
  {
  	ePhase ret_phase = phase_;
  	
  	if(ConfirmationDialog_ == null)
  	{
		// メッセージ
		MessageManager msgMan = SystemManager.getMessageManager();
		// `Income_` still holds the sold total here, because `UpdateIncome` runs only after the
		// dialog closes.
		string message = msgMan.getFormatMessage(EResourceMessage.START_AUTO,394,new object[]{Income_,string.Empty});

        // ダイアログ作成
        CommonDialog dialog = new CommonDialog();
      	ConfirmationDialog_ = dialog.getMediator();
      	
      	// ボタン設定
      	string[] ConfirmationStr = new string[1];
		ConfirmationStr[0] = msgMan.getMessage(EResourceMessage.START_AUTO,253);
		
		// ダイアログProc登録
		addObject( dialog, string.Empty);
      	
        // ダイアログセットアップ
        ConfirmationDialog_.setupDialog(
        	CommonDialog.Small, 
        	message, 
        	false, 
        	false,
        	ConfirmationStr);
		
	    // ウインドウ遠ざけ
	    ConfirmationDialog_.setToneDown(true);
	    // Here the single button, index 0, is coloured red.
	    ConfirmationDialog_.setButtonType(0,CommonDialog.ButtonType.ColorRed);
	    ConfirmationDialog_.setBackButton(0);
  	}
  	else
  	{
  		if(ConfirmationDialog_.close)
  		{
  			// プレイヤー情報の所持金更新
  			sendMessageScreen((object)screenMyPage.eReceiveMessage.SetParameterMoney, new object[]{ NetSendSellList_._data.money } );
  			sendMessageScreen((object)screenMyPage.eReceiveMessage.SetPlayerDataMoney, new object[]{ NetSendSellList_._data.money } );
  			
  			// 初期化
  			sendMessageScreen( ( object )screenMyPage.eReceiveMessage.SetShortcutEnable, null );
  			// The list was rebuilt and re-sorted in `UpdateItemList`, so the old indexes no longer
  			// match and must be dropped; income then recomputes to 0.
  			SellList_.Clear();
  			UpdateSellButton();
  			UpdateIncome();
  			getManageGameObject((int)EUiObject.Scroll_view_cra_sellmain).GetComponent<UIScrollView>().UpdatePosition();
  			
			// コントローラへ戻る
			ret_phase = ePhase.WaitProc;
			
			// ダイアログ終了
			ConfirmationDialog_ = null;
  		}
  	}
  	
  	return ret_phase;
  }
  
  /// <summary>
  /// Rebuilds `ItemInfoList_` from the item list and player data obtained from the screen,
  /// splitting and sorting stacks.
  /// </summary>
  private void CreateDataList()
  {
  	ItemInfoList_ = null;
  	ItemInfoList_ = new List<ItemInfo>();
  	
  	// データ渡し
  	NetItemList_ = 	(List<INetReqMypages_getAsyncMypageData.SItem>)	sendMessageScreen( ( object )screenMyPage.eReceiveMessage.GetItemList, new object[]{} );
  	NetPlayerData_ = (INetReqMypages_getSyncMypageData.SPlayerData)		sendMessageScreen( ( object )screenMyPage.eReceiveMessage.GetPlayerData, new object[]{} );
  	
  	// Position in `NetItemList_`, stored in `ItemListId_` so `CreateIcon` can look the item up
  	// again.
  	int net_id = 0;
	foreach( INetReqMypages_getAsyncMypageData.SItem item in NetItemList_ )
	{
  		int num = item.amount;
  		
  		// 装備状態取得
  		int formation_num = GetFormationNum(item.item_id);
  		// Splits into stacks of at most 99; for example, 250 gives 99, 99 and 52.
  		for(; 0 < num; num -= 99)
  		{
  			int disp_num = (num > 99)? 99 : num;
  			
			// 売却フィルターチェック
			DataList.eFilter filter = DataList.eFilter.None;
			
			// Items with a zero sell price are shown half-dark.
			if(item.sell_price == 0)
			{
				// 売れないのでハーフ
				filter = DataList.eFilter.HalfBlack;
			}
  		
  			// リストの作成
			UnitSort.UnitDataResource data = new UnitSort.UnitDataResource();
			{
				// データクリア
				data.UnitInfo = null;
				data.Equip = null;
				
				// 数量
				string num_text = SystemManager.getMessageManager().getFormatMessage(EResourceMessage.SYSTEM,86,new object[]{disp_num.ToString()});
				string name_text = string.Empty;
				
				DataListTemp temp = new DataListTemp(item,filter,num_text,name_text);
				
				data.Obj = temp;
			}
			
			// アイテム情報作成
			ItemInfo info = new ItemInfo();
			info.ItemData_ = data;
			info.ItemListId_ = net_id;
			info.NetItem_ = item;
			info.Amount_ = disp_num;
			// Every stack of an equipped item gets the equip flag.
			if(formation_num > 0){info.bEquip_ = true;}

			ItemInfoList_.Add(info);
  		}
  		
  		++net_id;
	}
	
	ItemInfoList_.Sort( SortItemList );
  }
  
  /// <summary>
  /// Sorts by `item_id` ascending, then by stack size descending; for example, stacks 52 and 99 of
  /// the same item become 99, 52.
  /// </summary>
  static private int SortItemList(ItemInfo a,ItemInfo b)
  {
  	// アイテムIDで昇順
  	if(a.NetItem_.item_id < b.NetItem_.item_id)
  	{
  		return -1;
  	}
  	else if(a.NetItem_.item_id > b.NetItem_.item_id)
  	{
  		return 1;
  	}
  	
  	// ↑で同じなら数量の多い方を優先して降順
  	if(a.Amount_ > b.Amount_)
  	{
  		return -1;
  	}
  	else if(a.Amount_ < b.Amount_)
  	{
  		return 1;
  	}
  	
  	return 0;
  }
  
  // アイコン作成
  private void CreateIcon()
  {
  	// `DataList_` is created only on the first call; later rebuilds reuse it and only replace its
  	// data.
  	if(DataList_ == null)
  	{
  		DataList_ = new DataList ();
  		
		Rect screen_range = SCROLL_VIEW_USE_RECT;
		// `yMax` is 100, so `yMin` becomes 100 - (800 + scale), i.e. -700 minus the screen height
		// scale size.
		screen_range.yMin = screen_range.yMax - ( SCROLL_VIEW_USE_RECT.height + SystemManager.GetScreenHeightScaleSize() );

  		// トリのData
  		DataList_.SetupInfoSummary 
  		( 
  			getManageGameObject((int)EUiObject.Scroll_view_cra_sellmain), 
  			START_OFFSET_Y, 
  			screen_range,
			true
  		);
  	}
  	
  	// リストセットアップ
	int item_num = ItemInfoList_.Count;
	// Replaced on every rebuild, so indexes from before a rebuild are stale.
	ListItemData_ = new DataListTemp[item_num];
	for(int i = 0; i < item_num; ++i)
	{
		ListItemData_[i] = ( DataListTemp )ItemInfoList_[i].ItemData_.Obj;
		// `ItemListId_` matches `NetItemList_` positions here because `CreateDataList` just built
		// both.
		ListItemData_[i].underText_[0] = GameManager.getItemIconName(NetItemList_[ItemInfoList_[i].ItemListId_].item_id);
		ListItemData_[i].equip_ = ItemInfoList_[i].bEquip_ ? 1 : 0;
	}

	DataList_.SetDataList( ListItemData_, SELL_NUM_MAX );

	DataList_.SetScrollViewAndCollider(
		getManageGameObject ((int)EUiObject.Scroll_view_cra_sellmain),		
		getManageGameObject ((int)EUiObject.Scroll_view_hit_cra_sm),		
		SCROLL_VIEW_POS,									
		(int)EUiObject.Scroll_view_hit_cra_sm);				
		
  	// アイコンセットアップ
  	if(IconList_ == null)
  	{
  		// The icon list is created and registered only once; later rebuilds feed it through the
  		// shared `DataList_`.
  		IconList_ = new UnitIconList();
  		IconList_.setParent( getManageGameObject(( int )EUiObject.Scroll_view_cra_sellmain ) );
  		IconList_.Setup( DataList_, new Vector2( ICON_SIZE, ICON_SIZE ) );
  		IconList_.SetupInput(true,false);
  		
  		addObject(IconList_,"UI_00");
  	}
  }
  
  // 売却ボタン切り替え
  private void UpdateSellButton()
  {
  	// Both buttons are enabled only while at least one stack is selected.
  	if(SellList_ == null){return;}
  	
  	bool enable = SellList_.Count > 0;
  	GameObject sell_button = getManageGameObject((int)EUiObject.SellButton);
    sell_button.GetComponent<UIButton>().isEnabled = enable;
    
    GameObject all_clear_button = getManageGameObject((int)EUiObject.SelectClearButton);
    all_clear_button.GetComponent<UIButton>().isEnabled = enable;
  }
  
  // 売却収入更新
  private void UpdateIncome()
  {
  	// Sums sell price × stack size over the selection; for example, stacks of 99 and 5 at price 30
  	// give 2970 + 150 = 3120.
  	Income_ = 0;
  	foreach(int id in SellList_)
  	{
	  	INetReqMypages_getAsyncMypageData.SItem item = ItemInfoList_[id].NetItem_;
	  	int num = ItemInfoList_[id].Amount_;
	  	
	  	Income_ += item.sell_price * num;
  	}
  }
  
  // 選択状態クリア
  private void SelectClear()
  {
  	// 通常状態へ
	foreach(DataListTemp data in ListItemData_)
	{
		// Clears every marker and filter, including the `HalfBlack` set for zero-price items.
		data.append_ = DataList.eAppendType.None;
		data.filter_ = DataList.eFilter.None;
	}
	
	IconFilterClear();
	
	DataList_.SetDataList( ListItemData_, SELL_NUM_MAX );
  	
  	SellList_.Clear();
	UpdateSellButton();
	UpdateIncome();
  }
  
  // 売却分をアイテムリストに反映
  private void UpdateItemList()
  {
  	// 売却分をNetItemListから減らす
  	for(int i = 0; i < SellList_.Count; ++i)
  	{
  		// 売った後も在庫がある場合、数量を更新
  		if(ItemInfoList_[SellList_[i]].Amount_ < ItemInfoList_[SellList_[i]].NetItem_.amount)
  		{
  			// Each selected stack subtracts from the shared `NetItem_` in turn. For example, 250
  			// owned with all three stacks selected gives 151, then 52, then 52 < 52 fails and the
  			// item is removed.
  			ItemInfoList_[SellList_[i]].NetItem_.amount -= ItemInfoList_[SellList_[i]].Amount_;
  		}
  		else
  		{
  			// 無いときは要素を消去。次回で存在しないから。
  			NetItemList_.Remove(ItemInfoList_[SellList_[i]].NetItem_);
  		}
  	}
  	
	// データリスト作成
	CreateDataList();
		
	// アイコン作成
	CreateIcon();
  }
  
  // アイコンフィルタクリア
  private void IconFilterClear()
  {
	// Resets every icon's filter to `None`.
	for(int i = 0; i < ListItemData_.Length; ++i)
	{
		ListItemData_[i].filter_ = DataList.eFilter.None;
	}
	
  }
  
  // 装備数取得
  private int GetFormationNum( ulong itemId )
  {
  	// Fetches the formation list from the screen on each call, once per owned item during
  	// `CreateDataList`. It returns the amount of the first matching slot, or 0 if no slot matches.
  	List<INetReqMypages_getAsyncMypageData.SItemFormSlot> itemFormation = ( List<INetReqMypages_getAsyncMypageData.SItemFormSlot> )sendMessageScreen( ( object )screenMyPage.eReceiveMessage.GetItemFormation, new object[]{} );
	foreach( INetReqMypages_getAsyncMypageData.SItemFormSlot s in itemFormation )
	{
		if( s.item_id == itemId )
		{
			return s.amount;
		}
	}
	
	return 0;
  }
}
