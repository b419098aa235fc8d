/*
 * Asks character/get_present for a list of UserItem entries, sending only the session id.
 * getPresentAPI.Request builds the request and the job. The job posts session_id with api_key and
 * api_vi from user_param. Success parses the reply into a result code plus the item list, calls
 * update() and hands it to the callback.
 */
using System.Collections.Generic;

namespace WebClient.API.character {
    public class getPresentRequest {
        public string session_id;
        /// <summary>
        /// Only a session id is carried; unlike the other character calls, no character id is sent.
        /// </summary>
        public getPresentRequest( string session_id )
        {
            this.session_id = session_id;
        }
    }

    public class getPresentResponse : WebClient.Struct.ApiStructBase {
        public int result;
        public List<WebClient.Struct.UserItem> item_list;
    }

    public class getPresent : ApiRequestBase {
        public delegate void DelegateGetPresent( getPresentResponse res, ErrorClass error );
        private DelegateGetPresent del_success;

        protected string requestPath = "character/get_present";

        public override string Path {
            get { return requestPath; }
        }

        public getPresent( getPresentRequest req, DelegateGetPresent func, DelegateFailure failure, DelegateTimeOut time_out )
            : base( failure, time_out )
        {
            param = GetJobParam;

            param.addPostParam( "session_id", req.session_id );

            EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
            EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;

            del_success = func;
        }

        public override void Success( UnityEngine.WWW www_ )
        {
            base.Success( www_ );

            getPresentResponse res = ParseResponse<getPresentResponse>( json );

            // update() runs before the callback, so the callback sees the updated object.
            res.update();

            del_success( res, error );
        }

        public override WebClient.Struct.ApiStructBase GetResponse()
        {
            // Returns a separately parsed object that has not had update() called.
            return ParseResponse<getPresentResponse>( json );
        }
    }

    public class getPresentAPI : AppAPIRequest<getPresentResponse> {
        public void Request( string session_id ) {
            Request<getPresent>( new getPresent( new getPresentRequest( session_id ), Success, Failure, TimeOut ) );
        }
    }
}
