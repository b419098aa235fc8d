/*
 * Shows a selection window spanning two world-space targets. Its width is scaled from their
 * distance on screen, and each frame its body follows a world position projected into UI space.
 * Button input is put into popup mode while it is shown and restored when it closes.
 */
using Battle;
using System;
using UnityEngine;

public class CommandBattlePlayerSelect : BattleUIBase
{
	private const float SPRITE_OFFSET = 30f;
	private const float SPRITE_WIDTH_HALF = 125f;
	private const float SPRITE_WIDTH = 250f;

	[SerializeField]
	private Transform body_;

	[SerializeField]
	private Transform window_body;

	[SerializeField]
	private UISprite mask_sprite;

	[SerializeField]
	private Transform right_outside_;

	[SerializeField]
	private Transform left_outside_;

	private Vector3 target_pos = Vector3.zero;

	/// <summary>
	/// Backing delegate for call_back_; OnCancel invokes it once and then drops every handler.
	/// </summary>
	private Action chg;

	public event Action call_back_
	{
		add
		{
			this.chg += value;
		}
		remove
		{
			this.chg -= value;
		}
	}
	
	private void OnCancel()
	{
		if (this.chg != null) {
			this.chg();
			this.chg = null;
		}
	}

	public void SetSelectTarget(Transform left, Transform right, Vector3 pos)
	{
		GameSystem.instance.button_system.state = ButtonState.Popup;
		Vector3 left_pos = ui_control.battle_main.maya_camera.mayacamera.WorldToScreenPoint(left.position);
		left_pos = ui_control.ui_camera.ScreenToWorldPoint(left_pos);
		Vector3 right_pos = ui_control.battle_main.maya_camera.mayacamera.WorldToScreenPoint(right.position);
		right_pos = ui_control.ui_camera.ScreenToWorldPoint(right_pos);
		// The distance in UI-camera world units is scaled by 2.5 and rounded up to a whole number
		// of sprite widths.
		float distance = Vector3.Distance(left_pos, right_pos) * 2.5f;
		this.WindowSize(Mathf.CeilToInt(distance));
		this.target_pos = pos;
		this.body_.gameObject.SetActive(true);
	}

	private void WindowSize(int distance)
	{
		// A zero distance is raised to 1, so the window never collapses.
		if (distance == 0)
			distance = 1;
		// For example, a distance of 2 gives a mask width of 30*2 + 250*2 = 560, with the outside
		// markers at ±(30 + 125*2) = ±280.
		mask_sprite.width             = (int)(CommandBattlePlayerSelect.SPRITE_OFFSET * 2f + CommandBattlePlayerSelect.SPRITE_WIDTH * (float)distance);
		this.right_outside_.localPosition = Vector3.right * (float)((int)(CommandBattlePlayerSelect.SPRITE_OFFSET + CommandBattlePlayerSelect.SPRITE_WIDTH_HALF * (float)distance));
		this.left_outside_.localPosition   = Vector3.left * (float)((int)(CommandBattlePlayerSelect.SPRITE_OFFSET + CommandBattlePlayerSelect.SPRITE_WIDTH_HALF * (float)distance));
	}

	public void WindowClose()
	{
		GameSystem.instance.button_system.state = ButtonState.All;
		this.body_.gameObject.SetActive(false);
	}
	
	private void Update()
	{
		if (this.body_.gameObject.activeSelf) {
			Vector3 pos = ui_control.battle_main.maya_camera.mayacamera.WorldToScreenPoint(this.target_pos);
			// The screen position is floored to whole values before conversion to UI space.
			pos.x = Mathf.Floor(pos.x);
			pos.y = Mathf.Floor(pos.y);
			pos.z = Mathf.Floor(pos.z);
			this.window_body.position = ui_control.ui_camera.ScreenToWorldPoint(pos);
		}
	}
}
