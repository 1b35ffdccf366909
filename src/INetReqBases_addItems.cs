/*
 * Sends a list of table item numbers to Bases/addItems and reads back the updated money and item
 * list. The constructor only stores the list. OnRequest appends the list to the session JSON
 * object, closes that object and starts the request. OnResponce later fills _data from the reply
 * text.
 */
using System.Collections.Generic;
using LitJson;

/// 錬金工房アイテム生成
/// 1日に1回だけ無料で錬金アイテムを生成。
public class INetReqBases_addItems : INetBase
{
	public SResponce	_data;
	
	public	List<int>	_tableItemNoList;

	public INetReqBases_addItems(List<int> tableItemNoList) :
		base(RESPONSE_CALLBACK_ID.REQUEST_BASES_ADDITEMS, NetDefines.C_REQ_URL_HEAD + "Bases/addItems") {
		_tableItemNoList = tableItemNoList;
	}
	
	protected override void OnRequest() {
		JsonWriter		writer = NetworkManager.CreateJsonText4SessionID(false);
		
		
		writer.WritePropertyName("tableItemNoList");
		// A null list is sent as a JSON null, not as an empty array; the string cast selects the
		// Write(string) overload.
		if( _tableItemNoList != null) {
			writer.WriteArrayStart();
			foreach( int itemNo in _tableItemNoList){
				 writer.Write( itemNo);
			}
			writer.WriteArrayEnd();
		}
		else{
			writer.Write( (string)null);
		}

		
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
	public class    SResponce {
		public	int						money;	// 所持金
		public	List<INetReqMypages_getAsyncMypageData.SItem>	items;	
	}
	
}
