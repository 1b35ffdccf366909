/*
 * Runs the whole game against a scripted server through GameRun and checks how the network layer
 * reacts to chosen server answers: quitting, returning to the title, retrying, resending after a
 * new token, or opening the store. Each test sets its endpoint overrides in the GameRun
 * constructor's callback, so they are in place before the game sends anything. The tests then poll
 * the running game with Until and click its dialogs. Assertions read the dumped UI text, the live
 * screens, the recorded request names and the caught exceptions.
 */
using System;
using System.Linq;
using GameServer;
using LitJson;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The server's answers that the network layer turns into dialogs, retries and returns to the title.</summary>
	public class NetworkTests
	{
		[Fact]
		public void MaintenanceShowsTheServersMessageAndClosingItQuits()
		{
			using (GameRun run = new GameRun(server => server.Api.Maintenance = "closed for works")) {
				// Until polls its condition up to the given limit and fails with the given
				// description if the condition never holds.
				run.Until(() => PlayerHost.Dump().Contains("closed for works"), 900, "the maintenance dialog");
				Assert.False(Application.isQuitRequested);
				// every request in flight meets the maintenance: each dialog is closed in turn
				run.Until(() => { if (PlayerHost.Dump().Contains("closed for works")) Assert.True(run.Host.ClickDialogButton(0)); return Application.isQuitRequested; }, 600, "the quit");
				// The maintenance answer stops the login flow before any player is created.
				Assert.False(run.Called("Logins/createPlayer"));
			}
		}

		[Fact]
		public void AnErrorOnTheMyPageDataReturnsToTheTitle()
		{
			using (GameRun run = new GameRun(server => server.Api.On("mypages/getSyncMypageData",
				req => ApiReply.Error(NETWORK_RESPONSE_ID.SRC_ERROR_APP_INTERNAL)))) {
				run.Until(() => run.Alive<screenTitle>(), 300, "the title screen");
				// The title button is clicked on every poll while the title screen lives, because
				// early clicks may land before the screen accepts input.
				run.Until(() => { if (run.Alive<screenTitle>()) run.Host.Click((int)eButtonUniqueId.Title, 5); return run.Alive<screenMyPage>(); }, 3000, "my page");
				run.Until(() => PlayerHost.Dump().Contains("NET_ERROR_APP_INTERNAL"), 900, "the error dialog");
				Assert.True(run.Host.ClickDialogButton(0));
				// Both conditions are required, since my page can still be alive for a moment
				// after the title screen returns.
				run.Until(() => run.Alive<screenTitle>() && !run.Alive<screenMyPage>(), 900, "the return to the title");
				Assert.False(run.Alive<screenHome>());
			}
		}

		[Fact]
		public void AFailedRequestOnTheTitleIsRetriedFromItsDialog()
		{
			// On returns a handler that the override calls from the second request on, so that
			// request gets the usual reply; for example, call 1 gets the connection error and call
			// 2 creates the player.
			Func<JsonData, object> createPlayer = null;
			int calls = 0;
			using (GameRun run = new GameRun(server => createPlayer = server.Api.On("Logins/createPlayer",
				req => ++calls == 1 ? ApiReply.Error(NETWORK_RESPONSE_ID.SRC_ERROR_CONNECT_SERVER) : createPlayer(req)))) {
				run.Until(() => run.Alive<screenTitle>(), 300, "the title screen");
				run.Until(() => { if (run.Alive<screenTitle>()) run.Host.Click((int)eButtonUniqueId.Title, 5); return PlayerHost.Dump().Contains("NET_ERROR_CONNECT_SERVER_00"); }, 3000, "the retry dialog");
				// Only one request is sent before the dialog, so the retry comes from the button
				// and not from an automatic resend.
				Assert.Equal(1, calls);
				Assert.True(run.Host.ClickDialogButton(0));
				run.Until(() => run.Alive<screenHome>(), 3000, "the home screen after the retry");
				Assert.Equal(2, calls);
			}
		}

		[Fact]
		public void AReplyWhoseSignatureDoesNotMatchIsRefused()
		{
			try {
				using (GameRun run = new GameRun(server => server.Api.On("Homes/getHomeData", req => {
					// The key is changed only when the home data is served, so the earlier login
					// replies still pass the check.
					GameProtocol.SignatureKey = "not the game's key";
					return ApiReply.Ok("{}");
				}))) {
					StartTests.ToHome(run);
					run.Until(() => PlayerHost.Dump().Contains("NET_ERROR_SIGNATURE_00"), 900, "the signature error dialog");
				}
			} finally {
				// The key is static and shared by every test, so it is reset even when an
				// assertion fails.
				GameProtocol.SignatureKey = null;
			}
		}

		[Fact]
		public void AnExpiredSessionFetchesANewTokenAndResendsTheRequest()
		{
			using (GameRun run = new GameRun(server => {
				Func<JsonData, object> sync = null;
				bool expired = false;	// the session expires once, while my page loads
				// Only the first sync request replaces the session id with one the game does not
				// hold; later requests go straight to the usual handler.
				sync = server.Api.On("mypages/getSyncMypageData", req => { if (!expired) server.Api.Player.SessionId = "ses-expired"; expired = true; return sync(req); });
			})) {
				StartTests.ToHome(run);
				// the game asks for a token at most every 3 s (real time)
				run.Until(() => { System.Threading.Thread.Sleep(5); return run.Called("getAsyncMypageData"); }, 1200, "the resent home data, then the async my page data");
				// Home data is sent twice: once under the old session and once more after the new
				// token.
				Assert.Equal(2, run.Server.Requests.FindAll(r => r == "Homes/getHomeData").Count);
				Assert.Equal(2, run.Server.Requests.FindAll(r => r == "logins/getToken").Count);
				Assert.DoesNotContain("NET_ERROR", PlayerHost.Dump());
				Assert.Empty(run.Exceptions);
			}
		}

		[Fact]
		public void AnOldVersionOpensTheStoreAndQuits()
		{
			using (GameRun run = new GameRun(server => server.Api.On("Logins/createPlayer", req => ApiReply.Error(NETWORK_RESPONSE_ID.SRC_ERROR_VERSION)))) {
				// The count is taken first so that only URLs opened during this test are checked.
				int opened = Application.openedUrls.Count;
				run.Until(() => run.Alive<screenTitle>(), 300, "the title screen");
				run.Until(() => { if (run.Alive<screenTitle>()) run.Host.Click((int)eButtonUniqueId.Title, 5); return PlayerHost.Dump().Contains("NET_ERROR_VERSION_00"); }, 3000, "the version dialog");
				Assert.True(run.Host.ClickDialogButton(0));
				run.Until(() => Application.openedUrls.Count > opened, 60, "the store");
				Assert.Contains("play.google.com/store", Application.openedUrls[opened]);
				Assert.False(Application.isQuitRequested);
				// Dialog buttons are found by the button_0_ name prefix, and each quit dialog that
				// appears is closed until the quit is requested.
				run.Until(() => { if (PlayerHost.ActiveObjects().Any(go => go.name.StartsWith("button_0_"))) Assert.True(run.Host.ClickDialogButton(0)); return Application.isQuitRequested; }, 120, "the quit dialog, then the quit");
				// The version error is never resent, so the player is requested exactly once.
				Assert.Single(run.Server.Requests.FindAll(r => r == "Logins/createPlayer"));
				Assert.Empty(run.Exceptions);
			}
		}

		[Fact]
		public void ACommonDialogShowsTheServersMessageAndDoesWhatItSays()
		{
			int calls = 0;
			using (GameRun run = new GameRun(server => {
				Func<JsonData, object> create = null;
				// The first request gets the common dialog status, with a JSON body holding the
				// message and the Retry result; the second gets the usual reply.
				create = server.Api.On("Logins/createPlayer", req => ++calls > 1 ? create(req) : new ApiReply { Status = NETWORK_RESPONSE_ID.SRC_ERROR_COMMON_DIALOG,
					Body = JsonMapper.ToJson(new ErrorCommonDialogResponce { msg = "try once more", result = (int)NetworkErrorDialog.Result.Retry }) });
			})) {
				run.Until(() => run.Alive<screenTitle>(), 300, "the title screen");
				run.Until(() => { if (run.Alive<screenTitle>()) run.Host.Click((int)eButtonUniqueId.Title, 5); return PlayerHost.Dump().Contains("try once more"); }, 3000, "the server's dialog");
				Assert.True(run.Host.ClickDialogButton(0));
				run.Until(() => run.Alive<screenHome>(), 3000, "the home screen after the resend");
				Assert.Equal(2, calls);
				Assert.Empty(run.Exceptions);
			}
		}

		[Fact]
		public void ANetworkErrorOnTheTokenRequestShowsTheLoginErrorDialog()
		{
			// A network error on logins/getTemporary is expected to show the login error dialog
			// rather than the plain network error.
			using (GameRun run = new GameRun(server => server.Api.On("logins/getTemporary", req => ApiReply.Error(NETWORK_RESPONSE_ID.SRC_ERROR_NETWORK)))) {
				run.Until(() => run.Alive<screenTitle>(), 300, "the title screen");
				run.Until(() => { if (run.Alive<screenTitle>()) run.Host.Click((int)eButtonUniqueId.Title, 5); return PlayerHost.Dump().Contains("NET_ERROR_LOGIN_00"); }, 3000, "the login error dialog");
				Assert.Empty(run.Exceptions);
			}
		}
	}
}
