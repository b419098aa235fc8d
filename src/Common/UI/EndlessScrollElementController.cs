/*
 * Spawns and despawns pooled items for an EndlessScroll and keeps its index range in step with the
 * data size. Initialize installs the callbacks, creates a pool tag named per instance and creates
 * the tracking list. Because that list only exists after Initialize, SetRange must not run before
 * it. SetRange grows or shrinks the pooled set up to num_spawn_max_, re-sorts the scroll and sets
 * minIndex/maxIndex. Clear and OnDestroy return everything under the tag to the pool.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using static PoolSystem;

using System.Linq;

namespace Common.UI {
	[RequireComponent( typeof( EndlessScroll ))]
	public class EndlessScrollElementController : MonoBehaviour {
		[SerializeField]
		private EndlessScroll target_scroll_;
		
		public GameObject object_to_spawn_;

		[SerializeField]
		private int num_spawn_max_;

		private Action< GameObject > on_spawn_item_;

		private string spawn_tag_name_ = string.Empty;
		private TagData using_tag_;

		private List< Transform > spawned_transforms_;

		private PoolSystem pool_system {
			get {
				return GameSystem.instance.pool_system;
			}
		}

		void Awake() {
			// Appending the instance ID gives each controller its own pool tag name; Initialize
			// then adds its optional suffix.
			spawn_tag_name_ = this.ToString() + GetInstanceID().ToString();
		}

		public void Initialize(
				UIWrapContent.OnInitializeItem on_initialize_item,
				Action< GameObject > on_spawn_item,
				string tag_name = "" ) {
			// A second Initialize while a tag is held does nothing, so Clear must run first;
			// spawn_tag_name_ is not reset by Clear, so each later Initialize appends its suffix
			// again.
			if( using_tag_ != null ) {
				return;
			}
			
			spawn_tag_name_ += tag_name;

			target_scroll_.onInitializeItem = on_initialize_item;
			on_spawn_item_ = on_spawn_item;

			using_tag_ = pool_system.CreateTag( spawn_tag_name_ ); 

			spawned_transforms_ = new List< Transform >();
		}

		public void Clear() {
			on_spawn_item_ = null;
			target_scroll_.onInitializeItem = null;
			
			if( using_tag_ == null ) {
				return;
			}
			// Returns every tracked item before re-sorting; DespawnAll then releases anything
			// still registered under the tag.
			DespawnObject( spawned_transforms_.Count );

			target_scroll_.SortFromMinIndex();

			pool_system.DespawnAll( spawn_tag_name_ );
			using_tag_ = null;
		}

		public void SetRange( int min_index, int count ) {
			bool update_sort = false;
			// Shrinking drops items from the front of the list. Growing is capped at
			// num_spawn_max_: with a cap of 8, 5 spawned and count 10, difference is 5, spawn_max
			// is 3, and 3 are spawned.
			if( count < spawned_transforms_.Count ) {
				DespawnObject( spawned_transforms_.Count - count );
				update_sort = true;
			}
			else if( count > spawned_transforms_.Count ) {
				int difference = count - spawned_transforms_.Count;

				int spawn_max = num_spawn_max_ - spawned_transforms_.Count;
				int num_spawn = Mathf.Min( difference, spawn_max);
				
				if( num_spawn > 0 ) {
					SpawnObject( num_spawn );
					update_sort = true;
				}

			}

			if( update_sort ) {
				target_scroll_.SortFromMinIndex();
				
				target_scroll_.mScroll.InvalidateBounds();
			}
			
			target_scroll_.minIndex = min_index;
			// maxIndex is inclusive, so min_index 0 and count 10 give 9.
			target_scroll_.maxIndex = min_index + count - 1;

			if( target_scroll_.loop ) {
				target_scroll_.ForceUpdateItem();
			}
		}

		private void SpawnObject( int count ) {
			for( int i = 0; i < count; ++i ) {
				Transform spawned = pool_system.Spawn(
						spawn_tag_name_,
						object_to_spawn_.transform,
						Vector3.zero,
						Quaternion.identity,
						target_scroll_.transform );
				// Gives each item in a batch a distinct local offset: (0,0), (-1,-1), (-2,-2) and
				// so on.
				spawned.localPosition = new Vector3( - i, - i, 0 );
				spawned.localScale = Vector3.one;
				spawned_transforms_.Add( spawned );
				if( on_spawn_item_ != null ) {
					on_spawn_item_( spawned.gameObject );
				}
			}
		}
		
		private void DespawnObject( int count ) {
			foreach( var obj in spawned_transforms_.Take( count ) ) {
				// Moves the item out from under the scroll to this object's parent before handing
				// it back to the pool.
				obj.parent = transform.parent;
				pool_system.Despawn( spawn_tag_name_, obj, 0 );
			}
			// Take and Skip cover the same leading items, so a count at or above the list size
			// empties the list.
			spawned_transforms_ = spawned_transforms_.Skip( count ).ToList();
		}

		void OnDestroy() {
			// Despawns only while the tag's pool and its GameObject still exist.
			if(( using_tag_ != null ) &&
			   ( using_tag_.spawn_pool_ != null ) && 
			   ( using_tag_.spawn_pool_.gameObject != null )) {
			   	// There is a high possibility, GetInstanceId method becomes heavy.
				GameSystem.instance.pool_system.DespawnAll( using_tag_.tag_name_ );
				using_tag_ = null;
			}
		}
	}
}
