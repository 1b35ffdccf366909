/*
 * Asks the server for the result of a finished quest, named by a return key, and keeps the parsed
 * reply in _data. OnRequest puts return_key into the session JSON body and starts the send.
 * OnResponce later fills _data from the reply text. Callers then read the quest, reward, drop,
 * level-up and old player figures from the nested classes.
 */
using System.Collections.Generic;
using LitJson;

public class INetReqBattles_calcQuestResult : INetBase
{
	public CResponce _data = null;

	private string _return_key;

	public INetReqBattles_calcQuestResult(string return_key) : base(RESPONSE_CALLBACK_ID.REQUEST_BATTLES_CALCQUESTRESULT, "http://game-server.example/Server/v13010/Battles/calcQuestResult")
	{
		this._return_key = return_key;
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
		// ulong.Parse throws on a null, non-numeric or out-of-range key, so the constructor's
		// string must hold a plain unsigned number such as "123".
		ulong return_key = ulong.Parse(this._return_key);
		writer.WritePropertyName("return_key");
		writer.Write(return_key);
		writer.WriteObjectEnd();
		NetworkManager.Instance.reqStartCoroitine(this.m_response_callback_id, this.m_url, writer.ToString(), true);
	}

	protected override bool OnResponce(ResponseHeader header, string dataText)
	{
		// A null body returns false and leaves _data as it was; any other text is mapped field by
		// field into CResponce.
		if (dataText == null)
		{
			return false;
		}
		this._data = JsonMapper.ToObject<CResponce>(dataText);
		return true;
	}


	public class CQuest
	{
		public ulong quest_id;
		public int chapter;
		public int money;
		public int exp;
		public int hawk_soul;
		public int clear_count;
		public int point;
		public int eventId;
		public uint story_type;

		// 初回クリアですか？
		public bool isFirstClear
		{
			// True only at exactly 1: a clear_count of 2 or of 0 gives false.
			get { return ( this.clear_count == 1 ); }
		}
	}
	
	public class CDropMaterial
	{
		public ulong id;
		public int amount;
		public int image_no;
	}

	public class CUnit
	{
		public ulong id;
		public long unit_seq_id;
		public int rarity;
		public int growth_type;
		public int lv;
		public int first;
		public int image_no;
		public int attribute;
	}

	public class CLevelUpParam
	{
		public int friend_max;
		public int cost_max;
		public int stamina_max;
	}

	public class CLevelUp
	{
		public int start_lv;
		public List<int> up_exp;
		public CLevelUpParam befor;
		public CLevelUpParam after;
	}

	public class CPlayerData
	{
		public int old_exp;
		public int old_hawk;
		public int old_money;
		public int old_point;
	}
	
	public class CReward
	{
		public ulong uid;
		public int amount;
		public int unit_growth_type;
		public int unit_lv;
	}

	public class CRewards
	{
		public List<CReward> first;
		public List<CReward> normal;
		public List<CReward> point;
	}

	public class CResponce
	{
		public CQuest quest;
		public List<CDropMaterial> get_materials;
		public List<CUnit> get_units;
		public CLevelUp level_up;
		public CPlayerData player_data;
		public CRewards rewards;
		public INetReqMypages_getSyncMypageData.SPlayerRef helper;
		public bool is_review;
	}
}
