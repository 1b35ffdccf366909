/// <summary>
/// Sends a battle recovery request with a continue count and a request_date value, and parses the
/// reply into _data. OnRequest writes continue_cnt and request_date into the session JSON object
/// and starts the coroutine. The reply returns cont, stone and request_date.
/// </summary>
public class INetReqShops_recoverBattle : INetBase
{
	public INetReqShops_recoverBattle.SResponce _data;

	private int _continue_cnt;

	private long _request_date;

	/// <summary>
	/// Returns false in place of INetBase's value, as the battle result request also does.
	/// </summary>
	public override bool isCancelEnable
	{
		get
		{
			return false;
		}
	}

	public INetReqShops_recoverBattle(int continue_cnt, long request_date) : base(RESPONSE_CALLBACK_ID.REQUEST_SHOPS_RECOVERBATTLE, "http://production.project.example/Server/v13010/Shops/recoverBattle")
	{
		this._continue_cnt = continue_cnt;
		this._request_date = request_date;
	}

	protected override void OnRequest()
	{
		LitJson.JsonWriter jsonWriter = NetworkManager.CreateJsonText4SessionID(false);

		jsonWriter.WritePropertyName("continue_cnt");
		jsonWriter.Write(this._continue_cnt);

		jsonWriter.WritePropertyName("request_date");
		jsonWriter.Write(this._request_date);

		jsonWriter.WriteObjectEnd();
		NetworkManager.Instance.reqStartCoroitine(this.m_response_callback_id, this.m_url, jsonWriter.ToString(), true);
	}

	protected override bool OnResponce(ResponseHeader header, string dataText)
	{
		if (dataText == null)
		{
			return false;
		}
		// Writes the raw reply to the Unity log before parsing.
		UnityEngine.Debug.Log(dataText);
		this._data = LitJson.JsonMapper.ToObject<INetReqShops_recoverBattle.SResponce>(dataText);
		return true;
	}

	public class SResponce
	{
		public int cont;

		public int stone;

		public long request_date;
	}
}
