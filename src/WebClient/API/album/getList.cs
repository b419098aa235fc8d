/*
 * Requests the album list of one type for a session and delivers a getListResponse that holds a
 * result code and a list of EpisodeAndStillData. getListAPI.Request packs both values into
 * getListRequest, and the getList job turns them into the session_id and type post parameters. On
 * success the job parses json into getListResponse, calls update() and passes it, with the
 * inherited error value, to the stored callback.
 */
using UnityEngine;
using System.Collections.Generic;

namespace WebClient.API.album
{
	public class getListRequest
	{
		public string session_id;
		public int type;
		public getListRequest(string session_id, int type)
		{
			this.session_id = session_id;
			this.type = type;
		}
	}

	public class getListResponse : WebClient.Struct.ApiStructBase
	{
		public int result;
		public List<WebClient.Struct.EpisodeAndStillData> list;
	}


	public class getList : ApiRequestBase
	{
		public delegate void DelegateGetList(getListResponse res, ErrorClass error);
		private DelegateGetList del_success;

		protected string requestPath = "album/get_list";

		public getList(getListRequest req, DelegateGetList func, DelegateFailure failure, DelegateTimeOut time_out) : base(failure, time_out)
		{
			param = GetJobParam;
			param.addPostParam("session_id", req.session_id);
			param.addPostParam("type", req.type);
			EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
			EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;
			del_success = func;
		}

		public override string Path
		{
			get
			{
				return requestPath;
			}
		}

		/// <summary>
		/// base.Success must run before json is read here, because json and error are the inherited
		/// values this method parses and forwards. The func given to the constructor is invoked
		/// with no null check.
		/// </summary>
		public override void Success (WWW www_)
		{
			base.Success (www_);
			getListResponse res = ParseResponse<getListResponse>(json);
			res.update();
			del_success(res, error);
		}
		/// <summary>
		/// Parses json again on each call and, unlike Success, does not call update() on the
		/// result.
		/// </summary>
		public override WebClient.Struct.ApiStructBase GetResponse()
		{
			return ParseResponse<getListResponse>(json);
		}
	}

	public class getListAPI : AppAPIRequest<getListResponse>
	{
		public getListAPI() : base() {}

		public void Request(string session_id, int type)
		{
			base.Request<getList>(new getList(new getListRequest(session_id, type), Success, Failure, TimeOut));
		}
	}
}
