/*
 * Builds a scrolling list of quest chapter buttons from the quest progress the owning screen
 * returns, slides the list in and out, and turns a press into a category change for the owning
 * screen. initialize clones the template button once per quest, labels each clone and leaves step_
 * at InInit, and update then walks eStep from the slide-in through Wait to the slide-out.
 * sendButtonMessage records selectButton_ only while step_ is Wait, and the Wait step polls that
 * field. Both play methods fill animationObjects_, which isEndAnimation reads together with the
 * title animation to tell when a slide has finished.
 */
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 都市オブジェクト
/// </summary>
public class objectCityOfTheDead : Base2DObject
{
	/// <summary>
	/// Indices into szUiObjectName in the same order; Max equals the array's six names, so each
	/// member must stay aligned with the name at its position.
	/// </summary>
	enum EUiObject
	{
		Title = 0,
		TitleText,
		ScrollView,
		Button,
		ScrollBar,
		Chara,

		Max,
	};

	/// <summary>
	/// Indices into szUiButtonObjectName by the same rule: nine members before Max for nine names,
	/// used against each cloned button's own managed objects.
	/// </summary>
	enum EUiButtonObject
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

		Max,
	};
	
	static readonly string[] szUiObjectName = { 
		"title_cp",
		"label_cp",
		"cplist-scroll_cp",
		"cplist_cp",
		"scroll_cp",
		"chara_cp",
	};

	static readonly string[] szUiButtonObjectName = {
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

	enum eButtonLocalId
	{
		None = 0,
		Back,
		SubQuest,
		EventQuest,
		Item
	}

	enum eStep
	{
		InInit,
		In,
		WaitInit,
		Wait,
		OutInit,
		Out,
		End,
	}

	/// <summary>
	/// Set to InInit by initialize; update moves it at most one state per call.
	/// </summary>
	eStep step_;

	Vector2 buttonLeftTop_;
	Vector2 buttonSize_;

	Base2DObject[] buttons_;

	UIScrollView scrollView_;
	UIPanel panel_;

	INetReqMypages_getAsyncMypageData.SQuestProgress questProgress_;

	/// <summary>
	/// Written by sendButtonMessage during Wait; None keeps update in Wait, and the Out step reads
	/// it to choose the message it sends.
	/// </summary>
	eButtonLocalId selectButton_;

	/// <summary>
	/// Buttons the panel reported visible when the last slide began; rebuilt by each play method.
	/// </summary>
	List<Base2DObject> animationObjects_;

    public override void initialize()
    {
        base.initialize();

		MessageManager messageManager = SystemManager.getMessageManager();
		// Quest progress comes back as an object and is cast; an empty quest list leaves buttons_
		// empty and skips all button setup.
		questProgress_ = (INetReqMypages_getAsyncMypageData.SQuestProgress)sendMessageScreen(screenMyPage.eReceiveMessage.GetQuestProgress);
		int buttonCount = questProgress_.quests.Count;

		// オブジェクト登録
		setupManageObjects( szUiObjectName );

		setActiveFlag( true );

		getManageGameObject((int)EUiObject.Title).animation.Stop();

		getManageGameObject((int)EUiObject.TitleText).GetComponent<UILabel>().text = "Test";
        getManageGameObject((int)EUiObject.Chara).GetComponent<UITexture>().mainTexture = Resources.Load( "DownloadImage/UI_Download_chara_001" ) as Texture;

		buttons_ = new Base2DObject[buttonCount];

		if( buttonCount > 0 ) {
			// Index 3 is EUiObject.Button, so that registered object is the first button and the
			// source for the clones below.
			buttons_[0] = getManageObject(3);
			initializeImmediate( addObject( buttons_[0], buttons_[0].getRootGameObject() ) );

			// Each clone sits 152 units above the first button per index; button 3, for example,
			// is at basePos.y + 456.
			Vector3 basePos = buttons_[0].getGameObject().transform.localPosition;

			for( int i = 1; i<buttonCount; ++i ) {
				// ボタンのクローン作成
				buttons_[i] = getManageObject( 3, "button_" + i );
				initializeImmediate( addObject( buttons_[i], buttons_[i].getRootGameObject() ) );

				// ボタンの位置反映
				buttons_[i].setPos( new Vector3( basePos.x, basePos.y + 152 * i, basePos.z ) );
				buttons_[i].getGameObject().transform.localPosition = buttons_[i].getPos();
			}

			buttons_[0].setActiveFlag( true );
		
			// Every button tags its UIButtonMessage with its index, shows New and Clear from its
			// quest's flags, stops its Effect and makes it fully transparent, and hides Event and
			// Time.
			for( int i=0; i<buttonCount; ++i ) {
				Base2DObject button = buttons_[i];

				button.setupManageObjects( szUiButtonObjectName );

				button.getManageGameObject( (int)EUiButtonObject.Button ).GetComponent<UIButtonMessage>().SetValue( i );
				button.setManageObjectVisible( (int)EUiButtonObject.New, questProgress_.quests[i].is_new );
				button.setManageObjectVisible( (int)EUiButtonObject.Clear, questProgress_.quests[i].is_clear );

				button.getManageGameObject( (int)EUiButtonObject.Effect ).animation.Stop();
				button.getManageGameObject( (int)EUiButtonObject.Effect ).GetComponent<UISprite>().color = Color.clear;
                button.setManageObjectVisible((int)EUiButtonObject.Event, false);
                button.setManageObjectVisible((int)EUiButtonObject.Time, false);

                // Chapter text is message 149 formatted with chapter_no; the title is
                // GameManager's name for story_id.
                button.getManageGameObject((int)EUiButtonObject.Chapter).GetComponent<UILabel>().text = messageManager.getFormatMessage(
                    EResourceMessage.START_AUTO, 149, new object[] { questProgress_.quests[i].chapter_no });
                button.getManageGameObject((int)EUiButtonObject.Title).GetComponent<UILabel>().text = GameManager.getUniqueIdToName(questProgress_.quests[i].story_id);
			}

			// Only the last button gets its effect shown and played, and only when the last quest
			// is not cleared.
			if( !questProgress_.quests[buttonCount-1].is_clear ) {
				Base2DObject button = buttons_[buttonCount-1];
				button.setManageObjectVisible( (int)EUiButtonObject.Effect, true );
				button.getManageGameObject( (int)EUiButtonObject.Effect ).animation.Play();
			}
		}

		GameObject scrollRoot = getManageGameObject( (int)EUiObject.ScrollView );
		scrollView_ = scrollRoot.GetComponent<UIScrollView>();
		panel_ = scrollRoot.GetComponent<UIPanel>();

		scrollView_.ResetPosition();

		sendMessageScreen( screenMyPage.eReceiveMessage.HelpMessage, new object[]{
			messageManager.getMessage(EResourceMessage.START_AUTO, 148)
		});

		step_ = eStep.InInit;
    }

	public override void _initialize()
	{
		base._initialize();
	}

	/// <summary>
	/// Collected from the highest index down, and only if visible, so off-screen buttons are
	/// neither animated nor waited on.
	/// </summary>
	void playInAnimation()
	{
		animationObjects_ = new List<Base2DObject>();
		for( int i=buttons_.Length-1; i>=0; --i ) {
			if( panel_.IsVisible( buttons_[i].getManageGameObject( (int)EUiButtonObject.Button ).GetComponent<UIWidget>() ) ) {
				animationObjects_.Add( buttons_[i] );
			}
		}

		// List position i delays the start by 0.0666666667 s times i, and x eases from one screen
		// width left to x0 over 0.2 s; with i = 2 it runs from 0.133 s to 0.333 s.
		for( int i=0; i<animationObjects_.Count; ++i ) {
			GameObject obj = animationObjects_[i].getGameObject();

			// コンポーネント登録
			if( ! obj.animation ) {
				obj.AddComponent<Animation>();
			}

			// 3 フレームずつ時間を遅らせて
			float timeOffset = 0.0666666667f * i;

			// 各アイテムごとにアニメーション設定
			float x0 = obj.transform.localPosition.x;
			float y0 = obj.transform.localPosition.y;

			if( obj.animation.GetClip( "In" ) != null ) {
				obj.animation.RemoveClip( "In" );
			}

			AnimationClip animclip = new AnimationClip();

			AnimationCurve xcurve = AnimationCurve.EaseInOut( timeOffset, x0 - SystemManager.getScreenWidth(), 0.2f + timeOffset, x0 );
			animclip.SetCurve( "", typeof(Transform), "localPosition.x", xcurve );

			// The y curve holds y0, so the clip leaves the button's height unchanged.
			AnimationCurve ycurve = AnimationCurve.Linear( 0f, y0, 0.1f + timeOffset, y0 );
			animclip.SetCurve( "", typeof(Transform), "localPosition.y", ycurve );

			obj.animation.AddClip( animclip, "In" );
			obj.animation.Play( "In" );
		}
	}

	/// <summary>
	/// Same visibility pick and stagger as playInAnimation, with x easing from the current position
	/// to one screen width left.
	/// </summary>
	void playOutAnimation()
	{
		animationObjects_ = new List<Base2DObject>();
		for( int i=buttons_.Length-1; i>=0; --i ) {
			if( panel_.IsVisible( buttons_[i].getManageGameObject( (int)EUiButtonObject.Button ).GetComponent<UIWidget>() ) ) {
				animationObjects_.Add( buttons_[i] );
			}
		}

		for( int i=0; i<animationObjects_.Count; ++i ) {
			GameObject obj = animationObjects_[i].getGameObject();

			// コンポーネント登録
			if( ! obj.animation ) {
				obj.AddComponent<Animation>();
			}

			// 3 フレームずつ時間を遅らせて
			float timeOffset = 0.0666666667f * i;

			// 各アイテムごとにアニメーション設定
			float x0 = obj.transform.localPosition.x;
			float y0 = obj.transform.localPosition.y;
			if( obj.animation.GetClip( "Out" ) != null ) {
				obj.animation.RemoveClip( "Out" );
			}
			AnimationClip animclip = new AnimationClip();

			AnimationCurve xcurve = AnimationCurve.EaseInOut(
				timeOffset,
				x0,
				0.2f + timeOffset,
				x0 - SystemManager.getScreenWidth()
			);
			animclip.SetCurve( "", typeof(Transform), "localPosition.x", xcurve );

			AnimationCurve ycurve = AnimationCurve.Linear(
				0f,
				y0,
				0.1f + timeOffset,
				y0
			);
			animclip.SetCurve( "", typeof(Transform), "localPosition.y", ycurve );

			obj.animation.AddClip( animclip, "Out" );
			obj.animation.Play( "Out" );
		}
	}

	/// <summary>
	/// An empty list counts as finished, so a slide with no visible buttons ends at once.
	/// </summary>
	bool isEndAnimation()
	{
		for( int i=0; i<animationObjects_.Count; ++i ) {
			GameObject obj = animationObjects_[i].getGameObject();
			if( obj.animation.isPlaying ) {
				return false;
			}
		}

		return true;
	}

    public override void update()
    {
		base.update();

		// In and Out wait for the buttons and the title animation; Out sends the message for the
		// selection and then parks in End, where update does nothing further.
		switch( step_ ) {
		case eStep.InInit:
			getManageGameObject( (int)EUiObject.Title ).animation.Play( "ui_06_cpselect-in" );
			playInAnimation();
			step_ = eStep.In;
			break;

		case eStep.In:
			if( ! isEndAnimation() || getManageGameObject( (int)EUiObject.Title ).animation.isPlaying ) {
				break;
			}

			step_ = eStep.WaitInit;
			break;

		case eStep.WaitInit:
			selectButton_ = eButtonLocalId.None;
			step_ = eStep.Wait;
			break;

		case eStep.Wait:
			if( selectButton_ == eButtonLocalId.None ) {
				break;
			}

			step_ = eStep.OutInit;
			break;

		case eStep.OutInit:
			getManageGameObject( (int)EUiObject.Title ).animation.Play( "ui_06_cpselect-out" );
			playOutAnimation();
			step_ = eStep.Out;
			break;

		case eStep.Out:
			if( ! isEndAnimation() || getManageGameObject( (int)EUiObject.Title ).animation.isPlaying ) {
				break;
			}

			// Back returns the my-page screen to Home; the other choices change the quest
			// category, Item mapping to Mission.
			switch( selectButton_ ) {
			case eButtonLocalId.Back:
				sendMessageScreen( screenMyPage.eReceiveMessage.ChangeCategory, new object[]{
					screenMyPage.eCategory.Home
				});
				break;

			case eButtonLocalId.SubQuest:
				sendMessageScreen( screenQuest.eReceiveMessage.ChangeCategory, new object[]{
					screenQuest.eCategory.Sub
				});
				break;

			case eButtonLocalId.EventQuest:
				sendMessageScreen( screenQuest.eReceiveMessage.ChangeCategory, new object[]{
					screenQuest.eCategory.Event
				});
				break;

			case eButtonLocalId.Item:
				sendMessageScreen( screenQuest.eReceiveMessage.ChangeCategory, new object[]{
					screenQuest.eCategory.Mission
				});
				break;
			}
			step_ = eStep.End;
			break;

		case eStep.End:
			break;
		}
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
		setActiveFlag( false );

		base.release();
	}

	public override bool sendButtonMessage(InputReceiveParam pParam)
	{
		// Only Quest button presses made during Wait count; anything else goes to the base
		// handler.
		if( step_ != eStep.Wait || pParam.iId_ != (int)eButtonUniqueId.Quest ) {
			// ボタン操作以外
			return base.sendButtonMessage( pParam );
		}

		// Each known local ID records itself and consumes the press; other IDs fall through to the
		// base handler.
		switch( (eButtonLocalId)(pParam.iLocalId_) ) {
		case eButtonLocalId.Back:
			selectButton_ = eButtonLocalId.Back;
			return true;

		case eButtonLocalId.SubQuest:
			selectButton_ = eButtonLocalId.SubQuest;
			return true;

		case eButtonLocalId.EventQuest:
			selectButton_ = eButtonLocalId.EventQuest;
			return true;

		// Before recording Item, the press's user value is sent to the quest screen as the story
		// index, with 0 as second argument.
		case eButtonLocalId.Item:
			sendMessageScreen( screenQuest.eReceiveMessage.SetStoryIndex, new object[]{
				pParam.iUserValue_, 0
			});
			selectButton_ = eButtonLocalId.Item;
			return true;

		}

		return base.sendButtonMessage( pParam );
	}
}
