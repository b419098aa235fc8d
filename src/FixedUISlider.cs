/*
 * Slider that, after the base thumb placement, copies the cross-axis coordinate from the
 * foreground widget, or zero without one, keeping the thumb on that line.
 */
using UnityEngine;


public class FixedUISlider : UISlider {
	override protected void SetThumbPosition(Vector3 worldPos) {
		base.SetThumbPosition(worldPos);
		
		Vector3 localPos = thumb.localPosition;
		Vector3 fore_localPos = foregroundWidget != null
				? foregroundWidget.transform.localPosition
				: Vector3.zero;
		if( isHorizontal ) {
			localPos.y = fore_localPos.y;
		}
		else {
			localPos.x = fore_localPos.x;
		}
		thumb.localPosition = localPos;
	}
}
