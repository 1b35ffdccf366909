using System.Linq;
using Xunit;
using static Game.Tests.MenuTests;

namespace Game.Tests
{
	/// <summary>The raid: the festival button (raid running) → a boss → supporter → party → the battle on auto → result or retreat.</summary>
	public class RaidTests
	{
		const int Entry = 23, Banner = 56, EntryStamina = 39, EntryTicket = 58, Supporter = 52, QuestStart = (int)objectRaidMenuConfirm.eButtonLocalId.QuestStart;	// raid top, boss search, boss info (stamina, one ticket), supporters, party choice
		const int ResultTap = 10;	// objectRaidResultRank's Tap and objectRaidResultReward's button, both under RaidResult
		const int BattleList = 55, AllRequest = 33, Plate = 34, ClosedTab = 28, ClosedPlate = 36;	// boss search's list button; boss list's request for all, plate, finished tab and plate

		static void Tap(GameRun run, int local, int value = 0) => run.Host.Click((int)eButtonUniqueId.ArenaMenu, local, value);
		static bool Shown(string text) => Player.PlayerHost.ActiveObjects().Any(o => o.GetComponent<UILabel>()?.text == text);

		/// <summary>A boss of the first raid quest, found by the player and worn down to 300 HP by others.</summary>
		static void WornBoss(GameServer.GameServerHost server)
		{
			var p = server.Api.Player;
			p.Rooms.Add(new GameServer.ServerPlayer.Room { Uid = p.NextRoom++, QuestId = GameServer.GameApi.QuestId(4, 1, 1), BossId = 10, Owner = p.PlayerId,
				No = 1, Lv = 20, MaxHp = 5000, Hp = 300, Limit = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 3600 });
		}

		/// <summary>From home through the raid menu (and its help page) to the boss search.</summary>
		static void ToBossSearch(GameRun run)
		{
			FromHome(run, 7, () => At<objectRaidMenuTop>("Wait", "m_Step"), "the raid menu");
			// the event's help page opens on the first visit; its own close button closes it
			Wait(run, () => { if (WebView.isVisible()) run.Host.CloseWebView(); return At<objectRaidMenuTop>("Wait", "m_Step") && !(bool)Get(Obj<objectRaidMenuTop>(), "m_bWebView"); }, "the raid menu after its help");
			if (run.Server.Api.Player.RaidPoint == 0) Assert.Equal("RAID_MENU_TOP_NO_RANK", UnitTests.Label("record_ranking-num"));	// no points yet: no ranking
			Tap(run, Entry);
			Wait(run, () => At<objectRaidMenuBossSearch>("Run", "mStep"), "the boss search");
		}

		/// <summary>From the boss search to the first quest's new boss's info (its banner).</summary>
		static void ToNewBoss(GameRun run)
		{
			var banners = ((System.Collections.IList)Get(Obj<objectRaidMenuBossSearch>(), "mBannerInfoList")).Cast<object>();
			Tap(run, Banner, (int)Get(banners.First(b => ((INetReqHomes_getHomeData.SRaidQuest)Get(b, "raidQuest")).room_data.quest_no == 1), "id"));
			Wait(run, () => At<objectRaidMenuBattleInfo>("Run", "mStep"), "the boss info");
		}

		/// <summary>From home to the raid battle against the first quest's boss (new, or a room of the boss list: the player's own,
		/// or another's), paid with stamina or (entry) a ticket, with the first supporter.</summary>
		static void ToBattle(GameRun run, bool own = false, bool others = false, int entry = EntryStamina)
		{
			ToBossSearch(run);
			if (!own && !others) ToNewBoss(run);
			else {
				Tap(run, BattleList);
				Wait(run, () => At<objectRaidMenuBossList>("Run", "mStep"), "the boss list");
				var banners = ((System.Collections.IList)Get(Obj<objectRaidMenuBossList>(), "mBattleBannerInfoList")).Cast<object>();
				Tap(run, Plate, (int)Get(banners.First(b => ((RaidRoomInfo)Get(b, "roomInfo")).mRoomInfo.own_boss_flag == own), "id"));
				Wait(run, () => At<objectRaidMenuBattleInfo>("Run", "mStep"), "the room's boss info");
			}
			Tap(run, entry);
			Wait(run, () => At<objectRaidMenuSupporter>("Wait"), "the supporters");
			Tap(run, Supporter, 0);
			Wait(run, () => At<objectRaidMenuConfirm>("Run", "m_Phase"), "the party choice");
			Tap(run, QuestStart);
			Wait(run, () => run.Alive<GameScreen>(), "the raid battle");
		}

		static void Battle(GameRun run, GameScreen.ButtonLocalId local) => run.Host.Click((int)eButtonUniqueId.Battle, (int)local);

		/// <summary>Fights on auto until the battle ends; when the party falls, retreats.</summary>
		static void FightOnAuto(GameRun run) => Wait(run, () => {
			if (run.Screen<GameScreen>() is GameScreen game && !game.IsBattleAuto()) Battle(run, GameScreen.ButtonLocalId.Auto);
			if (At<objectBattleMenuRaidContinue>("ContinueSelect", "m_step")) Battle(run, GameScreen.ButtonLocalId.FootPrintOn);	// retreat
			else if (At<objectBattleMenuRaidContinue>("GiveUpSelect", "m_step")) Battle(run, GameScreen.ButtonLocalId.RaidRetireYes);
			else Battle(run, GameScreen.ButtonLocalId.Screen_Touch);
			return run.Alive<screenRaidResult>() || run.Alive<screenRaidRetire>();
		}, "the raid battle's end");

		[Fact]
		public void BossDefeatedOnAutoGivesTheResultAndPoints()
		{
			using (GameRun run = new GameRun(WornBoss)) {
				var player = run.Server.Api.Player;
				int stamina = player.Stamina;
				ToBattle(run, true);
				FightOnAuto(run);
				Assert.True(run.Alive<screenRaidResult>());
				Assert.True(player.Rooms[0].Defeated);
				Assert.Equal(1, player.RaidDefeats);
				Assert.Equal(stamina - 5, player.Stamina);
				Assert.True(player.RaidPoint > 0);
				Assert.True(run.Called("Raids/updateRoom") && run.Called("Raids/battleResult"));
				Wait(run, () => { run.Host.Click((int)eButtonUniqueId.RaidResult, ResultTap); return At<objectRaidMenuBossSearch>("Run", "mStep"); }, "back to the raid menu");
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>Whether a banner's two support request buttons (the banner's objects 2 and 3: friends, everyone) are enabled.</summary>
		static bool RequestsEnabled(object banner) => new[] { 2, 3 }.All(i => ((Base2DObject)Get(banner, "objBanner")).getManageGameObject(i).GetComponent<UIButton>().isEnabled);

		/// <summary>The boss list shows the player's own room first (its time left), then the friend's asking for support; a request for all
		/// goes out for the own room (both its request buttons enabled), its answer counting the players asked; the friend's plate leads to its boss info.</summary>
		[Fact]
		public void BossListShowsTheRoomsAndSendsASupportRequest()
		{
			using (GameRun run = new GameRun(WornBoss)) {
				var player = run.Server.Api.Player;
				ToBossSearch(run);
				Tap(run, BattleList);
				Wait(run, () => At<objectRaidMenuBossList>("Run", "mStep"), "the boss list");
				var banners = ((System.Collections.IList)Get(Obj<objectRaidMenuBossList>(), "mBattleBannerInfoList")).Cast<object>().ToList();
				Assert.Equal(player.Rooms.Select(r => r.Uid), banners.Select(b => ((RaidRoomInfo)Get(b, "roomInfo")).mRoomInfo.room_uid));
				Assert.StartsWith("RAID_MENU_TOP_LIST_REMAIN_TIME 59 ", ((Base2DObject)Get(banners[0], "objBanner")).getGameObject()	// the own room's hour, counting down
					.GetComponentsInChildren<UILabel>().Single(l => l.name == "time-top-num").text);
				Assert.False(player.Rooms[0].Support);
				Assert.True(RequestsEnabled(banners[0]), "the own open room's request buttons");
				Tap(run, AllRequest, (int)Get(banners[0], "id"));
				Wait(run, () => Shown("RAID_MENU_BOSS_LIST_ALL_REQUEST 5"), "the request's answer: the five other players asked");
				UnitTests.TapDialog(run, 0, "the request's answer");
				Wait(run, () => At<objectRaidMenuBossList>("Run", "mStep"), "the boss list again");
				Assert.True(player.Rooms[0].Support);
				Tap(run, Plate, (int)Get(banners[1], "id"));	// the friend's boss, still fighting: its info, not a reward
				Wait(run, () => At<objectRaidMenuBattleInfo>("Run", "mStep"), "the friend's boss info");
				Assert.False(run.Called("Raids/getRoomReward"));
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>A friend's boss the player helped defeat, 45 s after the room's creation (55 s ago): its plate in the boss list gives
		/// the room's reward; in the finished battles its plate shows the room's ranking; both show that clear time.</summary>
		[Fact]
		public void DefeatedBossGivesItsRewardThenItsRankingFromTheList()
		{
			using (GameRun run = new GameRun(server => {
				var p = server.Api.Player;
				var r = new GameServer.ServerPlayer.Room { Uid = p.NextRoom++, QuestId = GameServer.GameApi.QuestId(4, 1, 1), BossId = 10, Owner = 100002, No = 1, Lv = 20,
					MaxHp = 5000, Hp = 0, Created = System.DateTime.UtcNow.AddSeconds(-100), DefeatedAt = System.DateTime.UtcNow.AddSeconds(-55),
					Limit = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 3600 };
				r.Damage[100002] = 4000; r.Damage[p.PlayerId] = 1000;
				p.Rooms.Add(r);
			})) {
				var player = run.Server.Api.Player;
				long money = player.Money;
				ToBossSearch(run);
				Tap(run, BattleList);
				Wait(run, () => At<objectRaidMenuBossList>("Run", "mStep"), "the boss list");
				var banners = ((System.Collections.IList)Get(Obj<objectRaidMenuBossList>(), "mBattleBannerInfoList")).Cast<object>().ToList();
				object defeated = banners.First(b => ((RaidRoomInfo)Get(b, "roomInfo")).mRoomInfo.room_uid == player.Rooms[0].Uid);
				Tap(run, Plate, (int)Get(defeated, "id"));
				UnitTests.TapDialog(run, 0, "the reward's notice");
				Wait(run, () => UnitTests.Label("raid_boss_clear_time_text") == "RAID_RESULT_RANK_CLEAR_TIME 0 45", "the clear time on the reward");
				Wait(run, () => { run.Host.Click((int)eButtonUniqueId.RaidResult, ResultTap); return At<objectRaidMenuBossList>("Run", "mStep"); }, "the boss list after the reward");
				Assert.Equal(money + 1000, player.Money);
				Assert.Contains(player.PlayerId, player.Rooms[0].Rewarded);

				Tap(run, ClosedTab);
				Wait(run, () => At<objectRaidMenuBossList>("Run", "mStep") && ((System.Collections.IList)Get(Obj<objectRaidMenuBossList>(), "mEndBattleBannerInfoList")).Count == 1, "the finished battles");
				Tap(run, ClosedPlate, 0);
				Wait(run, () => UnitTests.Label("raid_boss_clear_time_text") == "RAID_RESULT_RANK_CLEAR_TIME 0 45", "the same clear time on the ranking");
				Wait(run, () => { run.Host.Click((int)eButtonUniqueId.RaidResult, ResultTap); return run.Called("Raids/getRoomRanking") && At<objectRaidMenuBossList>("Run", "mStep"); }, "the ranking");
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>Joining the friend's boss from the boss list for one ticket, with no raid tickets in stock: the player's (arena)
		/// ticket pays, as the party choice counts it, and the battle starts.</summary>
		[Fact]
		public void JoiningForATicketSpendsThePlayersTicket()
		{
			using (GameRun run = new GameRun(server => server.Api.Player.RaidTicket = 0)) {
				var player = run.Server.Api.Player;
				ToBattle(run, others: true, entry: EntryTicket);
				Wait(run, () => run.Alive<GameScreen>() && run.Called("Raids/consumeCost") && player.Battle?.Paid == true, "the raid battle paid");
				Assert.Equal(player.ArenaTicketMax - 1, player.ArenaTicket);
				Assert.Empty(run.Exceptions);
			}
		}

		[Fact]
		public void RetreatWhenThePartyFallsRetires()
		{
			using (GameRun run = new GameRun()) {
				var player = run.Server.Api.Player;
				ToBattle(run);
				FightOnAuto(run);
				Assert.True(run.Alive<screenRaidRetire>());
				Assert.True(run.Called("Raids/battleRetire"));
				Assert.False(run.Called("Raids/battleResult"));
				Assert.Equal(0, player.RaidPoint);
				Assert.Null(player.Battle);
				Wait(run, () => At<objectRaidMenuBossSearch>("Run", "mStep"), "back to the raid menu");
				ToNewBoss(run);	// the banner again: a new boss, not the room retired from
				Assert.Equal("RAID_MENU_TOP_LIST_ENTRY_NUM 0", UnitTests.Label("opponent-info_per-num"));
				Assert.Equal("RAID_MENU_TOP_NO_RANK", UnitTests.Label("damage-list-01/name-kishi-dan"));
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>The party falls, the player revives it for a stone (spent on the server) and the battle goes on to its end.</summary>
		[Fact]
		public void ContinueWhenThePartyFallsSpendsAStoneAndFightsOn()
		{
			using (GameRun run = new GameRun()) {
				var player = run.Server.Api.Player;
				int stones = player.Stone;
				ToBattle(run);
				Wait(run, () => {
					if (run.Screen<GameScreen>() is GameScreen game && !game.IsBattleAuto()) Battle(run, GameScreen.ButtonLocalId.Auto);
					if (At<objectBattleMenuRaidContinue>("ContinueSelect", "m_step")) Battle(run, GameScreen.ButtonLocalId.FootPrintOff);	// revive
					else if (At<objectBattleMenuRaidContinue>("ContinueConfirm", "m_step")) Battle(run, GameScreen.ButtonLocalId.RaidRetryOK);
					else Battle(run, GameScreen.ButtonLocalId.Screen_Touch);
					return run.Called("Raids/continueBattle") && GameManager.GetDiaCount() == stones - 1 && Obj<objectBattleMenuRaidContinue>() == null;
				}, "the continue");
				Assert.Equal(stones - 1, player.Stone);
				Assert.Equal(1, player.Battle.Continues);
				FightOnAuto(run);	// the battle goes on to its end (the next fall retreats)
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>The app closed during the raid battle: the next start's title finds the raid's battle flag and asks
		/// Raids/restartBattle; the room still open, the raid battle comes back at once (no question) with the same boss. Closed
		/// again after the boss fell to others, the next start shows a notice and drops the battle for my page.</summary>
		[Fact]
		public void InterruptedRaidBattleIsRestartedFromTheTitle()
		{
			using (GameRun run = new GameRun(WornBoss)) {
				ToBattle(run, true);
				string Step() => run.Screen<GameScreen>() is GameScreen game ? Get(Get(game, "m_gameProcessBase"), "m_step")?.ToString() : null;
				Wait(run, () => Step() == "PlayerTurn", "the party's first turn (the battle saved)");
				run.Reboot();
				run.Until(() => run.Alive<screenTitle>(), 300, "the title after the reboot");
				run.Until(() => {
					if (run.Alive<screenTitle>()) run.Host.Click((int)eButtonUniqueId.Title, 5);	// ScreenTouch
					return run.Alive<GameScreen>();
				}, 3000, "the raid battle again");
				Assert.True(run.Called("Raids/restartBattle"));
				Assert.Equal(Game.Utility.PlayMode.Raid, Game.Utility.s_gamePlayMode);
				Assert.Equal(run.Server.Api.Player.Rooms[0].Uid, GameManager.GetDecideQuest().room_uid);
				Wait(run, () => Step() == "PlayerTurn", "the party's turn again");
				Assert.Single(run.Server.Requests, r => r == "Raids/consumeCost");
				Assert.Empty(run.Exceptions);

				// closed again and the boss defeated by others meanwhile: a notice, the battle dropped, my page's home
				run.Server.Api.Player.Rooms[0].Defeated = true;
				run.Reboot();
				run.Until(() => run.Alive<screenTitle>(), 300, "the title after the second reboot");
				bool notice = false;
				run.Until(() => {
					if (At<CommonDialog>("Wait", "phase_")) { notice = true; Assert.True(run.Host.ClickDialogButton(0)); }
					else if (run.Alive<screenTitle>()) run.Host.Click((int)eButtonUniqueId.Title, 5);
					return run.Alive<screenHome>();
				}, 3000, "the home screen after the notice");
				Assert.Equal(2, run.Server.Requests.Count(r => r == "Raids/restartBattle"));
				Assert.True(notice);
				Assert.False(run.Alive<GameScreen>());
				Assert.Equal(0, UnityEngine.PlayerPrefs.GetInt("BattleNowFlag", -1));
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>In the raid battle against a worn boss, its gauge reads the room's HP over the boss's full HP, the attack bonus its level
		/// below the cap; (not on auto) the
		/// request button's dialog asks the friends for support: the room is marked on the server, the answer counts the one friend asked,
		/// the battle keeps the permission the server answered and goes on; on auto the button does nothing.</summary>
		[Fact]
		public void SupportRequestFromTheBattleMarksTheRoom()
		{
			using (GameRun run = new GameRun(WornBoss)) {
				var (game, room, _) = AtFirstTurn(run, true);
				string Mode() => Get(Get(game, "m_cockpitManager"), "m_cockpitMode").ToString();
				Assert.Equal("RAID_COCKPIT_BOSS_HP 300 5000", UnitTests.Label("raid_boss_hp"));
				Wait(run, () => UnitTests.Label("pe_Label_1") == "RAID_ATK_BONUS 0", "the attack bonus at level 0, not at its cap");
				Battle(run, GameScreen.ButtonLocalId.RaidSupportRequest);
				Wait(run, () => Mode() == "SUPPORT_GIVEUP" && At<CommonDialog>("Wait", "phase_"), "the request dialog");
				Assert.True(Player.PlayerHost.ActiveObjects().Single(o => o.name.StartsWith("button_0_")).GetComponent<UIButton>().isEnabled);
				UnitTests.TapDialog(run, 0, "the request to the friends");
				Wait(run, () => Mode() == "SUPPORT_GIVEUP_WAIT", "the request's answer");
				Assert.True(room.Support);
				Wait(run, () => Shown("RAID_SUPPORT_GIVEUP_REQ_OK 1"), "the answer counting the one friend asked");
				Assert.Equal((int)GameScreen.SUPPORT_REQUEST_FLAG.PERMISSION_ALWAYS, game.GetSupportRequestFlag());
				UnitTests.TapDialog(run, 0, "the answer's notice");
				Assert.Equal("NORMAL", Mode());
				Battle(run, GameScreen.ButtonLocalId.Auto);
				Battle(run, GameScreen.ButtonLocalId.RaidSupportRequest);	// on auto: ignored
				run.Host.Frames(5);
				Assert.Equal("NORMAL", Mode());
				Assert.Equal(1, run.Server.Requests.Count(r => r == "Raids/sendSupportRequest"));
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>The raid battle at the party's first turn: the battle, its room on the server, and the boss in battle.</summary>
		static (GameScreen, GameServer.ServerPlayer.Room, GameCharaStatus.ParamData) AtFirstTurn(GameRun run, bool own = false)
		{
			var player = run.Server.Api.Player;
			ToBattle(run, own);
			GameScreen game = run.Screen<GameScreen>();
			Wait(run, () => Get(Get(game, "m_gameProcessBase"), "m_step")?.ToString() == "PlayerTurn", "the party's first turn");
			return (game, player.Rooms.Single(r => r.Uid == player.Battle.RoomUid),
				(game.GetGameManager(GameManagerType.Chara) as GameCharaManager).GetCharaParam(Common.GlobalWork.PartySideType.Enemy, Common.GlobalWork.PartyCharaID.Member1));
		}

		/// <summary>Another player hits the boss on the server mid-battle: the turn's Raids/updateRoom answer brings the room's HP
		/// down in battle and the cockpit's ranking plate shows that player first.</summary>
		[Fact]
		public void OthersDamageOnTheServerIsShownInBattle()
		{
			using (GameRun run = new GameRun()) {
				var player = run.Server.Api.Player;
				var (game, room, boss) = AtFirstTurn(run);
				int updates = run.Server.Requests.Count(r => r == "Raids/updateRoom");
				run.Server.Api.Hit(room, 100002, room.MaxHp - 1500);	// the friend's blows
				Wait(run, () => {
					if (!game.IsBattleAuto()) Battle(run, GameScreen.ButtonLocalId.Auto);
					return boss.hpNow.val <= 1500;
				}, "the room's HP in battle");
				Assert.True(run.Server.Requests.Count(r => r == "Raids/updateRoom") > updates);
				Assert.Equal(room.Hp, boss.hpNow.val);
				Wait(run, () => UnitTests.Label("user_plate_bg/user_name") == player.Others.First(o => o.player_id == 100002).nickname, "the friend's name on the ranking plate");
				Assert.Empty(run.Exceptions);
			}
		}

		/// <summary>While the player waits in the raid battle, the room's sync poll (Raids/getSyncRoom, asked again as the app comes
		/// back) with no new log entry sets only the timer; after another player's logged blow it brings the boss's HP, the ranking
		/// and that blow's log line into the battle; a blow felling the boss there ends the battle with the result.</summary>
		[Fact]
		public void SyncPollShowsOthersLoggedBlowWhileWaiting()
		{
			using (GameRun run = new GameRun()) {
				var player = run.Server.Api.Player;
				var (game, room, boss) = AtFirstTurn(run);
				var cockpit = (game.GetGameManager(GameManagerType.PlayMode) as GamePlayModeManagerRaid).m_raidCockpitRefData;
				int hp = boss.hpNow.val, polls = run.Server.Requests.Count(r => r == "Raids/getSyncRoom");
				var timer = (CountDownTimer)Get(Get(Get(game, "m_gameProcessBase"), "m_raidSyncNetData"), "m_reqTimer");	// the poll's next-ask countdown
				Wait(run, () => !timer.isEnd, "the turn's first poll answered");
				void Poll() { UnityEngine.PlayerLoop.SendApplicationPause(true); UnityEngine.PlayerLoop.SendApplicationPause(false); }

				room.Limit = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 600; room.Hp -= 500;	// no log entry: only the timer comes in
				Poll();
				Wait(run, () => cockpit.timeLeftSecond <= 600, "the room's timer from the poll");
				Assert.Equal(hp, boss.hpNow.val);
				Assert.NotEqual(100002UL, cockpit.rankData[0].playerId);

				run.Server.Api.Hit(room, 100002, 1500);	// the friend's blow, logged on the room
				Poll();
				Wait(run, () => boss.hpNow.val == room.Hp, "the room's HP from the poll");
				string friend = player.Others.First(o => o.player_id == 100002).nickname;
				Wait(run, () => UnitTests.Label("user_plate_bg/user_name") == friend, "the friend first on the ranking plate");
				Wait(run, () => UnitTests.Label("player_plate1/player_plate_text")?.Contains(friend) == true, "the friend's blow in the log");
				Assert.True(run.Server.Requests.Count(r => r == "Raids/getSyncRoom") >= polls + 2);
				Assert.False(run.Called("Raids/updateRoom"));	// no turn end
				Assert.Equal("PlayerTurn", Get(Get(game, "m_gameProcessBase"), "m_step")?.ToString());

				player.OthersBlow = room.Hp;	// the friend's blow at the next poll fells the boss: the battle goes on to its clear and the result
				Poll();
				Wait(run, () => { Battle(run, GameScreen.ButtonLocalId.Screen_Touch); return run.Alive<screenRaidResult>(); }, "the result after the friend's felling blow");
				Assert.True(room.Defeated && run.Called("Raids/battleResult"));
				Assert.Empty(run.Exceptions);
			}
		}
	}
}
