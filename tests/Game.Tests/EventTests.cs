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

		/// <summary>The clear that completes story 1 (its other quests cleared before) opens story 2: back from the result, the main
		/// story list runs story 2's prologue (story_002), which the server flagged to start.</summary>
		[Fact]
		public void ClearingAStoryRunsTheNextStorysPrologue()
		{
			using (GameRun run = new GameRun(server => { NoRaid(server); foreach (int q in new[] { 2, 3 }) server.Api.Player.QuestClears[GameServer.GameApi.QuestId(0, 1, q)] = 1; })) {
				QuestTests.ToBattle(run);
				BattleTests.WinOnAuto(run);
				Wait(run, () => {
					if (run.Alive<screenInfoCharacter>()) run.Host.Click((int)eButtonUniqueId.Common, 1);
					else if (run.Alive<screenResult>()) run.Host.Click((int)eButtonUniqueId.Result, 3);
					else if (Obj<CommonDialog>() != null) run.Host.ClickDialogButton(0);	// the friend request or the review, put off
					return Player.PlayerHost.Dump().Contains("story_002_Message01");
				}, "story 2's prologue");
				Assert.Equal(1, run.Server.Api.Player.EventFlags[2]);
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>The main story's first prologue flagged to start (event type 0, number 1): opening the main story list
		/// runs story_001, each line waits for a tap, and the prologue's end reaches the server.</summary>
		[Fact]
		public void StoryPrologueRunsFromTheQuestScreenAndItsEndReachesTheServer()
		{
			using (GameRun run = new GameRun(server => { NoRaid(server); server.Api.Player.EventFlags[1] = 1; })) {
				FromHome(run, 6, () => At<objectQuestSelect>("Wait", "mStep"), "the quest select");
				run.Host.Click((int)eButtonUniqueId.Quest, 47);	// objectQuestSelect's main story panel
				Wait(run, () => Player.PlayerHost.Dump().Contains("story_001_Message01"), "the prologue's first line");
				run.Host.Frames(30);
				Assert.DoesNotContain("story_001_Message02", Player.PlayerHost.Dump());
				run.Host.Click((int)eButtonUniqueId.Event, Touch);
				Wait(run, () => Player.PlayerHost.Dump().Contains("story_001_Message02"), "the prologue's second line");
				Assert.True(run.Alive<screenEvent>());
				Assert.False(run.Called("EventScripts/setEventFlags"));
				run.Host.Click((int)eButtonUniqueId.Event, Touch);
				Wait(run, () => !run.Alive<screenEvent>() && run.Server.Api.Player.EventFlags.GetValueOrDefault(1) == 2, "the prologue's end on the server");
				Wait(run, () => At<objectQuestMain>("Wait"), "the main story list");
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>WaitFrame(40) between two lines of check_arena: the second line comes 40 frames after the first.</summary>
		[Fact]
		public void WaitFrameHoldsTheScriptForItsFrames()
		{
			WithScript("check_arena", "function Main()\n\tlocal msg = this:MessageRequest(\"Message/Japanese/arena_001\")\n\twhile this:MessageWait() do WaitFrame(1) end\n"
				+ "\tthis:SetTextWaitTime(0)\n\tthis:CreateText(0, msg, 0, 0)\n\tWaitFrame(40)\n\tthis:ClearTextAll()\n\tthis:CreateText(0, msg, 1, 0)\n"
				+ "\twhile this:TouchWait() do WaitFrame(1) end\nend\n", run => {
				FromHome(run, 7, () => run.Alive<screenEvent>(), "the arena's script");
				Wait(run, () => Player.PlayerHost.Dump().Contains("arena_001_Message01"), "the first line");
				int frames = 0;
				for (; frames < 200 && !Player.PlayerHost.Dump().Contains("arena_001_Message02"); frames++) run.Host.Frames(1);
				Assert.Equal(40, frames);
				Assert.Empty(run.Exceptions);
			});
		}

		/// <summary>A check_arena whose Initialize is suspended in a wait: Main starts only once it resumes and returns; then a side
		/// coroutine resumes on its own wait while Main stays suspended until a tap.</summary>
		[Fact]
		public void SuspendedScriptsResumeOnTheirOwnWaits()
		{
			WithScript("check_arena", "local msg\nfunction Initialize()\n\tmsg = this:MessageRequest(\"Message/Japanese/arena_001\")\n"
				+ "\twhile this:MessageWait() do WaitFrame(1) end\n\tthis:SetTextWaitTime(0)\n\tthis:CreateText(0, msg, 0, 0)\n\tWaitFrame(30)\nend\n"
				+ "function Side()\n\tWaitFrame(10)\n\tthis:CreateText(0, msg, 1, 0)\nend\n"
				+ "function Main()\n\tthis:CreateCoroutine(\"Side\")\n\twhile this:TouchWait() do WaitFrame(1) end\nend\n", run => {
				FromHome(run, 7, () => run.Alive<screenEvent>(), "the arena's script");
				Wait(run, () => Player.PlayerHost.Dump().Contains("arena_001_Message01"), "Initialize's line");
				KopiLuaController lua = KopiLuaController.currentLua;
				Assert.Equal(KopiLuaController.LUA_STATE.RESUME, Get(lua, "m_state"));
				run.Host.Frames(25);
				Assert.Equal(KopiLuaController.LUA_STATE.RESUME, Get(lua, "m_state"));
				Assert.Null(lua.GetCoroutineController("Side"));
				Wait(run, () => Player.PlayerHost.Dump().Contains("arena_001_Message02"), "the side coroutine's line");
				run.Host.Frames(30);
				Assert.Equal(KopiLuaController.LUA_STATE.INITIALIZED, Get(lua, "m_state"));
				Assert.True(run.Alive<screenEvent>());	// Main waits for a tap
				run.Host.Click((int)eButtonUniqueId.Event, Touch);
				Wait(run, () => !run.Alive<screenEvent>(), "the script's end");
				Assert.Empty(run.Exceptions);
			});
		}

		/// <summary>A check_arena whose Main fails at run time: the game logs the Lua error and quits, and sends no flag.</summary>
		[Fact]
		public void ALuaErrorInTheScriptQuitsTheGame()
		{
			WithScript("check_arena", "function Main()\n\tthis:NoSuchCall()\nend\n", run => {
				FromHome(run, 7, () => run.Alive<screenEvent>(), "the arena's script");
				Wait(run, () => UnityEngine.Application.isQuitRequested, "the game's quit");
				Assert.Contains(run.Log, l => l.Contains("Lua error"));
				run.Host.Frames(30);
				Assert.False(run.Called("EventScripts/setEventFlags"));
			});
		}

		/// <summary>Runs the game on a copy of the data whose script <paramref name="name"/> is <paramref name="code"/>.</summary>
		static void WithScript(string name, string code, Action<GameRun> body)
		{
			string from = Path.Combine(AppContext.BaseDirectory, "data", "Resources");
			string data = Path.Combine(Path.GetTempPath(), "game-tests-data-" + Guid.NewGuid().ToString("N"));
			foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories)) {
				string to = Path.Combine(data, Path.GetRelativePath(from, file));
				Directory.CreateDirectory(Path.GetDirectoryName(to));
				File.Copy(file, to);
			}
			File.WriteAllText(Path.Combine(data, "Lua", name + ".bytes"), code);
			try {
				using (GameRun run = new GameRun(server => { NoRaid(server); UnityEngine.PlayerLoop.resourcesFolder = data; })) body(run);
			} finally { Directory.Delete(data, true); }
		}
	}
}
