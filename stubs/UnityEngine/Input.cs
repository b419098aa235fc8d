// Stand-in for the Unity engine: UnityEngine.Input and Touch, a desktop with no touches, keys or buttons pressed (touches reach NGUI through its UICamera stand-in).
using System;

namespace UnityEngine
{
	public static partial class Input
	{
		public static Vector3 mousePosition { get { return Vector3.zero; } }
		public static Touch[] touches { get { return new Touch[0]; } }
		public static bool GetKeyDown(KeyCode key) { return false; }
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
		R = 114,
		S = 115,
	}
}
