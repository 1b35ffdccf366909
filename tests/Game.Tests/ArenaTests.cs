using Xunit;
using static Game.Tests.MenuTests;

namespace Game.Tests
{
	public class ArenaTests
	{
		[Fact]
		public void Explore()
		{
			using (GameRun run = new GameRun(server => server.Api.Player.RaidEventOn = false)) {
				try {
					FromHome(run, 7, () => run.Alive<screenArenaMenu>(), "the arena menu");
					run.Host.Frames(300);
				} finally { Save(run); }
				Assert.Empty(run.Exceptions);
			}
		}
		internal static void Save(GameRun run) => System.IO.File.WriteAllText("/tmp/jobE/dump.txt", QuestTests.States() + "\n----\n" + Player.PlayerHost.Dump() + "\n----\n" + string.Join("\n", run.Server.Requests) + "\n----\n" + string.Join("\n", run.Log));
	}
}
