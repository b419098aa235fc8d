/*
 * Holds a player's data in two ways. Session fields and the equipment, summon, item and launcher
 * lists are stored in this object itself. Most properties are pass-throughs that read and write
 * GameSystem.instance.data_system.save_data on every access. Those properties therefore need
 * GameSystem to be set up first, and their values live in the save data rather than here. Lookup
 * methods search the lists by an id and return null when nothing matches. The Update methods merge
 * fresh data into the lists by key through GenericUtility.ReplaceItemsSelfByKey. Clone copies only
 * the fields stored here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WebClient.Struct;

[Serializable]
public class UserParam
{
    /// <summary>
    /// Re-read on every access and never cached, so each pass-through property follows whichever
    /// save_data object is current at that moment.
    /// </summary>
    private SaveData save_param { get { return GameSystem.instance.data_system.save_data;  } }

    public string api_key = string.Empty;

    public string api_vi = WebClient.WebConfig.DUMMY_MODE;

    public string session_id = string.Empty;

    public int last_login;

    [NamedListElement_Int("id")]
    public List<UserEquipParam> weapon_list = new List<UserEquipParam>();

    [NamedListElement_Int("id")]
    public List<UserEquipParam> costume_list = new List<UserEquipParam>();

    /// <summary>
    /// Searched by master_id in get_character_launcher_data.
    /// </summary>
    public List<CharacterLauncher> character_launcher = new List<CharacterLauncher>();

    [NamedListElement_Int("summon_id")]
    public List<SummonData> summon_list = new List<SummonData>();

    [NamedListElement_Int("id")]
    public List<UserItemParam> item_list = new List<UserItemParam>();

    #region 新GameSystemに記録する値達 撤去済

    #region AppData

    /// <summary>
    /// Like every property in this region and the next, uuid holds no value of its own: get and set
    /// go straight to the same-named field of save_param.
    /// </summary>
    public string uuid
    {
        get { return save_param.uuid; }
        set { save_param.uuid = value; }
    }

    public string auth_id
    {
        get { return save_param.auth_id; }
        set { save_param.auth_id = value; }
    }

    public string friend_id
    {
        get { return save_param.friend_id; }
        set { save_param.friend_id = value; }
    }

    public string game_version
    {
        get { return save_param.game_version; }
        set { save_param.game_version = value; }
    }

    public bool is_game_version
    {
        get { return save_param.is_game_version; }
        set { save_param.is_game_version = value; }
    }

    public int last_policy_time
    {
        get { return save_param.last_policy_time; }
        set { save_param.last_policy_time = value; }
    }

    public bool is_last_policy
    {
        get { return save_param.is_last_policy; }
        set { save_param.is_last_policy = value; }
    }

    public bool google_play
    {
        get { return save_param.google_play; }
        set { save_param.google_play = value; }
    }

    public bool push_info_request
    {
        get { return save_param.push_info_request; }
        set { save_param.push_info_request = value; }
    }

    public bool first_move
    {
        get { return save_param.first_move; }
        set { save_param.first_move = value; }
    }

    public bool avatar_enable
    {
        get { return save_param.avatar_enable; }
        set { save_param.avatar_enable = value; }
    }

    public bool play_auto
    {
        get { return save_param.play_auto; }
        set { save_param.play_auto = value; }
    }

    public int play_time
    {
        get { return save_param.play_time; }
        set { save_param.play_time = value; }
    }

    public int bgm_volume
    {
        get { return save_param.bgm_volume; }
        set { save_param.bgm_volume = value; }
    }

    public int se_volume
    {
        get { return save_param.se_volume; }
        set { save_param.se_volume = value; }
    }

    public int voice_volume
    {
        get { return save_param.voice_volume; }
        set { save_param.voice_volume = value; }
    }

    public bool show_battle_wait_time
    {
        get { return save_param.show_battle_wait_time; }
        set { save_param.show_battle_wait_time = value; }
    }

    public bool show_battle_talk
    {
        get { return save_param.show_battle_talk; }
        set { save_param.show_battle_talk = value; }
    }

    public bool skip_battle_motion
    {
        get { return save_param.skip_battle_motion; }
        set { save_param.skip_battle_motion = value; }
    }

    public ImageQuality image_quality
    {
        get { return save_param.image_quality;  }
        set { save_param.image_quality = value; }
    }

    #endregion

    #region UserData

    /// <summary>
    /// Same pass-through pattern as above, covering profile, currency, limits and progress values
    /// kept in the save data.
    /// </summary>
    public string user_name
    {
        get { return save_param.user_name; }
        set { save_param.user_name = value; }
    }

    public int level
    {
        get { return save_param.level; }
        set { save_param.level = value; }
    }

    public int exp
    {
        get { return save_param.exp; }
        set { save_param.exp = value; }
    }

    public int free_gem
    {
        get { return save_param.free_gem; }
        set { save_param.free_gem = value; }
    }

    public int pay_gem
    {
        get { return save_param.pay_gem; }
        set { save_param.pay_gem = value; }
    }

    public int max_costume
    {
        get { return save_param.max_costume; }
        set { save_param.max_costume = value; }
    }

    public int max_weapon
    {
        get { return save_param.max_weapon; }
        set { save_param.max_weapon = value; }
    }

    public int max_symbol
    {
        get { return save_param.max_symbol; }
        set { save_param.max_symbol = value; }
    }

    public int total_run_point
    {
        get { return save_param.total_run_point; }
        set { save_param.total_run_point = value; }
    }

    public int run_point
    {
        get { return save_param.run_point; }
        set { save_param.run_point = value; }
    }

    public int select_party_id
    {
        get { return save_param.select_party_id; }
        set { save_param.select_party_id = value; }
    }

    public int end_review
    {
        get { return save_param.end_review;}
        set { save_param.end_review = value;}
    }

    public int clear_story
    {
        get { return save_param.clear_story; }
        set { save_param.clear_story = value; }
    }

    public int last_dungeon_id
    {
        get { return save_param.last_dungeon_id; }
        set { save_param.last_dungeon_id = value; }
    }

    /// <summary>
    /// Object-valued properties return the save data's own instance, so changing its members
    /// changes the saved state.
    /// </summary>
    public FriendData friend_data
    {
        get { return save_param.friend_data; }
        set { save_param.friend_data = value; }
    }

    public InheritParam inherit_data
    {
        get { return save_param.inherit_data; }
        set { save_param.inherit_data = value; }
    }

    /// <summary>
    /// The list reference itself is returned, so Add or Remove on the result changes the save data
    /// directly without going through the setter.
    /// </summary>
    public List<AvatarParam> avatar_data_list
    {
        get { return save_param.avatar_data_list; }
        set { save_param.avatar_data_list = value; }
    }

    public List<AvatarParam> view_mode_avatar_data_list
    {
        get { return save_param.view_mode_avatar_data_list; }
        set { save_param.view_mode_avatar_data_list = value; }
    }

    public List<AvatarSaveList> view_mode_avatar_save_data
    {
        get { return save_param.view_mode_avatar_save_data; }
        set { save_param.view_mode_avatar_save_data = value; }
    }

    public List<PartyParam> party_speed_run
    {
        get { return save_param.party_speed_run; }
        set { save_param.party_speed_run = value; }
    }

    public List<UserDefenseParty> arena_defense_party
    {
        get { return save_param.arena_defense_party; }
        set { save_param.arena_defense_party = value; }
    }

    public List<int> emotion_list
    {
        get { return save_param.emotion_list; }
        set { save_param.emotion_list = value; }
    }

    public List<int> pose_list
    {
        get { return save_param.pose_list; }
        set { save_param.pose_list = value; }
    }

    public List<ViewCostumeParam> view_accessorie_list
    {
        get { return save_param.view_accessorie_list; }
        set { save_param.view_accessorie_list = value; }
    }

    public List<ViewCostumeParam> view_costume_list
    {
        get { return save_param.view_costume_list; }
        set { save_param.view_costume_list = value; }
    }

    public List<UserCharacterParam> character_param
    {
        get { return save_param.character_param; }
        set { save_param.character_param = value; }
    }

    public List<Tutorial.GuidanceData> guidance_data_list
    {
        get { return save_param.guidance_data_list; }
        set { save_param.guidance_data_list = value; }
    }

    public List<int> content_open_status
    {
        get { return save_param.content_open_status; }
        set { save_param.content_open_status = value; }
    }

    public List<bool> content_end_popup_flag
    {
        get { return save_param.content_end_popup_flag; }
        set { save_param.content_end_popup_flag = value; }
    }

    public int new_dungeon_adv_flg
    {
        get { return save_param.new_dungeon_adv_flg; }
        set { save_param.new_dungeon_adv_flg = value; }
    }

    public bool notice_view_flg
    {
        get { return save_param.notice_view_flg; }
        set { save_param.notice_view_flg = value; }
    }

    public int info_update_time
    {
        get { return save_param.info_update_time; }
        set { save_param.info_update_time = value; }
    }

    #endregion

    #endregion

    #region UserDataやApiから取得したデータの取得メソッド 

    public AvatarParam get_avatar_data(int id)
    {
        // Matches on character_id and returns null when no avatar has that id.
        return avatar_data_list.Find( _s => _s.character_id == id);
    }

    public AvatarParam get_view_mode_avatar_data(int id)
    {
        // The first request for an id copies the regular avatar entry through Clone and stores the
        // copy in the view-mode list. Later calls return that stored copy. The id must exist in
        // avatar_data_list for this first copy to be made.
        AvatarParam ret_data = view_mode_avatar_data_list.Find(_s => _s.character_id == id);
        if (ret_data == null)
        {
            ret_data = get_avatar_data(id).Clone();
            view_mode_avatar_data_list.Add(ret_data);
        }
        return ret_data;
    }

    public void set_view_mode_avatar_data(AvatarParam param)
    {
        // Acts as an upsert. An unknown character_id adds the passed object itself to the list. A
        // known one has its fields overwritten in place, so existing references to that entry see
        // the new values.
        AvatarParam ret_data = view_mode_avatar_data_list.Find(_s => _s.character_id == param.character_id);
        if (ret_data == null)
        {
            view_mode_avatar_data_list.Add(param);
        }
        else
        {
            // A new list is built so that later edits to param's accessory list don't leak into
            // the stored entry.
            ret_data.accessories_id_list = new List<int>(param.accessories_id_list);
            ret_data.body_id = param.body_id;
            ret_data.face_id = param.face_id;
            ret_data.hair_id = param.hair_id;
            ret_data.weapon_id = param.weapon_id;
            ret_data.instance_id = param.instance_id;
        }
    }

    /// <summary>
    /// Equipment is matched by its long instance_id, not by a master id; null is returned when
    /// nothing matches.
    /// </summary>
    public UserEquipParam get_weapon_instance_data(long id)
    {
        return weapon_list.Find(_s => _s.instance_id == id);
    }

    public UserEquipParam get_costume_instance_data(long id)
    {
        return costume_list.Find(_s => _s.instance_id == id);
    }

    public UserEquipParam get_memoria_instance_data(long id)
    {
        // The weapon list is searched first, then the costume list. The result is null only if
        // neither list has the instance id.
        UserEquipParam ueq = weapon_list.Find(_s => _s.instance_id == id);
        if (ueq != null)
            return ueq;
        else
            return ueq = costume_list.Find(_s => _s.instance_id == id);
    }

    /// <summary>
    /// Summons are matched on summon_id, the same key used by UpdateSummonsList.
    /// </summary>
    public SummonData get_summon_instance_data(int id)
    {
        return summon_list.Find( _s => _s.summon_id == id);
    }

    /// <summary>
    /// Launchers are matched on master_id; null is returned when absent.
    /// </summary>
    public CharacterLauncher get_character_launcher_data(int id)
    {
        return character_launcher.Find( _s => _s.master_id == id);
    }

    public UserCharacterParam get_character_data(int id)
    {
        UserCharacterParam chara = character_param.Find( _s => _s.id == id);
        // A missing id is logged as an error, but null is still returned, so callers must check
        // for it.
        if (chara == null) UnityEngine.Debug.LogError(" get_character_data Find Error!! " + id);
        return chara;
    }

    /// <summary>
    /// The view costume and accessory lookups both match on character_id and return null when
    /// absent, without logging.
    /// </summary>
    public ViewCostumeParam get_view_costume_data(int id)
    {
        return view_costume_list.Find( _s => _s.character_id == id);
    }

    public ViewCostumeParam get_view_accessorie_data(int id)
    {
        return view_accessorie_list.Find(_s => _s.character_id == id);
    }

    public UserItemParam get_item_data(int item_master_id)
    {
        // Matches on id, the key the NamedListElement_Int attribute on item_list also names.
        UserItemParam data = item_list.Find( _s => _s.id == item_master_id);
        if (data == null) UnityEngine.Debug.LogError(" get_Item_data Find Error!! " + item_master_id);
        return data;
    }

    public int get_item_count(int item_master_id)
    {
        // A missing item counts as 0. get_item_data has already logged the error for it.
        UserItemParam data = get_item_data(item_master_id);
        if ( data == null )
            return 0;

        return data.item_count;
    }

    public void set_item_data(int item_master_id, int count)
    {
        // An unknown item id is ignored and no entry is added, so this only updates items already
        // in item_list.
        UserItemParam data = item_list.Find( _s => _s.id == item_master_id);

        if (data != null)
        {
            if( 0 > count )
            {
                UnityEngine.Debug.LogError( string.Format( "Invalid item count passed, " +
                    "master_id {0} / count {1}", item_master_id, count ) );
            }

            // A negative count is logged above and then clamped, so a count of -3 is stored as 0.
            data.item_count = UnityEngine.Mathf.Max( count, 0 );
        }
    }

    #endregion

    #region 防衛編成チェックメソッド

    /// <summary>
    /// Checks the given equipment against the costume and weapon instance ids of every arena
    /// defense party, returning true on the first match.
    /// </summary>
    public bool IsUsedInArenaDefence(UserEquipParam equip)
    {
        foreach (UserDefenseParty party in arena_defense_party)
        {
            if (equip.instance_id == party.costume_instance_id || equip.instance_id == party.weapon_instance_id)
            {
                return true;
            }
        }
        return false;
    }

    #endregion

    #region G徹底パッチ案
    public void UpdateItemList<T>(IEnumerable<T> latest_items) where T : IUserItem
    {
        // Each incoming item is turned into a UserItemParam by ToItemParam, then merged into
        // item_list with master_id as the key.
        GenericUtility.ReplaceItemsSelfByKey(
            this.item_list,
            latest_items.Select(item => item.ToItemParam()),
            item => item.master_id
        );
    }

    public void UpdateEquipList(IEnumerable<EquipIntPair> equips)
    {
        // Builds a UserEquipParam from each pair's memoria_data and groups them by kind_. For
        // example, one costume and two weapons give two groups and so two merge calls.
        var grouped_equips = from pair in equips select new UserEquipParam(pair.memoria_data) into uep group uep by uep.kind_;
        foreach (var persec in grouped_equips) {
            // Only the Costume kind goes to costume_list; every other kind is merged into
            // weapon_list, keyed by instance_id.
            var accorded_list = persec.Key == MemoriaKind.Costume ? this.costume_list : this.weapon_list;
            GenericUtility.ReplaceItemsSelfByKey(
                accorded_list, persec, eq => eq.instance_id
            );
        }
    }

    public void UpdateSummonsList(IEnumerable<SummonData> summonses)
    {
        // Merges into summon_list keyed by summon_id, the key get_summon_instance_data searches
        // on.
        GenericUtility.ReplaceItemsSelfByKey(this.summon_list, summonses, summons => summons.summon_id);
    }
    #endregion

    public UserParam Clone()
    {
        // The copy gets only the session fields and element-wise Clone copies of the two equipment
        // lists. Its summon, item and launcher lists start empty. Its pass-through properties
        // still read the same shared save data.
        UserParam clone = new UserParam();
        clone.last_login= last_login;
        clone.session_id = session_id;
        clone.api_key = api_key;
        clone.api_vi = api_vi;

        foreach (UserEquipParam param in weapon_list)
        {
            clone.weapon_list.Add(param.Clone());
        }
        foreach (UserEquipParam param in costume_list)
        {
            clone.costume_list.Add(param.Clone());
        }
        return clone;
    }
}
