/*
 * Builds the scrollable grid of piece recipes for the current category. SetList keeps PieceMain's
 * recipes whose category equals category_id_ plus one, marks each as craftable or not, sorts them,
 * and sizes an endless scroll in rows. Each row is a template object holding
 * list_horizontal_count_ cells, and OnInitializeItem fills a row's cells from the sorted list. A
 * tap stores the recipe and cell on PieceMain and advances the menu. A long tap opens a pooled
 * costume or weapon detail window, which CloseDetailPopup despawns.
 */
using System;
using System.Collections.Generic;
using Common.UI;
using UnityEngine;
using WebClient.Struct;

public class PieceElementManager : MonoBehaviour
{
	private GameObject   line_object_;

	[SerializeField]
	private MenuPrefabBase menu_prefab_base_;
	[SerializeField]
	protected PieceElementSort sort_;
	[SerializeField]
	private Transform spawn_obj_;
	[SerializeField]
	private EndlessScroll element_list_root_;
	[SerializeField]
	private EndlessScrollElementController element_controller_;
	[SerializeField]
	private EndlessScrollView scroll_view_;

	[Space( 10 )]
	private Transform window;
	[SerializeField]
	private Transform costume_window_;//コスチューム
	[SerializeField]
	private Transform weapon_window_;//武器
	[SerializeField]
	private Transform window_parent_;
	public Transform detaile_window_;

	[Space( 10 )]
	public int spawn_plate_count_ = 4;
	public int list_horizontal_count_ = 6;//横に並べるキャラカードの数
	public int cell_width_ = 140;//配置ポジション、縦はゼロ

	private List<PieceRecipeData> recipe_data_list_ = new List<PieceRecipeData>(); 


	public void SetList()
	{
		CreateOriginalLineObject();
		Reset();

		var select_data_list = new List<PieceRecipeData>();

		foreach( PieceRecipeData recipe_data in main.recipe_list_ )
		{
			var category = recipe_data.exchange_item_id_ / 10000000;

			// category_id_ is one less than the id quotient: category_id_ 1 selects ids whose
			// quotient is 2, such as 20000010.
			if( main.category_id_== category - 1 )
			{
				var param = user_param.get_item_data( recipe_data.piece_id_ );
				// 0 marks a recipe the player can already craft and 1 one they cannot, so the
				// ascending sort puts craftable recipes first.
				recipe_data.sort_number_ = param.item_count >= recipe_data.need_count? 0 : 1;
				select_data_list.Add( recipe_data );
			}
		}

		recipe_data_list_ = sort_.RunSort( select_data_list );
		CreateList();
	}


	private void CreateOriginalLineObject()
	{
		// The row template is built once and kept across SetList calls.
		if( line_object_ != null ) return;
 
		line_object_ = new GameObject( "StorageObject" );
		var parent_object = line_object_.transform;
		parent_object.parent = transform;

		for( var i = 0; i < list_horizontal_count_; i++ )
		{
			var spawn_obj = Instantiate<Transform>( spawn_obj_ );
			spawn_obj.parent = parent_object;
			spawn_obj.localPosition = new Vector3( i * cell_width_, 0, 0 );
			spawn_obj.localScale    = Vector3.one;
		}

		// The endless scroll spawns its rows as copies of this template, each with
		// list_horizontal_count_ cells spaced cell_width_ apart.
		element_controller_.object_to_spawn_ = line_object_;
	}


	private void CreateList()
	{
		var spawn_line_count = Utility.CountUnit( recipe_data_list_.Count, list_horizontal_count_ );

		element_controller_.Initialize( OnInitializeItem, null, "PIECE_STORAGES" );
		element_controller_.SetRange( 0, spawn_line_count);
		element_list_root_.WarpTo( 0 );

		scroll_view_.ResetPosition();
		element_list_root_.ForceUpdateItem();
	}


	private void OnInitializeItem( GameObject go, int warp_index, int real_index )
	{
		// A row's first recipe index is its row index times the cells per row; for example, row 2
		// with 6 cells starts at 12. Cells past the end of the list are hidden.
		var index = real_index * list_horizontal_count_;

		foreach( Transform t in go.transform )
		{
			if( recipe_data_list_.Count > index && index >= 0 )
			{
				t.gameObject.SetActive( true );
				var new_list_data = t.GetComponent<PieceElementEvent>();
				new_list_data.SetData( recipe_data_list_[ index ], PushElement );
				index++;
			}
			else
			{
				t.gameObject.SetActive( false );
			}
		}
	}		


	public void PushElement( PieceElementEvent element_event, PieceRecipeData recipe_data, int type )
	{
		// Recorded for both tap types, so later states read the chosen recipe from PieceMain.
		main.recipe_data_ = recipe_data;

		if( type == 1 )
		{
			// Kept so PieceMain.SynthesisSuccess can lower this cell's piece count after a
			// restoration.
			main.target_ = element_event;
			menu_prefab_base_.NextState( "ButtonNormalTap" );
		}
		else if( type == 2 )
		{
			DecideMemoriaWindow( recipe_data.exchange_item_id_ );
		}
	}


	private void DecideMemoriaWindow( int memoria_id )
	{
		GameSystem.instance.sound_ctrl.PlaySE( "se_co_0006", false );
		int category = memoria_id / 10000000;

		//コスチューム
		if( category == 2 )
		{
			// The spawned window is kept in window so CloseDetailPopup can despawn it; only the
			// latest window is tracked.
			window = pool_system.Spawn( "Menu", costume_window_, Vector3.zero, Quaternion.identity, window_parent_ );
			window.localPosition = Vector3.zero;
			window.localScale    = Vector3.one;
			
			var data = GameSystem.instance.data_system.dictionary_data_system.GetCostumeDictionary( memoria_id );
			var costume = window.GetComponent<CostumeWindowManager>();
			costume.SetCallBack( CloseDetailPopup );
			costume.SetWindowData( data );
			detaile_window_ = costume.transform;
		}
		//武器
		else if( category == 3 )
		{
			window = pool_system.Spawn( "Menu", weapon_window_, Vector3.zero, Quaternion.identity, window_parent_ );
			window.localPosition = Vector3.zero;
			window.localScale    = Vector3.one;

			var data  = GameSystem.instance.data_system.dictionary_data_system.GetWeaponDictionary( memoria_id );
			var weapon = window.GetComponent<WeaponWindowManager>();
			weapon.SetCallBack( CloseDetailPopup );
			weapon.SetWindowData( data );
			detaile_window_ = weapon.transform;
		}
	}


	private void CloseDetailPopup()
	{
		if( window != null )
		{
			pool_system.Despawn( "Menu", window, 0f);
		}
	}


	private void Reset()
	{
		recipe_data_list_.Clear();
	}


	private PieceMain main
	{
		// The as cast yields null when the current scene main is not a PieceMain.
		get { return MenuMainBase.current_scene_main as PieceMain; }
	}


	private UserParam user_param
	{
		get { return GameSystem.instance.data_system.user_param; }      
	}


	private PoolSystem pool_system
	{
		get { return GameSystem.instance.pool_system; }
	}
}
