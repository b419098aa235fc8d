// Stand-in for the Unity engine: UnityEngine.Application, the running program (paths under GAME_DATA_DIR, platform, quit).
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		static string root_;

		/// The data folder: the setting GAME_DATA_DIR, else a folder under the system's temp folder.
		static string Root
		{
			get
			{
				if (root_ == null)
				{
					var dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
					root_ = string.IsNullOrEmpty(dir) ? Path.Combine(Path.GetTempPath(), "game-data") : Path.GetFullPath(dir);
				}
				return root_;
			}
		}
		static string Dir(string path)
		{
			Directory.CreateDirectory(path);
			return path;
		}

		/// The app's own folder, as a device has it on its storage (Android/data/ and the app's name): its files and cache
		/// folders lie there, and the game keeps its auth file in the storage's Android/data/ folder above it.
		static string AppDir { get { return Path.Combine(Root, "Android", "data", "app"); } }

		public static string persistentDataPath { get { return Dir(Path.Combine(AppDir, "files")); } }
		public static string temporaryCachePath { get { return Dir(Path.Combine(AppDir, "cache")); } }
		public static string dataPath { get { return Dir(Path.Combine(Root, "data")); } }

		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static bool isPlaying { get { return true; } }
		public static string version { get { return "1.0"; } }
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

		/// No licence is held here, so the engine's Pro licence check answers no.
		public static bool HasProLicense() { return false; }

		public static void OpenURL(string url) { }
		public static void CaptureScreenshot(string filename) { }

		public static void Quit()
		{
			if (EngineLoop.quitRequested) return;
			EngineLoop.quitRequested = true;
			EngineLoop.SendToAll("OnApplicationQuit", null);
			PlayerPrefs.Save();
		}

		internal static void Reset() { root_ = null; }
	}
}
