/*
 * Drives a game run through its start: ToHome waits for the title, then taps it on each poll until
 * the home screen stands. The facts check the boot's screen order, and that the login and my page
 * requests reach the server and that my page shows the seeded player.
 */
using Xunit;

namespace Game.Tests
{
	/// <summary>The start: title and login, then my page's home screen.</summary>
	public class StartTests
	{
		const int ScreenTouch = 5;	// screenTitle.eButtonLocalId.ScreenTouch

		/// <summary>Boots and taps the title until my page's home screen stands.</summary>
		public static void ToHome(GameRun run)
		{
			run.Until(() => run.Alive<screenTitle>(), 300, "the title screen");
			run.Until(() => {
				// Taps only while the title is alive, so no tap reaches the screens after it.
				if (run.Alive<screenTitle>()) run.Host.Click((int)eButtonUniqueId.Title, ScreenTouch);
				return run.Alive<screenHome>();
			}, 3000, "the home screen");
		}

		[Fact]
		public void BootRunsResidentAndInitThenTitle()
		{
			using (GameRun run = new GameRun()) {
				run.Until(() => run.Alive<screenInit>(), 5, "the init screen");
				run.Until(() => run.Alive<screenTitle>(), 300, "the title screen");
				Assert.True(run.Alive<screenResident>());
				Assert.Same(run.Screen<screenResident>(), GameManager.getScreenResident());
				// The init screen may still live when the title appears, so its end is awaited.
				run.Until(() => !run.Alive<screenInit>(), 30, "the init screen's end");
			}
		}

		[Fact]
		public void TitleLogsInAndReachesHome()
		{
			using (GameRun run = new GameRun(server => { server.Api.Player.Nickname = "Hanako"; server.Api.Player.Money = 12345; server.Api.Player.StaminaMax = 27; })) {
				ToHome(run);
				Assert.True(run.Called("logins/getTemporary"));
				Assert.True(run.Called("Logins/createPlayer"));
				Assert.True(run.Called("getSyncMypageData"));
				// These requests may come after home stands, so they are awaited rather than
				// asserted.
				run.Until(() => run.Called("Homes/getHomeData") && run.Called("getAsyncMypageData"), 1200, "the home and async my page data");
				Assert.True(run.Alive<screenMyPage>());
				// More frames let exceptions raised after arrival show up.
				run.Host.Frames(300);
				Assert.Empty(run.Exceptions);
				// my page shows the player from getSyncMypageData
				string shown = Player.PlayerHost.Dump();
				Assert.Contains("Hanako", shown);
				Assert.Contains("12345", shown);
				Assert.Contains("stm-counter_max = MYPAGE_STAMINA_MAX 27", shown);	// the stamina
			}
		}
	}
}
