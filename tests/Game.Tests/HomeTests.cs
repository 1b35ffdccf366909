using System;
using Xunit;

namespace Game.Tests
{
	/// <summary>The home screen's arrivals: the daily login bonus, then the notices the home data lists.</summary>
	public class HomeTests
	{
		const int BonusBalloon = 4, BonusTap = 16;	// objectTotalBonus: EUiObject.Balloon2, its close button

		/// <summary>The fifth login day (last login yesterday): the bonus is shown and given (5000 money), then the notice of
		/// a newly won user title (the first arena win) is shown and marked seen on the server; home's character is the deck's leader.</summary>
		[Fact]
		public void LoginBonusThenTitleNotice()
		{
			using (GameRun run = new GameRun(server => {
				server.Api.Player.LastLogin = DateTime.Today.AddDays(-1);
				server.Api.Player.LoginDays = 4;
				server.Api.Player.Records["arena_win"] = 1;
				server.Api.Player.Decks.ForEach(d => d.leader_location = 2);	// the third unit leads
			})) {
				var player = run.Server.Api.Player;
				int money = player.Money;
				StartTests.ToHome(run);
				run.Until(() => Player.PlayerHost.Dump().Contains("TotalBonusNextCount 1"), 3000, "the login bonus");
				Assert.True(run.Called("mypages/endLoginBonus"));
				Assert.Contains("TotalBonusGet MONEY 5000", Player.PlayerHost.Dump());
				Assert.Equal(money + 5000, player.Money);
				Assert.Equal(player.Money.ToString(), UnitTests.Label("mon-counter"));	// the plate's money holds the bonus
				Assert.False(player.LoginBonusDue);
				run.Until(() => { run.Host.Click(BonusBalloon, BonusTap); return DownloadTests.DialogButton(0) != null; }, 3000, "the title notice after the bonus");
				Assert.Contains("USER_TITLE_NOTICE_TEXT", Player.PlayerHost.Dump());
				Assert.True(run.Host.ClickDialogButton(0));
				run.Until(() => run.Called("Missions/setTitleNoticeFlag"), 3000, "the title notice flag");
				run.Until(() => player.TitlesSeen.Contains(3), 300, "title 3 seen on the server");
				Assert.Equal(player.Units[2].image_no, ((INetReqHomes_getHomeData.SWallpaper)MenuTests.Get(MenuTests.Obj<objectHome>(), "wallpaper_")).image_no);	// home shows the leader
				Assert.Contains(Player.PlayerHost.ActiveObjects(), o => o.name == "quest-tag_new");	// quests not yet played: the quest button's NEW tag
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>A login on the second day, its last, of a limited login campaign: after the daily bonus, the campaign's stamp card shows
		/// today's reward (2 stones), counted by home's present box, and its notice follows; both close by clicks, the reward waits in the present box and the
		/// home data lists the day as got.</summary>
		[Fact]
		public void LimitedLoginBonusAndNotice()
		{
			using (GameRun run = new GameRun(server => {
				var p = server.Api.Player;
				p.LastLogin = DateTime.Today.AddDays(-1);
				p.LimitedStart = DateTime.Today.AddDays(-1); p.LimitedEnd = DateTime.Today; p.LimitedDays = p.LimitedGot = 1;	// the end: today, its last day
			})) {
				var player = run.Server.Api.Player;
				int presents = player.Presents.Count;
				StartTests.ToHome(run);
				run.Until(() => { run.Host.Click(BonusBalloon, BonusTap); return MenuTests.At<objectLoginBonus>("Wait"); }, 3000, "the campaign's stamp card");
				Assert.Contains("LoginBonusGet DIAMOND 2", Player.PlayerHost.Dump());
				Assert.Equal(2, player.LimitedGot);
				run.Until(() => {
					if (WebView.isVisible()) WebView.Navigate("/close");	// the start-up notice page
					run.Host.Click(BonusBalloon, BonusTap);
					return DownloadTests.DialogButton(0) != null;
				}, 3000, "the campaign's notice");
				Assert.Null(MenuTests.Obj<objectLoginBonus>());
				Assert.Contains("Day 2 of the campaign", Player.PlayerHost.Dump());
				Assert.True(run.Host.ClickDialogButton(0));
				run.Until(() => !run.Alive<screenLimitedTimeLoginNotice>(), 300, "the notice closing");
				Assert.Equal(player.Presents.Count.ToString(), UnitTests.Label("box-nodisplay/label"));	// home's present count holds the day's reward
				Assert.Contains(player.Presents, x => x.Kind == "stone" && x.amount == 2 && x.msg == player.LimitedTitle);
				Assert.Equal(presents + 1, player.Presents.Count);
				var again = NetJsonMapper.ToObject<INetReqHomes_getHomeData.SResponce>(run.Server.Api.Call("Homes/getHomeData", null).Body);
				Assert.Equal(INetReqMypages_getLoginBonus.EGetState.Already, again.limitedBonus.bonus_list[1].get_state);
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>After a raid event and an arena event that the player topped, and two missions achieved (five quest
		/// clears, ten gacha draws), home shows the raid, arena and mission notices in turn; closing each sends its flag, and the
		/// server lists none again (the mission rewards wait in the present box).</summary>
		[Fact]
		public void RaidArenaAndMissionNotices()
		{
			using (GameRun run = new GameRun(server => {
				var p = server.Api.Player;
				p.RaidEventOn = false; p.RaidPoint = 100000; p.ArenaPoint = 100000;	// top of both rankings
				p.Records["quest_clear"] = 5; p.Records["gacha"] = 10;
			})) {
				var player = run.Server.Api.Player;
				int presents = player.Presents.Count;
				StartTests.ToHome(run);
				foreach (string text in new[] { "RAID_NOTICE_TEXT 1", "RANKING_NOTICE_TEXT 1", "MISSION_NOTICE_TEXT Clear five quests. MONEY3000", "MISSION_NOTICE_TEXT_LIMITED Draw ten gachas. MONEY5000" }) {
					run.Until(() => DownloadTests.DialogButton(0) != null && Player.PlayerHost.Dump().Contains(text), 3000, text);
					Assert.True(run.Host.ClickDialogButton(0));
				}
				run.Until(() => run.Called("Missions/setNoticeFlag") && player.NoticesSeen.Contains("1:1"), 3000, "the mission notice flag");
				Assert.True(run.Called("Raids/setRaidNoticeFlag") && run.Called("Kenkas/setArenaNoticeFlag"));
				Assert.Equal(presents + 2, player.Presents.Count);
				var again = NetJsonMapper.ToObject<INetReqHomes_getHomeData.SResponce>(run.Server.Api.Call("Homes/getHomeData", null).Body);
				Assert.True(again.mission_list.Count == 0 && again.arena_event_rank == null && again.raid_rank == null);
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>Links of home's notice page into the game: /gacha/2 opens the gacha with the rare draw picked, and back home
		/// /jump/4 opens my page's shop (screenMyPage.eCategory.Shop); each link closes the page.</summary>
		[Fact]
		public void NoticePageLinksOpenTheGachaAndTheShop()
		{
			const int Info = 3;	// objectHome.eButtonLocalId.Info: the notice page
			using (GameRun run = new GameRun()) {
				MenuTests.FromHome(run, Info, () => MenuTests.At<objectHome>("WebViewWait"), "the notice page");
				WebView.Navigate("/gacha/2");	// GameManager.eGachaType.Rare
				MenuTests.Wait(run, () => run.Alive<screenGacha>(), "the gacha");
				Assert.Equal(GameManager.eGachaType.Rare, GameManager.getGachaType());
				Assert.False(WebView.isVisible());
				MenuTests.Wait(run, () => { run.Host.Click((int)eButtonUniqueId.MyPage, 1); return MenuTests.At<objectHome>("Wait"); }, "home again");
				MenuTests.HomeTap(run, Info, () => MenuTests.At<objectHome>("WebViewWait"), "the notice page again");
				WebView.Navigate("/jump/4");
				MenuTests.Wait(run, () => run.Alive<screenShop>(), "the shop");
				Assert.False(WebView.isVisible());
				Assert.Empty(run.Exceptions);
			}
		}
	}
}
