/*
 * Sends an unlink request for one friend id and parses the reply into _data. OnRequest writes
 * friend_id into the session JSON object and starts the coroutine, and OnResponce returns false on
 * a null body. The reply holds a result code and a supporterList, not the friend lists that the
 * other friend requests return.
 */
using System.Collections.Generic;

public class INetReqFriends_unLink : INetBase
{
	public enum RESULT
	{
		OK,
		NG_MUST_NOT_DELETE_TIME
	}

	public INetReqFriends_unLink.SResponce _data;

	private ulong _friendId;

	public INetReqFriends_unLink(ulong friendId) : base(RESPONSE_CALLBACK_ID.REQUEST_FRIENDS_UNLINK, "http://production.project.example/Server/v13010/Friends/unLink")
	{
		this._friendId = friendId;
	}

	protected override void OnRequest()
	{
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
		this._data = LitJson.JsonMapper.ToObject<INetReqFriends_unLink.SResponce>(dataText);
		return true;
	}

	public class SResponce
	{
		public int result;

		public List<INetReqMypages_getAsyncMypageData.SSupporter> supporterList;

		/// <summary>
		/// Result 1 reads as NG_MUST_NOT_DELETE_TIME and 0 as OK.
		/// </summary>
		public INetReqFriends_unLink.RESULT eResult
		{
			get
			{
				return (INetReqFriends_unLink.RESULT)this.result;
			}
		}
	}
}
