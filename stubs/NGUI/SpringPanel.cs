// Stand-in for the NGUI toolkit: SpringPanel, which springs a panel (and its scroll view) to a target position over frames.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public Vector3 target = Vector3.zero;	//!< local position to reach
	public float strength = 10f;	//!< higher is faster
	public OnFinished onFinished;	//!< called once the target is reached

	/// Starts (or retargets) the spring on go and returns it; its onFinished is cleared.
	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}

	void Update()
	{
		Transform t = transform;
		Vector3 now = t.localPosition;
		Vector3 next = Vector3.Lerp(now, target, 1f - (float)System.Math.Exp(-strength * Time.unscaledDeltaTime));
		bool done = (next - target).sqrMagnitude < 0.01f;
		if (done) next = target;

		// The panel's content moves while its clip region stays where it was on screen.
		Vector3 offset = next - now;
		UIScrollView sv = GetComponent<UIScrollView>();
		if (sv != null) sv.MoveRelative(offset);
		else
		{
			t.localPosition = next;
			UIPanel panel = GetComponent<UIPanel>();
			if (panel != null) panel.clipOffset -= new Vector2(offset.x, offset.y);
		}
		if (!done) return;
		enabled = false;
		if (onFinished != null) onFinished();
	}
}
