/*
 * Drives the top panel of the arena menu: it pulls next-reward, score and close-state data from
 * the screen through sendMessageScreen, loads the reward icon, then shows the panel with an in
 * animation and fills the record and reward labels. A per-frame state machine in update waits in
 * the Wait step for the choice that sendButtonMessage stores in m_SelectButton, and ButtonAction
 * turns that choice into a warning dialog, a start notice dialog, a WebView or an exit. Exits play
 * the out animation and then send PrevCategory or NextCategory, or nothing when a forced close is
 * under way. initialize must run first, because it binds the UI components and fetches the ranking
 * timer that ButtonAction reads.
 */
using UnityEngine;

public class objectArenaMenuTop : Base2DObject
{
	//-------------------------------------------------
	// Enum
	//-------------------------------------------------
	// StateMachine

	// UI操作コンポーネント管理
	private enum EUiObject
	{
		/// <summary>
		/// Each value is an index into szUiObjectName as registered by setupManageObjects, so this
		/// order must match that array entry for entry; Max equals its 14 entries.
		/// </summary>
		RecordRank = 0,		// タイトル ランク
		RecordPoint,		// タイトル Point
		RecordWin,			// タイトル Win

		TitleLabel,			// タイトル

		ButtonBack,			// 戻るボタン
		ButtonEntry,		// 参加ボタン
		ButtonPrize,		// 景品ボタン
		ButtonRanking,		// 順位ボタン

		TopAnim,			// Animation(参加時)
		TitleAnim,			// Animation(参加時) 
		TitleAnimAfter,		// Animation(参加時のQuad部分)

		NextPrize,			// 次のご褒美

		PrizeIcon,			// ご褒美アイコン
		PrizeLabel,			// ご褒美メッセージ

		Max
	}

	// ローカルボタンID管理
	private enum eButtonLocalId
	{
		/// <summary>
		/// Compared with the local id of a pressed button in sendButtonMessage; Back and Back2 both
		/// lead to the same Back choice.
		/// </summary>
		None = 0,

		Back,		// 閉じる
		Entry,		// 参加
		Prize,		// 景品
		Ranking,	// 順位
		Back2,		// 戻るボタン
		EventInfo = 18,	// イベント説明ボタン
		EventInfo2 = 57, // 討伐イベント説明ボタン
	}

	// ボタン状態管理
	private enum eSelectButton
	{
		/// <summary>
		/// Holds one recorded choice; update clears it at the end of every pass of its loop, so it
		/// is only acted on in the pass where the step is Wait.
		/// </summary>
		None = 0,

		Back,		// 閉じる
		Entry,		// 参加
		Prize,		// 景品
		Ranking,	// 順位
		EventInfo,	// イベント説明ボタン
		EventInfo2, // 討伐イベント説明ボタン
	}

	// UIスプライト(ローカル)
	private enum eUiSprite
	{
		/// <summary>
		/// Indexes szUiSpriteName; WriteInit picks NextPrize when a reward exists and Preparation
		/// otherwise.
		/// </summary>
		NextPrize = 0,	// 次のご褒美
		Preparation,	// 準備中
	}

	// UIアニメーション(ローカル)
	private enum eUiAnim
	{
		/// <summary>
		/// Indexes szUiAnimName through GetAnimName, so the two lists must keep the same order.
		/// </summary>
		TopIn = 0,		// 上部UIのIn
		TopOut,			// 上部UIのOut
		TitleIn,		// 中心タイトルのIn
		TitleOut,		// 中心タイトルのOut
	}

	//	UIコンポーネント保持用
	private struct UseUi
	{
		/// <summary>
		/// Filled once by PickUseUi so later steps use these components without looking them up
		/// again.
		/// </summary>
		public UITexture PrizeIcon;		// ご褒美内容アイコン
		public UILabel PrizeLabel;		// ご褒美内容メッセージ

		public UILabel RecordRank;		// 自身の順位
		public UILabel RecordPoint;		// 自身のポイント
		public UILabel RecordWin;		// 自身の勝利数
		
		public UILabel TitleLabel;		// タイトル
		
		public Animation TopAnim;		// 上部移動アニメーション
		public Animation TitleAnim;		// 中央縮小アニメーション
	}

	//================================================
	// StateMashine
	//================================================
	private enum eStep
	{
		/// <summary>
		/// LoadInit fetches data and requests the icon texture in one pass; Load then holds for as
		/// many frames as the texture needs to load.
		/// </summary>
		LoadInit = 0,	// web通信

		Load,

		InInit,
		In,				// 開始演出

		WaitInit,
		Wait,			// 待ち

		OutInit,
		Out,			// 閉じる演出

		/// <summary>
		/// Each Init step lasts a single pass and hands over to its waiting step, so update's loop
		/// runs both in the same frame.
		/// </summary>
		DialogInit,     // 決定ダイアログ初期化
		Dialog,         // 決定ダイアログ実行

		RankingStartDialogInit, // ランキング開始ダイアログ初期化
		RankingStartDialog,     // ランキング開始ダイアログ実行

		RaidStartDialogInit, // 襲撃開始ダイアログ初期化
		RaidStartDialog,     // 襲撃開始ダイアログ実行

		/// <summary>
		/// Terminal step; the IsClose message answers true only here.
		/// </summary>
		End,			// 終了		
	}

	/// <summary>
	/// Current state; update keeps running passes until a pass leaves this unchanged.
	/// </summary>
	private eStep m_Step;
	private eSelectButton m_SelectButton;

	/// <summary>
	/// Set when the warning dialog cannot be created; together with m_bBack it makes isOut true.
	/// </summary>
	private bool m_bOut;
	/// <summary>
	/// Set by the Back choice; in Out it also selects PrevCategory instead of NextCategory.
	/// </summary>
	private bool m_bBack;

	//-------------------------------------------------
	// Valiable
	//-------------------------------------------------
	private static readonly string[] szUiObjectName =
	{
		"record_rank",			// ランキング
		"record_point",			// ポイント
		"record_win",			// 勝利数
		"bar-title_label",		// タイトルラベル
		"back-button",			// 戻るボタン
		"entry-button",			// 参加ボタン
		"prize-button",			// 景品イベント発生時ボタン
		"rank-button",			// 順位イベント発生時ボタン
		"top-obj",				// 参加時個別オブジェクト(上に消える)
		"bar-title",			// 参加時個別オブジェクト(上消えの下に設置)
		"bar-title_after",		// 参加時個別オブジェクト(Quad)
		"prize_caption",		// ご褒美
		"prize_icon",			// ご褒美アイコン
		"prize_label",			// ご褒美メッセージ		
	};

	/// <summary>
	/// Indexed by eUiSprite.
	/// </summary>
	private static readonly string[] szUiSpriteName =
	{
		"caption_01",	// 次のご褒美
		"caption_02",	// 準備中
	};

	/// <summary>
	/// Indexed by eUiAnim.
	/// </summary>
	private static readonly string[] szUiAnimName =
	{
		"ui_16_top-obj_in",		// 上部UI項目のIn
		"ui_16_top-obj_out",	// 上部UI項目のOut
		"ui_16_title-bar_in",	// 中央タイトルUIのIn
		"ui_16_title-bar_out",	// 中央タイトルUIのOut
	};

	private UseUi m_UseUi;			// 使用するUI
	/// <summary>
	/// While true, Wait calls only WebViewAction, so neither button choices nor a forced close are
	/// handled until the view is gone.
	/// </summary>
	private bool m_bWebView;		// WebView起動フラグ
	/// <summary>
	/// Set when the WebView object is no longer found; cleared again in the same call once buttons
	/// are restored.
	/// </summary>
	private bool m_bCloseWebView;	// WebView終了フラグ


	/// <summary>
	/// Fetched in LoadInit; a need_point of zero means there is no next reward.
	/// </summary>
	private INetReqMypages_getAsyncMypageData.SArenaNextReward m_NextReward;	// 次のご褒美内容の情報
	/// <summary>
	/// May be null; GetHavePoint and GetNumWin then return fixed numbers.
	/// </summary>
	private INetReqKenkas_getMyScore.SArenaRef m_ArenaRef;						// 景品獲得状況情報
	/// <summary>
	/// Its kenka_close_flag makes sendButtonMessage drop Entry presses.
	/// </summary>
	private INetReqMypages_getSyncMypageData.SDefine syncMypageDataDefine_;	// 戦争終了状態取得用

	/// <summary>
	/// Id of the reward icon texture request; the Load step polls ResourceManager with it.
	/// </summary>
	private uint m_PrizeResourceId;		// 景品テクスチャー
	/// <summary>
	/// Set by the Close message or by dialog results that switch category; it makes Out end without
	/// sending PrevCategory or NextCategory.
	/// </summary>
	private bool m_bForceClose;			// オブジェクト終了フラグを外部から設定する用フラグ
	/// <summary>
	/// Replaced on every Entry choice; also receives messages that messageCallback does not handle
	/// itself.
	/// </summary>
	private objectWarningDialog m_WarningDialog;	// 参加のワーニング生成用

    /// <summary> ダイアログ制御 </summary>
    private CommonDialog.Mediator m_rankingStartDialog;
	
	//ランキング時間制御用タイマー
	private ArenaMenuTimer m_arenaMenuTimer;

	//-------------------------------------------------
	// public
	//-------------------------------------------------
	public override void initialize()
	{
		// 基底の初期化
		base.initialize();

		// UIオブジェクト管理生成
		setupManageObjects( szUiObjectName );

		// 使用UIをScriptから操作しやすいように登録
		PickUseUi();

		// Beginアニメーションが再生されているので強制的に停止(一瞬だけ初期化前の姿が見えるのでその対応)
		StopBeginAnim();

		// オブジェクト非表示
		setActiveFlag( false );

		//ランキング時間制御用タイマーの取得
		m_arenaMenuTimer = (ArenaMenuTimer)this.sendMessageScreen( screenMyPage.eReceiveMessage.GetArenaMenuTimer );

		// ステートの初期化
		m_SelectButton = eSelectButton.None;

		// 初期化
		m_Step = eStep.LoadInit;
	}

	public override void _initialize()
	{
		base._initialize();
	}

	public override void update()
	{
		base.update();

		// StateMashine
		eStep Step;
		// The loop reruns the switch in the same frame whenever a step changes m_Step, so chains
		// like WaitInit to Wait happen without a frame delay; m_SelectButton is reset after every
		// pass, so a press recorded while the step is In is lost before Wait is reached.
		do 
		{		
			Step = m_Step;
			switch( m_Step ){

			case eStep.LoadInit:
				// データ取得
				m_NextReward = (INetReqMypages_getAsyncMypageData.SArenaNextReward)this.sendMessageScreen( screenMyPage.eReceiveMessage.GetArenaNextReward );   // 次のご褒美の情報取得

				m_ArenaRef = (INetReqKenkas_getMyScore.SArenaRef)this.sendMessageScreen( screenMyPage.eReceiveMessage.GetArenaData );       // 景品獲得状況取得

                syncMypageDataDefine_ = ( INetReqMypages_getSyncMypageData.SDefine )this.sendMessageScreen( screenMyPage.eReceiveMessage.GetDefineData );	// 戦争終了状態取得用

				CreatePrizeIcon();

				m_Step = eStep.Load;
				break;

			case eStep.Load:
				// Breaking leaves the step unchanged, so the loop ends and the check is repeated
				// next frame.
				if( false == ResourceManager.isLoaded( m_PrizeResourceId ) ){
					break;
				}
				// イベント中チェックしてからInへ
				int	iIsEvent = (int)sendMessageScreen( screenArenaMenu.eReceiveMessage.IsEvent );
				// While the screen answers 1 the panel stays hidden in Load; any other answer lets
				// it show.
				if( 1 == iIsEvent ){
					break;
				}

				m_Step = eStep.InInit;
				break;

			case eStep.InInit:
                // オブジェクト表示
                setActiveFlag(true);

				// アニメーション
				PlayInAnim();

				// 文章セット
				WriteInit();

				m_Step = eStep.In;
				break;
			case eStep.In:
				if( !isEndInOutAnim() ){
					break;
				}

				m_Step = eStep.WaitInit;
				break;
			case eStep.WaitInit:
				m_Step = eStep.Wait;
				break;
			case eStep.Wait:
				// With a WebView open only its closing is polled; buttons stay disabled meanwhile.
				if( m_bWebView ){
					WebViewAction();
				}else{
					// フラグにより強制クローズ
					if( m_bForceClose ){
						// ButtonAction runs after this and may set m_Step to another step; the
						// isOut check after it also targets OutInit.
						m_Step = eStep.OutInit;
					}

					// On the first pass of a frame m_SelectButton still holds the press recorded
					// since the last frame, because the reset happens only at the end of each
					// pass.
					ButtonAction();

					if( isOut() ){
						m_Step = eStep.OutInit;
					}
				}
				break;

			case eStep.OutInit:
				PlayOutAnim();
				m_Step = eStep.Out;
				break;
			case eStep.Out:
				// Out waits until both the title and top animations have stopped.
				if( !isEndInOutAnim() ){
					break;
				}

				// 強制ダウンで終わる場合は遷移せずに終了する
				if( m_bForceClose ){
					// The dialog paths that set m_bForceClose send their own ChangeCategory and
					// the Close message asks only for shutdown, so no category step is sent here.
					m_Step = eStep.End;
				}
				else{
					// 画面遷移
					if( m_bBack ){
						// Without m_bBack the exit came from m_bOut, so NextCategory is sent
						// instead.
						sendMessageScreen( screenArenaMenu.eReceiveMessage.PrevCategory );
					}else{
						sendMessageScreen( screenArenaMenu.eReceiveMessage.NextCategory );
					}	

					m_Step = eStep.End;
				}
				break;

			case eStep.DialogInit:
				m_Step = eStep.Dialog;
				break;
			case eStep.Dialog:
				// m_WarningDialog is set by ButtonAction before it moves to DialogInit, so it
				// exists here.
				if( ! this.isEndWarningDialog() )
				{
					break;
				}

				// ダイアログの結果でボタンを振り分け
				switch( m_WarningDialog.GetResult() )
				{
				// Back returns to WaitInit and keeps the dialog object, which the next Entry
				// choice releases; a result not listed leaves the step in Dialog and is checked
				// again next frame.
				case objectWarningDialog.eResult.Back:
					// キャンセルで戻る
					m_Step = eStep.WaitInit;
					break;

				// Each remaining result switches the MyPage category, with an extra sub argument
				// for the Pub and party edit targets, and sets m_bForceClose so Out ends without a
				// category message.
				case objectWarningDialog.eResult.GoHome:
					// マイページへ
					this.sendMessageScreen( screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Home );
					m_bForceClose = true;

					m_Step = eStep.OutInit;
					break;

				case objectWarningDialog.eResult.GoShop:
					// 買い物へ
					this.sendMessageScreen( screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Shop );
					m_bForceClose = true;

					m_Step = eStep.OutInit;
					break;

				case objectWarningDialog.eResult.GoUnit:
					// クラスへ
					this.sendMessageScreen( screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Unit );
					m_bForceClose = true;

					m_Step = eStep.OutInit;
					break;

				case objectWarningDialog.eResult.GoItem:
					// 備品
					this.sendMessageScreen( screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Pub, 3 );
					m_bForceClose = true;

					m_Step = eStep.OutInit;
					break;

				case objectWarningDialog.eResult.GoEquip:
					// 装備
					this.sendMessageScreen( screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Pub, 4 );
					m_bForceClose = true;

					m_Step = eStep.OutInit;
					break;

				case objectWarningDialog.eResult.GoPartyEdit:
					// 編成
					this.sendMessageScreen( screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Unit, 2 );
					m_bForceClose = true;

					m_Step = eStep.OutInit;
					break;
				}
				break;
			
			case eStep.RankingStartDialogInit:
                //	ダイアロク生成
                CommonDialog dialog = new CommonDialog();

                //	ダイアロクを管理下に置く
                m_rankingStartDialog = dialog.getMediator();
				// The dialog becomes a child through addObject; while its mediator is open,
				// sendButtonMessage ignores this panel's own buttons.
				this.addObject( dialog , string.Empty);

                string OkString     = SystemManager.getMessageManager().getMessage( EResourceMessage.SYSTEM , 2 );
                string message      = SystemManager.getMessageManager().getFormatMessage( EResourceMessage.START_AUTO, 474);

                // A small dialog with one OK button, which is colored red and also set as the back
                // button.
                m_rankingStartDialog.setupDialog( CommonDialog.Small ,message,false,false, OkString);
                m_rankingStartDialog.setButtonType(0, CommonDialog.ButtonType.ColorRed);

                m_rankingStartDialog.setToneDown(true);
                m_rankingStartDialog.setBackButton(0);

				m_Step = eStep.RankingStartDialog;
				break;
            case eStep.RankingStartDialog:
				// Any fixed result leads Home and forces a close; until then the step stays here.
				if(m_rankingStartDialog.resultFix == true){
					// マイページへ
					this.sendMessageScreen( screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Home );
					m_Step = eStep.OutInit;
					m_bForceClose = true;
				}
				break;
				
			case eStep.RaidStartDialogInit:
				//	ダイアロク生成
				CommonDialog raidDialog = new CommonDialog();
			
				//	ダイアロクを管理下に置く
				m_rankingStartDialog = raidDialog.getMediator();
				this.addObject( raidDialog , string.Empty);
			
				string raidOkString     = SystemManager.getMessageManager().getMessage( EResourceMessage.SYSTEM , 2 );
				string raidMessage      = SystemManager.getMessageManager().getFormatMessage( EResourceMessage.START_AUTO, 695);
			
				m_rankingStartDialog.setupDialog( CommonDialog.Small ,raidMessage,false,false, raidOkString);
				m_rankingStartDialog.setButtonType(0, CommonDialog.ButtonType.ColorRed);
			
				m_rankingStartDialog.setToneDown(true);
				m_rankingStartDialog.setBackButton(0);
			
				m_Step = eStep.RaidStartDialog;
				break;
			case eStep.RaidStartDialog:
				// Same handling as the ranking notice: any fixed result goes Home and forces a
				// close.
				if(m_rankingStartDialog.resultFix == true){
					// マイページへ
					this.sendMessageScreen( screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Home );
					m_Step = eStep.OutInit;
					m_bForceClose = true;
				}
				break;
			case eStep.End:	
                // Repeats every frame while in End; the step never changes here, so the loop stops
                // after one pass.
                setActiveFlag(false);

				break;
			}

			// ボタンフラグ初期化
			m_SelectButton = eSelectButton.None;

		} while( Step != m_Step );
	}

	public override object messageCallback( object message, object[] args )
	{

		if( message is screenArenaMenu.eSendMessage )
		{
			switch((screenArenaMenu.eSendMessage)message)
			{
			// Only sets the flag; it takes effect the next time Wait runs with no WebView open, or
			// decides the ending in Out.
			case screenArenaMenu.eSendMessage.Close:
				m_bForceClose = true;
				return null;

			case screenArenaMenu.eSendMessage.IsClose:
				// Returned boxed as a bool.
				return m_Step == eStep.End;
			}
		}

		// WarningDialogへ投げる
		if( m_WarningDialog == null ){ return null; }
		// Other messages go to the warning dialog when one exists and otherwise return null.
		return m_WarningDialog.messageCallback( message, args );
	}

	public override void prepareDraw()
	{
		base.prepareDraw();
	}

	public override void prepareProg()
	{
		base.prepareProg();
	}

	public override bool dead()
	{
		return base.dead();
	}

	public override void release()
	{
        // Hidden before the base release runs.
        setActiveFlag(false);

		// 戻る
		base.release();

	}

	public override bool sendButtonMessage( InputReceiveParam pParam )
	{
		// While a start notice dialog is open, every press skips this block and goes straight to
		// the base handler.
		if( null == m_rankingStartDialog || m_rankingStartDialog.close )
		{
			// Arena buttons only record a choice here; ButtonAction acts on it during update's
			// Wait step.
			if( eButtonUniqueId.ArenaMenu == (eButtonUniqueId)pParam.iId_ )
			{
				switch( ( eButtonLocalId ) pParam.iLocalId_ )
				{
				case eButtonLocalId.Back:
				case eButtonLocalId.Back2:
					m_SelectButton = eSelectButton.Back;
					break;
	
				case eButtonLocalId.Entry:
					// When kenka_close_flag is set the press is dropped and no choice is recorded.
					if( ! syncMypageDataDefine_.kenka_close_flag ) m_SelectButton = eSelectButton.Entry;
					break;
	
				case eButtonLocalId.Prize:
					m_SelectButton = eSelectButton.Prize;
					break;
				
				case eButtonLocalId.Ranking:
					m_SelectButton = eSelectButton.Ranking;
					break;
				
				case eButtonLocalId.EventInfo:
					m_SelectButton = eSelectButton.EventInfo;
					break;

				case eButtonLocalId.EventInfo2:
					m_SelectButton = eSelectButton.EventInfo2;
					break;
				}
			}
			else
			if( eButtonUniqueId.System == (eButtonUniqueId)pParam.iId_ )
			{
				eButtonSystemLocalId localId = (eButtonSystemLocalId)pParam.iLocalId_;

				switch( localId )
				{
					// The system back key plays the cancel sound here and returns true without
					// passing the press to the base handler.
					case eButtonSystemLocalId.Back:
						GameManager.playSe( GameManager.eSeType.SeType_Cancel );
						m_SelectButton = eSelectButton.Back;
						DebugLog.Print( "backButton" , DebugLog.Category.ALL );
						return true;
				}
			}
		}
		// Presses not consumed above, and all presses during a notice dialog, go to the base
		// handler.
		return base.sendButtonMessage( pParam );
	}
	//-------------------------------------------------
	// private 
	//-------------------------------------------------
	// 次のご褒美があるか
	private bool isExistNextPrize()
	{
		// get_nextから取得するので、0のときはご褒美が無い
		return 0 != m_NextReward.need_point;
	}

	// 次のご褒美の必要ポイント
	private int GetNextPrizeNeedPoint()
	{
		// get_nextから取得している
		return (int)m_NextReward.need_point;
	}

	// 保持するポイント数
	private int GetHavePoint()
	{
		if( null != m_ArenaRef )
		{
			return m_ArenaRef.battle_point;
		}
		else
		{
			// Without arena data the point label shows 100 and the win label, below, shows 10.
			return 100;
		}
	}

	// 勝利数
	private int GetNumWin()
	{
		if( null != m_ArenaRef )
		{
			return m_ArenaRef.win;
		}
		else
		{
			return 10;
		}
	}

	// ご褒美種類取得
	private DataList.eCategory GetPrizeIconType()
	{
		// ご褒美がない場合の処理
		if( ! isExistNextPrize() )
		{
			// With no next reward the icon uses the question item category.
			return DataList.eCategory.QuestionItem;
		}

		return DataList.GetCategory( m_NextReward.uid, m_NextReward.attribute );
	}

	// ご褒美アイコン画像データのNo
	private int GetPrizeImageNo()
	{
		if( ! isExistNextPrize() )
		{
			return 1;	// はてなマーク(databaseのNo)
		}
		return m_NextReward.image_no;
	}

	// ご褒美アイコン生成
	private void CreatePrizeIcon()
	{
		// いったんUITextureオブジェクトにアイコンをセットしてそのサイズを参照(アイコンのサイズは100x100でUI上も100x100表示)
		GameObject TextureManageObj =  getManageGameObject( (int)EUiObject.PrizeIcon );
		UnitIcon Icon = new UnitIcon();
		Icon.parentObject = TextureManageObj;
		addObject( Icon, string.Empty );

		Icon.SetCategory( GetPrizeIconType(), false );
		// Rarity is applied only when nonzero; otherwise the icon keeps its default.
		if( 0 != m_NextReward.rarity ){
			Icon.SetRarity( m_NextReward.rarity );
		}

		Icon.SetAppend( DataList.eAppendType.None );
		Icon.SetUnderText( string.Empty );
		Icon.SetUpperText( string.Empty );
		Icon.SetNewText( string.Empty );

		// リソース名取得
		string resource;
		// With no reward the downloadable question image is loaded; otherwise the name is built
		// from the reward uid and image_no.
		if( ! isExistNextPrize() )
		{
			resource = GameManager.getDownLoadResourceName( GameManager.eDownLoadResourceType.UI_QuestionPng, 0 );
		}
		else
		{
			resource = GameManager.getUniqueIdToImage( m_NextReward.uid, m_NextReward.image_no );
		}

		// The id is returned at once while the texture may still be loading, which is why the Load
		// step polls isLoaded.
		m_PrizeResourceId = ResourceManager.requestLoadCache( resource, EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE );
		Icon.SetTexture( m_PrizeResourceId );

		// アイコンのサイズはUI上も100x100のサイズ
		UIWidget widget = TextureManageObj.GetComponent<UIWidget>();
		// Size and depth come from the placeholder widget, so a 100x100 widget gives a scale of
		// (100, 100, 1); without a widget 94x94 at depth 50 is used.
		if( null != widget )
		{
			Icon.setScale( new Vector3( widget.width, widget.height, 1.0f ) );
			Icon.setDepthVal( widget.depth );
		}
		else
		{
			Icon.setScale( new Vector3( 94.0f, 94.0f, 1.0f ) );
			Icon.setDepthVal( 50 );
		}
	}

	// 使用するUIをScriptから操作しやすいように登録
	private void PickUseUi()
	{
		m_UseUi.PrizeIcon = getManageGameObject( (int)EUiObject.PrizeIcon ).GetComponent<UITexture>();
		m_UseUi.PrizeLabel = getManageGameObject( (int)EUiObject.PrizeLabel ).GetComponent<UILabel>();

		m_UseUi.RecordRank = getManageGameObject( (int)EUiObject.RecordRank ).GetComponent<UILabel>();
		m_UseUi.RecordPoint = getManageGameObject( (int)EUiObject.RecordPoint ).GetComponent<UILabel>();
		m_UseUi.RecordWin = getManageGameObject( (int)EUiObject.RecordWin ).GetComponent<UILabel>();

		// The title label is searched by name under the TitleAnimAfter object instead of the
		// TitleLabel entry.
		m_UseUi.TitleLabel = getGameObject( getManageGameObject( (int)EUiObject.TitleAnimAfter ) , "bar-title_label" ).GetComponent<UILabel>();

		// Beginアニメーションが再生されているので強制的に停止
		m_UseUi.TopAnim = getManageGameObject( (int)EUiObject.TopAnim ).GetComponent<Animation>();
		// Children of TitleAnim are hidden and those of TitleAnimAfter shown; the title Animation
		// used afterwards comes from TitleAnimAfter.
		Utility.setActiveFlagGameObjectInChildren( getManageGameObject( (int)EUiObject.TitleAnim ), false);		// 更新制限のない方がIn前には見えてはならないのでfalse
		Utility.setActiveFlagGameObjectInChildren( getManageGameObject( (int)EUiObject.TitleAnimAfter ), true);
		m_UseUi.TitleAnim = getManageGameObject( (int)EUiObject.TitleAnimAfter ).GetComponent<Animation>();
	}

	// Beginアニメーションが再生されているので強制的に停止
	private void StopBeginAnim()
	{
		// アニメーションを止める
		m_UseUi.TopAnim.Stop();
		// Reads m_UseUi, so it must run after PickUseUi, as initialize does.
		m_UseUi.TitleAnim.Stop();
		// Turned off so the default clips do not start on their own when InInit shows the object.
		m_UseUi.TopAnim.playAutomatically = false;
		m_UseUi.TitleAnim.playAutomatically = false;

		// 0フレーム再生して出ているビューを初めの状態に持って行く
		Utility.setAnimZeroFrame( m_UseUi.TopAnim, null );
		Utility.setAnimZeroFrame( m_UseUi.TitleAnim, null );
	}
	
	// 起動時の文章を作成
	private void WriteInit()
	{
		// ヘルプメッセージをセット
		sendMessageScreen( screenMyPage.eReceiveMessage.HelpMessage, SystemManager.getMessageManager().getMessage( EResourceMessage.START_AUTO, 433 ) );

		// ごほうびがセットされている時
		// ごほうびがセットされていない時
		if( isExistNextPrize() )
		{
			// The required point count is inserted into a format message.
			m_UseUi.PrizeLabel.text = SystemManager.getMessageManager().getFormatMessage( EResourceMessage.START_AUTO, 434, GetNextPrizeNeedPoint() );
		}
		else
		{
			m_UseUi.PrizeLabel.text = SystemManager.getMessageManager().getMessage( EResourceMessage.START_AUTO, 435 );
		}

		m_UseUi.RecordRank.text = SystemManager.getMessageManager().getMessage( EResourceMessage.START_AUTO, 436 );			// ランク
		// Points and wins come from GetHavePoint and GetNumWin, which cover a null m_ArenaRef.
		m_UseUi.RecordPoint.text = SystemManager.getMessageManager().getFormatMessage( EResourceMessage.START_AUTO, 437, GetHavePoint() );		// ポイント	
		m_UseUi.RecordWin.text = SystemManager.getMessageManager().getFormatMessage( EResourceMessage.START_AUTO, 438, GetNumWin() );			// 勝利数
		m_UseUi.TitleLabel.text = SystemManager.getMessageManager().getMessage( EResourceMessage.START_AUTO, 432 );	// アリーナ参加

		// 右上の見出し画像の差し替え
		if( isExistNextPrize() )
		{
			// The caption sprite follows the same reward test as the label above.
			Utility.setSpriteNo( getManageGameObject( (int)EUiObject.NextPrize ), szUiSpriteName[ (int)eUiSprite.NextPrize ] );
		}
		else
		{
			Utility.setSpriteNo( getManageGameObject( (int)EUiObject.NextPrize ), szUiSpriteName[ (int)eUiSprite.Preparation ] );
		}
	}

	private void ButtonAction()
	{
		switch( m_SelectButton )
		{
		// Setting m_bBack makes the isOut check in the same Wait pass move to OutInit.
		case eSelectButton.Back:
			m_bBack = true;
			GameManager.playSe( GameManager.eSeType.SeType_Cancel );
			m_SelectButton = eSelectButton.None;
			break;

		case eSelectButton.Entry:
            //	ランキング戦開始時刻を過ぎているかチェック
            bool isRankingStart = (bool)this.sendMessageScreen(screenArenaMenu.eReceiveMessage.IsRankingStart);
            // Both the screen flag and the timer must agree: with the flag true and 0 seconds left
            // the ranking notice opens; with 30 seconds left the normal entry continues.
            if (isRankingStart && m_arenaMenuTimer.getRankingStartRemainTotalSeconds() <= 0)
            {
                m_Step = eStep.RankingStartDialogInit;

                // ボタンフラグ初期化
                m_SelectButton = eSelectButton.None;
                break;
            }

			// The raid check comes second, so a started ranking takes precedence.
			if( (bool)this.sendMessageScreen( screenMyPage.eReceiveMessage.IsRaid ))
			{
				m_Step = eStep.RaidStartDialogInit;
				
				// ボタンフラグ初期化
				m_SelectButton = eSelectButton.None;
				break;
			}
			
			// WarningDialogの作成
			if( m_WarningDialog != null )
			{
				// A dialog left from an earlier cancelled entry is released before a new one is
				// made.
				m_WarningDialog.requestDead();
				m_WarningDialog = null;
			}

            m_WarningDialog = new objectWarningDialog();
            m_WarningDialog.Init( 7, this.getScreenId() );
			
			// On failure m_bOut is set, so the isOut check after ButtonAction moves to OutInit and
			// Out later sends NextCategory.
			if( m_WarningDialog.Create() )
			{
				// 正常に生成できたので終了を待つ
				m_Step = eStep.DialogInit;
			}
			else
			{
				// 強制的に戻る
				m_WarningDialog.requestDead();
				m_WarningDialog = null;

				m_bOut = true;

				GameManager.playSe( GameManager.eSeType.SeType_DecisionL );

				// ボタンフラグ初期化
				m_SelectButton = eSelectButton.None;
			}
			break;

		// Prize and Ranking run the same two start checks before opening their WebView.
		case eSelectButton.Prize:
			// ランキング戦開始時刻を過ぎているかチェック
			bool isRankingPrizeStart = (bool)this.sendMessageScreen(screenArenaMenu.eReceiveMessage.IsRankingStart);
			if (isRankingPrizeStart && m_arenaMenuTimer.getRankingStartRemainTotalSeconds() <= 0)
			{
				m_Step = eStep.RankingStartDialogInit;

				// ボタンフラグ初期化
				m_SelectButton = eSelectButton.None;
				break;
			}
			
			if( (bool)this.sendMessageScreen( screenMyPage.eReceiveMessage.IsRaid ))
			{
				m_Step = eStep.RaidStartDialogInit;
			
				// ボタンフラグ初期化
				m_SelectButton = eSelectButton.None;
				break;
			}
            // WebView生成
            WebView.create("https://production.game.example/Server/v13010/Webviews/arenaPrize");

            // Webview展開中ののだめ
            ButtonEnableAndShorcutOff( false );

			// Buttons and shortcuts stay disabled until WebViewAction finds the view gone.
			m_bWebView = true;

			GameManager.playSe( GameManager.eSeType.SeType_DecisionM );

			// ボタンフラグ初期化
			m_SelectButton = eSelectButton.None;
			break;
			
		case eSelectButton.Ranking:
			// ランキング戦開始時刻を過ぎているかチェック
			bool isRankingRankStart = (bool)this.sendMessageScreen(screenArenaMenu.eReceiveMessage.IsRankingStart);
			if (isRankingRankStart && m_arenaMenuTimer.getRankingStartRemainTotalSeconds() <= 0)
			{
				m_Step = eStep.RankingStartDialogInit;
				
				// ボタンフラグ初期化
				m_SelectButton = eSelectButton.None;
				break;
			}

			if( (bool)this.sendMessageScreen( screenMyPage.eReceiveMessage.IsRaid ))
			{
				m_Step = eStep.RaidStartDialogInit;
				
				// ボタンフラグ初期化
				m_SelectButton = eSelectButton.None;
				break;
			}

            // WebView生成
            WebView.create("https://production.game.example/Server/v13010/Webviews/arenaRanking");

            // Webview展開中ののだめ
            ButtonEnableAndShorcutOff( false );

			m_bWebView = true;

			GameManager.playSe( GameManager.eSeType.SeType_DecisionM );

			// ボタンフラグ初期化
			m_SelectButton = eSelectButton.None;
			break;
			
		// The event info choices open their WebView without the start checks.
		case eSelectButton.EventInfo:
			// 説明ページへ
			// WebView生成
			WebView.create( "https://production.game.example/Server/v13010/Webviews/rankingHelp" );

			// Webview展開中ののだめ
			ButtonEnableAndShorcutOff( false );

			m_bWebView = true;

			GameManager.playSe( GameManager.eSeType.SeType_DecisionM );

			// ボタンフラグ初期化
			m_SelectButton = eSelectButton.None;
			break;

		case eSelectButton.EventInfo2:
			// 説明ページへ
			// WebView生成
			WebView.create( "https://production.game.example/Server/v13010/Webviews/raidHelp" );
			
			// Webview展開中ののだめ
			ButtonEnableAndShorcutOff( false );
			
			m_bWebView = true;
			
			GameManager.playSe( GameManager.eSeType.SeType_DecisionM );
			
			// ボタンフラグ初期化
			m_SelectButton = eSelectButton.None;
			break;
		}
	}

	// ダイアログの終了確認
	private bool isEndWarningDialog()
	{
		return m_WarningDialog.isEndDialog();
	}

	// WebViewの処理
	void WebViewAction()
	{
		GameObject WebView;

		// webviewの終了
		WebView = Utility.getGameObject( null, "WebView" );
		// The view counts as closed once no scene object named WebView is found.
		if( null == WebView )
		{
			m_bCloseWebView = true;
		}

		// 戻す
		if( m_bCloseWebView )
		{
			// Clearing both flags lets the next Wait pass handle buttons again.
			m_bWebView = false;
			m_bCloseWebView = false;

			// ボタンを復帰
            ButtonEnableAndShorcutOff( true );
		}
	}

	// 渡されればそのボタンを有効化し、渡されなければ無効化する
	private void ButtonEnableAndShorcutOff( bool in_Flg )
	{
		ButtonEnable( in_Flg );

		// On disable the shortcuts are backed up before being disabled, so the restore on enable
		// brings back their earlier state.
		if( in_Flg )
		{
			// ショートカットボタンの復活
			this.sendMessageScreen( screenMyPage.eReceiveMessage.RestoreShortcut, 0 );
		}
		else
		{
			// ショートカットボタンの無効化
			this.sendMessageScreen( screenMyPage.eReceiveMessage.BackupShortcut, 0 );
			this.sendMessageScreen( screenMyPage.eReceiveMessage.SetShortcutDisable, 0 );
		}
	}

	// ボタンの有効無効を設定
	private void ButtonEnable( bool in_Flg )
	{
		GameObject obj;

		// Only these four managed buttons are toggled.
		obj = getManageGameObject( (int)EUiObject.ButtonBack );
		obj.GetComponent<UIButton>().enabled = in_Flg;
		obj.GetComponent<UIButtonMessage>().enabled = in_Flg;

		obj = getManageGameObject( (int)EUiObject.ButtonEntry );
		obj.GetComponent<UIButton>().enabled = in_Flg;
		obj.GetComponent<UIButtonMessage>().enabled = in_Flg;

		obj = getManageGameObject( (int)EUiObject.ButtonPrize );
		obj.GetComponent<UIButton>().enabled = in_Flg;
		obj.GetComponent<UIButtonMessage>().enabled = in_Flg;

		obj = getManageGameObject( (int)EUiObject.ButtonRanking );
		obj.GetComponent<UIButton>().enabled = in_Flg;
		obj.GetComponent<UIButtonMessage>().enabled = in_Flg;
	}

	// 戻る事が確定しているか
	private bool isOut()
	{
		// True once Back was chosen or the warning dialog could not be created.
		return m_bOut || m_bBack;
	}

	// アニメーション名取得
	private string GetAnimName( eUiAnim in_Anim )
	{
		return szUiAnimName[ (int)in_Anim ];
	}

	// アニメーションを再生(In)
	private void PlayInAnim()
	{
		// Both clips start together; isEndInOutAnim waits for both to finish.
		m_UseUi.TitleAnim.Play( GetAnimName( eUiAnim.TitleIn ) );
		m_UseUi.TopAnim.Play( GetAnimName( eUiAnim.TopIn ) );
	}

	// アニメーションを再生(Out)
	private void PlayOutAnim()
	{
		m_UseUi.TitleAnim.Play( GetAnimName( eUiAnim.TitleOut ) );
		m_UseUi.TopAnim.Play( GetAnimName( eUiAnim.TopOut ) );
	}

	private bool isEndInOutAnim()
	{
		// Reports done only when neither animation is playing.
		if( m_UseUi.TitleAnim.isPlaying ){ return false; }
		if( m_UseUi.TopAnim.isPlaying ){ return false; }
		return true;
	}

	// アニメーション終了確認
	private bool isEndAnim( GameObject in_Obj )
	{
		if( null != in_Obj && null != in_Obj.animation )
		{
			return !in_Obj.animation.isPlaying;
		}
		return true;
	}
}
