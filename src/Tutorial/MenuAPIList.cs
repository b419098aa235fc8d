/*
 * Wraps a set of server calls, each pairing a response type with an API type through MenuAPIBase.
 * Every Request first raises the same four GameSystem request flags and calls Initialize, then
 * sends through API_.Request, mostly with the session id. The Success overrides call base.Success
 * before using the response, then copy its fields into shared state under
 * GameSystem.instance.data_system. Some also save with SaveParam or run optional end callbacks.
 * Flag meanings and transport lie with the base class and the GameSystem singleton.
 */
using Facebook.Unity;
using QuestUtility;
using System;
using System.Collections.Generic;
using System.Linq;
using tm.Extensions;
using UI.Common;
using UnityEngine;

/// <summary>
/// Sends the app version and, on success, records whether the server's last policy time changed.
/// </summary>
public class resourceVersionAPI : MenuAPIBase<WebClient.API.system.resourceVersionResponse, WebClient.API.system.resourceVersionAPI>
{
	public void Request()
	{
		GameSystem instance = GameSystem.instance;
		string appVersion = instance.app_version;
        // The same four flags are raised, in this order, in every Request in this file before
        // Initialize.
        instance.request_check_intimacy = true;
		instance.request_get_all_inventory = true;
		instance.request_get_package_list = true;
		instance.request_get_user_data = true;

		this.Initialize();

		this.API_.Request(appVersion);
	}

	/// <summary>
	/// API success delegate;
	/// </summary>
	/// <param name="res">Result.</param>
	protected override void Success(WebClient.API.system.resourceVersionResponse res)
	{
		base.Success(res);

		UserParam user_param = GameSystem.instance.data_system.user_param;
		// The flag is only set when the server value differs. When the values match,
		// is_last_policy keeps whatever value it already had; it is not cleared here. For example,
		// a stored time equal to the server's leaves both fields untouched.
		if (user_param.last_policy_time != res.last_policy_time)
		{
			user_param.last_policy_time = res.last_policy_time;
			user_param.is_last_policy = true;
		}
	}
}

public class returnDungeonAPI
	: MenuAPIBase<WebClient.API.dungeon.returnDungeonResponse, WebClient.API.dungeon.returnDungeonAPI>
{
	/// <summary>
	/// Starts as an empty response so data is never null before the first success. Success replaces
	/// it with the server response.
	/// </summary>
	private WebClient.API.dungeon.returnDungeonResponse data_ = new WebClient.API.dungeon.returnDungeonResponse();
	public WebClient.API.dungeon.returnDungeonResponse data{ get{return data_;} set{data_ = value;} }

	public void Request()
	{
        GameSystem.instance.request_check_intimacy = true;
		GameSystem.instance.request_get_all_inventory = true;
		GameSystem.instance.request_get_package_list = true;
		GameSystem.instance.request_get_user_data = true;

		this.Initialize();
		this.API_.Request(this.session_id);
	}


	protected override void Success(WebClient.API.dungeon.returnDungeonResponse res)
	{
		// Only the system reference is read here. Its fields are written after base.Success has
		// run.
		SpeedrunSystem speedrun_system = GameSystem.instance.data_system.speedrun_system;

		base.Success(res);

		speedrun_system.floor_data = res.resume_floor;
		data_ = res;

		//獲得したアイテムの処理
		WebClient.Struct.GetItemData item = new WebClient.Struct.GetItemData();
		// Each returned item becomes one GetItemData appended to get_all_item_data. The list is
		// not cleared first, so repeated successes keep adding to it. For example, entries (id 5,
		// cnt 2) and (id 9, cnt 1) append two records.
		foreach (var i in res.item_list)
		{
			// A fresh object per entry keeps the added records distinct. Reusing one instance
			// would add the same reference repeatedly, with every record showing the last entry's
			// values.
			item = new WebClient.Struct.GetItemData();
			item.drop_id = i.id;
			item.drop_cnt = i.cnt;
			speedrun_system.result_data.get_all_item_data.Add(item);
		}
	}
}

public class returnMissionAPI
	: MenuAPIBase<WebClient.API.quest.returnMissionResponse, WebClient.API.quest.returnMissionAPI>
{
	private WebClient.API.quest.returnMissionResponse data_ = new WebClient.API.quest.returnMissionResponse();
	public WebClient.API.quest.returnMissionResponse data{ get{return data_;} set{data_ = value;} }

	public void Request()
	{
		GameSystem.instance.request_check_intimacy = true;
		GameSystem.instance.request_get_all_inventory = true;
		GameSystem.instance.request_get_package_list = true;
		GameSystem.instance.request_get_user_data = true;

		this.Initialize();

		this.API_.Request(this.session_id);
	}


	/// <summary>
	/// API success delegate;
	/// </summary>
	/// <param name="res">Result.</param>
	protected override void Success(WebClient.API.quest.returnMissionResponse res)
	{
		base.Success(res);

		// A result of 0 is only logged. The response is still stored below, so readers of data
		// must check result themselves.
		if (res.result == 0)
		{
			// エラー
			Debug.Log("データにエラーがありそうです");
		}
		data = res;
	}
}

public class sendPresentAPI
	: MenuAPIBase<WebClient.API.character.sendPresentResponse, WebClient.API.character.sendPresentAPI>
{
	/// <summary>
	/// Unlike most Request methods here, the session id is supplied by the caller rather than read
	/// from this.session_id.
	/// </summary>
	public void Request(string in_session_id, int in_present_id, int in_character_id)
	{
		GameSystem.instance.request_check_intimacy = true;
		GameSystem.instance.request_get_all_inventory = true;
		GameSystem.instance.request_get_package_list = true;
		GameSystem.instance.request_get_user_data = true;

		this.Initialize();

		this.API_.Request(in_session_id, in_present_id, in_character_id);
	}

	/// <summary>
	/// API success delegate;
	/// </summary>
	/// <param name="res">Result.</param>
	protected override void Success(WebClient.API.character.sendPresentResponse res)
	{
		base.Success(res);

		// Result 0 is only logged, in red and large. No other state changes on success.
		if(res.result == 0)
		{
			string strres = string.Empty;
			strres += "データにエラーがありそうです\n";
			strres += res.result.ToString() + "\n";
			Debug.Log(strres.Red().Large());
		}
	}
}

public class setAvatarAPI
	: MenuAPIBase<WebClient.API.character.setAvatarResponse, WebClient.API.character.setAvatarAPI>
{
	public void Request(int character_id, int costume, int hair_id, List<int> accessories)
	{
		GameSystem.instance.request_check_intimacy = true;
		GameSystem.instance.request_get_all_inventory = true;
		GameSystem.instance.request_get_package_list = true;
		GameSystem.instance.request_get_user_data = true;

		this.Initialize();

		// Copies the caller's list so padding never alters it, then fills with zeros up to seven
		// slots. For example, [12, 40] goes out as 12, 40, 0, 0, 0, 0, 0. Items past the seventh
		// are not sent, and a null list throws in the List constructor.
		List<int> work = new List<int>(accessories);
		while(work.Count < 7)
		{
			work.Add(0);
		}

		this.API_.Request(this.session_id, character_id, costume, hair_id, work[0], work[1], work[2], work[3], work[4], work[5], work[6]);
	}

	//------------------------------------------------------------------------------
	/**
	 *	通信成功時の挙動.
	 */
	//------------------------------------------------------------------------------
	protected override void Success(WebClient.API.character.setAvatarResponse res)
	{
		base.Success(res);

		DataSystem data_system = GameSystem.instance.data_system;
		// Local data is saved only after a successful response.
		data_system.SaveParam();
	}
}

public class setPartyAPI: 
MenuAPIBase<WebClient.API.quest.setPartyResponse, WebClient.API.quest.setPartyAPI>
{
	/// <summary>
	/// Optional callback run at the very end of Success, after SaveParam, when it is non-null.
	/// </summary>
	public System.Action end_api_;

	/// <summary>
	/// summon_id comes before the preset arguments in this signature but is sent last, after
	/// preset_name.
	/// </summary>
	public void Request(
		int mission_id, 
		long member1_cos, long member1_weapon, 
		long member2_cos, long member2_weapon,
		long member3_cos, long member3_weapon,
		long member4_cos, long member4_weapon,
		int summon_id,
		int preset_id, string preset_name)
	{
        GameSystem.instance.request_check_intimacy = true;
		GameSystem.instance.request_get_all_inventory = true;
		GameSystem.instance.request_get_package_list = true;
		GameSystem.instance.request_get_user_data = true;

		this.Initialize();

        // The preset index is sent one higher than it is passed in, so preset 0 goes out as 1. The
        // preset_name argument is sent as given.
        this.API_.Request(this.session_id, mission_id,
            member1_cos, member1_weapon,
            member2_cos, member2_weapon,
            member3_cos, member3_weapon,
            member4_cos, member4_weapon,
            preset_id + 1, preset_name, summon_id);

	}


	/// <summary>
	/// API success delegate;
	/// </summary>
	/// <param name="res">Result.</param>
	protected override void Success(WebClient.API.quest.setPartyResponse res)
	{
		base.Success(res);

		// A result of 0 is only logged. SaveParam and end_api_ still run afterwards.
		if(res.result == 0)
		{
			// エラー
			Debug.Log("データにエラーがありそうです");
		}

		GameSystem.instance.data_system.SaveParam();

		if(end_api_ != null)
		{
			end_api_();
		}
	}
}

public class setSpeedRunPartyAPI: 
	MenuAPIBase<WebClient.API.quest.setPartySpeedrunResponse, WebClient.API.quest.setPartySpeedrunAPI>
{
	public System.Action end_api_;

	/// <summary>
	/// Takes three parties of four costume and weapon pairs plus a summon each. On the wire, all
	/// pairs go first, then the preset number plus one, then the three summons, then the name. A
	/// preset_num of 2 is therefore sent as 3, matching the offset in setPartyAPI.
	/// </summary>
	public void Request(
		long party_1_cos_0, long party_1_wea_0,
		long party_1_cos_1, long party_1_wea_1,
		long party_1_cos_2, long party_1_wea_2,
		long party_1_cos_3, long party_1_wea_3, int party_1_summon,
		long party_2_cos_0, long party_2_wea_0,
		long party_2_cos_1, long party_2_wea_1,
		long party_2_cos_2, long party_2_wea_2,
		long party_2_cos_3, long party_2_wea_3, int party_2_summon,
		long party_3_cos_0, long party_3_wea_0,
		long party_3_cos_1, long party_3_wea_1,
		long party_3_cos_2, long party_3_wea_2,
		long party_3_cos_3, long party_3_wea_3, int party_3_summon,
		int preset_num, 
		string party_name)
	{
        GameSystem.instance.request_check_intimacy = true;
		GameSystem.instance.request_get_all_inventory = true;
		GameSystem.instance.request_get_package_list = true;
		GameSystem.instance.request_get_user_data = true;

		this.Initialize();

		//speedrunの場合はIDx0,IDx1,IDx2,IDx3の順で送信
		this.API_.Request(this.session_id,
			party_1_cos_0, party_1_wea_0,
			party_1_cos_1, party_1_wea_1,
			party_1_cos_2, party_1_wea_2,
			party_1_cos_3, party_1_wea_3,
			party_2_cos_0, party_2_wea_0,
			party_2_cos_1, party_2_wea_1,
			party_2_cos_2, party_2_wea_2,
			party_2_cos_3, party_2_wea_3,
			party_3_cos_0, party_3_wea_0,
			party_3_cos_1, party_3_wea_1,
			party_3_cos_2, party_3_wea_2,
			party_3_cos_3, party_3_wea_3,
			preset_num + 1,
			party_1_summon,
            party_2_summon,
            party_3_summon,
			party_name
		);
	}


	/// <summary>
	/// API success delegate;
	/// </summary>
	/// <param name="res">Result.</param>
	protected override void Success(WebClient.API.quest.setPartySpeedrunResponse res)
	{
		base.Success(res);

		if(res.result == 0)
		{
			// エラー
			Debug.Log("データにエラーがありそうです");
		}

		// As in setPartyAPI, saving and the callback happen even when result is 0.
		GameSystem.instance.data_system.SaveParam();

		if(end_api_ != null)
		{
			end_api_();
		}
	}
}

public class setUserIntroduceAPI: 
MenuAPIBase<WebClient.API.user.setUserIntroduceResponse, WebClient.API.user.setUserIntroduceAPI>
{
	public void Request(string new_introduce)
	{
		// The comment text is logged before the flags and Initialize, unlike most classes here.
		this.LogOnRequest("send_comment : " + new_introduce);
        GameSystem.instance.request_check_intimacy = true;
		GameSystem.instance.request_get_all_inventory = true;
		GameSystem.instance.request_get_package_list = true;
		GameSystem.instance.request_get_user_data = true;

		this.Initialize();

		this.API_.Request(session_id, new_introduce);

	}

	/// <summary>
	/// Replaces the default response logging with the response text in blue and large, followed by
	/// its result.
	/// </summary>
	protected override void LogResponse(WebClient.API.user.setUserIntroduceResponse response)
	{
		string log = string.Empty;
		log += response.ToString().Blue().Large() + "\n";
		log += "response.result: " + response.result + "\n";

		Debug.Log(log);

	}
}

public class startArenaAPI 
	: MenuAPIBase<WebClient.API.arena.startArenaResponse, WebClient.API.arena.startArenaAPI>
{

	/// <summary>
	/// Set only through Init and run in Success before end_api_, so two callers can each attach one
	/// callback.
	/// </summary>
	private System.Action end_call_back_ = null;
	public System.Action end_api_;

	/// <summary>
	/// Calling Init with no argument clears a previously stored callback.
	/// </summary>
	public void Init(System.Action end_api_call_back = null)
	{
		end_call_back_ = end_api_call_back;
	}

	public void Request(int opponent_user_id)
	{
		this.LogOnRequest("opponent_user_id: " + opponent_user_id);
        GameSystem.instance.request_check_intimacy = true;
		GameSystem.instance.request_get_all_inventory = true;
		GameSystem.instance.request_get_package_list = true;
		GameSystem.instance.request_get_user_data = true;

		this.Initialize();

		this.API_.Request(base.session_id, opponent_user_id);
	}


	/// <summary>
	/// API success delegate;
	/// </summary>
	/// <param name="res">Result.</param>
	protected override void Success(WebClient.API.arena.startArenaResponse res)
	{ 
		base.Success(res);

		// An empty opponent list is only logged. Processing continues, and the equip list below
		// ends up empty.
		if(res.arena_start_arena.opponent_memorias.Count == 0)
		{
			//データにないキャラ指定
			string strres = string.Empty;
			strres += "データにエラーがありそうです\n";
			Debug.Log(strres.Red().Large());
		}

		QuestDataSystem	quest_data_system	= game_system.data_system.quest_data_system;

		// Battle data is set up before the server values below overwrite data_param fields.
		quest_data_system.quest_data.SetBattleData();

		//ini値を上書き
		game_system.data_system.data_param.seed                = res.arena_start_arena.seed;
		// The server seed is stored first and then handed to BattleRandom. Battle randomness
		// therefore follows the seed the server chose for this match.
		BattleRandom.SetSeed(game_system.data_system.data_param.seed);

		game_system.data_system.data_param.quest_bgm_id        = 0;

		// The same server track is used for both the normal and boss battle music. The turn limit
		// is fixed at 100 and both chain bonus packages are cleared to 0.
		game_system.data_system.data_param.battle_bgm_id       = res.arena_start_arena.battle_bgm;
		game_system.data_system.data_param.battle_boss_bgm_id  = res.arena_start_arena.battle_bgm;
		game_system.data_system.data_param.battle_limited_turn = 100;

		game_system.data_system.data_param.chain_bonus_package_id_boss = 0;
		game_system.data_system.data_param.chain_bonus_package_id_normal = 0;

		// Only a flag value of exactly 1 enables the bonus; 0, 2 or any other value disables it.
		GameSystem.instance.data_system.arena_system.bonus_add_parameter = (res.arena_start_arena.victory_effect_flag == 1);

		//キャラクター情報のセット
		game_system.data_system.arena_system.battle_pvpenemy_equip_data = new List<BattlePvPEnemyData>();

		foreach(var enemy in res.arena_start_arena.opponent_memorias)
		{
			this.SetMemoriaData(enemy);
		};

		// Arena points drop locally by one per successful start. For example, 3 becomes 2.
		game_system.data_system.menu_system.arena_point -= 1;

		// end_call_back_ from Init always runs before the public end_api_, when both are set.
		if(this.end_call_back_ != null)
		{
			this.end_call_back_();
		}

		if(end_api_ != null)
		{
			end_api_();
		}
	}

	/// <summary>
	/// 敵友達のメモリアを取得.
	/// </summary>
	/// <param name="enemy">Enemy.</param>
	private void SetMemoriaData(WebClient.Struct.OpponentMemoria enemy)
	{
		// Builds one enemy entry from the costume and weapon equip data and appends it to the list
		// created in Success.
		BattlePvPEnemyData data = new BattlePvPEnemyData();

		//装備武器データをセット
		var costume = new UserEquipParam(enemy.costume_equip_data);
		data.costume_ = costume;
		var weapon  = new UserEquipParam(enemy.weapon_equip_data);
		data.weapon_ = weapon;

		GameSystem.instance.data_system.arena_system.battle_pvpenemy_equip_data.Add(data);
	}

	/// <summary>
	/// API Failure delegate;
	/// </summary>
	/// <param name="in_error">In error.</param>
	protected override void Failure(WebClient.API.ErrorClass in_error)
	{
		// The error code and message are logged before the base class handles the failure.
		Debug.Log("API Error code = " + in_error.code + " / msg = " + in_error.message);

		base.Failure(in_error);
	}
}

/// <summary>
/// startBossBattle.
/// </summary>
public class startBossBattleAPI 
	: MenuAPIBase<WebClient.API.arena.startBossBattleResponse, WebClient.API.arena.startBossBattleAPI>
{
	public System.Action end_api_;

	public void Request(int in_boss_battle_id)
	{
		this.LogOnRequest("boss_battle_id: " + in_boss_battle_id);

        GameSystem.instance.request_check_intimacy = true;
		GameSystem.instance.request_get_all_inventory = true;
		GameSystem.instance.request_get_package_list = true;
		GameSystem.instance.request_get_user_data = true;

		this.Initialize();

		this.API_.Request(base.session_id, in_boss_battle_id);
	}

	/// <summary>
	/// API success delegate;
	/// </summary>
	/// <param name="res">Result.</param>
	protected override void Success(WebClient.API.arena.startBossBattleResponse res)
	{
		base.Success(res);

		// This mirrors startArenaAPI, but quest_bgm_id and the arena bonus flag are left as they
		// were. No opponent list is built.
		QuestDataSystem	quest_data_system	= game_system.data_system.quest_data_system;

		quest_data_system.quest_data.SetBattleData();

		//ini値を上書き
		game_system.data_system.data_param.seed                = res.seed;
		BattleRandom.SetSeed(game_system.data_system.data_param.seed);

		game_system.data_system.data_param.battle_bgm_id       = res.battle_bgm;
		game_system.data_system.data_param.battle_boss_bgm_id  = res.battle_bgm;
		game_system.data_system.data_param.battle_limited_turn = 100;

		game_system.data_system.data_param.chain_bonus_package_id_boss = 0;
		game_system.data_system.data_param.chain_bonus_package_id_normal = 0;

		// Arena points are also spent by one for a boss battle start.
		game_system.data_system.menu_system.arena_point -= 1;
		
		if(end_api_ != null)
		{
			end_api_();
		}

	}
}

/// <summary>
/// startDungeon.
/// </summary>
public class startDungeonAPI 
	: MenuAPIBase<WebClient.API.dungeon.startDungeonResponse, WebClient.API.dungeon.startDungeonAPI>
{

	public System.Action end_api_;

	public void Request(int in_mission_id)
	{
		GameSystem.instance.request_check_intimacy = true;
		GameSystem.instance.request_get_all_inventory = true;
		GameSystem.instance.request_get_package_list = true;
		GameSystem.instance.request_get_user_data = true;

		this.Initialize();
		
		// This local game_system holds the SpeedrunSystem and hides the base member of the same
		// name inside Request. Its remaining HP and kizuna gauge values are sent with the mission
		// id.
		SpeedrunSystem	game_system		= GameSystem.instance.data_system.speedrun_system;

		this.API_.Request(base.session_id, in_mission_id, game_system.Create_remain_hp(), game_system.return_kizuna_gauge());
	}


	/// <summary>
	/// API success delegate;
	/// </summary>
	/// <param name="res">Result.</param>
	protected override void Success(WebClient.API.dungeon.startDungeonResponse res)
	{
		base.Success(res);

		DataSystem	data_system		= GameSystem.instance.data_system;

		// The dungeon id is taken from quest_data_system.mission_id, not from the id passed to
		// Request.
		data_system.user_param.last_dungeon_id	= data_system.quest_data_system.mission_id;
		// The battle backup is marked as being at the strategy scene.
		game_system.backup_system.battle_backup_system_.backup_battle_param.backup_scene_	= BACKUP_SCENE.STRATEGY;

		data_system.SaveParam();
		// Stamina is reduced by the mission cost only after SaveParam has run. For example, 50
		// with a cost of 10 becomes 40.
		data_system.menu_system.stamina -= data_system.mission_system.mission_stamina;

		SpeedrunSystem speedrun_system = game_system.data_system.speedrun_system;
		speedrun_system.floor_data = res.floor_data;

		QuestDataSystem quest_data_system = game_system.data_system.quest_data_system;
		// The server floor data feeds both the speedrun system above and the quest wave setup
		// here.
		quest_data_system.quest_data.SetWaveData(res.floor_data, 0);

		BattleDataSystem BDTable = game_system.data_system.battle_data_system;
		// The floor's kizuna ratio becomes the battle gauge coefficient.
		BDTable.Kizuna_Gauge_Coefficient = res.floor_data.kizuna_ratio;

		
		if(end_api_ != null)
		{
			end_api_();
		}
	}
}

namespace Tutorial
{
	/// <summary>
	/// チュートリアルスキップ用API.
	/// </summary>
	public class SkipTutorialAPI
		: MenuAPIBase<WebClient.API.debug.skipTutorialResponse, WebClient.API.debug.skipTutorialAPI>
	{
		public void Request()
		{
			GameSystem.instance.request_check_intimacy = true;
			GameSystem.instance.request_get_all_inventory = true;
			GameSystem.instance.request_get_package_list = true;
			GameSystem.instance.request_get_user_data = true;

			this.Initialize();
			this.LogOnRequest();
			// Sends the user's friend_id alongside the session id.
			this.API_.Request(this.session_id, GameSystem.instance.data_system.user_param.friend_id);
		}

		/// <summary>
		/// 通信成功結果.
		/// 
		/// チュートリアルを飛ばす(@// デバッグ用)
		/// </summary>
		/// <param name="response">Res.</param>
		protected override void Success(WebClient.API.debug.skipTutorialResponse response)
		{
			base.Success(response);

			// チュートリアル終了フラグを立てます.
			if (response.result == 1)
			{
				GameSystem.instance.tutorial_system.newbie_tutorial_flag = GameDefine.TUTORIAL_FLAG.TUTORIAL_FLAG_END;
			}
		}
	}

	/// <summary>
	/// チュートリアルのフラグを進めます.
	/// </summary>
	public class TutorialMoveNextAPI
		: MenuAPIBase<WebClient.API.tutorial.setFlagResponse, WebClient.API.tutorial.setFlagAPI>
	{
		/// <summary>
		/// 送信するフラグ.
		/// </summary>
		private int send_flag = -1;

		/// <summary>
		/// リクエストを送ります.
		/// </summary>
		public void Request(int next_flag)
		{
			GameSystem.instance.request_check_intimacy = true;
			GameSystem.instance.request_get_all_inventory = true;
			GameSystem.instance.request_get_package_list = true;
			GameSystem.instance.request_get_user_data = true;

			this.Initialize();
			this.LogOnRequest();
			// The requested flag is kept so Success can apply it, because the response is not read
			// for a flag value.
			this.send_flag = next_flag;
			this.API_.Request(this.session_id, next_flag);
		}

		/// <summary>
		/// 通信成功結果.
		/// </summary>
		/// <param name="response">Res.</param>
		protected override void Success(WebClient.API.tutorial.setFlagResponse response)
		{
			base.Success(response);

			// On result 1, the stored flag becomes the new tutorial state. Reaching the end flag
			// also logs and sends the completion event to Facebook and TuneSDK.
			if (response.result == 1)
			{
				var gs = GameSystem.instance;
				var ts = gs.tutorial_system;
				ts.newbie_tutorial_flag = (GameDefine.TUTORIAL_FLAG)this.send_flag;
				if (ts.newbie_tutorial_flag == GameDefine.TUTORIAL_FLAG.TUTORIAL_FLAG_END)
				{
					ts.LOG("TUTORIAL_ENDED");
                    FB.LogAppEvent("Tutorials Completed", null, null);
					TuneSDK.Tune.MeasureEvent("Tutorials Completed");
				}
			}
			else
			{
				// On failure the tutorial flag is left unchanged, so the log shows the old flag
				// next to the requested one. For example, current 3 and next 4.
				string err_str = "TUTORIAL moving next has been failed. \r\nfriend_id:{0}\r\ncurrent_flag:{1}\r\nnext_flag:{2}\r\n";
				Debug.Log(string.Format(err_str, 
					GameSystem.instance.data_system.user_param.friend_id,
					GameSystem.instance.tutorial_system.newbie_tutorial_flag,
					this.send_flag).Red().Large().Bold());
			}
		}
	}
}


/// <summary>
/// updateOpenArenaFlagAPI
/// </summary>
public class updateOpenArenaFlagAPI
	: MenuAPIBase<WebClient.API.user.updateOpenArenaFlagResponse, WebClient.API.user.updateOpenArenaFlagAPI>
{

	/// <summary>
	/// Sends only the session id. Success adds nothing beyond the base handling.
	/// </summary>
	public void Request()
	{
		GameSystem.instance.request_check_intimacy = true;
		GameSystem.instance.request_get_all_inventory = true;
		GameSystem.instance.request_get_package_list = true;
		GameSystem.instance.request_get_user_data = true;

		this.Initialize();

		this.API_.Request(base.session_id);
	}


	protected override void Success(WebClient.API.user.updateOpenArenaFlagResponse res)
	{
		base.Success(res);
		
	}

}

/// <summary>
/// Same shape as updateOpenArenaFlagAPI: a session-id-only request, with Success deferring entirely
/// to the base class.
/// </summary>
public class updateOpenSpeedRunFlag
	: MenuAPIBase<WebClient.API.user.updateOpenSpeedRunFlagResponse, WebClient.API.user.updateOpenSpeedRunFlagAPI>
{

	public void Request()
	{
		GameSystem.instance.request_check_intimacy = true;
		GameSystem.instance.request_get_all_inventory = true;
		GameSystem.instance.request_get_package_list = true;
		GameSystem.instance.request_get_user_data = true;

		this.Initialize();

		this.API_.Request(base.session_id);
	}
	
	protected override void Success(WebClient.API.user.updateOpenSpeedRunFlagResponse res)
	{
		base.Success(res);
		
	}
	
}

/// <summary>
/// Same shape again: only the session id is sent, and no response fields are read here.
/// </summary>
public class updateOpenSymbolFlagAPI
	: MenuAPIBase<WebClient.API.user.updateOpenSymbolFlagResponse, WebClient.API.user.updateOpenSymbolFlagAPI>
{
	
	public void Request()
	{

		GameSystem.instance.request_check_intimacy = true;
		GameSystem.instance.request_get_all_inventory = true;
		GameSystem.instance.request_get_package_list = true;
		GameSystem.instance.request_get_user_data = true;

		this.Initialize();

		this.API_.Request(base.session_id);
	}
	
	
	protected override void Success(WebClient.API.user.updateOpenSymbolFlagResponse res)
	{
		base.Success(res);
		
	}
	
}
