/*
 * Runs the arena ranking-event top menu as a step machine that advances every frame. It loads the
 * event banner, plays the in-animations and fills the record, period and bonus labels. It then
 * reacts to buttons until it plays the out-animations and hands control back to the owning screen.
 * Data comes from the owning screens through sendMessageScreen, and timing comes from the
 * ArenaMenuTimer fetched in initialize. sendButtonMessage only records a choice in m_SelectButton;
 * update consumes it in the Wait step through ButtonAction, which may open a web view, a warning
 * dialog or the ranking-end dialog. messageCallback lets the screen force a close and ask whether
 * the End step has been reached.
 */
using System;
using UnityEngine;


public class objectArenaMenuTopEvent : Base2DObject
{
	/// <summary>
	/// Each value indexes szUiObjectName and the managed objects built from it, so both lists must
	/// keep the same order; the 16 entries before Max match the 16 names.
	/// </summary>
	enum EUiObject
	{
		RecordRank,			//対人戦ランキング順位
		RecordPoint,  		//戦績
		RecordWin,			//勝利数
		RecordBonus,		//特別ボーナス
		TitleLabel,			//タイトルラベル
		ButtonBack,			//戻る
		ButtonEntry,		//参加
		ButtonPrize,		//賞金一覧
		ButtonRanking,		//ランキング一覧
		TopAnim,			//トップアニメ
		TitleAnim,			//タイトルアニメ
		EventPeriodLabel,	//イベント開催期間
		Bonus,				// ボーナス
		BonusRateLabel,		// 活性化度
		BonusTimeLabel,		// ボーナス残り時間
		EventTexture,		// イベント画像

		Max,
	}
	/// <summary>
	/// Components fetched once in PickUseUi from the managed objects and reused by the label and
	/// animation code.
	/// </summary>
	struct UseUi
	{
		public UITexture	PrizeIcon;
		public UILabel		PrizeLabel;
		public UILabel		RecordRank;
		public UILabel		RecordPoint;
		public UILabel		RecordWin;
		public UILabel		RecordBonus;
		public UILabel		TitleLabel;
		public Animation	TopAnim;
		public Animation	TitleAnim;
		public UILabel		EventPeriodLabel;
		public UILabel		BonusRateLabel;
		public UILabel		BonusTimeLabel;
		public UITexture	EventTexture;
	}
	/// <summary>
	/// Most steps come in pairs: an Init step does one-off work and moves on at once, and the
	/// following step waits on a condition.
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
		DialogInit,
		Dialog,
		RankingEndDialogInit,
		RankingEndDialog,
		End,
	}
	enum eUiAnim
	{
		TopIn,
		TopOut,
		TitleIn,
		TitleOut,
	}
	/// <summary>
	/// Local ids of this menu's own buttons as carried in iLocalId_; Back and Back2 share the value
	/// 5, and the switch in sendButtonMessage matches Back.
	/// </summary>
	enum eButtonLocalId
	{
		None = 0,
		Back = 5,
		Entry = 2,
		Prize = 3,
		Ranking = 4,
		Back2 = 5,
		EventInfo = 19,
	}
	/// <summary>
	/// Choice recorded by sendButtonMessage and consumed by ButtonAction during the Wait step.
	/// </summary>
	enum eSelectButton
	{
		None = 0,
		Back,
		Entry,
		Prize,
		Ranking,
		EventInfo,
	}

	/// <summary>
	/// Object names passed to setupManageObjects, in EUiObject order.
	/// </summary>
	static readonly string[] szUiObjectName =
	{
		"record_rank",
		"record_point",
		"record_win",
		"record_bonus",
		"bar-title_label",
		"back-button",
		"entry-button",
		"prize-button",
		"rank-button",
		"top-obj",
		"bar-title",
		"event-period_label",
		"bonus",
		"bonus_rate",
		"bonus_time",
		"event-texture",
	};
	/// <summary>
	/// Animation clip names, indexed by eUiAnim through GetAnimName.
	/// </summary>
	static readonly string[] szUiAnimName =
	{
		"ui_16_top-obj_in",
		"ui_16_top-obj_out",
		"ui_16_title-bar_in",
		"ui_16_title-bar_out",
	};

	/// <summary>
	/// Current step of the update state machine; initialize resets it to LoadInit.
	/// </summary>
	eStep m_Step;
	/// <summary>
	/// Cleared at the end of every pass of the update loop, so a choice made while the menu is not
	/// in Wait is dropped.
	/// </summary>
	eSelectButton m_SelectButton;

	UseUi	m_UseUi;

	/// <summary>
	/// Set when the entry warning dialog cannot be created; together with m_bBack it makes isOut
	/// true and ends the Wait step.
	/// </summary>
	bool m_bOut;
	/// <summary>
	/// Set by the Back choice; in the Out step it sends PrevCategory instead of NextCategory.
	/// </summary>
	bool m_bBack;
	/// <summary>
	/// True while a web view opened from this menu is up; the Wait step then polls WebViewAction
	/// instead of handling buttons.
	/// </summary>
	bool m_bWebView;
	/// <summary>
	/// Makes WebViewAction restore the buttons on its next call even if the WebView object still
	/// exists.
	/// </summary>
	bool m_bCloseWebView;

	// 賞金用
	INetReqMypages_getAsyncMypageData.SArenaNextReward m_NextReward;
	// 自分のアリーナポイント用
	INetReqKenkas_getMyScore.SArenaRef m_ArenaRef;
	// ルール同期データ
	INetReqMypages_getSyncMypageData.SDefine syncMypageDataDefine_;
	// 強制クローズ
	bool m_bForceClose;

	// 警告ダイアログ
	objectWarningDialog m_WarningDialog;

	// ランキング
	INetReqHomes_getHomeData.SArenaEvent m_ArenaEvent;

	// 背景
	uint m_EventTextureId;

	// Arena 終了日時
	DateTime m_rankingEndDateTime;
	/// <summary>
	/// Null until the ranking-end dialog is first built; while it exists and is not closed,
	/// sendButtonMessage ignores this menu's buttons.
	/// </summary>
	CommonDialog.Mediator m_rankingEndDialog = null;

	// Arena タイマー
	ArenaMenuTimer m_arenaMenuTimer;

	//-------------------------------------------------------------------
	// initializeManageObject
	//-------------------------------------------------------------------
	public override void initialize()
	{
		base.initialize();

		// Builds the managed objects from szUiObjectName; PickUseUi and StopBeginAnim read them,
		// so this call must come first.
		setupManageObjects(szUiObjectName);

		// 使用するUiを判別
		PickUseUi();

		// アニメ再生削除
		StopBeginAnim();

		// Stays hidden until the InInit step, after the banner texture has loaded.
		setActiveFlag(false);

		// LoadInit reads this timer, so it must be set before the first update.
		m_arenaMenuTimer = 
			(ArenaMenuTimer)sendMessageScreen(screenMyPage.eReceiveMessage.GetArenaMenuTimer);

		m_SelectButton = eSelectButton.None;

		// HACK: 念のため初期化時にステップを初期ステップに戻しておく
		m_Step = eStep.LoadInit;
	}
	//----------------------------------------------------------------------------
	/*!
		@brief	初期化
	*/
	//----------------------------------------------------------------------------
	public override void _initialize()
	{
		base._initialize();
	}

	//-------------------------------------------------------------------
	// updateManageObject
	//-------------------------------------------------------------------
	public override void update()
	{
		base.update();

		eStep BackupStep;
		// Runs one step after another within a single frame as long as a pass changes m_Step, so
		// chains such as WaitInit to Wait or OutInit to Out happen at once; a pass that leaves the
		// step unchanged ends the loop.
		do
		{
			BackupStep = m_Step;
			switch (m_Step)
			{
			// Gathers all data from the owning screens in one go; later steps and the label code
			// read only these cached fields.
			case eStep.LoadInit:

				// 賞金を検索
				m_NextReward = 
					(INetReqMypages_getAsyncMypageData.SArenaNextReward)
					sendMessageScreen(screenMyPage.eReceiveMessage.GetArenaNextReward);
				// Null score data is allowed; GetHavePoint, GetNumWin and GetNumEveryBattle then
				// return fixed values.
				m_ArenaRef = 
					(INetReqKenkas_getMyScore.SArenaRef)
					sendMessageScreen(screenMyPage.eReceiveMessage.GetArenaData);
				syncMypageDataDefine_ =
					(INetReqMypages_getSyncMypageData.SDefine)
					sendMessageScreen(screenMyPage.eReceiveMessage.GetDefineData);

				// ランキング用
				m_ArenaEvent = 
					(INetReqHomes_getHomeData.SArenaEvent)
					sendMessageScreen(screenMyPage.eReceiveMessage.GetRankingData);

				// ランキング終了時間
				m_rankingEndDateTime = m_arenaMenuTimer.getRankingEndDrawTime();

				// ランキングバナー画像を取得
				m_EventTextureId = ResourceManager.requestLoad(
					GameManager.getDownLoadResourceName(
						GameManager.eDownLoadResourceType.EventRankingBanner,
						GetRankingBannerImageNo())
					, EResourceDataType.TEXTURE, EResourceLocation.OVER_RIDE);

				// Shows the limited bonus panel only when its start countdown is zero, its end
				// countdown is still above zero and the rate is above 1. For example, start 0, end
				// 1800 seconds and rate 1.5 show it, while rate 1.0 hides it at any time.
				// updateText repeats this test every frame.
				if ((m_arenaMenuTimer.GetRankingLimitedBonusStartRemainTotalSeconds() == 0) &&
					(m_arenaMenuTimer.GetRankingLimitedBonusEndRemainTotalSeconds() > 0) &&
					(GetRankingLimitedBonusRate() > 1.0f))
				{
					getManageGameObject((int)EUiObject.Bonus).SetActive(true);
					// Passing true shows zero minutes instead of the finished text when less than
					// a minute is left.
					m_UseUi.BonusTimeLabel.text = GetMessageLastDateTime(m_arenaMenuTimer.GetRankingLimitedBonusEndRemainTime(), true);
				}
				else
				{
					// 非表示
					getManageGameObject((int)EUiObject.Bonus).SetActive(false);
				}

				m_Step = eStep.Load;
				break;

			// Stays here until the banner texture is loaded, and then for as long as the arena
			// screen's IsEvent reply is 1.
			case eStep.Load:
				if(!ResourceManager.isLoaded(m_EventTextureId))
				{
					break;
				}

				// ランキングバナー画像をセット
				m_UseUi.EventTexture.mainTexture = ResourceManager.getTexture(m_EventTextureId);

				// ランキングイベント中
				int EventFlag = (int)sendMessageScreen(screenArenaMenu.eReceiveMessage.IsEvent);
				if (EventFlag == 1)
				{
					break;
				}
				m_Step = eStep.InInit;
				break;

			case eStep.InInit:
				// The object has been hidden since initialize, so it is shown before the
				// in-animation starts.
				setActiveFlag(true);
				PlayInAnim();

				// Labels are filled while the in-animation plays, so the first visible frames
				// already carry text.
				WriteInit();
				m_Step = eStep.In;
				break;
			case eStep.In:
				// Waits until both the title and the top animation have stopped.
				if(!isEndInOutAnim())
				{
					break;
				}
				m_Step = eStep.WaitInit;
				break;
			case eStep.WaitInit:
				m_Step = eStep.Wait;
				break;
			case eStep.Wait:
				// Refreshes the countdown-based labels on every idle frame.
				updateText();
				// While a web view is open, button choices are not handled; the end of the pass
				// clears them anyway.
				if (m_bWebView)
				{
					WebViewAction();
				}
				else
				{
					// A forced close set by messageCallback or a dialog result leads to OutInit.
					if(m_bForceClose)
					{
						m_Step = eStep.OutInit;
					}
					ButtonAction();
					// isOut is true after a Back choice or a failed warning dialog creation.
					if (isOut())
					{
						m_Step = eStep.OutInit;
					}
				}
				break;
			case eStep.OutInit:
				// Out-animations play even for a forced close, so the menu always animates away
				// before End.
				PlayOutAnim();
				m_Step = eStep.Out;
				break;
			case eStep.Out:
				if(!isEndInOutAnim())
				{
					break;
				}
				// Exit routing: a forced close sends nothing more from here, Back asks the arena
				// screen for the previous category, and any other exit, such as the failed warning
				// dialog path, asks for the next one.
				if(m_bForceClose)
				{
					m_Step = eStep.End;
				}
				else if(m_bBack)
				{
					sendMessageScreen(screenArenaMenu.eReceiveMessage.PrevCategory);
					m_Step = eStep.End;
				}
				else
				{
					sendMessageScreen(screenArenaMenu.eReceiveMessage.NextCategory);
					m_Step = eStep.End;
				}
				break;

			// Only advances; ButtonAction has already created the dialog.
			case eStep.DialogInit:
				m_Step = eStep.Dialog;
				break;

			case eStep.Dialog:
				// Polls until the warning dialog reports it has ended, then routes by its result.
				if (!isEndWarningDialog())
				{
					break;
				}
				switch (m_WarningDialog.GetResult())
				{
				// Back returns to WaitInit, so the menu stays open and the user can choose again.
				case objectWarningDialog.eResult.Back:
					m_Step = eStep.WaitInit;
					break;

				// Each Go result asks the my-page screen to switch category and forces a close;
				// the extra number some results pass is forwarded as given.
				case objectWarningDialog.eResult.GoHome:
					sendMessageScreen(screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Home);
					m_Step = eStep.OutInit;
					m_bForceClose = true;
					break;

				case objectWarningDialog.eResult.GoShop:
					sendMessageScreen(screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Shop);
					m_Step = eStep.OutInit;
					m_bForceClose = true;
					break;

				case objectWarningDialog.eResult.GoUnit:
					sendMessageScreen(screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Unit);
					m_Step = eStep.OutInit;
					m_bForceClose = true;
					break;

				case objectWarningDialog.eResult.GoItem:
					sendMessageScreen(screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Pub, 3);
					m_Step = eStep.OutInit;
					m_bForceClose = true;
					break;

				case objectWarningDialog.eResult.GoEquip:
					sendMessageScreen(screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Pub, 4);
					m_Step = eStep.OutInit;
					m_bForceClose = true;
					break;

				case objectWarningDialog.eResult.GoPartyEdit:
					sendMessageScreen(screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Unit, 2);
					m_Step = eStep.OutInit;
					m_bForceClose = true;
					break;
				}
				break;
			case eStep.RankingEndDialogInit:
				// Reached from ButtonAction when Entry, Prize or Ranking is chosen after the
				// ranking end countdown has hit zero; the dialog is built once on entering this
				// step.
				CommonDialog _CommonDialog = new CommonDialog();
				m_rankingEndDialog = _CommonDialog.getMediator();
				addObject(_CommonDialog);
				string button = SystemManager.getMessageManager().getMessage(EResourceMessage.SYSTEM, 2);
				string text = SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, 473);
				// A small dialog with one red button; the body text and button label come from the
				// message tables.
				m_rankingEndDialog.setupDialog(CommonDialog.Small, text, false, false, button);
				m_rankingEndDialog.setButtonType(0, CommonDialog.ButtonType.ColorRed);
				m_rankingEndDialog.setToneDown(true);
				m_rankingEndDialog.setBackButton(0);

				m_Step = eStep.RankingEndDialog;
				break;
			// Waits for the single button to fix a result; the only way out is to Home with a
			// forced close.
			case eStep.RankingEndDialog:
				// OKボタン
				if (m_rankingEndDialog.resultFix)
				{
					// ホームへ
					sendMessageScreen(screenMyPage.eReceiveMessage.ChangeCategory, screenMyPage.eCategory.Home);
					m_Step = eStep.OutInit;
					m_bForceClose = true;
				}
				break;

			// End is final: it hides the object and no case leaves it, so IsClose reports true
			// from then on.
			case eStep.End:
				setActiveFlag(false);
				break;
			}
			// Clears the pending choice after each pass; see m_SelectButton.
			m_SelectButton = eSelectButton.None;
		} while (BackupStep != m_Step);
	}

	//----------------------------------------------------------------------------
	/*!
		@brief	メッセージコールバック
	*/
	//----------------------------------------------------------------------------
	public override object messageCallback(object message, object[] args)
	{
		// Handles Close and IsClose from the arena screen; any other message, including other
		// arena messages, goes to the warning dialog when one exists, and null is returned
		// otherwise.
		if (message is screenArenaMenu.eSendMessage)
		{
			switch ((screenArenaMenu.eSendMessage)message)
			{
			case screenArenaMenu.eSendMessage.Close:
				m_bForceClose = true;
				return null;
			case screenArenaMenu.eSendMessage.IsClose:
				// Returns a boxed bool that is true only once update has reached End.
				return (m_Step == eStep.End);
			}
		}
		if(null == m_WarningDialog)
		{
			return null;
		}
		return m_WarningDialog.messageCallback(message, args);
	}

	//-------------------------------------------------------------------
	// prepareDraw
	//-------------------------------------------------------------------
	public override	void prepareDraw()
	{
		base.prepareDraw();
	}

	//-------------------------------------------------------------------
	// prepareProg
	//-------------------------------------------------------------------
	public override	void prepareProg()
	{
		base.prepareProg();
	}

	//---------------------------------------------------
	// dead
	//---------------------------------------------------
	public override bool dead()
	{
		return base.dead();
	}

	//-------------------------------------------------------------------
	// release
	//-------------------------------------------------------------------
	public override void release()
	{
		// Releases the banner texture requested in LoadInit.
		ResourceManager.release(m_EventTextureId, true);

		setActiveFlag(false);
		base.release();
	}

	//----------------------------------------------------------------------
	/*!
		@brief	sendButtonMessage用.
		@param[in]	InputReceiveParam	pParam	.
		@return		bool						.
	*/
	//----------------------------------------------------------------------
	public override bool	sendButtonMessage( InputReceiveParam pParam )
	{
		// Accepts button input only when the ranking-end dialog was never built or has closed.
		if (null == m_rankingEndDialog || m_rankingEndDialog.close)
		{
			// Id 18 carries this menu's own buttons, whose local ids map through eButtonLocalId;
			// any other local id makes no choice.
			if (pParam.iId_ == 18)
			{
				switch ((eButtonLocalId)pParam.iLocalId_)
				{
				case eButtonLocalId.Back:
					m_SelectButton = eSelectButton.Back;
					break;
				// Entry is ignored while kenka_close_flag is set, so pressing it then makes no
				// choice at all.
				case eButtonLocalId.Entry:
					// ルール未開催
					if(!syncMypageDataDefine_.kenka_close_flag)
					{
						m_SelectButton = eSelectButton.Entry;
					}
					break;
				case eButtonLocalId.Prize:
					m_SelectButton = eSelectButton.Prize;
					break;
				case eButtonLocalId.Ranking:
					m_SelectButton = eSelectButton.Ranking;
					break;
				case eButtonLocalId.EventInfo:
					m_SelectButton = eSelectButton.EventInfo;
					break;
				}
			}
			else if (pParam.iId_ == 1)
			{
				// Id 1 carries system buttons; only the system Back is handled, setting the same
				// Back choice as the menu's own back button and returning true without calling the
				// base class.
				eButtonSystemLocalId Id = (eButtonSystemLocalId)pParam.iLocalId_;
				switch (Id)
				{
				// 戻る
				case eButtonSystemLocalId.Back:
					GameManager.playSe(GameManager.eSeType.SeType_Cancel);
					m_SelectButton = eSelectButton.Back;
					DebugLog.Print("backButton", DebugLog.Category.ALL);
					return true;
				}
			}
		}
		// Input not handled above, including all input while the ranking-end dialog is open, goes
		// to the base class.
		return base.sendButtonMessage(pParam);
	}

	//-------------------------------------------------------
	// 次の賞金が設定されているかどうか取得
	//-------------------------------------------------------
	private bool isExistNextPrize()
	{
		// A need_point of zero means no next prize is set.
		if (0 == m_NextReward.need_point)
		{
			return false;
		}
		else
		{
			return true;
		}
	}
	//-------------------------------------------------------
	// 次の賞金に必要なポイントを取得
	//-------------------------------------------------------
	private int GetNextPrizeNeedPoint()
	{
		return (int)m_NextReward.need_point;
	}
	//-------------------------------------------------------
	// 現在のポイントを取得
	//-------------------------------------------------------
	private int GetHavePoint()
	{
		// Without score data these getters return fixed values: 100 points, 10 wins and 0 battles.
		if (m_ArenaRef != null)
		{
			return m_ArenaRef.battle_point;
		}
		else
		{
			return 100;
		}
	}
	//-------------------------------------------------------
	// ランキング用戦績を取得
	//-------------------------------------------------------
	private int GetNumWin()
	{
		if(m_ArenaRef != null)
		{
			return m_ArenaRef.win;
		}
		else
		{
			return 10;
		}
	}
	//-------------------------------------------------------
	// ランキング用戦績５戦ごとの取得
	//-------------------------------------------------------
	private int GetNumEveryBattle()
	{
		if (m_ArenaRef != null)
		{
			return m_ArenaRef.battle_num;
		}
		else
		{
			return 0;
		}
	}

	//-------------------------------------------------------
	// 特別倍率
	//-------------------------------------------------------
	private float GetNumEveryBattleRate()
	{
		// 1.0 is the neutral rate returned when no event is loaded.
		if (m_ArenaEvent != null)
		{
			return m_ArenaEvent.battle_rate;
		}
		else
		{
			// 1.0=1倍＝何もなしと同じ
			return 1.0f;
		}
	}

	//---------------------------------------------------
	// ランキング終了日時を取得する
	//---------------------------------------------------
	private long GetRankingEndTime()
	{
		if (m_ArenaEvent != null)
		{
			return m_ArenaEvent.event_end_time;
		}
		else
		{
			return 0;
		}
	}
	//---------------------------------------------------
	// ランキングバナー画像番号を取得する
	//---------------------------------------------------
	private int GetRankingBannerImageNo()
	{
		if (m_ArenaEvent != null)
		{
			// LoadInit uses this to pick which banner resource to load; it is 0 without an event.
			return m_ArenaEvent.image_no;
		}
		else
		{
			return 0;
		}
	}

	//---------------------------------------------------
	// ランキング内の活性情報を取得する
	//---------------------------------------------------
	private float GetRankingLimitedBonusRate()
	{
		if (m_ArenaEvent != null)
		{
			// Falls back to 1.0, which fails the rate > 1 test and so keeps the limited bonus
			// panel hidden.
			return m_ArenaEvent.limited_bonus_rate;
		}
		else
		{
			return 1.0f;
		}
	}

	//-------------------------------------------------------
	// 賞金の画像を取得する(0でアクションのアイコン)
	//-------------------------------------------------------
	private int GetPrizeImageNo()
	{
		// Returns 1 when no next prize is set, otherwise the reward's image number.
		if (!isExistNextPrize())
		{
			return 1;
		}
		return m_NextReward.image_no;
	}


	// [UIセットアップ用文字列取得] ランキング用戦績５戦ごとの取得
	//-------------------------------------------------------
	// @Prm in_Target : 対象
	// @Ret in_RetHour : Hour
	// @Ret in_RetMin : Min
	// @Ret in_RetSec : Sec
	//-------------------------------------------------------
	private string[] GetArgsBonusParam()
	{
		// Four format arguments for message 459: battle count, battle rate, then the time to the
		// next arena battle as two-digit minutes and seconds.
		string[] _string = new string[4];
		_string[0] = GetNumEveryBattle().ToString();
		_string[1] = GetNumEveryBattleRate().ToString();

		// [残り時間の最大時間は15分なので秒は60以下、分は15以下になる]
		TimeSpan _BonusTime = new TimeSpan(m_arenaMenuTimer.GetRankingBattleIntervalRemainTotalSeconds() * System.TimeSpan.TicksPerSecond);
		// The span is built from whole seconds; 754 seconds gives Minutes 12 and Seconds 34, so
		// the output is "12" and "34". Hours do not appear in the output.
		_string[2] = _BonusTime.Minutes.ToString("00");
		_string[3] = _BonusTime.Seconds.ToString("00");

		return _string;
	}


	// [UIセットアップ用文字列取得] 終了日時取得
	//-------------------------------------------------------------------
	private string[] GetArgsLimitParam()
	{
		// Six format arguments for message 461: year, month, day, two-digit hour and minute of the
		// ranking end, then the remaining-time text; hour 9 becomes "09".
		string[] _string = new string[6];
		// m_rankingEndDateTime is fixed in LoadInit, so only the last argument changes as time
		// passes.
		DateTime _EndTime = m_rankingEndDateTime;

		_string[0] = _EndTime.Year.ToString();
		_string[1] = _EndTime.Month.ToString();
		_string[2] = _EndTime.Day.ToString();
		_string[3] = _EndTime.Hour.ToString("00");
		_string[4] = _EndTime.Minute.ToString("00");
		// Passes false, so once the end countdown reaches zero the finished text is shown instead
		// of zero minutes.
		_string[5] = GetMessageLastDateTime(m_arenaMenuTimer.getRankingEndRemainTime(), false);
		return _string;
	}

	/// <summary>
	/// Picks the largest nonzero unit and formats only that. For example, 1 day 5 hours gives the
	/// days message with 1, 2 hours 40 minutes gives the hours message with 2, and 40 seconds gives
	/// the minutes message with 0. With a zero span, lastSecondsFlag true still gives zero minutes,
	/// while false gives message 466.
	/// </summary>
	private string GetMessageLastDateTime(TimeSpan ts, bool lastSecondsFlag = false)
	{
		if(ts.Days > 0)
		{
			return SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, 463, ts.Days);
		}
		else if(ts.Hours > 0)
		{
			return SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, 464, ts.Hours);
		}
		else if(ts.Minutes > 0)
		{
			return SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, 465, ts.Minutes);
		}
		else if(ts.Seconds > 0 || lastSecondsFlag)
		{
			// [もうそろそろ終わってしまう瞬間なので再取得するまで0分表示させる]
			return SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, 465, 0);
		}
		else
		{
			return SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 466);
		}
	}

	//--------------------------------------------------------
	//	使用するUi定義作成
	//--------------------------------------------------------
	private void	PickUseUi()
	{
		// Each field is read from the managed object at its EUiObject index, so the component
		// types must match what is placed on the named objects.
		m_UseUi.RecordRank = getManageGameObject( (int)EUiObject.RecordRank ).GetComponent<UILabel>();
		m_UseUi.RecordPoint = getManageGameObject( (int)EUiObject.RecordPoint ).GetComponent<UILabel>();
		m_UseUi.RecordWin = getManageGameObject( (int)EUiObject.RecordWin ).GetComponent<UILabel>();
		m_UseUi.RecordBonus = getManageGameObject( (int)EUiObject.RecordBonus ).GetComponent<UILabel>();
		m_UseUi.TitleLabel = getManageGameObject( (int)EUiObject.TitleLabel ).GetComponent<UILabel>();
		m_UseUi.TopAnim = getManageGameObject( (int)EUiObject.TopAnim ).GetComponent<Animation>();
		m_UseUi.TitleAnim = getManageGameObject( (int)EUiObject.TitleAnim ).GetComponent<Animation>();
		m_UseUi.EventPeriodLabel = getManageGameObject( (int)EUiObject.EventPeriodLabel ).GetComponent<UILabel>();
		m_UseUi.BonusRateLabel = getManageGameObject( (int)EUiObject.BonusRateLabel ).GetComponent<UILabel>();
		m_UseUi.BonusTimeLabel = getManageGameObject( (int)EUiObject.BonusTimeLabel ).GetComponent<UILabel>();
		m_UseUi.EventTexture = getManageGameObject( (int)EUiObject.EventTexture ).GetComponent<UITexture>();
	}

	//--------------------------------------------------------
	//	アニメを停止して先頭フレームをさす
	//--------------------------------------------------------
	private void	StopBeginAnim()
	{
		// Stops both animations and turns off auto-play, so nothing runs until PlayInAnim; then
		// each one is set to its first frame.
		m_UseUi.TopAnim.Stop();
		m_UseUi.TitleAnim.Stop();

		m_UseUi.TopAnim.playAutomatically = false;
		m_UseUi.TitleAnim.playAutomatically = false;

		Utility.setAnimZeroFrame(m_UseUi.TopAnim, null);
		Utility.setAnimZeroFrame(m_UseUi.TitleAnim, null);
	}

	//--------------------------------------------------------
	//	最初に書き込んだり
	//--------------------------------------------------------
	private void	WriteInit()
	{
		// Sends the help text to the my-page screen before the labels are filled.
		sendMessageScreen(screenMyPage.eReceiveMessage.HelpMessage,
			SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 433));

		// 対人戦ランキング 順位
		m_UseUi.RecordRank.text = 
			SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 456);
		// 戦績 :戦績 100
		m_UseUi.RecordWin.text = 
			SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, 457, GetHavePoint());
		// 勝利数
		m_UseUi.RecordPoint.text =
			SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, 458, GetNumWin());

        // 特別ボーナス
		if (m_arenaMenuTimer.GetRankingBattleIntervalRemainTotalSeconds() > 0)
		{
			// The special bonus line shows only while the battle interval countdown is above zero,
			// with its four arguments from GetArgsBonusParam.
			getManageGameObject((int)EUiObject.RecordBonus).SetActive(true);
			m_UseUi.RecordBonus.text = 
				SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, 459, GetArgsBonusParam());
		}
		else
		{
			getManageGameObject((int)EUiObject.RecordBonus).SetActive(false);
		}

		// みんなで行こう！CLIMAX! -ランキング設定必要-
		m_UseUi.TitleLabel.text =
			SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 455);

		// ：開催期間
		m_UseUi.EventPeriodLabel.text =
			SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, 461, GetArgsLimitParam());

		// The rate and time labels are filled even while the Bonus panel is hidden; updateText
		// decides whether it is visible each frame.
		m_UseUi.BonusRateLabel.text =
			SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, 462, GetRankingLimitedBonusRate());

		// 残
		m_UseUi.BonusTimeLabel.text = GetMessageLastDateTime(m_arenaMenuTimer.GetRankingLimitedBonusEndRemainTime(), false);

	}

	//--------------------------------------------------------
	//	最初に書き込んだり
	//--------------------------------------------------------
	private void	updateText()
	{
		// 開催期間
		m_UseUi.EventPeriodLabel.text =
			SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, 461, GetArgsLimitParam());

		// 特別ボーナス
		if (m_arenaMenuTimer.GetRankingBattleIntervalRemainTotalSeconds() > 0)
		{
			// Same visibility rule as in WriteInit, checked again each frame so the line
			// disappears once the interval countdown reaches zero.
			getManageGameObject((int)EUiObject.RecordBonus).SetActive(true);
			m_UseUi.RecordBonus.text = 
				SystemManager.getMessageManager().getFormatMessage(EResourceMessage.START_AUTO, 459, GetArgsBonusParam());
		}
		else
		{
			getManageGameObject((int)EUiObject.RecordBonus).SetActive(false);
		}

		// Repeats the LoadInit test, so the panel appears when the bonus starts and disappears
		// when it ends while the menu is idle.
		if ((m_arenaMenuTimer.GetRankingLimitedBonusStartRemainTotalSeconds() == 0) &&
			(m_arenaMenuTimer.GetRankingLimitedBonusEndRemainTotalSeconds() > 0) &&
			(GetRankingLimitedBonusRate() > 1.0f))
		{
			getManageGameObject((int)EUiObject.Bonus).SetActive(true);
			m_UseUi.BonusTimeLabel.text = GetMessageLastDateTime(m_arenaMenuTimer.GetRankingLimitedBonusEndRemainTime(), true);
		}
		else
		{
			// 非表示
			getManageGameObject((int)EUiObject.Bonus).SetActive(false);
		}

	}

	//--------------------------------------------------------
	//	ボタンに合わせた処理
	//--------------------------------------------------------
	private void	ButtonAction()
	{
		// Runs only from the Wait step with no web view open. Each handled case clears the choice,
		// except the successful Entry path, which relies on the clear at the end of the update
		// pass.
		switch (m_SelectButton)
		{
			case eSelectButton.None:
			break;
			
			case eSelectButton.Back:
				// Only sets m_bBack; isOut then moves Wait to OutInit, and the Out step sends
				// PrevCategory.
				m_bBack = true;
				GameManager.playSe(GameManager.eSeType.SeType_Cancel);
				m_SelectButton = eSelectButton.None;
			break;

			// 参加よ！
			case eSelectButton.Entry:
				// ランキング終了の時は押せなくする
				if (m_arenaMenuTimer.getRankingEndRemainTotalSeconds() <= 0)
				{
					// After the ranking end countdown reaches zero, Entry, Prize and Ranking all
					// open the ranking-end dialog instead, and that dialog can only lead Home.
					m_Step = eStep.RankingEndDialogInit;
					m_SelectButton = eSelectButton.None;
				}
				else
				{
					{
						// 最初の初期化なので新しい方が残る
						if (null != m_WarningDialog)
						{
							// Any earlier warning dialog is released before a new one is made, so
							// m_WarningDialog holds at most one.
							m_WarningDialog.requestDead();
							m_WarningDialog = null;
						}
						m_WarningDialog = new objectWarningDialog();

						// WarningId	version13010_eventHelp_fmt_010_text_rule
						// 開催中のランキングバトルのルールをご確認下さい。
						long id = 7;
						m_WarningDialog.Init(id, getScreenId());

						// If Create succeeds, the Dialog step waits on the new dialog. If it
						// fails, the menu leaves forward: m_bOut makes isOut true, OutInit plays,
						// and Out sends NextCategory.
						if (m_WarningDialog.Create())
						{
							// ボタンぬるぬるウインドウ生成
							m_Step = eStep.DialogInit;
						}
						else
						{
							m_WarningDialog.requestDead();
							m_WarningDialog = null;
							m_bOut = true;
							GameManager.playSe(GameManager.eSeType.SeType_DecisionL);
							m_SelectButton = eSelectButton.None;
							break;
						}
					}
				}
				break;

			// 賞金一覧
			case eSelectButton.Prize:
				// ランキング終了の時は押せなくする
				if (m_arenaMenuTimer.getRankingEndRemainTotalSeconds() <= 0)
				{
					m_Step = eStep.RankingEndDialogInit;
					m_SelectButton = eSelectButton.None;
				}
				else
				{
					// Opens the prize web view, turns off the menu buttons and shortcuts, and sets
					// m_bWebView so Wait polls WebViewAction until the view closes.
					WebView.create("https://game-server.example/Server/v13010/Webviews/arenaPrize", true, 0, 0);
					ButtonEnableAndShorcutOff(false);
					m_bWebView = true;
					GameManager.playSe(GameManager.eSeType.SeType_DecisionM);
					m_SelectButton = eSelectButton.None;
				}
				break;

			// 上位ランキング
			case eSelectButton.Ranking:
				// ランキング終了の時は押せなくする
				if (m_arenaMenuTimer.getRankingEndRemainTotalSeconds() <= 0)
				{
					m_Step = eStep.RankingEndDialogInit;
					m_SelectButton = eSelectButton.None;
				}
				else
				{
					// Same web-view flow as Prize, but for the ranking page.
					WebView.create("https://game-server.example/Server/v13010/Webviews/arenaRanking", true, 0, 0);
					ButtonEnableAndShorcutOff(false);
					m_bWebView = true;
					GameManager.playSe(GameManager.eSeType.SeType_DecisionM);
					m_SelectButton = eSelectButton.None;
				}
				break;

			case eSelectButton.EventInfo:
				// Event info opens its web view without the ranking-end check, so it stays usable
				// after the ranking has ended.
				WebView.create("https://game-server.example/Server/v13010/Webviews/rankingHelp", true, 0, 0);
				ButtonEnableAndShorcutOff(false);
				m_bWebView = true;
				GameManager.playSe(GameManager.eSeType.SeType_DecisionM);
				m_SelectButton = eSelectButton.None;
				break;
		}
	}

	//--------------------------------------------------------
	//	ダイアログ終了確認
	//--------------------------------------------------------
	private bool	isEndWarningDialog()
	{
		// m_WarningDialog is set whenever this is called from the Dialog step, because
		// ButtonAction created it before moving there.
		return m_WarningDialog.isEndDialog();
	}

	//--------------------------------------------------------
	//	WEB処理
	//--------------------------------------------------------
	private void	WebViewAction()
	{
		// The open view is found by looking up a GameObject named WebView; once none exists,
		// m_bWebView is cleared and buttons and shortcuts are restored.
		GameObject WebView = Utility.getGameObject(null, "WebView");
		if (null == WebView)
		{
			m_bCloseWebView = true;
		}
		if (m_bCloseWebView)
		{
			m_bWebView = false;
			m_bCloseWebView = false;
			ButtonEnableAndShorcutOff(true);
		}
	}

	//--------------------------------------------------------
	//	ボタン有効無効設定とショートカット設定
	//--------------------------------------------------------
	private void	ButtonEnableAndShorcutOff(bool in_Flg)
	{
		// Disabling backs up the current shortcut state before turning shortcuts off, so the later
		// restore brings back what was set before the web view opened.
		ButtonEnable(in_Flg);
		if (in_Flg)
		{
			sendMessageScreen(screenMyPage.eReceiveMessage.RestoreShortcut, 0);
		}
		else
		{
			sendMessageScreen(screenMyPage.eReceiveMessage.BackupShortcut, 0);
			sendMessageScreen(screenMyPage.eReceiveMessage.SetShortcutDisable, 0);
		}
	}

	//--------------------------------------------------------
	//	ボタン有効無効設定
	//--------------------------------------------------------
	private void	ButtonEnable(bool in_Flg)
	{
		// Toggles both UIButton and UIButtonMessage on the back, entry, prize and ranking objects.
		getManageGameObject((int)EUiObject.ButtonBack).GetComponent<UIButton>().enabled = in_Flg;
		getManageGameObject((int)EUiObject.ButtonEntry).GetComponent<UIButton>().enabled = in_Flg;
		getManageGameObject((int)EUiObject.ButtonPrize).GetComponent<UIButton>().enabled = in_Flg;
		getManageGameObject((int)EUiObject.ButtonRanking).GetComponent<UIButton>().enabled = in_Flg;
		getManageGameObject((int)EUiObject.ButtonBack).GetComponent<UIButtonMessage>().enabled = in_Flg;
		getManageGameObject((int)EUiObject.ButtonEntry).GetComponent<UIButtonMessage>().enabled = in_Flg;
		getManageGameObject((int)EUiObject.ButtonPrize).GetComponent<UIButtonMessage>().enabled = in_Flg;
		getManageGameObject((int)EUiObject.ButtonRanking).GetComponent<UIButtonMessage>().enabled = in_Flg;
	}

	//--------------------------------------------------------
	//	イン動作再チェック
	//--------------------------------------------------------
	private	bool	isOut()
	{
		// True after a Back choice or a failed warning dialog creation.
		return (m_bOut || m_bBack);
	}

	//--------------------------------------------------------
	//	インアウトアニメ名前を書いとく
	//--------------------------------------------------------
	private string	GetAnimName(eUiAnim in_Anim)
	{
		// Indexes by eUiAnim, so the enum and szUiAnimName must keep the same order.
		return szUiAnimName[ (int)in_Anim ];
	}

	//--------------------------------------------------------
	//	インアニメ
	//--------------------------------------------------------
	private void	PlayInAnim()
	{
		// Title and top clips start together, and isEndInOutAnim waits for both.
		m_UseUi.TitleAnim.Play(GetAnimName(eUiAnim.TitleIn));
		m_UseUi.TopAnim.Play(GetAnimName(eUiAnim.TopIn));
	}

	//--------------------------------------------------------
	//	アウトアニメ
	//--------------------------------------------------------
	private void	PlayOutAnim()
	{
		m_UseUi.TitleAnim.Play(GetAnimName(eUiAnim.TitleOut));
		m_UseUi.TopAnim.Play(GetAnimName(eUiAnim.TopOut));
	}

	//--------------------------------------------------------
	//	インアウト確認
	//--------------------------------------------------------
	private bool	isEndInOutAnim()
	{
		// Either animation still playing keeps the In or Out step waiting.
		if (m_UseUi.TitleAnim.isPlaying){ return false; }
		if (m_UseUi.TopAnim.isPlaying){ return false; }
		return true;
	}

	//--------------------------------------------------------
	//	アニメ確認
	//--------------------------------------------------------
	private bool	isEndAnim(GameObject in_Obj)
	{
		// Treats a null object, or one without a legacy animation component, as finished.
		if (null != in_Obj && null != in_Obj.animation)
		{
			return (!in_Obj.animation.isPlaying);
		}
		return true;
	}

}
