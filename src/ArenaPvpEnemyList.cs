/*
 * Builds the scrollable list of PvP opponent plates from the arena system's enemy list. Each
 * plate's fight and detail presses are forwarded to the ArenaPvp screen with the plate's index.
 * Start finds the ArenaPvp object by name, caches the pool and builds the list. Reload and Reset
 * despawn the existing plates back to the Menu pool before anything is rebuilt.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuArenaPvpData {
	public int id_;
	public int monty_tipe_;
	public string banner_name_ = string.Empty;
}

public class ArenaPvpEnemyList : MenuPrefabBase {
    private PoolSystem pool_;
    public Transform prefab_;
    public ScrollList scroll_list_;
    private ArenaPvp pvp_;
    private ArenaSystem arena_system_;
    private List<ArenaPvpEnemyPlate> plate_list_ = new List<ArenaPvpEnemyPlate>();
    #region Unity.
    private void Start() {

        var library = UnityEngine.GameObject.Find("ArenaPvp");
        this.pvp_ = library.GetComponent<ArenaPvp>();
        this.arena_system_ = GameSystem.instance.data_system.arena_system;
        // The pool must be cached before InitList, because InitList calls Reset, which despawns
        // through pool_.
        pool_ = GameSystem.instance.pool_system;
        InitList(InitType.INIT_GET);
    }
    private enum InitType {
        INIT_GET = 0,
        INIT_SET = 1,
    };

    private void InitList(InitType init_type) {
        // Plate numbers follow the order of enemy_list, so the number passed back by a plate
        // indexes straight into that list in ArenaPvp.
        int number = 0;
        int empty_flag = 0 ;

        Reset();

        foreach (ArenaEnemyData data in arena_system_.enemy_list) {
            Transform tr = null;
            PoolSystem ps = null;
            ps = GameSystem.instance.pool_system;
            tr = ps.Spawn("Menu", this.prefab_, Vector3.zero, Quaternion.identity, null);
            ArenaPvpEnemyPlate plate = tr.GetComponent<ArenaPvpEnemyPlate>();
            plate.SetPlate(number, data, this.PushEnemy, this.PushDetail);
			scroll_list_.SetList( tr );
            this.plate_list_.Add(plate);
            if (!data.win_) {
                empty_flag++;
            }
            number++;
        }
        // The list is aligned once, after every plate has been added.
        this.scroll_list_.AlignmentList();
        this.scroll_list_.Reset();

    }
    /*
        再構築
    */
    public void Reload()
    {
        // Plates are despawned before the scroll position is reset and the list is rebuilt from
        // the current enemy list.
        Reset();
        this.scroll_list_.Reset();
        this.scroll_list_.ScrollReset();
        InitList(InitType.INIT_SET);
    }

    public void Reset()
    {
        foreach(ArenaPvpEnemyPlate data in plate_list_)
        {
            pool_.Despawn("Menu", data.transform, 0);
        }
        // Cleared after despawning so the next build starts from an empty plate list.
        plate_list_.Clear();
    }

    #endregion Unity.
	public void PushEnemy(ArenaPvpEnemyPlate plate, int number) {
		pvp_.PushEnemy (number);
	}

	public void PushDetail(ArenaPvpEnemyPlate plate, int number) {
		pvp_.PushDetail (number);
	}

}
