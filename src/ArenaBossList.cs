/*
 * Fills the boss scroll list when started. It finds ArenaBoss and clears earlier plates back to
 * the pool. It then spawns one plate per entry of the arena boss list with that entry's index,
 * registers each with the scroll list, aligns the list and scrolls back to the start. A plate
 * press is forwarded to ArenaBoss.PushBoss with that index.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArenaBossList : MenuPrefabBase
{
    //---------------------------------------------
    // Private member.
    //---------------------------------------------
    PoolSystem                  pool_;
    ArenaBoss                   boss_;
    ArenaSystem                 arena_system_;
    List< ArenaBossPlate >      plate_list_     = new List< ArenaBossPlate >();

    //---------------------------------------------
    // Public member.
    //---------------------------------------------
    public Transform            prefab_;
    public ScrollList           scroll_list_;

    //---------------------------------------------
    // Private method.
    //---------------------------------------------
    void Start()
    {
        GameObject arena_main       = GameObject.Find( "ArenaBoss" );
        boss_                       = arena_main.GetComponent< ArenaBoss >();
        arena_system_                   = GameSystem.instance.data_system.arena_system;

        // pool_ must be set before InitList, because Reset despawns through it.
        pool_                       = GameSystem.instance.pool_system;
        InitList();
    }

    // 敵を生成して、スクロールリストに登録.
    private void InitList()
    {
        int count = 0;
        Reset();

        foreach( ArenaBossData data in arena_system_.boss_list )
        {
            Transform parent            = null;
            PoolSystem pool             =null;
            pool                        = GameSystem.instance.pool_system;
            Transform boss_plate        = pool.Spawn( "Menu", prefab_, Vector3.zero, Quaternion.identity, parent );
            ArenaBossPlate plate        = boss_plate.GetComponent< ArenaBossPlate >();
            // count follows boss_list order, so the index a plate reports back selects the same
            // boss in ArenaBoss.PushBoss.
            plate.SetPlate( count, data, PushBoss, PushDetail );

            scroll_list_.SetList( boss_plate );

            plate_list_.Add( plate );
            count++;
        }

        // リストを調整して生成完了.
        scroll_list_.AlignmentList();

        // 表示リストを最初に戻す.
        scroll_list_.Reset();
    }

    // 敵情報を初期化.
    public void Reset()
    {
        foreach( ArenaBossPlate obj in plate_list_ )     // プールに戻す.
        {
            // Returns each plate to the Menu pool before the list is cleared, so repeated InitList
            // calls do not keep old plates.
            pool_.Despawn( "Menu", obj.transform, 0f );
        }
        plate_list_.Clear();
    }

    // ボスをプッシュ.
    public void PushBoss( ArenaBossPlate plate, int number )
    {
        boss_.PushBoss( number );
    }

    // ボスのディテールをプッシュ.
    public void PushDetail( ArenaBossPlate plate, int number )
    {
    }
}
