using UnityEngine;
using WebClient.API;
using WebClient.Struct;

namespace WebClient
{
	/// <summary>
	/// Sends one ApiRequestBase through the game's HttpRequest and hands its outcome on: a success to
	/// success_handler, a server error by its command to the Command* handlers, a failed or stalled transfer
	/// to failure_handler as a retry error (command 3).
	/// </summary>
	public abstract class APIRequest<RES> where RES : ApiStructBase
	{
		public delegate void SuccessHandle(RES res);
		public delegate void FailureHandle(ErrorClass error);

		public SuccessHandle success_handler;
		public FailureHandle failure_handler;

		public bool is_end { get; private set; }	//!< 答えが届いたか (a success, or a failure handed to failure_handler)

		private ApiRequestBase api_;
		private HttpRequest http_request_;

		private const int COMMAND_RESTART = 1;
		private const int COMMAND_MAINTENANCE = 2;
		private const int COMMAND_RETRY = 3;
		private const int COMMAND_UPDATE = 4;
		private const int COMMAND_RESOURCE = 5;

		/// <summary>
		/// Encrypts the job's parameters into its form once, then sends it.
		/// </summary>
		protected void Request<T>(T api) where T : ApiRequestBase
		{
			api_ = api;
			is_end = false;
			HttpJobParam job = api.GetJobParam;
			job.url_ = WebConfig.SERVER_PATH + api.Path;
			job.setPostParameter();
			job.SetEncryptRequestParam();
			send();
		}

		/// <summary>
		/// Sends the last job again as it is, on a new HttpRequest that outlives scene loads.
		/// </summary>
		protected void send()
		{
			EndHttpRequest();
			GameObject go = new GameObject("HttpRequest");
			Object.DontDestroyOnLoad(go);
			http_request_ = go.AddComponent<HttpRequest>();
			http_request_.SetHttpJobParam(api_.GetJobParam);
			http_request_.Begin();
		}

		protected void Success(RES res, ErrorClass error)
		{
			EndHttpRequest();
			if (error == null)
			{
				is_end = true;
				if (success_handler != null) success_handler(res);
				return;
			}
			switch (error.command)
			{
			case COMMAND_RESTART:		CommandRestart(error);		break;
			case COMMAND_MAINTENANCE:	CommandMaintenance(error);	break;
			case COMMAND_RETRY:			CommandRetry(error);		break;
			case COMMAND_UPDATE:		CommandUpdate(error);		break;
			case COMMAND_RESOURCE:		CommandResource(error);		break;
			default:
				CommandOther(error);
				is_end = true;
				if (failure_handler != null) failure_handler(error);
				break;
			}
		}

		protected void Failure(HttpJobParam job)
		{
			EndHttpRequest();
			is_end = true;
			if (failure_handler != null) failure_handler(new ErrorClass { message = "Failure", command = COMMAND_RETRY });
		}

		protected void TimeOut(HttpJobParam job)
		{
			EndHttpRequest();
			is_end = true;
			if (failure_handler != null) failure_handler(new ErrorClass { message = "TimeOut", command = COMMAND_RETRY });
		}

		protected abstract void CommandRestart(ErrorClass in_error);
		protected abstract void CommandMaintenance(ErrorClass in_error);
		protected abstract void CommandUpdate(ErrorClass in_error);
		protected abstract void CommandRetry(ErrorClass in_error);
		protected abstract void CommandResource(ErrorClass in_error);
		protected abstract void CommandOther(ErrorClass in_error);

		private void EndHttpRequest()
		{
			if (http_request_ != null)
			{
				Object.Destroy(http_request_.gameObject);
				http_request_ = null;
			}
		}
	}
}
