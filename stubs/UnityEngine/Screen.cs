// Stand-in for the Unity engine: UnityEngine.Screen, a fixed 1280x720 landscape screen.
using System;

namespace UnityEngine
{
	public static partial class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
		// seconds before the screen dims, or one of SleepTimeout's values
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public static partial class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public enum ScreenOrientation
	{
		Portrait = 1,
		PortraitUpsideDown = 2,
		LandscapeLeft = 3,
		LandscapeRight = 4,
	}
}
