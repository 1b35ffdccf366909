/*
 * Sends the chosen review answer to the server and, once OnResponce succeeds, keeps the decoded
 * reply in _data; that reply's only field is a url string.
 */
using UnityEngine;

using LitJson;

public class INetReqBattles_sendReviewResult : INetBase
{
	public CResponce	_data;
	private	int			_type;
	
	public enum EPreviewType : int
	{
		Preview,
		Later,
		BugReport,
	}

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public INetReqBattles_sendReviewResult(EPreviewType type)
		: base(RESPONSE_CALLBACK_ID.REQUEST_BATTLES_SEND_REVIEW_RESULT, "http://api.game.example/Server/v13010/Battles/sendReviewResult")
	{
		// Stored as its integer value, so Preview goes out as 0, Later as 1 and BugReport as 2 in
		// the "type" property.
		_type = (int)type;
	}

    protected override void OnRequest()
	{
	    JsonWriter json = NetworkManager.CreateJsonText4SessionID ();
		json.WritePropertyName ("type");
		json.Write (_type);

	    json.WriteObjectEnd();
		NetworkManager.Instance.reqStartCoroitine (m_response_callback_id, m_url, json.ToString (), true);
	}

    protected override bool OnResponce (ResponseHeader header, string dataText)
	{
		// A null body fails the response and leaves _data as it was.
		if (dataText == null) {
			return false;
		}        
		_data = JsonMapper.ToObject<CResponce> (dataText);
		return true;
	}

	public class CResponce
	{
		public string url;
	}
}
