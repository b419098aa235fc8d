/*
 * Defines loaders that fill id-keyed tables from Unity assets. The non-generic base gives a shared
 * is_load flag and an argument-less load(), so a caller can start and poll any table through one
 * type. The generic class holds the table (data_) and an inspector list (list_). Its load(file,
 * callback) asks the game-wide AssetsDataLoad for one bundle under AssetBundle/ResourcesData/, and
 * that request carries SetResourcesData as its callback. Once the request reports is_end, is_load
 * turns true and the callback runs. Each subclass chooses the bundle name and how entries are
 * keyed, and some build data_ from list_ in Awake instead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
//==============================================================
/** リソースデータベース基底クラス.*/
//==============================================================
public class ResourcesDataBase : MonoBehaviour
{
    /// <summary>
    /// Set false when a bundle load starts and true when it ends; a subclass that does not override
    /// load() never sets it.
    /// </summary>
    public bool is_load;
    /// <summary>
    /// Does nothing here; each bundle-backed subclass overrides it to call the two-argument
    /// overload with its bundle name.
    /// </summary>
    public virtual void load() { }  
}
#region DB

//==============================================================
/** リソースデータベース.*/
//==============================================================
[System.Serializable]
public class ResourcesDataBase<T> : ResourcesDataBase
{
    /// <summary>
    /// Lookup table by id. Unity does not serialize Dictionary fields, so this is filled at runtime
    /// by Awake or SetResourcesData.
    /// </summary>
    [SerializeField]
    public Dictionary<int, T> data_ = new Dictionary<int, T>();
    /// <summary>
    /// Entries assigned in the inspector; some subclasses copy them into data_ in Awake, and the
    /// others leave them unused for lookups.
    /// </summary>
    [SerializeField]
    public List<T> list_ = new List<T>();

    /// <summary>
    /// Taken from GameSystem in Start; load must not run before Start, since loadCoroutine calls
    /// loadAsset on it.
    /// </summary>
    private AssetsDataLoad assets_data_load_;
    private System.Action callEnd_;
   
    void Start()
    {
        assets_data_load_ = GameSystem.instance.assets_data_load;
    }

    /// <summary>
    /// 読み込み.
    /// </summary>
    private IEnumerator loadCoroutine(string in_file_name)
    {
        // Lets pollers such as ResourcesDataSystem see that this table is busy until the request
        // below ends.
        is_load = false;

        // Only one request is built, but the start loop and the polling loop below work for any
        // number of requests.
        List<AssetsDataLoad.AssetsData> data_list = new List<AssetsDataLoad.AssetsData> {
            new AssetsDataLoad.AssetsData() {
                path        = "AssetBundle/ResourcesData/"     ,//パス
                name        = in_file_name                     ,//ファイル名
                is_platform = true                             ,//プラットフォームフォルダー
                is_file     = false                            ,//ファイル
                callback = SetResourcesData,
            }
        };        

        foreach (AssetsDataLoad.AssetsData data in data_list){
            // Each request runs as its own coroutine; the request's callback passes the loaded
            // data to SetResourcesData.
            StartCoroutine(assets_data_load_.loadAsset(data));
        }
        //列挙型をNULLと比較すると変な動作をするので、１フレーム止める。
        yield return null;
        // Polls once per frame until every request reports is_end. There is no timeout, so a
        // request that never ends leaves is_load false.
        while (true)
        {
            bool is_end = true;
            foreach (AssetsDataLoad.AssetsData data in data_list)
            {
                if (data.is_end == false)
                {
                    is_end = false;
                }
            }
            if (is_end)
            {
                break;
            }
            yield return null;
        }
        is_load = true;
        // The callback runs only after is_load is true; the subclasses in this file pass null.
        if (callEnd_ != null)
        {
            callEnd_();
        }
        yield return null;
    }
    /// <summary>
    /// デシリアライズしたリソースデータをリソースファイルに反映する.
    /// </summary>
    public virtual void SetResourcesData(AssetsDataLoad.AssetsData in_data) { }
    /// <summary>
    /// 読み込み.
    /// </summary>
    public void load(string file_name,System.Action call_end)
    {
        // Stored per call, so starting another load before the first ends replaces the callback
        // the first one will invoke.
        callEnd_ = call_end;
        StartCoroutine(loadCoroutine(file_name));
    }
}
//==============================================================
/** リソースデータベース　戦闘背景.*/
//==============================================================
[System.Serializable]
public class ResourcesDataBattleMap : ResourcesDataBase<BattleBackGroundParam>
{
    /// <summary>
    /// デシリアライズしたリソースデータをリソースファイルに反映する.
    /// </summary>
    public override void SetResourcesData(AssetsDataLoad.AssetsData in_data)
    {
        // Cleared so a reload replaces the table. Each asset must be a BattleBackGroundParamObj,
        // otherwise the cast gives null and reading param_ throws. Entries are keyed by
        // param_.instance_id, and a duplicate id makes Add throw.
        data_.Clear();
        foreach (var data in in_data.assets_list)
        {
            BattleBackGroundParamObj item = data as BattleBackGroundParamObj;
            data_.Add(item.param_.instance_id, item.param_);
        }
    }
    /// <summary>
    /// 読み込み.
    /// </summary>
    public override void load()
    {
        // Resolves to the generic class's two-argument load, which starts the coroutine for this
        // bundle.
        base.load("kindparambackground", null);
    }
}
/// <summary>
/// 受動行動リソースデータベース　
/// </summary>
[System.Serializable]
public class ResourcesDataPassiveMotionParam : ResourcesDataBase<PassiveActionSkillMotionParam>
{
    public void Awake()
    {
        // Builds the table from the inspector list keyed by skill_motion_id; a duplicate id
        // throws. This class has no load override, so no bundle is read.
        foreach (var data in list_)
        {
            data_.Add(data.skill_motion_id, data);
        }
    }
}


[System.Serializable]
public class ResourcesDataBattleVoicesParam : ResourcesDataBase<BattleVoicesParam>
{
    public void Awake()
    {
        // Keyed by position rather than by a field of the entry: the first list entry gets 0, the
        // second 1, and so on.
        int cnt = 0;     
        foreach (var data in list_)
        {
            data_.Add(cnt, data);
            cnt++;
        }
    }
} 

[System.Serializable]
public class ResourcesDataArenaStatusBonusParam : ResourcesDataBase<ArenaStatusBonusParam>
{
    public void Awake()
    {
        // Same positional keying as the battle voices: the first list entry gets key 0.
        int cnt = 0;
        foreach (var data in list_)
        {
            data_.Add(cnt, data);
            cnt++;
        }
    }
}
[System.Serializable]
public class ResourcesDataCharacterAvatar : ResourcesDataBase<ResourcesAvatar>
{
    /// <summary>
    /// Each avatar gets LoadAvatarData before being stored, so its equipment dictionaries are ready
    /// when looked up. Avatars are keyed by character_id, and two avatars with the same id make Add
    /// throw.
    /// </summary>
    public override void SetResourcesData(AssetsDataLoad.AssetsData in_data)
    {
        data_.Clear();
        foreach (var data in in_data.assets_list)
        {
            ResourcesAvatar item = data as ResourcesAvatar;
            item.LoadAvatarData();
            data_.Add(item.character_id, item);
        }
        // Empties the request's asset list once every avatar is stored, so the table holds the
        // only references kept here.
        in_data.assets_list.Clear();
    }
    /// <summary>
    /// 読み込み.
    /// </summary>
    public override void load()
    {
        base.load("characteravatardata", null);
    }
}

//==============================================================
/** リソースデータベース　エネミー.*/
//==============================================================
[System.Serializable]
public class ResourcesDataEnemyKind : ResourcesDataBase<EnemyKindParam>
{
    /// <summary>
    /// デシリアライズしたリソースデータをリソースファイルに反映する.
    /// </summary>
    public override void SetResourcesData(AssetsDataLoad.AssetsData in_data)
    {
        data_.Clear();        
        foreach (var data in in_data.assets_list)
        {
            // Entries are keyed by enemy_id_, and Init runs after Add; if Add throws on a
            // duplicate id, Init is not reached for that item.
            EnemyKindParam item = data as EnemyKindParam;
            data_.Add(item.enemy_id_, item);
            item.Init();
        }        
    }
    /// <summary>
    /// 読み込み.
    /// </summary>
    public override void load()
    {
        base.load("kindparamenemy", null);
    }
}
//==============================================================
/** リソースデータベース　エネミーモデル.*/
//==============================================================
[System.Serializable]
public class ResourcesDataEnemyModle : ResourcesDataBase<AvatarEquipmentClass>
{
    /// <summary>
    /// デシリアライズしたリソースデータをリソースファイルに反映する.
    /// </summary>
    public override void SetResourcesData(AssetsDataLoad.AssetsData in_data)
    {
        // list_ is emptied as well, so after a load this table is reachable only through data_.
        data_.Clear();
        list_.Clear();
        foreach (var data in in_data.assets_list)
        {
            AvatarEquipment item = data as AvatarEquipment;
            // Each AvatarEquipment asset is wrapped in a new AvatarEquipmentClass keyed by its id.
            data_.Add(item.id, new AvatarEquipmentClass(item));     
        }
    }
    /// <summary>
    /// 読み込み.
    /// </summary>
    public override void load()
    {
        base.load("enemyavatardata", null);
    }
}
//==============================================================
/** リソースデータベース　武器.*/
//==============================================================
[System.Serializable]
public class ResourcesDataWeaponKind : ResourcesDataBase<WeaponKindParam>
{
    /// <summary>
    /// デシリアライズしたリソースデータをリソースファイルに反映する.
    /// </summary>
    public override void SetResourcesData(AssetsDataLoad.AssetsData in_data)
    {
        data_.Clear();
        foreach(var data in in_data.assets_list)
        {
            WeaponKindParam item = data as WeaponKindParam;            
            // The weapon-kind enum value cast to int becomes the key that GetWeaponKindParam looks
            // up.
            data_.Add((int)item.weapon_kaind_, item);
            item.Init();
        }        
    }
    /// <summary>
    /// 読み込み.
    /// </summary>
    public override void load()
    {
        base.load("kindparamweapon", null);
    }
}

//==============================================================
/** リソースデータベース　クエストマップ.*/
//==============================================================
[System.Serializable]
public class ResourcesDataQuestMap : ResourcesDataBase<ResourcesQuestMap>
{
    /// <summary>
    /// Fills data_ from the inspector list by id; a later SetResourcesData clears these entries and
    /// replaces them with the bundle's.
    /// </summary>
    public void Awake()
    {
        foreach (var _data in list_)
        {
            data_.Add(_data.id, _data);
        }
    }

    /// <summary>
    /// デシリアライズしたリソースデータをリソースファイルに反映する.
    /// </summary>
    public override void SetResourcesData(AssetsDataLoad.AssetsData in_data)
    {
        data_.Clear();

        foreach (var data in in_data.assets_list)
        {
            ResourcesQuestMap item = data as ResourcesQuestMap;
            data_.Add(item.id, item);
        }
    }

    /// <summary>
    /// 読み込み.
    /// </summary>
    public override void load()
    {
        base.load("questmap", null);
    }
}
/// <summary>
/// リソースデータベース　召喚獣スキルデータ.
/// </summary>
public class ResourcesDataSummonsMotionParam : ResourcesDataBase<MotionParamClass>
{
    /// <summary>
    /// デシリアライズしたリソースデータをリソースファイルに反映する.
    /// </summary>
    public override void SetResourcesData(AssetsDataLoad.AssetsData in_data)
    {
        data_.Clear();
        // Reads the single asset in_data.assets, not assets_list, and expects it to be a
        // SummonsKindParam. Each summon skill is wrapped in a MotionParamClass keyed by
        // instance_id.
        foreach (var data in (in_data.assets as SummonsKindParam).summons_skill_list_)
        {
            data_.Add(data.instance_id, new MotionParamClass(data));
        }
    }
    /// <summary>
    /// 読み込み.
    /// </summary>
    public override void load()
    {
        base.load("kindparamsummons", null);
    }
}
/// <summary>
/// リソースデータベース　武器モデルデータ.
/// </summary>
[System.Serializable]
public class ResourcesDataWeaponAvatarData : ResourcesDataBase<AvatarEquipmentClass>
{
    /// <summary>
    /// デシリアライズしたリソースデータをリソースファイルに反映する.
    /// </summary>
    public override void SetResourcesData(AssetsDataLoad.AssetsData in_data)
    {
        // Same keying as the enemy models: each AvatarEquipment is wrapped and stored under its
        // id.
        data_.Clear();
        foreach (var data in in_data.assets_list)
        {
            AvatarEquipment item = data as AvatarEquipment;
            data_.Add(item.id, new AvatarEquipmentClass(item));
        }
    }
    /// <summary>
    /// 読み込み.
    /// </summary>
    public override void load()
    {
        base.load("weaponavatardata", null);
    }
}

//==============================================================
/** リソースデータベース　ビューモード用表情モーション.*/
//==============================================================
[System.Serializable]
public class ResourcesDataViewModeFacialMotion : ResourcesDataBase<ResourcesViewModeFacialMotion>
{

    /// <summary>
    /// Builds data_ from the inspector list. This class does not override load(), so the
    /// argument-less load leaves the table as Awake built it.
    /// </summary>
    public void Awake()
    {
        foreach (var item in list_)
        {
            data_.Add(item.id, item);
        }
    }
    /// <summary>
    /// デシリアライズしたリソースデータをリソースファイルに反映する.
    /// </summary>
    public override void SetResourcesData(AssetsDataLoad.AssetsData in_data)
    {
        data_.Clear();
        foreach (var data in in_data.assets_list)
        {
            ResourcesViewModeFacialMotion item = data as ResourcesViewModeFacialMotion;
            data_.Add(item.id, item);
        }
    }
}

#endregion DB
