// Stand-in for the game's server (not rebuilt): takes every path the client posts to, in the client's wire format, and keeps
// users, sessions and what each user set in memory. It holds no game data: other calls answer a bare success.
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
	/// every other call is answered under the key that the user's session got at user/login.
	/// </summary>
	public sealed class GameServer : IDisposable
	{
		const string DUMMY_TYPE = "dummy_type_key_for_no_session_32";		//!< key before a session
		const string DUMMY_MODE = "dummy_mode_iv_16";						//!< the iv of everything
		const string GAME_VERSION_KEY = "game_version_key_for_check_32byt";	//!< key of system/get_game_version
		const string FIELD = "seven_request_parameter";					//!< the request's one form field
		const string KEY_CHARS = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
		const int COMMAND_OTHER = 0;		//!< the caller's failure handler shows the message
		const int COMMAND_RESTART = 1;		//!< the client goes back to the title

		class User
		{
			public string auth_id;
			public string uuid;
			public string name;
			public string access_token;		//!< what user/register linked, for user/inherit
			public string session_id;		//!< the last login's session; an older one is no longer valid
			public Dictionary<string, Dictionary<string, string>> stored = new Dictionary<string, Dictionary<string, string>>();	//!< fields of set/update calls by what they set
		}

		readonly HttpListener listener_ = new HttpListener();
		readonly List<User> users_ = new List<User>();
		readonly Dictionary<string, string> session_keys_ = new Dictionary<string, string>();	//!< every session given out, with its key

		public string base_url { get; }

		public GameServer(int port)
		{
			base_url = "http://127.0.0.1:" + port + "/";
			listener_.Prefixes.Add(base_url);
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
					string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
					Answer(ctx, path, Pairs(body, true).GetValueOrDefault(FIELD, string.Empty));
				}
				catch (Exception e)
				{
					Console.WriteLine(path + ": " + e.Message);
					ctx.Response.StatusCode = 500;
					ctx.Response.Close();
				}
			}
		}

		/// <summary>
		/// The key that a path's request and answer use whatever the session: GAME_VERSION_KEY, DUMMY_TYPE, or "" for the two
		/// unencrypted paths; null for the rest, whose answer takes the session's key (their request takes DUMMY_TYPE).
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
			}
			if (path.StartsWith("test/") || path.StartsWith("debug/") && !path.StartsWith("debug/cause_")) return DUMMY_TYPE;
			return null;
		}

		void Answer(HttpListenerContext ctx, string path, string value)
		{
			string key = FixedKey(path);
			string text = key == string.Empty ? value : Crypt(key ?? DUMMY_TYPE, Convert.FromBase64String(value), false);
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
					user = users_.Find(u => u.session_id != null && (u.auth_id == fields.GetValueOrDefault("auth_id") || u.uuid == fields.GetValueOrDefault("uuid")));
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
				break;
			case "user/create_user":
				user = new User { auth_id = Guid.NewGuid().ToString("N"), uuid = fields.GetValueOrDefault("uuid"), name = fields.GetValueOrDefault("name") };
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
				user.session_id = Guid.NewGuid().ToString("N");
				session_keys_[user.session_id] = RandomNumberGenerator.GetString(KEY_CHARS, 32);
				response["session_id"] = user.session_id;
				response["encryption_key"] = session_keys_[user.session_id];
				response["is_tutorial"] = int.Parse(user.stored.GetValueOrDefault("tutorial/flag")?.GetValueOrDefault("flag") ?? "0");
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

		static JsonObject UserData(User user)
		{
			return new JsonObject { ["user_info"] = new JsonObject { ["name"] = user.name ?? string.Empty } };
		}

		static JsonObject Error(int command, string message)
		{
			return new JsonObject { ["code"] = command, ["message"] = message, ["command"] = command };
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
