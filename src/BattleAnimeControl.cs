/*
 * Plays the battle UI animations and the win and lose result sequences under this object.
 * BattleAnimePlay creates an animator for a kind on first use and caches it. PlayLeftTime and
 * BattleAnimeClose act on whichever animator was played last, so they rely on an earlier
 * BattleAnimePlay. PlayResultWin and PlayResultLose each spawn a result prefab and start music.
 * After three seconds they fade to white, destroy the prefab and set a completion flag that
 * callers can poll.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattleAnimeControl : BattleUIBase
{
	public enum AnimeKind
	{
		BattleStart,
		KizunaDrive,
	}

	[SerializeField] GameObject battle_start_anime_prefab_;
	[SerializeField] GameObject battle_result_win_prefab_;
	[SerializeField] GameObject battle_result_lose_prefab_;

	[SerializeField] AlphaAnimation fade_;

	/// <summary>
	/// Holds one cached Animator for each AnimeKind, indexed by the kind's integer value; a slot
	/// stays null until that kind is first played.
	/// </summary>
	private Animator[] animators = new Animator[4];
	private Animator play_animator_;

	bool is_result_win_end_;
	bool is_result_lose_end_;

	public bool is_result_win_end { get { return is_result_win_end_; } }
	public bool is_result_lose_end{ get { return is_result_lose_end_; } }

	public float PlayLeftTime
	{
		get {
			// Returns -1 when nothing is playing, so callers can tell this case apart from a
			// finished animation near 0.
			if(play_animator_ == null)
				return -1;
			return GetPlayLeftTime();
		}
	}

	public void FadeIn()
	{
		// FadeIn runs the alpha animation in reverse and FadeOut runs it forward; each resets it
		// first so it starts from the beginning.
		fade_.reset();
		fade_.reverse();
	}

	public void FadeOut()
	{
		fade_.reset();
		fade_.play();
	}

	public void BattleAnimePlay(AnimeKind kind_)
	{
		play_animator_ = null;
		if(animators[(int)kind_] == null)
		{
			switch(kind_)
			{
			case AnimeKind.BattleStart:
				Transform tf;
				// The prefab is instantiated only once and parented here with unit scale and zero
				// offset; later calls reuse the cached instance.
				animators[(int)kind_] = (GameObject.Instantiate(battle_start_anime_prefab_) as GameObject).GetComponent<Animator>();
				tf = animators[(int)kind_].transform;
				tf.parent = transform;
				tf.localScale = Vector3.one;
				tf.localPosition = Vector3.zero;
				break;
			}
		}

		play_animator_ = animators[(int)kind_];

		play_animator_.gameObject.SetActive(true);
	}

	public void BattleAnimeClose()
	{
		play_animator_.gameObject.SetActive(false);
		play_animator_ = null;
	}

	private float GetPlayLeftTime(bool timeLeft = true)
	{
		var current_state = play_animator_.GetCurrentAnimatorStateInfo(0);
		float progress = current_state.length;
		if (timeLeft)
		{
			// Remaining seconds are length × (1 − normalizedTime) on layer 0. For example, a 2 s
			// clip at normalizedTime 0.75 leaves 0.5 s. With timeLeft false, the full clip length
			// is returned.
			progress -= (current_state.length * current_state.normalizedTime);
		}
		return progress;
	}

	IEnumerator ResultWinCoroutine()
	{
		GameSystem game_system = GameSystem.instance;
		// The flag is cleared before spawning so that a poller sees false until this run
		// completes.
		is_result_win_end_ = false;
		GameObject obj = (GameObject.Instantiate(battle_result_win_prefab_) as GameObject);
		obj.transform.parent = transform;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localScale = new Vector3(450,450,450);
		Animator anime = obj.GetComponent<Animator>();
		anime.enabled = true;
		anime.Play("ui_result_win");

		game_system.sound_ctrl.FadeBGMIn("bgm", "bgm/", "bgm_result_0001", true,15f);
		game_system.sound_ctrl.PlaySE("se_qu_00_000_61", false);

		// The result animation is held for a fixed three seconds, whatever the clip length.
		yield return new WaitForSeconds(3f);

		Fade.instance.fade_on(Color.white, 0);
		anime.enabled = false;
		GameObject.Destroy(obj);
		obj = null;

		is_result_win_end_ = true;
	}

	IEnumerator ResultLoseCoroutine()
	{
		GameSystem game_system = GameSystem.instance;
		is_result_lose_end_ = false;
		GameObject obj = (GameObject.Instantiate(battle_result_lose_prefab_) as GameObject);
		obj.transform.parent = transform;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localScale = new Vector3(450,450,450);
		Animator anime = obj.GetComponent<Animator>();
		anime.enabled = true;
		anime.Play("ui_result_lose");
		game_system.sound_ctrl.FadeBGMIn("bgm", "bgm/", "bgm_gameover_0001", true, 15f);

		yield return new WaitForSeconds(3f);
		Fade.instance.fade_on(Color.white, 0);
		anime.enabled = false;
		GameObject.Destroy(obj);
		obj = null;
		is_result_lose_end_ = true;
	}

	public void PlayResultWin()
	{
		StartCoroutine(ResultWinCoroutine());
	}

	public void PlayResultLose()
	{
		StartCoroutine(ResultLoseCoroutine());
	}


};
