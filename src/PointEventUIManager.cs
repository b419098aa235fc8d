/*
 * Shows point event UI for a chapter whose event_flag is 1 or 2. Both flags show the switching
 * amount for the chapter's event items; only flag 1 also stores the chapter's first mission id and
 * shows the reward button. The reward window is spawned from the Menu pool on the first button
 * press and reused after that, with each press opening it for the stored mission id.
 */
using UnityEngine;
using System.Linq;
using WebClient.Struct;
using Common.UI;

///<summary>
///ポイントイベントのUI制御
///</summary>
public class PointEventUIManager : MonoBehaviour {
	//切り替わる数字
	[SerializeField]
	SwitchingAmountDisplay amount_;

	//報酬ウィンドウ
	private CumulativePointWindow point_reward_window;

	//報酬ボタン
	[SerializeField]
	private ButtonObj point_reward_button_;

	//報酬ボタンラベル
	[SerializeField]
	private LocalizeUILabel point_reward_label_;

	//報酬ウィンドウ
	[SerializeField]
	private Transform reward_window_;

	//ポイントイベントフラグ
	private bool is_point_event = false;
	public bool is_point_event_ { get { return is_point_event; } }

	//クエストID取得
	private int mission_id;

	//メインクラス保存
	private MenuMainBase menu_main;

	public void SetData(DictionaryChapterData chapter_data, MenuMainBase menu_main) {
		this.menu_main = menu_main;
		//始めに非表示に
		point_reward_button_.gameObject.SetActive(false);
		amount_.gameObject.SetActive(false);
		//イベントではなかったら消す
		is_point_event = false;
		if(chapter_data != null) {
			if(chapter_data.event_flag == 1 || chapter_data.event_flag == 2) {
				is_point_event = true;
				//切り替わる数字
				var item_list = chapter_data.event_item_list.Select(data => data.master_id).ToList();
				amount_.gameObject.SetActive(true);
				amount_.SetMasterId(item_list);

				//ポイントイベントだったら報酬ボタンを取得
				if(chapter_data.event_flag == 1) {
					mission_id = chapter_data.difficulty[0].secsion_list[0].mission_id;
					//ボタン
					SetPointRewardButton();
				}
			}
		}
	}

	private void CreateRewardWindow() {
		Transform temp_setting = GameSystem.instance.pool_system.Spawn(
			"Menu",
			reward_window_.transform,
			Vector3.zero,
			Quaternion.identity,
			menu_main.prefab_manager_.GetAnchor(Anchor.Centor));
		temp_setting.localPosition = Vector3.zero;
		temp_setting.localScale = new Vector3(1,0,1);
		point_reward_window = temp_setting.GetComponent<CumulativePointWindow>();
		//初期化
		point_reward_window.Initialize();
	}

	///<summary>
	///ポイント報酬ボタンを出現させる
	///</summary>
	private void SetPointRewardButton() {
		point_reward_label_.SetText("達成報酬");
		point_reward_button_.gameObject.SetActive(true);
	}

	public void PushPointRewardButton() {
		if(point_reward_window == null) { CreateRewardWindow(); }
		point_reward_window.OpenWindow(mission_id);
	}
}
