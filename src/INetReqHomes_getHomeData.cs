/*
 * Requests the home screen data with a body of only session fields and maps the reply into nested
 * classes. These cover arena and raid events, rank notices, missions and titles, banners, ticker
 * text, wallpaper and a comment. Some parts reuse classes from other requests, such as login
 * bonuses, raid room lists and arena scores. SArenaEvent and SRaidEvent are in turn reused by the
 * sync mypage request.
 */
using System.Collections.Generic;
using LitJson;

//リクエストの部品
// ホーム画面のデータ(お知らせ・ログインボーナス・バナー・イベント情報)
public class INetReqHomes_getHomeData : INetBase
{
	//-----------------------------------------

	/// 闘技場イベント
	public class SArenaEvent
	{
		/// <summary>
		/// Open or closed states come as bool here, while event_start_flag below is an int, so each
		/// field must match the JSON type the server sends.
		/// </summary>
		public bool		arena_flag;				// 開催中
		public bool		arena_result_flag;		// 結果発表中
		public int		event_start_flag;
		public int		effect_type;
		public int		image_no;
		public int		bg_image_no;
		public float	battle_rate;
		public float	limited_bonus_rate;
		public int		event_start_time;		// 開始までの秒数
		public int		event_end_time;			// 終了までの秒数
		/// <summary>
		/// An absolute time, unlike event_end_time, which counts seconds from when the reply was
		/// made.
		/// </summary>
		public long		event_end_at;			// UnixTime
		public int		limited_bonus_start_time;
		public int		limited_bonus_end_time;
		public int		battle_interval;
	}

	/// レイドのクエスト
	public class SRaidQuest
	{
		/// <summary>
		/// Uses the raid room-list type, so a room shown from home has the same shape as one from
		/// the room list.
		/// </summary>
		public INetReqRaids_getRoomList.SRoomList	room_data;
		public int		quest_sort;
		public int		quest_banner_no;
		public int		rare_boss_flag;
		public long		rare_boss_start_at;		// UnixTime
		public int		rare_boss_start_time;	// 開始までの秒数
		public int		rare_boss_end_time;
		public int		boss_find_end_time;
	}

	/// レイドイベント
	public class SRaidEvent
	{
		public bool		raid_flag;				// 開催中
		public int		event_start_flag;
		public int		effect_type;
		public int		view_flag;
		public int		image_no;
		public int		bg_image_no;
		public int		room_max;
		public int		event_start_time;
		public int		event_end_time;
		public long		event_end_at;
		/// <summary>
		/// One entry per raid quest, each with its own rare-boss timing.
		/// </summary>
		public List<SRaidQuest>	raid_quest_data;
	}

	/// <summary>
	/// SArenaNotice and SRaidNotice have the same shape but stay separate types.
	/// </summary>
	public class SArenaNotice
	{
		public int		rank_notice;
	}

	public class SRaidNotice
	{
		public int		rank_notice;
	}

	/// 達成したミッション
	public class SMissionNotice
	{
		public ulong	mission_id;
		public int		mission_type;
		public ulong	reward_uid;
		public int		reward_amount;
	}

	/// 獲得した称号
	public class STitleNotice
	{
		public ulong	title_id;
		public string	title_name;
	}

	public class SBanner
	{
		public int		image_no;
		public int		access_no;
		public string	url;
		public long		publish_begin_time;
		public long		publish_end_time;
	}

	public class STerop
	{
		public string	terop;
	}

	/// 壁紙にしているユニット
	public class SWallpaper
	{
		public int		image_no;
		public int		voice_no;
	}

	/// ひとこと
	public class SComment
	{
		public string	nickname;
		public string	comment_msg;
		public bool		foot_print_flag;
		public bool		raid_sos_flag;
	}

	public class SResponce
	{
		public int		present_num;
		public int		bg_image_no;
		public int		effect_type;
		public bool		mission_flag;
		public List<SMissionNotice>	mission_list;
		public List<STitleNotice>	title_list;
		public SArenaNotice			arena_event_rank;
		public SRaidNotice			raid_rank;
		/// <summary>
		/// Both bonus fields use the login-bonus request's classes, so home and login-bonus screens
		/// read the same structures.
		/// </summary>
		public INetReqMypages_getLoginBonus.CHabitBonus		habitBonus;
		public INetReqMypages_getLoginBonus.CLimitedBonus	limitedBonus;
		public List<SBanner>		banner_list;
		public List<STerop>			terop_list;
		public SWallpaper			wallpaper;
		public SComment				comment_data;
		/// <summary>
		/// Same type as the sync mypage reply's arenaRefData.
		/// </summary>
		public INetReqKenkas_getMyScore.SArenaRef	arenaRefData;
		public SArenaEvent			arena_event_data;
		public SRaidEvent			raid_event_data;
	}

	public INetReqHomes_getHomeData.SResponce _data;

	//-----------------------------------------

	public INetReqHomes_getHomeData():
		base(
		RESPONSE_CALLBACK_ID.REQUEST_HOMES_GETHOMEDATA,
		// Homes/getHomeData					POST	ホームデータ取得
		"http://production.game-server.example/Server/v13010/Homes/getHomeData"
		)
	{
	}

	protected override void OnRequest ()
	{
		JsonWriter tmp = NetworkManager.CreateJsonText4SessionID( false );

		tmp.WriteObjectEnd();

		NetworkManager.Instance.reqStartCoroitine(
		                                          m_response_callback_id,
		                                          m_url,
		                                          tmp.ToString(),
		                                          true);
	}

	protected override bool OnResponce ( ResponseHeader header, string dataText )
	{
		// A null reply returns false and leaves _data unchanged.
		if ( dataText == null ) return false;

		_data = NetJsonMapper.ToObject<INetReqHomes_getHomeData.SResponce>( dataText );

		return	true;
	}
}
