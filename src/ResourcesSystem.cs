/*
 * Downloads every asset named in the version data and can also wipe local caches. loadAll turns
 * each version entry, except .mp4 names, into a download request and runs the requests in batches.
 * Two helper coroutines run alongside: one releases the text and bytes of finished requests, the
 * other counts progress. The version data is saved only if the run was not cancelled. clearAll
 * deletes four local folders one per frame and resets serialized data. Callers poll is_end for
 * either job, compare loading_count with loading_max for progress, and set is_cancel to stop a
 * download.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using tm.Extensions;
//==============================================================
/** リソースシステム.*/
//==============================================================
public class ResourcesSystem : MonoBehaviour
{
    /// <summary>
    /// Shared by loadAll and clearAll; each job sets it false on start and true when done.
    /// </summary>
    private bool is_end_;
    private bool is_cancel_;    //キャンセルフラグ.
    private int loading_count_; //読み込んだ件数
    private int loading_max_;   //読み込みの上限

    /// <summary>
    /// Used with a strict greater-than test, so six downloads are started before the loop waits.
    /// </summary>
    private const int LOAD_MAX = 5;    //同時読み込みの数.
    /// <summary>
    /// 読み込みが完了したか調べる.
    /// </summary>
    public bool is_end { get { return is_end_; } }
    /// <summary>
    /// キャンセルフラグ.
    /// </summary>
    public bool is_cancel { get { return is_cancel_; } set { is_cancel_ = value; } }

    /// <summary>
    /// 読み込んだ件数.
    /// </summary>
    public int loading_count { get { return loading_count_; } }
    /// <summary>
    /// 読み込みの最大
    /// </summary>
    public int loading_max { get { return loading_max_; } }

    /// <summary>
    /// キャッシュクリアを定期的に行う.
    /// </summary>
    /// <param name="in_data_list"></param>
    /// <returns></returns>
    private IEnumerator GCCoroutine(List<AssetsDataLoad.AssetsData> in_data_list)
    {
        // Counts released text and byte buffers across items; after more than 100, a full GC runs
        // and the count restarts.
        int GC_count = 0;
        // Items are visited in list order, so one slow item delays the cleanup of later finished
        // ones until it ends.
        foreach (var assets_data in in_data_list)
        {
            while (true)
            {
                if (assets_data.is_end == true)
                {
                    if (assets_data.text.Length > 0)
                    {
                        assets_data.text = string.Empty;
                        GC_count++;
                    }
                    if (assets_data.bytes != null)
                    {
                        assets_data.bytes = null;
                        GC_count++;
                    }
                    
                    break;
                }
                yield return null;
            }

            if (GC_count > 100)
            {
                GC_count = 0;
                System.GC.Collect();
            }
        }
    }

    /// <summary>
    /// 読み込んだ件数をカウント.
    /// </summary>
    /// <param name="in_data_list"></param>
    /// <returns></returns>
    private IEnumerator loadingCountCoroutine(List<AssetsDataLoad.AssetsData> in_data_list)
    {
        while (true)
        {
            bool is_load = true;            
            // Recounted from zero every frame, so loading_count always equals the number of
            // finished requests.
            loading_count_ = 0;
            foreach (AssetsDataLoad.AssetsData assets_data in in_data_list)
            {
                if (assets_data.is_end == false)
                {
                    is_load = false;
                }
                else
                {
                    loading_count_++;
                }
            }            
            if (is_load == true)
            {
                break;
            }
            yield return null;
        }
        yield return null;
    }

    /// <summary>
    /// 読み込み.
    /// </summary>
    private IEnumerator loadAllCoroutine()
    {
        is_end_ = false;

        GameSystem game_system = GameSystem.instance;

        AssetsDataLoad assets_data_load = game_system.assets_data_load;

        VersionDataCtrl version_data_ctrl = game_system.version_data_ctrl;

        // Counts every version entry, including the .mp4 ones skipped below.
        loading_max_  = version_data_ctrl.version_data.list.Count;
        loading_count_ = 0;
        yield return null;

        List<AssetsDataLoad.AssetsData> data_list = new List<AssetsDataLoad.AssetsData>();
        foreach (VersionParam param in version_data_ctrl.version_data.list)
        {
            //--ムービーはビルドしない--
            if (param.name.Contains(".mp4") == true)
            {
                continue;
            }

            bool is_platform;
            AssetsDataLoad.LoadCall load_call = null;
            // Paths containing AssetBundle are fetched as platform-specific asset bundles; every
            // other path is fetched as text.
            if (param.path.Contains("AssetBundle") == true)
            {
                load_call = assets_data_load.downloadAsset;
                is_platform = true;                
            }
            else
            {
                load_call = assets_data_load.downloadText;
                is_platform = false;
            }

            AssetsDataLoad.AssetsData data = new AssetsDataLoad.AssetsData
            {
                path          = param.path     ,
                name          = param.name     ,
                is_platform   = is_platform    ,
                is_ver_save   = false          ,
                loadcall      = load_call      ,
            };
            data_list.Add(data);

        }

        //--キャッシュクリア：ディスクにキャッシュしたときだけ有効--
        IEnumerator GC_Enumerator = null;
        IEnumerator loadingCount_Enumerator = null;
        GC_Enumerator = GCCoroutine(data_list);
        loadingCount_Enumerator = loadingCountCoroutine(data_list);
        // Both helpers poll the same request objects that the loop below starts.
        StartCoroutine(GC_Enumerator); 
        StartCoroutine(loadingCount_Enumerator);

        int load_cnt = 0;
        // Slots stay null for requests not yet started, which lets the cancel branch skip them.
        Coroutine[] load_coroutines = new Coroutine[data_list.Count];

        for (int i = 0; i < data_list.Count; i++)
        {
            AssetsDataLoad.AssetsData assets_data = data_list[i];
            load_coroutines[i] = StartCoroutine(assets_data.loadcall(assets_data));
            load_cnt++;
            // Example: requests 0 to 5 start, and at the sixth load_cnt becomes 6, so the loop
            // waits for requests 0 to 4 before resetting the counter and starting the next batch.
            if (load_cnt > LOAD_MAX)
            {
                while (true)
                {
                    bool is_load = true;                    
                    // Checks only requests before i, so the most recently started one is not
                    // waited on here.
                    for(int j = 0; j < i; j++)
                    {
                        assets_data = data_list[j];
                        if (assets_data.is_end == false)
                        {
                            is_load = false;
                        }
                        else
                        {
                            // Clearing loadcall marks the request as finished, so the cancel
                            // branch does not try to stop it.
                            assets_data.loadcall = null;
                        }
                    }
                    if (is_load == true)
                    {
                        break;
                    }
                    // Cancelling ends the wait early so the cancel branch below can run.
                    if (is_cancel_ == true)
                    {
                        break;
                    }
                    yield return null;
                }
                load_cnt = 0;
            }
            if (is_cancel_ == true)
            {
                // Stops every started request that has not been marked finished, along with both
                // helper coroutines, then leaves the start loop.
                for (int j = 0; j < data_list.Count; j++)
                {
                    assets_data = data_list[j];
                    if (assets_data.loadcall != null && load_coroutines[j] != null)
                    {
                        // Stops the coroutine that was started for this item.
                        StopCoroutine(load_coroutines[j]);
                    }
                }
                StopCoroutine(GC_Enumerator); //キャッシュのクリアを停止
                StopCoroutine(loadingCount_Enumerator);//ダウンロードしたカウントを停止      
                break;            
            }
        }
        // Waits for the last batch unless cancelled; without this wait, is_end could turn true
        // while downloads are still running.
        while (is_cancel_ == false && data_list.Exists(d => d.is_end == false))
        {
            yield return null;
        }
        //サーバーバージョンの保存.
        if (is_cancel_ == false)
        {
            // The server version is stored only after a full, uncancelled download.
            version_data_ctrl.SaveData();
        }
        yield return null;
        is_end_ = true;
        yield break;
    }

    private IEnumerator clearAllCoroutine()
    {
        is_end_ = false;

        GameSystem game_system = GameSystem.instance;

        string path_asset = UtilityIO.getLocalPath() + UtilityIO.getServerPlatform();
        string path_data = UtilityIO.getLocalPath() + "data/";
        string path_local = UtilityIO.getDeployedAssetsPath();
        string path_movie = UtilityIO.getMoviePath();
        string log = "";
        log += base.GetType().ToString().Green() + ".clearAllCoroutine()";
        log += "path_asset:" + path_asset + "\n";
        log += "path_data :" + path_data + "\n";
        log += "path_local:" + path_local + "\n";
        log += "path_movie:" + path_movie + "\n";
        Debug.Log(log);        

        yield return null;
        // Each folder is deleted on its own frame, after a yield, and the four deletions run in
        // sequence.
        UtilityIO.Delete.Directory(path_asset);
        yield return null;
        UtilityIO.Delete.Directory(path_data);

        yield return null;
        UtilityIO.Delete.Directory(path_local);

        yield return null;
        UtilityIO.Delete.Directory(path_movie);

        yield return null;
        //--シリアライズしたデータをクリアする--
        game_system.data_system.dictionary_data_system.ClearDictionary();
        yield return null;
        game_system.common_resources.ShadarDelete();   //シェーダ削除リソース

        yield return null;
        // Set before is_end_ turns true, so anyone polling is_end sees the flag already updated.
        game_system.data_system.user_param.is_game_version = true; //ゲームのバージョンを必ず上げる

        is_end_ = true;
        yield break;
    }

    /// <summary>
    /// 全てのリソースデータを更新する.
    /// </summary>
    public void loadAll()
    {
        // Returns at once; callers poll is_end to know when the download has finished.
        StartCoroutine(loadAllCoroutine());
    }

    /// <summary>
    /// 全てのリソースデータを削除する.
    /// </summary>
    public void clearAll()
    {
        StartCoroutine(clearAllCoroutine());
    }
}
