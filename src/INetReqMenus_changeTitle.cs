/*
 * Posts the chosen title id to Menus/changeTitle and keeps the parsed reply in _data, where
 * eResult exposes the numeric result code as a RESULT value.
 */
using UnityEngine;
using System;

public class INetReqMenus_changeTitle : INetBase
{
	private UInt64 _title_id; 
	private UInt64 title_id;
	
	public INetReqMenus_changeTitle(UInt64 title_id) : base(RESPONSE_CALLBACK_ID.REQUEST_CHANGE_TITLE, serverURL + "Menus/changeTitle")
	{
		_title_id = title_id; 
	}
	protected override void OnRequest()
	{
		LitJson.JsonWriter jw = NetworkManager.CreateJsonText4SessionID(false);
		
		jw.WritePropertyName("title_id"); jw.Write(_title_id); 
		jw.WriteObjectEnd();
		
		NetworkManager.Instance.reqStartCoroitine(m_response_callback_id, m_url, jw.ToString(), true);
	}
	protected override bool OnResponce(ResponseHeader header, string dataText)
	{
		if(null == dataText) return false;
		
		_data = LitJson.JsonMapper.ToObject<SResponce>(dataText);
		
		return true;
	}	
	
	public enum RESULT
	{
		OK,
		NG_LIMIT
	}
	
	public SResponce _data;
	
	public class SResponce
	{
		public int result;
		/// <summary>
		///  称号情報
		/// </summary>
		public INetReqMypages_getSyncMypageData.STitleInfo title_data;

		public RESULT eResult
		{
			get
			{
				// The cast cannot fail: 0 gives OK, 1 gives NG_LIMIT, and any other code gives an
				// unnamed RESULT value that matches neither.
				return ( RESULT )result;
			}
		}
	}
}
