/*
 * Builds and sends a friend-accept request for one friend id, then parses the reply into _data.
 * The constructor stores the id, and OnRequest writes it into the session JSON object and starts
 * the network coroutine. OnResponce then fills _data, whose eResult turns the numeric result into
 * RESULT next to the refreshed friend, apply and receive lists.
 */
using System.Collections.Generic;

public class INetReqFriends_accept : INetBase
{
	public enum RESULT
	{
		OK,
		NG_FULL_MINE,
		NG_FULL_OTHER,
		NG_ABORT
	}

	public INetReqFriends_accept.SResponce _data;

	private ulong _friendId;

	public INetReqFriends_accept(ulong friendId) : base(RESPONSE_CALLBACK_ID.REQUEST_FRIENDS_ACCEPT, "http://production.project.example/Server/v13010/Friends/accept")
	{
		this._friendId = friendId;
	}

	protected override void OnRequest()
	{
		// The writer comes back with an object already open, so only the closing call appears
		// below.
		LitJson.JsonWriter jsonWriter = NetworkManager.CreateJsonText4SessionID(false);

		jsonWriter.WritePropertyName("friend_id");
		jsonWriter.Write(this._friendId);

		jsonWriter.WriteObjectEnd();
		NetworkManager.Instance.reqStartCoroitine(this.m_response_callback_id, this.m_url, jsonWriter.ToString(), true);
	}

	protected override bool OnResponce(ResponseHeader header, string dataText)
	{
		if (dataText == null)
		{
			return false;
		}
		this._data = LitJson.JsonMapper.ToObject<INetReqFriends_accept.SResponce>(dataText);
		return true;
	}

	public class SResponce
	{
		public int result;

		public List<INetReqMypages_getAsyncMypageData.CFriend> friendList;

		public List<INetReqMypages_getAsyncMypageData.SWaitFriendApply> friendApplyList;

		public List<INetReqMypages_getAsyncMypageData.SWaitFriendReceive> friendReceiveList;

		/// <summary>
		/// A plain cast, so result 1 reads as NG_FULL_MINE and 3 as NG_ABORT.
		/// </summary>
		public INetReqFriends_accept.RESULT eResult
		{
			get
			{
				return (INetReqFriends_accept.RESULT)this.result;
			}
		}
	}
}
