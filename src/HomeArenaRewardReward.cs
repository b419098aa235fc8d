/*
 * Plays the arena reward sequence each time this prefab is spawned. If the player's arena ranking
 * is nonzero, it requests arena top info until a request succeeds. It then shows the title effect,
 * the badge for the player's title type, a figure and a message that names the ranking, and
 * finally steps through the reward prize list. GetRewardCoroutine drives the whole sequence and
 * waits on flags set by the helper coroutines: connect_end_ and connect_error_ from
 * ConnectCoroutine, is_end_ from EndMessage, is_close_ from CloseAnimation, and item_popup_close_
 * for each reward. Objects spawned here go to the "Reward" or "Adventure" pool tags created in
 * Awake and are returned in OnDespawned, and every path ends with NextState("Next").
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HomeArenaRewardReward : MenuPrefabBase {

	private HomeCharacterManager home_character_manager_;		// ホームのキャラクターマネージャ
	/// <summary>
	/// Set true by ConnectCoroutine when a request finishes, whether it succeeded or not;
	/// connect_error_ then tells GetRewardCoroutine whether to send another request.
	/// </summary>
	private bool connect_end_ = false;
	private bool connect_error_ = false;
	/// <summary>
	/// Set by EndMessage once the message stops playing; GetRewardCoroutine waits for it before
	/// closing the window.
	/// </summary>
	private bool is_end_ = false;
	private bool is_close_ = false;
	/// <summary>
	/// The reward loop waits on this before moving to the next prize; the prize switch and
	/// ItemInfoClose both set it.
	/// </summary>
	private bool item_popup_close_ = false;

	PoolSystem pool_system_;

	[SerializeField]
	private BoxCollider screen_col_;

	[SerializeField]
	private GameObject title_obj_;
	[SerializeField]
	private GameObject badge_obj_;
	[SerializeField]
	private GameObject item_obj_;
	[SerializeField]
	private Transform title_effect_prefab_;
	private Transform title_effect_tf_;
	[SerializeField]
	private Transform title_effect_parent_tf_;
	[SerializeField]
	private Transform badge_effect_prefab_;
	private Transform badge_effect_tf_;
	[SerializeField]
	private Transform badge_effect_parent_tf_;
	[SerializeField]
	private UISprite badge_sprite_;
	[SerializeField]
	private Transform reward_window_prefab_;

	// フィギュア.
	private Transform figure_tr_;
	[SerializeField]
	private Transform figure_prefab_;
	private FigureCtrl figure_ctrl_;

	[SerializeField]
	private Transform prefab_message_window_;
	[SerializeField]
	private Transform prefab_message_button_;

	MessageButton message_button_;
	MessageObj message_object_ctrl_;
	string message_text_ = string.Empty;

	[SerializeField]
	private GameObject adv_root_main_;
	[SerializeField]
	private GameObject adv_root_sub_;

	[SerializeField]
	private Transform adv_bottom_tr_;

	/// <summary>
	/// Creating both tags here, before OnSpawned starts the sequence, means they exist before any
	/// Spawn or DespawnAll call uses them.
	/// </summary>
	void Awake()
	{
		pool_system_ = GameSystem.instance.pool_system;

		pool_system_.CreateTag("Reward");
		pool_system_.CreateTag("Adventure");
	}
	
	void Start () {

	}

	void OnSpawned() {
		StartCoroutine(GetRewardCoroutine());
	}

	/// <summary>
	/// Hands back the figure, message window and button spawned under "Adventure", then every
	/// object still under "Reward", such as the title and badge effects.
	/// </summary>
	void OnDespawned() {
		if (figure_tr_ != null) {
			pool_system_.Despawn("Adventure", figure_tr_);
		}
		if (message_object_ctrl_ != null) {
			pool_system_.Despawn("Adventure", message_object_ctrl_.transform);
		}
		if (message_button_ != null) {
			pool_system_.Despawn("Adventure", message_button_.transform);
		}

		pool_system_.DespawnAll("Reward");
	}

	IEnumerator GetRewardCoroutine()
	{
		// The title and items stay hidden and the screen collider stays off until the sequence
		// reaches them.
		title_obj_.SetActive(false);
		item_obj_.SetActive(false);
		screen_col_.enabled = false;

		// A ranking of 0 skips the whole presentation; the single yield delays NextState by one
		// frame.
		if (GameSystem.instance.data_system.arena_system.ranking == 0) {
			yield return null;
			NextState("Next");
			yield break;
		}

		// 演出開始.
		HomeCharacterManager.SetArenaReward();
		yield return null;

		// Buttons are turned off while loading. StartCoroutine runs ConnectCoroutine up to its
		// first yield at once, so both flags are already cleared when the inner loop polls them.
		// An error result starts a new request, so the sequence continues only after one succeeds.
		PlayLoadingAnim();
		while(true) {
			StartCoroutine(ConnectCoroutine());
			while (true) {
				if (connect_end_ == true) {
					break;
				}
				yield return null;
			}
			if (connect_error_ == false) {
				break;
			}
			yield return null;
		}
		yield return null;

		title_obj_.SetActive(true);

		// タイトルエフェクトゲーム開始.
		title_effect_tf_ = GameSystem.instance.pool_system.Spawn("Reward", title_effect_prefab_, Vector3.zero, Quaternion.identity, transform);
		// The effect is spawned under this transform, then moved under its own parent, turned 180
		// degrees about Y and put on the UIMain layer with all its children.
		title_effect_tf_.parent = title_effect_parent_tf_;
		title_effect_tf_.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		title_effect_tf_.Rotate(0.0f, 180.0f, 0.0f);
		title_effect_tf_.localScale = Vector3.one;
		Utility.SetLayerAll( title_effect_tf_, LayerMask.NameToLayer("UIMain") );
		Animator anim = title_effect_tf_.GetComponent<Animator>();
		// Waits until layer 0's current state reaches a normalizedTime of 1, which is one full
		// play of that animation.
		for (; ; ) {
			float time = anim.GetCurrentAnimatorStateInfo(0).normalizedTime;
			if( time >= 1.0f ) {
				break;
			}
			yield return null;
		}
		{
			ArenaSystem arena_system = GameSystem.instance.data_system.arena_system;
			badge_obj_.SetActive(true);
			// The badge sprite comes from the player's title type via GetDecorationName.
			badge_sprite_.spriteName = GetDecorationName(arena_system.self_data.title_type);
		}
		badge_effect_tf_ = GameSystem.instance.pool_system.Spawn("Reward", badge_effect_prefab_, Vector3.zero, Quaternion.identity, transform);
		badge_effect_tf_.parent = badge_effect_parent_tf_;
		badge_effect_tf_.localPosition = new Vector3(0.0f, -10.0f, 0.0f);
		badge_effect_tf_.localScale = Vector3.one;
		Utility.SetLayerAll( badge_effect_tf_, LayerMask.NameToLayer("UIMain") );

		// フィギュア表示.
		yield return new WaitForSeconds(1.0f);
		// The figure loads asynchronously, so the loop polls IsLoadFigure each frame before the
		// message window is created.
		InitFigure();
		for (; ; ) {
			if (IsLoadFigure() == true) {
				break;
			}
			yield return null;
		}
		InitMessage();

		// Waits at least one second, and then until EndMessage reports that playback has stopped.
		yield return new WaitForSeconds(1.0f);
		for (; ; ) {
			if (is_end_ == true) {
				break;
			}
			yield return null;
		}

		GameSystem.instance.sound_ctrl.PlaySE("se_co_0001", false);

		// メッセージウインドウを閉じる.
		CloseMessage();
		for (; ; ) {
			if (is_close_ == true) {
				break;
			}
			yield return null;
		}

		yield return new WaitForSeconds(0.5f);

		// 報酬.
		ArenaSystem arena_sys = GameSystem.instance.data_system.arena_system;
		// For each prize, Seven.GetDictionaryKind picks a case. Card, item and title each set
		// item_popup_close_ at once, so the wait loop passes straight through. Any other kind
		// waits until item_popup_close_ is true, which ItemInfoClose also sets.
		foreach (var reward in arena_sys.reward_prize_list) {
			int master_id = reward.reward_master_id;
			Transform item_tr = null;
			int dictionary_kind = Seven.GetDictionaryKind(master_id);
			switch (dictionary_kind)
			{
				// キャラクターカードへ.
				case (int)Seven.DictionaryKind.Card:
				item_popup_close_ = true;
				break;
				// アイテム.
				case (int)Seven.DictionaryKind.Item:
				item_popup_close_ = true;
				break;
				// 称号.
				case (int)Seven.DictionaryKind.Title:
				item_popup_close_ = true;
				break;
			}
			for(; ; ) {
				if (item_popup_close_ == true) {
					break;
				}
				yield return null;
			}
			yield return null;

			// 子カードや称号カードなどはプールがちがうため、削除はしない.
			if (item_tr != null) {
				pool_system_.Despawn("Reward", item_tr);
			}
		}
		yield return null;

		// Pairs with SetArenaReward at the start of the presentation.
		HomeCharacterManager.EndArenaReward();
		screen_col_.enabled = false;

		PushScreen();
	}

	void PushScreen()
	{
		NextState("Next");
	}

	/// <summary>
	/// Releases the reward loop's wait for the current prize and logs its own name.
	/// </summary>
	void ItemInfoClose()
	{
		Debug.Log("ItemInfoClose");
		item_popup_close_ = true;
	}

	/// <summary>
	/// The figure is spawned under this transform and given both adventure roots before load starts
	/// on "figure_1001" from "data/figure/". Loading can finish later, which is why IsLoadFigure is
	/// polled.
	/// </summary>
	void InitFigure() {
		figure_tr_ = pool_system_.Spawn("Adventure", figure_prefab_, Vector3.zero, Quaternion.identity, transform);
		figure_ctrl_ = figure_tr_.GetComponent<FigureCtrl>();
		figure_ctrl_.rootMain = adv_root_main_;
		figure_ctrl_.rootSub = adv_root_sub_;
		figure_ctrl_.load("data/figure/", "figure_1001");
	}
	private bool IsLoadFigure() {
		return figure_ctrl_.is_load;
	}
	private void SetFigureActive(bool is_active) {
		foreach(FigureModel figure in figure_ctrl_.figure_model_list) {
			figure.is_active = is_active;
		}
	}
	/// <summary>
	/// Applies the same expression type, cast to int, to every model of the figure.
	/// </summary>
	private void SetFigureType(FigureModelData.Type type) {
		foreach(FigureModel figure in figure_ctrl_.figure_model_list) {
			figure.setType((int)type);
		}
	}
	/// 会話と台詞者名を生成
	private void InitMessage()
	{
		// Cleared first so that GetRewardCoroutine waits for this message rather than for an
		// earlier one.
		is_end_ = false;

		// 会話.
		message_object_ctrl_ = pool_system_.Spawn("Adventure", prefab_message_window_, Vector3.zero, Quaternion.identity, null).GetComponent<MessageObj>();
		message_object_ctrl_.transform.parent = adv_bottom_tr_;
		message_object_ctrl_.transform.localPosition = Vector3.zero;
		message_object_ctrl_.transform.localScale = Vector3.one;

		// ボタン.
		message_button_ = pool_system_.Spawn("Adventure", prefab_message_button_, Vector3.zero, Quaternion.identity, null).GetComponent<MessageButton>();
		message_button_.transform.parent = adv_bottom_tr_;
		message_button_.transform.localPosition = Vector3.zero;
		message_button_.transform.localScale = Vector3.zero;

		// 会話テキストを取得
		{
			message_text_ = GameSystem.instance.text_manager.GetTextData("reward_result_message").text;
			// The text for "reward_result_message" is a format string whose {0} receives the arena
			// ranking.
			message_text_ = string.Format(message_text_, GameSystem.instance.data_system.arena_system.ranking);
			message_object_ctrl_.setMessage(message_text_);

			StartCoroutine(MessageCoroutine());
		}
	}

	/// <summary>
	/// Sets the figure to Happy, then calls open() once per frame until it reports done. Only then
	/// does it set the name plate and start playback. EndMessage is started alongside to raise
	/// is_end_, while this coroutine waits for is_message_end.
	/// </summary>
	private IEnumerator MessageCoroutine() {
		SetFigureType(FigureModelData.Type.Happy);
		for (; ; ) {
			if (message_object_ctrl_.open() == true) {
				break;
			}
			yield return null;
		}

		string name = GameSystem.instance.text_manager.GetTextData("sirube").text;
		message_object_ctrl_.setNamePlate(name, 0);
		message_object_ctrl_.play(message_button_);

		StartCoroutine(EndMessage());

		for (; ; ) {
			if (message_object_ctrl_.is_message_end == true) {
				break;
			}
			yield return null;
		}
	}

	private IEnumerator EndMessage() {
		for (; ; ) {
			if (message_object_ctrl_.is_play == false) {
				is_end_ = true;
				break;
			}
			yield return null;
		}
	}
	
	private void CloseMessage() {
		StartCoroutine(CloseAnimation());
	}

	private IEnumerator CloseAnimation()
	{
		// Reset before polling, so a true value left from an earlier close cannot release
		// GetRewardCoroutine's wait early; close() is called each frame until it reports done.
		is_close_ = false;
		for (; ; ) {
			if (message_object_ctrl_.close() == true) {
				break;
			}
			yield return null;
		}
		is_close_ = true;
	}

	/// <summary>
	/// Maps a title type to a badge sprite name; any value outside Type1 to Type14 falls back to
	/// "arena_rank_symbol_01", the same sprite as Type1.
	/// </summary>
	string GetDecorationName(int in_type )
	{
		int type = in_type;
		string str = string.Empty;
		switch( type ) {
			case (int)ArenaSystem.TitleType.Type1:
			str = "arena_rank_symbol_01";
			break;
			case (int)ArenaSystem.TitleType.Type2:
			str = "arena_rank_symbol_02_a";
			break;
			case (int)ArenaSystem.TitleType.Type3:
			str = "arena_rank_symbol_02_b";
			break;
			case (int)ArenaSystem.TitleType.Type4:
			str = "arena_rank_symbol_02_c";
			break;
			case (int)ArenaSystem.TitleType.Type5:
			str = "arena_rank_symbol_03_a";
			break;
			case (int)ArenaSystem.TitleType.Type6:
			str = "arena_rank_symbol_03_b";
			break;
			case (int)ArenaSystem.TitleType.Type7:
			str = "arena_rank_symbol_03_c";
			break;
			case (int)ArenaSystem.TitleType.Type8:
			str = "arena_rank_symbol_04_a";
			break;
			case (int)ArenaSystem.TitleType.Type9:
			str = "arena_rank_symbol_04_b";
			break;
			case (int)ArenaSystem.TitleType.Type10:
			str = "arena_rank_symbol_04_c";
			break;
			case (int)ArenaSystem.TitleType.Type11:
			str = "arena_rank_symbol_05_a";
			break;
			case (int)ArenaSystem.TitleType.Type12:
			str = "arena_rank_symbol_05_b";
			break;
			case (int)ArenaSystem.TitleType.Type13:
			str = "arena_rank_symbol_05_c";
			break;
			case (int)ArenaSystem.TitleType.Type14:
			str = "arena_rank_symbol_06";
			break;
			default: 
			str = "arena_rank_symbol_01";
			break;
		}

		return str;
	}

	IEnumerator ConnectCoroutine()
	{
		// Each attempt builds a new API object, so a retry never reads the state of a failed
		// request.
		arenaGetTopInfoAPI listAPI = new arenaGetTopInfoAPI();

		connect_end_ = false;
		connect_error_ = false;

		// 通信開始.
		listAPI.Request();
		
		for(; ; ) {
			if(listAPI.is_end == true) {
				break;
			}
			yield return null;
		}

		// エラー.
		if(listAPI.is_error == true) {
			StopLoadingAnim();

			connect_end_ = true;
			connect_error_ = true;
			yield break;
		}

		// On success, connect_end_ is raised only after one more frame, with connect_error_ false
		// so that the retry loop exits.
		StopLoadingAnim();
		yield return null;

		// リストの取得が完了.
		connect_end_ = true;
		connect_error_ = false;
	}

	private void PlayLoadingAnim()
	{
		GameSystem.instance.loading.play();
		GameSystem.instance.button_system.state = ButtonState.Off;
	}
	private void StopLoadingAnim()
	{
		GameSystem.instance.loading.end();
		// Restores buttons to ButtonState.All, undoing the Off set by PlayLoadingAnim.
		GameSystem.instance.button_system.state = ButtonState.All;
	}
	/// <summary>
	/// Looked up lazily from the current scene main, cast to HomeMain, and cached after the first
	/// non-null result.
	/// </summary>
	private HomeCharacterManager HomeCharacterManager {
		get {
			if (home_character_manager_ == null) {
				home_character_manager_ = (MenuMainBase.current_scene_main as HomeMain).home_character_manager;
			}
			return home_character_manager_;
		}
	}
}
