// Stand-in for Pool Manager (PathologicalGames.PoolManager): the table of spawn pools by name.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	public static class PoolManager
	{
		public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
	}

	public class SpawnPoolsDict : Dictionary<string, SpawnPool>
	{
		// A new pool lives on a new object named after it; destroying that object takes the pool
		// out of the table.
		public SpawnPool Create(string pool_name)
		{
			var owner = new GameObject(pool_name + "Pool");
			var pool = owner.AddComponent<SpawnPool>();
			pool.pool_name_ = pool_name;
			this[pool_name] = pool;
			return pool;
		}
	}
}
