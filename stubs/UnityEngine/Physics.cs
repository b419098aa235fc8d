// Stand-in for the Unity engine: UnityEngine.Physics, Ray and RaycastHit; no physics world is simulated, so a ray hits nothing.
using System;

namespace UnityEngine
{
	public static partial class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hit, float max_distance, int layer_mask)
		{
			hit = new RaycastHit();
			return false;
		}
	}

	public partial struct Ray
	{
		Vector3 origin_;
		Vector3 direction_;

		public Ray(Vector3 origin, Vector3 direction) { origin_ = origin; direction_ = direction.normalized; }

		public Vector3 origin { get { return origin_; } }
		public Vector3 direction { get { return direction_; } }
	}

	public partial struct RaycastHit
	{
		public Collider collider { get { return null; } }
	}
}
