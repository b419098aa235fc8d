/*
 * Runs the episode list screen: on start it picks a category from the menu system's recorded
 * back-scene name and event flag, loads either the selected character's episode list or the event
 * episode list from the server, then fades in and enables input. ChangeCategory and BackCategory
 * swap between the two lists behind a fade. back_state_ keeps the category to return to, and a
 * handler pushed onto the back-key stack makes the back key return to that category before
 * OnBackKey can leave the scene. Common voices loaded by LoadCommonVoice are tracked in
 * voice_list_ so that ReleaseVoice can clear them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using WebClient;

public class EpisodeMain : MemberBase<EpisodeMain>
{
	public enum EpisodeState
	{
		Menu_Profile,
		Menu_Speedrun,
		Menu_Mission
	};

	private static string EPISODE_ASSET_DATA_PATH = "AssetBundle/Episode/";
	private static string EPISODE_ASSET_DATA_NAME = "episodeui";
	private static string EPISODE_ATLAS_NAME = "EpisodeUI";

	public EpisodeListManager episodeManager;

	[SerializeField]
	private EpisodeChangeCategoryButton change_category_button_;

	public UIAtlas EpisodeAtlas { get; private set; }

	private EpisodeState current_state_;
	private List<string> voice_list_ = new List<string>();
	public bool is_next_scene_adv_; // v1.7.0 ADVへの遷移であるかフラグ

	public EpisodeState current_state
	{
		get { return current_state_; }
		set { current_state_ = value; }
	}

	public bool is_next_scene_adv { // v1.7.0 ADVへの遷移であるかフラグ
		get { return is_next_scene_adv_; }
		set { is_next_scene_adv_ = value; }
	}

	// 今の世界線では遷移後に履歴が残らないので、EventとEpisodeで戻るカテゴリが変化する
	EpisodeState back_state_;

	protected override IEnumerator Initialize()
	{
		yield return StartCoroutine(base.Initialize());

		// Marks that leaving this screen returns to Home; OnDestroy clears the mark unless the
		// next scene is ADV.
		if (GameSystem.instance.scene_ctrl.stack_scene.name_ == "Home") {
			GameSystem.instance.data_system.menu_system.member_back_scene_is_home_ = true;
		}

		var button_system = GameSystem.instance.button_system;
		// The back key stays disabled until after the list has loaded and the fade-in has
		// finished, so presses during loading are ignored.
		button_system.back_key.enabled = false;
		button_system.back_key.Push(OnBackKey);

		// EpisodeStateの反映
		SetEpisodeCategory();
			
		GameSystem.instance.button_system.state = ButtonState.Off;

		GameSystem.instance.loading.play ();

		GameSystem.instance.sound_ctrl.FadeBGMIn("bgm", "bgm/", "bgm_menu_0001", true, 15f);

		// v2.7.1 初期表示
		if (current_state == EpisodeState.Menu_Mission) {
			// Mission shows only the event list, so the category switch button is hidden; every
			// other state shows the episode list with the button visible.
			change_category_button_.SetActive(false);
			yield return StartCoroutine(EventRequestCoroutine());
		} else {
			change_category_button_.SetActive(true);
			yield return StartCoroutine(EpisodeRequestCoroutine());
		}

		GameSystem.instance.loading.end();

		yield return StartCoroutine(FadeIn());

		button_system.state = ButtonState.Normal;
		button_system.back_key.enabled = true;
		button_system.state = ButtonState.Normal;
	}

	private void OnBackKey() {
		GameSystem.instance.sound_ctrl.PlaySE ("se_co_0003", false);

		var button_system = GameSystem.instance.button_system;
		// Hands control to the state controller, then pops this handler and turns input off so
		// that a second press cannot fire during the transition.
		state_manager_.main_state_controller.NextCallback("BackButton");

		button_system.back_key.Pop();
		button_system.back_key.enabled = false;
		GameSystem.instance.button_system.state = ButtonState.Off;

	}

	// v2.7.1 ステートの設定を行う
	void SetEpisodeCategory()
	{
		// 戻り先から条件分岐
		var backSceneName = GameSystem.instance.data_system.menu_system.EpisodeBackSceneName;
		// A null or unrecognised name leaves current_state unchanged; for a fresh instance that is
		// Menu_Profile, the enum's first value.
		if (backSceneName != null) {
			switch (backSceneName) {
			case "Menu_Profile":
				current_state = EpisodeState.Menu_Profile;
				break;
			case "Menu_Speedrun_Top":
				current_state = EpisodeState.Menu_Speedrun;
				break;
			case "Menu_Mission":
				current_state = EpisodeState.Menu_Mission;
				break;
			}
		}
			
		// The event flag overrides the back-scene choice and is reset here, so it applies to one
		// entry only. The BackCategory handler is pushed only when the state chosen above was not
		// already Mission.
		if (GameSystem.instance.data_system.menu_system.is_event_episode_) {
			if (current_state != EpisodeState.Menu_Mission) {
				// ボタンシステムを流用して、ステート制御を行う
				GameSystem.instance.button_system.back_key.Push (() => {
					StartCoroutine (BackCategory ());
				});
			}
			current_state = EpisodeState.Menu_Mission;
			GameSystem.instance.data_system.menu_system.is_event_episode_ = false;
		}
	}

	/// <summary>
	/// The list is filled and the loading indicator ended only inside the success callback; the
	/// coroutine itself just waits for the request to report that it has ended.
	/// </summary>
	IEnumerator EpisodeRequestCoroutine()
	{
		GameSystem.instance.loading.play ();
		var api = new getEpisodeListAPI ();
		api.on_succeeded += (WebClient.API.character.getEpisodeListResponse res_success) => {
			episodeManager.InstantiateEpisodes (res_success.episodes);
			GameSystem.instance.loading.end ();
		};

		var user_param = GameSystem.instance.data_system.user_param;
		var menu_system = GameSystem.instance.data_system.menu_system;
		// The episode list is requested for the member chosen in the menu system, unlike the event
		// list, which needs only the session id.
		api.Request (user_param.session_id, menu_system.SelectedMemberData.master_id);

		// Polls once per frame until the request reports that it has ended.
		while (!api.is_end) {
			yield return null;
		}
	}

	// v2.7.1 イベントストーリー表示パターン
	IEnumerator EventRequestCoroutine()
	{
		GameSystem.instance.loading.play ();
		var api = new getEventEpisodeAPI ();
		api.on_succeeded += (WebClient.API.user.getEventEpisodeResponse res_success) => {
			episodeManager.InstantiateEventEpisodes (res_success.episode_list);
			GameSystem.instance.loading.end ();
		};

		var user_param = GameSystem.instance.data_system.user_param;
		api.Request(user_param.session_id);

		while (!api.is_end) {
			yield return null;
		}
	}

	// v2.7.1 イベントストーリーに移行
	public IEnumerator ChangeCategory()
	{
		GameSystem.instance.sound_ctrl.PlaySE("se_co_0001", false);
		GameSystem.instance.button_system.back_key.enabled = false;

		// v2.9.0 戻り先を記録
		back_state_ = current_state;
		// The current category is saved first so that BackCategory can restore it.
		current_state = EpisodeState.Menu_Mission;

		Fade fade = GameSystem.instance.fade;
		fade.fade_out();
		GameSystem.instance.button_system.state = ButtonState.Off;

		// The list is swapped only after the fade-out has finished, while the screen is covered
		// and buttons are off.
		while (!fade.is_end) {
			yield return null;
		}

		// ここで表示物の変更を行う
		prefab_manager_.SetNameBoard("NameBoard", "event", 1);

		change_category_button_.SetActive(false);		// これ以降はコールしない(ActiveFalseになっているボタンをコルーチンの呼び出しでコールアウトするのを防ぐ)
		var event_request_coroutine = StartCoroutine(EventRequestCoroutine());
		yield return event_request_coroutine;

		fade.fade_in();
		while (!fade.is_end) {
			yield return null;
		}

		GameSystem.instance.button_system.state = ButtonState.Normal;
		// Pushed above OnBackKey, so the next back press returns to the saved category instead of
		// leaving the scene; BackCategory pops it again.
		GameSystem.instance.button_system.back_key.Push (() => {
			StartCoroutine(BackCategory());
		});

		GameSystem.instance.button_system.back_key.enabled = true;

	}

	// v2.9.0 戻るカテゴリに移行
	public IEnumerator BackCategory()
	{
		GameSystem.instance.sound_ctrl.PlaySE ("se_co_0003", false);
		// Clears the loaded common voices before the category changes.
		ReleaseVoice();

		GameSystem.instance.button_system.back_key.enabled = false;

		// v2.9.0 記録した戻り先に戻す
		current_state = back_state_;

		Fade fade = GameSystem.instance.fade;
		fade.fade_out();
		GameSystem.instance.button_system.state = ButtonState.Off;

		while (!fade.is_end) {
			yield return null;
		}

		// ここで表示物の変更を行う
		prefab_manager_.SetNameBoard("NameBoard", "episode", 1);

		change_category_button_.SetActive(true);		// これ以降はコールしない(ActiveFalseになっているボタンをコルーチンの呼び出しでコールアウトするのを防ぐ)
		var episode_request_coroutine = StartCoroutine(EpisodeRequestCoroutine());
		yield return episode_request_coroutine;

		fade.fade_in();
		while (!fade.is_end) {
			yield return null;
		}

		GameSystem.instance.button_system.state = ButtonState.Normal;
		// Removes the BackCategory handler, leaving the previous back handler on top of the stack
		// again.
		GameSystem.instance.button_system.back_key.Pop();
		GameSystem.instance.button_system.back_key.enabled = true;
	}

	/// <summary>
	/// The callback looks among the loaded assets for a GameObject named EPISODE_ATLAS_NAME and
	/// takes its UIAtlas; EpisodeAtlas becomes null if there is no such object.
	/// </summary>
	IEnumerator LoadAssetBundle()
	{
		var data = new AssetsDataLoad.AssetsData ();
		data.path = EPISODE_ASSET_DATA_PATH;
		data.name = EPISODE_ASSET_DATA_NAME;
		data.is_platform = true;
		data.is_end = false;
		data.callback = ((in_data) => {
			var _atlas_go = in_data.assets_list.Find((_s)=>( _s.name == EPISODE_ATLAS_NAME && _s is GameObject)) as GameObject;
			EpisodeAtlas = (_atlas_go == null)?( null ):( _atlas_go.GetComponent<UIAtlas>() );
		});

		yield return StartCoroutine (GameSystem.instance.assets_data_load.loadAsset (data));
	}

	public IEnumerator LoadCommonVoice() {
		var read_cnt = 0;
		// Each loop pass loads one numbered voice; for example, if the dictionary reports 5
		// entries, chara_cnt is 4 and vo_common_0001 to vo_common_0004 are requested.
		var chara_cnt = GameSystem.instance.data_system.dictionary_data_system.GetCharacterDictionaryDataNum() - 1; // v2.5.0h 項目分を引く

		for (var count = 0; count < chara_cnt; ++count) {
			// D4 pads to four digits, so count 0 gives "vo_common_0001".
			var chara_name = "vo_common_" + string.Format("{0:D4}", 1 + count);
			GameSystem.instance.sound_ctrl.SoundDataLoadList ("voice/common/", chara_name, () => {
				++read_cnt;
			});
			// Every name is added to voice_list_ as its load is requested, and each load callback
			// raises read_cnt; the wait below ends when read_cnt reaches the list's count.
			voice_list_.Add (chara_name);
		}
		// v2.0.2 個別に必要な共通ボイスを読み込む
		GameSystem.instance.sound_ctrl.SoundDataLoadList ("voice/common/", "vo_common_1001", () => {
			++read_cnt;
		});
		voice_list_.Add("vo_common_1001");
		GameSystem.instance.sound_ctrl.SoundDataLoadList ("voice/common/", "vo_common_1003", () => {
			++read_cnt;
		});
		voice_list_.Add("vo_common_1003");

		// 読み込み完了まで待つ
		while(read_cnt < voice_list_.Count) {
			yield return null;
		}
	}

	// 共通ボイスを解放する
	public void ReleaseVoice()
	{
		// Clears every tracked voice and empties the list, so a later LoadCommonVoice starts from
		// zero entries.
		foreach (var v in voice_list_) {
			GameSystem.instance.sound_ctrl.SoundDataClear (v);
		}
		voice_list_.Clear ();
	}

	// v1.7.0 ADVに移行する場合はスクリプト情報を保持したい
	protected override void OnDestroy ()
	{
		base.OnDestroy();

		// Keeps the return-to-Home mark when the next scene is ADV, so that returning from ADV can
		// still go back to Home.
		if (!is_next_scene_adv) { // v2.2.2
			GameSystem.instance.data_system.menu_system.member_back_scene_is_home_ = false;
		}
	}
}
