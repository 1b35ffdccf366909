using System;
using Xunit;

namespace Game.Tests
{
	/// <summary>The home screen's arrivals: the daily login bonus, then the notices the home data lists.</summary>
	public class HomeTests
	{
		const int BonusBalloon = 4, BonusTap = 16;	// objectTotalBonus: EUiObject.Balloon2, its close button

		/// <summary>The fifth login day (last login yesterday): the bonus is shown and given (5000 money), then the notice of
		/// a newly won user title (the first arena win) is shown and marked seen on the server.</summary>
		[Fact]
		public void LoginBonusThenTitleNotice()
		{
			using (GameRun run = new GameRun(server => {
				server.Api.Player.LastLogin = DateTime.Today.AddDays(-1);
				server.Api.Player.LoginDays = 4;
				server.Api.Player.Records["arena_win"] = 1;
			})) {
				var player = run.Server.Api.Player;
				int money = player.Money;
				StartTests.ToHome(run);
				run.Until(() => Player.PlayerHost.Dump().Contains("TotalBonusNextCount 1"), 3000, "the login bonus");
				Assert.True(run.Called("mypages/endLoginBonus"));
				Assert.Contains("TotalBonusGet MONEY 5000", Player.PlayerHost.Dump());
				Assert.Equal(money + 5000, player.Money);
				Assert.False(player.LoginBonusDue);
				run.Until(() => { run.Host.Click(BonusBalloon, BonusTap); return DownloadTests.DialogButton(0) != null; }, 3000, "the title notice after the bonus");
				Assert.Contains("USER_TITLE_NOTICE_TEXT", Player.PlayerHost.Dump());
				run.Host.Click((int)eButtonUniqueId.Common, 1, DownloadTests.DialogButton(0).GetValue());
				run.Until(() => run.Called("Missions/setTitleNoticeFlag"), 3000, "the title notice flag");
				run.Until(() => player.TitlesSeen.Contains(3), 300, "title 3 seen on the server");
				Assert.Empty(run.Exceptions);
			}
		}
	}
}
