/*
 * Asks for the player's battle record with nothing but the session data in the body, and maps the
 * reply into SResponce.
 */
using System.Collections.Generic;
using LitJson;

public class INetReqMenus_getBattleRecord : INetBase
{
	public SResponce _data = null;

	public INetReqMenus_getBattleRecord() : base(RESPONSE_CALLBACK_ID.REQUEST_MENUS_SETCOMMENT, "http://game-server.example/Server/v13010/Menus/getBattleRecord")
	{
	}

	protected override void OnRequest()
	{
		JsonWriter writer = NetworkManager.CreateJsonText4SessionID(false);
		writer.WriteObjectEnd();
		NetworkManager.Instance.reqStartCoroitine(this.m_response_callback_id, this.m_url, writer.ToString(), true);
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
		/// Name-to-number pairs; which keys appear depends only on the server reply.
		/// </summary>
		public Dictionary<string,long> data;
	}
}
