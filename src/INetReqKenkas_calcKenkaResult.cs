/*
 * Reports a finished battle's outcome and statistics to the server and parses the computed score
 * and rewards into _data. The full constructor copies twenty-three values into private fields.
 * OnRequest writes each one under its own JSON key into the session object and starts the
 * coroutine, and OnResponce deserializes the reply. CResult then derives effPoints and oldPoints
 * from the returned point components.
 */
using System;
using System.Collections.Generic;

public class INetReqKenkas_calcKenkaResult : INetBase
{
	private string _token;

	private int _winLose;

	private int _totalMaxHp;

	private int _totalHp;

	private int _turn;

	private int _unitMax;

	private int _unitAlive;

	private int _enemyMax;

	private int _enemyAlive;

	private int _dsCount;

	private int _killUnitType0;

	private int _killUnitType1;

	private int _killUnitType2;

	private int _killUnitType3;

	private int _killUnitType4;

	private int _killUnitRare1;

	private int _killUnitRare2;

	private int _killUnitRare3;

	private int _killUnitRare4;

	private int _killUnitRare5;

	private int _killUnitRare6;

	private int _timeOut;

	private int _TurnMaxDamage;

	public INetReqKenkas_calcKenkaResult.SResponce _data;

	/// <summary>
	/// Leaves token null and every count zero, so OnRequest would send those defaults.
	/// </summary>
	public INetReqKenkas_calcKenkaResult() : base(RESPONSE_CALLBACK_ID.REQUEST_KENKAS_GETRESULT, "http://production.project.example/Server/v13010/Kenkas/calcKenkaResult")
	{
	}

	/// <summary>
	/// The parameters come as unitMax, enemyMax, unitAlive, enemyAlive, while the fields and the
	/// JSON use unitMax, unitAlive, enemyMax, enemyAlive. Each value is assigned by name, not
	/// position, so callers must follow the parameter order.
	/// </summary>
	public INetReqKenkas_calcKenkaResult(string token, int winLose, int totalMaxHp, int totalHp, int turn, int unitMax, int enemyMax, int unitAlive, int enemyAlive, int dsCount, int killUnitType0, int killUnitType1, int killUnitType2, int killUnitType3, int killUnitType4, int killUnitRare1, int killUnitRare2, int killUnitRare3, int killUnitRare4, int killUnitRare5, int killUnitRare6, int timeOut, int TurnMaxDamage) : base(RESPONSE_CALLBACK_ID.REQUEST_KENKAS_GETRESULT, "http://production.project.example/Server/v13010/Kenkas/calcKenkaResult")
	{
		this._token = token;
		this._winLose = winLose;
		this._totalMaxHp = totalMaxHp;
		this._totalHp = totalHp;
		this._turn = turn;
		this._unitMax = unitMax;
		this._unitAlive = unitAlive;
		this._enemyMax = enemyMax;
		this._enemyAlive = enemyAlive;
		this._dsCount = dsCount;
		this._killUnitType0 = killUnitType0;
		this._killUnitType1 = killUnitType1;
		this._killUnitType2 = killUnitType2;
		this._killUnitType3 = killUnitType3;
		this._killUnitType4 = killUnitType4;
		this._killUnitRare1 = killUnitRare1;
		this._killUnitRare2 = killUnitRare2;
		this._killUnitRare3 = killUnitRare3;
		this._killUnitRare4 = killUnitRare4;
		this._killUnitRare5 = killUnitRare5;
		this._killUnitRare6 = killUnitRare6;
		this._timeOut = timeOut;
		this._TurnMaxDamage = TurnMaxDamage;
	}

	/// <summary>
	/// Overrides INetBase to report false, unlike the friend requests, which keep the base value.
	/// </summary>
	public override bool isCancelEnable
	{
		get
		{
			return false;
		}
	}

	protected override void OnRequest()
	{
		LitJson.JsonWriter jsonWriter = NetworkManager.CreateJsonText4SessionID(false);

		jsonWriter.WritePropertyName("token");
		jsonWriter.Write(this._token);

		// _winLose goes out under the key winLoseDraw.
		jsonWriter.WritePropertyName("winLoseDraw");
		jsonWriter.Write(this._winLose);

		jsonWriter.WritePropertyName("totalMaxHp");
		jsonWriter.Write(this._totalMaxHp);

		jsonWriter.WritePropertyName("totalHp");
		jsonWriter.Write(this._totalHp);

		jsonWriter.WritePropertyName("turn");
		jsonWriter.Write(this._turn);

		jsonWriter.WritePropertyName("unitMax");
		jsonWriter.Write(this._unitMax);

		jsonWriter.WritePropertyName("unitAlive");
		jsonWriter.Write(this._unitAlive);

		jsonWriter.WritePropertyName("enemyMax");
		jsonWriter.Write(this._enemyMax);

		jsonWriter.WritePropertyName("enemyAlive");
		jsonWriter.Write(this._enemyAlive);

		jsonWriter.WritePropertyName("dsCount");
		jsonWriter.Write(this._dsCount);

		jsonWriter.WritePropertyName("killUnitType0");
		jsonWriter.Write(this._killUnitType0);

		jsonWriter.WritePropertyName("killUnitType1");
		jsonWriter.Write(this._killUnitType1);

		jsonWriter.WritePropertyName("killUnitType2");
		jsonWriter.Write(this._killUnitType2);

		jsonWriter.WritePropertyName("killUnitType3");
		jsonWriter.Write(this._killUnitType3);

		jsonWriter.WritePropertyName("killUnitType4");
		jsonWriter.Write(this._killUnitType4);

		jsonWriter.WritePropertyName("killUnitRare1");
		jsonWriter.Write(this._killUnitRare1);

		jsonWriter.WritePropertyName("killUnitRare2");
		jsonWriter.Write(this._killUnitRare2);

		jsonWriter.WritePropertyName("killUnitRare3");
		jsonWriter.Write(this._killUnitRare3);

		jsonWriter.WritePropertyName("killUnitRare4");
		jsonWriter.Write(this._killUnitRare4);

		jsonWriter.WritePropertyName("killUnitRare5");
		jsonWriter.Write(this._killUnitRare5);

		jsonWriter.WritePropertyName("killUnitRare6");
		jsonWriter.Write(this._killUnitRare6);

		jsonWriter.WritePropertyName("timeOut");
		jsonWriter.Write(this._timeOut);

		jsonWriter.WritePropertyName("TurnMaxDamage");
		jsonWriter.Write(this._TurnMaxDamage);

		jsonWriter.WriteObjectEnd();
		NetworkManager.Instance.reqStartCoroitine(this.m_response_callback_id, this.m_url, jsonWriter.ToString(), true);
	}

	protected override bool OnResponce(ResponseHeader header, string dataText)
	{
		if (dataText == null)
		{
			return false;
		}
		this._data = LitJson.JsonMapper.ToObject<INetReqKenkas_calcKenkaResult.SResponce>(dataText);
		return true;
	}

	/// <summary>
	/// Score breakdown returned by the server; effPoints and oldPoints are computed on the client
	/// from these fields.
	/// </summary>
	public class CResult
	{
		public uint wins;

		public uint loses;

		public uint draws;

		public uint p_base;

		public uint p_alive;

		public uint p_hp;

		public uint p_turn;

		public uint p_ds;

		public uint p_now;

		public float p_battle;

		public uint p_potential;

		public uint rank;

		public float p_limited;

		/// <summary>
		/// Sums p_base, p_alive, p_hp, p_turn, p_ds and p_potential, leaving out p_now. It
		/// multiplies the sum by p_battle rounded to three decimals and truncates to uint, then
		/// multiplies by p_limited rounded to three decimals and truncates again. Example:
		/// components summing to 200 with p_battle 1.5 give 300, and p_limited 0.8 then gives 240.
		/// </summary>
		public uint effPoints
		{
			get
			{
				uint num = (uint)((this.p_base + this.p_alive + this.p_hp + this.p_turn + this.p_ds + this.p_potential) * System.Math.Round((double)this.p_battle, 3));
				// Truncation happens at each step, so fractions are dropped twice; for example 201
				// × 1.5 = 301.5 becomes 301 before p_limited applies.
				return (uint)((double)num * System.Math.Round((double)this.p_limited, 3));
			}
		}

		/// <summary>
		/// Subtracts the points just earned from the current total, so p_now 1000 with effPoints
		/// 240 yields 760.
		/// </summary>
		public uint oldPoints
		{
			get
			{
				return this.p_now - this.effPoints;
			}
		}
	}

	/// <summary>
	/// Reward entry that reuses the quest reward type and exposes its inherited unit_lv as plus.
	/// </summary>
	public class CReward_kenkaResult : INetReqBattles_calcQuestResult.CReward
	{
		public int plus
		{
			get
			{
				return this.unit_lv;
			}
		}
	}

	/// <summary>
	/// Reply shape: the score breakdown, the reward list, a friend reference, and the arena and
	/// raid event data.
	/// </summary>
	public class SResponce
	{
		public INetReqKenkas_calcKenkaResult.CResult result;

		public List<INetReqKenkas_calcKenkaResult.CReward_kenkaResult> rewards;

		public INetReqMypages_getSyncMypageData.SPlayerRef friend;

		public INetReqHomes_getHomeData.SArenaEvent arena_event_data;

		public INetReqHomes_getHomeData.SRaidEvent raid_event_data;
	}
}
