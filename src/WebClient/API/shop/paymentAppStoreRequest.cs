/*
 * Carries the five values paymentAppStore posts: four strings (session_id, product_id, receipt and
 * transaction_id) and the integer is_sandbox, each sent under a field name identical to its member
 * name.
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
	public class paymentAppStoreRequest {
		public string session_id;
		public string product_id;
		public string receipt;
		public string transaction_id;
		public int is_sandbox;

		public paymentAppStoreRequest(string session_id,string product_id,string receipt,string transaction_id,int is_sandbox) {
			this.session_id = session_id;
			this.product_id = product_id;
			this.receipt = receipt;
			this.transaction_id = transaction_id;
			this.is_sandbox = is_sandbox;
		}
	}
}
