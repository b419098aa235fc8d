/*
 * Suppresses hover visuals by overriding the button's hover handler with an empty one.
 */
using UnityEngine;

public class UIButtonNonOver : UIButton
{
	protected override void OnHover(bool isOver)
	{
	}
}
