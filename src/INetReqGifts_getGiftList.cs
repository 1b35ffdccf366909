/*
 * Fetches the contents of the present box. The request body holds only what
 * CreateJsonText4SessionID writes, because no property is added before the object is closed. The
 * reply becomes a list of SPresent entries, and the bulk-claim request reuses that class. An
 * entry's id is what a single claim sends back.
 */
using System.Collections.Generic;
using LitJson;

//リクエストの部品
// プレゼントボックスの一覧取得
public class INetReqGifts_getGiftList : INetBase
{
	//-----------------------------------------

	/// プレゼント1件
	public class SPresent
	{
		public ulong	id;				// プレゼントのID(受け取り時に送る)
		/// <summary>
		/// Identifies the contents, unlike id, which identifies the present entry itself.
		/// </summary>
		public ulong	uid;			// 中身のユニークID
		public int		amount;
		public int		unit_lv;
		public int		attribute;
		public int		rarity;
		public int		image_no;
		public int		category_no;	// 入手経路
		public string	msg;
		/// <summary>
		/// Kept as the raw string; nothing here parses it.
		/// </summary>
		public string	valid_date;		// 受取期限 yyyy/MM/dd
	}

	public class SResponce
	{
		public List<SPresent>	presentList;
	}

	public INetReqGifts_getGiftList.SResponce _data;

	//-----------------------------------------

	public INetReqGifts_getGiftList():
		base(
		RESPONSE_CALLBACK_ID.REQUEST_GIFTS_GETGIFTLIST,
		// Gifts/getGiftList					POST	プレゼント一覧取得
		"http://production.game-server.example/Server/v13010/Gifts/getGiftList"
		)
	{
	}

	protected override void OnRequest ()
	{
		JsonWriter tmp = NetworkManager.CreateJsonText4SessionID( false );

		// Closes the object opened by CreateJsonText4SessionID without adding anything, so only
		// the session fields are sent.
		tmp.WriteObjectEnd();

		NetworkManager.Instance.reqStartCoroitine(
		                                          m_response_callback_id,
		                                          m_url,
		                                          tmp.ToString(),
		                                          true);
	}

	protected override bool OnResponce ( ResponseHeader header, string dataText )
	{
		// A null reply returns false, so _data keeps its earlier value.
		if ( dataText == null ) return false;

		_data = NetJsonMapper.ToObject<INetReqGifts_getGiftList.SResponce>( dataText );

		return	true;
	}
}
