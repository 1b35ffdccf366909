using System.Linq;
using GameServer;
using Player;
using Xunit;
using static Game.Tests.MenuTests;
using static Game.Tests.UnitTests;

namespace Game.Tests
{
	/// <summary>Friends: home → the friend screen (footer) → accept a received application; search a player by id and apply.</summary>
	public class FriendTests
	{
		// objectFriendTop / objectFriendApply / objectFriendSearch local ids (unique id Friend); objectFriendDetail's (unique id FriendDetail)
		const int ApplyMenu = 3, SearchMenu = 4, ApplyBack = 10, Consent = 13, Refuse = 14, Withdraw = 15, SearchBack = 16, Submit = 21, Request = 1;
		const int ListMenu = 2, Item = 17, DetailBack = 3, Dissolve = 4, FavoriteOn = 5, FavoriteOff = 6;	// objectFriendList's; objectFriendDetail's

		const string FriendBadge = "UI_03_mypage_shortcuts/nodisplay_06/label";	// the footer's count of received applications

		static void ToFriendTop(GameRun run)
		{
			run.Until(() => {
				if (!run.Alive<screenFriend>()) run.Host.Click((int)eButtonUniqueId.MyPage, 6);
				return Step<objectFriendTop>("step_", "Wait");
			}, 900, "the friend top");
		}

		/// <summary>Types the id into the search field and sends it.</summary>
		static void Search(GameRun run, string id)
		{
			run.Host.Click((int)eButtonUniqueId.Friend, SearchMenu);
			run.Until(() => Step<objectFriendSearch>("step_", "Wait"), 600, "the search");
			Assert.True(run.Host.Type("friend_id_win", id));
			run.Host.Click((int)eButtonUniqueId.Friend, Submit);
		}

		[Fact]
		public void AcceptAnApplicationThenFindAPlayerAndApply()
		{
			using (GameRun run = new GameRun()) {
				ServerPlayer player = run.Server.Api.Player;
				StartTests.ToHome(run);
				ToFriendTop(run);

				// Applications: the one received from player 100003 (the only row) is accepted.
				Assert.Equal("1", Label(FriendBadge));
				run.Host.Click((int)eButtonUniqueId.Friend, ApplyMenu);
				run.Until(() => Step<objectFriendApply>("step_", "Wait"), 600, "the applications");
				Assert.NotEqual("1970/01/01", Label("list_item_0_a_list/apply_date_text2"));	// undated: from the sender's last login
				run.Host.Click((int)eButtonUniqueId.Friend, Consent, 0);
				TapDialog(run, 1, "the accept question");
				run.Until(() => run.Called("Friends/accept") && Step<objectFriendApply>("step_", "Wait"), 600, "the accept");
				Assert.Equal(new ulong[] { 100002, 100003 }, player.Friends);
				Assert.Empty(player.Received);
				Assert.Null(Label(FriendBadge));	// no application left to show on the footer
				run.Host.Click((int)eButtonUniqueId.Friend, ApplyBack);
				ToFriendTop(run);

				// Search: player 100004 is found, its card shows, and the application is sent.
				Search(run, "100004");
				run.Until(() => Step<objectFriendDetail>("step_", "Wait"), 600, "the player's card");
				Assert.Equal("Player4", Label("friend_shinsei_player_mame_text"));
				run.Host.Click((int)eButtonUniqueId.FriendDetail, Request);
				run.Until(() => run.Called("Friends/sendRequest") && Step<objectFriendSearch>("step_", "Wait"), 600, "the application");
				Assert.Equal(new ulong[] { 100004 }, player.Applied);
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>Applications: the received one (first row: same date, received rows go first) is refused and the sent one
		/// withdrawn (Friends/rmRequest, received then sent); neither player becomes a friend.</summary>
		[Fact]
		public void RefuseAReceivedApplicationAndWithdrawASentOne()
		{
			using (GameRun run = new GameRun(server => server.Api.Player.Applied.Add(100004))) {
				ServerPlayer player = run.Server.Api.Player;
				StartTests.ToHome(run);
				ToFriendTop(run);
				run.Host.Click((int)eButtonUniqueId.Friend, ApplyMenu);
				run.Until(() => Step<objectFriendApply>("step_", "Wait"), 600, "the applications");
				run.Host.Click((int)eButtonUniqueId.Friend, Refuse, 0);
				TapDialog(run, 1, "the refusal question");
				run.Until(() => run.Called("Friends/rmRequest") && Step<objectFriendApply>("step_", "Wait"), 600, "the refusal");
				Assert.Empty(player.Received);
				Assert.Equal(new ulong[] { 100004 }, player.Applied);
				Assert.Null(Label(FriendBadge));

				run.Host.Click((int)eButtonUniqueId.Friend, Withdraw, 0);
				TapDialog(run, 1, "the withdrawal question");
				run.Until(() => player.Applied.Count == 0 && Step<objectFriendApply>("step_", "Wait"), 600, "the withdrawal");
				Assert.Equal(new ulong[] { 100002 }, player.Friends);
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>Opens the friend of that id from the friend list (its row's value is its place in the sorted list).</summary>
		static void OpenFriend(GameRun run, ulong id)
		{
			run.Until(() => Step<objectFriendList>("step_", "Wait"), 600, "the friend list");
			var friends = (System.Collections.Generic.List<INetReqMypages_getAsyncMypageData.CFriend>)Get(Obj<objectFriendList>(), "friendList_");
			run.Host.Click((int)eButtonUniqueId.Friend, Item, friends.FindIndex(f => f.friend.player_id == id));
			run.Until(() => Step<objectFriendDetail>("step_", "Wait"), 600, "the friend's card");
		}

		/// <summary>A friend opened from the list is marked favourite (sent when the card closes) and comes first in the list;
		/// opened again, unmarked and removed.</summary>
		[Fact]
		public void FavouriteThenRemoveAFriendFromTheList()
		{
			using (GameRun run = new GameRun(server => server.Api.Player.Friends.Add(100004))) {
				ServerPlayer player = run.Server.Api.Player;
				StartTests.ToHome(run);
				ToFriendTop(run);
				run.Host.Click((int)eButtonUniqueId.Friend, ListMenu);
				OpenFriend(run, 100004);
				run.Host.Click((int)eButtonUniqueId.FriendDetail, FavoriteOn);
				run.Host.Click((int)eButtonUniqueId.FriendDetail, DetailBack);
				run.Until(() => run.Called("Friends/setFavorite") && Step<objectFriendList>("step_", "Wait"), 600, "the favourite");
				Assert.Equal(new ulong[] { 100004 }, player.Favorites);
				Assert.Equal(100004UL, ((System.Collections.Generic.List<INetReqMypages_getAsyncMypageData.CFriend>)Get(Obj<objectFriendList>(), "friendList_"))[0].friend.player_id);

				OpenFriend(run, 100004);
				run.Host.Click((int)eButtonUniqueId.FriendDetail, FavoriteOff);
				run.Host.Click((int)eButtonUniqueId.FriendDetail, Dissolve);
				TapDialog(run, 1, "the removal question");
				run.Until(() => run.Called("Friends/unLink") && Step<objectFriendList>("step_", "Wait"), 600, "the removal");
				Assert.Equal(new ulong[] { 100002 }, player.Friends);
				Assert.Empty(player.Favorites);
				Assert.Single((System.Collections.IList)Get(Obj<objectFriendList>(), "friendList_"));
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>Home's notice page links to the invite: the platform's inviter opens with the player's invite code, the two
		/// players picked there reach the server (Homes/reqMobageInvite) and the game says the invitation went out.</summary>
		[Fact]
		public void InviteFromTheHomePageSendsThePickedPlayers()
		{
			using (GameRun run = new GameRun()) {
				MobageService.TestSetInvitees("100005", "100006");
				MenuTests.FromHome(run, 3, () => Step<objectHome>("step_", "WebViewWait"), "the notice page");	// objectHome's Info
				WebView.Navigate("/invite");
				run.Until(() => PlayerHost.Dump().Contains("FRIEND_MOBAGE_INVITE"), 600, "the invitation dialog");
				Assert.Equal(new ulong[] { 100005, 100006 }, run.Server.Api.Player.Invited);
				Assert.Contains(run.Log, l => l.Contains("OpenPlayerInviter: FRIEND_MOBAGE_MESSAGE " + run.Server.Api.Player.InviteCode));
				Assert.True(run.Host.ClickDialogButton(0));
				run.Until(() => Step<objectHome>("step_", "Wait"), 600, "home after the dialog");
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>A found player's card opens the profile: a stranger's offers a friend request, a friend's doesn't.</summary>
		[Fact]
		public void AStrangersProfileOffersAFriendRequestAndAFriendsDoesNot()
		{
			const int Profile = 7, TopBack = (int)UIProfile.ButtonId.TopBack;	// Profile: objectFriendDetail's
			using (GameRun run = new GameRun()) {
				StartTests.ToHome(run);
				ToFriendTop(run);
				run.Host.Click((int)eButtonUniqueId.Friend, SearchMenu);
				foreach (var (id, offered) in new[] { ("100004", true), ("100002", false) }) {
					run.Until(() => Step<objectFriendSearch>("step_", "Wait"), 600, "the search");
					Assert.True(run.Host.Type("friend_id_win", id));
					run.Host.Click((int)eButtonUniqueId.Friend, Submit);
					run.Until(() => Step<objectFriendDetail>("step_", "Wait"), 600, "the card of " + id);
					run.Host.Click((int)eButtonUniqueId.FriendDetail, Profile);
					run.Until(() => Step<objectProfileTop>("step_", "Wait"), 600, "the profile of " + id);
					Assert.Equal(offered, PlayerHost.ActiveObjects().Any(o => o.name == "friend_application"));
					run.Host.Click((int)eButtonUniqueId.Profile, TopBack);
					run.Until(() => Step<objectFriendDetail>("step_", "Wait"), 600, "the card again");
					run.Host.Click((int)eButtonUniqueId.FriendDetail, DetailBack);
				}
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>Searching one's own id is refused without asking the server; accepting with a full friend list is refused by the
		/// server and the game says so, the lists staying as they were.</summary>
		[Fact]
		public void OwnIdAndAFullFriendListAreRefused()
		{
			using (GameRun run = new GameRun(server => server.Api.Player.FriendMax = 1)) {
				ServerPlayer player = run.Server.Api.Player;
				StartTests.ToHome(run);
				ToFriendTop(run);
				Search(run, player.PlayerId.ToString());
				run.Until(() => PlayerHost.Dump().Contains("FRIEND_SENDREQ_NG_MINE"), 600, "the own-id refusal");
				TapDialog(run, 0, "the own-id dialog");
				run.Until(() => Step<objectFriendSearch>("step_", "Wait"), 600, "the search again");
				Assert.False(run.Called("Friends/find"));
				run.Host.Click((int)eButtonUniqueId.Friend, SearchBack);
				ToFriendTop(run);

				run.Host.Click((int)eButtonUniqueId.Friend, ApplyMenu);
				run.Until(() => Step<objectFriendApply>("step_", "Wait"), 600, "the applications");
				run.Host.Click((int)eButtonUniqueId.Friend, Consent, 0);
				TapDialog(run, 1, "the accept question");
				run.Until(() => PlayerHost.Dump().Contains("FRIEND_ACCEPT_NG_FULL_MINE"), 600, "the full-list refusal");
				Assert.Equal(new ulong[] { 100002 }, player.Friends);
				Assert.Equal(new ulong[] { 100003 }, player.Received);
				Assert.Empty(run.Exceptions);
			}
		}
	}
}
