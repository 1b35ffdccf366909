/*
 * Shows the player's pending friend requests, both those they sent and those they received, as a
 * scrolling list where each can be accepted, rejected or withdrawn, or opened in a detail view.
 * update drives a step machine. Load waits for the scroll layout, In plays entry animations, and
 * Wait takes input from sendButtonMessage and messageCallback. The Confirm steps show a yes/no
 * dialog, the Network steps send the request and pass the returned lists to the screen, and Out
 * and Reset rebuild the list. requestList_ is filled by getRequestList, and scrollControll_ is
 * handed this object so it works through the IScrollData members at the end. selectIndex_ is a row
 * index into requestList_ that the network and detail steps read.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class objectFriendApply : Base2DObject, ScrollControll<Int32>.IScrollData
{

	// ===========================================================
	// メンバ変数
	// ===========================================================
	private	eStep				step_ = eStep.Load;
	/// <summary>
	/// False on the first pass through a step and true on later frames. update clears it after
	/// every pass and sets it once the step stops changing, so each step's setup branch runs once
	/// per entry.
	/// </summary>
	private	bool				stepInit_ = false;
	/// <summary>
	/// Set by the input handlers. Wait reads it to pick the next step, and Out reads it again to
	/// pick where to go after the exit animation.
	/// </summary>
	private	eSelectButton		selectButton_ = eSelectButton.None;
	/// <summary>
	/// Row index into requestList_, taken from the value carried by the row's buttons or icon.
	/// </summary>
	private int					selectIndex_ = 0;
	/// <summary>
	/// Mediator of the most recently opened dialog. Each Confirm step and NetworkNG replace it,
	/// then poll resultFix and result.
	/// </summary>
	private CommonDialog.Mediator dialogMediator_ = null;
	/// <summary>
	/// Pending accept request. It is created on entry to ConsentNetwork and polled with isEnd on
	/// later frames.
	/// </summary>
	private	INetReqFriends_accept	netAccept_ = null;
	/// <summary>
	/// Shared by DeleteNetwork and CancelNetwork. They differ only in the RequestType they pass.
	/// </summary>
	private	INetReqFriends_rmRequest netRemove_ = null;
	/// <summary>
	/// Set by the screen's Close message. Wait, Detail and Out move toward End while it is true.
	/// </summary>
	private	bool				close_ = false;
	/// <summary>
	/// Holds resources loaded for this object. release frees all of them.
	/// </summary>
	private	ResourceIdContainer	resourceIdContainer_ = new ResourceIdContainer();
	/// <summary>
	/// Animation objects returned by screenQuest for the last in or out animation. isEndAnimation
	/// polls them.
	/// </summary>
	private	List<GameObject>	animationObjects_;
	/// <summary>
	/// Pooled row objects, indexed by the board number CreateScrollItem returns. Their count is set
	/// by the scroll controller, not by the size of requestList_.
	/// </summary>
	private	List<ListItem>		listItemList_;
	private	UIScrollView		scrollView_;
	/// <summary>
	/// Cleared by Setup and set by the first UpdateWidgetRect after it. Load stays put until it is
	/// true.
	/// </summary>
	private	bool				gridReposition_;
	/// <summary>
	/// Sent and received requests merged newest first. Rebuilt only by getRequestList.
	/// </summary>
	private	List<WaitFriendListItem>	requestList_;
	
	/// <summary>
	/// Message text chosen by a network step just before it moves to NetworkNG.
	/// </summary>
	private	string				ngString_ = null;

	/// <summary>
	/// Scroll bar value saved at the start of Out and restored in UpdateWidgetRect, so the scroll
	/// position survives a rebuild.
	/// </summary>
	private float scrollValue_;
	private UIScrollBar scrollBar_;
	/// <summary>
	/// Created in initialize and released and nulled in release.
	/// </summary>
	private ScrollControll<Int32> scrollControll_;

	// ===========================================================
	// キャッシュ
	// ===========================================================
	static private readonly string[] szUiObjectName = 
	{
		"apply_title_plate",
		"friend_apply_win",
		"apply_list_scroll_fre",
		"friend_apply_area",
		"a_list",
		"grid_apply_list",
		"atari_apply_list",
		"apply_assent",
		"apply_delete",
		"apply_cancel",
		"apply_list_scroll_fre",
	};

	// ===========================================================
	// Const定数
	// ===========================================================
	static private string		AnimationPlateIn = "UI_18_high_in";
	/// <summary>
	/// Clip names played on the Plate object. In and Out poll isPlayingAnimation with the same
	/// name.
	/// </summary>
	static private string		AnimationPlateOut = "UI_18_high_out";

	public override void initialize()
	{
		base.initialize();

		// Creates the list area widget (664 by 574 at 4, -34) when the prefab lacks it. This must
		// come before setupManageObjects so the name lookup finds it as ListArea.
		if (Utility.getGameObject(getGameObject(), "friend_apply_area") == null)
		{
			GameObject child = new GameObject("friend_apply_area");
			child.transform.parent = getGameObject().transform;
			child.layer = getGameObject().layer;
			child.transform.localPosition = new Vector3(4, -34, 0);
			child.transform.localScale = Vector3.one;
			child.transform.localRotation = Quaternion.identity;
			UIWidget child_widget = child.AddComponent<UIWidget>();
			child_widget.SetDimensions(664, 574);
		}

		// szUiObjectName must stay in EUiObject order, index 0 Plate through 10 ScrollBar. Scroll
		// and ScrollBar both look up apply_list_scroll_fre.
		setupManageObjects(szUiObjectName);
		
		this.scrollBar_ = this.getManageGameObject((int)EUiObject.ScrollBar).GetComponent<UIScrollBar>();

		setActiveFlag(true);
		// Moves the three action buttons under the row template unless they are already there, so
		// every row cloned from LisItem carries its own copies. UIDragScrollView lets a drag that
		// starts on a button still scroll the list.
		if (getManageGameObject((int)EUiObject.ButonConsent).transform.parent.gameObject != getManageGameObject((int)EUiObject.LisItem))
		{
			GameObject listItem = getManageGameObject((int)EUiObject.LisItem);
			
			getManageGameObject((int)EUiObject.ButonConsent).transform.parent = listItem.transform;
			Utility.getOrAddComponent<UIDragScrollView>(getManageGameObject((int)EUiObject.ButonConsent));
			
			getManageGameObject((int)EUiObject.ButonDelete).transform.parent = listItem.transform;
			Utility.getOrAddComponent<UIDragScrollView>(getManageGameObject((int)EUiObject.ButonDelete));
			
			getManageGameObject((int)EUiObject.ButonCancel).transform.parent = listItem.transform;
			Utility.getOrAddComponent<UIDragScrollView>(getManageGameObject((int)EUiObject.ButonCancel));
		}
		setActiveDefaultScreen();

		// Must exist before Setup, since the scroll controller creates rows into this list.
		listItemList_ = new List<ListItem>();
		
		scrollControll_ = new ScrollControll<Int32>();

		// データセットアップ
		selectButton_ = eSelectButton.None;
		stepInit_ = false;
		step_ = eStep.Load;
		
		// Moves the list area's left edge out to 1.5 times the maximum screen width. With a
		// maximum width of 640 the edge becomes -960.
		Rect rect = Utility.calcWidgetsRect(getManageGameObject((int)EUiObject.ListArea));
		rect.xMin = -SystemManager.getScreenWidthMax()*1.5f;
		Utility.setWidgetRect(getManageGameObject((int)EUiObject.ListArea), rect);

		// The template stays hidden; only the rows cloned from it are shown.
		setManageObjectVisible((int)EUiObject.LisItem, false);
		
		GameObject scroll = getManageGameObject((int)EUiObject.Window);
		scrollView_ = scroll.GetComponent<UIScrollView>();
		
		// UIGrid is disabled, so it does not lay out children. Row positions come from
		// SetupScrollItem and RefreshScrollItem, and the grid is read only for cellHeight and its
		// localPosition.
		getManageGameObject((int)EUiObject.Grid).GetComponent<UIGrid>().enabled = false;

		// Builds the list and parks the window off screen. The first update then waits in Load for
		// the layout.
		Setup();
	}

	public override void _initialize()
	{
		// Sends help message 541 to the screen before the base initialization runs.
		sendMessageScreen(screenMyPage.eReceiveMessage.HelpMessage, new object[]{
			SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 541)
		});
		
		base._initialize();
	}

	public override void update()
	{
		base.update();

		// The step switch reruns within one frame while a pass changes step_, so a new step's
		// setup branch runs on the same frame as the change. For example, a Consent tap turns Wait
		// into ConsentConfirm and the dialog opens on that frame.
		eStep prevStep;
		do
		{
		prevStep = step_;

		// ---------------------------------------------------------------
		// 状態別処理始め
		// ---------------------------------------------------------------
		switch (step_)
		{
		case eStep.Load:
			{
				// The setup branch does nothing. Later frames wait until UpdateWidgetRect has set
				// gridReposition_.
				if (!stepInit_)
				{
				}
				else if (gridReposition_)
				{
					step_ = eStep.In;
				}
			}
			break;
			
		case eStep.In:
			{
				if (!stepInit_)
				{
					{
						// Brings the window back to x 0 from the off-screen position Setup gave
						// it, and shows the plate before both animations start.
						Vector3 pos = getManageGameObject((int)EUiObject.Window).transform.localPosition;
						getManageGameObject((int)EUiObject.Window).transform.localPosition
							= new Vector3(0, pos.y, pos.z);
						
						setManageObjectVisible((int)EUiObject.Plate, true);
						
						playAnimation(EUiObject.Plate, AnimationPlateIn);
					}
					
					playInAnimation();
				}
				else
				{
					// Waits first for the plate clip, then for the row animations.
					if(isPlayingAnimation(EUiObject.Plate, AnimationPlateIn))
						break;
	
					if (isEndAnimation())
					{
						// Friend用ショートカットをフレンドのボタンに設定
						sendMessageScreen(screenMyPage.eReceiveMessage.SetOnceShortcutEnable, new object[]{screenMyPage.eShortcut.Friend});

						step_ = eStep.Wait;
					}
				}
			}
			break;

		case eStep.Wait:
			{
				if (!stepInit_)
				{
					// Clears the selection on entry, so only input received while waiting counts.
					selectButton_ = eSelectButton.None;
				}
				else
				{
					// close_ takes priority over any selection made on the same frame.
					if (close_)
					{
						step_ = eStep.Out;
						
					}
					else if (selectButton_ != eSelectButton.None)
					{
						switch (selectButton_)
						{
						// Back and Item both leave through Out, which branches on selectButton_
						// again after the exit animation.
						case eSelectButton.BackButton:	step_ = eStep.Out;						break;
						case eSelectButton.Item:		step_ = eStep.Out;						break;
						case eSelectButton.Consent:		step_ = eStep.ConsentConfirm;			break;
						case eSelectButton.Delete:		step_ = eStep.DeleteConfirm;			break;
						case eSelectButton.Cancel:		step_ = eStep.CancelConfirm;			break;
						}
					}
				}
			}
			break;

		case eStep.ConsentConfirm:
			{
				if (!stepInit_)
				{
					// 申請して、相手から申請を受け取っている人
					CommonDialog dialog = new CommonDialog();
					addObject(dialog);
					dialogMediator_ = dialog.getMediator();
					// The labels are passed NO then YES. Button 1 is colored red, and the back key
					// is routed to button 0.
					dialogMediator_.setupDialog(
						        CommonDialog.Small,
								getMessage(mypageMessage.ELabels.FRIEND_ACCEPT_CONFIRM),
						        false,
						        false,
						        getMessage(mypageMessage.ELabels.NO_BUTTON),
						        getMessage(mypageMessage.ELabels.YES_BUTTON));
					dialogMediator_.setButtonType(1, CommonDialog.ButtonType.ColorRed);
					dialogMediator_.setToneDown(true);
					dialogMediator_.setBackButton(0);					
				}
				else
				if (dialogMediator_.resultFix)
				{
					// A fixed result of 1 moves on to the network step; any other fixed result
					// returns to Wait.
					if (dialogMediator_.result == 1)
					{
						step_ = eStep.ConsentNetwork;
					}
					else
					{
						step_ = eStep.Wait;
					}
				}
			}
			break;
			
		case eStep.ConsentNetwork:
			{
				if (!stepInit_)
				{
					// Sends the player id of the selected row. The indicator stays visible until
					// the request reports isEnd.
					netAccept_ = new INetReqFriends_accept(requestList_[selectIndex_].waitFriend.player.player_id);
					GameManager.getScreenResident().getIndicator().setDisp(true);
				}
				else
				if (netAccept_.isEnd())
				{
					GameManager.getScreenResident().getIndicator().setDisp(false);

					// An error or cancel returns to Wait without touching the lists or the
					// selection.
					if (netAccept_.isError() || netAccept_.isCanceled())
					{
						step_ = eStep.Wait;
						break;
					}
					// Each list the server returned is forwarded to the screen. A null list is
					// skipped, so the screen keeps its previous copy.
					if (netAccept_._data.friendList != null)
					{
						sendMessageScreen(screenMyPage.eReceiveMessage.SetFriendList, new object[]{netAccept_._data.friendList});
					}
					if (netAccept_._data.friendApplyList != null)
					{
						sendMessageScreen(screenMyPage.eReceiveMessage.SetFriendApplyList, new object[]{netAccept_._data.friendApplyList});
					}
					if (netAccept_._data.friendReceiveList != null)
					{
						sendMessageScreen(screenMyPage.eReceiveMessage.SetFriendReceiveList, new object[]{netAccept_._data.friendReceiveList});
					}

					// Cleared so that Out falls to its default branch and rebuilds the list.
					selectButton_ = eSelectButton.None;
					
					switch (netAccept_._data.eResult)
					{
					// Any result not listed is handled like OK.
					default:
					case INetReqFriends_accept.RESULT.OK:
						step_ = eStep.Out;
						break;
					// Each rejection stores its own message, and NetworkNG then shows it in a
					// dialog.
					case INetReqFriends_accept.RESULT.NG_FULL_MINE:
						ngString_ = getMessage(mypageMessage.ELabels.FRIEND_ACCEPT_NG_FULL_MINE);
						step_ = eStep.NetworkNG;
						break;
					case INetReqFriends_accept.RESULT.NG_FULL_OTHER:
						ngString_ = getMessage(mypageMessage.ELabels.FRIEND_ACCEPT_NG_FULL_OTHER);
						step_ = eStep.NetworkNG;
						break;
					case INetReqFriends_accept.RESULT.NG_ABORT:
						ngString_ = getMessage(mypageMessage.ELabels.FRIEND_ACCEPT_NG_ABORT);
						step_ = eStep.NetworkNG;
						break;
					}
				}
			}
			break;

		case eStep.DeleteConfirm:
			{
				if (!stepInit_)
				{
					// 申請して、相手から申請を受け取っている人
					CommonDialog dialog = new CommonDialog();
					addObject(dialog);
					dialogMediator_ = dialog.getMediator();
					dialogMediator_.setupDialog(
						        CommonDialog.Small,
						        getMessage(mypageMessage.ELabels.FRIEND_RMREQ_DELETE_CONFIRM),
						        false,
						        false,
						        getMessage(mypageMessage.ELabels.NO_BUTTON),
						        getMessage(mypageMessage.ELabels.YES_BUTTON));
					dialogMediator_.setButtonType(1, CommonDialog.ButtonType.ColorRed);
					dialogMediator_.setToneDown(true);
					dialogMediator_.setBackButton(0);					
				}
				else
				if (dialogMediator_.resultFix)
				{
					if (dialogMediator_.result == 1)
					{
						step_ = eStep.DeleteNetwork;
					}
					else
					{
						step_ = eStep.Wait;
					}
				}
			}
			break;
			
		case eStep.DeleteNetwork:
			{
				if (!stepInit_)
				{
					// Delete removes a request this player received (RequestType.Receive).
					// CancelNetwork passes RequestType.Apply for a request this player sent.
					netRemove_ = new INetReqFriends_rmRequest(
						INetReqFriends_rmRequest.RequestType.Receive,
						requestList_[selectIndex_].waitFriend.player.player_id);
					GameManager.getScreenResident().getIndicator().setDisp(true);
				}
				else
				if (netRemove_.isEnd())
				{
					GameManager.getScreenResident().getIndicator().setDisp(false);

					if (netRemove_.isError() || netRemove_.isCanceled())
					{
						step_ = eStep.Wait;
						break;
					}
					
					if (netRemove_._data.friendList != null)
					{
						sendMessageScreen(screenMyPage.eReceiveMessage.SetFriendList, new object[]{netRemove_._data.friendList});
					}
					if (netRemove_._data.friendApplyList != null)
					{
						sendMessageScreen(screenMyPage.eReceiveMessage.SetFriendApplyList, new object[]{netRemove_._data.friendApplyList});
					}
					if (netRemove_._data.friendReceiveList != null)
					{
						sendMessageScreen(screenMyPage.eReceiveMessage.SetFriendReceiveList, new object[]{netRemove_._data.friendReceiveList});
					}
					
					// selectButton_ still holds Delete here, which Out's default branch also sends
					// to Reset.
					switch (netRemove_._data.eResult)
					{
					default:
					case INetReqFriends_rmRequest.RESULT.OK:
						step_ = eStep.Out;
						break;
					case INetReqFriends_rmRequest.RESULT.NG_APPROVED:
						ngString_ = getMessage(mypageMessage.ELabels.FRIEND_RMREQ_NG_APPROVED);
						step_ = eStep.NetworkNG;
						break;
					}
				}
			}
			break;
			
		case eStep.CancelConfirm:
			{
				if (!stepInit_)
				{
					// 申請して、相手から申請を受け取っている人
					CommonDialog dialog = new CommonDialog();
					addObject(dialog);
					dialogMediator_ = dialog.getMediator();
					dialogMediator_.setupDialog(
						        CommonDialog.Small,
						        getMessage(mypageMessage.ELabels.FRIEND_RMREQ_CANCEL_CONFIRM),
						        false,
						        false,
						        getMessage(mypageMessage.ELabels.NO_BUTTON),
						        getMessage(mypageMessage.ELabels.YES_BUTTON));
					dialogMediator_.setButtonType(1, CommonDialog.ButtonType.ColorRed);
					dialogMediator_.setToneDown(true);
					dialogMediator_.setBackButton(0);
				}
				else
				if (dialogMediator_.resultFix)
				{
					// Result 1 moves on to CancelNetwork; anything else returns to Wait.
					if (dialogMediator_.result == 1)
					{
						step_ = eStep.CancelNetwork;
					}
					else
					{
						step_ = eStep.Wait;
					}
				}
			}
			break;
			
		case eStep.CancelNetwork:
			{
				if (!stepInit_)
				{
					// Withdraws the selected request that this player sent.
					netRemove_ = new INetReqFriends_rmRequest(
						INetReqFriends_rmRequest.RequestType.Apply,
						requestList_[selectIndex_].waitFriend.player.player_id);
					GameManager.getScreenResident().getIndicator().setDisp(true);
				}
				else
				if (netRemove_.isEnd())
				{
					GameManager.getScreenResident().getIndicator().setDisp(false);

					if (netRemove_.isError() || netRemove_.isCanceled())
					{
						step_ = eStep.Wait;
						break;
					}
					if (netRemove_._data.friendList != null)
					{
						sendMessageScreen(screenMyPage.eReceiveMessage.SetFriendList, new object[]{netRemove_._data.friendList});
					}
					if (netRemove_._data.friendApplyList != null)
					{
						sendMessageScreen(screenMyPage.eReceiveMessage.SetFriendApplyList, new object[]{netRemove_._data.friendApplyList});
					}
					if (netRemove_._data.friendReceiveList != null)
					{
						sendMessageScreen(screenMyPage.eReceiveMessage.SetFriendReceiveList, new object[]{netRemove_._data.friendReceiveList});
					}
					
					switch (netRemove_._data.eResult)
					{
					default:
					case INetReqFriends_rmRequest.RESULT.OK:
						step_ = eStep.Out;
						break;
					case INetReqFriends_rmRequest.RESULT.NG_APPROVED:
						ngString_ = getMessage(mypageMessage.ELabels.FRIEND_RMREQ_NG_APPROVED);
						step_ = eStep.NetworkNG;
						break;
					}
				}
			}
			break;

		case eStep.NetworkNG:
			{
				if ( !stepInit_)
				{
					// A single OK dialog showing ngString_. Any fixed result returns to Wait with
					// no Reset, so requestList_ is not rebuilt.
					CommonDialog dialog = new CommonDialog();
					addObject(dialog);
					dialogMediator_ = dialog.getMediator();
					dialogMediator_.setupDialog(
						        CommonDialog.Small,
						        ngString_,
						        false,
						        false,
						        getMessage(mypageMessage.ELabels.OK_BUTTON));
					dialogMediator_.setButtonType(0, CommonDialog.ButtonType.ColorRed);
					dialogMediator_.setToneDown(true);
					dialogMediator_.setBackButton(0);
				}
				else
				if (dialogMediator_.resultFix)
				{
					step_ = eStep.Wait;
				}
			}
			break;
			
		case eStep.Detail:
			{
				if (!stepInit_)
				{
					// Hides this object and asks the detail object to open for the selected
					// player.
					setActiveFlag(false);
					sendMessageScreen(objectFriendDetail.eReceiveMessage.OpenRequest, new object[]{requestList_[selectIndex_].waitFriend.player.player_id});
				}
				else
				{
					// Later frames end at once on close_; otherwise they poll the detail object's
					// IsClose reply, show this object again and rebuild through Reset.
					if (close_ == true)
					{
						step_ = eStep.End;
					}
					else
					if (Utility.typeConvert<bool>(sendMessageScreen(objectFriendDetail.eReceiveMessage.IsClose), true) == true)
					{
						setActiveFlag(true);
						step_ = eStep.Reset;
					}
				}
			}
			break;
			
		case eStep.Out:
			{
				if (!stepInit_)
				{
					// Saves the scroll position before the list is rebuilt, so UpdateWidgetRect
					// can restore it.
					scrollValue_ = scrollBar_.value;
					playAnimation(EUiObject.Plate, AnimationPlateOut);

					playOutAnimation();
				}
				else
				{
					if(isPlayingAnimation(EUiObject.Plate, AnimationPlateOut))
						break;

					if (isEndAnimation())
					{
						// After all animations end, the scroll bar is hidden. UpdateWidgetRect
						// shows it again after the next layout.
						setManageObjectVisible((int)EUiObject.ScrollBar, false);
						
						if (close_ == true)
						{
							step_ = eStep.End;
						}
						else
						{
							// Back asks the friend screen to switch to its top category and ends.
							// Item opens the detail view. Every other value, including the None
							// left after an accept, rebuilds the list.
							switch (selectButton_)
							{
							case eSelectButton.BackButton:
								sendMessageScreen(screenFriend.eReceiveMessage.ChangeCategory, new object[]{screenFriend.eCategory.Top});
								step_ = eStep.End;
								break;
							case eSelectButton.Item:
								step_ = eStep.Detail;
								break;

							default:
								step_ = eStep.Reset;
								break;
							}
						}
					}
				}
			}
			break;

		case eStep.Reset:
			{
				if (!stepInit_)
				{
					// deleteListItem does nothing and isDeleteListItem returns true, so the
					// rebuild runs on the frame after entry.
					deleteListItem();
				}
				else
				{
					if (!isDeleteListItem())
						break;
						
					// Setup reloads requestList_ and clears gridReposition_, and Refresh lays the
					// rows out again. Each pooled row's x is then set back to 0 before Load waits
					// for layout.
					Setup();
					scrollControll_.Refresh();

					// 位置の補正
					foreach (ListItem listItem in listItemList_)
					{
						Vector3 pos = listItem.button.getGameObject().transform.localPosition;
						pos.x = 0;
						listItem.button.getGameObject().transform.localPosition = pos;
					}
					
					step_ = eStep.Load;
				}
			}
			break;
			
		case eStep.End:
			{
				if (!stepInit_) {
					// Hides this object once. From here IsClose reports true.
					setActiveFlag(false);
				} else {
				
				}
			}
			break;
		}
		
		stepInit_ = false;
		
		// ---------------------------------------------------------------
		// 状態別処理終わり
		// ---------------------------------------------------------------
		} while (prevStep != step_);
		// Later frames of the settled step run its else branch.
		stepInit_ = true;
		// The scroll controller is updated once per frame, after the step has settled.
		scrollControll_.Update();
	}

	public override void release()
	{
		// The controller is released and nulled first, so a second release skips it. Loaded
		// textures are freed before the base release.
		if (scrollControll_ != null)
		{
			scrollControll_.Release();
			scrollControll_ = null;
		}

		setActiveFlag(false);
		resourceIdContainer_.ReleaseResourceAll();
		base.release();
	}

	public override bool sendButtonMessage(InputReceiveParam pParam)
	{
		// Input is accepted only in Wait, and the selection is acted on at the next update. The
		// system back key returns true at once, while other handled presses still go to the base
		// handler.
		if (step_ == eStep.Wait)
		{
			if (pParam.iId_ == (int)eButtonUniqueId.System)
			{
				switch ((eButtonSystemLocalId)pParam.iLocalId_)
				{
				case eButtonSystemLocalId.Back:
					selectButton_ = eSelectButton.BackButton;
					GameManager.playSe(GameManager.eSeType.SeType_Cancel);
					return true;
				}
			}
			else
			if (pParam.iId_ == (int)eButtonUniqueId.Friend)
			{
				switch ((eButtonLocalId)pParam.iLocalId_)
				{
				case eButtonLocalId.BackButton:
					selectButton_ = eSelectButton.BackButton;
					GameManager.playSe(GameManager.eSeType.SeType_Cancel);
					break;

				case eButtonLocalId.Item:
					// iUserValue_ is the row index each row stores on its buttons through SetValue
					// in its Setup.
					selectIndex_ = pParam.iUserValue_;
					selectButton_ = eSelectButton.Item;
					GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
					break;

				case eButtonLocalId.Consent:
					selectIndex_ = (int)pParam.iUserValue_;
					selectButton_ = eSelectButton.Consent;
					GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
					break;

				case eButtonLocalId.Delete:
					selectIndex_ = (int)pParam.iUserValue_;
					selectButton_ = eSelectButton.Delete;
					GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
					break;

				case eButtonLocalId.Cancel:
					selectIndex_ = (int)pParam.iUserValue_;
					selectButton_ = eSelectButton.Cancel;
					GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
					break;
				}
			}
		}

		return base.sendButtonMessage(pParam);
	}

	public override object messageCallback(object message, object[] args)
	{
		if (message is screenFriend.eSendMessage)
		{
			switch ((screenFriend.eSendMessage)message)
			{
			case screenFriend.eSendMessage.Close:
				// Only records the request. The step machine acts on it in Wait, Detail or Out.
				close_ = true;
				return null;
			case screenFriend.eSendMessage.IsClose:
				// True only once the step machine has reached End.
				return (step_ == eStep.End);
			}
		}
		
		if (message is UnitIcon.eMessage)
		{
			switch ((UnitIcon.eMessage)message)
			{
			case UnitIcon.eMessage.OnTap:	// タップ
				// args[0] is read as the row index, matching the value each row passes to
				// SetTapCallback. This path does not check step_, but Wait clears selectButton_ on
				// entry.
				selectButton_ = eSelectButton.Item;
				selectIndex_ = (int)args[0];
				GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
				return null;
			}
		}

		return base.messageCallback(message, args);
	}

	// 表示を初期化
	private void setActiveDefaultScreen()
	{
		// Hides the title plate and stops any clip on it, so In starts from a hidden plate.
		setManageObjectVisible((int)EUiObject.Plate, false);
		stopAnimation(EUiObject.Plate);
	}
	
	// ===========================================================
	// アニメーション処理
	// ===========================================================
	// アニメーションの再生
	private void playAnimation(EUiObject eUiObject, string animationName)
	{
		getManageGameObject((int)eUiObject).animation.Play(animationName);
	}

	// アニメーションの再生中チェック
	private bool isPlayingAnimation(EUiObject eUiObject, string animationName)
	{
		return getManageGameObject((int)eUiObject).animation.IsPlaying(animationName);
	}

	// アニメーションを停止
	private void stopAnimation(EUiObject eUiObject)
	{
		getManageGameObject((int)eUiObject).animation.Stop();
	}

	// イン演出を再生
	private void playInAnimation()
	{
		// Rows are handed over last to first. screenQuest builds animation objects relative to
		// ListArea, and each one plays clip In.
		List<GameObject> objects = new List<GameObject>(listItemList_.Count);
		for (int i = listItemList_.Count-1; i >= 0; --i)
			objects.Add(listItemList_[i].button.getGameObject());

		animationObjects_ = screenQuest.AddInAnimation(objects, getManageGameObject((int)EUiObject.ListArea));
		
		for (int i = 0; i < animationObjects_.Count; ++i)
		{
			animationObjects_[i].animation.Play("In");
		}
	}

	// アウト演出を再生
	private void playOutAnimation()
	{
		// Same as playInAnimation with the Out clip. Its result replaces animationObjects_, so
		// isEndAnimation then polls the out animation.
		List<GameObject> objects = new List<GameObject>(listItemList_.Count);
		for (int i = listItemList_.Count-1; i >= 0; --i)
			objects.Add(listItemList_[i].button.getGameObject());
		
		animationObjects_ = screenQuest.AddOutAnimation(objects, getManageGameObject((int)EUiObject.ListArea));
		
		for (int i = 0; i < animationObjects_.Count; ++i)
		{
			animationObjects_[i].animation.Play("Out");
		}
	}

	// 演出が終わっているか
	private bool isEndAnimation()
	{
		// Delegates the check to screenQuest for the objects from the last in or out animation.
		if (!screenQuest.IsEndAnimation(animationObjects_))
			return false;

		return true;
	}

	// メッセージ取得
	static private string getMessage(mypageMessage.ELabels label,
							 		 params object[] args)
	{
		// Looks the label up in the START_AUTO message set and formats it with args.
		MessageManager messageManager = SystemManager.getMessageManager();
		return messageManager.getFormatMessage(EResourceMessage.START_AUTO, (int)label, args);
	}

	// メッセージ取得
	static private string getMessage(systemMessage.ELabels label,
							 		 params object[] args)
	{
		// Same as the overload above, but system labels come from the SYSTEM message set.
		MessageManager messageManager = SystemManager.getMessageManager();
		return messageManager.getFormatMessage(EResourceMessage.SYSTEM, (int)label, args);
	}

	private enum eButtonLocalId
	{
		/// <summary>
		/// Local ids matched against iLocalId_ when the unique id is Friend.
		/// </summary>
		BackButton = 10,
		
		Item = 18,
		
		Consent = 13,
		Delete = 14,
		Cancel = 15,
	}
	
	private enum eSelectButton
	{
		/// <summary>
		/// None means no pending selection; Wait moves on only for the other values.
		/// </summary>
		None = 0,
		
		BackButton,
		Item,

		Consent,
		Delete,
		Cancel,
	}

   	private enum eStep
   	{
		/// <summary>
		/// Steps that need a network round trip or a dialog are split into a Confirm and a Network
		/// or NG step, each with a setup branch and a polling branch.
		/// </summary>
		Load = 0,

		In,
		Wait,
		Out,
		
		ConsentConfirm,
		ConsentNetwork,
		DeleteConfirm,
		DeleteNetwork,
		CancelConfirm,
		CancelNetwork,

		NetworkNG,
		
 		Detail,
		Reset,

		End,
	}
	
	// ボタン
	private enum EUiObject
	{
		/// <summary>
		/// Indices into szUiObjectName. Max equals the name count, 11.
		/// </summary>
		Plate = 0,
		Window,
		Scroll,
		ListArea,
		LisItem,
		Grid,
		Atari,
		ButonConsent,
		ButonDelete,
		ButonCancel,
		ScrollBar,
		Max,
	};
	
	private void getRequestList()
	{
		// Both lists are fetched from the screen on every rebuild.
		List<INetReqMypages_getAsyncMypageData.SWaitFriendApply> applyList = sendMessageScreen(screenMyPage.eReceiveMessage.GetFriendApplyList) as List<INetReqMypages_getAsyncMypageData.SWaitFriendApply>;
		List<INetReqMypages_getAsyncMypageData.SWaitFriendReceive> receiveList = sendMessageScreen(screenMyPage.eReceiveMessage.GetFriendReceiveList) as List<INetReqMypages_getAsyncMypageData.SWaitFriendReceive>;
		
		// マイページのお友達申請受信数を取得している
		// 自分が相手に申請している数は不要
		sendMessageScreen(screenMyPage.eReceiveMessage.SetSyncFriendCount, new object[]{receiveList.Count});
		// ショートカットにお友達申請受信数を設定
		sendMessageScreen(screenMyPage.eReceiveMessage.SetShortcutNumber, new object[]{screenMyPage.eShortcut.Friend, receiveList.Count});

		// Capacity covers both lists. Sent requests are inserted first, then received ones.
		requestList_ = new List<WaitFriendListItem>(applyList.Count + receiveList.Count);
		
		foreach (INetReqMypages_getAsyncMypageData.SWaitFriend waitFriend in applyList)
		{
			int i;
			// Finds the first existing entry whose date is not newer and inserts before it,
			// keeping the list newest first. Inserting 200 into dates 300, 100 stops at index 1
			// and gives 300, 200, 100.
			for (i = 0; i < requestList_.Count; ++i)
			{
				if (requestList_[i].waitFriend.request_date <= waitFriend.request_date)
					break;
			}
			
			WaitFriendListItem newItem = new WaitFriendListItem();
			newItem.waitFriend = waitFriend;
			// apply marks a request this player sent; rows use it to choose which buttons to show.
			newItem.apply = true;
			requestList_.Insert(i, newItem);
		}

		foreach (INetReqMypages_getAsyncMypageData.SWaitFriend waitFriend in receiveList)
		{
			int i;
			// On equal dates the new entry goes before existing ones, so a received request sorts
			// ahead of a sent request with the same timestamp.
			for (i = 0; i < requestList_.Count; ++i)
			{
				if (requestList_[i].waitFriend.request_date <= waitFriend.request_date)
					break;
			}
			
			WaitFriendListItem newItem = new WaitFriendListItem();
			newItem.waitFriend = waitFriend;
			newItem.apply = false;
			requestList_.Insert(i, newItem);
		}
	}

	// セットアップ
	private void Setup()
	{
		// Cleared so that the next UpdateWidgetRect lays out again and Load waits for it.
		gridReposition_ = false;
		createListItem();
		
		// リストは画面外に移動
		{
			// Parks the window one maximum screen width to the left. In returns it to x 0.
			Vector3 pos = getManageGameObject((int)EUiObject.Window).transform.localPosition;
			getManageGameObject((int)EUiObject.Window).transform.localPosition
				= new Vector3(-SystemManager.getScreenWidthMax(), pos.y, pos.z);
		}
	}

	// リストアイテム削除
	private void deleteListItem()
	{
	}

	// リストアイテム削除完了を監視
	private bool isDeleteListItem()
	{
		return true;
	}

	// リストアイテムを作成
	private void createListItem()
	{
		// Rebuilds requestList_ before the controller is set up, since scrollItemCount reads its
		// size.
		getRequestList();

		scrollControll_.Setup(this);
	}

	private class ListItem
	{
		/// <summary>
		/// The row object; the wrapper only holds this reference.
		/// </summary>
		public objectFriendApplyListItem button;
	}

	private class objectFriendApplyListItem : Base2DObject
	{
		private enum EUiObject
		{
			/// <summary>
			/// Indices into this row's own szUiObjectName, in the same order.
			/// </summary>
			ButonConsent = 0,
			ButonDelete,
			ButonCancel,
			ApplyText,
			ReceiveText,
			IconPos,
			LevelText,
			NameText,
			DateText,
			DegreeIcon,
			DegreeText,
			Max,
		};

		private uint textureResId_;
		
		private UnitIcon		icon_;
		
		static private readonly string[] szUiObjectName = 
		{
			"apply_assent",
			"apply_delete",
			"apply_cancel",
			"apply_call_text",
			"ok_wait_text",
			"leader_icon_03",
			"level_text_03",
			"name_text_03",
			"apply_date_text2",
			"degree_icon",
			"degree_text",
		};

		private ResourceIdContainer resourceIdContainer_ = new ResourceIdContainer();

		private UIButtonMessage[] buttonMessages_;
		
		public override void initialize()
		{
			base.initialize();
			
			setupManageObjects(szUiObjectName);
			
			// Passing true also collects inactive buttons, so hidden buttons still get the row
			// index.
			buttonMessages_ = this.getGameObject().GetComponentsInChildren<UIButtonMessage>(true);
			icon_ = new UnitIcon();
			// The leader icon is attached at IconPos and initialized immediately, so it exists
			// before the first Setup.
			icon_.parentObject = getManageGameObject((int)EUiObject.IconPos);
			icon_.setScale( UnitIcon.sizeNormal );
			icon_.setDepthVal(11);
			icon_.SetAppend( DataList.eAppendType.None );
			this.initializeImmediate(this.addObject(icon_));
		}
		
		// セットアップ
		public void Setup(WaitFriendListItem itemData, int index)
		{
			// Sent requests show only Cancel and the sent text. Received requests show Consent,
			// Delete and the received text.
			if (itemData.apply)
			{
				setManageObjectVisible((int)EUiObject.ButonConsent, false);
				setManageObjectVisible((int)EUiObject.ButonDelete, false);
				setManageObjectVisible((int)EUiObject.ButonCancel, true);
				setManageObjectVisible((int)EUiObject.ApplyText, true);
				setManageObjectVisible((int)EUiObject.ReceiveText, false);
			}
			else
			{
				setManageObjectVisible((int)EUiObject.ButonConsent, true);
				setManageObjectVisible((int)EUiObject.ButonDelete, true);
				setManageObjectVisible((int)EUiObject.ButonCancel, false);
				setManageObjectVisible((int)EUiObject.ApplyText, false);
				setManageObjectVisible((int)EUiObject.ReceiveText, true);
			}
			
			setText(EUiObject.LevelText, mypageMessage.ELabels.LV, itemData.waitFriend.player.lv);
			setText(EUiObject.NameText, itemData.waitFriend.player.nickname);
			// request_date is a Unix timestamp, formatted with the localized date format string.
			System.DateTime dateTime = Utility.dateTimeFromUnixTimeStamp(itemData.waitFriend.request_date);
			setText(EUiObject.DateText, dateTime.ToString(getMessage(mypageMessage.ELabels.DATETIME_STRING_FORMAT)));

			// A title_id of 0 or below means no title; then the text is emptied and the icon
			// texture cleared.
			if (itemData.waitFriend.title_data.title_id > 0)
			{
				setText(EUiObject.DegreeText, itemData.waitFriend.title_data.title_name);
				getManageGameObject((int)EUiObject.DegreeIcon).GetComponent<UITexture>().mainTexture = 
					ResourceManager.getTexture(Common.GlobalWork.GetDegreeTitleIconResId(itemData.waitFriend.title_data.title_rank));
			}
			else
			{
				setText(EUiObject.DegreeText, string.Empty);
				getManageGameObject((int)EUiObject.DegreeIcon).GetComponent<UITexture>().mainTexture = null;
			}
			
			// The texture load is added to this row's container on each Setup. All of them are
			// freed when the row is released.
			icon_.SetUnitData(itemData.waitFriend.player.leader_unit_data, string.Empty, string.Empty, true);
			string name = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_CharaUnitPng, itemData.waitFriend.player.leader_unit_data.image_no);
			icon_.SetTexture(resourceIdContainer_.Add(ResourceManager.requestLoadCache(name, EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE, false)));
			icon_.SetLongPressCallback(new object[]{screenMyPage.CreateInfoCharacterParam.Create (itemData.waitFriend.player.leader_unit_data, itemData.waitFriend.player.leader_unit_equip_list, false, true)} );
			// The tap callback carries the row index that messageCallback reads as args[0].
			icon_.SetTapCallback( new object[]{ index } );
			icon_.SetBoost( itemData.waitFriend.player.leader_unit_data.unit_id );

			foreach (UIButtonMessage button in buttonMessages_)
			{
				// Every button gets the row index, which sendButtonMessage reads back as
				// iUserValue_.
				button.SetValue(index);
			}
		}

		public override void release()
		{
			// Frees textures loaded by this row before the base release.
			resourceIdContainer_.ReleaseResourceAll();
			base.release ();
		}

		private void setText(EUiObject obj, mypageMessage.ELabels label, params object[] args)
		{
			// Same lookup as setText with system labels, but for mypage labels.
			getManageGameObject((int)obj).GetComponent<UILabel>().text = getMessage(label, args);
		}
		
		private void setText(EUiObject obj, systemMessage.ELabels label, params object[] args)
		{
			getManageGameObject((int)obj).GetComponent<UILabel>().text = getMessage(label, args);
		}
		
		private void setText(EUiObject obj, object text)
		{
			// Any value is shown through ToString, for example a name or a preformatted date.
			getManageGameObject((int)obj).GetComponent<UILabel>().text = text.ToString();
		}
	}

	private class WaitFriendListItem
	{
		/// <summary>
		/// One request from either screen list. apply says which list it came from.
		/// </summary>
		public INetReqMypages_getAsyncMypageData.SWaitFriend waitFriend;
		public bool apply;
	}

	//===========================================
	//接口
	//===========================================
	// 複製元スクロールオブジェクト(Widgetが有効のもの)
	public GameObject scrollItemBase
	{
		// The hidden row template that CreateScrollItem clones.
		get { return getManageGameObject((int)EUiObject.LisItem); }
	}
	
	// Widgetに基づいた可視領域(Widgetが有効のもの)
	public UIWidget scrollVisibleWidget
	{
		// The list area widget created or found in initialize.
		get { return getManageGameObject((int)EUiObject.ListArea).GetComponent<UIWidget>(); }
	}
	
	// スクロール対象数を取得する
	public int scrollItemCount { get { return requestList_.Count; } }
	
	// 1つのアイテムのサイズを取得する(縦横共に同じサイズであるものとする)
	public float scrollCellHeight { get { return getManageGameObject((int)EUiObject.Grid).GetComponent<UIGrid>().cellHeight; } }
	
	// ----------------------------
	// 生成・破棄・情報更新
	// ----------------------------
	// スクロールアイテムを生成する
	public int CreateScrollItem()
	{
		// The board number is the pool size before the add, so boards are numbered 0, 1, 2 in
		// creation order and double as indices into listItemList_.
		int board = listItemList_.Count;
		ListItem newItem = new ListItem();
		newItem.button = this.getManageObject((int)EUiObject.LisItem, "list_item_" + board, new objectFriendApplyListItem()) as objectFriendApplyListItem;
		this.initializeImmediate(this.addObject(newItem.button, newItem.button.getRootGameObject()));
		listItemList_.Add( newItem );
		
		// New rows start hidden until SetupScrollItem fills and activates them.
		newItem.button.setActiveFlag(false);
		return board;
	}
	
	public void SetupScrollItem(int board, int index, Vector3 pos)
	{
		// Fills pooled row board with request index, places it at pos and activates it.
		ListItem listItem = listItemList_[board];
		listItem.button.Setup(requestList_[index], index);
		listItem.button.getGameObject().transform.localPosition = pos;
		listItem.button.setActiveFlag(true);
	}
	
	// スクロールで積まれるアイテム一つの更新を行う
	public void RefreshScrollItem(int board, int index, Vector3 pos)
	{
		// Same as SetupScrollItem but leaves the active state unchanged.
		ListItem listItem = listItemList_[board];
		listItem.button.Setup(requestList_[index], index);
		listItem.button.getGameObject().transform.localPosition = pos;
	}
	
	// 非表示する
	public void UnsetScrollItem(int board)
	{
		// Hides the row without destroying it, so it can be reused.
		ListItem listItem = listItemList_[board];
		listItem.button.setActiveFlag(false);
	}
	
	// 破棄する
	public void ReleaseScrollItem(int board)
	{
		ListItem listItem = listItemList_[board];
		// Detaches the row before asking for its removal. The entry stays in listItemList_.
		if (listItem.button.getGameObject() != null)
			listItem.button.getGameObject().transform.parent = null;
		listItem.button.requestDead();
	}
	
	// 可視領域のWidgetの位置を設定する
	public void UpdateWidgetRect(Rect widgetRect)
	{
		// Runs once per Setup. The rect is padded by 10 on top and bottom and shifted by the grid
		// offset. With yMin -200, yMax 200 and the grid at y 50, the Atari rect spans -160 to 260.
		// It then resets the view, shows the bar, restores scrollValue_ and lets Load continue.
		if (gridReposition_ == false)
		{
			// 半分見切れてしまうので、常に位置決めが終わった段階で少し広めに当たりを取る
			widgetRect.yMax += 10;
			widgetRect.yMin -= 10;
			
			// UIDraggableCameraで届かないので、自身でオフセットを考慮する
			widgetRect.center += (Vector2)getManageGameObject((int)EUiObject.Grid).transform.localPosition;
			Utility.setWidgetRect(getManageGameObject((int)EUiObject.Atari), widgetRect);
			
			scrollView_.ResetPosition();
			setManageObjectVisible((int)EUiObject.ScrollBar, true);

			scrollBar_.value = scrollValue_;

			// 一度決めればいいので、フラグでチェック
			gridReposition_ = true;
		}
	}
}
