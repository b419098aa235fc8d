// Stand-in for the Unity engine: UnityEngine.Object, the base of every engine object.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Flags]
	public enum HideFlags
	{
		None = 0,
		HideInHierarchy = 1,
		HideInInspector = 2,
		DontSaveInEditor = 4,
		NotEditable = 8,
		DontSaveInBuild = 16,
		DontUnloadUnusedAsset = 32,
		DontSave = 52,
		HideAndDontSave = 61,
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

		// ---- destroying
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			if (obj is GameObject || obj is Component) EngineLoop.QueueDestroy(obj, t);
			else obj.destroyed_ = true;
		}
		public static void DestroyImmediate(Object obj) { EngineLoop.DestroyNow(obj); }
		public static void DestroyImmediate(Object obj, bool allow_destroying_assets) { EngineLoop.DestroyNow(obj); }
		public static void DestroyObject(Object obj) { Destroy(obj, 0f); }
		public static void DestroyObject(Object obj, float t) { Destroy(obj, t); }

		public static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.keep_on_load_ = true;
		}

		// ---- finding
		public static Object FindObjectOfType(Type type)
		{
			var all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object[] FindObjectsOfType(Type type)
		{
			var list = new List<Object>();
			foreach (var go in EngineLoop.AllObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) list.Add(go);
				foreach (var c in go.components_) if (!c.destroyed_ && type.IsInstanceOfType(c)) list.Add(c);
			}
			return list.ToArray();
		}
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var all = FindObjectsOfType(typeof(T));
			var result = new T[all.Length];
			for (int i = 0; i < all.Length; ++i) result[i] = (T)all[i];
			return result;
		}

		// ---- copying
		public static Object Instantiate(Object original) { return Serialized.Copy(original, null, false); }
		public static Object Instantiate(Object original, Transform parent) { return Serialized.Copy(original, parent, false); }
		public static Object Instantiate(Object original, Transform parent, bool world_position_stays) { return Serialized.Copy(original, parent, world_position_stays); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Instantiate(original, position, rotation, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
		{
			var copy = Serialized.Copy(original, parent, false, t => { t.position = position; t.rotation = rotation; });
			return copy;
		}
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }
		public static T Instantiate<T>(T original, Transform parent, bool world_position_stays) where T : Object { return (T)Instantiate((Object)original, parent, world_position_stays); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Instantiate((Object)original, position, rotation, parent); }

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
