// Stand-in for the NGUI toolkit: RealTime, the time between frames whatever the time scale.
using UnityEngine;

public static class RealTime
{
	public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}
