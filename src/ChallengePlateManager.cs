/*
 * Builds the scrolling challenge list for the main object's current category. SetPlateList keeps
 * only entries of that category and counts those with status 3 or 4 for the tab. CreatePlate then
 * spawns a small fixed number of pooled plates, sets the endless scroll over all entries and notes
 * which entries are new. The scroll view rebinds plates to other entries through OnInitializeItem.
 * A plate push stores the chosen entry and plate and forwards a state name. RemoveNewList later
 * clears that entry's new mark and resets the tab flag once none are left.
 */
using UnityEngine;
using System.Collections.Generic;
using Common.UI;
using System.Linq;

public class ChallengePlateManager : MonoBehaviour 
{
	/// <summary>
	/// メインクラス
	/// </summary>
	ChallengeMain main_;

	/// <summary>
	/// コールバック
	/// </summary>
	System.Action call_back_;
	/// <summary>
	/// 引継ぎがあるコールバック
	/// </summary>
	System.Action<string> push_call_back_;

	/// <summary>
	/// プールクラス
	/// </summary>
	PoolSystem pool_;

	/// <summary>
	/// タブのマネージャー
	/// </summary>
	[SerializeField]
	ChallengeTabManager tab_manager_;

	/// <summary>
	/// プレートプレハブ
	/// 今回は１つのプレハブを複数表示します
	/// </summary>
	[SerializeField]
	Transform spawn_prefab_;

	/// <summary>
	/// プレート毎のディスプレイ情報
	/// </summary>
	ChallengeDisplayData dis_data_;

	/// <summary>
	/// プレート
	/// </summary>
	ChallengePlate push_plate_;

	/// <summary>
	/// スポーンリスト
	/// </summary>
	private List<Transform> spawn_list = new List<Transform>();

	/// <summary>
	/// These are the entries with is_new_ at 1 in this build; RemoveNewList drops them one at a
	/// time.
	/// </summary>
	private List<ChallengeDisplayData> new_list_ = new List<ChallengeDisplayData>();
	
	/// <summary>
	/// This holds one y offset per new entry: its index times the scroll item size.
	/// </summary>
	private List<Vector3> plate_pos_list_ = new List<Vector3>();
	
	/// <summary>
	/// スポーンするオブジェクト数
	/// </summary>
	public int spawn_num_ = 6;

	/// <summary>
	/// ステージプレートのスクロールrect
	/// </summary>
	[SerializeField, Space(10)]
	EndlessScroll plate_root_;

	/// <summary>
	/// プレートリスト管理用
	/// </summary>
	public List<ChallengePlate> plate_list_ = new List<ChallengePlate>();

	/// <summary>
	/// プレートリスト
	/// </summary>
	public List<ChallengeDisplayData> dis_data_list_ = new List<ChallengeDisplayData>();

	/// <summary>
	/// 起動時初期化
	/// </summary>
	void Awake()
	{
		pool_ = GameSystem.instance.pool_system;
	}
	
	/// <summary>
	/// カテゴリータイプが一致してるものだけリスト化しているだけ
	/// </summary>
	/// <param name="main">Main.</param>
	/// <param name="push_call_back">Push call back.</param>
	public void SetPlateList( ChallengeMain main, System.Action call_back, System.Action<string> push_call_back, bool reset_new_count = false )
	{
		// The plates of the last build are despawned and every list is emptied before the new
		// build.
		Reset();

		main_ = main;
		call_back_ = call_back;
		push_call_back_ = push_call_back;
		
		// リストを初期化
		dis_data_list_.Clear();

		// This counts the entries whose plate shows a get button. With statuses 3, 4, 1 and 5 in
		// this category, clear_count is 2.
		int clear_count = 0;
		// カテゴリータイプが一致しているものだけで新しくリスト作りたい
		foreach(var data in main.display_data_)
		{
			if(data.category_type_ == main.category_type_)
			{
				dis_data_list_.Add( data );

				if(data.status_ == 4 || data.status_ == 3)
				{
					clear_count++;
				}
			}
		}
		// Only RenewPlate passes true, so the first build from a tab leaves the tab counts as they
		// are.
		if(reset_new_count)
		{
			tab_manager_.SetClearCount( main_.category_type_, clear_count );
		}
		
		CreatePlate();
	}


	
	/// <summary>
	/// プレート作成
	/// </summary>
	private void CreatePlate()
	{
		// This is set before the scroll is rebuilt, so rebinds during the rebuild use the new
		// list.
		plate_root_.onInitializeItem = OnInitializeItem;

		//新しい付与済みの報酬が何かあったらプレートを引いて生成する
		SpawnPlate();

		// プレートのスクロールrectを構築 
		plate_root_.SortFromMinIndex();
		plate_root_.minIndex = 0;
		// The scroll covers every entry even though only a few plates exist. With 20 entries
		// maxIndex is 19; with none it is -1.
		plate_root_.maxIndex = dis_data_list_.Count - 1;
		plate_root_.ForceUpdateItem();
		plate_root_.WarpTo( 0 );

		// This is recomputed from the entries: it is true if any entry in this category still has
		// is_new_ at 1. ChallengeMain checks it before sending its reset request when the scene
		// ends.
		main_.is_new_ = false;
		foreach(var i in dis_data_list_.Select((value, index) => new { value = value, index = index }))
		{
			if(i.value.is_new_== 1)
			{
				new_list_.Add( i.value );
				// For example, the entry at index 3 with an item size of 150 gets y 450.
				plate_pos_list_.Add( new Vector3( 0, ( i.index * plate_root_.itemSize ), 0));
				main_.is_new_ = true;
			}
		}

		plate_root_.mScroll.ResetPosition();

		// This callback is null when RenewPlate rebuilds the list.
		if(call_back_ != null)
			call_back_();
	}

	/// <summary>
	/// プレートを複数生成する
	/// </summary>
	private void SpawnPlate()
	{
		// This spawns at most spawn_num_ plates: 6 when there are 6 or more entries, and 4 when
		// there are 4.
		int plate_count = spawn_num_;
		if( dis_data_list_.Count < spawn_num_ )
		{
			plate_count = dis_data_list_.Count;
		}

		for( int i = 0; i < plate_count; ++i )
		{
			Transform spawn = pool_.Spawn( "Menu",
			                               spawn_prefab_, Vector3.zero,
			                               Quaternion.identity,
			                               plate_root_.transform );
			
			spawn.localPosition = Vector3.zero;
			spawn.localScale = Vector3.one;
			
			
			// The first plates are bound to the first entries here; later entries reach these same
			// plates through OnInitializeItem.
			ChallengePlate plate = spawn.GetComponent<ChallengePlate>();
			
			// コールバックはスポーンしたオブジェクトでもらう
			plate.SetPlateData( dis_data_list_[i], PushPlate, main_.response_recieved_time_ );
			
			// アイテムをもらう用のコールバック作成
			plate.SetGetItemCallback( PushGetItemButton );
			
			// スポーンリストに追加
			spawn_list.Add( spawn );
		}
	}
	
	private void OnInitializeItem(GameObject go, int warp_index, int real_index)
	{
		// Toggling active runs the plate's disable and enable handlers for the reuse. The get-item
		// callback set in SpawnPlate is kept.
		go.SetActive(false);
		go.SetActive(true);
		ChallengePlate plate = go.GetComponent<ChallengePlate>();
		plate.SetPlateData( dis_data_list_[real_index], PushPlate ,main_.response_recieved_time_ );
	}

	/// <summary>
	/// プレート押したときの処理
	/// </summary>
	/// <param name="plate">Plate.</param>
	/// <param name="dis_data">Dis data.</param>
	public void PushPlate( ChallengePlate plate, ChallengeDisplayData dis_data )
	{
		GameSystem.instance.button_system.back_key.enabled = false;
		// The reward request reads this id. The plate and entry are kept for RemoveNewList.
		main_.achievement_id_ = dis_data.id_;
		dis_data_ = dis_data;
		push_plate_ = plate;

		if( push_call_back_ != null )
		{
			push_call_back_( "DetailWindow" );
		}
	}

	public void PushGetItemButton( ChallengePlate plate, ChallengeDisplayData dis_data )
	{
		GameSystem.instance.button_system.back_key.enabled = false;
		main_.achievement_id_ = dis_data.id_;
		dis_data_ = dis_data;
		push_plate_ = plate;
		
		if( push_call_back_ != null )
		{
			// ChallengeManager forwards this name to NextState.
			push_call_back_( "GetItemButton" );
		}
	}

	public void RemoveNewList()
	{
		// This needs a prior push to have set push_plate_ and dis_data_. Removing an entry that is
		// not in the list changes nothing, and the tab flag is reset whenever the list is then
		// empty.
		push_plate_.RemoveNewIcon();
		new_list_.Remove(dis_data_);
		if(new_list_.Count == 0)
		{
			tab_manager_.ResetNewFlag();
		}
	}

	/// <summary>
	/// リセット処理
	/// </summary>
	private void Reset()
	{
		foreach(var spawn in spawn_list)
		{
			// Each plate is moved back under this object, out of the scroll view's children,
			// before it is despawned.
			spawn.SetParent( this.transform );
			pool_.Despawn( "Menu", spawn, 0 );
		}

		spawn_list.Clear();
		dis_data_list_.Clear();
		plate_list_.Clear();
		plate_pos_list_.Clear();

		new_list_.Clear();
	}
}
