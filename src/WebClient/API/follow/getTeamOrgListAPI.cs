/*
 * Fetches a user list from follow/get_team_org_list for the session. getTeamOrgListAPI.Request
 * wraps the session id. The getTeamOrgList constructor posts it and reads the encryption key and
 * IV from the current user parameters, and the inherited Request sends the job. On success the
 * reply is parsed into a getTeamOrgListResponse with an int result and a list of FollowTeamOrgList
 * entries. update is called, and the callback receives the response with the job's error.
 */
using WebClient;
using WebClient.Struct;
using System.Collections.Generic;

namespace WebClient.API.follow
{
    /// <summary>
    /// リクエスト
    /// </summary>
    public class getTeamOrgListRequest
    {
        public string session_id;

        public getTeamOrgListRequest(string session_id)
        {
            this.session_id = session_id;
        }
    }

    /// <summary>
    /// レスポンス
    /// </summary>
    public class getTeamOrgListResponse : ApiStructBase
    {
        /// <summary>
        /// result and user_list are read independently; nothing here checks result before the list
        /// is handed on.
        /// </summary>
        public int result;
        public List<FollowTeamOrgList> user_list;
    }

    public class getTeamOrgList : ApiRequestBase
    {
        protected string requestPath = "follow/get_team_org_list";

        private DelegateGetTeamOrgList del_success;

        public delegate void DelegateGetTeamOrgList(getTeamOrgListResponse res, ErrorClass error);

        public getTeamOrgList(getTeamOrgListRequest req, DelegateGetTeamOrgList func, DelegateFailure failure, DelegateTimeOut time_out)
            : base(failure, time_out)
        {
            param = GetJobParam;
            param.addPostParam("session_id", req.session_id);
            // The key and IV are taken when the job is built, not when it is sent.
            EncryptionKey = GameSystem.instance.data_system.user_param.api_key;
            EncryptionVI = GameSystem.instance.data_system.user_param.api_vi;
            del_success = func;
        }

        public override string Path
        {
            get { return requestPath; }
        }

        //! 成功時用のデリゲート
        public override void Success(UnityEngine.WWW www_)
        {
            base.Success(www_);

            getTeamOrgListResponse res = this.ParseResponse<getTeamOrgListResponse>(this.json);
            res.update();
            this.del_success(res, this.error);
        }

        //! レスポンスを返す
        public override ApiStructBase GetResponse()
        {
            // Parses this.json anew on each call and does not call update.
            return this.ParseResponse<getTeamOrgListResponse>(this.json);
        }
    }

    public class getTeamOrgListAPI : AppAPIRequest<getTeamOrgListResponse>
    {
        public getTeamOrgListAPI()
            : base()
        {
        }

        public void Request(
          string session_id)
        {
            this.Request<getTeamOrgList>(new getTeamOrgList(
                new getTeamOrgListRequest(
                    session_id),
                new getTeamOrgList.DelegateGetTeamOrgList(Success),
                new DelegateFailure(Failure),
                new DelegateTimeOut(TimeOut)));
        }
    }
}
