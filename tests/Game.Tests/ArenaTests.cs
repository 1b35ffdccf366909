using System.Collections.Generic;
using System.Linq;
using Xunit;
using static Game.Tests.MenuTests;

namespace Game.Tests
{
	/// <summary>The arena: the festival button (no raid running) → an opponent → the fight → the result.</summary>
	public class ArenaTests
	{
		const int Entry = 2, Board = 7, ArrowRight = 10, Start = 16, Next = 1;	// objectArenaMenuTop, objectArenaMenuEnemyList, objectArenaMenuConfirm, objectArenaResultBattle
		const int TopUnique = 19, TopNext = 2, BonusNext = 3;	// objectArenaResultTop (after a win) and its bonus panel take their Next under unique id 19

		/// <summary>No raid running (the festival button leads to the arena), and the arena's introduction (check_arena) seen.</summary>
		static GameServer.ServerPlayer Arena(GameServer.GameServerHost server)
		{
			server.Api.Player.RaidEventOn = false;
			server.Api.Player.EventFlags[7 * 1000 + 1] = 2;
			return server.Api.Player;
		}

		/// <summary>From home to the arena's party choice against the first opponent, then (after choose) Start.</summary>
		static void ToStart(GameRun run, System.Action choose = null)
		{
			FromHome(run, 7, () => At<objectArenaMenuTop>("Wait", "m_Step"), "the arena menu");
			run.Host.Click((int)eButtonUniqueId.ArenaMenu, Entry);
			Wait(run, () => At<objectArenaMenuEnemyList>("Wait", "m_Step"), "the opponents");
			run.Host.Click((int)eButtonUniqueId.ArenaMenu, Board, 0);
			Wait(run, () => At<objectArenaMenuConfirm>("Wait", "m_Step"), "the party choice");
			choose?.Invoke();
			run.Host.Click((int)eButtonUniqueId.ArenaMenu, Start);
		}

		[Fact]
		public void FightsAnOpponentAndShowsTheResult()
		{
			using (GameRun run = new GameRun(server => Arena(server))) {
				GameServer.ServerPlayer player = run.Server.Api.Player;
				ToStart(run);
				Wait(run, () => run.Alive<GameScreen>(), "the arena fight");
				Wait(run, () => At<objectArenaResultBattle>("Wait", "m_Step"), "the arena result");
				Assert.True(run.Called("Kenkas/getBattleData") && run.Called("Battles/usePower") && run.Called("Kenkas/calcKenkaResult"));
				Assert.Equal(player.ArenaTicketMax - 1, player.ArenaTicket);
				Assert.Equal(1, new[] { "arena_win", "arena_lose", "arena_draw" }.Sum(k => player.Records.GetValueOrDefault(k)));
				Assert.True(player.ArenaPoint > 0);
				Assert.Contains("enemy_name_text = Player2", Player.PlayerHost.Dump());
				Wait(run, () => {
					UIButtonMessage dialog = Obj<CommonDialog>() != null ? DownloadTests.DialogButton(0) : null;	// a notice the result may raise
					if (dialog != null) Assert.True(run.Host.ClickDialogButton(0));
					else { run.Host.Click((int)eButtonUniqueId.ArenaResult, Next); run.Host.Click(TopUnique, TopNext); run.Host.Click(TopUnique, BonusNext); }
					return At<objectArenaMenuTop>("Wait", "m_Step");
				}, "back to the arena menu");
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>During the arena event its top shows the points; with no ticket left the start asks to use a recovery ticket in
		/// stock (ticket_num), which the fight spends; the fight adds to the points.</summary>
		[Fact]
		public void DuringTheArenaEventItsTopShowsThePointsAndAFightAddsToThem()
		{
			using (GameRun run = new GameRun(server => { GameServer.ServerPlayer p = Arena(server); p.ArenaEventOn = true; p.ArenaPoint = 345; p.ArenaTicket = 0; })) {
				GameServer.ServerPlayer player = run.Server.Api.Player;
				FromHome(run, 7, () => At<objectArenaMenuTopEvent>("Wait", "m_Step"), "the arena event's top");
				object ui = Get(Obj<objectArenaMenuTopEvent>(), "m_UseUi");
				Assert.Contains("345", ((UILabel)Get(ui, "RecordWin")).text);
				run.Host.Click((int)eButtonUniqueId.ArenaMenu, Entry);
				Wait(run, () => At<objectArenaMenuEnemyList>("Wait", "m_Step"), "the opponents");
				run.Host.Click((int)eButtonUniqueId.ArenaMenu, Board, 0);
				Wait(run, () => At<objectArenaMenuConfirm>("Wait", "m_Step"), "the party choice");
				run.Host.Click((int)eButtonUniqueId.ArenaMenu, Start);
				Wait(run, () => At<objectArenaMenuConfirm>("TicketUseDialog", "m_Step") && run.Host.ClickDialogButton(0), "no ticket left: the question to use one in stock");
				Wait(run, () => run.Alive<GameScreen>(), "the arena fight");
				Wait(run, () => run.Called("Battles/usePower"), "the ticket spent");
				Assert.Equal((0, 2), (player.ArenaTicket, player.RaidTicket));
				Wait(run, () => {
					if (At<objectArenaResultBattle>("Wait", "m_Step")) run.Host.Click((int)eButtonUniqueId.ArenaResult, Next);
					return At<objectArenaResultTopEvent>("Wait", "m_Step");
				}, "the event's result");
				Assert.True(player.ArenaPoint > 345);
				Assert.Equal(player.ArenaPoint.ToString(), ((UILabel)Get(Get(Obj<objectArenaResultTopEvent>(), "m_UseUi"), "NowPointNum")).text);
				Assert.Empty(run.Exceptions);
			}
		}

		[Fact]
		public void TheNextDeckButtonChoosesTheSecondParty()
		{
			using (GameRun run = new GameRun(server => {
				GameServer.ServerPlayer p = Arena(server);
				p.Decks[1].partyList.RemoveRange(0, 2);	// deck 2: the third unit alone, as leader
				p.Decks[1].leader_location = 2;
			})) {
				GameServer.ServerPlayer player = run.Server.Api.Player;
				ToStart(run, () => {	// the next-deck arrow pages to deck 2
					run.Host.Click((int)eButtonUniqueId.ArenaMenu, ArrowRight);
					UIScrollStop scroll = (UIScrollStop)Get(Get(Obj<objectArenaMenuConfirm>(), "m_UseUi"), "ScrollStop");
					Wait(run, () => scroll.GetNowObjectIdCalc() == 1 && !scroll.isInterpolation(), "the second deck");
				});
				Wait(run, () => run.Alive<GameScreen>(), "the arena fight");
				Assert.Equal(1, player.DeckNo);
				Assert.Equal(new[] { player.Units[2].unit_id }, GameManager.GetDecideArena().party.party.unitForms.Select(u => u.unit.unit_id));
				Assert.Empty(run.Exceptions);
			}
		}

		[Fact]
		public void WithoutATicketNoFightStarts()
		{
			using (GameRun run = new GameRun(server => Arena(server).ArenaTicket = 0)) {
				ToStart(run);
				Wait(run, () => Obj<objectFightTicketDialog>() != null, "the ticket dialog");
				run.Host.Frames(60);
				Assert.False(run.Called("Kenkas/getBattleData"));
				Assert.False(run.Alive<GameScreen>());
				Assert.Empty(run.Exceptions);
			}
		}
	}
}
