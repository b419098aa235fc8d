// Stand-in for the game's server (not rebuilt): takes every path the client posts to, in the client's wire format, and keeps
// users, sessions and what each user set or reported in memory, and each account's limits, characters, memoria and items
// from the data file at its creation, as they now stand; the shops, login bonuses, speedrun areas and quests that it
// offers, a new account's starting inventory and the party presets that an account has are its data file,
// game_data.json; other calls answer a success (result 1) alone. It is the resource server too: a GET answers the file
// of that path in the repository's resources folder, any other path an empty file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

namespace Server
{
	/// <summary>
	/// A request is POST base_url + path with one form field, seven_request_parameter: the text "k1=v1&amp;k2=v2&amp;" in
	/// Base64, that Base64 text AES-CBC encrypted (iv DUMMY_MODE) and in Base64 again. The answer is the JSON
	/// {"response": {...}, "error": null | {code, message, command}} AES-CBC encrypted and in Base64. Keys: see FixedKey;
	/// every other call is answered under the key that the user's session got at user/login. A GET is a resource: see
	/// Resource.
	/// </summary>
	public sealed class GameServer : IDisposable
	{
		const string DUMMY_TYPE = "dummy_type_key_for_no_session_32";		//!< key before a session
		const string DUMMY_MODE = "dummy_mode_iv_16";						//!< the iv of everything
		const string GAME_VERSION_KEY = "game_version_key_for_check_32byt";	//!< key of system/get_game_version
		const string FIELD = "seven_request_parameter";					//!< the request's one form field
		const string MASTER_PATH = "data/master/";						//!< the master dictionary files, served in their file format
		const string MASTER_HEAD = "master:";							//!< the seven characters that the client skips in such a file
		const string KEY_CHARS = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
		const int COMMAND_OTHER = 0;		//!< the caller's failure handler shows the message
		const int COMMAND_RESTART = 1;		//!< the client goes back to the title
		const int COMMAND_MAINTENANCE = 2;	//!< the same, as maintenance
		const int COMMAND_RETRY = 3;		//!< the client offers to send the call again

		class User
		{
			public string auth_id;
			public string uuid;
			public string name;
			public string friend_id;		//!< the code others find and follow the user by
			public List<User> follows = new List<User>();
			public string access_token;		//!< what user/register linked, for user/inherit
			public string session_id;		//!< the last login's session; an older one is no longer valid
			public HashSet<DateTime> login_days = new HashSet<DateTime>();	//!< the days (UTC) that the user logged in on
			public int mission_id;			//!< the quest that the user started last
			public HashSet<int> cleared = new HashSet<int>();	//!< the quests whose result the user reported as a clear
			public JsonNode account;		//!< the limits, characters, memoria and items: the data file's new_account at the account's creation, as they now stand
			public Dictionary<string, Dictionary<string, string>> stored = new Dictionary<string, Dictionary<string, string>>();	//!< fields of set/update calls by what they set
		}

		readonly HttpListener listener_ = new HttpListener();
		readonly List<User> users_ = new List<User>();
		readonly Dictionary<string, string> session_keys_ = new Dictionary<string, string>();	//!< every session given out, with its key
		readonly string resources_ = Path.Combine(AppContext.BaseDirectory, "resources");		//!< the resources folder, copied beside the server by its project
		readonly JsonNode data_ = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "game_data.json")));	//!< the shops and their products, login bonuses, speedrun areas, quests, starting inventory and party presets, copied beside the server too

		public string base_url { get; }
		public string aterm_url { get; set; }	//!< the account site's address (AccountSite), which the program that starts both sets

		public GameServer(int port)
		{
			base_url = "http://127.0.0.1:" + port + "/";
			listener_.Prefixes.Add(base_url);
			listener_.Prefixes.Add("http://localhost:" + port + "/");	// the same loopback, as a setting may name it
			listener_.Start();
			new Thread(Serve) { IsBackground = true, Name = "GameServer" }.Start();
		}

		public void Stop()
		{
			if (listener_.IsListening) listener_.Stop();
			listener_.Close();
		}

		public void Dispose() { Stop(); }

		/// <summary>
		/// Answers one request at a time, so the users need no lock.
		/// </summary>
		void Serve()
		{
			while (true)
			{
				HttpListenerContext ctx;
				try { ctx = listener_.GetContext(); }
				catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException) { return; }
				string path = ctx.Request.Url.AbsolutePath.TrimStart('/');
				try
				{
					if (ctx.Request.HttpMethod == "GET")
					{
						Resource(ctx, path);
						continue;
					}
					string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
					Answer(ctx, path, Pairs(body, true).GetValueOrDefault(FIELD, string.Empty));
				}
				catch (Exception e)
				{
					Console.WriteLine(path + ": " + e.Message);
					// a request whose client has gone, or still open when the server stops, has no answer to give
					try
					{
						ctx.Response.StatusCode = 500;
						ctx.Response.Close();
					}
					catch (Exception) { ctx.Response.Abort(); }
				}
			}
		}

		/// <summary>
		/// The key of a path's answer whatever the session: GAME_VERSION_KEY, DUMMY_TYPE, or "" for the two unencrypted
		/// answers; null for the rest, which take the session's key. Every request is under DUMMY_TYPE but the version's.
		/// </summary>
		static string FixedKey(string path)
		{
			switch (path)
			{
			case "system/get_game_version": return GAME_VERSION_KEY;
			case "system/get_infomation":
			case "system/get_infomation_list": return string.Empty;
			case "user/create_user":
			case "user/login":
			case "user/inherit":
			case "system/resource_version":
			case "master/get_dictionary": return DUMMY_TYPE;
			case "debug/open_all_mission":
			case "debug/open_all_still":
			case "debug/open_oneday_still": return null;
			}
			if (path.StartsWith("test/") || path.StartsWith("debug/") && !path.StartsWith("debug/cause_")) return DUMMY_TYPE;
			return null;
		}

		void Answer(HttpListenerContext ctx, string path, string value)
		{
			string key = FixedKey(path);
			string text = Crypt(key == GAME_VERSION_KEY ? key : DUMMY_TYPE, Convert.FromBase64String(value), false);
			Dictionary<string, string> fields = Pairs(Encoding.UTF8.GetString(Convert.FromBase64String(text)), false);

			User user = null;
			JsonObject error = null;
			if (key == null)
			{
				// found by session_id, else (a few calls send no session) by auth_id or uuid
				if (fields.TryGetValue("session_id", out string session_id))
				{
					user = users_.Find(u => u.session_id == session_id);
					key = session_keys_.GetValueOrDefault(session_id);
				}
				else
				{
					string auth_id = fields.GetValueOrDefault("auth_id"), uuid = fields.GetValueOrDefault("uuid");
					user = users_.FindLast(u => u.session_id != null && (auth_id != null && u.auth_id == auth_id || uuid != null && u.uuid == uuid));
					key = user == null ? null : session_keys_[user.session_id];
				}
				// a session that a later login replaced is answered under its own key; one never given out can only be
				// answered under the key of no session
				key = key ?? DUMMY_TYPE;
				if (user == null) error = Error(COMMAND_RESTART, "The session is no longer valid.");
			}
			JsonObject response = error == null ? Handle(path, fields, user, ref error) : null;

			string json = new JsonObject { ["response"] = error == null ? response : new JsonObject(), ["error"] = error }.ToJsonString();
			Console.WriteLine(path + (error == null ? string.Empty : " -> error, command " + error["command"]));
			ctx.Response.ContentType = "text/plain; charset=utf-8";
			ctx.Response.Close(Encoding.UTF8.GetBytes(key == string.Empty ? json : Crypt(key, Encoding.UTF8.GetBytes(json), true)), false);
		}

		/// <summary>
		/// The resource server's answer: the file of that path in the resources folder, a master dictionary file (its plain
		/// JSON in the folder) in the format that the client reads (MASTER_HEAD, then the JSON encrypted under DUMMY_TYPE, in
		/// hex), and for any other path an empty file (blank art and sound).
		/// </summary>
		void Resource(HttpListenerContext ctx, string path)
		{
			string file = Path.Combine(resources_, path);
			byte[] data = File.Exists(file) ? File.ReadAllBytes(file) : new byte[0];
			if (data.Length > 0 && path.StartsWith(MASTER_PATH))
				data = Encoding.UTF8.GetBytes(MASTER_HEAD + Convert.ToHexString(Convert.FromBase64String(Crypt(DUMMY_TYPE, data, true))));
			Console.WriteLine(path + (File.Exists(file) ? string.Empty : " -> empty"));
			ctx.Response.Close(data, false);
		}

		/// <summary>
		/// The call itself: users and sessions, then the plain rule that a set_X/update_X call stores its fields as the
		/// user's X and a get_X call answers the user's X.
		/// </summary>
		JsonObject Handle(string path, Dictionary<string, string> fields, User user, ref JsonObject error)
		{
			var response = new JsonObject { ["result"] = 1 };
			switch (path)
			{
			case "system/get_game_version":
				response["game_url"] = base_url;
				response["resource_url"] = base_url;	// it hosts the resources too
				response["info_url"] = base_url;	// and the web pages' place (the web view stand-in shows none)
				response["aterm_url"] = aterm_url;	// the account transfer's sign-in and token calls
				break;
			case "user/create_user":
				user = new User { auth_id = Guid.NewGuid().ToString("N"), uuid = fields.GetValueOrDefault("uuid"), name = fields.GetValueOrDefault("name"), friend_id = (users_.Count + 1).ToString("D8"),
					account = data_["new_account"].DeepClone() };
				users_.Add(user);
				response["auth_id"] = user.auth_id;
				response["user_data"] = UserData(user);
				break;
			case "user/login":
				user = users_.Find(u => u.auth_id == fields.GetValueOrDefault("auth_id"));
				if (user == null)
				{
					error = Error(COMMAND_OTHER, "No such user.");
					break;
				}
				user.uuid = fields.GetValueOrDefault("uuid") ?? user.uuid;	// the device that logged in last, as after an inherit
				user.session_id = Guid.NewGuid().ToString("N");
				session_keys_[user.session_id] = RandomNumberGenerator.GetString(KEY_CHARS, 32);
				response["session_id"] = user.session_id;
				response["encryption_key"] = session_keys_[user.session_id];
				response["is_tutorial"] = int.Parse(user.stored.GetValueOrDefault("tutorial/flag")?.GetValueOrDefault("flag") ?? "0");
				user.login_days.Add(DateTime.UtcNow.Date);
				break;
			case "user/inherit":
				user = users_.Find(u => u.access_token != null && u.access_token == fields.GetValueOrDefault("access_token"));
				if (user == null)
				{
					error = Error(COMMAND_OTHER, "No user is registered for this account.");
					break;
				}
				response["auth_id"] = user.auth_id;
				break;
			case "user/register":
				user.access_token = fields.GetValueOrDefault("access_token");
				break;
			case "user/rename":
				user.name = fields.GetValueOrDefault("new_name");
				break;
			case "user/get_user_data":
				response["user_data"] = UserData(user);
				break;
			case "user/get_stamina":
				response["stamina_list"] = Stamina();
				break;
			case "user/get_login_bonus":
				LoginBonus(response, user, Int(fields, "login_bonus_id"));
				break;
			case "home/get_info":
				// the contents that the client reads by index (open_list, 0 to 2), none open: their opening rests on
				// quests' outcomes, which the stand-in doesn't decide
				response["open_list"] = new JsonArray(0, 0, 0);
				// the speedrun's first adventure seen: what the client's user/update_open_speed_run_flag stored after it
				response["play_adv_flag"] = user.stored.ContainsKey("user/open_speed_run_flag") ? 1 : 0;
				response["banner_list"] = new JsonArray();
				response["demo_list"] = new JsonArray();
				break;
			case "launcher/get_launcher":
				// a record for each of the home's launcher buttons (LauncherButtonType, read by index), nothing new in any
				response["launcher_list"] = new JsonArray(Enumerable.Range(0, 9).Select(i => (JsonNode)new JsonObject { ["new_badge"] = 0, ["pop_up_flag"] = 0 }).ToArray());
				break;
			case "character/get_character_data":
				// the character of that id among the account's
				response["character_data"] = Of(user.account["characters"], "master_id", Int(fields, "character_id"));
				break;
			case "character/get_episode_list":
				// the character's episodes of the data file
				response["episodes"] = Of(data_["episodes"], "character_id", Int(fields, "character_id"));
				break;
			case "user/get_event_episode":
				response["episode_list"] = data_["event_episodes"].DeepClone();
				break;
			case "character/get_intimacy_reward_info":
				// a character's rewards by intimacy: the stand-in holds none
				response["reward_info"] = new JsonArray();
				break;
			case "dungeon/get_area":
				// the speedrun's areas of the data file, none open (status 0): their opening rests on outcomes, which the
				// stand-in doesn't decide; no stills, no banners
				response["area_list"] = data_["speedrun_areas"].DeepClone();
				response["user_still_info"] = new JsonArray();
				response["banner_info"] = new JsonArray();
				break;
			case "quest/get_party":
				// the party presets that an account has (the data file's), beside what the user's set_party stored
				response["party_preset_data"] = data_["party_presets"].DeepClone();
				goto default;
			case "memoria/get_all_inventory":
				// the account's memoria and characters
				foreach (string list in new[] { "costumes", "weapons", "characters" }) response[list] = user.account[list].DeepClone();
				break;
			case "character/get_character_list":
				response["character_data"] = user.account["characters"].DeepClone();
				break;
			case "quest/get_opened_quest":
				// the data file's quests, each cleared (status 2) once the user has reported it so, else open
				response["mission_ids"] = new JsonArray(data_["quests"].AsArray().Select(q => (JsonNode)new JsonObject { ["released_id"] = (int)q["mission_id"],
					["status"] = user.cleared.Contains((int)q["mission_id"]) ? 2 : 1 }).ToArray());
				break;
			case "quest/quest_start":
				// the floor of that quest in the data file; another quest's floor has nothing on it
				user.mission_id = Int(fields, "mission_id");
				response["floorData"] = data_["quests"].AsArray().FirstOrDefault(q => (int)q["mission_id"] == user.mission_id)?["floorData"].DeepClone();
				break;
			case "quest/quest_result":
				// a result of a clear (1, or 2 with its bonus) marks the quest last started as cleared
				if (Int(fields, "resultStatus") >= 1) user.cleared.Add(user.mission_id);
				break;
			case "shop/get_package_list_from_home":
				response["package_list"] = new JsonArray();
				break;
			case "shop/get_shop_list":
				response["shop_info"] = data_["shops"].DeepClone();
				break;
			case "shop/get_product_list":
				// the data file's products of that shop
				response["shop_item_list"] = Of(data_["products"], "manage_shop_id", Int(fields, "manage_shop_id"));
				break;
			case "debug/cause_restart":
			case "debug/cause_maintenance":
			case "debug/cause_failed":
			case "debug/cause_error":
				// the client's own calls for an error answer: restart, maintenance, retry, other
				error = Error(path.EndsWith("restart") ? COMMAND_RESTART : path.EndsWith("maintenance") ? COMMAND_MAINTENANCE
					: path.EndsWith("failed") ? COMMAND_RETRY : COMMAND_OTHER, "Error caused by " + path + ".");
				break;
			case "follow/find_user":
			case "follow/add_user":
			case "follow/release_user":
				User target = users_.Find(u => u.friend_id == fields.GetValueOrDefault("target_friend_code"));
				if (target == null)
				{
					error = Error(COMMAND_OTHER, "No user has this code.");
					break;
				}
				if (path == "follow/find_user") response["user_list"] = Users(new[] { target }, 0, 1);
				user.follows.Remove(target);
				if (path == "follow/add_user") user.follows.Add(target);
				break;
			case "follow/get_user_list":
				response["user_list"] = Users(user.follows, Int(fields, "offset"), Int(fields, "count"));
				response["follower_count"] = users_.Count(u => u.follows.Contains(user));
				break;
			case "follow/get_recommend_user_list":
				response["user_list"] = Users(users_.Where(u => u != user && !user.follows.Contains(u)), Int(fields, "offset"), Int(fields, "count"));
				break;
			default:
				if (user == null) break;
				int cut = path.LastIndexOf('/') + 1;
				string verb = path.Substring(cut).Split('_')[0];
				string what = path.Substring(0, cut) + path.Substring(Math.Min(path.Length, cut + verb.Length + 1));
				if (verb == "set" || verb == "update")
					user.stored[what] = fields.Where(f => f.Key != "session_id" && f.Key != "auth_id" && f.Key != "uuid").ToDictionary(f => f.Key, f => f.Value);
				else if (verb == "get" && user.stored.TryGetValue(what, out Dictionary<string, string> stored))
					foreach (var f in stored) response[f.Key] = f.Value;
				break;
			}
			return response;
		}

		/// <summary>
		/// The user at the first rank (the rank table runs from 1), the account's limits and items, the login bonus that the
		/// user has: the first of the data file's, and a launcher record for each of the user's characters, nothing new in any.
		/// </summary>
		JsonObject UserData(User user)
		{
			return new JsonObject { ["user_info"] = new JsonObject { ["name"] = user.name ?? string.Empty, ["friend_id"] = user.friend_id, ["level"] = 1 },
				["costume_max"] = user.account["costume_max"].DeepClone(), ["weapon_max"] = user.account["weapon_max"].DeepClone(), ["item_list"] = user.account["items"].DeepClone(),
				["stamina_list"] = Stamina(), ["login_bonus_id"] = data_["login_bonuses"][0]["login_bonus_id"].DeepClone(),
				["character_launcher"] = new JsonArray(user.account["characters"].AsArray().Select(c => (JsonNode)new JsonObject { ["master_id"] = c["master_id"].DeepClone(), ["launcher"] = new JsonObject() }).ToArray()) };
		}

		/// <summary>
		/// The login bonus of that id in the data file, at the user's day in it: the count of the user's login days, its
		/// days taken over again from the first after the last; the next day's item, none (item_id 0) on the last day. An
		/// id that the file lacks has the success alone.
		/// </summary>
		void LoginBonus(JsonObject response, User user, int login_bonus_id)
		{
			JsonNode bonus = data_["login_bonuses"].AsArray().FirstOrDefault(b => (int)b["login_bonus_id"] == login_bonus_id);
			if (bonus == null) return;
			JsonArray days = bonus["days"].AsArray();
			int day = (user.login_days.Count - 1) % days.Count + 1;
			response["login_bonus_info"] = new JsonObject { ["login_bonus_id"] = login_bonus_id, ["login_days"] = day, ["login_bonus_data"] = days.DeepClone() };
			response["next_day_login_bonus_data"] = day < days.Count ? days[day].DeepClone() : new JsonObject();
			foreach (string color in new[] { "title_color", "title_frame_color", "window_color" }) response[color] = bonus[color].DeepClone();
		}

		/// <summary>
		/// The two records that the client reads by index (stamina, arena points), with nothing in them.
		/// </summary>
		static JsonArray Stamina()
		{
			return new JsonArray(new JsonObject(), new JsonObject());
		}

		static JsonArray Users(IEnumerable<User> users, int offset, int count)
		{
			return new JsonArray(users.Skip(offset).Take(count).Select(u => (JsonNode)new JsonObject { ["friend_code"] = u.friend_id, ["name"] = u.name ?? string.Empty }).ToArray());
		}

		/// <summary>
		/// The records of a list of the data file whose field of that name holds that id.
		/// </summary>
		static JsonArray Of(JsonNode list, string field, int id)
		{
			return new JsonArray(list.AsArray().Where(record => (int)record[field] == id).Select(record => record.DeepClone()).ToArray());
		}

		static int Int(Dictionary<string, string> fields, string name)
		{
			return int.TryParse(fields.GetValueOrDefault(name), out int i) ? i : 0;
		}

		static JsonObject Error(int command, string message)
		{
			return new JsonObject { ["code"] = command.ToString(), ["message"] = message, ["command"] = command };
		}

		/// <summary>
		/// "k1=v1&amp;k2=v2&amp;": split on '&amp;', then on the first '='.
		/// </summary>
		static Dictionary<string, string> Pairs(string text, bool url_encoded)
		{
			var pairs = new Dictionary<string, string>();
			foreach (string pair in text.Split('&', StringSplitOptions.RemoveEmptyEntries))
			{
				int eq = pair.IndexOf('=');
				string k = eq < 0 ? pair : pair.Substring(0, eq), v = eq < 0 ? string.Empty : pair.Substring(eq + 1);
				pairs[url_encoded ? WebUtility.UrlDecode(k) : k] = url_encoded ? WebUtility.UrlDecode(v) : v;
			}
			return pairs;
		}

		/// <summary>
		/// AES-CBC with PKCS7 padding, key and iv the UTF-8 bytes of their strings: encrypting gives Base64, decrypting the
		/// UTF-8 text.
		/// </summary>
		static string Crypt(string key, byte[] data, bool encrypt)
		{
			if (!encrypt && data.Length == 0) return string.Empty;
			using (Aes aes = Aes.Create())
			{
				aes.Key = Encoding.UTF8.GetBytes(key);
				aes.IV = Encoding.UTF8.GetBytes(DUMMY_MODE);
				return encrypt ? Convert.ToBase64String(aes.EncryptCbc(data, aes.IV))
					: Encoding.UTF8.GetString(aes.DecryptCbc(data, aes.IV));
			}
		}
	}
}
