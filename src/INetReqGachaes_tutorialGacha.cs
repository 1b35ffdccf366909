/// ガチャを引く
/// 
using System.Collections.Generic;
using LitJson;

/// <summary>
/// Requests the tutorial gacha with no parameters beyond the session data and keeps the drawn units
/// in _data.
/// </summary>
public class    INetReqGachaes_tutorialGacha : INetBase
{
    public SResponce _data;

    public    INetReqGachaes_tutorialGacha() :
		base(RESPONSE_CALLBACK_ID.REQUEST_GACHAES_TUTORIALGACHA, NetDefines.C_REQ_URL_HEAD + "Gachaes/tutorialGacha/") {
	}

	protected override void OnRequest()
	{
		JsonWriter		writer = NetworkManager.CreateJsonText4SessionID(false);
		
		// Closes the session object without adding fields, so only what CreateJsonText4SessionID
		// wrote is sent.
		writer.WriteObjectEnd();
		
		NetworkManager.Instance.reqStartCoroitine(m_response_callback_id, m_url, writer.ToString());
	}
		
	protected override bool OnResponce(ResponseHeader header, string dataText) {
		if (dataText == null) {
			return false;
		}
		
		
		// Unlike the other gacha requests, no uc update follows.
		_data = JsonMapper.ToObject<SResponce>(dataText);

        return true;
    }

	// データ構造 ////////////////////////////////////////
	public class    SResponce {
		public	List<SUnit_gacha>							unit_list;		// ガチャで排出したユニット
	}	
}
