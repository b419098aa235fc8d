/*
 * Shows a loading indicator: init instantiates an animated icon under the UI widget and hides it,
 * and play and stop toggle that icon. A separate coroutine can show the body and replay the
 * TransAnimation list in a staggered loop until play_end_ is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NowLoading : MonoBehaviour {
	private bool play_end_ = false;
	private IEnumerator playAnimeEnumerator_ = null;
	private GameObject icon_ = null;
	private Animator icon_animator_ = null;

	private float time_start_;
	private float time_end_;

	public float time_start { get { return time_start_; } }
	public float time_end { get { return time_end_; } }
	
	[SerializeField]
	private GameObject UI_widget_ = null;
	[SerializeField]
	private GameObject body_;
	[SerializeField]
	private GameObject prefabs_;
	[SerializeField]
	private GameObject gaburin_;

	void Start() {
		init ();
	}

	void Update() {
		
		if (icon_animator_ != null) {

			// Dividing by timeScale cancels game slowdown; for example, timeScale 0.5 gives speed
			// 2, so the icon keeps its normal pace.
			icon_animator_.speed = 1.0f / Time.timeScale;
		}
	}

	[SerializeField]
	private List<TransAnimation> anime_list_ = new List<TransAnimation>();
	private bool isAnime() {

		bool b = false;
		foreach (TransAnimation anime in anime_list_) {
			if (!anime.isEnd()) {
				b = true;
			}
		}

		return b;
	}

	private IEnumerator PlayAnime() {

		foreach (TransAnimation anime in anime_list_) {
			anime.play();
			// Starts each animation 0.1 seconds after the previous one.
			yield return new WaitForSeconds(0.1f);
		}

		playAnimeEnumerator_ = null;
	}
		
	private IEnumerator playCoroutine() {

		body_.SetActive(true);
		gaburin_.SetActive(true);

		play_end_ = false;

		foreach (TransAnimation anime in anime_list_) {
			anime.reset();
		}

		while (true) {
			
			if (play_end_) {
				break;
			}

			// A new round starts only when every animation has ended and no staggered round is
			// still being started.
			if (!isAnime() && playAnimeEnumerator_ == null) {
				
				playAnimeEnumerator_ = PlayAnime();
				StartCoroutine(playAnimeEnumerator_);
			}

			yield return null;
		}

		gaburin_.SetActive(false);
		body_.SetActive(false);
		yield return null;
	}

	/// <summary>
	/// Init this instance.
	/// </summary>
	public void init() {

		// init must run (Start calls it) before play or stop, which both use icon_.
		icon_ = Instantiate(prefabs_) as GameObject;
		icon_.transform.parent = UI_widget_.transform;
		icon_.transform.localPosition = new Vector3(510.0f, -370.0f, 0.0f);
		icon_.transform.localScale = new Vector3(400.0f, 400.0f, 400.0f);
		icon_.SetActive(false);

		icon_animator_ =  icon_.GetComponent<Animator>();

	}

	public void play() {

		icon_.SetActive(true);
	}

	public void stop() {

		icon_.SetActive(false);
	}
}
