/*
 * Runs the chapter-select screen for the current story type. initialize reads quest progress and
 * event flags from the owning screen and builds the title, character image and scroll list. update
 * then drives a step machine through loading, the in-animation, waiting for input, the
 * out-animation and End, with an optional story-event detour before the in-animation.
 * ScrollControll calls back through the IScrollData members to create, fill, refresh and release
 * button clones, where board is a position in buttons_ and index is a scroll row. A button press
 * or a Close message sets the flags that the Wait step polls, and the scroll bar value is restored
 * per story type and saved again in release.
 */
using UnityEngine;
using System.Collections.Generic;

public class objectQuestMain : objectQuestCommon, ScrollControll<int>.IScrollData
{
	#region 定数
	//-------------------------------------------------------------
	// 定数
	//-------------------------------------------------------------

	// 2DUiオブジェクトの要素
	private enum EUiObject : int
	{
		/// <summary>
		/// Each value is a position in szUiObjectName, and setupManageObjects registers the objects
		/// in that order, so both lists must keep the same order and length (11 entries). Max is
		/// the count.
		/// </summary>
		Title = 0,
		TitleText,
		TitleGateNotice,
		ScrollView,
		ScrollBar,
		Atari,
		Grid,
		Button,
		Chara,
		Visible,
		CharaParent,

		Max,
	}

	// 2DUiボタンオブジェクトの要素
	private enum EUiButtonObject : int
	{
		/// <summary>
		/// Values are positions in szUiButtonObjectName, which each button clone registers through
		/// setupManageObjects, so the two lists must stay in step.
		/// </summary>
		Button			= 0,
		ButtonBg		= 1,
		New				= 2,
		Clear			= 3,
		Effect			= 4,
		Chapter			= 5,
		Title			= 6,
		Event			= 7,
		Time			= 8,
		Max,
	}

	// ボタンの種類
	private enum eButtonLocalId : int
	{
		/// <summary>
		/// Compared with the local id of incoming button messages. None means nothing is chosen
		/// yet, and the Wait step stays put while it holds.
		/// </summary>
		None			= 0,
		Back			= 1,
		EventQuest		= 3,
		Item			= 4,
	}

	// ステップ
	private enum eStep : int
	{
		/// <summary>
		/// update advances through these in declaration order, except that Event is entered from
		/// Load only when startEvent succeeds, and it returns to InInit.
		/// </summary>
		LoadInit,		// ロード初期化
		Load,			// ロード

		InInit,			// イン初期化
		In,				// イン

		WaitInit,		// 入力受付初期化
		Wait,			// 入力受付

		OutInit,		// アウト初期化
		Out,			// アウト

		End,			// 終了

		Event,			// イベント開始
	}

	// スクロールの表示数
	private const int NUM_SCROLL = 5;
	#endregion

	#region 変数
	//-------------------------------------------------------------
	// 変数
	//-------------------------------------------------------------
	private eStep step_;
	private Vector2 buttonLeftTop_;
	private Vector2	buttonSize_;
	/// <summary>
	/// Button clones made by CreateScrollItem. A board number is the position of a clone in this
	/// list.
	/// </summary>
	private List<Base2DObject> buttons_;
	private UIScrollView scrollView_;
	/// <summary>
	/// Bonus display registered for each board. The old entry is removed before a new one is
	/// stored, so a board keeps at most one registration.
	/// </summary>
	private Dictionary<int, questBonusData> bonusDataList_;

	/// <summary>
	/// Cache id of the requested bust-up texture, or 0 when nothing was requested. It is released
	/// in release.
	/// </summary>
	private uint charaResourceId_;				// キャラクターリソースID
	/// <summary>
	/// 0 means no character image. It becomes non-zero only through setupImageData, which runs only
	/// when the chapter list is not empty.
	/// </summary>
	private int charaResourceIndex_;			// キャラクターリソースインデックス
	private int charaImageOffset_;              // キャラクターリソース画像表示オフセット

	/// <summary>
	/// Obtained from the owning screen. questsList is indexed by storyType_, and its list holds the
	/// chapters shown as scroll rows.
	/// </summary>
	private INetReqMypages_getAsyncMypageData.SQuestProgress questProgress_;
	private uint storyType_;
	private eButtonLocalId selectButton_;
	private List<GameObject> animationObjects_;
	/// <summary>
	/// On-screen x of the scroll view. initialize parks the view one maximum screen width to the
	/// left of it, and InInit moves it back.
	/// </summary>
	private float scrollViewX_;
	/// <summary>
	/// Stays false until UpdateWidgetRect first runs. The Load step waits on it, so the layout is
	/// settled before anything is shown.
	/// </summary>
	private bool gridReposition_;
	/// <summary>
	/// Set by the Close message. It ends the Wait step without a selection and skips the category
	/// change in Out.
	/// </summary>
	private bool forceClose_;
	/// <summary>
	/// Alpha of the character image. Reset to 1 in setupImageData and lowered by 0.1 for each frame
	/// of the Out step.
	/// </summary>
	private float charaFadeRate_ = 1.0f;
	private int eventSubNo_ = -1;
	private INetReqEventScripts_setEventFlags.SEventScriptFlags eventFlags_;
	/// <summary>
	/// Id of the event script screen, or 0 when none is running. Polled in the Event step and
	/// deleted in release.
	/// </summary>
	private uint iScriptScreenId_ = 0;
	private ScrollControll<int> scrollControll_;
	#endregion

	#region UI
	//-------------------------------------------------------------
	// UI
	//-------------------------------------------------------------
	private static readonly string[] szUiObjectName =
	{
		"title_cp",
		"label_cp",
		"gate-notice",
		"cplist-scroll_cp",
		"scroll_cp",
		"atari_cp",
		"grid_cp",
		"cplist_cp",
		"chara_cp",
		"visible_cp",
		"cut-in_cp",
	};

	/// <summary>
	/// Indexed by EUiButtonObject. Looked up inside each button clone, not in this screen.
	/// </summary>
	private static readonly string[] szUiButtonObjectName =
	{
		"cplist-bg_cp",
		"button",
		"tag-new_cp",
		"tag-clear_cp",
		"effect_cp",
		"cplist-number_cp",
		"cplist-title_cp",
		"cplist-event_cp",
		"cplist-time_cp",
	};
	#endregion



	#region ビルトイン関数
	//-------------------------------------------------------------
	// ビルトイン関数
	//-------------------------------------------------------------
	// 初期化
	public override void initialize()
	{
		base.initialize();

		MessageManager msg = SystemManager.getMessageManager();

		// クエスト進行状態の取得
		questProgress_ = (INetReqMypages_getAsyncMypageData.SQuestProgress)sendMessageScreen(screenMyPage.eReceiveMessage.GetQuestProgress);
		// クエストストーリータイプの取得
		storyType_ = GameManager.getStoryType();
		// イベントフラグ情報取得
		eventFlags_ = (INetReqEventScripts_setEventFlags.SEventScriptFlags)sendMessageScreen(screenMyPage.eReceiveMessage.GetEventFlags);

		// Number of chapters for this story type. It decides whether a character image is set up
		// and whether scrolling is enabled.
		int listNum = questProgress_.questsList[(int)storyType_].list.Count;

		// オブジェクトをセットアップ
		setupManageObjects(szUiObjectName);
		setActiveFlag(true);
		// Stopped so that the title stays still until InInit plays its in-animation.
		getManageGameObject((int)EUiObject.Title).animation.Stop();

		// タイトルを設定
		MessageData.StoryTypeParamData paramData = GameManager.getStoryTypeParamData(storyType_);
		getManageGameObject((int)EUiObject.TitleText).GetComponent<UILabel>().text = paramData.msg;

		// キャラ設定
		charaResourceIndex_ = 0;

		// 可視オブジェクトを移動して画面外に出しておく
		Rect widgetRect = Utility.calcWidgetsRect(getManageGameObject((int)EUiObject.Visible));
		// Moves the left edge of the Visible widget 1.5 maximum screen widths left of the origin;
		// for example, a maximum width of 1280 gives an xMin of -1920.
		widgetRect.xMin = -SystemManager.getScreenWidthMax() * 1.5f;
		Utility.setWidgetRect(getManageGameObject((int)EUiObject.Visible), widgetRect);

		GameObject gridObject = getManageGameObject((int)EUiObject.Grid);
		// UIGrid is disabled so it doesn't lay out the clones. SetupScrollItem places each clone
		// at the position it is given.
		gridObject.GetComponent<UIGrid>().enabled = false;

		// データが1つでもあったらスクロールを有効化
		if (listNum > 0)
		{
			// setupImageData reads the last chapter entry, so it is called only when at least one
			// exists. With no chapters, charaResourceIndex_ stays 0 and no texture is loaded.
			setupImageData();
		}

		// ボタンとスクロールのセットアップ
		GameObject scrollViewObject = getManageGameObject((int)EUiObject.ScrollView);
		scrollView_ = scrollViewObject.GetComponent<UIScrollView>();
		buttons_ = new List<Base2DObject>();
		scrollControll_ = new ScrollControll<int>();
		bonusDataList_ = new Dictionary<int, questBonusData>();
		// buttons_ and bonusDataList_ are created before Setup(this), because the IScrollData
		// members below read them.
		scrollControll_.Setup(this);

		// ヘルプ
		sendMessageScreen(screenMyPage.eReceiveMessage.HelpMessage, msg.getMessage(EResourceMessage.START_AUTO, 148));

		// スクロールビューの座標をセットアップ
		Vector3 pos = getManageGameObject((int)EUiObject.ScrollView).transform.localPosition;
		scrollViewX_ = 0.0f;
		// Puts the scroll view one maximum screen width left of scrollViewX_. InInit restores x to
		// scrollViewX_.
		getManageGameObject((int)EUiObject.ScrollView).transform.localPosition = new Vector3(scrollViewX_ - SystemManager.getScreenWidthMax(), pos.y, pos.z);

		// スクロールバーセットアップ
		if (NUM_SCROLL > listNum)
		{
			// Fewer than NUM_SCROLL chapters (for example 3) disables scrolling and hides the bar.
			// With 5 or more, the bar takes the value saved for this story type.
			getManageGameObject((int)EUiObject.ScrollView).GetComponent<UIScrollView>().enabled = false;
			getManageGameObject((int)EUiObject.ScrollBar).SetActive(false);
		}
		else
		{
			// スクロールバーの位置を取得
			getManageGameObject((int)EUiObject.ScrollBar).GetComponent<UIScrollBar>().value = GameManager.GetScrollValue(GameManager.SaveScrollValueType.QuestChapter, storyType_);		

			getManageGameObject((int)EUiObject.ScrollView).GetComponent<UIScrollView>().enabled = true;
			getManageGameObject((int)EUiObject.ScrollBar).SetActive(true);
		}

		// 一時的に見えなくする
		setManageObjectVisible((int)EUiObject.Title, false);
		// Both stay hidden until InInit makes them visible and starts their animations.
		setManageObjectVisible((int)EUiObject.Chara, false);

		// カットインWidgetの補正
		GameObject cutInObject = GameObject.Find("cut-in_cp");
		// The cut-in widget is looked up by name anywhere in the scene. Its left and right anchors
		// are reset only if the object and its widget both exist.
		if(cutInObject != null)
		{
			UIWidget widget = cutInObject.GetComponent<UIWidget>();
			if(widget != null)
			{
				widget.leftAnchor = new UIRect.AnchorPoint( 0.0f );
				widget.rightAnchor = new UIRect.AnchorPoint( 0.0f );
			}
		}

		// update starts from here on its next call.
		step_ = eStep.LoadInit;
	}

	public override void _initialize()
	{
		base._initialize();
	}

	// インのアニメーションを再生
	private void playInAnimation()
	{
		// バネ親を含めたオブジェクトを取得する
		List<GameObject> listObject = new List<GameObject>(this.buttons_.Count);
		// Walks buttons_ backwards, so the last clone created comes first in the list handed to
		// the animation builder.
		for (int i = this.buttons_.Count - 1; i >= 0; --i)
		{
			// Gridでの表示が逆になる為、ここで反転
			listObject.Add(this.buttons_[i].getGameObject());
		}

		// インアニメーションの作成
		this.animationObjects_ = screenQuest.AddInAnimation(listObject, getManageGameObject((int)EUiObject.Visible));

		// アニメーション実行
		for (int i = 0; i < this.animationObjects_.Count; ++i)
		{
			// The created animation objects are kept in animationObjects_, so isEndAnimation can
			// check them in the In and Out steps.
			this.animationObjects_[i].animation.Play("In");
		}
	}

	// アウトのアニメーションを再生
	private void playOutAnimation()
	{
		// バネ親を含めたオブジェクトを取得する
		List<GameObject> listObject = new List<GameObject>(this.buttons_.Count);
		for (int i = this.buttons_.Count - 1; i >= 0; --i)
		{
			// Gridでの表示が逆になる為、ここで反転
			listObject.Add(this.buttons_[i].getGameObject());
		}

		// アウトアニメーションを作成
		this.animationObjects_ = screenQuest.AddOutAnimation(listObject, getManageGameObject((int)EUiObject.Visible));

		// アニメーション実行
		for (int i = 0; i < this.animationObjects_.Count; ++i)
		{
			this.animationObjects_[i].animation.Play("Out");
		}
	}

	// アニメーションが終了しているか
	private bool isEndAnimation()
	{
		// アニメーションを破棄し終わっているか
		if (screenQuest.IsEndAnimation(this.animationObjects_) == false)
		{
			// Checks only the objects from the most recent playInAnimation or playOutAnimation
			// call.
			return false;
		}

		return true;
	}

	// ストーリーイベントの開始
	private bool startEvent()
	{
		// 開始するイベントを取得
		eventSubNo_ = eventFlags_.GetFirstStartFlagId( (int)GameManager.eEventType.MainPrologue );
		// Gets the first MainPrologue event whose start flag is set. A result of -1 means there is
		// no event, and the method returns false.
		if( eventSubNo_ != -1 )
		{
			// イベントスクリプト開始
			EventParam addScreenParam;
			addScreenParam = new EventParam( GameManager.getEventToName( (int)GameManager.eEventType.MainPrologue, eventSubNo_ ), eventFlags_, (int)GameManager.eEventType.MainPrologue, eventSubNo_ );
			BaseScreen pScreen = new screenEvent( addScreenParam );
			// The returned id lets the Event step wait for the script screen to end, and lets
			// release delete it.
			iScriptScreenId_ = SystemManager.addScreen( ref pScreen, "Event" );

			// ショートカットボタンを無効状態で退避
			sendMessageScreen(screenMyPage.eReceiveMessage.BackupShortcut, 0);
			// The shortcuts are backed up before they are disabled. The Event step sends
			// RestoreShortcut once the script is over.
			sendMessageScreen(screenMyPage.eReceiveMessage.SetShortcutDisable, 0);

			return true;
		}

		return false;
	}

	// アップデート
	public override void update()
	{
		base.update();

		switch (step_)
		{
		case eStep.LoadInit:	// ロード初期化
			// A non-zero index means setupImageData found an image, so its texture is requested.
			// Otherwise the id is 0 and Load skips the loading wait.
			if( charaResourceIndex_ != 0 )
			{
				string fileName = GameManager.getDownLoadResourceName( GameManager.eDownLoadResourceType.UI_CharaBustUpPng, charaResourceIndex_ );
				charaResourceId_ = ResourceManager.requestLoadCache(fileName, EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE);
			}
			else
			{
				charaResourceId_ = 0;
			}

			step_ = eStep.Load;
			break;

		case eStep.Load:		// ロード
			// レイアウト確定
			if (gridReposition_ == false)
			{
				// Waits for UpdateWidgetRect to lay out the scroll area before anything is shown.
				break;
			}

			if( charaResourceIndex_ != 0 )
			{
				// キャラ画像ロード終了
				if (ResourceManager.isLoaded(charaResourceId_) == false)
				{
					// Polled each frame until the texture requested in LoadInit is ready.
					break;
				}

				// テクスチャセットアップ
				GameObject charaUiObject = getManageGameObject((int)EUiObject.Chara);
				charaUiObject.GetComponent<UITexture>().mainTexture = ResourceManager.getTexture(charaResourceId_);

				// 画像位置セットアップ
				setImagePosition();
			}
			else
			{
				// ユニット解放要素は見た目なしのため何もしない
				GameObject charaUiObject = getManageGameObject((int)EUiObject.Chara);
				// With no image, the texture is cleared, so the Chara widget shows nothing when it
				// becomes visible.
				charaUiObject.GetComponent<UITexture>().mainTexture = null;
			}

			// イベント開始
			if( startEvent() == true )
			{
				// A pending prologue event plays before the in-animation. The Event step returns
				// to InInit once it finishes.
				step_ = eStep.Event;
			}
			else
			{
				step_ = eStep.InInit;
			}
			break;

		case eStep.InInit:		// インアニメーション開始

			// 座標初期化
			Vector3 pos = getManageGameObject((int)EUiObject.ScrollView).transform.localPosition;
			// Brings the scroll view back from its parked position one screen to the left.
			getManageGameObject((int)EUiObject.ScrollView).transform.localPosition = new Vector3(scrollViewX_, pos.y, pos.z);

			// 見えるようにしておく
			setManageObjectVisible((int)EUiObject.Title, true);
			setManageObjectVisible((int)EUiObject.Chara, true);
			setManageObjectVisible((int)EUiObject.TitleGateNotice, false);

            getManageGameObject((int)EUiObject.Title).animation.Play("ui_06_cpselect-in");
			getManageGameObject((int)EUiObject.Chara).animation.Play("ui_06_cut-in");
			playInAnimation();

			step_ = eStep.In;
			break;

		case eStep.In:			// インアニメーション中
			// アニメーションが終了しているか
			if (isEndAnimation() == false)
			{
				// Waits for both the button animations and the title animation before accepting
				// input.
				break;
			}

			// タイトルのアニメーションが終了しているか
			if (getManageGameObject((int)EUiObject.Title).animation.isPlaying == true)
			{
				break;
			}

			step_ = eStep.WaitInit;
			break;

		case eStep.WaitInit:	// 入力受付開始
			// Any earlier choice is cleared. sendButtonMessage only records a choice while the
			// step is Wait.
			selectButton_ = eButtonLocalId.None;
			step_ = eStep.Wait;
			break;

		case eStep.Wait:		// 入力受付中
			// 入力またはフェードアウト開始コールバック
			if ((forceClose_ == false) && (selectButton_ == eButtonLocalId.None))
			{
				break;
			}

			// Reached when a button was chosen or the Close message set forceClose_.
			step_ = eStep.OutInit;
			break;

		case eStep.OutInit:		// アウトアニメーション開始

			getManageGameObject((int)EUiObject.Title).animation.Play("ui_06_cpselect-out");
			getManageGameObject((int)EUiObject.Chara).animation.Play("ui_06_cut-out");
			playOutAnimation();

			step_ = eStep.Out;
			break;

		// ImaageFadeOut runs on every frame of this step, including frames spent waiting for the
		// animations, so the image fades over about ten frames.
		case eStep.Out:			// アウトアニメーション中

			// 画像のフェードアウトをします
			ImaageFadeOut();

			if (isEndAnimation() == false)
			{
				break;
			}

			// タイトルのアニメーションが終了しているか
			if (getManageGameObject((int)EUiObject.Title).animation.isPlaying == true)
			{
				break;
			}

			// 入力時のみ処理
			if (forceClose_ == false)
			{
				// When the screen was closed from outside, no category change is sent. The choice
				// made in Wait decides which category is requested.
				switch (selectButton_)
				{
				case eButtonLocalId.Back:
					sendMessageScreen(screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.QuestSelect);
					break;

				case eButtonLocalId.EventQuest:
					sendMessageScreen(screenQuest.eReceiveMessage.ChangeCategory, screenQuest.eCategory.Event);
					break;

				case eButtonLocalId.Item:
					sendMessageScreen(screenQuest.eReceiveMessage.ChangeCategory, screenQuest.eCategory.Mission);
					break;
				}
			}

			// From here on, the IsClose message returns true.
			step_ = eStep.End;
			break;
			
		case eStep.Event:

			// An id of 0 means no script screen was added, so the shortcuts are restored at once.
			// Otherwise this step waits until that screen is no longer alive.
			if( iScriptScreenId_ != 0 )
			{
				if( SystemManager.isScreenAlive( iScriptScreenId_ ) == false )
				{
					// ショートカットボタンを元に戻す
					sendMessageScreen(screenMyPage.eReceiveMessage.RestoreShortcut, 0);

					iScriptScreenId_ = 0;

					eventSubNo_ = -1;

					step_ = eStep.InInit;
				}
			}
			else
			{
				// ショートカットボタンを元に戻す
				sendMessageScreen(screenMyPage.eReceiveMessage.RestoreShortcut, 0);

				iScriptScreenId_ = 0;

				eventSubNo_ = -1;

				step_ = eStep.InInit;
			}
			break;
		}

		scrollControll_.Update();
	}

	// 描画先に転送されている描画要素の反映に先駆けて別途行いたい描画設定処理を行う
	public override void prepareDraw()
	{
		base.prepareDraw();
	}
	
	// 登録された描画要素に対しての描画以降に先駆けて別途行いたい描画設定処理
	public override void prepareProg()
	{
		base.prepareProg();
	}
	
	// 死亡
	public override bool dead()
	{
		return base.dead();
	}
	
	// 解放
	public override void release()
	{
		// Saves the scroll bar position for this story type. initialize and UpdateWidgetRect read
		// it back next time.
		GameManager.SetScrollValue(GameManager.SaveScrollValueType.QuestChapter, storyType_, getManageGameObject((int)EUiObject.ScrollBar).GetComponent<UIScrollBar>().value);
		
		if (scrollControll_ != null)
		{
			scrollControll_.Release();
			scrollControll_ = null;
		}
		
		if( iScriptScreenId_ != 0 )
		{
			// An event screen still tracked when this screen is released is asked to be deleted.
			SystemManager.requestDelScreen( iScriptScreenId_ );
		}
		
		setActiveFlag(false);
		
		// キャラ画像IDの解放
		ResourceManager.release(charaResourceId_, true);
		
		base.release();
	}

    // [ボタンメッセージ送信] タッチ開始時Widget座標を取得
    public override bool sendButtonMessage(InputReceiveParam pParam)
    {
        // Buttons are handled here only in the Wait step. All other messages, and those in other
        // steps, go to the base class.
        if( step_ == eStep.Wait )
        {
            // ボタンからのメッセージ？
            if( pParam.iId_ == (int)eButtonUniqueId.Quest )
            {
                switch( (eButtonLocalId)pParam.iLocalId_ )
                {
                case eButtonLocalId.Back:			// モード選択へ
                    GameManager.playSe( GameManager.eSeType.SeType_Cancel );
                    selectButton_ = eButtonLocalId.Back;
                    return true;
                case eButtonLocalId.EventQuest:		// イベントクエストへ
                    GameManager.playSe( GameManager.eSeType.SeType_DecisionM );
                    selectButton_ = eButtonLocalId.EventQuest;
                    return true;
                case eButtonLocalId.Item:			// フリーミッションへ
                    GameManager.playSe( GameManager.eSeType.SeType_DecisionM );
                    // The button's user value is forwarded as the story index before the Mission
                    // category is requested in the Out step.
                    sendMessageScreen(screenQuest.eReceiveMessage.SetStoryIndex, pParam.iUserValue_, 0);
                    selectButton_ = eButtonLocalId.Item;
                    return true;
                }
            }
			// バックキーと共通ロジック
			else if( pParam.iId_ == (int)eButtonUniqueId.System )
			{
				switch((eButtonSystemLocalId)pParam.iLocalId_ )
				{
				// The system back button takes the same path as the screen's own Back button.
				case eButtonSystemLocalId.Back:
					GameManager.playSe( GameManager.eSeType.SeType_Cancel );
					selectButton_ = eButtonLocalId.Back;
					return true;
				default:
					break;
				}
			}
        }

        return base.sendButtonMessage(pParam);
    }


	// メッセージコールバック
	public override object messageCallback(object message, object[] args)
	{
		// Close only raises forceClose_, and the Wait step then starts the out-animation. IsClose
		// is true only once update has reached End.
		if (message is screenQuest.eSendMessage)
		{
			switch ((screenQuest.eSendMessage)message)
			{
			case screenQuest.eSendMessage.Close:
				forceClose_ = true;
				return null;

			case screenQuest.eSendMessage.IsClose:
				return (step_ == eStep.End);
			}
		}

		return base.messageCallback(message, args);
	}
	#endregion

	#region 関数
	//-------------------------------------------------------------
	// 関数
	//-------------------------------------------------------------
	//-------------------------------------------------------------
	/** キャラ画像のセットアップ
	*/
	//-------------------------------------------------------------
	private void setupImageData()
	{
		// Uses the last chapter in the list, so the list must not be empty, which initialize
		// checks. SetupScrollItem shows this same entry in row 0.
		ulong unitId = (ulong)questProgress_.questsList[(int)storyType_].list[questProgress_.questsList[(int)storyType_].list.Count - 1].unit_image_no;

		// キャラクター画像設定
		// 現在パーティで選択されているキャラクターよりストーリー解放をしているため、
		// パーティ変更で立ち画像の種類、位置が変わることはないので、
		// 一度リソースを読み込んだ後は読みなおしはしません
		charaImageOffset_  = GameManager.getUnitMasterSpecialImageTrimingX( unitId );

		// キャラクターリソース画像
		charaResourceIndex_ = GameManager.getUnitMasterImageNo( unitId );

		// アルファ値の初期化
		charaFadeRate_ = 1.0f;

		// タイトルオブジェクトからスプライトオブジェクトを取得
		GameObject uiVisibleObject = getManageGameObject((int)EUiObject.Chara);

		// ツイーンアルファを初期化
		UIWidget tweenWidget = uiVisibleObject.GetComponent<UIWidget>();
		// Restores full opacity, so a later fade-out starts from 1.
		tweenWidget.alpha = this.charaFadeRate_;
	}

	//-------------------------------------------------------------
	/** キャラ画像の座標セットアップ
	*/
	//-------------------------------------------------------------
	private void setImagePosition()
	{
		GameObject uiCharaObject = getManageGameObject((int)EUiObject.CharaParent);
		// Only x changes, using 444 - (offset + 80); for example, an offset of 20 gives x = 344. y
		// and z are kept.
		Vector3 v = uiCharaObject.transform.localPosition;
		// 基準からの距離のため立ち絵中央
		v.x = 444 - (this.charaImageOffset_ + 80);
		uiCharaObject.transform.localPosition = v;
	}

	//-------------------------------------------------------------
	/** キャラ画像をフェードアウトさせます

	*/
	//-------------------------------------------------------------
	private void ImaageFadeOut()
	{
		// 画像 フェードアウトします

		GameObject uiVisibleObject = getManageGameObject((int)EUiObject.Chara);
		// The rate is written to the widget before it is lowered, so each call shows the previous
		// frame's value. After the rate reaches 0 or below, later calls hold it at 0.
		UIWidget tweenWidget = uiVisibleObject.GetComponent<UIWidget>();

		// 透明度を代入
		tweenWidget.alpha = this.charaFadeRate_;

		// 画像の透明度をさげます
		if( this.charaFadeRate_ > 0.0f )
		{
			// まだ 表示
			// フェードアウト
			this.charaFadeRate_ -= 0.1f;
		}
		else
		{
			// もう透明にする
			this.charaFadeRate_ = 0.0f;
		}

		return ;
	}
	#endregion

	#region ScrollControll 実装
	//-------------------------------------------------------------
	// ScrollControll 実装
	//-------------------------------------------------------------
	// スクロールボタンのクローンの取得
	public GameObject scrollItemBase
	{
		// Template object that CreateScrollItem clones for each board.
		get { return getManageGameObject((int)EUiObject.Button); }
	}

	// スクロールの可視Widgetの取得
	public UIWidget scrollVisibleWidget
	{
		get { return getManageGameObject((int)EUiObject.Visible).GetComponent<UIWidget>(); }
	}

	// スクロールアイテムの数
	public int scrollItemCount
	{
		// One scroll row per chapter of the current story type.
		get { return questProgress_.questsList[(int)storyType_].list.Count; }
	}

	// スクロールのセル高さ
	public float scrollCellHeight
	{
		get { return getManageGameObject((int)EUiObject.Grid).GetComponent<UIGrid>().cellHeight; }
	}

	// スクロールの1要素生成
	public int CreateScrollItem()
	{
		// The new clone's board number is its position in buttons_, and it is named from that
		// number, for example button_0.
		int index = buttons_.Count;
		Base2DObject pButton = getManageObject((int)EUiObject.Button, "button_" + index);

		// インスタンス作成目的でInstantiateクローンする(本ゲームオブジェクトの子として扱う)のでリストに追加する
		initializeImmediate(addObject(pButton, pButton.getRootGameObject()));

		// クローンしたオブジェクトをセットアップ
		pButton.setupManageObjects(szUiButtonObjectName);
		// The clone stays hidden until SetupScrollItem fills it in.
		pButton.setActiveFlag(false);
		
		buttons_.Add(pButton);
		return index;
	}

	// スクロールの要素のセットアップ
	public void SetupScrollItem(int board, int index, Vector3 pos)
	{
		MessageManager msg = SystemManager.getMessageManager();

		// 使用配列順序がリストと逆なので補正
		int realIndex = questProgress_.questsList[(int)storyType_].list.Count - index - 1;

		// セットアップ
		Base2DObject pButton = buttons_[board];
		// Rows run in reverse of the list: realIndex = Count - index - 1, so with 6 chapters row 0
		// shows entry 5 and row 5 shows entry 0. The button stores realIndex as its value.
		pButton.getGameObject().transform.localPosition = pos;
		pButton.getManageGameObject((int)EUiButtonObject.Button).GetComponent<UIButtonMessage>().SetValue(realIndex);

		// 「NEW」表記を作るかどうか
		bool bNew = false;

		// プレイしていないクエストにNEWタグをつける
		foreach (INetReqMypages_getAsyncMypageData.SQuest q in questProgress_.questsList[(int)storyType_].list[realIndex].quest_data)
		{
			// A single unplayed quest in the chapter is enough to show the New tag.
			if (q.is_play == 0)
			{
				bNew = true;
				break;
			}
		}

		pButton.setManageObjectVisible((int)EUiButtonObject.New, bNew);
		// クリアフラグ
		pButton.setManageObjectVisible((int)EUiButtonObject.Clear, questProgress_.questsList[(int)storyType_].list[realIndex].is_clear);
		// エフェクト
		pButton.setManageObjectVisible((int)EUiButtonObject.Effect, false);

		// ボーナス
		questBonusData bonusData;
		// Any bonus registration left from an earlier use of this board is removed before the new
		// one is added.
		if (bonusDataList_.TryGetValue(board, out bonusData) == true)
		{
			removeBonusData(bonusData);
		}
		bonusDataList_[board] = addBonusData(
			pButton.getManageGameObject((int)EUiButtonObject.Event).GetComponent<UILabel>(),
			pButton.getManageGameObject((int)EUiButtonObject.Time).GetComponent<UILabel>(),
			null,
			questProgress_.questsList[(int)storyType_].list[realIndex].bonus_data,
			null
		);

		// 章情報セット
		pButton.getManageGameObject((int)EUiButtonObject.Chapter).GetComponent<UILabel>().text = msg.getFormatMessage(EResourceMessage.START_AUTO, 149, questProgress_.questsList[(int)storyType_].list[realIndex].chapter_no);

		// タイトル
		pButton.getManageGameObject((int)EUiButtonObject.Title).GetComponent<UILabel>().text = GameManager.getUniqueIdToName(questProgress_.questsList[(int)storyType_].list[realIndex].story_id);
		
		// 最新のクエスト(一番上)かつ未クリアならプッシュ通知画像表示
		if (realIndex == (questProgress_.questsList[(int)storyType_].list.Count - 1) && (!questProgress_.questsList[(int)storyType_].list[realIndex].is_clear)) {
			// The effect plays only on the row showing the last list entry, and only while that
			// chapter is not cleared.
			pButton.setManageObjectVisible((int)EUiButtonObject.Effect, true);
			pButton.getManageGameObject((int)EUiButtonObject.Effect).animation.Play();
		}else{
			pButton.setManageObjectVisible((int)EUiButtonObject.Effect, false);
		}

		// 表示
		pButton.setActiveFlag(true);
	}

	// スクロールの要素のリフレッシュ
	public void RefreshScrollItem(int board, int index, Vector3 pos)
	{
		// Rebuilds a board in place by unsetting it and then setting it up again for the given
		// row.
		UnsetScrollItem(board);
		SetupScrollItem(board, index, pos);
	}

	// スクロールの要素の破棄
	public void UnsetScrollItem(int board)
	{
		// The clone stays in buttons_ for reuse. Only its bonus registration is removed, and the
		// clone is hidden.
		Base2DObject pButton = buttons_[board];

		questBonusData bonusData;
		if (bonusDataList_.TryGetValue(board, out bonusData) == true)
		{
			removeBonusData(bonusData);
		}
		pButton.setActiveFlag(false);
	}

	// スクロールの要素の解放
	public void ReleaseScrollItem(int board)
	{
		Base2DObject pButton = buttons_[board];
		// The clone is detached from its parent before it is asked to die.
		if ((pButton.getGameObject()) != null)
		{
			pButton.getGameObject().transform.parent = null;
		}
		pButton.requestDead();
	}

	// スクロールの可視Widgetのサイズを更新
	public void UpdateWidgetRect(Rect widgetRect)
	{
		// Runs only once, because the flag set at the end blocks later calls. The rect grows by 10
		// at the top and the bottom; for example, -200..0 becomes -210..10. It is then shifted by
		// the grid position and applied to the Atari widget, and the scroll view and bar are
		// reset. Setting the flag lets the Load step continue.
		if (gridReposition_ == false)
		{
			widgetRect.yMax += 10.0f;
			widgetRect.yMin -= 10.0f;
			widgetRect.center += (Vector2)getManageGameObject((int)EUiObject.Grid).transform.localPosition;

			Utility.setWidgetRect(getManageGameObject((int)EUiObject.Atari), widgetRect);
			scrollView_.ResetPosition();

			// スクロールバーの位置を取得
			getManageGameObject((int)EUiObject.ScrollBar).GetComponent<UIScrollBar>().value = GameManager.GetScrollValue(GameManager.SaveScrollValueType.QuestChapter, storyType_);

			gridReposition_ = true;
		}
	}
	#endregion
}
