/*
 * Requests the mypage data fetched after the page is shown and maps a large reply into nested
 * classes. These cover owned units, equipment, items, quest progress, friends, gacha and arena
 * rewards. SUnit, SEquip, SItem and CQuestKey are reused by the present and sync mypage requests.
 * SUnit also tracks two equipment slots, where a sequence ID of 0 means empty. It has a countdown
 * for limited evolution that startReciveTimer must start before isOpenedEvolveInTimer can return
 * true.
 */
using System.Collections.Generic;
using LitJson;

//リクエストの部品
// マイページ表示後に取る非同期データ(ユニット・装備・アイテム・クエスト進行・フレンド・ガチャ)
public class INetReqMypages_getAsyncMypageData : INetBase
{
	//-----------------------------------------
	// ユニット

	/// 所持ユニット(マスタの値にユニットごとの値を加えたもの)
	public class SUnit : MessageData.UnitMaster
	{
		/// <summary>
		/// Identifies this owned copy; unit_id, used by unitMaster, comes from the inherited
		/// MessageData.UnitMaster.
		/// </summary>
		public long		unit_seq_id;
		public int		lv;
		public int		exp;
		public int		lvup_exp;
		public int		lv_max_base;
		public int		limit_lv;
		public int		limit_lv_max;
		public int		evolutionLimitLv;
		public int		hp;
		public int		attack;
		public int		defense;
		public int		recover;
		public int		i_atk;
		public int		i_def;
		public int		i_rec;
		public int		skill_lv;
		public int		skill_category;
		public int		charisma_lv;
		public int		attackType;
		public int		growth_type;
		public int		unit_type;
		public int		model_no;
		public float	scale_posy;
		public int		left_weapon_no;
		public int		right_weapon_no;
		public int		ex1_weapon_no;
		public int		ex2_weapon_no;
		public int		equip_max;				// 装備できる数
		public ulong	equip_id;				// メイン装備
		/// <summary>
		/// 0 marks an empty main slot; equip_count and GetEquipSeqId both rely on that.
		/// </summary>
		public long		equip_seq_id;
		public ulong	equip_2_id;				// サブ装備
		public long		equip_2_seq_id;
		public int		sell_price;
		public int		power_up_base_price;
		public int		power_up_material_exp;
		public int		is_favorite;
		public int		is_new;
		public bool		is_pig_base;			// 工房の看板
		/// <summary>
		/// Fixed at the value received; time passing is tracked by evolveTimer_, not by changing
		/// this field.
		/// </summary>
		public int		open_evolve_sec;		// 期間限定の進化が開いている残り秒数

		/// <summary>
		/// Null until startReciveTimer runs, which makes isOpenedEvolveInTimer return false.
		/// </summary>
		private CountDownTimer evolveTimer_;

		public MessageData.UnitMaster unitMaster
		{
			// Looks the master up through GameManager on every read instead of using the inherited
			// fields.
			get { return GameManager.getUnitMaster( unit_id ); }
		}

		/// 装備している数
		public int equip_count
		{
			// Counts the nonzero sequence IDs, so main 0 and sub 42 gives 1, and both set gives 2.
			get { return ( equip_seq_id != 0 ? 1 : 0 ) + ( equip_2_seq_id != 0 ? 1 : 0 ); }
		}

		/// 装備しているものを前から数えて index 番目のシーケンスID(無ければ0)
		public long GetEquipSeqId( int index )
		{
			// With the main slot empty, the index shifts by one so index 0 reaches the sub slot.
			// With main 0 and sub 42, index 0 becomes 1 and returns 42, and index 1 becomes 2 and
			// returns 0. With both slots set, index 0 is main and 1 is sub. A negative index
			// returns 0.
			if( equip_seq_id == 0 ) index++;
			switch( index )
			{
			case 0:		return equip_seq_id;
			case 1:		return equip_2_seq_id;
			}
			return 0;
		}

		/// 装備カテゴリ(1:メイン 2:サブ)の枠に装備をセットする
		public void SetEquipIdFromCategory( int category, ulong equipment_id, long seq_id )
		{
			// Any category other than 1 or 2 falls through and changes nothing.
			switch( category )
			{
			case 1:
				equip_id = equipment_id;
				equip_seq_id = seq_id;
				break;
			case 2:
				equip_2_id = equipment_id;
				equip_2_seq_id = seq_id;
				break;
			}
		}

		/// 受信した時から期間限定進化の残り時間を数え始める
		public void startReciveTimer()
		{
			// Each call makes a new timer from the full open_evolve_sec, so calling again later
			// restarts the count from the received value.
			evolveTimer_ = new CountDownTimer();
			evolveTimer_.startTimer( open_evolve_sec );
		}

		public bool isOpenedEvolveInTimer()
		{
			// True only while the received seconds are positive, the timer has been started, and
			// it has not reached its end.
			return open_evolve_sec > 0 && evolveTimer_ != null && !evolveTimer_.isEnd;
		}
	}

	public class CUnitBoost
	{
		public ulong	unit_id;
		public float	boost_rate;
		public long		boost_start_at;
		public long		boost_end_at;
		public long		start_at;
		public long		end_at;
	}

	public class SMaterialUnit
	{
		public ulong	unit_id;
		public int		rarity;
		public ulong	get_quest_id;
	}

	public class SEvolvedUnit
	{
		public ulong	unit_id;
		public int		lv_max;
		public int		cost;
		public int		hp;
		public int		atk;
		public int		def;
		public int		rec;
		public uint		skill_id;
		public uint		leader_skill_id;
	}

	/// 進化情報
	public class SEvolveData
	{
		public ulong	unit_id;
		public int		evolve_price;
		public SEvolvedUnit			evolved_unit;
		public List<SMaterialUnit>	material_units;
	}

	//-----------------------------------------
	// 装備・アイテム

	/// 聖装を装備したユニットの見た目
	public class SSacredUnit
	{
		public ulong	model_unit_id;
		public int		left_weapon_no;
		public int		right_weapon_no;
		public int		ex1_weapon_no;
		public int		ex2_weapon_no;
	}

	public class SSacred
	{
		/// <summary>
		/// Keyed by a ulong unit ID, each entry giving that unit's look with this equipment.
		/// </summary>
		public Dictionary<ulong, SSacredUnit>	units;
		public List<int>	hp_up_params;
		public List<int>	atk_up_params;
		public List<int>	def_up_params;
		public List<int>	rec_up_params;
	}

	public class SEquip
	{
		public long		equip_seq_id;
		public ulong	equipment_id;
		public long		unit_seq_id;		// 装備しているユニット(-1:なし)
		public int		category;
		public int		icon_type;
		public int		image_no;
		public ushort	rarity;
		public int		plus;				// 強化値
		public int		sell_price;
		public int		is_new;
		public List<int>	hp_up_params;
		public List<int>	atk_up_params;
		public List<int>	def_up_params;
		public List<int>	rec_up_params;
		public int		cri_up_param;
		public int		drop_up_param;
		public int		get_order_param;
		public int		hp_recover_param;
		public int		abnormal_grant_param;
		public int		abnormal_def_param;
		public SSacred	sacred;
	}

	public class SEquipEvolve
	{
		public ulong	equipment_id;
		public int		open_evolve_sec;
	}

	/// 装備強化に必要な鷹の魂(レアリティごと、強化値順)
	public class CEquipPlusHawkSoul
	{
		public ushort		rarity;
		/// <summary>
		/// Read together with rarity: one list per rarity, one value per enhancement step.
		/// </summary>
		public List<int>	hawk_soul;
	}

	public class SItem
	{
		public ulong	item_id;
		public int		image_no;
		public int		amount;
		public int		amount_max;
		public int		sell_price;
		public int		is_new;
	}

	/// 持ち込みアイテムの1枠
	public class SItemFormSlot
	{
		public int		slot_no;
		public ulong	item_id;
		public int		image_no;
		public int		amount;
		public int		amount_max;
	}

	public class CUnit
	{
	}

	public class CUnitAbility
	{
	}

	public class CItem
	{
	}

	//-----------------------------------------
	// クエスト

	public class SQuest
	{
		public ulong	quest_id;
		public ulong	story_id;
		public ulong	conditions_id;
		public int		stamina_cost;
		public int		is_play;
		public int		clear_count;
		public int		countdown_try;
		public int		battle_cnt;
		public int		unit_image_no;
	}

	public class SStoryBonus
	{
		public uint		bonus_type;
		/// <summary>
		/// Relative seconds like these count from when the reply was made.
		/// </summary>
		public long		start_time;		// 開始までの秒数
		public long		end_time;		// 終了までの秒数
	}

	public class CQuestBonusRate
	{
		public uint		type;
		public float	stamina;
		public float	fp;
	}

	public class SStory
	{
		public ulong	story_id;
		public int		subId;
		public int		eventId;
		public int		chapter_no;
		public int		sort;
		public int		sort_open;
		public int		banner_no;
		public int		unit_image_no;
		public uint		key_rgb;
		public long		key_open_time;
		public int		quest_cnt;
		public bool		is_new;
		public bool		is_clear;
		public uint		key_type;
		public int		valid_time;
		public int		countdown_start;
		public int		countdown_end;
		public long		end_time;
		public List<SQuest>			quest_data;
		public List<SStoryBonus>	bonus_data;
	}

	public class SStoryList
	{
		public List<SStory>	list;
	}

	public class SStoryType
	{
		public uint		story_type;
		public uint		story_group;
		public uint		banner_no;
	}

	public class SQuestProgress
	{
		/// <summary>
		/// How long the quest data stays valid, in seconds.
		/// </summary>
		public int		valid_time;		// このデータの有効秒数
		public List<SStory>			quests;
		public List<SStoryList>		questsList;		// story_type 順
		public List<SStoryType>		storyTypeList;
	}

	public class SEventQuestProgress
	{
		public List<SStory>	quests;
	}

	public class CQuestKey
	{
		public uint		key_id;
		public int		amount;
		public int		valid_time;
	}

	/// レイドのボーナス
	public class SRaidBonus
	{
		public List<SStoryBonus>	bonus_data;
	}

	//-----------------------------------------
	// フレンド

	public class SSupporter
	{
		public int		seq_id;
		public string	nickname;
		public int		lv;
		public int		is_friend;
		public int		add_fp;
		public SUnit	leader_unit_data;
		/// <summary>
		/// An array here, while most collections in this reply are lists.
		/// </summary>
		public SEquip[]	equip_list;
		public INetReqMypages_getSyncMypageData.STitleInfo	title_data;
	}

	public class CFriend
	{
		public INetReqMypages_getSyncMypageData.SPlayerRef	friend;
		public long		is_favorite;
		public long		last_login_time;
	}

	public class SWaitFriend
	{
		public INetReqMypages_getSyncMypageData.SPlayerRef	player;
		public long		request_date;
		public INetReqMypages_getSyncMypageData.STitleInfo	title_data;
	}

	/// 自分が出した申請
	public class SWaitFriendApply : SWaitFriend
	{
	}

	/// 自分に来た申請
	public class SWaitFriendReceive : SWaitFriend
	{
	}

	//-----------------------------------------
	// ガチャ・闘技場

	public class CGachaRecommend
	{
		public ulong	g_uid;
		public ulong	unit_id;
	}

	public class CGachaInfo
	{
		public ulong	id;
		public ulong	g_id;
		public int		g_type;
		public uint		cost;
		public int		continue_count;
		public int		bonus_count;
		public string	msg_detail;
		public uint		resourceNo;
		public int		res_size;
		public int		res_prio;
		public long		start_at;
		public long		end_at;
		public List<CGachaRecommend>	recommendList;
	}

	public class CGachaItem
	{
		public int		gacha_ico;
		public List<CGachaInfo>	list;
	}

	public class SArenaNextReward
	{
		public ulong	uid;
		public int		attribute;
		public int		image_no;
		public int		rarity;
		public int		need_point;
	}

	//-----------------------------------------

	public class SResponce
	{
		public List<SUnit>			unitList;
		public List<CUnitBoost>		unitBoostList;
		public Dictionary<long, SEquip>	equipList;		// 装備シーケンスIDが鍵
		public List<SEquipEvolve>	equipEvolveList;
		public bool					equipEvolveEnable;
		public List<CEquipPlusHawkSoul>	equipPlusHawkSoulList;
		public List<SItem>			itemList;
		public List<SItemFormSlot>	itemFormation;
		public INetReqBases_powerUp.SBase	pigBaseData;
		public SQuestProgress		questProgress;
		public SEventQuestProgress	eventQuestProgress;
		public List<CQuestKey>		questKeyList;
		public List<CQuestBonusRate>	questBonusRateList;
		public SRaidBonus			raid_bonus_data;
		public INetReqEventScripts_setEventFlags.SEventScriptFlags	eventScriptFlags;
		public List<SSupporter>		supporterList;
		public List<CFriend>		friendList;
		public List<SWaitFriendApply>	friendApplyList;
		public List<SWaitFriendReceive>	friendReceiveList;
		public CGachaItem			gacha_info;
		public List<INetReqShops_getItemDisplayList.CShopItem>	shop_item_list;
		public SArenaNextReward		arenaNextReward;
		/// <summary>
		/// As a set, duplicate IDs in the reply collapse into one entry, and it is meant for
		/// membership tests.
		/// </summary>
		public HashSet<uint>		combinationList;
		public CStats				unitColStats;
		public CFlags				equipColFlgs;
		public CFlags				itemColFlgs;
		public string				SNSPostText;
	}

	public INetReqMypages_getAsyncMypageData.SResponce _data;

	//-----------------------------------------

	public INetReqMypages_getAsyncMypageData():
		base(
		RESPONSE_CALLBACK_ID.REQUEST_MYPAGES_GETASYNCMAYPAGEDATA,
		// Mypages/getAsyncMypageData			POST	マイページ非同期データ取得
		"http://production.game-server.example/Server/v13010/mypages/getAsyncMypageData"
		)
	{
	}

	protected override void OnRequest ()
	{
		JsonWriter tmp = NetworkManager.CreateJsonText4SessionID( false );

		// Sends only the session fields that CreateJsonText4SessionID writes.
		tmp.WriteObjectEnd();

		NetworkManager.Instance.reqStartCoroitine(
		                                          m_response_callback_id,
		                                          m_url,
		                                          tmp.ToString(),
		                                          true);
	}

	protected override bool OnResponce ( ResponseHeader header, string dataText )
	{
		// A null reply returns false and keeps the previous _data.
		if ( dataText == null ) return false;

		_data = NetJsonMapper.ToObject<INetReqMypages_getAsyncMypageData.SResponce>( dataText );

		return	true;
	}
}
