/*
 * Plain holder for user creation input: uuid, name, os, version, term_name and the integers
 * is_transaction and is_all, each copied unchanged from the constructor argument into the field of
 * the same name.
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
	public class testCreateUserRequest {
		public string uuid;
		public string name;
		public int os;
		public string version;
		public string term_name;
		public int is_transaction;
		public int is_all;

		public testCreateUserRequest(string uuid,string name,int os,string version,string term_name,int is_transaction,int is_all) {
			this.uuid = uuid;
			this.name = name;
			this.os = os;
			this.version = version;
			this.term_name = term_name;
			this.is_transaction = is_transaction;
			this.is_all = is_all;
		}
	}
}
