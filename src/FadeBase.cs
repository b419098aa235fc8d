/*
 * Drives a full-screen sprite overlay: fade_in plays the AlphaAnimation forward and fade_out plays
 * it in reverse, each first setting the sprite depth and color and activating body_. The is_fade
 * flag records which was last requested, while fade_off and fade_on switch the overlay at once
 * without animating. WaitAndExecution polls the animation each frame and then runs end_action
 * once, so callers assign end_action before starting it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AssemblyCSharp;
using static UtilityIO;
using LitJson;
using tm;

public class FadeBase : MonoBehaviour {

	#region define
	public delegate void EndAction();
	#endregion

	public EndAction end_action;

	/// <summary>
	/// True after fade_in or fade_off, false after fade_out or fade_on.
	/// </summary>
	protected bool is_fade_=false;
	/// <summary>
	/// Reads and writes go straight to alpha_anime_, so it must be assigned in the inspector before
	/// these are used.
	/// </summary>
	public float PlaySpeed {
		get{ return alpha_anime_.playSpeed;}
		set{ alpha_anime_.playSpeed = value;}
	}
	public float ReverseSpeed {
		get{ return alpha_anime_.reverseSpeed;}
		set{ alpha_anime_.reverseSpeed = value;}
	}
	public bool is_end{
		get{ return alpha_anime_.isEnd();}
	}
	public bool is_fade{ get{ return is_fade_;}}
	[SerializeField]
	protected AlphaAnimation alpha_anime_ = null;
	[SerializeField]
	protected UISprite sprite_;
	[SerializeField]
	protected GameObject body_;

	private float play_speed_ = 1.0f;
	private float reverse_speed_ = 1.0f;

	public float play_speed{ get{ return play_speed_;}}
	public float reverse_speed{ get{ return reverse_speed_;}}


	/// <summary>
	/// Sets both speeds to 4 and records them as the baseline that reset_speed restores; until
	/// Start runs, play_speed and reverse_speed report 1.
	/// </summary>
	void Start()
	{
		PlaySpeed = 4.0f;
		ReverseSpeed = 4.0f;

		play_speed_ = PlaySpeed;
		reverse_speed_ = ReverseSpeed;
	}

	public void reset_speed()
	{
		PlaySpeed = play_speed_;
		ReverseSpeed = reverse_speed_;

	}

	public void reset(bool in_enable)
	{
		
		body_.SetActive(in_enable);
	}

	public void reset(Color in_color)
	{
		body_.SetActive(true);
		sprite_.color = in_color;
	}

	public virtual void fade_in(int in_depth = 0)
	{
		sprite_.depth = in_depth;
		is_fade_ = true;
		body_.SetActive(true);
		sprite_.color = Color.black;
		alpha_anime_.play();
	}

	public virtual void fade_in(Color in_color, int in_depth = 0)
	{
		sprite_.depth = in_depth;
		is_fade_ = true;
		body_.SetActive(true);
		sprite_.color = in_color;
		alpha_anime_.play();
	}

	public virtual void fade_out(int in_depth = 0)
	{
		sprite_.depth = in_depth;
		is_fade_ = false;
		body_.SetActive(true);
		sprite_.color = Color.black;
		alpha_anime_.reverse();
	}
	
	public virtual void fade_out(Color in_color, int in_depth = 0)
	{
		sprite_.depth = in_depth;
		is_fade_ = false;
		body_.SetActive(true);
		sprite_.color = in_color;
		alpha_anime_.reverse();
	}

	public virtual void fade_off()
	{
		is_fade_ = true;
		body_.SetActive(false);
	}

	public virtual void fade_on(Color in_color, int in_depth = 0)
	{
		is_fade_ = false;
		sprite_.depth = in_depth;
		sprite_.color = in_color;
		body_.SetActive(true);
	}
	//##########################################################################

	//##########################################################################
	/// <summary>
	/// フェードを監視
	/// </summary>
	private IEnumerator time_log()
	{
		while(true){
			if(alpha_anime_.isEnd()){ break;}
			yield return null;
		}
	}

	private void Time_Log()
	{
		StartCoroutine(time_log());
	}
	//##########################################################################

	/// <summary>
	/// フェードを監視
	/// </summary>
	private IEnumerator wait()
	{
		while(true){
			if(alpha_anime_.isEnd()){ break;}
			yield return null;
		}
		yield return null;
		// One extra frame passes after the animation ends before the action runs; clearing it
		// afterwards means a later WaitAndExecution does nothing unless a new action is assigned.
		if(end_action != null){
			end_action();
			end_action = null;
		}
	}




	public void WaitAndExecution()
	{
		StartCoroutine(wait());
	}

}
