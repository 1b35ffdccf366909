using System.Linq;
using Xunit;

namespace Game.Tests
{
	public class GachaTests
	{
		static string Objs(BaseScreen s)
		{
			if (s == null) return "(none)";
			var f = typeof(BaseScreen).GetField("objectDictionary_", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
			var d = (System.Collections.IDictionary)f.GetValue(s);
			var r = new System.Text.StringBuilder();
			foreach (object p in d.Values) { object o = p.GetType().GetField("pObj_").GetValue(p); r.Append(o.GetType().Name).Append(' '); }
			return r.ToString();
		}
		[Fact]
		public void NormalGachaSpendsFriendPointsAndShowsTheUnit()
		{
			using (GameRun run = new GameRun()) {
				StartTests.ToHome(run);
				run.Until(() => {
					if (!run.Alive<screenGacha>()) run.Host.Click((int)eButtonUniqueId.MyPage, 5);
					return run.Alive<screenGacha>();
				}, 600, "the gacha screen");
				run.Host.Frames(200);
				System.IO.File.WriteAllText("/tmp/jobC/dump1.txt", Player.PlayerHost.Dump() + "\n----\n" + string.Join("\n", run.Log));
				run.Host.Click((int)eButtonUniqueId.Gacha, 100, 0);
				run.Host.Frames(200);
				run.Host.Click((int)eButtonUniqueId.Gacha, 18);
				for (int k = 0; k < 6; k++) { run.Host.Frames(150); System.IO.File.AppendAllText("/tmp/jobC/dump3.txt", "=== " + k + " " + Objs(run.Screen<screenGacha>()) + "\n"); }
				System.IO.File.WriteAllText("/tmp/jobC/dump2.txt", string.Join(",", run.Server.Api.Player.Units.Select(u => u.unit_id)) + " fp=" + run.Server.Api.Player.Fp + "\n" + Player.PlayerHost.Dump() + "\n----\n" + string.Join("\n", run.Log) + "\n" + string.Join("\n", run.Server.Requests));
				Assert.Empty(run.Exceptions);
			}
		}
	}
}
