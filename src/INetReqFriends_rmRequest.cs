/*
 * Removes a pending friend request and parses the reply into _data. The request names which side
 * of the request to drop and the other player's id. OnRequest writes request_type before friend_id
 * into the session JSON object, and eResult maps the reply's result onto RESULT.
 */
using System.Collections.Generic;

public class INetReqFriends_rmRequest : INetBase
{
	public enum RESULT
	{
		OK,
		NG_APPROVED
	}

	public enum RequestType
	{
		Apply,
		Receive
	}

	public INetReqFriends_rmRequest.SResponce _data;

	private ulong _friendId;

	private int _requestType;

	public INetReqFriends_rmRequest(INetReqFriends_rmRequest.RequestType requestType, ulong friendId) : base(RESPONSE_CALLBACK_ID.REQUEST_FRIENDS_RMREQUEST, "http://production.project.example/Server/v13010/Friends/rmRequest")
	{
		// Stored as the enum's int value, so Apply is sent as 0 and Receive as 1.
		this._requestType = (int)requestType;
		this._friendId = friendId;
	}

	protected override void OnRequest()
	{
		LitJson.JsonWriter jsonWriter = NetworkManager.CreateJsonText4SessionID(false);

		jsonWriter.WritePropertyName("request_type");
		jsonWriter.Write(this._requestType);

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
		this._data = LitJson.JsonMapper.ToObject<INetReqFriends_rmRequest.SResponce>(dataText);
		return true;
	}

	public class SResponce
	{
		public int result;

		public List<INetReqMypages_getAsyncMypageData.CFriend> friendList;

		public List<INetReqMypages_getAsyncMypageData.SWaitFriendApply> friendApplyList;

		public List<INetReqMypages_getAsyncMypageData.SWaitFriendReceive> friendReceiveList;

		/// <summary>
		/// A plain cast: result 1 gives NG_APPROVED, and numbers outside the enum pass through as
		/// unnamed RESULT values.
		/// </summary>
		public INetReqFriends_rmRequest.RESULT eResult
		{
			get
			{
				return (INetReqFriends_rmRequest.RESULT)this.result;
			}
		}
	}
}
