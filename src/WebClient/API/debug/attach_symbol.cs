/*
 * Posts a session id, a friend id, a symbol id, a 64-bit instance id and a memoria type to
 * debug/attach_symbol, and returns a result code. attachSymbolAPI.Request builds the request and
 * the job. Success parses the reply, calls update() and forwards it with the inherited error.
 */
namespace WebClient.API.debug {
    public class attachSymbolRequest {
        public string session_id;
        public string friend_id;
        public int symbol_id;
        /// <summary>
        /// Declared long rather than int, so instance ids above 2147483647 pass through intact;
        /// callers must not narrow it to int.
        /// </summary>
        public long instance_id;
        public int memoria_type;
        public attachSymbolRequest( string session_id, string friend_id, int symbol_id, long instance_id, int memoria_type )
        {
            this.session_id = session_id;
            this.friend_id = friend_id;
            this.symbol_id = symbol_id;
            this.instance_id = instance_id;
            this.memoria_type = memoria_type;
        }
    }

    public class attachSymbolResponse : WebClient.Struct.ApiStructBase {
        public int result;
    }

    public class attachSymbol : ApiRequestBase {
        public delegate void DelegateAttachSymbol( attachSymbolResponse res, ErrorClass error );
        private DelegateAttachSymbol del_success;

        protected string requestPath = "debug/attach_symbol";

        public override string Path {
            get { return requestPath; }
        }

        public attachSymbol( attachSymbolRequest req, DelegateAttachSymbol func, DelegateFailure failure, DelegateTimeOut time_out )
            : base( failure, time_out )
        {
            // Posts session_id yet sets no EncryptionKey or EncryptionVI, unlike the character
            // calls and the cause_ calls.
            param = GetJobParam;

            param.addPostParam( "session_id", req.session_id );

            param.addPostParam( "friend_id", req.friend_id );

            param.addPostParam( "symbol_id", req.symbol_id );

            param.addPostParam( "instance_id", req.instance_id );

            // Posted last; all five POST keys match the request field names.
            param.addPostParam( "memoria_type", req.memoria_type );

            del_success = func;
        }

        public override void Success( UnityEngine.WWW www_ )
        {
            base.Success( www_ );

            attachSymbolResponse res = ParseResponse<attachSymbolResponse>( json );

            res.update();

            del_success( res, error );
        }

        public override WebClient.Struct.ApiStructBase GetResponse()
        {
            // Separate parse, without update().
            return ParseResponse<attachSymbolResponse>( json );
        }
    }

    public class attachSymbolAPI : AppAPIRequest<attachSymbolResponse> {
        public void Request( string session_id, string friend_id, int symbol_id, long instance_id, int memoria_type ) {
            Request<attachSymbol>( new attachSymbol( new attachSymbolRequest( session_id, friend_id, symbol_id, instance_id, memoria_type ), Success, Failure, TimeOut ) );
        }
    }
}
