/*
 * Fetches the event episode list for a session from user/get_event_episode and delivers it, with
 * an integer result, to a callback. getEventEpisodeAPI.Request wraps the session id and queues a
 * getEventEpisode job wired to the wrapper's Success, Failure and TimeOut. The job posts
 * session_id and assigns the key and IV from user_param. On success it parses json into
 * getEventEpisodeResponse, calls update and invokes the stored delegate.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using WebClient.Struct;

namespace WebClient.API.user
{
	public class getEventEpisodeRequest
	{
		public string session_id;

		public getEventEpisodeRequest(string session_id)
		{
			this.session_id = session_id;
		}
	}

	public class getEventEpisodeResponse : ApiStructBase
	{
		public int result;
		public List<EventEpisodeData> episode_list;
	}

	public class getEventEpisode : ApiRequestBase
	{
		public delegate void DelegateGetEventEpisode( getEventEpisodeResponse res, ErrorClass error);

		protected string requestPath = "user/get_event_episode";

		private DelegateGetEventEpisode del_success;

		public getEventEpisode(getEventEpisodeRequest req, DelegateGetEventEpisode func, DelegateFailure failure,DelegateTimeOut time_out) : base(failure,time_out)
		{
			param = GetJobParam;

			param.addPostParam("session_id",req.session_id);
			
			EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
			EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;
	
			del_success = func;
		}

		override public string Path { get{ return requestPath;} }

		override public void Success(WWW www_)
		{
			base.Success(www_);

			getEventEpisodeResponse response = ParseResponse<getEventEpisodeResponse>(json);

			response.update();

			// error is the inherited field, passed along unchanged; the response is parsed and
			// updated whatever error holds, since Success never checks it.
			del_success(response, error);
		}

		override public ApiStructBase GetResponse()
		{
			return ParseResponse<getEventEpisodeResponse>(json);
		}

	}

	public class getEventEpisodeAPI : AppAPIRequest<getEventEpisodeResponse> 
	{
		public getEventEpisodeAPI() {}

		public void Request(string session_id)
		{
			Request<getEventEpisode>(new getEventEpisode(new getEventEpisodeRequest(session_id),Success,Failure,TimeOut));
		}

	}
}
