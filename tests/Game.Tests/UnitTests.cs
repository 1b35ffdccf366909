using System.Collections;
using System.Linq;
using System.Reflection;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Units: home → the unit screen (footer) → summary, party edit, sale, a unit's info.</summary>
	public class UnitTests
	{
		/// <summary>A live object of that type in any screen, or null.</summary>
		internal static T Obj<T>() where T : BaseObject
		{
			var bf = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
			foreach (object sp in (IEnumerable)typeof(SystemManager).GetField("listScreenListParam_", bf).GetValue(null)) {
				object s = sp.GetType().GetField("pScreen_", BindingFlags.Public | bf).GetValue(sp);
				var objs = (IEnumerable)typeof(BaseScreen).GetField("listObjectParam_", bf).GetValue(s);
				if (objs != null) foreach (object op in objs) if (op.GetType().GetField("pObj_", BindingFlags.Public | bf).GetValue(op) is T t) return t;
			}
			return null;
		}

		/// <summary>A private field of a game object (its step), read as the device can't.</summary>
		internal static object Get(object o, string name)
		{
			for (System.Type t = o.GetType(); t != null; t = t.BaseType) {
				FieldInfo f = t.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
				if (f != null) return f.GetValue(o);
			}
			return null;
		}

		static string Links() => string.Join(",", ((System.Collections.Generic.List<INetBase>)Get(NetworkManager.Instance, "m_inet_link") ?? new System.Collections.Generic.List<INetBase>()).Select(l => l.GetType().Name + ":" + l.isRequested()));
		static void Save(GameRun run, string name) =>
			System.IO.File.WriteAllText("/tmp/jobD/" + name, Links() + "\n" + "\n----\n" + PlayerHost.Dump() + "\n----\n" + string.Join("\n", run.Log) + "\n----\n" + string.Join("\n", run.Server.Requests));

		/// <summary>Taps the active object whose path ends so (a unit icon's plate, a dialog button).</summary>
		static void TapPath(GameRun run, string pathEnd)
		{
			GameObject go = PlayerHost.ActiveObjects().FirstOrDefault(o => PlayerHost.PathOf(o).EndsWith(pathEnd));
			Assert.True(go != null, "no " + pathEnd);
			UICamera.Click(go);
			run.Host.Frames(1);
		}

		/// <summary>Taps the n-th unit icon shown in that scroll view.</summary>
		internal static void TapIcon(GameRun run, string scrollView, int n)
		{
			GameObject go = PlayerHost.ActiveObjects().Where(o => o.name == "UI_unit_plate_01_bg" && PlayerHost.PathOf(o).Contains("/" + scrollView + "/")).ElementAtOrDefault(n);
			Assert.True(go != null, "no icon " + n + " in " + scrollView);
			UICamera.Click(go);
			run.Host.Frames(1);
		}

		static void TapDialog(GameRun run, int index)
		{
			GameObject go = PlayerHost.ActiveObjects().FirstOrDefault(o => o.name.StartsWith("button_" + index + "_") && o.GetComponents<UIButtonMessage>().Length > 0);
			Assert.True(go != null, "no dialog button " + index);
			run.Host.Click((int)eButtonUniqueId.Common, 1, go.GetComponent<UIButtonMessage>().GetValue());
		}

		static void ToUnitTop(GameRun run)
		{
			run.Until(() => Obj<objectUnitTop>() != null && Get(Obj<objectUnitTop>(), "m_Phase").ToString() == "RunWait", 600, "the unit top");
		}

		[Fact]
		public void Explore()
		{
			using (GameRun run = new GameRun(server => { var p = server.Api.Player; p.Units.Add(p.NewUnit(4)); p.Units.Add(p.NewUnit(5)); })) {
				StartTests.ToHome(run);
				run.Until(() => {
					if (!run.Alive<screenUnit>()) run.Host.Click((int)eButtonUniqueId.MyPage, 2);
					return run.Alive<screenUnit>();
				}, 600, "the unit screen");
				ToUnitTop(run);
				run.Host.Click((int)eButtonUniqueId.Unit, 1);
				run.Host.Frames(100);
				TapIcon(run, "chara_ichiran_scroll_view", 4);
				run.Until(() => run.Alive<screenInfoCharacter>(), 300, "the unit's info");
				run.Host.Frames(100);
				Save(run, "dump1.txt");
				run.Host.Click((int)eButtonUniqueId.Common, 2);
				run.Host.Frames(30);
				TapDialog(run, 0);
				run.Host.Frames(30);
				run.Host.Click((int)eButtonUniqueId.Common, 1);
				run.Until(() => !run.Alive<screenInfoCharacter>(), 1000, "the info's close");
				run.Host.Frames(30);
				run.Host.Click((int)eButtonUniqueId.Unit, 8);
				ToUnitTop(run);
				run.Host.Click((int)eButtonUniqueId.Unit, 6);
				run.Host.Frames(100);
				Save(run, "dump2.txt");
				TapIcon(run, "chara_sale_scroll_view", 0);
				run.Host.Frames(10);
				run.Host.Click((int)eButtonUniqueId.Unit, 0x23);
				run.Host.Frames(30);
				Save(run, "dump3.txt");
				TapDialog(run, 1);
				run.Until(() => run.Called("Units/sale"), 300, "the sale");
				run.Host.Frames(30);
				TapDialog(run, 0);
				run.Host.Frames(30);
				run.Host.Click((int)eButtonUniqueId.Unit, 0x1b);
				ToUnitTop(run);
				run.Host.Click((int)eButtonUniqueId.Unit, 2);
				run.Host.Frames(100);
				run.Host.Click((int)eButtonUniqueId.Unit, 4);
				run.Host.Click((int)eButtonUniqueId.Unit, 13);
				Save(run, "dump4.txt");
				run.Host.Click((int)eButtonUniqueId.Unit, 16);
				run.Until(() => run.Called("Units/setPartyForm"), 300, "the party save");
				ToUnitTop(run);
				Save(run, "dump5.txt");
				Assert.Empty(run.Exceptions);
			}
		}
	}
}
