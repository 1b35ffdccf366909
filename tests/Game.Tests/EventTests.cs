using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;
using static Game.Tests.MenuTests;

namespace Game.Tests
{
	/// <summary>Event scripts (screenEvent, Lua): the arena's check_arena introduces the arena once and its flag reaches the server.</summary>
	public class EventTests
	{
		const int Touch = 2, ArenaBack = 1;	// KopiLuaController's click button; objectArenaMenuTop's Back
		const int IntroFlag = 7 * 1000 + 1;	// check_arena's flag (event type 7, number 1) in SEventScriptFlags

		static void NoRaid(GameServer.GameServerHost server) => server.Api.Player.RaidEventOn = false;

		[Fact]
		public void ArenaIntroShowsOnceAndItsFlagReachesTheServer()
		{
			using (GameRun run = new GameRun(NoRaid)) {
				FromHome(run, 7, () => run.Alive<screenEvent>(), "the arena's script");
				Wait(run, () => Player.PlayerHost.Dump().Contains("arena_001_Message01"), "the arena's introduction");
				run.Host.Frames(30);
				Assert.True(run.Alive<screenEvent>());	// it waits for a tap
				run.Host.Click((int)eButtonUniqueId.Event, Touch);
				Wait(run, () => !run.Alive<screenEvent>() && run.Server.Api.Player.EventFlags.GetValueOrDefault(IntroFlag) == 2, "the script's end and its flag on the server");
				Assert.Equal(1, run.Server.Requests.FindAll(r => r == "EventScripts/setEventFlags").Count);

				// back home and into the arena again: the script ends at once and sends nothing
				Wait(run, () => At<objectArenaMenuTop>("Wait", "m_Step"), "the arena menu");
				run.Host.Click((int)eButtonUniqueId.ArenaMenu, ArenaBack);
				Wait(run, () => run.Alive<screenHome>(), "home");
				HomeTap(run, 7, () => At<objectArenaMenuTop>("Wait", "m_Step") && !run.Alive<screenEvent>(), "the arena menu again");
				Assert.DoesNotContain("arena_001_Message01", Player.PlayerHost.Dump());
				Assert.Equal(1, run.Server.Requests.FindAll(r => r == "EventScripts/setEventFlags").Count);
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>A check_arena whose Main fails at run time: the game logs the Lua error and quits, and sends no flag.</summary>
		[Fact]
		public void ALuaErrorInTheScriptQuitsTheGame()
		{
			string data = Path.Combine(Path.GetTempPath(), "game-tests-data-" + Guid.NewGuid().ToString("N"));
			foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "data", "Resources"), "*", SearchOption.AllDirectories)) {
				string to = Path.Combine(data, Path.GetRelativePath(Path.Combine(AppContext.BaseDirectory, "data", "Resources"), file));
				Directory.CreateDirectory(Path.GetDirectoryName(to));
				File.Copy(file, to);
			}
			File.WriteAllText(Path.Combine(data, "Lua", "check_arena.bytes"), "function Main()\n\tthis:NoSuchCall()\nend\n");
			try {
				using (GameRun run = new GameRun(server => { NoRaid(server); UnityEngine.PlayerLoop.resourcesFolder = data; })) {
					FromHome(run, 7, () => run.Alive<screenEvent>(), "the arena's script");
					Wait(run, () => UnityEngine.Application.isQuitRequested, "the game's quit");
					Assert.Contains(run.Log, l => l.Contains("Lua error"));
					run.Host.Frames(30);
					Assert.False(run.Called("EventScripts/setEventFlags"));
				}
			} finally { Directory.Delete(data, true); }
		}
	}
}
