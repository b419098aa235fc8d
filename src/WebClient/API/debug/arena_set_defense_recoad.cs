/*
 * Posts two friend ids to debug/arena_set_defense_recoad and gets a result code back.
 * arenaSetDefenseRecoadAPI.Request builds the request and the job, and the job posts friend_id and
 * target_friend_id. Success parses the reply, updates it and forwards it to the callback.
 */
namespace WebClient.API.debug {
    public class arenaSetDefenseRecoadRequest {
        public string friend_id;
        public string target_friend_id;
        public arenaSetDefenseRecoadRequest( string friend_id, string target_friend_id )
        {
            this.friend_id = friend_id;
            this.target_friend_id = target_friend_id;
        }
    }

    public class arenaSetDefenseRecoadResponse : WebClient.Struct.ApiStructBase {
        public int result;
    }

    public class arenaSetDefenseRecoad : ApiRequestBase {
        public delegate void DelegateArenaSetDefenseRecoad( arenaSetDefenseRecoadResponse res, ErrorClass error );
        private DelegateArenaSetDefenseRecoad del_success;

        protected string requestPath = "debug/arena_set_defense_recoad";

        public override string Path {
            get { return requestPath; }
        }

        public arenaSetDefenseRecoad( arenaSetDefenseRecoadRequest req, DelegateArenaSetDefenseRecoad func, DelegateFailure failure, DelegateTimeOut time_out )
            : base( failure, time_out )
        {
            // Unlike the character calls, this job posts no session_id and sets no EncryptionKey
            // or EncryptionVI, so it never reads GameSystem.instance.
            param = GetJobParam;

            param.addPostParam( "friend_id", req.friend_id );

            param.addPostParam( "target_friend_id", req.target_friend_id );

            // Called only from Success, and must be non-null.
            del_success = func;
        }

        public override void Success( UnityEngine.WWW www_ )
        {
            base.Success( www_ );

            arenaSetDefenseRecoadResponse res = ParseResponse<arenaSetDefenseRecoadResponse>( json );

            // update() runs before the callback sees the object.
            res.update();

            del_success( res, error );
        }

        public override WebClient.Struct.ApiStructBase GetResponse()
        {
            // Parsed again, without update().
            return ParseResponse<arenaSetDefenseRecoadResponse>( json );
        }
    }

    public class arenaSetDefenseRecoadAPI : AppAPIRequest<arenaSetDefenseRecoadResponse> {
        public void Request( string friend_id, string target_friend_id ) {
            Request<arenaSetDefenseRecoad>( new arenaSetDefenseRecoad( new arenaSetDefenseRecoadRequest( friend_id, target_friend_id ), Success, Failure, TimeOut ) );
        }
    }
}
