/*
 * Posts a list of player ids as the "playerIds" array to the invite endpoint and reads a single
 * result flag back into _data.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class INetReqHomes_reqMobageInvite : INetBase
{
	public	SResponce _data;
	private	List<ulong>	_playerIds;
	public INetReqHomes_reqMobageInvite(List<ulong> playerIds)
		: base(RESPONSE_CALLBACK_ID.REQUEST_HOMES_REQ_MOBAGE_INVITE, "http://api.game.example/Server/v13010/Homes/reqMobageInvite")
	{
		// Only the reference is kept, so the list's contents when OnRequest runs are what get
		// sent; it must not be null, because OnRequest enumerates it.
		_playerIds = playerIds;
	}

	protected override void OnRequest()
	{
		JsonWriter json = NetworkManager.CreateJsonText4SessionID ();
		json.WritePropertyName("playerIds");
		json.WriteArrayStart();
		// Each id becomes its own array element, so an empty list sends an empty array.
		foreach(ulong pid in _playerIds){
			json.Write(pid);
		}
		json.WriteArrayEnd();
	    json.WriteObjectEnd();
		NetworkManager.Instance.reqStartCoroitine (m_response_callback_id, m_url, json.ToString (), true);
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
	public class SResponce
	{
		public bool result;
	}
}
