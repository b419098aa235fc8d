// Stand-in for the Unity engine: UnityEngine.SceneManagement, a load making the scene's root component from the scene table.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single = 0,
	}

	public struct Scene
	{
		internal string name_;
		public string name { get { return name_; } }
		public GameObject[] GetRootGameObjects() { return EngineLoop.Roots().ConvertAll(t => t.gameObject).ToArray(); }
	}

	/// A load destroys the objects not kept with DontDestroyOnLoad, then makes the root component that the scene table
	/// (sceneRoots, filled by stubs/Player) names for the scene, on a new object named as sceneRootNames names it.
	public static class SceneManager
	{
		/// The scene table: scene name -> the root component that loading it makes.
		public static readonly Dictionary<string, Type> sceneRoots = new Dictionary<string, Type>();
		/// Scene name -> the name of its root object (where none is given: the scene's name).
		public static readonly Dictionary<string, string> sceneRootNames = new Dictionary<string, string>();

		public static event Action<Scene, LoadSceneMode> sceneLoaded;
		/// Raised by a load with the scene's root object while it is still inactive: what the scene holds beyond its
		/// objects' blank placeholders is set here (by stubs/Player) before any of them wakes, as the engine reads a
		/// scene whole before it wakes it.
		public static event Action<Scene, GameObject> sceneMade;

		static readonly List<KeyValuePair<string, AsyncOperation>> pending_ = new List<KeyValuePair<string, AsyncOperation>>();
		static string active_ = "";

		public static Scene GetActiveScene() { return new Scene { name_ = active_ }; }

		/// Loads at the end of the current frame, as the engine does.
		public static void LoadScene(string name) { LoadSceneAsync(name); }
		public static AsyncOperation LoadSceneAsync(string name)
		{
			var op = new AsyncOperation();
			pending_.Add(new KeyValuePair<string, AsyncOperation>(name, op));
			return op;
		}

		internal static void RunPendingLoads()
		{
			var loads = pending_.ToArray();
			pending_.Clear();
			foreach (var load in loads)
			{
				foreach (var t in EngineLoop.Roots().ToArray())
					if (!t.gameObject.keep_on_load_) EngineLoop.DestroyNow(t.gameObject);
				active_ = load.Key;
				if (sceneRoots.TryGetValue(load.Key, out var root))
				{
					var go = new GameObject(sceneRootNames.TryGetValue(load.Key, out var name) ? name : load.Key);
					go.SetActive(false);
					EngineLoop.MakeComponent(go, root);
					sceneMade?.Invoke(new Scene { name_ = load.Key }, go);
					go.SetActive(true);
				}
				else Debug.LogWarning("Scene '" + load.Key + "' is not in the scene table: it is loaded empty.");
				load.Value.Complete();
				sceneLoaded?.Invoke(new Scene { name_ = load.Key }, LoadSceneMode.Single);
			}
		}

		/// A new play: no scene, no table and no handler left from the last one.
		internal static void Reset()
		{
			pending_.Clear();
			active_ = "";
			sceneRoots.Clear();
			sceneRootNames.Clear();
			sceneLoaded = null;
			sceneMade = null;
		}
	}
}
