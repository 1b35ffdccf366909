/*
 * Shows the footprint comments left on a player's profile as a scrollable list of cards with unit
 * icons, and lets the viewer delete a comment after a confirmation dialog. The parent calls
 * UpdatePhase once per frame through UpdatePhase messages. The In phase walks inStep_ (fetch, then
 * intro animation), and the Wait phase walks step_ (input, confirm, delete request, failure
 * dialog). Fetched or updated lists are sent to the parent as ChangeFootprints, and the cards are
 * rebuilt by SetupComment when a ChangeFootprints message carrying a list reaches messageCallback.
 * Button presses only record selectButton_ and deleteCommentId_, which the Wait step acts on in a
 * later frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class objectProfileFootprints : Base2DObject
{
	/// <summary>
	/// Vertical gap in local units between consecutive comment cards; it is not applied above the
	/// first card.
	/// </summary>
	private		const		float		WINDOW_SPACE = 40f;

	private		struct		AnimTable
	{
		public	string		inAnim;
		public	string		outAnim;
	}

	/// <summary>
	/// Values index szUiObjectName through setupManageObjects, so the two must stay in the same
	/// order; Max has no name entry.
	/// </summary>
	private		enum		EUiObject
	{
		chara_title02,
		UI_32_footprint_book,
		commentA,
		commentB,
		footprint_Scroll,
		comment_parent,
		Max,
	}

	/// <summary>
	/// Sub-steps of the In phase; each Init step does one-time work and advances on the same call.
	/// </summary>
	private		enum		InStep
	{
		NetInit,
		Net,
		AnimInit,
		Anim,
	}

	/// <summary>
	/// Sub-steps of the Wait phase; every branch that finishes or fails returns to WaitInit, which
	/// re-enables input and clears selectButton_.
	/// </summary>
	private		enum		eStep
	{
		WaitInit,
		Wait,
		ConfirmInit,
		Confirm,
		DeleteInit,
		Delete,
		DialogInit,
		Dialog,
	}

	private		static	readonly	string[]	szUiObjectName = new string[]
	{
		"chara_title02",
		"UI_32_footprint_book",
		"commentA",
		"commentB",
		"footprint_Scroll View",
		"comment_parent",
	};

	/// <summary>
	/// Only chara_title02 is animated; the In and Out phases both wait on every entry here before
	/// reporting completion.
	/// </summary>
	private		Dictionary<EUiObject, AnimTable>	ANIM_TABLE = new Dictionary<EUiObject, AnimTable>()
	{
		{ EUiObject.chara_title02, new AnimTable(){ inAnim = "UI_32_high_in", outAnim = "UI_32_high_out" } },
	};

	/// <summary>
	/// Returned to the caller on every Wait call; it stays Footprints until a back press, a fetch
	/// error or close_ sets Top or Close.
	/// </summary>
	private		UIProfile.View						view_ = UIProfile.View.Top;
	private		UIProfile.ViewPhase					phase_;
	private		ulong								playerId_;
	/// <summary>
	/// Set when the footprint fetch fails or is cancelled, so that the Wait phase sends the view
	/// back to Top.
	/// </summary>
	private		bool								netError_;
	private		INetReqMenus_getFootPrintData		net_;
	private		ResourceIdContainer					resourceIdContainer_ = new ResourceIdContainer();
	private		InStep								inStep_;
	private		UIProfile.ButtonId					selectButton_;
	private		List<GameObject>					objectList_;
	private		List<UnitIcon>						iconList_;
	private		UIScrollView						scrollView_;
	private		UIWidget							dragObject_;
	private		UILabel								titleText_;
	private		bool								close_;
	private		eStep								step_;
	private		string								dialogText_;
	private		CommonDialog.Mediator				dialogMediator_;
	private		INetReqMenus_deleteComment			netDeleteComment_;
	private		string								deleteCommentId_;
	/// <summary>
	/// One id per card, in list order; the delete button press looks up the selected comment's id
	/// here.
	/// </summary>
	private		string[]							commentId_;

	public		override	void	initialize()
	{
		phase_ = UIProfile.ViewPhase.Out;
		setupManageObjects(szUiObjectName);

		// The parent must return a boxed ulong, because an unboxing cast of any other type throws
		// InvalidCastException.
		playerId_ = (ulong)sendMessageParent(objectProfile.eReceiveMessage.GetProfileUserId, new object[0]);

		scrollView_ = getManageGameObject((int)EUiObject.footprint_Scroll).GetComponent<UIScrollView>();
		dragObject_ = getManageGameObject((int)EUiObject.comment_parent).GetComponent<UIWidget>();
		dragObject_.pivot = UIWidget.Pivot.Bottom;

		// commentA and commentB are templates that are cloned for each card, so the originals stay
		// hidden.
		setManageObjectVisible((int)EUiObject.commentA, false);
		setManageObjectVisible((int)EUiObject.commentB, false);

		titleText_ = Utility.findChildObjectPath(getManageGameObject((int)EUiObject.chara_title02), "chara_title_text").GetComponent<UILabel>();
		SetupTitle();

		close_ = false;
		step_ = eStep.WaitInit;
	}

	public		override	void	release()
	{
		ReleaseComment();
	}

	public		override	void	update()
	{
	}

	public		override	object	messageCallback(object message, object[] args)
	{
		if (message is UIProfile.Message)
		{
			switch ((UIProfile.Message)message)
			{
			case UIProfile.Message.UpdatePhase:
				// The result depends on the phase: true or false for In and Out completion, view_
				// for Wait, and null for the Init phases.
				return UpdatePhase((UIProfile.ViewPhase)args[0], args);

			case UIProfile.Message.ChangeFootprints:
				{
					List<INetReqMenus_getFootPrintData.SCommentList> commentList;
					// The cards are rebuilt only when the arguments actually carry a comment list.
					if (Utility.getParams<List<INetReqMenus_getFootPrintData.SCommentList>>(args, out commentList))
					{
						SetupComment(commentList);
					}
				}
				return null;

			case UIProfile.Message.ChangePlayerId:
				playerId_ = (ulong)sendMessageParent(objectProfile.eReceiveMessage.GetProfileUserId, new object[0]);
				return null;

			case UIProfile.Message.Close:
				// Only flagged here; the Wait step turns it into View.Close on its next call.
				close_ = true;
				return null;
			}
		}

		// Icon taps arrive with the arguments given to SetTapCallback in SetupComment: args[0] is
		// the local message and args[1] is the tapped comment's player id.
		if (message is UnitIcon.eMessage && args.Length > 0)
		{
			UIProfile.IconLocalMessage localMessage = (UIProfile.IconLocalMessage)args[0];
			if (localMessage == UIProfile.IconLocalMessage.FootprintIcon)
			{
				GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
				// Asks the parent to switch the profile to the player who wrote the tapped
				// comment.
				sendMessageParent(objectProfile.eReceiveMessage.ChangeUser, new object[]{ args[1] });
				return null;
			}
		}

		return base.messageCallback(message, args);
	}

	private		object		UpdatePhase(UIProfile.ViewPhase phase, object[] args)
	{
		phase_ = phase;

		switch (phase)
		{
		case UIProfile.ViewPhase.InInit:
			inStep_ = InStep.NetInit;
			break;

		case UIProfile.ViewPhase.In:
			switch (inStep_)
			{
			case InStep.NetInit:
				netError_ = false;
				GameManager.getScreenResident().getIndicator().setDisp(true);
				net_ = new INetReqMenus_getFootPrintData(playerId_);
				inStep_ = InStep.Net;
				break;

			case InStep.Net:
				// Polled on each In call until the request ends; the loading indicator stays up
				// meanwhile.
				if (!net_.isEnd())
				{
					break;
				}
				GameManager.getScreenResident().getIndicator().setDisp(false);
				if (net_.isCanceled() || net_.isError())
				{
					netError_ = true;
					// Returning true ends the In phase at once with no intro animation; netError_
					// then makes the Wait phase go back to Top.
					return true;
				}
				// The book must be visible before ChangeFootprints is sent, because SetupComment
				// builds no cards while the book is inactive.
				setManageObjectVisible((int)EUiObject.UI_32_footprint_book, true);
				sendMessageParent(objectProfile.eReceiveMessage.SetNickname, new object[]{ net_._data.owner_nickname });
				sendMessageParent(objectProfile.eReceiveMessage.ChangeFootprints, new object[]{ net_._data.comment_list });
				inStep_ = InStep.AnimInit;
				break;

			case InStep.AnimInit:
				// Run again because SetNickname has just been sent, so the title can use the new
				// nickname.
				SetupTitle();
				sendMessageScreen(screenMyPage.eReceiveMessage.HelpMessage, new object[]{ GameManager.GetMessage(mypageMessage.ELabels.PROFILE_FOOT_HELP) });
				setManageObjectVisible((int)EUiObject.chara_title02, true);
				foreach (KeyValuePair<EUiObject, AnimTable> anim in ANIM_TABLE)
				{
					getManageGameObject((int)anim.Key).animation.Play(anim.Value.inAnim);
				}
				sendMessageParent(objectProfile.eReceiveMessage.AnimIn, new object[0]);
				inStep_ = InStep.Anim;
				break;

			case InStep.Anim:
				foreach (KeyValuePair<EUiObject, AnimTable> anim in ANIM_TABLE)
				{
					if (getManageGameObject((int)anim.Key).animation.isPlaying)
					{
						// The phase stays incomplete until every animation in ANIM_TABLE has
						// stopped.
						return false;
					}
				}
				return true;
			}
			return false;

		case UIProfile.ViewPhase.WaitInit:
			step_ = eStep.WaitInit;
			view_ = UIProfile.View.Footprints;
			break;

		case UIProfile.ViewPhase.Wait:
			switch (step_)
			{
			case eStep.WaitInit:
				sendMessageParent(objectProfile.eReceiveMessage.SetInputEnable, new object[]{ true });
				selectButton_ = UIProfile.ButtonId.None;
				step_ = eStep.Wait;
				break;

			case eStep.Wait:
				// Checked in priority order: a close request first, then a fetch error, then the
				// recorded button.
				if (close_)
				{
					view_ = UIProfile.View.Close;
				}
				else if (netError_)
				{
					view_ = UIProfile.View.Top;
				}
				else
				{
					switch (selectButton_)
					{
					case UIProfile.ButtonId.FootBack:
						view_ = UIProfile.View.Top;
						break;
					case UIProfile.ButtonId.Delete:
						// The recorded button is cleared only when the dialog branch returns to
						// WaitInit.
						step_ = eStep.ConfirmInit;
						break;
					}
				}
				break;

			case eStep.ConfirmInit:
				{
					CommonDialog dialog = new CommonDialog();
					addObject(dialog);
					dialogMediator_ = dialog.getMediator();
					dialogMediator_.setupDialog(CommonDialog.Small,
						GameManager.GetMessage(mypageMessage.ELabels.PROFILE_FOOT_DELETE_DIALOG), false, false,
						new string[]{
							GameManager.GetMessage(mypageMessage.ELabels.PROFILE_FOOT_DELETE_DIALOG_NO),
							GameManager.GetMessage(mypageMessage.ELabels.PROFILE_FOOT_DELETE_DIALOG_YES)});
					// Index 1 is the Yes button and is coloured red; setBackButton(0) makes the
					// system back act as No.
					dialogMediator_.setButtonType(1, CommonDialog.ButtonType.ColorRed);
					dialogMediator_.setToneDown(true);
					dialogMediator_.setBackButton(0);
					step_ = eStep.Confirm;
				}
				break;

			case eStep.Confirm:
				if (!dialogMediator_.resultFix)
				{
					break;
				}
				// A result of 0 (No) returns to waiting and 1 (Yes) starts the delete; any other
				// result leaves the step at Confirm.
				switch (dialogMediator_.result)
				{
				case 0:
					step_ = eStep.WaitInit;
					break;
				case 1:
					step_ = eStep.DeleteInit;
					break;
				}
				break;

			case eStep.DeleteInit:
				// deleteCommentId_ was captured by sendButtonMessage when the delete button was
				// pressed.
				netDeleteComment_ = new INetReqMenus_deleteComment(playerId_, deleteCommentId_);
				GameManager.getScreenResident().getIndicator().setDisp(true);
				step_ = eStep.Delete;
				break;

			case eStep.Delete:
				if (!netDeleteComment_.isEnd())
				{
					break;
				}
				GameManager.getScreenResident().getIndicator().setDisp(false);
				// A failed or cancelled request returns to waiting with no message to the user.
				if (netDeleteComment_.isError() || netDeleteComment_.isCanceled())
				{
					step_ = eStep.WaitInit;
				}
				else
				{
					// The delete response carries the refreshed list, so the cards are rebuilt
					// through the same ChangeFootprints path as the initial fetch.
					sendMessageParent(objectProfile.eReceiveMessage.ChangeFootprints, new object[]{ netDeleteComment_._data.comment_list });
					sendMessageParent(objectProfile.eReceiveMessage.ChangeFootprintsTelop, new object[]{ netDeleteComment_._data.comment_data });
					step_ = eStep.WaitInit;
					// The request itself succeeded, but a false result shows the failure dialog
					// before returning to waiting.
					if (!netDeleteComment_._data.result)
					{
						dialogText_ = GameManager.GetMessage(mypageMessage.ELabels.PROFILE_FOOT_DELETE_FAILURE_DIALOG);
						step_ = eStep.DialogInit;
					}
				}
				break;

			case eStep.DialogInit:
				{
					CommonDialog dialog = new CommonDialog();
					addObject(dialog);
					dialogMediator_ = dialog.getMediator();
					dialogMediator_.setupDialog(CommonDialog.Small, dialogText_, false, false,
						new string[]{ GameManager.GetMessage(mypageMessage.ELabels.OK_BUTTON) });
					dialogMediator_.setButtonType(0, CommonDialog.ButtonType.ColorRed);
					dialogMediator_.setToneDown(true);
					dialogMediator_.setBackButton(0);
					step_ = eStep.Dialog;
				}
				break;

			case eStep.Dialog:
				// Any button, including back, closes the info dialog and returns to waiting.
				if (dialogMediator_.resultFix)
				{
					step_ = eStep.WaitInit;
				}
				break;
			}
			return view_;

		case UIProfile.ViewPhase.OutInit:
			foreach (KeyValuePair<EUiObject, AnimTable> anim in ANIM_TABLE)
			{
				getManageGameObject((int)anim.Key).animation.Play(anim.Value.outAnim);
			}
			sendMessageParent(objectProfile.eReceiveMessage.AnimOut, new object[0]);
			break;

		case UIProfile.ViewPhase.Out:
			foreach (KeyValuePair<EUiObject, AnimTable> anim in ANIM_TABLE)
			{
				if (getManageGameObject((int)anim.Key).animation.isPlaying)
				{
					return false;
				}
			}
			// The title and book are hidden only after the out animations finish, so they stay
			// visible while playing.
			setManageObjectVisible((int)EUiObject.chara_title02, false);
			setManageObjectVisible((int)EUiObject.UI_32_footprint_book, false);
			sendMessageScreen(screenMyPage.eReceiveMessage.HelpMessage, new object[]{ string.Empty });
			return true;
		}

		return null;
	}

	private		void		SetupTitle()
	{
		// The parent's reply is converted with ToString, so it must not be null.
		string nickname = sendMessageParent(objectProfile.eReceiveMessage.GetNickname, new object[0]).ToString();
		titleText_.text = GameManager.GetMessage(mypageMessage.ELabels.PROFILE_FOOT_TITLE, nickname);
	}

	public		override	bool	sendButtonMessage(InputReceiveParam pParam)
	{
		if (phase_ == UIProfile.ViewPhase.Wait)
		{
			// Input is ignored while a dialog created by this view is still open.
			if (dialogMediator_ == null || dialogMediator_.close)
			{
				// Input is refused if any entry in the parent's map is a false bool; a missing map
				// counts as enabled.
				Dictionary<uint, object> inputEnable = sendMessageParent(objectProfile.eReceiveMessage.IsInputEnable, new object[0]) as Dictionary<uint, object>;
				bool enable = true;
				if (inputEnable != null)
				{
					foreach (KeyValuePair<uint, object> pair in inputEnable)
					{
						if (pair.Value is bool && !(bool)pair.Value)
						{
							enable = false;
							break;
						}
					}
				}

				if (enable)
				{
					// Id 20 carries UIProfile.ButtonId local ids and id 1 carries system buttons;
					// other ids fall through to the base class.
					if (pParam.iId_ == 20)
					{
						switch ((UIProfile.ButtonId)pParam.iLocalId_)
						{
						case UIProfile.ButtonId.FootBack:
							GameManager.playSe(GameManager.eSeType.SeType_Cancel);
							selectButton_ = UIProfile.ButtonId.FootBack;
							return true;

						case UIProfile.ButtonId.Delete:
							GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
							// SetupComment gives each delete button its card index i as its value,
							// which this index into commentId_ relies on.
							deleteCommentId_ = commentId_[pParam.iUserValue_];
							selectButton_ = UIProfile.ButtonId.Delete;
							return true;
						}
					}
					else if (pParam.iId_ == 1)
					{
						if ((eButtonSystemLocalId)pParam.iLocalId_ == eButtonSystemLocalId.Back)
						{
							// The system back key acts like FootBack but plays no sound effect.
							selectButton_ = UIProfile.ButtonId.FootBack;
							return true;
						}
					}
				}
			}
		}

		return base.sendButtonMessage(pParam);
	}

	/// <summary>
	/// Stacks the cards downward from y = 0. Each card's top edge is placed at the previous bottom,
	/// minus WINDOW_SPACE after the first card. For example, with a card extent of top 50 and
	/// bottom -100: card 0 gets y = -50 and bottomPos = -150, and card 1 gets y = -150 - 50 - 40 =
	/// -240 and bottomPos = -340.
	/// </summary>
	private		void				SetupComment(List<INetReqMenus_getFootPrintData.SCommentList> commentList)
	{
		ReleaseComment();

		// When the book is hidden this leaves objectList_, iconList_ and commentId_ null after the
		// release.
		if (getManageGameObject((int)EUiObject.UI_32_footprint_book).activeSelf == false)
		{
			return;
		}

		ulong playerId = GameManager.getPlayerId();
		float bottomPos = 0;
		objectList_ = new List<GameObject>(commentList.Count);
		iconList_ = new List<UnitIcon>(commentList.Count);
		commentId_ = new string[commentList.Count];

		for (int i = 0; i < commentList.Count; ++i)
		{
			// Comments written by the local player use the commentB template, and all others use
			// commentA.
			int copyIndex = (commentList[i].player_id == playerId) ? (int)EUiObject.commentB : (int)EUiObject.commentA;
			GameObject commentObject = Utility.cloneGameObject(getManageGameObject(copyIndex), "obj_" + i, true);
			commentObject.SetActive(true);

			UIWidget commentBg = Utility.findChildObjectPath(commentObject, "comment_bg").GetComponent<UIWidget>();
			UILabel commentLabel = Utility.findChildObjectPath(commentObject, "comment_text").GetComponent<UILabel>();
			UILabel nameLabel = Utility.findChildObjectPath(commentObject, "unit_name").GetComponent<UILabel>();
			UIButtonMessage deleteButton = Utility.findChildObjectPath(commentObject, "Button_delete").GetComponent<UIButtonMessage>();
			deleteButton.SetValue(i);
			commentId_[i] = commentList[i].comment_id;
			// The delete button appears only for comments whose delete_flag is set.
			deleteButton.gameObject.SetActive(commentList[i].delete_flag);

			commentLabel.text = GameManager.GetMessage(mypageMessage.ELabels.PROFILE_FOOT_COMMENT,
				commentList[i].comment);

			nameLabel.text = GameManager.GetMessage(mypageMessage.ELabels.PROFILE_FOOT_PLAYER_NAME,
				commentList[i].nickname);

			UILabel timeLabel = Utility.findChildObjectPath(commentObject, "comment_time_stamp").GetComponent<UILabel>();
			System.DateTime time = Utility.dateTimeFromUnixTimeStamp(commentList[i].write_time);
			timeLabel.text = GameManager.GetMessage(mypageMessage.ELabels.PROFILE_FOOT_TIME, time.ToString(GameManager.GetMessage(mypageMessage.ELabels.PROFILE_FOOT_TIMESTAMP)));

			GameObject iconObject = Utility.findChildObjectPath(commentObject, "unit_icon");
			UIWidget iconWidget = iconObject.GetComponent<UIWidget>();

			// Both extents start at 0, so the card origin is always inside the measured range: the
			// top is at least 0 and the bottom at most 0.
			float topPos = 0;
			float newBottomPos = 0;
			// The card's extent is the union of the background and the icon slot.
			GetTopBottom(commentBg, ref topPos, ref newBottomPos, true);
			GetTopBottom(iconWidget, ref topPos, ref newBottomPos, true);

			Vector3 pos = commentObject.transform.localPosition;
			pos.y = bottomPos - topPos;
			if (i != 0)
			{
				pos.y -= WINDOW_SPACE;
			}

			commentObject.transform.localPosition = pos;
			bottomPos = pos.y + newBottomPos;

			objectList_.Add(commentObject);

			MessageData.UnitMaster unitParam = GameManager.getUnitMaster(commentList[i].unit_id);
			// A unit id with no master entry produces a card without an icon, but the card is
			// still placed.
			if (unitParam != null)
			{
				UnitIcon icon = new UnitIcon();
				uint key = addObject(icon);
				icon.parentObject = iconObject;
				UIWidget widget = iconObject.GetComponent<UIWidget>();
				icon.setScale(new Vector2(widget.width, widget.height));
				icon.SetUnitData(unitParam);
				icon.setActiveFlag(true);
				icon.setDepthVal(widget.depth);
				icon.setPos(Vector3.zero);
				// These two values come back as args[0] and args[1] in messageCallback when the
				// icon is tapped.
				icon.SetTapCallback(new object[]{UIProfile.IconLocalMessage.FootprintIcon, commentList[i].player_id});
				icon.SetTapCallbackType(UnitIcon.eCallbackType.Parent);

				string fileName = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_CharaUnitPng, 
					(unitParam.image_no != 0) ? unitParam.image_no : 1);

				uint resourceId = ResourceManager.requestLoadCache(fileName, EResourceDataType.TEXTURE, 
					EResourceLocation.OVER_RIDE, false);

				icon.SetTexture(resourceId);
				// Tracked so that ReleaseComment can free every texture loaded for the current
				// cards.
				resourceIdContainer_.Add(resourceId);

				iconList_.Add(icon);

				initializeImmediate(key);
				icon.update();
			}
		}

		scrollView_.verticalScrollBar.gameObject.SetActive(true);
		dragObject_.SetDimensions(dragObject_.width, (int)bottomPos);

		scrollView_.contentPivot = UIWidget.Pivot.TopLeft;
		scrollView_.UpdateScrollbars();
		scrollView_.ResetPosition();

//スクロールバーを非表示にする
		if (scrollView_.panel != null)
		{
			// The scrollbar is hidden when the total stacked height fits within the panel's view
			// height.
			if (Mathf.Abs(bottomPos) <= scrollView_.panel.GetViewSize().y)
			{
				scrollView_.verticalScrollBar.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Widens top and bottom to include the widget's vertical extent in its parent's space. NGUI
	/// localCorners[0] is the bottom-left corner and localCorners[1] is the top-left corner, so
	/// localTop holds the lower edge and localBottom holds the upper edge. As a result, top keeps
	/// the highest upper edge and bottom keeps the lowest lower edge.
	/// </summary>
	private		static		void	GetTopBottom(
		UIWidget	widget,
		ref float	top,
		ref float	bottom,
		bool		updateAnchor = true
		)
	{
		if (updateAnchor)
		{
			// Re-evaluates the anchors so that the corners reflect the freshly cloned card's
			// layout.
			widget.ResetAnchors();
			widget.UpdateAnchors();
		}

		Vector3[] corners = widget.localCorners;
		Vector3 pos = widget.transform.localPosition;
		float localTop = pos.y + corners[0].y;
		float localBottom = pos.y + corners[1].y;

		if (localBottom > top)	{	top = localBottom;		}
		if (localTop < bottom)	{	bottom = localTop;		}
	}

	private		void		ReleaseComment()
	{
		if (objectList_ != null)
		{
			foreach (GameObject commentObject in objectList_)
			{
				// Detached first because Object.Destroy takes effect at the end of the frame, and
				// the old card would otherwise stay under its parent until then.
				commentObject.transform.parent = null;
				Object.Destroy(commentObject);
			}
			objectList_ = null;
		}

		if (iconList_ != null)
		{
			foreach (UnitIcon icon in iconList_)
			{
				if (icon.getGameObject() != null)
				{
					icon.getGameObject().SetActive(false);
				}
				// Icons are hidden at once and asked to die rather than destroyed here.
				icon.requestDead();
			}
			iconList_ = null;
		}

		// Releases every texture requested for the icons being discarded.
		resourceIdContainer_.ReleaseResourceAll();
	}
}
