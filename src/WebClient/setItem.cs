/*
 * Sets an item count for a user through debug/set_item, posting a session id, user id, item id and
 * count. setItemAPI.Request bundles the four values into a setItemRequest, builds the setItem job,
 * and submits it through the inherited Request with the wrapper's Success, Failure and TimeOut as
 * callbacks. A successful reply is parsed into setItemResponse, updated, and handed to the
 * delegate.
 */
using System.Net;

using UnityEngine;
using WebClient.Struct;

namespace WebClient {namespace API {namespace debug {
	public class setItemRequest
	{
	/// <summary>
	/// セッションID
	/// </summary>
		public string session_id;
	/// <summary>
	/// ユーザID
	/// </summary>
		public string friend_id;
	/// <summary>
	/// アイテムID(アイテムテーブル<id>参照)
	/// </summary>
		public string item_id;
	/// <summary>
	/// アイテムの個数
	/// </summary>
		public int num;
		/// <summary>
		/// item_id is a string and num an int. Neither is validated here, so zero or negative
		/// counts go to the server unchanged.
		/// </summary>
		public setItemRequest(
				string session_id,
				string friend_id,
				string item_id,
				int num
				){
			this.session_id = session_id;
			this.friend_id = friend_id;
			this.item_id = item_id;
			this.num = num;
		}
	}
}}}
namespace WebClient {namespace API {namespace debug {
	public class setItemResponse : ApiStructBase
	{
		public int result;
	}
}}}
namespace WebClient {namespace API {namespace debug {
	public class setItem : ApiRequestBase
	{
		public delegate void DelegateSetItem(setItemResponse res , ErrorClass error );
		DelegateSetItem del_success;
		protected string requestPath = "debug/set_item";
		public override string Path { get { return requestPath; } }
		public setItem(setItemRequest req, DelegateSetItem func, DelegateFailure failure, DelegateTimeOut time_out)
		: base(failure, time_out)
		{
			// The four fields are posted in this order under these keys. No encryption key or VI
			// is set.
			param = GetJobParam;
			param.addPostParam ("session_id", req.session_id);
			param.addPostParam ("friend_id", req.friend_id);
			param.addPostParam ("item_id", req.item_id);
			param.addPostParam ("num", req.num);
			del_success = func;
		}
		/// <summary>
		/// After base.Success, the parsed response is updated and then passed with error to
		/// del_success.
		/// </summary>
		public override void Success(WWW www_)
		{
			base.Success(www_);
			setItemResponse resultResponse = ParseResponse<setItemResponse>(json);
			resultResponse.update();
			del_success (resultResponse, error);
		}
		/// <summary>
		/// Parses json again and skips update.
		/// </summary>
		public override Struct.ApiStructBase GetResponse ()
		{
			return ParseResponse<setItemResponse>(json);
		}
	};
}}}
namespace WebClient {namespace API {namespace debug {
	public class setItemAPI : AppAPIRequest<setItemResponse>
	{
		public setItemAPI(){}
/// <summary>
/// このclassのメインのaccessor 
/// if you want to use API, call here!
/// </summary>
		public void Request(
				string session_id,
				string friend_id,
				string item_id,
				int num
				)
		{
			this.Request<setItem>(
				new setItem(
					new setItemRequest(
							session_id,
							friend_id,
							item_id,
							num
							)
						, new setItem.DelegateSetItem(this.Success)
						, new DelegateFailure(this.Failure)
						, new DelegateTimeOut(this.TimeOut)
				));
		}
	}
}}}
