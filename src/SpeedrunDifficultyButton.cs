/*
 * Shows one area plate in the speedrun difficulty list and reports taps on it. SetStatus reads a
 * DungeonData and sets the plate from its status code: 0 is closed and greyed through
 * ChangeStatus, 1 also shows the NEW mark, 3 is cleared, and -1 hides the plate. Push passes the
 * plate index to callback_tap, or -1 when the plate is closed. PushEnemyButton delivers the area's
 * enemy list to enemy_button_callback, either from SpeedrunMain's cache or from a server request.
 * SetStatus must run before either press handler, since both use the index and area id it stores.
 */
using UnityEngine;
using System.Collections.Generic;
using System;



using WebClient;
using WebClient.Struct;
using WebClient.API.battle;
using WebClient.API.item;

public class SpeedrunDifficultyButton : MonoBehaviour {

	[SerializeField]
	private GameObject											plate_parts_object_;
	[SerializeField]
	private BoxCollider											plate_box_collider_;
	[SerializeField]
	private List<GameObject>									parts_object_list_ = new List<GameObject>();
	
	[SerializeField]
	private UILabel												area_name_label_;
	[SerializeField]
	private UILabel												stamina_label_;
	[SerializeField]
	private UILabel												recommended_label_;
	[SerializeField]
	private UISprite											center_sprite_;
	[SerializeField]
	private List<string>										door_sprite_name_;
	[SerializeField]
	private List<string>										boss_sprite_name_;

	[SerializeField]
	private Transform											common_icon_prefab_;
	[SerializeField]
	private Transform											common_icon_parent_;
	private MenuCommonIcon										common_icon_;
	[SerializeField]
	private GameObject											clear_icon_object_;
	[SerializeField]
	private GameObject											warning_object_;
	[SerializeField]
	private UILabel												item_count_label_;

	[SerializeField]
	private List<UISprite> 										change_color_sprite_list_ = new List<UISprite>();
	[SerializeField]
	private List<UILabel> 										change_color_label_list_ = new List<UILabel>();
	[SerializeField]
	private List<GameObject> 									change_active_object_list_ = new List<GameObject>();

	[SerializeField]
	private GameObject											New_Object_;

	public System.Action<int> 									callback_tap;
	public System.Action<List<DungeonEnemyInfo>,int,int> 		enemy_button_callback;

	/// <summary>
	/// Stays -1 until SetStatus stores the plate's position. Push forwards it and the index
	/// property exposes it.
	/// </summary>
	private int 												index_ = -1;
	private int 												area_id_;
	private bool 												open_flag_;


	public int index
	{
		get{
			return this.index_;
		}
	}
	
	/// <summary>
	/// Each call starts by making the plate visible and tappable, so a reused plate that was hidden
	/// by status -1 comes back. The area label at the end pads the index to two digits, so 7 shows
	/// "07".
	/// </summary>
	public void SetStatus( DungeonData area_data , int index )
	{
		plate_parts_object_.SetActive( true );
		plate_box_collider_.enabled = true;
		
		index_ = index;
		area_id_ = area_data.area_id;
		
		// NEWオブジェクトの表示切替
		if( area_data.status == 1 )
		{
			New_Object_.SetActive( true );
		}
		else
		{
			New_Object_.SetActive( false );
		}
		
		// 開いているかどうか
		if( area_data.status != 0 )
		{
			// 開いている
			open_flag_ = true;
			// Every non-zero status, including -1 and 3, counts as open for Push.
			ChangeStatus( true );
		}
		else
		{
			// 開いていない
			open_flag_ = false;
			ChangeStatus( false );
		}
		
		// 何も表示しない場合
		if( area_data.status == -1 )
		{
			// Status -1 hides both markers, the plate and its collider, and returns before any
			// sprite, label or icon is set.
			parts_object_list_[ 0 ].SetActive( false );
			parts_object_list_[ 1 ].SetActive( false );
			plate_parts_object_.SetActive( false );
			plate_box_collider_.enabled = false;
			return;
		}
		
		if( area_data.status == 3 )
		{
			clear_icon_object_.SetActive( true );
		}
		else
		{
			clear_icon_object_.SetActive( false );
		}
		
		
		
		parts_object_list_[ 0 ].SetActive( false );
		parts_object_list_[ 1 ].SetActive( false );
		
		if( area_data.status != -1 )
		{
			// Markers appear only on multiples of 5. Odd ones such as 5 or 15 show marker 0, and
			// even ones such as 0, 10 or 20 show marker 1. Every other index leaves both hidden.
			if( index_ % 5 == 0 )
			{
				if( index_ % 2 != 0 )
				{
					parts_object_list_[ 0 ].SetActive( true );
					parts_object_list_[ 1 ].SetActive( false );
				}
				else
				{
					parts_object_list_[ 0 ].SetActive( false );
					parts_object_list_[ 1 ].SetActive( true );
				}
			}
		}
		
		
		
		warning_object_.SetActive( false );
		
		// Both sprite name lists need at least two entries: entry 1 for cleared (status 3) and
		// entry 0 otherwise.
		if( area_data.status == 3 )
		{
			// Clear
			center_sprite_.spriteName = door_sprite_name_[ 1 ];
		}
		else
		{
			center_sprite_.spriteName = door_sprite_name_[ 0 ];
		}
		
		// Pickup and rare boss flags have the same effect: they show the warning and swap the door
		// for the boss sprite, with the same cleared or uncleared choice. Setting both gives the
		// same result.
		if( area_data.pickup_flag != 0 )
		{
			// ピックアップ
			warning_object_.SetActive( true );
			if( area_data.status == 3 )
			{
				// Clear
				center_sprite_.spriteName = boss_sprite_name_[ 1 ];
			}
			else
			{
				center_sprite_.spriteName = boss_sprite_name_[ 0 ];
			}
		}
		
		if( area_data.rare_boss_flag != 0 )
		{
			// レアボス
			warning_object_.SetActive( true );
			if( area_data.status == 3 )
			{
				// Clear
				center_sprite_.spriteName = boss_sprite_name_[ 1 ];
			}
			else
			{
				center_sprite_.spriteName = boss_sprite_name_[ 0 ];
			}
		}
		
		// Resizes the sprite to the pixel size of whichever sprite was chosen above.
		center_sprite_.MakePixelPerfect();
		// stamina
		stamina_label_.text = area_data.stamina.ToString();
		// おすすめ度
		recommended_label_.text = area_data.recommended_value.ToString();
		
		
		// The reward icon is spawned into the "SpeedrunTop" pool only on the first SetStatus and
		// reused after that. SpeedrunMain.EndCallBack despawns that pool group.
		if( common_icon_ == null )
		{
			Transform item_icon_clone = GameSystem.instance.pool_system.Spawn("SpeedrunTop",common_icon_prefab_, common_icon_parent_ );
			item_icon_clone.localPosition = Vector3.zero;
			item_icon_clone.localScale = new Vector3( 0.7f, 0.7f );

			common_icon_ = item_icon_clone.GetComponent<MenuCommonIcon>();
		}
		
		// 初回クリア報酬がゼロならば表示しない
		if( area_data.first_clear_bonus.id != 0 )
		{
			common_icon_.gameObject.SetActive(true);
			common_icon_.SetIcon( area_data.first_clear_bonus.id , false );
			item_count_label_.text = area_data.first_clear_bonus.cnt.ToString();
		}
		else
		{
			// With a zero reward id only the icon is hidden; item_count_label_ keeps its previous
			// text.
			common_icon_.gameObject.SetActive(false);
		}

		// エリアの「○面」
		area_name_label_.text = string.Format( "{0:D2}" , index);
		
	}


	/// <summary>
	/// A closed plate sends -1 instead of its index, so the receiver can tell a locked tap. Nothing
	/// is sent when callback_tap is unset.
	/// </summary>
	public void Push()
	{
		if( open_flag_ == true )
		{
			if( callback_tap != null )
			{
				callback_tap( index_ );
			}
		}
		else
		{
			// 送るインデックスをマイナスにして開いていない事を知らせる
			if( callback_tap != null )
			{
				callback_tap( -1 );
			}
		}
	}

	/// <summary>
	/// A cache hit calls back at once. A miss turns buttons off, requests the area's enemies, and
	/// on success caches the result and then reports it. The cast throws if the current scene main
	/// is not a SpeedrunMain.
	/// </summary>
	public void PushEnemyButton()
	{
		// 敵リストが空かどうかのチェック
		SpeedrunMain speedrun_main = (SpeedrunMain)MenuMainBase.current_scene_main;
		SpeedrunMain.DungeonInfoData data = null;

		if( speedrun_main.enemy_data_list.TryGetValue(area_id_, out data) )
		{
			enemy_button_callback( data.info, data.still, index );
		}
		else
		{
			dungeonGetEnemyInfoAPI api = new dungeonGetEnemyInfoAPI();

			GameSystem.instance.button_system.state = ButtonState.Off;
			api.on_succeeded += in_response => {
				
					// Cached before the callback runs, so a later press on this area takes the
					// cached path.
					speedrun_main.SetEnemyDictionary(area_id_, in_response.area_list, in_response.still_remaining);

					if( enemy_button_callback != null )
					{
						enemy_button_callback( in_response.area_list, in_response.still_remaining, index );
					}

			};

			api.Request( area_id_ );
		}
	}
	
	
	/// <summary>
	/// Open tints the listed sprites and labels white and hides the overlay objects. Closed tints
	/// them gray and shows the overlays.
	/// </summary>
	public void ChangeStatus(bool open)
	{
		if( open == true )
		{
			foreach( UISprite i in change_color_sprite_list_ )
			{
				i.color = Color.white;
			}
			
			foreach( UILabel i in change_color_label_list_ )
			{
				i.color = Color.white; 
			}
			
			foreach( GameObject i in change_active_object_list_ )
			{
				i.SetActive( false ); 
			}
		}
		else
		{
			foreach( UISprite i in change_color_sprite_list_ )
			{
				i.color = Color.gray; 
			}
			
			foreach( UILabel i in change_color_label_list_ )
			{
				i.color = Color.gray; 
			}
			
			foreach( GameObject i in change_active_object_list_ )
			{
				i.SetActive( true ); 
			}
		}
		
	}
}
