/*
 * Runs one limited-event story's mission list screen as a per-frame step machine. initialize pulls
 * the story, event flags and bonus rates from the parent screens, builds one button per quest
 * whose timer has ended, and lays out the prologue and epilogue buttons. update then walks the
 * steps: load the character texture, optionally play the prologue script, animate in, wait for a
 * choice, then animate out and change category. sendButtonMessage only records a choice while
 * m_Step is Select; a Close message sets m_ForceClose, and IsClose reports whether End has been
 * reached.
 */
using System.Collections.Generic;
using UnityEngine;

public class objectQuestLimitedMission : Base2DObject
{
		#region 定数
	/// <summary>
	/// Quest count at or above which the scroll view and scroll bar are enabled; below it both are
	/// turned off in initialize.
	/// </summary>
	private const int NUM_SCROLL = 4;
	/// <summary>
	/// Top-anchor offset of the scroll panel and Y of the point button used when neither a prologue
	/// nor an epilogue script exists for this story.
	/// </summary>
	private const int EVENT_SCRIPT_DISABLE_SCROLL_POSITION = -250;
	private const float EVENT_SCRIPT_DISABLE_BUTTON_POINT_POSITION = -174.0f;
	/// <summary>
	/// Offsets used when at least one story script exists, which leaves room for the story button
	/// plate.
	/// </summary>
	private const int EVENT_SCRIPT_ENABLE_SCROLL_POSITION = -300;
	private const float EVENT_SCRIPT_ENABLE_BUTTON_POINT_POSITION = -250.0f;
	
	/// <summary>
	/// X positions of the story buttons: one lone button is centered, and a pair sits at -115 and
	/// 115.
	/// </summary>
	private const float EVENT_SCRIPT_BUTTON_CENTER_POSITION = 0.0f;
	private const float EVENT_SCRIPT_BUTTON_LEFT_POSITION = -115.0f;
	private const float EVENT_SCRIPT_BUTTON_RIGHT_POSITION = 115.0f;
		#endregion

		#region 型定義
	/// <summary>
	/// Each value is the index of the matching entry in szUiObjectName, so both lists must keep the
	/// same order; Max is not a name.
	/// </summary>
	private enum EUiObject
	{
		AnimPlate,
		ScrollView,
		ScrollViewHit,
		ScrollBar,
		Grid,
		TextTitle,
		TextEvent,
		TextTime,
		ButtonMission,
		ImageChara,
		Visible,
		CharaParent,
		Prologue,
		Epilogue,
		StoryPlate,
		Max,
	}
	
	/// <summary>
	/// Indexes into szUiButtonObjectName for the parts of each cloned quest button.
	/// </summary>
	private enum EUiButtonObject
	{
		Button,
		ButtonBg,
		New,
		Clear,
		Mission,
		MissionCm,
		StaminaPt,
		BattleRd,
	}

	/// <summary>
	/// Read from the event story master's app_option in the SelectInit step; only BoxGacha has an
	/// effect.
	/// </summary>
	private enum AppOption {
		None = 0,
		BoxGacha = 1,
	}
		
	private enum eStep
	{
		LoadInit = 0,
		Load,
		InInit,
		In,
		SelectInit,
		Select,
		Dialog,
		OutInit,
		Out,
		End,
		NetError,
		WebView,
		Event,
	}

	/// <summary>
	/// Button local ids as received in sendButtonMessage; Back is 38, so Item through Epilogue are
	/// 39 to 43.
	/// </summary>
	private enum eButtonLocalId
	{
		None = 0,
		Back = 38, 
		Item,
		Prize,
		PointRule,
		Prologue,
		Epilogue,
	}
		#endregion
	
		#region メンバ変数、プロパティ
	/// <summary>
	/// Passed to setupManageObjects; position n must match EUiObject value n, so its 15 names pair
	/// with AnimPlate through StoryPlate.
	/// </summary>
	private static readonly string[] szUiObjectName = new string[]{
		"title_lq_cpm",
		"cmslist-scroll_lq_cpm",
		"atari_lq_cpm",
		"scroll_lq_cpm",
		"grid_lq_cpm",
		"label_lq_cpm",
		"event_lq_cpm",
		"time_lq_cpm",
		"cmslist_lq_cpm",
		"chara_lq_cpm",
		"visible_lq_cpm",
		"cut-in_lq_cpm",
		"pro-button_cpm",
		"epi-button_cpm",
		"story-button_lq_cpm",
	};

	/// <summary>
	/// Passed to each quest button's setupManageObjects and indexed by EUiButtonObject in the same
	/// order.
	/// </summary>
	private static readonly string[] szUiButtonObjectName = new string[]{
		"cmslist-bg_lq_cpm",
		"button",
		"tag-new_lq_cpm",
		"tag-clear_lq_cpm",
		"mission_lq_cpm",
		"mission-cm_lq_cpm",
		"stamina-pt_lq_cpm",
		"battle-rd_lq_cpm",
	};
		
	private bool						m_ForceClose;		// 強制終了。

	/// <summary>
	/// Story data that the parent screen returns; initialize reads it and every later step uses it.
	/// </summary>
	INetReqMypages_getAsyncMypageData.SStory story_;
	private eButtonLocalId				m_SelectButton;
	private eStep						m_Step;
		
	/// <summary>
	/// Sized to the full quest count, but an entry stays null when that quest's timer has not
	/// ended, so every loop over it skips nulls.
	/// </summary>
	private Base2DObject[]				m_ButtonMissionList;			// ボタンリスト。
		
	private UIScrollView				m_ScrollView;
		
	private uint						m_CharaResourceId;
	/// <summary>
	/// Image number from the last quest's unit; 0 means no texture is requested and the image is
	/// cleared.
	/// </summary>
	private int							m_CharaResourceIndex;
		
	private List<GameObject> m_AnimationObjects;
	private UIActiveControll			m_ActiveControll;
		
	/// <summary>
	/// Set once by OnReposition; the Load step waits for it so the scroll hit area is sized before
	/// anything animates in.
	/// </summary>
	private bool						m_GridReposition = false;

	private bool						m_IsDiamondPurchase;

	private objectWarningDialog			m_WarningDialog;

	private GameObject m_pointButtonObject = null;
	
	private questBonusData				m_QuestBonusData = null;
	
	private INetReqEventScripts_setEventFlags.SEventScriptFlags	m_EventFlags;
	/// <summary>
	/// Screen id of the running event script screen, or 0 when none was started.
	/// </summary>
	private uint m_iScriptScreenId = 0;
	private bool isExistsEventScriptPrologue_ = false;
	private bool isExistsEventScriptEpilogue_ = false;
	
	private int			charaImageOffset_ = 0;
	
	#endregion
	
	#region 初期化
	// initialize
	public override void initialize()
	{
		base.initialize();

		// All source data comes from the parent screens through sendMessageScreen, so those
		// screens must already hold the story, the flags and the bonus list.
		story_ = (INetReqMypages_getAsyncMypageData.SStory)sendMessageScreen(screenQuest.eReceiveMessage.GetStory, null);
		m_EventFlags = (INetReqEventScripts_setEventFlags.SEventScriptFlags)sendMessageScreen(screenMyPage.eReceiveMessage.GetEventFlags);
		List<INetReqMypages_getAsyncMypageData.CQuestBonusRate>	bonusrateList = sendMessageScreen(screenMyPage.eReceiveMessage.GetQuestBonusRateList) as List<INetReqMypages_getAsyncMypageData.CQuestBonusRate>;
		
		// iButton counts every quest, including ones later skipped by the timer, so it decides the
		// array size and scroll enabling.
		int iButton = story_.quest_data.Count;
	
		setupManageObjects(szUiObjectName);
			
		setActiveFlag(true);
		
		getManageGameObject((int)EUiObject.AnimPlate).animation.Stop();

		getManageGameObject((int)EUiObject.TextTitle).GetComponent<UILabel>().text = GameManager.getUniqueIdToName(story_.story_id);
		getManageGameObject((int)EUiObject.StoryPlate).animation.Stop();
		
		m_QuestBonusData = new questBonusData();
		m_QuestBonusData.init(
			getManageGameObject((int)EUiObject.TextEvent).GetComponent<UILabel>(),
			getManageGameObject((int)EUiObject.TextTime).GetComponent<UILabel>(),
			null,
			story_.bonus_data,
			bonusrateList
			);

		// ポイント管理ボタンObject取得
		Transform m_pointButtonTransform = getManageGameObject((int)EUiObject.AnimPlate).transform.FindChild("Button_point");
		// The point button is optional in the layout; when it exists it is shown only for stories
		// with a non-zero eventId.
		if (m_pointButtonTransform != null)
		{
			m_pointButtonObject = m_pointButtonTransform.gameObject;
			if (story_.eventId != 0)
			{
				m_pointButtonObject.SetActive(true);				
			}else{
				m_pointButtonObject.SetActive(false);				
			}
		}
		
		isExistsEventScriptPrologue_ = m_EventFlags.ExistsStep((int)GameManager.eEventType.EventPrologue, story_.subId);
		isExistsEventScriptEpilogue_ = m_EventFlags.ExistsStep((int)GameManager.eEventType.EventEpilogue, story_.subId);
		
		GameObject buttonobj = getManageGameObject((int)EUiObject.ScrollView);
		UIPanel panel = buttonobj.GetComponent<UIPanel>();

		// With no scripts the list sits higher at -250 and the point button at -174; otherwise the
		// values are -300 and -250.
		if (isExistsEventScriptPrologue_ == false && isExistsEventScriptEpilogue_ == false) 
		{	
			if(null != panel)
			{
				panel.topAnchor.absolute = EVENT_SCRIPT_DISABLE_SCROLL_POSITION;
				panel.UpdateAnchors();
			}
			
			if(null != m_pointButtonTransform)
			{
				Utility.setPosYGameObject(m_pointButtonTransform.gameObject, EVENT_SCRIPT_DISABLE_BUTTON_POINT_POSITION);
			}
			
		}else{

			if(null != panel)
			{
				panel.topAnchor.absolute = EVENT_SCRIPT_ENABLE_SCROLL_POSITION;
				panel.UpdateAnchors();
			}
			
			if(null != m_pointButtonTransform)
			{
				Utility.setPosYGameObject(m_pointButtonTransform.gameObject, EVENT_SCRIPT_ENABLE_BUTTON_POINT_POSITION);
			}

			//Predataなし
			if(!isExistsEventScriptPrologue_)
			{
				Utility.setPosXGameObject(getManageGameObject((int)EUiObject.Epilogue), EVENT_SCRIPT_BUTTON_CENTER_POSITION);
				setManageObjectVisible((int)EUiObject.Prologue, false);
				setManageObjectVisible((int)EUiObject.Epilogue, true);
				
			// Epilogueなし
			}else if(!isExistsEventScriptEpilogue_){
				Utility.setPosXGameObject(getManageGameObject((int)EUiObject.Prologue), EVENT_SCRIPT_BUTTON_CENTER_POSITION);
				setManageObjectVisible((int)EUiObject.Epilogue, false);
				setManageObjectVisible((int)EUiObject.Prologue, true);
			//PrologueとEpilogue両方存在
			}else{

				setManageObjectVisible((int)EUiObject.Epilogue, true);
				setManageObjectVisible((int)EUiObject.Prologue, true);
				
				Utility.setPosXGameObject(getManageGameObject((int)EUiObject.Prologue), EVENT_SCRIPT_BUTTON_LEFT_POSITION);
				Utility.setPosXGameObject(getManageGameObject((int)EUiObject.Epilogue), EVENT_SCRIPT_BUTTON_RIGHT_POSITION);

				// Epilogueが読み終わっているかどうか。
				int iScriptLocalId = (int)GameManager.eEventType.EventEpilogue;
				int iScriptSubId = story_.subId;
				if(m_EventFlags.GetEndFlag(iScriptLocalId, iScriptSubId) == false)
				{
					getManageGameObject((int)EUiObject.Epilogue).GetComponent<UIButton>().isEnabled = false;
				}
				else
				{
					getManageGameObject((int)EUiObject.Epilogue).GetComponent<UIButton>().isEnabled = true;
				}
				
			}
		}

		// Widens the Visible widget rect leftward to 1.5 screen widths; with a maximum width of
		// 1136 xMin becomes -1704.
		UnityEngine.Rect cmslist_rect = Utility.calcWidgetsRect(getManageGameObject((int)EUiObject.Visible));
		cmslist_rect.xMin = -SystemManager.getScreenWidthMax() * 1.5f;
		Utility.setWidgetRect(getManageGameObject((int)EUiObject.Visible), cmslist_rect);
		
		m_ActiveControll = Utility.getOrAddComponent<UIActiveControll>(getManageGameObject((int)EUiObject.Visible));
		
		//Eventモードクリアによって表示されているクエストが異なる為、
		//ここで取得してクエストタイマーを渡す
		LimitedEventTimer timer = (LimitedEventTimer)sendMessageScreen(screenMyPage.eReceiveMessage.GetEventQuestTimer);

		// Button cloning: a quest whose try timer has not ended gets no button and leaves a null
		// slot.
		m_ButtonMissionList = new Base2DObject[iButton];

	
		//ボタン生成
		if(iButton > 0)
		{
			Vector3 pos = getManageObject((int)EUiObject.ButtonMission,null).getRootGameObject().transform.localPosition;
			
		//クエストボタンの配置
			for(int i = 0;i < iButton;i++)
			{
				// クエスト受け取り時間がきていなければ生成しない
				if( timer.MissionTryTimer_IsEnd(story_.quest_data[i].quest_id) == false ) continue;

				// Clones the ButtonMission template under a name that ends in its quest index.
				m_ButtonMissionList[i] = getManageObject((int)EUiObject.ButtonMission,"button_" + i);
				initializeImmediate( addObject(m_ButtonMissionList[i],m_ButtonMissionList[i].getRootGameObject()) );
			
				// Y grows by one per created button, so each clone gets a distinct start position
				// before the grid lays them out.
				pos.y++;
				m_ButtonMissionList[i].getGameObject().transform.localPosition = pos;
				m_ActiveControll.AddObject(m_ButtonMissionList[i].getGameObject(), null, 10000);
				
				Base2DObject ui = m_ButtonMissionList[i];
				ui.setupManageObjects(szUiButtonObjectName);
				// The quest index stored here is what sendButtonMessage later forwards as
				// iUserValue_ with SetQuestIndex.
				ui.getManageGameObject((int)EUiButtonObject.Button).GetComponent<UIButtonMessage>().SetValue(i); 
				//クリアテキスト
				ui.setManageObjectVisible((int)EUiButtonObject.New,story_.quest_data[i].is_play == 0);
				ui.setManageObjectVisible((int)EUiButtonObject.Clear,story_.quest_data[i].clear_count > 0);
				ui.getManageGameObject((int)EUiButtonObject.Mission).GetComponent<UILabel>().text = GameManager.getUniqueIdToName(story_.quest_data[i].quest_id);
				ui.getManageGameObject((int)EUiButtonObject.MissionCm).GetComponent<UILabel>().text = GameManager.getUniqueIdToDescription(story_.quest_data[i].quest_id);
				
				ui.getManageGameObject((int)EUiButtonObject.StaminaPt).GetComponent<UILabel>().text = "" + story_.quest_data[i].stamina_cost;
				ui.getManageGameObject((int)EUiButtonObject.BattleRd).GetComponent<UILabel>().text = "" + story_.quest_data[i].battle_cnt;
			}
		}
		// テンプレートを非表示にする。
		setManageObjectVisible((int)EUiObject.ButtonMission, false);
		
		
		// Must run before the Load step, which reads m_CharaResourceIndex, and after the buttons,
		// which ImageChara's alpha does not depend on.
		setupImageData();
		
		
		UIGrid uigrid = getManageGameObject((int)EUiObject.Grid).GetComponent<UIGrid>();
		// Hooks the one-time hit-area sizing, then asks the grid to reposition, which later leads
		// to OnReposition being called.
		uigrid.onReposition = new UIGrid.OnReposition(OnReposition);
		uigrid.repositionNow = true;
		
		
		//スクロールViewを取得
		m_ScrollView = buttonobj.GetComponent<UIScrollView>();
		m_ScrollView.dragEffect = UIScrollView.DragEffect.Momentum;
		m_ScrollView.ResetPosition();
		
		//初期データ読み込むまで消しておく
		Vector3 pos_2 = getManageGameObject((int)EUiObject.ScrollView).transform.localPosition;
		// Parks the scroll view one screen width to the left until the InInit step moves it back
		// to x 0.
		getManageGameObject((int)EUiObject.ScrollView).transform.localPosition = new Vector3(-SystemManager.getScreenWidthMax(), pos_2.y, pos_2.z);
		
		
		//スクロールViewの有効無効
		//クエストが4つ以下ならスクロールをしない
		if(NUM_SCROLL > iButton)
		{
			getManageGameObject((int)EUiObject.ScrollView).GetComponent<UIScrollView>().enabled = false;	
			getManageGameObject((int)EUiObject.ScrollBar).SetActive(false);
		}else{
			getManageGameObject((int)EUiObject.ScrollView).GetComponent<UIScrollView>().enabled = true;	
			getManageGameObject((int)EUiObject.ScrollBar).SetActive(true);
			
		}
		
		setManageObjectVisible((int)EUiObject.AnimPlate, false);
		setManageObjectVisible((int)EUiObject.StoryPlate, false);
		setManageObjectVisible((int)EUiObject.ImageChara, false);

		// Looks the object up by the same name that szUiObjectName lists for CharaParent and
		// zeroes its left and right anchor points.
		GameObject cutinObject = GameObject.Find("cut-in_lq_cpm");
		if (cutinObject != null)
		{
			UIWidget uiWidget = cutinObject.GetComponent<UIWidget>();
			if (uiWidget != null)
			{
				uiWidget.leftAnchor = new UIRect.AnchorPoint(0.0f);
				uiWidget.rightAnchor = new UIRect.AnchorPoint(0.0f);
			}
		}

		m_IsDiamondPurchase = false;

		// The remaining state is reset last, so update always starts from LoadInit with no
		// selection or forced close.
		m_Step = eStep.LoadInit;

		m_CharaResourceId = 0;

		m_ForceClose = false;
		
		m_GridReposition = false;
	}
	
	/// <summary>
	/// Sizes the scroll view's hit area to the grid bounds padded by 10 on each side; a grid
	/// spanning -300 to 0 gives -310 to 10. The flag makes later repositions do nothing.
	/// </summary>
	private void OnReposition()
	{
		if(!m_GridReposition)
		{
			UnityEngine.Rect grid_rect = Utility.calcWidgetsRect(getManageGameObject((int)EUiObject.Grid));
			grid_rect.yMax = grid_rect.yMax + 10;
			grid_rect.yMin = grid_rect.yMin - 10;
			
			Utility.setWidgetRect(getManageGameObject((int)EUiObject.ScrollViewHit),grid_rect);
			m_ScrollView.ResetPosition();
			
			
			m_GridReposition = true;
		}
	}
	
	/// <summary>
	/// Shows this screen's help message on the parent screen before the base initialization runs.
	/// </summary>
	public override void _initialize()
	{
		sendMessageScreen(screenMyPage.eReceiveMessage.HelpMessage, new object[]{SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO,155)} );
		
		base._initialize();
	}
		#endregion
	
		#region アニメーション
	/// <summary>
	/// Gathers the created buttons from the last index to the first and keeps the list that
	/// screenQuest.AddInAnimation returns, so isEndAnimation and the In step watch exactly those
	/// objects.
	/// </summary>
	private void playInAnimation()
	{
		List<GameObject>	objects = new List<GameObject>(m_ButtonMissionList.Length);
		
		for(int i = m_ButtonMissionList.Length-1;i >= 0;i--)
		{
			if(m_ButtonMissionList[i] == null)
			{
				continue;
			}
			
			objects.Add(m_ButtonMissionList[i].getGameObject());
		}
		
		m_AnimationObjects = screenQuest.AddInAnimation(objects, getManageGameObject((int)EUiObject.Visible));
		for(int i = 0; i < m_AnimationObjects.Count; i++)
		{
			m_AnimationObjects[i].animation.Play("In");
		}
	}
	private void playOutAnimation()
	{
		List<GameObject>	objects = new List<GameObject>(m_ButtonMissionList.Length);
		
		for(int i = m_ButtonMissionList.Length-1;i >= 0;i--)
		{
			if(m_ButtonMissionList[i] == null)
			{
				continue;
			}
			
			objects.Add(m_ButtonMissionList[i].getGameObject());
		}
		
		m_AnimationObjects = screenQuest.AddOutAnimation(objects, getManageGameObject((int)EUiObject.Visible));
		for(int i = 0;i < m_AnimationObjects.Count;i++)
		{
			m_AnimationObjects[i].animation.Play("Out");
		}
	}
		
	/// <summary>
	/// Finished only when the list animations have ended and the AnimPlate clip has stopped.
	/// </summary>
	private bool isEndAnimation()
	{
		if( screenQuest.IsEndAnimation(m_AnimationObjects) == false )
		{
			return false;
		}
		
		if(getManageGameObject((int)EUiObject.AnimPlate).animation.isPlaying)
		{
			return false;
		}
		
		return true;
	}
		#endregion
	
		#region イベント発生チェック
	/// <summary>
	/// Checks only the prologue's start flag; when it is set, opens the script screen, keeps its id
	/// for the Event step, and backs up and disables the shortcuts, which the Event step restores.
	/// </summary>
	private bool startEvent()
	{
		int iScriptLocalId, iScriptSubId;
		iScriptLocalId = (int)GameManager.eEventType.EventPrologue;
		iScriptSubId = story_.subId;
		
		bool bStart = m_EventFlags.GetStartFlag(iScriptLocalId,iScriptSubId);
		
		if( bStart == true )
		{
			//現在プロローグのみ　対応
			EventParam s = new EventParam(GameManager.getEventToName(iScriptLocalId,iScriptSubId),m_EventFlags,iScriptLocalId,iScriptSubId);
			
			BaseScreen scene = new screenEvent(s);
			m_iScriptScreenId = SystemManager.addScreen(ref scene,"Event");
			
			sendMessageScreen(screenMyPage.eReceiveMessage.BackupShortcut,new object[]{0});
			sendMessageScreen(screenMyPage.eReceiveMessage.SetShortcutDisable,new object[]{0});
			
			return true;
		}
		
		return false;
		
	}
		#endregion
	
		#region 更新
	// Update
	public override void update()
	{
		base.update();
		
		switch( m_Step )
		{
		case eStep.LoadInit:
			{
				// Requests the bust-up texture only when setupImageData found an image number.
				if (m_CharaResourceIndex != 0)
				{
					string imgPath = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_CharaBustUpPng, m_CharaResourceIndex);
					m_CharaResourceId = ResourceManager.requestLoadCache(imgPath, EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE, false);
				}
				else
				{
					m_CharaResourceId = 0;
				}

				m_Step = eStep.Load;
			}
 			break;
		
		case eStep.Load:
			{
				// Waits for both the grid sizing and, when requested, the texture; the prologue
				// script, if it starts, runs before the in-animation.
				if(m_GridReposition)
				{
					if (m_CharaResourceIndex != 0)
					{
						if( ResourceManager.isLoaded(m_CharaResourceId) == false )
						{
							break;
						}
						
						getManageGameObject((int)EUiObject.ImageChara).GetComponent<UITexture>().mainTexture = ResourceManager.getTexture(m_CharaResourceId);

						setImagePosition();
					}
					else
					{
						getManageGameObject((int)EUiObject.ImageChara).GetComponent<UITexture>().mainTexture = null;
					}

					if (startEvent()) {
						m_Step = eStep.Event;
					} else {
						m_Step = eStep.InInit;
					}
				}
			}
			break;

		case eStep.InInit:
			{
				Vector3 pos_2 = getManageGameObject((int)EUiObject.ScrollView).transform.localPosition;
				getManageGameObject((int)EUiObject.ScrollView).transform.localPosition = new Vector3(0, pos_2.y, pos_2.z);
				setManageObjectVisible((int)EUiObject.AnimPlate, true);
				setManageObjectVisible((int)EUiObject.ImageChara, true);
				
				// The story plate appears only when there is a prologue or an epilogue, which
				// matches the button layout chosen in initialize.
				if(isExistsEventScriptPrologue_ || isExistsEventScriptEpilogue_){
					setManageObjectVisible((int)EUiObject.StoryPlate, true);
					getManageGameObject((int)EUiObject.StoryPlate).animation.Play("ui_06_button-in");
				}
					
				getManageGameObject((int)EUiObject.AnimPlate).animation.Play("ui_06_cpmission-in");
				getManageGameObject((int)EUiObject.ImageChara).animation.Play("ui_06_cut-in");
	
				playInAnimation();

				m_Step = eStep.In;
			}
			break;
			
		case eStep.In:
			{
				//アニメーション待機
				if( isEndAnimation() == false )
				{
					break;
				}
	
				//エフェクトなしのUIのが一部最後まで動かず
				//最終フレーム再生処理を入れる
				if(m_AnimationObjects != null)
				{
					foreach (GameObject obj in m_AnimationObjects)
					{
						if(obj && obj.animation)
						{
							Utility.setAnimFinalFrame(obj.animation, "In");
						}
					}
				}
				m_Step = eStep.SelectInit;
			}
			break;

		case eStep.SelectInit:
			{
			
				// A BoxGacha story turns the shortcut gacha effect on; OutInit always turns it
				// off.
				MessageData.EventStoryMaster masterData = GameManager.getEventStoryMaster(story_.story_id);
				if (masterData != null) {
					AppOption appOption = (AppOption)masterData.app_option;
					switch(appOption){
					case AppOption.BoxGacha:
						{
							sendMessageScreen(screenMyPage.eReceiveMessage.ShortcutGachaEffect, new object[]{true});
						}
						break;
					default:
						break;
					}
				}

				m_SelectButton = eButtonLocalId.None;
				
				m_Step = eStep.Select;
			}
			break;

		case eStep.Select:
			{
				// The bonus display updates every frame while the screen waits for a choice.
				if (m_QuestBonusData != null)
				{
					m_QuestBonusData.update();
				}

				//選択待ち
				if( m_ForceClose == false && m_SelectButton == eButtonLocalId.None )
				{
					break;
				}
				
				// Prize and PointRule open a web view and back up and disable the shortcuts; the
				// WebView step restores them and returns to Select without leaving the screen.
				if(m_SelectButton == eButtonLocalId.Prize)
				{
					WebView.create(
					    "http://webview.example/Server/v13010/Webviews/questPointPrize/" + NetworkManager.Instance.UserID + "/" + story_.eventId, false,
						0, 0,	// paddingX, paddingY
						0, 0	// hPos, vPos
					);
					GameManager.playSe(GameManager.eSeType.SeType_DecisionM);
					
					m_SelectButton = eButtonLocalId.None;
					
					m_Step = eStep.WebView;
					
					sendMessageScreen(screenMyPage.eReceiveMessage.BackupShortcut,new object[]{0});
					sendMessageScreen(screenMyPage.eReceiveMessage.SetShortcutDisable,new object[]{0});
					
				}else if(m_SelectButton == eButtonLocalId.PointRule){
					WebView.create(
						"http://webview.example/Server/v13010/Webviews/questPointRule/" + NetworkManager.Instance.UserID + "/" + story_.eventId, false,
						0, 0,	// paddingX, paddingY
						0, 0	// hPos, vPos
					);
					GameManager.playSe(GameManager.eSeType.SeType_DecisionM);
					
					m_SelectButton = eButtonLocalId.None;
					
					m_Step = eStep.WebView;
					
					sendMessageScreen(screenMyPage.eReceiveMessage.BackupShortcut,new object[]{0});
					sendMessageScreen(screenMyPage.eReceiveMessage.SetShortcutDisable,new object[]{0});
					
				}else if( m_ForceClose == false && m_SelectButton == eButtonLocalId.Item && createDialog() == true )
				{
					m_Step = eStep.Dialog;
				}else{
					m_Step = eStep.OutInit;
				}
			}
			break;
		case eStep.Dialog:
			{
				if( m_WarningDialog.isEndDialog() == false )
				{
					break;
				}

				// Any result other than Back leads to OutInit; m_SelectButton is still Item here,
				// so the Out step also sends its Item category change unless m_ForceClose is set.
				m_Step = eStep.OutInit;
				
				switch( m_WarningDialog.GetResult() )
				{
				case objectWarningDialog.eResult.Back:
					m_Step = eStep.SelectInit;
					break;
				case objectWarningDialog.eResult.GoHome:
					//やめる
					sendMessageScreen(screenMyPage.eReceiveMessage.ChangeCategory,new object[]{screenMyPage.eCategory.Home});
					break;
				case objectWarningDialog.eResult.GoShop:
					sendMessageScreen(screenMyPage.eReceiveMessage.ChangeCategory,new object[]{screenMyPage.eCategory.Shop});
					break;
				case objectWarningDialog.eResult.GoUnit:
					sendMessageScreen(screenMyPage.eReceiveMessage.ChangeCategory,new object[]{screenMyPage.eCategory.Unit});
					break;
				case objectWarningDialog.eResult.GoItem:
					sendMessageScreen(screenMyPage.eReceiveMessage.ChangeCategory,new object[]{screenMyPage.eCategory.Pub,3});
					break;
				case objectWarningDialog.eResult.GoEquip:
					sendMessageScreen(screenMyPage.eReceiveMessage.ChangeCategory,new object[]{screenMyPage.eCategory.Pub,4});
					break;
				case objectWarningDialog.eResult.GoPartyEdit:
					sendMessageScreen(screenMyPage.eReceiveMessage.ChangeCategory,new object[]{screenMyPage.eCategory.Unit,2});
					break;
				}
			}
			break;
		case eStep.OutInit:
			{
				getManageGameObject((int)EUiObject.StoryPlate).animation.Play("ui_06_button-out");
				getManageGameObject((int)EUiObject.AnimPlate).animation.Play("ui_06_cpmission-out");
				getManageGameObject((int)EUiObject.ImageChara).animation.Play("ui_06_cut-out");

				sendMessageScreen(screenMyPage.eReceiveMessage.ShortcutGachaEffect, new object[]{false});
				playOutAnimation();

				m_Step = eStep.Out;
			}
			break;
			
		case eStep.Out:
			{
				// Called on every frame of Out, even while waiting, so the character fades in
				// steps of 0.1 per frame.
				ImaageFadeOut();
				//アニメーション待機
				if( isEndAnimation() == false )
				{
					break;
				}
				
				// A forced close animates out without asking for a category change.
				if(m_ForceClose == false)
				{
					switch(m_SelectButton)
					{
						case eButtonLocalId.Back:
							sendMessageScreen(screenQuest.eReceiveMessage.ChangeCategory,new object[]{screenQuest.eCategory.Event});
							break;
						
						case eButtonLocalId.Item:
							sendMessageScreen(screenQuest.eReceiveMessage.ChangeCategory,new object[]{screenQuest.eCategory.Supporter});
							break;
						
						case eButtonLocalId.Prologue:
							sendMessageScreen(screenQuest.eReceiveMessage.ChangeCategory,new object[]{screenQuest.eCategory.Prologue});
							break;
							
						case eButtonLocalId.Epilogue:
							sendMessageScreen(screenQuest.eReceiveMessage.ChangeCategory,new object[]{screenQuest.eCategory.Epilogue});
							break;
					}
				}

				if (m_IsDiamondPurchase) {
					sendMessageScreen(screenShop.eReceiveMessage.JumpDiamondPurchase, null);
					m_Step = eStep.End;
				} else {
					m_Step = eStep.End;
				}
			}
			break;
			
			case eStep.End:
			break;
			
			case eStep.NetError:
			break;

			case eStep.WebView:
			{
				// Leaves this step once Utility.getGameObject finds an object named WebView.
				GameObject webObject = Utility.getGameObject(null,"WebView");
				if (webObject != null)
				{
					sendMessageScreen(screenMyPage.eReceiveMessage.RestoreShortcut, new object[]{0});
					m_Step = eStep.Select;
				}
			}
			break;
		
			case eStep.Event:
			{
				
				// Waits for the script screen to end; an id of 0 means there is nothing to wait
				// for, so the shortcuts are restored and the in-animation starts at once.
				if (m_iScriptScreenId != 0)
				{
					if (SystemManager.isScreenAlive(m_iScriptScreenId) == false)
					{
						//それぞれが別イベントスクリプトを消していたのでここで消すように
						sendMessageScreen(screenMyPage.eReceiveMessage.RestoreShortcut,new object[]{0});
						
						m_iScriptScreenId = 0;
						m_Step = eStep.InInit;
					}
				} else {
					sendMessageScreen(screenMyPage.eReceiveMessage.RestoreShortcut,new object[]{0});
					
					m_iScriptScreenId = 0;
					m_Step = eStep.InInit;
				}
			}
			break;
			
		}
	
	}
		#endregion
	
		#region 各所呼び出し
	// PrepareDraw
	public override void prepareDraw()
	{
		base.prepareDraw();	
	}
	
	// PrepareProg
	public override void prepareProg()
	{
		base.prepareProg();
	}
	
	public override bool dead()
	{
		return base.dead();
	}
	
	/// <summary>
	/// Frees the character texture request and the created quest buttons, skipping null slots,
	/// before the base release.
	/// </summary>
	public override void release()
	{
		ResourceManager.release(m_CharaResourceId, true);

		for(int i = 0; i < m_ButtonMissionList.Length; i++)
		{
			if(m_ButtonMissionList[i] != null)
			{
				m_ButtonMissionList[i].requestDead();
			}
		}
		setActiveFlag(false);
		
		base.release();
	}
	
	public override bool sendButtonMessage(InputReceiveParam pParam)
	{
		// Input counts only in the Select step, and anything not handled goes to the base class.
		if( m_Step == eStep.Select )
		{

			// Grid内に配置されているボタン
			if(pParam.iId_ == 13)
			{
				switch((eButtonLocalId)pParam.iLocalId_)
				{
					
					case eButtonLocalId.Back:
						m_SelectButton = eButtonLocalId.Back;
						GameManager.playSe(GameManager.eSeType.SeType_Cancel);
						return true;
					
					case eButtonLocalId.Item:
						m_SelectButton = (eButtonLocalId)pParam.iLocalId_;
						GameManager.playSe(GameManager.eSeType.SeType_DecisionL);
						// Item stores the quest index for the parent screen before update shows
						// the stamina dialog.
						sendMessageScreen(screenQuest.eReceiveMessage.SetQuestIndex,new object[]{pParam.iUserValue_});
						return true;
					case eButtonLocalId.Prize:
						m_SelectButton = eButtonLocalId.Prize;
						return true;
					case eButtonLocalId.PointRule:
						m_SelectButton = eButtonLocalId.PointRule;
						return true;
					case eButtonLocalId.Prologue:
						m_SelectButton = eButtonLocalId.Prologue;
						GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
						return true;
						
					case eButtonLocalId.Epilogue:
						m_SelectButton = eButtonLocalId.Epilogue;
						GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
						return true;
						
				}	
			}
			
			eButtonSystemLocalId system = (eButtonSystemLocalId)pParam.iLocalId_; 
			
			//そのほか、システムボタン
			if(pParam.iId_ == 1)
			{
				switch(system)
				{
				case eButtonSystemLocalId.Back:
					m_SelectButton = eButtonLocalId.Back;
					GameManager.playSe(GameManager.eSeType.SeType_Cancel);
					return true;
				}
			}
		}
		
		return base.sendButtonMessage(pParam);
	}
	
	public override object messageCallback(object message, object[] args)
	{
		// Close and IsClose are answered first; other messages go to an open warning dialog, and a
		// null reply from it passes them on to the base.
		if (message is screenQuest.eSendMessage)
		{
			switch ((screenQuest.eSendMessage)message)
			{
			// 強制終了。
			case screenQuest.eSendMessage.Close:
				{
					m_ForceClose = true;
				}
				return null;
			
			case screenQuest.eSendMessage.IsClose:
				{
					return m_Step == eStep.End;
				}
			}
		}

		if (m_WarningDialog != null) {
			object ret = m_WarningDialog.messageCallback(message, args);
			if(ret != null)
			{
				return ret;
			}
		}
		
		return	base.messageCallback(message, args);
	}

	/// <summary>
	/// Replaces any earlier dialog, then asks it to show dialog 23 for the selected quest's stamina
	/// cost scaled by the bonus rate, rounded up: cost 15 at rate 0.5 gives 7.5, then 8. When
	/// Create returns false the dialog is discarded.
	/// </summary>
	private bool createDialog()
	{	
		if(m_WarningDialog != null)
		{
			m_WarningDialog.requestDead();
			m_WarningDialog = null;
		}
		
		long dialogId = 23; //体力足りません（イベントミッション出撃の際は常時表示のこのダイアログ）
		
		m_WarningDialog = new objectWarningDialog();
		addObject(m_WarningDialog,"");
		m_WarningDialog.Init(dialogId,getScreenId());

		INetReqMypages_getSyncMypageData.SPlayerData player = sendMessageScreen(screenMyPage.eReceiveMessage.GetPlayerData) as INetReqMypages_getSyncMypageData.SPlayerData;
		INetReqMypages_getAsyncMypageData.SQuest quest_data = getQuestData();
		int staminaUse = quest_data.stamina_cost;
		if (m_QuestBonusData != null)
		{
			StoryBonusRateData staminaBonusRate = m_QuestBonusData.getBonusStamina();
			if (staminaBonusRate != null)
			{
				staminaUse = (int)Mathf.Ceil(staminaUse * staminaBonusRate.rate.stamina);
			}
		}
		if(m_WarningDialog.Create(player.deck_no, staminaUse, -1) == true)
		{
			return true;
		}
		
		m_WarningDialog.requestDead();
		m_WarningDialog = null;
		
		return false;
	}
	private INetReqMypages_getAsyncMypageData.SQuest getQuestData()
	{
		return (INetReqMypages_getAsyncMypageData.SQuest)sendMessageScreen(screenQuest.eReceiveMessage.GetQuest);
	}
	private INetReqMypages_getSyncMypageData.SPlayerData getPlayerData()
	{
		INetReqMypages_getSyncMypageData.SPlayerData ret = (INetReqMypages_getSyncMypageData.SPlayerData)sendMessageScreen(screenMyPage.eReceiveMessage.GetPlayerData);
		return ret;
	}


	/// <summary>
	/// Takes the character image from the quest at index quest_cnt - 1; a count of 0 returns early
	/// and leaves the image index at 0, so no texture is loaded.
	/// </summary>
	private void setupImageData()
	{
		int iNum;

		iNum = story_.quest_cnt - 1;
		if (iNum < 0) return;
		
		ulong unitId =(ulong)story_.quest_data[iNum].unit_image_no;
		charaImageOffset_ = GameManager.getUnitMasterSpecialImageTrimingX(unitId);
		m_CharaResourceIndex = GameManager.getUnitMasterImageNo(unitId);
		
		m_CharaFadeRate = 1f;
		GameObject ImageChara = getManageGameObject((int)EUiObject.ImageChara);
		UIWidget image_widget = ImageChara.GetComponent<UIWidget>();
		image_widget.alpha = m_CharaFadeRate;		
	}
	
	/// <summary>
	/// The parent X comes from the unit's trimming offset: an offset of 20 gives 444 - 100 = 344.
	/// </summary>
	private void setImagePosition()
	{
		GameObject image_parent_obj = getManageGameObject((int)EUiObject.CharaParent);
		
		if(image_parent_obj != null)
		{
			Vector3 image_parent_obj_pos = image_parent_obj.transform.localPosition;
			image_parent_obj_pos.x = 444 - (charaImageOffset_+80);
			image_parent_obj.transform.localPosition = image_parent_obj_pos;
		}
		
	}
	
	/// <summary>
	/// Fade level for ImageChara, reset to 1 by setupImageData and lowered by ImaageFadeOut.
	/// </summary>
	float				m_CharaFadeRate = 1f;
	/// <summary>
	/// Applies the current level first and then steps it down, so the alpha goes 1.0, 0.9 and lower
	/// until the level is set to 0 once it is no longer above zero.
	/// </summary>
	private void ImaageFadeOut()
	{
		GameObject ImageChara = getManageGameObject((int)EUiObject.ImageChara);
		UIWidget image_widget = ImageChara.GetComponent<UIWidget>();
		image_widget.alpha = m_CharaFadeRate;
		if(m_CharaFadeRate > 0)
			m_CharaFadeRate -= 0.1f;
		else
			m_CharaFadeRate = 0;
	}
	
		#endregion
}
