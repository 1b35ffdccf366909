using System.Collections.Generic;
using Xunit;
using static Game.Tests.MenuTests;

namespace Game.Tests
{
	/// <summary>Quest select: from home to the main story's first quest, its supporter and the confirm; the battle starts.</summary>
	public class QuestTests
	{
		internal const ulong FirstQuest = 720575940396056577;	// main story 1, quest 1 (10<<56 | 1<<24 | 1)
		const int Adventure = 6;	// objectHome's quest button
		// eButtonUniqueId.Quest local ids: objectQuestSelect's panel, objectQuestMain's story, objectQuestMission's quest,
		// objectQuestSupporter's row, objectQuestConfirm's start
		const int Panel = 47, Story = 4, Quest = 12, Supporter = 18, QuestStart = 24;

		/// <summary>Debugging aid (RaidTests uses it): each screen and its objects, with their step and category fields.</summary>
		internal static string States()
		{
			var all = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static;
			var sb = new System.Text.StringBuilder();
			void Line(object o, string indent)
			{
				sb.Append(indent).Append(o.GetType().Name);
				for (System.Type t = o.GetType(); t != null; t = t.BaseType)
					foreach (var f in t.GetFields(all & ~System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.DeclaredOnly))
						if (f.FieldType.IsEnum && (f.Name.ToLower().Contains("step") || f.Name.ToLower().Contains("categ"))) sb.Append(' ').Append(f.Name).Append('=').Append(f.GetValue(o));
				sb.Append('\n');
			}
			foreach (object sp in (System.Collections.IEnumerable)typeof(SystemManager).GetField("listScreenListParam_", all).GetValue(null)) {
				object s = sp.GetType().GetField("pScreen_", all).GetValue(sp);
				Line(s, "");
				if (typeof(BaseScreen).GetField("listObjectParam_", all).GetValue(s) is System.Collections.IEnumerable objs)
					foreach (object op in objs) if (op.GetType().GetField("pObj_", all).GetValue(op) is object o) Line(o, "   ");
			}
			return sb.ToString();
		}

		static void Tap(GameRun run, int local) => run.Host.Click((int)eButtonUniqueId.Quest, local);

		/// <summary>Home → the quest screen → the main story → its first quest (the list's first rows).</summary>
		static void ToFirstQuest(GameRun run)
		{
			FromHome(run, Adventure, () => At<objectQuestSelect>("Wait", "mStep"), "the quest select");
			Tap(run, Panel);
			Wait(run, () => At<objectQuestMain>("Wait"), "the main story list");
			Tap(run, Story);
			Wait(run, () => At<objectQuestMission>("Wait"), "the story's quests");
			Tap(run, Quest);
		}

		/// <summary>The first quest with the first supporter, started from the confirm: the battle screen stands.</summary>
		internal static void ToBattle(GameRun run)
		{
			ToFirstQuest(run);
			ToBattleFromSupporters(run);
		}

		/// <summary>From a quest tapped in its list: the first supporter, then the confirm's start; the battle screen stands.</summary>
		static void ToBattleFromSupporters(GameRun run)
		{
			Wait(run, () => At<objectQuestSupporter>("Wait"), "the supporter list");
			Tap(run, Supporter);
			Wait(run, () => At<objectQuestConfirm>("Run", "m_Phase"), "the quest confirm");
			Tap(run, QuestStart);
			Wait(run, () => run.Alive<GameScreen>(), "the battle screen");
		}

		[Fact]
		public void FirstMainQuestIsDecidedAndTheBattleStarts()
		{
			using (GameRun run = new GameRun()) {
				ToBattle(run);
				var battle = run.Server.Api.Player.Battle;
				Assert.True(run.Called("Quests/decideQuest"));
				Assert.Equal(FirstQuest, battle.QuestId);
				Assert.NotEqual(0UL, battle.Opponent);	// the supporter's player
				Assert.Equal(FirstQuest, GameManager.GetDecideQuest().stageData.quest_id);
				Assert.Equal(Game.Utility.PlayMode.Normal, Game.Utility.s_gamePlayMode);
				Wait(run, () => !run.Alive<screenMyPage>(), "my page's end");
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>The confirm's next-deck arrow picks deck 1; Back returns to the supporter list and sends nothing; leaving the quest
		/// screen (the footer's home) saves the changed loadout (Quests/setPlayerBattleData), the server keeping deck 1.</summary>
		[Fact]
		public void DeckChangedOnTheConfirmIsSavedWhenTheQuestScreenCloses()
		{
			const int ConfirmBack = (int)objectQuestConfirm.eButtonLocalId.Back, NextDeck = (int)objectQuestConfirm.eButtonLocalId.ArrowRight;
			using (GameRun run = new GameRun()) {
				ToFirstQuest(run);
				Wait(run, () => At<objectQuestSupporter>("Wait"), "the supporter list");
				Tap(run, Supporter);
				Wait(run, () => At<objectQuestConfirm>("Run", "m_Phase"), "the quest confirm");
				Tap(run, NextDeck);
				Wait(run, () => (Get(Obj<objectQuestConfirm>(), "playerDataCache_") as INetReqMypages_getSyncMypageData.SPlayerData)?.deck_no == 1, "the next deck");
				Tap(run, ConfirmBack);
				Wait(run, () => At<objectQuestSupporter>("Wait"), "the supporter list again");
				Assert.False(run.Called("Quests/setPlayerBattleData"));
				run.Host.Click((int)eButtonUniqueId.MyPage, 1);
				Wait(run, () => run.Called("Quests/setPlayerBattleData") && At<objectHome>("Wait"), "home, the loadout saved");
				Assert.Equal(1, run.Server.Api.Player.DeckNo);
				Assert.False(run.Called("Quests/decideQuest"));
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>The quest select's event tab: the key-locked event story, tapped, asks to use a key; yes sends Quests/useKey,
		/// the server spends the key and opens the story, and the story's quests follow on the next tap.</summary>
		[Fact]
		public void EventStoryIsOpenedWithAKey()
		{
			const int EventTab = 51, EventStory = 43;	// objectQuestSelect's event button, objectQuestEvent's story
			using (GameRun run = new GameRun()) {
				var player = run.Server.Api.Player;
				ulong story = GameServer.GameApi.QuestId(3, 1, 0);
				FromHome(run, Adventure, () => At<objectQuestSelect>("Wait", "mStep"), "the quest select");
				Tap(run, EventTab);
				Wait(run, () => At<objectQuestEvent>("Wait"), "the event quests");
				run.Host.Click((int)eButtonUniqueId.Quest, EventStory, 0);
				Wait(run, () => At<CommonDialog>("Wait", "phase_"), "the key question");
				Assert.False(run.Called("Quests/useKey"));
				Assert.True(run.Host.ClickDialogButton(1));
				Wait(run, () => run.Called("Quests/useKey") && At<objectQuestEvent>("Wait"), "the key used");
				Assert.Equal(0, player.Keys[1]);
				Assert.True(player.OpenStories.ContainsKey(story));
				run.Host.Click((int)eButtonUniqueId.Quest, EventStory, 0);
				Wait(run, () => At<objectQuestLimitedMission>("Select", "m_Step"), "the event story's quests");
				Assert.Equal(0, player.Keys[1]);
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>The quest select's side story tab (its third panel): the side story list, its story's quest list (objectQuestMission
		/// in side form) whose flagged prologue (event type 8, number 1) runs first and ends on the server, each row with its battle count, then its first quest,
		/// decided with its own id; the battle starts.</summary>
		[Fact]
		public void SideStoryPrologueRunsAndItsQuestIsDecided()
		{
			const int SideStory = 50, Prologue = 8 * 1000 + 1;	// objectQuestSide's story; another_story_001's flag
			ulong quest = GameServer.GameApi.QuestId(2, 1, 1);
			using (GameRun run = new GameRun(server => server.Api.Player.EventFlags[Prologue] = 1)) {
				FromHome(run, Adventure, () => At<objectQuestSelect>("Wait", "mStep"), "the quest select");
				run.Host.Click((int)eButtonUniqueId.Quest, Panel, 2);
				Wait(run, () => At<objectQuestSide>("Wait"), "the side story list");
				Assert.Contains("Side story", Player.PlayerHost.Dump());
				run.Host.Click((int)eButtonUniqueId.Quest, SideStory, 0);
				Wait(run, () => At<objectQuestMission>("Wait") && run.Server.Api.Player.EventFlags.GetValueOrDefault(Prologue) == 2, "the prologue's end on the server (screenEvent)");
				Assert.Contains("battle-rd_cpm = 2", Player.PlayerHost.Dump());	// the quest's battles (waves)
				Tap(run, Quest);
				ToBattleFromSupporters(run);
				Assert.Equal(quest, run.Server.Api.Player.Battle.QuestId);
				Assert.Equal(quest, GameManager.GetDecideQuest().stageData.quest_id);
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>An event story a key has opened: the first quest of its limited mission list is decided with its own id; the battle starts,
		/// is won, and the result's point page shows the points the clear earned.</summary>
		[Fact]
		public void EventStoryQuestIsDecidedFromTheLimitedMissionList()
		{
			const int EventTab = 51, EventStory = 43, LimitedQuest = 39;	// objectQuestSelect's event button, objectQuestEvent's story, objectQuestLimitedMission's quest
			ulong story = GameServer.GameApi.QuestId(3, 1, 0);
			using (GameRun run = new GameRun(server => server.Api.Player.OpenStories[story] = System.DateTime.UtcNow.AddHours(1))) {
				FromHome(run, Adventure, () => At<objectQuestSelect>("Wait", "mStep"), "the quest select");
				Tap(run, EventTab);
				Wait(run, () => At<objectQuestEvent>("Wait"), "the event quests");
				run.Host.Click((int)eButtonUniqueId.Quest, EventStory, 0);
				Wait(run, () => At<objectQuestLimitedMission>("Select", "m_Step"), "the event story's quests");
				run.Host.Click((int)eButtonUniqueId.Quest, LimitedQuest, 0);
				ToBattleFromSupporters(run);
				Assert.Equal(story + 1, run.Server.Api.Player.Battle.QuestId);
				Assert.Equal(story + 1, GameManager.GetDecideQuest().stageData.quest_id);
				Assert.Equal(1, run.Server.Api.Player.Keys[1]);	// no key spent
				BattleTests.WinOnAuto(run);
				Wait(run, () => {	// the result's point page (the story's eventId): the points won and held counted up
					if (Obj<objectResultPoint>() == null) run.Host.Click((int)eButtonUniqueId.Result, 3);	// the result pages' next
					return At<objectResultPoint>("Wait");
				}, "the result's point page");
				Assert.Contains("result_get_count_text = 15", Player.PlayerHost.Dump());
				Assert.Contains("result_now_count_text = 15", Player.PlayerHost.Dump());
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>A quest costing more stamina than the player holds (3 against 1): the stamina dialog opens, nothing is decided.</summary>
		[Fact]
		public void QuestBeyondTheStaminaHeldOpensTheStaminaDialog()
		{
			using (GameRun run = new GameRun(server => server.Api.Player.Stamina = 1)) {
				ToFirstQuest(run);
				Wait(run, () => Obj<objectStaminaDialog>() != null && Player.PlayerHost.Dump().Contains("STAMINA_SHORTAGE_TEXT"), "the stamina dialog");
				run.Host.Frames(60);
				Assert.False(run.Called("Quests/decideQuest"));
				Assert.Null(Obj<objectQuestSupporter>());
				Assert.Equal(1, run.Server.Api.Player.Stamina);
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>More units than the box holds (3 in 2): the home's quest button opens the unit space dialog instead of the
		/// quest select; extending the box there (one stone, +1: the shop item's amount) lets the same button go on to the quest select.</summary>
		[Fact]
		public void QuestWithTheUnitBoxOverOpensTheUnitSpaceDialog()
		{
			using (GameRun run = new GameRun(server => server.Api.Player.UnitMax = 2)) {
				FromHome(run, Adventure, () => Obj<objectUnitSpaceDialog>() != null, "the unit space dialog");
				Wait(run, () => Player.PlayerHost.Dump().Contains("UNIT_SPACE_OVER_TEXT"), "the box-over text");
				run.Host.Frames(60);
				Assert.Null(Obj<objectQuestSelect>());
				UnitTests.TapDialog(run, 1, "the extension offer");
				UnitTests.TapDialog(run, 1, "the extension confirm");
				UnitTests.TapDialog(run, 0, "the extension done");
				Assert.Equal(3, run.Server.Api.Player.UnitMax);
				Assert.Equal(49, run.Server.Api.Player.Stone);
				HomeTap(run, Adventure, () => At<objectQuestSelect>("Wait", "mStep"), "the quest select");
				Assert.Empty(run.Exceptions);
			}
		}
	}
}
