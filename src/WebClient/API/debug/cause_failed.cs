/*
 * Posts only the session id to debug/cause_failed and returns a result code.
 * causeFailedAPI.Request builds the request and the job. The job sets api_key and api_vi from
 * user_param as key and VI. Success parses the reply, calls update() and passes it to the
 * callback.
 */
namespace WebClient.API.debug {
    public class causeFailedRequest {
        public string session_id;
        public causeFailedRequest( string session_id )
        {
            this.session_id = session_id;
        }
    }

    public class causeFailedResponse : WebClient.Struct.ApiStructBase {
        public int result;
    }

    public class causeFailed : ApiRequestBase {
        public delegate void DelegateCauseFailed( causeFailedResponse res, ErrorClass error );
        private DelegateCauseFailed del_success;

        protected string requestPath = "debug/cause_failed";

        public override string Path {
            get { return requestPath; }
        }

        public causeFailed( causeFailedRequest req, DelegateCauseFailed func, DelegateFailure failure, DelegateTimeOut time_out )
            : base( failure, time_out )
        {
            param = GetJobParam;

            param.addPostParam( "session_id", req.session_id );

            EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
            EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;

            // Stored for Success; must be non-null, since it is invoked without a check.
            del_success = func;
        }

        public override void Success( UnityEngine.WWW www_ )
        {
            // Runs before the parse, which reads the inherited json field.
            base.Success( www_ );

            causeFailedResponse res = ParseResponse<causeFailedResponse>( json );

            res.update();

            del_success( res, error );
        }

        public override WebClient.Struct.ApiStructBase GetResponse()
        {
            // Returns a new parse of json that, unlike the one in Success, has not had update()
            // called.
            return ParseResponse<causeFailedResponse>( json );
        }
    }

    public class causeFailedAPI : AppAPIRequest<causeFailedResponse> {
        public void Request( string session_id ) {
            Request<causeFailed>( new causeFailed( new causeFailedRequest( session_id ), Success, Failure, TimeOut ) );
        }
    }
}
