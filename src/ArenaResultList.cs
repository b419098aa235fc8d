/*
 * Lists the same three result records as ArenaResult (current, last, highest), but as plates in a
 * scroll list instead of fixed anchors. Plates come from the "Menu" pool and are returned by Reset
 * before each rebuild.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArenaResultList : MenuPrefabBase {
	private PoolSystem pool_ = null;
	public Transform prefab_;
	public ScrollList scroll_list_;
	private List<ArenaResultPlate> plate_list_ = new List<ArenaResultPlate>();
	
	// Use this for initialization
	void Start () {
		pool_ = GameSystem.instance.pool_system;
		InitList();
	}
	
	private void InitList() {
		// Fetches the pool again so InitList still works if called without Start having run.
		pool_ = GameSystem.instance.pool_system;
		Reset();
		// The loop index picks the record: 0 current, 1 last, 2 highest.
		for (int ii = 0; ii < 3; ++ii) {
			ArenaResultSoloData data = null;
			Transform trans = null;
			ArenaSystem arena_system = GameSystem.instance.data_system.arena_system;
			switch (ii) {
			case 0:
				data = arena_system.result_data.current_record_;
				break;
			case 1:
				data = arena_system.result_data.last_record_;
				break;
			case 2:
				data = arena_system.result_data.highest_record_;
				break;
			default:
				break;
			}
			trans = pool_.Spawn("Menu", prefab_, Vector3.zero, Quaternion.identity, null);
			ArenaResultPlate plate = trans.GetComponent<ArenaResultPlate>();
			plate.SetPlate(data);
			scroll_list_.SetList(trans);
			plate_list_.Add(plate);
		}
		// Alignment runs after all three plates are added, then the scroll position is reset.
		scroll_list_.AlignmentList();
		scroll_list_.Reset();
	}
	
	public void Reset() {
		foreach(ArenaResultPlate value in plate_list_) {
			pool_.Despawn("Menu", value.transform, 0f);
		}
		plate_list_.Clear();
	}
	
	public void PushEnemy(ArenaResultPlate prate, int number) {
		
	}
	
	public void PushDetail(ArenaResultPlate prate, int number) {
		
	}
}
