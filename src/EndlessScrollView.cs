/*
 * Scroll view whose bounds come from the endless scroll's index range, not from the widgets that
 * currently exist. This lets the scroll extent cover every virtual item. The movement checks
 * compare those bounds, widened by soft-clip edges, against the panel size.
 */
using UnityEngine;

using Common.UI;

public class EndlessScrollView : UIScrollView {
	[SerializeField]
	[Space(10)]
	private EndlessScroll endless_scroll_;

	[SerializeField]
	private EndlessScrollElementController controller_;

    public override bool shouldMoveVertically { 
		get {
			float val = bounds.size.y;
			
			if( mPanel == null ) {
				mPanel = GetComponent<UIPanel>();
			}
			if( mPanel.clipping == UIDrawCall.Clipping.SoftClip ) {
				val += mPanel.clipSoftness.y * 2f;
			}
			
			// Scrolling is allowed only when content plus both soft-clip edges beats the panel
			// after rounding. For example, 500 + 2×10 = 520 against a 510 panel gives 10 > 0.
			return Mathf.RoundToInt(val - mPanel.height) > 0.0;
		}
	}

	public override bool shouldMoveHorizontally { 
		get {
			float val = bounds.size.x;
			
			if( mPanel == null ) {
				mPanel = GetComponent<UIPanel>();
			}
			if( mPanel.clipping == UIDrawCall.Clipping.SoftClip ) {
				val += mPanel.clipSoftness.x * 2f;
			}
			
			return Mathf.RoundToInt(val - mPanel.width) > 0.0;
		}
	}
	
    public override Bounds bounds {
        get {
			// The result is cached until the flag is reset, as UIScrollView.InvalidateBounds does.
			if( mCalculatedBounds ) {
				return mBounds;
			}

			if(( controller_ == null ) || ( controller_.object_to_spawn_ == null )) {
				return base.bounds;
			}
			
			mCalculatedBounds = true;
			mTrans = transform;
			
			Bounds calc = NGUIMath.CalculateRelativeWidgetBounds( mTrans );
			Bounds bounds_upper_limit = NGUIMath.CalculateAbsoluteWidgetBounds( controller_.object_to_spawn_.transform );
			
			// Extent is itemSize times the inclusive item count: itemSize 100 with indices 0 to 9
			// gives 1000.
			int upper_limit = endless_scroll_.itemSize * ( endless_scroll_.maxIndex - endless_scroll_.minIndex + 1 );
			
			if( movement == Movement.Horizontal ) {
				calc.size = new Vector3( upper_limit, calc.size.y );

				// With extent 1000, item width 100 and offset 0, the center is -450, so the box
				// spans -950 to 50. It starts half an item past the origin and extends in the
				// negative direction.
				calc.center = new Vector3(
						- ( upper_limit / 2f ) + bounds_upper_limit.size.x / 2f + endless_scroll_.transform.localPosition.x,
						calc.center.y );
			}
			else {
				calc.size = new Vector3( calc.size.x, upper_limit );
				
				calc.center = new Vector3(
						calc.center.x,
						- ( upper_limit / 2f ) + bounds_upper_limit.size.y / 2f + endless_scroll_.transform.localPosition.y );
			}

			mBounds = calc;

			return mBounds;
        }
    }
}
