/*
 * Drives the raid result reward screen. initialize fetches player and battle result data through
 * screen messages. It splits each reward group into pages of at most three items, or two for
 * groups with raid_point above zero, and sets up the managed UI objects. update then runs a phase
 * machine: first the clear-reward window with the point breakdown, then one window per page in
 * rewardList_. Each window goes through filling labels and playing the in animation, waiting for
 * that animation, waiting for a button press, and waiting for the out animation. After that update
 * tells the screen to go on. For rank 1 an MVP panel with star animations plays, followed by a
 * rotating flare.
 */
using System.Collections.Generic;
using UnityEngine;
using Common;

public class objectRaidResultReward : Base2DObject {

	/// <summary>
	/// Chooses which window top is shown; MvpReward and SemiMvpReward share MvpTop, and values with
	/// no case show no window.
	/// </summary>
	private enum WindowType
    {
    	ClearReward,
		DiscovererReward,
		PointReward,
    	MvpReward,
		SemiMvpReward,
		End,
		
		None = -1,
	
    }
	
	/// <summary>
	/// フェイズ
	/// </summary>
	private enum Phase
	{
		/// <summary>
		/// 初期化
		/// </summary>
		ClearRewardInit,
		ClearRewardIn,
		ClearRewardWait,
		ClearRewardOut,
		
		/// <summary>
		/// The four EtcReward phases repeat once for each page in rewardList_.
		/// </summary>
		EtcRewardInit,
		EtcRewardIn,
		EtcRewardWait,
		EtcRewardOut,
		
		EndInit,
		
		End,
	}

	/// <summary>
	/// UIオブジェクト
	/// </summary>
	private enum EUiObject
	{
		/// <summary>
		/// Values are cast to int for the managed-object calls that work with the name array given
		/// to setupManageObjects, so member order up to Max must match szUiObjectName entry by
		/// entry.
		/// </summary>
		Top,
		Mvp,

		ClearTop,
		MvpTop,
		PointTop,
		DiscovererTop,

		result_clear_Button,
		result_chara_01,
		result_reward_title_text,

		result_window_reward_01_text,
		result_window_reward_01_pt,
		result_window_reward_02_text,
		result_window_reward_02_pt,
		result_window_reward_03_text,
		result_window_reward_03_pt,
		result_window_reward_04_text,
		result_window_reward_04_pt,
		result_reward_total_text,
		result_reward_total_count_text,

		result_to_reward_gain,

		result_03_attain_title_text,
		result_03_attain_text,
		result_C_green_medal_text,
		result_C_green_medal_count,
		result_C_silver_medal_text,
		result_C_silver_medal_count,

		result_B_mvp_title_text,
		result_B_green_medal_text,	
		result_B_green_medal_count,
		result_B_silver_medal_text,
		result_B_silver_medal_count,
		result_B_ticket_recovery_text,
		result_B_ticket_recovery_count,

		MVP_star_ani,
		flare_parent,
		flare_anim,
		
		Max,
	}
	/// <summary>
	/// Pairs the caption label and the point label of one row in the clear-reward window.
	/// </summary>
	struct RewardList
	{
		public EUiObject caption;
		public EUiObject point;
	}

	/// <summary>
	/// Page size for reward groups whose raid_point is zero or less.
	/// </summary>
	private const int REWARD_WINDOW_ITEM_MAX = 3;
	/// <summary>
	/// Page size for groups with raid_point above zero, matching the two item rows that
	/// SetupRewardWindowPoint fills.
	/// </summary>
	private const int POINT_REWARD_WINDOW_ITEM_MAX = 2;

#region field
	/// <summary>
	/// Listed in EUiObject order; inserting a name here without the matching enum member shifts
	/// every later object.
	/// </summary>
	private	static readonly string[] szUiObjectName = new string[]	{
		"raid_result_window",
		"MVP_parent",

		"UI_15_result_reward",
		"UI_15_result_mvp",
		"UI_15_result_attain",
		"UI_15_result_discovery",

		// 共通
		"result_clear_Button",
		"result_chara_01",
		"result_reward_title_text",
		"result_window_reward_01_text",
		"result_window_reward_01_pt",
		"result_window_reward_02_text",
		"result_window_reward_02_pt",
		"result_window_reward_03_text",
		"result_window_reward_03_pt",
		"result_window_reward_04_text",
		"result_window_reward_04_pt",
		"result_reward_total_text",
		"result_reward_total_count_text",

		// クリア報酬
		"result_to_reward_gain",

		// ポイント達成報酬
		"result_03_attain_title_text",
		"result_03_attain_text",
		"result_C_green_medal_text",
		"result_C_green_medal_count",
		"result_C_silver_medal_text",
		"result_C_silver_medal_count",

		// MVP/討伐貢献賞報酬
		"result_B_mvp_title_text",
		"result_B_green_medal_text",	
		"result_B_green_medal_count",
		"result_B_silver_medal_text",
		"result_B_silver_medal_count",
		"result_B_ticket_recovery_text",
		"result_B_ticket_recovery_count",
		
		"MVP_star_ani",
		"flare_parent",
		"flare_anim",
	};
	
	/// <summary>
	/// The clear-reward window has four rows, so SetRewardText refuses an index of four or more.
	/// </summary>
	private	static readonly RewardList[] REWARD_LIST =	{
		new RewardList() { caption = EUiObject.result_window_reward_01_text,	point = EUiObject.result_window_reward_01_pt },
		new RewardList() { caption = EUiObject.result_window_reward_02_text,	point = EUiObject.result_window_reward_02_pt },
		new RewardList() { caption = EUiObject.result_window_reward_03_text,	point = EUiObject.result_window_reward_03_pt },
		new RewardList() { caption = EUiObject.result_window_reward_04_text,	point = EUiObject.result_window_reward_04_pt },
	};

	/// <summary>
	/// Each row pairs a child path under MVP_star_ani with the clip that FirstIn plays on it.
	/// </summary>
	private	static readonly string[,] MVP_ANIM_TABLE =	{
		{ "MVP_starA", "UI_15_MVP_star_flash01" },
		{ "MVP_starB", "UI_15_MVP_star_flash03" },
		{ "MVP_starC", "UI_15_MVP_star_flash02" },
		{ "MVP_starD", "UI_15_MVP_star_flash04" },
		{ "MVP_starE", "UI_15_MVP_star_flash01" },
		{ "MVP_starF", "UI_15_MVP_star_flash03" },
		{ "MVP_starG", "UI_15_MVP_star_flash04" },
		{ "MVP_starH", "UI_15_MVP_star_flash02" },
		{ "MVP_starI", "UI_15_MVP_star_flash04" },
		{ "MVP_starJ", "UI_15_MVP_star_flash03" },
		{ "MVP_starK", "UI_15_MVP_star_flash02" },
	};
	
	/// <summary>
	/// The input handler only reacts when this local id and result_to_reward_gain arrive together.
	/// </summary>
	private int	BUTTON_LOCAL_ID	=	10;
	
	
	/// <summary>
	/// ウィンドウタイプ
	/// </summary>
	private WindowType	windowType_;

	
	/// <summary>
	/// フェイズ
	/// </summary>
	private	Phase	phase_;


	/// <summary>
	/// レイド戦闘結果データ
	/// </summary>
	private INetReqRaids_battleResult.SResponce					netData_ = null;


	/// <summary>
	/// プレイヤー情報
	/// </summary>
	private INetReqMypages_getSyncMypageData.SPlayerData		playerData_		= null;
	

	/// <summary>
	/// ボタン押下フラグ
	/// </summary>
	private	bool					buttonFlag_;

	/// <summary>
	/// ポイント報酬インデックス
	/// </summary>
	private	int						pointRewardIndex_;


	/// <summary>
	/// アニメーション制御用
	/// </summary>
	private	Animation	anim_;

	/// <summary>
	/// アニメーションステップ
	/// </summary>
	private	int			phaseStep_;

	/// <summary>
	/// MVP演出実施中
	/// </summary>
	private bool		mvpAnim_;

	/// <summary>
	/// 初回更新フラグ
	/// </summary>
	private bool	first_;
	
	/// <summary>
	/// 報酬リスト
	/// </summary>
	private List<INetReqRaids_battleResult.SRaidRewards>	rewardList_;
#endregion
	
#region methods
	/// <summary>
	/// 初期化
	/// </summary>
	public override void initialize()
	{
		// プレイヤー情報取得
		playerData_ = sendMessageScreen(screenMyPage.eReceiveMessage.GetPlayerData) as INetReqMypages_getSyncMypageData.SPlayerData;
		
		// 結果データ
        netData_ = sendMessageScreen(screenRaidResult.eReceiveMessage.GetRaidResultData) as INetReqRaids_battleResult.SResponce;

		// 報酬リストを報酬種別ごとに分割
		rewardList_ = new List<INetReqRaids_battleResult.SRaidRewards>();
		// A null reward list leaves rewardList_ empty, so only the clear-reward window is shown.
		if (netData_.rewardList != null)
		{
			for (int i = 0; i < netData_.rewardList.Count; ++i)
			{
				INetReqRaids_battleResult.SRaidRewards	source = netData_.rewardList[i];

				// 3個まで表示
				int	reward_count = REWARD_WINDOW_ITEM_MAX;
				// 経験値ウィンドウは2個まで
				if (source.raid_point > 0)
				{
					reward_count = POINT_REWARD_WINDOW_ITEM_MAX;
				}

				// A group that fits on one page is stored as it is, without a copy.
				if (source.rewards.Count <= reward_count)
				{
					rewardList_.Add(source);
				}
				else
				{
					// 端切れの件数を考慮して切り上げ計算する
					int	count = (source.rewards.Count + reward_count - 1) / reward_count;
					// Rounded-up page count. For 7 items with a page size of 3: (7 + 2) / 3 = 3
					// pages.
					for (int c = 0; c < count; ++c)
					{
						// Each page keeps the group's reward_type and raid_point, so
						// SetupPointReward gives every page the same title and window kind.
						INetReqRaids_battleResult.SRaidRewards	reward = new INetReqRaids_battleResult.SRaidRewards();
						reward.reward_type = source.reward_type;
						reward.raid_point = source.raid_point;
						int	list_top = c * reward_count;
						// Mathf.Min trims the last page. For 7 items and c = 2: list_top = 6, and
						// min(3, 1) takes one item.
						reward.rewards = source.rewards.GetRange(list_top, Mathf.Min(reward_count, source.rewards.Count - list_top));
						rewardList_.Add(reward);
					}
				}
			}
		}

        // Registers the named objects; every setManageObjectVisible and getManageGameObject call
        // after this relies on it.
        setupManageObjects(szUiObjectName);

		setManageObjectVisible(( int )EUiObject.Top, true);
		setManageObjectVisible(( int)EUiObject.Mvp, false);
		setManageObjectVisible(( int )EUiObject.result_to_reward_gain, false);
	

        setManageObjectVisible((int)EUiObject.result_clear_Button , true);
       	setManageObjectVisible((int)EUiObject.result_chara_01 , true );
        UILoadTexture loadChara = Utility.getOrAddComponent<UILoadTexture>(getManageGameObject((int)EUiObject.result_chara_01));
        // Loads the player's full character image, chosen by image_no, into result_chara_01.
        loadChara.SetTexture(GameManager.eDownLoadResourceType.UI_CharaFullPng, playerData_.playerRef.image_no);
		
		// The flare stays hidden until update sees the MVP fade-in finish.
		setManageObjectVisible((int)EUiObject.flare_parent, false);

		// MVPアニメ用背景
		mvpAnim_ = false;

		// リザルト終端
		pointRewardIndex_ = -1;
		// Starting true means presses are ignored until PhaseIn clears the flag after the first in
		// animation ends.
		buttonFlag_ = true;
		// None maps to Max in GetWindowTop, so all window tops start hidden.
		VisibleWindow(WindowType.None);
		windowType_	= WindowType.ClearReward;
		phase_	= Phase.ClearRewardInit;
		phaseStep_ = 0;
		// Makes the first update wait for communication to finish and the fade-in to end.
		first_ = true;
		base.initialize();
	}
	
	/// <summary>
	/// ウィンドウ表示切り替え
	/// </summary>
	/// <param name="type"></param>
	private void	VisibleWindow(WindowType type)
	{
		// All four tops are hidden first, so at most one window is visible after the call.
		setManageObjectVisible((int)EUiObject.ClearTop, false);
		setManageObjectVisible((int)EUiObject.PointTop, false);
		setManageObjectVisible((int)EUiObject.DiscovererTop, false);
		setManageObjectVisible((int)EUiObject.MvpTop, false);

		EUiObject	eui_window = GetWindowTop(type);
		if (eui_window != EUiObject.Max)
		{
			setManageObjectVisible((int)eui_window, true);
		}
	}

	/// <summary>
	/// ウィンドウトップ取得
	/// </summary>
	/// <param name="type"></param>
	/// <returns></returns>
	private EUiObject GetWindowTop(WindowType type)
	{
		// Max works as the "no window" result that VisibleWindow checks for.
		EUiObject	eui_window = EUiObject.Max;
		switch (type)
		{
		case WindowType.ClearReward:
			eui_window = EUiObject.ClearTop;
			break;
		case WindowType.DiscovererReward:
			eui_window = EUiObject.DiscovererTop;
			break;
		case WindowType.PointReward:
			eui_window = EUiObject.PointTop;
			break;
		case WindowType.MvpReward:
		case WindowType.SemiMvpReward:
			eui_window = EUiObject.MvpTop;
			break;
		}

		return eui_window;
	}

	/// <summary>
	/// 初期化のようなもの?
	/// </summary>
	public override void _initialize()
	{
		base._initialize();
	}

	/// <summary>
	/// 更新
	/// </summary>
	public override void update()
	{
		// The communication and fade check happens only until it passes once; after that update
		// goes straight to the phase loop.
		if (first_)
		{
			// 通信中は待つ
			if (communicatingScreenManager.isActiveCommunicating()
			|| !GameManager.isFadeInEnd())
			{
				return;
			}

			first_ = false;
		}

		// Repeats the switch within one frame while the phase keeps changing, so steps that finish
		// at once chain together. For example, ClearRewardInit moves to ClearRewardIn, whose check
		// fails while the in animation plays; the phase is then unchanged and the loop ends.
		while (true)
		{
			Phase	phase_old = phase_;
			switch (phase_)
			{
			// クリア報酬初期化
			case Phase.ClearRewardInit:
				if (!PhaseInit(SetupClearReward))
				{
					break;
				}
				phase_ = Phase.ClearRewardIn;
				break;

			// クリア報酬演出開始
			case Phase.ClearRewardIn:
				if (!PhaseIn())
				{
					break;
				}
				phase_ = Phase.ClearRewardWait;
				break;

			// クリア報酬
			case Phase.ClearRewardWait:
				if (!Wait())
				{
					break;
				}
				phase_ = Phase.ClearRewardOut;
				break;

			// クリア報酬演出終了
			case Phase.ClearRewardOut:
				if (!Out())
				{
					break;
				}
				// After the clear window, pointRewardIndex_ goes from -1 to 0 so the first page is
				// read; without more pages the screen ends.
				if (IsNextReward())
				{
					pointRewardIndex_++;
					phase_ = Phase.EtcRewardInit;
				}
				else
				{
					phase_ = Phase.EndInit;
				}
				break;
			
			// その他報酬初期化
			case Phase.EtcRewardInit:
				if (!PhaseInit(SetupPointReward))
				{
					break;
				}
				phase_ = Phase.EtcRewardIn;
				break;
			
			// その他報酬演出開始
			case Phase.EtcRewardIn:
				if (!PhaseIn())
				{
					break;
				}
				phase_ = Phase.EtcRewardWait;
				break;

			// その他報酬
			case Phase.EtcRewardWait:
				if (!Wait())
				{
					break;
				}
				phase_ = Phase.EtcRewardOut;
				break;
			
			// その他報酬演出終了
			case Phase.EtcRewardOut:
				if (!Out())
				{
					break;
				}
				if (IsNextReward())
				{
					pointRewardIndex_++;
					phase_ = Phase.EtcRewardInit;
				}
				else
				{
					phase_ = Phase.EndInit;
				}
				break;
			
			// 終了演出
			case Phase.EndInit:
				setManageObjectVisible( ( int )EUiObject.Top, false);
				setManageObjectVisible((int)EUiObject.result_chara_01 , false );
				// Asks the screen to move on; the End phase then changes nothing on later frames.
				sendMessageScreen(screenRaidResult.eReceiveMessage.Next);
				phase_ = Phase.End;
				break;

			// フェード待ち
			case Phase.End:
				break;
			}

			// `break` inside the switch only leaves the switch; this check is what ends the while
			// loop.
			if (phase_ == phase_old)
			{
				break;
			}
		}

		// MVP演出バック
		if (mvpAnim_ && getManageGameObject((int)EUiObject.Mvp).animation.isPlaying == false)
		{
			// 演出終了
			mvpAnim_ = false;
			// Runs once, after the MVP fade-in stops playing, because mvpAnim_ is cleared just
			// above.
			setManageObjectVisible((int)EUiObject.flare_parent , true);
			getManageGameObject((int)EUiObject.flare_anim).animation.Play("UI_15_flare_rotate");
		}
		
	}
	
	/// <summary>
	/// フェイズ初期化
	/// </summary>
	/// <returns></returns>
	private bool	PhaseInit(System.Func<WindowType>	setupFunc)
	{
		// ウィンドウ設定絵
		windowType_ = setupFunc();

		// setupFunc fills the labels and picks the window; the animation of its top is kept in
		// anim_ for PhaseIn, Wait and Out.
		VisibleWindow(windowType_);
		anim_ = getManageGameObject((int)GetWindowTop(windowType_)).animation;
		
		// イン演出開始
		anim_.Play("UI_15_result_in");

		// Out increments phaseStep_, so FirstIn runs only for the first window shown.
		if (phaseStep_ == 0)
		{
			FirstIn();
		}

		return true;
	}

	/// <summary>
	/// フェイズイン
	/// </summary>
	/// <returns></returns>
	private bool	PhaseIn()
	{
		// アニメ終了待ち
		if (anim_.isPlaying)
		{
			return false;
		}
			
		//Wait_Start
		buttonFlag_ = false;

		// Clearing the flag here arms the wait, and the next press sets it again through
		// sendButtonMessage.
		return true;
	}

	/// <summary>
	/// 待ち
	/// </summary>
	/// <param name="outEndCallback"></param>
	/// <returns></returns>
	private bool	Wait(System.Action outEndCallback = null)
	{
		// Stays in the wait phase until the button handler sets buttonFlag_.
		if (!buttonFlag_)
		{
			return false;
		}

		// アウト演出開始
		anim_.Play("UI_15_result_out");

		if (outEndCallback != null)
		{
			outEndCallback();
		}

		// 最後の報酬なら終了処理
		if (!IsNextReward())
		{
			// On the last window the title and MVP panel leave together with the out animation.
			LastOut();
		}

		return true;
	}

	/// <summary>
	/// アウト
	/// </summary>
	/// <returns></returns>
	private bool	Out()
	{
		// アニメ終了待ち
		if (anim_.isPlaying)
		{
			return false;
		}

		// phaseStep_ counts windows whose out animation has finished.
		phaseStep_++;
		return true;
	}
#endregion

#region sub method
	/// <summary>
	/// 初回のイン時処理
	/// </summary>
	private void FirstIn()
	{
		// ウィンドウのタイトルと背景表示
		sendMessageScreen(screenRaidResult.eReceiveMessage.TitleIn, GetText(mypageMessage.ELabels.RAID_RESULT_REWARD_TITLE));

		// MVPなら小窓を表示
		if (netData_.rank == 1)
		{
			// rank 1 marks the MVP; the panel fades in and every star row in MVP_ANIM_TABLE starts
			// its clip.
			setManageObjectVisible((int)EUiObject.Mvp , true);
			getManageGameObject((int)EUiObject.Mvp).animation.Play("UI_15_MVP_fade_in");
			GameObject	star_parent = getManageGameObject((int)EUiObject.MVP_star_ani);
			for (int i = 0, count = MVP_ANIM_TABLE.GetLength(0); i < count; ++i)
			{
				Utility.findChildObjectPath(star_parent, MVP_ANIM_TABLE[i, 0]).animation.Play(MVP_ANIM_TABLE[i, 1]);
			}
			// Lets update start the flare once the fade-in stops.
			mvpAnim_ = true;
		}
	}

	/// <summary>
	/// 最終のアウト時処理
	/// </summary>
	private void LastOut()
	{
		// ウィンドウのタイトルと背景非表示
		sendMessageScreen(screenRaidResult.eReceiveMessage.TitleOut);

		// MVPウィンドウ表示終了
		if (netData_.rank == 1)
		{
			getManageGameObject((int)EUiObject.Mvp).animation.Play("UI_15_MVP_fade_out");
			// If mvpAnim_ is already false the flare was started and is hidden here. If it is true
			// the fade-in is still running, and clearing the flag stops update from ever starting
			// the flare.
			if (mvpAnim_ == false)
			{
				setManageObjectVisible((int)EUiObject.flare_parent , false);
			}
			mvpAnim_ = false;
		}
	}

	/// <summary>
	/// クリア報酬設定
	/// </summary>
	/// <returns></returns>
	private WindowType	SetupClearReward()
	{
		getManageGameObject((int)EUiObject.result_reward_title_text).GetComponent<UILabel>().text = GetText(mypageMessage.ELabels.RAID_RESULT_REWARD_TOP_TITLE);

		// 今回のポイント
		int	number = 0;
		// Each positive point fills the next free row in this order: MVP, semi-MVP, damage, join,
		// discover. For example, damage 120 and entry 10 with the rest 0 fill rows 0 and 1 and
		// leave rows 2 and 3 blank.
		if (netData_.mvp_point > 0)
		{
			SetRewardText(number, GetText(mypageMessage.ELabels.RAID_RESULT_REWARD_TOP_MVP), GetText(mypageMessage.ELabels.RAID_RESULT_POINT, netData_.mvp_point));
			++number;
		}
		if (netData_.semi_mvp_point > 0)
		{
			SetRewardText(number, GetText(mypageMessage.ELabels.RAID_RESULT_REWARD_TOP_SEMIMVP), GetText(mypageMessage.ELabels.RAID_RESULT_POINT, netData_.semi_mvp_point));
			++number;
		}
		if (netData_.damage_point > 0)
		{
			SetRewardText(number, GetText(mypageMessage.ELabels.RAID_RESULT_REWARD_TOP_DAMAGE), GetText(mypageMessage.ELabels.RAID_RESULT_POINT, netData_.damage_point));
			++number;
		}
		if (netData_.entry_point > 0)
		{
			SetRewardText(number, GetText(mypageMessage.ELabels.RAID_RESULT_REWARD_TOP_JOIN), GetText(mypageMessage.ELabels.RAID_RESULT_POINT, netData_.entry_point));
			++number;
		}
		if (netData_.find_point > 0)
		{
			SetRewardText(number, GetText(mypageMessage.ELabels.RAID_RESULT_REWARD_TOP_DISCOVER), GetText(mypageMessage.ELabels.RAID_RESULT_POINT, netData_.find_point));
			++number;
		}

		// 残りは空欄
		for (; number < REWARD_LIST.Length; ++number)
		{
			// Clears unused rows, which runs only when fewer than four points were positive.
			SetRewardText(number, string.Empty, string.Empty);
		}

		// 合計
		getManageGameObject((int)EUiObject.result_reward_total_text).GetComponent<UILabel>().text = GetText(mypageMessage.ELabels.RAID_RESULT_REWARD_TOP_TOTAL);
		// The total is raid_point minus old_raid_point, not the sum of the rows above.
		getManageGameObject((int)EUiObject.result_reward_total_count_text).GetComponent<UILabel>().text = GetText(mypageMessage.ELabels.RAID_RESULT_POINT, netData_.raid_point-netData_.old_raid_point);

		return WindowType.ClearReward;
	}

	/// <summary>
	/// 報酬テキスト設定
	/// </summary>
	/// <param name="index"></param>
	/// <param name="caption"></param>
	/// <param name="point"></param>
	private void SetRewardText(int index, string caption, string point)
	{
		// An index past the fourth row is logged and ignored, so a fifth positive point is not
		// shown.
		if (index >= REWARD_LIST.Length)
		{
			DebugLog.PrintError("Bonus Count Error", DebugLog.Category.ALL);
			return;
		}
		
		getManageGameObject((int)REWARD_LIST[index].caption).GetComponent<UILabel>().text = caption;
		getManageGameObject((int)REWARD_LIST[index].point).GetComponent<UILabel>().text = point;
	}

	/// <summary>
	/// ウィンドウ報酬タイトル取得
	/// </summary>
	/// <param name="rewardType"></param>
	/// <returns></returns>
	private string GetRewardWindowTitle(int rewardType)
	{
		// 種別と名称を対応させて作成しているため、一致させること！
		return GetText((mypageMessage.ELabels)(670 + rewardType));
	}

	/// <summary>
	/// 報酬ウィンドウ設定
	/// </summary>
	/// <param name="rewards"></param>
	private void SetupRewardWindow(INetReqRaids_battleResult.SRaidRewards rewards)
	{
		// タイトル
		getManageGameObject((int)EUiObject.result_B_mvp_title_text).GetComponent<UILabel>().text = GetRewardWindowTitle(rewards.reward_type);
	
		// 報酬
		if (1 <= rewards.rewards.Count)
		{
			// Up to three rows come from the page's first three rewards; a page never holds more
			// than three.
			getManageGameObject((int)EUiObject.result_B_green_medal_text).GetComponent<UILabel>().text = GameManager.getUniqueIdToName(rewards.rewards[0].uid,rewards.rewards[0].unit_lv);
			getManageGameObject((int)EUiObject.result_B_green_medal_count).GetComponent<UILabel>().text = rewards.rewards[0].amount.ToString() + GameManager.getUniqueIdToCountText(rewards.rewards[0].uid);
		}
		else
		{
			// Rows beyond the page's item count are cleared, so text from an earlier page does not
			// remain.
			getManageGameObject((int)EUiObject.result_B_green_medal_text).GetComponent<UILabel>().text = string.Empty;
			getManageGameObject((int)EUiObject.result_B_green_medal_count).GetComponent<UILabel>().text = string.Empty;
		}

		if (2 <= rewards.rewards.Count)
		{
			getManageGameObject((int)EUiObject.result_B_silver_medal_text).GetComponent<UILabel>().text = GameManager.getUniqueIdToName(rewards.rewards[1].uid,rewards.rewards[1].unit_lv);
			getManageGameObject((int)EUiObject.result_B_silver_medal_count).GetComponent<UILabel>().text = rewards.rewards[1].amount.ToString() + GameManager.getUniqueIdToCountText(rewards.rewards[1].uid);
		}
		else
		{
			getManageGameObject((int)EUiObject.result_B_silver_medal_text).GetComponent<UILabel>().text = string.Empty;
			getManageGameObject((int)EUiObject.result_B_silver_medal_count).GetComponent<UILabel>().text = string.Empty;
		}
		
		if (3 <= rewards.rewards.Count)
		{
			getManageGameObject((int)EUiObject.result_B_ticket_recovery_text).GetComponent<UILabel>().text = GameManager.getUniqueIdToName(rewards.rewards[2].uid,rewards.rewards[2].unit_lv);
			getManageGameObject((int)EUiObject.result_B_ticket_recovery_count).GetComponent<UILabel>().text = rewards.rewards[2].amount.ToString() + GameManager.getUniqueIdToCountText(rewards.rewards[2].uid);
		}
		else
		{
			getManageGameObject((int)EUiObject.result_B_ticket_recovery_text).GetComponent<UILabel>().text = string.Empty;
			getManageGameObject((int)EUiObject.result_B_ticket_recovery_count).GetComponent<UILabel>().text = string.Empty;
		}

	}

	/// <summary>
	/// 貢献賞ウィンドウ設定
	/// </summary>
	/// <param name="rewards"></param>
	private void SetupRewardWindowExp(INetReqRaids_battleResult.SRaidRewards rewards)
	{
		// These labels are found by child path under DiscovererTop, not through the managed-object
		// array.
		string	windowTitle = GetRewardWindowTitle(rewards.reward_type);

		GameObject	Top = getManageGameObject((int)EUiObject.DiscovererTop);

		GameObject	windowRoot = Utility.findChildObjectPath(Top, "UI_15_raid_result_windowD");
		Utility.getGameObject(windowRoot, "result_D_attain_title_text").GetComponent<UILabel>().text = windowTitle;

		// 報酬
		if (1 <= rewards.rewards.Count)
		{
			// First row from the first reward, or cleared when the page is empty.
			Utility.findChildObjectPath(windowRoot, new string[] { "raid_D_green_medal", "result_D_green_medal_text" }).GetComponent<UILabel>().text = GameManager.getUniqueIdToName(rewards.rewards[0].uid,rewards.rewards[0].unit_lv);
			Utility.findChildObjectPath(windowRoot, new string[] { "raid_D_green_medal", "result_D_green_medal_count" }).GetComponent<UILabel>().text = rewards.rewards[0].amount.ToString() + GameManager.getUniqueIdToCountText(rewards.rewards[0].uid);
		}
		else
		{
			Utility.findChildObjectPath(windowRoot, new string[] { "raid_D_green_medal", "result_D_green_medal_text" }).GetComponent<UILabel>().text = string.Empty;
			Utility.findChildObjectPath(windowRoot, new string[] { "raid_D_green_medal", "result_D_green_medal_count" }).GetComponent<UILabel>().text = string.Empty;
		}

		// 貢献賞のみシルバーとかう選定！？
		if (2 <= rewards.rewards.Count)
		{
			Utility.findChildObjectPath(windowRoot, new string[] { "raid_D_silver_medal", "result_C_silver_medal_text" }).GetComponent<UILabel>().text = GameManager.getUniqueIdToName(rewards.rewards[1].uid,rewards.rewards[1].unit_lv);
			Utility.findChildObjectPath(windowRoot, new string[] { "raid_D_silver_medal", "result_D_silver_medal_count" }).GetComponent<UILabel>().text = rewards.rewards[1].amount.ToString() + GameManager.getUniqueIdToCountText(rewards.rewards[1].uid);
		}
		else
		{
			Utility.findChildObjectPath(windowRoot, new string[] { "raid_D_silver_medal", "result_C_silver_medal_text" }).GetComponent<UILabel>().text = string.Empty;
			Utility.findChildObjectPath(windowRoot, new string[] { "raid_D_silver_medal", "result_D_silver_medal_count" }).GetComponent<UILabel>().text = string.Empty;
		}

		// 貢献賞専用の経験値エリア
		if (3 <= rewards.rewards.Count)
		{
			// Third reward row, placed in the raid_D_exp area.
			Utility.findChildObjectPath(windowRoot, new string[] { "raid_D_exp", "result_C_silver_medal_text" }).GetComponent<UILabel>().text = GameManager.getUniqueIdToName(rewards.rewards[2].uid,rewards.rewards[2].unit_lv);
			Utility.findChildObjectPath(windowRoot, new string[] { "raid_D_exp", "result_D_silver_medal_count" }).GetComponent<UILabel>().text = rewards.rewards[2].amount.ToString() + GameManager.getUniqueIdToCountText(rewards.rewards[2].uid);
		}
		else
		{
			Utility.findChildObjectPath(windowRoot, new string[] { "raid_D_exp", "result_C_silver_medal_text" }).GetComponent<UILabel>().text = string.Empty;
			Utility.findChildObjectPath(windowRoot, new string[] { "raid_D_exp", "result_D_silver_medal_count" }).GetComponent<UILabel>().text = string.Empty;
		}
		
 		// 称号キャプション
		Utility.findChildObjectPath(windowRoot, new string[] { "raid_D_exp", "caption_text" }).GetComponent<UILabel>().text = GetText(mypageMessage.ELabels.RAID_EXP_MESSAGE);
	}

	/// <summary>
	/// ポイント報酬ウィンドウ設定
	/// </summary>
	/// <param name="rewards"></param>
	private void SetupRewardWindowPoint(INetReqRaids_battleResult.SRaidRewards rewards)
	{
		// タイトル
		getManageGameObject((int)EUiObject.result_03_attain_title_text).GetComponent<UILabel>().text = GetRewardWindowTitle(rewards.reward_type);
		// キャプション
		getManageGameObject((int)EUiObject.result_03_attain_text).GetComponent<UILabel>().text = GetText(mypageMessage.ELabels.RAID_RESULT_REWARD_POINT_ACHIEVE, rewards.raid_point);

		// 報酬
		if (1 <= rewards.rewards.Count)
		{
			// Two rows only, matching the two-item page size used for groups with raid_point above
			// zero.
			getManageGameObject((int)EUiObject.result_C_green_medal_text).GetComponent<UILabel>().text = GameManager.getUniqueIdToName(rewards.rewards[0].uid,rewards.rewards[0].unit_lv);
			getManageGameObject((int)EUiObject.result_C_green_medal_count).GetComponent<UILabel>().text = rewards.rewards[0].amount.ToString() + GameManager.getUniqueIdToCountText(rewards.rewards[0].uid);
		}
		else
		{
			getManageGameObject((int)EUiObject.result_C_green_medal_text).GetComponent<UILabel>().text = string.Empty;
			getManageGameObject((int)EUiObject.result_C_green_medal_count).GetComponent<UILabel>().text = string.Empty;
		}
		
		if (2 <= rewards.rewards.Count)
		{
			getManageGameObject((int)EUiObject.result_C_silver_medal_text).GetComponent<UILabel>().text = GameManager.getUniqueIdToName(rewards.rewards[1].uid,rewards.rewards[1].unit_lv);
			getManageGameObject((int)EUiObject.result_C_silver_medal_count).GetComponent<UILabel>().text = rewards.rewards[1].amount.ToString() + GameManager.getUniqueIdToCountText(rewards.rewards[1].uid);
		}
		else
		{
			getManageGameObject((int)EUiObject.result_C_silver_medal_text).GetComponent<UILabel>().text = string.Empty;
			getManageGameObject((int)EUiObject.result_C_silver_medal_count).GetComponent<UILabel>().text = string.Empty;
		}
	}

	/// <summary>
	/// ポイント達成報酬設定
	/// </summary>
	/// <returns></returns>
	private WindowType	SetupPointReward()
	{
		// update has already advanced pointRewardIndex_ before EtcRewardInit, so this is the
		// current page.
		INetReqRaids_battleResult.SRaidRewards	reward = rewardList_[pointRewardIndex_];

		// ポイント報酬の場合
		if (reward.raid_point > 0)
		{
			// Pages of point-achievement groups take the point window, whatever items they
			// contain.
			SetupRewardWindowPoint(reward);
			return WindowType.PointReward;
		}
		// 経験値報酬を含む場合
		else
		{
			bool	isExp = false;
			for (int i = 0; i < reward.rewards.Count; ++i)
			{
				// Any item whose uid maps to Exp switches the page to the DiscovererTop window.
				if (GlobalWork.GetMasterTblUniqueID(reward.rewards[i].uid) == GlobalWork.MasterTblUniqueID.Exp)
				{
					isExp = true;
					break;
				}
			}
			if (isExp)
			{
				SetupRewardWindowExp(reward);
				return WindowType.DiscovererReward;
			}
		}

		// その他の場合
		SetupRewardWindow(reward);
		// Every other page uses the MvpTop window.
		return WindowType.MvpReward;
	}


	/// <summary>
	/// 次のリザルト報酬
	/// </summary>
	/// <returns></returns>
	private bool	IsNextReward()
	{
		if (rewardList_ == null)
		{
			return false;
		}
		// True while another page follows. With 2 pages, index -1 gives true, 0 gives true, and 1
		// gives false.
		if (pointRewardIndex_ + 1 >= rewardList_.Count)
		{
			return false;
		}
		
		return true;
	}



	/// <summary>
	/// [override] ボタンメッセージ送信
	/// </summary>
	/// <param name="pParam"></param>
	/// <returns></returns>
    public override bool sendButtonMessage(InputReceiveParam pParam)
    {
        // Only this button with BUTTON_LOCAL_ID is handled here; other input goes to the base
        // class.
        if (pParam.iId_ == ( int )EUiObject.result_to_reward_gain
        &&  pParam.iLocalId_ == BUTTON_LOCAL_ID)
        {
			if (buttonFlag_ == false)
			{
				// The sound plays only on the press that releases a wait; presses while the flag
				// is already true are consumed silently.
				GameManager.playSe (GameManager.eSeType.SeType_StartNormal);
				buttonFlag_ = true;
			}
           	return true;
        }

        return base.sendButtonMessage(pParam);
    }
#endregion

	private static string GetText(mypageMessage.ELabels label, params object[] args)
    {
        // Without arguments the plain message is fetched; otherwise the arguments are formatted
        // into it.
        if (args.Length == 0)
        {
	        return SystemManager.getMessageManager().getMessage(
	        	EResourceMessage.START_AUTO,(int)label);
        }
        else
        {
	        return SystemManager.getMessageManager().getFormatMessage(
        		EResourceMessage.START_AUTO, (int)label, args);
        }
    }
}
