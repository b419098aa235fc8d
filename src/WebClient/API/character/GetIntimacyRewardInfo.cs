/*
 * Fetches intimacy reward info for one character from character/get_intimacy_reward_info.
 * getIntimacyRewardInfoAPI.Request wraps the session id and character id in a request object. The
 * getIntimacyRewardInfo job copies both into POST parameters and attaches api_key and api_vi.
 * Success turns the JSON reply into a result code plus a list of IntimacyReward entries, calls
 * update() and invokes the callback.
 */
using System.Collections.Generic;

namespace WebClient.API.character {
    public class getIntimacyRewardInfoRequest {
        public string session_id;
        /// <summary>
        /// Kept as a string here, unlike the int character_id of getAvatar and getPauseData, and
        /// posted as is.
        /// </summary>
        public string character_id;
        public getIntimacyRewardInfoRequest( string session_id, string character_id )
        {
            this.session_id = session_id;
            this.character_id = character_id;
        }
    }

    public class getIntimacyRewardInfoResponse : WebClient.Struct.ApiStructBase {
        public int result;
        public List<WebClient.Struct.IntimacyReward> reward_info;
    }

    public class getIntimacyRewardInfo : ApiRequestBase {
        public delegate void DelegateGetIntimacyRewardInfo( getIntimacyRewardInfoResponse res, ErrorClass error );
        private DelegateGetIntimacyRewardInfo del_success;

        protected string requestPath = "character/get_intimacy_reward_info";

        public override string Path {
            get { return requestPath; }
        }

        public getIntimacyRewardInfo( getIntimacyRewardInfoRequest req, DelegateGetIntimacyRewardInfo func, DelegateFailure failure, DelegateTimeOut time_out )
            : base( failure, time_out )
        {
            param = GetJobParam;

            param.addPostParam( "session_id", req.session_id );

            param.addPostParam( "character_id", req.character_id );

            // Key and VI are read from GameSystem.instance while the job is being built. That
            // singleton, its data_system and user_param must already exist, or the member access
            // throws.
            EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
            EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;

            del_success = func;
        }

        public override void Success( UnityEngine.WWW www_ )
        {
            base.Success( www_ );

            getIntimacyRewardInfoResponse res = ParseResponse<getIntimacyRewardInfoResponse>( json );

            res.update();

            del_success( res, error );
        }

        public override WebClient.Struct.ApiStructBase GetResponse()
        {
            // Parses json anew without update(), so the result is a separate object from the one
            // given to the success callback.
            return ParseResponse<getIntimacyRewardInfoResponse>( json );
        }
    }

    public class getIntimacyRewardInfoAPI : AppAPIRequest<getIntimacyRewardInfoResponse> {
        public void Request( string session_id, string character_id ) {
            Request<getIntimacyRewardInfo>( new getIntimacyRewardInfo( new getIntimacyRewardInfoRequest( session_id, character_id ), Success, Failure, TimeOut ) );
        }
    }
}
