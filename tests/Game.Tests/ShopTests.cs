using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The shop (screenShop): stamina recovery, capacity extension, and the stone purchase through billing.</summary>
	public class ShopTests
	{
		const int FooterShop = 4;		// screenMyPage's footer (eButtonUniqueId.MyPage), local id 4
		// objectShopTop.eButtonLocalId
		const int DiamondPurchase = 2, StaminaRecover = 3, CharacterExtension = 4, ItemExtension = 5, EquipmentExtension = 6, FightTicketRecover = 7;
		const int BuyFirstPack = 10;	// objectShopDiamondPurchase.eButtonLocalId.Buy_001 (the first stone pack)

		/// <summary>Home, then the footer's shop button until the shop screen stands.</summary>
		static void ToShop(GameRun run)
		{
			StartTests.ToHome(run);
			run.Until(() => {
				if (!run.Alive<screenShop>()) run.Host.Click((int)eButtonUniqueId.MyPage, FooterShop);
				return run.Alive<screenShop>();
			}, 600, "the shop screen");
		}

		/// <summary>Clicks the shop button until the common dialog shows its button of that index, then clicks that; what showed.</summary>
		static string ClickUntilDialog(GameRun run, int localId, int button, string what)
		{
			run.Until(() => {
				if (DialogButton(button) == null) run.Host.Click((int)eButtonUniqueId.Shop, localId);
				return DialogButton(button) != null;
			}, 600, what);
			string shown = Player.PlayerHost.Dump();
			Assert.True(run.Host.ClickDialogButton(button));
			return shown;
		}

		/// <summary>The newest common dialog's button of that index (its value carries the dialog's id), or null.</summary>
		static UIButtonMessage DialogButton(int index) =>
			Player.PlayerHost.ActiveObjects().Where(go => go.name.StartsWith("button_" + index + "_")).SelectMany(go => go.GetComponents<UIButtonMessage>())
				.OrderByDescending(b => (uint)b.GetValue() >> 16).FirstOrDefault();

		/// <summary>Stamina recovery (a stone, stamina full), then the unit capacity extension (a stone): the places the confirm
		/// promises (the shop item's amount, one) are the places the completion names and the server adds.</summary>
		[Fact]
		public void StaminaRecoveryAndCapacityExtensionSpendStones()
		{
			using (GameRun run = new GameRun(server => server.Api.Player.Stamina = 5)) {
				ToShop(run);
				var player = run.Server.Api.Player;
				int stones = player.Stone, unitMax = player.UnitMax;
				ClickUntilDialog(run, StaminaRecover, 1, "the recovery confirmation");
				run.Until(() => Label("star-counter") == (stones - 1).ToString(), 300, "the stone count after the recovery");
				Assert.Equal(player.StaminaMax, player.Stamina);
				run.Until(() => Label("stm-counter_num") == "MYPAGE_STAMINA_NOW " + player.StaminaMax, 300, "the stamina shown after the recovery");
				run.Until(() => DialogButton(0) != null, 300, "the recovery's completion dialog");
				Assert.True(run.Host.ClickDialogButton(0));
				Assert.Contains($"UNIT_SPACE_EXTENSION_CONFIRM_TEXT {unitMax} 1 1", ClickUntilDialog(run, CharacterExtension, 1, "the extension confirmation"));
				run.Until(() => Label("star-counter") == (stones - 2).ToString(), 300, "the stone count after the extension");
				run.Until(() => Player.PlayerHost.Dump().Contains("UNIT_SPACE_EXTENSION_COMPLETED_TEXT 1 1"), 300, "the completion naming one place added");
				Assert.Equal(unitMax + 1, player.UnitMax);
				Assert.Equal(stones - 2, player.Stone);
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>Fight-ticket recovery, item and equipment capacity: each from the shop top, confirmed, a stone each;
		/// tickets full, the shop item's amount (one) more places each.</summary>
		[Fact]
		public void TicketRecoveryAndItemEquipCapacitySpendStones()
		{
			using (GameRun run = new GameRun(server => server.Api.Player.ArenaTicket = 1)) {
				ToShop(run);
				var player = run.Server.Api.Player;
				int stones = player.Stone, itemMax = player.ItemMax, equipMax = player.EquipMax;
				foreach (int button in new[] { FightTicketRecover, ItemExtension, EquipmentExtension }) {
					ClickUntilDialog(run, button, 1, "the confirmation of " + button);
					run.Until(() => DialogButton(1) == null && DialogButton(0) != null, 300, "the completion dialog of " + button);
					Assert.True(run.Host.ClickDialogButton(0));
				}
				Assert.Equal(player.ArenaTicketMax, player.ArenaTicket);
				Assert.Equal(itemMax + 1, player.ItemMax);
				Assert.Equal(equipMax + 1, player.EquipMax);
				Assert.Equal(stones - 3, player.Stone);
				run.Until(() => Label("star-counter") == (stones - 3).ToString(), 300, "the stone count after the three");
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>A stone pack bought while billing answers cancelled stays unpaid: no stones, nothing applied. Once the bank
		/// pays (the test's own TestSetPaid), Shops/applyStone credits the pack.</summary>
		[Fact]
		public void StonePurchaseCreditsOnlyWhatTheBankPaid()
		{
			using (GameRun run = new GameRun()) {
				ToShop(run);
				var player = run.Server.Api.Player;
				int stones = player.Stone;
				run.Until(() => {
					if (!run.Called("Shops/buyStone")) run.Host.Click((int)eButtonUniqueId.Shop, DiamondPurchase);
					if (!run.Called("Shops/buyStone")) run.Host.Click((int)eButtonUniqueId.Shop, BuyFirstPack);
					return run.Called("Shops/buyStone");
				}, 600, "the purchase request");
				run.Host.Frames(120);
				Assert.Single(player.Transactions);
				Assert.Equal("12000", Label("5800_price"));	// the sixth pack, not on campaign: its price alone
				Assert.False(run.Called("Shops/applyStone"));
				Assert.Equal(stones, player.Stone);
				Assert.Equal(stones.ToString(), Label("star-counter"));

				MobageBankDebit.TestSetPaid(true);
				run.Until(() => {
					if (player.Transactions.Count < 2) run.Host.Click((int)eButtonUniqueId.Shop, BuyFirstPack);
					return run.Called("Shops/applyStone");
				}, 600, "the paid purchase");
				run.Until(() => Label("star-counter") == (stones + 1).ToString(), 300, "the stone count after the paid purchase");
				Assert.Equal(stones + 1, player.Stone);
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>The text of the active label of that object name, or null.</summary>
		static string Label(string name) =>
			Player.PlayerHost.ActiveObjects().Where(go => go.name == name).SelectMany(go => go.GetComponents<UILabel>()).Select(l => l.text).FirstOrDefault();
	}
}
