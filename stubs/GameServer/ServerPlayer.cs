// Stand-in for the game server: the one in-memory player (created at login/createPlayer). Field names of the nested
// records are the JSON keys the game's response classes read, so JsonMapper.ToJson writes them as the game expects.
// Each GameApi<Controller>.cs adds the part of the player state that its endpoints work on (partial class).
using System;
using System.Collections.Generic;

namespace GameServer
{
	public sealed partial class ServerPlayer
	{
		public string UserId, SessionId, TempSessionId;
		public uint Uc = 1;
		public bool Created;
		public ulong PlayerId = 100001;
		public string Nickname = "Player", Comment = "", InviteCode = "A0001";
		public int Lv = 1, Exp = 0, LevelUpExp = 100, Money = 10000, Stone = 50, Fp = 100, Hawk = 0, Cost = 30;
		public int StaminaMax = 20, ArenaTicketMax = 5, StaminaRecSec = 300, ArenaTicketRecSec = 1800;
		public int UnitMax = 50, EquipMax = 50, ItemMax = 30, FriendMax = 10;
		public int DeckNo;
		/// <summary>Tutorial flag words (key = flag/64, bit = flag%64); all set means the tutorial is done.</summary>
		public Dictionary<uint, long> TutorialFlags = new Dictionary<uint, long> { { 0, -1L } };
		public List<ulong> TutorialQuestIds = new List<ulong> { GameApi.QuestId(0, 1, 1), GameApi.QuestId(0, 1, 2) };
		public List<Unit> Units = new List<Unit>();
		public Dictionary<long, Equip> Equips = new Dictionary<long, Equip>();
		public List<Item> Items = new List<Item>();
		public List<Slot> ItemFormation = new List<Slot>();
		public List<Deck> Decks = new List<Deck>();
		public List<Present> Presents = new List<Present>();
		public long NextSeq = 1;

		int m_stamina, m_ticket;
		DateTime m_staminaAt = DateTime.UtcNow, m_ticketAt = DateTime.UtcNow;

		public ServerPlayer()
		{
			m_stamina = StaminaMax; m_ticket = ArenaTicketMax;
			// the starting units are got as any other (the unit book keeps them held after a sale or an evolution)
			foreach (ulong id in new ulong[] { 1, 2, 3 }) { Units.Add(NewUnit(id)); Collected.Add(GameApi.Uid(GameApi.GlobalType.Unit, id)); }
			// ten decks: the arena's party choice always shows ten (objectArenaMenuConfirm.NUM_PARTY)
			for (int d = 0; d < 10; d++)
			{
				var deck = new Deck { deck_no = d, leader_location = 0, partyList = new List<Party>() };
				// Only filled places are listed; an empty equipment place is -1 (objectUnitEquipmentSelect.NO_EQUIP).
				for (int i = 0; i < Units.Count; i++)
					deck.partyList.Add(new Party { location = i, unit_seq_id = Units[i].unit_seq_id, equip_seq_id = new long[] { -1, -1 } });
				Decks.Add(deck);
			}
			for (int i = 0; i < 5; i++) ItemFormation.Add(new Slot { slot_no = i });
			Presents.Add(new Present { id = (ulong)NextSeq++, uid = GameApi.Uid(GameApi.GlobalType.Money, 0), amount = 1000, category_no = 1, msg = "Welcome", valid_date = "2099/12/31", Kind = "money" });
			Presents.Add(new Present { id = (ulong)NextSeq++, uid = GameApi.Uid(GameApi.GlobalType.Diamond, 0), amount = 5, category_no = 1, msg = "Welcome", valid_date = "2099/12/31", Kind = "stone" });
		}

		/// <summary>A new unit of the server's unit catalogue (GameApi.UnitRarity): stats grow with rarity.</summary>
		public Unit NewUnit(ulong unitId)
		{
			int r = GameApi.UnitRarity(unitId);
			return new Unit { unit_seq_id = NextSeq++, unit_id = unitId, lv = 1, lv_max = 20 + 10 * r, lv_max_base = 20 + 10 * r, lvup_exp = 100, image_no = (int)unitId, model_no = (int)unitId,
				attribute = (int)(unitId % 5), attackType = (int)UnitIcon.eAttackType.Type1 + (int)(unitId % 5), rarity = r, cost = 3 + 2 * r, hp = 80 + 20 * r, attack = 40 + 10 * r, defense = 25 + 5 * r, recover = 15 + 5 * r, i_hp = 80 + 20 * r,
				i_atk = 40 + 10 * r, i_def = 25 + 5 * r, i_rec = 15 + 5 * r, skill_id = (uint)unitId, skill_lv = 1, equip_max = 2, sell_price = 100 * r, power_up_base_price = 100 * r,
				power_up_material_exp = 100 * r, collection_seq_id = GameApi.CollectionNo(unitId), is_new = 1 };
		}

		/// <summary>Stamina now, recovered one point per StaminaRecSec up to the maximum.</summary>
		public int Stamina { get { return Recover(ref m_stamina, ref m_staminaAt, StaminaMax, StaminaRecSec); } set { Recover(ref m_stamina, ref m_staminaAt, StaminaMax, StaminaRecSec); m_stamina = value; } }
		public int ArenaTicket { get { return Recover(ref m_ticket, ref m_ticketAt, ArenaTicketMax, ArenaTicketRecSec); } set { Recover(ref m_ticket, ref m_ticketAt, ArenaTicketMax, ArenaTicketRecSec); m_ticket = value; } }
		// seconds to full: the points missing, less what the next point has already recovered (Recover keeps its start)
		public int StaminaMaxTime => Math.Max(0, (StaminaMax - Stamina) * StaminaRecSec - (int)(DateTime.UtcNow - m_staminaAt).TotalSeconds);
		public int ArenaTicketMaxTime => Math.Max(0, (ArenaTicketMax - ArenaTicket) * ArenaTicketRecSec - (int)(DateTime.UtcNow - m_ticketAt).TotalSeconds);

		static int Recover(ref int value, ref DateTime at, int max, int sec)
		{
			DateTime now = DateTime.UtcNow;
			if (value >= max) { at = now; return value; }
			int n = (int)((now - at).TotalSeconds / sec);
			if (n > 0) { value = Math.Min(max, value + n); at = value >= max ? now : at.AddSeconds(n * sec); }
			return value;
		}

		// ---- records, named as the game's response classes ----
		public class Unit
		{
			public long unit_seq_id; public ulong unit_id; public int lv, exp, lvup_exp, lv_max, lv_max_base, limit_lv, limit_lv_max, evolutionLimitLv;
			public int hp, attack, defense, recover, i_hp, i_atk, i_def, i_rec, skill_lv, skill_category, charisma_lv, attackType, growth_type, unit_type, model_no;
			public int attribute, rarity, cost, image_no, category, support_type, collection_seq_id, species1, species2, species3, species4;
			public uint skill_id, leader_skill_id;
			public int equip_max; public ulong equip_id, equip_2_id; public long equip_seq_id, equip_2_seq_id;
			public int sell_price, power_up_base_price, power_up_material_exp, is_favorite, is_new, open_evolve_sec; public bool is_pig_base;
		}
		public class Equip
		{
			public long equip_seq_id, unit_seq_id = -1; public ulong equipment_id; public int category, icon_type, image_no, plus, sell_price, is_new; public ushort rarity;
		}
		public class Item { public ulong item_id; public int image_no, amount, amount_max = 99, sell_price, is_new; }
		public class Slot { public int slot_no, image_no, amount, amount_max; public ulong item_id; }
		public class Party { public int location; public long unit_seq_id; public long[] equip_seq_id; }
		public class Deck { public int deck_no, leader_location; public List<Party> partyList; }
		public class Present
		{
			public ulong id, uid; public int amount, unit_lv, attribute, rarity, image_no, category_no; public string msg, valid_date;
			/// <summary>What claiming gives: "money", "stone", "fp", "hawk" (hawk souls), "exp" (player experience), "unit" (uid = Uid(Unit, unit id)), "item" (uid = Uid(Item, item id)), "equip" (uid = Uid(Equip, equipment id)), "key" (uid = Uid(Key, key id)).</summary>
			public string Kind;
		}
	}
}
