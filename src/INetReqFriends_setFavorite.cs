/// <summary>
/// Sets the favorite flag for one friend. The constructor keeps the friend id and the flag, and
/// OnRequest writes them as friend_id and favorite into the session JSON object and starts the
/// coroutine. OnResponce parses the reply into _data, which carries a single friend entry rather
/// than lists.
/// </summary>
public class INetReqFriends_setFavorite : INetBase
{
	public INetReqFriends_setFavorite.SResponce _data;

	private ulong _friendId;

	private bool _favorite;

	public INetReqFriends_setFavorite(ulong friendId, bool favorite) : base(RESPONSE_CALLBACK_ID.REQUEST_FRIENDS_SETFAVORITE, "http://production.project.example/Server/v13010/Friends/setFavorite")
	{
		this._friendId = friendId;
		this._favorite = favorite;
	}

	protected override void OnRequest()
	{
		LitJson.JsonWriter jsonWriter = NetworkManager.CreateJsonText4SessionID(false);

		jsonWriter.WritePropertyName("friend_id");
		jsonWriter.Write(this._friendId);

		jsonWriter.WritePropertyName("favorite");
		// Written as a JSON true or false.
		jsonWriter.Write(this._favorite);

		jsonWriter.WriteObjectEnd();
		NetworkManager.Instance.reqStartCoroitine(this.m_response_callback_id, this.m_url, jsonWriter.ToString(), true);
	}

	protected override bool OnResponce(ResponseHeader header, string dataText)
	{
		if (dataText == null)
		{
			return false;
		}
		this._data = LitJson.JsonMapper.ToObject<INetReqFriends_setFavorite.SResponce>(dataText);
		return true;
	}

	public class SResponce
	{
		public INetReqMypages_getAsyncMypageData.CFriend friend;
	}
}
