/*
 * Drives the raid battle info panel for one boss room. It reads the room record and the new-quest
 * flag from the owning screen, loads the boss portrait, and fills the labels, HP gauge, attribute
 * icon and a three-slot damage ranking. It then offers entry by stamina or tickets, a prize help
 * page, or going back. update advances an eStep state machine by one step per frame.
 * sendButtonMessage only records a choice in mSelectButton while in Run, and update acts on that
 * choice on its next pass. Leaving plays both out animations, waits for them to stop, tells the
 * screen which category to show next unless the force-close flag is set, and then deactivates the
 * object.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Lives under the raid menu screen and talks to it only through sendMessageScreen. That channel
/// both supplies data (room info, player data) and receives results (chosen cost, next category).
/// </summary>
public class objectRaidMenuBattleInfo : Base2DObject
{
	/// <summary>
	/// Message ids other objects can pass to messageCallback. GetManageGameObject returns one of
	/// this panel's managed objects by index.
	/// </summary>
	public enum eReceiveMessage
	{
		GetManageGameObject,
	}
	
	/// <summary>
	/// Indexes into the managed objects. Each value must sit at the same position as its name in
	/// szUiObjectName, because setupManageObjects is given that array and getManageGameObject is
	/// called with these values. Max equals the number of names, 31.
	/// </summary>
	private enum EUiObject
	{
		TitleLabel,
		OppDifficultyLabel,
		OppLvLabel,
		OppNameLabel,
		OppEntryLabel,
		OppEntryNumLabel,
		OppTimeLabel,
		OppTimeNumLabel,
		OppHpLabel,
		OppHpNumLabel,
		OppTexture,
		StaminaLabel,
		StaminaNumLabel,
		Rank1,
		Rank2,
		UserRank,
		Trophy,
		Accessory,
		Ticket3Text1,
		Ticket3Text2,
		RankingBoardAnim,
		BarTitleAnim,
		OppHpGaugeSlider,
		OppAttributeSprite,
		
		DamageInfoNode1,
		DamageInfoNode2,
		DamageInfoNode3,
		
		ButtonStamina,
		ButtonTicket1,
		ButtonTicket2,
		
		PrizeButton,
			
		Max,
	}
	
	/// <summary>
	/// Local ids of buttons reported under the ArenaMenu unique id in sendButtonMessage. They are
	/// matched exactly as listed, so they must agree with the ids the buttons send.
	/// </summary>
	private enum eButtonLocalId
	{
		None	= 0,
		Back	= 38,
		Help	= 44,
		EntryStamina = 39,
		EntryTicket1 = 58,
		EntryTicket2 = 65,
	}
	
	/// <summary>
	/// Indexes into mAnimName, so the in and out clips of each animated group must keep this order
	/// in both places.
	/// </summary>
	private enum eAnimName
	{
		RankingBoardIn,
		RankingBoardOut,
		TitleBarIn,
		TitleBarOut,
	};
	
	/// <summary>
	/// Steps of the per-frame state machine in update. The normal path is LoadInit, LoadWait,
	/// InInit, InWait, Run, then OutInit, OutWait and End. HelpInit and HelpWait branch off Run and
	/// return to it.
	/// </summary>
	private enum eStep
	{
		LoadInit = 0,
		LoadWait,
		
		InInit,
		InWait,
		
		Run,
		
		OutInit,
		OutWait,
		
		HelpInit,
		HelpWait,
		
		End,
	}
	
	/// <summary>
	/// Choice written by sendButtonMessage and consumed by the Run step. None means nothing is
	/// pending.
	/// </summary>
	private enum eSelectButton
	{
		None = 0,
		Back,
		Entry,
		EntryTicket1,
		EntryTicket2,
		Help,
	};
	
	private string[] mAnimName = new string[]
		{
			"ui_16_check-obj_in",
			"ui_16_check-obj_out",
			"ui_16_title-bar_in",
			"ui_16_title-bar_out",
		};
	
	private static readonly string[] szUiObjectName = new string[]
		{
			"bar-title_label",
			"opponent-info_op",
			"opponent-info_lv",
			"opponent-info_nane",
			"opponent-info_per",
			"opponent-info_per-num",
			"opponent-info_time",
			"opponent-info_time-num",
			"boss_hp_top",
			"boss_hp",
			"opponent-plate_chara",
			"stm_label",
			"stm_label_nm",
			"list-icon-rank-01",
			"list-icon-rank-02",
			"list-icon-rank-04",
			"panel-trophy",
			"panel-kazari",
			"raid-tag-text01",
			"raid-tag-text02",
			"ranking_board",
			"bar-title",
			"boss_hp-gauge",
			"opponent-info-ele",

			"damage-list-01",
			"damage-list-02",
			"damage-list-03",
			
			"raid-button",
			"raid-button-02",
			"raid-button-03",
			
			"prize-button",
		};
	
	/// <summary>
	/// Pixel size that the portrait trimming offsets are measured against. SettingTriming divides
	/// by it to turn pixel offsets into UV units.
	/// </summary>
	private static float ORIGINAL_TEXTURE_SIZE = 512.0f;
		
	private eStep mStep;
	private eSelectButton mSelectButton;
	
	/// <summary>
	/// Set only when the Back choice is acted on, so OutWait can tell leaving backwards apart from
	/// leaving to enter the battle.
	/// </summary>
	bool mBackFlag;
	/// <summary>
	/// Checked first in OutWait. When it is set, the panel ends without telling the screen to
	/// change category.
	/// </summary>
	private bool mForceCloseFlag;
	
	/// <summary>
	/// Room record taken from mRoomInfo once in initialize. It supplies the boss, the costs, the
	/// ranking and the end state read everywhere below.
	/// </summary>
	private INetReqRaids_getRoomList.SRoomList mSRoomList;
	/// <summary>
	/// Also holds the limit timer that the remaining-time label is built from.
	/// </summary>
	private RaidRoomInfo mRoomInfo;
	/// <summary>
	/// When true, the player's own nickname replaces the room player name, time and HP show fixed
	/// placeholder text, the prize button is hidden, and Back returns to boss search.
	/// </summary>
	private bool mIsNewRaidQuest;
	
	UnityEngine.Animation mAnimRankingBorad;
	UnityEngine.Animation mAnimTitleBar;
	/// <summary>
	/// Resource id of the boss portrait, polled by LoadWait until the texture is ready.
	/// </summary>
	private uint mTextureId;
	
	/// <summary>
	/// Holds the ranking icon textures. setDamageRankingInfo empties it before each refill.
	/// </summary>
	private ResourceIdContainer mResourceIdContainer = new ResourceIdContainer();
	/// <summary>
	/// Holds only the portrait, so refilling the ranking never frees the boss image.
	/// </summary>
	private ResourceIdContainer mPortraitResourceIdContainer = new ResourceIdContainer();
	
	/// <summary>
	/// Icons created for the three ranking slots. They are kept so a refill can kill the old icons
	/// before adding new ones.
	/// </summary>
	private List<UnitIcon> mUnitIconList = new List<UnitIcon>();
	
	public objectRaidMenuBattleInfo()
	{
		
	}
	
	public override void initialize()
	{
		base.initialize();
		
		// Both values come from the owning raid menu screen. mSRoomList is copied out of the room
		// info here and is not refreshed afterwards.
		mIsNewRaidQuest = (bool)sendMessageScreen(screenRaidMenu.eReceiveMessage.IsNewRaidQuest);
		mRoomInfo = (RaidRoomInfo)sendMessageScreen(screenRaidMenu.eReceiveMessage.GetRaidRoomInfo);
		mSRoomList = mRoomInfo.mRoomInfo;
		
		setupManageObjects(szUiObjectName);
		
		setActiveFlag(true);
		
		// Playing the in clip and stopping it at once selects that clip without letting it run.
		// The panel stays at its start pose until InInit plays the clip again.
		mAnimRankingBorad = getManageGameObject((int)EUiObject.RankingBoardAnim).GetComponent<UnityEngine.Animation>();
		mAnimRankingBorad.Play(mAnimName[(int)eAnimName.RankingBoardIn]);
		mAnimRankingBorad.Stop();
		Utility.setAnimZeroFrame(mAnimRankingBorad, null);
		
		mAnimTitleBar = getManageGameObject((int)EUiObject.BarTitleAnim).GetComponent<UnityEngine.Animation>();
		mAnimTitleBar.Play(mAnimName[(int)eAnimName.TitleBarIn]);
		mAnimTitleBar.Stop();
		Utility.setAnimZeroFrame(mAnimTitleBar, null);
		
		// The prize button is shown only for rooms that are not a new raid quest.
		getManageGameObject((int)EUiObject.PrizeButton).SetActive(!mIsNewRaidQuest);
		
		// Pushes a help text into the my-page screen's help message area.
		sendMessageScreen(screenMyPage.eReceiveMessage.HelpMessage,
			SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 645));
		
		// Starting at LoadInit means the first update requests the portrait.
		mStep = eStep.LoadInit;
		
		mBackFlag = false;
		mForceCloseFlag = false;
	}
	
	public override void _initialize()
	{
		base._initialize();
	}
	
	public override void update()
	{
		base.update();
		
		switch( mStep )
		{
		// Builds the bust-up portrait name from the boss's master image number and requests it
		// into the portrait container.
		case eStep.LoadInit:
			string name = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_CharaBustUpPng, GameManager.getUnitMasterImageNo(mSRoomList.boss_id));
			mTextureId = mPortraitResourceIdContainer.Add( ResourceManager.requestLoad(name, EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE) );
			mStep = eStep.LoadWait;
			break;

		case eStep.LoadWait:
			// Waits frame by frame until the portrait is loaded. No other step runs meanwhile, but
			// updateText still runs each frame.
			if (!ResourceManager.isLoaded(mTextureId))
			{
				break;
			}

			UITexture kTexture = getManageGameObject((int)EUiObject.OppTexture).GetComponent<UITexture>();
			kTexture.mainTexture = ResourceManager.getTexture(mTextureId);

			// Trimming offsets for this boss are applied to the texture's UV rect so the chosen
			// part of the portrait shows.
			MessageInterfadeClass.JsonArenaTriming arena_take = GameManager.getUnitMasterArenaTriming(mSRoomList.boss_id);

			SettingTriming(ref kTexture, arena_take.arena_image_triming_x, arena_take.arena_image_triming_y);
			
			mStep = eStep.InInit;
			break;
		
		// Fills all static content and sets the entry buttons from the room state, then plays the
		// in animations.
		case eStep.InInit:
			initText();
			
			// A new raid quest forces the gauge full with placeholder text. Otherwise the gauge
			// shows boss_hp over boss_max_hp.
			setOpponentHpGauge((ulong)mSRoomList.boss_hp, (ulong)mSRoomList.boss_max_hp, mIsNewRaidQuest);
			
			setOpponentAttribute(mSRoomList.boss_attribute);
			
			setDamageRankingInfo();

			// Any nonzero end_state hides every entry button. While the room is open, its owner
			// gets the stamina button only. Everyone else gets the two ticket buttons, and the
			// second one shows ticket_cost as up to three ticket marks.
			if(mSRoomList.end_state != 0)
			{
				getManageGameObject((int)EUiObject.ButtonStamina).SetActive(false);
				getManageGameObject((int)EUiObject.ButtonTicket1).SetActive(false);
				getManageGameObject((int)EUiObject.ButtonTicket2).SetActive(false);
			}
			else
			{
				if (mSRoomList.own_boss_flag)
				{
					getManageGameObject((int)EUiObject.ButtonStamina).SetActive(true);
					getManageGameObject((int)EUiObject.ButtonTicket1).SetActive(false);
					getManageGameObject((int)EUiObject.ButtonTicket2).SetActive(false);
					
					// Clears all three ticket marks on the hidden second ticket button.
					setTicket(0);
				}
				else
				{
					getManageGameObject((int)EUiObject.ButtonStamina).SetActive(false);
					getManageGameObject((int)EUiObject.ButtonTicket1).SetActive(true);
					getManageGameObject((int)EUiObject.ButtonTicket2).SetActive(true);
				
					// For example, a ticket_cost of 2 shows the first two marks and hides the
					// third.
					setTicket((int)mSRoomList.ticket_cost);
				}
			}
			
			mAnimRankingBorad.Play(mAnimName[(int)eAnimName.RankingBoardIn]);
			mAnimTitleBar.Play(mAnimName[(int)eAnimName.TitleBarIn]);
			
			mStep = eStep.InWait;
			break;
			
		// There is no wait on the in animations: input is accepted from the next frame while they
		// may still be playing.
		case eStep.InWait:
			mStep = eStep.Run;
			break;
			
		// Acts on the recorded choice. Each entry case reports its cost type and amount to the
		// screen, plays the decision sound, clears the choice and leaves through the out
		// animations.
		case eStep.Run:
			switch (mSelectButton)
			{
			case eSelectButton.Back:
				mBackFlag = true;
				mStep = eStep.OutInit;
				break;
			
			// Stamina entry passes the room's stamina_cost.
			case eSelectButton.Entry:
				sendMessageScreen(screenRaidMenu.eReceiveMessage.SetUseCost,
					screenRaidMenu.eCostType.Stamina,
					mSRoomList.stamina_cost);
				GameManager.playSe(GameManager.eSeType.SeType_DecisionL);
				
				mSelectButton = eSelectButton.None;
				mStep = eStep.OutInit;
				break;

			// The first ticket button sends a cost of one ticket; the second sends ticket_cost.
			case eSelectButton.EntryTicket1:
				sendMessageScreen(screenRaidMenu.eReceiveMessage.SetUseCost,
					screenRaidMenu.eCostType.Ticket,
					1);
				GameManager.playSe(GameManager.eSeType.SeType_DecisionL);
				
				mSelectButton = eSelectButton.None;
				mStep = eStep.OutInit;
				break;

			case eSelectButton.EntryTicket2:
				sendMessageScreen(screenRaidMenu.eReceiveMessage.SetUseCost,
					screenRaidMenu.eCostType.Ticket,
					mSRoomList.ticket_cost);
				GameManager.playSe(GameManager.eSeType.SeType_DecisionL);
				
				mSelectButton = eSelectButton.None;
				mStep = eStep.OutInit;
				break;
			
			// Help does not leave the panel. It opens the prize page and returns to Run when the
			// page closes.
			case eSelectButton.Help:
				mSelectButton = eSelectButton.None;
				mStep = eStep.HelpInit;
				break;
			}
			break;
			
		// Starts both out clips in the same frame. OutWait then waits for whichever runs longer.
		case eStep.OutInit:
			mAnimRankingBorad.Play(mAnimName[(int)eAnimName.RankingBoardOut]);
			mAnimTitleBar.Play(mAnimName[(int)eAnimName.TitleBarOut]);
			mStep = eStep.OutWait;
			break;
			
		case eStep.OutWait:
			// Both clips must have stopped first, so the category change happens only after the
			// panel has fully animated out.
			if (mAnimRankingBorad.isPlaying)
			{
				break;
			}
			
			if (mAnimTitleBar.isPlaying)
			{
				break;
			}
			
			if (mForceCloseFlag)
			{
				mStep = eStep.End;
				break;
			}
			
			// Back goes to boss search for a new raid quest and to the boss list otherwise. Any
			// entry choice goes to the support list.
			if (mBackFlag)
			{
				if (mIsNewRaidQuest)
				{
					sendMessageScreen(screenRaidMenu.eReceiveMessage.ChangeCategory, screenRaidMenu.eCategory.BossSearch);
				}
				else
				{
					// Clears the direct boss list flag before switching to the boss list.
					sendMessageScreen(screenRaidMenu.eReceiveMessage.SetDirectBossList, false);
					sendMessageScreen(screenRaidMenu.eReceiveMessage.ChangeCategory, screenRaidMenu.eCategory.BossList);
				}
			}
			else
			{
				sendMessageScreen(screenRaidMenu.eReceiveMessage.ChangeCategory, screenRaidMenu.eCategory.SupportList);
			}
			
			// End calls setActiveFlag(false) on this and every later update.
			mStep = eStep.End;
			break;
			
		// Opens the prize page for this room, passing the room uid as a path suffix. It then saves
		// and disables the shortcut buttons while the page is up.
		case eStep.HelpInit:
			WebView.create(
				"http://production-event.game.example/Server/v13010/Webviews/raidBattlePrize",
				true,
				"/" + mSRoomList.room_uid.ToString() );
			setEnableShorcutButton(false);
			mStep = eStep.HelpWait;
			break;
		
		case eStep.HelpWait:
			// The page counts as open while a GameObject named WebView exists. Once that object is
			// gone, the shortcuts are restored and Run resumes.
			UnityEngine.GameObject webView = Utility.getGameObject(null, "WebView");
			if (webView != null)
			{
				break;
			}
			
			setEnableShorcutButton(true);
			mStep = eStep.Run;
			break;
		
		case eStep.End:
			setActiveFlag(false);
			break;
		}
		
		// Runs every frame in every step, so the time label keeps updating after initText first
		// fills it.
		updateText();
	}
	
	public override bool dead()
	{
		return base.dead();
	}
	
	/// <summary>
	/// Releases every resource held by the containers, including the portrait and the ranking icons.
	/// </summary>
	public override void release()
	{
		setActiveFlag(false);
		
		mResourceIdContainer.ReleaseResourceAll();
		mPortraitResourceIdContainer.ReleaseResourceAll();
		base.release();
	}
	
	/// <summary>
	/// Only records the choice; update acts on it. Presses outside Run are ignored, so nothing can
	/// be chosen while loading, animating or showing help.
	/// </summary>
	public override bool sendButtonMessage( InputReceiveParam pParam )
	{
		// The system back button is consumed here whether or not it was accepted, so it never
		// reaches the base handler. Other system ids and all ArenaMenu buttons fall through to the
		// base handler after being recorded.
		if (pParam.iId_ == (int)eButtonUniqueId.System)
		{
			eButtonSystemLocalId localId = (eButtonSystemLocalId)pParam.iLocalId_;
			switch (localId)
			{
			case eButtonSystemLocalId.Back:
				if (mStep != eStep.Run)
				{
					return true;
				}
				
				mSelectButton = eSelectButton.Back;
				GameManager.playSe(GameManager.eSeType.SeType_Cancel);
				DebugLog.Print("backButton", DebugLog.Category.ALL);
				return true;
			}
		}
		else
		if (pParam.iId_ == (int)eButtonUniqueId.ArenaMenu)
		{
			eButtonLocalId localId = (eButtonLocalId)pParam.iLocalId_;
			switch (localId)
			{
			case eButtonLocalId.Back:
				if (mStep != eStep.Run)
				{
					break;
				}
				
				mSelectButton = eSelectButton.Back;
				GameManager.playSe(GameManager.eSeType.SeType_Cancel);
				break;
				
			// Entry choices play no sound here; the decision sound plays when Run acts on them.
			case eButtonLocalId.EntryStamina:
				if (mStep != eStep.Run)
				{
					break;
				}
				
				mSelectButton = eSelectButton.Entry;
				break;
				
			case eButtonLocalId.EntryTicket1:
				if (mStep != eStep.Run)
				{
					break;
				}
				
				mSelectButton = eSelectButton.EntryTicket1;
				break;

			case eButtonLocalId.EntryTicket2:
				if (mStep != eStep.Run)
				{
					break;
				}
				
				mSelectButton = eSelectButton.EntryTicket2;
				break;
			
			case eButtonLocalId.Help:
				if (mStep != eStep.Run)
				{
					break;
				}
				
				mSelectButton = eSelectButton.Help;
				GameManager.playSe(GameManager.eSeType.SeType_DecisionM);
				break;
			}
		}
		
		return base.sendButtonMessage(pParam);
	}
	
	/// <summary>
	/// Answers managed-object lookups and forwards long presses on ranking icons. Every other
	/// message goes to the base handler.
	/// </summary>
	public override object messageCallback(object message, object[] args)
	{
		if (message is eReceiveMessage)
		{
			eReceiveMessage eRm = (eReceiveMessage)message;
			switch (eRm)
			{
			case eReceiveMessage.GetManageGameObject:
				// Only an argument of the type checked here is accepted. Anything else is logged
				// as an error and the message falls through to the base handler.
				if (!Utility.typeCheck(args, new System.Type[] { typeof(EUi16Object) }))
				{
					DebugLog.PrintError("argument error", DebugLog.Category.ALL);
					break;
				}
				
				return getManageGameObject((int)args[0]);
				
			}
		}
		else
		if (message is UnitIcon.eMessage)
		{
			UnitIcon.eMessage eMes = (UnitIcon.eMessage)message;
			switch (eMes)
			{
			// args is passed on unchanged to the my-page screen for its character info view.
			case UnitIcon.eMessage.OnLongPress:
				GameManager.playSe(GameManager.eSeType.SeType_DecisionM);
				sendMessageScreen(screenMyPage.eReceiveMessage.CreateInfoCharacterParam, args);
				return null;
			}
		}
		
		return base.messageCallback(message, args);
	}
	
	/// <summary>
	/// Fills the labels from mSRoomList and message ids. For rooms that are not a new raid quest,
	/// updateText later overwrites the time text here whenever end_state is 0, 1 or 2.
	/// </summary>
	private void initText()
	{
		getManageGameObject((int)EUiObject.TitleLabel).GetComponent<UILabel>().text
			= SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 643);

		string difficulty_text = string.Empty;
		// quest_no 1 and any value outside 2 to 4 fall to the default message.
		switch(mSRoomList.quest_no)
		{
		case 1:
		default:
			difficulty_text = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 615);
			break;
		case 2:
			difficulty_text = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 616);
			break;
		case 3:
			difficulty_text = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 617);
			break;
		case 4:
			difficulty_text = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 618);
			break;
		}
		getManageGameObject((int)EUiObject.OppDifficultyLabel).GetComponent<UILabel>().text = difficulty_text;
		
		string lv_text = string.Empty;
		// A level range such as 30 to 40 uses the two-value format. Equal start and end levels use
		// the single-level format.
		if(mSRoomList.boss_start_lv != mSRoomList.boss_end_lv)
		{
			lv_text = SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO,
				650, mSRoomList.boss_start_lv, mSRoomList.boss_end_lv);
		}
		else
		{
			lv_text = SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO,
				619, mSRoomList.boss_start_lv);
		}
		getManageGameObject((int)EUiObject.OppLvLabel).GetComponent<UILabel>().text = lv_text;
		
		// In a new raid quest, the name label shows the current player's own nickname, read from
		// the my-page player data.
		if (mIsNewRaidQuest)
		{
			INetReqMypages_getSyncMypageData.SPlayerData kPd 
				= (INetReqMypages_getSyncMypageData.SPlayerData)sendMessageScreen(screenMyPage.eReceiveMessage.GetPlayerData);
			getManageGameObject((int)EUiObject.OppNameLabel).GetComponent<UILabel>().text = kPd.playerRef.nickname;
		}
		else
		{
			getManageGameObject((int)EUiObject.OppNameLabel).GetComponent<UILabel>().text = mSRoomList.player_name;
		}
		
		getManageGameObject((int)EUiObject.OppEntryLabel).GetComponent<UILabel>().text
			= SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 621);
		getManageGameObject((int)EUiObject.OppEntryNumLabel).GetComponent<UILabel>().text
			= SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, 622, mSRoomList.entry_num); 
		getManageGameObject((int)EUiObject.OppTimeLabel).GetComponent<UILabel>().text
			= SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 623);
		
		string limit_time = string.Empty;
		string limit_sec  = string.Empty;
		// A new raid quest uses the same placeholder for minutes and seconds. Otherwise minutes
		// are total whole minutes, not wrapped at an hour, and seconds have two digits: 1 h 5 min
		// 7 s gives 65 and 07.
		if (mIsNewRaidQuest)
		{
			limit_time  = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 629);
			limit_sec  = limit_time;
		}
		else
		{
			TimeSpan ts = mRoomInfo.mLimitTimer.remainTime;
			limit_time = ((int)ts.TotalMinutes).ToString();
			limit_sec  = ts.Seconds.ToString("00");
		}
		getManageGameObject((int)EUiObject.OppTimeNumLabel).GetComponent<UILabel>().text
			= SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, 624, limit_time, limit_sec);
			
		getManageGameObject((int)EUiObject.OppHpLabel).GetComponent<UILabel>().text
			= SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 626);
		
		// The stamina cost is shown only to the room owner, matching the stamina-only entry button
		// set in InInit.
		if (mSRoomList.own_boss_flag)
		{
			getManageGameObject((int)EUiObject.StaminaLabel).SetActive(true);
			getManageGameObject((int)EUiObject.StaminaLabel).GetComponent<UILabel>().text
				= SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 620);
			getManageGameObject((int)EUiObject.StaminaNumLabel).SetActive(true);
			getManageGameObject((int)EUiObject.StaminaNumLabel).GetComponent<UILabel>().text
				= mSRoomList.stamina_cost.ToString();
		}
		else
		{
			getManageGameObject((int)EUiObject.StaminaLabel).SetActive(false);
			getManageGameObject((int)EUiObject.StaminaNumLabel).SetActive(false);
		}
		
		getManageGameObject((int)EUiObject.Ticket3Text1).GetComponent<UILabel>().text
			= SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 658);
		getManageGameObject((int)EUiObject.Ticket3Text2).GetComponent<UILabel>().text
			= SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 659);
	}
	
	/// <summary>
	/// For rooms that are not a new raid quest, keeps the time area in step with end_state and the
	/// limit timer. end_state 2 or 1 hides the time caption and shows a fixed message for that
	/// state. end_state 0 shows the live countdown, or another fixed message once no seconds
	/// remain.
	/// </summary>
	private void updateText()
	{
		if (!mIsNewRaidQuest)
		{
			if (mSRoomList.end_state == 2)
			{
				getManageGameObject((int)EUiObject.OppTimeLabel).SetActive(false);
				getManageGameObject((int)EUiObject.OppTimeNumLabel).GetComponent<UILabel>().text
					= SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 648);
			}
			else
			if (mSRoomList.end_state == 1)
			{
				getManageGameObject((int)EUiObject.OppTimeLabel).SetActive(false);
				getManageGameObject((int)EUiObject.OppTimeNumLabel).GetComponent<UILabel>().text
					= SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 649);
			}
			
			if (mSRoomList.end_state == 0)
			{
				if (mRoomInfo.mLimitTimer.remainTotalSeconds > 0)
				{
					getManageGameObject((int)EUiObject.OppTimeLabel).SetActive(true);
					
					// Rebuilt from remainTotalSeconds each frame. 605 seconds is about 10.08
					// minutes, giving 10 and 05 in the normal color. 599 seconds is about 9.98
					// minutes, giving 9 and 59, and because that is under ten minutes the text is
					// turned red.
					TimeSpan ts = TimeSpan.FromSeconds((double)mRoomInfo.mLimitTimer.remainTotalSeconds);
					string timeStr = SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, 624,
							((int)ts.TotalMinutes).ToString(),
							ts.Seconds.ToString("00"));
					if (ts.TotalMinutes < 10)
					{
						// The bracketed hex color and the [-] tag are the label's inline color
						// markup. They open red and close back to the previous color.
						timeStr = "[ff0000]" + timeStr + "[-]";
					}
					getManageGameObject((int)EUiObject.OppTimeNumLabel).GetComponent<UILabel>().text = timeStr;
				}
				else
				{
					getManageGameObject((int)EUiObject.OppTimeLabel).SetActive(false);
					getManageGameObject((int)EUiObject.OppTimeNumLabel).GetComponent<UILabel>().text
						= SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 625);
				}
			}
		}
	}
	
	/// <summary>
	/// attribute indexes the five element sprites. Any value outside 0 to 4 leaves the current
	/// sprite unchanged.
	/// </summary>
	private void setOpponentAttribute(int attribute)
	{
		if (attribute < 0 || attribute >= 5)
		{
			return;
		}
		
		string[] spriteName = new string[] { "element-red", "element-blue", "element-green", "element-yellow", "element-purple" };
		
		getManageGameObject((int)EUiObject.OppAttributeSprite).GetComponent<UISprite>().spriteName = spriteName[attribute];
	}
	
	/// <summary>
	/// questionFlag replaces both values with 1, so the bar fills completely behind the placeholder
	/// text. Otherwise the slider gets hp divided by maxHp as floats; for example, 3000 of 12000
	/// gives 0.25.
	/// </summary>
	private void setOpponentHpGauge(ulong hp, ulong maxHp, bool questionFlag = false)
	{
		string textHpString = string.Empty;
		if (questionFlag)
		{
			hp = 1;
			maxHp = 1;
			textHpString = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 651);
		}
		else
		{
			textHpString = SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, 644, hp, maxHp);
		}
		
		getManageGameObject((int)EUiObject.OppHpNumLabel).GetComponent<UILabel>().text = textHpString;
		
		float value = (float)hp / (float)maxHp;
		getManageGameObject((int)EUiObject.OppHpGaugeSlider).GetComponent<UISlider>().value = value;
	}
	
	/// <summary>
	/// Disabling first backs up the current shortcut state so that enabling can restore it. The
	/// help flow calls disable before opening the page and enable after it closes.
	/// </summary>
	private void setEnableShorcutButton(bool flag)
	{
		if (flag)
		{
			sendMessageScreen(screenMyPage.eReceiveMessage.RestoreShortcut,
					0);
		}
		else
		{
			sendMessageScreen(screenMyPage.eReceiveMessage.BackupShortcut,
					0);
			sendMessageScreen(screenMyPage.eReceiveMessage.SetShortcutDisable,
					0);
		}
	}
	
	/// <summary>
	/// Clamps num to the range 0 to 3 and shows one ticket mark per unit on the second ticket
	/// button. A negative value shows none; 5 shows all three.
	/// </summary>
	private void setTicket(int num)
	{
		if (num < 0)
		{
			num = 0;
		}

		if (num > 3)
		{
			num = 3;
		}
	
		getGameObject(getManageGameObject((int)EUiObject.ButtonTicket2), "raid-ticket0-01").SetActive(num >= 1 ? true : false);
		getGameObject(getManageGameObject((int)EUiObject.ButtonTicket2), "raid-ticket0-02").SetActive(num >= 2 ? true : false);
		getGameObject(getManageGameObject((int)EUiObject.ButtonTicket2), "raid-ticket0-03").SetActive(num >= 3 ? true : false);
	}
	
	/// <summary>
	/// Rebuilds the three ranking slots. Slot i uses rank_data[i] when the list has more than i
	/// entries. Otherwise, including when the list is null, the slot gets placeholder text, the
	/// image number 0 texture, an empty-category icon and no boost. Each slot adds exactly one
	/// UnitIcon, so the list ends with three icons.
	/// </summary>
	private void setDamageRankingInfo()
	{
		foreach (UnitIcon unitIcon in mUnitIconList)
		{
			unitIcon.requestDead();
		}
		mUnitIconList.Clear();
		
		// Also drops every resource held by the icon container. The portrait loaded by the
		// LoadInit step is kept in its own container.
		mResourceIdContainer.ReleaseResourceAll();
		
		GameObject dirNode;
		dirNode = getManageGameObject((int)EUiObject.DamageInfoNode1);
		if ((mSRoomList.rank_data != null) && (mSRoomList.rank_data.Count >= 1))
		{
			getGameObject(dirNode, "label-lv").GetComponent<UILabel>().text = SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, 619, mSRoomList.rank_data[0].player_lv);
			getGameObject(dirNode, "name-kishi-dan").GetComponent<UILabel>().text = mSRoomList.rank_data[0].name;
			getGameObject(dirNode, "label-damage").GetComponent<UILabel>().text = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 646);
			getGameObject(dirNode, "label-damage-num").GetComponent<UILabel>().text = mSRoomList.rank_data[0].damage.ToString();
			
			// A filled icon gets the leader's unit data and a long-press payload for the character
			// info view. The payload's last flag is true when the ranked player is not the current
			// player, and the tap payload carries the slot index.
			UnitIcon unitIcon = new UnitIcon();
			unitIcon.parentObject = getGameObject(dirNode, "list-icon");
			unitIcon.SetUnitData(mSRoomList.rank_data[0].leader, string.Empty, string.Empty, true);
			
			string resName = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_CharaUnitPng, mSRoomList.rank_data[0].leader.image_no);
			unitIcon.SetTexture(mResourceIdContainer.Add( ResourceManager.requestLoad(resName, EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE) ));
			
			unitIcon.setScale(UnitIcon.sizeNormal);
			unitIcon.setDepthVal(10);
			unitIcon.SetAppend(DataList.eAppendType.None);
			unitIcon.SetLongPressCallback( new object[] { screenMyPage.CreateInfoCharacterParam.Create( mSRoomList.rank_data[0].leader,
				mSRoomList.rank_data[0].equip_list,
				false,
				mSRoomList.rank_data[0].playerId != GameManager.getPlayerId()
				) } );
			unitIcon.SetTapCallback( new object[] { 0 } );
			unitIcon.SetBoost(mSRoomList.rank_data[0].leader.unit_id);
			
			// The icon is added as a child object and initialized straight away.
			initializeImmediate(addObject(unitIcon, string.Empty));
			
			mUnitIconList.Add(unitIcon);
		}
		else
		{
			// Placeholder slots use one text for level, name and damage. Their callbacks carry 0
			// and no character data.
			string notGiveUpString = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 629);
			getGameObject(dirNode, "label-lv").GetComponent<UILabel>().text = SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, 619, notGiveUpString);
			getGameObject(dirNode, "name-kishi-dan").GetComponent<UILabel>().text = notGiveUpString;
			getGameObject(dirNode, "label-damage").GetComponent<UILabel>().text = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 646);
			getGameObject(dirNode, "label-damage-num").GetComponent<UILabel>().text = notGiveUpString;
			
			UnitIcon unitIcon = new UnitIcon();
			unitIcon.parentObject = getGameObject(dirNode, "list-icon");
			
			string resName = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_CharaUnitPng, 0);
			unitIcon.SetTexture(mResourceIdContainer.Add( ResourceManager.requestLoad(resName, EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE) ));
			
			unitIcon.setScale(UnitIcon.sizeNormal);
			unitIcon.setDepthVal(10);
			unitIcon.SetAppend(DataList.eAppendType.None);
			unitIcon.SetLongPressCallback( new object[] { 0 } );
			unitIcon.SetTapCallback( new object[] { 0 } );
			unitIcon.SetBoostFlag(false);
			unitIcon.SetCategory(DataList.eCategory.Empty, false);

			initializeImmediate(addObject(unitIcon, string.Empty));
			
			mUnitIconList.Add(unitIcon);
		}
		
		// Same layout as the first slot, read from rank_data[1] when at least two entries exist.
		dirNode = getManageGameObject((int)EUiObject.DamageInfoNode2);
		if ((mSRoomList.rank_data != null) && (mSRoomList.rank_data.Count >= 2))
		{
			getGameObject(dirNode, "label-lv").GetComponent<UILabel>().text = SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, 619, mSRoomList.rank_data[1].player_lv);
			getGameObject(dirNode, "name-kishi-dan").GetComponent<UILabel>().text = mSRoomList.rank_data[1].name;
			getGameObject(dirNode, "label-damage").GetComponent<UILabel>().text = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 646);
			getGameObject(dirNode, "label-damage-num").GetComponent<UILabel>().text = mSRoomList.rank_data[1].damage.ToString();
			
			UnitIcon unitIcon = new UnitIcon();
			unitIcon.parentObject = getGameObject(dirNode, "list-icon");
			unitIcon.SetUnitData(mSRoomList.rank_data[1].leader, string.Empty, string.Empty, true);
			
			string resName = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_CharaUnitPng, mSRoomList.rank_data[1].leader.image_no);
			unitIcon.SetTexture(mResourceIdContainer.Add( ResourceManager.requestLoad(resName, EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE) ));
			
			unitIcon.setScale(UnitIcon.sizeNormal);
			unitIcon.setDepthVal(10);
			unitIcon.SetAppend(DataList.eAppendType.None);
			unitIcon.SetLongPressCallback( new object[] { screenMyPage.CreateInfoCharacterParam.Create( mSRoomList.rank_data[1].leader,
				mSRoomList.rank_data[1].equip_list,
				false,
				mSRoomList.rank_data[1].playerId != GameManager.getPlayerId()
				) } );
			unitIcon.SetTapCallback( new object[] { 1 } );
			unitIcon.SetBoost(mSRoomList.rank_data[1].leader.unit_id);

			initializeImmediate(addObject(unitIcon, string.Empty));
			
			mUnitIconList.Add(unitIcon);
		}
		else
		{
			string notGiveUpString = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 629);
			getGameObject(dirNode, "label-lv").GetComponent<UILabel>().text = SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, 619, notGiveUpString);
			getGameObject(dirNode, "name-kishi-dan").GetComponent<UILabel>().text = notGiveUpString;
			getGameObject(dirNode, "label-damage").GetComponent<UILabel>().text = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 646);
			getGameObject(dirNode, "label-damage-num").GetComponent<UILabel>().text = notGiveUpString;
			
			UnitIcon unitIcon = new UnitIcon();
			unitIcon.parentObject = getGameObject(dirNode, "list-icon");
			
			string resName = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_CharaUnitPng, 0);
			unitIcon.SetTexture(mResourceIdContainer.Add( ResourceManager.requestLoad(resName, EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE) ));
			
			unitIcon.setScale(UnitIcon.sizeNormal);
			unitIcon.setDepthVal(10);
			unitIcon.SetAppend(DataList.eAppendType.None);
			unitIcon.SetLongPressCallback( new object[] { 0 } );
			unitIcon.SetTapCallback( new object[] { 0 } );
			unitIcon.SetBoostFlag(false);
			unitIcon.SetCategory(DataList.eCategory.Empty, false);

			initializeImmediate(addObject(unitIcon, string.Empty));
			
			mUnitIconList.Add(unitIcon);
		}

		// Besides the usual fields, the third slot also sets the user rank label.
		dirNode = getManageGameObject((int)EUiObject.DamageInfoNode3);
		if ((mSRoomList.rank_data != null) && (mSRoomList.rank_data.Count >= 3))
		{
			getGameObject(dirNode, "label-lv").GetComponent<UILabel>().text = SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, 619, mSRoomList.rank_data[2].player_lv);
			getGameObject(dirNode, "name-kishi-dan").GetComponent<UILabel>().text = mSRoomList.rank_data[2].name;
			getGameObject(dirNode, "label-damage").GetComponent<UILabel>().text = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 646);
			getGameObject(dirNode, "label-damage-num").GetComponent<UILabel>().text = mSRoomList.rank_data[2].damage.ToString();
			
			// The rank label uses rank_data[2].rank when a third entry exists.
			getManageGameObject((int)EUiObject.UserRank).GetComponent<UILabel>().text = SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, 652, mSRoomList.rank_data[2].rank.ToString());
			
			UnitIcon unitIcon = new UnitIcon();
			unitIcon.parentObject = getGameObject(dirNode, "list-icon");
			unitIcon.SetUnitData(mSRoomList.rank_data[2].leader, string.Empty, string.Empty, true);
			
			string resName = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_CharaUnitPng, mSRoomList.rank_data[2].leader.image_no);
			unitIcon.SetTexture(mResourceIdContainer.Add( ResourceManager.requestLoad(resName, EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE) ));
			
			unitIcon.setScale(UnitIcon.sizeNormal);
			unitIcon.setDepthVal(10);
			unitIcon.SetAppend(DataList.eAppendType.None);
			unitIcon.SetLongPressCallback( new object[] { screenMyPage.CreateInfoCharacterParam.Create( mSRoomList.rank_data[2].leader,
				mSRoomList.rank_data[2].equip_list,
				false,
				mSRoomList.rank_data[2].playerId != GameManager.getPlayerId()
				) } );
			unitIcon.SetTapCallback( new object[] { 2 } );
			unitIcon.SetBoost(mSRoomList.rank_data[2].leader.unit_id);

			initializeImmediate(addObject(unitIcon, string.Empty));
			
			mUnitIconList.Add(unitIcon);
		}
		else
		{
			string notGiveUpString = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 629);
			getGameObject(dirNode, "label-lv").GetComponent<UILabel>().text = SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, 619, notGiveUpString);
			getGameObject(dirNode, "name-kishi-dan").GetComponent<UILabel>().text = notGiveUpString;
			getGameObject(dirNode, "label-damage").GetComponent<UILabel>().text = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 646);
			getGameObject(dirNode, "label-damage-num").GetComponent<UILabel>().text = notGiveUpString;
			
			// With fewer than three entries, the rank label shows 3.
			getManageGameObject((int)EUiObject.UserRank).GetComponent<UILabel>().text = SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, 652, 3);
			
			UnitIcon unitIcon = new UnitIcon();
			unitIcon.parentObject = getGameObject(dirNode, "list-icon");
			
			string resName = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_CharaUnitPng, 0);
			unitIcon.SetTexture(mResourceIdContainer.Add( ResourceManager.requestLoad(resName, EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE) ));
			
			unitIcon.setScale(UnitIcon.sizeNormal);
			unitIcon.setDepthVal(10);
			unitIcon.SetAppend(DataList.eAppendType.None);
			unitIcon.SetLongPressCallback( new object[] { 0 } );
			unitIcon.SetTapCallback( new object[] { 0 } );
			unitIcon.SetBoostFlag(false);
			unitIcon.SetCategory(DataList.eCategory.Empty, false);
			
			initializeImmediate(addObject(unitIcon, string.Empty));
			
			mUnitIconList.Add(unitIcon);
		}
	}
	
	/// <summary>
	/// Moves the UV rect origin to the trim point and keeps its size. Pixel offsets are divided by
	/// 512, and y is flipped because UV y runs upward while the offset is measured from the top.
	/// With x 128, y 64 and a rect height of 0.5, the rect becomes x 0.25 and y 1 - 0.125 - 0.5 =
	/// 0.375.
	/// </summary>
	private void SettingTriming( ref UITexture io_Texture, int in_TrimingX, int in_TrimingY )
	{
		Rect rect = io_Texture.uvRect;
		rect.x = (in_TrimingX / ORIGINAL_TEXTURE_SIZE);
		rect.y = 1.0f - (in_TrimingY / ORIGINAL_TEXTURE_SIZE) - rect.height;
		io_Texture.uvRect = rect;
	}
}
