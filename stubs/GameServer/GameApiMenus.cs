// Stand-in for the game server: profile, footprints (comments left on a player's board), user titles, battle
// record, collection books, option flags and notice flags: Menus/getProfileData, getFootPrintData, setFootPrintData,
// deleteComment, changeTitle, getBattleRecord; Collections/getFlags, getUnit; Raids/getSupportFlag, setSupportFlag;
// Homes/getFootPrintFlag, setFootPrintFlag; Missions/setNoticeFlag, setTitleNoticeFlag.
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using Foot = GameServer.ServerPlayer.Foot;

namespace GameServer
{
	public sealed partial class ServerPlayer
	{
		public ulong TitleId;
		public HashSet<ulong> TitlesSeen = new HashSet<ulong>();
		public HashSet<string> NoticesSeen = new HashSet<string>();
		/// <summary>Missions achieved ("type:id"), their rewards put in the present box.</summary>
		public HashSet<string> MissionsDone = new HashSet<string>();
		public int FootPrintFlag, SupportFlag;
		/// <summary>Footprint boards: owner player id → comments, newest last.</summary>
		public Dictionary<ulong, List<Foot>> Boards = new Dictionary<ulong, List<Foot>>();
		public long NextComment = 1;

		public class Foot { public string comment_id, nickname, comment; public ulong player_id, unit_id; public long write_time; }
	}

	public sealed partial class GameApi
	{
		const int BoardMax = 20, CollectionPage = 20;

		/// <summary>User titles: 1 from the start, 2 for clearing the first main story, 3 for a first arena win.</summary>
		bool HasTitle(ulong id) => id == 1 || id == 2 && StoryCleared(0, 1) || id == 3 && Player.Records.GetValueOrDefault("arena_win") > 0;
		/// <summary>Title names and ranks, as the game's title table (degree_title_message) has them; 0 is none.</summary>
		static readonly string[] TitleNames = { "", "Newcomer", "Storyteller", "Brawler" };
		static readonly int[] TitleRanks = { 0, 1, 2, 2 };
		object TitleInfo() => Obj("title_id", Player.TitleId, "title_name", TitleNames[Player.TitleId], "title_rank", TitleRanks[Player.TitleId]);
		List<object> TitleList() => new ulong[] { 1, 2, 3 }.Select(id => (object)Obj("title_id", id, "state", HasTitle(id) ? 1 : 0,
			"new_flag", HasTitle(id) && !Player.TitlesSeen.Contains(id), "valid_time", 0, "valid_date", null)).ToList();

		/// <summary>Home notices (STitleNotice) for titles won and not yet noticed (Missions/setTitleNoticeFlag).</summary>
		List<object> TitleNotices() => new ulong[] { 2, 3 }.Where(id => HasTitle(id) && !Player.TitlesSeen.Contains(id))
			.Select(id => (object)Obj("title_id", id, "title_name", TitleNames[id])).ToList();

		/// <summary>Missions (mission_title / limited_mission_title): type 0 daily, 1 limited; achieved when the player's record
		/// reaches the count (the stand-in counts all-time records for both kinds); the reward is money.</summary>
		static readonly (int type, ulong id, string record, long need, int money)[] MissionDefs = { (0, 1, "quest_clear", 5, 3000), (1, 1, "gacha", 10, 5000) };
		/// <summary>Home notices (SMissionNotice) for missions achieved and not yet noticed (Missions/setNoticeFlag); a newly
		/// achieved mission's reward goes to the present box.</summary>
		List<object> MissionNotices()
		{
			foreach (var m in MissionDefs)
				if (Rec(m.record) >= m.need && Player.MissionsDone.Add(m.type + ":" + m.id))
					Player.Presents.Add(new ServerPlayer.Present { id = (ulong)Player.NextSeq++, uid = Uid(GlobalType.Money, 0), amount = m.money, category_no = 1,
						msg = "Mission", valid_date = "2099/12/31", Kind = "money" });
			return MissionDefs.Where(m => Player.MissionsDone.Contains(m.type + ":" + m.id) && !Player.NoticesSeen.Contains(m.type + ":" + m.id))
				.Select(m => (object)Obj("mission_id", m.id, "mission_type", m.type, "reward_uid", Uid(GlobalType.Money, 0), "reward_amount", m.money)).ToList();
		}

		/// <summary>The deck in use (deck_no), else the first.</summary>
		ServerPlayer.Deck Deck() => Player.Decks.Find(d => d.deck_no == Player.DeckNo) ?? Player.Decks[0];

		ServerPlayer.Unit Leader()
		{
			ServerPlayer.Deck deck = Deck();
			ServerPlayer.Party p = deck.partyList.Find(x => x.location == deck.leader_location) ?? deck.partyList.FirstOrDefault();
			return Player.Units.Find(u => u.unit_seq_id == p?.unit_seq_id) ?? Player.Units.FirstOrDefault();
		}

		/// <summary>The board's notice (SComment): who left the latest footprint and its words; with none, the owner and their comment.</summary>
		object BoardComment(ulong owner, string nickname) { Foot last = Player.Boards.GetValueOrDefault(owner)?.LastOrDefault(); return Obj("nickname", last?.nickname ?? nickname,
			"comment_msg", last?.comment ?? (owner == Player.PlayerId ? Player.Comment : OtherOf(owner)?.comment), "foot_print_flag", last != null, "raid_sos_flag", false); }

		/// <summary>A board as SCommentList entries; delete_flag: the viewer may delete it (own board or own comment).</summary>
		List<object> Board(ulong owner) => (Player.Boards.GetValueOrDefault(owner) ?? new List<Foot>()).Select(f => (object)Obj("nickname", f.nickname,
			"comment", f.comment, "comment_id", f.comment_id, "player_id", f.player_id, "unit_id", f.unit_id, "write_time", f.write_time,
			"delete_flag", owner == Player.PlayerId || f.player_id == Player.PlayerId)).ToList();

		string NameOf(ulong id) => id == Player.PlayerId ? Player.Nickname : OtherOf(id)?.nickname;

		static Dictionary<uint, long> Flags(IEnumerable<ulong> numbers)
		{
			var flags = new CFlags();
			foreach (uint n in numbers) { if (!flags.ContainsKey(n >> 6)) flags[n >> 6] = 0; flags.setFlag(n); }
			return flags;
		}
		IEnumerable<ulong> Got(GlobalType type) => Player.Collected.Where(uid => uid >> 56 == (ulong)type).Select(uid => uid & 0xffffff);
		object ItemFlags() => Flags(Got(GlobalType.Item).Concat(Player.Items.Select(i => i.item_id & 0xffffff)));
		object EquipFlags() => Flags(Got(GlobalType.Equip).Concat(Player.Equips.Values.Select(e => e.equipment_id & 0xffffff)));
		/// <summary>Unit book states by collection number: 2 got, 1 met (the other players' leaders).</summary>
		CStats UnitStats()
		{
			var stats = new CStats();
			foreach (ServerPlayer.Other o in Player.Others) stats.setState((uint)CollectionNo(o.Leader.unit_id), 1);
			foreach (ulong id in Got(GlobalType.Unit).Concat(Player.Units.Select(u => u.unit_id))) stats.setState((uint)CollectionNo(id), 2);
			return stats;
		}

		void AddMenus()
		{
			On("Menus/getProfileData", req =>
			{
				ulong id = (ulong)Num(req, "user_id");
				ServerPlayer.Other o = OtherOf(id);
				if (o == null && id != Player.PlayerId && id != 0) return BadParams();
				ServerPlayer.Unit lead = o?.Leader ?? Leader();
				// the units shown: another player's leader, or the player's party at its four places (objectProfileTop.CHARA_MAX)
				List<ServerPlayer.Unit> units = o != null ? new List<ServerPlayer.Unit> { lead } : Deck().partyList
					.Where(p => p.location < 4).OrderBy(p => p.location).Select(p => Player.Units.Find(u => u.unit_seq_id == p.unit_seq_id)).Where(u => u != null).ToList();
				var equips = Player.Equips.Values.Where(e => o == null && units.Any(u => u.unit_seq_id == e.unit_seq_id)).ToList();
				long attack = o != null ? lead.attack : Player.Decks.Find(d => d.deck_no == Player.DeckNo)?.partyList
					.Sum(p => (long)(Player.Units.Find(u => u.unit_seq_id == p.unit_seq_id)?.attack ?? 0)) ?? 0;
				ulong owner = o?.player_id ?? Player.PlayerId;
				// friend_flag: a request can be made to that player (another, not a friend, no request pending either way)
				return Obj("nickname", o?.nickname ?? Player.Nickname, "comment", o?.comment ?? Player.Comment, "player_lv", o?.lv ?? Player.Lv,
					"friend_flag", o != null && !Linked(o.player_id), "unitList", units,
					"equipList", equips, "leader_seqId", lead?.unit_seq_id ?? 0, "total_attack", attack,
					"wallpaper", Obj("image_no", lead?.image_no ?? 0, "voice_no", 0), "comment_data", BoardComment(owner, NameOf(owner)),
					"titleList", o == null ? TitleList() : new List<object>(), "title_data", o == null ? TitleInfo() : NoTitle());
			});
			On("Menus/getFootPrintData", req =>
			{
				ulong owner = (ulong)Num(req, "user_id");
				if (owner == 0) owner = Player.PlayerId;
				return Obj("owner_nickname", NameOf(owner) ?? "", "comment_list", Board(owner));
			});
			On("Menus/setFootPrintData", req =>
			{
				ulong owner = (ulong)Num(req, "owner_id");
				string text = Str(req, "comment") ?? "";
				if (NameOf(owner) == null) return BadParams();
				if (text.Trim().Length == 0) return Obj("result", (int)INetReqMenus_setFootPrintData.RESULT.NG_NG_WORD, "comment_list", Board(owner), "comment_data", BoardComment(owner, NameOf(owner)));
				if (!Player.Boards.TryGetValue(owner, out var board)) Player.Boards[owner] = board = new List<Foot>();
				board.Add(new Foot { comment_id = (Player.NextComment++).ToString(), nickname = Player.Nickname, comment = text, player_id = Player.PlayerId,
					unit_id = Leader()?.unit_id ?? 0, write_time = DateTimeOffset.UtcNow.ToUnixTimeSeconds() });
				if (board.Count > BoardMax) board.RemoveAt(0);
				return Obj("result", (int)INetReqMenus_setFootPrintData.RESULT.OK, "comment_list", Board(owner), "comment_data", BoardComment(owner, NameOf(owner)));
			});
			On("Menus/deleteComment", req =>
			{
				ulong owner = (ulong)Num(req, "owner_id"); string cid = Str(req, "comment_id");
				List<Foot> board = Player.Boards.GetValueOrDefault(owner);
				Foot f = board?.Find(x => x.comment_id == cid);
				bool ok = f != null && (owner == Player.PlayerId || f.player_id == Player.PlayerId);
				if (ok) board.Remove(f);
				return Obj("result", ok, "comment_list", Board(owner), "comment_data", BoardComment(owner, NameOf(owner) ?? ""));
			});
			On("Menus/changeTitle", req =>
			{
				ulong id = (ulong)Num(req, "title_id");
				if (id != 0 && !HasTitle(id)) return Obj("result", (int)INetReqMenus_changeTitle.RESULT.NG_LIMIT, "title_data", TitleInfo());
				Player.TitleId = id; Player.TitlesSeen.Add(id);
				return Obj("result", (int)INetReqMenus_changeTitle.RESULT.OK, "title_data", TitleInfo());
			});
			On("Menus/getBattleRecord", req =>
			{
				var data = new Dictionary<string, long>(Player.Records)
				{
					["player_lv"] = Player.Lv, ["unit_count"] = Player.Units.Count, ["friend_count"] = Player.Friends.Count,
					["unit_collection"] = Got(GlobalType.Unit).Union(Player.Units.Select(u => u.unit_id)).Count(),
				};
				return Obj("data", data);
			});
			On("Collections/getFlags", req => Obj("itemColFlgs", ItemFlags(), "equipColFlgs", EquipFlags(), "unitColStats", UnitStats()));
			On("Collections/getUnit", req =>
			{
				int page = (int)Num(req, "page");
				CStats stats = UnitStats();
				var list = new List<object>();
				for (int n = page * CollectionPage + 1; n <= (page + 1) * CollectionPage; n++)
				{
					uint state = stats.getState((uint)n);
					if (state == 0) continue;
					ulong id = n <= UnitKinds ? (ulong)n : (ulong)(n - UnitKinds) + EvolvedOffset;
					var j = Fields(Player.NewUnit(id));
					j["unit_seq_id"] = 0; j["get_status"] = (int)state;
					list.Add(j);
				}
				return Obj("param_list", list);
			});
			On("Raids/getSupportFlag", req => Obj("support_flag", Player.SupportFlag));
			On("Raids/setSupportFlag", req => { Player.SupportFlag = (int)Num(req, "flag_num"); return Obj(); });
			On("Homes/getFootPrintFlag", req => Obj("foot_print_flag", Player.FootPrintFlag));
			On("Homes/setFootPrintFlag", req => { Player.FootPrintFlag = (int)Num(req, "flag_num"); return Obj(); });
			On("Missions/setNoticeFlag", req =>
			{
				JsonData ids = Inner(req, "missionIds"), types = Inner(req, "mission_types");
				for (int i = 0; ids != null && ids.IsArray && i < ids.Count; i++) Player.NoticesSeen.Add((types != null && types.IsArray && i < types.Count ? types[i].ToString() : "") + ":" + ids[i]);
				return Obj();
			});
			On("Missions/setTitleNoticeFlag", req =>
			{
				JsonData ids = Inner(req, "titleIds");
				for (int i = 0; ids != null && ids.IsArray && i < ids.Count; i++) Player.TitlesSeen.Add(ulong.Parse(ids[i].ToString()));
				return Obj();
			});
		}
	}
}
