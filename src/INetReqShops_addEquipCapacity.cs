/*
 * Asks the server to open more equipment slots for the given si_uid and parses the reply into
 * _data. The reply holds the new equipment cap, a stone total, an open_type code and a refreshed
 * shop item list whose element type comes from the item display request.
 */
using System.Collections.Generic;
using LitJson;

/// <summary>
/// 装備欄解放
/// </summary>
public class INetReqShops_addEquipCapacity : INetBase
{
    private uint _si_uid;
    public INetReqShops_addEquipCapacity.SResponce _data;
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public INetReqShops_addEquipCapacity(uint si_uid)
       : base(RESPONSE_CALLBACK_ID.REQUEST_SHOPS_ADDEQUIPCAPACITY, "http://api.game.example/Server/v13010/Shops/addEquipCapacity")
    {
        _si_uid = si_uid;
    }
    
    protected override void OnRequest()
    {
        JsonWriter json = NetworkManager.CreateJsonText4SessionID();
        json.WritePropertyName("si_uid");
        json.Write(_si_uid);
        
        json.WriteObjectEnd();
        NetworkManager.Instance.reqStartCoroitine(m_response_callback_id, m_url, json.ToString(), true);
    }
    
    protected override bool OnResponce(ResponseHeader header, string dataText)
    {
        if (dataText == null) 
        {
            return false;
        }        
        // Only a null body counts as failure; fields missing from the reply keep their defaults,
        // such as 0 or a null list.
        _data = JsonMapper.ToObject<SResponce>(dataText);
        return true;
    }
    
    #region responce class
    public class SResponce
    {
        public int equip_max;
        public int stone_total;
        public uint open_type;        
		public List<INetReqShops_getItemDisplayList.CShopItem> shop_item_list;
    }
    #endregion
}
