/*
 * Sends a deck number and an optional list of party decks to Units/setPartyForm and keeps the
 * reply's result flag. With the default null list, OnRequest substitutes an empty one, so only
 * deck_no carries data.
 */
using System.Collections.Generic;
using LitJson;

public class INetReqUnits_setPartyForm : INetBase
{
	public SResponce	_data;
	
	int _deckNo;
	List<INetReqMypages_getSyncMypageData.SPartyDeck>	_partyDeckList;
	
	public INetReqUnits_setPartyForm(int deckNo, List<INetReqMypages_getSyncMypageData.SPartyDeck> partyDeckList = null) : base(RESPONSE_CALLBACK_ID.REQUEST_UNITS_SETPARTYFORM, NetDefines.C_REQ_URL_HEAD + "Units/setPartyForm") {
		_deckNo = deckNo;
		_partyDeckList = partyDeckList;
	}
	
	protected override void OnRequest()
	{
		JsonWriter		writer = NetworkManager.CreateJsonText4SessionID(false);
		
		
		writer.WritePropertyName("deck_no");
		writer.Write(_deckNo);
		
		if( _partyDeckList == null) {
			_partyDeckList = new List<INetReqMypages_getSyncMypageData.SPartyDeck>();
		}
		writer.WritePropertyName("partyDeckList");
		// ToJson renders the deck list to JSON text, which is written as a string value, not as a
		// nested array.
		writer.Write(JsonMapper.ToJson(_partyDeckList));
		
		
		writer.WriteObjectEnd();
		
		NetworkManager.Instance.reqStartCoroitine(m_response_callback_id, m_url, writer.ToString());
	}
		
		
	protected override bool OnResponce(ResponseHeader header, string dataText)
	{
		if (dataText == null)
		{
			return false;
		}
		
		// Reached only with non-null reply text; on null, _data keeps its previous value.
		_data = JsonMapper.ToObject<SResponce>(dataText);
		
		return	true;
	}
	
	// データ構造 ////////////////////////////////////////
	public class SResponce
	{
		public bool							result;
	}
}
