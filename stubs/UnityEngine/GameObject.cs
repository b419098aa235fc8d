// Stand-in for the Unity engine: UnityEngine.GameObject, a node of the object tree carrying components.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed partial class GameObject : Object
	{
		internal readonly List<Component> components_ = new List<Component>();
		internal bool active_self_ = true;
		internal bool keep_on_load_;
		internal bool is_asset_;		//!< a prefab or loaded asset: outside the scene, never active
		Transform transform_;
		string tag_ = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, null) { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			transform_ = new Transform();
			transform_.game_object_ = this;
			components_.Add(transform_);
			EngineLoop.Register(this);
			if (components != null)
				foreach (var t in components) AddComponent(t);
		}

		/// An object outside the scene (a prefab): nothing in it wakes, Find doesn't see it, Instantiate copies it.
		internal static GameObject MakeAsset(string name)
		{
			var go = new GameObject(name);
			EngineLoop.RemoveRoot(go);
			go.is_asset_ = true;
			return go;
		}

		public Transform transform { get { return transform_; } }
		public GameObject gameObject { get { return this; } }
		public int layer { get; set; }
		public string tag { get { return tag_; } set { tag_ = value ?? "Untagged"; } }
		public bool CompareTag(string t) { return tag_ == t; }
		public bool activeSelf { get { return active_self_; } }
		public bool activeInHierarchy
		{
			get
			{
				var t = transform_;
				for (; t.parent_ != null; t = t.parent_)
					if (!t.game_object_.active_self_) return false;
				return t.game_object_.active_self_ && !t.game_object_.is_asset_ && !destroyed_;
			}
		}
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public SceneManagement.Scene scene { get { return SceneManagement.SceneManager.GetActiveScene(); } }

		public void SetActive(bool value)
		{
			if (active_self_ == value || destroyed_) return;
			bool was = activeInHierarchy;
			active_self_ = value;
			if (was != activeInHierarchy) EngineLoop.OnActiveChanged(this, !was);
		}

		// ---- components
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) { return EngineLoop.AddComponent(this, type, new List<Type>(), false); }

		static bool Fits(Component c, Type type) { return c != null && !c.destroyed_ && type.IsInstanceOfType(c); }

		public Component GetComponent(Type type)
		{
			foreach (var c in components_) if (Fits(c, type)) return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(string type)
		{
			foreach (var c in components_)
				for (var t = c.GetType(); t != null; t = t.BaseType)
					if (t.Name == type) return c;
			return null;
		}
		public Component[] GetComponents(Type type)
		{
			var list = new List<Component>();
			foreach (var c in components_) if (Fits(c, type)) list.Add(c);
			return list.ToArray();
		}
		public T[] GetComponents<T>()
		{
			var list = new List<T>();
			foreach (var c in components_) if (Fits(c, typeof(T))) list.Add((T)(object)c);
			return list.ToArray();
		}
		public void GetComponents<T>(List<T> result)
		{
			result.Clear();
			result.AddRange(GetComponents<T>());
		}

		internal void Collect(Type type, bool include_inactive, List<Component> into, bool first_only)
		{
			if (!include_inactive && !activeInHierarchy) return;
			foreach (var c in components_)
				if (Fits(c, type)) { into.Add(c); if (first_only) return; }
			foreach (var child in transform_.children_.ToArray())
			{
				child.game_object_.Collect(type, include_inactive, into, first_only);
				if (first_only && into.Count > 0) return;
			}
		}
		public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
		public Component GetComponentInChildren(Type type, bool include_inactive)
		{
			var list = new List<Component>();
			Collect(type, include_inactive, list, true);
			return list.Count > 0 ? list[0] : null;
		}
		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T), false); }
		public T GetComponentInChildren<T>(bool include_inactive) { return (T)(object)GetComponentInChildren(typeof(T), include_inactive); }
		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
		public Component[] GetComponentsInChildren(Type type, bool include_inactive)
		{
			var list = new List<Component>();
			Collect(type, include_inactive, list, false);
			return list.ToArray();
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool include_inactive)
		{
			var list = new List<T>();
			GetComponentsInChildren(include_inactive, list);
			return list.ToArray();
		}
		public void GetComponentsInChildren<T>(List<T> result) { GetComponentsInChildren(false, result); }
		public void GetComponentsInChildren<T>(bool include_inactive, List<T> result)
		{
			var list = new List<Component>();
			Collect(typeof(T), include_inactive, list, false);
			result.Clear();
			foreach (var c in list) result.Add((T)(object)c);
		}
		public Component GetComponentInParent(Type type)
		{
			for (var t = transform_; t != null; t = t.parent_)
			{
				if (!t.game_object_.activeInHierarchy) continue;
				var c = t.game_object_.GetComponent(type);
				if (c != null) return c;
			}
			return null;
		}
		public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
		public T[] GetComponentsInParent<T>() { return GetComponentsInParent<T>(false); }
		public T[] GetComponentsInParent<T>(bool include_inactive)
		{
			var list = new List<T>();
			for (var t = transform_; t != null; t = t.parent_)
				if (include_inactive || t.game_object_.activeInHierarchy)
					list.AddRange(t.game_object_.GetComponents<T>());
			return list.ToArray();
		}

		// ---- finding
		public static GameObject Find(string name)
		{
			if (name == null) return null;
			bool rooted = name.StartsWith("/");
			var parts = name.Trim('/').Split('/');
			foreach (var go in EngineLoop.AllObjects())
			{
				if (!go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
				var t = go.transform_;
				bool ok = true;
				for (int i = parts.Length - 2; i >= 0 && ok; --i)
				{
					t = t.parent_;
					ok = t != null && t.game_object_.name == parts[i];
				}
				if (ok && (!rooted || t.parent_ == null)) return go;
			}
			return null;
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		public static GameObject FindGameObjectWithTag(string tag)
		{
			var all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			var list = new List<GameObject>();
			foreach (var go in EngineLoop.AllObjects())
				if (go.activeInHierarchy && go.tag_ == tag) list.Add(go);
			return list.ToArray();
		}

		// ---- messages
		public void SendMessage(string method) { SendMessage(method, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string method, object value) { SendMessage(method, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string method, SendMessageOptions options) { SendMessage(method, null, options); }
		public void SendMessage(string method, object value, SendMessageOptions options)
		{
			if (!EngineLoop.Deliver(this, method, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + method + " has no receiver!");
		}
		public void BroadcastMessage(string method) { BroadcastMessage(method, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string method, object value) { BroadcastMessage(method, value, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string method, SendMessageOptions options) { BroadcastMessage(method, null, options); }
		public void BroadcastMessage(string method, object value, SendMessageOptions options)
		{
			bool got = false;
			var list = new List<Component>();
			Collect(typeof(Transform), false, list, false);
			foreach (var t in list) got |= EngineLoop.Deliver(t.game_object_, method, value);
			if (!got && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + method + " has no receiver!");
		}
		public void SendMessageUpwards(string method) { SendMessageUpwards(method, null, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string method, object value) { SendMessageUpwards(method, value, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string method, object value, SendMessageOptions options)
		{
			bool got = false;
			for (var t = transform_; t != null; t = t.parent_) got |= EngineLoop.Deliver(t.game_object_, method, value);
			if (!got && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessageUpwards " + method + " has no receiver!");
		}
	}
}
