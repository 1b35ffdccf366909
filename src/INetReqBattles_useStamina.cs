/*
 * Sends a request_date value with the session data and stores the reply, made of request_date and
 * recvAfter, in _data. isCancelEnable is fixed at false.
 */
using LitJson;

public class INetReqBattles_useStamina : INetBase
{
	public SResponce _data = null;

	private long _request_date;

	public INetReqBattles_useStamina(long request_date) : base(RESPONSE_CALLBACK_ID.REQUEST_BATTLES_USESTAMINA, "http://game-server.example/Server/v13010/Battles/useStamina")
	{
		this._request_date = request_date;
	}


	public override bool isCancelEnable
	{
		get{
			return false;
		}
	}
	protected override void OnRequest()
	{
		JsonWriter writer = NetworkManager.CreateJsonText4SessionID(false);
		writer.WritePropertyName("request_date");
		writer.Write(this._request_date);
		writer.WriteObjectEnd();
		NetworkManager.Instance.reqStartCoroitine(this.m_response_callback_id, this.m_url, writer.ToString(), true);
	}

	/// <summary>
	/// Returns false on a null body, leaving _data untouched; any other text is mapped into
	/// SResponce.
	/// </summary>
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
		public long request_date;
		public int recvAfter;
	}
}
