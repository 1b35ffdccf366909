/// <summary>
/// Runs the raid event top menu as a step machine driven by update. It loads the event banner and
/// the data handed over by the parent screen, plays the in-animations, shows the player's raid
/// record with a live countdown, and reacts to buttons until it plays the out-animations and asks
/// the parent screen to move on. sendButtonMessage only records a choice in m_SelectButton, and
/// ButtonAction consumes it during the Wait step. Web views, the warning dialog, the raid-ended
/// dialog and the view-flag request each take over the step machine, with buttons and shortcuts
/// turned off and back on around them. The parent screen can force a close with a Close message and
/// polls IsClose, which turns true at End.
/// </summary>
public class objectRaidMenuTop : Base2DObject
{
	// 部品.
	private enum EUiObject
	{	// UI部品.
		TitleLabel	= 0,	// 画面タイトル.
		RecordTitle,		// 戦績ラベル.
		RecordRaidPtLabel,	// 戦績ラベル.
		RecordRaidPt,		// 総ダメージ数.
		RecordWinLabel,		// 戦績ラベル.
		RecordWinNum,		// 勝利数.
		RecordRankingLabel,	// 戦績ラベル.
		RecordRankingNum,	// 順位.
		ButtonBack,			// 戻る.
		ButtonHelp,			// ボスについて.
		ButtonEntry,		// 挑戦する.
		ButtonPrize,		// 状況確認.
		ButtonRanking,		// プレイランキング.
		TopAnim,			// トップアニメ.
		TitleAnim,			// タイトルアニメ.
		EventPeriodLabel,	// イベント開催期間.
		EventTexture,		// イベントテクスチャ.
		EffectBossMessage,	// ボスメッセージ.
		EffectBoss,			// ボスエフェクト.
		Max,
	};
	/// <summary>
	/// Passed to setupManageObjects in initialize. Every later lookup goes through
	/// getManageGameObject with an EUiObject value cast to int.
	/// </summary>
	private static readonly string[] szUiObjectName = new string[]
	{
		"bar-title_label",
		"record_rank",
		"record_win",
		"record_point",
		"record_num",
		"record_num_point",
		"record_ranking",
		"record_ranking-num",
		"back-button",
		"raid-button",
		"entry-button",
		"prize-button",
		"rank-button",
		"top-obj",
		"bar-title",
		"event-period_label",
		"event-texture",
		"raid_boss-appear",
		"Eff-boss",
	};
	/// <summary>
	/// Clip names that GetAnimName indexes by eUiAnim, so the order must stay TopIn, TopOut,
	/// TitleIn, TitleOut.
	/// </summary>
	private static readonly string[] szUiAnimName = new string[]
	{
		"ui_16_top-obj_in",
		"ui_16_top-obj_out",
		"ui_16_title-bar_in",
		"ui_16_title-bar_out",
	};
	// 状態.
	private enum eStep
	{
		LoadInit = 0,	// ロード初期.
		Load,			// ロード.
		InInit,			// 開始初期.
		In,				// 開始中.
		WaitInit,		// 待ち初期.
		Wait,			// 待ち.
		OutInit,		// 終了初期化.
		Out,			// 終了中.
		DialogInit,		// ダイアログ初期化.
		Dialog,			// ダイアログ待ち.
		RaidEndDialogInit,
		RaidEndDialog,
		SetViewFlagInit,
		SetViewFlagWait,
		End,			// 終了.
	};
	private enum eUiAnim
	{
		TopIn = 0,
		TopOut,
		TitleIn,
		TitleOut,
	};
	/// <summary>
	/// Compared directly against InputReceiveParam.iLocalId_ for ArenaMenu buttons, so these values
	/// must equal the ids set on the buttons.
	/// </summary>
	private enum eButtonLocalId
	{	// ボタン.
		None			=	0,	// なし.
		Back			=	20,	// 戻る.
		EventInfo		=	21,	// イベント.
		Prize			=	22,	// 状況確認.
		Entry			=	23,	// 挑戦する.
		Ranking			=	24,	// プレイランキング.
		BossList		=	69,	// ボス一覧のタッチ用オブジェクト. 他画面からの遷移確認ダイアログのみ.
	};
	// ボタン行動.
	private enum eSelectButton
	{
		None			=	0,	// なし.
		Back,					// ホームへ戻る.
		Entry,					// 挑戦する.
		Prize,					// 状況確認.
		Ranking,				// プレイランキング.
		EventInfo,				// イベント.
		BossList,				// ボス一覧.
	};
	// 画面移動.
	private enum eGoTo
	{
		Entry	= 0,	// 挑戦する.
		BossList,		// ボス一覧.
	};
	// 使用UI.
	private struct UseUi
	{
		public UITexture	PrizeIcon;
		public UILabel		PrizeLabel;
		public UILabel		RecordTitle;
		public UILabel		RecordRaidPtLabel;
		public UILabel		RecordRaidPt;
		public UILabel		RecordWinLabel;
		public UILabel		RecordWinNum;
		public UILabel		RecordRankingLabel;
		public UILabel		RecordRankingNum;
		public UILabel		TitleLabel;
		public UnityEngine.Animation	TopAnim;
		public UnityEngine.Animation	TitleAnim;
		public UILabel		EventPeriodLabel;
		public UITexture	EventTexture;
	};

	// 状態.
	private eStep					m_Step	= eStep.LoadInit;
	// 選択しているボタン.
	private eSelectButton			m_SelectButton;
	// 移動予定画面.
	private eGoTo					m_goto;
	// 使用UI.
	private UseUi					m_UseUi;
	// 出たかどうか？.
	private bool					m_bOut;
	// 戻るたかどうか？.
	private bool					m_bBack;
	// Webviewを開いているかどうか
	private bool					m_bWebView	= false;
	// WebViewを閉じたかどうか
	private bool					m_bCloseWebView	= false;
	// 次の報酬情報.
	private INetReqMypages_getAsyncMypageData.SArenaNextReward	m_NextReward;
	// レイド情報
	private INetReqMypages_getSyncMypageData.SRaidRef			m_raidRef	= null;
	/// <summary>
	/// Only its kenka_close_flag is read here. While that flag is set, sendButtonMessage ignores
	/// Entry and BossList.
	/// </summary>
	private INetReqMypages_getSyncMypageData.SDefine			syncMypageDataDefine_;
	// レイド期間外判定
	private bool					m_bForceClose	= false;
	// 警告ダイアログ.
	private objectWarningDialog		m_WarningDialog;
	// レイドイベント情報
	private INetReqHomes_getHomeData.SRaidEvent					m_raidEvent = null;
	// レイドタイマー
	private RaidMenuTimer mRaidMenuTimer = null;
	// イベントBanner
	private uint m_EventTextureId = 0;

	/// <summary>
	/// Stays null until the raid-ended dialog is first built. While it exists and is not closed,
	/// sendButtonMessage drops every menu and system button.
	/// </summary>
	private CommonDialog.Mediator m_raidEndDialog = null;

	// リクエスト
	private INetReqRaids_setRaidViewFlag m_setRaidViewFlag = null;


	// 生成.
	public objectRaidMenuTop()
	{
	}

	// 初期化.
	public override void initialize()
	{
		base.initialize();
		// 管理オブジェクトの設定.
		setupManageObjects( szUiObjectName );

		// 使用UI.
		PickUseUi();

		StopBeginAnim();
		setActiveFlag( false );

		// ボタンの情報.
		m_SelectButton = eSelectButton.None;
		m_Step = eStep.LoadInit;
	}

	// 初期化.
	public override void _initialize()
	{
		base._initialize();
	}
	
	// 更新.
	public override void update()
	{
		base.update();

		// The do-while runs the switch again whenever a case changes m_Step, so chains such as
		// InInit to In, or DialogInit to Dialog, can finish in one frame. A step that leaves
		// m_Step unchanged ends the frame.
		eStep step = m_Step;
		do
		{
			step = m_Step;
			switch ( m_Step )
			{
			case eStep.LoadInit:
				// All menu data is pulled from the parent screen by message, and each cast assumes
				// the reply has that type.
				m_NextReward = (INetReqMypages_getAsyncMypageData.SArenaNextReward)sendMessageScreen( screenMyPage.eReceiveMessage.GetArenaNextReward );
				m_raidRef = (INetReqMypages_getSyncMypageData.SRaidRef)sendMessageScreen( screenMyPage.eReceiveMessage.GetRaidData );
				syncMypageDataDefine_ = (INetReqMypages_getSyncMypageData.SDefine)sendMessageScreen( screenMyPage.eReceiveMessage.GetDefineData, new object[0] );
				m_raidEvent = (INetReqHomes_getHomeData.SRaidEvent)sendMessageScreen( screenMyPage.eReceiveMessage.GetRaidEvent );
				mRaidMenuTimer = (RaidMenuTimer)sendMessageScreen( screenMyPage.eReceiveMessage.GetRaidMenuTimer );
				// The banner number comes from the m_raidEvent fetched just above, and
				// GetRaidBannerImageNo returns 0 when that event is null.
				m_EventTextureId = ResourceManager.requestLoad(
					GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.EventRaidBanner, GetRaidBannerImageNo()),
					EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE, false );

				m_Step = eStep.Load;
				break;
			case eStep.Load:
				// Stays in Load and polls every frame until the banner texture is ready.
				if ( !ResourceManager.isLoaded( m_EventTextureId ) )	break;
				m_UseUi.EventTexture.mainTexture = ResourceManager.getTexture( m_EventTextureId );

				int HaveBanner = (int)sendMessageScreen( screenRaidMenu.eReceiveMessage.IsEvent );

				// While the parent screen answers IsEvent with 1, the menu stays in Load and asks
				// again next frame.
				if(HaveBanner == 1) break;

				m_Step = eStep.InInit;
				break;
			case eStep.InInit:
				// The object is activated only here, after loading, so nothing shows before the
				// in-animation starts.
				setActiveFlag( true );
				setBossEffect(false);
				PlayInAnim();
				initText();
				m_Step = eStep.In;
				break;
			case eStep.In:
				if ( !isEndInOutAnim() )
					break;
				m_Step = eStep.WaitInit;
				break;
			case eStep.WaitInit:
				// A view_flag of 1 opens the event info web view automatically. After that view
				// closes, SetViewFlagWait sets the flag to 2, so this happens once.
				if ( m_raidEvent.view_flag == 1 ) {
					m_SelectButton = eSelectButton.EventInfo;
					ButtonAction();
				}
				m_Step = eStep.Wait;
				break;
			case eStep.Wait:
				// Refreshes the period label every frame so the remaining-time text counts down.
				updateText();
				// While a web view is open, WebViewAction only checks whether it has closed and no
				// button is handled.
				if(m_bWebView){
					WebViewAction();
					break;
				}
				// The Close message, the warning dialog and the raid-ended dialog all set
				// m_bForceClose.
				if(m_bForceClose) m_Step = eStep.OutInit;
				ButtonAction();
				// isOut turns true after Back, or after an Entry or BossList choice that did not
				// leave a warning dialog open.
				if ( isOut() )
					m_Step = eStep.OutInit;
				break;
			case eStep.OutInit:
				PlayOutAnim();
				m_Step = eStep.Out;
				break;
			case eStep.Out:
				// Waits until both the title and top out-clips have stopped.
				if ( !isEndInOutAnim() ) break;

				// 戻る.
				// 許可されている移動ならここで移動をしたい.
				if(m_bForceClose){
					m_Step = eStep.End;
				}else{
					// Back returns to the previous category. Otherwise m_goto, set in
					// sendButtonMessage, picks the boss search or the boss list.
					if ( m_bBack ){
					sendMessageScreen( screenRaidMenu.eReceiveMessage.PrevCategory );
					}else {
						switch ( m_goto ){
						case eGoTo.Entry:
							sendMessageScreen( screenRaidMenu.eReceiveMessage.ChangeCategory, screenRaidMenu.eCategory.BossSearch);
							break;
						case eGoTo.BossList:
							sendMessageScreen( screenRaidMenu.eReceiveMessage.SetDirectBossList, true );
							sendMessageScreen( screenRaidMenu.eReceiveMessage.ChangeCategory, screenRaidMenu.eCategory.BossList );
							break;
						}
					}
					m_Step = eStep.End;
					break;
				}
				break;
			// Passes straight to Dialog. The do-while runs Dialog in the same frame.
			case eStep.DialogInit:
				m_Step = eStep.Dialog;
				break;
			case eStep.Dialog:
				if ( !isEndWarningDialog() )
					break;
				// Back returns to WaitInit, which can open the event info again if view_flag is
				// still 1. Every other result asks the my-page screen for a category, and for Pub
				// and the party-edit result an extra number goes with it.
				switch( m_WarningDialog.GetResult() ){
				case objectWarningDialog.eResult.Back:
					m_Step = eStep.WaitInit;
					break;
				case objectWarningDialog.eResult.GoHome:
					sendMessageScreen( screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Home );
					m_Step = eStep.OutInit;
					break;
				case objectWarningDialog.eResult.GoShop:
					sendMessageScreen( screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Shop );
					m_Step = eStep.OutInit;
					break;
				case objectWarningDialog.eResult.GoUnit:
					sendMessageScreen( screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Unit );
					m_Step = eStep.OutInit;
					break;
				case objectWarningDialog.eResult.GoItem:
					sendMessageScreen( screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Pub, 3 );
					m_Step = eStep.OutInit;
					break;
				case objectWarningDialog.eResult.GoEquip:
					sendMessageScreen( screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Pub, 4 );
					m_Step = eStep.OutInit;
					break;
				case objectWarningDialog.eResult.GoPartyEdit:
					sendMessageScreen( screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Unit, 2 );
					m_Step = eStep.OutInit;
					break;
				}
				// Any navigation result sets the force-close flag, so the Out step ends without
				// also sending a raid-menu category change.
				if ( m_Step == eStep.OutInit ) m_bForceClose = true;
				break;

			case eStep.RaidEndDialogInit: {
				// Builds the raid-ended notice as a small dialog with one red OK button. The
				// dialog is added as a child object, and button 0 is set as its back-button
				// choice.
				CommonDialog descriptionIcon = new CommonDialog();
				m_raidEndDialog = descriptionIcon.getMediator();

				addObject(descriptionIcon ,string.Empty);

				string ok = SystemManager.getMessageManager().getMessage(EResourceMessage.SYSTEM,2);

				string message = SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, 633);

				m_raidEndDialog.setupDialog(CommonDialog.Small, message ,false,false, new string[]{ok});

				m_raidEndDialog.setButtonType( 0,CommonDialog.ButtonType.ColorRed);

				m_raidEndDialog.setToneDown(true);

				m_raidEndDialog.setBackButton(0);

				m_Step = eStep.RaidEndDialog;
				break;
						  }
			case eStep.RaidEndDialog: 
				// Once the player answers, the menu requests Home and then leaves through the
				// forced-close path.
				if(m_raidEndDialog.resultFix){
					sendMessageScreen( screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Home );
					m_bForceClose	= true;
					m_Step = eStep.OutInit;
				}
				break;

			case eStep.SetViewFlagInit:
				// Buttons and shortcuts stay off and the indicator stays visible until the request
				// finishes.
				ButtonEnableAndShorcutOff(false);

				GameManager.getScreenResident().getIndicator().setDisp(true);
				// The request is built here and polled with isEnd in the next step.
				m_setRaidViewFlag = new INetReqRaids_setRaidViewFlag();
				m_Step = eStep.SetViewFlagWait;
				break;

			case eStep.SetViewFlagWait:
				if(!m_setRaidViewFlag.isEnd()) break;
				// Setting view_flag to 2 locally stops WaitInit and WebViewAction from opening the
				// event info or sending this request again.
				m_raidEvent.view_flag = 2;
				GameManager.getScreenResident().getIndicator().setDisp(false);

				ButtonEnableAndShorcutOff(true);
				// Goes back to Wait directly, skipping WaitInit.
				m_Step = eStep.Wait;
				break;

			case eStep.End:
				// Stays in End and deactivates the object every frame. From then on IsClose
				// answers true.
				setActiveFlag( false );
				break;
			}
			// The selection is cleared after every pass, so a press that the current step did not
			// handle is dropped rather than queued.
			m_SelectButton = eSelectButton.None;
		} while(step != m_Step);
		// Runs every frame after the loop. The boss effects follow the timer's isBoss and override
		// the false set in InInit.
		setBossEffect(mRaidMenuTimer.isBoss());

	}

	// メッセージ.
	public override object messageCallback( object message, params object[] args )
	{
		if ( message is screenRaidMenu.eSendMessage )
		{
			switch( (screenRaidMenu.eSendMessage)message )
			{
			// Only sets the flag. The Wait step turns it into the out-animation.
			case screenRaidMenu.eSendMessage.Close:
				m_bForceClose = true;
				return null;
			case screenRaidMenu.eSendMessage.IsClose:
				return ( m_Step == eStep.End );
			}
		}

		// Any other message goes to the warning dialog while one exists, and null is returned
		// otherwise.
		if ( m_WarningDialog == null ){
			return null;
		}
		return m_WarningDialog.messageCallback( message, args );
	}

	// 描画のための準備.
	public override void prepareDraw()
	{
		base.prepareDraw();
	}

	// 実行のために定期処理が呼ばれる前の準備.
	public override void prepareProg()
	{
		base.prepareProg();
		
	}

	// 死亡判定.	
	public override bool dead()
	{
		return base.dead();
	}

	// 解放..
	public override void release()
	{
		// Frees the banner texture requested in LoadInit.
		ResourceManager.release( m_EventTextureId, true );

		setActiveFlag( false );
		
		base.release();
	}
	
	// ボタンメッセージ送信.
	public override bool sendButtonMessage( InputReceiveParam pParam )
	{
		// While the raid-ended dialog is open, every press falls through to the base class.
		if(m_raidEndDialog == null || m_raidEndDialog.close){
			// Menu buttons only record a choice here, and update acts on it later.
			if(pParam.iId_ == (int)eButtonUniqueId.ArenaMenu){
				switch((eButtonLocalId)pParam.iLocalId_){
					case eButtonLocalId.Back:		m_SelectButton = eSelectButton.Back;		break;
					case eButtonLocalId.Entry:		if(!syncMypageDataDefine_.kenka_close_flag) {m_SelectButton = eSelectButton.Entry; m_goto = eGoTo.Entry;} break; // 挑戦する.
					case eButtonLocalId.BossList:	if(!syncMypageDataDefine_.kenka_close_flag) {m_SelectButton = eSelectButton.BossList; m_goto = eGoTo.BossList; }	break; // ボス一覧.
					case eButtonLocalId.Prize:		m_SelectButton = eSelectButton.Prize;		break;
					case eButtonLocalId.Ranking:	m_SelectButton = eSelectButton.Ranking;		break;
					case eButtonLocalId.EventInfo:	m_SelectButton = eSelectButton.EventInfo;		break;
				}
			}else if(pParam.iId_ == (int)eButtonUniqueId.System){
				// The system Back key plays the cancel sound and returns true without calling the
				// base class.
				switch((eButtonSystemLocalId)pParam.iLocalId_){
				case eButtonSystemLocalId.Back:
					GameManager.playSe(GameManager.eSeType.SeType_Cancel);
					m_SelectButton = eSelectButton.Back;
					DebugLog.Print("backButton",DebugLog.Category.ALL);
					return true;
				}
			}
		}
		return base.sendButtonMessage( pParam );
	}

	#region setter/getter
	// プライズがあるか？.
	private bool	isExistNextPrize()
	{
		// A need_point of 0 means there is no next prize.
		return ( 0 != m_NextReward.need_point );
	}
	// 必要ポイント.
	private int		GetNextPrizeNeedPoint()
	{
		return (int)m_NextReward.need_point;
	}
	/// レイドポイント
	private int GetRaidPoint()
	{
		// Without raid data the record shows 0, and GetNumWin does the same.
		return m_raidRef != null ? m_raidRef.raid_point : 0;
	}
	/// 倒したボスの数
	private int GetNumWin()
	{
		return m_raidRef != null ? m_raidRef.defeat_num : 0;
	}
	/// ランキング
	private string getRankingString()
	{
		/// 未定の場合
		if(m_raidRef != null && m_raidRef.raid_rank > 0){
			return m_raidRef.raid_rank.ToString();
		}

		return SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 629);
	}
	/// イベント終了時刻
	private long GetRaidEndTime()
	{
		return m_raidEvent != null ? m_raidEvent.event_end_time : 0;
	}
	/// イベントBANNER画像番号
	private int GetRaidBannerImageNo()
	{
		return m_raidEvent != null ? m_raidEvent.image_no : 0;
	}
	
	// 次の報酬画像番号.
	private int		GetPrizeImageNo()
	{
		if ( !isExistNextPrize() )
		{	// 未取得.
			// Falls back to image number 1 when no next prize exists.
			return 1;
		}
		return (int)m_NextReward.image_no;
	}

	/// <summary>
	/// メッセージパラメーターのメッセージリストを取得
	/// </summary>
	/// <returns></returns>
	private string[] GetArgsLimitParam()
	{
		// Builds six arguments for message 461: year, month and day unpadded, hour and minute
		// padded to two digits, and the remaining-time text. For example, 9:05 gives "09" and
		// "05".
		string[] param = new string[6];

		//基準日時から文字列として格納する。
		System.DateTime date = mRaidMenuTimer.getEventEndDrawTime();
		param[0] = date.Year.ToString();
		param[1] = date.Month.ToString();
		param[2] = date.Day.ToString();
		param[3] = date.Hour.ToString( "00" );
		param[4] = date.Minute.ToString( "00" );

		//残り時間を計算して最終日時表示
		param[5] = GetMessageLastDateTime( mRaidMenuTimer.getEventEndRemainTime() );

		return param;
	}

	/// <summary>
	/// 残りの時間から最終日時のメッセージを取得
	/// </summary>
	/// <param name="ts"></param>
	/// <returns></returns>
	private string GetMessageLastDateTime( System.TimeSpan ts )
	{
		//残り日数
		if ( 0 < ts.Days )
			return SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, 463, ts.Days);
		//残り時間
		if ( 0 < ts.Hours )
			return SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, 464, ts.Hours);
		//残り分
		if ( 0 < ts.Minutes )
			return SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, 465, ts.Minutes);
		//残り秒数
		if ( 0 < ts.Seconds )
			return SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, 465, 0);
		
		return SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 466);
	}
	#endregion
	// 使用UI取得.
	private void PickUseUi()
	{
		// Looks up the components once so later steps use the cached references instead of
		// searching again.
		m_UseUi.RecordTitle			= getManageGameObject( (int)EUiObject.RecordTitle			).GetComponent<UILabel>();
		m_UseUi.RecordRaidPtLabel	= getManageGameObject( (int)EUiObject.RecordRaidPtLabel		).GetComponent<UILabel>();
		m_UseUi.RecordRaidPt		= getManageGameObject( (int)EUiObject.RecordRaidPt			).GetComponent<UILabel>();
		m_UseUi.RecordWinLabel		= getManageGameObject( (int)EUiObject.RecordWinLabel		).GetComponent<UILabel>();
		m_UseUi.RecordWinNum		= getManageGameObject( (int)EUiObject.RecordWinNum			).GetComponent<UILabel>();
		m_UseUi.RecordRankingLabel	= getManageGameObject( (int)EUiObject.RecordRankingLabel	).GetComponent<UILabel>();
		m_UseUi.RecordRankingNum	= getManageGameObject( (int)EUiObject.RecordRankingNum		).GetComponent<UILabel>();
		m_UseUi.TitleLabel			= getManageGameObject( (int)EUiObject.TitleLabel			).GetComponent<UILabel>();
		m_UseUi.TopAnim				= getManageGameObject( (int)EUiObject.TopAnim				).GetComponent<UnityEngine.Animation>();
		m_UseUi.TitleAnim			= getManageGameObject( (int)EUiObject.TitleAnim				).GetComponent<UnityEngine.Animation>();
		m_UseUi.EventPeriodLabel	= getManageGameObject( (int)EUiObject.EventPeriodLabel		).GetComponent<UILabel>();
		m_UseUi.EventTexture		= getManageGameObject( (int)EUiObject.EventTexture		).GetComponent<UITexture>();
	}
	
	// 開始アニメ停止.
	private void StopBeginAnim()
	{
		// Stops auto-play and rewinds both animations to frame zero, so nothing moves before
		// InInit plays the in-clips.
		m_UseUi.TopAnim.Stop();
		m_UseUi.TitleAnim.Stop();
		
		m_UseUi.TopAnim.playAutomatically		= false;
		m_UseUi.TitleAnim.playAutomatically		= false;
		
		Utility.setAnimZeroFrame( m_UseUi.TopAnim	, null );
		Utility.setAnimZeroFrame( m_UseUi.TitleAnim	, null );
	}
	
	// 初期テキスト.
	private void initText()
	{
		//説明文メッセージをセットアップ
		sendMessageScreen(screenMyPage.eReceiveMessage.HelpMessage,
		                  SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO,612));

		// Labels take message texts, and the values come from the raid-data getters.
		m_UseUi.RecordTitle.text		= SystemManager.getMessageManager().getMessage( EResourceMessage.START_AUTO, 609 );
		m_UseUi.RecordRaidPtLabel.text	= SystemManager.getMessageManager().getMessage( EResourceMessage.START_AUTO, 610 );
		m_UseUi.RecordRaidPt.text		= GetRaidPoint().ToString();
		m_UseUi.RecordWinLabel.text		= SystemManager.getMessageManager().getMessage( EResourceMessage.START_AUTO, 611 );
		m_UseUi.RecordWinNum.text		= GetNumWin().ToString();
		m_UseUi.RecordRankingLabel.text	= SystemManager.getMessageManager().getMessage( EResourceMessage.START_AUTO, 628 );
		m_UseUi.RecordRankingNum.text	= getRankingString();
		m_UseUi.TitleLabel.text			= SystemManager.getMessageManager().getMessage( EResourceMessage.START_AUTO, 608 );
		// The same period text that updateText refreshes every frame during Wait.
		m_UseUi.EventPeriodLabel.text	= SystemManager.getMessageManager().getFormatMessage( EResourceMessage.START_AUTO, 461, GetArgsLimitParam());//仮
	}
	// テキストの更新
	private void updateText()
	{
		m_UseUi.EventPeriodLabel.text	= SystemManager.getMessageManager().getFormatMessage( EResourceMessage.START_AUTO, 461, GetArgsLimitParam());//仮
	}
	
	// ボタン選択
	private void ButtonAction()
	{
		switch ( m_SelectButton )
		{
		// m_bBack makes isOut true, which leads to the out-animation and then PrevCategory.
		case eSelectButton.Back:
			m_bBack = true;
			GameManager.playSe(GameManager.eSeType.SeType_Cancel);
			m_SelectButton = eSelectButton.None;
			break;
		case eSelectButton.Entry:	// 挑戦する.
		case eSelectButton.BossList:	// ボス一覧.
			// レイド終了判定
			if(mRaidMenuTimer.getEventEndRemainTotalSeconds() <= 0) {
				m_Step = eStep.RaidEndDialogInit;
				m_SelectButton = eSelectButton.None;
			}
			else {
				// Any earlier warning dialog is marked dead before a new one replaces it.
				if ( m_WarningDialog != null ){
					m_WarningDialog.requestDead();
					m_WarningDialog = null;
				}
				m_WarningDialog = new objectWarningDialog();
				long iForm = 7;
				m_WarningDialog.Init( iForm, getScreenId() );
				// When Create returns true, the step machine waits in Dialog for the player's
				// choice. Otherwise the dialog is dropped, shortcuts are disabled and m_bOut
				// leaves the menu toward m_goto.
				if ( false != m_WarningDialog.Create( -1, -1, -1 ) )
				{
					m_Step = eStep.DialogInit;
				}
				else
				{
					m_WarningDialog.requestDead();
					m_WarningDialog = null;
					sendMessageScreen( screenMyPage.eReceiveMessage.SetShortcutDisable );
					m_bOut = true;
					GameManager.playSe(GameManager.eSeType.SeType_DecisionL);
					m_SelectButton = eSelectButton.None;
					break;
				}
			}
			break;
		// 状況確認.
		case eSelectButton.Prize:
			// レイド終了判定
			if(mRaidMenuTimer.getEventEndRemainTotalSeconds() <= 0) {
				m_Step = eStep.RaidEndDialogInit;
				m_SelectButton = eSelectButton.None;
			}
			else {
				// Opens the prize web view. Buttons and shortcuts stay off, and Wait hands control
				// to WebViewAction until the view is gone.
				WebView.create("http://production-event.game.example/Server/v13010/Webviews/raidPrize", true, 0, 0, 0, 0);
				ButtonEnableAndShorcutOff(false);
				m_bWebView = true;
				GameManager.playSe(GameManager.eSeType.SeType_DecisionM);
				m_SelectButton = eSelectButton.None;
				break;
			}
			break;
			// プレイランキング
		case eSelectButton.Ranking:
			// レイド終了判定
			if(mRaidMenuTimer.getEventEndRemainTotalSeconds() <= 0) {
				m_Step = eStep.RaidEndDialogInit;
				m_SelectButton = eSelectButton.None;
			}
			else {
				// Same pattern as Prize, this time opening the ranking web view.
				WebView.create("http://production-event.game.example/Server/v13010/Webviews/raidRanking", true, 0, 0, 0, 0);
				ButtonEnableAndShorcutOff(false);
				m_bWebView = true;
				GameManager.playSe(GameManager.eSeType.SeType_DecisionM);
				m_SelectButton = eSelectButton.None;
				break;
			}
			break;
			// イベントボタン
		case eSelectButton.EventInfo:
			// Unlike Entry, Prize and Ranking, this opens without checking the remaining event
			// time.
			WebView.create("http://production-event.game.example/Server/v13010/Webviews/raidHelp", true, 0, 0, 0, 0);
			ButtonEnableAndShorcutOff(false);
			m_bWebView = true;
			GameManager.playSe(GameManager.eSeType.SeType_DecisionM);
			m_SelectButton = eSelectButton.None;
			break;
		}
	}

	//　警告ダイアログ終了.
	private bool isEndWarningDialog()
	{
		return m_WarningDialog.isEndDialog();
	}

		// WebView中はボタンをOffしておく
	private void WebViewAction()
	{
		// The web view counts as closed once no object named WebView can be found.
		UnityEngine.GameObject gameObject = Utility.getGameObject(null,"WebView");
		// WebViewが終了しているかキーイベントを確認
		if(null == gameObject)
		{
			m_bCloseWebView = true;
		}
		// WebViewが終了していたら
		if(m_bCloseWebView)
		{
			m_bWebView = false;
			m_bCloseWebView = false;
			ButtonEnableAndShorcutOff(true);
			// A close that happens while view_flag is still 1 sends the view-flag request before
			// returning to Wait.
			if (m_raidEvent.view_flag == 1) {
				m_Step = eStep.SetViewFlagInit;
			}
		}
	}
	
	/// <summary>
	/// Passing false backs up and disables the shortcuts, and passing true restores them. Calls go
	/// in false-then-true pairs around each web view or request.
	/// </summary>
	private void ButtonEnableAndShorcutOff(bool in_Flg)
	{
		
		ButtonEnable(in_Flg);
		
		if(in_Flg){
			sendMessageScreen(screenMyPage.eReceiveMessage.RestoreShortcut, (int)0);
		}
		else {
			sendMessageScreen(screenMyPage.eReceiveMessage.BackupShortcut, (int)0);
			sendMessageScreen(screenMyPage.eReceiveMessage.SetShortcutDisable, (int)0);
		}
		
	}
	// ボタンをOnOff
	private void ButtonEnable(bool in_Flg)
	{
		// ボタンの有効・無効
		getManageGameObject( (int)EUiObject.ButtonBack			).GetComponent<UIButton>().enabled = in_Flg;
		getManageGameObject( (int)EUiObject.ButtonHelp			).GetComponent<UIButton>().enabled = in_Flg;
		getManageGameObject( (int)EUiObject.ButtonEntry			).GetComponent<UIButton>().enabled = in_Flg;
		getManageGameObject( (int)EUiObject.ButtonPrize			).GetComponent<UIButton>().enabled = in_Flg;
		getManageGameObject( (int)EUiObject.ButtonRanking		).GetComponent<UIButton>().enabled = in_Flg;
		
		// Both the UIButton and the UIButtonMessage components are switched, on the same five
		// buttons.
		getManageGameObject( (int)EUiObject.ButtonBack			).GetComponent<UIButtonMessage>().enabled = in_Flg;
		getManageGameObject( (int)EUiObject.ButtonHelp			).GetComponent<UIButtonMessage>().enabled = in_Flg;
		getManageGameObject( (int)EUiObject.ButtonEntry			).GetComponent<UIButtonMessage>().enabled = in_Flg;
		getManageGameObject( (int)EUiObject.ButtonPrize			).GetComponent<UIButtonMessage>().enabled = in_Flg;
		getManageGameObject( (int)EUiObject.ButtonRanking		).GetComponent<UIButtonMessage>().enabled = in_Flg;
	}
	
	// 終了フラグ.
	private bool	isOut()
	{
		// Either flag ends the Wait step.
		return ( m_bOut || m_bBack );
	}

	
	// アニメ名指定.
	private string	GetAnimName( eUiAnim in_Anim )
	{
		// Indexes szUiAnimName by the enum value.
		return szUiAnimName[(int)in_Anim];
	}
	// 開始アニメ開始.
	private void	PlayInAnim()
	{
		m_UseUi.TitleAnim.Play( GetAnimName( eUiAnim.TitleIn ) );
		m_UseUi.TopAnim.Play( GetAnimName( eUiAnim.TopIn ) );
	}
	// 終了アニメ開始.
	private void	PlayOutAnim()
	{
		m_UseUi.TitleAnim.Play( GetAnimName( eUiAnim.TitleOut ) );
		m_UseUi.TopAnim.Play( GetAnimName( eUiAnim.TopOut ) );
	}
	
	// 終了アニメ判定.
	private bool	isEndInOutAnim()
	{
		// In or out counts as finished only when both clips have stopped.
		if ( m_UseUi.TitleAnim.isPlaying ) {
			return false;
		}
		if ( m_UseUi.TopAnim.isPlaying ) {
			return false;
		}
		
		return true;
	}

	// オブジェクトのアニメ終了を返す.
	private bool	isEndAnim( UnityEngine.GameObject in_Obj )
	{
		// A missing object or missing animation counts as finished.
		if ( null != in_Obj && null != in_Obj.animation )
		{	// 再生中は終了でない.
			return !in_Obj.animation.isPlaying;
		}
		return true;
	}
	// 特別演出の表示有無フラグを設定
	private void setBossEffect( bool flag )
	{
		// Both boss effect objects are always shown or hidden together.
		getManageGameObject((int)EUiObject.EffectBossMessage).SetActive( flag );
		getManageGameObject((int)EUiObject.EffectBoss).SetActive( flag );
	}
}
