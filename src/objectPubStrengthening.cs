/// <summary>
/// Runs a screen where the player spends a hawkSprit_ balance to raise the level of three
/// categories, each shown as one board on a horizontally scrolling strip. initialize reads the
/// player data and pigData_ from the owning screen and keeps a deep copy as a backup. It then
/// builds the boards around currentPage_. Each frame, update advances the eStep state machine:
/// effect loading, an intro animation, button selection, gauge filling and a level-up effect, an
/// outro animation, and finally one network request reporting the amount spent per category.
/// sendButtonMessage only records input in selectButton_ or isStrengthening_, and update acts on it
/// on a later frame. If the request fails, the backup and the player's stored hawk value are
/// restored; if it succeeds, the returned data replaces the local copies.
/// </summary>
public class objectPubStrengthening : Base2DObject
{
	/// <summary>
	/// Each value is an index into szUiObjectName, which setupManageObjects registers in order, so
	/// both lists must keep the same order.
	/// </summary>
	private enum eUiObject
	{
		Main = 0,
		AnimTitle, AnimArrow, AnimList, AnimGauge, AnimPig, AnimHome,
		ScrollView,
		BoardBase,
		BoardGrid,
		ExpGauge,
		Button,
		ImgButton,
		ImgHome,
		TextLevelUpExp,
		EffectStamp,
		EffectButton,
		EffectLevelUp,
	};

	/// <summary>
	/// Each value is an index into szUiBoardObject, which is registered on every board, so both
	/// lists must keep the same order.
	/// </summary>
	private enum eUiBoardObject
	{
		Icon = 0,
		BaseType,
		Level,
		NextLevel,
		Result,
	};

	/// <summary>
	/// Entry order must match eUiObject; each position becomes the managed object index used by
	/// getManageGameObject.
	/// </summary>
	private string[] szUiObjectName = new string[]
	{
		"UI_13_boar_hat_strength",
		"title_bh_st",
		"arw_bh_st",
		"list_bh_st",
		"gauge_bh_st",
		"img_bh_hawk",
		"act_bh_home",
		"stlist_bh_scroll_view",
		"pos_bh_stlist",
		"grid_bh_stlist",
		"gauge_bh_st00",
		"btn_bh_ga00",
		"img_ga_btn00",
		"img_home01",
		"txt_bh_ga01",
		"stamp_bh_ok",
		"ef_ga_btn00",
		"UI_13_lv_up_font"
	};

	/// <summary>
	/// Entry order must match eUiBoardObject.
	/// </summary>
	private readonly string[] szUiBoardObject = new string[]
	{
		"icn_bh_st00",
		"txt_bh_st00",
		"txt_bh_st01",
		"txt_bh_st02",
		"txt_bh_st03",
	};

	/// <summary>
	/// Indexed by page number, so the order follows eBaseType: Pub, Craft, Cock.
	/// </summary>
	private readonly string[] IconSpriteNameList = new string[]
	{
		"bh_category_img02",
		"bh_category_img00",
		"bh_category_img01",
	};
	/// <summary>
	/// getButtonSpriteName picks index 0 when hawkSprit_ is available and index 1 otherwise.
	/// </summary>
	private readonly string[] ButtonSpriteNameList = new string[]
	{
		"button-active",
		"button-noactive"
	};

	/// <summary>
	/// States walked by update, roughly in declaration order; Select is the idle state that
	/// scrolling and strengthening return to.
	/// </summary>
	private enum eStep
	{
		LoadInit = 0,
		Load,
		InInit,
		In,
		SelectInit,
		Select,
		ButtonScroll,
		GaugeEffect,
		LevelUpEffect,
		OutInit,
		Out,
		NetStrengtheningInit,
		NetStrengtheningWait,
		End,
		NetError,
	};

	/// <summary>
	/// Matched against InputReceiveParam.iLocalId_ for buttons whose unique id is Pub, so these
	/// numbers must equal the local ids set on those UI buttons.
	/// </summary>
	private enum eButtonLocalId
	{
		None = 0,
		Back = 14,
		Left = 15,
		Right = 16,
		Strength = 17,
	};

	/// <summary>
	/// Serves as category, page index and board index at once; MAX is the page count of three and
	/// sizes strengthBoard_ and amountList_, and it is also the modulus for wrap-around paging.
	/// </summary>
	private enum eBaseType
	{
		Pub = 0,
		Craft,
		Cock,
		MAX,
	};

	/// <summary>
	/// Where a board sits relative to currentPage_; see getPageType.
	/// </summary>
	private enum ePageType
	{
		Current = 0,
		Left,
		Right,
		Other,
	};

	/// <summary>
	/// Set by sendButtonMessage and consumed in the Select step, which resets it to None so that
	/// each press acts only once.
	/// </summary>
	private eButtonLocalId selectButton_ = eButtonLocalId.None;
	private eStep step_ = eStep.LoadInit;
	private UIScrollView uiScrollView_ = null;
	private SpringPosition springPosition_ = null;
	/// <summary>
	/// Working copy from the owning screen; exp and lv inside it are changed in place while the
	/// gauge fills, before any server response.
	/// </summary>
	private INetReqBases_powerUp.SBase pigData_ = null;
	/// <summary>
	/// Stays null until netInvestedPoint creates the request that NetStrengtheningWait polls.
	/// </summary>
	private INetReqBases_powerUp netPowerUp_ = null;
	/// <summary>
	/// Set by the Close message; acted on only in the Select step.
	/// </summary>
	private bool forceClose_ = false;
	private int currentPage_ = 0;
	/// <summary>
	/// Distance between neighbouring boards, read from the grid's UIWrapContent item size.
	/// </summary>
	private int boardInterval_ = 0;
	private Base2DObject[] strengthBoard_ = null;
	private uint seGaugeId_ = 0;
	/// <summary>
	/// Local balance; decreased on every gauge frame and pushed to the screen, but written back to
	/// player data only after a successful request.
	/// </summary>
	private int hawkSprit_ = 0;
	/// <summary>
	/// Total spent per category since the screen opened; the nonzero entries become the request
	/// payload.
	/// </summary>
	private long[] amountList_ = null;
	/// <summary>
	/// True while the strength button is held; cleared by a release or when hawkSprit_ runs out.
	/// </summary>
	private bool isStrengthening_ = false;
	/// <summary>
	/// The required exp for a level is divided by this value to get the per-frame gain, so one
	/// level takes about this many update calls.
	/// </summary>
	private const int EXP_GAUGE_TIME = 90;
	private const int GAUGE_SIZE_X = 500;
	/// <summary>
	/// The gauge marker's x at 0% fill; GAUGE_SIZE_X is added in proportion to the fill rate.
	/// </summary>
	private const int PIG_START_POS_X = -252;
	private UnityEngine.Color defColorButton_;
	/// <summary>
	/// Deep copy taken in initialize; sent back to the screen if the request fails.
	/// </summary>
	private INetReqBases_powerUp.SBase pigDataBackup_ = null;
	private uint effectResourceId_ = 0;
	private uint effectObjectId_ = 0;
	/// <summary>
	/// oldPosX_, currentPosX_ and scrollingPage_ track the scroll view's x so that a page switch
	/// happens when the view crosses half a board.
	/// </summary>
	private float oldPosX_ = 0f;
	private float currentPosX_ = 0f;
	private int scrollingPage_ = 0;
	/// <summary>
	/// Shrinks by half on each buttonScroll frame and is reset to boardInterval_ after each button
	/// scroll.
	/// </summary>
	private float scrollSpeed_ = 0f;
	private bool isScrollRightPage_ = false;
	/// <summary>
	/// Makes the stamp-out animation play once per level-up before the effect is cleaned up.
	/// </summary>
	private bool isStampOut_ = false;

	// Initialize
	// ---------------------------------------------------------------
	public override void initialize()
	{
		base.initialize();
		setActiveFlag(true);
		setupManageObjects(szUiObjectName);
		setManageObjectVisible((int)eUiObject.Main, true);
		// The level-up text animation is stopped and hidden so it only appears when levelUpEffect
		// shows it.
		getManageGameObject((int)eUiObject.EffectLevelUp).animation.Stop();
		setManageObjectVisible((int)eUiObject.EffectLevelUp, false);

		// Both objects come from the owning screen through messages; pigData_ is kept as a
		// reference and edited directly.
		INetReqMypages_getSyncMypageData.SPlayerData playerData = (INetReqMypages_getSyncMypageData.SPlayerData)sendMessageScreen(screenMyPage.eReceiveMessage.GetPlayerData);
		pigData_ = (INetReqBases_powerUp.SBase)sendMessageScreen(screenMyPage.eReceiveMessage.GetPigData);
		hawkSprit_ = playerData.hawk_sprit;
		// The clone is taken before any exp changes, so a failed request can restore the state
		// from when the screen opened.
		pigDataBackup_ = Utility.objectClone(pigData_);
		currentPage_ = 0;

		// アニメ初期化
		getManageGameObject((int)eUiObject.AnimTitle).animation.Stop();
		getManageGameObject((int)eUiObject.AnimArrow).animation.Stop();
		getManageGameObject((int)eUiObject.AnimList).animation.Stop();
		getManageGameObject((int)eUiObject.AnimGauge).animation.Stop();
		getManageGameObject((int)eUiObject.AnimPig).animation.Stop();
		getManageGameObject((int)eUiObject.AnimHome).animation.Stop();
		getManageGameObject((int)eUiObject.EffectStamp).animation.Stop();

		// On OnPress the strength button sends its message when pressed down; StrengtheningStart
		// switches it to OnRelease so that letting go sends a second message, which stops filling.
		getManageGameObject((int)eUiObject.Button).GetComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnPress;
		// updateButton further down recomputes isEnabled and also accounts for max level, so the
		// value here is only the starting value.
		getManageGameObject((int)eUiObject.Button).GetComponent<UIButton>().isEnabled = (hawkSprit_ > 0);
		getManageGameObject((int)eUiObject.Button).GetComponent<UIButton>().normalSprite = getButtonSpriteName(hawkSprit_ > 0);
		getManageGameObject((int)eUiObject.ImgHome).GetComponent<UISprite>().color = new UnityEngine.Color(255, 255, 255, 0);

		// カメラが下がった時に写り込まないように
		setManageObjectVisible((int)eUiObject.EffectStamp, false);
		// These stay hidden until the InInit step shows them and starts their intro animations.
		setManageObjectVisible((int)eUiObject.BoardBase, false);
		setManageObjectVisible((int)eUiObject.AnimTitle, false);
		setManageObjectVisible((int)eUiObject.AnimArrow, false);
		setManageObjectVisible((int)eUiObject.AnimList, false);
		setManageObjectVisible((int)eUiObject.AnimGauge, false);

		setManageObjectVisible((int)eUiObject.EffectButton, (hawkSprit_ > 0));
		updateButton();
		updateCurrentPageText();

		float posY = getManageGameObject((int)eUiObject.BoardBase).transform.localPosition.y;
		// The grid's item size sets the board spacing that all later scroll and layout math uses.
		boardInterval_ = getManageGameObject((int)eUiObject.BoardGrid).GetComponent<UIWrapContent>().itemSize;

		strengthBoard_ = new Base2DObject[(int)eBaseType.MAX];
		for (int page = 0; page < (int)eBaseType.MAX; page++)
		{
			// Boards are found by name under BoardBase: page 0 maps to "board_00_st", page 1 to
			// "board_01_st", and so on.
			strengthBoard_[page] = getManageObject((int)eUiObject.BoardBase, "board_" + page.ToString("00") + "_st");
			initializeImmediate(addObject(strengthBoard_[page], strengthBoard_[page].getRootGameObject()));
			// Because currentPage_ is 0 here, page 0 goes to x 0, page 1 to +boardInterval_ and
			// page 2 to -boardInterval_; with three pages the Other case is not reached.
			switch (getPageType(page))
			{
			case ePageType.Current:
				strengthBoard_[page].setPos(new UnityEngine.Vector3(0, posY));
				break;
			case ePageType.Right:
				strengthBoard_[page].setPos(new UnityEngine.Vector3(boardInterval_, posY));
				break;
			case ePageType.Left:
				strengthBoard_[page].setPos(new UnityEngine.Vector3(-boardInterval_, posY));
				break;
			case ePageType.Other:
				strengthBoard_[page].setPos(new UnityEngine.Vector3(boardInterval_ * page, posY));
				break;
			}

			// Board children must be registered before the getManageGameObject calls below can
			// find them.
			strengthBoard_[page].setupManageObjects(szUiBoardObject);

			strengthBoard_[page].getManageGameObject((int)eUiBoardObject.Result).GetComponent<UILabel>().alignment = NGUIText.Alignment.Center;
			strengthBoard_[page].getManageGameObject((int)eUiBoardObject.Result).GetComponent<UIWidget>().pivot = UIWidget.Pivot.Center;
			strengthBoard_[page].getManageGameObject((int)eUiBoardObject.Result).GetComponent<UIWidget>().color = UnityEngine.Color.white;
			// Only the x is reset to 0, so the result label is centered horizontally and keeps its
			// y.
			strengthBoard_[page].getManageGameObject((int)eUiBoardObject.Result).transform.localPosition = new UnityEngine.Vector3(0, strengthBoard_[page].getManageGameObject((int)eUiBoardObject.Result).transform.localPosition.y);

			strengthBoard_[page].getManageGameObject((int)eUiBoardObject.Icon).GetComponent<UISprite>().spriteName = IconSpriteNameList[page];
			strengthBoard_[page].getManageGameObject((int)eUiBoardObject.BaseType).GetComponent<UILabel>().text = getBaseTypeName(page);
			strengthBoard_[page].getManageGameObject((int)eUiBoardObject.Level).GetComponent<UILabel>().text = getLevelText(page);
			strengthBoard_[page].getManageGameObject((int)eUiBoardObject.Result).GetComponent<UILabel>().text = getLevelUpResult(page);
			strengthBoard_[page].setManageObjectVisible((int)eUiBoardObject.NextLevel, isNextLevelText(page));
		}
		// Only the current page's board gets its active flag set here.
		strengthBoard_[currentPage_].setActiveFlag(true);
		oldPosX_ = 0f;
		currentPosX_ = 0f;
		scrollingPage_ = 0;
		// The first button scroll moves by half of this amount, then a quarter, and so on; see
		// buttonScroll.
		scrollSpeed_ = boardInterval_;
		isScrollRightPage_ = false;

		amountList_ = new long[(int)eBaseType.MAX];
		for (int i = 0; i < amountList_.Length; i++)
		{
			amountList_[i] = 0;
		}

		UnityEngine.GameObject scrollView = getManageGameObject((int)eUiObject.ScrollView);
		// Soft clipping hides boards that lie outside the panel's area.
		scrollView.GetComponent<UIPanel>().clipping = UIDrawCall.Clipping.SoftClip;
		uiScrollView_ = scrollView.GetComponent<UIScrollView>();
		springPosition_ = scrollView.GetComponent<SpringPosition>();

		seGaugeId_ = 0;

		netPowerUp_ = null;
		selectButton_ = eButtonLocalId.None;
		step_ = eStep.LoadInit;
		forceClose_ = false;
		isStrengthening_ = false;
		isStampOut_ = false;
		// Saved before StrengtheningStart replaces it with the pressed color; StrengtheningEnd and
		// hawkSpriteShortage restore it.
		defColorButton_ = getManageGameObject((int)eUiObject.Button).GetComponent<UIButton>().defaultColor;
		effectResourceId_ = 0;
	}

	// _initialize (NGUIオブジェクトが作成されてから呼ばれる)
	// ---------------------------------------------------------------
	public override void _initialize()
	{
		// The help text is sent before the base class finishes its own setup.
		sendMessageScreen(screenMyPage.eReceiveMessage.HelpMessage, getMessage(mypageMessage.ELabels.PUB_STRENGTHENING_GUID));
		base._initialize();
	}

	private ePageType getPageType(int page)
	{
		if (page == currentPage_)
		{
			return ePageType.Current;
		}
		// Example with currentPage_ 0: the right page is (0+1)%3 = 1.
		int pageRight = (currentPage_ + 1) % (int)eBaseType.MAX;
		if (page == pageRight)
		{
			return ePageType.Right;
		}
		// MAX is added before subtracting 1 so the modulo operand stays non-negative: with
		// currentPage_ 0 the left page is (0+3-1)%3 = 2.
		int pageLeft = ((currentPage_ + (int)eBaseType.MAX - 1) % (int)eBaseType.MAX);
		if (page == pageLeft)
		{
			return ePageType.Left;
		}
		return ePageType.Other;
	}

	// アップデート
	// ---------------------------------------------------------------
	public override void update()
	{
		switch (step_)
		{	
		// The effect resource is requested here, and Load polls until it is ready.
		case eStep.LoadInit:
			loadEffect();
			step_ = eStep.Load;
			break;
		case eStep.Load:
			if (!isLoadedEffect())
			{
				break;
			}
			step_ = eStep.InInit;
			break;
		// The parts hidden in initialize are shown and their intro animations started in the same
		// frame.
		case eStep.InInit:
			setManageObjectVisible((int)eUiObject.AnimTitle, true);
			setManageObjectVisible((int)eUiObject.AnimArrow, true);
			setManageObjectVisible((int)eUiObject.AnimList, true);
			setManageObjectVisible((int)eUiObject.AnimGauge, true);
			getManageGameObject((int)eUiObject.AnimPig).animation.Play("ui_13_hawk_anime");
			playInAnimation();
			step_ = eStep.In;
			break;
		case eStep.In:
			// These two animations are stopped on every frame of the intro, so they stay still
			// until selection starts.
			getManageGameObject((int)eUiObject.AnimPig).animation.Stop();
			getManageGameObject((int)eUiObject.AnimHome).animation.Stop();
			if (!isEndAnimation())
			{
				break;
			}
			step_ = eStep.SelectInit;
			break;
		// The shortcut message is sent once, and then the screen accepts input.
		case eStep.SelectInit:
			sendMessageScreen(screenMyPage.eReceiveMessage.SetOnceShortcutEnable, screenMyPage.eShortcut.Pub);
			step_ = eStep.Select;
			break;
		case eStep.Select:
			// A forced close is checked before any pending button, so it takes precedence.
			if (forceClose_)
			{
				step_ = eStep.OutInit;
				break;
			}
			// Runs every frame, so dragging the scroll view switches pages and settles the boards.
			updateBoardPosition();
			if (selectButton_ != eButtonLocalId.None)
			{
				switch (selectButton_)
				{
				case eButtonLocalId.Back:
					step_ = eStep.OutInit;
					break;
				case eButtonLocalId.Left:
					isScrollRightPage_ = false;
					step_ = eStep.ButtonScroll;
					break;
				case eButtonLocalId.Right:
					isScrollRightPage_ = true;
					step_ = eStep.ButtonScroll;
					break;
				// The gauge sound's id is kept so each exit path of GaugeEffect and LevelUpEffect
				// can stop it.
				case eButtonLocalId.Strength:
					StrengtheningStart();
					seGaugeId_ = GameManager.playSe(GameManager.eSeType.SeType_GaugeUp);
					step_ = eStep.GaugeEffect;
					break;
				}
				selectButton_ = eButtonLocalId.None;
			}
			break;
		case eStep.ButtonScroll:
			// buttonScroll returns false on the frame the slide finishes and the boards have been
			// lined up again.
			if (!buttonScroll())
			{
				step_ = eStep.Select;
				break;
			}
			break;
		case eStep.GaugeEffect:
			// Order matters here: running out of hawkSprit_ comes first, then a released button,
			// and only then one fill step. hawkSpriteShortage does its own cleanup and also
			// disables the button.
			if (hawkSprit_ <= 0)
			{
				hawkSpriteShortage();
				GameManager.stopSe(seGaugeId_);
				step_ = eStep.Select;
				break;
			}
			
			if (!isStrengthening_)
			{
				StrengtheningEnd();
				GameManager.stopSe(seGaugeId_);
				step_ = eStep.Select;
				break;
			}
			// True only on the frame the exp reaches the level requirement; the gauge sound stops
			// while the level-up effect plays.
			if (StrengtheningEffect())
			{
				levelUpEffect();
				GameManager.stopSe(seGaugeId_);
				step_ = eStep.LevelUpEffect;
			}
			break;
		case eStep.LevelUpEffect:
			// Waits for the stamp, level-up text and home animations; the stamp-out started below
			// is then waited on in the same way.
			if (isLevelUpEffect())
			{
				break;
			}
			if (!isStampOut_)
			{
				// 判子アニメには時間差
				getManageGameObject((int)eUiObject.EffectStamp).animation.Play("ui_13_bh_stamp_ok_out");
				GameManager.playSe(GameManager.eSeType.SeType_Stamp);
				isStampOut_ = true;
				break;
			}
			// エフェクト終了
			levelUpEffectEnd();
			// If the button is still held and another level exists, filling continues straight
			// into the next level without going back to Select.
			if (isStrengthening_ && !isLevelMax(currentPage_))
			{
				seGaugeId_ = GameManager.playSe(GameManager.eSeType.SeType_GaugeUp);
				step_ = eStep.GaugeEffect;
				break;
			}
			StrengtheningEnd();
			step_ = eStep.Select;
			break;
		case eStep.OutInit:
			playOutAnimation();
			step_ = eStep.Out;
			break;
		// The network step is entered only if something was spent; otherwise a forced close goes
		// straight to End without sending ChangeCategory.
		case eStep.Out:
			if (!isEndAnimation())
			{
				break;
			}
			if (isAmount())
			{
				step_ = eStep.NetStrengtheningInit;
				break;
			}
			if (forceClose_)
			{
				step_ = eStep.End;
				break;
			}
			sendMessageScreen(screenPub.eReceiveMessage.ChangeCategory, screenPub.eCategory.Top);
			step_ = eStep.End;
			break;
		// isAmount was true, so at least one amount is positive and netInvestedPoint always
		// creates netPowerUp_ before NetStrengtheningWait reads it.
		case eStep.NetStrengtheningInit:
			netInvestedPoint();
			step_ = eStep.NetStrengtheningWait;
			break;
		case eStep.NetStrengtheningWait:
			if (!netPowerUp_.isEnd())
			{
				break;
			}
			// Hides the indicator that netInvestedPoint showed.
			GameManager.getScreenResident().getIndicator().setDisp(false);
			if (netPowerUp_.isError() || netPowerUp_.isCanceled())
			{
				// Player data has not been updated yet at this point, so its hawk_sprit is still
				// the value from before spending, and the screen's hawk display is reset to it.
				INetReqMypages_getSyncMypageData.SPlayerData playerData = (INetReqMypages_getSyncMypageData.SPlayerData)sendMessageScreen(screenMyPage.eReceiveMessage.GetPlayerData);
				if (playerData != null)
				{
					sendMessageScreen(screenMyPage.eReceiveMessage.SetParameterHawk, playerData.hawk_sprit);
				}
				sendMessageScreen(screenMyPage.eReceiveMessage.SetPigData, pigDataBackup_);
				sendMessageScreen(screenPub.eReceiveMessage.ChangeCategory, screenPub.eCategory.Top);
				step_ = eStep.End;
				break;
			}

			// Success path: the spent balance and the server's category data become the shared
			// state.
			updatePlayerData();
			updatePigData();
			sendMessageScreen(screenPub.eReceiveMessage.ChangeCategory, screenPub.eCategory.Top);
			step_ = eStep.End;
			break;
		// Idle; the IsClose message reports true once this step is reached.
		case eStep.End:
			break;
		case eStep.NetError:
			break;
		}
		
	}

	// ゲージを貯める演出開始
	// ---------------------------------------------------------------
	private void StrengtheningStart()
	{
		// The pressed color becomes the default so the button keeps looking pressed for as long as
		// the gauge fills.
		UnityEngine.Color pressedColor = getManageGameObject((int)eUiObject.Button).GetComponent<UIButton>().pressed;
		setManageObjectVisible((int)eUiObject.EffectButton, false);
		getManageGameObject((int)eUiObject.AnimPig).animation.Play("ui_13_hawk_anime");
		// Dragging is disabled so the current page, and the category getting exp, cannot change
		// during filling.
		uiScrollView_.enabled = false;
		getManageGameObject((int)eUiObject.Button).GetComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnRelease;
		getManageGameObject((int)eUiObject.Button).GetComponent<UIButton>().defaultColor = pressedColor;
	}

	// ゲージを貯める演出終了
	// ---------------------------------------------------------------
	private void StrengtheningEnd()
	{
		// Reverses StrengtheningStart. The level-up text is hidden at max level, and updateButton
		// decides whether the button stays usable.
		getManageGameObject((int)eUiObject.AnimPig).animation.Stop();
		uiScrollView_.enabled = true;
		getManageGameObject((int)eUiObject.Button).GetComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnPress;
		getManageGameObject((int)eUiObject.Button).GetComponent<UIButton>().defaultColor = defColorButton_;
		setManageObjectVisible((int)eUiObject.TextLevelUpExp, !isLevelMax(currentPage_));
		updateButton();
	}

	// 羽根が足りなくなった場合
	// ---------------------------------------------------------------
	private void hawkSpriteShortage()
	{
		// Like StrengtheningEnd, but it also clears isStrengthening_ and disables the button and
		// swaps its sprite, because no balance is left.
		isStrengthening_ = false;
		getManageGameObject((int)eUiObject.AnimPig).animation.Stop();
		uiScrollView_.enabled = true;
		getManageGameObject((int)eUiObject.Button).GetComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnPress;
		getManageGameObject((int)eUiObject.Button).GetComponent<UIButton>().defaultColor = defColorButton_;
		getManageGameObject((int)eUiObject.Button).GetComponent<UIButton>().isEnabled = false;
		getManageGameObject((int)eUiObject.Button).GetComponent<UIButton>().normalSprite = getButtonSpriteName(false);
	}

	// 複数ボードの座標のアップデート
	// ---------------------------------------------------------------
	private void updateBoardPosition()
	{
		// Once the spring is no longer enabled and its target was left away from 0, the boards are
		// rebuilt around the new currentPage_; boardLineUp sets the target back to 0, so this runs
		// once for each settle.
		updateScrollingBoardPosition();
		if (springPosition_.target.x != 0f && !springPosition_.enabled)
		{
			boardLineUp();
		}
	}

	// 複数ボードのスクロール中の座標のアップデート
	// ---------------------------------------------------------------
	private void updateScrollingBoardPosition()
	{
		float posX = ((UnityEngine.GameObject)uiScrollView_.gameObject).transform.localPosition.x;
		// Integer division: an interval of 600 gives a threshold of 300, and 601 also gives 300.
		float scrollPointX = boardInterval_ / 2;
		if (oldPosX_ != posX)
		{
			// Example with interval 600: when the view reaches x 350, that is past 0+300, so
			// scrollingPage_ becomes -1, currentPage_ goes from 0 to 2, and currentPosX_ becomes
			// 600. The old right board (page 1) moves to 600*(-2) = -1200 and becomes the new left
			// neighbour.
			if (currentPosX_ + scrollPointX < posX)
			{
				scrollingPage_ += -1;
				int newKeepPage = (currentPage_ + 1) % (int)eBaseType.MAX;
				currentPage_ = (currentPage_ + (int)eBaseType.MAX - 1) % (int)eBaseType.MAX;
				currentPosX_ = -(boardInterval_ * scrollingPage_);
				UnityEngine.Vector3 posNewKeepBoard = strengthBoard_[newKeepPage].getPos();
				posNewKeepBoard.x = boardInterval_ * (scrollingPage_ - 1);
				strengthBoard_[newKeepPage].setPos(posNewKeepBoard);
				updateCurrentPageText();
				updateButton();
			}
			else if (currentPosX_ - scrollPointX > posX)
			{
				scrollingPage_ += 1;
				int newKeepPage = (currentPage_ + (int)eBaseType.MAX - 1) % (int)eBaseType.MAX;
				currentPage_ = (currentPage_ + 1) % (int)eBaseType.MAX;
				currentPosX_ = -(boardInterval_ * scrollingPage_);
				UnityEngine.Vector3 posNewKeepBoard = strengthBoard_[newKeepPage].getPos();
				posNewKeepBoard.x = boardInterval_ * (scrollingPage_ + 1);
				strengthBoard_[newKeepPage].setPos(posNewKeepBoard);
				updateCurrentPageText();
				updateButton();
			}
			// Recording posX means the threshold checks run only on frames where the view actually
			// moved.
			oldPosX_ = posX;
		}

	}

	// ボタンによるスクロール
	// ---------------------------------------------------------------
	private bool buttonScroll()
	{
		// Page switching is checked first, so a button slide changes currentPage_ the same way a
		// drag does.
		updateScrollingBoardPosition();
		UnityEngine.Vector3 posUiScrollView = uiScrollView_.transform.localPosition;
		// Example with interval 600: the steps are 300, 150, 75 and so on, and the slide stops
		// once the step falls below 1, after about ten frames and about 599.4 units in total.
		scrollSpeed_ = scrollSpeed_ / 2;
		// The Right button moves the content left (n = -1), which brings the right-hand board into
		// view.
		float n = isScrollRightPage_ ? -1 : 1;
		posUiScrollView.x = posUiScrollView.x + n * scrollSpeed_;
		((UnityEngine.GameObject)uiScrollView_.gameObject).transform.localPosition = posUiScrollView;
		((UnityEngine.GameObject)uiScrollView_.gameObject).GetComponent<UIPanel>().clipOffset = new UnityEngine.Vector2(-posUiScrollView.x, posUiScrollView.y);

		if (scrollSpeed_ < 1.0f)
		{
			posUiScrollView.x = boardInterval_ * n;
			boardLineUp();
			// The speed is reset here so that the next button press starts with a full-interval
			// budget again.
			scrollSpeed_ = boardInterval_;
			return false;
		}
		return true;
	}

	/// <summary>
	/// Puts the scroll view back at the origin and places the boards again relative to
	/// currentPage_, so scrolling state never builds up; every offset counter is reset along with
	/// the position.
	/// </summary>
	private void boardLineUp()
	{
		oldPosX_ = 0f;
		currentPosX_ = 0f;
		scrollingPage_ = 0;
		uiScrollView_.transform.localPosition = UnityEngine.Vector3.zero;
		float posY = getManageGameObject((int)eUiObject.BoardBase).transform.localPosition.y;
		for (int page = 0; page < (int)eBaseType.MAX; page++)
		{
			switch (getPageType(page))
			{
			case ePageType.Current:
				strengthBoard_[page].setPos(new UnityEngine.Vector3(0, posY));
				break;
			case ePageType.Right:
				strengthBoard_[page].setPos(new UnityEngine.Vector3(boardInterval_, posY));
				break;
			case ePageType.Left:
				strengthBoard_[page].setPos(new UnityEngine.Vector3(-boardInterval_, posY));
				break;
			case ePageType.Other:
				strengthBoard_[page].setPos(new UnityEngine.Vector3(boardInterval_ * page, posY));
				break;
			}
		}
		springPosition_.target.x = 0f;
	}

	// 強化処理
	// ---------------------------------------------------------------
	private bool StrengtheningEffect()
	{
		bool isUp = false;
		// Gets the live object inside pigData_, so the exp added here changes the shared data
		// directly.
		INetReqBases_powerUp.SCraftman info = getStrengtheningInfo((eBaseType)currentPage_);
		if (info == null)
		{
			return isUp;
		}
		int addExp = 1;
		// This indexing requires info.lv to be below the list's Count, which is the case whenever
		// isLevelMax is false.
		int maxExp = info.lvup_exp_list[info.lv];
		// Example: a requirement of 900 gives 900/90 = 10 exp per frame; a requirement of 50 is
		// below 90, so the gain stays at 1.
		if (maxExp >= EXP_GAUGE_TIME)
		{
			addExp = maxExp / EXP_GAUGE_TIME;
		}
		// The gain is capped at the remaining balance; with 4 left and a step of 10, only 4 is
		// added.
		if (hawkSprit_ < addExp)
		{
			addExp = hawkSprit_;
		}
		// The step is trimmed to land exactly on the requirement: with exp 895, a step of 10 and a
		// requirement of 900, only 5 is added. This lets levelUpEffectEnd reset exp to 0 without
		// losing any exp.
		if (info.exp + addExp >= maxExp)
		{
			addExp = maxExp - info.exp;
			isUp = true;
		}
		info.exp += addExp;
		// The same amount is added to amountList_ and removed from hawkSprit_, so the sum of
		// amountList_ always equals the balance spent.
		amountList_[currentPage_] += addExp;
		hawkSprit_ -= addExp;
		updateGauge();
		sendMessageScreen(screenMyPage.eReceiveMessage.SetParameterHawk, hawkSprit_);
		return isUp;
	}

	// レベルアップエフェクトスタート
	// ---------------------------------------------------------------
	private void levelUpEffect()
	{
		// Starts the three animations that isLevelUpEffect polls, together with a particle effect
		// and a jingle.
		setManageObjectVisible((int)eUiObject.EffectStamp, true);
		setManageObjectVisible((int)eUiObject.EffectLevelUp, true);
		getManageGameObject((int)eUiObject.AnimHome).animation.Play("ui_13_home_anime");
		getManageGameObject((int)eUiObject.EffectStamp).animation.Play("ui_13_bh_stamp_ok_in");
		getManageGameObject((int)eUiObject.EffectLevelUp).animation.Play("ui_13_lv_up");
		// createEffect must run before setPositionEffect and playEffect, because both use the
		// effectObjectId_ it assigns.
		createEffect();
		setPositionEffect(0f, -320f);
		playEffect();
		GameManager.playJingle(GameManager.eJingleType.JingleType_Levelup);
	}

	// レベルアップエフェクト終了チェック
	// ---------------------------------------------------------------
	private bool isLevelUpEffect()
	{
		// Returns true while any of the three level-up animations is still playing.
		if (getManageGameObject((int)eUiObject.EffectStamp).animation.isPlaying)
		{
			return true;
		}
		if (getManageGameObject((int)eUiObject.EffectLevelUp).animation.isPlaying)
		{
			return true;
		}
		if (getManageGameObject((int)eUiObject.AnimHome).animation.isPlaying)
		{
			return true;
		}
		return false;
	}

	// レベルアップエフェクトの後始末
	// ---------------------------------------------------------------
	private void levelUpEffectEnd()
	{
		setManageObjectVisible((int)eUiObject.EffectStamp, false);
		setManageObjectVisible((int)eUiObject.EffectLevelUp, false);
		// Clearing the flag lets the next level-up play its stamp-out again.
		isStampOut_ = false;
		// Levelを更新
		INetReqBases_powerUp.SCraftman info = getStrengtheningInfo((eBaseType)currentPage_);
		if (info != null)
		{
			// The level is raised only locally; the server learns of the spend only through
			// amountList_ when the screen closes.
			info.lv++;
			info.exp = 0;
		}
		updateGauge();
		updateCurrentPageBoardText();
		stopEffect();
		// Only the effect object is deleted; the loaded resource stays for later level-ups and is
		// closed in release.
		releaseEffect();
	}

	// エフェクトロード
	// ---------------------------------------------------------------
	public void loadEffect()
	{
		// The resource is requested, and isLoadedEffect is polled by the Load step.
		SystemManager.getEffectManager().Load(EEffectResource.EffectKirakira);
		effectResourceId_ = 0;
	}

	// エフェクトロードアクティブ
	// ---------------------------------------------------------------
	public bool isLoadedEffect()
	{
		if (!SystemManager.getEffectManager().isLoaded((EEffectResource)effectResourceId_))
		{
			return false;
		}
		return true;
	}
	
	// エフェクトを解放
	// ---------------------------------------------------------------
	private void releaseEffect(bool isResource = false)
	{
		// The effect object is always deleted; the resource is closed only when isResource is
		// true, which release passes.
		SystemManager.getEffectManager().Delete(effectObjectId_);
		effectObjectId_ = 0;
		if (isResource)
		{
			SystemManager.getEffectManager().Close((EEffectResource)effectResourceId_);
			effectResourceId_ = 0;
		}
	}

	// エフェクト作成
	// ---------------------------------------------------------------
	private void createEffect()
	{
		int prio = 19;
		if (prio != 0)
		{
			// The effect is created under the "Effect" child of the loaded "MyPage3dRoot" object.
			UnityEngine.GameObject rootGameObject = ResourceManager.getLoadedGameObject("MyPage3dRoot");
			effectObjectId_ = SystemManager.getEffectManager().Create(EEffectResource.EffectKirakira, prio, Utility.getGameObject(rootGameObject, "Effect"));
		}
	}

	// エフェクト再生
	// ---------------------------------------------------------------
	private void playEffect()
	{
		SystemManager.getEffectManager().Play(effectObjectId_);
	}

	// エフェクト停止
	// ---------------------------------------------------------------
	private void stopEffect()
	{
		SystemManager.getEffectManager().Stop(effectObjectId_);
	}
	// ---------------------------------------------------------------
	private void setPositionEffect(float x, float y)
	{
		// The z coordinate is fixed at 1.
		SystemManager.getEffectManager().setPosition(effectObjectId_, new UnityEngine.Vector3(x, y, 1f));
	}

	// ---------------------------------------------------------------
	private void updateButton()
	{
		// The button is usable only when the current category is below max level and hawkSprit_ is
		// positive; the button effect follows the same condition.
		bool isButton = !isLevelMax(currentPage_);
		if (isButton && hawkSprit_ <= 0)
		{
			isButton = false;
		}
		getManageGameObject((int)eUiObject.Button).GetComponent<UIButton>().isEnabled = isButton;
		setManageObjectVisible((int)eUiObject.EffectButton, isButton);
	}

	// ---------------------------------------------------------------
	private void updateGauge()
	{
		// Example: a rate of 0.5 puts the marker at -252 + 500*0.5 = -2, and the slider shows the
		// same rate.
		float rate = getExpGaugeValue(currentPage_);
		float posY = getManageGameObject((int)eUiObject.AnimPig).transform.localPosition.y;
		getManageGameObject((int)eUiObject.AnimPig).transform.localPosition = new UnityEngine.Vector3(PIG_START_POS_X + GAUGE_SIZE_X * rate, posY);
		getManageGameObject((int)eUiObject.ExpGauge).GetComponent<UISlider>().value = rate;
		getManageGameObject((int)eUiObject.TextLevelUpExp).GetComponent<UILabel>().text = getLevelUpExpText(currentPage_);
	}

	// ---------------------------------------------------------------
	private void updateCurrentPageText()
	{
		// Does nothing if the page maps to no category.
		INetReqBases_powerUp.SCraftman info = getStrengtheningInfo((eBaseType)currentPage_);
		if (info == null)
		{
			return;
		}
		updateGauge();
		setManageObjectVisible((int)eUiObject.TextLevelUpExp, !isLevelMax(info));
	}

	// ---------------------------------------------------------------
	private void updateCurrentPageBoardText()
	{
		// Only the current board is refreshed, because only the current category can level up.
		strengthBoard_[currentPage_].getManageGameObject((int)eUiBoardObject.Level).GetComponent<UILabel>().text = getLevelText(currentPage_);
		strengthBoard_[currentPage_].getManageGameObject((int)eUiBoardObject.Result).GetComponent<UILabel>().text = getLevelUpResult(currentPage_);
		strengthBoard_[currentPage_].setManageObjectVisible((int)eUiBoardObject.NextLevel, isNextLevelText(currentPage_));
	}

	// ---------------------------------------------------------------
	private void netInvestedPoint()
	{
		// Only categories with a positive amount are added, each mapped to its server base type.
		INetReqBases_powerUp.SInvestedMoneyList list = new INetReqBases_powerUp.SInvestedMoneyList();
		for (int i = 0; i < amountList_.Length; i++)
		{
			if (amountList_[i] <= 0)
			{
				continue;
			}
			INetReqBases_powerUp.SInvestedMoney e = new INetReqBases_powerUp.SInvestedMoney();
			e.amount = amountList_[i];
			switch ((eBaseType)i)
			{
			case eBaseType.Pub:
				e.type = INetReqBases_powerUp.BaseType.BASE_TYPE_BASE;
				break;
			case eBaseType.Craft:
				e.type = INetReqBases_powerUp.BaseType.BASE_TYPE_EQUIPMENT;
				break;
			case eBaseType.Cock:
				e.type = INetReqBases_powerUp.BaseType.BASE_TYPE_COOK;
				break;
			}
			list.Add(e);
		}
		if (list.Count > 0)
		{
			// The indicator stays visible until NetStrengtheningWait sees the request finish.
			GameManager.getScreenResident().getIndicator().setDisp(true);
			netPowerUp_ = new INetReqBases_powerUp(list);
		}
	}

	// ---------------------------------------------------------------
	private void updatePlayerData()
	{
		// The local balance is written into the shared player data object that the owning screen
		// returned.
		INetReqMypages_getSyncMypageData.SPlayerData playerData = (INetReqMypages_getSyncMypageData.SPlayerData)sendMessageScreen(screenMyPage.eReceiveMessage.GetPlayerData);
		playerData.hawk_sprit = hawkSprit_;
	}

	// ---------------------------------------------------------------
	private INetReqBases_powerUp.SCraftman getStrengtheningInfo(eBaseType type)
	{
		// Returns objects nested inside pigData_, not copies; pages outside the three categories
		// give null.
		switch (type)
		{
		case eBaseType.Pub:
			return pigData_.pigBase.pigBase;
		case eBaseType.Craft:
			return pigData_.smithy.smithy;
		case eBaseType.Cock:
			return pigData_.chemist.chemist;
		}
		return null;
	}

	// ---------------------------------------------------------------
	private string getBaseTypeName(int type)
	{
		// The int overloads here and below cast a page index to eBaseType.
		return getBaseTypeName((eBaseType)type);
	}

	// ---------------------------------------------------------------
	private string getBaseTypeName(eBaseType type)
	{
		switch (type)
		{
		case eBaseType.Pub:
			return getMessage(mypageMessage.ELabels.PUB_STRENGTHENING_TYPE_BASE);
		case eBaseType.Craft:
			return getMessage(mypageMessage.ELabels.PUB_STRENGTHENING_TYPE_CRAFT);
		case eBaseType.Cock:
			return getMessage(mypageMessage.ELabels.PUB_STRENGTHENING_TYPE_COCK);
		}
		// Returned for any value outside the three categories.
		return "type error";
	}

	// ---------------------------------------------------------------
	private string getLevelText(int type)
	{
		return getLevelText((eBaseType)type);
	}

	// ---------------------------------------------------------------
	private string getLevelText(eBaseType type)
	{
		INetReqBases_powerUp.SCraftman info = getStrengtheningInfo(type);
		if (info == null)
		{
			return "not info data";
		}
		return getFormatMessage(mypageMessage.ELabels.LV, info.lv);
	}

	// ---------------------------------------------------------------
	private bool isNextLevelText(int type)
	{
		return isNextLevelText((eBaseType)type);
	}

	// ---------------------------------------------------------------
	private bool isNextLevelText(eBaseType type)
	{
		// True only when a next-level requirement exists and is positive.
		INetReqBases_powerUp.SCraftman info = getStrengtheningInfo(type);
		if (info == null)
		{
			return false;
		}
		if (isLevelMax(info))
		{
			return false;
		}
		return (info.lvup_exp_list[info.lv] > 0);
	}

	// ---------------------------------------------------------------
	private string getLevelUpResult(int type)
	{
		return getLevelUpResult((eBaseType)type);
	}

	// ---------------------------------------------------------------
	private string getLevelUpResult(eBaseType type)
	{
		switch (type)
		{
		case eBaseType.Pub:
			// The message receives the current level minus one, so level 3 passes 2.
			return SystemManager.getMessageManager().getMessage(EResourceMessage.BASE_NEXT_LV_TEXT, (pigData_.pigBase.pigBase.lv - 1));
		case eBaseType.Craft:
			return SystemManager.getMessageManager().getMessage(EResourceMessage.SMITHY_NEXT_LV_TEXT, (pigData_.smithy.smithy.lv - 1));
		case eBaseType.Cock:
			return SystemManager.getMessageManager().getMessage(EResourceMessage.CHEMIST_NEXT_LV_TEXT, (pigData_.chemist.chemist.lv - 1));
		}
		return "type error";
	}

	// ---------------------------------------------------------------
	private string getLevelUpExpText(int type)
	{
		return getLevelUpExpText((eBaseType)type);
	}

	// ---------------------------------------------------------------
	private string getLevelUpExpText(eBaseType type)
	{
		// Shows the exp still needed for the next level; at max level it shows "0".
		INetReqBases_powerUp.SCraftman info = getStrengtheningInfo(type);
		if (info == null)
		{
			return "not info data";
		}
		if (isLevelMax(info))
		{
			return "0";
		}
		return SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, 361, info.lvup_exp_list[info.lv] - info.exp);
	}

	// ---------------------------------------------------------------
	private float getExpGaugeValue(int type)
	{
		return getExpGaugeValue((eBaseType)type);
	}

	// ---------------------------------------------------------------
	private float getExpGaugeValue(eBaseType type)
	{
		return getExpGaugeValue(getStrengtheningInfo(type));
	}

	// ---------------------------------------------------------------
	private float getExpGaugeValue(INetReqBases_powerUp.SCraftman info)
	{
		if (info == null)
		{
			return 0f;
		}
		if (isLevelMax(info))
		{
			return 1f;
		}
		return (float)info.exp / (float)info.lvup_exp_list[info.lv];
	}

	// ---------------------------------------------------------------
	private bool isLevelMax(int type)
	{
		return isLevelMax((eBaseType)type);
	}

	// ---------------------------------------------------------------
	private bool isLevelMax(eBaseType type)
	{
		return isLevelMax(getStrengtheningInfo(type));
	}

	// ---------------------------------------------------------------
	private bool isLevelMax(INetReqBases_powerUp.SCraftman info)
	{
		if (info == null)
		{
			return false;
		}
		return (info.lv >= info.lvup_exp_list.Count);
	}

	// ---------------------------------------------------------------
	private bool isAmount()
	{
		for (int i = 0; i < amountList_.Length; i++)
		{
			if (amountList_[i] > 0)
			{
				return true;
			}
		}
		return false;
	}

	// ---------------------------------------------------------------
	private string getButtonSpriteName(bool isHawkSprit)
	{
		if (isHawkSprit)
		{
			return ButtonSpriteNameList[0];
		}
		return ButtonSpriteNameList[1];
	}

	// ---------------------------------------------------------------
	private void playInAnimation()
	{
		getManageGameObject((int)eUiObject.AnimTitle).animation.Play("ui_13_bh_title_in");
		getManageGameObject((int)eUiObject.AnimArrow).animation.Play("ui_13_bh_parts_in");
		getManageGameObject((int)eUiObject.AnimList).animation.Play("ui_13_bh_parts_in");
		getManageGameObject((int)eUiObject.AnimGauge).animation.Play("ui_13_bh_parts_in");
	}

	// ---------------------------------------------------------------
	private void playOutAnimation()
	{
		getManageGameObject((int)eUiObject.AnimTitle).animation.Play("ui_13_bh_title_out");
		getManageGameObject((int)eUiObject.AnimArrow).animation.Play("ui_13_bh_parts_out");
		getManageGameObject((int)eUiObject.AnimList).animation.Play("ui_13_bh_parts_out");
		getManageGameObject((int)eUiObject.AnimGauge).animation.Play("ui_13_bh_parts_out");
	}

	// ---------------------------------------------------------------
	private bool isEndAnimation()
	{
		// Returns false while any of the four intro or outro animations is playing; it is used by
		// both the In and Out steps.
		if (getManageGameObject((int)eUiObject.AnimTitle).animation.isPlaying)
		{
			return false;
		}
		if (getManageGameObject((int)eUiObject.AnimArrow).animation.isPlaying)
		{
			return false;
		}
		if (getManageGameObject((int)eUiObject.AnimList).animation.isPlaying)
		{
			return false;
		}
		if (getManageGameObject((int)eUiObject.AnimGauge).animation.isPlaying)
		{
			return false;
		}
		return true;
	}

	// ---------------------------------------------------------------
	private string getMessage(mypageMessage.ELabels label)
	{
		// The label's integer value indexes messages in the START_AUTO table.
		return SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, (int)label);
	}

	// ---------------------------------------------------------------
	private string getFormatMessage(mypageMessage.ELabels label, params object[] args)
	{
		return SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, (int)label, args);
	}

	// ボタンのメッセージ入力
	// ---------------------------------------------------------------
	public override bool sendButtonMessage(InputReceiveParam pParam)
	{
		// In Select, a press is only recorded and handled by update on a later frame; Strength
		// plays no sound here because update starts the gauge sound.
		if (step_ == eStep.Select)
		{
			if (pParam.iId_ == (int)eButtonUniqueId.Pub)
			{
				switch (pParam.iLocalId_)
				{
				case (int)eButtonLocalId.Back:
					selectButton_ = eButtonLocalId.Back;
					GameManager.playSe(GameManager.eSeType.SeType_Cancel);
					return true;
				case (int)eButtonLocalId.Left:
					selectButton_ = eButtonLocalId.Left;
					GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
					return true;
				case (int)eButtonLocalId.Right:
					selectButton_ = eButtonLocalId.Right;
					GameManager.playSe(GameManager.eSeType.SeType_StartNormal);
					return true;
				case (int)eButtonLocalId.Strength:
					isStrengthening_ = true;
					selectButton_ = eButtonLocalId.Strength;
					return true;
				}
			}
			else if (pParam.iId_ == (int)eButtonUniqueId.System)
			{
				switch ((eButtonSystemLocalId)pParam.iLocalId_)
				{
				case eButtonSystemLocalId.Back:
					selectButton_ = eButtonLocalId.Back;
					GameManager.playSe(GameManager.eSeType.SeType_Cancel);
					return true;
				}
			}
		}
		// While filling or during the level-up effect, each Strength message toggles filling. With
		// the OnRelease trigger, letting go stops filling and switches back to OnPress, so
		// pressing again during the level-up effect resumes.
		if (step_ == eStep.GaugeEffect || step_ == eStep.LevelUpEffect)
		{
			if (pParam.iId_ == (int)eButtonUniqueId.Pub)
			{
				if (pParam.iLocalId_ == (int)eButtonLocalId.Strength)
				{
					if (isStrengthening_)
					{
						isStrengthening_ = false;
						getManageGameObject((int)eUiObject.Button).GetComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnPress;
					}
					else
					{
						isStrengthening_ = true;
						getManageGameObject((int)eUiObject.Button).GetComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnRelease;
					}
					return true;
				}
			}
		}
		// Any input not handled above goes to the base class.
		return base.sendButtonMessage(pParam);
	}

	// 通信コールバック
	// ---------------------------------------------------------------
	public override object messageCallback(object message, object[] args)
	{
		if (message is screenPub.eSendMessage)
		{
			switch ((screenPub.eSendMessage)message)
			{
			// Close only raises the flag; the screen exits through its normal outro, and the
			// request is still sent if anything was spent.
			case screenPub.eSendMessage.Close: forceClose_ = true; return null;
			case screenPub.eSendMessage.IsClose: return step_ == eStep.End;
			}
		}
		return base.messageCallback(message, args);
	}

	// 解放
	// ---------------------------------------------------------------
	public override void release()
	{
		// Each board is flagged for removal and its slot cleared, so a later pass skips it.
		for (int page = 0; page < (int)eBaseType.MAX; page++)
		{
			if (strengthBoard_[page] != null)
			{
				strengthBoard_[page].requestDead();
				strengthBoard_[page] = null;
			}
		}

		// Passing true also closes the effect resource loaded in loadEffect.
		releaseEffect(true);
		setManageObjectVisible((int)eUiObject.Main, false);
		setManageObjectVisible((int)eUiObject.EffectLevelUp, false);
		setActiveFlag(false);
		base.release();
	}

	// ---------------------------------------------------------------
	private void updatePigData()
	{
		// Each category section in the response replaces the locally edited section; if a section
		// is null, that category keeps its locally raised level and exp.
		if (netPowerUp_._data.pigBaseData.chemist != null)
		{
			pigData_.chemist = netPowerUp_._data.pigBaseData.chemist;
		}
		if (netPowerUp_._data.pigBaseData.pigBase != null)
		{
			pigData_.pigBase = netPowerUp_._data.pigBaseData.pigBase;
		}
		if (netPowerUp_._data.pigBaseData.smithy != null)
		{
			pigData_.smithy = netPowerUp_._data.pigBaseData.smithy;
		}
	}
}
