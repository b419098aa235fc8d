/*
 * Sets up reward tabs: InitTab shows one button per name and hides the rest, and OnTapButton marks
 * the tapped tab by sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// ポイント報酬ボタン管理クラス
/// </summary>
public class PointRewardTabManager : MonoBehaviour {
	//ボタンコントローラーリスト
	[SerializeField]
	protected List<PointRewardTabButton> tab_controller_;

	public void InitTab(Action<int> call_back,List<string>tab_name) {
		var temp_index = 0;
		int tab_count = tab_name.Count;
		//ボタン最大枚数
		foreach(PointRewardTabButton temp_button in tab_controller_) {
			// With 3 names and 5 buttons, buttons 0 to 2 get indices 0 to 2 and buttons 3 and 4
			// are hidden; names beyond the button count get no tab.
			if(tab_count <= temp_index) {
				temp_button.gameObject.SetActive(false);
			}
			else {
				temp_button.gameObject.SetActive(true);
				temp_button.tab_name_ = tab_name[temp_index];
				temp_button.tab_index_ = temp_index++;
				// Assigning first replaces earlier handlers, so repeated InitTab calls do not
				// stack, and the highlight runs before the caller's callback.
				temp_button.callback_tap = OnTapButton;
				temp_button.callback_tap += call_back;
			}
		}
		OnTapButton(0);
	}

	/// <summary>
	/// ポイント報酬タブボタンをタップした際の挙動設定
	/// </summary>
	private void OnTapButton(int button_index) {
		//ボタン最大枚数
		foreach(var temp_button in tab_controller_.Where(tab => tab.gameObject.activeSelf)) {
			//もしセットインデックスと同じならボタンを黒くする
			if(temp_button.tab_index_ == button_index) {
				//画像を変える
				temp_button.sprite_name_ = "common_tab_02_black_left";
			}
			else {
				//画像を変える
				temp_button.sprite_name_ = "common_tab_02_normal_left";
			}
		}
	}
}
