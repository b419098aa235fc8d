/*
 * Holds the session_id and product_id strings that paymentLogSet posts under the same names.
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
	public class paymentLogSetRequest {
		public string session_id;
		public string product_id;

		public paymentLogSetRequest(string session_id,string product_id) {
			this.session_id = session_id;
			this.product_id = product_id;
		}
	}
}
