/*
 * Chooses character shaders from the user's image-quality setting and a requested quality tier,
 * loads the shader asset bundle and per-personality animator controllers through coroutines, and
 * rebuilds the "Character" spawn pool. ControlerUnload must run before SetCharacterSpawnPool: it
 * sets character_spawn_unload_, drops controllers no listed avatar needs, and gathers the prefabs
 * to keep, which SpawnCol then re-adds to a fresh pool. The three controller dictionaries share
 * one key set per personality: the flag entry marks a requested load, the coroutine entry lasts
 * while it runs, and the controller entry appears once the asset arrives.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;

public class CharacterCommonResources : MonoBehaviour
{
    private const string default_tag_name_ = "Character";
    private bool is_loading = false;
    /// <summary>
    /// Set only by the load callback and cleared by ShadarDelete; is_loading separately blocks a
    /// second load while one is running.
    /// </summary>
    private bool shadar_loaded_ = false;
    [SerializeField]
    public AssetBundle shadar_ = null;
    [SerializeField]
    private Shader high_body_shader_ = null;
    [SerializeField]
    private Shader high_face_shader_ = null;
    [SerializeField]
    private Shader low_body_shader_ = null;
    [SerializeField]
    private Shader low_face_shader_ = null;
    [SerializeField]
    private Shader min_shader_ = null;
    [SerializeField]
    private Shader[] no_change_shaders_;
    [SerializeField]
    private Shader[] enemy_shaders_;
    /// <summary>
    /// Controller dictionaries keyed by personality; an entry in controlor_load_flag_dic_ is what
    /// counts as "requested", and the load callback stores a controller only while that entry still
    /// exists.
    /// </summary>
    public Dictionary<CharacterPersonality, RuntimeAnimatorController> controlor_dic_ = new Dictionary<CharacterPersonality, RuntimeAnimatorController>();
    public Dictionary<CharacterPersonality, bool> controlor_load_flag_dic_ = new Dictionary<CharacterPersonality, bool>();
    public Dictionary<CharacterPersonality, IEnumerator> controlor_load_col_dic_ = new Dictionary<CharacterPersonality, IEnumerator>();
    /// <summary>
    /// Filled by ControlerUnload and emptied by SpawnCol; the name list is de-duplicated by
    /// SetObjectName.
    /// </summary>
    private List<PrefabPool> tmp_resources_list_ = new List<PrefabPool>();
    private List<string> tmp_object_name_list = new List<string>();

    /// <summary>
    /// True from a ControlerUnload call until SpawnCol finishes, which also makes a second
    /// ControlerUnload return at once.
    /// </summary>
    public bool character_spawn_unload_ { get; private set; }

    /// <summary>
    /// シェーダー取得
    /// </summary>
    public Shader get_body_shader(CharacterResourcesManager.ShadarQuality quality, Shader target)
    {
        // A shader whose name matches one in no_change_shaders_ is returned as is, before quality
        // is considered.
        foreach (var s in no_change_shaders_)
        {
            if (s.name == target.name)
                return s;
        }

        ImageQuality set_quality = GameSystem.instance.data_system.user_param.image_quality;

        // For example, kBattle with Medium gives low_body_shader_, kTalk with Medium gives
        // high_body_shader_, and any tier with Low gives min_shader_.
        switch (quality)
        {
            case CharacterResourcesManager.ShadarQuality.kBattle:
                if (set_quality == ImageQuality.Low)
                    return min_shader_;
                else if (set_quality == ImageQuality.High)
                    return high_body_shader_;
                else
                    return low_body_shader_;
            case CharacterResourcesManager.ShadarQuality.kBase:
                if (set_quality == ImageQuality.High)
                    return high_body_shader_;
                if (set_quality == ImageQuality.Low)
                    return min_shader_;
                else
                    return low_body_shader_;
            case CharacterResourcesManager.ShadarQuality.kTalk:
                if (set_quality == ImageQuality.Low)
                    return min_shader_;
                else
                    return high_body_shader_;
            case CharacterResourcesManager.ShadarQuality.kDebugView:
                if (set_quality == ImageQuality.Low)
                    return min_shader_;
                else if (set_quality == ImageQuality.Medium)
                    return low_body_shader_;
                else
                    return high_body_shader_;
            default:
                return low_body_shader_;
        }
    }

    public Shader get_face_shader(CharacterResourcesManager.ShadarQuality quality)
    {
        ImageQuality set_quality = GameSystem.instance.data_system.user_param.image_quality;

        // Unlike the body lookup, the face lookup never returns min_shader_, so Low quality falls
        // back to low_face_shader_.
        switch (quality)
        {
            case CharacterResourcesManager.ShadarQuality.kBattle:
                if (set_quality == ImageQuality.High)
                    return high_face_shader_;
                else
                    return low_face_shader_;
            case CharacterResourcesManager.ShadarQuality.kBase:
                if (set_quality == ImageQuality.High)
                    return high_face_shader_;
                else
                    return low_face_shader_;
            case CharacterResourcesManager.ShadarQuality.kTalk:
                if (set_quality == ImageQuality.Low)
                    return low_face_shader_;
                else
                    return high_face_shader_;
            case CharacterResourcesManager.ShadarQuality.kDebugView:
                if (set_quality == ImageQuality.Low)
                    return low_face_shader_;
                else if (set_quality == ImageQuality.Medium)
                    return low_face_shader_;
                else
                    return high_face_shader_;
            default:
                return low_face_shader_;
        }
    }

    private string GetControlerName(CharacterPersonality controler_type)
    {
        // The personality's enum name is lowercased and appended to "controller_" to form the
        // asset name used by animator_load.
        return "controller_" + controler_type.ToString().ToLower();
    }

    public bool shadar_loaded
    {
        get
        {
            return shadar_loaded_;
        }
    }

    public Shader get_enemy_shader(UnityEngine.Shader shader)
    {
        ImageQuality quality = GameSystem.instance.data_system.user_param.image_quality;
        // Low quality uses min_shader_ for every enemy; otherwise a name match in enemy_shaders_
        // wins, and low_body_shader_ is the fallback.
        if (quality == ImageQuality.Low)
            return min_shader_;

        foreach (var loop_shader in enemy_shaders_)
        {
            if (loop_shader.name == shader.name)
                return loop_shader;
        }

        return low_body_shader_;
    }

    /// <summary>
    /// Cancels only requests whose controller has not arrived (missing or null); loaded controllers
    /// stay. Removing the flag entry also stops the loader callback from storing a controller that
    /// arrives later.
    /// </summary>
    public void StopLoad()
    {
        // 読み込まれていないコントローラーを解放する
        List<CharacterPersonality> delete_key_list = new List<CharacterPersonality>();

        foreach (var pair in controlor_load_flag_dic_)
        {
            if (!controlor_dic_.ContainsKey(pair.Key) || controlor_dic_[pair.Key] == null)
                delete_key_list.Add(pair.Key);
        }

        foreach (var delete_key in delete_key_list)
        {
            if(controlor_load_col_dic_.ContainsKey(delete_key))
            {
                StopCoroutine(controlor_load_col_dic_[delete_key]);
                controlor_load_col_dic_.Remove(delete_key);
            }
            controlor_load_flag_dic_.Remove(delete_key);
            controlor_dic_.Remove(delete_key);
        }
    }

    public void AnimatorControlerLoad(CharacterPersonality controler_type)
    {
        // One request per personality: repeated calls, even after completion, do nothing until
        // StopLoad or ControlerUnload removes the entry.
        if (!controlor_load_flag_dic_.ContainsKey(controler_type))
        {
            var col = animator_load(controler_type);
            controlor_load_col_dic_.Add(controler_type, col);
            controlor_load_flag_dic_.Add(controler_type, false);
            StartCoroutine(col);
        }
    }

    public void SetCharacterSpawnPool()
    {
        // Without a prior ControlerUnload the flag is false and nothing happens.
        if (character_spawn_unload_)
        {
            StartCoroutine(SpawnCol());
        }
    }

    IEnumerator SpawnCol()
    {
        // The loop waits each frame until the old pool has left PoolManager.Pools, so the new tag
        // is created only after the previous one is gone.
        GameSystem.instance.pool_system.DespawnAll(default_tag_name_);
        while(PoolManager.Pools.ContainsKey(default_tag_name_))
            yield return null;
        PoolSystem.TagData tag_data = GameSystem.instance.pool_system.CreateTag(default_tag_name_);

        foreach (PrefabPool pref in tmp_resources_list_)
        {
            tag_data.spawn_pool_.CreatePrefabPool(pref);
        }

        character_spawn_unload_ = false;

        tmp_object_name_list.Clear();
        tmp_resources_list_.Clear();

    }

    /// <summary>
    /// Returns early while a previous unload has not yet been consumed by SpawnCol.
    /// </summary>
    public void ControlerUnload(List<AvatarParam> character_list)
    {
        // 読み込み済み
        if (character_spawn_unload_)
            return;

        character_spawn_unload_ = true;

        List<CharacterPersonality> controlse_temp_list = new List<CharacterPersonality>();

        // 未読み込みリストの作成
        DictionaryDataSystem dictionary_system = GameSystem.instance.data_system.dictionary_data_system;
        // Casts 1 through the count of enum names to personalities, then removes each listed
        // avatar's personality; what remains has its controllers released.
        for (int id = 1; id <= System.Enum.GetNames(typeof(CharacterPersonality)).Length; id++)
        {
            controlse_temp_list.Add((CharacterPersonality)id);
        }

        foreach (AvatarParam param in character_list)
        {
            controlse_temp_list.Remove(dictionary_system.GetCharacterDictionary(param.character_id).personality);
        }

        foreach (CharacterPersonality personality in controlse_temp_list)
        {
            // Running load coroutines are stopped before their entries go, and removing the flag
            // entry keeps any pending callback from adding the controller back.
            if (controlor_load_col_dic_.ContainsKey(personality))
            {
                StopCoroutine(controlor_load_col_dic_[personality]);
                controlor_load_col_dic_.Remove(personality);
            }

            controlor_dic_.Remove(personality);
            controlor_load_flag_dic_.Remove(personality);
        }

        List<AvatarParam> avatar_temp_list = new List<AvatarParam>();

        foreach (var character in character_list)
        {
            avatar_temp_list.Add(character);
        }

        DataSystem data_system = GameSystem.instance.data_system;

        // パーツ未読み込みリストの作成
        foreach (AvatarParam param in avatar_temp_list)
        {
            ResourcesAvatar avatar = data_system.resources_data_system.GetCharacterAvatarDictionary(param.character_id);

            AvatarEquipmentClass face = avatar.face_data_dictionary[param.face_id];

            SetObjectName(face);

            AvatarEquipmentClass body = avatar.body_data_dictionary[param.body_id];

            SetObjectName(body);

            foreach (int accessories_id in param.accessories_id_list)
            {
                AvatarEquipmentClass accessories = avatar.accessory_data_list_data_dictionary[accessories_id];

                SetObjectName(accessories);
            }

            AvatarEquipmentClass hair = avatar.hair_data_list_data_dictionary[param.hair_id];

            SetObjectName(hair);
        }

        PoolSystem.TagData tag_datas = GameSystem.instance.pool_system.CreateTag(default_tag_name_);

        Dictionary<string, PrefabPool> dic = tag_datas.spawn_pool_.prefabPools;

        // Names not present in the current pool are skipped; each match is wrapped in a new
        // PrefabPool for the same prefab, so SpawnCol can re-add it after the pool is rebuilt.
        foreach (var loop_obj_name in tmp_object_name_list)
        {
            if (dic.ContainsKey(loop_obj_name))
                tmp_resources_list_.Add(new PrefabPool(dic[loop_obj_name].prefab));
        }
    }

    void SetObjectName(AvatarEquipmentClass eq)
    {
        foreach (var setObject in eq.setObjectList)
        {
            if(!tmp_object_name_list.Contains(setObject.object_name))
                tmp_object_name_list.Add(setObject.object_name);
        }
    }

    public void ShadarLoad()
    {
        // Ignores the call while a load runs or once the bundle is loaded.
        if (is_loading || shadar_loaded_)
            return;

        is_loading = true;

        StartCoroutine(ShadarLoadCoroutine());
    }

    public void ShadarDelete()
    {
        if (shadar_ != null)
        {
            // Unload(false) releases the bundle but leaves shaders already loaded from it in use.
            shadar_.Unload(false);
            shadar_ = null;
        }

        shadar_loaded_ = false;
    }

    IEnumerator ShadarLoadCoroutine()
    {
        AssetsDataLoad assets_data_load = GameSystem.instance.assets_data_load;

        AssetsDataLoad.AssetsData load_data = new AssetsDataLoad.AssetsData();
        load_data.path = "AssetBundle/shader/";
        load_data.name = "shaders";
        load_data.is_unload = false;
        load_data.is_platform = true;
        // The callback is the only place the bundle is stored and marked loaded; if loading ends
        // without it, shadar_loaded_ stays false and a later ShadarLoad can try again.
        load_data.callback = (in_data) =>
        {
            shadar_ = in_data.asset_bundle;
            shadar_loaded_ = true;
        };

        StartCoroutine(assets_data_load.loadAsset(load_data));
        yield return null;

        // Polls is_end once per frame; is_loading is cleared only after the load reports
        // completion.
        while (true)
        {
            bool is_end = true;

            if (load_data.is_end == false)
                is_end = false;

            if (is_end == true)
                break;
            yield return null;
        }

        is_loading = false;
    }

    /// <summary>
    /// Waits on the load's is_end, then removes its own coroutine entry so StopLoad and
    /// ControlerUnload will not stop a finished coroutine.
    /// </summary>
    IEnumerator animator_load(CharacterPersonality controler_type)
    {
        AssetsDataLoad assets_data_load = GameSystem.instance.assets_data_load;

        AssetsDataLoad.AssetsData load_data = new AssetsDataLoad.AssetsData();
        load_data.path = "AssetBundle/Character/";
        load_data.name = GetControlerName(controler_type);
        load_data.is_platform = true;

        load_data.callback = (in_data) =>
        {
            if (controlor_load_flag_dic_.ContainsKey(controler_type))
            {
                controlor_dic_.Add(controler_type, in_data.assets as RuntimeAnimatorController);
            }
        };

        StartCoroutine(assets_data_load.loadAsset(load_data));

        while (!load_data.is_end)
        {
            yield return null;
        }

        controlor_load_col_dic_.Remove(controler_type);

        // The flag turns true only if the request was not cancelled while loading.
        if (controlor_load_flag_dic_.ContainsKey(controler_type))
        {
            controlor_load_flag_dic_[controler_type] = true;
        }
    }
}
