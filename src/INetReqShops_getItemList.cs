/*
 * Fetches the shop's item list with a bare session JSON object and parses the reply into _data.
 * The reply holds shop_item_list, which uses the same CShopItem type as the capacity and recovery
 * replies, together with mode_close_flags. A null body makes OnResponce return false without
 * touching _data.
 */
using System.Collections.Generic;

public class INetReqShops_getItemList : INetBase
{
	public INetReqShops_getItemList.SResponce _data;

	public INetReqShops_getItemList() : base(RESPONSE_CALLBACK_ID.REQUEST_SHOPS_GETITEMLIST, "http://production.project.example/Server/v13010/Shops/getItemList")
	{
	}

	protected override void OnRequest()
	{
		LitJson.JsonWriter jsonWriter = NetworkManager.CreateJsonText4SessionID(false);

		jsonWriter.WriteObjectEnd();
		NetworkManager.Instance.reqStartCoroitine(this.m_response_callback_id, this.m_url, jsonWriter.ToString(), true);
	}

	protected override bool OnResponce(ResponseHeader header, string dataText)
	{
		if (dataText == null)
		{
			return false;
		}
		this._data = LitJson.JsonMapper.ToObject<INetReqShops_getItemList.SResponce>(dataText);
		return true;
	}

	public class SResponce
	{
		public List<INetReqShops_getItemDisplayList.CShopItem> shop_item_list;

		public INetReqMypages_getSyncMypageData.SModeCloseFlags mode_close_flags;
	}
}
