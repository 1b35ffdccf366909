// Stand-in for the game server: the other players (a few fixed players the server knows, each with a leader unit),
// the player's friends, sent and received friend requests, supporters, and Friends/accept, rmRequest, find,
// sendRequest, setFavorite, unLink, getFriend and Menus/getComment.
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using Other = GameServer.ServerPlayer.Other;

namespace GameServer
{
	public sealed partial class ServerPlayer
	{
		List<Other> m_others;
		/// <summary>The other players; supporter seq_id n is Others[n - 1].</summary>
		public List<Other> Others => m_others ??= MakeOthers();
		public List<ulong> Friends = new List<ulong> { 100002 }, Applied = new List<ulong>(), Received = new List<ulong> { 100003 };
		public HashSet<ulong> Favorites = new HashSet<ulong>();
		/// <summary>Request dates (Unix seconds); a request without one dates from the other player's last login.</summary>
		public Dictionary<ulong, long> RequestDates = new Dictionary<ulong, long>();

		public class Other { public ulong player_id; public string nickname, comment; public int lv; public Unit Leader; public long last_login_time; }

		List<Other> MakeOthers()
		{
			var list = new List<Other>();
			long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			for (int i = 0; i < 5; i++)
			{
				Unit u = NewUnit((ulong)(4 + i));
				u.lv = 5 + 3 * i; u.hp += 10 * u.lv; u.attack += 5 * u.lv; u.defense += 3 * u.lv; u.recover += 2 * u.lv; u.is_new = 0;
				list.Add(new Other { player_id = (ulong)(100002 + i), nickname = "Player" + (i + 2), comment = "Hello from Player" + (i + 2), lv = 4 + 3 * i,
					Leader = u, last_login_time = now - 3600 * i });
			}
			return list;
		}
	}

	public sealed partial class GameApi
	{
		static object NoTitle() => Obj("title_id", 0, "title_name", "", "title_rank", 0);

		/// <summary>SPlayerRef of another player.</summary>
		static object OtherRef(Other o) => Obj("player_id", o.player_id, "nickname", o.nickname, "comment", o.comment, "lv", o.lv, "image_no", o.Leader.image_no,
			"friend_max", 20, "last_login_time", o.last_login_time, "leader_unit_data", o.Leader, "leader_unit_equip_list", Empty, "title_data", NoTitle());

		Other OtherOf(ulong id) => Player.Others.Find(o => o.player_id == id);
		/// <summary>That player is a friend or a request is pending either way: no new request can be made.</summary>
		bool Linked(ulong id) => new[] { Player.Friends, Player.Applied, Player.Received }.Any(l => l.Contains(id));
		Other SupporterOf(long seq) => seq >= 1 && seq <= Player.Others.Count ? Player.Others[(int)seq - 1] : null;

		List<object> Waiting(List<ulong> ids) => ids.Select(OtherOf).Where(o => o != null)
			.Select(o => (object)Obj("player", OtherRef(o), "request_date", Player.RequestDates.GetValueOrDefault(o.player_id, o.last_login_time), "title_data", NoTitle())).ToList();
		object FriendOf(Other o) => Obj("friend", OtherRef(o), "is_favorite", Player.Favorites.Contains(o.player_id) ? 1L : 0L, "last_login_time", o.last_login_time);
		List<object> FriendList() => Player.Friends.Select(OtherOf).Where(o => o != null).Select(FriendOf).ToList();

		/// <summary>Supporters for a quest: friends first (more friend points), then the other players.</summary>
		List<object> Supporters()
		{
			var list = new List<object>();
			foreach (Other o in Player.Others.OrderBy(o => Player.Friends.Contains(o.player_id) ? 0 : 1))
			{
				bool friend = Player.Friends.Contains(o.player_id);
				list.Add(Obj("seq_id", Player.Others.IndexOf(o) + 1, "nickname", o.nickname, "lv", o.lv, "is_friend", friend ? 1 : 0, "add_fp", friend ? 10 : 5,
					"leader_unit_data", o.Leader, "equip_list", Empty, "title_data", NoTitle()));
			}
			return list;
		}

		Dictionary<string, object> FriendLists(int result) => Obj("result", result, "friendList", FriendList(), "friendApplyList", Waiting(Player.Applied),
			"friendReceiveList", Waiting(Player.Received));

		void AddFriends()
		{
			On("Friends/getFriend", req => { var d = FriendLists(0); d["supporterList"] = Supporters(); return d; });
			On("Friends/accept", req =>
			{
				ulong id = (ulong)Num(req, "friend_id");
				if (!Player.Received.Contains(id)) return FriendLists(3);						// NG_ABORT: the request is gone
				if (Player.Friends.Count >= Player.FriendMax) return FriendLists(1);		// NG_FULL_MINE
				Player.Received.Remove(id); Player.Friends.Add(id);
				return FriendLists(0);
			});
			On("Friends/rmRequest", req =>
			{
				ulong id = (ulong)Num(req, "friend_id");
				if (Player.Friends.Contains(id)) return FriendLists(1);	// NG_APPROVED
				(Num(req, "request_type") == 0 ? Player.Applied : Player.Received).Remove(id);
				return FriendLists(0);
			});
			On("Friends/find", req =>
			{
				Other o = OtherOf((ulong)Num(req, "friend_id"));
				return o == null ? Obj("result", 1, "friend", null) : Obj("result", 0, "friend", OtherRef(o));
			});
			On("Friends/sendRequest", req =>
			{
				ulong id = (ulong)Num(req, "friend_id");
				if (OtherOf(id) == null) return BadParams();
				if (Player.Friends.Count + Player.Applied.Count >= Player.FriendMax) return FriendLists(1);	// NG_FULL
				if (!Linked(id))
				{
					Player.Applied.Add(id);
					Player.RequestDates[id] = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
				}
				return FriendLists(0);
			});
			On("Friends/setFavorite", req =>
			{
				Other o = OtherOf((ulong)Num(req, "friend_id"));
				if (o == null || !Player.Friends.Contains(o.player_id)) return BadParams();
				if (Str(req, "favorite") == "True" || Str(req, "favorite") == "true") Player.Favorites.Add(o.player_id); else Player.Favorites.Remove(o.player_id);
				return Obj("friend", FriendOf(o));
			});
			On("Friends/unLink", req =>
			{
				ulong id = (ulong)Num(req, "friend_id");
				Player.Friends.Remove(id); Player.Favorites.Remove(id);
				return Obj("result", 0, "supporterList", Supporters());
			});
			On("Menus/getComment", req =>
			{
				string id = Str(req, "getPlayerId");
				Other o = ulong.TryParse(id, out ulong pid) ? OtherOf(pid) : null;
				return Obj("getText", o != null ? o.comment : Player.Comment);
			});
		}
	}
}
