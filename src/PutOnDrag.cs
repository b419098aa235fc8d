/*
 * Draggable item that snaps onto one of attachables_list_ with a spring. Movement is restricted to
 * one axis or free, and clamped between optional limit transforms. While dragging, a raycast at
 * the item's position tracks the hovered object and raises onHovered. On release the item attaches
 * to the dropped surface if it is listed, otherwise to the nearest listed target.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using UnityEngine;

public class PutOnDrag : UIDragDropItem{

	public delegate void OnHovered();
	public OnHovered onHovered;

	public delegate void OnFinished();
	public OnFinished onFinished;

	public delegate void OnStart();
	public OnStart onStart;

	public delegate void OnRelease();
	public OnRelease onRelease;

	public Transform attach_target_;
	public List<Transform> attachables_list_;
	public Transform max_limit_target_;
	public Transform min_limit_target_;

	[SerializeField]
	private SpringPosition sp_;
	/// <summary>
	/// Lazily adds a SpringPosition and hooks Finished; a serialized one is hooked in Start
	/// instead.
	/// </summary>
	protected SpringPosition sp {
		get {
			if( sp_ == null ) {
				sp_ = gameObject.AddComponent< SpringPosition >();
				sp_.onFinished += Finished;
			}
			return sp_;
		}
	}

	/// <summary>
	/// Compared with each raycast hit so onHovered fires only when the hovered object changes.
	/// </summary>
	private GameObject current_hovered_object_;

	public enum DraggableDirection {
		Horizontal,
		Vertical,
		Free
	}
	public DraggableDirection drag_direction_restriction_ = DraggableDirection.Horizontal;
	
	public void SetAttachPosition( Transform target ) {
		// Targets not in the list are ignored. Listed ones are snapped to instantly, with the
		// spring disabled so nothing animates.
		if( attachables_list_.Contains( target ) == false) {
			return;
		}
		
		attach_target_ = target;
		current_hovered_object_ = target.gameObject;

		transform.localPosition = target.localPosition;
		sp.target = target.localPosition;
		sp.enabled = false;
	}
	
	private void Hovered() {
		if( onHovered != null ) {
			onHovered();
		}
	}
	
	private void Finished() {
		if( onFinished != null ) {
			onFinished();
		}
	}
	
	protected override void Start() {
		base.Start();
		
		if( sp_ != null ) {
			// Removing before adding leaves a single Finished subscription even if one was already
			// present.
			sp_.onFinished -= Finished;
			sp_.onFinished += Finished;
		}
	}

	/// <summary>
	/// Starts a drag from code by running the press and drag-start handlers in order.
	/// </summary>
	public void DragStart() {
		OnPress( true );
		OnDragStart();
	}
	
	protected override void OnDragStart() {
		base.OnDragStart();
		if( onStart != null ) {
			onStart();
		}
	}

	/// <summary>
	/// Zeroes the blocked axis first, then clamps what remains.
	/// </summary>
	protected override void OnDragDropMove( Vector2 delta ) {
		switch( drag_direction_restriction_ ) {
		case DraggableDirection.Horizontal:
			delta.y = 0;
			break;
		case DraggableDirection.Vertical:
			delta.x = 0;
			break;
		default:
			break;
		}

		delta = LimitVector( delta );

		base.OnDragDropMove( delta );

		// Raycasts at the item's own screen position rather than the finger, so hovering follows
		// the item.
		var mouse = new UICamera.MouseOrTouch {
			pos = UICamera.currentCamera.WorldToScreenPoint( mTrans.position )
		};
		UICamera.Raycast( mouse );

		var hit = mouse.current;
		// A miss keeps the previous target. Any hit object becomes attach_target_, even one not in
		// attachables_list_.
		if(( hit != null ) && ( current_hovered_object_ != hit )) {
			current_hovered_object_ = hit;
			attach_target_ = current_hovered_object_.transform;
			Hovered();
		}
	}

	private Vector2 LimitVector( Vector2 delta ) {
		switch( drag_direction_restriction_ ) {
		case DraggableDirection.Horizontal:
			if( max_limit_target_ != null ) {
				// Clamps so the item stops exactly at the limit: max x 100, current 90 and delta
				// 25 become 10.
				if( max_limit_target_.localPosition.x < mTrans.localPosition.x + delta.x ) {
					delta.x = max_limit_target_.localPosition.x - mTrans.localPosition.x;
				}
			}
			if( min_limit_target_ != null ) {
				if( min_limit_target_.localPosition.x > mTrans.localPosition.x + delta.x ) {
					delta.x = min_limit_target_.localPosition.x - mTrans.localPosition.x;
				}
			}
			break;

		case DraggableDirection.Vertical:
			if( max_limit_target_ != null ) {
				var max = UICamera.currentCamera.WorldToScreenPoint( max_limit_target_.position );
				// Compares the touch's screen y with the limit first. A finger beyond the limit
				// pulls the item straight to it, whatever the delta.
				if( max.y < UICamera.currentTouch.pos.y ) {
					delta.y = max_limit_target_.localPosition.y - mTrans.localPosition.y;
				}
				else if( max_limit_target_.localPosition.y < mTrans.localPosition.y + delta.y ) {
					delta.y = max_limit_target_.localPosition.y - mTrans.localPosition.y;
				}
			}
			if( min_limit_target_ != null ) {
				var min = UICamera.currentCamera.WorldToScreenPoint( min_limit_target_.position );
				if( min.y > UICamera.currentTouch.pos.y ) {
					delta.y = min_limit_target_.localPosition.y - mTrans.localPosition.y;
				}
				else if( min_limit_target_.localPosition.y > mTrans.localPosition.y + delta.y ) {
					delta.y = min_limit_target_.localPosition.y - mTrans.localPosition.y;
				}
			}
			break;

		default:
			if( max_limit_target_ != null ) {
				if( max_limit_target_.localPosition.x < mTrans.localPosition.x + delta.x ) {
					delta.x = max_limit_target_.localPosition.x - mTrans.localPosition.x;
				}
				if( max_limit_target_.localPosition.y < mTrans.localPosition.y + delta.y ) {
					delta.y = max_limit_target_.localPosition.y - mTrans.localPosition.y;
				}
			}
			if( min_limit_target_ != null ) {
				if( min_limit_target_.localPosition.x > mTrans.localPosition.x + delta.x ) {
					delta.x = min_limit_target_.localPosition.x - mTrans.localPosition.x;
				}
				if( min_limit_target_.localPosition.y > mTrans.localPosition.y + delta.y ) {
					delta.y = min_limit_target_.localPosition.y - mTrans.localPosition.y;
				}
			}
			break;
		}

		return delta;
	}

	protected override void OnDragDropRelease( GameObject surface ) {
		if( onRelease != null ) {
			onRelease();
		}
		if( surface != null ) {
			Transform parent = surface.transform;
			// Matches only a surface that is itself a listed target; a child of a target does not
			// match.
			foreach( Transform target in attachables_list_ ) {
				if( target == parent ) {
					AttachTo( target );
					return;
				}
			}
		}
		
		// Keeps the nearer of each pair to find the closest target. Aggregate without a seed
		// throws InvalidOperationException on an empty list.
		Transform attach_target = attachables_list_.Aggregate(
				( Transform t1, Transform t2 ) => {
					return ( Utility.IsFirstVectorCloser( transform.position, t1.position, t2.position ) ) ?
							t1 :
							t2;
				});
		AttachTo( attach_target );
	}
	
	protected void AttachTo( Transform attach_target ) {
		attach_target_ = attach_target;
		
		// Reparents while keeping the world position, so the spring's local target is expressed in
		// the same space as the item.
		mTrans.SetParent( attach_target.parent, true );
		sp.target = attach_target.localPosition;
		sp.enabled = true;
	}
}
