// Stand-in for the Unity engine: UnityEngine.Bounds, an axis-aligned box given by its centre and size.
using System;

namespace UnityEngine
{
	[Serializable]
	public struct Bounds
	{
		Vector3 center_;
		Vector3 extents_;

		public Bounds(Vector3 center, Vector3 size) { center_ = center; extents_ = size * 0.5f; }

		public Vector3 center { get { return center_; } set { center_ = value; } }
		public Vector3 size { get { return extents_ * 2f; } set { extents_ = value * 0.5f; } }
		public Vector3 extents { get { return extents_; } set { extents_ = value; } }
		public Vector3 min { get { return center_ - extents_; } set { SetMinMax(value, max); } }
		public Vector3 max { get { return center_ + extents_; } set { SetMinMax(min, value); } }

		public void SetMinMax(Vector3 min, Vector3 max) { extents_ = (max - min) * 0.5f; center_ = min + extents_; }
		public void Encapsulate(Vector3 point) { SetMinMax(Vector3.Min(min, point), Vector3.Max(max, point)); }
		public void Encapsulate(Bounds bounds) { Encapsulate(bounds.min); Encapsulate(bounds.max); }
		public bool Contains(Vector3 point)
		{
			Vector3 lo = min, hi = max;
			return point.x >= lo.x && point.x <= hi.x && point.y >= lo.y && point.y <= hi.y && point.z >= lo.z && point.z <= hi.z;
		}

		public override string ToString() { return "Center: " + center_ + ", Extents: " + extents_; }
	}
}
