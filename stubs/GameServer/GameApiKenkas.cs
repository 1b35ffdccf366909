// Stand-in for the game server: the arena (fights against the other players' stored teams) and arena points:
// Kenkas/getOpponentData, getBattleData (starts the fight, answers both parties and a token), calcKenkaResult and
// setArenaNoticeFlag. The arena ticket is spent by Battles/usePower.
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace GameServer
{
	public sealed partial class ServerPlayer
	{
		public long ArenaPoint;
		/// <summary>Whether an arena ranking event is running (its points are the arena points; the arena opens its event top).</summary>
		public bool ArenaEventOn;
	}

	public sealed partial class GameApi
	{
		const int ArenaWinMoney = 500;
		static readonly DateTime ArenaEventEnd = DateTime.UtcNow.AddDays(7);

		long Rec(string key) => Player.Records.GetValueOrDefault(key);
		static long OtherPoint(ServerPlayer.Other o) => 1000 + 100 * o.lv;
		uint ArenaRank() => (uint)(1 + Player.Others.Count(o => OtherPoint(o) > Player.ArenaPoint));
		object ArenaRef() => Obj("battle_point", Player.ArenaPoint, "win", Rec("arena_win"), "lose", Rec("arena_lose"),
			"battle_num", Rec("arena_win") + Rec("arena_lose") + Rec("arena_draw"), "ticket_num", Player.RaidTicket);
		/// <summary>The home's ranking notice (SArenaNotice) of the last arena event (none runs now) for a player who fought in it
		/// (has points), until Kenkas/setArenaNoticeFlag.</summary>
		object ArenaNotice() => !Player.ArenaEventOn && Player.ArenaPoint > 0 && !Player.NoticesSeen.Contains("arena") ? Obj("rank_notice", (int)ArenaRank()) : null;

		/// <summary>The arena ranking event (SArenaEvent), read from arena_flag; while it runs the arena result shows its event page
		/// (arena_result_flag), on stage 10 like the plain arena, until ArenaEventEnd. No bonus (rates 1).</summary>
		object ArenaEvent() { bool on = Player.ArenaEventOn; return Obj("arena_flag", on, "arena_result_flag", on, "event_start_flag", on ? 1 : 0, "effect_type", 0,
			"image_no", on ? 1 : 0, "bg_image_no", on ? 10 : 0, "battle_rate", 1.0, "limited_bonus_rate", 1.0, "event_start_time", 0,
			"event_end_time", on ? Math.Max(0, (int)(ArenaEventEnd - DateTime.UtcNow).TotalSeconds) : 0, "event_end_at", on ? new DateTimeOffset(ArenaEventEnd).ToUnixTimeSeconds() : 0,
			"limited_bonus_start_time", 0, "limited_bonus_end_time", 0, "battle_interval", 0); }

		/// <summary>Another player's arena team: its leader and two more units of the catalogue at the same level.</summary>
		(List<ServerPlayer.Unit> units, ServerPlayer.Deck deck) OtherTeam(ServerPlayer.Other o)
		{
			var units = new List<ServerPlayer.Unit> { o.Leader };
			for (int i = 1; i <= 2; i++)
			{
				ServerPlayer.Unit u = Player.NewUnit((o.Leader.unit_id + (ulong)i * 2) % UnitKinds + 1);
				LevelUnit(u, 50 * o.Leader.lv * o.Leader.lv);
				units.Add(u);
			}
			var deck = new ServerPlayer.Deck { leader_location = 0, partyList = units.Select((u, i) => new ServerPlayer.Party { location = i, unit_seq_id = u.unit_seq_id }).ToList() };
			return (units, deck);
		}

		void AddKenkas()
		{
			On("Kenkas/getOpponentData", req => Obj("opponentList", Player.Others.Take(4).Select(o => (object)Obj("player_id", o.player_id, "nickname", o.nickname,
				"lv", o.lv, "win_cnt", (uint)o.lv, "rank", (uint)(1 + Player.Others.Count(x => OtherPoint(x) > OtherPoint(o)) + (Player.ArenaPoint > OtherPoint(o) ? 1 : 0)),
				"point", OtherPoint(o), "entry_cnt", (uint)(2 * o.lv), "pt_bonus", 0u, "leader_unit_data", o.Leader, "equip", null, "equip_2", null, "title_data", NoTitle())).ToList()));
			On("Kenkas/getBattleData", req =>
			{
				ServerPlayer.Other o = OtherOf((ulong)Num(req, "targetPlayerId"));
				if (o == null) return BadParams();
				ServerPlayer.Deck deck = TakeDeck(req);
				var team = OtherTeam(o);
				var f = new ServerPlayer.Fight { Mode = "arena", Token = Guid.NewGuid().ToString("N"), Opponent = o.player_id };
				Player.Battle = f;
				return Obj("arenaBattleData", Obj("turn_cnt", 10u, "bg_image_no", 1),
					"party", Obj("player_id", Player.PlayerId, "nickname", Player.Nickname, "party", BuildParty(Player.Units, deck, null, false), "title_data", TitleInfo()),
					"targetParty", Obj("player_id", o.player_id, "nickname", o.nickname, "party", BuildParty(team.units, team.deck, null, false), "title_data", NoTitle()),
					"token", f.Token);
			});
			On("Kenkas/calcKenkaResult", req =>
			{
				if (Replay("arena" + Str(req, "token")) is object again) return again;
				ServerPlayer.Fight f = Current("arena");
				if (f == null || f.Token != Str(req, "token") || !f.Paid) return Invalid();
				Player.Battle = null;
				int outcome = (int)Num(req, "winLoseDraw");	// 0 win, 1 lose, 2 draw
				bool win = outcome == 0;
				long maxHp = Num(req, "totalMaxHp");
				uint pBase = win ? 100u : outcome == 2 ? 30u : 10u, pAlive = win ? (uint)(10 * Num(req, "unitAlive")) : 0,
					pHp = win && maxHp > 0 ? (uint)(50 * Num(req, "totalHp") / maxHp) : 0, pTurn = win ? (uint)Math.Max(0, 50 - 5 * Num(req, "turn")) : 0;
				uint gain = pBase + pAlive + pHp + pTurn;	// p_battle and p_limited are 1
				Player.ArenaPoint += gain;
				Player.Count(win ? "arena_win" : outcome == 2 ? "arena_draw" : "arena_lose");
				var rewards = new List<object>();
				if (win) { Player.Money += ArenaWinMoney; rewards.Add(Obj("uid", Uid(GlobalType.Money, 1), "amount", ArenaWinMoney)); }
				ServerPlayer.Other o = OtherOf(f.Opponent);
				return Keep("arena" + f.Token, Obj("result", Obj("wins", (uint)Rec("arena_win"), "loses", (uint)Rec("arena_lose"), "draws", (uint)Rec("arena_draw"), "p_base", pBase,
						"p_alive", pAlive, "p_hp", pHp, "p_turn", pTurn, "p_ds", 0u, "p_potential", 0u, "p_now", (uint)Player.ArenaPoint, "p_battle", 1.0,
						"p_limited", 1.0, "rank", ArenaRank()),
					"rewards", rewards, "friend", o != null && !Linked(o.player_id) ? OtherRef(o) : null,
					"arena_event_data", ArenaEvent(), "raid_event_data", RaidEvent()));
			});
			On("Kenkas/setArenaNoticeFlag", req => { Player.NoticesSeen.Add("arena"); return Obj(); });
		}
	}
}
