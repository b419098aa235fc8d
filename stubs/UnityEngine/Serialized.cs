// Stand-in for the Unity engine: its handling of serialized fields (Instantiate's copy, placeholders for scene references).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	static class Serialized
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<Type, List<FieldInfo>> fields_ = new Dictionary<Type, List<FieldInfo>>();

		/// The engine's own bookkeeping classes, whose fields are never copied.
		static bool IsCore(Type t)
		{
			return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform) || t == typeof(GameObject);
		}

		/// The game's own classes: only the fields that the engine would serialize are kept.
		static bool IsGame(Type t) { return t.Assembly.GetName().Name == "Assembly-CSharp"; }

		/// The classes whose serialized fields a scene or prefab sets: the game's own and NGUI's.
		static bool IsScene(Type t) { return IsGame(t) || t.Assembly.GetName().Name == "NGUI"; }

		internal static bool IsSerializedField(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
		}

		static bool CanSerialize(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && CanSerialize(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return CanSerialize(t.GetGenericArguments()[0]);
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t.IsGenericType) return false;
			return t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false);
		}

		/// The fields of type t (and its bases below the engine's core classes) that a copy carries over.
		internal static List<FieldInfo> CopiedFields(Type type)
		{
			lock (fields_)
			{
				if (fields_.TryGetValue(type, out var list)) return list;
				list = new List<FieldInfo>();
				for (var t = type; t != null && t != typeof(object) && !IsCore(t); t = t.BaseType)
					foreach (var f in t.GetFields(Fields))
					{
						if (f.IsStatic || f.IsLiteral) continue;
						if (IsGame(t) ? IsSerializedField(f) && CanSerialize(f.FieldType) : !typeof(Delegate).IsAssignableFrom(f.FieldType))
							list.Add(f);
					}
				fields_[type] = list;
				return list;
			}
		}

		// ---- Instantiate
		internal static Object Copy(Object original, Transform parent, Action<Transform> place)
		{
			if (original is null || original.destroyed_) throw new ArgumentException("The Object you want to instantiate is null.");
			var go = original as GameObject ?? (original as Component)?.gameObject;
			if (go == null) return original.CloneAsset();
			var map = new Dictionary<Object, Object>();
			var root = CopyTree(go, map);
			root.name = go.name + "(Clone)";
			foreach (var pair in map)
				if (pair.Key is Component c && !(c is Transform))
					CopyFields(c, pair.Value, map, 0);
			var rt = root.transform;
			if (parent == null)
			{
				rt.local_position_ = go.transform.position;
				rt.local_rotation_ = go.transform.rotation;
			}
			else
			{
				EngineLoop.RemoveRoot(root);
				rt.parent_ = parent;
				parent.children_.Add(rt);
			}
			place?.Invoke(rt);
			root.active_self_ = go.active_self_;
			if (root.activeInHierarchy) EngineLoop.OnActiveChanged(root, true);
			return map.TryGetValue(original, out var result) ? result : null;
		}

		/// Copies the object tree, all inactive at first so that no script wakes before its fields are set.
		static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(src.name);
			copy.active_self_ = false;
			copy.layer = src.layer;
			copy.hideFlags = src.hideFlags;
			map[src] = copy;
			var st = src.transform;
			var ct = copy.transform;
			map[st] = ct;
			ct.local_position_ = st.local_position_;
			ct.local_rotation_ = st.local_rotation_;
			ct.local_scale_ = st.local_scale_;
			foreach (var c in src.components_)
			{
				if (c is Transform || c.destroyed_) continue;
				var cc = EngineLoop.AddComponent(copy, c.GetType(), null, true);
				if (cc == null) continue;
				if (c is Behaviour b) ((Behaviour)cc).enabled_ = b.enabled_;
				map[c] = cc;
			}
			foreach (var child in st.children_)
			{
				var cg = CopyTree(child.game_object_, map);
				EngineLoop.RemoveRoot(cg);
				cg.transform.parent_ = ct;
				ct.children_.Add(cg.transform);
				cg.active_self_ = child.game_object_.active_self_;
			}
			return copy;
		}

		static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
		{
			foreach (var f in CopiedFields(src.GetType()))
				f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
			if (v is Object o) return map.TryGetValue(o, out var to) ? to : o;
			if (depth > 7) return v;
			var t = v.GetType();
			if (v is Array a)
			{
				var b = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; ++i) b.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
				return b;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(t);
				foreach (var e in (IList)v) list.Add(CopyValue(e, map, depth + 1));
				return list;
			}
			if (t.IsValueType || !t.IsDefined(typeof(SerializableAttribute), false) || t.IsGenericType || v is Delegate) return v;
			var copy = RuntimeHelpers.GetUninitializedObject(t);
			CopyFields(v, copy, map, depth + 1);
			return copy;
		}

		// ---- placeholders for fields that a scene or prefab would set
		static readonly Dictionary<Type, List<FieldInfo>> placeholder_fields_ = new Dictionary<Type, List<FieldInfo>>();

		/// The serialized fields of the game's own and NGUI's classes in type (and its bases).
		static List<FieldInfo> SceneFields(Type type)
		{
			lock (placeholder_fields_)
			{
				if (placeholder_fields_.TryGetValue(type, out var list)) return list;
				list = new List<FieldInfo>();
				for (var t = type; t != null && t != typeof(object) && !IsCore(t); t = t.BaseType)
					if (IsScene(t))
						foreach (var f in t.GetFields(Fields))
							if (IsSerializedField(f) && CanSerialize(f.FieldType)) list.Add(f);
				placeholder_fields_[type] = list;
				return list;
			}
		}

		/// Sets what a scene would have set in c's empty serialized fields (FillValues); a Component or GameObject field
		/// gets a new child object named after the field, carrying that component, filled the same way (a type of which
		/// an object on the chain above already is one, a menu's main for one, is left empty). A field of exactly a game
		/// class of which the scene (for a prefab outside the scene: the prefab) already holds one object gets that
		/// object, as the scene points it there; a class with several fields of that type holds objects of its own. The
		/// new children are handed back inactive, so that they wake after c.
		internal static List<GameObject> Fill(Component c, List<Type> chain)
		{
			var made = new List<GameObject>();
			chain.Add(c.GetType());
			var fields = SceneFields(c.GetType());
			foreach (var f in fields)
			{
				var ft = f.FieldType;
				if (ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft))
				{
					if (f.GetValue(c) is Object o && !o.destroyed_) continue;
					if (IsGame(ft) && fields.FindAll(g => g.FieldType == ft).Count == 1)
					{
						var one = OnlyInScene(ft, c);
						if (one != null)
						{
							f.SetValue(c, one);
							continue;
						}
					}
					if (ft.IsAbstract || chain.Exists(ft.IsAssignableFrom)) continue;
					var child = new GameObject(f.Name);
					child.active_self_ = false;
					child.transform.SetParent(c.transform, false);
					if (ft == typeof(GameObject)) f.SetValue(c, child);
					else if (ft == typeof(Transform)) f.SetValue(c, child.transform);
					else f.SetValue(c, EngineLoop.AddComponent(child, ft, chain, false));
					made.Add(child);
				}
			}
			FillValues(c);
			chain.RemoveAt(chain.Count - 1);
			return made;
		}

		static Transform Root(Transform t)
		{
			while (t.parent_ != null) t = t.parent_;
			return t;
		}

		/// The one object of exactly type t, other than c, in the scene being made (not kept from an earlier scene, not
		/// in a prefab) or, when c is in a prefab outside the scene, in that prefab; null when it holds none or several.
		static Component OnlyInScene(Type t, Component c)
		{
			Component one = null;
			var own = Root(c.transform).game_object_;
			foreach (var mb in EngineLoop.Behaviours())
			{
				if (mb.GetType() != t || mb == c || mb.destroyed_) continue;
				var root = Root(mb.transform).game_object_;
				if (own.is_asset_ ? root != own : root.keep_on_load_ || root.is_asset_) continue;
				if (one != null) return null;
				one = mb;
			}
			return one;
		}

		/// A list or array of an empty serialized field is made empty, a string blank, a serializable class made.
		internal static void FillValues(Object o)
		{
			foreach (var f in SceneFields(o.GetType()))
				if (f.GetValue(o) == null && !typeof(Object).IsAssignableFrom(f.FieldType))
					f.SetValue(o, Blank(f.FieldType, 0));
		}

		/// The value that the engine gives an empty serialized field of type t.
		static object Blank(Type t, int depth)
		{
			if (t == typeof(string)) return "";
			if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
			// the curve that a scene would have drawn is unknown: one key at 0, so what plays it ends at once
			if (t == typeof(AnimationCurve)) return new AnimationCurve(new Keyframe(0f, 0f));
			if (t.IsValueType || depth > 7) return null;
			object v;
			try { v = Activator.CreateInstance(t, true); }
			catch (Exception) { return null; }
			if (!(v is IList))
				foreach (var f in CopiedFields(t))
					if (f.GetValue(v) == null && !typeof(Object).IsAssignableFrom(f.FieldType) && CanSerialize(f.FieldType))
						f.SetValue(v, Blank(f.FieldType, depth + 1));
			return v;
		}
	}
}
