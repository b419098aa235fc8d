/*
 * Loads textures on request and hands each result to every waiting request with the same key
 * through its on_loaded callback. A texture comes from its deployed file when the bundle is
 * current and the file exists; otherwise it comes from the asset bundle. Per-key reference counts
 * track live users, and a texture stays cached only when a request allows it; a request for a
 * cached key is served at once. Keys already being read and bundles already loading are not
 * started twice. After a set number of uncached requests, a coroutine drops cached textures whose
 * count is zero and asks Unity to unload unused assets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TextureLoadManager : MonoBehaviour
{
    /// <summary>
    /// With 0 or less, collection never runs; with 3, it starts on the fourth uncached request
    /// since the last run.
    /// </summary>
    [SerializeField]
    [Header("以下の画像要求回数ごとにガベコレ実行, 0以下にするとガベコレをしなくなる")]
    int count_run_gc_ = 0;

    int request_count_ = 0;

    /// <summary>
    /// Stops a second collection from starting while one is still waiting on the unload.
    /// </summary>
    bool running_gc_ = false;

    Dictionary<string, int> reference_count_ = new Dictionary<string, int>();
    Dictionary<string, Texture2D> textures_on_memory_ = new Dictionary<string, Texture2D>();
    /// <summary>
    /// A request whose key or bundle is already listed here is only queued, and it is served when
    /// that running load notifies.
    /// </summary>
    List<string> textures_accessing_io_ = new List<string>();
    List<string> bundles_loading_ = new List<string>();
    List<TextureRequest> waiting_requests_ = new List<TextureRequest>();

    /// <summary>
    /// Forgets cached textures, counts and queued requests; a load still running can notify
    /// afterwards, but it finds no queued requests to call.
    /// </summary>
    public void Clear()
    {
        waiting_requests_.Clear();
        textures_on_memory_.Clear();
        reference_count_.Clear();
        bundles_loading_.Clear();
        request_count_ = 0;
    }

    public void RequestTexture(TextureRequest request)
    {
        string key = request.texture_key;

        // When AddIfNoKey reports false, the existing count is incremented instead of starting at
        // 1.
        if (!reference_count_.AddIfNoKey(key, 1))
        {
            ++reference_count_[key];
        }

        // A cached texture is delivered synchronously, before RequestTexture returns, and the
        // request is never queued.
        if (textures_on_memory_.ContainsKey(key))
        {
            request.on_loaded(request, textures_on_memory_[key]);
            return;
        }

        StartLoading(request);

        if (count_run_gc_ > 0)
        {
            // Only requests that miss the cache count toward the collection threshold.
            if (++request_count_ > count_run_gc_ && !running_gc_)
            {
                coroutine_manager.Run(UnloadTextures());
            }
        }
    }

    public void Unreference(TextureRequest request)
    {
        if (reference_count_.ContainsKey(request.texture_key))
        {
            // The count can reach zero here, but the entry stays until UnloadTextures prunes it.
            --reference_count_[request.texture_key];
        }
        else
        {
            if (request != null) Utility.ForceLogError("REFER_COUNT_KEY_IS_MISSING" + request.bundle_name);
            else Utility.ForceLogError("REFER_COUNT_KEY_IS_MISSING");
        }

        // Once a still-waiting request is removed, its on_loaded is not called when the load
        // finishes.
        if (waiting_requests_.Contains(request))
        {
            waiting_requests_.Remove(request);
        }
    }

    IEnumerator UnloadTextures()
    {
        running_gc_ = true;
        // The pruning below runs at the end of the frame, so references added or dropped earlier
        // in that frame are counted.
        yield return new WaitForEndOfFrame();
        var referenced_tex_keys = reference_count_.Where((tex_ref_pair) => tex_ref_pair.Value > 0)
                                                   .Select(tex_ref_pair => tex_ref_pair.Key)
                                                   .ToList();

        // A cached texture survives only while its key has a positive count; a key at 0 is dropped
        // from both dictionaries, after which Resources.UnloadUnusedAssets can free the texture.
        textures_on_memory_ = textures_on_memory_.Where(key_tex_pair => referenced_tex_keys.Contains(key_tex_pair.Key)).ToDictionary(pair => pair.Key, pair => pair.Value);
        reference_count_ = reference_count_.Where((tex_ref_pair) => tex_ref_pair.Value > 0).ToDictionary(pair => pair.Key, pair => pair.Value);

        yield return Resources.UnloadUnusedAssets();
        GC.Collect();

        running_gc_ = false;
        // The counter restarts only after the unload finishes; requests made in the meantime
        // cannot start another run.
        request_count_ = 0;

        yield break;
    }

    void StartLoading(TextureRequest request)
    {
        waiting_requests_.Add(request);

        // When the bundle is current the deployed file is tried first; otherwise the bundle is
        // loaded, which supplies every texture in it.
        if (IsBundleLatest(request))
        {
            TryLoadFromFile(request);
        }
        else
        {
            LoadBundle(request);
        }
    }

    bool IsBundleLatest(TextureRequest request)
    {
        return assets_data_load.IsLoadExists(request.CreateBundleRequest());
    }

    void TryLoadFromFile(TextureRequest request)
    {
        // A read already running for this key will also notify this queued request, so no second
        // read starts.
        if (textures_accessing_io_.Contains(request.texture_key)) return;

        if (UtilityIO.File.IsExists(request.folder_path + request.file_name))
        {
            coroutine_manager.Run(LoadTextureFromFile(request));
        }
        else
        {
            LoadBundle(request);
        }
    }

    IEnumerator LoadTextureFromFile(TextureRequest req)
    {
        textures_accessing_io_.Add(req.texture_key);

        var file_process = file_ctrl.FileReadBytes(req.folder_path, req.file_name);
        // Polls the threaded file read once per frame until it reports is_end.
        while (!file_process.is_end)
        {
            yield return null;
        }

        var tex_bytes = new byte[file_process.bytes.Length];
        Buffer.BlockCopy(file_process.bytes, 0, tex_bytes, 0, tex_bytes.Length);

        // LoadImage replaces the 2x2 starting size with the decoded image's own size.
        var tex = new Texture2D(2, 2, TextureFormat.ARGB32, false);
        tex.LoadImage(tex_bytes);
        textures_accessing_io_.Remove(req.texture_key);

        NotifyRequestorsTextureIsLoaded(req.texture_key, tex);
    }

    void LoadBundle(TextureRequest request)
    {
        if (bundles_loading_.Contains(request.bundle_path + request.bundle_name)) return;

        coroutine_manager.Run(LoadBundleFlow(request));
    }

    IEnumerator LoadBundleFlow(TextureRequest request)
    {
        var bundle_key = request.bundle_path + request.bundle_name;
        bundles_loading_.Add(bundle_key);

        var data = request.CreateBundleRequest();
        yield return coroutine_manager.Run(assets_data_load.loadAsset(data));
        bundles_loading_.Remove(bundle_key);
        var texture_list = data.assets_list.OfType<Texture2D>().ToList();

        // The textures are written to disk when any queued request for this bundle asked for
        // deployment.
        if (waiting_requests_.Where(req => req.bundle_path + req.bundle_name == bundle_key).Any(req => req.need_deploy))
        {
            var deployer = new TextureDeployer();
            deployer.Deploy(texture_list, request.folder_path);
        }

        foreach (var tex in texture_list)
        {
            // Each texture is keyed by the bundle prefix plus its asset name; for example, path
            // "a/", bundle "b" and texture "c" give "a/b/c", which matches a request whose
            // file_name is "c".
            NotifyRequestorsTextureIsLoaded(request.texture_key_without_file_name + tex.name, tex);
        }
    }

    void NotifyRequestorsTextureIsLoaded(string texture_key, Texture2D loaded_texture)
    {
        // Splits waiting requests into those for this key (true) and all others (false); only the
        // others stay queued. The notified ones leave the live list after their callbacks, so a
        // request that a callback makes stays queued and one that it releases stays out.
        var requestors_separated_by_retention = waiting_requests_.GroupBy(req => req.texture_key == texture_key)
                                                                 .ToDictionary(each_group => each_group.Key, each_group => each_group.ToList());

        if (requestors_separated_by_retention.ContainsKey(true) && requestors_separated_by_retention[true].Count > 0)
        {
            bool hold_on_memory = false;

            foreach (var requestor in requestors_separated_by_retention[true])
            {
                requestor.on_loaded(requestor, loaded_texture);
                // A single request that allows holding is enough to cache the texture for all
                // later requests.
                hold_on_memory |= requestor.allow_hold_on_memory;
            }

            if (hold_on_memory)
            {
                // A callback may have asked for this key again, whose own load then caches it too.
                textures_on_memory_[texture_key] = loaded_texture;
            }

            waiting_requests_.RemoveAll(requestors_separated_by_retention[true].Contains);
        }
    }

    /// <summary>
    /// These resolve GameSystem.instance on every access, so that singleton must exist before any
    /// load starts.
    /// </summary>
    ThreadFileCtrl file_ctrl { get { return GameSystem.instance.thread_file_ctrl; } }
    CoroutineManager coroutine_manager { get { return GameSystem.instance.coroutine_manager; } }
    AssetsDataLoad assets_data_load { get { return GameSystem.instance.assets_data_load; } }
}
