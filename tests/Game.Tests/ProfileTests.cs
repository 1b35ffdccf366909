using System.Collections.Generic;
using System.Linq;
using GameServer;
using Player;
using UnityEngine;
using Xunit;
using static Game.Tests.MenuTests;
using static Game.Tests.UnitTests;

namespace Game.Tests
{
	/// <summary>Profile: home's footprint telop → one's own profile (footprints board, a new footprint, the user title).</summary>
	public class ProfileTests
	{
		const int CommentTelop = 21;	// objectHome
		// unique id Profile
		const int Ok = (int)UIProfile.ButtonId.Ok, FootBack = (int)UIProfile.ButtonId.FootBack, Delete = (int)UIProfile.ButtonId.Delete,
			OpenUserTitleList = (int)UIProfile.ButtonId.OpenUserTitleList, UserTitlePlate = (int)UIProfile.ButtonId.UserTitlePlate,
			UserTitleClose = (int)UIProfile.ButtonId.UserTitleClose;

		/// <summary>A footprint left by player 100003 makes home's telop open the own profile at its footprints page.</summary>
		static GameRun WithFootprint() => new GameRun(server => server.Api.Player.Boards[100001] = new List<ServerPlayer.Foot> {
			new ServerPlayer.Foot { comment_id = "1", nickname = "Player3", comment = "Hi there", player_id = 100003, unit_id = 5, write_time = 1700000000 } });

		static void ToFootprints(GameRun run)
		{
			StartTests.ToHome(run);
			run.Until(() => Label("comment-telop_text") == "PROFILE_TOP_TELOP_FOOTPRINT Player3 Hi there", 3000, "home's footprint notice, naming who left it");
			run.Until(() => {
				if (WebView.isVisible()) WebView.Navigate("/close");	// the start-up notice page
				if (Obj<objectProfile>() == null) run.Host.Click((int)eButtonUniqueId.Home, CommentTelop);
				return Step<objectProfileFootprints>("phase_", "Wait") && Step<objectProfileFootprintInput>("step_", "Wait");
			}, 3000, "the own footprints");
		}

		static void ToTitleList(GameRun run)
		{
			run.Host.Click((int)eButtonUniqueId.Profile, FootBack);
			run.Until(() => Step<objectProfileTop>("step_", "Wait"), 600, "the profile top");
			run.Host.Click((int)eButtonUniqueId.Profile, OpenUserTitleList);
			run.Until(() => Step<objectProfileUserTitleSelect>("step_", "Wait"), 600, "the title list");
		}

		[Fact]
		public void FootprintAndTitleChangeReachTheServer()
		{
			using (GameRun run = WithFootprint()) {
				ServerPlayer player = run.Server.Api.Player;
				ToFootprints(run);
				Assert.True(run.Called("Menus/getProfileData"));
				Assert.Equal(3, Get(Obj<objectProfileTop>(), "charaCount_"));	// the party's three units, as total_attack counts them
				Assert.Equal("PROFILE_FOOT_COMMENT Hi there", Label("obj_0/comment_text"));
				Assert.Equal("PROFILE_INPUT_COUNT 0 40", Label("text_count"));	// the footprint's maximum

				// A footprint is typed and sent: the board shows it under the player's name.
				Assert.True(run.Host.Type("footprint_edit_button", "Thanks!"));
				run.Host.Click((int)eButtonUniqueId.Profile, Ok);
				TapDialog(run, 0, "the footprint sent");
				run.Until(() => Label("obj_1/comment_text") == "PROFILE_FOOT_COMMENT Thanks!" && Step<objectProfileFootprints>("phase_", "Wait")
					&& Step<objectProfileFootprints>("step_", "Wait") && Step<objectProfileFootprintInput>("step_", "Wait"), 600, "the footprint on the board");
				Assert.Equal("Thanks!", player.Boards[100001].Last().comment);
				Assert.Equal("PROFILE_FOOT_PLAYER_NAME Player", Label("obj_1/unit_name"));

				// The title held from the start (the first plate) is chosen: the server keeps it and my page shows it.
				ToTitleList(run);
				Assert.Equal("PROFILE_TITLE_LIST_NAME_1 Newcomer", Label("panel_0_degree_parent/degree_name_select"));
				Assert.Equal("PROFILE_TITLE_LIST_NON_LIMITED", Label("panel_0_degree_parent/period_label"));	// no valid_date: no limit
				run.Host.Click((int)eButtonUniqueId.Profile, UserTitlePlate, 0);
				TapDialog(run, 1, "the title's dialog");
				run.Until(() => Step<objectProfileUserTitleSelect>("step_", "Wait"), 600, "the title list again");
				run.Host.Click((int)eButtonUniqueId.Profile, UserTitleClose);
				run.Until(() => Obj<objectProfileUserTitleSelect>() == null, 600, "the title list's close");
				Assert.Equal(1UL, player.TitleId);
				Assert.Equal("Newcomer", Label("UI_03_mypage_Root/degree_text"));
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>A footprint of blanks can't be sent; a title not yet won shows its condition but can't be chosen.</summary>
		[Fact]
		public void BlankFootprintAndUnwonTitleAreRefused()
		{
			using (GameRun run = WithFootprint()) {
				ServerPlayer player = run.Server.Api.Player;
				ToFootprints(run);
				Assert.True(run.Host.Type("footprint_edit_button", "   "));
				run.Host.Frames(1);
				GameObject ok = PlayerHost.ActiveObjects().Single(o => o.name == "OK_button");
				Assert.False(ok.GetComponent<UIButton>().isEnabled);
				Assert.False(UICamera.Click(ok));

				ToTitleList(run);
				run.Host.Click((int)eButtonUniqueId.Profile, UserTitlePlate, 1);	// title 2: clear the first main story
				run.Until(() => PlayerHost.Dump().Contains("Clear the first main story."), 600, "the title's condition");
				Assert.DoesNotContain(PlayerHost.ActiveObjects(), o => o.name.StartsWith("button_1_"));	// only the close button
				TapDialog(run, 0, "the title's dialog");
				run.Until(() => Step<objectProfileUserTitleSelect>("step_", "Wait"), 600, "the title list again");
				run.Host.Click((int)eButtonUniqueId.Profile, UserTitleClose);
				run.Until(() => Obj<objectProfileUserTitleSelect>() == null, 600, "the title list's close");
				Assert.False(run.Called("Menus/setFootPrintData"));
				Assert.False(run.Called("Menus/changeTitle"));
				Assert.Equal(0UL, player.TitleId);
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>A footprint on one's own board is deleted after the confirmation (Menus/deleteComment) and leaves the board.</summary>
		[Fact]
		public void FootprintDeleteReachesTheServer()
		{
			using (GameRun run = WithFootprint()) {
				ToFootprints(run);
				run.Host.Click((int)eButtonUniqueId.Profile, Delete, 0);
				TapDialog(run, 1, "the delete confirmation");
				run.Until(() => run.Called("Menus/deleteComment") && Step<objectProfileFootprints>("step_", "Wait"), 600, "the footprint deleted");
				Assert.Empty(run.Server.Api.Player.Boards[100001]);
				Assert.Null(Label("obj_0/comment_text"));
				Assert.Empty(run.Exceptions);
			}
		}
	}
}
