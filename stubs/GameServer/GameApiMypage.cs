// Stand-in for the game server: the my-page and home endpoints (mypages/getSyncMypageData, mypages/getAsyncMypageData,
// Homes/getHomeData, the daily login bonus and the limited login campaign, footprint, Homes/reqMobageInvite), built from the in-memory player.
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace GameServer
{
	public sealed partial class ServerPlayer
	{
		/// <summary>Daily login bonus: the day of the last login, days logged in, and today's bonus not yet shown
		/// (Logins/createPlayer on a new day gives it and makes it due; mypages/endLoginBonus marks it shown).</summary>
		public DateTime LastLogin = DateTime.Today;
		public int LoginDays = 1;
		public bool LoginBonusDue;
		/// <summary>The limited login campaign (running from LimitedStart to LimitedEnd; none by default): the days logged
		/// in during it count toward its day rewards, LimitedGot of them given (Homes/getHomeData, into the present box).</summary>
		public string LimitedTitle = "Login campaign";
		public DateTime LimitedStart, LimitedEnd;
		public int LimitedDays, LimitedGot;
		/// <summary>The players invited through the platform's inviter (Homes/reqMobageInvite).</summary>
		public List<ulong> Invited = new List<ulong>();
	}

	public sealed partial class GameApi
	{
		static readonly object[] Empty = new object[0];

		/// <summary>Money for the n-th login day: 1000, and 5000 every fifth day.</summary>
		static int LoginBonusMoney(int day) => day % 5 == 0 ? 5000 : 1000;

		/// <summary>A login on a new day counts a day and makes its bonus due.</summary>
		void LoginDay()
		{
			if (Player.LastLogin >= DateTime.Today) return;
			Player.LastLogin = DateTime.Today;
			Player.LoginDays++;
			Player.LoginBonusDue = true;
			Player.Money += LoginBonusMoney(Player.LoginDays);	// credited now: the game reads the money before the bonus is shown
			if (LimitedOn && Player.LimitedDays < LimitedDayCount) Player.LimitedDays++;
		}

		const int LimitedDayCount = 5;
		bool LimitedOn => Player.LimitedStart <= DateTime.Now && DateTime.Today <= Player.LimitedEnd;	// through its last day (the game shows the end as a day)
		/// <summary>The campaign's reward for its n-th day: money on odd days (1000 a day), stones on even days.</summary>
		static (GlobalType type, string kind, int count) LimitedReward(int day) => day % 2 == 1 ? (GlobalType.Money, "money", 1000 * day) : (GlobalType.Diamond, "stone", day);

		/// <summary>The running campaign (CLimitedBonus): each day's reward, got (0), due today (1) or not yet earned (2); null when none runs.</summary>
		object LimitedBonus()
		{
			if (!LimitedOn) return null;
			ServerPlayer p = Player;
			return Obj("day_count", p.LimitedDays, "start_date", p.LimitedStart.ToString("s"), "end_date", p.LimitedEnd.ToString("s"),
				"title", p.LimitedTitle, "voiceNo", -1, "bonus_list", Enumerable.Range(1, LimitedDayCount).Select(d => (object)Obj("get_state", d <= p.LimitedGot ? 0 : d <= p.LimitedDays ? 1 : 2,
					"bonus", Obj("day_count", d, "image_no", 0, "id", Uid(LimitedReward(d).type, 0), "attribute", 0, "count", LimitedReward(d).count, "rarity", 1))).ToList());
		}

		/// <summary>Puts the campaign's earned day rewards not yet given into the present box (with the home data that shows them due, so its present count holds them).</summary>
		void GiveLimited()
		{
			for (ServerPlayer p = Player; p.LimitedGot < p.LimitedDays; p.LimitedGot++)
			{
				var (type, kind, count) = LimitedReward(p.LimitedGot + 1);
				p.Presents.Add(new ServerPlayer.Present { id = (ulong)p.NextSeq++, uid = Uid(type, 0), amount = count, category_no = 1, msg = p.LimitedTitle, valid_date = "2099/12/31", Kind = kind });
			}
		}

		/// <summary>The campaign's notice (SLimitedTimeLoginData) on a login day that earned one of its rewards.</summary>
		object LimitedNotice() => LimitedOn && Player.LimitedGot < Player.LimitedDays ? new[] { Obj("dialog_title", Player.LimitedTitle,
			"dialog_msg", "Day " + Player.LimitedDays + " of the campaign: your reward waits in the present box.", "img_type", 4, "img_no", 0, "layout_type", 1,
			"link_type", 0, "banner_link", null, "voice_id", -1) } : Empty;

		/// <summary>The due login bonus (CHabitBonus): today's money, the next day's, told by the leader; null when none is due.</summary>
		object HabitBonus()
		{
			if (!Player.LoginBonusDue) return null;
			ulong money = Uid(GlobalType.Money, 0);
			return Obj("item", Obj("day_count", Player.LoginDays, "image_no", 0, "id", money, "attribute", 0, "count", LoginBonusMoney(Player.LoginDays), "rarity", 1),
				"next", Obj("day_count", 1, "image_no", 0, "id", money, "attribute", 0, "count", LoginBonusMoney(Player.LoginDays + 1), "rarity", 1),
				"chara", Obj("image_no", Leader()?.image_no ?? 0, "font_no", 2, "voice_no", 0, "id", 1));
		}

		object PlayerRef()
		{
			ServerPlayer p = Player;
			ServerPlayer.Unit leader = Leader();
			return Obj("player_id", p.PlayerId, "nickname", p.Nickname, "comment", p.Comment, "lv", p.Lv, "image_no", leader != null ? leader.image_no : 0,
				"friend_max", p.FriendMax, "last_login_time", DateTimeOffset.UtcNow.ToUnixTimeSeconds(), "leader_unit_data", leader,
				"leader_unit_equip_list", Empty, "title_data", TitleInfo());
		}

		object PlayerData()
		{
			ServerPlayer p = Player;
			return Obj("playerRef", PlayerRef(), "exp", p.Exp, "level_up_exp", p.LevelUpExp - p.Exp, "money", p.Money, "stone_total", p.Stone, "fp", p.Fp,
				"hawk_sprit", p.Hawk, "cost", p.Cost, "stamina", p.Stamina, "stamina_max", p.StaminaMax, "stamina_max_time", p.StaminaMaxTime,
				"arena_ticket", p.ArenaTicket, "arena_ticket_max", p.ArenaTicketMax, "arena_ticket_max_time", p.ArenaTicketMaxTime,
				"deck_no", p.DeckNo, "unit_max", p.UnitMax, "equip_max", p.EquipMax, "item_max", p.ItemMax, "friend_max", p.FriendMax, "invite_code", p.InviteCode);
		}

		object Define()
		{
			ServerPlayer p = Player;
			return Obj("stamina_rec_sec", p.StaminaRecSec, "arena_ticket_rec_sec", p.ArenaTicketRecSec, "player_lv_max", 99, "player_nickname_max", 10,
				"player_comment_max", 40, "foot_print_comennt_max", 40, "money_max", 999999999, "stone_max", 99999, "hawk_soul_max", 9999999, "party_deck_max", p.Decks.Count,
				"equip_max", 300, "purchase_unit_max", 300, "purchase_item_slot_max", 100, "unit_skill_lv_max", 10, "unit_coll_max", 100,
				"unit_coll_page_capa", 20, "equip_coll_max", 100, "item_coll_max", 13, "tutorial_sub_party_lv", 5, "facebook_app_id", "",
				"sns_app_page_url", "", "stone_close_flag", false, "kenka_close_flag", false);
		}

		object EquipList()
		{
			var d = new Dictionary<string, object>();
			foreach (var kv in Player.Equips) d[kv.Key.ToString()] = kv.Value;
			return d;
		}

		object ShopItems()
		{
			var list = new List<object>();
			// the six stone packs in catalogue order (si stones at 120 each), then the items bought with a stone; none on campaign: old_price is the price
			foreach (uint si in new uint[] { 1, 6, 13, 20, 50, 100, 10001, 10002, 10003, 10004, 10005 })
			{
				string price = si <= 100 ? (si * 120).ToString() : "1";
				list.Add(Obj("si_id", si, "si_uid", si, "amount", si <= 100 ? (int)si : 1, "price", price, "old_price", price,
					"is_campaign", false, "res_campaign_end_sec", 0, "campaign_end_view", 0, "campaign_type", 0));
			}
			return list;
		}

		/// <summary>Home's quest button icon (quest_icon_type), as the quest select marks its panels: 1 new (a listed quest not yet
		/// played), else 2 not cleared (a listed story not cleared), else 0.</summary>
		uint QuestIconType()
		{
			var stories = Enumerable.Range(0, 3).SelectMany(Stories).Cast<Dictionary<string, object>>().ToList();
			if (stories.Any(s => ((List<object>)s["quest_data"]).Any(q => (int)((Dictionary<string, object>)q)["is_play"] == 0))) return 1;
			return stories.Any(s => !(bool)s["is_clear"]) ? 2u : 0u;
		}

		void AddMypage()
		{
			On("mypages/getSyncMypageData", req => Obj(
				"playerData", PlayerData(), "define", Define(), "partyDeckList", Player.Decks,
				"unit_total", Player.Units.Count, "equip_total", Player.Equips.Count, "item_slot_total", Player.Items.Sum(i => (i.amount + 98) / 99),
				"req_friend_cnt", Player.Received.Count, "unit_success_flag", 0, "shop_ico", 0, "quest_icon_type", QuestIconType(), "not_clear_flag", false,
				"arenaRefData", ArenaRef(), "arenaScoreData", Obj("win", Rec("arena_win"), "lose", Rec("arena_lose")), "raidRefData", RaidRef(),
				"arena_event_data", ArenaEvent(), "raid_event_data", RaidEvent(), "limitedTimeLoginList", LimitedNotice()));

			On("mypages/getAsyncMypageData", req => Obj(
				"unitList", Player.Units, "unitBoostList", Empty, "equipList", EquipList(), "equipEvolveEnable", true,
				"equipEvolveList", EquipRecipes.Where(r => EquipEvolved(r.Id) != 0).Select(r => (object)Obj("equipment_id", Common.GlobalWork.GetUnitItemEquipId(r.Id), "open_evolve_sec", 0)).ToList(),
				"equipPlusHawkSoulList", PlusHawkList(), "itemList", Player.Items, "itemFormation", Player.ItemFormation, "pigBaseData", PigBase(),
				"questProgress", QuestProgress(), "eventQuestProgress", EventQuestProgress(), "questKeyList", QuestKeys(), "questBonusRateList", Empty,
				"raid_bonus_data", null, "eventScriptFlags", Player.EventFlags, "supporterList", Supporters(), "friendList", FriendList(),
				"friendApplyList", Waiting(Player.Applied), "friendReceiveList", Waiting(Player.Received), "gacha_info", GachaInfo(), "shop_item_list", ShopItems(),
				"arenaNextReward", Obj("uid", 0, "attribute", 0, "image_no", 0, "rarity", 0, "need_point", 0), "combinationList", Player.Combinations.Select(c => c.combination_id).ToList(), "unitColStats", UnitStats(), "equipColFlgs", EquipFlags(), "itemColFlgs", ItemFlags(), "SNSPostText", ""));

			On("Homes/getHomeData", req => { List<object> missions = MissionNotices(); object limited = LimitedBonus(); GiveLimited(); return Obj(
				"present_num", Player.Presents.Count, "bg_image_no", 1, "effect_type", 0, "mission_flag", false,
				"mission_list", missions, "title_list", TitleNotices(), "arena_event_rank", ArenaNotice(), "raid_rank", RaidNotice(), "habitBonus", HabitBonus(), "limitedBonus", limited,
				"banner_list", Empty, "terop_list", Empty, "wallpaper", Obj("image_no", Leader()?.image_no ?? 0, "voice_no", 0),
				"comment_data", BoardComment(Player.PlayerId, Player.Nickname), "arenaRefData", ArenaRef(), "arena_event_data", ArenaEvent(), "raid_event_data", RaidEvent()); });

			On("Homes/reqMobageInvite", req =>
			{
				JsonData ids = req != null && req.Keys.Contains("playerIds") ? req["playerIds"] : null;
				if (ids != null && ids.IsArray) for (int i = 0; i < ids.Count; i++) Player.Invited.Add(ulong.Parse(ids[i].ToString()));
				return Obj("result", true);
			});
			On("mypages/getLoginBonus", req => Obj("habitBonus", HabitBonus(), "limitedBonus", LimitedBonus()));
			On("mypages/endLoginBonus", req =>
			{
				Player.LoginBonusDue = false;
				return Obj();
			});
		}
	}
}
