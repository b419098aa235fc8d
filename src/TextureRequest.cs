/*
 * Describes one texture wanted from an asset bundle: the bundle location, the file inside it,
 * whether the loaded texture may stay cached, and whether the bundle's textures should be written
 * to disk. Keys and paths are built from these strings, so requests with equal strings share a
 * key.
 */
using System;
using UnityEngine;

public class TextureRequest
{
    public enum BundleType { Icon, Banner, Still }

    public TextureRequest(string bundle_path, string bundle_name, string file_name, bool allow_hold_on_memory = false, bool need_deploy = false)
    {
        this.bundle_path = bundle_path;
        this.bundle_name = bundle_name;
        this.file_name = file_name;
        this.allow_hold_on_memory = allow_hold_on_memory;
        this.need_deploy = need_deploy;
    }

    public Action<TextureRequest, Texture2D> on_loaded { get; set; }

    public string bundle_name { get; private set; }
    public string file_name { get; private set; }
    public string bundle_path { get; private set; }

    /// <summary>
    /// The deployed copy lives in a folder named after bundle_name alone, without bundle_path.
    /// </summary>
    public string folder_path { get { return UtilityIO.getDeployedAssetsPath() + bundle_name + "/"; } }

    public AssetsDataLoad.AssetsData CreateBundleRequest()
    {
        var data = new AssetsDataLoad.AssetsData();
        data.path = bundle_path;
        data.name = bundle_name;
        data.is_platform = true;

        return data;
    }

    /// <summary>
    /// For example, bundle_path "a/", bundle_name "b" and file_name "c" give "a/b/c"; the manager
    /// uses this string to match finished loads to waiting requests.
    /// </summary>
    public string texture_key { get { return bundle_path + bundle_name + "/" + file_name; } }
    public string texture_key_without_file_name { get { return bundle_path + bundle_name + "/"; } }
    public bool allow_hold_on_memory { get; private set; }
    public bool need_deploy { get; private set; }
}
