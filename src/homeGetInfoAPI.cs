/*
 * Loads home-screen data and stores the banners, adventure flag, demo list and open content ids in
 * the shared menu and user caches.
 */
using System.Collections.Generic;
using WebClient.API.home;
using WebClient.Struct;

// ホーム情報取得API
public class homeGetInfoAPI : MenuAPIBase<getInfoResponse, getInfoAPI> {
	public void Request()
	{
        Initialize();
        API_.Request(session_id);
	}

    // APIリクエスト成功時の処理
    protected override void Success(getInfoResponse res)
    {
		MenuSystem menu_system = GameSystem.instance.data_system.menu_system;
		UserParam user_params = GameSystem.instance.data_system.user_param;

		menu_system.banner_info = res.banner_list;
		user_params.new_dungeon_adv_flg = res.play_adv_flag;

		// コンテンツの流通ステータス
		menu_system.demo_list = res.demo_list;

		// A fresh list is built on each call, so ids from earlier calls never linger.
		user_params.content_open_status = new List<int>();
		foreach ( var id in res.open_list )
		{
			user_params.content_open_status.Add( id );
		}

        base.Success(res);
    }
}
