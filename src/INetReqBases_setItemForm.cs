/*
 * Sends a new layout of item slots to Bases/setItemForm and keeps the reply's result flag in
 * _data. The slot type is reused from the mypage data class, so the request carries whatever
 * fields that class serializes.
 */
using System.Collections.Generic;
using LitJson;

///	錬金素材配置変更
public class INetReqBases_setItemForm : INetBase
{
	// レスポンス
	public SResponce _data;

	
	
	// リクエスト
	private List<INetReqMypages_getAsyncMypageData.SItemFormSlot>		_itemFormation = null;
	
	
	public INetReqBases_setItemForm(
		List<INetReqMypages_getAsyncMypageData.SItemFormSlot>	itemFormation
	) : base(RESPONSE_CALLBACK_ID.REQUEST_BASES_SETITEMFORM, NetDefines.C_REQ_URL_HEAD + "Bases/setItemForm") {
		_itemFormation = itemFormation;
	}
	
	protected override void OnRequest()
	{
		JsonWriter		writer = NetworkManager.CreateJsonText4SessionID(false);
		
		if( _itemFormation == null) {
			// With no layout given, an empty list is sent instead of null.
			_itemFormation = new List<INetReqMypages_getAsyncMypageData.SItemFormSlot>();
		}
		writer.WritePropertyName("itemFormation");
		// The list is serialized to JSON text first and then written as a string value.
		writer.Write(JsonMapper.ToJson(_itemFormation));
		
		writer.WriteObjectEnd();
		
		NetworkManager.Instance.reqStartCoroitine(m_response_callback_id, m_url, writer.ToString());
	}
		
	protected override bool OnResponce(ResponseHeader header, string dataText)
	{
		if (dataText == null)
		{
			return false;
		}
		
		_data = JsonMapper.ToObject<SResponce>(dataText);
		
		return	true;
	}
		
	// データ構造 ////////////////////////////////////////
	public class SResponce
	{
		public	bool							result;	
	}
	
}
