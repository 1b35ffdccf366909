/*
 * Drives the my-page header: nickname, level, experience and stamina gauges, currencies, arena or
 * raid tickets, a scrolling help line and the user title. initialize resolves the managed UI
 * objects from szUiObjectName and reads the define and player data from the owning screen. Each
 * frame, update polls the screen for stamina and ticket values and redraws only what differs from
 * the cached OldStamina and OldTicket snapshots. Other code pushes changes or reads displayed
 * values through messageCallback using eReceiveMessage codes, and the Get codes parse the label
 * text back.
 */
using System;
using UnityEngine;

public class objectMyPage : Base2DObject
{
	/// <summary>
	/// Each value is a position in szUiObjectName, and the bare numbers passed to
	/// getManageGameObject are these positions (for example 13 is StaminaNum and 24 is
	/// TicketCount). The 31 entries before Max match the 31 names one for one.
	/// </summary>
	public enum EUiObject
	{
		Help,
		HelpText,
		NickNameRoot,
		NickName,
		Lv,
		ParameterPlate,
		ExpGauge,
		StaminaGauge,
		Ticket1,
		Ticket2,
		Ticket3,
		RewardCharaInfo,
		ExpNum,
		StaminaNum,
		StaminaMax,
		StaminaNumUp,
		StaminaTime,
		Money,
		Hawk,
		ArenaTime,
		Stone,
		Level,
		PopButton,
		Eff,
		TicketCount,
		OverTicket1,
		OverTicket2,
		OverTicket3,
		UserTitle,
		UserTitleName,
		UserTitleIcon,
		Max
	}

	/// <summary>
	/// Codes accepted by messageCallback. Set codes write labels or state, and Get codes read back
	/// what is currently displayed rather than the player data.
	/// </summary>
	public enum eReceiveMessage
	{
		HelpMessage,
		SetPlayerData,
		SetActiveParameterPlate,
		IsAnimationParameterPlaying,
		IsActiveParameterPlate,
		SetName,
		SetMoney,
		SetLevel,
		SetExp,
		SetHawk,
		SetStone,
		SetActiveHelp,
		GetManageGameObject,
		GetName,
		GetMoney,
		GetLevel,
		GetExp,
		GetHawk,
		GetStone,
		ShortcutGachaEffect,
		UpdateUserTitle,
		UserTitleOff
	}

	/// <summary>
	/// Last stamina values drawn by updateStamina. Every field starts at its type's maximum, so the
	/// first poll almost surely differs and triggers a full draw.
	/// </summary>
	private struct OldStamina
	{
		public long param;

		public int paramMax;

		public long second;
	}

	/// <summary>
	/// Last ticket values drawn by updateTicket, seeded with maximum values for the same first-draw
	/// reason as OldStamina.
	/// </summary>
	private struct OldTicket
	{
		public long param;

		public long second;

		public int ticketItemNum;
	}

	/// <summary>
	/// Vertical lift applied to the nickname root when no title is shown. UserTitleOff and
	/// updateTitle write the same 8 as a literal.
	/// </summary>
	private const float TITLE_HIDE_NICKNAME_OFFSET_Y = 8f;

	private UILabelScroll helpText_;

	private string[] helpTextList_;

	private int helpTextIndex_;

	private INetReqMypages_getSyncMypageData.SDefine defineData_;

	private INetReqMypages_getSyncMypageData.SPlayerData playerData_;

	/// <summary>
	/// Order must stay aligned with EUiObject. Lv and Level both resolve the name "lv-counter".
	/// </summary>
	private static readonly string[] szUiObjectName = new string[31]
	{
		"UI_mypage_text_bar", "UI_mypage_bar_text_00", "mypage_name", "player-name", "lv-counter", "UI_03_parameter_plate", "exp-bar", "stamina-bar", "fes-ticket1", "fes-ticket2",
		"fes-ticket3", "UI_03_chara_shoukai", "exp-counter_num", "stm-counter_num", "stm-counter_max", "stm-counter_num_over", "stm-counter_time", "mon-counter", "hork-counter", "fes-ticket_time",
		"star-counter", "lv-counter", "Pop_button", "Eff", "ticket-count", "over-ticket1", "over-ticket2", "over-ticket3", "mypage_degree", "degree_text",
		"degree_icon"
	};

	/// <summary>
	/// Tracks which way the parameter plate last animated. It starts true, so a show request does
	/// nothing until a hide has played.
	/// </summary>
	private bool activeParameterPlate_ = true;

	/// <summary>
	/// Index 0 is the slide-in clip and index 1 the slide-out clip, played by
	/// SetActiveParameterPlate.
	/// </summary>
	private static readonly string[] szParameterPlateAnimName = new string[2] { "UI_03_mypage_parameter_plate", "UI_03_mypage_parameter_plate-out" };

	/// <summary>
	/// long.MaxValue and int.MaxValue act as "nothing drawn yet" markers.
	/// </summary>
	private OldStamina oldStamina = new OldStamina
	{
		param = long.MaxValue,
		paramMax = int.MaxValue,
		second = long.MaxValue
	};

	private OldTicket oldTicket = new OldTicket
	{
		param = long.MaxValue,
		second = long.MaxValue,
		ticketItemNum = int.MaxValue
	};

	/// <summary>
	/// Mirrors whether the pop button and effect were last told to animate in, so
	/// ShortcutGachaEffect reacts only to changes.
	/// </summary>
	private bool shortcutGachaEffectVisible_;

	/// <summary>
	/// Nickname root position with the title shown. The no-title layout adds the offset to this
	/// base, so it never accumulates.
	/// </summary>
	private Vector3 initNicknameRootPos_;

	public override void initialize()
	{
		base.initialize();
		// Must run before any getManageGameObject call, since the indexes used below refer to
		// these names.
		setupManageObjects(szUiObjectName);
		defineData_ = (INetReqMypages_getSyncMypageData.SDefine)sendMessageScreen(screenMyPage.eReceiveMessage.GetDefineData);
		playerData_ = (INetReqMypages_getSyncMypageData.SPlayerData)sendMessageScreen(screenMyPage.eReceiveMessage.GetPlayerData);
		GameObject helpTextObject = getManageGameObject(1);
		// The scroller is added at runtime, and its end callback advances to the next help string.
		helpText_ = helpTextObject.AddComponent<UILabelScroll>();
		helpText_.AddCallback(HelpEndCallback);
		GameObject ticket1Object = getManageGameObject(8);
		GameObject ticket2Object = getManageGameObject(9);
		GameObject ticket3Object = getManageGameObject(10);
		// Ticket icons stay hidden until setTicket runs with a real count.
		Utility.setActiveFlagGameObject(ticket1Object, false);
		Utility.setActiveFlagGameObject(ticket2Object, false);
		Utility.setActiveFlagGameObject(ticket3Object, false);
		// Pop button and effect start hidden and are only shown when ShortcutGachaEffect turns
		// them on.
		setManageObjectVisible(22, false);
		setManageObjectVisible(23, false);
		shortcutGachaEffectVisible_ = false;
		// Captured before updateTitle can move the root, so it records the title-shown position.
		initNicknameRootPos_ = getManageGameObject(2).transform.localPosition;
	}

	public override void update()
	{
		base.update();
		updateStamina();
		updateTicket();
	}

	/// <summary>
	/// Runs two independent checks: the counts redraw the labels and gauge, and the remaining
	/// seconds redraw the countdown.
	/// </summary>
	private void updateStamina()
	{
		long stamina = (long)sendMessageScreen(screenMyPage.eReceiveMessage.GetStamina);
		int staminaMax = (int)sendMessageScreen(screenMyPage.eReceiveMessage.GetStaminaMax);
		if (stamina != oldStamina.param || staminaMax != oldStamina.paramMax)
		{
			oldStamina.param = stamina;
			oldStamina.paramMax = staminaMax;
			UILabel staminaLabel;
			// Stamina above the maximum switches to the overflow label 15 and hides the normal
			// label 13. For example, 120/100 shows on label 15.
			if (stamina <= staminaMax)
			{
				staminaLabel = getManageGameObject(13).GetComponent<UILabel>();
				setManageObjectVisible(15, false);
				setManageObjectVisible(13, true);
			}
			else
			{
				staminaLabel = getManageGameObject(15).GetComponent<UILabel>();
				setManageObjectVisible(13, false);
				setManageObjectVisible(15, true);
			}
			staminaLabel.text = SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, 767, (int)stamina);
			getManageGameObject(14).GetComponent<UILabel>().text = SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, 768, staminaMax);
			setStaminaGauge((int)stamina, staminaMax);
		}
		long remainSeconds = (long)sendMessageScreen(screenMyPage.eReceiveMessage.GetStaminaRemainSeconds);
		if (remainSeconds != oldStamina.second)
		{
			oldStamina.second = remainSeconds;
			// Minutes come from TotalMinutes, so they are not wrapped at 60. For example, 3725
			// seconds shows "62" and "05".
			TimeSpan timeSpan = TimeSpan.FromSeconds(remainSeconds);
			// At or above the maximum, the fixed message 25 replaces the countdown.
			if ((int)stamina >= staminaMax)
			{
				getManageGameObject(16).GetComponent<UILabel>().text = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 25);
			}
			else
			{
				getManageGameObject(16).GetComponent<UILabel>().text = SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, 24, ((int)timeSpan.TotalMinutes).ToString("00"), timeSpan.Seconds.ToString("00"));
			}
		}
	}

	/// <summary>
	/// Polls arena ticket count, recovery seconds and the ticket item count from the screen,
	/// redrawing each part only when its cached value changes.
	/// </summary>
	private void updateTicket()
	{
		long remainSeconds = (long)sendMessageScreen(screenMyPage.eReceiveMessage.GetArenaRemainSeconds);
		long ticket = (long)sendMessageScreen(screenMyPage.eReceiveMessage.GetArena);
		int ticketMax = (int)sendMessageScreen(screenMyPage.eReceiveMessage.GetArenaMax);
		// A change in ticket count also forces a countdown redraw. oldTicket.param is stored only
		// after this test and the next one, so both see the change.
		if (remainSeconds != oldTicket.second || ticket != oldTicket.param)
		{
			oldTicket.second = remainSeconds;
			TimeSpan timeSpan = TimeSpan.FromSeconds(remainSeconds);
			if ((int)ticket >= ticketMax)
			{
				getManageGameObject(19).GetComponent<UILabel>().text = SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 25);
			}
			else
			{
				getManageGameObject(19).GetComponent<UILabel>().text = SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, 24, ((int)timeSpan.TotalMinutes).ToString("00"), timeSpan.Seconds.ToString("00"));
			}
		}
		if (ticket != oldTicket.param)
		{
			oldTicket.param = ticket;
			setTicket((int)ticket);
		}
		// Defaults to 0 when neither mode applies. When both ranking and raid are active, the raid
		// value overwrites the arena value because it is read second.
		int ticketItemNum = 0;
		if ((int)sendMessageScreen(screenMyPage.eReceiveMessage.IsRanking) == 1)
		{
			INetReqKenkas_getMyScore.SArenaRef arenaRef = (INetReqKenkas_getMyScore.SArenaRef)sendMessageScreen(screenMyPage.eReceiveMessage.GetArenaData);
			if (arenaRef != null)
			{
				ticketItemNum = arenaRef.ticket_num;
			}
		}
		if ((bool)sendMessageScreen(screenMyPage.eReceiveMessage.IsRaid))
		{
			INetReqMypages_getSyncMypageData.SRaidRef raidRef = (INetReqMypages_getSyncMypageData.SRaidRef)sendMessageScreen(screenMyPage.eReceiveMessage.GetRaidData);
			if (raidRef != null)
			{
				ticketItemNum = raidRef.ticket_num;
			}
		}
		if (ticketItemNum == oldTicket.ticketItemNum)
		{
			return;
		}
		oldTicket.ticketItemNum = ticketItemNum;
		if (ticketItemNum >= 1)
		{
			if (!getManageGameObject(24).activeSelf)
			{
				getManageGameObject(24).SetActive(true);
			}
			// The shown count is capped at 999, but the uncapped value was already cached above.
			ticketItemNum = Math.Min(ticketItemNum, 999);
			getManageGameObject(24).GetComponent<UILabel>().text = SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, 29, ticketItemNum.ToString());
		}
		else if (getManageGameObject(24).activeSelf)
		{
			getManageGameObject(24).SetActive(false);
		}
	}

	public override void release()
	{
		base.release();
	}

	public override bool sendButtonMessage(InputReceiveParam pParam)
	{
		return base.sendButtonMessage(pParam);
	}

	/// <summary>
	/// Handled codes return null or the requested value. A failed argument check breaks out of the
	/// switch and falls through to the base handler, as do unknown messages.
	/// </summary>
	public override object messageCallback(object message, object[] args)
	{
		if (message is eReceiveMessage)
		{
			switch ((eReceiveMessage)message)
			{
			case eReceiveMessage.HelpMessage:
				if (!Utility.typeCheck(args, typeof(string)))
				{
					DebugLog.PrintError("argument error");
					break;
				}
				// Copies the strings so later changes to args do not affect the cycling in
				// HelpEndCallback.
				helpTextList_ = new string[args.Length];
				for (int i = 0; i < args.Length; i++)
				{
					helpTextList_[i] = (string)args[i];
				}
				// A single string is scrolled only if the label needs it. With several strings,
				// scrolling is forced so each one finishes and fires the end callback.
				if (helpTextList_.Length > 1)
				{
					helpText_.forceScroll = true;
				}
				else
				{
					helpText_.forceScroll = false;
				}
				helpText_.SetText(helpTextList_[0], true);
				helpTextIndex_ = 0;
				return null;
			case eReceiveMessage.SetPlayerData:
				if (!Utility.typeCheck(args, typeof(INetReqMypages_getSyncMypageData.SPlayerData)))
				{
					DebugLog.PrintError("argument error");
					break;
				}
				defineData_ = (INetReqMypages_getSyncMypageData.SDefine)sendMessageScreen(screenMyPage.eReceiveMessage.GetDefineData);
				// Define data is fetched again before the player data is applied, since the caps
				// below depend on it.
				playerData_ = (INetReqMypages_getSyncMypageData.SPlayerData)args[0];
				setText(EUiObject.NickName, playerData_.playerRef.nickname);
				setText(EUiObject.Lv, playerData_.playerRef.lv);
				// At or above the level cap, the next-level label shows "0" and the gauge is drawn
				// as 0 of 1, which is empty.
				if (defineData_.player_lv_max <= playerData_.playerRef.lv)
				{
					getManageGameObject(12).GetComponent<UILabel>().text = "0";
					setExpGauge(0, 1);
				}
				else
				{
					// The total for this level is the current exp plus the exp still needed. For
					// example, exp 300 and level_up_exp 200 give a label of 200 and a gauge of
					// 300/500 = 0.6.
					int expMax = playerData_.level_up_exp + playerData_.exp;
					int nextExp = playerData_.level_up_exp;
					getManageGameObject(12).GetComponent<UILabel>().text = nextExp.ToString();
					setExpGauge(playerData_.exp, expMax);
				}
				getManageGameObject(13).GetComponent<UILabel>().text = SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, 26, playerData_.stamina, playerData_.stamina_max);
				int stoneTotal = playerData_.stone_total;
				// The stone total is clamped to stone_max before display, so GetStone reads the
				// clamped value.
				if (defineData_.stone_max < stoneTotal)
				{
					stoneTotal = defineData_.stone_max;
				}
				getManageGameObject(20).GetComponent<UILabel>().text = stoneTotal.ToString();
				getManageGameObject(17).GetComponent<UILabel>().text = playerData_.money.ToString();
				getManageGameObject(18).GetComponent<UILabel>().text = playerData_.hawk_sprit.ToString();
				setStaminaGauge(playerData_.stamina, playerData_.stamina_max);
				setTicket(playerData_.arena_ticket);
				updateTitle();
				return null;
			case eReceiveMessage.SetActiveParameterPlate:
			{
				Animation plateAnimation = getManageGameObject(5).animation;
				// Ignored while the plate animation is playing, unless a second argument of true
				// forces it. args[0] must be a bool.
				if ((args.Length < 2 || !(bool)args[1]) && plateAnimation.isPlaying)
				{
					break;
				}
				bool active = (bool)args[0];
				// A clip plays only on an actual state change, so repeated requests for the same
				// state do nothing.
				if (active && !activeParameterPlate_)
				{
					getManageGameObject(5).animation.Play(szParameterPlateAnimName[0]);
					activeParameterPlate_ = true;
				}
				else if (!active && activeParameterPlate_)
				{
					getManageGameObject(5).animation.Play(szParameterPlateAnimName[1]);
					activeParameterPlate_ = false;
				}
				return null;
			}
			case eReceiveMessage.IsAnimationParameterPlaying:
				return getManageGameObject(5).animation.isPlaying;
			case eReceiveMessage.IsActiveParameterPlate:
				return activeParameterPlate_;
			case eReceiveMessage.SetName:
				if (!Utility.typeCheck(args, typeof(string)))
				{
					DebugLog.PrintError("argument error");
					break;
				}
				setText(EUiObject.NickName, (string)args[0]);
				return null;
			case eReceiveMessage.SetMoney:
				if (!Utility.typeCheck(args, typeof(int)))
				{
					DebugLog.PrintError("argument error");
					break;
				}
				{
					int money = (int)args[0];
					if (defineData_.money_max < money)
					{
						money = defineData_.money_max;
					}
					getManageGameObject(17).GetComponent<UILabel>().text = money.ToString();
					return null;
				}
			case eReceiveMessage.SetLevel:
				if (!Utility.typeCheck(args, typeof(int)))
				{
					DebugLog.PrintError("argument error");
					break;
				}
				setText(EUiObject.Lv, (int)args[0]);
				return null;
			case eReceiveMessage.SetExp:
			{
				if (!Utility.typeCheck(args, typeof(int)))
				{
					DebugLog.PrintError("argument error");
					break;
				}
				int exp = (int)args[0];
				// By default the total is level_up_exp plus the new exp, and a second argument
				// replaces it. For example, exp 40 with total 100 gives a label of 60 and a gauge
				// of 0.4.
				int expTotal = playerData_.level_up_exp + exp;
				if (1 < args.Length)
				{
					expTotal = (int)args[1];
				}
				// The level-cap test uses the stored player data, not the level label, so a prior
				// SetLevel does not affect it.
				if (defineData_.player_lv_max <= playerData_.playerRef.lv)
				{
					getManageGameObject(12).GetComponent<UILabel>().text = "0";
					setExpGauge(0, 1);
				}
				else
				{
					int expRemain = expTotal - exp;
					getManageGameObject(12).GetComponent<UILabel>().text = expRemain.ToString();
					setExpGauge(exp, expTotal);
				}
				return null;
			}
			case eReceiveMessage.SetHawk:
				if (!Utility.typeCheck(args, typeof(int)))
				{
					DebugLog.PrintError("argument error");
					break;
				}
				{
					int hawk = (int)args[0];
					if (defineData_.hawk_soul_max < hawk)
					{
						hawk = defineData_.hawk_soul_max;
					}
					getManageGameObject(18).GetComponent<UILabel>().text = hawk.ToString();
					return null;
				}
			case eReceiveMessage.SetStone:
				if (!Utility.typeCheck(args, typeof(int)))
				{
					DebugLog.PrintError("argument error");
					break;
				}
				{
					int stone = (int)args[0];
					if (defineData_.stone_max < stone)
					{
						stone = defineData_.stone_max;
					}
					getManageGameObject(20).GetComponent<UILabel>().text = stone.ToString();
					return null;
				}
			case eReceiveMessage.SetActiveHelp:
				if (!Utility.typeCheck(args, typeof(bool)))
				{
					DebugLog.PrintError("argument error");
					break;
				}
				{
					GameObject helpObject = getManageGameObject(0);
					Utility.setActiveFlagGameObject(helpObject, (bool)args[0]);
					return null;
				}
			case eReceiveMessage.GetManageGameObject:
				if (!Utility.typeCheck(args, typeof(EUiObject)))
				{
					DebugLog.PrintError("argument error");
					break;
				}
				// The enum argument is unboxed as int, which works because the enum's underlying
				// type is int.
				return getManageGameObject((int)args[0]);
			case eReceiveMessage.GetName:
				return getText(EUiObject.NickName);
			case eReceiveMessage.GetMoney:
				// Returns the clamped, displayed number. getIntText yields 0 if the label text
				// does not parse.
				return getIntText(EUiObject.Money);
			case eReceiveMessage.GetLevel:
				return getIntText(EUiObject.Lv);
			case eReceiveMessage.GetExp:
				return getIntText(EUiObject.ExpNum);
			case eReceiveMessage.GetHawk:
				return getIntText(EUiObject.Hawk);
			case eReceiveMessage.GetStone:
				return getIntText(EUiObject.Stone);
			case eReceiveMessage.ShortcutGachaEffect:
			{
				bool visible;
				if (!Utility.getParams(args, out visible))
				{
					DebugLog.PrintError("argument error");
					break;
				}
				// Showing activates both objects before playing the in clips. Hiding only plays
				// the out clips and leaves the objects active.
				if (visible != shortcutGachaEffectVisible_)
				{
					if (visible)
					{
						setManageObjectVisible(22, true);
						setManageObjectVisible(23, true);
						getManageGameObject(22).animation.Play("ui_03_Pop_button_in");
						getManageGameObject(23).animation.Play("ui_03_Background_eff_in");
					}
					else
					{
						getManageGameObject(22).animation.Play("ui_03_Pop_button_out");
						getManageGameObject(23).animation.Play("ui_03_Background_eff_out");
					}
					shortcutGachaEffectVisible_ = visible;
				}
				return null;
			}
			case eReceiveMessage.UpdateUserTitle:
				updateTitle();
				return null;
			case eReceiveMessage.UserTitleOff:
				getManageGameObject(28).SetActive(false);
				// Hides the title and applies the same no-title nickname lift as updateTitle.
				getManageGameObject(2).transform.localPosition = initNicknameRootPos_ + new Vector3(0f, 8f, 0f);
				return null;
			}
		}
		return base.messageCallback(message, args);
	}

	/// <summary>
	/// On any failure, logs the enum name and pauses the editor with Debug.Break instead of
	/// throwing.
	/// </summary>
	private void setText(EUiObject obj, object str)
	{
		try
		{
			getManageGameObject((int)obj).GetComponent<UILabel>().text = str.ToString();
		}
		catch
		{
			Debug.LogWarning(obj);
			Debug.Break();
		}
	}

	/// <summary>
	/// Returns an empty string after the logged failure.
	/// </summary>
	private string getText(EUiObject obj)
	{
		try
		{
			return getManageGameObject((int)obj).GetComponent<UILabel>().text;
		}
		catch
		{
			Debug.LogWarning(obj);
			Debug.Break();
		}
		return string.Empty;
	}

	private int getIntText(EUiObject obj)
	{
		try
		{
			return int.Parse(getManageGameObject((int)obj).GetComponent<UILabel>().text);
		}
		catch
		{
			Debug.LogWarning(obj);
			Debug.Break();
		}
		return 0;
	}

	/// <summary>
	/// Advances to the next help string and wraps to the first. It does nothing until HelpMessage
	/// has supplied a list.
	/// </summary>
	private void HelpEndCallback()
	{
		if (helpTextList_ != null)
		{
			helpTextIndex_++;
			if (helpTextIndex_ >= helpTextList_.Length)
			{
				helpTextIndex_ = 0;
			}
			helpText_.SetText(helpTextList_[helpTextIndex_], true);
		}
	}

	/// <summary>
	/// A max of 0 leaves the gauge unchanged. Otherwise the fill is now/max clamped to the range 0
	/// to 1, and it is only set if a UISprite is present.
	/// </summary>
	private void setExpGauge(int now, int max)
	{
		if (max == 0)
		{
			return;
		}
		GameObject gaugeObject = getManageGameObject(6);
		float rate = (float)now / (float)max;
		if (1f < rate)
		{
			rate = 1f;
		}
		if (0f > rate)
		{
			rate = 0f;
		}
		UISprite sprite = gaugeObject.GetComponent<UISprite>();
		if (null != sprite)
		{
			sprite.fillAmount = rate;
		}
	}

	/// <summary>
	/// Same clamping as setExpGauge, applied to the stamina bar.
	/// </summary>
	private void setStaminaGauge(int now, int max)
	{
		if (max == 0)
		{
			return;
		}
		GameObject gaugeObject = getManageGameObject(7);
		float rate = (float)now / (float)max;
		if (1f < rate)
		{
			rate = 1f;
		}
		if (0f > rate)
		{
			rate = 0f;
		}
		UISprite sprite = gaugeObject.GetComponent<UISprite>();
		if (null != sprite)
		{
			sprite.fillAmount = rate;
		}
	}

	/// <summary>
	/// Up to three normal icons, with the countdown shown only at three or fewer. For example, 4
	/// shows icons 1–3 plus the first over-ticket and hides the countdown.
	/// </summary>
	private void setTicket(int ticket)
	{
		setManageObjectVisible(8, ticket >= 1);
		setManageObjectVisible(9, ticket >= 2);
		setManageObjectVisible(10, ticket >= 3);
		setManageObjectVisible(19, ticket <= 3);
		setManageObjectVisible(25, ticket >= 4);
		setManageObjectVisible(26, ticket >= 5);
		setManageObjectVisible(27, ticket >= 6);
	}

	/// <summary>
	/// A title_id above 0 shows the title name and the rank icon at the captured nickname position.
	/// Otherwise the title is hidden, its texture cleared and the nickname lifted.
	/// </summary>
	private void updateTitle()
	{
		if (0 < playerData_.playerRef.title_data.title_id)
		{
			getManageGameObject(28).SetActive(true);
			setText(EUiObject.UserTitleName, playerData_.playerRef.title_data.title_name);
			getManageGameObject(30).GetComponent<UITexture>().mainTexture = ResourceManager.getTexture(Common.GlobalWork.GetDegreeTitleIconResId(playerData_.playerRef.title_data.title_rank));
			getManageGameObject(2).transform.localPosition = initNicknameRootPos_;
		}
		else
		{
			getManageGameObject(28).SetActive(false);
			getManageGameObject(30).GetComponent<UITexture>().mainTexture = null;
			getManageGameObject(2).transform.localPosition = initNicknameRootPos_ + new Vector3(0f, 8f, 0f);
		}
	}
}
