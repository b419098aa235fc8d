/*
 * Restores an interrupted speedrun after a relaunch. One coroutine chains the steps: the resume
 * request, the party request, applying the remaining HP, and the area request, each polled once
 * per frame until is_end. If the resume data has no floor or an empty remain_hp string, the
 * coroutine stops and shows an error popup instead. Every party of the last preset is rebuilt into
 * the battle data and the user's speedrun parties, the floor becomes the current quest, and the
 * saved HP marks which parties are wiped out. Finally the backup scene decides whether to jump
 * straight into the Quest scene or to the speedrun strategy menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AssemblyCSharp;
using WebClient.Struct;
using LitJson;

/// <summary>
/// ユーザー情報の取得
/// </summary>
public class HomeGetReturnSpeedrunData : MenuPrefabBase
{
	/// <summary>
	/// Its resume_floor and remain_hp must both be present, or the run is abandoned through
	/// BreakData.
	/// </summary>
	private returnDungeonAPI		return_api_				= new returnDungeonAPI();
	private getPartySpeedrunAPI		party_api_				= new getPartySpeedrunAPI();
	private getAreaAPI				get_area_api_			= new getAreaAPI();

	void Start()
	{
		return_api_.Request();
		StartCoroutine(WaitEndAPI());
	}

	private IEnumerator WaitEndAPI()
	{
		GameSystem					game_system				= GameSystem.instance;
		DataSystem					system					= GameSystem.instance.data_system;

		UserEquipParam				equip					= null;
		DictionaryCostume			costume					= null;

		PartyParam					param					= new PartyParam();

		// Running index into is_party_kizuna_point, one slot per entry of kizuna_gauge, in order.
		int							kizuna_count			= 0;

		// ローディング画面開始
		GameSystem.instance.loading.play();

		// 利用可能になるまで待機
		while (true)
		{
			if (return_api_.is_end)
			{
				break;
			}

			yield return null;
		}

		// An extra frame passes after the response before any of its data is read.
		yield return null;

		//リタイアから再開したのに何処で再開したか分からないときはあきらめてスキップ
		if(return_api_.data.resume_floor == null || return_api_.data.remain_hp == string.Empty)
		{
			// yield break ends the coroutine here, so nothing below runs and the state change
			// comes only from the popup's OK button.
			BreakData();
			yield break;
		}

		party_api_.Request();

		while (true)
		{
			if (party_api_.is_end)
			{
				break;
			}

			yield return null;
		}

		yield return null;

		// Both lists are cleared first so the restore starts from the server's party layout rather
		// than from earlier contents.
		system.user_param.party_speed_run.Clear();
		int preset_num = party_api_.last_preset_num_;

		game_system.data_system.battle_data_system.party_data_list_.Clear();

		// Unlike the mission restore, every party of the preset is copied, and party_data_list_[i]
		// is added before its members so that index i exists.
		for(int i = 0; i < party_api_.preset_data_[preset_num].party_data_.Count; i++)
		{
			// A fresh PartyParam per party collects that party's character ids for
			// party_speed_run.
			param								= new PartyParam();
			game_system.data_system.battle_data_system.party_data_list_.Add(new PartyMemoriaIdList());

			for (int j = 0; j < party_api_.preset_data_[preset_num].party_data_[i].memoria_id_list_.Count; j++)
			{
				// A costume of 0 marks an empty slot and is skipped.
				if(party_api_.preset_data_[preset_num].party_data_[i].memoria_id_list_[j].costume_ != 0)
				{
					equip = system.user_param.get_costume_instance_data(party_api_.preset_data_[preset_num].party_data_[i].memoria_id_list_[j].costume_);
					costume = system.dictionary_data_system.GetCostumeDictionary(equip.id);

					SetCharacterParam(costume.character_id_, party_api_.preset_data_[preset_num].party_data_[i].memoria_id_list_[j].costume_, party_api_.preset_data_[preset_num].party_data_[i].memoria_id_list_[j].weapon_);

					param.member_id.Add(costume.character_id_);
					GameSystem.instance.data_system.battle_data_system.party_data_list_[i].memoria_id_list_.Add(new PartyMemoriaId{ weapon_ = party_api_.preset_data_[preset_num].party_data_[i].memoria_id_list_[j].weapon_, costume_ = party_api_.preset_data_[preset_num].party_data_[i].memoria_id_list_[j].costume_ });

				}
			}

			// Each party adds one summon entry, a blank SummonData when its summon id is 0.
			if(party_api_.preset_data_[preset_num].party_data_[i].summon_id_ != 0)
			{
				game_system.data_system.battle_data_system.summon_list_.Add(game_system.data_system.user_param.get_summon_instance_data(party_api_.preset_data_[preset_num].party_data_[i].summon_id_));
			}
			else
			{
				SummonData data											= new SummonData();
				game_system.data_system.battle_data_system.summon_list_.Add(data);
			}

			system.user_param.party_speed_run.Add(param);
		}

		system.quest_data_system.mission_id								= return_api_.data.resume_floor.info_id;
		system.speedrun_system.floor_id									= return_api_.data.resume_floor.info_id;
		// The floor number is the two characters at positions 7 and 8 of info_id's decimal text;
		// an id written 123456789 parses "89" to 89, and an id shorter than nine digits throws.
		system.quest_data_system.quest_floor							= int.Parse(return_api_.data.resume_floor.info_id.ToString().Substring(7, 2));

		foreach(int kizuna in return_api_.data.kizuna_gauge)
		{
			// The array needs at least as many slots as kizuna_gauge has entries.
			system.speedrun_system.is_party_kizuna_point[kizuna_count]	= kizuna;
			kizuna_count++;
		}

		//バトル設定
		system.battle_data_system.battle_type							= BattleDataSystem.BATTLE_TYPE.SPEED_RUN;
		// The party to use comes from the local backup, not from the server.
		system.speedrun_system.party_number								= game_system.backup_system.battle_backup_system_.is_speedrun_select_party;
		system.user_param.select_party_id								= game_system.backup_system.battle_backup_system_.is_speedrun_select_party;

		//クエストデータ設定
		if(system.speedrun_system.floor_data == null)
		{
			system.speedrun_system.floor_data							= new WebClient.Struct.FloorData();
		}

		// The resume floor replaces any floor_data set just above.
		system.speedrun_system.floor_data								= return_api_.data.resume_floor;
		system.quest_data_system.quest_data.SetWaveData(return_api_.data.resume_floor, 0);
		system.battle_data_system.Kizuna_Gauge_Coefficient				= return_api_.data.resume_floor.kizuna_ratio;

		// remain_hp is parsed as JSON with LitJson; hp_list holds one list of HP values per party,
		// read by position.
		SpeedrunSystem.RemainHpData remain_hp_data						= JsonMapper.ToObject<SpeedrunSystem.RemainHpData>(return_api_.data.remain_hp);
		BattleParam.CharacterParty character_party						= new BattleParam.CharacterParty();
		BattleDataSystem battle_system									= GameSystem.instance.data_system.battle_data_system;

		bool all_dead													= false;

		for(int i = 0; i < remain_hp_data.hp_list.Count; i++)
		{
			character_party												= new BattleParam.CharacterParty();
			// GetPartyData(i) supplies the party whose params take the saved HP; member j gets
			// hp_list[i][j], so each saved list needs at least as many values as the party has
			// members.
			character_party												= battle_system.GetPartyData(i);

			for(int j = 0; j < character_party.param_list.Count; j++)
			{
				character_party.param_list[j].hp_						= remain_hp_data.hp_list[i][j];
			}

			// For example, saved HP of 0, 0 and 0 marks the party dead, while 0, 12 and 0 does
			// not.
			all_dead														= true;
			for(int j = 0; j < character_party.param_list.Count; j++)
			{
				if(character_party.param_list[j].hp_ != 0)
				{
					all_dead = false;
				}
			}

			//全員死んでいたら撤退パーティーに追加
			if(all_dead == true)
			{
				// Parties with any HP left keep their existing is_dead_party_ value.
				system.speedrun_system.is_dead_party_[i] = true;
			}


		}

		//BGM設定
		system.data_param.quest_bgm_id							= return_api_.data.resume_floor.floor_bgm;
		system.data_param.battle_bgm_id							= return_api_.data.resume_floor.battle_bgm;
		system.data_param.battle_boss_bgm_id					= return_api_.data.resume_floor.boss_bgm;

		//エリアデータ取得
		get_area_api_.Request();
		while (true)
		{
			if (get_area_api_.is_end)
			{
				break;
			}
			
			yield return null;
		}

		yield return null;

		//今いるエリアの番号を取得
		int count = 0;
		// count is the area's position in area_data_list; if several areas list the floor, the
		// last one wins, and no match leaves select_area_data unchanged.
		foreach(DungeonData data in system.speedrun_system.area_data_list)
		{
			foreach(FloorInfo info in data.floor_list)
			{
				if(info.mission_id == system.speedrun_system.floor_data.info_id)
				{
					system.speedrun_system.select_area_data = count;
				}
			}

			count++;
		}

		// Clears the same return mark that the mission restore and the No answer reset.
		system.data_param.return_mission_ = 0;

		BackupSystem backup_system = GameSystem.instance.backup_system;

		//スピードラン状態にしておく
		system.battle_data_system.battle_type = BattleDataSystem.BATTLE_TYPE.SPEED_RUN;
		system.speedrun_system.is_return = true;

		//ローディング終了
		GameSystem.instance.loading.end();

		//最初の階かどうか
		system.speedrun_system.is_first_floor = backup_system.battle_backup_system_.backup_battle_param.is_first_floor;

		// QUEST and BATTLE resume in the Quest scene with a full backup load; NONE and STRATEGY go
		// back to the strategy menu; any other scene value changes no scene.
		switch(backup_system.battle_backup_system_.backup_battle_param.backup_scene_)
		{
		case BACKUP_SCENE.QUEST:
		case BACKUP_SCENE.BATTLE:
			backup_system.backup_load_flags = BackupSystem.BACKUP_SYSTEM_LOAD.kALL_LOAD;
			state_control_.NextScene("Quest", 0, 200);
			break;
		case BACKUP_SCENE.NONE:
		case BACKUP_SCENE.STRATEGY:

			//復讐者にされていて攻略中で止まっていた場合は襲われた後に戻る
			if(backup_system.battle_backup_system_.is_speedrun_revenge)
			{
				// The revenge path sets is_revenge and the enemy load flag before opening the same
				// strategy menu as the normal path.
				system.speedrun_system.is_revenge = true;
				backup_system.backup_load_flags = BackupSystem.BACKUP_SYSTEM_LOAD.kENMEY_LOAD;
				state_control_.NextScene("Menu_Speedrun_Strategy", 0, 200);
			}
			else
			{
				//攻略中で止まっていた場合は攻略中に残す
				backup_system.backup_load_flags = BackupSystem.BACKUP_SYSTEM_LOAD.kNONE_LOAD;
				state_control_.NextScene("Menu_Speedrun_Strategy", 0, 200);
			}
			break;
		}
	}

	/// <summary>
	/// Same lookup as in the mission restore: the first character with this id gets the costume and
	/// weapon, and no match changes nothing.
	/// </summary>
	private void SetCharacterParam(int character_id, long costume_id, long weapon_id)
	{
		List<UserCharacterParam> param = GameSystem.instance.data_system.user_param.character_param;
		foreach(UserCharacterParam data in param)
		{
			if(data.character_id == character_id)
			{
				data.instance_costume_id = costume_id;
				data.instance_weapon_id = weapon_id;
				break;
			}
		}
	}

	/// <summary>
	/// Shown when the resume position is unknown; its OK callback closes the popup and then moves
	/// to the Error state.
	/// </summary>
	private void BreakData()
	{
		PopupSystem							popup_system = GameSystem.instance.popup_system;
		PopupParam							param;

		param								= new PopupParam();
		param.popup_mode_					= PopupMode.Normal;
		param.header_fixed_text_			= "エラー";
		param.popup_fixed_text_				= "データが破損しています";
		param.ok_call_back_					= () =>{ClosePopup();};
		popup_system.param_					= param;

		popup_system.OpenWindow();
	}

	private void ClosePopup()
	{
		GameSystem.instance.popup_system.Close(EndClosePopup);
	}

	/// <summary>
	/// Passed to Close, so the Error state follows the popup's closing.
	/// </summary>
	private void EndClosePopup()
	{
		NextState("Error");
	}
}
