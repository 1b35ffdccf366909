/*
 * Uploads a battle action log in a shortened text form. OnRequest first writes every turn into a
 * separate JSON array through the two static writers, with the party and enemy conditions and each
 * character's actions. It then swaps long, repeated fragments for short codes and sends the
 * shortened text together with the code table. The table goes out reversed, so the receiver can
 * undo the swaps in reverse order.
 */
using LitJson;
using System.Collections.Generic;

public class INetReqBattles_registLog : INetBase
{
	// 文字列↓を置き換えて情報量削減処理
	private const string _dateTimeString = "yyyy-MM-ddTHH:mm:ss.fff";
	private const string _dateString = "yyyy-MM-ddT";

	private List<GameScreen.ActionHistory> _actionList;

	public INetReqBattles_registLog(List<GameScreen.ActionHistory> actionList) : base(RESPONSE_CALLBACK_ID.REQUEST_BATTLES_REGISTLOG, "http://game-server.example/Server/v13010/Battles/registLog")
	{
		_actionList = actionList;
	}

	/// <summary>
	/// Writes one array entry per character; conditionBit becomes an array of every uint in
	/// m_flags, in stored order.
	/// </summary>
	public static void write_condition(JsonWriter writer, List<GameScreen.ConditionHistory> conditionList)
	{
		writer.WriteArrayStart();
		foreach (GameScreen.ConditionHistory conditionHistory in conditionList)
		{
			writer.WriteObjectStart();
			writer.WritePropertyName("partyCharaID");
			writer.Write(conditionHistory.partyCharaID);
			writer.WritePropertyName("hp");
			writer.Write(conditionHistory.hp);
			writer.WritePropertyName("conditionBit");
			writer.WriteArrayStart();
			foreach (uint flagBit in conditionHistory.conditionBit.m_flags)
			{
				writer.Write(flagBit);
			}
			writer.WriteArrayEnd();
			writer.WriteObjectEnd();
		}
		writer.WriteArrayEnd();
	}

	/// <summary>
	/// Writes each action with its start time as text in the class's format, plus a nested array of
	/// its damage entries.
	/// </summary>
	public static void write_ActionHistoryOne(JsonWriter writer, List<GameScreen.ActionHistoryOne> historyList)
	{
		writer.WriteArrayStart();
		foreach (GameScreen.ActionHistoryOne history in historyList)
		{
			writer.WriteObjectStart();
			writer.WritePropertyName("partyCharaID");
			writer.Write(history.partyCharaID);
			writer.WritePropertyName("actionNo");
			writer.Write(history.actionNo);
			writer.WritePropertyName("actionStartTime");
			writer.Write(history.actionStartTime.ToString(_dateTimeString));
			writer.WritePropertyName("damageList");
			writer.WriteArrayStart();
			foreach (GameScreen.ActionHistoryOneDamage damage in history.damageList)
			{
				writer.WriteObjectStart();
				writer.WritePropertyName("tgtPartySide");
				writer.Write(damage.tgtPartySide);
				writer.WritePropertyName("tgtPartyCharaID");
				writer.Write(damage.tgtPartyCharaID);
				writer.WritePropertyName("damage");
				writer.Write(damage.damage);
				writer.WriteObjectEnd();
			}
			writer.WriteArrayEnd();
			writer.WriteObjectEnd();
		}
		writer.WriteArrayEnd();
	}

	/// <summary>
	/// Pairs a short code (key) with the longer text (val) that it stands for.
	/// </summary>
	private class CKeyVal
	{
		private string _key;
		private string _val;

		public CKeyVal(string key, string val)
		{
			this._key = key;
			this._val = val;
		}

		public string key
		{
			get
			{
				return this._key;
			}
		}

		public string val
		{
			get
			{
				return this._val;
			}
		}
	}

	//文字置き換え
	private string text2CompdText(string srcText, List<CKeyVal> dic)
	{
		// Replacements run in list order, each on the result of the ones before, so an earlier
		// entry takes its text first. For example, ,"hp":120 becomes ,#r120 and then !r120 once
		// the "!" entry turns ,# into !.
		string rescText = string.Copy(srcText);
		foreach (CKeyVal keyval in dic)
		{
			rescText = rescText.Replace(keyval.val, keyval.key);
		}
		return rescText;
	}

	//文字置換処理用ディクショナリを出力
	private void dictionary2JsonText(JsonWriter writer, List<CKeyVal> dic)
	{
		// Writes {"key":[...],"val":[...]} with both arrays in the same order, so index i of key
		// matches index i of val.
		writer.WriteObjectStart();
		writer.WritePropertyName("key");
		writer.WriteArrayStart();
		foreach (CKeyVal keyval in dic)
		{
			writer.Write(keyval.key);
		}
		writer.WriteArrayEnd();
		writer.WritePropertyName("val");
		writer.WriteArrayStart();
		foreach (CKeyVal keyval in dic)
		{
			writer.Write(keyval.val);
		}
		writer.WriteArrayEnd();
		writer.WriteObjectEnd();
	}

	protected override void OnRequest()
	{
		JsonWriter writer = NetworkManager.CreateJsonText4SessionID(false);
		// The action list goes into its own writer so its text can be shortened as a whole and
		// then sent as one string value.
		JsonWriter writerActionList = new JsonWriter();
		writerActionList.WriteArrayStart();
		foreach( GameScreen.ActionHistory actionHistory in _actionList)
		{
			writerActionList.WriteObjectStart();
		   	writerActionList.WritePropertyName("enemyBattleNo");        writerActionList.Write(actionHistory.enemyBattleNo);
	    	writerActionList.WritePropertyName("turnNum");              writerActionList.Write(actionHistory.turnNum);
	    	writerActionList.WritePropertyName("turnStartTime");        writerActionList.Write(actionHistory.turnStartTime.ToString(_dateTimeString));
	    	writerActionList.WritePropertyName("playerCondition");      write_condition(writerActionList, actionHistory.playerCondition);
	    	writerActionList.WritePropertyName("enemyCondition");       write_condition(writerActionList, actionHistory.enemyCondition);
			writerActionList.WritePropertyName("historyOnePlayer");     write_ActionHistoryOne(writerActionList, actionHistory.historyOnePlayer);
			writerActionList.WritePropertyName("historyOneEnemy");	    write_ActionHistoryOne(writerActionList, actionHistory.historyOneEnemy);
			writerActionList.WriteObjectEnd();
		}
		writerActionList.WriteArrayEnd();
		//文章圧縮処理
		List<CKeyVal> dic = new List<CKeyVal>();
		dic.Add(new CKeyVal( "#a", "\"enemyBattleNo\":"));
		dic.Add(new CKeyVal( "#b", "\"turnNum\":"));
		dic.Add(new CKeyVal( "#c", "\"turnStartTime\":\""));
		dic.Add(new CKeyVal( "#d", "\"historyOnePlayer\":"));
		dic.Add(new CKeyVal( "#e", "\"historyOneEnemy\":"));
		dic.Add(new CKeyVal( "#f", "\"partyCharaID\":"));
		dic.Add(new CKeyVal( "#g", "\"actionNo\":"));
		dic.Add(new CKeyVal( "#h", "\"actionStartTime\":\""));
		dic.Add(new CKeyVal( "#i", "\"damageList\":"));
		dic.Add(new CKeyVal( "#j", "\"tgtPartySide\":"));
		dic.Add(new CKeyVal( "#k", "\"tgtPartyCharaID\":"));
		// This entry must stay before the plain damage entry: once "damage": is replaced, no
		// "damage":- is left to match. A negative damage therefore shows as #l followed by its
		// magnitude.
		dic.Add(new CKeyVal( "#l", "\"damage\":-"));
		dic.Add(new CKeyVal( "#m", "\"damage\":"));
		dic.Add(new CKeyVal( "#n", "+09:00\""));
		dic.Add(new CKeyVal( "#o", "\"playerCondition\":"));
		dic.Add(new CKeyVal( "#p", "\"enemyCondition\":"));
		dic.Add(new CKeyVal( "#q", "\"conditionBit\":["));
		dic.Add(new CKeyVal( "#r", "\"hp\":"));
		dic.Add(new CKeyVal( "#s", "0,0,0,0]"));
		dic.Add(new CKeyVal( "*", "},{"));
		// With an empty list there is no date entry, and the table holds 21 pairs instead of 22.
		if( _actionList.Count > 0)
		{
			// Only the first turn's date prefix is coded, so turns on another date keep their full
			// dates.
			dic.Add(new CKeyVal( "@", _actionList[0].turnStartTime.ToString(_dateString)));
		}
		// Added last so it runs after every # code is in place, folding the comma in front of each
		// code into a single !.
		dic.Add(new CKeyVal( "!", ",#"));
		writer.WritePropertyName("cmpdActionList");
		writer.Write(text2CompdText(writerActionList.ToString(), dic));
		writer.WritePropertyName("dic");
		// Reversed only after the shortening, so the sent table starts with ! and ends with the
		// first code.
		dic.Reverse();
		dictionary2JsonText(writer, dic);
		writer.WriteObjectEnd();
		NetworkManager.Instance.reqStartCoroitine(this.m_response_callback_id, this.m_url, writer.ToString(), true);
	}

	protected override bool OnResponce(ResponseHeader header, string dataText)
	{
		if (dataText == null)
		{
			return false;
		}
		return true;
	}
}
