/*
 * Writes the textures held by loaded bundle entries to local disk as PNG files through the shared
 * ThreadFileCtrl, then unloads each bundle. Entries whose is_load is false are only unloaded. Two
 * static collections are shared by every instance. The first holds path-plus-name keys of bundles
 * being written, which IsDeploying checks. The second holds callbacks per key, fired once after
 * that bundle is written and then dropped. After all entries, unused assets are unloaded and the
 * completion callback runs. ClearStatics resets the shared state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AssetBundleOpen : MonoBehaviour
{
    //---------------------------------------------------------------
    // private     メンバ変数
    //---------------------------------------------------------------
    private AssetsDataLoad          assets_data_load_   = null;
    private ThreadFileCtrl          thread_file_ctrl_   = null;

    // Deploy
    private static Dictionary<string, List<System.Action>>   on_deployed_ 
        = new Dictionary<string, List<System.Action>>();

    // 展開フォルダをロック
    private static List<string>     deploying_bundle_name_
        = new List<string>();
    


    //---------------------------------------------------------------
    // Get/Set     プロパティ
    //---------------------------------------------------------------
    public void RegistCallbackOnDeployed(string target, System.Action callback)
    {
        // Keys are the bundle path and name concatenated, the same form that IsDeploying and
        // LoadCoroutine use. Callbacks for a key that is never written stay registered until
        // ClearStatics.
        if (!on_deployed_.ContainsKey(target))
        {
            on_deployed_.Add(target, new List<System.Action>());
        }

        on_deployed_[target].Add(callback);
    }

    public bool IsDeploying(string bundle_path, string bundle_name)
    {
        return deploying_bundle_name_.Contains(bundle_path + bundle_name);
    }

    public static void ClearStatics()
    {
        foreach (var target in on_deployed_)
        {
            target.Value.Clear();
        }
        on_deployed_.Clear();
        deploying_bundle_name_.Clear();
    }




    public AssetsDataLoad assets_data_load
    {
        get { return assets_data_load_; }
    }

    //---------------------------------------------------------------
    // Use         メソッド
    //---------------------------------------------------------------
    private void Awake()
    {
        GameSystem game_system = GameSystem.instance;

        if(assets_data_load_ == null)
        {
            assets_data_load_ = game_system.assets_data_load;
        }

        if(thread_file_ctrl_ == null)
        {
            thread_file_ctrl_ = game_system.thread_file_ctrl;
        }
    }


    public void Open2DTexture(AssetsDataLoad.AssetsData[] in_data, System.Action callback )
    {
        end_load_callback_ = callback;
        StartCoroutine( LoadCoroutine( in_data ) );
    }

    private IEnumerator LoadCoroutine(AssetsDataLoad.AssetsData[] in_data )
    {

        foreach ( AssetsDataLoad.AssetsData data in in_data )
        {
            if(data.is_load == false)
            {
                yield return StartCoroutine( UnLoadAsset( data ) );
                continue;
            }

            string bundle_fullpath = data.path + data.name;
            // This is a List, so the same key can be added twice, and the Remove below takes out
            // only one occurrence.
            deploying_bundle_name_.Add(bundle_fullpath);

            List<ThreadFile> thread_file_list = new List<ThreadFile>();
            string file_path = string.Empty;
            foreach ( Texture2D tex in data.assets_list )
            {
                // Every texture of an entry goes to the folder local path + "data/" + bundle name
                // + "/", and the file is named after the texture. Two textures with the same name
                // write to the same file.
                file_path = UtilityIO.getLocalPath() + "data/" + data.name + "/";
                // The PNG encoding happens here on the calling thread; only the byte write is
                // handed to the file controller.
                ThreadFile thread_file = thread_file_ctrl_.FileWriteBytes(file_path, tex.name, tex.EncodeToPNG());

                thread_file_list.Add(thread_file);
            }

            // All writes are queued before this wait starts. Waiting on each in turn therefore
            // ends when the slowest one finishes.
            foreach(ThreadFile thread_file in thread_file_list )
            {
                // 終わったら次の展開する
                while(true)
                {
                    if ( thread_file.is_end ) break;

                    yield return null;
                }
            }

            data.is_load = true;

            yield return StartCoroutine(UnLoadAsset(data));

            // 展開したので、ロック解除
            deploying_bundle_name_.Remove(bundle_fullpath);

            // Registered callbacks run only after the files are written, the bundle is unloaded
            // and the lock is released. IsDeploying is already false when they run.
            if (on_deployed_.ContainsKey(bundle_fullpath))
            {
                on_deployed_[data.path + data.name].ForEach(callback => callback());
                on_deployed_[data.path + data.name].Clear();
                on_deployed_.Remove(bundle_fullpath);
            }
        }

        // Runs once, after every entry, so the textures released from the cleared assets lists can
        // be freed.
        yield return Resources.UnloadUnusedAssets();

        if ( end_load_callback_ != null )
        {
            end_load_callback_();
        }
    }


    private IEnumerator UnLoadAsset(AssetsDataLoad.AssetsData in_data)
    {
        // bundleからの展開後に削除する(同期処理)
        if ( in_data.asset_bundle != null )
        {
            // Unload(false) drops the bundle's own data but leaves objects already loaded from it
            // alive. Clearing assets_list next removes the entry's references to them.
            in_data.asset_bundle.Unload(false);
        }

        in_data.assets_list.Clear();
        in_data = null;

        yield return null;
    }


    //---------------------------------------------------------------
    // public
    //---------------------------------------------------------------
    public System.Action        end_load_callback_ = null;
}
