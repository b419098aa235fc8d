/*
 * Loads one asset bundle entry, named by the asset_data_path and asset_data_name properties,
 * through the AssetsDataLoad that Awake takes from GameSystem. It then waits for the entry to
 * finish, stores the result array and runs the callback. Set both properties before calling
 * LoadAsset. The load step is skipped when the local file exists and the loader already reports
 * the entry. In that case is_load is false, and the callback runs in the same coroutine without
 * waiting.
 */
using UnityEngine;
using System.Collections;

public class AssetBundleLoad : MonoBehaviour
{
    //---------------------------------------------------------------
    // private     メンバ変数
    //---------------------------------------------------------------
    private bool                                file_check_         = false;
    private AssetsDataLoad                      assets_data_load_   = null;
    private AssetsDataLoad.AssetsData[]         asset_data_         = null;

    //---------------------------------------------------------------
    // Get/Set     プロパティ
    //---------------------------------------------------------------
    public AssetsDataLoad assets_data_load
    {
        get { return assets_data_load_; }
    }

    public string asset_data_path
    {
        get { return asset_data_path_; }
        set { asset_data_path_ = value; }
    }

    public string asset_data_name
    {
        get { return asset_data_name_; }
        set { asset_data_name_ = value; }
    }

    public AssetsDataLoad.AssetsData[] asset_data
    {
        get { return asset_data_; }
    }

    //---------------------------------------------------------------
    // Use         メソッド
    //---------------------------------------------------------------
    private void Awake()
    {
        if(assets_data_load_ == null)
        {
            assets_data_load_ = GameSystem.instance.assets_data_load;
        }
    }

    public void LoadAsset( System.Action callback = null )
    {
        // The callback lives in a public field that the coroutine reads only at its end. If
        // LoadAsset is called again before a load finishes, both coroutines invoke the newer
        // callback.
        end_load_callback_ = callback;
        StartCoroutine(LoadAssetBundle());
    }

    private IEnumerator LoadAssetBundle()
    {
        // The request is always a one-element array built from the current properties. is_end
        // starts false, and the wait loop below watches that flag.
        AssetsDataLoad.AssetsData[] data_list = new AssetsDataLoad.AssetsData[1]
        {
            new AssetsDataLoad.AssetsData()
            {
                path        = asset_data_path,
                name        = asset_data_name,
                is_platform = true,
                is_end      = false,
            }
        };

        foreach ( AssetsDataLoad.AssetsData data in data_list )
        {
            // The load runs when any one of three things holds: the file is missing at the
            // loader's local path plus the name, file_check_ is set, or the loader says the entry
            // is not loaded. For example, if the file is present and IsLoadExists returns true,
            // nothing is loaded and is_load_ becomes false.
            if ( !UtilityIO.File.IsExists(assets_data_load_.getLocalPath(data) + data.name) || file_check_ || !assets_data_load.IsLoadExists( data ) )
            {
                yield return StartCoroutine(assets_data_load_.loadAsset(data));

                is_load_    = true;
                file_check_ = false;
            } else {
                is_load_    = false;
            }
        }


        // ロードが行われている場合は待つ
        if ( is_load_ ) 
        {
            // The loop polls once per frame until every entry has is_end set. If the flag never
            // turns true, the coroutine never reaches the callback.
            while( true )
            {
                bool is_end = true;

                foreach ( AssetsDataLoad.AssetsData data in data_list )
                {
                    if(!data.is_end) is_end = false;
                }

                if ( is_end ) break;

                yield return null;
            }
        }

        // The result is stored only after any wait, so asset_data stays null, or keeps the
        // previous array, until the load completes.
        asset_data_ = data_list;

        if ( end_load_callback_ != null )
        {
            end_load_callback_();
        }
    }


    //---------------------------------------------------------------
    // public
    //---------------------------------------------------------------
    public bool is_load
    {
        get { return is_load_; }
    }


    //---------------------------------------------------------------
    // public
    //---------------------------------------------------------------
    public System.Action        end_load_callback_ = null;
    private bool                    is_load_ = false;
    private string                  asset_data_path_ = string.Empty;
    private string                  asset_data_name_ = string.Empty;
}
