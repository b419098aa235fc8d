// Stand-in for the Unity engine: UnityEngine.Object, the base of every engine object.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Flags]
	public enum HideFlags
	{
		None = 0,
		DontSave = 52,
	}

	public partial class Object
	{
		static int next_id_ = 0;
		int id_ = System.Threading.Interlocked.Increment(ref next_id_);
		internal bool destroyed_;
		string name_ = "";

		public virtual string name { get { return name_; } set { name_ = value ?? ""; } }
		public HideFlags hideFlags { get; set; }

		public int GetInstanceID() { return id_; }
		public override int GetHashCode() { return id_; }
		public override bool Equals(object other) { return ReferenceEquals(this, other) || (other == null && destroyed_); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed_; }
		public static bool operator ==(Object a, Object b)
		{
			if (ReferenceEquals(a, b)) return true;
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return false;
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		// ---- destroying (at the end of the frame) and keeping over scene loads
		public static void Destroy(Object obj)
		{
			if (IsNull(obj)) return;
			// A GameObject or Component is destroyed at the end of the frame, as in Unity, but
			// this stub marks any other object (a material, a ScriptableObject) destroyed at once,
			// so it compares equal to null straight away; Unity delays destroying every object
			// until after the current update loop.
			if (obj is GameObject || obj is Component) EngineLoop.QueueDestroy(obj);
			else obj.destroyed_ = true;
		}
		public static void DestroyImmediate(Object obj) { EngineLoop.DestroyNow(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.keep_on_load_ = true;
		}

		// ---- finding among the active objects of the scene
		public static T FindObjectOfType<T>() where T : Object
		{
			var all = FindObjectsOfType<T>();
			return all.Length > 0 ? all[0] : null;
		}
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var list = new List<T>();
			foreach (var go in EngineLoop.AllObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (go is T g) list.Add(g);
				foreach (var c in go.components_) if (!c.destroyed_ && c is T t) list.Add(t);
			}
			return list.ToArray();
		}

		// ---- copying
		public static Object Instantiate(Object original) { return Serialized.Copy(original, null, null); }
		public static Object Instantiate(Object original, Transform parent) { return Serialized.Copy(original, parent, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Serialized.Copy(original, null, t => { t.position = position; t.rotation = rotation; });
		}
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }

		/// A copy of an object that is no GameObject or Component (a material, a texture, a ScriptableObject).
		internal Object CloneAsset()
		{
			var copy = (Object)MemberwiseClone();
			copy.id_ = System.Threading.Interlocked.Increment(ref next_id_);
			copy.name = name + "(Clone)";
			return copy;
		}
	}
}
