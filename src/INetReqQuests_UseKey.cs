/*
 * Sends a key ID and a story ID to Quests/useKey and parses the reply's result and valid_time into
 * _data.
 */
using LitJson;

public class INetReqQuests_useKey : INetBase
{
	public SResponce	_data;
	
	int				_keyId;
	ulong			_storyId;
	
	public INetReqQuests_useKey(int key_id, ulong story_id) :
		base(RESPONSE_CALLBACK_ID.REQUEST_QUESTS_USEKEY, NetDefines.C_REQ_URL_HEAD + "Quests/useKey") {
		_keyId = key_id;
		_storyId = story_id;
	}
	
	protected override void OnRequest()
	{
		JsonWriter writer = NetworkManager.CreateJsonText4SessionID(false);
		writer.WritePropertyName("key_id");
		writer.Write(_keyId);
		writer.WritePropertyName("story_id");
		writer.Write(_storyId);
		writer.WriteObjectEnd();
		
		NetworkManager.Instance.reqStartCoroitine(m_response_callback_id, m_url, writer.ToString());
	}
				
	protected override bool OnResponce(ResponseHeader header, string dataText)
	{
		if (dataText == null)
		{
			return false;
		}
		
		_data = JsonMapper.ToObject<SResponce>(dataText);
		
		return	true;
	}

	public class SResponce {
		public bool							result;
		/// <summary>
		/// Private, so JsonMapper does not map it; it only backs valid_time.
		/// </summary>
		private	CountDownTimer		validTimer_ = new CountDownTimer();

		/// <summary>
		/// Setting valid_time, as JsonMapper does when parsing, starts the timer with the received
		/// value. Reading it returns the timer's remainTotalSeconds instead of the number received.
		/// </summary>
		public long valid_time{
			get { return validTimer_.remainTotalSeconds; }
			set { validTimer_.startTimer(value); }
		}
		
	}

	
}
