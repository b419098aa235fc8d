/*
 * Resets achievement new flags. Request sets four GameSystem request_ flags, initializes, and
 * sends the session id together with an achievement type rather than an id. The response is left
 * to the base class.
 */
using UnityEngine;
using WebClient;
using WebClient.API.achievement;

namespace ChallengeAPI
{
    public class ChallengeResetNewFlagAPI : MenuAPIBase<WebClient.API.achievement.resetNewFlagResponse, WebClient.API.achievement.resetNewFlagAPI>
    {
        public ChallengeResetNewFlagAPI() { }

        public void Request(int achievement_type)
        {
            GameSystem.instance.request_check_intimacy = true;
            GameSystem.instance.request_get_all_inventory = true;
            GameSystem.instance.request_get_package_list = true;
            GameSystem.instance.request_get_user_data = true;

            Initialize(); //使っている奴このメソッドシリーズは直によんであげて。
            API_.Request(session_id, achievement_type);
        }

    }
}
