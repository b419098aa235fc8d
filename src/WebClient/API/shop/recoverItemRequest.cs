/*
 * Holds session_id and the integer sale_item_id; recoverItem posts both under those names.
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
	public class recoverItemRequest {
		public string session_id;
		public int sale_item_id;

		public recoverItemRequest(string session_id,int sale_item_id) {
			this.session_id = session_id;
			this.sale_item_id = sale_item_id;
		}
	}
}
