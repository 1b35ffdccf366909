/*
 * Holds static state that lives across screens: ids of the resident, tutorial and
 * background-download screens, reserved next screen and category numbers, return-to-title and
 * startup-notice flags, and data passed from one screen to the next. initialize resets this state,
 * but not the resident screen id or the two readiness flags. Quest and raid start or restart
 * responses are reshaped into one NetQuestData, and setDecideQuestData also stores the return key
 * in Common.GlobalWork and seeds the dia count from it. The tutorial and background-download ids
 * are cleared on read once SystemManager says their screen is gone. The battle managers are
 * reached through Game.Utility.s_gameScreen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ゲーム全体の共通管理クラス.
/// 常駐画面(フェード・通信表示・ダイアログ)、サウンド、チュートリアルフラグ、画面遷移の予約、
/// マスタテーブルの参照、画面をまたいで受け渡すデータを持つ.
/// GameManagerFade / GameManagerSound / GameManagerTutorial / GameManagerMaster / GameManagerWeb に分割.
/// </summary>
public static partial class GameManager
{
	//===========================================================
	// ■ ■ ■ 定数  ■ ■ ■

	/// <summary>
	/// メニュー画面が引っ込むまでの待ち時間(秒).
	/// </summary>
	public static readonly int DefMenuScreenOutStartTimer = 10;

	/// <summary>
	/// 遷移先の予約が無いことを示す番号.
	/// </summary>
	private const int NO_RESERVE = -1;

	//===========================================================
	// ■ ■ ■ 入れ子の型  ■ ■ ■

	/// <summary>
	/// 画面の種類(画面の切り替えは各画面の requestNextScreen で行うので種類は持たない).
	/// </summary>
	public enum eScreen
	{
		None,
	}

	/// <summary>
	/// ボタンのサブシーケンスID(InputReceiveParam.iId_ と比べる).
	/// </summary>
	public enum eSubSequenceID
	{
		/// <summary>
		/// Each value is cast from eButtonUniqueId, so a received button id can be compared with
		/// these after a cast to int.
		/// </summary>
		H1_1_9_SYSTEM		= (int)eButtonUniqueId.System,		// システムボタン
		SCREEN_ARENA_MENU	= (int)eButtonUniqueId.ArenaMenu,	// 闘技場メニュー
	}

	/// <summary>
	/// ガチャの種類(サーバーのガチャ種別と同じ番号).
	/// </summary>
	public enum eGachaType
	{
		None = 0,
		Normal,			// 1:フレンドガチャ
		Rare,			// 2:レアガチャ
		Rare10,			// 3:レア10連
		Box,			// 4:ボックスガチャ
		RareContinue,	// 5:レア連続
		Ticket,			// 6:チケット
	}

	/// <summary>
	/// スクロール位置を保存する画面の種類.
	/// </summary>
	public enum SaveScrollValueType
	{
		/// <summary>
		/// scrollKey uses these values as the high 32 bits of the key: Gacha is 0 and QuestChapter
		/// is 1.
		/// </summary>
		Gacha,
		QuestChapter,
	}

	/// <summary>
	/// ユニットのブースト(期間限定能力アップ)情報.
	/// </summary>
	public class BoostUnit
	{
		public ulong	unit_id;
		public float	boost_rate;
		/// <summary>
		/// getNowBoostUnit treats this range as including the start and excluding the end, compared
		/// against the current UNIX time.
		/// </summary>
		public long		boost_start_at;		// ブースト期間(UNIX時間)
		public long		boost_end_at;
		public long		start_at;			// 表示期間(UNIX時間)
		public long		end_at;
	}

	/// <summary>
	/// 出撃決定時に受け取ったクエスト(レイド)のデータ.
	/// 通常クエストとレイドのどちらの応答もこの形にまとめてバトルへ渡す.
	/// </summary>
	public class NetQuestData
	{
		public INetReqQuests_decideQuest.SStageData				stageData;
		public INetReqQuests_decideQuest.SParty					party;
		public List<INetReqQuests_decideQuest.CItemFormSlot>	itemForms;
		/// <summary>
		/// Start and restart conversions always overwrite this. A restart passes a null key through
		/// as empty.
		/// </summary>
		public string	return_key = string.Empty;
		/// <summary>
		/// Raid responses are cast to int before they are stored here.
		/// </summary>
		public int		stone_total;

		// レイドのみ.
		public double	boost_rate_hp_org	= 1.0;
		public double	boost_rate_atk_org	= 1.0;
		public double	boost_rate_def_org	= 1.0;
		public double	boost_rate_rec_org	= 1.0;
		public double	boost_rate_hp		= 1.0;
		public double	boost_rate_atk		= 1.0;
		public double	boost_rate_def		= 1.0;
		public double	boost_rate_rec		= 1.0;
		public uint		support_req_friend_flag;
		public uint		support_req_everyone_flag;
		public ulong	room_uid;
		public uint		revival_value;
		public uint		hp_type_support_rec_value;
		public uint		rec_type_support_rec_value;
		public uint		support_atk_max_level;
		public uint		support_def_max_level;
		public uint		support_stone_pt_max_rate;
	}

	/// <summary>
	/// 闘技場の対戦結果(バトル画面 → 結果画面).
	/// </summary>
	public class ArenaResultData
	{
		/// <summary>
		/// 結果画面に並べるユニット1体分.
		/// </summary>
		public class UnitInfo
		{
			public ulong	UnitId;
			public int		ImageNo;
			public int		Attribute;
			public bool		isDeath;
			public bool		isLeader;
			public bool		isExist;
			public int		TrimingX;
			public int		TrimingY;
			public uint		TextureUid;

			/// <summary>
			/// The inverse of isExist, for callers that test for an empty slot.
			/// </summary>
			public bool isNotExist { get { return !isExist; } }

			/// <summary>
			/// Every other field keeps its default, so UnitId, ImageNo and both trimming offsets
			/// are 0.
			/// </summary>
			public UnitInfo(bool exist)
			{
				isExist = exist;
			}

			public UnitInfo(ulong unitId, int imageNo, int attribute, bool death, bool leader, bool exist)
			{
				UnitId		= unitId;
				ImageNo		= imageNo;
				Attribute	= attribute;
				isDeath		= death;
				isLeader	= leader;
				isExist		= exist;
				// 勝利画面用の切り抜き位置.
				MessageInterfadeClass.JsonArenaTriming triming = getUnitMasterArenaTriming(unitId);
				if (triming != null) {
					TrimingX = triming.arena_image_triming_x;
					TrimingY = triming.arena_image_triming_y;
				}
			}
		}

		public bool				isWin;
		public int				PlayerExist;		// 生き残り数
		public int				PlayerHp;
		public int				PlayerDamage;		// 与えたダメージ合計
		public int				EnemyExist;
		public int				EnemyHp;
		public int				EnemyDamage;
		public List<UnitInfo>	Units;				// 自分側の後に相手側
		public string			playerDegreeTitleTxt;
		public int				playerDegreeTitleRank;
		public string			enemyDegreeTitleTxt;
		public int				enemyDegreeTitleRank;

		public ArenaResultData(bool win,
			int playerExist, int playerHp, int playerDamage,
			int enemyExist, int enemyHp, int enemyDamage,
			List<UnitInfo> playerUnits, List<UnitInfo> enemyUnits,
			string playerTitle, int playerTitleRank, string enemyTitle, int enemyTitleRank)
		{
			isWin			= win;
			PlayerExist		= playerExist;
			PlayerHp		= playerHp;
			PlayerDamage	= playerDamage;
			EnemyExist		= enemyExist;
			EnemyHp			= enemyHp;
			EnemyDamage		= enemyDamage;
			// A new list is built with all player units first, then all enemy units. A null side
			// adds nothing, so with a null player list the enemy units start at index 0.
			Units = new List<UnitInfo>();
			if (playerUnits != null) Units.AddRange(playerUnits);
			if (enemyUnits != null) Units.AddRange(enemyUnits);
			// Null titles become empty strings, so the result screen can read them without a null
			// check.
			playerDegreeTitleTxt	= playerTitle ?? string.Empty;
			playerDegreeTitleRank	= playerTitleRank;
			enemyDegreeTitleTxt		= enemyTitle ?? string.Empty;
			enemyDegreeTitleRank	= enemyTitleRank;
		}
	}

	/// <summary>
	/// 闘技場の対戦相手の情報(メニュー → 結果画面).
	/// </summary>
	public class ArenaResultDataMenu
	{
		public string EnemyName;

		public ArenaResultDataMenu(string enemyName)
		{
			// A null name is stored as an empty string.
			EnemyName = enemyName ?? string.Empty;
		}
	}

	//===========================================================
	// ■ ■ ■ メンバ変数  ■ ■ ■

	// 画面ID.
	static uint		iScreenResidentId_				= 0;
	/// <summary>
	/// 0 means no screen. The tutorial and background-download getters reset their id to 0 once the
	/// screen is no longer alive.
	/// </summary>
	static uint		iScreenTutorialId_				= 0;
	static uint		iScreenBackgroundDownloadId_	= 0;

	// 次に開く画面・カテゴリの予約.
	static int		iScreenNo_			= NO_RESERVE;
	/// <summary>
	/// Both start at NO_RESERVE and go back to it on initialize or on their clear call.
	/// </summary>
	static int		iScreenCategoryNo_	= NO_RESERVE;

	// タイトルへ戻る.
	static bool		bReturnTitle_			= false;
	/// <summary>
	/// setReturnTitleOn sets this together with bReturnTitle_. setReturnTitle alone leaves it
	/// unchanged.
	/// </summary>
	static bool		bReturnTitleSkipEnd_	= false;

	// 起動時のお知らせ表示.
	static bool		bStartupNotice_		= false;

	// 常駐画面の準備.
	static bool		bWasReadyFade_		= false;
	/// <summary>
	/// isWasReady needs both flags. initialize never clears them, so once set they stay true.
	/// </summary>
	static bool		bWasReadyLoading_	= false;

	// 画面間で受け渡すデータ.
	static eGachaType	gachaType_		= eGachaType.None;
	static uint			storyType_		= 0;
	static int			diaCount_		= 0;
	/// <summary>
	/// Set only through setDecideQuestData. A null response clears it to null.
	/// </summary>
	static NetQuestData	decideQuest_	= null;
	static INetReqKenkas_getBattleData.SResponce		decideArena_		= null;
	static ArenaResultData								arenaResult_		= null;
	static ArenaResultDataMenu							arenaResultMenu_	= null;
	static INetReqKenkas_calcKenkaResult.SResponce		arenaResultNet_		= null;
	static INetReqRaids_battleResult.SResponce			raidResultNet_		= null;
	/// <summary>
	/// Stays null until setBoostUnitData is called. getNowBoostUnit then returns null for every
	/// unit.
	/// </summary>
	static Dictionary<ulong, List<BoostUnit>>			boostUnit_			= null;
	/// <summary>
	/// Created once and only cleared by initialize, never replaced, so the instance is always
	/// non-null.
	/// </summary>
	static Dictionary<long, float>						scrollValue_		= new Dictionary<long, float>();

	// アプリ復帰時に呼ぶ処理.
	static Action	onApplicationPauseFalseFunc_ = null;

	/// <summary>
	/// 招待コード(同期データから).
	/// </summary>
	public static string inviteCode = string.Empty;

	/// <summary>
	/// FacebookのアプリID(同期データから).
	/// </summary>
	public static string facebookAppId = string.Empty;

	/// <summary>
	/// SNS投稿に付けるアプリページのURL(同期データから).
	/// </summary>
	public static string snsAppPageUrl = string.Empty;

	//===========================================================
	// ■ ■ ■ 初期化  ■ ■ ■

	/// <summary>
	/// 起動時の初期化(screenInit から).
	/// 常駐画面のIDと準備フラグは常駐画面が自分で設定するので触らない.
	/// </summary>
	public static void initialize()
	{
		// The fade, sound and tutorial resets run first. The unit master cache and Lua object
		// cleanup run after all fields are reset.
		initializeFade();
		initializeSound();
		TutorialFlagClear();

		// iScreenResidentId_ is not reset here.
		iScreenTutorialId_				= 0;
		iScreenBackgroundDownloadId_	= 0;
		iScreenNo_						= NO_RESERVE;
		iScreenCategoryNo_				= NO_RESERVE;
		bReturnTitle_					= false;
		bReturnTitleSkipEnd_			= false;
		bStartupNotice_					= false;

		gachaType_			= eGachaType.None;
		storyType_			= 0;
		diaCount_			= 0;
		decideQuest_		= null;
		decideArena_		= null;
		arenaResult_		= null;
		arenaResultMenu_	= null;
		arenaResultNet_		= null;
		raidResultNet_		= null;
		boostUnit_			= null;
		// Cleared rather than reassigned, because the field is created once at type
		// initialization.
		scrollValue_.Clear();
		onApplicationPauseFalseFunc_ = null;

		clearUnitMasterCache();
		FinalizeLuaObject();
	}

	/// <summary>
	/// 常駐画面(フェードと読み込み表示)の準備ができたか.
	/// </summary>
	public static bool isWasReady()
	{
		return bWasReadyFade_ && bWasReadyLoading_;
	}

	public static void setWasReadyFade()
	{
		bWasReadyFade_ = true;
	}

	public static void setWasReadyLoading()
	{
		bWasReadyLoading_ = true;
	}

	//===========================================================
	// ■ ■ ■ アプリの一時停止  ■ ■ ■

	/// <summary>
	/// アプリがバックグラウンドへ回る・戻るときに呼ばれる(RootMain).
	/// </summary>
	public static void onApplicationPause(bool pauseStatus)
	{
		// Going into the background (true) does nothing. Only the resume call runs the callback.
		if (pauseStatus) {
			return;
		}
		// 復帰した.
		if (onApplicationPauseFalseFunc_ != null) {
			// The callback is not cleared after it runs, so it fires on every resume until
			// onApplicationPauseFalseFuncReset is called.
			onApplicationPauseFalseFunc_();
		}
	}

	public static void onApplicationPauseFalseFuncSet(Action func)
	{
		// Only one callback is held. A new one replaces the previous one instead of adding to it.
		onApplicationPauseFalseFunc_ = func;
	}

	public static void onApplicationPauseFalseFuncReset()
	{
		onApplicationPauseFalseFunc_ = null;
	}

	//===========================================================
	// ■ ■ ■ 画面  ■ ■ ■

	public static void setScreenResidentId(uint id)
	{
		iScreenResidentId_ = id;
	}

	/// <summary>
	/// 常駐画面(フェード・ダイアログ・通信表示).
	/// </summary>
	public static screenResident getScreenResident()
	{
		// The as cast yields null when the screen found is not a screenResident.
		return SystemManager.getScreen(iScreenResidentId_) as screenResident;
	}

	public static void setScreenTutorialId(uint id)
	{
		iScreenTutorialId_ = id;
	}

	public static uint getScreenTutorialId()
	{
		// 終わった画面のIDは残さない.
		if (iScreenTutorialId_ != 0 && !SystemManager.isScreenAlive(iScreenTutorialId_)) {
			iScreenTutorialId_ = 0;
		}
		return iScreenTutorialId_;
	}

	public static screenTutorial getScreenTutorial()
	{
		// Reads through getScreenTutorialId, so an ended screen's id is never passed to getScreen.
		return SystemManager.getScreen(getScreenTutorialId()) as screenTutorial;
	}

	public static void setScreenBackgroundDownloadId(uint id)
	{
		iScreenBackgroundDownloadId_ = id;
	}

	public static uint getScreenBackgroundDownloadId()
	{
		// Same lazy clear as the tutorial id: a dead screen's id becomes 0 on read.
		if (iScreenBackgroundDownloadId_ != 0 && !SystemManager.isScreenAlive(iScreenBackgroundDownloadId_)) {
			iScreenBackgroundDownloadId_ = 0;
		}
		return iScreenBackgroundDownloadId_;
	}

	public static screenBackgroundDownload getScreenBackgroundDownload()
	{
		return SystemManager.getScreen(getScreenBackgroundDownloadId()) as screenBackgroundDownload;
	}

	//--------------------------------------------------
	// 次に開く画面(マイページのカテゴリ)の予約.
	//--------------------------------------------------
	public static void setScreenNo(int no)
	{
		// Stays set until clearScreenNo or initialize. Reading it with getScreenNo does not clear
		// it.
		iScreenNo_ = no;
	}

	public static int getScreenNo()
	{
		return iScreenNo_;
	}

	public static bool isScreenNo()
	{
		// True for any value other than -1, including 0.
		return iScreenNo_ != NO_RESERVE;
	}

	public static void clearScreenNo()
	{
		iScreenNo_ = NO_RESERVE;
	}

	//--------------------------------------------------
	// 次に開くサブ画面(カテゴリ内のページ)の予約.
	//--------------------------------------------------
	public static void setScreenCategoryNo(int no)
	{
		// Like setScreenNo, passing -1 is the same as clearing the reservation.
		iScreenCategoryNo_ = no;
	}

	public static int getScreenCategoryNo()
	{
		return iScreenCategoryNo_;
	}

	public static bool isScreenCategoryNo()
	{
		return iScreenCategoryNo_ != NO_RESERVE;
	}

	public static void clearScreenCategoryNo()
	{
		iScreenCategoryNo_ = NO_RESERVE;
	}

	//--------------------------------------------------
	// タイトルへ戻る.
	//--------------------------------------------------
	public static void setReturnTitle(bool flag)
	{
		bReturnTitle_ = flag;
	}

	public static bool getReturnTitle()
	{
		return bReturnTitle_;
	}

	/// <summary>
	/// エラーなどでタイトルへ戻す. 各画面は子オブジェクトの終了を待たずに閉じる.
	/// </summary>
	public static void setReturnTitleOn()
	{
		// Sets both flags at once. setReturnTitle(true) alone does not set the skip-end flag.
		bReturnTitle_ = true;
		bReturnTitleSkipEnd_ = true;
	}

	public static void setReturnTitleSkipEndFlag(bool flag)
	{
		bReturnTitleSkipEnd_ = flag;
	}

	public static bool getReturnTitleSkipEndFlag()
	{
		return bReturnTitleSkipEnd_;
	}

	//--------------------------------------------------
	// 起動後最初のホームでお知らせを出すか.
	//--------------------------------------------------
	public static void setStartupNotice()
	{
		// The flag stays set until clearStartupNotice or initialize.
		bStartupNotice_ = true;
	}

	public static bool getStartupNotice()
	{
		return bStartupNotice_;
	}

	public static void clearStartupNotice()
	{
		bStartupNotice_ = false;
	}

	//===========================================================
	// ■ ■ ■ 画面間で受け渡すデータ  ■ ■ ■

	public static void setGachaType(eGachaType type)
	{
		gachaType_ = type;
	}

	public static eGachaType getGachaType()
	{
		return gachaType_;
	}

	/// <summary>
	/// クエスト選択で選んだストーリーの種類.
	/// </summary>
	public static void setStoryType(uint type)
	{
		storyType_ = type;
	}

	public static uint getStoryType()
	{
		return storyType_;
	}

	/// <summary>
	/// スクロール位置の保存(画面の種類と番号ごと).
	/// </summary>
	public static void SetScrollValue(SaveScrollValueType type, uint no, float value)
	{
		// Overwrites any value already saved for the same type and number.
		scrollValue_[scrollKey(type, no)] = value;
	}

	public static float GetScrollValue(SaveScrollValueType type, uint no)
	{
		float value;
		// A position that was never saved reads as 0f.
		if (scrollValue_.TryGetValue(scrollKey(type, no), out value)) {
			return value;
		}
		return 0f;
	}

	static long scrollKey(SaveScrollValueType type, uint no)
	{
		// The uint is zero-extended, so each type and number pair gets its own key. For example,
		// QuestChapter (1) with no 5 gives (1 << 32) | 5 = 4294967301.
		return ((long)type << 32) | no;
	}

	//--------------------------------------------------
	// バトル中に使える石(ダイヤ)の数.
	//--------------------------------------------------
	public static void SetDiaCount(int count)
	{
		diaCount_ = count;
	}

	public static int GetDiaCount()
	{
		return diaCount_;
	}

	public static void DecreaseDiaCount()
	{
		// Never goes below 0. At 0 the call does nothing.
		if (diaCount_ > 0) {
			diaCount_--;
		}
	}

	//--------------------------------------------------
	// 出撃決定.
	//--------------------------------------------------
	public static void SetDecideQuest(INetReqQuests_decideQuest.SResponce data)
	{
		// The field is cleared first, so a null response leaves no earlier quest behind. The
		// return key and dia count are not touched in that case.
		decideQuest_ = null;
		if (data == null) {
			return;
		}
		NetQuestData quest = new NetQuestData();
		quest.stageData		= data.stageData;
		quest.party			= data.party;
		quest.itemForms		= data.itemForms;
		quest.return_key	= data.return_key;
		quest.stone_total	= data.stone_total;
		setDecideQuestData(quest);
	}

	public static void SetDecideQuest(INetReqRaids_startBattle.SResponce data)
	{
		decideQuest_ = null;
		if (data == null) {
			return;
		}
		NetQuestData quest = new NetQuestData();
		quest.stageData		= data.stageData;
		quest.party			= data.party;
		quest.itemForms		= data.itemForms;
		quest.return_key	= data.return_key;
		// The raid response's stone_total is cast to int before it is stored.
		quest.stone_total	= (int)data.stone_total;
		quest.boost_rate_hp_org		= data.boost_rate_hp_org;
		quest.boost_rate_atk_org	= data.boost_rate_atk_org;
		quest.boost_rate_def_org	= data.boost_rate_def_org;
		quest.boost_rate_rec_org	= data.boost_rate_rec_org;
		quest.boost_rate_hp			= data.boost_rate_hp;
		quest.boost_rate_atk		= data.boost_rate_atk;
		quest.boost_rate_def		= data.boost_rate_def;
		quest.boost_rate_rec		= data.boost_rate_rec;
		quest.support_req_friend_flag		= data.support_req_friend_flag;
		quest.support_req_everyone_flag		= data.support_req_everyone_flag;
		quest.room_uid						= data.room_uid;
		quest.revival_value					= data.revival_value;
		quest.hp_type_support_rec_value		= data.hp_type_support_rec_value;
		quest.rec_type_support_rec_value	= data.rec_type_support_rec_value;
		quest.support_atk_max_level			= data.support_atk_max_level;
		quest.support_def_max_level			= data.support_def_max_level;
		quest.support_stone_pt_max_rate		= data.support_stone_pt_max_rate;
		setDecideQuestData(quest);
	}

	/// <summary>
	/// 中断したクエストの再開(タイトルから).
	/// </summary>
	public static void SetRestartQuest(INetReqQuests_restartQuest.SResponce data, string returnKey)
	{
		// The return key comes from the parameter, not the response. Null becomes empty, and that
		// empty key is then written to GlobalWork.
		decideQuest_ = null;
		if (data == null) {
			return;
		}
		NetQuestData quest = new NetQuestData();
		quest.stageData		= data.stageData;
		quest.party			= data.party;
		quest.itemForms		= data.itemForms;
		quest.return_key	= returnKey ?? string.Empty;
		quest.stone_total	= data.stone_total;
		setDecideQuestData(quest);
	}

	public static void SetRestartQuest(INetReqRaids_restartBattle.SResponce data, string returnKey)
	{
		decideQuest_ = null;
		if (data == null) {
			return;
		}
		NetQuestData quest = new NetQuestData();
		quest.stageData		= data.stageData;
		quest.party			= data.party;
		quest.itemForms		= data.itemForms;
		quest.return_key	= returnKey ?? string.Empty;
		quest.stone_total	= (int)data.stone_total;
		quest.boost_rate_hp_org		= data.boost_rate_hp_org;
		quest.boost_rate_atk_org	= data.boost_rate_atk_org;
		quest.boost_rate_def_org	= data.boost_rate_def_org;
		quest.boost_rate_rec_org	= data.boost_rate_rec_org;
		quest.boost_rate_hp			= data.boost_rate_hp;
		quest.boost_rate_atk		= data.boost_rate_atk;
		quest.boost_rate_def		= data.boost_rate_def;
		quest.boost_rate_rec		= data.boost_rate_rec;
		quest.support_req_friend_flag		= data.support_req_friend_flag;
		quest.support_req_everyone_flag		= data.support_req_everyone_flag;
		quest.room_uid						= data.room_uid;
		quest.revival_value					= data.revival_value;
		quest.hp_type_support_rec_value		= data.hp_type_support_rec_value;
		quest.rec_type_support_rec_value	= data.rec_type_support_rec_value;
		quest.support_atk_max_level			= data.support_atk_max_level;
		quest.support_def_max_level			= data.support_def_max_level;
		quest.support_stone_pt_max_rate		= data.support_stone_pt_max_rate;
		setDecideQuestData(quest);
	}

	static void setDecideQuestData(NetQuestData quest)
	{
		// All four start and restart conversions end here, so the stored quest, GlobalWork's
		// return key and the dia count are always set together.
		decideQuest_ = quest;
		// 結果の取得と中断からの再開に使うキー.
		Common.GlobalWork.m_return_key = quest.return_key;
		// バトル中のコンティニューに使う石の数.
		SetDiaCount(quest.stone_total);
	}

	public static NetQuestData GetDecideQuest()
	{
		return decideQuest_;
	}

	public static void SetDecideArena(INetReqKenkas_getBattleData.SResponce data)
	{
		// The response is stored as given, and null is allowed.
		decideArena_ = data;
	}

	public static INetReqKenkas_getBattleData.SResponce GetDecideArena()
	{
		return decideArena_;
	}

	//--------------------------------------------------
	// 闘技場・レイドの結果.
	//--------------------------------------------------
	public static void SetArenaResultData(ArenaResultData data)
	{
		// Stored as given. Nothing here clears it apart from initialize or another set call.
		arenaResult_ = data;
	}

	public static ArenaResultData GetArenaResultData()
	{
		return arenaResult_;
	}

	public static void SetArenaResultDataMenu(ArenaResultDataMenu data)
	{
		arenaResultMenu_ = data;
	}

	public static ArenaResultDataMenu GetArenaResultDataMenu()
	{
		return arenaResultMenu_;
	}

	public static void SetArenaResultDataNet(INetReqKenkas_calcKenkaResult.SResponce data)
	{
		arenaResultNet_ = data;
	}

	public static INetReqKenkas_calcKenkaResult.SResponce GetArenaResultDataNet()
	{
		return arenaResultNet_;
	}

	public static void SetRaidResultDataNet(INetReqRaids_battleResult.SResponce data)
	{
		raidResultNet_ = data;
	}

	public static INetReqRaids_battleResult.SResponce GetRaidResultDataNet()
	{
		return raidResultNet_;
	}

	//--------------------------------------------------
	// ユニットのブースト.
	//--------------------------------------------------
	public static void setBoostUnitData(Dictionary<ulong, List<BoostUnit>> data)
	{
		// The dictionary is stored as given, and null switches boost lookups off.
		boostUnit_ = data;
	}

	/// <summary>
	/// 今ブースト期間中の情報. 無ければ null.
	/// </summary>
	public static BoostUnit getNowBoostUnit(ulong unitId)
	{
		List<BoostUnit> list;
		// A null dictionary, an unknown unit id or a null list all give null.
		if (boostUnit_ == null || !boostUnit_.TryGetValue(unitId, out list) || list == null) {
			return null;
		}
		// The timestamp is cast to long so it can be compared with the long boost fields.
		long now = (long)Game.Utility.getNowUnixTimeStamp();
		// The first entry in list order whose period contains now is returned. For a start of 100
		// and an end of 200, now 100 matches but now 200 does not.
		foreach (BoostUnit boost in list) {
			if (boost.boost_start_at <= now && now < boost.boost_end_at) {
				return boost;
			}
		}
		return null;
	}

	public static bool isNowBoostUnit(ulong unitId)
	{
		// True only while a boost period covers the current time. A display period alone does not
		// count.
		return getNowBoostUnit(unitId) != null;
	}

	//--------------------------------------------------
	// プレイヤー.
	//--------------------------------------------------
	/// <summary>
	/// 自分のプレイヤーID(マイページが持つ同期データから). 取れなければ 0.
	/// </summary>
	public static ulong getPlayerId()
	{
		// A screen id of 0 is treated as no my page screen.
		uint myPageId = SystemManager.getScreenId<screenMyPage>();
		if (myPageId == 0) {
			return 0;
		}
		INetReqMypages_getSyncMypageData.SPlayerData player =
			BaseScreen.sendMessage(myPageId, screenMyPage.eReceiveMessage.GetPlayerData) as INetReqMypages_getSyncMypageData.SPlayerData;
		// The player data comes back as an object through sendMessage. A wrong type, a null reply
		// or a missing playerRef all give 0.
		if (player == null || player.playerRef == null) {
			return 0;
		}
		return player.playerRef.player_id;
	}

	/// <summary>
	/// マイページ用の文言(mypageMessage のラベル)を引数で整形して返す.
	/// </summary>
	public static string GetMessage(mypageMessage.ELabels label, params object[] args)
	{
		// Returns an empty string when no MessageManager is available.
		MessageManager manager = SystemManager.getMessageManager();
		if (manager == null) {
			return string.Empty;
		}
		// With no arguments the message is returned unformatted. Otherwise getFormatMessage
		// applies the arguments.
		if (args == null || args.Length == 0) {
			return manager.getMessage(EResourceMessage.MYPAGE, (int)label);
		}
		return manager.getFormatMessage(EResourceMessage.MYPAGE, (int)label, args);
	}

	//===========================================================
	// ■ ■ ■ 外部  ■ ■ ■

	/// <summary>
	/// 外部ブラウザでURLを開く.
	/// </summary>
	public static void OpenURL(string url)
	{
		// Null or empty URLs are ignored, so Application.OpenURL is never called with them.
		if (string.IsNullOrEmpty(url)) {
			return;
		}
		Application.OpenURL(url);
	}

	/// <summary>
	/// バトル用マネージャの取得(バトル画面が動いている間のみ).
	/// </summary>
	public static GameCharaManager getGameCharaManager()
	{
		return getGameManager(GameManagerType.Chara) as GameCharaManager;
	}

	public static GameResourceManager getGameResourceManager()
	{
		return getGameManager(GameManagerType.Resource) as GameResourceManager;
	}

	public static GameEffectManager getGameEffectManager()
	{
		return getGameManager(GameManagerType.Effect) as GameEffectManager;
	}

	static GameManagerBase getGameManager(GameManagerType type)
	{
		// The three getters above return null while no game screen is set, or when the manager
		// found is not the requested type.
		if (Game.Utility.s_gameScreen == null) {
			return null;
		}
		return Game.Utility.s_gameScreen.GetGameManager(type);
	}
}
