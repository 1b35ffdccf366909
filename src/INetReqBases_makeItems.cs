/*
 * Requests crafting of items listed by item ID and amount, then reads the reply's hawk_soul and
 * updated item list into _data.
 */
using System.Collections.Generic;
using LitJson;

/// 錬金工房生成
/// 
public class INetReqBases_makeItems : INetBase
{
    public SResponce _data;

    public class CMakeItem
	{
		public ulong		item_id;
		public int			add_amount;
	}

	List<CMakeItem>		_makeItemList;

	public INetReqBases_makeItems(List<CMakeItem> makeItemList) : base(RESPONSE_CALLBACK_ID.REQUEST_BASES_MAKEITEMS, NetDefines.C_REQ_URL_HEAD + "Bases/makeItems") {
		_makeItemList = makeItemList;
	}
	
	protected override void OnRequest() {
		JsonWriter		writer = NetworkManager.CreateJsonText4SessionID(false);
		
		// Replacing null with an empty list keeps the field a valid, empty list.
		if (_makeItemList == null) {
			_makeItemList = new List<CMakeItem>();
		}
		writer.WritePropertyName("makeItemList");
		// The list is turned into JSON text first and then written as a string value. For example,
		// one entry with item_id 7 and add_amount 1 becomes the string
		// "[{\"item_id\":7,\"add_amount\":1}]".
		writer.Write(JsonMapper.ToJson(_makeItemList));
		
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
		public	int								hawk_soul;
		public	List<INetReqMypages_getAsyncMypageData.SItem>			items;	
	}
}
