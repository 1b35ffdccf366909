/*
 * Sends equipment assignments keyed by a 64-bit ID to Units/setEquipments and reads back the
 * updated unit and equipment lists. JsonMapper serializes the dictionary whole, so its key type
 * and SEquipData's public fields decide the request's shape.
 */
using System;
using System.Collections.Generic;
using LitJson;

///	装備設定
///
public class INetReqUnits_setEquipments : INetBase
{
    public	SResponce _data;
    Dictionary<Int64, SEquipData> _setEquipList;

    public INetReqUnits_setEquipments(Dictionary< Int64, SEquipData> setEquipList) :
		base(RESPONSE_CALLBACK_ID.REQUEST_UNITS_SET_EQUIPMENTS, NetDefines.C_REQ_URL_HEAD + "Units/setEquipments") {
		_setEquipList = setEquipList;
	}

	protected override void OnRequest() {
		JsonWriter		writer = NetworkManager.CreateJsonText4SessionID(false);
		
		writer.WritePropertyName("setEquipList");
		// Unlike the list requests, no null replacement happens here; the map goes to ToJson as
		// given, and the result is written as a string value.
		writer.Write(JsonMapper.ToJson(_setEquipList));
		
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
	public class SEquipData
	{
		public	long					unit_seq_id;		// 装備品を設定するユニットのユーザー情報のシーケンスID
		public	int						category;			// 装備品のカテゴリ
		
	}

	public class SResponce
	{
		public List<INetReqMypages_getAsyncMypageData.SUnit>		updateUnitList;	// 更新したユニットデータ配列
		public List<INetReqMypages_getAsyncMypageData.SEquip>		updateEquipList;	// 更新した武具データ配列
	}
}
