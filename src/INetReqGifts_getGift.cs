/*
 * Claims one present by its ID and turns the server's reply into a response object. The
 * constructor passes the callback ID and endpoint to the base constructor and keeps the ID.
 * OnRequest writes the ID into the session JSON body and starts the send through NetworkManager.
 * OnResponce later fills _data with the result code and the holdings after the claim.
 */
using System.Collections.Generic;
using LitJson;

//リクエストの部品
// プレゼントを1件受け取る
public class INetReqGifts_getGift : INetBase
{
	/// <summary>
	/// OK is 0 and the others count up in declared order, so NG_TIME_IS_OVER is 1 and
	/// NG_FRIEND_MAX_IS_OVER is 10; inserting or reordering members changes which server code each
	/// name matches.
	/// </summary>
	public enum RESULT
	{
		OK = 0,
		NG_TIME_IS_OVER,		// 受取期限切れ
		NG_SOME_IS_OVER,		// 一部が上限を超えたので受け取れなかった
		NG_CHARA_IS_OVER,
		NG_EQUIP_IS_OVER,
		NG_ITEM_IS_OVER,
		NG_KEY_IS_OVER,
		NG_MONEY_IS_OVER,
		NG_HAWK_SOUL_IS_OVER,
		NG_FP_IS_OVER,
		NG_FRIEND_MAX_IS_OVER,
	}

	//-----------------------------------------

	/// 経験値を受け取った後のプレイヤーの値
	public class SPresentExpData
	{
		public int		lv;
		public int		exp;
		public int		level_up_exp;
		public int		stamina;
		public int		stamina_max_time;
		public int		arena_ticket;
		public int		arena_ticket_max_time;
		public INetReqBattles_calcQuestResult.CLevelUpParam	lv_param;
	}

	/// 受け取った後の所持品とプレイヤーの値(所持数は受け取り後の合計)
	public class SPresentResult
	{
		public List<INetReqMypages_getAsyncMypageData.SUnit>	unitList;
		public Dictionary<long, INetReqMypages_getAsyncMypageData.SEquip>	equipList;
		public List<INetReqMypages_getAsyncMypageData.SItem>	itemList;
		public List<INetReqMypages_getAsyncMypageData.CQuestKey>	keyList;
		public int		money;
		public int		fp;
		public int		stone_total;
		public int		hawk_soul;
		public int		prev_friend_max;
		public int		friend_max;
		public int		recover_ticket;
		public SPresentExpData	exp_data;
	}

	/// <summary>
	/// Inherits SPresentResult so the result code sits in the same object as the holdings.
	/// </summary>
	public class SResponce : SPresentResult
	{
		public int		result;

		/// <summary>
		/// A code with no matching member still casts without error, so eResult can hold an unnamed
		/// value.
		/// </summary>
		public RESULT eResult
		{
			get
			{
				return ( RESULT )result;
			}
		}
	}

	public INetReqGifts_getGift.SResponce _data;

	private ulong _id;

	//-----------------------------------------

	public INetReqGifts_getGift( ulong id ):
		base(
		RESPONSE_CALLBACK_ID.REQUEST_GIFTS_GETGIFT,
		// Gifts/getGift						POST	プレゼント受け取り
		"http://production.game-server.example/Server/v13010/Gifts/getGift"
		)
	{
		_id = id;
	}

	protected override void OnRequest ()
	{
		// The writer must come back with a JSON object already open, because this method only adds
		// properties and then closes it.
		JsonWriter tmp = NetworkManager.CreateJsonText4SessionID( false );

		tmp.WritePropertyName("id");
		tmp.Write(_id);

		tmp.WriteObjectEnd();

		NetworkManager.Instance.reqStartCoroitine(
		                                          m_response_callback_id,
		                                          m_url,
		                                          tmp.ToString(),
		                                          true);
	}

	protected override bool OnResponce ( ResponseHeader header, string dataText )
	{
		// A null reply returns false and leaves _data as it was, still null if no reply has been
		// parsed.
		if ( dataText == null ) return false;

		_data = NetJsonMapper.ToObject<INetReqGifts_getGift.SResponce>( dataText );

		return	true;
	}
}
