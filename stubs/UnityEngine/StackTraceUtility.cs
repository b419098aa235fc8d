// Stand-in for the Unity engine: UnityEngine.StackTraceUtility, stack traces as text.
using System;
using System.Diagnostics;

namespace UnityEngine
{
	public static partial class StackTraceUtility
	{
		public static string ExtractStackTrace() { return new StackTrace(1, true).ToString(); }
		public static string ExtractStringFromException(object exception) { return exception == null ? "" : exception.ToString(); }
	}
}
