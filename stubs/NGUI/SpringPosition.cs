// Stand-in for the NGUI toolkit: SpringPosition, which springs its object to a target position over frames.
using UnityEngine;

public class SpringPosition : MonoBehaviour
{
	public delegate void OnFinished();

	public Vector3 target = Vector3.zero;
	public float strength = 10f;	//!< higher is faster
	public bool worldSpace = false;
	public bool ignoreTimeScale = false;
	public OnFinished onFinished;	//!< called once the target is reached

	void Update()
	{
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		Vector3 now = worldSpace ? transform.position : transform.localPosition;
		Vector3 next = Vector3.Lerp(now, target, 1f - (float)System.Math.Exp(-strength * delta));
		bool done = (next - target).sqrMagnitude < 0.0001f;
		if (done) next = target;
		if (worldSpace) transform.position = next;
		else transform.localPosition = next;
		if (!done) return;
		enabled = false;
		if (onFinished != null) onFinished();
	}
}
