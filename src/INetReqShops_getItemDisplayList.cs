/*
 * Holds shop item display data and sends a service purchase by ID. INetReqShops_getItemDisplayList
 * only holds item entries and is not a request. INetReqShops_buyService posts sid to
 * Shops/buyService and parses the reply into remaining counts.
 */
using System.Collections.Generic;
using LitJson;

//売り切れ表示管理補助
public class INetReqShops_getItemDisplayList
{
    public class    CShopItem
    {
        public uint si_id;
        public int amount;
        public string price;
        public string old_price;
        public uint si_uid;
        public bool is_campaign;
        public long res_campaign_end_sec; //サーバより返ってきた正しい値を保持しておく
        public long campaign_end_view;
        public uint campaign_type;

        /// <summary>
        /// Private, so it is left out of JSON mapping and serves only campaign_end_sec.
        /// </summary>
        private CountDownTimer campaign_end_timer = new CountDownTimer();

        /// <summary>
        /// The setter keeps the raw received value in res_campaign_end_sec and starts the timer
        /// with it. The getter reads the timer, not res_campaign_end_sec.
        /// </summary>
        public long campaign_end_sec
        {
            get { return campaign_end_timer.remainTotalSeconds; }
            set
            {
                res_campaign_end_sec = value;
                campaign_end_timer.startTimer(value);
            }
        }
    }

    public class    CResponce
    {
        public List<CShopItem> item_list;
    }

    public CResponce _data;

}

public class	INetReqShops_buyService : INetBase
{

	uint			_sid;

	public class CResponce
	{
        public    uint          unit;   // 残りのユニット上限解放回数 
        public    uint          item;   // 残りのアイテム上限解放回数 
        public    uint          equip;  // 残りの装備上限解放回数
        public    uint          stamina;// 残りのスタミナ上限解放回数
        public    uint          kenka;  // 残りの喧嘩上限解放回数
        public    uint          cont;   // 残りの連続LV解放回数
    }

	public CResponce _data;

	public INetReqShops_buyService( uint sid):
		base(RESPONSE_CALLBACK_ID.REQUEST_SHOPS_ADDUNITCAPACITY, NetDefines.C_REQ_URL_HEAD + "Shops/buyService") {
		_sid = sid;
	}
	
	protected override void OnRequest() {
		JsonWriter		writer = NetworkManager.CreateJsonText4SessionID(false);
		writer.WritePropertyName("sid");
		// The uint is widened to long so it is written as a plain number.
		writer.Write((long)_sid);
		writer.WriteObjectEnd();
		
		NetworkManager.Instance.reqStartCoroitine(m_response_callback_id, m_url, writer.ToString());
	}
	
	protected override bool OnResponce(ResponseHeader header, string dataText) {
		if (dataText == null) {
			return false;
		}
		
		_data = JsonMapper.ToObject<CResponce>(dataText);
	
		return	true;
	}
}
