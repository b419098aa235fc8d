/*
 * Loads the battle map model for the current floor, keeps one pooled instance of it, and places it
 * at a random stored location each time it is switched on. BattleBackGroundLoad runs
 * LoadCoroutine, which fills background_param and, through the CreateBackGround callback,
 * back_ground_prefab_. It then spawns the instance hidden and sets is_end. The back_ground_active
 * getter and SetBackGroundActive need that instance to exist. Destroy returns the instance to the
 * pool and clears the cached prefab, so the next load starts over.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattleBackGroundControl : MonoBehaviour {

    [SerializeField] private GameSystem game_system_;

    private GameObject back_ground_prefab_ = null;
    private Transform back_ground_ = null;

    private bool is_end_ = false;

    public BattleBackGroundParam background_param;
    /// <summary>
    /// Index of the last location used, so the next activation picks a different one; -1 means none
    /// yet.
    /// </summary>
    private int pre_angle_index = -1;

    public bool is_end
    {
        get { return is_end_; }
    }

    public void SetBackGroundActive(bool active)
    {
        back_ground_.gameObject.SetActive(active);
    }

    public bool back_ground_active
    {
        get { return back_ground_.gameObject.activeSelf; }
        set 
        {
            if (back_ground_ != null)
            {
                if(value)
                {
                    Vector3 rotate = Vector3.zero;
                    Vector3 position = Vector3.zero;
                    // With no stored locations, the background sits at the origin with no
                    // rotation.
                    if(background_param.random_location.Length > 0)
                    {
                        List<int> choice_list = new List<int>();
                        for(int i = 0; i < background_param.random_location.Length; i++)
                        {
                            choice_list.Add(i);
                        }
                        // Removing the previous index forces a change: with three locations and a
                        // previous index of 1, the draw is between 0 and 2. With one location
                        // already used, the list empties and position and rotation stay zero.
                        choice_list.Remove(pre_angle_index);
                        if(choice_list.Count > 0)
                        {
                            // The integer overload of Random.Range excludes its upper bound, so
                            // rand_id is always a valid index.
                            int rand_id = Random.Range(0,choice_list.Count);
                            int location_id = choice_list[rand_id];
                            rotate.y = background_param.random_location[location_id].angle;
                            position = background_param.random_location[location_id].position;
                            pre_angle_index = location_id;
                        }
                        
                    }
                    back_ground_.position = position;
                    back_ground_.localEulerAngles = rotate;
                }
                back_ground_.gameObject.SetActive(value); 
            }
        }
    }

    public void BattleBackGroundLoad()
    {
        StartCoroutine(LoadCoroutine());
    }

    IEnumerator LoadCoroutine()
    {
        is_end_ = false;

        // An already cached prefab skips the whole load and only reports completion.
        if (back_ground_prefab_ == null)
        {
            GameSystem.instance.common_resources.ShadarLoad();
            // Waits frame by frame for the shared shaders before loading the map.
            while (!GameSystem.instance.common_resources.shadar_loaded)
            {
                yield return null;
            }

            background_param = game_system_.data_system.resources_data_system.GetBattleBackGroundParam(game_system_.data_system.battle_data_system.battle_floor_id);

            var data = new AssetsDataLoad.AssetsData
            {
                path = "AssetBundle/BackGround/Battle/Model/",
                name = background_param.battle_map_asset_pass,
                is_platform = true,
                callback = CreateBackGround,
            };
            StartCoroutine(game_system_.assets_data_load.loadAsset(data));

            yield return null;

            // Polls once per frame until the asset loader marks the request finished.
            while (true)
            {
                var is_end = true;
                if (!data.is_end)
                {
                    is_end = false;
                }
                if (is_end)
                {
                    break;
                }
                yield return null;
            }

            // Spawns only once, under the BackGround pool tag that BattleMain creates at startup,
            // and stays hidden until back_ground_active turns it on.
            if (back_ground_ == null)
            {
                back_ground_ = game_system_.pool_system.Spawn("BackGround",
                    back_ground_prefab_.transform, Vector3.zero, Quaternion.identity, null);
                back_ground_.transform.localScale = Vector3.one;

                Utility.FindSetShader(back_ground_);

                back_ground_.gameObject.SetActive(false);
            }
        }

        is_end_ = true;
    }

    void CreateBackGround(AssetsDataLoad.AssetsData in_data)
    {
        foreach (var asset in in_data.assets_list)
        {
            if (asset is GameObject)
            {
                var go = asset as GameObject;
                // The first GameObject whose name matches the floor's map name becomes the prefab.
                if (go.name == background_param.battle_map_name)
                {
                    back_ground_prefab_ = go;
                    break;
                }
            }
        }
    }

    public void Destroy()
    {
        pre_angle_index = -1;
        is_end_ = false;
        back_ground_prefab_ = null;

        if (back_ground_ != null)
        {
            game_system_.pool_system.Despawn("BackGround", back_ground_.transform, 0f);
            back_ground_ = null;
        }
    }

    void Start()
    {
        // Replaces any inspector-assigned reference with the global instance.
        game_system_ = GameSystem.instance;
    }
}
