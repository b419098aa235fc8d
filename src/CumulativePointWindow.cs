/*
 * Popup listing cumulative point rewards, with one tab per reward set. OpenWindow turns buttons
 * off, shows loading and runs WaitOpenWindow, which polls the request, builds the tabs and fills
 * the view before opening. tab_index picks the set used by the point label, the scroll range,
 * OnInitializeItem and the focus, so it must be set before WindowInfoSetUp runs. Initialize must
 * run once before OpenWindow, because it registers the scroll callbacks.
 */
using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using Common.UI;
using WebClient.Struct;

public class CumulativePointWindow : PopupBase {
	private int tab_index;

	//トータルポイントラベル
	[SerializeField]
	private UILabel total_point_lavel_;

	//ポイントアイコン
	[SerializeField]
	private MenuCommonIcon point_icon_;

	//終わりのないスクロール
	[SerializeField]
	private EndlessScroll scrl_;
	[SerializeField]
	private EndlessScrollElementController scrl_ele_ctrl_;

	//リワードタブ
	[SerializeField]
	private PointRewardTabManager tab_manager_;

	//リワードプレート
	[SerializeField]
	private CumulativePointRewardPlate reward_plate_;

	//ウィンドウタイトルラベル
	[SerializeField]
	private UILabel window_tiele_label_;

	//ポイントタイトルラベル
	[SerializeField]
	private UILabel point_title_label_;

	//ポイント報酬API
	private getPointRewardAPI point_api = new getPointRewardAPI();

	//ボタンステータスを保存用
	ButtonState origin_button_state = ButtonState.All;

	//リワードリスト
	List<PointRewardList> reward_list = new List<PointRewardList>();

	public void Initialize() {
		// Saved only here and restored by CloseWindow, so each close brings back the state from
		// Initialize, not the state from before that particular OpenWindow.
		origin_button_state = GameSystem.instance.button_system.state;
		//スクロールイベント
		scrl_ele_ctrl_.Initialize(OnInitializeItem,SpawnPlate,"Menu");
		scrl_ele_ctrl_.object_to_spawn_ = reward_plate_.gameObject;
		window_tiele_label_.text = "累計ポイント報酬";
		point_title_label_.text = "獲得累計";
	}

	public void OpenWindow(int mission_id) {
		GameSystem.instance.button_system.state = ButtonState.Off;
		GameSystem.instance.loading.play();
		GameSystem.instance.coroutine_manager.Run(WaitOpenWindow(mission_id));
	}

	protected override void OnBackKey() {
		base.OnBackKey();
		CloseWindow();
	}

	public void CloseWindow() {
		Close(() => {
			GameSystem.instance.button_system.state = origin_button_state;
		});
	}

	///<summary>
	///データを持ってくるまで待機
	///</summary>
	IEnumerator WaitOpenWindow(int mission_id) {
		point_api.Request(mission_id);
		//終わるまで待つ
		while(!point_api.is_end) { yield return null; }

		//報酬リスト取得
		reward_list = GameSystem.instance.data_system.mission_system.point_reward_list;

		//ボタンの最大枚数決定
		// InitTab highlights tab 0, so a reopened window starts on tab 0 too.
		tab_index = 0;
		tab_manager_.InitTab(
			ChangeReward,
			reward_list.Select(reward => Seven.GetName(reward.item_id)).ToList()
		);
		WindowInfoSetUp();
		GameSystem.instance.loading.end();
		Open();

		//アニメーションが終わるまで待つ
		while(!_animation.isEnd()) { yield return null; }
	}

	///<summary>
	///プレートを生成
	///</summary>
	private void CreatePlate() {
		// Passes the last valid index: with 4 rewards the ends are 0 and 3.
		scrl_ele_ctrl_.SetRange(0, reward_list[tab_index].reward_list.Count - 1);
	}

	public void ChangeReward(int tab_index) {
		this.tab_index = tab_index;
		WindowInfoSetUp();
	}
	private void OnInitializeItem(GameObject go, int wrapIndex, int realIndex) {
		CumulativePointRewardPlate reward_plate = go.GetComponent<CumulativePointRewardPlate>();
		// realIndex indexes the current tab's rewards, so a plate recycled by the scroll is
		// refilled with the reward now at its position.
		reward_plate.SetData(reward_list[tab_index].reward_list[realIndex]);
	}

	private void SpawnPlate(GameObject go) {
		go.transform.parent = scrl_.transform;
	}

	///<summary>
	///総獲得ポイントを設定する
	///</summary>
	private void SetPoint(PointRewardList reward) {
		//総獲得ポイントラベルに累計ポイントの値いれる
		total_point_lavel_.text = reward.total_value.ToString();
		point_icon_.SetIcon(reward.item_id, false);
	}

	///<summary>
	///フォーカス当てる
	///</summary>
	private void PlateFocus() {
		//左上ピッタリに戻る
		var temp_scale = transform.localScale;
		// The scroll is reset and warped at unit scale and the scale is then restored, so the
		// positions come out right even while the window is scaled, as when PointEventUIManager
		// spawns it with a y scale of 0.
		transform.localScale = Vector3.one;

		//現在地取得
		var temp_point_value = reward_list[tab_index].total_value;
		var reward_index = 0;
		// Counts the rewards before the first one whose required points exceed the total points,
		// so the scroll goes to the first reward not yet reached.
		foreach(var reward in reward_list[tab_index].reward_list) {
			if(reward.point > temp_point_value) 
			{break;}

			// With rewards at 100, 200 and 300 and a total of 250, 200 counts as reached and the
			// loop stops at 300 with reward_index 2. A total at or above every reward gives the
			// reward count.
			reward_index++;
		}
		scrl_.mScroll.ResetPosition();
		scrl_.WarpTo(reward_index);

		//スケール戻す
		transform.localScale = temp_scale;
	}

	///<summary>
	///ウィンドウ設定
	///</summary>
	private void WindowInfoSetUp() {
		SetPoint(reward_list[tab_index]);
		CreatePlate();
		PlateFocus();
	}
}
