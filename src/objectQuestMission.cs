/*
 * Drives the mission list panel of the quest screen for Main, Sub or Side stories. initialize
 * reads the story, quest type, event flags and bonus list from the parent screen, binds named UI
 * children, builds one button per quest and parks the panel off-screen. update then runs a step
 * machine: load the character texture and wait for the grid reposition, optionally run a story
 * event screen, slide everything in, and wait for a button press or a Close message. It may then
 * show a stamina warning dialog, slides out and tells the parent screen where to go.
 * sendButtonMessage and messageCallback only record choices in fields; update acts on those
 * fields, so every transition happens inside update.
 */
using System.Collections.Generic;
using UnityEngine;

public class objectQuestMission : Base2DObject {
	/// <summary>
	/// Steps of the update state machine. Event is entered from Load only when startEvent launched
	/// a story event, and it returns to InInit once that event screen is gone.
	/// </summary>
	private enum eStep {
		LoadInit = 0,
		Load,

		InInit,
		In,

		WaitInit,
		Wait,

		Dialog,

		OutInit,
		Out,

		End,

		Event,
	}

	/// <summary>
	/// Indexes into the name arrays below: setupManageObjects binds the child at position i of the
	/// chosen array to index i, so the order must match. Max is 15, the length of each array, and
	/// CharaParent (14) is bound to the cut-in object.
	/// </summary>
	private enum EUiObject {
		Title = 0,
		TitleText ,
		Story     ,
		Prologue  ,
		Epilogue  ,
		ScrollView,
		ScrollBar ,
		Atari     ,
		Grid      ,
		Button    ,
		Chara     ,
		Event     ,
		Time      ,
		Visible   ,
		CharaParent,
		Max       ,
	}
	
	/// <summary>
	/// Main names. Side uses the identical list below, and Sub uses the _dpm variants.
	/// </summary>
	private static readonly string[] szUiObjectName_Main = {
		"title_cpm"			,
		"label_cpm"			,
		"story-button_cpm"	,
		"pro-button_cpm"	,
		"epi-button_cpm"	,
		"cmslist-scroll_cpm",
		"scroll_cpm"		,
		"atari_cpm"			,
		"grid_cpm"			,
		"cmslist_cpm"		,
		"chara_cpm"			,
		"event_cpm"			,
		"time_cpm"			,
		"visible_cpm"		,

		"cut-in_cpm"		,
	};

	private static readonly string[] szUiObjectName_Sub = {
		"title_dpm"			,
		"label_dpm"			,
		"story-button_dpm"	,
		"pro-button_dpm"	,
		"epi-button_dpm"	,
		"dpslist-scroll_dpm",
		"scroll_dpm"		,
		"atari_dpm"			,
		"grid_dpm"			,
		"dpslist_dpm"		,
		"chara_dpm"			,
		"event_dpm"			,
		"time_dpm"			,
		"visible_dpm"		,

		"cut-in_dpm"		,
	};

	private static readonly string[] szUiObjectName_Side = {
		"title_cpm"			,
		"label_cpm"			,
		"story-button_cpm"	,
		"pro-button_cpm"	,
		"epi-button_cpm"	,
		"cmslist-scroll_cpm",
		"scroll_cpm"		,
		"atari_cpm"			,
		"grid_cpm"			,
		"cmslist_cpm"		,
		"chara_cpm"			,
		"event_cpm"			,
		"time_cpm"			,
		"visible_cpm"		,

		"cut-in_cpm"		,
	};

	/// <summary>
	/// Indexes into the per-button name arrays, which are bound to each button's children in the
	/// same order.
	/// </summary>
	private enum EUiButtonObject {
		Button = 0,
		ButtonBg,
		New     ,
		Clear   ,
		Mission ,
		MissionCm,
		StaminaPt,
		BattleRd  ,
	}

	private static readonly string[] szUiButtonObjectName_Main = {
		"cmslist-bg_cpm",
		"button",
		"tag-new_cpm"	,
		"tag-clear_cpm"	,
		"mission_cpm"	,
		"mission-cm_cpm",
		"stamina-pt_cpm",
		"battle-rd_cpm"	,
	};

	private static readonly string[] szUiButtonObjectName_Sub = {
		"dpslist-bg_dpm",
		"button",
		"tag-new_dpm"	,
		"tag-clear_dpm"	,
		"mission_dpm"	,
		"mission-cm_dpm",
		"stamina-pt_dpm",
		"battle-rd_dpm"	,
	};

	private static readonly string[] szUiButtonObjectName_Side = {
		"cmslist-bg_cpm",
		"button",
		"tag-new_cpm"	,
		"tag-clear_cpm"	,
		"mission_cpm"	,
		"mission-cm_cpm",
		"stamina-pt_cpm",
		"battle-rd_cpm"	,
	};

	/// <summary>
	/// Minimum quest count for scrolling. With 4 or more buttons the scroll view and bar are
	/// enabled; with 3 or fewer both are switched off.
	/// </summary>
	private const int	NUM_SCROLL	= 4;

	/// <summary>
	/// Local ids carried by button messages: Back is 9, Prologue 10, Epilogue 11 and Item_Main 12.
	/// Item_Sub and Item_Side alias 12, so every quest button reports 12 and quests are told apart
	/// by the button's user value.
	/// </summary>
	private enum eButtonLocalId {
		None = 0,

		Back        = 9,
		Prologue,
		Epilogue,
		Item_Main,
		Item_Sub = Item_Main,
		Item_Side = Item_Main,
	};
	
	// 宣言
	private eStep						step_;
	
	/// <summary>
	/// One child object per entry in story_.quest_data, with index i matching quest i. release
	/// marks each one for death.
	/// </summary>
	private Base2DObject[]				buttons_;
	
	private UIScrollView				scrollView_;
	
	/// <summary>
	/// Cache handle for the bust-up texture; 0 when no image was requested.
	/// </summary>
	private uint						charaResourceId_;
	/// <summary>
	/// Image number from setupImageData. 0 means no character image, so LoadInit requests nothing
	/// and Load clears the texture.
	/// </summary>
	private int							charaResourceIndex_;
	/// <summary>
	/// Character alpha, reset to 1 in setupImageData and lowered by 0.1 per frame during Out.
	/// </summary>
	private float						charaFadeRate_ = 1.0f;
	
	private INetReqMypages_getAsyncMypageData.SStory		story_;
	/// <summary>
	/// Button recorded by sendButtonMessage during Wait. It stays None until a press and is reset
	/// in WaitInit.
	/// </summary>
	private eButtonLocalId				selectButton_;

	/// <summary>
	/// Animation objects returned by the last in or out setup, polled by isEndAnimation.
	/// </summary>
	private List<GameObject>			animationObjects_;
	private screenQuest.eQuestType		questType_;
	
	private UIActiveControll			activeControll_;

	/// <summary>
	/// Set once by OnReposition. Load waits for it so the hit area and scroll position are settled
	/// before the panel slides in.
	/// </summary>
	private bool						gridReposition_ = false;

	/// <summary>
	/// Set by the Close message. It makes Wait leave without a button press and skips the category
	/// change at the end of Out.
	/// </summary>
	private bool						forceClose_ = false;

	private bool isDiamondPurchase_ = false;
	private INetReqEventScripts_setEventFlags.SEventScriptFlags eventFlags_;
	/// <summary>
	/// Id of the event screen added by startEvent; 0 when none is running. Checked by the Event
	/// step and by release.
	/// </summary>
	private uint iScriptScreenId_; // イベントID

	//警告ダイアログ

	private objectWarningDialog m_WarningDialog;

	// questBonusData
	private questBonusData				questBonusData_;
	/// <summary>
	/// Horizontal trim offset of the unit image, used by setImagePosition.
	/// </summary>
	private int							charaImageOffset_;

	// 初期化
	public override void initialize() {
		base.initialize();

		MessageManager	messageMng = SystemManager.getMessageManager();
		
		// All data comes from the parent screen through messages and is cast directly. story_ must
		// be set before buttonNum is read below.
		story_ = (INetReqMypages_getAsyncMypageData.SStory)sendMessageScreen(screenQuest.eReceiveMessage.GetStory, null);

		questType_ = (screenQuest.eQuestType)(int)sendMessageScreen(screenQuest.eReceiveMessage.GetQuestType, null);
		eventFlags_ = (INetReqEventScripts_setEventFlags.SEventScriptFlags)sendMessageScreen(screenMyPage.eReceiveMessage.GetEventFlags, null);
		List<INetReqMypages_getAsyncMypageData.CQuestBonusRate> bonusList = sendMessageScreen(screenMyPage.eReceiveMessage.GetQuestBonusRateList, null) as List<INetReqMypages_getAsyncMypageData.CQuestBonusRate>;

		int	buttonNum	= story_.quest_data.Count;

		// Binds the UI children by name for the quest type. Any type other than Sub or Side,
		// including Main, uses the main names.
		if( questType_ == screenQuest.eQuestType.Sub ) {
			setupManageObjects( szUiObjectName_Sub );
		} else if( questType_ == screenQuest.eQuestType.Side ) {
			setupManageObjects( szUiObjectName_Side );
		} else {
			setupManageObjects( szUiObjectName_Main );
		}
		
		// アクティブ
		setActiveFlag( true );
		
		
		// タイトルラベルの設定
		getManageGameObject( (int)EUiObject.Title ).animation.Stop();
		getManageGameObject( (int)EUiObject.TitleText ).GetComponent<UILabel>().text = GameManager.getUniqueIdToName(story_.story_id, 0);
		
		// ストーリー
		getManageGameObject( (int)EUiObject.Story ).animation.Stop();
		// The epilogue button is only clickable once the story is cleared.
		getManageGameObject( (int)EUiObject.Epilogue ).GetComponent<UIButton>().isEnabled = story_.is_clear;

		// ボーナス情報のセットアップ
		questBonusData_ = new questBonusData();
		// The bonus helper writes to the Event and Time labels and is updated every frame during
		// Wait.
		questBonusData_.init( getManageGameObject( (int)EUiObject.Event ).GetComponent<UILabel>(), getManageGameObject( (int)EUiObject.Time ).GetComponent<UILabel>(), null, story_.bonus_data, bonusList );
		
		// アニメーションスタート用オブジェクトの配置
		Rect startRect = Utility.calcWidgetsRect( getManageGameObject( (int)EUiObject.Visible ) );
		// Stretches the Visible widget far to the left so buttons sliding in from off-screen stay
		// inside it. If getScreenWidthMax returned 1000, xMin would become -1500.
		startRect.xMin = -SystemManager.getScreenWidthMax()*1.5f;
		Utility.setWidgetRect( getManageGameObject( (int)EUiObject.Visible ), startRect );
		activeControll_ = Utility.getOrAddComponent<UIActiveControll>( getManageGameObject( (int)EUiObject.Visible ) );
		

		// ボタン作成
		buttons_ = new Base2DObject[buttonNum];
		
		if( buttonNum > 0 ) {
			// Every button starts from the template button's position, each one unit higher in y:
			// button 0 at y+1, button 1 at y+2. The grid repositions them afterwards.
			Vector3 buttonPos = getManageObject( (int)EUiObject.Button ).getRootGameObject().transform.localPosition;
			for( int i = 0 ; i < buttonNum ; i++ ) {
				// ボタン生成
				buttons_[i] = getManageObject( (int)EUiObject.Button, "button_" + i );
				initializeImmediate( addObject( buttons_[i], buttons_[i].getRootGameObject() ) );
				
				// 位置の設定
				buttonPos.y += 1;
				buttons_[i].getGameObject().transform.localPosition = buttonPos;
				activeControll_.AddObject( buttons_[i].getGameObject() );
				
				// Button
				Base2DObject button = buttons_[i];

				if( questType_ == screenQuest.eQuestType.Sub ) {
					button.setupManageObjects( szUiButtonObjectName_Sub );
				} else if( questType_ == screenQuest.eQuestType.Side ) {
					button.setupManageObjects( szUiButtonObjectName_Side );
				} else {
					button.setupManageObjects( szUiButtonObjectName_Main );
				}
				
				// The button's user value is its quest index. sendButtonMessage forwards it with
				// SetQuestIndex when this quest is picked.
				button.getManageGameObject( (int)EUiButtonObject.Button ).GetComponent<UIButtonMessage>().SetValue( i );

				// The New tag shows when is_play is 0, and the Clear tag when clear_count is
				// positive.
				button.setManageObjectVisible( (int)EUiButtonObject.New, (story_.quest_data[i].is_play==0) );
				button.setManageObjectVisible( (int)EUiButtonObject.Clear, (story_.quest_data[i].clear_count > 0) );
				button.getManageGameObject( (int)EUiButtonObject.MissionCm ).GetComponent<UILabel>().text = GameManager.getUniqueIdToDescription( story_.quest_data[i].quest_id,0);
				button.getManageGameObject( (int)EUiButtonObject.Mission ).GetComponent<UILabel>().text = GameManager.getUniqueIdToName( story_.quest_data[i].quest_id,0);
				// The stamina shown here is the raw cost; the bonus rate is applied only in
				// createDialog.
				button.getManageGameObject( (int)EUiButtonObject.StaminaPt ).GetComponent<UILabel>().text = string.Empty+story_.quest_data[i].stamina_cost;
				button.getManageGameObject( (int)EUiButtonObject.BattleRd ).GetComponent<UILabel>().text = string.Empty+story_.quest_data[i].battle_cnt;
				
			}
		}
		
		// キャラ画像の設定
		setupImageData();
		
		// スクロールビューの位置
		UIGrid	grid	= getManageGameObject( (int)EUiObject.Grid ).GetComponent<UIGrid>();
		// Requesting a reposition triggers OnReposition, which sets the gridReposition_ flag that
		// the Load step waits for.
		grid.onReposition = OnReposition;
		grid.repositionNow = true;
		
		GameObject scrollObj	= getManageGameObject( (int)EUiObject.ScrollView );
		scrollView_	= scrollObj.GetComponent<UIScrollView>();
		scrollView_.ResetPosition();
		scrollView_.dragEffect	= UIScrollView.DragEffect.Momentum;
		
		// 表示しない状態から始める
		Vector3 scrollPos = getManageGameObject( (int)EUiObject.ScrollView ).transform.localPosition;
		// Parks the scroll view one screen width to the left until InInit moves it back to x = 0.
		getManageGameObject( (int)EUiObject.ScrollView ).transform.localPosition	= new Vector3( -SystemManager.getScreenWidthMax(), scrollPos.y, scrollPos.z );
		
		// クエストの数がスクロール出来る範囲に無いとき
		if( NUM_SCROLL <= buttonNum ) {
			getManageGameObject( (int)EUiObject.ScrollView ).GetComponent<UIScrollView>().enabled	= true;
			getManageGameObject( (int)EUiObject.ScrollBar  ).SetActive( true );
		}else {
			getManageGameObject( (int)EUiObject.ScrollView ).GetComponent<UIScrollView>().enabled	= false;
			getManageGameObject( (int)EUiObject.ScrollBar  ).SetActive( false );
		}
		
		// Title, story buttons and character stay hidden until InInit.
		setManageObjectVisible( (int)EUiObject.Title	, false );
		setManageObjectVisible( (int)EUiObject.Story	, false );
		setManageObjectVisible( (int)EUiObject.Chara	, false );
		
		sendMessageScreen(screenMyPage.eReceiveMessage.HelpMessage, new object[]{
			messageMng.getMessage(EResourceMessage.START_AUTO, 155),
		});

		isDiamondPurchase_ = false;

		// Looks up the cut-in object scene-wide by name, first the main variant and then the sub
		// one. If it has a widget, its left and right anchors are pinned to absolute 0.
		GameObject cutInOb = GameObject.Find("cut-in_cpm");
		if( cutInOb == null ){
			cutInOb = GameObject.Find("cut-in_dpm");
		}
		if( cutInOb != null ){
			UIWidget widget = cutInOb.GetComponent<UIWidget>();
			if( widget != null ){
				widget.leftAnchor = new UIRect.AnchorPoint( 0.0f );
				widget.rightAnchor = new UIRect.AnchorPoint( 0.0f );
			}
		}

		// Starts the state machine; update takes over loading from here.
		step_	= eStep.LoadInit;
	}
	
	private void OnReposition()
	{
		// Runs only once. It pads the grid's widget bounds by 10 units above and below (yMin -300
		// and yMax 0 become -310 and 10), applies that rect to the Atari object and resets the
		// scroll view to fit.
		if( gridReposition_ == false)
		{
			Rect viewRect	= Utility.calcWidgetsRect( getManageGameObject( (int)EUiObject.Grid ) );
			viewRect.yMax	= viewRect.yMax + 10;
			viewRect.yMin	= viewRect.yMin - 10;

			
			Utility.setWidgetRect( getManageGameObject( (int)EUiObject.Atari ), viewRect );
			scrollView_.ResetPosition();
			gridReposition_	= true;
		}
	}
	
	public override void _initialize() {
		// スーパークラス呼び出し
		base._initialize();
	}
	
	private void playInAnimation() {
		// Buttons are listed from last to first before screenQuest builds In animation objects for
		// them inside the Visible container. Each returned object then plays In.
		List<GameObject>	objectList	= new List<GameObject>( buttons_.Length );
		for( int i = buttons_.Length-1 ; i >= 0 ; i-- ) {
			objectList.Add( buttons_[i].getGameObject() );
		}

		animationObjects_	= screenQuest.AddInAnimation( objectList, getManageGameObject( (int)EUiObject.Visible ) );
		for( int i = 0 ; i < animationObjects_.Count ; i++ ) {
			animationObjects_[i].animation.Play( "In" );
		}
	}
	
	private void playOutAnimation() {
		// Same ordering as playInAnimation, but builds and plays the Out animation.
		List<GameObject>	objectList	= new List<GameObject>( buttons_.Length );
		for( int i = buttons_.Length-1 ; i >= 0 ; i-- ) {
			objectList.Add( buttons_[i].getGameObject() );
		}

		animationObjects_	= screenQuest.AddOutAnimation( objectList, getManageGameObject( (int)EUiObject.Visible ) );
		for( int i = 0 ; i < animationObjects_.Count ; i++ ) {
			animationObjects_[i].animation.Play( "Out" );
		}
	}
	
	private bool isEndAnimation() {
		// Delegates to screenQuest for the objects from the last in or out setup.
		if( screenQuest.IsEndAnimation( animationObjects_ ) == false ) {
			return	false;
		}
		return	true;
	}
	
	/// <summary>
	/// Checks the event start flag for this story. If it is set, registers an event screen, then
	/// saves and disables the shortcuts, and returns true so Load moves to Event instead of InInit.
	/// The first flag argument is 0 for Main and 2 for Sub, both keyed by chapter_no, and 8 for
	/// Side, keyed by subId. Other types return false.
	/// </summary>
	private bool startEvent() {
		if (questType_ == screenQuest.eQuestType.Main) {
			bool bFlag = eventFlags_.GetStartFlag(0, story_.chapter_no);
			if (bFlag) {
				EventParam param = new EventParam(GameManager.getEventToName(0, story_.chapter_no), eventFlags_, 0, story_.chapter_no);
				// スクリーンを登録
				BaseScreen scr = new screenEvent(param);
				// The returned id is polled in the Event step and deleted on release if still set.
				iScriptScreenId_ = SystemManager.addScreen(ref scr, "Event");
				sendMessageScreen(screenMyPage.eReceiveMessage.BackupShortcut, new object[] { 0 });
				sendMessageScreen(screenMyPage.eReceiveMessage.SetShortcutDisable, new object[] { 0 });
				return true;
			}
		}
		else if (questType_ == screenQuest.eQuestType.Sub) {
			bool bFlag = eventFlags_.GetStartFlag(2, story_.chapter_no);
			if (bFlag) {
				EventParam param = new EventParam(GameManager.getEventToName(2, story_.chapter_no), eventFlags_, 2, story_.chapter_no);
				// スクリーンを登録
				BaseScreen scr = new screenEvent(param);
				iScriptScreenId_ = SystemManager.addScreen(ref scr, "Event");
				sendMessageScreen(screenMyPage.eReceiveMessage.BackupShortcut, new object[] { 0 });
				sendMessageScreen(screenMyPage.eReceiveMessage.SetShortcutDisable, new object[] { 0 });
				return true;
			}
		}
		else if (questType_ == screenQuest.eQuestType.Side) {
			bool bFlag = eventFlags_.GetStartFlag(8, story_.subId);
			if (bFlag) {
				EventParam param = new EventParam(GameManager.getEventToName(8, story_.subId), eventFlags_, 8, story_.subId);
				// スクリーンを登録
				BaseScreen scr = new screenEvent(param);
				iScriptScreenId_ = SystemManager.addScreen(ref scr, "Event");
				sendMessageScreen(screenMyPage.eReceiveMessage.BackupShortcut, new object[] { 0 });
				sendMessageScreen(screenMyPage.eReceiveMessage.SetShortcutDisable, new object[] { 0 });
				return true;
			}
		}

		return false;
	}

	
	// 更新
	public override void update() {
		base.update();
		
		switch(step_) {
		case eStep.LoadInit:
		{
			// A zero image index means no character, so nothing is requested and the handle stays
			// 0.
			if( charaResourceIndex_ != 0 ) {
				string name = GameManager.getDownLoadResourceName( GameManager.eDownLoadResourceType.UI_CharaBustUpPng, charaResourceIndex_ );
				charaResourceId_ = ResourceManager.requestLoadCache( name, EResourceDataType.TEXTURE,EResourceLocation.OVER_RIDE,false );
			}else {
				charaResourceId_ = 0;
			}

			step_	= eStep.Load;
		}
		break;
		
		case eStep.Load:
			// Waits for the first grid reposition before anything else, then for the texture if
			// one was requested.
			if( gridReposition_ == false ) break;
			if( charaResourceIndex_ != 0 ) {
				if( ResourceManager.isLoaded( charaResourceId_ ) == false ) {
					break;
				}else {
					getManageGameObject( (int)EUiObject.Chara ).GetComponent<UITexture>().mainTexture	= ResourceManager.getTexture( charaResourceId_ );
					// The position depends on the trim offset, so it is set only once the texture
					// is in place.
					setImagePosition();
				}
			}else {
				getManageGameObject( (int)EUiObject.Chara ).GetComponent<UITexture>().mainTexture	= null;
			}
			
			// An event launched here runs before the panel slides in; Event returns to InInit when
			// it ends.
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
			// 表示可能な状態から始める
			Vector3 scrollPos = getManageGameObject( (int)EUiObject.ScrollView ).transform.localPosition;
			// Brings the scroll view back from its parked off-screen position.
			getManageGameObject( (int)EUiObject.ScrollView ).transform.localPosition	= new Vector3( 0, scrollPos.y, scrollPos.z );

			setManageObjectVisible( (int)EUiObject.Title	, true );
			setManageObjectVisible( (int)EUiObject.Story	, true );
			setManageObjectVisible( (int)EUiObject.Chara	, true );
			
			// Sub plays the dp title animation; Main and Side share the cp one.
			if( questType_ == screenQuest.eQuestType.Main ) {
				getManageGameObject( (int)EUiObject.Title ).animation.Play("ui_06_cpmission-in");
			} else if( questType_ == screenQuest.eQuestType.Sub ) {
				getManageGameObject( (int)EUiObject.Title ).animation.Play("ui_06_dpmission-in");
			} else if( questType_ == screenQuest.eQuestType.Side ) {
				getManageGameObject( (int)EUiObject.Title ).animation.Play("ui_06_cpmission-in");
			}
			getManageGameObject( (int)EUiObject.Story ).animation.Play("ui_06_button-in");
			getManageGameObject( (int)EUiObject.Chara ).animation.Play("ui_06_cut-in");
			playInAnimation();
			step_	= eStep.In;
			break;
			
		case eStep.In:
			// Moves on only when both the button animations and the title animation are done. The
			// buttons are first snapped to the last frame of In so they hold their final pose.
			if( isEndAnimation() ) {
				// アニメーションを終了フレーム位置で止める
				if( animationObjects_ != null ) {
					foreach( GameObject anim in animationObjects_ ) {
						if( anim && anim.animation ) {
							Utility.setAnimFinalFrame( anim.animation, "In" );
						}
					}
				}
				
				if( getManageGameObject( (int)EUiObject.Title ).animation.isPlaying == false ) {
					step_	= eStep.WaitInit;
				}
			}
			break;
			
		case eStep.WaitInit:
			selectButton_		= eButtonLocalId.None;
			step_	= eStep.Wait;
			break;
			
		case eStep.Wait:
			
			if( questBonusData_ != null ) {
				questBonusData_.update();
			}
			
			// Leaves on a button press or a Close message. Only a quest pick (Item_Main) asks for
			// the warning dialog; if createDialog returns false, the panel goes straight to
			// OutInit as if no dialog were needed.
			if( forceClose_ == true || selectButton_ != eButtonLocalId.None ) {
				
				bool	needDialog	= false;
				switch( selectButton_ )
				{
				case eButtonLocalId.Item_Main:
					needDialog	= true;
					break;
				}
				
				
				if( needDialog == true && createDialog() ) {
					step_	= eStep.Dialog;
					
				}else {
					step_	= eStep.OutInit;
				}
				
			}
			break;
			
		case eStep.Dialog:
			
			
			
			// OutInit is the default once the dialog ends. Back overrides it with WaitInit, so the
			// list stays open with the selection cleared. Each Go result first asks the parent to
			// change category, and results not listed also go to OutInit.
			if (m_WarningDialog.isEndDialog())
			{

				step_ = eStep.OutInit;

				switch (m_WarningDialog.GetResult())
				{
				case objectWarningDialog.eResult.Back:
					{
						step_ = eStep.WaitInit;
					}
					break;
				case objectWarningDialog.eResult.GoHome:
					{
						sendMessageScreen(screenMyPage.eReceiveMessage.ChangeCategory, new object[] { screenMyPage.eCategory.Home });
					}
					break;
				case objectWarningDialog.eResult.GoShop:
					{
						sendMessageScreen(screenMyPage.eReceiveMessage.ChangeCategory, new object[] { screenMyPage.eCategory.Shop });
					}
					break;
				case objectWarningDialog.eResult.GoUnit:
					{
						sendMessageScreen(screenMyPage.eReceiveMessage.ChangeCategory, new object[] { screenMyPage.eCategory.Unit });
					}
					break;
				case objectWarningDialog.eResult.GoItem:
					{
						sendMessageScreen(screenMyPage.eReceiveMessage.ChangeCategory, new object[] { screenMyPage.eCategory.Pub, 3 });
					}
					break;
				case objectWarningDialog.eResult.GoEquip:
					{
						sendMessageScreen(screenMyPage.eReceiveMessage.ChangeCategory, new object[] { screenMyPage.eCategory.Pub, 4 });
					}
					break;
				case objectWarningDialog.eResult.GoPartyEdit:
					{
						sendMessageScreen(screenMyPage.eReceiveMessage.ChangeCategory, new object[] { screenMyPage.eCategory.Unit, 2 });
					}
					break;
				}
				
			}

			break;
			
		case eStep.OutInit:
			if( questType_ == screenQuest.eQuestType.Main ) {
				getManageGameObject( (int)EUiObject.Title ).animation.Play("ui_06_cpmission-out");
			} else if( questType_ == screenQuest.eQuestType.Sub ) {
				getManageGameObject( (int)EUiObject.Title ).animation.Play("ui_06_dpmission-out");
			} else if( questType_ == screenQuest.eQuestType.Side ) {
				getManageGameObject( (int)EUiObject.Title ).animation.Play("ui_06_cpmission-out");
			}
			getManageGameObject( (int)EUiObject.Story ).animation.Play("ui_06_button-out");
			getManageGameObject( (int)EUiObject.Chara ).animation.Play("ui_06_cut-out");
			playOutAnimation();
			step_	= eStep.Out;
			break;
			
		case eStep.Out:


			// Fades the character every frame of Out, independent of the animations.
			ImaageFadeOut();

			if( isEndAnimation() ) {
				if( getManageGameObject( (int)EUiObject.Title ).animation.isPlaying == false ) {
					
					// A forced close skips the category change. Otherwise the recorded button
					// picks the destination, and a quest pick goes to the supporter category.
					if( forceClose_ == false ) {
						
						switch( selectButton_ ) {
							case eButtonLocalId.Back:
							{
								sendMessageScreen(screenQuest.eReceiveMessage.BackCategory, new object[]{screenQuest.eCategory.Mission});
							}
							break;
							
						case eButtonLocalId.Prologue:
						{
							sendMessageScreen(screenQuest.eReceiveMessage.ChangeCategory, new object[]{screenQuest.eCategory.Prologue});
						}
						break;
						
						case eButtonLocalId.Epilogue:
							{
								sendMessageScreen(screenQuest.eReceiveMessage.ChangeCategory, new object[]{screenQuest.eCategory.Epilogue});
							}
						break;
							
						case eButtonLocalId.Item_Main:
							{
								sendMessageScreen( screenQuest.eReceiveMessage.ChangeCategory, new object[]{screenQuest.eCategory.Supporter} );
							}
							break;
						}
					}
					
					if( isDiamondPurchase_ ) {
						sendMessageScreen( screenShop.eReceiveMessage.JumpDiamondPurchase, null );
						step_ = eStep.End;
					}
					else { 
						step_	= eStep.End;
					}
				}
			}
			break;
			
		case eStep.End:
			break;

		case eStep.Event:
			// Returns to InInit once the event screen is gone, or at once if no id was recorded.
			// In both cases it restores the shortcuts saved in startEvent.
			if (iScriptScreenId_ != 0)
			{
				if (SystemManager.isScreenAlive(iScriptScreenId_) == false)
				{
					sendMessageScreen(screenMyPage.eReceiveMessage.RestoreShortcut, new object[] { 0 });
					iScriptScreenId_ = 0;
					step_ = eStep.InInit;
				}
			}
			else
			{
				sendMessageScreen(screenMyPage.eReceiveMessage.RestoreShortcut, new object[] { 0 });
				iScriptScreenId_ = 0;
				step_ = eStep.InInit;
			}

			
			break;
		default:
			break;
			
		}
	}

	// 描画前更新
	public override void prepareDraw() {
		base.prepareDraw();
	}
	
	// 行列更新前更新
	public override void prepareProg() {
		base.prepareProg();
	}
	
	// 死亡判定
	public override bool dead() {
		return base.dead();
	}
	
	// 解放
	public override void release() {
		
		// イベント解放
		if (iScriptScreenId_ != 0)
		{
			SystemManager.requestDelScreen(iScriptScreenId_);
		}

		// Releases the character texture handle and asks each quest button to die before
		// deactivating this object.
		ResourceManager.release( charaResourceId_, true );
		for( int i = 0 ; i < buttons_.Length ; i++ )
		{
			if( buttons_[i] != null ) {
				buttons_[i].requestDead();
			}
		}
		setActiveFlag( false );
		base.release();
	}
	
	/// <summary>
	/// Input counts only during Wait. It records the selection and plays a sound, and update acts
	/// on it in a later frame. Anything else, and any press outside Wait, goes to the base class.
	/// </summary>
	public override bool sendButtonMessage(InputReceiveParam pParam) {
		
		if( step_ == eStep.Wait )
		{
			if( pParam.iId_ == (int)eButtonUniqueId.Quest ) {
				switch( (eButtonLocalId)pParam.iLocalId_ ) {
					case eButtonLocalId.Back:
					{
						selectButton_ = eButtonLocalId.Back;
						GameManager.playSe( GameManager.eSeType.SeType_Cancel );
						return	true;
					}
					
					case eButtonLocalId.Prologue:
					{
						selectButton_ = eButtonLocalId.Prologue;
						GameManager.playSe( GameManager.eSeType.SeType_StartNormal );
						return	true;
					}

					case eButtonLocalId.Epilogue:
					{
						selectButton_ = eButtonLocalId.Epilogue;
						GameManager.playSe( GameManager.eSeType.SeType_StartNormal );
						return	true;
					}
					
					case eButtonLocalId.Item_Main:
					{
						// Stores 12 for every quest button, then passes the button's user value,
						// its quest index from initialize, to the parent through SetQuestIndex.
						selectButton_ = (eButtonLocalId)pParam.iLocalId_;

						GameManager.playSe(GameManager.eSeType.SeType_DecisionL);

						// 選択されたクエストの番号を格納する
						sendMessageScreen(screenQuest.eReceiveMessage.SetQuestIndex, new object[]{ pParam.iUserValue_ });

						return	true;
					}
				}
					
			}else if( pParam.iId_ == (int)eButtonUniqueId.System ) {
				// The system Back button acts like the panel's own Back.
				switch( (eButtonSystemLocalId)pParam.iLocalId_ ) {
					case eButtonSystemLocalId.Back:
					{
						selectButton_ = eButtonLocalId.Back;
						GameManager.playSe( GameManager.eSeType.SeType_Cancel );
						return	true;
					}
					
				}
			}
		}
		return	base.sendButtonMessage( pParam );
	}
	
	/// <summary>
	/// Close only raises forceClose_, which update handles during Wait; IsClose reports true once
	/// End is reached. Other messages go to the warning dialog first, and a non-null reply from it
	/// is returned; otherwise the base class answers.
	/// </summary>
	public override object messageCallback( object message, params object[] args ) {
		
		if( message is screenQuest.eSendMessage ) {
			switch( (screenQuest.eSendMessage)message ) {
				case screenQuest.eSendMessage.Close:
				forceClose_ = true;
				return	null;
				
				case screenQuest.eSendMessage.IsClose:
				return (step_ == eStep.End);
				
				
				default:
				break;
			}
		}
		if( m_WarningDialog != null ) {
			object data = m_WarningDialog.messageCallback( message, args );
			if( data != null ) return data;
		}

		return	base.messageCallback( message, args );
	}

	/// <summary>
	/// Replaces any earlier dialog with a new one, then lets it decide from the deck number and the
	/// stamina cost whether to show. When Create returns false, the dialog is discarded and false
	/// is returned.
	/// </summary>
	bool createDialog()
	{
		long messageId = 23; // 「ソク戦」スタミナを回復してすぐに挑戦できる
		
		if (m_WarningDialog != null)
		{
			m_WarningDialog.requestDead();
			m_WarningDialog = null;
		}

		m_WarningDialog = new objectWarningDialog();
		addObject(m_WarningDialog, string.Empty);


		m_WarningDialog.Init(messageId, getScreenId());

		
		INetReqMypages_getSyncMypageData.SPlayerData playerData = sendMessageScreen( screenMyPage.eReceiveMessage.GetPlayerData, null ) as INetReqMypages_getSyncMypageData.SPlayerData;
		
		INetReqMypages_getAsyncMypageData.SQuest questData = getQuestData();
		
		int staminaCost = questData.stamina_cost;
		if( questBonusData_ != null ) {
			StoryBonusRateData staminaData	= questBonusData_.getBonusStamina();
			if( staminaData != null ) {
				// Applies the stamina bonus rate, rounding up: cost 10 at rate 0.5 gives 5, and at
				// rate 0.75 gives ceil(7.5) = 8.
				staminaCost	= (int)Mathf.Ceil( staminaCost * staminaData.rate.stamina );
			}
		}
		
		if (m_WarningDialog.Create(playerData.deck_no, staminaCost)) return true;
		m_WarningDialog.requestDead();
		m_WarningDialog = null;
		return false;

	}

	/// <summary>
	/// Asks the parent screen for the current quest. In createDialog this follows the SetQuestIndex
	/// sent when the quest button was pressed.
	/// </summary>
	private INetReqMypages_getAsyncMypageData.SQuest getQuestData() {
		return	(INetReqMypages_getAsyncMypageData.SQuest)sendMessageScreen( screenQuest.eReceiveMessage.GetQuest, null );
	}

	private INetReqMypages_getSyncMypageData.SPlayerData getPlayerData() {
		INetReqMypages_getSyncMypageData.SPlayerData	playerData	= (INetReqMypages_getSyncMypageData.SPlayerData)sendMessageScreen( screenMyPage.eReceiveMessage.GetPlayerData, null );
		return	playerData;
	}
	
	/// <summary>
	/// Reads the trim offset and image number for the story's unit image and resets the character
	/// to fully opaque. It must run before the LoadInit step, which reads charaResourceIndex_.
	/// </summary>
	private void setupImageData() {
		ulong	unitImageNo		= (ulong)story_.unit_image_no;
		charaImageOffset_ = GameManager.getUnitMasterSpecialImageTrimingX(unitImageNo);
		
		charaResourceIndex_ = GameManager.getUnitMasterImageNo(unitImageNo);
		
		charaFadeRate_ = 1.0f;
		GameObject objChara = getManageGameObject( (int)EUiObject.Chara );
		UIWidget	widget	= objChara.GetComponent<UIWidget>();
		widget.alpha		= charaFadeRate_;
	}

	private void setImagePosition() {
		
		GameObject objChara = getManageGameObject( (int)EUiObject.CharaParent );
		if( objChara != null ) {
			Vector3 pos = objChara.transform.localPosition;
			// x = 444 - (offset + 80), so offset 0 gives 364 and offset 20 gives 344. Nothing
			// moves if CharaParent isn't bound.
			pos.x = 444 - (charaImageOffset_+80);
			objChara.transform.localPosition = pos;
		}
	}

	/// <summary>
	/// Applies the current rate before lowering it, so alpha lags one frame: 1.0 first, then 0.9
	/// and so on. Once the rate is no longer positive, it is clamped to 0.
	/// </summary>
	private void ImaageFadeOut() {
		GameObject objChara = getManageGameObject( (int)EUiObject.Chara );
		UIWidget	widget	= objChara.GetComponent<UIWidget>();
		widget.alpha		= charaFadeRate_;

		if (charaFadeRate_ > 0) charaFadeRate_ -= 0.1f;
		else charaFadeRate_ = 0f;


	}
}
