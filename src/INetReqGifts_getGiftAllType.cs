/*
 * Claims every present of one type in a single request and maps the reply. The flow matches the
 * single-present request: the type goes into the session JSON body, and OnResponce fills _data.
 * The response extends that request's response, so it carries the same result code and holdings,
 * plus a count and the refreshed box.
 */
using System.Collections.Generic;
using LitJson;

//リクエストの部品
// 種類を指定してプレゼントをまとめて受け取る
public class INetReqGifts_getGiftAllType : INetBase
{
	//-----------------------------------------

	public class SResponce : INetReqGifts_getGift.SResponce
	{
		public int		amount;			// 受け取った件数
		/// <summary>
		/// Reuses the box-list entry class, so entries here have the same shape as the list request
		/// returns.
		/// </summary>
		public List<INetReqGifts_getGiftList.SPresent>	presentList;	// 受け取り後の一覧
	}

	public INetReqGifts_getGiftAllType.SResponce _data;

	/// <summary>
	/// Sent as given with no range check, so a value outside 0–5 reaches the server unchanged.
	/// </summary>
	private int _type;

	//-----------------------------------------

	/// type は一覧の種類(0:全て 1:ユニット 2:アイテム 3:装備 4:その他 5:経験値)
	public INetReqGifts_getGiftAllType( int type ):
		base(
		RESPONSE_CALLBACK_ID.REQUEST_GIFTS_GETGIFTALL,
		// Gifts/getGiftAllType					POST	プレゼント一括受け取り
		"http://production.game-server.example/Server/v13010/Gifts/getGiftAllType"
		)
	{
		_type = type;
	}

	protected override void OnRequest ()
	{
		JsonWriter tmp = NetworkManager.CreateJsonText4SessionID( false );

		tmp.WritePropertyName("type");
		tmp.Write(_type);

		tmp.WriteObjectEnd();

		NetworkManager.Instance.reqStartCoroitine(
		                                          m_response_callback_id,
		                                          m_url,
		                                          tmp.ToString(),
		                                          true);
	}

	protected override bool OnResponce ( ResponseHeader header, string dataText )
	{
		// A null reply returns false and leaves _data untouched.
		if ( dataText == null ) return false;

		_data = NetJsonMapper.ToObject<INetReqGifts_getGiftAllType.SResponce>( dataText );

		return	true;
	}
}
