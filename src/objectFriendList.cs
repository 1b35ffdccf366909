/*
 * Shows the player's friends in a scrolling list. The friend data comes from the my-page screen
 * and is sorted with favourites first, then by most recent login. ScrollControll builds and fills
 * the rows through the IScrollData callbacks. A board is one row object that can be filled with
 * any friend index. update runs a step machine: it loads, waits for UpdateWidgetRect, plays the in
 * animations, and then waits for a list tap, a back button, or a Close message. After the out
 * animations it either returns to the friend top category or opens the friend detail; when the
 * detail closes, the data and rows are rebuilt.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class objectFriendList : Base2DObject, ScrollControll<int>.IScrollData
{
	/// <summary>
	/// One row (board): the button root, the leader unit icon, and one icon for each of the
	/// EQUIP_MAX equipment slots.
	/// </summary>
	private class ListItem
	{
		public Base2DObject button;

		public UnitIcon unitIcon;

		public UnitIcon[] itemIcon = new UnitIcon[2];
	}

	private enum eStep
	{
		LoadInit = 0,
		Load,
		InInit,
		In,
		WaitInit,
		Wait,
		OutInit,
		Out,
		Detail,
		ResetInit,
		Reset,
		End
	}

	public enum eReceiveMessage
	{
		EndFriendDetail
	}

	private enum eSelectButton
	{
		None,
		BackButton,
		Item,
		EndFriendDetail
	}

	/// <summary>
	/// Local ids carried in InputReceiveParam.iLocalId_ when iId_ is 9.
	/// </summary>
	private enum eButtonLocalId
	{
		BackButton = 6,
		Item = 17
	}

	/// <summary>
	/// Each index matches szUiButtonObjectName and is used on a row's getManageGameObject, often as
	/// a raw number: 9 is ButtonMessage, 10 is IconLock, 11 and 12 are the title icon and name.
	/// </summary>
	private enum EUiButtonObject
	{
		UnitIconPos,
		WeaponIconPos,
		WeaponIconPos_2,
		LabelLevel,
		LabelName,
		LabelPlayTitle,
		LabelPlayTime,
		LabelEquipName,
		LabelEquipName_2,
		ButtonMessage,
		IconLock,
		UserTitleIcon,
		UserTitleName,
		Max
	}

	/// <summary>
	/// Each index matches szUiObjectName. The code mostly uses raw numbers: 1 Window, 3 ListArea, 4
	/// the row template, 5 Grid, 6 Atari, 9 ScrollBar. Scroll and ScrollBar resolve to the same
	/// object name.
	/// </summary>
	private enum EUiObject
	{
		Plate,
		Window,
		Scroll,
		ListArea,
		LisItem,
		Grid,
		Atari,
		LabelTitle,
		LabelCountTitle,
		ScrollBar,
		Max
	}

	private enum eLastLoginTimeType
	{
		None,
		Minute,
		Hour,
		Day
	}

	private const int EQUIP_MAX = 2;

	private ResourceIdContainer resourceIdContainer_ = new ResourceIdContainer();

	private static readonly string[] szUiObjectName = new string[]
	{
		"list_title_plate",
		"friend_list_win",
		"friend_list_scroll_fre",
		"friend_list_area",
		"f_list",
		"grid_list",
		"atari_list",
		"list_title_text",
		"friend_count_text",
		"friend_list_scroll_fre"
	};

	private static readonly string[] szUiButtonObjectName = new string[]
	{
		"leader_icon_01",
		"weapon_icon_01",
		"weapon_icon_02",
		"level_text_01",
		"name_text_01",
		"play_text",
		"ply_count_text",
		"weapon_name_text_01",
		"weapon_name_text_02",
		"list_win",
		"icon-lock",
		"player_degree_icon",
		"player_degree"
	};

	private static string AnimationPlateIn = "UI_18_high_in";

	private static string AnimationPlateOut = "UI_18_high_out";

	private objectFriendList.eStep step_;

	private objectFriendList.eSelectButton selectButton_;

	private bool close_;

	/// <summary>
	/// A sorted copy of the screen's friend list. Row indices, button user values and
	/// selectItemIndex_ all index into it.
	/// </summary>
	private List<INetReqMypages_getAsyncMypageData.CFriend> friendList_ = new List<INetReqMypages_getAsyncMypageData.CFriend>();

	/// <summary>
	/// Indexed by the board number that CreateScrollItem returns. ReleaseScrollItem sets a slot to
	/// null.
	/// </summary>
	private List<objectFriendList.ListItem> listItemList_;

	private UIScrollView scrollView_;

	/// <summary>
	/// False after each SetUpFliendList until the first UpdateWidgetRect call. The Load and InInit
	/// steps wait on it.
	/// </summary>
	private bool gridReposition_;

	private List<GameObject> animationObjects_;

	/// <summary>
	/// Saved at OutInit and written back into the scroll bar by UpdateWidgetRect, so a rebuilt list
	/// keeps its earlier scroll position.
	/// </summary>
	private float scrollValue_;

	private UIScrollBar scrollBar_;

	private INetReqMypages_getSyncMypageData.SPlayerData playerData_;

	private int selectItemIndex_;

	private ScrollControll<int> scrollControll_;

	/// <summary>
	/// Entry 4 is kept inactive by setActiveDefaultScreen; CreateScrollItem passes this same entry
	/// to getManageObject for every row.
	/// </summary>
	public GameObject scrollItemBase
	{
		get
		{
			return this.getManageGameObject(4);
		}
	}

	public UIWidget scrollVisibleWidget
	{
		get
		{
			return this.getManageGameObject(3).GetComponent<UIWidget>();
		}
	}

	public int scrollItemCount
	{
		get
		{
			return this.friendList_.Count;
		}
	}

	/// <summary>
	/// The grid component is disabled in initialize, so only this cell height is read from it;
	/// SetupScrollItem places each row at the position it is given.
	/// </summary>
	public float scrollCellHeight
	{
		get
		{
			return this.getManageGameObject(5).GetComponent<UIGrid>().cellHeight;
		}
	}

	/// <summary>
	/// setupManageObjects must come first because every getManageGameObject call depends on it.
	/// scrollControll_ must exist before SetupData, which reaches createListItem and calls
	/// Setup(this).
	/// </summary>
	public override void initialize()
	{
		base.initialize();
		this.setupManageObjects(objectFriendList.szUiObjectName);
		this.scrollBar_ = this.getManageGameObject(9).GetComponent<UIScrollBar>();
		this.setActiveDefaultScreen(true);
		this.setActiveFlag(true);
		this.listItemList_ = new List<objectFriendList.ListItem>();
		this.scrollControll_ = new ScrollControll<int>();
		this.getManageGameObject(5).GetComponent<UIGrid>().enabled = false;
		this.SetupData();
		this.selectButton_ = objectFriendList.eSelectButton.None;
		this.close_ = false;
		this.step_ = objectFriendList.eStep.LoadInit;
	}

	private void SetupData()
	{
		MessageManager messageManager = SystemManager.getMessageManager();
		// Both the player data and the friend list come from the owning screen through messages.
		this.playerData_ = (this.sendMessageScreen(screenMyPage.eReceiveMessage.GetPlayerData, new object[0]) as INetReqMypages_getSyncMypageData.SPlayerData);
		List<INetReqMypages_getAsyncMypageData.CFriend> list = this.sendMessageScreen(screenMyPage.eReceiveMessage.GetFriendList, new object[0]) as List<INetReqMypages_getAsyncMypageData.CFriend>;
		this.friendList_.Clear();
		foreach (INetReqMypages_getAsyncMypageData.CFriend current in list)
		{
			this.friendList_.Add(current);
		}
		// Friends with a nonzero is_favorite come first. Within the same favourite state, the
		// larger last_login_time comes first; for example, with l at 1000 and r at 1500 the
		// comparer returns 500, so r sorts ahead.
		this.friendList_.Sort(delegate(INetReqMypages_getAsyncMypageData.CFriend l, INetReqMypages_getAsyncMypageData.CFriend r)
		{
			if (l.is_favorite != r.is_favorite)
			{
				if (l.is_favorite != 0L)
				{
					return -1;
				}
				return 1;
			}
			else
			{
				return (int)(r.last_login_time - l.last_login_time);
			}
		});
		this.getManageGameObject(7).GetComponent<UILabel>().text = messageManager.getMessage(EResourceMessage.START_AUTO, 522);
		// The count label is filled with the number of friends and the player's friend_max.
		this.getManageGameObject(8).GetComponent<UILabel>().text = messageManager.getFormatMessage(EResourceMessage.START_AUTO, 523, new object[]
		{
			this.friendList_.Count,
			this.playerData_.friend_max
		});
		this.SetUpFliendList();
		// The window starts one maximum screen width to the left; playInAnimationListItem moves it
		// back to x 0.
		Vector3 localPosition = this.getManageGameObject(1).transform.localPosition;
		localPosition.x = -SystemManager.getScreenWidthMax();
		this.getManageGameObject(1).transform.localPosition = localPosition;
		localPosition = this.getManageGameObject(0).transform.localPosition;
		localPosition.y = 250f;
		this.getManageGameObject(0).transform.localPosition = localPosition;
	}

	private void SetUpFliendList()
	{
		Rect rect = Utility.calcWidgetsRect(this.getManageGameObject(3));
		rect.xMin = -SystemManager.getScreenWidthMax() * 1.5f;
		Utility.setWidgetRect(this.getManageGameObject(3), rect);
		GameObject manageGameObject = this.getManageGameObject(1);
		this.scrollView_ = manageGameObject.GetComponent<UIScrollView>();
		this.gridReposition_ = false;
		this.createListItem();
	}

	/// <summary>
	/// Help text 538 is sent before the base call. The Detail step sends the same text again when
	/// it returns to the list.
	/// </summary>
	public override void _initialize()
	{
		this.sendMessageScreen(screenMyPage.eReceiveMessage.HelpMessage, new object[]
		{
			SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 538)
		});
		base._initialize();
	}

	public override void update()
	{
		base.update();
		switch (this.step_)
		{
		case objectFriendList.eStep.LoadInit:
			this.step_ = objectFriendList.eStep.Load;
			break;
		case objectFriendList.eStep.Load:
			// SetUpFliendList has reset gridReposition_, so this waits until ScrollControll has
			// reported the widget rect.
			if (!this.gridReposition_)
			{
				break;
			}
			this.step_ = objectFriendList.eStep.InInit;
			break;
		case objectFriendList.eStep.InInit:
			if (!this.gridReposition_)
			{
				break;
			}
			this.playAnimation(objectFriendList.EUiObject.Plate, objectFriendList.AnimationPlateIn);
			this.playInAnimationListItem();
			this.step_ = objectFriendList.eStep.In;
			break;
		case objectFriendList.eStep.In:
			if (this.isPlayingAnimation(objectFriendList.EUiObject.Plate, objectFriendList.AnimationPlateIn))
			{
				break;
			}
			if (!this.isEndAnimationListItem())
			{
				break;
			}
			this.step_ = objectFriendList.eStep.WaitInit;
			break;
		case objectFriendList.eStep.WaitInit:
			this.sendMessageScreen(screenMyPage.eReceiveMessage.SetOnceShortcutEnable, new object[]
			{
				screenMyPage.eShortcut.Friend
			});
			this.selectButton_ = objectFriendList.eSelectButton.None;
			this.step_ = objectFriendList.eStep.Wait;
			break;
		case objectFriendList.eStep.Wait:
			// Any selection, including EndFriendDetail, or a Close request ends the wait.
			if (!this.close_ && this.selectButton_ == objectFriendList.eSelectButton.None)
			{
				break;
			}
			this.step_ = objectFriendList.eStep.OutInit;
			break;
		case objectFriendList.eStep.OutInit:
			// The scroll position is stored so UpdateWidgetRect can restore it after a rebuild.
			this.scrollValue_ = this.scrollBar_.value;
			this.playAnimation(objectFriendList.EUiObject.Plate, objectFriendList.AnimationPlateOut);
			this.playOutAnimationListItem();
			this.step_ = objectFriendList.eStep.Out;
			break;
		case objectFriendList.eStep.Out:
			if (this.isPlayingAnimation(objectFriendList.EUiObject.Plate, objectFriendList.AnimationPlateOut))
			{
				break;
			}
			if (!this.isEndAnimationListItem())
			{
				break;
			}
			this.setActiveFlag(false);
			// The scroll bar stays hidden until UpdateWidgetRect shows it again.
			this.setManageObjectVisible(9, false);
			if (this.close_)
			{
				this.step_ = objectFriendList.eStep.End;
			}
			else
			{
				switch (this.selectButton_)
				{
				case objectFriendList.eSelectButton.BackButton:
					this.sendMessageScreen(screenFriend.eReceiveMessage.ChangeCategory, new object[]
					{
						screenFriend.eCategory.Top
					});
					this.step_ = objectFriendList.eStep.End;
					break;
				case objectFriendList.eSelectButton.Item:
					// The detail view is opened with the selected friend's player_id; the
					// selection is cleared and the help text switches to 539.
					this.sendMessageScreen(objectFriendDetail.eReceiveMessage.OpenFriend, new object[]
					{
						this.friendList_[this.selectItemIndex_].friend.player_id
					});
					this.selectButton_ = objectFriendList.eSelectButton.None;
					this.step_ = objectFriendList.eStep.Detail;
					this.sendMessageScreen(screenMyPage.eReceiveMessage.HelpMessage, new object[]
					{
						SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 539)
					});
					break;
				}
			}
			break;
		case objectFriendList.eStep.Detail:
			if (this.close_)
			{
				this.step_ = objectFriendList.eStep.End;
			}
			else if (Utility.typeConvert<bool>(this.sendMessageScreen(objectFriendDetail.eReceiveMessage.IsClose, new object[0]), true))
			{
				this.step_ = objectFriendList.eStep.ResetInit;
				this.sendMessageScreen(screenMyPage.eReceiveMessage.HelpMessage, new object[]
				{
					SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 538)
				});
			}
			break;
		case objectFriendList.eStep.ResetInit:
			this.deleteListItem();
			this.step_ = objectFriendList.eStep.Reset;
			break;
		case objectFriendList.eStep.Reset:
			if (!this.isDeleteListItem())
			{
				break;
			}
			this.setActiveFlag(true);
			this.selectButton_ = objectFriendList.eSelectButton.None;
			// SetupData fetches and sorts the list again, and Refresh makes ScrollControll refill
			// the rows. LoadInit then waits for UpdateWidgetRect once more.
			this.SetupData();
			this.scrollControll_.Refresh();
			this.step_ = objectFriendList.eStep.LoadInit;
			break;
		case objectFriendList.eStep.End:
			this.setActiveFlag(false);
			break;
		}
		// ScrollControll is updated every frame, whatever the current step.
		this.scrollControll_.Update();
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

	/// <summary>
	/// resourceIdContainer_ holds every texture id that SetupScrollItem requested, so all of them
	/// are released here.
	/// </summary>
	public override void release()
	{
		if (this.scrollControll_ != null)
		{
			this.scrollControll_.Release();
			this.scrollControll_ = null;
		}
		this.setActiveFlag(false);
		this.resourceIdContainer_.ReleaseResourceAll();
		base.release();
	}

	public override bool sendButtonMessage(InputReceiveParam pParam)
	{
		// Input is handled only in the Wait step. Id 9 is a list-row button and id 1 is a system
		// button.
		if (this.step_ == objectFriendList.eStep.Wait)
		{
			if (pParam.iId_ == 9)
			{
				switch ((objectFriendList.eButtonLocalId)pParam.iLocalId_)
				{
				case objectFriendList.eButtonLocalId.BackButton:
					this.selectButton_ = objectFriendList.eSelectButton.BackButton;
					GameManager.playSe(GameManager.eSeType.SeType_Cancel);
					break;
				case objectFriendList.eButtonLocalId.Item:
					this.selectButton_ = objectFriendList.eSelectButton.Item;
					// iUserValue_ is the friend index that SetupScrollItem stored with SetValue.
					this.selectItemIndex_ = pParam.iUserValue_;
					GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
					break;
				}
			}
			else if (pParam.iId_ == 1)
			{
				eButtonSystemLocalId iLocalId_ = (eButtonSystemLocalId)pParam.iLocalId_;
				if (iLocalId_ == eButtonSystemLocalId.Back)
				{
					this.selectButton_ = objectFriendList.eSelectButton.BackButton;
					GameManager.playSe(GameManager.eSeType.SeType_Cancel);
					// Returning true keeps the system back press from reaching the base handler;
					// list-row presses still fall through to it.
					return true;
				}
			}
		}
		return base.sendButtonMessage(pParam);
	}

	/// <summary>
	/// Close sets close_, which the Wait, Out and Detail steps check. IsClose reports whether End
	/// has been reached. OnTap is not limited to the Wait step; args[0] is the index registered
	/// through SetTapCallback.
	/// </summary>
	public override object messageCallback(object message, object[] args)
	{
		if (message is objectFriendList.eReceiveMessage && (objectFriendList.eReceiveMessage)message == objectFriendList.eReceiveMessage.EndFriendDetail)
		{
			this.selectButton_ = objectFriendList.eSelectButton.EndFriendDetail;
			return null;
		}
		if (message is screenFriend.eSendMessage)
		{
			switch ((screenFriend.eSendMessage)message)
			{
			case screenFriend.eSendMessage.Close:
				this.close_ = true;
				return null;
			case screenFriend.eSendMessage.IsClose:
				return this.step_ == objectFriendList.eStep.End;
			}
		}
		if (message is UnitIcon.eMessage && (UnitIcon.eMessage)message == UnitIcon.eMessage.OnTap)
		{
			this.selectButton_ = objectFriendList.eSelectButton.Item;
			this.selectItemIndex_ = (int)args[0];
			GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
			return null;
		}
		return base.messageCallback(message, args);
	}

	/// <summary>
	/// Activates entries 0 to 3 and their children, always keeps row template 4 inactive, and stops
	/// the plate animation.
	/// </summary>
	private void setActiveDefaultScreen(bool flag)
	{
		Utility.setActiveFlagGameObjectInChildren(this.getManageGameObject(0), flag);
		Utility.setActiveFlagGameObjectInChildren(this.getManageGameObject(1), flag);
		Utility.setActiveFlagGameObjectInChildren(this.getManageGameObject(2), flag);
		Utility.setActiveFlagGameObjectInChildren(this.getManageGameObject(3), flag);
		Utility.setActiveFlagGameObject(this.getManageGameObject(4), false);
		this.stopAnimation(objectFriendList.EUiObject.Plate);
	}

	private void playAnimation(objectFriendList.EUiObject eUiObject, string animationName)
	{
		this.getManageGameObject((int)eUiObject).animation.Play(animationName);
	}

	private bool isPlayingAnimation(objectFriendList.EUiObject eUiObject, string animationName)
	{
		return this.getManageGameObject((int)eUiObject).animation.IsPlaying(animationName);
	}

	private void stopAnimation(objectFriendList.EUiObject eUiObject)
	{
		this.getManageGameObject((int)eUiObject).animation.Stop();
	}

	private void createListItem()
	{
		this.scrollControll_.Setup(this);
	}

	private void deleteListItem()
	{
	}

	private bool isDeleteListItem()
	{
		return true;
	}

	/// <summary>
	/// Picks the largest whole unit elapsed since the login time. For example, 2 days 5 hours gives
	/// 2 Day, 3 hours 20 minutes gives 3 Hour, and 45 minutes gives 45 Minute. Days are capped at
	/// 999. A login time later than now gives a negative span, which falls through to 0 Minute.
	/// </summary>
	private void CnvLastLoginTime(long lastLoginTime, ref int retLastLoginTime, ref objectFriendList.eLastLoginTimeType lastLoginTimeType)
	{
		retLastLoginTime = 0;
		lastLoginTimeType = objectFriendList.eLastLoginTimeType.None;
		DateTime a = Utility.dateTimeFromUnixTimeStamp(lastLoginTime);
		TimeSpan timeSpan = DateTime.Now - a;
		if (timeSpan.Days >= 1)
		{
			retLastLoginTime = timeSpan.Days;
			retLastLoginTime = Math.Max(0, Math.Min(retLastLoginTime, 999));
			lastLoginTimeType = objectFriendList.eLastLoginTimeType.Day;
		}
		else if (timeSpan.Hours >= 1)
		{
			retLastLoginTime = Math.Max(0, timeSpan.Hours);
			lastLoginTimeType = objectFriendList.eLastLoginTimeType.Hour;
		}
		else
		{
			retLastLoginTime = Math.Max(0, timeSpan.Minutes);
			lastLoginTimeType = objectFriendList.eLastLoginTimeType.Minute;
		}
	}

	/// <summary>
	/// Moves the window and every row back to x 0, gathers the rows from last to first, and plays
	/// "In" on the objects that AddInAnimation returns. isEndAnimationListItem polls those same
	/// objects.
	/// </summary>
	private void playInAnimationListItem()
	{
		Vector3 localPosition = this.getManageGameObject(1).transform.localPosition;
		localPosition.x = 0f;
		this.getManageGameObject(1).transform.localPosition = localPosition;
		List<GameObject> list = new List<GameObject>(this.listItemList_.Count);
		for (int i = this.listItemList_.Count - 1; i >= 0; i--)
		{
			list.Add(this.listItemList_[i].button.getGameObject());
			localPosition = this.listItemList_[i].button.getGameObject().transform.localPosition;
			localPosition.x = 0f;
			this.listItemList_[i].button.getGameObject().transform.localPosition = localPosition;
		}
		this.animationObjects_ = screenQuest.AddInAnimation(list, this.getManageGameObject(3));
		for (int j = 0; j < this.animationObjects_.Count; j++)
		{
			this.animationObjects_[j].animation.Play("In");
		}
	}

	/// <summary>
	/// Gathers the rows from last to first in the same way and plays "Out" on the objects that
	/// AddOutAnimation returns.
	/// </summary>
	private void playOutAnimationListItem()
	{
		List<GameObject> list = new List<GameObject>(this.listItemList_.Count);
		for (int i = this.listItemList_.Count - 1; i >= 0; i--)
		{
			list.Add(this.listItemList_[i].button.getGameObject());
		}
		this.animationObjects_ = screenQuest.AddOutAnimation(list, this.getManageGameObject(3));
		for (int j = 0; j < this.animationObjects_.Count; j++)
		{
			this.animationObjects_[j].animation.Play("Out");
		}
	}

	private bool isEndAnimationListItem()
	{
		return screenQuest.IsEndAnimation(this.animationObjects_);
	}

	/// <summary>
	/// The new board number is the current list count, so boards are numbered 0, 1, 2 and so on.
	/// Each row is built from template 4 as list_item_N and initialized at once, so its manage
	/// objects exist for the steps below. The button value starts as the board number until
	/// SetupScrollItem replaces it with a friend index. All icons stay inactive until the row is
	/// filled.
	/// </summary>
	public int CreateScrollItem()
	{
		int count = this.listItemList_.Count;
		objectFriendList.ListItem listItem = new objectFriendList.ListItem();
		listItem.button = this.getManageObject(4, "list_item_" + count);
		this.initializeImmediate(this.addObject(listItem.button, listItem.button.getRootGameObject()));
		listItem.button.setupManageObjects(objectFriendList.szUiButtonObjectName);
		listItem.button.getManageGameObject(9).GetComponent<UIButtonMessage>().SetValue(count);
		listItem.unitIcon = new UnitIcon();
		listItem.unitIcon.parentObject = listItem.button.getManageGameObject(0);
		listItem.unitIcon.setScale(UnitIcon.sizeNormal);
		listItem.unitIcon.setDepthVal(100);
		listItem.unitIcon.SetAppend(DataList.eAppendType.None);
		this.initializeImmediate(this.addObject(listItem.unitIcon, string.Empty));
		listItem.unitIcon.setActiveFlag(false);
		for (int i = 0; i < listItem.itemIcon.Length; i++)
		{
			listItem.itemIcon[i] = new UnitIcon();
			// Equipment icon i is parented to row entry 1 + i. Its scale is the parent widget's
			// width when that widget exists, and the normal size otherwise.
			listItem.itemIcon[i].parentObject = listItem.button.getManageGameObject(1 + i);
			listItem.itemIcon[i].SetCategory(DataList.eCategory.Equip, false);
			listItem.itemIcon[i].SetUpperText(string.Empty);
			listItem.itemIcon[i].SetUnderText(string.Empty);
			UIWidget component = listItem.itemIcon[i].parentObject.GetComponent<UIWidget>();
			if (component == null)
			{
				listItem.itemIcon[i].setScale(UnitIcon.sizeNormal);
			}
			else
			{
				listItem.itemIcon[i].setScale(Vector3.one * (float)component.width);
			}
			listItem.itemIcon[i].setDepthVal(100);
			this.initializeImmediate(this.addObject(listItem.itemIcon[i], string.Empty));
			listItem.itemIcon[i].setActiveFlag(false);
		}
		this.listItemList_.Add(listItem);
		return count;
	}

	/// <summary>
	/// Fills a board with the data of friend index and places it at pos. The level is padded to
	/// three characters, so level 7 shows as "  7". The lock icon shows only for a favourite, and
	/// the title shows only when title_id is above 0.
	/// </summary>
	public void SetupScrollItem(int board, int index, Vector3 pos)
	{
		objectFriendList.ListItem listItem = this.listItemList_[board];
		MessageManager messageManager = SystemManager.getMessageManager();
		listItem.button.getGameObject().transform.localPosition = pos;
		listItem.button.getManageGameObject(9).GetComponent<UIButtonMessage>().SetValue(index);
		listItem.button.getManageGameObject(3).GetComponent<UILabel>().text = messageManager.getMessage(EResourceMessage.START_AUTO, 524) + this.friendList_[index].friend.lv.ToString().PadLeft(3);
		listItem.button.getManageGameObject(4).GetComponent<UILabel>().text = this.friendList_[index].friend.nickname;
		listItem.button.getManageGameObject(5).GetComponent<UILabel>().text = messageManager.getMessage(EResourceMessage.START_AUTO, 525);
		listItem.button.getManageGameObject(10).SetActive(this.friendList_[index].is_favorite != 0L);
		if (this.friendList_[index].friend.title_data.title_id > 0uL)
		{
			listItem.button.getManageGameObject(12).GetComponent<UILabel>().text = this.friendList_[index].friend.title_data.title_name;
			listItem.button.getManageGameObject(11).GetComponent<UITexture>().mainTexture = ResourceManager.getTexture(Common.GlobalWork.GetDegreeTitleIconResId(this.friendList_[index].friend.title_data.title_rank));
		}
		else
		{
			listItem.button.getManageGameObject(12).GetComponent<UILabel>().text = string.Empty;
			listItem.button.getManageGameObject(11).GetComponent<UITexture>().mainTexture = null;
		}
		int num = 0;
		objectFriendList.eLastLoginTimeType eLastLoginTimeType = objectFriendList.eLastLoginTimeType.None;
		this.CnvLastLoginTime(this.friendList_[index].last_login_time, ref num, ref eLastLoginTimeType);
		// The Minute case passes its number as a string, while the Hour and Day cases pass an int.
		// A None type would leave the label unchanged.
		switch (eLastLoginTimeType)
		{
		case objectFriendList.eLastLoginTimeType.Minute:
			listItem.button.getManageGameObject(6).GetComponent<UILabel>().text = messageManager.getFormatMessage(EResourceMessage.START_AUTO, 526, new object[]
			{
				num.ToString()
			});
			break;
		case objectFriendList.eLastLoginTimeType.Hour:
			listItem.button.getManageGameObject(6).GetComponent<UILabel>().text = messageManager.getFormatMessage(EResourceMessage.START_AUTO, 527, new object[]
			{
				num
			});
			break;
		case objectFriendList.eLastLoginTimeType.Day:
			listItem.button.getManageGameObject(6).GetComponent<UILabel>().text = messageManager.getFormatMessage(EResourceMessage.START_AUTO, 528, new object[]
			{
				num
			});
			break;
		}
		listItem.unitIcon.SetUnitData(this.friendList_[index].friend.leader_unit_data, string.Empty, string.Empty, true);
		string resourceSceneName = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_CharaUnitPng, this.friendList_[index].friend.leader_unit_data.image_no);
		// Every texture request is added to resourceIdContainer_ so that release can free it.
		listItem.unitIcon.SetTexture(this.resourceIdContainer_.Add(ResourceManager.requestLoadCache(resourceSceneName, EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE, false)));
		listItem.unitIcon.SetLongPressCallback(new object[]
		{
			screenMyPage.CreateInfoCharacterParam.Create(this.friendList_[index].friend.leader_unit_data, this.friendList_[index].friend.leader_unit_equip_list, false, true)
		});
		listItem.unitIcon.SetTapCallback(new object[]
		{
			index
		});
		listItem.unitIcon.SetBoost(this.friendList_[index].friend.leader_unit_data.unit_id);
		listItem.unitIcon.setActiveFlag(true);
		// With no equipment both slots are hidden; with one item only slot 0 is shown.
		if (this.friendList_[index].friend.leader_unit_equip_list.Length < 1)
		{
			listItem.button.getManageGameObject(7).GetComponent<UILabel>().text = string.Empty;
			listItem.itemIcon[0].setActiveFlag(false);
		}
		else
		{
			listItem.button.getManageGameObject(7).GetComponent<UILabel>().text = GameManager.getEquipName(this.friendList_[index].friend.leader_unit_equip_list[0]);
			resourceSceneName = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_EquipPng, this.friendList_[index].friend.leader_unit_equip_list[0].image_no);
			listItem.itemIcon[0].SetTexture(this.resourceIdContainer_.Add(ResourceManager.requestLoadCache(resourceSceneName, EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE, false)));
			listItem.itemIcon[0].SetRarity(this.friendList_[index].friend.leader_unit_equip_list[0].rarity);
			listItem.itemIcon[0].setActiveFlag(true);
		}
		if (this.friendList_[index].friend.leader_unit_equip_list.Length < 2)
		{
			listItem.button.getManageGameObject(8).GetComponent<UILabel>().text = string.Empty;
			listItem.itemIcon[1].setActiveFlag(false);
		}
		else
		{
			listItem.button.getManageGameObject(8).GetComponent<UILabel>().text = GameManager.getEquipName(this.friendList_[index].friend.leader_unit_equip_list[1]);
			resourceSceneName = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_EquipPng, this.friendList_[index].friend.leader_unit_equip_list[1].image_no);
			listItem.itemIcon[1].SetTexture(this.resourceIdContainer_.Add(ResourceManager.requestLoadCache(resourceSceneName, EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE, false)));
			listItem.itemIcon[1].SetRarity(this.friendList_[index].friend.leader_unit_equip_list[1].rarity);
			listItem.itemIcon[1].setActiveFlag(true);
		}
		listItem.button.setActiveFlag(true);
	}

	public void RefreshScrollItem(int board, int index, Vector3 pos)
	{
		this.UnsetScrollItem(board);
		this.SetupScrollItem(board, index, pos);
	}

	/// <summary>
	/// Only hides the row and its icons; the objects stay available so the board can be filled
	/// again.
	/// </summary>
	public void UnsetScrollItem(int board)
	{
		objectFriendList.ListItem listItem = this.listItemList_[board];
		listItem.button.setActiveFlag(false);
		listItem.unitIcon.setActiveFlag(false);
		for (int i = 0; i < listItem.itemIcon.Length; i++)
		{
			listItem.itemIcon[i].setActiveFlag(false);
		}
	}

	/// <summary>
	/// Each object is detached from its parent before requestDead. The slot is then nulled, and
	/// since CreateScrollItem numbers boards by list count, a released number is never handed out
	/// again.
	/// </summary>
	public void ReleaseScrollItem(int board)
	{
		objectFriendList.ListItem listItem = this.listItemList_[board];
		if (listItem.button.getGameObject() != null)
		{
			listItem.button.getGameObject().transform.parent = null;
		}
		listItem.button.requestDead();
		if (listItem.unitIcon.getGameObject() != null)
		{
			listItem.unitIcon.getGameObject().transform.parent = null;
		}
		listItem.unitIcon.requestDead();
		for (int i = 0; i < listItem.itemIcon.Length; i++)
		{
			if (listItem.itemIcon[i].getGameObject() != null)
			{
				listItem.itemIcon[i].getGameObject().transform.parent = null;
			}
			listItem.itemIcon[i].requestDead();
		}
		this.listItemList_[board] = null;
	}

	/// <summary>
	/// Acts only on the first call after SetUpFliendList. The rect grows by 10 at the top and the
	/// bottom, so a span from -300 to 0 becomes -310 to 10. It is then shifted by the grid's local
	/// position and applied to entry 6. Setting gridReposition_ lets the Load and InInit steps
	/// continue.
	/// </summary>
	public void UpdateWidgetRect(Rect widgetRect)
	{
		if (!this.gridReposition_)
		{
			widgetRect.yMax += 10f;
			widgetRect.yMin -= 10f;
			widgetRect.center += (Vector2)this.getManageGameObject(5).transform.localPosition;
			Utility.setWidgetRect(this.getManageGameObject(6), widgetRect);
			this.scrollView_.ResetPosition();
			this.setManageObjectVisible(9, true);
			this.scrollBar_.value = this.scrollValue_;
			this.gridReposition_ = true;
		}
	}
}
