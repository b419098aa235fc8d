using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace Game.Tests.Core
{
	// The engine stand-in keeps saved data and PlayerPrefs under the folder of the setting GAME_DATA_DIR, by default one
	// folder under the system's temp folder. A test run is a device of its own: unless the setting is given, it gets a
	// folder of its own, so that test runs going on at the same time don't read each other's saves.
	static class DeviceFolder
	{
		[ModuleInitializer]
		internal static void Set()
		{
			if (!string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_DATA_DIR"))) return;
			string dir = Path.Combine(Path.GetTempPath(), "game-data-test-" + Environment.ProcessId);
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
			AppDomain.CurrentDomain.ProcessExit += (sender, args) =>
			{
				try { Directory.Delete(dir, true); }
				catch (IOException) { }
			};
		}

		/// A new player's device: no auth id kept by the tests before.
		internal static void ForgetAuthId()
		{
			foreach (string file in Directory.GetFiles(Seven.GetAuthIdFilePath(), "*.auth")) File.Delete(file);
		}
	}
}
