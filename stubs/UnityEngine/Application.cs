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

		public static string persistentDataPath { get { return Dir(Path.Combine(Root, "persistent")); } }
		public static string temporaryCachePath { get { return Dir(Path.Combine(Root, "cache")); } }
		public static string dataPath { get { return Dir(Path.Combine(Root, "data")); } }
		public static string streamingAssetsPath { get { return Dir(Path.Combine(dataPath, "StreamingAssets")); } }

		public static RuntimePlatform platform { get { return (RuntimePlatform)13; } }	// LinuxPlayer
		public static bool isEditor { get { return false; } }
		public static bool isMobilePlatform { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static bool isFocused { get { return true; } }
		public static string version { get { return "1.0"; } }
		public static string unityVersion { get { return "5.6.0f1"; } }
		public static string productName { get { return "Game"; } }
		public static string identifier { get { return "game"; } }
		public static SystemLanguage systemLanguage { get { return SystemLanguage.Japanese; } }
		public static int targetFrameRate { get; set; } = -1;
		public static bool runInBackground { get; set; }
		public static NetworkReachability internetReachability { get { return (NetworkReachability)2; } }	// ReachableViaLocalAreaNetwork

		/// No licence is held here, so the engine's Pro licence check answers no.
		public static bool HasProLicense() { return false; }

		public static void OpenURL(string url) { }
		public static void CaptureScreenshot(string filename) { }
		public static void CaptureScreenshot(string filename, int superSize) { }

		public static void Quit()
		{
			if (EngineLoop.quitRequested) return;
			EngineLoop.quitRequested = true;
			EngineLoop.SendToAll("OnApplicationQuit", null);
			PlayerPrefs.Save();
		}

		internal static void Reset() { root_ = null; }
	}

	public enum SystemLanguage
	{
		English = 10,
		Japanese = 22,
		Unknown = 42,
	}
}
