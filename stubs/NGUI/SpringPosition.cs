// Stand-in for the NGUI toolkit: SpringPosition, which springs its object to a target position over frames.
using UnityEngine;

public class SpringPosition : MonoBehaviour
{
	public delegate void OnFinished();

	public Vector3 target = Vector3.zero;	//!< local position to reach
	public float strength = 10f;	//!< higher is faster
	public OnFinished onFinished;	//!< called once the target is reached

	void Update()
	{
		Vector3 now = transform.localPosition;
		Vector3 next = Vector3.Lerp(now, target, 1f - (float)System.Math.Exp(-strength * Time.deltaTime));
		bool done = (next - target).sqrMagnitude < 0.0001f;
		if (done) next = target;
		transform.localPosition = next;
		if (!done) return;
		enabled = false;
		if (onFinished != null) onFinished();
	}
}
