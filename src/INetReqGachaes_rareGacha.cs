/// 確定付きガチャを引く
/// 
using System.Collections.Generic;
using LitJson;

/// <summary>
/// Same request shape as the normal gacha, sent to a different endpoint. The reply carries stone
/// where the normal gacha's carries fp.
/// </summary>
public    class    INetReqGachaes_rareGacha : INetBase
{
	long			_id;
	uint			_num;

    public SResponce _data;

    public    INetReqGachaes_rareGacha(long id, uint num) :
		base(RESPONSE_CALLBACK_ID.REQUEST_GACHAES_RAREGACHA, NetDefines.C_REQ_URL_HEAD + "Gachaes/rareGacha/") {
		_id = id;
		_num = num;
	}

	protected override void OnRequest()
	{
		// The _UC variant of the session writer, shared with the normal gacha request.
		JsonWriter		writer = NetworkManager.CreateJsonText4SessionID_UC(false);
		
		// リクエストJson項目名
		// id : ガチャID
		// num	: 引く回数
		
		writer.WritePropertyName("id");
		writer.Write(_id);
		
		writer.WritePropertyName("num");
		// Widened from uint to long, which holds every uint value unchanged.
		writer.Write((long)_num);
		
		writer.WriteObjectEnd();
		
		NetworkManager.Instance.reqStartCoroitine(m_response_callback_id, m_url, writer.ToString());
	}
		
	protected override bool OnResponce(ResponseHeader header, string dataText) {
		if (dataText == null) {
			return false;
		}
		
		_data = JsonMapper.ToObject<SResponce>(dataText);
		// Refreshes the shared uc value right after parsing; if the reply has no uc key, 0 is
		// passed.
		NetworkManager.updateUc(_data.uc);
		
		return	true;
	}
	
	// データ構造 ////////////////////////////////////////
	public class    SResponce {
        public    bool                                  end_gacha;    // true:エンド
        public    List<SUnit_gacha>                     unit_list;        // ガチャで排出したユニット
		public    uint                                  uc; // ガチャを引いたあとの強化ポイント
		public    int                                   stone; // ガチャを引いたあとのスタミナ回復石
		public    INetReqMypages_getAsyncMypageData.CGachaItem     gacha_info; // ガチャを引いたあとのガチャの引ける状態のデータ
	}	
}
