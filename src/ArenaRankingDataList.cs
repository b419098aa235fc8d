/*
 * Builds the scrolling arena ranking list from ArenaSystem.ranking_list and pages it by asking the
 * server again when the user drags past either end. SetRankingList rebuilds one plate per entry
 * through the pool, aligns the list, turns scrolling back on and, a frame later, positions the
 * scroll bar. Dragging to the top or bottom switches ArenaSystem to offset mode, backs up the
 * search values, moves select_search_offset by half of RANKING_VIEW_WIDTH, turns scrolling off and
 * starts RankingConnect. RankingReload waits for the connect object and then either rebuilds the
 * list, or restores the backup and shows a popup. scroll_enable_ and the scroll colliders stay off
 * until a rebuild or the popup's close turns them back on.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class ArenaRankingDataList : MenuPrefabBase {

	/// <summary>
	/// This is a copy of ranking_list taken before each request, and it is restored if the reply is
	/// rejected.
	/// </summary>
	private List<ArenaRankingData> before_ranking_list_;

	private PoolSystem pool_;
	public Transform prefab_ = null;
	[SerializeField] private UICenterOnChild scroll_spring_ = null;
	[SerializeField] private UIScrollBar scroll_bar_ = null;
	[SerializeField] private ScrollList scroll_list_ = null;
	[SerializeField] private Transform scroll_list_tr_ = null;
	[SerializeField] private MenuDragScrollView drag_view_ = null;
	[SerializeField] private BoxCollider scroll_area_col_ = null;
	[SerializeField] private BoxCollider scroll_bar_col_ = null;
	[SerializeField] private BoxCollider scroll_back_col_ = null;

	private ArenaGetRankingListConnect ranking_connect_ = null;
	[SerializeField] private Transform spawn_connect_prefab_ = null;

	private ArenaSystem arena_system_ = null;
	private ArenaRanking ranking_ = null;

	private List<ArenaRankingPlate> plate_list_ = new List<ArenaRankingPlate>();
	/// <summary>
	/// Drag paging starts only while this is true, which prevents a second request while one is in
	/// flight.
	/// </summary>
	private bool scroll_enable_ = false;

	/// <summary>
	/// A direct reload counts as usable only with more than this many entries, that is, at least 6.
	/// </summary>
	private int LIST_LIMIT = 5;

	private Transform scroll_list_tr
	{
		get{ return scroll_list_tr_; }
	}

	/// <summary>
	/// The ranking screen is found lazily by object name on first use and then cached.
	/// </summary>
	private ArenaRanking ranking
	{
		get
		{
			if( ranking_ == null )
			{
				GameObject ranking_obj;
				ranking_obj = GameObject.Find( "ArenaRanking" );
				ranking_ = ranking_obj.GetComponent<ArenaRanking>();
			}
			return ranking_; 
		}
	}

	void Awake()
	{	
		arena_system_ = GameSystem.instance.data_system.arena_system;
		pool_         = GameSystem.instance.pool_system;

		// The scroll view's drag callbacks are pointed here, so OnDragFinished can start paging.
		drag_view_.scrollView.onDragStarted = this.OnDragStarted;
		drag_view_.scrollView.onDragFinished = this.OnDragFinished;
	}

	void Start()
	{

	}

	// Use this for initialization
	void OnSpawned()
	{
		// Each spawn rebuilds the list in rank mode, which positions the scroll bar from
		// select_search_rank.
		InitList( true );
	}

	// Use this for initialization
	void InitList( bool rank )
	{
		StartCoroutine( SetRankingList( rank ) );
	}

	void ScrollColliders( bool col )
	{
		scroll_area_col_.enabled = col;
		scroll_bar_col_.enabled = col;
		scroll_back_col_.enabled = col;
	}

	IEnumerator SetRankingList( bool rank )
	{
		// The old plates are returned first, so each rebuild holds exactly one plate per ranking
		// entry.
		scroll_list_.DestroyAll( "Menu" );
		plate_list_.Clear();

		foreach( ArenaRankingData data in arena_system_.ranking_list )
		{
			Transform trans_ = null;
			trans_     = pool_.Spawn( "Menu", prefab_, 
			                          Vector3.zero, Quaternion.identity, null );

			ArenaRankingPlate plate = trans_.GetComponent<ArenaRankingPlate>();
			plate.SetPlate( data, PushEnemy, PushDetail );
			scroll_list_.SetList( trans_ );
			plate_list_.Add( plate );
		}

		// The list is aligned only after all plates are added, so it is laid out once.
		scroll_list_.AlignmentList();

		ScrollColliders( true );
		scroll_enable_ = true;

		// SetScrollBar runs a frame after the list is aligned.
		yield return null;

		SetScrollBar( rank );

		yield return null;
	}

	public void PushEnemy( ArenaRankingPlate prate, int number )
	{

	}

	public void PushDetail( ArenaRankingPlate prate, int number )
	{

	}

	void OnDrag( Vector2 in_move )
	{

	}

	void OnDragStarted()
	{

	}

	void OnDragFinished()
	{
		// Near the top of the bar, a value of 0.01 or less counts as the top.
		if( scroll_bar_.value <= 0.01f )
		{
			// Paging upward happens only when there is something above: a rank above 1 in rank
			// mode, or an offset above 1 in offset mode.
			if( ( arena_system_.ranking_search_mode_offset == false && arena_system_.select_search_rank > 1 ) ||
			   ( arena_system_.ranking_search_mode_offset == true && arena_system_.select_search_offset > 1 ) )
			{
				if( scroll_enable_ == true )
				{
					arena_system_.ranking_search_mode_offset = true;

					int offset = arena_system_.select_search_offset;
					int top_ranking_offset = arena_system_.ranking_list[0].offset_;

					// Backup
					arena_system_.before_select_search_offset	= offset;
					
					// The window moves back by half the view width and is clamped to 1. For
					// example, with a width of 40 and an offset of 15, 15 - 20 = -5 becomes 1.
					offset = offset - (arena_system_.RANKING_VIEW_WIDTH / 2);

					if( offset <= 0 )
					{
						offset = 1;
					}
					arena_system_.select_search_offset			= offset;
					
					// Backup
					arena_system_.before_select_search_look	= arena_system_.select_search_look;
					// The offset of the current top entry becomes the look target, so SetScrollBar
					// can find that entry again in the new page.
					arena_system_.select_search_look	 		= top_ranking_offset;
					
					RankingConnect( true );

					ScrollColliders( false );
					scroll_enable_ = false;
				}
			}
		}

		// At the bottom there is no upper clamp: the offset simply moves forward by half the view
		// width.
		if( scroll_bar_.value >= 1.0f )
		{
			if( scroll_enable_ == true )
			{
				arena_system_.ranking_search_mode_offset = true;
				
				int offset = arena_system_.select_search_offset;
				// The look target is one past the last entry's offset, so the view lands just
				// after what was already shown.
				int ranking_end_offset = arena_system_.ranking_list[arena_system_.ranking_list.Count - 1].offset_ + 1;

				// Backup
				arena_system_.before_select_search_offset = offset;

				offset = offset + (arena_system_.RANKING_VIEW_WIDTH / 2); 
				
				arena_system_.select_search_offset = offset;
				
				// Backup
				arena_system_.before_select_search_look	= arena_system_.select_search_look;
				arena_system_.select_search_look	 		= ranking_end_offset;

				RankingConnect( true );	
				
				ScrollColliders( false );
				scroll_enable_ = false;
			}
		}
	}

	void OnMoveEndPickup()
	{
	}

	public void DirectRankingConnect()
	{
		// A direct reload leaves offset mode, so RankingReload treats it as a rank reload.
		arena_system_.before_ranking_search_mode_offset = false;
		arena_system_.ranking_search_mode_offset = false;
		RankingConnect( false );
	}

	void RankingConnect( bool offset )
	{
		// The scroll position and a copy of the list are saved, so a failed reply can put both
		// back.
		arena_system_.before_rank_scroll_bar = scroll_bar_.value;
		before_ranking_list_ = new List<ArenaRankingData>( arena_system_.ranking_list );

		// The connect object is spawned under this list and is polled by RankingReload.
		Transform trans = GameSystem.instance.pool_system.Spawn( 
			"Menu",
			spawn_connect_prefab_,
			Vector3.zero,
			Quaternion.identity,
			this.transform
		);

		ranking_connect_ = trans.GetComponent<ArenaGetRankingListConnect>();
		ranking_connect_.Init();

		// The flag is inverted here: an offset request reloads in offset mode (rank false), and a
		// direct request reloads in rank mode.
		if( offset == true )
		{
			StartCoroutine( RankingReload( false ) );
		}
		else
		{
			StartCoroutine( RankingReload( true ) );
		}
	}

	IEnumerator RankingReload( bool rank )
	{
		//リストが取得できた
		while( ranking_connect_.IsConnect() == true )
		{
			// The coroutine waits one frame at a time until the connect object stops reporting
			// that it is connecting.
			yield return null;
		}
		
		// If the connection did not succeed, the coroutine stops here without rebuilding anything.
		if( !ranking_connect_.IsSuccess() == true )
		{
			// エラーだったのでふり
			yield break;
		}

		bool success = false;
		bool list_ok = false;

		if( rank == true )
		{
			// A rank reload needs more than LIST_LIMIT entries. An offset reload needs more than
			// half of RANKING_VIEW_WIDTH.
			if( arena_system_.ranking_list.Count > LIST_LIMIT )
			{
				list_ok = true;
			}
		}
		else
		{
			if( arena_system_.ranking_list.Count > arena_system_.RANKING_VIEW_WIDTH / 2 )
			{
				list_ok = true;
			}
		}

		if( list_ok == true )
		{
			success = true;

			InitList( rank );

			if( !rank )
			{
				if( arena_system_.ranking_list.Count > 0 )
				{
					// The middle entry sets the new start rank, which is its rank minus half the
					// width, clamped to 1. With 40 entries, index 20 is used. A middle rank of 50
					// with a width of 40 gives 30, and a rank of 15 gives 1.
					ArenaRankingData data = arena_system_.ranking_list[ arena_system_.ranking_list.Count / 2 ];

					if( data != null )
					{
						// スタートのランキングを現在のランキング　41 → 21-61へ
						arena_system_.select_search_rank = data.rank_;
						int ranking_width = arena_system_.RANKING_VIEW_WIDTH;

						if( arena_system_.select_search_rank <= ranking_width / 2 )
						{
							arena_system_.select_search_rank = 1;
						}
						else
						{
							arena_system_.select_search_rank -= ranking_width / 2;
						}
					}
				}
			}
		}
		else
		{
			success = false;

			if( rank == true )
			{
				// A rejected rank reload puts back the label and every search value saved earlier.
				ranking.SetSearchLabel( arena_system_.before_select_search_rank_button );
				arena_system_.select_search_look = arena_system_.before_select_search_look;
				arena_system_.select_search_offset = arena_system_.before_select_search_offset;
				arena_system_.select_search_rank = arena_system_.before_select_search_rank;
				arena_system_.select_search_rank_button = arena_system_.before_select_search_rank_button;
			}
			else
			{
				arena_system_.select_search_look = arena_system_.before_select_search_look;
				arena_system_.select_search_offset = arena_system_.before_select_search_offset;
				arena_system_.ranking_list = new List<ArenaRankingData>( before_ranking_list_ );
			}

			// Whatever the mode, the list from before the request is restored.
			arena_system_.ranking_list = new List<ArenaRankingData>( before_ranking_list_ );

			// The popup's OK path calls PopupClose, which turns scrolling back on.
			StartCoroutine( PopupCoroutine() );
		}
		
		// The connect object is returned to the pool once its reply has been handled.
		if( ranking_connect_ != null )
		{
			GameSystem.instance.pool_system.Despawn( "Menu", ranking_connect_.transform );
		}
		
		yield return null;
		
		// After a frame, a rejected reply also puts the scroll bar back where the user left it.
		if( success == false )
		{
			scroll_bar_.value = arena_system_.before_rank_scroll_bar;
		}
	}

	void SetScrollBar( bool rank )
	{
		if( rank )
		{
			// The look target's position within the list is measured from the first shown rank.
			// For example, a look of 25 and a rank of 21 give 4; with 11 plates the limit is 10,
			// so the bar goes to 0.4 and centres on plate 4.
			int look_number = arena_system_.select_search_look - arena_system_.select_search_rank;

			if( look_number < 0 )
			{
				Debug.LogWarning( "Invalid look error from rankingbutton " + look_number );
			}

			int plate_limit = plate_list_.Count - 1;
			// Clamping the limit to at least 1 keeps the division from using zero.
			if( plate_limit <= 0) plate_limit = 1;

			float view_bar_value_width = 0.0f;
			bool  view_bar_center	   = false;

			if( look_number <= 0  )
			{
				view_bar_value_width = 0.0f;
			}
			else if( look_number >= plate_limit - 1 )
			{
				// A target at or past the second-to-last step pins the bar to the bottom without
				// centring.
				view_bar_value_width = 1.0f;
			}
			else
			{
				view_bar_value_width = (float)look_number/(float)plate_limit;
				view_bar_center = true;
			}

			scroll_bar_.value = view_bar_value_width;

			if( view_bar_center == true )
			{
				// The centring spring is turned on only long enough to centre on the target plate,
				// then turned off so it does not pull against later drags.
				scroll_spring_.enabled = true;
				scroll_spring_.Recenter();
				scroll_spring_.CenterOn( plate_list_[ look_number ].transform );
				scroll_spring_.enabled = false;
			}
		}
		else
		{
			// In offset mode the position is measured from select_search_offset and divided by the
			// plate count. For example, a look of 30, an offset of 10 and 40 plates give 0.5.
			int look_number = arena_system_.select_search_look - arena_system_.select_search_offset;
			if( look_number < 0 )
			{
				Debug.LogWarning( "Invalid look error from offset " + look_number );
			}

			int plate_limit = plate_list_.Count;
			if( plate_limit <= 0) plate_limit = 1;
			scroll_bar_.value = (float)look_number/(float)plate_limit;
		}
	}

	IEnumerator PopupCoroutine()
	{
		bool popup_closed = false;
		
		PopupSystem popup_system = GameSystem.instance.popup_system;
		PopupParam popup_param = new PopupParam
		{
			popup_mode_ = PopupMode.Normal,
			header_text_key_ = "arena_ranking_nodata_title",
			popup_text_key_ = "arena_ranking_nodata",
			ok_call_back_ = () => {
				PopupClose();
			},
			end_animation_call_back_ = () => {
				popup_closed = true;
			},
		};
		
		popup_system.param_ = popup_param;
		popup_system.OpenWindow();
		
		//ポップアップ終了まで待つ
		while( !popup_closed ) yield return null;
	}
	
	void PopupClose()
	{
		PopupSystem popup_system = GameSystem.instance.popup_system;
		
		popup_system.Close();

		// Closing the failure popup is what re-enables drag paging after a rejected reply.
		ScrollColliders( true );
		scroll_enable_ = true;
	}

	// またまた謎なこいつのせいでfalseのままなる、くっそー
	void OnDisable()
	{
		// Whenever the object is disabled, paging stays blocked until SetRankingList or PopupClose
		// sets the flag again.
		scroll_enable_ = false;
	}
}
