/*
 * Holds the key string and integer id that apiTest posts under those names.
 */
using UnityEngine;
using System.Security.Cryptography;
using MiniJSON;
using WebClient.Struct;

namespace WebClient.API.test {
	//======================
	//
	//		リクエスト
	//
	//======================
	public class apiTestRequest {
		public string key;
		public int id;

		public apiTestRequest(string key,int id) {
			this.key = key;
			this.id = id;
		}
	}
}
