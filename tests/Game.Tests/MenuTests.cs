using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using Xunit;

namespace Game.Tests
{
	/// <summary>The menu: options, the player's name, the battle record and the unit book.</summary>
	public class MenuTests
	{
		const BindingFlags All = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;

		/// <summary>A live object of that type in any screen, or null.</summary>
		internal static T Obj<T>() where T : BaseObject
		{
			foreach (object sp in (IEnumerable)typeof(SystemManager).GetField("listScreenListParam_", All).GetValue(null)) {
				var objs = (IEnumerable)typeof(BaseScreen).GetField("listObjectParam_", All).GetValue(sp.GetType().GetField("pScreen_", All).GetValue(sp));
				if (objs != null) foreach (object op in objs) if (op.GetType().GetField("pObj_", All).GetValue(op) is T t) return t;
			}
			return null;
		}

		/// <summary>A field of the object (its own or a base class's).</summary>
		internal static object Get(object o, string name)
		{
			for (Type t = o?.GetType(); t != null; t = t.BaseType)
				if (t.GetField(name, All | BindingFlags.DeclaredOnly) is FieldInfo f) return f.GetValue(o);
			return null;
		}

		/// <summary>The object of that type stands in the step of that name.</summary>
		internal static bool At<T>(string step, string field = "step_") where T : BaseObject => Obj<T>() is T o && Get(o, field)?.ToString() == step;

		/// <summary>Runs frames until the condition holds; frames run faster than the server answers, so the limit is wide.</summary>
		internal static void Wait(GameRun run, Func<bool> condition, string what) => run.Until(condition, 3000, what);

		/// <summary>From the title to my page's home, then a tap on the home's button of that local id (closing a notice web view).</summary>
		internal static void FromHome(GameRun run, int homeButton, Func<bool> reached, string what)
		{
			StartTests.ToHome(run);
			HomeTap(run, homeButton, reached, what);
		}

		/// <summary>On my page's home, a tap on the home's button of that local id until the condition holds (closing a notice web view).</summary>
		internal static void HomeTap(GameRun run, int homeButton, Func<bool> reached, string what)
		{
			Wait(run, () => {
				if (WebView.isVisible()) WebView.Navigate("/close");
				if (!reached()) run.Host.Click((int)eButtonUniqueId.Home, homeButton);
				return reached();
			}, what);
		}

		static void Click(GameRun run, eButtonUniqueId id, int local) => run.Host.Click((int)id, local);

		[Fact]
		public void OptionsNameRecordAndBookFromTheMenu()
		{
			using (GameRun run = new GameRun()) {
				FromHome(run, 2, () => At<objectMenuTop>("Wait"), "the menu");
				Assert.True(Common.GlobalWork.GetBattleEffectFlag());

				// options: the music's volume dragged to 40, effects off, footprints off, raid cheers from friends only, back to the menu
				// top (the options are saved as they close)
				Click(run, eButtonUniqueId.Menu, (int)screenMenu.eButtonLocalId.Option);
				Wait(run, () => At<objectBattleMenuSetUp>("Wait"), "the options");
				Assert.True(run.Host.Drag("slider_bgm", 0.4f));
				Click(run, eButtonUniqueId.Battle, (int)GameScreen.ButtonLocalId.EffectOff);
				Click(run, eButtonUniqueId.Battle, (int)GameScreen.ButtonLocalId.FootPrintOff);
				Click(run, eButtonUniqueId.Battle, (int)GameScreen.ButtonLocalId.CheerFriend);
				Click(run, eButtonUniqueId.Menu, (int)screenMenu.eButtonLocalId.Back);
				Wait(run, () => At<objectMenuTop>("Wait"), "the menu top after the options");
				Assert.Equal(1, run.Server.Api.Player.FootPrintFlag);
				Assert.Equal(1, run.Server.Api.Player.SupportFlag);

				// player info: the name changes through the dialog's text box
				Click(run, eButtonUniqueId.Menu, (int)screenMenu.eButtonLocalId.PlayerInfo);
				Wait(run, () => At<objectProfileTop>("Wait"), "the player info");
				Click(run, eButtonUniqueId.Profile, (int)UIProfile.ButtonId.Change);
				Wait(run, () => At<CommonDialog>("Wait", "phase_"), "the name dialog");
				Assert.True(run.Host.Type("textBox_UI_00_text_bar", "Renamed"));
				Assert.True(run.Host.ClickDialogButton(1));
				Wait(run, () => run.Server.Api.Player.Nickname == "Renamed" && At<objectProfileTop>("Wait"), "Menus/setName");

				// the battle record, back to the player info and the top, then the unit book
				Click(run, eButtonUniqueId.Profile, (int)UIProfile.ButtonId.Record);
				Wait(run, () => At<objectMenuRecord>("Wait"), "the battle record");
				Assert.True(run.Called("Menus/getBattleRecord"));
				Click(run, eButtonUniqueId.Menu, (int)screenMenu.eButtonLocalId.Back);
				Wait(run, () => At<objectProfileTop>("Wait"), "the player info after the record");
				Click(run, eButtonUniqueId.Profile, (int)UIProfile.ButtonId.TopBack);
				Wait(run, () => At<objectMenuTop>("Wait"), "the menu top after the player info");
				Click(run, eButtonUniqueId.Menu, (int)screenMenu.eButtonLocalId.CharaBook);
				Wait(run, () => At<objectMenuCharaBook>("Wait"), "the unit book");
				Assert.True(run.Called("Collections/getFlags"));
				Assert.Contains("player-name = Renamed", Player.PlayerHost.Dump());
				Assert.Empty(run.Exceptions);

				// a new start in the same data folder reads the options back
				run.Reboot();
				run.Until(() => run.Alive<screenTitle>(), 300, "the title after the reboot");
				Assert.False(Common.GlobalWork.GetBattleEffectFlag());
				Assert.Equal(40, Common.GlobalWork.GetBgmVoluePercent());
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>The player info's comment goes through the dialog's text box to the server and onto the page.</summary>
		[Fact]
		public void CommentFromThePlayerInfo()
		{
			using (GameRun run = new GameRun()) {
				FromHome(run, 2, () => At<objectMenuTop>("Wait"), "the menu");
				Click(run, eButtonUniqueId.Menu, (int)screenMenu.eButtonLocalId.PlayerInfo);
				Wait(run, () => At<objectProfileTop>("Wait"), "the player info");
				Click(run, eButtonUniqueId.Profile, (int)UIProfile.ButtonId.EditComment);
				Wait(run, () => At<CommonDialog>("Wait", "phase_"), "the comment dialog");
				Assert.True(run.Host.Type("textBox_UI_00_text_bar", "Hello all"));
				Assert.True(run.Host.ClickDialogButton(1));
				Wait(run, () => Obj<objectMenuEditComment>() == null && At<objectProfileTop>("Wait"), "Menus/setComment");
				Assert.Equal("Hello all", run.Server.Api.Player.Comment);
				Assert.Equal("PROFILE_TOP_PLAYER_COMMENT Hello all", ((UILabel)Get(Obj<objectProfileTop>(), "commentLabel_")).text);
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>The unit book's plate of that number ("001").</summary>
		static UnityEngine.GameObject BookPlate(string no) => Player.PlayerHost.ActiveObjects().Single(o => o.name == "UI_unit_plate_01_bg"
			&& o.transform.parent.Find("UI_lv_text/lv_text").GetComponent<UILabel>().text == "NUMBER " + no);

		/// <summary>An owned unit's entry (Collections/getUnit) opens its info; a unit only met opens nothing; a starting unit sold stays held.</summary>
		[Fact]
		public void UnitBookEntryOpensTheOwnedUnit()
		{
			// starting unit 3 taken off every party and sold before
			using (GameRun run = new GameRun(server => { var p = server.Api.Player; long seq = p.Units[2].unit_seq_id; p.Units.RemoveAt(2);
				p.Decks.ForEach(d => d.partyList.RemoveAll(x => x.unit_seq_id == seq)); })) {
				FromHome(run, 2, () => At<objectMenuTop>("Wait"), "the menu");
				Click(run, eButtonUniqueId.Menu, (int)screenMenu.eButtonLocalId.CharaBook);
				Wait(run, () => At<objectMenuCharaBook>("Wait") && run.Called("Collections/getUnit"), "the unit book's first page");
				Assert.Equal("3", UnitTests.Label("pictorial_chara/group_count_text"));	// owned; the other players' leaders are met
				Assert.Equal("8", UnitTests.Label("pictorial_chara/find_count_text"));
				UnitTests.Tap(run, BookPlate("004"));
				run.Host.Frames(10);
				Assert.False(run.Alive<screenInfoCharacter>());
				UnitTests.Tap(run, BookPlate("001"));
				Wait(run, () => Get(run.Screen<screenInfoCharacter>(), "iStep_")?.ToString() == "Idle", "the unit's info");
				Assert.Equal(1UL, ((INetReqMypages_getAsyncMypageData.SUnit)Get(run.Screen<screenInfoCharacter>(), "unit_")).unit_id);
				run.Host.Click((int)eButtonUniqueId.Common, 1);	// the info's close
				Wait(run, () => !run.Alive<screenInfoCharacter>() && At<objectMenuCharaBook>("Wait"), "the book after the info");
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>The books mark what the collected flags (Collections/getFlags) hold: equipment 2 shows by name and opens its
		/// detail, the item book counts item 3 and has an entry for each number; help opens its web view until the page closes,
		/// support the FAQ document.</summary>
		[Fact]
		public void BooksMarkTheCollectedAndHelpAndSupportReturn()
		{
			using (GameRun run = new GameRun(server => { var got = server.Api.Player.Collected;
				got.Add(GameServer.GameApi.Uid(GameServer.GameApi.GlobalType.Equip, 2)); got.Add(GameServer.GameApi.Uid(GameServer.GameApi.GlobalType.Item, 3)); })) {
				FromHome(run, 2, () => At<objectMenuTop>("Wait"), "the menu");
				Click(run, eButtonUniqueId.Menu, (int)screenMenu.eButtonLocalId.EquipBook);
				Wait(run, () => At<objectMenuEquipBook>("Wait"), "the equipment book");
				Assert.Equal("1", UnitTests.Label("pictorial_equip/get_equip_count_text"));
				UnityEngine.GameObject owned = Player.PlayerHost.ActiveObjects().Single(o => o.name == "item_text_01" && o.GetComponent<UILabel>().text == "Equip 2");
				UnitTests.Tap(run, owned.transform.parent.parent.Find("UI_unit_plate_01_bg").gameObject);
				Wait(run, () => At<objectMenuEquipBook>("Detail"), "the equipment's detail");
				Assert.Equal("Equipment 2", UnitTests.Label("pictorial_equip/equip_name_text"));
				Click(run, eButtonUniqueId.Menu, (int)screenMenu.eButtonLocalId.EquipWindowBack);
				Wait(run, () => At<objectMenuEquipBook>("Wait"), "the equipment book after the detail");
				Click(run, eButtonUniqueId.Menu, (int)screenMenu.eButtonLocalId.EquipBookBack);
				Wait(run, () => At<objectMenuTop>("Wait"), "the menu top after the equipment book");
				Click(run, eButtonUniqueId.Menu, (int)screenMenu.eButtonLocalId.ItemBook);
				Wait(run, () => At<objectMenuItemBook>("Wait"), "the item book");
				Assert.Equal("1", UnitTests.Label("pictorial_item/get_item_count_text"));
				Assert.DoesNotContain((System.Collections.Generic.List<objectMenuItemBook.CollectionList>)Get(Obj<objectMenuItemBook>(), "collectionList_"), c => c.collectionData.id == 0);	// every book number has its entry
				Click(run, eButtonUniqueId.Menu, (int)screenMenu.eButtonLocalId.ItemBookBack);
				Wait(run, () => At<objectMenuTop>("Wait"), "the menu top after the item book");

				Click(run, eButtonUniqueId.Menu, (int)screenMenu.eButtonLocalId.Help);
				Assert.EndsWith("/Webviews/help", WebView.url);
				run.Host.Frames(5);
				Assert.True(At<objectMenuTop>("WebViewWait"));
				WebView.Navigate("/close");
				Wait(run, () => At<objectMenuTop>("Wait") && !WebView.isVisible(), "the menu top after help");
				Click(run, eButtonUniqueId.Menu, (int)screenMenu.eButtonLocalId.Support);
				Wait(run, () => At<objectMenuTop>("Wait"), "the menu top after the FAQ document");
				Assert.Empty(run.Exceptions);
			}
		}
	}
}
