/*
 * Sells the units whose sequence IDs are listed and reads the resulting money total into _data.
 */
using System.Collections.Generic;
using LitJson;

///	ユニット売却
///
public class INetReqUnits_sale : INetBase
{
    public SResponce _data;
	List<long> _unitSeqIdList;
	
	public INetReqUnits_sale(List<long> unitSeqIdList) :
		base(RESPONSE_CALLBACK_ID.REQUEST_UNITS_SALE, NetDefines.C_REQ_URL_HEAD + "Units/sale") {
		_unitSeqIdList = unitSeqIdList;
	}

	protected override void OnRequest() {
		JsonWriter writer = NetworkManager.CreateJsonText4SessionID(false);
		// An empty list is substituted for null, so the text [] is sent.
		if (_unitSeqIdList == null) {
			_unitSeqIdList = new List<long>();
		}
		writer.WritePropertyName("unitSeqIdList");
		// Written as ToJson text inside a string value; for example, IDs 5 and 9 give "[5,9]".
		writer.Write(JsonMapper.ToJson(_unitSeqIdList));
		
		writer.WriteObjectEnd();
		
		NetworkManager.Instance.reqStartCoroitine(m_response_callback_id, m_url, writer.ToString());
	}
		
	protected override bool OnResponce(ResponseHeader header, string dataText) {
		if (dataText == null) {
			return false;
		}
		
		_data = JsonMapper.ToObject<SResponce>(dataText);
		
		return	true;
	}

	// データ構造 ////////////////////////////////////////
	public class SResponce
	{
		public	int			money;
	}
}
