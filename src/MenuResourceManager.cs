/*
 * Loads asset bundles through the game's AssetsDataLoad and files each loaded asset into a
 * dictionary per managed type, keyed by bundle name plus asset name, for GetAssetData to fetch.
 * Awake must run first. It creates a store for every type in managing_types_ and splits those
 * types into component and other lists. It also maps each sprite name in the serialized common
 * atlases to its atlas. LoadAssetBundle records the bundle and starts a load whose callback,
 * OnAssetLoaded, sorts the assets into the stores.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Linq;
using System.Collections.Generic;

public class MenuResourceManager : MonoBehaviour
{
    /// <summary>
    /// True while any requested bundle still has is_end false.
    /// </summary>
    public bool is_loading
    {
        get { return called_bundles_.Any(data => !data.is_end); }
    }

    [SerializeField]
    List<UIAtlas> common_atlases_;

    //管理するリソースの型リスト
    private List<Type> managing_types_ = new List<Type>() {
        typeof(UIAtlas),
        typeof(Texture),
        typeof(Material),
        typeof(Shader),
        typeof(GameObject),
        typeof(UnityEngine.Object),
    };
    private List<Type> managing_component_types_ = new List<Type>();
    /// <summary>
    /// TryPutInOtherDictionary matches an asset's exact runtime type, so a type not listed, e.g.
    /// Texture2D, falls through to the UnityEngine.Object store.
    /// </summary>
    private List<Type> managing_other_types_ = new List<Type>();
    //コモンアトラスに含まれるスプライトとアトラスのペアを登録する
    private Dictionary<string,UIAtlas> common_sprite_atlas_pairs_ = new Dictionary<string,UIAtlas>();


    //バンドル内の所持アセット情報
    private Dictionary<Type, Dictionary<string, UnityEngine.Object>> loaded_asset_store_
        = new Dictionary<Type, Dictionary<string, UnityEngine.Object>>();

    //読んだバンドル情報
    private List<AssetsDataLoad.AssetsData> called_bundles_ = new List<AssetsDataLoad.AssetsData>();
	#region 外部インターフェース系
	public void LoadAssetBundle(string in_path, string in_file_name, Action in_callback)
    {
		// A bundle is identified by path plus file name; a repeat request only logs a warning and
		// in_callback is not called.
		if (called_bundles_.Any(data => (data.path == in_path && data.name == in_file_name)))
        {
            Debug.LogWarning("Try to load same AssetBundle. "+in_path+in_file_name);
            return;
        }

        var loaded_info = new AssetsDataLoad.AssetsData
        {
            path = in_path,
            name = in_file_name,
            is_platform = true,
            is_file = false,
            callback = OnAssetLoaded
        };
        // Recorded before the coroutine starts, so the duplicate check and is_loading see it at
        // once.
        called_bundles_.Add(loaded_info);
		StartCoroutine(LoadCoroutine(loaded_info, in_callback));
	}

	private IEnumerator LoadCoroutine(AssetsDataLoad.AssetsData in_data, Action in_callback)
	{
		var asset_data_load = GameSystem.instance.assets_data_load;
		yield return StartCoroutine(asset_data_load.loadAsset(in_data));

		if (in_callback != null)
		{
			in_callback();
		}
	}

	private void OnAssetLoaded(AssetsDataLoad.AssetsData in_loaded)
    {
        //読んだアセットをストアする
        foreach (var i in in_loaded.assets_list)
        {
            //バンドル名＋アセット名
            string asset_key = in_loaded.name + i.name;
            // A GameObject goes under the first managed component type it carries, else under
            // GameObject, and never reaches the other-type check.
            if (i is GameObject)
            {
                //GameObjectはコンポーネントを持つため先に処理して後の分岐を避ける
                if (!TryPutInComponentDictionary(asset_key, i as GameObject))
                {
                    //データGameObjectをディクショナリに入れる処理
                    InsertToDictionary(typeof(GameObject), asset_key, i);
                }
                continue;
            }
            if (TryPutInOtherDictionary(asset_key, i))
            {
                continue;
            }

            //コンポーネントとテクスチャ以外をまとめてObjectで管理
            InsertToDictionary(typeof(UnityEngine.Object), asset_key, i);
        }   //foreach
    }

    //コンポーネント型をいれるプロセス
    private bool TryPutInComponentDictionary(string key, GameObject asset)
    {
        // Types are tried in list order and the first match wins; the GameObject itself is stored,
        // and GetAssetData takes the component later.
        foreach (var t_type in managing_component_types_)
        {
            var comp = asset.GetComponent(t_type);
            if (comp == null) continue;

            //コンポーネントを持つ場合設定されたディクショナリに格納
            InsertToDictionary(t_type, key, asset);
            return true;
        }//foreach コンポーネント判別
        return false;
    }

    //主要なコンポーネント、テクスチャ以外をいれるプロセス
    private bool TryPutInOtherDictionary(string key, UnityEngine.Object asset)
    {
        foreach (var o_type in managing_other_types_)
        {
            if (asset.GetType() != o_type) continue;

            InsertToDictionary(o_type, key, asset);
            return true;
        }//foreach その他判別
        return false;
    }

    private void InsertToDictionary(Type in_target_type, string key, UnityEngine.Object asset)
    {
		// Duplicates get a suffix from the count of keys starting with key + '_': a second
		// "menuicon" becomes "menuicon_0", a third "menuicon_1".
		if (loaded_asset_store_[in_target_type].ContainsKey(key))
		{
			Debug.LogWarning("Same name, same type assets in same bundle. " + key);
			int count = loaded_asset_store_[in_target_type].Keys.Count(existKey => existKey.StartsWith(key + '_'));
			string new_key = key + '_' + count.ToString();
			loaded_asset_store_[in_target_type].Add(new_key, asset);
			return;
		}

		loaded_asset_store_[in_target_type].Add(key, asset);
    }

    //==============================
    //指定タイプのアセットをString指定で取得
    //==============================
    public T GetAssetData<T>(string in_bundle_name, string in_asset_name) where T : UnityEngine.Object
    {
        var t = typeof(T);
        // Only types given a store in Awake are valid for T; others return null.
        if (!loaded_asset_store_.ContainsKey(t))
        {
            Debug.LogWarning("Invalid data type.");
            return null;
        }
        var key = in_bundle_name + in_asset_name;
        UnityEngine.Object obj;
        // For component types the stored GameObject is returned as its T component; otherwise the
        // object is cast with as, giving null on a type mismatch.
        if (loaded_asset_store_[t].TryGetValue(key, out obj))
        {
            //コンポーネントかそれ以外かで変更
            return IsComponentType(t) ? (obj as GameObject).GetComponent(t) as T : obj as T;
        }

        Debug.LogWarning("Asset " + in_asset_name + " of " + in_bundle_name + " was not loaded.");
        return null;
    }

	public UIAtlas GetAtlasOfSprite(string sprite_name)
	{
		UIAtlas atlas;
		if (!common_sprite_atlas_pairs_.TryGetValue(sprite_name, out atlas)) {
			Debug.LogError("Common atlasses does not have " + sprite_name);
			return null;
		}
		return atlas;
	}
	#endregion
    //type がコンポーネントタイプか判別する
    private bool IsComponentType(Type type)
    {
        // Only MonoBehaviour subclasses count; other components such as Transform go to the
        // other-type list.
        return typeof(MonoBehaviour).IsAssignableFrom(type);
    }

    void Awake()
    {
        //リソースごとの格納ディクショナリ作成
        foreach (var type in managing_types_)
        {
            loaded_asset_store_.Add(type, new Dictionary<string, UnityEngine.Object>());

            var types_list = IsComponentType(type) ? managing_component_types_ : managing_other_types_;
            types_list.Add(type);
        }

        foreach (var atlasset in common_atlases_)
        {
            foreach (var sprite in atlasset.spriteList)
            {
                // When two common atlases share a sprite name, the atlas earlier in
                // common_atlases_ keeps it.
                if (common_sprite_atlas_pairs_.ContainsKey(sprite.name)) continue;
                common_sprite_atlas_pairs_.Add(sprite.name, atlasset);
            }
        }
    }
}
