/*
 * Placement and pose values for one view-mode character; both motion ids default to 1.
 */
using UnityEngine;

public class ViewMakeCharaParam
{
	public int x;
	public int z;
	public int angle_h_;
	public int angle_v_;
	public int rotation_;
	public int eye_delta_x_;
	public int eye_delta_y_;
	public int target_x_;
	public int target_y_;
	public int target_z_;
	public int play_motion_id_ = 1;
	public int play_facial_id_ = 1;
}
