/*
 * Tracks which child of target_trs is closest to this object's position, or was centred by the
 * centre-on-child component. onHovered fires only when that object changes. While the scroll view
 * is dragged, the press is released if the pointer goes left of or above a limit marker, and the
 * hover check is skipped for that frame.
 */
using UnityEngine;

public class GetHoveredObject : MonoBehaviour
{
	public GetHoveredObject.OnHovered onHovered;
	public Transform target_trs;
	[SerializeField]
	private Transform drag_max_pos_trs_;
	public GameObject current_hovered_object_;
	[SerializeField]
	private UIScrollView scroll_view;
	[SerializeField]
	private UICenterOnChild centor_on_child_;

	public bool out_range_
	{
		get;
		set;
	}

	private void Awake()
	{
		centor_on_child_.onCenter += new UICenterOnChild.OnCenterCallback(onCenter);
	}

	private void Hovered()
	{
		if (this.onHovered != null) {
			this.onHovered();
		}
	}

	private void onCenter(GameObject target)
	{
		if (target != null && target != current_hovered_object_) {
			this.current_hovered_object_ = target;
			this.Hovered();
		}
	}

	private void LateUpdate()
	{
		if (this.scroll_view.isDragging) {
			Vector3 pos = UICamera.currentCamera.WorldToScreenPoint(this.drag_max_pos_trs_.position);
			Vector2 event_pos = UICamera.lastEventPosition;
			// Screen y grows upward, so a larger y means the pointer is above the limit marker.
			if (event_pos.x < pos.x || event_pos.y > pos.y) {
				this.out_range_ = true;
				this.scroll_view.Press(false);
				return;
			}
			this.out_range_ = false;
		}
		this.CheckHovered();
	}

	public void CheckHovered()
	{
		// Squared distances give the same nearest child without a square root. Inactive children
		// are ignored, and with no active children the current object is kept.
		float sqr_distance = float.MaxValue;
		Transform trs = null;
		int     index = 0;
		int     max_index = this.target_trs.childCount;
		int     active_num = 0;

		for (; index < max_index; index++) {
			Transform child = this.target_trs.GetChild(index);
			if (!child.gameObject.activeInHierarchy)
				continue;
			float distance = Vector3.SqrMagnitude(child.position - base.transform.position);
			if (distance < sqr_distance) {
				sqr_distance = distance;
				trs = child;
			}
			active_num++;
		}

		if (trs == null)
			return;
		GameObject gameObject = trs.gameObject;
		if (gameObject != null && gameObject != this.current_hovered_object_) {
			this.current_hovered_object_ = gameObject;
			this.Hovered();
		}
	}

	public delegate void OnHovered();
}
