/*
 * Requests the full friend state with no fields beyond what the session writer adds, and parses
 * the reply into _data. OnRequest closes the session JSON object and starts the coroutine.
 * OnResponce returns false and leaves _data untouched when the text is null. The reply adds
 * supporterList to the friend, apply and receive lists.
 */
using System.Collections.Generic;

public class INetReqFriends_getFriend : INetBase
{
	public INetReqFriends_getFriend.SResponce _data;

	public INetReqFriends_getFriend() : base(RESPONSE_CALLBACK_ID.REQUEST_FRIENDS_GETFRIEND, "http://production.project.example/Server/v13010/Friends/getFriend")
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
		this._data = LitJson.JsonMapper.ToObject<INetReqFriends_getFriend.SResponce>(dataText);
		return true;
	}

	public class SResponce
	{
		public List<INetReqMypages_getAsyncMypageData.CFriend> friendList;

		public List<INetReqMypages_getAsyncMypageData.SWaitFriendApply> friendApplyList;

		public List<INetReqMypages_getAsyncMypageData.SWaitFriendReceive> friendReceiveList;

		public List<INetReqMypages_getAsyncMypageData.SSupporter> supporterList;
	}
}
