// Stand-in for the Unity engine: UnityEngine.Input and Touch, a desktop with no touches or buttons pressed (touches reach NGUI through its UICamera stand-in); a key is down for the frame after PressKey (stubs/Player and tests).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class Input
	{
		public static Vector3 mousePosition { get { return Vector3.zero; } }
		public static Touch[] touches { get { return new Touch[0]; } }
		static readonly HashSet<KeyCode> keys_down_ = new HashSet<KeyCode>();

		public static bool GetKeyDown(KeyCode key) { return keys_down_.Contains(key); }

		/// The key goes down in the next frame that runs (as a device hands its back key to the engine as Escape).
		public static void PressKey(KeyCode key) { keys_down_.Add(key); }

		internal static void EndFrame() { keys_down_.Clear(); }
		public static bool GetMouseButtonUp(int button) { return false; }
	}

	public partial struct Touch
	{
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4,
	}

	public enum KeyCode
	{
		Escape = 27,
		R = 114,
		S = 115,
	}
}
