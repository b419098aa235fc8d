/*
 * Places a circle mark on the UI over a target character, set by SetTarget; SetHeight does nothing
 * until a target is set.
 */
using UnityEngine;

public class ActionMarker : MonoBehaviour
{
	// アクションが選択されたときに付けるおまけの丸いマーク
	[SerializeField]
	private Transform circle_action_tf_;
	
	private CharacterControl target_ = null;
	
	public void SetTarget(CharacterControl target)
	{
		target_ = target;
	}
	
	public void SetHeight()
	{
		if(target_ != null)
		{
			Vector3 pos = target_.tf_HpGauge_.position;
			// Halves only the world y before projecting; for example, a gauge at y 3.0 projects
			// from y 1.5.
			pos.y /= 2;
			Vector3 screen_pos = target_.GetManager.maya_camera.mayacamera.WorldToScreenPoint(pos);
	        // The point goes from world to screen through the battle camera, then back to world
	        // through the UI camera, so the mark overlays the character.
	        Vector3 ui_pos = target_.GetManager.battle_main.ui_camera.ScreenToWorldPoint(screen_pos);
			
			circle_action_tf_.position = ui_pos;
		}
	}

	public void CircleActionChangeActive(bool flag)
	{
		circle_action_tf_.gameObject.SetActive(flag);
	}
}
