/*
 * Builds the quest-list section of the quest screen: one panel per story type, with NEW and
 * NOT_CLEAR tags, an open state and an optional downloaded banner. initialize fetches quest
 * progress and the side-quest timer from the owning screen, derives a QuestPanelInfo for each
 * story type, builds the panels into a grid and parks the scroll view off-screen. update then runs
 * a step machine: load the banners and wait for the grid, slide in, wait for a press recorded by
 * sendButtonMessage, slide out, tell the parent which category to open, and stop in End.
 * messageCallback lets the parent force a close and ask whether End has been reached. The steps
 * share mStep, mSelectBtton, mGridReposition and mScrollViewX.
 */
using UnityEngine;
using System.Collections.Generic;


//! クエストメインスクリーン：オブジェクトクエスト
public class objectQuestSelect : Base2DObject
{

	//! スクロールを有効にするパネル数
	private const int NUM_SCROLL = 4;

	//! UIオブジェクト
	private enum EUiObject
	{
		Title,
		TitleText,
		ScrollView,
		ScrollBar,
		Atari,
		Grid,
		Panel,
		Visible,
		TitleGateNotice,
		Max,
	};

	/// <summary>
	/// getManageGameObject is called with EUiObject values as indices into the objects set up from
	/// this array, so the entries must stay in enum order; there are nine, matching Max.
	/// </summary>
	private static readonly string[] szUiObjectName	=
	{
		"ttl_lq_cho",	"label_cp","bnr_scr_lq_cho",	"scr_lq_cho",	"atari_lq_cho",	"grid_lq_cho",	"bnr_lq_cho",	"visible_lq_cho",	"gate-notice",
	};

	//! UIオブジェクト
	private enum EUiButtonObject
	{
		Button,			//!< ボタン
		ButtonBg,		//!< ボタン
		TagNew,			//!< タグ_NEW
		TagNotClear,	//!< タグ_クリアステージが存在します
		Max,
	};

	/// <summary>
	/// Each panel calls setupManageObjects with this array and is then read with EUiButtonObject
	/// indices, so the order must match that enum.
	/// </summary>
	private static readonly string[] szUiButtonObjectName	=
	{
		"btn_lq_cho_bnr00",	"tex_lq_cho_bnr00",	"tag_new",	"tag_not_clear",
	};


	//! ボタンID
	private enum eButtonLocalId
	{
		None = 0,
		/// <summary>
		/// These values are compared with the pressed button's local id in sendButtonMessage; Panel
		/// follows Back and so takes 47.
		/// </summary>
		Back = 46,
		Panel,
		EventQuest = 51,
	}


	//! ステップ
	private enum eStep
	{
		LoadInit	= 0,
		Load,

		InInit,
		In,

		WaitInit,
		Wait,

		OutInit,
		Out,
		End,

		/// <summary>
		/// PeriodEnds shows a one-button dialog and returns to Wait once it is closed.
		/// </summary>
		PeriodEnds,

		/// <summary>
		/// ListOut, ListIn and ListInWait rebuild the panels from the existing info list and end in
		/// Wait.
		/// </summary>
		ListOut,
		ListIn,
		ListInWait,
	}

	//! クエストパネル情報
	private class QuestPanelInfo
	{
		public INetReqMypages_getAsyncMypageData.SStoryType mStoryType = null;
		public screenQuest.eQuestType mQuestType = screenQuest.eQuestType.None;
		public Base2DObject mPanelObject = null;	//!< パネルオブジェクト
		/// <summary>
		/// Zero means no banner load was requested; the banner helpers skip such entries.
		/// </summary>
		public uint mBannerResourceId = 0;
		/// <summary>
		/// Position in questProgress_.storyTypeList; it is also stored on the panel's button and
		/// matched by getQuestPanelInfo when that button is pressed.
		/// </summary>
		public int mId			= 0;
		/// <summary>
		/// Set equal to mId, so the sort keeps the server order.
		/// </summary>
		public int mPrio		= 0;
		public bool mIsNew		= false;
		public bool mIsNotClear	= false;
		public bool mIsOpen		= false;
	}

	private UIScrollView				mScrollView;
	private UIActiveControll			mActiveControll;
	private eStep 						mStep 				= eStep.LoadInit;
	/// <summary>
	/// Last button recorded during Wait; read by the Wait and Out steps.
	/// </summary>
	private eButtonLocalId				mSelectBtton		= eButtonLocalId.None;
	/// <summary>
	/// story_group of the pressed panel; in Out, 0, 1 and 2 select the Main, Sub and Side
	/// categories.
	/// </summary>
	private uint						mSelectQuestGroup	= 0;
	private List<QuestPanelInfo>		mQuestPanelInfoList	= new List<QuestPanelInfo>();
	private List<GameObject> 			mAnimationObject    = new List<GameObject>();
	/// <summary>
	/// Set by the first OnReposition after the panels are built and cleared by
	/// createQuestPanelObject; the Load and ListIn steps wait for it.
	/// </summary>
	private bool						mGridReposition     = false;
	/// <summary>
	/// Resting x of the scroll view; it is pushed one screen width left while hidden and put back
	/// here when the panels slide in.
	/// </summary>
	private float						mScrollViewX		= 0.0f;
	/// <summary>
	/// Set by the Close message: Wait then leaves without a press, and Out sends no category.
	/// </summary>
	private bool						mForceClose			= false;

	private INetReqMypages_getAsyncMypageData.SQuestProgress	questProgress_ = null;
	private questSideTimer										questSideTimer_ = null;

	// 期間終了用の参照
	private CommonDialog.Mediator	Dialog_ = null;

	//! 初期化
	public override void initialize()
	{
		// Order matters: progress and timer must be fetched before createQuestPanelInfoList reads
		// them, and the info list must exist before createQuestPanelObject builds panels from it.
		base.initialize();

		//--- マネージャからオブジェクトを検索して管理対象に入れる
		// 配置物
		setupManageObjects( szUiObjectName );

		// フレームワーク管理が有効である
		setActiveFlag( true );

		//--- 進行状況情報の取得
		questProgress_ = (INetReqMypages_getAsyncMypageData.SQuestProgress)sendMessageScreen( screenMyPage.eReceiveMessage.GetQuestProgress, new System.Object[]{} );

		//--- サイドクエストタイマーの取得
		questSideTimer_ = (questSideTimer)sendMessageScreen( screenMyPage.eReceiveMessage.GetSideQuestTimer, new System.Object[]{} );


		//--- クエスト情報の作成
		createQuestPanelInfoList();


		//--- タイトルテキスト
		MessageManager messageManager = SystemManager.getMessageManager();
		// The title clip is stopped here; InInit plays its in clip later.
		getManageGameObject( (int)EUiObject.Title ).animation.Stop();
		// メッセージデータ反映
		getManageGameObject( (int)EUiObject.TitleText ).GetComponent<UILabel>().text = messageManager.getMessage( EResourceMessage.START_AUTO , 175 );	//　クエスト一覧


		//--- Active制御設定
		// 位置設定
		Rect partsRect = Utility.calcWidgetsRect( getManageGameObject( (int)EUiObject.Visible ) );
		// Moves the Visible region's left edge to 1.5 maximum screen widths left of the origin,
		// further than the one screen width by which the scroll view is parked below.
		partsRect.xMin = -SystemManager.getScreenWidthMax() * 1.5f;
		Utility.setWidgetRect( getManageGameObject( (int)EUiObject.Visible ), partsRect );

		// 非表示制御設定
		mActiveControll = Utility.getOrAddComponent<UIActiveControll>( getManageGameObject( (int)EUiObject.Visible ) );


		//--- クエストパネル作成
		createQuestPanelObject();


		//--- グリッド設定
		UIGrid grid = getManageGameObject( (int)EUiObject.Grid ).GetComponent<UIGrid>();
		// リポジション通知設定
		grid.onReposition = new UIGrid.OnReposition( OnReposition );
		// リポジション
		grid.repositionNow = true;


		//--- ScrollView設定.
		GameObject scrollView = getManageGameObject( (int)EUiObject.ScrollView );
		// Kept in a field because OnReposition resets the view's position once the grid is laid
		// out.
		mScrollView = scrollView.GetComponent<UIScrollView>();

		// ドラッグ効果を通常に
		mScrollView.dragEffect = UIScrollView.DragEffect.Momentum;

		// リセット
		mScrollView.ResetPosition();


		//--- 警報表示
		sendMessageScreen( screenMyPage.eReceiveMessage.HelpMessage , new System.Object[]{ messageManager.getMessage( EResourceMessage.START_AUTO , 176 ) } );	//　クエストにチャレンジしてみよう。


		//--- スクリーン左側に動かしておく
		Vector3 pos = getManageGameObject( (int)EUiObject.ScrollView ).transform.localPosition;
		// Records the resting x before parking; with a rest x of 0 and a maximum width of 1280,
		// the view sits at -1280 until InInit restores 0.
		mScrollViewX = pos.x;
		getManageGameObject( (int)EUiObject.ScrollView ).transform.localPosition = new Vector3( mScrollViewX - SystemManager.getScreenWidthMax() , pos.y , pos.z );


		//--- クエストパネルが４件未満の場合はスクロールしない
		if( mQuestPanelInfoList.Count < NUM_SCROLL )
		{
			// With fewer than NUM_SCROLL panels, for example 3, scrolling and the scroll bar are
			// turned off; with 4 or more, both are on.
			getManageGameObject( (int)EUiObject.ScrollView ).GetComponent<UIScrollView>().enabled = false;
			getManageGameObject( (int)EUiObject.ScrollBar ).SetActive(false);
		}
		else
		{
			getManageGameObject( (int)EUiObject.ScrollView ).GetComponent<UIScrollView>().enabled = true;
			getManageGameObject( (int)EUiObject.ScrollBar ).SetActive(true);
		}


		//--- タイトルを非表示に
		setManageObjectVisible( (int)EUiObject.Title, false );

		// ステートを遷移させる
		mStep = eStep.LoadInit;

		// Cleared so that PeriodEndsProc builds a new dialog the first time it runs.
		Dialog_ = null;
	}

	//! リポジション
	private void OnReposition()
	{
		// Acts only on the first reposition after panels are built: it fits the Atari widget to
		// the grid's widgets, resets the scroll and raises the flag that Load and ListIn wait for.
		if( !mGridReposition )
		{
			Rect partsRect = Utility.calcWidgetsRect( getManageGameObject( (int)EUiObject.Grid ) );
			Utility.setWidgetRect( getManageGameObject( (int)EUiObject.Atari ), partsRect );

			mScrollView.ResetPosition();

			mGridReposition = true;
		}
	}

	//! 初期化
	public override void _initialize()
	{
		base._initialize();
	}

	//アニメーション開始
	private void playInAnimation()
	{
		List<GameObject> gameObjectList = new List<GameObject>( mQuestPanelInfoList.Count );

		// Panels are handed over in reverse list order.
		for( int i = mQuestPanelInfoList.Count - 1 ; i >= 0 ; i-- )
		{
			gameObjectList.Add( mQuestPanelInfoList[i].mPanelObject.getGameObject() );
		}


		// The returned objects are kept so isEndAnimation can poll the same set.
		mAnimationObject = screenQuest.AddInAnimation( gameObjectList, getManageGameObject( (int)EUiObject.Visible ) );

		for ( int i = 0; i < mAnimationObject.Count ; ++i )
		{
			mAnimationObject[i].animation.Play("In");
		}
	}


	//アニメーション開始
	private void playOutAnimation()
	{
		List<GameObject> gameObjectList = new List<GameObject>( mQuestPanelInfoList.Count );

		for( int i = mQuestPanelInfoList.Count - 1 ; i >= 0 ; i-- )
		{
			gameObjectList.Add( mQuestPanelInfoList[i].mPanelObject.getGameObject() );
		}

		// Replaces the set held from the in animation, so isEndAnimation then tracks the out
		// animation.
		mAnimationObject = screenQuest.AddOutAnimation( gameObjectList, getManageGameObject( (int)EUiObject.Visible ) );

		for ( int i = 0; i < mAnimationObject.Count ; ++i )
		{
			mAnimationObject[i].animation.Play("Out");
		}
	}


	//! 終了判定
	private bool isEndAnimation()
	{
		// Returns the same result as screenQuest.IsEndAnimation for the set most recently started.
		if( !screenQuest.IsEndAnimation( mAnimationObject ) )
		{
			return false;
		}

		return true;
	}

	//! 更新
	public override void update()
	{
		base.update();

		switch( mStep )
		{
		// Runs once after initialize and only requests the banner textures.
		case eStep.LoadInit:
			startBannerTextureLoad();

			// ステートを遷移させる
			mStep = eStep.Load;
			break;
		case eStep.Load:
			// Waits for both the first grid reposition and every requested banner, because
			// setBannerTexture writes into panel objects using loaded resources.
			if( !mGridReposition )
			{
				break;
			}
			if( !isBannerTextureLoaded() )
			{
				break;
			}
			setBannerTexture();

			mStep = eStep.InInit;
			break;
		case eStep.InInit:
			//--- スクロールビューの位置を復元
			Vector3 pos = getManageGameObject( (int)EUiObject.ScrollView ).transform.localPosition;
			// Restoring the saved x brings the panels back from one screen width to the left.
			getManageGameObject( (int)EUiObject.ScrollView ).transform.localPosition = new Vector3( mScrollViewX , pos.y , pos.z );


			//--- 画面に表示
			setManageObjectVisible( (int)EUiObject.Title, true );
			setManageObjectVisible( (int)EUiObject.TitleGateNotice, false );


			//--- In演出開始
			getManageGameObject( (int)EUiObject.Title ).animation.Play("ui_06_cpmission-in");


			//--- 開始
			playInAnimation();


			// ステートを遷移させる
			mStep = eStep.In;
			break;
		case eStep.In:
			// アニメ終了待ち
			if( !isEndAnimation() )
			{
				break;
			}
			// In needs both the panel animations and the title clip to finish.
			if( getManageGameObject( (int)EUiObject.Title ).animation.isPlaying )
			{
				break;
			}

			// ステートを遷移させる
			mStep = eStep.WaitInit;
			break;
		case eStep.WaitInit:
			// リセット
			mSelectBtton = eButtonLocalId.None;

			// ステートを遷移させる
			mStep = eStep.Wait;
			break;
		case eStep.Wait:
			// Remains in Wait until a button is recorded or a forced close arrives.
			if( !mForceClose &&
				mSelectBtton == eButtonLocalId.None )
			{
				break;
			}

			// Every branch below ends in OutInit. Clearing the Back choice keeps Out from sending
			// a quest category, since sendButtonMessage has already asked for Home.
			if( mSelectBtton == eButtonLocalId.Back )
			{
				mSelectBtton = eButtonLocalId.None;
				mStep = eStep.OutInit;
			}

			// パネルが押された
			if( mSelectBtton == eButtonLocalId.Panel )
			{
				// ステートを遷移させる
				mStep = eStep.OutInit;
			}
			// クエストではないイベントクエストボタンが押された
			else
			{
				// ステートを遷移させる
				mStep = eStep.OutInit;
			}
			break;
		// Stays here until the dialog is closed, then returns to Wait.
		case eStep.PeriodEnds:
			mStep = PeriodEndsProc();
			break;
		case eStep.OutInit:
			//--- Out演出開始
			getManageGameObject( (int)EUiObject.Title ).animation.Play("ui_06_cpmission-out");

			// 開始
			playOutAnimation();

			// ステートを遷移させる
			mStep = eStep.Out;
			break;
		case eStep.Out:
			// アニメ終了待ち
			if( !isEndAnimation() )
			{
				break;
			}
			if( getManageGameObject( (int)EUiObject.Title ).animation.isPlaying )
			{
				break;
			}

			// On a forced close no category is sent. Otherwise a panel press sends Main, Sub or
			// Side for group 0, 1 or 2, and nothing for any other group; EventQuest sends Event.
			// In every case the step then becomes End.
			if( !mForceClose )
			{
				// パネルが押された
				if( mSelectBtton == eButtonLocalId.Panel )
				{
					//--- メッセージ送信
					// ステートを遷移させる
					switch( mSelectQuestGroup )
					{
					case 0:
						sendMessageScreen( screenQuest.eReceiveMessage.ChangeCategory , new System.Object[]{ screenQuest.eCategory.Main } );
						break;
					case 1:
						sendMessageScreen( screenQuest.eReceiveMessage.ChangeCategory , new System.Object[]{ screenQuest.eCategory.Sub } );
						break;
					case 2:
						sendMessageScreen( screenQuest.eReceiveMessage.ChangeCategory , new System.Object[]{ screenQuest.eCategory.Side } );
						break;
					}
				}
				// クエストではないイベントクエストボタンが押された
				else if( mSelectBtton == eButtonLocalId.EventQuest )
				{
					sendMessageScreen( screenQuest.eReceiveMessage.ChangeCategory , new System.Object[]{ screenQuest.eCategory.Event } );
				}
			}

			// ステートを遷移させる
			mStep = eStep.End;
			break;
		// End is final; messageCallback answers IsClose with true only from here.
		case eStep.End:
			// 終了時は何も送らない
			break;
		// Each of these procs returns the next step, and the current step if it is still waiting.
		case eStep.ListOut:
			mStep = ListOutProc();
			break;
		case eStep.ListIn:
			mStep = ListInProc();
			break;
		case eStep.ListInWait:
			mStep = ListInWaitProc();
			break;
		}
	}

	//! 解放
	public override void release()
	{
		// フレームワーク管理が無効である
		setActiveFlag( false );

		//--- アニメーション用オブジェクト解放
		mAnimationObject.Clear();

		//--- バナー用テクスチャを解放
		releaseBannerTexture();

		//--- クエストパネルオブジェクトを破棄
		foreach( QuestPanelInfo questPanelInfo in mQuestPanelInfoList )
		{
			// mPanelObject is assigned in createQuestPanelObject; each one is asked to be removed
			// here after its banner texture has been released.
			questPanelInfo.mPanelObject.requestDead();
		}

		base.release();
	}

	//! ボタンメッセージ送信
	public override bool sendButtonMessage( InputReceiveParam pParam )
	{
		// Buttons are handled only in Wait; in every other step the base class gets them.
		if( mStep == eStep.Wait )
		{
			if( pParam.iId_ == 13 )
			{
				//--- 戻るボタン
				switch( (eButtonLocalId)pParam.iLocalId_ )
				{
				case eButtonLocalId.Back:
					// Back asks the parent for Home right away and records Back so Wait moves on
					// to the out animation.
					GameManager.playSe( GameManager.eSeType.SeType_Cancel );
					sendMessageScreen( screenMyPage.eReceiveMessage.ChangeCategory , new System.Object[]{ screenMyPage.eCategory.Home } );
					mSelectBtton = eButtonLocalId.Back;
					return true;
				case eButtonLocalId.Panel:
					//--- プレイ
					GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
					// iUserValue_ carries the mId that createQuestPanelObject stored with
					// SetValue. The group is saved for the Out step, while the story type goes to
					// GameManager and the parent screen immediately.
					QuestPanelInfo file = getQuestPanelInfo( (uint)pParam.iUserValue_ );
					mSelectQuestGroup = file.mStoryType.story_group;
					mSelectBtton = eButtonLocalId.Panel;
					GameManager.setStoryType( file.mStoryType.story_type );
					sendMessageScreen( screenQuest.eReceiveMessage.SetStoryType , new System.Object[]{ file.mStoryType } );
					return true;
				case eButtonLocalId.EventQuest:
					//--- 決定音を再生
					GameManager.playSe( GameManager.eSeType.SeType_DecisionM );

					// Only recorded; the Event category is sent in Out after the animations end.
					mSelectBtton = eButtonLocalId.EventQuest;
					return true;
				}
			}
			else if( pParam.iId_ == 1 )
			{
				//--- システムのボタン
				eButtonSystemLocalId nSystemLocalId = (eButtonSystemLocalId)pParam.iLocalId_;

				switch( nSystemLocalId )
				{
				// This Back requests Home but records no button, so Wait keeps waiting unless a
				// close arrives.
				case eButtonSystemLocalId.Back:
					GameManager.playSe( GameManager.eSeType.SeType_Cancel );
					sendMessageScreen( screenMyPage.eReceiveMessage.ChangeCategory , new System.Object[]{ screenMyPage.eCategory.Home } );
					return true;
				}
			}
		}
		return base.sendButtonMessage( pParam );
	}

	//! メッセージコールバック
	public override System.Object messageCallback( System.Object message, params System.Object[] args )
	{
		// Close only sets a flag that Wait and Out read; IsClose returns a boxed bool; all other
		// messages go to the base class.
		if( message is screenQuest.eSendMessage )
		{
			switch( (screenQuest.eSendMessage)message )
			{
			case screenQuest.eSendMessage.Close:
				mForceClose = true;
				return null;
			case screenQuest.eSendMessage.IsClose:
				return( mStep == eStep.End );
			}
		}

		return base.messageCallback( message , args );
	}

	//! 期間終了処理
	private eStep PeriodEndsProc()
	{
		// The first call builds the dialog and each call polls it; once it is closed the reference
		// is dropped and Wait is returned.
		eStep step = mStep;

		if( Dialog_ == null )
		{
			// ダイアログ生成
			CommonDialog dialog = new CommonDialog();
			Dialog_ = dialog.getMediator();
			string[] buttonName = new string[]
			{
				SystemManager.getMessageManager().getMessage( EResourceMessage.START_AUTO , 0 ),		//「O K」
			};
			addObject( dialog );

			// 定型説明用の設定
			Dialog_.setupDialog( CommonDialog.Small , SystemManager.getMessageManager().getMessage( EResourceMessage.START_AUTO , 185 ) , false , false , buttonName );
			// Button 0, the only button, is red and also serves as the dialog's back action.
			Dialog_.setButtonType( 0 , CommonDialog.ButtonType.ColorRed );
			Dialog_.setBackButton( 0 );

			// トーンダウン
			Dialog_.setToneDown( true );
		}

		if( Dialog_.close )
		{
			step = eStep.Wait;
			Dialog_ = null;
		}
		return step;
	}

	//! クエストパネルの作成
	private void createQuestPanelInfoList()
	{
		//--- 作成
		QuestPanelInfo info;
		// Builds one entry per story type, in list order.
		for( int i = 0 ; i < questProgress_.storyTypeList.Count ; i++ )
		{
			//--- パネル作成
			info = new QuestPanelInfo();
			info.mId = i;
			info.mStoryType = questProgress_.storyTypeList[i];

			// A story_group outside 0 to 2 leaves mQuestType as None.
			switch( info.mStoryType.story_group )
			{
			case 0:
				info.mQuestType = screenQuest.eQuestType.Main;
				break;
			case 1:
				info.mQuestType = screenQuest.eQuestType.Sub;
				break;
			case 2:
				info.mQuestType = screenQuest.eQuestType.Side;
				break;
			}


			//--- ステージ状態のチェック
			bool isNew		= false;
			bool isNotClear	= false;
			// questsList is indexed by story_type, not by i. A stage that is not cleared sets
			// isNotClear; for a side story this holds only once that stage's start timer has 0 or
			// fewer seconds left, and the timer reports 0 for a stage index past its own list.
			for( int j = 0 ; j < questProgress_.questsList[(int)info.mStoryType.story_type].list.Count ; j++ )
			{
				//--- クリア状態のチェック
				if( !questProgress_.questsList[(int)info.mStoryType.story_type].list[j].is_clear )
				{
					//--- サイドクエストなら
					if( info.mStoryType.story_group == 2 )
					{
						if( 0 >= questSideTimer_.getStartTimerRemainTotalSeconds( (int)info.mStoryType.story_type , j ) )
						{
							isNotClear = true;
						}
					}
					else
					{
						isNotClear = true;
					}
				}

				//--- クエストステージの数だけ回る
				for( int k = 0 ; k < questProgress_.questsList[(int)info.mStoryType.story_type].list[j].quest_data.Count ; k++ )
				{
					//--- プレイ状態のチェック
					if( questProgress_.questsList[(int)info.mStoryType.story_type].list[j].quest_data[k].is_play == 0 )
					{
						//--- サイドクエストなら
						if( info.mStoryType.story_group == 2 )
						{
							if( 0 >= questSideTimer_.getStartTimerRemainTotalSeconds( (int)info.mStoryType.story_type , j ) )
							{
								isNew = true;
							}
						}
						else
						{
							isNew = true;
						}
						break;
					}
				}
			}
			info.mIsNew = isNew;

			// NEW takes precedence, so NOT_CLEAR is shown only when nothing is new.
			if( isNew )
			{
				info.mIsNotClear = false;
			}
			else
			{
				info.mIsNotClear = isNotClear;
			}

			//--- クエストが有効かチェックする
			if( questProgress_.questsList[(int)info.mStoryType.story_type].list.Count > 0 )
			{
				//--- サイドクエストなら
				if( info.mStoryType.story_group == 2 )
				{
					//--- サイドクエストが開始しているかチェック
					if( 0 >= questSideTimer_.getStartTimerRemainTotalSeconds( (int)info.mStoryType.story_type , 0 ) )
					{
						// A side story opens once the start timer of its first stage has run out.
						info.mIsOpen = true;
					}
					else
					{
						// A side story that has not started is closed and shows neither tag.
						info.mIsOpen = false;
						info.mIsNew = false;
						info.mIsNotClear = false;
					}
				}
				else
				{
					info.mIsOpen = true;
				}
			}
			else
			{
				// A story with no stages is closed, so its button is disabled.
				info.mIsOpen = false;
			}

			info.mPanelObject = null;
			info.mPrio = i;
			mQuestPanelInfoList.Add( info );
		}

		//--- 表示順にソート
		mQuestPanelInfoList.Sort(
			delegate( QuestPanelInfo a , QuestPanelInfo b )
			{
				// Keys are the distinct indices 0..n-1, so the subtraction cannot overflow and the
				// order is fixed.
				return a.mPrio - b.mPrio;
			}
		);
	}

	//! クエストパネル情報の取得
	private QuestPanelInfo getQuestPanelInfo( uint id )
	{
		// Linear search by mId; returns null when no entry matches.
		foreach( QuestPanelInfo info in mQuestPanelInfoList )
		{
			if( info.mId == id )
			{
				return info;
			}
		}
		return null;
	}

	//! バナー用テクスチャ読み込み開始
	void startBannerTextureLoad()
	{
		// A banner_no of 0 means no banner; such entries keep mBannerResourceId at 0.
		foreach( QuestPanelInfo info in mQuestPanelInfoList )
		{
			//--- バナーが設定されていない場合は何もしない
			if( info.mStoryType.banner_no == 0 )
			{
				continue;
			}

			//--- ダウンロードファイル名を作る
			string resourcePath = GameManager.getDownLoadResourceName( GameManager.eDownLoadResourceType.QuestSelectBanner , (int)info.mStoryType.banner_no );

			//--- ファイル読み込み開始
			info.mBannerResourceId = ResourceManager.requestLoad( resourcePath, EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE, false );
		}
	}

	//! バナー用テクスチャ読み込み待ち
	bool isBannerTextureLoaded()
	{
		// Returns false at the first requested texture that has not loaded yet, and true when none
		// were requested.
		foreach( QuestPanelInfo info in mQuestPanelInfoList )
		{
			//--- バナーが設定されていない場合は何もしない
			if( info.mBannerResourceId == 0 )
			{
				continue;
			}

			//--- ファイルの読み込み待ち
			if( !ResourceManager.isLoaded( info.mBannerResourceId ) )
			{
				return false;
			}
		}

		return true;
	}

	//! バナー用テクスチャセット
	void setBannerTexture()
	{
		// Needs the panel objects, so it runs again after each rebuild in ListOutProc and
		// ListInProc.
		foreach( QuestPanelInfo info in mQuestPanelInfoList )
		{
			//--- バナーが設定されていない場合は何もしない
			if( info.mBannerResourceId == 0 )
			{
				continue;
			}

			//--- テクスチャセット
			info.mPanelObject.getManageGameObject( (int)EUiButtonObject.ButtonBg ).GetComponent<UITexture>().mainTexture = ResourceManager.getTexture( info.mBannerResourceId );
		}
	}

	//! バナー用テクスチャ解放
	void releaseBannerTexture()
	{
		// Calls release for every entry and zeroes each id, so the load and set helpers skip the
		// entry afterwards.
		foreach( QuestPanelInfo info in mQuestPanelInfoList )
		{
			//--- ファイルを破棄
			ResourceManager.release( info.mBannerResourceId , true );
			info.mBannerResourceId = 0;
		}
	}

	//! 未クリアのステージが存在するか
	bool isNotClearMainStory( INetReqMypages_getAsyncMypageData.SStoryType storyType )
	{
		// True if any stage is not cleared; unlike createQuestPanelInfoList, it does not check
		// side-quest timers.
		bool isNotClear = false;
		for( int i = 0 ; i < questProgress_.questsList[(int)storyType.story_type].list.Count ; i++ )
		{
			//--- クリア状態のチェック
			if( !questProgress_.questsList[(int)storyType.story_type].list[i].is_clear )
			{
				isNotClear = true;
			}
		}
		return isNotClear;
	}

	//! 未プレイステージがチェックするメインストーリー
	bool isNewMainStory( INetReqMypages_getAsyncMypageData.SStoryType storyType )
	{
		//--- ストーリー状態のチェック
		bool isNew = false;
		// True if any stage has a quest with is_play 0; the break ends only the inner loop.
		for( int i = 0 ; i < questProgress_.questsList[(int)storyType.story_type].list.Count ; i++ )
		{
			//--- クエストステージの数だけ回る
			for( int j = 0 ; j < questProgress_.questsList[(int)storyType.story_type].list[i].quest_data.Count ; j++ )
			{
				//--- プレイ状態のチェック
				if( questProgress_.questsList[(int)storyType.story_type].list[i].quest_data[j].is_play == 0 )
				{
					isNew = true;
					break;
				}
			}
		}
		return isNew;
	}

	//! クエストパネルオブジェクト作成
	void createQuestPanelObject()
	{
		// The Panel object is active only while the panels are built and is hidden again at the
		// end.
		getManageGameObject( (int)EUiObject.Panel ).SetActive( true );

		Vector3 pos = getManageObject( (int)EUiObject.Panel ).getRootGameObject().transform.localPosition;
		pos.y = 0;
		int i = 0;

		foreach( QuestPanelInfo info in mQuestPanelInfoList )
		{
			// Each panel is fetched by the name panel_ followed by its position, then initialized
			// at once and parented to the grid.
			info.mPanelObject = getManageObject( (int)EUiObject.Panel , "panel_" + i );
			initializeImmediate( addObject( info.mPanelObject , info.mPanelObject.getRootGameObject() ) );
			info.mPanelObject.getGameObject().transform.parent = getManageGameObject( (int)EUiObject.Grid ).transform;
			// Each panel starts one unit lower than the previous one, so panel 2 sits at y = -2,
			// before the grid lays them out.
			info.mPanelObject.getGameObject().transform.localPosition = new Vector3( pos.x , ( pos.y - i ) , pos.z );

			// Registers the panel with the Visible region's active control.
			mActiveControll.AddObject( info.mPanelObject.getGameObject() , null , 10000 );

			//--- ボタンオブジェクト取得
			info.mPanelObject.setupManageObjects( szUiButtonObjectName );

			//--- プレイ用データを設定
			info.mPanelObject.getManageGameObject( (int)EUiButtonObject.Button ).GetComponent<UIButtonMessage>().SetValue( info.mId );

			//--- プレイボタンを動作可能にする
			info.mPanelObject.getManageGameObject( (int)EUiButtonObject.Button ).GetComponent<UIButton>().isEnabled = info.mIsOpen;

			//--- NEWの表示設定
			info.mPanelObject.getManageGameObject( (int)EUiButtonObject.TagNew ).SetActive( info.mIsNew );

			//--- NOT_CLEARの表示設定
			info.mPanelObject.getManageGameObject( (int)EUiButtonObject.TagNotClear ).SetActive( info.mIsNotClear );

			i++;
		}

		// Cleared so the next OnReposition runs its one-time fitting again and the Load or ListIn
		// step waits for it.
		mGridReposition = false;

		getManageGameObject( (int)EUiObject.Panel ).SetActive( false );
	}

	//! クエストパネルオブジェクト破棄
	void deleteQuestPanelObject()
	{
		//--- クエストパネルオブジェクトを破棄
		foreach( QuestPanelInfo info in mQuestPanelInfoList )
		{
			// Marks each panel for removal; the info entries and banner ids are kept for the
			// rebuild.
			info.mPanelObject.requestDead();
		}
	}

	//! クエストパネルリストout処理
	private eStep ListOutProc()
	{
		eStep step = mStep;

		// Once the out animation ends, the panels are rebuilt from the existing info, so the tags
		// are not recomputed. Banners are set from textures that are already loaded, the grid is
		// laid out again, and the view is parked left before ListIn.
		if( isEndAnimation() )
		{
			//--- クエストパネル破棄
			deleteQuestPanelObject();


			//--- クエストパネル作成
			createQuestPanelObject();


			//--- バナーの設定
			setBannerTexture();


			//--- グリッド設定
			UIGrid grid = getManageGameObject( (int)EUiObject.Grid ).GetComponent<UIGrid>();
			// リポジション通知設定
			grid.onReposition = new UIGrid.OnReposition( OnReposition );
			// リポジション
			grid.repositionNow = true;


			//--- ScrollView設定.
			GameObject scrollView = getManageGameObject( (int)EUiObject.ScrollView );
			mScrollView = scrollView.GetComponent<UIScrollView>();

			// リセット
			mScrollView.ResetPosition();


			//--- スクリーン左側に動かしておく
			Vector3 pos = getManageGameObject( (int)EUiObject.ScrollView ).transform.localPosition;
			mScrollViewX = pos.x;
			getManageGameObject( (int)EUiObject.ScrollView ).transform.localPosition = new Vector3( mScrollViewX - SystemManager.getScreenWidthMax() , pos.y , pos.z );


			// ステートを遷移させる
			step = eStep.ListIn;
		}
		return step;
	}

	//! クエストパネルリストin処理
	private eStep ListInProc()
	{
		// Waits for the new grid's reposition, then restores the x, starts the in animation and
		// moves to ListInWait.
		eStep step = mStep;

		//--- リポジション待ち
		if( mGridReposition )
		{
			//--- バナーの設定
			setBannerTexture();


			//--- パネルの表示
			Vector3 pos = getManageGameObject( (int)EUiObject.ScrollView ).transform.localPosition;
			getManageGameObject( (int)EUiObject.ScrollView ).transform.localPosition = new Vector3( mScrollViewX , pos.y , pos.z );


			//--- 開始
			playInAnimation();


			// ステートを遷移させる
			step = eStep.ListInWait;
		}
		return step;
	}

	//! クエストパネルリストinwait処理
	private eStep ListInWaitProc()
	{
		// Returns Wait once the in animation has ended.
		eStep step = mStep;

		//--- アニメーション待ち
		if( isEndAnimation() )
		{
			step = eStep.Wait;
		}
		return step;
	}
}
