/*
 * Shows a popup for choosing which part of the arena ranking to jump to, and records that choice
 * in the shared ArenaSystem. Each PushSortNN button passes either a fixed rank or the player's own
 * rank to PushSort. PushSort copies the current selection fields into their before_ counterparts,
 * works out a start offset that centres the chosen rank in a view of RANKING_VIEW_WIDTH rows,
 * builds the button label and passes it to ArenaRanking. It then closes the popup; the close
 * callback starts ArenaRanking's connection and moves the menu to "Back". The back button closes
 * without changing the selection.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ArenaRankingPopup : PopupBase {
	[SerializeField] private MenuPrefabBase menu_base_;
	private bool is_start = false;
	private ArenaMain main_ = null;
	private ArenaRanking ranking_ = null;
	private ArenaSystem arena_system_ = null;
	/// <summary>
	/// Looked up by scene object name on first use; Start also assigns main_ directly, so the
	/// lookup here only runs if something reads it before Start.
	/// </summary>
	private ArenaMain main {
		get {
			if (main_ == null) {
				main_ = GameObject.Find("ArenaMain").GetComponent<ArenaMain>();
			}
			return main_;
		}
	}
	private ArenaRanking ranking {
		get {
			if (ranking_ == null) {
				ranking_ = GameObject.Find("ArenaRanking").GetComponent<ArenaRanking>();
			}
			return ranking_;
		}
	}
	private ArenaSystem arena_system {
		get {
			if (arena_system_ == null) {
				arena_system_ = GameSystem.instance.data_system.arena_system;
			}
			return arena_system_;
		}
	}
	
	// Use this for initialization
	void Start () {
		GameObject arena_main = GameObject.Find("ArenaMain");
		main_ = arena_main.GetComponent< ArenaMain >();
		transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		Open();
		// Unity calls OnEnable before Start, so on first activation is_start is still false and
		// OnEnable skips its Open; this flag makes only later re-activations reopen the popup and
		// play the sound.
		is_start = true;
		StartCoroutine(Opened());
	}
	
	/// <summary>
	/// Waits one frame, resets the scale, then polls the PopupBase animation each frame until it
	/// reports finished; it has no effect after that.
	/// </summary>
	private IEnumerator Opened() {
		yield return null;
		transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		while (true) {
			if (_animation.isEnd()) {
				break;
			}
			yield return null;
		}
		
		yield return null;
	}
	
	void OnEnable() {
		if (is_start == true) {
			GameSystem.instance.sound_ctrl.PlaySE("se_co_0006", false);
			Open();
			StartCoroutine(Opened());
		}
	}
	
	protected override void OnBackKey() {
		PushBack();
	}
	
	public void PushBack() {
		GameSystem.instance.data_system.arena_system.arena_sound_manager.PlaySECancel();
		Close(BackButtonCallBack);
	}
	
	private void BackButtonCallBack() {
		menu_base_.NextState("Back");
	}
	
	/// <summary>
	/// Uses the player's own current rank and is the only button labelled with the "self" text
	/// instead of a number.
	/// </summary>
	private void PushSort01() {
		PushSort(arena_system.self_data.rank, true);
	}
	
	private void PushSort02() {
		PushSort(1, false);
	}
	
	private void PushSort03() {
		PushSort(100, false);
	}
	
	private void PushSort04() {
		PushSort(500, false);
	}
	
	private void PushSort05() {
		PushSort(1000, false);
	}
	
	private void PushSort06() {
		PushSort(5000, false);
	}
	
	private void PushSort07() {
		PushSort(10000, false);
	}
	
	private void PushSort08() {
		PushSort(50000, false);
	}
	
	private void PushSort09() {
		PushSort(100000, false);
	}
	
	private void PushSort10() {
		PushSort(500000, false);
	}
	
	private void PushSort11() {
		PushSort(1000000, false);
	}
	
	private void PushSort12() {
		PushSort(5000000, false);
	}
	
	/// <summary>
	/// The start rank is the requested rank minus half the view width, clamped to 1. For example,
	/// with a width of 50: rank 100 gives 100 - 25 = 75, and rank 20 (≤ 25) gives 1. An odd width
	/// is truncated by the int cast, so 51 also uses 25.
	/// </summary>
	private void PushSort(int rank, bool self) {
		int st_rank = rank;
		// Each select_ field is copied into its before_ counterpart before this method overwrites
		// it.
		arena_system.before_select_search_rank_button = arena_system.select_search_rank_button;
		arena_system.before_select_search_rank = arena_system.select_search_rank;
		int view_width = arena_system.RANKING_VIEW_WIDTH;
		// 中央にしたとき最初のものを押した場合
		if (rank <= (int)(view_width * 0.5f)) {
			st_rank = 1;
		}
		else {
			st_rank -= (int)(view_width * 0.5f);
		}
		arena_system.before_select_search_look = arena_system.select_search_look;
		// select_search_look keeps the rank that was asked for, while select_search_rank and
		// select_search_offset hold the centred start rank.
		arena_system.select_search_look = rank;
		arena_system.select_search_rank = st_rank;
		
		string name = string.Empty;
		if (self == true) {
			TextManager.TextData text_data = GameSystem.instance.text_manager.GetTextData("arena_ranking_self");
			name = text_data.text;
		}
		else {
			TextManager.TextData text_date = GameSystem.instance.text_manager.GetTextData("arena_rank");
			// The "arena_rank" text is a format string whose placeholder receives the requested
			// rank, not the start rank.
			name = string.Format(text_date.text, rank);
		}
		arena_system.select_search_rank_button = name;
		// Uses the backing field directly; it is already filled because the arena_system getter
		// ran earlier in this method.
		arena_system_.before_select_search_offset = arena_system_.select_search_offset;
		arena_system_.select_search_offset = st_rank;
		GameSystem.instance.data_system.arena_system.arena_sound_manager.PlaySESelect();
		ranking.SetSearchLabel(arena_system.select_search_rank_button);
		Close(SortButtonCallBack);
	}
	
	/// <summary>
	/// Runs as the Close callback, so the ranking reconnects with the new offset only after the
	/// popup has been asked to close.
	/// </summary>
	private void SortButtonCallBack() {
		ranking.SetConnect();
		menu_base_.NextState("Back");
	}
}
