/*
 * Sends equipment IDs with amounts to be crafted and reads the reply's hawk_soul and resulting
 * equipment into _data. OnRequest adds the list to the object opened by CreateJsonText4SessionID,
 * closes it and starts the request.
 */
using System.Collections.Generic;
using LitJson;

/// 武具生成
/// 
public class INetReqBases_makeEquipments : INetBase
{
	public SResponce	_data;
	
	public class CMakeEquip
	{
		public ulong		equip_id;
		public int			add_amount;
	}

	List<CMakeEquip>		_makeEquipList;


	public INetReqBases_makeEquipments(List<CMakeEquip> makeEquipList) : base(RESPONSE_CALLBACK_ID.REQUEST_BASES_MAKE_EQUIPMENTS, NetDefines.C_REQ_URL_HEAD + "Bases/makeEquipments") {
            _makeEquipList = makeEquipList;
	}
	
	protected override void OnRequest() {
		JsonWriter		writer = NetworkManager.CreateJsonText4SessionID(false);
		
		// A null list becomes an empty one, so an empty list is sent instead of null.
		if (_makeEquipList == null) {
			_makeEquipList = new List<CMakeEquip>();
		}
		writer.WritePropertyName("makeEquipList");
		// ToJson produces text and Write(string) stores it as a quoted string, so makeEquipList
		// carries JSON text, not a nested array.
		writer.Write(JsonMapper.ToJson(_makeEquipList));
		
		writer.WriteObjectEnd();
		
		NetworkManager.Instance.reqStartCoroitine(m_response_callback_id, m_url, writer.ToString());
	}
		
		
	protected override bool OnResponce(ResponseHeader header, string dataText) {
		if (dataText == null) {
			return false;
		}
		
		_data = JsonMapper.ToObject<SResponce>(dataText);

        return true;
    }

	// データ構造 ////////////////////////////////////////
	public class    SResponce {
		public	int				hawk_soul;
		public	List<INetReqMypages_getAsyncMypageData.SEquip>			equipments;
	}
}
