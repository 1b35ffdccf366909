/*
 * Two equipment requests: plusEquipments sends base and material pairs for enhancement and gets
 * back a hawk_soul count. saleEquipments sends equipment sequence ids to sell and gets back money.
 * Both turn a null list into an empty one before building the body. Both write the list as
 * serialized JSON text stored in a string value, not as a nested array.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

// 強化
public class INetReqBases_plusEquipments : INetBase
{
    public SResponce _data;
    private List<CEquipPlus> _equipPlusList;
    
    public INetReqBases_plusEquipments(List<CEquipPlus> equipPlusList)
        : base(RESPONSE_CALLBACK_ID.REQUEST_BASES_PLUS_EQUIPMENTS, "http://api.game.example/Server/v13010/Bases/plusEquipments")
    {
        _equipPlusList = equipPlusList;
    }
    
    protected override void OnRequest()
    {
        JsonWriter json = NetworkManager.CreateJsonText4SessionID();
        // A null list becomes empty here, so the request still goes out, with "[]" as the list
        // text.
        if (_equipPlusList == null)
        {
            _equipPlusList = new List<CEquipPlus>();
        }
        json.WritePropertyName("equipPlusList");
        // JsonMapper.ToJson yields text such as [{"baseEquipSeqId":1,"materialEquipSeqId":2}],
        // which json.Write then stores as one quoted string value.
        json.Write(JsonMapper.ToJson(_equipPlusList));
        
        json.WriteObjectEnd();
        NetworkManager.Instance.reqStartCoroitine(m_response_callback_id, m_url, json.ToString(), true);
    }
    
    protected override bool OnResponce(ResponseHeader header, string dataText)
    {
        if (dataText == null)
        {
            return false;
        }

        _data = JsonMapper.ToObject<SResponce>(dataText);
        return true;
    }
    
    #region responce class
    /// <summary>
    /// Pairs a base equipment sequence id with a material one; the serialized field names are the
    /// member names.
    /// </summary>
    public class CEquipPlus
    {
        public long baseEquipSeqId;
        public long materialEquipSeqId;
    }
    
    public class SResponce
    {
        public int hawk_soul;
    }
    #endregion
}
// 強化 end

/// <summary>
/// 装備売却
/// </summary>
public class INetReqBases_saleEquipments : INetBase
{
    public SResponce _data;
    private List<long> _equipSeqIdList;
    
    public INetReqBases_saleEquipments(List<long> equipSeqIdList)
        : base(RESPONSE_CALLBACK_ID.REQUEST_BASES_SALE_EQUIPMENTS, "http://api.game.example/Server/v13010/Bases/saleEquipments")
    {
        _equipSeqIdList = equipSeqIdList;
    }
    
    protected override void OnRequest()
    {
        JsonWriter json = NetworkManager.CreateJsonText4SessionID();
        if (_equipSeqIdList == null) {
            _equipSeqIdList = new List<long>();
        }
        json.WritePropertyName("equipSeqIdList");
        // Serialized to text first, so the two ids 10 and 11 go out as the string "[10,11]".
        json.Write(JsonMapper.ToJson(_equipSeqIdList));
        
        json.WriteObjectEnd();
        NetworkManager.Instance.reqStartCoroitine(m_response_callback_id, m_url, json.ToString(), true);
    }
    
    protected override bool OnResponce(ResponseHeader header, string dataText)
    {
        if (dataText == null)
        {
            return false;
        }
        
        _data = JsonMapper.ToObject<SResponce>(dataText);
        return true;
    }
    
    #region responce class
    public class SResponce
    {
        public int money;
    }
    #endregion
}
