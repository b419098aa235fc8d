using UnityEngine;

public class BillboardEffect : MonoBehaviour
{
	Transform target_;
	Vector3 euler_angle = Vector3.zero;
	Transform cached_transform_;

	public bool billboad_horizontal_ = false;
	public bool billboad_vertical_ = false;

	public Transform target
	{
		set { target_ = value; }
	}

	private void Start()
	{
		cached_transform_ = transform;
	}

	/// <summary>
	/// Runs after Update so the turn uses this frame's final positions.
	/// </summary>
	private void LateUpdate()
	{
		if (target_ != null && (billboad_horizontal_ || billboad_vertical_))
		{
			// The rotation is applied to this object; axes not enabled keep this
			// object's previous angles.
			euler_angle = cached_transform_.eulerAngles;
			cached_transform_.LookAt(target_);
			Vector3 new_angle = cached_transform_.eulerAngles;
			if (!billboad_horizontal_)
			{
				new_angle.y = euler_angle.y;
			}
			if (!billboad_vertical_)
			{
				new_angle.x = euler_angle.x;
			}
			// Roll is always kept, so this object never tilts sideways.
			new_angle.z = euler_angle.z;
			cached_transform_.eulerAngles = new_angle;
		}
	}
}
