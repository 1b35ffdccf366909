using System.Linq;
using Xunit;

namespace Game.Tests
{
	/// <summary>Units: home → the unit screen (footer) → summary, party edit, sale, a unit's info.</summary>
	public class UnitTests
	{
		static void Save(GameRun run, string name) =>
			System.IO.File.WriteAllText("/tmp/jobD/" + name, Player.PlayerHost.Dump() + "\n----\n" + string.Join("\n", run.Log) + "\n----\n" + string.Join("\n", run.Server.Requests));

		[Fact]
		public void Explore()
		{
			using (GameRun run = new GameRun()) {
				StartTests.ToHome(run);
				run.Until(() => {
					if (!run.Alive<screenUnit>()) run.Host.Click((int)eButtonUniqueId.MyPage, 2);
					return run.Alive<screenUnit>();
				}, 600, "the unit screen");
				run.Host.Frames(100);
				Save(run, "dump1.txt");
				run.Host.Click((int)eButtonUniqueId.Unit, 1);
				run.Host.Frames(200);
				Save(run, "dump2.txt");
				Assert.Empty(run.Exceptions);
			}
		}
	}
}
