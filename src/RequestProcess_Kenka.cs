/*
 * Three notice-flag requests: mission notice flags for mission ids and types, title notice flags
 * for title ids, and an arena notice flag with no parameters. Each OnResponce returns true without
 * reading the body. So every reply, a null one included, counts as success, and nothing is stored.
 */
using UnityEngine;

using LitJson;
using System.Collections.Generic;

public class INetReqMissions_setNoticeFlag : INetBase
{
	List<int>	_missionIds;
	List<int> _mission_types;
	/// <summary>
	/// The two lists are sent as separate arrays; neither may be null, because OnRequest enumerates
	/// both.
	/// </summary>
	public INetReqMissions_setNoticeFlag(List<int> missionIds, List<int> mission_types)
		: base(RESPONSE_CALLBACK_ID.REQUEST_KENKA_SET_NOTICEFLAG, "http://api.game.example/Server/v13010/Missions/setNoticeFlag")
	{
		_missionIds = missionIds;
		_mission_types = mission_types;
	}
	
	protected override void OnRequest()
	{
		JsonWriter json = NetworkManager.CreateJsonText4SessionID ();
		json.WritePropertyName("missionIds");
		json.WriteArrayStart();
		foreach(int id in _missionIds){
			json.Write(id);
		}
		json.WriteArrayEnd();
		json.WritePropertyName("mission_types");
		json.WriteArrayStart();
		// The types follow as a second array: ids [3,5] and types [1,1] give
		// "missionIds":[3,5],"mission_types":[1,1].
		foreach(int id in _mission_types){
			json.Write(id);
		}
		json.WriteArrayEnd();
	    json.WriteObjectEnd();
		NetworkManager.Instance.reqStartCoroitine (m_response_callback_id, m_url, json.ToString (), true);
	}
	
	protected override bool OnResponce(ResponseHeader header, string dataText)
	{
		// The body is ignored, so the reply has no fields to read.
		return true;
	}
}
public class INetReqMissions_setTitleNoticeFlag : INetBase
{
	List<ulong>	_titleIds;

	public INetReqMissions_setTitleNoticeFlag(List<ulong> titleIds)
		: base(RESPONSE_CALLBACK_ID.REQUEST_SET_TITLE_NOTICE_FLAG, "http://api.game.example/Server/v13010/Missions/setTitleNoticeFlag")
	{
		_titleIds = titleIds;
	}

	protected override void OnRequest()
	{
		JsonWriter json = NetworkManager.CreateJsonText4SessionID ();
		json.WritePropertyName("titleIds");
		json.WriteArrayStart();
		// Each ulong id becomes one array element, so an empty list sends [].
		foreach(var id in _titleIds){
			json.Write(id);
		}
		json.WriteArrayEnd();
		json.WriteObjectEnd();
		NetworkManager.Instance.reqStartCoroitine (m_response_callback_id, m_url, json.ToString (), true);
	}

	protected override bool OnResponce(ResponseHeader header, string dataText)
	{
		return true;
	}
	
}
public class INetReqKenkas__setArenaNoticeFlag : INetBase
{
	public INetReqKenkas__setArenaNoticeFlag()
		: base(RESPONSE_CALLBACK_ID.REQUEST_KENKA_SET_NOTICEFLAG, "http://api.game.example/Server/v13010/Kenkas/setArenaNoticeFlag")
	{
	}
	
	protected override void OnRequest()
	{
		// Only the session fields go out; the endpoint alone selects the action.
		JsonWriter json = NetworkManager.CreateJsonText4SessionID ();
	    json.WriteObjectEnd();
		NetworkManager.Instance.reqStartCoroitine (m_response_callback_id, m_url, json.ToString (), true);
	}
	
	protected override bool OnResponce(ResponseHeader header, string dataText)
	{
		return true;
	}
}
