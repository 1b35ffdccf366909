/*
 * Shows the owned equipment as a scrolling icon grid, dims the items that cannot evolve, and opens
 * a confirm object for the tapped one. initialize gets the equipment data from the screen by
 * message. update then runs a step machine: it builds the list, waits for resources, plays the in
 * animation, waits for input, and then either hosts the confirm object or plays the out animation
 * and returns to the Craftsman category. The button and icon callbacks only store the choice in
 * selectButton_, selectEquipNum_ or forceClose_, and update acts on it in the Select step. A Close
 * message sets forceClose_, which leads to End with the out animation from Select and without it
 * from the confirm step.
 */
using UnityEngine;
using System.Collections.Generic;
using static EquipSort;

public class objectPubEquipmentEvolutionList : Base2DObject
{
	#region Const

	private readonly static Vector2 SCROLL_VIEW_LEFT_TOP = new Vector2(-280.0f, 20.0f);
	/// <summary>
	/// Derived from the scroll view's top: 20 - 72 gives -52, the Y where the list starts.
	/// </summary>
	private readonly static float START_OFFSET_Y = SCROLL_VIEW_LEFT_TOP.y - 72.0f;
	/// <summary>
	/// Spans X -320..320 and Y -400..400; createIconList stretches its bottom edge by the screen
	/// height scale before using it.
	/// </summary>
	private readonly static Rect SCROLL_VIEW_USE_RECT = new Rect( -320.0f, -400.0f, 640.0f, 800.0f );
	private readonly static Vector2 SCROLL_VIEW_POS = new Vector2( 0.0f, 0.0f);

	private const float ICON_SIZE = 96.0f;

	private const int NUM_ICON_COLUMN = 5;
	/// <summary>
	/// The scrollbar is shown only when there are more than this many items: 20 items hide it, 21
	/// show it.
	/// </summary>
	private const int SCROLL_ACTIVE_NUM = 20;

	/// <summary>
	/// Put in front of the owned count when it exceeds the maximum, so that 105 of 100 is shown as
	/// "[ff0000]105".
	/// </summary>
	public const string EQUIP_OVER_COLOR = "[ff0000]";

	/// <summary>
	/// Value of unit_seq_id for equipment not attached to a unit; isEquiped treats any value above
	/// it as attached.
	/// </summary>
	public const long NO_UNIT_SEQ_ID = -1; 

	#endregion // end Const
    
	#region eLocal

	private enum eButtonLocalId : int
	{
		None = 0,

		/// <summary>
		/// Must equal the local ID that the Pub back button sends, because sendButtonMessage casts
		/// the incoming local ID to this enum.
		/// </summary>
		Back = 23,
	}
	
	#endregion // end eLocal
    
	#region field

	/// <summary>
	/// Indexed by eUiObject through setupManageObjects, so the order must match the enum exactly:
	/// 20 names for 20 values, from Main at index 0 to TextCock at 19.
	/// </summary>
	private static readonly string[] szUiObjectName = new string[]
	{
		"UI_14_craftsman_list",
		"title_cra_list",
		"main_cra_list",
			"scroll_view_cra_listmain",
			"scroll_view_hit_cra_lm",
			"scroll_cra_lm",
			"scroll_bg_cra_lm",
			"scroll_biock_cra_lm",
			"have_equip_lm",
		
		"UI_14_craftsman_fade",
		"UI_14_craftsman_details",
		"main_cra_details",
			"icn_cra_dm00",
			"txt_cra_dm00",
			"txt_cra_dm01",
			"txt_cra_dm02",
			"txt_cra_listtitle00",
			"txt_equip_lm01",
			"txt_equip_lm02",
			"have_cook_lm",
	};

	// ボタン入力.
	private eButtonLocalId selectButton_ = eButtonLocalId.None;

	// ステップ.
	private eStep step_ = eStep.LoadInit;

	// スクロールビュー.
	private UIScrollView uiScrollView_;

	// 作成オブジェクトID.
	private uint objectEquipMakeId_ = 0;

	// データ.
	private equipmentEvolutionData evolveData_;

	// リスト.
	private DataList dataList_ = null;

	// 装備アイコンリスト.
	private UnitIconList equipIconList_;
	
	// 選択装備番号.
	private int selectEquipNum_;

	// 一時リスト.
	private Dictionary<long, DataListTemp> dataListTmp_;
    
	// 強制終了フラグ.
	private bool forceClose_ = false;

	#endregion // end field

	#region property

	// 装備リスト.
	private List<DataResource> equipDataList
	{
		// Each property reads evolveData_ again on every access, so each one is only valid after
		// initialize has fetched the data.
		get{ return evolveData_.GetEquipList(); }
	}

	// 装備数.
	private int equipNum
	{
		get{ return evolveData_.GetEquipNum(); }
	}
	
	// 装備数最大.
	private int equipMax
	{
		get{ return evolveData_.GetEquipMax(); }
	}

	#endregion // end property

	#region initialize

	// 初期化.
	public override void initialize()
	{
		// 基底呼び出し.
		base.initialize();
        
		// メッセージ設定.
		sendMessageScreen( screenMyPage.eReceiveMessage.HelpMessage,
		   new object[]{	getMessage(mypageMessage.ELabels.PUB_EQUIP_EVOLUTION_SELECT_TITLE), } );

		// 管理オブジェクトの読み込み.
		setupManageObjects( szUiObjectName );
        // setupManageObjects must run before this call, because every getManageGameObject and
        // setManageObjectVisible call depends on the names it loads.
        setManageObjectVisible( (int)eUiObject.Main, true );
		setManageObjectVisible( (int)eUiObject.Fade, false );
		setManageObjectVisible( (int)eUiObject.Descripsion, false );
		setManageObjectVisible( (int)eUiObject.TextCock, false );
        
		// 強化データを設定.
		evolveData_ = sendMessageScreen( screenMyPage.eReceiveMessage.GetEquipmentEvolutionData, new object[]{ } ) as equipmentEvolutionData;

		// Stopped here so that the panels stay idle until InInit plays the in clips;
		// isEndAnimation watches these same two objects.
		getManageGameObject((int)eUiObject.AnimPlate).animation.Stop();
		getManageGameObject((int)eUiObject.AnimParts).animation.Stop();

		// 装備数 / 装備最大数.
		getManageGameObject((int)eUiObject.TextEquipNum).GetComponent<UILabel>().text = ((equipNum > equipMax)? EQUIP_OVER_COLOR + equipNum : string.Empty + equipNum);
		getManageGameObject((int)eUiObject.TextEquipMax).GetComponent<UILabel>().text = string.Empty + equipMax;
		// テキスト.
		getManageGameObject((int)eUiObject.TextTitle).GetComponent<UILabel>().text = getMessage(mypageMessage.ELabels.PUB_EQUIP_EVOLUTION_SELECT_TITLE);
		// 背景表示.
		setManageObjectVisible((int)eUiObject.EquipNum, true);
        
		// アイコンリストの場所を調整.
		getManageGameObject((int)eUiObject.ScrollViewHit).GetComponent<UIWidget>().pivot = UIWidget.Pivot.Center;
		// The scroll view's pivots and position are set here once; InInit and SelectInit reset its
		// position again each time the list reappears.
		GameObject scrollObj = getManageGameObject((int)eUiObject.ScrollView);
		uiScrollView_ = scrollObj.GetComponent<UIScrollView>();
		uiScrollView_.dragEffect = UIScrollView.DragEffect.Momentum;
		uiScrollView_.ResetPosition();
		getManageGameObject((int)eUiObject.ScrollBarBg).GetComponent<UIWidget>().pivot = UIWidget.Pivot.Center;
		getManageGameObject((int)eUiObject.ScrollBarBlock).GetComponent<UIWidget>().pivot = UIWidget.Pivot.Center;
        
		// ユニットアイコンリスト生成.
		equipIconList_ = new UnitIconList();
		// The icon list is created once for the object's lifetime; createIconList later only calls
		// Setup on it again with a new DataList.
		this.addObject( equipIconList_, "UI_00" );

		// These reset last so that a reused object always starts from LoadInit with no pending
		// button or selection.
		selectButton_ = eButtonLocalId.None;
		step_ = eStep.LoadInit;
		forceClose_ = false;
		selectEquipNum_ = -1;
	}

	#endregion // end initialize

	#region update

	// 処理.
	public override void update()
	{
		// Runs once per frame; each waiting step breaks without changing step_, so the step is
		// checked again on the next frame.
		switch( step_ )
		{
		case eStep.LoadInit:
			// データ構築.
			setupDataList();
			createIconList();

			step_ = eStep.Load;
			break;
		// IsResourceLoaded is read on the DataList that LoadInit has just built, so LoadInit must
		// always come before this step.
		case eStep.Load:
			// リソース読み込み待ち.
			if( dataList_.IsResourceLoaded() == false)
			{
				break;
			}

			step_ = eStep.InInit;
			break;
		case eStep.InInit:
			// イン.
			playInAnimation();
            // 操作可能にする.
            setActiveFlag(true);
            // スクロールビューを初期にもどす.
            uiScrollView_.ResetPosition();

            // スクロールバーの表示.
            if (equipDataList.Count > SCROLL_ACTIVE_NUM)
            {
                // Shown for more than SCROLL_ACTIVE_NUM items; with 20 or fewer the bar is kept
                // but made transparent.
                uiScrollView_.verticalScrollBar.alpha = 1.0f;
            }
            else
            {
                uiScrollView_.verticalScrollBar.alpha = 0.0f;
            }
            
            // スクロールバーの再表示.
            uiScrollView_.UpdateScrollbars();

			step_ = eStep.In;
			break;
		case eStep.In:
			// アニメ終了待ち.
			if( isEndAnimation() == false )
			{
				break;
			}

			// 選択初期化.
			selectInit();

			step_ = eStep.SelectInit;
			break;
        case eStep.SelectInit:
            // Clearing the selection here is what stops the confirm object from opening again when
            // the flow comes back from MakeEquip.
            selectEquipNum_ = -1;
            // Sent again on every return to selection, since the shortcut is enabled once per
            // message.
            sendMessageScreen(screenMyPage.eReceiveMessage.SetOnceShortcutEnable, new object[] { screenMyPage.eShortcut.Pub });

            // スクロールバーの再表示.
            uiScrollView_.UpdateScrollbars();
            step_ = eStep.Select;
            break;
		case eStep.Select:
			// スクロールフラグOFF.
			if( dataList_ != null )
			{
				// Resets the list's scroll position on every frame of the Select step.
				dataList_.SetScrollPos( Vector2.zero );
			}

			// Checked before the selection, so a pending Close wins over a tap made in the same
			// frame.
			if( forceClose_ == true )
			{
				// 強制終了.
				step_ = eStep.OutInit;
				break;
			}

			if( isEquipSelect() == true )
			{
				// 装備選択.
				step_ = eStep.MakeEquipInit;
				break;
			}
            else if (selectButton_ == eButtonLocalId.None)
            {
                // With no button pending the step stays in Select; a recorded Back moves to
                // OutInit and is then cleared below.
                break;
            }
            else if(selectButton_ == eButtonLocalId.Back)
			{
				// 戻る.
				step_ = eStep.OutInit;
			}
			selectButton_ = eButtonLocalId.None;
			break;
		case eStep.MakeEquipInit:
			// 装備選択.
			setManageObjectVisible((int)eUiObject.Main, false);
			// 作成画面生成.
			makeEquipInit();
			// makeEquipInit has already stored the confirm object's ID, which MakeEquip uses to
			// poll it.
			step_ = eStep.MakeEquip; 
			break;
		case eStep.MakeEquip:
			// 操作可能状態.
			if(forceClose_ == true)
			{
				// 強制終了.
				makeEquipEnd();
				// A forced close tears down the confirm object and goes straight to End, skipping
				// the out animation.
				step_ = eStep.End;
				break;
			}

			// Polls the confirm object; the cast to bool expects it to answer IsClose with a
			// boolean.
			if( (bool)sendMessageObject( objectEquipMakeId_, (object)screenPub.eSendMessage.IsClose, null) == false )
			{
				break;
			}
			// makeEquipEnd may rebuild the list before Main is shown again.
			makeEquipEnd();

			selectButton_ = eButtonLocalId.None;
			setManageObjectVisible((int)eUiObject.Main, true);
			sendMessageScreen( screenMyPage.eReceiveMessage.HelpMessage,
		   		new object[]{	getMessage(mypageMessage.ELabels.PUB_EQUIP_EVOLUTION_SELECT_TITLE), } );
			step_ = eStep.SelectInit;
			break;
		case eStep.OutInit:
			// アウト.
			playOutAnimation();

			step_ = eStep.Out;
			break;
		case eStep.Out:
			// アニメ終了待ち.
			if( isEndAnimation() == false )
			{
				break;
			}

			// A forced close ends without asking for a category change; a normal Back makes the
			// screen show the Craftsman category.
			if( forceClose_ == true)
			{
				step_ = eStep.End;
			}
			else
			{
				// カテゴリ変更.
				sendMessageScreen( screenPub.eReceiveMessage.ChangeCategory,
			     	new object[]{ screenPub.eCategory.Craftsman } );

				step_ = eStep.End;
			}
			break;
		case eStep.End:
			break;
		}
	}

	// 選択初期化.
	private void selectInit()
	{
		uiScrollView_.ResetPosition();
		uiScrollView_.UpdateScrollbars();
	}

	// データリストの初期化.
	private void setupDataList()
	{
		// 一次データの情報を詰める.
		dataListTmp_ = new Dictionary<long, DataListTemp>(equipDataList.Count);
		foreach(EquipSort.DataResource data in equipDataList)
		{
			dataListTmp_[data.EquipInfo.equip_seq_id] = new DataListTemp( data.EquipInfo, DataList.eFilter.None, 0, getIconUpperTextType(data.EquipInfo), getIconUnderTextType(data.EquipInfo));
			// Writes the icon name into the first under-text slot, which getIconUnderTextType
			// fills with None.
			dataListTmp_[data.EquipInfo.equip_seq_id].underText_[0] = GameManager.getEquipIconName(data.EquipInfo.equipment_id);
		}
	}

	// リストを生成.
	private void createIconList()
	{
		// データリストを作成.
		DataListTemp[] data = new DataListTemp[equipDataList.Count];
		{
			for( int num = 0; num < equipDataList.Count; ++num )
			{
				// Looks each item up by its sequence ID, so setupDataList must have run on the
				// same equipment list first.
				data[ num ] = dataListTmp_[equipDataList[num].EquipInfo.equip_seq_id];
			}

			if( dataList_ != null )
			{
				// 前回のリストを開放.
				dataList_.AllRelease( true );
			}
			dataList_ = new DataList();
			Rect scrollViewRect = SCROLL_VIEW_USE_RECT;
			// yMax stays at 400 and yMin moves down by the screen height scale: with a scale of
			// 100, yMin goes from -400 to -500.
			scrollViewRect.yMin = scrollViewRect.yMax - (SCROLL_VIEW_USE_RECT.height + SystemManager.GetScreenHeightScaleSize());
			dataList_.SetupInfoSummary( getManageGameObject((int)eUiObject.ScrollView), START_OFFSET_Y, scrollViewRect, true );
			dataList_.SetDataList( data, 10 );
			// コライダーと、スクロールビューをリストからオブジェクトにセットする.
			dataList_.SetScrollViewAndCollider( getManageGameObject((int)eUiObject.ScrollView), getManageGameObject((int)eUiObject.ScrollViewHit), SCROLL_VIEW_POS, (int)eUiObject.ScrollBarBlock );
		}

		// 進化できない装備にフィルターをかける.
		for( int num = 0; num < equipDataList.Count; ++num )
		{
			// Filters are set by list position, which matches the order in which data was filled
			// above.
			if( evolveData_.GetEquipList(num).isEvolve == false )
			{
				dataList_.ChangeFilter( num, DataList.eFilter.HalfBlackTap );
			}
		}

		equipIconList_.setParent( getManageGameObject((int)eUiObject.ScrollView) );
		equipIconList_.Setup( dataList_, new Vector2( ICON_SIZE, ICON_SIZE ) );
		equipIconList_.SetupInput( true, false );
	}
	
	// 説明が終了したか.
	private bool isDescripsionEnd()
	{
		if(forceClose_ == true)
		{
			// 強制終了.
			return true;
		}

		if(selectButton_ != eButtonLocalId.None)
		{
			// メニュー終了してない.
			return true;
		}

		return false;
	}

	// 装備アイコン生成.
	private UnitIcon createEquipIcon( GameObject parent, uint resourceId, string strPlus, int rarity )
	{
		UIWidget widget = parent.GetComponent<UIWidget>();
		UnitIcon icon = new UnitIcon();
		icon.parentObject = parent;
		this.addObject(icon, string.Empty);

		icon.SetTexture( resourceId );
		icon.SetCategory( DataList.eCategory.Equip, false );
		icon.SetAppend( DataList.eAppendType.None );
		icon.SetFilter( DataList.eFilter.None );
		icon.SetMark( DataList.eMarkType.None );
		icon.SetUpperText( strPlus );
		icon.SetRarity( rarity );
		icon.SetUnderText( string.Empty );
		icon.SetNewText( string.Empty );
		icon.setScale( new Vector3( widget.width, widget.height, 1.0f ) );
		icon.setDepthVal( widget.depth );

		return icon;
	}
	
	// 装備装着済み.
	private bool isEquiped(INetReqMypages_getAsyncMypageData.SEquip equip)
	{
		// 未装着の場合、unit_seq_idに-1が入る.
		if(equip.unit_seq_id > NO_UNIT_SEQ_ID)
		{
			return true;
		}
		return false;
	}
    
	// アイコンのタイプ生成.
	private DataListTemp.eTextType[] getIconUpperTextType(INetReqMypages_getAsyncMypageData.SEquip equip)
	{
		List<DataListTemp.eTextType> upperText = new List<DataListTemp.eTextType>();
        
		// NEWを設定.
		if(equip.is_new == 1)
		{
			upperText.Add(DataListTemp.eTextType.New);
		}
        
		// ＋を設定.
		if(equip.plus > 0)
		{
			upperText.Add(DataListTemp.eTextType.Level);
		}
        
		// 何もなかったら「NONE」を追加.
		if(upperText.Count == 0)
		{
			upperText.Add(DataListTemp.eTextType.None);
		}
        
		return upperText.ToArray();
	}
    
	// アイコンのタイプ生成.
	private DataListTemp.eTextType[] getIconUnderTextType(INetReqMypages_getAsyncMypageData.SEquip equip)
	{
		List<DataListTemp.eTextType> underText = new List<DataListTemp.eTextType>();
		// 何もなかったら「NONE」を追加.
		if(underText.Count == 0)
		{
			underText.Add(DataListTemp.eTextType.None);
		}
		return underText.ToArray();
        
        
	}

	// 装備選択中か.
	private bool isEquipSelect()
	{
		if( (-1) < selectEquipNum_ )
		{
			return true;
		}
		return false;
	}

	// インアニメーション.
	private void playInAnimation()
	{
		// 板アニメーション.
		getManageGameObject((int)eUiObject.AnimPlate).animation.Play( "ui_13_bh_title_in" );

		// パーツアニメーション.
		getManageGameObject((int)eUiObject.AnimParts).animation.Play( "ui_13_bh_parts_in" );
	}

	// アウトアニメーション.
	private void playOutAnimation()
	{
		// 板アニメーション.
		getManageGameObject((int)eUiObject.AnimPlate).animation.Play( "ui_13_bh_title_out" );

		// パーツアニメーション.
		getManageGameObject((int)eUiObject.AnimParts).animation.Play( "ui_13_bh_parts_out" );
	}
    
	// アニメーション終了待ち.
	private bool isEndAnimation()
	{
		if( getManageGameObject((int)eUiObject.AnimPlate).animation.isPlaying == true )
		{
			return false;
		}

		if( getManageGameObject((int)eUiObject.AnimParts).animation.isPlaying == true )
		{
			return false;
		}

		return true;
	}

	// メッセージ取得.
	private string getMessage(mypageMessage.ELabels label)
	{
		// Labels from mypageMessage are read from the START_AUTO message resource, and
		// systemMessage labels from the SYSTEM resource.
		return SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, (int)label);
	}
	private string getFormatMessage(mypageMessage.ELabels label, params object[] args)
	{
		return SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, (int)label, args);
	}
	private string getFormatMessage(systemMessage.ELabels label, params object[] args)
	{
		return SystemManager.getMessageManager().getFormatMessage(EResourceMessage.SYSTEM, (int)label, args);
	}

	// 画面エディタ項目取得.
	private string getEquipmentName(ulong equipId)
	{
		return GameManager.getEquipName(equipId);
	}
	
	// 画面エディタ項目取得.
	private string getEquipmentDescription(ulong equipId)
	{
		return GameManager.getEquipDescription(equipId);
	}
	
	// 画面エディタ項目取得.
	private string getEquipmentDescription2(ulong equipId)
	{
		return GameManager.getEquipSacredDescription(equipId);
	}

	#endregion // end update

	#region UI (callback)

	// ボタン通知.
	public override bool sendButtonMessage(InputReceiveParam pParam)
	{
		// Back is accepted only in the Select step; at any other step the input goes to the base
		// class.
		if( step_ == eStep.Select )
		{
			if( pParam.iId_ == (int)eButtonUniqueId.Pub )
			{
				switch( (eButtonLocalId)pParam.iLocalId_ )
				{
				case eButtonLocalId.Back:
					// ボタンIDをセーブ.
					selectButton_ = eButtonLocalId.Back;
					GameManager.playSe( GameManager.eSeType.SeType_Cancel );
					return true;
				}
			}
			else if( pParam.iId_ == (int)eButtonUniqueId.System )
			{
				// The system back button counts as the same Back as the screen's own button.
				switch( (eButtonSystemLocalId)pParam.iLocalId_ )
				{
				case eButtonSystemLocalId.Back:
					// ボタンIDをセーブ.
					selectButton_ = eButtonLocalId.Back;
					GameManager.playSe( GameManager.eSeType.SeType_Cancel );
					return true;
				}
			}
		}
		
		return base.sendButtonMessage( pParam );
	}
	
	// コールバック.
	public override object messageCallback( object message, object[] args )
	{
		if( message is UnitIcon.eMessage )
		{
			switch( (UnitIcon.eMessage)message )
			{
			case UnitIcon.eMessage.OnTap:
				// セットした時と同じ引数.
				if( Utility.typeCheck( args, new System.Type[]{ typeof(uint) } ) == false )
				{
					DebugLog.PrintError( "argument error", DebugLog.Category.ALL);
					break;
				}
				uint tap_id = (uint)args[0];
				{
					DebugLog.Print( "OnTap ID(" + tap_id + ")", DebugLog.Category.ALL);
					// Taps outside the Select step are ignored, so a tap during the animations or
					// while the confirm object is open selects nothing.
					if( step_ == eStep.Select )
					{
						selectEquipNum_ = (int)tap_id;
                        GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
					}
				}
				return null;
			case UnitIcon.eMessage.OnLongPress:
				// セットした時と同じ引数.
				if( Utility.typeCheck( args, new System.Type[]{ typeof(uint) } ) == false )
				{
					DebugLog.PrintError( "argument error", DebugLog.Category.ALL);
					break;
				}
				uint long_id = (uint)args[0];
				{
					// A long press only logs the ID and plays a sound; it changes no state.
					DebugLog.Print( "OnLongPress ID(" + long_id + ")", DebugLog.Category.ALL);
					{
                        GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
					}
				}
				return null;
			}
		}
		
		if( message is screenPub.eSendMessage )
		{
			switch( (screenPub.eSendMessage)message )
			{
			// 画面終了通知.
			case screenPub.eSendMessage.Close:
				// Only sets the flag; update carries out the close at its next Select, MakeEquip
				// or Out step.
				forceClose_ = true;
				break;
			// 画面終了フラグ取得.
			case screenPub.eSendMessage.IsClose:
				// Lets the owner poll whether the step machine has reached End.
				return (step_ == eStep.End);
			}
		}

		return base.messageCallback( message, args );
	}
    
	#endregion // end UI
	#region makeEquip
	
	// 装備作成画面初期化.
	private void makeEquipInit()
	{
		// The confirm object gets the shared evolution data and the selected value; its ID is kept
		// so that MakeEquip can poll it.
		objectPubEquipmentEvolutionConfirm obj = new objectPubEquipmentEvolutionConfirm(evolveData_, selectEquipNum_);
		objectEquipMakeId_ = this.addObject(obj, this.getRootGameObject());
		// Initialized at once rather than on a later frame.
		this.initializeImmediate(objectEquipMakeId_);
	}

	// 装備作成画面終了.
	private void makeEquipEnd()
	{
		// 進化する場合はリストの更新が必要.
		if(((bool)sendMessageObject(objectEquipMakeId_, (object)objectPubEquipmentEvolutionConfirm.eReceiveMessage.IsChange, new object[]{})) == true)
		{
			setupDataList();
			createIconList();
		}

		// ダイアログ削除.
		sendMessageObject( objectEquipMakeId_, (object)objectPubEquipmentEvolutionConfirm.eReceiveMessage.RequestDead, new object[]{} );
		objectEquipMakeId_ = 0;
	}
	
	#endregion // end makeEquip

	#region release

	// 開放.
	public override void release()
	{
		// Releases the list and its icons before the base release, and sets the reference to null
		// so that nothing touches a released list.
		if( dataList_ != null )
		{
			// リストの開放を呼ぶ.
			dataList_.AllRelease( true );
			dataList_ = null;
		}
		setManageObjectVisible( (int)eUiObject.Main, false );
		base.release();
	}
	
	#endregion // end release

	#region enum

	// ステップ.
	private enum eStep : int
	{
		/// <summary>
		/// Normal order: LoadInit, Load, InInit, In, SelectInit, Select; from Select it goes either
		/// to MakeEquipInit, MakeEquip and back to SelectInit, or to OutInit, Out and End.
		/// </summary>
		LoadInit = 0,
		Load,
		InInit,
		In,
		SelectInit,
		Select,
		MakeEquipInit,
		MakeEquip,
		OutInit,
		Out,
		End,
	}

	// UIオブジェクト.
	private enum eUiObject : int
	{
		Main = 0,
		AnimPlate,
		AnimParts,

		ScrollView,
		ScrollViewHit,	// コライダーを持たせる.
		ScrollBar,
		ScrollBarBg,
		ScrollBarBlock,

		EquipNum,		// 装備数.

		Fade,			// 画面暗転用.
		Descripsion,		// 説明ボタン.
		AnimDescripsion,		// 説明アニメーション.
		IconDescripsion,		// 説明アイコン.
		TextDescripsionName,	// 説明文.
		TextDescripsion,		// 説明文.
		TextDescripsion2,		// 説明文.
		TextTitle,		// タイトルテキスト.
		TextEquipNum,		// 「現在の所持装備数」.
		TextEquipMax,		// 「現在の所持装備数maxをかこむ括弧」.
		TextCock,		// 「調理師がいない」.
	}

	#endregion // end enum
}
