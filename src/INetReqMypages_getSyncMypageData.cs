/*
 * Requests the sync mypage data: player info, server limits, party decks, arena and raid
 * standings, and limited-time login notices. The body holds only session fields, and the reply is
 * mapped into _data. SPlayerRef keeps the raw nickname and comment in public fields, and its
 * properties return escaped text. It reuses SUnit and SEquip for the leader unit. The home
 * request's event classes describe arena and raid events here too.
 */
using System.Collections.Generic;
using LitJson;

//リクエストの部品
// マイページ表示用の同期データ(プレイヤー情報・定義値・パーティ編成)
public class INetReqMypages_getSyncMypageData : INetBase
{
	/// <summary>
	/// story is 0, side 1 and event_story 2, so inserting or reordering members changes each value.
	/// </summary>
	public enum eStoryGroup
	{
		story = 0,		// メインストーリー
		side,			// サブストーリー
		event_story,	// イベントストーリー
	}

	//-----------------------------------------

	/// 称号情報
	public class STitleInfo
	{
		public ulong	title_id;
		public string	title_name;
		public int		title_rank;
	}

	/// 他プレイヤーからも見えるプレイヤー情報
	public class SPlayerRef
	{
		public ulong	player_id;
		/// <summary>
		/// The raw text is kept in nickname_. Reading nickname returns it through
		/// NGUIText.BBEscape, so NGUI markup in a player's name shows as plain text. The setter
		/// stores the value unescaped.
		/// </summary>
		public string	nickname_;
		public string nickname {
			get {
				return NGUIText.BBEscape(nickname_);
			}
			set {
				nickname_ = value;
			}
		}
		/// <summary>
		/// comment works the same way as nickname: raw in comment_, escaped on read, and stored as
		/// given on write.
		/// </summary>
		public string	comment_;
		public string comment {
			get {
				return NGUIText.BBEscape(comment_);
			}
			set {
				comment_ = value;
			}
		}
		public int		lv;
		public int		image_no;
		public int		friend_max;
		public long		last_login_time;	// UnixTime
		/// <summary>
		/// Uses the async mypage classes, so another player's leader unit and equipment have the
		/// same shape as your own.
		/// </summary>
		public INetReqMypages_getAsyncMypageData.SUnit		leader_unit_data;
		public INetReqMypages_getAsyncMypageData.SEquip[]	leader_unit_equip_list;
		public STitleInfo	title_data;
	}

	/// 自分のプレイヤー情報
	public class SPlayerData
	{
		public SPlayerRef	playerRef;
		public int		exp;
		public int		level_up_exp;			// 次のレベルまでの経験値
		public int		money;
		public int		stone_total;
		public int		fp;						// フレンドポイント
		public int		hawk_sprit;
		public int		cost;
		public int		stamina;
		public int		stamina_max;
		public int		stamina_max_time;		// スタミナ全回復までの秒数
		public int		arena_ticket;
		public int		arena_ticket_max;
		public int		arena_ticket_max_time;	// チケット全回復までの秒数
		public int		deck_no;				// 使用中のパーティ
		public int		unit_max;
		public int		equip_max;
		public int		item_max;
		public int		friend_max;
		public string	invite_code;
	}

	/// 機能の停止フラグ
	public class SModeCloseFlags
	{
		public bool		stone_close_flag;
		public bool		kenka_close_flag;
	}

	/// サーバ側の定義値
	public class SDefine : SModeCloseFlags
	{
		/// <summary>
		/// Recovery intervals in seconds, used with the full-recovery times in SPlayerData.
		/// </summary>
		public int		stamina_rec_sec;
		public int		arena_ticket_rec_sec;
		public int		player_lv_max;
		public int		player_nickname_max;
		public int		player_comment_max;
		public int		foot_print_comennt_max;
		public int		money_max;
		public int		stone_max;
		public int		hawk_soul_max;
		public int		party_deck_max;
		public int		equip_max;
		public int		purchase_unit_max;
		public int		purchase_item_slot_max;
		public int		unit_skill_lv_max;
		public int		unit_coll_max;
		public int		unit_coll_page_capa;
		public int		equip_coll_max;
		public int		item_coll_max;
		public int		tutorial_sub_party_lv;
		public string	facebook_app_id;
		public string	sns_app_page_url;
	}

	/// パーティの1枠
	public class SParty
	{
		public int		location;
		public long		unit_seq_id;
		public ulong	unit_id;
		public int		image_no;
		/// <summary>
		/// One equipment sequence ID per equipment slot of the unit placed at location.
		/// </summary>
		public long[]	equip_seq_id;
	}

	/// パーティ
	public class SPartyDeck
	{
		public int		deck_no;
		public int		leader_location;
		public List<SParty>	partyList;
	}

	/// レイドの自分の成績
	public class SRaidRef
	{
		public int		raid_point;
		public int		raid_rank;
		public int		defeat_num;
		public int		ticket_num;
	}

	/// 期間限定ログインのお知らせ
	public class SLimitedTimeLoginData
	{
		public string	dialog_title;
		public string	dialog_msg;
		public int		img_type;
		public uint		img_no;
		public int		layout_type;
		public uint		link_type;
		public string	banner_link;
		public int		voice_id;
	}

	public class SResponce
	{
		public SPlayerData	playerData;
		public SDefine		define;
		public List<SPartyDeck>	partyDeckList;
		public int			unit_total;
		public int			equip_total;
		public int			item_slot_total;
		public int			req_friend_cnt;
		public int			unit_success_flag;
		public uint			shop_ico;
		public uint			quest_icon_type;
		public bool			not_clear_flag;
		public INetReqKenkas_getMyScore.SArenaRef	arenaRefData;
		public INetReqKenkas_getMyScore.SArenaScore	arenaScoreData;
		public SRaidRef		raidRefData;
		/// <summary>
		/// Shares the home request's event classes, so arena and raid event data look the same from
		/// either reply.
		/// </summary>
		public INetReqHomes_getHomeData.SArenaEvent	arena_event_data;
		public INetReqHomes_getHomeData.SRaidEvent	raid_event_data;
		public List<SLimitedTimeLoginData>	limitedTimeLoginList;
	}

	public INetReqMypages_getSyncMypageData.SResponce _data;

	//-----------------------------------------

	public INetReqMypages_getSyncMypageData():
		base(
		RESPONSE_CALLBACK_ID.REQUEST_MYPAGES_GETSYNCMAYPAGEDATA,
		// Mypages/getSyncMypageData			POST	マイページ同期データ取得
		"http://production.game-server.example/Server/v13010/mypages/getSyncMypageData"
		)
	{
	}

	protected override void OnRequest ()
	{
		JsonWriter tmp = NetworkManager.CreateJsonText4SessionID( false );

		// Closes the session object with nothing added.
		tmp.WriteObjectEnd();

		NetworkManager.Instance.reqStartCoroitine(
		                                          m_response_callback_id,
		                                          m_url,
		                                          tmp.ToString(),
		                                          true);
	}

	protected override bool OnResponce ( ResponseHeader header, string dataText )
	{
		// A null reply returns false and leaves _data as it was.
		if ( dataText == null ) return false;

		_data = NetJsonMapper.ToObject<INetReqMypages_getSyncMypageData.SResponce>( dataText );

		return	true;
	}
}
