/*
 * Shows the raid menu's supporter list: one row per supporter from the owning screen, each filled
 * with labels and icons, driven by a per-frame step machine. The machine waits for the grid's
 * first reposition, plays the in-animations, waits for a choice or a forced close, plays the
 * out-animations, then asks the raid menu to change category. initialize must run first, because
 * it builds supporterList_, buttons_ and scrollView_, which update, UpdateFp, OnReposition and
 * release all read. Choices that pick a supporter or go back are accepted only in the Wait step
 * and are only recorded in selectButton_, and update acts on them. Every icon texture request goes
 * into resourceIdContainer_, and release frees them together.
 */
using UnityEngine;
using System.Collections.Generic;

public class objectRaidMenuSupporter : Base2DObject
{
	/// <summary>
	/// Threshold for scrolling: with fewer supporters than this, initialize disables the scroll
	/// view and hides the scroll bar, so 4 supporters turn scrolling off and 5 turn it on.
	/// </summary>
	private const int NUM_SCROLL = 5;                   // 表示行数

	/// <summary>
	/// Each value is used as an index into the objects set up from szUiObjectName, so the order
	/// here must stay in step with that array; Max is a count, not an entry.
	/// </summary>
	enum EUiObject
	{
		Title = 0,
		TitleText,
		ScrollView,
		ScrollBar,
		Atari,
		Grid,
		Button,
		Visible,
		Max,
	}

	/// <summary>
	/// Indexes the row objects that each button sets up from szUiButtonObjectName, so the order
	/// must stay aligned with that array; Max is a count.
	/// </summary>
	enum EUiButtonObject
	{
		Button = 0,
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
		Max,
	}

	/// <summary>
	/// Compared against pParam.iLocalId_ in sendButtonMessage; Item follows Back and so is 52. None
	/// means nothing has been chosen yet, and the Wait step polls for a change from it.
	/// </summary>
	enum eButtonLocalId
	{
		None = 0,
		Back = 51,
		Item,
	}

	/// <summary>
	/// Steps run in declared order; each Init step does its work once and moves on, so every
	/// transition takes at least one update call.
	/// </summary>
	enum eStep
	{
		LoadInit = 0,
		Load,
		InInit,
		In,
		WaitInit,
		Wait,
		OutInit,
		Out,
		End,
	}

	private eStep step_ = eStep.LoadInit;			// ステップ
	/// <summary>
	/// Index i here matches buttons_[i] and the value given to that row's UIButtonMessage and
	/// UnitIcon tap callback, so SetSupporter always receives a list index.
	/// </summary>
	List<INetReqMypages_getAsyncMypageData.SSupporter> supporterList_;	// サポート一覧
	/// <summary>
	/// One row per supporter; when the list is empty this is a zero-length array and every loop
	/// over it does nothing.
	/// </summary>
	private Base2DObject[] buttons_;
	private UIScrollView scrollView_;
	/// <summary>
	/// Objects returned by the screenRaidMenu in/out animation helpers; stays null until the first
	/// animation starts, which release checks for.
	/// </summary>
	private List<GameObject> animationObjects_;
	/// <summary>
	/// Order must match EUiObject, since the enum values index these names.
	/// </summary>
	private static readonly string[] szUiObjectName = {		// オブジェクト一覧
		"title_fre",
		"label_fre",
		"frlist-scroll_fre",
		"scroll_fre",
		"atari_fre",
		"grid_fre",
		"frlist_fre",
		"visible_fre",
	};

	private static readonly string[] szUiButtonObjectName = {	// ボタンオブジェクト一覧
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
		"fr-name_degree",
	};

	/// <summary>
	/// Written by the input handlers only during Wait and cleared in WaitInit; the Out step reads
	/// it to pick the next category.
	/// </summary>
	eButtonLocalId selectButton_ = eButtonLocalId.None;
	UIActiveControll activeControll_ = null;
	/// <summary>
	/// Set once by OnReposition; the Load step does not advance until it is true.
	/// </summary>
	bool gridReposition_ = false;
	/// <summary>
	/// Set by the Close message; it ends Wait like a choice, but the Out step then skips the
	/// category change.
	/// </summary>
	bool forceClose_ = false;
	/// <summary>
	/// Collects the ids of every texture request made for row icons so release can free them in one
	/// call.
	/// </summary>
	ResourceIdContainer resourceIdContainer_ = new ResourceIdContainer();

	/// <summary>
	/// Built in initialize from the raid bonus lists; UpdateFp reads its fp bonus every frame.
	/// </summary>
	questBonusData questBonusData_ = null;
	
	/*----------------------------------------------------------------------------------*/
	/* 初期化                                                                           */
	/*----------------------------------------------------------------------------------*/
	public override void initialize()
	{
		base.initialize();

		MessageManager msgMng = SystemManager.getMessageManager();

		// サポート一覧取得
		supporterList_ = (List<INetReqMypages_getAsyncMypageData.SSupporter>)sendMessageScreen(screenMyPage.eReceiveMessage.GetSupporterList);

		// Both bonus lists are fetched with as, so they are null if the screen answers with
		// another type; they are passed on to questBonusData_ as they are.
		List<INetReqMypages_getAsyncMypageData.CQuestBonusRate> bonusList
			= sendMessageScreen(screenMyPage.eReceiveMessage.GetQuestBonusRateList) as List<INetReqMypages_getAsyncMypageData.CQuestBonusRate>;
		List<INetReqMypages_getAsyncMypageData.SStoryBonus> raidBonusList
			= sendMessageScreen(screenMyPage.eReceiveMessage.GetRaidBonusList) as List<INetReqMypages_getAsyncMypageData.SStoryBonus>;

		questBonusData_ = new questBonusData();
		questBonusData_.init(null, null, null, raidBonusList, bonusList);

		// supporterList_ is fetched with a direct cast, so count assumes a list came back; zero
		// supporters yields no rows but the rest of the setup still runs.
		int count = supporterList_.Count;

		// 2Dオブジェクト初期化
		setupManageObjects(szUiObjectName);
		setActiveFlag(true);				// アクティブに設定
		// The title animation is stopped here so it does not play before InInit starts it by name.
		getManageGameObject((int)EUiObject.Title).animation.Stop();

		getManageGameObject((int)EUiObject.TitleText).GetComponent<UILabel>().text = msgMng.getMessage(EResourceMessage.START_AUTO, 156);
		{
			Rect rect = Utility.calcWidgetsRect(getManageGameObject((int)EUiObject.Visible));
			// Moves the Visible widget's left edge to one and a half screen widths left of the
			// origin; with a maximum width of 1280, xMin becomes -1920.
			rect.xMin = -SystemManager.getScreenWidthMax() * 1.5f;
			Utility.setWidgetRect(getManageGameObject((int)EUiObject.Visible), rect);
		}
		// Rows are registered with this component in InInit, not here.
		activeControll_ = Utility.getOrAddComponent<UIActiveControll>(getManageGameObject((int)EUiObject.Visible));

		// オブジェクト作成
		buttons_ = new Base2DObject[count];
		if (count > 0) {
			// 座標設定
			Vector3 pos = getManageObject((int)EUiObject.Button).getRootGameObject().transform.localPosition;
			for (int i = 0; i < count; i++) {
				buttons_[i] = getManageObject((int)EUiObject.Button, "button_" + i);
				initializeImmediate(addObject(buttons_[i], buttons_[i].getRootGameObject()));
				// Each row starts at the template's position, lowered by i units, so row 2 sits at
				// pos.y - 2.
				buttons_[i].getGameObject().transform.localPosition = new Vector3(pos.x, pos.y - i, pos.z);

				Base2DObject button = buttons_[i];
				button.setupManageObjects(szUiButtonObjectName);
				// The row index is what later arrives as pParam.iUserValue_ and is forwarded to
				// SetSupporter.
				button.getManageGameObject((int)EUiButtonObject.Button).GetComponent<UIButtonMessage>().SetValue(i);
				INetReqMypages_getAsyncMypageData.SSupporter data = supporterList_[i];
				button.setManageObjectVisible((int)EUiButtonObject.Icon_eq_fre, true);
				button.setManageObjectVisible((int)EUiButtonObject.Icon_eq_fre_2, true);
				// The friend tag is shown only when is_friend is nonzero.
				button.setManageObjectVisible((int)EUiButtonObject.Tag_friend_fre, (data.is_friend != 0) ? true : false);
				button.setManageObjectVisible((int)EUiButtonObject.Icon_chara_fre, true);

				button.setManageObjectVisible((int)EUiButtonObject.Fr_level_fre, true);
				button.setManageObjectVisible((int)EUiButtonObject.Fr_name_fre, true);
				button.setManageObjectVisible((int)EUiButtonObject.Fr_point_fre, true);
				button.setManageObjectVisible((int)EUiButtonObject.Fr_equip_fre, true);
				button.setManageObjectVisible((int)EUiButtonObject.Fr_equip_fre_2, true);
				button.getManageGameObject((int)EUiButtonObject.Fr_level_fre).GetComponent<UILabel>().text = SystemManager.getMessageManager().getMessage(EResourceMessage.SYSTEM, 85) + data.lv.ToString();
				button.getManageGameObject((int)EUiButtonObject.Fr_name_fre).GetComponent<UILabel>().text = data.nickname;
				// Base fp before any bonus; UpdateFp rewrites this label on every update.
				button.getManageGameObject((int)EUiButtonObject.Fr_point_fre).GetComponent<UILabel>().text = SystemManager.getMessageManager().getFormatMessage(EResourceMessage.SYSTEM, 87, new object[] {data.add_fp.ToString()});

				string eqName;
				INetReqMypages_getAsyncMypageData.SEquip[] eqList = data.equip_list;
				// Each equip label takes the matching entry of equip_list or goes blank, so a list
				// with one entry fills the first label and clears the second, and a null list
				// clears both.
				if (eqList != null && eqList.Length >= 1) {
					eqName = GameManager.getEquipName(eqList[0]);
					button.getManageGameObject((int)EUiButtonObject.Fr_equip_fre).GetComponent<UILabel>().text = eqName;
				}
				else {
					button.getManageGameObject((int)EUiButtonObject.Fr_equip_fre).GetComponent<UILabel>().text = string.Empty;
				}
				if (eqList != null && eqList.Length >= 2) {
					eqName = GameManager.getEquipName(eqList[1]);
					button.getManageGameObject((int)EUiButtonObject.Fr_equip_fre_2).GetComponent<UILabel>().text = eqName;
				}
				else {
					button.getManageGameObject((int)EUiButtonObject.Fr_equip_fre_2).GetComponent<UILabel>().text = string.Empty;
				}

				// サポートキャラ
				if (data.leader_unit_data != null) {
					GameObject charaParent = button.getManageGameObject((int)EUiButtonObject.Icon_chara_fre);
					UIWidget charaWidget = charaParent.GetComponent<UIWidget>();
					string charaResName = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_CharaUnitPng, data.leader_unit_data.image_no);
					
					UnitIcon unitIcon = new UnitIcon();
					// Passing i makes an OnTap message carry the row index in args[0], which
					// messageCallback forwards as the selected supporter.
					unitIcon.SetTapCallback(i);
					// This parameter reaches messageCallback on long press and is sent on to open
					// the character info window.
					unitIcon.SetLongPressCallback(screenMyPage.CreateInfoCharacterParam.Create(data.leader_unit_data, data.equip_list, false, true));
					unitIcon.parentObject = charaParent;
					addObject(unitIcon, string.Empty);
					unitIcon.SetUnitData(data.leader_unit_data);
					// The request id is stored in resourceIdContainer_ so release can free this
					// texture.
					unitIcon.SetTexture(resourceIdContainer_.Add(ResourceManager.requestLoadCache(charaResName, EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE)));
					// The icon is sized to its parent widget and drawn one depth above it so it
					// covers the placeholder.
					unitIcon.setScale(new Vector3(charaWidget.width, charaWidget.height, 1));
					unitIcon.setDepthVal(charaWidget.depth + 1);
					unitIcon.SetAppend(DataList.eAppendType.None);
					if (data.is_friend != 0) {
						unitIcon.SetMark(DataList.eMarkType.Friend);
					}
					else {
						unitIcon.SetMark(DataList.eMarkType.None);
					}
					unitIcon.SetBoost(data.leader_unit_data.unit_id);
				}
				// The equipment icons are guarded against a null list here, as the labels above are.
				if (data.equip_list != null) {
					// The first and second equip icons are created independently, so a one-item
					// list gets only the first icon.
					if (data.equip_list.Length >= 1) {

						GameObject eqParent = button.getManageGameObject((int)EUiButtonObject.Icon_eq_fre);
						UIWidget eqWidget = eqParent.GetComponent<UIWidget>();
						string eqResName = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_EquipPng, data.equip_list[0].image_no);
						
						UnitIcon unitIcon = new UnitIcon();
						unitIcon.parentObject = eqParent;
						addObject(unitIcon, string.Empty);
						unitIcon.SetCategory(DataList.eCategory.Equip);
						unitIcon.SetRarity(data.equip_list[0].rarity);
						unitIcon.SetUpperText(string.Empty);
						unitIcon.SetUnderText(string.Empty);
						unitIcon.SetTexture(resourceIdContainer_.Add(ResourceManager.requestLoadCache(eqResName, EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE)));
						unitIcon.setScale(new Vector3(eqWidget.width, eqWidget.height, 1));
						unitIcon.setDepthVal(eqWidget.depth + 1);
					}
					if (data.equip_list.Length >= 2) {
						GameObject eqParent = button.getManageGameObject((int)EUiButtonObject.Icon_eq_fre_2);
						UIWidget eqWidget = eqParent.GetComponent<UIWidget>();
						string eqResName = GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_EquipPng, data.equip_list[1].image_no);
						
						UnitIcon unitIcon = new UnitIcon();
						unitIcon.parentObject = eqParent;
						addObject(unitIcon, string.Empty);
						unitIcon.SetCategory(DataList.eCategory.Equip);
						unitIcon.SetRarity(data.equip_list[1].rarity);
						unitIcon.SetUpperText(string.Empty);
						unitIcon.SetUnderText(string.Empty);
						unitIcon.SetTexture(resourceIdContainer_.Add(ResourceManager.requestLoadCache(eqResName, EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE)));
						unitIcon.setScale(new Vector3(eqWidget.width, eqWidget.height, 1));
						unitIcon.setDepthVal(eqWidget.depth + 1);
					}
				}

				// A title appears only for a positive title_id; otherwise both title objects are
				// hidden and their text and texture are cleared.
				if (data.title_data.title_id > 0) {
					button.setManageObjectVisible((int)EUiButtonObject.UserTitleName, true);
					button.setManageObjectVisible((int)EUiButtonObject.UserTitleIcon, true);
					button.getManageGameObject((int)EUiButtonObject.UserTitleName).GetComponent<UILabel>().text = data.title_data.title_name;
					button.getManageGameObject((int)EUiButtonObject.UserTitleIcon).GetComponent<UITexture>().mainTexture
						= ResourceManager.getTexture(Common.GlobalWork.GetDegreeTitleIconResId(data.title_data.title_rank));
				} else {
					button.setManageObjectVisible((int)EUiButtonObject.UserTitleName, false);
					button.setManageObjectVisible((int)EUiButtonObject.UserTitleIcon, false);
					button.getManageGameObject((int)EUiButtonObject.UserTitleName).GetComponent<UILabel>().text = string.Empty;
					button.getManageGameObject((int)EUiButtonObject.UserTitleIcon).GetComponent<UITexture>().mainTexture = null;
				}
			}
		}

		// グリッド構築
		UIGrid grid = getManageGameObject((int)EUiObject.Grid).GetComponent<UIGrid>();
		// The callback fires when the grid lays out; repositionNow asks for that layout, and the
		// Load step waits for the callback to set gridReposition_.
		grid.onReposition = OnReposition;
		grid.repositionNow = true;
		// スクロールビュー設定
		GameObject scrollViewObj = getManageGameObject((int)EUiObject.ScrollView);
		scrollView_ = scrollViewObj.GetComponent<UIScrollView>();
		// The scroll position is reset here and again in OnReposition once the grid has its final
		// size.
		scrollView_.ResetPosition();

		// ヘルプ設定
		sendMessageScreen(screenMyPage.eReceiveMessage.HelpMessage, msgMng.getMessage(EResourceMessage.START_AUTO, 157));

		// スクロールバー非表示
		{
			Vector3 pos = getManageGameObject((int)EUiObject.ScrollView).transform.localPosition;
			// Moves the list one screen width to the left to keep it out of view until InInit
			// brings x back to 0.
			getManageGameObject((int)EUiObject.ScrollView).transform.localPosition = new Vector3(-SystemManager.getScreenWidthMax(), pos.y, pos.z);
		}
		if (NUM_SCROLL > count) {
			getManageGameObject((int)EUiObject.ScrollView).GetComponent<UIScrollView>().enabled = false;
			getManageGameObject((int)EUiObject.ScrollBar).SetActive(false);
		} else {
			getManageGameObject((int)EUiObject.ScrollView).GetComponent<UIScrollView>().enabled = true;
			getManageGameObject((int)EUiObject.ScrollBar).SetActive(true);
		}

		// 表示は一旦オフ
		setManageObjectVisible((int)EUiObject.Title, false);

		// 読み込みへ
		step_ = eStep.LoadInit;
	}

	// GridのRepositionイベント
	void OnReposition()
	{
		// Runs only on the first reposition: it fits the Atari widget to the grid's widget bounds,
		// resets the scroll view so its extent matches, and sets the flag that releases the Load
		// step.
		if (gridReposition_ == false) {
			Rect rect = Utility.calcWidgetsRect(getManageGameObject((int)EUiObject.Grid));
			rect.yMax = rect.yMax;
			rect.yMin = rect.yMin;
			Utility.setWidgetRect(getManageGameObject((int)EUiObject.Atari), rect);
			scrollView_.ResetPosition();
			gridReposition_ = true;
		}
	}
	
	/*----------------------------------------------------------------------------------*/
	/* 初期化(一回のみ)                                                                 */
	/*----------------------------------------------------------------------------------*/
	public override void _initialize()
	{
		base._initialize();
	}

	// animation in
	private void playInAnimation()
	{
		// Rows are collected last to first and handed with the Visible object to the raid menu
		// helper; each object it returns is then played with the clip In.
		List<GameObject> objs = new List<GameObject>(buttons_.Length);
		for (int i = buttons_.Length - 1; i >= 0; i--) {
			objs.Add(buttons_[i].getGameObject());
		}

		animationObjects_ = screenRaidMenu.AddInAnimation(objs, getManageGameObject((int)EUiObject.Visible));
		for (int i = 0; i < animationObjects_.Count; i++) {
			animationObjects_[i].animation.Play("In");
		}
	}
	
	// animation out
	private void playOutAnimation()
	{
		// Same reverse-order collection as the in-animation, but each returned object plays the
		// clip Out.
		List<GameObject> objs = new List<GameObject>(buttons_.Length);
		for (int i = buttons_.Length - 1; i >= 0; i--) {
			objs.Add(buttons_[i].getGameObject());
		}
		
		animationObjects_ = screenRaidMenu.AddOutAnimation(objs, getManageGameObject((int)EUiObject.Visible));
		for (int i = 0; i < animationObjects_.Count; i++) {
			animationObjects_[i].animation.Play("Out");
		}
	}
	
	// 終了チェック
	private bool isEndAnimation()
	{
		// Both In and Out poll this; it reports only on the objects from the most recent play
		// call.
		if (screenRaidMenu.IsEndAnimation(animationObjects_) == false) {
			return false;
		}
		return true;
	}

	/*----------------------------------------------------------------------------------*/
	/* 更新																				*/
	/*----------------------------------------------------------------------------------*/
	public override void update()
	{
		base.update();

		// 小ウインドウ表示中は処理停止
		if((int)sendMessageScreen(screenMyPage.eReceiveMessage.IsInfoCharacter) == 1) {
			return;
		}

		switch (step_) {
		// Spends one frame before Load begins checking for the grid reposition.
		case eStep.LoadInit:
			step_ = eStep.Load;
			break;
			
		// ロード中
		case eStep.Load:
			if (gridReposition_ == false) {
				break;
			}
			step_ = eStep.InInit;
			break;

		case eStep.InInit:
			{
				// Brings the list back from its off-screen x to 0 just before the in-animations
				// start.
				Vector3 pos = getManageGameObject((int)EUiObject.ScrollView).transform.localPosition;
				getManageGameObject((int)EUiObject.ScrollView).transform.localPosition = new Vector3(0.0f, pos.y, pos.z);
			}
			setManageObjectVisible((int)EUiObject.Title, true);
			getManageGameObject((int)EUiObject.Title).animation.Play("ui_06_frselect-in");
			playInAnimation();
			// Rows are handed to activeControll_ only after the in-animation has begun.
			for (int i = 0; i < buttons_.Length; i++) {
				activeControll_.AddObject(buttons_[i].getGameObject());
			}
			step_ = eStep.In;
			break;
			
		case eStep.In:
			// アニメーション終了待ち
			if (isEndAnimation() == false) {
				break;
			}
			// Both the row animations and the title animation must finish before input is
			// accepted.
			if (getManageGameObject((int)EUiObject.Title).animation.isPlaying) {
				break;
			}
			step_ = eStep.WaitInit;
			break;

		case eStep.WaitInit:
			// Clears any choice recorded before Wait, so only input made during Wait counts.
			selectButton_ = eButtonLocalId.None;
			step_ = eStep.Wait;
			break;

		case eStep.Wait:
			// A forced close or any recorded choice starts the out-animation; otherwise the step
			// stays at Wait.
			if (forceClose_ || selectButton_ != eButtonLocalId.None) {
				step_ = eStep.OutInit;
			}
			break;

		case eStep.OutInit:
			getManageGameObject((int)EUiObject.Title).animation.Play("ui_06_frselect-out");
			playOutAnimation();
			step_ = eStep.Out;
			break;
			
		case eStep.Out:
			// アニメーション終了待ち
			if (isEndAnimation() == false) {
				break;
			}
			if (getManageGameObject((int)EUiObject.Title).animation.isPlaying) {
				break;
			}
			// A forced close ends without changing category; Back leads to BattleInfo and Item to
			// Confirm. Wait exits only on a choice or a forced close, so selectButton_ cannot
			// still be None here unless forceClose_ is set.
			if (forceClose_ == false) {
				switch (selectButton_) {
				case eButtonLocalId.Back:
					sendMessageScreen(screenRaidMenu.eReceiveMessage.ChangeCategory, screenRaidMenu.eCategory.BattleInfo);
					break;
				case eButtonLocalId.Item:
					sendMessageScreen(screenRaidMenu.eReceiveMessage.ChangeCategory, screenRaidMenu.eCategory.Confirm);
					break;
				}
			}
			step_ = eStep.End;
			break;
			
		case eStep.End:
			// End does nothing further; IsClose reports true from here on.
			break;
		}

		// Runs every frame in every step once the info window check has passed, so the fp labels
		// follow the current bonus.
		UpdateFp();
	}

	private void UpdateFp()
	{
		// With a bonus, the shown fp is add_fp times rate.fp with the fraction dropped by the int
		// cast; with no bonus data, the raw add_fp is shown.
		StoryBonusRateData raidBonus = null;
		if (questBonusData_ != null) {
			raidBonus = questBonusData_.getBonusFp();
		}

		if (raidBonus != null) {
			for (int i = 0; i < buttons_.Length; i++) {
				Base2DObject button = buttons_[i];
				UILabel fpLabel = button.getManageGameObject((int)EUiButtonObject.Fr_point_fre).GetComponent<UILabel>();
				INetReqMypages_getAsyncMypageData.SSupporter data = supporterList_[i];
				// Rows without a UILabel on the fp object are skipped rather than failing.
				if (fpLabel != null) {
					int fpNum = (int)(data.add_fp * raidBonus.rate.fp);
					fpLabel.text = SystemManager.getMessageManager().getFormatMessage(EResourceMessage.SYSTEM, 87, new object[] { fpNum.ToString() });
				}
			}
		} else {
			for (int i = 0; i < buttons_.Length; i++) {
				Base2DObject button = buttons_[i];
				UILabel fpLabel = button.getManageGameObject((int)EUiButtonObject.Fr_point_fre).GetComponent<UILabel>();
				INetReqMypages_getAsyncMypageData.SSupporter data = supporterList_[i];
				if (fpLabel != null) {
					int fpNum = data.add_fp;
					fpLabel.text = SystemManager.getMessageManager().getFormatMessage(EResourceMessage.SYSTEM, 87, new object[] { fpNum.ToString() });
				}
			}
		}
	}

	/*----------------------------------------------------------------------------------*/
	/* 全ての画面描画が終わった後の、描画直前													*/
	/*----------------------------------------------------------------------------------*/
	public override void prepareDraw()
	{
		base.prepareDraw();
	}
	
	/*----------------------------------------------------------------------------------*/
	/* prepareDraw完了後の処理															*/
	/*----------------------------------------------------------------------------------*/
	public override void prepareProg()
	{
		base.prepareProg();
	}
	
	/*----------------------------------------------------------------------------------*/
	/*	消滅チェック																	*/
	/*----------------------------------------------------------------------------------*/
	public override bool dead()
	{
		return base.dead();
	}

	/*----------------------------------------------------------------------------------*/
	/*	解放																			*/
	/*----------------------------------------------------------------------------------*/
	public override void release()
	{
		// アクティブ設定
		setActiveFlag(false);

		// Null when no animation ever started; clearing drops this list's references only.
		if (animationObjects_ != null) {
			animationObjects_.Clear();
		}
		for (int i = 0; i < buttons_.Length; i++) {
			// Rows are only asked to die here; the framework removes them later.
			buttons_[i].requestDead();
		}
		// Frees every texture requested for leader and equip icons in one call.
		resourceIdContainer_.ReleaseResourceAll();

		base.release();
	}

	/*----------------------------------------------------------------------------------*/
	/* ボタンメッセージの送信															*/
	/*----------------------------------------------------------------------------------*/
	public override bool sendButtonMessage(InputReceiveParam pParam)
	{
		// 小ウインドウ表示中は処理停止
		if((int)sendMessageScreen(screenMyPage.eReceiveMessage.IsInfoCharacter) == 1) {
			// With the info window open, input goes straight to the base handler and no choice is
			// recorded.
			return base.sendButtonMessage(pParam);
		}
		
		// Outside Wait, presses fall through to the base handler, so taps during animations are
		// not recorded.
		if (eStep.Wait == step_) {
			// 戻るボタン
			if (pParam.iId_ == 18) {
				switch ((eButtonLocalId)pParam.iLocalId_) {
				case eButtonLocalId.Back:
					GameManager.playSe(GameManager.eSeType.SeType_Cancel);
					selectButton_ = eButtonLocalId.Back;
					return true;
				case eButtonLocalId.Item:
					GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
					// iUserValue_ is the row index set with SetValue in initialize.
					sendMessageScreen(screenRaidMenu.eReceiveMessage.SetSupporter, pParam.iUserValue_);
					selectButton_ = eButtonLocalId.Item;
					return true;
				}
			}
			else if (pParam.iId_ == 1) {
				// This id's Back is treated the same as this menu's own Back.
				switch ((eButtonSystemLocalId)pParam.iLocalId_) {
				case eButtonSystemLocalId.Back:
					GameManager.playSe(GameManager.eSeType.SeType_Cancel);
					selectButton_ = eButtonLocalId.Back;
					return true;
				}
			}
		}
		
		// Anything not handled above is passed to the base class unchanged.
		return base.sendButtonMessage(pParam);
	}

	public override object messageCallback(object message, object[] args)
	{
		// キャラ枠にタッチしたら選択
		if (message is UnitIcon.eMessage) {
			switch ((UnitIcon.eMessage)message) {
			case UnitIcon.eMessage.OnTap:
				// Taps outside Wait are ignored.
				if (eStep.Wait != step_) {
					break;
				}
				// The argument must be an int row index; anything else is logged and ignored.
				if (Utility.typeCheck(args, typeof(int)) == false) {
					DebugLog.PrintError("argument error", DebugLog.Category.ALL);
					break;
				}
				GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
				// args[0] is the index given to SetTapCallback, so the same supporter is chosen as
				// when the row button is pressed.
				sendMessageScreen(screenRaidMenu.eReceiveMessage.SetSupporter, (int)args[0]);
				selectButton_ = eButtonLocalId.Item;
				return null;
			// Long press is not limited to Wait and opens the info window, which then pauses
			// update and button input.
			case UnitIcon.eMessage.OnLongPress:
				GameManager.playSe(GameManager.eSeType.SeType_DecisionM);
				// キャラクター情報ウインドウ
				sendMessageScreen(screenMyPage.eReceiveMessage.CreateInfoCharacterParam, args);
				return null;
			}
		} else if (message is screenRaidMenu.eSendMessage) {
			switch ((screenRaidMenu.eSendMessage)message) {
			case screenRaidMenu.eSendMessage.Close:
				// If Close arrives before Wait, it takes effect once the step reaches Wait.
				forceClose_ = true;
				return null;
			case screenRaidMenu.eSendMessage.IsClose:
				// True only after the out-animations finish and any category change has been sent.
				return step_ == eStep.End ? true : false;
			}
		}
		return base.messageCallback(message, args);
	}
}
