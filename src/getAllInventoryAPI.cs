/// <summary>
/// Replaces the user's whole inventory with the server's. Success clears and refills the weapon,
/// costume, summon, character, avatar and arena defense party lists in turn, then saves everything
/// with a single SaveParam call. Every list is cleared before it is refilled, so anything absent
/// from the response is dropped locally. Character and avatar lists are filled in the same loop and
/// so keep matching order.
/// </summary>
public class getAllInventoryAPI  : MenuAPIBase<WebClient.API.memoria.getAllInventoryResponse, WebClient.API.memoria.getAllInventoryAPI>
{
    public void Request ()
    {
		/// 初期化
	    Initialize();

        /// リクエスト実行
	    API_.Request(session_id);
    }

	protected override void Success(WebClient.API.memoria.getAllInventoryResponse res)
	{
        base.Success(res);

        DataSystem              data_system                 = GameSystem.instance.data_system;
        UserParam               user_param                  = data_system.user_param;

        user_param.weapon_list.Clear();
        foreach (WebClient.Struct.EquipData data in res.weapons)
        {
            UserEquipParam param = new UserEquipParam(data);
            user_param.weapon_list.Add(param);
        }

        user_param.costume_list.Clear();
        foreach (WebClient.Struct.EquipData data in res.costumes)
        {
            UserEquipParam param = new UserEquipParam(data);
            user_param.costume_list.Add(param);
        }

        user_param.summon_list.Clear();
        foreach (WebClient.Struct.SummonData data in res.summons)
        {
            // Each summon becomes a new record with only limit_break and summon_id copied; any
            // other fields keep their defaults.
            WebClient.Struct.SummonData     param   = new WebClient.Struct.SummonData();

            param.limit_break                       = data.limit_break;
            param.summon_id                         = data.summon_id;

            user_param.summon_list.Add(param);
        }
        
        // Both lists are cleared together because the loop below adds exactly one character entry
        // and one avatar entry per response character.
        user_param.character_param.Clear();
        user_param.avatar_data_list.Clear();
        foreach (WebClient.Struct.CharacterData data in res.characters)
        {
            UserCharacterParam  character_param     = new UserCharacterParam();
            // Both id fields take master_id, as in getAllCharacterListAPI.
            character_param.id                      = data.master_id;
            character_param.character_id            = data.master_id;
            character_param.feeling_point           = data.intimacy;

            /// 6 = NEW
            character_param.new_flag_               = (data.status == 6) ? true : false;

            user_param.character_param.Add(character_param);

            /// アバター情報も反映させる
            AvatarParam     avatar_param            = new AvatarParam(data.master_id);
            avatar_param.body_id                    = data.avatar_id;
            foreach (int id in data.avatar_acce_id)
            {
                // Zero ids are skipped, so accessory ids [12, 0, 5] give an accessories_id_list of
                // [12, 5].
                if (id != 0)
                {
                    avatar_param.accessories_id_list.Add(id);
                }
            }

            user_param.avatar_data_list.Add(avatar_param);
        }

        /// 防衛PT情報反映
        user_param.arena_defense_party.Clear();
        foreach (WebClient.Struct.PartyUnitData data in res.defence_party)
        {
            UserDefenseParty            party_data      = new UserDefenseParty();

            // Only the costume and weapon instance ids of each defense party slot are kept.
            party_data.costume_instance_id              = data.costume;
            party_data.weapon_instance_id               = data.weapon;
            user_param.arena_defense_party.Add(party_data);
		}

        // Saved once after all lists are rebuilt, so the stored data reflects the complete
        // response.
        data_system.SaveParam();
	}

}
