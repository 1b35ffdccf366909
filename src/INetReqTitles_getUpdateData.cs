/*
 * Fetches a list of update notices with only the session data in the body, and maps them into
 * SResponce.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class INetReqTitles_getUpdateData : INetBase
{
	public SResponce _data = null;

	public INetReqTitles_getUpdateData() : base(RESPONSE_CALLBACK_ID.REQUEST_TUTORIALS_SETSTEP, "http://game-server.example/Server/v13010/Titles/getUpdateData")
	{

	}

	protected override void OnRequest()
	{
		LitJson.JsonWriter writer = NetworkManager.CreateJsonText4SessionID(false);
		writer.WriteObjectEnd();

		NetworkManager.Instance.reqStartCoroitine(this.m_response_callback_id, this.m_url, writer.ToString(), true);
	}

	protected override bool OnResponce(ResponseHeader header, string dataText)
	{
		if (dataText == null)
		{
			return false;
		}
		this._data = LitJson.JsonMapper.ToObject< SResponce >(dataText);
		return true;
	}


	public class SLeaf
	{
		public string caption;
		public string caption2;
		public string message;

		/// <summary>
		/// Joins caption and message with a colon: caption "A" and message "B" give "A:B". caption2
		/// is left out, and a null leaf throws.
		/// </summary>
		public static implicit operator string(SLeaf leaf)
		{
			return  (leaf.caption + ":" + leaf.message);
		}
	}

	public class SResponce
	{
		public List<SLeaf> updateData;
	}
}
