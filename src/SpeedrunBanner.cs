/*
 * Drives the speedrun menu's looping banner strip. Request hands the speedrun system's banner list
 * to the base class, which spawns the plates, and each plate is collected in spawn order. Each
 * scroll refresh binds a plate to a banner index. Tapping a plate calls PushBanner, which turns
 * shop links into a stored shop id before it changes scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpeedrunBanner : MenuBannerBase {
	
	private int now_index_;
	/// <summary>
	/// Plates in spawn order; OnInitializeItem indexes this list with wrap_index.
	/// </summary>
	private List<SpeedrunBannerPlate> banner_list_ = new List<SpeedrunBannerPlate>();

	
	public void Request(string bundle_name)
	{
		Request( GameSystem.instance.data_system.speedrun_system.banner_data_list , bundle_name );
	}
	
	protected override void OnSpawnedItem(GameObject go)
	{
		SpeedrunBannerPlate plate = null;
		plate = go.GetComponent<SpeedrunBannerPlate>();
		banner_list_.Add( plate );
	}
	
	protected override void OnInitializeItem(GameObject go, int wrap_index, int real_index)
	{
		// Brings any real_index, negatives included, into range. With 4 banners, -1 gives (-1 % 4
		// + 4) % 4 = 3. An empty list throws DivideByZeroException.
		int index = ((real_index % banner_info_list_.Count) + banner_info_list_.Count) % banner_info_list_.Count;
		now_index_ = index;
		
		// もし何もなかったらボタンを普通に使用できない状態にする
		bool active = GameSystem.instance.data_system.speedrun_system.banner_data_list[ now_index_ ].jump_scene != string.Empty ? true : false;
		
		// The wrapped index is passed on, and PushBanner indexes
		// banner_info_list_ directly with it.
		banner_list_[ wrap_index ].SetData( banner_textures_[ now_index_ ], index, active  ,  this.PushBanner ) ;
	}
	
	public void PushBanner( int index )
	{
		string scene = banner_info_list_[ index ].jump_scene;
		
		string menu_shop = "Menu_Shop";
		
		// For a scene such as "Menu_Shop12", the text after the prefix, "12", is compared with
		// each shop id's iOS-based number. The jump then always goes to plain "Menu_Shop".
		if( scene.Contains( menu_shop ) == true )
		{
			ManageShopIDs shop_manage_id = ManageShopIDs.GemToItem;
			string id = scene.Substring( menu_shop.Length , scene.Length - menu_shop.Length );  
			// An empty or non-numeric suffix leaves the default shop id.
			int int_id;
			bool parsed = int.TryParse( id, out int_id );
			
			// The first match wins. With no match, GemToItem is kept.
			foreach( ManageShopIDs i in ManageShopIDs.GemToItem )
			{
				if( parsed && int_id == ManageShopIDs.To_iOSBasedID(i) )
				{
					shop_manage_id = i;
					break;
				}
			}
			
			GameSystem.instance.data_system.menu_system.select_shop_manage_id_ = shop_manage_id;
			scene = menu_shop;
		}
		
		MenuMainBase.current_scene_main.state_manager_.main_state_controller.NextScene( scene, 0, 200 );
	}
}
