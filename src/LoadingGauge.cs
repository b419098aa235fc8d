/*
 * Shows a download gauge that redraws every frame from gauge_rate, which other code sets while the
 * coroutine runs. play starts it, end lets the loop finish, and one frame later the body hides and
 * is_end turns true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoadingGauge : MonoBehaviour {

	[SerializeField]
	private GameObject body_;

	[SerializeField]
	private UISprite gauge_sprite_;
	public UISprite gauge_sprite{ get { return gauge_sprite_;} }
	public float gauge_rate {set; get; }

	[SerializeField]
	private UILabel title_;
	[SerializeField]
	private UILabel message_;
	[SerializeField]
	private UILabel percent_;

	private bool is_end_ = false;
	public bool is_end { get { return is_end_;} }

	private bool play_end_ = false;

	public void init()
	{
		gauge_sprite_.fillAmount = gauge_rate;
	 	title_.text = GameSystem.instance.system_language.now_download;
	 	message_.text = GameSystem.instance.system_language.network_warning;
	 	// Truncates to a whole percent: 0.456 gives 45%.
	 	percent_.text = (int)(gauge_rate*100)+"%";
	}

	private IEnumerator playCoroutine()
	{
		is_end_ = false;
		play_end_ = false;
		body_.SetActive(true);
		while(true){
			// Out-of-range rates are logged and clamped to 0..1 rather than drawn.
			if(gauge_rate>1.0f){
				Debug.LogError("LoadingGauge rate error!! "+gauge_rate);
				gauge_rate = 1.0f;
			}
			if(gauge_rate<0.0f){
				Debug.LogError("LoadingGauge rate error!! "+gauge_rate);
				gauge_rate = 0.0f;
			}
			gauge_sprite_.fillAmount = gauge_rate;
	 		percent_.text = (int)(gauge_rate*100)+"%";
			// The check comes after drawing, so the final rate is shown before the loop exits.
			if(play_end_){ break;}
			yield return null;
		}
		yield return null;
		body_.SetActive(false);

		is_end_ = true;
	}

	public void play()
	{
		StartCoroutine(playCoroutine());
	}
	
	public void end()
	{
		play_end_ = true;
	}
	
}
