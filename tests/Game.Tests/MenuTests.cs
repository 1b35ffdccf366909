using System.Collections;
using System.Linq;
using System.Reflection;
using System.Text;
using Xunit;

namespace Game.Tests
{
	public class MenuTests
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
		static string Fields(object o)
		{
			var sb = new StringBuilder(o.GetType().Name);
			for (System.Type t = o.GetType(); t != null && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
					if (f.FieldType.IsEnum) sb.Append(' ').Append(f.Name).Append('=').Append(f.GetValue(o));
			return sb.ToString();
		}

		/// <summary>A live object of that type in any screen, or null (objects, and their children's children).</summary>
		public static T Obj<T>() where T : BaseObject
		{
			var bf = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;
			foreach (object sp in (IEnumerable)typeof(SystemManager).GetField("listScreenListParam_", bf).GetValue(null)) {
				object s = sp.GetType().GetField("pScreen_", bf).GetValue(sp);
				var objs = (IEnumerable)typeof(BaseScreen).GetField("listObjectParam_", bf).GetValue(s);
				if (objs != null) foreach (object op in objs) if (op.GetType().GetField("pObj_", bf).GetValue(op) is T t) return t;
			}
			return null;
		}
		public static object Get(object o, string name)
		{
			for (System.Type t = o.GetType(); t != null; t = t.BaseType) {
				var f = t.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
				if (f != null) return f.GetValue(o);
			}
			return null;
		}
		/// <summary>The text box of the open common dialog (the field the player types into), or null.</summary>
		static UIInput Input() => (Obj<CommonDialog>() is CommonDialog d && Get(d, "textBoxObject_") is BaseObject box) ? box.getGameObject().GetComponent<UIInput>() : null;
		static UIButtonMessage DialogButton(int index)
		{
			foreach (UnityEngine.GameObject go in Player.PlayerHost.ActiveObjects())
				if (go.name.StartsWith("button_" + index + "_") && go.GetComponents<UIButtonMessage>().Length > 0) return go.GetComponent<UIButtonMessage>();
			return null;
		}
		static System.Collections.Generic.List<string> apiLog = new System.Collections.Generic.List<string>();
		static void Save(GameRun run) => System.IO.File.WriteAllText("/tmp/jobE/dump.txt", string.Join("\n", apiLog) + "\n----\n" + States() + "\n----\n" + Player.PlayerHost.Dump() + "\n----\n" + string.Join("\n", run.Log));

		public static void ToMenu(GameRun run)
		{
			StartTests.ToHome(run);
			run.Until(() => { if (WebView.isVisible()) WebView.Navigate("/close"); run.Host.Click((int)eButtonUniqueId.Home, 2); return run.Alive<screenMenu>(); }, 6000, "the menu");
			run.Until(() => Obj<objectMenuTop>() != null && Get(Obj<objectMenuTop>(), "step_").ToString() == "Wait", 600, "the menu top");
		}

		[Fact]
		public void Explore()
		{
			using (GameRun run = new GameRun(srv => srv.Log = t => { lock (apiLog) apiLog.Add(t); })) {
				try {
					ToMenu(run);
					run.Until(() => { run.Host.Click((int)eButtonUniqueId.Menu, (int)screenMenu.eButtonLocalId.Option); return Obj<objectBattleMenuSetUp>() != null; }, 600, "the options");
					run.Until(() => Get(Obj<objectBattleMenuSetUp>(), "step_").ToString() == "Wait", 600, "the options wait");
					run.Host.Click((int)eButtonUniqueId.Battle, (int)GameScreen.ButtonLocalId.EffectOff);
					run.Host.Click((int)eButtonUniqueId.Battle, (int)GameScreen.ButtonLocalId.FootPrintOff);
					run.Host.Click((int)eButtonUniqueId.Menu, (int)screenMenu.eButtonLocalId.Back);
					run.Until(() => Obj<objectMenuTop>() != null && Get(Obj<objectMenuTop>(), "step_").ToString() == "Wait", 600, "the menu top again");
					Assert.Equal(1, run.Server.Api.Player.FootPrintFlag);
					Assert.False(Common.GlobalWork.GetBattleEffectFlag());
					// player name
					run.Host.Click((int)eButtonUniqueId.Menu, (int)screenMenu.eButtonLocalId.PlayerInfo);
					run.Until(() => Obj<objectProfileTop>() != null && Get(Obj<objectProfileTop>(), "step_").ToString() == "Wait", 600, "the profile");
					run.Host.Click((int)eButtonUniqueId.Profile, (int)UIProfile.ButtonId.Change);
					run.Until(() => Input() != null && DialogButton(1) != null, 600, "the name dialog");
					Input().value = "Renamed";
					run.Host.Frames(2);
					System.IO.File.WriteAllText("/tmp/jobE/pre.txt", States() + "\n" + Input().value + " " + DialogButton(1).GetValue() + " id=" + Get(Obj<CommonDialog>(), "iObjectId_") + " valid=" + typeof(CommonDialog).GetMethod("isValidButton", BindingFlags.NonPublic|BindingFlags.Instance).Invoke(Obj<CommonDialog>(), new object[]{1}) + " " + Player.PlayerHost.PathOf(Input().gameObject) + "\n" + string.Join("\n", run.Server.Requests));
					run.Host.Click((int)eButtonUniqueId.Common, 1, DialogButton(1).GetValue());
					run.Until(() => run.Called("Menus/setName"), 600, "Menus/setName");
					Assert.Equal("Renamed", run.Server.Api.Player.Nickname);
					run.Until(() => Get(Obj<objectProfileTop>(), "step_").ToString() == "Wait", 600, "the profile again");
					run.Host.Click((int)eButtonUniqueId.Profile, (int)UIProfile.ButtonId.Record);
					run.Until(() => Obj<objectMenuRecord>() != null && run.Called("Menus/getBattleRecord"), 600, "the record");
					run.Host.Frames(60);
				} finally { Save(run); }
				Assert.Empty(run.Exceptions);
			}
		}
	}
}
