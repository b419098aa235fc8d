/*
 * Builds a scrolling list with one ArenaRecordPlate per entry in ArenaSystem.record_list and
 * forwards plate taps to the scene's ArenaRecord by list index. Plates come from the "Menu" pool
 * and are returned to it by Reset.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArenaRecordList : MenuPrefabBase {
	private PoolSystem pool_ = null;
	public Transform prefab_;
	public ScrollList scroll_list_;
	private List<ArenaRecordPlate> plate_list_ = new List<ArenaRecordPlate>();
	private ArenaRecord record_ = null;
	private ArenaSystem arena_system_ = null;
	
	// Use this for initialization
	void Start () {
		GameObject record = GameObject.Find("ArenaRecord");
		record_ = record.GetComponent<ArenaRecord>();
		arena_system_ = GameSystem.instance.data_system.arena_system;
		pool_ = GameSystem.instance.pool_system;
		InitList();
	}
	
	/// <summary>
	/// number is the plate's position in record_list, and ArenaRecord uses it to index that list
	/// again, so the order must match.
	/// </summary>
	private void InitList() {
		int number = 0;
		// Returns any plates from an earlier build before rebuilding; on the first call the list
		// is empty.
		Reset();
		foreach (ArenaRecordData value in arena_system_.record_list) {
			Transform tr_ = null;
			PoolSystem pool = null;
			pool = GameSystem.instance.pool_system;
			tr_ = pool.Spawn("Menu", prefab_, Vector3.zero, Quaternion.identity, null);
			ArenaRecordPlate plate = tr_.GetComponent<ArenaRecordPlate>();
			plate.SetPlate(number, value, PushEnemy, PushDetail);
			scroll_list_.SetList(tr_);
			plate_list_.Add(plate);
			number++;
		}
		// Alignment runs once after all plates are added, then the scroll position is reset.
		scroll_list_.AlignmentList();
		scroll_list_.Reset();
	}
	
	/// <summary>
	/// Only despawns plates this list tracked, using the pool_ reference cached in Start.
	/// </summary>
	public void Reset() {
		foreach(ArenaRecordPlate value in plate_list_) {
			pool_.Despawn("Menu", value.transform, 0f);
		}
		plate_list_.Clear();
	}
	
	public void PushEnemy(ArenaRecordPlate prate, int number) {
		record_.PushEnemy(number);
	}
	
	public void PushDetail(ArenaRecordPlate prate, int number) {
		record_.PushDetail(number);
	}
}
