/*
 * Runs the equipment enhancement screen: it lists the owned equipment, lets the player pick a base
 * item and then a material item, asks for confirmation, checks the cost against the player's
 * currency, sends the enhancement request and updates the local data and list once it succeeds.
 * update() drives a step machine that loads the list and effect, plays the in and out animations
 * and ends the screen. During the Wait step, WaitProc() drives a second phase machine that handles
 * the dialogs, the request and the effect. Icon taps arrive through messageCallback. The sorted
 * EquipDataList_ and the array ListEquipData_ are kept index-aligned, and BaseEquip_ and
 * MaterialEquip_ hold indexes into both.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The lifecycle calls initialize once, then update every frame, then release; the step and phase
/// fields below carry state between those calls.
/// </summary>
public class objectPubEquipCompose : Base2DObject {
	#region 定数
	 /// <summary>
	 /// Upper limit for an item's plus value; items at or above it are darkened in the list, the
	 /// previewed result is clamped to it, and UpdateEquipList caps the base's plus at it.
	 /// </summary>
	 private const int COMPOSE_MAX				= 10;		// 強化最大値 
	 /// <summary>
	 /// Each value is an index into szUiObjectName, so the two must stay in the same order;
	 /// getManageGameObject takes these values cast to int, and Max equals the name count of 20.
	 /// </summary>
	 private enum EUiObject : int {
		UI_13_Camera=0,
		UI_14_craftsman_compose,	// 画面全体 
		
		Title_cra_compose,			// タイトル 
		Txt_title,					// タイトルテキスト	
		
		Main_cra_compose,			// メイン 
		
		SummaryTop,					// サマリー位置 
		ListTop,					// リスト位置 
		
		// スクロールビュー 
		Scroll_view_cra_commain,	// スクロールビュー本体 
		Scroll_view_hit_cra_com,	// コライダー 
		ScrollBar,					// スクロールの棒 
		ScrollBarFrame,				// スクロールの棒の下 
		
		EquipNum,					// 武器数 
		EquipMax,					// 武器上限数

		// 情報 
		BaseIcon,					// 強化ベース武器 
		BaseWeaponName,				// 強化ベース武器名 
		BaseWeaponMul,				// とりあえず名前とセットになってる 
		BaseWeaponNum,				// 選択した武器の数 
		BaseWeaponTxt,				// 説明テキスト 
		BaseWeaponTxt2,				// 聖晶石説明テキスト（白セージ） 
		
		Have_cook_com,				// 所持聖晶石 
		
		Max,
	};
	
	 private const float ICON_SIZE = 96f;
	 private const float ICON_OFFSET = 5f;
	 private static readonly UnityEngine.Vector2 SCROLL_VIEW_LEFT_TOP = new UnityEngine.Vector2( -320f, -10f );
	 /// <summary>
	 /// Derived start offset for the list: -10 - 96 / 2 = -58. CreateEquipIcon passes it to
	 /// SetupInfoSummary.
	 /// </summary>
	 private static readonly float START_OFFSET_Y = SCROLL_VIEW_LEFT_TOP.y - ICON_SIZE / 2f;
	 /// <summary>
	 /// Object names registered by setupManageObjects in initialize; position N must be the object
	 /// for EUiObject value N.
	 /// </summary>
	 private static readonly string[] szUiObjectName={
		"Camera",
		"UI_14_craftsman_compose",
		"title_cra_compose",
		"txt_cra_comtitle00",
		"main_cra_compose",
		"pos_cra_composeA",
		"pos_cra_composeB",
		"scroll_view_cra_commain",
		"scroll_view_hit_cra_com",
		"scroll_biock_cra_com",
		"scroll_bg_cra_com",
		"txt_equip_com01",
		"txt_equip_com02",
		"icn_cra_comA00",
		"txt_cra_comA00",
		"txt_cra_comA01",
		"txt_cra_comA02",
		"txt_cra_comA03",
		"txt_cra_comA04",
		"have_cook_com",
	};


	 /// <summary>
	 /// Rect with x -320, y -700, width 640 and height 800, so yMax is 100. CreateEquipIcon lowers
	 /// yMin below this by the screen height scale size.
	 /// </summary>
	 private static readonly UnityEngine.Rect SCROLL_VIEW_USE_RECT = new UnityEngine.Rect( -320f, -700f, 640f, 800f );
	 /// <summary>
	 /// Scroll position handed to SetScrollViewAndCollider each time the list is rebuilt.
	 /// </summary>
	 private static readonly UnityEngine.Vector2 SCROLL_VIEW_POS = new UnityEngine.Vector2(0f, 304f);

	 /// <summary>
	 /// Screen-level steps advanced by update(). LoadInit, Load and InInit must stay consecutive
	 /// because those cases advance with step_++. The StartNet and EndNet steps pass straight
	 /// through without any request.
	 /// </summary>
	 private enum eStep : int {
		StartNetInit=0,	// ネットワーク通信開始 
		StartNetWait,	// 開始待ち  

		LoadInit,		// ロード開始  
		Load,			// ロード待ち  
		
		InInit,			// 初期化＞演出開始  
		In,				// 演出完了待ち  
		
		WaitInit,
		Wait,
		
		EndNetInit,		// 終了通信開始 
		EndNetWait,		// 終了待ち  
		
		OutInit,		// 終了＞演出開始 
		Out,			// 演出完了待ち 
		
		EndWait,
		End,			// 完了 
	}
	
	 /// <summary>
	 /// Sub-states that WaitProc runs only while step_ is Wait. The usual path is WaitProc (pick a
	 /// base), SelectMaterial, EquipConfirmation, RareConfirmation, Confirmation, ErrorCheck, then
	 /// Error or NetInit, NetWait, EffectInit, EffectWait and back.
	 /// </summary>
	 private enum ePhase : int {
		WaitProc=0,		// 待ち 
		SelectMaterial,	// ベース選択、強化元選択 
		Confirmation,	// 確認ダイアログ 
        RareConfirmation,    // レア確認ダイアログ
		EquipConfirmation,
		ErrorCheck,		// 強化費用確認 
		Error,			// 魔力不足 
		NetInit,		// 強化確認 
		NetWait,		// 強化確認 
		EffectInit,		// 強化演出開始 
		EffectWait,		// 強化演出完了待ち 
		Result,			// 結果表示 
	}
	 /// <summary>
	 /// Back must match the local id sent by the screen's back button; sendButtonMessage casts the
	 /// incoming local id to this enum.
	 /// </summary>
	 private enum eButtonLocalId : int {
		None=0,
		Back=27,
		Max,
	}
	#endregion
	
	#region メンバ変数
    /// <summary>
    /// step_ is the outer state and phase_ the inner one. selectButton_ records the last accepted
    /// button and is read in WaitProc and EndWait.
    /// </summary>
    private eStep					step_;
	private ePhase					phase_;
	private eButtonLocalId			selectButton_;
	
	/// <summary>
	/// Set by the parent's Close message; WaitProc reads it every frame and moves to the ending
	/// steps, so it only takes effect during the Wait step.
	/// </summary>
	private bool					ForceClose_;

	// データ
	private DataList				EqDataList_;
	/// <summary>
	/// Both are created once in CreateEquipIcon and reused on every rebuild; EqDataList_ is
	/// released in release().
	/// </summary>
	private UnitIconList			EqIconList_;
	
	// ネットワークデータ
	private Dictionary<long, INetReqMypages_getAsyncMypageData.SEquip>	NetEquipList_;
	/// <summary>
	/// Its hawk_sprit is compared with the cost and lowered locally after a successful request, and
	/// equip_max feeds the item counter.
	/// </summary>
	private INetReqMypages_getSyncMypageData.SPlayerData				NetPlayerData_;

	// 強化ベース
	private int						BaseEquip_;

	// 強化元
	private int						MaterialEquip_;

	// 使用魔力
	private List<INetReqMypages_getAsyncMypageData.CEquipPlusHawkSoul>	NeedHawk_;

	/// <summary>
	/// Non-null while a dialog is open. Each dialog phase builds the dialog on its first frame,
	/// polls close on later frames, and sets the field back to null so the next phase can open its
	/// own.
	/// </summary>
	private CommonDialog.Mediator	ConfirmationDialog_;
	
	// ネットワーク強化要求
	private INetReqBases_plusEquipments			NetSendComposeList_;

	// 再描画
	private bool					UpdateBaseInfo_;
	/// <summary>
	/// Non-null exactly while a base is selected. update() uses it to show or clear the info panel,
	/// and UpdateBaseInfo_ makes the next update() fill the panel once.
	/// </summary>
	private UnitIcon				BaseEquipIcon_;
	
	/// <summary>
	/// Party decks read by isUseEquip and modified by removeEquipPartyDeck when a material is
	/// consumed.
	/// </summary>
	private List<INetReqMypages_getSyncMypageData.SPartyDeck>	partyDeckList_;		// パーティーデッキリスト

	/// <summary>
	/// Effect resource id and created effect object id; zero means that none is held.
	/// </summary>
	private uint					effectResourceId_;
	private uint					effectObjectId_;
	
	/// <summary>
	/// Sorted list of entries, each with the server record and the list display data in Obj.
	/// </summary>
	private List<EquipSort.DataResource> EquipDataList_;
	/// <summary>
	/// Built from EquipDataList_[i].Obj in the same order, so a tap index works for both
	/// collections.
	/// </summary>
	private DataListTemp[]			ListEquipData_;

	#endregion

	//=========================================================================
	//	public
	//=========================================================================

	//-------------------------------------------------------------------------
	/**
	 */
	//-------------------------------------------------------------------------
	public override void initialize() {
		// このオブジェクトのUI名
		setupManageObjects( szUiObjectName );

		// 装備一覧
		partyDeckList_ = (List<INetReqMypages_getSyncMypageData.SPartyDeck>)sendMessageScreen(
			screenMyPage.eReceiveMessage.GetPartyDeckList, new object[0] );
		
		// 閉じておく 
        setActiveFlag( false );

		// メッセージマネージャ＆各キャプション 
		MessageManager mm = SystemManager.getMessageManager();
		// Title and help texts come from the message table by id.
		getManageGameObject( (int)EUiObject.Txt_title ).GetComponent<UILabel>().text = mm.getMessage( EResourceMessage.START_AUTO, 376 );
		// ヘルプメッセージ 
		sendMessageScreen( screenMyPage.eReceiveMessage.HelpMessage, new object[] {SystemManager.getMessageManager().getMessage( EResourceMessage.START_AUTO, 362 )} );
		
		// 強化ベースアイコン 
		getManageGameObject( (int)EUiObject.BaseIcon ).SetActive( false );
		// The base info panel starts empty and hidden; update() fills it after a base is chosen
		// and clears it again whenever no base icon exists.
		getManageGameObject( (int)EUiObject.BaseWeaponName ).GetComponent<UILabel>().text = string.Empty;
		getManageGameObject( (int)EUiObject.BaseWeaponTxt ).GetComponent<UILabel>().text = string.Empty;
		getManageGameObject( (int)EUiObject.BaseWeaponTxt2 ).GetComponent<UILabel>().text = string.Empty;
		getManageGameObject( (int)EUiObject.BaseWeaponNum ).GetComponent<UILabel>().text = string.Empty;
		getManageGameObject( (int)EUiObject.BaseWeaponMul ).SetActive( false );
		
		// WarpContent方式に入れ替えたのでピボットを固定
		getManageGameObject( (int)EUiObject.Scroll_view_hit_cra_com ).GetComponent<UIWidget>().pivot = UIWidget.Pivot.Center;
		// The hit area, scroll bar and bar frame all get a centre pivot.
		getManageGameObject( (int)EUiObject.ScrollBar ).GetComponent<UIWidget>().pivot = UIWidget.Pivot.Center;
		getManageGameObject( (int)EUiObject.ScrollBarFrame ).GetComponent<UIWidget>().pivot = UIWidget.Pivot.Center;

		getManageGameObject( (int)EUiObject.Have_cook_com ).SetActive( false );
		
		// Resets both state machines so the screen starts at StartNetInit with no button pressed
		// and no phase work pending.
		selectButton_ = eButtonLocalId.None;
		step_ = eStep.StartNetInit;
		phase_ = ePhase.WaitProc;

		ForceClose_ = false;

		// -1 marks that no base or material is selected.
		BaseEquip_ = -1;
		MaterialEquip_ = -1;

		ConfirmationDialog_ = null;
		NetSendComposeList_ = null;

		BaseEquipIcon_ = null;
		UpdateBaseInfo_ = false;


		// Enhancement cost tables, one entry per rarity, which GetNeedHawkObject searches.
		NeedHawk_ = (List<INetReqMypages_getAsyncMypageData.CEquipPlusHawkSoul>)sendMessageScreen(
			screenMyPage.eReceiveMessage.GetEquipPlusHawkSoulList, new object[0] );

		// The base class is initialized only after all fields above are set.
		base.initialize();
	}

	//-------------------------------------------------------------------------
	/** 便利関数版  
	 */
	//-------------------------------------------------------------------------
	public override void _initialize() {
		base._initialize();
	}
	
	//-------------------------------------------------------------------------
	/**
	 */
	//-------------------------------------------------------------------------
	public override void update() {
		// The base update runs first, then the current step is handled, then the counter and base
		// panel are refreshed.
		base.update();

		// ステップごとの処理 
		switch( step_ ) {
		// ネットワークの開始 
		case eStep.StartNetInit:
			// No request is made here; the step goes straight on to loading.
			step_ = eStep.LoadInit;
			break;
		// ロード開始 
		case eStep.LoadInit:
			// The data list must be built before the icons, because CreateEquipIcon copies from
			// EquipDataList_. The effect resource load is started in the same frame and polled in
			// Load.
			CreateEquipDataList();
			CreateEquipIcon();

			loadEffect();

			// Relies on Load directly following LoadInit in eStep.
			step_++;
			break;
		// ロード待ち 
		case eStep.Load:
			// Stays in Load until the effect resource reports loaded.
			if ( !isLoadedEffect() )	break;

			step_ ++;
			break;
		// 初期化＞演出開始（演出 
		case eStep.InInit:
			// 全体UIＡＣＴ
        	getManageGameObject( (int)EUiObject.UI_14_craftsman_compose ).SetActive( true );
			// カテゴリタイトルＡＣＴ、いらんかも。 
		    getManageGameObject( (int)EUiObject.Title_cra_compose ).GetComponent<Animation>().Play("ui_13_bh_title_in");
			// メイン項目ＡＣＴ 
			getManageGameObject( (int)EUiObject.Main_cra_compose ).GetComponent<Animation>().Play("ui_13_bh_parts_in");
			// The screen is flagged active only after the root object is shown and both
			// in-animations have started.
			setActiveFlag( true );

			// スクロールを位置リセット
			getManageGameObject( (int)EUiObject.Scroll_view_cra_commain ).GetComponent<UIScrollView>().ResetPosition();
			// The scroll view is reset and its bars updated after the list contents were set
			// during LoadInit.
			getManageGameObject( (int)EUiObject.Scroll_view_cra_commain ).GetComponent<UIScrollView>().UpdatePosition();
			getManageGameObject( (int)EUiObject.Scroll_view_cra_commain ).GetComponent<UIScrollView>().UpdateScrollbars();
			// Dragging is turned off when the content fits, and momentum is used otherwise.
			getManageGameObject( (int)EUiObject.Scroll_view_cra_commain ).GetComponent<UIScrollView>().disableDragIfFits = true;
			getManageGameObject( (int)EUiObject.Scroll_view_cra_commain ).GetComponent<UIScrollView>().dragEffect = UIScrollView.DragEffect.Momentum;

			step_ = eStep.In;
			break;
		// 演出完了待ち 
		case eStep.In:
			// Waits until both the title and main animations have stopped before entering the wait
			// states.
			if ( getManageGameObject( (int)EUiObject.Title_cra_compose ).animation.isPlaying
			|| getManageGameObject( (int)EUiObject.Main_cra_compose ).animation.isPlaying
			)	break;
			
			step_ = eStep.WaitInit;
			break;
		
		case eStep.WaitInit:
			// Enables the Unit shortcut once as the screen becomes interactive; WaitInit runs for
			// only one frame.
			sendMessageScreen( screenMyPage.eReceiveMessage.SetOnceShortcutEnable, new object[] { screenMyPage.eShortcut.Unit } );
			step_ = eStep.Wait;
			break;

		// 待機状態＞処理 
		case eStep.Wait:
			// All per-phase work, button handling and the forced close happen inside WaitProc
			// while in this step.
			WaitProc();
			break;

		// 終了通信開始 
		case eStep.EndNetInit:
			// Both end steps pass straight through, so leaving goes directly to the out animation.
			step_ = eStep.EndNetWait;
			break;
		// 終了通信完了待ち
		case eStep.EndNetWait:
			step_ = eStep.OutInit;
			break;
		// 終了演出開始（演出 
		case eStep.OutInit:
			// カテゴリタイトルＡＣＴ、いらんかも。 
			getManageGameObject( (int)EUiObject.Title_cra_compose ).GetComponent<Animation>().Play("ui_13_bh_title_out");
			// メイン項目ＡＣＴ 
			getManageGameObject( (int)EUiObject.Main_cra_compose ).GetComponent<Animation>().Play("ui_13_bh_parts_out");
			
			step_ = eStep.Out;
			break;
		// 演出完了待ち 
		case eStep.Out:
			// The root object is hidden only after both out animations finish.
			if ( getManageGameObject( (int)EUiObject.Title_cra_compose ).animation.isPlaying
			|| getManageGameObject( (int)EUiObject.Main_cra_compose ).animation.isPlaying
			)	break;
			
			getManageGameObject( (int)EUiObject.UI_14_craftsman_compose ).SetActive( false );

			step_ = eStep.EndWait;
			break;
		case eStep.EndWait:
			// Only Back switches the parent to the Craftsman category. After a forced close
			// selectButton_ is still None, so the screen just ends.
			switch( selectButton_ ) {
			case eButtonLocalId.Back:
				// メニュー選択へ
				sendMessageScreen( screenPub.eReceiveMessage.ChangeCategory, new object[] { screenPub.eCategory.Craftsman } );
				break;
			// それだけ 
			default:
			break;
			}
			
			// Once End is reached, the IsClose query in messageCallback returns true.
			step_ = eStep.End;
			break;
		case eStep.End:
			break;
		}

		// The counter refreshes every frame once both server objects exist, whatever the step.
		if ( NetEquipList_ != null && NetPlayerData_ != null ) {
			// 武器所持数と現在の総数
			string NubmerColor = NetEquipList_.Count > NetPlayerData_.equip_max ? "[ff0000]" : "[ffffff]";
			// The count turns red when it exceeds equip_max; for example 105 items with a maximum
			// of 100 gives "[ff0000]105" beside "100". PadLeft and PadRight pad both numbers to
			// three characters.
			getManageGameObject( (int)EUiObject.EquipNum ).GetComponent<UILabel>().text	= NubmerColor + NetEquipList_.Count.ToString().PadLeft(3);
			getManageGameObject( (int)EUiObject.EquipMax ).GetComponent<UILabel>().text	= NetPlayerData_.equip_max.ToString().PadRight(3);
		}

		if ( BaseEquipIcon_ != null ) {
			// 強化ベース情報
			if ( UpdateBaseInfo_ ) {
				// A plus of 3 gives "+3" after the name, and a plus of 0 gives nothing. This panel
				// builds its own prefix, while the list icons use a formatted message.
				string level = ( EquipDataList_[BaseEquip_].EquipInfo.plus > 0 ) ? "+" + EquipDataList_[BaseEquip_].EquipInfo.plus.ToString() : string.Empty;
				MessageData.EquipmentMaster equipmentInfo = GameManager.getEquipmentMaster( EquipDataList_[BaseEquip_].EquipInfo.equipment_id );
				// If no master record is found, the name and description labels keep their
				// previous text.
				if ( equipmentInfo != null ) {
					getManageGameObject( (int)EUiObject.BaseWeaponName ).GetComponent<UILabel>().text	= equipmentInfo.name + level;
					getManageGameObject( (int)EUiObject.BaseWeaponTxt ).GetComponent<UILabel>().text	= equipmentInfo.description;
					getManageGameObject( (int)EUiObject.BaseWeaponTxt2 ).GetComponent<UILabel>().text	= equipmentInfo.sacred_description;
					getManageGameObject( (int)EUiObject.BaseWeaponMul ).SetActive( true );
				}
				
				// 武器所持数（とりあえず＞▢っぽくしとく
				int EquipTotal = 0;
				// Counts every entry with the base's equipment_id, the base included, so three
				// copies show "3"; the shown value is capped at 99.
				for( int Num = 0; Num < EquipDataList_.Count; ++Num )
				{
					if( EquipDataList_[BaseEquip_].EquipInfo.equipment_id == EquipDataList_[Num].EquipInfo.equipment_id )
					{
						// 所持数をカウント 
						++EquipTotal;
					}
				}
				// The displayed count is never more than 99.
				getManageGameObject( (int)EUiObject.BaseWeaponNum ).GetComponent<UILabel>().text = Mathf.Min( EquipTotal, 99 ).ToString();
				
				// 表示ON 
				getManageGameObject( (int)EUiObject.BaseIcon ).SetActive( true );
				// Cleared so the panel is rebuilt only once per SetBaseIcon call.
				UpdateBaseInfo_ = false;
			}
		} else {
			// Without a base icon the panel is cleared and hidden on every frame.
			getManageGameObject( (int)EUiObject.BaseWeaponName ).GetComponent<UILabel>().text	= string.Empty;
			getManageGameObject( (int)EUiObject.BaseWeaponTxt ).GetComponent<UILabel>().text	= string.Empty;
			getManageGameObject( (int)EUiObject.BaseWeaponTxt2 ).GetComponent<UILabel>().text	= string.Empty;
			getManageGameObject( (int)EUiObject.BaseWeaponNum ).GetComponent<UILabel>().text	= string.Empty;
			getManageGameObject( (int)EUiObject.BaseWeaponMul ).SetActive( false );
			getManageGameObject( (int)EUiObject.BaseIcon ).SetActive( false );
		}
	}

	//-------------------------------------------------------------------------
	/**
	 */
	//-------------------------------------------------------------------------
	public override void prepareDraw() {
        base.prepareDraw();
    }

	//-------------------------------------------------------------------------
	/**
	 */
	//-------------------------------------------------------------------------
	public override void prepareProg() {
        base.prepareProg();
    }
	
	//-------------------------------------------------------------------------
	/**
	 */
	//-------------------------------------------------------------------------
	public override bool dead() {
		return base.dead();
	}
	
	//-------------------------------------------------------------------------
	/**
	 */
	//-------------------------------------------------------------------------
    public override void release() {
		#region Data解放
		// Releases the list's data before the effect and before the base class release.
		EqDataList_.AllRelease( true );
		#endregion

		// Passing true also closes the effect resource, not just the effect object.
		releaseEffect( true );
		
		// 閉じておく 
        setActiveFlag( false );
        base.release();
    }

	//-------------------------------------------------------------------------
	/**
	 */
	//-------------------------------------------------------------------------
	public override bool sendButtonMessage( InputReceiveParam pParam ) {
		// Input is taken only in the Wait step with no dialog open; otherwise everything goes to
		// the base class.
		if ( step_ == eStep.Wait && ConfirmationDialog_ == null ) {
			// Screen id that marks this screen's own buttons.
			const int SCREEN_LOCAL_ID = 6;
			
			// メインボタン 
			if ( pParam.iId_ == SCREEN_LOCAL_ID ) {
				switch( (eButtonLocalId)pParam.iLocalId_ ) {
					// Back records the button but breaks instead of returning, so the base class
					// also receives the message. Any other local id is recorded and consumed.
					case eButtonLocalId.Back:
						// 選択中
						GameManager.playSe(GameManager.eSeType.SeType_Cancel);
						selectButton_ = (eButtonLocalId)pParam.iLocalId_;
						break;
					default:
						// 選択中 
						GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
						selectButton_ = (eButtonLocalId)pParam.iLocalId_;
						return true;
				}
			// システムボタン 
			} else if ( pParam.iId_ == 1 ) {
				switch( (eButtonSystemLocalId)pParam.iLocalId_ ) {
				case eButtonSystemLocalId.Back:
					// バックのみ受け付ける 
					GameManager.playSe(GameManager.eSeType.SeType_Cancel);
					selectButton_ = eButtonLocalId.Back;
					return true;
				}
			}
		}
		
		// Reached for input outside Wait, with a dialog open, or not consumed above.
		return base.sendButtonMessage( pParam );
	}
	
	//-------------------------------------------------------------------------
	/**
	 */
	//-------------------------------------------------------------------------
	public override object messageCallback( object message, object[] args ) {
		// Icon messages carry the tapped list position as a uint in args[0], which IconAppendProc
		// receives as an int index.
		if ( message is UnitIcon.eMessage ) {
		//objectPubUnitList上がってくるのはobjectPubUnitList_SummaryIcon.MessageCallback
			uint	kindPos	= (uint)args[0];

			switch( (UnitIcon.eMessage)message ) {
				// タップ通知 
				case UnitIcon.eMessage.OnTap:
					// The tap is handled according to the current phase before the sound plays;
					// long presses are swallowed.
					IconAppendProc( (int)kindPos );
					GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
					return null;
				// 長押し 
				case UnitIcon.eMessage.OnLongPress:
					return null;
			}
		} else if ( message is screenPub.eSendMessage ) {
			// 拡張コールバック受け取り 
			switch( (screenPub.eSendMessage)message ) {
				// 親から終了通知 
				case screenPub.eSendMessage.Close:
					// 強制終了フラグON 
					ForceClose_ = true;
					// Only a flag is set here; WaitProc carries out the close on its next run.
					return null;
				// 終了しているかどうか 
				case screenPub.eSendMessage.IsClose:
					// Returns a boolean telling the parent whether the screen has reached End.
					return step_ == eStep.End;
			}
		}
		
		return base.messageCallback( message, args );
	}

	//=========================================================================
	//	private
	//=========================================================================

	//-------------------------------------------------------------------------
	/**
	 */
	//-------------------------------------------------------------------------
	private void WaitProc() {
		// Phases with no work here (WaitProc, SelectMaterial, Result) just wait for taps handled
		// in IconAppendProc.
		switch( phase_ ) {
		case ePhase.WaitProc:
			break;
		// 合成元選択 
		case ePhase.SelectMaterial:
			break;
			
		case ePhase.EquipConfirmation:
			EquipConfirmationProc();
			break;
		// レア確認 
		case ePhase.RareConfirmation:
			RareConfirmationProc();
			break;
		// 合成確認 
		case ePhase.Confirmation:
			ConfirmationProc();
			break;
		// エラーチェック 
		case ePhase.ErrorCheck:
			ErrorCheckProc();
			break;
		// エラー 
		case ePhase.Error:
			ErrorProc();
			break;
		// ネットワーク強化要求開始 
		case ePhase.NetInit:
			NetInitProc();
			break;
		// ネットワーク強化要求待ち 
		case ePhase.NetWait:
			NetWaitProc();
			break;
		// 強化演出開始 
		case ePhase.EffectInit:
			// The effect is started and EffectWait is entered within the same frame.
			ComposeEffect();

			phase_ = ePhase.EffectWait;
			break;
		// 強化演出待ち 
		case ePhase.EffectWait:
			// isComposeEffect returns false, so EffectWait finishes on the frame after EffectInit.
			if ( isComposeEffect() )	break;

			// After stopping the effect the phase depends on whether UpdateEquipList managed to
			// select the base again.
			ComposeEffectEnd();

			// ベース武器が存在するかどうかで 
			if ( BaseEquipIcon_ != null ) {
				// 強化選択へ戻る 
				phase_ = ePhase.SelectMaterial;
			} else {
				// ベース選択状態へ戻る 
				phase_ = ePhase.WaitProc;
			}
			// A base that reached COMPOSE_MAX is not selected again, so that case returns to base
			// selection.
			break;
		// 強化結果表示(保留 
		case ePhase.Result:
			break;
		}
		
		// どのフェーズでも戻る操作といえばこれしかない 
		switch( selectButton_ ) {
		// Checked after the phase work on every frame, so Back works in any phase;
		// sendButtonMessage only records it while no dialog is open.
		case eButtonLocalId.Back:
			// 終了通信へ 
			step_ = eStep.EndNetInit;
			break;
		}
		
		// SetScrollPos is called with zero on every frame of the Wait step.
		if ( EqDataList_ != null ) {
			// 座標初期化
			EqDataList_.SetScrollPos( Vector2.zero );
		}
		// 強制終了 
		if ( ForceClose_ ) {
			// A forced close overrides any phase and starts the ending steps.
			step_ = eStep.EndNetInit;
		}
	}

	//-------------------------------------------------------------------------
	/**
	 */
	//-------------------------------------------------------------------------
	private void CreateEquipDataList() {
		// Rebuilt from scratch; the equipment dictionary and player data are fetched again from
		// the parent screen on each call.
		EquipDataList_ = null;
		EquipDataList_ = new List<EquipSort.DataResource>();

		// These two fetched objects are also what update() uses for the item counter.
		NetEquipList_ = (Dictionary<long, INetReqMypages_getAsyncMypageData.SEquip>)sendMessageScreen(
			screenMyPage.eReceiveMessage.GetEquipmentList, new object[0] );
		NetPlayerData_ = (INetReqMypages_getSyncMypageData.SPlayerData)sendMessageScreen(
			screenMyPage.eReceiveMessage.GetPlayerData, new object[0] );
			
		// Each server record becomes a sort entry whose Obj carries the list display data.
		foreach(KeyValuePair<long, INetReqMypages_getAsyncMypageData.SEquip> Equip in NetEquipList_ )
		{
			EquipSort.DataResource Temp = new EquipSort.DataResource();
			
			Temp.EquipInfo = Equip.Value;
			
			// ＋数
			string level = (Equip.Value.plus == 0) ? string.Empty : SystemManager.getMessageManager().getFormatMessage( EResourceMessage.SYSTEM, 87, new object[]{ Equip.Value.plus.ToString() } );
			string Name = GameManager.getEquipIconName(Equip.Value.equipment_id);
			DataList.eFilter filter = DataList.eFilter.None;
			// Items already at the cap are darkened so they are not offered for enhancement.
			if ( Equip.Value.plus >= COMPOSE_MAX ) {
				filter = DataList.eFilter.HalfBlack;
			}
			DataListTemp dataTemp = new DataListTemp( Equip.Value, filter, level, Name );
			// equip_ is 1 when the item sits in any party deck, otherwise 0.
			dataTemp.equip_ = this.isUseEquip( Equip.Value.equip_seq_id ) ? 1 : 0;
			Temp.Obj = dataTemp;
			
			EquipDataList_.Add( Temp );
		}
		// 個数の取得 
		EquipSort sortWork = new EquipSort();
		// After sorting, list order defines every index used by this class. Indexes saved before a
		// rebuild can point to other items, which is why UpdateEquipList finds the base again by
		// seq id.
		sortWork.SetEquipList( EquipDataList_ );
		// ソート実行 
		sortWork.SortPub();
		// ソート後の情報を持ってくる 
		EquipDataList_ = sortWork.GetEquipList();

	}
	
	//-------------------------------------------------------------------------
	/**
	 */
	//-------------------------------------------------------------------------
	private void CreateEquipIcon() {
		// 無ければ作る 
		if( EqDataList_ == null ) {
			// Created only once; later calls reuse it and only replace its data.
			EqDataList_ = new DataList();
            Rect m_UseRect = SCROLL_VIEW_USE_RECT;
            // yMin is moved to 100 - (800 + screen scale size); with a scale size of 136 it
            // becomes -836, extending the usable area downward.
            m_UseRect.yMin = m_UseRect.yMax - ( SCROLL_VIEW_USE_RECT.height + SystemManager.GetScreenHeightScaleSize() );
			EqDataList_.SetupInfoSummary(
				getManageGameObject( (int)EUiObject.Scroll_view_cra_commain ),
				START_OFFSET_Y,
				m_UseRect,
				true
				);
		}
		// 各リストに入れる 
		int NumCount = EquipDataList_.Count;
		// Rebuilt on every call from the freshly sorted list, so ListEquipData_[i] and
		// EquipDataList_[i] refer to the same item.
		ListEquipData_ = new DataListTemp[ NumCount ];
		
		for( int Count = 0; Count < NumCount ; ++Count )
		{
			ListEquipData_[Count] = (DataListTemp)EquipDataList_[Count].Obj;
		}
		// Pushes the display data together with the plus cap.
		EqDataList_.SetDataList( ListEquipData_, COMPOSE_MAX );

		// スクロールビュー、コライダーの設定 
		EqDataList_.SetScrollViewAndCollider(
			getManageGameObject( (int)EUiObject.Scroll_view_cra_commain ),
			getManageGameObject( (int)EUiObject.Scroll_view_hit_cra_com ),
			SCROLL_VIEW_POS,	// スクロールPOS
			7
			);
				
		// 機能を入れる 
		if ( EqIconList_ == null ) {
			// The icon list is created and attached as a child object only once, on the first
			// call.
			EqIconList_ = new UnitIconList();
			EqIconList_.setParent( getManageGameObject( (int)EUiObject.Scroll_view_cra_commain ) );
			EqIconList_.Setup( EqDataList_, new Vector2( ICON_SIZE, ICON_SIZE ) );
			EqIconList_.SetupInput( true, true );
			addObject( EqIconList_, "UI_00" );
		}
		
		// 最大を遂げてるやつだけ見えなくする処理 
		PlusMaxIcon();
	}

	//-------------------------------------------------------------------------
	/**
	 */
	//-------------------------------------------------------------------------
	private void IconAppendProc( int no ) {
		// A tap picks the base while in WaitProc and the material while in SelectMaterial. Taps in
		// any other phase, including the dialog and effect phases, only trigger the filter pass
		// below.
		switch( phase_ ) {
		case ePhase.WaitProc:
			IconAppendBase( no );
			break;
		case ePhase.SelectMaterial:
			IconAppendMaterial( no );
			break;
		case ePhase.Confirmation:
			break;
		case ePhase.ErrorCheck:
			break;
		case ePhase.Error:
			break;
		case ePhase.NetInit:
			break;
		case ePhase.NetWait:
			break;
		case ePhase.Result:
			break;
		}
		
		// Reapplies the darkening of capped items, since the handlers above overwrite filters.
		PlusMaxIcon();
	}
	
	//-------------------------------------------------------------------------
	/**
	 */
	//-------------------------------------------------------------------------
	private void IconAppendBase( int no ) {
		// ベース武器設定 
		if ( BaseEquip_ != no ) {
			// BaseEquip_ must be set before SetBaseIcon and before the loop, because both read it.
			// Callers that just ran SelectReset leave it at -1, so this branch always runs for
			// them.
			BaseEquip_ = no;
			
			// The base is marked with the Base append type and drawn HalfWhite.
			ListEquipData_[no].append_ = DataList.eAppendType.Base;
			ListEquipData_[no].filter_ = DataList.eFilter.HalfWhite;
			
			// ベース武器情報設定 
			SetBaseIcon( no );

			// グレーアウトの上書き 
			for ( int CountNo = 0; CountNo < ListEquipData_.Length ; ++CountNo )
			{
				// Every other item with a different equipment_id is darkened; for ids [500, 501,
				// 500] with index 0 as base, only index 1 turns HalfBlack.
				if ( ( no != CountNo ) && 
				( EquipDataList_[BaseEquip_].EquipInfo.equipment_id != EquipDataList_[CountNo].EquipInfo.equipment_id ) )
				{
					ListEquipData_[CountNo].filter_ = DataList.eFilter.HalfBlack;
				}
			}
		}

		// リスト情報引渡し 
		EqDataList_.SetDataList( ListEquipData_, COMPOSE_MAX );

		// The help text switches to the material prompt and the phase moves to material selection.
		sendMessageScreen( screenMyPage.eReceiveMessage.HelpMessage, new object[] {SystemManager.getMessageManager().getMessage( EResourceMessage.START_AUTO, 363 )} );
		
		// 素材選択へ 
		phase_ = ePhase.SelectMaterial;
	}

	//-------------------------------------------------------------------------
	/**
	 */
	//-------------------------------------------------------------------------
	private void IconAppendMaterial( int no ) {
		// ベースと同じじゃないかどうかで 
		if ( BaseEquip_ != no ) {
			// そうなら常に上書き 
			MaterialEquip_ = no;
			// Tapping any item other than the base makes it the material, highlights it and opens
			// the confirmation chain. Tapping the base again clears the selection and returns to
			// base choice.
			ListEquipData_[no].filter_ = DataList.eFilter.HalfWhite;	// 正解の素材人はグレーなしでおｋ 
			
			// The list gets the updated filters before the confirmation phase starts.
			EqDataList_.SetDataList( ListEquipData_, COMPOSE_MAX );

			// 特に何もせず強化確認画面へ 
			phase_ = ePhase.EquipConfirmation;
		} else {
			// 同じだった場合はリセットする 
			SelectReset();

			// 待機状態へ 
			phase_ = ePhase.WaitProc;
		}
	}
	
	//-------------------------------------------------------------------------
	/**
	 */
	//-------------------------------------------------------------------------
	private void PlusMaxIcon()
	{
		// Num walks EquipDataList_ and ListEquipData_ together, which works only because the two
		// share one order. Only filter_ fields are changed here; SelectReset pushes the list
		// afterwards.
		int Num = 0;
		// 最大レベルかどうか 
		foreach(EquipSort.DataResource Equip in EquipDataList_ )
		{
			// For example, entries with plus values [10, 3, 12] darken positions 0 and 2.
			if ( Equip.EquipInfo.plus >= COMPOSE_MAX ) {
				ListEquipData_[Num].filter_ = DataList.eFilter.HalfBlack;
			}
			
			++Num;
		}
	}
	
	//-------------------------------------------------------------------------
	/**
	 */
	//-------------------------------------------------------------------------
	private void EquipConfirmationProc() {
		// On the first frame a dialog is built only if the material is in a party deck; otherwise
		// the phase moves to the rarity check in the same frame.
		if ( ConfirmationDialog_ == null ) {
			bool flag = false;
			// Looks the material up by seq id in the party decks.
			if ( isUseEquip( EquipDataList_[MaterialEquip_].EquipInfo.equip_seq_id ) ) {
				flag = true;
			}
			
			if ( flag ) {
				MessageManager mm = SystemManager.getMessageManager();
				string msg = mm.getMessage( EResourceMessage.START_AUTO, 384 );
				CommonDialog _dialog = new CommonDialog();
				ConfirmationDialog_ = _dialog.getMediator();
				// Button 0 cancels and button 1 continues. Button 1 is coloured red, and the back
				// key maps to button 0.
				string[] buttonXt = new string[]{
					mm.getMessage( EResourceMessage.START_AUTO, 251 ),
					mm.getMessage( EResourceMessage.START_AUTO, 250 ),
				};
				addObject( _dialog, string.Empty );
				ConfirmationDialog_.setupDialog( CommonDialog.Small, msg, false, false, buttonXt );
				ConfirmationDialog_.setToneDown( true );
				ConfirmationDialog_.setButtonType( 1, CommonDialog.ButtonType.ColorRed );
				ConfirmationDialog_.setBackButton( 0 );
			} else {
				phase_ = ePhase.RareConfirmation;
			}
		} else if ( ConfirmationDialog_.close ) {
			// Result 1 moves on; any other result cancels the chain.
			switch ( ConfirmationDialog_.result ) {
			case 0:
			default:
				// The base index is saved before SelectReset sets it to -1. Setting the phase to
				// WaitProc before IconAppendProc sends the tap into IconAppendBase, which selects
				// the same base again and returns to material selection.
				int baseEquip = BaseEquip_;

				SelectReset();

				phase_  = ePhase.WaitProc;

				IconAppendProc( baseEquip );
				break;

			case 1:
				phase_  = ePhase.RareConfirmation;
				break;
			}

			// Cleared after either result so the next dialog phase can build its own.
			ConfirmationDialog_ = null;
		}
	}
	
	//-------------------------------------------------------------------------
	/**
	 */
	//-------------------------------------------------------------------------
	private void RareConfirmationProc() {
		if ( ConfirmationDialog_ == null ) {
			bool flag = false;
			// A dialog appears only when the material's rarity is 3 or more; otherwise the flow
			// goes straight on to the main confirmation.
			if ( EquipDataList_[MaterialEquip_].EquipInfo.rarity >= 3 ) {
				flag = true;
			}
			
			if ( flag ) {
				MessageManager mm = SystemManager.getMessageManager();
				string msg = mm.getMessage( EResourceMessage.START_AUTO, 373 );
				CommonDialog _dialog = new CommonDialog();
				ConfirmationDialog_ = _dialog.getMediator();
				string[] buttonXt = new string[]{
					mm.getMessage( EResourceMessage.START_AUTO, 251 ),
					mm.getMessage( EResourceMessage.START_AUTO, 250 ),
				};
				addObject( _dialog, string.Empty );
				ConfirmationDialog_.setupDialog( CommonDialog.Small, msg, false, false, buttonXt );
				ConfirmationDialog_.setToneDown( true );
				ConfirmationDialog_.setButtonType( 1, CommonDialog.ButtonType.ColorRed );
				ConfirmationDialog_.setBackButton( 0 );
			} else {
				phase_ = ePhase.Confirmation;
			}
		} else if ( ConfirmationDialog_.close ) {
			switch ( ConfirmationDialog_.result ) {
			case 0:
			default:
				// Cancelling selects the same base again, in the same way as in
				// EquipConfirmationProc.
				int baseEquip = BaseEquip_;

				SelectReset();

				phase_  = ePhase.WaitProc;

				IconAppendProc( baseEquip );
				break;

			case 1:
				phase_  = ePhase.Confirmation;
				break;
			}

			ConfirmationDialog_ = null;
		}
	}

	//-------------------------------------------------------------------------
	/**
	 */
	//-------------------------------------------------------------------------
	private void ConfirmationProc() {
		if ( ConfirmationDialog_ == null ) {
			MessageManager mm = SystemManager.getMessageManager();
			string Name = GameManager.getEquipName( EquipDataList_[BaseEquip_].EquipInfo.equipment_id );
			// Previewed result is base plus + material plus + 1, clamped to the cap; base 4 with
			// material 2 gives 7, and base 8 with material 5 gives 14, which shows as 10.
			int AfterPlus = EquipDataList_[BaseEquip_].EquipInfo.plus + EquipDataList_[MaterialEquip_].EquipInfo.plus + 1;
			// 強化上限値なら強化上限値で表示 
			if ( AfterPlus > COMPOSE_MAX ) {
				AfterPlus = COMPOSE_MAX;
			}
			
			// The message is formatted with the name, the current plus, the resulting plus and the
			// cost from GetNeedHawk.
			string msg = mm.getFormatMessage( EResourceMessage.START_AUTO, 371,
				new object[] { Name, EquipDataList_[BaseEquip_].EquipInfo.plus, AfterPlus, GetNeedHawk() } );

			CommonDialog _dialog = new CommonDialog();
			ConfirmationDialog_ = _dialog.getMediator();
			string[] buttonXt = new string[]{
				mm.getMessage( EResourceMessage.START_AUTO, 251 ),
				mm.getMessage( EResourceMessage.START_AUTO, 250 ),
			};
			addObject( _dialog, string.Empty );
			ConfirmationDialog_.setupDialog( CommonDialog.Small, msg, false, false, buttonXt );
			ConfirmationDialog_.setToneDown( true );
			ConfirmationDialog_.setButtonType( 1, CommonDialog.ButtonType.ColorRed );
			ConfirmationDialog_.setBackButton( 0 );
		} else if ( ConfirmationDialog_.close ) {
			switch ( ConfirmationDialog_.result ) {
			case 0:
			default:
				int baseEquip = BaseEquip_;

				SelectReset();

				phase_  = ePhase.WaitProc;

				IconAppendProc( baseEquip );

				break;

			case 1:
				phase_  = ePhase.ErrorCheck;
				break;
			}

			ConfirmationDialog_ = null;
		}
	}
	
	//-------------------------------------------------------------------------
	/**
	 */
	//-------------------------------------------------------------------------
	private void ErrorCheckProc() {
		// 消滅し松尾魔力が足りているかどうか 
		int NeedGrimore = GetNeedHawk();
		// Holding exactly the cost is enough; with 500 held and 500 needed the request goes ahead.
		if ( NetPlayerData_.hawk_sprit < NeedGrimore ) {
			// 足りなければエラー 
			phase_ = ePhase.Error;
		} else {
			// 足りていたらネットワークへ 
			phase_ = ePhase.NetInit;
		}
	}
	
	//-------------------------------------------------------------------------
	/**
	 */
	//-------------------------------------------------------------------------
	private void ErrorProc() {
		// A one-button dialog; whichever way it closes, the chain is cancelled and the base is
		// selected again.
		if ( ConfirmationDialog_ == null ) {
			MessageManager mm = SystemManager.getMessageManager();
			string msg = mm.getMessage( EResourceMessage.START_AUTO, 372 );
			CommonDialog _dialog = new CommonDialog();
			ConfirmationDialog_ = _dialog.getMediator();
			string[] buttonXt = new string[]{
				mm.getMessage( EResourceMessage.START_AUTO, 253 ),
			};
			addObject( _dialog, string.Empty );
			ConfirmationDialog_.setupDialog( CommonDialog.Small, msg, false, false, buttonXt );
			ConfirmationDialog_.setToneDown( true );
			ConfirmationDialog_.setButtonType( 0, CommonDialog.ButtonType.ColorRed );
			ConfirmationDialog_.setBackButton( 0 );
		} else if ( ConfirmationDialog_.close ) {
			// 必ず０ 
			int baseEquip = BaseEquip_;
			// The saved base index is selected again after the reset, in the same way as the
			// confirmation phases.
			SelectReset();

			phase_  = ePhase.WaitProc;

			IconAppendProc( baseEquip );
			
			ConfirmationDialog_ = null;
		}
	}

	//-------------------------------------------------------------------------
	/**
	 */
	//-------------------------------------------------------------------------
	private void NetInitProc() {
		// The request always carries one base and one material pair, identified by seq id.
		List<INetReqBases_plusEquipments.CEquipPlus> NetCompose_List = new List<INetReqBases_plusEquipments.CEquipPlus>();
		
		INetReqBases_plusEquipments.CEquipPlus NetCompose = new INetReqBases_plusEquipments.CEquipPlus();
		NetCompose.baseEquipSeqId = EquipDataList_[BaseEquip_].EquipInfo.equip_seq_id;
		NetCompose.materialEquipSeqId = EquipDataList_[MaterialEquip_].EquipInfo.equip_seq_id;
		NetCompose_List.Add(NetCompose);

		// ショートカットを保持する
		sendMessageScreen( screenMyPage.eReceiveMessage.BackupShortcut, new object[0] );
		// 一時ショートカット無効化を設定 
		sendMessageScreen( screenMyPage.eReceiveMessage.SetShortcutDisable, new object[0] );
		// 通信中演出を出す 
		GameManager.getScreenResident().getIndicator().setDisp( true );
		// Before this, shortcuts were backed up and disabled and the busy indicator was shown;
		// NetWaitProc restores both once the request ends. NetWaitProc polls this request object.
		NetSendComposeList_ = new INetReqBases_plusEquipments( NetCompose_List );
		
		// NetWaitProc checks isEnd on every frame until the request finishes.
		phase_ = ePhase.NetWait;
	}
	
	//-------------------------------------------------------------------------
	/**
	 */
	//-------------------------------------------------------------------------
	private void NetWaitProc() {
		// ネットワーク強化通信が終わるのを待つ 
		if ( NetSendComposeList_.isEnd() ) {
			// ショートカットを戻す 
			sendMessageScreen( screenMyPage.eReceiveMessage.RestoreShortcut, new object[0] );
			// 通信中演出を消す 
			GameManager.getScreenResident().getIndicator().setDisp( false );
			
			// エラーが来てたらリセットして戻る 
			if ( NetSendComposeList_.isError() || NetSendComposeList_.isCanceled() ) {
				// 失敗してるので戻る 
				SelectReset();

				// ベース武器が存在するかどうかで 
				if ( BaseEquipIcon_ != null ) {
					// 強化選択へ戻る 
					phase_ = ePhase.SelectMaterial;
				} else {
					// ベース選択状態へ戻る 
					phase_ = ePhase.WaitProc;
				}
				// On error or cancel, no local data is changed. SelectReset has just set
				// BaseEquipIcon_ to null, so this path returns to WaitProc.
				return;
			}

			// 魔力減算 
			UpdateHawk();
			
			// 強化リストを再生成 
			UpdateEquipList();

			// UpdateHawk ran before UpdateEquipList because GetNeedHawk reads the selected indexes
			// and plus values, which UpdateEquipList changes, resets and rebuilds.
			getManageGameObject( (int)EUiObject.Scroll_view_cra_commain ).GetComponent<UIScrollView>().UpdatePosition();
			
			// 演出開始 
			phase_ = ePhase.EffectInit;
		}
	}

	//-------------------------------------------------------------------------
	/**
	 */
	//-------------------------------------------------------------------------
	private void SelectReset() {
		// Clears the base index, every append mark and every filter, reapplies capped darkening,
		// pushes the list, and removes the base icon. BaseEquipIcon_ becomes null, which hides the
		// info panel on the next update().
		BaseEquip_ = -1;
		
		// Resetting every entry also removes the HalfBlack marks set by IconAppendBase.
		for( int no = 0; no < ListEquipData_.Length; ++no ) {
			ListEquipData_[no].append_ = DataList.eAppendType.None;
			ListEquipData_[no].filter_ = DataList.eFilter.None;
		}
		
		// 戻った際にステータス反映するためにも、効果一新する。 
		PlusMaxIcon();
		
		// PlusMaxIcon runs before this so that capped items stay dark after the reset.
		EqDataList_.SetDataList( ListEquipData_, COMPOSE_MAX );

		// ベースアイコンをリセット（リセットじゃないんだ・・・	
		BaseEquipIcon_.requestDead();
		sendMessageScreen( screenMyPage.eReceiveMessage.HelpMessage, new object[] {SystemManager.getMessageManager().getMessage( EResourceMessage.START_AUTO, 362 )} );
		
		// Callers use a null BaseEquipIcon_ as the sign that no base is selected.
		BaseEquipIcon_ = null;
	}
	
	//-------------------------------------------------------------------------
	/**
	 */
	//-------------------------------------------------------------------------
	private void UpdateHawk() {
		// 現在の魔力取得 
		int Hawk = NetPlayerData_.hawk_sprit;
		// 消費する魔力数取得 
		int NeedHawk = GetNeedHawk();
		
		// Subtracts the same cost that ErrorCheckProc checked, for example 1200 - 300 = 900.
		NetPlayerData_.hawk_sprit = Hawk - NeedHawk;
		// The parent screen receives the new value so its own display matches.
		sendMessageScreen( screenMyPage.eReceiveMessage.SetParameterHawk, new object[] { NetPlayerData_.hawk_sprit } );
	}

	//-------------------------------------------------------------------------
	/**
	 */
	//-------------------------------------------------------------------------
	protected INetReqMypages_getAsyncMypageData.CEquipPlusHawkSoul GetNeedHawkObject( int rarity ) {
		// Returns the first table whose rarity matches.
		foreach( INetReqMypages_getAsyncMypageData.CEquipPlusHawkSoul hawk in NeedHawk_ ) {
			if ( hawk.rarity != rarity )	continue;
			
			// If no table matches, the last table in the list is used.
			return hawk;
		}
		// ここまで来たらありえんので、大きい方が正しいっしょ、知らんけども
		return NeedHawk_[NeedHawk_.Count - 1];
	}
	
	//-------------------------------------------------------------------------
	/**
	 */
	//-------------------------------------------------------------------------
	private void UpdateEquipList() {
		// ベース武器取得 
		long BaseEquip = EquipDataList_[BaseEquip_].EquipInfo.equip_seq_id;
		
		// Levels gained are the material's plus + 1; base 8 with material 3 gives 4 levels and
		// plus 12, which is over 10 by 2, so the levels drop to 2 and plus becomes 10.
		int upNum = EquipDataList_[MaterialEquip_].EquipInfo.plus + 1;
		// The base record is changed in place before the list is rebuilt, so the rebuilt list
		// shows the new plus.
		EquipDataList_[BaseEquip_].EquipInfo.plus	= EquipDataList_[BaseEquip_].EquipInfo.plus + upNum;
		
		// ベース武器上昇値が最終地点越えてた場合は引く 
		if ( EquipDataList_[BaseEquip_].EquipInfo.plus > COMPOSE_MAX ) {
			// 越えた値を引く 
			upNum -= EquipDataList_[BaseEquip_].EquipInfo.plus - COMPOSE_MAX;
			
			// 強制的に合わせる 
			EquipDataList_[BaseEquip_].EquipInfo.plus = COMPOSE_MAX;
		}

		// 強化元を一覧から消す 
		foreach(KeyValuePair<long, INetReqMypages_getAsyncMypageData.SEquip> equip in NetEquipList_ )
		{
			// 強化元と違ったら飛ばす 
			if ( EquipDataList_[MaterialEquip_].EquipInfo.equip_seq_id != equip.Value.equip_seq_id ) {
				// Finds the material's dictionary entry by seq id.
				continue;
			}
			
			// 同じやつだったので消す 
			NetEquipList_.Remove(equip.Key);
			// The consumed material is also cleared from every party deck slot.
			removeEquipPartyDeck( equip.Key );
			// Leaving the loop right after Remove stops the dictionary enumerator from being
			// advanced after it was changed.
			break;
		}
		
		// 強化ベースの余剰値があったら引く 
		for ( int cnt = 0; cnt < upNum; ++cnt ) {
			// Once per gained level, the first element of each non-null per-level stat list is
			// removed, so with 2 levels every list loses its first two entries.
			INetReqMypages_getAsyncMypageData.SEquip baseEquip = EquipDataList_[BaseEquip_].EquipInfo;
			
			// ステータスプラス、一個ずれる 
			if ( baseEquip.hp_up_params != null ) {
				// The four base stat lists and the four in sacred are each handled separately and
				// skipped when null.
				baseEquip.hp_up_params.RemoveAt(0);
			}
			
			if ( baseEquip.atk_up_params != null ) {
				baseEquip.atk_up_params.RemoveAt(0);
			}
			
			if ( baseEquip.def_up_params != null ) {
				baseEquip.def_up_params.RemoveAt(0);
			}
			
			if ( baseEquip.rec_up_params != null ) {
				baseEquip.rec_up_params.RemoveAt(0);
			}
			
			if ( baseEquip.sacred != null ) {
				// レアリティプラスステータスも引く 
				if ( baseEquip.sacred.hp_up_params != null ) {
					baseEquip.sacred.hp_up_params.RemoveAt(0);
				}

				if ( baseEquip.sacred.atk_up_params != null ) {
					baseEquip.sacred.atk_up_params.RemoveAt(0);
				}

				if ( baseEquip.sacred.def_up_params != null ) {
					baseEquip.sacred.def_up_params.RemoveAt(0);
				}

				if ( baseEquip.sacred.rec_up_params != null ) {
					baseEquip.sacred.rec_up_params.RemoveAt(0);
				}
			}
		}
		
		// リセット 
		SelectReset();

		// 再構築してもらう 
		CreateEquipDataList();
		// After the reset the list is rebuilt and sorted again, so the base's index may have
		// moved.
		CreateEquipIcon();

		// 強化ベース番号を再取得して強化ベース選択状態にさせる 
		for ( int cnt = 0; cnt < EquipDataList_.Count; ++cnt ) {
			// ＳｅｑＩＤが違ければ飛ばす 
			if ( EquipDataList_[cnt].EquipInfo.equip_seq_id != BaseEquip ) {
				// The base is found by the seq id saved at the start rather than by its old index.
				continue;
			}
			
			// プラスレベルが超えてたら飛ばす 
			if ( EquipDataList_[cnt].EquipInfo.plus >= COMPOSE_MAX ) {
				// A base that reached the cap is not selected again, so no base icon remains and
				// EffectWait returns to WaitProc.
				continue;
			}
			
			// Selects the base again at its new index, which sets phase_ to SelectMaterial and
			// queues the panel refresh.
			IconAppendBase( cnt );
			break;
		}
	}
	
	//-------------------------------------------------------------------------
	/**
	 */
	//-------------------------------------------------------------------------
	private void SetBaseIcon( int no ) {
		// A new icon is parented under the BaseIcon object and sized and layered to match its
		// widget. SelectReset later asks it to die.
		GameObject selfObject = getManageGameObject( (int)EUiObject.BaseIcon );
		UIWidget selfWidget = selfObject.GetComponent<UIWidget>();
		
		UnitIcon newIcon = new UnitIcon();
		newIcon.parentObject = selfObject;
		addObject(newIcon, string.Empty);
		
		// Data comes from BaseEquip_, not from no; IconAppendBase sets BaseEquip_ to no just
		// before calling here.
		int image_no = EquipDataList_[BaseEquip_].EquipInfo.image_no;
		ushort Rarity = EquipDataList_[BaseEquip_].EquipInfo.rarity;
		
		// テクスチャ設定 
		newIcon.SetTexture( GetIconImageId( image_no ) );
		// Width and height come from the widget, and depth is the same as the widget's.
		newIcon.setScale( new Vector3( selfWidget.width, selfWidget.height, 1f ) );
		newIcon.setDepthVal( selfWidget.depth );
		newIcon.SetAppend( DataList.eAppendType.None );
		
		// 装備Ｌｖ 
		string Level = ( EquipDataList_[BaseEquip_].EquipInfo.plus == 0 ) ? string.Empty : SystemManager.getMessageManager().getFormatMessage( EResourceMessage.SYSTEM, 87, new object[]{ EquipDataList_[BaseEquip_].EquipInfo.plus.ToString() } );
		newIcon.SetUpperText( Level );
		
		// 未使用。要求が来たらリソースに描き込みできたはず (恐らく、一緒にしなくてはならないためレイヤー調整が必要 
		newIcon.SetUnderText( string.Empty );
		newIcon.SetUpperTextCount( 0 );
		newIcon.SetUnderTextCount( 0 );
		
		// アイコンのレアリティ要素を合わせる 
		
		newIcon.SetRarity( Rarity );
		newIcon.SetAppend( DataList.eAppendType.None );
		newIcon.SetCategory( DataList.eCategory.Equip, false );
		
		// The callback data is the list index as a uint, the same form that messageCallback reads
		// from args[0].
		newIcon.SetTapCallback( new object[]{ (uint)no } );
		
		// The next update() fills in the name, descriptions and copy count once.
		BaseEquipIcon_ = newIcon;
		// 次のアップデートにて効果反映させてやんよ 
		UpdateBaseInfo_ = true;
	}

	//-------------------------------------------------------------------------
	/**
	 */
	//-------------------------------------------------------------------------
	private uint GetIconImageId( int image_no ) {
		// Builds the download resource name for the equipment image number.
		string ResourceName = GameManager.getDownLoadResourceName( GameManager.eDownLoadResourceType.UI_EquipPng, image_no);

		// Returns the cache id of the requested texture, which SetTexture receives.
		return ResourceManager.requestLoadCache( ResourceName, EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE, false );
	}

	//-------------------------------------------------------------------------
	/**
	 */
	//-------------------------------------------------------------------------
	private int GetNeedHawk() {
		// The base's rarity picks the cost table.
		int Rarity = EquipDataList_[BaseEquip_].EquipInfo.rarity;
		INetReqMypages_getAsyncMypageData.CEquipPlusHawkSoul Work = GetNeedHawkObject(Rarity);
		
		// 魔力消費の取得 
		int MyLevel = EquipDataList_[BaseEquip_].EquipInfo.plus + EquipDataList_[MaterialEquip_].EquipInfo.plus;
		
		// 超えてたら
		if ( MyLevel >= Work.hawk_soul.Count ) {
			// The table index is base plus + material plus, clamped to the last entry; with 10
			// entries, 6 + 5 = 11 gives index 9.
			MyLevel = Work.hawk_soul.Count - 1;
		}
		// 消費魔力
		return Work.hawk_soul[MyLevel];
	}
	
	//-------------------------------------------------------------------------
	/**
	 */
	//-------------------------------------------------------------------------
	private void ComposeEffect() {
		// Any leftover effect object is deleted first so only one exists.
		if ( effectObjectId_ != 0 ) {
			// これは本来不要なはず 例外に備えて残しています 
			SystemManager.getEffectManager().Delete( effectObjectId_ );
			effectObjectId_ = 0;
		}

		createEffect();
		
		// ベースの座標取得 
		Vector3 locate = getManageGameObject( (int)EUiObject.BaseIcon ).transform.localPosition;
		// The position is the base icon's local position plus its parent's local position.
		locate += getManageGameObject( (int)EUiObject.BaseIcon ).transform.parent.localPosition;
		
		// 座標設定 
		setPositionEffect( locate.x, locate.y );
		// Playing starts once the position is set, followed by the sound.
		playEffect();

		GameManager.playSe(GameManager.eSeType.SeType_MakeEquip);
	}
	
	//-------------------------------------------------------------------------
	/**
	 */
	//-------------------------------------------------------------------------
	private bool isComposeEffect() {
		// 今回は終了する姿は出てこない 
		return false;
	}
	
	//-------------------------------------------------------------------------
	/**
	 */
	//-------------------------------------------------------------------------
	private void ComposeEffectEnd() {
		// 停止する 
		stopEffect();
	}

	//-------------------------------------------------------------------------
	/**
	 */
	//-------------------------------------------------------------------------
	public void loadEffect() {
		// The resource is loaded here, and isLoadedEffect polls it during the Load step.
		SystemManager.getEffectManager().Load( EEffectResource.EffectEquipCreate );
		// isLoadedEffect and releaseEffect cast this stored value back to EEffectResource, so it
		// must stay consistent with the resource loaded above.
		effectResourceId_ = 3;
	}
	
	//-------------------------------------------------------------------------
	/**
	 */
	//-------------------------------------------------------------------------
	public bool isLoadedEffect() {
		// Returns true only once the effect manager reports the resource loaded.
		if ( !SystemManager.getEffectManager().isLoaded( (EEffectResource)effectResourceId_ ) )	return false;

		return true;
	}
	
	//-------------------------------------------------------------------------
	/**
	 */
	//-------------------------------------------------------------------------
	private void releaseEffect( bool isResource = false ) {
		// The effect object is always deleted and its id reset to 0.
		SystemManager.getEffectManager().Delete( effectObjectId_ );
		effectObjectId_ = 0;
		// The resource itself is closed only when asked; release() passes true.
		if ( isResource ) {
			SystemManager.getEffectManager().Close( (EEffectResource)effectResourceId_ );
			effectResourceId_ = 0;
		}
	}

	//-------------------------------------------------------------------------
	/**
	 */
	//-------------------------------------------------------------------------
	private void createEffect() {
		// Fixed effect index passed to Create.
		int index = 19;
		
		if ( index != 0 ) {
			// The effect is parented under the "Effect" child of the loaded "MyPage3dRoot" object.
			GameObject rootObject = ResourceManager.getLoadedGameObject( "MyPage3dRoot" );
			// Play, stop, position and delete all use the stored object id.
			effectObjectId_ = SystemManager.getEffectManager().Create( EEffectResource.EffectEquipCreate, index, Utility.getGameObject( rootObject, "Effect" ) );
		}
	}

	//-------------------------------------------------------------------------
	/**
	 */
	//-------------------------------------------------------------------------
	private void playEffect() {
		SystemManager.getEffectManager().Play( effectObjectId_ );
	}

	//-------------------------------------------------------------------------
	/**
	 */
	//-------------------------------------------------------------------------
	private void stopEffect() {
		SystemManager.getEffectManager().Stop( effectObjectId_ );
	}

	//-------------------------------------------------------------------------
	/**
	 */
	//-------------------------------------------------------------------------
	private void setPositionEffect( float x, float y ) {
		// z is fixed at 1; only x and y follow the base icon.
		SystemManager.getEffectManager().setPosition( effectObjectId_, new Vector3( x, y, 1.0f ) );
	}


	//-------------------------------------------------------------------------
	/**
	 */
	//-------------------------------------------------------------------------
	private bool isUseEquip( long equip_seq_id ) {
		// A missing deck list, or the -1 value that removeEquipPartyDeck writes into cleared
		// slots, is never counted as in use.
		if ( partyDeckList_ == null )	return false;
		if ( equip_seq_id == -1 )		return false;

		// Returns true on the first slot in any deck or party that holds the seq id.
		foreach ( INetReqMypages_getSyncMypageData.SPartyDeck partyDeck in partyDeckList_ ) {
			foreach ( INetReqMypages_getSyncMypageData.SParty party in partyDeck.partyList ) {
				for ( int no = 0; no < party.equip_seq_id.Length ; ++no ) {
					if ( party.equip_seq_id[no] != equip_seq_id )	continue;
					return true;
				}
			}
		}

		return false;
	}
	
	//-------------------------------------------------------------------------
	/** 使用中ぶき装備リストから削除する 
	 */
	//-------------------------------------------------------------------------
	private void removeEquipPartyDeck( long equip_seq_id ) {
		// Does nothing when there are no decks or the id is -1.
		if ( partyDeckList_ == null )	return;
		if ( equip_seq_id == -1 )		return;
		
		foreach ( INetReqMypages_getSyncMypageData.SPartyDeck partyDeck in partyDeckList_ ) {
			foreach ( INetReqMypages_getSyncMypageData.SParty party in partyDeck.partyList ) {
				for ( int no = 0; no < party.equip_seq_id.Length ; ++no ) {
					if ( party.equip_seq_id[no] != equip_seq_id )	continue;
					// Every matching slot is set to -1 without stopping early, so all decks and
					// parties drop the consumed item.
					party.equip_seq_id[no] = -1;
				}
			}
		}
	}
}
