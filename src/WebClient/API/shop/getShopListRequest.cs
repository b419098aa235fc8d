/*
 * Holds the session_id and platform_type that getShopList posts; its fields match
 * getPackageListFromHomeRequest one for one.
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
	public class getShopListRequest {
		public string session_id;
		public int platform_type;

		public getShopListRequest(string session_id,int platform_type) {
			this.session_id = session_id;
			this.platform_type = platform_type;
		}
	}
}
