// Stand-in for the Unity engine: UnityEngine.SceneManagement — a scene load replaces the objects not kept with
// DontDestroyOnLoad by the scene's root component, taken from the scene table (sceneRoots) that stubs/Player fills.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single = 0,
		Additive = 1,
	}

	public struct Scene
	{
		internal string name_;
		public string name { get { return name_; } }
		public string path { get { return name_ == null ? "" : "Assets/Scenes/" + name_ + ".unity"; } }
		public bool isLoaded { get { return name_ != null; } }
		public bool IsValid() { return name_ != null; }
		public GameObject[] GetRootGameObjects()
		{
			var list = new List<GameObject>();
			foreach (var t in EngineLoop.Roots()) list.Add(t.gameObject);
			return list.ToArray();
		}
	}

	public static class SceneManager
	{
		/// The scene table: scene name -> the root component that loading it makes (on a new object named after it).
		public static readonly Dictionary<string, Type> sceneRoots = new Dictionary<string, Type>();

		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		class Load
		{
			public string name;
			public LoadSceneMode mode;
			public AsyncOperation op;
		}
		static readonly List<Load> pending_ = new List<Load>();
		static string active_;

		public static Scene GetActiveScene() { return new Scene { name_ = active_ ?? "" }; }
		public static int sceneCount { get { return 1; } }

		/// Loads at the end of the current frame, as the engine does.
		public static void LoadScene(string name) { LoadScene(name, LoadSceneMode.Single); }
		public static void LoadScene(string name, LoadSceneMode mode) { pending_.Add(new Load { name = name, mode = mode }); }
		public static AsyncOperation LoadSceneAsync(string name) { return LoadSceneAsync(name, LoadSceneMode.Single); }
		public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode)
		{
			var op = new AsyncOperation();
			pending_.Add(new Load { name = name, mode = mode, op = op });
			return op;
		}

		internal static void RunPendingLoads()
		{
			foreach (var load in pending_.ToArray())
			{
				if (load.op != null && !load.op.allowSceneActivation)
				{
					load.op.progress_ = 0.9f;
					continue;
				}
				pending_.Remove(load);
				Make(load.name, load.mode);
				load.op?.Complete();
			}
		}

		static void Make(string name, LoadSceneMode mode)
		{
			if (mode == LoadSceneMode.Single)
				foreach (var t in EngineLoop.Roots().ToArray())
					if (!t.gameObject.keep_on_load_) EngineLoop.DestroyNow(t.gameObject);
			if (mode == LoadSceneMode.Single || active_ == null) active_ = name;
			if (sceneRoots.TryGetValue(name, out var root)) new GameObject(name, root);
			else Debug.LogWarning("Scene '" + name + "' is not in the scene table: it is loaded empty.");
			Time.LevelLoaded();
			sceneLoaded?.Invoke(new Scene { name_ = name }, mode);
		}

		internal static void Reset()
		{
			pending_.Clear();
			active_ = null;
		}
	}
}
