/*
 * Holds the three strings that paymentGooglePlay posts, session_id, developer_payload and receipt,
 * each sent under its own member name.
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
	public class paymentGooglePlayRequest {
		public string session_id;
		public string developer_payload;
		public string receipt;

		public paymentGooglePlayRequest(string session_id,string developer_payload,string receipt) {
			this.session_id = session_id;
			this.developer_payload = developer_payload;
			this.receipt = receipt;
		}
	}
}
