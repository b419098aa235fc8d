/*
 * Requests pause data for one character from character/get_pause_data and returns it through a
 * callback. getPauseDataAPI.Request builds the request and the job. The job posts the session id
 * and the integer character id, with api_key and api_vi from user_param as key and VI. Success
 * parses the reply, calls update() and passes it on with the inherited error.
 */
using System.Collections.Generic;

namespace WebClient.API.character {
    //--------------------------------------------------------------
    /*
        キャラクターが着ている衣装とキャラが装着している小物を返す
    */
    //--------------------------------------------------------------

    public class getPauseDataRequest {
        public string session_id;
        public int character_id;
        public getPauseDataRequest( string session_id, int character_id )
        {
            this.session_id = session_id;
            this.character_id = character_id;
        }
    }

    public class getPauseDataResponse : WebClient.Struct.ApiStructBase {
        public int result;
        public List<WebClient.Struct.CharacterPauseData> pause_list;

        /// <summary>
        /// Costume ids arrive as bare integers, unlike the structured CharacterPauseData entries in
        /// pause_list.
        /// </summary>
        public List<int> costume_list;

        /// <summary>
        /// Accessory ids, also as bare integers.
        /// </summary>
        public List<int> accesary_list;
    }

    public class getPauseData : ApiRequestBase {
        public delegate void DelegateGetPauseData( getPauseDataResponse res, ErrorClass error );
        private DelegateGetPauseData del_success;

        protected string requestPath = "character/get_pause_data";

        public override string Path {
            get { return requestPath; }
        }

        public getPauseData( getPauseDataRequest req, DelegateGetPauseData func, DelegateFailure failure, DelegateTimeOut time_out )
            : base( failure, time_out )
        {
            param = GetJobParam;

            param.addPostParam( "session_id", req.session_id );

            param.addPostParam( "character_id", req.character_id );

            EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
            EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;

            del_success = func;
        }

        public override void Success( UnityEngine.WWW www_ )
        {
            // Runs first. The parse below reads the inherited json field, and the callback gets
            // the inherited error as they stand after this call.
            base.Success( www_ );

            getPauseDataResponse res = ParseResponse<getPauseDataResponse>( json );

            res.update();

            // func must be non-null, because it is invoked here without a check.
            del_success( res, error );
        }

        public override WebClient.Struct.ApiStructBase GetResponse()
        {
            return ParseResponse<getPauseDataResponse>( json );
        }
    }

    public class getPauseDataAPI : AppAPIRequest<getPauseDataResponse> {
        public void Request( string session_id, int character_id ) {
            Request<getPauseData>( new getPauseData( new getPauseDataRequest( session_id, character_id ), Success, Failure, TimeOut ) );
        }
    }
}
