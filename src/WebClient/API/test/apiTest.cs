/*
 * Request job for test/api_test. The constructor posts key and id and sets no encryption or flag
 * properties. Success parses the reply into apiTestResponse, runs update on it, and invokes the
 * stored callback with it and the inherited error.
 */
using UnityEngine;
using MiniJSON;
using WebClient.Struct;

namespace WebClient.API.test
{
    public class apiTest : ApiRequestBase
    {
        private DelegateApiTest del_success;

        protected string requestPath = "test/api_test";

		public delegate void DelegateApiTest(apiTestResponse res, ErrorClass error);

        public apiTest(
		   		apiTestRequest req,
				DelegateApiTest func,
				DelegateFailure failure,
				DelegateTimeOut time_out)
			:base(failure,time_out)
        {
			param = GetJobParam; param.addPostParam( "key", req.key );
			param.addPostParam( "id", req.id );
            del_success = func;
        }

		public override string Path { get { return requestPath; } }

		public override void Success(WWW www_)
		{
			base.Success(www_);
			apiTestResponse response = ParseResponse<apiTestResponse> (json);
			response.update();
			del_success.Invoke (response, error);
		}

		/// <summary>
		/// Parses json again without calling update.
		/// </summary>
		public override ApiStructBase GetResponse() {
			return ParseResponse<apiTestResponse> (json);
		}
    }
   }
