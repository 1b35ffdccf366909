/*
 * Asks the server to raise item capacity for the given si_uid and parses the reply into _data.
 * OnRequest writes si_uid into the session JSON object and starts the coroutine. The reply carries
 * the new item_max, stone_total, open_type and a refreshed shop_item_list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class INetReqShops_addItemCapacity : INetBase
{
	private uint _si_uid;

	public INetReqShops_addItemCapacity.SResponce _data;

	public INetReqShops_addItemCapacity(uint si_uid)
		: base(RESPONSE_CALLBACK_ID.REQUEST_SHOPS_ADDITEMCAPACITY, "http://production.project.example/Server/v13010/Shops/addItemCapacity")
	{
		this._si_uid = si_uid;
	}

	protected override void OnRequest()
	{
		LitJson.JsonWriter jsonWriter = NetworkManager.CreateJsonText4SessionID(false);

		jsonWriter.WritePropertyName("si_uid");
		// The cast selects the writer's long overload; every uint fits, so the value is unchanged.
		jsonWriter.Write((long)this._si_uid);

		jsonWriter.WriteObjectEnd();
		NetworkManager.Instance.reqStartCoroitine(this.m_response_callback_id, this.m_url, jsonWriter.ToString(), true);
	}

	protected override bool OnResponce(ResponseHeader header, string dataText)
	{
		if (dataText == null)
		{
			return false;
		}
		this._data = LitJson.JsonMapper.ToObject<INetReqShops_addItemCapacity.SResponce>(dataText);
		return true;
	}

	public class SResponce
	{
		public int item_max;

		public int stone_total;

		public uint open_type;

		public List<INetReqShops_getItemDisplayList.CShopItem> shop_item_list;
	}
}
