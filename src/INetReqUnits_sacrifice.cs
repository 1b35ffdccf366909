/*
 * Two unit growth requests that share one request shape: a base unit sequence ID plus a list of
 * material unit sequence IDs. INetReqUnits_sacrifice posts to Units/sacrifice and gets back the
 * updated unit, a result type and per-material growth steps. INetReqUnits_evolve posts to
 * Units/evolve and gets back only the updated unit.
 */
using System;
using System.Collections.Generic;
using LitJson;

///	ユニット合成(多段方式)
///
public class INetReqUnits_sacrifice : INetBase
{
    public SResponce _data;
	/// <summary>
	/// Sequence ID of the unit the materials are applied to; it is written as a JSON number.
	/// </summary>
	Int64 _baseUnitSeqId;
	List<Int64> _materialUnitSeqIdList;
		
	public INetReqUnits_sacrifice(Int64 baseUnitSeqId, List<Int64> materialUnitSeqIdList) :
		base(RESPONSE_CALLBACK_ID.REQUEST_UNITS_SACRIFICE, NetDefines.C_REQ_URL_HEAD + "Units/sacrifice") {
		_baseUnitSeqId = baseUnitSeqId;
		_materialUnitSeqIdList = materialUnitSeqIdList;
	}
	
	protected override void OnRequest() {
		JsonWriter		writer = NetworkManager.CreateJsonText4SessionID(false);
		writer.WritePropertyName("baseUnitSeqId");
		writer.Write(_baseUnitSeqId);
		// A null material list becomes an empty one, so the server gets an empty list rather than
		// null.
		if (_materialUnitSeqIdList == null) {
			_materialUnitSeqIdList = new List<long>();
		}
		writer.WritePropertyName("materialUnitSeqIdList");
		// The ID list is rendered by ToJson and written as a string, so [101,102] is sent as the
		// text "[101,102]".
		writer.Write(JsonMapper.ToJson(_materialUnitSeqIdList));
		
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
	public class SLevelUpParam
	{
		public	int		lv;				// 成功した後のベースとなるレベル
		public	int		next_lv;		// 成功した後のベースとなるレベルアップ後のレベル
		public	int		exp;			// 成長させた後のEXP
		public	int		add_exp;		// 素材により増えたEXP
		public	int		exp_max;		// EXPの最大数
		public	int		hp;				// 成長させた後のHP
		public	int		add_hp;			// 素材により増えたHP
		public	int		atk;			// 成長させた後の攻撃力
		public	int		add_atk;		// 素材により増えた攻撃力
		public	int		def;			// 成長させた後の防御力
		public	int		add_def;		// 素材により増えた防御力
		public	int		rec;			// 成長させた後の回復力
		public	int		add_rec;		// 素材により増えた回復力
		public	int		skill_lv;		// 成功した後のスキルレベル
		public	int		next_skill_lv;	// 成功した後のスキルレベルアップ後のレベル
	}
    public class SResponce
    {
        public	INetReqMypages_getAsyncMypageData.SUnit		unit;			// 更新したユニット情報
        public	int									success_type;	// 成長結果
        public	List<SLevelUpParam>					level_up_params;	// 合成する素材の数分の成長した際の上昇
    }
}

///	ユニット進化(多段方式)
///
public class INetReqUnits_evolve : INetBase {
	public SResponce	_data;
	Int64 _baseUnitSeqId;
	List<Int64> _materialUnitSeqIdList;
		
	public INetReqUnits_evolve(Int64 baseUnitSeqId, List<Int64> materialUnitSeqIdList) :
		base(RESPONSE_CALLBACK_ID.REQUEST_UNITS_EVOLVE, NetDefines.C_REQ_URL_HEAD + "Units/evolve") {
		_baseUnitSeqId = baseUnitSeqId;
		_materialUnitSeqIdList = materialUnitSeqIdList;
	}
	
	protected override void OnRequest() {
		JsonWriter		writer = NetworkManager.CreateJsonText4SessionID(false);
		writer.WritePropertyName("baseUnitSeqId");
		writer.Write(_baseUnitSeqId);
		// Same null-to-empty step as the sacrifice request.
		if (_materialUnitSeqIdList == null) {
			_materialUnitSeqIdList = new List<long>();
		}
		writer.WritePropertyName("materialUnitSeqIdList");
		// Same encoding as sacrifice: the list's JSON text inside a string value.
		writer.Write(JsonMapper.ToJson(_materialUnitSeqIdList));
		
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
		public	INetReqMypages_getAsyncMypageData.SUnit		unit;			// 更新したユニット情報
	}
}
