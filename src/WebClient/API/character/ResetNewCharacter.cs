/*
 * Sends character/reset_new_character with a session id and a string id, and reports back a result
 * code. resetNewCharacterAPI.Request wraps the two values in a request. The job posts them with
 * api_key and api_vi from user_param. Success parses the reply, calls update() and invokes the
 * stored callback.
 */
namespace WebClient.API.character {
    public class resetNewCharacterRequest {
        public string session_id;
        /// <summary>
        /// A string here, while resetNewEpisode sends its id as an int. Both post it under the same
        /// key, "id".
        /// </summary>
        public string id;
        public resetNewCharacterRequest( string session_id, string id )
        {
            this.session_id = session_id;
            this.id = id;
        }
    }

    public class resetNewCharacterResponse : WebClient.Struct.ApiStructBase {
        public int result;
    }

    public class resetNewCharacter : ApiRequestBase {
        public delegate void DelegateResetNewCharacter( resetNewCharacterResponse res, ErrorClass error );
        private DelegateResetNewCharacter del_success;

        protected string requestPath = "character/reset_new_character";

        public override string Path {
            get { return requestPath; }
        }

        public resetNewCharacter( resetNewCharacterRequest req, DelegateResetNewCharacter func, DelegateFailure failure, DelegateTimeOut time_out )
            : base( failure, time_out )
        {
            param = GetJobParam;

            param.addPostParam( "session_id", req.session_id );

            param.addPostParam( "id", req.id );

            EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
            EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;

            // Must be non-null, because Success invokes it without a check.
            del_success = func;
        }

        public override void Success( UnityEngine.WWW www_ )
        {
            base.Success( www_ );

            // The reply carries only the result code.
            resetNewCharacterResponse res = ParseResponse<resetNewCharacterResponse>( json );

            res.update();

            del_success( res, error );
        }

        public override WebClient.Struct.ApiStructBase GetResponse()
        {
            // Fresh parse of json, without update().
            return ParseResponse<resetNewCharacterResponse>( json );
        }
    }

    public class resetNewCharacterAPI : AppAPIRequest<resetNewCharacterResponse> {
        public void Request( string session_id, string id ) {
            Request<resetNewCharacter>( new resetNewCharacter( new resetNewCharacterRequest( session_id, id ), Success, Failure, TimeOut ) );
        }
    }
}
