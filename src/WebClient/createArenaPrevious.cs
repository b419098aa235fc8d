/*
 * Sends a debug request to debug/create_arena_previous carrying a friend id and a rank.
 * createArenaPreviousAPI.Request builds the request object and wraps it in a createArenaPrevious
 * job whose callbacks point back at the wrapper's Success, Failure and TimeOut. It then hands the
 * job to the inherited generic Request. When the call succeeds, json is parsed into
 * createArenaPreviousResponse, updated, and delivered with the error value to the stored delegate.
 */
using UnityEngine;
using System.Net;

namespace WebClient
{
namespace API
{
namespace debug 
{
    public class createArenaPrevious : ApiRequestBase
    {        
        public delegate void DelegateCreateArenaPrevious( createArenaPreviousResponse res , ErrorClass error );
        DelegateCreateArenaPrevious del_success;


        protected string requestPath = "debug/create_arena_previous";
        public override string Path { get { return requestPath; } }
        
        
        /// <summary>
        /// Only friend_id and rank are posted. No session id is sent, and this constructor assigns
        /// no EncryptionKey or EncryptionVI.
        /// </summary>
        public createArenaPrevious(createArenaPreviousRequest req, DelegateCreateArenaPrevious func, DelegateFailure failure, DelegateTimeOut time_out)
        : base(failure,time_out)
        {

            param = GetJobParam;

            param.addPostParam( "friend_id", req.friend_id);
            param.addPostParam( "rank", req.rank);

            
            this.del_success = func;
        }
        
        /// <summary>
        /// The delegate gets the response only after base.Success has returned and update has been
        /// called on the parsed object.
        /// </summary>
        public override void Success( WWW www_ )
        {
            base.Success( www_ );
            createArenaPreviousResponse resultResponse = ParseResponse<createArenaPreviousResponse>( json );

            resultResponse.update();
            
            del_success( resultResponse , error );
        }

        /// <summary>
        /// Returns a freshly parsed response on each call, without update.
        /// </summary>
        public override Struct.ApiStructBase GetResponse()
        {
            return ParseResponse<createArenaPreviousResponse>( json );
        }
    };
    
    public class createArenaPreviousAPI : AppAPIRequest<createArenaPreviousResponse>
    {
        public createArenaPreviousAPI(){}
        
        /// <summary>
        /// このclassのメインのaccessor 
        /// if you want to use API, call here!
        /// </summary>
        public void Request( 
                                string friend_id
                                , int rank
                            )
        {
            this.Request<createArenaPrevious>(
                new createArenaPrevious(new createArenaPreviousRequest(
                                             friend_id
                                             ,rank
                                             )
                                         , new createArenaPrevious.DelegateCreateArenaPrevious(this.Success)
                                         , new DelegateFailure(this.Failure)
                                         , new DelegateTimeOut(this.TimeOut)
                    )
                );
        }
    }
} //debug
} //API
} //Webclient
