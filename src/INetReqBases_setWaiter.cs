/*
 * Sends the sequence ID of the unit to set as waiter to Bases/setWaiter; no reply data is kept.
 */
using LitJson;

/// ウェイター設定
public class INetReqBases_setWaiter : INetBase
{
	long			_waiterUnitSeqId;
	
	public INetReqBases_setWaiter(long waiterUnitSeqId) :
		base(RESPONSE_CALLBACK_ID.REQUEST_BASES_SETWAITER, NetDefines.C_REQ_URL_HEAD + "Bases/setWaiter") {
		_waiterUnitSeqId = waiterUnitSeqId;
	}
	
	protected override void OnRequest() {
		JsonWriter		writer = NetworkManager.CreateJsonText4SessionID(false);
		
		writer.WritePropertyName("waiterUnitSeqId");
		// Written as a JSON number under waiterUnitSeqId.
		writer.Write(_waiterUnitSeqId);
		
		writer.WriteObjectEnd();
		
		NetworkManager.Instance.reqStartCoroitine(m_response_callback_id, m_url, writer.ToString());
	}
		
		
	/// <summary>
	/// Any non-null reply counts as success, and its content is not read.
	/// </summary>
	protected override bool OnResponce(ResponseHeader header, string dataText) {
		if (dataText == null) {
			return false;
		}
		
	
		return	true;
	}
}
