/*
 * Holds the single session_id that getArea posts; no other value is sent with the speedrun area
 * request.
 */
using UnityEngine;
using System.Security.Cryptography;
using MiniJSON;
using WebClient.Struct;

namespace WebClient.API.speedrun {
	//======================
	//
	//		リクエスト
	//
	//======================
	public class getAreaRequest {
		public string session_id;

		public getAreaRequest(string session_id) {
			this.session_id = session_id;
		}
	}
}
