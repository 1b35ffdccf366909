using System.Collections;
using System.Linq;
using System.Reflection;
using GameServer;
using Player;
using UnityEngine;
using Xunit;
using static Game.Tests.MenuTests;

namespace Game.Tests
{
	/// <summary>Units: home → the unit screen (footer) → summary and a unit's info (favourite), sale, party edit.</summary>
	public class UnitTests
	{
		// objectUnitTop / objectUnitSale / objectUnitPartyEdit / objectUnitEvolution local ids
		const int Summary = 1, PartyEdit = 2, PowerUp = 3, SaleMenu = 6, SummaryBack = 8, SaleBack = 0x1b, SaleRun = 0x23, StrengthRun = 49, EffectSkip = 41, Evolution = 4, EvolutionRun = 53;
		const int Member0 = 1, UnitNext = 13, Decide = 16;
		const int LockOn = 2, LockOff = 3, InfoClose = 1, Combination = 10;	// screenInfoCharacter, eButtonUniqueId.Common
		const int CombinationClose = 78;	// combinationSkillList, eButtonUniqueId.MyPage
		const int TouchScreen = 3;	// objectResultRewardCharaInfo, eButtonUniqueId.Result

		internal static bool Step<T>(string field, string value) where T : BaseObject => Get(Obj<T>(), field)?.ToString() == value;

		/// <summary>The unit plates shown in that scroll view, in list order.</summary>
		static GameObject[] Icons(string scrollView) => PlayerHost.ActiveObjects()
			.Where(o => o.name == "UI_unit_plate_01_bg" && PlayerHost.PathOf(o).Contains("/" + scrollView + "/")).ToArray();

		static string UpperText(GameObject plate) => plate.transform.parent.Find("UI_unit_text/unit_text").GetComponent<UILabel>().text;

		internal static string Label(string pathEnd) => PlayerHost.ActiveObjects().Where(o => PlayerHost.PathOf(o).EndsWith(pathEnd))
			.Select(o => o.GetComponent<UILabel>()?.text).FirstOrDefault();

		internal static void Tap(GameRun run, GameObject go)
		{
			Assert.True(UICamera.Click(go));
			run.Host.Frames(1);
		}

		/// <summary>Waits for the open common dialog, clicks its button (the button's value carries the dialog's id), and waits until it is gone.</summary>
		internal static void TapDialog(GameRun run, int index, string what)
		{
			UIButtonMessage button = null;
			CommonDialog dialog = null;
			run.Until(() => {
				dialog = Obj<CommonDialog>();
				if (Get(dialog, "phase_")?.ToString() != "Wait") return false;
				uint id = (uint)Get(dialog, "iObjectId_") & 0xffff;
				button = PlayerHost.ActiveObjects().Where(o => o.name.StartsWith("button_" + index + "_")).Select(o => o.GetComponents<UIButtonMessage>().FirstOrDefault())
					.FirstOrDefault(b => b != null && (uint)b.GetValue() >> 16 == id);
				return button != null;
			}, 300, what);
			Assert.True(run.Host.ClickDialogButton(index));
			run.Until(() => Obj<CommonDialog>() != dialog, 300, what + " closing");
		}

		static void ToUnitTop(GameRun run)
		{
			run.Until(() => {
				if (!run.Alive<screenUnit>()) run.Host.Click((int)eButtonUniqueId.MyPage, 2);
				return Step<objectUnitTop>("m_Phase", "RunWait");
			}, 900, "the unit top");
		}

		static void UnitMenu(GameRun run, int localId, System.Func<bool> ready, string what)
		{
			ToUnitTop(run);
			run.Host.Click((int)eButtonUniqueId.Unit, localId);
			run.Until(ready, 600, what);
		}

		/// <summary>Opens the first spare unit's info from the summary, clicks its favourite button (on or off), answers the dialog, closes the info and leaves the summary; returns the unit's sequence id.</summary>
		static long Favourite(GameRun run, int button)
		{
			Tap(run, Icons("chara_ichiran_scroll_view").First(p => UpperText(p) != "PARTY_MEMBER"));
			run.Until(() => Get(run.Screen<screenInfoCharacter>(), "iStep_")?.ToString() == "Idle", 300, "the unit's info");
			long unit = ((INetReqMypages_getAsyncMypageData.SUnit)Get(run.Screen<screenInfoCharacter>(), "unit_")).unit_seq_id;
			run.Host.Click((int)eButtonUniqueId.Common, button);
			TapDialog(run, 0, "the favourite dialog");
			run.Until(() => Get(run.Screen<screenInfoCharacter>(), "iStep_")?.ToString() == "Idle", 300, "the info again");
			run.Host.Click((int)eButtonUniqueId.Common, InfoClose);
			run.Until(() => !run.Alive<screenInfoCharacter>(), 600, "the info's close");
			run.Until(() => Step<objectUnitSummary>("m_Phase", "RunWait"), 300, "the summary again");
			run.Host.Click((int)eButtonUniqueId.Unit, SummaryBack);
			return unit;
		}

		static GameRun TwoSpareUnits() => new GameRun(server => { ServerPlayer p = server.Api.Player; p.Units.Add(p.NewUnit(4)); p.Units.Add(p.NewUnit(5)); });

		/// <summary>Opens the strengthening and picks its first unit as the base and the first spare unit after it as the material.</summary>
		static void PickBaseAndMaterial(GameRun run)
		{
			UnitMenu(run, PowerUp, () => Step<objectUnitStrengthening>("step_", "Select"), "the strengthening list");
			Tap(run, Icons("kyouka_tanren_scroll_view")[0]);
			run.Host.Frames(5);
			Tap(run, Icons("kyouka_tanren_scroll_view").Skip(1).First(p => UpperText(p) != "PARTY_MEMBER"));
		}

		/// <summary>The first unit at its base level cap with its evolution window open (unit 1 evolves into 101); more sets its other fields.</summary>
		static GameRun EvolvableFirstUnit(System.Action<ServerPlayer.Unit> more = null) => new GameRun(server => {
			ServerPlayer.Unit u = server.Api.Player.Units[0]; u.lv = u.lv_max_base; u.open_evolve_sec = 3600; more?.Invoke(u); });

		/// <summary>Goes from the title to the evolution screen of the only unit the evolution list offers.</summary>
		static void ToEvolution(GameRun run)
		{
			StartTests.ToHome(run);
			UnitMenu(run, Evolution, () => Step<objectUnitEvolutionSummary>("m_Phase", "RunWait") && Icons("chara_ichiran_scroll_view").Length == 1, "the evolution list");
			Tap(run, Icons("chara_ichiran_scroll_view")[0]);
			run.Until(() => Step<objectUnitEvolution>("m_Phase", "RunWait"), 600, "the evolution screen");
		}

		[Fact]
		public void FavouriteSaleAndPartyEditReachTheServer()
		{
			using (GameRun run = TwoSpareUnits()) {
				ServerPlayer player = run.Server.Api.Player;
				StartTests.ToHome(run);

				// Summary: all five units; a spare one (not in the party) is made a favourite in its info screen.
				UnitMenu(run, Summary, () => Step<objectUnitSummary>("m_Phase", "RunWait") && Icons("chara_ichiran_scroll_view").Length == 5, "the unit summary");
				Assert.Equal("5", Label("chara_ichiran/ichiran_window_02_text"));
				long favourite = Favourite(run, LockOn);
				Assert.Equal(1, player.Units.Single(u => u.unit_seq_id == favourite).is_favorite);

				// Sale: party members and the favourite are left out, so only the other spare unit is offered.
				UnitMenu(run, SaleMenu, () => Step<objectUnitSale>("step_", "Select"), "the sale list");
				GameObject[] offered = Icons("chara_sale_scroll_view");
				Assert.Single(offered);
				Tap(run, offered[0]);
				run.Host.Click((int)eButtonUniqueId.Unit, SaleRun);
				ServerPlayer.Unit sold = player.Units.Single(u => u.unit_seq_id != favourite && u.unit_id > 3);
				TapDialog(run, 1, "the sale confirmation");
				run.Until(() => Step<objectUnitSale>("step_", "SaleComplete"), 300, "the sale");
				TapDialog(run, 0, "the sale completion");
				Assert.DoesNotContain(sold, player.Units);
				Assert.Equal(10000 + sold.sell_price, player.Money);
				Assert.Equal(player.Money.ToString(), Label("chara_sale/shoji_window_count_text"));
				run.Until(() => Step<objectUnitSale>("step_", "Select"), 300, "the sale list again");
				Assert.Empty(Icons("chara_sale_scroll_view"));
				run.Host.Click((int)eButtonUniqueId.Unit, SaleBack);

				// The favourite is cleared in its info (Common/3 reaches the info, not the Resident), so the sale offers it again.
				UnitMenu(run, Summary, () => Step<objectUnitSummary>("m_Phase", "RunWait"), "the unit summary again");
				Assert.Equal(favourite, Favourite(run, LockOff));
				Assert.Equal(0, player.Units.Single(u => u.unit_seq_id == favourite).is_favorite);
				UnitMenu(run, SaleMenu, () => Step<objectUnitSale>("step_", "Select") && Icons("chara_sale_scroll_view").Length == 1, "the sale offering the favourite");
				run.Host.Click((int)eButtonUniqueId.Unit, SaleBack);

				// Party edit: the empty place 4 takes the unit not yet in the first deck, and the deck is saved.
				UnitMenu(run, PartyEdit, () => Step<objectUnitPartyEdit>("m_Phase", "RunWait"), "the party edit");
				run.Host.Click((int)eButtonUniqueId.Unit, Member0 + 3);
				run.Host.Click((int)eButtonUniqueId.Unit, UnitNext);
				Assert.Equal("> Unit " + player.Units.Single(u => u.unit_seq_id == favourite).unit_id, Label("party_edit_member_3"));
				run.Host.Click((int)eButtonUniqueId.Unit, Member0 + 6);	// six places (4 members, 2 subs, as the quest's party reads them): no place 7
				Assert.StartsWith("> ", Label("party_edit_member_3"));
				run.Host.Click((int)eButtonUniqueId.Unit, Decide);
				run.Until(() => Step<objectUnitTop>("m_Phase", "RunWait"), 600, "the unit top after saving");
				Assert.Contains(player.Decks[0].partyList, p => p.location == 3 && p.unit_seq_id == favourite);
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>Sale refuses the pub's assistant and a member of another deck (not the first): the list offers only the spare unit, and Units/sale goes without them.</summary>
		[Fact]
		public void SaleLeavesOutTheAssistantAndOtherDecksMembers()
		{
			ServerPlayer.Unit assistant = null, member = null, spare = null;
			using (GameRun run = new GameRun(server => { ServerPlayer p = server.Api.Player;
				p.Units.AddRange(new[] { assistant = p.NewUnit(4), member = p.NewUnit(5), spare = p.NewUnit(6) });
				assistant.is_pig_base = true; p.Waiter = assistant.unit_seq_id;
				p.Decks[2].partyList.Add(new ServerPlayer.Party { location = 3, unit_seq_id = member.unit_seq_id, equip_seq_id = new long[] { -1, -1 } }); })) {
				ServerPlayer player = run.Server.Api.Player;
				StartTests.ToHome(run);
				UnitMenu(run, SaleMenu, () => Step<objectUnitSale>("step_", "Select"), "the sale list");
				Tap(run, Assert.Single(Icons("chara_sale_scroll_view")));
				run.Host.Click((int)eButtonUniqueId.Unit, SaleRun);
				TapDialog(run, 1, "the sale confirmation");
				run.Until(() => Step<objectUnitSale>("step_", "SaleComplete"), 300, "the sale");
				Assert.DoesNotContain(spare, player.Units);
				Assert.Contains(assistant, player.Units);
				Assert.Contains(member, player.Units);
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>Strengthening: a base and a spare material fuse (Units/sacrifice); the money is spent, the material is gone and the base levels up.</summary>
		[Fact]
		public void StrengtheningFusesAMaterialIntoTheBase()
		{
			using (GameRun run = TwoSpareUnits()) {
				ServerPlayer player = run.Server.Api.Player;
				StartTests.ToHome(run);
				PickBaseAndMaterial(run);
				Assert.True(PlayerHost.ActiveObjects().Single(o => o.name == "kyouka_gosei_button").GetComponent<UIButton>().isEnabled);
				Assert.Equal("UNIT_STRENGTH_SKILLUP_CONFIRMED", Label("kyouka_tanren/tanren_skill_text"));	// every unit shares category 0
				run.Host.Click((int)eButtonUniqueId.Unit, StrengthRun);
				// the fusion's effect waits on the result until a tap skips it
				run.Until(() => {
					if (Step<objectUnitStrengthening>("step_", "RunEffect")) run.Host.Click((int)eButtonUniqueId.Unit, EffectSkip);
					return Step<objectUnitStrengthening>("step_", "Select");
				}, 900, "the fusion and its effect");
				Assert.True(run.Called("Units/sacrifice"));
				Assert.Equal(4, player.Units.Count);
				ServerPlayer.Unit fused = player.Units.Single(u => u.lv > 1);
				Assert.Equal(10000 - fused.power_up_base_price, player.Money);
				Assert.Equal(2, fused.skill_lv);
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>A fusion short of the next level: the production's gauge stops at the material's experience, with no level-up on the way.</summary>
		[Fact]
		public void AFusionShortOfTheNextLevelPlaysNoLevelUp()
		{
			// every unit at level 3 (300 to the next); a material gives 100 × rarity, 200 at most (no two share an attribute)
			using (GameRun run = new GameRun(server => { ServerPlayer p = server.Api.Player; p.Units.Add(p.NewUnit(4)); p.Units.Add(p.NewUnit(5));
				foreach (ServerPlayer.Unit u in p.Units) { u.lv = 3; u.lvup_exp = 300; } })) {
				StartTests.ToHome(run);
				PickBaseAndMaterial(run);
				run.Host.Click((int)eButtonUniqueId.Unit, StrengthRun);
				run.Until(() => Step<objectUnitSynthetic>("phase_", "Result"), 900, "the production's result");
				Assert.Equal(0, (int)Get(Obj<objectUnitSynthetic>(), "LevelupCount_"));
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>Evolution: unit 1 at its base level cap, in its evolve window, evolves (Units/evolve, no materials) into unit 101
		/// (evolve_unit_masters) for the price shown; the server's unit keeps its sequence id, and the list comes back after the production.</summary>
		[Fact]
		public void EvolutionTurnsTheBaseIntoItsEvolvedForm()
		{
			using (GameRun run = EvolvableFirstUnit(u => u.skill_lv = 4)) {
				ServerPlayer player = run.Server.Api.Player;
				long seq = player.Units[0].unit_seq_id;
				ToEvolution(run);
				Assert.Equal("1000", Label("shinka_youin_count_text"));	// the price of unit 1's reference row
				Assert.Equal("Level2", Label("shinka_deadly_skil_01_text"));	// half the base's skill level
				run.Host.Click((int)eButtonUniqueId.Unit, EvolutionRun);
				TapDialog(run, 1, "the evolution confirmation");
				run.Until(() => {
					// the production (skipped), the evolved unit's artwork (a touch) and its info (closed)
					if (Step<objectResultRewardCharaInfo>("step_", "Wait")) run.Host.Click((int)eButtonUniqueId.Result, TouchScreen);
					else if (Get(run.Screen<screenInfoCharacter>(), "iStep_")?.ToString() == "Idle") run.Host.Click((int)eButtonUniqueId.Common, InfoClose);
					else if (Obj<objectUnitSynthetic>() != null) run.Host.Click((int)eButtonUniqueId.Unit, EffectSkip);
					return run.Called("Units/evolve") && Step<objectUnitEvolutionSummary>("m_ActionType", "BaseSelect") && Step<objectUnitEvolutionSummary>("m_Phase", "RunWait");
				}, 1800, "the evolution and its production");
				Assert.Equal(101UL, player.Units.Single(u => u.unit_seq_id == seq).unit_id);
				Assert.Equal(2, player.Units.Single(u => u.unit_seq_id == seq).skill_lv);
				Assert.Equal(10000 - 1000, player.Money);
				Assert.Empty(Icons("chara_ichiran_scroll_view"));	// the list holds the evolved form now, which evolves no further
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>The evolution screen shows the evolved form's stats (unit 101: hp 120, attack 60, defense 35, recovery 25) each under its own label.</summary>
		[Fact]
		public void EvolutionShowsEachStatUnderItsLabel()
		{
			using (GameRun run = EvolvableFirstUnit()) {
				ToEvolution(run);
				Assert.Equal(new[] { "120", "60", "35", "25" }, new[] { "hp", "attack", "defense", "kaifuku" }.Select(s => Label("shinka_" + s + "_count_text")));
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>The unit list keeps the units' equipment: a spare unit wearing equipment, after the list, takes it into the party edit's empty place 4.</summary>
		[Fact]
		public void TheUnitListKeepsTheUnitsEquipment()
		{
			ServerPlayer.Unit unit = null;
			using (GameRun run = new GameRun(server => { server.Api.Settings("{\"Equips\": [1]}"); ServerPlayer p = server.Api.Player;
				p.Units.Add(unit = p.NewUnit(4)); unit.equip_seq_id = p.Equips.Keys.Single(); unit.equip_id = p.Equips[unit.equip_seq_id].equipment_id; })) {
				StartTests.ToHome(run);
				UnitMenu(run, Summary, () => Step<objectUnitSummary>("m_Phase", "RunWait") && Icons("chara_ichiran_scroll_view").Length == 4, "the unit summary");
				run.Host.Click((int)eButtonUniqueId.Unit, SummaryBack);
				UnitMenu(run, PartyEdit, () => Step<objectUnitPartyEdit>("m_Phase", "RunWait"), "the party edit");
				run.Host.Click((int)eButtonUniqueId.Unit, Member0 + 3);
				run.Host.Click((int)eButtonUniqueId.Unit, UnitNext);
				run.Host.Click((int)eButtonUniqueId.Unit, Decide);
				run.Until(() => Step<objectUnitTop>("m_Phase", "RunWait"), 600, "the unit top after saving");
				Assert.Equal(new[] { unit.equip_seq_id, -1 }, run.Server.Api.Player.Decks[0].partyList.Single(m => m.location == 3).equip_seq_id);
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>An evolution the server refuses (its money spent elsewhere) shows the error and goes back to the evolution screen.</summary>
		[Fact]
		public void ARefusedEvolutionGoesBackToTheEvolutionScreen()
		{
			using (GameRun run = EvolvableFirstUnit()) {
				ToEvolution(run);
				run.Server.Api.Player.Money = 0;
				run.Host.Click((int)eButtonUniqueId.Unit, EvolutionRun);
				TapDialog(run, 1, "the evolution confirmation");
				run.Until(() => run.Called("Units/evolve"), 600, "the evolve request");
				TapDialog(run, 0, "the error");
				run.Until(() => Step<objectUnitEvolution>("m_Phase", "RunWait"), 600, "the evolution screen again");
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>Strengthening costs money: with none, a base and a material give the money warning and the run button stays off.</summary>
		[Fact]
		public void StrengtheningWithoutEnoughMoneyCannotRun()
		{
			using (GameRun run = TwoSpareUnits()) {
				run.Server.Api.Player.Money = 0;
				StartTests.ToHome(run);
				UnitMenu(run, PowerUp, () => Step<objectUnitStrengthening>("step_", "Select"), "the strengthening list");
				Tap(run, Icons("kyouka_tanren_scroll_view")[0]);
				run.Host.Frames(5);
				Tap(run, Icons("kyouka_tanren_scroll_view")[1]);
				Assert.Equal("UNIT_STRENGTH_WARNING_MONEY", Label("kyouka_tanren/kyouka_tanren_text"));
				GameObject runButton = PlayerHost.ActiveObjects().Single(o => o.name == "kyouka_gosei_button");
				Assert.False(runButton.GetComponent<UIButton>().isEnabled);
				Assert.False(UICamera.Click(runButton));
				run.Host.Frames(30);
				Assert.False(run.Called("Units/sacrifice"));
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>Combination list: units 1 and 2's combination opened on the server; unit 1's info → its combination list names the skill and the partner, and closes back.</summary>
		[Fact]
		public void UnitInfoListsItsOpenedCombination()
		{
			using (GameRun run = new GameRun(server => { ServerPlayer p = server.Api.Player;
				p.Combinations.Add(new ServerPlayer.Combination { unit_id_1 = p.Units[0].unit_id, unit_id_2 = p.Units[1].unit_id, combination_id = 1 }); })) {
				StartTests.ToHome(run);
				UnitMenu(run, Summary, () => Step<objectUnitSummary>("m_Phase", "RunWait") && Icons("chara_ichiran_scroll_view").Length == 3, "the unit summary");
				Tap(run, Icons("chara_ichiran_scroll_view").First());
				run.Until(() => Get(run.Screen<screenInfoCharacter>(), "iStep_")?.ToString() == "Idle", 300, "the unit's info");
				Assert.Equal(1ul, ((INetReqMypages_getAsyncMypageData.SUnit)Get(run.Screen<screenInfoCharacter>(), "unit_")).unit_id);
				run.Host.Click((int)eButtonUniqueId.Common, Combination);
				run.Until(() => Step<combinationSkillList>("step_", "Wait"), 300, "the combination list");
				Assert.Equal("Twin Strike", Label("unison_button_bg/unison_name_select"));
				Assert.Equal("Unit 2", Label("unison_button_bg/unison_name_chara"));
				run.Host.Click((int)eButtonUniqueId.MyPage, CombinationClose);
				run.Until(() => Obj<combinationSkillList>() == null && Get(run.Screen<screenInfoCharacter>(), "iStep_")?.ToString() == "Idle", 300, "the list's close");
				Assert.Empty(run.Exceptions);
			}
		}
		/// <summary>Strengthening: the skip pressed while the production plays its last level-up jumps to the result (the fused unit's final state).</summary>
		[Fact]
		public void SkippingTheLastLevelUpShowsTheResult()
		{
			using (GameRun run = TwoSpareUnits()) {
				StartTests.ToHome(run);
				PickBaseAndMaterial(run);
				run.Host.Click((int)eButtonUniqueId.Unit, StrengthRun);
				// the last level-up: its counter stands on the final state the production appends to the server's level-ups
				run.Until(() => Step<objectUnitSynthetic>("phase_", "LevelUp") && (int)Get(Obj<objectUnitSynthetic>(), "LevelupCount_")
					== ((INetReqUnits_sacrifice)Get(Obj<objectUnitSynthetic>(), "NetSacrifice_"))._data.level_up_params.Count - 1, 900, "the production's last level-up");
				run.Until(() => {
					if (Step<objectUnitStrengthening>("step_", "RunEffect")) run.Host.Click((int)eButtonUniqueId.Unit, EffectSkip);
					return Step<objectUnitStrengthening>("step_", "Select");
				}, 900, "the skip and the strengthening list again");
				Assert.Empty(run.Exceptions);
			}
		}
	}
}
