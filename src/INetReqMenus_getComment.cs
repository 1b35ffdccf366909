/*
 * Fetches the comment text of the player whose id is passed in, sending it as getPlayerId, and
 * stores the reply in _data.
 */
using LitJson;

public class INetReqMenus_getComment : INetBase
{
	public SResponce _data = null;

	private readonly string _getPlayerId;

	public INetReqMenus_getComment(string getPlayerId) : base(RESPONSE_CALLBACK_ID.REQUEST_MENUS_SETCOMMENT, "http://game-server.example/Server/v13010/Menus/getComment")
	{
		this._getPlayerId = getPlayerId;
	}

	protected override void OnRequest()
	{
		JsonWriter writer = NetworkManager.CreateJsonText4SessionID(false);
		writer.WritePropertyName("getPlayerId");
		writer.Write(this._getPlayerId);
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
		/// Holds the text as received; read it through getText for display.
		/// </summary>
		public string getText_;
		public string getText
		{
			get
			{
				// Escapes on every read with NGUIText.BBEscape, so markup in player text shows
				// literally; the setter stores values unchanged.
				return NGUIText.BBEscape(this.getText_);
			}
			set
			{
				this.getText_ = value;
			}
		}
	}
}
