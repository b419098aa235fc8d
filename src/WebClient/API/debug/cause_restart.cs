/*
 * Posts only the session id to debug/cause_restart and returns a result code.
 * causeRestartAPI.Request builds the request and the job. The job sets api_key and api_vi from
 * user_param as key and VI. Success parses the reply, calls update() and passes it to the
 * callback.
 */
namespace WebClient.API.debug {
    public class causeRestartRequest {
        public string session_id;
        public causeRestartRequest( string session_id )
        {
            this.session_id = session_id;
        }
    }

    public class causeRestartResponse : WebClient.Struct.ApiStructBase {
        public int result;
    }

    public class causeRestart : ApiRequestBase {
        public delegate void DelegateCauseRestart( causeRestartResponse res, ErrorClass error );
        private DelegateCauseRestart del_success;

        protected string requestPath = "debug/cause_restart";

        public override string Path {
            get { return requestPath; }
        }

        /// <summary>
        /// failure and time_out go to the base constructor; only the success callback is kept in
        /// this class.
        /// </summary>
        public causeRestart( causeRestartRequest req, DelegateCauseRestart func, DelegateFailure failure, DelegateTimeOut time_out )
            : base( failure, time_out )
        {
            param = GetJobParam;

            param.addPostParam( "session_id", req.session_id );

            // Must run after GameSystem.instance exists, since the key and VI are read from it
            // here.
            EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
            EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;

            del_success = func;
        }

        public override void Success( UnityEngine.WWW www_ )
        {
            base.Success( www_ );

            causeRestartResponse res = ParseResponse<causeRestartResponse>( json );

            res.update();

            del_success( res, error );
        }

        public override WebClient.Struct.ApiStructBase GetResponse()
        {
            // Parses json again; update() is not called on this object.
            return ParseResponse<causeRestartResponse>( json );
        }
    }

    public class causeRestartAPI : AppAPIRequest<causeRestartResponse> {
        public void Request( string session_id ) {
            Request<causeRestart>( new causeRestart( new causeRestartRequest( session_id ), Success, Failure, TimeOut ) );
        }
    }
}
