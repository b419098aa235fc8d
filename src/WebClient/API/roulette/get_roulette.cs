/*
 * Defines the request job for roulette/get_roulette. The constructor turns a get_rouletteRequest
 * into one uuid POST parameter and takes the encryption key and IV from GameSystem's user_param.
 * Success parses the JSON reply into get_rouletteResponse, runs update on it, and hands it to the
 * stored callback with the inherited error.
 */
using UnityEngine;
using MiniJSON;
using WebClient.Struct;

namespace WebClient.API.roulette
{
    public class get_roulette : ApiRequestBase
    {
        private DelegateGetRoulette del_success;

        protected string requestPath = "roulette/get_roulette";

        public delegate void DelegateGetRoulette(get_rouletteResponse res, ErrorClass error);

        public get_roulette(
		   		get_rouletteRequest req,
				DelegateGetRoulette func,
				DelegateFailure failure,
				DelegateTimeOut time_out)
			:base(failure, time_out)
        {
            param = GetJobParam; param.addPostParam("uuid", req.uuid);
			EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
			EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;

			del_success = func;
		}

		public override string Path { get { return requestPath; } }
        /// <summary>
        /// base.Success must run first, because json and error are read only after it returns.
        /// </summary>
        public override void Success(WWW www_)
		{
			base.Success(www_);
			get_rouletteResponse response = ParseResponse<get_rouletteResponse> (json);
			response.update();
			del_success.Invoke (response, error);
		}

		public override ApiStructBase GetResponse() {
			return ParseResponse<get_rouletteResponse> (json);
		}
    }
   }
