// Stand-in for the Unity engine: UnityEngine.Debug, writing the log to the console.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		/// This stands for a release player, not a development build.
		public static bool isDebugBuild { get { return false; } }

		/// A plain line goes to standard output; a warning, error or exception to standard error under its kind.
		static void Write(string kind, object message)
		{
			var text = message == null ? "Null" : message.ToString();
			if (kind == null) Console.Out.WriteLine(text);
			else Console.Error.WriteLine(kind + ": " + text);
		}

		public static void Log(object message) { Write(null, message); }
		public static void LogWarning(object message) { Write("Warning", message); }
		public static void LogError(object message) { Write("Error", message); }
		public static void LogError(object message, Object context) { Write("Error", message); }
		public static void LogException(Exception exception) { Write("Exception", exception); }
		public static void LogException(Exception exception, Object context) { Write("Exception", exception); }
	}
}
