/*
 * Sends the end-of-battle report and keeps the server's true/false result in _data. The
 * constructor only stores the battle counters. OnRequest writes them in a fixed order into one
 * session JSON object, putting empty lists in place of null ones, and OnResponce maps the reply
 * into SResponce.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class INetReqBattles_endBattle : INetBase
{
	public SResponce _data = null;

	private List<SUseItem> _useItemList;
	private long _combo_cnt;
	private List<Dictionary<int, int>> _skill_cnt_list;
	private long _skill5_cnt;
	private long _guard_cnt;
	private long _replacement_cnt;
	private long _max_dmg_per_turn;//1ターンに与える最大ダメージ
	private long _max_combo_per_turn;//1ターンに決める最大のコンボ数
	private long _crystal_cnt;
	private int _result;
	private int _end_battle_no;
	private long _heart_crystal_cnt;//ハートクリスタル消費数
	private List<uint> _use_conbination_list;
	private int _combi_skill_cnt;//コンビネーションスキルで定めた、スキル発動数

	public INetReqBattles_endBattle(long combo_cnt, List<Dictionary<int, int>> skill_cnt_list, long skill5_cnt, long guard_cnt, long replacement_cnt, long max_dmg_per_turn, long max_combo_per_turn, long crystal_cnt, long heart_crystal_cnt, int result, int end_battle_no, List<SUseItem> useItemList, List<uint> use_combination_list, int combi_skill_cnt) : base(RESPONSE_CALLBACK_ID.REQUEST_BATTLES_ENDBATTLE, "http://game-server.example/Server/v13010/Battles/endBattle")
	{
		this._useItemList = useItemList;
		this._combo_cnt = combo_cnt;
		this._skill_cnt_list = skill_cnt_list;
		this._skill5_cnt = skill5_cnt;
		this._guard_cnt = guard_cnt;
		this._replacement_cnt = replacement_cnt;
		this._max_dmg_per_turn = max_dmg_per_turn;
		this._max_combo_per_turn = max_combo_per_turn;
		this._crystal_cnt = crystal_cnt;
		this._result = result;
		this._end_battle_no = end_battle_no;
		this._heart_crystal_cnt = heart_crystal_cnt;
		this._use_conbination_list = use_combination_list;
		this._combi_skill_cnt = combi_skill_cnt;
	}

	public override bool isCancelEnable
	{
		get{
			return false;
		}
	}
	protected override void OnRequest()
	{
		JsonWriter writer = NetworkManager.CreateJsonText4SessionID(false);
		// アイテム使用情報
		writer.WritePropertyName("useItemList");
		// A null item list is replaced, and the empty list stays in the field for any later send.
		if (this._useItemList == null) this._useItemList = new List<SUseItem>();
		{
			writer.Write(JsonMapper.ToJson(this._useItemList));
		}
		writer.WritePropertyName("combo_cnt");
		writer.Write(_combo_cnt);
		writer.WritePropertyName("skill_cnt");
		if(_skill_cnt_list == null)
		{
			_skill_cnt_list = new List<Dictionary<int, int>>();
		}
		writer.WriteArrayStart();
		// Each dictionary becomes one JSON object whose int keys turn into string names: a list
		// holding {3:2, 7:1} writes [{"3":2,"7":1}]. An empty list writes [].
		foreach(Dictionary<int, int> id in _skill_cnt_list)
		{
			writer.WriteObjectStart();
			foreach(KeyValuePair<int, int> pair in id)
			{
				writer.WritePropertyName(pair.Key.ToString());
				writer.Write(pair.Value);
			}
			writer.WriteObjectEnd();
		}
		writer.WriteArrayEnd();
		writer.WritePropertyName("skill5_cnt");
		writer.Write(_skill5_cnt);
		writer.WritePropertyName("guard_cnt");
		writer.Write(_guard_cnt);
		writer.WritePropertyName("replacement_cnt");
		writer.Write(_replacement_cnt);
		writer.WritePropertyName("max_dmg_per_turn");
		writer.Write(_max_dmg_per_turn);
		writer.WritePropertyName("max_combo_per_turn");
		writer.Write(_max_combo_per_turn);
		writer.WritePropertyName("crystal_cnt");
		writer.Write(_crystal_cnt);

		// ハートクリスタル消費数
		writer.WritePropertyName("heart_crystal_cnt");
		writer.Write(_heart_crystal_cnt);

		writer.WritePropertyName("result");
		writer.Write(_result);
		writer.WritePropertyName("end_battle_no");
		writer.Write(_end_battle_no);
		
		// コンビネーション情報
		if (this._use_conbination_list == null) this._use_conbination_list = new List<uint>();
		{
			writer.WritePropertyName("use_combination_list");
			writer.Write(JsonMapper.ToJson(this._use_conbination_list));
		}
		
		writer.WritePropertyName("combi_skill_cnt");
		writer.Write(_combi_skill_cnt);
		
		// The object is closed last, so every property above must be written before the text is
		// taken.
		writer.WriteObjectEnd();
		NetworkManager.Instance.reqStartCoroitine(this.m_response_callback_id, this.m_url, writer.ToString(), true);
	}

	protected override bool OnResponce(ResponseHeader header, string dataText)
	{
		// A null body returns false; otherwise the result flag is read from the reply.
		if (dataText == null)
		{
			return false;
		}
		this._data = JsonMapper.ToObject<SResponce>(dataText);
		return true;
	}

	/// <summary>
	/// One used item per entry, serialised through JsonMapper into the useItemList string.
	/// </summary>
	public class SUseItem
	{
		public int slot_no;
		public ulong item_id;
		public int amount;
	}

	public class SResponce
	{
		public bool result;
	}
}
