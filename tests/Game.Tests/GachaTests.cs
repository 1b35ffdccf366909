using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The gacha (screenGacha): the friend-point draw through to its result, the stone draw and its shortage branch.</summary>
	public class GachaTests
	{
		const int FooterGacha = 5;		// screenMyPage's footer (eButtonUniqueId.MyPage), local id 5
		const int Banner = 100;			// objectGachaTop.eButtonLocalId.Banner; the value is the server list position
		const int NormalSingle = 18;	// objectGachaConfirmNormal.eButtonLocalId.Single
		const int RareStart = 11;		// objectGachaConfirmRare.eButtonLocalId.Start

		/// <summary>Home, the footer's gacha button, then the banner at that list position until its confirmation label shows.</summary>
		static void ToConfirm(GameRun run, int banner, string confirmLabel)
		{
			StartTests.ToHome(run);
			run.Until(() => {
				if (!run.Alive<screenGacha>()) run.Host.Click((int)eButtonUniqueId.MyPage, FooterGacha);
				return run.Alive<screenGacha>();
			}, 600, "the gacha screen");
			run.Until(() => {
				if (Label(confirmLabel) == null) run.Host.Click((int)eButtonUniqueId.Gacha, Banner, banner);
				return Label(confirmLabel) != null;
			}, 600, "the confirmation of banner " + banner);
		}

		/// <summary>Home, the footer's gacha button, then the box gacha's banner until the box's top waits for a choice.</summary>
		static void ToBox(GameRun run)
		{
			StartTests.ToHome(run);
			MenuTests.Wait(run, () => {
				if (WebView.isVisible()) run.Host.CloseWebView();	// the box's contents page opens by itself the first time; the player closes it
				if (!run.Alive<screenGacha>()) run.Host.Click((int)eButtonUniqueId.MyPage, FooterGacha);
				else if (MenuTests.Obj<objectGachaConfirmBox>() == null) run.Host.Click((int)eButtonUniqueId.Gacha, Banner, 3);
				return MenuTests.At<objectGachaConfirmBox>("RunWait", "m_Phase");
			}, "the box gacha");
		}

		/// <summary>Clicks the button until the request went out.</summary>
		static void ClickUntilCalled(GameRun run, int localId, string action)
		{
			run.Until(() => {
				if (!run.Called(action)) run.Host.Click((int)eButtonUniqueId.Gacha, localId);
				return run.Called(action);
			}, 600, action);
		}

		/// <summary>The text of the active label of that object name, or null.</summary>
		static string Label(string name) =>
			Player.PlayerHost.ActiveObjects().Where(go => go.name == name).SelectMany(go => go.GetComponents<UILabel>()).Select(l => l.text).FirstOrDefault();

		[Fact]
		public void NormalGachaSpendsFriendPointsAndShowsTheDrawnUnit()
		{
			using (GameRun run = new GameRun(server => server.Api.Player.UnitMax = 3)) {	// the unit box full: the game draws on (it warns only past UnitMax + 100)
				ToConfirm(run, 0, "normal-board_cost");
				int fp = run.Server.Api.Player.Fp, units = run.Server.Api.Player.Units.Count;
				ClickUntilCalled(run, NormalSingle, "Gachaes/normalGacha");
				run.Until(() => !string.IsNullOrEmpty(Label("chara_shoukai_fukidasi_text")), 900, "the result screen");
				var player = run.Server.Api.Player;
				Assert.True(player.Fp < fp);
				Assert.Equal(units + 1, player.Units.Count);
				// the result introduces the unit the server gave, with its master's words
				Assert.Equal(GameManager.getUnitMasterGetWord(player.Units.Last().unit_id), Label("chara_shoukai_fukidasi_text"));
				var list = (System.Collections.Generic.List<INetReqMypages_getAsyncMypageData.SUnit>)BaseScreen.sendMessage(
					SystemManager.getScreenId<screenMyPage>(), screenMyPage.eReceiveMessage.GetUnitList);
				Assert.Contains(list, u => u.unit_seq_id == player.Units.Last().unit_seq_id);
				Assert.Empty(run.Exceptions);
			}
		}

		[Fact]
		public void RareGachaSpendsStones()
		{
			using (GameRun run = new GameRun(server => server.Api.Player.Stone = 5)) {
				ToConfirm(run, 1, "label_amount");
				ClickUntilCalled(run, RareStart, "Gachaes/rareGacha");
				run.Until(() => Label("star-counter") == "0", 900, "the stone count after the draw");
				Assert.Equal(0, run.Server.Api.Player.Stone);
				Assert.Equal(4, run.Server.Api.Player.Units.Count);
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>The rare ×10 gacha: one request for ten draws and the bonus, the stones spent, every drawn unit on the continuity result.</summary>
		[Fact]
		public void RareTenDrawShowsEveryUnitOnTheContinuityResult()
		{
			const int Rare10 = 2, TouchScreen = 3, InfoClose = 1;	// the banner's list position; objectResultRewardCharaInfo's (eButtonUniqueId.Result), screenInfoCharacter's (Common)
			using (GameRun run = new GameRun(server => server.Api.Player.Stone = 50)) {
				var player = run.Server.Api.Player;
				int units = player.Units.Count;
				ToConfirm(run, Rare10, "label_amount");
				ClickUntilCalled(run, RareStart, "Gachaes/rareGacha");
				MenuTests.Wait(run, () => {
					// a new unit's introduction (a touch), then its info (closed)
					if (MenuTests.At<objectResultRewardCharaInfo>("Wait")) run.Host.Click((int)eButtonUniqueId.Result, TouchScreen);
					else if (MenuTests.Get(run.Screen<screenInfoCharacter>(), "iStep_")?.ToString() == "Idle") run.Host.Click((int)eButtonUniqueId.Common, InfoClose);
					return MenuTests.At<objectGachaResultContinuity>("Wait", "mStep");
				}, "every unit revealed");
				var drawn = player.Units.Skip(units).ToList();
				Assert.Equal(0, player.Stone);
				Assert.Equal(11, drawn.Count);	// ten draws and one bonus (continue_count + bonus_count)
				var icons = ((System.Collections.IEnumerable)MenuTests.Get(MenuTests.Obj<objectGachaResultContinuity>(), "mBaseIconList")).Cast<object>()
					.Select(i => (UnitIcon)MenuTests.Get(i, "unitIcon")).ToList();
				// each icon shows its drawn unit's picture, in the order drawn
				Assert.Equal(drawn.Select(u => System.IO.Path.GetFileName(GameManager.getDownLoadResourceName(GameManager.eDownLoadResourceType.UI_CharaUnitPng, (int)u.image_no))),
					icons.Select(i => ((UITexture)MenuTests.Get(i, "uiTexture_")).mainTexture?.name));
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>Too few stones: the game's shortage dialog (buy stones or not), and no draw is asked for.</summary>
		[Fact]
		public void RareGachaWithoutStonesShowsTheShortageDialogAndAsksNothing()
		{
			using (GameRun run = new GameRun(server => server.Api.Player.Stone = 0)) {
				ToConfirm(run, 1, "label_amount");
				run.Until(() => {
					if (DialogButton(1) == null) run.Host.Click((int)eButtonUniqueId.Gacha, RareStart);
					return DialogButton(1) != null;
				}, 600, "the shortage dialog");
				Assert.Contains(SystemManager.getMessageManager().getMessage(EResourceMessage.START_AUTO, 337), Player.PlayerHost.Dump());
				run.Host.Frames(60);
				Assert.False(run.Called("Gachaes/rareGacha"));
				Assert.Equal(0, run.Server.Api.Player.Stone);
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>The box gacha's stone draw of the last step's last unit: the box's top, its stone side, one draw confirmed;
		/// the unit comes out of the box and shows, and the stone count shows what is left.</summary>
		[Fact]
		public void BoxGachaStoneDrawTakesTheLastUnitOutOfTheBox()
		{
			const int BoxStone = 30, BoxStoneDraw = 34;	// objectGachaConfirmBox.eButtonLocalId.BtnRare, BtnRareL1 (value: the stone_list position)
			using (GameRun run = new GameRun(server => { var p = server.Api.Player; p.Stone = 5; p.BoxStep = 3; p.Box = new[] { 0, 0, 0, 0, 0, 1 }; })) {
				var player = run.Server.Api.Player;
				ToBox(run);
				int units = player.Units.Count, left = player.Box.Sum();
				MenuTests.Wait(run, () => {
					if (MenuTests.At<objectGachaConfirmBox>("RunWait", "m_Phase")) run.Host.Click((int)eButtonUniqueId.Gacha, BoxStone);
					if (MenuTests.At<objectGachaConfirmBox>("RareGachaWait", "m_Phase")) run.Host.Click((int)eButtonUniqueId.Gacha, BoxStoneDraw, 0);
					return DialogButton(1) != null;
				}, "the draw's confirmation");
				UnitTests.TapDialog(run, 1, "the draw's confirmation");
				run.Until(() => !string.IsNullOrEmpty(Label("chara_shoukai_fukidasi_text")), 900, "the result screen");
				Assert.Equal(0, player.Stone);
				Assert.Equal("0", Label("star-counter"));
				Assert.Equal(units + 1, player.Units.Count);
				Assert.Equal(left - 1, player.Box.Sum());
				Assert.Equal(GameManager.getUnitMasterGetWord(player.Units.Last().unit_id), Label("chara_shoukai_fukidasi_text"));
				var list = (System.Collections.Generic.List<INetReqMypages_getAsyncMypageData.SUnit>)BaseScreen.sendMessage(
					SystemManager.getScreenId<screenMyPage>(), screenMyPage.eReceiveMessage.GetUnitList);
				Assert.Contains(list, u => u.unit_seq_id == player.Units.Last().unit_seq_id);
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>The box gacha's medal draw: the box's top, the medal's side (its panel centres on the medal's page), one
		/// draw; the medals are spent and the unit comes out of the box.</summary>
		[Fact]
		public void BoxGachaMedalDrawSpendsMedalsForAUnitOfTheBox()
		{
			const int BoxMedal = 31, BoxMedalDraw = 39;	// objectGachaConfirmBox.eButtonLocalId.BtnNormal1 (value: the top button's id), BtnNmlL1
			using (GameRun run = new GameRun()) {
				var player = run.Server.Api.Player;
				ToBox(run);
				int units = player.Units.Count, medals = player.Medals[1], left = player.Box.Sum();
				MenuTests.Wait(run, () => {
					if (MenuTests.At<objectGachaConfirmBox>("RunWait", "m_Phase")) run.Host.Click((int)eButtonUniqueId.Gacha, BoxMedal, 1);	// the star's top button is 0
					if (MenuTests.At<objectGachaConfirmBox>("NormalGachaWait", "m_Phase"))
						run.Host.Click((int)eButtonUniqueId.Gacha, BoxMedalDraw, Player.PlayerHost.FindButton("wanted_button_medal_01").GetComponent<UIButtonMessage>().GetValue());
					return run.Called("Gachaes/boxGachaMedal");
				}, "the medal draw");
				run.Until(() => !string.IsNullOrEmpty(Label("chara_shoukai_fukidasi_text")), 900, "the result screen");
				Assert.Equal(medals - 10, player.Medals[1]);
				Assert.Equal(units + 1, player.Units.Count);
				Assert.Equal(left - 1, player.Box.Sum());
				Assert.Equal(GameManager.getUnitMasterGetWord(player.Units.Last().unit_id), Label("chara_shoukai_fukidasi_text"));
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>The box gacha's step-up: once the box's best unit is drawn, the "found" sign shows; the step-up, confirmed,
		/// refills the box with a rarer tier and the screen shows the new box; the top's banner shows the box's period.</summary>
		[Fact]
		public void BoxGachaStepupRefillsTheBoxWithARarerTier()
		{
			const int Stepup = 29;	// objectGachaConfirmBox.eButtonLocalId.BtnStepup
			using (GameRun run = new GameRun(server => server.Api.Player.Box = new[] { 20, 10, 5, 2, 0, 0 })) {	// the step's best unit (tier 5) drawn
				var player = run.Server.Api.Player;
				ToBox(run);
				Assert.True(Active("button_found"));
				Assert.Equal("0", BoxCount("Box_01"));	// the tier 6 box: none at step 1
				MenuTests.Wait(run, () => {
					if (MenuTests.At<objectGachaConfirmBox>("RunWait", "m_Phase")) run.Host.Click((int)eButtonUniqueId.Gacha, Stepup);
					return DialogButton(1) != null;
				}, "the step-up's confirmation");
				UnitTests.TapDialog(run, 1, "the step-up's confirmation");
				MenuTests.Wait(run, () => run.Called("Gachaes/boxGachaStepup") && MenuTests.At<objectGachaConfirmBox>("RunWait", "m_Phase"), "the refilled box");
				Assert.Equal(2, player.BoxStep);
				Assert.Equal(new[] { 20, 10, 5, 2, 1, 1 }, player.Box);
				Assert.Equal("1", BoxCount("Box_01"));
				Assert.False(Active("button_found"));
				// back on the top, the box's banner shows the box's period
				string period = UnitTests.Label("Check_Box/Label");
				run.Until(() => {
					if (MenuTests.At<objectGachaConfirmBox>("RunWait", "m_Phase")) run.Host.Click((int)eButtonUniqueId.Gacha, 21);	// eButtonLocalId.Back
					return !string.IsNullOrEmpty(UnitTests.Label("banner_3_bnr_gatya_cho/txt_limit"));
				}, 600, "the gacha top");
				Assert.EndsWith(period.Substring(period.IndexOf(' ')), UnitTests.Label("banner_3_bnr_gatya_cho/txt_limit"));	// its start and end
				Assert.Empty(run.Exceptions);
			}
		}

		static bool Active(string name) => Player.PlayerHost.ActiveObjects().Any(go => go.name == name);
		static string BoxCount(string box) => UnitTests.Label(box + "/Label_count_01");

		/// <summary>The common dialog's button of that index, or null.</summary>
		static UIButtonMessage DialogButton(int index)
		{
			foreach (GameObject go in Player.PlayerHost.ActiveObjects())
				if (go.name.StartsWith("button_" + index + "_") && go.GetComponents<UIButtonMessage>().Length > 0) return go.GetComponent<UIButtonMessage>();
			return null;
		}
	}
}
