/*
 * Asks the server to resume a quest named by a return key and stores the reply, whose stage, party
 * and item slots reuse the types of INetReqQuests_decideQuest.
 */
using System.Collections.Generic;
using LitJson;

public class INetReqQuests_restartQuest : INetBase
{
	public SResponce _data = null;

	private string _return_key;

	public INetReqQuests_restartQuest(string return_key) : base(RESPONSE_CALLBACK_ID.REQUEST_QUESTS_RESTARTQUEST, "http://game-server.example/Server/v13010/Quests/restartQuest")
	{
		this._return_key = return_key;
	}

	protected override void OnRequest()
	{
		JsonWriter writer = NetworkManager.CreateJsonText4SessionID(false);
		// As with any ulong.Parse, a null, empty, non-numeric or too large key throws here before
		// anything is sent.
		ulong return_key = ulong.Parse(this._return_key);
		writer.WritePropertyName("return_key");
		writer.Write(return_key);
		writer.WriteObjectEnd();
		NetworkManager.Instance.reqStartCoroitine(this.m_response_callback_id, this.m_url, writer.ToString(), true);
	}

	protected override bool OnResponce(ResponseHeader header, string dataText)
	{
		if (dataText == null)
		{
			// A null body returns false, and _data stays null.
			return false;
		}
		this._data = JsonMapper.ToObject<SResponce>(dataText);
		return true;
	}


	public class SResponce
	{
		public bool is_restart;
		public INetReqQuests_decideQuest.SStageData stageData;
		public INetReqQuests_decideQuest.SParty party;
		public List<INetReqQuests_decideQuest.CItemFormSlot> itemForms;
		public int stone_total;
	}
}
