/*
 * Keeps a per-asset version list (path, name, version and a loaded flag) and persists it as JSON
 * in a save file. load fetches a list file through assets_data_load, and its callback merges that
 * list into the stored one. Entries with an unchanged version keep their loaded flag, and the
 * local files of entries that disappeared are deleted. SaveData and LoadData do their JSON and
 * file work through thread helpers polled from coroutines, while isLoad, setLoad and getVer look
 * up single entries. Each asynchronous operation lowers is_end_ when it starts and raises it when
 * it finishes, so overlapping calls share one flag.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using tm.Extensions;

public class VersionDataCtrl : MonoBehaviour
{
    /// <summary>
    /// True only after the most recent LoadData read a non-empty file and parsed it into a non-null
    /// object.
    /// </summary>
    private bool is_load_ = false;
    public bool is_load
    {
        get { return is_load_; }
    }

    private bool is_end_ = false;
    public bool is_end
    {
        get { return is_end_; }
    }

    private string path_ = string.Empty;
    public string path
    {
        get { return path_; }
    }

    VersionData version_data_ = new VersionData();
    public VersionData version_data
    {
        get { return version_data_; }
    }

    [SerializeField]
    SaveDataSystem save_data_system_ = null;
    public SaveDataSystem save_data_system
    {
        get { return save_data_system_; }
    }

    [SerializeField]
    ThreadFileCtrl thread_file_ctrl_ = null;
    public ThreadFileCtrl thread_file_ctrl
    {
        get { return thread_file_ctrl_; }
    }

    [SerializeField]
    ThreadJsonCtrl thread_json_ctrl_ = null;
    ThreadJsonCtrl thread_json_ctrl
    {
        get { return thread_json_ctrl_; }
    }

    void Start()
    {
        // path_ is empty until Start runs, so a save, load or clear before then uses the bare file
        // name.
        path_ = UtilityIO.getSavePath() + "save/";
    }

    //---------------------------------
    public void ClearData()
    {
        Debug.Log((this.GetType().ToString() + ".ClearData()").Red());

        string in_path = path_;
        // The file name comes from version_data_'s ToString, so it is built before
        // version_data_.Clear below.
        string in_name = "Seven_Data_" + version_data_.ToString();

        thread_file_ctrl_.FileDelete(in_path, in_name);

        version_data_.Clear();
    }

    public void SaveData()
    {
        //テキストファイルに保存
        string in_path = path_;
        string in_name = "Seven_Data_" + version_data_.ToString();

        is_end_ = false;
        // The write happens over later frames; completion is reported through is_end.
        StartCoroutine(FileWriteWait(in_path, in_name));
    }

    public bool LoadData()
    {
        bool is_load = true;

        //テキストファイルから読み出し
        string in_path = path_;
        string in_name = "Seven_Data_" + version_data_.ToString();

        is_end_ = false;
        StartCoroutine(FileReadWait(in_path, in_name));

        // Always returns true. Whether data was actually read is known only from is_load once
        // is_end is set.
        return is_load;
    }
    //---------------------------------

    public void load(string in_name)
    {
        StartCoroutine(loadCoroutine(in_name));
    }

    /// <summary>
    /// Matches path and name case-insensitively and returns the first matching entry's loaded flag,
    /// or false when nothing matches. A miss is logged unless the name contains .csv. Example: a
    /// stored path "ui/" with name "Tex.png" matches a query of "UI/" and "tex.png".
    /// </summary>
    public bool isLoad(string in_path, string in_name)
    {
        bool is_load = false;

        bool is_error = true;
        foreach (VersionParam param in version_data_.list)
        {
            if (param.name.Equals(in_name, StringComparison.OrdinalIgnoreCase) &&
                param.path.Equals(in_path, StringComparison.OrdinalIgnoreCase))
            {
                is_load = param.is_load;
                is_error = false;
                break;
            }
        }

        if (in_name.Contains(".csv")) { is_error = false; }

        //バージョンデータが無い
        if (is_error)
        {
            string debug = "////" +
                           "VersionDataCtrl.isLoad" +
                           " Not Version Data!! " +
                           in_path + " " + in_name +
                           "////";
            Debug.Log(debug.Red());
        }

        return is_load;
    }

    /// <summary>
    /// Uses the same case-insensitive lookup as isLoad and sets the flag on the first match only.
    /// An unmatched name changes nothing and is logged unless it contains .csv.
    /// </summary>
    public void setLoad(string in_path, string in_name, bool in_is_load)
    {
        bool is_error = true;
        foreach (VersionParam param in version_data_.list)
        {
            if (param.name.Equals(in_name, StringComparison.OrdinalIgnoreCase) &&
                param.path.Equals(in_path, StringComparison.OrdinalIgnoreCase))
            {
                param.is_load = in_is_load;
                is_error = false;
                break;
            }
        }

        if (in_name.Contains(".csv")) { is_error = false; }

        //バージョンデータが無い
        if (is_error)
        {
            string debug = "////" +
                           "VersionDataCtrl.setLoad" +
                           " Not Version Data!! " +
                           in_path + " " + in_name +
                           "////";
            Debug.Log(debug.Red());
        }
    }

    /// <summary>
    /// Returns the first matching entry's version string, or an empty string when nothing matches,
    /// with the same .csv exception for logging.
    /// </summary>
    public string getVer(string in_path, string in_name)
    {
        bool is_error = true;
        foreach (VersionParam param in version_data_.list)
        {
            if (param.name.Equals(in_name, StringComparison.OrdinalIgnoreCase) &&
                param.path.Equals(in_path, StringComparison.OrdinalIgnoreCase))
            {
                return param.ver;
            }
        }

        if (in_name.Contains(".csv")) { is_error = false; }

        //バージョンデータが無い
        if (is_error)
        {
            string debug = "////" +
                           "VersionDataCtrl.getVer" +
                           " Not Version Data!! " +
                           in_path + " " + in_name +
                           "////";
            Debug.Log(debug.Red());
        }

        return string.Empty;
    }

    /// <summary>
    /// Builds the fixed name android_c.csv; here it does not vary with the platform.
    /// </summary>
    public string getListFileName()
    {
        string ret = string.Empty;

        ret += "android";
        ret += "_c";
        ret += ".csv";

        return ret;
    }

    //---------------------------------
    IEnumerator FileWriteWait(string in_file_path, string in_file_name)
    {
        yield return null;

        // Serialization runs through ThreadJsonCtrl and is polled each frame; the file write
        // starts only after it ends, so the written text is complete.
        ThreadJson<VersionData> thread_json = thread_json_ctrl_.ToJsonParse<VersionData>(version_data_);
        while (true)
        {
            if (thread_json.is_end) { break; }
            yield return null;
        }

        yield return null;

        string data_text = thread_json.text;

        ThreadFile thread_file = thread_file_ctrl_.FileWriteText(in_file_path, in_file_name, data_text);
        while (true)
        {
            if (thread_file.is_end) { break; }
            yield return null;
        }

        yield return null;

        is_end_ = true;

        yield return null;
    }

    IEnumerator FileReadWait(string in_file_path, string in_file_name)
    {
        yield return null;

        ThreadFile thread_file = thread_file_ctrl_.FileReadText(in_file_path, in_file_name);
        while (true)
        {
            if (thread_file.is_end) { break; }
            yield return null;
        }

        yield return null;

        // Reset before parsing, so an empty read or a failed parse leaves is_load false.
        is_load_ = false;

        // An empty read skips parsing and keeps the current version_data_.
        if (thread_file.text != string.Empty)
        {
            ThreadJson<VersionData> thread_json = thread_json_ctrl_.JsonParse<VersionData>(thread_file.text);
            while (true)
            {
                if (thread_json.is_end) { break; }
                yield return null;
            }

            yield return null;

            // A null parse result is logged and the current data is kept; on success the parsed
            // object replaces version_data_.
            if (thread_json.data == null) { Debug.LogError("VersionDataCtrl.FileReadWait ThreadJson Error!!"); }
            else
            {
                version_data_ = thread_json.data;
                is_load_ = true;
            }
        }

        yield return null;

        is_end_ = true;

        yield return null;
    }

    //---------------------------------
    IEnumerator VersionDataCoroutine(AssetsDataLoad.AssetsData in_data)
    {
        // new_data collects the incoming list, and clear_data collects old entries that have no
        // counterpart in it.
        VersionData new_data = new VersionData();

        VersionData clear_data = new VersionData();

        {
            VersionData temp_data = new VersionData();
            {
                temp_data.name = version_data_.name;
                // A copy of the old list, so that matched entries can be removed from it without
                // touching version_data_.
                temp_data.list.AddRange(version_data_.list);
                
                new_data.name = in_data.name;
                new_data.list.Clear();

                // The text is a flat comma-separated run of path, name and version triples.
                // Example: "assets/ui,tex.png,2," splits into four parts. One entry is built from
                // the first three, then i reaches 3, which is not below 4 - 1, so the trailing
                // empty part is skipped.
                string[] data_str = in_data.text.Split(',');

                for (int i = 0; i < data_str.Length - 1;)
                {
                    VersionParam asset_param = new VersionParam();
                    // CRLF row breaks that the comma split leaves inside fields are removed from
                    // each field.
                    asset_param.path = data_str[i++].Replace("\r\n", string.Empty) + "/";
                    asset_param.name = data_str[i++].Replace("\r\n", string.Empty);
                    asset_param.ver = data_str[i++].Replace("\r\n", string.Empty);
                    asset_param.is_load = false;

                    // The slash appended above guarantees that IndexOf finds one, and the first
                    // segment is cut together with its slash. Example: "assets/ui" becomes
                    // "assets/ui/" and then "ui/"; a single segment "assets" ends up empty.
                    asset_param.path = asset_param.path.Remove(0, asset_param.path.IndexOf("/") + 1);
                    // Every occurrence of the server platform string is then removed from what
                    // remains of the path.
                    asset_param.path = asset_param.path.Replace(UtilityIO.getServerPlatform(), string.Empty);

                    // Matching here is case-sensitive, unlike the lookups above. The loaded flag
                    // carries over only when the version is also equal, so an asset with a changed
                    // version is marked unloaded. The matched old entry is dropped from the copy
                    // so it cannot match again.
                    foreach (VersionParam temp_param in temp_data.list)
                    {
                        //同じだったら元のバージョンデータのロード情報を残す
                        if (temp_param.name == asset_param.name &&
                            temp_param.path == asset_param.path)
                        {
                            if (temp_param.ver == asset_param.ver) { asset_param.is_load = temp_param.is_load; }

                            temp_data.list.Remove(temp_param);

                            break;
                        }
                    }

                    new_data.list.Add(asset_param);
                }
            }
        }

        yield return null;

        {
            // Second pass: any old entry with no new entry of the same name and path is queued for
            // deletion. Each new entry is consumed by one match, so duplicate entries pair up one
            // to one.
            VersionData temp_data = new VersionData();
            {
                temp_data.name = new_data.name;
                temp_data.list.AddRange(new_data.list);

                foreach (VersionParam version_param in version_data_.list)
                {
                    bool is_be = false;

                    foreach (VersionParam temp_param in temp_data.list)
                    {
                        if (temp_param.name == version_param.name &&
                            temp_param.path == version_param.path)
                        {
                            is_be = true;

                            temp_data.list.Remove(temp_param);

                            break;
                        }
                    }

                    if (!is_be) { clear_data.list.Add(version_param); }
                }
            }
        }

        yield return null;

        // Each queued file sits at the local path plus its path and name. It is deleted only when
        // IsInsideFolder confirms the resolved path stays below the local folder; otherwise it is
        // logged and skipped.
        foreach (VersionParam clear_param in clear_data.list)
        {
            string local_path = UtilityIO.getLocalPath();
            string file_path = local_path + clear_param.path + clear_param.name;

            if (!IsInsideFolder(local_path, file_path))
            {
                Debug.Log(("VersionDataCtrl.VersionDataCoroutine Skip Delete: " + clear_param.path + " " + clear_param.name).Red());
                continue;
            }

            UtilityIO.Delete.File(file_path);
        }

        yield return null;

        {
            // The list object is refilled in place with the merged entries, after the deletions.
            version_data_.name = new_data.name;
            version_data_.list.Clear();
            version_data_.list.AddRange(new_data.list);
        }

        yield return null;

        // A load started through load reports completion here, not in loadCoroutine.
        is_end_ = true;

        yield break;
    }

    /// <summary>
    /// Resolves both paths to full form, adds a trailing separator to the base and requires the
    /// target to start with it and be strictly longer. An empty base stands for the current
    /// directory. Example: with base /data, target /data/../etc/x resolves to /etc/x and is
    /// rejected, and /data/ itself fails the length check. Any exception during resolution returns
    /// false.
    /// </summary>
    private static bool IsInsideFolder(string in_base, string in_path)
    {
        try
        {
            string root = System.IO.Path.GetFullPath(string.IsNullOrEmpty(in_base) ? "." : in_base);
            if (!root.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()) &&
                !root.EndsWith(System.IO.Path.AltDirectorySeparatorChar.ToString()))
            {
                root += System.IO.Path.DirectorySeparatorChar;
            }
            string full = System.IO.Path.GetFullPath(in_path);
            return full.StartsWith(root, StringComparison.Ordinal) && full.Length > root.Length;
        }
        catch (Exception)
        {
            return false;
        }
    }

    /// <summary>
    /// Passed as the load callback; it only starts the merge coroutine.
    /// </summary>
    void CreateVersionData(AssetsDataLoad.AssetsData in_data)
    {
        StartCoroutine(VersionDataCoroutine(in_data));
    }

    IEnumerator loadCoroutine(string in_name)
    {
        is_end_ = false;

        // A single request for the named list file, with an empty path, no platform folder and the
        // game-version flag set.
        List<AssetsDataLoad.AssetsData> data_list = new List<AssetsDataLoad.AssetsData>()
        {
            new AssetsDataLoad.AssetsData() {path = string.Empty,name = in_name,is_platform = false,callback = CreateVersionData,is_game_version = true },
        };

        foreach (AssetsDataLoad.AssetsData data in data_list)
        {
            StartCoroutine(GameSystem.instance.assets_data_load.loadText(data));
        }

        yield return null;

        // Waits until every request reports is_end; this controller's own is_end_ is raised later
        // by the merge coroutine.
        while (true)
        {
            bool is_end = true;

            foreach (AssetsDataLoad.AssetsData data in data_list)
            {
                if (!data.is_end) { is_end = false; }
            }

            if (is_end) { break; }

            yield return null;
        }

        yield return null;
    }
}
