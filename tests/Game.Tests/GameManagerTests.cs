using System.Collections.Generic;
using System.Linq;
using Common;
using GameServer;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>GameManager's shared rules: the tutorial flags, the return to the title, the fades, the master lookups.</summary>
	public class GameManagerTests
	{
		/// <summary>A player who has played the first play (flags 1 to 7, word 0 of Tutorials/getFlag) but not the rest:
		/// the title goes on to my page (not the first play) with the tutorial screen beside it; flags set later add up.</summary>
		[Fact]
		public void TutorialFlagsFromTheServerChooseTheRoute()
		{
			using (GameRun run = new GameRun(server => server.Api.Player.TutorialFlags = new Dictionary<uint, long> { { 0, 0xFEL } })) {
				StartTests.ToHome(run);
				Assert.True(run.Alive<screenTutorial>());
				Assert.False(run.Alive<screenFirstPlay>());
				Assert.True(GameManager.getTutorialFlag(GameManager.eTutorialFlag.eTutorialFlag_FirstPlayStart));
				Assert.True(GameManager.isFirstPlayClear());
				Assert.False(GameManager.getTutorialFlag(GameManager.eTutorialFlag.eTutorialFlag_FirstPlayEnd));
				Assert.False(GameManager.isTutorialClear());
				for (var flag = GameManager.eTutorialFlag.eTutorialFlag_FirstPlayEnd; flag <= GameManager.eTutorialFlag.eTutorialFlag_Cook; flag++)
					GameManager.setTutorialFlag(flag);
				Assert.True(GameManager.isTutorialClear());
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>An error on the home's own request (Homes/getHomeData, before the home is ready) returns to the title
		/// (setReturnTitleOn): my page and its home screen close at once, none left behind; a new login reaches one home.</summary>
		[Fact]
		public void AnErrorOnTheHomeDataReturnsToTheTitleLeavingNoHome()
		{
			bool fail = true;
			using (GameRun run = new GameRun(server => {
				GameApi plain = new GameApi { Player = server.Api.Player };
				server.Api.On("Homes/getHomeData", req => fail ? ApiReply.Error(NETWORK_RESPONSE_ID.SRC_ERROR_APP_INTERNAL) : (object)plain.Call("Homes/getHomeData", req?.ToJson()).Body);
			})) {
				StartTests.ToHome(run);
				run.Until(() => PlayerHost.Dump().Contains("NET_ERROR_APP_INTERNAL"), 900, "the error dialog");
				Assert.True(run.Host.ClickDialogButton(0));
				run.Until(() => run.Alive<screenTitle>() && !run.Alive<screenMyPage>() && !run.Alive<screenHome>(), 900, "the return to the title");
				run.Until(() => !GameManager.getReturnTitle(), 300, "the title taking the request");
				Assert.True(GameManager.getReturnTitleSkipEndFlag());

				fail = false;
				StartTests.ToHome(run);
				run.Until(() => MenuTests.Obj<objectHome>() != null, 900, "the home");
				run.Host.Frames(60);
				Assert.Single(Enumerable.Range(0, SystemManager.getScreenCount()).Where(i => SystemManager.getScreenName(i) == "MyPageHome"));
				Assert.False(GameManager.getReturnTitleSkipEndFlag());
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>The resident screen's curtains: a fade out covers the screen over its time (0.5 s by default), a second
		/// request while covered ends at once, a fade in clears it over the time asked, and a fade in asked during a fade
		/// out wins; the half curtain goes to half and leaves the normal one alone.</summary>
		[Fact]
		public void FadesRunOverFramesAsTheResidentScreenDrawsThem()
		{
			using (GameRun run = new GameRun()) {
				run.Until(() => run.Alive<screenTitle>() && GameManager.isFadeInEnd(), 600, "the title faded in");
				UISprite normal = Sprite("UI_fade_normal"), half = Sprite("UI_fade_half");

				GameManager.requestFadeOut();
				Assert.False(GameManager.isFadeOutEnd() || GameManager.isFadeInEnd());
				Assert.InRange(Frames(run, GameManager.isFadeOutEnd), 15, 17);
				Assert.Equal(1f, normal.color.a, 3);
				GameManager.requestFadeOut();
				Assert.True(GameManager.isFadeOutEnd());

				GameManager.requestFadeIn(1f);
				Assert.InRange(Frames(run, GameManager.isFadeInEnd), 30, 32);
				Assert.Equal(0f, normal.color.a, 3);

				GameManager.requestFadeOut();
				run.Host.Frames(5);
				GameManager.requestFadeIn();
				Frames(run, () => !GameManager.isFadeBusy());
				Assert.True(GameManager.isFadeInEnd());
				Assert.Equal(0f, normal.color.a, 3);

				GameManager.requestFadeOut(eFadeList.Half);
				Frames(run, () => GameManager.isFadeOutEnd(eFadeList.Half));
				Assert.Equal(0.5f, half.color.a, 3);
				Assert.True(GameManager.isFadeInEnd(eFadeList.Normal));
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>Frames until the condition holds (at most 120), and how many it took.</summary>
		static int Frames(GameRun run, System.Func<bool> condition)
		{
			int n = 0;
			for (; n < 120 && !condition(); n++) run.Host.Frames(1);
			Assert.True(condition());
			return n;
		}

		static UISprite Sprite(string name)
		{
			var stack = new Stack<Transform>(PlayerLoop.GetRootObjects().Select(g => g.transform));
			while (stack.Count > 0) {
				Transform t = stack.Pop();
				if (t.name == name && t.gameObject.GetComponent<UISprite>() != null) return t.gameObject.GetComponent<UISprite>();
				for (int i = 0; i < t.childCount; i++) stack.Push(t.GetChild(i));
			}
			Assert.Fail("no sprite " + name);
			return null;
		}

		/// <summary>The master lookups on the tables the start loads (data/Resources): units by id, their model, size and
		/// level-up experience, and the names of unique ids (a unit with its level, money, a story and a quest).</summary>
		[Fact]
		public void MasterLookupsReadTheLoadedTables()
		{
			using (GameRun run = new GameRun()) {
				StartTests.ToHome(run);
				MessageData.UnitMaster unit = GameManager.getUnitMaster(1UL);
				Assert.Equal("Unit 1", unit.name);
				Assert.Null(GameManager.getUnitMaster(9999UL));
				Assert.Equal(string.Empty, GameManager.getUnitMasterName(9999UL));
				Assert.NotNull(GameManager.getUnitModelDataMaster(1UL));
				Assert.Equal(100, GameManager.getLvUpExp(1, 1, 30));
				Assert.Equal(300, GameManager.getLvUpExp(1, 3, 30));
				Assert.Equal(0, GameManager.getLvUpExp(1, 30, 30));

				Assert.Equal("Unit 4 LV 5", GameManager.getUniqueIdToName(GlobalWork.GetUniqueId(GlobalWork.MasterTblUniqueID.Unit, 4), 5));
				Assert.Equal(SystemManager.getMessageManager().getMessage(EResourceMessage.SYSTEM, (int)systemMessage.ELabels.MONEY),
					GameManager.getUniqueIdToName(GlobalWork.GetUniqueId(GlobalWork.MasterTblUniqueID.Money, 0)));
				Assert.Equal("Story 1", GameManager.getUniqueIdToName(720575940396056576UL));
				Assert.Equal("Quest 1", GameManager.getUniqueIdToName(720575940396056577UL));
				Assert.Equal("Quest 1 of story 1.", GameManager.getUniqueIdToDescription(720575940396056577UL));
				Assert.Empty(run.Exceptions);
			}
		}
	}
}
