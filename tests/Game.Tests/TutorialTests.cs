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

		/// <summary>Taps what the first play shows: the title, the battle's auto and screen, the tutorial overlay's own buttons
		/// (eButtonUniqueId.Tutorial: local 5 the gacha top's rare draw, 1 the whole screen, which closes the drawn unit's info
		/// and ends the formation) and the closing dialog's OK.</summary>
		static void Play(GameRun run, System.Func<bool> reached, string what) => run.Until(() => {
			if (reached()) return true;
			if (run.Alive<screenTitle>()) run.Host.Click((int)eButtonUniqueId.Title, 5);	// ScreenTouch
			else if (run.Screen<GameScreen>() is GameScreen game) {
				if (!game.IsBattleAuto()) run.Host.Click((int)eButtonUniqueId.Battle, (int)GameScreen.ButtonLocalId.Auto);
				run.Host.Click((int)eButtonUniqueId.Battle, (int)GameScreen.ButtonLocalId.Screen_Touch);
			}
			else if (At<objectGachaTop>("RunWait", "m_Phase")) run.Host.Click((int)eButtonUniqueId.Tutorial, 5);
			else if (run.Alive<screenInfoCharacter>() || At<objectUnitPartyEdit>("RunWait", "m_Phase")) run.Host.Click((int)eButtonUniqueId.Tutorial, 1);
			else if (At<CommonDialog>("Wait", "phase_")) run.ClickDialogButton(0);
			return false;
		}, 6000, what);

		/// <summary>The whole first play by taps: tutorial_001, the tutorial battle (won on auto, no stamina spent), the gacha top's
		/// free rare draw (Gachaes/tutorialGacha), the formation (Units/setPartyForm), tutorial_004, the practical battle,
		/// tutorial_005 and its dialog, which returns to the title; the title then leads to my page's home.</summary>
		[Fact]
		public void FirstPlayIsPlayedToTheEndAndReachesHome()
		{
			using (GameRun run = new GameRun(server => server.Api.Player.TutorialFlags = new Dictionary<uint, long>())) {
				var player = run.Server.Api.Player;
				int stamina = player.Stamina;
				Play(run, () => At<objectGachaTop>("RunWait", "m_Phase"), "the gacha top after the tutorial battle");
				Assert.Equal(1, player.QuestClears[QuestTests.FirstQuest]);
				Assert.Equal(0b110L, player.TutorialFlags[0]);	// the opening event, the battle
				int units = player.Units.Count;
				Play(run, () => At<objectUnitPartyEdit>("RunWait", "m_Phase"), "the formation after the gacha");
				Assert.True(player.TutorialGachaDone);
				Assert.Equal(units + 1, player.Units.Count);
				Assert.Equal(3, player.Units.Last().rarity);	// the tutorial draw's unit
				Play(run, () => GameManager.isFirstPlayClear() && run.Alive<screenHome>(), "the home after the first play");
				Assert.True(run.Called("Units/setPartyForm"));
				Assert.Equal(0b11111110L, player.TutorialFlags[0]);	// flags 1 to 7: the first play is clear on the server
				Assert.Equal(stamina, player.Stamina);
				Assert.False(run.Called("Battles/useStamina"));
				Assert.Empty(run.Exceptions);
			}
		}
	}
}
