/*
 * Saves a character's avatar setup through character/set_avatar. setAvatarAPI.Request takes the
 * session id, the character id and nine integer appearance values, and builds a setAvatarRequest
 * and the job. The job posts all eleven values, each under its own key, with api_key and api_vi
 * from user_param. The reply holds only a result code, which Success parses, updates and passes to
 * the callback.
 */
namespace WebClient.API.character {
    public class setAvatarRequest {
        public string session_id;
        public int character_id;
        public int costume;
        public int hair_style;
        public int head;
        public int hair;
        public int eye;
        public int mouth;
        public int back;
        public int hip;
        public int wrist;
        /// <summary>
        /// Takes eleven arguments, ten of them int, and copies them one to one. Arguments passed in
        /// the wrong order compile silently and are sent under the wrong key.
        /// </summary>
        public setAvatarRequest( string session_id, int character_id, int costume, int hair_style, int head, int hair, int eye, int mouth, int back, int hip, int wrist )
        {
            this.session_id = session_id;
            this.character_id = character_id;
            this.costume = costume;
            this.hair_style = hair_style;
            this.head = head;
            this.hair = hair;
            this.eye = eye;
            this.mouth = mouth;
            this.back = back;
            this.hip = hip;
            this.wrist = wrist;
        }
    }

    public class setAvatarResponse : WebClient.Struct.ApiStructBase {
        public int result;
    }

    public class setAvatar : ApiRequestBase {
        public delegate void DelegateSetAvatar( setAvatarResponse res, ErrorClass error );
        private DelegateSetAvatar del_success;

        protected string requestPath = "character/set_avatar";

        public override string Path {
            get { return requestPath; }
        }

        public setAvatar( setAvatarRequest req, DelegateSetAvatar func, DelegateFailure failure, DelegateTimeOut time_out )
            : base( failure, time_out )
        {
            param = GetJobParam;

            // Each field is posted under a key equal to its field name, one call per field. Adding
            // a new slot needs a field, a constructor argument, a post here and a parameter on
            // setAvatarAPI.Request.
            param.addPostParam( "session_id", req.session_id );

            param.addPostParam( "character_id", req.character_id );

            param.addPostParam( "costume", req.costume );

            param.addPostParam( "hair_style", req.hair_style );

            param.addPostParam( "head", req.head );

            param.addPostParam( "hair", req.hair );

            param.addPostParam( "eye", req.eye );

            param.addPostParam( "mouth", req.mouth );

            param.addPostParam( "back", req.back );

            param.addPostParam( "hip", req.hip );

            param.addPostParam( "wrist", req.wrist );

            // Read at construction from GameSystem.instance, which must exist by then.
            EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
            EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;

            del_success = func;
        }

        public override void Success( UnityEngine.WWW www_ )
        {
            base.Success( www_ );

            setAvatarResponse res = ParseResponse<setAvatarResponse>( json );

            // update() runs before the callback receives the object.
            res.update();

            del_success( res, error );
        }

        public override WebClient.Struct.ApiStructBase GetResponse()
        {
            // Fresh parse without update().
            return ParseResponse<setAvatarResponse>( json );
        }
    }

    public class setAvatarAPI : AppAPIRequest<setAvatarResponse> {
        public void Request( string session_id, int character_id, int costume, int hair_style, int head, int hair, int eye, int mouth, int back, int hip, int wrist ) {
            Request<setAvatar>( new setAvatar( new setAvatarRequest( session_id, character_id, costume, hair_style, head, hair, eye, mouth, back, hip, wrist ), Success, Failure, TimeOut ) );
        }
    }
}
