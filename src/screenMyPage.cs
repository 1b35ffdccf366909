/*
 * Runs the my-page hub as a step machine and holds the data that every hosted sub-screen reads and
 * writes. The constructor picks the first step from the requested category. update then goes
 * through an optional quest-result or retire stage, the sync request, the first child screen built
 * by createCategory, and the async request, and then rests in Idle. In Idle, a request made
 * through bPushShortcut and iNextCategory (set by sendButtonMessage, ChangeCategory or the warning
 * dialog) makes releaseCategory and createCategory swap the child. Child screens reach the network
 * responses, timers and UI state through messageCallback. On death, release uses nextScreen_ to
 * queue the next top-level screen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class screenMyPage : BaseScreen
{
	public const float BG_COLOR_TIMER = 0.5f;

	/// <summary>
	/// Starts on the Home category, so construction takes the default NetSyncInit path with no
	/// quest-result or retire stage first.
	/// </summary>
	public screenMyPage() : this(eCategory.Home)
	{

	}

	/// <summary>
	/// The requested category is only stored here; FirstScreenInit builds it after the sync request
	/// succeeds. For example, new screenMyPage(eCategory.Result) runs NetResultInit, then
	/// NetResultWait, then NetSyncInit, and only then creates screenResult.
	/// </summary>
	public screenMyPage(eCategory category) : base(false)
	{
		// Starting from None means the first releaseCategory call falls to its default case and
		// deletes nothing. It also keeps NetASyncWait showing the indicator until FirstScreenWait
		// sets the current category.
		iCurrentCategory = eCategory.None;
		iNextCategory = category;
		switch(category)
		{
		case eCategory.Result:
			iStep = eStep.NetResultInit;
			break;
		case eCategory.QuestRetire:
			iStep = eStep.NetQuestRetireInit;
			break;
		default:
			iStep = eStep.NetSyncInit;
			break;
		}
		// Marks the shortcut bar as already shown. The ShortcutInAnim that createCategory sends
		// for Quest, QuestSelect, ArenaMenu and RaidMenu therefore does nothing until a
		// ShortcutOutAnim has cleared this flag.
		ShortcutAnimation = true;
		GameManager.clearBgmNo();
		// Reschedules the seven-day login notification (604800 seconds) every time a my-page
		// instance is constructed, so the countdown restarts from each visit.
		LocalNotification.set(604800, LocalNotification.Type.loginAfter7Days);
	}

	/// <summary>
	/// createCategory builds a child screen for most values. None, Game, GameArena, GameRaid, Arena
	/// and _Max have no case there and leave iScreenId at 0. Game, GameArena and GameRaid are only
	/// read in Idle, where they end this screen and queue a GameScreen. StartWait casts a stored
	/// screen number back to this enum.
	/// </summary>
	public enum eCategory
	{
		None,
		Home,
		Unit,
		Pub,
		Shop,
		Gacha,
		Friend,
		Result,
		QuestSelect,
		Quest,
		CityOfTheDead,
		Menu,
		Game,
		GameArena,
		QuestRetire,
		ArenaMenu,
		Arena,
		ArenaResult,
		FirstPlay,
		StartWait,
		RaidMenu,
		GameRaid,
		RaidResult,
		RaidRetire,
		_Max
	}

	/// <summary>
	/// Set just before requestDead and read in release to pick the next top-level screen. Title is
	/// the first member and so the field's default, which means any death that never set it leads
	/// back to the title screen.
	/// </summary>
	private enum eNextScreen
	{
		Title,
		Game,
		GameArena,
		GameRaid,
		DebugGoResult,
		DebugGoArenaResult,
		DebugGoRaidResult,
	}

	/// <summary>
	/// Indexes openScreenIdList_, with one slot per overlay screen opened on top of the current
	/// child; _Max sizes that array.
	/// </summary>
	private enum eOpenScreen
	{
		InfoCharacter,
		PartyEdit,
		ItemEdit,
		_Max
	}

	/// <summary>
	/// The same index is used in objectShortcut, objectShortcutNumber, spriteShortcutBalloon and
	/// ShortcutData.shortcuts_. Home through Friend are bar buttons 01 to 06, and Profile is the
	/// button on the parameter plate. The order must match the spriteName table in start.
	/// </summary>
	public enum eShortcut
	{
		Home,
		Unit,
		Pub,
		Shop,
		Gacha,
		Friend,
		Profile,
		_Max
	}

	/// <summary>
	/// These are the keys that messageCallback answers. A key with no case, or a case that ends in
	/// break after an argument error, goes on to the warning-dialog forwarding at the end of
	/// messageCallback.
	/// </summary>
	public enum eReceiveMessage
	{
		IsAlive,
		OldScreeAlive,
		ChangeCategory,
		IsNetAsync,
		HelpMessage,
		GetPlayerData,
		SetPlayerData,
		SetPlayerDataMoney,
		SetPlayerDataDiamond,
		GetDefineData,
		GetModeCloseFlags,
		GetQuestProgress,
		GetEventQuestProgress,
		GetEventQuestKeyList,
		GetEventQuestTimer,
		GetSideQuestTimer,
		GetUnitList,
		SetUnitList,
		GetSupporterList,
		SetSupporterList,
		GetItemFormation,
		SetItemFormation,
		GetItemList,
		SetItemList,
		CollectItemFormation,
		GetEquipmentList,
		SetEquipmentList,
		UpdateEquipmentParameter,
		GetPartyDeckList,
		SetPartyDeckList,
		GetEventFlags,
		GetGachaItem,
		SetGachaItem,
		GetLevel,
		GetExp,
		GetExpMax,
		GetStamina,
		GetStaminaMax,
		GetStaminaRemainSeconds,
		GetArena,
		GetArenaMax,
		GetArenaRemainSeconds,
		OpenUnitInfo,
		GetArenaData,
		SetArenaData,
		GetArenaScoreData,
		GetArenaNextReward,
		SetArenaMenuTimer,
		GetArenaMenuTimer,
		SetActiveParameterPlate,
		IsAnimationParameterPlaying,
		IsActiveParameterPlate,
		ShortcutInAnim,
		ShortcutOutAnim,
		IsShortcutActive,
		IsShortcutAnimIn,
		IsShortcutAnimPlaying,
		GetSortDialog,
		GetUnitTotal,
		GetItemTotal,
		GetEquipTotal,
		SetBgEnable,
		SetBgDisable,
		IsBgBusy,
		BackupShortcut,
		RestoreShortcut,
		SetShortcutEnable,
		SetShortcutDisable,
		SetOnceShortcutEnable,
		SetOnceShortcutDisable,
		SetActiveRoot,
		SetActiveShortcut,
		SetActiveHelp,
		SetParameterName,
		SetParameterLevel,
		SetParameterExp,
		SetParameterMoney,
		SetParameterHawk,
		SetParameterStone,
		UpdateParameterArenaTicket,
		UpdateParameterStamina,
		GetResultData,
		GetArenaResultData,
		GetRaidResultData,
		CreateInfoCharacterParam,
		IsInfoCharacter,
		OpenPartyEdit,
		IsOpenPartyEdit,
		OpenItemEdit,
		IsOpenItemEdit,
		GetRewardCharaInfoObject,
		GetPigData,
		SetPigData,
		GetFriendList,
		SetFriendList,
		GetFriendApplyList,
		SetFriendApplyList,
		GetFriendReceiveList,
		SetFriendReceiveList,
		GetFriend,
		UpdateFriend,
		GetFriendRequest,
		UpdateFriendRequest,
		GetEquipPlusHawkSoulList,
		GetEquipCollectionFlags,
		GetItemCollectionFlags,
		GetUnitCollectionStats,
		SetUnitCollectionStatus,
		SetCollectionFlags,
		GetSNSPostText,
		SetShortcutNumber,
		SetActiveShortcutNumber,
		SetSyncFriendCount,
		GetSyncUnitSuccessFlag,
		GetQuestBonusRateList,
		SetAutoChangeShortcutWait,
		ResetAutoChangeShortcutWait,
		IsRanking,
		IsResultRanking,
		SetRankingData,
		GetRankingData,
		IsRaid,
		IsRaidFlash,
		SetRaidEvent,
		GetRaidEvent,
		SetRaidData,
		GetRaidData,
		SetRaidMenuTimer,
		GetRaidMenuTimer,
		GetRaidBonusList,
		SetRaidPoint,
		SetRaidRanking,
		SetRaidDefeatNum,
		SetRaidQuestData,

		GetParameterName,
		GetParameterLevel,
		GetParameterExp,
		GetParameterMoney,
		GetParameterHawk,
		GetParameterStone,

		StartPubPowerUpDataNet,
		GetPubPowerUpData,
		SetPubPowerUpDataValidTimer,
		GetPubPowerUpDataValidTimer,
		ResetPubPowerUpDataValidTimer,
		SetPresentNum,
		GetPresentNum,
		IsQuestButtonFlash,
		GetQuestButtonIconType,
		ShortcutGachaEffect,
		GetLimitedTimeLoginList,
		ClearLimitedTimeLoginList,
		SetCommentData,
		GetCommentData,
		IsEndAsync,
		SetTipsLoadEndFlag,
		IsTipsLoadEndFlag,
		SetShopItemList,
		GetShopItemListRenewFlag,
		ResetShopItemListRenewFlag,
		GetShopStoneItemList,
		GetShopUnitMaxUpItem,
		GetShopItemMaxUpItem,
		GetShopEquipMaxUpItem,
		GetShopStaminaRecoverItem,
		GetShopTicketRecoverItem,
		IsNoticeDialog,
		SetUserTitle,
		UserTitleOn,
		UserTitleOff,
		GetEquipmentEvolutionData,
		IsEvolveEquipEnable,
		GetCombinationList,
		GetPossessionVoiceCategoryMaxRank,
		DebugGoResult,
		DebugGoArenaResult,
		DebugGoRaidResult,

	}

	/// <summary>
	/// Messages this screen sends to its children. ScreenId passes this screen's unique id so the
	/// child can message back, and CanStartAsync is asked before each async request.
	/// </summary>
	public enum eSendMessage
	{
		ScreenId,
		Disp,
		CanStartAsync,
	}

	/// <summary>
	/// Ranges of this enum are compared, so the order of its members is part of the logic. Shortcut
	/// clicks are accepted from InputKeyStart up to but not including InputKeyEnd (Idle and
	/// earlier). IsNetAsync covers NetASyncInit up to but not including Ready. Overlay-opening
	/// messages need FirstScreenWait or later. NetASyncInit and DeadWait are aliases of
	/// InputKeyStart and InputKeyEnd, and adding a member anywhere shifts all of these ranges.
	/// </summary>
	public enum eStep
	{
		None,
		NetResultInit,
		NetResultWait,
		NetQuestRetireInit,
		NetQuestRetireWait,
		NetSyncInit,
		NetSyncWait,
		FirstScreenInit,
		FirstScreenWait,
		InputKeyStart,
		NetASyncInit = InputKeyStart,
		NetASyncWait,
		NetErrorInit,
		NetError,
		Ready,
		Idle,
		InputKeyEnd,
		DeadWait = InputKeyEnd,
		WarningDialogWait,
		_Max
	}

	/// <summary>
	/// Carries the arguments of the CreateInfoCharacterParam message. One factory carries a full
	/// unit and its equipment, which are shown as given. The other carries only a unitSeqId, which
	/// messageCallback must find in the async unit list before it opens anything.
	/// </summary>
	public class CreateInfoCharacterParam
	{
		public INetReqMypages_getAsyncMypageData.SUnit				unit;
		public long													unitSeqId;
		public INetReqMypages_getAsyncMypageData.SEquip[]		equip;
		public bool													defaultParam;
		public bool favoriteButton;
		public bool otherPlayer;

		/// <summary>
		/// A non-null unit sends messageCallback down the direct branch. unitSeqId stays 0 and
		/// favoriteButton stays false.
		/// </summary>
		public static CreateInfoCharacterParam Create(INetReqMypages_getAsyncMypageData.SUnit unit, INetReqMypages_getAsyncMypageData.SEquip[] equip,
			bool defaultParam, bool otherPlayer)
		{
			CreateInfoCharacterParam retParam = new CreateInfoCharacterParam();
			retParam.unit = unit;
			retParam.equip = equip;
			retParam.defaultParam = defaultParam;
			retParam.favoriteButton = false;
			retParam.otherPlayer = otherPlayer;
			return retParam;
		}

		/// <summary>
		/// A null unit forces the lookup branch, where unitSeqId must match an entry of the async
		/// unitList or the screen is not opened. equip stays null.
		/// </summary>
		public static CreateInfoCharacterParam Create(long unitSeqId, bool favoriteButton)
		{
			CreateInfoCharacterParam retParam = new CreateInfoCharacterParam();
			retParam.unit = null;
			retParam.unitSeqId = unitSeqId;
			retParam.defaultParam = false;
			retParam.favoriteButton = favoriteButton;
			retParam.otherPlayer = false;
			return retParam;
		}
	}

	/// <summary>
	/// Holds the per-button enable snapshot that backupShortcut takes and restoreShortcut applies;
	/// initializeShortcut sizes the array.
	/// </summary>
	public class ShortcutData
	{
		public bool[] shortcuts_;
	}

	/// <summary>
	/// Lists the shortcuts that sit outside the bar (only Profile). They are enabled and disabled
	/// together with the bar's in and out animations, and disabled whenever the bar is deactivated.
	/// </summary>
	private static readonly eShortcut[] sHeaderShortcutList = new eShortcut[1]{ eShortcut.Profile };
	/// <summary>
	/// Index 0 is played by ShortcutInAnim and index 1 by ShortcutOutAnim.
	/// </summary>
	private static readonly string[] szShortcutAnimName = new string[2]
	{
		"UI_03_mypage_shortcuts",
		"UI_03_mypage_shortcuts-out"
	};
	/// <summary>
	/// Holds one screen id per overlay type, where 0 means none is open. An open slot blocks a
	/// second overlay of the same type. update clears slots whose screen has died, and release
	/// deletes whatever is still open.
	/// </summary>
	private uint[] openScreenIdList_ = new uint[(int)eOpenScreen._Max];
	private GameObject rootPanel;
	private GameObject rootBg;
	private GameObject rootSort;
	private GameObject objectBg;
	private GameObject objectShortcutTop;
	private GameObject object3dCharacterModel;
	private GameObject object3dCharacterCamera;
	private GameObject object3dPubModel;
	private GameObject object3dPubCamera;

	private GameObject[] objectShortcut;

	private GameObject[] objectShortcutNumber;
	private UISprite[] spriteShortcutBalloon;
	/// <summary>
	/// These three fields are static, so the arena event, raid event and comment survive from one
	/// screenMyPage instance to the next. NetSyncWait, SetRankingData, SetRaidEvent and
	/// SetCommentData replace them.
	/// </summary>
	private static INetReqHomes_getHomeData.SArenaEvent arenaEvent_ = null;
	private static INetReqHomes_getHomeData.SRaidEvent raidEvent_ = null;
	private static INetReqHomes_getHomeData.SComment comment_ = null;

	/// <summary>
	/// iNextCategory is the requested target and iCurrentCategory the child that is actually shown.
	/// The current value only catches up once the new child reports ready (FirstScreenWait or
	/// Ready), so while the two differ a switch is in progress.
	/// </summary>
	private eCategory iCurrentCategory;
	private eCategory iNextCategory;
	/// <summary>
	/// Request flag that Idle consumes. Setting it together with iNextCategory is the one way to
	/// start a category change or a jump into a game.
	/// </summary>
	private bool bPushShortcut;

	private eStep iStep;
	/// <summary>
	/// iScreenId is the live child screen, or 0 when there is none. iOldScreenId is the child that
	/// releaseCategory asked to delete, and InputKeyEnd polls it before creating the replacement.
	/// </summary>
	private uint iScreenId;
	private uint iOldScreenId;
	/// <summary>
	/// Recovery counters restarted from the sync data. At the end of each update their current
	/// values are written back into playerData.
	/// </summary>
	private RecoveryParam stamina_ = new RecoveryParam();
	private RecoveryParam arena_ = new RecoveryParam();
	/// <summary>
	/// True while the shortcut bar is in its shown state; it guards ShortcutInAnim and
	/// ShortcutOutAnim against replaying the same animation.
	/// </summary>
	private bool ShortcutAnimation;

	/// <summary>
	/// Each request object is also the store for its response. netAsyncReq_ is replaced every time
	/// InputKeyStart runs, and until that new request ends, existAsyncData is false and most
	/// getters return null.
	/// </summary>
	private INetReqMypages_getAsyncMypageData netAsyncReq_;
	private INetReqMypages_getSyncMypageData netSyncReq_;
	private INetReqBattles_calcQuestResult netResultReq_;
	private INetReqKenkas_calcKenkaResult.SResponce netArenaResult_;
	private INetReqRaids_battleResult netRaidResult_;

	private SortDialogManageObject sortDialog_;
	/// <summary>
	/// Started from questProgress.valid_time after each async response. Once it reaches zero, the
	/// next category change first goes back to InputKeyStart to refetch.
	/// </summary>
	private CountDownTimer asyncDataValidTimer_ = null;
	private screenResident resident_;
	/// <summary>
	/// True only while this screen itself has turned the resident indicator on, so it is hidden
	/// exactly once and not hidden when someone else showed it.
	/// </summary>
	private bool bIndicator;
	private uint objectMyPageId_;

	private objectWarningDialog m_WarningDialog = null;

	private eNextScreen nextScreen_;

	/// <summary>
	/// When true, Ready leaves the shortcut buttons' enable states as they are instead of
	/// recomputing them for the new category.
	/// </summary>
	private bool bAutoChangeShortcutWait;

	private ShortcutData shortcutData_ = new ShortcutData();
	/// <summary>
	/// These fields hold the state of the background fade. bgColor is the colour applied each
	/// frame, and bgColorStart and bgColorDestination are the ends of the current fade. bgTimer
	/// counts the elapsed seconds and bgDelta is the fade length, where 0 means no fade is running.
	/// </summary>
	private bool bBgEnableFlag;
	private Color bgColor = new Color(1f,1f,1f,1f);
	private Color bgColorDestination = new Color(0f,0f,0f,0f);
	private Color bgColorStart = new Color(0f,0f,0f,0f);
	private float bgTimer;
	private float bgDelta;
	private ArenaMenuTimer arenaMenuTimer_ = new ArenaMenuTimer();
	private RaidMenuTimer raidMenuTimer_ = new RaidMenuTimer();
	/// <summary>
	/// Both timers are rebuilt from each successful async response and are null before the first
	/// one.
	/// </summary>
	private LimitedEventTimer limitedEventTimer_;
	private questSideTimer questSideTimer_;
	/// <summary>
	/// The pub power-up request started by StartPubPowerUpDataNet and its validity timer. The reset
	/// flag marks the timer as the ten-day fallback, which ResetPubPowerUpDataValidTimer is allowed
	/// to drop.
	/// </summary>
	private INetReqBases_powerUp m_pubPowerUpData = null;
	private CountDownTimer m_pubPowerUpDataValidTimer = null;
	private bool m_pubPowerUpDataResetFlag = false;
	private int m_presentNum = 0;
	private bool m_tipsLoadEndFlag = false;
	/// <summary>
	/// Caches cut from the async shop_item_list by settingShopItemList. SetShopItemList nulls them
	/// all, and each getter rebuilds them when its own field is null.
	/// </summary>
	private List<INetReqShops_getItemDisplayList.CShopItem> stone_shop_item_list_ = null;
	private INetReqShops_getItemDisplayList.CShopItem unit_max_up_shop_item_ = null;
	private INetReqShops_getItemDisplayList.CShopItem item_max_up_shop_item_ = null;
	private INetReqShops_getItemDisplayList.CShopItem equip_max_up_shop_item_ = null;
	private INetReqShops_getItemDisplayList.CShopItem stamina_recover_shop_item_ = null;
	private INetReqShops_getItemDisplayList.CShopItem ticket_recover_shop_item_ = null;
	/// <summary>
	/// Set when SetShopItemList stores a new list, and cleared only by ResetShopItemListRenewFlag,
	/// so readers can tell that the list changed.
	/// </summary>
	private bool m_shopItemListRenewFlag = false;

	private uint getOpenScreenId(eOpenScreen type)
	{
		return openScreenIdList_[(int)type];
	}

	private void setOpenScreenId(eOpenScreen type, uint value)
	{
		openScreenIdList_[(int)type] = value;
	}

	/// <summary>
	/// Walks the async shop list once and sorts entries by si_id. The six listed ids are appended
	/// to a fresh stone list, and ids 10001 to 10005 each fill one single-item field, where a later
	/// duplicate overwrites an earlier one. Other ids are skipped. The single-item fields are not
	/// cleared here, so a field whose id is missing from the list keeps its earlier value.
	/// </summary>
	private void settingShopItemList()
	{
		// Without a finished async response nothing is rebuilt, so a getter called right after
		// SetShopItemList returns null.
		if(!existAsyncData()) return;

		List<INetReqShops_getItemDisplayList.CShopItem> shop_item_list = netAsyncReq_._data.shop_item_list;
		stone_shop_item_list_ = new List<INetReqShops_getItemDisplayList.CShopItem>();
		for(int i=0, num = shop_item_list.Count; i<num; ++i){
			INetReqShops_getItemDisplayList.CShopItem work = shop_item_list[i];
			switch((uint)work.si_id) {
			//石関連
			case 1:
			case 6:
			case 13:
			case 20:
			case 50:
			case 100:
				stone_shop_item_list_.Add(work);
				break;
			//最大値UP
			case 10001:
				unit_max_up_shop_item_ = work;
				break;
			case 10002:
				item_max_up_shop_item_ = work;
				break;
			case 10003:
				equip_max_up_shop_item_ = work;
				break;
			//回復
			case 10004:
				stamina_recover_shop_item_ = work;
				break;
			case 10005:
				ticket_recover_shop_item_ = work;
				break;
			default:
				break;
			}
		}
	}

	/// <summary>
	/// Accepts shortcut clicks (id 3) only after the first play is cleared and while the step is
	/// between InputKeyStart and Idle. Local ids 1 to 6 select Home through Friend and 77 selects
	/// Menu. A click only records the request; the switch happens in Idle. For example, local id 4
	/// during Idle sets Shop, and the next update releases the child and creates screenShop.
	/// Anything else goes to the base class.
	/// </summary>
	public override bool sendButtonMessage(InputReceiveParam pParam)
	{
		if(GameManager.isFirstPlayClear() && eStep.InputKeyStart <= iStep && iStep < eStep.InputKeyEnd)
		{
			if(pParam.iInputType_ == eInputType.Click && pParam.iId_ == 3)
			{
				if(pParam.iLocalId_ == 1)
				{
					iNextCategory = eCategory.Home;
					bPushShortcut = true;
					GameManager.playSe(GameManager.eSeType.SeType_DecisionL);
					return true;
				}
				if(pParam.iLocalId_ == 2)
				{
					iNextCategory = eCategory.Unit;
					bPushShortcut = true;
					GameManager.playSe(GameManager.eSeType.SeType_DecisionL);
					return true;
				}
				if(pParam.iLocalId_ == 3)
				{
					iNextCategory = eCategory.Pub;
					bPushShortcut = true;
					GameManager.playSe(GameManager.eSeType.SeType_DecisionL);
					return true;
				}
				if(pParam.iLocalId_ == 4)
				{
					iNextCategory = eCategory.Shop;
					bPushShortcut = true;
					GameManager.playSe(GameManager.eSeType.SeType_DecisionL);
					return true;
				}
				if(pParam.iLocalId_ == 5)
				{
					iNextCategory = eCategory.Gacha;
					bPushShortcut = true;
					GameManager.playSe(GameManager.eSeType.SeType_DecisionL);
					return true;
				}
				if(pParam.iLocalId_ == 6)
				{
					iNextCategory = eCategory.Friend;
					bPushShortcut = true;
					GameManager.playSe(GameManager.eSeType.SeType_DecisionL);
					return true;
				}
				if(pParam.iLocalId_ == 77)
				{
					iNextCategory = eCategory.Menu;
					// Stores category number 1, which createCategory's Menu branch uses for the
					// screenMenu category with Home as the return category and then clears. The
					// Top branch, which also shows the shortcut bar, is skipped.
					GameManager.setScreenCategoryNo(1);
					bPushShortcut = true;
					GameManager.playSe(GameManager.eSeType.SeType_DecisionL);
					return true;
				}
			}
		}
		return base.sendButtonMessage(pParam);
	}

	/// <summary>
	/// Returns the requested category, which can differ from the displayed one while a switch is
	/// pending.
	/// </summary>
	public eCategory getCategory()
	{
		return iNextCategory;
	}

	/// <summary>
	/// Must run before backupShortcut or restoreShortcut, which index this array without a null
	/// check; initialize calls it.
	/// </summary>
	private void initializeShortcut()
	{
		shortcutData_.shortcuts_ = new bool[(int)eShortcut._Max];
		for(int i = 0; i < (int)eShortcut._Max; ++i)
		{
			shortcutData_.shortcuts_[i] = false;
		}
	}

	/// <summary>
	/// Buttons that are missing or have no UIButton are recorded as false, so restoring later
	/// disables them.
	/// </summary>
	private void backupShortcut()
	{
		for(int i = 0; i < (int)eShortcut._Max; ++i)
		{
			shortcutData_.shortcuts_[i] = getShortcutEnable((eShortcut)i);
		}
	}

	private void restoreShortcut()
	{
		for(int i = 0; i < (int)eShortcut._Max; ++i)
		{
			setShortcutEnable((eShortcut)i, (bool)shortcutData_.shortcuts_[i]);
		}
	}

	/// <summary>
	/// Clears the help text, builds the child screen for iNextCategory under its scene name, then
	/// sets root, shortcut-bar and help visibility and the BGM. Most branches first use a pending
	/// screen category number (from ChangeCategory or warning-dialog results) and clear it. The
	/// clear after the switch drops a number that branches such as Shop or Gacha ignore, so it
	/// cannot reach a later switch. If a child was created, it then receives this screen's id.
	/// </summary>
	private void createCategory()
	{
		sendMessageObject(objectMyPageId_, (object)objectMyPage.eReceiveMessage.HelpMessage, new object[]{string.Empty});
		switch(iNextCategory)
		{
		case eCategory.Home:
			{
				BaseScreen createScreen;
				// For example, ChangeCategory(Home, 2) stores 2, and this branch builds screenHome
				// with (screenHome.eCategory)2 instead of the default constructor.
				if(GameManager.isScreenCategoryNo()){
					createScreen = new screenHome((screenHome.eCategory)GameManager.getScreenCategoryNo());
					GameManager.clearScreenCategoryNo();
				}else{
					createScreen = new screenHome();
				}
				iScreenId = SystemManager.addScreen(ref createScreen, "MyPageHome");
			}
			setRootActive(true);
			setShortcutActive(true);
			setHelpActive(true);
			GameManager.playBgm(GameManager.eBgmType.BgmType_Start);
			break;
		case eCategory.Unit:
			{
				BaseScreen createScreen;
				if(GameManager.isScreenCategoryNo()){
					createScreen = new screenUnit((screenUnit.eCategory)GameManager.getScreenCategoryNo(), false, eCategory.None);
					GameManager.clearScreenCategoryNo();
				}else{
					createScreen = new screenUnit(screenUnit.eCategory.Top, false, eCategory.None);
				}
				iScreenId = SystemManager.addScreen(ref createScreen, "MyPageUnit");
			}
			setRootActive(true);
			setShortcutActive(true);
			setHelpActive(true);
			GameManager.playBgm(GameManager.eBgmType.BgmType_Menu);
			break;
		case eCategory.Pub:
			{
				BaseScreen createScreen;
				if(GameManager.isScreenCategoryNo()){
					createScreen = new screenPub((screenPub.eCategory)GameManager.getScreenCategoryNo());
					GameManager.clearScreenCategoryNo();
				}else{
					createScreen = new screenPub(screenPub.eCategory.Top);
				}
				iScreenId = SystemManager.addScreen(ref createScreen, "MyPagePub");
			}
			setRootActive(true);
			setShortcutActive(true);
			setHelpActive(true);
			GameManager.playBgm(GameManager.eBgmType.BgmType_Home);
			break;
		case eCategory.Shop:
			{
				BaseScreen createScreen = new screenShop();
				iScreenId = SystemManager.addScreen(ref createScreen, "MyPageShop");
			}
			setRootActive(true);
			setShortcutActive(true);
			setHelpActive(true);
			GameManager.playBgm(GameManager.eBgmType.BgmType_Menu);
			break;
		case eCategory.Gacha:
			{
				BaseScreen createScreen = new screenGacha(screenGacha.eCategory.Top);
				iScreenId = SystemManager.addScreen(ref createScreen, "MyPageGacha");
			}
			setRootActive(true);
			setShortcutActive(true);
			setHelpActive(true);
			GameManager.playBgm(GameManager.eBgmType.BgmType_Gacha);
			break;
		case eCategory.Friend:
			{
				BaseScreen createScreen = new screenFriend();
				iScreenId = SystemManager.addScreen(ref createScreen, "MyPageFriend");
			}
			setRootActive(true);
			setShortcutActive(true);
			setHelpActive(true);
			GameManager.playBgm(GameManager.eBgmType.BgmType_Menu);
			break;
		case eCategory.Result:
			{
				BaseScreen createScreen = new screenResult();
				iScreenId = SystemManager.addScreen(ref createScreen, "MyPageResult");
			}
			setRootActive(true);
			setShortcutActive(false);
			setHelpActive(false);
			GameManager.playBgm(GameManager.eBgmType.BgmType_Quest);
			break;
		case eCategory.QuestSelect:
			{
				BaseScreen createScreen = new screenQuest(screenQuest.eCategory.QuestSelect);
				iScreenId = SystemManager.addScreen(ref createScreen, "MyPageQuest");
			}
			setRootActive(true);
			setShortcutActive(true);
			setHelpActive(true);
			// The shortcut bar is slid back in through messageCallback. This only has an effect if
			// an earlier ShortcutOutAnim left ShortcutAnimation false.
			messageCallback((object)eReceiveMessage.ShortcutInAnim, new object[]{});
			GameManager.playBgm(GameManager.eBgmType.BgmType_Quest);
			break;
		case eCategory.Quest:
			{
				BaseScreen createScreen;
				if(GameManager.isScreenCategoryNo()){
					createScreen = new screenQuest((screenQuest.eCategory)GameManager.getScreenCategoryNo());
					GameManager.clearScreenCategoryNo();
				}else{
					createScreen = new screenQuest(screenQuest.eCategory.Main);
				}
				iScreenId = SystemManager.addScreen(ref createScreen, "MyPageQuest");
			}
			setRootActive(true);
			setShortcutActive(true);
			setHelpActive(true);
			messageCallback((object)eReceiveMessage.ShortcutInAnim, new object[]{});
			GameManager.playBgm(GameManager.eBgmType.BgmType_Quest);
			break;
		case eCategory.CityOfTheDead:
			{
				BaseScreen createScreen = new screenQuest(screenQuest.eCategory.Event);
				iScreenId = SystemManager.addScreen(ref createScreen, "MyPageQuest");
			}
			setRootActive(true);
			setShortcutActive(true);
			setHelpActive(true);
			GameManager.playBgm(GameManager.eBgmType.BgmType_Quest);
			break;
		// With a pending number, screenMenu gets Home as its return category and the shortcut bar
		// keeps its current activity. Without one, it opens at Top and the bar is switched on.
		case eCategory.Menu:
			{
				BaseScreen createScreen;
				bool isCategoryNo = GameManager.isScreenCategoryNo();
				if(isCategoryNo){
					createScreen = new screenMenu((screenMenu.eCategory)GameManager.getScreenCategoryNo(), eCategory.Home);
					GameManager.clearScreenCategoryNo();
				}else{
					createScreen = new screenMenu(screenMenu.eCategory.Top, eCategory.None);
					setShortcutActive(true);
				}
				iScreenId = SystemManager.addScreen(ref createScreen, "MyPageMenu");
			}
			setRootActive(true);
			setHelpActive(true);
			GameManager.playBgm(GameManager.eBgmType.BgmType_Menu);
			break;
		// No BGM is started here, so whatever track was already playing continues.
		case eCategory.QuestRetire:
			{
				BaseScreen createScreen = new screenQuestRetire();
				iScreenId = SystemManager.addScreen(ref createScreen, "MyPageQuestRetire");
			}
			setRootActive(true);
			setShortcutActive(false);
			setHelpActive(false);
			break;
		case eCategory.ArenaMenu:
			{
				BaseScreen createScreen = new screenArenaMenu();
				iScreenId = SystemManager.addScreen(ref createScreen, "MyPageArenaMenu");
			}
			setRootActive(true);
			setShortcutActive(true);
			setHelpActive(true);
			messageCallback((object)eReceiveMessage.ShortcutInAnim, new object[]{});
			GameManager.playBgm(GameManager.eBgmType.BgmType_Quest);
			break;
		case eCategory.ArenaResult:
			{
				BaseScreen createScreen = new screenArenaResult();
				iScreenId = SystemManager.addScreen(ref createScreen, "MyPageArenaResult");
			}
			setRootActive(true);
			setShortcutActive(false);
			setHelpActive(false);
			GameManager.playBgm(GameManager.eBgmType.BgmType_Quest);
			break;
		case eCategory.FirstPlay:
			{
				BaseScreen createScreen = new screenFirstPlay();
				iScreenId = SystemManager.addScreen(ref createScreen, "MyPageFirstPlay");
			}
			setRootActive(false);
			setShortcutActive(false);
			setHelpActive(false);
			break;
		case eCategory.StartWait:
			{
				BaseScreen createScreen;
				// StartWait reads the separate screen number (isScreenNo and getScreenNo), not the
				// category number, and turns it into this class's eCategory for screenStartWait.
				if(GameManager.isScreenNo()){
					createScreen = new screenStartWait((eCategory)GameManager.getScreenNo());
					GameManager.clearScreenNo();
				}else{
					createScreen = new screenStartWait(eCategory.Home);
				}
				iScreenId = SystemManager.addScreen(ref createScreen, "MyPageStartWait");
			}
			setRootActive(false);
			setShortcutActive(false);
			setHelpActive(false);
			break;
		case eCategory.RaidMenu:
			{
				BaseScreen createScreen;
				if(GameManager.isScreenCategoryNo()){
					createScreen = new screenRaidMenu((screenRaidMenu.eCategory)GameManager.getScreenCategoryNo());
					GameManager.clearScreenCategoryNo();
				}else{
					createScreen = new screenRaidMenu(screenRaidMenu.eCategory.Top);
				}
				iScreenId = SystemManager.addScreen(ref createScreen, "MyPageRaidMenu");
			}
			setRootActive(true);
			setShortcutActive(true);
			setHelpActive(true);
			messageCallback((object)eReceiveMessage.ShortcutInAnim, new object[]{});
			GameManager.playBgm(GameManager.eBgmType.BgmType_Quest);
			break;
		case eCategory.RaidResult:
			{
				BaseScreen createScreen = new screenRaidResult(screenRaidResult.eType.Result, null);
				iScreenId = SystemManager.addScreen(ref createScreen, "MyPageRaidResult");
			}
			setRootActive(true);
			setShortcutActive(false);
			setHelpActive(false);
			GameManager.playBgm(GameManager.eBgmType.BgmType_Quest);
			break;
		case eCategory.RaidRetire:
			{
				BaseScreen createScreen = new screenRaidRetire();
				iScreenId = SystemManager.addScreen(ref createScreen, "MyPageRaidRetire");
			}
			setRootActive(false);
			setShortcutActive(false);
			setHelpActive(false);
			break;
		// Categories with no branch create nothing. iScreenId becomes 0 and the ScreenId message
		// below is skipped.
		default:
			iScreenId = 0;
			break;
		}
		if(GameManager.isScreenCategoryNo()){
			GameManager.clearScreenCategoryNo();
		}
		if(iScreenId != 0){
			sendMessage(iScreenId, (object)eSendMessage.ScreenId, new object[]{getUniqueId()});
		}
	}

	/// <summary>
	/// Requests deletion of the current child and remembers its id so InputKeyEnd can wait until it
	/// is gone. With iCurrentCategory None nothing is deleted and iScreenId keeps its value, which
	/// release handles with its own delete. Afterwards any network error callback still registered
	/// is logged and released, so it cannot fire for a screen that is leaving.
	/// </summary>
	private void releaseCategory()
	{
		switch(iCurrentCategory)
		{
		case eCategory.Home:
			iOldScreenId = iScreenId;
			SystemManager.requestDelScreen(iScreenId);
			iScreenId = 0;
			break;
		case eCategory.Unit:
			iOldScreenId = iScreenId;
			SystemManager.requestDelScreen(iScreenId);
			iScreenId = 0;
			break;
		case eCategory.Pub:
			iOldScreenId = iScreenId;
			SystemManager.requestDelScreen(iScreenId);
			iScreenId = 0;
			break;
		case eCategory.Shop:
			iOldScreenId = iScreenId;
			SystemManager.requestDelScreen(iScreenId);
			iScreenId = 0;
			break;
		case eCategory.Gacha:
			iOldScreenId = iScreenId;
			SystemManager.requestDelScreen(iScreenId);
			iScreenId = 0;
			break;
		case eCategory.Friend:
			iOldScreenId = iScreenId;
			SystemManager.requestDelScreen(iScreenId);
			iScreenId = 0;
			break;
		case eCategory.Result:
			iOldScreenId = iScreenId;
			SystemManager.requestDelScreen(iScreenId);
			iScreenId = 0;
			break;
		case eCategory.QuestSelect:
			iOldScreenId = iScreenId;
			SystemManager.requestDelScreen(iScreenId);
			iScreenId = 0;
			break;
		case eCategory.Quest:
			iOldScreenId = iScreenId;
			SystemManager.requestDelScreen(iScreenId);
			iScreenId = 0;
			break;
		case eCategory.CityOfTheDead:
			iOldScreenId = iScreenId;
			SystemManager.requestDelScreen(iScreenId);
			iScreenId = 0;
			break;
		case eCategory.Menu:
			iOldScreenId = iScreenId;
			SystemManager.requestDelScreen(iScreenId);
			iScreenId = 0;
			break;
		case eCategory.QuestRetire:
			// QuestRetire stores 0 instead of the retiring child's id, so later checks of the old
			// screen look at id 0 rather than that child.
			iOldScreenId = 0;
			SystemManager.requestDelScreen(iScreenId);
			iScreenId = 0;
			break;
		case eCategory.ArenaMenu:
			iOldScreenId = iScreenId;
			SystemManager.requestDelScreen(iScreenId);
			iScreenId = 0;
			break;
		case eCategory.ArenaResult:
			iOldScreenId = iScreenId;
			SystemManager.requestDelScreen(iScreenId);
			iScreenId = 0;
			break;
		case eCategory.FirstPlay:
			iOldScreenId = iScreenId;
			SystemManager.requestDelScreen(iScreenId);
			iScreenId = 0;
			break;
		case eCategory.RaidMenu:
			iOldScreenId = iScreenId;
			SystemManager.requestDelScreen(iScreenId);
			iScreenId = 0;
			break;
		case eCategory.RaidResult:
			iOldScreenId = iScreenId;
			SystemManager.requestDelScreen(iScreenId);
			iScreenId = 0;
			break;
		case eCategory.RaidRetire:
			iOldScreenId = iScreenId;
			SystemManager.requestDelScreen(iScreenId);
			iScreenId = 0;
			break;
		default:
			break;
		}
		if(!NetBaseObject.isReleasedErrorCallback())
		{
			Debug.LogWarning("warning : Network error callback is not release!!");
		}
		NetBaseObject.releaseErrorCallBack();
	}

	private void setRootActive(bool bFlag)
	{
		Utility.setActiveFlagGameObject(rootPanel, bFlag);
	}

	private void setHelpActive(bool bFlag)
	{
		sendMessageObject(objectMyPageId_, (object)objectMyPage.eReceiveMessage.SetActiveHelp, new object[]{bFlag});
	}

	/// <summary>
	/// Deactivating the bar also disables the header shortcuts. Activating it does not re-enable
	/// them; that happens in ShortcutInAnim and Ready. The badges are refreshed either way.
	/// </summary>
	private void setShortcutActive(bool bFlag)
	{
		Utility.setActiveFlagGameObject(objectShortcutTop, bFlag);
		updateShortcutInfoIcon();
		if(!bFlag){
			setHeaderShortcutActive(false);
		}
	}

	private void setHeaderShortcutActive(bool bFlag)
	{
		foreach(eShortcut category in sHeaderShortcutList)
		{
			setShortcutEnable(category, bFlag);
		}
	}

	/// <summary>
	/// Applies one flag to every entry of eShortcut, Profile included.
	/// </summary>
	private void setShortcutEnable(bool bFlag)
	{
		for(int i = 0; i < (int)eShortcut._Max; ++i)
		{
			setShortcutEnable((eShortcut)i, bFlag);
		}
	}

	/// <summary>
	/// Does nothing for out-of-range values, before start has built objectShortcut, or for a
	/// missing object or one without a UIButton.
	/// </summary>
	private void setShortcutEnable(eShortcut category, bool bFlag)
	{
		if((int)category < (int)eShortcut._Max && objectShortcut != null && null != objectShortcut[(int)category])
		{
			UIButton button = objectShortcut[(int)category].GetComponent<UIButton>();
			if(button)
			{
				button.isEnabled = bFlag;
			}
		}
	}

	/// <summary>
	/// Returns false in every case where setShortcutEnable would do nothing, so backupShortcut
	/// records missing buttons as disabled.
	/// </summary>
	private bool getShortcutEnable(eShortcut category)
	{
		if((int)category < (int)eShortcut._Max && objectShortcut != null && null != objectShortcut[(int)category])
		{
			UIButton button = objectShortcut[(int)category].GetComponent<UIButton>();
			if(button)
			{
				return button.isEnabled;
			}
		}
		return false;
	}

	/// <summary>
	/// First resets every badge to hidden. Friend is skipped once an async request exists, because
	/// its count comes from friendReceiveList and would be lost. Then the sync unit_success_flag
	/// lights Unit, shop_ico drives Shop, and the async gacha_ico drives Gacha. For example,
	/// shop_ico 2 shows the shop balloon and hides its number badge.
	/// </summary>
	private void updateShortcutInfoIcon()
	{
		if(objectShortcutNumber!=null && spriteShortcutBalloon != null)
		{
			for(int i = 0; i < (int)eShortcut._Max; ++i)
			{
				if(i == (int)eShortcut.Friend && null != netAsyncReq_)
				{
					continue;
				}
				setShortcutInfoIcon((eShortcut)i, 0);
			}

			if(existSyncData())
			{
				if(0 < netSyncReq_._data.unit_success_flag)
				{
					setShortcutInfoIcon(eShortcut.Unit, 1);
				}

				if(0 < netSyncReq_._data.shop_ico)
				{
					setShortcutInfoIcon(eShortcut.Shop, (int)netSyncReq_._data.shop_ico);
				}
			}
			if(existAsyncData() && 0 < netAsyncReq_._data.gacha_info.gacha_ico)
			{
				setShortcutInfoIcon(eShortcut.Gacha, netAsyncReq_._data.gacha_info.gacha_ico);
			}
		}
	}

	/// <summary>
	/// Meaning of value per shortcut: for Shop and Gacha, 0 hides both badge and balloon, 1 shows
	/// the number object only, and above 1 shows the balloon only. Friend shows the number object
	/// with value as its text. Home, Unit and Pub only toggle the number object. Profile is
	/// ignored. Every branch returns early if start has not yet built the arrays.
	/// </summary>
	private void setShortcutInfoIcon(eShortcut shortcut, int value)
	{
		switch(shortcut)
		{
		case eShortcut.Shop:
			{
				if(objectShortcutNumber == null || spriteShortcutBalloon == null) return;

				if(value > 0)
				{
					if(1 == value)
					{
						// 数字表示のみ
						setShortcutBalloonVisible(shortcut, false);
						Utility.setActiveFlagGameObject(objectShortcutNumber[(int)shortcut], true);
					}
					else
					{
						// 吹き出し表示のみ
						Utility.setActiveFlagGameObject(objectShortcutNumber[(int)shortcut], false);
						setShortcutBalloonVisible(shortcut, true);
					}
				}
				else
				{
					Utility.setActiveFlagGameObject(objectShortcutNumber[(int)shortcut], false);
					// 吹き出し消去を行わないと消えないので消去する
					setShortcutBalloonVisible(shortcut, false);
				}
			}
			break;
		case eShortcut.Gacha:
			{
				if(objectShortcutNumber == null || spriteShortcutBalloon == null) return;

				if(value > 0)
				{
					if(1 == value)
					{
						// 数字表示のみ
						setShortcutBalloonVisible(shortcut, false);
						Utility.setActiveFlagGameObject(objectShortcutNumber[(int)shortcut], true);
					}
					else
					{
						// 吹き出し表示のみ
						Utility.setActiveFlagGameObject(objectShortcutNumber[(int)shortcut], false);
						// 無料表示
						if(null != spriteShortcutBalloon[(int)shortcut])
						{
							// The balloon sprite is picked by appending the value. For example,
							// gacha_ico 3 selects "lead_gacha_3", so every value above 1 needs a
							// matching sprite in the atlas.
							spriteShortcutBalloon[(int)shortcut].spriteName = "lead_gacha_"+value.ToString();
							setShortcutBalloonVisible(shortcut, true);
						}
					}
				}
				else
				{
					Utility.setActiveFlagGameObject(objectShortcutNumber[(int)shortcut], false);
					// 吹き出し消去を行わないと消えないので消去する
					setShortcutBalloonVisible(shortcut, false);
				}
			}
			break;
		case eShortcut.Friend:
			{
				if(objectShortcutNumber == null || spriteShortcutBalloon == null) return;

				if(value > 0)
				{
					// ラベル部分の変更を行う
					Utility.setActiveFlagGameObject(objectShortcutNumber[(int)shortcut], true);
					if(null != objectShortcutNumber[(int)shortcut])
					{
						// The count is written into the "label" child of the number object. Values
						// of 0 or less hide the object without touching the text.
						GameObject label = Utility.getGameObject(objectShortcutNumber[(int)shortcut],"label");
						label.GetComponent<UILabel>().text = value.ToString();
					}
				}
				else
				{
					Utility.setActiveFlagGameObject(objectShortcutNumber[(int)shortcut], false);
					// 吹き出し消去を行わないと消えないので消去する
					setShortcutBalloonVisible(shortcut, false);
				}
			}
			break;
		// 表示のみ
		case eShortcut.Home:
		case eShortcut.Unit:
		case eShortcut.Pub:
			{
				if(objectShortcutNumber == null || spriteShortcutBalloon == null) return;

				if(0 < value)
				{
					Utility.setActiveFlagGameObject(objectShortcutNumber[(int)shortcut], true);
				}
				else
				{
					Utility.setActiveFlagGameObject(objectShortcutNumber[(int)shortcut], false);
				}
			}
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Only Shop and Gacha have balloon sprites, since start leaves the other entries null. enabled
	/// is written only when it changes.
	/// </summary>
	private void setShortcutBalloonVisible(eShortcut shortcut, bool bVisible)
	{
		if(null != spriteShortcutBalloon)
		{
			UISprite obj = spriteShortcutBalloon[(int)shortcut];
			if(obj != null && obj.enabled != bVisible)
			{
				obj.enabled = bVisible;
			}
		}
	}

	/// <summary>
	/// Ready uses this to disable the button of the category just entered while enabling the
	/// others.
	/// </summary>
	private void setShortcutEnable(bool bHome, bool bUnit, bool bPub, bool bShop, bool bGacha, bool bFriend, bool bProfile)
	{
		setShortcutEnable(eShortcut.Home, bHome);
		setShortcutEnable(eShortcut.Unit, bUnit);
		setShortcutEnable(eShortcut.Pub, bPub);
		setShortcutEnable(eShortcut.Shop, bShop);
		setShortcutEnable(eShortcut.Gacha, bGacha);
		setShortcutEnable(eShortcut.Friend, bFriend);
		setShortcutEnable(eShortcut.Profile, bProfile);
	}

	/// <summary>
	/// Starts a fade from whatever colour is shown now toward the target over timer seconds.
	/// Enabling activates objectBg at once. Disabling leaves it active until updateBg finishes the
	/// fade, so the fade-out stays visible.
	/// </summary>
	private void setBgEnable(bool bFlag, Color color, float timer)
	{
		bBgEnableFlag = bFlag;
		bgTimer = 0f;
		bgDelta = timer;
		bgColorStart = bgColor;
		bgColorDestination = color;
		if(bBgEnableFlag)
		{
			Utility.setActiveFlagGameObject(objectBg, true);
		}
	}

	/// <summary>
	/// Interpolates linearly and applies bgColor every frame. For example, a fade from (0,0,0,0) to
	/// (1,1,1,1) over 0.5 s gives (0.5,0.5,0.5,0.5) at 0.25 s. When the timer reaches the duration
	/// the colour snaps to the destination, the fade stops, and a disable deactivates objectBg.
	/// </summary>
	private void updateBg()
	{
		if(0f < bgDelta){
			bgTimer += Iphys.getDelta();
			if(bgDelta <= bgTimer){
				bgColor = bgColorDestination;
				bgTimer = 0f;
				bgDelta = 0f;
				if(!bBgEnableFlag){
					Utility.setActiveFlagGameObject(objectBg, false);
				}
			}else{
				bgColor = bgColorStart + ((bgColorDestination - bgColorStart)*(bgTimer/bgDelta));
			}
		}
		Utility.setColorGameObject(objectBg, bgColor);
	}

	/// <summary>
	/// Only asks for a fade-out; child screens and overlays are deleted in release.
	/// </summary>
	public override void end()
	{
		GameManager.requestFadeOut();
	}

	/// <summary>
	/// Runs once per frame: the return-to-title check, one step of the state machine, the
	/// background fade, cleanup of dead overlays, and the write-back of stamina and arena ticket
	/// counts into playerData.
	/// </summary>
	public override void update()
	{
		// A return-to-title request outranks every step. Any child screen's request ends this
		// screen with Title as the next screen and hides the indicator if this screen showed it.
		if(GameManager.getReturnTitle())
		{
			DebugLog.CrittercismLeaveBreadcrumb(GetType().Name + " setReturnTitle Reset");
			GameManager.setReturnTitle(false);
			nextScreen_ = eNextScreen.Title;
			communicatingScreenManager.errorAction(NetworkErrorDialog.Result.Title);
			if(bIndicator)
			{
				bIndicator = false;
				resident_.getIndicator().setDisp(false);
			}
			requestDead();
			return;
		}

		switch(iStep)
		{
		// Sends the quest result using the return key kept in Common.GlobalWork and shows the
		// indicator until it ends.
		case eStep.NetResultInit:
			GameManager.getScreenResident().getIndicator().setDisp(true);
			netResultReq_ = new INetReqBattles_calcQuestResult(Common.GlobalWork.m_return_key);
			iStep = eStep.NetResultWait;
			break;
		// Once the result request has ended, the battle-in-progress flag is cleared and the normal
		// sync load runs.
		case eStep.NetResultWait:
			if(netResultReq_.isEnd())
			{
				GameManager.getScreenResident().getIndicator().setDisp(false);
				Common.GlobalSave.InitBattleNowFlag();
				iStep = eStep.NetSyncInit;
			}
			break;
		// Retire makes no request of its own here; it only clears the battle flag over two frames
		// and continues with the sync load.
		case eStep.NetQuestRetireInit:
			iStep = eStep.NetQuestRetireWait;
			break;
		case eStep.NetQuestRetireWait:
			Common.GlobalSave.InitBattleNowFlag();
			iStep = eStep.NetSyncInit;
			break;
		case eStep.NetSyncInit:
			netSyncReq_ = new INetReqMypages_getSyncMypageData();
			iStep = eStep.NetSyncWait;
			break;
		// Closes the communicating screen that load opened. On error or cancel it goes to
		// NetErrorInit. Otherwise it starts the stamina and arena recovery counters, pushes player
		// data to objectMyPage, copies global settings, and rebuilds the arena and raid menu
		// timers from the event data before the first child is created.
		case eStep.NetSyncWait:
			if(netSyncReq_.isEnd()){
				if(communicatingScreenManager.isActiveCommunicating())
				{
					communicatingScreenManager.endCommunicating();
				}
				if(netSyncReq_.isError() || netSyncReq_.isCanceled()){
					iStep = eStep.NetErrorInit;
				}else{
					stamina_.start(	netSyncReq_._data.playerData.stamina_max,
									netSyncReq_._data.playerData.stamina_max_time,
									netSyncReq_._data.define.stamina_rec_sec);
					arena_.start(	netSyncReq_._data.playerData.arena_ticket_max,
									netSyncReq_._data.playerData.arena_ticket_max_time,
									netSyncReq_._data.define.arena_ticket_rec_sec);
					sendMessageObject(objectMyPageId_, (object)objectMyPage.eReceiveMessage.HelpMessage, new object[]{string.Empty});
					sendMessageObject(objectMyPageId_, (object)objectMyPage.eReceiveMessage.SetPlayerData, new object[]{netSyncReq_._data.playerData});
					GameManager.inviteCode = netSyncReq_._data.playerData.invite_code;
					GameManager.facebookAppId = netSyncReq_._data.define.facebook_app_id;
					GameManager.snsAppPageUrl = netSyncReq_._data.define.sns_app_page_url;
					Common.GlobalWork.STONE_DISPLAY_MAX = netSyncReq_._data.define.stone_max;
					// ランキングイベントの情報を取得する.
					arenaMenuTimer_ = new ArenaMenuTimer();
					arenaEvent_ = netSyncReq_._data.arena_event_data;
					arenaMenuTimer_.initialize(netSyncReq_._data.arena_event_data);
					raidMenuTimer_ = new RaidMenuTimer();
					raidEvent_ = netSyncReq_._data.raid_event_data;
					raidMenuTimer_.initialize(netSyncReq_._data.raid_event_data);
					iStep = eStep.FirstScreenInit;
				}
			}
			break;
		case eStep.FirstScreenInit:
			createCategory();
			iStep = eStep.FirstScreenWait;
			break;
		// The child only counts as current once it reports ready. The fade-in starts then, and the
		// first async request follows.
		case eStep.FirstScreenWait:
			if(SystemManager.isScreenReadyWait(iScreenId))
			{
				iCurrentCategory = iNextCategory;
				GameManager.requestFadeIn();
				iStep = eStep.InputKeyStart;
			}
			break;
		// Entered after the first child is ready, and again from Idle when the async data has
		// expired. The child may answer false to hold the request back for a frame; any other
		// answer, including none, lets it proceed.
		case eStep.InputKeyStart:
			{
				// Android戻るボタンなどで即閉じするタイミングがあるので、非同期スタィートを返しておく
				object ret = sendMessage(iScreenId, (object)eSendMessage.CanStartAsync);
				if((ret is bool) && ((bool)ret) == false)
				{
					break;
				}
			}

			// Replacing netAsyncReq_ makes existAsyncData false until the new response arrives, so
			// getters return null in the meantime.
			bIndicator = false;
			netAsyncReq_ = new INetReqMypages_getAsyncMypageData();
			iStep = eStep.NetASyncWait;
			break;
		// While waiting, the indicator is shown only if a category switch is pending or the
		// InfoCharacter overlay is open, that is, when the player is waiting on this data.
		case eStep.NetASyncWait:
			if(!netAsyncReq_.isEnd())
			{
				if(iNextCategory != iCurrentCategory || 0 != getOpenScreenId(eOpenScreen.InfoCharacter))
				{
					if(!bIndicator)
					{
						resident_.getIndicator().setDisp(true);
						bIndicator = true;
					}
				}
			}
			else
			{
				if(netAsyncReq_.isError() || netAsyncReq_.isCanceled()){
					iStep = eStep.NetErrorInit;
					break;
				}
				// ブーストユニットの情報の取得
				// コスト計算するのに必要なのでここで取得しておく
				if(null == netAsyncReq_._data.unitBoostList)
				{
					GameManager.setBoostUnitData(null);
				}
				else
				{
					// Groups the boost entries by unit_id. For example, two entries for unit 10
					// become one key 10 holding a list of two BoostUnit items.
					Dictionary<ulong,List<GameManager.BoostUnit>> boost_unit_list = new Dictionary<ulong, List<GameManager.BoostUnit>>();
					foreach(INetReqMypages_getAsyncMypageData.CUnitBoost boost_unit in netAsyncReq_._data.unitBoostList){
						GameManager.BoostUnit work = new GameManager.BoostUnit();
						work.unit_id = boost_unit.unit_id;
						work.boost_rate = boost_unit.boost_rate;
						work.boost_start_at = boost_unit.boost_start_at;
						work.boost_end_at = boost_unit.boost_end_at;
						work.start_at = boost_unit.start_at;
						work.end_at = boost_unit.end_at;

						if(boost_unit_list.ContainsKey(work.unit_id)){
							boost_unit_list[work.unit_id].Add(work);
						}else{
							boost_unit_list[work.unit_id] = new List<GameManager.BoostUnit>{work};
						}
					}
					GameManager.setBoostUnitData(boost_unit_list);
				}

				// レスポンスを受け取った後に確認するのでここで書く.
				int num = netAsyncReq_._data.unitList.Count;
				for (int i=0; i<num; ++i)
				{
					netAsyncReq_._data.unitList[i].startReciveTimer();
				}

				if(bIndicator)
				{
					bIndicator = false;
					resident_.getIndicator().setDisp(false);
				}
				if(netAsyncReq_.isError() || netAsyncReq_.isCanceled()){
					iStep = eStep.NetErrorInit;
				}else{
					// Rebuilds the event and side-quest timers, restarts the validity timer, and
					// refreshes the Friend and Gacha badges. It then goes to Idle, not Ready. When
					// this fetch was forced by an expired timer, bPushShortcut is still set, so
					// the next Idle carries out the pending switch with fresh data.
					limitedEventTimer_ = new LimitedEventTimer();
					limitedEventTimer_.Init(netAsyncReq_._data.eventQuestProgress);

					questSideTimer_ = new questSideTimer();
					questSideTimer_.init(netAsyncReq_._data.questProgress);

					asyncDataValidTimer_ = new CountDownTimer();
					asyncDataValidTimer_.startTimer(netAsyncReq_._data.questProgress.valid_time);

					setShortcutInfoIcon(eShortcut.Friend, netAsyncReq_._data.friendReceiveList.Count);
					setShortcutInfoIcon(eShortcut.Gacha, netAsyncReq_._data.gacha_info.gacha_ico);
					iStep = eStep.Idle;
				}
			}
			break;
		// Only raises the global return-title flag. The check at the top of the next update then
		// ends this screen, and NetError just waits for it.
		case eStep.NetErrorInit:
			// 即時タイトルに戻る
			// タイトルに戻る場合にはエラーダイアログは表示されない.
			DebugLog.CrittercismLeaveBreadcrumb(GetType().Name + " setReturnTitle --- NetErrorInit");
			GameManager.setReturnTitleOn();
			iStep = eStep.NetError;
			break;
		case eStep.NetError:
			break;
		// Runs after each category switch, once the new child is ready. It enables every shortcut
		// except the one for the category just entered; categories without their own case enable
		// all of them. Then the new category becomes current.
		case eStep.Ready:
			if(SystemManager.isScreenReadyWait(iScreenId))
			{
				if(false == bAutoChangeShortcutWait)
				{
					switch(iNextCategory)
					{
					case eCategory.Home:
						setShortcutEnable(false, true, true, true, true, true, true);
						break;
					case eCategory.Unit:
						setShortcutEnable(true, false, true, true, true, true, true);
						break;
					case eCategory.Pub:
						setShortcutEnable(true, true, false, true, true, true, true);
						break;
					case eCategory.Shop:
						setShortcutEnable(true, true, true, false, true, true, true);
						break;
					case eCategory.Gacha:
						setShortcutEnable(true, true, true, true, false, true, true);
						break;
					case eCategory.Friend:
						setShortcutEnable(true, true, true, true, true, false, true);
						break;
					case eCategory.Menu:
						setShortcutEnable(true, true, true, true, true, true, false);
						break;
					default:
						// 全部
						setShortcutEnable(true);
						break;
					}
				}
				iCurrentCategory = iNextCategory;
				iStep = eStep.Idle;
			}
			break;
		// A pending request either leaves for a game or switches the child. Game, GameArena and
		// GameRaid disable the shortcuts, pick the GameScreen mode and end this screen. Other
		// categories may first show the Gacha warning dialog. If async data has expired, it goes
		// back to InputKeyStart and keeps the request. Otherwise the old child is released, and
		// the new one is created at once or after the old one is gone.
		case eStep.Idle:
			if(bPushShortcut)
			{
				if(iNextCategory == eCategory.Game)
				{
					bPushShortcut = false;
					setShortcutEnable(false);
					nextScreen_ = eNextScreen.Game;
					requestDead();
				}else if(iNextCategory == eCategory.GameArena){
					bPushShortcut = false;
					setShortcutEnable(false);
					nextScreen_ = eNextScreen.GameArena;
					requestDead();
				}else if(iNextCategory == eCategory.GameRaid){
					bPushShortcut = false;
					setShortcutEnable(false);
					nextScreen_ = eNextScreen.GameRaid;
					requestDead();
				}else{
					switch(iNextCategory)
					{
					case eCategory.Home:
						break;
					case eCategory.Unit:
						break;
					case eCategory.Pub:
						break;
					case eCategory.Shop:
						break;
					case eCategory.Gacha:
						if(null!=m_WarningDialog){
							m_WarningDialog.requestDead();
							m_WarningDialog = null;
						}
						// Any earlier dialog is ended first so only one is tracked. If Create
						// fails, the dialog is dropped and the switch to Gacha continues without
						// it.
						m_WarningDialog = new	objectWarningDialog();
						addObject(m_WarningDialog);
						m_WarningDialog.Init(1L, getUniqueId());
						if(true == m_WarningDialog.Create()){
							iStep = eStep.WarningDialogWait;
						}else{
							m_WarningDialog.requestDead();
							m_WarningDialog = null;
						}
						break;
					case eCategory.Friend:
						break;
					default:
						break;
					}

					// While the dialog is open, the switch waits and the shortcuts stay as they
					// are. WarningDialogWait clears the request when the dialog finishes.
					if(iStep != eStep.WarningDialogWait){
						setShortcutEnable(false);
						// 共通有効タイムが終了してたら非同期通信を飛ばす.
						if(asyncDataValidTimer_.remainTotalSeconds <= 0){
							// bPushShortcut stays set, so after the refetch Idle runs this same
							// switch again, including the Gacha dialog.
							iStep = eStep.InputKeyStart;
						}else{
							bPushShortcut = false;
							releaseCategory();
							// Quest-type children share one scene name, and re-entering the same
							// category reuses it, so those cases wait in InputKeyEnd for the old
							// child to be deleted before the new one is added.
							if(!changeCategoryDeadWait())
							{
								createCategory();
								iStep = eStep.Ready;
							}
							else
							{
								iStep = eStep.InputKeyEnd;
							}
						}
					}
				}
			}
			break;
		// This is also DeadWait. It polls until the released child is gone and then builds the new
		// one.
		case eStep.InputKeyEnd:
			if(!SystemManager.isScreenAlive(iOldScreenId))
			{
				createCategory();
				iStep = eStep.Ready;
			}
			break;
		// A missing or finished dialog returns to Idle with the request cleared. The dialog's
		// result may then raise a new request. GoHome, GoShop and GoUnit only do so when that
		// category is not already current. GoItem, GoEquip and GoPartyEdit always do, with
		// category numbers 3, 4 and 2, which the Pub and Unit branches of createCategory read.
		// Back and any other result leave no request.
		case eStep.WarningDialogWait:
			if(null==m_WarningDialog){
				bPushShortcut = false;
				iStep = eStep.Idle;
			}else if(m_WarningDialog.isEndDialog()){
				bPushShortcut = false;
				iStep = eStep.Idle;
				switch(m_WarningDialog.GetResult()){
				case objectWarningDialog.eResult.Back:
					break;
				case objectWarningDialog.eResult.GoHome:
					if(iCurrentCategory != eCategory.Home){
						iNextCategory = eCategory.Home;
						bPushShortcut = true;
					}
					break;
				case objectWarningDialog.eResult.GoShop:
					if(iCurrentCategory != eCategory.Shop){
						iNextCategory = eCategory.Shop;
						bPushShortcut = true;
					}
					break;
				case objectWarningDialog.eResult.GoUnit:
					if(iCurrentCategory != eCategory.Unit){
						iNextCategory = eCategory.Unit;
						bPushShortcut = true;
					}
					break;
				case objectWarningDialog.eResult.GoItem:
					iNextCategory = eCategory.Pub;
					GameManager.setScreenCategoryNo(3);
					bPushShortcut = true;
					break;
				case objectWarningDialog.eResult.GoEquip:
					iNextCategory = eCategory.Pub;
					GameManager.setScreenCategoryNo(4);
					bPushShortcut = true;
					break;
				case objectWarningDialog.eResult.GoPartyEdit:
					iNextCategory = eCategory.Unit;
					GameManager.setScreenCategoryNo(2);
					bPushShortcut = true;
					break;
				}
				m_WarningDialog = null;
			}
			break;
		}

		updateBg();

		// なんらかの理由で別画面が開けない場合に閉じれるようにする処理
		int d = 0;
		// A slot whose screen has died is freed so the overlay can be opened again. For
		// InfoCharacter, the buttons of this screen and of the current child, disabled when it
		// opened, are re-enabled.
		for(d = 0; d < openScreenIdList_.Length; d++){
			if(openScreenIdList_[d] != 0 && !SystemManager.isScreenAlive(openScreenIdList_[d])){
				openScreenIdList_[d] = 0;
				eOpenScreen type_ = (eOpenScreen)d;
				switch(type_){
				case eOpenScreen.InfoCharacter:
					setButtonEnable();
					if(iScreenId != 0){
						BaseScreen bs = SystemManager.getScreen(iScreenId, true);
						bs.setButtonEnable();
					}
					break;
				default:
					break;
				}
			}
		}

		// 次回のスタミナアーナの値を設定(シーン切り替えの場合だと.
		if(netSyncReq_ != null && netSyncReq_.isEnd()) {
			// MAXよりも少ない場合のみ設定
			if(!stamina_.isMax || netSyncReq_._data.playerData.stamina < netSyncReq_._data.playerData.stamina_max){
				// The current count is written back only while the counter is below maximum or the
				// stored value is below maximum. Once both are at maximum, a stored value at or
				// above stamina_max is left as it is.
				netSyncReq_._data.playerData.stamina = (int)stamina_.nowParam;
			}
			if(!arena_.isMax || netSyncReq_._data.playerData.arena_ticket < netSyncReq_._data.playerData.arena_ticket_max){
				netSyncReq_._data.playerData.arena_ticket = (int)arena_.nowParam;
			}
		}
	}

	/// <summary>
	/// True when the next sub-screen must wait for the old one to be deleted. This covers
	/// re-entering the same category, and switching among Quest, QuestSelect and CityOfTheDead,
	/// all of which register as "MyPageQuest".
	/// </summary>
	private bool changeCategoryDeadWait()
	{
		if(iNextCategory == iCurrentCategory)
		{
			return true;
		}

		switch (iCurrentCategory)
		{
		case eCategory.QuestSelect:
		case eCategory.Quest:
			if(iNextCategory == eCategory.CityOfTheDead || iNextCategory == eCategory.Quest || iNextCategory == eCategory.QuestSelect)
			{
				return true;
			}
			break;

		case eCategory.CityOfTheDead:
			if(iNextCategory == eCategory.Quest || iNextCategory == eCategory.QuestSelect)
			{
				return true;
			}
			break;

		default:
			break;
		}

		return false;
	}

	/// <summary>
	/// Finds the UI objects in the loaded my-page scene and fills the per-shortcut arrays. It
	/// starts with Home disabled and the other buttons enabled. It creates the sort dialog and the
	/// objectMyPage UI object, whose id every forwarded message uses. It hides the character and
	/// unit-list roots and the 3D objects that loadwait found, and resets the pub power-up and
	/// present state.
	/// </summary>
	public override void start()
	{
		GameObject loadObject = ResourceManager.getLoadedGameObject("UI_03_mypage");

		// 必要なゲームオブジェクトを探しておくのとクローンを作成したりする
		rootPanel = Utility.getGameObject(loadObject, "UI_03_panel_Root");
		rootBg = Utility.getGameObject(loadObject, "UI_03_bg_Root");

		objectBg = Utility.getGameObject(rootBg, "UI_03_bg");
		rootSort = Utility.getGameObject(loadObject, "UI_03_sort_Root");

		objectShortcutTop = Utility.getGameObject(rootPanel, "UI_03_mypage_shortcuts");
		GameObject objectParameterPlate = Utility.getGameObject(rootPanel, "UI_03_parameter_plate");

		objectShortcut = new GameObject[(int)eShortcut._Max];
		objectShortcut[(int)eShortcut.Home] = Utility.getGameObject(objectShortcutTop, "shortcuts_Button_01");
		objectShortcut[(int)eShortcut.Unit] = Utility.getGameObject(objectShortcutTop, "shortcuts_Button_02");
		objectShortcut[(int)eShortcut.Pub] = Utility.getGameObject(objectShortcutTop, "shortcuts_Button_03");
		objectShortcut[(int)eShortcut.Shop] = Utility.getGameObject(objectShortcutTop, "shortcuts_Button_04");
		objectShortcut[(int)eShortcut.Gacha] = Utility.getGameObject(objectShortcutTop, "shortcuts_Button_05");
		objectShortcut[(int)eShortcut.Friend] = Utility.getGameObject(objectShortcutTop, "shortcuts_Button_06");
		objectShortcut[(int)eShortcut.Friend] = Utility.getGameObject(objectShortcutTop, "shortcuts_Button_06");
		objectShortcut[(int)eShortcut.Profile] = Utility.getGameObject(objectParameterPlate, "button_prof");

		objectShortcutNumber = new GameObject[(int)eShortcut._Max];
		objectShortcutNumber[(int)eShortcut.Home] = Utility.getGameObject(objectShortcutTop, "nodisplay_01");
		objectShortcutNumber[(int)eShortcut.Unit] = Utility.getGameObject(objectShortcutTop, "nodisplay_02");
		objectShortcutNumber[(int)eShortcut.Pub] = Utility.getGameObject(objectShortcutTop, "nodisplay_03");
		objectShortcutNumber[(int)eShortcut.Shop] = Utility.getGameObject(objectShortcutTop, "nodisplay_04");
		objectShortcutNumber[(int)eShortcut.Gacha] = Utility.getGameObject(objectShortcutTop, "nodisplay_05");
		objectShortcutNumber[(int)eShortcut.Friend] = Utility.getGameObject(objectShortcutTop, "nodisplay_06");
		objectShortcutNumber[(int)eShortcut.Profile] = null;

		spriteShortcutBalloon = new UISprite[(int)eShortcut._Max];
		// One entry per eShortcut member, in order. Only Shop and Gacha name a balloon object;
		// null entries leave their sprite slot empty.
		string[] spriteName = new string[(int)eShortcut._Max]{
			null,
			null,
			null,
			"lead_shop",
			"lead_gacha",
			null,
			null,
		};
		// 吹き出し用
		for(int i = 0; i < (int)eShortcut._Max; ++i)
		{
			if(!string.IsNullOrEmpty(spriteName[i]))
			{
				GameObject obj = Utility.getGameObject(objectShortcutTop, spriteName[i]);
				if(null != obj)
				{
					// The balloon's UISprite is taken from the first child of the named object,
					// not from the object itself.
					Transform child = obj.transform.GetChild(0);
					if(null != child)
					{
						spriteShortcutBalloon[i] = child.GetComponent<UISprite>();
					}
				}
			}
		}

		// This initial state only holds until the first category switch; Ready recomputes the
		// buttons each time a new child becomes current.
		setShortcutEnable(false, true, true, true, true, true, true);

		sortDialog_ = new SortDialogManageObject();
		addObject(sortDialog_, rootSort);
		Utility.setActiveFlagGameObject(Utility.findChildObjectPath(rootSort, new string[]{"Camera", "Anchor", "UI_03_sort_filter"}), false);

		Utility.setActiveFlagGameObjectInChildren(rootPanel, true);
		objectMyPageId_ = addObject(new objectMyPage(), "UI_03_mypage");

		GameObject objectDebugRoot = Utility.getGameObject(loadObject, "UI_03_charadata_Root");
		Utility.setActiveFlagGameObject(objectDebugRoot, false);
		objectDebugRoot = Utility.getGameObject(loadObject, "UI_03_charadata-bg_Root");
		Utility.setActiveFlagGameObject(objectDebugRoot, false);
		objectDebugRoot = Utility.getGameObject(loadObject, "UI_03_chara_shoukai");
		Utility.setActiveFlagGameObject(objectDebugRoot, false);
		objectDebugRoot = Utility.getGameObject(loadObject, "UI_03_unisonlist");
		Utility.setActiveFlagGameObject(objectDebugRoot, false);
		objectDebugRoot = Utility.getGameObject(loadObject, "unison_list_window");
		Utility.setActiveFlagGameObject(objectDebugRoot, false);

		Utility.setActiveFlagGameObject(object3dCharacterCamera, false);
		Utility.setActiveFlagGameObject(object3dCharacterModel, false);

		Utility.setActiveFlagGameObject(object3dPubCamera, false);
		Utility.setActiveFlagGameObject(object3dPubModel, false);

		m_pubPowerUpData = null;
		m_pubPowerUpDataValidTimer = null;
		m_pubPowerUpDataResetFlag = false;

		m_presentNum = 0;
	}

	/// <summary>
	/// Returns true to keep waiting until both scenes are loaded and any tutorial screen reports
	/// ready. It then scales the 3D root, activates the UI, caches the 3D camera and model objects,
	/// and registers the anchors for screen-size fitting.
	/// </summary>
	public override bool loadwait()
	{
		if(!isLoadedScene("MyPage3dRoot", "MyPage_3d_Root"))
		{
			return true;
		}
		else if(!isLoadedScene("UI_03_mypage", "UI_03_mypage_Root"))
		{
			return true;
		}

		// チュートリアルを表示している場合には終わってからスタートさせる
		uint tutorialId = GameManager.getScreenTutorialId();
		if(tutorialId != 0 && !SystemManager.isScreenReadyWait(tutorialId))
		{
			return true;
		}

		GameObject commonObject = ResourceManager.getLoadedGameObject("MyPage3dRoot");

		// 座標系が変わったので3d座標を調整する必要がある
		// UIは785でスケール1で表示されているので
		float scale = 1/(SystemManager.getScreenHeight()*0.5f);
		// The scale is the reciprocal of half the screen height. For example, a screen height of
		// 800 gives 1/400, or 0.0025, on every axis.
		Utility.setActiveFlagGameObject(commonObject, true);
		Utility.setScaleGameObject(Utility.getGameObject(commonObject, "MyPage_3d_Root"),
								   new Vector3(scale, scale, scale));

		GameObject mypageUI = ResourceManager.getLoadedGameObject("UI_03_mypage");
		Utility.setActiveFlagGameObject(mypageUI, true);

		object3dCharacterCamera = Utility.getGameObject(commonObject, "CharacterCamera");
		object3dCharacterModel = Utility.getGameObject(commonObject, "Character");

		object3dPubCamera = Utility.getGameObject(commonObject, "pubCamera");
		object3dPubModel = Utility.getGameObject(commonObject, "pubCharacter");

		SystemManager.SetSceneScreenSize(new string[]{
			 "MyPage_3d_Root/Anchor"
			,"UI_03_mypage_Root/UI_03_panel_Root/Camera/Anchor"
			,"UI_03_mypage_Root/UI_03_bg_Root/Camera/Anchor"
			,"UI_03_mypage_Root/UI_03_sort_Root/Camera/Anchor"
			// キャラクター情報
			,"UI_03_mypage_Root/UI_03_charadata_Root/Camera/Anchor"
			,"UI_03_mypage_Root/UI_03_charadata-bg_Root/Camera/Anchor"
			,"UI_03_mypage_Root/UI_03_chara_shoukai/Camera/Anchor"
			// ユニット一覧
			,"UI_03_mypage_Root/UI_03_unisonlist/Camera/Anchor"
		});

		return false;
	}

	/// <summary>
	/// The communicating screen opened here stays up through the sync request and is closed in
	/// NetSyncWait. Both scenes are requested here and waited on in loadwait.
	/// </summary>
	public override void load()
	{
		if(!communicatingScreenManager.isActiveCommunicating())
		{
			communicatingScreenManager.beginCommunicating(false);
		}
		requestLoadScene("MyPage3dRoot", "MyPage_3d_Root", true);
		requestLoadScene("UI_03_mypage", "UI_03_mypage_Root", true);
	}

	/// <summary>
	/// Sets up the shortcut snapshot array and caches the resident screen, whose indicator update
	/// shows and hides.
	/// </summary>
	public override void initialize()
	{
		Resources.UnloadUnusedAssets();

		initializeShortcut();
		resident_ = GameManager.getScreenResident();
	}

	/// <summary>
	/// Deletes the child and every open overlay, queues the next top-level screen chosen by
	/// nextScreen_, and clears the resource, unit master, icon and Lua table caches.
	/// </summary>
	public override void release()
	{
		releaseCategory();
		if(iScreenId != 0) SystemManager.requestDelScreen(iScreenId);	// 準備前(カテゴリ未確定)の子画面も閉じる

		int i = 0;
		for(i = 0; i < openScreenIdList_.Length; i++){
			if(openScreenIdList_[i] != 0){
				SystemManager.requestDelScreen(openScreenIdList_[i]);
				openScreenIdList_[i] = 0;
			}
		}

		BaseScreen nextBase;
		switch(nextScreen_)
		{
		case eNextScreen.Title:
		default:
			nextBase = new screenTitle(true);
			requestNextScreen(ref nextBase, "Title");
			break;
		case eNextScreen.Game:
			nextBase = new GameScreen(Game.Utility.PlayMode.Normal);
			requestNextScreen(ref nextBase, "Game");
			break;
		case eNextScreen.GameArena:
			nextBase = new GameScreen(Game.Utility.PlayMode.Arena);
			requestNextScreen(ref nextBase, "Game");
			break;
		case eNextScreen.GameRaid:
			nextBase = new GameScreen(Game.Utility.PlayMode.Raid);
			requestNextScreen(ref nextBase, "Game");
			break;
		case eNextScreen.DebugGoResult:
			nextBase = new screenMyPage(eCategory.Result);
			requestNextScreen(ref nextBase, "MyPage");
			break;
		case eNextScreen.DebugGoArenaResult:
			nextBase = new screenMyPage(eCategory.ArenaResult);
			requestNextScreen(ref nextBase, "MyPage");
			break;
		case eNextScreen.DebugGoRaidResult:
			nextBase = new screenMyPage(eCategory.RaidResult);
			requestNextScreen(ref nextBase, "MyPage");
			break;
		}

		ResourceManager.clearCache();
		GameManager.clearUnitMasterCache();
		GameManager.getScreenResident().getUnitFrame().ClearIconCache();
		// テーブルキャッシュの破棄.
		GameManager.FinalizeLuaObject();
	}

	/// <summary>
	/// True only when the async request exists, has ended and holds data. Nearly every async getter
	/// and setter in messageCallback uses this as its gate.
	/// </summary>
	private bool existAsyncData()
	{
		if(null == netAsyncReq_)
		{
			return false;
		}
		if(!netAsyncReq_.isEnd())
		{
			return false;
		}
		if(null == netAsyncReq_._data)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// The sync counterpart of existAsyncData; it gates the player-data, define, deck and raid
	/// messages.
	/// </summary>
	private bool existSyncData()
	{
		if(null == netSyncReq_)
		{
			return false;
		}
		if(!netSyncReq_.isEnd())
		{
			return false;
		}
		if(null == netSyncReq_._data)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// The single entry point through which child screens read and change shared state. Getters
	/// usually return null, or 0 for counts, before the matching response exists. Setters replace
	/// whole objects inside the response, so later getters return the caller's objects. Return
	/// types vary per message (int 1 or 0, bool, long or objects), so callers must unbox with the
	/// exact type.
	/// </summary>
	protected override object messageCallback(object message, object[] args)
    {
		if(message is eReceiveMessage)
		{
			eReceiveMessage rMessage = (eReceiveMessage)message;

			switch(rMessage)
			{
			// Answers true or null, never false.
			case eReceiveMessage.IsAlive:
				if(isAlive())
				{
					return true;
				}
				return null;
			// Answers 1 while the released child can still be found and 0 once it is gone.
			case eReceiveMessage.OldScreeAlive:
				BaseScreen oldScreen = SystemManager.getScreen(iOldScreenId, true);
				if(null != oldScreen)
				{
					return 1;
				}
                return 0;
			// The pending category number is cleared first so a one-argument call never inherits
			// an old one. One argument (a category) or two (a category and a number) record a
			// request that Idle carries out. For example, (Pub, 3) later builds screenPub with
			// (screenPub.eCategory)3. Any other argument count is ignored.
			case eReceiveMessage.ChangeCategory:
				GameManager.clearScreenCategoryNo();
				switch(args.Length)
				{
				case 1:
					if(!Utility.typeCheck(args, new Type[] { typeof(eCategory) }))
					{
                        DebugLog.PrintError("argument error", DebugLog.Category.ALL);
					}
					else
					{
						iNextCategory = ((eCategory)args[0]);
						bPushShortcut = true;
					}
                    break;
				case 2:
					if(!Utility.typeCheck(args, new Type[] { typeof(eCategory), typeof(int) }))
					{
						DebugLog.PrintError("argument error", DebugLog.Category.ALL);
					}
					else
					{
						iNextCategory = ((eCategory)args[0]);
						GameManager.setScreenCategoryNo((int)args[1]);
						bPushShortcut = true;
					}
					break;
				default:
					break;
				}
				return null;
			// Answers 1 for NetASyncInit, NetASyncWait, NetErrorInit and NetError, and 0
			// otherwise.
			case eReceiveMessage.IsNetAsync:
				if(eStep.NetASyncInit <= iStep && iStep < eStep.Ready)
				{
					return 1;
				}
				return 0;
            case eReceiveMessage.HelpMessage:
                if (!Utility.typeCheck(args, new Type[] {typeof(string) }))
                {
                    DebugLog.PrintError("argument error", DebugLog.Category.ALL);
                }
                else
                {
                    sendMessageObject(objectMyPageId_, (object)objectMyPage.eReceiveMessage.HelpMessage, args);
                    return null;
                }
                break;
			case eReceiveMessage.GetPlayerData:
				if(!existSyncData())
				{
					return null;
				}
				return netSyncReq_._data.playerData;
			case eReceiveMessage.SetPlayerData:
				if(!existSyncData())
				{
					return null;
				}
				if(!Utility.typeCheck(args, new Type[] { typeof(INetReqMypages_getSyncMypageData.SPlayerData) }))
				{
                    DebugLog.PrintError("argument error", DebugLog.Category.ALL);
				}
				else
				{
					netSyncReq_._data.playerData = (args[0] as INetReqMypages_getSyncMypageData.SPlayerData);
					return null;
				}
				break;
			case eReceiveMessage.SetPlayerDataMoney:
				if(!existSyncData())
				{
					return null;
				}
				if(!Utility.typeCheck(args, new Type[] { typeof(int) }))
				{
					DebugLog.PrintError("argument error", DebugLog.Category.ALL);
				}
				else
				{
					netSyncReq_._data.playerData.money = (int)args[0];
					return null;
				}
				break;
			case eReceiveMessage.SetPlayerDataDiamond:
				if(!existSyncData())
				{
					return null;
				}
				if(!Utility.typeCheck(args, new Type[] { typeof(int) }))
				{
					DebugLog.PrintError("argument error", DebugLog.Category.ALL);
				}
				else
				{
					netSyncReq_._data.playerData.stone_total = (int)args[0];
					return null;
				}
				break;
			case eReceiveMessage.GetDefineData:
				if(!existSyncData())
				{
					return null;
				}
				return netSyncReq_._data.define;

			// Returns the same define object as GetDefineData.
			case eReceiveMessage.GetModeCloseFlags:
				if(!existSyncData())
				{
					return null;
				}
				return netSyncReq_._data.define;

			case eReceiveMessage.GetQuestProgress:
				if(!existAsyncData())
				{
					return null;
				}
				return netAsyncReq_._data.questProgress;

			case eReceiveMessage.GetEventQuestProgress:
				if(!existAsyncData())
				{
					return null;
				}
				return netAsyncReq_._data.eventQuestProgress;

			case eReceiveMessage.GetEventQuestKeyList:
				if(!existAsyncData())
				{
					return null;
				}
				return netAsyncReq_._data.questKeyList;

			// Both timers are null until the first async response has been handled.
			case eReceiveMessage.GetEventQuestTimer:
				return limitedEventTimer_;

			case eReceiveMessage.GetSideQuestTimer:
				return questSideTimer_;

			case eReceiveMessage.GetUnitList:
				if(!existAsyncData())
				{
					return null;
				}
				return netAsyncReq_._data.unitList;
			case eReceiveMessage.SetUnitList:
				if(!existAsyncData())
				{
					return null;
				}
				if(!Utility.typeCheck(args, new Type[] { typeof(List<INetReqMypages_getAsyncMypageData.SUnit>) }))
				{
                    DebugLog.PrintError("argument error", DebugLog.Category.ALL);
				}
				else
				{
					netAsyncReq_._data.unitList = args[0] as List<INetReqMypages_getAsyncMypageData.SUnit>;
					return null;
				}
				break;
            case eReceiveMessage.GetSupporterList:
				if(!existAsyncData())
				{
					return null;
				}
				return netAsyncReq_._data.supporterList;
			case eReceiveMessage.SetSupporterList:
				if(!existAsyncData())
				{
					return null;
				}
				if(!Utility.typeCheck(args, new Type[] { typeof(List<INetReqMypages_getAsyncMypageData.SSupporter>) }))
				{
                    DebugLog.PrintError("argument error", DebugLog.Category.ALL);
				}
				else
				{
					netAsyncReq_._data.supporterList = args[0] as List<INetReqMypages_getAsyncMypageData.SSupporter>;
					return null;
				}
				break;
			case eReceiveMessage.GetItemFormation:
				if(!existAsyncData())
				{
					return null;
				}
				return netAsyncReq_._data.itemFormation;

			case eReceiveMessage.SetItemFormation:
				if(!existAsyncData())
				{
					return null;
				}
				if(!Utility.typeCheck(args, new Type[] { typeof(List<INetReqMypages_getAsyncMypageData.SItemFormSlot>) }))
				{
					DebugLog.PrintError("argument error", DebugLog.Category.ALL);
				}
				else
				{
					netAsyncReq_._data.itemFormation = args[0] as List<INetReqMypages_getAsyncMypageData.SItemFormSlot>;
					return null;
				}
				break;
			case eReceiveMessage.GetItemList:
				if(!existAsyncData())
				{
					return null;
				}
				return netAsyncReq_._data.itemList;
			case eReceiveMessage.SetItemList:
				if(!existAsyncData())
				{
					return null;
				}
				if(!Utility.typeCheck(args, new Type[] { typeof(List<INetReqMypages_getAsyncMypageData.SItem>) }))
				{
					DebugLog.PrintError("argument error", DebugLog.Category.ALL);
				}
				else
				{
					netAsyncReq_._data.itemList = args[0] as List<INetReqMypages_getAsyncMypageData.SItem>;
					return null;
				}
				break;
			// For each formation slot, the first item with the same item_id sets the amount to the
			// smaller of the amount owned and the slot maximum. For example, 7 owned and a maximum
			// of 5 gives 5. Slots with no matching item keep their old amount.
			case eReceiveMessage.CollectItemFormation:
				{
					if(!existAsyncData())
					{
						return null;
					}
					List<INetReqMypages_getAsyncMypageData.SItemFormSlot> itemFormation = netAsyncReq_._data.itemFormation;
					List<INetReqMypages_getAsyncMypageData.SItem> itemList = netAsyncReq_._data.itemList;
					foreach(INetReqMypages_getAsyncMypageData.SItemFormSlot slot in itemFormation)
					{
						foreach(INetReqMypages_getAsyncMypageData.SItem item in itemList)
						{
							if(slot.item_id == item.item_id)
							{
								slot.amount = Mathf.Min(item.amount, slot.amount_max);
								break;
							}
						}
					}
				}
				return null;
			case eReceiveMessage.GetEquipmentList:
				if(!existAsyncData())
				{
					return null;
				}
				return netAsyncReq_._data.equipList;
			case eReceiveMessage.SetEquipmentList:
				if(!existAsyncData())
				{
					return null;
				}
				Dictionary<long, INetReqMypages_getAsyncMypageData.SEquip> equipList;
				if(!Utility.getParams<Dictionary<long, INetReqMypages_getAsyncMypageData.SEquip>>(args, out equipList))
				{
					DebugLog.PrintError("argument error", DebugLog.Category.ALL);
				}
				else
				{
					netAsyncReq_._data.equipList = equipList;
					return null;
				}
				break;
			// Rebuilds the link from each piece of equipment to its owner. Every entry first gets
			// -1, then each unit's equipped sequence ids point back to that unit. Every sequence
			// id a unit reports must be a key in equipList, since the indexer is used directly.
			case eReceiveMessage.UpdateEquipmentParameter:
				if(!existAsyncData())
				{
					return null;
				}
				foreach(KeyValuePair<long, INetReqMypages_getAsyncMypageData.SEquip> kv in netAsyncReq_._data.equipList)
				{
					kv.Value.unit_seq_id = -1;
				}
				for(int i = 0; i < netAsyncReq_._data.unitList.Count; ++i)
				{
					INetReqMypages_getAsyncMypageData.SUnit unit = netAsyncReq_._data.unitList[i];
					int num = unit.equip_count;
					for(int j = 0; j < num; ++j)
					{
						long seqId = unit.GetEquipSeqId(j);
						netAsyncReq_._data.equipList[seqId].unit_seq_id = unit.unit_seq_id;
					}
				}
				return null;
			case eReceiveMessage.GetPartyDeckList:
				if(!existSyncData())
				{
					return null;
				}
				return netSyncReq_._data.partyDeckList;
			case eReceiveMessage.SetPartyDeckList:
				if(!existSyncData())
				{
					return null;
				}
				List<INetReqMypages_getSyncMypageData.SPartyDeck> partyDeckList;
				if(!Utility.getParams<List<INetReqMypages_getSyncMypageData.SPartyDeck>>(args, out partyDeckList))
				{
					DebugLog.PrintError("argument error", DebugLog.Category.ALL);
				}
				else
				{
					netSyncReq_._data.partyDeckList = partyDeckList;
					return null;
				}
				break;
			case eReceiveMessage.GetEventFlags:
				if(!existAsyncData())
				{
					return null;
				}
				return netAsyncReq_._data.eventScriptFlags;

			case eReceiveMessage.GetGachaItem:
				if(!existAsyncData())
				{
					return null;
				}
				return netAsyncReq_._data.gacha_info;
			// The argument is checked before the async data. A valid item with no async data is
			// dropped, and otherwise the Gacha badge is refreshed from it.
			case eReceiveMessage.SetGachaItem:
				INetReqMypages_getAsyncMypageData.CGachaItem tempItem;
				if(!Utility.getParams<INetReqMypages_getAsyncMypageData.CGachaItem>(args, out tempItem))
				{
					DebugLog.PrintError("argument error", DebugLog.Category.ALL);
				}
				else
				{
					if(!existAsyncData())
					{
						return null;
					}
					netAsyncReq_._data.gacha_info = tempItem;
					setShortcutInfoIcon(eShortcut.Gacha, netAsyncReq_._data.gacha_info.gacha_ico);
					return null;
				}
				break;

			case eReceiveMessage.GetLevel:
				if(!existSyncData())
				{
					return 0;
				}
				return netSyncReq_._data.playerData.playerRef.lv;
			case eReceiveMessage.GetExp:
				if(!existSyncData())
				{
					return 0;
				}
				return netSyncReq_._data.playerData.exp;
			case eReceiveMessage.GetExpMax:
				if(!existSyncData())
				{
					return 0;
				}
				return netSyncReq_._data.playerData.level_up_exp;
			// Stamina and arena tickets are boxed as long, including the 0L fallback, while the
			// maximum values are returned as their stored type; callers must unbox with matching
			// types.
			case eReceiveMessage.GetStamina:
				if(!existSyncData())
				{
					return 0L;
				}
				return (long)netSyncReq_._data.playerData.stamina;
			case eReceiveMessage.GetStaminaMax:
				if(!existSyncData())
				{
					return 0;
				}
				return netSyncReq_._data.playerData.stamina_max;
			// The remaining seconds come from the recovery counter and need no sync-data check.
			case eReceiveMessage.GetStaminaRemainSeconds:
				return stamina_.nextRemainSeconds;
			case eReceiveMessage.GetArena:
				if(!existSyncData())
				{
					return 0L;
				}
				return (long)netSyncReq_._data.playerData.arena_ticket;
			case eReceiveMessage.GetArenaMax:
				if(!existSyncData())
				{
					return 0;
				}
				return netSyncReq_._data.playerData.arena_ticket_max;
			case eReceiveMessage.GetArenaRemainSeconds:
				return arena_.nextRemainSeconds;

            case eReceiveMessage.OpenUnitInfo:
                DebugLog.Print("Open Unit Id = " + args[0], DebugLog.Category.ALL);
                return null;

			case eReceiveMessage.GetArenaData:
				if(!existSyncData())
				{
					return null;
				}
				return netSyncReq_._data.arenaRefData;

			case eReceiveMessage.SetArenaData:
				// ここは前提条件が厳しいので検査必要ないかも
				netSyncReq_._data.arenaRefData = (INetReqKenkas_getMyScore.SArenaRef)args[0];
				return null;
			case eReceiveMessage.GetArenaScoreData:
				if(!existSyncData()){
					return null;
				}
				return netSyncReq_._data.arenaScoreData;
			case eReceiveMessage.GetArenaNextReward:
				if(!existAsyncData()){
					return null;
				}
				return netAsyncReq_._data.arenaNextReward;
			case eReceiveMessage.SetArenaMenuTimer:
				if(!Utility.typeCheck(args, new Type[] {typeof(ArenaMenuTimer)})){
					DebugLog.PrintError("argument error", DebugLog.Category.ALL);
				}else{
					arenaMenuTimer_ = (ArenaMenuTimer)args[0];
					return null;
				}
				break;
			case eReceiveMessage.GetArenaMenuTimer:
				return arenaMenuTimer_;
			case eReceiveMessage.SetActiveParameterPlate:
				sendMessageObject(objectMyPageId_, (object)objectMyPage.eReceiveMessage.SetActiveParameterPlate, args);
				return null;
			case eReceiveMessage.IsAnimationParameterPlaying:
				return sendMessageObject(objectMyPageId_, (object)objectMyPage.eReceiveMessage.IsAnimationParameterPlaying, args);
			case eReceiveMessage.IsActiveParameterPlate:
				return sendMessageObject(objectMyPageId_, (object)objectMyPage.eReceiveMessage.IsActiveParameterPlate, args);

			// Only acts when the bar is hidden. It plays the in-animation and re-enables the
			// header shortcuts; ShortcutOutAnim does the reverse. Repeated calls are ignored.
			case eReceiveMessage.ShortcutInAnim:
				if(!ShortcutAnimation)
				{
					objectShortcutTop.animation.Play(szShortcutAnimName[0]);
					ShortcutAnimation = true;
					setHeaderShortcutActive(true);
				}
				return null;
			case eReceiveMessage.ShortcutOutAnim:
				if(ShortcutAnimation)
				{
					objectShortcutTop.animation.Play(szShortcutAnimName[1]);
					ShortcutAnimation = false;
					setHeaderShortcutActive(false);
				}
				return null;
			case eReceiveMessage.IsShortcutActive:
				return objectShortcutTop.activeSelf;
			case eReceiveMessage.IsShortcutAnimIn:
				return ShortcutAnimation;
			case eReceiveMessage.IsShortcutAnimPlaying:
				return objectShortcutTop.animation.isPlaying;

			case eReceiveMessage.GetSortDialog:
				return sortDialog_;
				
			case eReceiveMessage.GetUnitTotal:
				if(!existSyncData())
				{
					return 0;
				}
				return netSyncReq_._data.unit_total;
			case eReceiveMessage.GetItemTotal:
				if(!existSyncData())
				{
					return 0;
				}
				return netSyncReq_._data.item_slot_total;
			case eReceiveMessage.GetEquipTotal:
				if(!existSyncData())
				{
					return 0;
				}
				return netSyncReq_._data.equip_total;

			// Accepts three forms: a Color and a duration, a Color32 and a duration (converted to
			// Color), or r, g, b, a and a duration. For example, (0f, 0f, 0f, 0.5f, 0.5f) fades to
			// half-transparent black over half a second.
			case eReceiveMessage.SetBgEnable:
				if(Utility.typeCheck(args, new Type[]{ typeof(Color), typeof(float) }))
				{
					Color color = (Color)(args[0]);
					float timer = (float)(args[1]);
					setBgEnable(true, color, timer);
				}
				else if(Utility.typeCheck(args, new Type[]{ typeof(Color32), typeof(float) }))
				{
					Color32 color32 = (Color32)(args[0]);
					float timer = (float)(args[1]);
					setBgEnable(true, color32, timer);
				}
				else if(Utility.typeCheck(args, new Type[]{ typeof(float), typeof(float), typeof(float), typeof(float), typeof(float) }))
				{
					float r = (float)(args[0]);
					float g = (float)(args[1]);
					float b = (float)(args[2]);
					float a = (float)(args[3]);
					float timer = (float)(args[4]);
					setBgEnable(true, new Color(r, g, b, a), timer);
				}
				else
				{
					DebugLog.PrintError("argument error", DebugLog.Category.ALL);
					break;
				}
				return null;
			// Fades to fully transparent white over the given time, and then updateBg deactivates
			// the background object.
			case eReceiveMessage.SetBgDisable:
				if(Utility.typeCheck(args, new Type[]{ typeof(float) }))
				{
					float timer = (float)(args[0]);
					setBgEnable(false, new Color(1f,1f,1f,0f), timer);
				}
				else
				{
					DebugLog.PrintError("argument error", DebugLog.Category.ALL);
					break;
				}
				return null;
			// Answers 1 while a fade is still running.
			case eReceiveMessage.IsBgBusy:
				if(0f < bgDelta)
				{
					return 1;
				}
				return 0;

			case eReceiveMessage.BackupShortcut:
				backupShortcut();
				return null;
			case eReceiveMessage.RestoreShortcut:
				restoreShortcut();
				return null;

			case eReceiveMessage.SetShortcutEnable:
				setShortcutEnable(true);
				return null;
			case eReceiveMessage.SetShortcutDisable:
				setShortcutEnable(false);
				return null;
			// The argument is checked as eShortcut and then read through int, so it must arrive as
			// the boxed enum value.
			case eReceiveMessage.SetOnceShortcutEnable:
				if(Utility.typeCheck(args, new Type[]{ typeof(eShortcut) }))
				{
					eShortcut category = (eShortcut)((int)args[0]);
					setShortcutEnable(category, true);
				}
				else
				{
					DebugLog.PrintError("argument error", DebugLog.Category.ALL);
					break;
				}
				return null;
			case eReceiveMessage.SetOnceShortcutDisable:
				if(Utility.typeCheck(args, new Type[]{ typeof(eShortcut) }))
				{
					eShortcut category = (eShortcut)((int)args[0]);
					setShortcutEnable(category, false);
				}
				else
				{
					DebugLog.PrintError("argument error", DebugLog.Category.ALL);
					break;
				}
				return null;
			case eReceiveMessage.SetActiveRoot:
				if(Utility.typeCheck(args, new Type[]{ typeof(bool) }))
				{
					setRootActive((bool)(args[0]));
				}
				else
				{
					DebugLog.PrintError("argument error", DebugLog.Category.ALL);
					break;
				}
				return null;
			case eReceiveMessage.SetActiveShortcut:
				if(Utility.typeCheck(args, new Type[]{ typeof(bool) }))
				{
					setShortcutActive((bool)(args[0]));
				}
				else
				{
					DebugLog.PrintError("argument error", DebugLog.Category.ALL);
					break;
				}
				return null;
			case eReceiveMessage.SetActiveHelp:
				if(Utility.typeCheck(args, new Type[]{ typeof(bool) }))
				{
					setHelpActive((bool)(args[0]));
				}
				else
				{
					DebugLog.PrintError("argument error", DebugLog.Category.ALL);
					break;
				}
				return null;

			case eReceiveMessage.SetParameterName:
				sendMessageObject(objectMyPageId_, (object)objectMyPage.eReceiveMessage.SetName, args);
				return null;
			case eReceiveMessage.SetParameterLevel:
				sendMessageObject(objectMyPageId_, (object)objectMyPage.eReceiveMessage.SetLevel, args);
				return null;
			case eReceiveMessage.SetParameterExp:
				sendMessageObject(objectMyPageId_, (object)objectMyPage.eReceiveMessage.SetExp, args);
				return null;
			case eReceiveMessage.SetParameterMoney:
				sendMessageObject(objectMyPageId_, (object)objectMyPage.eReceiveMessage.SetMoney, args);
				return null;
			case eReceiveMessage.SetParameterHawk:
				sendMessageObject(objectMyPageId_, (object)objectMyPage.eReceiveMessage.SetHawk, args);
				return null;
			case eReceiveMessage.SetParameterStone:
				sendMessageObject(objectMyPageId_, (object)objectMyPage.eReceiveMessage.SetStone, args);
				return null;
			// Restarts the recovery counter from the current sync player data and requires that
			// data to exist; UpdateParameterStamina does the same for stamina.
			case eReceiveMessage.UpdateParameterArenaTicket:
				arena_.start(netSyncReq_._data.playerData.arena_ticket_max,
							netSyncReq_._data.playerData.arena_ticket_max_time,
							 netSyncReq_._data.define.arena_ticket_rec_sec);
				return null;
			case eReceiveMessage.UpdateParameterStamina:
				stamina_.start(netSyncReq_._data.playerData.stamina_max,
							netSyncReq_._data.playerData.stamina_max_time,
								netSyncReq_._data.define.stamina_rec_sec);
				return null;

			case eReceiveMessage.GetResultData:
				if(null != netResultReq_ && netSyncReq_.isEnd())
				{
					return netResultReq_._data;
				}
				return null;
			case eReceiveMessage.GetArenaResultData:
				// ManageGameに残しておく方式に変更
				return GameManager.GetArenaResultDataNet();
			case eReceiveMessage.GetRaidResultData:
				return GameManager.GetRaidResultDataNet();
			// Opens only from FirstScreenWait on, and only while no InfoCharacter overlay is open,
			// so repeated requests are ignored. A parameter with a unit opens directly. One with
			// only a sequence id needs async data and a matching unit, or nothing opens. Opening
			// disables buttons here and in the child; update re-enables them once the overlay
			// dies.
			case eReceiveMessage.CreateInfoCharacterParam:
				if(eStep.FirstScreenWait <= iStep)
				{
					CreateInfoCharacterParam createParam;
					if(!Utility.getParams<CreateInfoCharacterParam>(args, out createParam))
					{
						DebugLog.PrintError("argument error", DebugLog.Category.ALL);
						break;
					}
					else
					{
						if(0 == getOpenScreenId(eOpenScreen.InfoCharacter))
						{
							BaseScreen createScreen;
							if(null != createParam.unit)
							{
								createScreen = new screenInfoCharacter(createParam.unit, createParam.equip, createParam.defaultParam, createParam.otherPlayer);
							}
							else
							{
								if(!existAsyncData())
								{
									return null;
								}
								bool bWork = false;
								foreach(INetReqMypages_getAsyncMypageData.SUnit unitWork in netAsyncReq_._data.unitList)
								{
									if(unitWork.unit_seq_id == createParam.unitSeqId)
									{
										bWork = true;
										break;
									}
								}
								if(!bWork)
								{
									return null;
								}
								createScreen = new screenInfoCharacter(createParam.unitSeqId, createParam.favoriteButton);
							}
							setOpenScreenId(eOpenScreen.InfoCharacter, SystemManager.addScreen(ref createScreen, "InfoCharacter"));
							sendMessage(getOpenScreenId(eOpenScreen.InfoCharacter), (object)eSendMessage.ScreenId, new object[]{getUniqueId()});
							setButtonDisable();
							if(iScreenId != 0){
								BaseScreen bs = SystemManager.getScreen(iScreenId, true);
								bs.setButtonDisable();
							}
						}
					}
				}
				return null;
			// Answers the int 1 or 0, while IsOpenPartyEdit and IsOpenItemEdit answer bool.
			case eReceiveMessage.IsInfoCharacter:
				if(0 != getOpenScreenId(eOpenScreen.InfoCharacter))
				{
					if(SystemManager.isScreenAlive(getOpenScreenId(eOpenScreen.InfoCharacter)))
					{
						return 1;
					}
				}
				return 0;
			// args[0] is cast to eCategory and passed to screenUnit. The overlay is registered
			// under the same scene name as the Unit child, and its slot prevents a second copy.
			// Unlike InfoCharacter, no buttons are disabled.
			case eReceiveMessage.OpenPartyEdit:
				if(eStep.FirstScreenWait <= iStep && 0 == getOpenScreenId(eOpenScreen.PartyEdit))
				{
					BaseScreen createScreen = new screenUnit(screenUnit.eCategory.PartyEdit, true, (eCategory)args[0]);
					setOpenScreenId(eOpenScreen.PartyEdit, SystemManager.addScreen(ref createScreen, "MyPageUnit"));
					sendMessage(getOpenScreenId(eOpenScreen.PartyEdit), (object)eSendMessage.ScreenId, new object[]{getUniqueId()});
				}
				return null;
			case eReceiveMessage.IsOpenPartyEdit:
				if(0 != getOpenScreenId(eOpenScreen.PartyEdit))
				{
					if(SystemManager.isScreenAlive(getOpenScreenId(eOpenScreen.PartyEdit)))
					{
						return true;
					}
				}
				return false;
			case eReceiveMessage.OpenItemEdit:
				if(eStep.FirstScreenWait <= iStep && 0 == getOpenScreenId(eOpenScreen.ItemEdit))
				{
					BaseScreen createScreen = new screenPub(screenPub.eCategory.ItemFormation);
					setOpenScreenId(eOpenScreen.ItemEdit, SystemManager.addScreen(ref createScreen, "MyPagePub"));
					sendMessage(getOpenScreenId(eOpenScreen.ItemEdit), (object)eSendMessage.ScreenId, new object[]{getUniqueId()});
				}
				return null;
			case eReceiveMessage.IsOpenItemEdit:
				if(0 != getOpenScreenId(eOpenScreen.ItemEdit))
				{
					if(SystemManager.isScreenAlive(getOpenScreenId(eOpenScreen.ItemEdit)))
					{
						return true;
					}
				}
				return false;
			case eReceiveMessage.GetRewardCharaInfoObject:
				return sendMessageObject(objectMyPageId_, (object)objectMyPage.eReceiveMessage.GetManageGameObject, new object[]{objectMyPage.EUiObject.RewardCharaInfo});

			case eReceiveMessage.GetPigData:
				if (!existAsyncData())
				{
					return null;
				}
				return netAsyncReq_._data.pigBaseData;
			case eReceiveMessage.SetPigData:
				if (!existAsyncData())
				{
					return null;
				}
				if (!Utility.typeCheck(args, new Type[] { typeof(INetReqBases_powerUp.SBase) }))
				{
					DebugLog.PrintError("argument error", DebugLog.Category.ALL);
				}
				else
				{
					netAsyncReq_._data.pigBaseData = args[0] as INetReqBases_powerUp.SBase;
					return null;
				}
				break;
			case eReceiveMessage.GetFriendList:
				if(!existAsyncData())
				{
					return null;
				}
				return netAsyncReq_._data.friendList;
			case eReceiveMessage.SetFriendList:
				if(!existAsyncData())
				{
					return null;
				}
				if(!Utility.typeCheck(args, new Type[] { typeof(List<INetReqMypages_getAsyncMypageData.CFriend>) }))
				{
					DebugLog.PrintError("argument error", DebugLog.Category.ALL);
				}
				else
				{
					netAsyncReq_._data.friendList = args[0] as List<INetReqMypages_getAsyncMypageData.CFriend>;
					return null;
				}
				break;
			case eReceiveMessage.GetFriendApplyList:
				if(!existAsyncData())
				{
					return null;
				}
				return netAsyncReq_._data.friendApplyList;
			case eReceiveMessage.SetFriendApplyList:
				if(!existAsyncData())
				{
					return null;
				}
				if(!Utility.typeCheck(args, new Type[] { typeof(List<INetReqMypages_getAsyncMypageData.SWaitFriendApply>) }))
				{
					DebugLog.PrintError("argument error", DebugLog.Category.ALL);
				}
				else
				{
					netAsyncReq_._data.friendApplyList = args[0] as List<INetReqMypages_getAsyncMypageData.SWaitFriendApply>;
					return null;
				}
				break;
			case eReceiveMessage.GetFriendReceiveList:
				if(!existAsyncData())
				{
					return null;
				}
				return netAsyncReq_._data.friendReceiveList;
			case eReceiveMessage.SetFriendReceiveList:
				if(!existAsyncData())
				{
					return null;
				}
				if(!Utility.typeCheck(args, new Type[] { typeof(List<INetReqMypages_getAsyncMypageData.SWaitFriendReceive>) }))
				{
					DebugLog.PrintError("argument error", DebugLog.Category.ALL);
				}
				else
				{
					netAsyncReq_._data.friendReceiveList = args[0] as List<INetReqMypages_getAsyncMypageData.SWaitFriendReceive>;
					if(null != netAsyncReq_._data.friendReceiveList)
					{
						setShortcutInfoIcon(eShortcut.Friend, netAsyncReq_._data.friendReceiveList.Count);
					}
					return null;
				}
				break;
			// A linear search by player_id that returns the first match or null. It reads
			// netAsyncReq_ directly, so async data must already exist.
			case eReceiveMessage.GetFriend:
				{
					UInt64 player_id;
					if(!Utility.getParams<UInt64>(args, out player_id))
					{
						DebugLog.PrintError("argument error", DebugLog.Category.ALL);
					}else{

						foreach(INetReqMypages_getAsyncMypageData.CFriend friend in netAsyncReq_._data.friendList){
							if(friend.friend.player_id == player_id){
								return friend;
							}
						}
						return null;
					}
				}
				break;
			// Every entry with the same player_id is replaced by the given object.
			case eReceiveMessage.UpdateFriend:
				{
					INetReqMypages_getAsyncMypageData.CFriend friend;
					if(!Utility.getParams<INetReqMypages_getAsyncMypageData.CFriend>(args, out friend))
					{
						DebugLog.PrintError("argument error", DebugLog.Category.ALL);
					}else{
						for(int i=0;i<netAsyncReq_._data.friendList.Count;i++){
							if(netAsyncReq_._data.friendList[i].friend.player_id == friend.friend.player_id){
								netAsyncReq_._data.friendList[i] = friend;
							}
						}
						return null;
					}
				}
				break;
			// Searches sent applications first and received ones second. It returns the matching
			// object as-is, so the caller tells the two apart by type.
			case eReceiveMessage.GetFriendRequest:
				{
					UInt64 player_id;
					if(!Utility.getParams<UInt64>(args, out player_id))
					{
						DebugLog.PrintError("argument error", DebugLog.Category.ALL);
					}else{

						// 申請しているフレンドから検索.
						foreach(INetReqMypages_getAsyncMypageData.SWaitFriendApply apply in netAsyncReq_._data.friendApplyList){
							if(apply.player.player_id == player_id){
								// get to Apply table
								return apply;
							}
						}
						// applyから見つからなかったら承認待ちフレンドから検索.
						foreach(INetReqMypages_getAsyncMypageData.SWaitFriendReceive receive in netAsyncReq_._data.friendReceiveList){
							if(receive.player.player_id == player_id){
								// get to Receive table
								return receive;
							}
						}
						return null;
					}
				}
				break;
			// The list to update is chosen by the runtime type of the argument. A SWaitFriend that
			// is neither subtype changes nothing but still returns null.
			case eReceiveMessage.UpdateFriendRequest:
				{
					INetReqMypages_getAsyncMypageData.SWaitFriend request;
					if(!Utility.getParams<INetReqMypages_getAsyncMypageData.SWaitFriend>(args, out request))
					{
						DebugLog.PrintError("argument error", DebugLog.Category.ALL);
					}else{
						// friend申請か承認待ちかで分岐して更新.
						if(request as INetReqMypages_getAsyncMypageData.SWaitFriendApply != null){
							for(int i=0;i< netAsyncReq_._data.friendApplyList.Count ;i++){
								if(netAsyncReq_._data.friendApplyList[i].player.player_id == request.player.player_id){
									// update to Apply table.
									netAsyncReq_._data.friendApplyList[i] = ((INetReqMypages_getAsyncMypageData.SWaitFriendApply)request);
								}
							}
						}else if(request as INetReqMypages_getAsyncMypageData.SWaitFriendReceive != null){
							for(int i=0;i< netAsyncReq_._data.friendReceiveList.Count;i++){
								if(netAsyncReq_._data.friendReceiveList[i].player.player_id == request.player.player_id){
									// update to Receive table.
									netAsyncReq_._data.friendReceiveList[i] = ((INetReqMypages_getAsyncMypageData.SWaitFriendReceive)request);
								}
							}
						}
						return null;
					}
				}
				break;
			// The caches are cleared before the argument is checked, so even a rejected call makes
			// the next getter rebuild them from the current async list.
			case eReceiveMessage.SetShopItemList:
				// 以前のは削除
				stone_shop_item_list_			= null;
				unit_max_up_shop_item_			= null;
				item_max_up_shop_item_			= null;
				equip_max_up_shop_item_			= null;
				stamina_recover_shop_item_		= null;
				ticket_recover_shop_item_		= null;
				List<INetReqShops_getItemDisplayList.CShopItem> shop_item_list;
				if(!Utility.getParams<List<INetReqShops_getItemDisplayList.CShopItem>>(args ,out shop_item_list))
				{
					DebugLog.PrintError("argument error", DebugLog.Category.ALL);
				}
				else
				{
					if(!existAsyncData())
					{
						return null;
					}
					netAsyncReq_._data.shop_item_list = shop_item_list;
					// 更新フラグを立てる
					m_shopItemListRenewFlag = true;
					return null;
				}
				break;
			case eReceiveMessage.GetShopItemListRenewFlag:
				return m_shopItemListRenewFlag;
			case eReceiveMessage.ResetShopItemListRenewFlag:
				m_shopItemListRenewFlag = false;
				return null;

			// Each getter rebuilds every cache when its own field is null. An id that the list
			// lacks therefore causes a rebuild on every call of its getter.
			case eReceiveMessage.GetShopStoneItemList:
				if(null == stone_shop_item_list_){
					settingShopItemList();
				}
				return stone_shop_item_list_;
			case eReceiveMessage.GetShopUnitMaxUpItem:
				if(null == unit_max_up_shop_item_){
					settingShopItemList();
				}
				return unit_max_up_shop_item_;
			case eReceiveMessage.GetShopItemMaxUpItem:
				if(null == item_max_up_shop_item_){
					settingShopItemList();
				}
				return item_max_up_shop_item_;
			case eReceiveMessage.GetShopEquipMaxUpItem:
				if(null == equip_max_up_shop_item_){
					settingShopItemList();
				}
				return equip_max_up_shop_item_;
			case eReceiveMessage.GetShopStaminaRecoverItem:
				if(null == stamina_recover_shop_item_){
					settingShopItemList();
				}
				return stamina_recover_shop_item_;
			case eReceiveMessage.GetShopTicketRecoverItem:
				if(null == ticket_recover_shop_item_){
					settingShopItemList();
				}
				return ticket_recover_shop_item_;
			case eReceiveMessage.GetEquipPlusHawkSoulList:
				if(!existAsyncData())
				{
					return null;
				}
				return netAsyncReq_._data.equipPlusHawkSoulList;
            case eReceiveMessage.GetEquipCollectionFlags:
                if (!existAsyncData())
                {
                    return null;
                }
                return netAsyncReq_._data.equipColFlgs;
            case eReceiveMessage.GetItemCollectionFlags:
                if (!existAsyncData())
                {
                    return null;
                }
                return netAsyncReq_._data.itemColFlgs;
            case eReceiveMessage.GetUnitCollectionStats:
                if (!existAsyncData())
                {
                    return null;
                }
                return netAsyncReq_._data.unitColStats;
            case eReceiveMessage.SetUnitCollectionStatus:
                if (!Utility.typeCheck(args, new Type[] { typeof(UInt32) }))
                {
                    DebugLog.PrintError("argument error", DebugLog.Category.ALL);
                }
                else // set unit_id and promotion_level
                {
                    netAsyncReq_._data.unitColStats.setState((UInt32)args[0], (UInt32)args[1], false);
                    return null;
                }
                break;
            case eReceiveMessage.SetCollectionFlags:
                INetReqCollections_getFlags.SResponce setFlgs;
                if (!Utility.getParams<INetReqCollections_getFlags.SResponce>(args, out setFlgs))
                {
                    DebugLog.PrintError("argument error", DebugLog.Category.ALL);
                }
                else
                {
                    if (!existAsyncData())
                    {
                        return null;
                    }
                    netAsyncReq_._data.itemColFlgs = setFlgs.itemColFlgs;
                    netAsyncReq_._data.equipColFlgs = setFlgs.equipColFlgs;
                    netAsyncReq_._data.unitColStats = setFlgs.unitColStats;
                    return null;
                }
                break;
			case eReceiveMessage.GetSNSPostText:
				if(!existAsyncData())
				{
					return null;
				}
				return netAsyncReq_._data.SNSPostText;
			// Passes the value straight to setShortcutInfoIcon, so its per-shortcut meaning
			// applies. The bool form below maps to 1 or 0, which gives Shop and Gacha the number
			// badge and never the balloon.
			case eReceiveMessage.SetShortcutNumber:
				{
					eShortcut shortcut;
					int value;
					if(!Utility.getParams<eShortcut, int>(args, out shortcut, out value))
					{
						DebugLog.PrintError("argument error", DebugLog.Category.ALL);
					}
					else
					{
						setShortcutInfoIcon(shortcut, value);
						return null;
					}
				}
				break;
			case eReceiveMessage.SetActiveShortcutNumber:
				{
					eShortcut shortcut;
					bool bVisible;
					if(!Utility.getParams<eShortcut, bool>(args, out shortcut, out bVisible))
					{
						DebugLog.PrintError("argument error", DebugLog.Category.ALL);
					}
					else
					{
						setShortcutInfoIcon(shortcut, bVisible ? 1 : 0);
						return null;
					}
				}
				break;
			// Writes into the sync data without an existence check, so the sync response must
			// already have arrived.
			case eReceiveMessage.SetSyncFriendCount:
				{
					int num;
					if(!Utility.getParams<int>(args, out num))
					{
						DebugLog.PrintError("argument error", DebugLog.Category.ALL);
					}
					else
					{
						netSyncReq_._data.req_friend_cnt = num;
						return null;
					}
				}
				break;
			case eReceiveMessage.GetSyncUnitSuccessFlag:
				if(!existSyncData())
				{
					return 0;
				}
				return netSyncReq_._data.unit_success_flag;

			case eReceiveMessage.GetQuestBonusRateList:
				if(!existAsyncData())
				{
					return null;
				}
				return netAsyncReq_._data.questBonusRateList;

			// Set and reset by children that manage the shortcut buttons themselves across a
			// switch; Ready reads it.
			case eReceiveMessage.SetAutoChangeShortcutWait:
				bAutoChangeShortcutWait = true;
				return null;
			case eReceiveMessage.ResetAutoChangeShortcutWait:
				bAutoChangeShortcutWait = false;
				return null;

            // Reads the static arena event and answers 1 or 0, so it works even before this
            // instance's sync request ends.
            case eReceiveMessage.IsRanking:
                if (arenaEvent_ != null && arenaEvent_.arena_flag)
                {
                    return 1;
                }
                else
                {
                    return 0;
                }

            case eReceiveMessage.IsResultRanking:
                if (arenaEvent_ != null && arenaEvent_.arena_result_flag)
                {
                    return 1;
                }
                else
                {
                    return 0;
                }

            // A null argument is ignored and keeps the previous event; SetRaidEvent does the same.
            case eReceiveMessage.SetRankingData:
                if ((INetReqHomes_getHomeData.SArenaEvent)args[0] != null)
                {
                    arenaEvent_ = (INetReqHomes_getHomeData.SArenaEvent)args[0];
                }
                return null;

            case eReceiveMessage.GetRankingData:
                return arenaEvent_;


// レイド
            case eReceiveMessage.IsRaid:
                if (raidMenuTimer_ != null) {
					return raidMenuTimer_.isEvent();
                }
                return false;

            // True only when the raid event exists and its effect_type equals 2.
            case eReceiveMessage.IsRaidFlash:
                if ( raidEvent_ != null && raidEvent_.effect_type == 2 )
                {
                    return true;
                }
                else{
                    return false;
                }

            case eReceiveMessage.SetRaidEvent:
                if ((INetReqHomes_getHomeData.SRaidEvent)args[0] != null)
                {
                    raidEvent_ = (INetReqHomes_getHomeData.SRaidEvent)args[0];
                }
                return null;

            case eReceiveMessage.GetRaidEvent:
                return raidEvent_;

            // Stored only once the sync request has ended and the value is not null; otherwise it
            // is dropped silently.
            case eReceiveMessage.SetRaidData:
				if(null != netSyncReq_ && netSyncReq_.isEnd() && (INetReqMypages_getSyncMypageData.SRaidRef)args[0] != null) {
					netSyncReq_._data.raidRefData = (INetReqMypages_getSyncMypageData.SRaidRef)args[0];
				}
                return null;

			case eReceiveMessage.GetRaidData:
				if (!existSyncData())
				{
					return null;
				}
				return netSyncReq_._data.raidRefData;

            case eReceiveMessage.SetRaidMenuTimer:
                if (!Utility.typeCheck(args, new Type[] {typeof(RaidMenuTimer)}))
                {
                    DebugLog.PrintError("argument error", DebugLog.Category.ALL);
                }
                else
                {
                    raidMenuTimer_ = (RaidMenuTimer)args[0];
                    return null;
                }
                break;
            case eReceiveMessage.GetRaidMenuTimer:
                return raidMenuTimer_;

			case eReceiveMessage.GetRaidBonusList:
				if (!existAsyncData())
				{
					return null;
				}
				if(null == netAsyncReq_._data.raid_bonus_data || null == netAsyncReq_._data.raid_bonus_data.bonus_data) return null;
				return netAsyncReq_._data.raid_bonus_data;

            // These three setters need sync data and an existing raidRefData, and they unbox
            // args[0] as int without checking it.
            case eReceiveMessage.SetRaidPoint:
                if (!existSyncData())
                {
                    return null;
                }
                netSyncReq_._data.raidRefData.raid_point = ((int)args[0]);
                return null;
            case eReceiveMessage.SetRaidRanking:
                if (!existSyncData())
                {
                    return null;
                }
                netSyncReq_._data.raidRefData.raid_rank = ((int)args[0]);
                return null;
            case eReceiveMessage.SetRaidDefeatNum:
                if (!existSyncData())
                {
                    return null;
                }
                netSyncReq_._data.raidRefData.defeat_num = ((int)args[0]);
                return null;

            case eReceiveMessage.SetRaidQuestData:
                if (raidEvent_ == null) return null;
                List<INetReqHomes_getHomeData.SRaidQuest> wk = null;
                if (!Utility.getParams<List<INetReqHomes_getHomeData.SRaidQuest>>(args, out wk))
                {
                    DebugLog.PrintError("argument error", DebugLog.Category.ALL);
                    return null;
                }
                raidEvent_.raid_quest_data = wk;

                return null;

			case eReceiveMessage.GetParameterName:
				return sendMessageObject(objectMyPageId_, (object)objectMyPage.eReceiveMessage.GetName, args);
			case eReceiveMessage.GetParameterLevel:
				return sendMessageObject(objectMyPageId_, (object)objectMyPage.eReceiveMessage.GetLevel, args);
			case eReceiveMessage.GetParameterExp:
				return sendMessageObject(objectMyPageId_, (object)objectMyPage.eReceiveMessage.GetExp, args);
			case eReceiveMessage.GetParameterMoney:
				return sendMessageObject(objectMyPageId_, (object)objectMyPage.eReceiveMessage.GetMoney, args);
			case eReceiveMessage.GetParameterHawk:
				return sendMessageObject(objectMyPageId_, (object)objectMyPage.eReceiveMessage.GetHawk, args);
			case eReceiveMessage.GetParameterStone:
				return sendMessageObject(objectMyPageId_, (object)objectMyPage.eReceiveMessage.GetStone, args);

			// Starts a fresh power-up request and drops the old timer. GetPubPowerUpData returns
			// the request object whether or not it has finished.
			case eReceiveMessage.StartPubPowerUpDataNet:
				m_pubPowerUpData			= new INetReqBases_powerUp(null);
				m_pubPowerUpDataValidTimer	= null;
				return null;
			case eReceiveMessage.GetPubPowerUpData:
				return m_pubPowerUpData;
			// Reads the request's data without checking that it has ended, so callers use it after
			// completion. A next_generate_time of 0 or less starts the 864000-second (ten-day)
			// fallback and allows a reset. A positive value such as 3600 starts a one-hour timer
			// that ResetPubPowerUpDataValidTimer keeps.
			case eReceiveMessage.SetPubPowerUpDataValidTimer:
				if(null != m_pubPowerUpData)
				{
					if(null == m_pubPowerUpDataValidTimer)
						m_pubPowerUpDataValidTimer = new CountDownTimer();
					if(0 >= m_pubPowerUpData._data.pigBaseData.pigBase.next_generate_time)
					{
						// 10日ほど時間設定していないと出来ないペットが出るなら変えないといけないが・・・
						m_pubPowerUpDataValidTimer.startTimer(864000);
						m_pubPowerUpDataResetFlag = true;
					}
					else
					{
						m_pubPowerUpDataValidTimer.startTimer((long)m_pubPowerUpData._data.pigBaseData.pigBase.next_generate_time);
						m_pubPowerUpDataResetFlag = false;
					}
				}
				return null;
			case eReceiveMessage.GetPubPowerUpDataValidTimer:
				return m_pubPowerUpDataValidTimer;
			case eReceiveMessage.ResetPubPowerUpDataValidTimer:
				if(m_pubPowerUpDataResetFlag)
				{
					m_pubPowerUpDataValidTimer = null;
				}
				return null;
			case eReceiveMessage.SetPresentNum:
				m_presentNum = (int)args[0];
				return null;
			case eReceiveMessage.GetPresentNum:
				return m_presentNum;

            // These quest-button queries read the sync data directly, so they need the sync
            // response.
            case eReceiveMessage.IsQuestButtonFlash:
                return netSyncReq_._data.not_clear_flag;

            case eReceiveMessage.GetQuestButtonIconType:
                return netSyncReq_._data.quest_icon_type;

            // ガチャボタンが光る処理
			case eReceiveMessage.ShortcutGachaEffect:
				return sendMessageObject(objectMyPageId_, (object)objectMyPage.eReceiveMessage.ShortcutGachaEffect, args);

			case eReceiveMessage.GetLimitedTimeLoginList:
				return netSyncReq_._data.limitedTimeLoginList;

			// The list is emptied in place, so any caller still holding it sees it empty.
			case eReceiveMessage.ClearLimitedTimeLoginList:
				if(null != netSyncReq_._data.limitedTimeLoginList)
				{
					netSyncReq_._data.limitedTimeLoginList.Clear();
				}
				return null;

			// Stores into the static comment_, so the comment is shared by every instance.
			case eReceiveMessage.SetCommentData:
				Utility.getParams<INetReqHomes_getHomeData.SComment>(args, out comment_);
				return null;

			case eReceiveMessage.GetCommentData:
				return comment_;

			case eReceiveMessage.IsEndAsync:
				return existAsyncData();

			case eReceiveMessage.SetTipsLoadEndFlag:
				if(!Utility.typeCheck(args, new Type[] { typeof(bool) }))
				{
					DebugLog.PrintError("argument error", DebugLog.Category.ALL);
				}
				else
				{
					m_tipsLoadEndFlag = (bool)args[0];
					return null;
				}
				break;

			case eReceiveMessage.IsTipsLoadEndFlag:
				return m_tipsLoadEndFlag;

			// True from the moment Idle creates the Gacha warning dialog until WarningDialogWait
			// drops it.
			case eReceiveMessage.IsNoticeDialog:
				// ブーストくんを使う時だけ入る
				if(null != m_WarningDialog){
					return true;
				}else{
					return false;
				}

			// Stores the title in the sync player data, then asks objectMyPage to redraw it and
			// returns objectMyPage's answer.
			case eReceiveMessage.SetUserTitle:
				if(!existSyncData())
				{
					return null;
				}

				if(!Utility.typeCheck(args, new Type[] { typeof(INetReqMypages_getSyncMypageData.STitleInfo) }))
				{
					DebugLog.PrintError("argument error", DebugLog.Category.ALL);
				}
				else
				{
					netSyncReq_._data.playerData.playerRef.title_data = (INetReqMypages_getSyncMypageData.STitleInfo)args[0];

					// ユーザをタイトル表示する.
					return sendMessageObject(objectMyPageId_, (object)objectMyPage.eReceiveMessage.UpdateUserTitle);
				}
				break;
			case eReceiveMessage.UserTitleOn:
				// ユーザをタイトル表示する.
				return sendMessageObject(objectMyPageId_, (object)objectMyPage.eReceiveMessage.UpdateUserTitle);
			case eReceiveMessage.UserTitleOff:
				// ユーザタイトルを非表示にする.
				return sendMessageObject(objectMyPageId_, (object)objectMyPage.eReceiveMessage.UserTitleOff);
			// Builds a new evolution helper on every call from the current lists. Both the async
			// and the sync response must be present.
			case eReceiveMessage.GetEquipmentEvolutionData:
				return new equipmentEvolutionData(	netAsyncReq_._data.equipList,
													netAsyncReq_._data.equipEvolveList,
													netAsyncReq_._data.itemList,
													netSyncReq_._data.playerData);
			case eReceiveMessage.IsEvolveEquipEnable:
				return netAsyncReq_._data.equipEvolveEnable;
			case eReceiveMessage.GetCombinationList:
				if(!existAsyncData())
				{
					return null;
				}
				return netAsyncReq_._data.combinationList;

			// For units whose voice_category is in the given set, builds an array of the lowest
			// and highest rarity per category. For example, units of rarity 3 and 5 in category 7
			// give {7: [3, 5]}. Categories without units are left out.
			case eReceiveMessage.GetPossessionVoiceCategoryMaxRank:
				if(!existAsyncData())
				{
					return null;
				}
				HashSet<uint> checkVoiceCategoryListHash;
                if(!Utility.getParams<HashSet<uint>>(args, out checkVoiceCategoryListHash))
                {
                    DebugLog.PrintError("argument error", DebugLog.Category.ALL);
                }
                else
				{
					Dictionary<uint, int[]> voiceCategoryMaxRank_ = new Dictionary<uint, int[]>();

					foreach(INetReqMypages_getAsyncMypageData.SUnit unit in netAsyncReq_._data.unitList)
					{
						if(!checkVoiceCategoryListHash.Contains(unit.unitMaster.voice_category))
						{
							continue;
						}

						int[] rank;
						if(!voiceCategoryMaxRank_.TryGetValue(unit.unitMaster.voice_category, out rank))
						{
							voiceCategoryMaxRank_[unit.unitMaster.voice_category] = new int[]{ unit.rarity, unit.rarity };
						}
						else
						{
							if(unit.rarity < rank[0])
							{
								rank[0] = unit.rarity;
							}
							if(unit.rarity > rank[1])
							{
								rank[1] = unit.rarity;
							}
						}
					}
					return voiceCategoryMaxRank_;
				}
				break;

			// Ends this screen so that release reopens my-page at the result or arena result
			// category.
			case eReceiveMessage.DebugGoResult:
				nextScreen_ = eNextScreen.DebugGoResult;
				requestDead();
				return null;
			case eReceiveMessage.DebugGoArenaResult:
				nextScreen_ = eNextScreen.DebugGoArenaResult;
				requestDead();
				return null;
			default:
				// 処理しない
				break;
			}
		}

		// Anything not answered above is offered to the open warning dialog, and its non-null
		// answer is returned. With no dialog, or a null answer, the result is null.
		if(null != m_WarningDialog){
			object ret = m_WarningDialog.messageCallback(message, args);
			if(null != ret){
				return ret;
			}
		}

		return null;
	}
}
