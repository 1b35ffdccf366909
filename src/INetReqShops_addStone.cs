/// <summary>
/// Sends a request holding only the session JSON object and parses the reply into _data, whose
/// SResponce declares only _dummy. The constructor fixes the callback id and endpoint, and
/// OnResponce returns false and leaves _data as it is when the text is null.
/// </summary>
public class INetReqShops_addStone : INetBase
{
	public INetReqShops_addStone.SResponce _data;

	public INetReqShops_addStone() : base(RESPONSE_CALLBACK_ID.REQUEST_SHOPS_ADDSTONE, "http://production.project.example/Server/v13010/Shops/addStone")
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
		this._data = LitJson.JsonMapper.ToObject<INetReqShops_addStone.SResponce>(dataText);
		return true;
	}

	public class SResponce
	{
		public int _dummy;
	}
}
