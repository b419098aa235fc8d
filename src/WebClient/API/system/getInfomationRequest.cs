/*
 * Holds session_id, platform and information_id for getInfomation, which posts all three under the
 * same names; the two ints are sent as given.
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
	public class getInfomationRequest {
		public string session_id;
		public int platform;
		public int information_id;

		public getInfomationRequest(string session_id,int platform,int information_id) {
			this.session_id = session_id;
			this.platform = platform;
			this.information_id = information_id;
		}
	}
}
