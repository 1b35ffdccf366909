/*
 * Shows a list of side-story chapters for one story type and drives that screen from load to
 * close. initialize gets quest progress, event flags and a side-quest timer from the parent
 * screen, and keeps only the chapters whose start timer has run out and whose end timer has not.
 * It sorts them by their sort value and takes the character image from the last sorted entry.
 * update then runs a step machine: load the texture, wait for the scroll layout, optionally run an
 * event screen, play the in animations, wait for a press, play the out animations and send a
 * category change. ScrollControll fills rows through the IScrollData members, and release saves
 * the scroll bar value for the next visit.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// サイドデータ選択
/// </summary>
public class objectQuestSide : objectQuestCommon, ScrollControll<int>.IScrollData
{
	#region 定数
	/// <summary>
	/// 一度に表示できる数
	/// </summary>
	const int NUM_SCROLL = 5;

	/// <summary>
	/// Each value is used as an index into szUiObjectName through getManageGameObject, so the enum
	/// order and the array order must match (eleven names for the eleven values before Max).
	/// </summary>
	private enum EUiObject
	{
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
		Max
	}

	private static readonly string[] szUiObjectName = new string[]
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
	/// The same rule holds for row sub-objects: the nine values before Max index the nine names in
	/// szUiButtonObjectName, which CreateScrollItem gives to each row's setupManageObjects.
	/// </summary>
	private enum EUiButtonObject
	{
		Button = 0,
		ButtonBg,
		New,
		Clear,
		Effect,
		Chapter,
		Title,
		Event,
		Time,
		Max
	}

	private static readonly string[] szUiButtonObjectName = new string[]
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

	/// <summary>
	/// ボタンのローカルID
	/// </summary>
	private enum eButtonLocalId
	{
		/// <summary>
		/// None keeps the Wait step idle. Any other value set by sendButtonMessage moves update to
		/// OutInit, and the Out step uses it to choose the category message.
		/// </summary>
		None = 0,	// 何も選択していない

		Back		= 48,

		EventQuest	= 49,
		Item		= 50,
	}
	#endregion

	#region プライベート変数
	/// <summary>
	/// サイドデータボタン情報リスト
	/// </summary>
	private List<buttonInfo> buttonInfoList_ = new List<buttonInfo>();
	/// <summary>
	/// サイドデータボタン情報
	/// </summary>
	private class buttonInfo
	{
		/// <summary>
		/// This is the chapter's entry from the progress data. Its sort, quest_data, is_clear,
		/// bonus_data, chapter_no, story_id and unit_image_no feed the sorting, the row display and
		/// the character image.
		/// </summary>
		public INetReqMypages_getAsyncMypageData.SStory sroty;
		public int id = -1;
	}

	/// <summary>
	/// シーケンス
	/// </summary>
	private enum eStep
	{
		/// <summary>
		/// Steps advance in declared order from LoadInit to End. The exception is Load, which can
		/// divert to Event, and Event then returns to InInit. End stays idle until the object is
		/// released.
		/// </summary>
		LoadInit = 0,

		Load,			// 読みこみ
		InInit,			// イン開始
		In,				// INアニメーション中
		
		WaitInit,		// 待機初期
		Wait,			// 待機中
		
		OutInit,		// アウト開始
		Out,			// OUTアニメーション中

		End,
		Event, 			// ScriptEvent中
	}
	/// <summary>
	/// sendButtonMessage accepts input only while this is Wait, and the IsClose message reports
	/// true only once it is End.
	/// </summary>
	private eStep step_ = eStep.LoadInit;

	/// <summary>
	/// タッチボタンの左上座標
	/// </summary>
	Vector2 buttonLeftTop_;
	/// <summary>
	/// タッチボタンのサイズ
	/// </summary>
	Vector2 buttonSize_;

	/// <summary>
	/// ボタンリスト
	/// </summary>
	List<Base2DObject> buttons_;

	/// <summary>
	/// スクロールビュー
	/// </summary>
	UIScrollView scrollView_;

	/// <summary>
	/// The key is the board number (a row's index in buttons_). Keeping the row's bonus display
	/// here lets it be removed before the row is refilled or unset.
	/// </summary>
	Dictionary<int, questBonusData> bonusDataList_;

	/// <summary>
	/// キャラIDから
	/// </summary>
	uint charaResourceId_ = 0;
	/// <summary>
	/// This is set by setupImageData. 0 means no image: LoadInit requests nothing and Load clears
	/// the texture.
	/// </summary>
	int charaResourceIndex_ = 0;


	/// <summary>
	/// マイページで取っておく
	/// </summary>
	private INetReqMypages_getAsyncMypageData.SQuestProgress questProgress_ = null;
	/// <summary>
	/// This indexes questProgress_.questsList and is the key under which the scroll bar value is
	/// saved and restored.
	/// </summary>
	private uint storyType_;
	/// <summary>
	/// 選択したクエストボタン
	/// </summary>
	eButtonLocalId selectButton_ = eButtonLocalId.None;
	/// <summary>
	/// This holds the objects returned by the screenQuest in/out animation helpers. It is replaced
	/// at each play call, so isEndAnimation polls only the latest set.
	/// </summary>
	private List<GameObject> animationObjects_;
	/// <summary>
	/// This stays at -1 while no event is running.
	/// </summary>
	private int eventSubNo_ = -1;
	/// <summary>
	/// This is the scroll view's resting X. initialize parks the view one screen width left of it,
	/// and InInit moves it back.
	/// </summary>
	private float scrollViewX_;
	/// <summary>
	/// Only UpdateWidgetRect sets this, and the Load step waits until it is true.
	/// </summary>
	private bool gridReposition_;
	/// <summary>
	/// The Close message sets this. It makes Wait leave without a press and makes Out skip the
	/// category message.
	/// </summary>
	private bool forceClose_;
	private questSideTimer questSideTimer_;
	private INetReqEventScripts_setEventFlags.SEventScriptFlags eventFlags_;
	/// <summary>
	/// This is the id of the event screen added by startEvent, and 0 when there is none. Both the
	/// Event step and release check it.
	/// </summary>
	private uint iScriptScreenId_;
	private ScrollControll<int> scrollControll_;
	/// <summary>
	/// This is the horizontal trim of the unit image, read by setImagePosition.
	/// </summary>
	private int charaImageOffset_;
	/// <summary>
	/// This is the character image alpha, reduced on each Out frame by ImaageFadeOut.
	/// </summary>
	private float charaFadeRate_ = 1.0f;
	#endregion

	#region オーバーライド関数
	/// <summary>
	/// This builds the chapter list and places the visible parts off screen; the loading itself
	/// begins in update's LoadInit step.
	/// </summary>
	public override void initialize()
	{
		base.initialize();
		MessageManager cMessageManager = SystemManager.getMessageManager();

		questProgress_ = (INetReqMypages_getAsyncMypageData.SQuestProgress)sendMessageScreen(screenMyPage.eReceiveMessage.GetQuestProgress);
		storyType_ = GameManager.getStoryType();
		eventFlags_ = (INetReqEventScripts_setEventFlags.SEventScriptFlags)sendMessageScreen(screenMyPage.eReceiveMessage.GetEventFlags);
		questSideTimer_ = (questSideTimer)sendMessageScreen(screenMyPage.eReceiveMessage.GetSideQuestTimer);

		// AUIオブジェクトのセットアップ
		setupManageObjects(szUiObjectName);
		this.setActiveFlag(true);
		// アニメを止める
		getManageGameObject((int)EUiObject.Title).animation.Stop();

		// ストーリータイプに合わせてタイトル表示
		MessageData.StoryTypeParamData storyTypeParamData = GameManager.getStoryTypeParamData(storyType_);
		getManageGameObject((int)EUiObject.TitleText).GetComponent<UILabel>().text = storyTypeParamData.msg;

		charaResourceIndex_ = 0;

		// 右に退避しておく
		Rect widgetRect = Utility.calcWidgetsRect(getManageGameObject((int)EUiObject.Visible));
		// Only xMin changes, so the rect is stretched leftward while its right edge stays in
		// place. For example, a maximum screen width of 1000 gives an xMin of -1500.
		widgetRect.xMin = -SystemManager.getScreenWidthMax() * 1.5f;
		Utility.setWidgetRect(getManageGameObject((int)EUiObject.Visible), widgetRect);

		// サイドデータボタン情報設定
		if (0 < questProgress_.questsList[(int)storyType_].list.Count)
		{
			// Each chapter is checked against questSideTimer_ by its position in this story type's
			// list. A chapter still waiting to start (more than 0 seconds until start) gets no
			// row.
			for (int index = 0; index < questProgress_.questsList[(int)storyType_].list.Count; index++)
			{
				// スタートまちは再生しない
				if (0 < questSideTimer_.getStartTimerRemainTotalSeconds((int)storyType_, index))
				{
					continue;
				}

				// A chapter with zero or fewer seconds left before it ends is also left out.
				if (0 >= questSideTimer_.getEndTimerRemainTotalSeconds((int)storyType_, index))
				{
					continue;
				}

				// buttonInfo生成
				buttonInfo info = new buttonInfo();
				// id keeps the chapter's original index in the story list. The button value uses
				// this index as well.
				info.id		= index;
				info.sroty	= questProgress_.questsList[(int)storyType_].list[index];
				buttonInfoList_.Add(info);
			}

			// ソート
			buttonInfoList_.Sort(sortButtonList);
			getManageGameObject((int)EUiObject.Button).SetActive(true);
        }
		// The Button template ends inactive whatever the list holds. Rows are made from it in
		// CreateScrollItem, and it is also exposed through scrollItemBase.
		getManageGameObject((int)EUiObject.Button).SetActive(false);

        //画像データ設定
        setupImageData();

		// グリッド非表示しておく
		getManageGameObject((int)EUiObject.Grid).GetComponent<UIGrid>().enabled = false;

		GameObject scrollView = getManageGameObject((int)EUiObject.ScrollView);
		scrollView_ = scrollView.GetComponent<UIScrollView>();
		buttons_ = new List<Base2DObject>();

		// The ScrollControll callbacks on this object use buttons_ and bonusDataList_, so both
		// already exist when Setup is handed this object.
		scrollControll_ = new ScrollControll<int>();
		bonusDataList_ = new Dictionary<int, questBonusData>();
		scrollControll_.Setup(this);

		sendMessageScreen(screenMyPage.eReceiveMessage.HelpMessage, cMessageManager.getMessage(EResourceMessage.START_AUTO, 148));

		Vector3 viewPos = getManageGameObject((int)EUiObject.ScrollView).transform.localPosition;
		scrollViewX_ = 0.0f;
		// With scrollViewX_ at 0, the view sits a full screen width to the left, off screen, until
		// InInit restores its X.
		getManageGameObject((int)EUiObject.ScrollView).transform.localPosition = new Vector3(scrollViewX_ - SystemManager.getScreenWidthMax(), viewPos.y, viewPos.z);

		// With fewer than NUM_SCROLL rows, for example 4, scrolling is disabled and the bar
		// hidden. With 5 or more rows, the value saved for this story type is put back on the bar.
		if (NUM_SCROLL > buttonInfoList_.Count)
		{
			// スクロールバー非表示
			getManageGameObject((int)EUiObject.ScrollView).GetComponent<UIScrollView>().enabled = false;
			getManageGameObject((int)EUiObject.ScrollBar).SetActive(false);
		}
		else
		{
			// 前回のスクロール値を設定
			getManageGameObject((int)EUiObject.ScrollBar).GetComponent<UIScrollBar>().value = GameManager.GetScrollValue(GameManager.SaveScrollValueType.QuestChapter, storyType_);
			getManageGameObject((int)EUiObject.ScrollView).GetComponent<UIScrollView>().enabled = true;
			getManageGameObject((int)EUiObject.ScrollBar).SetActive(true);
		}

		// タイトル
		setManageObjectVisible((int)EUiObject.Title, false);
        //キャラ画像
        setManageObjectVisible((int)EUiObject.Chara, false);

		// 切り込み画像を上にもってくる
		{
			// This object is looked up by name across the whole scene. Both null checks let
			// initialize carry on when the object or its widget is absent.
			GameObject cutIn = GameObject.Find("cut-in_cp");
			if (cutIn != null)
			{
				UIWidget widget = cutIn.GetComponent<UIWidget>();
				if (widget != null)
				{
					widget.leftAnchor = new UIRect.AnchorPoint(0);
					widget.rightAnchor = new UIRect.AnchorPoint(0);
				}
			}
		}
		step_ = eStep.LoadInit;
    }
    /// <summary>
    /// 初期化(初回のみ)
    /// </summary>
    override public void _initialize()
    {
        base._initialize();
    }
    
	//++共通
	private void playInAnimation()
	{
		List<GameObject> list = new List<GameObject>(buttons_.Count);
		for (int i = buttons_.Count - 1; i >= 0; i--)
		{
			list.Add(buttons_[i].getGameObject());
		}
		animationObjects_ = screenQuest.AddInAnimation(list, getManageGameObject((int)EUiObject.Visible));
		for (int i = 0; i < animationObjects_.Count; i++)
		{
			animationObjects_[i].animation.Play("In");
		}
	}

	/// <summary>
	/// This mirrors playInAnimation with the "Out" clip. It overwrites animationObjects_, so the
	/// Out step waits only on these objects.
	/// </summary>
	private void playOutAnimation()
	{
		List<GameObject> list = new List<GameObject>(buttons_.Count);
		for (int i = buttons_.Count - 1; i >= 0; i--)
		{
			list.Add(buttons_[i].getGameObject());
		}
		animationObjects_ = screenQuest.AddOutAnimation(list, getManageGameObject((int)EUiObject.Visible));
		for (int i = 0; i < animationObjects_.Count; i++)
		{
			animationObjects_[i].animation.Play("Out");
		}
	}

	/// <summary>
	/// This reports the result of screenQuest.IsEndAnimation on the most recently started set.
	/// </summary>
	private bool isEndAnimation()
	{
		if (!screenQuest.IsEndAnimation(animationObjects_))
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// This takes the first start flag id for the value 9, and -1 means nothing to run. Otherwise
	/// it adds an event screen and keeps its id for the Event step to poll. It also has the parent
	/// back up and disable shortcuts, which the Event step restores afterwards.
	/// </summary>
	private bool startEvent()
	{
		eventSubNo_ = eventFlags_.GetFirstStartFlagId(9);
		if (eventSubNo_ != -1)
		{
			EventParam param = new EventParam(GameManager.getEventToName(9, eventSubNo_), eventFlags_, 9, eventSubNo_);
			BaseScreen screen = new screenEvent(param);
			iScriptScreenId_ = SystemManager.addScreen(ref screen, "Event");

			sendMessageScreen(screenMyPage.eReceiveMessage.BackupShortcut, 0);
			sendMessageScreen(screenMyPage.eReceiveMessage.SetShortcutDisable, 0);
			return true;
		}
		return false;
	}
    /// <summary>
    /// Each case makes at most one step change per call. scrollControll_.Update runs after the
    /// switch on every call, whatever the step.
    /// </summary>
    public override void update()
    {
        base.update();
        //シーケンス
        switch (step_)
        {
        case eStep.LoadInit:
			// A texture is requested only when setupImageData found an image number. Otherwise
			// charaResourceId_ stays 0, and Load clears the texture instead of waiting.
			if (charaResourceIndex_ != 0)
			{
				string sFileName = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_CharaBustUpPng, charaResourceIndex_);
				charaResourceId_ = ResourceManager.requestLoadCache(sFileName, EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE);
			}
			else
			{
				charaResourceId_ = 0;
			}

			step_ = eStep.Load;
            break;

        case eStep.Load:
			// レイアウトされるまで待つ。
			if (!gridReposition_)
			{
				break;
			}

			if (charaResourceIndex_ != 0)
			{
				if (!ResourceManager.isLoaded(charaResourceId_))
				{
					break;
				}

				getManageGameObject((int)EUiObject.Chara).GetComponent<UITexture>().mainTexture = ResourceManager.getTexture(charaResourceId_);
				// This moves CharaParent only after the texture is in place, using the trim offset
				// from setupImageData.
				setImagePosition();
			}
			else
			{
				getManageGameObject((int)EUiObject.Chara).GetComponent<UITexture>().mainTexture = null;
			}

			// 未視聴イベントチェック
			if (startEvent())
			{
				step_ = eStep.Event;
			}
			else
			{
				step_ = eStep.InInit;
			}
			break;

		case eStep.InInit:
			// スクロールビュー位置復帰
			{
				// This moves the view back from the off-screen X set in initialize.
				Vector3 viewPos = getManageGameObject((int)EUiObject.ScrollView).transform.localPosition;
				getManageGameObject((int)EUiObject.ScrollView).transform.localPosition = new Vector3(scrollViewX_, viewPos.y, viewPos.z);
			}

			// タイトル
			setManageObjectVisible((int)EUiObject.Title, true);
            //キャラ画像
            setManageObjectVisible((int)EUiObject.Chara, true);
			// 見出し上画像を非表示
			setManageObjectVisible((int)EUiObject.TitleGateNotice, false);

			// 「クエスト選択に戻る」等を表示
			getManageGameObject((int)EUiObject.Title).animation.Play("ui_06_cpselect-in");
            //キャラ画像
            getManageGameObject((int)EUiObject.Chara).animation.Play("ui_06_cut-in");
			playInAnimation();
			step_ = eStep.In;
			break;

		case eStep.In:
			// Both the row animations and the title animation must finish before the selection is
			// accepted.
			if (!isEndAnimation())
			{
				break;
			}

			// アニメ終了まち
			if (getManageGameObject((int)EUiObject.Title).animation.isPlaying)
			{
				break;
			}
			step_ = eStep.WaitInit;
			break;

		case eStep.WaitInit:
			// Clearing the selection here means only a press made during Wait can end it.
			selectButton_ = eButtonLocalId.None;
			step_ = eStep.Wait;
			break;

		case eStep.Wait:
			// A Close message skips waiting for a press.
			if (!forceClose_)
			{
				if (selectButton_ == eButtonLocalId.None)
				{
					break;
				}
			}
			step_ = eStep.OutInit;
			break;

		case eStep.OutInit:
			getManageGameObject((int)EUiObject.Title).animation.Play("ui_06_cpselect-out");
            //キャラ画像
            getManageGameObject((int)EUiObject.Chara).animation.Play("ui_06_cut-out");
			playOutAnimation();
			step_ = eStep.Out;
			break;

		case eStep.Out:
            //画像フェードアウト
            ImaageFadeOut();
			// The fade runs before these checks, so the image fades on every frame while the
			// animations play.
			if (!isEndAnimation())
			{
				break;
			}

			// アニメ終了まち
			if (getManageGameObject((int)EUiObject.Title).animation.isPlaying)
			{
				break;
			}

			// 次の階層
			if (!forceClose_)
			{
				// Back goes through screenMyPage's category change to QuestSelect, while the other
				// two go through screenQuest. A forced close sends nothing.
				switch (selectButton_)
				{
					case eButtonLocalId.Back:
						sendMessageScreen(screenMyPage.eReceiveMessage.ChangeCategory, new object[] { screenMyPage.eCategory.QuestSelect });
					break;
						
					case eButtonLocalId.EventQuest:
						sendMessageScreen(screenQuest.eReceiveMessage.ChangeCategory, new object[] { screenQuest.eCategory.Event });
					break;

					case eButtonLocalId.Item:
						sendMessageScreen(screenQuest.eReceiveMessage.ChangeCategory, new object[] { screenQuest.eCategory.Mission });	// ミッション
						break;
				}
			}

			// From here IsClose reports true, and update does nothing further.
			step_ = eStep.End;
			break;

		case eStep.End:
			break;

		case eStep.Event:
			// While the event screen is alive the step waits. Afterwards, shortcuts are restored,
			// both ids are cleared and the list animates in. With no stored screen id, the same
			// cleanup happens at once.
			if (iScriptScreenId_ != 0)
			{
				// 終了待ち
				if (SystemManager.isScreenAlive(iScriptScreenId_))
				{
					break;
				}

				sendMessageScreen(screenMyPage.eReceiveMessage.RestoreShortcut, 0);
				iScriptScreenId_ = 0;
				eventSubNo_ = -1;
				step_ = eStep.InInit;
			}
			else
			{
				// 安全策
				sendMessageScreen(screenMyPage.eReceiveMessage.RestoreShortcut, 0);
				iScriptScreenId_ = 0;
				eventSubNo_ = -1;
				step_ = eStep.InInit;
			}
			break;
        }
        scrollControll_.Update();
    }
    /// <summary>
    /// 描画準備
    /// </summary>
    override public void prepareDraw()
    {
        base.prepareDraw();
    }
    /// <summary>
    /// 更新後処理
    /// </summary>
    override public void prepareProg()
    {
        base.prepareProg();
    }
    /// <summary>
    /// 自分破棄可能かチェック
    /// </summary>
    /// <returns>true:破棄可能 false:破棄不可</returns>
    public override bool dead()
    {
        return base.dead();
    }
    /// <summary>
    /// リソース解放
    /// </summary>
    /// <returns>なし</returns>
    override public void release()
	{
		// 保存時にスクロールチャプターにストーリータイプを入れた
		GameManager.SetScrollValue(GameManager.SaveScrollValueType.QuestChapter, storyType_, getManageGameObject((int)EUiObject.ScrollBar).GetComponent<UIScrollBar>().value);

		// The scroll value is saved above, before anything is torn down; ScrollControll is then
		// released and cleared.
		if (scrollControll_ != null)
		{
			scrollControll_.Release();
			scrollControll_ = null;
		}

		// An event screen that is still open when this object is released is asked to be deleted.
		if (iScriptScreenId_ != 0)
		{
			SystemManager.requestDelScreen(iScriptScreenId_);
		}

        setActiveFlag(false);

		// This releases the cached character texture under the id set in LoadInit.
		ResourceManager.release(charaResourceId_, true);

        base.release();
    }
    /// <summary>
    /// ボタン押下メッセージ受信
    /// </summary>
    /// <param name="pParam">パラメータ</param>
    /// <returns>処理が通るならtrueを返す</returns>
    override public bool sendButtonMessage(InputReceiveParam pParam)
    {
        // Input is taken only in Wait. Other steps and unmatched ids fall through to the base
        // class. An accepted press plays a sound and sets selectButton_, and update turns that
        // into OutInit on its next call.
        if (step_ == eStep.Wait)
        {
            if (pParam.iId_ == 13)
            {
                // For button id 13, the local id is read as eButtonLocalId.
                switch ((eButtonLocalId)pParam.iLocalId_)
				{
					case eButtonLocalId.Back:
						GameManager.playSe(GameManager.eSeType.SeType_Cancel);
						selectButton_ = eButtonLocalId.Back;
						return true;

					case eButtonLocalId.EventQuest:
						GameManager.playSe(GameManager.eSeType.SeType_DecisionM);
						selectButton_ = eButtonLocalId.EventQuest;
						return true;
						
					case eButtonLocalId.Item :
						GameManager.playSe(GameManager.eSeType.SeType_DecisionM);
						// The pressed row's story index (its user value) is sent with 3 before
						// the screen moves to Missions.
						sendMessageScreen(screenQuest.eReceiveMessage.SetStoryIndex, new object[] { pParam.iUserValue_, 3 });
						selectButton_ = eButtonLocalId.Item;
						return true;
                }
            }
            // 戻るボタン処理は畳む
            if (pParam.iId_ == 1)
            {
				// The system Back button maps to the same Back selection, so both routes lead to
				// QuestSelect.
				switch ((eButtonSystemLocalId)pParam.iLocalId_)
				{
					case eButtonSystemLocalId.Back:
						GameManager.playSe(GameManager.eSeType.SeType_Cancel);
						selectButton_ = eButtonLocalId.Back;
						return true;
				}
            }
        }
        return base.sendButtonMessage(pParam);
    }
    /// <summary>
    /// スクリーンからのメッセージ受け取り
    /// </summary>
    public override object messageCallback(object message, object[] args)
    {
		// Close only sets a flag and returns null, and the step machine closes over later frames.
		// IsClose returns a boxed bool that is true only at End.
		if (message is screenQuest.eSendMessage)
		{
			switch ((screenQuest.eSendMessage)message)
			{
				case screenQuest.eSendMessage.Close :
					forceClose_ = true;
					return null;

				case screenQuest.eSendMessage.IsClose :
					return (step_ == eStep.End);
			}
		}

        return base.messageCallback(message, args);
    }
	#endregion

	#region プライベート関数

	//++内部

	/// <summary>
	/// 画像データ設定
	/// </summary>
	private void setupImageData()
	{
		// An empty list returns early, leaving charaResourceIndex_ at 0, so no texture is loaded.
		// Otherwise the last sorted entry, which has a largest sort value, supplies the unit image
		// number, its trim offset and the image number, and the alpha is reset to full.
		if (buttonInfoList_.Count <= 0)
		{
			return;
		}
		int listCount = buttonInfoList_.Count;
		ulong unitId = (ulong)buttonInfoList_[listCount-1].sroty.unit_image_no;
		charaImageOffset_ = GameManager.getUnitMasterSpecialImageTrimingX(unitId);
		charaResourceIndex_ = GameManager.getUnitMasterImageNo(unitId);
		charaFadeRate_ = 1.0f;

		// キャラTexture割り当て
		GameObject goTexture = getManageGameObject((int)EUiObject.Chara);
		UIWidget uiTexture = goTexture.GetComponent<UIWidget>();
        uiTexture.alpha = charaFadeRate_;
    }
	/// <summary>
	/// 画像座標設定
	/// </summary>
	private void setImagePosition()
	{
		GameObject goCharaParent = getManageGameObject((int)EUiObject.CharaParent);
		Vector3 charaLocalPos = goCharaParent.transform.localPosition;
		// For example, an offset of 20 gives x = 444 - (20 + 80) = 344; a larger offset moves the
		// image further left.
		charaLocalPos.x = 444 - (charaImageOffset_ + 80);
        goCharaParent.transform.localPosition = charaLocalPos;
    }
    /// <summary>
    /// 画像フェードアウト
    /// </summary>
    private void ImaageFadeOut()
    {
        // The alpha shown is the rate before this call's decrement, so successive Out frames show
        // 1.0, 0.9, 0.8 and so on. Once the rate is no longer above zero, it is held at 0.
        GameObject goTexture = getManageGameObject((int)EUiObject.Chara);
        UIWidget uiTexture = goTexture.GetComponent<UIWidget>();
        uiTexture.alpha = charaFadeRate_;
        if (charaFadeRate_ > 0.0f)
        {
            charaFadeRate_ -= 0.1f;
        }
        else
        {
            charaFadeRate_ = 0.0f;
        }
    }

	/// <summary>
	/// buttonInfoソート器
	/// </summary>
	private static int sortButtonList(objectQuestSide.buttonInfo a, objectQuestSide.buttonInfo b)
	{
		// This orders entries ascending by sort. Equal values return 0, and List.Sort is not
		// stable, so the order among equal entries is not fixed.
		if (a.sroty.sort < b.sroty.sort)
			return -1;
		else if (a.sroty.sort > b.sroty.sort)
			return 1;
		else
			return 0;
	}
	#endregion

	#region インターフェース実装
	/// <summary>
	/// This is the Button object given to ScrollControll as the base for its rows.
	/// </summary>
	public GameObject scrollItemBase
	{
		get
		{
			return getManageGameObject((int)EUiObject.Button);
		}
	}
	public UIWidget scrollVisibleWidget
	{
		get
		{
			return getManageGameObject((int)EUiObject.Visible).GetComponent<UIWidget>();
		}
	}

	/// <summary>
	/// There is one scroll item per chapter kept in initialize.
	/// </summary>
	public int scrollItemCount
	{
		get
		{
			return buttonInfoList_.Count;
		}
	}

	public float scrollCellHeight
	{
		get
		{
			return getManageGameObject((int)EUiObject.Grid).GetComponent<UIGrid>().cellHeight;
		}
	}

	/// <summary>
	/// The returned board number is the new button's position in buttons_. SetupScrollItem,
	/// UnsetScrollItem and ReleaseScrollItem index by it. New rows stay inactive until they are
	/// filled.
	/// </summary>
	public int CreateScrollItem()
	{
		int index = buttons_.Count;
		Base2DObject button = getManageObject((int)EUiObject.Button, "button_" + index);
		initializeImmediate(this.addObject(button, button.getRootGameObject()));

		button.setupManageObjects(szUiButtonObjectName);
		button.setActiveFlag(false);

		buttons_.Add(button);

		return index;
	}

	/// <summary>
	/// board picks the button object, and index picks the list entry shown on it.
	/// </summary>
	public void SetupScrollItem(int board, int index, Vector3 pos)
	{
		MessageManager cMessageManager = SystemManager.getMessageManager();
		// Rows are filled in reverse, so scroll index 0 shows the last entry of the sorted list.
		// With 4 entries, index 0 maps to entry 3 and index 3 maps to entry 0. The button carries
		// the entry's original story index (info.id) as its user value.
		int boardIndex = buttonInfoList_.Count - index - 1;
		buttonInfo info = buttonInfoList_[boardIndex];

        Base2DObject button = buttons_[board];
		button.getGameObject().transform.localPosition = pos;
		button.getManageGameObject((int)EUiButtonObject.Button).GetComponent<UIButtonMessage>().SetValue(info.id);
		
		bool isNew = false;
		// A row is marked new when any of its quests has is_play 0. An empty quest_data leaves it
		// unmarked.
		foreach (INetReqMypages_getAsyncMypageData.SQuest quest in info.sroty.quest_data)
		{
			if (quest.is_play == 0)
			{
				isNew = true;
				break;
			}
		}
		button.setManageObjectVisible((int)EUiButtonObject.New, isNew);
		button.setManageObjectVisible((int)EUiButtonObject.Clear, info.sroty.is_clear);
		button.setManageObjectVisible((int)EUiButtonObject.Effect, false);

		// Any bonus display left on this board from an earlier fill is removed first, so a board
		// keeps a single one.
		questBonusData data;
		if (bonusDataList_.TryGetValue(board, out data))
		{
			removeBonusData(data);
		}
		bonusDataList_[board] = addBonusData(button.getManageGameObject((int)EUiButtonObject.Event).GetComponent<UILabel>(), button.getManageGameObject((int)EUiButtonObject.Time).GetComponent<UILabel>(),
											null, info.sroty.bonus_data, null);

		button.getManageGameObject((int)EUiButtonObject.Chapter).GetComponent<UILabel>().text = cMessageManager.getFormatMessage(EResourceMessage.START_AUTO, 149, info.sroty.chapter_no);
		button.getManageGameObject((int)EUiButtonObject.Title).GetComponent<UILabel>().text = GameManager.getSideStoryName(info.sroty.story_id);

		button.setActiveFlag(true);
	}

	/// <summary>
	/// The board is cleared through UnsetScrollItem and then filled again at the new index and
	/// position.
	/// </summary>
	public void RefreshScrollItem(int board, int index, Vector3 pos)
	{
		UnsetScrollItem(board);
		SetupScrollItem(board, index, pos);
	}

	/// <summary>
	/// This removes the bonus display but leaves its dictionary entry, which SetupScrollItem
	/// overwrites when the board is next filled.
	/// </summary>
	public void UnsetScrollItem(int board)
	{
		Base2DObject button = buttons_[board];
		questBonusData data;
		if (bonusDataList_.TryGetValue(board, out data))
		{
			removeBonusData(data);
		}

		button.setActiveFlag(false);
	}

	/// <summary>
	/// A row that still has a GameObject is detached from its parent before its removal is
	/// requested.
	/// </summary>
	public void ReleaseScrollItem(int board)
	{
		Base2DObject button = buttons_[board];
		if (button.getGameObject() != null)
		{
			button.getGameObject().transform.parent = null;
		}
		button.requestDead();
	}

	/// <summary>
	/// Only the first call acts, and it sets gridReposition_, which releases the Load step. It
	/// widens the rect by 10 on each side vertically, so 0 to 300 becomes -10 to 310. It then
	/// offsets the rect by the grid position, applies it to Atari, resets the scroll view and puts
	/// back the saved scroll bar value.
	/// </summary>
	public void UpdateWidgetRect(Rect widgetRect)
	{
		if (!gridReposition_)
		{
			widgetRect.yMax += 10.0f;
			widgetRect.yMin -= 10.0f;
			widgetRect.center += (Vector2)getManageGameObject((int)EUiObject.Grid).transform.localPosition;
			Utility.setWidgetRect(getManageGameObject((int)EUiObject.Atari), widgetRect);

			scrollView_.ResetPosition();
			getManageGameObject((int)EUiObject.ScrollBar).GetComponent<UIScrollBar>().value = GameManager.GetScrollValue(GameManager.SaveScrollValueType.QuestChapter, storyType_);
			gridReposition_ = true;
		}
	}
	#endregion
}
