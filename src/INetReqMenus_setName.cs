/*
 * Sends a new player name in the setText field and keeps the server's result flag and returned
 * text in _data.
 */
using LitJson;

public class INetReqMenus_setName : INetBase
{
	public SResponce _data = null;

	private readonly string _setText;

	public INetReqMenus_setName(string setText) : base(RESPONSE_CALLBACK_ID.REQUEST_MENUS_SETNAME, "http://game-server.example/Server/v13010/Menus/setName")
	{
		this._setText = setText;
	}

	protected override void OnRequest()
	{
		JsonWriter writer = NetworkManager.CreateJsonText4SessionID(false);
		writer.WritePropertyName("setText");
		writer.Write(this._setText);
		writer.WriteObjectEnd();
		NetworkManager.Instance.reqStartCoroitine(this.m_response_callback_id, this.m_url, writer.ToString(), true);
	}

	protected override bool OnResponce(ResponseHeader header, string dataText)
	{
		if (dataText == null)
		{
			// A null body gives false and leaves _data null.
			return false;
		}
		this._data = JsonMapper.ToObject<SResponce>(dataText);
		return true;
	}

	public class SResponce
	{
		public bool result;
		/// <summary>
		/// Raw text as received; the setText property escapes it with NGUIText.BBEscape on each
		/// read, while writes are stored unchanged.
		/// </summary>
		public string setText_;
		public string setText
		{
			get
			{
				return NGUIText.BBEscape(this.setText_);
			}
			set
			{
				this.setText_ = value;
			}
		}
	}
}
