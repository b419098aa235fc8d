/*
 * Resets the new flag of one still, given its id. Before it initializes and sends, it sets the
 * four GameSystem request_ flags. The empty LogResponse override stops the base logging from
 * running.
 */
using UnityEngine;
using WebClient.API.album;

namespace AlbumAPI
{
    public class ResetNewFlagAPI : MenuAPIBase<WebClient.API.album.resetNewFlagResponse, WebClient.API.album.resetNewFlagAPI>
    {
        public ResetNewFlagAPI() { }
        public void Request(int still_id)       //ストーリーのIDを送る
        {
            GameSystem.instance.request_check_intimacy = true;
            GameSystem.instance.request_get_all_inventory = true;
            GameSystem.instance.request_get_package_list = true;
			GameSystem.instance.request_get_user_data = true;

            Initialize();
            API_.Request(session_id, still_id);
        }

        protected override void LogResponse(WebClient.API.album.resetNewFlagResponse response){
        }
    }
}
