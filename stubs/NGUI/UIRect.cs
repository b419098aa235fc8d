// Stand-in for the NGUI toolkit: UIRect, the base of widgets and panels (alpha, cached transform, anchors kept as plain state).
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	/// One edge's anchor: what it follows and its offsets, kept as set (nothing is laid out from it).
	public class AnchorPoint
	{
		public Transform target;	//!< followed transform, null when the edge is free
		public int absolute = 0;	//!< pixel offset from the target's side
	}

	public AnchorPoint leftAnchor = new AnchorPoint();
	public AnchorPoint rightAnchor = new AnchorPoint();
	public AnchorPoint bottomAnchor = new AnchorPoint();
	public AnchorPoint topAnchor = new AnchorPoint();

	protected Transform mTrans;	//!< this object's transform, cached on Awake

	public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }

	public abstract float alpha { get; set; }

	/// Anchors all four edges to t, keeping their offsets.
	public void SetAnchor(Transform t)
	{
		leftAnchor.target = t;
		rightAnchor.target = t;
		bottomAnchor.target = t;
		topAnchor.target = t;
	}

	/// Anchors are plain state here: nothing is cached from their targets, so nothing needs refreshing.
	public void ResetAnchors() { }

	protected virtual void Awake() { mTrans = transform; }
	protected virtual void OnEnable() { }
	/// Anchors are plain state, so a frame only refreshes the cached transform.
	protected void Update() { if (mTrans == null) mTrans = transform; }
}
