/*
 * Requests battle data against a target player and parses the reply into _data. The request can
 * also carry a deck number, a party deck list and an arena flag. OnRequest writes all four values
 * into the session JSON object and starts the coroutine. The reply pairs the caller's party with
 * the target's and adds a token string and arena battle settings.
 */
using System.Collections.Generic;

public class INetReqKenkas_getBattleData : INetBase
{
	public INetReqKenkas_getBattleData.SResponce _data;

	private ulong _targetPlayerId;

	private int _deckNo;

	private List<INetReqMypages_getSyncMypageData.SPartyDeck> _partyDeckList;

	private bool _arenaFlag;

	public INetReqKenkas_getBattleData(ulong targetPlayerId, int deck_no = 0, List<INetReqMypages_getSyncMypageData.SPartyDeck> partyDeckList = null, bool arena_flag = false) : base(RESPONSE_CALLBACK_ID.REQUEST_KENKAS_GETBATTLEDATA, "http://production.project.example/Server/v13010/Kenkas/getBattleData")
	{
		this._targetPlayerId = targetPlayerId;
		this._deckNo = deck_no;
		this._partyDeckList = partyDeckList;
		this._arenaFlag = arena_flag;
	}

	protected override void OnRequest()
	{
		LitJson.JsonWriter jsonWriter = NetworkManager.CreateJsonText4SessionID(false);

		jsonWriter.WritePropertyName("targetPlayerId");
		jsonWriter.Write(this._targetPlayerId);

		jsonWriter.WritePropertyName("deck_no");
		jsonWriter.Write(this._deckNo);

		// A null list is replaced and stored back in the field, so the request always sends a list
		// and a repeat call reuses the empty one.
		if (this._partyDeckList == null)
		{
			this._partyDeckList = new List<INetReqMypages_getSyncMypageData.SPartyDeck>();
		}

		jsonWriter.WritePropertyName("partyDeckList");
		// The list is serialized first and then written as a string value, so the server receives
		// JSON text inside a string; an empty list arrives as the string "[]".
		jsonWriter.Write(LitJson.JsonMapper.ToJson(this._partyDeckList));

		jsonWriter.WritePropertyName("arena_flag");
		jsonWriter.Write(this._arenaFlag);

		jsonWriter.WriteObjectEnd();
		NetworkManager.Instance.reqStartCoroitine(this.m_response_callback_id, this.m_url, jsonWriter.ToString(), true);
	}

	protected override bool OnResponce(ResponseHeader header, string dataText)
	{
		if (dataText == null)
		{
			return false;
		}
		this._data = LitJson.JsonMapper.ToObject<INetReqKenkas_getBattleData.SResponce>(dataText);
		return true;
	}

	public class SArenaBattleData
	{
		public uint turn_cnt;

		public int bg_image_no;
	}

	public class SArenaParty
	{
		public ulong player_id;

		public string nickname_;

		public INetReqQuests_decideQuest.SParty party;

		public INetReqMypages_getSyncMypageData.STitleInfo title_data;

		/// <summary>
		/// The getter passes the raw nickname_ through NGUIText.BBEscape before it is shown; the
		/// setter stores values unescaped.
		/// </summary>
		public string nickname
		{
			get
			{
				return NGUIText.BBEscape(this.nickname_);
			}
			set
			{
				this.nickname_ = value;
			}
		}
	}

	public class SResponce
	{
		public INetReqKenkas_getBattleData.SArenaBattleData arenaBattleData;

		public INetReqKenkas_getBattleData.SArenaParty party;

		public INetReqKenkas_getBattleData.SArenaParty targetParty;

		public string token;
	}
}
