/*
 * Holds the six values login posts, in the order its constructor takes them, and the reply login
 * parses. The reply has a session id, is_mission and is_tutorial as ints, birthday character ids
 * and an encryption key string.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using WebClient.Struct;

namespace WebClient.API.user
{
	public class loginRequest
	{
		public string auth_id;
		public string app_version;
		public string uuid;
		public int os;
		public string os_version;
		public string term_name;

		public loginRequest(string auth_id, string app_version, string uuid, int os, string os_version, string term_name)
		{
			this.auth_id = auth_id;
			this.app_version = app_version;
			this.uuid = uuid;
			this.os = os;
			this.os_version = os_version;
			this.term_name = term_name;
		}
	}

	public class loginResponse : ApiStructBase
	{
		public string session_id;
		public int is_mission;
		public int is_tutorial;
		public List<int> birthday_character_ids;
		public string encryption_key;
	}
}
