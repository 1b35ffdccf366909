/*
 * Four request classes cover a box gacha: getBoxGachaData fetches its current state, and
 * boxGachaMedal, boxGachaStone and boxGachaStepup each send an action and receive the outcome. The
 * three action requests build their body with CreateJsonText4SessionID_UC and, after parsing, pass
 * the reply's uc to NetworkManager.updateUc, while the data request uses the plain session body.
 * Each action reply embeds a getBoxGachaData.SResponce as box_gacha_data, so the refreshed state
 * has the same shape whichever request returned it. Draw results arrive as lists of
 * SBoxGachaResult.
 */
using UnityEngine;
using System.Collections.Generic;

using LitJson;

public class INetReqGachaes_getBoxGachaData : INetBase
{
	private long _id;
	public SResponce	_data;

	public INetReqGachaes_getBoxGachaData(long id)
		: base(RESPONSE_CALLBACK_ID.REQUEST_GACHAES_GET_BOX_GACHA_DATA, "http://api.game.example/Server/v13010/Gachaes/getBoxGachaData")
	{
		_id = id;
	}

	protected override void OnRequest()
	{
		// The writer comes back with an object already open, so only the "id" property is added
		// before WriteObjectEnd closes it.
		JsonWriter json = NetworkManager.CreateJsonText4SessionID ();
		json.WritePropertyName ("id");
		json.Write(_id);
		json.WriteObjectEnd();
		NetworkManager.Instance.reqStartCoroitine (m_response_callback_id, m_url, json.ToString (), true);
	}
	protected override bool OnResponce (ResponseHeader header, string dataText)
	{
		if (dataText == null) {
			return false;
		}
		_data = JsonMapper.ToObject<SResponce> (dataText);
		return true;
	}

	public class CRareData
	{
		public long best_uid;				// ベストな結果ユニット
		public int remain_num;				// 結果の残り数
		public int max_num;					// 元の数
	}
	public class CMedalData
	{
		public int	id;
		public long	uid;
		public int	amount;
	}
	public class CConsumeData
	{
		public long uid;		// ソウルの種別
		public int min_rare;	// この結果以上のレアに変更できない
		public int max_rare;	// この結果以下のレアに変更できない
		public int cost;		// ソウルの使用数
		public int howk_msg_id;	// 置換え表示用メッセージID(-1=なし)
		public bool enable;		// 使用可/不可true=可
	}
	public class CStoneData
	{
		public int button_id; 	//ボタンのID
		public int count;		//抽選回数
		public int cost;		//消費ストーン
		public int sale_state;	//セール状態(ENUM_SALE_STATE_TYPE)
	}
	public class CBoxGachaData
	{
		public int howk_msg_id;	//ボックスガチャ専用の専用メッセージ
		public int sale_msg_id;	//セール開催メッセージID
		public bool is_stepup_enable;	//ステップアップ可能なら true
		public long start_at;	//ボックスガチャ開催開始時間
		public long end_at;	//ボックスガチャ開催終了時間
	}

	/// <summary>
	/// Gathers the lists above and the gacha-wide settings; the medal, stone and step-up replies
	/// reuse this class for their box_gacha_data field.
	/// </summary>
	public class SResponce
	{				
		public List<CMedalData> medal_list;
		public List<CRareData> rare_list;
		public List<CStoneData> stone_list;
		public List<CConsumeData> consume_list;
		public CBoxGachaData box_gacha_data;
	    //魔法ガチャ用パラメータ(ハク様通信)
	    public int gacha_id;
	    public int disp_type;           //魔法ガチャのrankかてぃあのもの(enum BOX_GACHA_DISP_TYPE)
	}
}

/// <summary>
/// Element of ret_list in both the medal and stone replies.
/// </summary>
public class SBoxGachaResult
{
	public long uid;		//ItemならばID ,UnitならばUIDか職業id

	public int val;		//Item 

	public SUnit_gacha unit;

}

public class INetReqGachaes_boxGachaMedal : INetBase
{
	long _id;
	long _uid;
	int _num;
	public SResponce	_data;
	
	/// <summary>
	/// id, uid and num are written into the body unchanged, in that order.
	/// </summary>
	public INetReqGachaes_boxGachaMedal(long id, long uid,int num)
		: base(RESPONSE_CALLBACK_ID.REQUEST_GACHAES_BOX_GACHA_MEDAL, "http://api.game.example/Server/v13010/Gachaes/boxGachaMedal")
	{
		_id = id;
		_uid = uid;
		_num = num;
	}
	
	protected override void OnRequest()
	{
		// This _UC body variant is paired with the updateUc call in OnResponce, as in the stone
		// and step-up requests.
		JsonWriter json = NetworkManager.CreateJsonText4SessionID_UC();
		json.WritePropertyName ("id");
		json.Write(_id);
		json.WritePropertyName("uid");
		json.Write(_uid);
		json.WritePropertyName("num");
		json.Write(_num);
		json.WriteObjectEnd();
		NetworkManager.Instance.reqStartCoroitine (m_response_callback_id, m_url, json.ToString (), true);
	}
	protected override bool OnResponce (ResponseHeader header, string dataText)
	{
		if (dataText == null) {
			return false;
		}
		_data = JsonMapper.ToObject<SResponce> (dataText);
		// Runs only after parsing, so the uc from this reply reaches NetworkManager; a reply
		// without uc passes the uint default 0.
		NetworkManager.updateUc(_data.uc);
		return true;
	}
	
	
	public class SResponce
	{				
		public bool			is_end_gacha;	//終了したか
		public List<SBoxGachaResult> ret_list;//ガチャの結果が取得される
		public INetReqGachaes_getBoxGachaData.SResponce box_gacha_data;
		public INetReqMypages_getAsyncMypageData.CGachaItem gacha_info;	//ガチャ情報
		public uint uc;
	}
}

public class INetReqGachaes_boxGachaStone : INetBase
{
	long _id;
	int _num;
	public SResponce	_data;
	
	public INetReqGachaes_boxGachaStone(long id,int num)
		: base(RESPONSE_CALLBACK_ID.REQUEST_GACHAES_BOX_GACHA_STONE, "http://api.game.example/Server/v13010/Gachaes/boxGachaStone")
	{
		_id = id;
		_num = num;
	}
	
	protected override void OnRequest()
	{
		JsonWriter json = NetworkManager.CreateJsonText4SessionID_UC();
		json.WritePropertyName ("id");
		json.Write(_id);
		json.WritePropertyName("num");
		json.Write(_num);
		json.WriteObjectEnd();
		NetworkManager.Instance.reqStartCoroitine (m_response_callback_id, m_url, json.ToString (), true);
	}
	protected override bool OnResponce (ResponseHeader header, string dataText)
	{
		if (dataText == null) {
			return false;
		}
		// Same order as the medal request: parse the body first, then forward uc.
		_data = JsonMapper.ToObject<SResponce> (dataText);
		NetworkManager.updateUc(_data.uc);
		return true;
	}
	
	
	public class SResponce
	{				
		public bool		is_end_gacha;	//終了したか
		public List<SBoxGachaResult> ret_list;//ガチャの結果が取得される
		/// <summary>
		/// Only the stone reply has this field; the medal and step-up replies do not.
		/// </summary>
		public int stone_num;
		public INetReqGachaes_getBoxGachaData.SResponce box_gacha_data;
		public INetReqMypages_getAsyncMypageData.CGachaItem gacha_info;	//ガチャ情報
		public uint uc;
	}
}

public class INetReqGachaes_boxGachaStepup : INetBase
{
	long _id;
	public SResponce	_data;
	
	/// <summary>
	/// Step-up sends only the gacha id; its reply carries no ret_list, only the end flag, gacha
	/// info, refreshed box data and uc.
	/// </summary>
	public INetReqGachaes_boxGachaStepup(long id)
		: base(RESPONSE_CALLBACK_ID.REQUEST_GACHAES_BOX_GACHA_STEPUP, "http://api.game.example/Server/v13010/Gachaes/boxGachaStepup")
	{
		_id = id;
	}
	
	protected override void OnRequest()
	{
		JsonWriter json = NetworkManager.CreateJsonText4SessionID_UC();
		json.WritePropertyName ("id");
		json.Write(_id);
		json.WriteObjectEnd();
		NetworkManager.Instance.reqStartCoroitine (m_response_callback_id, m_url, json.ToString (), true);
	}
	protected override bool OnResponce (ResponseHeader header, string dataText)
	{
		if (dataText == null) {
			return false;
		}
		_data = JsonMapper.ToObject<SResponce> (dataText);
		// Forwards uc exactly as the draw requests do.
		NetworkManager.updateUc(_data.uc);
		return true;
	}
	
	
	public class SResponce
	{				
		public bool		is_end_gacha;	//終了したか
		public INetReqMypages_getAsyncMypageData.CGachaItem gacha_info;	//ガチャ情報
		public INetReqGachaes_getBoxGachaData.SResponce box_gacha_data;
		public uint uc;
	}
}
