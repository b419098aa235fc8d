/*
 * Sends the result of a finished quest and applies the server's reply to local state. Request
 * takes the mission action as a string plus a result status. The nested BattleNumber and
 * MissionAction types hold per-battle counters and per-enemy kill-status lists. On success the
 * backup system's in-battle flag is cleared and saved, and the quest result data is rebuilt from
 * the reply. Dropped items, memoria and summons are then merged into the user's lists, and
 * content-open status, menu summon info and the banner are replaced.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using tm.Extensions;
using WebClient;
using WebClient.API;
using LitJson;
using WebClient.API.Request;
using WebClient.Response;
using WebClient.Struct;
using rs = WebClient.API.quest.questResultResponse;
using quest = WebClient.API.quest.questResultAPI;

// API
public class questResultAPI : MenuAPIBase<rs, quest>
{
	[System.Serializable]
	public class BattleNumber
	{
		public List<int>	killEnemyStatus	= new List<int>();
	}
	public class MissionAction
	{
		public int					total_damage;
		public int					total_over_kill_damage;
		public int					max_damage;
		public int					total_hit;
		public int					max_hit;
		public int					total_kizuna_drive_count;
		public int					total_chain_count;
		public int					action_turn;
		public int					wait_time;
		public int					player_dead;
		public int					roulette_count;
		public int					roulette_power_up_stone;
		public int					roulette_friend_point;
		public int					roulette_speedrun_point;
		public int					mission_result;
		public List<BattleNumber>	enemy_kill_List	= new List<BattleNumber>();
	}
	
	public questResultAPI()
	{
	}

    public void Request(string in_session_id, string in_mission_action , int in_resultStatus)
    {
		//通信後に取得するAPIのリクエストを立てる
		GameSystem.instance.request_check_intimacy	 = true;			// 絆確認
		GameSystem.instance.request_get_all_inventory	 = true;			// 全所持品取得
		GameSystem.instance.request_get_package_list	 = true;			// パッケージリスト取得
		GameSystem.instance.request_get_user_data		 = true;			// ユーザー取得

        Initialize();
        
        API_.Request(in_session_id, in_mission_action, in_resultStatus);
    }

	protected override void Success(rs res)
	{
        // Listeners of on_end and on_succeeded run here, before any of the result data below is
        // written.
        base.Success( res );

		GameSystem.instance.backup_system.battle_backup_system_.SetInTheBattleFlag( BACKUP_SCENE.NONE );
		GameSystem.instance.backup_system.battle_backup_system_.SaveParam();
		// A result of 0 only logs a red warning; the rest of the reply is still applied.
		if(res.result == 0)
		{
			string text = string.Empty;
			text += "データにエラーがありそうです\n";
			text += res.result.ToString() + "\n";
			Debug.Log(text.Red().Large());
		}

		QuestDataSystem		quest_system	= GameSystem.instance.data_system.quest_data_system;

		// Cleared first so drops from a previous quest do not remain. is_piece likewise restarts
		// false and becomes true if any drop id passes Seven.GetPieceFlag.
		quest_system.result_data.drop.Clear();
		quest_system.result_data.is_piece = false;
		foreach(GetItemData get_data in res.drop)
		{
			var item_data	= new QuestDataSystem.ItemData();
			item_data.drop_id	= get_data.drop_id;

			item_data.drop_cnt	= get_data.drop_cnt;

			item_data.is_new	= get_data.is_new;

			item_data.rarity	= get_data.rarity;

			// 欠片を取得していたらフラグをON
			if(Seven.GetPieceFlag(get_data.drop_id))
			{
				quest_system.result_data.is_piece = true;
			}

			//ユーザー所持アイテムにドロップアイテムを足しこむ
			quest_system.result_data.drop.Add(item_data);
		}

		quest_system.result_data.exp = res.exp;
		quest_system.result_data.rank_up = res.rank_up;
		quest_system.result_data.gold = res.gold;

		quest_system.result_data.total_exp = res.total_exp;
		quest_system.result_data.material = res.material;
		quest_system.result_data.nodeath_reward = res.nodeath_reward;
		var user_param = GameSystem.instance.data_system.user_param;
		// Merges drops into inventory by item id, so 3 owned plus a drop_cnt of 2 gives 5. An
		// unknown id gets a new UserItemParam whose item_count is increased by drop_cnt.
		foreach(var res_item in quest_system.result_data.drop)
		{			
			var exist_item = user_param.get_item_data(res_item.drop_id);
			if(exist_item != null)
			{
				//すでに存在しているアイテムIDだったら、加算
				exist_item.item_count += res_item.drop_cnt;
			}
			else
			{
				//新規のアイテムIDだったら、追加
				var instance = new UserItemParam();
				instance.id = res_item.drop_id;
				instance.item_count += res_item.drop_cnt;
				user_param.item_list.Add(instance);
			}
		}

        // Memoria are looked up by instance id. Any not found are built as UserEquipParam and
        // added to costume_list when their kind is Costume, otherwise to weapon_list.
        foreach(var add_memoria in res.memoria)
        {
            var exist_memoria = user_param.get_memoria_instance_data(add_memoria.instance_id);
            if(exist_memoria != null)
            {
                // すでに存在しているものは更新
                exist_memoria = new UserEquipParam( add_memoria );
            }
            else
            {
                // 新規のインスタンスIDなどは追加
                var memoria = new UserEquipParam( add_memoria );
                ( memoria.kind_ == MemoriaKind.Costume ? user_param.costume_list : user_param.weapon_list ).Add( memoria );
            }            
        }

        // Summons are matched by summon_id and appended to summon_list when not already present.
        foreach(var add_summons in res.summon_info)
        {
            var exist_summons = user_param.get_summon_instance_data(add_summons.summon_id);
            if(exist_summons != null)
            {
                // すでに存在しているものは更新
                exist_summons = add_summons;
            }
            else
            {
                // 新規のインスタンスIDなどは追加
                user_param.summon_list.Add( add_summons );
            }            
        }

		// An empty open_list leaves the current content-open status as it is; a non-empty one
		// replaces it entirely.
		if(res.open_list.Count != 0)
		{
			user_param.content_open_status.Clear();
			foreach(var content_id in res.open_list)
			{
				user_param.content_open_status.Add( content_id );
			}
		}

		// The menu system receives the reply's summon list itself, the same list whose new entries
		// were just added to summon_list.
		game_system.data_system.menu_system.summon_info = res.summon_info;
		game_system.data_system.menu_system.banner_name_on_lost = res.banner;
	}

}
