/*
 * Gathers the resource tables into one component. load() starts a coroutine that starts eight
 * bundle-backed tables at once and sets is_load when all of them report loaded. The getters then
 * look entries up by id. Tables filled only from inspector lists (passive motions, arena bonuses,
 * battle voices, view-mode facials) are not part of that load, and their getters read list_
 * directly. On a missing id, some getters log and return null, the list-based ones return null,
 * and the direct-index ones throw KeyNotFoundException.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
//==============================================================
/** リソースデータシステム.*/
//==============================================================
public class ResourcesDataSystem : MonoBehaviour
{
    [SerializeField]
    private ResourcesDataWeaponKind weapon_kind_;               //武器カインドファイルデータ
    [SerializeField]
    private ResourcesDataCharacterAvatar avatar_;               //アバターデータ
    [SerializeField]
    private ResourcesDataEnemyModle enemy_model_data_;          //エネミーモデルデータ
    [SerializeField]
    private ResourcesDataEnemyKind enemy_kind_;                 //エネミーカインドファイルデータ
    [SerializeField]
    private ResourcesDataViewModeFacialMotion view_mode_facial_motion_;     //ビューモード用表情モーション
    [SerializeField]
    private ResourcesDataWeaponAvatarData weapon_avater_data_;              //武器アバタデータ
    [SerializeField]
    private ResourcesDataQuestMap quest_map_;                               //クエストマップデータ
    [SerializeField]
    private ResourcesDataBattleMap battle_map_;                             //戦闘背景データ

    [SerializeField]
    private ResourcesDataPassiveMotionParam passive_motion_param_;

    [SerializeField]
    private ResourcesDataArenaStatusBonusParam arena_status_bonus_param_;    //闘技場ステータスボーナスパラメータ

    [SerializeField]
    private ResourcesDataBattleVoicesParam battle_voice_param_;

    /// <summary>
    /// 召喚獣モーションパラメータ.
    /// </summary>
    [SerializeField]
    private ResourcesDataSummonsMotionParam summons_motion_param_;    
    
                                  
    /// <summary>
    /// Becomes true only after every table in the load list reports is_load.
    /// </summary>
    private bool is_load_;

    /// <summary>
    /// 読み込みが完了したか調べる.
    /// </summary>
    public bool is_load { get { return is_load_; } }

    /// <summary>
    /// 読み込み.
    /// </summary>
    private IEnumerator loadCoroutine()
    {
        is_load_ = false;
        List<ResourcesDataBase> resources_data_list = new List<ResourcesDataBase>();
        // Each of the eight tables added here overrides load() with a bundle name.
        resources_data_list.Add(weapon_avater_data_);
        resources_data_list.Add(avatar_);
        resources_data_list.Add(enemy_model_data_);
        resources_data_list.Add(quest_map_);
        resources_data_list.Add(battle_map_);
        resources_data_list.Add(weapon_kind_);
        resources_data_list.Add(enemy_kind_);
        resources_data_list.Add(summons_motion_param_);
        

        // All loads are started before any waiting, so the bundles are requested concurrently.
        foreach (ResourcesDataBase resources_data in resources_data_list)
        {
            resources_data.load();
        }
        // Waits on each table in turn; because they all run at once, the total wait is roughly
        // that of the slowest table.
        foreach (ResourcesDataBase resources_data in resources_data_list)
        {
            while (true)
            {
                if (resources_data.is_load)
                {
                    break;
                }
                yield return null;
            }
        }
        is_load_ = true;
        yield break;
    }
    /// <summary>
    ///武器カインドファイルの取得
    /// <returns></returns>
    public WeaponKindParam GetWeaponKindParam(int in_kind)
    {
        if (weapon_kind_.data_.ContainsKey(in_kind))
        {
            return weapon_kind_.data_[in_kind];
        }
        // The id is cast to the Weapon enum so the log shows the enum name.
        Debug.Log("GetWeaponKindParam にID[ " + (Weapon)(in_kind) + " ]が見つかりません");

        return null;
    }

    /// <summary>
    ///アバター用のアセットデータを取得する
    /// <returns></returns>
    public ResourcesAvatar GetCharacterAvatarDictionary(int in_id)
    {
        if (avatar_.data_.ContainsKey(in_id))
        {
            return avatar_.data_[in_id];
        }
        Debug.LogError("キャラクターIDが見つかりません " + in_id);
        return null;
    }
    /// <summary>
    ///エネミーモデルを取得する
    /// <returns></returns>
    public AvatarEquipmentClass GetEnemyModel(int in_id)
    {
        if (enemy_model_data_.data_.ContainsKey(in_id))
        {
            return enemy_model_data_.data_[in_id];
        }
        Debug.LogError("エネミーモデルが見つかりません　"+ in_id);
        return null;
    }
    /// <summary>
    /// エネミーカインドファイルの取得
    /// </summary>
    /// <param name="in_id">モデルID</param>
    /// <returns></returns>
    public EnemyKindParam GetEnemyKindParam(int in_id)
    {
        if (enemy_kind_.data_.ContainsKey(in_id))
        {
            return enemy_kind_.data_[in_id];
        }
        Debug.Log("EnemyKindParam にモデルID[ " + in_id + " ]が見つかりません");
        return null;
    }
    /// <summary>
    /// 武器スキルデータの取得.
    /// </summary>
    /// <returns></returns>
    public MotionParamClass GetWeaponSkillData(int in_kind,int in_id)
    {
        // Returns null when the weapon kind is missing; otherwise WeaponKindParam.GetMotionParam
        // resolves the skill id.
        WeaponKindParam kind_param         = GetWeaponKindParam(in_kind);

        if (kind_param != null)
        {
            return kind_param.GetMotionParam(in_id);
        }
        return null;
    }

    /// <summary>
    /// ビューモード用表情データの取得.
    /// </summary>
    /// <returns>The view mode facial motion.</returns>
    public ResourcesViewModeFacialMotion GetViewModeFacialMotion(int in_id)
    {
        // Searches list_ rather than data_ and returns null when no entry has the id.
        return view_mode_facial_motion_.list_.Find((ResourcesViewModeFacialMotion _s) => { return _s.id == in_id; });
    }


    /// <summary>
    /// 武器アバタデータの取得.
    /// </summary>
    public AvatarEquipmentClass GetWeaponAvaterData(int in_id)
    {
        // Indexes directly, so an unknown id throws KeyNotFoundException; the quest map, battle
        // background and summons getters below behave the same way.
        AvatarEquipmentClass avatar = weapon_avater_data_.data_[in_id];
            return avatar;
    }
    /// <summary>
    /// クエストマップデータの取得.
    /// </summary>
    public ResourcesQuestMap GerQuestMap(int in_id)
    {
        return quest_map_.data_[in_id];
    }

    /// <summary>
    /// 戦闘背景リソースを取得.
    /// </summary>
    public BattleBackGroundParam GetBattleBackGroundParam(int in_id)
    {
        return battle_map_.data_[in_id];
    }
    /// <summary>
    /// 受動スキルモーション.
    /// </summary>
    public PassiveActionSkillMotionParam GerPassiveActionSkillMotionParam(int in_id)
    {
        // Linear search of the inspector list by skill_motion_id; returns null when none matches.
        return passive_motion_param_.list_.Find((PassiveActionSkillMotionParam _s) => { return _s.skill_motion_id == in_id; });
    }
    /// <summary>
    /// 召喚獣モーション.
    /// </summary>
    public MotionParamClass GerSummonsMotionParam (int in_id)
    {
        return summons_motion_param_.data_[in_id];
    }

    /// <summary>
    /// 闘技場ステータスボーナス.
    /// </summary>
    public List<BonusParameter> GerArenaStatusBonusParamList(int victory_num)
    {
        // Only the first list entry is used. Its bonus count caps how many bonuses the win streak
        // can unlock.
        int max_num = (int)arena_status_bonus_param_.list_[0].bonus_parameter.Count;

        // The streak is counted as victories plus one. For example, with 5 bonuses, victory_num 2
        // gives 3 and examines indexes 0 to 2, while victory_num 10 is capped at 5. A victory_num
        // of -1 gives 0 and returns an empty list.
        int win_num = victory_num + 1;
        //--連勝数をMaxまでに制限--
        List<BonusParameter> Num_list = new List<BonusParameter>();
        if (win_num > max_num)
        {
            win_num = max_num;
        }
        for (int i = 0; i < win_num; i++)
        {
            // Within that range, keeps only bonuses whose type is kAdd or above.
            if ((int)arena_status_bonus_param_.list_[0].bonus_parameter[i].type >= (int)ValueType.kAdd)
            {
                Num_list.Add(arena_status_bonus_param_.list_[0].bonus_parameter[i]);
            }
        }
        return Num_list;
    }

    /// <summary>
    /// 戦闘ボイス.
    /// </summary>
    public List<SoundIdList> GerBattleVoiceParamList()
    {
        // Returns the first entry's list itself, so changes to it affect the stored data.
        return battle_voice_param_.list_[0].sound_type_list;
    }

    /// <summary>
    /// 読み込み.
    /// </summary>
    public void load()
    {
        StartCoroutine(loadCoroutine());
    }
}
