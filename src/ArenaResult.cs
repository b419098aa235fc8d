/*
 * Shows the arena result screen with three plates for the current, last and highest records taken
 * from ArenaSystem.result_data. Each plate is spawned from the "Menu" pool and placed at one of
 * three anchor transforms. OnSpawned sets the title and pushes a back-key handler, which
 * OnDespawned pops again.
 */
using UnityEngine;

public class ArenaResult : MonoBehaviour {
	private ArenaMain main_ = null;
	private ArenaSystem arena_system_ = null;
	
	[SerializeField] private MenuPrefabBase menu_base_;
	[SerializeField] private Transform result_plate_;
	[SerializeField] private Transform now_score_data_;
	[SerializeField] private Transform before_score_data_;
	[SerializeField] private Transform best_score_data_;
	
	private GameSystem system_;
	
	/// <summary>
	/// Awake fills system_ and arena_system_, which CreateResultPlate uses during Start; Unity runs
	/// Awake first.
	/// </summary>
	private void Awake() {
		GameObject arena_main = GameObject.Find("ArenaMain");
		main_ = arena_main.GetComponent< ArenaMain >();
		system_ = GameSystem.instance;
		arena_system_ = GameSystem.instance.data_system.arena_system;
	}
	
	// Use this for initialization
	void Start () {
		CreateResultPlate(now_score_data_, 0);
		CreateResultPlate(before_score_data_, 1);
		CreateResultPlate(best_score_data_, 2);
	}
	
	private void OnSpawned() {
		main_.SetNameBoard("arena_title_record");
		GameSystem.instance.button_system.back_key.enabled = true;
		GameSystem.instance.button_system.back_key.Push(PushBackKey);
	}
	
	void OnDespawned() {
		GameSystem.instance.button_system.back_key.Pop();
	}
	
	/// <summary>
	/// in_index 0, 1 and 2 select the current, last and highest record; any other index leaves data
	/// null and passes it to SetPlate.
	/// </summary>
	private void CreateResultPlate(Transform in_tf, int in_index) {
		Transform tr_ = null;
		ArenaResultSoloData data = null; 
		tr_ = system_.pool_system.Spawn("Menu", result_plate_, Vector3.zero, Quaternion.identity, null);
		// The plate is spawned without a parent, then moved under the anchor, and its local
		// position and scale are reset so it sits at the anchor's origin.
		tr_.parent = in_tf;
		tr_.localPosition = Vector3.zero;
		tr_.localScale    = Vector3.one;
		switch (in_index) {
		case 0:
			data = arena_system_.result_data.current_record_;
			break;
		case 1:
			data = arena_system_.result_data.last_record_;
			break;
		case 2:
			data = arena_system_.result_data.highest_record_;
			break;
		default:
			break;
		}
		ArenaResultPlate result = tr_.GetComponent<ArenaResultPlate>();
		result.SetPlate(data);
	}
	
	/// <summary>
	/// Back presses are ignored unless the button system state is All or Normal.
	/// </summary>
	private void PushBackKey() {
		ArenaSystem arena_system = GameSystem.instance.data_system.arena_system;
		if (GameSystem.instance.button_system.state == ButtonState.All || GameSystem.instance.button_system.state == ButtonState.Normal) {
			arena_system.arena_sound_manager.PlaySECancel();
			menu_base_.NextState("BackButton");
		}
	}
}
