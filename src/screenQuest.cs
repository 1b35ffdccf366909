/*
 * Runs the quest section inside a parent my-page screen, which it reaches through
 * iMyPageScreenId_. It loads the UI_06_quest scene and keeps one category object alive at a time,
 * placed under a managed node of that scene; update rebuilds it whenever iNextCategory_ differs
 * from iCurrentCategory_. Category objects change the category and the selection by sending
 * eReceiveMessage values to messageCallback, which stores the indices and quest type and resolves
 * getters against progress data held by the parent. Prologue and Epilogue open a separate event
 * screen instead, and when it dies the flow moves to Mission. The formation is snapshotted at
 * start; end sends any difference to the server, and endwait restores the snapshot into the parent
 * if that request fails or is cancelled.
 */
using UnityEngine;
using System.Collections.Generic;
using Common;

public class screenQuest : BaseScreen
{
	/// <summary>
	/// Messages sent to the current category object: end sends Close, and endwait keeps waiting
	/// while IsClose answers the bool false.
	/// </summary>
	public new enum eSendMessage
	{
		Close = 0,
		IsClose,
	}

	/// <summary>
	/// Handled in messageCallback; the Set values store selection state after an argument type
	/// check, and the Get values read it back or resolve it against the parent's progress data.
	/// </summary>
	public new enum eReceiveMessage
	{
		// 遷移命令
		ChangeCategory = 0,
		BackCategory,   // カテゴリーから一つ前のカテゴリーに戻る

		SetStoryType,
		GetStoryType,

		SetStoryIndex,
		GetStory,

		SetQuestIndex,
		GetQuest,

		SetSupporter,
		GetSupporter,

		IsSub,

		// 編成データ取得・変更
		UpdatePlayerBattleData,
		GetUpdatePlayerBattleData,

		GetStoryCategory,

		GetQuestType,
	}

	/// <summary>
	/// Ready lasts exactly one frame, at first and after each category swap; transitions are only
	/// detected in Idle.
	/// </summary>
	public enum eStep
	{
		None = 0,
		Ready,
		Idle,

		_Max
	}

	/// <summary>
	/// Object categories are built by createCategory; Prologue and Epilogue create an event screen
	/// instead, and QuestSelect, Supporter and Confirm leave questType_ as it was.
	/// </summary>
	public enum eCategory
	{
		QuestSelect,
		Main,
		Sub,
		Event,
		Mission,
		Supporter,
		Confirm,
		Prologue,
		Epilogue,
		Side,

		_Max
	}

	/// <summary>
	/// Used both as the start snapshot and as the change set returned by GetUpdatePlayerBattleData,
	/// where a null list means that list did not change.
	/// </summary>
	public class PlayerBattleData
	{
		public int deck_no;
		public List<INetReqMypages_getSyncMypageData.SPartyDeck> partyDeckList;
		public List<INetReqMypages_getAsyncMypageData.SItemFormSlot> itemFormation;
	}

	public enum eStoryType
	{
		Main = 0,
		Sub,
		Original,
		Original2,
	}

	/// <summary>
	/// Chooses the mission object, the prologue or epilogue event and the background tint; it stays
	/// None until a category, story type or restored quest sets it.
	/// </summary>
	public enum eQuestType
	{
		None = -1,
		Main = 0,
		Sub,
		Event,
		Side,
	}

	/// <summary>
	/// Duration in seconds of each item's horizontal slide.
	/// </summary>
	const float MOVE_SPEED = 0.15f;
	/// <summary>
	/// Delay in seconds added per list position, so item i starts at i * 0.05 s; the third item (i
	/// = 2) slides from 0.10 s to 0.25 s.
	/// </summary>
	const float TIME_OFFSET = 0.05f;
	/// <summary>
	/// Off-screen x target, the negated maximum screen width; it is re-read on every access, so a
	/// width change is picked up by the next clip built.
	/// </summary>
	static float MOVE_END_POS { get { return -SystemManager.getScreenWidthMax(); } }

	/// <summary>
	/// Category whose object is built; update compares it with iNextCategory_ every Idle frame and
	/// rebuilds when they differ.
	/// </summary>
	eCategory iCurrentCategory_;
	eCategory iNextCategory_;
	eStep iStep_ = eStep.Ready;

	uint iMyPageScreenId_ = 0;
	/// <summary>
	/// Nonzero while a prologue or epilogue event screen exists; during that time update ignores
	/// iNextCategory_ changes.
	/// </summary>
	uint iScriptScreenId_ = 0;

	/// <summary>
	/// Root object of the loaded scene; its managed child objects are the parents of the category
	/// objects.
	/// </summary>
	Base2DObject ui06Object_;
	/// <summary>
	/// Id of the current category object; dialog and icon messages, Close and IsClose are all
	/// forwarded to it.
	/// </summary>
	uint objectId_ = 0;

	/// <summary>
	/// When null, GetStoryTypeIndex falls back to GameManager.getStoryType.
	/// </summary>
	INetReqMypages_getAsyncMypageData.SStoryType selectStoryType_ = null;
	eQuestType questType_ = eQuestType.None;
	int selectStoryIndex_ = 0;
	int selectQuestIndex_ = 0;
	int selectSupporterIndex_ = 0;
	/// <summary>
	/// Baseline formation from UpdatePlayerBattleData; GetUpdatePlayerBattleData diffs against it
	/// and endwait restores it after a failed save.
	/// </summary>
	PlayerBattleData partyBattleData_ = null;
	/// <summary>
	/// Save request created in end and polled by endwait; null when nothing changed.
	/// </summary>
	INetReqQuests_setPlayerBattleData netReqSetPlayerBattleData_ = null;
	
	/// <summary>
	/// Current and next are made equal so update does not rebuild before start, which calls
	/// createCategory itself.
	/// </summary>
	public screenQuest(eCategory category)
	{
		DebugLog.Print( "Construct MyPage Quest", DebugLog.Category.ALL);

		iNextCategory_ = category;
		iCurrentCategory_ = iNextCategory_;
		iStep_ = eStep.Ready;
		selectStoryIndex_ = 0;
	}

	public override bool sendButtonMessage(InputReceiveParam pParam)
	{

		return base.sendButtonMessage(pParam);
	}

	/// <summary>
	/// Builds whatever iNextCategory_ names; both callers copy it into iCurrentCategory_ first.
	/// Main, Sub, Side and Event also set questType_, which Mission, Prologue, Epilogue and the
	/// background tint then read.
	/// </summary>
	void createCategory()
	{
		BaseObject obj = null;
		BaseScreen screen = null;

		switch (iNextCategory_)
		{
			case eCategory.QuestSelect:
				obj = new objectQuestSelect();
				objectId_ = addObject(obj, ui06Object_.getManageGameObject((int)EUi06Object.QuestSelect));
				break;
			case eCategory.Main:
				obj = new objectQuestMain();
				objectId_ = addObject(obj, ui06Object_.getManageGameObject((int)EUi06Object.Chapter));
				questType_ = eQuestType.Main;
				break;
			case eCategory.Sub:
				obj = new objectQuestSub();
				objectId_ = addObject(obj, ui06Object_.getManageGameObject((int)EUi06Object.Dropping));
				questType_ = eQuestType.Sub;
				break;
			case eCategory.Side:
				obj = new objectQuestSide();
				objectId_ = addObject(obj, ui06Object_.getManageGameObject((int)EUi06Object.SideStory));
				questType_ = eQuestType.Side;
				break;
			// The mission object and node depend on the quest type last set; with None no case
			// matches and obj stays null, so no object is built.
			case eCategory.Mission:
				switch (questType_)
				{
					case eQuestType.Main:
						obj = new objectQuestMission();
						objectId_ = addObject(obj, ui06Object_.getManageGameObject((int)EUi06Object.Cpmission));
						break;
					case eQuestType.Sub:
						obj = new objectQuestMission();
						objectId_ = addObject(obj, ui06Object_.getManageGameObject((int)EUi06Object.Dpmission));
						break;
					case eQuestType.Event:
						obj = new objectQuestLimitedMission();
						objectId_ = addObject(obj, ui06Object_.getManageGameObject((int)EUi06Object.Lqmission));
						break;
					case eQuestType.Side:
						obj = new objectQuestMission();
						objectId_ = addObject(obj, ui06Object_.getManageGameObject((int)EUi06Object.Ssmission));
						break;
				}
				break;
			case eCategory.Supporter:
				obj = new objectQuestSupporter();
				objectId_ = addObject(obj, ui06Object_.getManageGameObject((int)EUi06Object.Frselect));
				break;
			case eCategory.Confirm:
				obj = new objectQuestConfirm();
				objectId_ = addObject(obj, ui06Object_.getManageGameObject((int)EUi06Object.Check));
				break;
			// The event name uses the selected story's chapter_no for Main and Sub and its subId
			// for Side and Event; Event stories are indexed by selectStoryIndex_ alone, the others
			// through GetStoryTypeIndex first.
			case eCategory.Prologue:
				EventParam evParam = null;
				switch (questType_)
				{
					case eQuestType.Main:
						INetReqMypages_getAsyncMypageData.SQuestProgress mainProgress = (INetReqMypages_getAsyncMypageData.SQuestProgress)sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.GetQuestProgress);
						evParam = new EventParam(GameManager.getEventToName((int)GameManager.eEventType.MainPrologue, mainProgress.questsList[GetStoryTypeIndex()].list[selectStoryIndex_].chapter_no));
						break;
					case eQuestType.Sub:
						INetReqMypages_getAsyncMypageData.SQuestProgress subProgress = (INetReqMypages_getAsyncMypageData.SQuestProgress)sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.GetQuestProgress);
						evParam = new EventParam(GameManager.getEventToName((int)GameManager.eEventType.SubPrologue, subProgress.questsList[GetStoryTypeIndex()].list[selectStoryIndex_].chapter_no));
						break;
					case eQuestType.Side:
						INetReqMypages_getAsyncMypageData.SQuestProgress sideProgress = (INetReqMypages_getAsyncMypageData.SQuestProgress)sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.GetQuestProgress);
						evParam = new EventParam(GameManager.getEventToName((int)GameManager.eEventType.SidePrologue, sideProgress.questsList[GetStoryTypeIndex()].list[selectStoryIndex_].subId));
						break; 
					case eQuestType.Event:
						INetReqMypages_getAsyncMypageData.SEventQuestProgress eventProgress = (INetReqMypages_getAsyncMypageData.SEventQuestProgress)sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.GetEventQuestProgress);
						evParam = new EventParam(GameManager.getEventToName((int)GameManager.eEventType.EventPrologue, eventProgress.quests[selectStoryIndex_].subId));

						break;
				}
				// The new screen's id is kept so update can see when it ends; the parent's
				// shortcuts are backed up and disabled here and restored in update when the screen
				// is gone.
				screen = new screenEvent(evParam);
				iScriptScreenId_ = SystemManager.addScreen(ref screen, "Event");
				sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.BackupShortcut, 0);
				sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.SetShortcutDisable, 0);
				break;
			// Same pattern as Prologue, using the epilogue event types.
			case eCategory.Epilogue:
				EventParam evParam2 = null;
				switch (questType_)
				{
					case eQuestType.Main:
						INetReqMypages_getAsyncMypageData.SQuestProgress mainProgress = (INetReqMypages_getAsyncMypageData.SQuestProgress)sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.GetQuestProgress);
						evParam2 = new EventParam(GameManager.getEventToName((int)GameManager.eEventType.MainEpilogue, mainProgress.questsList[GetStoryTypeIndex()].list[selectStoryIndex_].chapter_no));
						break;
					case eQuestType.Sub:
						INetReqMypages_getAsyncMypageData.SQuestProgress subProgress = (INetReqMypages_getAsyncMypageData.SQuestProgress)sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.GetQuestProgress);
						evParam2 = new EventParam(GameManager.getEventToName((int)GameManager.eEventType.SubEpilogue, subProgress.questsList[GetStoryTypeIndex()].list[selectStoryIndex_].chapter_no));
						break;
					case eQuestType.Side:
						INetReqMypages_getAsyncMypageData.SQuestProgress sideProgress = (INetReqMypages_getAsyncMypageData.SQuestProgress)sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.GetQuestProgress);
						evParam2 = new EventParam(GameManager.getEventToName((int)GameManager.eEventType.SideEpilogue, sideProgress.questsList[GetStoryTypeIndex()].list[selectStoryIndex_].subId));
						break;
					case eQuestType.Event:
						INetReqMypages_getAsyncMypageData.SEventQuestProgress eventProgress = (INetReqMypages_getAsyncMypageData.SEventQuestProgress)sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.GetEventQuestProgress);
						evParam2 = new EventParam(GameManager.getEventToName((int)GameManager.eEventType.EventEpilogue, eventProgress.quests[selectStoryIndex_].subId));
						break;
				}
				screen = new screenEvent(evParam2);
				iScriptScreenId_ = SystemManager.addScreen(ref screen, "Event");
				sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.BackupShortcut, 0);
				sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.SetShortcutDisable, 0);
				break;
			case eCategory.Event:
				obj = new objectQuestEvent();
				objectId_ = addObject(obj, ui06Object_.getManageGameObject(6));
				questType_ = eQuestType.Event;
				break;
		}

		// Only object categories reach this block, so an event screen gets no initialization call
		// and no background change.
		if (obj != null)
		{
			// The object is initialized at once, before the background message, rather than
			// waiting for the regular object update.
			initializeImmediate(objectId_);

			// 背景
			switch (questType_)
			{
				case eQuestType.Main:
					sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.SetBgEnable, Color.white, 0.5f);
					break;
				case eQuestType.Sub:
					sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.SetBgEnable, new Color32(220, 255, 180, 255), 0.5f);
					break;
				case eQuestType.Event:
					sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.SetBgEnable, new Color32(176, 181, 244, 255), 0.5f);
					break;
				case eQuestType.Side:
					sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.SetBgEnable, new Color32(240, 170, 230, 255), 0.5f);
					break;
	}
		}
	}

	/// <summary>
	/// Kills the current object, hides every managed node so only the next category's node shows,
	/// and clears the network error callback, logging a warning if one was still registered.
	/// </summary>
	void releaseCategory()
	{
		sendObjectDead(objectId_);
		ui06Object_.setManageObjectVisible(false);

		if( NetBaseObject.isReleasedErrorCallback() == false ){
			Debug.LogWarning( "warning : Network error callback is not release!!");
		}
		NetBaseObject.releaseErrorCallBack();
	}

	public override void update()
	{
		switch (iStep_)
		{
			case eStep.Ready:
				// Current is synced to next when a category is created, so a category requested
				// during the frame that created it is still seen as a change on the following Idle frame.
				iStep_ = eStep.Idle;
				break;
			case eStep.Idle:
				// While the event screen is alive, nothing else happens here, so a category
				// requested meanwhile is applied only after it ends.
				if (iScriptScreenId_ != 0)
				{
					if (SystemManager.isScreenAlive(iScriptScreenId_) == false)
					{
						iScriptScreenId_ = 0;
						// Current is still Prologue or Epilogue here, so this differs from it and
						// the next Idle frame builds Mission; for example Confirm, then Prologue,
						// then the event screen closes, then Mission.
						iNextCategory_ = eCategory.Mission;
						sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.RestoreShortcut, 0);
					}
				}
				else if (iNextCategory_ != iCurrentCategory_)
				{
					// The old category object is released before the new one is built, and the
					// step goes back to Ready for one frame.
					iCurrentCategory_ = iNextCategory_;
					// Release runs before create, and both run after iCurrentCategory_ is updated.
					releaseCategory();
					createCategory();
					iStep_ = eStep.Ready;
				}
				break;
		}

		// Base processing runs every frame after the step logic.
		base.update();
	}

	public override bool readywait()
	{
		return base.readywait();
	}
	
	/// <summary>
	/// Snapshots the formation before anything else, which means the parent id must already have
	/// arrived through the ScreenId message and the parent must answer GetPlayerData. It then loads
	/// the scene root, hides all managed nodes, restores a decided quest's selection if there is
	/// one, and builds the first category.
	/// </summary>
	public override void start()
	{
		UpdatePlayerBattleData();

		base.start();

		ui06Object_ = new Base2DObject();
		uint objId = addObject(ui06Object_, "UI_06_quest");
		initializeImmediate(objId);
		ui06Object_.setupManageObjects(DefineUi.szUi06ObjectName);
		ui06Object_.setManageObjectVisible(false);

		switch (iNextCategory_)
		{
			case eCategory.Main:
			case eCategory.Sub:
			case eCategory.Mission:
			case eCategory.Side:
				// Only entries into Main, Sub, Mission or Side try to restore the selection from
				// the quest decided earlier.
				GameManager.NetQuestData outQuestData = GameManager.GetDecideQuest();

				if (outQuestData != null)
				{
					INetReqMypages_getAsyncMypageData.SQuestProgress quests = sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.GetQuestProgress) as INetReqMypages_getAsyncMypageData.SQuestProgress;

					// The quest id is converted to a story id so it can be compared with story_id
					// in the progress lists.
					ulong questId = (ulong)GlobalWork.ConvertQuestIdToStoryId(outQuestData.stageData.quest_id);
					switch (GlobalWork.GetStoryIDType(outQuestData.stageData.quest_id))
					{
					case GlobalWork.StoryIDType.Main:
					case GlobalWork.StoryIDType.Sub:
					case GlobalWork.StoryIDType.Side:
						// The outer switch only groups the three story kinds; this inner one maps
						// each to its quest type.
						switch (GlobalWork.GetStoryIDType(outQuestData.stageData.quest_id))
						{
							case GlobalWork.StoryIDType.Main:
								questType_ = eQuestType.Main;
								break;
							case GlobalWork.StoryIDType.Sub:
								questType_ = eQuestType.Sub;
								break;
							case GlobalWork.StoryIDType.Side:
								questType_ = eQuestType.Side;
								break;
						}

						// The outer index i is matched against story_type, so a list's position
						// must equal its story type value; for example a match in
						// questsList[1].list[3] gives selectStoryIndex_ = 3, the story type whose
						// story_type is 1, and setStoryType(1).
						for (int i = 0; i < quests.questsList.Count; i++)
						{
							for (int j = 0; j < quests.questsList[i].list.Count; j++)
							{
								if (quests.questsList[i].list[j].story_id == questId)
								{
									selectStoryIndex_ = j;

									for (int k = 0; k < quests.storyTypeList.Count; k++)
									{
										if (quests.storyTypeList[k].story_type == i)
										{
											selectStoryType_ = quests.storyTypeList[k];
											GameManager.setStoryType((uint)i);
											break;
										}
									}

									// This break leaves only the inner loop, so the outer loop
									// goes on scanning the remaining lists.
									break;
								}
							}
						}
						break;
					case GlobalWork.StoryIDType.Event:
						// An event story id changes the entry category to Event, whatever category
						// was asked for.
						iNextCategory_ = eCategory.Event;
						questType_ = eQuestType.Event;
						break;
					}
				}
				break;
		}

		// Synced before building so update does not treat the first category as a change and
		// rebuild it.
		iCurrentCategory_ = iNextCategory_;
		createCategory();
	}
	
	/// <summary>
	/// Returning true keeps waiting. It waits for the scene, then for one more frame while the
	/// parent reports 1 from OldScreeAlive, then applies the screen size to the anchor.
	/// </summary>
	public override bool loadwait()
	{
		if (isLoadedScene("UI_06_quest", "UI_06_quest_Root") == false) {
			return true;
		}

		// シーン構築後にウィンドウ幅を反映させるために1フレーム待つ
		object retObj = sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.OldScreeAlive);
		if (retObj != null)
		{
			int cnt = (int)retObj;

			if (cnt == 1)
			{
				return true;
			}
		}

		// シーン構築後にウィンドウ幅を反映させる
		SystemManager.SetSceneScreenSize( new string[]{"UI_06_quest_Root/Camera/Anchor"} );

		return base.loadwait();
	}
	
	/// <summary>
	/// Only requests the scene load; loadwait polls for its completion.
	/// </summary>
	public override void load()
	{
		base.load();
		requestLoadScene("UI_06_quest", "UI_06_quest_Root", true);
	}
	
	public override void initialize()
	{
	}
	
	/// <summary>
	/// Asks the category object to close, then starts the formation save if anything differs from
	/// the snapshot, showing the indicator until endwait sees the request finish.
	/// </summary>
	public override void end()
	{
		if( isObjectAlive( objectId_ ) == true ){
			sendMessageObject( objectId_, eSendMessage.Close );
		}

		
		PlayerBattleData battleData = GetUpdatePlayerBattleData();
		if (battleData != null)
		{
			List<INetReqMypages_getAsyncMypageData.SItemFormSlot> itemFormationSetData = null;

			// Item slots are only rebuilt when the item formation changed; otherwise null is sent
			// for them, like the unchanged deck list.
			if (battleData.itemFormation != null)
			{
				// アイテムスロット空き情報を確実にサーバに更新させるため空データも全て送るようにする
				itemFormationSetData = new List<INetReqMypages_getAsyncMypageData.SItemFormSlot>();

				// 空データ用意
				for (int i = 0; i < 5; ++i)
				{
					INetReqMypages_getAsyncMypageData.SItemFormSlot addData = new INetReqMypages_getAsyncMypageData.SItemFormSlot();
					addData.amount = 0;
					addData.amount_max = 0;
					addData.image_no = 0;
					addData.item_id = 0;
					addData.slot_no = i;

					itemFormationSetData.Add(addData);
				}

				// 実データ格納
				foreach (INetReqMypages_getAsyncMypageData.SItemFormSlot data in battleData.itemFormation)
				{
					itemFormationSetData[data.slot_no] = data;
				}
			}

			netReqSetPlayerBattleData_ = new INetReqQuests_setPlayerBattleData(battleData.deck_no, battleData.partyDeckList, itemFormationSetData);
			GameManager.getScreenResident().getIndicator().setDisp(true);
		}
		else
		{
			netReqSetPlayerBattleData_ = null;
		}
	}
	
	/// <summary>
	/// Returning true keeps waiting. The save request is awaited first and skipped when the
	/// title-return skip flag is set; then the category object is awaited until it reports closed;
	/// last, the network error callback is cleared.
	/// </summary>
	public override bool endwait()
	{
		if (netReqSetPlayerBattleData_ != null && GameManager.getReturnTitleSkipEndFlag() == false)
		{
			if (netReqSetPlayerBattleData_.isEnd() == false)
			{
				return true;
			}

			GameManager.getScreenResident().getIndicator().setDisp(false);

			// This path returns before the close wait and before the callback release below.
			if (netReqSetPlayerBattleData_.isError() || netReqSetPlayerBattleData_.isCanceled())
			{
				// 通信エラー→強制遷移のため前の編成状態を復元

				sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.SetPartyDeckList, partyBattleData_.partyDeckList);
				sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.SetItemFormation, partyBattleData_.itemFormation);
				INetReqMypages_getSyncMypageData.SPlayerData playerData = sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.GetPlayerData) as INetReqMypages_getSyncMypageData.SPlayerData;
				if (playerData != null)
				{
					playerData.deck_no = partyBattleData_.deck_no;
				}

				return false;	// 遷移キャンセル
			}

			// Cleared so a later call does not poll the finished request again.
			netReqSetPlayerBattleData_ = null;
		}

		if( isObjectAlive( objectId_ ) == true && GameManager.getReturnTitleSkipEndFlag() == false){
			object ret = sendMessageObject(objectId_,eSendMessage.IsClose);
			if( ret is bool && (bool)ret == false ){
				return true;
			}
		}
		
		if( NetBaseObject.isReleasedErrorCallback() == false ){
			Debug.LogWarning( "warning : Network error callback is not release!!");
		}
		NetBaseObject.releaseErrorCallBack();

		return false;
	}
	
	/// <summary>
	/// Asks for any event screen still open to be deleted before the base release.
	/// </summary>
	public override void release()
	{
		if (iScriptScreenId_ != 0)
		{
			SystemManager.requestDelScreen(iScriptScreenId_);
		}

		base.release();

		DebugLog.Print( "Release MyPage Quest", DebugLog.Category.ALL);
	}

	/// <summary>
	/// Routes by the message's enum type: parent-screen requests are passed on to the parent so
	/// category objects can reach it through this screen, dialog and unit-icon messages go to the
	/// current category object, and this screen's own messages are handled below. A failed argument
	/// check logs an error and falls through to return null.
	/// </summary>
	protected override object messageCallback(object message, object[] args)
	{
		if (message is screenMyPage.eReceiveMessage)
		{
			return sendMessage(iMyPageScreenId_, message, args);
		}
		else if (message is screenMyPage.eSendMessage)
		{
			switch ((screenMyPage.eSendMessage)message)
			{
				case screenMyPage.eSendMessage.ScreenId:
					if (Utility.typeCheck(args, typeof(uint)) == false)
					{
						DebugLog.PrintError("argument error");
						break;
					}

					iMyPageScreenId_ = (uint)args[0];
					return null;
			}
		}
		else if (message is objectUnitSpaceDialog.eSendMessage)
		{
			return sendMessageObject(objectId_, message, args);
		}
		else if (message is objectItemSpaceDialog.eSendMessage)
		{
			return sendMessageObject(objectId_, message, args);
		}
		else if (message is objectEquipSpaceDialog.eSendMessage)
		{
			return sendMessageObject(objectId_, message, args);
		}
		else if (message is objectCostOverDialog.eSendMessage)
		{
			return sendMessageObject(objectId_, message, args);
		}
		else if (message is objectStaminaDialog.eSendMessage)
		{
			return sendMessageObject(objectId_, message, args);
		}
		else if (message is UnitIcon.eMessage)
		{
			return sendMessageObject(objectId_, message, args);
		}
		else if (message is eReceiveMessage)
		{
			switch ((eReceiveMessage)message)
			{
				case eReceiveMessage.ChangeCategory:
					if (Utility.typeCheck(args, typeof(eCategory)) == false)
					{
						DebugLog.PrintError("argument error");
						break;
					}

					iNextCategory_ = (eCategory)args[0];
					return null;
				case eReceiveMessage.BackCategory:
					if (Utility.typeCheck(args, typeof(eCategory)) == false)
					{
						DebugLog.PrintError("argument error");
						break;
					}

					// Only Mission is handled: it goes back to Side or Sub to match questType_,
					// and to Main otherwise, including Event and None; any other argument changes
					// nothing.
					switch ((eCategory)args[0])
					{
						case eCategory.Mission:
							if (questType_ == eQuestType.Side)
							{
								iNextCategory_ = eCategory.Side;
							}
							else if (questType_ == eQuestType.Sub)
							{
								iNextCategory_ = eCategory.Sub;
							}
							else
							{
								iNextCategory_ = eCategory.Main;
							}
							break;
					}
					return null;
				case eReceiveMessage.SetStoryType:
					if (Utility.typeCheck(args, typeof(INetReqMypages_getAsyncMypageData.SStoryType)) == false)
					{
						DebugLog.PrintError("argument error");
						break;
					}
					selectStoryType_ = (INetReqMypages_getAsyncMypageData.SStoryType)args[0];
					// The quest type is taken from the story group through getEQuestType.
					questType_ = getEQuestType(selectStoryType_.story_group);
					return null;
				case eReceiveMessage.GetStoryType:
					return selectStoryType_;
				case eReceiveMessage.SetStoryIndex:
					if (Utility.typeCheck(args, typeof(int)) == false)
					{
						DebugLog.PrintError("argument error");
						break;
					}
					selectStoryIndex_ = (int)args[0];
					// Only args[0] is checked, so callers must pass the quest type as a second
					// argument.
					questType_ = (eQuestType)args[1];
					return null;
				case eReceiveMessage.GetStory:
					// Main, Sub and Side stories are indexed by story type and then by story
					// index; Event stories by story index alone; None returns null.
					switch (questType_)
					{
						case eQuestType.Main:
						case eQuestType.Sub:
						case eQuestType.Side:
							object obj = sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.GetQuestProgress);
							return ((INetReqMypages_getAsyncMypageData.SQuestProgress)obj).questsList[GetStoryTypeIndex()].list[selectStoryIndex_];
						case eQuestType.Event:
							obj = sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.GetEventQuestProgress);
							return ((INetReqMypages_getAsyncMypageData.SEventQuestProgress)obj).quests[selectStoryIndex_];
					}
					return null;
				case eReceiveMessage.SetQuestIndex:
					if (Utility.typeCheck(args, typeof(int)) == false)
					{
						DebugLog.PrintError("argument error");
						break;
					}
					selectQuestIndex_ = (int)args[0];
					return null;
				case eReceiveMessage.GetQuest:
					// Resolves like GetStory, then picks quest_data at selectQuestIndex_.
					switch (questType_)
					{
						case eQuestType.Main:
						case eQuestType.Sub:
						case eQuestType.Side:
							object obj = sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.GetQuestProgress);
							return ((INetReqMypages_getAsyncMypageData.SQuestProgress)obj).questsList[GetStoryTypeIndex()].list[selectStoryIndex_].quest_data[selectQuestIndex_];
						case eQuestType.Event:
							obj = sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.GetEventQuestProgress);
							return ((INetReqMypages_getAsyncMypageData.SEventQuestProgress)obj).quests[selectStoryIndex_].quest_data[selectQuestIndex_];
					}
					return null;
				case eReceiveMessage.SetSupporter:
					if (Utility.typeCheck(args, typeof(int)) == false)
					{
						DebugLog.PrintError("argument error");
						break;
					}
					selectSupporterIndex_ = (int)args[0];
					return null;
				case eReceiveMessage.GetSupporter:
					// Indexes the parent's supporter list with the stored supporter index.
					List<INetReqMypages_getAsyncMypageData.SSupporter> supporters = (List<INetReqMypages_getAsyncMypageData.SSupporter>)sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.GetSupporterList);
					return supporters[selectSupporterIndex_];
				case eReceiveMessage.IsSub:
					return (questType_ == eQuestType.Sub);
				case eReceiveMessage.UpdatePlayerBattleData:
					UpdatePlayerBattleData();
					return null;
				case eReceiveMessage.GetUpdatePlayerBattleData:
					return GetUpdatePlayerBattleData();
				case eReceiveMessage.GetStoryCategory:
					// None maps to Main through the fall-through return below.
					switch(questType_)
					{
						case eQuestType.Main:
							return eCategory.Main;
						case eQuestType.Sub:
							return eCategory.Sub;
						case eQuestType.Event:
							return eCategory.Event;
						case eQuestType.Side:
							return eCategory.Side;
					}
					return eCategory.Main;
				case eReceiveMessage.GetQuestType:
					return questType_;
			}
		}

		return null;
	}

#region ANIMATION

	// アニメーションを追加する(ここからアニメーションを開始させるにはListAnimation()を使う)
	public static List<GameObject> AddInAnimation(List<GameObject> objs, GameObject rectWidgetObj)
	{
		// Keeps the active objects whose world rect overlaps rectWidgetObj's and orders them top
		// to bottom. Each one gets a fresh "In" clip that moves x from MOVE_END_POS to its current
		// x, starting i * TIME_OFFSET seconds in. The list is returned so the caller can play the
		// clips and poll IsEndAnimation.
		Rect rect = Utility.calcWidgetsWorldRect(rectWidgetObj);

		List<GameObject> animationObjs = new List<GameObject>();

		// ウィジェット枠内にあるかどうかチェック
		foreach (GameObject obj in objs)
		{
			if (obj.activeSelf == false)
			{
				continue;	// 有効になっていない
			}

			Rect objRect = Utility.calcWidgetsWorldRect(obj);
			if (rect.Overlaps(objRect) == false)
			{
				continue;
			}

			animationObjs.Add(obj);
		}

		// 指定したリストを上から順にアニメーションしていく
		animationObjs.Sort((GameObject l,GameObject r)=>{ return (int)(r.transform.localPosition.y - l.transform.localPosition.y); });
		for (int i = 0; i < animationObjs.Count; ++i)
		{
			GameObject obj = animationObjs[i];
			if (obj.animation == false)
			{
				obj.AddComponent<Animation>();
			}

			float offsetTime = TIME_OFFSET * i;
			float posX = obj.transform.localPosition.x;
			float posY = obj.transform.localPosition.y;
			if (obj.animation.GetClip("In") != null)
			{
				obj.animation.RemoveClip("In");
			}

			AnimationClip clip = new AnimationClip();
			// Before its first key the curve holds that key's value, so later items stay off
			// screen until their turn; item 3 moves from 0.15 s to 0.30 s.
			AnimationCurve curve = AnimationCurve.EaseInOut( offsetTime, MOVE_END_POS, MOVE_SPEED + offsetTime, posX );
			clip.SetCurve( string.Empty, typeof( Transform ), "localPosition.x", curve );
			// The y curve starts at 0 and ends with the x curve, so the clip spans the delay as
			// well and y stays fixed.
			curve = AnimationCurve.Linear(0.0f, posY, MOVE_SPEED + offsetTime, posY);
			clip.SetCurve( string.Empty, typeof( Transform ), "localPosition.y", curve );
			obj.animation.AddClip( clip, "In");
		}

		return animationObjs;
	}

	// アニメーションを追加する(ここからアニメーションを開始させるにはListAnimation()を使う)
	public static List<GameObject> AddOutAnimation(List<GameObject> objs, GameObject rectWidgetObj)
	{
		// Mirror of AddInAnimation: filters and orders the same way, but each "Out" clip moves x
		// from its current value to MOVE_END_POS, with the same per-item delay.
		Rect rect = Utility.calcWidgetsWorldRect(rectWidgetObj);

		List<GameObject> animationObjs = new List<GameObject>();

		// ウィジェット枠内にあるかどうかチェック
		foreach (GameObject obj in objs)
		{
			if (obj.activeSelf == false)
			{
				continue;	// 有効になっていない
			}

			Rect objRect = Utility.calcWidgetsWorldRect(obj);
			if (rect.Overlaps(objRect) == false)
			{
				continue;
			}

			animationObjs.Add(obj);
		}

		// 指定したリストを上から順にアニメーションしていく
		animationObjs.Sort((GameObject l,GameObject r)=>{ return (int)(r.transform.localPosition.y - l.transform.localPosition.y); });
		for (int i = 0; i < animationObjs.Count; ++i)
		{
			GameObject obj = animationObjs[i];
			if (obj.animation == false)
			{
				obj.AddComponent<Animation>();
			}

			float offsetTime = TIME_OFFSET * i;
			float posX = obj.transform.localPosition.x;
			float posY = obj.transform.localPosition.y;
			if (obj.animation.GetClip("Out") != null)
			{
				obj.animation.RemoveClip("Out");
			}
			AnimationClip clip = new AnimationClip();
			AnimationCurve curve = AnimationCurve.EaseInOut( offsetTime, posX, MOVE_SPEED + offsetTime, MOVE_END_POS);
			clip.SetCurve( string.Empty, typeof( Transform ), "localPosition.x", curve );
			curve = AnimationCurve.Linear(0.0f, posY, MOVE_SPEED + offsetTime, posY);
			clip.SetCurve( string.Empty, typeof( Transform ), "localPosition.y", curve );
			obj.animation.AddClip( clip, "Out");
		}

		return animationObjs;
	}

	/// <summary>
	/// True for a null or empty list; otherwise false while any active object is still playing, and
	/// inactive ones are ignored. Active objects need an Animation component, which the Add methods
	/// ensure.
	/// </summary>
	public static bool IsEndAnimation(List<GameObject> animationObjs)
	{
		if (animationObjs == null || animationObjs.Count == 0)
		{
			return true;
		}

		for (int i = 0; i < animationObjs.Count; ++i)
		{
			GameObject obj = animationObjs[i];

			if (obj.activeSelf && obj.animation.isPlaying)
			{
				return false;
			}
		}

		return true;
	}
#endregion

	/// <summary>
	/// Reads the deck list, deck number and item formation from the parent and stores the result of
	/// Utility.objectClone as the new baseline; a null player data would throw on deck_no.
	/// </summary>
	void UpdatePlayerBattleData()
	{
		List<INetReqMypages_getSyncMypageData.SPartyDeck> partyDeckList = sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.GetPartyDeckList) as List<INetReqMypages_getSyncMypageData.SPartyDeck>;
		INetReqMypages_getSyncMypageData.SPlayerData playerData = sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.GetPlayerData) as INetReqMypages_getSyncMypageData.SPlayerData;
		List<INetReqMypages_getAsyncMypageData.SItemFormSlot> itemFormation = sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.GetItemFormation) as List<INetReqMypages_getAsyncMypageData.SItemFormSlot>;

		PlayerBattleData battleData = new PlayerBattleData();
		battleData.deck_no = playerData.deck_no;
		battleData.partyDeckList = partyDeckList;
		battleData.itemFormation = itemFormation;

		partyBattleData_ = Utility.objectClone<PlayerBattleData>(battleData);
	}

	/// <summary>
	/// Builds a change set against the baseline: the current deck number is always set, each list
	/// is kept only when Utility.isSameObject reports a difference, and null is returned when
	/// nothing changed. For example, moving only from deck 1 to deck 2 returns deck_no 2 with both
	/// lists null.
	/// </summary>
	PlayerBattleData GetUpdatePlayerBattleData()
	{
		List<INetReqMypages_getSyncMypageData.SPartyDeck> partyDeckList = sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.GetPartyDeckList) as List<INetReqMypages_getSyncMypageData.SPartyDeck>;
		INetReqMypages_getSyncMypageData.SPlayerData playerData = sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.GetPlayerData) as INetReqMypages_getSyncMypageData.SPlayerData;
		List<INetReqMypages_getAsyncMypageData.SItemFormSlot> itemFormation = sendMessage(iMyPageScreenId_, screenMyPage.eReceiveMessage.GetItemFormation) as List<INetReqMypages_getAsyncMypageData.SItemFormSlot>;

		PlayerBattleData battleData = new PlayerBattleData();
		battleData.deck_no = playerData.deck_no;

		if (Utility.isSameObject(partyBattleData_.partyDeckList, partyDeckList) == false)
		{
			battleData.partyDeckList = partyDeckList;
		}
		else
		{
			battleData.partyDeckList = null;
		}

		if (Utility.isSameObject(partyBattleData_.itemFormation, itemFormation) == false)
		{
			battleData.itemFormation = itemFormation;
		}
		else
		{
			battleData.itemFormation = null;
		}

		if (battleData.deck_no == partyBattleData_.deck_no &&
			battleData.partyDeckList == null &&
			battleData.itemFormation == null)
		{
			return null;
		}

		return battleData;
	}

	/// <summary>
	/// Maps story to Main, side to Sub and event_story to Side; any other group gives None.
	/// </summary>
	eQuestType getEQuestType(uint storyGroup)
	{
		switch(storyGroup)
		{
			case (int)INetReqMypages_getSyncMypageData.eStoryGroup.story:
			{
				return eQuestType.Main;
			}
			case (int)INetReqMypages_getSyncMypageData.eStoryGroup.side:
			{
				return eQuestType.Sub;
			}
			case (int)INetReqMypages_getSyncMypageData.eStoryGroup.event_story:
			{
				return eQuestType.Side;
			}
		}

		return eQuestType.None;
	}

	/// <summary>
	/// Index into questsList: the selected story type's story_type if one is set, else the story
	/// type stored in GameManager.
	/// </summary>
	int GetStoryTypeIndex()
	{
		if (selectStoryType_ != null)
		{
			return (int)selectStoryType_.story_type;
		}

		return (int)GameManager.getStoryType();
	}
}
