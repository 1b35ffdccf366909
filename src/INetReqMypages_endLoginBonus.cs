/*
 * Posts the end-of-login-bonus request with only the session fields in its body. OnResponce
 * accepts any reply, including a null body, without reading it.
 */
using LitJson;

//リクエストの部品
public class INetReqMypages_endLoginBonus : INetBase
{
	//-----------------------------------------
	#region constructor
	public INetReqMypages_endLoginBonus():
		base(
		RESPONSE_CALLBACK_ID.REQUEST_MYPAGES_ENDLOGINBONUS,
		// Mypages/endLoginBonus				POST	ボーナス終了確認
		"http://production.game-server.example/Server/v13010/mypages/endLoginBonus"
		)
	{
	}

	#endregion

	protected override void OnRequest ()
	{
		JsonWriter tmp = NetworkManager.CreateJsonText4SessionID( false );
		
		tmp.WriteObjectEnd();
		
		NetworkManager.Instance.reqStartCoroitine( 
		                                          m_response_callback_id,
		                                          m_url,
		                                          tmp.ToString(),
		                                          true );
	}

	protected override bool OnResponce ( ResponseHeader header, string dataText )
	{
		// Always succeeds, and no response data is kept.
		return	true;
	}
}
