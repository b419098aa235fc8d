// Stand-in for the Unity engine: UnityEngine.SystemInfo, what the machine tells of itself.
using System;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public static partial class SystemInfo
	{
		public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
		public static string deviceModel { get { return RuntimeInformation.OSArchitecture + " desktop"; } }
	}
}
