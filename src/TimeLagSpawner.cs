/*
 * Spawns groups of prefabs from the shared pool one group after another under this object, waiting
 * each group's delay first, and despawns them all on Stop. Play starts SpawnFlow through the
 * game-wide coroutine manager. SpawnFlow walks the spawn list in order, places each instance
 * relative to this transform, records it, and plays an optional sound effect. Stop cancels a
 * running flow, returns every recorded instance to the pool under the same tag, and clears the
 * playing flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TimeLagSpawner : MonoBehaviour {

	[SerializeField]
	protected bool auto_play_on_spawned_;

	[SerializeField]
	protected List<SpawnInfo> spawn_info_list_;
	protected ManagedCoroutine spawn_coroutine_;

	public string spawn_tag_ = "Menu";

	protected List<Transform> spawned_prefabs_ = new List<Transform>();

	[System.Serializable]
	public class SpawnInfo {
		[Header("直前のSpawn完了からの待ち時間")]
		public float delay_;
		public List<Transform> prefabs_;
		public Vector3 offset_;
		public Vector3 rotation_;
		public Vector3 scale_ = Vector3.one;
		public string se_name_;
	}

	public bool isPlaying {
		get;
		private set;
	}

	public virtual void Play() {
		if(isPlaying) {
			return;
		}
		// isPlaying stays true after SpawnFlow finishes; only Stop resets it, so a second Play
		// does nothing until Stop is called.
		isPlaying = true;

		spawn_coroutine_ = this.coroutine_manager.Run(this.SpawnFlow());
	}

	protected IEnumerator SpawnFlow() {
		for(int i=0;i < spawn_info_list_.Count;i++) {
			SpawnInfo current_info = spawn_info_list_[i];

			if(current_info.delay_ > 0.0f) {
				yield return new WaitForSeconds(current_info.delay_);
			}

			foreach(Transform prefab in current_info.prefabs_) {
				Transform spawned = this.pool_system.Spawn(this.spawn_tag_, prefab.transform, Vector3.zero, Quaternion.identity, this.transform);
				spawned.localPosition = current_info.offset_;
				spawned.localRotation = Quaternion.Euler(current_info.rotation_);
				spawned.localScale = current_info.scale_;
				spawned_prefabs_.Add(spawned);

				// 非アクティブから戻した直後はUpdateが走っていないので明示的に呼ぶ必要あり
				Animator animator = spawned.GetComponent<Animator>();
				if(animator != null) {
					animator.Update(0.0f);
				}
			}

			if(!string.IsNullOrEmpty(current_info.se_name_)) {
				GameSystem.instance.sound_ctrl.PlaySE(current_info.se_name_, false);
			}
		}

		// Clearing the handle marks the flow as finished, so Stop skips stopping the coroutine and
		// only despawns.
		spawn_coroutine_ = null;
	}

	public virtual void Stop() {
		if(!isPlaying) {
			return;
		}

		if(spawn_coroutine_ != null) {
			this.coroutine_manager.Stop(spawn_coroutine_);
			spawn_coroutine_ = null;
		}

		// Despawns with the same tag used to spawn, so changing spawn_tag_ between Play and Stop
		// would use a different tag.
		spawned_prefabs_.ForEach((Transform instance) => { this.pool_system.Despawn(this.spawn_tag_, instance, 0.0f); });
		spawned_prefabs_.Clear();

		isPlaying = false;
	}

	protected PoolSystem pool_system {
		get {
			return GameSystem.instance.pool_system;
		}
	}

	protected CoroutineManager coroutine_manager {
		get {
			return GameSystem.instance.coroutine_manager;
		}
	}
}
