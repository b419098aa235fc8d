// Stand-in for Pool Manager (PathologicalGames.SpawnPool): spawns instances of prefabs, keeping despawned ones inactive for reuse;
// a spawned instance and its children are told OnSpawned, a despawned one OnDespawned.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	public class SpawnPool : MonoBehaviour
	{
		internal string pool_name_ = "";
		readonly Dictionary<string, PrefabPool> prefab_pools_ = new Dictionary<string, PrefabPool>();
		readonly Dictionary<string, Transform> prefabs_ = new Dictionary<string, Transform>();

		// By prefab name.
		public Dictionary<string, PrefabPool> prefabPools { get { return prefab_pools_; } }
		/// <summary>
		/// Pool Manager's own SpawnPool hands out its prefabs as a PrefabsDict; here the inner
		/// dictionary itself is handed out, so adding or removing entries through it changes the
		/// table that Spawn by name reads.
		/// </summary>
		public Dictionary<string, Transform> prefabs { get { return prefabs_; } }

		public void CreatePrefabPool(PrefabPool prefab_pool)
		{
			string key = prefab_pool.prefab.name;
			if (prefab_pools_.ContainsKey(key))
			{
				Debug.LogWarning("SpawnPool " + pool_name_ + ": a prefab pool for " + key + " exists already");
				return;
			}
			prefab_pools_.Add(key, prefab_pool);
			prefabs_.Add(key, prefab_pool.prefab);
		}

		public Transform Spawn(Transform prefab)
		{
			return Spawn(prefab, prefab.position, prefab.rotation, null);
		}

		public Transform Spawn(string prefab_name, Vector3 pos, Quaternion rot, Transform parent)
		{
			return Spawn(prefabs_[prefab_name], pos, rot, parent);
		}

		// An unknown prefab gets its own prefab pool first.
		public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot, Transform parent)
		{
			PrefabPool prefab_pool;
			if (!prefab_pools_.TryGetValue(prefab.name, out prefab_pool))
			{
				prefab_pool = new PrefabPool(prefab);
				CreatePrefabPool(prefab_pool);
			}
			// Instances destroyed along with another object while despawned are passed over.
			Transform inst = null;
			while (inst == null && prefab_pool.despawned_.Count > 0)
			{
				inst = prefab_pool.despawned_[prefab_pool.despawned_.Count - 1];
				prefab_pool.despawned_.RemoveAt(prefab_pool.despawned_.Count - 1);
			}
			if (inst == null)
			{
				inst = Instantiate(prefab, pos, rot);
			}
			inst.parent = parent != null ? parent : transform;
			inst.position = pos;
			inst.rotation = rot;
			prefab_pool.spawned_.Add(inst);
			inst.gameObject.SetActive(true);
			Broadcast(inst, "OnSpawned");
			return inst;
		}

		public void Despawn(Transform instance)
		{
			foreach (var prefab_pool in prefab_pools_.Values)
			{
				if (prefab_pool.spawned_.Remove(instance))
				{
					Broadcast(instance, "OnDespawned");
					instance.gameObject.SetActive(false);
					instance.parent = transform;
					prefab_pool.despawned_.Add(instance);
					return;
				}
			}
			Debug.LogWarning("SpawnPool " + pool_name_ + ": " + instance.name + " was not spawned by this pool");
		}

		static void Broadcast(Transform t, string method)
		{
			t.gameObject.SendMessage(method, SendMessageOptions.DontRequireReceiver);
			for (int i = 0; i < t.childCount; ++i) Broadcast(t.GetChild(i), method);
		}

		public void Despawn(Transform instance, float seconds)
		{
			StartCoroutine(DespawnAfter(instance, seconds));
		}

		IEnumerator DespawnAfter(Transform instance, float seconds)
		{
			yield return new WaitForSeconds(seconds);
			Despawn(instance);
		}

		public void DespawnAll()
		{
			foreach (var prefab_pool in prefab_pools_.Values)
			{
				prefab_pool.spawned_.RemoveAll(instance => instance == null);
				foreach (var instance in prefab_pool.spawned_.ToArray())
				{
					Despawn(instance);
				}
			}
		}

		void OnDestroy()
		{
			SpawnPool listed;
			if (PoolManager.Pools.TryGetValue(pool_name_, out listed) && listed == this)
			{
				PoolManager.Pools.Remove(pool_name_);
			}
		}
	}
}
