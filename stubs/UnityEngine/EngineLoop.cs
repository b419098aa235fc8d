// Stand-in for the Unity engine: the frame loop and object bookkeeping that the engine runs behind the game's scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// Runs frames (Start, Update, coroutines, LateUpdate, end of frame, destroys, scene loads) in the engine's order.
	public static class EngineLoop
	{
		/// Seconds that a frame advances Time by.
		public const float FrameSeconds = 1f / 30f;

		static readonly List<Transform> roots_ = new List<Transform>();
		static readonly List<MonoBehaviour> behaviours_ = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines_ = new List<Coroutine>();
		static readonly List<Object> destroys_ = new List<Object>();

		/// True once Application.Quit has been called.
		public static bool quitRequested { get; internal set; }

		/// True while a frame runs (the game's scripts are being called by the loop).
		internal static bool inFrame { get; private set; }

		// ---- running frames
		public static void RunFrame()
		{
			inFrame = true;
			try { RunFrameParts(); }
			finally { inFrame = false; }
		}

		static void RunFrameParts()
		{
			WWW.AwaitPending();
			Time.Advance();
			foreach (var mb in LiveBehaviours())
				if (!mb.started_ && mb.live_)
				{
					mb.started_ = true;
					var r = CallBack(mb, "Start");
					if (r is IEnumerator e && mb.live_) mb.StartCoroutine(e);
				}
			var live = LiveBehaviours();
			foreach (var mb in live) if (mb.live_ && mb.started_) CallBack(mb, "FixedUpdate");
			foreach (var mb in live) if (mb.live_ && mb.started_) CallBack(mb, "Update");
			foreach (var co in coroutines_.ToArray()) if (co.Ready(false)) co.Advance();
			foreach (var mb in LiveBehaviours()) if (mb.live_ && mb.started_) CallBack(mb, "LateUpdate");
			foreach (var co in coroutines_.ToArray()) if (co.Ready(true)) co.Advance();
			coroutines_.RemoveAll(c => c.done_);
			RunDestroys();
			SceneManagement.SceneManager.RunPendingLoads();
			Input.EndFrame();
		}

		public static void RunFrames(int n)
		{
			for (int i = 0; i < n && !quitRequested; ++i) RunFrame();
		}

		/// Runs frames until done() holds (checked before each frame) or max_frames have run and the time that they take on
		/// a device (30 a second) has passed; tells whether done() held. Frames don't sleep here, so past max_frames each
		/// frame sleeps a millisecond: the game's own threads (ThreadSystem's file jobs) get the time that a device gives them.
		public static bool RunUntil(Func<bool> done, int max_frames)
		{
			var clock = System.Diagnostics.Stopwatch.StartNew();
			for (int i = 0; i < max_frames || clock.ElapsedMilliseconds < max_frames * 1000L / 30; ++i)
			{
				if (done()) return true;
				if (i >= max_frames) System.Threading.Thread.Sleep(1);
				RunFrame();
			}
			return done();
		}

		/// Ends the play as the editor's stop does (OnApplicationQuit, unless quit already), destroys every object and
		/// clears the engine's state (for tests).
		public static void Reset()
		{
			if (!quitRequested) SendToAll("OnApplicationQuit", null);
			foreach (var t in roots_.ToArray()) DestroyNow(t.game_object_);
			roots_.Clear();
			behaviours_.Clear();
			coroutines_.Clear();
			destroys_.Clear();
			quitRequested = false;
			Time.Reset();
			Input.EndFrame();
			Application.Reset();
			PlayerPrefs.Reset();
			SceneManagement.SceneManager.Reset();
			Resources.Reset();
			WWW.ResetAll();
		}

		// ---- objects
		internal static void AddRoot(GameObject go) { roots_.Add(go.transform); }
		internal static void RemoveRoot(GameObject go) { roots_.Remove(go.transform); }
		internal static List<Transform> Roots() { return roots_; }
		internal static List<MonoBehaviour> Behaviours() { return behaviours_; }

		/// Every live GameObject, parents before children.
		internal static IEnumerable<GameObject> AllObjects()
		{
			var list = new List<GameObject>();
			foreach (var t in roots_) Walk(t, list);
			return list;
		}
		static void Walk(Transform t, List<GameObject> into)
		{
			into.Add(t.game_object_);
			foreach (var c in t.children_) Walk(c, into);
		}

		static List<MonoBehaviour> LiveBehaviours()
		{
			var list = new List<MonoBehaviour>();
			foreach (var mb in behaviours_) if (mb.live_) list.Add(mb);
			return list;
		}

		/// Makes a component of a scene's or prefab's object as the engine does when it loads one (its own loads, stubs/Player
		/// and tests): the serialized fields that the scene or prefab would set get blank placeholders (Serialized.Fill).
		public static Component MakeComponent(GameObject go, Type type) { return AddComponent(go, type, new List<Type>(), false); }
		public static T MakeComponent<T>(GameObject go) where T : Component { return (T)MakeComponent(go, typeof(T)); }

		/// Makes a component on go; chain (null where the game adds it at run time or Instantiate copies it: nothing is
		/// filled) are the types whose placeholders are being made, and copying means Instantiate makes it (fields come
		/// from the original).
		internal static Component AddComponent(GameObject go, Type type, List<Type> chain, bool copying)
		{
			if (go == null || go.destroyed_) return null;
			if (type == typeof(Transform)) return go.transform;
			if (type.IsAbstract || !typeof(Component).IsAssignableFrom(type))
			{
				Debug.LogError("AddComponent: can't add '" + type.Name + "'");
				return null;
			}
			if (!copying)
				foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
					if (go.GetComponent(req.m_Type0) == null) AddComponent(go, req.m_Type0, chain, false);
			Component c;
			try { c = (Component)Activator.CreateInstance(type, true); }
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
			c.game_object_ = go;
			go.components_.Add(c);
			var placeholders = chain != null ? Serialized.Fill(c, chain) : null;
			if (c is MonoBehaviour mb)
			{
				behaviours_.Add(mb);
				if (go.activeInHierarchy) Activate(mb);
			}
			// as in OnActiveChanged, the parts of an object that its own Awake destroyed never wake
			if (placeholders != null && !destroys_.Contains(go)) foreach (var p in placeholders) p.SetActive(true);
			return c;
		}

		/// Awake (once) and OnEnable of a behaviour whose object has become active.
		static void Activate(MonoBehaviour mb)
		{
			if (mb.destroyed_) return;
			if (!mb.awoken_)
			{
				mb.awoken_ = true;
				CallBack(mb, "Awake");
			}
			if (mb.enabled_ && !mb.live_ && !mb.destroyed_ && mb.game_object_.activeInHierarchy)
			{
				mb.live_ = true;
				CallBack(mb, "OnEnable");
			}
		}

		static void Deactivate(MonoBehaviour mb, bool stop_coroutines)
		{
			if (stop_coroutines) mb.StopAllCoroutines();
			if (!mb.live_) return;
			mb.live_ = false;
			CallBack(mb, "OnDisable");
		}

		internal static void OnEnabledChanged(Behaviour b)
		{
			if (!(b is MonoBehaviour mb) || b.game_object_ == null || !b.game_object_.activeInHierarchy) return;
			if (b.enabled_) Activate(mb);
			else Deactivate(mb, false);
		}

		/// go's activeInHierarchy has changed: runs Awake/OnEnable or OnDisable down its subtree. The children of an
		/// object that its own Awake destroyed (a duplicate of an object kept over scene loads) never wake.
		internal static void OnActiveChanged(GameObject go, bool now_active)
		{
			if (go.active_self_ == false && now_active) return;
			foreach (var c in go.components_.ToArray())
			{
				if (!(c is MonoBehaviour mb)) continue;
				if (now_active && go.activeInHierarchy) Activate(mb);
				else if (!now_active) Deactivate(mb, true);
			}
			if (now_active && destroys_.Contains(go)) return;
			foreach (var child in go.transform.children_.ToArray())
				if (child.game_object_.active_self_) OnActiveChanged(child.game_object_, now_active);
		}

		// ---- destroying
		internal static void QueueDestroy(Object obj) { destroys_.Add(obj); }

		static void RunDestroys()
		{
			var due = destroys_.ToArray();
			destroys_.Clear();
			foreach (var obj in due) DestroyNow(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj is null || obj.destroyed_) return;
			if (obj is GameObject go) DestroyObject(go);
			else if (obj is Transform t) DestroyObject(t.game_object_);
			else if (obj is Component c)
			{
				DestroyComponent(c);
				c.game_object_?.components_.Remove(c);
			}
			else obj.destroyed_ = true;
		}

		static void DestroyObject(GameObject go)
		{
			if (go.destroyed_) return;
			var all = new List<GameObject>();
			Walk(go.transform, all);
			foreach (var g in all)
				foreach (var c in g.components_.ToArray())
					if (c is MonoBehaviour mb) Deactivate(mb, true);
			foreach (var g in all)
				foreach (var c in g.components_.ToArray()) DestroyComponent(c);
			var t = go.transform;
			if (t.parent_ != null) t.parent_.children_.Remove(t);
			else roots_.Remove(t);
			foreach (var g in all) g.destroyed_ = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c.destroyed_) return;
			if (c is MonoBehaviour mb)
			{
				Deactivate(mb, true);
				if (mb.awoken_) CallBack(mb, "OnDestroy");
				behaviours_.Remove(mb);
			}
			c.destroyed_ = true;
		}

		// ---- calling scripts
		static readonly Dictionary<(Type, string), MethodInfo> callbacks_ = new Dictionary<(Type, string), MethodInfo>();

		/// Calls a parameterless engine message (Awake, Update, ...) on a behaviour if it has one; logs an exception.
		internal static object CallBack(MonoBehaviour mb, string name)
		{
			var key = (mb.GetType(), name);
			if (!callbacks_.TryGetValue(key, out var m))
			{
				m = null;
				for (var t = key.Item1; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
					if (m != null) break;
				}
				callbacks_[key] = m;
			}
			return m == null ? null : Call(mb, m, null);
		}

		/// Calls m on target, with value if m takes a parameter; an exception is logged and null returned.
		internal static object Call(object target, MethodInfo m, object value)
		{
			try
			{
				return m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { value });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e, target as Object);
			}
			catch (Exception e)
			{
				Debug.LogException(e, target as Object);
			}
			return null;
		}

		/// The method of that name taking no parameter, or one that value fits.
		internal static MethodInfo FindMethod(Type type, string name, object value)
		{
			MethodInfo none = null;
			for (var t = type; t != null && t != typeof(Object); t = t.BaseType)
				foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name) continue;
					var ps = m.GetParameters();
					if (ps.Length == 1 && value != null && ps[0].ParameterType.IsInstanceOfType(value)) return m;
					if (ps.Length == 1 && value == null && !ps[0].ParameterType.IsValueType) none = none ?? m;
					if (ps.Length == 0 && none == null) none = m;
				}
			return none;
		}

		/// SendMessage to one object: calls the method on each of its scripts; tells whether any had it. As the engine's,
		/// a message reaches no inactive object.
		internal static bool Deliver(GameObject go, string method, object value)
		{
			if (!go.activeInHierarchy) return false;
			bool got = false;
			foreach (var c in go.components_.ToArray())
			{
				if (!(c is MonoBehaviour) || c.destroyed_) continue;
				var m = FindMethod(c.GetType(), method, value);
				if (m == null) continue;
				got = true;
				Call(c, m, value);
			}
			return got;
		}

		// ---- application messages
		internal static void SendToAll(string name, object value)
		{
			foreach (var mb in behaviours_.ToArray())
			{
				if (mb.destroyed_ || !mb.awoken_ || !mb.game_object_.activeInHierarchy) continue;
				var m = FindMethod(mb.GetType(), name, value);
				if (m != null) Call(mb, m, value);
			}
		}
	}
}
