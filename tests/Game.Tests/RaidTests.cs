using System.Linq;
using Xunit;
using static Game.Tests.MenuTests;

namespace Game.Tests
{
	public class RaidTests
	{
		[Fact]
		public void Explore()
		{
			using (GameRun run = new GameRun()) {
				try {
					FromHome(run, 7, () => run.Alive<screenRaidMenu>(), "the raid menu");
					Wait(run, () => At<objectRaidMenuTop>("Wait", "m_Step"), "the raid top");
					Wait(run, () => { if (WebView.isVisible()) WebView.release(); return At<objectRaidMenuTop>("Wait", "m_Step") && !(bool)Get(Obj<objectRaidMenuTop>(), "m_bWebView"); }, "the raid top after the event info");
					run.Host.Click((int)eButtonUniqueId.ArenaMenu, 23);
					Wait(run, () => At<objectRaidMenuBossSearch>("Run", "mStep"), "the boss search");
					var banners = (System.Collections.IList)Get(Obj<objectRaidMenuBossSearch>(), "mBannerInfoList");
					run.Host.Click((int)eButtonUniqueId.ArenaMenu, 56, (int)Get(banners[0], "id"));
					Wait(run, () => At<objectRaidMenuBattleInfo>("Run", "mStep"), "the boss info");
					run.Host.Click((int)eButtonUniqueId.ArenaMenu, 39);
					Wait(run, () => At<objectRaidMenuSupporter>("Wait"), "the supporters");
					run.Host.Click((int)eButtonUniqueId.ArenaMenu, 52, 0);
					Wait(run, () => At<objectRaidMenuConfirm>("Run", "m_Phase"), "the raid party choice");
					run.Host.Click((int)eButtonUniqueId.ArenaMenu, 50);
					Wait(run, () => { Trace(run); return run.Alive<GameScreen>(); }, "the raid battle");
					Wait(run, () => {
						Trace(run);
						if (run.Screen<GameScreen>() is GameScreen game && !game.IsBattleAuto()) run.Host.Click((int)eButtonUniqueId.Battle, (int)GameScreen.ButtonLocalId.Auto);
						if (At<objectBattleMenuRaidContinue>("ContinueSelect", "m_step")) run.Host.Click((int)eButtonUniqueId.Battle, (int)GameScreen.ButtonLocalId.FootPrintOn);
						else if (At<objectBattleMenuRaidContinue>("GiveUpSelect", "m_step")) run.Host.Click((int)eButtonUniqueId.Battle, (int)GameScreen.ButtonLocalId.RaidRetireYes);
						else run.Host.Click((int)eButtonUniqueId.Battle, (int)GameScreen.ButtonLocalId.Screen_Touch);
						return run.Alive<screenRaidResult>() || run.Alive<screenRaidRetire>();
					}, "the raid's end");
					run.Host.Frames(300);
				} finally { Save(run); var ev = Get(run.Screen<screenMyPage>(), "raidEvent_") as INetReqHomes_getHomeData.SRaidEvent; System.IO.File.WriteAllText("/tmp/jobE/ev.txt", ev == null ? "null" : LitJson.JsonMapper.ToJson(ev)); }
				Assert.Empty(run.Exceptions);
			}
		}
		static void Trace(GameRun run) { if (UnityEngine.Time.frameCount % 30 == 0) System.IO.File.WriteAllText("/tmp/jobE/trace.txt", UnityEngine.Time.frameCount + "\n" + QuestTests.States() + "\n" + string.Join("\n", run.Server.Requests) + "\n" + string.Join("\n", run.Log.Skip(System.Math.Max(0, run.Log.Count - 60)))); }
		internal static void Save(GameRun run) => System.IO.File.WriteAllText("/tmp/jobE/dump.txt", QuestTests.States() + "\n----\n" + Player.PlayerHost.Dump() + "\n----\n" + string.Join("\n", run.Server.Requests) + "\n----\n" + string.Join("\n", run.Log));
	}
}
