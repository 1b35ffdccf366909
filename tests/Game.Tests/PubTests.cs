using System;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The pub (screenPub): its check_pub script, what guests left on the tables (Bases/addItems), and the smithy making
	/// equipment from it (Bases/makeEquipments).</summary>
	public class PubTests
	{
		const int FooterPub = 3;		// screenMyPage's footer (eButtonUniqueId.MyPage), local id 3
		const int TopCraftman = 4;		// objectPubTop.eButtonLocalId.Craftman
		const int CraftEquipMake = 20;	// objectPubCraftmanBase.eButtonLocalId.Button2: equipment make
		const int MakeSelectBack = 24, MakeSelectItem = 38;	// objectPubEquipmentMakeSelect.eButtonLocalId; Item's value is the recipe index
		const int MakeBack = 25, Make = 26;	// objectPubEquipmentMake.eButtonLocalId
		const int CraftEquipSell = 22, Sell = 30;	// objectPubCraftman Button4: equipment sale; objectPubEquipCell.eButtonLocalId.Sell

		[Fact]
		public void PubCollectsTheTablesAndTheSmithyMakesEquipmentFromIt()
		{
			// An hour since the tables were last cleared: the guests left money and a material on them.
			using (GameRun run = new GameRun(server => { server.Api.Player.Hawk = 100; server.Api.Player.TableAt = DateTime.UtcNow.AddHours(-1); })) {
				ServerPlayer player = run.Server.Api.Player;
				int money = player.Money;
				StartTests.ToHome(run);
				bool script = false;
				run.Until(() => {
					if (!run.Alive<screenPub>()) run.Host.Click((int)eButtonUniqueId.MyPage, FooterPub);
					script |= run.Alive<screenEvent>();
					return Coin(0) != null;
				}, 600, "the pub's tables");
				Assert.True(script, "the pub's check_pub script ran");
				// a touch on the first table until its pile is taken (the money shows at once)
				string shown = Label("mon-counter");
				run.Until(() => { TouchCollider(run, Coin(0)); return Label("mon-counter") != shown; }, 300, "the pile taken");
				Click(run, TopCraftman, () => run.Called("Bases/addItems"), "the collection of the tables");
				run.Until(() => Label("mon-counter") == player.Money.ToString(), 300, "the money shown after the collection");
				Assert.Empty(player.Table);
				Assert.True(player.Money > money);
				ServerPlayer.Item material = player.Items.Single();

				Click(run, CraftEquipMake, () => Help() == Text(mypageMessage.ELabels.PUB_EQUIP_MAKE_SELECT_GUIDE), "the equipment make list");
				Click(run, MakeSelectItem, () => Help() == Text(mypageMessage.ELabels.PUB_EQUIP_MAKE_GUIDE), "the first recipe", 0);
				Click(run, Make, () => Label("txt_equip_mm01") == "1", "one piece made");
				Click(run, MakeBack, () => Help() == Text(mypageMessage.ELabels.PUB_EQUIP_MAKE_SELECT_GUIDE), "the recipe closed");
				Click(run, MakeSelectBack, () => run.Called("Bases/makeEquipments"), "the make request");
				run.Until(() => Label("hork-counter") == player.Hawk.ToString(), 300, "the hawk souls shown after making");
				Assert.Single(player.Equips);
				Assert.True(player.Hawk < 100);
				Assert.DoesNotContain(material, player.Items);
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>The craftsman's sale (Bases/saleEquipments): a spare piece picked from the list is sold and its price paid.</summary>
		[Fact]
		public void SellingEquipmentInThePubGivesItsPrice()
		{
			using (GameRun run = new GameRun(server => {
				ServerPlayer p = server.Api.Player;
				p.Equips[9000] = new ServerPlayer.Equip { equip_seq_id = 9000, equipment_id = GameApi.Uid(GameApi.GlobalType.Equip, 1), category = 1, icon_type = 1, image_no = 1, rarity = 1, sell_price = 100 };
			})) {
				ServerPlayer player = run.Server.Api.Player;
				int money = player.Money;
				StartTests.ToHome(run);
				run.Until(() => {
					if (!run.Alive<screenPub>()) run.Host.Click((int)eButtonUniqueId.MyPage, FooterPub);
					return UnitTests.Obj<objectPubTop>() != null && !run.Alive<screenEvent>();
				}, 600, "the pub");
				Click(run, TopCraftman, () => UnitTests.Obj<objectPubCraftman>() != null, "the craftsman");
				Click(run, CraftEquipSell, () => UnitTests.Get(UnitTests.Obj<objectPubEquipCell>(), "step_")?.ToString() == "Wait", "the equipment sale list");
				GameObject plate = Player.PlayerHost.ActiveObjects().Single(o => o.name == "UI_unit_plate_01_bg" && Player.PlayerHost.PathOf(o).Contains("/scroll_view_cra_sellmain/"));
				UnitTests.Tap(run, plate);
				Click(run, Sell, () => UnitTests.Obj<CommonDialog>() != null, "the sale confirmation");
				// the confirmation's second (red) button sells; the result's only button closes it
				UnitTests.TapDialog(run, 1, "the sale confirmation");
				UnitTests.TapDialog(run, 0, "the sale result");
				Assert.True(run.Called("Bases/saleEquipments"));
				Assert.Empty(player.Equips);
				Assert.Equal(money + 100, player.Money);
				run.Until(() => Label("mon-counter") == player.Money.ToString(), 300, "the money shown after the sale");
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>Clicks the pub's button until the condition holds.</summary>
		static void Click(GameRun run, int localId, Func<bool> done, string what, int value = 0) =>
			run.Until(() => { if (!done()) run.Host.Click((int)eButtonUniqueId.Pub, localId, value); return done(); }, 600, what);

		/// <summary>The touch area over a pile of the tables (objectPubTop's touch_bh_coin0N), or null.</summary>
		static GameObject Coin(int pile) => Player.PlayerHost.ActiveObjects().FirstOrDefault(g => g.name == "touch_bh_coin0" + pile);

		/// <summary>A finger down and up on the object's collider. Scenes carry no geometry, so the device reports the collider
		/// under the finger to the engine's ray test, as it stands in for a clicked button.</summary>
		static void TouchCollider(GameRun run, GameObject target)
		{
			Physics.deviceHit = target.GetComponent<Collider>();
			PlayerLoop.TouchDown(0, 0);
			run.Host.Frames(2);
			PlayerLoop.TouchUp(0, 0);
			run.Host.Frames(2);
			Physics.deviceHit = null;
		}

		/// <summary>My page's help line, and the text of a my-page message label.</summary>
		static string Help() => Label("UI_mypage_bar_text_00");
		static string Text(mypageMessage.ELabels label) => SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, (int)label);

		/// <summary>The text of the active label of that object name, or null.</summary>
		static string Label(string name) =>
			Player.PlayerHost.ActiveObjects().Where(go => go.name == name).SelectMany(go => go.GetComponents<UILabel>()).Select(l => l.text).FirstOrDefault();
	}
}
