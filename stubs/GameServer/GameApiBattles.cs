// Stand-in for the game server: the battle in progress (quest, arena, raid) and the Battles endpoints (useStamina,
// usePower, endBattle, calcQuestResult, registLog, sendReviewResult) and Shops/recoverBattle. Also builds the battle
// records the game reads (INetReqQuests_decideQuest.SParty, SPartyUnit, SEnemyUnit, SStageData) from the player.
using System;
using System.Collections.Generic;
using LitJson;
using Fight = GameServer.ServerPlayer.Fight;
using Unit = GameServer.ServerPlayer.Unit;

namespace GameServer
{
	public sealed partial class ServerPlayer
	{
		/// <summary>The battle from its start (decideQuest, getBattleData, startBattle) until its result is taken.</summary>
		public Fight Battle;
		public bool ReviewAnswered;
		/// <summary>The last battle result answered, so a repeated request (a retry) gets the same answer.</summary>
		public string LastKey; public object LastReply;
		/// <summary>Counters shown by Menus/getBattleRecord.</summary>
		public Dictionary<string, long> Records = new Dictionary<string, long>();
		/// <summary>The AI number (battle_ai) of the quests' enemies: from 10000000 a script AI (the game's data/Resources/Lua/AI).</summary>
		public int EnemyAi = 1;
		/// <summary>The combination skills opened: units unit_id_1 and unit_id_2 in one party make combination_id (its hit: all enemies).</summary>
		public List<Combination> Combinations = new List<Combination>();
		public class Combination { public ulong unit_id_1, unit_id_2; public uint combination_id; }
		/// <summary>The hearts (heart crystals) in the treasure box each of the quests' enemies leaves; 0: an empty box.</summary>
		public int EnemyHearts;
		/// <summary>The special skill (skill number 5 of a chain) of the party's units; 0: the unit's own skill id.</summary>
		public uint SpecialSkill;

		public void Count(string key, long add = 1) { Records.TryGetValue(key, out long v); Records[key] = v + add; }

		public class Fight
		{
			public string Mode;		// "quest", "arena", "raid"
			public ulong Key, QuestId, RoomUid, Opponent;	// Opponent: the arena opponent, or the quest's supporter
			public string Token;
			public int Cost, Result = -1, Continues, Money, Hawk, Fp;
			public long Damage;
			public bool Paid;
			public object Stage, Party, ItemForms;
			public List<ulong> DropUnits = new List<ulong>();
			public List<ulong> DropItems = new List<ulong>();
		}
	}

	public sealed partial class GameApi
	{
		const int ContinueStone = 1;
		/// <summary>The page opened for a review answer (Battles/sendReviewResult); empty: none.</summary>
		public string ReviewUrl { get; set; } = "";

		public static ulong Uid(GlobalType type, ulong id) => ((ulong)type << 56) | id;
		public enum GlobalType { Unit = 1, Money, Hawk, Friend, Key, Item, Equip, Diamond, Crystal, Story, Exp }

		static ulong NewKey() => (ulong)Random.Shared.NextInt64(1, long.MaxValue);
		static readonly object[] OneHit = { Obj("timing", 0.3, "rate", 1.0) };
		// Effect categories (Game.Utility.EffectCategoryType): 1 damage, 3 recovery; targets: 3 own party, 6 one enemy, 7 all enemies.
		static object Effect(int category, int target, int param) => Obj("effect_id", category, "category", category, "target_type", target, "param", param);
		static object Skill(uint id, int lv, int target, int param) =>
			Obj("skill_id", id, "lv", lv, "effects", new[] { Effect(1, target, param) }, "atk_dmg_rate", OneHit);
		static object LeaderSkill(uint id) => Obj("leader_skill_id", id, "effects", Empty);

		// A party member's plain hit on the other side drops crystals; each one picked up fills a member's skill gauge by skill_gauge_up_rate.
		const int HitCrystals = 100;
		static object BattleUnit(ulong unitId, int rarity, int attribute, int image, int loc, int hp, int atk, int def, int rec, int crystals = 0) =>
			Obj("location", loc, "unit_id", unitId, "model_unit_id", unitId, "rarity", rarity, "image_no", image, "attribute", attribute,
				"move_speed", 10, "back_speed", 10, "critical_rate", 0.05, "skill_gauge_up_rate", 1.0, "skill_gauge_max", 100.0, "category", 0,
				"attack", Obj("effects", new[] { Effect(1, 6, 10000) }, "atk_dmg_rate", OneHit, "drop_crystal", crystals), "hp", hp, "atk", atk, "def", def, "rec", rec);

		object EquipRef(long seq) => Player.Equips.TryGetValue(seq, out ServerPlayer.Equip e) ? Obj("equipment_id", e.equipment_id, "effects", Empty, "is_sacred", false) : null;

		object PartyUnit(Unit u, int loc, int crystals)
		{
			// Equipment adds 10 attack per plus step and its rarity.
			int bonus = 0;
			foreach (long seq in new[] { u.equip_seq_id, u.equip_2_seq_id })
				if (Player.Equips.TryGetValue(seq, out ServerPlayer.Equip e)) bonus += 10 * (e.rarity + e.plus);
			return Obj("unit", BattleUnit(u.unit_id, u.rarity, u.attribute, u.image_no, loc, u.hp, u.attack + bonus, u.defense, u.recover, crystals),
				"skill", Skill(u.skill_id, u.skill_lv, 6, 20000), "special_skill", Skill(Player.SpecialSkill > 0 ? Player.SpecialSkill : u.skill_id, u.skill_lv, 7, 15000), "leader_skill", LeaderSkill(u.leader_skill_id),
				"equip", EquipRef(u.equip_seq_id), "equip_2", EquipRef(u.equip_2_seq_id), "lv", u.lv, "lv_max", u.lv_max, "support_type", u.support_type,
				"growth_type", u.growth_type, "battle_player_ai", 1, "battle_enemy_ai", 1);
		}

		/// <summary>The party (SParty) of a deck: deck places 0-3 are members 1-4, places 4-5 the two subs (PartyCharaID 5, 6);
		/// the supporter (if any) is member 5 (PartyCharaID 4). Each plain hit drops that many crystals (none in the tutorial's battles, whose steps fill the gauges).</summary>
		object BuildParty(List<Unit> units, ServerPlayer.Deck deck, Unit supporter, bool friend, int crystals = HitCrystals)
		{
			var slots = new Unit[7];
			foreach (ServerPlayer.Party p in deck.partyList)
			{
				Unit u = units.Find(x => x.unit_seq_id == p.unit_seq_id);
				if (u != null && p.location >= 0 && p.location < 6) slots[p.location < 4 ? p.location : p.location + 1] = u;
			}
			slots[4] = supporter;
			var forms = new List<object>(); var locations = new List<int>();
			for (int i = 0; i < slots.Length; i++)
			{
				locations.Add(slots[i] == null ? -1 : forms.Count);
				if (slots[i] != null) forms.Add(PartyUnit(slots[i], i, crystals));
			}
			int leader = deck.leader_location < 4 ? deck.leader_location : deck.leader_location + 1;
			if (leader >= 7 || slots[leader] == null) leader = Array.FindIndex(slots, x => x != null);
			var combis = new List<object>();	// combination_index_N: places in unitForms; the player's own parties only
			foreach (ServerPlayer.Combination c in Player.Combinations)
			{
				if (units != Player.Units) break;
				int a = Array.FindIndex(slots, x => x?.unit_id == c.unit_id_1), b = Array.FindIndex(slots, x => x?.unit_id == c.unit_id_2);
				if (a >= 0 && b >= 0) combis.Add(Obj("combination_index_1", locations[a], "combination_index_2", locations[b], "combination_id", c.combination_id,
					"combination_ref_id", c.combination_id, "effects", Effect(1, 7, 30000), "sp_flag", false));
			}
			return Obj("unitForms", forms, "locations", locations, "leader_location", Math.Max(0, leader), "is_bring_friend", supporter != null && friend, "combinationList", combis);
		}

		/// <summary>Stores a party sent with a battle start (deck_no, partyDeckList, itemFormation) and answers the deck used.</summary>
		ServerPlayer.Deck TakeDeck(JsonData req)
		{
			JsonData decks = Inner(req, "partyDeckList");
			if (decks != null && decks.IsArray && decks.Count > 0) Player.Decks = JsonMapper.ToObject<List<ServerPlayer.Deck>>(decks.ToJson());
			JsonData form = Inner(req, "itemFormation");
			if (form != null && form.IsArray && form.Count > 0) Player.ItemFormation = JsonMapper.ToObject<List<ServerPlayer.Slot>>(form.ToJson());
			int no = (int)Num(req, "deck_no", Player.DeckNo);
			Player.DeckNo = no;
			return Player.Decks.Find(d => d.deck_no == no) ?? Player.Decks[0];
		}

		/// <summary>The consumable items taken into battle (CItemFormSlot): each recovers 30% of the party's HP.</summary>
		object ItemForms()
		{
			var list = new List<object>();
			foreach (ServerPlayer.Slot s in Player.ItemFormation)
				if (s.item_id != 0 && s.amount > 0)
					list.Add(Obj("slot_no", s.slot_no, "item_id", s.item_id, "amount", s.amount, "amount_max", s.amount_max, "image_no", s.image_no, "effects", new[] { Effect(3, 3, 3000) }));
			return list;
		}

		static object Enemy(ulong unitId, int lv, int loc, int dropRarity, object drops, int money, int hawk, int hp = 0, int ai = 1, object treasure = null, int atk = 0)
		{
			int r = UnitRarity(unitId);
			return Obj("unit", BattleUnit(unitId, r, (int)(unitId % 5), (int)unitId, loc, hp > 0 ? hp : 60 + 20 * lv, atk > 0 ? atk : 15 + 5 * lv, 10 + 3 * lv, 0),
				"battle_ai", ai, "lv", lv, "drop_unit_rarity", dropRarity, "drop_money", money, "disp_drop_money", money, "drop_hawk_soul", hawk,
				"disp_drop_hawk_soul", hawk, "treasure_box_items", treasure ?? Empty, "drop_materials", drops ?? Empty, "skills", new[] { Skill((uint)unitId, 1, 6, 15000) },
				"leader_skill", LeaderSkill(0), "weakness", Empty);
		}

		/// <summary>Takes the used consumables (useItemList, SUseItem) out of the item formation and the held items.</summary>
		void UseItems(JsonData req)
		{
			JsonData used = Inner(req, "useItemList");
			if (used == null || !used.IsArray) return;
			for (int i = 0; i < used.Count; i++)
			{
				// the game fills only slot_no and amount (GameScreen.CreateUseItemList): the slot names the item
				ServerPlayer.Slot s = Player.ItemFormation.Find(x => x.slot_no == (int)Num(used[i], "slot_no"));
				if (s == null) continue;
				ulong id = s.item_id; int n = (int)Num(used[i], "amount");
				s.amount = Math.Max(0, s.amount - n);
				ServerPlayer.Item item = Player.Items.Find(x => x.item_id == id);
				if (item != null) item.amount = Math.Max(0, item.amount - n);
				// an item used up leaves the held list and its slot (as a sale does): the game lists every item it is sent
				if (item == null || item.amount == 0) { Player.Items.Remove(item); s.item_id = 0; s.image_no = 0; s.amount = 0; s.amount_max = 0; }
			}
		}

		object Replay(string key) => Player.LastKey == key ? Player.LastReply : null;
		object Keep(string key, object reply) { Player.LastKey = key; Player.LastReply = reply; return reply; }
		Fight Current(string mode) => Player.Battle != null && Player.Battle.Mode == mode ? Player.Battle : null;
		static ApiReply Invalid() => ApiReply.Error(NETWORK_RESPONSE_ID.SRC_ERROR_QUEST_INVALID);
		static ApiReply BadParams() => ApiReply.Error(NETWORK_RESPONSE_ID.SRC_ERROR_PARAMS);
		static ApiReply Short() => ApiReply.Error(NETWORK_RESPONSE_ID.SRC_ERROR_SHORTAGE);

		/// <summary>Adds player experience; answers the CLevelUp record (start_lv, up_exp thresholds, before/after).</summary>
		object GainExp(int exp)
		{
			ServerPlayer p = Player;
			int start = p.Lv;
			var before = Obj("friend_max", p.FriendMax, "cost_max", p.Cost, "stamina_max", p.StaminaMax);
			var ups = new List<int> { 0, p.LevelUpExp };
			p.Exp += exp;
			while (p.Exp >= p.LevelUpExp && p.Lv < 99)
			{
				p.Exp -= p.LevelUpExp;
				p.Lv++; p.LevelUpExp = 100 * p.Lv; p.StaminaMax++; p.Cost += 2; if (p.Lv % 2 == 0) p.FriendMax++;
				p.Stamina = Math.Max(p.Stamina, p.StaminaMax);
				ups.Add(p.LevelUpExp);
			}
			return Obj("start_lv", start, "up_exp", ups, "befor", before, "after", Obj("friend_max", p.FriendMax, "cost_max", p.Cost, "stamina_max", p.StaminaMax));
		}

		void AddBattles()
		{
			On("Battles/useStamina", req =>
			{
				Fight f = Current("quest");
				if (f == null) return Invalid();
				if (!f.Paid)
				{
					if (Player.Stamina < f.Cost) return Short();
					Player.Stamina -= f.Cost; f.Paid = true;
				}
				return Obj("request_date", Num(req, "request_date"), "recvAfter", Player.StaminaMaxTime);
			});
			On("Battles/usePower", req =>
			{
				Fight f = Current("arena");
				if (f == null) return Invalid();
				if (!f.Paid)
				{
					// a ticket of the player's, else (the arena confirm's ticket question) one of the recovery tickets in stock
					if (!PayTickets(1)) return Short();
					f.Paid = true;
				}
				return Obj("request_date", Num(req, "request_date"), "recvAfter", Player.ArenaTicketMaxTime);
			});
			On("Shops/recoverBattle", req =>
			{
				Fight f = Current("quest");
				if (f == null) return Invalid();
				int cnt = (int)Num(req, "continue_cnt");
				if (cnt > f.Continues)	// a repeated request for the same continue is not charged again
				{
					if (Player.Stone < ContinueStone) return Short();
					Player.Stone -= ContinueStone; f.Continues = cnt; Player.Count("continue");
				}
				return Obj("cont", f.Continues, "stone", Player.Stone, "request_date", Num(req, "request_date"));
			});
			On("Battles/endBattle", req =>
			{
				Fight f = Current("quest");
				if (f == null) return Invalid();
				if (f.Result < 0)
				{
					f.Result = (int)Num(req, "result");	// 0 lost, 1 won, 2 left
					UseItems(req);
					Player.Count(f.Result == 1 ? "battle_win" : "battle_lose");
					Player.Records["max_combo"] = Math.Max(Player.Records.GetValueOrDefault("max_combo"), Num(req, "max_combo_per_turn"));
					Player.Records["max_damage"] = Math.Max(Player.Records.GetValueOrDefault("max_damage"), Num(req, "max_dmg_per_turn"));
					if (f.Result != 1) Player.Battle = null;
				}
				return Obj("result", true);
			});
			On("Battles/calcQuestResult", req =>
			{
				if (Replay("quest" + Num(req, "return_key")) is object again) return again;
				Fight f = Current("quest");
				if (f == null || f.Key != (ulong)Num(req, "return_key") || f.Result != 1) return Invalid();
				Player.Battle = null;
				return Keep("quest" + f.Key, QuestResult(f));
			});
			On("Battles/registLog", req => Obj());
			On("Battles/sendReviewResult", req =>
			{
				Player.ReviewAnswered = true;
				return Obj("url", Num(req, "type") == 0 ? ReviewUrl : "");
			});
		}
	}
}
