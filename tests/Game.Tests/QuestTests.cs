using System.Collections;
using System.Linq;
using System.Reflection;
using System.Text;
using Xunit;

namespace Game.Tests
{
	/// <summary>Quest select: home → quest list → the main story's first quest → confirm → the battle starts.</summary>
	public class QuestTests
	{
		public static string States()
		{
			var sb = new StringBuilder();
			var bf = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;
			var screens = (IEnumerable)typeof(SystemManager).GetField("listScreenListParam_", bf).GetValue(null);
			foreach (object sp in screens) {
				object s = sp.GetType().GetField("pScreen_", bf).GetValue(sp);
				sb.Append(Fields(s)).Append('\n');
				var objs = (IEnumerable)typeof(BaseScreen).GetField("listObjectParam_", bf).GetValue(s);
				if (objs != null) foreach (object op in objs) { object o = op.GetType().GetField("pObj_", bf).GetValue(op); if (o != null) sb.Append("   ").Append(Fields(o)).Append('\n'); }
			}
			return sb.ToString();
		}
		/// <summary>The first object of type T under any screen.</summary>
		public static T Find<T>() where T : BaseObject
		{
			var screens = (IEnumerable)typeof(SystemManager).GetField("listScreenListParam_", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
			foreach (object sp in screens) { T t = Obj<T>((BaseScreen)sp.GetType().GetField("pScreen_").GetValue(sp)); if (t != null) return t; }
			return null;
		}
		/// <summary>Waits until object T takes input (its step field reads ready), then clicks.</summary>
		static void ClickOn<T>(GameRun run, string field, string ready, int uid, int lid, int value = 0) where T : BaseObject
		{
			run.Until(() => Find<T>() != null && Get(Find<T>(), field).ToString() == ready, 1200, typeof(T).Name + " ready");
			run.Host.Click(uid, lid, value);
		}
		public static object Get(object o, string name) => o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(o);
		public static T Obj<T>(BaseScreen s) where T : BaseObject
		{
			var objs = (IEnumerable)typeof(BaseScreen).GetField("listObjectParam_", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(s);
			foreach (object op in objs) if (op.GetType().GetField("pObj_").GetValue(op) is T t) return t;
			return null;
		}
		static string Fields(object o)
		{
			var sb = new StringBuilder(o.GetType().Name);
			for (System.Type t = o.GetType(); t != null && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
					if (f.FieldType.IsEnum && (f.Name.ToLower().Contains("step") || f.Name.ToLower().Contains("categ"))) sb.Append(' ').Append(f.Name).Append('=').Append(f.GetValue(o));
			return sb.ToString();
		}

		[Fact]
		public void ExploreQuest()
		{
			using (GameRun run = new GameRun()) try {
				StartTests.ToHome(run);
				run.Until(() => { if (WebView.isVisible()) WebView.Navigate("/close"); return Get(run.Screen<screenHome>(), "iStep").ToString() == "Idle" && Get(run.Screen<screenMyPage>(), "iStep").ToString() == "Idle" && Get(Obj<objectHome>(run.Screen<screenHome>()), "step_").ToString() == "Wait"; }, 6000, "home input");
				System.IO.File.WriteAllText("/tmp/jobB/states.txt", "");
				run.Host.Click((int)eButtonUniqueId.Home, 6);
				for (int i = 0; i < 8; i++) { run.Host.Frames(10); System.IO.File.AppendAllText("/tmp/jobB/states.txt", "---\n" + States()); }
				run.Until(() => run.Alive<screenQuest>(), 600, "the quest screen");
				ClickOn<objectQuestSelect>(run, "mStep", "Wait", 13, 47, 0);
				ClickOn<objectQuestMain>(run, "step_", "Wait", 13, 4, 0);
				ClickOn<objectQuestMission>(run, "step_", "Wait", 13, 12, 0);
				ClickOn<objectQuestSupporter>(run, "step_", "Wait", 13, 18, 0);
				ClickOn<objectQuestConfirm>(run, "m_Phase", "Run", 13, 24, 0);
				run.Until(() => run.Alive<GameScreen>(), 1200, "the battle");
				var trace = new StringBuilder();
				string last = "";
				for (int f = 0; f < 3000 && run.Exceptions.Count == 0 && run.Alive<GameScreen>(); f++) {
					run.Host.Frames(1);
					object proc = run.Screen<GameScreen>() == null ? null : Get(run.Screen<GameScreen>(), "m_gameProcessBase");
					string st = proc == null ? "-" : Get(proc, "m_step").ToString();
					if (st != last) { trace.Append(f).Append(' ').Append(st).Append('\n'); last = st; }
					if (st == "PlayerTurn" && !(bool)Get(proc, "m_battleAutoFlag")) run.Host.Click((int)eButtonUniqueId.Battle, (int)GameScreen.ButtonLocalId.Auto);
					if (st == "StageClear" && f % 10 == 0) run.Host.Click((int)eButtonUniqueId.Battle, (int)GameScreen.ButtonLocalId.Screen_Touch);
				}
				for (int f = 0; f < 20; f++) { run.Host.Frames(30); trace.Append(States()).Append("--\n"); if (run.Exceptions.Count > 0) break; }
				System.IO.File.WriteAllText("/tmp/jobB/trace.txt", trace.ToString());
				System.IO.File.WriteAllText("/tmp/jobB/dump.txt", Player.PlayerHost.Dump() + "\n----\n" + string.Join("\n", run.Log));
				Assert.Empty(run.Exceptions);
			} finally { System.IO.File.WriteAllText("/tmp/jobB/log.txt", string.Join("\n", run.Log.Distinct().Take(12)) + "\n" + string.Join("\n", run.Server.Requests) + "\n" + States()); }
		}
	}
}
