/*
 * Fetches the full user record and copies it into the shared GameSystem data: profile fields, item
 * counts, stamina and arena-point timers, the demo list, login bonus ids and lists, and the friend
 * id. Request sends only session_id after Initialize. Success fills the caches in a fixed order
 * and calls base.Success last, so every field is in place by then. The recovery timers hold the
 * seconds until the next point, worked out from the login time in the response.
 */
using System.Collections.Generic;
using UnityEngine;
using WebClient;
using WebClient.API;
using WebClient.API.user;
using WebClient.Struct;

// ユーザー情報取得API
public class getUserDataAPI : MenuAPIBase<getUserDataResponse, WebClient.API.user.getUserDataAPI> {
	public void Request()
	{
        Initialize();
        API_.Request(session_id);
	}

    // APIリクエスト成功時の処理
    protected override void Success(getUserDataResponse res)
    {
		DictionaryDataSystem dds = GameSystem.instance.data_system.dictionary_data_system;
        UserParam user_params = GameSystem.instance.data_system.user_param;
        MenuSystem menu_system = GameSystem.instance.data_system.menu_system;

		// パラメーター
		user_params.user_name = res.user_data.user_info.name;
        user_params.level = res.user_data.user_info.level;
        user_params.exp = res.user_data.user_info.exp;
        user_params.last_login = res.user_data.user_info.login_time;
        user_params.max_weapon = res.user_data.weapon_max;
        user_params.max_costume = res.user_data.costume_max;
        user_params.character_launcher = res.user_data.character_launcher;

		// アイテムリスト
		List<UserItemParam> user_item_list = new List<UserItemParam>();
        user_item_list.Clear();
        // マスタ取得分はゼロで初期化
        foreach (var i in dds.GetItemDictionaryIDList())
        {
            // Every id from the item dictionary gets an entry at count zero, so items the user has
            // none of still appear in item_list.
            var userItemParam = new UserItemParam();
            userItemParam.id = i;
            userItemParam.item_count = 0;
            user_item_list.Add(userItemParam);
        }
        // Response counts are copied onto entries with a matching master_id; response items
        // missing from the dictionary list are dropped.
        foreach (UserItem i in res.user_data.item_list)
        {
            foreach (UserItemParam o in user_item_list)
            {
                if (o.id == i.master_id)
                {
                    o.item_count = i.num;
                }
            }
        }
		user_params.item_list = user_item_list;

		// Index 0 of stamina_list is stamina and index 1 is arena points, so the list needs at
		// least two entries.
		menu_system.stamina = res.user_data.stamina_list[0].current;
        menu_system.max_stamina = res.user_data.stamina_list[0].max;
        menu_system.stamina_last_recover = res.user_data.stamina_list[0].last_recover;
        menu_system.stamina_recover_time = res.user_data.stamina_list[0].revocer_interval;
        // An interval of zero or less skips the remainder formula, which would otherwise divide by
        // zero, and leaves the timer at 0 with a warning.
        if (menu_system.stamina_recover_time > 0)
        {
            if (menu_system.max_stamina <= menu_system.stamina)
            {
                // At or above the cap, the timer shows one full interval.
                menu_system.stamina_time = menu_system.stamina_recover_time;
            }
            else
            {
                int recv_time = menu_system.stamina_recover_time;
                int last_login = user_params.last_login;
                int last_recover = menu_system.stamina_last_recover;
                // Seconds left until the next point, measured from login time. Example: interval
                // 300, login 1000, last recover 900 gives (300 - 100) % 300 = 200; the interval is
                // added back because C# keeps the dividend's sign.
                menu_system.stamina_time = ((recv_time - (last_login- last_recover)) % recv_time + recv_time) % recv_time;
            }
        }
        else
        {
            menu_system.stamina_time = 0.0f;
			UnityEngine.Debug.LogWarning("stamina_recover_time is zero");
        }

        menu_system.arena_point = res.user_data.stamina_list[1].current;
        menu_system.max_arena_point = res.user_data.stamina_list[1].max;
        menu_system.arena_last_recover = res.user_data.stamina_list[1].last_recover;
        menu_system.arena_point_recover_time = res.user_data.stamina_list[1].revocer_interval;
        if (menu_system.arena_point_recover_time > 0)
        {
            if (menu_system.max_arena_point <= menu_system.arena_point)
            {
                menu_system.arena_point_time = menu_system.arena_point_recover_time;
            }
            else
            {
                int recv_time = menu_system.arena_point_recover_time;
                int last_login = user_params.last_login;
                int last_recover = menu_system.arena_last_recover;
                // This uses the same formula as stamina. For example, interval 600, login 2000 and
                // last recover 1000 give (600 - 1000) % 600 = -400; adding 600 gives 200, and %
                // 600 leaves 200 seconds.
                menu_system.arena_point_time = ((recv_time - (last_login - last_recover)) % recv_time + recv_time) % recv_time;
            }
        }
        else
        {
            menu_system.arena_point_time = 0.0f;
			UnityEngine.Debug.LogWarning("arena_point_recover_time is zero");
        }

        menu_system.demo_list = res.user_data.demo_list;

        menu_system.user_data_recieved_time_ = recieved_time;

        menu_system.login_bonus_id_ = res.user_data.login_bonus_id;
        menu_system.comeback_login_bonus_id_ = res.user_data.comeback_login_bonus_id;

        // The view flag is only ever raised here, so a 0 from the server leaves any earlier value
        // in place; info_time goes to DataSystem.SaveNoticeFlag along with true.
        if (res.user_data.login_bonus_view_flag == 1)
        {
            menu_system.login_bonus_view_flag_ = 1;

            DataSystem.SaveNoticeFlag(res.info_time, true);
        }

        // free_gem and pay_gem are read from two fixed item ids in the list just built. An id
        // absent from the dictionary leaves the previous value unchanged.
        foreach(UserItemParam uip in user_params.item_list)
        {
            if(uip.id == 70100001)
            {
                user_params.free_gem = uip.item_count;
            }
            else if(uip.id == 70100002)
            {
                user_params.pay_gem = uip.item_count;
            }
        }

        // ログインボーナスデータの保存
        SetLoginbonusData(res.user_data.loginbonus);

        DataSystem ds = GameSystem.instance.data_system;
        // The friend id is written, push_info_request raised and the parameters saved only when
        // the id differs, so repeat calls with the same id cause no save.
        if (ds.user_param.friend_id != res.user_data.user_info.friend_id)
        {
            ds.user_param.friend_id = res.user_data.user_info.friend_id;
            ds.user_param.push_info_request = true;
            ds.SaveParam();
        }

        base.Success(res);
    }

    //ログインボーナスデータの保存
    private void SetLoginbonusData(List<LoginbonusData> loginbonus)
    {
        //リストのクリア
        GameSystem.instance.data_system.data_param.LoginbonusMonthlyData.Clear();
        // All three lists are emptied first, so each response fully replaces them.
        GameSystem.instance.data_system.data_param.LoginbonusAchievementDataList.Clear();
        GameSystem.instance.data_system.data_param.LoginbonusSpecialDataList.Clear();

        //ログインボーナスデータの保存
        for (int i = 0; i < loginbonus.Count; i++)
        {
            // The first four characters of the id's decimal text choose the list; for example,
            // 33010005 gives "3301" and goes to the achievement list. Other prefixes are ignored,
            // and an id shorter than four digits makes Substring throw.
            var id = loginbonus[i].loginbonus_id.ToString().Substring(0, 4);
            switch (id)
            {
                case "3300":
                    GameSystem.instance.data_system.data_param.LoginbonusMonthlyData.Add(loginbonus[i]);
                    break;
                case "3301":
                    GameSystem.instance.data_system.data_param.LoginbonusAchievementDataList.Add(loginbonus[i]);
                    break;
                case "3500":
                    GameSystem.instance.data_system.data_param.LoginbonusSpecialDataList.Add(loginbonus[i]);
                    break;
            }
        }
    }
}
