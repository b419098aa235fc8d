/*
 * Requests the achievement list and rebuilds ChallengeMain.display_data_ from it. The list is
 * cleared first, and then one ChallengeDisplayData is added for each response entry, with a sort
 * key derived from its status. After base.Success returns, this object's recieved_time is copied
 * to main.response_recieved_time_.
 */
using UnityEngine;
using WebClient;
using WebClient.API.achievement;
using WebClient.Enum;
using WebClient.Struct;

namespace ChallengeAPI
{
    public class ChallengeGetListAPI : MenuAPIBase<WebClient.API.achievement.getListResponse, WebClient.API.achievement.getListAPI>
    {
        public ChallengeGetListAPI() { }
        public void Request()
        {
            Initialize();       //使っている奴このメソッドシリーズは直によんであげて。
            API_.Request(session_id, 0);
        }

        protected override void Success(WebClient.API.achievement.getListResponse response)
        {
            GameObject challenge_main = GameObject.Find("MenuChallengeMain");
            ChallengeMain main = challenge_main.GetComponent<ChallengeMain>();

            // Clearing first means a repeated request replaces the entries instead of adding a
            // second copy of each.
            main.display_data_.Clear();

            // An empty achievement_data leaves display_data_ empty.
            foreach (WebClient.Struct.AchievementData achievement_data in response.achievement_data)
            {
                //チャレンジリストのデータをセットする
                ChallengeDisplayData dsypy = new ChallengeDisplayData();
                dsypy.id_ = achievement_data.achievement_id; // ID
                dsypy.category_type_ = achievement_data.type;// カテゴリータブの種類(0: ストーリー, 1: メモリアデイリー, 2: メモリア, 3: アドバイス, 4: 受付, 5: ファーストスキー, 6: オールインワン, 7: キャラ強化, 8: その他
                dsypy.status_ = achievement_data.status; // 状態 (0:未達成 1:報酬受け取り可能 2:一回報酬受け取り済み 3:全部の報酬受け取り済み 4:チャレンジ失敗
                dsypy.item_id_ = achievement_data.reward_id; // 報酬品ID
                dsypy.item_count_ = achievement_data.reward_cnt; // 報酬品数量
                dsypy.title_ = achievement_data.title; // タイトル
                dsypy.remain_time_ = achievement_data.remain_time; // 残り時間
                dsypy.is_new_ = achievement_data.is_new; //新規フラグ

                //ソート用のタイプを決める
                dsypy.sort_type_ = SetSortType(achievement_data.status);
                dsypy.current_point_ = achievement_data.current_point;    //現在の進捗数値
                dsypy.need_point_ = achievement_data.need_point;             //必要な数値

                main.display_data_.Add(dsypy);
            }

            // The received time is copied only after this call returns, so it takes whatever value
            // recieved_time holds at that point.
            base.Success(response);

            // レスポンス受け取りタイミングをセット
            main.response_recieved_time_ = this.recieved_time;          //レスポンスをうけとった時間を今回のレスポンスの受け取った時間にセット
        }

        /// <summary>
        /// Maps status to a sort key: 0, 1 and 2 give 1, while 3 and 4 give 0. Any other value
        /// falls through to 2. For example, status 1 gives 1, status 4 gives 0 and status 9 gives
        /// 2.
        /// </summary>
        int SetSortType(int status)     //json配列のstatus番号からソートする番号をセットする
        {
            if ( status == 0 || status == 1 || status == 2 ) { return 1; }//0:未達成 1:報酬受け取り可能 2:一回報酬受け取り済み
            if ( status == 3 || status == 4 ) { return 0; }              // 3:全部の報酬受け取り済み 4:チャレンジ失敗
            return 2;
        }

    }
}
