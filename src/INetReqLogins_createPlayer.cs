/*
 * Sends the player create-or-update request and parses its reply. OnRequest posts a body that
 * holds only the session fields written by NetworkManager. OnResponce maps the JSON into _data and
 * passes its uc on to NetworkManager.updateUc.
 */
using LitJson;


//リクエストの部品

public class INetReqLogins_createPlayer : INetBase
{
	//-----------------------------------------

	public class STitleData{
		public object tutorial;
	}

	public class SResponce{

		public uint		uc;				//	uniqueCase;
		public bool		is_create;		//	update or create
		public STitleData title_data;
	}

	public INetReqLogins_createPlayer.SResponce _data;

	//-----------------------------------------
	public INetReqLogins_createPlayer():
		base(
		RESPONSE_CALLBACK_ID.REQUEST_LOGINS_CREATEPLAYER,
		// Logins/createPlayer					POST	ゲーム状態の作成・更新
		"http://production.game-server.example/Server/v13010/Logins/createPlayer"
		)
	{
	}


	protected override void OnRequest ()
	{
		JsonWriter tmp = NetworkManager.CreateJsonText4SessionID( false );

		// Only the object end is written after the session fields, so the body carries nothing
		// else.
		tmp.WriteObjectEnd();

		NetworkManager.Instance.reqStartCoroitine( 
		                                          m_response_callback_id,
		                                          m_url,
		                                          tmp.ToString(),
		                                          true);
	}

	protected override bool OnResponce ( ResponseHeader header, string dataText )
	{
		// A null body reports failure and leaves _data and the stored uc unchanged.
		if ( dataText == null ) return false;

		_data = JsonMapper.ToObject<INetReqLogins_createPlayer.SResponce>( dataText );

		NetworkManager.updateUc( _data.uc );

		return	true;
	}
}
