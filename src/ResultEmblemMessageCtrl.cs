/*
 * Shows a popup with one message. init sets the text, open activates the body and mask and waits
 * for the scale and alpha animations, and close reverses both animations before hiding them.
 * push_enter sets is_enter, which only the caller clears through the setter. is_open and is_close
 * start true, so they read as finished before the first call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ResultEmblemMessageCtrl : MonoBehaviour
{
	private bool		is_enter_;	

	[SerializeField]
	private ScaleAnimation scale_anime_;
	[SerializeField]
	private AlphaAnimation alpha_anime_;
	
	[SerializeField]
	private GameObject body_;
	[SerializeField]
	private GameObject mask_;
	
	[SerializeField]
	private UILabel message_;

	private bool	is_open_ = true;
	public bool 	is_open { get { return is_open_; } }

	private bool	is_close_ = true;
	public bool 	is_close { get { return is_close_; } }

	public bool is_enter
	{		
		set { is_enter_ = value; }
		get { return is_enter_; }
	}

	public void init(string in_message)
	{
		message_.text = in_message;
	}

	IEnumerator openCoroutine()
	{
		is_open_ = false;
		
		body_.SetActive(true);
		mask_.SetActive(true);
		
		scale_anime_.play();
		alpha_anime_.play();
		
		// Waits for both animations, so the longer one decides when is_open turns true.
		while(true)
		{
			if(scale_anime_.isEnd() == true && alpha_anime_.isEnd() == true)
			{
				break;
			}
			
			yield return null;
		}
		
		is_open_ = true;
		
		yield return null;
	}
	
	IEnumerator closeCoroutine()
	{
		is_close_ = false;
		
		scale_anime_.reverse();
		alpha_anime_.reverse();
		
		while(true)
		{
			if(scale_anime_.isEnd() == true && alpha_anime_.isEnd() == true)
			{
				break;
			}
			
			yield return null;
		}
		
		body_.SetActive(false);
		mask_.SetActive(false);
		
		is_close_ = true;
		
		yield return null;
	}
	
	public void open()
	{
		StartCoroutine( openCoroutine() );
	}
	
	public void close()
	{
		StartCoroutine( closeCoroutine() );
	}

	public void push_enter()
	{
		is_enter_ = true;
	}
}
