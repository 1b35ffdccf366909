/*
 * Drives a raid boss-search menu as a per-frame state machine. initialize pulls the raid event,
 * timer and bonus lists from the screen, builds one banner per raid quest, and starts at NetInit.
 * update then fetches the room list, fetches raid event data again only when the cached event has
 * no quests, rebuilds banners if needed, loads their textures and waits for the grid layout before
 * playing the in-animations. In Run it reacts to the button that sendButtonMessage recorded, going
 * through dialogs or the out-animations, and its exit step tells the screen which category to show
 * next. mBannerInfoList is shared by banner creation, image loading, texture setting, per-frame
 * button updates and release.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lives as a child object of the raid menu screen and talks to the screen only through
/// sendMessageScreen messages, both to read data and to ask for category changes.
/// </summary>
public class objectRaidMenuBossSearch : Base2DObject
{
	//-------------------------------------------------
	// 定数.
	//-------------------------------------------------
	private static readonly string[] szUiObjectName = new string[]
	{
		"bar-title_label",
		"buttle-req",
		"panel-first",
		"raid-banner-select",
		"grid-panel",
		"raid-banner-select-atarieria",
		"visible_bnr_gatya",
		"bar-title",
		"select-ob",
		"raid-join-eff",
	};

	/// <summary>
	/// Indexes into szUiObjectName in the same order, so getManageGameObject((int)EUiObject.X)
	/// returns the object registered under the name at that position. A new entry needs a name at
	/// the matching array index, placed before Max.
	/// </summary>
	private enum EUiObject
	{
		TitleLabel = 0,
		BattleListButton,
		Banner,
		Scroll,
		Grid,
		DragArea,
		VisibleArea,
		BarTitleAnim,
		BannerAnim,
		BattleListButtonEffect,
		Max,
	}

	/// <summary>
	/// Indexed by eAnimName, so the two lists must keep the same order.
	/// </summary>
	private string[] mAnimName = new string[]
	{
		"ui_16_title-bar_in",		// タイトルバー：開始.
		"ui_16_title-bar_out",		// タイトルバー：終了.
		"select-ob-in",				// バナー：開始.
		"select-ob-out",			// バナー：終了.
	};
	
	private enum eAnimName
	{
		TitleBarIn = 0,
		TitleBarOut,
		BannerIn,
		BannerOut,
	}

	//-------------------------------------------------
	// メンバー変数.
	//-------------------------------------------------
	private eStep					mStep;
	/// <summary>
	/// Written by sendButtonMessage only while mStep is Run and read by the Run step. Back and
	/// BattleList keep their value through the out steps, which is how OutWait2 tells a BattleList
	/// exit from a banner exit.
	/// </summary>
	private eSelectButton			mSelectButton;
	/// <summary>
	/// Set only by the Back path; makes OutWait2 switch the raid menu back to its Top category.
	/// </summary>
	private bool					mBackFlag;
	/// <summary>
	/// Set when the warning dialog has already asked for another page, so OutWait2 ends without
	/// asking for a raid menu category of its own.
	/// </summary>
	private bool					mForceCloseFlag;
	
	private List<GameObject>		mAnimationObjects;
	private Animation				mAnimTitleBar;
	private Animation				mAnimBanner;

	private List<BannerInfo> 		mBannerInfoList = new List<BannerInfo>();
	/// <summary>
	/// Starts as the screen's cached copy and is replaced by freshly fetched data in NetWait2.
	/// </summary>
	private INetReqHomes_getHomeData.SRaidEvent mRaidEvent;

	private RaidMenuTimer			mRaidMenuTimer;

	private INetReqRaids_getRaidHomeData mRaidEventNet;
	private INetReqRaids_getRoomList mRoomListNet;

	private List<RaidRoomInfo>		mRoomList;
	private BannerInfo				mSelectBannerInfo;
	private UIActiveControll		mActiveControll;

	/// <summary>
	/// Cleared by createObjectBanner and set by the first OnReposition call after it; LoadWait does
	/// not move on until it is true.
	/// </summary>
	private bool				    mGridReposition;

	private CommonDialog.Mediator   mDialog;
	private objectWarningDialog		mWarningDialog;
	/// <summary>
	/// Only its stamina bonus is read, to scale the cost passed to the warning dialog.
	/// </summary>
	private questBonusData					questBonusData_;

	/// <summary>
	/// id is the quest's position in raid_quest_data before sorting. It is also stored as the
	/// banner button's value, so a pressed banner can be matched back to its entry after the sort.
	/// </summary>
	private class BannerInfo
	{
		public int id;
		public Base2DObject objBanner;
		public uint textureId;
		public INetReqHomes_getHomeData.SRaidQuest raidQuest;

		public BannerInfo()
		{
			objBanner = null;
			textureId = 0u;
			raidQuest = null;
		}
	}

	/// <summary>
	/// Message keys that other objects can pass to messageCallback.
	/// </summary>
	public enum eReceiveMessage
	{
		GetManageGameObject = 0,
	}

	private enum EUiBannerObject
	{
		Texture = 0,
	}

	private static readonly string[] szUiBannerObjectName = new string[]
	{
		"banner",
	};

	/// <summary>
	/// Local ids compared against iLocalId_ when a press arrives with the ArenaMenu unique id.
	/// </summary>
	private enum eButtonLocalId
	{
		None = 0,
		Back = 53,
		Help = 54,
		BattleList = 55,
		Banner = 56
	}

	/// <summary>
	/// Several steps advance with mStep++, so the order of members carries the flow: NetInit to
	/// NetWait, LoadInit through InWait to Run, OutInit to OutWait2, and HelpInit to HelpWait.
	/// Inserting a member between those pairs changes where the machine goes.
	/// </summary>
	private enum eStep
	{
		// ネット通信.
		NetInit = 0,
		NetWait,
		NetWait2,

		// バナー更新.
		UpdateBanner,

		// 画像読み込み.
		LoadInit,
		LoadWait,

		// IN開始.
		InInit,
		InWait,

		// 実行中.
		Run,

		// OUT開始.
		OutInit,
		OutWait,
		OutWait2,

		// ヘルプ.
		HelpInit,
		HelpWait,

		RoomMaxDialogInit,
		RoomMaxDialogWait,
		WarningDialogWait,
		ConfirmDialogInit,
		ConfirmDialogWait,

		// 処理終了.
		End,
	}

	private enum eSelectButton
	{
		None = 0,
		Back,
		BattleList,
		Banner,
		Help,
	}

	/// <summary>
	/// Everything here runs synchronously before the first update. Banners are built from the
	/// screen's cached raid event so they exist right away; update may rebuild them after the
	/// network reply.
	/// </summary>
	public override void initialize()
	{
		base.initialize();

		mRaidEvent = (INetReqHomes_getHomeData.SRaidEvent)sendMessageScreen(screenMyPage.eReceiveMessage.GetRaidEvent);
		mRaidMenuTimer = (RaidMenuTimer)sendMessageScreen(screenMyPage.eReceiveMessage.GetRaidMenuTimer);
		List<INetReqMypages_getAsyncMypageData.CQuestBonusRate> bonusRate					= sendMessageScreen(screenMyPage.eReceiveMessage.GetQuestBonusRateList) as List<INetReqMypages_getAsyncMypageData.CQuestBonusRate>;                            
		List<INetReqMypages_getAsyncMypageData.SStoryBonus> story_bonus 					= sendMessageScreen(screenMyPage.eReceiveMessage.GetRaidBonusList) as List<INetReqMypages_getAsyncMypageData.SStoryBonus>;  	
		
		//-----------------------------------------------------------------
		// 各オブジェクトのセットアップ.
		//-----------------------------------------------------------------
		setupManageObjects( szUiObjectName );
		setActiveFlag(true);

		//-----------------------------------------------------------------
		// アニメーション設定.
		//-----------------------------------------------------------------
		mAnimTitleBar = getManageGameObject((int)EUiObject.BarTitleAnim).GetComponent<Animation>();
		// Playing and then stopping the in-clip makes it the clip held by the Animation without
		// letting it run. The zero-frame call then sets the starting position until InInit plays
		// the clip for real.
		mAnimTitleBar.Play(mAnimName[(int)eAnimName.TitleBarIn]);
		mAnimTitleBar.Stop();
		Utility.setAnimZeroFrame(mAnimTitleBar, null);	// 位置調整用.

		mAnimBanner = getManageGameObject((int)EUiObject.BannerAnim).GetComponent<Animation>();
		mAnimBanner.Play(mAnimName[(int)eAnimName.BannerIn]);
		mAnimBanner.Stop();
		Utility.setAnimZeroFrame(mAnimBanner, null);	// 位置調整用.
		sendMessageScreen(screenMyPage.eReceiveMessage.HelpMessage, new object[]{SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO,631)});
		mActiveControll = Utility.getOrAddComponent<UIActiveControll>(getManageGameObject((int)EUiObject.VisibleArea));

		// Builds the banner entries first, because createObjectBanner walks mBannerInfoList to
		// create one object per entry.
		createBannerInfoList();
		createObjectBanner();

		UIGrid grid = getManageGameObject((int)EUiObject.Grid).GetComponent<UIGrid>();
		// Setting repositionNow makes the grid lay itself out and then call OnReposition, which is
		// what lets LoadWait finish.
		grid.onReposition = this.OnReposition;
		grid.repositionNow = true;

		UIScrollView scroll = getManageGameObject((int)EUiObject.Scroll).GetComponent<UIScrollView>();
		scroll.ResetPosition();

		questBonusData_ = new questBonusData();
		// Only the story bonus and rate lists are passed; the other three inputs are null.
		questBonusData_.init(null, null, null, story_bonus, bonusRate);

		//-----------------------------------------------------------------
		// 初期化情報.
		//-----------------------------------------------------------------
		mStep = eStep.NetInit;
		mBackFlag = false;
		mForceCloseFlag = false;
	}

	public override void _initialize()
	{
		base._initialize();
	}

	/// <summary>
	/// One case runs per frame, and updataButtonInfo runs after the switch. The two network wait
	/// steps return early instead of breaking, so no button refresh happens while a request is
	/// still pending.
	/// </summary>
	public override void update()
	{
		base.update();

		switch (mStep)
		{
			case eStep.NetInit:

				// ショートカット無効.
				sendMessageScreen(screenMyPage.eReceiveMessage.SetShortcutDisable);
	
				// インジケータ表示
				GameManager.getScreenResident().getIndicator().setDisp(true);

				// The new request is polled in NetWait; the indicator shown above is hidden again
				// only in InInit.
				mRoomListNet = new INetReqRaids_getRoomList();
				mStep++;
				break;

			case eStep.NetWait:
				if(!mRoomListNet.isEnd())
				{
					return;
				}

				// ネットワークエラーが発生した場合
				// 戻るボタンが押された場合.
				if(mRoomListNet.isError() || mRoomListNet.isCanceled())
				{
					// On error or cancel the step stays at NetWait, so the same finished request
					// is checked again on each later frame and the flow does not advance.
					break;
				}

				// A fresh list on each fetch; isOpenRoomMax counts rooms from this list.
				mRoomList = new List<RaidRoomInfo>();

				for (int i = 0; i < mRoomListNet._data.room_data.Count; i++)
				{
					RaidRoomInfo pNewInfo = new RaidRoomInfo(mRoomListNet._data.room_data[i]);
					mRoomList.Add(pNewInfo);
				}

				sendMessageScreen(screenRaidMenu.eReceiveMessage.SetRaidRoomList, new object[]{mRoomList});

				// 常設部屋情報　固定バナー表示用データ
				if (mRoomListNet._data.update_data != null)
				{
					sendMessageScreen(screenMyPage.eReceiveMessage.SetRaidQuestData, new object[]{mRoomListNet._data.update_data.raid_quest_data});
					sendMessageScreen(screenMyPage.eReceiveMessage.SetRaidDefeatNum, new object[]{mRoomListNet._data.update_data.defeat_num});
				}

				// Three routes. If the cached event has no quests, the home data is fetched again.
				// If the reply carried update data, the banners are rebuilt. Otherwise the
				// existing banners just get their images loaded.
				if (mRaidEvent.raid_quest_data.Count == 0)
				{
					mRaidEventNet = new INetReqRaids_getRaidHomeData();
					mStep = eStep.NetWait2;
				}
				else if (mRoomListNet._data.update_data != null)
				{
					// クエスト固定バナー再生性
					mStep = eStep.UpdateBanner;
				}
				else
				{
					mStep = eStep.LoadInit;
				}
				break;

			// イベント情報を新規通信で取得する.
			case eStep.NetWait2:
				if(!mRaidEventNet.isEnd())
				{
					return;
				}

				// ネットワークエラーが発生した場合
				// 戻るボタンが押された場合.
				if(mRaidEventNet.isError() || mRaidEventNet.isCanceled())
				{
					break;
				}

				sendMessageScreen(screenMyPage.eReceiveMessage.SetRaidEvent, new object[]{mRaidEventNet._data.raid_event_data});
				// The timer is reinitialised with the new event before banners are built, because
				// createObjectBanner reads remaining boss times from it. No releaseObjectBanner
				// call is needed, since this step is reached only when the previous event had zero
				// quests and so the list held no banner objects.
				mRaidEvent = mRaidEventNet._data.raid_event_data;
				mRaidMenuTimer.initialize(mRaidEvent);
				createBannerInfoList();
				createObjectBanner();

				UIGrid grid = getManageGameObject((int)EUiObject.Grid).GetComponent<UIGrid>();
				grid.onReposition = this.OnReposition;
				grid.repositionNow = true;
				mStep = eStep.LoadInit;
				break;

			// クエスト固定バナー再生性.
			case eStep.UpdateBanner:
				// Old banner objects must be released before createBannerInfoList clears the list,
				// or their references would be lost while they stay alive and registered with
				// mActiveControll.
				releaseObjectBanner();
				createBannerInfoList();
				createObjectBanner();

				UIGrid grid2 = getManageGameObject((int)EUiObject.Grid).GetComponent<UIGrid>();
				grid2.onReposition = this.OnReposition;
				grid2.repositionNow = true;
				mStep = eStep.LoadInit;
				break;

			// 画像読み込み.
			case eStep.LoadInit:
				// Requests one texture per banner; the ids are stored on each BannerInfo for the
				// checks that follow.
				loadImage();
				mStep++;
				break;

			case eStep.LoadWait:
				// Needs both the grid layout (set by OnReposition) and every texture loaded. Break
				// keeps the step at LoadWait, so both are checked again each frame.
				if(!mGridReposition)
				{
					break;
				}
				if(!isLoadedImage())
				{
					break;
				}
				mStep++;
				break;

			case eStep.InInit:
				// ショートカット有効.
				sendMessageScreen(screenMyPage.eReceiveMessage.SetShortcutEnable);
	
				// インジケータ非表示
				GameManager.getScreenResident().getIndicator().setDisp(false);

				// 画像はめ込み.
				setBannerTexture();
				// Textures are applied only here, after isLoadedImage confirmed every id is
				// loaded.
				initText();
				setActiveBattleListButton(true);
				setEnableListButton(true);
				setEnableBunnerInfoButton(true);
				mAnimTitleBar.Play(mAnimName[(int)eAnimName.TitleBarIn]);
				mAnimBanner.Play(mAnimName[(int)eAnimName.BannerIn]);
				mStep++;
				break;

			// Moves straight on to Run without waiting for the in-animations to finish.
			case eStep.InWait:
				mStep++;
				break;

			case eStep.Run:
				// None and any unlisted value leave the state unchanged, so Run just idles until
				// sendButtonMessage records a press.
				switch (mSelectButton)
				{
					// 戻るボタンが押された.
					case eSelectButton.Back:
						mBackFlag = true;
						mStep = eStep.OutInit;
						break;

					// 討伐リストボタンが押された.
					case eSelectButton.BattleList:
						// ボス一覧に設定.
						sendMessageScreen(screenRaidMenu.eReceiveMessage.SetNewRaidQuestFlag, new object[]{false});

						mStep  = eStep.OutInit;
						break;

					// バナーが押された.
					case eSelectButton.Banner:
						
						// 部屋の数が上限に達してる
						if (this.isOpenRoomMax())
						{
							mStep  = eStep.RoomMaxDialogInit;
							mSelectButton = eSelectButton.None;
							GameManager.playSe(GameManager.eSeType.SeType_DecisionL);
						}
						else if (createWarningDialog())
						{
							mStep  = eStep.WarningDialogWait;
							mSelectButton = eSelectButton.None;
							GameManager.playSe(GameManager.eSeType.SeType_DecisionL);
						}
						else
						{
							// 参加ボス一覧に設定.
							sendMessageScreen(screenRaidMenu.eReceiveMessage.SetNewRaidQuestFlag, new object[]{true});
							// Builds the room info from the selected banner's room data so the
							// next category can show it.
							RaidRoomInfo info = new RaidRoomInfo(mSelectBannerInfo.raidQuest.room_data);
							sendMessageScreen(screenRaidMenu.eReceiveMessage.SetRaidRoomInfo, new object[]{info});

							// Banner and list buttons are disabled so no further press can land
							// during the out-animations.
							setEnableBunnerInfoButton(false);
							setEnableListButton(false);
							GameManager.playSe(GameManager.eSeType.SeType_DecisionL);
							mStep  = eStep.OutInit;
						}
						break;

					// ヘルプボタンが押された.
					case eSelectButton.Help:
						mSelectButton = eSelectButton.None;
						mStep  = eStep.HelpInit;
						break;
				}
				break;

			// OutInit only advances; OutWait starts both out-animations and OutWait2 waits for
			// them to stop.
			case eStep.OutInit:
				mStep++;
				break;

			case eStep.OutWait:
				mAnimTitleBar.Play(mAnimName[(int)eAnimName.TitleBarOut]);
				mAnimBanner.Play(mAnimName[(int)eAnimName.BannerOut]);
				mStep++;
				break;

			case eStep.OutWait2:
				if(mAnimTitleBar.isPlaying)
				{
					break;
				}
				if(mAnimBanner.isPlaying)
				{
					break;
				}

				// When forced, another page was already requested by the warning dialog, so no
				// raid menu category is set.
				if(mForceCloseFlag)
				{
					// 処理終了.
					mStep = eStep.End;
				}
				else
				{
					if(mBackFlag)
					{
						// 各オブジェクトを破棄.
						sendMessageScreen(screenRaidMenu.eReceiveMessage.ChangeCategory, new object[]{screenRaidMenu.eCategory.Top});
					}
					else
					{
						// Any exit other than Back or BattleList goes to BattleInfo, which covers
						// both banner selection paths.
						if(mSelectButton == eSelectButton.BattleList)
						{
							sendMessageScreen(screenRaidMenu.eReceiveMessage.SetDirectBossList, new object[]{false});
							sendMessageScreen(screenRaidMenu.eReceiveMessage.ChangeCategory, new object[]{screenRaidMenu.eCategory.BossList});
						}
						else
						{
							sendMessageScreen(screenRaidMenu.eReceiveMessage.ChangeCategory, new object[]{screenRaidMenu.eCategory.BattleInfo});
						}
					}

					// 処理終了.
					mStep = eStep.End;
				}
				break;

			case eStep.HelpInit:
				// Opens the help web view. Shortcuts are backed up and disabled until HelpWait
				// sees that the view is gone.
				WebView.create("http://help.example/Server/v13010/Webviews/helpRaid");
				setEnableShorcutButton(false);
				mStep++;
				break;

			case eStep.HelpWait:
				// The web view is found by object name; the step waits for as long as that object
				// exists.
				GameObject obj = Utility.getGameObject(null, "WebView");
				if(obj != null)
				{
					break;
				}
				setEnableShorcutButton(true);
				mStep = eStep.Run;
				break;

			// A one-button notice; the back button is mapped to button 0, so back and the button
			// both close it.
			case eStep.RoomMaxDialogInit:
				var dialog = new CommonDialog();
				mDialog = dialog.getMediator();
				addObject(dialog);

				string[] buttons = new string[1];
				buttons[0] = SystemManager.getMessageManager().getMessage(EResourceMessage.SYSTEM,2);
				string message = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO,634);
				mDialog.setupDialog(CommonDialog.Small, message, false, false, buttons);
				mDialog.setButtonType(0, CommonDialog.ButtonType.ColorRed);
				mDialog.setToneDown(true);
				mDialog.setBackButton(0);
				mStep = eStep.RoomMaxDialogWait;
				break;

			case eStep.RoomMaxDialogWait:
				// Returns to Run after the dialog closes; mSelectButton was already reset in Run.
				if (mDialog.close)
				{
					mStep = eStep.Run;
				}
				break;

			case eStep.WarningDialogWait:
				// By default the menu leaves with mForceCloseFlag set. Only Back cancels that and
				// returns to Run, so any result not listed here also leads out of the menu.
				if (mWarningDialog.isEndDialog())
				{
					mStep = eStep.OutInit;
					mForceCloseFlag = true;

					switch (mWarningDialog.GetResult())
					{
					case objectWarningDialog.eResult.Back:
						mForceCloseFlag = false;
						mStep = eStep.Run;
						break;

					case objectWarningDialog.eResult.GoHome:
						// マイページ　TOPへ
						sendMessageScreen(screenMyPage.eReceiveMessage.ChangeCategory, new object[]{screenMyPage.eCategory.Home});
						break;

					case objectWarningDialog.eResult.GoShop:
						//リソースショップへ
						sendMessageScreen(screenMyPage.eReceiveMessage.ChangeCategory, new object[]{screenMyPage.eCategory.Shop});
						break;

					case objectWarningDialog.eResult.GoUnit:
						//キャラ強化へ
						sendMessageScreen(screenMyPage.eReceiveMessage.ChangeCategory, new object[]{screenMyPage.eCategory.Unit});
						break;

					case objectWarningDialog.eResult.GoItem:
						//アイテム強化へ
						sendMessageScreen(screenMyPage.eReceiveMessage.ChangeCategory, new object[]{screenMyPage.eCategory.Pub, 3});
						break;

					case objectWarningDialog.eResult.GoEquip:
						//装備進化へ
						sendMessageScreen(screenMyPage.eReceiveMessage.ChangeCategory, new object[]{screenMyPage.eCategory.Pub, 4});
						break;

					case objectWarningDialog.eResult.GoPartyEdit:
						//パーティー編集へ
						sendMessageScreen(screenMyPage.eReceiveMessage.ChangeCategory, new object[]{screenMyPage.eCategory.Unit, 2});
						break;
					}
				}
				break;

			// The quest name in the message comes from questNumber indexed by quest_no, so
			// quest_no must be between 0 and 4 or the lookup throws.
			case eStep.ConfirmDialogInit:
				var dialog2 = new CommonDialog();
				mDialog = dialog2.getMediator();
				addObject(dialog2);
				
				string[] buttons2 = new string[2];
				buttons2[0] = SystemManager.getMessageManager().getMessage(EResourceMessage.SYSTEM,1);
				buttons2[1] = SystemManager.getMessageManager().getMessage(EResourceMessage.SYSTEM,0);

				int[] questNumber = {615, 615, 616, 617, 618};
				string message2 = SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO,632,new object[]{SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO,questNumber[mSelectBannerInfo.raidQuest.room_data.quest_no])});
				mDialog.setupDialog(CommonDialog.Small, message2, false, false, buttons2);
				mDialog.setButtonType(1, CommonDialog.ButtonType.ColorRed);
				mDialog.setBackButton(0);
				mDialog.setToneDown(true);
				mStep = eStep.ConfirmDialogWait;
				break;
				
			case eStep.ConfirmDialogWait:
				// result 1 is the second button, the one styled red, and it confirms the join; any
				// other result returns to Run with the selection cleared.
				if (mDialog.resultFix)
				{ 	
					if (mDialog.result == 1)
					{
						// 参加ボス一覧に設定.
						sendMessageScreen(screenRaidMenu.eReceiveMessage.SetNewRaidQuestFlag, new object[]{true});
						RaidRoomInfo info = new RaidRoomInfo(mSelectBannerInfo.raidQuest.room_data);
						sendMessageScreen(screenRaidMenu.eReceiveMessage.SetRaidRoomInfo, new object[]{info});
						mStep = eStep.OutInit;
					}
					else
					{
						mSelectButton = eSelectButton.None;
						mStep = eStep.Run;
					}
				}
				break;

			// 処理終了.
			case eStep.End:
				setActiveFlag(false);
				break;
		}

		updataButtonInfo();
	}

	public override bool dead()
	{
		return base.dead();
	}

	/// <summary>
	/// Images are released first, while mBannerInfoList still holds their texture ids.
	/// </summary>
	public override void release()
	{
		releaseImage();
		setActiveFlag(false);
		base.release();
	}

	/// <summary>
	/// Presses are only recorded while mStep is Run, and the action itself happens on the next
	/// update. A banner press plays no sound here; Run plays one for each banner outcome.
	/// </summary>
	public override bool sendButtonMessage(InputReceiveParam pParam)
	{
		if(pParam.iId_ == (int)eButtonUniqueId.ArenaMenu)
		{
			switch((eButtonLocalId)pParam.iLocalId_)
			{
			case eButtonLocalId.Back:
				if(mStep == eStep.Run)
				{
					mSelectButton = eSelectButton.Back;
					GameManager.playSe(GameManager.eSeType.SeType_Cancel);
				}
				break;

			case eButtonLocalId.BattleList:
				if(mStep == eStep.Run)
				{
					mSelectButton = eSelectButton.BattleList;
					GameManager.playSe(GameManager.eSeType.SeType_DecisionM);
				}
				break;

			case eButtonLocalId.Banner:
				if(mStep == eStep.Run)
				{
					// Finds the entry whose id equals the button value set in createObjectBanner.
					// If nothing matches, mSelectBannerInfo stays null.
					mSelectBannerInfo = null;
					foreach(BannerInfo bannerInfo in mBannerInfoList)
					{
						if(bannerInfo.id == pParam.iUserValue_)
						{
							mSelectBannerInfo = bannerInfo;
							break;
						}
					}
					mSelectButton = eSelectButton.Banner;
				}
				break;

			case eButtonLocalId.Help:
				if(mStep == eStep.Run)
				{
					mSelectButton = eSelectButton.Help;
					GameManager.playSe(GameManager.eSeType.SeType_DecisionM);
				}
				break;
			}
		}
		else if(pParam.iId_ == (int)eButtonUniqueId.System)
		{
			switch((eButtonSystemLocalId)pParam.iLocalId_)
			{
				case eButtonSystemLocalId.Back:
					if(mStep == eStep.Run)
					{
						GameManager.playSe(GameManager.eSeType.SeType_Cancel);
						mSelectButton = eSelectButton.Back;
						DebugLog.Print("backButton", DebugLog.Category.ALL);
						// Returning true consumes the system back press; all other presses fall
						// through to the base handler.
						return true;
					}
					break;
			}
		}
		return base.sendButtonMessage(pParam);
	}

	/// <summary>
	/// Handles GetManageGameObject itself. Other messages go to the warning dialog first, and any
	/// non-null answer from it is returned before the base handler runs.
	/// </summary>
	public override object messageCallback(object message, object[] args)
	{
		if(message is eReceiveMessage)
		{

			switch((eReceiveMessage)message)
			{

				case eReceiveMessage.GetManageGameObject:
					if(!Utility.typeCheck(args, new System.Type[]{typeof(EUi16Object)}))
					{
						DebugLog.PrintError("argument error", DebugLog.Category.ALL);
					}
					else
					{
						// The argument must be an EUi16Object value; it is cast to int and used as
						// a managed-object index.
						return getManageGameObject((int)args[0]);
					}
					break;

			}
		}

		if(mWarningDialog != null) {
			object obj = mWarningDialog.messageCallback(message, args);
			if(obj != null) {
				return obj;
			}
		}

		return base.messageCallback(message, args);
	}

	private void initText()
	{
		getManageGameObject((int)EUiObject.TitleLabel).GetComponent<UILabel>().text = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO,630);
	}

	/// <summary>
	/// Uses shortcut slot 0. Disabling backs up the current state first, so a later call with true
	/// restores it; calls should come in pairs.
	/// </summary>
	private void setEnableShorcutButton(bool flag)
	{
		int index = 0;
		if(flag)
		{
			sendMessageScreen(screenMyPage.eReceiveMessage.RestoreShortcut, new object[]{index});
		}
		else
		{
			sendMessageScreen(screenMyPage.eReceiveMessage.BackupShortcut, new object[]{index});
			sendMessageScreen(screenMyPage.eReceiveMessage.SetShortcutDisable, new object[]{index});
		}
	}

	// バナーリスト作成.
	private void createBannerInfoList()
	{
		// If there is no event or quest list, the previous entries are kept unchanged.
		if(mRaidEvent == null || mRaidEvent.raid_quest_data == null)
		{
			return;
		}

		mBannerInfoList.Clear();

		int id = 0;
		foreach(INetReqHomes_getHomeData.SRaidQuest quest in mRaidEvent.raid_quest_data)
		{
			BannerInfo bannerInfo = new BannerInfo();
			bannerInfo.id = id;
			bannerInfo.raidQuest = quest;
			mBannerInfoList.Add(bannerInfo);
			id++;
		}

		// Sorts by quest_sort in descending order. For example, quests with sort 1, 3 and 2 (ids
		// 0, 1, 2) end up ordered as ids 1, 2, 0. List.Sort does not keep the original order of
		// equal keys.
		mBannerInfoList.Sort(objectRaidMenuBossSearch.SortBannerInfoList);
	}

	private static int SortBannerInfoList(BannerInfo a, BannerInfo b) {
		if(a.raidQuest.quest_sort > b.raidQuest.quest_sort) return -1;
		if(a.raidQuest.quest_sort < b.raidQuest.quest_sort) return  1;
		return 0;
	}

	// バナー生成.
	private void createObjectBanner()
	{
		// Every banner object is derived from the Banner template, and the template's position is
		// the base for each copy.
		Vector3 bannerLocalPosition = getManageObject((int)EUiObject.Banner).getRootGameObject().transform.localPosition;
		int index = 0;
		foreach(BannerInfo bannerInfo in mBannerInfoList)
		{
			// Each object is named banner_ followed by its position in the sorted list, while its
			// button value is the entry's id.
			bannerInfo.objBanner = getManageObject((int)EUiObject.Banner, "banner_" + index);
			initializeImmediate(addObject(bannerInfo.objBanner, bannerInfo.objBanner.getRootGameObject()));
			bannerInfo.objBanner.setupManageObjects(szUiBannerObjectName);
			bannerInfo.objBanner.getGameObject().GetComponent<UIButtonMessage>().SetValue(bannerInfo.id);
			// Each banner is placed one unit lower than the previous one (index 2 sits at y minus
			// 2); the grid reposition sets the real layout afterwards.
			bannerInfo.objBanner.getGameObject().transform.localPosition = new Vector3(bannerLocalPosition.x, bannerLocalPosition.y - index, bannerLocalPosition.z);
			mActiveControll.AddObject(bannerInfo.objBanner.getGameObject());

			// バナー上部の参加スタミナ.
			getGameObject(bannerInfo.objBanner.getGameObject(), "stamina-top").GetComponent<UILabel>().text = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 620);
			getGameObject(bannerInfo.objBanner.getGameObject(), "stamina-num").GetComponent<UILabel>().text = (bannerInfo.raidQuest.room_data.stamina_cost).ToString();

			// 討伐可能残り時間
			GameObject bossTaimeObj = getGameObject(bannerInfo.objBanner.getGameObject(), "boss-taime");
			// Only rare boss banners show a remaining-time label at creation; updataButtonInfo
			// keeps it current afterwards.
			if (bannerInfo.raidQuest.rare_boss_flag >= 1)
			{
				TimeSpan ts = mRaidMenuTimer.getBossEndRemainTime(bannerInfo.raidQuest.room_data.quest_id);
				bossTaimeObj.SetActive(true);
				bossTaimeObj.GetComponent<UILabel>().text = GetMessageLastDateTime(ts);
			}
			else
			{
				bossTaimeObj.SetActive(false);
			}

			index++;
		}

		// The template is hidden so only the copies appear. Clearing mGridReposition makes
		// LoadWait wait for a new OnReposition.
		getManageGameObject((int)EUiObject.Banner).SetActive(false);
		mGridReposition = false;
	}

	// バナー削除.
	private void releaseObjectBanner()
	{
		// Unregisters each object from visibility control and asks it to die; objects that are
		// already null are skipped, so calling this twice does nothing more.
		foreach(BannerInfo bannerInfo in mBannerInfoList)
		{
			if(bannerInfo.objBanner != null)
			{
				mActiveControll.SubObject(bannerInfo.objBanner.getGameObject());
				bannerInfo.objBanner.requestDead();
				bannerInfo.objBanner = null;
			}
		}
	}

	/// <summary>
	/// Acts only on the first callback after banners are rebuilt. It sizes the drag area to the
	/// grid's widgets and resets the scroll so the list starts at the top.
	/// </summary>
	private void OnReposition()
	{
		if(!mGridReposition)
		{
			Rect pnlRect = Utility.calcWidgetsRect(getManageGameObject((int)EUiObject.Grid));
			Utility.setWidgetRect(getManageGameObject((int)EUiObject.DragArea), pnlRect);
			UIScrollView scroll = getManageGameObject((int)EUiObject.Scroll).GetComponent<UIScrollView>();
			scroll.ResetPosition();
			mGridReposition = true;
		}
	}
	
	/// <summary>
	/// The texture key comes from each quest's banner number; the returned id is what
	/// isLoadedImage, setBannerTexture and releaseImage use.
	/// </summary>
	private void loadImage()
	{
		foreach(BannerInfo bannerInfo in mBannerInfoList)
		{
			string watermarkImageKey = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.EventRaidBossSearchBanner, bannerInfo.raidQuest.quest_banner_no);
			bannerInfo.textureId = ResourceManager.requestLoad(watermarkImageKey, EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE);
		}
	}
	
	/// <summary>
	/// An empty list counts as loaded, so LoadWait then waits only on the grid.
	/// </summary>
	private bool isLoadedImage()
	{
		foreach(BannerInfo bannerInfo in mBannerInfoList)
		{
			if(!ResourceManager.isLoaded(bannerInfo.textureId))
			{
				return false;
			}
		}
		return true;
	}
	
	/// <summary>
	/// Ids are reset to 0 after release, so calling this again passes 0 for each entry.
	/// </summary>
	private void releaseImage()
	{
		foreach(BannerInfo bannerInfo in mBannerInfoList)
		{
			ResourceManager.release(bannerInfo.textureId, true);
			bannerInfo.textureId = 0u;
		}
	}

	/// <summary>
	/// Requires every entry to have a banner object and a loaded texture, so it is called only
	/// after LoadWait.
	/// </summary>
	public void setBannerTexture()
	{
		foreach(BannerInfo bannerInfo in mBannerInfoList)
		{
			bannerInfo.objBanner.getManageGameObject((int)EUiBannerObject.Texture).GetComponent<UITexture>().mainTexture = ResourceManager.getTexture(bannerInfo.textureId);
		}
	}

	// 残り終了時間メッセージ
	private string GetMessageLastDateTime(TimeSpan ts)
	{
		if (ts.Days > 0)
		{
			return SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, 463, ts.Days);
		}
		else if (ts.Hours > 0)
		{
			return SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, 464, ts.Hours);
		}
		else if (ts.Minutes > 0)
		{
			return SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, 465, ts.Minutes);
		}
		else if (ts.Seconds > 0)
		{
			return SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, 465, 0);
		}
		return SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 466);
	}

	// 自分のレイド情報一覧へ戻るボタン
	private void setActiveBattleListButton(bool flag)
	{
		getManageGameObject((int)EUiObject.BattleListButton).GetComponent<UIButton>().isEnabled = flag;
		getManageGameObject((int)EUiObject.BattleListButtonEffect).SetActive(flag);
	}

	// 自分のレイド情報一覧へ戻るボタン：操作 ON/OFF
	private void setEnableListButton(bool flag)
	{
		getManageGameObject((int)EUiObject.BattleListButton).GetComponent<UIButton>().enabled = flag;
	}

	/// <summary>
	/// Runs every frame, so labels and enabled states track the timers live. Stamina banners are
	/// only ever disabled here. Event banners are disabled before their start and after their end,
	/// and enabled in between. Both kinds are then disabled if max stamina is below the cost or the
	/// banner's limit time has run out.
	/// </summary>
	private void updataButtonInfo()
	{
		// Player data is read from the screen each frame, so stamina changes show up without a
		// refetch.
		INetReqMypages_getSyncMypageData.SPlayerData playerData = (INetReqMypages_getSyncMypageData.SPlayerData)sendMessageScreen(screenMyPage.eReceiveMessage.GetPlayerData);
		foreach(BannerInfo bannerInfo in mBannerInfoList)
		{
			// スタミナバナー
			if (bannerInfo.raidQuest.rare_boss_flag == 0)
			{
				// スタミナチェック
				if (playerData.stamina_max < bannerInfo.raidQuest.room_data.stamina_cost || mRaidMenuTimer.getBannerLimitRemainTotalSeconds(bannerInfo.raidQuest.room_data.quest_id) <= 0)
				{
					bannerInfo.objBanner.getGameObject().GetComponent<UIButton>().isEnabled = false;
				}
			}
			// イベントバナー
			else
			{
				long start = mRaidMenuTimer.getBossStartRemainTotalSeconds(bannerInfo.raidQuest.room_data.quest_id);
				long end = mRaidMenuTimer.getBossEndRemainTotalSeconds(bannerInfo.raidQuest.room_data.quest_id);
				// 開催前あるいは終了
				if (start > 0)
				{
					if (bannerInfo.objBanner.getGameObject().GetComponent<UIButton>().isEnabled)
					{
						bannerInfo.objBanner.getGameObject().GetComponent<UIButton>().isEnabled = false;
					}
					// 討伐可能開始時刻
					System.DateTime sDate = Utility.dateTimeFromUnixTimeStamp(bannerInfo.raidQuest.rare_boss_start_at);
					GameObject bossTaimeObj = getGameObject(bannerInfo.objBanner.getGameObject(), "boss-taime");
					bossTaimeObj.GetComponent<UILabel>().text = SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO,627, sDate.Hour);
				}
				// 開催後あるいは終了
				else if (end <= 0)
				{
					if (bannerInfo.objBanner.getGameObject().GetComponent<UIButton>().isEnabled)
					{
						bannerInfo.objBanner.getGameObject().GetComponent<UIButton>().isEnabled = false;
					}
					GameObject bossTaimeObj = getGameObject(bannerInfo.objBanner.getGameObject(), "boss-taime");
					bossTaimeObj.GetComponent<UILabel>().text = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO,466);
				}
				else
				{
					// The enable here can be undone later in the same call by the stamina check
					// below.
					if (!bannerInfo.objBanner.getGameObject().GetComponent<UIButton>().isEnabled)
					{
						bannerInfo.objBanner.getGameObject().GetComponent<UIButton>().isEnabled = true;
					}
					// 討伐期間(討伐可能残り時間)
					if (bannerInfo.raidQuest.rare_boss_flag >= 1)
					{
						TimeSpan ts = mRaidMenuTimer.getBossEndRemainTime(bannerInfo.raidQuest.room_data.quest_id);
						GameObject bossTaimeObj = getGameObject(bannerInfo.objBanner.getGameObject(), "boss-taime");
						bossTaimeObj.GetComponent<UILabel>().text = GetMessageLastDateTime(ts);
					}
				}

				// スタミナチェック
				if (playerData.stamina_max < bannerInfo.raidQuest.room_data.stamina_cost || mRaidMenuTimer.getBannerLimitRemainTotalSeconds(bannerInfo.raidQuest.room_data.quest_id) <= 0)
				{
					bannerInfo.objBanner.getGameObject().GetComponent<UIButton>().isEnabled = false;
				}
			}
		}
	}

	// バナー：操作 ON/OFF
	private void setEnableBunnerInfoButton(bool flag)
	{
		foreach(BannerInfo bannerInfo in mBannerInfoList)
		{
			if (!bannerInfo.objBanner.getGameObject().GetComponent<UIButton>().isEnabled)
			{
			}
			else
			{
				bannerInfo.objBanner.getGameObject().GetComponent<UIButton>().enabled = flag;
			}

		}
	}

	/// <summary>
	/// Counts the player's own rooms whose empty_flag is 1. With room_max 3, two such rooms return
	/// false and three return true; a room_max of 0 always returns true.
	/// </summary>
	private bool isOpenRoomMax()
	{
		int openRoomNum = 0;

		// 自分の挑戦中or招待中部屋 + 部屋立て中
		foreach(RaidRoomInfo info in mRoomList)
		{
			if(info.mRoomInfo.own_boss_flag && info.mRoomInfo.empty_flag == 1)
			{
				openRoomNum ++;
			}
		}

		return (mRaidEvent.room_max <= openRoomNum);
	}

	/// <summary>
	/// Any earlier dialog is discarded first, so only one exists at a time. A true result means the
	/// dialog stays up and WarningDialogWait handles its result. On false it is removed and the
	/// caller joins directly.
	/// </summary>
	private bool createWarningDialog()
	{
		if(mWarningDialog != null)
		{
			mWarningDialog.requestDead();
			mWarningDialog = null;
		}
		long messageIndex = 23;
		mWarningDialog = new objectWarningDialog();
		addObject(mWarningDialog);
		mWarningDialog.Init(messageIndex, getScreenId());
		int cost = mSelectBannerInfo.raidQuest.room_data.stamina_cost;
		if(questBonusData_ != null) {
			StoryBonusRateData data = questBonusData_.getBonusStamina();
			if(data != null) {
				// The cost is scaled by the stamina bonus rate and rounded up: a cost of 15 at
				// rate 0.5 gives 7.5, which becomes 8.
				cost = (int)Mathf.Ceil(cost * data.rate.stamina);
			}	
		}
		if(!mWarningDialog.Create(-1, cost, -1))
		{
			mWarningDialog.requestDead();
			mWarningDialog = null;
			return false;
		}
		return true;
	}

}
