/*
 * Runs the speedrun top menu scene. Awake binds the shared SpeedrunSystem, clears per-run status
 * and spawns the name board. Start resets the last result before running the base start.
 * SetBackGround stacks background strips, and while the list is dragged DragCoroutine moves them
 * in step with the scroll; LoadCSVFile parses layout rows from a text asset. Enemy lists fetched
 * by the difficulty buttons are cached here by area id, and every scene change goes through
 * EndCallBack, which despawns the scene's pool groups.
 */
using System;
using UnityEngine;
using System.Collections;

using System.Collections.Generic;

using WebClient;
using WebClient.Struct;
using WebClient.API.battle;
using WebClient.API.item;
using WebClient.API.present;

public class SpeedrunMain : MenuMainBase {

	#region StructOrEnum
	/// <summary>
	/// Cached enemy list and still count for one area, built from an enemy info API response.
	/// </summary>
	public class DungeonInfoData {
		public List<DungeonEnemyInfo> info;
		public int still;
	}

	/// <summary>
	/// One layout row parsed from the CSV text asset. type is read as a plain int from the first
	/// column.
	/// </summary>
	public class SpeedrunPositionData
	{
		// 移動してる背景
		public enum SpeedrunPositionType
		{
			Tower	= 0, // キャラクター
			Back    = 1, // 背景
		};
		
		public int			type;
		public string		sprite_name;
		public Vector3		position;
		public Vector3		rotation;
		public Vector3		scale;
	
	}

	#endregion
	[SerializeField]
	private UnityEngine.Object 						csv_file_;
	/// <summary>
	/// Filled by LoadCSVFile; each call appends to it without clearing.
	/// </summary>
	private List<SpeedrunPositionData> 				csv_file_data_ = new List<SpeedrunPositionData>();

	[SerializeField]
	private int										back_ground_count_;
	[SerializeField]
	private UIRoot 									root_;
	[SerializeField]
	private Transform								menu_back_ground_;
	[SerializeField]
	private Transform								back_ground_parent_;
	[SerializeField]
	private UIPanel									base_panel_;

	/// <summary>
	/// Spawned background strips in stacking order. back_ground_position_list_ holds their rest
	/// positions, and SetBackGround adjusts the last entry.
	/// </summary>
	private List<Transform>							back_ground_list_ = new List<Transform>();
	private List<Vector3>							back_ground_position_list_ = new List<Vector3>();
	/// <summary>
	/// Scroll view position from the previous DragCoroutine frame, used to get the movement per
	/// frame.
	/// </summary>
	private Vector3									last_scroll_trans_ = new Vector3();
	/// <summary>
	/// Sum of all strip texture heights, used in DragCoroutine's scroll ratio.
	/// </summary>
	private float									all_back_ground_height_;
	/// <summary>
	/// Screen height minus a strip's texture height. It is recomputed for each strip, so the last
	/// strip's value is the one that remains.
	/// </summary>
	private float									difference_;
	
	[SerializeField]
	private GameObject								adele_parent_;
	[SerializeField]
	private GameObject								caro_parent_;
	
	private Dictionary<int, DungeonInfoData>		enemy_data_list_ = new Dictionary<int, DungeonInfoData>();
	
	private SpeedrunSystem							system_;
	public bool										load_end_event;
	/// <summary>
	/// Set while DragCoroutine runs, so StartDrag starts at most one at a time.
	/// </summary>
	private bool									is_coroutine_start_;
	/// <summary>
	/// Set from outside to stop DragCoroutine, which clears it again when its loop exits.
	/// </summary>
	public bool 									is_end_drag_;
	
	public string									adv_file_name_;
	public string									adv_voice_name_;

	public Dictionary<int, DungeonInfoData> 		enemy_data_list
	{
		get{
			return this.enemy_data_list_;
		}
	}
	
	/// <summary>
	/// Wraps an API result in a DungeonInfoData and adds it through GenericUtility.AddIfNoKey,
	/// keyed by area id.
	/// </summary>
	public void SetEnemyDictionary(int area_id, List<DungeonEnemyInfo> list, int still)
	{
		DungeonInfoData data = new DungeonInfoData ();

		data.info = list;
		data.still = still;

		GenericUtility.AddIfNoKey( enemy_data_list_, area_id, data );
	}

	
	public UIRoot	root
	{
		get{
			return this.root_;
		}
	}
	
	public UIPanel	base_panel
	{
		get{
			return this.base_panel_;
		}
	}
	
	public List<SpeedrunPositionData>	csv_file_data
	{
		get{
			return this.csv_file_data_;
		}
	}
	
	public GameObject adele_parent
	{
		get{
			return this.adele_parent_;
		}
	}
	
	public GameObject caro_parent
	{
		get{
			return this.caro_parent_;
		}
	}
	
	public SpeedrunSystem	system
	{
		get{
			return this.system_;
		}
	}

	// Use this for initialization
	protected override void Awake () {
		// Runs before Start. It resets per-run values and turns buttons off while the top menu
		// sets up. The name board goes into the "Menu" pool group, which EndCallBack despawns.
		base.Awake ();

		GameSystem gs = GameSystem.instance;
		system_ = gs.data_system.speedrun_system; 
		system_.is_return = false;
		
		ResetSpeedrunStatus();
		gs.pool_system
			.Spawn<CreateNameBoard>("Menu", board_, prefab_manager_.GetAnchor( Anchor.Centor ))
			.CreateBoard( "speedrun_top" , true , 12 );


		gs.button_system.state = ButtonState.Off;
		
	}
	
	
	/// <summary>
	/// Each non-empty line needs nine comma-separated fields: type, sprite name, position x and y
	/// (z is 0), rotation x, y and z, and scale x and y (z is 1). Fewer fields throw
	/// IndexOutOfRangeException, and non-numeric fields throw FormatException.
	/// </summary>
	public void LoadCSVFile()
	{
		TextAsset data = csv_file_ as TextAsset;
		string[] line_data = data.text.Split('\n');
		
		foreach( string line in line_data )
		{
			if( line != string.Empty )
			{
				string[] divide_data = line.Split(',');
				SpeedrunPositionData last = new SpeedrunPositionData 
				{
					type			= int.Parse( divide_data[ 0 ] ),
					sprite_name		= divide_data[ 1 ],
					position		= new Vector3( float.Parse( divide_data[ 2 ] ) , float.Parse( divide_data[ 3 ] ) , 0 ),
					rotation		= new Vector3( float.Parse( divide_data[ 4 ] ) , float.Parse( divide_data[ 5 ] ) , float.Parse( divide_data[ 6 ] ) ),
					scale			= new Vector3( float.Parse( divide_data[ 7 ] ) , float.Parse( divide_data[ 8 ] ) , 1 )
				} ;
				
				csv_file_data_.Add( last );
			}
		}
	}
	
	public void SetBackGround()
	{
		PoolSystem pool_system = GameSystem.instance.pool_system;
		
		for( int i = 0; i < back_ground_count_; ++i )
		{
			Transform clone = pool_system.Spawn( "SpeedrunTop" ,menu_back_ground_, Vector3.zero, Quaternion.identity , back_ground_parent_ );

			if( clone != null )
			{
				MenuBackGround mbg = clone.GetComponent<MenuBackGround>();
				mbg.asset_data_path_ = "AssetBundle/BackGround/Menu/";
				// Asset names count up from 3: i = 0 loads "bg_2d_080003" and i = 1 loads
				// "bg_2d_080004".
				mbg.asset_data_name_ = "bg_2d_08000" + string.Format( "{0}" , 3 + i );
				mbg.Load();

				back_ground_list_.Add( clone );
				
				// Each strip sits one texture height below the one before. With 1136-pixel
				// textures, strip 0 is at y = 0 and strip 1 at y = -1136.
				clone.localPosition = new Vector3( 0f , -( i * mbg.sprite_.GetTexture().height ) , 0f );
				clone.localScale = Vector3.one;
				
				all_back_ground_height_ += mbg.sprite_.GetTexture().height;
				
				back_ground_position_list_.Add( clone.localPosition );
				
				difference_ = root.activeHeight - (float)mbg.sprite_.GetTexture().height;
				
				
				//　もし画面の解像度ピクセルよりも、画像のピクセル数が小さい場合にdifference_は負の数になるので調整する
				if( 0 > difference_ )
				{
					clone.localPosition = new Vector3( clone.localPosition.x , clone.localPosition.y + 
					                                  difference_ /                  2  , clone.localPosition.z );
				}
				
				
				// The last strip's stored rest position gets a further half difference. With
				// activeHeight 960 and height 1136 the difference is -176, so strip 1 moves to
				// -1224 and its stored position becomes -1312.
				if( ( difference_ != 0 ) && ( i == back_ground_count_ - 1 ) )
				{
					back_ground_position_list_[ back_ground_count_ - 1 ] = new Vector3( clone.localPosition.x , clone.localPosition.y + 
					                                                                    difference_ / 2 , clone.localPosition.z );
				}
			}
		}
	}
	
	/// <summary>
	/// Ignored while a drag coroutine is already running.
	/// </summary>
	public void StartDrag( EndlessScrollView scroll )
	{
		if( !is_coroutine_start_ )
		{
			is_end_drag_ = false;
			StartCoroutine( DragCoroutine( scroll , base_panel_));
			is_coroutine_start_ = true;
		}
	}
	
	private IEnumerator DragCoroutine( EndlessScrollView scroll , UIPanel back_panel )
	{
		// Ratio of background travel to scroll travel, fixed for the whole drag. Backgrounds 2272
		// high on a 960 screen leave 1312 to travel; a scroll range of 3000 - 800 = 2200 gives
		// about 0.596, so 100 units of scrolling move the backgrounds about 60.
		float scroll_difference_ = ( all_back_ground_height_ - root.activeHeight) / ( scroll.bounds.size.y - scroll.panel.baseClipRegion.w );
		
		while( true )
		{
			Vector3 move_position = Vector3.zero;
			float move_position_y = scroll.transform.localPosition.y;
			move_position_y -= last_scroll_trans_.y;
			
			move_position = new Vector3( 0 , move_position_y * scroll_difference_ , 0 );
			
			
			// Inside the scroll range the parent moves by the scaled delta. Past the top it snaps
			// to the first stored position, and past the end to the negated last stored position.
			if( ( scroll.transform.localPosition.y >= 0 ) && ( scroll.transform.localPosition.y <= scroll.bounds.size.y - scroll.panel.baseClipRegion.w ) )
			{
				back_ground_parent_.localPosition += move_position;
			}
			else if( scroll.transform.localPosition.y < 0 )
			{
				back_ground_parent_.localPosition = back_ground_position_list_[ 0 ];
			}
			else if( scroll.transform.localPosition.y > scroll.bounds.size.y - scroll.panel.baseClipRegion.w )
			{
				back_ground_parent_.localPosition = -back_ground_position_list_[ back_ground_list_.Count - 1 ];
			}
			
			last_scroll_trans_ = scroll.transform.localPosition;
			
			if( is_end_drag_ )
			{
				break;
			}
			
			yield return null;
		}
		
		// Cleared so a later StartDrag can start a new coroutine.
		is_end_drag_ = false;
		
		is_coroutine_start_ = false;

	}

	// Use this for initialization
	protected override void Start () {

		// Result fields are reset before base.Start runs.
		GameSystem.instance.data_system.speedrun_system.is_speedrun = true;

		// リザルトのスピードランポイントを初期化する
		SpeedrunSystem data = GameSystem.instance.data_system.speedrun_system;
		data.result_type_ = SpeedrunResultType.None;
		for( int i = 0; i < data.is_party_kizuna_point.Length; i++ )
		{
			data.is_party_kizuna_point[ i ] = 0;
		}

		data.get_item_data.Clear();
		data.result_data = new SpeedrunSystem.SpeedrunResult();

		base.Start ();

	}	
	
	/// <summary>
	/// Called from Awake, so each entry to the top menu starts at floor 0 with zero run points, the
	/// normal battle type, party 0 and no dead parties.
	/// </summary>
	private void ResetSpeedrunStatus()
	{
		GameSystem gs = GameSystem.instance;
		
		gs.data_system.quest_data_system.quest_floor = 0;
		
		gs.data_system.battle_data_system.ResetHeatGauge (0);
		
		// トータルランポイント
		gs.data_system.user_param.total_run_point = 0;
		
		// バトルタイプをノーマル
		gs.data_system.battle_data_system.battle_type = BattleDataSystem.BATTLE_TYPE.NORMAL;
		
		// パーティーナンバーリセット
		gs.data_system.speedrun_system.party_number = 0;

		for( int i = 0; i < gs.data_system.speedrun_system.is_dead_party_.Length; i++ )
		{
			gs.data_system.speedrun_system.is_dead_party_[ i ] = false;
		}
		
	}

	/// <summary>
	/// Loads the voice set named adv_voice_name_ from "voice/speedrun/" and runs SetEnd when
	/// loading finishes.
	/// </summary>
	public void GoAdventure()
	{
		GameSystem gs = GameSystem.instance;
		string v = adv_voice_name_;
		gs.sound_ctrl.SoundDataLoadList("voice/speedrun/", v, SetEnd);
	}
	
	/// <summary>
	/// Points the adventure system at adv_file_name_ under "data/story/speedrun/" and sets voice_id
	/// to -1. It then rebuilds scene_list as Adventure followed by Menu_Speedrun_Top, with
	/// scene_count at 0, and load_end_event signals completion.
	/// </summary>
	private void SetEnd()
	{
		GameSystem gs = GameSystem.instance;
		gs.data_system.adventure_data_system.adventure_path = "data/story/speedrun/";
		gs.data_system.adventure_data_system.adventure_file = adv_file_name_;
		gs.data_system.adventure_data_system.voice_id = -1;
		gs.data_system.quest_data_system.scene_count = 0;
		gs.data_system.quest_data_system.scene_list.Clear();
		gs.data_system.quest_data_system.scene_list.Add("Adventure");
		gs.data_system.quest_data_system.scene_list.Add("Menu_Speedrun_Top");
		load_end_event = true;
	}

	#region BUTTON_EVENT

	/// <summary>
	/// Switches to Quest at once with no fade. It first turns off the back key, despawns the pools
	/// and sets buttons to ButtonState.All.
	/// </summary>
	public void GoEpisodeScene()
	{
		GameSystem gs = GameSystem.instance;
		gs.button_system.back_key.enabled = false;
		EndCallBack();
		gs.button_system.state = ButtonState.All;
		gs.scene_ctrl.setScene( "Quest" , false);
	}
	
	public void BackScene()
	{
		SetNextScene( "Menu_Mission" );
	}
	
	public void SetNextScene( string scene_name )
	{
		StartCoroutine( WaitFade(scene_name) );
	}
	
	
	/// <summary>
	/// Waits for the fade-out to end and the loading tips to start playing before it despawns and
	/// loads, so the clean-up happens while the screen is covered.
	/// </summary>
	IEnumerator WaitFade( string scene_name )
	{
		GameSystem gs = GameSystem.instance;
		
		gs.button_system.back_key.enabled = false;
		
		Fade fade = gs.fade;
		fade.fade_out( 0 );
		while (!fade.is_end)
		{
			yield return null;
		}

		LoadingTipsCtrl ltc = gs.loading_tips_ctrl;
		ltc.play( Color.black , 201 , true );
		while( !ltc.is_play )
		{
			yield return null;
		}
		
		EndCallBack();
		
		gs.scene_ctrl.setScene(scene_name , false);
	}


	/// <summary>
	/// Despawns the "Menu", "SpeedrunTop" and "Adventure" pool groups after the base clean-up.
	/// These hold the name board, background strips, window frames and reward icons spawned in this
	/// scene.
	/// </summary>
	protected override void EndCallBack()
	{
		base.EndCallBack();

		GameSystem.instance.pool_system.DespawnAll( "Menu" );
		GameSystem.instance.pool_system.DespawnAll( "SpeedrunTop" );
		GameSystem.instance.pool_system.DespawnAll( "Adventure" );
	}

#endregion
}
