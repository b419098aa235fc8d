/*
 * Holds the uuid that get_roulette copies into its POST parameters under the key uuid.
 */
using UnityEngine;
using System.Security.Cryptography;
using MiniJSON;
using WebClient.Struct;

namespace WebClient.API.roulette {
	//======================
	//
	//		リクエスト
	//
	//======================
	public class get_rouletteRequest {
		public string uuid;

		public get_rouletteRequest(string uuid) {
			this.uuid = uuid;
		}
	}
}
