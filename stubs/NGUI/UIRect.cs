// Stand-in for the NGUI toolkit: UIRect, the base of widgets and panels (alpha, cached transform, anchors kept as plain state).
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	/// One edge's anchor: what it follows and its offsets, kept as set (nothing is laid out from it).
	public class AnchorPoint
	{
		public Transform target;	//!< followed transform, null when the edge is free
		public float relative = 0f;	//!< 0..1 point of the target's side
		public int absolute = 0;	//!< pixel offset from that point
	}

	public AnchorPoint leftAnchor = new AnchorPoint();
	public AnchorPoint rightAnchor = new AnchorPoint();
	public AnchorPoint bottomAnchor = new AnchorPoint();
	public AnchorPoint topAnchor = new AnchorPoint();

	protected Transform mTrans;	//!< this object's transform, cached on Awake

	public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }
	public GameObject cachedGameObject { get { return gameObject; } }

	public abstract float alpha { get; set; }

	protected virtual void Awake() { mTrans = transform; }
	protected virtual void OnEnable() { }
	protected virtual void OnDisable() { }
	/// Anchors are plain state, so a frame only refreshes the cached transform.
	protected void Update() { if (mTrans == null) mTrans = transform; }
}
