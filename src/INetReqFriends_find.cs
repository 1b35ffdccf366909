/*
 * Looks up a player by friend id. OnRequest sends friend_id with the session data, and OnResponce
 * stores the reply, whose result code and player record are read through SResponce.
 */
using LitJson;

public class INetReqFriends_find : INetBase
{
	public SResponce _data = null;

	private ulong _friendId;

	public INetReqFriends_find(ulong friendId) : base(RESPONSE_CALLBACK_ID.REQUEST_FRIENDS_FIND, "http://game-server.example/Server/v13010/Friends/find")
	{
		this._friendId = friendId;
	}

	protected override void OnRequest()
	{
		JsonWriter writer = NetworkManager.CreateJsonText4SessionID(false);
		writer.WritePropertyName("friend_id");
		writer.Write(this._friendId);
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
		public int result;
		public INetReqMypages_getSyncMypageData.SPlayerRef friend;

		/// <summary>
		/// Casts the raw code: 0 gives OK, 1 gives NG_ID, and any other number passes through as an
		/// unnamed RESULT value without error.
		/// </summary>
		public RESULT eResult
		{
			get
			{
				return (RESULT) this.result;
			}
		}
	}

	public enum RESULT
	{
		OK,
		NG_ID
	}
}
