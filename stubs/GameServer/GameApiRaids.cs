// Stand-in for the game server: the raid event (two raid quests, each a boss found by the player), boss rooms shared
// by their entrants, support requests, raid points and room rewards: Raids/setRaidViewFlag, setRaidNoticeFlag,
// getRaidHomeData, getRoomList, getCloseRoomList, sendSupportRequest, createRoom, startBattle, getSyncRoom,
// updateRoom, consumeCost, continueBattle, battleResult, battleRetire, getRoomReward, getRoomRanking, restartBattle.
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using Room = GameServer.ServerPlayer.Room;
using Fight = GameServer.ServerPlayer.Fight;
using ERoomState = INetReqRaids_startBattle.ERoomState;

namespace GameServer
{
	public sealed partial class ServerPlayer
	{
		/// <summary>RaidTicket: the recovery tickets in stock (ticket_num, recover_ticket), spent where the player's own tickets run short.</summary>
		public int RaidTicket = 3, RaidPoint, RaidDefeats, RaidViewFlag = 1;
		public List<Room> Rooms = new List<Room>();
		public ulong NextRoom = 1;
		public bool RoomsSeeded;
		/// <summary>Whether the raid event is running (the home's festival button leads to the raid, else to the arena).</summary>
		public bool RaidEventOn = true;
		/// <summary>When above 0, the room's other entrants strike while the player fights: at each sync of the room in the player's raid battle
		/// (Raids/getSyncRoom, updateRoom) each lands a blow of this much damage, as GameApi.Hit does.</summary>
		public long OthersBlow;

		public class Room
		{
			public ulong Uid, QuestId, BossId, Owner; public int No, Lv; public long MaxHp, Hp, Limit; public bool Support;
			public DateTime Created = DateTime.UtcNow; public DateTime? DefeatedAt;
			/// <summary>Whether the boss is down; setting it keeps the time of the defeat (DefeatedAt), the clear time counted to it.</summary>
			public bool Defeated { get => DefeatedAt != null; set => DefeatedAt = value ? DefeatedAt ?? DateTime.UtcNow : null; }
			public Dictionary<ulong, long> Damage = new Dictionary<ulong, long>();
			public HashSet<ulong> Rewarded = new HashSet<ulong>();
			public List<object> Logs = new List<object>();
		}
	}

	public sealed partial class GameApi
	{
		const int RoomSec = 7200, RaidEventSec = 7 * 86400, RoomMax = 3, RaidRewardMoney = 1000;
		static readonly DateTime RaidEventEnd = DateTime.UtcNow.AddSeconds(RaidEventSec);

		static ulong RaidQuestId(int no) => QuestId(4, 1, no);
		static long Now => DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		bool Open(Room r) => !r.Defeated && Now < r.Limit;
		Room RoomOf(long uid) => Player.Rooms.Find(r => r.Uid == (ulong)uid);

		Room NewRoom(int no, ulong owner)
		{
			var r = new Room { Uid = Player.NextRoom++, QuestId = RaidQuestId(no), BossId = (ulong)(9 + no), Owner = owner, No = no, Lv = 20 * no,
				MaxHp = 5000 * no, Limit = Now + RoomSec };
			r.Hp = r.MaxHp;
			Player.Rooms.Add(r);
			return r;
		}

		/// <summary>A friend's room asking for support is there from the start.</summary>
		void SeedRooms()
		{
			if (Player.RoomsSeeded) return;
			Player.RoomsSeeded = true;
			Room r = NewRoom(1, Player.Friends.FirstOrDefault(100002UL));
			r.Support = true; r.Damage[r.Owner] = 1000; r.Hp -= 1000;
		}

		List<(ulong id, long damage)> Ranking(Room r) => r.Damage.OrderByDescending(d => d.Value).Select(d => (d.Key, d.Value)).ToList();
		int RankIn(Room r) => Ranking(r).FindIndex(x => x.id == Player.PlayerId) + 1;
		ServerPlayer.Unit LeaderOf(ulong id) => id == Player.PlayerId ? Leader() : OtherOf(id)?.Leader;
		int LvOf(ulong id) => id == Player.PlayerId ? Player.Lv : OtherOf(id)?.lv ?? 1;

		object RoomList(Room r) => Obj("room_uid", r.Uid, "quest_id", r.QuestId, "quest_no", r.No, "boss_uid", r.Owner, "boss_id", r.BossId,
			"boss_start_lv", (uint)r.Lv, "boss_end_lv", (uint)r.Lv, "boss_max_hp", r.MaxHp, "boss_hp", r.Hp, "entry_num", (uint)r.Damage.Count,
			"limit_time", Math.Max(0, r.Limit - Now), "entry_flag", r.Damage.ContainsKey(Player.PlayerId), "own_boss_flag", r.Owner == Player.PlayerId, "stamina_cost", 5 * r.No,
			"ticket_cost", 1, "state", r.Defeated ? 2 : Open(r) ? 0 : 1, "end_state", r.Defeated ? 2 : Open(r) ? 0 : 1, "empty_flag", 1, "support_flag", 2u,
			"player_name", NameOf(r.Owner) ?? "", "friend_flag", Player.Friends.Contains(r.Owner) ? 1 : 0,
			"rank_data", Ranking(r).Take(3).Select((d, i) => (object)Obj("rank", i + 1, "playerId", d.id, "name", NameOf(d.id) ?? "", "player_lv", (uint)LvOf(d.id),
				"damage", (int)d.damage, "leader", LeaderOf(d.id), "equip", null, "equip_2", null)).ToList());

		/// <summary>The raid quests as SRaidQuest: each a boss yet to be found (room_uid 0, no entrants); the player's rooms are in the boss list.</summary>
		List<object> RaidQuests() => new[] { 1, 2 }.Select(no => (object)Obj("room_data", Obj("room_uid", 0, "quest_id", RaidQuestId(no),
				"quest_no", no, "boss_id", (ulong)(9 + no), "boss_start_lv", (uint)(20 * no), "boss_end_lv", (uint)(20 * no), "boss_max_hp", 5000 * no, "boss_hp", 0,
				"stamina_cost", 5 * no, "ticket_cost", 1, "own_boss_flag", true, "rank_data", Empty),
			"quest_sort", no, "quest_banner_no", no, "rare_boss_flag", 0, "boss_find_end_time", Math.Max(0, (int)(RaidEventEnd - DateTime.UtcNow).TotalSeconds))).ToList();

		object RaidEvent() => !Player.RaidEventOn ? null : Obj("raid_flag", true, "event_start_flag", 1, "effect_type", 0, "view_flag", Player.RaidViewFlag, "image_no", 1, "bg_image_no", 1,
			"room_max", RoomMax, "event_start_time", 0, "event_end_time", Math.Max(0, (int)(RaidEventEnd - DateTime.UtcNow).TotalSeconds),
			"event_end_at", new DateTimeOffset(RaidEventEnd).ToUnixTimeSeconds(), "raid_quest_data", RaidQuests());

		/// <summary>Pays cost tickets: the player's own (arena) tickets first, the recovery tickets in stock (RaidTicket) for the rest;
		/// false, with nothing paid, when both together fall short.</summary>
		bool PayTickets(int cost)
		{
			int own = Math.Min(Player.ArenaTicket, cost);
			if (Player.RaidTicket < cost - own) return false;
			Player.ArenaTicket -= own; Player.RaidTicket -= cost - own;
			return true;
		}

		/// <summary>The player's raid ranking; 0 (undecided, as the raid top reads it) before the player scores.</summary>
		int RaidRank() => Player.RaidPoint > 0 ? 1 + Player.Others.Count(o => 200 * o.lv > Player.RaidPoint) : 0;
		/// <summary>The home's rank notice (SRaidNotice) once the raid event is over, for a player who scored in it, until Raids/setRaidNoticeFlag.</summary>
		object RaidNotice() => !Player.RaidEventOn && Player.RaidPoint > 0 && !Player.NoticesSeen.Contains("raid") ? Obj("rank_notice", RaidRank()) : null;
		object RaidRef() => Obj("raid_point", Player.RaidPoint, "raid_rank", RaidRank(), "defeat_num", Player.RaidDefeats, "ticket_num", Player.RaidTicket);

		/// <summary>A log entry of the room for the player, or for another entrant (id).</summary>
		void Log(Room r, int entryType, long damage, int attackType, ulong id = 0) { id = id == 0 ? Player.PlayerId : id; r.Logs.Add(Obj("logId", r.Logs.Count + 1,
			"name", NameOf(id) ?? "", "rank", Ranking(r).FindIndex(x => x.id == id) + 1, "damage", (int)damage, "conditionList", Empty, "unitId", (int)(LeaderOf(id)?.unit_id ?? 0),
			"isOwn", id == Player.PlayerId, "entryType", entryType, "attackType", attackType, "growthType", 0, "playerId", id)); }
		/// <summary>Another entrant hits the boss: the room's HP (down to 0, the boss defeated), that player's damage and a log entry the others' sync shows.</summary>
		public void Hit(Room r, ulong id, long damage)
		{
			damage = Math.Min(damage, r.Hp); r.Hp -= damage; r.Damage[id] = r.Damage.GetValueOrDefault(id) + damage; Log(r, 0, damage, 1, id);
			r.Defeated |= r.Hp == 0;
		}
		/// <summary>The room at a sync of the player's battle, after the other entrants' blows (OthersBlow).</summary>
		Dictionary<string, object> Synced(Room r)
		{
			if (Player.OthersBlow > 0)
				foreach (ulong id in r.Damage.Keys.Where(id => id != Player.PlayerId).ToList())
					if (Open(r)) Hit(r, id, Player.OthersBlow);
			return RoomState(r);
		}

		/// <summary>The room as INetReqRaids_updateRoom.SResponce.</summary>
		Dictionary<string, object> RoomState(Room r) => Obj("hpList", new[] { r.Hp }, "conditionsList", new[] { Obj("list", Empty) }, "lastLogId", r.Logs.Count, "logList", r.Logs,
			"netxSyncSec", 10, "rankList", Ranking(r).Select((d, i) => (object)Obj("rank", i + 1, "playerId", d.id, "name", NameOf(d.id) ?? "", "damage", (int)d.damage)).ToList(),
			"entryNum", r.Damage.Count, "remainSec", (int)Math.Max(0, r.Limit - Now), "uc", (long)Player.Uc, "entrantList", r.Damage.Keys.Select(id => (object)Obj("playerId", id, "unitId", (int)(LeaderOf(id)?.unit_id ?? 0))).ToList());

		object Boss(Room r) => Obj("unit_id", r.BossId, "clear_sec", r.Defeated ? (int)(r.DefeatedAt.Value - r.Created).TotalSeconds : 0, "entry_num", r.Damage.Count,
			"total_damage", (int)(r.MaxHp - r.Hp), "lv", r.Lv);
		List<object> RoomRanks(Room r) => Ranking(r).Select((d, i) => (object)Obj("rank", i + 1, "name", NameOf(d.id) ?? "", "lv", LvOf(d.id), "damage", (int)d.damage,
			"playerId", d.id, "unitId", (int)(LeaderOf(d.id)?.unit_id ?? 0), "unitLv", LeaderOf(d.id)?.lv ?? 1, "stoneNum", 0, "title_data", NoTitle())).ToList();

		/// <summary>The start record (stage with the boss at its full HP, which the first sync brings down to the room's; party, items, raid values) for startBattle and restartBattle.</summary>
		Dictionary<string, object> RaidStart(Fight f, Room r, int state) => Obj("room_state", state, "stageData", f.Stage, "party", f.Party,
			"itemForms", f.ItemForms, "return_key_val", f.Key, "stone_total", Player.Stone, "boost_rate_hp_org", 1.0, "boost_rate_atk_org", 1.0, "boost_rate_def_org", 1.0,
			"boost_rate_rec_org", 1.0, "boost_rate_hp", 1.0, "boost_rate_atk", 1.0, "boost_rate_def", 1.0, "boost_rate_rec", 1.0,
			"support_req_friend_flag", 1, "support_req_everyone_flag", 1, "room_uid", r?.Uid ?? 0, "revival_value", 50,
			// the support bonuses' caps (five effect levels, a stone point rate of 0-3): the cockpit shows a bonus at its cap as maxed
			"support_atk_max_level", 5, "support_def_max_level", 5, "support_stone_pt_max_rate", 3);

		void AddRaids()
		{
			On("Raids/setRaidViewFlag", req => { Player.RaidViewFlag = 2; return Obj(); });
			On("Raids/setRaidNoticeFlag", req => { Player.NoticesSeen.Add("raid"); return Obj(); });
			On("Raids/getRaidHomeData", req => Obj("raid_event_data", RaidEvent()));
			On("Raids/getRoomList", req =>
			{
				SeedRooms();
				// open rooms the player found, joined or was asked to help with, and defeated ones whose reward waits (state 2)
				return Obj("room_data", Player.Rooms.Where(r => Open(r) && (r.Owner == Player.PlayerId || r.Support || r.Damage.ContainsKey(Player.PlayerId))
					|| r.Defeated && r.Damage.ContainsKey(Player.PlayerId) && !r.Rewarded.Contains(Player.PlayerId)).Select(RoomList).ToList(),
					"update_data", Obj("raid_quest_data", RaidQuests(), "defeat_num", Player.RaidDefeats));
			});
			On("Raids/getCloseRoomList", req => Obj("close_room_data", Player.Rooms.Where(r => !Open(r) && r.Damage.ContainsKey(Player.PlayerId)).Select(RoomList).ToList()));
			On("Raids/sendSupportRequest", req =>
			{
				Room r = RoomOf(Num(req, "roomUid"));
				if (r == null || !Open(r)) return BadParams();
				r.Support = true;
				// type 1 asks the friends, 0 everyone: request_num is how many players the request reached
				return Obj("request_num", (uint)Player.Others.Count(o => Num(req, "type") != 1 || Player.Friends.Contains(o.player_id)), "support_flag", 2u);
			});
			On("Raids/createRoom", req =>
			{
				int no = new[] { 1, 2 }.FirstOrDefault(n => RaidQuestId(n) == (ulong)Num(req, "quest_id"));
				if (no == 0) return Invalid();
				// the game counts the player's open rooms against room_max before it asks (objectRaidMenuBossSearch.isOpenRoomMax)
				if (Player.Rooms.Count(x => x.Owner == Player.PlayerId && Open(x)) >= RoomMax) return ApiReply.Error(NETWORK_RESPONSE_ID.SRC_ERROR_QUEST_CONDITION);
				Room r = NewRoom(no, Player.PlayerId);
				return Obj("room_uid", r.Uid, "boss_id", r.BossId);
			});
			On("Raids/startBattle", req =>
			{
				Room r = RoomOf(Num(req, "room_id"));
				int state = (int)(r == null ? ERoomState.UNKNOWN : r.Defeated ? ERoomState.BOSS_ID_DEAD : !Open(r) ? ERoomState.TIME_ID_OVER : ERoomState.OK);
				if (state != (int)ERoomState.OK) return Obj("room_state", state, "stone_total", Player.Stone);
				ServerPlayer.Deck deck = TakeDeck(req);
				ServerPlayer.Other helper = SupporterOf(Num(req, "supporter_seq_id"));
				var f = new Fight { Mode = "raid", Key = NewKey(), QuestId = r.QuestId, RoomUid = r.Uid, Cost = (int)Num(req, "ticket_num"), Opponent = helper?.player_id ?? 0 };
				f.Stage = Obj("stage_image_no", r.No, "story_chapter_no", 0, "quest_id", r.QuestId, "boss_event_image_no", 0, "boss_voice", 0, "is_battle_script", false,
					"battleData", new[] { Obj("enemyParty", new[] { Enemy(r.BossId, r.Lv, 0, 0, null, 0, 0, (int)r.MaxHp) }, "locations", new[] { 0, -1, -1, -1, -1 }) });
				f.Party = BuildParty(Player.Units, deck, helper?.Leader, helper != null && Player.Friends.Contains(helper.player_id));
				f.ItemForms = ItemForms();
				Player.Battle = f;
				if (!r.Damage.ContainsKey(Player.PlayerId)) { r.Damage[Player.PlayerId] = 0; Log(r, 1, 0, 0); }
				Player.Count("raid_battle");
				return RaidStart(f, r, 0);
			});
			On("Raids/restartBattle", req =>
			{
				Fight f = Current("raid");
				if (f == null || f.Key != (ulong)Num(req, "return_key")) return Obj("is_restart", false, "stone_total", Player.Stone);
				Room r = RoomOf((long)f.RoomUid);
				var d = RaidStart(f, r, r == null ? 100 : r.Defeated ? 2 : !Open(r) ? 1 : 0);
				d["is_restart"] = true;
				return d;
			});
			On("Raids/getSyncRoom", req =>
			{
				Room r = RoomOf((long)(Current("raid")?.RoomUid ?? 0));
				return r == null ? (object)Invalid() : Synced(r);
			});
			On("Raids/updateRoom", req =>
			{
				Fight f = Current("raid");
				Room r = RoomOf((long)(f?.RoomUid ?? 0));
				if (r == null) return Invalid();
				JsonData damage = Inner(req, "damage");
				long sum = 0;
				for (int i = 0; damage != null && damage.IsArray && i < damage.Count; i++) sum += Math.Max(0, long.Parse(damage[i].ToString()));
				sum = Math.Min(sum, r.Hp);
				if (sum > 0 && Open(r))
				{
					r.Hp -= sum; f.Damage += sum;
					r.Damage[Player.PlayerId] = r.Damage.GetValueOrDefault(Player.PlayerId) + sum;
					Log(r, 0, sum, (int)Num(req, "attackType", 1));
					if (r.Hp == 0) { r.Defeated = true; Player.RaidDefeats++; Player.Count("raid_defeat"); }
				}
				return Synced(r);
			});
			On("Raids/consumeCost", req =>
			{
				Fight f = Current("raid");
				if (f == null) return Invalid();
				if (!f.Paid)
				{
					// ticket_num sent at start: that many tickets, as objectRaidMenuConfirm counts them (PayTickets); 0: the room's stamina cost.
					int stamina = 5 * (RoomOf((long)f.RoomUid)?.No ?? 1);
					if (f.Cost > 0) { if (!PayTickets(f.Cost)) return Short(); }
					else if (Player.Stamina < stamina) return Short();
					else Player.Stamina -= stamina;
					f.Paid = true;
				}
				return Obj("request_date", Num(req, "request_date"), "ticket_num", (uint)Player.RaidTicket, "stamina", (uint)Player.Stamina, "stamina_rec_after", Player.StaminaMaxTime, "uc", (long)++Player.Uc);
			});
			On("Raids/continueBattle", req =>
			{
				Fight f = Current("raid");
				if (f == null) return Invalid();
				int cnt = (int)Num(req, "continue_cnt");
				if (cnt > f.Continues)
				{
					if (Player.Stone < ContinueStone) return Short();
					Player.Stone -= ContinueStone; f.Continues = cnt; Player.Count("continue");
					Room r = RoomOf((long)f.RoomUid);
					if (r != null) Log(r, 2, 0, 0);
				}
				return Obj("continue_cnt", f.Continues, "stone_total", Player.Stone, "request_date", Num(req, "request_date"), "boost_rate_hp", 1.0, "boost_rate_atk", 1.0,
					"boost_rate_def", 1.0, "boost_rate_rec", 1.0, "uc", (long)++Player.Uc);
			});
			On("Raids/battleResult", req =>
			{
				if (Replay("raid" + Num(req, "returnKey")) is object again) return again;
				Fight f = Current("raid");
				Room r = RoomOf((long)(f?.RoomUid ?? 0));
				if (f == null || r == null || f.Key != (ulong)Num(req, "returnKey")) return Invalid();
				Player.Battle = null;
				UseItems(req);
				// Points: a tenth of the damage dealt, 10 for taking part, 20 for the finder, 100/50 for the top two once the boss is down.
				int rank = RankIn(r), old = Player.RaidPoint, dmg = (int)(f.Damage / 10), entry = 10, find = r.Owner == Player.PlayerId ? 20 : 0;
				int mvp = r.Defeated && rank == 1 ? 100 : 0, semi = r.Defeated && rank == 2 ? 50 : 0;
				Player.RaidPoint += dmg + entry + find + mvp + semi;
				int exp = r.Lv;
				GainExp(exp);
				return Keep("raid" + f.Key, Obj("old_raid_point", old, "raid_point", Player.RaidPoint, "rank", rank, "rewardList", Empty, "mvp_point", mvp, "semi_mvp_point", semi,
					"damage_point", dmg, "entry_point", entry, "find_point", find, "rankList", RoomRanks(r), "boss", Boss(r), "exp", exp));
			});
			On("Raids/battleRetire", req =>
			{
				if (Current("raid") == null) return Invalid();
				Player.Battle = null;
				UseItems(req);
				return Obj();
			});
			On("Raids/getRoomReward", req =>
			{
				Room r = RoomOf(Num(req, "roomUid"));
				if (r == null || Open(r) || !r.Damage.ContainsKey(Player.PlayerId)) return BadParams();
				var rewards = new List<object>();
				if (r.Defeated && r.Rewarded.Add(Player.PlayerId))
				{
					int money = RaidRewardMoney * r.No;
					Player.Money += money;
					rewards.Add(Obj("raid_point", 0, "rewards", new[] { Obj("uid", Uid(GlobalType.Money, 1), "amount", money) }, "reward_type", 0));
				}
				else r.Rewarded.Add(Player.PlayerId);
				return Obj("old_raid_point", Player.RaidPoint, "raid_point", Player.RaidPoint, "rank", RankIn(r), "rewardList", rewards, "rankList", RoomRanks(r),
					"boss", Boss(r), "exp", 0, "defeat_num", Player.RaidDefeats, "raid_rank", RaidRank(), "raid_quest_data", RaidQuests());
			});
			On("Raids/getRoomRanking", req =>
			{
				Room r = RoomOf(Num(req, "roomUid"));
				return r == null ? (object)BadParams() : Obj("rank", RankIn(r), "rankList", RoomRanks(r), "boss", Boss(r));
			});
		}
	}
}
