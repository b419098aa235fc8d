// Stand-in for the Unity engine: UnityEngine.Collider and BoxCollider, plain holders of a touch or hit area.
using System;

namespace UnityEngine
{
	public partial class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public partial class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
	}
}
