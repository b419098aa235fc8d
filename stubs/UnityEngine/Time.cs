// Stand-in for the Unity engine: UnityEngine.Time, advanced a fixed step by each frame of EngineLoop.
namespace UnityEngine
{
	public static class Time
	{
		static float time_scale_ = 1f;

		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float time { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float timeSinceLevelLoad { get { return time - level_load_time_; } }
		public static float realtimeSinceStartup { get { return unscaledTime; } }
		public static int frameCount { get; private set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float maximumDeltaTime { get; set; } = 1f / 3f;
		public static float timeScale
		{
			get { return time_scale_; }
			set { time_scale_ = value < 0f ? 0f : value; }
		}
		static float level_load_time_;

		internal static void Advance()
		{
			++frameCount;
			unscaledDeltaTime = EngineLoop.FrameSeconds;
			deltaTime = unscaledDeltaTime * time_scale_;
			unscaledTime += unscaledDeltaTime;
			time += deltaTime;
		}

		internal static void LevelLoaded() { level_load_time_ = time; }

		internal static void Reset()
		{
			time_scale_ = 1f;
			deltaTime = unscaledDeltaTime = time = unscaledTime = level_load_time_ = 0f;
			frameCount = 0;
		}
	}
}
