// Stand-in for the Unity engine: UnityEngine.Time, advanced a fixed step by each frame of EngineLoop.
namespace UnityEngine
{
	public static class Time
	{
		static float time_scale_ = 1f;

		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float time { get; private set; }
		public static float unscaledTime { get; private set; }
		/// <summary>
		/// Here this moves by fixed frame steps, not by the wall clock as in Unity.
		/// </summary>
		public static float realtimeSinceStartup { get { return unscaledTime; } }
		public static int frameCount { get; private set; }
		public static float timeScale
		{
			get { return time_scale_; }
			set { time_scale_ = value < 0f ? 0f : value; }
		}

		internal static void Advance()
		{
			++frameCount;
			unscaledDeltaTime = EngineLoop.FrameSeconds;
			deltaTime = unscaledDeltaTime * time_scale_;
			unscaledTime += unscaledDeltaTime;
			time += deltaTime;
		}

		internal static void Reset()
		{
			time_scale_ = 1f;
			deltaTime = unscaledDeltaTime = time = unscaledTime = 0f;
			frameCount = 0;
		}
	}
}
