// Stand-in for the Unity engine: UnityEngine.Transform, an object's place in the tree (parent, children, position).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Transform : Component, IEnumerable
	{
		internal Transform parent_;
		internal readonly List<Transform> children_ = new List<Transform>();
		// local values are kept; world values are worked out through the parents
		internal Vector3 local_position_ = Vector3.zero;
		internal Quaternion local_rotation_ = Quaternion.identity;
		internal Vector3 local_scale_ = Vector3.one;

		internal Transform() { }

		public Transform parent { get { return parent_; } set { SetParent(value, true); } }
		public int childCount { get { return children_.Count; } }
		public Transform GetChild(int index) { return children_[index]; }
		public IEnumerator GetEnumerator() { return children_.ToArray().GetEnumerator(); }

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool world_position_stays)
		{
			if (p == parent_ || destroyed_) return;
			for (var t = p; t != null; t = t.parent_) if (t == this) return;
			bool was = game_object_.activeInHierarchy;
			var pos = position;
			var rot = rotation;
			var scale = lossyScale;
			if (parent_ != null) parent_.children_.Remove(this);
			else EngineLoop.RemoveRoot(game_object_);
			parent_ = p;
			if (p != null) p.children_.Add(this);
			else EngineLoop.AddRoot(game_object_);
			if (world_position_stays)
			{
				position = pos;
				rotation = rot;
				local_scale_ = Vector3.Scale(scale, Inverse(p == null ? Vector3.one : p.lossyScale));
			}
			if (was != game_object_.activeInHierarchy) EngineLoop.OnActiveChanged(game_object_, !was);
		}
		public void DetachChildren()
		{
			foreach (var c in children_.ToArray()) c.SetParent(null, true);
		}

		/// The child at that path ("a/b"), active or not.
		public Transform Find(string path)
		{
			var t = this;
			foreach (var part in path.Split('/'))
			{
				if (part.Length == 0) continue;
				t = part == ".." ? t.parent_ : t.children_.Find(c => c.game_object_.name == part);
				if (t == null) return null;
			}
			return t;
		}
		public Transform FindChild(string path) { return Find(path); }

		public Vector3 localPosition { get { return local_position_; } set { local_position_ = value; } }
		public Quaternion localRotation { get { return local_rotation_; } set { local_rotation_ = value; } }
		public Vector3 localScale { get { return local_scale_; } set { local_scale_ = value; } }
		public Vector3 localEulerAngles { get { return local_rotation_.eulerAngles; } set { local_rotation_ = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return parent_ == null ? local_position_ : parent_.TransformPoint(local_position_); }
			set { local_position_ = parent_ == null ? value : parent_.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parent_ == null ? local_rotation_ : parent_.rotation * local_rotation_; }
			set { local_rotation_ = parent_ == null ? value : Quaternion.Inverse(parent_.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		/// <summary>
		/// This stub multiplies the parents' scales axis by axis and ignores their rotations; Unity
		/// derives lossyScale from the world matrix, so under a rotated parent with uneven scale
		/// the two give different values.
		/// </summary>
		public Vector3 lossyScale { get { return parent_ == null ? local_scale_ : Vector3.Scale(parent_.lossyScale, local_scale_); } }

		public Vector3 TransformPoint(Vector3 p)
		{
			for (var t = this; t != null; t = t.parent_)
				p = t.local_position_ + t.local_rotation_ * Vector3.Scale(t.local_scale_, p);
			return p;
		}
		public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (parent_ != null) p = parent_.InverseTransformPoint(p);
			return Vector3.Scale(Inverse(local_scale_), Quaternion.Inverse(local_rotation_) * (p - local_position_));
		}

		static Vector3 Inverse(Vector3 s)
		{
			return new Vector3(s.x == 0f ? 0f : 1f / s.x, s.y == 0f ? 0f : 1f / s.y, s.z == 0f ? 0f : 1f / s.z);
		}

		public void Rotate(Vector3 euler) { local_rotation_ = local_rotation_ * Quaternion.Euler(euler); }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
		public void LookAt(Transform target) { rotation = Quaternion.LookRotation(target.position - position, Vector3.up); }
	}
}
