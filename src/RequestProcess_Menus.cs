/*
 * Four profile and footprint requests: getProfileData loads a user's profile and getFootPrintData
 * loads the comments left on a user's page. setFootPrintData posts a comment and deleteComment
 * removes one, and both return the refreshed comment list. Text written by players is stored raw
 * in the underscore fields and escaped with NGUIText.BBEscape each time it is read through the
 * matching property. STitle looks up its display data as soon as its id is set. Its name, rank,
 * condition text and secret flag fall back to empty or 0 when no data was found.
 */
using UnityEngine;
using System.Collections.Generic;

using LitJson;

/// <summary>
/// プロフィール取得
/// </summary>
public class INetReqMenus_getProfileData : INetBase
{
	private ulong _user_id;
	public ulong user_id;
	public INetReqMenus_getProfileData.SResponce _data;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public INetReqMenus_getProfileData (ulong user_id)
		: base(RESPONSE_CALLBACK_ID.REQUEST_PROFILE_DATA, "http://api.game.example/Server/v13010/Menus/getProfileData")
	{
		_user_id = user_id;
	}

	protected override void OnRequest ()
	{
	    JsonWriter json = NetworkManager.CreateJsonText4SessionID ();
		json.WritePropertyName ("user_id");
		// Sent as "user_id" beside the session fields.
		json.Write (_user_id);
	    json.WriteObjectEnd();
		NetworkManager.Instance.reqStartCoroitine (m_response_callback_id, m_url, json.ToString (), true);

	}

	protected override bool OnResponce (ResponseHeader header, string dataText)
	{
		if (dataText == null) {
			return false;
		}
		_data = JsonMapper.ToObject<SResponce>(dataText);
		return true;
	}

	/// <summary>
	/// Names the integer kept in STitle.state; NONE is 0, GET 1 and TIMEOVER 2.
	/// </summary>
	public enum TITLE_STATE
	{
		NONE,
		GET,
		TIMEOVER,
	}
	
	public class STitle
	{
		/// <summary>
		/// Private, so JsonMapper fills it only through the title_id property, and that property
		/// also performs the lookup.
		/// </summary>
		private ulong	_title_id;//Masterより取得
		public MessageData.DegreeTitleParamData	paramData;
		public int		state;//TITLE_STATE
		public bool		new_flag;
		public long		valid_time;//0なら表示なし
		public string	valid_date;
		public ulong	title_id
		{
			get
			{
				return _title_id;
			}
			
			// Clears paramData first so an earlier lookup never survives a new id; ids above 0 go
			// to GameManager.getDegreeTitleParamData, and 0 leaves paramData null.
			set
			{
				_title_id = value;
				paramData = null;
				if(_title_id > 0)
				{
					paramData = GameManager.getDegreeTitleParamData(title_id);
				}
			}
		}
		/// <summary>
		/// With no param data, as for title_id 0, this returns an empty string; the rank, condition
		/// text and secret flag below fall back to 0 or empty the same way.
		/// </summary>
		public string		title_name
		{
			get
			{
				if(paramData == null)
				{
					return string.Empty;
				}
				return paramData.name;
			}
		}
		public int			title_rank
		{
			get
			{
				if(paramData == null)
				{
					return 0;
				}
				return paramData.rank;
			}
		}
		public string		condition_text
		{
			get
			{
				if(paramData == null)
				{
					return string.Empty;
				}
				return paramData.condition_text;
			}
		}
		public int			secret_flag
		{
			get
			{
				if(paramData == null)
				{
					return 0;
				}
				return paramData.secret_flag;
			}
		}
	}

	/// <summary>
	/// nickname_ and comment_ hold raw text; the properties escape it on read and store it
	/// unchanged on write.
	/// </summary>
	public class SResponce
	{
	    public string nickname_;
        public string nickname {
            get {
                // Escaped on every read, so code that needs the raw text must use nickname_.
                return NGUIText.BBEscape(nickname_);
            }
            set {
                nickname_ = value;
            }
        }

		public string comment_;

        public string comment {
            get {
                return NGUIText.BBEscape(comment_);
            }
            set {
                comment_ = value;
            }
        }
		public int	player_lv;
		public bool friend_flag;
		public List<INetReqMypages_getAsyncMypageData.SUnit> unitList;
		public List<INetReqMypages_getAsyncMypageData.SEquip> equipList;
		public ulong leader_seqId;
		public ulong total_attack;
		public INetReqHomes_getHomeData.SWallpaper wallpaper;

		public INetReqHomes_getHomeData.SComment comment_data;
		public List<STitle>	titleList;
		public INetReqMypages_getSyncMypageData.STitleInfo title_data;


	}
}
public class INetReqMenus_getFootPrintData : INetBase
{
	private ulong _user_id;
	public ulong user_id;
	public INetReqMenus_getFootPrintData.SResponce _data;
	public INetReqMenus_getFootPrintData (ulong user_id)
		: base(RESPONSE_CALLBACK_ID.REQUEST_GET_FOOT_PRINT_DATA, "http://api.game.example/Server/v13010/Menus/getFootPrintData")
	{
		_user_id = user_id;
	}
	protected override void OnRequest ()
	{
		JsonWriter json = NetworkManager.CreateJsonText4SessionID ();
		json.WritePropertyName ("user_id");
		json.Write (_user_id);
	    json.WriteObjectEnd();
		NetworkManager.Instance.reqStartCoroitine (m_response_callback_id, m_url, json.ToString (), true);
		
	}
	protected override bool OnResponce (ResponseHeader header, string dataText)
	{
		if (dataText == null) {
			return false;
		}
		_data = JsonMapper.ToObject<SResponce>(dataText);
		return true;
	}
	/// <summary>
	/// One footprint comment, whose element type the set and delete replies share; nickname and
	/// comment escape on read like the profile fields.
	/// </summary>
	public class SCommentList
	{
	    public string nickname_;
        public string nickname {
            get {
                return NGUIText.BBEscape(nickname_);
            }
            set {
                nickname_ = value;
            }
        }
		public string comment_;

        public string comment {
            get {
                return NGUIText.BBEscape(comment_);
            }
            set {
                comment_ = value;
            }
        }
		/// <summary>
		/// A string, the same type deleteComment sends as comment_id.
		/// </summary>
		public string comment_id;
		public ulong player_id;
		public ulong unit_id;
		public long write_time;
		public bool delete_flag;
	}
	
	public class SResponce
	{
	    public string owner_nickname_;
        public string owner_nickname {
            get {
                return NGUIText.BBEscape(owner_nickname_);
            }
            set {
                owner_nickname_ = value;
            }
        }
		public List<SCommentList> comment_list;
	}
}
public class INetReqMenus_setFootPrintData : INetBase
{
	private ulong _owner_id;
	private string _comment;
	private	ulong		owner_id;//あしあとを残すユーザーのID
	private	string		comment;	//コメント文字列
	public INetReqMenus_setFootPrintData.SResponce _data;
	
	/// <summary>
	/// The comment text goes out exactly as given; the reply's result code reports the outcome.
	/// </summary>
	public INetReqMenus_setFootPrintData (ulong owner_id,string comment)
		: base(RESPONSE_CALLBACK_ID.REQUEST_SET_FOOT_PRINT_DATA, "http://api.game.example/Server/v13010/Menus/setFootPrintData")
	{
		_owner_id = owner_id;
		_comment = comment;
	}
	
	protected override void OnRequest ()
	{
		JsonWriter json = NetworkManager.CreateJsonText4SessionID ();
		json.WritePropertyName ("owner_id");
		json.Write (_owner_id);
		json.WritePropertyName ("comment");
		json.Write (_comment);
	    json.WriteObjectEnd();
		NetworkManager.Instance.reqStartCoroitine (m_response_callback_id, m_url, json.ToString (), true);
		
	}
	protected override bool OnResponce (ResponseHeader header, string dataText)
	{
		if (dataText == null) {
			return false;
		}
		_data = JsonMapper.ToObject<SResponce>(dataText);
		return true;
	}
	
	public enum RESULT
	{
		OK,
		NG_NG_WORD,
		NG_BLACK_LIST,
	}
	
	public class SResponce
	{
		public int result;
		/// <summary>
		/// Casts the raw int, so 1 reads as NG_NG_WORD and 2 as NG_BLACK_LIST; any value outside 0
		/// to 2 yields an unnamed RESULT.
		/// </summary>
		public RESULT eResult{
			get{
				return (RESULT)result;
			}
		}
		/// <summary>
		/// Same element type as getFootPrintData's list, so both replies have one shape.
		/// </summary>
		public List<INetReqMenus_getFootPrintData.SCommentList> comment_list;
		public INetReqHomes_getHomeData.SComment comment_data;
	}
}
public class INetReqMenus_deleteComment : INetBase
{
	private ulong _owner_id;
	private string _comment_id;
	private	ulong		owner_id;//あしあとを残すユーザーのID
	private	string		comment_id;	//コメント(あしあと)の一意キー
	public INetReqMenus_deleteComment.SResponce _data;
	
	/// <summary>
	/// Both values are sent unchanged as "owner_id" and "comment_id".
	/// </summary>
	public INetReqMenus_deleteComment (ulong owner_id,string comment_id)
		: base(RESPONSE_CALLBACK_ID.REQUEST_DELETE_COMMENT, "http://api.game.example/Server/v13010/Menus/deleteComment")
	{
		_owner_id = owner_id;
		_comment_id = comment_id;
	}
	protected override void OnRequest ()
	{
		JsonWriter json = NetworkManager.CreateJsonText4SessionID ();
		json.WritePropertyName ("owner_id");
		json.Write (_owner_id);
		json.WritePropertyName ("comment_id");
		json.Write (_comment_id);
	    json.WriteObjectEnd();
		NetworkManager.Instance.reqStartCoroitine (m_response_callback_id, m_url, json.ToString (), true);
		
	}
	protected override bool OnResponce (ResponseHeader header, string dataText)
	{
		if (dataText == null) {
			return false;
		}
		_data = JsonMapper.ToObject<SResponce>(dataText);
		return true;
	}
	
	/// <summary>
	/// result is a plain bool here, unlike the int code that setFootPrintData returns.
	/// </summary>
	public class SResponce
	{
		public bool result;
		public List<INetReqMenus_getFootPrintData.SCommentList> comment_list;
		public INetReqHomes_getHomeData.SComment comment_data;
	}
}
