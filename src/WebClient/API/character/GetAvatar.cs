/*
 * Posts a session id and an integer character id to character/get_avatar and hands the parsed
 * reply to a callback. getAvatarAPI.Request builds a getAvatar job from those two values. The job
 * posts them with api_key and api_vi from user_param set as EncryptionKey and EncryptionVI. On
 * success it parses the JSON, calls update() on it and invokes the stored delegate.
 */
namespace WebClient.API.character {
    public class getAvatar : ApiRequestBase {
        public delegate void DelegateGetAvatar( getAvatarResponse res, ErrorClass error );
        private DelegateGetAvatar del_success;

        protected string requestPath = "character/get_avatar";

        public override string Path {
            get { return requestPath; }
        }
     
        public getAvatar( getAvatarRequest req, DelegateGetAvatar func, DelegateFailure failure, DelegateTimeOut time_out )
            : base( failure, time_out )
        {
            param = GetJobParam;

            param.addPostParam( "session_id", req.session_id );

            param.addPostParam( "character_id", req.character_id );

            EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
            EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;

            del_success = func;
        }

        public override void Success( UnityEngine.WWW www_ )
        {
            base.Success( www_ );

            getAvatarResponse res = ParseResponse<getAvatarResponse>( json );

            res.update();

            // update() has already run at this point, so the caller receives the updated object
            // together with the inherited error field.
            del_success( res, error );
        }

        public override WebClient.Struct.ApiStructBase GetResponse()
        {
            // Parses json again into a new object and does not call update(), unlike Success.
            return ParseResponse<getAvatarResponse>( json );
        }
    }

    public class getAvatarAPI : AppAPIRequest<getAvatarResponse> {
        public void Request( string session_id, int character_id ) {
            Request<getAvatar>( new getAvatar( new getAvatarRequest( session_id, character_id ), Success, Failure, TimeOut ) );
        }
    }
}
