using System.Collections.Generic;
using Xunit;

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
	}
}
