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

		internal Transform() { }

		public Transform parent { get { return parent_; } set { SetParent(value, true); } }
		public Transform root { get { var t = this; while (t.parent_ != null) t = t.parent_; return t; } }
		public int childCount { get { return children_.Count; } }
		public Transform GetChild(int index) { return children_[index]; }
		public IEnumerator GetEnumerator() { return children_.ToArray().GetEnumerator(); }
		public bool hasChanged { get; set; }

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool world_position_stays)
		{
			if (p == parent_ || destroyed_) return;
			for (var t = p; t != null; t = t.parent_) if (t == this) return;
			bool was = game_object_.activeInHierarchy;
			KeepWorld(world_position_stays, () =>
			{
				if (parent_ != null) parent_.children_.Remove(this);
				else EngineLoop.RemoveRoot(game_object_);
				parent_ = p;
				if (p != null) p.children_.Add(this);
				else EngineLoop.AddRoot(game_object_);
			});
			hasChanged = true;
			if (was != game_object_.activeInHierarchy) EngineLoop.OnActiveChanged(game_object_, !was);
		}
		public void DetachChildren()
		{
			foreach (var c in children_.ToArray()) c.SetParent(null, true);
		}

		public Transform Find(string path)
		{
			var t = this;
			foreach (var part in path.Split('/'))
			{
				if (part.Length == 0) continue;
				Transform found = null;
				foreach (var c in t.children_) if (c.game_object_.name == part) { found = c; break; }
				if (found == null) return null;
				t = found;
			}
			return t;
		}
		public Transform FindChild(string path) { return Find(path); }
		public bool IsChildOf(Transform p)
		{
			for (var t = this; t != null; t = t.parent_) if (t == p) return true;
			return false;
		}

		List<Transform> Siblings { get { return parent_ != null ? parent_.children_ : EngineLoop.Roots(); } }
		public int GetSiblingIndex() { return Siblings.IndexOf(this); }
		public void SetSiblingIndex(int index)
		{
			var s = Siblings;
			s.Remove(this);
			s.Insert(Math.Max(0, Math.Min(index, s.Count)), this);
		}
		public void SetAsFirstSibling() { SetSiblingIndex(0); }
		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

		// ---- space: local values are kept, world values are worked out through the parents
		internal Vector3 local_position_ = Vector3.zero;
		internal Quaternion local_rotation_ = Quaternion.identity;
		internal Vector3 local_scale_ = Vector3.one;

		public Vector3 localPosition { get { return local_position_; } set { local_position_ = value; hasChanged = true; } }
		public Quaternion localRotation { get { return local_rotation_; } set { local_rotation_ = value; hasChanged = true; } }
		public Vector3 localScale { get { return local_scale_; } set { local_scale_ = value; hasChanged = true; } }
		public Vector3 localEulerAngles { get { return local_rotation_.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return parent_ == null ? local_position_ : parent_.TransformPoint(local_position_); }
			set { localPosition = parent_ == null ? value : parent_.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parent_ == null ? local_rotation_ : parent_.rotation * local_rotation_; }
			set { localRotation = parent_ == null ? value : Quaternion.Inverse(parent_.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return parent_ == null ? local_scale_ : Vector3.Scale(parent_.lossyScale, local_scale_); } }

		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }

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
		public Vector3 InverseTransformPoint(float x, float y, float z) { return InverseTransformPoint(new Vector3(x, y, z)); }
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }
		public Vector3 TransformVector(Vector3 v) { return TransformPoint(v) - TransformPoint(Vector3.zero); }
		public Vector3 InverseTransformVector(Vector3 v) { return InverseTransformPoint(v) - InverseTransformPoint(Vector3.zero); }

		static Vector3 Inverse(Vector3 s)
		{
			return new Vector3(s.x == 0f ? 0f : 1f / s.x, s.y == 0f ? 0f : 1f / s.y, s.z == 0f ? 0f : 1f / s.z);
		}

		public void Translate(Vector3 d) { Translate(d, Space.Self); }
		public void Translate(Vector3 d, Space relative_to) { position += relative_to == Space.World ? d : TransformDirection(d); }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }
		public void Translate(float x, float y, float z, Space relative_to) { Translate(new Vector3(x, y, z), relative_to); }
		public void Rotate(Vector3 euler) { Rotate(euler, Space.Self); }
		public void Rotate(Vector3 euler, Space relative_to)
		{
			var q = Quaternion.Euler(euler);
			if (relative_to == Space.Self) localRotation = local_rotation_ * q;
			else rotation = q * rotation;
		}
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z), Space.Self); }
		public void Rotate(float x, float y, float z, Space relative_to) { Rotate(new Vector3(x, y, z), relative_to); }
		public void Rotate(Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }
		public void Rotate(Vector3 axis, float angle, Space relative_to)
		{
			var q = Quaternion.AngleAxis(angle, relative_to == Space.Self ? axis : Quaternion.Inverse(rotation) * axis);
			localRotation = local_rotation_ * q;
		}
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			var q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
		public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
		public void LookAt(Vector3 target) { LookAt(target, Vector3.up); }
		public void LookAt(Vector3 target, Vector3 up) { rotation = Quaternion.LookRotation(target - position, up); }

		void KeepWorld(bool stays, Action move)
		{
			if (!stays) { move(); return; }
			var pos = position;
			var rot = rotation;
			var scale = lossyScale;
			move();
			position = pos;
			rotation = rot;
			var ps = parent_ == null ? Vector3.one : parent_.lossyScale;
			localScale = Vector3.Scale(scale, Inverse(ps));
		}
	}

	public enum Space
	{
		World = 0,
		Self = 1,
	}
}
