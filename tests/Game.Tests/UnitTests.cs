using System.Linq;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Units: home → the unit screen (footer) → summary, party edit, sale, a unit's info.</summary>
	public class UnitTests
	{
		static void Save(GameRun run, string name) =>
			System.IO.File.WriteAllText("/tmp/jobD/" + name, MenuTests.States() + "\n----\n" + PlayerHost.Dump() + "\n----\n" + string.Join("\n", run.Log) + "\n----\n" + string.Join("\n", run.Server.Requests));

		/// <summary>Taps the active object whose path ends so (a unit icon's plate, a dialog button).</summary>
		static void TapPath(GameRun run, string pathEnd)
		{
			GameObject go = PlayerHost.ActiveObjects().FirstOrDefault(o => PlayerHost.PathOf(o).EndsWith(pathEnd));
			Assert.True(go != null, "no " + pathEnd);
			UICamera.Click(go);
			run.Host.Frames(1);
		}

		static void TapDialog(GameRun run, int index)
		{
			GameObject go = PlayerHost.ActiveObjects().FirstOrDefault(o => o.name.StartsWith("button_" + index + "_") && o.GetComponents<UIButtonMessage>().Length > 0);
			Assert.True(go != null, "no dialog button " + index);
			UICamera.Click(go);
			run.Host.Frames(1);
		}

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
				run.Host.Click((int)eButtonUniqueId.Unit, 1);
				run.Host.Frames(100);
				TapPath(run, "chara_ichiran_scroll_view/Unit_1/UI_unit_plate_01_bg");
				run.Until(() => run.Alive<screenInfoCharacter>(), 300, "the unit's info");
				run.Host.Frames(100);
				Save(run, "dump1.txt");
				run.Host.Click((int)eButtonUniqueId.Common, 2);
				run.Host.Frames(30);
				Save(run, "dump2.txt");
				TapDialog(run, 0);
				run.Host.Frames(30);
				run.Host.Click((int)eButtonUniqueId.Common, 1);
				run.Host.Frames(100);
				Save(run, "dump3.txt");
				Assert.Empty(run.Exceptions);
			}
		}
	}
}
