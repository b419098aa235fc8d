/*
 * Holds the session_id string and integer platform that getInfomationList posts under those names.
 */
using UnityEngine;
using System.Security.Cryptography;
using MiniJSON;
using WebClient.Struct;

namespace WebClient.API.system {
	//======================
	//
	//		リクエスト
	//
	//======================
	public class getInfomationListRequest {
		public string session_id;
		public int platform;

		public getInfomationListRequest(string session_id,int platform) {
			this.session_id = session_id;
			this.platform = platform;
		}
	}
}
