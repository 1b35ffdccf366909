/*
 * Draws a normal gacha the given number of times and parses the drawn units and updated gacha
 * state into _data. OnResponce also pushes the returned uc value into NetworkManager, so that
 * shared value is refreshed as soon as the reply is parsed.
 */
using System.Collections.Generic;
using LitJson;

/// 通常ガチャを引く
/// 
public    class    INetReqGachaes_normalGacha : INetBase
{
	long							_id;
	uint							_num;

	public SResponce _data;
	
	public    INetReqGachaes_normalGacha(long id, uint num) :
		base(RESPONSE_CALLBACK_ID.REQUEST_GACHAES_NORMALGACHA, NetDefines.C_REQ_URL_HEAD + "Gachaes/normalGacha") {
		_id = id;
		_num = num;
	}

	protected override void OnRequest()
	{
		// Uses the _UC variant of the session JSON writer, as the rare gacha request does.
		JsonWriter		writer = NetworkManager.CreateJsonText4SessionID_UC(false);
		
		// リクエストJson項目名
		// id : ガチャID
		// num	: 引く回数
		
		writer.WritePropertyName("id");
		writer.Write(_id);
		writer.WritePropertyName("num");
		// The uint count is widened to long, which holds every uint value, so it goes out as a
		// plain number.
		writer.Write((long)_num);
		
		writer.WriteObjectEnd();
		
		NetworkManager.Instance.reqStartCoroitine(m_response_callback_id, m_url, writer.ToString());
	}
		
	protected override bool OnResponce(ResponseHeader header, string dataText) {
		if (dataText == null) {
			return false;
		}
		
		
		_data = JsonMapper.ToObject<SResponce>(dataText);
		// This runs after parsing, so a reply without a uc key passes the field's default of 0.
		NetworkManager.updateUc(_data.uc);
		return	true;
	}
	
	// データ構造 ////////////////////////////////////////
	public class    SResponce {
        public    bool                                  end_gacha;    // true:エンド
		public	List<SUnit_gacha>						unit_list;		// ガチャで排出したユニット
		public    uint                                  uc; // ガチャを引いたあとの強化ポイント
		public    int                                   fp;
		public    INetReqMypages_getAsyncMypageData.CGachaItem     gacha_info; // ガチャを引いたあとのガチャの引ける状態のデータ
	}	
}
