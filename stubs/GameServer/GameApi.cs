// Stand-in for the game server: the API endpoints, keyed by "Controller/action" (case-insensitive), each computing the
// body its response class reads from the request and the one in-memory player. Unknown actions answer OK with "{}".
using System;
using System.Collections.Generic;
using System.Reflection;
using LitJson;

namespace GameServer
{
	public sealed partial class GameApi
	{
		readonly Dictionary<string, Func<JsonData, object>> m_actions = new Dictionary<string, Func<JsonData, object>>(StringComparer.OrdinalIgnoreCase);

		public ServerPlayer Player { get; set; } = new ServerPlayer();
		/// <summary>Title background id for Clients/getTitleScreen (0: none, no download).</summary>
		public int TitleBgId { get; set; }
		/// <summary>When set, every API call answers SRC_MAINTENANCE with this message.</summary>
		public string Maintenance { get; set; }
		/// <summary>Actions answered by the fallback "{}" (not implemented here).</summary>
		public List<string> Unhandled { get; } = new List<string>();

		public GameApi()
		{
			AddTitle();
			AddMypage();
			AddItems();
			AddQuests(); AddBattles(); AddGacha(); AddShop(); AddBases(); AddUnits(); AddFriends(); AddMenus(); AddKenkas(); AddRaids();
		}

		/// <summary>Adds or replaces an endpoint (e.g. from a test); answers the one it replaces.</summary>
		public Func<JsonData, object> On(string action, Func<JsonData, object> handler)
		{
			m_actions.TryGetValue(action, out Func<JsonData, object> old);
			m_actions[action] = handler;
			return old;
		}

		public ApiReply Call(string action, string json)
		{
			if (Maintenance != null)
				return new ApiReply { Status = NETWORK_RESPONSE_ID.SRC_MAINTENANCE, Body = JsonMapper.ToJson(new Dictionary<string, object> { { "msg", Maintenance } }) };
			JsonData req = null;
			if (!string.IsNullOrEmpty(json)) { try { req = JsonMapper.ToObject(json); } catch (JsonException) { } }
			// A session other than the last one logins/getToken gave has expired (logins/* carry the temporary one).
			string session = Str(req, "sessionId");
			if (session != null && Player.SessionId != null && session != Player.SessionId && !action.StartsWith("logins/", StringComparison.OrdinalIgnoreCase))
				return ApiReply.Error(NETWORK_RESPONSE_ID.SRC_ERROR_SESSION);
			if (!m_actions.TryGetValue(action, out Func<JsonData, object> f))
			{
				Unhandled.Add(action);
				return ApiReply.Ok("{}");
			}
			object body = f(req);
			return body as ApiReply ?? ApiReply.Ok(body);
		}

		/// <summary>Sets the state from a settings file (a JSON object): each key names a public field or property of the player
		/// (ServerPlayer) or of this API, set to the key's value; "Units", "Items" and "Equips" list ids, each made as the server makes one
		/// ("Units" also objects: a unit's fields, such as {"unit_id": 1, "lv": 30, "open_evolve_sec": 3600}, over the new unit's).</summary>
		public void Settings(string json)
		{
			JsonData s = JsonMapper.ToObject(json);
			foreach (string key in s.Keys)
			{
				JsonData v = s[key];
				if (key == "Units" || key == "Items" || key == "Equips")
					for (int i = 0; i < v.Count; i++)
					{
						JsonData e = v[i];
						ulong id = ulong.Parse((e.IsObject ? e["unit_id"] : e).ToString());
						if (key == "Units") GainUnit(id, out _);
						else if (key == "Items") AddItem(Uid(GlobalType.Item, id), 1);
						else NewEquip(Uid(GlobalType.Equip, id));
						if (key == "Units" && e.IsObject)
							foreach (string k in e.Keys)
							{
								FieldInfo uf = typeof(ServerPlayer.Unit).GetField(k) ?? throw new ArgumentException("no such unit field: " + k);
								uf.SetValue(Player.Units[^1], Value(e[k], uf.FieldType));
							}
					}
				else if (typeof(ServerPlayer).GetField(key) is FieldInfo f) f.SetValue(Player, Value(v, f.FieldType));
				else if ((typeof(ServerPlayer).GetProperty(key) ?? typeof(GameApi).GetProperty(key)) is PropertyInfo p)
					p.SetValue(p.DeclaringType == typeof(GameApi) ? this : Player, Value(v, p.PropertyType));
				else throw new ArgumentException("no such setting: " + key);
			}
		}
		/// <summary>A setting's value as the member's type, by .NET's own JSON reader: a number as any numeric type (a ulong id too), dictionaries
		/// keyed by numbers, records by their public fields (LitJson's mapper keys by strings only and reads no long into a ulong).</summary>
		static object Value(JsonData v, Type t) => System.Text.Json.JsonSerializer.Deserialize(v?.ToJson() ?? "null", t, SettingJson);
		static readonly System.Text.Json.JsonSerializerOptions SettingJson = new System.Text.Json.JsonSerializerOptions { IncludeFields = true,
			NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowReadingFromString };

		// ---- request helpers ----
		static string Str(JsonData req, string key) => req != null && req.IsObject && req.Keys.Contains(key) && req[key] != null ? req[key].ToString() : null;
		static long Num(JsonData req, string key, long def = 0) => long.TryParse(Str(req, key), out long v) ? v : def;
		/// <summary>A field the game sends as a JSON string holding JSON (JsonMapper.ToJson(list)), or as JSON itself.</summary>
		static JsonData Inner(JsonData req, string key)
		{
			if (req == null || !req.IsObject || !req.Keys.Contains(key) || req[key] == null) return null;
			JsonData v = req[key];
			return v.IsString ? JsonMapper.ToObject((string)v) : v;
		}
		/// <summary>A record's public fields as a JSON object, to add keys to (e.g. SUnit_gacha's "first").</summary>
		static Dictionary<string, object> Fields(object o)
		{
			var d = new Dictionary<string, object>();
			foreach (var f in o.GetType().GetFields()) d[f.Name] = f.GetValue(o);
			return d;
		}
		static Dictionary<string, object> Obj(params object[] kv)
		{
			var d = new Dictionary<string, object>();
			for (int i = 0; i + 1 < kv.Length; i += 2) d[(string)kv[i]] = kv[i + 1];
			return d;
		}

		// ---- title to home: login, player, tutorial ----
		void AddTitle()
		{
			On("Clients/getTitleScreen", req => Obj("bg_img_id", TitleBgId));
			On("logins/getVersion", req => Obj("app_version", 0));
			On("logins/getTemporary", req =>
			{
				Player.UserId = Str(req, "userId") ?? Player.UserId;
				Player.TempSessionId = "tmp-" + Guid.NewGuid().ToString("N");
				return Obj("oauth_token", "token-" + Player.UserId, "oauth_token_secret", "secret", "session_id", Player.TempSessionId, "uc", (long)Player.Uc);
			});
			On("logins/getToken", req =>
			{
				Player.SessionId = "ses-" + Guid.NewGuid().ToString("N");
				return Obj("session_id", Player.SessionId);
			});
			On("titles/deleteUserMemCache", req => Obj());
			On("Logins/createPlayer", req =>
			{
				bool create = !Player.Created;
				Player.Created = true;
				LoginDay();
				Player.Uc++;
				return Obj("uc", (long)Player.Uc, "is_create", create, "title_data", Obj("tutorial", 0));
			});
			On("Tutorials/getFlag", req =>
			{
				var flags = new Dictionary<string, object>();
				foreach (var kv in Player.TutorialFlags) flags[kv.Key.ToString()] = kv.Value;
				return Obj("tutoFlgs", flags, "qestIDs", Player.TutorialQuestIds);
			});
			On("Tutorials/setFlag", req =>
			{
				uint no = (uint)Num(req, "flagNo");
				Player.TutorialFlags.TryGetValue(no >> 6, out long word);
				Player.TutorialFlags[no >> 6] = word | (1L << (int)(no & 0x3f));
				return Obj();
			});
		}
	}
}
