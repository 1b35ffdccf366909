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
					Wait(run, () => run.Alive<GameScreen>(), "the raid battle");
					run.Host.Frames(1500);
				} finally { Save(run); var ev = Get(run.Screen<screenMyPage>(), "raidEvent_") as INetReqHomes_getHomeData.SRaidEvent; System.IO.File.WriteAllText("/tmp/jobE/ev.txt", ev == null ? "null" : LitJson.JsonMapper.ToJson(ev)); }
				Assert.Empty(run.Exceptions);
			}
		}
		internal static void Save(GameRun run) => System.IO.File.WriteAllText("/tmp/jobE/dump.txt", QuestTests.States() + "\n----\n" + Player.PlayerHost.Dump() + "\n----\n" + string.Join("\n", run.Server.Requests) + "\n----\n" + string.Join("\n", run.Log));
	}
}
