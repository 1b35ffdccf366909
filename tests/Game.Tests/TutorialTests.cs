using System.Collections.Generic;
using System.Linq;
using Xunit;
using static Game.Tests.MenuTests;

namespace Game.Tests
{
	/// <summary>The tutorial and first play: a player with no tutorial flags.</summary>
	public class TutorialTests
	{
		/// <summary>Title → tutorial overlay and my page (StartWait) → first play → the opening event "tutorial_001", whose
		/// end sets tutorial flag 1 on the server (then the tutorial battle, another job, is decided).</summary>
		[Fact]
		public void FirstPlayRunsTheOpeningEventAndSetsTheFlag()
		{
			using (GameRun run = new GameRun(server => server.Api.Player.TutorialFlags = new Dictionary<uint, long>())) {
				run.Until(() => run.Alive<screenTitle>(), 300, "the title screen");
				run.Until(() => {
					if (run.Alive<screenTitle>()) run.Host.Click((int)eButtonUniqueId.Title, 5);	// ScreenTouch
					return run.Alive<screenEvent>();
				}, 6000, "the opening event");
				Assert.True(run.Alive<screenTutorial>() && run.Alive<screenStartWait>() && run.Alive<screenFirstPlay>());
				Assert.False(run.Alive<screenHome>());
				run.Until(() => Player.PlayerHost.Dump().Contains("Welcome. This is where the journey starts."), 300, "the event's first line");
				run.Until(() => !run.Alive<screenEvent>(), 300, "the event's end");
				run.Until(() => run.Server.Api.Player.TutorialFlags.TryGetValue(0, out long flags) && flags == 1L << 1, 300, "tutorial flag 1 on the server");
				Assert.True(GameManager.getTutorialFlag(GameManager.eTutorialFlag.eTutorialFlag_FirstPlayStart));
				Assert.False(GameManager.isFirstPlayClear());
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>Taps what the first play shows: the title, the battle's screen, the tutorial overlay's own buttons
		/// (eButtonUniqueId.Tutorial: local 5 the gacha top's rare draw, 1 the whole screen, which closes the drawn unit's info,
		/// ends the formation and moves a battle tutorial's message on, 2 and 3 the battle tutorial's characters 1 and 5) and
		/// the closing dialog's OK. A battle tutorial's step that waits on the battle is played on auto (cockpit touches are
		/// not a click), turned off again by the back key for the overlay's taps. Each battle's tutorial category and step is
		/// added to <paramref name="seen"/>.</summary>
		static void Play(GameRun run, System.Func<bool> reached, string what, HashSet<string> seen = null) => run.Until(() => {
			if (reached()) return true;
			if (run.Alive<screenTitle>()) run.Host.Click((int)eButtonUniqueId.Title, 5);	// ScreenTouch
			else if (run.Screen<GameScreen>() is GameScreen game) {
				screenTutorial tutorial = GameManager.getScreenTutorial();
				var function = (screenTutorial.eFunction)(int)Get(tutorial, "function_");
				int local = function == screenTutorial.eFunction.TouchChara1 ? 2 : function == screenTutorial.eFunction.TouchChara5 ? 3
					: function == screenTutorial.eFunction.TouchScreen || function == screenTutorial.eFunction.TouchScreenAndResume ? 1 : 0;
				bool none = tutorial.GetCategory() == screenTutorial.eCategory.None;
				seen?.Add(tutorial.GetCategory() + " " + tutorial.GetStep());
				if (none || tutorial.GetStep() == 0) {
					if (none && !game.IsBattleAuto()) run.Host.Click((int)eButtonUniqueId.Battle, (int)GameScreen.ButtonLocalId.Auto);
					run.Host.Click((int)eButtonUniqueId.Battle, (int)GameScreen.ButtonLocalId.Screen_Touch);
				}
				else if (local == 0) { if (!game.IsBattleAuto()) run.Host.Click((int)eButtonUniqueId.Battle, (int)GameScreen.ButtonLocalId.Auto); }
				else {
					if (game.IsBattleAuto()) run.Host.Click((int)eButtonUniqueId.System, (int)eButtonSystemLocalId.Back);
					run.Host.Click((int)eButtonUniqueId.Tutorial, local);
				}
			}
			else if (At<objectGachaTop>("RunWait", "m_Phase")) run.Host.Click((int)eButtonUniqueId.Tutorial, 5);
			else if (run.Alive<screenInfoCharacter>() || At<objectUnitPartyEdit>("RunWait", "m_Phase")) run.Host.Click((int)eButtonUniqueId.Tutorial, 1);
			else if (At<CommonDialog>("Wait", "phase_")) Assert.True(run.Host.ClickDialogButton(0));
			return false;
		}, 6000, what);

		/// <summary>The whole first play by taps: tutorial_001, the tutorial battle (no stamina spent) with the battle basics
		/// tutorial's steps 1 to 16 (tutorial_002_data), the gacha top's free rare draw (Gachaes/tutorialGacha), the formation
		/// (Units/setPartyForm), tutorial_004, the practical battle with its tutorial's steps 1 to 19 (tutorial_006_data),
		/// tutorial_005 and its dialog, which returns to the title; the title then leads to my page's home.</summary>
		[Fact]
		public void FirstPlayIsPlayedToTheEndAndReachesHome()
		{
			using (GameRun run = new GameRun(server => server.Api.Player.TutorialFlags = new Dictionary<uint, long>())) {
				var player = run.Server.Api.Player;
				int stamina = player.Stamina;
				var seen = new HashSet<string>();
				Play(run, () => At<objectGachaTop>("RunWait", "m_Phase"), "the gacha top after the tutorial battle", seen);
				Assert.All(Enumerable.Range(1, 16), step => Assert.Contains("BattleBasic " + step, seen));
				Assert.Contains("None 17", seen);	// past its last step: the tutorial ended in the battle
				Assert.Equal(1, player.QuestClears[QuestTests.FirstQuest]);
				Assert.Equal(0b110L, player.TutorialFlags[0]);	// the opening event, the battle
				int units = player.Units.Count;
				Play(run, () => At<objectUnitPartyEdit>("RunWait", "m_Phase"), "the formation after the gacha");
				Assert.True(player.TutorialGachaDone);
				Assert.Equal(units + 1, player.Units.Count);
				Assert.Equal(3, player.Units.Last().rarity);	// the tutorial draw's unit
				Play(run, () => GameManager.isFirstPlayClear() && run.Alive<screenHome>(), "the home after the first play", seen);
				Assert.All(Enumerable.Range(1, 19), step => Assert.Contains("BattlePractical " + step, seen));
				Assert.Contains("None 20", seen);
				Assert.True(run.Called("Units/setPartyForm"));
				Assert.Equal(0b11111110L, player.TutorialFlags[0]);	// flags 1 to 7: the first play is clear on the server
				Assert.Equal((player.LevelUpExp - player.Exp).ToString(), UnitTests.Label("exp-counter_num"));	// the exp still needed, after the two battles' exp
				Assert.Equal(stamina, player.Stamina);
				Assert.False(run.Called("Battles/useStamina"));
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>After the first play, at the reserve's level (the home starts the reserve explanation and turns it into the
		/// home's): home shows its first explanation (tutorial_008_data), taps on the overlay (eButtonUniqueId.Tutorial, 1)
		/// run its steps and its end sets flag 8 on the server; then the pub, past check_pub, shows its first (tutorial_011_data)
		/// the same way (flag 11), and its craftsman opens as usual.</summary>
		[Fact]
		public void HomeAndPubExplainThemselvesOnTheFirstVisit()
		{
			using (GameRun run = new GameRun(server => { server.Api.Player.TutorialFlags = new Dictionary<uint, long> { { 0, 0xFEL } }; server.Api.Player.Lv = 5; })) {
				StartTests.ToHome(run);
				Explain(run, screenTutorial.eCategory.Home1, 8, () => {});
				Explain(run, screenTutorial.eCategory.Pub1, 11, () => { if (!run.Alive<screenPub>()) run.Host.Click((int)eButtonUniqueId.MyPage, 3); });	// footer: pub
				run.Until(() => { run.Host.Click((int)eButtonUniqueId.Pub, 4); return Obj<objectPubCraftman>() != null; }, 600, "the craftsman");	// objectPubTop: Craftman
				Assert.Equal(0xFEL | 1L << 8 | 1L << 11, run.Server.Api.Player.TutorialFlags[0]);
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>The overlay's message plate shows each step's text (TUTORIAL_008_TEXT's row for the step's data id, loaded
		/// with the data tables): home's first explanation at its first step, then at its second after a tap.</summary>
		[Fact]
		public void TutorialPlateShowsItsStepsText()
		{
			using (GameRun run = new GameRun(server => { server.Api.Player.TutorialFlags = new Dictionary<uint, long> { { 0, 0xFEL } }; server.Api.Player.Lv = 5; })) {
				StartTests.ToHome(run);
				screenTutorial tutorial = run.Screen<screenTutorial>();
				run.Until(() => tutorial.GetCategory() == screenTutorial.eCategory.Home1 && tutorial.GetStep() == 1, 1200, "home's explanation");
				Assert.Contains("tutorial_plate_text = tutorial_008_text_1", Player.PlayerHost.Dump());
				run.Host.Click((int)eButtonUniqueId.Tutorial, 1);
				run.Until(() => Player.PlayerHost.Dump().Contains("tutorial_plate_text = tutorial_008_text_2"), 30, "the second step's text");
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>Goes on (go) until the explanation shows at its first step, taps through its two steps, waits for its flag on the server.</summary>
		static void Explain(GameRun run, screenTutorial.eCategory category, int flag, System.Action go)
		{
			screenTutorial tutorial = run.Screen<screenTutorial>();
			run.Until(() => { go(); return tutorial.GetCategory() == category && tutorial.GetStep() == 1; }, 1200, category + " shown");
			run.Host.Click((int)eButtonUniqueId.Tutorial, 1);
			run.Until(() => tutorial.GetStep() == 2, 30, category + "'s second step");
			run.Host.Click((int)eButtonUniqueId.Tutorial, 1);
			run.Until(() => !tutorial.IsTutorial() && (run.Server.Api.Player.TutorialFlags[0] & 1L << flag) != 0, 300, category + "'s flag on the server");
			Assert.True(GameManager.getTutorialFlag((GameManager.eTutorialFlag)flag));
		}
	}
}
