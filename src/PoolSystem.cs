/*
 * Groups PathologicalGames spawn pools under string tags, with one SpawnPool per tag parented
 * under this object. It also records every spawned instance per tag so the record can be dropped
 * when the instance is despawned. A tag must exist, made by CreateTag or GetPoolPrefab, before
 * Spawn or Despawn. Otherwise they find no TagData and do nothing, and Spawn returns null. Spawn
 * registers a PrefabPool the first time a prefab name is seen under a tag and reuses it after
 * that. The DespawnAll variants empty each chosen pool, destroy its GameObject and drop its tag,
 * so that tag must be created again before reuse.
 */
using PathologicalGames;
using System;
using System.Collections.Generic;
using UnityEngine;

public class PoolSystem : MonoBehaviour
{
	/// <summary>
	/// Record of one spawned instance: the spawned transform, its name, and the PrefabPool created
	/// for it (null unless this spawn was the one that registered the prefab).
	/// </summary>
	[Serializable]
	public class PoolData
	{
		public PrefabPool prefab_;

		public Transform body_;

		public string name_ = string.Empty;
	}

	/// <summary>
	/// Everything kept for one tag: its SpawnPool, the spawn records, and the PrefabPools this
	/// class registered in that pool.
	/// </summary>
	[Serializable]
	public class TagData
	{
		public SpawnPool spawn_pool_;

		public string tag_name_ = string.Empty;

		public List<PoolData> pool_list_ = new List<PoolData>();

		public List<PrefabPool> prefab_list_ = new List<PrefabPool>();
	}

	[SerializeField]
	private List<TagData> tag_data_lsit_ = new List<TagData>();

	/// <summary>
	/// Creates the tag's pool as a side effect when it is missing, then returns the prefab
	/// registered under obj_name, or null when none is.
	/// </summary>
	public Transform GetPoolPrefab(string in_tag_name, string obj_name)
	{
		TagData tagData = CreateTag(in_tag_name);
		if (tagData.spawn_pool_.prefabPools.ContainsKey(obj_name))
		{
			return tagData.spawn_pool_.prefabPools[obj_name].prefab;
		}
		return null;
	}

	/// <summary>
	/// Returns the existing TagData when the name is already known, so repeated calls don't create
	/// duplicate pools. The new pool is parented under this object, so destroying this object also
	/// destroys the pools.
	/// </summary>
	public TagData CreateTag(string in_tag_name)
	{
		TagData tagData = GetTagData(in_tag_name);
		if (tagData == null)
		{
			tagData = new TagData();
			tagData.spawn_pool_ = PoolManager.Pools.Create(in_tag_name);
			tagData.tag_name_ = in_tag_name;
			tagData.spawn_pool_.transform.parent = base.transform;
			tag_data_lsit_.Add(tagData);
		}
		return tagData;
	}

	public T Spawn<T>(string in_tag_name, T in_body, Transform in_parent) where T : MonoBehaviour
	{
		// Spawns a copy of the component's GameObject through the overload below and returns the
		// component of the same type from that copy.
		Transform transform = Spawn(in_tag_name, in_body.transform, in_parent);
		return transform.GetComponent<T>();
	}

	public Transform Spawn(string in_tag_name, Transform in_body, Transform in_parent = null)
	{
		// Spawns at the world origin and then resets local position and scale. The result is that
		// the instance sits at its parent's origin with unit scale, even if a reused pooled copy
		// carried other values.
		Transform transform = Spawn(in_tag_name, in_body.transform, Vector3.zero, Quaternion.identity, in_parent);
		transform.localPosition = Vector3.zero;
		transform.localScale = Vector3.one;
		return transform;
	}

	public Transform Spawn(string in_tag_name, Transform in_body, Vector3 in_position, Quaternion in_quaternion, Transform in_parent = null)
	{
		Transform result = null;
		TagData tagData = GetTagData(in_tag_name);
		if (tagData != null)
		{
			PrefabPool prefabPool = null;
			// Pools are keyed by the prefab's name, so a later prefab whose name is already
			// registered spawns the registered prefab instead.
			if (!tagData.spawn_pool_.prefabs.ContainsKey(in_body.name))
			{
				prefabPool = new PrefabPool(in_body);
				// Registration must happen before Spawn by name, because the pool only knows names
				// it holds a PrefabPool for.
				tagData.spawn_pool_.CreatePrefabPool(prefabPool);
				tagData.prefab_list_.Add(prefabPool);
				result = tagData.spawn_pool_.Spawn(in_body.name, in_position, in_quaternion, in_parent);
			}
			else
			{
				Transform prefab = tagData.spawn_pool_.prefabs[in_body.name];
				result = tagData.spawn_pool_.Spawn(prefab, in_position, in_quaternion, in_parent);
			}
			// Runs only when the tag exists. It records every spawn, so pool_list_ grows by one
			// per Spawn until the matching Despawn.
			AddTagPoolList(tagData, prefabPool, result);
		}
		return result;
	}

	public void Despawn(string in_tag_name, Transform in_body, float in_time = 0f)
	{
		TagData tagData = GetTagData(in_tag_name);
		if (tagData != null)
		{
			// Drops the record first, then hands the instance back to the pool with in_time passed
			// as the despawn delay.
			ClearTagPoolList(tagData, in_body);
			tagData.spawn_pool_.Despawn(in_body, in_time);
		}
	}

	public void DespawnAll(string in_tag_name)
	{
		TagData tagData = GetTagData(in_tag_name);
		if (tagData != null)
		{
			tagData.spawn_pool_.DespawnAll();
			// Removing the tag means later Spawn or Despawn calls with this name are ignored until
			// the tag is created again.
			tag_data_lsit_.Remove(tagData);
			UnityEngine.Object.Destroy(tagData.spawn_pool_.gameObject);
		}
	}

	public void DespawnAll()
	{
		foreach (TagData item in tag_data_lsit_)
		{
			item.spawn_pool_.DespawnAll();
			UnityEngine.Object.Destroy(item.spawn_pool_.gameObject);
			item.spawn_pool_ = null;
		}
		tag_data_lsit_.Clear();
	}

   public void DespawnAllWithoutPopup()
   {
       // Walks from the end so that removing entry i never shifts entries that are still to be
       // visited.
       for ( int i = tag_data_lsit_.Count - 1; 0 <= i; --i )
       {
           // Ommit Popup data to prevent events duplication
           if ( tag_data_lsit_[i].tag_name_.Equals( "Popup" ) )
               continue ;

           tag_data_lsit_[i].spawn_pool_.DespawnAll();
           UnityEngine.Object.Destroy( tag_data_lsit_[i].spawn_pool_.gameObject );
           tag_data_lsit_.Remove( tag_data_lsit_[i] );
       }
   }

	/// <summary>
	/// pool_list_ keeps one entry per spawn, so the same prefab spawned twice gives two entries
	/// with different body_ values.
	/// </summary>
	private void AddTagPoolList(TagData in_tag_data, PrefabPool in_prefab, Transform in_body)
	{
		PoolData poolData = new PoolData();
		poolData.prefab_ = in_prefab;
		poolData.body_ = in_body;
		poolData.name_ = in_body.name;
		in_tag_data.pool_list_.Add(poolData);
	}

	private void ClearTagPoolList(TagData in_tag_data, Transform in_body)
	{
		// Looks the record up by transform reference. A transform that was never recorded is
		// ignored, and the pool despawn still runs.
		PoolData poolData = GetPoolData(in_tag_data, in_body);
		if (poolData != null)
		{
			in_tag_data.pool_list_.Remove(poolData);
		}
	}

	private TagData GetTagData(string in_tag_name)
	{
		foreach (TagData item in tag_data_lsit_)
		{
			if (item.tag_name_ == in_tag_name)
			{
				return item;
			}
		}
		return null;
	}

	private PoolData GetPoolData(TagData in_tag_data, Transform in_body)
	{
		foreach (PoolData item in in_tag_data.pool_list_)
		{
			if (item.body_ == in_body)
			{
				return item;
			}
		}
		return null;
	}

	/// <summary>
	/// Finds the PrefabPool this class registered for the given prefab transform by reference, or
	/// returns null.
	/// </summary>
	private PrefabPool GetPrefabPool(TagData in_tag_data, Transform in_body)
	{
		foreach (PrefabPool item in in_tag_data.prefab_list_)
		{
			if (item.prefab == in_body)
			{
				return item;
			}
		}
		return null;
	}
}
