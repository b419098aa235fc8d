/*
 * Posts a battle score and a name to debug/create_user and returns a result code.
 * createUserAPI.Request builds the request and the job. Success parses the reply, calls update()
 * and hands it to the callback.
 */
namespace WebClient.API.debug {
    public class createUserRequest {
        /// <summary>
        /// Held and posted as a string, not a number, so any numeric formatting is up to the
        /// caller.
        /// </summary>
        public string battle_score;
        public string name;
        public createUserRequest( string battle_score, string name )
        {
            this.battle_score = battle_score;
            this.name = name;
        }
    }

    public class createUserResponse : WebClient.Struct.ApiStructBase {
        public int result;
    }

    public class createUser : ApiRequestBase {
        public delegate void DelegateCreateUser( createUserResponse res, ErrorClass error );
        private DelegateCreateUser del_success;

        protected string requestPath = "debug/create_user";

        public override string Path {
            get { return requestPath; }
        }

        public createUser( createUserRequest req, DelegateCreateUser func, DelegateFailure failure, DelegateTimeOut time_out )
            : base( failure, time_out )
        {
            // No session id, key or VI is set; only the two request fields are posted.
            param = GetJobParam;

            param.addPostParam( "battle_score", req.battle_score );

            param.addPostParam( "name", req.name );

            del_success = func;
        }

        public override void Success( UnityEngine.WWW www_ )
        {
            base.Success( www_ );

            createUserResponse res = ParseResponse<createUserResponse>( json );

            res.update();

            del_success( res, error );
        }

        public override WebClient.Struct.ApiStructBase GetResponse()
        {
            // Fresh parse, without update().
            return ParseResponse<createUserResponse>( json );
        }
    }

    public class createUserAPI : AppAPIRequest<createUserResponse> {
        public void Request( string battle_score, string name ) {
            // The wrapper's inherited Success, Failure and TimeOut become the job's callbacks.
            Request<createUser>( new createUser( new createUserRequest( battle_score, name ), Success, Failure, TimeOut ) );
        }
    }
}
