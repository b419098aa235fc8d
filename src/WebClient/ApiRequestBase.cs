using UnityEngine;
using WebClient.API;
using WebClient.Struct;

namespace WebClient
{
	/// <summary>
	/// One API call: its job (form parameters through HttpJobParam), its path, the key and vi that its answer is
	/// decrypted with, and the answer's parsing. The answer is the JSON {"response": {...}, "error": {...}}; after
	/// Success, json holds the response part and error the error part (null when there is none).
	/// </summary>
	public abstract class ApiRequestBase : HttpReceiveInterface
	{
		protected HttpJobParam param;			//!< ポストパラメータ
		protected string json;					//!< レスポンスのJSON
		protected ErrorClass error;				//!< エラー (無ければnull)

		private HttpJobParam job_param_;
		private DelegateFailure del_failure_;
		private DelegateTimeOut del_time_out_;
		private Encryption encryption_ = new Encryption();
		private string answer_text_ = string.Empty;		//!< 複合化したレスポンス

		public string EncryptionKey { get; set; } = WebConfig.DUMMY_TYPE;	//!< レスポンスの暗号化key
		public string EncryptionVI { get; set; } = WebConfig.DUMMY_MODE;	//!< レスポンスの暗号化vi
		public bool IsEncryption { get; set; } = true;		//!< レスポンスが暗号化されているか
		public bool IsGameVersion { get; set; } = true;
		public bool IsToTitle { get; set; } = true;

		protected ApiRequestBase(DelegateFailure failure, DelegateTimeOut time_out)
		{
			del_failure_ = failure;
			del_time_out_ = time_out;
			job_param_ = new HttpJobParam(string.Empty, this);
		}

		public HttpJobParam GetJobParam
		{
			get { return job_param_; }
		}

		/// <summary>
		/// The call's path under WebConfig.SERVER_PATH, e.g. "user/login".
		/// </summary>
		public abstract string Path { get; }

		public abstract ApiStructBase GetResponse();

		/// <summary>
		/// Parsed by the engine's rules, so a list or record that the answer leaves out is empty, never null.
		/// </summary>
		protected T ParseResponse<T>(string in_json) where T : ApiStructBase
		{
			return JsonUtility.FromJson<T>(string.IsNullOrEmpty(in_json) ? "{}" : in_json);
		}

		public void decode(string text)
		{
			if (IsEncryption)
			{
				encryption_.Decode(text, EncryptionKey, EncryptionVI, false);
				// a server that does not know the session can answer its error only under the key of no session
				if (encryption_.result_text.Length == 0 && EncryptionKey != WebConfig.DUMMY_TYPE)
				{
					encryption_.Decode(text, WebConfig.DUMMY_TYPE, EncryptionVI, false);
				}
			}
			else
			{
				answer_text_ = text;
			}
		}

		public bool isDecoding()
		{
			return encryption_.is_decoding;
		}

		public void setJsonData()
		{
			if (IsEncryption)
			{
				answer_text_ = encryption_.result_text;
			}
		}

		/// <summary>
		/// Splits the answer into json and error; subclasses parse json after calling this.
		/// </summary>
		public virtual void Success(WWW www_)
		{
			json = null;
			error = null;
			if (string.IsNullOrEmpty(answer_text_))
			{
				return;
			}
			LitJson.JsonData answer = LitJson.JsonMapper.ToObject(answer_text_);
			if (answer.ContainsKey("response") && answer["response"] != null)
			{
				json = answer["response"].ToJson();
			}
			if (answer.ContainsKey("error") && answer["error"] != null)
			{
				error = JsonUtility.FromJson<ErrorClass>(answer["error"].ToJson());
			}
		}

		public void Failure(WWW www_)
		{
			del_failure_(job_param_);
		}

		public void TimeOut()
		{
			del_time_out_(job_param_);
		}
	}
}
