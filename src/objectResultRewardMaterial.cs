/*
 * Shows the materials dropped by a quest result as icons that start as question marks and are
 * revealed one by one. The list scrolls so each revealed icon comes into view, then waits for Next
 * and tells the result screen to move on. initialize() splits each drop into stacks of at most 99
 * and builds one icon and one reveal effect per stack; update() runs the eStep state machine. The
 * grid's reposition callback sets gridReposition_, which Load waits for along with the textures. A
 * Next press both ends Wait and removes the pauses between reveals.
 */
using System.Collections.Generic;
using UnityEngine;

public class objectResultRewardMaterial : Base2DObject {
	
	/// <summary>
	/// Names the managed objects in EUiObject order, so the two must change together.
	/// </summary>
	private static readonly string[] szUiObjectName = new string[(int)EUiObject.Max] {
		"UI_08_kakutoku_sozai_win",
		"kakutoku_sozai_scroll_view",
		"kakutoku_sozai_scroll_grid",
		"kakutoku_sozai_scroll_atari",
		"kakutoku_sozai_effect01",
	};

	/// <summary>
	/// Icon edge size; the reveal effect is scaled by its inverse so the icon's 96 scale cancels
	/// out.
	/// </summary>
	static private float ICON_SIZE = 96;
	/// <summary>
	/// Seconds each scroll into view takes; SCROLL_WAIT_TIME is the pause before each reveal after
	/// the first.
	/// </summary>
	static private float SCROLL_TIME = 0.1f;
	static private float SCROLL_WAIT_TIME = 0.1f;

	/// <summary>
	/// With fewer than 16 stacks scrolling is forced off; with 16 or more, dragging is turned on
	/// once all are revealed.
	/// </summary>
	const int DRAG_ITEM_NUM = 16;

	private enum EUiObject
	{
		Window,
		ScrollView,
		Grid,
		Atari,
		Effect,
		Max,
	}

	private enum eButtonLocalId {
		None = 0,
		Next = 3,
	}
	
	private enum eStep {
		LoadInit = 0,
		Load,
		InInit,
		In,
		ScrollInit,
		Scroll,
		OpenInit,
		Open,
		WaitInit,
		Wait,
		OutInit,
		Out,
		End,
	}
	
	private enum eSelectButton {
		None = 0,
		Next,
	}
	
	private eStep step_ = eStep.LoadInit;
	private eSelectButton selectButton_ = eSelectButton.None;
	private ResourceIdContainer resourceIdContainer_ = new ResourceIdContainer();
	/// <summary>
	/// While this is positive and no button is pressed, update() only counts it down and runs no
	/// step.
	/// </summary>
	private float waitTimer_;
	private INetReqBattles_calcQuestResult.CResponce resultData_;
	private bool gridReposition_;
	/// <summary>
	/// Index of the icon being revealed; Open advances it.
	/// </summary>
	private int openIndex_;
	private UnitIcon[] iconList_;
	private Base2DObject[] effectList_;
	private uint[] iconTextureList_;
	private List<INetReqBattles_calcQuestResult.CDropMaterial> materials_;
	/// <summary>
	/// Distance still to scroll in the current Scroll step, reduced by what each frame applies.
	/// </summary>
	private float targetScrollY_;
	private float scrollTimer_;

	public objectResultRewardMaterial() {
	}

	public override void initialize() {
		base.initialize();

		setupManageObjects(szUiObjectName);
		
		resultData_ = sendMessageScreen((object)screenResult.eReceiveMessage.GetResultData) as INetReqBattles_calcQuestResult.CResponce;

		GameObject targetRoot     = getManageGameObject((int)EUiObject.ScrollView);
		GameObject grid           = getManageGameObject((int)EUiObject.Grid);
		GameObject win            = getManageGameObject((int)EUiObject.Window);
		GameObject template       = getManageGameObject((int)EUiObject.Effect);

		// Moves the effect template under the window, stops it playing by itself, raises its
		// widgets' depth by 100 and hides it.
		template.transform.parent = win.transform;
		template.animation.playAutomatically = false;

		foreach(UIWidget widget in template.GetComponentsInChildren<UIWidget>(true)) {
			widget.depth += 100;
		}
		template.SetActive(false);

		materials_ = new List<INetReqBattles_calcQuestResult.CDropMaterial>();
		// Splits each drop into stacks of at most 99: amount 250 gives 99, 99 and 52. The do-while
		// adds one entry even when the amount is 0 or less.
		foreach(INetReqBattles_calcQuestResult.CDropMaterial material in resultData_.get_materials) {
			int amount = material.amount;
			do
			{
				int count = amount;
				if(count > 99) {
					count = 99;
				}

				INetReqBattles_calcQuestResult.CDropMaterial data = new INetReqBattles_calcQuestResult.CDropMaterial();
				data.id = material.id;
				data.amount = count;
				data.image_no = material.image_no;
				materials_.Add(data);
				amount -= count;
			}
			while(amount > 0);

		}

		int iconNum = materials_.Count;
		iconList_ = new UnitIcon[iconNum];
		effectList_ = new Base2DObject[iconNum];
		iconTextureList_ = new uint[iconNum];

		// Each icon starts as a question-mark placeholder with empty texts; OpenInit sets the real
		// texture and texts.
		for(int i = 0; i < iconNum; i++) {
			UnitIcon icon = new UnitIcon();
			icon.parentObject = grid;
			icon.setScale(new Vector3(ICON_SIZE, ICON_SIZE, ICON_SIZE));
			icon.SetCategory(DataList.eCategory.QuestionItem, false);
			icon.SetTexture(resourceIdContainer_.Add(ResourceManager.requestLoadCache(GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_QuestionPng,0), EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE, false)));
			icon.SetUpperText(string.Empty);
			icon.SetUnderText(string.Empty);
			icon.SetEquip(0);
			icon.SetFavorite(false);
			icon.SetFilter(DataList.eFilter.None);
			icon.SetRarity(0);
			initializeImmediate(addObject(icon, string.Empty));
			iconList_[i] = icon;

			// Each icon gets its own effect named effect_i, parented at the icon's centre.
			Base2DObject effect = getManageObject((int)EUiObject.Effect, "effect_" + i);
			initializeImmediate(addObject(effect, effect.getRootGameObject()));
			effect.getGameObject().transform.parent = icon.getGameObject().transform;
			effect.getGameObject().transform.localPosition = Vector3.zero;
			effect.getGameObject().transform.localScale = Vector3.one / ICON_SIZE;
			effectList_[i] = effect;
		}

		UIGrid uiGrid = getManageGameObject((int)EUiObject.Grid).GetComponent<UIGrid>();
		// Repositioning the grid calls OnReposition, which the Load step waits on.
		uiGrid.onReposition = OnReposition;
		uiGrid.repositionNow = true;

		UIScrollView scrollView = targetRoot.GetComponent<UIScrollView>();
		scrollView.ResetPosition();

		setActiveFlag(true);

		// Samples the window clip at time 0 and disables it again, so the window holds its
		// first-frame pose before result_in plays.
		AnimationState state;
		state = win.animation[win.animation.clip.name];
		state.time = 0;
		state.enabled = true;
		state.weight = 1;
		win.animation.Sample();
		state.enabled = false;

		// Dragging stays off during the reveal; WaitInit turns it on only for 16 or more stacks.
		UIDragScrollView dragScrollView = getManageGameObject((int)EUiObject.Atari).GetComponent<UIDragScrollView>();
		dragScrollView.enabled = false;
		if(materials_.Count < DRAG_ITEM_NUM) {
			getManageGameObject((int)EUiObject.ScrollView).GetComponent<UIScrollView>().forceScrollStop = true;
		}

		selectButton_ = eSelectButton.None;
		openIndex_ = 0;

		step_ = eStep.LoadInit;
	}

	/// <summary>
	/// Acts only once: it fits the Atari drag area to the laid-out grid, resets the scroll view,
	/// and sets gridReposition_ so later repositions are ignored.
	/// </summary>
	void OnReposition() {
        if (!gridReposition_) {
			Rect rect = Utility.calcWidgetsRect(getManageGameObject((int)EUiObject.Grid));
			Utility.setWidgetRect(getManageGameObject((int)EUiObject.Atari), rect);
			UIScrollView scrollView = getManageGameObject((int)EUiObject.ScrollView).GetComponent<UIScrollView>();
			scrollView.ResetPosition();

			gridReposition_ = true;
		}
	}

	public override void _initialize() {
		base._initialize();
	}

	public override void update() {
		base.update();

		// A Next press skips this countdown, which cancels the remaining pause.
		if(selectButton_ == eSelectButton.None && waitTimer_ > 0) {
			waitTimer_ -= Time.deltaTime;
			return;
		}

		eStep time;
		// Runs steps back to back in one frame while step_ keeps changing and no pause is pending;
		// a step that breaks without advancing ends the frame. After a skip, Open leaves
		// waitTimer_ at 0, so ScrollInit runs in the same frame.
		do {
			time = step_;
			switch(step_) {
			case eStep.LoadInit:
				// Queues every item texture now; OpenInit swaps each one in when its icon is
				// revealed.
				for(int i = 0; i < materials_.Count; i++) {
					iconTextureList_[i] = resourceIdContainer_.Add(ResourceManager.requestLoadCache(GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_ItemPng, materials_[i].image_no), EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE, false));
				}
				step_ = eStep.Load;
				break;
			case eStep.Load:
				if(!gridReposition_)
					break;
				if(!resourceIdContainer_.IsLoaded())
					break;
				step_ = eStep.InInit;
				break;
			case eStep.InInit:
				getManageGameObject((int)EUiObject.Window).animation.Play("result_in");
				GameManager.playVoice(11585);
				step_ = eStep.In;
				break;
			case eStep.In:
				if(getManageGameObject((int)EUiObject.Window).animation.isPlaying)
					break;
				selectButton_ = eSelectButton.None;
				// With no stacks the reveal is skipped; clearing selectButton_ keeps a press made
				// during the in-animation from skipping.
				step_ = (iconList_.Length > 0) ? eStep.OpenInit : eStep.WaitInit;
				break;
			case eStep.ScrollInit:
				// Builds the visible rect from the panel's base clip region shifted by its clip
				// offset. It scrolls only if the next icon's bottom lies below that rect;
				// otherwise Scroll ends on its first frame.
				UIPanel panel = getManageGameObject((int)EUiObject.ScrollView).GetComponent<UIPanel>();
				Vector4 clip = panel.baseClipRegion;
				Rect clipRect = new Rect();
				clipRect.width = clip.z;
				clipRect.height = clip.w;
				clipRect.center = new Vector2(clip.x, clip.y + panel.clipOffset.y);

				Rect iconRect = Utility.calcWidgetsRect(iconList_[openIndex_].getGameObject());
				if(iconRect.yMin < clipRect.yMin) {
					targetScrollY_ = clipRect.yMin - iconRect.yMin;
					scrollTimer_ = 0;
				} else {
					targetScrollY_ = 0;
					scrollTimer_ = SCROLL_TIME;
				}
				step_ = eStep.Scroll;
				break;
			case eStep.Scroll:
				UIPanel uiPanel = getManageGameObject((int)EUiObject.ScrollView).GetComponent<UIPanel>();

				scrollTimer_ += Time.deltaTime;
				float scrollValue;
				// Each frame applies scrollTimer_/SCROLL_TIME of the distance still left, and all
				// of it once 0.1 s is reached. From 100, a 0.05 s frame moves 50 and the next
				// moves the other 50. Moving clipOffset and the panel position in opposite
				// directions keeps the clip window in place while the content moves.
				if(scrollTimer_ >= SCROLL_TIME) {
					scrollValue = targetScrollY_;
					step_ = eStep.OpenInit;
				} else {
					scrollValue = targetScrollY_ * (scrollTimer_ / SCROLL_TIME);
				}

				Vector2 offset = uiPanel.clipOffset;
				offset.y -= scrollValue;
				uiPanel.clipOffset = offset;

				offset = uiPanel.transform.localPosition;
				offset.y += scrollValue;
				uiPanel.transform.localPosition = offset;
				targetScrollY_ -= scrollValue;

				break;
			case eStep.OpenInit:
				// Plays the icon's reveal effect and turns it into an item icon with its loaded
				// texture. The upper text comes from system message 86 with the amount in wide
				// digits, and the under text is the icon name for the material id.
				effectList_[openIndex_].setActiveFlag(true);
				effectList_[openIndex_].getGameObject().animation.Play();

				MessageManager msgManager = SystemManager.getMessageManager();
				iconList_[openIndex_].SetCategory(DataList.eCategory.Item, false);
				iconList_[openIndex_].SetTexture(iconTextureList_[openIndex_]);
				if(openIndex_ < materials_.Count) {
					iconList_[openIndex_].SetUpperText(msgManager.getFormatMessage(EResourceMessage.SYSTEM, 86, new object[] { Utility.convNumberHalfToWide(materials_[openIndex_].amount.ToString()) }));
					iconList_[openIndex_].SetUnderText(GameManager.getUniqueIdToIconName(materials_[openIndex_].id, 0));
				}
				step_ = eStep.Open;
				break;
			case eStep.Open:
				openIndex_++;
				// Before each further reveal it pauses for SCROLL_WAIT_TIME, unless Next was
				// pressed; the press stays recorded, so every later pause is zero too.
				if(openIndex_ < iconList_.Length) {	
					//スキップ時
					if(selectButton_ != eSelectButton.None) {
						waitTimer_ = 0f;
					} else {
						waitTimer_ = SCROLL_WAIT_TIME;
					}
					step_ = eStep.ScrollInit;
				} else {
					step_ = eStep.WaitInit;
				}
				break;
			case eStep.WaitInit:
				// Clears any press made during the reveal so only a fresh Next press leaves Wait.
				if(materials_.Count >= DRAG_ITEM_NUM) {
					UIDragScrollView dragScrollView = getManageGameObject((int)EUiObject.Atari).GetComponent<UIDragScrollView>();
					dragScrollView.enabled = true;
				}
				selectButton_ = eSelectButton.None;
				step_ = eStep.Wait;
				break;
			case eStep.Wait:
				if(selectButton_ != eSelectButton.None) {
					GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
					step_ = eStep.OutInit;
				}
				break;
			case eStep.OutInit:
				getManageGameObject((int)EUiObject.Window).animation.Play("result_out");
				step_ = eStep.Out;
				break;
			case eStep.Out:
				if(getManageGameObject((int)EUiObject.Window).animation.isPlaying)
					break;
				// Tells the result screen to move to its next category once result_out has
				// finished.
				sendMessageScreen((object)screenResult.eReceiveMessage.NextCategory);
				step_ = eStep.End;
				break;
			case eStep.End:
				setActiveFlag(false);
				break;
			}
		} while(waitTimer_ <= 0 && time != step_);
	}
	
	public override void prepareDraw() {
		base.prepareDraw();
	}
	
	public override void prepareProg() {
		base.prepareProg();
	}
	
	public override bool dead() {
		return base.dead();
	}
	
	public override void release() {
		// Frees the textures queued in initialize and LoadInit through the shared container.
		setActiveFlag(false);
		resourceIdContainer_.ReleaseResourceAll();
		base.release();
	}

	public override bool sendButtonMessage(InputReceiveParam pParam) {
		// Only Next in the Result group is recorded, in any step; update() decides what the press
		// means.
		switch((eButtonUniqueId)pParam.iId_) {
		case eButtonUniqueId.Result:
			switch((eButtonLocalId)pParam.iLocalId_) {
			case eButtonLocalId.Next:
				selectButton_ = eSelectButton.Next;
				break;
			}
			break;
		}
		return base.sendButtonMessage(pParam);
	}
}
