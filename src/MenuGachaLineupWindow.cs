/*
 * Builds a pooled, scrolling list of one gacha's lineup, grouped by rarity from 5 down to 1 and,
 * within each rarity, into costume and weapon sections, and opens a detail popup when an entry is
 * pressed. Start and OnEnable both open the popup and run Opened, which waits for the open
 * animation before InitList lays elements out on a running vertical cursor, offset_y_. Plates are
 * spawned inactive, and SetActivePlate, driven by Update, shows only those near the view. Closing
 * despawns everything in plate_param_list_ and clears the lists, so each reopening rebuilds the
 * list from scratch.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MenuGachaLineupWindow : PopupBase
{
	private PoolSystem  pool_ = null;

	/// <summary>
	/// Set only at the end of the first Start. Unity runs OnEnable before Start on first
	/// activation, so OnEnable reopens the popup only on later activations.
	/// </summary>
	private bool        is_start  = false;
	/// <summary>
	/// push_icon_ is true while a detail window is open, and push_button_ after the back button is
	/// pressed; either one makes PushLongPlate ignore taps.
	/// </summary>
	private bool        push_icon_ = false;
	private bool        push_button_ = false;
 
	[SerializeField]
	private MenuPrefabBase menu_base_;

	[SerializeField]
	private UIScrollView ui_scroll_view_ = null ;
	private float         old_list_y = 0 ;
	[SerializeField]
	private UIGrid				 grid_;
	private const int      grid_x = 500 ;
	private const int      grid_y = 130 ;
	/// <summary>
	/// Running vertical cursor. Each element is placed at y = -offset_y_ and then advances the
	/// cursor by its own height.
	/// </summary>
	private int            offset_y_ = 0;

	[SerializeField]
	private ScrollList   scroll_list_ = null;

	/// <summary>
	/// With max_rare at 6 the list covers rarities 5 down to 1, so an entry with rare_ 6 is never
	/// placed.
	/// </summary>
	private const int max_rare = 6 ;
	/// <summary>
	/// plate_list_ holds only the entry plates that SetActivePlate toggles. plate_param_list_ holds
	/// every spawned element, labels included, so all of them are despawned on close.
	/// </summary>
	private List<MenuGachaLineupPlate> plate_list_ = new List<MenuGachaLineupPlate>() ;
	private List<Transform>            plate_param_list_ = new List<Transform>();

	public Transform prefab_;
	public Transform costume_label_prefab_ ;
	public Transform weapon_label_prefab_ ;
	public Transform rarity_label_prefab_ ;
	public Transform bottom_label_prefab_ ;
	public Transform white_line_prefab_ ;

	[SerializeField]
	private Transform costume_detail_prefab_;
	[SerializeField]
	private Transform weapon_detail_prefab_;
	private Transform memoria_detail_tf_ = null;

	private Transform detail_window_ = null;

	[SerializeField]
	private Transform out_prefab_parent = null ;

	private MenuGachaMain main_ = null;
 
	public void Start()
	{
		GameObject obj = GameObject.Find("MenuGachaMain");
		main_ = obj.GetComponent<MenuGachaMain>();
		pool_ = GameSystem.instance.pool_system;

		transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

		Open();

		is_start = true;

		// Registers this popup with MenuGachaMain.
		main_.lineup_window = transform;
	
		StartCoroutine(Opened());
	}

	/// <summary>
	/// Re-lays out the grid and resets the scroll view every frame while the open animation plays,
	/// then builds the list once the animation has ended.
	/// </summary>
	private IEnumerator Opened()
	{
		yield return null;
		transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

		while (true)
		{
			if (_animation.isEnd())
			{
				break;
			}

			grid_.Reposition();

			ui_scroll_view_.ResetPosition();

			yield return null;
		}

		InitList();

		ui_scroll_view_.ResetPosition();

		yield return null;  
	}

	private void InitList()
	{
		GachaSystem gacha_system = GameSystem.instance.data_system.gacha_system;
		MenuGachaData gacha_data = null;
		foreach(MenuGachaData data in gacha_system.gacha_data_list)
		{
			if (gacha_system.select_lineup_id == data.lottery_id_ )
			{
				gacha_data = data;
				break;
			}
		}

		offset_y_ = 0;

		int call_count = 0;
		// call_count counts every rarity tried, empty or not, so only the rarity-5 pass has
		// call_count 1 and skips the border line.
		for (int rarity_index = max_rare - 1; rarity_index >= 1 ; rarity_index--)
		{
			call_count ++;
			InitListRarity( gacha_data, rarity_index , call_count);
		}

		SetListBottom();

		SetActivePlate();
	}

	private void InitListRarity(MenuGachaData in_gacha_data, int target_rare, int call_count)
	{
		// This first pass only counts entries of the target rarity to decide which headers to add.
		// An entry of that rarity with another type still counts toward rarity_sum but gets no
		// section.
		int rarity_sum = 0;
		int pair_count     =  0;
		int single_count   =  0;
		foreach(MenuGachaLineupData memoria_param in in_gacha_data.lineup_ )
		{
			if (memoria_param.rare_ != target_rare)
			{
				continue;
			}
			rarity_sum ++;

			if      (memoria_param.type_ == (int)ShopEquipCategory.Costume )
			{
				pair_count ++;
			}
			else if (memoria_param.type_ == (int)ShopEquipCategory.Weapon  )
			{
				single_count ++;
			}
			else
			{
				Debug.LogWarning("Invalid Lineup Memoria ID = " + memoria_param.id_);
			}
		}

		if (rarity_sum <= 0)
		{
			return;
		}

		//リストの初回は境界線いらない
		if (call_count > 1)
		{
			SetListBorderLine() ;
		}

		//Rarity
		SetListRare( target_rare );

		if (pair_count > 0)
		{
			//Costume
			SetListCostumeLabel();

			SetListMemoria( in_gacha_data, (int)ShopEquipCategory.Costume , target_rare );
		}

		if (single_count > 0)
		{
			//Weapon
			SetListWeaponLabel();

			SetListMemoria( in_gacha_data, (int)ShopEquipCategory.Weapon , target_rare );
		}
	}

	//リストに境界線を並べる
	private void SetListBorderLine()
	{
		Transform tf = null ;
		PoolSystem pool_system = GameSystem.instance.pool_system;
		// The line sits 10 units above the cursor and takes 20 units of height.
		Vector3 pos = new Vector3( -500, -offset_y_ + 10);
		tf = pool_system.Spawn("Menu", white_line_prefab_, Vector3.zero, Quaternion.identity , null );
		scroll_list_.SetList( tf );
		plate_param_list_.Add( tf );
		tf.localPosition = pos ;
		offset_y_ += 20;
	}
	
	//リストに星の数を並べる
	private void SetListRare(int rare)
	{
		Transform tf = null ;
		PoolSystem pool_system = GameSystem.instance.pool_system;
		Vector3 pos = new Vector3( -490, -offset_y_ );
		tf = pool_system.Spawn("Menu", rarity_label_prefab_, Vector3.zero, Quaternion.identity , null );
		scroll_list_.SetList( tf );
		plate_param_list_.Add( tf );
		tf.localPosition = pos ;
		MenuGachaRarity mgr = tf.GetComponent<MenuGachaRarity>();
		mgr.SetRarity (rare);

		offset_y_ += 50;
	}

	//リストに衣装表記を並べる
	private void SetListCostumeLabel()
	{
		Transform tf = null ;
		PoolSystem pool_system = GameSystem.instance.pool_system;
		Vector3 pos = new Vector3( -10, -offset_y_ );
		tf = pool_system.Spawn("Menu", costume_label_prefab_, Vector3.zero, Quaternion.identity , null );
		scroll_list_.SetList( tf );
		plate_param_list_.Add( tf );
		tf.localPosition = pos ;	
		offset_y_ += 100;
	}

	//リストに武器表記を並べる
	private void SetListWeaponLabel()
	{
		Transform tf = null ;
		PoolSystem pool_system = GameSystem.instance.pool_system;
		Vector3 pos = new Vector3( -10, -offset_y_ );
		tf = pool_system.Spawn("Menu", weapon_label_prefab_, Vector3.zero, Quaternion.identity , null );
		scroll_list_.SetList( tf );
		plate_param_list_.Add( tf );
		tf.localPosition = pos ;	
		offset_y_ += 100;
	}

	//リストにメモリアアイコンを並べる
	private void SetListMemoria(MenuGachaData in_gacha_data, int type, int target_rare )
	{
		int       count = 0;
		int   line_count = 0;
		foreach( MenuGachaLineupData memoria_param in in_gacha_data.lineup_ )
		{
			if (memoria_param.type_ != type)
			{
				continue;
			}

			if (memoria_param.rare_ != target_rare)
			{
				continue;
			}

			// Two plates share a row, so a new row starts on each even count; 3 entries give
			// line_count 2.
			if (count % 2 == 0)
			{
				line_count ++;
			}

			Transform plate = CreateLineupPlate(count , offset_y_, type, memoria_param);
			if (plate != null)
			{
				plate.gameObject.SetActive(false);
			}
			count ++;
		} 

		// Advances by one row height per row, less 50. For 3 entries that is 130*2 - 50 = 210.
		offset_y_ += grid_y * line_count;
		offset_y_ -= 50;
	}

	private void SetListBottom()
	{
		Transform tf = null ;
		PoolSystem pool_system = GameSystem.instance.pool_system;
		// Pulls the bottom label 50 units up from the cursor before placing it.
		offset_y_ -= 50;
		Vector3 pos = new Vector3( 0 , -offset_y_ );
		tf = pool_system.Spawn("Menu", bottom_label_prefab_, Vector3.zero, Quaternion.identity , null );
		scroll_list_.SetList( tf );
		plate_param_list_.Add( tf );
		tf.localPosition = pos ;
	}

	private Transform CreateLineupPlate( int count, int offset_y, int type, MenuGachaLineupData in_lineup_data )
	{
		Vector3 pos      = Vector3.zero;
		Transform tf     = null;
		PoolSystem pool = null ;

		pool = GameSystem.instance.pool_system;	
		
 
		// Plates alternate between x = -250 and x = 250 (count % 2) and step down one grid_y per
		// pair; count 3 lands at x 250, y = -offset_y - 130. Callers already filter by type, so
		// this branch runs for them and tf is non-null.
		if (in_lineup_data.type_ == type)
		{
			//X座標, Y座標
			pos = new Vector3( -250 + grid_x*(count%2), -offset_y - grid_y*(count/2) );
			tf = pool.Spawn("Menu", prefab_ , pos, Quaternion.identity , null );
			MenuGachaLineupPlate plate = tf.GetComponent<MenuGachaLineupPlate>();
			plate.SetPlate( in_lineup_data , PushLongPlate);
			scroll_list_.SetList( tf );
			plate_list_.Add (plate);
			plate_param_list_.Add( tf );
			tf.localPosition = pos;
		}
		return tf;
	}

	private void OnEnable()
	{
		if( is_start )
		{
			push_button_ = false;
			GameSystem.instance.sound_ctrl.PlaySE( "se_co_0006" , false );
			Open();
			StartCoroutine(Opened());
		}
	}

	protected override void OnBackKey()
	{
		PushBackButton ();
	}

	///////////////////////////////
	// ListViewを特定の位置で制御する
	void Update()
	{
		// Refreshes visibility only after the scroll view has moved a full row height (130) either
		// way since the last refresh, not every frame.
		float y_dist = old_list_y - ui_scroll_view_.transform.localPosition.y;
		if( y_dist <= -130 || 130 <= y_dist)
		{
			old_list_y = ui_scroll_view_.transform.localPosition.y;

			SetActivePlate();
		}
	}

	private void SetActivePlate()
	{
		foreach (MenuGachaLineupPlate plate in plate_list_)
		{
			Vector3 pos = plate.transform.localPosition;
			// The plate's y plus the scroll offset gives its place in the view. Plates from -550
			// to 350 are shown and get their icon set; all others are hidden.
			float sum_pos = pos.y + ui_scroll_view_.transform.localPosition.y;
			if ( -550 <= sum_pos && sum_pos <= 350 )
			{
				plate.gameObject.SetActive( true );
				
				plate.SetIcon();
			}
			else
			{
				plate.gameObject.SetActive( false );
			}
		}
	}

	private void OnMove()
	{
		Debug.Log("OnMove ");
	}

	public void PushBackButton()
	{
		// Set before closing so that taps during the close animation are ignored; OnEnable clears
		// it again.
		push_button_ = true;
		GameSystem.instance.sound_ctrl.PlaySE( "se_co_0003" , false );
		Close(BackButtonCallBack);
	}

	private void BackButtonCallBack()
	{
		// Each element goes back to the "Menu" pool and under out_prefab_parent. Then every list,
		// the ScrollList's own included, is cleared before the menu state moves to "Back".
		GameSystem.instance.data_system.gacha_system.pickup_move = true ; 

		foreach(Transform param in plate_param_list_)
		{
			GameSystem.instance.pool_system.Despawn("Menu", param, 0f);
			param.SetParent(out_prefab_parent);
		}

		plate_list_.Clear();
		plate_param_list_.Clear();
		scroll_list_.scroll_list_.Clear();

		menu_base_.NextState("Back");
	}

	private void PushLongPlate( int in_item_id ) //アイコンを押した時のみ
	{
		if (push_icon_)
		{
			return;
		}

		if (push_button_)
		{
			return;
		}

		// The category is the item id divided by 10000000, so 20000123 gives 2. Only the Costume
		// and Weapon categories open a window; any other value logs a warning.
		int type = in_item_id / 10000000 ;
		switch (type)
		{
		case (int)ShopEquipCategory.Costume:
		case (int)ShopEquipCategory.Weapon:
		{
			UserEquipParam param = new UserEquipParam();
			param.id 	= in_item_id ;
			// The window shows the item at rare 6 with the level from GetLevelMax, which is called
			// after id and rare are set.
			param.rare  =   6 ;
			param.level = param.GetLevelMax();
			if (param.kind_ != MemoriaKind.Other)
			{
				if( type == (int)ShopEquipCategory.Costume )
				{
					detail_window_ = GameSystem.instance.pool_system.Spawn("Menu", costume_detail_prefab_, Vector3.zero, Quaternion.identity, GameObject.Find("UICenter").transform);
				}
				else if( type == (int)ShopEquipCategory.Weapon )
				{
					detail_window_ = GameSystem.instance.pool_system.Spawn("Menu", weapon_detail_prefab_, Vector3.zero, Quaternion.identity, GameObject.Find("UICenter").transform);
				}

				detail_window_.localPosition = Vector3.zero;
				detail_window_.localScale    = Vector3.one;

				if( type == (int)ShopEquipCategory.Costume )
				{
					CostumeWindowManager cwm = detail_window_.GetComponent<CostumeWindowManager>();
					cwm.SetCallBack (EndWindow);

					cwm.Start();
					cwm.SetWindowData(param);
				}
				else if( type == (int)ShopEquipCategory.Weapon )
				{
					WeaponWindowManager wwm = detail_window_.GetComponent<WeaponWindowManager>();
					wwm.SetCallBack (EndWindow);
					wwm.Start();
					wwm.SetWindowData(param);
				}
				// Blocks further taps until EndWindow, the window's callback, despawns it.
				push_icon_ = true;
			}
		}
		break;

		default:
			Debug.LogWarning("MenuGachaResult InvalidItemType " + in_item_id);
			break;
		}
	}

	public void EndWindow()
	{
		push_icon_ = false;

		GameSystem.instance.pool_system.Despawn( "Menu" , detail_window_, 0f );
		detail_window_ = null ;
	}

	private void CloseDetailWindow()
	{
		if (memoria_detail_tf_ != null)
		{
			pool_.Despawn("Menu", memoria_detail_tf_, 0f);
			memoria_detail_tf_ = null;
		}
	}
}
