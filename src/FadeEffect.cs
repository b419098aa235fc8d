/*
 * Plays a result-style transition in three Animator phases and exposes its progress as flags for
 * polling. After play(), is_wait turns true about one second into the in-animation; the effect
 * then holds until other code sets is_out, plays the out-animation for one second, hides itself
 * and sets is_fade and is_end.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FadeEffect : MonoBehaviour {
	private bool is_end_ = false;
	public bool is_end { get { return is_end_;} }
	private bool is_wait_ = false;
	public bool is_wait { get { return is_wait_;} }
	/// <summary>
	/// フェードしてよいか
	/// </summary>
	private bool is_fade_ = true;
	public bool is_fade { get { return is_fade_;} }
	private bool is_out_=false;
	public bool is_out { get {return is_out_;} set {is_out_=value;} }

	[SerializeField]
	private Animator anime_;

	[SerializeField]
	private GameObject body_;

	private IEnumerator playCoroutine()
	{
		GameSystem game_system = GameSystem.instance;

		is_end_ = false;
		is_wait_ = false;
		// Clearing is_out here keeps a true value left from a previous run from skipping the hold.
		is_out_ = false;
		is_fade_ = false;

		body_.SetActive(true);

		// Switches off the global Fade overlay, which needs a Fade instance to exist.
		Fade.instance.fade_off();
		//----------------------------------------------------------------------
		anime_.enabled = true;
		anime_.Play("ui_result_in");
		game_system.sound_ctrl.PlaySE("se_qu_00_000_46",false);
		yield return new WaitForSeconds(1.0f);
		is_wait_ = true;
		while(true){
			if(is_out_){ break;}
			yield return null;
		}
		//----------------------------------------------------------------------
		anime_.Play("ui_result_out");
		yield return new WaitForSeconds(1.0f);
		//----------------------------------------------------------------------
		anime_.Play("ui_result_start");
		anime_.enabled = false;
		body_.SetActive(false);
		is_fade_ = true;
		//----------------------------------------------------------------------

		is_end_ = true;

		yield return null;
	}

	public void play()
	{
		StartCoroutine(playCoroutine());
	}
}
