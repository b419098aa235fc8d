/*
 * Base for turn-order icons: slot n sits at x = -100·n, so slot 0 is the rightmost slot.
 * SetIndexPosition snaps an icon into place, while MoveToIndexPosition slides it there in a
 * coroutine that sets is_move and calls MoveEnd on arrival. Both methods recompute the widget
 * depths from the slot, so later slots draw above earlier ones and a ghost draws 10 above a normal
 * icon in the same slot.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Battle.UI
{
	public class BattleOrderIconBase : MonoBehaviour
	{
		[SerializeField]
		List<UIWidget> wiget_list_ = new List<UIWidget>();
		
		public const int MOVE_LENGHT = 100;
		IEnumerator move_col;
		bool move_;
		const float MOVE_SPEED = 40f;
		const float REV_MOVE_SPEED = 20f;
		
		/// <summary>
		/// Stays -1 until the first positioning call.
		/// </summary>
		protected int current_pos_index_ = -1;
		
		const int DEFAULT_DEPTH = 30;
		const int GHOST_ADD_DEPTH = 10;
		
		Transform cached_transform_;
		public Transform cached_transform
		{ 
			get
			{
				return cached_transform_;
			}
		}
		public bool is_move
		{ 
			get
			{
				return move_;
			}
		}
		
		public int current_pos_index
		{ 
			get{ return current_pos_index_; }
			set{ current_pos_index_ = value; }
		}
		
		public virtual void SetIndexPosition( int index, bool ghost_flag, int y_index = 0 )
		{
			if( move_col != null )
			{
				StopCoroutine( move_col );
			}


			current_pos_index_ = index;
			
			SetDepth( ghost_flag );

			// y_index lifts the icon by 40 per step, using MOVE_SPEED as the distance.
			cached_transform.localPosition = (Vector3.left * MOVE_LENGHT * (float)index) + (Vector3.up * MOVE_SPEED * y_index);
			move_ = false;
		}
		public virtual void MoveToIndexPosition( int index, bool ghost_flag )
		{
			// Coroutines cannot run on an inactive object, so an inactive icon snaps to its slot
			// instead of sliding.
			if( gameObject.activeInHierarchy == false )
			{
				SetIndexPosition( index, ghost_flag, 0 );
				return;
			}
			bool right = false;
			// A move to a smaller index goes to the right, and that direction uses the slower
			// speed.
			if( current_pos_index_ > index )
			{
				right = true;
			}
			current_pos_index_ = index;
			SetDepth( ghost_flag );
			if( move_col != null )
			{
				StopCoroutine( move_col );
			}
			move_col = MoveIndexCoroutine( Vector3.left * MOVE_LENGHT * (float)index, right );
			StartCoroutine( move_col );
		}
		
		/// <summary>
		/// The frame budget is distance over speed: going from slot 1 to slot 3 covers 200 units
		/// and takes 5 frames at 40 per frame, while going back right at 20 per frame takes 10.
		/// Time.timeScale scales both the step and the countdown, and the final step snaps the icon
		/// to the target.
		/// </summary>
		IEnumerator MoveIndexCoroutine( Vector3 to_move, bool right )
		{
			Vector3 	current_pos = cached_transform.localPosition;
			
			float frame = 0;
			
			if( right )
			{
				Vector3 pos = cached_transform.localPosition;
				frame = Mathf.Abs( pos.x - to_move.x ) / REV_MOVE_SPEED;
			}else
			{
				frame = Mathf.Abs( cached_transform.localPosition.x - to_move.x ) / MOVE_SPEED;
			}
			
			
			while( frame > 0 )
			{
				move_ = true;
				if( right )
				{
					current_pos.x = Mathf.MoveTowards( current_pos.x, to_move.x, REV_MOVE_SPEED * Time.timeScale );
				}else
				{
					current_pos.x = Mathf.MoveTowards( current_pos.x, to_move.x, MOVE_SPEED * Time.timeScale );
				}
				cached_transform.localPosition = current_pos;
				
				frame -= 1.0f * Time.timeScale;
				yield return null;
			}
			
			cached_transform.localPosition = to_move;
			MoveEnd();
			move_ = false;
		}
		
		protected virtual void MoveEnd()
		{
			
		}
		
		protected void SetDepth( bool ghost_flag )
		{
			// Depth = base + 10·slot + widget order, where the base is 30, or 40 for ghosts; the
			// third widget at slot 2 gets 52, or 62 as a ghost.
			int pos_depth =  GHOST_ADD_DEPTH * current_pos_index_;
			int count = 0;
			
			foreach( UIWidget wiget in wiget_list_ )
			{
				if( ghost_flag )
				{
					wiget.depth = 40 + pos_depth + count++;
				}else
				{
					wiget.depth = DEFAULT_DEPTH + pos_depth + count++;
				}
			}
		}

		
		void Awake()
		{
			// Cached here so it is ready before any positioning call reads cached_transform.
			cached_transform_ = transform;
		}
	}
}//namespace Battle.UI
