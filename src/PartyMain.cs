/*
 * Scene controller for the party screen. Start turns buttons off, clears the scene stack and fades
 * in. It then chooses which status bar to show and the background asset from the battle type, and
 * waits for the fade and any loading tips to finish. The class holds the party lists and two
 * preset lists: preset_data_ is the edited copy and base_preset_data_ the baseline. IsUpdatePreset
 * compares the two lists, or for the arena defense team compares the first party with saved data,
 * to tell the back button whether to offer saving. MenuPartyPresetData starts as a fixed 3 by 4
 * grid of empty member slots.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using WebClient.Struct;

public class PartyMain : MenuMainBase
{
	public MenuParty.PartyStateCtrl state_ctrl;
    public FriendParamList friend;
    public MenuPartyBackButton back_button_;

	/// <summary>
	/// Index 0 is the party compared with the saved arena defense team. Character windows write
	/// summon_id_ for the selected party.
	/// </summary>
	public List<PartyMemoriaIdList> party_data_list_ = new List<PartyMemoriaIdList>();
	public int select_preset_;

	public MenuBackGround menu_back_ground_;

	public MenuStatusBar stamina_window_;

	public MenuStatusBar battle_point_window_;

    public UILabel name_text_;

    public List<FollowAPI.FollowCommonData> follow_list_ = new List<FollowAPI.FollowCommonData>();

    public List<MenuPartyPresetData> preset_data_ = new List<MenuPartyPresetData>();
    /// <summary>
    /// Must have the same shape as preset_data_, because IsUpdatePreset indexes both lists with the
    /// same indices.
    /// </summary>
    public List<MenuPartyPresetData> base_preset_data_ = new List<MenuPartyPresetData>();

    protected override void Start()
	{
		GameSystem.instance.button_system.state = ButtonState.Off;
		GameSystem.instance.scene_ctrl.ClearStack();
		GameSystem.instance.fade.fade_in(0);

        // In the arena, the battle point bar is shown only when not editing the defense team, and
        // the stamina bar is left as the scene set it.
        if (GameSystem.instance.data_system.battle_data_system.battle_type == BattleDataSystem.BATTLE_TYPE.ARENA)
        {
            battle_point_window_.gameObject.SetActive(!GameSystem.instance.data_system.arena_system.defense_team);
            menu_back_ground_.asset_data_name_ = "bg_2d_040001";
        }
        else if (GameSystem.instance.data_system.battle_data_system.battle_type == BattleDataSystem.BATTLE_TYPE.SPEED_RUN)
        {
            stamina_window_.gameObject.SetActive(true);
            menu_back_ground_.asset_data_name_ = "bg_2d_080004";
        }
        else if (GameSystem.instance.data_system.battle_data_system.battle_type == BattleDataSystem.BATTLE_TYPE.NORMAL)
        {
            stamina_window_.gameObject.SetActive(true);
            menu_back_ground_.asset_data_name_ = "bg_2d_060001";
        }

		menu_back_ground_.Load();

        if (GameSystem.instance.data_system.arena_system.defense_team && GameSystem.instance.data_system.battle_data_system.battle_type == BattleDataSystem.BATTLE_TYPE.ARENA)
        {
            name_text_.text = GameSystem.instance.text_manager.GetTextData("arena_defence").text;
        }

		StartCoroutine(WaitFadeInAnimation());
	}

	private IEnumerator WaitFadeInAnimation()
	{
		var fade = GameSystem.instance.fade;

		while (true)
		{
			if (fade.is_end)
			{
				break;
			}
			yield return null;
		}

		// If loading tips are playing, they are stopped, and the coroutine waits frame by frame
		// until they report stopped.
		if (GameSystem.instance.loading_tips_ctrl.is_play)
		{
			GameSystem.instance.loading_tips_ctrl.stop();
			
			while (true)
			{
				if (false == GameSystem.instance.loading_tips_ctrl.is_play)
				{
					break;
				}
				yield return null;
			}
		}
	}

	/// <summary>
	/// A plain public method, separate from the OnDestroy override below. It despawns pooled Menu
	/// and Character objects when the pool system exists.
	/// </summary>
	public void onDestory()
	{
        if(GameSystem.instance.pool_system != null)
        {
            GameSystem.instance.pool_system.DespawnAll("Menu");
            GameSystem.instance.pool_system.DespawnAll("Character");
        }
	}

    override protected void OnDestroy()
    {
        base.OnDestroy();
    }

	public void SetParam()
	{
		// The arena refreshes the battle point bar; every other battle type refreshes the stamina
		// bar.
		if (GameSystem.instance.data_system.battle_data_system.battle_type == BattleDataSystem.BATTLE_TYPE.ARENA)
		{
			battle_point_window_.SetParam(GameSystem.instance.data_system.user_param);
		}
		else
		{
			stamina_window_.SetParam(GameSystem.instance.data_system.user_param);
		}
	}

	public bool IsUpdatePreset()
	{
        // Compares each member of party 0 with the saved defense party at the same index. Any
        // costume or weapon instance mismatch counts as changed, so the saved list must be at
        // least as long as party 0.
        if (GameSystem.instance.data_system.arena_system.defense_team)
        {
            for (int i = 0; i < party_data_list_[0].memoria_id_list_.Count; i++)
            {
                if (party_data_list_[0].memoria_id_list_[i].costume_ != GameSystem.instance.data_system .save_data.arena_defense_party[i].costume_instance_id ||
                    party_data_list_[0].memoria_id_list_[i].weapon_ != GameSystem.instance.data_system.save_data.arena_defense_party[i].weapon_instance_id)
                {
                    return true;
                }
            }
            return false;
        }
        // Outside speed run, only the first party of each preset is checked. The summon is
        // compared inside the member loop, so it counts only when that party has members.
        if (GameSystem.instance.data_system.battle_data_system.battle_type != BattleDataSystem.BATTLE_TYPE.SPEED_RUN)
        {
            for (int i = 0; i < preset_data_.Count; i++)
            {
                for (int j = 0; j < preset_data_[i].party_data_[0].memoria_id_list_.Count; j++)
                {
                    if (preset_data_[i].party_data_[0].memoria_id_list_[j].costume_ != base_preset_data_[i].party_data_[0].memoria_id_list_[j].costume_ ||
                        preset_data_[i].party_data_[0].memoria_id_list_[j].weapon_ != base_preset_data_[i].party_data_[0].memoria_id_list_[j].weapon_ ||
                        preset_data_[i].party_data_[0].summon_id_ != base_preset_data_[i].party_data_[0].summon_id_)
                    {
                        return true;
                    }
                }
            }
        }
        else
        {
            // In speed run, every party of preset 0 is checked. For example, party 1, member 2
            // with weapon 15 against a base weapon of 12 returns true.
            for (int i = 0; i < preset_data_[0].party_data_.Count; i++)
            {
                for (int j = 0; j < preset_data_[0].party_data_[i].memoria_id_list_.Count; j++)
                {
                    if (preset_data_[0].party_data_[i].memoria_id_list_[j].costume_ != base_preset_data_[0].party_data_[i].memoria_id_list_[j].costume_ ||
                        preset_data_[0].party_data_[i].memoria_id_list_[j].weapon_ != base_preset_data_[0].party_data_[i].memoria_id_list_[j].weapon_ ||
                        preset_data_[0].party_data_[i].summon_id_ != base_preset_data_[0].party_data_[i].summon_id_)
                    {
                        return true;
                    }
                }
            }
        }

		return false;
	}
}

[Serializable]
public class MenuPartyPresetData
{
    public int preset_id_;
    public List<PartyMemoriaIdList> party_data_ = new List<PartyMemoriaIdList>();

    public MenuPartyPresetData()
    {
        // 3 parties of 4 members each gives 12 empty slots.
        for (int i = 0; i < 3; i ++)
        {
            PartyMemoriaIdList data = new PartyMemoriaIdList();
            for (int j = 0; j < 4; j++)
            {
                data.memoria_id_list_.Add(new PartyMemoriaId());
            }
            party_data_.Add(data);
        }
    }
    public MenuPartyPresetData Clone()
    {
        MenuPartyPresetData clone = new MenuPartyPresetData();
        clone.preset_id_ = preset_id_;
        // Clears the constructor's default slots first, so the clone has exactly as many parties
        // as the source.
        clone.party_data_.Clear();
        foreach (PartyMemoriaIdList init_data in party_data_)
        {
            clone.party_data_.Add(init_data.Clone());
        }
        return clone;
    }
}
