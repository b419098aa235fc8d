/*
 * Claims the reward of one achievement. Request sets four GameSystem request_ flags, initializes,
 * and sends the session id with the achievement id. No response handler is overridden, so the base
 * class handles the reply.
 */
using UnityEngine;
using WebClient;
using WebClient.API.achievement;


namespace ChallengeAPI
{
    public class ChallengeGetRewardAPI : MenuAPIBase<WebClient.API.achievement.getRewardResponse, WebClient.API.achievement.getRewardAPI>
    {
        public ChallengeGetRewardAPI() { }
        public void Request(int achievement_id)
        {
            GameSystem.instance.request_check_intimacy = true;
            GameSystem.instance.request_get_all_inventory = true;
            GameSystem.instance.request_get_package_list = true;
            GameSystem.instance.request_get_user_data = true;

            Initialize(); //使っている奴このメソッドシリーズは直によんであげて。

            API_.Request(session_id, achievement_id);
        }
    }
}
