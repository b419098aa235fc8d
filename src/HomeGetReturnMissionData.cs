/*
 * Restores an interrupted mission after a relaunch. It requests the resume data, then fetches any
 * extra data the mission's category needs, then the party, and writes all of it into the shared
 * GameSystem data before leaving the state. One coroutine drives the requests and polls is_end
 * once per frame, so they run strictly in order and each later step can read the results of
 * earlier ones. The first party of the preset becomes battle party 0 and the user's character
 * equipment is changed to match it. The resume info becomes the quest's mission id and wave data,
 * and the backup load flags follow the scene in which the backup was taken.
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
public class HomeGetReturnMissionData : MenuPrefabBase
{
	/// <summary>
	/// Issued first in Start; its resume_data.info_id decides every later request.
	/// </summary>
	private returnMissionAPI		return_api_					= new returnMissionAPI();
	private getPartyAPI				party_api_					= new getPartyAPI();
	private getEventMissionAPI		event_api_					= new getEventMissionAPI();
	private getAdventAPI			advent_api					= new getAdventAPI();

	void Start()
	{
		return_api_.Request();
		StartCoroutine(WaitEndAPI());
	}

	private IEnumerator WaitEndAPI()
	{
		GameSystem			game_system						= GameSystem.instance;
		DataSystem			system							= GameSystem.instance.data_system;

		UserEquipParam		equip							= null;
		DictionaryCostume	costume							= null;

		PartyParam			param							= new PartyParam();

		// The loading screen stays up from here until the frame before NextState.
		GameSystem.instance.loading.play();

		while (true)
		{
			if (return_api_.is_end)
			{
				break;
			}

			yield return null;
		}

		// The category drives two choices: 2 and 4 need an extra event or advent request before
		// the party, and 1, 5 and 6 ask the party API with the fixed value 1000 instead of the
		// mission id.
		int category_id = Seven.ID_Kind.Mission.ReturnTypeNumber(return_api_.data.resume_data.info_id);

		if(category_id == 2)
		{
			event_api_.Request();

			while(true)
			{
				if(event_api_.is_end)
				{
					break;
				}

				yield return null;
			}
		}
		else if(category_id == 4)
		{
			advent_api.Request();
			while(true)
			{
				if(advent_api.is_end)
				{
					break;
				}

				yield return null;
			}
		}

		// For example, a category of 5 requests party 1000, while a category of 3 requests the
		// party for resume_data.info_id itself.
		if (category_id == 1 || category_id == 5 || category_id == 6)
		{
			party_api_.Request(1000);
		}
		else
		{
			party_api_.Request(return_api_.data.resume_data.info_id);
		}

		// Wait.
		while (true)
		{
			if (party_api_.is_end)
			{
				break;
			}

			yield return null;
		}

		// last_preset_num_ indexes preset_data_; only party_data_[0] of that preset is read here.
		int preset_num = party_api_.last_preset_num_;

		// The battle party list is cleared and rebuilt with a single entry, so index 0 exists for
		// the Add calls below.
		game_system.data_system.battle_data_system.party_data_list_.Clear();
		game_system.data_system.battle_data_system.party_data_list_.Add(new PartyMemoriaIdList());
		
		for (int i = 0; i < party_api_.preset_data_[preset_num].party_data_[0].memoria_id_list_.Count; i++)
		{
			// A costume of 0 marks an empty slot, which adds no member to the battle party.
			if(party_api_.preset_data_[preset_num].party_data_[0].memoria_id_list_[i].costume_ != 0)
			{
				// The instance costume id maps to a dictionary costume, whose character_id_ picks
				// the character to re-equip.
				equip				= system.user_param.get_costume_instance_data(party_api_.preset_data_[preset_num].party_data_[0].memoria_id_list_[i].costume_);
				costume				= system.dictionary_data_system.GetCostumeDictionary(equip.id);

				SetCharacterParam(costume.character_id_, party_api_.preset_data_[preset_num].party_data_[0].memoria_id_list_[i].costume_, party_api_.preset_data_[preset_num].party_data_[0].memoria_id_list_[i].weapon_);

				param.member_id.Add(costume.character_id_);
				GameSystem.instance.data_system.battle_data_system.party_data_list_[0].memoria_id_list_.Add(new PartyMemoriaId{ weapon_ = party_api_.preset_data_[preset_num].party_data_[0].memoria_id_list_[i].weapon_, costume_ = party_api_.preset_data_[preset_num].party_data_[0].memoria_id_list_[i].costume_ });
			}

			// A summon id of 0 still adds a blank SummonData, so summon_list_ grows on every pass
			// of this loop either way.
			if(party_api_.preset_data_[preset_num].party_data_[0].summon_id_ != 0)
			{
				game_system.data_system.battle_data_system.summon_list_.Add(game_system.data_system.user_param.get_summon_instance_data(party_api_.preset_data_[preset_num].party_data_[0].summon_id_));
			}
			else
			{
				SummonData data											= new SummonData();
				game_system.data_system.battle_data_system.summon_list_.Add(data);
			}
		}

		// Friend data comes from the first response, which has already ended at this point.
		SetFriendData();

		//クエストデータ設定
		system.quest_data_system.mission_id						= return_api_.data.resume_data.info_id;
		system.quest_data_system.quest_data.SetWaveData(return_api_.data.resume_data, 0);
		system.battle_data_system.Kizuna_Gauge_Coefficient		= return_api_.data.resume_data.kizuna_ratio;

		// Clears the same return mark that HomeSelectReturnBattle resets when No is chosen.
		system.data_param.return_mission_ = 0;

		BackupSystem backup_system = game_system.backup_system;
		// BATTLE restores everything, QUEST only the quest state, and any other scene loads
		// nothing from the backup.
		switch(backup_system.battle_backup_system_.backup_battle_param.backup_scene_)
		{
		case BACKUP_SCENE.BATTLE:
			GameSystem.instance.backup_system.backup_load_flags = BackupSystem.BACKUP_SYSTEM_LOAD.kALL_LOAD;
			break;
		case BACKUP_SCENE.QUEST:
			GameSystem.instance.backup_system.backup_load_flags = BackupSystem.BACKUP_SYSTEM_LOAD.kQUEST_LOAD;
			break;
		default:
			GameSystem.instance.backup_system.backup_load_flags = BackupSystem.BACKUP_SYSTEM_LOAD.kNONE_LOAD;
			break;
		}
	
		// One frame passes before the loading screen ends.
		yield return null;

		game_system.loading.end();

		NextState();
	}

	/// <summary>
	/// Finds the first user character with this id and sets its instance costume and weapon; an id
	/// with no match changes nothing.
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
	/// Copies the friend from the resume response only when is_exist_friend_data is positive;
	/// otherwise friend_data keeps its earlier values.
	/// </summary>
	private void SetFriendData()
	{
		if(return_api_.response.is_exist_friend_data > 0)
		{
			DataSystem system = GameSystem.instance.data_system;
			FriendData data = system.user_param.friend_data;

			// The avatar comes from the costume set dictionary keyed by the friend costume's
			// master_id, and the weapon and costume are wrapped as new UserEquipParam objects.
			data.reader_avatar_data			= system.dictionary_data_system.GetCostumesetDictionary(return_api_.response.friend_data_costume.master_id).GetAvatarParam();
			data.reader_equip_weapon_data	= new UserEquipParam(return_api_.response.friend_data_weapon);
			data.reader_equip_costume_data	= new UserEquipParam(return_api_.response.friend_data_costume);
			data.friend_id					= return_api_.response.friend_data;
	    }
	}
}
