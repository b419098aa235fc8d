/*
 * Posts only the session id to debug/cause_maintenance and returns a result code.
 * causeMaintenanceAPI.Request builds the request and the job. The job sets api_key and api_vi from
 * user_param as key and VI. Success parses the reply, calls update() and passes it to the
 * callback.
 */
namespace WebClient.API.debug {
    public class causeMaintenanceRequest {
        public string session_id;
        public causeMaintenanceRequest( string session_id )
        {
            this.session_id = session_id;
        }
    }

    public class causeMaintenanceResponse : WebClient.Struct.ApiStructBase {
        public int result;
    }

    public class causeMaintenance : ApiRequestBase {
        public delegate void DelegateCauseMaintenance( causeMaintenanceResponse res, ErrorClass error );
        private DelegateCauseMaintenance del_success;

        protected string requestPath = "debug/cause_maintenance";

        public override string Path {
            get { return requestPath; }
        }

        public causeMaintenance( causeMaintenanceRequest req, DelegateCauseMaintenance func, DelegateFailure failure, DelegateTimeOut time_out )
            : base( failure, time_out )
        {
            param = GetJobParam;

            param.addPostParam( "session_id", req.session_id );

            // Taken from GameSystem.instance when the job is built, as in the character calls.
            EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
            EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;

            del_success = func;
        }

        public override void Success( UnityEngine.WWW www_ )
        {
            base.Success( www_ );

            causeMaintenanceResponse res = ParseResponse<causeMaintenanceResponse>( json );

            // update() runs before the callback, so the callback sees the updated object.
            res.update();

            del_success( res, error );
        }

        public override WebClient.Struct.ApiStructBase GetResponse()
        {
            return ParseResponse<causeMaintenanceResponse>( json );
        }
    }

    public class causeMaintenanceAPI : AppAPIRequest<causeMaintenanceResponse> {
        public void Request( string session_id ) {
            // Passes the inherited Success, Failure and TimeOut as the job's callbacks, so results
            // come back through causeMaintenanceAPI.
            Request<causeMaintenance>( new causeMaintenance( new causeMaintenanceRequest( session_id ), Success, Failure, TimeOut ) );
        }
    }
}
