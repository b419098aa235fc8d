/*
 * Fetches the dungeon area list for speedrun_system. Success stores a padded copy of the area list
 * and assigns the still counts, episode badge and banner data straight from the response.
 */
using System.Collections.Generic;

public class getAreaAPI  : MenuAPIBase<WebClient.API.dungeon.getAreaResponse, WebClient.API.dungeon.getAreaAPI>
{
    public void Request ()
    {
		/// 初期化
	    Initialize();

        /// リクエスト実行
	    API_.Request(session_id);
    }

	protected override void Success(WebClient.API.dungeon.getAreaResponse res)
	{
        base.Success(res);
		// An empty list is only logged; the padded list still gets its two padding entries.
		if (res.area_list.Count == 0)
		{
            UnityEngine.Debug.Log("データにエラーがありそうです");
		}

        SpeedrunSystem speedrun_system                          = GameSystem.instance.data_system.speedrun_system;

        WebClient.Struct.DungeonData                            area_data;
        System.Collections.Generic.List<WebClient.Struct.DungeonData>          area_data_list;

        // One padding entry with status -1 is built here and added both before and after the real
        // areas.
        area_data       = new WebClient.Struct.DungeonData();
        /// status = -1 = 空データと見做す
        area_data.status        = -1;
        area_data_list  = new System.Collections.Generic.List<WebClient.Struct.DungeonData>();

        // With three areas from the server the stored list has five entries: index 0 and index 4
        // are the padding entry and indexes 1 to 3 are the areas in response order.
        area_data_list.Add(area_data);
		foreach (WebClient.Struct.DungeonData data in res.area_list)
		{
            area_data_list.Add(data);
        }
        area_data_list.Add(area_data);

        speedrun_system.area_data_list              = area_data_list;
        speedrun_system.floor_still_data            = res.user_still_info;
        speedrun_system.have_still_cnt              = res.have_still_cnt;
        speedrun_system.necessary_still_cnt         = res.necessary_still_cnt;
        speedrun_system.episode_badge               = res.episode_badge;
        speedrun_system.banner_data_list            = res.banner_info;
	}

}
