/*
 * Builds a scrollable list of arena reward plates when the object starts, with one plate per entry
 * of the arena system's reward list. Each plate is spawned from the "Menu" pool and given its
 * zero-based position and this class's two press handlers. plate_list_ records the spawned plates
 * so Reset can return them to the pool before a rebuild.
 */
using System.Collections.Generic;
using UnityEngine;

public class ArenaRewardList : MenuPrefabBase
{
    private PoolSystem				 pool_;
    public Transform						 prefab_;
    public ScrollList						 scroll_list_;
    private ArenaSystem				 arena_system_;
    private List<ArenaRewardPlate> plate_list_ = new List<ArenaRewardPlate>();

    // Use this for initialization
    void Start()
    {
        arena_system_ = GameSystem.instance.data_system.arena_system;
        pool_ = GameSystem.instance.pool_system;

        InitList();
    }

    /// <summary>
    /// リストの初期化
    /// </summary>
    void InitList()
    {
        int 				index = 0;

        // Plates from any earlier build are despawned first, so a rebuild does not leave stale
        // rows.
        Reset();

        foreach(ArenaRewardData data in arena_system_.reward_list)
        {
            Transform temp_tr = null;

            PoolSystem pool = null;
            pool = GameSystem.instance.pool_system;
            temp_tr = pool.Spawn("Menu", prefab_, Vector3.zero, Quaternion.identity, null);

            ArenaRewardPlate		plate = temp_tr.GetComponent<ArenaRewardPlate>();
            plate.SetPlate(index, data, PushEnemy, PushDetail);
            scroll_list_.SetList(temp_tr);
            plate_list_.Add(plate);

            index++;
        }

        // The list is aligned once, after every plate has been added, and then the scroll list's
        // own Reset is called.
        scroll_list_.AlignmentList();
        scroll_list_.Reset();
    }
    
	/// <summary>
	/// リストのリセット
	/// </summary>
    public void Reset()
    {
        foreach(ArenaRewardPlate plate in plate_list_)
        {
            pool_.Despawn("Menu", plate.transform, 0.0f);
        }
        plate_list_.Clear();
    }

    public void PushEnemy(ArenaRewardPlate prate, int number)
    {

    }

    public void PushDetail(ArenaRewardPlate prate, int number)
    {

    }
}
