/*
 * Runs the event quest list screen inside the quest menu. It pulls event flags, quest progress,
 * key counts and a shared event timer from the parent screen, keeps the quests that are running,
 * sorts them, builds one banner button per quest and loads their textures. update drives a step
 * machine through loading, an optional prologue event screen, slide-in, waiting for input, key-use
 * dialogs with a server request, and slide-out. Button handlers only record the choice in
 * selectButton_ or SelectQuestId_, and update acts on it the next frame. After a key is used the
 * list slides out, is re-sorted and rebuilt, and slides back in, while key counts and remaining
 * times are refreshed every frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Owns one QuestInfo per shown quest in EventList__; the index in that list is also the value
/// stored on each banner button, so list order and button order must stay in step.
/// </summary>
public class objectQuestEvent : objectQuestCommon
{
	//------------------------------------------------------------
	//定数
	//------------------------------------------------------------
	const int NUM_SCROLL = 4;

	//表示状態
	enum eStep
	{
		LoadInit,			//ロード開始
		Load,				//ロード完了
		InInit,				//画面IN初期化
		In,					//IN
		WaitInit,			//操作入力待ち初期化
		Wait,				//操作入力待ち
		KeyConfirmation,	//鍵使用確認
		KeyError,			//鍵個数が足りないのでエラー
		OutInit,			//OUT初期化
		Out,				//OUT
		End,
		PeriodEnds,
		NetWait,
		ListOut,			//イベントリストOut
		ListIn,				//イベントリストIn
		ListInWait,
		Event,
	};
	/// <summary>
	/// Current state of the step machine advanced by update; initialize leaves it at LoadInit and
	/// the dialog and list procedures return the next value.
	/// </summary>
	eStep	step_;

	//UIオブジェクト
	enum EUiObject
	{
		/// <summary>
		/// Each member's value is the index of its name in szUiObjectName, which setupManageObjects
		/// loads in the same order; TitleText and TitleLabel resolve to the same object name.
		/// </summary>
		Title,
		TitleText,
		ScrollView,
		ScrollBar,
		Atari,
		Grid,
		Button,
		Visible,
		KeyTop,
		MetalKeyNum,
		JewelKeyNum,
		TitleLabel,
		StorySelectNotice,
		Max
	};
	//オブジェクト名
	static readonly string[] szUiObjectName = new string[]
	{
		"ttl_lq_cho",
		"txt_lq_cho_ttl00",
		"bnr_scr_lq_cho",
		"scr_lq_cho",
		"atari_lq_cho",
		"grid_lq_cho",
		"bnr_lq_cho",
		"visible_lq_cho",
		"key_lq_cho",
		"txt_lq_cho_key00",
		"txt_lq_cho_key01",
		"txt_lq_cho_ttl00",
		"select_story--notice"
	};

	//UIオブジェクト（ボタン）
	enum EUiButtonObject
	{
		/// <summary>
		/// Each member indexes szUiButtonObjectName, which every banner button loads through
		/// setupManageObjects in the same order.
		/// </summary>
		Parent,
		EndObject,
		EndLabel,
		BannerLabel,
		Button,
		ButtonBg,
		Tag,
		TagLabel,
		KeyBanner,
		KeyBannerP,
		KeyBannerG,
		KeyBannerColor,
		EventKey,
		EventKeyLabel,
		EventDateTime,
		EventDateTimeLabel,
		Max
	};
	//オブジェクト名
	static readonly string[] szUiButtonObjectName = new string[]
	{
		"txt_lq_cho_bnr00",
		"txt_lq_cho_bnr01",
		"txt_lq_cho_no",
		"txt_lq_cho_limit",
		"btn_lq_cho_bnr00",
		"tex_lq_cho_bnr00",
		"tag_banner",
		"tag_label",
		"key_banner",
		"key_banner_p",
		"key_banner_g",
		"key_banner_color",
		"plt_lq_cho_key03",
		"txt_lq_cho_key03",
		"txt_time",
		"txt_time_limit",
	};

	//ボタンID
	enum eButtonLocalId
	{
		/// <summary>
		/// Compared against the local id of a Quest button message in sendButtonMessage; the same
		/// values are stored in selectButton_.
		/// </summary>
		None						= 0,
		Back						= 40,
		Item						= 43,
		SubQuestHelp				= 44,
		StorySelect					= 45,
	};

	/// <summary>
	/// Values match both QuestInfo.key_type_ and CQuestKey.key_id; the switches treat any value
	/// from EventKey upward as an event key.
	/// </summary>
	enum eKeyType
	{
		None						= 0,
		MetalKey					= 1,
		JewelKey					= 2,
		EventKey					= 3,
	};

	/// <summary>
	/// Open means the quest can be entered without spending a key; it also selects which sort id a
	/// quest uses.
	/// </summary>
	enum eKeyState
	{
		Close						= 0,
		Open						= 1,
	};


	/// <summary>
	/// Cached in initialize and again in ListOutProc, then reset by OnReposition once the grid has
	/// been laid out.
	/// </summary>
	private UIScrollView	scrollView_ = null;

	/// <summary>
	/// Written by the button handler and read by update in the Wait and Out steps, so a press is
	/// acted on one frame later.
	/// </summary>
	private eButtonLocalId	selectButton_  = eButtonLocalId.None;

	/// <summary>
	/// Resting x of the scroll view; the view is parked one screen width to its left while hidden
	/// and moved back here when the list slides in.
	/// </summary>
	private float			scrollViewX_;

	/// <summary>
	/// Added to the full-screen Visible object; each banner button is registered with it as it is
	/// created.
	/// </summary>
	private UIActiveControll activeControll_ = null;

	/// <summary>
	/// Shown quests in display order; a quest's position here is the value carried by its button
	/// and used as SelectQuestId_.
	/// </summary>
	private List<QuestInfo> EventList__ = new List<QuestInfo>();			//表示データリスト
	/// <summary>
	/// Cleared whenever buttons are built; OnReposition sets it once the grid has placed them, and
	/// the Load and ListIn steps wait for it.
	/// </summary>
	private bool			gridReposition_				= false;		//リポジッション作動完了フラグ
	/// <summary>
	/// Set by the Close message; the Wait step then leaves through OutInit without a press, and the
	/// Out step skips the category change.
	/// </summary>
	private bool			forceClose_					= false;		//強制終了フラグ
	/// <summary>
	/// -1 means no prologue event is pending; startEvent fills it and the Event step resets it.
	/// </summary>
	private int				eventSubNo_					= -1;					//起動イベントサブ番号
	/// <summary>
	/// Objects returned by the last in or out animation call, polled by isEndAnimation.
	/// </summary>
	private List<GameObject> animationObjects_			= new List<GameObject>();

	/// <summary>
	/// Quest progress from the parent screen; initialize removes expired quests from it directly.
	/// </summary>
	private INetReqMypages_getAsyncMypageData.SEventQuestProgress questProgress_ = null;
	/// <summary>
	/// Key stock per key id; never null after initialize, and its amounts are lowered locally when
	/// a key is used.
	/// </summary>
	private List<INetReqMypages_getAsyncMypageData.CQuestKey>	  questKeyList_ = null;

    /// <summary>
    /// Index into EventList__ of the pressed quest, -1 before any press.
    /// </summary>
    private int													  SelectQuestId_			= -1;

	/// <summary>
	/// Fixed in initialize to the count of shown quests; button creation, deletion and the time
	/// refresh all loop this many times.
	/// </summary>
	private int EventNum_ = 0;		//リストバナー数

	/// <summary>
	/// Every banner resource id requested, in request order, including repeats of the same banner.
	/// </summary>
	private List<UInt32>			LoadImageList_				= null;
	/// <summary>
	/// One resource id per banner number; the first request for a number wins, and only these ids
	/// are checked for loading, applied to buttons and released.
	/// </summary>
	private Dictionary<int, UInt32> BannerResourceIdList_		= null;

	/// <summary>
	/// The open dialog, or null. A dialog procedure builds it on its first call, polls it on later
	/// frames, and clears it once it closes.
	/// </summary>
	private CommonDialog.Mediator	Dialog_						= null;

	/// <summary>
	/// The key-use request sent after the confirmation dialog, polled by NetWaitProc.
	/// </summary>
	private INetReqQuests_useKey	NetSendKeyinfo_				= null;

	/// <summary>
	/// Event script flags from the parent screen, used to find a prologue event to run.
	/// </summary>
	private INetReqEventScripts_setEventFlags.SEventScriptFlags eventFlags_;

	/// <summary>
	/// Id of the running prologue event screen, 0 when none.
	/// </summary>
	private UInt32					iScriptScreenId_ = 0;


//-------------------------------------------------------------------
// 初期化.
//-------------------------------------------------------------------
public override void initialize()
{
	// The parent screen is queried through sendMessageScreen, and each reply is cast to the type
	// the message is known to return.
	base.initialize();

	// イベントスクリプトドロップデータを取得する
	eventFlags_ = (INetReqEventScripts_setEventFlags.SEventScriptFlags)sendMessageScreen(
		screenMyPage.eReceiveMessage.GetEventFlags, new object[] { } );

	// The quest list and the timer below are read by matching indices, so the loops that follow
	// keep both in step.
	questProgress_ = (INetReqMypages_getAsyncMypageData.SEventQuestProgress)sendMessageScreen(
		screenMyPage.eReceiveMessage.GetEventQuestProgress, new object[]{ });

	questKeyList_ = (List<INetReqMypages_getAsyncMypageData.CQuestKey>)sendMessageScreen(
		screenMyPage.eReceiveMessage.GetEventQuestKeyList, new object[]{ });

	// Cleared so NetWaitProc only ever polls a request sent during this screen's life.
	NetSendKeyinfo_ = null;

	// An empty list stands in for missing key data so getKeyParam can loop without a null check.
	if (questKeyList_ == null)
	{
		questKeyList_ = new List<INetReqMypages_getAsyncMypageData.CQuestKey>();
	}

	// One timer entry per quest in questProgress_.quests, addressed by the same index.
	LimitedEventTimer limitedEventTimer = (LimitedEventTimer)sendMessageScreen( 
		screenMyPage.eReceiveMessage.GetEventQuestTimer, new object[]{ 
	});

	// Walks backwards so removing entry i does not shift the entries still to be visited; the
	// timer entry is removed together with the quest to keep the two lists aligned.
	for ( int i = questProgress_.quests.Count - 1 ; i >= 0 ; -- i ){
		questProgress_.quests[i].valid_time     = (int)limitedEventTimer.LimitedTotalSeconds(i);
		questProgress_.quests[i].countdown_start= (int)limitedEventTimer.StartRemainTotalSeconds(i);
		// A quest is dropped only when it has no time left and no countdown to a start, so a quest
		// that has not begun yet survives this pass.
		if( questProgress_.quests[i].valid_time <= 0 && questProgress_.quests[i].countdown_start <= 0)
		{
			limitedEventTimer.Remove(i);
			questProgress_.quests.Remove(questProgress_.quests[i]);
		}
	}
	// Builds one QuestInfo per remaining quest, keeping its index in questProgress_.quests as id_
	// because the timer is always queried by that index.
	EventList__ = new List<QuestInfo>(); 
	for ( int i = 0 ; i < questProgress_.quests.Count ; ++i){
		EventList__.Add(new QuestInfo());
		EventList__[i].id_					= i;
		EventList__[i].QuestDataOrg_ 	    = questProgress_.quests[i];
		EventList__[i].key_type_		    = (int)questProgress_.quests[i].key_type;
		EventList__[i].banner_no_ 		    = questProgress_.quests[i].banner_no;
		EventList__[i].key_rgb_			    = questProgress_.quests[i].key_rgb;
		EventList__[i].valid_time_			= limitedEventTimer.LimitedTotalSeconds(i);
		EventList__[i].key_open_time_   	= limitedEventTimer.KeyOpenTotalSeconds(i);
		EventList__[i].BoardObject_			= null;

		// Type 0 needs no key and is always open; every other type is open only while the timer
		// reports key time left, so a key used earlier and still running shows as open again.
		switch(EventList__[i].key_type_)
		{
			case 0://筋キー必要なし
				EventList__[i].keyState_   = eKeyState.Open;
				EventList__[i].openSortId_ = questProgress_.quests[i].sort_open;
				EventList__[i].closeSortId_= questProgress_.quests[i].sort;
				break;
			case 1://メタルキー
				//quest_key no = 1
				EventList__[i].openSortId_ = questProgress_.quests[i].sort_open;
				EventList__[i].closeSortId_= questProgress_.quests[i].sort;
				if( EventList__[i].key_open_time_ > 0 ){
					EventList__[i].keyState_   = eKeyState.Open;
				}
				else{
					EventList__[i].keyState_   = eKeyState.Close;
				}
				break;
			case 2://ジュエルキー
				//quest_key no = 2
				EventList__[i].openSortId_ = questProgress_.quests[i].sort_open;
				EventList__[i].closeSortId_= questProgress_.quests[i].sort;
				if( EventList__[i].key_open_time_ > 0 ){
					EventList__[i].keyState_   = eKeyState.Open;
				}
				else{
					EventList__[i].keyState_   = eKeyState.Close;
				}
				break;
			default ://イベントキー
				EventList__[i].openSortId_ = questProgress_.quests[i].sort_open;
				EventList__[i].closeSortId_= questProgress_.quests[i].sort;
				if( EventList__[i].key_open_time_ > 0 ){
					EventList__[i].keyState_   = eKeyState.Open;
				}
				else{
					EventList__[i].keyState_   = eKeyState.Close;
				}
				break;
		}
	}
	// Quests still counting down to their start are left out of the list, yet they keep their
	// timer entries, which is why later timer calls use id_ rather than the list index.
	for ( int i = EventList__.Count - 1; i >= 0 ; -- i ){
		if (EventList__[i].QuestDataOrg_.countdown_start > 0 ){
			EventList__.Remove(EventList__[i]);
		}
	}
	// From here on the number of banners is fixed; the rebuild after using a key does not change
	// it.
	EventNum_ = EventList__.Count;

	// Orders the list before any button is built, because each button is bound to its list
	// position.
	EventListSort();
		
	MessageManager mm = SystemManager.getMessageManager();
	// UIオブジェクト. ////////////////////////////////////////
	this.setupManageObjects(szUiObjectName);
	this.setActiveFlag( true );
	// The title and key-count animations are stopped now and played from InInit once the banners
	// are ready.
	this.getManageGameObject((int)EUiObject.Title).animation.Stop();
	this.getManageGameObject((int)EUiObject.KeyTop).animation.Stop();
	getManageGameObject((int)EUiObject.TitleText).GetComponent<UILabel>().text = mm.getMessage(EResourceMessage.START_AUTO, 180);
	//アタリ判定全画面に
	Rect rect = Utility.calcWidgetsRect( this.getManageGameObject((int)EUiObject.Visible) );
	// Pushes the left edge of the Visible widget 1.5 screen widths to the left so its hit area
	// also covers content placed off screen during slides.
	rect.xMin = -SystemManager.getScreenWidthMax() * 1.5f;
	Utility.setWidgetRect( this.getManageGameObject((int)EUiObject.Visible), rect );
	
	activeControll_ = Utility.getOrAddComponent<UIActiveControll>(getManageGameObject((int)EUiObject.Visible));

	// With no quests there are no buttons, so the template banner is hidden and the in and out
	// animations get empty lists.
	if ( EventNum_ > 0 ){
		CreateEventList();
	}
	else {
		this.getManageGameObject((int)EUiObject.Button).SetActive(false);
	}

	//UIGridのリポジッション完了時に呼ばれるデリゲート
	UIGrid grid = getManageGameObject((int)EUiObject.Grid).GetComponent<UIGrid>();
	// Repositioning now triggers OnReposition, which the Load step waits for before showing
	// anything.
	grid.onReposition = OnReposition;
	grid.repositionNow = true;
	///////////////////////////////////////////

	//スクロールビュー
	GameObject gameObjectScroll;
	gameObjectScroll		= getManageGameObject((int)EUiObject.ScrollView);
	scrollView_				= gameObjectScroll.GetComponent<UIScrollView>();
	scrollView_.dragEffect	= UIScrollView.DragEffect.Momentum;
	scrollView_.ResetPosition();

	// ヘルプメッセージセット. ////////////////////////////////
	sendMessageScreen( screenMyPage.eReceiveMessage.HelpMessage, new object[]{ mm.getMessage(EResourceMessage.START_AUTO, 181) } );
	///////////////////////////////////////////

	Vector3 vector;
	// The scroll view is parked one screen width left of its resting x until the InInit step moves
	// it back.
	vector				= getManageGameObject((int)EUiObject.ScrollView).transform.localPosition;
	scrollViewX_		= vector.x;
	getManageGameObject((int)EUiObject.ScrollView).transform.localPosition = new Vector3( scrollViewX_ - SystemManager.getScreenWidthMax(), vector.y, vector.z );


	// Scrolling is only enabled when there are at least NUM_SCROLL banners: 3 banners disables the
	// view and hides the bar, 4 or more enables both.
	if ( NUM_SCROLL > EventNum_ )
	{
		getManageGameObject((int)EUiObject.ScrollView).GetComponent<UIScrollView>().enabled = false;
		getManageGameObject((int)EUiObject.ScrollBar).SetActive(false);
	}
	else
	{
		getManageGameObject((int)EUiObject.ScrollView).GetComponent<UIScrollView>().enabled = true;
		getManageGameObject((int)EUiObject.ScrollBar).SetActive(true);
	}

	//After initialization
	setManageObjectVisible((int)EUiObject.Title,  false);
	setManageObjectVisible((int)EUiObject.KeyTop, false);
	LoadImageList_              = new List<UInt32>();
	BannerResourceIdList_       = new Dictionary<int, UInt32> ();
	// State is reset last, after all UI set-up, so the first update starts loading banner
	// textures.
	step_  = eStep.LoadInit;
	SelectQuestId_ 			    = -1;
	Dialog_					    = null;
}

/// <summary>
/// Runs after the grid places its children; the flag makes it act once per rebuild even if the grid
/// repositions again.
/// </summary>
void OnReposition()
{
	if (gridReposition_ == false)
	{
		Rect rect;
		rect		= Utility.calcWidgetsRect( this.getManageGameObject((int)EUiObject.Grid) );
		rect.yMax	= rect.yMax;
		// Sizes the Atari widget to the grid's bounds extended 10 units downward, then resets the
		// scroll view so it measures the new content.
		rect.yMin	= rect.yMin - 10f;
		Utility.setWidgetRect( this.getManageGameObject((int)EUiObject.Atari), rect );
		scrollView_.ResetPosition();
		gridReposition_ = true;
	}
}

//--------------------------------
// _初期化.
//--------------------------------
public override void _initialize()
{
	base._initialize();
}

/// <summary>
/// Requires every QuestInfo to have a BoardObject_, which CreateEventList gives each shown quest.
/// Board objects are passed from last to first, and the objects returned by AddInAnimation are
/// stored for isEndAnimation.
/// </summary>
void playInAnimation()
{
	List<GameObject> boardObject = new List<GameObject>(EventList__.Count);
	for (int i = EventList__.Count - 1; i >= 0; --i)
	{
		boardObject.Add(EventList__[i].BoardObject_.getGameObject());
	}

	animationObjects_ = screenQuest.AddInAnimation(boardObject, getManageGameObject((int)EUiObject.Visible));
	for (int i = 0; i < animationObjects_.Count; ++i)
	{
		animationObjects_[i].animation.Play("In");
	}
}

/// <summary>
/// Mirrors playInAnimation with the Out animation; the returned objects replace animationObjects_,
/// so the In and Out steps and ListOutProc poll the latest animation.
/// </summary>
void playOutAnimation()
{
	List<GameObject> boardObject = new List<GameObject>(EventList__.Count);
	for (int i = EventList__.Count - 1; i >= 0; --i)
	{
		boardObject.Add(EventList__[i].BoardObject_.getGameObject());
	}

	animationObjects_ = screenQuest.AddOutAnimation(boardObject, getManageGameObject((int)EUiObject.Visible));
	for (int i = 0; i < animationObjects_.Count; ++i)
	{
		animationObjects_[i].animation.Play("Out");
	}
}

/// <summary>
/// True once every object from the last animation call has finished, as decided by
/// screenQuest.IsEndAnimation.
/// </summary>
bool isEndAnimation()
{
	if (!screenQuest.IsEndAnimation(animationObjects_))
	{
		return false;
	}
	return true;
}

//イベントスクリプト起動チェック.
bool startEvent()
{
	// -1 means no prologue event flag is waiting; any other value is the sub number of the event
	// to play.
	eventSubNo_ = eventFlags_.GetFirstStartFlagId((int)GameManager.eEventType.EventPrologue);
	if(eventSubNo_ != -1)
	{
		EventParam						param	= new EventParam(GameManager.getEventToName((int)GameManager.eEventType.EventPrologue, eventSubNo_), eventFlags_, (int)GameManager.eEventType.EventPrologue, eventSubNo_ );
		BaseScreen						screen	= new screenEvent(param);

		// The id is kept so the Event step can poll whether the event screen is still alive, and
		// release can remove it.
		iScriptScreenId_ = SystemManager.addScreen( ref screen, "Event");

		// ショートカットボタン押下を邪魔させないように押されたショートカットIDをバックアップしておく.
		sendMessageScreen(screenMyPage.eReceiveMessage.BackupShortcut,new object[] { 0 });
		// ショートカットボタンを無効にする.
		sendMessageScreen(screenMyPage.eReceiveMessage.SetShortcutDisable,new object[] { 0 });

		// Shortcut buttons are backed up and disabled first; the Event step restores them when the
		// event screen ends.
		return true;
	}

	return false;
}

//--------------------------------
// アップデート.
//--------------------------------
public override void update()
{
	// One step is handled per frame; several steps only move to the next step and act on the
	// following frame.
	base.update();

	switch(step_)
	{
		case eStep.LoadInit:
			//バナー読み込み
			BannerLoadInit();
			step_ = eStep.Load;
			break;
		case eStep.Load:
			// Both the grid layout and every banner texture must be ready before textures are
			// applied, or InitBannerTexture would touch unloaded resources.
			if ( gridReposition_ == false ){
				break;
			}
			if ( isBannerLoaded() == false ){
				break;
			}
			InitBannerTexture();
			// A pending prologue event plays before the list slides in; the Event step then
			// continues to InInit.
			if (startEvent())
			{
				step_ = eStep.Event;
			}
			else
			{
				step_ = eStep.InInit;
			}
			break;
			
		case eStep.InInit:		//Wait
			{
				Vector3 vector;
				vector				= this.getManageGameObject((int)EUiObject.ScrollView).transform.localPosition;
				// Moves the scroll view back to its resting x just before the slide-in animations
				// start.
				getManageGameObject((int)EUiObject.ScrollView).transform.localPosition = new Vector3( scrollViewX_, vector.y, vector.z );

				setManageObjectVisible((int)EUiObject.Title,  true);
				setManageObjectVisible((int)EUiObject.KeyTop, true);
				setManageObjectVisible((int)EUiObject.StorySelectNotice, false);
				getManageGameObject((int)EUiObject.Title).animation.Play("ui_06_cpmission-in");
				getManageGameObject((int)EUiObject.KeyTop).animation.Play("ui_06_button-in");
				playInAnimation();

				step_ = eStep.In;
			}
			break;
		case eStep.In:		//In
			// The list is ready only when both the banner animations and the title animation have
			// finished.
			if (!isEndAnimation())
			{
				break;
			}
			if (getManageGameObject((int)EUiObject.Title).animation.isPlaying)
			{
				break;
			}
			step_ = eStep.WaitInit;

			break;

		case eStep.WaitInit:		//Wait
			// Discards any press recorded before the list became interactive.
			selectButton_ = eButtonLocalId.None;
			step_ = eStep.Wait;
			break;
		
		case eStep.Wait:		//Wait
			// Nothing happens until a button is recorded or a Close message arrives; a Close with
			// no button falls through to OutInit.
			if ( forceClose_ == false && selectButton_ == eButtonLocalId.None )
			{
				break;
			}
			else
			{
				if (selectButton_ == eButtonLocalId.Back)
				{
					// Clears the choice so the Out step sends no category change; the change to
					// Home was already sent by the button handler.
					selectButton_ = eButtonLocalId.None;
					step_ = eStep.OutInit;
				}

				if (selectButton_ == eButtonLocalId.Item)
				{
					// && binds tighter than ||, so this reads: open with no quest time left, or
					// open, keyed and with no key time left. For example an open metal-key quest
					// whose key time has run out offers a new key, while an open keyless quest
					// past its end shows the period-ended dialog.
					if( EventList__[SelectQuestId_].keyState_ == eKeyState.Open      &&
					    EventList__[SelectQuestId_].valid_time_		  <= 0 ||
					    EventList__[SelectQuestId_].keyState_ == eKeyState.Open    &&
					    EventList__[SelectQuestId_].key_type_		  != 0   &&
					    EventList__[SelectQuestId_].key_open_time_		  <= 0 )
					{
						if( EventList__[SelectQuestId_].key_type_		  != 0 ){
							selectButton_ = eButtonLocalId.None;
							step_ = eStep.KeyConfirmation;
						}
						else {
							selectButton_ = eButtonLocalId.None;
							step_ = eStep.PeriodEnds;
						}
					}
					else
					{
						// A closed quest always asks for a key; an open one with time left leaves
						// toward the mission screen with selectButton_ still Item.
						if(EventList__[SelectQuestId_].keyState_ == eKeyState.Close)
						{
							selectButton_ = eButtonLocalId.None;
							step_ = eStep.KeyConfirmation;
						}
						else
						{
							step_ = eStep.OutInit;
						}
					}
				}
				else
				{
					step_ = eStep.OutInit;
				}
			}
			break;

		case eStep.KeyConfirmation:
			// The dialog procedures return the current step while their dialog stays open and the
			// next step once it closes.
			step_ = this.KeyConfirmationProc();
			break;

		case eStep.KeyError:
			step_ = this.KeyErrorProc();
			break;

		case eStep.PeriodEnds:
			step_ = this.PeriodEndsProc();
			break;

		case eStep.OutInit:		//Out
			// Starts the title, key-count and banner out animations together; the Out step waits
			// for all of them.
			getManageGameObject((int)EUiObject.Title).animation.Play("ui_06_cpmission-out");
			getManageGameObject((int)EUiObject.KeyTop).animation.Play("ui_06_button-out");
			playOutAnimation();
			step_ = eStep.Out;
			break;
		case eStep.Out:		//Out
			if (!isEndAnimation())
			{
				break;
			}
			if (getManageGameObject((int)EUiObject.Title).animation.isPlaying)
			{
				break;
			}
			// After a forced close no category change is sent; otherwise StorySelect and Item each
			// pick the next category, and any other choice sends nothing.
			if (!forceClose_)
			{
				switch (selectButton_)
				{
					case eButtonLocalId.StorySelect:
						//ストーリーセレクトに
						sendMessageScreen(screenQuest.eReceiveMessage.ChangeCategory, new object[] { screenQuest.eCategory.QuestSelect });
						break;

					case eButtonLocalId.Item:
						sendMessageScreen(screenQuest.eReceiveMessage.ChangeCategory, new object[] { screenQuest.eCategory.Mission });
						break;
				}
			}
			// End is terminal; messageCallback reports it to the parent as closed.
			step_ = eStep.End;
			break;
	
		case eStep.End:		
			break;

		case eStep.ListOut:		//イベントリストOut
			step_ = this.ListOutProc();
			break;

		case eStep.ListIn:		//イベントリストIn
			step_ = this.ListInProc();
			break;

		case eStep.ListInWait:		//イベントリストIn待ち
			step_ = this.ListInWaitProc();
			break;

		case eStep.NetWait:
			step_ = this.NetWaitProc();
			break;
		case eStep.Event:
			// When no event screen id was recorded, the step goes on to the list at once, still
			// restoring the shortcuts.
			if (iScriptScreenId_ != 0)
			{
				if (SystemManager.isScreenAlive(iScriptScreenId_) == false)
				{
					// ショートカットボタンの有効状態を戻す.
					sendMessageScreen(screenMyPage.eReceiveMessage.RestoreShortcut,new object[] { 0 });
					iScriptScreenId_ = 0;
					eventSubNo_ = -1;
					step_ = eStep.InInit;
				}
			}
			else
			{
				sendMessageScreen(screenMyPage.eReceiveMessage.RestoreShortcut,new object[] { 0 });
				iScriptScreenId_ = 0;
				eventSubNo_ = -1;
				step_ = eStep.InInit;
			}
			break;
	}
	// Key counts and remaining times are refreshed every frame in every step, so the labels follow
	// the shared timer even during animations.
	SetKeyNum();
	SetRemainingTime();
}

//--------------------------------
// 描画前更新.
//--------------------------------
public override void prepareDraw()
{
	base.prepareDraw();
}

//--------------------------------
// 前更新.
//--------------------------------
public override void prepareProg()
{
	base.prepareProg();
}

//--------------------------------
// 死亡判定.
//--------------------------------
public override bool dead()
{
	return base.dead();
}

//--------------------------------
// 解放.
//--------------------------------
public override void release()
{
	// Removes a prologue event screen that is still open when this screen is released.
	if(iScriptScreenId_ != 0)
	{
		SystemManager.requestDelScreen(iScriptScreenId_);
	}

	//表示データ解放
	this.setActiveFlag( false );
	animationObjects_.Clear();
	// Textures are released through the per-banner id table, so each banner number is released
	// once.
	ReleaseBannerTexture();

	//ボタンオブジェクト解放
	for ( int i = 0 ; i < EventList__.Count ; ++i){
		// Each shown quest owns one button object created in CreateEventList, and each is asked to
		// die here.
		EventList__[i].BoardObject_.requestDead();
	}

	base.release();
}

//--------------------------------
// ボタンメッセージ受信.
// pParam	: 入力パラメータ.
//--------------------------------
public override bool sendButtonMessage( InputReceiveParam pParam )
{
	//Webviewの起動時はボタン操作を無効にする
	if(step_ == eStep.Wait && WebView.isVisible() == false)
	{
		// Input counts only in the Wait step and while no WebView is shown, so presses during
		// animations, dialogs or the help page are passed to the base class.
		if (pParam.iId_ == (int)eButtonUniqueId.Quest)
		{
			switch ((eButtonLocalId)pParam.iLocalId_)
			{
				case eButtonLocalId.Back:
					GameManager.playSe(GameManager.eSeType.SeType_Cancel);
					//前の画面に戻る.
					sendMessageScreen(screenMyPage.eReceiveMessage.ChangeCategory, new object[] { screenMyPage.eCategory.Home } );
					selectButton_ = eButtonLocalId.Back;
					return true;

				case eButtonLocalId.Item:
					GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
					//ドロップ受信
					sendMessageScreen(screenQuest.eReceiveMessage.SetStoryIndex, new object[] { EventList__[pParam.iUserValue_].id_, (int)screenQuest.eQuestType.Event });
					SelectQuestId_ = pParam.iUserValue_;
					selectButton_ = eButtonLocalId.Item;
					return true;

				case eButtonLocalId.SubQuestHelp:
					GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
					// Opens the help page in a WebView; while it is visible, this method ignores
					// further presses.
					WebView.create("http://production.game.example/Server/v13010/Webviews/sealedQuest", true, 0, 0, 0, 0);
					return true;

				case eButtonLocalId.StorySelect:
					GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
					//ストーリーセレクトに
					selectButton_ = eButtonLocalId.StorySelect;
					return true;
			}
		}
		else if (pParam.iId_ == (int)eButtonUniqueId.System)
		{
			switch ((eButtonSystemLocalId)pParam.iLocalId_)
			{
				case eButtonSystemLocalId.Back:		//戻る.
					GameManager.playSe(GameManager.eSeType.SeType_Cancel);
					//前の画面に戻る.
					sendMessageScreen(screenMyPage.eReceiveMessage.ChangeCategory, new object[] { screenMyPage.eCategory.Home } );
					return true;
			}
		}
	}

	return base.sendButtonMessage( pParam );
}

//--------------------------------
// messageCallback.
//--------------------------------
public override object messageCallback( System.Object message, System.Object[] args )
{
	if ( message is screenQuest.eSendMessage) {
		switch( (screenQuest.eSendMessage)message ){
			case screenQuest.eSendMessage.Close:
				// Only raises the flag; the Wait step turns it into the out animation, after which
				// the Out step skips the category change.
				forceClose_ = true;
				return null;
			case screenQuest.eSendMessage.IsClose:
				// Lets the parent poll whether the out animation has finished.
				return step_ == eStep.End;
		}
	}
	return base.messageCallback( message, args );
}
/////////////////////////////////////////////
void BannerLoadInit()
{
	//リソースID取得するよ
	foreach (QuestInfo info in EventList__)
	{
		// The resource name is derived from the banner number, so quests sharing a banner request
		// the same texture name.
		INetReqMypages_getAsyncMypageData.SStory story;
		story = info.QuestDataOrg_;
	    string		str;
		str	  =  GameManager.getDownLoadResourceName( GameManager.eDownLoadResourceType.EventQuestBanner, story.banner_no );
		uint		resourceId;
		resourceId = ResourceManager.requestLoad( str, EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE, false );
		LoadImageList_.Add(resourceId);
		// Only the first resource id per banner number is kept; later requests for the same banner
		// are recorded in LoadImageList_ but not tracked here.
		if (!BannerResourceIdList_.ContainsKey((Int32)story.banner_no))
		{
			BannerResourceIdList_.Add((Int32)story.banner_no, resourceId);
		}
	}
}

/// <summary>
/// Reports true only when every tracked banner id has loaded; with no banners it returns true at
/// once.
/// </summary>
bool isBannerLoaded()
{
	//リソースロード確認
	foreach ( KeyValuePair<int, uint> pair in BannerResourceIdList_ ) {
		if( ResourceManager.isLoaded(pair.Value) == false ){
			return false;
		}
	}
	return true;
}

void InitBannerTexture()
{
	for (int i = 0 ; i < EventList__.Count ; ++i){
		//バナー初期化
		Base2DObject bom		= EventList__[i].BoardObject_;

		// Looks the texture up by banner number, so quests sharing a banner show the same texture;
		// every shown quest's banner number has an entry from BannerLoadInit.
		UInt32			resourceId = BannerResourceIdList_[ EventList__[i].banner_no_ ];		
		GameObject		go;		
		go				= bom.getManageGameObject((int)EUiButtonObject.ButtonBg);			 
		UITexture		listTexture = go.GetComponent<UITexture>();

		listTexture.mainTexture = ResourceManager.getTexture(resourceId);
	}
}

/// <summary>
/// Releases each tracked banner id once; ids only present in LoadImageList_ are not released here.
/// </summary>
void ReleaseBannerTexture()
{
	//バナー解放
	foreach ( KeyValuePair<int, uint> pair in BannerResourceIdList_ ) {
		ResourceManager.release( pair.Value, true );
	}
}

//鍵数を右下と、ボタン横に表示する
void SetKeyNum()
{
	string key_num = null;
	// Both top key labels are first set to a count of 0; a label keeps 0 when no shown quest uses
	// that key type or the key is missing from questKeyList_.
	key_num = SystemManager.getMessageManager().getFormatMessage( EResourceMessage.SYSTEM, 86, new object[]{ 0 } );//メタルキーの数を錠前の横に表示する
	getManageGameObject((int)EUiObject.MetalKeyNum).GetComponent<UILabel>().text  = key_num;
	getManageGameObject((int)EUiObject.JewelKeyNum).GetComponent<UILabel>().text  = key_num;
	// Quests whose key id has no entry in questKeyList_ are skipped, which includes keyless quests
	// unless a key with id 0 exists.
	foreach( QuestInfo questInfo in EventList__){
		INetReqMypages_getAsyncMypageData.CQuestKey questKey = getKeyParam(questInfo.key_type_);
		if( questKey == null ){
			continue;
		}

		switch(questInfo.key_type_)
		{
			case (int)eKeyType.None:
				break;
			case (int)eKeyType.MetalKey:
				key_num = SystemManager.getMessageManager().getFormatMessage( EResourceMessage.SYSTEM, 86, new object[]{ questKey.amount.ToString() } );
				getManageGameObject((int)EUiObject.JewelKeyNum).GetComponent<UILabel>().text  = key_num;
				break;
			case (int)eKeyType.JewelKey:
				key_num = SystemManager.getMessageManager().getFormatMessage( EResourceMessage.SYSTEM, 86, new object[]{ questKey.amount.ToString() } );
				getManageGameObject((int)EUiObject.MetalKeyNum).GetComponent<UILabel>().text  = key_num;
				break;
			// Event keys have no top label, so their count is drawn on the quest's own banner
			// button.
			default:
				questInfo.BoardObject_.getManageGameObject((int)EUiButtonObject.EventKeyLabel).GetComponent<UILabel>().text 
						= SystemManager.getMessageManager().getFormatMessage( EResourceMessage.SYSTEM, 86, new object[]{ questKey.amount.ToString() } );//イベントキーの数をボタンに描画
				break;
		}

	}
}
//キー不足確認ダイアログ
eStep KeyConfirmationProc()
{
	// Returns the current step while the dialog stays open, so update calls this again on the next
	// frame.
	eStep selectList = step_;

	if(Dialog_ == null)
	{
		INetReqMypages_getAsyncMypageData.CQuestKey questKey = getKeyParam(EventList__[SelectQuestId_].key_type_);
		// With no key entry or a stock of zero or less, the error dialog is shown instead of the
		// confirmation.
		if( questKey == null ){
			return eStep.KeyError;
		}
		if( questKey.amount <= 0 ){
			return eStep.KeyError;
		}
		MessageManager messageManager = SystemManager.getMessageManager();
		CommonDialog dialog	= new CommonDialog();
		// The dialog is added to this screen's objects and then set up through its mediator, which
		// is polled below.
		Dialog_	= dialog.getMediator();
    	string[] buttons	= new string[2];
    	buttons[0] = messageManager.getMessage(EResourceMessage.START_AUTO,3);	//はい.
    	buttons[1] = messageManager.getMessage(EResourceMessage.START_AUTO,2);	//いいえ.
    	addObject(dialog, string.Empty);
		string flavor = messageManager.getFormatMessage(EResourceMessage.START_AUTO,12);
		string message = string.Empty;
		switch(questKey.key_id)
		{
			case (int)eKeyType.None:
				break;
			case (int)eKeyType.MetalKey:
			case (int)eKeyType.JewelKey:
			case (int)eKeyType.EventKey:
			default:
				string keyName;
		        string nameKey;
		        keyName = GameManager.getKeyName(questKey.key_id, GameManager.KeyNameType.Long);
		        nameKey = GameManager.getKeyName(questKey.key_id, GameManager.KeyNameType.Default);
				// The message gets the long key name, the key's valid_time divided by 60 with
				// integer division (5400 gives 90, 150 gives 2), the short key name, the stock and
				// a flavor text.
				message = messageManager.getFormatMessage(EResourceMessage.START_AUTO,189, new object[]{ keyName, (questKey.valid_time / 60).ToString(), nameKey, questKey.amount.ToString(), flavor});
				break;
		}
		Dialog_.setupDialog(CommonDialog.Small, message, false, false, buttons);
		// The second button is coloured red and the first is used for the back action.
		Dialog_.setButtonType(1, CommonDialog.ButtonType.ColorRed);
		Dialog_.setBackButton(0);
		Dialog_.setToneDown(true);
	}
	if(Dialog_.close == true)
	{
		// A result of 0 returns to Wait without a request; any other result shows the indicator
		// and sends the key-use request for this quest's key type and story id.
		if(Dialog_.result == 0)
		{
			selectList = eStep.Wait;

		}
		else
		{
			GameManager.getScreenResident().getIndicator().setDisp( true );
			this.NetSendKeyinfo_ = new INetReqQuests_useKey( (int)this.EventList__[ SelectQuestId_ ].QuestDataOrg_.key_type, this.EventList__[ SelectQuestId_ ].QuestDataOrg_.story_id );
			selectList = eStep.NetWait;
		}

		// Clearing the mediator lets the next dialog procedure build a fresh dialog.
		Dialog_  = null;
	}

	return selectList;
}
//キー不足ダイアログ
eStep KeyErrorProc()
{
	// Same build-once, poll-each-frame pattern as KeyConfirmationProc, with a single button.
	eStep selectList = step_;
	
	if(Dialog_ == null)
	{
		MessageManager messageManager = SystemManager.getMessageManager();
		CommonDialog dialog	= new CommonDialog();
		Dialog_	= dialog.getMediator();
    	string[] buttons	= new string[1];
    	buttons[0] = messageManager.getMessage(EResourceMessage.START_AUTO,0);	//OK.
    	addObject(dialog, string.Empty);
		string message = string.Empty;
		switch(EventList__[SelectQuestId_].key_type_)
		{
			case (int)eKeyType.None:
				break;
			case (int)eKeyType.MetalKey:
			case (int)eKeyType.JewelKey:
			case (int)eKeyType.EventKey:
			default:
				string str;
		        // The key name comes from the quest's key type, so the message names the missing
		        // key even when no key entry exists.
		        str = GameManager.getKeyName(EventList__[SelectQuestId_].key_type_, GameManager.KeyNameType.Long);
		        message = messageManager.getFormatMessage(EResourceMessage.START_AUTO,190, new object[]{ str});
				break;
		}
		Dialog_.setupDialog(CommonDialog.Small, message, false, false, buttons);
		Dialog_.setBackButton(0);
		Dialog_.setButtonType(0, CommonDialog.ButtonType.ColorRed);
		Dialog_.setToneDown(true);
	}
	if(Dialog_.close == true)
	{

		// Clears the choice so the Wait step waits for a fresh press.
		selectButton_  = eButtonLocalId.None;
		selectList     = eStep.Wait;
		Dialog_        = null;
	}
	
	return selectList;
}
//ストーリーチェック.
eStep PeriodEndsProc()
{
	// Shown for a keyless quest whose time has run out; closing it returns to Wait.
	eStep selectList = step_;
	
	if(Dialog_ == null)
	{
		CommonDialog dialog	= new CommonDialog();
		Dialog_	= dialog.getMediator();
    	string[] buttons	= new string[1];
    	buttons[0] = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO,0);	//OK.
    	addObject(dialog, string.Empty);
		Dialog_.setupDialog(CommonDialog.Small, SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO,185), false, false, buttons);
		Dialog_.setButtonType(0, CommonDialog.ButtonType.ColorRed);
		Dialog_.setBackButton(0);
		Dialog_.setToneDown(true);
	}
	if(Dialog_.close == true)
	{
		selectList = eStep.Wait;
		Dialog_  = null;
	}
	
	return selectList;
}

//剰り時間表示
void SetRemainingTime()
{
	MessageManager messageManager = SystemManager.getMessageManager();

	// The timer is fetched again on each call; without it no label is touched.
	LimitedEventTimer limitedEventTimer = (LimitedEventTimer)sendMessageScreen(screenMyPage.eReceiveMessage.GetEventQuestTimer,  new object[]{ } );
	if (limitedEventTimer == null)
		return;

	for( int i = 0; i < EventNum_; ++i){
		Base2DObject bom		= EventList__[i].BoardObject_;
		// Times are read by id_, the quest's index in the timer, not by its position in
		// EventList__.
		EventList__[i].valid_time_			= limitedEventTimer.LimitedTotalSeconds(EventList__[i].id_);
		EventList__[i].key_open_time_   	= limitedEventTimer.KeyOpenTotalSeconds(EventList__[i].id_);
		// Closed quests show the key-required text with the key's long name in place of a time;
		// keyless quests never reach this branch because they are always open.
		if( EventList__[i].keyState_ == eKeyState.Close ){
			string keyLabelStr = string.Empty;
			switch(EventList__[i].key_type_)
			{
				case (int)eKeyType.None:
					break;
				case (int)eKeyType.MetalKey:
				case (int)eKeyType.JewelKey:
				case (int)eKeyType.EventKey:
				default:
					string str;
			        str = GameManager.getKeyName(EventList__[i].key_type_, GameManager.KeyNameType.Long);
			        keyLabelStr = messageManager.getFormatMessage(EResourceMessage.START_AUTO, 191, new object[]{str});
					break;
			}			
			bom.setManageObjectVisible( (int)EUiButtonObject.BannerLabel, true );
			bom.getManageGameObject((int)EUiButtonObject.BannerLabel).GetComponent<UILabel>().text = keyLabelStr;
		}
		else if ( EventList__[i].valid_time_ <= 0 ){
			string limit;
			limit = messageManager.getMessage(EResourceMessage.START_AUTO, 188);//開催終了 (固定通知する)
			bom.setManageObjectVisible( (int)EUiButtonObject.BannerLabel, false );
			bom.setManageObjectVisible( (int)EUiButtonObject.EndObject, true );
			bom.getManageGameObject((int)EUiButtonObject.EndLabel).GetComponent<UILabel>().text = limit;
		}
		else {
			// Stores 0 instead of a non-positive total; in this branch valid_time_ was already
			// positive.
			if ( limitedEventTimer.LimitedTotalSeconds( EventList__[i].id_ ) <= 0) {  
				EventList__[i].valid_time_ = 0;
			} else {
				EventList__[i].valid_time_ = limitedEventTimer.LimitedTotalSeconds( EventList__[i].id_ );
			}
			TimeSpan ts;
			// Keyed quests count down their key time, keyless quests count down the quest's end.
			if(EventList__[i].key_type_ != (int)eKeyType.None )
			{
				// An open keyed quest whose key time has run out shows the end banner and skips
				// the countdown text.
				if ( EventList__[i].key_open_time_ <= 0 ) { 
					string limit;
					limit = messageManager.getMessage(EResourceMessage.START_AUTO, 188);//開催終了 (固定通知する)
					bom.setManageObjectVisible( (int)EUiButtonObject.BannerLabel, false );
					bom.setManageObjectVisible( (int)EUiButtonObject.EndObject, true );
					bom.getManageGameObject((int)EUiButtonObject.EndLabel).GetComponent<UILabel>().text = limit;
					continue;
				}
				ts = limitedEventTimer.KeyOpenRemainTime( EventList__[i].id_ );//使用キーから期限を取得する
			}
			else
			{
				ts = limitedEventTimer.LimitedRemainTime( EventList__[i].id_ );//クエストの終了期限から取得する
			}
			string limitStr = string.Empty;

			// Uses the largest unit that is not zero: 1 day 5 hours shows 1 in the day message, 3
			// hours 20 minutes shows 3 in the hour message, and 45 minutes shows 45 in the minute
			// message.
			if (ts.Days > 0) {
				limitStr = messageManager.getFormatMessage(EResourceMessage.START_AUTO, 171, new object[]{(int)ts.Days});
			} else if (ts.Hours > 0) {
				limitStr = messageManager.getFormatMessage(EResourceMessage.START_AUTO, 172, new object[]{(int)ts.Hours});
			} else {
				//一時間未満は分で表記
				limitStr = messageManager.getFormatMessage(EResourceMessage.START_AUTO, 173, new object[]{(int)ts.Minutes});
			}
			bom.getManageGameObject((int)EUiButtonObject.BannerLabel).GetComponent<UILabel>().text = limitStr;
			bom.setManageObjectVisible( (int)EUiButtonObject.BannerLabel, true );
		}
	}
}

///////////////////////////////////////////////////////////
//以下リスト処理

class QuestInfo
{
	/// <summary>
	/// The banner button built for this quest; null until CreateEventList runs.
	/// </summary>
	public Base2DObject						BoardObject_		= null;
	/// <summary>
	/// The quest record from questProgress_, used for bonus data, end time and the key-use request.
	/// </summary>
	public INetReqMypages_getAsyncMypageData.SStory QuestDataOrg_;
	public int								banner_no_		= 0;			//バナーの画像の番号
	public int								key_type_		= 0;			//鍵の種類
	public UInt32							key_rgb_		= 0;			//鍵の色情報
	public Int64							valid_time_		= 0;			//イベント終了までの時間
	public Int64							key_open_time_	= 0;			//鍵の期間
	/// <summary>
	/// Index of this quest in questProgress_.quests and in the timer; survives sorting and the
	/// removal of not-yet-started quests.
	/// </summary>
	public int							    id_				= 0;			//移し替え元での配列ID
	public eKeyState						keyState_		= eKeyState.Close;
	//ソート用
	public int								openSortId_		= 0;
	public int								closeSortId_	= 0;

	/// <summary>
	/// Open quests use openSortId_, closed ones closeSortId_, so opening a quest with a key can
	/// move it when the list is re-sorted.
	/// </summary>
	public int getSortId(){
		if( keyState_ == eKeyState.Open ){
			return openSortId_;
		}
		else
		{
			return closeSortId_;
		}
	}
}

/// <summary>
/// Sorts in descending order of sort id: with ids 3 and 7 the comparison gives 7 - 3 = 4, so the
/// quest with 7 comes first.
/// </summary>
static System.Comparison<QuestInfo> ek = ( QuestInfo mca1, QuestInfo mca2 ) => {
	return mca2.getSortId() - mca1.getSortId();
};

/// <summary>
/// Called before buttons are built, since each button is bound to its list position.
/// </summary>
void EventListSort()
{
	EventList__.Sort(ek);
}

/// <summary>
/// Only requests the death of the buttons; CreateEventList then builds new ones for the same
/// EventList__ entries.
/// </summary>
void DeleteEventList()
{
	for (int i = 0 ; i < EventNum_ ; ++i){
		EventList__[i].BoardObject_.requestDead();
	}
}

void CreateEventList()
{
	// Every button is cloned from the Button template and placed relative to the template's
	// position.
	Vector3 pos = getManageObject( (int)EUiObject.Button, null ).getRootGameObject().transform.localPosition;
	//新しくボタンを生成
	for (int i = 0 ; i < EventNum_ ; ++i){
		// Each clone is named with its list index, and its position steps down by one unit per
		// index (index 2 sits 2 units below the template), which follows list order.
		EventList__[i].BoardObject_	  = getManageObject( (int)EUiObject.Button, "button_" + i );
		Base2DObject TmpBom			  = EventList__[i].BoardObject_;
		initializeImmediate(this.addObject( TmpBom, TmpBom.getRootGameObject() ));
		TmpBom.getGameObject().transform.localPosition = new Vector3(pos.x, pos.y - i, pos.z );
		// Registers the button with the active control on the full-screen Visible object.
		activeControll_.AddObject(TmpBom.getGameObject(), null, 10000);
		TmpBom.setupManageObjects( szUiButtonObjectName );
		// Stores the list index on the button; it comes back as iUserValue_ in sendButtonMessage,
		// so a press maps to EventList__[i].
		TmpBom.getManageGameObject( (int)EUiButtonObject.Button ).GetComponent<UIButtonMessage>().SetValue(i);
		TmpBom.setManageObjectVisible( (int)EUiButtonObject.EndObject, false);
		// Closed quests show a key banner in the variant for their key type: metal and jewel each
		// have their own, and event keys use the coloured one tinted with key_rgb_.
		if( EventList__[i].keyState_ == eKeyState.Close ){
			switch(EventList__[i].key_type_)
			{
				case (int)eKeyType.MetalKey:
					TmpBom.setManageObjectVisible( (int)EUiButtonObject.KeyBanner,     true );
					TmpBom.setManageObjectVisible( (int)EUiButtonObject.KeyBannerP,    false );
					TmpBom.setManageObjectVisible( (int)EUiButtonObject.KeyBannerG,    true );
					TmpBom.setManageObjectVisible( (int)EUiButtonObject.KeyBannerColor,false );

					break;
				case (int)eKeyType.JewelKey:
					TmpBom.setManageObjectVisible( (int)EUiButtonObject.KeyBanner,     true );
					TmpBom.setManageObjectVisible( (int)EUiButtonObject.KeyBannerP,    true );
					TmpBom.setManageObjectVisible( (int)EUiButtonObject.KeyBannerG,    false );
					TmpBom.setManageObjectVisible( (int)EUiButtonObject.KeyBannerColor,false );

					break;
				default:
					TmpBom.setManageObjectVisible( (int)EUiButtonObject.KeyBanner,     true );
					TmpBom.setManageObjectVisible( (int)EUiButtonObject.KeyBannerP,    false );
					TmpBom.setManageObjectVisible( (int)EUiButtonObject.KeyBannerG,    false );
					TmpBom.setManageObjectVisible( (int)EUiButtonObject.KeyBannerColor,true );
					// key_rgb_ holds 0xRRGGBB; for example 0xFF8000 gives r = 1, g = 128/255
					// (about 0.502) and b = 0.
					float		r = getKeyColorR(EventList__[i].key_rgb_);
					float		g = getKeyColorG(EventList__[i].key_rgb_);
					float		b = getKeyColorB(EventList__[i].key_rgb_);
					getGameObject(TmpBom.getManageGameObject( (int)EUiButtonObject.KeyBanner), "key_banner_03").GetComponent<UIWidget>().color = new Color(r,g,b);

					break;
			}
		}
		else {
			TmpBom.setManageObjectVisible( (int)EUiButtonObject.KeyBanner, false );
		}

		//dropdata表示
		addBonusData( TmpBom.getManageGameObject((int)EUiButtonObject.TagLabel).GetComponent<UILabel>(), null,
			TmpBom.getManageGameObject((int)EUiButtonObject.Tag), EventList__[i].QuestDataOrg_.bonus_data, null);


		// Only event keys show the per-banner key count that SetKeyNum writes to.
		switch(EventList__[i].key_type_)
		{
			case (int)eKeyType.None:
			case (int)eKeyType.MetalKey:
			case (int)eKeyType.JewelKey:
				TmpBom.setManageObjectVisible( (int)EUiButtonObject.EventKey, false );
				break;
			default:
				TmpBom.setManageObjectVisible( (int)EUiButtonObject.EventKey, true  );
				break;
		}

		// end_time is treated as seconds since 1970-01-01 and converted to local time; zero or
		// less hides the date.
		if(EventList__[i].QuestDataOrg_.end_time > 0)
		{
			DateTime date = DateTime.Parse("1970-01-01 00:00:00").AddSeconds(EventList__[i].QuestDataOrg_.end_time).ToLocalTime();
			TmpBom.setManageObjectVisible( (int)EUiButtonObject.EventDateTime, true  );
			// Each date part is zero-padded (month 3 becomes "03", year 5 becomes "0005") before
			// being put into the message.
			TmpBom.getManageGameObject( (int)EUiButtonObject.EventDateTimeLabel).GetComponent<UILabel>().text = SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, 192, new object[]{date.Year.ToString("0000"), date.Month.ToString("00"), date.Day.ToString("00"), date.Hour.ToString("00"), date.Minute.ToString("00")});
		}
		else
		{
			TmpBom.setManageObjectVisible( (int)EUiButtonObject.EventDateTime, false  );
		}
	}

	// Cleared last so the next grid reposition sets up the hit area again and the waiting steps
	// hold until it has.
	gridReposition_ = false;
}

//リスト表示の移し変え開始
eStep ListOutProc()
{
	// Runs after OpenKeyEventQuest started the out animation; nothing changes until that animation
	// ends.
	eStep select = step_;
	
	if (isEndAnimation())
	{
		// Re-sorting before the rebuild lets the newly opened quest take its open sort position,
		// and the new buttons carry the new indices.
		EventListSort();
		DeleteEventList();
		CreateEventList();
		InitBannerTexture();	//バナーのテクスチャ貼りなおし
		//クラブリストのUIGridのリポジッション完了時に呼ばれるデリゲート
		UIGrid grid = getManageGameObject((int)EUiObject.Grid).GetComponent<UIGrid>();
		grid.onReposition = OnReposition;
		grid.repositionNow = true;

		GameObject gameObjectScroll;
		gameObjectScroll = getManageGameObject((int)EUiObject.ScrollView);
		scrollView_ = gameObjectScroll.GetComponent<UIScrollView>();
		scrollView_.ResetPosition();
		Vector3 vector;
		vector = getManageGameObject((int)EUiObject.ScrollView).transform.localPosition;
		scrollViewX_ = vector.x;
		// Parks the rebuilt list one screen width to the left, as initialize does, so ListInProc
		// can slide it back in.
		getManageGameObject((int)EUiObject.ScrollView).transform.localPosition = new Vector3(scrollViewX_ - SystemManager.getScreenWidthMax(), vector.y, vector.z);
		
		select = eStep.ListIn;
	}
	
	return select;
}

//リスト表示に移し変える
eStep ListInProc()
{
	eStep select = step_;

	// Waits for OnReposition after the rebuild before moving the view and playing the in
	// animation.
	if (gridReposition_ == true)
	{
		// The textures are applied again here, after the grid has placed the buttons.
		InitBannerTexture();	//バナーのテクスチャ貼りなおし
		Vector3 vector;
		vector				= this.getManageGameObject((int)EUiObject.ScrollView).transform.localPosition;
		getManageGameObject((int)EUiObject.ScrollView).transform.localPosition = new Vector3( scrollViewX_, vector.y, vector.z );
		
		playInAnimation();
		select = eStep.ListInWait;
	}

	return select;
}

//リスト表示に移し変える完了
eStep ListInWaitProc()
{
	eStep select = step_;

	// Hands control back to Wait once the new banners have finished sliding in.
	if (isEndAnimation())
	{
		select = eStep.Wait;
	}

	return select;
}

eStep NetWaitProc(){

	eStep select = this.step_;

	// Polls the request each frame; the indicator shown by KeyConfirmationProc is hidden as soon
	// as it ends.
	if( this.NetSendKeyinfo_.isEnd() == true )
	{
		GameManager.getScreenResident().getIndicator().setDisp(false);
		// An error, a cancel, missing data or a false result all return to Wait and leave the
		// quest closed.
		if( this.NetSendKeyinfo_.isError() == false && this.NetSendKeyinfo_.isCanceled() == false && this.NetSendKeyinfo_._data != null )
		{
			if( this.NetSendKeyinfo_._data.result == true )
			{
				// The server's valid_time becomes the quest's key open time.
				select = this.OpenKeyEventQuest(this.NetSendKeyinfo_._data.valid_time);
			}
			else
			{
				DebugLog.Print( "\"INetReqQuests_useKey\" result error\n", DebugLog.Category.ALL );
				select = eStep.Wait;
			}
		}
		else
		{
			select = eStep.Wait;
		}
	}

	return select;
}

eStep OpenKeyEventQuest(long validTime){ 
	// Lowers the local stock by one without sending it below zero, so the key counts refresh
	// before any new data from the parent screen.
	INetReqMypages_getAsyncMypageData.CQuestKey questKey  = getKeyParam( EventList__[ SelectQuestId_ ].key_type_ );
	if( questKey != null ){
		if( questKey.amount > 0 ){
			--questKey.amount;
		}
	}
	// Every key type opens the quest and takes the server time the same way; keyless quests change
	// nothing, though the timer is still started with their current key open time.
	switch( EventList__[ SelectQuestId_ ].key_type_ ){
		case (int)eKeyType.None:
			break;
		case (int)eKeyType.JewelKey:
	        EventList__[ SelectQuestId_ ].keyState_   = eKeyState.Open;

			//クエストイベントタイマー起動
			EventList__[ SelectQuestId_ ].key_open_time_	= validTime;

			break;
		case (int)eKeyType.MetalKey:
	        EventList__[ SelectQuestId_ ].keyState_   = eKeyState.Open;

			//クエストイベントタイマー起動
			EventList__[ SelectQuestId_ ].key_open_time_	= validTime;	

			break;
		default:
			EventList__[ SelectQuestId_ ].keyState_   = eKeyState.Open;

			//クエストイベントタイマー起動
			EventList__[ SelectQuestId_ ].key_open_time_	= validTime;
			break;
	}
	LimitedEventTimer limitedEventTimer = (LimitedEventTimer)sendMessageScreen(screenMyPage.eReceiveMessage.GetEventQuestTimer,  new object[]{ } );
    // Starts the key countdown at the quest's timer index, which is what SetRemainingTime reads.
    limitedEventTimer.KeyOpenTimerStart( EventList__[ SelectQuestId_ ].id_, EventList__[ SelectQuestId_ ].key_open_time_);
	
	playOutAnimation();

	// The list slides out and is rebuilt, so the opened quest's banner loses its key banner and
	// may move.
	return eStep.ListOut;
}

/// <summary>
/// Returns the first key entry whose key_id matches, or null when there is none.
/// </summary>
INetReqMypages_getAsyncMypageData.CQuestKey getKeyParam(int keyId){
	foreach( INetReqMypages_getAsyncMypageData.CQuestKey questKey  in questKeyList_ ){
		if( questKey.key_id == keyId ){
			return questKey;
		}
	}
	return null;
}
/// <summary>
/// Takes bits 16 to 23 of a 0xRRGGBB value and scales 0-255 to 0-1; the two helpers below do the
/// same for bits 8 to 15 and 0 to 7.
/// </summary>
float	getKeyColorR(UInt32 keyRgb){
	return (float)((keyRgb >> 16)&0xff)/255f;
}
float	getKeyColorG(UInt32 keyRgb){
	return (float)((keyRgb >> 8)&0xff)/255f;
}
float	getKeyColorB(UInt32 keyRgb){
	return (float)((keyRgb >> 0)&0xff)/255f;
}
}
