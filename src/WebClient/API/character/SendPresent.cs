/*
 * Sends one present id for one character to character/send_present and returns the parsed outcome.
 * sendPresentAPI.Request wraps the session, present and character ids in a request. The job posts
 * all three with api_key and api_vi from user_param. Success parses the reply, calls update() and
 * passes it to the callback.
 */
using System.Collections.Generic;

namespace WebClient.API.character {
    public class sendPresentRequest {
        public string session_id;
        public int present_id;
        public int character_id;
        public sendPresentRequest( string session_id, int present_id, int character_id )
        {
            this.session_id = session_id;
            this.present_id = present_id;
            this.character_id = character_id;
        }
    }

    public class sendPresentResponse : WebClient.Struct.ApiStructBase {
        public int result;
        public List<WebClient.Struct.IntimacyResult> add_result;
        public List<WebClient.Struct.GetItemData> return_present;
        /// <summary>
        /// Kept as int, like the two fields below; this class neither interprets nor converts any
        /// of them.
        /// </summary>
        public int is_like;
        public int birthday_count;
        public int is_same_present;
    }

    public class sendPresent : ApiRequestBase {
        public delegate void DelegateSendPresent( sendPresentResponse res, ErrorClass error );
        private DelegateSendPresent del_success;

        protected string requestPath = "character/send_present";

        public override string Path {
            get { return requestPath; }
        }

        public sendPresent( sendPresentRequest req, DelegateSendPresent func, DelegateFailure failure, DelegateTimeOut time_out )
            : base( failure, time_out )
        {
            param = GetJobParam;

            param.addPostParam( "session_id", req.session_id );

            // present_id is posted before character_id, matching the constructor's argument order.
            // Swapping the two at a call site still compiles, since both are int, but the server
            // then receives them under each other's key.
            param.addPostParam( "present_id", req.present_id );

            param.addPostParam( "character_id", req.character_id );

            EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
            EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;

            del_success = func;
        }

        public override void Success( UnityEngine.WWW www_ )
        {
            base.Success( www_ );

            sendPresentResponse res = ParseResponse<sendPresentResponse>( json );

            res.update();

            // The callback gets the updated reply together with the inherited error field.
            del_success( res, error );
        }

        public override WebClient.Struct.ApiStructBase GetResponse()
        {
            // Separate parse, without update().
            return ParseResponse<sendPresentResponse>( json );
        }
    }

    public class sendPresentAPI : AppAPIRequest<sendPresentResponse> {
        public void Request( string session_id, int present_id, int character_id ) {
            Request<sendPresent>( new sendPresent( new sendPresentRequest( session_id, present_id, character_id ), Success, Failure, TimeOut ) );
        }
    }
}
