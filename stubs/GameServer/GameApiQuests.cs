// Stand-in for the game server: the quest catalogue (three main stories of three quests, a sub and a side story of two,
// one key-locked event story),
// the quest progress lists of mypages/getAsyncMypageData, and Quests/decideQuest, useKey, restartQuest and
// EventScripts/setEventFlags.
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace GameServer
{
	public sealed partial class ServerPlayer
	{
		public Dictionary<ulong, int> QuestClears = new Dictionary<ulong, int>();
		public HashSet<ulong> QuestPlayed = new HashSet<ulong>();
		/// <summary>Quest keys held (key id → amount) and the event stories a key has opened (story id → until).</summary>
		public Dictionary<uint, int> Keys = new Dictionary<uint, int> { { 1, 1 } };
		public Dictionary<ulong, DateTime> OpenStories = new Dictionary<ulong, DateTime>();
		public INetReqEventScripts_setEventFlags.SEventScriptFlags EventFlags = new INetReqEventScripts_setEventFlags.SEventScriptFlags();
		/// <summary>The points the event quests' clears have earned (the event story's eventId makes them point quests to the result).</summary>
		public int EventPoint;
	}

	public sealed partial class GameApi
	{
		const int KeyOpenSec = 3600, EventSec = 7 * 86400;	// a key opens its story for an hour; the event runs a week

		public sealed class QuestDef { public ulong Id, StoryId; public int Type, Story, No, Cost, Exp; public uint Key; }

		/// <summary>Quest id: the unique-id type Story (10, bits 56-63), story type (bits 48-55), story number (bits 24-47),
		/// quest number (low 24 bits), as GlobalWork reads it and the quest and story masters are keyed.</summary>
		public static ulong QuestId(int type, int story, int quest) => ((ulong)GlobalType.Story << 56) | ((ulong)type << 48) | ((ulong)story << 24) | (uint)quest;

		public static readonly List<QuestDef> QuestList = MakeQuests();

		static List<QuestDef> MakeQuests()
		{
			var list = new List<QuestDef>();
			void Add(int type, int story, int no, uint key) => list.Add(new QuestDef { Id = QuestId(type, story, no), StoryId = QuestId(type, story, 0), Type = type,
				Story = story, No = no, Key = key, Cost = 2 + story, Exp = 10 * story + 5 * no });
			for (int s = 1; s <= 3; s++) for (int q = 1; q <= 3; q++) Add(0, s, q, 0);
			for (int q = 1; q <= 2; q++) Add(3, 1, q, 1);
			for (int t = 1; t <= 2; t++) for (int q = 1; q <= 2; q++) Add(t, 1, q, 0);	// the sub (1) and side (2) story
			return list;
		}

		bool Cleared(ulong questId) => Player.QuestClears.GetValueOrDefault(questId) > 0;
		bool StoryCleared(int type, int story) => QuestList.Where(d => d.Type == type && d.Story == story).All(d => Cleared(d.Id));
		int KeySeconds(ulong storyId) => Player.OpenStories.TryGetValue(storyId, out DateTime until) ? Math.Max(0, (int)(until - DateTime.UtcNow).TotalSeconds) : 0;

		/// <summary>A story opens when the one before it is cleared, a quest when the one before it is cleared (tutorial quests always).</summary>
		bool QuestOpen(QuestDef d) => Player.TutorialQuestIds.Contains(d.Id) || (d.Story == 1 || d.Type != 0 || StoryCleared(d.Type, d.Story - 1)) &&
			(d.No == 1 || Cleared(QuestId(d.Type, d.Story, d.No - 1))) && (d.Key == 0 || KeySeconds(d.StoryId) > 0);

		List<object> Stories(int type)
		{
			var stories = new List<object>();
			foreach (var g in QuestList.Where(d => d.Type == type).GroupBy(d => d.Story))
			{
				QuestDef first = g.First();
				if (type == 0 && first.Story > 1 && !StoryCleared(0, first.Story - 1)) break;
				var quests = g.Where(d => d.No == 1 || Cleared(QuestId(d.Type, d.Story, d.No - 1))).Select(d => (object)Obj("quest_id", d.Id, "story_id", d.StoryId,
					"conditions_id", 0, "stamina_cost", d.Cost, "is_play", Player.QuestPlayed.Contains(d.Id) ? 1 : 0, "clear_count", Player.QuestClears.GetValueOrDefault(d.Id), "countdown_try", 0, "battle_cnt", Waves(d))).ToList();
				stories.Add(Obj("story_id", first.StoryId, "subId", first.Story, "eventId", type == 3 ? 1 : 0, "chapter_no", first.Story, "sort", first.Story,
					"banner_no", first.Story, "unit_image_no", first.Story, "quest_cnt", quests.Count, "is_new", !g.Any(d => Player.QuestPlayed.Contains(d.Id)),
					"is_clear", StoryCleared(type, first.Story), "key_type", first.Key, "valid_time", type == 3 ? EventSec : 0, "key_open_time", KeySeconds(first.StoryId), "end_time", 0,
					"countdown_end", type == 2 ? EventSec : 0,	// a side story is open (no start countdown) for a week
					"quest_data", quests, "bonus_data", Empty));
			}
			return stories;
		}

		/// <summary>SQuestProgress: the story types main, sub and side (story_group 0, 1, 2), each with its stories in order.</summary>
		object QuestProgress() => Obj("valid_time", 3600, "quests", Empty, "questsList", Enumerable.Range(0, 3).Select(t => (object)Obj("list", Stories(t))).ToList(),
			"storyTypeList", Enumerable.Range(0, 3).Select(t => (object)Obj("story_type", t, "story_group", t, "banner_no", 0)).ToList());
		object EventQuestProgress() => Obj("quests", Stories(3));
		object QuestKeys() => Player.Keys.Select(k => (object)Obj("key_id", k.Key, "amount", k.Value, "valid_time", KeyOpenSec)).ToList();

		static int Waves(QuestDef d) => d.No == 3 ? 3 : 2;

		/// <summary>The stage of a quest: two or three waves of one to three enemies, growing with the story and quest number.
		/// The first enemy drops a material, the last wave's first enemy drops itself.</summary>
		void BuildStage(ServerPlayer.Fight f, QuestDef d)
		{
			int lv = d.Story * 2 + d.No, waves = Waves(d);
			// A tutorial battle not yet cleared has enemies that outlast a hit and hit softly: its steps wait for the enemy's
			// turn (the practical's step 10, the basics' 9), which never comes if the last wave falls in the party's first turn.
			long flag = TutorialBattleFlag(d.Id);
			bool tutorial = flag != 0 && (Player.TutorialFlags.GetValueOrDefault(0u) & flag) == 0;
			var battles = new List<object>();
			for (int w = 0; w < waves; w++)
			{
				var enemies = new List<object>(); var locations = new List<int> { -1, -1, -1, -1, -1 };
				int n = 1 + (w + d.No) % 3;
				for (int i = 0; i < n; i++)
				{
					ulong unitId = (ulong)(1 + (d.Story * 3 + w + i) % 12);
					object drops = null; int dropRarity = 0;
					if (w == 0 && i == 0)
					{
						ulong item = Uid(GlobalType.Item, (ulong)(1 + (d.Story + d.No) % 4));
						f.DropItems.Add(item);
						drops = new[] { Obj("uid", item, "amount", 1, "disp_amount", 1, "image_no", (int)(item & 0xffff)) };
					}
					if (w == waves - 1 && i == 0) { dropRarity = UnitRarity(unitId); f.DropUnits.Add(unitId); }
					f.Money += 10 * lv; f.Hawk += 2 * lv;
					locations[i] = enemies.Count;
					enemies.Add(Enemy(unitId, lv, i, dropRarity, drops, 10 * lv, 2 * lv, hp: tutorial ? 3 * (60 + 20 * lv) : 0, atk: tutorial ? 5 : 0, ai: Player.EnemyAi,
						treasure: Player.EnemyHearts > 0 ? new[] { Obj("uid", Uid(GlobalType.Crystal, 2), "amount", Player.EnemyHearts, "disp_amount", Player.EnemyHearts, "image_no", 0) } : null));
				}
				battles.Add(Obj("enemyParty", enemies, "locations", locations));
			}
			f.Stage = Obj("stage_image_no", d.Story, "story_chapter_no", d.Story, "battleData", battles, "quest_id", d.Id, "boss_event_image_no", 0, "boss_voice", 0, "is_battle_script", false);
		}

		object QuestResult(ServerPlayer.Fight f)
		{
			ServerPlayer p = Player;
			QuestDef d = QuestList.Find(x => x.Id == f.QuestId);
			int point = d.Type == 3 ? d.Exp : 0;	// an event quest earns as many points as experience
			var old = Obj("old_exp", p.Exp, "old_hawk", p.Hawk, "old_money", p.Money, "old_point", p.EventPoint);
			p.Money += f.Money; p.Hawk += f.Hawk; p.Fp += f.Fp; p.EventPoint += point;
			int clears = p.QuestClears.GetValueOrDefault(d.Id) + 1;
			p.QuestClears[d.Id] = clears;
			p.Count("quest_clear");
			// a main story's first clear opens the next, its prologue (event type 0, the story's number) flagged to start
			if (clears == 1 && d.Type == 0 && StoryCleared(0, d.Story) && QuestList.Exists(x => x.Type == 0 && x.Story == d.Story + 1)) p.EventFlags.TryAdd(d.Story + 1, 1);
			// The client sets the tutorial battles' flags (2 and 6) itself and sends none: the server marks them at the clear.
			long tutorial = TutorialBattleFlag(d.Id);
			if (tutorial != 0) p.TutorialFlags[0] = p.TutorialFlags.GetValueOrDefault(0u) | tutorial;
			var materials = new List<object>();
			foreach (ulong uid in f.DropItems) { ServerPlayer.Item it = AddItem(uid, 1); materials.Add(Obj("id", uid, "amount", 1, "image_no", it.image_no)); }
			var units = new List<object>();
			foreach (ulong id in f.DropUnits)
			{
				ServerPlayer.Unit u = GainUnit(id, out bool first);
				units.Add(Obj("id", id, "unit_seq_id", u.unit_seq_id, "rarity", u.rarity, "growth_type", u.growth_type, "lv", u.lv, "first", first ? 1 : 0, "image_no", u.image_no, "attribute", u.attribute));
			}
			var firstRewards = new List<object>();
			if (clears == 1) { p.Stone += 1; firstRewards.Add(Obj("uid", Uid(GlobalType.Diamond, 1), "amount", 1)); }
			ServerPlayer.Other helper = p.Others.Find(o => o.player_id == f.Opponent);
			return Obj("quest", Obj("quest_id", d.Id, "chapter", d.Story, "money", f.Money, "exp", d.Exp, "hawk_soul", f.Hawk, "clear_count", clears, "point", point,
					"eventId", d.Type == 3 ? 1 : 0, "story_type", 0),
				"get_materials", materials, "get_units", units, "level_up", GainExp(d.Exp), "player_data", old,
				"rewards", Obj("first", firstRewards, "normal", Empty, "point", Empty),
				"helper", helper != null && !Linked(helper.player_id) ? OtherRef(helper) : null,
				"is_review", !p.ReviewAnswered && p.Records.GetValueOrDefault("quest_clear") == 3);
		}

		/// <summary>The tutorial flag (in word 0) that a tutorial battle's clear sets: 2 for the first, 6 for the second; 0 for any other quest.</summary>
		long TutorialBattleFlag(ulong questId) { int i = Player.TutorialQuestIds.IndexOf(questId); return i < 0 ? 0 : 1L << (2 + 4 * i); }

		void AddQuests()
		{
			On("Quests/decideQuest", req =>
			{
				QuestDef d = QuestList.Find(x => x.Id == (ulong)Num(req, "quest_id"));
				if (d == null || !QuestOpen(d)) return ApiReply.Error(NETWORK_RESPONSE_ID.SRC_ERROR_QUEST_CONDITION);
				if (Player.Stamina < d.Cost) return Short();
				ServerPlayer.Deck deck = TakeDeck(req);
				// The tutorial battles (asked without a supporter) get the first other player's leader as their helper.
				ServerPlayer.Other helper = SupporterOf(Num(req, "supporter_seq_id")) ?? (Player.TutorialQuestIds.Contains(d.Id) ? Player.Others[0] : null);
				var f = new ServerPlayer.Fight { Mode = "quest", Key = NewKey(), QuestId = d.Id, Cost = d.Cost, Opponent = helper?.player_id ?? 0 };
				if (helper != null) f.Fp = Player.Friends.Contains(helper.player_id) ? 10 : 5;
				BuildStage(f, d);
				long tutorial = TutorialBattleFlag(d.Id);	// a tutorial battle not yet cleared drops no crystals
				f.Party = BuildParty(Player.Units, deck, helper?.Leader, helper != null && Player.Friends.Contains(helper.player_id),
					tutorial != 0 && (Player.TutorialFlags.GetValueOrDefault(0u) & tutorial) == 0 ? 0 : HitCrystals);
				f.ItemForms = ItemForms();
				Player.Battle = f;
				Player.QuestPlayed.Add(d.Id);
				Player.Count("quest_play");
				return Obj("stageData", f.Stage, "party", f.Party, "itemForms", f.ItemForms, "return_key_val", f.Key, "stone_total", Player.Stone);
			});
			On("Quests/restartQuest", req =>
			{
				ServerPlayer.Fight f = Current("quest");
				if (f == null || f.Key != (ulong)Num(req, "return_key") || f.Result >= 0) return Obj("is_restart", false, "stone_total", Player.Stone);
				return Obj("is_restart", true, "stageData", f.Stage, "party", f.Party, "itemForms", f.ItemForms, "stone_total", Player.Stone);
			});
			On("Quests/useKey", req =>
			{
				uint key = (uint)Num(req, "key_id"); ulong story = (ulong)Num(req, "story_id");
				if (Player.Keys.GetValueOrDefault(key) < 1 || !QuestList.Exists(d => d.StoryId == story && d.Key == key)) return Obj("result", false, "valid_time", 0);
				Player.Keys[key]--;
				Player.OpenStories[story] = DateTime.UtcNow.AddSeconds(KeyOpenSec);
				return Obj("result", true, "valid_time", KeyOpenSec);
			});
			On("EventScripts/setEventFlags", req =>
			{
				JsonData flags = Inner(req, "eventScriptFlags");
				if (flags != null && flags.IsObject)
					foreach (string k in flags.Keys)
						if (int.TryParse(k, out int index) && int.TryParse(flags[k].ToString(), out int step))
							Player.EventFlags[index] = Math.Max(step, Player.EventFlags.GetValueOrDefault(index));	// a step only rises
				return Obj("flags", Player.EventFlags, "reward", null);	// no reward: null (screenEvent shows a reward notice for any list)
			});
		}
	}
}
