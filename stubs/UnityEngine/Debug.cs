// Stand-in for the Unity engine: UnityEngine.Debug, writing the log to the console.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static bool isDebugBuild { get { return true; } }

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
		public static void Log(object message, Object context) { Write(LogType.Log, message); }
		public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(format, args)); }
		public static void LogWarning(object message) { Write(LogType.Warning, message); }
		public static void LogWarning(object message, Object context) { Write(LogType.Warning, message); }
		public static void LogWarningFormat(string format, params object[] args) { Write(LogType.Warning, string.Format(format, args)); }
		public static void LogError(object message) { Write(LogType.Error, message); }
		public static void LogError(object message, Object context) { Write(LogType.Error, message); }
		public static void LogErrorFormat(string format, params object[] args) { Write(LogType.Error, string.Format(format, args)); }
		public static void LogException(Exception exception) { Write(LogType.Exception, exception); }
		public static void LogException(Exception exception, Object context) { Write(LogType.Exception, exception); }
		public static void Assert(bool condition) { if (!condition) Write(LogType.Assert, "Assertion failed"); }
		public static void Assert(bool condition, object message) { if (!condition) Write(LogType.Assert, message); }
		public static void Break() { }
	}

	public enum LogType
	{
		Error = 0,
		Assert = 1,
		Warning = 2,
		Log = 3,
		Exception = 4,
	}
}
