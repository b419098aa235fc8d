/*
 * Declares the returnMission request, which holds only a session id, and its response, which
 * carries resume floor data, friend data with costume and weapon equipment, a friend-data
 * existence flag and a result code.
 */
using System.Security.Cryptography;
using WebClient.Struct;
using WebClient.Crypto;
using UnityEngine;

namespace WebClient.API.quest
{
    public class returnMissionRequest {
		public string session_id;

        public returnMissionRequest(string session_id) {
			this.session_id = session_id;
        }
    }

    /// <summary>
    /// Return mission response
    /// </summary>
    public class returnMissionResponse : ApiStructBase {
        public FloorData resume_data;
        public string friend_data;
        public int result;
        public EquipData friend_data_costume;
        public EquipData friend_data_weapon;
        public int is_exist_friend_data;
    }
}
