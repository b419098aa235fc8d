/*
 * Posts only the session id to debug/cause_error and returns a result code. causeErrorAPI.Request
 * builds the request and the job. The job sets api_key and api_vi from user_param as key and VI.
 * Success parses the reply, calls update() and passes it on.
 */
namespace WebClient.API.debug {
    public class causeErrorRequest {
        public string session_id;
        public causeErrorRequest( string session_id )
        {
            this.session_id = session_id;
        }
    }

    public class causeErrorResponse : WebClient.Struct.ApiStructBase {
        public int result;
    }

    public class causeError : ApiRequestBase {
        public delegate void DelegateCauseError( causeErrorResponse res, ErrorClass error );
        private DelegateCauseError del_success;

        protected string requestPath = "debug/cause_error";

        public override string Path {
            get { return requestPath; }
        }

        public causeError( causeErrorRequest req, DelegateCauseError func, DelegateFailure failure, DelegateTimeOut time_out )
            : base( failure, time_out )
        {
            param = GetJobParam;

            param.addPostParam( "session_id", req.session_id );

            // Read from GameSystem.instance at construction; that chain must exist, or the
            // constructor throws.
            EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
            EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;

            del_success = func;
        }

        public override void Success( UnityEngine.WWW www_ )
        {
            base.Success( www_ );

            causeErrorResponse res = ParseResponse<causeErrorResponse>( json );

            res.update();

            // The callback receives the inherited error field, as it stands after base.Success,
            // next to the parsed reply.
            del_success( res, error );
        }

        public override WebClient.Struct.ApiStructBase GetResponse()
        {
            // Parses json again, without update().
            return ParseResponse<causeErrorResponse>( json );
        }
    }

    public class causeErrorAPI : AppAPIRequest<causeErrorResponse> {
        public void Request( string session_id ) {
            Request<causeError>( new causeError( new causeErrorRequest( session_id ), Success, Failure, TimeOut ) );
        }
    }
}
