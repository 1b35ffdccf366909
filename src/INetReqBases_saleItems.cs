/*
 * Sells items given as master-data ID and count, then reads back the new money total and the item
 * slot list.
 */
using System.Collections.Generic;
using LitJson;

/// アイテム売却
/// 
public class INetReqBases_saleItems : INetBase
{
	// レスポンス
	public SResponce _data;

	
	
	// リクエスト
	public class CSaleItem
	{
		public ulong		item_id;			// 売却したアイテムのマスターデータID
		public int			amount;
	}

	List<CSaleItem>		_saleItemList;	// 売却したアイテムのマスターデータIDのリスト

	public INetReqBases_saleItems(List<CSaleItem> saleItemList) :
		base(RESPONSE_CALLBACK_ID.REQUEST_BASES_SALEITEMS, NetDefines.C_REQ_URL_HEAD + "Bases/saleItems") {
		_saleItemList = saleItemList;
	}
	
	protected override void OnRequest() {
		JsonWriter		writer = NetworkManager.CreateJsonText4SessionID(false);
		
		// リクエストJson項目名
		// saleItemList	: [{item_id(売却したアイテムのマスターデータID), amount(int, 売却数)},]
		
		if (_saleItemList == null) {
			// Null becomes an empty list, so an empty saleItemList is sent rather than null.
			_saleItemList = new List<CSaleItem>();
		}
		writer.WritePropertyName("saleItemList");
		// The array is rendered by ToJson and then written with Write(string), so the field's
		// value is that JSON text as a quoted string.
		writer.Write(JsonMapper.ToJson(_saleItemList));
		
		writer.WriteObjectEnd();
		
		NetworkManager.Instance.reqStartCoroitine(m_response_callback_id, m_url, writer.ToString());
	}
		
		
	protected override bool OnResponce(ResponseHeader header, string dataText) {
		if (dataText == null) {
			return false;
		}
		
		// _data is set only when reply text is present; on null it keeps its previous value and
		// false is returned.
		_data = JsonMapper.ToObject<SResponce>(dataText);

		return	true;
	}

	
	// データ構造 ////////////////////////////////////////
	public class    SResponce {
		public	int						money;				// 更新された所持金
		public	List<INetReqMypages_getAsyncMypageData.SItemFormSlot>	itemFormation;		// 配置分を切り詰めた統合データはここで返ってくる
		
	}
}
