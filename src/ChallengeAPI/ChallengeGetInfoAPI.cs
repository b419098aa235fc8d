/*
 * Fetches the progress details of one achievement. On success, the progress fields are copied into
 * a new ChallengeDetailData, which is stored as detail_data_ on the ChallengeMain component of
 * MenuChallengeMain. Request sets four GameSystem request_ flags, then calls Initialize, then
 * sends the session id, the achievement id and a trailing 0.
 */
using UnityEngine;
using WebClient;
using WebClient.API.achievement;

namespace ChallengeAPI
{
    public class ChallengeGetInfoAPI : MenuAPIBase<WebClient.API.achievement.getInfoResponse, WebClient.API.achievement.getInfoAPI>
    {
        public ChallengeGetInfoAPI() { }
        public void Request(int achievement_id)
        {
            GameSystem.instance.request_check_intimacy = true;
            GameSystem.instance.request_get_all_inventory = true;
            GameSystem.instance.request_get_package_list = true;
            GameSystem.instance.request_get_user_data = true;

            Initialize();       //使っている奴このメソッドシリーズは直によんであげて。
            API_.Request(session_id, achievement_id, 0);
        }

        protected override void Success(WebClient.API.achievement.getInfoResponse response)
        {
            GameObject challenge_main = GameObject.Find("MenuChallengeMain");
            ChallengeMain main = challenge_main.GetComponent<ChallengeMain>();

            //detail_dataはクラスなのでこのままだと参照渡しになっているので中身の値だけとるためにちゃんと生成して値を格納して渡す
            ChallengeDetailData dt_data = new ChallengeDetailData();
            dt_data.id_ = response.progress.achievement_id;
            dt_data.need_point_ = response.progress.need_point;
            dt_data.current_point_ = response.progress.current_point;
            dt_data.detail_status_ = response.progress.status;
            dt_data.reward_id_ = response.progress.reward_id;
            dt_data.reward_cnt_ = response.progress.reward_cnt;
            dt_data.text_ = response.progress.text;
            dt_data.title_ = response.progress.title;

            // Replaces the previous detail_data_ object as a whole instead of changing its fields.
            main.detail_data_ = dt_data;

            // The base handler runs after detail_data_ has been set.
            base.Success(response);
        }
    }
}
