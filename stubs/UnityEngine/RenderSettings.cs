// Stand-in for the Unity engine: UnityEngine.RenderSettings, the scene's fog settings kept as plain values.
using System;

namespace UnityEngine
{
	public static partial class RenderSettings
	{
		public static bool fog { get; set; }
		public static Color fogColor { get; set; } = new Color(0.5f, 0.5f, 0.5f, 1f);
		public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;
		public static float fogDensity { get; set; } = 0.01f;
		public static float fogStartDistance { get; set; }
		public static float fogEndDistance { get; set; } = 300f;
	}

	public enum FogMode
	{
		Linear = 1,
		Exponential = 2,
		ExponentialSquared = 3,
	}
}
