/*
 * Reads the tutorial flags and a list of quest ids from the server, sending only the session data.
 */
using System.Collections.Generic;

public class INetReqTutorials_getFlag : INetBase
{
	public SResponce _data = null;

	public INetReqTutorials_getFlag() : base(RESPONSE_CALLBACK_ID.REQUEST_TUTORIALS_GETSTEP, "http://game-server.example/Server/v13010/Tutorials/getFlag")
	{
	}


	protected override void OnRequest()
	{
		LitJson.JsonWriter writer = NetworkManager.CreateJsonText4SessionID(false);
		writer.WriteObjectEnd();
		NetworkManager.Instance.reqStartCoroitine(this.m_response_callback_id, this.m_url, writer.ToString(), true);
	}

	protected override bool OnResponce(ResponseHeader header, string dataText)
	{
		if (dataText == null)
		{
			return false;
		}
		// Unlike the neighbouring requests, the reply is mapped through NetJsonMapper rather than
		// LitJson.JsonMapper.
		this._data = NetJsonMapper.ToObject<SResponce>(dataText);
		return true;
	}
	
	public class SResponce
	{
		public CFlags tutoFlgs;
		public List<ulong> qestIDs;
	}
}
