/*
 * Base class for writing assets into a folder, with the per-asset work supplied by DeployProcess.
 * Deploy first splits the assets by whether a file named after each one exists in the folder.
 * Present assets get the per-asset callback at once. Missing ones are all started at the same time
 * as unstoppable coroutines. on_all_deployed runs after the last one finishes, or immediately when
 * nothing was missing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public abstract class AssetDeployerBase<T_ASSET> where T_ASSET : UnityEngine.Object
{
    //---------------------------------------------------------------
    //		Protected(for derived class)
    //---------------------------------------------------------------
    protected ThreadFileCtrl thread_file_ctrl
    {
        get { return GameSystem.instance.thread_file_ctrl; }
    }

    private CoroutineManager coroutine_manager
    {
        get { return GameSystem.instance.coroutine_manager; }
    }

    // 継承先で汎用性を持たせるように記述
    protected abstract IEnumerator DeployProcess(T_ASSET asset, string folder_path);



    //---------------------------------------------------------------
    //		Externals(Interface)
    //---------------------------------------------------------------
    // リストを受取りバラす
    public virtual void Deploy(List<UnityEngine.Object> assets_list, string folder_path, System.Action<List<T_ASSET>> on_all_deployed, Action<T_ASSET> on_each_asset_deployed)
    {
        // Cast fails with InvalidCastException when an element is not a T_ASSET.
        Deploy(assets_list.Cast<T_ASSET>().ToList(), folder_path, on_all_deployed, on_each_asset_deployed);
    }

    // 各アセットを個別に展開
    public void Deploy(List<T_ASSET> assets_list, string folder_path, System.Action<List<T_ASSET>> on_all_deployed = null, Action<T_ASSET> on_each_asset_deployed = null)
    {
        // そもそも展開されているかどうか確認する
        Dictionary<bool, List<T_ASSET>> separated_dictionary = GroupByExist(assets_list, folder_path);

        // 展開されているものは直ちにコールバックしてしまう

        if (on_each_asset_deployed != null)
        {
            // Already existing assets are reported synchronously, before any missing asset starts
            // deploying.
            separated_dictionary[true].ForEach(on_each_asset_deployed);
        }

        // すべて展開されていたらそのままコールバックして終了
        if (separated_dictionary[false].Count == 0)
        {
            // When everything exists, the callback gets the "true" group, which holds every input
            // asset in input order. An empty input also ends here, with an empty list.
            if (on_all_deployed != null) on_all_deployed(separated_dictionary[true]);
            return;
        }

        // 展開されていないものを実際に展開
        coroutine_manager.UnstoppableRun(DeployAssets(separated_dictionary[false], folder_path, assets_list, on_all_deployed, on_each_asset_deployed));
    }

    public Dictionary<bool, List<T_ASSET>> GroupByExist(List<T_ASSET> assets_list, string folder_path)
    {
        Dictionary<bool, List<T_ASSET>> separated_dictionary = new Dictionary<bool, List<T_ASSET>>();

        separated_dictionary.Add(true, new List<T_ASSET>());
        separated_dictionary.Add(false, new List<T_ASSET>());

        // If the folder is missing, every asset counts as not deployed. The "false" entry is then
        // the caller's own list object.
        if (!UtilityIO.Directory.IsExists(folder_path))
        {
            separated_dictionary[true] = new List<T_ASSET>();
            separated_dictionary[false] = assets_list;

            return separated_dictionary;
        }

        // GroupBy gives at most one group per key, and each group replaces the preset empty list.
        // For example, if a.png exists and b.png does not, the result is true: [a], false: [b].
        foreach (var match in assets_list.GroupBy(asset => UtilityIO.File.IsExists(folder_path + "/" + asset.name)))
        {
            separated_dictionary[match.Key] = match.ToList();
        }

        return separated_dictionary;
    }

    private IEnumerator DeployAssets(List<T_ASSET> assets_to_deploy, string folder_path, List<T_ASSET> all_assets_for_callback, System.Action<List<T_ASSET>> on_all_deployed, Action<T_ASSET> on_each_asset_deployed)
    {
        // Each DeployAsset starts before any is awaited, so the writes run concurrently. Yielding
        // the coroutines in turn ends when the last one is done.
        List<YieldInstruction> all_coroutines = new List<YieldInstruction>();
        foreach (var asset in assets_to_deploy)
        {
            all_coroutines.Add(coroutine_manager.UnstoppableRun(DeployAsset(asset, folder_path, on_each_asset_deployed)));
        }

        foreach (var instruction in all_coroutines)
        {
            yield return instruction;
        }

        // The callback gets the full original list, including the assets that already existed.
        if (on_all_deployed != null) on_all_deployed(all_assets_for_callback);
    }

    private IEnumerator DeployAsset(T_ASSET asset_to_deploy, string folder_path, System.Action<T_ASSET> on_each_asset_deployed)
    {
        // The per-asset callback fires only after that asset's own DeployProcess has completed.
        yield return coroutine_manager.UnstoppableRun(DeployProcess(asset_to_deploy, folder_path));

        if (on_each_asset_deployed != null) on_each_asset_deployed(asset_to_deploy);
    }
}
