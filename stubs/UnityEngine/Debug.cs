// Stand-in for the Unity engine: UnityEngine.Debug, writing the log to the console.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		/// This stands for a release player, not a development build.
		public static bool isDebugBuild { get { return false; } }

		/// Each line logged goes here too (tests may watch it); the console always gets it.
		public static event Action<LogType, string> logged;

		static void Write(LogType type, object message)
		{
			var text = message == null ? "Null" : message.ToString();
			var line = type == LogType.Log ? text : type + ": " + text;
			(type == LogType.Log ? Console.Out : Console.Error).WriteLine(line);
			logged?.Invoke(type, text);
		}

		public static void Log(object message) { Write(LogType.Log, message); }
		public static void LogWarning(object message) { Write(LogType.Warning, message); }
		public static void LogError(object message) { Write(LogType.Error, message); }
		public static void LogError(object message, Object context) { Write(LogType.Error, message); }
		public static void LogException(Exception exception) { Write(LogType.Exception, exception); }
		public static void LogException(Exception exception, Object context) { Write(LogType.Exception, exception); }
	}

	public enum LogType
	{
		Error = 0,
		Warning = 2,
		Log = 3,
		Exception = 4,
	}
}
