/*
 * Builds a supporter-selection list and runs it through a one-step-per-frame state machine.
 * initialize pulls the supporter list, bonus rates and story from the owning screen and creates
 * one row per supporter with labels and icons. update waits for the grid reposition callback,
 * slides the list in and plays the in animations, then waits for a choice. That choice comes from
 * sendButtonMessage, a unit-icon tap in messageCallback, or a Close message that sets forceClose_.
 * It then plays the out animations and tells the screen which category to switch to, unless the
 * close was forced.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class objectQuestSupporter : Base2DObject
{
	private const int NUM_SCROLL = 5;

	/// <summary>
	/// Current stage of the state machine in update; sendButtonMessage and the OnTap handler accept
	/// input only while this is Wait.
	/// </summary>
	private objectQuestSupporter.eStep step_;

	private List<INetReqMypages_getAsyncMypageData.SSupporter> supporterList_;

	/// <summary>
	/// One row object per supporter, created in initialize with the same index as supporterList_;
	/// UpdateFp relies on both having the same length.
	/// </summary>
	private Base2DObject[] buttons_;

	private UIScrollView scrollView_;

	private List<GameObject> animationObjects_;

	/// <summary>
	/// Set by input handlers while in Wait; None means nothing chosen yet, and the Out step maps
	/// Back or Item to a category change.
	/// </summary>
	private objectQuestSupporter.eButtonLocalId selectButton_;

	private UIActiveControll activeControll_;

	private INetReqMypages_getAsyncMypageData.SStory story_;

	/// <summary>
	/// Becomes true on the first grid reposition callback; the Load step stays put until then.
	/// </summary>
	private bool gridReposition_;

	/// <summary>
	/// Set by the Close message; it makes Wait exit without a selection and makes Out skip the
	/// category change.
	/// </summary>
	private bool forceClose_;

	private questBonusData questBonusData_;

	/// <summary>
	/// The numeric indices passed to setupManageObjects-based getters in this class refer to
	/// positions in this array, e.g. 2 is the scroll view and 7 the visible area.
	/// </summary>
	private static readonly string[] szUiObjectName = new string[]
	{
		"title_fre",
		"label_fre",
		"frlist-scroll_fre",
		"scroll_fre",
		"atari_fre",
		"grid_fre",
		"frlist_fre",
		"visible_fre"
	};

	/// <summary>
	/// Per-row object names; the row code addresses them by position, e.g. 8 is the FP label and
	/// 11/12 the title icon and name.
	/// </summary>
	private static readonly string[] szUiButtonObjectName = new string[]
	{
		"frlist-bg_fre",
		"button",
		"icon-eq_fre",
		"icon-eq_fre_01",
		"tag-friend_fre",
		"icon-chara_fre",
		"fr-level_fre",
		"fr-name_fre",
		"fr-point_fre",
		"fr-equip_fre",
		"fr-equip_fre_01",
		"fr-degree_icon",
		"fr-name_degree"
	};

	/// <summary>
	/// Collects the ids of every texture requested for the row icons so release can free them
	/// together.
	/// </summary>
	private ResourceIdContainer resourceIdContainer_ = new ResourceIdContainer();

	public override void initialize()
	{
		base.initialize();
		MessageManager messageManager = SystemManager.getMessageManager();
		// The direct casts throw if the screen answers with another type, while the bonus list
		// uses as and becomes null instead.
		this.supporterList_ = (List<INetReqMypages_getAsyncMypageData.SSupporter>)base.sendMessageScreen(screenMyPage.eReceiveMessage.GetSupporterList, new object[0]);
		List<INetReqMypages_getAsyncMypageData.CQuestBonusRate> new_questBonusList = base.sendMessageScreen(screenMyPage.eReceiveMessage.GetQuestBonusRateList, new object[0]) as List<INetReqMypages_getAsyncMypageData.CQuestBonusRate>;
		this.story_ = (INetReqMypages_getAsyncMypageData.SStory)base.sendMessageScreen(screenQuest.eReceiveMessage.GetStory, null);
		this.questBonusData_ = new questBonusData();
		this.questBonusData_.init(null, null, null, this.story_.bonus_data, new_questBonusList);
		// The row count is fixed here; buttons_ is sized from it and never grows.
		int num = this.supporterList_.Count;
		this.setupManageObjects(objectQuestSupporter.szUiObjectName);
		this.setActiveFlag(true);
		// The title animation is stopped here and the title is hidden at the end of initialize;
		// InInit shows it and plays the in clip.
		this.getManageGameObject(0).animation.Stop();
		this.getManageGameObject(1).GetComponent<UILabel>().text = messageManager.getMessage(EResourceMessage.START_AUTO, 156);
		Rect rect = Utility.calcWidgetsRect(this.getManageGameObject(7));
		// Moves the left edge of the visible area far left, e.g. a maximum screen width of 960
		// gives xMin = -1440.
		rect.xMin = -SystemManager.getScreenWidthMax() * 1.5f;
		Utility.setWidgetRect(this.getManageGameObject(7), rect);
		this.activeControll_ = Utility.getOrAddComponent<UIActiveControll>(this.getManageGameObject(7));
		this.buttons_ = new Base2DObject[num];
		if (0 < num)
		{
			Vector3 vector = this.getManageObject(6, null).getRootGameObject().transform.localPosition;
			for (int i = 0; i < num; i++)
			{
				// Each row is taken from the row template under the name button_ plus its index.
				this.buttons_[i] = this.getManageObject(6, "button_" + i);
				this.initializeImmediate(base.addObject(this.buttons_[i], this.buttons_[i].getRootGameObject()));
				// Each row is placed one unit lower than the template; the grid reposition
				// requested below then lays the rows out.
				this.buttons_[i].getGameObject().transform.localPosition = new Vector3(vector.x, vector.y - (float)i, vector.z);
				Base2DObject base2DObject = this.buttons_[i];
				base2DObject.setupManageObjects(objectQuestSupporter.szUiButtonObjectName);
				// Stores the row index on the button's message component.
				base2DObject.getManageGameObject(0).GetComponent<UIButtonMessage>().SetValue(i);
				INetReqMypages_getAsyncMypageData.SSupporter sSupporter = this.supporterList_[i];
				base2DObject.setManageObjectVisible(2, true);
				base2DObject.setManageObjectVisible(3, true);
				// The friend tag appears only when is_friend is non-zero.
				base2DObject.setManageObjectVisible(4, sSupporter.is_friend != 0);
				base2DObject.setManageObjectVisible(5, true);
				base2DObject.setManageObjectVisible(6, true);
				base2DObject.setManageObjectVisible(7, true);
				base2DObject.setManageObjectVisible(8, true);
				base2DObject.setManageObjectVisible(9, true);
				base2DObject.setManageObjectVisible(10, true);
				base2DObject.getManageGameObject(6).GetComponent<UILabel>().text = SystemManager.getMessageManager().getMessage(EResourceMessage.SYSTEM, 85) + sSupporter.lv.ToString();
				base2DObject.getManageGameObject(7).GetComponent<UILabel>().text = sSupporter.nickname;
				// The first FP text shows the raw add_fp; UpdateFp rewrites it on later frames
				// with any bonus rate applied.
				base2DObject.getManageGameObject(8).GetComponent<UILabel>().text = SystemManager.getMessageManager().getFormatMessage(EResourceMessage.SYSTEM, 87, new object[]
				{
					sSupporter.add_fp.ToString()
				});
				INetReqMypages_getAsyncMypageData.SEquip[] equip_list = sSupporter.equip_list;
				// The equipment name labels stay empty when equip_list is null or shorter than the
				// slot, so the second label is empty with one item.
				if (equip_list != null && equip_list.Length >= 1)
				{
					string equipName = GameManager.getEquipName(equip_list[0]);
					base2DObject.getManageGameObject(9).GetComponent<UILabel>().text = equipName;
				}
				else
				{
					base2DObject.getManageGameObject(9).GetComponent<UILabel>().text = string.Empty;
				}
				if (equip_list != null && equip_list.Length >= 2)
				{
					string equipName = GameManager.getEquipName(equip_list[1]);
					base2DObject.getManageGameObject(10).GetComponent<UILabel>().text = equipName;
				}
				else
				{
					base2DObject.getManageGameObject(10).GetComponent<UILabel>().text = string.Empty;
				}
				// The leader icon is built only when leader data exists; a tap sends the row index
				// back through messageCallback, and a long press sends the character-info
				// parameter.
				if (sSupporter.leader_unit_data != null)
				{
					GameObject manageGameObject = base2DObject.getManageGameObject(5);
					UIWidget component = manageGameObject.GetComponent<UIWidget>();
					string downLoadResourceName = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_CharaUnitPng, sSupporter.leader_unit_data.image_no);
					UnitIcon unitIcon = new UnitIcon();
					unitIcon.SetTapCallback(new object[]
					{
						i
					});
					unitIcon.SetLongPressCallback(new object[]
					{
						screenMyPage.CreateInfoCharacterParam.Create(sSupporter.leader_unit_data, sSupporter.equip_list, false, true)
					});
					unitIcon.parentObject = manageGameObject;
					this.addObject(unitIcon, string.Empty);
					unitIcon.SetUnitData(sSupporter.leader_unit_data, string.Empty, string.Empty, true);
					// The texture request id is kept in resourceIdContainer_ so release can free
					// it.
					unitIcon.SetTexture(this.resourceIdContainer_.Add(ResourceManager.requestLoadCache(downLoadResourceName, EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE, false)));
					// The icon is sized to the placeholder widget and drawn one depth above it.
					unitIcon.setScale(new Vector3((float)component.width, (float)component.height, 1f));
					unitIcon.setDepthVal(component.depth + 1);
					unitIcon.SetAppend(DataList.eAppendType.None);
					if (sSupporter.is_friend != 0)
					{
						unitIcon.SetMark(DataList.eMarkType.Friend);
					}
					else
					{
						unitIcon.SetMark(DataList.eMarkType.None);
					}
					unitIcon.SetBoost(sSupporter.leader_unit_data.unit_id);
				}
				// Equipment icons are made for at most the first two entries, one per slot object
				// 2 and 3.
				if (sSupporter.equip_list != null)
				{
					if (sSupporter.equip_list.Length >= 1)
					{
						GameObject manageGameObject2 = base2DObject.getManageGameObject(2);
						UIWidget component2 = manageGameObject2.GetComponent<UIWidget>();
						string downLoadResourceName2 = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_EquipPng, sSupporter.equip_list[0].image_no);
						UnitIcon unitIcon2 = new UnitIcon();
						unitIcon2.parentObject = manageGameObject2;
						this.addObject(unitIcon2, string.Empty);
						unitIcon2.SetCategory(DataList.eCategory.Equip, false);
						unitIcon2.SetRarity(sSupporter.equip_list[0].rarity);
						unitIcon2.SetUpperText(string.Empty);
						unitIcon2.SetUnderText(string.Empty);
						unitIcon2.SetTexture(this.resourceIdContainer_.Add(ResourceManager.requestLoadCache(downLoadResourceName2, EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE, false)));
						unitIcon2.setScale(new Vector3((float)component2.width, (float)component2.height, 1f));
						unitIcon2.setDepthVal(component2.depth + 1);
					}
					if (sSupporter.equip_list.Length >= 2)
					{
						GameObject manageGameObject3 = base2DObject.getManageGameObject(3);
						UIWidget component3 = manageGameObject3.GetComponent<UIWidget>();
						string downLoadResourceName3 = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_EquipPng, sSupporter.equip_list[1].image_no);
						UnitIcon unitIcon3 = new UnitIcon();
						unitIcon3.parentObject = manageGameObject3;
						this.addObject(unitIcon3, string.Empty);
						unitIcon3.SetCategory(DataList.eCategory.Equip, false);
						unitIcon3.SetRarity(sSupporter.equip_list[1].rarity);
						unitIcon3.SetUpperText(string.Empty);
						unitIcon3.SetUnderText(string.Empty);
						unitIcon3.SetTexture(this.resourceIdContainer_.Add(ResourceManager.requestLoadCache(downLoadResourceName3, EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE, false)));
						unitIcon3.setScale(new Vector3((float)component3.width, (float)component3.height, 1f));
						unitIcon3.setDepthVal(component3.depth + 1);
					}
				}
				// The degree title shows only for a positive title_id; otherwise both title
				// objects are hidden and cleared so no earlier text or texture remains.
				if (sSupporter.title_data.title_id > 0uL)
				{
					base2DObject.setManageObjectVisible(12, true);
					base2DObject.setManageObjectVisible(11, true);
					base2DObject.getManageGameObject(12).GetComponent<UILabel>().text = sSupporter.title_data.title_name;
					base2DObject.getManageGameObject(11).GetComponent<UITexture>().mainTexture = ResourceManager.getTexture(Common.GlobalWork.GetDegreeTitleIconResId(sSupporter.title_data.title_rank));
				}
				else
				{
					base2DObject.setManageObjectVisible(12, false);
					base2DObject.setManageObjectVisible(11, false);
					base2DObject.getManageGameObject(12).GetComponent<UILabel>().text = string.Empty;
					base2DObject.getManageGameObject(11).GetComponent<UITexture>().mainTexture = null;
				}
			}
		}
		UIGrid component4 = this.getManageGameObject(5).GetComponent<UIGrid>();
		// OnReposition sets gridReposition_, which releases the Load step in update.
		component4.onReposition = new UIGrid.OnReposition(this.OnReposition);
		component4.repositionNow = true;
		GameObject manageGameObject4 = this.getManageGameObject(2);
		this.scrollView_ = manageGameObject4.GetComponent<UIScrollView>();
		this.scrollView_.ResetPosition();
		base.sendMessageScreen(screenMyPage.eReceiveMessage.HelpMessage, new object[]
		{
			messageManager.getMessage(EResourceMessage.START_AUTO, 157)
		});
		Vector3 localPosition = this.getManageGameObject(2).transform.localPosition;
		// The scroll view starts one maximum screen width to the left, off screen, until InInit
		// puts x back to 0.
		this.getManageGameObject(2).transform.localPosition = new Vector3(-SystemManager.getScreenWidthMax(), localPosition.y, localPosition.z);
		// Scrolling and the scroll bar are on only for 5 or more supporters; with 4 both are
		// disabled.
		if (5 <= num)
		{
			this.getManageGameObject(2).GetComponent<UIScrollView>().enabled = true;
			this.getManageGameObject(3).SetActive(true);
		}
		else
		{
			this.getManageGameObject(2).GetComponent<UIScrollView>().enabled = false;
			this.getManageGameObject(3).SetActive(false);
		}
		this.setManageObjectVisible(0, false);
		this.step_ = objectQuestSupporter.eStep.LoadInit;
	}

	/// <summary>
	/// Runs its body only on the first call: it copies the grid's bounds onto the atari widget,
	/// resets the scroll position, and marks the reposition done.
	/// </summary>
	private void OnReposition()
	{
		if (!this.gridReposition_)
		{
			Rect rect = Utility.calcWidgetsRect(this.getManageGameObject(5));
			rect.yMax = rect.yMax;
			rect.yMin = rect.yMin;
			Utility.setWidgetRect(this.getManageGameObject(4), rect);
			this.scrollView_.ResetPosition();
			this.gridReposition_ = true;
		}
	}

	public override void _initialize()
	{
		base._initialize();
	}

	/// <summary>
	/// Collects the rows in reverse index order, lets screenQuest pick the objects to animate, and
	/// plays "In" on the objects it returns.
	/// </summary>
	private void playInAnimation()
	{
		List<GameObject> list = new List<GameObject>(this.buttons_.Length);
		for (int i = this.buttons_.Length - 1; i >= 0; i--)
		{
			list.Add(this.buttons_[i].getGameObject());
		}
		this.animationObjects_ = screenQuest.AddInAnimation(list, this.getManageGameObject(7));
		for (int j = 0; j < this.animationObjects_.Count; j++)
		{
			this.animationObjects_[j].animation.Play("In");
		}
	}

	/// <summary>
	/// Mirrors playInAnimation but plays "Out"; it replaces animationObjects_, so isEndAnimation
	/// then tracks the out animation.
	/// </summary>
	private void playOutAnimation()
	{
		List<GameObject> list = new List<GameObject>(this.buttons_.Length);
		for (int i = this.buttons_.Length - 1; i >= 0; i--)
		{
			list.Add(this.buttons_[i].getGameObject());
		}
		this.animationObjects_ = screenQuest.AddOutAnimation(list, this.getManageGameObject(7));
		for (int j = 0; j < this.animationObjects_.Count; j++)
		{
			this.animationObjects_[j].animation.Play("Out");
		}
	}

	/// <summary>
	/// Reports whether screenQuest considers the most recently started row animations finished.
	/// </summary>
	private bool isEndAnimation()
	{
		return screenQuest.IsEndAnimation(this.animationObjects_);
	}

	public override void update()
	{
		base.update();
		// While the character info view is open, the whole update returns early, so the state
		// machine and the FP refresh pause.
		if ((int)base.sendMessageScreen(screenMyPage.eReceiveMessage.IsInfoCharacter, new object[0]) == 1)
		{
			return;
		}
		switch (this.step_)
		{
		case objectQuestSupporter.eStep.LoadInit:
			// LoadInit only advances, so Load begins on the next frame.
			this.step_ = objectQuestSupporter.eStep.Load;
			break;
		case objectQuestSupporter.eStep.Load:
			if (!this.gridReposition_)
			{
				break;
			}
			this.step_ = objectQuestSupporter.eStep.InInit;
			break;
		case objectQuestSupporter.eStep.InInit:
		{
			Vector3 localPosition = this.getManageGameObject(2).transform.localPosition;
			this.getManageGameObject(2).transform.localPosition = new Vector3(0f, localPosition.y, localPosition.z);
			this.setManageObjectVisible(0, true);
			this.getManageGameObject(0).animation.Play("ui_06_frselect-in");
			this.playInAnimation();
			for (int i = 0; i < this.buttons_.Length; i++)
			{
				// Registers every row with the active controller added in initialize, each with
				// the value 10000.
				this.activeControll_.AddObject(this.buttons_[i].getGameObject(), null, 10000);
			}
			this.step_ = objectQuestSupporter.eStep.In;
			break;
		}
		case objectQuestSupporter.eStep.In:
			// In waits for both the row animations and the title animation before accepting input.
			if (!this.isEndAnimation())
			{
				break;
			}
			if (this.getManageGameObject(0).animation.isPlaying)
			{
				break;
			}
			this.step_ = objectQuestSupporter.eStep.WaitInit;
			break;
		case objectQuestSupporter.eStep.WaitInit:
			this.selectButton_ = objectQuestSupporter.eButtonLocalId.None;
			this.step_ = objectQuestSupporter.eStep.Wait;
			break;
		case objectQuestSupporter.eStep.Wait:
			// Wait leaves on a forced close or on any recorded selection.
			if (!this.forceClose_ && objectQuestSupporter.eButtonLocalId.None == this.selectButton_)
			{
				break;
			}
			this.step_ = objectQuestSupporter.eStep.OutInit;
			break;
		case objectQuestSupporter.eStep.OutInit:
			this.getManageGameObject(0).animation.Play("ui_06_frselect-out");
			this.playOutAnimation();
			this.step_ = objectQuestSupporter.eStep.Out;
			break;
		case objectQuestSupporter.eStep.Out:
			if (!this.isEndAnimation())
			{
				break;
			}
			if (this.getManageGameObject(0).animation.isPlaying)
			{
				break;
			}
			// Back returns to the Mission category and Item moves on to Confirm; a forced close
			// changes nothing and goes straight to End.
			if (!this.forceClose_)
			{
				switch (this.selectButton_)
				{
				case objectQuestSupporter.eButtonLocalId.Back:
					base.sendMessageScreen(screenQuest.eReceiveMessage.ChangeCategory, new object[]
					{
						screenQuest.eCategory.Mission
					});
					break;
				case objectQuestSupporter.eButtonLocalId.Item:
					base.sendMessageScreen(screenQuest.eReceiveMessage.ChangeCategory, new object[]
					{
						screenQuest.eCategory.Confirm
					});
					break;
				}
			}
			this.step_ = objectQuestSupporter.eStep.End;
			break;
		// End is terminal; the IsClose query reports true from here.
		case objectQuestSupporter.eStep.End:
			break;
		}
		this.UpdateFp();
	}

	/// <summary>
	/// Recomputes every row's FP text, truncating toward zero, e.g. add_fp 15 with rate.fp 1.5
	/// gives 22. Without bonus data or a bonus FP rate, the raw add_fp is shown.
	/// </summary>
	private void UpdateFp()
	{
		StoryBonusRateData storyBonusRateData = null;
		if (this.questBonusData_ != null)
		{
			storyBonusRateData = this.questBonusData_.getBonusFp();
		}
		if (storyBonusRateData != null)
		{
			for (int i = 0; i < this.buttons_.Length; i++)
			{
				Base2DObject base2DObject = this.buttons_[i];
				UILabel component = base2DObject.getManageGameObject(8).GetComponent<UILabel>();
				INetReqMypages_getAsyncMypageData.SSupporter sSupporter = this.supporterList_[i];
				if (component != null)
				{
					int num = (int)((float)sSupporter.add_fp * storyBonusRateData.rate.fp);
					component.text = SystemManager.getMessageManager().getFormatMessage(EResourceMessage.SYSTEM, 87, new object[]
					{
						num.ToString()
					});
				}
			}
		}
		else
		{
			for (int j = 0; j < this.buttons_.Length; j++)
			{
				Base2DObject base2DObject2 = this.buttons_[j];
				UILabel component2 = base2DObject2.getManageGameObject(8).GetComponent<UILabel>();
				INetReqMypages_getAsyncMypageData.SSupporter sSupporter2 = this.supporterList_[j];
				if (component2 != null)
				{
					int add_fp = sSupporter2.add_fp;
					component2.text = SystemManager.getMessageManager().getFormatMessage(EResourceMessage.SYSTEM, 87, new object[]
					{
						add_fp.ToString()
					});
				}
			}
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

	/// <summary>
	/// Hides the object, drops the animation list, asks each row to die and frees all icon textures
	/// before the base release.
	/// </summary>
	public override void release()
	{
		this.setActiveFlag(false);
		if (this.animationObjects_ != null)
		{
			this.animationObjects_.Clear();
		}
		for (int i = 0; i < this.buttons_.Length; i++)
		{
			this.buttons_[i].requestDead();
		}
		this.resourceIdContainer_.ReleaseResourceAll();
		base.release();
	}

	/// <summary>
	/// Button input is passed straight to the base while character info is open, and is handled
	/// here only in Wait. Id 13 with local Back or Item records the choice, and Item also forwards
	/// iUserValue_ to the screen as the chosen supporter. Id 1 with the system Back acts like Back,
	/// and anything else falls through to the base.
	/// </summary>
	public override bool sendButtonMessage(InputReceiveParam pParam)
	{
		if ((int)base.sendMessageScreen(screenMyPage.eReceiveMessage.IsInfoCharacter, new object[0]) == 1)
		{
			return base.sendButtonMessage(pParam);
		}
		if (this.step_ == objectQuestSupporter.eStep.Wait)
		{
			if (pParam.iId_ == 13)
			{
				switch ((objectQuestSupporter.eButtonLocalId)pParam.iLocalId_)
				{
				case objectQuestSupporter.eButtonLocalId.Back:
					GameManager.playSe(GameManager.eSeType.SeType_Cancel);
					this.selectButton_ = objectQuestSupporter.eButtonLocalId.Back;
					return true;
				case objectQuestSupporter.eButtonLocalId.Item:
					GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
					base.sendMessageScreen(screenQuest.eReceiveMessage.SetSupporter, new object[]
					{
						pParam.iUserValue_
					});
					this.selectButton_ = objectQuestSupporter.eButtonLocalId.Item;
					return true;
				}
			}
			else if (pParam.iId_ == 1 && eButtonSystemLocalId.Back == (eButtonSystemLocalId)pParam.iLocalId_)
			{
				GameManager.playSe(GameManager.eSeType.SeType_Cancel);
				this.selectButton_ = objectQuestSupporter.eButtonLocalId.Back;
				return true;
			}
		}
		return base.sendButtonMessage(pParam);
	}

	/// <summary>
	/// A tap selects a supporter only in Wait and only with a single int argument; otherwise it
	/// logs an error or falls through to the base. A long press opens character info in any step.
	/// Close sets forceClose_, which takes effect when Wait is reached. IsClose returns a boolean
	/// that is true only at End.
	/// </summary>
	public override object messageCallback(object message, object[] args)
	{
		if (message is UnitIcon.eMessage)
		{
			switch ((UnitIcon.eMessage)message)
			{
			case UnitIcon.eMessage.OnTap:
				if (this.step_ != objectQuestSupporter.eStep.Wait)
				{
					break;
				}
				if (!Utility.typeCheck(args, new Type[]
				{
					typeof(int)
				}))
				{
					DebugLog.PrintError("argument error", DebugLog.Category.ALL);
				}
				else
				{
					GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
					base.sendMessageScreen(screenQuest.eReceiveMessage.SetSupporter, new object[]
					{
						(int)args[0]
					});
					this.selectButton_ = objectQuestSupporter.eButtonLocalId.Item;
					return null;
				}
				break;
			case UnitIcon.eMessage.OnLongPress:
				GameManager.playSe(GameManager.eSeType.SeType_DecisionM);
				base.sendMessageScreen(screenMyPage.eReceiveMessage.CreateInfoCharacterParam, args);
				return null;
			}
		}
		if (message is screenQuest.eSendMessage)
		{
			switch ((screenQuest.eSendMessage)message)
			{
			case screenQuest.eSendMessage.Close:
				this.forceClose_ = true;
				return null;
			case screenQuest.eSendMessage.IsClose:
				return this.step_ == objectQuestSupporter.eStep.End;
			}
		}
		return base.messageCallback(message, args);
	}

	private enum EUiButtonObject
	{
		Button,
		ButtonBg,
		Icon_eq_fre,
		Icon_eq_fre_2,
		Tag_friend_fre,
		Icon_chara_fre,
		Fr_level_fre,
		Fr_name_fre,
		Fr_point_fre,
		Fr_equip_fre,
		Fr_equip_fre_2,
		UserTitleIcon,
		UserTitleName,
		Max
	}

	/// <summary>
	/// Positions in szUiObjectName in the same order; the code uses the matching numbers directly.
	/// </summary>
	private enum EUiObject
	{
		Title,
		TitleText,
		ScrollView,
		ScrollBar,
		Atari,
		Grid,
		Button,
		Visible,
		Max
	}

	/// <summary>
	/// The non-zero values match the local ids that sendButtonMessage compares against; None marks
	/// no choice.
	/// </summary>
	private enum eButtonLocalId
	{
		None = 0,
		Back = 17,
		Item = 18
	}

	/// <summary>
	/// Stages in the order update walks them; each case moves at most one stage per frame.
	/// </summary>
	private enum eStep
	{
		LoadInit,
		Load,
		InInit,
		In,
		WaitInit,
		Wait,
		OutInit,
		Out,
		End
	}
}
