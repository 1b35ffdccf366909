/*
 * Fetches a list of opponents and parses it into _data, with OnRequest sending only the session
 * JSON object. Each SOpponent in the reply carries ranking figures, a leader unit, up to two
 * equips and title data. It also offers an escaped nickname and an equip_list that gathers the
 * equips that are present.
 */
using System.Collections.Generic;

public class INetReqKenkas_getOpponentData : INetBase
{
	public INetReqKenkas_getOpponentData.SResponce _data;

	public INetReqKenkas_getOpponentData() : base(RESPONSE_CALLBACK_ID.REQUEST_KENKAS_GETOPPONENTDATA, "http://production.project.example/Server/v13010/Kenkas/getOpponentData")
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
		this._data = LitJson.JsonMapper.ToObject<INetReqKenkas_getOpponentData.SResponce>(dataText);
		return true;
	}

	public class SOpponent
	{
		public ulong player_id;

		public string nickname_;

		public int lv;

		public uint win_cnt;

		public uint rank;

		public ulong point;

		public uint entry_cnt;

		public uint pt_bonus;

		public INetReqMypages_getAsyncMypageData.SUnit leader_unit_data;

		public INetReqMypages_getAsyncMypageData.SEquip equip;

		public INetReqMypages_getAsyncMypageData.SEquip equip_2;

		public INetReqMypages_getSyncMypageData.STitleInfo title_data;

		public string nickname
		{
			get
			{
				// Escapes markup in the stored nickname_ through NGUIText.BBEscape; setting the
				// property stores the raw value.
				return NGUIText.BBEscape(this.nickname_);
			}
			set
			{
				this.nickname_ = value;
			}
		}

		/// <summary>
		/// Builds a new array on each read, holding equip and then equip_2 and skipping nulls, so
		/// its length is 0 to 2; with only equip_2 set it has one element.
		/// </summary>
		public INetReqMypages_getAsyncMypageData.SEquip[] equip_list
		{
			get
			{
				List<INetReqMypages_getAsyncMypageData.SEquip> list = new List<INetReqMypages_getAsyncMypageData.SEquip>();
				if (this.equip != null)
				{
					list.Add(this.equip);
				}
				if (this.equip_2 != null)
				{
					list.Add(this.equip_2);
				}
				return list.ToArray();
			}
		}
	}

	public class SResponce
	{
		public List<INetReqKenkas_getOpponentData.SOpponent> opponentList;
	}
}
