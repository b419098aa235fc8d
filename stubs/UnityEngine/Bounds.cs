// Stand-in for the Unity engine: UnityEngine.Bounds, an axis-aligned box given by its centre and size.
using System;

namespace UnityEngine
{
	[Serializable]
	public partial struct Bounds
	{
		Vector3 center_;
		Vector3 extents_;

		public Bounds(Vector3 center, Vector3 size) { center_ = center; extents_ = size * 0.5f; }

		public Vector3 center { get { return center_; } set { center_ = value; } }
		public Vector3 size { get { return extents_ * 2f; } set { extents_ = value * 0.5f; } }
		public Vector3 min { get { return center_ - extents_; } }
		public Vector3 max { get { return center_ + extents_; } }

		public override string ToString() { return "Center: " + center_ + ", Extents: " + extents_; }
	}
}
