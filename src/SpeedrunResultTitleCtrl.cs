/*
 * Shows a result title: Play sets the title sprite and, when a sub text is given, its text and
 * colour, then runs an alpha animation and sets is_end once it finishes; Close plays the animation
 * in reverse and reports through the same flag. The body stays hidden from Start until Init is
 * called.
 */
using UnityEngine;
using System.Collections;

public class SpeedrunResultTitleCtrl : MonoBehaviour {
	[SerializeField]
	private GameObject body_;

	[SerializeField]
	private UISprite title_sprite_;

	[SerializeField]
	private UILabel sub_text_;

	[SerializeField]
	private AlphaAnimation animation_;

	private bool is_end_ = false;
	public bool is_end { get { return is_end_; } }

	private void Start ()
	{
		body_.SetActive(false);
		animation_.reset();
	}

	/// <summary>
	/// sub_color defaults to new Color(), which is fully transparent, so sub text passed without a
	/// colour is invisible.
	/// </summary>
	private IEnumerator PlayCoroutine (string title_sprite , string sub_text = null, Color sub_color = new Color())
	{
		
		// Cleared first so callers polling is_end wait for this animation and not for an earlier
		// one.
		is_end_ = false;

		title_sprite_.spriteName = title_sprite;
		// Resizes the sprite to the pixel size of the newly set sprite.
		title_sprite_.MakePixelPerfect();


		if(sub_text != null){
			sub_text_.text = sub_text;
		}
		
		if(sub_text != null){
			sub_text_.color = sub_color;
		}
		
		animation_.play();
		
		while ( true ) {
			if ( animation_.isEnd() ) {
				break;
			}
			
			yield return 0;
		}
		
		is_end_ = true;
		

	}


	public void Play( string title_sprite, string sub_text = null, Color sub_color = new Color() )
	{
		StartCoroutine( PlayCoroutine( title_sprite, sub_text, sub_color) );
	}
	
	public void Close ()
	{
		StartCoroutine( CloseCoroutine() );
	}
	
	private IEnumerator CloseCoroutine ()
	{
		is_end_ = false;
		
		animation_.reverse();
		
		while ( true ) {
			if ( animation_.isEnd() ) {
				break;
			}
			
			yield return 0;

		}
		
		is_end_ = true;
	}

	public void Init()
	{
		body_.SetActive(true);
	}
}
