/*
 * Client requests for the raid endpoints, all under serverURL + EventServerURL. Each class stores
 * its constructor arguments, writes them into the session JSON writer in OnRequest and starts the
 * request coroutine. Most OnResponce methods return false on a null body and otherwise map the
 * text into an SResponce kept in _data. startBattle's reply exposes return_key as a decimal
 * string, the form that battleResult, battleRetire and restartBattle parse back to UInt64.
 * updateRoom and getRoom share one room-state reply, and getRoomReward's reply extends
 * battleResult's. The three requests built with CreateJsonText4SessionID_UC are exactly those
 * whose replies are passed to NetworkManager.updateUc.
 */
using System.Collections.Generic;
using LitJson;
using System;

public class INetReqRaids_updateRoom : INetBase 
{
	/// <summary>
	/// Names and aliases share values, so (EntryType)1 is both NORMAL and ENTRY_NEW and
	/// (EntryType)2 is both STONE and ENTRY_RENEW. Compare numeric values rather than ToString
	/// output, which may print either name.
	/// </summary>
	public new enum EntryType
	{
		NOT		= 0,
		NORMAL	= 1,
		STONE	= 2,
		DEFAULT		= NOT,		// 入室していない
		ENTRY_NEW	= NORMAL,	// 入室
		ENTRY_RENEW	= STONE,	// 復活
	}
	
	/// <summary>
	/// The constructor default for attackType is (int)NORMAL, that is 1, so NOT (0) is sent only
	/// when a caller passes it explicitly.
	/// </summary>
	public new enum AttackType
	{
		NOT					= 0,
		NORMAL				= 1,		/// ノーマル攻撃
		SPECIAL_SKILL		= 2,		/// 必殺技（ボスが必殺技で攻撃）
	}
	
	/// <summary>
	/// Four-digit year, 24-hour clock and milliseconds with no time-zone part, so turnStartTime is
	/// printed as it stands whatever its Kind.
	/// </summary>
	private const string _dateTimeString = "yyyy-MM-ddTHH:mm:ss.fff";
	
	/// <summary>
	/// Inputs are held by reference until OnRequest runs. A null _conditionsList is replaced there
	/// with an empty list, and that list stays in the field.
	/// </summary>
	private List<SConditionList> _conditionsList;
	private List<int> _damage;
	private GameScreen.ActionHistory _actionHistory;
	private int _attackType;
	public SResponce _data;
	public INetReqRaids_updateRoom( List<int> damage, GameScreen.ActionHistory actionHistory, List<SConditionList> conditionsList = null, int attackType = (int)AttackType.NORMAL) : 
		base(RESPONSE_CALLBACK_ID.REQUEST_RAID_UPDATE_ROOM, serverURL + EventServerURL + "Raids/updateRoom")
	{
		_damage = damage; 
		_conditionsList = conditionsList;
		_actionHistory = actionHistory;
		_attackType = attackType;
	}

	//レイドはハ?限時間があるので、キャンセルは危険です
	public override bool isCancelEnable
	{
		get { return false; }
	}

	protected override void OnRequest()
	{
		JsonWriter jw = NetworkManager.CreateJsonText4SessionID_UC(false);
		
		// damage and condition are first serialized to JSON text and then written as string
		// values, so the body carries, for example, "damage":"[120,80]" rather than a nested
		// array.
		jw.WritePropertyName("damage");
		jw.Write(JsonMapper.ToJson(_damage));
		// A null list becomes an empty one, so condition is sent as the string "[]".
		if(null == _conditionsList) _conditionsList = new List<SConditionList>();
		jw.WritePropertyName("condition"); jw.Write( JsonMapper.ToJson(_conditionsList) );

		// The action history goes into its own writer so its finished text can be embedded the
		// same way. The INetReqBattles_registLog helpers write the nested condition and action
		// entries into jwA.
		JsonWriter jwA = new JsonWriter();
		jwA.WriteObjectStart();
		jwA.WritePropertyName("enemyBattleNo"); jwA.Write( _actionHistory.enemyBattleNo );
		jwA.WritePropertyName("turnNum"); jwA.Write( _actionHistory.turnNum );
		jwA.WritePropertyName("turnStartTime"); jwA.Write( _actionHistory.turnStartTime.ToString(_dateTimeString) );
		jwA.WritePropertyName("playerCondition");			INetReqBattles_registLog.write_condition(jwA, _actionHistory.playerCondition);
		jwA.WritePropertyName("enemyCondition");			INetReqBattles_registLog.write_condition(jwA, _actionHistory.enemyCondition);
		jwA.WritePropertyName("historyOnePlayer");			INetReqBattles_registLog.write_ActionHistoryOne(jwA, _actionHistory.historyOnePlayer);
		jwA.WritePropertyName("historyOneEnemy");			INetReqBattles_registLog.write_ActionHistoryOne(jwA, _actionHistory.historyOneEnemy);
		jwA.WriteObjectEnd();
		
		// The whole jwA object is sent as one string value.
		jw.WritePropertyName("action"); jw.Write( jwA.ToString() );
		jw.WritePropertyName("attackType"); jw.Write(_attackType); 
		jw.WriteObjectEnd();
		
		NetworkManager.Instance.reqStartCoroitine(m_response_callback_id, m_url, jw.ToString(), true);
	}
	
	protected override bool OnResponce(ResponseHeader header, string dataText)
	{		
		if(null == dataText) return false;
		
		_data = LitJson.JsonMapper.ToObject<SResponce>(dataText);
		
		// Runs only after _data is assigned. If the reply has no uc, the field keeps its default
		// of 0 and that value is passed on.
		NetworkManager.updateUc(_data.uc);
		
		return true;
	}
	
	/// <summary>
	/// One condition entry. It is used inside SConditionList for the request's condition field and
	/// the reply's conditionsList, and directly in SDamageLog.conditionList.
	/// </summary>
	public class SCondition
	{
		public int				type;
		public bool				status;
		public GameCharaStatus.ConditionParam param;
	}
	
	public class SConditionList
	{
		public List<SCondition> list;
	}
	public class SDamageLog
	{
		public int logId;		
		public string name_;
		/// <summary>
		/// name_ holds the text as mapped, and each read of name passes it through
		/// NGUIText.BBEscape so that markup in a player name is escaped for NGUI.
		/// </summary>
		public string name
		{
			get
			{
				return NGUIText.BBEscape( name_ );
			}
			set
			{
				name_ = value;
			}
		}
		public int rank;
		public int damage;
		public List<SCondition> conditionList;
		public int unitId;
		public bool isOwn;
		public int entryType;
		public int attackType;
		public int growthType;
		public ulong playerId;
	}
	public class SRank
	{
		public int		rank;
		public UInt64 	playerId;
		public string name_;
		/// <summary>
		/// Escapes on every read, as SDamageLog.name does, while name_ keeps the raw value.
		/// </summary>
		public string name
		{
			get
			{
				return NGUIText.BBEscape( name_ );
			}
			set
			{
				name_ = value;
			}
		}
		public int damage;
	}
	
	public class SEntrant
	{
		public UInt64	playerId;
		public int		unitId;
	}
	
 	/// <summary>
 	/// Room snapshot returned by both updateRoom and getRoom.
 	/// </summary>
 	public class SResponce
	{
		public List<int> 			hpList;
		public List<SConditionList> conditionsList;
		public int					lastLogId;
		public List<SDamageLog> 	logList;
		public int					netxSyncSec;
		public List<SRank> 			rankList;
		public int					entryNum;
		public int					remainSec;
		/// <summary>
		/// Forwarded to NetworkManager.updateUc by updateRoom only; getRoom maps this field but
		/// does not pass it on.
		/// </summary>
		public UInt32				uc;
		
		public UInt32				support_effect_atk;		/// 武器サポートボーナス攻撃
		public UInt32				support_effect_def;		/// 武器サポートボーナス防御
		public UInt32				atk_up_level;			/// 大雑把な強さの指標
		public UInt32				def_up_level;			/// 大雑把な強さの指標
		public UInt32				stone_pt_up_rate;		/// ハ?ストーンのポイントの増え方０～３）
		
		public List<SEntrant> 	entrantList;
	}
}
/// <summary>
/// Reads the same room state as updateRoom without sending damage or actions, and maps the reply
/// into INetReqRaids_updateRoom.SResponce.
/// </summary>
public class INetReqRaids_getRoom : INetBase 
{
	public INetReqRaids_updateRoom.SResponce _data;

	public INetReqRaids_getRoom() : 
		base(RESPONSE_CALLBACK_ID.REQUEST_RAID_GET_ROOM, serverURL + EventServerURL + "Raids/getSyncRoom")
	{
	}
	
	//レイドはハ?限時間があるので、キャンセルは危険です
	public override bool isCancelEnable
	{
		get { return false; }
	}
	
	protected override void OnRequest()
	{
		// Unlike the other requests here, passes true and adds no fields and no WriteObjectEnd
		// before the writer's text is sent.
		JsonWriter jw = NetworkManager.CreateJsonText4SessionID(true);
		
		NetworkManager.Instance.reqStartCoroitine(m_response_callback_id, m_url, jw.ToString(), true);
	}
	
	protected override bool OnResponce(ResponseHeader header, string dataText)
	{		
		if(null == dataText) return false;
		
		_data = LitJson.JsonMapper.ToObject<INetReqRaids_updateRoom.SResponce>(dataText);
		
		return true;
	}
}
/// <summary>
/// Final raid battle report. battleRetire has the same fields and writes the same body in the same
/// order; only the endpoint and the reply handling differ.
/// </summary>
public class INetReqRaids_battleResult : INetBase 
{
							
	private int									_damageMax;
	private int									_rushMax;
	private List<Dictionary<int, int>>			_skillCount;
	private int									_guardCount;
	private string								_returnKey;
	private List<INetReqBattles_endBattle.SUseItem>	_useItemList;	/// 使用アイテムリスト
	private List<uint>							_use_conbination_list;			/// 発動したコンビネーションリスト
	private int									_combi_skill_cnt;				/// 必殺技を使った回数

	
	public SResponce _data;
	public INetReqRaids_battleResult(int damageMax, int rushMax, List<Dictionary<int, int>> skillCount, int guardCount, string returnKey,
						List<INetReqBattles_endBattle.SUseItem> useItemList = null,List<uint> use_combination_list = null, int combi_skill_cnt = 0) : 
		base(RESPONSE_CALLBACK_ID.REQUEST_RAID_BATTLE_RESULT, serverURL + EventServerURL + "Raids/battleResult")
	{
		_damageMax = damageMax;
		_rushMax = rushMax;
		_skillCount = skillCount;
		_guardCount = guardCount;
		_returnKey = returnKey;
		_useItemList = useItemList;
		_use_conbination_list = use_combination_list;
		_combi_skill_cnt = combi_skill_cnt;
	}
	//レイドはハ?限時間があるので、キャンセルは危険です
	public override bool isCancelEnable
	{
		get { return false; }
	}
	protected override void OnRequest()
	{
		JsonWriter jw = NetworkManager.CreateJsonText4SessionID(false);

		// The key comes as decimal text, as produced by
		// INetReqRaids_startBattle.SResponce.return_key, and is sent as an unsigned number.
		// UInt64.Parse throws on null, empty, negative or non-numeric text, before anything is
		// sent.
		UInt64 returnKeyVal = UInt64.Parse(_returnKey);

		jw.WritePropertyName("returnKey"); jw.Write(returnKeyVal);

		jw.WritePropertyName("damageMax"); jw.Write(_damageMax);
		jw.WritePropertyName("rushMax"); jw.Write(_rushMax);
		// skillCount is written natively, not as a string. Each dictionary becomes one JSON object
		// with its int keys turned to strings, so a list holding {3:2, 7:1} is sent as
		// [{"3":2,"7":1}], and a null list as [].
		jw.WritePropertyName("skillCount");
		if(null == _skillCount) _skillCount = new List<Dictionary<int, int>>();
		jw.WriteArrayStart();
		foreach(Dictionary<int, int> di in _skillCount)
		{
			jw.WriteObjectStart();
			foreach(KeyValuePair<int, int> kv in di)
			{
				jw.WritePropertyName(kv.Key.ToString());
				jw.Write(kv.Value);
			}
			jw.WriteObjectEnd();
		}
		jw.WriteArrayEnd();
		jw.WritePropertyName("guardCount"); jw.Write(_guardCount);
		
		// Unlike skillCount, useItemList and use_combination_list are JSON-encoded and written as
		// string values. A null list is replaced by an empty one and sent as "[]".
		jw.WritePropertyName("useItemList");		
		
		if(null == _useItemList) _useItemList = new List<INetReqBattles_endBattle.SUseItem>();
		
		jw.Write( JsonMapper.ToJson( _useItemList ) ); 
		
		if(_use_conbination_list	== null)	_use_conbination_list		= new List<uint>();		
		jw.WritePropertyName("use_combination_list");
		jw.Write( JsonMapper.ToJson( _use_conbination_list ) ); 

		jw.WritePropertyName("combi_skill_cnt");	jw.Write( _combi_skill_cnt );
		jw.WriteObjectEnd();		
		
		NetworkManager.Instance.reqStartCoroitine(m_response_callback_id, m_url, jw.ToString(), true);
	}
	protected override bool OnResponce(ResponseHeader header, string dataText)
	{		
		if(null == dataText) return false;
		
		_data = LitJson.JsonMapper.ToObject<SResponce>(dataText);
		
		return true;
	}
	
	public class SRaidRewards
	{
		public int raid_point;
		public List<INetReqBattles_calcQuestResult.CReward> rewards;////ボスランキング宝箱用
		public int reward_type;//ランキング宝箱=0
	}
	public class SRank
	{
		public int rank;			//ランキング順位
		/// <summary>
		/// The setter escapes, so name_ already holds escaped text and the getter returns it
		/// unchanged. This is the reverse of updateRoom.SRank, which escapes on read.
		/// </summary>
		private string name_;
		public string name		//ユーザ名
		{
			get{ return name_; }
			set{ name_ = NGUIText.BBEscape(value); }
		}
		public int lv;			//プレイヤーレベル
		public int damage;		//ダメージ
		public UInt64 playerId;	//プレイヤーID
		public int unitId;		//ユニットID
		public int unitLv;		//ユニットLv
		public int stoneNum; 	//ハ?ストーンエリア名
		
		/// <summary>
		///  称号情報
		/// </summary>
		public INetReqMypages_getSyncMypageData.STitleInfo title_data;
	}
	
	public class SBoss
	{
		public UInt64 unit_id;
		public int clear_sec;
		public int entry_num;
		public int total_damage;
		public int lv;
		/// <summary>
		/// Looked up from unit_id through GameManager on every read. With no setter, it cannot be
		/// filled from the reply; image_no works the same way.
		/// </summary>
		public string name
		{
			get {return GameManager.getUnitMasterName(unit_id);}
		}
		
		public int image_no
		{
			get{return GameManager.getUnitMasterImageNo(unit_id);}
		}
	}
	
	/// <summary>
	/// Used by battleResult directly and, through inheritance, by getRoomReward's reply.
	/// </summary>
	public class SResponce
	{
		public int old_raid_point;		//元々持っていたレイドポイント
		public int raid_point;			//レイド終了時のレイドポイント
		public int rank;				//最終ランキング順位
		public List<SRaidRewards> rewardList;
		public int mvp_point;			///MVP
		public int semi_mvp_point;		///準MVP
		public int damage_point;		///簡易ポイント
		public int entry_point;			///参加ポイント
		public int find_point;			///発見ポイント 必殺技で喰らった
		
		public List<SRank> rankList;
		
		public SBoss boss;
		
		public int exp;
	}
}

/// <summary>
/// Sends the same body as battleResult to Raids/battleRetire. The class has no _data field, so no
/// reply content is kept.
/// </summary>
public class INetReqRaids_battleRetire : INetBase 
{
							
	private int									_damageMax;
	private int									_rushMax;
	private List<Dictionary<int, int>>			_skillCount;
	private int									_guardCount;
	private string								_returnKey;
	private List<INetReqBattles_endBattle.SUseItem>	_useItemList;	/// 使用アイテムリスト
	private List<uint>							_use_conbination_list;			/// 発動したコンビネーションリスト
	private int									_combi_skill_cnt;				/// 必殺技を使った回数
	
	public INetReqRaids_battleRetire(int damageMax, int rushMax, List<Dictionary<int, int>> skillCount, int guardCount, string returnKey,
						List<INetReqBattles_endBattle.SUseItem> useItemList = null,List<uint> use_combination_list = null, int combi_skill_cnt = 0) : 
		base(RESPONSE_CALLBACK_ID.REQUEST_RAID_BATTLE_RETIRE, serverURL + EventServerURL + "Raids/battleRetire")
	{
		_damageMax = damageMax;
		_rushMax = rushMax;
		_skillCount = skillCount;
		_guardCount = guardCount;
		_returnKey = returnKey;
		_useItemList = useItemList;
		_use_conbination_list = use_combination_list;
		_combi_skill_cnt = combi_skill_cnt;
	}
	//レイドはハ?限時間があるので、キャンセルは危険です
	public override bool isCancelEnable
	{
		get { return false; }
	}
	protected override void OnRequest()
	{
		JsonWriter jw = NetworkManager.CreateJsonText4SessionID(false);

		// As in battleResult, an invalid key throws here before any field is written.
		UInt64 returnKeyVal = UInt64.Parse(_returnKey);

		jw.WritePropertyName("returnKey"); jw.Write(returnKeyVal);

		jw.WritePropertyName("damageMax"); jw.Write(_damageMax);
		jw.WritePropertyName("rushMax"); jw.Write(_rushMax);
		jw.WritePropertyName("skillCount");
		if(null == _skillCount) _skillCount = new List<Dictionary<int, int>>();
		jw.WriteArrayStart();
		foreach(Dictionary<int, int> di in _skillCount)
		{
			jw.WriteObjectStart();
			foreach(KeyValuePair<int, int> kv in di)
			{
				jw.WritePropertyName(kv.Key.ToString());
				jw.Write(kv.Value);
			}
			jw.WriteObjectEnd();
		}
		jw.WriteArrayEnd();
		jw.WritePropertyName("guardCount"); jw.Write(_guardCount);
		
		jw.WritePropertyName("useItemList");		
		
		if(null == _useItemList) _useItemList = new List<INetReqBattles_endBattle.SUseItem>();
		
		jw.Write( JsonMapper.ToJson( _useItemList ) ); 
		
		if(_use_conbination_list	== null)	_use_conbination_list		= new List<uint>();		
		jw.WritePropertyName("use_combination_list");
		jw.Write( JsonMapper.ToJson( _use_conbination_list ) ); 

		jw.WritePropertyName("combi_skill_cnt");	jw.Write( _combi_skill_cnt ); 

		jw.WriteObjectEnd();		
		
		NetworkManager.Instance.reqStartCoroitine(m_response_callback_id, m_url, jw.ToString(), true);
	}
	protected override bool OnResponce(ResponseHeader header, string dataText)
	{		
		if(null == dataText) return false;
		
		// Any non-null body counts as success; its content is not read.
		return true;
	}
}

/// <summary>
/// Fetches rewards for one room by its UID. The reply has every field of battleResult's reply plus
/// defeat_num, raid_rank and raid_quest_data.
/// </summary>
public class INetReqRaids_getRoomReward : INetBase 
{
	
	public SResponce _data;
	
	private UInt64 _roomUid;
	public INetReqRaids_getRoomReward(UInt64 roomUid) : 
		base(RESPONSE_CALLBACK_ID.REQUEST_RAID_GET_ROOM_REWARD, serverURL + EventServerURL + "Raids/getRoomReward")
	{
		_roomUid = roomUid;
	}
		//レイドはハ?限時間があるので、キャンセルは危険です
	public override bool isCancelEnable
	{
		get { return false; }
	}
	protected override void OnRequest()
	{
		JsonWriter jw = NetworkManager.CreateJsonText4SessionID(false);
		
		jw.WritePropertyName("roomUid"); jw.Write(_roomUid);
		jw.WriteObjectEnd();
		
		NetworkManager.Instance.reqStartCoroitine(m_response_callback_id, m_url, jw.ToString(), true);
	}
	protected override bool OnResponce(ResponseHeader header, string dataText)
	{		
		if(null == dataText) return false;
		
		_data = LitJson.JsonMapper.ToObject<SResponce>(dataText);
		
		return true;
	}
	/// <summary>
	/// Through inheritance, code that takes INetReqRaids_battleResult.SResponce also accepts this
	/// reply.
	/// </summary>
	public class SResponce : INetReqRaids_battleResult.SResponce
	{
		public int defeat_num;
		public int raid_rank;
		public List<INetReqHomes_getHomeData.SRaidQuest> raid_quest_data; 
	}
}

/// <summary>
/// Sends the same room UID body as getRoomReward to a different endpoint. The reply reuses
/// battleResult's SRank and SBoss, so the escaping name setter and the looked-up boss name apply
/// here too.
/// </summary>
public class INetReqRaids_getRoomRanking : INetBase 
{
	
	public SResponce _data;
	
		private UInt64 _roomUid;
	public INetReqRaids_getRoomRanking(UInt64 roomUid) : 
		base(RESPONSE_CALLBACK_ID.REQUEST_RAID_GET_ROOM_RANKING, serverURL + EventServerURL + "Raids/getRoomRanking")
	{
		_roomUid = roomUid;
	}
		//レイドはハ?限時間があるので、キャンセルは危険です
	public override bool isCancelEnable
	{
		get { return false; }
	}
	protected override void OnRequest()
	{
		JsonWriter jw = NetworkManager.CreateJsonText4SessionID(false);
		
		jw.WritePropertyName("roomUid"); jw.Write(_roomUid);
		jw.WriteObjectEnd();
		
		NetworkManager.Instance.reqStartCoroitine(m_response_callback_id, m_url, jw.ToString(), true);
	}
	protected override bool OnResponce(ResponseHeader header, string dataText)
	{		
		if(null == dataText) return false;
		
		_data = LitJson.JsonMapper.ToObject<SResponce>(dataText);
		
		return true;
	}
	
	public class SResponce 
	{
		public int rank;
		public List<INetReqRaids_battleResult.SRank> rankList;
		public INetReqRaids_battleResult.SBoss boss;
	}
}

public class INetReqRaids_startBattle : INetBase 
{
	/// <summary>
	/// Backed by uint, with explicit UNKNOWN = 100, which leaves 3 to 99 unnamed.
	/// </summary>
	public enum ERoomState : uint
	{
		OK,
		TIME_ID_OVER,
		BOSS_ID_DEAD,

		UNKNOWN=100,
	}
	public SResponce _data;
	
	private UInt64 _roomId;
	private UInt32 _ticketNum;
	private int	   _supporterSeqId;
	private int	   _deckNo;
	private List<INetReqMypages_getSyncMypageData.SPartyDeck> _partyDeckList;	/// パーティデッキ情報
	private List<INetReqMypages_getAsyncMypageData.SItemFormSlot> _itemFormation; //アイテムフォーメーション情報	
	
	/// <summary>
	/// Only room_id and ticket_num have no defaults; the others default to 0 or null, and OnRequest
	/// sends null lists as empty ones.
	/// </summary>
	public INetReqRaids_startBattle(UInt64 room_id, UInt32 ticket_num, int supporter_seq_id = 0, int deck_no = 0, List<INetReqMypages_getSyncMypageData.SPartyDeck> partyDeckList = null, List<INetReqMypages_getAsyncMypageData.SItemFormSlot> itemFormation = null) : 
		base(RESPONSE_CALLBACK_ID.REQUEST_QUESTS_DECIDEQUEST, serverURL + EventServerURL + "Raids/startBattle")
	{
		_roomId = room_id;
		_ticketNum = ticket_num;
		_supporterSeqId = supporter_seq_id;
		_deckNo = deck_no;
		_partyDeckList = partyDeckList;
		_itemFormation = itemFormation;
	}
	
	protected override void OnRequest()
	{
		JsonWriter jw = NetworkManager.CreateJsonText4SessionID(false);
		
		jw.WritePropertyName("room_id"); jw.Write(_roomId);
		// Widened to Int64 so the signed 64-bit Write overload is used; every UInt32 value fits
		// unchanged.
		jw.WritePropertyName("ticket_num"); jw.Write((Int64)_ticketNum);
		jw.WritePropertyName("supporter_seq_id"); jw.Write(_supporterSeqId);
		jw.WritePropertyName("deck_no"); jw.Write(_deckNo);
		// partyDeckList and itemFormation are JSON-encoded and sent as string values. Null becomes
		// "[]", and the empty list is kept in the field.
		if(_partyDeckList == null) _partyDeckList = new List<INetReqMypages_getSyncMypageData.SPartyDeck>();
			jw.WritePropertyName("partyDeckList"); 
			jw.Write( JsonMapper.ToJson( _partyDeckList ) );	/// パーティデッキ情報
		if(_itemFormation == null) _itemFormation = new List<INetReqMypages_getAsyncMypageData.SItemFormSlot>();	
			jw.WritePropertyName("itemFormation"); 
				jw.Write( JsonMapper.ToJson(_itemFormation ) );  //アイテムフォーメーション
		
		jw.WriteObjectEnd();
		
		NetworkManager.Instance.reqStartCoroitine(m_response_callback_id, m_url, jw.ToString(), true);
	}
	protected override bool OnResponce(ResponseHeader header, string dataText)
	{		
		if(null == dataText) return false;

		_data = LitJson.JsonMapper.ToObject<SResponce>(dataText);

		return true;
	}
	/// <summary>
	/// Each boost rate comes in two forms, _org and plain, for hp, atk, def and rec.
	/// restartBattle's reply repeats all eight, and continueBattle's reply carries only the four
	/// plain ones.
	/// </summary>
	public class SResponce
	{
		public ERoomState room_state;
		
		public INetReqQuests_decideQuest.SStageData stageData;
		public INetReqQuests_decideQuest.SParty party;
			public List<INetReqQuests_decideQuest.CItemFormSlot> itemForms;
		public UInt64 return_key_val;
		
		public UInt32 stone_total;
		public double boost_rate_hp_org;
		public double boost_rate_atk_org;
		public double boost_rate_def_org;
		public double boost_rate_rec_org;
		public double boost_rate_hp;
		public double boost_rate_atk;
		public double boost_rate_def;
		public double boost_rate_rec;
		
		// サポートフレンド申請送信済みかどうか
		public UInt32 support_req_friend_flag;
		/// サポート全員募集か
		public UInt32 support_req_everyone_flag;
		
		
		/// 新規追加
		public UInt64 room_uid;			/// ルームUID
		/// 蘇生時のＨＰ回復値
		public UInt32 revival_value;		/// 蘇生時のＨＰ回復値
		/// ＨＰ回復武器サポートボーナス(＋◯％回復の数値)
		public UInt32 hp_type_support_rec_value;		/// ＨＰ回復武器サポートボーナス(＋◯％回復の数値)
		/// 回復武器サポートボーナス(＋◯％回復の数値)	
		public UInt32 rec_type_support_rec_value;		/// 回復武器サポートボーナス(＋◯％回復の数値)	
		
		public UInt32 support_atk_max_level;			/// ボス討伐フレンドの参戦（攻撃）レベルの上限値
		public UInt32 support_def_max_level;			/// ボス討伐フレンドの参戦（防御）レベルの上限値
		public UInt32 support_stone_pt_max_rate;		/// ボス討伐フレンドの参戦ボーナスポイント上下値上限値
		/// <summary>
		/// Decimal text of return_key_val, so 9876543210 gives "9876543210". This is the form
		/// battleResult, battleRetire and restartBattle pass to UInt64.Parse, so the full 64-bit
		/// value survives the round trip.
		/// </summary>
		public string return_key
		{
			get { return return_key_val.ToString(); }
		}
	}
}


/// <summary>
/// Sends request_date, and the reply carries its own request_date next to ticket and stamina counts
/// and their recovery fields.
/// </summary>
public class INetReqRaids_consumeCost : INetBase 
{
	public SResponce _data;
	private Int64 _request_date;
	
	public INetReqRaids_consumeCost( Int64 request_date) : 
		base(RESPONSE_CALLBACK_ID.REQUEST_RAID_CONSUME_COST, serverURL + EventServerURL + "Raids/consumeCost")
	{
		_request_date = request_date;
	}
	
	//レイドはハ?限時間があるので、キャンセルは危険です
	public override bool isCancelEnable
	{
		get { return false; }
	}
	
	protected override void OnRequest()
	{
		// Built with the _UC writer; OnResponce forwards the reply's uc to
		// NetworkManager.updateUc, as updateRoom and continueBattle do.
		JsonWriter jw = NetworkManager.CreateJsonText4SessionID_UC(false);
		
		jw.WritePropertyName("request_date"); jw.Write(_request_date);
		
		jw.WriteObjectEnd();
		
		NetworkManager.Instance.reqStartCoroitine(m_response_callback_id, m_url, jw.ToString(), true);
	}
	protected override bool OnResponce(ResponseHeader header, string dataText)
	{		
		if(null == dataText) return false;
		
		_data = LitJson.JsonMapper.ToObject<SResponce>(dataText);
		
		NetworkManager.updateUc(_data.uc);
		
		return true;
	}
	
	public class SResponce
	{
		public Int64 request_date;
		public UInt32 ticket_num;
		public UInt32 recovery_ticket_num;
		public int ticket_rec_after;
		public UInt32 stamina;
		public int stamina_rec_after;
		public UInt32 is_force_req_dialog;
		public UInt32 uc;
	}
}

/// <summary>
/// Resumes a battle from its return key. Unlike most raid requests here, it does not override
/// isCancelEnable, so INetBase's value applies.
/// </summary>
public class INetReqRaids_restartBattle : INetBase 
{
	public SResponce _data;
	private string _return_key;

	public INetReqRaids_restartBattle(string return_key) : 
		base(RESPONSE_CALLBACK_ID.REQUEST_RAID_RESTART_BATTLE, serverURL + EventServerURL + "Raids/restartBattle")
	{
		_return_key = return_key;
	}
	
	protected override void OnRequest()
	{
		JsonWriter jw = NetworkManager.CreateJsonText4SessionID(false);
		
		// Parsed from the same decimal-string key as in battleResult, but sent under the name
		// return_key rather than returnKey.
		UInt64 returnKeyVal = UInt64.Parse(_return_key);

		jw.WritePropertyName("return_key"); jw.Write(returnKeyVal);
		
		jw.WriteObjectEnd();
		
		NetworkManager.Instance.reqStartCoroitine(m_response_callback_id, m_url, jw.ToString(), true);
	}
	protected override bool OnResponce(ResponseHeader header, string dataText)
	{		
		if(null == dataText) return false;
		
		_data = LitJson.JsonMapper.ToObject<SResponce>(dataText);
		
		return true;
	}
	
	public class SResponce
	{
		/// <summary>
		/// Mirrors startBattle's reply, with is_restart added and without return_key_val.
		/// </summary>
		public bool is_restart;
		public INetReqRaids_startBattle.ERoomState	room_state;
		
		public double boost_rate_hp_org;
		public double boost_rate_atk_org;
		public double boost_rate_def_org;
		public double boost_rate_rec_org;
		public double boost_rate_hp;
		public double boost_rate_atk;
		public double boost_rate_def;
		public double boost_rate_rec;
		
		// サポートフレンド申請送信済みかどうか
		public UInt32 support_req_friend_flag;
		/// サポート全員募集か
		public UInt32 support_req_everyone_flag;
		
		
		public INetReqQuests_decideQuest.SStageData stageData;
		public INetReqQuests_decideQuest.SParty party;
			public List<INetReqQuests_decideQuest.CItemFormSlot> itemForms;
		
		public UInt32 stone_total;
		
		/// 新規追加
		public UInt64 room_uid;			/// ルームUID
		/// 蘇生時のＨＰ回復値
		public UInt32 revival_value;		/// 蘇生時のＨＰ回復値
		/// ＨＰ回復武器サポートボーナス(＋◯％回復の数値)
		public UInt32 hp_type_support_rec_value;		/// ＨＰ回復武器サポートボーナス(＋◯％回復の数値)
		/// 回復武器サポートボーナス(＋◯％回復の数値)	
		public UInt32 rec_type_support_rec_value;		/// 回復武器サポートボーナス(＋◯％回復の数値)	
		
		public UInt32 support_atk_max_level;			/// ボス討伐フレンドの参戦（攻撃）レベルの上限値
		public UInt32 support_def_max_level;			/// ボス討伐フレンドの参戦（防御）レベルの上限値
		public UInt32 support_stone_pt_max_rate;		/// ボス討伐フレンドの参戦ボーナスポイント上下値上限値
	}
}
/// <summary>
/// Sends the continue count and a request date. The reply brings back continue_cnt, stone_total,
/// request_date and the four plain boost rates, and its uc goes to NetworkManager.updateUc.
/// </summary>
public class INetReqRaids_continueBattle : INetBase 
{
	public SResponce _data;
	private int _continue_cnt;
	private Int64 _request_date;

	public INetReqRaids_continueBattle(int continue_cnt, Int64 request_date) : 
		base(RESPONSE_CALLBACK_ID.REQUEST_RAID_CONTINUE_BATTLE, serverURL + EventServerURL + "Raids/continueBattle")
	{
		_continue_cnt = continue_cnt;
		_request_date = request_date;
	}
	
		//レイドはハ?限時間があるので、キャンセルは危険です
	public override bool isCancelEnable
	{
		get { return false; }
	}
	protected override void OnRequest()
	{
		JsonWriter jw = NetworkManager.CreateJsonText4SessionID_UC(false);

		jw.WritePropertyName("continue_cnt"); jw.Write(_continue_cnt);
		jw.WritePropertyName("request_date"); jw.Write(_request_date);
		
		jw.WriteObjectEnd();
		
		NetworkManager.Instance.reqStartCoroitine(m_response_callback_id, m_url, jw.ToString(), true);
	}
	protected override bool OnResponce(ResponseHeader header, string dataText)
	{		
		if(null == dataText) return false;
		
		_data = LitJson.JsonMapper.ToObject<SResponce>(dataText);
		
		// As in consumeCost, a reply without uc passes the default 0.
		NetworkManager.updateUc(_data.uc);
		
		return true;
	}
	
	public class SResponce
	{
		public int continue_cnt;
		public int stone_total;
		public Int64 request_date;
		public double boost_rate_hp;
		public double boost_rate_atk;
		public double boost_rate_def;
		public double boost_rate_rec;
		public UInt32 uc;
	}
}
