/*
 * Requests the album's still list for the current session. On success, each response entry is
 * turned into a StillData and added to the still_data_ list on the AlbumMain component, and then
 * the response is passed to the base handler. Request calls Initialize itself before it uses API_.
 */
using UnityEngine;
using WebClient;
using WebClient.API.album;
using System.Linq;


namespace AlbumAPI
{
    public class GetAlbumListAPI : MenuAPIBase<WebClient.API.album.getListResponse, WebClient.API.album.getListAPI>
    {
        public GetAlbumListAPI() { }
        public void Request()
        {
            Initialize();       //使っている奴このメソッドシリーズは直によんであげて。
            API_.Request(session_id, 0);
        }

        /// <summary>
        /// This override is empty and does not call the base, so the base class's LogResponse never
        /// runs for this response.
        /// </summary>
        protected override void LogResponse(WebClient.API.album.getListResponse response)
        {
        }

        protected override void Success(WebClient.API.album.getListResponse response)
        {
            // An active object named AlbumMain must be in the scene, because GameObject.Find
            // returns null when none matches and GetComponent would then fail.
            GameObject find_storyalbum = GameObject.Find("AlbumMain");
            AlbumMain main = find_storyalbum.GetComponent<AlbumMain>();
            // Pairs each entry with its position in the response, so the first entry gets
            // select_id_ 0, the second gets 1, and so on.
            var data_list = response.list.Select( (data, index) => new { data, index}).ToList();

            foreach ( var pair in data_list ) {
                StillData stilldata = new StillData();
                stilldata.still_id_ = pair.data.id;           //静止画ID
                stilldata.still_type_ = pair.data.type;         //静止画タイプ（0：ストーリー,1:ガチャ　86:アリーナ
                stilldata.still_fig_ = pair.data.play_target;       //再生対象
                stilldata.is_new_ = pair.data.is_new;              //未読フラグ
                stilldata.flaver_text_ = pair.data.text;            //フレーバーテキスト
                stilldata.next_open_ = pair.data.next_open;           //次の解放状況
                stilldata.select_id_ = pair.index;       //レスポンスのindex番号(参照で使用する)
                // Entries are appended to whatever still_data_ already holds.
                main.still_data_.Add(stilldata);
            }
            // Runs only after every entry has been added to the list.
            base.Success(response);
        }
    }
}
