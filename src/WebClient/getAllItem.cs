/*
 * Posts a session id and an add_count to debug/get_all_item and reports the int result.
 * getAllItemAPI.Request builds the request, wraps it in a getAllItem job, and submits it with the
 * wrapper's own Success, Failure and TimeOut as callbacks. On success the job parses json into
 * getAllItemResponse, calls update, and invokes the stored delegate.
 */
using System.Net;

using UnityEngine;
using WebClient.Struct;

namespace WebClient {namespace API {namespace debug {
	public class getAllItemRequest
	{
	/// <summary>
	/// セッションID
	/// </summary>
		public string session_id;
	/// <summary>
	/// 各アイテムの所持数(追加量)
	/// </summary>
		public int add_count;
		/// <summary>
		/// add_count is posted through the int overload of addPostParam. Zero or negative values
		/// are not checked on the client.
		/// </summary>
		public getAllItemRequest(
				string session_id,
				int add_count
				){
			this.session_id = session_id;
			this.add_count = add_count;
		}
	}
}}}
namespace WebClient {namespace API {namespace debug {
	public class getAllItemResponse : ApiStructBase
	{
		public int result;
	}
}}}
namespace WebClient {namespace API {namespace debug {
	public class getAllItem : ApiRequestBase
	{
		public delegate void DelegateGetAllItem(getAllItemResponse res , ErrorClass error );
		DelegateGetAllItem del_success;
		protected string requestPath = "debug/get_all_item";
		public override string Path { get { return requestPath; } }
		public getAllItem(getAllItemRequest req, DelegateGetAllItem func, DelegateFailure failure, DelegateTimeOut time_out)
		: base(failure, time_out)
		{
			param = GetJobParam;
			param.addPostParam ("session_id", req.session_id);
			param.addPostParam ("add_count", req.add_count);
			del_success = func;
		}
		/// <summary>
		/// The response is built only after base.Success returns, and update precedes the callback.
		/// </summary>
		public override void Success(WWW www_)
		{
			base.Success(www_);
			getAllItemResponse resultResponse = ParseResponse<getAllItemResponse>(json);
			resultResponse.update();
			del_success (resultResponse, error);
		}
		/// <summary>
		/// Parses json again without update.
		/// </summary>
		public override Struct.ApiStructBase GetResponse ()
		{
			return ParseResponse<getAllItemResponse>(json);
		}
	};
}}}
namespace WebClient {namespace API {namespace debug {
	public class getAllItemAPI : AppAPIRequest<getAllItemResponse>
	{
		public getAllItemAPI(){}
/// <summary>
/// このclassのメインのaccessor 
/// if you want to use API, call here!
/// </summary>
		public void Request(
				string session_id,
				int add_count
				)
		{
			this.Request<getAllItem>(
				new getAllItem(
					new getAllItemRequest(
							session_id,
							add_count
							)
						, new getAllItem.DelegateGetAllItem(this.Success)
						, new DelegateFailure(this.Failure)
						, new DelegateTimeOut(this.TimeOut)
				));
		}
	}
}}}
