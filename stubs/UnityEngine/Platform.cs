// Stand-in for the Unity engine: UnityEngine.RuntimePlatform and NetworkReachability, the values that Application reports.
using System;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13,
	}

	public enum NetworkReachability
	{
		NotReachable = 0,
		ReachableViaLocalAreaNetwork = 2,
	}
}
