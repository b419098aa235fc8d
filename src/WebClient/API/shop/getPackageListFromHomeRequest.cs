/*
 * Carries the session_id string and platform_type int that getPackageListFromHome posts under the
 * same field names.
 */
using UnityEngine;
using System.Security.Cryptography;
using MiniJSON;
using WebClient.Struct;

namespace WebClient.API.shop {
	//======================
	//
	//		リクエスト
	//
	//======================
	public class getPackageListFromHomeRequest {
		public string session_id;
		public int platform_type;

		public getPackageListFromHomeRequest(string session_id,int platform_type) {
			this.session_id = session_id;
			this.platform_type = platform_type;
		}
	}
}
