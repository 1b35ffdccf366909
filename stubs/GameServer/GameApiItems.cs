// Stand-in for the game server: presents, party and battle formation, units, shop and profile endpoints, working on
// the in-memory player.
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace GameServer
{
	public sealed partial class GameApi
	{
		// Present box tabs (INetReqGifts_getGiftAllType): 0 all, 1 unit, 2 item, 3 equip, 4 other, 5 exp.
		static bool InTab(ServerPlayer.Present p, int tab)
		{
			switch (tab)
			{
				case 0: return true;
				case 1: return p.Kind == "unit";
				case 2: return p.Kind == "item";
				case 3: return p.Kind == "equip";
				case 5: return p.Kind == "exp";
				default: return p.Kind != "unit" && p.Kind != "item" && p.Kind != "equip" && p.Kind != "exp";
			}
		}

		/// <summary>Gives one present to the player; the lists collect what was added (equips: by sequence id, as equipList).</summary>
		void Claim(ServerPlayer.Present present, List<object> units, List<object> items, List<object> keys, Dictionary<string, object> equips)
		{
			ServerPlayer p = Player;
			switch (present.Kind)
			{
				case "money": p.Money += present.amount; break;
				case "stone": p.Stone += present.amount; break;
				case "fp": p.Fp += present.amount; break;
				case "hawk": p.Hawk += present.amount; break;
				case "exp": GainExp(present.amount); break;
				case "unit":
					for (int i = 0; i < Math.Max(1, present.amount); i++) units.Add(GainUnit(Common.GlobalWork.GetUnitId(present.uid), out _));
					break;
				case "equip":
					for (int i = 0; i < Math.Max(1, present.amount); i++) { ServerPlayer.Equip e = NewEquip(present.uid); equips[e.equip_seq_id.ToString()] = e; }
					break;
				case "item":
					// made as the server makes one (its sell price, the item book), the reply's entry the amount received
					ServerPlayer.Item item = AddItem(present.uid, present.amount);
					items.Add(new ServerPlayer.Item { item_id = item.item_id, image_no = item.image_no, amount = present.amount, sell_price = item.sell_price, is_new = item.is_new });
					break;
				case "key":
					uint key = (uint)Common.GlobalWork.GetUnitItemEquipId(present.uid);
					p.Keys[key] = p.Keys.GetValueOrDefault(key) + present.amount;
					keys.Add(Obj("key_id", key, "amount", present.amount, "valid_time", KeyOpenSec));
					break;
			}
			p.Presents.Remove(present);
		}

		/// <summary>Whether the present's units fit in the player's unit box (UnitMax).</summary>
		bool Fits(ServerPlayer.Present present) => present.Kind != "unit" || Player.Units.Count + Math.Max(1, present.amount) <= Player.UnitMax;

		/// <summary>The receive answer; after experience (EXP) it carries the player's level values (SPresentExpData).</summary>
		object GiftResult(int result, List<object> units, List<object> items, List<object> keys, Dictionary<string, object> equips, bool exp = false)
		{
			ServerPlayer p = Player;
			object expData = !exp ? null : Obj("lv", p.Lv, "exp", p.Exp, "level_up_exp", p.LevelUpExp - p.Exp, "stamina", p.Stamina, "stamina_max_time", p.StaminaMaxTime,
				"arena_ticket", p.ArenaTicket, "arena_ticket_max_time", p.ArenaTicketMaxTime, "lv_param", Obj("friend_max", p.FriendMax, "cost_max", p.Cost, "stamina_max", p.StaminaMax));
			return Obj("result", result, "unitList", units.Count > 0 ? units : null, "equipList", equips.Count > 0 ? equips : null, "itemList", items.Count > 0 ? items : null,
				"keyList", keys.Count > 0 ? keys : null, "money", p.Money, "fp", p.Fp, "stone_total", p.Stone, "hawk_soul", p.Hawk, "prev_friend_max", p.FriendMax,
				"friend_max", p.FriendMax, "recover_ticket", p.RaidTicket, "exp_data", expData);
		}

		void AddItems()
		{
			// presents
			On("Gifts/getGiftList", req => Obj("presentList", Player.Presents));
			On("Gifts/getGift", req =>
			{
				ulong id = (ulong)Num(req, "id");
				ServerPlayer.Present present = Player.Presents.Find(x => x.id == id);
				var units = new List<object>(); var items = new List<object>(); var keys = new List<object>(); var equips = new Dictionary<string, object>();
				if (present == null) return GiftResult(1, units, items, keys, equips);	// NG_TIME_IS_OVER: gone
				if (!Fits(present)) return GiftResult(3, units, items, keys, equips);	// NG_CHARA_IS_OVER: the unit box is full, the present stays
				Claim(present, units, items, keys, equips);
				return GiftResult(0, units, items, keys, equips, present.Kind == "exp");
			});
			On("Gifts/getGiftAllType", req =>
			{
				int tab = (int)Num(req, "type");
				var units = new List<object>(); var items = new List<object>(); var keys = new List<object>(); var equips = new Dictionary<string, object>();
				int amount = 0; bool exp = false, some = false;
				foreach (ServerPlayer.Present present in Player.Presents.ToArray())
					if (InTab(present, tab) && Fits(present)) { Claim(present, units, items, keys, equips); amount++; exp |= present.Kind == "exp"; }
					else some |= InTab(present, tab);
				var body = (Dictionary<string, object>)GiftResult(some ? 2 : 0, units, items, keys, equips, exp);	// NG_SOME_IS_OVER: units past the box stay
				body["amount"] = amount;
				body["presentList"] = Player.Presents;
				return body;
			});

			// formation
			On("Quests/setPlayerBattleData", req =>
			{
				Player.DeckNo = (int)Num(req, "deck_no", Player.DeckNo);
				JsonData decks = Inner(req, "partyDeckList");
				if (decks != null && decks.IsArray && decks.Count > 0) Player.Decks = JsonMapper.ToObject<List<ServerPlayer.Deck>>(decks.ToJson());
				JsonData form = Inner(req, "itemFormation");
				if (form != null && form.IsArray && form.Count > 0) Player.ItemFormation = JsonMapper.ToObject<List<ServerPlayer.Slot>>(form.ToJson());
				return Obj("result", true);
			});
			On("Units/setPartyForm", req =>
			{
				Player.DeckNo = (int)Num(req, "deck_no", Player.DeckNo);
				JsonData decks = Inner(req, "partyDeckList");
				if (decks != null && decks.IsArray && decks.Count > 0) Player.Decks = JsonMapper.ToObject<List<ServerPlayer.Deck>>(decks.ToJson());
				return Obj("result", true);
			});
			On("Bases/setItemForm", req =>
			{
				JsonData form = Inner(req, "itemFormation");
				if (form != null && form.IsArray && form.Count > 0) Player.ItemFormation = JsonMapper.ToObject<List<ServerPlayer.Slot>>(form.ToJson());
				return Obj("result", true);
			});

			// units
			On("Units/sale", req =>
			{
				JsonData list = Inner(req, "unitSeqIdList");
				if (list != null && list.IsArray)
					for (int i = 0; i < list.Count; i++)
					{
						long seq = long.Parse(list[i].ToString());
						ServerPlayer.Unit u = Player.Units.Find(x => x.unit_seq_id == seq);
						if (u != null) { Player.Money += u.sell_price; Player.Units.Remove(u); }
					}
				return Obj("money", Player.Money);
			});
			On("Units/setFavorite", req =>
			{
				JsonData list = Inner(req, "unitList");
				if (list != null && list.IsArray)
					for (int i = 0; i < list.Count; i++)
					{
						long seq = Num(list[i], "seqId");
						ServerPlayer.Unit u = Player.Units.Find(x => x.unit_seq_id == seq);
						if (u != null) u.is_favorite = (int)Num(list[i], "flag");
					}
				return Obj();
			});

			// shop (stone purchases go through billing, which stays unpaid)
			On("Shops/getItemList", req => Obj("shop_item_list", ShopItems(), "mode_close_flags", Obj("stone_close_flag", false, "kenka_close_flag", false)));
			On("Shops/recoverStamina", req =>
			{
				int result = 1;	// NG_STAMINA_MAX
				if (Player.Stamina < Player.StaminaMax && Player.Stone >= 1) { Player.Stone -= 1; Player.Stamina = Player.StaminaMax; result = 0; }
				else if (Player.Stamina < Player.StaminaMax) return ApiReply.Error(NETWORK_RESPONSE_ID.SRC_ERROR_SHORTAGE);
				return Obj("result", result, "stone_total", Player.Stone, "open_type", 0, "shop_item_list", ShopItems(),
					"player_data", Obj("stamina", Player.Stamina, "stamina_max_time", Player.StaminaMaxTime));
			});
			On("Shops/addUnitCapacity", req => Capacity(req, 10001, ref Player.UnitMax, "unit_max"));
			On("Shops/addItemCapacity", req => Capacity(req, 10002, ref Player.ItemMax, "item_max"));
			On("Shops/addEquipCapacity", req => Capacity(req, 10003, ref Player.EquipMax, "equip_max"));

			// profile
			On("Menus/setName", req => { Player.Nickname = Str(req, "setText") ?? Player.Nickname; return Obj("result", true, "setText", Player.Nickname); });
			On("Menus/setComment", req => { Player.Comment = Str(req, "setText") ?? Player.Comment; return Obj("result", true, "setText", Player.Comment); });
		}

		/// <summary>A capacity item bought (si_uid, the shop's item si): the places grow by the item's listed amount.</summary>
		object Capacity(JsonData req, uint si, ref int max, string key)
		{
			var item = ((List<object>)ShopItems()).Cast<Dictionary<string, object>>().FirstOrDefault(x => (uint)x["si_id"] == si && (uint)x["si_uid"] == Num(req, "si_uid"));
			if (item == null) return ApiReply.Error(NETWORK_RESPONSE_ID.SRC_ERROR_SHOP_ITEM_INVALID);
			if (Player.Stone < 1) return ApiReply.Error(NETWORK_RESPONSE_ID.SRC_ERROR_SHORTAGE);
			Player.Stone -= 1;
			max += (int)item["amount"];
			return Obj(key, max, "stone_total", Player.Stone, "open_type", 0, "shop_item_list", ShopItems());
		}
	}
}
