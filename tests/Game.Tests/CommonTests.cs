using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Common;
using GameServer;
using LitJson;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The shared layer: the network text helpers, the saved options, the countdown timers and the icon lists.</summary>
	public class CommonTests
	{
		/// <summary>NetworkManager.POST's form reaches the server readable (non-ASCII text, form and Base64 specials), and
		/// ParseResponseData reads the server's answer back: status and body, and an error status with its description.</summary>
		[Fact]
		public void RequestAndAnswerRoundTripThroughTheRc4Text()
		{
			using (GameServerHost server = new GameServerHost().Start(0)) {
				PlayerLoop.gameServer = server.BaseUrl;
				GameProtocol.EnsureKey();	// the key NetworkManager.Awake sets
				JsonData seen = null;
				server.Api.On("Tests/echo", req => { seen = req; return ApiReply.Ok("{\"text\":\"答え +/=&\"}"); });
				server.Api.On("Tests/fail", req => ApiReply.Error(NETWORK_RESPONSE_ID.SRC_ERROR_APP_INTERNAL, "broken"));

				ResponseHeader header; string body;
				Assert.True(NetworkManager.ParseResponseData(Post("Tests/echo", "{\"sessionId\":\"a+b/c=&d?\",\"name\":\"名前 ü\"}"), out header, out body));
				Assert.Equal("a+b/c=&d?", (string)seen["sessionId"]);
				Assert.Equal("名前 ü", (string)seen["name"]);
				Assert.Equal(NETWORK_RESPONSE_ID.RESPONSE_OK, header.status);
				Assert.Equal("{\"text\":\"答え +/=&\"}", body);

				Assert.True(NetworkManager.ParseResponseData(Post("Tests/fail", "{}"), out header, out body));
				Assert.Equal(NETWORK_RESPONSE_ID.SRC_ERROR_APP_INTERNAL, header.status);
				Assert.Equal("broken", header.description);
			}
		}

		static WWW Post(string action, string json)
		{
			WWW www = NetworkManager.POST("http://game-server.example/Server/v13010/" + action, json, true);
			Stopwatch clock = Stopwatch.StartNew();
			while (!www.isDone && clock.Elapsed.TotalSeconds < 10) System.Threading.Thread.Sleep(1);
			Assert.Null(www.error);
			return www;
		}

		/// <summary>Options set as the options screen sets them and saved as it saves them on closing are read back by
		/// RootMain's start on the next boot: the values, the sound's master volumes, the low LOD for edges off.</summary>
		[Fact]
		public void OptionsSavedAreReadBackByTheNextStart()
		{
			using (GameRun run = new GameRun()) {
				run.Until(() => run.Alive<screenTitle>(), 300, "the title screen");
				GlobalWork.SetBgmVoluePercent(40);
				GlobalWork.SetSeVoluePercent(25);
				GlobalWork.SetVoiceVoluePercent(0);
				GlobalWork.ResetBattleEdgeFlag();
				GlobalWork.ResetBattleDropFlag();
				GlobalWork.SetFpsType(2);
				GlobalSave.SaveOptionState();

				run.Reboot();
				run.Until(() => run.Alive<screenTitle>(), 300, "the title after the reboot");
				Assert.Equal(new[] { 40, 25, 0 }, new[] { GlobalWork.GetBgmVoluePercent(), GlobalWork.GetSeVoluePercent(), GlobalWork.GetVoiceVoluePercent() });
				Assert.False(GlobalWork.GetBattleEdgeFlag() || GlobalWork.GetBattleDropFlag() || GlobalWork.GetFpsTypeFlag());
				Assert.True(GlobalWork.GetBattleEffectFlag() && GlobalWork.GetBattleCombinationEffectFlag());
				SoundManager sound = SystemManager.getSoundManager();
				Assert.Equal(0.40f, sound.GetMasterVoluneBgm(), 3);
				Assert.Equal(0.25f, sound.GetMasterVoluneSe(), 3);
				Assert.Equal(0f, sound.GetMasterVolumeVoice(), 3);
				Assert.Equal(250, Shader.globalMaximumLOD);
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>The input's direction bits: the stick pushed right, then a finger moved right, press RIGHT and not LEFT.</summary>
		[Fact]
		public void RightOnTheStickOrTheScreenPressesRight()
		{
			using (GameRun run = new GameRun()) {
				run.Until(() => run.Alive<screenTitle>(), 300, "the title screen");
				InputManager input = SystemManager.getInputManager();
				PlayerLoop.SetAxis("Horizontal", 1f);
				run.Host.Frames(1);
				Assert.True(input.isPress(InputManager.eInputCode.RIGHT) && !input.isPress(InputManager.eInputCode.LEFT));
				PlayerLoop.SetAxis("Horizontal", 0f);
				PlayerLoop.TouchDown(100f, 300f);
				PlayerLoop.TouchMove(160f, 300f);
				run.Host.Frames(2);
				Assert.True(input.isPress(InputManager.eInputCode.RIGHT) && !input.isPress(InputManager.eInputCode.LEFT));
			}
		}

		/// <summary>The countdowns the arena and event timers read: seconds left from the moment the data came, zero and
		/// ended for a time already past or an index out of range, ended once the real time has run out.</summary>
		[Fact]
		public void CountdownsRunFromTheServersSeconds()
		{
			ArenaMenuTimer arena = new ArenaMenuTimer();
			arena.initialize(null);
			Assert.Equal(0, arena.getRankingEndRemainTotalSeconds());
			arena.initialize(new INetReqHomes_getHomeData.SArenaEvent { event_start_time = -30, event_end_time = 3600, battle_interval = 1 });
			Assert.Equal(0, arena.getRankingStartRemainTotalSeconds());
			Assert.InRange(arena.getRankingEndRemainTotalSeconds(), 3599, 3600);
			Assert.InRange(arena.getRankingEndRemainTime().TotalSeconds, 3599.0, 3600.0);

			var story = new INetReqMypages_getAsyncMypageData.SStory { story_id = 7, valid_time = 600, countdown_start = 0, key_open_time = 90,
				quest_data = new List<INetReqMypages_getAsyncMypageData.SQuest>() };
			LimitedEventTimer events = new LimitedEventTimer();
			events.Init(new INetReqMypages_getAsyncMypageData.SEventQuestProgress { quests = new List<INetReqMypages_getAsyncMypageData.SStory> { story } });
			Assert.True(events.StartIsEnd(0));
			Assert.False(events.LimitedIsEnd(0));
			Assert.InRange(events.LimitedTotalSeconds(0), 599, 600);
			Assert.InRange(events.KeyOpenTotalSeconds(0), 89, 90);
			Assert.True(events.LimitedIsEnd(1));
			Assert.Equal(TimeSpan.Zero, events.LimitedRemainTime(1));

			System.Threading.Thread.Sleep(1100);
			Assert.Equal(0, arena.GetRankingBattleIntervalRemainTotalSeconds());
			Assert.InRange(events.LimitedTotalSeconds(0), 597, 599);
			events.LimitedTimerStart(0, 0);
			Assert.True(events.LimitedIsEnd(0));
		}

		/// <summary>The limited login bonus lays its days out through DataList and UnitIconList: one icon a day, five to a
		/// row from the top left, each with its texture requested; a scrolled list shows only the rows in view (and one more).</summary>
		[Fact]
		public void IconListsLayOutTheLoginBonusAndFollowTheScroll()
		{
			using (GameRun run = new GameRun(server => {
				GameApi plain = new GameApi { Player = server.Api.Player };
				server.Api.On("Homes/getHomeData", req => {
					JsonData data = JsonMapper.ToObject(plain.Call("Homes/getHomeData", req?.ToJson()).Body);
					data["limitedBonus"] = JsonMapper.ToObject(JsonMapper.ToJson(LimitedBonus(7, 3)));
					return data.ToJson();
				});
			})) {
				StartTests.ToHome(run);
				run.Until(() => MenuTests.Obj<objectLoginBonus>() != null, 3000, "the limited login bonus");
				objectLoginBonus bonus = MenuTests.Obj<objectLoginBonus>();
				run.Host.Frames(3);
				DataList list = (DataList)MenuTests.Get(bonus, "m_DataList_");
				var icons = (Dictionary<uint, UnitIcon>)MenuTests.Get(MenuTests.Get(bonus, "m_UnitIconList_"), "icons_");
				Assert.Equal(7u, list.GetDataCount());
				Assert.True(list.IsLoginBonus());
				Assert.Equal(Enumerable.Range(0, 7).Select(i => (uint)i), icons.Keys.OrderBy(k => k));
				Vector3 first = icons[0].getPos();
				Assert.Equal(new Vector3(first.x + 4 * 111f, first.y, 0f), icons[4].getPos());
				Assert.Equal(new Vector3(first.x + 111f, first.y - 111f, 0f), icons[6].getPos());
				Assert.All(icons.Keys, i => Assert.NotEqual(ResourceManager.INVALID_UID, list.GetResourceUniqueId(i)));
				Assert.Equal(DataList.eCategory.Money, list.GetData(2).category_);

				// a unit list as the summary screens set it up: 60 icons in rows of 5 under a scroll view
				GameObject scrollView = new GameObject("ScrollView");
				DataList units = new DataList();
				units.SetupInfoSummary(scrollView, 0f, new Rect(-320f, -400f, 640f, 500f), true);
				units.SetDataList(Enumerable.Range(0, 60).Select(i => new DataListTemp(1, 3, DataList.eCategory.CharacterRed, DataList.eMarkType.None,
					DataList.eAppendType.None, 0, false, DataList.eFilter.None, null, null)).ToArray(), 10);
				Assert.True(units.IsVisible(0) && units.IsVisible(24) && !units.IsVisible(40));
				scrollView.transform.localPosition = new Vector3(0f, 111f * 6, 0f);
				units.Update();
				Assert.True(!units.IsVisible(0) && !units.IsVisible(14) && units.IsVisible(30) && units.IsVisible(59));
				Assert.Equal(ResourceManager.INVALID_UID, units.GetResourceUniqueId(60));
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>A limited login bonus of DAYS money days, today's being TODAY (1-based): earlier days got, later ones not.</summary>
		static object LimitedBonus(int days, int today) => new Dictionary<string, object> {
			{ "day_count", today }, { "start_date", "" }, { "end_date", "" }, { "title", "Seven days" }, { "voiceNo", 0 },
			{ "bonus_list", Enumerable.Range(1, days).Select(d => (object)new Dictionary<string, object> {
				{ "get_state", d < today ? 0 : d == today ? 1 : 2 },
				{ "bonus", new Dictionary<string, object> { { "day_count", d }, { "image_no", 0 }, { "attribute", 0 }, { "count", 1000 * d }, { "rarity", 1 },
					{ "id", (long)GlobalWork.GetUniqueId(GlobalWork.MasterTblUniqueID.Money, 0) } } },
			}).ToList() },
		};
	}
}
