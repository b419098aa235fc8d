/*
 * Posts a min and a max integer to debug/arena_shuffle and returns a result code.
 * arenaShuffleAPI.Request builds the request and the job. Success parses the reply, calls update()
 * and passes it to the callback.
 */
namespace WebClient.API.debug {
    public class arenaShuffleRequest {
        public int min;
        public int max;
        /// <summary>
        /// Both bounds are copied as given. Nothing here checks that min is at most max, so min 10
        /// and max 5 are posted unchanged.
        /// </summary>
        public arenaShuffleRequest( int min, int max )
        {
            this.min = min;
            this.max = max;
        }
    }

    public class arenaShuffleResponse : WebClient.Struct.ApiStructBase {
        public int result;
    }

    public class arenaShuffle : ApiRequestBase {
        public delegate void DelegateArenaShuffle( arenaShuffleResponse res, ErrorClass error );
        private DelegateArenaShuffle del_success;

        protected string requestPath = "debug/arena_shuffle";

        public override string Path {
            get { return requestPath; }
        }

        public arenaShuffle( arenaShuffleRequest req, DelegateArenaShuffle func, DelegateFailure failure, DelegateTimeOut time_out )
            : base( failure, time_out )
        {
            // No session id, key or VI is set for this job; only min and max are posted.
            param = GetJobParam;

            param.addPostParam( "min", req.min );

            param.addPostParam( "max", req.max );

            del_success = func;
        }

        public override void Success( UnityEngine.WWW www_ )
        {
            base.Success( www_ );

            arenaShuffleResponse res = ParseResponse<arenaShuffleResponse>( json );

            res.update();

            del_success( res, error );
        }

        public override WebClient.Struct.ApiStructBase GetResponse()
        {
            return ParseResponse<arenaShuffleResponse>( json );
        }
    }

    public class arenaShuffleAPI : AppAPIRequest<arenaShuffleResponse> {
        public void Request( int min, int max ) {
            Request<arenaShuffle>( new arenaShuffle( new arenaShuffleRequest( min, max ), Success, Failure, TimeOut ) );
        }
    }
}
