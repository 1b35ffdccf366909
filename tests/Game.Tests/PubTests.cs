using System;
using System.Collections.Generic;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The pub (screenPub): its check_pub script, what guests left on the tables (Bases/addItems), and the smithy making
	/// equipment from it (Bases/makeEquipments), and the other jobs of its craftsman, chemist, strengthening and assistant.</summary>
	public class PubTests
	{
		const int FooterPub = 3;		// screenMyPage's footer (eButtonUniqueId.MyPage), local id 3
		const int TopCraftman = 4;		// objectPubTop.eButtonLocalId.Craftman
		const int CraftEquipMake = (int)objectPubCraftmanBase.eButtonLocalId.Button2;	// equipment make
		const int MakeSelectBack = 24, MakeSelectItem = 38;	// objectPubEquipmentMakeSelect.eButtonLocalId; Item's value is the recipe index
		const int MakeBack = 25, Make = 26;	// objectPubEquipmentMake.eButtonLocalId
		const int CraftEquipCompose = (int)objectPubCraftmanBase.eButtonLocalId.Button3, CraftEquipSell = (int)objectPubCraftmanBase.eButtonLocalId.Button4,
			CraftEquipEvolve = (int)objectPubCraftmanBase.eButtonLocalId.Button5, Sell = 30;	// objectPubCraftman: compose, sale, evolution; objectPubEquipCell.eButtonLocalId.Sell
		const int TopStrengthening = 2, StrengthBack = 14, Strength = 17;	// objectPubTop; objectPubStrengthening.eButtonLocalId
		const int TopAssistant = 3;	// objectPubTop.eButtonLocalId.Assistant
		const int TopCock = 5, ItemMake = (int)objectPubCraftmanBase.eButtonLocalId.Button2, ItemForm = (int)objectPubCraftmanBase.eButtonLocalId.Button3,
			ItemSell = (int)objectPubCraftmanBase.eButtonLocalId.Button4;	// objectPubTop.eButtonLocalId.Cock; objectPubCock (the lists share the smithy's ids)
		const int FormBack = 31, FormSlot1 = 32, FormListItem = 20000;	// objectPubItemFormation.eButtonLocalId; ScrollItem's value is the list index

		[Fact]
		public void PubCollectsTheTablesAndTheSmithyMakesEquipmentFromIt()
		{
			// An hour since the tables were last cleared: the guests left money and a material on them. The equipment box is
			// full: the make screen lets it go past its max (the count in red), so the piece is made all the same.
			using (GameRun run = new GameRun(server => { server.Api.Player.Hawk = 100; server.Api.Player.EquipMax = 0; server.Api.Player.TableAt = DateTime.UtcNow.AddHours(-1); })) {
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
				run.Until(() => { run.Host.Touch("touch_bh_coin00"); return Label("mon-counter") != shown; }, 300, "the pile taken");
				Click(run, TopCraftman, () => run.Called("Bases/addItems"), "the collection of the tables");
				run.Until(() => Label("mon-counter") == player.Money.ToString(), 300, "the money shown after the collection");
				Assert.Empty(player.Table);
				Assert.True(player.Money > money);
				ServerPlayer.Item material = player.Items.Single();

				Click(run, CraftEquipMake, () => Help() == Text(mypageMessage.ELabels.PUB_EQUIP_MAKE_SELECT_GUIDE), "the equipment make list");
				Click(run, MakeSelectItem, () => Help() == Text(mypageMessage.ELabels.PUB_EQUIP_MAKE_GUIDE), "the first recipe", 0);
				Click(run, Make, () => Label("txt_equip_mm01") == "[ff0000]1", "one piece made, the box over its max");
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
				p.Equips[9000] = new ServerPlayer.Equip { equip_seq_id = 9000, equipment_id = 1, category = 1, icon_type = 1, image_no = 1, rarity = 1, sell_price = 100 };
			})) {
				ServerPlayer player = run.Server.Api.Player;
				int money = player.Money;
				ToPub(run);
				Click(run, TopCraftman, () => MenuTests.Obj<objectPubCraftman>() != null, "the craftsman");
				Click(run, CraftEquipSell, () => MenuTests.Get(MenuTests.Obj<objectPubEquipCell>(), "step_")?.ToString() == "Wait", "the equipment sale list");
				UnitTests.Tap(run, Plate());
				Click(run, Sell, () => MenuTests.Obj<CommonDialog>() != null, "the sale confirmation");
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

		/// <summary>The chemist (Bases/makeItems): a recipe made once from the materials held, past a stack of 99 (the game
		/// counts a held amount in blocks of 99).</summary>
		[Fact]
		public void TheChemistMakesAnItemFromMaterials()
		{
			using (GameRun run = new GameRun(server => { server.Api.Player.Hawk = 100; Hold(server, 1, 4); Hold(server, 11, 99); })) {
				ServerPlayer player = run.Server.Api.Player;
				ToChemist(run, ItemMake, () => Help() == Text(mypageMessage.ELabels.PUB_ITEM_MAKE_SELECT_GUIDE), "the item make list");
				Click(run, MakeSelectItem, () => Help() == Text(mypageMessage.ELabels.PUB_ITEM_MAKE_GUIDE), "the first recipe", 0);
				Click(run, Make, () => Label("txt_cra_mmA02") == "× 100", "one item made");
				Click(run, MakeBack, () => Help() == Text(mypageMessage.ELabels.PUB_ITEM_MAKE_SELECT_GUIDE), "the recipe closed");
				Click(run, MakeSelectBack, () => run.Called("Bases/makeItems"), "the make request");
				run.Until(() => Label("hork-counter") == player.Hawk.ToString(), 300, "the hawk souls shown after making");
				Assert.Equal(90, player.Hawk);
				Assert.Equal(2, player.Items.Single(i => i.item_id == GameApi.Uid(GameApi.GlobalType.Item, 1)).amount);
				Assert.Equal(100, player.Items.Single(i => i.item_id == GameApi.Uid(GameApi.GlobalType.Item, 11)).amount);
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>The chemist's sale (Bases/saleItems): a stack picked from the list is sold whole and paid.</summary>
		[Fact]
		public void SellingItemsInThePubGivesTheirPrice()
		{
			using (GameRun run = new GameRun(server => Hold(server, 11, 3))) {
				ServerPlayer player = run.Server.Api.Player;
				int money = player.Money;
				ToChemist(run, ItemSell, () => MenuTests.Get(MenuTests.Obj<objectPubItemCell>(), "step_")?.ToString() == "Wait", "the item sale list");
				run.Until(() => Plate() != null, 300, "the item's icon");
				UnitTests.Tap(run, Plate());
				Click(run, Sell, () => MenuTests.Obj<CommonDialog>() != null, "the sale confirmation");
				UnitTests.TapDialog(run, 1, "the sale confirmation");
				UnitTests.TapDialog(run, 0, "the sale result");
				Assert.True(run.Called("Bases/saleItems"));
				Assert.Empty(player.Items);
				Assert.Equal(money + 30, player.Money);
				run.Until(() => Label("mon-counter") == player.Money.ToString(), 300, "the money shown after the sale");
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>The smithy's compose (Bases/plusEquipments): a base and a like piece picked, the piece is used up and the base gains a step.</summary>
		[Fact]
		public void ComposingEquipmentRaisesTheBase()
		{
			using (GameRun run = new GameRun(server => { server.Api.Player.Hawk = 100; Forge(server, 1); Forge(server, 1); })) {
				ServerPlayer player = run.Server.Api.Player;
				ToPub(run);
				Click(run, TopCraftman, () => MenuTests.Obj<objectPubCraftman>() != null, "the craftsman");
				Click(run, CraftEquipCompose, () => MenuTests.Get(MenuTests.Obj<objectPubEquipCompose>(), "step_")?.ToString() == "Wait", "the compose list");
				run.Until(() => Plates("scroll_view_cra_commain").Length == 2, 300, "the pieces' icons");
				UnitTests.Tap(run, Plates("scroll_view_cra_commain")[0]);
				run.Host.Frames(5);	// the list draws its icons anew after the pick
				UnitTests.Tap(run, Plates("scroll_view_cra_commain")[1]);
				UnitTests.TapDialog(run, 1, "the compose confirmation");
				run.Until(() => run.Called("Bases/plusEquipments") && Label("hork-counter") == "90", 300, "the compose and the hawk souls shown");
				Assert.Equal(1, player.Equips.Values.Single().plus);
				Assert.Equal(90, player.Hawk);
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>The pub's strengthening (Bases/powerUp with investedMoney): the held button fills the pub's gauge with all the
		/// hawk souls, and leaving sends what was spent.</summary>
		[Fact]
		public void StrengtheningSpendsHawkSoulsOnThePub()
		{
			using (GameRun run = new GameRun(server => server.Api.Player.Hawk = 50)) {
				ServerPlayer player = run.Server.Api.Player;
				ToPub(run);
				Func<string> step = () => MenuTests.Get(MenuTests.Obj<objectPubStrengthening>(), "step_")?.ToString();
				Click(run, TopStrengthening, () => step() == "Select", "the strengthening");
				Click(run, Strength, () => step() != "Select", "the gauge filling");
				run.Until(() => step() == "Select", 300, "the hawk souls used up");
				Assert.Equal("0", Label("hork-counter"));
				Click(run, StrengthBack, () => player.PubExp[0] == 50, "Bases/powerUp with the spent souls");
				Assert.Equal(0, player.Hawk);
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>The assistant (Bases/setWaiter): a unit picked from the list waits on the pub (the top shows it); the list's remove icon clears it.</summary>
		[Fact]
		public void AUnitPickedAsTheAssistantWaitsOnThePub()
		{
			// a spare unit: the party's units are not listed
			using (GameRun run = new GameRun(server => server.Api.Player.Units.Add(server.Api.Player.NewUnit(4)))) {
				ServerPlayer player = run.Server.Api.Player;
				ToPub(run);
				Click(run, TopAssistant, () => MenuTests.Get(MenuTests.Obj<objectPubAssistant>(), "step_")?.ToString() == "Select", "the assistant's list");
				run.Until(() => Plates("chara_ichiran_scroll_view").Length > 1, 300, "the units' icons");
				UnitTests.Tap(run, Plates("chara_ichiran_scroll_view")[1]);	// the first is the icon that removes the assistant
				run.Until(() => MenuTests.Obj<objectPubTop>() != null && run.Called("Bases/setWaiter"), 600, "the pub's top after the pick");
				Assert.Equal(player.Units.Last().unit_seq_id, player.Waiter);
				Assert.True(player.Units.Last().is_pig_base);
				// the top shows the assistant; then the list's first icon (lit now) removes it: Bases/setWaiter with -1
				Func<object> icon = () => MenuTests.Obj<objectPubAssistant>() == null && UnitTests.Step<objectPubTop>("step_", "Wait") ?
					MenuTests.Get(MenuTests.Get(MenuTests.Obj<objectPubTop>(), "AssistantIcon_"), "iconCategory_") : null;	// the new top's
				run.Until(() => icon() != null, 300, "the assistant's icon");
				Assert.NotEqual(DataList.eCategory.Empty, icon());
				Click(run, TopAssistant, () => MenuTests.Get(MenuTests.Obj<objectPubAssistant>(), "step_")?.ToString() == "Select", "the assistant's list again");
				run.Until(() => Plates("chara_ichiran_scroll_view").Length > 0, 300, "the remove icon");
				UnitTests.Tap(run, Plates("chara_ichiran_scroll_view")[0]);
				run.Until(() => player.Waiter == -1 && icon() != null, 600, "the pub's top after the removal");
				Assert.Equal(DataList.eCategory.Empty, icon());
				Assert.DoesNotContain(player.Units, u => u.is_pig_base);
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>Opening the assistant's list leaves the units' equipment on them: a unit's equipment ids stay in my page's unit list.</summary>
		[Fact]
		public void TheAssistantsListKeepsTheUnitsEquipment()
		{
			using (GameRun run = new GameRun(server => { Forge(server, 1); server.Api.Player.Units[0].equip_seq_id = server.Api.Player.NextSeq - 1; })) {
				long seq = run.Server.Api.Player.Units[0].unit_seq_id, equip = run.Server.Api.Player.Units[0].equip_seq_id;
				ToPub(run);
				Click(run, TopAssistant, () => MenuTests.Get(MenuTests.Obj<objectPubAssistant>(), "step_")?.ToString() == "Select", "the assistant's list");
				var units = (List<INetReqMypages_getAsyncMypageData.SUnit>)BaseScreen.sendMessage(SystemManager.getScreenId<screenMyPage>(), screenMyPage.eReceiveMessage.GetUnitList);
				Assert.Equal(equip, units.Single(u => u.unit_seq_id == seq).equip_seq_id);
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>The chemist's formation (Bases/setItemForm): an item set in the first slot is kept for quests.</summary>
		[Fact]
		public void AnItemSetInTheFormationIsSaved()
		{
			using (GameRun run = new GameRun(server => Hold(server, 11, 3))) {
				ServerPlayer player = run.Server.Api.Player;
				Func<string> phase = () => MenuTests.Get(MenuTests.Obj<objectPubItemFormation>(), "phase_")?.ToString();
				ToChemist(run, ItemForm, () => MenuTests.Get(MenuTests.Obj<objectPubItemFormation>(), "step_")?.ToString() == "Wait", "the item formation");
				Click(run, FormSlot1, () => phase() == "SelectItem", "the first slot");
				Click(run, FormListItem, () => phase() == "SelectFormation", "the item set in the slot", 0);
				Click(run, FormBack, () => run.Called("Bases/setItemForm") && MenuTests.Obj<objectPubCock>() != null, "the formation saved");
				ServerPlayer.Slot slot = player.ItemFormation.Single(x => x.slot_no == 0);
				Assert.Equal(GameApi.Uid(GameApi.GlobalType.Item, 11), slot.item_id);
				Assert.Equal(3, slot.amount);
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>The smithy's evolution (Bases/evolveEquipments): a piece picked from the list becomes its evolved kind.</summary>
		[Fact]
		public void EvolvingEquipmentMakesTheNextKind()
		{
			using (GameRun run = new GameRun(server => { server.Api.Player.Hawk = 100; server.Api.Settings("{\"Equips\": [1]}"); })) {
				ServerPlayer player = run.Server.Api.Player;
				ToPub(run);
				Click(run, TopCraftman, () => MenuTests.Obj<objectPubCraftman>() != null, "the craftsman");
				Click(run, CraftEquipEvolve, () => MenuTests.Get(MenuTests.Obj<objectPubEquipmentEvolutionList>(), "step_")?.ToString() == "Select", "the evolution list");
				run.Until(() => Plates("scroll_view_cra_listmain").Length == 1, 300, "the piece's icon");
				UnitTests.Tap(run, Plates("scroll_view_cra_listmain")[0]);
				run.Until(() => MenuTests.Get(MenuTests.Obj<objectPubEquipmentEvolutionConfirm>(), "step_")?.ToString() == "Select", 300, "the evolution's confirmation");
				Assert.Equal("1", Label("txt_cra_mmB01"));	// the piece itself, held (not red as short)
				Click(run, Make, () => run.Called("Bases/evolveEquipments"), "the evolve request");
				run.Until(() => MenuTests.Get(MenuTests.Obj<objectPubEquipmentEvolutionList>(), "step_")?.ToString() == "Select" && Label("hork-counter") == "0", 600, "the list again, the hawk souls shown");
				Assert.Equal(3UL, player.Equips.Values.Single().equipment_id & 0xffff);
				Assert.Equal(0, player.Hawk);
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>A new piece of equipment (catalogue number id) for the server's player.</summary>
		static void Forge(GameServerHost server, int id)
		{
			ServerPlayer p = server.Api.Player;
			p.Equips[p.NextSeq] = new ServerPlayer.Equip { equip_seq_id = p.NextSeq++, equipment_id = (ulong)id, category = 1, icon_type = 1, image_no = id, rarity = 1, sell_price = 100 };
		}

		/// <summary>The icons of a list (scroll view of that name), and the first icon of a sale list.</summary>
		static GameObject[] Plates(string scroll) => Player.PlayerHost.ActiveObjects().Where(o => o.name == "UI_unit_plate_01_bg" && Player.PlayerHost.PathOf(o).Contains("/" + scroll + "/")).ToArray();
		static GameObject Plate() => Plates("scroll_view_cra_sellmain").FirstOrDefault();

		/// <summary>Gives the server's player n of the item (catalogue number id).</summary>
		static void Hold(GameServerHost server, int id, int n) => server.Api.Player.Items.Add(new ServerPlayer.Item { item_id = GameApi.Uid(GameApi.GlobalType.Item, (ulong)id), image_no = id, amount = n, sell_price = 10 });

		/// <summary>From home to the pub's top (past its script).</summary>
		static void ToPub(GameRun run)
		{
			StartTests.ToHome(run);
			run.Until(() => {
				if (!run.Alive<screenPub>()) run.Host.Click((int)eButtonUniqueId.MyPage, FooterPub);
				return MenuTests.Obj<objectPubTop>() != null && !run.Alive<screenEvent>();
			}, 600, "the pub");
		}

		/// <summary>From home to the chemist's menu, then its button.</summary>
		static void ToChemist(GameRun run, int button, Func<bool> done, string what)
		{
			ToPub(run);
			Click(run, TopCock, () => MenuTests.Obj<objectPubCock>() != null, "the chemist");
			Click(run, button, done, what);
		}

		/// <summary>Clicks the pub's button until the condition holds.</summary>
		static void Click(GameRun run, int localId, Func<bool> done, string what, int value = 0) =>
			run.Until(() => { if (!done()) run.Host.Click((int)eButtonUniqueId.Pub, localId, value); return done(); }, 600, what);

		/// <summary>The touch area over a pile of the tables (objectPubTop's touch_bh_coin0N), or null.</summary>
		static GameObject Coin(int pile) => Player.PlayerHost.ActiveObjects().FirstOrDefault(g => g.name == "touch_bh_coin0" + pile);

		/// <summary>My page's help line, and the text of a my-page message label.</summary>
		static string Help() => Label("UI_mypage_bar_text_00");
		static string Text(mypageMessage.ELabels label) => SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, (int)label);

		/// <summary>The text of the active label of that object name, or null.</summary>
		static string Label(string name) =>
			Player.PlayerHost.ActiveObjects().Where(go => go.name == name).SelectMany(go => go.GetComponents<UILabel>()).Select(l => l.text).FirstOrDefault();
		/// <summary>A tap on the assistant's icon on the pub's top plays one of its pub voices; a unit with none (no voice table
		/// ships) plays nothing, and the top goes on.</summary>
		[Fact]
		public void TappingTheAssistantWithoutVoicesKeepsThePubRunning()
		{
			using (GameRun run = new GameRun(server => server.Api.Player.Units.Add(server.Api.Player.NewUnit(4)))) {
				ToPub(run);
				Click(run, TopAssistant, () => MenuTests.Get(MenuTests.Obj<objectPubAssistant>(), "step_")?.ToString() == "Select", "the assistant's list");
				run.Until(() => Plates("chara_ichiran_scroll_view").Length > 1, 300, "the units' icons");
				UnitTests.Tap(run, Plates("chara_ichiran_scroll_view")[1]);
				GameObject plate = null;
				run.Until(() => {
					UnitIcon icon = MenuTests.Obj<objectPubAssistant>() == null && UnitTests.Step<objectPubTop>("step_", "Wait") ?
						MenuTests.Get(MenuTests.Obj<objectPubTop>(), "AssistantIcon_") as UnitIcon : null;
					if (icon == null || DataList.eCategory.Empty.Equals(MenuTests.Get(icon, "iconCategory_"))) return false;
					string root = Player.PlayerHost.PathOf(icon.getGameObject()) + "/";
					plate = Player.PlayerHost.ActiveObjects().FirstOrDefault(o => o.name == "UI_unit_plate_01_bg" && Player.PlayerHost.PathOf(o).StartsWith(root));
					return plate != null;
				}, 600, "the assistant's icon on the top");
				UnitTests.Tap(run, plate);
				run.Host.Frames(30);
				Assert.True(UnitTests.Step<objectPubTop>("step_", "Wait"));
				Assert.Empty(run.Exceptions);
			}
		}
	}
}
