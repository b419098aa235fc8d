using System;
using System.Linq;
using System.Text.Json;
using System.Threading;
using UnityEngine;
using WebClient;
using Xunit;

// (not Game.Tests.Server: that namespace would hide the Server assembly's namespace from every test in Game.Tests)
namespace Game.Tests.ServerWire
{
	public class WireTests
	{
		// posts the pairs as the game's HttpJobParam encodes them; the answer decrypted by the game's Encryption
		static JsonElement Post(Server.GameServer server, string path, string key, params (string, string)[] pairs)
		{
			var job = new HttpJobParam(server.base_url + path, null);
			foreach (var (k, v) in pairs) job.addPostParam(k, v);
			job.setPostParameter();
			job.SetEncryptRequestParam();
			// WWW is polled until done, so each post completes before the next one is made.
			using (var www = new WWW(job.url_, job.form_))
			{
				while (!www.isDone) Thread.Sleep(1);
				// Before login the answer is encrypted under DUMMY_TYPE, and after it under the
				// session's encryption_key.
				string text = new WebClient.Encryption().DecryptRJ128(key, WebConfig.DUMMY_MODE, Convert.FromBase64String(www.text));
				return JsonDocument.Parse(text).RootElement;
			}
		}

		[Fact]
		public void RequestsEncodedByTheClientAreAnsweredUnderTheSessionKeyUntilALaterLogin()
		{
			using (var server = Server.Program.Start())
			{
				string auth_id = Post(server, "user/create_user", WebConfig.DUMMY_TYPE, ("uuid", "u"), ("name", "n"))
					.GetProperty("response").GetProperty("auth_id").GetString();
				JsonElement first = Post(server, "user/login", WebConfig.DUMMY_TYPE, ("auth_id", auth_id)).GetProperty("response");
				string session_id = first.GetProperty("session_id").GetString(), key = first.GetProperty("encryption_key").GetString();
				Assert.Equal(JsonValueKind.Null, Post(server, "home/get_info", key, ("session_id", session_id)).GetProperty("error").ValueKind);
				// a memoria sold leaves the party preset that names it, its slot empty
				Post(server, "quest/set_party", key, new[] { ("session_id", session_id), ("preset_num", "1") }
					.Concat(Enumerable.Range(1, 4).SelectMany(i => new[] { ("party" + i + "_cos", i.ToString()), ("party" + i + "_weapon", (i + 4).ToString()) })).ToArray());
				Post(server, "memoria/dismantle", key, ("session_id", session_id), ("costume", "2"));
				// Costume 2 was dismantled, so its slot reads 0 and the preset reads { 1, 0, 3, 4
				// }.
				Assert.Equal(new long[] { 1, 0, 3, 4 }, Post(server, "quest/get_party", key, ("session_id", session_id)).GetProperty("response").GetProperty("party_preset_data")[0]
					.GetProperty("party_data").EnumerateArray().Select(slot => slot.GetProperty("costume").GetInt64()));

				// A new login replaces the session; the old id and key then get an error with
				// command 1.
				Post(server, "user/login", WebConfig.DUMMY_TYPE, ("auth_id", auth_id));
				Assert.Equal(1, Post(server, "home/get_info", key, ("session_id", session_id)).GetProperty("error").GetProperty("command").GetInt32());
			}
		}
	}
}
