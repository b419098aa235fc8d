// Stand-in for the Unity engine: UnityEngine.GameObject, a node of the object tree carrying components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed partial class GameObject : Object
	{
		internal readonly List<Component> components_ = new List<Component>();
		internal bool active_self_ = true;
		internal bool keep_on_load_;	//!< DontDestroyOnLoad
		internal bool is_asset_;		//!< a prefab or loaded asset: outside the scene, never active
		readonly Transform transform_;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			transform_ = new Transform();
			transform_.game_object_ = this;
			components_.Add(transform_);
			EngineLoop.AddRoot(this);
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

		public void SetActive(bool value)
		{
			if (active_self_ == value || destroyed_) return;
			bool was = activeInHierarchy;
			active_self_ = value;
			if (was != activeInHierarchy) EngineLoop.OnActiveChanged(this, !was);
		}

		// ---- components: the game's own add at run time, whose fields no scene or prefab sets (EngineLoop.MakeComponent
		// makes a scene's or prefab's)
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) { return EngineLoop.AddComponent(this, type, null, false); }

		static bool Fits(Component c, Type type) { return !c.destroyed_ && type.IsInstanceOfType(c); }

		public Component GetComponent(Type type)
		{
			foreach (var c in components_) if (Fits(c, type)) return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(string type)
		{
			foreach (var c in components_)
				if (!c.destroyed_ && c.GetType().Name == type) return c;
			return null;
		}
		public T[] GetComponents<T>()
		{
			var list = new List<T>();
			foreach (var c in components_) if (Fits(c, typeof(T))) list.Add((T)(object)c);
			return list.ToArray();
		}

		/// The components of that type here and below, depth first; inactive objects only when asked.
		void Collect<T>(bool include_inactive, List<T> into, bool first_only)
		{
			if (!include_inactive && !activeInHierarchy) return;
			foreach (var c in components_)
				if (Fits(c, typeof(T))) { into.Add((T)(object)c); if (first_only) return; }
			foreach (var child in transform_.children_.ToArray())
			{
				child.game_object_.Collect(include_inactive, into, first_only);
				if (first_only && into.Count > 0) return;
			}
		}
		public T GetComponentInChildren<T>()
		{
			var list = new List<T>();
			Collect(false, list, true);
			return list.Count > 0 ? list[0] : default(T);
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool include_inactive)
		{
			var list = new List<T>();
			Collect(include_inactive, list, false);
			return list.ToArray();
		}
		public T GetComponentInParent<T>()
		{
			for (var t = transform_; t != null; t = t.parent_)
			{
				if (!t.game_object_.activeInHierarchy) continue;
				var c = t.game_object_.GetComponent(typeof(T));
				if (c != null) return (T)(object)c;
			}
			return default(T);
		}

		/// The active object of that name, or at that path ("a/b", "/root/b").
		public static GameObject Find(string name)
		{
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

		// ---- messages: the method of that name on each script here is called
		public void SendMessage(string method) { SendMessage(method, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string method, object value) { SendMessage(method, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string method, SendMessageOptions options) { SendMessage(method, null, options); }
		public void SendMessage(string method, object value, SendMessageOptions options)
		{
			if (!EngineLoop.Deliver(this, method, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + method + " has no receiver!");
		}
	}
}
