/// <summary>
/// Sends a score request that carries only what the session writer adds, and deserializes the reply
/// into _data, whose SResponce maps only a _dummy field. OnRequest closes the JSON object and
/// starts the coroutine, and OnResponce returns false on a null body.
/// </summary>
public class INetReqKenkas_getMyScore : INetBase
{
	public INetReqKenkas_getMyScore.SResponce _data;

	public INetReqKenkas_getMyScore() : base(RESPONSE_CALLBACK_ID.REQUEST_KENKAS_GETMYSCORE, "http://production.project.example/Server/v13010/Kenkas/getMyScore")
	{
	}

	protected override void OnRequest()
	{
		LitJson.JsonWriter jsonWriter = NetworkManager.CreateJsonText4SessionID(false);

		jsonWriter.WriteObjectEnd();
		NetworkManager.Instance.reqStartCoroitine(this.m_response_callback_id, this.m_url, jsonWriter.ToString(), true);
	}

	protected override bool OnResponce(ResponseHeader header, string dataText)
	{
		if (dataText == null)
		{
			return false;
		}
		this._data = LitJson.JsonMapper.ToObject<INetReqKenkas_getMyScore.SResponce>(dataText);
		return true;
	}

	public class SArenaRef
	{
		public int battle_point;

		public int win;

		public int lose;

		public int battle_num;

		public int ticket_num;
	}

	public class SArenaScore
	{
		public int win;

		public int lose;
	}

	public class SResponce
	{
		public int _dummy;
	}
}
