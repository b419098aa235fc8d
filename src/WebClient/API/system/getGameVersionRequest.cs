/*
 * Holds the app_version string that getGameVersion posts; no session id is sent with it.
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
	public class getGameVersionRequest {
		public string app_version;

		public getGameVersionRequest(string app_version) {
			this.app_version = app_version;
		}
	}
}
