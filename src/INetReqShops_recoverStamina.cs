/*
 * Recovers stamina through the shop for the given si_uid and parses the reply into _data. The
 * request path matches the power recovery request. The reply differs by carrying stamina and
 * stamina_max_time in player_data and by mapping result 1 to NG_STAMINA_MAX.
 */
using System.Collections.Generic;

public class INetReqShops_recoverStamina : INetBase
{
	private uint _si_uid;

	public INetReqShops_recoverStamina.SResponce _data;

	public INetReqShops_recoverStamina(uint si_uid)
		: base(RESPONSE_CALLBACK_ID.REQUEST_SHOPS_RECOVERSTAMINA, "http://production.project.example/Server/v13010/Shops/recoverStamina")
	{
		this._si_uid = si_uid;
	}

	protected override void OnRequest()
	{
		LitJson.JsonWriter jsonWriter = NetworkManager.CreateJsonText4SessionID(false);

		jsonWriter.WritePropertyName("si_uid");
		// Sent as a long; every uint value fits unchanged.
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
		this._data = LitJson.JsonMapper.ToObject<INetReqShops_recoverStamina.SResponce>(dataText);
		return true;
	}

	public enum RESULT
	{
		OK,
		NG_STAMINA_MAX
	}

	public class SResultPlayerData
	{
		public int stamina;

		public int stamina_max_time;
	}

	public class SResponce
	{
		public INetReqShops_recoverStamina.SResultPlayerData player_data;

		public int result;

		public int stone_total;

		public uint open_type;

		public List<INetReqShops_getItemDisplayList.CShopItem> shop_item_list;

		/// <summary>
		/// A plain cast from result, so values beyond 1 come back as unnamed RESULT values rather
		/// than as an error.
		/// </summary>
		public INetReqShops_recoverStamina.RESULT eResult
		{
			get
			{
				return (INetReqShops_recoverStamina.RESULT)this.result;
			}
		}
	}
}
