using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace Game.Tests
{
	/// <summary>The present box on the home screen: list, receive one, receive all.</summary>
	public class PresentTests
	{
		const int Box = 4, Get = 19, AllGet = 18;	// objectHome / objectPresentBox local ids (unique id Home)

		static void OpenBox(GameRun run)
		{
			StartTests.ToHome(run);
			run.Until(() => {
				if (WebView.isVisible()) WebView.Navigate("/close");	// the start-up notice page
				run.Host.Click((int)eButtonUniqueId.Home, Box);
				return run.Called("Gifts/getGiftList");
			}, 3000, "the present list request");
		}

		/// <summary>A run whose server serves the blank art of the README's start (ServeBlankArt): the box loads a row's icon from
		/// the downloaded assets alone, and a missing one is a resource error.</summary>
		static GameRun WithIcons(System.Action<GameServer.GameServerHost> setup = null) => new GameRun(server => { setup?.Invoke(server); server.ServeBlankArt(); });

		/// <summary>How many times the game sent that action (Called matches parts of names: getGift in getGiftList).</summary>
		static int Sent(GameRun run, string action) => run.Server.Requests.Count(r => r == action);

		/// <summary>Clicks the common dialog's button of that index once it stands, and waits until that dialog is gone.</summary>
		static void Answer(GameRun run, int index, string what)
		{
			UIButtonMessage button = null;
			run.Until(() => (button = DownloadTests.DialogButton(index)) != null, 3000, what);
			int value = button.GetValue();
			Assert.True(run.Host.ClickDialogButton(index));
			run.Until(() => DownloadTests.DialogButton(index)?.GetValue() != value, 300, what + " closing");
		}

		/// <summary>With --assets DIR holding its own main list and pack, the box lists both presents by name and DIR's pack is
		/// bound; receiving the first (1000 money), then all the rest (5 stones, key 1 twice, 70 hawk souls, equipment 1, item 1
		/// three times): the server's player gets them, the received keys join the event quests' keys, the equipment joins the
		/// game's list and the item has its sell price (the pub sells no item of price 0).</summary>
		[Fact]
		public void ReceiveOneThenAll()
		{
			byte[] cpk = DownloadTests.Cpk();
			string dir = Directory.CreateTempSubdirectory("game-assets-").FullName;
			Directory.CreateDirectory(Path.Combine(dir, "data"));
			File.WriteAllBytes(Path.Combine(dir, "data", "pack.cpk"), cpk);
			File.WriteAllText(Path.Combine(dir, "AssetList_Android.txt"), "1,0\n18,data/pack.cpk,9,7," + cpk.Length + "\n");
			using (GameRun run = WithIcons(server => { server.AssetFolder = dir;
				foreach (var (type, id, n, kind) in new[] { (GameServer.GameApi.GlobalType.Key, 1UL, 2, "key"), (GameServer.GameApi.GlobalType.Hawk, 0UL, 70, "hawk"),
					(GameServer.GameApi.GlobalType.Equip, 1UL, 1, "equip"), (GameServer.GameApi.GlobalType.Item, 1UL, 3, "item") })
					server.Api.Player.Presents.Add(new GameServer.ServerPlayer.Present { id = (ulong)server.Api.Player.NextSeq++,
						uid = GameServer.GameApi.Uid(type, id), amount = n, category_no = 1, msg = kind, valid_date = "2099/12/31", Kind = kind }); })) {
				var player = run.Server.Api.Player;
				int money = player.Money, stone = player.Stone;
				OpenBox(run);
				run.Until(() => Player.PlayerHost.Dump() is string d && d.Contains("gift_name = MONEYPOSSESSION_COUNT 1000") && d.Contains("gift_name = DIAMONDPOSSESSION_COUNT 5"), 300, "the two presents listed");
				Assert.Equal(5, ResourceManager.binder.GetFileSize("readme.txt"));
				run.Until(() => { run.Host.Click((int)eButtonUniqueId.Home, Get, 0); return Sent(run, "Gifts/getGift") == 1; }, 3000, "the receive request");
				run.Until(() => Player.PlayerHost.Dump().Contains("PRESENT__GET 1"), 3000, "the received message");
				Answer(run, 0, "the received dialog");
				Assert.Equal(money + 1000, player.Money);
				Assert.Equal(5, player.Presents.Count);
				run.Until(() => { run.Host.Click((int)eButtonUniqueId.Home, AllGet); return DownloadTests.DialogButton(1) != null; }, 3000, "the receive-all question");
				Answer(run, 1, "the receive-all question");
				run.Until(() => run.Called("Gifts/getGiftAllType"), 3000, "the receive-all request");
				run.Until(() => Player.PlayerHost.Dump().Contains("PRESENT__GET 5"), 3000, "the received-all message: five presents");
				Answer(run, 0, "the received-all dialog");
				Assert.Equal(stone + 5, player.Stone);
				Assert.Empty(player.Presents);
				var keys = (List<INetReqMypages_getAsyncMypageData.CQuestKey>)BaseScreen.sendMessage(SystemManager.getScreenId<screenMyPage>(), screenMyPage.eReceiveMessage.GetEventQuestKeyList);
				Assert.Equal(3, keys.Single(k => k.key_id == 1).amount);	// the start's key and the two received, for the event quests
				Assert.Equal(3, player.Keys[1]);
				Assert.Equal(70, player.Hawk);
				uint mypage = SystemManager.getScreenId<screenMyPage>();
				var equips = (Dictionary<long, INetReqMypages_getAsyncMypageData.SEquip>)BaseScreen.sendMessage(mypage, screenMyPage.eReceiveMessage.GetEquipmentList);
				Assert.Equal(1UL, Assert.Single(equips.Values).equipment_id);
				var items = (List<INetReqMypages_getAsyncMypageData.SItem>)BaseScreen.sendMessage(mypage, screenMyPage.eReceiveMessage.GetItemList);
				var item = Assert.Single(items, i => i.item_id == GameServer.GameApi.Uid(GameServer.GameApi.GlobalType.Item, 1));
				Assert.True(item.amount == 3 && item.sell_price > 0);
				Assert.Empty(run.Exceptions);
			}
			Directory.Delete(dir, true);
		}

		/// <summary>Receiving 150 experience at level 1 (100 to the next): the server's player reaches level 2, and after the
		/// received message the level-up screen shows and closes by a click, back to the box.</summary>
		[Fact]
		public void ExpPresentLevelsUp()
		{
			using (GameRun run = WithIcons(server => server.Api.Player.Presents.Insert(0, new GameServer.ServerPlayer.Present { id = (ulong)server.Api.Player.NextSeq++,
				uid = GameServer.GameApi.Uid(GameServer.GameApi.GlobalType.Exp, 0), amount = 150, category_no = 1, msg = "Exp", valid_date = "2099/12/31", Kind = "exp" }))) {
				var player = run.Server.Api.Player;
				OpenBox(run);
				run.Until(() => { run.Host.Click((int)eButtonUniqueId.Home, Get, 0); return Sent(run, "Gifts/getGift") == 1; }, 3000, "the receive request");
				run.Until(() => Player.PlayerHost.Dump().Contains("PRESENT__GET 1"), 3000, "the received message");
				Assert.True(player.Lv == 2 && player.Exp == 50);
				Answer(run, 0, "the received dialog");
				run.Until(() => MenuTests.At<objectResultLevelUp>("Wait"), 3000, "the level-up screen");
				string dump = Player.PlayerHost.Dump();
				Assert.True(dump.Contains("lv_up_count_text_l = 1") && dump.Contains("lv_up_count_text_r = 2") && dump.Contains("lv-counter = 2"), dump);
				run.Until(() => { run.Host.Click((int)eButtonUniqueId.Result, 3); return MenuTests.Obj<objectResultLevelUp>() == null; }, 3000, "the level-up closing");
				run.Until(() => MenuTests.At<objectPresentBox>("Select"), 3000, "back to the box");
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>A present gone from the server by the time it is received (expired): the expiry message, nothing given.</summary>
		[Fact]
		public void ExpiredPresentGivesNothing()
		{
			using (GameRun run = WithIcons(server => server.Api.On("Gifts/getGiftList", req => {
				var list = new Dictionary<string, object> { { "presentList", server.Api.Player.Presents.ToList() } };
				server.Api.Player.Presents.RemoveAt(0);	// listed, then expired
				return list;
			}))) {
				var player = run.Server.Api.Player;
				int money = player.Money;
				OpenBox(run);
				run.Until(() => { run.Host.Click((int)eButtonUniqueId.Home, Get, 0); return Sent(run, "Gifts/getGift") == 1; }, 3000, "the receive request");
				run.Until(() => Player.PlayerHost.Dump().Contains("PRESENT_EXPIRIATION"), 3000, "the expiry message");
				Answer(run, 0, "the expiry dialog");
				Assert.Equal(money, player.Money);
				Assert.Single(player.Presents);
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>A unit present while the server's unit box is full: the server refuses (NG_CHARA_IS_OVER), the game shows
		/// the unit-space message, and the present stays with no unit added.</summary>
		[Fact]
		public void UnitPresentWithFullBoxStays()
		{
			using (GameRun run = WithIcons(server => { var p = server.Api.Player; p.UnitMax = p.Units.Count;
				p.Presents.Insert(0, new GameServer.ServerPlayer.Present { id = (ulong)p.NextSeq++, uid = GameServer.GameApi.Uid(GameServer.GameApi.GlobalType.Unit, 4), amount = 1, category_no = 1, msg = "Unit", valid_date = "2099/12/31", Kind = "unit" }); })) {
				var player = run.Server.Api.Player;
				int units = player.Units.Count, presents = player.Presents.Count;
				OpenBox(run);
				run.Until(() => { run.Host.Click((int)eButtonUniqueId.Home, Get, 0); return Sent(run, "Gifts/getGift") == 1; }, 3000, "the receive request");
				run.Until(() => Player.PlayerHost.Dump().Contains("UNIT_SPACE_OVER_TEXT"), 3000, "the unit-space message");
				Answer(run, 0, "the unit-space dialog");
				run.Until(() => MenuTests.At<objectPresentBox>("Select"), 3000, "back to the box");
				Assert.Equal(units, player.Units.Count);
				Assert.Equal(presents, player.Presents.Count);
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>Receive-all with room for one unit, two unit presents and the money: the server gives the money and one unit
		/// and keeps the other unit present (NG_SOME_IS_OVER); the game shows PRESENT_OVER_GET with the 2 received, and lists the rest.</summary>
		[Fact]
		public void ReceiveAllKeepsUnitsPastTheBox()
		{
			using (GameRun run = WithIcons(server => { var p = server.Api.Player; p.UnitMax = p.Units.Count + 1; p.Presents.RemoveAt(1);	// money only
				for (int i = 0; i < 2; i++) p.Presents.Insert(0, new GameServer.ServerPlayer.Present { id = (ulong)p.NextSeq++, uid = GameServer.GameApi.Uid(GameServer.GameApi.GlobalType.Unit, 4), amount = 1, category_no = 1, msg = "Unit", valid_date = "2099/12/31", Kind = "unit" }); })) {
				var player = run.Server.Api.Player;
				int money = player.Money, units = player.Units.Count;
				OpenBox(run);
				run.Until(() => { run.Host.Click((int)eButtonUniqueId.Home, AllGet); return DownloadTests.DialogButton(1) != null; }, 3000, "the receive-all question");
				Answer(run, 1, "the receive-all question");
				run.Until(() => Player.PlayerHost.Dump().Contains("PRESENT_OVER_GET 2"), 3000, "the some-over message");
				Answer(run, 0, "the some-over dialog");
				Assert.Equal(money + 1000, player.Money);
				Assert.Equal(units + 1, player.Units.Count);
				var left = Assert.Single(player.Presents);
				Assert.Equal("unit", left.Kind);
				var list = (List<INetReqGifts_getGiftList.SPresent>)MenuTests.Get(MenuTests.Obj<objectPresentBox>(), "giftList_");
				Assert.Equal(left.id, Assert.Single(list).id);
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>An empty box: the tab's "no presents" notice, and receive-all asks nothing of the server.</summary>
		[Fact]
		public void EmptyBoxShowsItsNoticeAndReceiveAllSendsNothing()
		{
			using (GameRun run = new GameRun(server => server.Api.Player.Presents.Clear())) {
				OpenBox(run);
				run.Until(() => Player.PlayerHost.Dump().Contains("PRESENT_NO_ALL"), 300, "the empty box notice");
				run.Host.Click((int)eButtonUniqueId.Home, AllGet);
				run.Host.Frames(60);
				Assert.False(run.Called("Gifts/getGiftAllType"));
				Assert.Null(DownloadTests.DialogButton(1));
				Assert.Empty(run.Exceptions);
			}
		}
	}
}
