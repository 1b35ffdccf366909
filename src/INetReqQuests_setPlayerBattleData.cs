/*
 * Sends the chosen deck number, the party deck list and an optional item formation to the server
 * in one JSON request, and keeps the parsed result flag. The constructor only stores the three
 * values. OnRequest builds the body and starts the request coroutine. OnResponce parses the reply
 * into _data.
 */
using System.Collections.Generic;
using LitJson;

/// 出撃前の編成(使用パーティ・パーティ編成・持ち込みアイテム)をまとめて保存する
public class INetReqQuests_setPlayerBattleData : INetBase
{
	public SResponce	_data;

	private int _deckNo;
	private List<INetReqMypages_getSyncMypageData.SPartyDeck>		_partyDeckList;
	private List<INetReqMypages_getAsyncMypageData.SItemFormSlot>	_itemFormation;

	/// itemFormation が null のときは持ち込みアイテムを送らない(闘技場)
	public INetReqQuests_setPlayerBattleData(
		int deckNo,
		List<INetReqMypages_getSyncMypageData.SPartyDeck> partyDeckList,
		List<INetReqMypages_getAsyncMypageData.SItemFormSlot> itemFormation
	) : base(RESPONSE_CALLBACK_ID.REQUEST_QUESTS_SETPLAYERBATTLEDATA, NetDefines.C_REQ_URL_HEAD + "Quests/setPlayerBattleData") {
		_deckNo = deckNo;
		_partyDeckList = partyDeckList;
		_itemFormation = itemFormation;
	}

	protected override void OnRequest()
	{
		JsonWriter		writer = NetworkManager.CreateJsonText4SessionID(false);

		writer.WritePropertyName("deck_no");
		writer.Write(_deckNo);

		// A null party list is swapped for an empty one, so "partyDeckList" is always present in
		// the body, sent as an empty list.
		if( _partyDeckList == null) {
			_partyDeckList = new List<INetReqMypages_getSyncMypageData.SPartyDeck>();
		}
		writer.WritePropertyName("partyDeckList");
		// The list is serialized to its own JSON text and written as a string value, so the server
		// receives nested JSON text, not an array.
		writer.Write(JsonMapper.ToJson(_partyDeckList));

		// Unlike the party list, a null item formation leaves the property out entirely.
		if( _itemFormation != null) {
			writer.WritePropertyName("itemFormation");
			writer.Write(JsonMapper.ToJson(_itemFormation));
		}

		writer.WriteObjectEnd();

		NetworkManager.Instance.reqStartCoroitine(m_response_callback_id, m_url, writer.ToString(), true);
	}

	protected override bool OnResponce(ResponseHeader header, string dataText)
	{
		// With no body the parse is skipped, false is returned and _data keeps its previous value.
		if (dataText == null)
		{
			return false;
		}

		_data = JsonMapper.ToObject<SResponce>(dataText);

		return	true;
	}

	// データ構造 ////////////////////////////////////////
	public class SResponce
	{
		public bool		result;
	}
}
