/// <summary>
/// Sends one tutorial flag number as flagNo with the session data; the reply body is only checked
/// for null and is never parsed.
/// </summary>
public class INetReqTutorials_setFlag : INetBase
{

	private uint _flagNo;

	public INetReqTutorials_setFlag(uint flagNo) : base(RESPONSE_CALLBACK_ID.REQUEST_TUTORIALS_SETSTEP, "http://game-server.example/Server/v13010/Tutorials/setFlag")
	{
		this._flagNo = flagNo;
	}
	


	protected override void OnRequest()
	{
		LitJson.JsonWriter writer = NetworkManager.CreateJsonText4SessionID(false);
		writer.WritePropertyName("flagNo");
		writer.Write(_flagNo);
		writer.WriteObjectEnd();
		NetworkManager.Instance.reqStartCoroitine(this.m_response_callback_id, this.m_url, writer.ToString(), true);
	}

	protected override bool OnResponce(ResponseHeader header, string dataText)
	{
		if (dataText == null)
		{
			// Any non-null body returns true, whatever it holds.
			return false;
		}
		return true;
	}
}
