using System.Linq;
using UnityEngine;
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
			}, 600, "the present list request");
		}

		/// <summary>Clicks the open common dialog's button of that index once it stands.</summary>
		static void Answer(GameRun run, int index, string what)
		{
			UIButtonMessage button = null;
			run.Until(() => (button = DialogButton(index)) != null, 600, what);
			run.Host.Click((int)eButtonUniqueId.Common, 1, button.GetValue());
		}

		static UIButtonMessage DialogButton(int index)
		{
			foreach (GameObject go in Player.PlayerHost.ActiveObjects())
				if (go.name.StartsWith("button_" + index + "_") && go.GetComponents<UIButtonMessage>().Length > 0) return go.GetComponent<UIButtonMessage>();
			return null;
		}

		/// <summary>Receiving the first present (1000 money), then all the rest (5 stones): the server's player gets them.</summary>
		[Fact]
		public void ReceiveOneThenAll()
		{
			using (GameRun run = new GameRun()) {
				var player = run.Server.Api.Player;
				int money = player.Money, stone = player.Stone;
				OpenBox(run);
				run.Until(() => { run.Host.Click((int)eButtonUniqueId.Home, Get, 0); return run.Called("Gifts/getGift"); }, 600, "the receive request");
				Answer(run, 0, "the received dialog");
				Assert.Equal(money + 1000, player.Money);
				Assert.Single(player.Presents);
				run.Until(() => { run.Host.Click((int)eButtonUniqueId.Home, AllGet); return DialogButton(1) != null; }, 600, "the receive-all question");
				Answer(run, 1, "the receive-all question");
				run.Until(() => run.Called("Gifts/getGiftAllType"), 600, "the receive-all request");
				Answer(run, 0, "the received-all dialog");
				Assert.Equal(stone + 5, player.Stone);
				Assert.Empty(player.Presents);
				System.IO.File.WriteAllText("/tmp/jobA/dump.txt", Player.PlayerHost.Dump());
				Assert.Empty(run.Exceptions);
			}
		}
	}
}
