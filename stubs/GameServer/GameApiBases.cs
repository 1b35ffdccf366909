// Stand-in for the game server: the pub (base, smithy, chemist), the item and equipment catalogue, and
// Bases/powerUp (also the pub data read), addItems, setWaiter, makeEquipments, plusEquipments, saleEquipments,
// evolveEquipments, makeItems and saleItems. Items are kept by unique id (type in the top 8 bits), equipment by its number
// (equipment_id, equip_id: the number, as equipmentEvolutionData counts the pieces held).
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using Equip = GameServer.ServerPlayer.Equip;
using Item = GameServer.ServerPlayer.Item;

namespace GameServer
{
	public sealed partial class ServerPlayer
	{
		/// <summary>Pub facility levels and experience: 0 base, 1 smithy, 2 chemist.</summary>
		public int[] PubLv = { 1, 1, 1 }, PubExp = { 0, 0, 0 };
		/// <summary>What guests left on the tables (money or materials), collected by Bases/addItems.</summary>
		public List<Item> Table = new List<Item>();
		public DateTime TableAt = DateTime.UtcNow;
		public long Waiter = -1;	// the pub's assistant (unit_seq_id), -1 for none
	}

	public sealed partial class GameApi
	{
		const int TableSec = 600;
		/// <summary>table_items is a list of places: 5 tables of 10 (PubGimmickManager), null where nothing lies.</summary>
		const int TableSlots = 50;
		static readonly int[] PubExpList = { 0, 100, 200, 400, 800, 1600 };	// index = level; level 6 is the top

		// Items: materials 1-4 (left on the tables), consumables 11-13 (made by the chemist). Equipment 1-6: odd main, even sub.
		static int ItemPrice(ulong uid) => (uid & 0xffff) > 10 ? 50 : 10;
		static ushort EquipRarity(ulong uid) => (ushort)((uid & 0xffff) + 1 >> 1);
		static ulong EquipEvolved(ulong uid) => (uid & 0xffff) <= 4 ? uid + 2 : 0;

		sealed class Recipe { public ulong Id; public int Lv, Hawk; public (ulong item, int n)[] Materials; }
		static ulong ItemUid(int n) => Uid(GlobalType.Item, (ulong)n);
		static readonly Recipe[] ItemRecipes =
		{
			new Recipe { Id = ItemUid(11), Lv = 1, Hawk = 10, Materials = new[] { (ItemUid(1), 2) } },
			new Recipe { Id = ItemUid(12), Lv = 2, Hawk = 20, Materials = new[] { (ItemUid(2), 2), (ItemUid(3), 1) } },
			new Recipe { Id = ItemUid(13), Lv = 3, Hawk = 40, Materials = new[] { (ItemUid(3), 2), (ItemUid(4), 2) } },
		};
		static readonly Recipe[] EquipRecipes = Enumerable.Range(1, 6).Select(n => new Recipe { Id = Uid(GlobalType.Equip, (ulong)n), Lv = (n + 1) / 2,
			Hawk = 20 * n, Materials = new[] { (ItemUid((n - 1) % 4 + 1), 1 + n / 2) } }).ToArray();

		Item AddItem(ulong uid, int n)
		{
			Item item = Player.Items.Find(x => x.item_id == uid);
			if (item == null) Player.Items.Add(item = new Item { item_id = uid, image_no = (int)(uid & 0xffff), sell_price = ItemPrice(uid), is_new = 1 });
			item.amount += n;	// no cap: the game counts a held amount in blocks of 99 (item_max counts the blocks); amount_max is what a formation slot carries
			Player.Collected.Add(uid);
			return item;
		}

		Equip NewEquip(ulong uid)
		{
			int id = (int)(uid & 0xffff);
			var e = new Equip { equip_seq_id = Player.NextSeq++, equipment_id = Common.GlobalWork.GetUnitItemEquipId(uid), category = id % 2 == 1 ? 1 : 2, icon_type = id % 2 == 1 ? 1 : 2,
				image_no = id, rarity = EquipRarity(uid), sell_price = 100 * EquipRarity(uid), is_new = 1 };
			Player.Equips[e.equip_seq_id] = e;
			Player.Collected.Add(uid);
			return e;
		}

		/// <summary>Hawk soul for plus fusion: by rarity, by the plus steps of both pieces (CEquipPlusHawkSoul).</summary>
		static List<object> PlusHawkList() => Enumerable.Range(1, 6).Select(r => (object)Obj("rarity", r, "hawk_soul", Enumerable.Range(1, 10).Select(i => 10 * r * i).ToList())).ToList();

		int TableMax => 2 + Player.PubLv[0];

		/// <summary>One table item every TableSec seconds since the last, alternating money and a material, up to TableMax.</summary>
		void FillTable()
		{
			ServerPlayer p = Player;
			if (p.Table.Count >= TableMax) { p.TableAt = DateTime.UtcNow; return; }
			while (p.Table.Count < TableMax && (DateTime.UtcNow - p.TableAt).TotalSeconds >= TableSec)
			{
				p.TableAt = p.TableAt.AddSeconds(TableSec);
				int n = p.Table.Count;
				ulong uid = n % 2 == 0 ? Uid(GlobalType.Money, 1) : ItemUid(1 + n / 2 % 4);
				p.Table.Add(new Item { item_id = uid, image_no = (int)(uid & 0xffff), amount = n % 2 == 0 ? 50 * p.PubLv[0] : 1 });
			}
		}

		object Craftman(int i) => Obj("lv", Player.PubLv[i], "exp", Player.PubExp[i], "lvup_exp", Player.PubLv[i] < PubExpList.Length ? PubExpList[Player.PubLv[i]] : 0, "lvup_exp_list", PubExpList);
		static object Materials(Recipe r) => r.Materials.Select(m => (object)Obj("item_id", m.item, "image_no", (int)(m.item & 0xffff), "cost", m.n)).ToList();

		/// <summary>The pub data (INetReqBases_powerUp.SBase).</summary>
		object PigBase()
		{
			FillTable();
			ServerPlayer p = Player;
			bool full = p.Table.Count >= TableMax;
			return Obj("pigBase", Obj("pigBase", Craftman(0), "table_items", Enumerable.Range(0, TableSlots).Select(i => i < p.Table.Count ? p.Table[i] : null).ToList(), "table_item_max", TableMax,
					"next_generate_time", full ? 0 : Math.Max(1, TableSec - (int)(DateTime.UtcNow - p.TableAt).TotalSeconds), "table_is_full", full,
					"guest_min", 1, "guest_max", 1 + p.PubLv[0], "weiter_unit_seq_id", p.Waiter, "base_drop_money", 50 * p.PubLv[0]),
				"smithy", Obj("smithy", Craftman(1), "equipList", EquipRecipes.Where(r => r.Lv <= p.PubLv[1]).Select(r => (object)Obj("equip_id", Common.GlobalWork.GetUnitItemEquipId(r.Id),
					"image_no", (int)(r.Id & 0xffff), "materials", Materials(r), "hawk_soul_cost", r.Hawk, "rarity", EquipRarity(r.Id))).ToList()),
				"chemist", Obj("chemist", Craftman(2), "itemList", ItemRecipes.Where(r => r.Lv <= p.PubLv[2]).Select(r => (object)Obj("item_id", r.Id,
					"image_no", (int)(r.Id & 0xffff), "materials", Materials(r), "hawk_soul_cost", r.Hawk)).ToList()));
		}

		/// <summary>Checks and spends what a list of recipes (id, add_amount) needs; answers the recipes and amounts, or null when short.</summary>
		List<(Recipe r, int n)> Spend(JsonData list, string idKey, Recipe[] recipes, int facility)
		{
			var orders = new List<(Recipe r, int n)>();
			if (list == null || !list.IsArray) return orders;
			for (int i = 0; i < list.Count; i++)
			{
				Recipe r = recipes.FirstOrDefault(x => Common.GlobalWork.GetUnitItemEquipId(x.Id) == Common.GlobalWork.GetUnitItemEquipId((ulong)Num(list[i], idKey)) && x.Lv <= Player.PubLv[facility]);
				int n = (int)Num(list[i], "add_amount");
				if (r == null || n < 1) return null;
				orders.Add((r, n));
			}
			if (orders.Sum(o => o.r.Hawk * o.n) > Player.Hawk) return null;
			foreach (var g in orders.SelectMany(o => o.r.Materials.Select(m => (m.item, need: m.n * o.n))).GroupBy(m => m.item))
				if ((Player.Items.Find(x => x.item_id == g.Key)?.amount ?? 0) < g.Sum(m => m.need)) return null;
			foreach (var o in orders)
			{
				Player.Hawk -= o.r.Hawk * o.n;
				foreach (var m in o.r.Materials) Player.Items.Find(x => x.item_id == m.item).amount -= m.n * o.n;
			}
			Player.Items.RemoveAll(x => x.amount <= 0);
			return orders;
		}

		void AddBases()
		{
			On("Bases/powerUp", req =>
			{
				JsonData list = req != null && req.Keys.Contains("investedMoney") ? req["investedMoney"] : null;	// null: only read the data
				if (list != null && list.IsArray)
				{
					long total = 0;
					for (int i = 0; i < list.Count; i++) total += Math.Max(0, Num(list[i], "amount"));
					if (total > Player.Hawk) return Short();
					for (int i = 0; i < list.Count; i++)
					{
						int f = (int)Num(list[i], "type") - 1;
						if (f < 0 || f > 2) continue;
						int add = (int)Math.Max(0, Num(list[i], "amount"));
						Player.Hawk -= add; Player.PubExp[f] += add;
						while (Player.PubLv[f] < PubExpList.Length && Player.PubExp[f] >= PubExpList[Player.PubLv[f]]) Player.PubExp[f] -= PubExpList[Player.PubLv[f]++];
						if (Player.PubLv[f] >= PubExpList.Length) Player.PubExp[f] = 0;
					}
				}
				return Obj("pigBaseData", PigBase());
			});
			On("Bases/addItems", req =>
			{
				FillTable();
				JsonData list = req != null && req.Keys.Contains("tableItemNoList") ? req["tableItemNoList"] : null;
				var taken = new SortedSet<int>();
				if (list != null && list.IsArray) for (int i = 0; i < list.Count; i++) { int n = int.Parse(list[i].ToString()); if (n >= 0 && n < Player.Table.Count) taken.Add(n); }
				var items = new List<Item>();
				foreach (int n in taken.Reverse())
				{
					Item t = Player.Table[n];
					Player.Table.RemoveAt(n);
					if (t.item_id >> 56 == (ulong)GlobalType.Money) Player.Money += t.amount;
					else { Item held = AddItem(t.item_id, t.amount); if (!items.Contains(held)) items.Add(held); }
				}
				return Obj("money", Player.Money, "items", items);
			});
			On("Bases/setWaiter", req =>
			{
				long seq = Num(req, "waiterUnitSeqId");
				if (seq > 0 && !Player.Units.Exists(u => u.unit_seq_id == seq)) return BadParams();	// -1 (or 0): no assistant
				Player.Waiter = seq;
				foreach (ServerPlayer.Unit u in Player.Units) u.is_pig_base = u.unit_seq_id == seq;
				return Obj();
			});
			On("Bases/makeEquipments", req =>
			{
				// No box check: the make screen lets the box go past equip_max (its count in red), as the quest start's warning reads it
				var orders = Spend(Inner(req, "makeEquipList"), "equip_id", EquipRecipes, 1);
				if (orders == null) return Short();
				var made = new List<object>();
				foreach (var o in orders) for (int i = 0; i < o.n; i++) made.Add(NewEquip(o.r.Id));
				return Obj("hawk_soul", Player.Hawk, "equipments", made);
			});
			On("Bases/makeItems", req =>
			{
				var orders = Spend(Inner(req, "makeItemList"), "item_id", ItemRecipes, 2);
				if (orders == null) return Short();
				return Obj("hawk_soul", Player.Hawk, "items", orders.Select(o => AddItem(o.r.Id, o.n)).Distinct().ToList());
			});
			On("Bases/saleItems", req =>
			{
				JsonData list = Inner(req, "saleItemList");
				if (list != null && list.IsArray)
					for (int i = 0; i < list.Count; i++)
					{
						Item item = Player.Items.Find(x => x.item_id == (ulong)Num(list[i], "item_id"));
						int n = (int)Num(list[i], "amount");
						if (item == null || n < 1 || n > item.amount) return BadParams();
						item.amount -= n; Player.Money += item.sell_price * n;
					}
				Player.Items.RemoveAll(x => x.amount <= 0);
				// The formation cannot hold more than is left.
				foreach (ServerPlayer.Slot s in Player.ItemFormation)
				{
					int held = Player.Items.Find(x => x.item_id == s.item_id)?.amount ?? 0;
					if (s.amount > held) s.amount = held;
					if (s.amount == 0) { s.item_id = 0; s.image_no = 0; s.amount_max = 0; }
				}
				return Obj("money", Player.Money, "itemFormation", Player.ItemFormation);
			});
			On("Bases/saleEquipments", req =>
			{
				JsonData list = Inner(req, "equipSeqIdList");
				var sold = new List<Equip>();
				if (list != null && list.IsArray)
					for (int i = 0; i < list.Count; i++)
					{
						if (!Player.Equips.TryGetValue(long.Parse(list[i].ToString()), out Equip e) || e.unit_seq_id != -1) return BadParams();
						sold.Add(e);
					}
				foreach (Equip e in sold) { Player.Money += e.sell_price; Player.Equips.Remove(e.equip_seq_id); }
				return Obj("money", Player.Money);
			});
			On("Bases/plusEquipments", req =>
			{
				// Each pair: the material is used up, the base gains the material's plus steps and one more (up to 9).
				JsonData list = Inner(req, "equipPlusList");
				if (list != null && list.IsArray)
					for (int i = 0; i < list.Count; i++)
					{
						if (!Player.Equips.TryGetValue(Num(list[i], "baseEquipSeqId"), out Equip b) || !Player.Equips.TryGetValue(Num(list[i], "materialEquipSeqId"), out Equip m)
							|| b == m || m.unit_seq_id != -1) return BadParams();
						int cost = 10 * b.rarity * (Math.Min(b.plus + m.plus, 9) + 1);
						if (Player.Hawk < cost) return Short();
						Player.Hawk -= cost; b.plus = Math.Min(9, b.plus + m.plus + 1);
						Player.Equips.Remove(m.equip_seq_id);
					}
				return Obj("hawk_soul", Player.Hawk);
			});
			On("Bases/evolveEquipments", req =>
			{
				if (!Player.Equips.TryGetValue(Num(req, "base_seq_id"), out Equip e) || EquipEvolved(e.equipment_id) == 0) return BadParams();
				int cost = 100 * e.rarity;
				if (Player.Hawk < cost) return Short();
				Player.Hawk -= cost;
				// The evolved piece keeps half its plus steps (equipmentEvolutionData.GetEvolvePlus) and stays on its unit.
				e.equipment_id = EquipEvolved(e.equipment_id); e.image_no = (int)(e.equipment_id & 0xffff); e.rarity = EquipRarity(e.equipment_id);
				e.plus /= 2; e.sell_price = 100 * e.rarity;
				Player.Collected.Add(Uid(GlobalType.Equip, e.equipment_id));
				foreach (ServerPlayer.Unit u in Player.Units)
				{
					if (u.equip_seq_id == e.equip_seq_id) u.equip_id = e.equipment_id;
					if (u.equip_2_seq_id == e.equip_seq_id) u.equip_2_id = e.equipment_id;
				}
				return Obj("hawk_soul", Player.Hawk, "evolveEquip", e);
			});
		}
	}
}
