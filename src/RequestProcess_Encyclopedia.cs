/*
 * Two collection requests: getUnit fetches one page of collected units, each a mypage unit record
 * extended with get_status. getFlags fetches item, equipment and unit collection flags and sends
 * nothing beyond the session fields. getFlags decodes its reply through NetJsonMapper, while
 * getUnit uses JsonMapper.
 */
using System.Collections.Generic;
using LitJson;

public class INetReqCollections_getUnit : INetBase
{
	private uint _page;
    public	SResponce		_data;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public INetReqCollections_getUnit(uint page)
		: base(RESPONSE_CALLBACK_ID.REQUEST_BASES_SALE_EQUIPMENTS, "http://api.game.example/Server/v13010/Collections/getUnit")
	{
		// The page is an unsigned number, written as given into "page".
		_page = page;
	}

    protected override void OnRequest()
	{
	    JsonWriter json = NetworkManager.CreateJsonText4SessionID();
		json.WritePropertyName("page");
		json.Write(_page);

	    json.WriteObjectEnd();
		NetworkManager.Instance.reqStartCoroitine(m_response_callback_id, m_url, json.ToString(), true);
	}

    protected override bool OnResponce(ResponseHeader header, string dataText)
	{
		if (dataText == null) 
		{
			return false;
		}
		_data = JsonMapper.ToObject<SResponce>(dataText);
		return true;
	}

	#region responce class
	/// <summary>
	/// Inherits every field of the mypage unit record, so an entry can be passed wherever an SUnit
	/// is expected.
	/// </summary>
	public class SUnit_collection : INetReqMypages_getAsyncMypageData.SUnit
	{
	    public int get_status;
	}

	public class SResponce
	{
		public List<SUnit_collection> param_list;
	}
	#endregion
}

/// <summary>
/// 図鑑フラグ情報取得
/// </summary>
public class INetReqCollections_getFlags : INetBase
{
    public SResponce _data;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public INetReqCollections_getFlags()
        : base(RESPONSE_CALLBACK_ID.REQUEST_COLLECTIONS_GET_FLAGS, "http://api.game.example/Server/v13010/Collections/getFlags")
    {
    }

    protected override void OnRequest()
    {
        // The body is just the session object opened by CreateJsonText4SessionID, closed at once
        // by WriteObjectEnd.
        JsonWriter json = NetworkManager.CreateJsonText4SessionID();

        json.WriteObjectEnd();
        NetworkManager.Instance.reqStartCoroitine(m_response_callback_id, m_url, json.ToString(), true);
    }

    protected override bool OnResponce(ResponseHeader header, string dataText)
    {
        if (dataText == null)
        {
            return false;
        }
        // As elsewhere, a null body fails and leaves _data unchanged.
        _data = NetJsonMapper.ToObject<SResponce>(dataText);
        return true;
    }

    #region responce class

    public class SResponce
    {
        public CFlags itemColFlgs;
        public CFlags equipColFlgs;
        public CStats unitColStats;        
    }
    #endregion
}
