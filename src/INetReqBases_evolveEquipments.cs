/*
 * Asks the server to refine one piece of equipment, given by its sequence ID, and keeps the
 * returned hawk_soul value and the updated equipment record in _data once OnResponce parses the
 * reply.
 */
using LitJson;

/// 武器精錬
/// @warning これはリクエスト送る前に各施設のレベルを参照し、配置の過疎化もチェックをしておく必要がある。
///          サーバ側でもちゃんとチェックするが、念の為
public class INetReqBases_evolveEquipments : INetBase
{
    public SResponce _data;
	long				_equip_seq_id;
	
	/// <summary>
	/// Read-only access to the ID given to the constructor, so the request's target can still be
	/// read after the reply.
	/// </summary>
	public long equip_seq_id{get{return _equip_seq_id;}}
	
	public INetReqBases_evolveEquipments(long equip_seq_id) :
		base(RESPONSE_CALLBACK_ID.REQUEST_BASES_EVOLVE_EQUIPMENTS, NetDefines.C_REQ_URL_HEAD + "Bases/evolveEquipments") {
		_equip_seq_id = equip_seq_id;
	}
	
	protected override void OnRequest() {
		JsonWriter		writer = NetworkManager.CreateJsonText4SessionID(false);
		
		
		// The equipment ID goes out under the key base_seq_id.
		writer.WritePropertyName("base_seq_id");
		writer.Write(_equip_seq_id);
	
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
		public	int							hawk_soul;
		public	INetReqMypages_getAsyncMypageData.SEquip		evolveEquip;	// 後で再度参照を張りにいく物なのでポイントしておく
	}
}
