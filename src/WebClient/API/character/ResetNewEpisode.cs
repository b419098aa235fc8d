/*
 * Sends character/reset_new_episode for one integer id under the current session and returns the
 * result code. resetNewEpisodeAPI.Request creates the request and the job. The job posts
 * session_id and id and sets api_key and api_vi from user_param. On success the parsed reply is
 * updated and handed to the callback.
 */
namespace WebClient.API.character {
    public class resetNewEpisodeRequest {
        public string session_id;
        /// <summary>
        /// The integer id is posted under the key "id", while resetNewCharacter posts a string
        /// under the same key.
        /// </summary>
        public int id;
        public resetNewEpisodeRequest( string session_id, int id )
        {
            this.session_id = session_id;
            this.id = id;
        }
    }

    public class resetNewEpisodeResponse : WebClient.Struct.ApiStructBase {
        public int result;
    }

    public class resetNewEpisode : ApiRequestBase {
        public delegate void DelegateResetNewEpisode( resetNewEpisodeResponse res, ErrorClass error );
        private DelegateResetNewEpisode del_success;

        protected string requestPath = "character/reset_new_episode";

        public override string Path {
            get { return requestPath; }
        }

        public resetNewEpisode( resetNewEpisodeRequest req, DelegateResetNewEpisode func, DelegateFailure failure, DelegateTimeOut time_out )
            : base( failure, time_out )
        {
            param = GetJobParam;

            param.addPostParam( "session_id", req.session_id );

            param.addPostParam( "id", req.id );

            // Taken from GameSystem.instance when the job is built, so that object chain must
            // exist by then.
            EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
            EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;

            del_success = func;
        }

        public override void Success( UnityEngine.WWW www_ )
        {
            base.Success( www_ );

            resetNewEpisodeResponse res = ParseResponse<resetNewEpisodeResponse>( json );

            res.update();

            del_success( res, error );
        }

        public override WebClient.Struct.ApiStructBase GetResponse()
        {
            // Parses json again and skips update().
            return ParseResponse<resetNewEpisodeResponse>( json );
        }
    }

    public class resetNewEpisodeAPI : AppAPIRequest<resetNewEpisodeResponse> {
        public void Request( string session_id, int id ) {
            Request<resetNewEpisode>( new resetNewEpisode( new resetNewEpisodeRequest( session_id, id ), Success, Failure, TimeOut ) );
        }
    }
}
