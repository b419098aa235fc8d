// Stand-in for Pool Manager (PathologicalGames.PrefabPool): one prefab and the instances made of it.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	public class PrefabPool
	{
		public Transform prefab;

		internal readonly List<Transform> spawned_ = new List<Transform>();	//!< instances in use
		internal readonly List<Transform> despawned_ = new List<Transform>();	//!< instances kept inactive for reuse

		public PrefabPool(Transform prefab)
		{
			this.prefab = prefab;
		}
	}
}
