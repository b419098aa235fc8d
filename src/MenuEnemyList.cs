/*
 * Popup that fetches the enemy list for the current speedrun floor and shows it in a pooled
 * drop-detail window over a pooled background. Start issues the API request, and the success
 * callback stores the first area's enemies, builds the window and sets is_start. OnEnable then
 * rebuilds the window on each later activation. Closing the window despawns both pooled objects
 * and moves the owning menu state "Back".
 */
using UnityEngine;
using System.Collections.Generic;
using Text = UnityEngine.UI.Text;

public class MenuEnemyList :  PopupBase
{

	/// <summary>ステートの親のクラス</summary>
	[SerializeField]
	private MenuPrefabBase menu_base_;
	
	/// <summary>window後ろの背景</summary>
	[SerializeField]
	private Transform window_back_;
	
	/// <summary>一覧生成先</summary>
	[SerializeField]
	private Transform drop_item_detail_window_prefab_;
	
	/// <summary>スタートしたかどうか</summary>
	private bool is_start = false;
	
	/// <summary>window_backer本体</summary>
	private Transform window_back_trans_;

	/// <summary>ダンジョン詳細の表示</summary>
	private MissionDropWindow drop_detail_window_;
	
	/// <summary>敵のリスト</summary>
	private List<WebClient.Struct.EnemyInfo> enemy_list_ = new List<WebClient.Struct.EnemyInfo>();
	
	/// <summary>初期化</summary>
	private void Start()
	{
		//敵リストの取得
		var api = new dungeonGetEnemyInfoAPI ();
		// The response must hold at least one area, because only area_list[0] is read. is_start is
		// set last, so OnEnable does not build a window before the data exists.
		api.on_succeeded += (in_response) => {
			enemy_list_ = in_response.area_list[0].enemy_list;
			SetEnemyData();
			is_start = true;
		};
		api.Request(GameSystem.instance.data_system.speedrun_system.floor_data.info_id);
	}
	
	/// <summary>
	/// On the first enable the request has not finished yet, so the window is built by the success
	/// callback instead.
	/// </summary>
	private void OnEnable()
	{
		if(is_start == true) SetEnemyData();
	}
	/// <summary>
	/// Spawns a fresh window and background on each call, and only while the buttons are in the
	/// Normal state; in any other state the call does nothing.
	/// </summary>
	private void SetEnemyData()
	{
		GameSystem game_system = GameSystem.instance;	
		if(game_system.button_system.isButtonState(ButtonState.Normal) == true)
		{
			Transform mission_detail_wind = null;
			mission_detail_wind = game_system.pool_system.Spawn ("Menu", drop_item_detail_window_prefab_, Vector3.zero, Quaternion.identity, gameObject.transform);
			mission_detail_wind.localPosition = Vector3.zero;
			// The detail window starts at scale zero, unlike the background, which gets full
			// scale.
			mission_detail_wind.localScale = Vector3.zero;
			
			window_back_trans_ = game_system.pool_system.Spawn ("Menu", window_back_, Vector3.zero, Quaternion.identity, gameObject.transform);
			window_back_trans_.localPosition = Vector3.zero;
			window_back_trans_.localScale = Vector3.one;
			
			//敵一覧
			drop_detail_window_ = mission_detail_wind.GetComponent<MissionDropWindow>();
			drop_detail_window_.callBack_button = CloseDropItemWindow;
			drop_detail_window_.SetData(enemy_list_, false);
		}
	}
	
	/// <summary>敵一覧を閉じる</summary>
	private void CloseDropItemWindow(GameObject obj_)
	{
		// Returns both spawned objects to the "Menu" pool. The window is taken from the object the
		// callback passes in, and the background from the stored field.
		GameSystem.instance.pool_system.Despawn ("Menu", window_back_trans_, 0f);
		GameSystem.instance.pool_system.Despawn ("Menu", obj_.transform, 0f);
		//メニューを戻す
		menu_base_.NextState("Back");
	}
}
