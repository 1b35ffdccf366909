using System.Collections.Generic;
using System.Linq;
using Xunit;
using static Game.Tests.MenuTests;

namespace Game.Tests
{
	/// <summary>The quest battle: won on auto, its result shown and recorded by the server; given up from the pause menu, whose options reach the running battle.</summary>
	public class BattleTests
	{
		static void Tap(GameRun run, GameScreen.ButtonLocalId local) => run.Host.Click((int)eButtonUniqueId.Battle, (int)local);

		/// <summary>The battle fought on auto (tapped at the first player turn, and the clear screen tapped) until the result screen.</summary>
		internal static void WinOnAuto(GameRun run) => Wait(run, () => {
			if (run.Screen<GameScreen>() is GameScreen game && !game.IsBattleAuto()) Tap(run, GameScreen.ButtonLocalId.Auto);
			Tap(run, GameScreen.ButtonLocalId.Screen_Touch);
			return run.Alive<screenResult>();
		}, "the result screen");

		/// <summary>The first quest, won on auto: the crystals the party's hits drop fill their gauges and auto fires their
		/// skills, counted by endBattle; then the result, tapped through (the new unit's info closed) back to the quest list.
		/// The server holds the clear.</summary>
		[Fact]
		public void AutoBattleIsWonAndTheServerRecordsTheClear()
		{
			LitJson.JsonData ended = null;
			using (GameRun run = new GameRun(server => { var endBattle = server.Api.On("Battles/endBattle", null); server.Api.On("Battles/endBattle", req => endBattle(ended = req)); })) {
				var player = run.Server.Api.Player;
				int stamina = player.Stamina, money = player.Money, units = player.Units.Count;
				QuestTests.ToBattle(run);
				WinOnAuto(run);
				Assert.True((int)ended["crystal_cnt"] > 0);
				Assert.Contains(":", ended["skill_cnt"].ToJson());	// skills counted by wave and member
				Assert.Equal(stamina - 3, player.Stamina);
				Assert.Equal(1, player.QuestClears[QuestTests.FirstQuest]);
				Assert.True(player.Money > money);
				Assert.Equal(units + 1, player.Units.Count);	// the last wave's dropped unit
				Assert.Null(player.Battle);
				Wait(run, () => At<objectResultTop>("Wait"), "the result's first page");
				Assert.Contains("result_window_01_count_text = " + (player.Money - money), Player.PlayerHost.Dump());	// the money won
				Wait(run, () => {
					if (run.Alive<screenInfoCharacter>()) run.Host.Click((int)eButtonUniqueId.Common, 1);	// its close button
					else run.Host.Click((int)eButtonUniqueId.Result, 3);	// the result pages' next
					return !run.Alive<screenResult>() && At<objectQuestMission>("Wait");
				}, "the quest list after the result");
				List<string> calls = run.Server.Requests;
				int decide = calls.IndexOf("Quests/decideQuest");
				Assert.True(decide < calls.IndexOf("Battles/useStamina") && calls.IndexOf("Battles/useStamina") < calls.IndexOf("Battles/endBattle")
					&& calls.IndexOf("Battles/endBattle") < calls.IndexOf("Battles/calcQuestResult"));
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>A won quest that takes the player past the next level: the server raises the level and the stamina's
		/// maximum and refills the stamina; the result's level-up page shows the level and the stamina's maximum before and after.</summary>
		[Fact]
		public void WinningPastTheNextLevelShowsTheLevelUp()
		{
			using (GameRun run = new GameRun(server => server.Api.Player.Exp = server.Api.Player.LevelUpExp - 1)) {
				var player = run.Server.Api.Player;
				int lv = player.Lv, staminaMax = player.StaminaMax;
				QuestTests.ToBattle(run);
				WinOnAuto(run);
				Wait(run, () => {
					if (Obj<objectResultLevelUp>() == null) run.Host.Click((int)eButtonUniqueId.Result, 3);	// the result pages' next
					return At<objectResultLevelUp>("Wait");
				}, "the level-up page");
				Assert.Equal(lv + 1, player.Lv);
				Assert.Equal(staminaMax + 1, player.StaminaMax);
				Assert.Equal(player.StaminaMax, player.Stamina);	// refilled to the new maximum
				string shown = Player.PlayerHost.Dump();
				Assert.Contains("lv_up_count_text_l = " + lv, shown);
				Assert.Contains("lv_up_count_text_r = " + (lv + 1), shown);
				Assert.Contains("stamina_count_text_r = " + (staminaMax + 1), shown);
				Assert.Contains("stm-counter_num = MYPAGE_STAMINA_NOW " + player.Stamina, shown);	// my page's header, refilled
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>A won quest with a supporter who is no friend: the result offers the friend request on the supporter's card;
		/// its request button sends Friends/sendRequest and the server holds the application. One whose own request is pending is offered none.</summary>
		[Fact]
		public void ResultSendsAFriendRequestToTheSupporter()
		{
			foreach (bool received in new[] { false, true })	// a supporter whose own request is pending is offered none
			using (GameRun run = new GameRun(server => { server.Api.Player.Friends.Clear(); if (received) server.Api.Player.Received.Add(100002); })) {
				var player = run.Server.Api.Player;
				QuestTests.ToBattle(run);
				ulong supporter = player.Battle.Opponent;
				WinOnAuto(run);
				Wait(run, () => {
					if (run.Alive<screenInfoCharacter>()) run.Host.Click((int)eButtonUniqueId.Common, 1);	// its close button
					else if (Obj<objectResultFriendRequest>() == null) run.Host.Click((int)eButtonUniqueId.Result, 3);	// the result pages' next
					return Obj<objectResultFriendRequest>() != null && At<objectFriendDetail>("Wait") || received && !run.Alive<screenResult>() && At<objectQuestMission>("Wait");
				}, "the supporter's card");
				if (received) { Assert.Equal(100002UL, supporter); Assert.False(run.Alive<screenResult>()); continue; }
				Assert.DoesNotContain(supporter, player.Applied);
				run.Host.Click((int)eButtonUniqueId.FriendDetail, 1);	// objectFriendDetail's request
				Wait(run, () => !run.Alive<screenResult>() && At<objectQuestMission>("Wait"), "the quest list after the result");
				Assert.True(run.Called("Friends/sendRequest"));
				Assert.Contains(supporter, player.Applied);
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>The server asks for a review with the third quest cleared (is_review): the result's last page is the review
		/// window; its review button sends Battles/sendReviewResult, the page the server answers opens, and the server asks no more.</summary>
		[Fact]
		public void ThirdClearOffersTheReviewAndTheAnswerReachesTheServer()
		{
			using (GameRun run = new GameRun(server => { server.Api.Player.Records["quest_clear"] = 2; server.Api.ReviewUrl = "http://review.example/app"; })) {
				var player = run.Server.Api.Player;
				QuestTests.ToBattle(run);
				WinOnAuto(run);
				Wait(run, () => {
					if (run.Alive<screenInfoCharacter>()) run.Host.Click((int)eButtonUniqueId.Common, 1);	// its close button
					else if (Obj<objectResultReview>() == null) run.Host.Click((int)eButtonUniqueId.Result, 3);	// the result pages' next
					return At<objectResultReview>("Wait");
				}, "the review window");
				Assert.False(player.ReviewAnswered);
				run.Host.Click((int)eButtonUniqueId.Result, 5);	// objectResultReview's review (Right)
				Wait(run, () => !run.Alive<screenResult>() && At<objectQuestMission>("Wait"), "the quest list after the review");
				Assert.True(run.Called("Battles/sendReviewResult") && player.ReviewAnswered);
				Assert.Contains("http://review.example/app", UnityEngine.Application.openedUrls);
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>Pause, give up, yes: endBattle reports an escape, the quest is not cleared and the retire screen leads
		/// back to the quest list; the stamina stays spent.</summary>
		[Fact]
		public void GivingUpFromThePauseMenuRetires()
		{
			using (GameRun run = new GameRun()) {
				var player = run.Server.Api.Player;
				int stamina = player.Stamina;
				QuestTests.ToBattle(run);
				ToPauseMenu(run);
				Tap(run, GameScreen.ButtonLocalId.GiveUp);
				Wait(run, () => At<objectBattleMenuGiveUp>("Wait"), "the give-up question");
				Tap(run, GameScreen.ButtonLocalId.StarPurchaseYes);
				Wait(run, () => run.Alive<screenQuestRetire>(), "the retire screen");
				Assert.True(run.Called("Battles/endBattle"));
				Assert.Equal(1, player.Records["battle_lose"]);
				Assert.Null(player.Battle);
				Assert.False(player.QuestClears.ContainsKey(QuestTests.FirstQuest));
				Assert.Equal(stamina - 3, player.Stamina);
				Wait(run, () => At<objectQuestMission>("Wait"), "the quest list after the retire");
				Assert.False(run.Called("Battles/calcQuestResult"));
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>The battle's pause button until the pause menu's top stands.</summary>
		static void ToPauseMenu(GameRun run) => Wait(run, () => {
			if (Obj<objectBattleMenu>() is objectBattleMenu menu && !menu.isActive()) Tap(run, GameScreen.ButtonLocalId.Pause);
			return At<objectBattleMenuTop>("Wait");
		}, "the pause menu");

		/// <summary>Effects turned off in the options opened from the pause menu, and the pause closed from there: the options
		/// close themselves, the pause returns to the battle, and the running battle follows at once (its damage numbers bundled per character).</summary>
		[Fact]
		public void EffectsOffFromThePauseOptionsReachTheRunningBattle()
		{
			using (GameRun run = new GameRun()) {
				QuestTests.ToBattle(run);
				ToPauseMenu(run);
				Tap(run, GameScreen.ButtonLocalId.Setting);
				Wait(run, () => At<objectBattleMenuSetUp>("Wait"), "the options");
				Tap(run, GameScreen.ButtonLocalId.EffectOff);
				Tap(run, GameScreen.ButtonLocalId.Pause);
				Wait(run, () => Obj<objectBattleMenuSetUp>() == null && Obj<objectBattleMenu>().isStandby(), "the battle after the pause");
				Assert.False(Common.GlobalWork.GetBattleEffectFlag());
				object cockpit = Game.Utility.s_gameScreen.GetGameManager(GameManagerType.Cockpit);
				Wait(run, () => {
					if (!run.Screen<GameScreen>().IsBattleAuto()) Tap(run, GameScreen.ButtonLocalId.Auto);
					return ((System.Array)Get(cockpit, "m_damageEnemyBundles")).Cast<object>().Any(b => Get(b, "damgeObj") != null);
				}, "a bundled damage number");
				Assert.Empty(run.Exceptions);
			}
		}

		static string Step(GameRun run) => run.Screen<GameScreen>() is GameScreen game ? Get(Get(game, "m_gameProcessBase"), "m_step")?.ToString() : null;

		/// <summary>A finger held on member 1's card at the party's first turn: past the press time (0.3 s) the guide shows the
		/// member's skill name, level and description; the lift, where it landed, cancels: the guide closes and no attack starts.</summary>
		[Fact]
		public void HeldCardShowsTheMembersSkill()
		{
			using (GameRun run = new GameRun()) {
				QuestTests.ToBattle(run);
				Wait(run, () => Step(run) == "PlayerTurn", "the party's first turn");
				var member = ((GameCharaManager)run.Screen<GameScreen>().GetGameManager(GameManagerType.Chara)).GetCharaParam(Common.GlobalWork.PartySideType.Player, Common.GlobalWork.PartyCharaID.Member1);
				var skill = member.GetResponcePartyUnit().skill;
				Assert.True(run.Host.Hold("chara_0", 30));
				run.Host.Frames(15);
				string shown = Player.PlayerHost.Dump();
				Assert.Contains("dialog-skill_name = skill_name_" + skill.skill_id, shown);
				Assert.Contains("dialog-skill_lv = Lv:" + skill.lv, shown);
				Assert.Contains("dialog-skill_telop = skill_description_" + skill.skill_id, shown);
				run.Host.Frames(17);	// the lift, and the two frames the game takes to see it (as after a flick)
				Assert.DoesNotContain("dialog-skill_name", Player.PlayerHost.Dump());
				Assert.True(member.IsAttackPossible());	// no attack spent its turn
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>The app closed at the first quest battle's party turn and started again: the title's resume question
		/// (after Quests/restartQuest with the saved return key) answered with that dialog button until the condition holds.</summary>
		static void ResumeAnswered(GameRun run, int button, System.Func<bool> reached, string what)
		{
			QuestTests.ToBattle(run);
			Wait(run, () => Step(run) == "PlayerTurn", "the party's first turn (the battle saved)");
			run.Reboot();
			run.Until(() => run.Alive<screenTitle>(), 300, "the title after the reboot");
			Assert.False(run.Alive<GameScreen>());
			run.Until(() => {
				if (At<CommonDialog>("Wait", "phase_")) Assert.True(run.Host.ClickDialogButton(button));
				else if (run.Alive<screenTitle>()) run.Host.Click((int)eButtonUniqueId.Title, 5);	// ScreenTouch
				return reached();
			}, 3000, what);
			Assert.True(run.Called("Quests/restartQuest"));
		}

		/// <summary>The app closed during the quest battle: the next start's title finds the battle flag and the saved battle,
		/// asks Quests/restartQuest with the saved return key, and its restart button (the red one) brings the same quest's battle back
		/// to the party's turn without spending stamina again.</summary>
		[Fact]
		public void InterruptedQuestBattleIsRestartedFromTheTitle()
		{
			using (GameRun run = new GameRun()) {
				int stamina = run.Server.Api.Player.Stamina;
				ResumeAnswered(run, 1, () => run.Alive<GameScreen>(), "the battle screen again");
				Assert.Equal(QuestTests.FirstQuest, GameManager.GetDecideQuest().stageData.quest_id);
				Wait(run, () => Step(run) == "PlayerTurn", "the party's turn again");
				Assert.Single(run.Server.Requests, r => r == "Battles/useStamina");	// the resumed battle costs no stamina again
				Assert.Equal(stamina - 3, run.Server.Api.Player.Stamina);
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>The resume question's other answer (button 0, give up): the game sends nothing more for the battle, clears
		/// the saved battle flag and goes to my page's home; the quest stays uncleared and its stamina spent.</summary>
		[Fact]
		public void InterruptedQuestBattleGivenUpAtTheTitleGoesHome()
		{
			using (GameRun run = new GameRun()) {
				var player = run.Server.Api.Player;
				int stamina = player.Stamina;
				ResumeAnswered(run, 0, () => run.Alive<screenHome>(), "my page's home");
				Assert.False(run.Alive<GameScreen>());
				Assert.Equal(0, UnityEngine.PlayerPrefs.GetInt("BattleNowFlag", -1));
				Assert.DoesNotContain(run.Server.Requests.SkipWhile(r => r != "Quests/restartQuest").Skip(1), r => r.StartsWith("Battles/") || r.StartsWith("Quests/"));
				Assert.False(player.QuestClears.ContainsKey(QuestTests.FirstQuest));
				Assert.Equal(stamina - 3, player.Stamina);
				Assert.Empty(run.Exceptions);
			}
		}
	}
}
