/*
 * Holds session_id and the integer manage_shop_id; getProductList posts both under those names and
 * nothing else.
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
	public class getProductListRequest {
		public string session_id;
		public int manage_shop_id;

		public getProductListRequest(string session_id,int manage_shop_id) {
			this.session_id = session_id;
			this.manage_shop_id = manage_shop_id;
		}
	}
}
