// Stand-in for the game's server (not rebuilt): takes every path the client posts to, in the client's wire format, and keeps
// users, sessions and what each user set or reported in memory, and each account's limits, characters, memoria, items and
// party presets from the data file at its creation, as they now stand: the presets as quest/set_party and set_party_speedrun
// report them, less a memoria that leaves the account, the memoria and items as a powerup, evolution, limit break,
// awakening, lock or sale changes them at the master dictionaries' prices (resources/data/master), the items as a shop's
// purchase changes them at its product's price, the characters' intimacy and the items as a present adds and takes them.
// The shops, login bonuses, speedrun areas, quests, presents' values and intimacy rewards that it offers and a new account
// are its data file, game_data.json; other calls answer a success (result 1) alone. It is the resource server too:
// a GET answers the file of that path in the repository's resources folder, any other path an empty file.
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
		const int RACK_MAX = 10;			//!< a memoria's highest limit break (MemoriaInfoRack)
		const int MAGIC_STONE = 70400001;	//!< the item that a limit break without a material costs, one (MemoriaRaiseRackPage)
		const int ITEM_KIND_PRESENT = 17;	//!< the master's item kind of a present (GameDefine.ITEM_KIND)
		const int STRENGTHEN_STONE = 70200001;	//!< the powerup's stone, a third of which a sold memoria's levels give back (UserEquipParam.CalcSellValue)
		const int FREE_GEM = 70100001;		//!< the gems given
		const int PAID_GEM = 70100002;		//!< the gems bought with money
		const int GEM = 70100003;			//!< the gems' total, which a price names: the free and the paid gems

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
			public long last_login;			//!< when the user logged in last (unix seconds)
			public int mission_id;			//!< the quest that the user started last
			public HashSet<int> cleared = new HashSet<int>();	//!< the quests whose result the user reported as a clear
			public JsonNode account;		//!< the limits, characters, memoria, items and party presets: the data file's new_account at the account's creation, as they now stand
			public int last_preset_num;		//!< the party preset that quest/set_party reported last (1-based; 0 none)
			public Dictionary<int, int> last_presents = new Dictionary<int, int>();	//!< the present that each character was given last
			public Dictionary<string, Dictionary<string, string>> stored = new Dictionary<string, Dictionary<string, string>>();	//!< fields of set/update calls by what they set
		}

		readonly HttpListener listener_ = new HttpListener();
		readonly List<User> users_ = new List<User>();
		readonly Dictionary<string, string> session_keys_ = new Dictionary<string, string>();	//!< every session given out, with its key
		static readonly string resources_ = Path.Combine(AppContext.BaseDirectory, "resources");	//!< the resources folder, copied beside the server by its project
		readonly JsonObject master_ = Master();	//!< the master dictionaries' tables, whose prices the server applies
		readonly JsonNode data_ = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "game_data.json")));	//!< the shops and their products, login bonuses, speedrun areas, quests, presents, intimacy rewards and a new account, copied beside the server too

		public string base_url { get; }
		public string aterm_url { get; set; }	//!< the account site's address (AccountSite), which the program that starts both sets
		public DateTime? today { get; set; }	//!< the day that user/login counts as a login day: the UTC date, unless a test sets another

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
				user.login_days.Add(today ?? DateTime.UtcNow.Date);
				user.last_login = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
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
				// a character's rewards by intimacy: the data file's, the same for every character
				response["reward_info"] = data_["intimacy_rewards"].DeepClone();
				break;
			case "character/get_present":
				// the account's items of the master's present kind
				var present_ids = master_["item"].AsArray().Where(item => (int?)item["kind"] == ITEM_KIND_PRESENT).Select(item => (int)item["item_id"]).ToList();
				response["item_list"] = new JsonArray(user.account["items"].AsArray().Where(item => present_ids.Contains((int)item["master_id"])).Select(item => item.DeepClone()).ToArray());
				break;
			case "character/send_present":
				// one of the account's present taken and its value (the data file's) added to the character's intimacy;
				// whether the character likes it, whether it was the character's last present too, no birthday, and the
				// rewards (the data file's) of the intimacy reached, given to the account
				int present_id = Int(fields, "present_id"), character_id = Int(fields, "character_id");
				JsonNode present = data_["presents"].AsArray().FirstOrDefault(p => (int)p["master_id"] == present_id);
				JsonNode character = user.account["characters"].AsArray().FirstOrDefault(c => (int)c["master_id"] == character_id);
				if (present == null || character == null || !Pay(user, new[] { new JsonObject { ["master_id"] = present_id, ["num"] = 1 } }))
				{
					error = Error(COMMAND_OTHER, "The account holds no such present or character.");
					break;
				}
				int before = (int?)character["intimacy"] ?? 0, after = before + (int)present["intimacy"];
				character["intimacy"] = after;
				var rewards = data_["intimacy_rewards"].AsArray().Where(r => before < (int)r["intimacy"] && (int)r["intimacy"] <= after).SelectMany(r => r["item_list"].AsArray()).ToList();
				foreach (JsonNode item in rewards) Give(user, (int)item["master_id"], (int)item["num"]);
				response["add_result"] = new JsonArray(new JsonObject { ["master_id"] = character_id, ["intimacy"] = (int)present["intimacy"],
					["item"] = new JsonArray(rewards.Select(item => (JsonNode)new JsonObject { ["drop_id"] = item["master_id"].DeepClone(), ["drop_cnt"] = item["num"].DeepClone() }).ToArray()),
					["is_rankup"] = Rank(after) > Rank(before) ? 1 : 0 });
				response["is_like"] = present["like"].AsArray().Any(c => (int)c == character_id) ? 1 : 0;
				response["is_same_present"] = user.last_presents.GetValueOrDefault(character_id) == present_id ? 1 : 0;
				response["birthday_count"] = 0;
				user.last_presents[character_id] = present_id;
				break;
			case "user/get_user_info":
				// the name, rank and comment (what user/set_user_introduce stored) of the user with that code
				User shown = users_.Find(u => u.friend_id == fields.GetValueOrDefault("friend_id"));
				if (shown == null)
				{
					error = Error(COMMAND_OTHER, "No user has this code.");
					break;
				}
				response["name"] = shown.name ?? string.Empty;
				response["level"] = 1;
				response["intro"] = shown.stored.GetValueOrDefault("user/user_introduce")?.GetValueOrDefault("change_introduce") ?? string.Empty;
				break;
			case "dungeon/get_area":
				// the speedrun's areas of the data file, each open or not as the file has it: their opening rests on outcomes,
				// which the stand-in doesn't decide; no stills, no banners
				response["area_list"] = data_["speedrun_areas"].DeepClone();
				response["user_still_info"] = new JsonArray();
				response["banner_info"] = new JsonArray();
				break;
			case "quest/get_party":
				// the account's party presets, as set_party left them
				response["party_preset_data"] = user.account["party_presets"].DeepClone();
				response["last_preset_num"] = user.last_preset_num;
				break;
			case "quest/set_party":
			case "quest/set_party_speedrun":
				// the members and summon of one preset of the account's (preset_num, 1-based), whatever the mission; a
				// speedrun preset's of each of its three parties
				bool speedrun = path.EndsWith("speedrun");
				JsonNode preset = user.account[speedrun ? "speedrun_presets" : "party_presets"].AsArray()
					.FirstOrDefault(p => (int)p["party_preset_num"] == Int(fields, "preset_num"));
				if (preset == null)
				{
					error = Error(COMMAND_OTHER, "No such party preset.");
					break;
				}
				if (speedrun)
					preset["party"] = new JsonArray(Enumerable.Range(1, 3).Select(i => Party(new JsonObject(), fields, "party" + i + "_", "party" + i + "_summon_id")).ToArray());
				else
				{
					Party(preset, fields, "party", "summon_id");
					user.last_preset_num = Int(fields, "preset_num");
				}
				break;
			case "quest/get_party_speedrun":
				// the account's three speedrun presets, each of three parties, as set_party_speedrun left them
				for (int i = 0; i < 3; i++) response["party_preset_data" + (i == 0 ? string.Empty : (i + 1).ToString())] = user.account["speedrun_presets"][i].DeepClone();
				break;
			case "memoria/get_all_inventory":
				// the account's memoria and characters
				foreach (string list in new[] { "costumes", "weapons", "characters" }) response[list] = user.account[list].DeepClone();
				break;
			case "memoria/powerup":
			case "memoria/evolution":
			case "memoria/skill_level":
			case "memoria/awake":
			case "memoria/set_favorite":
				// the account's memoria of that instance changed as the request asks, at the master data's price: the memoria
				// as it now stands and the account's items
				JsonNode memoria = Memoria(user, Long(fields, fields.ContainsKey("base_id") ? "base_id" : "instance_id"));
				string refusal = memoria == null ? "No such memoria." : Raise(user, path, memoria, fields);
				if (refusal != null)
				{
					error = Error(COMMAND_OTHER, refusal);
					break;
				}
				response["equip_data"] = memoria.DeepClone();
				response["item_info"] = user.account["items"].DeepClone();
				break;
			case "memoria/dismantle":
				// each sold memoria of the account's gone, its dismantle items (the master's) given and a third of the stones
				// that its levels cost; the account's items
				foreach (JsonNode sold in (fields.GetValueOrDefault("costume") + "," + fields.GetValueOrDefault("weapon")).Split(',', StringSplitOptions.RemoveEmptyEntries)
					.Select(id => Memoria(user, long.Parse(id))).Where(m => m != null).ToList())
				{
					Remove(user, sold);
					foreach (JsonNode item in Row("dismantle", "master_id", (int)sold["master_id"])?["item_list"].AsArray() ?? new JsonArray())
						Give(user, (int)item["master_id"], (int)item["num"]);
					Give(user, STRENGTHEN_STONE, Enumerable.Range(2, (int)sold["level"] - 1).Sum(level => (int)master_["powerup"][level - 1]["num"]) / 3);
				}
				response["item_info"] = user.account["items"].DeepClone();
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
			case "shop/recover_item":
				// the data file's product of that sale item paid at its price from the account's items and its items given;
				// the account's items, and the user data to be fetched again (refresh_param 1)
				JsonNode product = data_["products"].AsArray().FirstOrDefault(p => (int)p["sale_item_id"] == Int(fields, "sale_item_id"));
				if (product == null || !Pay(user, new[] { new JsonObject { ["master_id"] = (int)product["pay_item_id"], ["num"] = (int)product["pay_count"] } }))
				{
					error = Error(COMMAND_OTHER, "The account cannot buy this product.");
					break;
				}
				for (int i = 0; i < product["item_id"].AsArray().Count; i++) Give(user, (int)product["item_id"][i], (int)product["count"][i]);
				response["diff_item"] = user.account["items"].DeepClone();
				response["add_memoria"] = new JsonArray();
				response["add_summon"] = new JsonArray();
				response["refresh_param"] = 1;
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

		/// <summary>
		/// Sets a party's four members (costume and weapon instance ids, of the fields PREFIX1_cos, PREFIX1_weapon, ...,
		/// PREFIX4_weapon) and summon as the client reads them, and gives it back.
		/// </summary>
		static JsonNode Party(JsonNode party, Dictionary<string, string> fields, string prefix, string summon_field)
		{
			party["party_data"] = new JsonArray(Enumerable.Range(1, 4).Select(i => (JsonNode)new JsonObject {
				["costume"] = long.Parse(fields[prefix + i + "_cos"]), ["weapon"] = long.Parse(fields[prefix + i + "_weapon"]) }).ToArray());
			party["summon_id"] = Int(fields, summon_field);
			return party;
		}

		/// <summary>
		/// Applies a memoria call to the account's memoria, paying its price from the account's items: a powerup's levels
		/// (cnt, up to the highest at the memoria's rarity, each the master's powerup row of the level reached), an
		/// evolution (to the next rarity at level 1, for the master's evolution row of the memoria, else of its kind: a
		/// weapon's attribute, a costume's id below 30000), a limit break (the rack raised by the material memoria's rack,
		/// the material consumed, or by one for a magic stone, up to RACK_MAX), an awakening (the master's awake_cost row's
		/// after_memoria_id, the materials consumed) or the lock turned over (status 0 and 2, or 4 and 5 for the main one).
		/// Gives why it refuses, or null.
		/// </summary>
		string Raise(User user, string path, JsonNode memoria, Dictionary<string, string> fields)
		{
			int id = (int)memoria["master_id"], rarity = (int)memoria["rarity"], level = (int)memoria["level"];
			switch (path)
			{
			case "memoria/powerup":
				int to = Math.Max(level, Math.Min(level + Int(fields, "cnt"), (int)master_["rarity"][id / 10000000 - 1]["max_level"][rarity - 1]));
				if (!Pay(user, Enumerable.Range(level + 1, to - level).Select(l => master_["powerup"][l - 1]))) return "Not enough items.";
				memoria["level"] = to;
				break;
			case "memoria/evolution":
				var rows = master_["evolution"].AsArray().Where(r => (int)r["rarity"] == rarity);
				JsonNode row = rows.FirstOrDefault(r => (int)r["memoria_id"] == id)
					?? rows.LastOrDefault(r => id / 10000000 == 2 ? (int)r["memoria_id"] < 30000 : (int)r["memoria_id"] == 30000 + id % 10);
				if (row == null) return "This memoria does not evolve.";
				if (!Pay(user, row["cost_item_list"].AsArray())) return "Not enough items.";
				memoria["rarity"] = rarity + 1;
				memoria["level"] = 1;
				break;
			case "memoria/skill_level":
				JsonNode material = Long(fields, "material_ids") == 0 ? null : Memoria(user, Long(fields, "material_ids"));
				if (material == null && Long(fields, "material_ids") != 0) return "No such memoria.";
				if (material == null && !Pay(user, new[] { new JsonObject { ["master_id"] = MAGIC_STONE, ["num"] = 1 } })) return "Not enough items.";
				if (material != null) Remove(user, material);
				memoria["rack"] = Math.Min((int)memoria["rack"] + ((int?)material?["rack"] ?? 1), RACK_MAX);
				break;
			case "memoria/awake":
				JsonNode awake = Row("awake_cost", "memoria_id", id);
				List<JsonNode> materials = fields.GetValueOrDefault("material_ids", string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries)
					.Select(m => Memoria(user, long.Parse(m))).ToList();
				if (awake == null) return "This memoria does not awaken.";
				if (materials.Contains(null)) return "No such memoria.";
				foreach (JsonNode used in materials) Remove(user, used);
				memoria["master_id"] = (int)awake["after_memoria_id"];
				break;
			case "memoria/set_favorite":
				int status = (int?)memoria["status"] ?? 0;
				memoria["status"] = status >= 4 ? 9 - status : 2 - status;
				break;
			}
			return null;
		}

		/// <summary>
		/// The account's memoria (costume or weapon) of that instance; null if it has none.
		/// </summary>
		static JsonNode Memoria(User user, long instance_id)
		{
			return user.account["costumes"].AsArray().Concat(user.account["weapons"].AsArray()).FirstOrDefault(m => (long)m["instance_id"] == instance_id);
		}

		/// <summary>
		/// Takes a memoria out of the account, and out of each slot of its party and speedrun presets that holds it (0, as
		/// in an empty slot).
		/// </summary>
		static void Remove(User user, JsonNode memoria)
		{
			memoria.Parent.AsArray().Remove(memoria);
			foreach (JsonNode slot in user.account["party_presets"].AsArray().Concat(user.account["speedrun_presets"].AsArray().SelectMany(p => p["party"].AsArray()))
				.SelectMany(party => party["party_data"].AsArray()))
				foreach (string field in new[] { "costume", "weapon" })
					if ((long)slot[field] == (long)memoria["instance_id"]) slot[field] = 0L;
		}

		/// <summary>
		/// Takes the costs (records of master_id and num) from the account's items if it holds them all; false if it lacks
		/// any.
		/// </summary>
		static bool Pay(User user, IEnumerable<JsonNode> costs)
		{
			var totals = costs.GroupBy(c => (int)c["master_id"]).ToDictionary(g => g.Key, g => g.Sum(c => (int)c["num"]));
			if (totals.Any(t => Held(user, t.Key) < t.Value)) return false;
			foreach (var t in totals) Give(user, t.Key, -t.Value);
			return true;
		}

		static int Held(User user, int master_id)
		{
			return (int?)user.account["items"].AsArray().FirstOrDefault(i => (int)i["master_id"] == master_id)?["num"] ?? 0;
		}

		/// <summary>
		/// Adds to (or, negative, takes from) the account's count of an item; the gems' total is taken from the free gems
		/// first, then the paid, and kept the sum of the two.
		/// </summary>
		static void Give(User user, int master_id, int num)
		{
			if (master_id == GEM)
			{
				int free = Math.Min(Held(user, FREE_GEM), -num);
				Give(user, FREE_GEM, -free);
				Give(user, PAID_GEM, num + free);
				return;
			}
			foreach (int id in master_id == FREE_GEM || master_id == PAID_GEM ? new[] { master_id, GEM } : new[] { master_id })
			{
				JsonNode item = user.account["items"].AsArray().FirstOrDefault(i => (int)i["master_id"] == id);
				if (item == null) user.account["items"].AsArray().Add(item = new JsonObject { ["master_id"] = id, ["num"] = 0 });
				item["num"] = (int)item["num"] + num;
			}
		}

		/// <summary>
		/// The row of a master table whose field of that name holds that id; null if none.
		/// </summary>
		JsonNode Row(string table, string field, int id)
		{
			return master_[table].AsArray().FirstOrDefault(row => (int)row[field] == id);
		}

		/// <summary>
		/// The tables of every master dictionary file (its plain JSON in the resources folder) in one object.
		/// </summary>
		static JsonObject Master()
		{
			var master = new JsonObject();
			foreach (string file in Directory.GetFiles(Path.Combine(resources_, MASTER_PATH)))
				foreach (var table in JsonNode.Parse(File.ReadAllText(file))["response"]["dictionary"].AsObject()) master[table.Key] = table.Value.DeepClone();
			return master;
		}

		/// <summary>
		/// A follow list's records: each user's code, name, rank (the first) and last login.
		/// </summary>
		static JsonArray Users(IEnumerable<User> users, int offset, int count)
		{
			return new JsonArray(users.Skip(offset).Take(count).Select(u => (JsonNode)new JsonObject { ["friend_code"] = u.friend_id, ["name"] = u.name ?? string.Empty,
				["level"] = 1, ["last_login"] = u.last_login }).ToArray());
		}

		/// <summary>
		/// The intimacy rank of an intimacy: the count of the master's ranks whose intimacy it reaches.
		/// </summary>
		int Rank(int intimacy)
		{
			return master_["character_intimacy_rank"].AsArray().Count(rank => (int)rank["intimacy"] <= intimacy);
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

		static long Long(Dictionary<string, string> fields, string name)
		{
			return long.TryParse(fields.GetValueOrDefault(name), out long l) ? l : 0;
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
