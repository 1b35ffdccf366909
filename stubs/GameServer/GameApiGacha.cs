// Stand-in for the game server: the gacha list of mypages/getAsyncMypageData and Gachaes/normalGacha (friend points),
// rareGacha (stones), tutorialGacha, and the box gacha (getBoxGachaData, boxGachaStone, boxGachaMedal, boxGachaStepup):
// a box holding a fixed number of units per rarity tier, drawn until empty, then refilled at the next step.
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace GameServer
{
	public sealed partial class ServerPlayer
	{
		/// <summary>Box gacha medals (medal id → amount), the box step and what is left in the box per rarity tier 1-6.</summary>
		public Dictionary<int, int> Medals = new Dictionary<int, int> { { 1, 30 } };
		public int BoxStep = 1;
		public int[] Box;
		public bool TutorialGachaDone;
	}

	public sealed partial class GameApi
	{
		const int BoxSteps = 3, MedalCost = 10;
		// id, g_type (1 friend, 2 rare, 3 rare ×10, 4 box), cost, continue_count, bonus_count
		static readonly (int id, int type, uint cost, int count, int bonus)[] Gachas = { (1, 1, 10, 1, 0), (2, 2, 5, 1, 0), (3, 3, 50, 10, 1), (4, 4, 5, 1, 0) };
		static readonly (int count, int cost)[] BoxButtons = { (1, 5), (10, 45) };
		public Random GachaRandom { get; set; } = new Random();

		object GachaInfo() => Obj("gacha_ico", Player.Fp >= Gachas[0].cost ? 1 : 0, "list", Gachas.Select(g => (object)Obj("id", g.id, "g_id", g.id, "g_type", g.type,
			"cost", g.cost, "continue_count", g.count, "bonus_count", g.bonus, "msg_detail", "", "resourceNo", g.id, "res_size", 0, "res_prio", 10 - g.id,
			"start_at", g.type == 4 ? BoxStartAt : 0, "end_at", g.type == 4 ? BoxEndAt : 0, "recommendList", g.type == 2 || g.type == 3 ? new[] { Obj("g_uid", g.id, "unit_id", TierBest) } : Empty)).ToList());
		/// <summary>The box gacha's period (Unix seconds): from a day before the server started to a week after, as its banner and its box show.</summary>
		static readonly long BoxStartAt = DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 86400, BoxEndAt = BoxStartAt + 8 * 86400;
		/// <summary>The stone gachas recommend the best unit of their highest tier (g_uid keys the gacha's pick-up texts).</summary>
		const ulong TierBest = 12;

		/// <summary>A unit of a rarity tier: tiers 1-4 are the catalogue's units, 5-6 evolved forms of the rarest.</summary>
		ulong TierUnit(int tier) => tier <= 4 ? (ulong)((tier - 1) * 3 + 1 + GachaRandom.Next(3)) : (ulong)(EvolvedOffset + 10 + GachaRandom.Next(3));

		/// <summary>Rarity tier of a draw: friend points 70/25/5 % for tiers 1-3, stones 60/30/10 % for tiers 2-4.</summary>
		int RollTier(bool rare)
		{
			int n = GachaRandom.Next(100);
			return rare ? (n < 60 ? 2 : n < 90 ? 3 : 4) : (n < 70 ? 1 : n < 95 ? 2 : 3);
		}

		Dictionary<string, object> GachaUnit(ulong id)
		{
			ServerPlayer.Unit u = GainUnit(id, out bool first);
			Player.Count("gacha");
			var j = Fields(u);
			j["first"] = first ? 1 : 0;
			return j;
		}

		/// <summary>The game draws with the unit box full and warns only past UnitMax + 100 (objectWarningDialog.LimitPlusUnit); the units drawn overfill the box.</summary>
		bool RoomFor() => Player.Units.Count <= Player.UnitMax + 100;

		static int[] BoxMax(int step) => new[] { 20, 10, 5, 2, 1, step >= 2 ? 1 : 0 };
		int[] Box => Player.Box ??= BoxMax(Player.BoxStep);
		int BestTier() { int[] max = BoxMax(Player.BoxStep); return Array.FindLastIndex(max, m => m > 0); }
		bool BoxEmpty => Box.Sum() == 0;
		bool BoxOver => BoxEmpty && Player.BoxStep >= BoxSteps;
		bool StepupEnable => Box[BestTier()] == 0 && Player.BoxStep < BoxSteps;

		/// <summary>The box's state; a consume entry's min_rare..max_rare are rare_list positions (tier - 1).</summary>
		object BoxData(long id)
		{
			int[] max = BoxMax(Player.BoxStep);
			return Obj("gacha_id", id, "disp_type", 0,
				"rare_list", Enumerable.Range(0, 6).Select(t => (object)Obj("best_uid", (long)Uid(GlobalType.Unit, t < 4 ? (ulong)(t * 3 + 3) : (ulong)(EvolvedOffset + 12)),
					"remain_num", Box[t], "max_num", max[t])).ToList(),
				"stone_list", BoxButtons.Select((b, i) => (object)Obj("button_id", i, "count", b.count, "cost", b.cost, "sale_state", 0)).ToList(),
				"medal_list", Player.Medals.Select(m => (object)Obj("id", m.Key, "uid", 1000 + m.Key, "amount", m.Value)).ToList(),
				"consume_list", Player.Medals.Select(m => (object)Obj("uid", 1000 + m.Key, "min_rare", 0, "max_rare", 2, "cost", MedalCost, "howk_msg_id", -1,
					"enable", m.Value >= MedalCost)).Append(Obj("uid", (long)Uid(GlobalType.Diamond, 0), "min_rare", 0, "max_rare", 5,
					"cost", BoxButtons[0].cost, "howk_msg_id", -1, "enable", !BoxEmpty)).ToList(),	// the stone draws, under the stone's global uid
				"box_gacha_data", Obj("howk_msg_id", -1, "sale_msg_id", -1, "is_stepup_enable", StepupEnable, "start_at", BoxStartAt, "end_at", BoxEndAt));
		}

		/// <summary>Draws up to n units out of the box, from rarity tiers lo..hi (1-based), each weighted by what is left.</summary>
		List<object> DrawBox(int n, int lo, int hi)
		{
			var results = new List<object>();
			for (int k = 0; k < n; k++)
			{
				int total = 0;
				for (int t = lo - 1; t < hi; t++) total += Box[t];
				if (total == 0) break;
				int pick = GachaRandom.Next(total), tier = lo - 1;
				while (pick >= Box[tier]) pick -= Box[tier++];
				Box[tier]--;
				ulong unit = TierUnit(tier + 1);
				results.Add(Obj("uid", (long)Uid(GlobalType.Unit, unit), "val", 1, "unit", GachaUnit(unit)));
			}
			return results;
		}

		/// <summary>A box reply; is_end_gacha (no results) when the box is over: drawn empty at its last step, nothing drawn or paid.</summary>
		Dictionary<string, object> BoxReply(long id, List<object> results) =>
			Obj("is_end_gacha", results == null, "ret_list", results ?? new List<object>(), "box_gacha_data", BoxData(id), "gacha_info", GachaInfo(), "uc", (long)++Player.Uc);

		void AddGacha()
		{
			On("Gachaes/normalGacha", req =>
			{
				var g = Gachas.FirstOrDefault(x => x.id == Num(req, "id") && x.type == 1);
				int num = (int)Num(req, "num");
				if (g.id == 0 || num < 1 || num > 10 || !RoomFor()) return BadParams();
				if (Player.Fp < g.cost * num) return Short();
				Player.Fp -= (int)g.cost * num;
				var units = Enumerable.Range(0, num).Select(i => GachaUnit(TierUnit(RollTier(false)))).ToList();
				return Obj("end_gacha", false, "unit_list", units, "uc", (long)++Player.Uc, "fp", Player.Fp, "gacha_info", GachaInfo());
			});
			On("Gachaes/rareGacha", req =>
			{
				var g = Gachas.FirstOrDefault(x => x.id == Num(req, "id") && (x.type == 2 || x.type == 3));
				int num = (int)Num(req, "num");
				if (g.id == 0 || num != g.count + g.bonus || !RoomFor()) return BadParams();
				if (Player.Stone < g.cost) return Short();
				Player.Stone -= (int)g.cost;
				var units = Enumerable.Range(0, num).Select(i => GachaUnit(TierUnit(RollTier(true)))).ToList();
				return Obj("end_gacha", false, "unit_list", units, "uc", (long)++Player.Uc, "stone", Player.Stone, "gacha_info", GachaInfo());
			});
			On("Gachaes/tutorialGacha", req =>
			{
				// Once only, free: one unit of tier 3.
				if (Player.TutorialGachaDone) return BadParams();
				Player.TutorialGachaDone = true;
				return Obj("unit_list", new[] { GachaUnit(TierUnit(3)) });
			});
			On("Gachaes/getBoxGachaData", req => BoxData(Num(req, "id")));
			On("Gachaes/boxGachaStone", req =>
			{
				int num = (int)Num(req, "num");
				var b = BoxButtons.FirstOrDefault(x => x.count == num);
				if (BoxOver) return BoxReply(Num(req, "id"), null);
				if (b.count == 0 || BoxEmpty || !RoomFor()) return BadParams();
				if (Player.Stone < b.cost) return Short();
				Player.Stone -= b.cost;
				var reply = BoxReply(Num(req, "id"), DrawBox(num, 1, 6));
				reply["stone_num"] = Player.Stone;
				return reply;
			});
			On("Gachaes/boxGachaMedal", req =>
			{
				int medal = (int)Num(req, "uid") - 1000, num = (int)Num(req, "num");
				if (!Player.Medals.ContainsKey(medal) || num < 1 || !RoomFor()) return BadParams();
				if (BoxOver) return BoxReply(Num(req, "id"), null);
				if (Player.Medals[medal] < MedalCost * num) return Short();
				List<object> results = DrawBox(num, 1, 3);
				Player.Medals[medal] -= MedalCost * results.Count;	// only the draws the box could give are paid
				return BoxReply(Num(req, "id"), results);
			});
			On("Gachaes/boxGachaStepup", req =>
			{
				if (!StepupEnable) return BadParams();
				Player.BoxStep++;
				Player.Box = BoxMax(Player.BoxStep);
				var reply = BoxReply(Num(req, "id"), new List<object>());
				reply.Remove("ret_list");
				return reply;
			});
		}
	}
}
