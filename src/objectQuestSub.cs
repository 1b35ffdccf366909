/*
 * A quest-list panel that reads quest progress and event flags from its owning screen, then builds
 * one button per list entry for the current story type and fills in each button's tags and labels.
 * It keeps its UI slid out of view until update walks a step machine: load the character texture,
 * wait for the grid to lay out, play a pending story event if one exists, slide in, wait for a
 * button choice or a forced close, slide out, ask for a category change, then stop at End.
 * sendButtonMessage records a choice only during the Wait step. messageCallback lets the owner
 * request a close and poll whether End has been reached. release frees the event screen, the
 * texture and the buttons.
 */
using System.Collections.Generic;
using UnityEngine;

public class objectQuestSub : objectQuestCommon
{
    // UI
    private static readonly string[] szUiObjectName = new string[]
    {
        "title_dp",         // 0
        "label_dp",         // 1
        "gate-notice",      // 2
        "dplist-scroll_dp", // 3
        "scroll_dp",        // 4
        "atari_dp",         // 5
        "grid_dp",          // 6
        "dplist_dp",        // 7
        "chara_dp",         // 8
        "visible_dp",       // 9
        "cut-in_dp",        // 10
    };
	/// <summary>
	/// Each value is an index into szUiObjectName as passed to setupManageObjects, so both lists
	/// must keep the same order; for example Visible is 9 ("visible_dp") and CharaParent is 10
	/// ("cut-in_dp").
	/// </summary>
	private enum EUiObject
	{
        Title,         // 0
        TitleText,     // 1
        TitleGateNotice,// 2
        ScrollView,    // 3
        ScrollBar,     // 4
        Atari,         // 5
        Grid,          // 6
        Button,        // 7
        Chara,         // 8
        Visible,       // 9
        CharaParent,   // 10
		Max,
	};
    private static readonly string[] szUiButtonObjectName = new string[]
    {
        "dplist-bg_dp",     // 0
        "button",           // 1
        "tag-new_dp",       // 2
        "tag-clear_dp",     // 3
        "cplist-number_dp", // 4
        "cplist-title_dp",  // 5
        "cplist-event_dp",  // 6
        "cplist-time_dp",   // 7
    };
    /// <summary>
    /// Indexes into szUiButtonObjectName for each button's own managed objects, so the two lists
    /// must stay in the same order.
    /// </summary>
    private enum EUiButtonObject
    {
        Button,     //  0
        ButtonBg,   //  1
        New,        //  2
        Clear,      //  3
        Chapter,    //  4
        Title,      //  5
        Event,      //  6
        Time,       //  7
        Max,        //  8
    };

    /// <summary>
    /// With fewer entries than this, scrolling and the scroll bar are switched off; for example 3
    /// entries means no scrolling, while 4 entries enables it.
    /// </summary>
    private const int NUM_SCROLL = 4;

	/// <summary>
	/// Steps run LoadInit, Load, then Event if a story event starts, then InInit, In, WaitInit,
	/// Wait, OutInit, Out and End; Event sits last in the enum but runs between Load and InInit.
	/// </summary>
	private enum eStep {
		LoadInit = 0,
		Load,
        InInit,
        In,
        WaitInit,
		Wait,
		OutInit,
		Out,
		End,
        Event,
    };
	private eStep	step_ = eStep.LoadInit;
	/// <summary>
	/// A value of -1 means no story event is playing.
	/// </summary>
	private int		eventSubNo_ = -1;

    private INetReqMypages_getAsyncMypageData.SQuestProgress questProgress_;

    /// <summary>
    /// Index into questProgress_.questsList that selects the list shown by this panel.
    /// </summary>
    private int storyType_;

    private Base2DObject[] buttons_;

    private UIScrollView scrollView_;

    private List<GameObject> animationObjects_;

    /// <summary>
    /// Values are compared with InputReceiveParam.iLocalId_ in sendButtonMessage.
    /// </summary>
    private enum eButtonLocalId
    {
        None,       // 0
        Back = 5, // 戻る
        MainQuest = 6, // メインクエスト
        EventQuest = 7, // イベントクエスト
        Item = 8, // 素材クエスト
    };
    /// <summary>
    /// Stays None while waiting; any other value makes the Wait step move on to the slide-out.
    /// </summary>
    private eButtonLocalId selectButton_ = eButtonLocalId.None;

    /// <summary>
    /// This is 0 when no texture was requested; release still passes it to ResourceManager.release.
    /// </summary>
    private uint charaResourceId_ = 0;
    /// <summary>
    /// A value of 0 means no character image; only setupImageData sets it to anything else, so an
    /// empty list never loads a texture.
    /// </summary>
    private int charaResourceIndex_ = 0;
    /// <summary>
    /// Keeps the scroll view's real x position, because initialize moves it one screen width left
    /// and InInit moves it back.
    /// </summary>
    private float scrollViewX_;

    private UIActiveControll activeControll_ = null;

    /// <summary>
    /// Set once by OnReposition; the Load step waits on it so the hit area and scroll position are
    /// sized before the slide-in.
    /// </summary>
    private bool gridReposition_ = false;

    /// <summary>
    /// Set by the Close message; it ends the Wait step without a selection and skips the category
    /// change in Out.
    /// </summary>
    private bool forceClose_ = false;

    /// <summary>
    /// 初期化
    /// </summary>
    public override void initialize()
    {
        // The base setup must run before any managed object lookups below.
        base.initialize();

        MessageManager pMessageManager = SystemManager.getMessageManager();

        // ストーリータイプ取得
        questProgress_ = (INetReqMypages_getAsyncMypageData.SQuestProgress)sendMessageScreen(screenMyPage.eReceiveMessage.GetQuestProgress);
        storyType_ = (int)GameManager.getStoryType();

        eventFlags_ = (INetReqEventScripts_setEventFlags.SEventScriptFlags)sendMessageScreen(screenMyPage.eReceiveMessage.GetEventFlags);

        // Assumes storyType_ is a valid index into questsList; the button array below is sized
        // from this count.
        int listCount = questProgress_.questsList[storyType_].list.Count;

        // 管理オブジェクト設定
        setupManageObjects(szUiObjectName);
        setActiveFlag(true);
        // Stops the title animation so it cannot play before InInit starts "ui_06_dpselect-in".
        getManageGameObject((int)EUiObject.Title).animation.Stop();

        MessageData.StoryTypeParamData param = GameManager.getStoryTypeParamData((uint)storyType_);
        getManageGameObject((int)EUiObject.TitleText).GetComponent<UILabel>().text = param.msg;

        charaResourceIndex_ = 0;

        {
            // 初期化位置設定
            Rect rect = Utility.calcWidgetsRect(getManageGameObject((int)EUiObject.Visible));
            // Moves the left edge of the visible area out to 1.5 screen widths left of the origin;
            // with a maximum width of 1280 the edge lands at -1920.
            rect.xMin = -SystemManager.getScreenWidthMax() * 1.5f;
            Utility.setWidgetRect(getManageGameObject((int)EUiObject.Visible), rect);
            
            // Each list button is added to this control inside the loop below.
            activeControll_ = Utility.getOrAddComponent<UIActiveControll>(getManageGameObject((int)EUiObject.Visible));
        }

        // 一覧ボタン生成
        buttons_ = new Base2DObject[listCount];
        if( 0 < listCount )
        {
            Vector3 buttonLocalPos = getManageObject((int)EUiObject.Button).getRootGameObject().transform.localPosition;
            for( int i = 0; i < listCount; ++i )
            {
                buttons_[i] = getManageObject((int)EUiObject.Button, "button_" + i);

                // 子オブジェクト追加
                initializeImmediate( addObject(buttons_[i], buttons_[i].getRootGameObject()));

                // ローカル位置修正
                buttons_[i].getGameObject().transform.localPosition = new Vector3( buttonLocalPos.x, buttonLocalPos.y + i, buttonLocalPos.z);

                activeControll_.AddObject(buttons_[i].getGameObject());

                // 管理オブジェクト設定
                Base2DObject buttonObj = buttons_[i];
                buttonObj.setupManageObjects(szUiButtonObjectName);

                // Stores the list index on the button's message component; sendButtonMessage
                // passes pParam.iUserValue_ on as the story index.
                buttonObj.getManageGameObject((int)EUiButtonObject.Button).GetComponent<UIButtonMessage>().SetValue( i);


                // The New tag shows if any quest in the entry has is_play 0; an entry with no
                // quest data shows no tag.
                bool isNew = false;
                foreach (var quest in questProgress_.questsList[storyType_].list[i].quest_data)
                {
                    if (quest.is_play == 0)
                    {
                        isNew = true;
                        break;
                    }
                }
                buttonObj.setManageObjectVisible((int)EUiButtonObject.New, isNew);
                buttonObj.setManageObjectVisible((int)EUiButtonObject.Clear, questProgress_.questsList[storyType_].list[i].is_clear);

                // アイテム報酬
                addBonusData(
                    buttonObj.getManageGameObject((int)EUiButtonObject.Event).GetComponent<UILabel>(),
                    buttonObj.getManageGameObject((int)EUiButtonObject.Time).GetComponent<UILabel>(), 
                    null,
                    questProgress_.questsList[storyType_].list[i].bonus_data, null);

                // データ反映
                buttonObj.getManageGameObject((int)EUiButtonObject.Chapter).GetComponent<UILabel>().text = 
                    pMessageManager.getFormatMessage( EResourceMessage.START_AUTO, 152, (int)questProgress_.questsList[storyType_].list[i].chapter_no);
                // The title label is looked up by the entry's story_id.
                buttonObj.getManageGameObject((int)EUiButtonObject.Title).GetComponent<UILabel>().text = GameManager.getUniqueIdToName( questProgress_.questsList[storyType_].list[i].story_id);
            }
            // Only called when the list has entries, because setupImageData reads the last one.
            setupImageData();
        }
        else
        {
            // ボタン非表示
            getManageGameObject((int)EUiObject.Button).SetActive( false);
        }

        {
            UIGrid uiGrid = getManageGameObject((int)EUiObject.Grid).GetComponent<UIGrid>();
            // OnReposition runs after the grid lays out and unblocks the Load step.
            uiGrid.onReposition = OnReposition;

            // グリッド再配置
            uiGrid.repositionNow = true;
        }
        
        {
            // スクロール
            GameObject scrollViewObj = getManageGameObject((int)EUiObject.ScrollView);
            scrollView_ = scrollViewObj.GetComponent<UIScrollView>();
            // Momentum drag lets the list keep moving after the finger is released.
            scrollView_.ResetPosition();
            scrollView_.dragEffect = UIScrollView.DragEffect.Momentum;
        }

        // ヘルプ文章
        sendMessageScreen(screenMyPage.eReceiveMessage.HelpMessage, pMessageManager.getMessage(EResourceMessage.START_AUTO, 151));

        // X位置退避
        {
            Vector3 localPosition = getManageGameObject((int)EUiObject.ScrollView).transform.localPosition;
            scrollViewX_ = localPosition.x;
            // Shifts the list one screen width left until InInit; for example x 100 with width
            // 1280 becomes -1180.
            getManageGameObject((int)EUiObject.ScrollView).transform.localPosition = new Vector3(scrollViewX_ - SystemManager.getScreenWidthMax(), localPosition.y, localPosition.z);
        }

        // スクロールバー表示制御
        if( NUM_SCROLL > listCount )
        {
            // スクロールなし
            getManageGameObject((int)EUiObject.ScrollView).GetComponent<UIScrollView>().enabled = false;
            getManageGameObject((int)EUiObject.ScrollBar).SetActive( false);
        }
        else
        {
            // スクロールあり
            getManageGameObject((int)EUiObject.ScrollView).GetComponent<UIScrollView>().enabled = true;
            getManageGameObject((int)EUiObject.ScrollBar).SetActive( true);
        }

        // UI表示制御
        setManageObjectVisible( (int)EUiObject.Title, false);
        // Title and character stay hidden until InInit shows them together with the slide-in
        // animations.
        setManageObjectVisible( (int)EUiObject.Chara, false);

        // 表示をフレームにあわせる
        GameObject parentObjext = GameObject.Find("cut-in_dp");
        // GameObject.Find searches the whole scene by name and returns null when no active object
        // matches, so both lookups are guarded.
        if (parentObjext != null)
        {
            UIWidget parentWidget = parentObjext.GetComponent<UIWidget>();
            if (parentWidget != null)
            {
                // Resets both horizontal anchors with a relative value of 0.
                parentWidget.leftAnchor = new UIRect.AnchorPoint(0);
                parentWidget.rightAnchor = new UIRect.AnchorPoint(0);
            }
        }
        // update always starts from LoadInit after setup.
        step_ = eStep.LoadInit;
    }

	/// <summary>
	/// Grid layout callback; the flag makes the body run only once even if the grid repositions
	/// again.
	/// </summary>
	private void OnReposition()
	{
		if( !gridReposition_ )
		{
			{
				// リストの大きさに合わせる
				Rect rect = Utility.calcWidgetsRect( getManageGameObject((int)EUiObject.Grid));
				// Pads the hit area 22 above and 10 below the grid; a grid spanning y -300..0
				// gives an Atari rect of -310..22.
				rect.yMax += 22.0f;
				rect.yMin -= 10.0f;
				Utility.setWidgetRect( getManageGameObject((int)EUiObject.Atari), rect);

				// Resets the scroll view after the hit area changes size so it uses the new
				// bounds.
				scrollView_.ResetPosition();
			}

			gridReposition_ = true;
		}
	}

	public override void _initialize()
	{
		base._initialize();
	}

    private void playInAnimation()
    {
        // Buttons are passed in reverse index order, last button first.
        List<GameObject> list = new List<GameObject>(this.buttons_.Length);
        for (int i = this.buttons_.Length - 1; i >= 0; i--)
        {
            list.Add(this.buttons_[i].getGameObject());
        }
        // The literal 9 is EUiObject.Visible; the returned objects are what isEndAnimation later
        // checks.
        this.animationObjects_ = screenQuest.AddInAnimation(list, this.getManageGameObject(9));
        for (int j = 0; j < this.animationObjects_.Count; j++)
        {
            this.animationObjects_[j].animation.Play("In");
        }
    }
    private void playOutAnimation()
    {
        List<GameObject> list = new List<GameObject>(this.buttons_.Length);
        for (int i = this.buttons_.Length - 1; i >= 0; i--)
        {
            list.Add(this.buttons_[i].getGameObject());
        }
        // Replaces the list from the slide-in, so isEndAnimation in the Out step checks only the
        // "Out" animations.
        animationObjects_ = screenQuest.AddOutAnimation(list, this.getManageGameObject(9));
        for (int j = 0; j < this.animationObjects_.Count; j++)
        {
            this.animationObjects_[j].animation.Play("Out");
        }
    }
    private bool isEndAnimation()
    {
        if (!screenQuest.IsEndAnimation(this.animationObjects_))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Starts the first STORY category event flagged to start, if any, and returns whether a screen
    /// was added.
    /// </summary>
    private bool startEvent()
    {
        // 再生できるイベントがあるか調べる
        eventSubNo_ = eventFlags_.GetFirstStartFlagId((int)GameDefine.eEventCategoryType.STORY);
        if (eventSubNo_ != -1)
        {
            EventParam param = new EventParam(GameManager.getEventToName((uint)GameDefine.eEventCategoryType.STORY, eventSubNo_), eventFlags_, (int)GameDefine.eEventCategoryType.STORY, eventSubNo_);
            BaseScreen screen = new screenEvent(param);
            // The id is kept so the Event step can poll the screen and release can delete it.
            iScriptScreenId_ = SystemManager.addScreen(ref screen, "Event");

            // The shortcut state is backed up before it is disabled; the Event step sends
            // RestoreShortcut once the event screen is gone.
            sendMessageScreen(screenMyPage.eReceiveMessage.BackupShortcut, 0);

            // ショートカット無効設定
            sendMessageScreen(screenMyPage.eReceiveMessage.SetShortcutDisable, 0);
            return true;
        }
        return false;
    }

    private INetReqEventScripts_setEventFlags.SEventScriptFlags eventFlags_;
    private uint iScriptScreenId_;
	/// <summary>
	/// The character widget's alpha; setupImageData sets it to 1 and ImaageFadeOut lowers it during
	/// the Out step.
	/// </summary>
	private float charaFadeRate_ = 1.0f;

	/// <summary>
	/// Trimming offset from the unit master; setImagePosition uses it to place the character.
	/// </summary>
	private int charaImageOffset_ = 0;

	/// <summary>
    /// 更新
    /// </summary>
    public override void update()
    {
        base.update();

        switch (step_)
        {
            case eStep.LoadInit:
                // No texture is requested when there is no character image; the Load step then
                // clears the texture.
                if (charaResourceIndex_ != 0)
                {
                    string charaFile = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_CharaBustUpPng, charaResourceIndex_);
                    charaResourceId_ = ResourceManager.requestLoadCache(charaFile, EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE);
                }
                else
                {
                    charaResourceId_ = 0;
                }
                step_ = eStep.Load;
                break;
            case eStep.Load:
                // グリッド待ち
                if (!gridReposition_)
                {
                    break;
                }

                if (charaResourceIndex_ != 0)
                {
                    // Stays in Load each frame until the cached texture has finished loading.
                    if (!ResourceManager.isLoaded(charaResourceId_))
                    {
                        break;
                    }

                    getManageGameObject((int)EUiObject.Chara).GetComponent<UITexture>().mainTexture = ResourceManager.getTexture(charaResourceId_);


                    // Position is applied only once a texture exists, using the offset read in
                    // setupImageData.
                    setImagePosition();
                }
                else
                {
                    getManageGameObject((int)EUiObject.Chara).GetComponent<UITexture>().mainTexture = null;
                }


				// イベント開始チェック
				if( startEvent() ){
        			// A started event plays before the slide-in; the Event step goes to InInit
        			// once its screen is gone.
        			step_ = eStep.Event;
				}else{
			        step_ = eStep.InInit;
				}
                break;

            case eStep.InInit:
                // Position設定
                {
                    // X位置復帰
                    {
                        Vector3 localPosition = getManageGameObject((int)EUiObject.ScrollView).transform.localPosition;
                        // Puts the list back at the x saved in initialize, undoing the
                        // one-screen-width shift.
                        getManageGameObject((int)EUiObject.ScrollView).transform.localPosition = new Vector3(scrollViewX_, localPosition.y, localPosition.z); 
                    }

                    // UI表示
                    setManageObjectVisible( (int)EUiObject.Title, true);
                    setManageObjectVisible( (int)EUiObject.Chara, true);
                    setManageObjectVisible( (int)EUiObject.TitleGateNotice, false );
                    getManageGameObject( (int)EUiObject.Title).animation.Play("ui_06_dpselect-in");
                    getManageGameObject( (int)EUiObject.Chara).animation.Play("ui_06_cut-in");

                    // The list buttons slide in alongside the title and character animations
                    // started above.
                    playInAnimation();
                }
                step_ = eStep.In;
                break;
            case eStep.In:
                {
                    // スライドイン待ち
                    if (!isEndAnimation())
                    {
                        break;
                    }
                    // Both the button animations and the title animation must finish before input
                    // is accepted.
                    if (getManageGameObject((int)EUiObject.Title).animation.isPlaying)
                    {
                        break;
                    }
            
                    // 1フレ待ち
                    step_ = eStep.WaitInit;
                }
                break;
            case eStep.WaitInit:
                // Clears any earlier selection before input is accepted; sendButtonMessage ignores
                // clicks in every step except Wait.
                selectButton_ = eButtonLocalId.None;
                step_ = eStep.Wait;
                break;
            case eStep.Wait:
                // Stays here until a button sets selectButton_ or the owner sends Close.
                if( !forceClose_
                    && selectButton_ == eButtonLocalId.None )
                {
                    break;
                }
                step_ = eStep.OutInit;
                break;
            case eStep.OutInit:
                #region
                getManageGameObject((int)EUiObject.Title).animation.Play("ui_06_dpselect-out");
                getManageGameObject((int)EUiObject.Chara).animation.Play("ui_06_cut-out");
                // Title, character and buttons all start sliding out in the same frame.
                playOutAnimation();
                #endregion
                step_ = eStep.Out;
                break;
            case eStep.Out:
                {
					// Called on every Out frame, including frames spent waiting, so the character
					// fades while the slide-out plays.
					ImaageFadeOut();
					
					// スライドアウト待ち
                    if (!isEndAnimation())
                    {
                        break;
                    }
                    if (getManageGameObject((int)EUiObject.Title).animation.isPlaying)
                    {
                        break;
                    }
                    // A forced close reaches End without asking for any category change.
                    if( !forceClose_ )
                    {
                        // カテゴリ遷移
                        switch (selectButton_)
                        {
                            case eButtonLocalId.Back:
                                {
                                    // Back goes through screenMyPage's category enum, while the
                                    // other choices use screenQuest's; a selection with no case
                                    // here still ends.
                                    sendMessageScreen(screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.QuestSelect);
                                }
                                break;
                            case eButtonLocalId.EventQuest:
                            {
                                    sendMessageScreen(screenQuest.eReceiveMessage.ChangeCategory, screenQuest.eCategory.Event);
                            }
                            break;
                            case eButtonLocalId.Item:
                                {
                                    sendMessageScreen(screenQuest.eReceiveMessage.ChangeCategory, screenQuest.eCategory.Mission);
                                }
                                break;
                        }
                    }
                }
                // Reaching End makes the IsClose message return true.
                step_ = eStep.End;
                break;

            case eStep.End:
                break;

			// インゲームイベント再生中
			case eStep.Event:

				// Waits each frame until the event screen is no longer alive, then restores the
				// shortcut state and starts the slide-in.
				if( iScriptScreenId_ != 0 )
				{
					// 消えのチェック
					if(SystemManager.isScreenAlive( iScriptScreenId_ ) == false)
					{
						// Pairs with the BackupShortcut and SetShortcutDisable sent in startEvent.
						sendMessageScreen(screenMyPage.eReceiveMessage.RestoreShortcut, 0);
						iScriptScreenId_ = 0;
						eventSubNo_ = -1;

						// UIのスライドインを開始する
						step_ = eStep.InInit;
					}
				}
				else
				{
					// ここに来ることはないだろうけど
					sendMessageScreen(screenMyPage.eReceiveMessage.RestoreShortcut, 0);
					// Same recovery as above for a zero screen id: restore shortcuts and go to the
					// slide-in.
					iScriptScreenId_ = 0;
					eventSubNo_ = -1;
					// UIのスライドインを開始する
					step_ = eStep.InInit;
				}
				break;
		}
		
    }
    
	/// <summary>
	/// 描画
	/// </summary>
	public override void prepareDraw()
	{
		base.prepareDraw();
	}

	/// <summary>
	/// 処理更新
	/// </summary>
	public override void prepareProg()
	{
		base.prepareProg();
	}

	/// <summary>
	/// 死亡チェック
	/// </summary>
	/// <returns>true = 破棄可能 / false = 破棄待ち</returns>
	public override bool dead()
	{
		return base.dead();
	}

    /// <summary>
    /// 破棄
    /// </summary>
    public override void release()
    {
        // A nonzero id means the event screen is still tracked, so it is asked to be deleted along
        // with this panel.
        if (iScriptScreenId_ != 0)
        {
            // OBJECTの終了
            SystemManager.requestDelScreen(iScriptScreenId_);
        }

        // アクティブオフ
        setActiveFlag(false);

        // 読み込んだリソースを解放
        ResourceManager.release(charaResourceId_, true);
        // Only the list is cleared; the animation objects in it are not deleted here.
        if (animationObjects_ != null)
        {
            animationObjects_.Clear();
        }

        // それぞれ削除
        for (int i = 0; i < buttons_.Length; ++i)
        {
            // Each button is asked to die rather than destroyed at once.
            buttons_[i].requestDead();
        }

        base.release();
    }

	/// <summary>
	/// オブジェクトに対してのアクション終了通知
	/// </summary>
	public override bool sendButtonMessage( InputReceiveParam pParam)
	{
        // Clicks are handled here only in Wait, so input during the slide-in or slide-out goes to
        // the base class.
        if (step_ == eStep.Wait)
        {
            // The id 13 path uses eButtonLocalId and the id 1 path uses eButtonSystemLocalId to
            // read iLocalId_.
            if (pParam.iId_ == 13)
            {
                switch ((eButtonLocalId)pParam.iLocalId_)
                {
                    case eButtonLocalId.Back:
                        GameManager.playSe(GameManager.eSeType.SeType_Cancel);
                        selectButton_ = eButtonLocalId.Back;
                        return true;
                    case eButtonLocalId.EventQuest:
                        GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
                        selectButton_ = eButtonLocalId.EventQuest;
                        return true;
                    case eButtonLocalId.Item:
                        GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
                        // The story index and the Sub quest type are sent to the owning screen
                        // before the Out step asks for the Mission category.
                        sendMessageScreen(screenQuest.eReceiveMessage.SetStoryIndex, pParam.iUserValue_, (int)screenQuest.eQuestType.Sub);
                        selectButton_ = eButtonLocalId.Item;
                        return true;
                }


            }
            else if (pParam.iId_ == 1)
            {
                switch ((eButtonSystemLocalId)pParam.iLocalId_)
                {
                    // The system Back button acts the same as the panel's own Back button.
                    case eButtonSystemLocalId.Back:
                        GameManager.playSe(GameManager.eSeType.SeType_Cancel);
                        selectButton_ = eButtonLocalId.Back;
                        return true;
                }


            }
        }
		// Messages not consumed above, including any click outside Wait, go to the base class.
		return base.sendButtonMessage(pParam);
	}

    /// <summary>
    /// メッセージコールバック
    /// </summary>
    /// <param name="message"></param>
    /// <param name="args"></param>
    public override object messageCallback(object message, object[] args)
    {
        if (message is screenQuest.eSendMessage)
        {
            switch ((screenQuest.eSendMessage)message)
            {
                // Only sets a flag; the Wait step notices it on its next update and begins the
                // slide-out.
                case screenQuest.eSendMessage.Close:        // クローズ開始
                    forceClose_ = true;
                    return null;
                case screenQuest.eSendMessage.IsClose:      // クローズ中か
                    // True only once the Out step has finished and End is reached.
                    return (step_ == eStep.End);
            }
        }
        return base.messageCallback(message, args);
    }


    // ----------------------------------------------
    //  キャラクター画像背景
    // ----------------------------------------------
    private void setupImageData()
    {
        // The character image comes from the last entry in the list, so the list must not be
        // empty.
        ulong charaMID = (ulong)questProgress_.questsList[storyType_].list[questProgress_.questsList[storyType_].list.Count - 1].unit_image_no;
        charaImageOffset_ = GameManager.getUnitMasterSpecialImageTrimingX(charaMID);
        charaResourceIndex_ = GameManager.getUnitMasterImageNo(charaMID);

        charaFadeRate_ = 1.0f;

        GameObject charaObj = getManageGameObject((int)EUiObject.Chara);
        UIWidget charaWidget = charaObj.GetComponent<UIWidget>();
        // Shows the character fully opaque before any fade starts.
        charaWidget.alpha = charaFadeRate_;
    }
	
	// 画像位置調整
    private void setImagePosition()
    {
        GameObject image = getManageGameObject((int)EUiObject.CharaParent);

        if (image != null)
        {
            Vector3 pos = image.transform.localPosition;

            // x is 444 minus the trimming offset plus 80; an offset of 20 gives 344, and an offset
            // of 0 gives 364.
            pos.x = 444 - (charaImageOffset_ + 80);

            image.transform.localPosition = pos;
        }
    }
	
	/// <summary>
	/// The alpha applied each call is the rate left by the previous call, so the first frame stays
	/// at 1.0 and each later frame drops by 0.1.
	/// </summary>
	private void ImaageFadeOut()
	{
		GameObject charaObj = getManageGameObject((int)EUiObject.Chara);
        UIWidget charaWidget = charaObj.GetComponent<UIWidget>();
        charaWidget.alpha = charaFadeRate_;
		
		if(charaFadeRate_ > 0.0f)
   	 	{
	   		charaFadeRate_ -= 0.1f;
	   	}
	   	else
	  	{
	    	// Once the rate is no longer above zero it is pinned at 0 so the next call sets the
	    	// alpha to 0.
	    	charaFadeRate_ = 0.0f;
    	}
    }
}
