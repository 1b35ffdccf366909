/*
 * Defines one request class per raid endpoint: room lists, open rooms, support requests and flags,
 * raid home data, and read or viewed notices. Each constructor passes a callback ID and endpoint
 * to INetBase and stores any parameters. OnRequest writes them into the session JSON and hands it
 * to NetworkManager. OnResponce maps the reply into the nested SResponce held in _data, which
 * stays null until a non-null body has been parsed. The close-room list reuses SRoomList and SRank
 * from the room-list request, so changing those types changes both replies.
 */
using System.Collections.Generic;
using LitJson;

/** クエストのレイドルーム一覧を取得 */
public class INetReqRaids_getRoomList : INetBase
{
    /// <summary>
    /// Set by OnResponce and stays null if the reply body was null, so readers must check it before
    /// use.
    /// </summary>
    public SResponce _data = null;

    public INetReqRaids_getRoomList()
        : base(RESPONSE_CALLBACK_ID.REQUEST_RAID_ROOM_LIST, "https://production-event.game.example/Server/v13010/Raids/getRoomList")
    {
    }

    protected override void OnRequest()
    {
        // LitJson's WriteObjectEnd only succeeds on an open object, so the writer returned here
        // must already be inside the session object that this request closes without adding
        // fields.
        JsonWriter jw = NetworkManager.CreateJsonText4SessionID(false);
        jw.WriteObjectEnd();
        // The callback ID and URL come from the base constructor; the string is taken after the
        // object is closed, so the payload is complete JSON.
        NetworkManager.Instance.reqStartCoroitine(m_response_callback_id, m_url, jw.ToString(), true);
    }

    protected override bool OnResponce(ResponseHeader header, string dataText)
    {
        // A null body reports failure and leaves any earlier _data in place.
        if (dataText == null)
        {
            return false;
        }

        // LitJson fills public fields and settable properties by key name, so a "name" or
        // "boss_id" key goes through the property setters below.
        this._data = JsonMapper.ToObject<SResponce>(dataText);

        return true;
    }

    /// <summary>
    /// One entry of a room's top-ranker list, carried in SRoomList.rank_data.
    /// </summary>
    public class SRank
    {
        public int rank;                        // ランキング
        public ulong playerId;                  // ユーザID
        public string name_;                    // ユーザ名
        public uint player_lv;                  // レベル
        public int damage;                      // 与ダメージ
        public INetReqMypages_getAsyncMypageData.SUnit leader;        // リーダMOU
        public INetReqMypages_getAsyncMypageData.SEquip equip;        // 装備
        public INetReqMypages_getAsyncMypageData.SEquip equip_2;      // 装備(追加)

        /// <summary>
        /// The setter stores the raw text and the getter returns it run through NGUI's BBEscape, so
        /// markup in a player name is shown as text rather than applied.
        /// </summary>
        public string name { get { return NGUIText.BBEscape(name_); } set { name_ = value; } }
        /// <summary>
        /// Falls back to 0 when no equipment is set; equipment_image_no_2 does the same for the
        /// second slot.
        /// </summary>
        public int equipment_image_no { get { return this.equip == null ? 0 : this.equip.image_no; } }
        public int equipment_image_no_2 { get { return this.equip_2 == null ? 0 : this.equip_2.image_no; } }

        /** 装備してる装備を返す */
        public INetReqMypages_getAsyncMypageData.SEquip[] equip_list
        {
            // Builds a new array on every read, skipping empty slots in order. With only equip_2
            // set the result is one element holding equip_2; with neither set it is an empty
            // array.
            get
            {
                List<INetReqMypages_getAsyncMypageData.SEquip> r_value = new List<INetReqMypages_getAsyncMypageData.SEquip>();
                if (this.equip != null) r_value.Add(this.equip);
                if (this.equip_2 != null) r_value.Add(this.equip_2);
                return r_value.ToArray();
            }
        }
    }

    /// <summary>
    /// One raid room as sent by the server, used both for open rooms and in the close-room list.
    /// </summary>
    public class SRoomList
    {
        public ulong room_uid;                  // ルームのUID
        public ulong quest_id;                  // クエストのNo
        public int quest_no;                      // クエストのNo
        public ulong boss_uid;                  // 討伐対象のユーザーID

        public MessageData.UnitMaster unitMaster = null;  // ボスのマスターデータ

        public uint boss_start_lv;             // 出現レベル
        public uint boss_end_lv;               // 倒すレベル
        public ulong boss_max_hp;               // ボスのhp
        public ulong boss_hp;                   // ボスのhp (←ルーム作成中は 0と入ってくる)
        /// <summary>
        /// Setting the ID looks up and stores the unit master, and the getter reads it back from
        /// that record. boss_id, boss_name and boss_attribute all dereference unitMaster, so they
        /// need it set, either by this setter during parsing or by direct assignment.
        /// </summary>
        public ulong boss_id { get { return this.unitMaster.unit_id; } set { this.unitMaster = GameManager.getUnitMaster(value); } }
        public string boss_name { get { return this.unitMaster.name; } }
        public int boss_attribute { get { return this.unitMaster.attribute; } }
        public uint entry_num;                  // 参加人数
        public ulong limit_time;                // ルームの終わる時間 [UnixTime]
        public bool entry_flag;                 // 自分が参加しているか
        public bool own_boss_flag;              // 自分が倒したボスか
        public int stamina_cost;                // スタミナ使用量
        public int ticket_cost;                 // チケット使用量

        public int state;                       // ルームの状態 (0:出現, 1:撃沈, 2:討伐)
        public int end_state;                   // ルームの情報が無いときのルームの状態 (0: 存在しない, 1: 撃沈， 2：討伐)
        public int empty_flag;                  // 空のレイドフラグ 0: 通常 1:部屋がない 2: 鯖が返ってこない 3: 通信失敗 4: 存在してるのとは違うレイド

        public uint support_flag;               // 支援要請を受けているか

        public string player_name_;             // 討伐対象のユーザー名
        public int friend_flag;                 // フレンドか否か
        /// <summary>
        /// Same escape-on-read pattern as SRank.name: the raw value stays in player_name_.
        /// </summary>
        public string player_name { get { return NGUIText.BBEscape(player_name_); } set { player_name_ = value; } }

        public List<INetReqRaids_getRoomList.SRank> rank_data;           // 上位ランカーのデータ
    }

    /// <summary>
    /// Extra data returned with the room list; its raid quest entries use the home-data type.
    /// </summary>
    public class SUpdateData
    {
        public List<INetReqHomes_getHomeData.SRaidQuest> raid_quest_data;    // レイドクエスト関連
        public int defeat_num;                                  // 撃破本数
    }
    public class SResponce
    {
        public List<SRoomList> room_data;                       // ルーム情報
        public SUpdateData update_data;
    }
}

/** 閉じたルームのルーム一覧を取得 */
public class INetReqRaids_getCloseRoomList : INetBase
{
    /// <summary>
    /// Same lifecycle as the room-list _data: null until a non-null reply is parsed.
    /// </summary>
    public SResponce _data = null;

    public INetReqRaids_getCloseRoomList()
        : base(RESPONSE_CALLBACK_ID.REQUEST_RAID_CLOSE_ROOM_LIST, "https://production-event.game.example/Server/v13010/Raids/getCloseRoomList")
    {
    }

    protected override void OnRequest()
    {
        // Sends only the session object, with no filter parameters.
        JsonWriter jw = NetworkManager.CreateJsonText4SessionID(false);
        jw.WriteObjectEnd();
        NetworkManager.Instance.reqStartCoroitine(m_response_callback_id, m_url, jw.ToString(), true);
    }

    protected override bool OnResponce(ResponseHeader header, string dataText)
    {
        if (dataText == null)
        {
            return false;
        }

        this._data = JsonMapper.ToObject<SResponce>(dataText);

        return true;
    }

    /// <summary>
    /// Wraps close_room_data, so closed rooms are read with the same SRoomList rules, including the
    /// unitMaster requirement for boss fields.
    /// </summary>
    public class SResponce
    {
        public List<INetReqRaids_getRoomList.SRoomList> close_room_data;                     // 閉じた部屋情報
    }
}

/** ルームに対して支援要請を出す */
public class INetReqRaids_sendSupportRequest : INetBase
{
    // リクエスト用
    int _type = 0;
    /// <summary>
    /// Both request values are fixed at construction and only read when OnRequest builds the body.
    /// </summary>
    ulong _roomUid = 0;

    // レスポンス用
    public SResponce _data = null;

    public INetReqRaids_sendSupportRequest(int type, ulong roomUid)
        : base(RESPONSE_CALLBACK_ID.REQUEST_RAID_SEND_SUPPORT, "https://production-event.game.example/Server/v13010/Raids/sendSupportRequest")
    {
        this._type = type;
        this._roomUid = roomUid;
    }

    protected override void OnRequest()
    {
        JsonWriter jw = NetworkManager.CreateJsonText4SessionID(false);

        // Writes "type" then "roomUid" inside the session object before closing it; the keys are
        // the exact names the endpoint receives.
        jw.WritePropertyName("type");
        jw.Write(_type);

        jw.WritePropertyName("roomUid");
        jw.Write(_roomUid);

        jw.WriteObjectEnd();
        NetworkManager.Instance.reqStartCoroitine(m_response_callback_id, m_url, jw.ToString(), true);
    }

    protected override bool OnResponce(ResponseHeader header, string dataText)
    {
        if (dataText == null)
        {
            return false;
        }

        // The reply carries today's request count and the resulting support state.
        this._data = JsonMapper.ToObject<SResponce>(dataText);

        return true;
    }

    public class SResponce
    {
        public uint request_num;         // 今日支援要請を送った回数
        public uint support_flag;       // 受けてる支援要請 0: まだ一回も募集してない 1: 募集の中身はない 2: 募集してるし、中身がある
    }
}

/** ルームを作る */
public class INetReqRaids_createRoom : INetBase
{
    // リクエスト用
    ulong _quest_id = 0;    

    // レスポンス用
    public SResponce _data = null;

    /// <summary>
    /// The quest ID is the only input; the server chooses the room UID and boss.
    /// </summary>
    public INetReqRaids_createRoom(ulong quest_id)
        : base(RESPONSE_CALLBACK_ID.REQUEST_RAID_CREATE_ROOM, "https://production-event.game.example/Server/v13010/Raids/createRoom")
    {
        this._quest_id = quest_id;
    }

    protected override void OnRequest()
    {
        JsonWriter jw = NetworkManager.CreateJsonText4SessionID(false);

        jw.WritePropertyName("quest_id");
        // Written as an unsigned long under the key "quest_id".
        jw.Write(this._quest_id);

        jw.WriteObjectEnd();
        NetworkManager.Instance.reqStartCoroitine(m_response_callback_id, m_url, jw.ToString(), true);
    }

    protected override bool OnResponce(ResponseHeader header, string dataText)
    {
        if (dataText == null)
        {
            return false;
        }

        this._data = JsonMapper.ToObject<SResponce>(dataText);

        return true;
    }

    public class SResponce
    {
        public ulong room_uid;          // ルームのUID
        /// <summary>
        /// Private, so LitJson does not fill it directly; it is only set when the reply carries
        /// "boss_id" and the setter below looks up the master record. Reading boss_id therefore
        /// needs that key to have been present.
        /// </summary>
        private MessageData.UnitMaster unitMaster = null;           // ボスのマスターデータ
        public ulong boss_id { get { return this.unitMaster.unit_id; } set { this.unitMaster = GameManager.getUnitMaster(value); } }
    }
}

/** 支援フラグ変更を通知 */
public class INetReqRaids_setSupportFlag : INetBase
{
    /// <summary>
    /// The flag value to send, fixed at construction.
    /// </summary>
    int _flag_num = 0;

    public INetReqRaids_setSupportFlag(int flag_num)
        : base(RESPONSE_CALLBACK_ID.REQUEST_RAID_SET_SUPPORT_FLAG, "https://production.game.example/Server/v13010/Raids/setSupportFlag")
    {
        this._flag_num = flag_num;
    }

    protected override void OnRequest()
    {
        JsonWriter jw = NetworkManager.CreateJsonText4SessionID(false);

        jw.WritePropertyName("flag_num");
        jw.Write(this._flag_num);

        jw.WriteObjectEnd();
        NetworkManager.Instance.reqStartCoroitine(m_response_callback_id, m_url, jw.ToString(), true);
    }

    /// <summary>
    /// The reply body is not read, and even a null body reports success, so callers get no server
    /// data from this request.
    /// </summary>
    protected override bool OnResponce(ResponseHeader header, string dataText)
    {
        return true;
    }
}

/** 支援フラグ取得 */
public class INetReqRaids_getSupportFlag : INetBase
{
    public SResponce _data = null;

    public INetReqRaids_getSupportFlag()
        : base(RESPONSE_CALLBACK_ID.REQUEST_RAID_GET_SUPPORT_FLAG, "https://production.game.example/Server/v13010/Raids/getSupportFlag")
    {
    }

    protected override void OnRequest()
    {
        // Sends only the session object; the support state comes back in the reply.
        JsonWriter jw = NetworkManager.CreateJsonText4SessionID(false);

        jw.WriteObjectEnd();
        NetworkManager.Instance.reqStartCoroitine(m_response_callback_id, m_url, jw.ToString(), true);
    }

    protected override bool OnResponce(ResponseHeader header, string dataText)
    {
        if (dataText == null)
        {
            return false;
        }

        this._data = JsonMapper.ToObject<SResponce>(dataText);

        return true;
    }

    public class SResponce
    {
        /// <summary>
        /// Holds the parsed flag, using the same 0/1/2 meaning as support_flag in the
        /// support-request reply.
        /// </summary>
        public int support_flag;                      // 支援フラグ ( 0: まだ一つも支援要請か過去に受けたことがない  1: 支援要請は1つも無い 2: 支援要請は受けてる)
    }
}

/** レイドイベント取得 */
public class INetReqRaids_getRaidHomeData : INetBase
{
    /// <summary>
    /// Holds the raid event data once a reply has been parsed.
    /// </summary>
    public SResponce _data = null;

    public INetReqRaids_getRaidHomeData()
        : base(RESPONSE_CALLBACK_ID.REQUEST_RAID_GET_HOME_DATA, "https://production.game.example/Server/v13010/Raids/getRaidHomeData")
    {
    }

    protected override void OnRequest()
    {
        JsonWriter jw = NetworkManager.CreateJsonText4SessionID(false);

        jw.WriteObjectEnd();
        NetworkManager.Instance.reqStartCoroitine(m_response_callback_id, m_url, jw.ToString(), true);
    }

    protected override bool OnResponce(ResponseHeader header, string dataText)
    {
        if (dataText == null)
        {
            return false;
        }

        this._data = JsonMapper.ToObject<SResponce>(dataText);

        return true;
    }

    public class SResponce
    {
        /// <summary>
        /// Reuses the raid event type from the home-data request, so both replies parse the same
        /// way.
        /// </summary>
        public INetReqHomes_getHomeData.SRaidEvent raid_event_data;      // レイドイベント
    }
}

/** レイドお知らせ既読通知 */
public class INetReqRaids_setRaidNoticeFlag : INetBase
{
    /// <summary>
    /// Takes no parameters, so the request body is only the session object.
    /// </summary>
    public INetReqRaids_setRaidNoticeFlag()
        : base(RESPONSE_CALLBACK_ID.REQUEST_RAID_SET_NOTICEFLAG, "https://production.game.example/Server/v13010/Raids/setRaidNoticeFlag")
    {
    }

    protected override void OnRequest()
    {
        JsonWriter jw = NetworkManager.CreateJsonText4SessionID(false);

        jw.WriteObjectEnd();
        NetworkManager.Instance.reqStartCoroitine(m_response_callback_id, m_url, jw.ToString(), true);
    }

    protected override bool OnResponce(ResponseHeader header, string dataText)
    {
        // Returns success without reading the body, as setSupportFlag does.
        return true;
    }
}

/** レイド画面表示通知 */
public class INetReqRaids_setRaidViewFlag : INetBase
{
    /// <summary>
    /// Sends a body-less notice in the same way as setRaidNoticeFlag, but to its own callback ID
    /// and endpoint.
    /// </summary>
    public INetReqRaids_setRaidViewFlag()
        : base(RESPONSE_CALLBACK_ID.REQUEST_RAID_SET_VIEWFLAG, "https://production.game.example/Server/v13010/Raids/setRaidViewFlag")
    {
    }

    protected override void OnRequest()
    {
        JsonWriter jw = NetworkManager.CreateJsonText4SessionID(false);

        jw.WriteObjectEnd();
        NetworkManager.Instance.reqStartCoroitine(m_response_callback_id, m_url, jw.ToString(), true);
    }

    protected override bool OnResponce(ResponseHeader header, string dataText)
    {
        // The response is ignored and always counts as success.
        return true;
    }
}
