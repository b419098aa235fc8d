/*
 * Value holder for getPackageInfo; its session_id and package_id are posted under fields of the
 * same names, with package_id sent as an int.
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
	public class getPackageInfoRequest {
		public string session_id;
		public int package_id;

		public getPackageInfoRequest(string session_id,int package_id) {
			this.session_id = session_id;
			this.package_id = package_id;
		}
	}
}
