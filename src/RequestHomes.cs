/*
 * Three requests follow one pattern: start from the session-id JSON writer, add their own fields,
 * close the object and start the request coroutine under their callback id. setFootPrintFlag sends
 * a flag number and ignores the reply. getFootPrintFlag and the title-screen request map a
 * non-null reply into _data, giving foot_print_flag and bg_img_id respectively.
 */
using UnityEngine;

public class INetReqHomes_setFootPrintFlag : INetBase 
{
	private int _flag_num; 

	public INetReqHomes_setFootPrintFlag(int flag_num) : base(RESPONSE_CALLBACK_ID.REQUEST_HOME_SET_FOOT_PRINT_FLAG, serverURL + "Homes/setFootPrintFlag")
	{
		_flag_num = flag_num; 
	}
	protected override void OnRequest()
	{
		LitJson.JsonWriter jw = NetworkManager.CreateJsonText4SessionID(false);

		jw.WritePropertyName("flag_num"); jw.Write(_flag_num); 
		jw.WriteObjectEnd();

		NetworkManager.Instance.reqStartCoroitine(m_response_callback_id, m_url, jw.ToString(), true);
	}
	protected override bool OnResponce(ResponseHeader header, string dataText)
	{
		// Returns true even for a null body, so this request never reports a failed reply and
		// keeps no data.
		return true;
	}		
}

#region アクセス解析の為に最初に来た画面
public class INetReqHomes_getFootPrintFlag : INetBase 
{

	public INetReqHomes_getFootPrintFlag() : base(RESPONSE_CALLBACK_ID.REQUEST_HOME_GET_FOOT_PRINT_FLAG, serverURL + "Homes/getFootPrintFlag")
	{
	}
	protected override void OnRequest()
	{
		LitJson.JsonWriter jw = NetworkManager.CreateJsonText4SessionID(false);
		
		jw.WriteObjectEnd();
		
		NetworkManager.Instance.reqStartCoroitine(m_response_callback_id, m_url, jw.ToString(), true);
	}
	protected override bool OnResponce(ResponseHeader header, string dataText)
	{		
		if(null == dataText) return false;
		
		_data = LitJson.JsonMapper.ToObject<SResponce>(dataText);

		return true;
	}		
	
	public SResponce _data;
	
	public class SResponce
	{
		public int	foot_print_flag;
	}
}
#endregion
#region メンテナンスタイトル画面
public class INetReqTitleScreen_getData : INetBase 
{
	public INetReqTitleScreen_getData() : base(RESPONSE_CALLBACK_ID.REQUEST_TITLE_BG, serverURL + "Clients/getTitleScreen")
	{
	}

	protected override void OnRequest()
	{
		LitJson.JsonWriter jw = NetworkManager.CreateJsonText4SessionID(false);
		
		jw.WriteObjectEnd();
		
		// Passes false as the last argument, where the other requests in these files pass true.
		NetworkManager.Instance.reqStartCoroitine(m_response_callback_id, m_url, jw.ToString(),false);
	}
	
	protected override bool OnResponce(ResponseHeader header, string dataText)
	{		
		if(null == dataText) return false;
		
		_data = LitJson.JsonMapper.ToObject<SResponce>(dataText);

		return true;
	}		
	
	public SResponce _data;
	
	public class SResponce
	{
		public int	bg_img_id;
	}
}
#endregion
